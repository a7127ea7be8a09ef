// Stand-in for Microsoft.Web.WebView2.Wpf.WebView2: a browser, so a plain stand-in. The control
// is an empty element; without a browser engine its core is never created, and
// EnsureCoreWebView2Async fails as it does on a machine without the WebView2 runtime.
using System;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.Wpf
{
    public class CoreWebView2CreationProperties
    {
        public string UserDataFolder { get; set; }

        public string BrowserExecutableFolder { get; set; }
    }

    public class WebView2 : FrameworkElement, IDisposable
    {
        public CoreWebView2 CoreWebView2 => null;

        /// <summary>
        /// The address the control was asked to show; nothing is loaded.
        /// </summary>
        public Uri Source { get; set; }

        /// <summary>
        /// Settings for creating the browser's environment; kept, as no browser is created.
        /// </summary>
        public CoreWebView2CreationProperties CreationProperties { get; set; }

        public event EventHandler<CoreWebView2InitializationCompletedEventArgs> CoreWebView2InitializationCompleted;

        public event EventHandler<CoreWebView2NavigationStartingEventArgs> NavigationStarting;

        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;

        public event EventHandler<CoreWebView2WebMessageReceivedEventArgs> WebMessageReceived;

        /// <summary>
        /// There is no page to load again.
        /// </summary>
        public void Reload()
        {
        }

        public Task EnsureCoreWebView2Async(CoreWebView2Environment environment = null)
        {
            var exception = new WebView2RuntimeNotFoundException();
            CoreWebView2InitializationCompleted?.Invoke(this, new CoreWebView2InitializationCompletedEventArgs(exception));
            var completion = new TaskCompletionSource<object>();
            completion.SetException(exception);
            return completion.Task;
        }

        public void Dispose()
        {
        }
    }
}
