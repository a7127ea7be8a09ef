/*
 * Status strip that puts an error-check area, a message label and a right-aligned progress bar
 * with a Cancel button side by side, and implements IAdvancedStatus on top of them. The nine items
 * are created as fields and added once in the constructor. After that, calls only change their
 * visibility, text and images. Long work calls Begin, sets the range with SetParameters, reports
 * through SetPosition or IncrementPosition, polls CheckForCancel, and finishes with End. When
 * called from another thread, SetShowErrors and SetMessage re-run themselves on the UI thread,
 * while the progress methods change the items directly and pump messages with DoEvents.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.Legacy.Progress;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.WinForms.Application.Properties;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.WinForms.Application
{
    [ExcludeFromCodeCoverage]
    public class MultiStatusStrip : System.Windows.Forms.StatusStrip, IAdvancedStatus
    {
        #region Main Control
        /// <summary>
        /// Raised by the Cancel button after _canceled has been set, so listeners and
        /// CheckForCancel agree.
        /// </summary>
        public event EventHandler Canceled;

        /// <summary>
        /// Reads and writes the status label. The label becomes a link only when the new text
        /// equals DefaultMessage and DefaultIsLink is on. For example, with DefaultMessage "Ready",
        /// setting "Ready" makes a link and setting "Saving" clears it.
        /// </summary>
        [DefaultValue("")]
        public override string Text
        {
            get { return _lblStatus.Text; }
            set
            {
                _lblStatus.Text = value;
                _lblStatus.IsLink = string.Equals(value, DefaultMessage) && _defaultIsLink;
            }
        }

        [DefaultValue("")]
        public string DefaultMessage { get; set; }

        bool _defaultIsLink;
        /// <summary>
        /// Attaches the click handler when turned on and detaches it when turned off. The handler
        /// still checks IsLink, so clicks on any other text do nothing.
        /// </summary>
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

        /// <summary>
        /// Show or hide the progress bar and status strip items
        /// </summary>
        [DefaultValue(false)]
        public bool ShowProgress
        {
            // The getter reports only the bar's visibility. The setter also toggles the separator,
            // and shows Cancel only while _cancelEnabled is true.
            get { return _barProgress.Visible; }
            set
            {
                _separaterProgress.Visible = value;
                _barProgress.Visible = value;
                _btCancel.Visible = value && _cancelEnabled;
            }
        }

        /// <summary>
        /// ProgressBar rejects values outside Minimum..Maximum with ArgumentOutOfRangeException, so
        /// set the range with SetParameters first.
        /// </summary>
        [DefaultValue(0)]
        public int ProgressValue
        {
            get { return _barProgress.Value; }
            set { _barProgress.Value = value; }
        }

        /// <summary>
        /// The marquee bar and the "Checking" label appear for ErrorDisplayStatus.Checking.
        /// _lblNoErrors and _dropErrors are the two outcomes of Show.
        /// </summary>
        readonly ToolStripProgressBar _barErrorCheck = new ToolStripProgressBar();
        readonly ToolStripStatusLabel _lblErrorCheck = new ToolStripStatusLabel();
        readonly ToolStripStatusLabel _lblNoErrors = new ToolStripStatusLabel();
        readonly ToolStripDropDownButton _dropErrors = new ToolStripDropDownButton();
        readonly ToolStripSeparator _separaterErrors = new ToolStripSeparator();
        readonly ToolStripStatusLabel _lblStatus = new ToolStripStatusLabel();
        readonly ToolStripSeparator _separaterProgress = new ToolStripSeparator();
        readonly ToolStripProgressBar _barProgress = new ToolStripProgressBar();
        readonly ToolStripButton _btCancel = new ToolStripButton();

        /// <summary>
        /// Kept apart from the button's visibility so that hiding the progress area does not lose
        /// the caller's choice. EnableCancel returns the previous value.
        /// </summary>
        private bool _cancelEnabled = true;

        /// <summary>
        /// Changed only through SetShowErrors, which keeps it in step with the visible error items.
        /// </summary>
        [DefaultValue(ErrorDisplayStatus.Hide)]
        public ErrorDisplayStatus ShowErrorInfo { get; private set; }

        public MultiStatusStrip()
        {
            // Hides all four error items before they are added, so a new strip starts with the
            // error area hidden.
            SetShowErrors(ErrorDisplayStatus.Hide);
            DefaultMessage = string.Empty;

            GripStyle = ToolStripGripStyle.Visible;

            _barErrorCheck.Minimum = 0;
            _barErrorCheck.Maximum = 100;
            _barErrorCheck.Step = 1;
            _barErrorCheck.Value = 0;
            _barErrorCheck.Size = new Size(25, _barErrorCheck.Height);
            _barErrorCheck.Style = ProgressBarStyle.Marquee;

            _lblErrorCheck.Text = "Checking for errors...";


            _lblNoErrors.Text = "No errors found";
            _lblNoErrors.Image = Resources.OK.ToBitmap();

            _dropErrors.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;

            _lblStatus.Text = "";
            _lblStatus.Spring = true;
            _lblStatus.TextAlign = ContentAlignment.MiddleLeft;

            _separaterProgress.Visible = false;

            _barProgress.Alignment = ToolStripItemAlignment.Right;
            _barProgress.Minimum = 0;
            _barProgress.Maximum = 100;
            _barProgress.Step = 1;
            _barProgress.Value = 0;
            _barProgress.Visible = false;
            _barProgress.Style = ProgressBarStyle.Continuous;

            _btCancel.Alignment = ToolStripItemAlignment.Right;
            _btCancel.Text = "Cancel";
            _btCancel.Click += btCancel_Click;
            _btCancel.Visible = false;

            // This order is the left-to-right layout of the left-aligned items. _barProgress and
            // _btCancel are right-aligned, and the spring label takes whatever width remains.
            Items.AddRange(new ToolStripItem[]{_barErrorCheck, 
                                               _lblErrorCheck,
                                               _lblNoErrors,
                                               _dropErrors,
                                               _separaterErrors,
                                               _lblStatus, 
                                               _separaterProgress,
                                               _barProgress, 
                                               _btCancel } );
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            // Set before raising the event so CheckForCancel reports the cancel even when nobody
            // subscribes to Canceled.
            _canceled = true;
            if (Canceled != null)
            {
                Canceled(this, EventArgs.Empty);
            }
        }

        private void lblStatus_Click(object sender, EventArgs e)
        {
            if (_lblStatus.IsLink && LinkClicked != null)
            {
                // The label text is passed as the link text, and it equals DefaultMessage whenever
                // the label is a link.
                LinkClickedEventArgs args = new LinkClickedEventArgs(_lblStatus.Text);
                LinkClicked(this, args);
            }
        }
        public event LinkClickedEventHandler LinkClicked;
        #endregion


        #region Required by IAdvancedStatus Interface
        public void SetShowErrors(ErrorDisplayStatus enumShowErrorInfo, IEnumerable<ErrorQueryResult> colErrors = null)
        {
            if (InvokeRequired)
            {
                // Invoke blocks until the UI thread has run the same call, so the caller returns
                // only after the items are updated.
                Invoke(
                    new MethodInvoker(
                        () =>
                        {
                            SetShowErrors(enumShowErrorInfo, colErrors);
                        }));
                return;
            }

            ShowErrorInfo = enumShowErrorInfo;
            switch (ShowErrorInfo)
            {
                case ErrorDisplayStatus.Hide:
                    _barErrorCheck.Visible = false;
                    _lblErrorCheck.Visible = false;
                    _lblNoErrors.Visible = false;
                    _dropErrors.Visible = false;
                    break;

                case ErrorDisplayStatus.Checking:
                    _barErrorCheck.Visible = true;
                    _lblErrorCheck.Visible = true;
                    _lblNoErrors.Visible = false;
                    _dropErrors.Visible = false;
                    break;

                case ErrorDisplayStatus.Show:
                    _barErrorCheck.Visible = false;
                    _lblErrorCheck.Visible = false;
                    // A null or empty collection counts as "no errors".
                    if ((colErrors == null) || (!colErrors.Any()))
                    {
                        _lblNoErrors.Visible = true;
                        _dropErrors.Visible = false;
                    }
                    else
                    {
                        _lblNoErrors.Visible = false;

                        // The summary picks the most severe type present, with Error over Warning
                        // over Info. For example, one Warning and three Info results give the
                        // warning icon and the "Warnings found" text.
                        if (colErrors.Where(e => e.Type == ErrorQueryResultType.Error).Any())
                        {
                            _dropErrors.Image = Resources.Error.ToBitmap();
                            _dropErrors.Text = "Errors found.  Click to show.";
                        }
                        else if (colErrors.Where(e => e.Type == ErrorQueryResultType.Warning).Any())
                        {
                            _dropErrors.Image = Resources.Warning.ToBitmap();
                            _dropErrors.Text = "Warnings found.  Click to show.";
                        }
                        else if (colErrors.Where(e => e.Type == ErrorQueryResultType.Info).Any())
                        {
                            _dropErrors.Image = Resources.Info.ToBitmap();
                            _dropErrors.Text = "Click to show messages.";
                        }

                        // One menu item per result, in the collection's order, with an icon
                        // matching its type. A type other than the three listed gets no icon.
                        var menuItems = new List<ToolStripMenuItem>();
                        foreach (var res in colErrors)
                        {
                            var menu = new ToolStripMenuItem();
                            switch (res.Type)
                            {
                                case ErrorQueryResultType.Error:
                                    menu.Image = Resources.Error.ToBitmap(); 
                                    break;
                                case ErrorQueryResultType.Warning:
                                    menu.Image = Resources.Warning.ToBitmap(); 
                                    break;
                                case ErrorQueryResultType.Info:
                                    menu.Image = Resources.Info.ToBitmap(); 
                                    break;
                            }
                            menu.Text = res.Message;
                            menuItems.Add(menu);
                        }

                        // Old results are cleared first so that each check replaces the list
                        // instead of appending to it.
                        _dropErrors.DropDownItems.Clear();
                        _dropErrors.DropDownItems.AddRange(menuItems.ToArray());
                        _dropErrors.Visible = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Only stores the text. The label does not change until RestoreDefaultMessage or a
        /// SetMessage with the same text.
        /// </summary>
        public void SetDefaultMessage(string strMsg)
        {
            DefaultMessage = strMsg;
        }

        public void RestoreDefaultMessage()
        {
            // Goes through SetMessage so it works from any thread. The Text setter then turns the
            // message into a link if DefaultIsLink is on.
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
                Invoke(
                    new MethodInvoker(
                        () =>
                        {
                            Text = strMsg;
                        }));
                return;
            }

            Text = strMsg;
        }

        /// <summary>
        /// string.Format throws FormatException when the format string and the arguments do not
        /// match.
        /// </summary>
        public void SetMessage(string strFormat, params object[] oParams)
        {
            SetMessage(string.Format(strFormat, oParams));
        }

        public void Begin()
        {
            // Clearing the flag here stops a Cancel from an earlier run from ending the new one.
            // End does not clear it.
            ShowProgress = true;
            _canceled = false;
        }

        public void End()
        {
            ShowProgress = false;
        }

        public void EnableVisualProgress(bool bEnable)
        {
            // Continuous draws the real position. Marquee is an endless animation, and while it is
            // set IncrementPosition no longer moves the value.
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
            bool bLastVal = _cancelEnabled;
            _cancelEnabled = bEnable;
            // "&=" can only hide the button. EnableCancel(false) during a run hides it at once,
            // while EnableCancel(true) leaves it hidden until ShowProgress is next set to true,
            // for example by Begin. The previous setting is returned so a caller can restore it.
            _btCancel.Visible &= bEnable;
            return bLastVal;
        }

        public void SetParameters(int iMin, int iMax, int iIncrement)
        {
            // Step is the amount IncrementPosition adds on each call.
            _barProgress.Minimum = iMin;
            _barProgress.Maximum = iMax;
            _barProgress.Step = iIncrement;
        }

        public void SetPosition(int iPosition, string strMsg)
        {
            // Positions outside the range throw ArgumentOutOfRangeException. DoEvents lets the
            // label and bar repaint, and lets a Cancel click be handled while the caller keeps the
            // UI thread busy.
            _barProgress.Value = iPosition;
            Text = strMsg;
            System.Windows.Forms.Application.DoEvents();
        }

        public void IncrementPosition(string strMsg)
        {
            // Increment throws in Marquee style, so no step is taken there. It clamps to Maximum:
            // with Maximum 100, Value 98 and Step 5, the bar stops at 100.
            if (_barProgress.Style != ProgressBarStyle.Marquee)
            {
                _barProgress.Increment(_barProgress.Step);
            }

            Text = strMsg;
            System.Windows.Forms.Application.DoEvents();
        }

        bool _canceled;
        public bool CheckForCancel()
        {
            // Pumps pending messages first, so a Cancel click queued since the last update is seen
            // by this call.
            System.Windows.Forms.Application.DoEvents();
            return _canceled;
        }
        #endregion
    }
}
