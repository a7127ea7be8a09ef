/*
 * Sets the buy/no-buy threshold and chooses which utility run supplies utilities for the none
 * threshold. The constructor keeps only HB or monotone-regression runs of the same exercise and
 * throws when none remain. The Load handler then shows the stored threshold and run. Save writes
 * both values straight into the AcbcNoneThresholdSettings of the passed exercise analysis. It
 * reads SelectedItem, which is null with no run selected, so Verify guards it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.ViewModels;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls {
    public partial class NoneThresholdSettings : UserControl {
        private readonly string[] m_lstUtilityRunNames = null;
        private readonly AcbcExerciseAna m_oExerciseAna = null;
        private readonly AcbcExercise m_oExercise = null;
        private readonly IDialogService _dialogService;

        public NoneThresholdSettings(System.Collections.Generic.IEnumerable<UtilityRunModel> utilityRuns, AcbcExerciseAna oExAna, AcbcExercise oEx,
                                        IDialogService dialogService) {
            _dialogService = dialogService;
            InitializeComponent();
            this.m_oExercise = oEx;
            this.m_oExerciseAna = oExAna;
            // Runs are matched by exercise name equal to oEx.Name and by analysis option ACBC_HB
            // or ACBC_MONOREG. ToArray copies the names once, so later changes to utilityRuns are
            // not seen.
            this.m_lstUtilityRunNames = (from v in utilityRuns
                                         where (v.Exercise.ExerciseName == oEx.Name) &&
                                         (v.Exercise.SelectedAnalysisOption == BRASATEC.ZaldeVia.Modules.AnalysisSettingsEnum.ACBC_HB || v.Exercise.SelectedAnalysisOption == BRASATEC.ZaldeVia.Modules.AnalysisSettingsEnum.ACBC_MONOREG)
                                         select v.RunName).ToArray<string>();

            if (!this.m_lstUtilityRunNames.Any()) {
                throw new Exception("No compatible utility runs found.  None threshold calculations require an HB or Monotone Regression utility run with calibration questions used in the questionnaire.");
            }
            else {
                this.cboSelectedUtilityRun.Items.AddRange(this.m_lstUtilityRunNames);
            }
        }

        public void Save() {
            this.m_oExerciseAna.AcbcNoneThresholdSettings.Threshold = this.txtThreshold.TextAsDouble;
            this.m_oExerciseAna.AcbcNoneThresholdSettings.UtilityRunName = this.cboSelectedUtilityRun.SelectedItem.ToString();
        }

        public bool Verify() {
            // The threshold must lie between 1 and the count of calibration scale text entries.
            // With five entries, 1 to 5 passes and 6 fails.
            if (this.txtThreshold.VerifyBetween(_dialogService, lblThreshold.Text, 1, this.m_oExercise.CalibrationSettings.ScaleText.Count) == false) {
                this.txtThreshold.Focus();
                return false;
            }
            // This is checked second, so a bad threshold is reported before a missing run.
            if(this.cboSelectedUtilityRun.SelectedIndex == -1) {
                this.cboSelectedUtilityRun.Focus();
                return false;
            }
            return true;
        }

        public void Reset() {
            // The defaults are threshold 3 and the first run, the same values IsModified compares
            // against.
            this.txtThreshold.Text = "3";
            this.cboSelectedUtilityRun.SelectedIndex = 0;
        }

        public bool IsModified() {
            // This compares against the Reset defaults rather than the stored settings, so a
            // stored threshold of 4 counts as modified.
            return (this.txtThreshold.TextAsDouble != 3 || this.cboSelectedUtilityRun.SelectedIndex != 0);
        }

        private void NoneThresholdSettings_Load(object sender, EventArgs e) {
            this.txtThreshold.AllowDecimal = true;
            // This overrides the designer, which allowed negatives. Load runs after the
            // constructor, so this setting wins.
            this.txtThreshold.AllowNegative = false;
            this.txtThreshold.TextAsDouble = this.m_oExerciseAna.AcbcNoneThresholdSettings.Threshold;
            this.txtThreshold.Left = this.lblThreshold.Right + 5;

            if (this.cboSelectedUtilityRun.Items.Count > 0) {
                // Falls back to the first run when no name is stored or the stored name is not
                // among the filtered runs.
                this.cboSelectedUtilityRun.SelectedItem = string.IsNullOrEmpty(m_oExerciseAna.AcbcNoneThresholdSettings.UtilityRunName) || !this.cboSelectedUtilityRun.Items.Contains(m_oExerciseAna.AcbcNoneThresholdSettings.UtilityRunName) ? this.cboSelectedUtilityRun.Items[0] : m_oExerciseAna.AcbcNoneThresholdSettings.UtilityRunName;
            }
        }
    }
}
