/*
 * Fixed strings for desktop sign-in: a redirect URI for signing in again, and the message shown
 * when the current sign-in is broken.
 */
namespace BRASATEC.Desktop.Licensing.Abstractions
{
    public static class OpenIdConnectDesktopConstants
    {
        public const string RedirectAgainUri = "oob://desktopclient/prinorix/sign-in-again";
        public const string CurrentSignInErrorMessage = "Something went wrong with your current sign in.  Please try signing out and signing back in.  If this problem persists, please contact Northwind Research Support.";
    }
}
