/*
 * Hosts a WebView2 browser for an interactive sign-in and captures the URI the sign-in page
 * redirects to. Callers call Initialize with the redirect prefix and start URI, then ShowModal.
 * OnShown builds a WebView2 environment with its own data folder, attaches it to the control and
 * navigates to the start URI. NavigationStarting checks every navigation: a URI beginning with the
 * redirect prefix is stored in CallbackData and closes the dialog with DialogResult.OK, while the
 * sign-in-again URI sends the browser back to the start URI. A progress panel covers the form
 * until the first navigation completes.
 */
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Licensing
{
    [ExcludeFromCodeCoverage]
    public partial class RequestSignInForm : Form, Desktop.Licensing.Abstractions.IRequestSignInWindow
    {
        private string _redirectUri;
        private string _startUri;
        /// <summary>
        /// Set once the core is attached, so a later Shown event does not build a second
        /// environment.
        /// </summary>
        private bool _webViewInitialized;

        public RequestSignInForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Holds the full redirect URI, query included, once a navigation reaches the redirect
        /// prefix; stays null if the dialog closes any other way.
        /// </summary>
        public string CallbackData { get; private set; }

        public void Initialize(string redirectUri, string startUri)
        {
            _redirectUri = redirectUri ?? throw new ArgumentNullException(nameof(redirectUri));
            _startUri = startUri ?? throw new ArgumentNullException(nameof(startUri));
        }

        public void ShowModal()
        {
            ShowDialog();
            // ShowDialog returns only after the form closes, so the browser control is disposed
            // once no further navigation can arrive.
            _webView?.Dispose();
        }

        protected override async void OnShown(EventArgs e)
        {
            base.OnShown(e);

            if (_webViewInitialized)
            {
                return;
            }

            try 
            {
                // Set the user data folder to the LocalAppData folder.
                string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                // The browser profile lives in a fixed folder under the user's local application
                // data; CreateDirectory does nothing if the folder already exists.
                string userDataFolder = Path.Combine(localAppData, "BRASATEC", "Desktop", "Licensing", "WebView2");

                // Ensure the folder exists
                Directory.CreateDirectory(userDataFolder);

                var environmentOptions = new CoreWebView2EnvironmentOptions
                {
                    AllowSingleSignOnUsingOSPrimaryAccount = true
                };

                // A null browser folder makes WebView2 use the installed runtime.
                CoreWebView2Environment coreWebView2Environment = await CoreWebView2Environment.CreateAsync(
                    null, 
                    userDataFolder,
                    environmentOptions
                );
                
                if (_webView is null)
                {
                    throw new Exception("WebView2 control is not available.");
                }

                if (this._webView.IsDisposed)
                {
                    throw new Exception("WebView2 control is not available.");
                }

                await _webView.EnsureCoreWebView2Async(coreWebView2Environment);
                
                if (_webView.CoreWebView2 is null)
                {
                    throw new Exception("WebView2 control is not available.");
                }

                // Marked before navigating, so the guard in OnShown holds even if the navigation
                // later fails.
                _webViewInitialized = true;

                _webView.Source = new Uri(_startUri); // Navigate to the initial URL
            }
            catch (Exception)
            {
                // Any failure ends here, including a missing runtime, a disposed control or a
                // start URI that Uri cannot parse. Closing a modal form this way leaves
                // DialogResult as Cancel and CallbackData null.
                MessageBox.Show(this, "Unable to open the sign-in window.", "Sign In Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
            }
        }

        private void WebView_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            if (!e.IsSuccess)
            {
                return;
            }

            if ((_webView is null) || _webView.IsDisposed || (_webView.CoreWebView2 is null))
            {
                return;
            }

            // clear the cookies to force fresh sign-in every time
            _webView.CoreWebView2.CookieManager.DeleteAllCookies();

            _webView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
        }

        private void WebView_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            // determine if we are being redirected
            var uri = e.Uri;

            // Case-insensitive prefix match. The sign-in-again URI is excluded explicitly, so it
            // reaches the branch below even when it shares the redirect prefix.
            if (uri.StartsWith(_redirectUri, StringComparison.OrdinalIgnoreCase) &&
                uri != "oob://desktopclient/contoso/sign-in-again")
            {
                // got it
                CallbackData = e.Uri;
                // Cancelling stops the browser from loading the redirect target; the URI has
                // already been copied into CallbackData.
                e.Cancel = true;

                DialogResult = DialogResult.OK;
                Close();
            }
            else if (uri == "oob://desktopclient/contoso/sign-in-again")
            {
                // when the user signs out from the sign-in page, we go back to the beginning.
                e.Cancel = true;

                if (_webView is not null && !_webView.IsDisposed)
                {
                    _webView.Source = new Uri(_startUri); // Navigate to the initial URL
                }
            }
        }

        private void WebView_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // The control starts hidden behind the progress panel. The first completed navigation,
            // successful or not, swaps the two, and later navigations skip this block.
            if (!_webView.Visible)
            {
                _progressPanel.Visible = false;
                _webView.Visible = true;
            }
        }
    }
}
