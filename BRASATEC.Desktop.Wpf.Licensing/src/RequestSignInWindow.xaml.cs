/*
 * Hosts a WebView2 browser as a modal sign-in dialog; callers pass a redirect URI and a start URI
 * to Initialize, then call ShowModal. Once content renders, the browser gets its own user data
 * folder and navigates to the start URI. Each navigation is then watched until one begins with the
 * redirect URI, which is stored in CallbackData before the dialog closes with a true result. While
 * the browser is collapsed, the first completed navigation or five-second timer tick hides the
 * progress bar and shows the browser. A failure while starting the browser shows an error and
 * closes the dialog.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Web.WebView2.Core;
using BRASATEC.Desktop.Licensing.Abstractions;

namespace BRASATEC.Desktop.Wpf.Licensing
{
    [ExcludeFromCodeCoverage]
    public partial class RequestSignInWindow : Window, IRequestSignInWindow
    {
        private const string SignInAgainUri = "oob://desktopclient/fabrikam/sign-in-again";
        private string _redirectUri;
        private string _startUri;
        /// <summary>
        /// Set only after the browser is ready and navigating, so a failed start leaves it false.
        /// </summary>
        private bool _webViewInitialized;

        public RequestSignInWindow()
        {
            InitializeComponent();
        }

        public string CallbackData { get; private set; }

        public void Initialize(string redirectUri, string startUri)
        {
            // Both URIs are required, and Initialize has to run before the dialog is shown because
            // OnContentRendered navigates to _startUri.
            _redirectUri = redirectUri ?? throw new ArgumentNullException(nameof(redirectUri));
            _startUri = startUri ?? throw new ArgumentNullException(nameof(startUri));
        }

        protected override async void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);

            // Don't allow the web browser to initialize twice.
            if (_webViewInitialized)
            {
                return;
            }

            try
            {
                var localAppDataDirectory =
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                var userDataFolder =
                    Path.Combine(localAppDataDirectory, "BRASATEC", "Desktop", "Licensing", "WebView2");
                // Creates the folder if it is missing and does nothing if it exists; this per-user
                // folder holds the browser's profile data.
                Directory.CreateDirectory(userDataFolder);
                var envOptions = new CoreWebView2EnvironmentOptions()
                {
                    AllowSingleSignOnUsingOSPrimaryAccount = true
                };
                var env = await CoreWebView2Environment.CreateAsync(userDataFolder: userDataFolder,
                    options: envOptions);

                if (_webView == null)
                {
                    throw new Exception("WebView2 control is not available.");
                }

                await _webView.EnsureCoreWebView2Async(env);
                if (_webView.CoreWebView2 == null)
                {
                    throw new Exception("WebView2 control is not available.");
                }

                _webViewInitialized = true;
                // Setting Source starts the first navigation, whose NavigationStarting and
                // NavigationCompleted events drive the rest of the dialog.
                _webView.Source = new Uri(_startUri);
            }
            catch (Exception)
            {
                // Closing without setting DialogResult makes ShowDialog return false, so callers
                // see a sign-in that did not complete.
                MessageBox.Show(this, "Unable to open the sign-in window.", "Sign In Error", MessageBoxButton.OK,
                    MessageBoxImage.Error);
                Close();
            }
        }

        public void ShowModal()
        {
            ShowDialog();
        }

        private readonly DispatcherTimer _dispatcherTimer = new();

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // In case WebView2 takes too long to fire the "navigation completed" event we will show the content 
            // of the window after 5 seconds.
            _dispatcherTimer.Tick += DispatcherTimer_Tick;
            _dispatcherTimer.Interval = TimeSpan.FromSeconds(5.00);
            _dispatcherTimer.Start();
        }

        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            WebView_NavigationCompleted(null, null);
        }

        private void WebView_CoreWebView2InitializationCompleted(object sender,
            CoreWebView2InitializationCompletedEventArgs e)
        {
            if (!e.IsSuccess)
            {
                return;
            }

            if (_webView is null || _webView.CoreWebView2 == null)
            {
                return;
            }

            // Clearing cookies on startup keeps any session left in the user data folder from
            // being reused by this sign-in.
            _webView.CoreWebView2.CookieManager.DeleteAllCookies();
            _webView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
        }

        private void WebView_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            var uri = e.Uri;

            // Designated url we're waiting for to finish login.
            if (uri.StartsWith(_redirectUri, StringComparison.OrdinalIgnoreCase) &&
                uri != SignInAgainUri)
            {
                // The full redirect URI, query string included, is handed back as CallbackData.
                // Cancelling keeps the browser from loading it, and setting DialogResult to true
                // closes the dialog with success.
                CallbackData = e.Uri;
                e.Cancel = true;
                DialogResult = true;
                Close();
            }
            else if (uri == SignInAgainUri)
            {
                // The sign-in-again constant is matched exactly and case-sensitively. It is left
                // out of the redirect check above, so it restarts the flow at the start URI
                // instead of ending the dialog.
                e.Cancel = true;
                if (_webView != null)
                {
                    _webView.Source = new Uri(_startUri);
                }
            }
        }

        private void WebView_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // We wait for webview to notify us that it has loaded something before hiding the progress bar. Even if the control can't init it still fires an event.
            // There are some scenarios when webview control fires this event twice.
            if (_webView.Visibility == Visibility.Collapsed)
            {
                _progressBar.Visibility = Visibility.Collapsed;
                _webView.Visibility = Visibility.Visible;
                _errorFallback.Visibility = Visibility.Visible;
            }
        }
    }
}
