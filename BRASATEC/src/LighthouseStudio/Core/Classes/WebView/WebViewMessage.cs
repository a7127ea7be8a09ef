/*
 * Connects a WPF WebView2 page to host code through JSON messages that share a {Name, Data}
 * envelope. The constructor starts an asynchronous setup that waits for the local script library
 * and the browser core. It then attaches the message handler on the control's dispatcher, and the
 * resulting task gates every later send, reload and detach. Each incoming message name is sent to
 * one of the abstract hooks a subclass provides, and most replies reuse the incoming name. An EXIT
 * message detaches the handler.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.Wpf;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.LocalServer.LighthouseStudio;

namespace LighthouseStudio.Core.Classes.WebView
{
    [ExcludeFromCodeCoverage]
    public class DataModel<T>
    {
        public string Name { get; set; }
        public T Data { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class OpenDialogMessage<T>
    {
        public T Data { get; set; }
        public string Name = "EDITOR";
    }

    [ExcludeFromCodeCoverage]
    public abstract class WebViewMessageHandler
    {
        /// <summary>
        /// Completes once setup has finished. Each method that touches the control awaits it first,
        /// so none of them runs before the core exists and the handler is attached.
        /// </summary>
        private readonly Task<WebView2> _webView;

        public abstract DataModel<JsonElement> GetVariable(DataModel<JsonElement> variable);
        public abstract bool SetVariable(DataModel<JsonElement> variable);
        public abstract void Save();
        public abstract void Exit();
        public abstract void Ready();
        public abstract void HostReady();
        public abstract void OpenDialog(OpenDialogMessage<JsonElement> data);

        public WebViewMessageHandler(WebView2 webView)
        {
            // The constructor does not wait for setup. Only the part before the first await runs
            // on the caller's thread: starting the script-library task and
            // EnsureCoreWebView2Async.
            _webView = SubscribeWhenReady(webView);
        }

        private async Task<WebView2> SubscribeWhenReady(WebView2 webView)
        {
            // CoreWebView2 APIs must run on the WebView2's dispatcher/UI thread.
            var setupScriptLibrary = LocalWebServerFactory.EnsureScriptLibraryReady(
                LighthouseApplicationSingleton.Instance.GetApplicationFolder());
            var ensureCore = webView.EnsureCoreWebView2Async();
            // Because of ConfigureAwait(false), the code after this await may run on a pool
            // thread, so the handler is attached through Dispatcher.Invoke.
            await Task.WhenAll(setupScriptLibrary, ensureCore).ConfigureAwait(false);

            // Attach message handler and return
            webView.Dispatcher.Invoke(() =>
            {
                webView.WebMessageReceived += WebMessageReceivedHandler;
            });
            return webView;
        }

        private async void UnSubscribeWhenReady()
        {
            // Waiting on the setup task means the handler is never removed before it has been
            // added.
            WebView2 webView = await _webView.ConfigureAwait(false);
            // Dispatcher is valid when SubscribeWhenReady has finished
            webView.Dispatcher.Invoke(() =>
            {
                webView.WebMessageReceived -= WebMessageReceivedHandler;
            });
        }

        private void WebMessageReceivedHandler(object sender, Microsoft.Web.WebView2.Core.CoreWebView2WebMessageReceivedEventArgs args)
        {
            // Data stays a raw JsonElement so that each case can deserialize the payload shape it
            // expects.
            DataModel<JsonElement> message = JsonSerializer.Deserialize<DataModel<JsonElement>>(args.WebMessageAsJson);
            switch (message.Name)
            {
                case "READY":
                    Ready();
                    // READY and HOST_READY are acknowledged with the same name and null data after
                    // the hook has run.
                    SendData(message.Name, null);
                    break;

                case "HOST_READY":
                    HostReady();
                    SendData(message.Name, null);
                    break;

                case "OPEN_DIALOG":
                    var openDialogMessage = JsonSerializer.Deserialize<OpenDialogMessage<JsonElement>>(message.Data);
                    OpenDialog(openDialogMessage);                 
                    break;

                case "SET_VARIABLE":
                    var setVariable = JsonSerializer.Deserialize<DataModel<JsonElement>>(message.Data);
                    bool setVariableResult = SetVariable(setVariable);

                    // The reply is nested: {"Name":"SET_VARIABLE","Data":{"Name":"x","Data":true}}
                    // for a successful set of variable x.
                    DataModel<object> setVariableResponseData = new()
                    {
                        Name = setVariable.Name,
                        Data = setVariableResult
                    };

                    SendData(message.Name, setVariableResponseData);
                    break;

                case "GET_VARIABLE":
                    var getVariable = JsonSerializer.Deserialize<DataModel<JsonElement>>(message.Data);
                    var getVariableVariable = GetVariable(getVariable);
                    SendData(message.Name, getVariableVariable);
                    break;

                case "SAVE":
                    // SAVE and EXIT send their acknowledgement before their hook runs.
                    SendData(message.Name, null);
                    Save();
                    break;

                case "EXIT":
                    SendData(message.Name, null);
                    Exit();
                    UnSubscribeWhenReady();
                    break;

                default:
                    // An unknown message is answered with NAME_NOT_FOUND, and its data is the name
                    // that was not recognized.
                    SendData("NAME_NOT_FOUND", message.Name);
                    break;
            }
        }

        public void SendEvent(object data)
        {
            SendData("ON_EVENT", data);
        }

        /// <summary>
        /// Messages sent before setup finishes wait on the task rather than being dropped. If
        /// CoreWebView2 is null when the message is posted, nothing is sent.
        /// </summary>
        private async void SendData(string name, object data)
        {
            DataModel<object> responseData = new DataModel<object>()
            {
                Name = name,
                Data = data
            };
            WebView2 webView = await _webView.ConfigureAwait(false);
            // Make sure this is within the Dispatcher's context. 
            webView.Dispatcher.Invoke(() =>
            {
                webView.CoreWebView2?.PostWebMessageAsJson(JsonSerializer.Serialize(responseData));
            });
        }
        
        public void OnOpenDialogComplete(OpenDialogMessage<JsonElement> data)
        {
            SendData("OPEN_DIALOG", data);
        }

        /// <summary>
        /// The code string is sent as the data of a message named EVAL.
        /// </summary>
        public void EvaluateJS(string code)
        {
            SendData("EVAL", code);
        }

        public async void RefreshBrowser()
        {
            // Like the other operations, the reload waits for setup and then runs on the control's
            // dispatcher.
            WebView2 webView = await _webView.ConfigureAwait(false);
            webView.Dispatcher.Invoke(() =>
            {
                webView.Reload();
            });
        }
    }
}
