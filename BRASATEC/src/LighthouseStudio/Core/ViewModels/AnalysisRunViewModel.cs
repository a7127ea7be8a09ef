/*
 * Backs one analysis run in an analysis-manager list by wrapping an IAnalysisModel and its
 * project, and exposing Prism commands to run, cancel, configure, view, export and post-process
 * that run. The constructor loads any saved report into a sanitized workbook. RunAnalysisExecute
 * runs the model's analyzer, reloads the report and calls RefreshView. Most Has* and Can* flags
 * are recomputed from the project's DataManager on every read, so bound views only see new values
 * after RefreshView raises their names. Settings dialogs, type changes and renames change the
 * shared model in place and persist some of those changes through DataManager.UpdateAnalysisRun.
 */
using Infragistics.Documents.Excel;
using LighthouseStudio.Core.Abstractions;
using Microsoft.Win32;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Analysis.Conjoint.Core;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Analysis.Utilities.MaxDiff.UtilityConversion;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.Demographics.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Licensing;
using BRASATEC.Desktop.LighthouseStudio.Core.Wpf.Converters;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Cluster.Visualizer;
using BRASATEC.Desktop.Wpf.Simulator.App;
using BRASATEC.Desktop.Wpf.Utilities.MaxDiff;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Extensions.Core;
using BRASATEC.Extensions.File.Core;
using BRASATEC.Files.Writers.Conjoint.LegacyHbu;
using BRASATEC.Files.Writers.Conjoint.OnlineSimulatorLayout;
using BRASATEC.Files.Writers.Csv;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.WPF.Windows;
using BRASATEC.Shared.OperationResult;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using AnalysisType = BRASATEC.ZaldeVia.Classes.AnalysisType;
using AnalysisSettingsSaveAction = BRASATEC.ZaldeVia.Classes.AnalysisSettingsSaveAction;
using ExerciseType = LighthouseStudio.Core.Abstractions.ExerciseType;


namespace LighthouseStudio.Core.ViewModels
{
    /// <summary>
    /// Derives from BindableBase, so SetProperty and RaisePropertyChanged drive WPF bindings. The
    /// DataManager calls made with GetAwaiter().GetResult() block the calling thread, which is the
    /// UI thread when a command runs.
    /// </summary>
    public class AnalysisRunViewModel : BindableBase
    {

        #region Private Member Variables

        /// <summary>
        /// Edited in place by RunName, SelectedAnalysisType, OrderIndex and the export-settings
        /// dialogs. Only the rename, type-change and settings paths persist it; OrderIndex and
        /// export-settings edits stay in memory.
        /// </summary>
        private readonly IAnalysisModel _analysisModel;
        private readonly ILighthouseProject _lighthouseProject;

        /// <summary>
        /// The refresh action runs at the end of every RefreshView call. The duplicate action
        /// receives the edited clone when the settings form returns Duplicate.
        /// </summary>
        private readonly Action _parentViewModelRefreshAction;
        private readonly Action<IAnalysisModel> _parentViewModelAddDuplicateAction;

        /// <summary>
        /// Re-entrancy guard for RefreshView. A nested call made while notifications or the parent
        /// refresh are running returns at once instead of looping.
        /// </summary>
        private bool _refreshing;

        private bool _isAnalyzing;
        private bool _isCancelEnabled;

        private double _progressValue;
        private string _progressStatus;

        /// <summary>
        /// Stays null until ResetCancel creates it. CancelExecute and the CancellationToken
        /// property both handle the null case.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        #endregion

        #region Constructors

        /// <summary>
        /// Wires every command. ObservesProperty makes Prism raise CanExecuteChanged when the named
        /// property raises PropertyChanged. For example, setting IsEditingLabel to true re-queries
        /// RunAnalysisCanExecute, which then returns false.
        /// </summary>
        private AnalysisRunViewModel()
        {
            this.CancelCommand = new DelegateCommand(this.CancelExecute);
            this.OpenSettingsCommand = new DelegateCommand(this.OpenSettingsExecute);
            this.RunAnalysisCommand = new DelegateCommand<AnalysisManagerWindowViewModelWithWindow>(this.RunAnalysisExecute, this.RunAnalysisCanExecute);
            this.RunAnalysisCommand.ObservesProperty(() => this.IsEditingLabel);
            // The string parameter is ignored. The report can open when either kind of utilities
            // has been saved for this run.
            this.ViewUtilityReportCommand = new DelegateCommand<string>(this.ViewUtilityReportExecute, s => this.HasConjointUtilities || this.HasMaxDiffUtilities);
            this.ViewUtilityReportCommand.ObservesProperty(() => this.HasConjointUtilities);
            this.ViewUtilityReportCommand.ObservesProperty(() => this.HasMaxDiffUtilities);
            this.VisualizeClustersCommand = new DelegateCommand(this.VisualizeClustersExecute);
            this.VisualizeClustersCommand.ObservesProperty(() => this.HasClusterMembership);
            this.AddClusterMembershipVariablesCommand = new DelegateCommand(this.AddClusterMembershipVariablesExecute);
            this.AddClusterMembershipVariablesCommand.ObservesProperty(() => this.CanAddGroupMembershipVariables);
            this.ExportUtilitiesCommand = new DelegateCommand<string>(this.ExportUtilitiesExecute);
            this.OpenExportSettingsCommand = new DelegateCommand(this.OpenExportSettingsExecute);
            this.ExportClusterMembershipCommand = new DelegateCommand(this.ExportClusterMembershipExecute);
            this.SaveReportCommand = new DelegateCommand(this.SaveReportExecute);
            this.OpenOutputFolderCommand = new DelegateCommand(this.OpenOutputFolderExecute);
            // Starts as an empty dictionary so bindings never see null before RefreshView first
            // fills it.
            this.AnalysisSettings = new Dictionary<string, string>();
            this.IsEditingLabel = false;
            this.ReasonNeedsRefresh = null;
        }

        public AnalysisRunViewModel(IAnalysisModel analysisModel, ILighthouseProject lighthouseProject, Action parentViewModelRefreshAction, Action<IAnalysisModel> parentViewModelAddDuplicateAction)
            : this()
        {
            this._analysisModel = analysisModel;
            this._lighthouseProject = lighthouseProject;

            this._parentViewModelRefreshAction = parentViewModelRefreshAction;
            this._parentViewModelAddDuplicateAction = parentViewModelAddDuplicateAction;

            // The options come from the model's type-to-value map for this project and are fixed
            // for the life of the view model. Each option carries the AnalysisType value as Value.
            this.AnalysisTypes = new ObservableCollection<ComboBoxOption>(this._analysisModel.GetAvailableAnalysisTypes(lighthouseProject).Select(x => new ComboBoxOption { Name = x.Key, Value = x.Value, IsEnabled = true }));
            // First throws if the model's current type is not among the available options.
            // Assigning the backing field skips the setter's confirm-and-delete logic and its
            // RefreshView call.
            this._selectedAnalysisType = this.AnalysisTypes.First(x => (this._analysisModel.AnalysisType == (AnalysisType)x.Value));

            // A null result means no report has been saved, and ResultsWorkbook then stays null.
            // HasReport uses the same read.
            var data = this._lighthouseProject.DataManager.ReadOutputFile(this._analysisModel, "report");

            if (data != null)
            {
                var ms = new MemoryStream(data);
                this.ResultsWorkbook = AnalysisRunViewModel.LoadSanitizedWorkbook(ms);
            }
        }

