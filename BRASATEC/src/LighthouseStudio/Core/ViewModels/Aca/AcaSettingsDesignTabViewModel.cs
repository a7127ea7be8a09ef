/*
 * Backs a settings tab for an AcaExercise. InitializeData copies exercise values into bindable
 * properties, the user edits them through bindings, and SaveToExercise writes them back. Each
 * numeric setter raises change notices for the ShowWarning* properties, whose getters run
 * validators that fill matching warning strings. Setters also set RecheckCanSaveAndClose so the
 * view queries CanSaveAndClose again. A shared _freshSettings flag marks untouched settings of a
 * new exercise: while it is true most validators report nothing, and editing any count clears it.
 * Two commands fill recommended pairs and calibration settings, and a third edits the importance
 * script on cloned objects.
 */
using LighthouseStudio.Core.WPF.Views.Aca;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using System;
using System.Linq;
using System.Windows;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;

namespace LighthouseStudio.Core.ViewModels.Aca
{
    /// <summary>
    /// Prism's BindableBase supplies SetProperty, which stores a value and raises PropertyChanged
    /// only when the value differs, returning whether it changed; most setters below run their
    /// follow-up work only on that true result.
    /// </summary>
    public class AcaSettingsDesignTabViewModel : BindableBase
    {
        /// <summary>
        /// True only while InitializeData runs, so the FreshSettings setter ignores the
        /// "FreshSettings = false" calls that the numeric setters make while values are being
        /// loaded from the exercise.
        /// </summary>
        private bool _initializingData;

        public string ExerciseNameForWindowTitleBar { get; private set; }

        /// <summary>
        /// The exercise itself is changed only by SaveToExercise and by an accepted
        /// SpecifyQuestions dialog; the calculate commands and all edits touch only this view
        /// model's properties.
        /// </summary>
        public AcaSettingsDesignTabViewModel(ILighthouseProject lighthouseProject, AcaExercise exercise)
        {
            LighthouseProject = lighthouseProject;
            Exercise = exercise;

            // The commands are created before InitializeData because setters it calls, such as
            // SkipImportanceQuestions and SetPriorImportancesBasedOnOtherQuestions, call
            // SpecifyQuestionsCommand.RaiseCanExecuteChanged and would otherwise dereference a
            // null command.
            ImportancesHelpRequestedCommand = new DelegateCommand(ImportancesHelpRequestedExecute);
            SpecifyQuestionsCommand = new DelegateCommand(SpecifyQuestionsExecute, CanSpecifyQuestions);

            CalculateSettingsPairsSectionCommand = new DelegateCommand(CalculateSettingsPairsExecute, CalculateSettingsPairsCanExecute);
            CalculateSettingsCalibrationsSectionCommand = new DelegateCommand(CalculateSettingsCalibrationsExecute, CalculateSettingsCalibrationsCanExecute);

            InitializeData();

            // Raising CanExecuteChanged makes bound controls query the CanExecute methods, which
            // as a side effect set EnablePairsSettingsGroupBox and EnableCalibrationGroupBox from
            // the attribute count.
            CalculateSettingsPairsSectionCommand.RaiseCanExecuteChanged();
            CalculateSettingsCalibrationsSectionCommand.RaiseCanExecuteChanged();
        }

        private void InitializeData()
        {
            // Read once so the same count drives both SkipImportanceEnabled and
            // NumberOfPairsQuestions.
            int numExistingPairsQuestions = Exercise.GetNumQuestions(QuestionType.AcaPair);

            _initializingData = true;

            // Written to the field, not the property, because the FreshSettings setter is blocked
            // while _initializingData is true; the later "FreshSettings = false" calls from the
            // numeric setters are ignored, so a new exercise stays fresh after loading.
            _freshSettings = Exercise.NewExercise;
            // Set before NumberOfPairsQuestions: when that count differs from the backing field's
            // initial 0, its setter calls SetSkipImportanceEnabled and recomputes this flag; with
            // a count of 0 the setter does nothing and this value stands.
            SkipImportanceEnabled = (numExistingPairsQuestions != 0);

            RandomizeLevelOrderInRatingsQuestions = Exercise.ACARatTemplate.RandomizeLevelOrder;
            RandomizeAttributeOrderInRatingAndImportanceQuestions = Exercise.RandomizePriors;

            MaxAttributesForPairsSection = Exercise.ParMaxAtts;

            NumberOfPairsQuestions = numExistingPairsQuestions;
            NumberOfPairsQuestionsPerStage = Exercise.ParNumPairsPerStage;
            AttributesInEachPairsQuestionFirstStage = Exercise.ParNumAttsAtFirstStage;
            AttributesInEachPairsQuestionLastStage = Exercise.ParNumAttsAtLastStage;
            // The view model keeps "randomize" while the template keeps "sort", so the flag is
            // inverted here and inverted back in SaveToExercise.
            RandomizeAttributeOrderPairs = !Exercise.ACAParTemplate.SortAttributes;

            CalibrationConcepts = Exercise.GetNumQuestions(QuestionType.AcaCalibration);
            AttributesEachConcept = Exercise.CalMaxAtts;
            RandomizeAttributeOrderCalibration = !Exercise.ACACalTemplate.SortAttributes;
            
            // Also inverted: skipping importance questions means not using default importances. A
            // change here runs SetSkipImportanceEnabled and UpdateSkipWarningMessages and
            // re-queries SpecifyQuestionsCommand.
            SkipImportanceQuestions = !Exercise.UseDefaultImportances;
            // Exactly one radio flag is set per listed source; a source not listed, such as
            // Undefined, leaves all three false.
            switch (Exercise.ImportancesSource)
            {
                case AcaImportancesSource.GroupMeans:
                    UseGroupMeansForPriorImportances = true;
                    break;
                case AcaImportancesSource.Equal:
                    SetPriorImportancesEqualForAllAttributes = true;
                    break;
                case AcaImportancesSource.Script:
                    SetPriorImportancesBasedOnOtherQuestions = true;
                    break;
            }

            NumberOfPrelimRespondentsBeforeUsingGroupMeans = Exercise.ImpGroupMeansPrelimResps;
            // From here on, setters that change a count clear FreshSettings normally.
            _initializingData = false;
        }

