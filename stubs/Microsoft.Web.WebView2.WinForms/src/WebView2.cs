// Stand-in for Microsoft.Web.WebView2.WinForms.WebView2: a browser, so a plain stand-in. The
// control is an empty panel; without a browser engine its core is never created, and
// EnsureCoreWebView2Async fails as it does on a machine without the WebView2 runtime.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.WinForms
{
    public class CoreWebView2CreationProperties
    {
        public string UserDataFolder { get; set; }
    }

    public class WebView2 : Control, ISupportInitialize
    {
        public CoreWebView2CreationProperties CreationProperties { get; set; }

        public Color DefaultBackgroundColor { get; set; } = Color.White;

        public double ZoomFactor { get; set; } = 1D;

        public CoreWebView2 CoreWebView2 => null;

        /// <summary>
        /// The address the control was asked to show; nothing is loaded.
        /// </summary>
        public Uri Source { get; set; }

        public bool AllowExternalDrop { get; set; } = true;

        public event EventHandler<CoreWebView2InitializationCompletedEventArgs> CoreWebView2InitializationCompleted;

        public event EventHandler<CoreWebView2NavigationStartingEventArgs> NavigationStarting;

        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;

        public event EventHandler<CoreWebView2WebMessageReceivedEventArgs> WebMessageReceived;

        /// <summary>
        /// No page is ever loaded, so there is no history to move through.
        /// </summary>
        public bool CanGoBack => false;

        public bool CanGoForward => false;

        public void GoBack()
        {
        }

        public void GoForward()
        {
        }

        /// <summary>
        /// There is no page to run a script in: the result is the JSON "null".
        /// </summary>
        public Task<string> ExecuteScriptAsync(string script)
        {
            return Task.FromResult("null");
        }

        public Task EnsureCoreWebView2Async(CoreWebView2Environment environment = null)
        {
            var exception = new WebView2RuntimeNotFoundException();
            CoreWebView2InitializationCompleted?.Invoke(this, new CoreWebView2InitializationCompletedEventArgs(exception));
            var completion = new TaskCompletionSource<object>();
            completion.SetException(exception);
            return completion.Task;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
