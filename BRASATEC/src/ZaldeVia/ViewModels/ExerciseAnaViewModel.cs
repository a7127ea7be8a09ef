/*
 * Holds one exercise's analysis setup for a run: the analysis model, the exercise name and type,
 * the analysis types the model offers, and the selected type. The constructor builds the options
 * from the model, adds a demo suffix to those whose data or license limits fail, and selects the
 * first one. The SelectedAnalysisOption setter guards each change. It can refuse a None-threshold
 * type that has no compatible runs, asks before an existing report is discarded, and reverts a
 * refused choice through the dispatcher. Otherwise it invokes SelectedAnalysisOptionChanged. Clone
 * sets IgnoreSelectedAnalysisOptionChange around its own selection so that copying does not prompt
 * the user.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Wpf.Application;

namespace BRASATEC.ZaldeVia.ViewModels
{
    /// <summary>
    /// Class for stashing the data for an analysis setup window.
    /// </summary>
    public
    class ExerciseAnaViewModel : ViewModelBase
    {
        #region Class Members

        private
        IExerciseAna _exerciseAna;

        private
        AnalysisOptionViewModel _selectedAnalysisOption;

        private
        readonly IDialogService _dialogService;

        private
        readonly ILicenseManager _licenseManager;

        private
        readonly ICalvaVelSymbolTable _analysisSymbolTable;

        private
        readonly ICalvaVelConfiguration _analysisConfiguration;

        private
        readonly DataManager _dataManager;

        #endregion

        /// <summary>
        /// Set only by the constructor and RenameExercise, and neither of them raises
        /// PropertyChanged.
        /// </summary>
        public
        string ExerciseName { get; private set; }

        public
        ExerciseType ExerciseType { get; private set; }

        public
        ObservableCollection<AnalysisOptionViewModel> AnalysisOptions { get; private set; }

        /// <summary>
        /// AnalysisRunViewModel writes this when its RunName changes. It is the key for every
        /// DataManager query in this class.
        /// </summary>
        public
        string RunName { get; set; }

        public
        IExerciseAna ExerciseAna
        {
            get => _exerciseAna;
            set
            {
                _exerciseAna = value;
                RaisePropertyChanged(nameof(ExerciseAna));
            }
        }

        /// <summary>
        /// Sets the exercise analysis model.
        /// </summary>
        /// <param name="ana">The analysis settings model to use for this run.</param>
        public
        void UpdateExerciseAna(IExerciseAna ana)
        {
            ExerciseAna = ana;
        }

        public
        void RenameExercise(string newExerciseName)
        {
            ExerciseName = newExerciseName;
        }

        /// <summary>
        /// Returns true without asking unless a report exists for RunName and changes are not being
        /// ignored. In that case it shows a yes/no warning, and only Yes allows the change.
        /// </summary>
        private
        bool ShouldChangeAnatype()
        {
            bool changeAnalysis = true;

            if (HasReport && !IgnoreSelectedAnalysisOptionChange)
            {
                const string message = "Changing the analysis type will permanently delete all existing utilities and reports for this analysis run!\n\n" +
                                       "To view another analysis type without affecting this analysis run, create a new analysis run by clicking Add or duplicate this one by clicking Duplicate.\n\n" +
                                       "Are you sure you want to continue and delete these utilities and reports?";
                changeAnalysis = _dialogService.Present(message, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Warning, null) == UserInteractionResult.Yes;
            }

            return changeAnalysis;
        }

        /// <summary>
        /// Delegate/event handler for dealing with events when the selected analysis option changes (type of run, like logit monotone, ACBC, etc.).
        /// </summary>
        public
        Action<bool> SelectedAnalysisOptionChanged { get; set; }

        public
        ExerciseAnaViewModel(IExerciseAna ana, string exName, IDialogService dialogService, ILicenseManager licenseManager,
                             ICalvaVelSymbolTable symbolTable, ICalvaVelConfiguration configuration, DataManager dataManager)
        {
            _dialogService = dialogService;
            _licenseManager = licenseManager;
            _dialogService = dialogService;
            _analysisSymbolTable = symbolTable;
            _analysisConfiguration = configuration;
            _dataManager = dataManager;

            ExerciseAna = ana;
            ExerciseName = exName;

            // Options keep the order the model returns them in. An option that fails
            // CheckDataAndLimits gets " - Demo" appended, so "HB" would become "HB - Demo", after
            // CheckForSample runs for that type.
            List<KeyValuePair<string, AnalysisSettingsEnum>> analysisOptions = ana.GetAnalysisOptions();
            AnalysisOptions = new ObservableCollection<AnalysisOptionViewModel>();
            foreach(KeyValuePair<string, AnalysisSettingsEnum> kvp in analysisOptions)
            {
                string name = kvp.Key;
                // Analysis types whose data or license limits are not met are offered as demo
                if (!StudyLicensingHelpers.CheckDataAndLimits(licenseManager, kvp.Value))
                {
                    SampleChecker.CheckForSample(kvp.Value, out bool shouldDeleteExercise, _dialogService, licenseManager, dataManager);
                    name += " - Demo";
                }

                AnalysisOptions.Add(new AnalysisOptionViewModel { AnalysisNameVM = new ComboBoxOptionViewModel { IsEnabled = true, Name = name}, AnalysisType = kvp.Value});
            }

            // Indexing [0] requires the model to offer at least one option. With no previous
            // selection, the setter neither asks about deleting results nor invokes
            // SelectedAnalysisOptionChanged. ExerciseType is assigned only after this call.
            SelectedAnalysisOption = AnalysisOptions[0];

            ExerciseType = ana.ExerciseType;
        }

        /// <summary>
        /// Asks the DataManager on every read, using the current exercise and run names.
        /// </summary>
        private
        bool HasCompatibleNoneThresholdRuns => _dataManager.HasCompatibleNoneThresholdRuns(ExerciseName, RunName);

        public
        AnalysisOptionViewModel SelectedAnalysisOption
        {
            // While the field is null the getter returns the first option. Assigning null
            // therefore leaves the field null but still reads back as AnalysisOptions[0].
            get => _selectedAnalysisOption ?? AnalysisOptions[0];
            set
            {
                AnalysisOptionViewModel oldValue = _selectedAnalysisOption;
                _selectedAnalysisOption = value;
                if(_selectedAnalysisOption == null)
                {
                    return;
                }

                // If the user selects the same analysis type (even if he/she has changed the name by removing "- DEMO"), then we do nothing
                if(_selectedAnalysisOption.AnalysisNameVM.Name == oldValue?.AnalysisNameVM.Name)
                {
                    return;
                }

                bool performOperation = true;
                // Check if there is a compatible run for the selected option if 'None' threshold is being used
                if(_selectedAnalysisOption.AnalysisType == AnalysisSettingsEnum.ACBC_NONE_THRESHOLD)
                {
                    performOperation &= HasCompatibleNoneThresholdRuns;
                    if(!performOperation)
                    {
                        if(!_dataManager.HasReport(RunName))
                        {
                            // If there are no compatible Monotone runs, then the run should not change to ACBC with 'None'. Revert to previous selection
                            _dialogService.Present(
                                "No compatible ACBC HB or Monotone Regression analysis runs found.\n\n" +
                                "Calibration questions in the study and utilities are required.\n\nReverting to previously selected analysis type.",
                                "Lighthouse Studio", UserInteractionOption.OK);
                        }
                        else
                        {
                            // It's already a report. Let the user continue at their own peril.
                            performOperation = true;
                        }
                    }
                    else
                    {
                        performOperation = true;
                    }
                }

                // Revert to previously chosen value and abort
                if ((!performOperation) || ((oldValue != null) && (!ShouldChangeAnatype())))
                {
                    Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
                        {
                            _selectedAnalysisOption = oldValue;
                            RaisePropertyChanged(nameof(SelectedAnalysisOption));
                        }), DispatcherPriority.ContextIdle, null);
                    return;
                }

                // The callback fires only when replacing an earlier selection, and it receives the
                // ignore flag. AnalysisRunViewModel deletes results only when that flag is false.
                if(oldValue != null)
                {
                    SelectedAnalysisOptionChanged?.Invoke(IgnoreSelectedAnalysisOptionChange);
                }

                RaisePropertyChanged(nameof(SelectedAnalysisOption));
                RaisePropertyChanged(nameof(HasUtilities)); // For latent class analyses
            }
        }

        public
        bool HasUtilities => _dataManager.HasUtilities(RunName);

        public
        bool HasMaxDiffScores => _dataManager.HasMaxDiffScores(RunName);

        public
        bool HasReport => _dataManager.HasReport(RunName);

        /// <summary>
        /// When true, ShouldChangeAnatype never asks and the callback receives true.
        /// AnalysisRunViewModel takes that as refresh only, without deleting anything.
        /// </summary>
        public
        bool IgnoreSelectedAnalysisOptionChange { get; set; }

        /// <summary>
        /// The constructor rebuilds the options from the cloned model, which repeats the license
        /// checks. The selection is matched by display name, so Single throws unless exactly one
        /// option has that name. SelectedAnalysisOptionChanged is not copied, so the clone starts
        /// without a callback.
        /// </summary>
        public
        ExerciseAnaViewModel Clone()
        {
            ExerciseAnaViewModel clone = new ExerciseAnaViewModel((IExerciseAna)ExerciseAna.Clone(), ExerciseName, _dialogService, _licenseManager,
                _analysisSymbolTable, _analysisConfiguration, _dataManager)
            {
                RunName = RunName
            };
            clone.IgnoreSelectedAnalysisOptionChange = true;
            clone.SelectedAnalysisOption = SelectedAnalysisOption == null
                ? null
                : clone.AnalysisOptions.Single(v => v.AnalysisNameVM.Name == SelectedAnalysisOption.AnalysisNameVM.Name);
            clone.IgnoreSelectedAnalysisOptionChange = false;
            return clone;
        }

        /// <summary>
        /// Stores only the selected analysis type. Because of the getter's fallback, that is the
        /// first option's type when nothing has been selected.
        /// </summary>
        public
        ExerciseAnaModel ToExerciseAnaModel() => new ExerciseAnaModel()
                                                 {
                                                     ExerciseAna = ExerciseAna, ExerciseName = ExerciseName,
                                                     RunName = RunName, SelectedAnalysisOption = SelectedAnalysisOption.AnalysisType
                                                 };
    }
}
