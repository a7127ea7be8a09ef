/*
 * Manages one analysis run of an exercise for a WPF view. It holds the run's name, date, export
 * and rescaling preferences, progress and cancellation state, and result flags that query the
 * DataManager by run name on each read. The constructor hooks the exercise view model's
 * SelectedAnalysisOptionChanged callback. When the analysis type changes, that callback passes the
 * run to UpdateUtilityRunAsync, deletes the run's utilities and output files, and then calls
 * RefreshResults. RefreshResults re-raises the result flags, rebuilds the settings summary when no
 * report exists, and calls RefreshResultsHandler. Clone copies a run under a new name with a
 * cloned exercise. ViewUtilityReportAsync puts the run's stored attributes onto the study exercise
 * while the utility report dialog is open, then restores them.
 */
namespace BRASATEC.ZaldeVia.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;

    using LighthouseStudio.Core.Extensions;

    using Prism.Commands;

    using CalvaVel.Tools.PerlWriter.Visitors;
    using CalvaVel.Tools.Visitors;

    using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
    using BRASATEC.Analysis.Utilities.UtilityConversion.Abstractions;
    using BRASATEC.Data.Conjoint.Attributes.Abstractions;
    using BRASATEC.Data.Demographics.Abstractions;
    using BRASATEC.Desktop.Licensing.Abstractions;
    using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
    using BRASATEC.Desktop.Wpf.Application;
    using BRASATEC.ZaldeVia.Classes;
    using BRASATEC.ZaldeVia.Data;
    using BRASATEC.ZaldeVia.Interfaces;
    using BRASATEC.ZaldeVia.Modules;
    using BRASATEC.ZaldeVia.WPF.Windows;
    using BRASATEC.Windows.Simulation.Conjoint;
    using Infragistics.Controls.Grids;
    using Infragistics.Controls.Grids.Primitives;
    using Infragistics.Documents.Excel;

    /// <summary>
    /// Class for implementing methods and data structures for managing an individual analysis run.
    /// </summary>
    public
    class AnalysisRunViewModel : ViewModelBase
    {
        #region Class Members

        private
        readonly ILicenseManager _licenseManager;

        private
        readonly WritePerlSymbolTable _analysisSymbolTable;

        private
        readonly ICalvaVelConfiguration _analysisConfiguration;

        private
        readonly DataManager _dataManager;

        /// <summary>
        /// Guards RefreshResults against reentry: while it is true, any nested call made during a
        /// refresh returns without doing anything, including one triggered by a raised property
        /// change or by RefreshResultsHandler.
        /// </summary>
        private
        bool _refreshing;

        private
        bool _isAnalyzing;

        /// <summary>
        /// Starts true, so a progress display bound to IsIndeterminate starts out indeterminate
        /// until something sets it false.
        /// </summary>
        private
        bool _isIndeterminate = true;

        private
        bool _isCancelEnabled;

        private
        double _progressValue;

        private
        string _progressStatus;

        /// <summary>
        /// Stays null until ResetCancel creates it. While it is null, Cancel does nothing and
        /// CancellationToken returns the default token, which can never be cancelled.
        /// </summary>
        private
        CancellationTokenSource _cancellationTokenSource;

        private
        string _reasonNeedsRefresh;

        private
        ExerciseAnaViewModel _exercise;

        private
        Workbook _resultsWorkbook;

        private
        bool _isNotEditingLabel;

        private
        bool _hasUiProblem;

        private
        string _runName;

        private
        DateTime? _date;

        private
        string _respondentCountMatchingFilter;

        /// <summary>
        /// Holds the spreadsheet control from the last SpreadsheetLoaded call that carried event
        /// arguments, so a later call with null acts on that same control.
        /// </summary>
        private
        XamSpreadsheet _cachedResultsSpreadsheet;

        #endregion

        /// <summary>
        /// The public constructor chains to this one, so every instance it builds gets these three
        /// commands. The utility report command can execute only while HasUtilities is true, and
        /// HasUtilities asks the DataManager again each time CanExecute is evaluated.
        /// </summary>
        private
        AnalysisRunViewModel()
        {
            CancelCommand = new DelegateCommand(Cancel);

            ViewUtilityReportCommand = new BasicCommand(ViewUtilityReportAsync, o => HasUtilities);

            SpreadsheetLoadedCommand = new BasicCommand(SpreadsheetLoaded);
        }

        public
        AnalysisRunViewModel(
            IDialogService dialogService,
            ILicenseManager licenseManager,
            string runName,
            ExerciseAnaViewModel exAnaVm,
            WritePerlSymbolTable analysisSymbolTable,
            ICalvaVelConfiguration analysisConfiguration,
            DataManager dataManager)
            :
            this()
        {
            DialogService = dialogService;
            _licenseManager = licenseManager;
            _analysisSymbolTable = analysisSymbolTable;
            _analysisConfiguration = analysisConfiguration;
            _dataManager = dataManager;

            // The collection is created before anything can reach RefreshAnalysisSettingsSummary,
            // which clears and replaces it.
            AnalysisSettings = new ObservableCollection<BasicSettingViewModel>();
            // Exercise has to be set before RunName is assigned below, because the RunName setter
            // writes Exercise.RunName and would dereference a null Exercise otherwise.
            Exercise = exAnaVm;
            // The flag passed in is the exercise's IgnoreSelectedAnalysisOptionChange. When it is
            // false, the run is saved and its utilities and output files are deleted, in that
            // order, by blocking on each async call. The results are refreshed in both cases.
            Exercise.SelectedAnalysisOptionChanged = ignore =>
                {
                    if ( !ignore )
                    {
                        _dataManager.UpdateUtilityRunAsync(this).GetAwaiter().GetResult();
                        _dataManager.DeleteUtilitiesAsync(RunName).GetAwaiter().GetResult();
                        _dataManager.DeleteOutputFilesAsync(RunName).GetAwaiter().GetResult();
                    }

                    RefreshResults();
                };
            // _runName is still null here, so the setter copies the name into Exercise but skips
            // UpdateRunName. RunNameChanged has not been assigned yet, so invoking it does
            // nothing.
            RunName = runName;
            ExportOptions = new ObservableCollection<ExportOptionViewModel>
                                {
                                    new ExportOptionViewModel()
                                        {
                                            DisplayName = "Comma-separated values (.csv)", ExportType = ReportExportOption.CSV
                                        },
                                    new ExportOptionViewModel()
                                        {
                                            DisplayName = "Legacy generic conjoint file (.hbu)",
                                            ExportType = ReportExportOption.HBU
                                        }
                                };
            // CSV, the first entry, is the default export format for a new run.
            SelectedExportOption = ExportOptions[0];
            RaisePropertyChanged(nameof(RespondentCountMatchingFilter));
            IsNotEditingLabel = true;

            UtilityExportSettingsViewModel scalingModels = new UtilityExportSettingsViewModel();
            // Single throws unless exactly one rescaling method has MAX_ZERO_CENTERED as its
            // value. A clone of that entry becomes the run's default preference.
            PreferredUtilityRescalingMethod = scalingModels.RescalingMethods.Single(v => v.Value == UtilityScalingMethod.MAX_ZERO_CENTERED).Clone();
            PreferredMaxDiffAnchoredScoresRescalingMethod = MaxDiffAnchoredUtilityConversionType.RAW;
            PreferredMaxDiffNotAnchoredScoresRescalingMethod = MaxDiffNotAnchoredUtilityConversionType.ZERO_CENTERED;
            ReasonNeedsRefresh = null;
        }

        /// <summary>
        /// Creates a copy of this analysis run under a new name.
        /// </summary>
        /// <param name="newRunName">The name of the copied run.</param>
        /// <returns>The copied analysis run.</returns>
        public
        AnalysisRunViewModel Clone(string newRunName)
        {
            // The clone goes through the public constructor, so it first receives the CSV and
            // rescaling defaults, and the assignments below then overwrite them. The object
            // initializer runs after the constructor, so the constructor's RunName assignment
            // happens before RunNameChanged is copied and does not fire the shared handler.
            AnalysisRunViewModel clone = new AnalysisRunViewModel(DialogService, _licenseManager, newRunName, Exercise.Clone(),
                                                                  _analysisSymbolTable, _analysisConfiguration, _dataManager)
                                         {
                                             RunNameChanged = RunNameChanged,
                                             IsAnalyzingChanged = IsAnalyzingChanged,
                                             IsNotEditingLabel = true,
                                             Date = Date,
                                             CompletedRunContainedNoneParameter = CompletedRunContainedNoneParameter,
                                             RespondentCountMatchingFilter = RespondentCountMatchingFilter
                                         };
            // The export options are rebuilt as new objects, so the clone's list and its entries
            // are separate from this run's.
            clone.ExportOptions = ExportOptions == null
                ? null
                : new ObservableCollection<ExportOptionViewModel>(ExportOptions.Select(v => new ExportOptionViewModel()
                                                                                            {
                                                                                                DisplayName = v.DisplayName, ExportType = v.ExportType
                                                                                            }));
            // The rescaling preference is cloned, while the two MaxDiff preferences are enum
            // values and are copied directly.
            clone.PreferredUtilityRescalingMethod = PreferredUtilityRescalingMethod.Clone();
            clone.PreferredMaxDiffAnchoredScoresRescalingMethod = PreferredMaxDiffAnchoredScoresRescalingMethod;
            clone.PreferredMaxDiffNotAnchoredScoresRescalingMethod = PreferredMaxDiffNotAnchoredScoresRescalingMethod;
            clone.ReasonNeedsRefresh = ReasonNeedsRefresh;
            clone.RefreshResultsHandler = RefreshResultsHandler;
            // The copied options are new objects, so the selection is matched by display name
            // rather than by reference. With ExportOptions null, the ?. leaves the selection null.
            clone.SelectedExportOption = clone.ExportOptions?.Single(v => v.DisplayName == SelectedExportOption.DisplayName);
            return clone;
        }

        /// <summary>
        /// Gets or sets the delegate/event handler to call when the run name has changed.
        /// </summary>
        public
        EventHandler RunNameChanged { get; set; }

        /// <summary>
        /// Gets or sets the delegate/event handler to call when the analysis process starts or finishes.
        /// </summary>
        public
        EventHandler IsAnalyzingChanged { get; set; }

        public
        IDialogService DialogService { get; }

        #region {-- BINDABLE PROPERTIES --}

        public
        string SettingsLabel => $"Settings for '{Exercise.ExerciseName}'";

        /// <summary>
        /// Doubles every underscore, so "run_1" becomes "run__1". A WPF access-key label shows a
        /// doubled underscore as one literal underscore instead of treating it as an access-key
        /// marker.
        /// </summary>
        public
        string FormattedRunName => _runName?.Replace("_", "__");

        /// <summary>
        /// This flag and the ones below ask the DataManager on every read and are never cached. A
        /// view sees new values only after RefreshResults raises their change notifications.
        /// </summary>
        public
        bool HasUtilities => _dataManager.HasUtilities(RunName);

        public
        bool HasMaxDiffScores => _dataManager.HasMaxDiffScores(RunName);

        public
        bool HasExcelReport => _dataManager.HasReport(RunName);

        /// <summary>
        /// Splits the report flag by exercise type: MXD exercises count as MaxDiff reports, and
        /// every other type counts as a conjoint report.
        /// </summary>
        public
        bool HasConjointExcelReport => HasExcelReport && Exercise.ExerciseType != ExerciseType.MXD;

        public
        bool HasMaxDiffExcelReport => HasExcelReport && Exercise.ExerciseType == ExerciseType.MXD;

        /// <summary>
        /// ViewUtilityReportAsync uses this flag as the exercise's None setting while the utility
        /// report is shown.
        /// </summary>
        public
        bool CompletedRunContainedNoneParameter { get; set; }

        public
        ObservableCollection<ExportOptionViewModel> ExportOptions { get; set; }

        public
        ExportOptionViewModel SelectedExportOption { get; set; }

        public
        RescalingMethodViewModel PreferredUtilityRescalingMethod { get; set; }

        public
        MaxDiffAnchoredUtilityConversionType PreferredMaxDiffAnchoredScoresRescalingMethod { get; set; }

        public
        MaxDiffNotAnchoredUtilityConversionType PreferredMaxDiffNotAnchoredScoresRescalingMethod { get; set; }

        public
        bool ExportMaxDiffMissingsAsBlanks { get; set; }

        #endregion

        /// <summary>
        /// Lower-level delegate for refreshing the results of the analysis run.
        /// </summary>
        public Action RefreshResultsHandler { get; set; }

        /// <summary>
        /// Refreshes the results for the current analysis run.
        /// </summary>
        public
        void RefreshResults()
        {
            // The flag is cleared only after the handler returns, so a refresh that starts while
            // another is running is skipped rather than queued.
            if(!_refreshing)
            {
                _refreshing = true;

                RaisePropertyChanged(nameof(HasExcelReport));
                RaisePropertyChanged(nameof(HasConjointExcelReport));
                RaisePropertyChanged(nameof(HasMaxDiffExcelReport));
                RaisePropertyChanged(nameof(HasUtilities));
                RaisePropertyChanged(nameof(HasMaxDiffScores));
                RaisePropertyChanged(nameof(IsNotEditingLabel));
                RaisePropertyChanged(nameof(ViewUtilityReportCommand));

                // The settings summary is rebuilt only while the run has no Excel report.
                if(!HasExcelReport)
                {
                    RefreshAnalysisSettingsSummary();
                }
                    
                RefreshResultsHandler?.Invoke();
                _refreshing = false;
            }
        }


        /// <summary>
        /// Deletes the utilities and reports of this analysis run.
        /// </summary>
        public
        async Task DeleteUtilityRunAsync()
        {
            // Deletion is keyed by both the exercise name and the run name. ConfigureAwait(false)
            // lets the method finish without resuming on the calling UI thread.
            await _dataManager.DeleteUtilityRunAsync(Exercise.ExerciseName, RunName).ConfigureAwait(false);
        }

        /// <summary>
        /// Converts this model to an exportable form for storage in a project file.
        /// </summary>
        /// <returns>A <see cref="UtilityRunModel"/> that contains the parameters for this run.</returns>
        public
        UtilityRunModel ToUtilityRunModel() => new UtilityRunModel()
                                               {
                                                   CompletedRunContainedNoneParameter = CompletedRunContainedNoneParameter, Date = Date,
                                                   Exercise = Exercise.ToExerciseAnaModel(),
                                                   PreferredMaxDiffAnchoredScoresRescalingMethod = PreferredMaxDiffAnchoredScoresRescalingMethod,
                                                   PreferredMaxDiffNotAnchoredScoresRescalingMethod =
                                                       PreferredMaxDiffNotAnchoredScoresRescalingMethod,
                                                   PreferredUtilityRescalingMethod = PreferredUtilityRescalingMethod.Value, ReasonNeedsRefresh = ReasonNeedsRefresh,
                                                   RespondentCountMatchingFilter = RespondentCountMatchingFilter,
                                                   RunName = RunName, SelectedExportOption = SelectedExportOption.ExportType
                                               };

        /// <summary>
        /// Replaces the token source with a new, uncancelled one. A job has to read
        /// CancellationToken after this call for Cancel to reach it, because a token read earlier
        /// stays tied to the previous source.
        /// </summary>
        public
        void ResetCancel()
        {
            _cancellationTokenSource = new CancellationTokenSource();
        }

        #region {-- ANALYSIS PROGRESS PROPERTIES --}

        /// <summary>
        /// Every assignment invokes IsAnalyzingChanged with a null sender and raises
        /// PropertyChanged, even when the value is unchanged.
        /// </summary>
        public
        bool IsAnalyzing
        {
            get => _isAnalyzing;
            set
            {
                _isAnalyzing = value;
                IsAnalyzingChanged?.Invoke(null, EventArgs.Empty);
                RaisePropertyChanged(nameof(IsAnalyzing));
            }
        }

        public
        bool IsIndeterminate
        {
            get => _isIndeterminate;
            set
            {
                _isIndeterminate = value;
                RaisePropertyChanged(nameof(IsIndeterminate));
            }
        }

        public
        bool IsCancelEnabled
        {
            get => _isCancelEnabled;
            set
            {
                _isCancelEnabled = value;
                RaisePropertyChanged(nameof(IsCancelEnabled));
            }
        }

        public
        double ProgressValue
        {
            get => _progressValue;
            set
            {
                _progressValue = value;
                RaisePropertyChanged(nameof(ProgressValue));
            }
        }

        public
        string ProgressStatus
        {
            get => _progressStatus;
            set
            {
                _progressStatus = value;
                RaisePropertyChanged(nameof(ProgressStatus));
            }
        }

        #endregion

        /// <summary>
        /// Gets the cancellation token for cancelling long-running jobs.
        /// </summary>
        public
        CancellationToken CancellationToken => _cancellationTokenSource?.Token ?? default(CancellationToken);

        /// <summary>
        /// Command for cancelling analysis.
        /// </summary>
        public
        DelegateCommand CancelCommand { get; }

        /// <summary>
        /// Requests cancellation of the running analysis.
        /// </summary>
        private
        void Cancel()
        {
            _cancellationTokenSource?.Cancel();
        }

        /// <summary>
        /// Gets or sets the reason this run needs to be refreshed.
        /// </summary>
        public
        string ReasonNeedsRefresh
        {
            get => _reasonNeedsRefresh;
            set
            {
                _reasonNeedsRefresh = value;
                RaisePropertyChanged(nameof(ReasonNeedsRefresh));
            }
        }

        public
        ExerciseAnaViewModel Exercise
        {
            get => _exercise;
            set
            {
                _exercise = value;
                RaisePropertyChanged(nameof(Exercise));
            }
        }

        public
        ObservableCollection<BasicSettingViewModel> AnalysisSettings { get; set; }

        public
        Workbook ResultsWorkbook
        {
            get => _resultsWorkbook;
            set
            {
                _resultsWorkbook = value;
                RaisePropertyChanged(nameof(ResultsWorkbook));
            }
        }

        public
        bool IsNotEditingLabel
        {
            get => _isNotEditingLabel;
            set
            {
                _isNotEditingLabel = value;
                RaisePropertyChanged(nameof(IsNotEditingLabel));
            }
        }

        public
        bool HasUIProblem
        {
            get => _hasUiProblem;
            set
            {
                _hasUiProblem = value;
                RaisePropertyChanged(nameof(HasUIProblem));
            }
        }

        /// <summary>
        /// RunName is the key the DataManager uses for all of this run's stored results.
        /// </summary>
        public
        string RunName
        {
            get => _runName;
            set
            {
                string oldName = _runName;
                _runName = value;

                // A real change raises RunNameChanged, updates FormattedRunName and copies the
                // name into Exercise. PropertyChanged for RunName is raised in every case,
                // including when the same value is assigned again.
                if(oldName != _runName)
                {
                    RunNameChanged?.Invoke(null, EventArgs.Empty);
                    RaisePropertyChanged(nameof(FormattedRunName));

                    Exercise.RunName = _runName;

                    // The first assignment, from null, has nothing stored to move. A rename from
                    // "A" to "B" calls UpdateRunName("A", "B") so the data stored under "A"
                    // follows the new name.
                    if(oldName != null)
                    {
                        _dataManager.UpdateRunName(oldName, _runName);
                    }
                }

                RaisePropertyChanged(nameof(RunName));
            }
        }

        public
        DateTime? Date
        {
            get => _date;
            set
            {
                _date = value;
                RaisePropertyChanged(nameof(Date));
            }
        }

        public
        string RespondentCountMatchingFilter
        {
            get => _respondentCountMatchingFilter;
            set
            {
                _respondentCountMatchingFilter = value;
                RaisePropertyChanged(nameof(RespondentCountMatchingFilter));
            }
        }


        public
        BasicCommand ViewUtilityReportCommand { get; }
        /// <summary>
        /// Runs as an async void command handler, and obj is cast to Window to own the dialogs. It
        /// looks up the study exercise by name, works out the label and sample-limit mode, loads
        /// the utility manager and demographics, and then shows the report.
        /// </summary>
        private
        async void ViewUtilityReportAsync(object obj)
        {
            IExercise exercise = GlobalVariablesSingleton.Study.GetExerciseByName(Exercise.ExerciseName);
            UtilityRunModel runModel = _dataManager.GetUtilityRun(RunName);

            // Are data and licenses for this exercise type OK?
            StudyLicensingHelpers.CheckDataAndLimitsByExerciseType(exercise.AnalysisType, out bool hasData, out bool hasLimits, DialogService, _licenseManager,
                                                                   _dataManager);
            // True only when hasData is true and hasLimits is false. For example, hasData true
            // with hasLimits false gives true; every other combination gives false. The result
            // decides how the utility manager is loaded.
            bool exerciseHasSampleLimits = hasData && !hasLimits;

            IConjointExerciseInfo oExerciseInfo = exercise;
            string fullRunName = RunName;

            bool isLatentClassAnalysis = _dataManager.HasLatentClassUtilities(RunName);
            
            // Latent class runs hold several solutions, so the user picks one in a chooser dialog.
            // Declining returns before anything on the exercise is changed.
            if(isLatentClassAnalysis)
            {
                // The chooser preselects the first name, so the expanded label list has to contain
                // at least one entry.
                List<string> solutionNames =
                    runModel.ExpandExerciseLabelsForLatentClass(exercise.Name).ToList();
                LatentClassUtilityRunChooserViewModel latentClassUtilityRunChooserViewModel =
                    new LatentClassUtilityRunChooserViewModel()
                        {
                            SolutionNames = solutionNames, SelectedSolutionName = solutionNames[0]
                        };
                LatentClassUtilityRunChooserWindow latentClassUtilityRunChooserWindow = new LatentClassUtilityRunChooserWindow()
                        {
                            Owner = (Window)obj, WindowStartupLocation = WindowStartupLocation.CenterOwner,
                            DataContext = latentClassUtilityRunChooserViewModel
                        };
                DialogService.Show(latentClassUtilityRunChooserWindow, true);

                if (!latentClassUtilityRunChooserViewModel.ShouldProceed)
                {
                    return;
                }

                // The chosen solution name becomes the report label instead of the plain run name.
                fullRunName = latentClassUtilityRunChooserViewModel.SelectedSolutionName;
                List<int> solutionNumbersAvailableForViewingUtilities =
                    _dataManager.GetLatentClassGroupsAndMemberships(RunName).Select(v => v.Key).ToList();
                int solutionNumber = solutionNumbersAvailableForViewingUtilities[latentClassUtilityRunChooserViewModel.SolutionNames.IndexOf(latentClassUtilityRunChooserViewModel.SelectedSolutionName)];
            }
            else
            {
                // For a run "Run1" on exercise "cbc", the label becomes "Run1 (cbc)".
                fullRunName = $"{fullRunName} ({exercise.Name})";
            }

            oExerciseInfo.ExerciseLabel = fullRunName;
            // The sample-limit flag computed above decides how the utility manager loads the
            // exercise's utilities.
            oExerciseInfo.UtilityManager =
                await _dataManager.GetUtilityManagerForExerciseInfoAsync(exercise, exercise.Name, exerciseHasSampleLimits);

            // Get respondent demographic info
            IDemographicProvider oDemographicProvider =
                Analyzer.GetDataTable(null, DialogService, _licenseManager,
                                      ERespondentNumbering.Enum.INTERNAL, "sys_RespNum",
                                      new List<string>(), new List<string>(), new List<string>(),
                                      _analysisSymbolTable, _analysisConfiguration, _dataManager, false);

            // Use the simulator's application settings for the utility report
            GlobalApplicationProperties.AppSettings = (ISimulatorApplicationSettings)GlobalMethods.GetSimulatorApplicationSettings();

            // Temporarily set the attributes from the run model
            string originalExerciseName = exercise.Name;
            // The exercise's name and None setting are kept so the finally block can restore them
            // on the shared study exercise.
            bool originalNoneParameter = exercise.NoneParameter;

            // The run's attribute model and None flag stay on the study exercise only until Show
            // returns. The finally block clears AttributeInfo and restores the label and None flag
            // even if building the report throws.
            try
            {
                // The attribute model comes from the stored run model, not from the study
                // exercise's current attributes.
                IAttributeModel runAttributeModel = runModel.Exercise.ExerciseAna.GetAttributeModel(true);
                oExerciseInfo.AttributeInfo = (IAttributeTable)runAttributeModel;
                oExerciseInfo.NoneParameter = CompletedRunContainedNoneParameter;
                oExerciseInfo.ExerciseLabel = fullRunName;

                UtilityReportWindow utilityReportWindow = new UtilityReportWindow
                {
                    ShowInTaskbar = false,
                    Owner = (Window)obj,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };
                UtilityReportViewModel viewModel =
                    UtilityReportViewModel.Create(oExerciseInfo,
                        oDemographicProvider,
                        fullRunName);

                utilityReportWindow.DataContext = viewModel;

                DialogService.Show(utilityReportWindow, true);
            }
            finally
            {
                oExerciseInfo.AttributeInfo = null;
                oExerciseInfo.ExerciseLabel = originalExerciseName;
                oExerciseInfo.NoneParameter = originalNoneParameter;
            }
        }

        public
        BasicCommand SpreadsheetLoadedCommand { get; }
        /// <summary>
        /// obj is either event arguments whose Sender is the spreadsheet control, or null to reuse
        /// the cached control. A call with null relies on an earlier call having cached one.
        /// </summary>
        private
        void SpreadsheetLoaded(object obj)
        {
            XamSpreadsheet spreadsheet;
            if(obj != null)
            {
                spreadsheet = (XamSpreadsheet)((EventToCommandArgs)obj).Sender;
                _cachedResultsSpreadsheet = spreadsheet;
            }
            else
            {
                spreadsheet = _cachedResultsSpreadsheet;
            }

            // Cells are unmerged only once the control has a workbook loaded. Without a workbook
            // there is nothing to act on.
            if(spreadsheet.Workbook != null)
            {
                new SpreadsheetCommand(SpreadsheetCommandType.UnmergeCells).Execute(spreadsheet);
            }
        }

        /// <summary>
        /// Rebuilds the label/value rows shown for a run that has no report yet. The filter count
        /// is copied first because GetExerciseSettingsSummary takes it as input.
        /// </summary>
        private
        void RefreshAnalysisSettingsSummary()
        {
            // Get the matchning filter
            RespondentCountMatchingFilter = Exercise.ExerciseAna.RespondentCountMatchingFilter;

            // Always reset to empty collection
            AnalysisSettings.Clear();

            // The model's collection replaces the property. Views bound to the old instance switch
            // to the new one only when PropertyChanged is raised at the end.
            AnalysisSettings = _exercise.ExerciseAna.GetExerciseSettingsSummary(RespondentCountMatchingFilter);
            // The type-specific rows depend on SelectedAnalysisOption, which falls back to the
            // first option when nothing is selected.
            foreach(BasicSettingViewModel vm in _exercise.ExerciseAna.GetTypeSpecificSettingsSummary(_exercise.SelectedAnalysisOption.AnalysisType))
            {
                AnalysisSettings.Add(vm);
            }

            RaisePropertyChanged(nameof(AnalysisSettings));
        }
    }
}
