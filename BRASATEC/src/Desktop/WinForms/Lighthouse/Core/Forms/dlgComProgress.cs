/*
 * A progress dialog that COM engines drive while they run a long job. Once the form is activated
 * for the first time, it hands itself to the assigned user's Start. The engine then reports
 * progress, asks Yes/No questions and polls for cancel through the callback methods, and may leave
 * a final report. After the form closes, the caller reads CancelClicked, Error and FinalReport to
 * learn how the job ended.
 */
using System;
using System.Windows.Forms;
using Interop.Analysis;
using Interop.Design;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// Progress callback for several COM design and analysis engines, which call these methods
    /// while running on the UI thread.
    /// </summary>
    public class dlgComProgress : Form, CoCBCDesign2Lib.IProgressWindow, Interop.Analysis.Aca.Ols.CoAcaOls.IProgressWindow, Interop.Analysis.Cva.UtilCalc.CoCvaUtilCalc.IProgressWindow
    {
        /// <summary>
        /// Set by the Cancel button, by Esc through CancelButton, or by a No answer in UserQuery.
        /// The engine polls it through PumpCheckIsCanceled and the caller reads it through
        /// CancelClicked.
        /// </summary>
        private bool m_bCancelClicked;
        private bool m_bError;

        private bool m_bStarted;
        /// <summary>
        /// Starts empty, so FinalReport returns "" when the engine never calls SetFinalReport.
        /// </summary>
        private string m_strFinalReport = "";

        /// <summary>
        /// The job that Activated starts. User must be assigned before the form first activates,
        /// because Start is called on this field.
        /// </summary>
        private IComProgressUser m_oUser;
        private readonly IDialogService _dialogService;

        public dlgComProgress(IDialogService dialogService)
        {
            _dialogService = dialogService;
            InitializeComponent();
        }

        public void AddMessage(string bstrText, double dProgress)
        {
            lblProgress.Text = bstrText;
            // dProgress is a fraction of the bar's default 0-100 range, e.g. 0.42 gives 42; values
            // outside 0 to 1 make the bar throw.
            pbProgress.Value = (int)(dProgress * 100.0);
            // Pumping repaints the dialog and lets a Cancel click through while the engine holds
            // the thread.
            System.Windows.Forms.Application.DoEvents();
        }

        public void HideProgress()
        {
            Close();
        }

        public bool PumpCheckIsCanceled()
        {
            // Pumps first so a queued Cancel click counts in this check.
            System.Windows.Forms.Application.DoEvents();
            return m_bCancelClicked;
        }

        public void PumpUntilClose()
        {
            // Handles messages still in the queue, such as a last repaint or a Cancel click,
            // before the form closes.
            System.Windows.Forms.Application.DoEvents();
            Close();
        }

        public bool UserQuery(string bstrText)
        {
            if (UserInteractionResult.Yes == _dialogService.Present(bstrText, "Lighthouse Studio", UserInteractionOption.YesNo,
                    UserInteractionIcon.Question))
            {
                return true;
            }
            else
            {
                // Answering No counts as cancelling.
                cmdCancel_Click(cmdCancel, EventArgs.Empty);
                return false;
            }
        }

        public void SetFinalReport(string bstrReport)
        {
            // Turns each line feed into a Windows line break for text display, e.g. "a\nb" becomes
            // "a\r\nb".
            m_strFinalReport = bstrReport.Replace("\n", "\r\n");
        }

        public void SetParentWindow(int hWnd)
        {
        }

        public void ShowProgress(string bstrTitle)
        {
            // Only sets the caption. The form is already on screen, since Start is only called
            // from Activated.
            Text = bstrTitle;
        }

        public IComProgressUser User
        {
            set
            {
                m_oUser = value;
            }
        }

        public bool CancelClicked
        {
            get
            {
                return m_bCancelClicked;
            }
        }

        public bool Error
        {
            get
            {
                return m_bError;
            }
        }

        public string FinalReport
        {
            get
            {
                return m_strFinalReport;
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // Only sets the flag for the engine to poll; a real click also closes a modal dialog
            // through the button's DialogResult.
            m_bCancelClicked = true;
        }

        private void dlgComProgress_Activated(object sender, EventArgs e)
        {
            try
            {
                // Activated fires on every refocus; the flag is set before Start so pumping inside
                // it cannot start the job twice.
                if (!m_bStarted)
                {
                    m_bStarted = true;
                    // Start runs on the UI thread, so the dialog repaints and takes clicks only
                    // inside the DoEvents calls in the callbacks.
                    m_oUser.Start(this);
                }
            }
            catch (Exception exception)
            {
                // Also catches exceptions that reach Start from the engine's callbacks into this
                // dialog.
                _dialogService.Present("The following error occurred:\n\n" + exception.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                // Lets the caller tell a failed start from a normal close.
                m_bError = true;
                Close();
            }
        }

        private void dlgComProgress_Load(object sender, EventArgs e)
        {
        }

        #region " Windows Form Designer generated code "

        /// <summary>
        /// The components container owns ToolTipMain, so disposing it releases the tooltip.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            if (Disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(Disposing);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip ToolTipMain;
        /// <summary>
        /// The form's CancelButton is set to this button, so pressing Esc raises its Click and sets
        /// the cancel flag as well.
        /// </summary>
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.ProgressBar pbProgress;
        private System.Windows.Forms.Label lblProgress;

        /// <summary>
        /// ControlBox is false, which removes the title-bar close box and leaves the Cancel button
        /// and Esc for the user.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ToolTipMain = new System.Windows.Forms.ToolTip(components);
            cmdCancel = new System.Windows.Forms.Button();
            pbProgress = new System.Windows.Forms.ProgressBar();
            lblProgress = new System.Windows.Forms.Label();
            SuspendLayout();
            cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdCancel.Location = new System.Drawing.Point(264, 83);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdCancel.Size = new System.Drawing.Size(81, 25);
            cmdCancel.TabIndex = 2;
            cmdCancel.Text = "&Cancel";
            cmdCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            cmdCancel.UseVisualStyleBackColor = true;
            cmdCancel.Click += new System.EventHandler(cmdCancel_Click);
            pbProgress.Location = new System.Drawing.Point(16, 16);
            pbProgress.Name = "pbProgress";
            pbProgress.Size = new System.Drawing.Size(329, 25);
            pbProgress.TabIndex = 0;
            lblProgress.BackColor = System.Drawing.SystemColors.Control;
            lblProgress.Cursor = System.Windows.Forms.Cursors.Default;
            lblProgress.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            lblProgress.ForeColor = System.Drawing.SystemColors.ControlText;
            lblProgress.Location = new System.Drawing.Point(16, 48);
            lblProgress.Name = "lblProgress";
            lblProgress.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblProgress.Size = new System.Drawing.Size(329, 33);
            lblProgress.TabIndex = 1;
            lblProgress.Text = "Progress";
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            BackColor = System.Drawing.SystemColors.Control;
            CancelButton = cmdCancel;
            ClientSize = new System.Drawing.Size(358, 119);
            ControlBox = false;
            Controls.Add(cmdCancel);
            Controls.Add(pbProgress);
            Controls.Add(lblProgress);
            Cursor = System.Windows.Forms.Cursors.Default;
            Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "dlgComProgress";
            RightToLeft = System.Windows.Forms.RightToLeft.No;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Progress";
            Activated += new System.EventHandler(dlgComProgress_Activated);
            Load += new System.EventHandler(dlgComProgress_Load);
            ResumeLayout(false);
        }

        #endregion
    }
}