        /// <summary>
        /// Copies the ViewModels properties to an AcaExercise.  This is to be used when the exercise
        /// model needs to be updated (ie: closing the dialog with "Ok").
        /// </summary>
        internal void SaveToExercise()
        {
            // Fresh settings are replaced by the recommended calibration and pairs settings before
            // anything is copied, so the values written below are the recommended ones; this also
            // clears _freshSettings.
            if (_freshSettings)
            {
                CalculateAllSettingsAndSetFreshFalse();
            }

            // Initial Ratings
            Exercise.ACARatTemplate.RandomizeLevelOrder = RandomizeLevelOrderInRatingsQuestions;

            // Importances
            Exercise.RandomizePriors = RandomizeAttributeOrderInRatingAndImportanceQuestions;

            // Pairs Questions Section

            // Initialize Pairs Questions values to N/A if none specified.
            if (NumberOfPairsQuestions == 0)
            {
                // With no pairs questions every pairs parameter is stored as -1. The stage
                // validators skip their checks when the count is 0, and the first/last maximum
                // comparisons ignore a maximum of 0 or below.
                MaxAttributesForPairsSection = -1;
                NumberOfPairsQuestionsPerStage = -1;
                AttributesInEachPairsQuestionFirstStage = -1;
                AttributesInEachPairsQuestionLastStage = -1;
            }
            Exercise.ParMaxAtts = MaxAttributesForPairsSection;
            Exercise.SetNumQuestions(QuestionType.AcaPair, NumberOfPairsQuestions, -1);
            Exercise.ParNumPairsPerStage = NumberOfPairsQuestionsPerStage;
            Exercise.ParNumAttsAtFirstStage = AttributesInEachPairsQuestionFirstStage;
            Exercise.ParNumAttsAtLastStage = AttributesInEachPairsQuestionLastStage;
            Exercise.ACAParTemplate.SortAttributes = !RandomizeAttributeOrderPairs;

            // Concept Calibration Questions Section
            Exercise.CalMaxAtts = AttributesEachConcept;
            Exercise.SetNumQuestions(QuestionType.AcaCalibration, CalibrationConcepts, -1);
            Exercise.ACACalTemplate.SortAttributes = !RandomizeAttributeOrderCalibration;

            // Set Importances Section
            Exercise.UseDefaultImportances = !SkipImportanceQuestions;
            // If more than one radio flag is true, each later check overwrites the earlier one, so
            // Script wins over Equal, which wins over GroupMeans; with none true the source keeps
            // its previous value.
            if (SkipImportanceQuestions)
            {
                if (UseGroupMeansForPriorImportances)
                {
                    Exercise.ImportancesSource = AcaImportancesSource.GroupMeans;
                }
                if (SetPriorImportancesEqualForAllAttributes)
                {
                    Exercise.ImportancesSource = AcaImportancesSource.Equal;
                }
                if (SetPriorImportancesBasedOnOtherQuestions)
                {
                    Exercise.ImportancesSource = AcaImportancesSource.Script;
                }
            }
            else
            {
                // Not skipping means default importances are used, so no prior-importance source
                // applies.
                Exercise.ImportancesSource = AcaImportancesSource.Undefined;
            }
            Exercise.ImpGroupMeansPrelimResps = NumberOfPrelimRespondentsBeforeUsingGroupMeans;

            // _freshSettings is always false here, since a true value was cleared by
            // CalculateAllSettingsAndSetFreshFalse above, so the exercise is marked as no longer
            // new.
            Exercise.NewExercise = _freshSettings;
        }
        #region Importance Questions Section

        //=========================================
        // SKIP IMPORTANCE QUESTIONS
        //=========================================
        #region SKIP QUESTIONS ROLE

        public DelegateCommand ImportancesHelpRequestedCommand { get; set; }
        private void ImportancesHelpRequestedExecute()
        {
            // Opens the help topic identified by this key; nothing in the view model changes.
            HelpProvider.ShowHelpTopic("aca-omitting-importance-questions");
            //launch topic link
        }
        #endregion
        
        //=========================================
        // SPECIFY QUESTIONS
        //=========================================
        #region SPECIFY QUESTIONS

        public DelegateCommand SpecifyQuestionsCommand { get; set; }
        private void SpecifyQuestionsExecute()
        {
            // The dialog works on clones so that cancelling leaves the live project and exercise
            // untouched.
            ILighthouseProject projectClone = LighthouseProject.Clone();
            AcaExercise exerciseClone = Exercise.Clone();

            AcaImportancesSpecifyQuestionsViewModel vm = new AcaImportancesSpecifyQuestionsViewModel(projectClone, exerciseClone);
            AcaImportancesSpecifyQuestionsView view = new AcaImportancesSpecifyQuestionsView() {DataContext = vm};
            
            // Only a result equal to true accepts the edits; any other result discards the clones.
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(view, true) == true)
            {
                // Only the importance script is copied back; any other change made to the exercise
                // clone is dropped.
                Exercise.AttImportancesScript = exerciseClone.AttImportancesScript;
            }
        }
        private bool CanSpecifyQuestions()
        {
            // Both conditions must hold: importance questions skipped and the "based on other
            // questions" source chosen. Each of the two setters re-queries this check.
            return (SetPriorImportancesBasedOnOtherQuestions && SkipImportanceQuestions);
        }
        #endregion

        #endregion

