/*
 * Backs a dialog that edits a key driver analysis model. The constructor copies the model's
 * settings into bindable properties and four child selection view models, and SaveToAnalysisModel
 * writes them back. Each settings setter that changes a value, and any child that reports itself
 * dirty, calls SetDirty. SetDirty raises DirtyChanged and a change notification for IsDirty, which
 * makes the OK command re-run its validation. That validation fills ErrorText with one line per
 * problem and enables OK only when no problems remain; OK and Cancel close the current dialog
 * window with a true or false result.
 */
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Analysis.Mathematics;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    internal class KeyDriverAnalysisWindowViewModel : BindableBase, ISupportDirtyEvents
    {
        #region Constructor

        /// <summary>
        /// Wires the three commands. OK observes IsDirty, and SetDirty raises that notification on
        /// every call, so any edit that dirties the dialog (child panes included) re-queries
        /// CloseWindowOkCanExecute, not only edits to the listed properties.
        /// </summary>
        private KeyDriverAnalysisWindowViewModel()
        {
            RestoreDefaultsCommand = new DelegateCommand(RestoreDefaultsExecute);

            CloseWindowOkCommand = new DelegateCommand(CloseWindowOkExecute, CloseWindowOkCanExecute);
            CloseWindowOkCommand.ObservesProperty(() => UseBootstrapSampling);
            CloseWindowOkCommand.ObservesProperty(() => BootstrapSampleCount);
            CloseWindowOkCommand.ObservesProperty(() => BootstrapRandomSeed);
            CloseWindowOkCommand.ObservesProperty(() => ReportCorrelations);
            CloseWindowOkCommand.ObservesProperty(() => ReportEigens);
            CloseWindowOkCommand.ObservesProperty(() => IsDirty);

            CloseWindowCancelCommand = new DelegateCommand(CloseWindowCancelExecute);
        }

        public KeyDriverAnalysisWindowViewModel(KeyDriverAnalysisModel keyDriverAnalysisModel, ILighthouseProject lighthouseProject)
            : this()
        {
            HelpContextId = "AnalysisManager-Key-Driver-Analysis";

            // Only non-system columns can be picked as variables.
            IEnumerable<string> validVariables = lighthouseProject.DataManager.Columns.Where(x => !x.IsSystemVariable()).Select(x => x.ColumnName);
            // Only the first dependent variable and its independents seed the selector, because
            // SaveToAnalysisModel gives every dependent the same independent list. On an empty
            // dictionary this is the default pair, with a null key and a null value.
            var firstModelRow = keyDriverAnalysisModel.DependentToIndependentVariables.FirstOrDefault();

            VariablesVM = new VariableModelSelectionViewModel(validVariables, firstModelRow.Key, firstModelRow.Value);
            // The handler reads SegmentsVM and WeightsVM, which are assigned further down, so it
            // relies on VariablesVM not firing during construction. It refreshes both lists on
            // every notification, dirty or not, so variables chosen here drop out of the segment
            // and weight choices.
            VariablesVM.DirtyChanged += (o, args) =>
            {
                if (args.IsDirty)
                    SetDirty();

                SegmentsVM.UpdateOmittedVariables(VariablesVM.GetAllVariables());
                SegmentsVM.RefreshVariableList();
                WeightsVM.UpdateOmittedVariables(VariablesVM.GetAllVariables());
                WeightsVM.RefreshVariableList();
            };

            DependentVariableReportLabel = keyDriverAnalysisModel.DependentVariableReportLabel;

            List<KdaVariableListInfo> availableLists = new List<KdaVariableListInfo>();
            // Index 0 is the placeholder for default labels. SaveToAnalysisModel treats index 0 as
            // "no list" and stores an empty name.
            availableLists.Add(new KdaVariableListInfo() { ShowIcon = false, ListName = "Use default labels" });
            availableLists.AddRange(lighthouseProject.ListManager.Select(x => { return new KdaVariableListInfo() { ListType = x.ListType, ListName = x.Name }; }));
            AvailableLists = availableLists;
            // Restores the saved list by matching its name against ListName; an empty saved name
            // selects the placeholder.
            if (!string.IsNullOrEmpty(keyDriverAnalysisModel.IndependentVariableReportLabelsList))
                SelectedIndependentVariableReportLabelsList = AvailableLists.IndexOf(x => x.ListName == keyDriverAnalysisModel.IndependentVariableReportLabelsList);
            else
                SelectedIndependentVariableReportLabelsList = 0;

            HasMissingValue = keyDriverAnalysisModel.HasMissingValue;
            // Whitespace-only text is normalised to empty, the same way SaveToAnalysisModel writes
            // it back.
            MissingValue = string.IsNullOrWhiteSpace(keyDriverAnalysisModel.MissingValue) ? string.Empty : keyDriverAnalysisModel.MissingValue;

            FiltersVM = new RespondentFilterSelectionViewModel(lighthouseProject.FilterManager, keyDriverAnalysisModel.Filters);
            FiltersVM.DirtyChanged += (o, args) =>
            {
                if (args.IsDirty)
                    SetDirty();
            };

            // Weights and segments are built after VariablesVM so they can start with the current
            // variables already omitted.
            WeightsVM = new RespondentWeightSelectionViewModel(lighthouseProject, keyDriverAnalysisModel.WeightVariable, VariablesVM.GetAllVariables());
            WeightsVM.DirtyChanged += (o, args) =>
            {
                if (args.IsDirty)
                    SetDirty();
            };

            SegmentsVM = new RespondentSegmentSelectionViewModel(lighthouseProject, keyDriverAnalysisModel.SegmentVariables, VariablesVM.GetAllVariables());
            SegmentsVM.DirtyChanged += (o, args) =>
            {
                if (args.IsDirty)
                    SetDirty();
            };

            // Bootstrap
            UseBootstrapSampling = keyDriverAnalysisModel.UseBootstrapSampling;
            // Numbers are held as text so the boxes can contain invalid input, which
            // CloseWindowOkCanExecute then reports rather than rejecting.
            BootstrapSampleCount = keyDriverAnalysisModel.BootstrapSampleCount.ToString();
            BootstrapRandomSeed = keyDriverAnalysisModel.BootstrapRandomSeed.ToString();
            // The interval is held as its description text and converted back with FromDescription
            // on save.
            SelectedConfidenceInterval = keyDriverAnalysisModel.BootstrapConfidenceInterval.ToDescription();

            // Reporting
            ReportCorrelations = keyDriverAnalysisModel.ReportCorrelations;
            ReportEigens = keyDriverAnalysisModel.ReportEigens;
            IncludeDataTabInReport = keyDriverAnalysisModel.IncludeDataTabInReport;
            // Each assignment above ran a setter that called SetDirty, so the flag is reset here.
            // The backing value is set directly, without raising DirtyChanged, so loading does not
            // count as an edit.
            IsDirty = false;
        }

        /// <summary>
        /// Writes every pane back into the model, replacing the previous variable mapping
        /// completely.
        /// </summary>
        public void SaveToAnalysisModel(KeyDriverAnalysisModel keyDriverAnalysisModel)
        {
            IEnumerable<string> chosenDependentVariables = VariablesVM.GetDependentVariables();
            IEnumerable<string> chosenIndependentVariables = VariablesVM.GetIndependentVariables();

            // Update dictionary of dependent->independent variables
            keyDriverAnalysisModel.DependentToIndependentVariables.Clear();
            // Each dependent gets its own copy of the independent list. For example, dependents A
            // and B with independents X and Y give A→[X,Y] and B→[X,Y].
            foreach (var dependentVariable in chosenDependentVariables)
            {
                keyDriverAnalysisModel.DependentToIndependentVariables[dependentVariable] = chosenIndependentVariables.ToList();
            }
            keyDriverAnalysisModel.DependentVariableReportLabel = DependentVariableReportLabel;
            // Index 0 (default labels) is stored as an empty name; any other index stores that
            // list's name.
            keyDriverAnalysisModel.IndependentVariableReportLabelsList = SelectedIndependentVariableReportLabelsList > 0 ? AvailableLists.ElementAt(SelectedIndependentVariableReportLabelsList).ListName : string.Empty;
            keyDriverAnalysisModel.HasMissingValue = HasMissingValue;
            keyDriverAnalysisModel.MissingValue = string.IsNullOrWhiteSpace(MissingValue) ? string.Empty : MissingValue;

            keyDriverAnalysisModel.Filters = FiltersVM.GetSelectedFilters().ToArray();
            keyDriverAnalysisModel.WeightVariable = WeightsVM.GetWeightVariable();
            keyDriverAnalysisModel.SegmentVariables = SegmentsVM.GetSelectedSegments().ToArray();

            keyDriverAnalysisModel.UseBootstrapSampling = UseBootstrapSampling;
            // The sample count is validated only while bootstrap sampling is on, so it is stored
            // here only when it parses as an integer; otherwise the model keeps its current count.
            if (int.TryParse(BootstrapSampleCount, out int sampleCount))
                keyDriverAnalysisModel.BootstrapSampleCount = sampleCount;
            // The seed is validated whether or not bootstrap sampling is on, so after OK it holds
            // an integer from 0 to 10000.
            keyDriverAnalysisModel.BootstrapRandomSeed = Convert.ToInt32(BootstrapRandomSeed);
            keyDriverAnalysisModel.BootstrapConfidenceInterval = SelectedConfidenceInterval.FromDescription<ConfidenceIntervalPercentage>();
            keyDriverAnalysisModel.ReportCorrelations = ReportCorrelations;
            keyDriverAnalysisModel.ReportEigens = ReportEigens;
            keyDriverAnalysisModel.IncludeDataTabInReport = IncludeDataTabInReport;
        }

        public string HelpContextId { get; set; }

        #endregion Constructor

        #region Variables Pane

        public VariableModelSelectionViewModel VariablesVM { get; }

        private string _dependentVariableReportLabel;
        public string DependentVariableReportLabel
        {
            get { return _dependentVariableReportLabel; }
            set
            {
                // SetProperty returns true only when the value actually changes, so re-assigning
                // the same value leaves the dirty state alone. Every setter below follows this
                // pattern.
                if (SetProperty(ref _dependentVariableReportLabel, value))
                    SetDirty();
            }
        }

        /// <summary>
        /// Assigned only in the constructor; SelectedIndependentVariableReportLabelsList indexes
        /// into it.
        /// </summary>
        public IEnumerable<KdaVariableListInfo> AvailableLists { get; private set; }

        private int _selectedIndependentVariableReportLabelsList;
        public int SelectedIndependentVariableReportLabelsList
        {
            get { return _selectedIndependentVariableReportLabelsList; }
            set
            {
                if (SetProperty(ref _selectedIndependentVariableReportLabelsList, value))
                    SetDirty();
            }
        }

        private bool _hasMissingValue;
        public bool HasMissingValue
        {
            get { return _hasMissingValue; }
            set
            {
                if (SetProperty(ref _hasMissingValue, value))
                    SetDirty();
            }
        }

        private string _missingValue;
        public string MissingValue
        {
            get { return _missingValue; }
            set
            {
                if (SetProperty(ref _missingValue, value))
                    SetDirty();
            }
        }

        #endregion Variables Pane

        #region Filter Pane

        public RespondentFilterSelectionViewModel FiltersVM { get; }

        #endregion Filter Pane

        #region Weight Pane

        public RespondentWeightSelectionViewModel WeightsVM { get; }

        #endregion Weight Pane

        #region Segment Pane

        public RespondentSegmentSelectionViewModel SegmentsVM { get; }

        #endregion Segment Pane

        #region Bootstrap Pane

        private bool _useBootstrapSampling;
        public bool UseBootstrapSampling
        {
            get { return _useBootstrapSampling; }
            set
            {
                if (SetProperty(ref _useBootstrapSampling, value))
                    SetDirty();
            }
        }

        private string _bootstrapSampleCount;
        /// <summary>
        /// Free text bound to the sample-count box; it is range-checked only while
        /// UseBootstrapSampling is true.
        /// </summary>
        public string BootstrapSampleCount
        {
            get { return _bootstrapSampleCount; }
            set
            {
                if (SetProperty(ref _bootstrapSampleCount, value))
                    SetDirty();
            }
        }

        private string _bootstrapRandomSeed;
        /// <summary>
        /// Free text bound to the seed box; it is checked against 0 to 10000 on every validation
        /// pass.
        /// </summary>
        public string BootstrapRandomSeed
        {
            get { return _bootstrapRandomSeed; }
            set
            {
                if (SetProperty(ref _bootstrapRandomSeed, value))
                    SetDirty();
            }
        }

        /// <summary>
        /// Rebuilt from the enum on each read, in the enum's value order, as the same description
        /// strings that SelectedConfidenceInterval holds.
        /// </summary>
        public IEnumerable<string> AvailableConfidenceIntervals => EnumerationExtensions.GetValues<ConfidenceIntervalPercentage>().Select(x => x.ToDescription());

        private string _selectedConfidenceInterval;
        public string SelectedConfidenceInterval
        {
            get { return _selectedConfidenceInterval; }
            set
            {
                if (SetProperty(ref _selectedConfidenceInterval, value))
                    SetDirty();
            }
        }

        #endregion Bootstrap Pane

        #region Reporting Pane

        private bool _reportCorrelations;
        public bool ReportCorrelations
        {
            get { return _reportCorrelations; }
            set
            {
                if (SetProperty(ref _reportCorrelations, value))
                    SetDirty();
            }
        }

        private bool _reportEigens;
        public bool ReportEigens
        {
            get { return _reportEigens; }
            set
            {
                if (SetProperty(ref _reportEigens, value))
                    SetDirty();
            }
        }

        private bool _includeDataTabInReport;
        public bool IncludeDataTabInReport
        {
            get { return _includeDataTabInReport; }
            set
            {
                if (SetProperty(ref _includeDataTabInReport, value))
                    SetDirty();
            }
        }

        #endregion Reporting Pane

        #region Restore Defaults

        public DelegateCommand RestoreDefaultsCommand { get; }

        /// <summary>
        /// Resets only the bootstrap and reporting settings. Variables, labels, missing value,
        /// filters, weights, segments and the confidence interval are left as they are.
        /// </summary>
        private void RestoreDefaultsExecute()
        {
            try
            {
                UserInteractionResult result = LighthouseApplicationSingleton.Instance.DialogService.Present("This will restore the default settings. Do you want to continue?", "Restore Defaults", UserInteractionOption.YesNo, UserInteractionIcon.Warning);
                // Only an explicit No cancels; any other result goes ahead with the reset.
                if (result == UserInteractionResult.No)
                    return;

                UseBootstrapSampling = false;
                // Both defaults fall inside the validation ranges: 300 lies within 30 to
                // 1,000,000, and 1 lies within 0 to 10000. Each assignment goes through its
                // setter, so the dialog becomes dirty only where a value actually changes.
                BootstrapSampleCount = 300.ToString();
                BootstrapRandomSeed = 1.ToString();
                ReportCorrelations = true;
                ReportEigens = false;
                IncludeDataTabInReport = false;
            }
            catch (Exception e)
            {
                // Any exception from the prompt or the setters is shown to the user instead of
                // propagating out of the command.
                LighthouseApplicationSingleton.Instance.DialogService.Present(e.Message, "Error", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        #endregion Restore Defaults

        #region Close Window Ok

        private string _errorText;
        public string ErrorText
        {
            get { return _errorText; }
            set { SetProperty(ref _errorText, value); }
        }

        public DelegateCommand CloseWindowOkCommand { get; }

        /// <summary>
        /// Validation runs as a side effect of the CanExecute query, rebuilding ErrorText from
        /// scratch each time. For example, with bootstrap on, count "20" and seed "abc", ErrorText
        /// ends up with the sample-count line and the seed line joined by a newline, and OK is
        /// disabled.
        /// </summary>
        private bool CloseWindowOkCanExecute()
        {
            // Separates messages with a newline, except before the first one.
            void AddToErrorText(string newText)
            {
                if (!string.IsNullOrEmpty(ErrorText))
                    ErrorText += "\n";
                ErrorText += newText;
            }

            ErrorText = string.Empty;

            // Validate the number of bootsample iterations is valid and reasonable
            if (UseBootstrapSampling)
            {
                // Text that is not a positive integer gets the message straight away; the range is
                // checked only once the text parses.
                if (string.IsNullOrWhiteSpace(BootstrapSampleCount) || !BootstrapSampleCount.IsIntegerGreaterThanZero())
                {
                    AddToErrorText(string.Format("'Number of bootstrap samples' must be an integer between {0} and {1}.", 30, 1000000));
                }
                else
                {
                    int valueOfSampleCount = Convert.ToInt32(BootstrapSampleCount);
                    if (valueOfSampleCount < 30 || valueOfSampleCount > 1000000)
                        AddToErrorText(string.Format("'Number of bootstrap samples' must be an integer between {0} and {1}.", 30, 1000000));
                }
            }

            // Validate the random seed is valid and reasonable
            if (string.IsNullOrWhiteSpace(BootstrapRandomSeed) || !BootstrapRandomSeed.IsInteger())
            {
                AddToErrorText(string.Format("'Random seed' must be an integer between {0} and {1}.", 0, 10000));
            }
            else
            {
                int valueOfSeed = Convert.ToInt32(BootstrapRandomSeed);
                if (valueOfSeed < 0 || valueOfSeed > 10000)
                    AddToErrorText(string.Format("'Random seed' must be an integer between {0} and {1}.", 0, 10000));
            }

            IEnumerable<string> allVariables = VariablesVM.GetAllVariables();

            // A deferred query: each of the two loops below re-reads the segments' current checked
            // state.
            var segmentLabels = SegmentsVM.Segments.Where(x => x.IsChecked).Select(x => x.Label);

            // Validate a variable is not also a segment
            foreach (string segmentLabel in segmentLabels)
            {
                if (allVariables.Contains(segmentLabel))
                    AddToErrorText($"'{segmentLabel}' is used as both a Segment and a Variable. It can only be one of those two things.");
            }

            // Validate a variable is not also a weight
            if (allVariables.Contains(WeightsVM.SelectedWeightVariable))
                AddToErrorText($"'{WeightsVM.SelectedWeightVariable}' is used as both a Weight and a Variable. It can only be one of those two things.");

            // Validate a segment is not also a weight
            foreach (string segmentLabel in segmentLabels)
            {
                // A weight that is also a checked segment adds the message once for each matching
                // segment label.
                if (WeightsVM.SelectedWeightVariable == segmentLabel)
                    AddToErrorText($"'{WeightsVM.SelectedWeightVariable}' is used as both a Weight and a Segment. It can only be one of those two things.");
            }

            // OK is enabled exactly when no message was added.
            return string.IsNullOrEmpty(ErrorText);
        }

        private void CloseWindowOkExecute()
        {
            // Signals acceptance to whoever showed the dialog. Nothing is written to the model
            // here, so the caller must call SaveToAnalysisModel to keep the edits.
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        #endregion Close Window Ok

        #region Close Window Cancel

        public DelegateCommand CloseWindowCancelCommand { get; }

        private void CloseWindowCancelExecute()
        {
            // Signals cancellation; the model is left untouched because SaveToAnalysisModel is not
            // called.
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        #endregion Close Window Cancel

        #region DirtyEvents

        public event DirtyEventHandler DirtyChanged;

        public bool IsDirty { get; private set; }

        /// <summary>
        /// Raises DirtyChanged and the IsDirty notification on every call, even when the dialog is
        /// already dirty. That repeated IsDirty notification drives the OK command's re-validation.
        /// The argument here is always Dirty.
        /// </summary>
        public void SetDirty()
        {
            IsDirty = true;
            DirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
            this.RaisePropertyChanged(nameof(IsDirty));
        }

        /// <summary>
        /// Resets the flag and notifies with NotDirty. The constructor does not use this path, so
        /// its own reset raises nothing.
        /// </summary>
        public void ClearDirty()
        {
            IsDirty = false;
            DirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
            this.RaisePropertyChanged(nameof(IsDirty));
        }

        #endregion DirtyEvents
    }
}
