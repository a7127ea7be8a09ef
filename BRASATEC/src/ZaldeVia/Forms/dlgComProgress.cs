/*
 * Two WinForms progress dialogs that let long-running work report status and check for
 * cancellation. dlgComProgress implements the IProgressWindow interfaces of the imported
 * libraries. On its first activation it passes itself to an IComProgressUser through Start, which
 * runs synchronously and calls back into AddMessage, PumpCheckIsCanceled and the other members.
 * TextProgressForm runs its Action on a BackgroundWorker (MTA, the default) or on the UI thread at
 * first activation (STA). Its progress methods marshal to the UI thread and ignore calls made
 * while no Action is running, and the form refuses to close until the run ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using CoCBCDesign2Lib;
using CoCVADesignLib;
using CoCVAUtilCalcLib;
using BRASATEC.Analysis;
using BRASATEC.Analysis.MaxDiff;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Forms
{
	using Application = System.Windows.Forms.Application;

	/// <summary>
	/// Summary description for dlgComProgress.
	/// </summary>
	public class dlgComProgress : System.Windows.Forms.Form,
		CoCBCDesign2Lib.IProgressWindow,
		Interop.Analysis.Aca.Ols.CoAcaOls.IProgressWindow,
        Interop.Analysis.Cva.UtilCalc.CoCvaUtilCalc.IProgressWindow
	{
		private System.ComponentModel.IContainer components;
		public System.Windows.Forms.ToolTip ToolTipMain;
		public System.Windows.Forms.Button cmdCancel;
		public System.Windows.Forms.ProgressBar pbProgress;
		public System.Windows.Forms.Label lblProgress;
		/// <summary>
		/// Set by the Cancel button or by a No answer in UserQuery and never reset, so after one
		/// cancel every later poll reports cancelled.
		/// </summary>
		private bool m_bCancelClicked = false;
		private bool m_bError = false;
		/// <summary>
		/// Activated fires each time the dialog regains focus, for example after a UserQuery
		/// message box closes, so this flag keeps Start from running a second time.
		/// </summary>
		private bool m_bStarted = false;
		/// <summary>
		/// Must be assigned through User before the dialog is shown; a null user makes Start throw
		/// inside Activated, which reports the error and closes the dialog.
		/// </summary>
		private IComProgressUser m_oUser = null;

		public bool CancelClicked => m_bCancelClicked;
		public bool Error => m_bError;

		/// <summary>
		/// Empty until SetFinalReport is called; holds the report with CRLF line endings.
		/// </summary>
		private string m_strFinalReport = "";
		public string FinalReport => m_strFinalReport;

		public dlgComProgress()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool Disposing )
		{
            if (Disposing)
            {
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( Disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			ToolTipMain = new System.Windows.Forms.ToolTip(components);
			cmdCancel = new System.Windows.Forms.Button();
			pbProgress = new System.Windows.Forms.ProgressBar();
			lblProgress = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// cmdCancel
			// 
			cmdCancel.BackColor = System.Drawing.SystemColors.Control;
			cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
			cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
			// 
			// pbProgress
			// 
			pbProgress.Location = new System.Drawing.Point(16, 16);
			pbProgress.Name = "pbProgress";
			pbProgress.Size = new System.Drawing.Size(329, 25);
			pbProgress.TabIndex = 0;
			// 
			// lblProgress
			// 
			lblProgress.BackColor = System.Drawing.SystemColors.Control;
			lblProgress.Cursor = System.Windows.Forms.Cursors.Default;
			lblProgress.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			lblProgress.ForeColor = System.Drawing.SystemColors.ControlText;
			lblProgress.Location = new System.Drawing.Point(16, 48);
			lblProgress.Name = "lblProgress";
			lblProgress.RightToLeft = System.Windows.Forms.RightToLeft.No;
			lblProgress.Size = new System.Drawing.Size(329, 33);
			lblProgress.TabIndex = 1;
			lblProgress.Text = "Progress";
			// 
			// dlgComProgress
			// 
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			BackColor = System.Drawing.SystemColors.Control;
			CancelButton = cmdCancel;
			ClientSize = new System.Drawing.Size(358, 119);
			ControlBox = false;
			Controls.Add(cmdCancel);
			Controls.Add(pbProgress);
			Controls.Add(lblProgress);
			Cursor = System.Windows.Forms.Cursors.Default;
			Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Only records the request; the running job sees it on its next PumpCheckIsCanceled.
		/// Because the button's DialogResult is Cancel, a modal dialog also takes Cancel as its
		/// result.
		/// </summary>
		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			m_bCancelClicked = true;
		}

		private void dlgComProgress_Activated(object sender, System.EventArgs e)
		{
			// Start runs synchronously inside this handler, so the dialog stays responsive only
			// through the DoEvents calls in AddMessage and PumpCheckIsCanceled.
			try
			{
				if(!m_bStarted)
				{
					m_bStarted = true;
					m_oUser.Start(this);
				}
			}
			catch(Exception ex)
			{
				// m_bError lets the caller tell a failed start from a cancel or a normal finish
				// after the dialog closes.
				MessageBox.Show("The following error occurred:\n\n" + ex.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			    m_bError = true;
                Close();
			}
		}

		private void dlgComProgress_Load(object sender, System.EventArgs e)
		{
		}

		#region IProgressWindow Members

		/// <summary>
		/// dProgress is a fraction scaled to the bar's default 0 to 100 range, e.g. 0.375 becomes
		/// 37; it must stay within 0 to 1, since ProgressBar.Value rejects values outside its
		/// range.
		/// </summary>
		public void AddMessage(string bstrText, double dProgress)
		{
			lblProgress.Text = bstrText;

			pbProgress.Value = (int)(dProgress * 100);

			// Repaints the label and bar and processes pending clicks while the caller holds the
			// UI thread.
			Application.DoEvents();
		}

		public void HideProgress()
		{
			Close();
		}

		/// <summary>
		/// Polled by the running job; DoEvents lets a queued Cancel click run cmdCancel_Click
		/// before the flag is read.
		/// </summary>
		public bool PumpCheckIsCanceled()
		{
			Application.DoEvents();

			return m_bCancelClicked;
		}

		public void PumpUntilClose()
		{
			Application.DoEvents();
			Close();
		}

		/// <summary>
		/// A No answer counts as cancelling: it sets the same flag PumpCheckIsCanceled returns, so
		/// the job stops at its next poll.
		/// </summary>
		public bool UserQuery(string bstrText)
		{
			if(DialogResult.Yes == MessageBox.Show(Parent, bstrText, "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
			{
				return true;
			}
			else
			{
				cmdCancel_Click(cmdCancel, EventArgs.Empty);
				return false;
			}
		}

		public void SetFinalReport(string bstrReport)
		{
			// Converts bare line feeds so a Windows text box breaks lines, e.g. "a\nb" becomes
			// "a\r\nb".
			m_strFinalReport = bstrReport.Replace("\n", "\r\n");
		}

		public void SetParentWindow(int hWnd)
		{
		}

		public void ShowProgress(string bstrTitle)
		{
			Text = bstrTitle;
		}

		/// <summary>
		/// Write-only; it must be set before the dialog is shown, because the first Activated event
		/// calls Start on it.
		/// </summary>
		public BRASATEC.ZaldeVia.Interfaces.IComProgressUser User
		{
			set
			{
				m_oUser = value;
			}
		}
		
		#endregion
	}

    /// <summary>
    /// Modal progress form that runs its own Action and closes itself when the Action ends, leaving
    /// OK, Cancel or Abort in DialogResult and setting Failed on an exception.
    /// </summary>
    public class TextProgressForm : Form, IReporter, IReportProgress, IProgressMeter, ILClassProgress, ILatentClassProgress,
        AldeTix.Wcf.Interfaces.IJintControlProviderForm, AldeTix.Wcf.Interfaces.IJintControlProvider
    {
        #region Private properties

        /// <summary>
        /// True only while the Action executes; it gates every progress method, so calls outside a
        /// run are dropped, and it blocks closing in TextProgressForm_FormClosing.
        /// </summary>
        private bool m_bIsRunnning = false;
        /// <summary>
        /// Cancel flag for STA mode; MTA mode uses worker.CancellationPending instead.
        /// </summary>
        private bool m_bCancelPending = false;
        /// <summary>
        /// Step added by IncrementPosition; set by SetParameters.
        /// </summary>
        private int m_iIncrement = 1;
        /// <summary>
        /// Result computed on the worker thread and applied on the UI thread in
        /// worker_RunWorkerCompleted.
        /// </summary>
        private DialogResult m_result;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.ComponentModel.BackgroundWorker worker;
        private System.Windows.Forms.Label lblProgress;
        private BRASATEC.ZaldeVia.Components.TransparentLabel lblProgressCount;
        private System.Windows.Forms.Button cmdCancel;

        #endregion

        #region Public properties

        /// <summary>
        /// Raised after a cancel request is recorded, with CancelEventArgs whose Cancel is already
        /// true.
        /// </summary>
        public event CancelEventHandler CancelClicked;

        protected virtual void OnCancelClicked(CancelEventArgs e)
        {
            CancelClicked?.Invoke(this, e);
        }

        /// <summary>
        /// Scale of the positions given to SendProgress; the default of 100 makes positions equal
        /// percentages.
        /// </summary>
        public int CurrentMax { get; set; }

        public ProgressBarStyle ProgressBarStyle
        {
            get
            {
                return progressBar.Style;
            }
            set
            {
                // Marshals to the UI thread by re-entering this setter there.
                if (progressBar.InvokeRequired)
                {
                    progressBar.Invoke(new MethodInvoker(() =>
                    {
                        this.ProgressBarStyle = value;
                    }));
                }
                else
                {
                    progressBar.Style = value;
                    // Marquee turns off WorkerReportsProgress, so SendProgress drops updates
                    // rather than calling ReportProgress, which would throw.
                    switch (value)
                    {
                        case ProgressBarStyle.Blocks:
                        case ProgressBarStyle.Continuous:
                            worker.WorkerReportsProgress = true;
                            break;
                        default:
                            worker.WorkerReportsProgress = false;
                            break;
                    }
                }
            }
        }


        /// <summary>
        /// Work to run; when it is null, the form opens and closes at once with OK.
        /// </summary>
        public Action Action { get; set; }

        /// <summary>
        /// MTA runs Action on the BackgroundWorker thread; STA runs it on the UI thread in the
        /// first Activated event, where the form stays responsive only through the DoEvents calls
        /// in the progress methods.
        /// </summary>
        public ApartmentState RunMode { get; set; }

        /// <summary>
        /// Read by UpdateUI at Load and by GetControls; set it before showing the form, or call
        /// EnableCancel during a run.
        /// </summary>
        public bool CancelEnable { get; set; }

        public bool Failed { get; set; }

        public string Label
        {
            get
            {
                return lblProgress.Text;
            }
            set
            {
                // Invoke is synchronous, so the caller waits until the label has been repainted.
                if (lblProgress.InvokeRequired)
                {
                    lblProgress.Invoke(new MethodInvoker(() =>
                    {
                        lblProgress.Text = value;
                        Application.DoEvents();
                    }));
                }
                else
                {
                    lblProgress.Text = value;
                    Application.DoEvents();
                }
            }
        }

        public TextProgressForm()
        {
            InitializeComponent();

            RunMode = ApartmentState.MTA;
            CurrentMax = 100;
        }

        /// <summary>
        /// Programmatic cancel through the same path as the button, so the STA/MTA handling and the
        /// CancelClicked event are identical.
        /// </summary>
        public void ClickCancel()
        {
            this.cmdCancel_Click(cmdCancel, EventArgs.Empty);
        }

        #endregion

        #region Protected members

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams param = base.CreateParams;
                param.ClassStyle = param.ClassStyle | 0x200;
                return param;
            }
        }

        #endregion

        #region Private members

        public void SendTitleMessage(string strTitle)
        {
            if (!m_bIsRunnning)
            {
                return;
            }

            // Re-invokes itself on the UI thread; the running check passes again there.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    SendTitleMessage(strTitle);
                }));
            }
            else
            {
                this.Text = strTitle;
                Application.DoEvents();
            }
        }

        public void SendMessage(string strMsg)
        {
            if (!m_bIsRunnning)
            {
                return;
            }

            Label = strMsg;
        }

        /// <summary>
        /// The position is converted against CurrentMax, and the percentage is clamped to the bar's
        /// range later in worker_ProgressChanged.
        /// </summary>
        public void SendProgress(int iProgress)
        {
            if (!m_bIsRunnning)
            {
                return;
            }

            int iPercent = iProgress.ToPercentage(100, CurrentMax);

            // In STA mode the caller is already on the UI thread, so the handler is called
            // directly instead of through the worker.
            if (RunMode == ApartmentState.STA)
            {
                worker_ProgressChanged(this, new ProgressChangedEventArgs(iPercent, null));
            }
            else if (worker.WorkerReportsProgress)
            {
                // ReportProgress throws if WorkerReportsProgress is false, which the Marquee style
                // sets, so a Marquee bar drops the update here, as it shows no position anyway.
                worker.ReportProgress(iPercent);
            }
        }

        /// <summary>
        /// The update's value is a fraction from 0 to 1, or NaN when the work has no measurable
        /// progress; SendProgress takes a position out of CurrentMax.
        /// </summary>
        public void Report(BRASATEC.Shared.Progress.Abstractions.ProgressUpdate value)
        {
            SendMessage(value.Status);
            // Example: Value 0.25 with CurrentMax 100 sends position 25; a NaN value updates only
            // the status text.
            if (!double.IsNaN(value.Value))
            {
                SendProgress(Convert.ToInt32(value.Value * CurrentMax));
            }
        }

        private void UpdateUI()
        {
            if (this.InvokeRequired == true)
            {
                this.Invoke(new Action(UpdateUI));
                return;
            }

            // The form grows from 108 to 154 pixels to make room for the button, which is centred
            // under the bar: a bar at Left 25 with Width 713 and a button Width of 75 gives 25 +
            // 356 - 37 = 344.
            if (CancelEnable)
            {
                this.Height = 154;
                cmdCancel.Visible = true;
                cmdCancel.Left = progressBar.Left + (progressBar.Width >> 1) - (cmdCancel.Width >> 1);
            }
            else
            {
                cmdCancel.Visible = false;
                this.Height = 108;
            }
            Application.DoEvents();
        }

        private void TextProgressForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Blocks every close while running, including Close calls, so both completion paths
            // clear m_bIsRunnning before closing.
            e.Cancel = m_bIsRunnning;
        }

        /// <summary>
        /// Runs on the worker thread. Cancellation is read only after Action returns, so the Action
        /// must poll CheckForCancel itself to stop early.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            Failed = false;
            m_bIsRunnning = true;
            try
            {
                if (Action != null)
                {
                    Action();
                }
                e.Cancel = worker.CancellationPending;
                m_result = e.Cancel ? DialogResult.Cancel : DialogResult.OK;
            }
            catch (IgnoredException)
            {
                // Propagate cancel out to main thread to close form.
            }
            catch(Exception ex)
            {
                Failed = true;
                // The message box is shown on the WPF application's dispatcher thread; for an
                // AggregateException only the first inner exception's message is shown.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    AggregateException innerEx = ex as AggregateException;
                    MessageBox.Show(innerEx != null ? innerEx.InnerExceptions[0].Message : ex.Message,
                                    "Lighthouse Studio");
                    System.Diagnostics.Trace.WriteLine(string.Format("{0} - text progress failed with exception {1}", DateTime.Now, ex));
                }));
                this.DialogResult = DialogResult.Abort;
            }
            m_bIsRunnning = false;
        }


        /// <summary>
        /// Raised on the UI thread, either through ReportProgress or by the direct STA call.
        /// </summary>
        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (progressBar.Style != ProgressBarStyle.Marquee)
            {
                int barPos = e.ProgressPercentage;

                // Clamps to the bar's range, e.g. 130 with Maximum 100 becomes 100; the bar and
                // count label change only when the value differs.
                if (barPos > progressBar.Maximum)
                {
                    barPos = progressBar.Maximum;
                }

                if (barPos < progressBar.Minimum)
                {
                    barPos = progressBar.Minimum;
                }

                if (progressBar.Value != barPos)
                {
                    progressBar.Value = barPos;
                    lblProgressCount.Text = barPos + "%";
                }
            }
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cleared before closing so TextProgressForm_FormClosing lets the Close go through.
            m_bIsRunnning = false;

            if (this.InvokeRequired == true)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    worker_RunWorkerCompleted(sender, e);
                }));
            }
            else
            {
                this.DialogResult = m_result;
                this.Close();
            }
        }

        private void TextProgressForm_Load(object sender, EventArgs e)
        {
            // Resets the flags so each showing of the form starts a fresh run.
            m_bCancelPending = false;
            m_bIsRunnning = false;

            UpdateUI();

            // MTA starts the worker at once; STA waits for Activated so the form is on screen
            // before the Action occupies the UI thread.
            if (RunMode == ApartmentState.MTA)
            {
                worker.RunWorkerAsync();
            }
            else
            {
                this.Activated += this.TextProgressForm_Activated;
            }
        }

        private void TextProgressForm_Activated(object sender, EventArgs e)
        {
            // Activated fires again whenever the form regains focus, for example after a message
            // box raised inside the Action, so the running flag prevents a nested second run.
            if (!m_bIsRunnning)
            {
                m_bIsRunnning = true;
                try
                {
                    if (Action != null)
                    {
                        Action();
                    }

                    this.DialogResult = m_bCancelPending ? DialogResult.Cancel : DialogResult.OK;
                }
                catch (Exception ex)
                {
                    Failed = true;

                    MessageBox.Show(ex.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    this.DialogResult = DialogResult.Abort;
                }
                finally
                {
                    // Clearing the flag before Close is required, because
                    // TextProgressForm_FormClosing cancels any close while running.
                    m_bIsRunnning = false;
                    Close();
                }
            }
        }

        /// <summary>
        /// Neither branch interrupts the Action; it only sets state that CheckForCancel reports.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            if (RunMode == ApartmentState.STA)
            {
                m_bCancelPending = true;
            }
            else
            {
                worker.CancelAsync();
            }
            OnCancelClicked(new CancelEventArgs(true));
        }

        #endregion

        #region IProgressMeter Members

        /// <summary>
        /// Shows the form if it is hidden and resets the bar to its minimum when the style reports
        /// progress.
        /// </summary>
        public void Begin()
        {
            if (!m_bIsRunnning)
            {
                return;
            }
            if (this.InvokeRequired == true)
            {
                this.Invoke(new Action(Begin));
                return;
            }
            if (!this.Visible)
            {
                this.Visible = true;
            }
            if (worker.WorkerReportsProgress == true)
            {
                SendProgress(progressBar.Minimum);
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Not gated by the running flag, so it answers at any time.
        /// </summary>
        public bool CheckForCancel()
        {
            return (RunMode == ApartmentState.STA) ? m_bCancelPending : worker.CancellationPending;
        }

        /// <summary>
        /// Returns false only when no run is active; during a run it returns true even when the
        /// work was marshalled, and it changes the layout only when the button's visibility
        /// differs.
        /// </summary>
        public bool EnableCancel(bool bEnable)
        {
            if (!m_bIsRunnning)
            {
                return false;
            }
            if (this.InvokeRequired == true)
            {
                this.Invoke(new Action(() =>
                {
                    EnableCancel(bEnable);
                }));
            }
            else if (cmdCancel.Visible != bEnable)
            {
                CancelEnable = bEnable;
                UpdateUI();
            }
            return true;
        }

        public void EnableVisualProgress(bool bEnable)
        {
            if (!m_bIsRunnning)
            {
                return;
            }
            if (this.InvokeRequired == true)
            {
                this.Invoke(new Action(() =>
                {
                    EnableVisualProgress(bEnable);
                }));
                return;
            }
            lblProgress.Visible = bEnable;
            progressBar.Visible = bEnable;
            Application.DoEvents();
        }

        public void End()
        {
            if (!m_bIsRunnning)
            {
                return;
            }
            if (this.InvokeRequired == true)
            {
                this.Invoke(new Action(End));
                return;
            }
            if (worker.WorkerReportsProgress == true)
            {
                SendProgress(progressBar.Maximum);
            }
            Application.DoEvents();
        }

        /// <summary>
        /// The message is sent first; the new position is read from the bar on the UI thread, so it
        /// builds on the last shown value.
        /// </summary>
        public void IncrementPosition(string strMsg = "")
        {
            if (!m_bIsRunnning)
            {
                return;
            }
            if (worker.WorkerReportsProgress == true)
            {
                SendMessage(strMsg);
                this.Invoke(new Action(() =>
                {
                    SendProgress(progressBar.Value + m_iIncrement);
                }));
            }
        }

        /// <summary>
        /// Ignored for a marquee bar, because WorkerReportsProgress is false then.
        /// </summary>
        public void SetParameters(int iMin, int iMax, int iIncrement = 1)
        {
            if (!m_bIsRunnning)
            {
                return;
            }
            if (worker.WorkerReportsProgress == true)
            {
                this.Invoke(new Action(() =>
                {
                    progressBar.Minimum = iMin;
                    progressBar.Maximum = iMax;
                    m_iIncrement = iIncrement;
                }));
            }
        }

        public void SetPosition(int iPosition, string strMsg = "")
        {
            if (!m_bIsRunnning)
            {
                return;
            }
            SendProgress(iPosition);
            SendMessage(strMsg);
        }

        #endregion

        #region ILClassProgress Members

        /// <summary>
        /// The fraction is scaled by 100 before SendProgress, e.g. 0.5 becomes position 50, which
        /// is 50 percent with the default CurrentMax.
        /// </summary>
        public void AddMessage(string strText, double dProgress)
        {
            if (!m_bIsRunnning)
            {
                return;
            }
            SendProgress(System.Convert.ToInt32(dProgress * 100));
            SendMessage(strText);
        }

        /// <summary>
        /// Left empty: the form's visibility follows ShowDialog and Begin.
        /// </summary>
        public void HideProgress()
        {
        }

        public void ShowProgress()
        {
        }
        #endregion

        #region IJintControlProvider Members

        string AldeTix.Wcf.Interfaces.IJintControlProvider.Name => this.Name;

        DialogResult AldeTix.Wcf.Interfaces.IJintControlProviderForm.ShowDialog()
        {
            // A null owner lets ShowDialog choose the active window.
            return ShowDialog(null);
        }

        DialogResult AldeTix.Wcf.Interfaces.IJintControlProviderForm.ShowDialog(IWin32Window parent)
        {
            return ShowDialog(parent);
        }

        /// <summary>
        /// An iterator, so CancelEnable is read when the sequence is enumerated; with the cancel
        /// button disabled, the sequence is empty.
        /// </summary>
        public IEnumerable<AldeTix.Wcf.Interfaces.IJintControl> GetControls()
        {
            if (CancelEnable)
            {
                yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdCancel, "ButtonCancel");
            }
            else
            {
                yield break;
            }
        }

        #endregion

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            progressBar = new System.Windows.Forms.ProgressBar();
            worker = new System.ComponentModel.BackgroundWorker();
            lblProgress = new System.Windows.Forms.Label();
            cmdCancel = new System.Windows.Forms.Button();
            lblProgressCount = new BRASATEC.ZaldeVia.Components.TransparentLabel(components);
            this.SuspendLayout();
            // 
            // progressBar
            // 
            progressBar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            progressBar.Location = new System.Drawing.Point(25, 12);
            progressBar.MarqueeAnimationSpeed = 50;
            progressBar.Name = "progressBar";
            progressBar.Size = new System.Drawing.Size(713, 21);
            progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            progressBar.TabIndex = 1;
            // 
            // worker
            // 
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += new System.ComponentModel.DoWorkEventHandler(worker_DoWork);
            worker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(worker_ProgressChanged);
            worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            // 
            // lblProgress
            // 
            lblProgress.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblProgress.Location = new System.Drawing.Point(26, 45);
            lblProgress.Name = "lblProgress";
            lblProgress.Size = new System.Drawing.Size(712, 21);
            lblProgress.TabIndex = 2;
            // 
            // cmdCancel
            // 
            cmdCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            cmdCancel.Location = new System.Drawing.Point(338, 80);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.Size = new System.Drawing.Size(75, 25);
            cmdCancel.TabIndex = 3;
            cmdCancel.Text = "&Cancel";
            cmdCancel.UseVisualStyleBackColor = true;
            cmdCancel.Visible = false;
            cmdCancel.Click += new System.EventHandler(cmdCancel_Click);
            // 
            // lblProgressCount
            // 
            lblProgressCount.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblProgressCount.Location = new System.Drawing.Point(25, 16);
            lblProgressCount.Name = "lblProgressCount";
            lblProgressCount.Size = new System.Drawing.Size(713, 16);
            lblProgressCount.TabIndex = 0;
            lblProgressCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TextProgressForm
            // 
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            ClientSize = new System.Drawing.Size(763, 115);
            Controls.Add(lblProgressCount);
            Controls.Add(cmdCancel);
            Controls.Add(lblProgress);
            Controls.Add(progressBar);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "TextProgressForm";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(TextProgressForm_FormClosing);
            Load += new System.EventHandler(TextProgressForm_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