        #region Pairs Questions Stage Section
        //=========================================
        // CALCULATE SETTINGS
        //=========================================
        #region CALCULATE SETTINGS PAIRS
        // Calculate Pairs Settings Roles
        #region PAIRS CALCULATE SETTINGS ROLE
        public DelegateCommand CalculateSettingsPairsSectionCommand { get; set; }
        /// <summary>
        /// Bound to enable the pairs settings group; it is only set as a side effect of
        /// CalculateSettingsPairsCanExecute.
        /// </summary>
        public bool EnablePairsSettingsGroupBox
        {
            get => _enablePairsSettingsGroupBox;
            set => SetProperty(ref _enablePairsSettingsGroupBox, value);
        }
        private bool _enablePairsSettingsGroupBox;
        #endregion

        /// <summary>
        /// Asks the exercise for recommended pairs settings and pushes them through the setters, so
        /// each value raises its warnings, requests a save recheck and clears FreshSettings. The
        /// recommended middle count becomes the per-stage count.
        /// </summary>
        private void CalculateSettingsPairsExecute()
        {
            int maxAtts, firstCount, lastCount, middleCount, numPairs;
            Exercise.GetRecommendedPairSettings(out maxAtts, out firstCount, out lastCount, out middleCount, out numPairs);

            // make updates to display
            MaxAttributesForPairsSection = maxAtts;
            // This setter also recomputes whether the skip option is enabled, since that depends
            // on having pairs questions.
            NumberOfPairsQuestions = numPairs;
            NumberOfPairsQuestionsPerStage = middleCount;
            AttributesInEachPairsQuestionFirstStage = firstCount;
            AttributesInEachPairsQuestionLastStage = lastCount;

            // Recommended settings always randomize attribute order, which SaveToExercise stores
            // as SortAttributes = false.
            RandomizeAttributeOrderPairs = true;
        }

        /// <summary>
        /// Needs at least two attributes. Besides answering CanExecute it sets
        /// EnablePairsSettingsGroupBox, so the group's enabled state is updated whenever the
        /// command is re-queried; for example, an exercise with one attribute disables both the
        /// button and the group.
        /// </summary>
        private bool CalculateSettingsPairsCanExecute()
        {
            if (Exercise.AttManager.Count < 2)
            {
                EnablePairsSettingsGroupBox = false;
                return false;
            }
            EnablePairsSettingsGroupBox = true;
            return true;
        }
        #endregion

        //=========================================
        // CALCULATE SETTINGS
        //=========================================
        #region CALCULATE SETTINGS CALIBRATIONS
        // Calculate settings roles
        #region CALIBRATION CALCUALTE SETTINGS ROLE
        public DelegateCommand CalculateSettingsCalibrationsSectionCommand { get; set; }
        public bool EnableCalibrationGroupBox
        {
            get => _enableCalibrationGroupBox;
            set => SetProperty(ref _enableCalibrationGroupBox, value);
        }
        private bool _enableCalibrationGroupBox;
        #endregion

        /// <summary>
        /// Same pattern as the pairs calculation: the recommended concept count and attributes per
        /// concept go through the setters, and randomized order is switched on.
        /// </summary>
        private void CalculateSettingsCalibrationsExecute()
        {
            int attsPerConcept;
            int numConcepts;
            Exercise.GetRecommendedCalibrationSettings(out attsPerConcept, out numConcepts);

            CalibrationConcepts = numConcepts;
            AttributesEachConcept = attsPerConcept;
            RandomizeAttributeOrderCalibration = true;

        }

        /// <summary>
        /// Mirrors CalculateSettingsPairsCanExecute for the calibration group, with the same
        /// two-attribute minimum.
        /// </summary>
        private bool CalculateSettingsCalibrationsCanExecute()
        {
            if (Exercise.AttManager.Count < 2)
            {
                EnableCalibrationGroupBox = false;
                return false;
            }
            EnableCalibrationGroupBox = true;
            return true;
        }

        #endregion
        #endregion


        //=========================================
        // RECHECK CAN SAVE AND CLOSE
        //=========================================
        #region RECHECK CAN SAVE AND CLOSE
        public bool RecheckCanSaveAndClose
        {
            // Setters set this to true whenever a value that affects validation changes, and
            // CanSaveAndClose resets it to false, so a bound view can tell when to ask again.
            get =>  _recheckCanSaveAndClose;
            set => SetProperty(ref _recheckCanSaveAndClose, value);
        }
        private bool _recheckCanSaveAndClose;

        /// <summary>
        /// Decides whether the dialog may close with OK. It first refreshes every warning and both
        /// command states, then requires more than one attribute and either fresh settings or a
        /// passing Verify. Example: 5 attributes with fresh settings returns true without
        /// validation; 1 attribute returns false whatever the settings.
        /// </summary>
        internal bool CanSaveAndClose()
        {
            RecheckCanSaveAndClose = false;
            // Raise any errors
            RecheckAllWarnings();
            // Force recalulation of additional Canexecutes
            CalculateSettingsCalibrationsSectionCommand.RaiseCanExecuteChanged();
            CalculateSettingsPairsSectionCommand.RaiseCanExecuteChanged();

            if (Exercise.AttributeCount > 1) // Legacy BRASATEC Web code wants fresh, unvalidated settings to recieve a default "Calculate Settings"
            {
                if (_freshSettings)
                {
                    return true;
                }

                if (Verify())
                {
                    return true;
                }
            
                return false;
            }

            return false;
        }
        #endregion

        //=========================================
        // SHOW WARNING MESSAGES
        //=========================================
        #region SHOW WARNING MESSAGES

        internal bool ShowSettingsErrors()
        {
            // The pairs validators, CalibrationConceptCountValid and both zero checks consult this
            // and pass without checking while settings are fresh;
            // IsNumOfPrelimRespBeforeUseingGroupMeansValid and AttributesInEachValidCalibration do
            // not consult it.
            if (_freshSettings)
            {
                return false; //hide any validation messages if in "fresh exercise" mode and CalculateSettings buttons have not been pressed
            }
            return true;
        }

