/*
 * Hosts a WebView2 browser that a data generator engine drives as a simulated respondent,
 * answering question pages and reporting progress back to the form. On its first activation the
 * form starts the engine on a background task. The nested respondent runs every browser call on
 * the UI thread through Invoke, then blocks the worker until the page posts its ready message or 7
 * seconds pass. Pause, resume, single-step and close all work through the respondent's Pause event
 * and its step counters: the buttons set or reset the event, and HandleErrors waits on it.
 * Initialize must run before the form is activated, because the run uses the engine and token it
 * stores.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using JetBrains.Annotations;
using Microsoft.Web.WebView2.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [SavesWindowStateInfo]
    public partial class DataGeneratorBrowserForm : Form, IProgress<ProgressUpdate>
    {
        /// <summary>
        /// Image list keys for the play/pause button. They must match the names given to the image
        /// list in the designer, "Play" and "Stop".
        /// </summary>
        private const string PlayImageKey = "Play";

        private const string StopImageKey = "Stop";

        private ILighthouseProject _lighthouseProject;

        /// <summary>
        /// Set only by Initialize. The Activated handler passes this form to the engine's Run as
        /// the progress sink.
        /// </summary>
        private DataGeneratorEngine _engine;

        /// <summary>
        /// Created by Initialize. Closing the form or pressing Close cancels it, which is how the
        /// running engine is told to stop.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Set by the first activation's background task so that later activations do not start a
        /// second engine run.
        /// </summary>
        private bool _executed;

        /// <summary>
        /// UI-side pause flag. It is kept in step with the respondent's Pause event: while true the
        /// event is reset, and while false it is set.
        /// </summary>
        private bool _pause;

        public DataGeneratorBrowserForm()
        {
            InitializeComponent();
            // Points WebView2's browser profile at a folder under the temp directory. This must be
            // in place before the control creates its core, which first happens when the
            // respondent's NextUrl setter calls EnsureCoreWebView2Async.
            _webView2.CreationProperties = new Microsoft.Web.WebView2.WinForms.CoreWebView2CreationProperties()
            {
                UserDataFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(),"ZaldeViaView2UserData")
            };

            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            // The designer constructs the form without a live application, so no respondent is
            // created there and Respondent stays null.
            if (DesignMode)
            {
                return;
            }

            this.Respondent = new DataGeneratorBrowserRespondent(this);
        }

        /// <summary>
        /// Typed view of Respondent. The cast always succeeds at run time because the constructor
        /// stores a DataGeneratorBrowserRespondent.
        /// </summary>
        private DataGeneratorBrowserRespondent BrowserRespondent
        {
	        get
	        {
		        return (DataGeneratorBrowserRespondent)Respondent;
	        }
        }

		public DataGeneratorRespondent Respondent { get; }

        /// <summary>
        /// Must be called before the form is shown, since Activated and FormClosing use the engine
        /// and token source set here. The stored speed is read under the key "&lt;form
        /// name&gt;._speedTrackBar", defaults to 0 when missing, and is copied into the
        /// respondent's Delay so the first page already uses it.
        /// </summary>
        public void Initialize(ILighthouseProject lighthouseProject, DataGeneratorEngine engine, bool remote)
        {
            this._lighthouseProject = lighthouseProject;
            this._engine = engine;
            this.BrowserRespondent.Remote = remote;
            this._cancellationTokenSource = new CancellationTokenSource();
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
            _speedTrackBar.Value = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting<int>(this.Name + "." + _speedTrackBar.Name, 0);
            this.BrowserRespondent.Delay = _speedTrackBar.Value;

        }

        /// <summary>
        /// Progress callback, which may run on any thread and is marshalled to the UI thread. A NaN
        /// value means the progress is unknown and turns the bar into a marquee. Any other value is
        /// a fraction scaled to percent, so 0.42 shows 42; the bar's default range of 0 to 100
        /// expects values from 0 to 1. DoEvents lets the label repaint while the engine keeps
        /// running.
        /// </summary>
        public void Report(ProgressUpdate progressUpdate)
        {
            this.InvokeIfRequired(() =>
            {
                if (double.IsNaN(progressUpdate.Value))
                {
                    _progressBar.Style = ProgressBarStyle.Marquee;
                    _progressBar.Value = 0;
                }
                else
                {
                    _progressBar.Style = ProgressBarStyle.Continuous;
                    _progressBar.Value = Convert.ToInt32(progressUpdate.Value * 100);
                }

                _statusLabel.Text = progressUpdate.Status;

                System.Windows.Forms.Application.DoEvents();
            });
        }

        private void DataGeneratorBrowserForm_Activated(object sender, EventArgs e)
        {
            // Runs the engine off the UI thread so the form stays responsive. Every browser call
            // the respondent makes is marshalled back to the UI thread with Invoke.
            Task.Run(() =>
            {
                if (!_executed)
                {
                    _executed = true;
                    try
                    {

                        this._engine.Run(this,_cancellationTokenSource.Token);
                    }
                    catch (InvalidCastException)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present(
	                        "InvalidCastException", "Lighthouse Studio");
                    }
                    catch (InvalidOperationException ex)
                    {
	                    // Only these two messages produce a dialog; other
	                    // InvalidOperationException messages show nothing here.
	                    if (ex.Message.Contains("Unable to load the web page") || ex.Message.Contains("The local web server is not running"))
	                    {
		                    LighthouseApplicationSingleton.Instance.DialogService.Present(
			                    ex.Message, "Lighthouse Studio");
	                    }
                    }
                    catch (DataGeneratorRespondentReloadPageException)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present("Lighthouse Studio failed to resume data generation due to an unknown error.  This can be safely ignored.  Please try restarting the data generation process to see if the problem is fixed.  If the problem continues unexpectedly, please contact Brightwave Labs for further assistance.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                    }
                    catch (XmlException ex)
                    {
                        // LoadInternals rethrows the XmlException raised when a page's HTML cannot
                        // be parsed as XML. That exception arrives here, and the root-level
                        // message is shown as an invalid page.
                        if (ex.Message.Contains("Data at the root level is invalid."))
                        {
                            LighthouseApplicationSingleton.Instance.DialogService.Present("Data generation encountered an invalid study page.", "Lighthouse Studio");
                        }
                        else
                        {
	                        LighthouseApplicationSingleton.Instance.DialogService.Present(
		                        ex.Message, "Lighthouse Studio");
                        }
                    }
                    catch (Exception ex)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Lighthouse Studio");
                    }
                    finally
                    {
                        // However the run ends, whether by finishing, cancellation or an error,
                        // the form closes on the UI thread.
                        this.InvokeIfRequired(() =>
                        {
                            Close();
                        });
                    }
                }
            });
        }

        private void DataGeneratorBrowserForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling alone does not wake a worker that is blocked in Pause.WaitOne, so the
            // event is also set to let it continue and notice the cancellation. The speed setting
            // is then saved under the same key Initialize reads.
            this._cancellationTokenSource.Cancel();
            this._pause = false;
            BrowserRespondent.Pause.Set();
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting<int>(this.Name + "." + this._speedTrackBar.Name, _speedTrackBar.Value);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Save();
        }

        /// <summary>
        /// GoBack, GoForward and Refresh each navigate, wait for the ready message and re-read the
        /// page before returning.
        /// </summary>
        private void BackButton_Click([NotNull] object sender, [NotNull] EventArgs e)
        {
            this.BrowserRespondent.GoBack();
        }

        private void ForwardButton_Click([NotNull] object sender, [NotNull] EventArgs e)
        {
            this.BrowserRespondent.GoForward();
        }

        private void ReloadButton_Click([NotNull] object sender, [NotNull] EventArgs e)
        {
            this.BrowserRespondent.Refresh();
        }

        private void SpeedSlider_Scroll([NotNull] object sender, [NotNull] EventArgs e)
        {

            // The trackbar is right-to-left, so its value grows toward the "Fast" label. The value
            // is passed to the respondent without any conversion.
            this.BrowserRespondent.Delay = _speedTrackBar.Value;
        }

        /// <summary>
        /// Toggles between running and paused. Pausing enables the two step buttons, shows the Play
        /// image and resets Pause, so the worker blocks at its next WaitOne. Resuming disables the
        /// step buttons and sets Pause again. TriggerPause calls this same handler to pause from
        /// the worker side.
        /// </summary>
        private void PlayStopButton_Click([NotNull] object sender, [NotNull] EventArgs e)
        {
            if (_pause)
            {
                this._nextVariableButton.Enabled = false;
                this._nextPageButton.Enabled = false;
                this._playPauseButton.ImageKey = StopImageKey;
                this._toolTip.SetToolTip(this._playPauseButton, "Pause");
                this._pause = false;
                this.BrowserRespondent.Pause.Set();
            }
            else
            {
                this._nextVariableButton.Enabled = true;
                this._nextPageButton.Enabled = true;
                this._playPauseButton.ImageKey = PlayImageKey;
                this._toolTip.SetToolTip(this._playPauseButton, "Resume");
                this._pause = true;
                this.BrowserRespondent.Pause.Reset();
            }
        }

        private void NextVariableButton_Click([NotNull] object sender, [NotNull] EventArgs e)
        {
            // Allows one more variable step. Setting Pause releases the waiting worker, and
            // HandleErrors resets the event again once the counter is used up.
            this.BrowserRespondent.VariableSteps++;
            this.BrowserRespondent.Pause.Set();
        }

        private void NextPageButton_Click([NotNull] object sender, [NotNull] EventArgs e)
        {
            // The same as the variable step, but counted in pages. HandleErrors uses up PageSteps
            // before it touches VariableSteps.
            this.BrowserRespondent.PageSteps++;
            this.BrowserRespondent.Pause.Set();
        }

        private void CloseButton_Click([NotNull] object sender, [NotNull] EventArgs e)
        {
            // Repeats the FormClosing steps before Close, so a worker blocked on Pause wakes up
            // and sees the cancellation.
            this._cancellationTokenSource.Cancel();
            this._pause = false;
            this.BrowserRespondent.Pause.Set();
            this.Close();

        }

        /// <summary>
        /// Respondent implementation that performs each engine action in the parent form's
        /// WebView2. It mirrors the loaded page into the CurrentPage XmlDocument and collects the
        /// posted answers in DataAnswers.
        /// </summary>
        public class DataGeneratorBrowserRespondent : DataGeneratorRespondent
        {
            private readonly DataGeneratorBrowserForm _parentBrowserForm;

            private readonly ManualResetEvent _wait = new ManualResetEvent(true);

            private readonly HtmlAgilityPack.HtmlDocument _htmlDocument;

            private readonly int _browserWaitDelay;

            /// <summary>
            /// Backs DataAnswers. The keys tracked in the two sets below are removed from it
            /// whenever the page is invalidated.
            /// </summary>
            private readonly ConcurrentDictionary<string, string> _postData;

            private readonly HashSet<string> _respondentIdentifierData;

            /// <summary>
            /// Non-empty only after AddLinkVariable. While it has entries, GetNextPage navigates by
            /// URL instead of clicking the next button.
            /// </summary>
            private readonly HashSet<string> _linkVariableData;

            public DataGeneratorBrowserRespondent(DataGeneratorBrowserForm parent)
            {
                this._parentBrowserForm = parent;
                // Starts signalled, so the worker does not block until the form resets the event.
                this.Pause = new ManualResetEvent(true);
                this.CurrentPage = new XmlDocument();
                this._postData = new ConcurrentDictionary<string, string>();
                this._respondentIdentifierData = new HashSet<string>();
                this._linkVariableData = new HashSet<string>();
                this.RawWebPage = string.Empty;
                LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
                int timespan = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting<int>("BrowserPageWait", 0);
                _browserWaitDelay = 1 << timespan;
                // XML output makes Save emit markup that LoadInternals can pass to
                // XmlDocument.LoadXml.
                this._htmlDocument = new HtmlAgilityPack.HtmlDocument() { OptionOutputAsXml = true };
            }

            public ManualResetEvent Pause { get; }

            public int PageSteps { get; set; }

            public int VariableSteps { get; set; }

            public int Delay { get; set; }

            public string RawWebPage { get; private set; }

            public bool Remote { get; set; }

            public XmlNode FindElement([NotNull] string id)
            {
                // Searches the XML copy made by the last LoadInternals, not the live DOM. It
                // matches only div elements with that id, and works because the XHTML namespace
                // was stripped before parsing.
                return this.CurrentPage.SelectSingleNode("//div[@id=\"" + id + "\"]");
            }

            public void ClickElement(string id)
            {
                // Runs on the UI thread, while the returned script task is awaited on the calling
                // thread with a 7-second limit. The id is placed inside single quotes in the
                // script.
                var resultTask = this.InvokeBrowserForm(() =>this._parentBrowserForm._webView2.ExecuteScriptAsync("document.getElementById('" + id + "').click()"));
                WaitOnTask(resultTask, nameof(ClickElement));
            }

            public void SetInputValue(string name, string value)
            {
                var resultTask =
                    this.InvokeBrowserForm(() =>
                        this._parentBrowserForm._webView2.ExecuteScriptAsync($"document.querySelector(\"[name='{name}']\").value = {JsonSerializer.Serialize(value)}"));
                WaitOnTask(resultTask, nameof(SetInputValue));
            }

            /// <summary>
            /// Calls the named global function with no arguments. The result is the JSON text that
            /// ExecuteScriptAsync returns, for example "true" for a boolean.
            /// </summary>
            public object ExecJs(string strFuncName, params object[] args)
            {
                var resultTask =
                    this.InvokeBrowserForm(() => this._parentBrowserForm._webView2.ExecuteScriptAsync(strFuncName + "()"));
                WaitOnTask(resultTask, nameof(ExecJs));
                return resultTask.Result;
            }

            public string InjectJs(string strCode)
            {
                var resultTask =  this.InvokeBrowserForm(
                        () => this._parentBrowserForm._webView2.ExecuteScriptAsync(strCode));
                WaitOnTask(resultTask, nameof(InjectJs));
                return resultTask.Result;
            }

            /// <summary>
            /// Can be called from any thread. It presses the play/pause button only when the form
            /// is not already paused, so repeated calls keep the form paused instead of toggling
            /// it.
            /// </summary>
            public void TriggerPause()
            {
                if (_parentBrowserForm.InvokeRequired)
                {
                    _parentBrowserForm.Invoke(new Action(TriggerPause));
                    return;
                }

                if (!_parentBrowserForm._pause)
                {
                    this._parentBrowserForm.PlayStopButton_Click(_parentBrowserForm._playPauseButton, EventArgs.Empty);
                }

            }

            public void ShowMessage([NotNull] string strText)
            {
                if (this._parentBrowserForm.InvokeRequired)
                {
                    this._parentBrowserForm.Invoke(new Action(() => { this.ShowMessage(strText); }));
                    return;
                }

                LighthouseApplicationSingleton.Instance.DialogService.Present(
	                strText, "Lighthouse Studio");
            }

            public void StatusUpdate([NotNull] string strMsg)
            {
                if (this._parentBrowserForm.InvokeRequired)
                {
                    this._parentBrowserForm.Invoke(new Action(() => { this.StatusUpdate(strMsg); }));
                    return;
                }

                this._parentBrowserForm._statusLabel.Text = strMsg;
            }

            /// <summary>
            /// The navigation is started on the UI thread. BRASATECReady is then attached before
            /// waiting, and LoadInternals refreshes the injected helper and the XML copy of the
            /// page.
            /// </summary>
            public void GoBack()
            {
                this.InvokeBrowserForm<object>(() =>
                {
                    this._parentBrowserForm._webView2.GoBack();
                    return null;
                });
                this.WaitForPageToLoad(this.BRASATECReady());
                this.LoadInternals();
            }

            public void GoForward()
            {
                this.InvokeBrowserForm<object>(() =>
                {
                    this._parentBrowserForm._webView2.GoForward();
                    return null;
                });
                this.WaitForPageToLoad(this.BRASATECReady());
                this.LoadInternals();
            }

            public void Refresh()
            {
                this.InvokeBrowserForm<object>(() =>
                {
                    this._parentBrowserForm._webView2.Refresh();
                    return null;
                });
                this.WaitForPageToLoad(this.BRASATECReady());
                this.LoadInternals();
            }

            public override string NextUrl
            {
                // Reports the WebView2's current Source, or an empty string before anything has
                // loaded.
                get => this.InvokeBrowserForm(() => this._parentBrowserForm._webView2.Source?.ToString()??string.Empty);
                set
                {
                    // The core must exist before the Source is set and before BRASATECReady
                    // attaches to its DOMContentLoaded event. Unlike GoBack, this path then calls
                    // InvalidatePage, which also clears the collected answers and fires the
                    // load-page handlers.
                    this.WaitOnTask(this.InvokeBrowserForm(
                        () => this._parentBrowserForm._webView2.EnsureCoreWebView2Async()), "set NextUrl"
                    );
                    
                    this.InvokeBrowserForm(() => this._parentBrowserForm._webView2.Source = new Uri(value));
                    this.WaitForPageToLoad(this.BRASATECReady());
                    this.InvalidatePage();
                }
            }

            public override IDictionary<string, string> DataAnswers => this._postData;

            /// <summary>
            /// Returns false instead of throwing when anything fails, including a 7-second timeout
            /// or an XML parse error.
            /// </summary>
            public override bool GetNextPage()
            {
                try
                {
                    if (this._linkVariableData.Count > 0)
                    {
                        this.InvokeBrowserForm<object>(() =>
                        {
                            var url = _parentBrowserForm._webView2.Source + "&" +
                                      string.Join("&", DataAnswers.Select(kvp => kvp.Key + "=" + kvp.Value));
                            url = url.Replace("&hid_pagenum=0", string.Empty);

                            this._parentBrowserForm._webView2.CoreWebView2.Navigate(url);
                            return null;
                        });
                    }
                    else
                    {
 
	                    // Without link variables, the page's own next_button is clicked so that
	                    // its form submits normally.
	                    var resultTask =
		                    this.InvokeBrowserForm(() =>
                                this._parentBrowserForm._webView2.ExecuteScriptAsync("document.getElementById('next_button').click()"));
	                    WaitOnTask(resultTask,nameof(GetNextPage));
                    }
                    this.WaitForPageToLoad(this.BRASATECReady());
                    this.InvalidatePage();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            /// <summary>
            /// Clears the answers gathered for the previous page before parsing the new one, then
            /// lets the registered load-page handlers inspect the fresh CurrentPage.
            /// </summary>
            public override void InvalidatePage()
            {
                this._linkVariableData.Clear();
                this._respondentIdentifierData.Clear();
                this.DataAnswers.Clear();
                this.LoadInternals();
                this.FireLoadPageHandlers();

            }

            public override void AddIdentifier(string strKey, string strValue)
            {
                // The value is kept in DataAnswers and also written into the element with that id,
                // if one exists. The script is wrapped in a block so its const does not clash with
                // an earlier run of the same script.
                this._respondentIdentifierData.Add(strKey);
                this.DataAnswers[strKey] = strValue;
                var resultTask =
	                this.InvokeBrowserForm(() =>
                        this._parentBrowserForm._webView2.ExecuteScriptAsync($"{{const el = document.getElementById('{strKey}');if(el){{el.value = {JsonSerializer.Serialize(strValue)};}}}}"));
                WaitOnTask(resultTask, nameof(AddIdentifier));
            }

            public override void AddLinkVariable(string strKey, string strValue)
            {
                // Only recorded here. Adding any link variable switches GetNextPage to building
                // the next URL itself.
                this._linkVariableData.Add(strKey);
                this.DataAnswers[strKey] = strValue;
            }

            /// <summary>
            /// Returns false when the parsed page already lists errors, and true otherwise. In the
            /// false case the run is paused. When the only error is a question error matching one
            /// of the project's error message templates, the worker blocks until resumed or
            /// stepped, and each release uses up one page step, or else one variable step; the
            /// event is reset when the count reaches 0.
            /// </summary>
            public override bool HandleErrors(int ith, out string strMessage)
            {
                strMessage = null;
                if (this.PageErrors.Count > 0 || this.QuestionErrors.Count > 0)
                {
                    this.TriggerPause();
                    if (this.QuestionErrors.Count == 1 && this.IsZaldeViaErrMsg(this.QuestionErrors[0]))
                    {
                        this.Pause.WaitOne();
                        if (this.PageSteps > 0)
                        {
                            this.PageSteps--;
                            if (this.PageSteps == 0)
                            {
                                this.Pause.Reset();
                            }
                        }
                        else if (this.VariableSteps > 0)
                        {
                            this.VariableSteps--;
                            if (this.VariableSteps == 0)
                            {
                                this.Pause.Reset();
                            }
                        }
                    }

                    return false;
                }

                // The injected ___hasBRASATECErrors function returns a boolean, which
                // ExecuteScriptAsync serializes as the text "true" or "false".
                var res = (string)this.ExecJs("___hasBRASATECErrors");
                if (res!= null && res == "true")
                {
                    this.TriggerPause();
                }
                return true;
            }

            /// <summary>
            /// Completes only once the page posts "brasatec_ready". That happens after
            /// DOMContentLoaded runs a script that waits for the page's BRASATEC_Ready promise. Both
            /// handlers remove themselves on the first matching message, so each call adds exactly
            /// one pair and cleans it up.
            /// </summary>
            private Task<string> BRASATECReady() => InvokeBrowserForm(() =>
            {
                var brasatecReady = new TaskCompletionSource<string>();
                EventHandler<CoreWebView2WebMessageReceivedEventArgs> webMessageReceived = null;
                webMessageReceived = (sender, e) =>
                {
                    if (e.WebMessageAsJson == "\"brasatec_ready\"")
                    {
                        brasatecReady.SetResult("brasatec_ready");
                        this._parentBrowserForm._webView2.WebMessageReceived -= webMessageReceived;
                        this._parentBrowserForm._webView2.CoreWebView2.DOMContentLoaded -= this.WebView2_DOMContentLoaded;
                    }
                };

                this._parentBrowserForm._webView2.WebMessageReceived += webMessageReceived;
                this._parentBrowserForm._webView2.CoreWebView2.DOMContentLoaded += this.WebView2_DOMContentLoaded;

                return brasatecReady.Task;
            });


            /// <summary>
            /// Runs func on the UI thread, synchronously, and returns its result. A Task result is
            /// only started there; callers wait on it from their own thread.
            /// </summary>
            private T InvokeBrowserForm<T>(Func<T> func)
            {
                if (this._parentBrowserForm.InvokeRequired)
                {
                    return (T)this._parentBrowserForm.Invoke(func);
                }
                else
                {
                    return func();
                }
            }

            private void WaitOnTask(Task task, string taskName)
            {
                // 7000 ms for each awaited browser operation. A faulted task makes Wait throw
                // instead of returning false.
                if (!task.Wait(7000))
                {
                    throw new TimeoutException("Data generator timeout. Task name: \"" + taskName + "\".");
                }
            }

            private bool IsZaldeViaErrMsg([NotNull] string message)
            {
                var it = this._parentBrowserForm._lighthouseProject.FormatSettings.ErrMsgManager;
                // Error message templates contain placeholders such as [%Q1%]. Splitting on them
                // keeps the fixed text, and a message matches when it contains every fixed piece.
                // For example, "Please answer [%Q1%] now" splits into "Please answer " and " now".
                var r = new Regex(@"\[%.*?%\]");
                foreach (ErrorMessage em in it.Values)
                {
                    if (r.Split(em.Message).All(s => (message.IndexOf(s, StringComparison.Ordinal) != -1)))
                    {
                        return true;
                    }
                }

                return false;
            }

            private void WaitForPageToLoad(Task<string> brasatecReady)
            {
                // Waits for the ready message first, so the error-box check and the navigation
                // state below see the finished page.
                this.WaitOnTask(brasatecReady, "brasatec_ready");

                var hasBrasatecErrors = (string)this.ExecJs("___hasBRASATECErrors");
                if (hasBrasatecErrors!= null && hasBrasatecErrors == "true")
                {
                    this.TriggerPause();
                }

                this.InvokeBrowserForm<object>(() =>
                {
                    // Refreshes the back and forward buttons and the read-only address box from
                    // the browser after each navigation.
                    this._parentBrowserForm._backButton.Enabled = this._parentBrowserForm._webView2.CanGoBack;
                    this._parentBrowserForm._forwardButton.Enabled = this._parentBrowserForm._webView2.CanGoForward;
                    this._parentBrowserForm._urlTextBox.Text = this._parentBrowserForm._webView2.Source == null ? string.Empty : this._parentBrowserForm._webView2.Source.ToString();
                    return null;
                });
            }

            private void LoadInternals()
            {
                // Injected on every load, because navigation discards earlier scripts. The helper
                // reports true while #error_box lacks the HideElement class, that is, while the
                // page shows errors. It needs jQuery on the page.
                StringBuilder sb = new StringBuilder("function ___hasBRASATECErrors() {\n");
                sb.Append("var error_box = jQuery('#error_box');\n");
                sb.Append("return (!error_box.hasClass('HideElement'));\n");
                sb.Append("}\n");
                this.InjectJs(sb.ToString());

                var resultTask =
                    this.InvokeBrowserForm(() => this._parentBrowserForm._webView2.ExecuteScriptAsync("document.documentElement.outerHTML"));
                WaitOnTask(resultTask,nameof(LoadInternals));

                // ExecuteScriptAsync returns the HTML as a JSON string literal. Deserialising it
                // to object gives a JsonElement, whose ToString yields the unquoted markup.
                this.RawWebPage = JsonSerializer.Deserialize<Object>(resultTask.Result).ToString();
                // Without the XHTML default namespace, XPath queries such as FindElement's "//div"
                // match elements without a namespace prefix.
                this._htmlDocument.LoadHtml(this.RawWebPage.Replace("xmlns=\"http://www.w3.org/1999/xhtml\"",string.Empty));;

                using (var strm = new MemoryStream())
                {
                    using (StreamWriter sw = new StreamWriter(strm))
                    {
                        this._htmlDocument.Save(sw);
                        strm.Position = 0;
                        var xmlString = new StreamReader(strm).ReadToEnd();
                        try
                        {
                            this.CurrentPage.LoadXml(xmlString);
                        }
                        catch (XmlException e)
                        {
                            // The base handler receives both the raw HTML and the converted XML.
                            // Rethrowing sends the failure on to GetNextPage's false result or to
                            // the form's XmlException dialog.
                            HandleHtmlToXmlError(e, this.RawWebPage, xmlString);
                            throw;
                        }
                    }
                }

            }

            private void WebView2_DOMContentLoaded(object sender, CoreWebView2DOMContentLoadedEventArgs e)
            {
                // The page is expected to define a BRASATEC_Ready promise. When it resolves, the
                // script posts "brasatec_ready", which completes the task created in
                // BRASATECReady.
                this._parentBrowserForm._webView2.ExecuteScriptAsync("BRASATEC_Ready.then(()=>{chrome.webview.postMessage('brasatec_ready')})");
            }
        }
    }
}
