/*
 * View model for one named analysis run of an exercise. It holds the run's name, date, settings
 * summary, export choices and rescaling preferences. Result flags are not stored here; each is
 * looked up from the shared active respondents data table by run name. Changing the exercise's
 * analysis option can wipe the run's stored utilities and output files before the results are
 * refreshed. Renaming the run carries the new name into the exercise and the data table. The
 * commands open a utility report window, with a latent class solution chooser when needed, and
 * auto-size the columns of a results spreadsheet.
 */
using Infragistics.Controls.Grids;
using Infragistics.Documents.Excel;
using ZalmeRex.Core;
using BRASATEC.Analysis;
using BRASATEC.Analysis.Simulation.Conjoint;
using BRASATEC.Data;
using BRASATEC.Data.Conjoint;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.UtilityClasses;
using BRASATEC.ZaldeVia.WPF.Windows;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Simulator.App;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using WPF.Core;

namespace BRASATEC.ZaldeVia.ViewModels
{
    /// <summary>
    /// Most state shown to the user depends on RunName as a key into
    /// RespondentsDataTable.ActiveRespondentsDataTable, so the table and this name must stay in
    /// step.
    /// </summary>
    public class UtilityRunViewModel : ViewModelBase
    {
        private readonly IDialogService _dialogService;
        private readonly ILicenseManager _licenseManager;

        private string _reasonNeedsRefresh;

        private ExerciseAnaViewModel _exercise;

        private Workbook _resultsWorkbook;
        private bool _isAnalyzing;
        private bool _isNotEditingLabel;

        private string _runName;
        private DateTime? _date;
        private string _respondentCountMatchingFilter;

        /// <summary>
        /// This is the spreadsheet last passed to SpreadsheetLoaded. It is reused when that command
        /// runs with a null argument.
        /// </summary>
        private XamSpreadsheet m_cachedResultsSpreadsheet;
        private bool _hasUiProblem;

        public UtilityRunViewModel(IDialogService dialogService, ILicenseManager licenseManager, string runName, ExerciseAnaViewModel exAnaVm)
        {
            _dialogService = dialogService;
            _licenseManager = licenseManager;

            this.AnalysisSettings = new ObservableCollection<BasicSettingViewModel>();

            // Exercise must be assigned before RunName, because the RunName setter writes into
            // Exercise.RunName.
            this.Exercise = exAnaVm;
            // When bIgnore is false, the run is first written back to the data table and then its
            // stored utilities and output files under RunName are deleted. After that the results
            // are refreshed. When bIgnore is true, only the refresh happens.
            this.Exercise.SelectedAnalysisOptionChanged = (bIgnore) =>
            {
                if (!bIgnore)
                {
                    RespondentsDataTable.ActiveRespondentsDataTable.UpdateUtilityRun(this);
                    RespondentsDataTable.ActiveRespondentsDataTable.DeleteUtilities(RunName);
                    RespondentsDataTable.ActiveRespondentsDataTable.DeleteOutputFiles(RunName);
                }
                RefreshResults();
            };

            // The previous name is null here, so the setter updates the exercise but does not ask
            // the data table to rename anything.
            this.RunName = runName;

            // The report command can execute only while the data table already holds utilities for
            // this run.
            this.ViewUtilityReportCommand = new BasicCommand(ViewUtilityReport,
                                                             o => this.HasUtilities);

            this.SpreadsheetLoadedCommand = new BasicCommand(SpreadsheetLoaded);

            this.ExportOptions =
                new ObservableCollection<ExportOptionViewModel>
                    {
                        new ExportOptionViewModel
                            {
                                DisplayName = "Comma-separated values (.csv)",
                                ExportType = ReportExportOption.CSV
                            },
                        new ExportOptionViewModel
                            {
                                DisplayName = "Legacy generic conjoint file (.hbu)",
                                ExportType = ReportExportOption.HBU
                            }
                    };
            // The first option, CSV, is the default choice.
            this.SelectedExportOption = this.ExportOptions[0];


            RaisePropertyChanged(nameof(RespondentCountMatchingFilter));
            
            IsNotEditingLabel = true;

            // A temporary settings view model supplies the list of rescaling methods. The Raw
            // entry is cloned so this run owns its own copy. Single throws if Raw is missing or
            // appears more than once.
            var exportSettingsVM = new UtilityExportSettingsViewModel();

            this.PreferredUtilityRescalingMethod =
                exportSettingsVM.RescalingMethods.Single(v => v.Value == BRASATEC.Analysis.Utilities.UtilityConversion.Abstractions.UtilityScalingMethod.Raw)
                                        .Clone();

            this.PreferredMaxDiffAnchoredScoresRescalingMethod = MaxDiffAnchoredUtilityConversionType.RAW;
            this.PreferredMaxDiffNotAnchoredScoresRescalingMethod = MaxDiffNotAnchoredUtilityConversionType.ZERO_CENTERED;

            this.ReasonNeedsRefresh = null;
        }