        #endregion
        //=========================================
        // VERIFY
        //=========================================
        #region VERIFY
        internal bool Verify()
        {
            // The && chain stops at the first failing check, so later validators are not run by
            // this call and their warning strings are not refreshed here; in CanSaveAndClose,
            // RecheckAllWarnings handles that refresh through the bound getters.
            return (
                IsNumOfPrelimRespBeforeUseingGroupMeansValid()
                && MaxAttributesForPairsValid()
                && PairsQuestionsValidRange()
                && PairsQuestionsPerStageValidRange()
                && AttributesInEachPairsValidFirstStage()
                && AttributesInEachPairsValidLastStage()
                && CalibrationConceptCountValid()
                && AttributesInEachValidCalibration());
        }
        #endregion

        /// <summary>
        /// Calibration first, then pairs. Each setter they touch tries to clear FreshSettings, and
        /// the final assignment clears the flag even while _initializingData blocks the setter.
        /// </summary>
        public void CalculateAllSettingsAndSetFreshFalse()
        {
            // CalculateSettings
            CalculateSettingsCalibrationsExecute();
            CalculateSettingsPairsExecute();
            // Written to the field, so no change notice for FreshSettings is raised by this line.
            _freshSettings = false; // setting fresh to false
        }

        //=========================================
        // EXERCISE UPDATE
        //=========================================
        #region EXERCISE UPDATE
        public bool FreshSettings
        {
            get => _freshSettings;
            set
            {
                // During InitializeData the loaded value is kept, whatever the numeric setters
                // request.
                if (!_initializingData)
                {
                    SetProperty(ref _freshSettings, value);
                }
            }
        }

        private bool _freshSettings;
        #endregion

        /// <summary>
        /// Enables the skip option. It is recomputed by SetSkipImportanceEnabled and read by
        /// UpdateSkipWarningMessages to choose the first warning case.
        /// </summary>
        public bool SkipImportanceEnabled
        {
            get => _skipImportanceEnabled;
            set => SetProperty(ref _skipImportanceEnabled, value);
        }
        private bool _skipImportanceEnabled;
        /// <summary>
        /// Raising these names makes bindings re-read the ShowWarning getters. Each getter runs its
        /// validator and so also refreshes the matching warning text.
        /// </summary>
        public void RecheckAllWarnings()
        {
            RaisePropertyChanged("ShowWarningMaxAttributesForPairs");
            RaisePropertyChanged("ShowWarningAttributesInEachFirst");
            RaisePropertyChanged("ShowWarningAttributesInEachLast");
            RaisePropertyChanged("ShowWarningPairsQuestionsValidRange");
            RaisePropertyChanged("ShowWarningPairsQuestionsPerStageValidRange");
            RaisePropertyChanged("ShowWarningAttributesEachConcept");
            RaisePropertyChanged("ShowWarningCalibrationConcepts");
        }
        public ILighthouseProject LighthouseProject { get; set; }
        public AcaExercise Exercise { get; set; }

        #region Initial Ratings Section
        public bool RandomizeLevelOrderInRatingsQuestions
        {
            get => _randomizeLevelOrderInRatingsQuestions;
            set => SetProperty(ref _randomizeLevelOrderInRatingsQuestions, value);
        }
        private bool _randomizeLevelOrderInRatingsQuestions;
        #endregion

        #region Set Importances Section

        public bool RandomizeAttributeOrderInRatingAndImportanceQuestions
        {
            get => _randomizeAttributeOrderInRatingAndImportanceQuestions;
            set => SetProperty(ref _randomizeAttributeOrderInRatingAndImportanceQuestions, value);
        }
        private bool _randomizeAttributeOrderInRatingAndImportanceQuestions;


        //=========================================
        // SKIP IMPORTANCE QUESTIONS
        //=========================================
        #region SKIP QUESTIONS ROLE

        public bool SkipImportanceQuestions
        {
            get => _skipImportanceQuestions;
            set
            {
                // The follow-up runs only on a real change: SpecifyQuestions is re-queried, the
                // skip option's enabled state and warning text are rebuilt, and a save recheck is
                // requested.
                if (SetProperty(ref _skipImportanceQuestions, value))
                {
                    SpecifyQuestionsCommand.RaiseCanExecuteChanged();
                    SetSkipImportanceEnabled();
                    UpdateSkipWarningMessages();
                    RecheckCanSaveAndClose = true;
                }
            }
        }

        private bool _skipImportanceQuestions;

        /// <summary>
        /// Computed from the skip option and the pairs count. It has no setter, so
        /// SetSkipImportanceEnabled raises its change notice by hand.
        /// </summary>
        public bool SkipImportanceRadiosEnabled
        {
            get =>  SkipImportanceQuestions && (_numberOfPairsQuestions != 0);
        }
        public string SkipWarningMessages { get; set; }
        /// <summary>
        /// Builds one message from the first matching case: option disabled, skip off, group means,
        /// equal importances or script-based. Group means gets the range notice prepended when the
        /// preliminary count is outside 1..9999. With skip on and no source flag set, the text
        /// stays empty.
        /// </summary>
        private void UpdateSkipWarningMessages()
        {
            SkipWarningMessages = String.Empty;

            if (!SkipImportanceEnabled)
            {
                SkipWarningMessages = @"Pairs Questions are required to enable the Skip Importance Questions option.";
            }
            else if (!SkipImportanceQuestions)
            {
                SkipWarningMessages = String.Empty;
            }
            else if (UseGroupMeansForPriorImportances)
            {
                // Example: a preliminary count of 0 produces the valid-values notice, then the
                // device warning, then the estimation warning, separated by blank lines.
                if (IsNumOfPrelimRespBeforeUseingGroupMeansValid())
                {
                    SkipWarningMessages = String.Format(STR_ACA_IMP_GROUP_CAPI_WARNING + "\n\n" + STR_ACA_IMP_GROUP_OR_EQUAL_HB_WARNING);
                }
                else
                {
                    SkipWarningMessages = String.Format(STR_ACA_GROUP_MEANS_VALID_VALUES + "\n\n" + STR_ACA_IMP_GROUP_CAPI_WARNING + "\n\n" + STR_ACA_IMP_GROUP_OR_EQUAL_HB_WARNING);
                }
            }
            else if (SetPriorImportancesEqualForAllAttributes)
            {
                SkipWarningMessages = STR_ACA_IMP_GROUP_OR_EQUAL_HB_WARNING;
            }
            else if (SetPriorImportancesBasedOnOtherQuestions)
            {
                SkipWarningMessages = STR_ACA_IMP_SPECIFY_Q_HB_WARNING;
            }
            
            // SkipWarningMessages is an auto-property, so its change notice is raised by hand.
            RaisePropertyChanged("SkipWarningMessages");
        }

