/*
 * Backs the MaxDiff simulator window: it exposes the exercises of one simulation project, the
 * scenarios of the selected exercise and the commands that create, copy, rename, delete, simulate
 * and report on them. Switching exercises first writes every scenario view model back to its
 * scenario, then rebuilds the scenario list from the newly selected exercise. Project state is
 * reached through SelectedExercise, which resolves the current label each time, so every command
 * acts on whichever exercise is selected when it runs. Precision and confidence interval are
 * stored in the exercise's AdditionalSettings and pushed to each scenario whenever they change.
 * Reports gather per-scenario results through modal settings dialogs and save them to a file the
 * user picks.
 */
using Infragistics.Windows.DockManager;
using Microsoft.Win32;
using Prism.Commands;
using Prism.Events;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;
using BRASATEC.Desktop.Application.Telemetry;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.NotificationBanners;
using Prism.Mvvm;
using BRASATEC.Analysis.Mathematics;
using BRASATEC.Desktop.Wpf.InfragisticsExtensions;
using BRASATEC.Desktop.Wpf.Utilities.MaxDiff;
using BRASATEC.Shared.UniqueLabelManager;
using BRASATEC.Extensions.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows;

namespace BRASATEC.Desktop.Wpf.Simulation.MaxDiff
{
    /// <summary>
    /// Also checks edited scenario labels, through ValidateText, against blanks and duplicates
    /// among the loaded scenarios.
    /// </summary>
    public class MaxDiffSimulatorWindowViewModel : BindableBase, IEditableTextLabelValidationInfoProvider
    {
        /// <summary>
        /// The project owns the exercises and their scenarios; this view model only reads and
        /// writes through it and never replaces it.
        /// </summary>
        private readonly IMaxDiffSimulationProject _project;
        private readonly IMaxDiffSimulatorConfiguration _configuration;
        private readonly ITelemetry _telemetry;

        /// <summary>
        /// Starts empty so HasScenarios and the command predicates can run before the first
        /// LoadScenarios; LoadScenarios replaces it with a new collection.
        /// </summary>
        private ScenarioViewModel _selectedScenario;
        private ObservableCollection<ScenarioViewModel> _scenarios = new ObservableCollection<ScenarioViewModel>();
        /// <summary>
        /// Default of 1 matches the fallback used when the exercise's settings hold no "Precision"
        /// entry.
        /// </summary>
        private int _precision = 1;
        private ConfidenceIntervalPercentage _confidenceInterval = ConfidenceIntervalPercentage.NinetyFive;