        /// <summary>
        /// Builds a copy under a new name around a cloned exercise. The constructor runs first: it
        /// binds the cloned exercise's option-changed delegate to the copy and sets default export
        /// options and rescaling. The initializer then overwrites these with this run's values. The
        /// event handlers and RefreshResultsHandler are shared with the copy, not duplicated. The
        /// export options are rebuilt as new objects.
        /// </summary>
        public UtilityRunViewModel Clone(string newRunName)
        {

            UtilityRunViewModel ret =
                new UtilityRunViewModel(_dialogService, _licenseManager, newRunName, Exercise.Clone())
                    {
                        RunNameChanged = RunNameChanged,
                        IsAnalyzingChanged = IsAnalyzingChanged,

                        IsNotEditingLabel = true,
                        Date = Date,
                        CompletedRunContainedNoneParameter = CompletedRunContainedNoneParameter,
                        RespondentCountMatchingFilter = RespondentCountMatchingFilter,
                        ExportOptions = (ExportOptions != null)
                                            ? new ObservableCollection<ExportOptionViewModel>(
                                                ExportOptions.Select(v => new ExportOptionViewModel()
                                                    {
                                                        DisplayName = v.DisplayName,
                                                        ExportType = v.ExportType
                                                    }))
                        : null,

                        PreferredUtilityRescalingMethod = PreferredUtilityRescalingMethod.Clone(),

                        PreferredMaxDiffAnchoredScoresRescalingMethod =
                            PreferredMaxDiffAnchoredScoresRescalingMethod,
                        PreferredMaxDiffNotAnchoredScoresRescalingMethod =
                            PreferredMaxDiffNotAnchoredScoresRescalingMethod,

                        ReasonNeedsRefresh = ReasonNeedsRefresh,

                        RefreshResultsHandler = RefreshResultsHandler
                    };

            // The copy holds new option objects, so the selection is matched by DisplayName. This
            // needs SelectedExportOption to be set. Single throws if no option, or several
            // options, carry that name.
            ret.SelectedExportOption = ExportOptions?.Single(v => v.DisplayName == this.SelectedExportOption.DisplayName);

            return ret;
        }

        public string ReasonNeedsRefresh
        {
            get { return _reasonNeedsRefresh; }
            set
            {
                _reasonNeedsRefresh = value;
                RaisePropertyChanged(nameof(ReasonNeedsRefresh));
            }
        }

        public ExerciseAnaViewModel Exercise
        {
            get { return _exercise; }
            set
            {
                _exercise = value;
                RaisePropertyChanged(nameof(Exercise));
            }
        }

        public ObservableCollection<BasicSettingViewModel> AnalysisSettings { get; set; }

        public Workbook ResultsWorkbook
        {
            get { return _resultsWorkbook; }
            set
            {
                _resultsWorkbook = value;
                RaisePropertyChanged(nameof(ResultsWorkbook));
            }
        }

