/*
 * Edits the settings of one AcaExercise: priors randomization, the source of prior importances,
 * the pairs section and the calibration section. Initialize copies the exercise's values into the
 * controls. A stored -1, or an exercise with no questions yet, is shown as an empty box. Verify
 * checks single fields and the rules between them, shows a dialog and focuses the first bad field.
 * It also records whether fully empty pairs or calibration boxes mean "use recommended values".
 * Save reads those flags, fills in recommended values if needed, and writes everything back. So
 * the order is Initialize, then Verify, then Save; without a Verify the flags stay false.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Extensions;
using LighthouseStudio.Core.WPF.Views.Aca;
using LighthouseStudio.Core.ViewModels.Aca;
using BRASATEC.Extensions.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Desktop.Wpf.Application;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    [ExcludeFromCodeCoverage]
    public partial class AcaExerciseSettingsView : UserControl
    {
        /// <summary>
        /// Bounds used by Verify. MinPairMaxAtts is also the smallest attribute count the two
        /// Restore Defaults buttons accept.
        /// </summary>
        private const int MinGroupMeansPrelimResps = 1;
        private const int MaxGroupMeansPrelimResps = 9999;
        private const int MinPairMaxAtts = 2;
        private const int MaxNumPairs = 50;
        private const int MaxNumPairsPerStage = 50;
        private const int MinAttsFirstPairStage = 2;
        private const int MaxAttsFirstPairStage = 5;
        private const int MinAttsLastPairStage = 2;
        private const int MaxAttsLastPairStage = 5;
        private const int MinNumCalibs = 3;
        private const int MaxNumCalibs = 8;
        private const int MinAttsInCalibs = 2;
        private const int MaxAttsInCalibs = 8;
        /// <summary>
        /// True only while Initialize runs. Setting Checked there raises the CheckedChanged
        /// handlers, and WarnAdvancedImportances checks this flag so loading an exercise shows no
        /// warning dialogs.
        /// </summary>
        private bool _isInitializing;
        private ILighthouseProject _lighthouseProject;
        private bool _isNewExercise;
        /// <summary>
        /// Passed unchanged to both SetNumQuestions calls in Save; Initialize defaults it to -1.
        /// </summary>
        private int _preferredQIdx;
        /// <summary>
        /// Set by Verify when all five pairs boxes are empty. Save then fills those boxes with
        /// recommended values before reading them.
        /// </summary>
        private bool _calcPairsOnSave;
        /// <summary>
        /// Set by Verify when both calibration boxes are empty. Save then fills them with
        /// recommended values before reading them.
        /// </summary>
        private bool _calcCalibsOnSave;

        public AcaExerciseSettingsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null until Initialize runs. Verify, Save and the button handlers all dereference it, so
        /// Initialize must come first.
        /// </summary>
        public AcaExercise AcaExercise { get; private set; }

        /// <summary>
        /// The Par*, CalMaxAtts and question-count values use an empty box for "not set". Verify
        /// later treats a fully empty section as a request for recommended values.
        /// </summary>
        public void Initialize(AcaExercise exercise, ILighthouseProject lighthouseProject, bool isNewExercise, int preferredQIdx = -1)
        {
            AcaExercise = exercise;
            _lighthouseProject = lighthouseProject;
            _isNewExercise = isNewExercise;
            _preferredQIdx = preferredQIdx;

            // Set before the first Checked assignment so the handlers it triggers stay silent. The
            // finally block clears it even if reading the exercise throws.
            _isInitializing = true;
            try
            {
                _randomizeLevelsInRatingsCheckBox.Checked = AcaExercise.ACARatTemplate.RandomizeLevelOrder;
                _randomizeAttributesInRatingsAndPairsCheckBox.Checked = AcaExercise.RandomizePriors;
                // The checkbox is the inverse of UseDefaultImportances. If this changes its state,
                // its handler also refreshes which importance controls are enabled.
                _useAlternativeImportancesCheckBox.Checked = !AcaExercise.UseDefaultImportances;
                // If ImportancesSource matches none of the three values, no radio button is
                // checked. Verify then rejects the settings whenever the advanced importances
                // checkbox is on.
                if (AcaExercise.ImportancesSource == AcaImportancesSource.GroupMeans)
                {
                    _useGroupMeansAsImportancesRadioButton.Checked = true;
                }
                else if (AcaExercise.ImportancesSource == AcaImportancesSource.Equal)
                {
                    _setImportancesEqualRadioButton.Checked = true;
                }
                else if (AcaExercise.ImportancesSource == AcaImportancesSource.Script)
                {
                    _useImportancesFromQuestionRadioButton.Checked = true;
                }
                _minimumRespondentsForGroupMeansTextBox.Text = AcaExercise.ImpGroupMeansPrelimResps.ToString();
                // Called here as well because CheckedChanged fires only on a change. A checkbox
                // that keeps its default state would otherwise leave the dependent controls
                // enabled or disabled to match a previous exercise.
                RefreshImportanceFormatControls();

                if (AcaExercise.ParMaxAtts == -1)
                {
                    _maxAttributeInPairsTextBox.Text = "";
                }
                else
                {
                    _maxAttributeInPairsTextBox.Value = AcaExercise.ParMaxAtts;
                }
                // The pairs count comes from the exercise's current pair questions, not a stored
                // setting. An exercise with no questions at all shows an empty box.
                if (AcaExercise.HasAnyQuestions())
                {
                    _maxPairsQuestionsTextBox.Value = AcaExercise.GetNumQuestions(QuestionType.AcaPair);
                }
                else
                {
                    _maxPairsQuestionsTextBox.Text = "";
                }
                if (AcaExercise.ParNumPairsPerStage == -1)
                {
                    _numPairsInEachStageTextBox.Text = "";
                }
                else
                {
                    _numPairsInEachStageTextBox.Value = AcaExercise.ParNumPairsPerStage;
                }
                if (AcaExercise.ParNumAttsAtFirstStage == -1)
                {
                    _numAttributesInFirstStageTextBox.Text = "";
                }
                else
                {
                    _numAttributesInFirstStageTextBox.Value = AcaExercise.ParNumAttsAtFirstStage;
                }
                if (AcaExercise.ParNumAttsAtLastStage == -1)
                {
                    _numAttributesInLastStageTextBox.Text = "";
                }
                else
                {
                    _numAttributesInLastStageTextBox.Value = AcaExercise.ParNumAttsAtLastStage;
                }
                // Inverse mapping: the checkbox is ticked when the template does not sort
                // attributes. The same holds for calibrations below.
                _randomizeAttributesInPairsCheckBox.Checked = !AcaExercise.ACAParTemplate.SortAttributes;

                if (AcaExercise.HasAnyQuestions())
                {
                    _numCalibrationsTextBox.Value = AcaExercise.GetNumQuestions(QuestionType.AcaCalibration);
                }
                else
                {
                    _numCalibrationsTextBox.Text = "";
                }
                if (AcaExercise.CalMaxAtts == -1)
                {
                    _numAttributesInCalibrationsTextBox.Text = "";
                }
                else
                {
                    _numAttributesInCalibrationsTextBox.Value = AcaExercise.CalMaxAtts;
                }
                _randomizeAttributesInCalibrationsCheckBox.Checked = !AcaExercise.ACACalTemplate.SortAttributes;
            }
            finally
            {
                _isInitializing = false;
            }
        }

        /// <summary>
        /// Returns false at the first failed check, after showing a message and focusing the field.
        /// The checks run in this order: importances, pairs, calibrations, then the Yes/No
        /// confirmations for zero counts. As a side effect it sets both calc-on-save flags that
        /// Save depends on.
        /// </summary>
        public bool Verify()
        {
            // Check Importances.
            if (_useAlternativeImportancesCheckBox.Checked && !_useGroupMeansAsImportancesRadioButton.Checked && !_setImportancesEqualRadioButton.Checked && !_useImportancesFromQuestionRadioButton.Checked)
            {
                // Reached when advanced importances are on but no source is selected, for example
                // after Initialize met an unrecognized ImportancesSource.
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please select a Prior Importances Source.", "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None);
                _useAlternativeImportancesCheckBox.Focus();
                return (false);
            }
            // The preliminary respondent count (1 to 9999) is checked only for the group-means
            // source. With other sources the box is disabled and Save ignores it.
            if (_useAlternativeImportancesCheckBox.Checked && _useGroupMeansAsImportancesRadioButton.Checked)
            {
                if (!_minimumRespondentsForGroupMeansTextBox.VerifyBetween(_respondentCountForGroupMeansLabel.Text, MinGroupMeansPrelimResps, MaxGroupMeansPrelimResps))
                {
                    _minimumRespondentsForGroupMeansTextBox.Focus();
                    return (false);
                }
            }

            // Get the full range for the max number of attributes in each pairs question.
            _calcPairsOnSave = false;
            // Only when all five boxes are empty is the pairs section left for Save to compute. If
            // any box has text, the whole section is checked, so a partly filled section must be
            // completed.
            if (_maxPairsQuestionsTextBox.Text == "" && _maxAttributeInPairsTextBox.Text == "" && _numPairsInEachStageTextBox.Text == "" && _numAttributesInFirstStageTextBox.Text == "" && _numAttributesInLastStageTextBox.Text == "")
            {
                // Calc the pairs on save.
                _calcPairsOnSave = true;
            }
            else
            {
                // Verify # of Pairs.
                if (!_maxPairsQuestionsTextBox.VerifyLessThanOrEqual(_maxPairQuestionsLabel.Text, MaxNumPairs))
                {
                    _maxPairsQuestionsTextBox.Focus();
                    return (false);
                }
                // With zero pairs questions the other four pairs fields are not checked at all;
                // Save then stores -1 for them.
                if (Convert.ToInt32(_maxPairsQuestionsTextBox.Value) > 0)
                {
                    // Verify # of Atts.
                    int maxAttributesInPairs = AcaExercise.GetMaxAttributesInPairs();
                    // The upper bound comes from the exercise's GetMaxAttributesInPairs rather
                    // than from a constant.
                    if (!_maxAttributeInPairsTextBox.VerifyBetween(_maxAttributesInPairsLabel.Text, MinPairMaxAtts, maxAttributesInPairs))
                    {
                        _maxAttributeInPairsTextBox.Focus();
                        return (false);
                    }

                    // Verify # of Pairs per Stage and its valid value.
                    if (!_numPairsInEachStageTextBox.VerifyLessThanOrEqual(_numPairsInEachStageLabel.Text, MaxNumPairsPerStage))
                    {
                        _numPairsInEachStageTextBox.Focus();
                        return (false);
                    }
                    // A per-stage count of zero is rejected here, separately from the upper-bound
                    // check.
                    if (Convert.ToInt32(_numPairsInEachStageTextBox.Value) == 0)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present("The number of pairs at each stage must be greater than 0.", "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None);
                        _numPairsInEachStageTextBox.Focus();
                        return (false);
                    }

                    // Verify # of AttsFirstPairStage.
                    if (!_numAttributesInFirstStageTextBox.VerifyBetween(_numAttributesInFirstStageLabel.Text, MinAttsFirstPairStage, MaxAttsFirstPairStage))
                    {
                        _numAttributesInFirstStageTextBox.Focus();
                        return (false);
                    }

                    // Verify # of AttsLastPairStage.
                    if (!_numAttributesInLastStageTextBox.VerifyBetween(_numAttributesInLastStageLabel.Text, MinAttsLastPairStage, MaxAttsLastPairStage))
                    {
                        _numAttributesInLastStageTextBox.Focus();
                        return (false);
                    }
                    // These checks enforce first stage <= last stage <= maximum attributes.
                    // Example: maximum 4, first 2, last 3 passes; first 3, last 2 fails here;
                    // first 2, last 5 fails at the last check.
                    if (Convert.ToInt32(_numAttributesInFirstStageTextBox.Value) > Convert.ToInt32(_numAttributesInLastStageTextBox.Value))
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present("The value for \"" + _numAttributesInFirstStageLabel.Text + "\"  cannot be greater than the value for \"" + _numAttributesInLastStageLabel.Text + "\".", "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None);
                        _numAttributesInFirstStageTextBox.Focus();
                        return (false);
                    }
                    if (Convert.ToInt32(_numAttributesInFirstStageTextBox.Value) > Convert.ToInt32(_maxAttributeInPairsTextBox.Value))
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present("The value for \"" + _numAttributesInFirstStageLabel.Text + "\" cannot be greater than the value for \"" + _maxAttributesInPairsLabel.Text + "\".", "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None);
                        _numAttributesInFirstStageTextBox.Focus();
                        return (false);
                    }
                    if (Convert.ToInt32(_numAttributesInLastStageTextBox.Value) > Convert.ToInt32(_maxAttributeInPairsTextBox.Value))
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present("The value for \"" + _numAttributesInLastStageLabel.Text + "\" cannot be greater than the value for \"" + _maxAttributesInPairsLabel.Text + "\".", "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None);
                        _numAttributesInLastStageTextBox.Focus();
                        return (false);
                    }
                }

            }

            // Get the full range for the max number of calibs.
            _calcCalibsOnSave = false;
            // Same deferral as for pairs: both calibration boxes empty means Save uses the
            // recommended calibration values.
            if (_numCalibrationsTextBox.Text == "" && _numAttributesInCalibrationsTextBox.Text == "")
            {
                // Calc the calibs on save.
                _calcCalibsOnSave = true;
            }
            else
            {
                // Verify # of Calibs.
                if (!_numCalibrationsTextBox.VerifyIsNumeric(_numCalibrationsLabel.Text))
                {
                    _numCalibrationsTextBox.Focus();
                    return (false);
                }

                // Verify # of Calibs and # of Atts.
                if (Convert.ToInt32(_numCalibrationsTextBox.Value) > 0)
                {
                    // Verify # of Calibs.
                    if (!_numCalibrationsTextBox.VerifyBetween(_numCalibrationsLabel.Text, MinNumCalibs, MaxNumCalibs))
                    {
                        _numCalibrationsTextBox.Focus();
                        return (false);
                    }
                    // Verify # of Atts
                    if (!_numAttributesInCalibrationsTextBox.VerifyBetween(_numAttributesInCalibrationsLabel.Text, MinAttsInCalibs, MaxAttsInCalibs))
                    {
                        _numAttributesInCalibrationsTextBox.Focus();
                        return (false);
                    }
                    // Attributes per concept cannot exceed the exercise's attribute count.
                    // Example: with 5 attributes, a value of 6 passes the 2 to 8 range but fails
                    // here.
                    if (Convert.ToInt32(_numAttributesInCalibrationsTextBox.Value) > AcaExercise.AttManager.Count)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present("The value for \"" + _numAttributesInCalibrationsLabel.Text + "\" cannot be greater than the total number of attributes (" + AcaExercise.AttManager.Count + ").", "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None);
                        _numAttributesInCalibrationsTextBox.Focus();
                        return (false);
                    }
                    // Concepts may number at most attributes per concept plus one. Example: 4
                    // attributes per concept allows up to 5 concepts; 6 fails, and the message
                    // names 5 as the limit.
                    if (Convert.ToInt32(_numCalibrationsTextBox.Value) > Convert.ToInt32(_numAttributesInCalibrationsTextBox.Value) + 1)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present("The value for \"" + _numCalibrationsLabel.Text + "\" cannot be greater than " + (Convert.ToInt32(_numAttributesInCalibrationsTextBox.Value) + 1) + " (the value for \"" + _numAttributesInCalibrationsLabel.Text + "\" + 1).", "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None);
                        _numCalibrationsTextBox.Focus();
                        return (false);
                    }
                }
            }

            // warn if pairs questions are not included for an ACA study using ~advanced~ importances.
            if (_calcPairsOnSave == false)
            {
                // Advanced importances need at least one pairs question. This is checked only when
                // the pairs count was typed in, not deferred.
                if (Convert.ToInt32(_maxPairsQuestionsTextBox.Value) == 0 && _useAlternativeImportancesCheckBox.Checked)
                {
                    string msg = "Pairs questions are required when using \"" + _useAlternativeImportancesCheckBox.Text + "\".  Please modify your settings to include one or more pairs questions.";
                    LighthouseApplicationSingleton.Instance.DialogService.Present(msg, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None);
                    _maxPairsQuestionsTextBox.Focus();
                    return (false);
                }
            }

            // Warn if max pairs is 0.
            if (_calcPairsOnSave == false)
            {
                if (Convert.ToInt32(_maxPairsQuestionsTextBox.Value) == 0)
                {
                    // The confirmation is skipped for an existing exercise that already has no
                    // pair questions. It is shown for a new exercise or when this would remove
                    // existing pairs. Answering No cancels Verify.
                    if (_isNewExercise || AcaExercise.GetNumQuestions(QuestionType.AcaPair) != 0)
                    {
                        string strMsg = "The value for \"" + _maxPairQuestionsLabel.Text + "\" is 0. The questionnaire will NOT include pairs questions.\n\nAre you sure you want to continue?";
                        UserInteractionResult result = LighthouseApplicationSingleton.Instance.DialogService.Present(strMsg, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.YesNo, Desktop.Application.Abstractions.UserInteractionIcon.None);
                        if (result == UserInteractionResult.No)
                        {
                            _maxPairsQuestionsTextBox.Focus();
                            return (false);
                        }
                    }
                }
            }

            // Warn if num calibs is 0.
            if (_calcCalibsOnSave == false)
            {
                if (Convert.ToInt32(_numCalibrationsTextBox.Value) == 0)
                {
                    // Same rule as for pairs: confirm only for a new exercise, or when existing
                    // calibration questions would be removed.
                    if (_isNewExercise || AcaExercise.GetNumQuestions(QuestionType.AcaCalibration) != 0)
                    {
                        string strMsg = "The value for \"" + _numCalibrationsLabel.Text + "\" is 0. The study will NOT include calibration concept questions.\n\nAre you sure you want to continue?";
                        UserInteractionResult result = LighthouseApplicationSingleton.Instance.DialogService.Present(strMsg, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.YesNo, Desktop.Application.Abstractions.UserInteractionIcon.None);
                        if (result == UserInteractionResult.No)
                        {
                            _numCalibrationsTextBox.Focus();
                            return (false);
                        }
                    }
                }
            }

            // Reached only when every check passed and every confirmation was accepted, so Save
            // may run.
            return (true);
        }

        /// <summary>
        /// The deferred defaults are written into the text boxes first. The code below reads only
        /// the controls, so recommended and typed values take the same path.
        /// </summary>
        public void Save()
        {
            if (_calcPairsOnSave == true)
            {
                RestorePairsDefaults();
            }
            if (_calcCalibsOnSave == true)
            {
                RestoreCalibrationsDefaults();
            }

            // Save the pairs settings.
            AcaExercise.ACARatTemplate.RandomizeLevelOrder = _randomizeLevelsInRatingsCheckBox.CheckState == CheckState.Checked;
            AcaExercise.RandomizePriors = _randomizeAttributesInRatingsAndPairsCheckBox.CheckState == CheckState.Checked;
            // With the checkbox off, only UseDefaultImportances changes. ImportancesSource and
            // ImpGroupMeansPrelimResps keep their earlier values, so turning the option back on
            // later restores them.
            if (_useAlternativeImportancesCheckBox.Checked)
            {
                AcaExercise.UseDefaultImportances = false;
                if (_useGroupMeansAsImportancesRadioButton.Checked)
                {
                    AcaExercise.ImportancesSource = AcaImportancesSource.GroupMeans;
                    // The respondent count is stored only for the group-means source; the other
                    // sources leave the stored count unchanged.
                    AcaExercise.ImpGroupMeansPrelimResps = Convert.ToInt32(_minimumRespondentsForGroupMeansTextBox.Value);
                }
                else if (_setImportancesEqualRadioButton.Checked)
                {
                    AcaExercise.ImportancesSource = AcaImportancesSource.Equal;
                }
                else if (_useImportancesFromQuestionRadioButton.Checked)
                {
                    AcaExercise.ImportancesSource = AcaImportancesSource.Script;
                    // AttImportancesScript set when dialog closed
                }
            }
            else
            {
                AcaExercise.UseDefaultImportances = true;
            }

            // When there are no pairs questions, the four pairs settings are stored as -1.
            // Initialize shows -1 as empty boxes next time.
            if (Convert.ToInt32(_maxPairsQuestionsTextBox.Value) > 0)
            {
                AcaExercise.ParMaxAtts = Convert.ToInt32(_maxAttributeInPairsTextBox.Value);
                AcaExercise.ParNumAttsAtFirstStage = Convert.ToInt32(_numAttributesInFirstStageTextBox.Value);
                AcaExercise.ParNumPairsPerStage = Convert.ToInt32(_numPairsInEachStageTextBox.Value);
                AcaExercise.ParNumAttsAtLastStage = Convert.ToInt32(_numAttributesInLastStageTextBox.Value);
            }
            else
            {
                AcaExercise.ParMaxAtts = -1;
                AcaExercise.ParNumAttsAtFirstStage = -1;
                AcaExercise.ParNumPairsPerStage = -1;
                AcaExercise.ParNumAttsAtLastStage = -1;
            }

            AcaExercise.ACAParTemplate.SortAttributes = !_randomizeAttributesInPairsCheckBox.Checked;

            // Save the calib settings.
            if (Convert.ToInt32(_numCalibrationsTextBox.Value) > 0)
            {
                // When there are no calibration concepts, CalMaxAtts keeps its previous value,
                // unlike the pairs settings, which are reset to -1.
                AcaExercise.CalMaxAtts = Convert.ToInt32(_numAttributesInCalibrationsTextBox.Value);
            }
            AcaExercise.ACACalTemplate.SortAttributes = !_randomizeAttributesInCalibrationsCheckBox.Checked;

            // The question counts are applied last, after every other setting has been written to
            // the exercise.
            AcaExercise.SetNumQuestions(QuestionType.AcaPair, Convert.ToInt32(_maxPairsQuestionsTextBox.Value), _preferredQIdx);
            AcaExercise.SetNumQuestions(QuestionType.AcaCalibration, Convert.ToInt32(_numCalibrationsTextBox.Value), _preferredQIdx);
        }

        #region Event Handlers
        /// <summary>
        /// The warning is shown only when the box becomes checked, but enablement is refreshed in
        /// both directions.
        /// </summary>
        private void UseAlternativeImportancesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_useAlternativeImportancesCheckBox.Checked)
            {
                WarnAdvancedImportances();
            }
            RefreshImportanceFormatControls();
        }

        private void ImportancesHelpButton_Click(object sender, EventArgs e)
        {
            // Opens the help topic about leaving out importance questions.
            HelpProvider.ShowHelpTopic("aca-omitting-importance-questions");
        }

        /// <summary>
        /// CheckedChanged fires both for the radio button being cleared and for the one being
        /// selected. Each handler acts only when its own button becomes checked, so each switch
        /// refreshes and warns exactly once.
        /// </summary>
        private void UseGroupMeansAsImportancesRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (_useGroupMeansAsImportancesRadioButton.Checked)
            {
                RefreshImportanceFormatControls();
                WarnAdvancedImportances();
            }
        }
        private void SetImportancesEqualRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (_setImportancesEqualRadioButton.Checked)
            {
                RefreshImportanceFormatControls();
                WarnAdvancedImportances();
            }
        }
        private void UseImportancesFromQuestionRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (_useImportancesFromQuestionRadioButton.Checked)
            {
                RefreshImportanceFormatControls();
                WarnAdvancedImportances();
            }
        }
        private void SpecifyImportancesQuestionButton_Click(object sender, EventArgs e)
        {            
            // The dialog works on clones of the project and the exercise, so cancelling leaves the
            // real ones untouched. On a result of true, only AttImportancesScript is copied back;
            // Save later sets ImportancesSource to Script.
            ILighthouseProject lighthouseProjectTemp = _lighthouseProject.Clone();
            var exercise = AcaExercise.Clone();
            var vmUnderTest = new AcaImportancesSpecifyQuestionsViewModel(lighthouseProjectTemp, exercise);
            var view = new AcaImportancesSpecifyQuestionsView { DataContext = vmUnderTest };
            var dialogResult = LighthouseApplicationSingleton.Instance.DialogService.Show(view, true);
            if (dialogResult == true)
            {
                AcaExercise.AttImportancesScript = exercise.AttImportancesScript;
            }            
        }
        private void RestorePairsDefaultsButton_Click(object sender, EventArgs e)
        {
            // At least MinPairMaxAtts (2) attributes are needed. With fewer, a message is shown
            // and the pairs boxes stay as they were. On success, attribute order is also set to
            // random.
            if (AcaExercise.AttManager.Count < MinPairMaxAtts)
            {
                string strMsg = string.Format("No attributes have been specified.  Please specify a minimum of {0} attributes.", MinPairMaxAtts);
                LighthouseApplicationSingleton.Instance.DialogService.Present(strMsg, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None);
                return;
            }
            RestorePairsDefaults();
            _randomizeAttributesInPairsCheckBox.Checked = true;
        }

        private void RestoreCalibrationsDefaultsButton_Click(object sender, EventArgs e)
        {
            // Uses the same two-attribute minimum as pairs. On success, the calibration boxes are
            // refilled and attribute order is set to random.
            if (AcaExercise.AttManager.Count < MinPairMaxAtts)
            {
                string strMsg = string.Format("No attributes have been specified.  Please specify a minimum of {0} attributes.", MinPairMaxAtts);
                LighthouseApplicationSingleton.Instance.DialogService.Present(strMsg, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None);
                return;
            }
            RestoreCalibrationsDefaults();
            _randomizeAttributesInCalibrationsCheckBox.Checked = true;
        }
        #endregion Event Handlers

        #region Helper Methods
        /// <summary>
        /// First disables the three dependent controls, then enables only the one that matches the
        /// selected source. The radio buttons themselves follow the advanced checkbox. Example:
        /// checkbox on with Equal selected leaves the respondent box and the Specify button
        /// disabled.
        /// </summary>
        private void RefreshImportanceFormatControls()
        {
            bool useAlternativeImportances = _useAlternativeImportancesCheckBox.Checked;
            _useGroupMeansAsImportancesRadioButton.Enabled = useAlternativeImportances;
            _setImportancesEqualRadioButton.Enabled = useAlternativeImportances;
            _useImportancesFromQuestionRadioButton.Enabled = useAlternativeImportances;

            _respondentCountForGroupMeansLabel.Enabled = false;
            _minimumRespondentsForGroupMeansTextBox.Enabled = false;
            _specifyImportancesQuestionButton.Enabled = false;
            if (useAlternativeImportances)
            {
                if (_useGroupMeansAsImportancesRadioButton.Checked)
                {
                    _respondentCountForGroupMeansLabel.Enabled = true;
                    _minimumRespondentsForGroupMeansTextBox.Enabled = true;
                }
                else if (_useImportancesFromQuestionRadioButton.Checked)
                {
                    _specifyImportancesQuestionButton.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Does nothing during Initialize. The group-means source shows two dialogs in a row; Equal
        /// and Script show one each; no selection shows none.
        /// </summary>
        private void WarnAdvancedImportances()
        {
            if (!_isInitializing)
            {
                if (_useGroupMeansAsImportancesRadioButton.Checked)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(GlobalStrings.STR_ACA_IMP_GROUP_CAPI_WARNING, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None);
                }
                if (_useGroupMeansAsImportancesRadioButton.Checked || _setImportancesEqualRadioButton.Checked)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(GlobalStrings.STR_ACA_IMP_GROUP_OR_EQUAL_HB_WARNING, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None);
                }
                else if (_useImportancesFromQuestionRadioButton.Checked)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(GlobalStrings.STR_ACA_IMP_SPECIFY_Q_HB_WARNING, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None);
                }
            }
        }

        /// <summary>
        /// Fills the five pairs boxes from the exercise's recommended settings. Used by the Restore
        /// Defaults button and by Save for a deferred pairs section; it does not touch the
        /// randomization checkbox.
        /// </summary>
        private void RestorePairsDefaults()
        {
            int maxAttsInPairs;
            int numAttsInFirstStage;
            int numAttsInLastStage;
            int numPairsInEachStage;
            int numPairsTotal;

            AcaExercise.GetRecommendedPairSettings(out maxAttsInPairs, out numAttsInFirstStage, out numAttsInLastStage, out numPairsInEachStage, out numPairsTotal);

            _maxAttributeInPairsTextBox.Value = maxAttsInPairs;
            _numAttributesInFirstStageTextBox.Value = numAttsInFirstStage;
            _numAttributesInLastStageTextBox.Value = numAttsInLastStage;
            _numPairsInEachStageTextBox.Value = numPairsInEachStage;
            _maxPairsQuestionsTextBox.Value = numPairsTotal;
        }

        /// <summary>
        /// Fills the two calibration boxes from the exercise's recommended settings. Used by the
        /// Restore Defaults button and by Save for a deferred calibration section.
        /// </summary>
        private void RestoreCalibrationsDefaults()
        {
            int numAttsInCalibs;
            int numCalibsTotal;

            AcaExercise.GetRecommendedCalibrationSettings(out numAttsInCalibs, out numCalibsTotal);

            _numCalibrationsTextBox.Value = numCalibsTotal;
            _numAttributesInCalibrationsTextBox.Value = numAttsInCalibs;

        }
        #endregion 
    }
}
