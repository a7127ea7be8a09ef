/*
 * Collects a part-worth file, a calibration file and a response-scale minimum and maximum, then
 * runs CBCUtilityCalibrate on them and reports the result. Changes in either file browser decide
 * whether the Begin link is enabled. A Begin click derives the output path, locks both browsers
 * and passes the form itself to the calibration as its IProgressMeter. The calibration runs on the
 * UI thread, so the progress members pump messages with DoEvents; this lets a Cancel click set
 * bCanceled before CheckForCancel reads it. Each run ends by raising ReportToUser with a success
 * or error text and closing the form.
 */
using System;
using System.Windows.Forms;
using BRASATEC.Application;
using BRASATEC.Data.Legacy;
using BRASATEC.Forms.Controls;
using BRASATEC.Analysis.CBC;

namespace BRASATEC.Forms.CBC
{
	public class UtilityCalibrateForm : System.Windows.Forms.Form, IProgressMeter
	{
		#region Event Definitions

		/// <summary>
		/// Receives the single report text produced by each Begin click; with no subscriber the
		/// text is dropped.
		/// </summary>
		public delegate void TextReportHandler(string strReport);

		public event TextReportHandler ReportToUser;

		#endregion

		#region Private Data Members

		/// <summary>
		/// Set by the Cancel link, cleared at the start of each run and returned by CheckForCancel.
		/// </summary>
		private bool bCanceled;
		/// <summary>
		/// Starts true; EnableCancel overwrites it, and Begin reads it when the progress bar
		/// appears.
		/// </summary>
		private bool bCancelEnabled = true;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblDesc2;
		private System.Windows.Forms.Label lblDesc1;
		private GroupPanel groupUtilities;
		private FileBrowser browserHbu;
		private GroupPanel groupCalibrations;
		private NumberSetting numMax;
		private NumberSetting numMin;
		private FileBrowser browserCal;
		private System.Windows.Forms.ToolStripProgressBar toolStripProgress;
		private System.Windows.Forms.StatusStrip status;
		private System.Windows.Forms.ToolStripStatusLabel toolStripLabelCancel;
		private System.Windows.Forms.ToolStripStatusLabel toolStripLabelBegin;

		#endregion

		#region Constructors

		public UtilityCalibrateForm()
		{
			InitializeComponent();

			// Set after InitializeComponent, so these filters replace the literal filters the
			// designer gave both browsers.
			browserHbu.FileFilter = LegacyUtilityFileReader.HbuFileFilter;
			browserCal.FileFilter = LegacyCalibFile.FileFilter;
		}

		#endregion

		#region Graphical UI Functions

		/// <summary>
		/// Write-only, and both browsers start in the same folder.
		/// </summary>
		public string DefaultFolder
		{
			set
			{
				browserHbu.DefaultFolder = value;
				browserCal.DefaultFolder = value;
			}
		}
	
		#endregion

		#region Private UI Functions

		/// <summary>
		/// The argument is unused; the handler reads the current state of both browsers.
		/// </summary>
		private void browserHbu_FileNameChanged(string strFileName)
		{
			if (string.IsNullOrEmpty(browserCal.FileName))
			{
				if (!string.IsNullOrEmpty(browserHbu.FileName) && browserHbu.IsValid)
				{
					// Suggests a calibration file of the same name only when none was chosen, so a
					// user's choice is never overwritten.
					browserCal.FileName = System.IO.Path.ChangeExtension(browserHbu.FileName, LegacyCalibFile.FileExtension);
				}
			}

			// Begin stays disabled until both files are named and valid.
			toolStripLabelBegin.Enabled =
				!string.IsNullOrEmpty(browserHbu.FileName) &&
				browserHbu.IsValid &&
				!string.IsNullOrEmpty(browserCal.FileName) &&
				browserCal.IsValid;
		}