        /// <summary>
        /// IsAnalyzingChanged is raised with a null sender before the property notification. This
        /// happens on every assignment, even when the value is unchanged.
        /// </summary>
        public bool IsAnalyzing
        {
            get { return _isAnalyzing; }
            set
            {
                _isAnalyzing = value;
                IsAnalyzingChanged?.Invoke(null, EventArgs.Empty);
                RaisePropertyChanged(nameof(IsAnalyzing));
            }
        }

        public bool IsNotEditingLabel
        {
            get { return _isNotEditingLabel; }
            set
            {
                _isNotEditingLabel = value;
                RaisePropertyChanged(nameof(IsNotEditingLabel));
            }
        }

        public bool HasUIProblem
        {
            get { return _hasUiProblem; }
            set
            {
                _hasUiProblem = value;
                RaisePropertyChanged(nameof(HasUIProblem));
            }
        }

        public string SettingsLabel
        {
            get { return "Settings for '" + Exercise.ExerciseName + "'"; }
        }

        public EventHandler RunNameChanged { get; set; }
        public EventHandler IsAnalyzingChanged { get; set; }

        /// <summary>
        /// Side effects run only when the name really changes: listeners are told, FormattedRunName
        /// is re-raised and the exercise's copy of the name is updated. The stored data under the
        /// old name is also moved to the new one, except on the very first assignment. The RunName
        /// notification fires in every case.
        /// </summary>
        public string RunName
        {
            get { return _runName; }
            set
            {
                string oldRunName = _runName;
                _runName = value;
                if (oldRunName != _runName)
                {
                    RunNameChanged?.Invoke(null, EventArgs.Empty);
                    RaisePropertyChanged(nameof(FormattedRunName));
                    this.Exercise.RunName = _runName;
                    if (oldRunName != null)
                    {
                        RespondentsDataTable.ActiveRespondentsDataTable.UpdateRunName(oldRunName, _runName);
                    }
                }
                RaisePropertyChanged(nameof(RunName));
            }
        }

        /// <summary>
        /// Every underscore is doubled, so "run_1" becomes "run__1". This is the WPF escape form
        /// for a literal underscore in access text. A null name gives null.
        /// </summary>
        public string FormattedRunName
        {
            get
            {
                return _runName?.Replace("_", "__");
            }
        }

        public DateTime? Date
        {
            get { return _date; }
            set
            {
                _date = value;
                RaisePropertyChanged(nameof(Date));
            }
        }

        public string RespondentCountMatchingFilter
        {
            get { return _respondentCountMatchingFilter; }
            set
            {
                _respondentCountMatchingFilter = value;
                RaisePropertyChanged(nameof(RespondentCountMatchingFilter));
            }
        }

        /// <summary>
        /// This query runs against the data table each time it is read, so it reflects deletions
        /// made by the option-changed delegate.
        /// </summary>
        public bool HasUtilities
        {
            get
            {
                return RespondentsDataTable.ActiveRespondentsDataTable.HasUtilities(RunName);
            }
        }

        public bool HasMaxDiffScores
        {
            get
            {
                return RespondentsDataTable.ActiveRespondentsDataTable.HasMaxDiffScores(RunName);
            }
        }

        public bool HasExcelReport
        {
            get
            {
                return RespondentsDataTable.ActiveRespondentsDataTable.HasReport(RunName);
            }
        }

        /// <summary>
        /// Any exercise type other than MXD counts as conjoint here. The MaxDiff property below is
        /// the complement, so at most one of the two is ever true.
        /// </summary>
        public bool HasConjointExcelReport
        {
            get
            {
                return this.HasExcelReport &&
                       (Exercise.ExerciseType != ExerciseType.MXD);
            }
        }

        public bool HasMaxDiffExcelReport
        {
            get
            {
                return this.HasExcelReport &&
                       (Exercise.ExerciseType == ExerciseType.MXD);
            }
        }

        public bool CompletedRunContainedNoneParameter { get; set; }

