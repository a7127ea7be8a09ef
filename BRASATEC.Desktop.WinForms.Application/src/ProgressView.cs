/*
 * User control version of a progress meter, made of a bar, a message label and a Cancel button and
 * driven through IProgressMeter. Begin shows the control and clears the cancel flag. The caller
 * then reports with SetPosition or IncrementPosition and polls CheckForCancel, and End hides the
 * control. Cancel only sets a flag that CheckForCancel returns; no event is raised.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.WinForms.Application
{
    [ExcludeFromCodeCoverage]
    public partial class ProgressView : UserControl, BRASATEC.Desktop.Legacy.Progress.IProgressMeter
    {
        private bool bCanceled;

        public ProgressView()
        {
            InitializeComponent();
        }

        public void Begin()
        {
            Visible = true;
            bCanceled = false;
        }

        public void End()
        {
            Visible = false;
        }

        public void EnableVisualProgress(bool bEnable)
        {
            if(bEnable)
            {
                this.progress.Style = ProgressBarStyle.Continuous;
            }
            else
            {
                this.progress.Style = ProgressBarStyle.Marquee;
            }
        }

        public bool EnableCancel(bool bEnable)
        {
            // Cancel is disabled rather than hidden, and the bar is resized either to leave room
            // for the button or to fill the control. With the default 3-pixel margins, a 500-pixel
            // control and a 75-pixel button give 500 - 75 - 3 - 3 = 419, the designer's width.
            // Returns the previous enabled state.
            bool bLastVal = btCancel.Enabled;
            btCancel.Enabled = bEnable;

            if(bEnable)
            {
                progress.Width = Width - btCancel.Width - btCancel.Margin.Left - progress.Margin.Right;
            }
            else
            {
                progress.Width = Width;
            }

            return bLastVal;
        }

        /// <summary>
        /// {min} and {max} are inclusive and {increment} should be a positive number
        /// </summary>
        public void SetParameters(int iMin, int iMax, int iIncrement = 1)
        {
            progress.Minimum = iMin;
            progress.Maximum = iMax;
            progress.Step = iIncrement;
        }

        public void SetPosition(int iPosition, string strMsg = "")
        {
            // Values outside Minimum..Maximum throw ArgumentOutOfRangeException. DoEvents lets the
            // control repaint and a Cancel click be handled during long work on the UI thread.
            progress.Value = iPosition;
            lblProgress.Text = strMsg;
            System.Windows.Forms.Application.DoEvents();
        }

        public void IncrementPosition(string strMsg = "")
        {
            // PerformStep clamps at Maximum. It throws in Marquee style, so no step is taken
            // there.
            if(progress.Style != ProgressBarStyle.Marquee)
            {
                progress.PerformStep();
            }
            lblProgress.Text = strMsg;
            System.Windows.Forms.Application.DoEvents();
        }

        public bool CheckForCancel()
        {
            System.Windows.Forms.Application.DoEvents();
            return bCanceled;
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            bCanceled = true;
        }
    }
}
