/*
 * Implements IProgressMeter as a small fixed tool window holding one ProgressView, and forwards
 * every parameter, position and cancel call to that view. Begin shows the form non-modally and End
 * only hides it, so one instance can be shown again later.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Forms
{
    public class ProgressForm : Form, BRASATEC.Desktop.Legacy.Progress.IProgressMeter
    {
        private System.ComponentModel.IContainer components;
        private BRASATEC.Forms.Controls.ProgressView viewProgress;

        public ProgressForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Show does not block, so the caller keeps working while the form is visible and must call
        /// End itself.
        /// </summary>
        public void Begin()
        {
            this.Show();
        }

        /// <summary>
        /// Hiding keeps the form and its view alive, so its owner still has to dispose it.
        /// </summary>
        public void End()
        {
            this.Hide();
        }

        public bool EnableCancel(bool bEnable)
        {
            return viewProgress.EnableCancel(bEnable);
        }

        public void EnableVisualProgress(bool bEnable)
        {
            viewProgress.EnableVisualProgress(bEnable);
        }

        public bool CheckForCancel()
        {
            return viewProgress.CheckForCancel();
        }

        public void SetParameters(int iMin, int iMax, int iIncrement)
        {
            viewProgress.SetParameters(iMin, iMax, iIncrement);
        }

        public void SetPosition(int iPosition, string strMsg)
        {
            viewProgress.SetPosition(iPosition, strMsg);
        }

        public void IncrementPosition(string strMsg)
        {
            viewProgress.IncrementPosition(strMsg);
        }       

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Anchors the view on all four sides inside a 494x76 client area; the form is centred on
        /// its parent and kept out of the taskbar.
        /// </summary>
        private void InitializeComponent()
        {
            this.viewProgress = new BRASATEC.Forms.Controls.ProgressView();
            this.SuspendLayout();
            this.viewProgress.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.viewProgress.Location = new Point(12, 12);
            this.viewProgress.Name = "viewProgress";
            this.viewProgress.Size = new Size(470, 52);
            this.viewProgress.TabIndex = 0;
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.BackColor = SystemColors.Window;
            this.ClientSize = new Size(494, 76);
            this.Controls.Add(this.viewProgress);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "ProgressForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Progress";
            this.ResumeLayout(false);
        }
    }
}
