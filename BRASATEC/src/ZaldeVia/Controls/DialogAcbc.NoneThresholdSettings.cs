/*
 * Edits the buy/no-buy threshold on the purchase intent scale and the utility run that a
 * none-threshold calculation on an ACBC exercise uses. The constructor fills the combo box with
 * this exercise's HB or monotone regression runs, and Load copies the stored settings into the
 * controls. Verify should pass before Save writes both values back into the analysis settings
 * object. Reset and IsModified share the defaults of 3 and the first run.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Controls {
	public class NoneThresholdSettings : UserControl {
		readonly private string[] m_lstUtilityRunNames;
		readonly private BRASATEC.ZaldeVia.Classes.CAcbcExerciseAna m_oExerciseAna;
		readonly private BRASATEC.ZaldeVia.Classes.AcbcExercise m_oExercise;

		public NoneThresholdSettings(System.Collections.Generic.IEnumerable<ViewModels.UtilityRunModel> utilityRuns, Classes.CAcbcExerciseAna oExAna, Classes.AcbcExercise oEx) {
			this.InitializeComponent();
			m_oExercise = oEx;
			m_oExerciseAna = oExAna;
			// Keeps runs whose exercise name matches oEx.Name and whose analysis option is ACBC_HB
			// or ACBC_MONOREG, storing only their run names.
			m_lstUtilityRunNames = utilityRuns.Where(v => (v.Exercise.ExerciseName == oEx.Name) &&
				(v.Exercise.SelectedAnalysisOption == Modules.AnalysisSettingsEnum.ACBC_HB
				|| v.Exercise.SelectedAnalysisOption == Modules.AnalysisSettingsEnum.ACBC_MONOREG)).Select(v => v.RunName).ToArray();
			// Throwing here guarantees the combo box has at least one item, which Reset and Load
			// rely on when they pick index 0.
			if (!m_lstUtilityRunNames.Any()) { throw new System.Exception("No compatible utility runs found.  None threshold calculations require an HB or Monotone Regression utility run with calibration questions used in the questionnaire."); }
			this.cboSelectedUtilityRun.Items.AddRange(m_lstUtilityRunNames);
		}

		public void Save() {
			m_oExerciseAna.AcbcNoneThresholdSettings.Threshold = this.txtThreshold.TextAsDouble;
			m_oExerciseAna.AcbcNoneThresholdSettings.UtilityRunName = this.cboSelectedUtilityRun.SelectedItem.ToString();
		}

		/// <summary>
		/// Verify the repsonses in the user interface.
		/// </summary>
		public bool Verify() {
			// The threshold is a point on the calibration scale, so the upper bound is the scale
			// label count; with five labels the range is 1 to 5.
			if (!this.txtThreshold.VerifyBetween(this.lblThreshold.Text, 1, this.m_oExercise.CalibrationSettings.ScaleText.Count)) {
				this.txtThreshold.Focus();
				return false;
			}
			if (this.cboSelectedUtilityRun.SelectedIndex == -1) {
				this.cboSelectedUtilityRun.Focus();
				return false;
			}
			return true;
		}

		public void Reset() {
			this.txtThreshold.Text = "3";
			this.cboSelectedUtilityRun.SelectedIndex = 0;
		}

		public bool IsModified() {
			// Compares against the values Reset applies, so true means the settings differ from
			// the defaults.
			return (this.txtThreshold.TextAsDouble != 3) || (this.cboSelectedUtilityRun.SelectedIndex != 0);
		}

		private void NoneThresholdSettings_Load(object sender, EventArgs e) {
			// Load runs after InitializeComponent, so this overrides the designer's AllowNegative
			// = true.
			this.txtThreshold.AllowDecimal = true;
			this.txtThreshold.AllowNegative = false;
			this.txtThreshold.TextAsDouble = m_oExerciseAna.AcbcNoneThresholdSettings.Threshold;
			this.txtThreshold.Left = lblThreshold.Right + 5;
			if (cboSelectedUtilityRun.Items.Count > 0) {
				// Falls back to the first run when the stored name is empty or is not among the
				// filtered runs.
				this.cboSelectedUtilityRun.SelectedItem = string.IsNullOrEmpty(m_oExerciseAna.AcbcNoneThresholdSettings.UtilityRunName) || !this.cboSelectedUtilityRun.Items.Contains(m_oExerciseAna.AcbcNoneThresholdSettings.UtilityRunName) ? this.cboSelectedUtilityRun.Items[0] : m_oExerciseAna.AcbcNoneThresholdSettings.UtilityRunName;
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.cboSelectedUtilityRun = new System.Windows.Forms.ComboBox();
			this.lblUtilityType = new System.Windows.Forms.Label();
			this.txtThreshold = new BRASATEC.ZaldeVia.Components.NumericTextBox();
			this.lblThreshold = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// cboSelectedUtilityRun
			// 
			this.cboSelectedUtilityRun.FormattingEnabled = true;
			this.cboSelectedUtilityRun.Location = new System.Drawing.Point(24, 86);
			this.cboSelectedUtilityRun.Name = "cboSelectedUtilityRun";
			this.cboSelectedUtilityRun.Size = new System.Drawing.Size(233, 21);
			this.cboSelectedUtilityRun.TabIndex = 19;
			// 
			// lblUtilityType
			// 
			this.lblUtilityType.AutoSize = true;
			this.lblUtilityType.Location = new System.Drawing.Point(19, 58);
			this.lblUtilityType.Name = "lblUtilityType";
			this.lblUtilityType.Size = new System.Drawing.Size(147, 13);
			this.lblUtilityType.TabIndex = 18;
			this.lblUtilityType.Text = "Use utilities from selected run:";
			// 
			// txtThreshold
			// 
			this.txtThreshold.AllowDecimal = true;
			this.txtThreshold.AllowNegative = true;
			this.txtThreshold.Location = new System.Drawing.Point(339, 17);
			this.txtThreshold.MaxLength = 5;
			this.txtThreshold.Name = "txtThreshold";
			this.txtThreshold.Size = new System.Drawing.Size(41, 20);
			this.txtThreshold.TabIndex = 17;
			this.txtThreshold.Text = "0";
			// 
			// lblThreshold
			// 
			this.lblThreshold.AutoSize = true;
			this.lblThreshold.BackColor = System.Drawing.SystemColors.Control;
			this.lblThreshold.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblThreshold.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblThreshold.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblThreshold.Location = new System.Drawing.Point(19, 20);
			this.lblThreshold.Name = "lblThreshold";
			this.lblThreshold.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblThreshold.Size = new System.Drawing.Size(316, 13);
			this.lblThreshold.TabIndex = 16;
			this.lblThreshold.Text = "Point on the Purchase Intent Scale for the Buy/No Buy Threshold";
			// 
			// NoneThresholdSettings
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.cboSelectedUtilityRun);
			this.Controls.Add(this.lblUtilityType);
			this.Controls.Add(this.txtThreshold);
			this.Controls.Add(this.lblThreshold);
			this.Name = "NoneThresholdSettings";
			this.Size = new System.Drawing.Size(422, 146);
			this.Load += new System.EventHandler(this.NoneThresholdSettings_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.ComponentModel.IContainer components;
		private ComboBox cboSelectedUtilityRun;
		private Label lblUtilityType;
		private Components.NumericTextBox txtThreshold;
		private Label lblThreshold;
	}
}