        /// <summary>
        /// Called when the pairs count or the skip option changes. The option stays enabled while
        /// pairs questions exist, or while skip is already on so it can still be turned off.
        /// Example: 0 pairs with skip off disables it, and the warning then asks for pairs
        /// questions.
        /// </summary>
        private void SetSkipImportanceEnabled()
        {
            SkipWarningMessages = String.Empty;
            // disabled if there are no pairs questions and we're not using skip questions
            SkipImportanceEnabled = ((_numberOfPairsQuestions != 0) || (_skipImportanceQuestions));
            
            UpdateSkipWarningMessages();

            RaisePropertyChanged("SkipImportanceRadiosEnabled");
        }



        #endregion

        #region SKIP QUESTIONS, GROUP MEANS SUB OPTION
        public bool UseGroupMeansForPriorImportances
        {
            get => _useGroupMeansForPriorImportances;
            set
            {
                // Changing this radio rebuilds the skip warning text, since group means has its
                // own warnings.
                if (SetProperty(ref _useGroupMeansForPriorImportances, value))
                {
                    UpdateSkipWarningMessages();
                }
            }
        }
        private bool _useGroupMeansForPriorImportances;

        public int NumberOfPrelimRespondentsBeforeUsingGroupMeans
        {
            get => _numberOfPrelimRespondentsBeforeUsingGroupMeans;
            set
            {
                // The count feeds the group-means range notice in the warning text and is checked
                // by Verify.
                if (SetProperty(ref _numberOfPrelimRespondentsBeforeUsingGroupMeans, value))
                {
                    UpdateSkipWarningMessages();
                    RecheckCanSaveAndClose = true;
                }
            }
        }
        private int _numberOfPrelimRespondentsBeforeUsingGroupMeans;
        #endregion
        /// <summary>
        /// Enforced only when importance questions are skipped and group means is the source;
        /// otherwise any value passes. Example: 10000 with group means fails, and 0 with equal
        /// importances passes. It is not gated by fresh mode.
        /// </summary>
        private bool IsNumOfPrelimRespBeforeUseingGroupMeansValid()
        {
            if (_skipImportanceQuestions && _useGroupMeansForPriorImportances)
            {
                if (_numberOfPrelimRespondentsBeforeUsingGroupMeans < 1 || _numberOfPrelimRespondentsBeforeUsingGroupMeans > 9999)
                {
                    return false;
                }
            }

            return true;
        }

        #region SKIP QUESTIONS, EQUAL PRIOR IMPORTANCES
        public bool SetPriorImportancesEqualForAllAttributes
        {
            get => _setPriorImportancesEqualForAllAttributes;
            set
            {
                if (SetProperty(ref _setPriorImportancesEqualForAllAttributes, value))
                {
                    UpdateSkipWarningMessages();
                    RecheckCanSaveAndClose = true;
                }
            }
        }
        private bool _setPriorImportancesEqualForAllAttributes;
        #endregion

        #region SKIP QUESTIONS, SPECIFY PRIOR IMPORTANCES

        public bool SetPriorImportancesBasedOnOtherQuestions
        {
            get => _setPriorImportancesBasedOnOtherQuestions;
            set
            {
                // This radio is one of the two conditions in CanSpecifyQuestions, so the command
                // is re-queried as well.
                if (SetProperty(ref _setPriorImportancesBasedOnOtherQuestions, value))
                {
                    SpecifyQuestionsCommand.RaiseCanExecuteChanged();
                    UpdateSkipWarningMessages();
                    RecheckCanSaveAndClose = true;
                }
            }
        }
        private bool _setPriorImportancesBasedOnOtherQuestions;
        #endregion
        #endregion

        #region Pairs Questions Stage Section

        #region MAX ATTRIBUTES
        public int MaxAttributesForPairsSection
        {
            get => _maxAttributesForPairsSection;
            set
            {
                // Both the first- and the last-stage counts are compared against this maximum, so
                // their warnings are re-raised too.
                if (SetProperty(ref _maxAttributesForPairsSection, value))
                {
                    RaisePropertyChanged("ShowWarningMaxAttributesForPairs");
                    RaisePropertyChanged("ShowWarningAttributesInEachFirst");
                    RaisePropertyChanged("ShowWarningAttributesInEachLast");

                    RecheckCanSaveAndClose = true;
                    FreshSettings = false;
                }
            }
        }

        private int _maxAttributesForPairsSection;

        /// <summary>
        /// The getter runs the validator, which also refreshes MaxAttributesForPairsWarning.
        /// Hidden, unlike Collapsed, keeps the warning's layout space when it is not shown.
        /// </summary>
        public Visibility ShowWarningMaxAttributesForPairs
        {
            get
            {
                if (!MaxAttributesForPairsValid())
                {
                    return Visibility.Visible;
                }
                return Visibility.Hidden;
            }
        }

        public string MaxAttributesForPairsWarning { get; set;  }

