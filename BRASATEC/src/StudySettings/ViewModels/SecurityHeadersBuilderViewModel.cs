/*
 * Hosts a local security headers page in a WebView2 and exchanges two JSON strings with it: the
 * application state and the headers. SetWebView creates a message handler seeded with the view
 * model's current strings. The page reads these values through GetVariable and writes them through
 * SetVariable. When the page saves, the handler's strings are copied back onto the view model.
 * When it exits, both subscriptions are dropped and the current dialog gets a true result, so the
 * saved values are on the view model when the dialog reports success.
 */
using LighthouseStudio.Core.Classes.ReactiveUtils;
using LighthouseStudio.Core.Classes.WebView;
using Microsoft.Web.WebView2.Wpf;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.LocalServer.LighthouseStudio;
using System.Text.Json;

namespace StudySettings.ViewModels
{
    internal class SecurityHeadersBuilderViewModel : BindableBase
    {
        private MessageHandler _messageHandler;
        private Subscription<MessageHandler> _saveSubscription;
        private Subscription<object> _exitSubscription;

        /// <summary>
        /// Read from the local web server factory when the object is created; Clone copies it, so a
        /// clone targets the same server.
        /// </summary>
        public int PortNumber = LocalWebServerFactory.PortNumber;
        public string AppState = "";
        /// <summary>
        /// Never set by the constructor and not copied by Clone, so a clone's handler serves JSON
        /// null for the headers until the page sets them.
        /// </summary>
        public string SecurityHeaders = "";
        private string _securityHeadersVersion = "2";

        public SecurityHeadersBuilderViewModel(string appState)
        {
            // appState must not be null, or reading Length throws. An empty state is replaced by
            // the text null, so GetVariable can parse it as JSON instead of failing on an empty
            // string.
            if (appState.Length > 0)
            {
                AppState = appState;
            }
            else
            {
                AppState = "null";
            }
        }

        /// <summary>
        /// Copies only AppState and PortNumber. SecurityHeaders and any handler or subscriptions
        /// stay behind, so SetWebView must be called on the clone separately.
        /// </summary>
        public SecurityHeadersBuilderViewModel Clone()
        {
            return new SecurityHeadersBuilderViewModel(AppState)
            {
                PortNumber = PortNumber
            };
        }
        public string Source
        {
            get => $"http://localhost:{PortNumber}/build/local-lib/security-headers/index.{_securityHeadersVersion}.html";
        }

        /// <summary>
        /// The handler gets its own copies of the two strings. Later assignments on the view model
        /// don't reach it, and only a save message copies the handler's values back.
        /// </summary>
        public void SetWebView(WebView2 webView)
        {
            _messageHandler = new MessageHandler(webView)
            {
                AppState = AppState,
                SecurityHeaders = SecurityHeaders
            };

            _saveSubscription = _messageHandler.SaveSubject.Subscribe((sender) =>
            {
                AppState = sender.AppState;
                SecurityHeaders = sender.SecurityHeaders;
            });

            _exitSubscription = _messageHandler.ExitSubject.Subscribe((_) =>
            {
                // Drops both subscriptions so later save or exit messages are no longer handled
                // here. It then sets DialogResult to true, which closes the current WPF dialog as
                // accepted.
                _saveSubscription.Unsubscribe();
                _exitSubscription.Unsubscribe();
                LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            });
        }

        /// <summary>
        /// Answers the page's variable requests from its two string fields, and turns the page's
        /// save and exit messages into subject notifications for the view model.
        /// </summary>
        internal class MessageHandler : WebViewMessageHandler
        {
            /// <summary>
            /// AppState must hold JSON text, and SecurityHeaders JSON text or an empty string, since
            /// GetVariable deserializes them on every request.
            /// </summary>
            public string AppState = "";
            public string SecurityHeaders = "";
            public Subject<MessageHandler> SaveSubject = new Subject<MessageHandler>();
            public Subject<object> ExitSubject = new Subject<object>();

            public MessageHandler(WebView2 webview)
                : base(webview)
            {
            }

            /// <summary>
            /// Returns null for any name other than the two in VariableName. The stored text is
            /// parsed afresh on each call, so a stored {"a":1} comes back as an object element.
            /// </summary>
            public override DataModel<JsonElement> GetVariable(DataModel<JsonElement> variable)
            {
                DataModel<JsonElement> result = null;
                if (variable.Name == VariableName.AppState)
                {
                    result = new DataModel<JsonElement>
                    {
                        Name = VariableName.AppState,
                        Data = JsonSerializer.Deserialize<JsonElement>(AppState)
                    };
                }
                else if (variable.Name == VariableName.SecurityHeaders)
                {
                    // An empty header string becomes the JSON text null, so the page receives null
                    // rather than a parse error.
                    result = new DataModel<JsonElement>
                    {
                        Name = VariableName.SecurityHeaders,
                        Data = JsonSerializer.Deserialize<JsonElement>(string.IsNullOrEmpty(SecurityHeaders) ? "null" : SecurityHeaders)
                    };
                }

                return result;
            }

            /// <summary>
            /// Returns false and leaves both fields unchanged for an unknown name. For object or
            /// array elements, ToString yields their JSON text, which GetVariable later parses
            /// back.
            /// </summary>
            public override bool SetVariable(DataModel<JsonElement> variable)
            {
                if (variable.Name == VariableName.AppState)
                {
                    AppState = variable.Data.ToString();
                }
                else if (variable.Name == VariableName.SecurityHeaders)
                {
                    SecurityHeaders = variable.Data.ToString();
                }
                else
                {
                    return false;
                }

                return true;
            }
            public override void Ready()
            {
            }
            public override void HostReady()
            {
            }
            public override void OpenDialog(OpenDialogMessage<JsonElement> data)
            {
                throw new System.NotSupportedException();
            }
            public override void Save()
            {
                // Passes the handler itself so the subscriber can read both current fields.
                SaveSubject.OnNext(this);
            }

            public override void Exit()
            {
                // Sends no payload, because the subscriber only needs the signal.
                ExitSubject.OnNext(null);
            }
        }

        /// <summary>
        /// Holds the variable names compared against the names in page messages, in both
        /// GetVariable and SetVariable.
        /// </summary>
        internal static class VariableName
        {
            public const string AppState = "APP_STATE";
            public const string SecurityHeaders = "SECURITY_HEADERS";
        }
    }
}
