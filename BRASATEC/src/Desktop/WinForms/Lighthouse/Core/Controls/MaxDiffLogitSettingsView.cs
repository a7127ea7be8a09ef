/*
 * Shows the logit settings for a MaxDiff exercise and returns what the user edits. Initialize
 * copies each number field's value, default and limits from the settings objects, chooses the
 * best/worst option and sets both check boxes. Verify then checks the number fields, and the
 * read-only properties read the controls back. The combo box's selected index is treated as the
 * enum's numeric value in both directions. Until Initialize runs, the designer values (100
 * iterations, 1E-05 limit) are what the properties return.
 */
using System.Diagnostics.CodeAnalysis;

using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    [ExcludeFromCodeCoverage]
    internal partial class MaxDiffLogitSettingsView : System.Windows.Forms.UserControl
    {
        public MaxDiffLogitSettingsView()
        {
            InitializeComponent();
            // The combo box is created by InitializeComponent, so the helpers can only be built
            // over it after that call.
            ComboBoxHelper<MaxDiffIncludedResponses>.CreateHelpers(ref _bestWorstComboBox, EnumerationExtensions.GetValues<MaxDiffIncludedResponses>());
        }

        public void Initialize(MaxDiffLatentClassSettings logitSettings, MaxDiffExercise exercise, bool showCovariances, bool showOnTheFlyScores)
        {
            // The current value comes from casting through Setting<int>; the limits set below
            // replace the designer's 1 to 1000 range.
            _maxIterationsNumberSetting.Value = (int)(Setting<int>)logitSettings.MaxIterations;
            _maxIterationsNumberSetting.Default = logitSettings.MaxIterations.Default;
            _maxIterationsNumberSetting.Min = logitSettings.MaxIterations.Min;
            _maxIterationsNumberSetting.Max = logitSettings.MaxIterations.Max;

            _convergenceNumberSetting.Value = (double)(Setting<double>)logitSettings.ConvergenceLimit;
            _convergenceNumberSetting.Default = logitSettings.ConvergenceLimit.Default;
            _convergenceNumberSetting.Min = logitSettings.ConvergenceLimit.Min;
            _convergenceNumberSetting.Max = logitSettings.ConvergenceLimit.Max;

            // A best-only exercise always shows BestOnly, whatever the saved setting says;
            // otherwise the saved choice's numeric value becomes the index.
            _bestWorstComboBox.SelectedIndex = (int)(exercise.MaxDiffResponseType == MaxDiffIncludedResponses.BestOnly ? MaxDiffIncludedResponses.BestOnly : logitSettings.IncludedResponses);
            // The best/worst choice can only be changed when the exercise collected both answers;
            // otherwise the value shown (best only for a best-only exercise) is returned unchanged.
            _bestWorstLabel.Enabled = exercise.MaxDiffResponseType == MaxDiffIncludedResponses.BestAndWorst;
            _bestWorstComboBox.Enabled = exercise.MaxDiffResponseType == MaxDiffIncludedResponses.BestAndWorst;

            _showCovarianceMatrixCheckBox.Checked = showCovariances;

            _recreateOnTheFlyCheckBox.Checked = showOnTheFlyScores;
        }

        /// <summary>
        /// Stops at the first invalid field and writes its message to results; when both fields are
        /// valid, results is left as passed in.
        /// </summary>
        public bool Verify(ref string results)
        {
            if (!_maxIterationsNumberSetting.IsValid())
            {
                results = "Max Number of Iterations must be between 1 and 100";
                return false;
            }

            if (!_convergenceNumberSetting.IsValid())
            {
                results = "Convergence Limit must be between 0.00001 and 10";
                return false;
            }

            return true;
        }


        /// <summary>
        /// The number field holds a double, so the iteration count is converted to int here.
        /// </summary>
        public int MaxIterations => _maxIterationsNumberSetting.Value.ToInt32OrDefault();

        public double ConvergenceLimit => _convergenceNumberSetting.Value;


        /// <summary>
        /// Reverses the mapping in Initialize, so the combo items must stay in the enum's numeric
        /// order.
        /// </summary>
        public MaxDiffIncludedResponses IncludedResponses => (MaxDiffIncludedResponses)_bestWorstComboBox.SelectedIndex;

        public bool ShowCovarianceMatrix => _showCovarianceMatrixCheckBox.Checked;

        public bool RecreateOnTheFly => _recreateOnTheFlyCheckBox.Checked;
    }
}