        public ObservableCollection<ExportOptionViewModel> ExportOptions { get; set; }

        public ExportOptionViewModel SelectedExportOption { get; set; }

        public RescalingMethodViewModel PreferredUtilityRescalingMethod { get; set; }

        public MaxDiffAnchoredUtilityConversionType PreferredMaxDiffAnchoredScoresRescalingMethod { get; set; }

        public MaxDiffNotAnchoredUtilityConversionType PreferredMaxDiffNotAnchoredScoresRescalingMethod { get; set; }

        /// <summary>
        /// First copies the filtered respondent count from the exercise. It then replaces
        /// AnalysisSettings with the general summary and appends the settings specific to the
        /// selected analysis type. Clear acts on the old collection before it is replaced by a new
        /// instance. The final notification lets bindings pick up the new collection.
        /// </summary>
        private void RefreshAnalysisSettingsSummary()
        {
            this.RespondentCountMatchingFilter = this.Exercise.ExerciseAna
                                                 .RespondentCountMatchingFilter;

            this.AnalysisSettings.Clear();

            this.AnalysisSettings = _exercise.ExerciseAna.GetExerciseSettingsSummary(this.RespondentCountMatchingFilter);

            foreach (var setting in
                    _exercise.ExerciseAna.GetTypeSpecificSettingsSummary(
                        this._exercise.SelectedAnalysisOption.AnalysisType))
            {
                AnalysisSettings.Add(setting);
            }
            RaisePropertyChanged(nameof(AnalysisSettings));
        }

        public BasicCommand ViewUtilityReportCommand { get; set; }
        public BasicCommand SpreadsheetLoadedCommand { get; set; }

