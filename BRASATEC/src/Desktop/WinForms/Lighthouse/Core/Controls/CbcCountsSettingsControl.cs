/*
 * Edits a counts report settings object in place. Initialize keeps the object, loads its levels of
 * analysis, precision and best/worst type into the controls, and only then attaches the change
 * handlers, so loading writes nothing back. After that each handler writes its one value straight
 * into the same object, so the caller sees edits with no save step. Initialize must run before the
 * user edits anything, because every handler uses the stored object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Models;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
	/// <summary>
	/// Edits levels of analysis, output precision and best/worst task type. Each change is written
	/// straight into the settings object given to Initialize.
	/// </summary>
	public class CbcCountsSettingsControl : UserControl
	{
		/// <summary>
		/// The caller's settings object, set by Initialize and changed directly by every handler.
		/// </summary>
		private CCbcCountsReportSettings m_oSettings;

		private System.ComponentModel.IContainer components;
		private NumericUpDown nudPrecision;
		private Label lblCountsPrecision;
		private Label lblBestWorst;
		private ComboBox cboBestWorst;
		private GroupPanel groupLevelOfAnalysis;
		private CheckBox chkCountsThreeWay;
		private CheckBox chkCountsTwoWay;
		private CheckBox chkCountsMainEffects;
		private GroupPanel groupDataCoding;

		[DefaultValue(false)]
		public bool LevelOfAnalysisCollapsed
		{
			get { return this.groupLevelOfAnalysis.Closed; }
			set { this.groupLevelOfAnalysis.Closed = value; }
		}

		[DefaultValue(false)]
		public bool DataCodingCollapsed
		{
			get { return this.groupDataCoding.Closed; }
			set { this.groupDataCoding.Closed = value; }
		}

		[DefaultValue(false)]
		public bool BestWorstEnabled
		{
			get { return this.lblBestWorst.Enabled; }
			// The label and combo share one enabled state, but the getter reads only the label.
			set { this.lblBestWorst.Enabled = this.cboBestWorst.Enabled = value; }
		}

		public CbcCountsSettingsControl()
		{
			InitializeComponent();
		}

		public void Initialize(CCbcCountsReportSettings oSettings)
		{
			this.m_oSettings = oSettings;

			// Each box is ticked if its level (1 main effects, 2 two-way, 3 three-way) is in
			// LevelsOfAnalysis. The handlers are attached afterwards, so setting these doesn't
			// change the list.
			this.chkCountsMainEffects.Checked = (oSettings.LevelsOfAnalysis.IndexOf(v => v == 1) != -1);
			this.chkCountsTwoWay.Checked = (oSettings.LevelsOfAnalysis.IndexOf(v => v == 2) != -1);
			this.chkCountsThreeWay.Checked = (oSettings.LevelsOfAnalysis.IndexOf(v => v == 3) != -1);

			this.chkCountsMainEffects.CheckedChanged += this.LevelAnalysis_CheckChanged;
			this.chkCountsTwoWay.CheckedChanged += this.LevelAnalysis_CheckChanged;
			this.chkCountsThreeWay.CheckedChanged += this.LevelAnalysis_CheckChanged;

			// NumericUpDown rejects values outside its Minimum (default 0) and Maximum (16), so a
			// stored precision outside 0 to 16 makes this assignment throw.
			this.nudPrecision.Value = oSettings.Precision;
			// Finds the combo item whose text matches the enum description; if none matches,
			// IndexOf gives -1 and nothing is selected.
			this.cboBestWorst.SelectedIndex = this.cboBestWorst.Items.IndexOf(oSettings.BestWorstTaskType.ToDescription());

			// Attached after Value and SelectedIndex are set above, so loading them doesn't fire a
			// write-back.
			this.nudPrecision.ValueChanged += this.nudPrecision_ValueChanged;
			this.cboBestWorst.SelectedIndexChanged += this.cboBestWorst_SelectedIndexChanged;
		}

		private void cboBestWorst_SelectedIndexChanged(object sender, EventArgs eventArgs)
		{
			// Item order must match the order of the item texts: best and worst, best only, worst
			// only.
			switch (this.cboBestWorst.SelectedIndex)
			{
				// Any other index, such as -1 when nothing is selected, leaves BestWorstTaskType
				// unchanged.
				case 0:
					this.m_oSettings.BestWorstTaskType = CbcBestWorstBuildOptions.BestAndWorst;
					break;
				case 1:
					this.m_oSettings.BestWorstTaskType = CbcBestWorstBuildOptions.BestOnly;
					break;
				case 2:
					this.m_oSettings.BestWorstTaskType = CbcBestWorstBuildOptions.WorstOnly;
					break;
			}
		}

		private void nudPrecision_ValueChanged(object sender, EventArgs eventArgs)
		{
			// Runs on every spin or edit, so the setting always holds the latest shown value.
			m_oSettings.Precision = (int)nudPrecision.Value;
		}

		private void LevelAnalysis_CheckChanged(object sender, EventArgs e)
		{
			// The cast holds because this handler is attached only to the three level checkboxes.
			CheckBox oCheckBox = (CheckBox)sender;
			// The level number comes from the checkbox Tag, set to 1, 2 or 3 in the designer code.
			int lValue = (int)oCheckBox.Tag;
			if (oCheckBox.Checked)
			{
				// Appends to the end, so the list follows the order the boxes were ticked; ticking
				// three-way then main effects gives 3, 1.
				this.m_oSettings.LevelsOfAnalysis.Add(lValue);
			}
			else
			{
				// Only the first matching entry is removed.
				int lIndex = m_oSettings.LevelsOfAnalysis.IndexOf(v => v == lValue);
				if (lIndex != -1) this.m_oSettings.LevelsOfAnalysis.RemoveAt(lIndex);
			}
		}

		private void groupLevelOfAnalysis_SizeChanged(object sender, EventArgs e)
		{
			// Keeps the data coding group 5 pixels under the level group as it grows or collapses.
			groupDataCoding.Width = this.groupLevelOfAnalysis.Width;
			groupDataCoding.Top = this.groupLevelOfAnalysis.Bottom + 5;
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
		/// Builds two stacked groups: level checkboxes with Tags 1 to 3, then precision (0 to 16)
		/// and the three best/worst items whose order the combo handler's switch relies on.
		/// </summary>
		private void InitializeComponent()
		{
			this.nudPrecision = new NumericUpDown();
			this.lblCountsPrecision = new Label();
			this.lblBestWorst = new Label();
			this.cboBestWorst = new ComboBox();
			this.groupLevelOfAnalysis = new GroupPanel();
			this.chkCountsThreeWay = new CheckBox();
			this.chkCountsTwoWay = new CheckBox();
			this.chkCountsMainEffects = new CheckBox();
			this.groupDataCoding = new GroupPanel();
			((ISupportInitialize)(this.nudPrecision)).BeginInit();
			this.groupLevelOfAnalysis.SuspendLayout();
			this.groupDataCoding.SuspendLayout();
			this.SuspendLayout();
			// 
			// nudPrecision
			// 
			this.nudPrecision.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.nudPrecision.Location = new Point(295, 29);
			this.nudPrecision.Maximum = new decimal(new int[] { 16, 0, 0, 0 });
			this.nudPrecision.Name = "nudPrecision";
			this.nudPrecision.Size = new Size(180, 20);
			this.nudPrecision.TabIndex = 16;
			// 
			// lblCountsPrecision
			// 
			this.lblCountsPrecision.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lblCountsPrecision.Location = new Point(7, 27);
			this.lblCountsPrecision.Name = "lblCountsPrecision";
			this.lblCountsPrecision.Size = new Size(282, 23);
			this.lblCountsPrecision.TabIndex = 15;
			this.lblCountsPrecision.Text = "Output Precision";
			this.lblCountsPrecision.TextAlign = ContentAlignment.MiddleRight;
			// 
			// lblBestWorst
			// 
			this.lblBestWorst.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lblBestWorst.Location = new Point(7, 56);
			this.lblBestWorst.Name = "lblBestWorst";
			this.lblBestWorst.Size = new Size(282, 23);
			this.lblBestWorst.TabIndex = 13;
			this.lblBestWorst.Text = "Tasks to include for best/worst data";
			this.lblBestWorst.TextAlign = ContentAlignment.MiddleRight;
			// 
			// cboBestWorst
			// 
			this.cboBestWorst.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.cboBestWorst.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboBestWorst.FormattingEnabled = true;
			this.cboBestWorst.Items.AddRange(new object[] {
				"Best & worst tasks",
				"Best tasks only",
				"Worst tasks only"});
			this.cboBestWorst.Location = new Point(295, 57);
			this.cboBestWorst.Name = "cboBestWorst";
			this.cboBestWorst.Size = new Size(180, 21);
			this.cboBestWorst.TabIndex = 14;
			// 
			// groupLevelOfAnalysis
			// 
			this.groupLevelOfAnalysis.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.groupLevelOfAnalysis.BackColor = SystemColors.Control;
			this.groupLevelOfAnalysis.Controls.Add(this.chkCountsThreeWay);
			this.groupLevelOfAnalysis.Controls.Add(this.chkCountsTwoWay);
			this.groupLevelOfAnalysis.Controls.Add(this.chkCountsMainEffects);
			this.groupLevelOfAnalysis.Location = new Point(3, 0);
			this.groupLevelOfAnalysis.Name = "groupLevelOfAnalysis";
			this.groupLevelOfAnalysis.Size = new Size(494, 105);
			this.groupLevelOfAnalysis.TabIndex = 12;
			this.groupLevelOfAnalysis.TabStop = false;
			this.groupLevelOfAnalysis.Text = "Level of Analysis";
			this.groupLevelOfAnalysis.SizeChanged += new EventHandler(this.groupLevelOfAnalysis_SizeChanged);
			// 
			// chkCountsThreeWay
			// 
			this.chkCountsThreeWay.AutoSize = true;
			this.chkCountsThreeWay.Location = new Point(22, 80);
			this.chkCountsThreeWay.Name = "chkCountsThreeWay";
			this.chkCountsThreeWay.Size = new Size(115, 17);
			this.chkCountsThreeWay.TabIndex = 2;
			this.chkCountsThreeWay.Tag = 3;
			this.chkCountsThreeWay.Text = "3-Way Interactions";
			this.chkCountsThreeWay.UseVisualStyleBackColor = true;
			// 
			// chkCountsTwoWay
			// 
			this.chkCountsTwoWay.AutoSize = true;
			this.chkCountsTwoWay.Location = new Point(22, 53);
			this.chkCountsTwoWay.Name = "chkCountsTwoWay";
			this.chkCountsTwoWay.Size = new Size(115, 17);
			this.chkCountsTwoWay.TabIndex = 1;
			this.chkCountsTwoWay.Tag = 2;
			this.chkCountsTwoWay.Text = "2-Way Interactions";
			this.chkCountsTwoWay.UseVisualStyleBackColor = true;
			// 
			// chkCountsMainEffects
			// 
			this.chkCountsMainEffects.AutoSize = true;
			this.chkCountsMainEffects.Location = new Point(22, 26);
			this.chkCountsMainEffects.Name = "chkCountsMainEffects";
			this.chkCountsMainEffects.Size = new Size(85, 17);
			this.chkCountsMainEffects.TabIndex = 0;
			this.chkCountsMainEffects.Tag = 1;
			this.chkCountsMainEffects.Text = "Main Effects";
			this.chkCountsMainEffects.UseVisualStyleBackColor = true;
			// 
			// groupDataCoding
			// 
			this.groupDataCoding.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.groupDataCoding.BackColor = SystemColors.Control;
			this.groupDataCoding.Controls.Add(this.cboBestWorst);
			this.groupDataCoding.Controls.Add(this.nudPrecision);
			this.groupDataCoding.Controls.Add(this.lblBestWorst);
			this.groupDataCoding.Controls.Add(this.lblCountsPrecision);
			this.groupDataCoding.Location = new Point(3, 110);
			this.groupDataCoding.Name = "groupDataCoding";
			this.groupDataCoding.Size = new Size(494, 83);
			this.groupDataCoding.TabIndex = 17;
			this.groupDataCoding.TabStop = false;
			this.groupDataCoding.Text = "Data Coding";
			// 
			// CbcCountsSettingsControl
			// 
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.Controls.Add(this.groupDataCoding);
			this.Controls.Add(this.groupLevelOfAnalysis);
			this.Name = "CbcCountsSettingsControl";
			this.Size = new Size(500, 195);
			((ISupportInitialize)(this.nudPrecision)).EndInit();
			this.groupLevelOfAnalysis.ResumeLayout(false);
			this.groupLevelOfAnalysis.PerformLayout();
			this.groupDataCoding.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
