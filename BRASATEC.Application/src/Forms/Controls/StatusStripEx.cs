/*
 * Provides a simpler status strip: a stretching message label followed by a progress bar and a
 * Cancel button, implementing IStatus and the progress calls. Text, DefaultMessage and
 * DefaultIsLink work together so the label is a clickable link only while it shows the default.
 * The state-changing calls pass their work to InvokeIfRequired. A long task calls Begin, updates
 * the position, polls CheckForCancel and calls End, with _canceled shared between the Cancel
 * button and that poll.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BRASATEC.Application;
using BRASATEC.Application.WinForms;

namespace BRASATEC.Forms.Controls
{
    public class StatusStripEx : StatusStrip, IStatus
    {
        private readonly ToolStripStatusLabel _label = new ToolStripStatusLabel();
        private readonly ToolStripProgressBar _progress = new ToolStripProgressBar();
        private readonly ToolStripButton      _cancelButton = new ToolStripButton();

        /// <summary>
        /// Set by the Cancel button, cleared by Begin, and read by CheckForCancel.
        /// </summary>
        private bool _canceled = false;
        /// <summary>
        /// Decides whether ShowProgress may reveal the Cancel button.
        /// </summary>
        private bool _cancelEnabled = true;

        private bool _defaultIsLink = false;

        public event EventHandler            Canceled;
        public event LinkClickedEventHandler LinkClicked;

        [DefaultValue("Ready")]
        public override string Text
        {
            get
            {
                return _label.Text;
            }

            set
            {
                _label.Text   = value;
                // Recomputed on each set: only the exact DefaultMessage text, with DefaultIsLink
                // on, is shown as a link.
                _label.IsLink = (value == DefaultMessage && _defaultIsLink);
            }
        }
        [DefaultValue("Ready")]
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
                // The click handler is attached only while the default may be a link.
                if (_defaultIsLink)
                {
                    _label.Click += lblLabel_Click;
                }
                else
                {
                    _label.Click -= lblLabel_Click;
                }
            }
        }
        [DefaultValue(false)]
        public bool ShowProgress
        {
            get
            {
                return _progress.Visible;
            }

            set
            {
                _progress.Visible      = value;
                // The button shows with the bar only if cancelling is enabled.
                _cancelButton.Visible  = value && _cancelEnabled;
            }
        }
        [DefaultValue(0)]
        public int ProgressValue
        {
            get
            {
                return _progress.Value;
            }

            set
            {
                _progress.Value = value;
            }
        }

        public StatusStripEx()
        {
            DefaultMessage      = "Ready";
            // Set directly so the label matches DefaultMessage from the start without going
            // through Text.
            _label.Text         = "Ready";
            _label.TextAlign    = System.Drawing.ContentAlignment.MiddleLeft;
            _label.Spring       = true;
            _progress.Minimum   = 0;
            _progress.Maximum   = 100;
            _progress.Step      = 1;
            _progress.Value     = 0;
            _progress.Visible   = false;
            _progress.Style     = ProgressBarStyle.Continuous;

            _cancelButton.Text      = "Cancel";
            _cancelButton.Click    += btCancel_Click;
            _cancelButton.Visible   = false;

            // The order sets the layout: the springing label pushes the bar and the button to the
            // right end.
            Items.AddRange( new ToolStripItem[] { _label, _progress, _cancelButton } );
        }

        private void btCancel_Click( object sender, EventArgs e )
        {
            // The flag is set first, then the event is raised, so both handlers and pollers see
            // the cancel.
            _canceled = true;
            Canceled?.Invoke( this, EventArgs.Empty );
        }

        private void lblLabel_Click(object sender, EventArgs e)
        {
            // Raises LinkClicked with the label's current text only while the label is a link.
            if (_label.IsLink && LinkClicked != null)
            {
                var args = new LinkClickedEventArgs(_label.Text);
                LinkClicked(this, args);
            }
        }

        // IStatus

        public void SetDefaultMessage(string strMsg)
        {
            DefaultMessage = strMsg;
        }

        public void RestoreDefaultMessage()
        {
            SetMessage(DefaultMessage);
        }

        public string GetMessage()
        {
            return Text;
        }

        public void SetMessage(string strMsg)
        {
            this.InvokeIfRequired(() => Text = strMsg);
        }

        public void SetMessage(string strFormat, params object[] oParams)
        {
            SetMessage(string.Format(strFormat, oParams));
        }

        // IProgressMeter

        public void Begin()
        {
            // Resetting _canceled together with showing the bar keeps an earlier cancel from
            // ending the new run.
            this.InvokeIfRequired( () => { ShowProgress = true; _canceled = false; } );
        }

        public void End()
        {
            this.InvokeIfRequired( () => ShowProgress = false );
        }

        public void EnableVisualProgress( bool bEnable )
        {
            this.InvokeIfRequired( () =>
            {
                if (bEnable)
                {
                    _progress.Style = ProgressBarStyle.Continuous;
                }
                else
                {
                    _progress.Style = ProgressBarStyle.Marquee;
                }
            } );
        }

        public bool EnableCancel( bool bEnable )
        {
            // The previous setting is read before the update so the caller can restore it.
            bool bRet = _cancelEnabled;

            this.InvokeIfRequired( () => 
            {
                _cancelEnabled = bEnable;

                // Disabling hides the button at once; enabling leaves it hidden until the next
                // ShowProgress true.
                _cancelButton.Visible &= bEnable;
            } );

            return bRet;
        }

        public void SetParameters(int iMin, int iMax, int iIncrement)
        {
            this.InvokeIfRequired( () =>
              {
                _progress.Minimum = iMin;
                _progress.Maximum = iMax;
                _progress.Step    = iIncrement;
              } );
        }

        public void SetPosition(int iPosition, string strMsg)
        {
            this.InvokeIfRequired( () =>
              {
                // iPosition must be within the range from SetParameters, otherwise the bar throws.
                _progress.Value = iPosition;
                Text            = strMsg;
              } );

            System.Windows.Forms.Application.DoEvents();     // Update display
        }

        public void IncrementPosition(string strMsg)
        {
            this.InvokeIfRequired( () =>
              {
                // Marquee style has no position to advance, so only the message is updated.
                if (_progress.Style != ProgressBarStyle.Marquee)
                {
                    _progress.Increment(_progress.Step);
                }
                Text = strMsg;
              } );
            System.Windows.Forms.Application.DoEvents();     // Update display
        }

        public bool CheckForCancel()
        {
            System.Windows.Forms.Application.DoEvents();     // Process Cancel if it occurred
            // Stays true after a cancel until the next Begin.
            return _canceled;
        }
    }
}
