/*
 * A WinForms user control that edits a CLClassSettings object in place, in two collapsible groups.
 * Initialize copies each setting into its control, and for the two number fields also the default,
 * min and max, then subscribes their ValueChanged handlers. From then on every control handler
 * writes its new state straight back into the same settings object. The checkbox and combo
 * handlers are wired in InitializeComponent, so they are already live while Initialize sets
 * values. The SizeChanged handlers center each inner panel and keep the second group below the
 * first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Models;

namespace BRASATEC.ZaldeVia.Controls
{
	public class LatentClassAdvancedSettings : UserControl
	{
		#region Member Variables

		/// <summary>
		/// The settings object the handlers write into; it stays null until Initialize runs.
		/// </summary>
		private BRASATEC.ZaldeVia.Models.CLClassSettings m_oSettings;

		#endregion

		#region UI Controls

		private System.ComponentModel.IContainer components = null;
		private BRASATEC.Forms.Controls.GroupPanel groupData;
		private System.Windows.Forms.Panel panelBuild;
		private System.Windows.Forms.Label lblBestWorst;
		private System.Windows.Forms.ComboBox cboBestWorst;
		private BRASATEC.Forms.Controls.NumberSetting ctlTaskWeight;
		private System.Windows.Forms.CheckBox chkEstimateNone;
		private BRASATEC.Forms.Controls.GroupPanel groupOther;
		private System.Windows.Forms.Panel panelOther;
		private System.Windows.Forms.CheckBox chkTabulateSolutions;
		private System.Windows.Forms.CheckBox chkDisplayRescaledUtils;
		private System.Windows.Forms.CheckBox chkReportStandardErrors;
		private BRASATEC.Forms.Controls.NumberSetting ctlRandomSeed;

		#endregion

		#region Properties

		[DefaultValue(false)]
		public bool DataSettingsCollapsed
		{
			get { return groupData.Closed; }
			set { groupData.Closed = value; }
		}

		[DefaultValue(false)]
		public bool OtherSettingsCollapsed
		{
			get { return groupOther.Closed; }
			set { groupOther.Closed = value; }
		}

		[DefaultValue(true)]
		public bool BestWorstEnabled
		{
			get { return lblBestWorst.Enabled; }
			set
			{
				lblBestWorst.Enabled = value;
				cboBestWorst.Enabled = value;
			}
		}

		[DefaultValue(true)]
		public bool TaskWeightEnabled
		{
			get { return ctlTaskWeight.Enabled; }
			set { ctlTaskWeight.Enabled = value; }
		}

		/// <summary>
		/// Added into the centering sums so panels shift right by the scrollbar's width only when
		/// it is showing.
		/// </summary>
		private int ScrollBarWidth
		{
			get { return VerticalScroll.Visible ? SystemInformation.VerticalScrollBarWidth : 0; }
		}

		#endregion

		public LatentClassAdvancedSettings() : base()
		{
			InitializeComponent();
		}

		public void Initialize(CLClassSettings oSettings)
		{
			// This must come before any control is set, because the checkbox and combo handlers
			// fire on those assignments and write to m_oSettings.
			m_oSettings = oSettings;

			// Initialize controls
			ctlTaskWeight.Value = oSettings.TaskWeight;
			ctlTaskWeight.Default = oSettings.TaskWeight.Default;
			ctlTaskWeight.Min = oSettings.TaskWeight.Min;
			ctlTaskWeight.Max = oSettings.TaskWeight.Max;
			// Subscribed only after Value, Default, Min and Max are set, so those assignments do
			// not pass through this handler.
			ctlTaskWeight.ValueChanged += ctlTaskWeight_ValueChanged;

			chkEstimateNone.Checked = oSettings.EstimateNone;

			// The item is found by the enum's description text; if no item matches, IndexOf gives
			// -1, nothing is selected and the handler's switch leaves the setting unchanged.
			cboBestWorst.SelectedIndex = cboBestWorst.Items.IndexOf(oSettings.BestWorstTaskType.ToDescription());

			chkReportStandardErrors.Checked = oSettings.ReportStandardErrors;
			chkTabulateSolutions.Checked = oSettings.TabulateSolutions;
			chkDisplayRescaledUtils.Checked = oSettings.DisplayRescaledUtils;

			ctlRandomSeed.Value = oSettings.RandomSeed;
			ctlRandomSeed.Default = oSettings.RandomSeed.Default;
			ctlRandomSeed.Min = oSettings.RandomSeed.Min;
			ctlRandomSeed.Max = oSettings.RandomSeed.Max;
			ctlRandomSeed.ValueChanged += ctlRandomSeed_ValueChanged;
		}

		// Auto-center the panel when the data coding group is resized

		private void groupData_SizeChanged(object sender, EventArgs e)
		{
			// With the group and panel both 500 wide and no scrollbar, Left is (500-500+0)/2 = 0;
			// widening the group to 600 gives 50. Max keeps the panel from going negative when the
			// group is narrower.
			panelBuild.Left = Math.Max((groupData.Width - panelBuild.Width + ScrollBarWidth) / 2, 0);
			// Keeps a 5-pixel gap, matching the designer layout where the first group ends at 125
			// and the second starts at 130.
			groupOther.Top = groupData.Bottom + 5;
		}

		private void ctlTaskWeight_ValueChanged(object sender, EventArgs e)
		{
			m_oSettings.TaskWeight.Value = Convert.ToDouble(ctlTaskWeight.Value);
		}

		private void chkEstimateNone_CheckedChanged(object sender, EventArgs e)
		{
			m_oSettings.EstimateNone.Value = chkEstimateNone.Checked;
		}

		private void cboBestWorst_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Indexes follow the Items order set in InitializeComponent: 0 best and worst, 1 best
			// only, 2 worst only.
			switch (cboBestWorst.SelectedIndex)
			{
				case 0:
					m_oSettings.BestWorstTaskType = BRASATEC.Analysis.CBC.BestWorstBuildOptions.BestAndWorst;
					break;
				case 1:
					m_oSettings.BestWorstTaskType = BRASATEC.Analysis.CBC.BestWorstBuildOptions.BestOnly;
					break;
				case 2:
					m_oSettings.BestWorstTaskType = BRASATEC.Analysis.CBC.BestWorstBuildOptions.WorstOnly;
					break;
			}
		}

		// Auto-center the panel when the other settings group is resized

		private void groupOther_SizeChanged(object sender, EventArgs e)
		{
			panelOther.Left = Math.Max((groupOther.Width - panelOther.Width + ScrollBarWidth) / 2, 0);
		}

		private void chkReportStandardErrors_CheckedChanged(object sender, EventArgs e)
		{
			m_oSettings.ReportStandardErrors.Value = chkReportStandardErrors.Checked;
		}

		private void chkDisplayRescaledUtils_CheckedChanged(object sender, EventArgs e)
		{
			m_oSettings.DisplayRescaledUtils.Value = chkDisplayRescaledUtils.Checked;
		}

		private void chkTabulateSolutions_CheckedChanged(object sender, EventArgs e)
		{
			m_oSettings.TabulateSolutions.Value = chkTabulateSolutions.Checked;
		}

		private void ctlRandomSeed_ValueChanged(object sender, EventArgs e)
		{
			// The control holds a double; Convert.ToInt32 rounds it to the nearest integer rather
			// than truncating.
			m_oSettings.RandomSeed.Value = Convert.ToInt32(ctlRandomSeed.Value);
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components!=null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.groupData = new BRASATEC.Forms.Controls.GroupPanel();
			this.panelBuild = new System.Windows.Forms.Panel();
			this.lblBestWorst = new System.Windows.Forms.Label();
			this.cboBestWorst = new System.Windows.Forms.ComboBox();
			this.ctlTaskWeight = new BRASATEC.Forms.Controls.NumberSetting();
			this.chkEstimateNone = new System.Windows.Forms.CheckBox();
			this.groupOther = new BRASATEC.Forms.Controls.GroupPanel();
			this.panelOther = new System.Windows.Forms.Panel();
			this.chkTabulateSolutions = new System.Windows.Forms.CheckBox();
			this.chkDisplayRescaledUtils = new System.Windows.Forms.CheckBox();
			this.chkReportStandardErrors = new System.Windows.Forms.CheckBox();
			this.ctlRandomSeed = new BRASATEC.Forms.Controls.NumberSetting();
			this.groupData.SuspendLayout();
			this.panelBuild.SuspendLayout();
			this.groupOther.SuspendLayout();
			this.panelOther.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupData
			// 
			this.groupData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.groupData.BackColor = System.Drawing.SystemColors.Control;
			this.groupData.Controls.Add(this.panelBuild);
			this.groupData.EndColor = System.Drawing.SystemColors.ControlLightLight;
			this.groupData.Location = new System.Drawing.Point(0, 0);
			this.groupData.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.groupData.Name = "groupData";
			this.groupData.Size = new System.Drawing.Size(500, 125);
			this.groupData.StartColor = System.Drawing.SystemColors.Control;
			this.groupData.TabIndex = 0;
			this.groupData.TabStop = false;
			this.groupData.Text = "Data Coding";
			this.groupData.SizeChanged += new System.EventHandler(this.groupData_SizeChanged);
			// 
			// panelBuild
			// 
			this.panelBuild.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
			this.panelBuild.Controls.Add(this.lblBestWorst);
			this.panelBuild.Controls.Add(this.cboBestWorst);
			this.panelBuild.Controls.Add(this.ctlTaskWeight);
			this.panelBuild.Controls.Add(this.chkEstimateNone);
			this.panelBuild.Location = new System.Drawing.Point(0, 20);
			this.panelBuild.Margin = new System.Windows.Forms.Padding(0);
			this.panelBuild.Name = "panelBuild";
			this.panelBuild.Padding = new System.Windows.Forms.Padding(3);
			this.panelBuild.Size = new System.Drawing.Size(500, 105);
			this.panelBuild.TabIndex = 0;
			// 
			// lblBestWorst
			// 
			this.lblBestWorst.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblBestWorst.Location = new System.Drawing.Point(6, 59);
			this.lblBestWorst.Name = "lblBestWorst";
			this.lblBestWorst.Size = new System.Drawing.Size(299, 23);
			this.lblBestWorst.TabIndex = 2;
			this.lblBestWorst.Text = "Tasks to include for best/worst data";
			this.lblBestWorst.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboBestWorst
			// 
			this.cboBestWorst.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cboBestWorst.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboBestWorst.FormattingEnabled = true;
			this.cboBestWorst.Items.AddRange(new object[] {
            "Best & worst tasks",
            "Best tasks only",
            "Worst tasks only"});
			this.cboBestWorst.Location = new System.Drawing.Point(311, 61);
			this.cboBestWorst.Name = "cboBestWorst";
			this.cboBestWorst.Size = new System.Drawing.Size(165, 21);
			this.cboBestWorst.TabIndex = 3;
			this.cboBestWorst.SelectedIndexChanged += new System.EventHandler(this.cboBestWorst_SelectedIndexChanged);
			// 
			// ctlTaskWeight
			// 
			this.ctlTaskWeight.AllowDecimal = true;
			this.ctlTaskWeight.AllowNegative = false;
			this.ctlTaskWeight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.ctlTaskWeight.Default = 0D;
			this.ctlTaskWeight.ErrorColor = System.Drawing.Color.Red;
			this.ctlTaskWeight.Location = new System.Drawing.Point(6, 6);
			this.ctlTaskWeight.Max = 0D;
			this.ctlTaskWeight.Min = 0D;
			this.ctlTaskWeight.Name = "ctlTaskWeight";
			this.ctlTaskWeight.NumberFieldAlign = BRASATEC.Forms.Controls.NumberSetting.NumberFieldAlignment.Right;
			this.ctlTaskWeight.NumberFieldWidth = 75;
			this.ctlTaskWeight.OutOfRangeText = "This value must be between {0} and {1}.";
			this.ctlTaskWeight.Size = new System.Drawing.Size(379, 20);
			this.ctlTaskWeight.TabIndex = 0;
			this.ctlTaskWeight.Text = "Total task weight for constant sum data";
			this.ctlTaskWeight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.ctlTaskWeight.TextColor = System.Drawing.SystemColors.ControlText;
			this.ctlTaskWeight.Value = 0D;
			// 
			// chkEstimateNone
			// 
			this.chkEstimateNone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.chkEstimateNone.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkEstimateNone.Location = new System.Drawing.Point(6, 35);
			this.chkEstimateNone.Name = "chkEstimateNone";
			this.chkEstimateNone.Size = new System.Drawing.Size(319, 20);
			this.chkEstimateNone.TabIndex = 1;
			this.chkEstimateNone.Text = "Include \'none\' parameter if available";
			this.chkEstimateNone.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkEstimateNone.CheckedChanged += new System.EventHandler(this.chkEstimateNone_CheckedChanged);
			// 
			// groupOther
			// 
			this.groupOther.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupOther.BackColor = System.Drawing.SystemColors.Control;
			this.groupOther.Controls.Add(this.panelOther);
			this.groupOther.EndColor = System.Drawing.SystemColors.ControlLightLight;
			this.groupOther.Location = new System.Drawing.Point(0, 130);
			this.groupOther.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.groupOther.Name = "groupOther";
			this.groupOther.Size = new System.Drawing.Size(500, 140);
			this.groupOther.StartColor = System.Drawing.SystemColors.Control;
			this.groupOther.TabIndex = 1;
			this.groupOther.TabStop = false;
			this.groupOther.Text = "Miscellaneous";
			this.groupOther.SizeChanged += new System.EventHandler(this.groupOther_SizeChanged);
			// 
			// panelOther
			// 
			this.panelOther.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
			this.panelOther.Controls.Add(this.chkTabulateSolutions);
			this.panelOther.Controls.Add(this.chkDisplayRescaledUtils);
			this.panelOther.Controls.Add(this.chkReportStandardErrors);
			this.panelOther.Controls.Add(this.ctlRandomSeed);
			this.panelOther.Location = new System.Drawing.Point(0, 20);
			this.panelOther.Margin = new System.Windows.Forms.Padding(0);
			this.panelOther.Name = "panelOther";
			this.panelOther.Padding = new System.Windows.Forms.Padding(3);
			this.panelOther.Size = new System.Drawing.Size(500, 120);
			this.panelOther.TabIndex = 0;
			// 
			// chkTabulateSolutions
			// 
			this.chkTabulateSolutions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.chkTabulateSolutions.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkTabulateSolutions.Location = new System.Drawing.Point(6, 58);
			this.chkTabulateSolutions.Name = "chkTabulateSolutions";
			this.chkTabulateSolutions.Size = new System.Drawing.Size(319, 20);
			this.chkTabulateSolutions.TabIndex = 2;
			this.chkTabulateSolutions.Text = "Tabulate all pairs of solutions";
			this.chkTabulateSolutions.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkTabulateSolutions.CheckedChanged += new System.EventHandler(this.chkTabulateSolutions_CheckedChanged);
			// 
			// chkDisplayRescaledUtils
			// 
			this.chkDisplayRescaledUtils.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.chkDisplayRescaledUtils.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkDisplayRescaledUtils.Location = new System.Drawing.Point(6, 32);
			this.chkDisplayRescaledUtils.Name = "chkDisplayRescaledUtils";
			this.chkDisplayRescaledUtils.Size = new System.Drawing.Size(319, 20);
			this.chkDisplayRescaledUtils.TabIndex = 1;
			this.chkDisplayRescaledUtils.Text = "Display rescaled utilities and attribute importances";
			this.chkDisplayRescaledUtils.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkDisplayRescaledUtils.CheckedChanged += new System.EventHandler(this.chkDisplayRescaledUtils_CheckedChanged);
			// 
			// chkReportStandardErrors
			// 
			this.chkReportStandardErrors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.chkReportStandardErrors.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkReportStandardErrors.Location = new System.Drawing.Point(6, 6);
			this.chkReportStandardErrors.Name = "chkReportStandardErrors";
			this.chkReportStandardErrors.Size = new System.Drawing.Size(319, 20);
			this.chkReportStandardErrors.TabIndex = 0;
			this.chkReportStandardErrors.Text = "Report standard errors";
			this.chkReportStandardErrors.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkReportStandardErrors.CheckedChanged += new System.EventHandler(this.chkReportStandardErrors_CheckedChanged);
			// 
			// ctlRandomSeed
			// 
			this.ctlRandomSeed.AllowDecimal = false;
			this.ctlRandomSeed.AllowNegative = false;
			this.ctlRandomSeed.Default = 0D;
			this.ctlRandomSeed.ErrorColor = System.Drawing.Color.Red;
			this.ctlRandomSeed.Location = new System.Drawing.Point(6, 84);
			this.ctlRandomSeed.Max = 0D;
			this.ctlRandomSeed.Min = 0D;
			this.ctlRandomSeed.Name = "ctlRandomSeed";
			this.ctlRandomSeed.NumberFieldAlign = BRASATEC.Forms.Controls.NumberSetting.NumberFieldAlignment.Right;
			this.ctlRandomSeed.NumberFieldWidth = 75;
			this.ctlRandomSeed.OutOfRangeText = "This value must be between {0} and {1}.";
			this.ctlRandomSeed.Size = new System.Drawing.Size(379, 20);
			this.ctlRandomSeed.TabIndex = 3;
			this.ctlRandomSeed.Text = "Starting seed (0 = use random)";
			this.ctlRandomSeed.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.ctlRandomSeed.TextColor = System.Drawing.SystemColors.ControlText;
			this.ctlRandomSeed.Value = 0D;
			// 
			// LatentClassAdvancedSettings
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.groupData);
			this.Controls.Add(this.groupOther);
			this.Name = "LatentClassAdvancedSettings";
			this.Size = new System.Drawing.Size(500, 270);
			this.groupData.ResumeLayout(false);
			this.panelBuild.ResumeLayout(false);
			this.groupOther.ResumeLayout(false);
			this.panelOther.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
