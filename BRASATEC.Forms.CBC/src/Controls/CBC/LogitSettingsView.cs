/*
 * Edits an ILogitProjectSettings object through three number fields, a checkbox and two drop-down
 * lists. Initialize copies the current values and the allowed ranges into the controls, and each
 * change handler then writes its control's value straight back to the settings object. Every
 * handler does nothing until Initialize has stored Settings. RestoreDefaultSettings resets the
 * controls, and the handlers carry those values back to the settings. SetFocus lets a caller jump
 * to one setting.
 */
using BRASATEC.Analysis.CBC;
using BRASATEC.Forms;
using BRASATEC.Forms.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Forms.Controls.CBC
{
	public class LogitSettingsView : UserControl
	{
		private IContainer components;

		private NumberSetting numStepValue;

		private NumberSetting numMaxIterations;

		private NumberSetting numConvergence;

		private CheckBox ckEstimateNone;

		private ComboBox cbReportDetail;

		private Label lblReportDetail;

		private ComboBox cbBestWorst;

		private Label lblBestWorst;

		/// <summary>
		/// Null until Initialize runs, so handlers fired while the designer sets up the controls do
		/// not write anywhere.
		/// </summary>
		private ILogitProjectSettings Settings
		{
			get;
			set;
		}

		/// <summary>
		/// Width the vertical scrollbar takes from the client area, or 0 while that scrollbar is
		/// hidden.
		/// </summary>
		private int ScrollBarWidth
		{
			get
			{
				if (base.VerticalScroll.Visible)
				{
					return SystemInformation.VerticalScrollBarWidth;
				}
				return 0;
			}
		}

		/// <summary>
		/// Turns the combo and its label on or off together; both start enabled, which matches the
		/// declared default.
		/// </summary>
		[DefaultValue(true)]
		public bool BestWorstEnabled
		{
			get
			{
				return this.cbBestWorst.Enabled;
			}
			set
			{
				this.cbBestWorst.Enabled = value;
				this.lblBestWorst.Enabled = value;
			}
		}

		public LogitSettingsView()
		{
			this.InitializeComponent();
			// Fills each drop-down from the enum values so that SelectedValue can be cast back to
			// the enum in the handlers.
			ComboBoxHelper<LogitReportDetail>.CreateHelpers(ref this.cbReportDetail, EnumerationExtensions.GetValues<LogitReportDetail>());
			ComboBoxHelper<BestWorstBuildOptions>.CreateHelpers(ref this.cbBestWorst, EnumerationExtensions.GetValues<BestWorstBuildOptions>());
		}

		/// <summary>
		/// Each number field gets its value before its ValueChanged handler is attached, so loading
		/// does not write the value back. The checkbox and combo handlers are already attached by
		/// the designer, so setting them here fires a write of the same value.
		/// </summary>
		public void Initialize(ILogitProjectSettings settings)
		{
			this.Settings = settings;
			this.numStepValue.Value = this.Settings.StepValue;
			this.numStepValue.Default = this.Settings.StepValueDefaults.Value;
			this.numStepValue.Min = this.Settings.StepValueDefaults.Min;
			this.numStepValue.Max = this.Settings.StepValueDefaults.Max;
			this.numStepValue.ValueChanged += new EventHandler(this.numStepValue_ValueChanged);
			this.numMaxIterations.Value = (double)this.Settings.MaxIterations;
			this.numMaxIterations.Default = (double)this.Settings.MaxIterationsDefaults.Value;
			this.numMaxIterations.Min = (double)this.Settings.MaxIterationsDefaults.Min;
			this.numMaxIterations.Max = (double)this.Settings.MaxIterationsDefaults.Max;
			this.numMaxIterations.ValueChanged += new EventHandler(this.numMaxIterations_ValueChanged);
			this.numConvergence.Value = this.Settings.ConvergenceLimit;
			this.numConvergence.Default = this.Settings.ConvergenceLimitDefaults.Value;
			this.numConvergence.Min = this.Settings.ConvergenceLimitDefaults.Min;
			this.numConvergence.Max = this.Settings.ConvergenceLimitDefaults.Max;
			this.numConvergence.ValueChanged += new EventHandler(this.numConvergence_ValueChanged);
			this.ckEstimateNone.Checked = this.Settings.EstimateNoneIfPresent;
			this.cbBestWorst.SelectedValue = this.Settings.BestWorstTaskType;
			this.cbReportDetail.SelectedValue = this.Settings.ReportDetail;
		}

		/// <summary>
		/// With bWarn true, answering No leaves everything unchanged. Number defaults come from
		/// each field's Default, copied from the settings by Initialize. The other defaults are
		/// read from Settings, so Initialize must have run first.
		/// </summary>
		public void RestoreDefaultSettings(bool bWarn)
		{
			if (bWarn && MessageBox.Show("This will restore the default settings.  Do you want to continue?", "Restore Defaults", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}
			this.numStepValue.Value = this.numStepValue.Default;
			this.numMaxIterations.Value = this.numMaxIterations.Default;
			this.numConvergence.Value = this.numConvergence.Default;
			this.ckEstimateNone.Checked = this.Settings.EstimateNoneIfPresentDefault;
			this.cbBestWorst.SelectedValue = this.Settings.BestWorstTaskTypeDefault;
			this.cbReportDetail.SelectedValue = this.Settings.ReportDetailDefault;
		}

		/// <summary>
		/// Values outside the enum fall through to the default case and leave focus where it is.
		/// </summary>
		public void SetFocus(LogitSettingsView.AvailableSettings setting)
		{
			switch (setting)
			{
				case LogitSettingsView.AvailableSettings.StepSize:
				{
					this.numStepValue.Focus();
					return;
				}
				case LogitSettingsView.AvailableSettings.IterationCount:
				{
					this.numMaxIterations.Focus();
					return;
				}
				case LogitSettingsView.AvailableSettings.ConvergenceLimit:
				{
					this.numConvergence.Focus();
					return;
				}
				case LogitSettingsView.AvailableSettings.EstimateNone:
				{
					this.ckEstimateNone.Focus();
					return;
				}
				case LogitSettingsView.AvailableSettings.BestWorstTaskType:
				{
					this.cbBestWorst.Focus();
					return;
				}
				case LogitSettingsView.AvailableSettings.ReportDetails:
				{
					this.cbReportDetail.Focus();
					return;
				}
				default:
				{
					return;
				}
			}
		}

		private void numStepValue_ValueChanged(object sender, EventArgs e)
		{
			if (this.Settings != null)
			{
				this.Settings.StepValue = this.numStepValue.Value;
			}
		}

		private void numMaxIterations_ValueChanged(object sender, EventArgs e)
		{
			if (this.Settings != null)
			{
				// Converts the field's double to the integer setting, passing 0 as the fallback.
				this.Settings.MaxIterations = this.numMaxIterations.Value.ToInt32OrDefault(0);
			}
		}

		private void numConvergence_ValueChanged(object sender, EventArgs e)
		{
			if (this.Settings != null)
			{
				this.Settings.ConvergenceLimit = this.numConvergence.Value;
			}
		}

		private void ckEstimateNone_CheckedChanged(object sender, EventArgs e)
		{
			if (this.Settings != null)
			{
				this.Settings.EstimateNoneIfPresent = this.ckEstimateNone.Checked;
			}
		}

		private void cbBestWorst_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.Settings != null)
			{
				// The cast needs SelectedValue to hold a BestWorstBuildOptions, as set up by
				// CreateHelpers in the constructor.
				this.Settings.BestWorstTaskType = (BestWorstBuildOptions)this.cbBestWorst.SelectedValue;
			}
		}

		private void cbReportDetail_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.Settings != null)
			{
				this.Settings.ReportDetail = (LogitReportDetail)this.cbReportDetail.SelectedValue;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Initialize later replaces the Value, Default, Min and Max set here for the three number
		/// fields.
		/// </summary>
		private void InitializeComponent()
		{
			this.numConvergence = new NumberSetting();
			this.numMaxIterations = new NumberSetting();
			this.numStepValue = new NumberSetting();
			this.ckEstimateNone = new CheckBox();
			this.cbReportDetail = new ComboBox();
			this.lblReportDetail = new Label();
			this.cbBestWorst = new ComboBox();
			this.lblBestWorst = new Label();
			base.SuspendLayout();
			this.numConvergence.AllowDecimal = true;
			this.numConvergence.AllowNegative = false;
			this.numConvergence.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.numConvergence.Default = 0.00001;
			this.numConvergence.ErrorColor = Color.Red;
			this.numConvergence.Location = new System.Drawing.Point(0, 52);
			this.numConvergence.Max = 10;
			this.numConvergence.Min = 0.00001;
			this.numConvergence.Name = "numConvergence";
			this.numConvergence.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Left;
			this.numConvergence.NumberFieldWidth = 75;
			this.numConvergence.OutOfRangeText = "This value must be between {0} and {1}.";
			this.numConvergence.Size = new System.Drawing.Size(341, 20);
			this.numConvergence.TabIndex = 2;
			this.numConvergence.Text = "Convergence limit";
			this.numConvergence.TextAlign = ContentAlignment.MiddleRight;
			this.numConvergence.TextColor = SystemColors.ControlText;
			this.numConvergence.Value = 0.00001;
			this.numMaxIterations.AllowDecimal = false;
			this.numMaxIterations.AllowNegative = false;
			this.numMaxIterations.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.numMaxIterations.Default = 100;
			this.numMaxIterations.ErrorColor = Color.Red;
			this.numMaxIterations.Location = new System.Drawing.Point(0, 26);
			this.numMaxIterations.Max = 1000;
			this.numMaxIterations.Min = 1;
			this.numMaxIterations.Name = "numMaxIterations";
			this.numMaxIterations.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Left;
			this.numMaxIterations.NumberFieldWidth = 75;
			this.numMaxIterations.OutOfRangeText = "This value must be between {0} and {1}.";
			this.numMaxIterations.Size = new System.Drawing.Size(341, 20);
			this.numMaxIterations.TabIndex = 1;
			this.numMaxIterations.Text = "Maximum number of iterations";
			this.numMaxIterations.TextAlign = ContentAlignment.MiddleRight;
			this.numMaxIterations.TextColor = SystemColors.ControlText;
			this.numMaxIterations.Value = 100;
			this.numStepValue.AllowDecimal = true;
			this.numStepValue.AllowNegative = false;
			this.numStepValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.numStepValue.Default = 1;
			this.numStepValue.ErrorColor = Color.Red;
			this.numStepValue.Location = new System.Drawing.Point(0, 0);
			this.numStepValue.Max = 1;
			this.numStepValue.Min = 0;
			this.numStepValue.Name = "numStepValue";
			this.numStepValue.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Left;
			this.numStepValue.NumberFieldWidth = 75;
			this.numStepValue.OutOfRangeText = "This value must be between {0} and {1}.";
			this.numStepValue.Size = new System.Drawing.Size(341, 20);
			this.numStepValue.TabIndex = 0;
			this.numStepValue.Text = "Step size";
			this.numStepValue.TextAlign = ContentAlignment.MiddleRight;
			this.numStepValue.TextColor = SystemColors.ControlText;
			this.numStepValue.Value = 1;
			this.ckEstimateNone.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.ckEstimateNone.AutoSize = true;
			this.ckEstimateNone.CheckAlign = ContentAlignment.MiddleRight;
			this.ckEstimateNone.Location = new System.Drawing.Point(102, 85);
			this.ckEstimateNone.Name = "ckEstimateNone";
			this.ckEstimateNone.Size = new System.Drawing.Size(178, 17);
			this.ckEstimateNone.TabIndex = 3;
			this.ckEstimateNone.Text = "Estimate none option if available";
			this.ckEstimateNone.TextAlign = ContentAlignment.MiddleRight;
			this.ckEstimateNone.UseVisualStyleBackColor = true;
			this.ckEstimateNone.CheckedChanged += new EventHandler(this.ckEstimateNone_CheckedChanged);
			this.cbReportDetail.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.cbReportDetail.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbReportDetail.FormattingEnabled = true;
			this.cbReportDetail.Items.AddRange(new object[] { "Minimal", "Standard", "Full" });
			this.cbReportDetail.Location = new System.Drawing.Point(266, 139);
			this.cbReportDetail.Name = "cbReportDetail";
			this.cbReportDetail.Size = new System.Drawing.Size(134, 21);
			this.cbReportDetail.TabIndex = 7;
			this.cbReportDetail.SelectedIndexChanged += new EventHandler(this.cbReportDetail_SelectedIndexChanged);
			this.lblReportDetail.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblReportDetail.Location = new System.Drawing.Point(0, 137);
			this.lblReportDetail.Name = "lblReportDetail";
			this.lblReportDetail.Size = new System.Drawing.Size(260, 23);
			this.lblReportDetail.TabIndex = 6;
			this.lblReportDetail.Text = "Report details";
			this.lblReportDetail.TextAlign = ContentAlignment.MiddleRight;
			this.cbBestWorst.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.cbBestWorst.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbBestWorst.FormattingEnabled = true;
			this.cbBestWorst.Items.AddRange(new object[] { "Best & worst tasks", "Best tasks only", "Worst tasks only" });
			this.cbBestWorst.Location = new System.Drawing.Point(266, 112);
			this.cbBestWorst.Name = "cbBestWorst";
			this.cbBestWorst.Size = new System.Drawing.Size(134, 21);
			this.cbBestWorst.TabIndex = 5;
			this.cbBestWorst.SelectedIndexChanged += new EventHandler(this.cbBestWorst_SelectedIndexChanged);
			this.lblBestWorst.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblBestWorst.Location = new System.Drawing.Point(0, 110);
			this.lblBestWorst.Name = "lblBestWorst";
			this.lblBestWorst.Size = new System.Drawing.Size(260, 23);
			this.lblBestWorst.TabIndex = 4;
			this.lblBestWorst.Text = "Tasks to include for best/worst data";
			this.lblBestWorst.TextAlign = ContentAlignment.MiddleRight;
			base.AutoScaleMode = AutoScaleMode.Inherit;
			this.AutoScroll = true;
			base.Controls.Add(this.lblBestWorst);
			base.Controls.Add(this.cbBestWorst);
			base.Controls.Add(this.lblReportDetail);
			base.Controls.Add(this.cbReportDetail);
			base.Controls.Add(this.ckEstimateNone);
			base.Controls.Add(this.numStepValue);
			base.Controls.Add(this.numConvergence);
			base.Controls.Add(this.numMaxIterations);
			base.Margin = new Padding(0);
			base.Name = "LogitSettingsView";
			base.Size = new System.Drawing.Size(400, 160);
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		/// <summary>
		/// Each member matches exactly one input control in SetFocus.
		/// </summary>
		public enum AvailableSettings
		{
			StepSize,
			IterationCount,
			ConvergenceLimit,
			EstimateNone,
			BestWorstTaskType,
			ReportDetails
		}
	}
}