        /// <summary>
        /// Checks only outside fresh mode and when pairs questions exist: the maximum must then be
        /// between 2 and the exercise's attribute count. Example: with 6 attributes, 7 fails and 6
        /// passes. When the check is skipped, the previous warning text is left as it was and true
        /// is returned.
        /// </summary>
        private bool MaxAttributesForPairsValid()
        {
            string strValidation = String.Empty;
            
            if (ShowSettingsErrors() && (_numberOfPairsQuestions != 0))
            {
                if ((_maxAttributesForPairsSection < 2) || (_maxAttributesForPairsSection > Exercise.AttributeCount))
                {
                    strValidation = string.Format("The Maximum Attributes for Pairs Section value must be at least 2, and no more than the number of Attributes in the exercise, currently {0}", Exercise.AttributeCount);
                }
                MaxAttributesForPairsWarning = strValidation;
                RaisePropertyChanged("MaxAttributesForPairsWarning");
            }

            return (strValidation.Length == 0);
        }
        #endregion

        #region NUMBER OF PAIRS QUESTIONS
        public int NumberOfPairsQuestions
        {
            get => _numberOfPairsQuestions;
            set
            {
                // The pairs count affects the range and per-stage checks and whether the skip
                // option is enabled.
                if (SetProperty(ref _numberOfPairsQuestions, value))
                {
                    RaisePropertyChanged("ShowWarningPairsQuestionsValidRange");
                    RaisePropertyChanged("ShowWarningPairsQuestionsPerStageValidRange");
                    SetSkipImportanceEnabled();
                    RecheckCanSaveAndClose = true;
                    FreshSettings = false;
                }
            }
        }



        private int _numberOfPairsQuestions;

        public Visibility ShowWarningPairsQuestionsValidRange
        {
            get
            {
                if (!PairsQuestionsValidRange())
                {
                    return Visibility.Visible;
                }
                return Visibility.Hidden;
            }
        }

        public string PairsQuestionsRangeWarning { get; set; }
        /// <summary>
        /// Outside fresh mode, allows 0 to 50 pairs questions and rejects 0 while importance
        /// questions are skipped. Example: 51 fails on range; 0 with skip on fails with the skip
        /// message; 0 with skip off passes.
        /// </summary>
        public bool PairsQuestionsValidRange()
        {
            string strValidation = String.Empty;

            if (ShowSettingsErrors())
            {
                if ((_numberOfPairsQuestions < 0) || (_numberOfPairsQuestions > 50))
                {
                    strValidation = string.Format("The Number of Pairs Questions must be at least 0 and no more than 50.");
                }
                else if ((_numberOfPairsQuestions == 0) && (_skipImportanceQuestions))
                {
                    strValidation = string.Format("You may not use Skip Importance Questions while Max Attributes for Pairs Section is zero.");
                }

                PairsQuestionsRangeWarning = strValidation;
                RaisePropertyChanged("PairsQuestionsRangeWarning");
            }

            return (strValidation.Length == 0);
        }

