/*
 * Lets a wizard page edit the scale minimum and maximum, scale direction and response coding of a
 * CVA analysis, copying values between an analysis model and the page's controls. Initialize must
 * come first: it stores the exercise and model that GetStatus, Reset, Verify and Save all read,
 * then fills the controls through ModelToUI. Save converts the control values without checking
 * them; the range rules live only in Verify. A model whose minimum equals its maximum (Reset
 * writes 0 and 0) means no override, so the exercise's own scale is shown and later saved back as
 * zeros.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BRASATEC.Analysis.Build.Cva.Abstractions;
using BRASATEC.Data.Cva.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    /// <summary>
    /// User control for the Scale Settings page of the CVA Analysis Setup Wizard.
    /// Allows the user to specify min/max scale values, scale direction, and recode method.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class CvaScaleSettingsUserControl : UserControl
    {
        #region Private_Properties

        /// <summary>
        /// Both stay null until Initialize runs, so calling any other public method first throws a
        /// NullReferenceException.
        /// </summary>
        private CvaExercise _exercise;
        private CvaExerciseAnalysisModel _analysisModel;

        #endregion

        #region Constructor

        public CvaScaleSettingsUserControl()
        {
            // Creates every child control; the methods below dereference them, so this must run
            // before Initialize.
            InitializeComponent();
        }

        #endregion

        #region Public_Functions

        /// <summary>
        /// Initializes the control with the exercise and analysis model.
        /// </summary>
        public void Initialize(CvaExercise exercise, CvaExerciseAnalysisModel analysisModel)
        {
            _exercise = exercise;
            _analysisModel = analysisModel;

            ModelToUI();
        }

        /// <summary>
        /// Gets the status text for the Status/Modify tab.
        /// </summary>
        public string GetStatus()
        {
            // Compares the live control values rather than the model, so unsaved edits already
            // count; for an exercise scale of 1 to 9, boxes at 1 and 9 with Logit and the first
            // direction give "Default", and a maximum of 10 gives "Modified".
            _exercise.GetScaleMinMax(out double min, out double max);

            return Convert.ToDouble(_scaleMinNumericTextBox.Value) != min ||
                   Convert.ToDouble(_scaleMaxNumericTextBox.Value) != max ||
                   _recodeMethodComboBox.SelectedIndex != 2 ||
                   _scaleDirectionComboBox.SelectedIndex != 0 ?
                "Modified" : "Default";
        }

        /// <summary>
        /// Resets the values to the default value.
        /// </summary>
        public void Reset()
        {
            // Zero for both bounds makes ModelToUI fall back to the exercise scale, and Logit with
            // Standard are the same values GetStatus treats as default.
            _analysisModel.ScaleMin = 0;
            _analysisModel.ScaleMax = 0;
            _analysisModel.ScaleDirection = CvaScaleDirection.Standard;
            _analysisModel.ResponseCoding = CvaResponseCoding.Logit;

            ModelToUI();
        }

        /// <summary>
        /// Verifies the user input.
        /// </summary>
        public bool Verify()
        {
            // Checks run in order (minimum range, maximum range, then maximum above minimum), and
            // the first failure focuses its box and stops.
            if (!_scaleMinNumericTextBox.VerifyBetween(_scaleMinLabel.Text, -9999, 9999))
            {
                _scaleMinNumericTextBox.Focus();
                return false;
            }

            if (!_scaleMaxNumericTextBox.VerifyBetween(_scaleMaxLabel.Text, -9999, 9999))
            {
                _scaleMaxNumericTextBox.Focus();
                return false;
            }

            // Strictly greater: with 5 and 5 this fails, which also keeps equal bounds out of the
            // model, where ModelToUI would read them as not set.
            if (!_scaleMaxNumericTextBox.VerifyGreaterThan(_scaleMaxLabel.Text, Convert.ToDouble(_scaleMinNumericTextBox.Value)))
            {
                _scaleMaxNumericTextBox.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Saves the user input to the model.
        /// </summary>
        public void Save()
        {
            _analysisModel.ScaleMin = Convert.ToDouble(_scaleMinNumericTextBox.Value);
            _analysisModel.ScaleMax = Convert.ToDouble(_scaleMaxNumericTextBox.Value);

            _exercise.GetScaleMinMax(out double min, out double max);

            // If the scale min/max matches the exercise defaults, clear the analysis model
            // to indicate no override (default will be used)
            if (_analysisModel.ScaleMin == min && _analysisModel.ScaleMax == max)
            {
                _analysisModel.ScaleMin = 0;
                _analysisModel.ScaleMax = 0;
            }

            // Only index 1 gives Reversed; index 0 or no selection (-1) gives Standard.
            _analysisModel.ScaleDirection = _scaleDirectionComboBox.SelectedIndex == 1 ?
                CvaScaleDirection.Reversed : CvaScaleDirection.Standard;

            // Indexes follow the designer items None, Zero-Centered, Logit; no selection falls to
            // None. The value is written even when the combo box is hidden for the analysis type.
            _analysisModel.ResponseCoding = _recodeMethodComboBox.SelectedIndex switch
            {
                1 => CvaResponseCoding.ZeroCentered,
                2 => CvaResponseCoding.Logit,
                _ => CvaResponseCoding.None
            };
        }

        #endregion

        #region Private_Functions

        /// <summary>
        /// Copies values from the analysis model to the UI controls.
        /// </summary>
        private void ModelToUI()
        {
            var scaleMin = _analysisModel.ScaleMin;
            var scaleMax = _analysisModel.ScaleMax;

            // Any equal pair counts as unset, not only 0 and 0: a model holding 3 and 3 shows the
            // exercise range instead.
            if (scaleMin == scaleMax) //if not set, try to find it in the exercise
            {
                _exercise.GetScaleMinMax(out scaleMin, out scaleMax);
            }

            _scaleMinNumericTextBox.Value = scaleMin;
            _scaleMaxNumericTextBox.Value = scaleMax;

            // Cleared first so that calling this again, as Reset does, does not add the entries
            // twice; in both wordings index 0 stands for Standard and index 1 for Reversed.
            _scaleDirectionComboBox.Items.Clear();

            if (_exercise.DesignParams.TaskType == CvaTaskType.PairwiseComparison)
            {
                _scaleDirectionComboBox.Items.AddRange(["Highest Number on Right", "Lowest Number on Right"]);
            }
            else
            {
                _scaleDirectionComboBox.Items.AddRange(["Highest Number Best", "Lowest Number Best"]);
            }

            _scaleDirectionComboBox.SelectedIndex = _analysisModel.ScaleDirection == CvaScaleDirection.Reversed ? 1 : 0;

            // The recode choice is shown only for the HB and OLS analysis types, but its selection
            // is still set below so that Save writes a consistent value.
            _recodeMethodLabel.Visible = _analysisModel.AnalysisType.IsOneOf(AnalysisType.CvaHb, AnalysisType.CvaOls);
            _recodeMethodComboBox.Visible = _recodeMethodLabel.Visible;

            // Reverse of the mapping in Save, so a Save right after this stores the same coding it
            // read.
            _recodeMethodComboBox.SelectedIndex = _analysisModel.ResponseCoding switch
            {
                CvaResponseCoding.ZeroCentered => 1,
                CvaResponseCoding.Logit => 2,
                _ => 0
            };

            // Monotone regression note
            _monotoneRegressionNoteLabel.Visible = _analysisModel.AnalysisType == AnalysisType.CvaMonotoneRegression;
        }

        #endregion

        #region Component_Designer_generated_code

        /// <summary>
        /// Fields below are created in InitializeComponent and are null before it runs.
        /// </summary>
        private IContainer? components = null;
        private ComboBox? _scaleDirectionComboBox;
        private ComboBox? _recodeMethodComboBox;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox? _scaleMinNumericTextBox;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox? _scaleMaxNumericTextBox;

        private Label? _scaleDirectionLabel;
        private Label? _scaleMinLabel;
        private Label? _scaleMaxLabel;
        private Label? _instructionsLabel;
        private Label? _recodeMethodLabel;
        private Label? _monotoneRegressionNoteLabel;

        private TableLayoutPanel? _mainTableLayoutPanel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the child controls belong to the table
            // panel and go with the base disposal.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._scaleDirectionComboBox = new ComboBox();
            this._recodeMethodComboBox = new ComboBox();
            this._scaleMinNumericTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this._scaleMaxNumericTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this._scaleDirectionLabel = new Label();
            this._scaleMinLabel = new Label();
            this._scaleMaxLabel = new Label();
            this._instructionsLabel = new Label();
            this._recodeMethodLabel = new Label();
            this._monotoneRegressionNoteLabel = new Label();
            this._mainTableLayoutPanel = new TableLayoutPanel();
            this._mainTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();

            // 
            // _scaleDirectionComboBox
            // 
            this._scaleDirectionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._scaleDirectionComboBox.Location = new System.Drawing.Point(137, 78);
            this._scaleDirectionComboBox.Name = "_scaleDirectionComboBox";
            this._scaleDirectionComboBox.Size = new System.Drawing.Size(153, 21);
            this._scaleDirectionComboBox.TabIndex = 6;

            // 
            // _recodeMethodComboBox
            // 
            this._recodeMethodComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._recodeMethodComboBox.Items.AddRange(new object[] { "None", "Zero-Centered", "Logit" });
            this._recodeMethodComboBox.Location = new System.Drawing.Point(137, 105);
            this._recodeMethodComboBox.Name = "_recodeMethodComboBox";
            this._recodeMethodComboBox.Size = new System.Drawing.Size(153, 21);
            this._recodeMethodComboBox.TabIndex = 8;

            // 
            // _scaleMinNumericTextBox
            // 
            this._scaleMinNumericTextBox.AllowDecimal = true;
            this._scaleMinNumericTextBox.AllowNegative = true;
            this._scaleMinNumericTextBox.Location = new System.Drawing.Point(137, 26);
            this._scaleMinNumericTextBox.MaxLength = 6;
            this._scaleMinNumericTextBox.Name = "_scaleMinNumericTextBox";
            this._scaleMinNumericTextBox.Size = new System.Drawing.Size(73, 20);
            this._scaleMinNumericTextBox.TabIndex = 2;
            this._scaleMinNumericTextBox.Text = "0";
            this._scaleMinNumericTextBox.TextAlign = HorizontalAlignment.Right;

            // 
            // _scaleMaxNumericTextBox
            // 
            this._scaleMaxNumericTextBox.AllowDecimal = true;
            this._scaleMaxNumericTextBox.AllowNegative = true;
            this._scaleMaxNumericTextBox.Location = new System.Drawing.Point(137, 52);
            this._scaleMaxNumericTextBox.MaxLength = 5;
            this._scaleMaxNumericTextBox.Name = "_scaleMaxNumericTextBox";
            this._scaleMaxNumericTextBox.Size = new System.Drawing.Size(73, 20);
            this._scaleMaxNumericTextBox.TabIndex = 4;
            this._scaleMaxNumericTextBox.Text = "0";
            this._scaleMaxNumericTextBox.TextAlign = HorizontalAlignment.Right;

            // 
            // _scaleDirectionLabel
            // 
            this._scaleDirectionLabel.AutoSize = true;
            this._scaleDirectionLabel.Dock = DockStyle.Fill;
            this._scaleDirectionLabel.Location = new System.Drawing.Point(20, 78);
            this._scaleDirectionLabel.Margin = new Padding(20, 3, 3, 3);
            this._scaleDirectionLabel.Name = "_scaleDirectionLabel";
            this._scaleDirectionLabel.Size = new System.Drawing.Size(111, 21);
            this._scaleDirectionLabel.TabIndex = 5;
            this._scaleDirectionLabel.Text = "Scale Direction";
            this._scaleDirectionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            // 
            // _scaleMinLabel
            // 
            this._scaleMinLabel.AutoSize = true;
            this._scaleMinLabel.Dock = DockStyle.Fill;
            this._scaleMinLabel.Location = new System.Drawing.Point(20, 26);
            this._scaleMinLabel.Margin = new Padding(20, 3, 3, 3);
            this._scaleMinLabel.Name = "_scaleMinLabel";
            this._scaleMinLabel.Size = new System.Drawing.Size(111, 20);
            this._scaleMinLabel.TabIndex = 1;
            this._scaleMinLabel.Text = "Minimum Scale Value";
            this._scaleMinLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            // 
            // _scaleMaxLabel
            // 
            this._scaleMaxLabel.AutoSize = true;
            this._scaleMaxLabel.Dock = DockStyle.Fill;
            this._scaleMaxLabel.Location = new System.Drawing.Point(20, 52);
            this._scaleMaxLabel.Margin = new Padding(20, 3, 3, 3);
            this._scaleMaxLabel.Name = "_scaleMaxLabel";
            this._scaleMaxLabel.Size = new System.Drawing.Size(111, 20);
            this._scaleMaxLabel.TabIndex = 3;
            this._scaleMaxLabel.Text = "Maximum Scale Value";
            this._scaleMaxLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            // 
            // _instructionsLabel
            // 
            this._instructionsLabel.AutoSize = true;
            this._mainTableLayoutPanel.SetColumnSpan(this._instructionsLabel, 3);
            this._instructionsLabel.Dock = DockStyle.Fill;
            this._instructionsLabel.Location = new System.Drawing.Point(3, 0);
            this._instructionsLabel.Margin = new Padding(3, 0, 3, 10);
            this._instructionsLabel.Name = "_instructionsLabel";
            this._instructionsLabel.Size = new System.Drawing.Size(394, 13);
            this._instructionsLabel.TabIndex = 0;
            this._instructionsLabel.Text = "Specify the min and max values used in your CVA questionnaire:";

            // 
            // _recodeMethodLabel
            // 
            this._recodeMethodLabel.AutoSize = true;
            this._recodeMethodLabel.Dock = DockStyle.Fill;
            this._recodeMethodLabel.Location = new System.Drawing.Point(20, 105);
            this._recodeMethodLabel.Margin = new Padding(20, 3, 3, 3);
            this._recodeMethodLabel.Name = "_recodeMethodLabel";
            this._recodeMethodLabel.Size = new System.Drawing.Size(111, 21);
            this._recodeMethodLabel.TabIndex = 7;
            this._recodeMethodLabel.Text = "Recode Method";
            this._recodeMethodLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            // 
            // _monotoneRegressionNoteLabel
            // 
            this._monotoneRegressionNoteLabel.AutoSize = true;
            this._mainTableLayoutPanel.SetColumnSpan(this._monotoneRegressionNoteLabel, 3);
            this._monotoneRegressionNoteLabel.Dock = DockStyle.Fill;
            this._monotoneRegressionNoteLabel.Location = new System.Drawing.Point(3, 139);
            this._monotoneRegressionNoteLabel.Margin = new Padding(3, 10, 3, 3);
            this._monotoneRegressionNoteLabel.Name = "_monotoneRegressionNoteLabel";
            this._monotoneRegressionNoteLabel.Size = new System.Drawing.Size(394, 26);
            this._monotoneRegressionNoteLabel.TabIndex = 9;
            this._monotoneRegressionNoteLabel.Text = "NOTE:  Monotone Regression should only be used for ranking data.  Use OLS for ratings.";

            // 
            // _mainTableLayoutPanel
            // 
            this._mainTableLayoutPanel.ColumnCount = 3;
            this._mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._mainTableLayoutPanel.Controls.Add(this._instructionsLabel, 0, 0);
            this._mainTableLayoutPanel.Controls.Add(this._recodeMethodComboBox, 1, 4);
            this._mainTableLayoutPanel.Controls.Add(this._scaleDirectionComboBox, 1, 3);
            this._mainTableLayoutPanel.Controls.Add(this._recodeMethodLabel, 0, 4);
            this._mainTableLayoutPanel.Controls.Add(this._monotoneRegressionNoteLabel, 0, 5);
            this._mainTableLayoutPanel.Controls.Add(this._scaleMinLabel, 0, 1);
            this._mainTableLayoutPanel.Controls.Add(this._scaleDirectionLabel, 0, 3);
            this._mainTableLayoutPanel.Controls.Add(this._scaleMaxNumericTextBox, 1, 2);
            this._mainTableLayoutPanel.Controls.Add(this._scaleMinNumericTextBox, 1, 1);
            this._mainTableLayoutPanel.Controls.Add(this._scaleMaxLabel, 0, 2);
            this._mainTableLayoutPanel.Dock = DockStyle.Fill;
            this._mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.RowCount = 7;
            this._mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this._mainTableLayoutPanel.Size = new System.Drawing.Size(400, 300);
            this._mainTableLayoutPanel.TabIndex = 0;

            // 
            // CvaScaleSettingsUserControl
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this._mainTableLayoutPanel);
            this.Name = "CvaScaleSettingsUserControl";
            this.Size = new System.Drawing.Size(400, 300);
            this._mainTableLayoutPanel.ResumeLayout(false);
            this._mainTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