        /// <summary>
        /// Creates every command before the public constructor sets any dependency, so commands
        /// exist even while the project state is still being read. ObservesProperty makes Prism
        /// re-evaluate a command's CanExecute whenever the named property raises PropertyChanged,
        /// including the nested SelectedScenario.IsSimulating chain.
        /// </summary>
        private MaxDiffSimulatorWindowViewModel()
        {
            // property initialization
            CreateNewScenarioCommand = new DelegateCommand(NewScenarioExecute);
            ImportScenarioCommand = new DelegateCommand<Window>(ImportScenarioExecute);

            DuplicateScenarioCommand = new DelegateCommand(DuplicateScenarioExecute);
            // Renaming is allowed only with an exercise and a scenario selected and while that
            // scenario is not simulating.
            RenameScenarioCommand = new DelegateCommand(RenameScenarioExecute, () => SelectedExercise != null &&
                SelectedScenario != null && !SelectedScenario.IsSimulating);
            RenameScenarioCommand.ObservesProperty(() => SelectedExercise);
            RenameScenarioCommand.ObservesProperty(() => SelectedScenario);
            RenameScenarioCommand.ObservesProperty(() => SelectedScenario.IsSimulating);
            DeleteScenarioCommand = new DelegateCommand<XamDockManagerSelectedTabInfo>(DeleteScenarioExecute, x => SelectedExercise != null &&
                SelectedScenario != null && !SelectedScenario.IsSimulating);

            DeleteScenarioCommand.ObservesProperty(() => SelectedExercise);
            DeleteScenarioCommand.ObservesProperty(() => SelectedScenario);
            DeleteScenarioCommand.ObservesProperty(() => SelectedScenario.IsSimulating);

            // Both simulate commands only need at least one scenario; whether each scenario can
            // actually run is checked per scenario when they execute.
            SimulateAllCommand = new DelegateCommand<SimulationRunInfo>(SimulateAllExecute, x => HasScenarios);
            SimulateAllCommand.ObservesProperty(() => HasScenarios);
            SimulateSomeCommand = new DelegateCommand<SimulationRunInfo>(SimulateSomeExecute, x => HasScenarios);
            SimulateSomeCommand.ObservesProperty(() => HasScenarios);
            ShowItemInfoCommand = new DelegateCommand<Window>(ShowItemInfoExecute);
            ShowProhibitionInfoCommand = new DelegateCommand<Window>(ShowProhibitionInfoExecute);
            // The utility report needs a selected exercise and a non-empty utility run label,
            // since it indexes the exercise's utility manager by that label.
            UtilityReportCommand = new DelegateCommand<Window>(UtilityReportExecute, x => SelectedExercise != null && !string.IsNullOrEmpty(SelectedUtilityRunLabel));
            UtilityReportCommand.ObservesProperty(() => SelectedExercise);
            UtilityReportCommand.ObservesProperty(() => SelectedUtilityRunLabel);

            // Enabled when any scenario has results, but re-evaluated only when HasScenarios or
            // the selected scenario's HasResults changes, so results arriving in an unselected
            // scenario do not by themselves refresh it.
            ExcelReportCommand = new DelegateCommand<Window>(ExcelReportExecute, w => HasScenarios && Scenarios.Any(x => x.HasResults));
            ExcelReportCommand.ObservesProperty(() => HasScenarios);
            ExcelReportCommand.ObservesProperty(() => SelectedScenario.HasResults);

            PowerPointReportCommand = new DelegateCommand<Window>(PowerPointReportExecute, w => HasScenarios && Scenarios.Any(x => x.HasResults));
            PowerPointReportCommand.ObservesProperty(() => HasScenarios);
            PowerPointReportCommand.ObservesProperty(() => SelectedScenario.HasResults);
        }

        /// <summary>
        /// Runs the private constructor first to build the commands, then checks and stores the
        /// dependencies before any property that reads the project is touched.
        /// </summary>
        public MaxDiffSimulatorWindowViewModel(IMaxDiffSimulationProject project, IMaxDiffSimulatorConfiguration configuration, IEventAggregator eventAggregator, ITelemetry telemetry) 
            : this()
        {
            // parameter validation
            _project = project ?? throw new ArgumentNullException(nameof(project));
            _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
            _telemetry = telemetry ?? throw new ArgumentNullException(nameof(telemetry));

            // initialize dependent properties
            NotificationBanners = new NotificationBannersViewModel(eventAggregator);
            // With no stored selection, the first exercise key is chosen; the setter runs, saving
            // the empty scenario list and loading the scenarios of that exercise.
            if (string.IsNullOrEmpty(_project.SelectedExerciseLabel))
            {
                SelectedExerciseLabel = _project.Keys.First();
            }
            // Picks the first utility run only when the exercise has a utility manager and none is
            // selected yet.
            if (SelectedExercise?.UtilityManager != null && string.IsNullOrEmpty(SelectedUtilityRunLabel))
            {
                SelectedUtilityRunLabel = UtilityRunLabels.First();
            }
            // Reads the stored precision with 1 as the fallback; the Precision setter writes it
            // back and updates scenarios only if it differs from the current field value.
            Precision = SelectedExercise.AdditionalSettings.GetValueAsType("Precision", 1);
            // The confidence interval is stored under the property's name as a string and parsed
            // back into the enum; without an entry the 95 percent level is used.
            if (SelectedExercise.AdditionalSettings.TryGetValue(nameof(ConfidenceInterval), out string confidenceInterval))
            {
                ConfidenceInterval = confidenceInterval.FromString<ConfidenceIntervalPercentage>();
            }
            else
            {
                ConfidenceInterval = ConfidenceIntervalPercentage.NinetyFive;
            }
            // Rebuilds the scenario list last so the new view models are created after precision
            // and confidence interval are settled.
            LoadScenarios();
        }

        /// <summary>
        /// Writes each scenario view model's state back into its project scenario; does nothing
        /// when no exercise label is selected. Called before the exercise changes so edits land in
        /// the exercise they belong to.
        /// </summary>
        internal void SaveToProject()
        {
            if (!string.IsNullOrEmpty(_project.SelectedExerciseLabel))
            {
                foreach (ScenarioViewModel scenario in Scenarios)
                {
                    scenario.SaveToScenario();
                }
            }
        }

