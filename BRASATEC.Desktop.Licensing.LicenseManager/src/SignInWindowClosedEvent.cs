using Prism.Events;

namespace BRASATEC.Desktop.Licensing.LicenseManager
{
    /// <summary>
    /// Fires when a user closes the browser window. If that's in response 
    /// to manually closing the window, then no sign-in succeded.
    /// </summary>
    public class SignInWindowClosedEvent : PubSubEvent
    {
        /// <summary>
        /// Also fires after a successful sign-in, so it cannot signal failure by itself.
        /// </summary>
        public SignInWindowClosedEvent()
        {
        }
    }
}