        /// <summary>
        /// Temporarily points the study's exercise at this run's attribute model and a solution
        /// label. It then builds the conjoint utility report, shows it modally and restores the
        /// exercise's attribute info and label. obj must be the Window that will own the dialogs.
        /// </summary>
        private void ViewUtilityReport(object obj)
        {
            string selectedSolutionName = RunName;

            //create Simulator utility report window
            IExercise exercise = GlobalVariablesSingleton.Study.GetExerciseByName(_exercise.ExerciseName);

            // The label is saved here so it can be put back after the report window closes.
            string oldExerciselabel = exercise.Name;

            // The attribute model comes from the run as stored in the data table under RunName.
            var attModel =
                RespondentsDataTable.ActiveRespondentsDataTable.GetUtilityRun(RunName)
                                    .Exercise.ExerciseAna.GetAttributeModel(true);

            exercise.AttributeInfo = attModel;

            // -1 means no latent class group, and it stays -1 unless the run has latent class
            // utilities.
            int latentClassGroup = -1;
            if (RespondentsDataTable.ActiveRespondentsDataTable.HasLatentClassUtilities(RunName))
            {
                //for latent class analysis, we have multiple exported solutions, one per stored group
                List<string> latentClassSolutionNames =
                    RespondentsDataTable.ActiveRespondentsDataTable.GetLatentClassGroupsAndMemberships(RunName)
                                        .Keys.Select(group => exercise.Name.GetExerciseInfoLabel(RunName, group)).ToList();

                // The first group's solution is preselected in the chooser.
                LatentClassUtilityRunChooserViewModel utilRunViewModel =
                    new LatentClassUtilityRunChooserViewModel
                        {
                            SolutionNames = latentClassSolutionNames,
                            SelectedSolutionName = latentClassSolutionNames[0]
                        };

                Window lcUtilRunWindow = new LatentClassUtilityRunChooserWindow
                                             {
                                                 Owner = (Window)obj,
                                                 WindowStartupLocation = WindowStartupLocation.CenterOwner,
                                                 DataContext = utilRunViewModel
                                             };

                lcUtilRunWindow.ShowDialog();
                // If the chooser is cancelled, only the attribute info needs undoing, because the
                // label has not been changed yet.
                if (!utilRunViewModel.ShouldProceed)
                {
                    exercise.AttributeInfo = null;
                    return;
                }

                selectedSolutionName = utilRunViewModel.SelectedSolutionName;

                // The chosen name is mapped back to its group key by position. The names list was
                // built from the same keys in the same order, so name i belongs to key i; with
                // keys 2 and 5, picking the second name gives group 5. This relies on both calls
                // returning the keys in the same order.
                latentClassGroup =
                    RespondentsDataTable.ActiveRespondentsDataTable
                                                  .GetLatentClassGroupsAndMemberships(RunName).Select(v => v.Key)
                                                  .ToList()[utilRunViewModel.SolutionNames.IndexOf(utilRunViewModel.SelectedSolutionName)];
            }
            else
            {
                // A run without latent classes is labelled as the run name followed by the
                // exercise name in brackets, for example "Run1 (Exercise1)".
                selectedSolutionName = selectedSolutionName + " (" + exercise.Name + ")";
            }

            bool dataCapExceeded, doLimitsApply;

            LighthouseApplicationSingleton.Instance.LicenseManager.CheckDataAndLimitsByExerciseType(GlobalVariablesSingleton.Study,
                                                                                exercise.ExerciseType,
                                                                                out dataCapExceeded, 
                                                                                out doLimitsApply);
            
            // This is true only when the data cap is exceeded and the limits do not apply. The
            // flag is passed to GetDataProvider.
            bool hitMaxLicenseIds = dataCapExceeded && !doLimitsApply;

            // override: we don't want to use whatever the user last asked for.
            GlobalApplicationProperties.AppSettings = GlobalMethods.GetSimulatorApplicationSettings();

            string sExerciseName = this.Exercise.ExerciseName;

            // The label is changed only now, after the chooser can no longer cancel. It is
            // restored at the end.
            exercise.ExerciseLabel = selectedSolutionName;

            // The run's (solution's) utilities, limited when the licence limits are hit.
            UtilityRunModel utilityRun = RespondentsDataTable.ActiveRespondentsDataTable.GetUtilityRun(RunName);
            // The final argument selects the latent class group, or -1 for none.
            var utilityProvider = RespondentsDataTable.ActiveRespondentsDataTable.GetDataProvider(utilityRun, hitMaxLicenseIds, true, latentClassGroup);

            string displayName = selectedSolutionName;

            // The conjoint utility report, written into a report grid and shown in a report window.
            // Run types share the AnalysisType numbering.
            var reportGrid = new global::BRASATEC.Desktop.Wpf.ReportGrid.Infragistics.ReportGridWorkbook(CultureInfo.InvariantCulture);
            // GenerateReport is asynchronous but is waited on synchronously, so the calling thread
            // blocks until the report grid is filled.
            global::BRASATEC.Desktop.LighthouseStudio.Core.Analysis.ConjointUtilityReportGenerator.GenerateReport(displayName, utilityProvider, GlobalVariablesSingleton.Study.GetProjectLabel(), sExerciseName, ((Classes.AnalysisType)(int)utilityRun.Exercise.SelectedAnalysisOption).ToFitDescription(), reportGrid).GetAwaiter().GetResult();

            var utilityReportWindow = new global::BRASATEC.Desktop.Wpf.ReportGrid.Infragistics.ReportGridWindow
                {
                    ShowInTaskbar = false,
                    Owner = (Window)obj,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    DataContext = new global::BRASATEC.Desktop.Wpf.ReportGrid.Infragistics.ReportGridViewModel { WindowTitle = displayName, Workbook = reportGrid.Workbook }
                };
            // ShowDialog blocks until the report window closes, so the restore steps below run
            // only afterwards.
            utilityReportWindow.ShowDialog();

            //must return study settings
            exercise.AttributeInfo = null;
            exercise.ExerciseLabel = oldExerciselabel;
        }

