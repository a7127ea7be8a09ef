/*
 * Loads one exercise analysis's HB estimation settings into text boxes, check boxes and a pair of
 * fit-model radio buttons, and writes them back only when Save is called. Load reads from
 * ExerciseAna, and Save writes into that same settings object. Verify range-checks the three
 * numeric boxes and reports failures through the injected dialog service. Reset and IsModified
 * work on the same default values, but both act only on the on-screen controls. The radio-button
 * handlers keep the importances check box enabled only while Pairs Only is selected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using Panel = System.Windows.Forms.Panel;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    /// <summary>
    /// Edits the HB estimation settings of an ACA exercise; Exercise and ExerciseAna must be set
    /// before the control loads.
    /// </summary>
    public class AcaHbSettingsControl : System.Windows.Forms.UserControl
    {
        private AcaExerciseAna m_oExerciseAna;
        private AcaExercise m_oExercise;
        private readonly IDialogService _dialogService;
        private IContainer components;

        public IExercise Exercise
        {
            // The cast throws for any exercise that is not an AcaExercise; a null value passes
            // through.
            set { m_oExercise = (AcaExercise) value; }
        }

        public IExerciseAna ExerciseAna
        {
            get { return m_oExerciseAna; }
            // The cast throws for any analysis that is not an AcaExerciseAna. Load and Save then
            // use this object without a null check.
            set { m_oExerciseAna = (AcaExerciseAna) value; }
        }

        public AcaHbSettingsControl(IDialogService dialogService)
        {
            // The service is only handed on to each VerifyBetween call in Verify.
            _dialogService = dialogService;
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        private void AcaHbSettingsControl_Load(object sender, EventArgs e)
        {
            // The same settings object is read here and written by Save, so the two stay in step
            // field by field.
            var oAcaHbSettings = m_oExerciseAna.AcaHbSettings;
            txtBurnInIters.TextAsLong = oAcaHbSettings.NumBurnInIters;
            txtNumDraws.TextAsLong = oAcaHbSettings.NumDraws;
            chkCalibrateUtilities.Checked = m_oExerciseAna.CalibrateUtilities;

            // A fit model other than these two leaves both radio buttons as they were.
            switch (oAcaHbSettings.FitModel)
            {
                case EAcaHbFitModel.Enum.PAIRS:
                    // Setting Checked raises the matching CheckedChanged handler, so the
                    // importances box's enabled state follows the loaded fit model. Because both
                    // buttons sit in the same panel, checking one clears the other.
                    optFitPairs.Checked = true;
                    break;                
                case EAcaHbFitModel.Enum.PAIRS_AND_PRIORS:
                    optFitPairsAndPriors.Checked = true;
                    break;

            }
            chkUseImpsAsConstraints.Checked = m_oExerciseAna.UseImpsAsConstraints;

            txtRandomStartingSeed.TextAsLong = oAcaHbSettings.RandomStartingSeed;
        }

        /// <summary>
        /// Only the Pairs Only fit model allows importances as constraints, so the check box is
        /// enabled here and disabled for Pairs and Priors.
        /// </summary>
        private void optFitPairs_CheckedChanged(object sender, EventArgs e)
        {
            // This handler also runs when the button is unchecked and does nothing then, because
            // the other button's handler sets the disabled state.
            if (optFitPairs.Checked)
            {
                chkUseImpsAsConstraints.Enabled = true;                
            }
        }

        private void optFitPairsAndPriors_CheckedChanged(object sender, EventArgs e)
        {
            if (optFitPairsAndPriors.Checked)
            {
                chkUseImpsAsConstraints.Enabled = false;
            }
        }

        public void Save()
        {
            var oAcaHbSettings = m_oExerciseAna.AcaHbSettings;
            oAcaHbSettings.NumBurnInIters = txtBurnInIters.TextAsLong;
            oAcaHbSettings.NumDraws = txtNumDraws.TextAsLong;
            oAcaHbSettings.RandomStartingSeed = txtRandomStartingSeed.TextAsLong;
            m_oExerciseAna.CalibrateUtilities = chkCalibrateUtilities.Checked;
            
            // If neither button is checked, for example after a fit model that Load did not
            // recognise, FitModel keeps its stored value.
            if (optFitPairs.Checked)
            {
                oAcaHbSettings.FitModel = EAcaHbFitModel.Enum.PAIRS;
                // UseImpsAsConstraints is written only under Pairs Only; with Pairs and Priors the
                // stored value keeps whatever it held before.
                m_oExerciseAna.UseImpsAsConstraints = chkUseImpsAsConstraints.Checked;
            }
            else if (optFitPairsAndPriors.Checked)
            {
                oAcaHbSettings.FitModel = EAcaHbFitModel.Enum.PAIRS_AND_PRIORS;
            }            
        }

        /// <summary>
        /// These literals must match the values in Reset: 10000 burn-in iterations, 10000 draws,
        /// seed 1, Pairs Only, importances as constraints on, calibration off. Any difference
        /// counts as modified.
        /// </summary>
        public bool IsModified()
        {
            // The comparison uses the controls, not the stored settings. For example, loading seed
            // 5 and leaving everything else at the defaults still returns true before any edit is
            // made.
            if (txtBurnInIters.TextAsLong != 10000 || txtNumDraws.TextAsLong != 10000 || txtRandomStartingSeed.TextAsLong != 1 || !optFitPairs.Checked || !chkUseImpsAsConstraints.Checked || chkCalibrateUtilities.Checked)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Changes the controls only; nothing reaches the settings object until Save runs.
        /// </summary>
        public void Reset()
        {
            txtBurnInIters.TextAsLong = 10000;
            txtNumDraws.TextAsLong = 10000;
            txtRandomStartingSeed.TextAsLong = 1;
            // Checking this button clears Pairs and Priors and runs optFitPairs_CheckedChanged,
            // which re-enables the importances box before it is checked on the next line.
            optFitPairs.Checked = true;
            chkUseImpsAsConstraints.Checked = true;
            chkCalibrateUtilities.Checked = false;
        }

        /// <summary>
        /// Checks fields in screen order and stops at the first failure, focusing that box. Burn-in
        /// may be 0 but draws must be at least 1; the ranges fit the text box MaxLength values of
        /// 7, 6 and 5 digits.
        /// </summary>
        public bool Verify()
        {
            // The label text goes along with the range, so the dialog can name the field being
            // checked.
            if (txtBurnInIters.VerifyBetween(_dialogService, lblBurnInIters.Text, 0, 1000000) == false)
            {
                txtBurnInIters.Focus();
                return false;
            }

            if (txtNumDraws.VerifyBetween(_dialogService, lblNumDraws.Text, 1, 100000) == false)
            {
                txtNumDraws.Focus();
                return false;
            }

            // Five digits allow values up to 99999, so only this upper bound limits the seed. For
            // example, 12345 fits the box but fails here.
            if (txtRandomStartingSeed.VerifyBetween(_dialogService, lblRandomStartingSeed.Text, 0, 10000) == false)
            {
                txtRandomStartingSeed.Focus();
                return false;
            }

            return true;
        }

        protected override void Dispose( bool disposing )
        {
            // Only the designer's component container is released here. Child controls are
            // disposed by the base class.
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtBurnInIters = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox();
            this.txtNumDraws = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox();
            this.lblNumDraws = new System.Windows.Forms.Label();
            this.lblBurnInIters = new System.Windows.Forms.Label();
            this.chkCalibrateUtilities = new System.Windows.Forms.CheckBox();
            this.chkUseImpsAsConstraints = new System.Windows.Forms.CheckBox();
            this.optFitPairs = new System.Windows.Forms.RadioButton();
            this.optFitPairsAndPriors = new System.Windows.Forms.RadioButton();
            this.txtRandomStartingSeed = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox();
            this.lblRandomStartingSeed = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblFitModelGroupBox = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtBurnInIters
            // 
            this.txtBurnInIters.Location = new System.Drawing.Point(178, 19);
            this.txtBurnInIters.MaxLength = 7;
            this.txtBurnInIters.Name = "txtBurnInIters";
            this.txtBurnInIters.Size = new System.Drawing.Size(73, 20);
            this.txtBurnInIters.TabIndex = 1;
            this.txtBurnInIters.Text = "0";
            // 
            // txtNumDraws
            // 
            this.txtNumDraws.Location = new System.Drawing.Point(178, 67);
            this.txtNumDraws.MaxLength = 6;
            this.txtNumDraws.Name = "txtNumDraws";
            this.txtNumDraws.Size = new System.Drawing.Size(73, 20);
            this.txtNumDraws.TabIndex = 2;
            this.txtNumDraws.Text = "0";
            // 
            // lblNumDraws
            // 
            this.lblNumDraws.BackColor = System.Drawing.SystemColors.Control;
            this.lblNumDraws.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblNumDraws.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNumDraws.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblNumDraws.Location = new System.Drawing.Point(19, 63);
            this.lblNumDraws.Name = "lblNumDraws";
            this.lblNumDraws.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblNumDraws.Size = new System.Drawing.Size(156, 27);
            this.lblNumDraws.TabIndex = 7;
            this.lblNumDraws.Text = "Number of Draws to be Used for Each Respondent";
            this.lblNumDraws.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblBurnInIters
            // 
            this.lblBurnInIters.BackColor = System.Drawing.SystemColors.Control;
            this.lblBurnInIters.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblBurnInIters.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBurnInIters.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblBurnInIters.Location = new System.Drawing.Point(30, 15);
            this.lblBurnInIters.Name = "lblBurnInIters";
            this.lblBurnInIters.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblBurnInIters.Size = new System.Drawing.Size(146, 27);
            this.lblBurnInIters.TabIndex = 6;
            this.lblBurnInIters.Text = "Number of Iterations before Using Results";
            this.lblBurnInIters.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // chkCalibrateUtilities
            // 
            this.chkCalibrateUtilities.BackColor = System.Drawing.SystemColors.Control;
            this.chkCalibrateUtilities.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkCalibrateUtilities.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkCalibrateUtilities.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkCalibrateUtilities.Location = new System.Drawing.Point(44, 312);
            this.chkCalibrateUtilities.Name = "chkCalibrateUtilities";
            this.chkCalibrateUtilities.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkCalibrateUtilities.Size = new System.Drawing.Size(162, 18);
            this.chkCalibrateUtilities.TabIndex = 99;
            this.chkCalibrateUtilities.Text = "Calibrate Utilities";
            this.chkCalibrateUtilities.UseVisualStyleBackColor = true;
            // 
            // chkUseImpsAsConstraints
            // 
            this.chkUseImpsAsConstraints.BackColor = System.Drawing.SystemColors.Control;
            this.chkUseImpsAsConstraints.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkUseImpsAsConstraints.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkUseImpsAsConstraints.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkUseImpsAsConstraints.Location = new System.Drawing.Point(25, 54);
            this.chkUseImpsAsConstraints.Name = "chkUseImpsAsConstraints";
            this.chkUseImpsAsConstraints.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkUseImpsAsConstraints.Size = new System.Drawing.Size(348, 17);
            this.chkUseImpsAsConstraints.TabIndex = 5;
            this.chkUseImpsAsConstraints.Text = "Use Respondent Importances as Constraints";
            this.chkUseImpsAsConstraints.UseVisualStyleBackColor = true;
            // 
            // optFitPairs
            // 
            this.optFitPairs.BackColor = System.Drawing.SystemColors.Control;
            this.optFitPairs.Cursor = System.Windows.Forms.Cursors.Default;
            this.optFitPairs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optFitPairs.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optFitPairs.Location = new System.Drawing.Point(9, 35);
            this.optFitPairs.Name = "optFitPairs";
            this.optFitPairs.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optFitPairs.Size = new System.Drawing.Size(150, 17);
            this.optFitPairs.TabIndex = 4;
            this.optFitPairs.TabStop = true;
            this.optFitPairs.Text = "Pairs Only";
            this.optFitPairs.UseVisualStyleBackColor = true;
            this.optFitPairs.CheckedChanged += new System.EventHandler(this.optFitPairs_CheckedChanged);
            // 
            // optFitPairsAndPriors
            // 
            this.optFitPairsAndPriors.BackColor = System.Drawing.SystemColors.Control;
            this.optFitPairsAndPriors.Cursor = System.Windows.Forms.Cursors.Default;
            this.optFitPairsAndPriors.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optFitPairsAndPriors.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optFitPairsAndPriors.Location = new System.Drawing.Point(9, 75);
            this.optFitPairsAndPriors.Name = "optFitPairsAndPriors";
            this.optFitPairsAndPriors.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optFitPairsAndPriors.Size = new System.Drawing.Size(150, 17);
            this.optFitPairsAndPriors.TabIndex = 4;
            this.optFitPairsAndPriors.TabStop = true;
            this.optFitPairsAndPriors.Text = "Pairs and Priors";
            this.optFitPairsAndPriors.UseVisualStyleBackColor = true;
            this.optFitPairsAndPriors.CheckedChanged += new System.EventHandler(this.optFitPairsAndPriors_CheckedChanged);
            // 
            // txtRandomStartingSeed
            // 
            this.txtRandomStartingSeed.Location = new System.Drawing.Point(178, 105);
            this.txtRandomStartingSeed.MaxLength = 5;
            this.txtRandomStartingSeed.Name = "txtRandomStartingSeed";
            this.txtRandomStartingSeed.Size = new System.Drawing.Size(73, 20);
            this.txtRandomStartingSeed.TabIndex = 3;
            this.txtRandomStartingSeed.Text = "0";
            // 
            // lblRandomStartingSeed
            // 
            this.lblRandomStartingSeed.BackColor = System.Drawing.SystemColors.Control;
            this.lblRandomStartingSeed.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblRandomStartingSeed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRandomStartingSeed.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRandomStartingSeed.Location = new System.Drawing.Point(46, 106);
            this.lblRandomStartingSeed.Name = "lblRandomStartingSeed";
            this.lblRandomStartingSeed.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblRandomStartingSeed.Size = new System.Drawing.Size(129, 17);
            this.lblRandomStartingSeed.TabIndex = 11;
            this.lblRandomStartingSeed.Text = "Random Starting Seed";
            this.lblRandomStartingSeed.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblFitModelGroupBox);
            this.panel1.Controls.Add(this.chkUseImpsAsConstraints);
            this.panel1.Controls.Add(this.optFitPairs);
            this.panel1.Controls.Add(this.optFitPairsAndPriors);
            this.panel1.Location = new System.Drawing.Point(33, 167);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(376, 100);
            this.panel1.TabIndex = 12;
            // 
            // lblFitModelGroupBox
            // 
            this.lblFitModelGroupBox.AutoSize = true;
            this.lblFitModelGroupBox.Location = new System.Drawing.Point(8, 9);
            this.lblFitModelGroupBox.Name = "lblFitModelGroupBox";
            this.lblFitModelGroupBox.Size = new System.Drawing.Size(50, 13);
            this.lblFitModelGroupBox.TabIndex = 3;
            this.lblFitModelGroupBox.Text = "Fit Model";
            // 
            // AcaHbSettingsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.txtRandomStartingSeed);
            this.Controls.Add(this.lblRandomStartingSeed);
            this.Controls.Add(this.chkCalibrateUtilities);
            this.Controls.Add(this.txtBurnInIters);
            this.Controls.Add(this.txtNumDraws);
            this.Controls.Add(this.lblNumDraws);
            this.Controls.Add(this.lblBurnInIters);
            this.Name = "AcaHbSettingsControl";
            this.Size = new System.Drawing.Size(423, 353);
            this.Load += new System.EventHandler(this.AcaHbSettingsControl_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// These three boxes are read and written through TextAsLong, so every value exchanged with
        /// the settings object is a long.
        /// </summary>
        private NumericTextBox txtBurnInIters;
        private NumericTextBox txtNumDraws;
        private Label lblNumDraws;
        private Label lblBurnInIters;
        private CheckBox chkCalibrateUtilities;
        private CheckBox chkUseImpsAsConstraints;
        private RadioButton optFitPairs;
        private RadioButton optFitPairsAndPriors;
        private NumericTextBox txtRandomStartingSeed;
        private Label lblRandomStartingSeed;
        private Panel panel1;
        private Label lblFitModelGroupBox;
    }
}