        /// <summary>
        /// Validator for inline label editing. The selected scenario's own label is excluded, so
        /// keeping the current name passes. Example: labels "A" and "B" with "A" selected: "A" is
        /// accepted, "B" is rejected as a duplicate, and "  " is rejected as blank.
        /// </summary>
        public bool ValidateText(string text, out string error)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                error = "Scenario labels cannot be blank.";
                return false;
            }
            if (Scenarios.Select(x => x.Label).Except(new[] { SelectedScenario.Label }).ToList().Contains(text))
            {
                error = "A scenario with this label already exists.";
                return false;
            }
            error = string.Empty;
            return true;
        }

        public Visibility AppMenuVisibility => Visibility.Collapsed;

        public string WindowTitle => "MaxDiff Simulator - " + _project.ProjectLabel;
        public NotificationBannersViewModel NotificationBanners { get; }

        /// <summary>
        /// Lets the view offer an exercise picker only when the project holds more than one
        /// exercise.
        /// </summary>
        public bool HasMultipleExercises => _project.Count > 1;

        public IEnumerable<string> ExerciseLabels => _project.Keys;

        /// <summary>
        /// The selected exercise label lives in the project, not in this view model, so it survives
        /// the window.
        /// </summary>
        public string SelectedExerciseLabel
        {
            get { return _project.SelectedExerciseLabel; }
            set
            {
                // Setting the same label again does nothing, so scenarios are not saved and
                // reloaded without a change.
                if (_project.SelectedExerciseLabel != value)
                {
                    // Saves the current scenarios before the label changes, because afterwards
                    // SelectedExercise points at the new exercise.
                    SaveToProject();
                    _project.SelectedExerciseLabel = value;
                    RaisePropertyChanged(nameof(SelectedExerciseLabel));
                    // Utility runs belong to the exercise, so the list is refreshed before a
                    // default run is chosen from it.
                    RaisePropertyChanged(nameof(UtilityRunLabels));
                    if (SelectedExercise?.UtilityManager != null && string.IsNullOrEmpty(SelectedUtilityRunLabel))
                    {
                        SelectedUtilityRunLabel = UtilityRunLabels.First();
                    }
                    // Loads the new exercise's stored confidence interval, or 95 percent; the
                    // setter only writes and pushes it to scenarios when it differs from the
                    // current value.
                    if (SelectedExercise.AdditionalSettings.TryGetValue(nameof(ConfidenceInterval), out string fromProject))
                    {
                        ConfidenceInterval = fromProject.FromString<ConfidenceIntervalPercentage>();
                    }
                    else
                    {
                        ConfidenceInterval = ConfidenceIntervalPercentage.NinetyFive;
                    }
                    // Replaces the scenario list with view models for the newly selected exercise.
                    LoadScenarios();
                }
            }
        }

        /// <summary>
        /// Resolves the current label against the project each time it is read; yields null when
        /// the label is empty or not one of the project's keys.
        /// </summary>
        private IMaxDiffSimulationExerciseInfo SelectedExercise => !string.IsNullOrEmpty(SelectedExerciseLabel) && _project.ContainsKey(SelectedExerciseLabel) ?
            _project[SelectedExerciseLabel] : null;

        /// <summary>
        /// Builds a new collection rather than clearing the old one, so clearing never fires the
        /// Remove handler that deletes scenarios from the project.
        /// </summary>
        private void LoadScenarios()
        {
            Scenarios = new ObservableCollection<ScenarioViewModel>();
            // Each view model wraps one project scenario and shares the exercise, the project's
            // demographic and results providers, the configuration and telemetry.
            foreach (IMaxDiffSimulationScenario scenario in SelectedExercise?.Scenarios)
            {
                ScenarioViewModel vm = new ScenarioViewModel(
                    scenario, 
                    SelectedExercise, 
                    _project.DemographicProvider,
                    _project.ResultsProvider,
                    _configuration,
                    _telemetry);
                Scenarios.Add(vm);
            }
            // Selects the first scenario when any exist, otherwise clears the selection so
            // commands that need a scenario become disabled.
            if (Scenarios.Count >= 1)
            {
                SelectedScenario = Scenarios.First();
            }
            else
            {
                SelectedScenario = null;
            }
            // Attached after the initial Adds, so only later changes reach it; only Remove actions
            // act, deleting each removed view model's scenario from the project by ID and
            // refreshing the bound properties.
            Scenarios.CollectionChanged += (s, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    foreach (ScenarioViewModel vm in e.OldItems.Cast<ScenarioViewModel>())
                    {
                        DeleteScenarioFromProject(vm.ID);
                    }
                    RaisePropertyChanged(nameof(Scenarios));
                    RaisePropertyChanged(nameof(SelectedScenario));
                    RaisePropertyChanged(nameof(HasScenarios));
                }
            };
            // Raised explicitly because the command predicates and view bindings depend on these
            // properties after the collection is replaced.
            RaisePropertyChanged(nameof(Scenarios));
            RaisePropertyChanged(nameof(SelectedScenario));
            RaisePropertyChanged(nameof(HasScenarios));
        }

        /// <summary>
        /// False when the project has no demographic provider, the provider has no variables list,
        /// or the list is empty.
        /// </summary>
        public bool HasDemographics => _project.DemographicProvider?.DemographicVariables?.Any() ?? false;

        /// <summary>
        /// An empty sequence rather than null when no exercise or utility manager exists, so
        /// bindings and First() callers see an empty list.
        /// </summary>
        public IEnumerable<string> UtilityRunLabels => SelectedExercise?.UtilityManager?.Keys ?? Array.Empty<string>();

        /// <summary>
        /// Reads and writes the utility manager's selected run; without a utility manager the
        /// getter yields null and the setter ignores the value.
        /// </summary>
        public string SelectedUtilityRunLabel
        {
            get { return SelectedExercise?.UtilityManager?.SelectedUtilityRun; }
            set 
            {
                if (SelectedExercise?.UtilityManager != null)
                {
                    SelectedExercise.UtilityManager.SelectedUtilityRun = value;
                    RaisePropertyChanged(nameof(SelectedUtilityRunLabel));
                }
            }
        }

        public ObservableCollection<ScenarioViewModel> Scenarios
        {
            get => _scenarios;
            private set => SetProperty(ref _scenarios, value);
        }

        /// <summary>
        /// HasScenarios and AnyScenarioRunning read the live collection; they raise no change
        /// notification of their own, so callers raise HasScenarios after changing the list.
        /// </summary>
        public bool HasScenarios => Scenarios?.Any() ?? false;

        public bool AnyScenarioRunning => Scenarios?.Any(s => s.IsSimulating) ?? false;

        public ScenarioViewModel SelectedScenario
        {
            get => _selectedScenario;
            set => SetProperty(ref _selectedScenario, value);
        }

        // command implementation
        public DelegateCommand CreateNewScenarioCommand { get; private set; }
        /// <summary>
        /// Adds a scenario covering every item of the selected exercise under a unique label based
        /// on "My Scenario".
        /// </summary>
        private void NewScenarioExecute()
        {
            UIServices.SetBusyState();
            // The label manager is seeded with existing labels so Uniqueify returns a label none
            // of the current scenarios use.
            var uniqueLabelManager = new UniqueLabelManager(Scenarios?.Select(s => s.Label));
            IMaxDiffSimulationScenario scenario = SelectedExercise?.CreateScenario(uniqueLabelManager.Uniqueify("My Scenario"));
            // Includes every item index. Example: an exercise with 5 item labels gets
            // IncludedItems [0, 1, 2, 3, 4].
            scenario.IncludedItems = Enumerable.Range(0, SelectedExercise.ItemLabels.Count).ToArray();
            ScenarioViewModel vm = new ScenarioViewModel(
                    scenario, 
                    SelectedExercise, 
                    _project.DemographicProvider,
                    _project.ResultsProvider,
                    _configuration,
                    _telemetry);
            Scenarios.Add(vm);
            // The new scenario becomes selected only when it is the first one; otherwise the
            // current selection is kept.
            if (Scenarios.Count == 1)
            {
                SelectedScenario = vm;
            }
            RaisePropertyChanged(nameof(Scenarios));
            RaisePropertyChanged(nameof(SelectedScenario));
            RaisePropertyChanged(nameof(HasScenarios));
        }

        public DelegateCommand<Window> ImportScenarioCommand { get; }

        [ExcludeFromCodeCoverage]
        private void ImportScenarioExecute(Window window)
        {
            OpenFileDialog dlg = new OpenFileDialog
            {
                Title = "Select Starting Product Definitions File",
                DefaultExt = ".csv",
                Filter = "Comma-separated values (*.csv)|*.csv"
            };

            if (dlg.ShowDialog(window) == true)
            {
                UIServices.SetBusyState();
                var uniqueLabelManager = new UniqueLabelManager(Scenarios?.Select(s => s.Label));
                IMaxDiffSimulationScenario scenario = SelectedExercise?.CreateScenario(uniqueLabelManager.Uniqueify("My Scenario"));
                // ScenarioFileReader resolves the file's contents against the selected exercise
                // and returns the item indexes to include.
                scenario.IncludedItems = ScenarioFileReader.ReadFromFile(dlg.FileName, SelectedExercise, 
                    _configuration.Culture).ToArray();
                ScenarioViewModel vm = new ScenarioViewModel(
                    scenario, 
                    SelectedExercise, 
                    _project.DemographicProvider,
                    _project.ResultsProvider,
                    _configuration,
                    _telemetry);
                Scenarios.Add(vm);
                if (Scenarios.Count == 1)
                {
                    SelectedScenario = vm;
                }
                RaisePropertyChanged(nameof(Scenarios));
                RaisePropertyChanged(nameof(SelectedScenario));
                RaisePropertyChanged(nameof(HasScenarios));
            }
        }

        public DelegateCommand DuplicateScenarioCommand { get; }
        /// <summary>
        /// Copies the selected scenario into a new one with a unique label derived from the source
        /// label, then selects the copy; does nothing without a selection.
        /// </summary>
        private void DuplicateScenarioExecute()
        {
            if (SelectedScenario == null)
            {
                return;
            }
            UIServices.SetBusyState();
            string proposedScenarioLabel = new UniqueLabelManager(Scenarios?.Select(s => s.Label)).Uniqueify(SelectedScenario.Label);
            IMaxDiffSimulationScenario scenario = SelectedExercise?.CreateScenario(proposedScenarioLabel);
            // Copies the source view model's state into the new scenario before the view model is
            // built, so the copy starts with the same settings.
            SelectedScenario.SaveToScenario(scenario);
            // Label is assigned after the copy so the uniquified label is the one that stands,
            // whatever the copy wrote.
            scenario.Label = proposedScenarioLabel;
            ScenarioViewModel newScenarioViewModel = new ScenarioViewModel(
                    scenario, 
                    SelectedExercise, 
                    _project.DemographicProvider,
                    _project.ResultsProvider,
                    _configuration,
                    _telemetry);
            Scenarios.Add(newScenarioViewModel);
            SelectedScenario = newScenarioViewModel;
            RaisePropertyChanged(nameof(Scenarios));
            RaisePropertyChanged(nameof(SelectedScenario));
            RaisePropertyChanged(nameof(HasScenarios));
        }

        public DelegateCommand RenameScenarioCommand { get; }
        /// <summary>
        /// Switches the selected scenario into inline label editing; the edited text is checked by
        /// ValidateText. The command's predicate keeps SelectedScenario non-null here.
        /// </summary>
        private void RenameScenarioExecute()
        {
            SelectedScenario.IsEditingLabel = true;
        }

        public DelegateCommand<XamDockManagerSelectedTabInfo> DeleteScenarioCommand { get; }
        [ExcludeFromCodeCoverage]
        private void DeleteScenarioExecute(XamDockManagerSelectedTabInfo info)
        {
            // find the pane that has the scenario we would like to delete and close it
            foreach (ContentPane pane in info.DockManager.GetPanes(PaneNavigationOrder.VisibleOrder))
            {
                if (pane.DataContext is ScenarioViewModel vm && vm.ID == info.ID)
                {
                    pane.Activate();
                    break;
                }
            }
            // Closes whichever document is active; if no pane matched the ID, the previously
            // active one is closed.
            DockManagerCommands.CloseActiveDocument.Execute(null, info.DockManager);

            // The project removal is skipped when the scenario is already gone from the exercise,
            // as happens when a removal from Scenarios has gone through the handler set up in
            // LoadScenarios.
            if (SelectedExercise.Scenarios.Any(x => x.ID == info.ID))
            {
                DeleteScenarioFromProject(info.ID);
            }

            // With no scenarios left the selection is cleared so scenario-dependent commands
            // disable.
            if (!Scenarios.Any())
            {
                SelectedScenario = null;
            }
            RaisePropertyChanged(nameof(Scenarios));
            RaisePropertyChanged(nameof(SelectedScenario));
            RaisePropertyChanged(nameof(HasScenarios));
        }

        [ExcludeFromCodeCoverage]
        private void DeleteScenarioFromProject(string scenarioID)
        {
            SelectedExercise.Scenarios.Remove(x => x.ID == scenarioID);
        }

        public DelegateCommand<SimulationRunInfo> SimulateAllCommand { get; }
        [ExcludeFromCodeCoverage]
        private void SimulateAllExecute(SimulationRunInfo runInfo)
        {
            foreach (ScenarioViewModel scenario in Scenarios)
            {
                if (scenario.SimulateCommand.CanExecute(runInfo))
                {
                    scenario.SimulateCommand.Execute(runInfo);
                }
            }
        }

        public DelegateCommand<SimulationRunInfo> SimulateSomeCommand { get; }
        [ExcludeFromCodeCoverage]
        private void SimulateSomeExecute(SimulationRunInfo runInfo)
        {
            List<(string label, bool isAvailable, bool isSelected)> scenarios = new List<(string label, bool isAvailable, bool isSelected)>();
            foreach (ScenarioViewModel scenario in Scenarios)
            {
                // A scenario that cannot simulate is shown unavailable and unchecked; available
                // ones start checked.
                bool isAvailable = scenario.SimulateCommand.CanExecute(runInfo);
                scenarios.Add((scenario.Label, isAvailable, isAvailable));
            }
            SelectScenariosWindowViewModel selectScenariosWindowVM = new SelectScenariosWindowViewModel(scenarios);
            SelectScenariosWindow selectScenariosWindow = new SelectScenariosWindow()
            {
                Owner = runInfo.ParentWindow,
                DataContext = selectScenariosWindowVM
            };
            // Nothing runs if the dialog is cancelled.
            if (selectScenariosWindow.ShowDialog() == true)
            {
                foreach (ScenarioViewModel scenarioVM in Scenarios)
                {
                    // Dialog entries are matched back to scenarios by label, which relies on
                    // scenario labels being unique.
                    if (selectScenariosWindowVM.SelectedScenarios.First(x => x.Label == scenarioVM.Label).IsChecked)
                    {
                        // CanExecute is checked again because a scenario's state may have changed
                        // while the dialog was open.
                        if (scenarioVM.SimulateCommand.CanExecute(runInfo))
                        {
                            scenarioVM.SimulateCommand.Execute(runInfo);
                        }
                    }
                }
            }
        }

        public DelegateCommand<Window> ShowItemInfoCommand { get; }
        [ExcludeFromCodeCoverage]
        private void ShowItemInfoExecute(Window window)
        {
            // Opens a modal window listing the selected exercise's items.
            ItemInfoWindowViewModel iiwVM = new ItemInfoWindowViewModel(SelectedExercise);

            ItemInfoWindow iiw = new ItemInfoWindow()
            {
                Owner = window,
                DataContext = iiwVM
            };
            iiw.ShowDialog();
        }

        public DelegateCommand<Window> ShowProhibitionInfoCommand { get; }
        [ExcludeFromCodeCoverage]
        private void ShowProhibitionInfoExecute(Window window)
        {
            // Opens a modal window showing the selected exercise's prohibitions.
            ProhibitionsWindowViewModel pwvm = new ProhibitionsWindowViewModel(SelectedExercise);
            ProhibitionsWindow piw = new ProhibitionsWindow()
            {
                Owner = window,
                DataContext = pwvm
            };
            piw.ShowDialog();
        }

        public DelegateCommand<Window> UtilityReportCommand { get; }

        [ExcludeFromCodeCoverage]
        private void UtilityReportExecute(Window window)
        {
            new MaxDiffUtilityReportWindow()
            {
                Owner = window,
                DataContext = new MaxDiffUtilityReportWindowViewModel(SelectedExercise.ItemLabels,
                SelectedExercise.ItemsPerTask, SelectedExercise.UtilityManager[SelectedUtilityRunLabel],
                SelectedUtilityRunLabel, _project.DemographicProvider, _configuration.Culture, 
                SelectedExercise.AdditionalSettings),
            }.ShowDialog();
        }

        public DelegateCommand<Window> ExcelReportCommand { get; }

        [ExcludeFromCodeCoverage]
        private void ExcelReportExecute(Window window)
        {
            // Builds the combined workbook: each worksheet of each checked scenario is copied into
            // a new sheet named after the scenario and the source sheet.
            Infragistics.Documents.Excel.Workbook GenerateExcelReport(IEnumerable<SelectionItem> selectedScenarios)
            {
                var workbook = new Infragistics.Documents.Excel.Workbook
                {
                    Culture = _configuration.Culture
                };
                // Tracks every sheet name already used in the new workbook so no two sheets
                // collide.
                var uniqueLabelManager = new UniqueLabelManager();

                foreach (SelectionItem selectionItem in selectedScenarios.Where(x => x.IsChecked))
                {
                    // Checked entries are matched back to scenarios by label.
                    ScenarioViewModel scenario = Scenarios.First(x => x.Label == selectionItem.Label);
                    foreach (Infragistics.Documents.Excel.Worksheet worksheet in scenario.ResultsWorkbook.Worksheets)
                    {
                        // scenario label + "|" + worksheet label can't exceed 31 chars
                        string proposedWorksheetLabel = scenario.Label + " | " + worksheet.Name;
                        // The second argument to Uniqueify is passed as false here and in the
                        // trimming loop alike.
                        string uniqueLabel = uniqueLabelManager.Uniqueify(proposedWorksheetLabel, false);
                        // Trims the proposed name one character at a time until the unique form is
                        // at most 30 characters, under Excel's 31-character sheet name limit.
                        // Example: "Very long scenario name | Summary" has 33 characters, so three
                        // characters are trimmed from its end.
                        while (uniqueLabel.Length > 30)
                        {
                            proposedWorksheetLabel = proposedWorksheetLabel.Substring(0, proposedWorksheetLabel.Length - 1);
                            uniqueLabel = uniqueLabelManager.Uniqueify(proposedWorksheetLabel, false);
                        }
                        // Registers the final name so later sheets with the same base name get a
                        // different one.
                        uniqueLabelManager.Add(uniqueLabel);
                        Infragistics.Documents.Excel.Worksheet targetWorksheet = workbook.Worksheets.Add(uniqueLabel);
                        // Copies cell values and formats cell by cell at the same row and column
                        // indexes, then each row's height.
                        foreach (var row in worksheet.Rows)
                        {
                            foreach (var cell in row.Cells)
                            {
                                targetWorksheet.Rows[cell.RowIndex].Cells[cell.ColumnIndex].Value = cell.Value;
                                targetWorksheet.Rows[cell.RowIndex].Cells[cell.ColumnIndex].CellFormat.SetFormatting(cell.CellFormat);
                            }
                            targetWorksheet.Rows[row.Index].Height = row.Height;
                        }

                        // Column widths and merged regions are copied separately because they are
                        // not part of the cell copy above.
                        foreach (var column in worksheet.Columns)
                        {
                            targetWorksheet.Columns[column.Index].Width = column.Width;
                        }

                        foreach (var mergedRegion in worksheet.MergedCellsRegions)
                        {
                            targetWorksheet.MergedCellsRegions.Add(mergedRegion.FirstRow, mergedRegion.FirstColumn, mergedRegion.LastRow, mergedRegion.LastColumn);
                        }
                    }
                }
                return workbook;
            }

            UIServices.SetBusyState();
            try
            {
                // One entry per scenario label: whether it has results, whether it is dirty, and
                // whether to update its report, which starts equal to having results.
                Dictionary<string, (bool hasReport, bool isDirty, bool updateReport)> scenarios = new Dictionary<string, (bool hasReport, bool isDirty, bool updateReport)>();
                foreach (ScenarioViewModel scenario in Scenarios)
                {
                    scenarios[scenario.Label] = (scenario.HasResults, scenario.IsDirty, scenario.HasResults);
                }
                ExcelReportSettingsWindowViewModel settingsVM = new ExcelReportSettingsWindowViewModel(scenarios);
                ExcelReportSettingsWindow settingsWindow = new ExcelReportSettingsWindow()
                {
                    Owner = window,
                    DataContext = settingsVM
                };

                if (settingsWindow.ShowDialog() == true)
                {
                    // The workbook is built before the save dialog opens, so cancelling the save
                    // discards the finished workbook.
                    Infragistics.Documents.Excel.Workbook workbook = GenerateExcelReport(settingsVM.SelectedScenarios);
                    SaveFileDialog saveDlg = new SaveFileDialog
                    {
                        Title = "Save Excel Report",
                        DefaultExt = ".xlsx",
                        Filter = "Excel 2007 Workbook (*.xlsx)|*.xlsx",
                        FileName = "Simulation Report.xlsx"
                    };

                    if (saveDlg.ShowDialog() == true)
                    {
                        string fullPath = saveDlg.FileName;
                        // The format is set to Excel 2007 to match the .xlsx extension the save
                        // dialog requests.
                        workbook.SetCurrentFormat(Infragistics.Documents.Excel.WorkbookFormat.Excel2007);
                        workbook.Save(fullPath);
                        if (MessageBox.Show("The file saved successfully.  Would you like to open it?",
                            "Export successful", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            // Hands the saved path to Process.Start to open it.
                            Process.Start(fullPath);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("An error occurred during the export: " + e.Message,
                    "Export failed", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public DelegateCommand<Window> PowerPointReportCommand { get; }

        [ExcludeFromCodeCoverage]
        private void PowerPointReportExecute(Window window)
        {
            UIServices.SetBusyState();
            try
            {
                Dictionary<string, (bool hasReport, bool isDirty, bool updateReport)> scenarios = new Dictionary<string, (bool hasReport, bool isDirty, bool updateReport)>();
                foreach (ScenarioViewModel scenario in Scenarios)
                {
                    scenarios[scenario.Label] = (scenario.HasResults, scenario.IsDirty, scenario.HasResults);
                }
                // The settings dialog also receives the demographic provider, from which its
                // segment and weight options are offered.
                PowerPointReportSettingsWindowViewModel pptReportVM = new PowerPointReportSettingsWindowViewModel(_project.DemographicProvider, scenarios);
                PowerPointReportSettingsWindow pptReportSettingsWindow = new PowerPointReportSettingsWindow
                {
                    Owner = window,
                    DataContext = pptReportVM
                };

                if (pptReportSettingsWindow.ShowDialog() == true)
                {
                    SaveFileDialog pptSaveDlg = new SaveFileDialog
                    {
                        Title = "Save PowerPoint Report",
                        DefaultExt = ".pptx",
                        Filter = "PowerPoint Presentation (*.pptx)|*.pptx",
                        FileName = "Simulation Report.pptx"
                    };

                    if (pptSaveDlg.ShowDialog() == true)
                    {
                        PowerPointReportGenerator generator = new PowerPointReportGenerator();
                        generator.GenerateReport(pptSaveDlg.FileName, SelectedExercise, _project.DemographicProvider,
                            pptReportVM.SegmentOptions, pptReportVM.WeightOptions, SelectedUtilityRunLabel,
                            pptReportVM.SelectedScenarios.Where(x => x.IsChecked).Join(Scenarios, x => x.Label, y => y.Label, (x, y) => y),
                            pptReportVM.ToSettings(), _configuration.Culture);

                        if (MessageBox.Show("The file saved successfully.  Would you like to open it?",
                            "Export successful", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            Process.Start(pptSaveDlg.FileName);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("An error occurred during the export: " + e.Message,
                    "Export failed", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Changing precision stores it as a string under "Precision" in the selected exercise's
        /// settings and pushes it to every scenario's report; setting the same value does nothing.
        /// </summary>
        public int Precision
        {
            get => _precision;
            set
            {
                if (SetProperty(ref _precision, value))
                {
                    SelectedExercise.AdditionalSettings[nameof(Precision)] = _precision.ToString();
                    foreach (ScenarioViewModel scenario in Scenarios)
                    {
                        scenario.UpdateReportPrecision(_precision);
                    }
                }
            }
        }

        /// <summary>
        /// Changing the confidence interval stores its enum name in the exercise's settings, which
        /// the constructor and the exercise switch parse back, and pushes it to every scenario;
        /// setting the same value does nothing.
        /// </summary>
        public ConfidenceIntervalPercentage ConfidenceInterval
        {
            get => _confidenceInterval;
            set
            {
                if (SetProperty(ref _confidenceInterval, value))
                {
                    SelectedExercise.AdditionalSettings[nameof(ConfidenceInterval)] = _confidenceInterval.ToString();
                    foreach (ScenarioViewModel scenario in Scenarios)
                    {
                        scenario.UpdateConfidenceInterval(_confidenceInterval);
                    }
                }
            }
        }
    }
}
