/*
 * Binds a CbcCountsSettings object to three level checkboxes, a precision spinner and a best/worst
 * combo box, and writes each user change straight back into that object. Initialize stores the
 * settings reference, loads the control states from it, and only then subscribes the change
 * handlers. The checkboxes map to levels 1 to 3 through their Tag values, and the combo's item
 * order maps to the three build options. A SizeChanged handler keeps the data coding group sized
 * and placed under the level group.
 */
using System;
using System.Drawing;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Extensions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class CbcCountsSettingsView : UserControl
    {
 
        /// <summary>
        /// Set by Initialize; every change handler writes to this reference.
        /// </summary>
        CbcCountsSettings m_oSettings;

        private System.ComponentModel.IContainer components;
        private NumericUpDown nudPrecision;
        private Label lblCountsPrecision;
        private Label lblBestWorst;
        private ComboBox cboBestWorst;
        private BRASATEC.Desktop.WinForms.Core.GroupPanel groupLevelOfAnalysis;
        private CheckBox chkCountsThreeWay;
        private CheckBox chkCountsTwoWay;
        private CheckBox chkCountsMainEffects;
        private BRASATEC.Desktop.WinForms.Core.GroupPanel groupDataCoding;

        public CbcCountsSettingsView()
        {
            InitializeComponent();
        }

        [System.ComponentModel.DefaultValue(false)]
		public bool LevelOfAnalysisCollapsed
		{
			get {   return groupLevelOfAnalysis.Closed;
			}
			set {   groupLevelOfAnalysis.Closed = value;
			}
		}

        [System.ComponentModel.DefaultValue(false)]
		public bool DataCodingCollapsed
		{
			get {   return groupDataCoding.Closed;
			}
			set {   groupDataCoding.Closed = value;
			}
		}

        [System.ComponentModel.DefaultValue(false)]
		public bool BestWorstEnabled
		{
			// The getter reports only the label's state, while the setter changes the label and
			// the combo together so the two stay in step.
			get {   return lblBestWorst.Enabled;
			}
			set {   
                lblBestWorst.Enabled = value;
                cboBestWorst.Enabled = value;
			}
		}

        /// <summary>
        /// Must run before the user edits anything, since each change handler dereferences
        /// m_oSettings.
        /// </summary>
        public void Initialize(CbcCountsSettings oSettings)
        {
            m_oSettings = oSettings;

            // A box is checked when its level appears anywhere in LevelsOfAnalysis; for example,
            // {1, 3} checks Main Effects and 3-Way only.
            chkCountsMainEffects.Checked = oSettings.LevelsOfAnalysis.IndexOf(level => level == 1) != -1;
            chkCountsTwoWay.Checked = oSettings.LevelsOfAnalysis.IndexOf(level => level == 2) != -1;
            chkCountsThreeWay.Checked = oSettings.LevelsOfAnalysis.IndexOf(level => level == 3) != -1;
            // Handlers are attached after the initial state is set, so loading does not write back
            // to the settings.
            chkCountsMainEffects.CheckedChanged += LevelAnalysis_CheckChanged;
            chkCountsTwoWay.CheckedChanged += LevelAnalysis_CheckChanged;
            chkCountsThreeWay.CheckedChanged += LevelAnalysis_CheckChanged;

            // The control's maximum is 16, so a stored precision above that, or below zero, throws
            // here.
            nudPrecision.Value = (decimal)oSettings.Precision;

            // If the description text matches no item, IndexOf gives -1 and the combo is left with
            // no selection.
            cboBestWorst.SelectedIndex = cboBestWorst.Items.IndexOf(oSettings.BestWorstTaskType.ToDescription());

            nudPrecision.ValueChanged            += nudPrecision_ValueChanged;
            cboBestWorst.SelectedIndexChanged    += cboBestWorst_SelectedIndexChanged;
        }

        void cboBestWorst_SelectedIndexChanged(object sender, EventArgs eventArgs)
        {
			// The cases must match the item order set in InitializeComponent; any other index
			// leaves the setting unchanged.
			switch (cboBestWorst.SelectedIndex)
			{
				case 0: m_oSettings.BestWorstTaskType = CbcBestWorstBuildOptions.BestAndWorst;
					break;
				case 1: m_oSettings.BestWorstTaskType = CbcBestWorstBuildOptions.BestOnly;
					break;
				case 2: m_oSettings.BestWorstTaskType = CbcBestWorstBuildOptions.WorstOnly;
					break;
			}
        }
        
        void nudPrecision_ValueChanged(object sender, EventArgs eventArgs)
        {
			// Casting the decimal to int drops any fractional part.
			m_oSettings.Precision = (int)nudPrecision.Value;
        }

        void LevelAnalysis_CheckChanged(object sender, EventArgs e)
        {
            // The cast holds because this handler is attached only to the three level checkboxes.
            CheckBox cb = (CheckBox)sender;
            // Each checkbox's Tag holds its level (1, 2 or 3) as a boxed int.
            int nLevel = (int)cb.Tag;
            // Add does not check for an existing entry, so a level already in the list can be
            // added again.
            if (cb.Checked)
			    m_oSettings.LevelsOfAnalysis.Add(nLevel);
            else
                m_oSettings.LevelsOfAnalysis.Remove(nLevel);
        }

        /// <summary>
        /// Keeps the coding group 5 pixels below the level group as it resizes or collapses.
        /// </summary>
        private void groupLevelOfAnalysis_SizeChanged(object sender, EventArgs e)
        {
            groupDataCoding.Width = groupLevelOfAnalysis.Width;
            // Example: the level group sits at Top 0 with height 105, so its Bottom is 105 and the
            // coding group moves to Top 110, which matches its designer location.
            groupDataCoding.Top = groupLevelOfAnalysis.Bottom + 5;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            nudPrecision = new NumericUpDown();
            lblCountsPrecision = new Label();
            lblBestWorst = new Label();
            cboBestWorst = new ComboBox();
            groupLevelOfAnalysis = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            chkCountsThreeWay = new CheckBox();
            chkCountsTwoWay = new CheckBox();
            chkCountsMainEffects = new CheckBox();
            groupDataCoding = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            ((System.ComponentModel.ISupportInitialize)nudPrecision).BeginInit();
            groupLevelOfAnalysis.SuspendLayout();
            groupDataCoding.SuspendLayout();
            SuspendLayout();

            // nudPrecision
            nudPrecision.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            nudPrecision.Location = new Point(295, 29);
            nudPrecision.Maximum = new decimal(new int[] { 16, 0, 0, 0 });
            nudPrecision.Name = "nudPrecision";
            nudPrecision.Size = new Size(180, 20);
            nudPrecision.TabIndex = 16;

            // lblCountsPrecision
            lblCountsPrecision.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblCountsPrecision.Location = new Point(7, 27);
            lblCountsPrecision.Name = "lblCountsPrecision";
            lblCountsPrecision.Size = new Size(282, 23);
            lblCountsPrecision.TabIndex = 15;
            lblCountsPrecision.Text = "Output Precision";
            lblCountsPrecision.TextAlign = ContentAlignment.MiddleRight;

            // lblBestWorst
            lblBestWorst.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblBestWorst.Location = new Point(7, 56);
            lblBestWorst.Name = "lblBestWorst";
            lblBestWorst.Size = new Size(282, 23);
            lblBestWorst.TabIndex = 13;
            lblBestWorst.Text = "Tasks to include for best/worst data";
            lblBestWorst.TextAlign = ContentAlignment.MiddleRight;

            // cboBestWorst
            cboBestWorst.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cboBestWorst.DropDownStyle = ComboBoxStyle.DropDownList;
            cboBestWorst.FormattingEnabled = true;
            cboBestWorst.Items.AddRange(new object[] { "Best & worst tasks", "Best tasks only", "Worst tasks only" });
            cboBestWorst.Location = new Point(295, 57);
            cboBestWorst.Name = "cboBestWorst";
            cboBestWorst.Size = new Size(180, 21);
            cboBestWorst.TabIndex = 14;

            // groupLevelOfAnalysis
            groupLevelOfAnalysis.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupLevelOfAnalysis.BackColor = SystemColors.Control;
            groupLevelOfAnalysis.Controls.Add(chkCountsThreeWay);
            groupLevelOfAnalysis.Controls.Add(chkCountsTwoWay);
            groupLevelOfAnalysis.Controls.Add(chkCountsMainEffects);
            groupLevelOfAnalysis.Location = new Point(3, 0);
            groupLevelOfAnalysis.Name = "groupLevelOfAnalysis";
            groupLevelOfAnalysis.Size = new Size(494, 105);
            groupLevelOfAnalysis.TabIndex = 12;
            groupLevelOfAnalysis.TabStop = false;
            groupLevelOfAnalysis.Text = "Level of Analysis";
            groupLevelOfAnalysis.SizeChanged += groupLevelOfAnalysis_SizeChanged;

            // chkCountsThreeWay
            chkCountsThreeWay.AutoSize = true;
            chkCountsThreeWay.Location = new Point(22, 80);
            chkCountsThreeWay.Name = "chkCountsThreeWay";
            chkCountsThreeWay.Size = new Size(115, 17);
            chkCountsThreeWay.TabIndex = 2;
            chkCountsThreeWay.Tag = 3;
            chkCountsThreeWay.Text = "3-Way Interactions";
            chkCountsThreeWay.UseVisualStyleBackColor = true;

            // chkCountsTwoWay
            chkCountsTwoWay.AutoSize = true;
            chkCountsTwoWay.Location = new Point(22, 53);
            chkCountsTwoWay.Name = "chkCountsTwoWay";
            chkCountsTwoWay.Size = new Size(115, 17);
            chkCountsTwoWay.TabIndex = 1;
            chkCountsTwoWay.Tag = 2;
            chkCountsTwoWay.Text = "2-Way Interactions";
            chkCountsTwoWay.UseVisualStyleBackColor = true;

            // chkCountsMainEffects
            chkCountsMainEffects.AutoSize = true;
            chkCountsMainEffects.Location = new Point(22, 26);
            chkCountsMainEffects.Name = "chkCountsMainEffects";
            chkCountsMainEffects.Size = new Size(85, 17);
            chkCountsMainEffects.TabIndex = 0;
            chkCountsMainEffects.Tag = 1;
            chkCountsMainEffects.Text = "Main Effects";
            chkCountsMainEffects.UseVisualStyleBackColor = true;

            // groupDataCoding
            groupDataCoding.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupDataCoding.BackColor = SystemColors.Control;
            groupDataCoding.Controls.Add(cboBestWorst);
            groupDataCoding.Controls.Add(nudPrecision);
            groupDataCoding.Controls.Add(lblBestWorst);
            groupDataCoding.Controls.Add(lblCountsPrecision);
            groupDataCoding.Location = new Point(3, 110);
            groupDataCoding.Name = "groupDataCoding";
            groupDataCoding.Size = new Size(494, 83);
            groupDataCoding.TabIndex = 17;
            groupDataCoding.TabStop = false;
            groupDataCoding.Text = "Data Coding";

            // CbcCountsSettingsView
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(groupDataCoding);
            Controls.Add(groupLevelOfAnalysis);
            Name = "CbcCountsSettingsControl";
            Size = new Size(500, 195);
            ((System.ComponentModel.ISupportInitialize)nudPrecision).EndInit();
            groupLevelOfAnalysis.ResumeLayout(false);
            groupLevelOfAnalysis.PerformLayout();
            groupDataCoding.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