        /// <summary>
        /// Asks the user to confirm zero pairs questions once fresh mode has ended. Returns false
        /// only when the user answers No, and true without a prompt in every other case.
        /// </summary>
        public bool PairsQuestionsZeroCheck()
        {
            if ((_numberOfPairsQuestions == 0) && (ShowSettingsErrors()))
            {
                if (LighthouseApplicationSingleton.Instance.DialogService.Present(string.Format("The value for Number of Pairs Questions is 0.  The questionnaire will NOT include pairs questions.\n\nAre you sure you want to continue?") , "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Warning, null) == UserInteractionResult.No)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region NUMBER OF PAIRS QUESTIONS PER STAGE
        public int NumberOfPairsQuestionsPerStage
        {
            get => _numberOfPairsQuestionsPerStage;
            set
            {
                if (SetProperty(ref _numberOfPairsQuestionsPerStage, value))
                {
                    RaisePropertyChanged("ShowWarningPairsQuestionsPerStageValidRange");
                    RecheckCanSaveAndClose = true;
                    FreshSettings = false;
                }
            }
        }
        private int _numberOfPairsQuestionsPerStage;

        public Visibility ShowWarningPairsQuestionsPerStageValidRange
        {
            get
            {
                if (!PairsQuestionsPerStageValidRange())
                {
                    return Visibility.Visible;
                }
                return Visibility.Hidden;
            }
        }

        public string PairsQuestionsPerStageRangeWarning { get; set; }
        /// <summary>
        /// With a nonzero pairs count, per-stage must be positive and at most 50. The first test
        /// requires a positive pairs count, so a negative count goes straight to the range test.
        /// Example: 10 pairs and 0 per stage gives the first message; 10 and 60 gives the range
        /// message.
        /// </summary>
        public bool PairsQuestionsPerStageValidRange()
        {
            string strValidation = String.Empty;

            if (ShowSettingsErrors() && (_numberOfPairsQuestions != 0))
            {
                if ((_numberOfPairsQuestions > 0) && (_numberOfPairsQuestionsPerStage == 0))
                {
                    strValidation = string.Format("When Number of Pairs Questions is greater than 0, the Number of Pairs Questions per Stage must also be greater than 0.");
                }
                else if ((_numberOfPairsQuestionsPerStage < 0) || (_numberOfPairsQuestionsPerStage > 50))
                {
                    strValidation = string.Format("The Number of Pairs Questions must be at least 0 and no more than 50.");
                }

                PairsQuestionsPerStageRangeWarning = strValidation;
                RaisePropertyChanged("PairsQuestionsPerStageRangeWarning");
            }

            return (strValidation.Length == 0);
        }

        #endregion

        #region ATTRIBUTES IN EACH PAIRS QUESTION
        /// <summary>
        /// Each change re-raises both stage warnings, because the first- and last-stage counts are
        /// checked against each other.
        /// </summary>
        public int AttributesInEachPairsQuestionFirstStage
        {
            get => _attributesInEachPairsQuestionFirstStage;
            set
            {
                if (SetProperty(ref _attributesInEachPairsQuestionFirstStage, value))
                {
                    RaisePropertyChanged("ShowWarningAttributesInEachFirst");
                    RaisePropertyChanged("ShowWarningAttributesInEachLast");

                    RecheckCanSaveAndClose = true;
                    FreshSettings = false;
                }
            }
        }
        // Legacy BRASATEC web saved _attributesInEachPairsQuestionFirstStage in the exercise.
        private int _attributesInEachPairsQuestionFirstStage;

        public Visibility ShowWarningAttributesInEachFirst
        {
            get
            {
                if (!AttributesInEachPairsValidFirstStage())
                {
                    return Visibility.Visible;
                }
                return Visibility.Hidden;
            }
        }
        
        public string AttributesInEachFirstStageWarning { get; set; }
        /// <summary>
        /// Collects every failing rule into one sentence joined with ", and " and ended with a
        /// period: range 2 to 5, not above the last stage, and not above a positive maximum.
        /// Example: first 6, last 4, maximum 5 yields all three messages. A maximum of 0 or below
        /// skips the maximum comparison.
        /// </summary>
        public bool AttributesInEachPairsValidFirstStage()
        {
            string strValidation = String.Empty;

            if (ShowSettingsErrors() && (_numberOfPairsQuestions != 0))
            {
                if ((_attributesInEachPairsQuestionFirstStage < 2) || (_attributesInEachPairsQuestionFirstStage > 5))
                {
                    strValidation = "First Stage Pairs Questions must be between 2 and 5 inclusive";
                }

                if (_attributesInEachPairsQuestionFirstStage > _attributesInEachPairsQuestionLastStage)
                {
                    if (strValidation.Length > 0)
                    {
                        strValidation += ", and ";
                    }
                    strValidation += "First Stage can't have more attributes than the Last Stage";
                }

                // IF maximum number of attributes for pairs section is not 0, wer're comparing
                if (( _maxAttributesForPairsSection > 0) && (_attributesInEachPairsQuestionFirstStage > _maxAttributesForPairsSection ) )
                {
                    if (strValidation.Length > 0)
                    {
                        strValidation += ", and ";
                    }
                    strValidation += "First Stage can't have more Attributes than the Maximum number of Attributes";

                }
                if (strValidation.Length > 0) strValidation += ".";
                AttributesInEachFirstStageWarning = strValidation;
                RaisePropertyChanged("AttributesInEachFirstStageWarning");
            }
            return (strValidation.Length == 0);
        }

        public int AttributesInEachPairsQuestionLastStage
        {
            get => _attributesInEachPairsQuestionLastStage;
            set
            {
                if (SetProperty(ref _attributesInEachPairsQuestionLastStage, value))
                {
                    RaisePropertyChanged("ShowWarningAttributesInEachFirst");
                    RaisePropertyChanged("ShowWarningAttributesInEachLast");

                    RecheckCanSaveAndClose = true;
                    FreshSettings = false;
                }
            }
        }
        private int _attributesInEachPairsQuestionLastStage;

        public Visibility ShowWarningAttributesInEachLast
        {
            get
            {
                if (!AttributesInEachPairsValidLastStage())
                {
                    return Visibility.Visible;
                }
                return Visibility.Hidden;
            }
        }
        
        public string AttributesInEachLastStageWarning { get; set; }
        /// <summary>
        /// Same three rules from the last stage's side. Example: first 3, last 2, maximum 5 yields
        /// only the "cannot be less than" message.
        /// </summary>
        public bool AttributesInEachPairsValidLastStage()
        {
            string strValidation = String.Empty;

            if (ShowSettingsErrors() && (_numberOfPairsQuestions != 0))
            {
                if ((_attributesInEachPairsQuestionLastStage < 2) || (_attributesInEachPairsQuestionLastStage > 5))
                {
                    strValidation = "Last Stage Pairs Questions must be between 2 and 5 inclusive";
                }

                if (_attributesInEachPairsQuestionFirstStage > _attributesInEachPairsQuestionLastStage)
                {
                    if (strValidation.Length > 0)
                    {
                        strValidation += ", and ";
                    }
                    strValidation += "Attributes in Last Stage cannot be less than Attributes in First Stage";
                }

                // IF maximum number of attributes for pairs section is not 0, wer're comparing
                if ((_maxAttributesForPairsSection > 0) && (_attributesInEachPairsQuestionLastStage > _maxAttributesForPairsSection))
                {
                    if (strValidation.Length > 0)
                    {
                        strValidation += ", and ";
                    }
                    strValidation += "Last Stage can't have more Attributes than the Maximum number of Attributes";

                }
                if (strValidation.Length > 0) strValidation += ".";
                AttributesInEachLastStageWarning = strValidation;
                RaisePropertyChanged("AttributesInEachLastStageWarning");
            }

            return (strValidation.Length == 0);
        }
        #endregion

        #region RANDOMIZE ATTRIBUTE ORDER

        public bool RandomizeAttributeOrderPairs
        {
            get => _randomizeAttributeOrderPairs;
            set => SetProperty(ref _randomizeAttributeOrderPairs, value);
        }
        private bool _randomizeAttributeOrderPairs;
        #endregion
        #endregion

        #region Concept Calibration Questions Section
        #region NUMBER OF CALIBRATION CONCEPTS
        /// <summary>
        /// Attributes per concept is bounded by concepts + 1, so both calibration warnings are
        /// re-raised.
        /// </summary>
        public int CalibrationConcepts
        {
            get => _calibrationConcepts;
            set
            {
                if (SetProperty(ref _calibrationConcepts, value))
                {
                    RaisePropertyChanged("ShowWarningCalibrationConcepts");
                    RaisePropertyChanged("ShowWarningAttributesEachConcept");
                    
                    RecheckCanSaveAndClose = true;
                    FreshSettings = false;
                }
            }
        }
        private int _calibrationConcepts;

        /// <summary>
        /// Visibility comes from the warning text, not the return value, because a count of 0 is
        /// valid yet still shows an informational notice.
        /// </summary>
        public Visibility ShowWarningCalibrationConcepts
        {
            get
            {
                CalibrationConceptCountValid();
                if (WarningCalibrationConcepts.Length != 0)
                {
                    return Visibility.Visible;
                }
                return Visibility.Hidden;
            }
        }

        public string WarningCalibrationConcepts { get; set;  }
        /// <summary>
        /// Clears the text first, then, outside fresh mode, accepts 0 with a notice or any count
        /// from 3 to 8. Example: 2 fails; 0 passes with the notice; 5 passes with empty text.
        /// </summary>
        public bool CalibrationConceptCountValid()
        {
            WarningCalibrationConcepts = string.Empty;
            if (ShowSettingsErrors())
            {
                if (_calibrationConcepts == 0)
                {
                    WarningCalibrationConcepts = "The value for 'Number of Calibration Concepts (0, 3-8)' is 0. Unless you change this, the study will NOT include calibration concept questions.";
                    RaisePropertyChanged("WarningCalibrationConcepts");
                    return true; // don't set validation errors if 0 concepts
                }
                if ((_calibrationConcepts < 3) || (_calibrationConcepts > 8))
                {
                    WarningCalibrationConcepts = "Calibration Concepts must be either 0, or between 3 and 8 inclusive.";
                    RaisePropertyChanged("WarningCalibrationConcepts");
                    return false;
                }

                RaisePropertyChanged("WarningCalibrationConcepts");
            }

            return true;
        }

        /// <summary>
        /// Same confirmation pattern as PairsQuestionsZeroCheck, for zero calibration concepts.
        /// </summary>
        public bool CalibrationConceptZeroCheck()
        {
            if ((_calibrationConcepts == 0) && (ShowSettingsErrors()))
            {
                // Ask if they want to continue
                if (LighthouseApplicationSingleton.Instance.DialogService.Present(string.Format("The Number of Calibration Concepts is set to 0.  The Study will NOT include any Calibration Concept questions.  Continue?"), "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Warning, null) == UserInteractionResult.No)
                {
                    return false;
                }
            }

            return true;
        }
#endregion

        #region ATTRIBUTES EACH CONCEPT
        public int AttributesEachConcept
        {
            get => _attributesEachConcept;
            set
            {
                if (SetProperty(ref _attributesEachConcept, value))
                {
                    RaisePropertyChanged("ShowWarningAttributesEachConcept");
                    RecheckCanSaveAndClose = true;
                    FreshSettings = false;
                }
            }
        }
        private int _attributesEachConcept;

        public Visibility ShowWarningAttributesEachConcept
        {
            get
            {
                if (!AttributesInEachValidCalibration())
                {
                    return Visibility.Visible;
                }
                return Visibility.Hidden;
            }
        }

        public string WarningAttributesEachConcept { get; set; }
        /// <summary>
        /// Checked whenever at least one concept exists, fresh mode included: attributes per
        /// concept must be 2 to 8, no more than the exercise's attributes, and no more than
        /// concepts + 1. Example: 3 concepts, 5 per concept, 9 attributes gives only the "+ 1"
        /// message; 7 per concept with 6 attributes joins both messages with " and ".
        /// </summary>
        public bool AttributesInEachValidCalibration()
        {
            string strValidation = String.Empty;

            if (_calibrationConcepts > 0)
            {
                if ((_attributesEachConcept < 2) || (_attributesEachConcept > 8) || (_attributesEachConcept > Exercise.AttributeCount))
                {
                    strValidation = string.Format("Attributes per Calibration Concept must be at least 2 and no more than 8 or the number of Attributes in the Exercise (currently {0})", Exercise.AttributeCount);
                }
                if (_attributesEachConcept > (_calibrationConcepts + 1))
                {
                    if (strValidation.Length > 0)
                    {
                        strValidation += " and ";
                    }
                    strValidation += "Cannot be greater than Calibration Concepts + 1";
                }
            }

            // With 0 concepts this clears the warning, so the check passes.
            WarningAttributesEachConcept = strValidation;
            RaisePropertyChanged("WarningAttributesEachConcept");

            return (strValidation.Length == 0);
        }
        #endregion

        #region RANDOMIZE ATTRIBUTE ORDER
        /// <summary>
        /// Stored inverted as ACACalTemplate.SortAttributes in SaveToExercise.
        /// </summary>
        public bool RandomizeAttributeOrderCalibration
        {
            get => _randomizeAttributeOrderCalibration;
            set => SetProperty(ref _randomizeAttributeOrderCalibration, value);
        }
        private bool _randomizeAttributeOrderCalibration;


        /// <summary>
        /// Fixed texts that UpdateSkipWarningMessages combines by importance source: group means
        /// uses this and the next one, equal importances the next one alone, script-based the
        /// third, and the last is prepended when the preliminary count is out of range.
        /// </summary>
        private static readonly string STR_ACA_IMP_GROUP_CAPI_WARNING = "Warning:  When using group means and collecting data using Offline Surveys, it is important to have an adequate number of respondents on each device for the Importance Seeding algorithm to work properly.";

        private static readonly string STR_ACA_IMP_GROUP_OR_EQUAL_HB_WARNING = "Warning:  When using group means or equal importances, calculating ACA utilities using Ordinary Least Squares is not appropriate.  You must use ACA/HB to estimate utilities after data collection.  Some Brightfield Script functions rely on stated importance information and should not be used with group means or equal importances.";

        private static readonly string STR_ACA_IMP_SPECIFY_Q_HB_WARNING = "Warning:  When setting importances based on prior questions, please consider whether calculating ACA utilities using Ordinary Least Squares is appropriate (call Brightfield Analytics if you need assistance).  In cases where it is not appropriate, ACA/HB will likely be the best approach to estimate utilities after data collection.  \n\nIf OLS estimation is not appropriate given the prior questions you are using to supply attribute importances, then the Brightfield Script functions that rely on stated importance information may also lead to improper results.";

        private static readonly string STR_ACA_GROUP_MEANS_VALID_VALUES = "IMPORTANT: The number of Preliminary Respondents before using Group Means must be at least 1 and no more than 9999.";

        #endregion

        #endregion
    }
}
