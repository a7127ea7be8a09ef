namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;

    using BRASATEC.ZaldeVia.Classes;
    using BRASATEC.ZaldeVia.Extensions;
    using BRASATEC.ZaldeVia.Modules;

    [ExcludeFromCodeCoverage]
    public partial class AcaHbSettingsView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AcaHbSettingsView" /> class.
        /// </summary>
        public AcaHbSettingsView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets the analysis model.
        /// </summary>
        public AcaExerciseAnalysisModel AnalysisModel { get; private set; }

        /// <summary>
        /// Initializes with model.
        /// </summary>
        /// <param name="analysisModel">The analysis model.</param>
        public void Initialize(AcaExerciseAnalysisModel analysisModel)
        {
            // Must be called before Save, which dereferences AnalysisModel.
            this.AnalysisModel = analysisModel;

            _burnInIterationsTextBox.Value = AnalysisModel.HbSettings.NumBurnInIters;
            _numDrawsTextBox.Value = AnalysisModel.HbSettings.NumDraws;

            _calibrateUtilitiesCheckBox.Checked = AnalysisModel.CalibrateUtilities;

            // Setting Checked raises the CheckedChanged handlers, which also set the enabled state
            // of the importances checkbox.
            _fitPairsRadioButton.Checked = AnalysisModel.HbSettings.FitModel == EAcaHbFitModel.Enum.PAIRS;
            _fitPairsAndPriorsRadioButton.Checked = AnalysisModel.HbSettings.FitModel == EAcaHbFitModel.Enum.PAIRS_AND_PRIORS;
            _useImportancesAsConstraintsCheckBox.Checked = AnalysisModel.UseImpsAsConstraints;

            _randomStartingSeedTextBox.Value = AnalysisModel.HbSettings.RandomStartingSeed;
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public void Reset()
        {
            var settings = new AcaHbSettings();

            _burnInIterationsTextBox.Value = settings.NumBurnInIters;
            _numDrawsTextBox.Value = settings.NumDraws;
            _randomStartingSeedTextBox.Value = settings.RandomStartingSeed;

            // Only the radio matching the default fit model ends up checked; if the default
            // matched neither, both would be cleared.
            _fitPairsRadioButton.Checked = settings.FitModel == EAcaHbFitModel.Enum.PAIRS;
            _fitPairsAndPriorsRadioButton.Checked = settings.FitModel == EAcaHbFitModel.Enum.PAIRS_AND_PRIORS;
            // Reset always checks this box and clears calibration below, independent of
            // AcaHbSettings defaults; IsModified relies on these same fixed values.
            _useImportancesAsConstraintsCheckBox.Checked = true;

            _calibrateUtilitiesCheckBox.Checked = false;
        }

        /// <summary>
        /// Determines whether this instance is modified.
        /// </summary>
        /// <returns><c>true</c> if this instance is modified; otherwise, <c>false</c>.</returns>
        public bool IsModified()
        {
            var settings = new AcaHbSettings();

            // Compares against a fresh AcaHbSettings rather than the loaded model, so this reports
            // any departure from defaults, not unsaved edits. The fit model and importances box
            // are checked against fixed expectations (Pairs, checked) matching what Reset sets.
            return (Convert.ToInt32(_burnInIterationsTextBox.Value) != settings.NumBurnInIters) ||
                   (Convert.ToInt32(_numDrawsTextBox.Value) != settings.NumDraws) ||
                   (Convert.ToInt32(_randomStartingSeedTextBox.Value) != settings.RandomStartingSeed) ||
                   !_fitPairsRadioButton.Checked ||
                   !_useImportancesAsConstraintsCheckBox.Checked ||
                   _calibrateUtilitiesCheckBox.Checked;
        }

        /// <summary>
        /// Verifies this instance.
        /// </summary>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        public bool Verify()
        {
            // Checks run in display order and stop at the first failure, so only one field is
            // focused per call. Ranges: burn-in 0 to 1,000,000, draws 1 to 100,000, seed 0 to
            // 10,000.
            if (!_burnInIterationsTextBox.VerifyBetween(_burnInIterationsLabel.Text, 0, 1000000))
            {
                _burnInIterationsTextBox.Focus();
                return false;
            }

            // At least one draw per respondent is required, unlike burn-in and seed, which accept
            // zero.
            if (!_numDrawsTextBox.VerifyBetween(_numDrawsLabel.Text, 1, 100000))
            {
                _numDrawsTextBox.Focus();
                return false;
            }

            if (!_randomStartingSeedTextBox.VerifyBetween(_randomStartingSeedLabel.Text, 0, 10000))
            {
                _randomStartingSeedTextBox.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        public void Save()
        {
            // Call Verify first; values are copied as they stand, with no range checks here.
            AnalysisModel.HbSettings.NumBurnInIters = Convert.ToInt32(_burnInIterationsTextBox.Value);
            AnalysisModel.HbSettings.NumDraws = Convert.ToInt32(_numDrawsTextBox.Value);
            AnalysisModel.HbSettings.RandomStartingSeed = Convert.ToInt32(_randomStartingSeedTextBox.Value);

            AnalysisModel.CalibrateUtilities = _calibrateUtilitiesCheckBox.Checked;

            // UseImpsAsConstraints is written only under Pairs; with Pairs and Priors the checkbox
            // is disabled and the model keeps whatever value it already held. If neither radio
            // button is checked, FitModel is left unchanged.
            if (_fitPairsRadioButton.Checked)
            {
                AnalysisModel.HbSettings.FitModel = EAcaHbFitModel.Enum.PAIRS;
                AnalysisModel.UseImpsAsConstraints = _useImportancesAsConstraintsCheckBox.Checked;
            }
            else if (_fitPairsAndPriorsRadioButton.Checked)
            {
                AnalysisModel.HbSettings.FitModel = EAcaHbFitModel.Enum.PAIRS_AND_PRIORS;
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the FitPairsRadioButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">
        /// The <see cref="EventArgs" /> instance containing the event data.
        /// </param>
        private void FitPairsRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (_fitPairsRadioButton.Checked)
            {
                _useImportancesAsConstraintsCheckBox.Enabled = true;
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the FitPairsAndPriorsRadioButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">
        /// The <see cref="EventArgs" /> instance containing the event data.
        /// </param>
        private void FitPairsAndPriorsRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (_fitPairsAndPriorsRadioButton.Checked)
            {
                // Importances as constraints apply only to the Pairs model, so the option is
                // locked while Pairs and Priors is selected.
                _useImportancesAsConstraintsCheckBox.Enabled = false;
            }
        }
    }
}