        /// <summary>
        /// Loads a report workbook and fixes its cells at load time: replaces line breaks (which wreak havoc on row
        /// heighting when loaded into the control) with spaces, and clears the wrap-text flag (since the
        /// wrap text flag causes rows to get the wrong height when loaded into the control).
        /// </summary>
        private static Workbook LoadSanitizedWorkbook(Stream stream)
        {
            // Carriage return, line feed, next line, vertical tab, form feed, and the Unicode line
            // and paragraph separators. All of these can force a visual line break in a cell.
            var lineBreakChars = new[] { '\r', '\n', '\u0085', '\u000B', '\u000C', '\u2028', '\u2029' };
            // Collapses each run of break characters into one space. For example, "A\r\n\r\nB"
            // becomes "A B". The flag tracks only spaces this function emitted, so "A \nB" becomes
            // "A  B" with two spaces.
            string FlattenLineBreaks(string text)
            {
                var sb = new StringBuilder(text.Length);
                var previousWasSpace = false;
                foreach (var ch in text)
                {
                    if (Array.IndexOf(lineBreakChars, ch) >= 0)
                    {
                        if (!previousWasSpace)
                        {
                            sb.Append(' ');
                            previousWasSpace = true;
                        }
                    }
                    else
                    {
                        sb.Append(ch);
                        previousWasSpace = false;
                    }
                }
                return sb.ToString();
            }

            // The MemoryStream is new, so reading starts at position zero and the whole report is
            // loaded before any cell is touched.
            var workbook = Workbook.Load(stream);

            foreach (var sheet in workbook.Worksheets)
            {
                foreach (var row in sheet.Rows)
                {
                    foreach (var cell in row.Cells)
                    {
                        // Only an explicit True is cleared. Cells whose wrap setting is Default
                        // are left as they are.
                        if (cell.CellFormat.WrapText == ExcelDefaultableBoolean.True)
                        {
                            cell.CellFormat.WrapText = ExcelDefaultableBoolean.False;
                        }

                        var cellValue = cell.Value;
                        string replacement = null;

                        // Plain strings are rebuilt only when they contain a break character, so
                        // unaffected cells keep their original value object.
                        if (cellValue is string stringValue)
                        {
                            if (stringValue.IndexOfAny(lineBreakChars) >= 0)
                            {
                                replacement = FlattenLineBreaks(stringValue);
                            }
                        }
                        else if (cellValue != null
                            && !(cellValue is double || cellValue is float || cellValue is int || cellValue is long || cellValue is bool || cellValue is DateTime))
                        {
                            // Rich text or anything else without a direct line-break check: resolve to text and re-set as a plain-string value
                            var cellText = row.GetCellText(cell.ColumnIndex);
                            // Other non-numeric, non-date values are read back as the row's
                            // displayed cell text. When that text has a break, the cell is
                            // replaced with a plain flattened string, which drops the original
                            // value object and any formatting it carried.
                            if (!String.IsNullOrEmpty(cellText) && cellText.IndexOfAny(lineBreakChars) >= 0)
                            {
                                replacement = FlattenLineBreaks(cellText);
                            }
                        }

                        // Cells that need no change keep their value; only flattened text is
                        // written back.
                        if (replacement != null)
                        {
                            cell.Value = replacement;
                        }
                    }
                }
            }

            return workbook;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// WPF treats a single underscore in a label as an access-key marker, so each one is
        /// doubled to show it literally. For example, "run_2" becomes "run__2", which displays as
        /// "run_2". Null and empty names pass through unchanged.
        /// </summary>
        public string FormattedRunName => !String.IsNullOrEmpty(this.RunName) ? this.RunName.Replace("_", "__") : this.RunName;
        /// <summary>
        /// Reads the whole report file on every get. Each access, including the several made by
        /// RefreshView and the SelectedAnalysisType setter, repeats that read.
        /// </summary>
        public bool HasReport => this._lighthouseProject.DataManager.ReadOutputFile(this._analysisModel, "report") != null;
        /// <summary>
        /// True only when the run has at least one saved respondent record and its type maps to the
        /// ACA, ACBC, CBC or CVA exercise type. A null respondent list or an unmapped type gives
        /// false.
        /// </summary>
        public bool HasConjointUtilities => (this._lighthouseProject.DataManager.ReadAnalysisRunRespondents(this._analysisModel, false)?.Any() ?? false) ? this._analysisModel.AnalysisType.ToExerciseType()?.IsOneOf(ExerciseType.Aca, ExerciseType.Acbc, ExerciseType.Cbc, ExerciseType.Cva) ?? false : false;
        /// <summary>
        /// The same respondent check as HasConjointUtilities, limited to analysis types whose
        /// exercise type is MaxDiff.
        /// </summary>
        public bool HasMaxDiffUtilities => (this._lighthouseProject.DataManager.ReadAnalysisRunRespondents(this._analysisModel, false)?.Any() == true) && (this._analysisModel.AnalysisType.ToExerciseType()?.IsOneOf(ExerciseType.MaxDiff) == true);
        /// <summary>
        /// True when this run has cluster membership saved.
        /// </summary>
        public bool HasClusterMembership => this._lighthouseProject.DataManager.HasClusterMemberships(this._analysisModel);
        /// <summary>
        /// True when this run produced per-respondent group membership from a Latent Class Utilities analysis, which can be converted into
        /// the same kind of group-membership variables as HasClusterMembership. A run with multiple solutions in range yields one set of
        /// variables for each, so this doesn't say which solutions exist.
        /// </summary>
        public bool HasLatentClassGroupMembership => (this._analysisModel.AnalysisType == AnalysisType.CbcLatentClass || this._analysisModel.AnalysisType == AnalysisType.MaxDiffLatentClass) && (this.HasConjointUtilities || this.HasMaxDiffUtilities);
        /// <summary>
        /// True when this run has group membership (cluster membership or latent class group membership) that can be added as variables
        /// to the Data Manager: either from cluster membership assigned to this run's respondents or, for latent class utilities, from
        /// the group membership info stored with its utility records.
        /// </summary>
        public bool CanAddGroupMembershipVariables => this.HasClusterMembership || this.HasLatentClassGroupMembership;
        /// <summary>
        /// True when this run has utilities and its analysis type writes additional output files beyond its utilities.
        /// </summary>
        public bool ShowOutputFolder => (this.HasConjointUtilities || this.HasMaxDiffUtilities) && this._analysisModel.AnalysisType.WritesAdditionalOutputFiles();

        public bool HasUIProblem { get; set; }

        /// <summary>
        /// Copied onto the exercise's simulation info while the conjoint utility report is built,
        /// then restored afterwards.
        /// </summary>
        public bool CompletedRunContainedNoneParameter { get; set; }

        /// <summary>
        /// Called by RefreshView before any change notification, so the handler's updates land
        /// before bindings re-read.
        /// </summary>
        public Action RefreshResultsHandler { get; set; }

        /// <summary>
        /// Refreshes the settings summary only while no report exists; once a report exists, the
        /// summary keeps its last value. It then raises every derived property, re-queries the run
        /// command and notifies the parent.
        /// </summary>
        public void RefreshView()
        {
            if (this._refreshing)
            {
                return;
            }
            this._refreshing = true;

            if (!this.HasReport)
            {
                this.AnalysisSettings = this._analysisModel.GetSettingsSummary();
            }

            this.RefreshResultsHandler?.Invoke();

            this.RaisePropertyChanged("AnalysisSettings");
            this.RaisePropertyChanged("HasReport");
            this.RaisePropertyChanged("HasConjointUtilities");
            this.RaisePropertyChanged("HasMaxDiffUtilities");
            this.RaisePropertyChanged("HasClusterMembership");
            this.RaisePropertyChanged("HasLatentClassGroupMembership");
            this.RaisePropertyChanged("CanAddGroupMembershipVariables");
            this.RaisePropertyChanged("ShowOutputFolder");
            this.RaisePropertyChanged("IsEditingLabel");
            // Raising the command's name makes bindings re-read the command object. Its enabled
            // state is also re-queried because HasConjointUtilities and HasMaxDiffUtilities were
            // raised above.
            this.RaisePropertyChanged("ViewUtilityReportCommand");

            // Re-runs RunAnalysisCanExecute, which also resets or rebuilds
            // RunAnalysisCommandToolTip from the model's current errors.
            this.RunAnalysisCommand.RaiseCanExecuteChanged();

            // Runs last so the parent sees this run's updated state. The _refreshing flag stops
            // the parent from causing a nested refresh here.
            this._parentViewModelRefreshAction?.Invoke();

            // Cleared only on normal completion, so later calls can refresh again.
            this._refreshing = false;
        }

        /// <summary>
        /// Throws InvalidCastException if the model does not implement
        /// ICloneable&lt;IAnalysisModel&gt;.
        /// </summary>
        public IAnalysisModel CloneAnalysisModel() => ((ICloneable<IAnalysisModel>)this._analysisModel).Clone();

        /// <summary>
        /// Blocks until the model is persisted. GetAwaiter().GetResult() rethrows the task's own
        /// exception rather than an AggregateException.
        /// </summary>
        public void UpdateAnalysisRun()
        {
            this._lighthouseProject.DataManager.UpdateAnalysisRun(this._analysisModel).GetAwaiter().GetResult();
        }

        public void DeleteAnalysisRun()
        {
            this._lighthouseProject.DataManager.DeleteAnalysisRun(this._analysisModel).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Creates a fresh source for a new run. A source that was already cancelled stays
        /// cancelled, so reusing it would cancel the next run immediately.
        /// </summary>
        public void ResetCancel()
        {
            this._cancellationTokenSource = new CancellationTokenSource();
        }

        public bool IsAnalyzing
        {
            get => this._isAnalyzing;
            set => this.SetProperty(ref this._isAnalyzing, value);
        }

        /// <summary>
        /// Starts true, so the progress display is indeterminate until something sets a value.
        /// </summary>
        private bool _isIndeterminate = true;

        public bool IsIndeterminate
        {
            get => this._isIndeterminate;
            set => this.SetProperty(ref this._isIndeterminate, value);
        }
        public bool IsCancelEnabled
        {
            get => this._isCancelEnabled;
            set => this.SetProperty(ref this._isCancelEnabled, value);
        }
        public double ProgressValue
        {
            get => this._progressValue;
            set => this.SetProperty(ref this._progressValue, value);
        }
        public string ProgressStatus
        {
            get => this._progressStatus;
            set => this.SetProperty(ref this._progressStatus, value);
        }
        /// <summary>
        /// Returns CancellationToken.None, which can never be cancelled, until ResetCancel has run.
        /// </summary>
        public CancellationToken CancellationToken => this._cancellationTokenSource?.Token ?? default;

        #endregion

        #region CancelCommand

        public DelegateCommand CancelCommand { get; }

        /// <summary>
        /// Only affects work that observes this view model's CancellationToken. Before ResetCancel,
        /// there is nothing to cancel.
        /// </summary>
        private void CancelExecute()
        {
            this._cancellationTokenSource?.Cancel();
        }

        #endregion

        #region RunName

        public string RunName
        {
            get
            {
                return this._analysisModel.Name;
            }
            set
            {
                // The trace line is written for every assignment, including ones that leave the
                // name unchanged.
                Trace.WriteLine("New run name = " + value);

                // String.Compare(string, string) is culture-sensitive and case-sensitive, so a
                // change of case alone counts as a rename and is persisted.
                var changed = String.Compare(this._analysisModel.Name, value) != 0;

                this._analysisModel.Name = value;

                // An unchanged name skips the blocking database write but still raises both
                // notifications below.
                if (changed)
                {
                    this._lighthouseProject.DataManager.UpdateAnalysisRun(this._analysisModel).GetAwaiter().GetResult();
                }

                // OutputPath is derived from RunName, so after a rename the exports, the report
                // save and the output-folder command all point at a folder for the new name.
                this.RaisePropertyChanged();
                this.RaisePropertyChanged("FormattedRunName");
            }
        }

        #endregion

        #region AnalysisTypes

        public ObservableCollection<ComboBoxOption> AnalysisTypes { get; }

        #endregion

        #region SelectedAnalysisTypes

        private ComboBoxOption _selectedAnalysisType;

        /// <summary>
        /// The value must be non-null, because the setter reads value.Value first. Picking a
        /// different type when a report or utilities exist asks the user to confirm; on Yes, saved
        /// results are deleted before the type changes.
        /// </summary>
        public ComboBoxOption SelectedAnalysisType
        {
            get
            {
                return this._selectedAnalysisType;
            }
            set
            {
                if ((AnalysisType)value.Value != this._analysisModel.AnalysisType)
                {
                    if (this.HasReport || this.HasConjointUtilities || this.HasMaxDiffUtilities)
                    {
                        const string Message = "Changing the analysis type will delete the utilities and reports for this analysis run. Would you like to continue?";

                        var result = LighthouseApplicationSingleton.Instance.DialogService.Present(Message, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question);

                        // Declining returns before SetProperty, so the field, the model and the
                        // saved data all keep the previous type.
                        if (result == UserInteractionResult.No)
                        {
                            //note: the ListView isn't updating to the change, unless the user clicks somewhere else
                            //it should still reflect the still-applied value, since the property wasn't set yet.
                            return;
                        }

                        this._lighthouseProject.DataManager.DeleteAnalysisRunData(this._analysisModel, true).GetAwaiter().GetResult();
                        // Clears the displayed report so it no longer shows results from the
                        // deleted data.
                        this.ResultsWorkbook = null;
                    }
                }

                // SetProperty returns false for an equal value, so reselecting the current option
                // neither writes the model nor refreshes.
                if (this.SetProperty(ref this._selectedAnalysisType, value))
                {
                    // Changes only the in-memory model here; this setter does not call
                    // UpdateAnalysisRun.
                    this._analysisModel.AnalysisType = (AnalysisType)this._selectedAnalysisType.Value;

                    this.RefreshView();
                }
            }
        }

        #endregion

        #region OrderIndex

        /// <summary>
        /// Neither persists nor raises change notification; callers handle saving and ordering.
        /// </summary>
        public int OrderIndex
        {
            get
            {
                return this._analysisModel.OrderIndex;
            }
            set
            {
                this._analysisModel.OrderIndex = value;
            }
        }

        #endregion

        #region OpenSettingsCommand

        public DelegateCommand OpenSettingsCommand { get; }

        /// <summary>
        /// Runs one of two settings paths and ends with RefreshView either way. Models that support
        /// a settings UI show their own window and report an action. Other models edit a clone in a
        /// settings form, and the original model changes only on DeleteResults.
        /// </summary>
        private void OpenSettingsExecute()
        {
            // Sets the application's busy state before the settings window opens.
            UIServices.SetBusyState();

            if (this._analysisModel is ISupportSettingsUI exercise)
            {
                var action = exercise.ShowSettingsWindow(this.HasReport);

                switch (action)
                {
                    // Deletes the run's saved results, then persists the model. Every other action
                    // returned by the model's own window is ignored here.
                    case AnalysisSettingsSaveAction.DeleteResults:
                        this._lighthouseProject.DataManager.DeleteAnalysisRunData(this._analysisModel, true).GetAwaiter().GetResult();
                        this.UpdateAnalysisRun();
                        break;
                }
            }
            else
            {
                // The clone is typed as IConjointAnalysisModel; a model of any other kind yields
                // null here. Edits in the form go to the clone, so cancelling leaves the real
                // model untouched.
                var cloneAnalysisModel = ((ICloneable<IAnalysisModel>)this._analysisModel).Clone() as IConjointAnalysisModel;

                var analysisSettingsForm = new AnalysisSettingsForm();
                analysisSettingsForm.Initialize(cloneAnalysisModel, this._lighthouseProject);

                if (LighthouseApplicationSingleton.Instance.DialogService.Show(analysisSettingsForm, true) == true)
                {
                    switch (analysisSettingsForm.SaveAction)
                    {
                        case AnalysisSettingsSaveAction.NothingChanged:
                        case AnalysisSettingsSaveAction.Cancel:
                            // do nothing
                            break;
                        // Results are deleted before the clone's settings are copied onto the
                        // original and saved, so the stored model never pairs new settings with
                        // old results.
                        case AnalysisSettingsSaveAction.DeleteResults:
                            this._lighthouseProject.DataManager.DeleteAnalysisRunData(this._analysisModel, true).GetAwaiter().GetResult();
                            ((IClonePersistable<IAnalysisModel>)this._analysisModel).UpdateFromClone(cloneAnalysisModel, true);
                            this.UpdateAnalysisRun();
                            break;
                        // The original model is left unchanged, and the parent receives the edited
                        // clone to add as a separate run.
                        case AnalysisSettingsSaveAction.Duplicate:
                            this._parentViewModelAddDuplicateAction?.Invoke(cloneAnalysisModel);
                            break;
                    }
                }
            }

            // Runs for every path, including cancelled dialogs, so the settings summary and
            // command state match the model.
            this.RefreshView();
        }

        #endregion

        #region RunAnalysisCommand

        private const string DefaultRunAnalysisCommandToolTip = "Run analysis with current settings";

        private string _runAnalysisCommandToolTip = DefaultRunAnalysisCommandToolTip;

        public string RunAnalysisCommandToolTip
        {
            get => this._runAnalysisCommandToolTip;
            set => this.SetProperty(ref this._runAnalysisCommandToolTip, value);
        }

        public DelegateCommand<AnalysisManagerWindowViewModelWithWindow> RunAnalysisCommand { get; }

        /// <summary>
        /// Besides answering can-execute, this method sets the tooltip to explain why the command
        /// is disabled. The model must implement ISupportErrorQueries or the cast throws. A null
        /// query result, or one with only non-error entries, counts as no errors.
        /// </summary>
        private bool RunAnalysisCanExecute(AnalysisManagerWindowViewModelWithWindow analysisManagerWindowViewModelWithWindow)
        {
            var query = ((ISupportErrorQueries)this._analysisModel).QueryErrors(null);

            if (query != null)
            {
                if (query.Any(x => x.Type == ErrorQueryResultType.Error))
                {
                    // Joins every error message with newlines, so the tooltip lists all of them,
                    // one per line.
                    var message = String.Join("\n", query.Where(x => x.Type == ErrorQueryResultType.Error).Select(x => x.Message));

                    // Messages that mention dependent, independent or basis variables get an extra
                    // line pointing the user to the settings gear.
                    if (message.Contains(@"dependent variables") || message.Contains(@"independent variables") || message.Contains(@"basis variables"))
                    {
                        message += "\nTo set required variables, open the setting dialog with the Gear icon to the right.";
                    }

                    this.RunAnalysisCommandToolTip = message;

                    return false;
                }
            }

            this.RunAnalysisCommandToolTip = DefaultRunAnalysisCommandToolTip;

            // With no errors, the command stays disabled only while the run label is being edited.
            return (this.IsEditingLabel == false);
        }

        /// <summary>
        /// async void, so every failure must be handled inside; the catch blocks below turn each
        /// outcome into either silence or a dialog. The finally block resets progress, and
        /// RefreshView then runs once more whatever the outcome.
        /// </summary>
        private async void RunAnalysisExecute(AnalysisManagerWindowViewModelWithWindow analysisManagerWindowViewModelWithWindow)
        {
            try
            {
                // Progress is reset before IsAnalyzing turns on, so the progress display never
                // shows values left from a previous run.
                this.ProgressValue = 0;
                this.ProgressStatus = String.Empty;
                this.IsAnalyzing = true;

                // Awaiting an empty operation at Background priority, which is lower than Render,
                // lets WPF render the busy state before the analyzer starts.
                await System.Windows.Application.Current.Dispatcher.InvokeAsync(() => { }, DispatcherPriority.Background);

                var analyzer = this._analysisModel.CreateAnalyzer();

                // The code after this await resumes on the UI thread, so the workbook load,
                // property updates and dialogs below run there.
                var operationResult = await analyzer.Run(analysisManagerWindowViewModelWithWindow.AnalysisManagerWindowVM, analysisManagerWindowViewModelWithWindow.Window);
                // An Error status becomes an Exception carrying the analyzer's message and is
                // shown by the general catch. A Canceled status becomes an
                // OperationCanceledException, which is swallowed.
                if (operationResult.Status == OperationResultStatus.Error)
                {
                    throw new Exception(operationResult.Message);
                }
                else if (operationResult.Status == OperationResultStatus.Canceled)
                {
                    throw new OperationCanceledException();
                }
                else
                {
                    // Any status other than Success reaching this branch clears Date. Date
                    // supplies the timestamp in export and report file names.
                    this.Date = (operationResult.Status != OperationResultStatus.Success) ? (DateTime?)null : operationResult.Model.StartTime;

                    // The report is re-read after the run. If none was written, the previous
                    // workbook stays displayed.
                    var data = this._lighthouseProject.DataManager.ReadOutputFile(this._analysisModel, "report");

                    if (data != null)
                    {
                        var ms = new MemoryStream(data);
                        this.ResultsWorkbook = AnalysisRunViewModel.LoadSanitizedWorkbook(ms);
                    }

                    this.RefreshView();
                }
            }
            catch (OperationCanceledException)
            {
                // do nothing
            }
            catch (IgnoredException)
            {
                // do nothing
            }
            catch (ArgumentException)
            {
                // An ArgumentException from the run is always reported as a missing or unselected
                // source utility run, whatever its own message says.
                LighthouseApplicationSingleton.Instance.DialogService.Present("The selected utility run was never selected or no longer exists.  Open the analysis settings to choose a different compatible utility run, if available.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
            }
            catch (Exception ex)
            {
                // Picks the wording by analysis type. For example, a CBC counts failure reads "The
                // following error occurred during computation: …", and types not listed use
                // "estimation".
                var message = "estimation";
                switch (this._analysisModel.AnalysisType)
                {
                    case AnalysisType.MaxDiffCounts:
                    case AnalysisType.AcbcCounts:
                    case AnalysisType.CbcCounts:
                        message = "computation";
                        break;
                    case AnalysisType.AcbcInteractionSearch:
                    case AnalysisType.CbcInteractionSearch:
                        message = "search";
                        break;
                }
                LighthouseApplicationSingleton.Instance.DialogService.Present($"The following error occurred during {message}: {ex.Message}", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
            finally
            {
                // Resets progress after success, cancellation or failure alike.
                this.IsAnalyzing = false;
                this.ProgressValue = 0;
                this.ProgressStatus = String.Empty;
            }

            // Called from the UI thread, Dispatcher.Invoke runs RefreshView synchronously. After a
            // success, RefreshView therefore runs twice.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                this.RefreshView();
            });
        }

        #endregion

        #region ViewUtilityReportCommand

        public DelegateCommand<string> ViewUtilityReportCommand { get; }

        /// <summary>
        /// Shows a utility report for MaxDiff or conjoint runs. A model that is not an
        /// IConjointAnalysisModel fails the cast and the user sees the error dialog. An
        /// OperationCanceledException, thrown when the latent-class chooser is dismissed, closes
        /// silently.
        /// </summary>
        private void ViewUtilityReportExecute(string _)
        {
            void ShowMaxDiff(IConjointAnalysisModel conjointAnalysisModel)
            {
                // The cast assumes every MaxDiff exercise-type run uses
                // MaxDiffExerciseAnalysisModel.
                var exercise = (MaxDiffExerciseAnalysisModel)this._analysisModel;

                var exerciseRecord = this._lighthouseProject.MaxDiffManager.ExerciseById(exercise.ExerciseId);
                // Item labels follow the exercise's list order, with blank level text replaced.
                var itemLabels = this._lighthouseProject.ListManager.GetParentListByNameOrDefault(exerciseRecord.ListName).Select(x => x.GetInternalLabelOrDisplayText().ReplaceBlankLevelText()).ToArray();
                var itemsPerSet = exerciseRecord.DesignParams.NumItemsPerSet;

                int? latentClassGroupNumber = null;
                var runLabel = this.RunName;
                if (this._analysisModel.AnalysisType == AnalysisType.MaxDiffLatentClass)
                {
                    // For latent class runs, the user picks one group-count solution, and its
                    // label replaces the run name as the report title.
                    if (this.GetLatentClassUtilityRun(exerciseRecord, out latentClassGroupNumber, out runLabel) == false)
                    {
                        throw new OperationCanceledException(); //not a true error
                    }
                }
                else
                {
                    // Other runs are titled "RunName (ExerciseName)".
                    runLabel += $" ({exerciseRecord.Name})";
                }

                // The second argument is true only in demo licensing mode, so the records read can
                // differ from the ones HasMaxDiffUtilities checks.
                var allRecords = this._lighthouseProject.DataManager.ReadAnalysisRunRespondents(this._analysisModel, LighthouseApplicationSingleton.Instance.LicenseManager.CurrentLicensingMode == global::BRASATEC.Desktop.Licensing.LicenseManager.LicensingMode.Demo);

                if (this._analysisModel.AnalysisType == AnalysisType.MaxDiffLatentClass)
                {
                    if (latentClassGroupNumber.HasValue)
                    {
                        // Keeps only the chosen solution's records. Where is deferred, so the
                        // filter runs when the utility provider enumerates the records.
                        allRecords = allRecords.Where(x => x.LatentClassSolutionSize == latentClassGroupNumber);
                    }
                    else
                    {
                        throw new NotSupportedException(@"Must specify a solution size for Latent Class");
                    }
                }

                // Builds scores from the exercise settings and the selected records; the window
                // below displays them.
                var maxDiffUtilityProvider = new MaxDiffUtilityProvider(exercise, allRecords);

                // Respondent records are listed under internal numbering keyed by sys_RespNum,
                // with no variables or filters added.
                var respondentRecordList = AnalysisHelpers.GetDataTable(null, RespondentNumberingMethod.Internal, @"sys_RespNum", new List<string>(), new List<string>(), new List<string>(), this._lighthouseProject, null, false);

                var window = new MaxDiffUtilityReportWindow
                {
                    ShowInTaskbar = false,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    DataContext = new MaxDiffUtilityReportWindowViewModel(itemLabels, itemsPerSet, maxDiffUtilityProvider, runLabel, respondentRecordList, CultureInfo.InvariantCulture, exerciseRecord.AdditionalSettings),
                };
                LighthouseApplicationSingleton.Instance.DialogService.Show(window, true);
            }

            // Fills in the shared exercise object's simulation info so its utility manager can
            // produce this run's utilities. The report is built into a workbook and shown in a
            // modal window, and the try/finally puts the fields it changed back.
            void ShowConjoint(IConjointAnalysisModel conjointAnalysisModel)
            {
                // The two flags from the license check decide the demo value passed to the utility
                // manager below.
                LighthouseApplicationSingleton.Instance.LicenseManager.CheckDataAndLimitsByExerciseType(this._lighthouseProject, conjointAnalysisModel.ExerciseType, out var dataHasErrors, out var exceedsLicenseLimits);
                var isDemo = dataHasErrors && !exceedsLicenseLimits;
                var exerciseById = this._lighthouseProject.GetExerciseById(conjointAnalysisModel.ExerciseType, conjointAnalysisModel.ExerciseId);
                IConjointExerciseSimulationInfo conjointExerciseSimulationInfo = exerciseById as IConjointExerciseSimulationInfo;
                int? latentClassGroupNumber = null;
                var runLabel = this.RunName;
                // Only CBC latent class runs use the solution chooser here; every other conjoint
                // type appends the exercise name to the run name.
                if (this._analysisModel.AnalysisType == AnalysisType.CbcLatentClass)
                {
                    if (this.GetLatentClassUtilityRun(exerciseById, out latentClassGroupNumber, out runLabel) == false)
                    {
                        throw new OperationCanceledException(); //not a true error
                    }
                }
                else
                {
                    runLabel += $" ({exerciseById.Name})";
                }

                conjointExerciseSimulationInfo.ExerciseLabel = runLabel;
                // Blocks while the utility manager is built for the chosen latent-class solution,
                // or for all records when latentClassGroupNumber is null.
                conjointExerciseSimulationInfo.UtilityManager = exerciseById.GetUtilityManagerForExerciseInfoAsync(this._lighthouseProject, conjointAnalysisModel, isDemo, latentClassGroupNumber).GetAwaiter().GetResult();
                RespondentRecordList respondentRecordList = AnalysisHelpers.GetDataTable(null, conjointAnalysisModel.RespondentNumberingMethod, conjointAnalysisModel.RespondentNumberingVariable, new List<string>(), new List<string>(), new List<string>(), this._lighthouseProject, null, false);
                // Replaces the global simulator application settings before the report is
                // generated.
                GlobalApplicationProperties.AppSettings = (ISimulatorApplicationSettings)GlobalMethods.GetSimulatorApplicationSettings();

                // The exercise name and the current None setting are captured now so the finally
                // block can restore them.
                var initialName = exerciseById.Name;
                var initialNoneParameter = conjointExerciseSimulationInfo.NoneParameter;
                try
                {
                    IAttributeModel attributeModel = conjointAnalysisModel.GetAttributeModel(true);
                    conjointExerciseSimulationInfo.AttributeInfo = attributeModel;

                    // Overrides the exercise's None setting with this run's for the duration of
                    // the report.
                    conjointExerciseSimulationInfo.NoneParameter = this.CompletedRunContainedNoneParameter;
                    conjointExerciseSimulationInfo.ExerciseLabel = runLabel;
                    // The adapter presents the same exercise info under the run's respondent
                    // numbering. Reading UtilityManager through it yields utilities keyed that
                    // way.
                    var respondentRecordNumberingAdapter = new RespondentRecordNumberingAdapter(respondentRecordList, conjointExerciseSimulationInfo);

                    // The run's utilities under the respondent numbering of the run, written by the
                    // conjoint utility report and shown in a report window.
                    IConjointUtilityProvider utilityProvider = ((IConjointExerciseSimulationInfo)respondentRecordNumberingAdapter).UtilityManager.GetRunAsync(runLabel, CancellationToken.None).GetAwaiter().GetResult();
                    var reportGrid = new global::BRASATEC.Desktop.Wpf.ReportGrid.Infragistics.ReportGridWorkbook(CultureInfo.InvariantCulture);
                    // The run label serves both as the utility-run key and as the report title, so
                    // the chooser's label must match what the utility manager knows.
                    global::BRASATEC.Desktop.LighthouseStudio.Core.Analysis.ConjointUtilityReportGenerator.GenerateReport(runLabel, utilityProvider, this._lighthouseProject.GetProjectLabel(), initialName, this._analysisModel.AnalysisType.ToFitDescription(), reportGrid).GetAwaiter().GetResult();

                    var conjointUtilityReportWindow = new global::BRASATEC.Desktop.Wpf.ReportGrid.Infragistics.ReportGridWindow
                    {
                        ShowInTaskbar = false,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner,
                        DataContext = new global::BRASATEC.Desktop.Wpf.ReportGrid.Infragistics.ReportGridViewModel { WindowTitle = runLabel, Workbook = reportGrid.Workbook }
                    };
                    // Shown modally; control returns to the finally block only after the window
                    // closes.
                    LighthouseApplicationSingleton.Instance.DialogService.Show(conjointUtilityReportWindow, true);
                }
                finally
                {
                    // Resets the fields set above even when generation throws. ExerciseLabel goes
                    // back to the exercise name, not to whatever value it held before.
                    conjointExerciseSimulationInfo.AttributeInfo = null;
                    conjointExerciseSimulationInfo.ExerciseLabel = initialName;
                    conjointExerciseSimulationInfo.NoneParameter = initialNoneParameter;
                }
            }

            try
            {
                // The cast fails for non-conjoint models, and the resulting exception is shown by
                // the catch below.
                var conjointAnalysisModel = (IConjointAnalysisModel)this._analysisModel;

                if (conjointAnalysisModel.ExerciseType == ExerciseType.MaxDiff)
                    ShowMaxDiff(conjointAnalysisModel);
                else
                    ShowConjoint(conjointAnalysisModel);
            }
            catch (OperationCanceledException)
            {
                // do nothing
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Unable to display utility report: " + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        #endregion

        #region ExportUtilitiesCommand

        public DelegateCommand<string> ExportUtilitiesCommand { get; }

        private void ExportUtilitiesExecute(string _)
        {
            // The timestamp uses the pattern yyyy-MMM-dd - h_mm tt, with an underscore because
            // file names cannot contain colons. It is empty when no run has finished in this
            // session.
            string timestamp = string.Empty;
            if (this.Date.HasValue)
            {
                timestamp = string.Format("{0:yyyy-MMM-dd - h_mm tt} - ", this.Date.Value);
            }

            // The folder is created so the save dialog can open there. If the user cancels and the
            // folder did not exist before, it is removed again.
            var outputFolderExisted = Directory.Exists(this.OutputPath);
            Directory.CreateDirectory(this.OutputPath);

            void ExportMaxDiff()
            {
                var model = (MaxDiffExerciseAnalysisModel)this._analysisModel;

                // Anchored runs, those using direct or indirect anchoring, are named after the
                // anchored scaling method; all others after the plain scaling method.
                var method = model.UseDirectLogicInAnalysis || model.UseIndirectInAnalysis ? model.AnchoredScalingMethod.ToDescription() : model.ScalingMethod.ToDescription();

                var fileName = $@"Scores - {this.RunName} - {timestamp}{method}.csv".MakeFileNameCompatible();
                var saveFileDialog = new SaveFileDialog
                {
                    Title = "Save Scores",
                    DefaultExt = ".csv",
                    Filter = "Comma-separated values (*.csv)|*.csv",
                    InitialDirectory = this.OutputPath,
                    FileName = fileName,
                };
                if (LighthouseApplicationSingleton.Instance.DialogService.Show(saveFileDialog, true) == true)
                {
                    string fileName1 = saveFileDialog.FileName;
                    // The writer reads the model's current scaling and missing-value settings. A
                    // status other than Error or Success shows no message.
                    var result = MaxDiffCsvUtilityWriter.Write(model, this._lighthouseProject, fileName1);
                    if (result.Status == OperationResultStatus.Error)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present(result.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                        return;
                    }
                    else if (result.Status == OperationResultStatus.Success)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present("Scores exported successfully.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                        return;
                    }
                }
                else if (!outputFolderExisted)
                {
                    // delete the newly created folder
                    try
                    {
                        System.IO.Directory.Delete(this.OutputPath, true);
                    }
                    catch { }
                }
            }

            void ExportConjoint()
            {
                var model = (IConjointAnalysisModel)this._analysisModel;

                // For example, a run named "Test" with no Date gives "Utilities - Test - "
                // followed by the scaling description and ".csv", passed through
                // MakeFileNameCompatible.
                var defaultFileName = $@"Utilities - {this.RunName} - {timestamp}{model.UtilityScalingMethod.ToDescription()}.csv".MakeFileNameCompatible();
                var saveFileDialog = new SaveFileDialog
                {
                    Title = "Save Utilities",
                    DefaultExt = ".csv",
                    Filter = "Comma-separated values (*.csv)|*.csv|Part Worths File (*.hbu)|*.hbu",
                    InitialDirectory = this.OutputPath,
                    FileName = defaultFileName,
                };

                if (LighthouseApplicationSingleton.Instance.DialogService.Show(saveFileDialog, true) == true)
                {
                    string fileName = saveFileDialog.FileName;
                    // The dialog's filter offers .csv and .hbu. Any other typed extension reaches
                    // the default case, throws NotSupportedException and is reported by the outer
                    // catch.
                    string extension = Path.GetExtension(fileName).ToLower();

                    var attributeModel = model.GetAttributeModel(true);
                    var hasNoneParameter = model.HasNoneParameter;
                    // Reads the run's utility records, with the demo flag set only in demo
                    // licensing mode.
                    var lightHouseUtilityRecords = this._lighthouseProject.DataManager.ReadAnalysisRunRespondents(model, LighthouseApplicationSingleton.Instance.LicenseManager.CurrentLicensingMode == global::BRASATEC.Desktop.Licensing.LicenseManager.LicensingMode.Demo);

                    //export separate files per latent class group number, if needed (wasn't originally, but support exporting each class separately, too)
                    foreach (var lightHouseUtilityRecordsGroup in lightHouseUtilityRecords.GroupBy(x => x.LatentClassSolutionSize))
                    {
                        // Each latent-class group count gets its own file. Runs without latent
                        // classes form a single group with a null key and keep the chosen name.
                        var fileName2 = fileName;

                        // The suffix is added only for a non-null key with more than one record.
                        // For example, "U.csv" with key 3 becomes "U - 3 Group Solution.csv".
                        if (lightHouseUtilityRecordsGroup.Key is not null && lightHouseUtilityRecordsGroup.Count() > 1)
                        {
                            // The insert index comes from fileName, which is valid because
                            // fileName2 still equals fileName at this point.
                            fileName2 = fileName2.Insert(fileName.Length - extension.Length, string.Format(" - {0} Group Solution", lightHouseUtilityRecordsGroup.Key.Value));
                        }

                        switch (extension)
                        {
                            case ".csv":
                                {
                                    using (var csvFileWriter = new CsvFileWriter(fileName2))
                                    {
                                        //write csv file
                                        List<string> columnHeaders = new() { @"Respondent ID", ((IAnalysisModel)model).AnalysisType.ToFitDescription() };
                                        // The header row holds Respondent ID, the fit label, one
                                        // label per expanded utility column (plus None when
                                        // present) and, optionally, one column per attribute for
                                        // importances.
                                        columnHeaders.AddRange(EffectsCodingHelpers.GetExpandedVariableLabels(attributeModel, hasNoneParameter, false));
                                        if (model.IncludeImportances)
                                        {
                                            columnHeaders.AddRange(attributeModel.GetAttributeLabels());
                                        }
                                        csvFileWriter.WriteRecord(columnHeaders);

                                        foreach (LighthouseUtilityRecord record in lightHouseUtilityRecordsGroup)
                                        {
                                            // Each row starts with the record ID and fit, followed
                                            // by its utilities in the same order as the header
                                            // labels.
                                            List<string> rows = new() { record.ID, record.Fit.ToFriendlyString() };
                                            switch (model.UtilityScalingMethod)
                                            {
                                                // Zeroed writes the stored utilities exactly as
                                                // saved.
                                                case BRASATEC.Analysis.Utilities.Conjoint.UtilityConversion.ConjointUtilityScalingMethod.Zeroed:
                                                    {
                                                        var utilities = record.Utilities;
                                                        rows.AddRange(utilities.Select(x => x.ToFriendlyString()));
                                                    }
                                                    break;
                                                case BRASATEC.Analysis.Utilities.Conjoint.UtilityConversion.ConjointUtilityScalingMethod.Rescaled:
                                                    {
                                                        // Rescaled converts the stored utilities using the
                                                        // attribute model and the None setting before they
                                                        // are written.
                                                        double[] utilities = BRASATEC.Analysis.Utilities.Conjoint.UtilityConversion.ConjointUtilityRescaler.Rescale(BRASATEC.Analysis.Utilities.Conjoint.UtilityConversion.ConjointUtilityScalingMethod.Rescaled, attributeModel, model.HasNoneParameter, record.Utilities, null);
                                                        rows.AddRange(utilities.Select(x => x.ToFriendlyString()));
                                                    }
                                                    break;
                                                default:
                                                    // Any other scaling method throws; the outer catch
                                                    // reports it and later groups are not written.
                                                    throw new ArgumentOutOfRangeException(string.Format(model.UtilityScalingMethod.ToString() + " is not supported for CBC Export from Analysis Manager."));
                                            }

                                            if (model.IncludeImportances)
                                            {
                                                // Importances always come from the stored utilities,
                                                // whatever the scaling method, and are written as
                                                // percentages, so 0.25 becomes 25.
                                                var importances = BRASATEC.Analysis.Utilities.Conjoint.UtilityConversion.ConjointUtilityRescaler.GetImportances(attributeModel, record.Utilities, null);
                                                rows.AddRange(importances.Select(x => (x * 100).ToFriendlyString()));
                                            }
                                            csvFileWriter.WriteRecord(rows);
                                        }
                                        csvFileWriter.Close();
                                    }
                                    break;
                                }
                            case ".hbu":
                                {
                                    // HBU output always receives the stored utilities, never
                                    // rescaled ones, so a default name carrying the "Zero-Centered
                                    // Differences" text is renamed to say "Raw".
                                    using (var solUtilityFileWriter = new LegacyUtilityFileWriter(fileName2.Replace("Zero-Centered Differences", "Raw")))
                                    {
                                        // Checks every record in the run, not just this group. If
                                        // any ID is not a positive integer, every respondent is
                                        // numbered 1, 2, 3 and so on, restarting in each group
                                        // file.
                                        var generateIds = lightHouseUtilityRecords.Any(x => !x.ID.IsIntegerGreaterThanZero());
                                        var nextGeneratedId = 1;

                                        solUtilityFileWriter.WriteHeader(attributeModel, model.HasNoneParameter);

                                        foreach (LighthouseUtilityRecord utilityRecord in lightHouseUtilityRecordsGroup)
                                        {
                                            // With generated IDs off, every ID passed the
                                            // positive-integer check above, so the conversion
                                            // succeeds.
                                            int id = generateIds ? nextGeneratedId : Convert.ToInt32(utilityRecord.ID);

                                            solUtilityFileWriter.WriteRespondent(id, utilityRecord.Fit, model.HasNoneParameter, utilityRecord.Utilities);

                                            nextGeneratedId++;
                                        }

                                        solUtilityFileWriter.Close();
                                    }
                                    break;
                                }
                            default:
                                throw new NotSupportedException();
                        }
                    }

                    // One .labels layout file is written next to the chosen name, once per export
                    // and without any group suffix, for both CSV and HBU output.
                    OnlineSimulatorLayoutFileWriter.Create(Path.ChangeExtension(fileName, @".labels"), @"Lighthouse Studio", this._lighthouseProject.GetProjectLabel(), @"Respondent", ((IAnalysisModel)model).AnalysisType.ToFitDescription(), null, model.GetAttributeModel(true), model.HasNoneParameter);
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Utilities exported successfully.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                }
                else if (!outputFolderExisted)
                {
                    // delete the newly created folder
                    try
                    {
                        System.IO.Directory.Delete(this.OutputPath, true);
                    }
                    catch { }
                }
            }

            //will only do this when Exporting to ensure the var load is needed later
            try
            {
                // Models that are not conjoint do nothing. Exceptions from either export path,
                // including unsupported extensions and scaling methods, end up in the dialog
                // below.
                if (this._analysisModel is IConjointAnalysisModel conjointAnalysisModel)
                {
                    if (conjointAnalysisModel.ExerciseType == ExerciseType.MaxDiff)
                        ExportMaxDiff();
                    else
                        ExportConjoint();
                }
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Unable to export utilities: " + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        #endregion

        #region ExportClusterMembershipCommand

        public DelegateCommand ExportClusterMembershipCommand { get; }

        /// <summary>
        /// Follows the same folder create-and-clean-up pattern as the utility export. Cluster
        /// membership is read only after the user confirms a file name.
        /// </summary>
        private void ExportClusterMembershipExecute()
        {
            string timestamp = string.Empty;
            if (this.Date.HasValue)
            {
                timestamp = string.Format("{0:yyyy-MMM-dd - h_mm tt} - ", this.Date.Value);
            }

            var outputFolderExisted = Directory.Exists(this.OutputPath);
            Directory.CreateDirectory(this.OutputPath);

            try
            {
                // The timestamp already ends in " - ", so with no Date the default name still ends
                // in " - .csv".
                var fileName = $@"Cluster Membership - {this.RunName} - {timestamp}.csv".MakeFileNameCompatible();
                var saveFileDialog = new SaveFileDialog
                {
                    Title = "Save Cluster Membership",
                    DefaultExt = ".csv",
                    Filter = "Comma-separated values (*.csv)|*.csv",
                    InitialDirectory = this.OutputPath,
                    FileName = fileName
                };

                if (LighthouseApplicationSingleton.Instance.DialogService.Show(saveFileDialog, true) == true)
                {
                    var records = this._lighthouseProject.DataManager.ReadClusterMemberships(this._analysisModel);
                    // The CSV writer returns a status. Any status other than Error or Success
                    // produces no message.
                    var result = ClusterMembershipCsvWriter.Write(records, saveFileDialog.FileName);

                    if (result.Status == OperationResultStatus.Error)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present(result.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                    }
                    else if (result.Status == OperationResultStatus.Success)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present("Cluster membership exported successfully.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                    }
                }
                else if (!outputFolderExisted)
                {
                    // delete the newly created folder
                    try { System.IO.Directory.Delete(this.OutputPath, true); } catch { }
                }
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Unable to export cluster membership: " + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        #endregion

        #region VisualizeClustersCommand

        public DelegateCommand VisualizeClustersCommand { get; }

        /// <summary>
        /// Shows a cluster analysis run's cluster membership in the cluster visualizer window.
        /// </summary>
        private void VisualizeClustersExecute()
        {
            // Any exception while reading data, building the view model or opening the window is
            // reported as a visualization failure.
            try
            {
                if (!(this._analysisModel is ClusteringAnalysisModel clusteringAnalysisModel))
                {
                    // Not a cluster analysis; the button is hidden in this case
                    return;
                }

                // Sets the busy state only after the model is known to be a clustering run.
                UIServices.SetBusyState();
                var clusterMemberships = this._lighthouseProject.DataManager.ReadClusterMemberships(this._analysisModel);
                // Dendrograms are read only for hierarchical clustering; other clustering types
                // pass null to the visualizer.
                var dendrograms = (clusteringAnalysisModel.AnalysisType == AnalysisType.HierarchicalClustering)
                    ? this._lighthouseProject.DataManager.ReadClusterDendrograms(this._analysisModel)
                    : null;

                var viewModel = ClusterMembershipVisualizer.BuildViewModel(this._lighthouseProject, clusteringAnalysisModel, clusterMemberships, dendrograms);
                // A null view model means there is no membership to plot, so the user gets a
                // warning instead of an empty window.
                if (viewModel == null)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("There is no cluster membership to visualize for this run.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                    return;
                }

                var window = new ClusterVisualizerWindow
                {
                    ShowInTaskbar = false,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    DataContext = viewModel,
                };

                LighthouseApplicationSingleton.Instance.DialogService.Show(window, true);
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Unable to visualize clusters: " + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        #endregion

        #region AddClusterMembershipVariablesCommand

        public DelegateCommand AddClusterMembershipVariablesCommand { get; }

        /// <summary>
        /// Adds group-membership variables to this project's Data Manager from this run's group membership - either
        /// the cluster membership saved for a hierarchical cluster analysis, or, for latent class utilities, the
        /// per-respondent group membership saved with the run's utility records. A single run can yield variables
        /// for multiple solutions (cluster counts or latent class group counts); a custom selection helper lets the
        /// analyst pick which solutions to add.
        /// </summary>
        private void AddClusterMembershipVariablesExecute()
        {
            try
            {
                // A null source means neither cluster membership nor latent-class membership
                // applies, and the command does nothing.
                var groupMembershipSource = this.ResolveGroupMembershipSource();
                if (groupMembershipSource == null)
                {
                    return;
                }

                // Each solution returned groups the records for one group count and carries a
                // default variable name derived from the run name.
                var solutions = ClusterMembershipVariableBuilder.Build(this.RunName, groupMembershipSource.Records);
                if (solutions.Count == 0)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("There is no group membership to add for this run.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                    return;
                }

                // Closing the selection window with anything but true, or selecting nothing, ends
                // the command without changes.
                var viewModel = new AddClusterMembershipVariablesViewModel(solutions);
                var window = new AddClusterMembershipVariablesWindow { DataContext = viewModel };
                if (LighthouseApplicationSingleton.Instance.DialogService.Show(window, true) != true)
                {
                    return;
                }

                var selectedSolutions = viewModel.GetSelectedSolutions();
                if (selectedSolutions.Count == 0)
                {
                    return;
                }

                // Column names compare case-insensitively, so "Seg" and "SEG" count as the same
                // variable.
                var existingNames = new HashSet<string>(this._lighthouseProject.DataManager.Columns.Select(c => c.ColumnName), StringComparer.OrdinalIgnoreCase);
                var existingOverlaps = selectedSolutions.Where(s => existingNames.Contains(s.DefaultVariableName)).Select(s => s.DefaultVariableName).ToList();

                bool overwriteExisting = false;
                // Yes overwrites the colliding variables, No gives every selected solution a new
                // unique name, and Cancel stops before any data changes.
                if (existingOverlaps.Any())
                {
                    var message = "The following variable(s) already exist:\n\n" + string.Join(", ", existingOverlaps) + "\n\nOverwrite them with this run's assignments? Choose No to add new, uniquely-named variables instead.";
                    var result = LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio", UserInteractionOption.YesNoCancel, UserInteractionIcon.Question);
                    if (result == UserInteractionResult.Cancel)
                    {
                        return;
                    }
                    overwriteExisting = (result == UserInteractionResult.Yes);
                }

                // Work out the final variable name for each solution - either the default name (when overwriting an existing variable)
                // or, for a resolved collision, a uniquely-numbered name - before touching data
                var plan = new List<ClusterMembershipVariablePlan>();
                // usedNames starts with every existing column and grows with each name chosen, so
                // two solutions in one pass never receive the same new name.
                var usedNames = new HashSet<string>(existingNames, StringComparer.OrdinalIgnoreCase);
                foreach (var solution in selectedSolutions)
                {
                    // Only solutions whose default name already exists are overwritten, and only
                    // after the user answers Yes.
                    if (existingNames.Contains(solution.DefaultVariableName) && overwriteExisting)
                    {
                        plan.Add(new ClusterMembershipVariablePlan(solution, solution.DefaultVariableName, overwriteExisting: true));
                    }
                    else
                    {
                        var uniqueName = ClusterMembershipVariableBuilder.MakeUniqueVariableName(solution.DefaultVariableName, usedNames);
                        usedNames.Add(uniqueName);
                        plan.Add(new ClusterMembershipVariablePlan(solution, uniqueName, overwriteExisting: false));
                    }
                }

                UIServices.SetBusyState();
                // Numbering must match the source, so record IDs line up with each respondent's
                // numbering value.
                this.AddGroupMembershipVariablesToData(plan, groupMembershipSource.NumberingMethod, groupMembershipSource.NumberingVariable);

                // The count is the number of planned variables, covering both overwritten and
                // newly named ones.
                LighthouseApplicationSingleton.Instance.DialogService.Present($"Added {plan.Count} group membership variable(s) to the Data Manager.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Unable to add group membership variables: " + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        /// <summary>
        /// Gathers this run's per-respondent group membership from whichever source applies - cluster membership for a
        /// hierarchical cluster analysis, or, for latent class utilities, the membership recorded with each utility record -
        /// presented uniformly so the caller can build group-membership variables the same way regardless of the source's
        /// stored numbering method/variable.
        /// </summary>
        private GroupMembershipSource ResolveGroupMembershipSource()
        {
            // Cluster membership is checked first. A clustering run with saved membership always
            // uses internal respondent numbering keyed by sys_RespNum.
            if (this._analysisModel is ClusteringAnalysisModel && this.HasClusterMembership)
            {
                var records = this._lighthouseProject.DataManager.ReadClusterMemberships(this._analysisModel);
                return new GroupMembershipSource(records, RespondentNumberingMethod.Internal, @"sys_RespNum");
            }

            if (this.HasLatentClassGroupMembership && this._analysisModel is IConjointAnalysisModel conjointAnalysisModel)
            {
                // Records missing either the solution size or the membership value are skipped.
                // The query is deferred and runs when the variables are built.
                var utilityRecords = this._lighthouseProject.DataManager.ReadAnalysisRunRespondents(this._analysisModel, false)
                    .Where(r => r.LatentClassSolutionSize.HasValue && r.LatentClassGroupMembership.HasValue);

                // Group membership is 1-based in the run's utility records - normalize to 0-based, matching hierarchical cluster membership, before building the variables
                var records = utilityRecords.Select(r => new ClusterMembershipRecord
                {
                    RecordId = r.ID,
                    GroupCount = r.LatentClassSolutionSize.Value,
                    ClusterLabel = r.LatentClassGroupMembership.Value - 1,
                });

                // Latent-class records keep the numbering method and variable configured on the
                // conjoint model.
                return new GroupMembershipSource(records, conjointAnalysisModel.RespondentNumberingMethod, conjointAnalysisModel.RespondentNumberingVariable);
            }

            // Neither source applies, which the caller treats as nothing to add.
            return null;
        }

        /// <summary>
        /// Deletes any same-named variables that will be overwritten, creates the new variables, then assigns each
        /// plan solution's per-respondent group to its variable with one bulk-updated pass over the respondent list.
        /// </summary>
        private void AddGroupMembershipVariablesToData(IList<ClusterMembershipVariablePlan> plan, RespondentNumberingMethod numberingMethod, string numberingVariable)
        {
            // Remove pre-existing same-named variables being overwritten; those without a collision keep their default name
            var namesToDelete = plan.Where(p => p.OverwriteExisting).Select(p => p.VariableName).ToList();
            // Overwritten variables are deleted first, so adding a variable with the same name
            // below starts from an empty column.
            if (namesToDelete.Any())
            {
                this._lighthouseProject.DataManager.DeleteColumnsAsync(namesToDelete).GetAwaiter().GetResult();
            }

            foreach (var item in plan)
            {
                // Each variable is created with one value per group in its solution's count.
                var mergedVariable = ClusterMembershipVariableBuilder.CreateGroupMembershipVariable(item.VariableName, item.Solution.GroupCount);
                this._lighthouseProject.DataManager.AddMergedVariableAsync(mergedVariable).GetAwaiter().GetResult();
            }

            // Respondents are loaded after the columns exist, so PutValue can address the new
            // variables.
            var respondents = new RespondentRecordList(this._lighthouseProject);
            respondents.Load(numberingMethod, numberingVariable);

            // One transaction and one bulk-update session cover all respondent writes. They are
            // ended together, either by the rollback in the catch or by the commit after the loop.
            this._lighthouseProject.DataManager.BeginTransaction();
            this._lighthouseProject.DataManager.BeginBulkUpdateRespondent();
            try
            {
                foreach (var respondent in respondents)
                {
                    // The lookup key is the respondent's numbering value as a string, so it must
                    // use the same text form as each source record's RecordId.
                    var respondentNumberingValue = respondent.RespondentNumberingValueString;

                    foreach (var item in plan)
                    {
                        // Respondents present in a solution get their group label.
                        if (item.Solution.GroupByRecordId.TryGetValue(respondentNumberingValue, out int clusterLabel))
                        {
                            respondent.PutValue(item.VariableName, clusterLabel);
                        }
                        else
                        {
                            // Respondents absent from a solution get a blank value, so any value
                            // left from an overwritten variable is cleared.
                            respondent.PutValue(item.VariableName, (string)null);
                        }
                    }

                    this._lighthouseProject.DataManager.UpdateRespondentAsync(respondent).GetAwaiter().GetResult();
                }
            }
            catch
            {
                // Bulk update is ended before the rollback, and the original exception is rethrown
                // to the caller's error dialog.
                this._lighthouseProject.DataManager.EndBulkUpdateRespondent();
                this._lighthouseProject.DataManager.RollbackTransaction();
                throw;
            }
            // On success, bulk update ends before the commit, in the same order as the failure
            // path.
            this._lighthouseProject.DataManager.EndBulkUpdateRespondent();
            this._lighthouseProject.DataManager.CommitTransaction();
        }

        /// <summary>
        /// Pairs a <see cref="ClusterMembershipSolution"/> with its final variable name into the data manager.
        /// The name keeps <see cref="ClusterMembershipSolution.DefaultVariableName"/> only when one doesn't
        /// already exist (or the user chose to overwrite it); otherwise it gets a uniquely-numbered name.
        /// </summary>
        private sealed class ClusterMembershipVariablePlan
        {
            public ClusterMembershipVariablePlan(ClusterMembershipSolution solution, string variableName, bool overwriteExisting)
            {
                this.Solution = solution;
                this.VariableName = variableName;
                this.OverwriteExisting = overwriteExisting;
            }

            public ClusterMembershipSolution Solution { get; }
            public string VariableName { get; }
            public bool OverwriteExisting { get; }
        }

        /// <summary>
        /// The per-respondent group membership (one record per respondent, at some numbering method/variable)
        /// feeding a run's group-membership variables, regardless of whether it came from cluster membership
        /// (hierarchical cluster analysis, internal ID) or a run's utility records (latent class utilities, which
        /// carry the numbering method/variable they were recorded with).
        /// </summary>
        private sealed class GroupMembershipSource
        {
            public GroupMembershipSource(IEnumerable<ClusterMembershipRecord> records, RespondentNumberingMethod numberingMethod, string numberingVariable)
            {
                this.Records = records;
                this.NumberingMethod = numberingMethod;
                this.NumberingVariable = numberingVariable;
            }

            public IEnumerable<ClusterMembershipRecord> Records { get; }
            public RespondentNumberingMethod NumberingMethod { get; }
            public string NumberingVariable { get; }
        }

        #endregion

        #region OpenExportSettingsCommand

        public DelegateCommand OpenExportSettingsCommand { get; }

        /// <summary>
        /// Edits the model's export options in a modal window. The values are copied back however
        /// the window closes and are not persisted here; ExportUtilitiesExecute reads them later.
        /// </summary>
        private void OpenExportSettingsExecute()
        {
            void OpenMaxDiff()
            {
                var model = (MaxDiffExerciseAnalysisModel)this._analysisModel;
                // The first argument tells the dialog whether the run uses anchoring, which
                // decides which scaling method applies.
                MaxDiffScoresExportSettingsViewModel viewModel = new MaxDiffScoresExportSettingsViewModel(model.UseDirectLogicInAnalysis || model.UseIndirectInAnalysis, model.ScalingMethod, model.AnchoredScalingMethod, model.ExportMissingsAsBlanks);
                MaxDiffScoresExportOptionsWindow maxDiffScoresExportOptionsWindow = new MaxDiffScoresExportOptionsWindow
                {
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    ShowInTaskbar = false,
                    DataContext = viewModel
                };
                LighthouseApplicationSingleton.Instance.DialogService.Show(maxDiffScoresExportOptionsWindow, true);
                model.ScalingMethod = viewModel.ScalingMethod;
                model.AnchoredScalingMethod = viewModel.AnchoredScalingMethod;
                model.ExportMissingsAsBlanks = viewModel.ExportMissingsAsBlanks;
            }

            void OpenConjoint()
            {
                IConjointAnalysisModel model = (IConjointAnalysisModel)this._analysisModel;
                // Conjoint runs offer only a utility scaling method and whether to include
                // importances.
                UtilityExportSettingsViewModel viewModel = new UtilityExportSettingsViewModel(model.UtilityScalingMethod, model.IncludeImportances);
                UtilityExportOptionsWindow utilityExportOptionsWindow = new UtilityExportOptionsWindow
                {
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    ShowInTaskbar = false,
                    DataContext = viewModel
                };
                LighthouseApplicationSingleton.Instance.DialogService.Show(utilityExportOptionsWindow, true);
                model.UtilityScalingMethod = viewModel.UtilityScalingMethod;
                model.IncludeImportances = viewModel.IncludeImportances;
            }

            try
            {
                // Models that are not conjoint have no export options, so nothing opens.
                if (this._analysisModel is IConjointAnalysisModel conjointAnalysisModel)
                {
                    if (conjointAnalysisModel.ExerciseType == ExerciseType.MaxDiff)
                        OpenMaxDiff();
                    else
                        OpenConjoint();
                }
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "Unable to open settings. Error: " + ex.Message,
                    "Lighthouse Studio",
                    BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.OK,
                    BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.Error);
            }
        }

        #endregion

        #region SaveReportCommand

        public DelegateCommand SaveReportCommand { get; }

        private void SaveReportExecute()
        {
            var timestamp = string.Empty;

            if (this.Date.HasValue)
            {
                // The timestamp comes after the run name here and is empty when no run has
                // finished in this session.
                timestamp = string.Format(" - {0:yyyy-MMM-dd - h_mm tt}", this.Date.Value);
            }

            var saveFileDialog = new SaveFileDialog
            {
                Title = "Save Excel Report",
                DefaultExt = ".xlsx",
                Filter = "Excel 2007 and later Workbook (*.xlsx)|*.xlsx",
                FileName = $@"Excel Report - {this._analysisModel.Name}{timestamp}.xlsx".MakeFileNameCompatible(),
                InitialDirectory = this.OutputPath,
            };

            if (LighthouseApplicationSingleton.Instance.DialogService.Show(saveFileDialog, true) == true)
            {
                string fileName = saveFileDialog.FileName;

                try
                {
                    // Sets the format to match the .xlsx filter. The saved workbook is the
                    // sanitized copy, so the file has line breaks flattened and text wrapping
                    // turned off.
                    this.ResultsWorkbook.SetCurrentFormat(WorkbookFormat.Excel2007);
                    this.ResultsWorkbook.Save(fileName);

                    // The user is offered to open the file only if it exists after saving.
                    // Process.Start opens it with whatever program handles the file type.
                    if (File.Exists(fileName))
                    {
                        if (LighthouseApplicationSingleton.Instance.DialogService.Present("The file saved successfully.  Would you like to open it?", "Save successful", UserInteractionOption.YesNo, UserInteractionIcon.Question) == UserInteractionResult.Yes)
                        {
                            Process.Start(fileName);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Unable to save Summary Report: " + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                }
            }
        }

        #endregion

        #region OpenOutputFolderCommand

        public DelegateCommand OpenOutputFolderCommand { get; }

        private void OpenOutputFolderExecute()
        {
            // Opens the folder derived from the current run name, under the project's "Analysis
            // Runs" folder.
            ProcessExtensions.OpenFolder(this.OutputPath);
        }

        #endregion

        #region ReasonNeedsRefresh

        private string _reasonNeedsRefresh;

        /// <summary>
        /// The setter always raises a change, even when the value is unchanged.
        /// </summary>
        public string ReasonNeedsRefresh
        {
            get
            {
                return this._reasonNeedsRefresh;
            }
            set
            {
                this._reasonNeedsRefresh = value;
                this.RaisePropertyChanged();
            }
        }

        #endregion

        #region AnalysisSettings

        /// <summary>
        /// The private setter means only RefreshView replaces it, and only while no report exists.
        /// </summary>
        public IDictionary<string, string> AnalysisSettings { get; private set; }

        #endregion

        #region ResultsWorkbook

        private Workbook _resultsWorkbook;

        /// <summary>
        /// Set by the constructor, by a successful run that produced a report, and cleared to null
        /// when a type change deletes results.
        /// </summary>
        public Workbook ResultsWorkbook
        {
            get
            {
                return this._resultsWorkbook;
            }
            set
            {
                this._resultsWorkbook = value;
                this.RaisePropertyChanged();
            }
        }

        #endregion

        #region IsEditingLabel

        private bool _isEditingLabel;

        /// <summary>
        /// Raising this re-queries RunAnalysisCommand through ObservesProperty, so starting or
        /// ending a label edit toggles whether the run can start.
        /// </summary>
        public bool IsEditingLabel
        {
            get => this._isEditingLabel;
            set
            {
                this._isEditingLabel = value;
                this.RaisePropertyChanged();
            }
        }

        #endregion

        #region Date

        private DateTime? _date;

        /// <summary>
        /// The constructor leaves this null. It is set when a run finishes with Success or by
        /// outside code, and it drives the timestamps in file names.
        /// </summary>
        public DateTime? Date
        {
            get
            {
                return this._date;
            }
            set
            {
                this._date = value;
                this.RaisePropertyChanged();
            }
        }

        #endregion

        #region RespondentCountMatchingFilter

        private string _respondentCountMatchingFilter;

        public string RespondentCountMatchingFilter
        {
            get => this._respondentCountMatchingFilter;
            set
            {
                this._respondentCountMatchingFilter = value;
                this.RaisePropertyChanged();
            }
        }
        #endregion
        /// <summary>
        /// Joins the project folder, "Analysis Runs" and the run name made safe for file names. It
        /// therefore changes whenever RunName changes.
        /// </summary>
        private string OutputPath => Path.Combine(this._lighthouseProject.GetProjectFolder(true), "Analysis Runs", this.RunName.MakeFileNameCompatible());

        #region Private Methods

        /// <summary>
        /// For a Latent Class run, which can hold multiple utility solutions - one per group count from the Minimum Groups through the
        /// Maximum Groups setting - asks the user which solution's utilities to act on and returns the chosen solution's
        /// Latent Class Solution Size in <paramref name="latentClassGroupNumber"/>. Returns false when the user cancels.
        /// </summary>
        private bool GetLatentClassUtilityRun(IExercise exercise, out int? latentClassGroupNumber, out string runLabel)
        {
            // Models that are neither CBC nor MaxDiff keep -1 for both bounds, which produces a
            // single solution label for a group size of -1.
            var minGroups = -1;
            var maxGroups = -1;

            if (this._analysisModel is CbcExerciseAnalysisModel cbcExerciseAnalysisModel)
            {
                minGroups = (int)cbcExerciseAnalysisModel.LatentClassSettings.MinGroups;
                maxGroups = (int)cbcExerciseAnalysisModel.LatentClassSettings.MaxGroups;
            }
            else if (this._analysisModel is MaxDiffExerciseAnalysisModel maxDiffExerciseAnalysisModel)
            {
                minGroups = (int)maxDiffExerciseAnalysisModel.LatentClassSettings.MinGroups;
                maxGroups = (int)maxDiffExerciseAnalysisModel.LatentClassSettings.MaxGroups;
            }

            List<string> solutionNames = new List<string>();
            // One label per group count, inclusive. For example, Min 2 and Max 4 give three
            // labels, for 2, 3 and 4 groups.
            for (int groupSize = minGroups; groupSize <= maxGroups; groupSize++)
            {
                solutionNames.Add(ConjointExerciseExtensions.GetExerciseInfoLabel(exercise.Name, this._analysisModel.Name, groupSize));
            }

            var vm = new LatentClassUtilityRunChooserViewModel(solutionNames);
            var window = new BRASATEC.ZaldeVia.WPF.Windows.LatentClassUtilityRunChooserWindow { DataContext = vm };

            var result = (LighthouseApplicationSingleton.Instance.DialogService.Show(window, true) == true);
            if (result)
            {
                runLabel = vm.SelectedSolutionName;
                // The group count is recovered from the selected label's position. For example,
                // with Min 2 and the second label chosen, index 1 gives 2 + 1 = 3.
                latentClassGroupNumber = minGroups + vm.SolutionNames.IndexOf(x => (x == vm.SelectedSolutionName));
            }
            else
            {
                // On cancel, both outputs are null and the caller treats the false result as a
                // cancellation.
                latentClassGroupNumber = null;
                runLabel = null;
            }

            return result;
        }

        #endregion
    }
}