		/// <summary>
		/// Applies the same enabling rule as the part-worth handler, so a change in either browser
		/// keeps Begin in step.
		/// </summary>
		private void browserCal_FileNameChanged(string strFileName)
		{
			toolStripLabelBegin.Enabled =
				!string.IsNullOrEmpty(browserHbu.FileName) &&
				browserHbu.IsValid &&
				!string.IsNullOrEmpty(browserCal.FileName) &&
				browserCal.IsValid;
		}

		private void toolStripLabelBegin_Click(object sender, System.EventArgs e)
		{
			string strReport = string.Empty;

			try
			{
				string strParamFile = browserHbu.FileName.ToLower();
				// Only the first lowercase ".hbu" occurrence pattern is replaced, and the path was
				// lowercased first so "Project.HBU" still matches; e.g. "c:\data\project.hbu"
				// becomes "c:\data\project_calib.hbu". If the name lacks ".hbu", the output path
				// equals the input path.
				string strOutFile = strParamFile.Replace(".hbu", "_calib.hbu");
				string strCalFile = browserCal.FileName.ToLower();
				// The browsers are never enabled again, since the finally block closes the form
				// after every run.
				browserHbu.Enabled = false;
				browserCal.Enabled = false;

				// Reset so a Cancel click from an earlier run cannot abort this one.
				bCanceled = false;
				CBCUtilityCalibrate utilCalibrate = new CBCUtilityCalibrate();
				// Runs synchronously on the UI thread; progress and cancel clicks are only seen
				// through the DoEvents calls in the IProgressMeter members below.
				if (!utilCalibrate.Calibrate(strCalFile, strParamFile, strOutFile, numMin.Value, numMax.Value, true, this, ref strReport))
				{
					// Sends a failed run to the catch block, so the user sees Calibrate's report
					// after the error prefix.
					throw new Exception(strReport);
				}
				// On success, replaces whatever report text Calibrate filled in.
				strReport = string.Format("The file '{0}' has been written successfully.", strOutFile);
			}
			catch (Exception ex)
			{
				strReport = string.Format("The following error occurred: {0}", ex.Message);
			}
			finally
			{
				ReportToUser?.Invoke(strReport);

				// The form closes after every attempt, success or failure, so the report event is
				// the only way the outcome reaches the user.
				Close();
			}
		}

		private void toolStripLabelCancel_Click(object sender, System.EventArgs e)
		{
			// Only raises the flag; the running calibration sees it the next time it calls
			// CheckForCancel.
			bCanceled = true;
		}

		#endregion

		#region IProgressMeter Members

		/// <summary>
		/// Swaps the Begin link for the progress bar, and shows Cancel only if cancelling is
		/// currently enabled.
		/// </summary>
		void IProgressMeter.Begin()
		{
			toolStripProgress.Visible = true;
			toolStripLabelBegin.Visible = false;
			toolStripLabelCancel.Visible = bCancelEnabled;
		}

		/// <summary>
		/// Restores the idle layout that Begin replaced.
		/// </summary>
		void IProgressMeter.End()
		{
			toolStripProgress.Visible = false;
			toolStripLabelBegin.Visible = true;
			toolStripLabelCancel.Visible = false;
		}

		/// <summary>
		/// True shows a bar that fills by position; false shows a Marquee animation with no
		/// position.
		/// </summary>
		void IProgressMeter.EnableVisualProgress(bool bEnable)
		{
			if (bEnable)
			{
				toolStripProgress.Style = ProgressBarStyle.Continuous;
			}
			else
			{
				toolStripProgress.Style = ProgressBarStyle.Marquee;
			}
		}

		bool IProgressMeter.EnableCancel(bool bEnable)
		{
			bool bSave = bCancelEnabled;
			bCancelEnabled = bEnable;

			// The Cancel link is only shown while a run is in progress; otherwise the setting is
			// stored and applied by Begin.
			if (toolStripProgress.Visible)
			{
				toolStripLabelCancel.Visible = bCancelEnabled;
			}

			// Returns the previous setting so a caller can restore it afterwards.
			return bSave;
		}