        /// <summary>
        /// Sets each worksheet's column widths from the longest text in that column. The argument
        /// is either the loaded event's EventToCommandArgs, whose Sender is the spreadsheet, or
        /// null to redo the cached spreadsheet. The originally active sheet is made active again
        /// afterwards.
        /// </summary>
        private void SpreadsheetLoaded(object obj)
        {
            var spreadsheet = obj != null
                                  ? (XamSpreadsheet)((EventToCommandArgs)obj).Sender
                                  : m_cachedResultsSpreadsheet;
            m_cachedResultsSpreadsheet = spreadsheet;

            var oldActive = spreadsheet.ActiveWorksheet;

            if (spreadsheet.Workbook != null)
            {
                foreach (var worksheet in spreadsheet.Workbook.Worksheets)
                {
                    worksheet.Unprotect();
                    spreadsheet.ActiveWorksheet = worksheet;

                    Dictionary<int, double> columnLengths = new Dictionary<int, double>();

                    foreach (WorksheetRow row in spreadsheet.ActiveWorksheet.Rows)
                    {
                        for (int i = 0;
                             i < row.Cells.Count();
                             ++i)
                        {
                            // This is the length of the cell's text, or 0 for an empty cell.
                            int lineLength = (row.Cells[i].Value?.ToString().Length) ?? 0;
                            // Row 0 starts each column's entry, and later rows keep the maximum.
                            // With a header "Name" (4) and values "Alpha" (5) and "Bo" (2), the
                            // column gets 5.
                            if ((row.Index > 0) && columnLengths.ContainsKey(i))
                            {
                                columnLengths[i] = Math.Max(columnLengths[i],
                                                          (double)lineLength);
                            }
                            else
                            {
                                columnLengths[i] = (double)lineLength;
                            }
                        }
                    }

                    foreach (WorksheetColumn column in spreadsheet.ActiveWorksheet.Columns)
                    {
                        int index = column.Index;
                        double columnLength = columnLengths.ContainsKey(index)
                                                  ? columnLengths[index]
                                                  : 0;
                        // Columns with no text keep their current width. Other columns get the
                        // longest length capped at 100, plus 2, so 8 gives 10 and 250 gives 102.
                        if (columnLength > 0)
                        {
                            column.SetWidth(Math.Min(100,
                                     columnLength) + 2,
                                 default(WorksheetColumnWidthUnit));
                        }
                    }
                }
                // The sheet that was active before the loop is restored, since the loop activated
                // each sheet in turn.
                spreadsheet.ActiveWorksheet = oldActive;

                new SpreadsheetCommand((SpreadsheetCommandType)32)
                    .Execute(spreadsheet);
            }
        }

        /// <summary>
        /// This handler is invoked at the end of every non-nested RefreshResults. Clone gives the
        /// copy the same handler.
        /// </summary>
        public Action RefreshResultsHandler { get; set; }

        /// <summary>
        /// This flag guards RefreshResults against re-entry. If a property notification or the
        /// handler calls it again, the nested call does nothing.
        /// </summary>
        private bool _refreshing;

        /// <summary>
        /// Re-raises every result-dependent property so bindings query the data table again. It
        /// rebuilds the settings summary when needed, then calls the external handler.
        /// </summary>
        public void RefreshResults()
        {
            if (!_refreshing)
            {
                _refreshing = true;
                RaisePropertyChanged(nameof(HasExcelReport));
                RaisePropertyChanged(nameof(HasConjointExcelReport));
                RaisePropertyChanged(nameof(HasMaxDiffExcelReport));
                RaisePropertyChanged(nameof(HasUtilities));
                RaisePropertyChanged(nameof(HasMaxDiffScores));
                RaisePropertyChanged(nameof(IsNotEditingLabel));
                RaisePropertyChanged(nameof(ViewUtilityReportCommand));

                // The settings summary is rebuilt only while no Excel report exists for the run.
                if (!this.HasExcelReport)
                {
                    RefreshAnalysisSettingsSummary();
                }

                RefreshResultsHandler?.Invoke();
                _refreshing = false;
            }
        }
    }
}
