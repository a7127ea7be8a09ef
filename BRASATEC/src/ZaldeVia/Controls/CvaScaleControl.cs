/*
 * A WinForms panel that edits the scale range, scale direction and response recode method stored
 * on a CCvaExerciseAna. On Load, Initialize copies the stored settings into the widgets; a stored
 * range whose min equals its max counts as unset, and the exercise's own range is shown instead.
 * Verify checks the two range boxes; Save does not run those checks itself and writes the widgets
 * back. When the range equals the exercise default, Save stores 0,0 so that the next load falls
 * back again. Reset writes fixed defaults and reloads, and GetStatus compares the widgets against
 * those same defaults.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Controls
{
    public class CvaScaleControl : UserControl
    {
        /// <summary>
        /// Set once in the constructor and read only by RefreshSettingsType to decide which widgets
        /// to hide.
        /// </summary>
        private readonly AnalysisSettingsEnum m_enumSettingsType;
        private IContainer components;

        private ComboBox cboScaleDirection;
        private ComboBox cboRecodeMethod;
        private NumericTextBox txtScaleMin;
        private NumericTextBox txtScaleMax;
        private Label lblScaleDirection;
        private Label lblScaleMin;
        private Label lblScaleMax;
        private Label lblScaleInstructions;
        private Label lblRecodeMethod;
        private Label lblMonoRegNote;

        /// <summary>
        /// Initialize reads Exercise and ExerciseAna without checking for null, so both must be
        /// assigned before the control loads or Reset is called.
        /// </summary>
        public CvaExercise Exercise { get; set; }
        public CCvaExerciseAna ExerciseAna { get; set; }

        #region Constructor

        /// <summary>
        /// Only stores the analysis type; no settings are read until the Load event runs
        /// Initialize.
        /// </summary>
        public CvaScaleControl(AnalysisSettingsEnum anaType)
        {
            m_enumSettingsType = anaType;
            InitializeComponent();
        }

        #endregion

        #region Initialization

        private void CvaScaleControl_Load(object sender, EventArgs e)
        {
            Initialize();
        }

        /// <summary>
        /// Both Load and Reset use this. For example, a stored 0,0 (written by Save or Reset) or
        /// any range like 3,3 makes the boxes show the exercise's range rather than the stored one.
        /// </summary>
        private void Initialize()
        {
            InitializeRecodeMethod();

            double minValue = ExerciseAna.ScaleMin;
            double maxValue = ExerciseAna.ScaleMax;
            if (minValue == maxValue)
            {
                // no data has been saved so just grab them from the survey
                Exercise.GetScaleMinMax(out minValue, out maxValue);
            }

            txtScaleMin.TextAsDouble = minValue;
            txtScaleMax.TextAsDouble = maxValue;

            InitializeScaleDirection();
            RefreshSettingsType();
        }

        /// <summary>
        /// OLS and HB hide the monotone-regression note, and MONOREG hides the recode widgets. Any
        /// other type leaves every widget visible.
        /// </summary>
        private void RefreshSettingsType()
        {
            if (m_enumSettingsType == AnalysisSettingsEnum.CVA_OLS || m_enumSettingsType == AnalysisSettingsEnum.CVA_HB)
            {
                lblMonoRegNote.Visible = false;
            }
            else if (m_enumSettingsType == AnalysisSettingsEnum.CVA_MONOREG)
            {
                lblRecodeMethod.Visible = false;
                cboRecodeMethod.Visible = false;
            }
        }

        /// <summary>
        /// The indexes follow the designer's item order: None, Zero-Centered, Logit. Any other
        /// coding value shows None.
        /// </summary>
        private void InitializeRecodeMethod()
        {
            switch (ExerciseAna.ResponseCoding)
            {
                case EResponseCoding.Enum.NONE:
                    cboRecodeMethod.SelectedIndex = 0;
                    break;
                case EResponseCoding.Enum.ZERO_CENTER:
                    cboRecodeMethod.SelectedIndex = 1;
                    break;
                case EResponseCoding.Enum.LOGIT:
                    cboRecodeMethod.SelectedIndex = 2;
                    break;
                default:
                    cboRecodeMethod.SelectedIndex = 0;
                    break;
            }
        }

        /// <summary>
        /// The items are cleared first so that repeated calls from Reset do not add the labels
        /// twice. Only the wording depends on the pairwise task type, and index 0 always maps to
        /// STANDARD.
        /// </summary>
        private void InitializeScaleDirection()
        {
            cboScaleDirection.Items.Clear();
            if (Exercise.DesignParams.TaskType == ECvaWebTaskType.Enum.PAIRWISE)
            {
                cboScaleDirection.Items.Add("Highest Number on Right");
                cboScaleDirection.Items.Add("Lowest Number on Right");
            }
            else
            {
                cboScaleDirection.Items.Add("Highest Number Best");
                cboScaleDirection.Items.Add("Lowest Number Best");
            }

            switch (ExerciseAna.ScaleDirection)
            {
                case EScaleDirection.Enum.STANDARD:
                    cboScaleDirection.SelectedIndex = 0;
                    break;
                case EScaleDirection.Enum.REVERSED:
                    cboScaleDirection.SelectedIndex = 1;
                    break;
                default:
                    cboScaleDirection.SelectedIndex = 0;
                    break;
            }
        }

        #endregion

        #region Save

        /// <summary>
        /// The checks run in order and stop at the first failure, which gets focus: min within
        /// -9999..9999, then max within that range, then max against min's current value.
        /// </summary>
        public bool Verify()
        {
            if (!txtScaleMin.VerifyBetween(lblScaleMin.Text, -9999, 9999))
            {
                txtScaleMin.Focus();
                return false;
            }

            if (!txtScaleMax.VerifyBetween(lblScaleMax.Text, -9999, 9999))
            {
                txtScaleMax.Focus();
                return false;
            }

            if (!txtScaleMax.VerifyGreaterThan(lblScaleMax.Text, txtScaleMin.TextAsDouble))
            {
                txtScaleMax.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// For example, if the exercise range is 1..9 and the user leaves 1 and 9, ScaleMin and
        /// ScaleMax end up 0,0. The next Initialize then sees equal values and reloads 1..9 from
        /// the exercise.
        /// </summary>
        public void Save()
        {
            SaveRecodeMethod();

            ExerciseAna.ScaleMin = txtScaleMin.TextAsDouble;
            ExerciseAna.ScaleMax = txtScaleMax.TextAsDouble;

            // if they are the same as the survey then save 0,0 to indicate the default from the survey
            double defaultMin; 
            double defaultMax; 
            Exercise.GetScaleMinMax(out defaultMin, out defaultMax);
            // This is an exact double comparison, so only identical values collapse to the 0,0
            // default marker.
            if (ExerciseAna.ScaleMin == defaultMin && ExerciseAna.ScaleMax == defaultMax)
            {
                ExerciseAna.ScaleMin = 0;
                ExerciseAna.ScaleMax = 0;
            }

            SaveScaleDirection();
        }

        /// <summary>
        /// Only indexes 0–2 are handled; any other index, such as -1 with nothing selected, leaves
        /// ResponseCoding unchanged.
        /// </summary>
        private void SaveRecodeMethod()
        {
            switch (cboRecodeMethod.SelectedIndex)
            {
                case 0: // None
                    ExerciseAna.ResponseCoding = EResponseCoding.Enum.NONE;
                    break;
                case 1: // Zero-Centered
                    ExerciseAna.ResponseCoding = EResponseCoding.Enum.ZERO_CENTER;
                    break;
                case 2: // Logit
                    ExerciseAna.ResponseCoding = EResponseCoding.Enum.LOGIT;
                    break;
            }
        }

        /// <summary>
        /// Only indexes 0 and 1 are handled; any other index leaves ScaleDirection unchanged.
        /// </summary>
        private void SaveScaleDirection()
        {
            switch (cboScaleDirection.SelectedIndex)
            {
                case 0: // highest on right / highest = best
                    ExerciseAna.ScaleDirection = EScaleDirection.Enum.STANDARD;
                    break;
                case 1: // highest on left / lowest = best
                    ExerciseAna.ScaleDirection = EScaleDirection.Enum.REVERSED;
                    break;
            }
        }

        #endregion

        #region Reset

        /// <summary>
        /// This writes straight to ExerciseAna rather than only to the widgets. The 0,0 range makes
        /// Initialize show the exercise's range, and Logit with STANDARD matches what IsModified
        /// treats as unmodified.
        /// </summary>
        public void Reset()
        {
            ExerciseAna.ScaleMin = 0;
            ExerciseAna.ScaleMax = 0;
            ExerciseAna.ScaleDirection = EScaleDirection.Enum.STANDARD;
            ExerciseAna.ResponseCoding = EResponseCoding.Enum.LOGIT;
            Initialize();
        }

        public string GetStatus()
        {
            if (!IsModified())
            {
                return "Default";
            }
            return "Modified";
        }

        /// <summary>
        /// Compares the current widgets, not the saved values, against the exercise range, recode
        /// index 2 (Logit) and direction index 0. For example, a min of 2 against a default min of
        /// 1 reports Modified.
        /// </summary>
        private bool IsModified()
        {
            double defaultMin;
            double defaultMax;
            Exercise.GetScaleMinMax(out defaultMin, out defaultMax);
            if (txtScaleMin.TextAsDouble != defaultMin || txtScaleMax.TextAsDouble != defaultMax ||
                cboRecodeMethod.SelectedIndex != 2 || cboScaleDirection.SelectedIndex != 0)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region Windows Form Designer generated code

        //UserControl overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        private void InitializeComponent()
        {
            this.cboScaleDirection = new System.Windows.Forms.ComboBox();
            this.cboRecodeMethod = new System.Windows.Forms.ComboBox();
            this.txtScaleMin = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.txtScaleMax = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblScaleDirection = new System.Windows.Forms.Label();
            this.lblScaleMin = new System.Windows.Forms.Label();
            this.lblScaleMax = new System.Windows.Forms.Label();
            this.lblScaleInstructions = new System.Windows.Forms.Label();
            this.lblRecodeMethod = new System.Windows.Forms.Label();
            this.lblMonoRegNote = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cboScaleDirection
            // 
            this.cboScaleDirection.BackColor = System.Drawing.SystemColors.Window;
            this.cboScaleDirection.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboScaleDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboScaleDirection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboScaleDirection.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboScaleDirection.Location = new System.Drawing.Point(91, 105);
            this.cboScaleDirection.Name = "cboScaleDirection";
            this.cboScaleDirection.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboScaleDirection.Size = new System.Drawing.Size(153, 21);
            this.cboScaleDirection.TabIndex = 15;
            // 
            // cboRecodeMethod
            // 
            this.cboRecodeMethod.BackColor = System.Drawing.SystemColors.Window;
            this.cboRecodeMethod.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboRecodeMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRecodeMethod.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboRecodeMethod.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboRecodeMethod.Items.AddRange(new object[] {
            "None",
            "Zero-Centered",
            "Logit"});
            this.cboRecodeMethod.Location = new System.Drawing.Point(91, 143);
            this.cboRecodeMethod.Name = "cboRecodeMethod";
            this.cboRecodeMethod.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboRecodeMethod.Size = new System.Drawing.Size(153, 21);
            this.cboRecodeMethod.TabIndex = 17;
            // 
            // txtScaleMin
            // 
            this.txtScaleMin.AllowDecimal = true;
            this.txtScaleMin.AllowNegative = true;
            this.txtScaleMin.Location = new System.Drawing.Point(171, 48);
            this.txtScaleMin.MaxLength = 6;
            this.txtScaleMin.Name = "txtScaleMin";
            this.txtScaleMin.Size = new System.Drawing.Size(73, 20);
            this.txtScaleMin.TabIndex = 11;
            this.txtScaleMin.Text = "0";
            // 
            // txtScaleMax
            // 
            this.txtScaleMax.AllowDecimal = true;
            this.txtScaleMax.AllowNegative = true;
            this.txtScaleMax.Location = new System.Drawing.Point(171, 72);
            this.txtScaleMax.MaxLength = 5;
            this.txtScaleMax.Name = "txtScaleMax";
            this.txtScaleMax.Size = new System.Drawing.Size(73, 20);
            this.txtScaleMax.TabIndex = 13;
            this.txtScaleMax.Text = "0";
            // 
            // lblScaleDirection
            // 
            this.lblScaleDirection.BackColor = System.Drawing.SystemColors.Control;
            this.lblScaleDirection.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblScaleDirection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblScaleDirection.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblScaleDirection.Location = new System.Drawing.Point(29, 108);
            this.lblScaleDirection.Name = "lblScaleDirection";
            this.lblScaleDirection.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblScaleDirection.Size = new System.Drawing.Size(59, 17);
            this.lblScaleDirection.TabIndex = 14;
            this.lblScaleDirection.Text = "Scale Direction";
            this.lblScaleDirection.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblScaleMin
            // 
            this.lblScaleMin.BackColor = System.Drawing.SystemColors.Control;
            this.lblScaleMin.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblScaleMin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblScaleMin.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblScaleMin.Location = new System.Drawing.Point(40, 51);
            this.lblScaleMin.Name = "lblScaleMin";
            this.lblScaleMin.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblScaleMin.Size = new System.Drawing.Size(129, 17);
            this.lblScaleMin.TabIndex = 10;
            this.lblScaleMin.Text = "Minimum Scale Value";
            this.lblScaleMin.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblScaleMax
            // 
            this.lblScaleMax.BackColor = System.Drawing.SystemColors.Control;
            this.lblScaleMax.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblScaleMax.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblScaleMax.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblScaleMax.Location = new System.Drawing.Point(40, 74);
            this.lblScaleMax.Name = "lblScaleMax";
            this.lblScaleMax.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblScaleMax.Size = new System.Drawing.Size(129, 17);
            this.lblScaleMax.TabIndex = 12;
            this.lblScaleMax.Text = "Maximum Scale Value";
            this.lblScaleMax.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblScaleInstructions
            // 
            this.lblScaleInstructions.BackColor = System.Drawing.SystemColors.Control;
            this.lblScaleInstructions.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblScaleInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblScaleInstructions.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblScaleInstructions.Location = new System.Drawing.Point(28, 16);
            this.lblScaleInstructions.Name = "lblScaleInstructions";
            this.lblScaleInstructions.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblScaleInstructions.Size = new System.Drawing.Size(224, 29);
            this.lblScaleInstructions.TabIndex = 9;
            this.lblScaleInstructions.Text = "Specify the min and max values used in your CVA questionnaire:";
            // 
            // lblRecodeMethod
            // 
            this.lblRecodeMethod.BackColor = System.Drawing.SystemColors.Control;
            this.lblRecodeMethod.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblRecodeMethod.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRecodeMethod.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRecodeMethod.Location = new System.Drawing.Point(29, 146);
            this.lblRecodeMethod.Name = "lblRecodeMethod";
            this.lblRecodeMethod.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblRecodeMethod.Size = new System.Drawing.Size(59, 17);
            this.lblRecodeMethod.TabIndex = 16;
            this.lblRecodeMethod.Text = "Recode Method";
            this.lblRecodeMethod.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblMonoRegNote
            // 
            this.lblMonoRegNote.BackColor = System.Drawing.SystemColors.Control;
            this.lblMonoRegNote.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblMonoRegNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMonoRegNote.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMonoRegNote.Location = new System.Drawing.Point(16, 182);
            this.lblMonoRegNote.Margin = new System.Windows.Forms.Padding(3);
            this.lblMonoRegNote.Name = "lblMonoRegNote";
            this.lblMonoRegNote.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblMonoRegNote.Size = new System.Drawing.Size(249, 27);
            this.lblMonoRegNote.TabIndex = 18;
            this.lblMonoRegNote.Text = "NOTE:  Monotone Regression should only be used for ranking data.  Use OLS for rati" +
    "ngs.";
            // 
            // CvaScaleControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.lblMonoRegNote);
            this.Controls.Add(this.cboScaleDirection);
            this.Controls.Add(this.cboRecodeMethod);
            this.Controls.Add(this.txtScaleMin);
            this.Controls.Add(this.txtScaleMax);
            this.Controls.Add(this.lblScaleDirection);
            this.Controls.Add(this.lblScaleMin);
            this.Controls.Add(this.lblScaleMax);
            this.Controls.Add(this.lblScaleInstructions);
            this.Controls.Add(this.lblRecodeMethod);
            this.Name = "CvaScaleControl";
            this.Size = new System.Drawing.Size(301, 238);
            this.Load += new System.EventHandler(this.CvaScaleControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
