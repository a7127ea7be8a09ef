/*
 * Displays a progress bar above a message label, with a Cancel button to the right of the bar, for
 * code that runs a long task and drives the meter itself. Begin and End show and hide the whole
 * control. A Cancel click only sets a flag, which the task reads by polling CheckForCancel.
 */
using System;
using System.Windows.Forms;

using BRASATEC.Application;

namespace BRASATEC.Forms.Controls
{
    public partial class ProgressView : UserControl, IProgressMeter
    {
        /// <summary>
        /// Set by the Cancel button and cleared only by Begin.
        /// </summary>
        private bool bCanceled = false;

        public ProgressView()
        {
            InitializeComponent();
        }

        // IProgressMeter member functions

        public void Begin()       { Visible = true;  bCanceled = false; }
        public void End()         { Visible = false; }

        public void EnableVisualProgress(bool bEnable)
        {
            if (bEnable)
            {
                progress.Style = ProgressBarStyle.Continuous;
            }
            else
            {
                progress.Style = ProgressBarStyle.Marquee;
            }
        }

        public bool EnableCancel(bool bEnable)
        {
            // Returns the previous enabled state so callers can restore it.
            bool bRet = btCancel.Enabled;

            btCancel.Enabled = bEnable;

            if (bEnable)
            {
                // Shrinks the bar to leave room for the button and the margins. For example, a
                // width of 500, a button of 75 and default margins of 3 give 500 - 75 - 3 - 3 =
                // 419, the designer's bar width.
                progress.Width   = Width - btCancel.Width - btCancel.Margin.Left
                                         - progress.Margin.Right;
            }
            else
            {
                // With cancelling off, the bar spans the full control width.
                progress.Width   = Width;
            }

            return bRet;
        }

        public void SetParameters( int iMin, int iMax, int iIncrement = 1 )
        {
            progress.Minimum = iMin;
            progress.Maximum = iMax;
            progress.Step    = iIncrement;
        }

        public void SetPosition( int iPosition, string strMsg = "" )
        {
            // iPosition must lie within the SetParameters range, otherwise the bar throws; an
            // omitted message clears the label.
            progress.Value   = iPosition;
            lblProgress.Text = strMsg;

            System.Windows.Forms.Application.DoEvents();     // Update display
        }

        public void IncrementPosition( string strMsg = "" )
        {
            // PerformStep throws in Marquee style, so no step is taken there.
            if( progress.Style != ProgressBarStyle.Marquee )
            {
                progress.PerformStep();
            }
            lblProgress.Text = strMsg;

            System.Windows.Forms.Application.DoEvents();     // Update display
        }

        public bool CheckForCancel()
        {
            System.Windows.Forms.Application.DoEvents();     // Process Cancel if it occurred

            return bCanceled;
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            bCanceled = true;
        }
    }
}