		/// <summary>
		/// The increment becomes the Step that IncrementPosition advances by; for example 0, 100
		/// and 5 reach the end after 20 steps.
		/// </summary>
		void IProgressMeter.SetParameters(int iMin, int iMax, int iIncrement)
		{
			toolStripProgress.Minimum = iMin;
			toolStripProgress.Maximum = iMax;
			toolStripProgress.Step = iIncrement;
		}

		/// <summary>
		/// The message text is ignored; only the bar position changes.
		/// </summary>
		void IProgressMeter.SetPosition(int iPosition, string strMsg)
		{
			// Value must lie between Minimum and Maximum set by SetParameters, or the progress bar
			// throws.
			toolStripProgress.Value = iPosition;
			
			// Lets pending clicks and repaints run while the synchronous calibration holds the UI
			// thread.
			System.Windows.Forms.Application.DoEvents();
		}

		void IProgressMeter.IncrementPosition(string strMsg)
		{
			// PerformStep throws in Marquee style, so no step is taken there.
			if (toolStripProgress.Style != ProgressBarStyle.Marquee)
			{
				toolStripProgress.PerformStep();
			}
			
			System.Windows.Forms.Application.DoEvents();
		}

		bool IProgressMeter.CheckForCancel()
		{
			// Pumps pending messages so a click on Cancel can set bCanceled before it is read.
			System.Windows.Forms.Application.DoEvents();

			return bCanceled;
		}

		#endregion

		#region Windows Designer Functions and Components

