/*
 * Edits the settings object for an estimation run through a combo box, two numeric text boxes and
 * two radio buttons. The constructor fills the combo, then copies the passed settings into the
 * controls. The combo's change event keeps one numeric box and its label visible. Verify checks
 * the extrapolation percentage range, and Save builds a fresh settings object from the controls,
 * leaving the one passed in untouched. Save runs no range check of its own, so that check lives
 * only in Verify.
 */
using System;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Controls
{
	/// <summary>
	/// Panel for the settings of an estimation run: how missing attribute levels are treated and
	/// which fit criterion is used.
	/// </summary>
	public class AcbcMonoRegSettingsControl : UserControl
	{
		/// <summary>
		/// InitializeComponent must run first because it creates every child control. The combo
		/// items must exist before MonoRegEstimationSettingsToUI sets SelectedIndex, since an index
		/// beyond the item count throws ArgumentOutOfRangeException.
		/// </summary>
		public AcbcMonoRegSettingsControl(CAcbcMonoRegSettings oSettings)
		{
			InitializeComponent();
			m_oSettings = oSettings;
			// Items are added in the order ListIndexToMissingLevels expects: index 0 is INFERIOR
			// and index 1 is UNAVAILABLE.
			cboMonoRegMissingLevels.Items.Add("Inferior to Included Levels");
			cboMonoRegMissingLevels.Items.Add("Unavailable (Zero Probability of Choice)");
			txtMonoRegUnavailablePartWorthValue.AllowDecimal = true;
			txtMonoRegUnavailablePartWorthValue.AllowNegative = true;
			// Setting SelectedIndex here raises SelectedIndexChanged, which shows only the input
			// that matches the loaded missing-levels choice.
			MonoRegEstimationSettingsToUI(m_oSettings);
		}

		internal bool IsModified()
		{
			return false;
		}

		internal void Reset()
		{
			// Fills the UI from the defaults of a new settings object and leaves m_oSettings
			// unchanged.
			MonoRegEstimationSettingsToUI(new CAcbcMonoRegSettings());
		}

		internal bool Verify()
		{
			return VerifyMonoRegUI();
		}

		/// <summary>
		/// Builds a new settings object. Only the value for the chosen missing-levels mode is read
		/// from the UI, so the other value keeps its default.
		/// </summary>
		internal CAcbcMonoRegSettings Save()
		{
			var cAcbcMonoRegSettings = new CAcbcMonoRegSettings();
			cAcbcMonoRegSettings.MissingLevels = ListIndexToMissingLevels(cboMonoRegMissingLevels.SelectedIndex);
			switch (cAcbcMonoRegSettings.MissingLevels)
			{
				case EMissingLevels.Enum.INFERIOR: cAcbcMonoRegSettings.InferiorExtrapolationPct = txtExtrapolationPercentage.TextAsLong; break;
				case EMissingLevels.Enum.UNAVAILABLE: cAcbcMonoRegSettings.UnavailPartWorthValue = txtMonoRegUnavailablePartWorthValue.TextAsDouble; break;
			}
			
			// Any state other than the linear button being checked saves QUADRATIC_THETA,
			// including the case where neither button is checked.
			if (optLinearTheta.Checked)
				cAcbcMonoRegSettings.FitCriterion = EMonoRegFitCriterion.Enum.LINEAR_THETA;
			else
				cAcbcMonoRegSettings.FitCriterion = EMonoRegFitCriterion.Enum.QUADRATIC_THETA;
			return cAcbcMonoRegSettings;
		}

		private bool VerifyMonoRegUI()
		{
			// The extrapolation percentage is checked only in INFERIOR mode and must be between 0
			// and 1000. The unavailable part-worth value gets no range check.
			if (ListIndexToMissingLevels(cboMonoRegMissingLevels.SelectedIndex) == EMissingLevels.Enum.INFERIOR)
			{
				// On failure, focus moves to the percentage box and false is returned.
				if (!txtExtrapolationPercentage.VerifyBetween(lblExtrapolationPercentage.Text, 0, 1000)) {
					txtExtrapolationPercentage.Focus(); return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Any index not listed, including -1 when nothing is selected, maps to INFERIOR.
		/// </summary>
		private EMissingLevels.Enum ListIndexToMissingLevels(int lValue)
		{
			var result = EMissingLevels.Enum.UNDEFINED;
			switch (lValue)
			{
				case 0: result = EMissingLevels.Enum.INFERIOR; break;
				case 1: result = EMissingLevels.Enum.UNAVAILABLE; break;
				case 2: result = EMissingLevels.Enum.MISSING; break;
				default: result = EMissingLevels.Enum.INFERIOR; break;
			}
			return result;
		}

		/// <summary>
		/// Both numeric boxes are written before the combo index changes, so each holds its loaded
		/// value whichever one ends up visible. WinForms raises SelectedIndexChanged only when the
		/// index actually changes. When Reset keeps the same mode, no event fires and the
		/// visibility is already right.
		/// </summary>
		private void MonoRegEstimationSettingsToUI(CAcbcMonoRegSettings oSettings)
		{
			this.txtExtrapolationPercentage.Text = oSettings.InferiorExtrapolationPct.ToString();
			this.txtMonoRegUnavailablePartWorthValue.TextAsDouble = oSettings.UnavailPartWorthValue;
			this.cboMonoRegMissingLevels.SelectedIndex = MissingLevelsToListIndex(oSettings.MissingLevels);

			if (oSettings.FitCriterion == EMonoRegFitCriterion.Enum.LINEAR_THETA)
				this.optLinearTheta.Checked = true;
			else
				this.optQuadraticTheta.Checked = true;
		}

		//Union of the missing list box and the enum MissingAttributes used b/c the ordering isn't the same
		private int MissingLevelsToListIndex(EMissingLevels.Enum enumValue)
		{
			// Any enum value not listed below, including INFERIOR and UNDEFINED, maps to index 0.
			var result = 0;
			// A MISSING value therefore loads as index 0, and ListIndexToMissingLevels reads that
			// back as INFERIOR when saving.
			switch (enumValue)
			{
				case EMissingLevels.Enum.UNAVAILABLE: result = 1; break;
			}
			return result;
		}
		private void cboMonoRegMissingLevels_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Both text boxes sit at the same location, so exactly one label and box pair is shown
			// at a time.
			if (ListIndexToMissingLevels(cboMonoRegMissingLevels.SelectedIndex) == EMissingLevels.Enum.INFERIOR)
			{
				// Because ListIndexToMissingLevels maps -1 to INFERIOR, an empty selection also
				// shows the percentage pair.
				lblExtrapolationPercentage.Visible = true;
				txtExtrapolationPercentage.Visible = true;
				lblMonoRegUnavailablePartWorthValue.Visible = false;
				txtMonoRegUnavailablePartWorthValue.Visible = false;
			}
			else
			{
				lblExtrapolationPercentage.Visible = false;
				txtExtrapolationPercentage.Visible = false;
				lblMonoRegUnavailablePartWorthValue.Visible = true;
				txtMonoRegUnavailablePartWorthValue.Visible = true;
			}
		}

        /// <summary>
        /// Disposes the designer container only on an explicit Dispose call, then lets the base
        /// class release the control's window handle.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places every child control, with layout suspended until all of them are
        /// added. The two numeric boxes share location (182, 55). The part-worth box starts hidden,
        /// so the percentage box shows before any selection is made.
        /// </summary>
        private void InitializeComponent()
        {
            this.fraFitCriterion = new System.Windows.Forms.GroupBox();
            this.optLinearTheta = new System.Windows.Forms.RadioButton();
            this.optQuadraticTheta = new System.Windows.Forms.RadioButton();
            this.fraMonoRegMissingLevels = new System.Windows.Forms.GroupBox();
            this.cboMonoRegMissingLevels = new System.Windows.Forms.ComboBox();
            this.lblExtrapolationPercentage = new System.Windows.Forms.Label();
            this.lblMonoRegMissingLevels = new System.Windows.Forms.Label();
            this.lblMonoRegUnavailablePartWorthValue = new System.Windows.Forms.Label();
            this.txtExtrapolationPercentage = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.txtMonoRegUnavailablePartWorthValue = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.fraFitCriterion.SuspendLayout();
            this.fraMonoRegMissingLevels.SuspendLayout();
            this.SuspendLayout();
            // 
            // fraFitCriterion
            // 
            this.fraFitCriterion.Controls.Add(this.optLinearTheta);
            this.fraFitCriterion.Controls.Add(this.optQuadraticTheta);
            this.fraFitCriterion.Location = new System.Drawing.Point(3, 115);
            this.fraFitCriterion.Name = "fraFitCriterion";
            this.fraFitCriterion.Size = new System.Drawing.Size(425, 81);
            this.fraFitCriterion.TabIndex = 3;
            this.fraFitCriterion.TabStop = false;
            this.fraFitCriterion.Text = "Criterion for Fit";
            // 
            // optLinearTheta
            // 
            this.optLinearTheta.BackColor = System.Drawing.SystemColors.Control;
            this.optLinearTheta.Cursor = System.Windows.Forms.Cursors.Default;
            this.optLinearTheta.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optLinearTheta.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optLinearTheta.Location = new System.Drawing.Point(16, 24);
            this.optLinearTheta.Name = "optLinearTheta";
            this.optLinearTheta.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optLinearTheta.Size = new System.Drawing.Size(281, 17);
            this.optLinearTheta.TabIndex = 0;
            this.optLinearTheta.TabStop = true;
            this.optLinearTheta.Text = "Use Linear Theta";
            this.optLinearTheta.UseVisualStyleBackColor = false;
            // 
            // optQuadraticTheta
            // 
            this.optQuadraticTheta.BackColor = System.Drawing.SystemColors.Control;
            this.optQuadraticTheta.Cursor = System.Windows.Forms.Cursors.Default;
            this.optQuadraticTheta.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optQuadraticTheta.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optQuadraticTheta.Location = new System.Drawing.Point(16, 48);
            this.optQuadraticTheta.Name = "optQuadraticTheta";
            this.optQuadraticTheta.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optQuadraticTheta.Size = new System.Drawing.Size(281, 17);
            this.optQuadraticTheta.TabIndex = 1;
            this.optQuadraticTheta.TabStop = true;
            this.optQuadraticTheta.Text = "Use Quadratic Theta";
            this.optQuadraticTheta.UseVisualStyleBackColor = false;
            // 
            // fraMonoRegMissingLevels
            // 
            this.fraMonoRegMissingLevels.Controls.Add(this.cboMonoRegMissingLevels);
            this.fraMonoRegMissingLevels.Controls.Add(this.txtExtrapolationPercentage);
            this.fraMonoRegMissingLevels.Controls.Add(this.lblExtrapolationPercentage);
            this.fraMonoRegMissingLevels.Controls.Add(this.lblMonoRegMissingLevels);
            this.fraMonoRegMissingLevels.Controls.Add(this.lblMonoRegUnavailablePartWorthValue);
            this.fraMonoRegMissingLevels.Controls.Add(this.txtMonoRegUnavailablePartWorthValue);
            this.fraMonoRegMissingLevels.Location = new System.Drawing.Point(3, 3);
            this.fraMonoRegMissingLevels.Name = "fraMonoRegMissingLevels";
            this.fraMonoRegMissingLevels.Size = new System.Drawing.Size(425, 97);
            this.fraMonoRegMissingLevels.TabIndex = 2;
            this.fraMonoRegMissingLevels.TabStop = false;
            this.fraMonoRegMissingLevels.Text = "Attributes Involving Constructed Lists";
            // 
            // cboMonoRegMissingLevels
            // 
            this.cboMonoRegMissingLevels.BackColor = System.Drawing.SystemColors.Window;
            this.cboMonoRegMissingLevels.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboMonoRegMissingLevels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMonoRegMissingLevels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMonoRegMissingLevels.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboMonoRegMissingLevels.Location = new System.Drawing.Point(96, 24);
            this.cboMonoRegMissingLevels.Name = "cboMonoRegMissingLevels";
            this.cboMonoRegMissingLevels.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboMonoRegMissingLevels.Size = new System.Drawing.Size(281, 21);
            this.cboMonoRegMissingLevels.TabIndex = 0;
            this.cboMonoRegMissingLevels.SelectedIndexChanged += new System.EventHandler(this.cboMonoRegMissingLevels_SelectedIndexChanged);
            // 
            // lblExtrapolationPercentage
            // 
            this.lblExtrapolationPercentage.BackColor = System.Drawing.SystemColors.Control;
            this.lblExtrapolationPercentage.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblExtrapolationPercentage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblExtrapolationPercentage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblExtrapolationPercentage.Location = new System.Drawing.Point(7, 56);
            this.lblExtrapolationPercentage.Name = "lblExtrapolationPercentage";
            this.lblExtrapolationPercentage.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblExtrapolationPercentage.Size = new System.Drawing.Size(167, 17);
            this.lblExtrapolationPercentage.TabIndex = 3;
            this.lblExtrapolationPercentage.Text = "Extrapolation Percentage";
            this.lblExtrapolationPercentage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMonoRegMissingLevels
            // 
            this.lblMonoRegMissingLevels.BackColor = System.Drawing.SystemColors.Control;
            this.lblMonoRegMissingLevels.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblMonoRegMissingLevels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMonoRegMissingLevels.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMonoRegMissingLevels.Location = new System.Drawing.Point(6, 26);
            this.lblMonoRegMissingLevels.Name = "lblMonoRegMissingLevels";
            this.lblMonoRegMissingLevels.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblMonoRegMissingLevels.Size = new System.Drawing.Size(83, 17);
            this.lblMonoRegMissingLevels.TabIndex = 0;
            this.lblMonoRegMissingLevels.Text = "Missing Levels";
            this.lblMonoRegMissingLevels.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblMonoRegUnavailablePartWorthValue
            // 
            this.lblMonoRegUnavailablePartWorthValue.BackColor = System.Drawing.SystemColors.Control;
            this.lblMonoRegUnavailablePartWorthValue.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblMonoRegUnavailablePartWorthValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMonoRegUnavailablePartWorthValue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMonoRegUnavailablePartWorthValue.Location = new System.Drawing.Point(14, 56);
            this.lblMonoRegUnavailablePartWorthValue.Name = "lblMonoRegUnavailablePartWorthValue";
            this.lblMonoRegUnavailablePartWorthValue.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblMonoRegUnavailablePartWorthValue.Size = new System.Drawing.Size(160, 17);
            this.lblMonoRegUnavailablePartWorthValue.TabIndex = 2;
            this.lblMonoRegUnavailablePartWorthValue.Text = "\"Unavailable\" Part-Worth Value";
            this.lblMonoRegUnavailablePartWorthValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtExtrapolationPercentage
            // 
            this.txtExtrapolationPercentage.Location = new System.Drawing.Point(182, 55);
            this.txtExtrapolationPercentage.MaxLength = 9;
            this.txtExtrapolationPercentage.Name = "txtExtrapolationPercentage";
            this.txtExtrapolationPercentage.Size = new System.Drawing.Size(97, 20);
            this.txtExtrapolationPercentage.TabIndex = 8;
            this.txtExtrapolationPercentage.Text = "0";
            // 
            // txtMonoRegUnavailablePartWorthValue
            // 
            this.txtMonoRegUnavailablePartWorthValue.Location = new System.Drawing.Point(182, 55);
            this.txtMonoRegUnavailablePartWorthValue.MaxLength = 9;
            this.txtMonoRegUnavailablePartWorthValue.Name = "txtMonoRegUnavailablePartWorthValue";
            this.txtMonoRegUnavailablePartWorthValue.Size = new System.Drawing.Size(97, 20);
            this.txtMonoRegUnavailablePartWorthValue.TabIndex = 1;
            this.txtMonoRegUnavailablePartWorthValue.Text = "0";
            this.txtMonoRegUnavailablePartWorthValue.Visible = false;
            // 
            // AcbcMonoRegSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.fraFitCriterion);
            this.Controls.Add(this.fraMonoRegMissingLevels);
            this.Name = "AcbcMonoRegSettingsControl";
            this.Size = new System.Drawing.Size(433, 203);
            this.fraFitCriterion.ResumeLayout(false);
            this.fraMonoRegMissingLevels.ResumeLayout(false);
            this.fraMonoRegMissingLevels.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Child controls created by InitializeComponent; none of them exist before it runs.
        /// </summary>
        private GroupBox fraFitCriterion;
		private RadioButton optLinearTheta;
		private RadioButton optQuadraticTheta;
		private GroupBox fraMonoRegMissingLevels;
		private ComboBox cboMonoRegMissingLevels;
		private Components.NumericTextBox txtExtrapolationPercentage;
		private Label lblExtrapolationPercentage;
		private Label lblMonoRegMissingLevels;
		private Label lblMonoRegUnavailablePartWorthValue;
		private Components.NumericTextBox txtMonoRegUnavailablePartWorthValue;

		/// <summary>
		/// Settings passed to the constructor and read only there, since Save returns a new object
		/// rather than changing this one.
		/// </summary>
		readonly private CAcbcMonoRegSettings m_oSettings;
		private System.ComponentModel.IContainer components;
	}
}
