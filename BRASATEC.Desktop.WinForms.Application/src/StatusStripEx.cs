/*
 * A status strip showing a message label, a progress bar and a Cancel button, which implements the
 * legacy status, progress and cancellation interfaces. Most interface calls are wrapped in
 * InvokeIfRequired before they touch the child items. The usual order is SetParameters, then
 * Begin, then SetPosition or IncrementPosition with CheckForCancel inside the work loop, then End.
 * A click on Cancel sets a flag and raises Canceled; CheckForCancel reports that flag and Begin
 * clears it. The message label can act as a link, but only while it shows the default message.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using BRASATEC.Desktop.WinForms.Core;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>
    /// Status strip that provides:
    /// 1. Progress tool bar that is automatically updated
    /// 2. Link labels that are handled via events
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class StatusStripEx : StatusStrip, Desktop.Legacy.Progress.IStatus, Desktop.Legacy.Progress.IProgressMeter, Desktop.Legacy.Progress.ISupportCancelationEvents
    {
        private readonly ToolStripStatusLabel _label = new ToolStripStatusLabel();
        private readonly ToolStripProgressBar _progress = new ToolStripProgressBar();
        private readonly ToolStripButton _cancelButton = new ToolStripButton();

        /// <summary>
        /// Set by the Cancel button, read by CheckForCancel, and cleared only in Begin, so it stays
        /// true until the next operation begins.
        /// </summary>
        private bool _canceled;
        private bool _defaultIsLink;
        /// <summary>
        /// Starts true, so the Cancel button appears together with the progress bar unless
        /// EnableCancel(false) has been called.
        /// </summary>
        private bool _cancelEnabled = true;

        public event EventHandler Canceled;

        public event LinkClickedEventHandler LinkClicked;

        #region Constructors
        public StatusStripEx()
        {
            DefaultMessage = "Ready";
            _label.Text = "Ready";
            _label.TextAlign = ContentAlignment.MiddleLeft;
            _label.Spring = true; // Will get all leftover space

            _progress.Minimum = 0;
            _progress.Maximum = 100;
            _progress.Step = 1;
            _progress.Value = 0;
            _progress.Visible = false;
            _progress.Style = ProgressBarStyle.Continuous;

            _cancelButton.Text = "Cancel";
            _cancelButton.Click += CancelButton_Click;
            _cancelButton.Visible = false;

            Items.AddRange(new ToolStripItem[]
            {
                _label, _progress, _cancelButton,
            });
        }
        #endregion

        #region Properties
        [System.ComponentModel.DefaultValue("Ready")]
        public override string Text
        {
            get { return _label.Text; }
            set
            {
                _label.Text = value;
                // The label is a link only when it shows exactly DefaultMessage and DefaultIsLink
                // is on; progress messages are plain, and LinkLabel_Click ignores clicks while
                // that is so.
                _label.IsLink = (value == DefaultMessage) && _defaultIsLink;  
            }
        }

        [System.ComponentModel.DefaultValue("Ready")]
        public string DefaultMessage { get; set; }

        [System.ComponentModel.DefaultValue(false)]
        public bool DefaultIsLink
        {
            get { return _defaultIsLink; }
            set
            {
                _defaultIsLink = value;
                if (_defaultIsLink)
                {
                    _label.Click += LinkLabel_Click;
                }
                else
                {
                    _label.Click -= LinkLabel_Click;
                }
            }
        }

        [System.ComponentModel.DefaultValue(false)]
        public bool ShowProgress 
        { 
            get
            {
                return _progress.Visible; 
            }
            set
            {
                _progress.Visible = value;
                // The Cancel button is visible only while progress is shown and cancelling is
                // enabled.
                _cancelButton.Visible = value && _cancelEnabled;
            }
        }                                                                                 

        [System.ComponentModel.DefaultValue(0)]
        public int ProgressValue
        {
            get { return _progress.Value; }
            // ToolStripProgressBar rejects values outside Minimum..Maximum with
            // ArgumentOutOfRangeException.
            set { _progress.Value = value; }
        }
        #endregion

        #region Event handlers
        private void CancelButton_Click(object sender, EventArgs e)
        {
            // The flag is set before Canceled is raised, so handlers that call CheckForCancel
            // already see true.
            _canceled = true;
            if (Canceled != null) Canceled(this, EventArgs.Empty);
        }

        private void LinkLabel_Click(object sender, EventArgs e)
        {
            // Call an event handler with a simulated link even arg to maintain compatibility with LinkLabel class
            if ((_label.IsLink) && (LinkClicked != null))
            {
                // The current label text is passed on as the link text.
                LinkClickedEventArgs oEvent = new LinkClickedEventArgs(Text);
                LinkClicked(this, oEvent);
            }
        }
        #endregion

        #region IStatus Members
        /// <summary>
        /// Only stores the text; the label changes when RestoreDefaultMessage or Text is called.
        /// </summary>
        public void SetDefaultMessage(string strMsg)
        { DefaultMessage = strMsg; }

        public void RestoreDefaultMessage()
        { SetMessage(DefaultMessage); }

        public string GetMessage()
        { return Text; }

        public void SetMessage(string strMsg)
        { this.InvokeIfRequired(() => { Text = strMsg;}); }

        #endregion

        #region IProgressMeter Members
        /// <summary>
        /// string.Format throws FormatException when the placeholders don't match the arguments.
        /// </summary>
        public void SetMessage(string strFormat, params object[] oParams)
        { SetMessage(string.Format(strFormat, oParams)); }

        public void Begin()
        { this.InvokeIfRequired(() =>
        {
            ShowProgress = true;
            // Each new operation starts out not cancelled.
            _canceled = false;
        });}

        public void End()
        { this.InvokeIfRequired(() => ShowProgress = false); }

        public void EnableVisualProgress(bool bEnable)
        {
            this.InvokeIfRequired(() =>
            {
                if (bEnable)
                {
                    _progress.Style = ProgressBarStyle.Continuous;
                }
                else
                {
                    _progress.Style = ProgressBarStyle.Marquee;
                }
            });
        }

        public bool EnableCancel(bool bEnable)
        {
            // The old value is returned so a caller can restore it afterwards.
            var bOldValue = _cancelEnabled;

            this.InvokeIfRequired(() =>
            {
                _cancelEnabled = bEnable;
                // &= can only hide the button; it shows again on the next ShowProgress = true, and
                // only if cancelling is enabled then.
                _cancelButton.Visible &= bEnable;
            });

            return bOldValue;
        }

        public void SetParameters(int iMin, int iMax, int iIncrement)
        {
            this.InvokeIfRequired(() =>
            {
                _progress.Minimum = iMin;
                _progress.Maximum = iMax;
                _progress.Step = iIncrement;
            });
        }

        public void SetPosition(int iPosition, string strMsg)
        {
            this.InvokeIfRequired(() =>
            {
                _progress.Value = iPosition;
                Text = strMsg;
            });
            // DoEvents lets pending window messages, such as a click on Cancel or a repaint, run
            // when this is called on the UI thread.
            System.Windows.Forms.Application.DoEvents();
        }

        public void IncrementPosition(string strMsg)
        {
            this.InvokeIfRequired(() =>
            {
                // A marquee bar, which EnableVisualProgress(false) selects, shows no value, so no
                // step is added.
                if (_progress.Style != ProgressBarStyle.Marquee)
                {
                    _progress.Increment(_progress.Step);
                }
                Text = strMsg;
            });
            System.Windows.Forms.Application.DoEvents();
        }

        public bool CheckForCancel()
        {
            // Processing messages first lets a Cancel click that is waiting in the queue set
            // _canceled before it is read.
            System.Windows.Forms.Application.DoEvents();
            return _canceled;
        }
        #endregion

    }
}
