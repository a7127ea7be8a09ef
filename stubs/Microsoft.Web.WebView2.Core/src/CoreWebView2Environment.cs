// Stand-in for Microsoft.Web.WebView2.Core: a browser, so a plain stand-in. This build carries no
// browser engine; creating an environment fails as it does on a machine without the WebView2
// runtime, and the callers show their "unable to open" path.
using System;
using System.Threading.Tasks;

namespace Microsoft.Web.WebView2.Core
{
    public class WebView2RuntimeNotFoundException : Exception
    {
        public WebView2RuntimeNotFoundException()
            : base("No WebView2 browser engine is available in this build.")
        {
        }
    }

    public class CoreWebView2EnvironmentOptions
    {
        public bool AllowSingleSignOnUsingOSPrimaryAccount { get; set; }
    }

    public class CoreWebView2Environment
    {
        private CoreWebView2Environment()
        {
        }

        public static Task<CoreWebView2Environment> CreateAsync(string browserExecutableFolder = null,
            string userDataFolder = null, CoreWebView2EnvironmentOptions options = null)
        {
            var completion = new TaskCompletionSource<CoreWebView2Environment>();
            completion.SetException(new WebView2RuntimeNotFoundException());
            return completion.Task;
        }

        public CoreWebView2PrintSettings CreatePrintSettings()
        {
            return new CoreWebView2PrintSettings();
        }
    }

    /// <summary>
    /// Page margins of a print, in inches.
    /// </summary>
    public class CoreWebView2PrintSettings
    {
        public double MarginTop { get; set; }

        public double MarginBottom { get; set; }

        public double MarginLeft { get; set; }

        public double MarginRight { get; set; }
    }

    public class CoreWebView2CookieManager
    {
        public void DeleteAllCookies()
        {
        }
    }

    public class CoreWebView2Settings
    {
        public bool AreDefaultContextMenusEnabled { get; set; } = true;
    }

    public enum CoreWebView2TrackingPreventionLevel
    {
        None,
        Basic,
        Balanced,
        Strict,
    }

    public enum CoreWebView2HostResourceAccessKind
    {
        Deny,
        Allow,
        DenyCors,
    }

    public enum CoreWebView2WebErrorStatus
    {
        Unknown,
    }

    public class CoreWebView2Profile
    {
        public CoreWebView2TrackingPreventionLevel PreferredTrackingPreventionLevel { get; set; } = CoreWebView2TrackingPreventionLevel.Balanced;
    }

    /// <summary>
    /// Never created by this stand-in (no browser engine); present for the callers' code.
    /// </summary>
    public class CoreWebView2
    {
        private CoreWebView2()
        {
        }

        public CoreWebView2CookieManager CookieManager { get; } = new CoreWebView2CookieManager();

        public CoreWebView2Settings Settings { get; } = new CoreWebView2Settings();

        public CoreWebView2Environment Environment { get; }

        public CoreWebView2Profile Profile { get; } = new CoreWebView2Profile();

        public event EventHandler<CoreWebView2DOMContentLoadedEventArgs> DOMContentLoaded;

        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;

        /// <summary>
        /// There is no engine to render the page, so the print fails as the environment does.
        /// </summary>
        public Task<bool> PrintToPdfAsync(string resultFilePath, CoreWebView2PrintSettings printSettings)
        {
            var completion = new TaskCompletionSource<bool>();
            completion.SetException(new WebView2RuntimeNotFoundException());
            return completion.Task;
        }

        /// <summary>
        /// There is no page to post to.
        /// </summary>
        public void PostWebMessageAsJson(string webMessageAsJson)
        {
        }

        /// <summary>
        /// There is no engine to load the address.
        /// </summary>
        public void Navigate(string uri)
        {
        }

        /// <summary>
        /// There is no engine to show the page.
        /// </summary>
        public void NavigateToString(string htmlContent)
        {
        }

        /// <summary>
        /// There are no pages to run the script in, so adding it fails as the environment does.
        /// </summary>
        public Task<string> AddScriptToExecuteOnDocumentCreatedAsync(string javaScript)
        {
            var completion = new TaskCompletionSource<string>();
            completion.SetException(new WebView2RuntimeNotFoundException());
            return completion.Task;
        }

        /// <summary>
        /// No script was added, so there is none to remove.
        /// </summary>
        public void RemoveScriptToExecuteOnDocumentCreated(string id)
        {
        }

        /// <summary>
        /// There is no engine to serve the folder.
        /// </summary>
        public void SetVirtualHostNameToFolderMapping(string hostName, string folderPath, CoreWebView2HostResourceAccessKind accessKind)
        {
        }
    }

    public class CoreWebView2WebMessageReceivedEventArgs : EventArgs
    {
        public CoreWebView2WebMessageReceivedEventArgs(string webMessageAsJson)
        {
            WebMessageAsJson = webMessageAsJson;
        }

        public string WebMessageAsJson { get; }
    }

    public class CoreWebView2InitializationCompletedEventArgs : EventArgs
    {
        public CoreWebView2InitializationCompletedEventArgs(Exception initializationException)
        {
            InitializationException = initializationException;
        }

        public bool IsSuccess => InitializationException == null;

        public Exception InitializationException { get; }
    }

    public class CoreWebView2NavigationStartingEventArgs : EventArgs
    {
        public CoreWebView2NavigationStartingEventArgs(string uri)
        {
            Uri = uri;
        }

        public string Uri { get; }

        public bool Cancel { get; set; }
    }

    public class CoreWebView2NavigationCompletedEventArgs : EventArgs
    {
        public bool IsSuccess { get; set; }

        public CoreWebView2WebErrorStatus WebErrorStatus { get; set; }
    }

    public class CoreWebView2DOMContentLoadedEventArgs : EventArgs
    {
    }
}
