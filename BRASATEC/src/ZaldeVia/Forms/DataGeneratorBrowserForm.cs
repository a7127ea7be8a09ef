/*
 * Hosts a WinForms WebBrowser that a data generation engine drives to fill in study pages as
 * simulated respondents, while a user watches, pauses, steps through answers and adjusts speed.
 * The nested respondent class turns engine requests such as navigating, moving to the next page,
 * entering passwords and pass-in values, and checking for errors into browser actions. Each
 * request is marshalled onto the UI thread, waits for the page load through a ManualResetEvent
 * that the window Load event sets, and turns the page into an XmlDocument with HtmlAgilityPack.
 * The form starts the engine once, on first activation, through an asynchronous delegate and
 * closes itself when the run ends. Pausing depends on two things staying in step: the m_bPause
 * flag and the respondent's Pause event. Closing sets m_bCanceled and releases Pause, so a blocked
 * engine thread wakes up and sees the cancel.
 */
using Microsoft.CSharp.RuntimeBinder;
using BRASATEC.Application;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace BRASATEC.ZaldeVia.Forms
{
    /// <summary>
    /// Acts as the engine's reporter and progress meter. Progress calls are posted to the progress
    /// bar with BeginInvoke, so the engine thread never waits on the UI.
    /// </summary>
    public class DataGeneratorBrowserForm : BRASATECMemoryForm, IReporter, IReportProgress, IProgressMeter
    {
        private const string PlayImageKey = "Play";
        private const string StopImageKey = "Stop";
        /// <summary>
        /// Set by the Close button and by FormClosing, and cleared by Begin. Read from the engine
        /// thread through CheckForCancel, and by the polling loop in WaitForPageToLoad.
        /// </summary>
        private bool m_bCanceled;
        private bool m_bExecuted;
        /// <summary>
        /// True while paused, matching a reset Pause event. TriggerPause reads it so an automatic
        /// pause never toggles a paused run back to running.
        /// </summary>
        private bool m_bPause;

        private IContainer components;
        private Button cmdClose;
        private WebBrowser webBrowser;
        private Button cmdNextVariable;
        private Button cmdPlayStop;
        private TrackBar tbSpeed;
        private Label lbFast;
        private Label lbSlow;
        private TextBox txtURL;
        private Button cmdBack;
        private Button cmdForward;
        private Button cmdReload;
        private ImageList imageList;
        private Button cmdNextPage;
        private ToolTip toolTip;
        private Label lblStatus;
        private ProgressBar pbCompletion;
        private Label lblProgressLabel;

        /// <summary>
        /// The cast holds because the constructor always creates Respondent as a
        /// BrowserDataGeneratorRespondent.
        /// </summary>
        private BrowserDataGeneratorRespondent BrowserRespondent => (BrowserDataGeneratorRespondent)Respondent;
        public DataGeneratorRespondent Respondent { get; }

        public DataGeneratorEngine Engine { get; set; }

        public bool Remote
        {
            get => BrowserRespondent.Remote;
            set => BrowserRespondent.Remote = value;
        }

        public DataGeneratorBrowserForm()
        {
            InitializeComponent();

            // Must come after InitializeComponent, because the respondent's constructor subscribes
            // to webBrowser events and would see a null field otherwise.
            Respondent = new BrowserDataGeneratorRespondent(this);

            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// Centres the three playback buttons. For Width 507 and a 20-pixel play button: middle
        /// 253, so play sits at 218 to 238, next-variable at 243 to 267 and next-page starts at
        /// 272. The 24-pixel next-variable button therefore straddles the centre.
        /// </summary>
        private void MoveButtons()
        {
            int iMiddle = Width / 2;
            int iButtonHalfWidth = cmdPlayStop.Width / 2;
            cmdPlayStop.Left = iMiddle - 5 - iButtonHalfWidth - cmdPlayStop.Width;
            cmdNextVariable.Left = cmdPlayStop.Right + 5;
            cmdNextPage.Left = cmdNextVariable.Right + 5;
        }

        #region IReporter
        // we'll default to false, but this can be set if we want to cancel it later
        public bool Failed { get; set; }

        /// <summary>
        /// Title messages from the engine are not displayed by this form.
        /// </summary>
        public void SendTitleMessage(string strTitle)
        {
        }

        public void SendMessage(string strMsg)
        {
        }
        #endregion

        #region IProgressMeter

        /// <summary>
        /// The value must lie within the Minimum and Maximum set by SetParameters. Otherwise
        /// ProgressBar throws on the UI thread when the posted action runs.
        /// </summary>
        public void SendProgress(int iProgress)
        {
            // the progress message will support letting the app know how far they are through
            // something like data generation or another period of time consuming task
            BeginInvoke(new Action(() =>
            {
                pbCompletion.Value = iProgress;
            }));
        }
        #endregion

        /// <summary>
        /// int.MinValue from GetWindowSettings means nothing was stored, so the designer value
        /// stays. The slider is read under "FormName.tbSpeed" (default 0) and copied into Delay by
        /// hand, because setting Value in code does not raise the Scroll event.
        /// </summary>
        protected override void LoadWinProperties()
        {
            if (GlobalVariablesSingleton.FormSettings != null)
            {
                GlobalVariablesSingleton.FormSettingsHelper.GetWindowSettings(MemoryFormName(), out int top, out int left, out int height, out int width, true);
                if (top != int.MinValue) Top = top;
                if (left != int.MinValue) Left = left;
                if (width != int.MinValue) Width = width;
                if (height != int.MinValue) Height = height;

                tbSpeed.Value = GlobalVariablesSingleton.FormSettings.GetSetting(Name + "." + tbSpeed.Name, 0);
                BrowserRespondent.Delay = tbSpeed.Value;
            }
        }

        /// <summary>
        /// Reloads the settings store before writing the slider key and saving, so the save starts
        /// from what is currently stored.
        /// </summary>
        protected override void SaveWinProperties()
        {
            base.SaveWinProperties();

            GlobalVariablesSingleton.FormSettings.Load();
            GlobalVariablesSingleton.FormSettings.SetSetting(Name + "." + tbSpeed.Name, tbSpeed.Value);
            GlobalVariablesSingleton.FormSettings.Save();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The play/stop button starts with the Stop image and both step buttons
        /// start disabled, because a run begins unpaused. The slider has RightToLeft set, so higher
        /// values sit under the "Slow" label on the left. Activated is the event that starts the
        /// engine.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DataGeneratorBrowserForm));
            cmdClose = new Button();
            webBrowser = new WebBrowser();
            cmdNextVariable = new Button();
            cmdPlayStop = new Button();
            imageList = new ImageList(components);
            tbSpeed = new TrackBar();
            lbFast = new Label();
            lbSlow = new Label();
            txtURL = new TextBox();
            cmdBack = new Button();
            cmdForward = new Button();
            cmdReload = new Button();
            cmdNextPage = new Button();
            toolTip = new ToolTip(components);
            lblStatus = new Label();
            pbCompletion = new ProgressBar();
            lblProgressLabel = new Label();
            ((ISupportInitialize)tbSpeed).BeginInit();
            SuspendLayout();

            // cmdClose
            cmdClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdClose.Location = new Point(417, 366);
            cmdClose.Name = "cmdClose";
            cmdClose.Size = new Size(75, 25);
            cmdClose.TabIndex = 0;
            cmdClose.Text = "Close";
            cmdClose.UseVisualStyleBackColor = true;
            cmdClose.Click += cmdClose_Click;

            // webBrowser
            webBrowser.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            webBrowser.Location = new Point(0, 31);
            webBrowser.MinimumSize = new Size(20, 20);
            webBrowser.Name = "webBrowser";
            webBrowser.ScriptErrorsSuppressed = true;
            webBrowser.Size = new Size(506, 280);
            webBrowser.TabIndex = 1;

            // cmdNextVariable
            cmdNextVariable.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdNextVariable.BackColor = SystemColors.Control;
            cmdNextVariable.Enabled = false;
            cmdNextVariable.FlatAppearance.BorderSize = 0;
            cmdNextVariable.FlatStyle = FlatStyle.Flat;
            cmdNextVariable.Image = global::LighthouseStudio.Core.Properties.Resources.Next;
            cmdNextVariable.Location = new Point(360, 367);
            cmdNextVariable.Name = "cmdNextVariable";
            cmdNextVariable.Size = new Size(24, 24);
            cmdNextVariable.TabIndex = 2;
            toolTip.SetToolTip(cmdNextVariable, "Answer Next Variable");
            cmdNextVariable.UseVisualStyleBackColor = false;
            cmdNextVariable.Click += cmdNextVariable_Click;

            // cmdPlayStop
            cmdPlayStop.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdPlayStop.FlatAppearance.BorderSize = 0;
            cmdPlayStop.FlatStyle = FlatStyle.Flat;
            cmdPlayStop.ImageKey = StopImageKey;
            cmdPlayStop.ImageList = imageList;
            cmdPlayStop.Location = new Point(334, 369);
            cmdPlayStop.Name = "cmdPlayStop";
            cmdPlayStop.Size = new Size(20, 20);
            cmdPlayStop.TabIndex = 3;
            cmdPlayStop.UseVisualStyleBackColor = true;
            cmdPlayStop.Click += cmdPlayStop_Click;

            // imageList
            imageList.ImageStream = (ImageListStreamer)resources.GetObject("imageList.ImageStream");
            imageList.TransparentColor = Color.Transparent;
            imageList.Images.SetKeyName(0, StopImageKey);
            imageList.Images.SetKeyName(1, PlayImageKey);

            // tbSpeed
            tbSpeed.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            tbSpeed.Location = new Point(8, 356);
            tbSpeed.Name = "tbSpeed";
            tbSpeed.RightToLeft = RightToLeft.Yes;
            tbSpeed.Size = new Size(104, 45);
            tbSpeed.TabIndex = 4;
            tbSpeed.TickFrequency = 0;
            tbSpeed.TickStyle = TickStyle.TopLeft;
            tbSpeed.Scroll += tbSpeed_Scroll;

            // lbFast
            lbFast.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lbFast.AutoSize = true;
            lbFast.Location = new Point(85, 391);
            lbFast.Name = "lbFast";
            lbFast.Size = new Size(27, 13);
            lbFast.TabIndex = 5;
            lbFast.Text = "Fast";

            // lbSlow
            lbSlow.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lbSlow.AutoSize = true;
            lbSlow.Location = new Point(11, 391);
            lbSlow.Name = "lbSlow";
            lbSlow.Size = new Size(30, 13);
            lbSlow.TabIndex = 6;
            lbSlow.Text = "Slow";

            // txtURL
            txtURL.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtURL.BackColor = Color.White;
            txtURL.Location = new Point(90, 5);
            txtURL.Name = "txtURL";
            txtURL.ReadOnly = true;
            txtURL.Size = new Size(402, 20);
            txtURL.TabIndex = 7;

            // cmdBack
            cmdBack.FlatAppearance.BorderSize = 0;
            cmdBack.FlatStyle = FlatStyle.Flat;
            cmdBack.Image = global::LighthouseStudio.Core.Properties.Resources.Previous_page;
            cmdBack.Location = new Point(0, 1);
            cmdBack.Name = "cmdBack";
            cmdBack.Size = new Size(24, 24);
            cmdBack.TabIndex = 8;
            cmdBack.UseVisualStyleBackColor = true;
            cmdBack.Click += cmdBack_Click;

            // cmdForward
            cmdForward.FlatAppearance.BorderSize = 0;
            cmdForward.FlatStyle = FlatStyle.Flat;
            cmdForward.Image = global::LighthouseStudio.Core.Properties.Resources.Next_page;
            cmdForward.Location = new Point(30, 1);
            cmdForward.Name = "cmdForward";
            cmdForward.Size = new Size(24, 24);
            cmdForward.TabIndex = 9;
            cmdForward.UseVisualStyleBackColor = true;
            cmdForward.Click += cmdForward_Click;

            // cmdReload
            cmdReload.FlatAppearance.BorderSize = 0;
            cmdReload.FlatStyle = FlatStyle.Flat;
            cmdReload.Image = global::LighthouseStudio.Core.Properties.Resources.Refresh_browser;
            cmdReload.Location = new Point(60, 1);
            cmdReload.Name = "cmdReload";
            cmdReload.Size = new Size(24, 24);
            cmdReload.TabIndex = 10;
            cmdReload.UseVisualStyleBackColor = true;
            cmdReload.Click += cmdReload_Click;

            // cmdNextPage
            cmdNextPage.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdNextPage.Enabled = false;
            cmdNextPage.FlatAppearance.BorderSize = 0;
            cmdNextPage.FlatStyle = FlatStyle.Flat;
            cmdNextPage.Image = global::LighthouseStudio.Core.Properties.Resources.Last;
            cmdNextPage.Location = new Point(390, 367);
            cmdNextPage.Name = "cmdNextPage";
            cmdNextPage.Size = new Size(24, 24);
            cmdNextPage.TabIndex = 11;
            toolTip.SetToolTip(cmdNextPage, "Answer All Questions on Page");
            cmdNextPage.UseVisualStyleBackColor = true;
            cmdNextPage.Click += cmdNextPage_Click;

            // lblStatus
            lblStatus.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblStatus.AutoSize = true;
            lblStatus.Location = new Point(118, 376);
            lblStatus.Name = "lblStatus";
            lblStatus.Size = new Size(0, 13);
            lblStatus.TabIndex = 12;

            // pbCompletion
            pbCompletion.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pbCompletion.Location = new Point(140, 324);
            pbCompletion.Name = "pbCompletion";
            pbCompletion.Size = new Size(352, 23);
            pbCompletion.Style = ProgressBarStyle.Continuous;
            pbCompletion.TabIndex = 13;

            // lblProgressLabel
            lblProgressLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblProgressLabel.AutoSize = true;
            lblProgressLabel.Location = new Point(11, 328);
            lblProgressLabel.Name = "lblProgressLabel";
            lblProgressLabel.Size = new Size(123, 13);
            lblProgressLabel.TabIndex = 14;
            lblProgressLabel.Text = "Respondents Completed";
            lblProgressLabel.TextAlign = ContentAlignment.MiddleLeft;

            // DataGeneratorBrowserForm
            AutoScaleMode = AutoScaleMode.Inherit;
            ClientSize = new Size(507, 409);
            Controls.Add(lblProgressLabel);
            Controls.Add(pbCompletion);
            Controls.Add(lblStatus);
            Controls.Add(cmdNextPage);
            Controls.Add(cmdReload);
            Controls.Add(cmdForward);
            Controls.Add(cmdBack);
            Controls.Add(txtURL);
            Controls.Add(lbSlow);
            Controls.Add(lbFast);
            Controls.Add(tbSpeed);
            Controls.Add(cmdPlayStop);
            Controls.Add(cmdNextVariable);
            Controls.Add(webBrowser);
            Controls.Add(cmdClose);
            Name = "DataGeneratorBrowserForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Data Generator Browser";
            Activated += DataGeneratorBrowserForm_Activated;
            FormClosing += DataGeneratorBrowserForm_FormClosing;
            Load += DataGeneratorBrowserForm_Load;
            SizeChanged += DataGeneratorBrowserForm_SizeChanged;
            ((ISupportInitialize)tbSpeed).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Bridges the engine to the browser. Public methods that touch controls re-call themselves
        /// through the parent's Invoke when used off the UI thread.
        /// </summary>
        internal class BrowserDataGeneratorRespondent : DataGeneratorRespondent
        {
            private readonly DataGeneratorBrowserForm m_oParent;
            /// <summary>
            /// Signals "current page fully loaded". It is reset on Navigating and before each
            /// browser action, and set only by the window Load handler in DocumentCompleted.
            /// </summary>
            private readonly ManualResetEvent m_oWait = new ManualResetEvent(true);
            private readonly HtmlAgilityPack.HtmlDocument m_oHtmlDocument;
            /// <summary>
            /// The number of 20 ms pumping iterations done before the load wait starts. It is 2
            /// raised to the BrowserPageWait setting: setting 0 gives 1 iteration, setting 5 gives
            /// 32 iterations, about 640 ms.
            /// </summary>
            private readonly int m_iBrowserWaitDelay;

            /// <summary>
            /// Answers for the current page, exposed to the engine as DataAnswers and cleared by
            /// InvalidatePage. Add on this type's IDictionary interface throws ArgumentException
            /// for a key already present.
            /// </summary>
            private readonly ConcurrentDictionary<string, string> m_postData;
            private readonly HashSet<string> m_passwordData;
            /// <summary>
            /// A non-empty set switches GetNextPage from clicking the next button to building a
            /// query string.
            /// </summary>
            private readonly HashSet<string> m_passinData;
            /// <summary>
            /// Set means running. HandleErrors blocks on it while paused, and the step buttons set
            /// it briefly.
            /// </summary>
            public ManualResetEvent Pause { get; }
            /// <summary>
            /// Incremented by the step buttons and consumed one at a time in HandleErrors, which
            /// re-pauses when a count reaches zero.
            /// </summary>
            public int PageSteps { get; set; }
            public int VariableSteps { get; set; }
            public int Delay { get; set; }
            public string RawWebPage { get; private set; }
            public bool Remote { get; set; }

            public BrowserDataGeneratorRespondent(DataGeneratorBrowserForm parent)
            {
                m_oParent = parent;
                Pause = new ManualResetEvent(true);
                CurrentPage = new XmlDocument();
                m_postData = new ConcurrentDictionary<string, string>();
                m_passwordData = new HashSet<string>();
                m_passinData = new HashSet<string>();
                RawWebPage = "";

                var setting = GlobalVariablesSingleton.FormSettings.GetSetting("BrowserPageWait", 0);
                // The shift count is masked to its low five bits, so very large settings do not
                // keep doubling the delay.
                m_iBrowserWaitDelay = 1 << setting;

                m_oHtmlDocument = new HtmlAgilityPack.HtmlDocument();
                // XML output lets LoadInternals feed HtmlAgilityPack's saved text straight into
                // XmlDocument.LoadXml.
                m_oHtmlDocument.OptionOutputAsXml = true;

                m_oParent.webBrowser.Navigating += (sender, args) =>
                {
                    // Any navigation, including one the page starts itself, marks the page as not
                    // yet loaded.
                    m_oWait.Reset();
                };
                m_oParent.webBrowser.DocumentCompleted += DocumentCompleted;
            }

            /// <summary>
            /// Looks up by id first, then takes the first element whose name attribute matches.
            /// Returns null when neither exists.
            /// </summary>
            public HtmlElement FindElement(string strId)
            {
                if (m_oParent.InvokeRequired)
                {
                    return (HtmlElement)m_oParent.Invoke(new Func<HtmlElement>(() => FindElement(strId)));
                }

                HtmlElement el = m_oParent.webBrowser.Document.GetElementById(strId);
                if (el == null)
                {
                    HtmlElementCollection els = m_oParent.webBrowser.Document.All.GetElementsByName(strId);
                    if (els.Count > 0)
                    {
                        el = els[0];
                    }
                }

                return el;
            }

            /// <summary>
            /// When no document exists, throws InvalidOperationException. The Activated handler
            /// recognises the "Unable to load the web page" text and ends the run with a message.
            /// For a local server, the last local web server exception's message replaces that
            /// text.
            /// </summary>
            public object ExecJs(string strFuncName, params object[] args)
            {
                if (m_oParent.InvokeRequired)
                {
                    return m_oParent.Invoke(new Func<object>(() =>
                    {
                        return ExecJs(strFuncName, args);
                    }));
                }

                HtmlDocument doc = m_oParent.webBrowser.Document;
                if (doc == null)
                {
                    string strExceptionMessage = "Unable to load the web page.  Consider adjusting 'Browser page load wait' in the advanced settings to a longer value";
                    if (Remote)
                    {
                        strExceptionMessage += ".";
                    }
                    else if (GlobalVariablesSingleton.LastLocalWebServerException != null)
                    {
                        strExceptionMessage = GlobalVariablesSingleton.LastLocalWebServerException.Message;
                    }
                    throw new InvalidOperationException(strExceptionMessage);
                }

                return doc.InvokeScript(strFuncName, args);
            }

            /// <summary>
            /// Adds a script element to the page's first head element, so the page must have one.
            /// The script text is set through dynamic COM binding on DomElement, because
            /// HtmlElement exposes no script text property.
            /// </summary>
            public void InjectJs(string strCode)
            {
                if (m_oParent.InvokeRequired)
                {
                    m_oParent.Invoke(new Action(() => { InjectJs(strCode); }));
                    return;
                }

                HtmlDocument doc = m_oParent.webBrowser.Document;
                HtmlElement head = doc.GetElementsByTagName("head")[0];

                HtmlElement scriptElement = doc.CreateElement("script");
                dynamic element = scriptElement.DomElement;
                element.text = strCode;

                head.AppendChild(scriptElement);
            }

            /// <summary>
            /// Moves only from running to paused. Reusing the click handler keeps the button image,
            /// tooltip, step buttons and Pause event consistent.
            /// </summary>
            public void TriggerPause()
            {
                if (m_oParent.InvokeRequired)
                {
                    m_oParent.Invoke(new Action(TriggerPause));
                    return;
                }

                if (m_oParent.m_bPause) return;
                m_oParent.cmdPlayStop_Click(m_oParent.cmdPlayStop, EventArgs.Empty);
            }

            /// <summary>
            /// Invoke is synchronous, so the engine thread waits until the user dismisses the modal
            /// warning.
            /// </summary>
            public void ShowMessage(string strText)
            {
                if (m_oParent.InvokeRequired)
                {
                    m_oParent.Invoke(new Action(() => { ShowMessage(strText); }));
                    return;
                }

                MessageBox.Show(m_oParent, strText, "Lighthouse Studio", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }

            public void StatusUpdate(string strMsg)
            {
                if (m_oParent.InvokeRequired)
                {
                    m_oParent.Invoke(new Action(() => { StatusUpdate(strMsg); }));
                    return;
                }

                m_oParent.lblStatus.Text = strMsg;
            }

            /// <summary>
            /// Shared by GoBack, GoForward and Refresh, which pass the WebBrowser method to call.
            /// The wait is reset before the call so that a Set left from the previous page cannot
            /// end WaitForPageToLoad at once. This path rebuilds the page XML but, unlike
            /// InvalidatePage, keeps answers and fires no load-page handlers.
            /// </summary>
            private void InvokeMember(MethodInfo method, params object[] args)
            {
                if (m_oParent.InvokeRequired)
                {
                    m_oParent.Invoke(new Action(() => { InvokeMember(method, args); }));
                    return;
                }

                m_oWait.Reset();

                method.Invoke(m_oParent.webBrowser, args);
                WaitForPageToLoad();
                LoadInternals();

                m_oParent.cmdBack.Enabled = m_oParent.webBrowser.CanGoBack;
                m_oParent.cmdForward.Enabled = m_oParent.webBrowser.CanGoForward;
            }

            public void GoBack()
            {
                MethodInfo oMethod = typeof(WebBrowser).GetMethod("GoBack");
                InvokeMember(oMethod);
            }

            public void GoForward()
            {
                MethodInfo oMethod = typeof(WebBrowser).GetMethod("GoForward");
                InvokeMember(oMethod);
            }

            public void Refresh()
            {
                // Refresh is overloaded, so the parameter types are needed; without them GetMethod
                // throws AmbiguousMatchException.
                MethodInfo oMethod = typeof(WebBrowser).GetMethod("Refresh", new[] { typeof(WebBrowserRefreshOption) });
                InvokeMember(oMethod, WebBrowserRefreshOption.Completely);
            }

            #region DataGeneratorEngine Impl
            public override string NextUrl
            {
                // Returns an empty string before any page has loaded.
                get => m_oParent.webBrowser.Url == null ? "" : m_oParent.webBrowser.Url.ToString();
                set
                {
                    m_oWait.Reset();

                    m_oParent.webBrowser.Navigate(value);

                    // Need a delay here after the navigate to wait for readyState to change to "connected"
                    //  Need to time this delay to get as small and as reliable of a delay as possible, do not believe there is an event we can listen for here instead
                    for (int i = 0; i < 5; i++)
                    {
                        Thread.Sleep(100);
                        System.Windows.Forms.Application.DoEvents();
                    }

                    WaitForPageToLoad();
                    // Clears the old page's answers and rebuilds CurrentPage, then fires load-page
                    // handlers for the new URL.
                    InvalidatePage();
                }
            }

            public override IDictionary<string, string> DataAnswers => m_postData;

            /// <summary>
            /// Returns false if anything throws while submitting or loading, and true otherwise,
            /// even when no next button was found.
            /// </summary>
            public override bool GetNextPage()
            {
                if (m_oParent.InvokeRequired)
                {
                    return (bool)m_oParent.Invoke(new Func<bool>(GetNextPage));
                }

                try
                {
                    m_oWait.Reset();

                    if (m_passinData.Count > 0)
                    {
                        // Pass-in pages are submitted by appending every answer to the current
                        // URL. For example, "...?a=1" with answers x=5 and y=7 becomes
                        // "...?a=1&x=5&y=7". Pair order follows the dictionary's enumeration.
                        string strUrl = m_oParent.webBrowser.Url + "&" + string.Join("&", DataAnswers.Select(kvp => kvp.Key + "=" + kvp.Value));
                        // Replace removes every occurrence of this parameter, not only the first.
                        strUrl = strUrl.Replace("&hid_pagenum=0", "");
                        m_oParent.webBrowser.Navigate(strUrl);
                    }
                    else
                    {
                        HtmlElement el = FindElement("next_button");
                        // With no matching element nothing is clicked, but the load wait below
                        // still runs.
                        el?.InvokeMember("click");
                    }

                    WaitForPageToLoad();
                    InvalidatePage();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            /// <summary>
            /// Clears the answers before rebuilding the page so that handlers fired afterwards see
            /// an empty answer set and the new CurrentPage.
            /// </summary>
            public override void InvalidatePage()
            {
                m_passinData.Clear();
                m_passwordData.Clear();
                DataAnswers.Clear();

                LoadInternals();

                FireLoadPageHandlers();
            }

            /// <summary>
            /// Also writes the value into the page element, found by id or name, when one exists.
            /// </summary>
            public override void AddPassword(string strKey, string strValue)
            {
                m_passwordData.Add(strKey);
                DataAnswers.Add(strKey, strValue);
                HtmlElement el = FindElement(strKey);
                el?.SetAttribute("value", strValue);
            }

            /// <summary>
            /// Pass-in values are not written into the page; they travel only in the query string
            /// built by GetNextPage.
            /// </summary>
            public override void AddPassin(string strKey, string strValue)
            {
                m_passinData.Add(strKey);
                DataAnswers.Add(strKey, strValue);
            }

            /// <summary>
            /// Returns false whenever the base class's page or question error lists are non-empty,
            /// after pausing the run. If the page reports its error box through the injected
            /// function, it pauses but still returns true.
            /// </summary>
            public override bool HandleErrors(int ith, out string strMessage)
            {
                strMessage = null;

                if (PageErrors.Count > 0 || QuestionErrors.Count > 0)
                {
                    TriggerPause();

                    // Exactly one question error that matches a configured message template blocks
                    // here until the user resumes or steps. With PageSteps 1, WaitOne returns
                    // after the click, the count drops to 0 and Pause is reset, so the next wait
                    // blocks again.
                    if (QuestionErrors.Count == 1 && IsZaldeViaErrMsg(QuestionErrors[0]))
                    {
                        // attempt to answer the question again...
                        Pause.WaitOne();

                        if (PageSteps > 0)
                        {
                            if (--PageSteps == 0)
                            {
                                Pause.Reset();
                            }
                        }
                        else if (VariableSteps > 0)
                        {
                            if (--VariableSteps == 0)
                            {
                                Pause.Reset();
                            }
                        }
                    }

                    return false;
                }
                object error = ExecJs("___hasBRASATECErrors");
                if ((error != null) && (bool)error)
                {
                    TriggerPause();
                }
                return true;
            }
            #endregion

            /// <summary>
            /// Tests a message against each configured template. Each template is split on
            /// "[%...%]" placeholders, and every literal piece must occur in the message. "Please
            /// answer [%Q%] now" matches "Please answer Q3 now". A template that begins or ends
            /// with a placeholder gives empty pieces, which IndexOf always finds.
            /// </summary>
            private static bool IsZaldeViaErrMsg(string strMsg)
            {
                ErrorMessageManager errMgr = GlobalVariablesSingleton.Study.FormatSettings.ErrMsgManager;
                Regex regex = new Regex(@"\[%.*?%\]", RegexOptions.Compiled);
                for (int i = 0; i < errMgr.Count; i++)
                {
                    bool bFound = regex.Split(errMgr[i]).All(s => strMsg.IndexOf(s, StringComparison.Ordinal) != -1);
                    if (bFound) return true;
                }

                return false;
            }

            /// <summary>
            /// Runs on the UI thread, so the DoEvents calls are what let Navigating,
            /// DocumentCompleted and window Load fire while it waits. The first phase pumps for a
            /// fixed time; the second polls the wait event every 100 ms, up to 70 times (about 7
            /// seconds). The second phase stops early on cancel, on load, or when the page shows
            /// its error box, which also pauses the run.
            /// </summary>
            private void WaitForPageToLoad()
            {
                if (m_oParent.InvokeRequired)
                {
                    m_oParent.Invoke(new Action(WaitForPageToLoad));
                    return;
                }

                int iWait = 0;

                for (int i = 0; i < m_iBrowserWaitDelay; i++)
                {
                    Thread.Sleep(20);
                    System.Windows.Forms.Application.DoEvents();
                    m_oParent.txtURL.Text = m_oParent.webBrowser.Url == null ? "" : m_oParent.webBrowser.Url.ToString();
                }

                while (!m_oWait.WaitOne(100) && !m_oParent.m_bCanceled && iWait < 70)
                {
                    System.Windows.Forms.Application.DoEvents();
                    m_oParent.txtURL.Text = m_oParent.webBrowser.Url == null ? "" : m_oParent.webBrowser.Url.ToString();
                    object error = ExecJs("___hasBRASATECErrors");
                    if ((error != null) && (bool)error)
                    {
                        TriggerPause();
                        break;
                    }
                    iWait++;
                }

                m_oParent.cmdBack.Enabled = m_oParent.webBrowser.CanGoBack;
                m_oParent.cmdForward.Enabled = m_oParent.webBrowser.CanGoForward;
                m_oParent.txtURL.Text = m_oParent.webBrowser.Url == null ? "" : m_oParent.webBrowser.Url.ToString();
            }

            /// <summary>
            /// Ignores frame documents, whose URL differs from the browser's. The Load handler
            /// compares the URL captured here with the browser's URL at load time: it sets the wait
            /// only if no newer navigation has begun, and resets it otherwise.
            /// </summary>
            private void DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
            {
                if (e.Url != m_oParent.webBrowser.Url) return;

                HtmlWindow oHtmlWindow = m_oParent.webBrowser.Document.Window;
                oHtmlWindow.Load += (o, eventArgs) =>
                {
                    if (e.Url != m_oParent.webBrowser.Url)
                    {
                        m_oWait.Reset();
                    }
                    else
                    {
                        m_oWait.Set();
                    }
                };

                // Marks script errors handled so the page cannot pop up error dialogs during
                // generation.
                oHtmlWindow.Error += (o, eventArgs) => eventArgs.Handled = true;
            }

            private void LoadInternals()
            {
                if (m_oParent.InvokeRequired)
                {
                    m_oParent.Invoke(new Action(LoadInternals));
                    return;
                }

                // Adds ___hasBRASATECErrors to each loaded page. It is true when the #error_box
                // element lacks the HideElement class. ExecJs polls it while waiting and after
                // each page. The page must already have jQuery loaded.
                StringBuilder sb = new StringBuilder("function ___hasBRASATECErrors() {\n");
                sb.Append("var error_box = jQuery('#error_box');\n");
                sb.Append("return (!error_box.hasClass('HideElement'));\n");
                sb.Append("}\n");
                InjectJs(sb.ToString());

                // The XHTML default namespace is removed so that the XmlDocument's elements are
                // not bound to it.
                RawWebPage = m_oParent.webBrowser.DocumentText;
                m_oHtmlDocument.LoadHtml(RawWebPage.Replace("xmlns=\"http://www.w3.org/1999/xhtml\"", ""));

                using (var ms = new MemoryStream())
                {
                    using (var sw = new StreamWriter(ms))
                    {
                        m_oHtmlDocument.Save(sw);
                        // Rewinds the stream so the reader starts from the beginning of what Save
                        // wrote.
                        ms.Position = 0;
                        string xmlText = new StreamReader(ms).ReadToEnd();
                        try
                        {
                            CurrentPage.LoadXml(xmlText);
                        }
                        catch (XmlException e)
                        {
                            // Passes the raw HTML and the converted text to the base class's
                            // handler, then rethrows so the run ends with an XmlException.
                            HandleHtmlToXmlError(e, RawWebPage, xmlText);
                            throw;
                        }
                    }
                }
            }
        }

        #region Event Handlers
        /// <summary>
        /// Starts the engine only on first activation, so Engine must be assigned before the form
        /// is shown. The completion callback runs on a pool thread, where EndInvoke rethrows the
        /// engine's exception. Each exception type gets its own message and Failed handling;
        /// InvalidCastException is ignored, and other InvalidOperationExceptions leave Failed
        /// unchanged.
        /// </summary>
        void DataGeneratorBrowserForm_Activated(object sender, EventArgs e)
        {
            if (!m_bExecuted)
            {
                Failed = false;
                m_bExecuted = true;

                MethodInvoker method = Engine.Run;

                method.BeginInvoke(result =>
                {
                    try
                    {
                        method.EndInvoke(result);
                    }
                    catch (InvalidCastException)
                    {
                    }
                    catch (InvalidOperationException ioe)
                    {
                        if (ioe.Message.Contains("Unable to load the web page") ||
                            ioe.Message.Contains("The local web server is not running"))
                        {
                            MessageBox.Show(ioe.Message);
                            Failed = true;
                        }
                    }
                    catch (RespondentReloadPageException)
                    {
                        MessageBox.Show("Lighthouse Studio failed to resume data generation due to an unknown error.  This can be safely ignored.  Please try restarting the data generation process to see if the problem is fixed.  If the problem continues unexpectedly, please contact Valletec Software for further assistance.","Lighthouse Studio",MessageBoxButtons.OK,MessageBoxIcon.Warning);
                    }
                    catch (XmlException xe)
                    {
                        Failed = true;
                        if (xe.Message.Contains("Data at the root level is invalid."))
                        {
                            MessageBox.Show("Data generation encountered an invalid study page.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        else
                        {
                            MessageBox.Show(xe.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    catch (Exception ex)
                    {
                        Failed = true;
                        //This exception is being thrown when we kill the Local web server during generation (desired behavior). It happens too late to message the user, but it does exit the generation
                        // seems safe to ignore.  This workaround has "always worked", but it could create legit errors that we don't see.
                        if (!ex.Message.Contains("Cannot access a disposed object."))
                        {
                            MessageBox.Show(ex.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }

                    // the form may have been closed in the meantime
                    if (!IsDisposed && InvokeRequired)
                    {
                        try
                        {
                            // The callback is off the UI thread, so Close is marshalled.
                            // IsDisposed is checked again inside because the form may close
                            // between the check and the call.
                            Invoke(new Action(() =>
                            {
                                if (!IsDisposed)
                                {
                                    Close();

                                }
                            }));
                        }
                        catch (Exception)
                        {
                            // invoke can fail when closing the parent form really fast
                        }
                    }
                    else
                    {
                        Close();
                    }
                }, null);
            }
        }

        /// <summary>
        /// Cancels and releases Pause before closing, so an engine thread blocked in HandleErrors
        /// wakes up and can see CheckForCancel return true.
        /// </summary>
        private void cmdClose_Click(object sender, EventArgs e)
        {
            m_bCanceled = true;
            m_bPause = false;
            BrowserRespondent.Pause.Set();
            Close();
        }

        private void cmdBack_Click(object sender, EventArgs e)
        {
            BrowserRespondent.GoBack();
        }

        private void cmdForward_Click(object sender, EventArgs e)
        {
            BrowserRespondent.GoForward();
        }

        private void cmdReload_Click(object sender, EventArgs e)
        {
            BrowserRespondent.Refresh();
        }

        /// <summary>
        /// While paused, the button shows Play and both step buttons are enabled. Running, it shows
        /// Stop and the step buttons are disabled.
        /// </summary>
        private void cmdPlayStop_Click(object sender, EventArgs e)
        {
            if (m_bPause)
            {
                cmdNextVariable.Enabled = false;
                cmdNextPage.Enabled = false;
                cmdPlayStop.ImageKey = StopImageKey;
                toolTip.SetToolTip(cmdPlayStop, "Pause");
                m_bPause = false;
                BrowserRespondent.Pause.Set();
            }
            else
            {
                cmdNextVariable.Enabled = true;
                cmdNextPage.Enabled = true;
                cmdPlayStop.ImageKey = PlayImageKey;
                toolTip.SetToolTip(cmdPlayStop, "Resume");
                m_bPause = true;
                BrowserRespondent.Pause.Reset();
            }
        }

        /// <summary>
        /// Releases Pause once; HandleErrors consumes the step and resets Pause when the count
        /// reaches zero.
        /// </summary>
        private void cmdNextVariable_Click(object sender, EventArgs e)
        {
            ++BrowserRespondent.VariableSteps;
            BrowserRespondent.Pause.Set();
        }

        private void cmdNextPage_Click(object sender, EventArgs e)
        {
            ++BrowserRespondent.PageSteps;
            BrowserRespondent.Pause.Set();
        }

        /// <summary>
        /// Scroll fires only for user changes; values set in code are copied by LoadWinProperties
        /// instead.
        /// </summary>
        private void tbSpeed_Scroll(object sender, EventArgs e)
        {
            BrowserRespondent.Delay = tbSpeed.Value;
        }

        /// <summary>
        /// Covers closing from the title bar as well as the Close button, with the same
        /// cancel-and-release steps.
        /// </summary>
        private void DataGeneratorBrowserForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_bCanceled = true;
            m_bPause = false;
            BrowserRespondent.Pause.Set();
        }

        /// <summary>
        /// Anchoring only to the bottom leaves horizontal placement to MoveButtons. The progress
        /// bar is moved right of its auto-sized label and shrunk so its right edge stays put: with
        /// left 140, width 352 and label right 134, it becomes left 139, width 353, still ending at
        /// 492.
        /// </summary>
        private void DataGeneratorBrowserForm_Load(object sender, EventArgs e)
        {
            cmdPlayStop.Anchor = AnchorStyles.Bottom;
            cmdNextVariable.Anchor = AnchorStyles.Bottom;
            cmdNextPage.Anchor = AnchorStyles.Bottom;

            lblStatus.Left = tbSpeed.Right + 5;

            int width = pbCompletion.Width;
            int left = pbCompletion.Left;

            pbCompletion.Left = lblProgressLabel.Right + 5;
            pbCompletion.Width = width - (pbCompletion.Left - left);
                        
            MoveButtons();
        }

        private void DataGeneratorBrowserForm_SizeChanged(object sender, EventArgs e)
        {
            MoveButtons();
        }

        /// <summary>
        /// Clears any earlier cancel so a new run is not stopped at once by CheckForCancel.
        /// </summary>
        public void Begin()
        {
            m_bCanceled = false;

            BeginInvoke(new Action(() => {
                pbCompletion.Value = pbCompletion.Minimum;
            }));
        }

        public void End()
        {
            BeginInvoke(new Action(() => 
            {
                pbCompletion.Value = pbCompletion.Maximum;
            }));
        }

        /// <summary>
        /// IncrementPosition always steps by one, whatever increment is passed here.
        /// </summary>
        public void SetParameters(int iMin, int iMax, int iIncrement = 1)
        {
            BeginInvoke(new Action(() => 
            {
                pbCompletion.Minimum = iMin;
                pbCompletion.Maximum = iMax;
            }));
        }

        public void SetPosition(int iPosition, string strMsg = "")
        {
            BeginInvoke(new Action(() =>
            {
                pbCompletion.Value = iPosition;
            }));
        }

        public void IncrementPosition(string strMsg = "")
        {
            BeginInvoke(new Action(() =>
            {
                pbCompletion.Increment(1);
            }));
        }

        /// <summary>
        /// Polled from the engine thread; the UI thread writes the flag.
        /// </summary>
        public bool CheckForCancel()
        {
            return m_bCanceled;
        }

        /// <summary>
        /// Echoes the requested state back; this form changes no control for it.
        /// </summary>
        public bool EnableCancel(bool bEnable)
        {
            return bEnable;
        }

        public void EnableVisualProgress(bool bEnable)
        {
        }

        #endregion
    }
}
