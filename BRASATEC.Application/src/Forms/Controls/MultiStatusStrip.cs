/*
 * Provides a status strip with three areas laid out left to right: an error-check area, a
 * stretching status message, and a right-aligned progress bar with a Cancel button. SetShowErrors
 * switches the error area between hidden, a marquee "checking" indicator, and a result shown
 * either as a no-errors label or as a drop-down of messages. Messages go through Text, which turns
 * the label into a link only while it shows DefaultMessage with DefaultIsLink set. A long
 * operation calls Begin, then SetParameters and SetPosition or IncrementPosition, polls
 * CheckForCancel, and finally calls End. The cancel flag is shared between the button handler and
 * that poll.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Application;
using BRASATEC.Application.WinForms;

namespace BRASATEC.Forms.Controls
{
    public class MultiStatusStrip : StatusStrip, IAdvancedStatus
    {
        /// <summary>
        /// Error-check area items; SetShowErrors decides which of them are visible.
        /// </summary>
        private readonly ToolStripProgressBar _barErrorCheck = new ToolStripProgressBar();
        private readonly ToolStripStatusLabel _lblErrorCheck = new ToolStripStatusLabel();
        private readonly ToolStripStatusLabel _lblNoErrors   = new ToolStripStatusLabel();
        private readonly ToolStripDropDownButton _dropErrors = new ToolStripDropDownButton();
        private readonly ToolStripSeparator _separaterErrors = new ToolStripSeparator();

        /// <summary>
        /// Status and progress items; _lblStatus springs to fill the space between the error area
        /// and the right-aligned progress items.
        /// </summary>
        private readonly ToolStripStatusLabel _lblStatus         = new ToolStripStatusLabel();
        private readonly ToolStripSeparator   _separaterProgress = new ToolStripSeparator();
        private readonly ToolStripProgressBar _barProgress       = new ToolStripProgressBar();
        private readonly ToolStripButton      _btCancel          = new ToolStripButton();

        /// <summary>
        /// Set by the Cancel button, cleared only by Begin, and read by CheckForCancel.
        /// </summary>
        private bool _canceled = false;
        /// <summary>
        /// Whether the Cancel button may appear while progress is shown; both ShowProgress and
        /// EnableCancel consult it.
        /// </summary>
        private bool _cancelEnabled = true;

        private bool _defaultIsLink = false;

        public event EventHandler               Canceled;
        public event LinkClickedEventHandler    LinkClicked;

        [DefaultValue("")]
        public override string Text
        {
            get
            {
                return _lblStatus.Text;
            }

            set
            {
                _lblStatus.Text   = value;
                // The link look is recomputed on every set, so any message other than
                // DefaultMessage is plain text. For example, with DefaultMessage "Open project"
                // and DefaultIsLink true, setting "Loading..." clears IsLink, and restoring "Open
                // project" sets it again.
                _lblStatus.IsLink = (value == DefaultMessage && _defaultIsLink);
            }
        }
        [DefaultValue("")]
        public string DefaultMessage { get; set; }
        [DefaultValue(false)]
        public bool DefaultIsLink
        {
            get
            {
                return _defaultIsLink;
            }

            set
            {
                _defaultIsLink = value;
                // The click handler is attached only while the default may be a link;
                // lblStatus_Click still checks IsLink because other messages are not links.
                if (_defaultIsLink)
                {
                    _lblStatus.Click += lblStatus_Click;
                }
                else
                {
                    _lblStatus.Click -= lblStatus_Click;
                }
            }
        }
        [DefaultValue(false)]
        public bool ShowProgress
        {
            get
            {
                return _barProgress.Visible;
            }

            set
            {
                _separaterProgress.Visible = value;
                _barProgress.Visible       = value;
                // The Cancel button follows the bar only when cancelling is enabled, so after
                // EnableCancel(false) it stays hidden across later Begin calls.
                _btCancel.Visible          = value && _cancelEnabled;
            }
        }
        [DefaultValue(0)]
        public int ProgressValue
        {
            get
            {
                return _barProgress.Value;
            }

            set
            {
                // The bar throws if the value lies outside its Minimum..Maximum range, so the
                // range from SetParameters must already cover it.
                _barProgress.Value = value;
            }
        }
        /// <summary>
        /// Changed only through SetShowErrors, which also updates the items this status controls.
        /// </summary>
        [DefaultValue(ErrorDisplayStatus.Hide)]
        public ErrorDisplayStatus ShowErrorInfo { get; private set; }

        public MultiStatusStrip()
        {
            // Starts with every error-check item hidden.
            SetShowErrors(ErrorDisplayStatus.Hide);
            DefaultMessage = string.Empty;

            GripStyle = ToolStripGripStyle.Visible;

            _barErrorCheck.Minimum = 0;
            _barErrorCheck.Maximum = 100;
            _barErrorCheck.Step    = 1;
            _barErrorCheck.Value   = 0;

            // A narrow marquee bar that animates while errors are being checked, independent of
            // any progress value.
            _barErrorCheck.Size    = new Size(25, _barErrorCheck.Height);
            _barErrorCheck.Style   = ProgressBarStyle.Marquee;

            _lblErrorCheck.Text    = "Checking for errors...";

            _lblNoErrors.Text      = "No errors found";
            _lblNoErrors.Image     = Application.WinForms.Properties.Resources.OK.ToBitmap();

            _dropErrors.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;

            _lblStatus.Text      = "";
            _lblStatus.Spring    = true;
            _lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            _separaterProgress.Visible = false;
            // Right alignment keeps the bar and the Cancel button at the far end of the strip.
            _barProgress.Alignment = ToolStripItemAlignment.Right;
            _barProgress.Minimum = 0;
            _barProgress.Maximum = 100;
            _barProgress.Step    = 1;
            _barProgress.Value   = 0;
            _barProgress.Visible = false;
            _barProgress.Style   = ProgressBarStyle.Continuous;

            _btCancel.Alignment = ToolStripItemAlignment.Right;
            _btCancel.Text      = "Cancel";
            _btCancel.Click    += btCancel_Click;
            _btCancel.Visible   = false;

            // The order here sets the left-to-right layout; right-aligned items are placed from
            // the right edge.
            Items.AddRange( new ToolStripItem[] { _barErrorCheck, _lblErrorCheck,
                                                  _lblNoErrors, _dropErrors, _separaterErrors,
                                                  _lblStatus,
                                                  _separaterProgress, _barProgress, _btCancel } );
        }

        private void btCancel_Click( object sender, EventArgs e )
        {
            // The flag is set before Canceled is raised, so both event handlers and code polling
            // CheckForCancel see the request.
            _canceled = true;
            Canceled?.Invoke( this, EventArgs.Empty );
        }

        private void lblStatus_Click(object sender, EventArgs e)
        {
            // Only a link (the default message with DefaultIsLink set) raises LinkClicked, and the
            // label's current text is passed as the link text.
            if (_lblStatus.IsLink && LinkClicked != null)
            {
                var args = new LinkClickedEventArgs(_lblStatus.Text);
                LinkClicked(this, args);
            }
        }

        public void SetShowErrors(ErrorDisplayStatus enumShowErrorInfo, IEnumerable<ErrorQueryInfo> colErrors = null)
        {
            // When called from another thread, the call is re-run synchronously on the UI thread,
            // and the original call returns so the work is not done twice.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => SetShowErrors(enumShowErrorInfo, colErrors)));
                return;
            }

            ShowErrorInfo = enumShowErrorInfo;

            switch (ShowErrorInfo)
            {
                case ErrorDisplayStatus.Hide:
                    _barErrorCheck.Visible =
                    _lblErrorCheck.Visible =
                    _lblNoErrors.Visible =
                    _dropErrors.Visible = false;
                    break;
                case ErrorDisplayStatus.Checking:
                    _barErrorCheck.Visible = true;
                    _lblErrorCheck.Visible = true;
                    _lblNoErrors.Visible =
                    _dropErrors.Visible = false;
                    break;
                case ErrorDisplayStatus.Show:
                    _barErrorCheck.Visible =
                    _lblErrorCheck.Visible = false;

                    // Show with a non-empty collection lists the messages; null or empty shows the
                    // no-errors label instead. colErrors is enumerated several times here, so a
                    // lazily built sequence is evaluated on each pass.
                    if (colErrors != null && colErrors.Count() > 0)
                    {
                        _lblNoErrors.Visible  = false;

                        // The drop-down icon and text reflect the most severe type present: any
                        // error wins over warnings, which win over information. For example, one
                        // warning and two information items give the warning icon and "Warnings
                        // found". If no item has one of these three types, the previous image and
                        // text remain.
                        if (colErrors.Where(e => e.Type == ErrorQueryType.Error).Count() > 0)
                        {
                            _dropErrors.Image = Application.WinForms.Properties.Resources.Error.ToBitmap();
                            _dropErrors.Text  = "Errors found.  Click to show.";
                        }
                        else if (colErrors.Where(e => e.Type == ErrorQueryType.Warning).Count() > 0)
                        {
                            _dropErrors.Image = Application.WinForms.Properties.Resources.Warning.ToBitmap();
                            _dropErrors.Text  = "Warnings found.  Click to show.";
                        }
                        else if (colErrors.Where(e => e.Type == ErrorQueryType.Information).Count() > 0)
                        {
                            _dropErrors.Image = Application.WinForms.Properties.Resources.Info.ToBitmap();
                            _dropErrors.Text  = "Click to show messages.";
                        }

                        // Each message becomes a menu entry with its own type icon, in the order
                        // of the collection.
                        var menus = new List<ToolStripMenuItem>();

                        foreach (var error in colErrors)
                        {
                            var menu   = new ToolStripMenuItem();

                            switch (error.Type)
                            {
                                case ErrorQueryType.Error:       menu.Image = Application.WinForms.Properties.Resources.Error.ToBitmap();   break;
                                case ErrorQueryType.Warning:     menu.Image = Application.WinForms.Properties.Resources.Warning.ToBitmap(); break;
                                case ErrorQueryType.Information: menu.Image = Application.WinForms.Properties.Resources.Info.ToBitmap();    break;
                            }

                            menu.Text = error.Text;

                            menus.Add(menu);
                        }

                        // Clearing first makes the new entries replace, rather than add to, those
                        // from an earlier call.
                        _dropErrors.DropDownItems.Clear();
                        _dropErrors.DropDownItems.AddRange(menus.ToArray());
                        _dropErrors.Visible   = true;
                    }
                    else
                    {
                        _lblNoErrors.Visible  = true;
                        _dropErrors.Visible   = false;
                    }
                    break;
            }
        }

        // IStatus

        public void SetDefaultMessage(string strMsg)
        {
            // Only records the default; the shown text changes when RestoreDefaultMessage runs or
            // Text is set to it.
            DefaultMessage = strMsg;
        }

        public void RestoreDefaultMessage()
        {
            // Going through SetMessage marshals the update to the UI thread and re-applies the
            // link state for the default.
            SetMessage(DefaultMessage);
        }

        public string GetMessage()
        {
            return Text;
        }

        public void SetMessage(string strMsg)
        {
            if (InvokeRequired)
            {
                // Invoke is synchronous, so the text is already set by the time the call returns.
                Invoke(new MethodInvoker(() => Text = strMsg));
                return;
            }

            Text = strMsg;
        }

        public void SetMessage(string strFormat, params object[] oParams)
        {
            // string.Format throws FormatException when the placeholders do not match the
            // arguments.
            SetMessage(string.Format(strFormat, oParams));
        }

        // IProgressMeter

        public void Begin()
        {
            ShowProgress = true;
            // Clearing the flag here keeps a cancel from an earlier run from stopping the new one.
            _canceled = false;
        }

        public void End()
        {
            // Hides the progress items but leaves _canceled as it is, so CheckForCancel still
            // reports the last run's cancel until the next Begin.
            ShowProgress = false;
        }

        public void EnableVisualProgress(bool bEnable)
        {
            // Marquee animates without a position, for work of unknown length; IncrementPosition
            // then skips stepping.
            if (bEnable)
            {
                _barProgress.Style = ProgressBarStyle.Continuous;
            }
            else
            {
                _barProgress.Style = ProgressBarStyle.Marquee;
            }
        }

        public bool EnableCancel(bool bEnable)
        {
            // Returns the previous setting so a caller can restore it.
            bool bRet = _cancelEnabled;

            _cancelEnabled = bEnable;

            // Disabling hides a visible button at once. Enabling does not show it; the button
            // appears on the next ShowProgress true, for example from Begin.
            _btCancel.Visible    &= bEnable;

            return bRet;
        }

        /// <summary>
        /// Sets the range and the step used by IncrementPosition; for example, (0, 10, 1) reaches
        /// full after ten increments.
        /// </summary>
        public void SetParameters(int iMin, int iMax, int iIncrement)
        {
            _barProgress.Minimum = iMin;
            _barProgress.Maximum = iMax;
            _barProgress.Step    = iIncrement;
        }

        public void SetPosition(int iPosition, string strMsg)
        {
            // iPosition must lie within the range from SetParameters, otherwise the bar throws.
            _barProgress.Value = iPosition;
            Text               = strMsg;

            System.Windows.Forms.Application.DoEvents();     // Update display
        }

        public void IncrementPosition(string strMsg)
        {
            // In Marquee style there is no position to advance, so only the message changes.
            if (_barProgress.Style != ProgressBarStyle.Marquee)
            {
                _barProgress.Increment(_barProgress.Step);
            }

            Text = strMsg;
            System.Windows.Forms.Application.DoEvents();     // Update display
        }

        public bool CheckForCancel()
        {
            // The flag stays true until the next Begin, so polling after a cancel keeps returning
            // true.
            System.Windows.Forms.Application.DoEvents();     // Process Cancel if it occurred
            return _canceled;
        }
    }
}
