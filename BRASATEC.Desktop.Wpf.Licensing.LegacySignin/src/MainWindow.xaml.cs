/*
 * Shows a sign-in web page in a modal window and captures the URI the page redirects to.
 * Initialize ends the browser session and navigates to the start URI. Browser_Navigating then
 * stores the first redirect-URI navigation in CallbackData and closes the window with a true
 * result.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Navigation;

using BRASATEC.Desktop.Licensing.Abstractions;


namespace BRASATEC.Desktop.Wpf.Licensing.LegacySignin
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class MainWindow : Window, IRequestSignInWindow
    {
        const int InternetOptionEndBrowserSession = 42;

        [DllImport("wininet.dll", SetLastError = true)]
        static extern bool InternetSetOption(IntPtr hInternet, int dwOption, IntPtr lpBuffer, int lpdwBufferLength);

        /// <summary>
        /// The zero handle applies the option to the whole process rather than one wininet handle,
        /// and the return value is ignored.
        /// </summary>
        static void ClearSession() => InternetSetOption(
            IntPtr.Zero,
            InternetOptionEndBrowserSession,
            IntPtr.Zero,
            0);

        private string _redirectUri;
        private string _startUri;

        public MainWindow() => InitializeComponent();

        public string CallbackData { get; private set; }

        public void Initialize(string redirectUri, string startUri)
        {
            _redirectUri = redirectUri ?? throw new ArgumentNullException(nameof(redirectUri));
            _startUri = startUri ?? throw new ArgumentNullException(nameof(startUri));

            // This runs before the first navigation, so the start page does not reuse the earlier
            // browser session.
            ClearSession();

            _browser.Navigate(_startUri);
        }

        public void ShowModal() => ShowDialog();

        private void Browser_Loaded(object sender, RoutedEventArgs e)
        {
            // The WebBrowser control exposes its ActiveX object only through a non-public
            // property, which is why reflection is needed.
            dynamic activeX = _browser.GetType().InvokeMember(
                "ActiveXInstance",
                System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic,
                null,
                _browser,
                new object[] { });
            activeX.Silent = true;
        }

        private void Browser_LoadCompleted(object sender, NavigationEventArgs e)
        {
        }

        private void Browser_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            string uri = e.Uri.ToString();
            // The sign-in-again URI is excluded even if it starts with the redirect URI, so it
            // reaches the next branch instead of finishing the sign-in.
            if (uri.StartsWith(_redirectUri) && uri != "oob://desktopclient/prinorix/sign-in-again")
            {
                CallbackData = e.Uri.AbsoluteUri;
                // Cancelling stops the browser from loading the redirect URI, and DialogResult
                // makes ShowDialog return true.
                e.Cancel = true;
                DialogResult = true;
                Close();
            }
            else if (uri == "oob://desktopclient/prinorix/sign-in-again")
            {
                e.Cancel = true;
                _browser.Navigate(_startUri);
            }
        }
    }
}