		private void InitializeComponent()
		{
			this.lblDesc1 = new System.Windows.Forms.Label();
			this.groupUtilities = new GroupPanel();
			this.browserHbu = new FileBrowser();
			this.lblDesc2 = new System.Windows.Forms.Label();
			this.groupCalibrations = new GroupPanel();
			this.numMax = new NumberSetting();
			this.numMin = new NumberSetting();
			this.browserCal = new FileBrowser();
			this.status = new System.Windows.Forms.StatusStrip();
			this.toolStripProgress = new System.Windows.Forms.ToolStripProgressBar();
			this.toolStripLabelCancel = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripLabelBegin = new System.Windows.Forms.ToolStripStatusLabel();
			this.groupUtilities.SuspendLayout();
			this.groupCalibrations.SuspendLayout();
			this.status.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblDesc1
			// 
			this.lblDesc1.Location = new System.Drawing.Point(12, 9);
			this.lblDesc1.Name = "lblDesc1";
			this.lblDesc1.Size = new System.Drawing.Size(570, 31);
			this.lblDesc1.TabIndex = 1;
			this.lblDesc1.Text = "Calibration concepts (in a .cal file) can be used to scale each respondent\'s part-" +
    "worths for use with the Purchase Likelihood option of Contoso Research conjoint" +
    " simulators.";
			// 
			// groupUtilities
			// 
			this.groupUtilities.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.groupUtilities.BackColor = System.Drawing.SystemColors.Window;
			this.groupUtilities.Controls.Add(this.browserHbu);
			this.groupUtilities.EndColor = System.Drawing.SystemColors.ControlLightLight;
			this.groupUtilities.Location = new System.Drawing.Point(12, 74);
			this.groupUtilities.Name = "groupUtilities";
			this.groupUtilities.ShowClose = false;
			this.groupUtilities.Size = new System.Drawing.Size(570, 50);
			this.groupUtilities.StartColor = System.Drawing.SystemColors.Control;
			this.groupUtilities.TabIndex = 2;
			this.groupUtilities.TabStop = false;
			this.groupUtilities.Text = "Part Worth File";
			// 
			// browserHbu
			// 
			this.browserHbu.BrowseButtonText = "Browse...";
			this.browserHbu.BrowseDialogTitle = "Select the part worth file";
			this.browserHbu.DefaultFolder = "";
			this.browserHbu.ErrorColor = System.Drawing.Color.Red;
			this.browserHbu.FileFilter = "HBU Files (*.hbu)|*.hbu";
			this.browserHbu.FileMustExist = true;
			this.browserHbu.FileName = "";
			this.browserHbu.FileNotFoundText = "The file does not exist.";
			this.browserHbu.InvalidExtensionText = "The file does not have a correct extension.";
			this.browserHbu.Location = new System.Drawing.Point(3, 23);
			this.browserHbu.Name = "browserHbu";
			this.browserHbu.Size = new System.Drawing.Size(564, 20);
			this.browserHbu.TabIndex = 0;
			this.browserHbu.TextColor = System.Drawing.SystemColors.WindowText;
			this.browserHbu.FileNameChanged += new FileOperationHandler(this.browserHbu_FileNameChanged);
			// 
			// lblDesc2
			// 
			this.lblDesc2.Location = new System.Drawing.Point(12, 40);
			this.lblDesc2.Name = "lblDesc2";
			this.lblDesc2.Size = new System.Drawing.Size(570, 31);
			this.lblDesc2.TabIndex = 1;
			this.lblDesc2.Text = "The output file will be appended with \'_calib\'.  For example, if the part worths " +
    "file were named \'project.hbu\', the output file would be named \'project_calib.hb" +
    "u\'.";
			// 
			// groupCalibrations
			// 
			this.groupCalibrations.BackColor = System.Drawing.SystemColors.Window;
			this.groupCalibrations.Controls.Add(this.numMax);
			this.groupCalibrations.Controls.Add(this.numMin);
			this.groupCalibrations.Controls.Add(this.browserCal);
			this.groupCalibrations.EndColor = System.Drawing.SystemColors.ControlLightLight;
			this.groupCalibrations.Location = new System.Drawing.Point(12, 130);
			this.groupCalibrations.Name = "groupCalibrations";
			this.groupCalibrations.ShowClose = false;
			this.groupCalibrations.Size = new System.Drawing.Size(570, 81);
			this.groupCalibrations.StartColor = System.Drawing.SystemColors.Control;
			this.groupCalibrations.TabIndex = 3;
			this.groupCalibrations.TabStop = false;
			this.groupCalibrations.Text = "Calibration File";
			// 
			// numMax
			// 
			this.numMax.AllowDecimal = true;
			this.numMax.AllowNegative = true;
			this.numMax.Default = 100D;
			this.numMax.ErrorColor = System.Drawing.Color.Red;
			this.numMax.Location = new System.Drawing.Point(181, 49);
			this.numMax.Max = 10000D;
			this.numMax.Min = -10000D;
			this.numMax.Name = "numMax";
			this.numMax.NumberFieldAlign = BRASATEC.Forms.Controls.NumberSetting.NumberFieldAlignment.Left;
			this.numMax.NumberFieldWidth = 50;
			this.numMax.OutOfRangeText = "This value must be between {0} and {1}.";
			this.numMax.Size = new System.Drawing.Size(94, 20);
			this.numMax.TabIndex = 2;
			this.numMax.Text = "Max";
			this.numMax.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.numMax.TextColor = System.Drawing.SystemColors.ControlText;
			this.numMax.Value = 100D;
			// 
			// numMin
			// 
			this.numMin.AllowDecimal = true;
			this.numMin.AllowNegative = true;
			this.numMin.Default = 0D;
			this.numMin.ErrorColor = System.Drawing.Color.Red;
			this.numMin.Location = new System.Drawing.Point(3, 49);
			this.numMin.Max = 10000D;
			this.numMin.Min = -10000D;
			this.numMin.Name = "numMin";
			this.numMin.NumberFieldAlign = BRASATEC.Forms.Controls.NumberSetting.NumberFieldAlignment.Left;
			this.numMin.NumberFieldWidth = 50;
			this.numMin.OutOfRangeText = "This value must be between {0} and {1}.";
			this.numMin.Size = new System.Drawing.Size(172, 20);
			this.numMin.TabIndex = 1;
			this.numMin.Text = "Response scale: Min";
			this.numMin.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.numMin.TextColor = System.Drawing.SystemColors.ControlText;
			this.numMin.Value = 0D;
			// 
			// browserCal
			// 
			this.browserCal.BrowseButtonText = "Browse...";
			this.browserCal.BrowseDialogTitle = "Select the calibration file";
			this.browserCal.DefaultFolder = "";
			this.browserCal.ErrorColor = System.Drawing.Color.Red;
			this.browserCal.FileFilter = "CAL Files (*.cal)|*.cal";
			this.browserCal.FileMustExist = true;
			this.browserCal.FileName = "";
			this.browserCal.FileNotFoundText = "The file does not exist.";
			this.browserCal.InvalidExtensionText = "The file does not have a correct extension.";
			this.browserCal.Location = new System.Drawing.Point(3, 23);
			this.browserCal.Name = "browserCal";
			this.browserCal.Size = new System.Drawing.Size(564, 20);
			this.browserCal.TabIndex = 0;
			this.browserCal.TextColor = System.Drawing.SystemColors.WindowText;
			this.browserCal.FileNameChanged += new FileOperationHandler(this.browserCal_FileNameChanged);
			// 
			// status
			// 
			this.status.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripProgress,
            this.toolStripLabelCancel,
            this.toolStripLabelBegin});
			this.status.Location = new System.Drawing.Point(0, 224);
			this.status.Name = "status";
			this.status.Size = new System.Drawing.Size(594, 22);
			this.status.SizingGrip = false;
			this.status.TabIndex = 12;
			this.status.Text = "statusStrip1";
			// 
			// toolStripProgress
			// 
			this.toolStripProgress.Name = "toolStripProgress";
			this.toolStripProgress.Size = new System.Drawing.Size(350, 16);
			this.toolStripProgress.Step = 1;
			this.toolStripProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.toolStripProgress.Visible = false;
			// 
			// toolStripLabelCancel
			// 
			this.toolStripLabelCancel.BackColor = System.Drawing.Color.Transparent;
			this.toolStripLabelCancel.IsLink = true;
			this.toolStripLabelCancel.Name = "toolStripLabelCancel";
			this.toolStripLabelCancel.Size = new System.Drawing.Size(98, 17);
			this.toolStripLabelCancel.Spring = true;
			this.toolStripLabelCancel.Text = "Cancel";
			this.toolStripLabelCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolStripLabelCancel.Visible = false;
			this.toolStripLabelCancel.Click += new System.EventHandler(this.toolStripLabelCancel_Click);
			// 
			// toolStripLabelBegin
			// 
			this.toolStripLabelBegin.BackColor = System.Drawing.Color.Transparent;
			this.toolStripLabelBegin.Enabled = false;
			this.toolStripLabelBegin.IsLink = true;
			this.toolStripLabelBegin.Name = "toolStripLabelBegin";
			this.toolStripLabelBegin.Size = new System.Drawing.Size(98, 17);
			this.toolStripLabelBegin.Spring = true;
			this.toolStripLabelBegin.Text = "Begin";
			this.toolStripLabelBegin.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolStripLabelBegin.Click += new System.EventHandler(this.toolStripLabelBegin_Click);
			// 
			// UtilityCalibrateForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(594, 246);
			this.Controls.Add(this.status);
			this.Controls.Add(this.lblDesc2);
			this.Controls.Add(this.groupCalibrations);
			this.Controls.Add(this.groupUtilities);
			this.Controls.Add(this.lblDesc1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "UtilityCalibrateForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Calibrate Part Worths";
			this.groupUtilities.ResumeLayout(false);
			this.groupCalibrations.ResumeLayout(false);
			this.status.ResumeLayout(false);
			this.status.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		
		/// <summary>
		/// Releases the designer container when disposing, then the form's own resources.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
	}
}
