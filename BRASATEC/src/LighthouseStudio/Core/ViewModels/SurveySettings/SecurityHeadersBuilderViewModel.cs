/*
 * This view model carries an app state string and a security headers JSON string into a web page
 * served on a local port, and takes the page's values back when it saves. SetWebView builds a
 * MessageHandler seeded with the current strings. The handler answers the page's variable reads
 * and writes, and forwards Save and Exit through its subjects. Values set by the page reach this
 * view model only when Save fires. Exit drops both subscriptions and closes the current dialog.
 */
using System.Text.Json;
using Microsoft.Web.WebView2.Wpf;
using Prism.Mvvm;
using LighthouseStudio.Core.Classes.ReactiveUtils;
using LighthouseStudio.Core.Classes.WebView;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.SurveySettings;

/// <summary>
/// Hosts the security headers web page, exchanging app state and header JSON through WebView2
/// messages.
/// </summary>
internal class SecurityHeadersBuilderViewModel : BindableBase
{
    public string                                                    AppState        = "";
    public string                                                    SecurityHeaders = "";
    public int                                                       PortNumber;
    /// <summary>
    /// This version number picks the page file, so "2" loads index.2.html.
    /// </summary>
    private string                                                   _securityHeadersVersion = "2";

    public SecurityHeadersBuilderViewModel(string appState, int portNumber)
    {
        PortNumber = portNumber;
        // An empty state becomes the JSON literal null so the later deserialise call still gets
        // valid JSON.
        if (appState.Length > 0)
            AppState = appState;
        else
            AppState = "null";
    }

    /// <summary>
    /// Copies only AppState and port; SecurityHeaders and any web view link start fresh.
    /// </summary>
    public SecurityHeadersBuilderViewModel Clone() { return new SecurityHeadersBuilderViewModel(AppState, PortNumber); }
    public string Source => $"http://localhost:{PortNumber}/build/local-lib/security-headers/index.{_securityHeadersVersion}.html";

    private MessageHandler                                           _messageHandler;
    private Subscription<MessageHandler>                             _saveSubscription;
    private Subscription<object>                                     _exitSubscription;

    public void SetWebView(WebView2 webView)
    {
        // The handler keeps its own copies of both strings, so later changes to these fields are
        // not seen by the page unless SetWebView runs again.
        _messageHandler = new MessageHandler(webView)   { AppState = AppState, SecurityHeaders = SecurityHeaders };
        // Save copies the page's current values back into this view model.
        _saveSubscription = _messageHandler.SaveSubject.Subscribe(sender =>
                                                                  {
                                                                       AppState = sender.AppState;
                                                                       SecurityHeaders = sender.SecurityHeaders;
                                                                   });
        _exitSubscription = _messageHandler.ExitSubject.Subscribe(sender =>
                                                                  {
                                                                      // Both subscriptions are dropped before the dialog
                                                                      // is closed with a true result.
                                                                      _saveSubscription.Unsubscribe();
                                                                      _exitSubscription.Unsubscribe();
                                                                      // In WPF, setting DialogResult on a window shown as
                                                                      // a dialog closes that window.
                                                                      LighthouseApplicationSingleton.Instance.DialogService!.CurrentWindow.DialogResult = true;
                                                                   });
    }

    internal class MessageHandler : WebViewMessageHandler
    {
             
        /// <summary>
        /// These are the handler's working copies, read by GetVariable and replaced by SetVariable.
        /// </summary>
        public string AppState = "";
        public string SecurityHeaders = "";

        /// <summary>
        /// The handler passes itself as the payload, so subscribers read its fields as they are at
        /// the moment of saving.
        /// </summary>
        public Subject<MessageHandler> SaveSubject = new ();
        /// <summary>
        /// Exit has no data to send, so subscribers get null.
        /// </summary>
        public Subject<object> ExitSubject = new ();

        public MessageHandler(WebView2 webview) : base(webview) {}

        /// <summary>
        /// Unknown variable names give null; SecurityHeaders holds JSON text or its empty default,
        /// which is read as the JSON literal null.
        /// </summary>
        public override DataModel<JsonElement>? GetVariable(DataModel<JsonElement> variable)
        {
            DataModel<JsonElement>? result = null;
            if (variable.Name == VariableName.AppState)
                result = new DataModel<JsonElement>
                {
                    Name = VariableName.AppState,
                    Data = JsonSerializer.Deserialize<JsonElement>(AppState)
                };
            else if (variable.Name == VariableName.SecurityHeaders)
                result = new DataModel<JsonElement>
                {
                    Name = VariableName.SecurityHeaders,
                    Data = JsonSerializer.Deserialize<JsonElement>(string.IsNullOrEmpty(SecurityHeaders) ? "null" : SecurityHeaders)
                };
            return result!;
        }

        /// <summary>
        /// The element's ToString result is stored as the text. A JSON null becomes an empty
        /// string, which GetVariable then reads back as null for SecurityHeaders. Any other name is
        /// rejected with false and leaves both fields unchanged.
        /// </summary>
        public override bool SetVariable(DataModel<JsonElement> variable)
        {
            if (variable.Name == VariableName.AppState)
                AppState = variable.Data.ToString()!;
            else if (variable.Name == VariableName.SecurityHeaders)
                SecurityHeaders = variable.Data.ToString()!;
            else
                return false;

            return true;
        }

        /// <summary>
        /// These page events need no action here; only Save and Exit are passed on.
        /// </summary>
        public override void Ready() {}
        public override void HostReady() {}
        public override void OpenDialog(OpenDialogMessage<JsonElement> data) {}
        public override void Save() { SaveSubject.OnNext(this); }
        public override void Exit() { ExitSubject.OnNext(null!); }
    }
    /// <summary>
    /// These names are compared with the names the page sends, so they must match its spelling
    /// exactly.
    /// </summary>
    internal static class VariableName
    {
        public const string AppState = "APP_STATE";
        public const string SecurityHeaders = "SECURITY_HEADERS";
    }
}
