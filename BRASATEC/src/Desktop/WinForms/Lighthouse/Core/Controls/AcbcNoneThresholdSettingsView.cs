/*
 * A settings panel that edits a buy/no-buy threshold and picks which compatible utility run to
 * use. Initialize must run first, since it stores the exercise and analysis model that Verify and
 * Save dereference, and it fills the run list from the model. The caller then uses Verify to check
 * the input before Save writes both values back into the analysis model's NoneThresholdSettings.
 * Reset and IsModified share the same defaults: a threshold of 3 and the first run in the list.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public partial class AcbcNoneThresholdSettingsView : UserControl
    {
        private AcbcExercise _exercise;
        private AcbcExerciseAnalysisModel _analysisModel;
        private string[] _utilityRunLabels;

        public AcbcNoneThresholdSettingsView()
        {
            this.InitializeComponent();
        }

        public void Initialize(AcbcExercise exercise, AcbcExerciseAnalysisModel analysisModel, 
            System.Collections.Generic.IEnumerable<IConjointAnalysisModel> conjointAnalysisModels)
        {
            this._exercise = exercise;
            this._analysisModel = analysisModel;
            // Keeps only the names of AcbcHb and AcbcMonotoneRegression runs; other analysis types
            // are never offered.
            this._utilityRunLabels = conjointAnalysisModels.Where(v => v.AnalysisType.IsOneOf(AnalysisType.AcbcHb, AnalysisType.AcbcMonotoneRegression)).Select(v => v.Name).ToArray();
            this._thresholdNumericTextBox.Value = this._analysisModel.NoneThresholdSettings.Threshold;
            if (this._utilityRunLabels?.Any() == true)
            {
                this._selectedUtilitiesComboBox.Enabled = true;
                this._selectedUtilitiesComboBox.Items.AddRange(this._utilityRunLabels);
                if (this._selectedUtilitiesComboBox.Items.Count > 0)
                {
                    // If the stored run name is empty or no longer in the list, the first run is
                    // selected instead. For example, a stored "Run B" that is now missing falls
                    // back to Items[0].
                    if (string.IsNullOrEmpty(this._analysisModel.NoneThresholdSettings.UtilityRunName) || !this._selectedUtilitiesComboBox.Items.Contains(this._analysisModel.NoneThresholdSettings.UtilityRunName))
                    {
                        this._selectedUtilitiesComboBox.SelectedItem = this._selectedUtilitiesComboBox.Items[0];
                    }
                    else
                    {
                        this._selectedUtilitiesComboBox.SelectedItem = this._analysisModel.NoneThresholdSettings.UtilityRunName; 
                    }
                }
                this._selectedUtilitiesWarningLabel.Visible = false;
            }
            else
            {
                // With no compatible runs the combo stays empty and disabled, so Save later writes
                // an empty run name.
                this._selectedUtilitiesComboBox.Enabled = false;
                this._selectedUtilitiesWarningLabel.Visible = true;
            }
        }
        
        public void Reset()
        {
            // These defaults must match the values IsModified compares against.
            this._thresholdNumericTextBox.Text = "3";
            if (this._selectedUtilitiesComboBox.Items?.Count > 0)
            {
                this._selectedUtilitiesComboBox.SelectedIndex = 0;
            }
        }

        public bool IsModified()
        {
            // For example, threshold 3 with index 0 gives false, and threshold 4 gives true.
            return Convert.ToDouble(this._thresholdNumericTextBox.Value) != 3 || (this._selectedUtilitiesComboBox.Items.Count > 0 && this._selectedUtilitiesComboBox.SelectedIndex != 0);
        }
        
        public bool Verify()
        {
            // Checks the threshold against 1 and the number of scale text entries, so a five-entry
            // scale sets an upper bound of 5.
            if (!this._thresholdNumericTextBox.VerifyBetween(_thresholdLabel.Text, 1, this._exercise.CalibrationSettings.ScaleText.Count))
            {
                this._thresholdNumericTextBox.Focus();
                return false;
            }

            // An index of -1 means that runs exist but none is selected.
            if (this._selectedUtilitiesComboBox.Items.Count > 0 && this._selectedUtilitiesComboBox.SelectedIndex == -1)
            {
                this._selectedUtilitiesComboBox.Focus(); 
                return false;
            }
            return true;
        }

        public void Save()
        {
            this._analysisModel.NoneThresholdSettings.Threshold = Convert.ToDouble(this._thresholdNumericTextBox.Value);
            // Call only after Verify succeeds, because SelectedItem is dereferenced here.
            if (this._selectedUtilitiesComboBox.Items.Count > 0)
            {
                this._analysisModel.NoneThresholdSettings.UtilityRunName = this._selectedUtilitiesComboBox.SelectedItem.ToString();
            }
            else
            {
                this._analysisModel.NoneThresholdSettings.UtilityRunName = string.Empty;
            }
        }
    }
}
