/*
 * Holds the editable settings of one MaxDiff simulation scenario for a WPF view, validates them,
 * runs the matching simulator and keeps its report workbook and charts. The constructor copies the
 * scenario into text and checkbox properties, restores any saved workbook and result for the
 * scenario ID, and then clears IsDirty. Each setting setter marks the view model dirty, sets
 * _relevantSettingChanged and revalidates into _errors, which gates SimulateCommand through
 * HasErrors. A run first writes the settings back with SaveToScenario, because the simulators read
 * the scenario object and not this view model. It then builds segmentation and weighting
 * providers, dispatches to the TURF, Shapley or plain simulator, and builds the report and graphs.
 * On success it stores both through the results provider.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Infragistics.Documents.Excel;
using Microsoft.Win32;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Analysis.Mathematics;
using BRASATEC.Analysis.Segmentation;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;
using BRASATEC.Analysis.Simulation.MaxDiff.Core.Shapley;
using BRASATEC.Analysis.Simulation.MaxDiff.Core.Simulator;
using BRASATEC.Analysis.Simulation.MaxDiff.Core.Turf;
using BRASATEC.Analysis.Weighting;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Application.Telemetry;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Data.Segmentation;
using BRASATEC.Desktop.Wpf.InfragisticsExtensions;
using BRASATEC.Desktop.Wpf.NotificationBanners;
using BRASATEC.Desktop.Wpf.ReportGrid.Infragistics;
using BRASATEC.Desktop.Wpf.Simulation.Core;
using BRASATEC.Desktop.Wpf.Simulation.MaxDiff.Extensions;
using BRASATEC.Desktop.Wpf.Progress;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Demographics.Abstractions;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.SpecializedCollections;
using BRASATEC.Shared.FeatureFlags;
using BRASATEC.Shared.Serialization.Binary;
using System.Windows.Controls;

namespace BRASATEC.Desktop.Wpf.Simulation.MaxDiff {

  /// <summary>
  /// View model for a MaxDiff simulation scenario.
  /// </summary>
  public class ScenarioViewModel : BindableBase, INotifyDataErrorInfo
  {
    #region Constants
    /// <summary>
    /// Inclusive upper bound checked when TurfPortfolioCount is validated, and shown in that error
    /// message.
    /// </summary>
    private const int MaxTurfPortfolios = 10000; // maximum number of TURF portfolios
    /// <summary>
    /// Inclusive upper bound for FullShapleyLimit validation. GenerateSimulationGraphs also reuses
    /// it as the portfolio count above which TURF charts turn on zooming.
    /// </summary>
    private const int MaxFullShapleyLimit = 12;  // maximum full Shapley limit
    /// <summary>
    /// These two strings appear in SimulationMethods and are compared exactly by ToSimulationMethod
    /// and ToViewModelOptions, so all three places must use the same text.
    /// </summary>
    internal const string TurfSimulationMethod = "TURF"; // simulation method for TURF
    internal const string ShapleySimulationMethod = "Shapley Contribution"; // simulation method for Shapley
    #endregion

    #region Private Variables
    private readonly IMaxDiffSimulationScenario _scenario;
    /// <summary>
    /// Validation messages keyed by property name. ValidateProperty clears a key before it
    /// rechecks, so each key holds only the latest messages. Any entry makes HasErrors true and
    /// disables SimulateCommand.
    /// </summary>
    private readonly Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();
    /// <summary>
    /// Cleared per property by ValidateProperty together with _errors. FirstErrorOrWarning falls
    /// back to these only when no error message exists.
    /// </summary>
    private readonly Dictionary<string, List<string>> _warnings = new Dictionary<string, List<string>>();
    private readonly IMaxDiffSimulationExerciseInfo _exerciseInfo;
    private readonly IDemographicProvider _demographicProvider;
    private readonly ISerializeBinaryInfo _resultsProvider;
    private readonly IMaxDiffSimulatorConfiguration _configuration;
    private readonly ITelemetry _telemetry;
    /// <summary>
    /// Index i of this array is item i everywhere in this class: checkbox indexes, IncludedItems
    /// lists and the upper bound on portfolio size all derive from it.
    /// </summary>
    private readonly string[] _itemLabels;
    /// <summary>
    /// Working copy edited through the prohibitions dialog. It is replaced with a new list, not
    /// changed in place, and SaveToScenario hands this list instance to the scenario.
    /// </summary>
    private List<MaxDiffTurfProhibition> _turfProhibitions;
    /// <summary>
    /// Set by every change that affects results. SimulateCanExecute reads and clears it, and starts
    /// an automatic run when AutoSimulate is on.
    /// </summary>
    private bool _relevantSettingChanged;
    private bool _hasUIProblem;
    private ProgressViewModel _progressViewModel;
    private string _label;
    private bool _isEditingLabel;
    /// <summary>
    /// Reach option indexes 0–3, as mapped in ToSimulationMethod. They hold -1 only until the
    /// constructor fills them from the scenario.
    /// </summary>
    private int _turfReachMethod = -1;
    private int _shapleyReachMethod = -1;
    private bool? _selectAllState;
    /// <summary>
    /// The combo-box text, as opposed to the enum below, which combines this text with the reach
    /// index of the chosen family.
    /// </summary>
    private string _selectedSimulationMethod;
    private MaxDiffSimulationMethod _internalSimulationMethod;
    /// <summary>
    /// Numeric settings are kept as the raw text the user typed, so that invalid input can stay
    /// visible and be flagged by ValidateProperty. Thresholds are percents (0–100) here but
    /// fractions in the scenario.
    /// </summary>
    private string _turfPortfolioSize;
    private string _turfPortfolioCount;
    private string _turfThreshold;
    private string _turfPostThresholdingValue;
    private string _fullShapleyLimit;
    private string _shapleyThreshold;
    private string _shapleyPostThresholdingValue;
    private bool _isSimulating;
    private bool _hasResults;
    private MaxDiffSimulationResult _simulationResult;
    private Workbook _resultsWorkbook;
    private bool _showGraphPanel = true;
    private ResultGraphsViewModel _resultGraphs;
    private bool _autoSimulate;
    #endregion

    #region Constructors
    /// <summary>
    /// Creates the commands and option lists that the other constructor relies on before any setter
    /// runs. SimulateCommand re-queries CanExecute when IsDirty or HasErrors raise a change, and
    /// the prohibitions command is enabled only while a TURF method is selected.
    /// </summary>
    private ScenarioViewModel() {
      ShowTurfProhibitionsCommand = new DelegateCommand<Window>(ShowTurfProhibitionsExecute, (w) => IsTurfMethod);
      // The command receives an action, so the returned task is not awaited here. SimulateExecute
      // catches its own exceptions, and ConfigureAwait(true) keeps its continuations on the
      // calling context.
      SimulateCommand = new DelegateCommand<SimulationRunInfo>(runInfo => SimulateExecute(runInfo).ConfigureAwait(true), SimulateCanExecute).ObservesProperty(() => IsDirty);
      SimulateCommand.ObservesProperty(() => this.HasErrors);
      CloseResultsCommand = new DelegateCommand(CloseResultsExecute);
      SaveExcelReportCommand = new DelegateCommand(SaveExcelReportExecute);
      // The order here is the order shown in the method list. The first two entries use the enum
      // descriptions so that they map back in ToSimulationMethod.
      SimulationMethods = new[] { MaxDiffSimulationMethod.ShareOfPreference.ToDescription(), MaxDiffSimulationMethod.FirstChoice.ToDescription(), TurfSimulationMethod, ShapleySimulationMethod };
      // Controls only the visibility of the full Shapley limit input. Validation of that value
      // still runs whenever a Shapley method is selected.
      FullShapleyLimitVisibility = FeatureFlags.IsEnabled("FullShapleyLimit") ? Visibility.Visible : Visibility.Collapsed;
    }

    /// <summary>
    /// Copies scenario settings into bindable properties and restores saved results. Chaining to
    /// this() matters because the setters call ValidateProperty, which raises
    /// SimulateCommand.RaiseCanExecuteChanged. The simulation method is set before the TURF and
    /// Shapley text, because validation reads the Is*Method flags. IsDirty is reset at the end
    /// because nearly every setter sets it.
    /// </summary>
    internal ScenarioViewModel(IMaxDiffSimulationScenario scenario, IMaxDiffSimulationExerciseInfo exerciseInfo, IDemographicProvider demographicProvider, ISerializeBinaryInfo resultsProvider, IMaxDiffSimulatorConfiguration configuration, ITelemetry telemetry) : this() {
      _scenario = scenario;
      _exerciseInfo = exerciseInfo;
      _demographicProvider = demographicProvider;
      _resultsProvider = resultsProvider;
      _configuration = configuration;
      _telemetry = telemetry;
      // Fixed once here, so that checkbox indexes stay aligned with item positions for the
      // lifetime of the view model.
      _itemLabels = _exerciseInfo.ItemLabels.AsArray();

      Label = scenario.Label;
      // One checkbox per item, checked when the scenario's IncludedItems contains its index. A
      // null list leaves every box unchecked. The callback revalidates the selection, recomputes
      // the select-all tri-state and marks the view model dirty.
      IncludedItems = new ObservableCollection<ActionCallbackCheckBoxOption>(_itemLabels.Select((x, i) => new ActionCallbackCheckBoxOption(x, scenario.IncludedItems?.Contains(i) ?? false, () => {
        _relevantSettingChanged = true;
        ValidateProperty("IncludedItems");
        UpdateSelectAllState();
        IsDirty = true;
      }, i, true)));
      // Stored in the exercise's additional settings under the key Label + ".AutoSimulate", with
      // false as the default. SaveToScenario writes it under the label current at save time, so
      // renaming a scenario moves it to a new key.
      _autoSimulate = exerciseInfo.AdditionalSettings.GetValueAsType(Label + ".AutoSimulate", false);

      // Assigned through the property so that, when the value changes, every TURF and Shapley
      // field is revalidated. The text fields are still null at that point, so a TURF or Shapley
      // method records parse errors that the setters below recheck once the text is filled in.
      InternalSelectedSimulationMethod = scenario.SimulationMethod;
      (string simulationMethod, int turfReachMethod, int shapleyReachMethod) = ToViewModelOptions(scenario.SimulationMethod);
      _selectedSimulationMethod = simulationMethod;
      _turfReachMethod = turfReachMethod;
      _shapleyReachMethod = shapleyReachMethod;

      SegmentationViewModel = CreateSegmentationViewModel();

      // Numbers become text in the current culture, and fractions are scaled to percents. For
      // example, a threshold of 0.25 becomes 0.25 * 100.0 = 25, shown as "25". SaveToScenario
      // reverses this with double.Parse and / 100.0.
      TurfPortfolioSize = scenario.TurfSettings.PortfolioSize.ToString();
      TurfPortfolioCount = scenario.TurfSettings.PortfolioCount.ToString();
      TurfThreshold = (scenario.TurfSettings.ThresholdValue * 100.0).ToString();
      TurfPostThresholdingValue = (scenario.TurfSettings.PostThresholdingValue * 100.0).ToString();
      // Same layout as IncludedItems. The callback revalidates only the rule that compares the
      // required-item count against the portfolio size.
      TurfRequiredItems = new ObservableCollection<ActionCallbackCheckBoxOption>(_itemLabels.Select((x, i) => new ActionCallbackCheckBoxOption(x, scenario.TurfSettings.RequiredItems?.Contains(i) ?? false, () => {
        _relevantSettingChanged = true;
        ValidateProperty("TurfRequiredItems");
        IsDirty = true;
      }, i, true)));
      // Copied into a new list, so dialog edits reach the scenario only through SaveToScenario. A
      // null list becomes empty.
      _turfProhibitions = scenario.TurfSettings.Prohibitions?.ToList() ?? new List<MaxDiffTurfProhibition>();

      FullShapleyLimit = scenario.ShapleySettings.FullShapleyLimit.ToString();
      ShapleyThreshold = (scenario.ShapleySettings.ThresholdValue * 100.0).ToString();
      ShapleyPostThresholdingValue = (scenario.ShapleySettings.PostThresholdingValue * 100.0).ToString();

      // confirm IncludedItems and TurfRequiredItems for missing items
      ValidateProperty("IncludedItems");
      // Sets the initial select-all tri-state from the restored checkboxes. Without this the field
      // would keep its null default.
      UpdateSelectAllState();
      ValidateProperty("TurfRequiredItems");

      // check for saved simulation results
      try {
        // Results live under the scenario ID as two entries: ID + ".xlsx" holds the report
        // workbook bytes and ID + ".bin" holds the serialized MaxDiffSimulationResult. A null
        // provider skips both checks.
        if (_resultsProvider?.ContainsData(ID, ID + ".xlsx") ?? false) {
          using (MemoryStream stream = new MemoryStream(_resultsProvider.GetData(ID, ID + ".xlsx"))) {
            stream.Seek(0, SeekOrigin.Begin);
            ResultsWorkbook = Workbook.Load(stream);
            HasResults = true;
          }
        }
        if (_resultsProvider?.ContainsData(ID, ID + ".bin") ?? false) {
          // The deserialized result feeds only the graphs. SimulationResult is not assigned here.
          MaxDiffSimulationResult simResult = _resultsProvider.GetData(ID, ID + ".bin").Deserialize();
          GenerateSimulationGraphs(simResult);
          HasResults = true;
        }
      } catch {
        // Any failure while reading either entry drops everything loaded and deletes both stored
        // entries, so the same data is not read again on the next load. RemoveSavedResults sets
        // IsDirty, and the reset below clears it.
        SimulationResult = null;
        ResultsWorkbook = null;
        ResultGraphs = null;
        RemoveSavedResults();
        HasResults = false;
      }

      // now that we loaded the data, reset dirty flags to indicate saved state
      IsDirty = false;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Holds the ID of the maxdiff scenario.
    /// </summary>
    public string ID => _scenario.ID;

    /// <summary>
    /// Flag indicating whether the scenario has unsaved changes.
    /// </summary>
    internal bool IsDirty { get; private set; }
    #endregion

    #region Commands
    /// <summary>
    /// Updates the precision on numeric values in the results workbook.
    /// </summary>
    /// <param name="precision">The numeric precision.</param>
    internal void UpdateReportPrecision(int precision) {
      // Does nothing until a workbook exists. Numbers are reformatted in the configured culture.
      if (ResultsWorkbook != null) {
        ReportGridWorkbook.UpdateWorkbookPrecision(ResultsWorkbook, precision, _configuration.Culture);
      }
    }

    /// <summary>
    /// The interval value is not stored here. The call only flags a relevant change and re-queries
    /// SimulateCommand, whose CanExecute can then start an automatic run.
    /// </summary>
    internal void UpdateConfidenceInterval(ConfidenceIntervalPercentage confidenceInterval) {
      _relevantSettingChanged = true;
      SimulateCommand.RaiseCanExecuteChanged();
    }

    /// <summary>
    /// Removes the saved results.
    /// </summary>
    internal void RemoveSavedResults() {
      // Each entry is checked before it is removed, so either one may be absent.
      if (_resultsProvider.ContainsData(ID, ID + ".xlsx")) {
        _resultsProvider.RemoveData(ID, ID + ".xlsx");
      }
      if (_resultsProvider.ContainsData(ID, ID + ".bin")) {
        _resultsProvider.RemoveData(ID, ID + ".bin");
      }

      IsDirty = true; // mark back saved state as dirty
    }

    /// <summary>
    /// Saves the view model settings back to the provided simulation scenario.
    /// </summary>
    internal void SaveToScenario() {
      SaveToScenario(_scenario);
    }

    /// <summary>
    /// Saves the view model settings back to the provided simulation scenario.
    /// </summary>
    /// <param name="scenario">The simulation scenario.</param>
    internal void SaveToScenario(IMaxDiffSimulationScenario scenario) {
      // Writes every setting back to the scenario. All eight numeric text fields are parsed
      // whichever method is selected, so each must hold valid text. int.Parse and double.Parse
      // throw on text that does not parse, and ValidateProperty checks a method's fields only
      // while that method is selected.
      scenario.Label = Label;
      // Stores the checked indexes in item order. For example, checks on items 0 and 2 of three
      // give [0, 2].
      scenario.IncludedItems = IncludedItems.Where(x => x.IsChecked).Select(x => x.Index).ToList();

      scenario.SimulationMethod = InternalSelectedSimulationMethod;
      scenario.SegmentationAnalysisMethod = SegmentationViewModel.SegmentAnalysisMethod;
      // A fresh dictionary replaces the old one. It lists only variables with at least one checked
      // subcategory, each mapped to the names of its checked subcategories.
      scenario.SegmentationVariables = new Dictionary<string, IList<string>>();
      foreach (SegmentVariableViewModel segment in SegmentationViewModel.SegmentOptions) {
        if (segment.SubCategories.Any(v => v.IsChecked.GetValueOrDefault())) {
          scenario.SegmentationVariables.Add(segment.Name, segment.SubCategories.Where(v => v.IsChecked.GetValueOrDefault()).Select(v => v.Name).ToArray());
        }
      }
      // SingleOrDefault throws if more than one weight option is checked. When none is checked,
      // the text "None" is saved.
      CheckBoxOption weightOption = SegmentationViewModel.WeightOptions.SingleOrDefault(v => v.IsChecked);
      scenario.WeightingVariable = weightOption == null ? "None" : weightOption.Label;

      scenario.TurfSettings.PortfolioSize = int.Parse(TurfPortfolioSize);
      scenario.TurfSettings.PortfolioCount = int.Parse(TurfPortfolioCount);
      // Percent text back to a fraction, for example "25" becomes 0.25.
      scenario.TurfSettings.ThresholdValue = double.Parse(TurfThreshold) / 100.0;
      scenario.TurfSettings.PostThresholdingValue = double.Parse(TurfPostThresholdingValue) / 100.0;
      scenario.TurfSettings.RequiredItems = TurfRequiredItems.Where(x => x.IsChecked).Select(x => x.Index).ToList();
      scenario.TurfSettings.Prohibitions = _turfProhibitions;
      scenario.ShapleySettings.FullShapleyLimit = int.Parse(FullShapleyLimit);
      scenario.ShapleySettings.ThresholdValue = double.Parse(ShapleyThreshold) / 100.0;
      scenario.ShapleySettings.PostThresholdingValue = double.Parse(ShapleyPostThresholdingValue) / 100.0;
      // Written with invariant text, "True" or "False", under the current label.
      _exerciseInfo.AdditionalSettings[Label + ".AutoSimulate"] = AutoSimulate.ToString(CultureInfo.InvariantCulture);
    }
    #endregion

    #region Error Handling

    /// <summary>
    /// Gets a flag indicating if there are errors.
    /// </summary>
    public bool HasErrors => _errors.Any();


    /// <summary>
    /// Gets the error messages for the specified property name.
    /// </summary>
    /// <param name="propertyName">The property name.</param>
    /// <returns>The error messages.</returns>
    public IEnumerable GetErrors(string propertyName) {
      // A null or empty name returns every message across all properties. A name without errors
      // returns null.
      if (string.IsNullOrEmpty(propertyName)) {
        return _errors.Values.SelectMany(e => e);
      }
      return _errors.ContainsKey(propertyName) ? _errors[propertyName] : null;
    }

    /// <summary>
    /// Occurs when the validation errors have changed for a property or for the entire entity.
    /// </summary>
    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

    /// <summary>
    /// Gets the first error or warning message, if any.
    /// </summary>
    public string FirstErrorOrWarning => _errors.Values.SelectMany(e => e).FirstOrDefault() ?? _warnings.Values.SelectMany(w => w).FirstOrDefault() ?? null;

    /// <summary>
    /// Holds a collection of all errors to display as a tool tip.
    /// </summary>
    public IEnumerable<string> AllErrors => _errors.Values.SelectMany(e => e).Distinct();

    /// <summary>
    /// Holds a collection of all warnings to display as a tool tip.
    /// </summary>
    public IEnumerable<string> AllWarnings => _warnings.Values.SelectMany(w => w).Distinct();

    public bool HasUIProblem {
      get => _hasUIProblem;
      set => SetProperty(ref _hasUIProblem, value);
    }

    /// <summary>
    /// Recomputes one property's messages from scratch: it clears them, reapplies that name's rule,
    /// then raises ErrorsChanged and refreshes HasErrors, the summaries and SimulateCommand.
    /// Method-specific fields are checked only while their method is selected, so a method switch
    /// must revalidate them, as InternalSelectedSimulationMethod does. An unknown name only clears
    /// and notifies.
    /// </summary>
    private void ValidateProperty(string propertyName) {
      _errors.Remove(propertyName);
      _warnings.Remove(propertyName);

      switch (propertyName) {

        case "IncludedItems":
          if (IncludedItems.Count(x => x.IsChecked) < 1)
            AddError(propertyName, "At least one item must be included.");
          break;
        case "TurfPortfolioSize":
          // Valid sizes run from 1 to the item count minus 1. With 8 items, "7" passes and "8"
          // fails. Empty or non-integer text also fails.
          if (IsTurfMethod && (!int.TryParse(TurfPortfolioSize, out int size_output) || (size_output < 1 || size_output >= _itemLabels.Length)))
            AddError(propertyName, $"Portfolio size must be an integer between 1 and {_itemLabels.Length - 1}.");
          break;
        case "TurfPortfolioCount":
          // Any integer from 1 to 10000 inclusive passes.
          if (IsTurfMethod && (!int.TryParse(TurfPortfolioCount, out int count_output) || (count_output < 1 || count_output > MaxTurfPortfolios)))
            AddError(propertyName, $"Portfolio count must be an integer between 1 and {MaxTurfPortfolios}.");
          break;
        case "TurfThreshold":
          // Percent bounds are inclusive, so "0" and "100" pass and "100.5" fails. Parsing follows
          // the current culture's decimal separator.
          if (IsTurfThresholdMethod && (!double.TryParse(TurfThreshold, out double thresh_output) || (thresh_output < 0 || thresh_output > 100)))
            AddError(propertyName, "Threshold must be a number between 0 and 100.");
          break;
        case "TurfPostThresholdingValue":
          if (IsTurfPostThresholdingMethod && (!double.TryParse(TurfPostThresholdingValue, out double postThresh_output) || (postThresh_output < 0 || postThresh_output > 100)))
            AddError(propertyName, "Post-thresholding value must be a number between 0 and 100.");
          break;
        case "TurfRequiredItems":
          // Checked only when the size text parses, so a bad size shows just the size error. The
          // required count must be strictly below the size: size 3 fails with 3 required items and
          // passes with 2.
          if (IsTurfMethod && TurfRequiredItems != null && int.TryParse(TurfPortfolioSize, out int portfolioSize))
            if (TurfRequiredItems.Count(x => x.IsChecked) >= portfolioSize)
              AddError(propertyName, $"The number of required items in the portfolio ({TurfRequiredItems.Count(x => x.IsChecked)}) must be less than the portfolio size ({portfolioSize}). Check the TURF settings.");
          break;
        case "FullShapleyLimit":
          // Zero is accepted, and so is anything up to MaxFullShapleyLimit.
          if (IsShapleyMethod && (!int.TryParse(FullShapleyLimit, out int limit) || (limit < 0 || limit > MaxFullShapleyLimit)))
            AddError(propertyName, $"Full Shapley limit must be an integer between 0 and {MaxFullShapleyLimit}.");
          break;
        case "ShapleyThreshold":
          if (IsShapleyThresholdMethod && (!double.TryParse(ShapleyThreshold, out double shThresh_output) || (shThresh_output < 0 || shThresh_output > 100)))
            AddError(propertyName, "Threshold must be a number between 0 and 100.");
          break;
        case "ShapleyPostThresholdingValue":
          if (IsShapleyPostThresholdingMethod && (!double.TryParse(ShapleyPostThresholdingValue, out double shPostThresh_output) || (shPostThresh_output < 0 || shPostThresh_output > 100)))
            AddError(propertyName, "Post-thresholding value must be a number between 0 and 100.");
          break;
        default:
          break;
      }


      // Raised even when no error was added, so a cleared error also reaches the binding. AddError
      // may already have raised it once for the same name.
      ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
      RaisePropertyChanged("HasErrors");
      RaisePropertyChanged("FirstErrorOrWarning");
      RaisePropertyChanged("AllErrors");
      RaisePropertyChanged("AllWarnings");
      // Lets SimulateCommand re-query CanExecute, which is also where an automatic run can start.
      SimulateCommand.RaiseCanExecuteChanged();

      // Appends to the property's list and creates the list on first use, so several messages per
      // property are possible.
      void AddError(string key, string errorMessage) {
        if (!_errors.ContainsKey(key)) {
          _errors[key] = new List<string>();
        }
        _errors[key].Add(errorMessage);
        ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(key));
      }
    }


    #endregion



    #region View Data

    /// <summary>
    /// A label change marks the view model dirty but does not set _relevantSettingChanged, so it
    /// never triggers an automatic run.
    /// </summary>
    public string Label {
      get => _label;
      set {
        if (SetProperty(ref _label, value)) {
          IsDirty = true;
        }
      }
    }

    public bool IsEditingLabel {
      get => _isEditingLabel;
      set => SetProperty(ref _isEditingLabel, value);
    }

    public ObservableCollection<ActionCallbackCheckBoxOption> IncludedItems { get; }

    #region Selection

    /// <summary>
    /// Setting true or false pushes that value onto every item checkbox. A null value, meaning
    /// mixed, changes nothing. Each item's callback calls UpdateSelectAllState to keep this value
    /// in step.
    /// </summary>
    public bool? SelectAllState {
      get => _selectAllState;
      set {
        if (SetProperty(ref _selectAllState, value) && value.HasValue) {
          foreach (ActionCallbackCheckBoxOption checkBoxOption in IncludedItems) {
            checkBoxOption.IsChecked = value.Value;
          }
        }
      }
    }

    /// <summary>
    /// Writes the field directly, not through the setter, so recomputing the tri-state never pushes
    /// values back onto the items. With 2 of 5 checked the state is null. An empty list counts as
    /// all checked, because All returns true on no elements.
    /// </summary>
    private void UpdateSelectAllState() {
      if (IncludedItems.All(x => x.IsChecked)) {
        _selectAllState = true;
      } else if (IncludedItems.All(x => !x.IsChecked)) {
        _selectAllState = false;
      } else {
        _selectAllState = null;
      }
      RaisePropertyChanged("SelectAllState");
    }

    #endregion

    /// <summary>
    /// A new instance is created for each run, and SimulateExecute disposes it when the run ends.
    /// </summary>
    public ProgressViewModel ProgressVM {
      get => _progressViewModel;
      private set => SetProperty(ref _progressViewModel, value);
    }

    /// <summary>
    /// Built once in the constructor from the scenario's saved segmentation and weighting
    /// variables.
    /// </summary>
    public SegmentMenuToolViewModel SegmentationViewModel { get; }

    #region Simulation Method

    public IEnumerable<string> SimulationMethods { get; }

    /// <summary>
    /// Rebuilds the enum from this text plus the current reach indexes. ToSimulationMethod throws
    /// ArgumentException for text not in SimulationMethods, or for a reach index outside 0–3 in the
    /// chosen family.
    /// </summary>
    public string SelectedSimulationMethod {
      get => _selectedSimulationMethod;
      set {
        if (SetProperty(ref _selectedSimulationMethod, value)) {
          InternalSelectedSimulationMethod = ToSimulationMethod(_selectedSimulationMethod, _turfReachMethod, _shapleyReachMethod);
        }
      }
    }

    /// <summary>
    /// The enum decides which fields apply, and SaveToScenario stores it. On change it revalidates
    /// all TURF and Shapley fields, because their rules depend on the method. It also refreshes the
    /// Is*Method flags the view binds to, and re-queries the prohibitions command.
    /// </summary>
    private MaxDiffSimulationMethod InternalSelectedSimulationMethod {
      get => _internalSimulationMethod;
      set {
        if (SetProperty(ref _internalSimulationMethod, value)) {
          ValidateProperty(nameof(TurfPortfolioSize));
          ValidateProperty(nameof(TurfPortfolioCount));
          ValidateProperty(nameof(TurfThreshold));
          ValidateProperty(nameof(TurfPostThresholdingValue));
          ValidateProperty(nameof(TurfRequiredItems));
          ValidateProperty(nameof(FullShapleyLimit));
          ValidateProperty(nameof(ShapleyThreshold));
          ValidateProperty(nameof(ShapleyPostThresholdingValue));
          RaisePropertyChanged(nameof(IsTurfMethod));
          RaisePropertyChanged(nameof(IsTurfThresholdMethod));
          RaisePropertyChanged(nameof(IsTurfPostThresholdingMethod));
          RaisePropertyChanged(nameof(IsShapleyMethod));
          RaisePropertyChanged(nameof(IsShapleyThresholdMethod));
          RaisePropertyChanged(nameof(IsShapleyPostThresholdingMethod));
          _relevantSettingChanged = true;
          ShowTurfProhibitionsCommand.RaiseCanExecuteChanged();
          IsDirty = true;
        }
      }
    }

    /// <summary>
    /// True for all four TURF variants. The threshold and post-threshold flags below each match one
    /// exact variant.
    /// </summary>
    public bool IsTurfMethod => InternalSelectedSimulationMethod.IsTurf();

    public bool IsTurfThresholdMethod => InternalSelectedSimulationMethod == MaxDiffSimulationMethod.TurfThreshold;

    public bool IsTurfPostThresholdingMethod => InternalSelectedSimulationMethod == MaxDiffSimulationMethod.TurfWeightedByProbabilityPostThreshold;

    public bool IsShapleyMethod => InternalSelectedSimulationMethod.IsShapley();

    public bool IsShapleyThresholdMethod => InternalSelectedSimulationMethod == MaxDiffSimulationMethod.ShapleyThreshold;

    public bool IsShapleyPostThresholdingMethod => InternalSelectedSimulationMethod == MaxDiffSimulationMethod.ShapleyWeightedByProbabilityPostThreshold;

    /// <summary>
    /// Indexes 0–3 select the probability-weighted, first-choice, threshold and post-threshold TURF
    /// variants. With a Shapley method selected, the rebuilt enum is unchanged, so SetProperty
    /// returns false and nothing else happens.
    /// </summary>
    public int TurfReachMethod {
      get => _turfReachMethod;
      set {
        if (SetProperty(ref _turfReachMethod, value)) {
          InternalSelectedSimulationMethod = ToSimulationMethod(_selectedSimulationMethod, _turfReachMethod, _shapleyReachMethod);
        }
      }
    }
    /// <summary>
    /// Also revalidates TurfRequiredItems, because that rule compares the required-item count
    /// against this size.
    /// </summary>
    public string TurfPortfolioSize {
      get => _turfPortfolioSize;
      set {
        if (SetProperty(ref _turfPortfolioSize, value)) {
          _relevantSettingChanged = true;
          ValidateProperty("TurfPortfolioSize");
          ValidateProperty("TurfRequiredItems");
          IsDirty = true;
        }
      }
    }
    public string TurfPortfolioCount {
      get => _turfPortfolioCount;
      set {
        if (SetProperty(ref _turfPortfolioCount, value)) {
          _relevantSettingChanged = true;
          ValidateProperty("TurfPortfolioCount");
          IsDirty = true;
        }
      }
    }
    public string TurfThreshold {
      get => _turfThreshold;
      set {
        if (SetProperty(ref _turfThreshold, value)) {
          ValidateProperty("TurfThreshold");
          _relevantSettingChanged = true;
          IsDirty = true;
        }
      }
    }

    public string TurfPostThresholdingValue {
      get => _turfPostThresholdingValue;
      set {
        if (SetProperty(ref _turfPostThresholdingValue, value)) {
          ValidateProperty("TurfPostThresholdingValue");
          _relevantSettingChanged = true;
          IsDirty = true;
        }
      }
    }

    public ObservableCollection<ActionCallbackCheckBoxOption> TurfRequiredItems { get; }

    #region Prohibitions

    public DelegateCommand<Window> ShowTurfProhibitionsCommand { get; }
    /// <summary>
    /// Opens a modal dialog owned by the given window and seeded with the current list. The list is
    /// replaced only on an OK result with a list that differs by SequenceEqual. Cancel or an equal
    /// list leaves the view model clean. No validation rule covers prohibitions, so none is rerun.
    /// </summary>
    private void ShowTurfProhibitionsExecute(Window window) {
      TurfProhibitionsWindowViewModel vm = new TurfProhibitionsWindowViewModel(_exerciseInfo, _turfProhibitions);
      TurfProhibitionsWindow tpWindow = new TurfProhibitionsWindow() {
        Owner = window,
        DataContext = vm
      };
      if (tpWindow.ShowDialog() == true) {
        List<MaxDiffTurfProhibition> newProhibitions = vm.GetProhibitions();
        if (!newProhibitions.SequenceEqual(_turfProhibitions)) {
          _relevantSettingChanged = true;
          _turfProhibitions = newProhibitions;
          IsDirty = true;
        }
      }
    }


    #endregion

    /// <summary>
    /// Indexes 0–3 select the probability-weighted, first-choice, threshold and post-threshold
    /// Shapley variants. The value has no effect while a TURF or non-reach method is selected.
    /// </summary>
    public int ShapleyReachMethod {
      get => _shapleyReachMethod;
      set {
        if (SetProperty(ref _shapleyReachMethod, value)) {
          InternalSelectedSimulationMethod = ToSimulationMethod(_selectedSimulationMethod, _turfReachMethod, _shapleyReachMethod);
        }
      }
    }
    public Visibility FullShapleyLimitVisibility { get; }
    public string FullShapleyLimit {
      get => _fullShapleyLimit;
      set {
        if (SetProperty(ref _fullShapleyLimit, value)) {
          _relevantSettingChanged = true;
          ValidateProperty("FullShapleyLimit");
          IsDirty = true;
        }
      }
    }
    public string ShapleyThreshold {
      get => _shapleyThreshold;
      set {
        if (SetProperty(ref _shapleyThreshold, value)) {
          ValidateProperty("ShapleyThreshold");
          _relevantSettingChanged = true;
          IsDirty = true;
        }
      }
    }
    public string ShapleyPostThresholdingValue {
      get => _shapleyPostThresholdingValue;
      set {
        if (SetProperty(ref _shapleyPostThresholdingValue, value)) {
          ValidateProperty("ShapleyPostThresholdingValue");
          _relevantSettingChanged = true;
          IsDirty = true;
        }
      }
    }
    #endregion

    #region Simulation
    public bool IsSimulating {
      get => _isSimulating;
      private set => SetProperty(ref _isSimulating, value);
    }

    /// <summary>
    /// Set true when saved or fresh results load, and false after a failed run or when results are
    /// closed.
    /// </summary>
    public bool HasResults {
      get => _hasResults;
      private set => SetProperty(ref _hasResults, value);
    }
    /// <summary>
    /// Derived from ResultGraphs, so the ResultGraphs setter raises the change for it.
    /// </summary>
    public bool AnyGraphsAvailable => ResultGraphs != null;

    public bool ShowGraphPanel {
      get => _showGraphPanel;
      set => SetProperty(ref _showGraphPanel, value);
    }

    public MaxDiffSimulationResult SimulationResult {
      get => _simulationResult;
      set => SetProperty(ref _simulationResult, value);
    }

    public Workbook ResultsWorkbook {
      get => _resultsWorkbook;
      private set => SetProperty(ref _resultsWorkbook, value);
    }

    /// <summary>
    /// Because the first notification goes out with null, bound charts are rebuilt even when the
    /// same instance is assigned again. When null is assigned, SetProperty sees no change, and only
    /// the first notification plus AnyGraphsAvailable are raised.
    /// </summary>
    public ResultGraphsViewModel ResultGraphs {
      get => _resultGraphs;
      set {
        // Set to null so we trigger removal in UI
        _resultGraphs = null;
        RaisePropertyChanged("ResultGraphs");
        SetProperty(ref _resultGraphs, value);
        RaisePropertyChanged("AnyGraphsAvailable");
      }
    }
    public double ResultGraphMinimumValue { get => double.NaN; }
    public double ResultGraphMaximumValue { get => double.NaN; }

    /// <summary>
    /// Turning it on re-queries SimulateCommand, so a pending relevant change can start a run at
    /// once. Turning it off only stores the value. SaveToScenario persists it per label.
    /// </summary>
    public bool AutoSimulate {
      get => _autoSimulate;
      set {
        if (SetProperty(ref _autoSimulate, value) && _autoSimulate) {
          SimulateCommand.RaiseCanExecuteChanged();
        }
      }
    }
    #endregion
    #endregion

    #region Commands

    public DelegateCommand<SimulationRunInfo> SimulateCommand { get; }

    /// <summary>
    /// Answers CanExecute and also acts as the auto-simulate trigger. Errors disable the command.
    /// When a relevant setting changed since the last query, the flag is cleared; if AutoSimulate
    /// is on and runInfo names a utility run, SimulateExecute starts without being awaited. The
    /// flag is cleared even when no run starts.
    /// </summary>
    [ExcludeFromCodeCoverage]
    private bool SimulateCanExecute(SimulationRunInfo runInfo) {
      if (HasErrors) {
        return false;
      }
      if (_relevantSettingChanged) {
        _relevantSettingChanged = false;
        if (AutoSimulate) {
          if (!string.IsNullOrEmpty(runInfo?.SelectedUtilityRun)) {
            SimulateExecute(runInfo);
          }
        }
      }
      return true;
    }

    /// <summary>
    /// Runs one simulation with a fresh progress view model that is disposed afterwards.
    /// Cancellation is swallowed and leaves the result properties as they stand. Any other
    /// exception clears all results. When runInfo supplies a UserInteraction, the message is shown
    /// with a label prefix unless it already contains the label, for example "In scenario 'A':
    /// ...". The finally block refreshes the summaries on every path.
    /// </summary>
    [ExcludeFromCodeCoverage]
    private async Task SimulateExecute(SimulationRunInfo runInfo) {
      IsSimulating = true;
      try {
        ProgressVM = new ProgressViewModel();
        // await using disposes this instance whether Simulate finishes or throws.
        await using (ProgressVM) {
          await Simulate(runInfo, ProgressVM.Progress, ProgressVM.CancellationToken);
        }
      } catch (OperationCanceledException) {
        // do nothing
      } catch (Exception ex) {
        SimulationResult = null;
        ResultsWorkbook = null;
        ResultGraphs = null;
        HasResults = false;
        if (runInfo.UserInteraction != null) {
          string message = ex.Message;
          if (!message.Contains(Label)) {
            message = "In scenario '" + Label + "': " + message;
          }
          runInfo.UserInteraction.Present(message, "Simulation Error", UserInteractionOption.OK, UserInteractionIcon.Error, runInfo.ParentWindow);
        }
      } finally {
        IsSimulating = false;
        RaisePropertyChanged("FirstErrorOrWarning");
        RaisePropertyChanged("AllErrors");
        RaisePropertyChanged("AllWarnings");
        RaisePropertyChanged("HasResults");
      }
    }

    public DelegateCommand SaveExcelReportCommand { get; }

    [ExcludeFromCodeCoverage]
    private void SaveExcelReportExecute() {
      try {
        SaveFileDialog saveFileDialog = new SaveFileDialog {
          Title = "Export To Excel",
          DefaultExt = ".xlsx",
          Filter = "Excel 2007 Workbook (*.xlsx)|*.xlsx",
          FileName = "Simulation Report.xlsx"
        };
        if (saveFileDialog.ShowDialog() == true) {
          string filePath = saveFileDialog.FileName;
          // Sets the save format to Excel 2007, matching the .xlsx extension chosen in the dialog.
          ResultsWorkbook.SetCurrentFormat(WorkbookFormat.Excel2007);
          ResultsWorkbook.Save(filePath);
          if (MessageBox.Show("The file saved successfully. Would you like to open it?", "Export successful", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes) {
            Process.Start(filePath);
          }
        }
      } catch (Exception ex) {
        MessageBox.Show("An error occurred during the export: " + ex.Message, "Export failed", MessageBoxButton.OK, MessageBoxImage.Asterisk);
      }
    }

    public DelegateCommand CloseResultsCommand { get; }

    [ExcludeFromCodeCoverage]
    private void CloseResultsExecute() {
      if (MessageBox.Show("Are you sure you want to remove the results?  You will have to run the simulation again to view the results.", "Remove Results", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes) {
        SimulationResult = null;
        ResultsWorkbook = null;
        ResultGraphs = null;
        RemoveSavedResults();
        HasResults = false;
      }
    }

    #endregion

    #region Methods

    [ExcludeFromCodeCoverage]
    private void GenerateSimulationGraphs(MaxDiffSimulationResult simulationResult) {
      // Number of decimal places for chart values, read from the additional settings with 1 as the
      // default.
      int precision = _exerciseInfo.AdditionalSettings.GetValueAsType("Precision", 1);
      Dictionary<string, CategoricalChartDataCollection> chartDataCollection = null;
      Dictionary<string, ObservableCollection<CategoricalChartSeries>> chartSeriesCollection = null;
      Dictionary<string, ObservableCollection<CategoricalChartSeries>> outlineChartSeriesCollection = null;
      bool enableZooming = false;
      double zoomMaximumItemSpan = double.NaN;
      double zoomToItemSpan = double.NaN;

      if (simulationResult.SharesBySegment?.Any() == true) {
        IEnumerable<string> segmentColumnLabels = simulationResult.SharesBySegment.Keys;
        // For shares, the "Other" bucket counts as empty when it holds no entries (Count == 0).
        if (segmentColumnLabels.Contains("Other@INTERNAL") && simulationResult.SharesBySegment["Other@INTERNAL"].Count == 0) {
          // exclude "Other" label
          segmentColumnLabels = segmentColumnLabels.Where(l => l != "Other@INTERNAL");
        }
        // Bar labels follow the scenario's IncludedItems order, and each shares array is paired
        // with them by index.
        IList<string> dataLabels = _scenario.IncludedItems.Select(x => _exerciseInfo.ItemLabels[x]).ToArray();

        chartDataCollection = new Dictionary<string, CategoricalChartDataCollection>();
        chartSeriesCollection = new Dictionary<string, ObservableCollection<CategoricalChartSeries>>();
        outlineChartSeriesCollection = new Dictionary<string, ObservableCollection<CategoricalChartSeries>>();

        ObservableCollection<CategoricalChartSeries> chartSeries = new ObservableCollection<CategoricalChartSeries>();
        ObservableCollection<CategoricalChartSeries> outlineSeries = new ObservableCollection<CategoricalChartSeries>();
        foreach (string segmentColumnLabel in segmentColumnLabels) {
          double[] shares = simulationResult.SharesBySegment[segmentColumnLabel].Shares;
          // The key is the segment's display label, or an empty string for a single segment.
          // segmentColumnLabels may be a lazy Where query, so each Count() call re-enumerates it.
          chartDataCollection[segmentColumnLabels.Count() > 1 ? SegmentationProviderConstants.FixSegmentLabel(segmentColumnLabel, segmentColumnLabels) : string.Empty] = new CategoricalChartDataCollection(ChartValueType.Single, dataLabels, shares);
          // A column series for the main chart, plus a line series over the same data for the
          // outline view.
          chartSeries.Add(new CategoricalChartSeries {
            SeriesLabel = segmentColumnLabels.Count() > 1 ? SegmentationProviderConstants.FixSegmentLabel(segmentColumnLabel, segmentColumnLabels) : null,
            Type = ChartType.Column,
            ValueType = ChartValueType.Single,
            Precision = precision,
            Locale = _configuration.Culture,
            Source = new CategoricalChartDataCollection(ChartValueType.Single, dataLabels, shares)
          });
          outlineSeries.Add(new CategoricalChartSeries {
            SeriesLabel = segmentColumnLabels.Count() > 1 ? SegmentationProviderConstants.FixSegmentLabel(segmentColumnLabel, segmentColumnLabels) : null,
            Type = ChartType.Line,
            ValueType = ChartValueType.Single,
            Precision = precision,
            Locale = _configuration.Culture,
            Source = new CategoricalChartDataCollection(ChartValueType.Single, dataLabels, shares)
          });
        }
        chartSeriesCollection["Shares"] = chartSeries;
        outlineChartSeriesCollection["Shares"] = outlineSeries;
      } else if (simulationResult.TurfResultsBySegment?.Any() == true) {
        IEnumerable<string> segmentColumnLabels = simulationResult.TurfResultsBySegment.Keys;
        // For TURF, the "Other" segment is dropped when its RespondentCount is 0.
        if (segmentColumnLabels.Contains("Other@INTERNAL") && simulationResult.TurfResultsBySegment["Other@INTERNAL"].RespondentCount == 0) {
          // exclude "Other" label
          segmentColumnLabels = segmentColumnLabels.Where(l => l != "Other@INTERNAL");
        }
        bool shouldEnableZooming = false;
        chartSeriesCollection = new Dictionary<string, ObservableCollection<CategoricalChartSeries>>();
        foreach (string segmentColumnLabel in segmentColumnLabels) {
          // Each segment gets its own chart, keyed by its label, or by "Portfolios" when there is
          // only one segment. Bars are portfolios, labelled by their ToString, sized by
          // AveragePercentReached and given tooltips built from the item labels.
          string label = segmentColumnLabels.Count() > 1 ? SegmentationProviderConstants.FixSegmentLabel(segmentColumnLabel, segmentColumnLabels) : "Portfolios";
          ObservableCollection<CategoricalChartSeries> portfolioSeries = new ObservableCollection<CategoricalChartSeries>();
          IMaxDiffTurfRunResult turfResult = simulationResult.TurfResultsBySegment[segmentColumnLabel];
          string[] portfolioShareLabels = turfResult.Portfolios.Select(x => x.ToString()).ToArray();
          double[] portfolioShares = turfResult.Portfolios.Select(x => x.AveragePercentReached).ToArray();
          string[] portfolioShareTips = turfResult.Portfolios.Select(x => x.ToPortfolioToolTip(_exerciseInfo.ItemLabels)).ToArray();
          // Zoom turns on if any segment has more than MaxFullShapleyLimit portfolios. For
          // example, 13 portfolios in one segment enables it for all charts, with a 20-bar window.
          shouldEnableZooming = shouldEnableZooming || portfolioShareTips.Length > MaxFullShapleyLimit;
          portfolioSeries.Add(new CategoricalChartSeries {
            SeriesLabel = label,
            Type = ChartType.Column,
            ValueType = ChartValueType.Cumulative,
            Precision = precision,
            Locale = _configuration.Culture,
            Source = new CategoricalChartDataCollection(ChartValueType.Cumulative, portfolioShareLabels, portfolioShares, portfolioShareTips),
            ShowCustomToolTips = true
          });
          chartSeriesCollection[label] = portfolioSeries;
        }
        if (shouldEnableZooming) {
          enableZooming = true;
          zoomMaximumItemSpan = 20;
          zoomToItemSpan = 20;
        }
      } else if (simulationResult.ShapleyResultsBySegment?.Any() == true) {
        IEnumerable<string> segmentColumnLabels = simulationResult.ShapleyResultsBySegment.Keys;
        // For Shapley, the "Other" segment is likewise dropped when its RespondentCount is 0.
        if (segmentColumnLabels.Contains("Other@INTERNAL") && simulationResult.ShapleyResultsBySegment["Other@INTERNAL"].RespondentCount == 0) {
          // exclude "Other" label
          segmentColumnLabels = segmentColumnLabels.Where(l => l != "Other@INTERNAL");
        }
        // Contributions and reach arrays are paired with these labels by index, in the scenario's
        // IncludedItems order.
        IList<string> dataLabels = _scenario.IncludedItems.Select(x => _exerciseInfo.ItemLabels[x]).ToArray();
        chartDataCollection = new Dictionary<string, CategoricalChartDataCollection>();
        chartSeriesCollection = new Dictionary<string, ObservableCollection<CategoricalChartSeries>>();
        outlineChartSeriesCollection = new Dictionary<string, ObservableCollection<CategoricalChartSeries>>();
        ObservableCollection<CategoricalChartSeries> contributionSeries = new ObservableCollection<CategoricalChartSeries>();
        ObservableCollection<CategoricalChartSeries> reachSeries = new ObservableCollection<CategoricalChartSeries>();
        ObservableCollection<CategoricalChartSeries> contributionOutline = new ObservableCollection<CategoricalChartSeries>();
        ObservableCollection<CategoricalChartSeries> reachOutline = new ObservableCollection<CategoricalChartSeries>();
        foreach (string segmentColumnLabel in segmentColumnLabels) {
          double[] contributions = simulationResult.ShapleyResultsBySegment[segmentColumnLabel].Contributions;
          double[] reach = simulationResult.ShapleyResultsBySegment[segmentColumnLabel].Reach;
          // Each tooltip shows the item name, its contribution as a percent and its reach as a
          // number, both to the chosen precision in the current culture. For example, 0.253 at
          // precision 1 shows as 25.3% under en-US.
          string[] tooltips = dataLabels.Select((item, index) => item + "\nContribution: " + contributions[index].ToString("P" + precision) + "\nReach: " + reach[index].ToString("N" + precision)).ToArray();
          // Only this data collection carries the tooltips. The series sources below are built
          // without them.
          chartDataCollection[segmentColumnLabels.Count() > 1 ? SegmentationProviderConstants.FixSegmentLabel(segmentColumnLabel, segmentColumnLabels) : string.Empty] = new CategoricalChartDataCollection(ChartValueType.Single, dataLabels, contributions, tooltips);
          contributionSeries.Add(new CategoricalChartSeries {
            SeriesLabel = segmentColumnLabels.Count() > 1 ? SegmentationProviderConstants.FixSegmentLabel(segmentColumnLabel, segmentColumnLabels) : null,
            Type = ChartType.Column,
            ValueType = ChartValueType.Single,
            Precision = precision,
            Locale = _configuration.Culture,
            Source = new CategoricalChartDataCollection(ChartValueType.Single, dataLabels, contributions)
          });
          reachSeries.Add(new CategoricalChartSeries {
            SeriesLabel = segmentColumnLabels.Count() > 1 ? SegmentationProviderConstants.FixSegmentLabel(segmentColumnLabel, segmentColumnLabels) : null,
            Type = ChartType.Column,
            ValueType = ChartValueType.Numeric,
            Precision = precision,
            Locale = _configuration.Culture,
            Source = new CategoricalChartDataCollection(ChartValueType.Numeric, dataLabels, reach)
          });
          contributionOutline.Add(new CategoricalChartSeries {
            SeriesLabel = segmentColumnLabels.Count() > 1 ? SegmentationProviderConstants.FixSegmentLabel(segmentColumnLabel, segmentColumnLabels) : null,
            Type = ChartType.Line,
            ValueType = ChartValueType.Single,
            Precision = precision,
            Locale = _configuration.Culture,
            Source = new CategoricalChartDataCollection(ChartValueType.Single, dataLabels, contributions)
          });
          reachOutline.Add(new CategoricalChartSeries {
            SeriesLabel = segmentColumnLabels.Count() > 1 ? SegmentationProviderConstants.FixSegmentLabel(segmentColumnLabel, segmentColumnLabels) : null,
            Type = ChartType.Line,
            ValueType = ChartValueType.Numeric,
            Precision = precision,
            Locale = _configuration.Culture,
            Source = new CategoricalChartDataCollection(ChartValueType.Numeric, dataLabels, reach)
          });
        }
        // Two charts, Contributions and Reach, each with a column and an outline version. The
        // "Contributions" text passed below matches the key set here.
        chartSeriesCollection["Contributions"] = contributionSeries;
        chartSeriesCollection["Reach"] = reachSeries;
        outlineChartSeriesCollection["Contributions"] = contributionOutline;
        outlineChartSeriesCollection["Reach"] = reachOutline;
      }

      // Assigning through the property makes the bound charts rebuild. Only the TURF branch
      // changes the zoom values from their defaults (off, NaN).
      ResultGraphs = new ResultGraphsViewModel(chartDataCollection, chartSeriesCollection, outlineChartSeriesCollection, null, null, "Contributions") {
        EnableZooming = enableZooming,
        ZoomMaximumItemSpan = zoomMaximumItemSpan,
        ZoomToItemSpan = zoomToItemSpan
      };
    }

    /// <summary>
    /// Combines the combo text with the reach index of that family. The other family's index is
    /// ignored, so ("TURF", 2, 0) gives TurfThreshold and ("Shapley Contribution", 2, 3) gives
    /// ShapleyWeightedByProbabilityPostThreshold. Unknown text or a reach index outside 0–3 throws
    /// ArgumentException.
    /// </summary>
    private static MaxDiffSimulationMethod ToSimulationMethod(string simMethod, int turfReachMethod, int shapleyReachMethod) {
      if (simMethod == MaxDiffSimulationMethod.ShareOfPreference.ToDescription()) {
        return MaxDiffSimulationMethod.ShareOfPreference;
      } else if (simMethod == MaxDiffSimulationMethod.FirstChoice.ToDescription()) {
        return MaxDiffSimulationMethod.FirstChoice;
      } else if (simMethod == TurfSimulationMethod) {
        return turfReachMethod switch {
          0 => MaxDiffSimulationMethod.TurfWeightedByProbability,
          1 => MaxDiffSimulationMethod.TurfFirstChoice,
          2 => MaxDiffSimulationMethod.TurfThreshold,
          3 => MaxDiffSimulationMethod.TurfWeightedByProbabilityPostThreshold,
          _ => throw new ArgumentException($"Invalid reach method for Turf simulation: {turfReachMethod}"),
        };
      } else if (simMethod == ShapleySimulationMethod) {
        return shapleyReachMethod switch {
          0 => MaxDiffSimulationMethod.ShapleyWeightedByProbability,
          1 => MaxDiffSimulationMethod.ShapleyFirstChoice,
          2 => MaxDiffSimulationMethod.ShapleyThreshold,
          3 => MaxDiffSimulationMethod.ShapleyWeightedByProbabilityPostThreshold,
          _ => throw new ArgumentException($"Invalid reach method for Shapley simulation: {shapleyReachMethod}"),
        };
      } else {
        throw new ArgumentException("Invalid simulation method: " + simMethod);
      }
    }

    /// <summary>
    /// Inverse of ToSimulationMethod. The reach index of the family not in use is 0, so switching
    /// to that family later selects its probability-weighted variant. An enum value not listed
    /// throws ArgumentException.
    /// </summary>
    private static (string, int, int) ToViewModelOptions(MaxDiffSimulationMethod simulationMethod) {
      switch (simulationMethod) {
        case MaxDiffSimulationMethod.ShareOfPreference:
          return (MaxDiffSimulationMethod.ShareOfPreference.ToDescription(), 0, 0);
        case MaxDiffSimulationMethod.FirstChoice:
          return (MaxDiffSimulationMethod.FirstChoice.ToDescription(), 0, 0);
        case MaxDiffSimulationMethod.TurfWeightedByProbability:
          return (TurfSimulationMethod, 0, 0);
        case MaxDiffSimulationMethod.TurfFirstChoice:
          return (TurfSimulationMethod, 1, 0);
        case MaxDiffSimulationMethod.TurfThreshold:
          return (TurfSimulationMethod, 2, 0);
        case MaxDiffSimulationMethod.TurfWeightedByProbabilityPostThreshold:
          return (TurfSimulationMethod, 3, 0);
        case MaxDiffSimulationMethod.ShapleyWeightedByProbability:
          return (ShapleySimulationMethod, 0, 0);
        case MaxDiffSimulationMethod.ShapleyFirstChoice:
          return (ShapleySimulationMethod, 0, 1);
        case MaxDiffSimulationMethod.ShapleyThreshold:
          return (ShapleySimulationMethod, 0, 2);
        case MaxDiffSimulationMethod.ShapleyWeightedByProbabilityPostThreshold:
          return (ShapleySimulationMethod, 0, 3);
        default:
          throw new ArgumentException($"Invalid simulation method: {simulationMethod}");
      }
    }

    /// <summary>
    /// Seeds the segment menu from the saved scenario: the variable names, all their selected
    /// subcategory names flattened into one array, and the weighting variable, or "None" when
    /// unset. It also passes a predicate that accepts only non-null categorical variables.
    /// </summary>
    private SegmentMenuToolViewModel CreateSegmentationViewModel() {
      return new SegmentMenuToolViewModel(_exerciseInfo.AdditionalSettings, _demographicProvider, (_scenario.SegmentationVariables != null) ? _scenario.SegmentationVariables.Keys.ToArray() : new string[] { }, (_scenario.SegmentationVariables != null && _scenario.SegmentationVariables.Keys.Any()) ? _scenario.SegmentationVariables.SelectMany(v => v.Value).ToArray() : new string[] { }, new[] { _scenario.WeightingVariable ?? "None" }, isCategorical: q => q != null && q.VariableType == VariableType.Categorical);
    }

    /// <summary>
    /// Calls SaveToScenario first, because the simulators, report generators and telemetry read
    /// _scenario and not this view model. It then resolves the utilities for the selected run,
    /// builds the segmentation and weighting providers, logs telemetry and runs the method family's
    /// simulator. On success it keeps and persists the results, and finally marks the view model
    /// clean.
    /// </summary>
    private async Task Simulate(SimulationRunInfo runInfo, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken) {
      SaveToScenario();

      // The utility provider is disposed when this method exits if it implements IDisposable.
      // Otherwise the cast yields null and the using statement does nothing.
      IMaxDiffUtilityProvider utilityProvider = _exerciseInfo.UtilityManager[runInfo.SelectedUtilityRun];
      using IDisposable disposableUtilityProvider = utilityProvider as IDisposable;

      ISegmentationProvider segmentsProvider;
      // A segment counts unless its checked state is false, so partly checked segments are
      // included. Only their checked subcategories are passed; for example, Region with only North
      // checked maps to Region → [North]. With no segment in use, DefaultSegmentProvider is used.
      if (SegmentationViewModel.SegmentOptions.Any(v => v.IsChecked != false)) {
        Dictionary<string, string[]> segmentsInfo = SegmentationViewModel.SegmentOptions.Where(o => o.IsChecked != false).ToDictionary(k => k.Name, v => v.SubCategories.Where(c => c.IsChecked.GetValueOrDefault()).Select(c => c.Name).ToArray());
        segmentsProvider = SegmentationProvider.Create(_demographicProvider, segmentsInfo, _configuration.Culture, _scenario.SegmentationAnalysisMethod);
      } else {
        segmentsProvider = new DefaultSegmentProvider();
      }

      IRespondentWeightingProvider weightingProvider;
      // Null could fall through to the else
      if (SegmentationViewModel.WeightOptions != null && SegmentationViewModel.WeightOptions.Any() && SegmentationViewModel.WeightOptions.Single(v => v.IsChecked).Label != "None") {
        // Single here and in the condition requires exactly one checked weight option. Zero or
        // several throw InvalidOperationException, which SimulateExecute reports as a simulation
        // error.
        weightingProvider = RespondentWeightingProvider.Create(_demographicProvider, SegmentationViewModel.WeightOptions.Single(v => v.IsChecked).Label, _configuration.Culture);
      } else {
        weightingProvider = new DefaultRespondentWeightingProvider();
      }

      // write telemetry event for this scenario
      if (_telemetry != null) {
        // Records settings only, not results. Entries for methods not in use are "N/A", and
        // fractions use invariant culture text.
        Dictionary<string, string> telemetryProperties = new Dictionary<string, string> {
          { "ItemCount", _itemLabels.Length.ToString() },
          { "IncludedItemCount", _scenario.IncludedItems?.Count.ToString() ?? "0" },
          { "SimulationMethod", _scenario.SimulationMethod.ToString() },
          { "SegmentationAnalysisMethod", _scenario.SegmentationAnalysisMethod.ToString() },
          { "HasSegmentation", (segmentsProvider != null).ToString(CultureInfo.InvariantCulture) },
          { "HasWeighting", (weightingProvider != null).ToString(CultureInfo.InvariantCulture) },
          { "TurfPortfolioSize", _scenario.SimulationMethod.IsTurf() ? _scenario.TurfSettings.PortfolioSize.ToString() : "N/A" },
          { "TurfPortfolioCount", _scenario.SimulationMethod.IsTurf() ? _scenario.TurfSettings.PortfolioCount.ToString() : "N/A" },
          { "TurfThreshold", (_scenario.SimulationMethod == MaxDiffSimulationMethod.TurfThreshold) ? _scenario.TurfSettings.ThresholdValue.ToString(CultureInfo.InvariantCulture) : "N/A" },
          { "TurfPostThresholdingValue", (_scenario.SimulationMethod == MaxDiffSimulationMethod.TurfWeightedByProbabilityPostThreshold) ? _scenario.TurfSettings.PostThresholdingValue.ToString(CultureInfo.InvariantCulture) : "N/A" },
          { "TurfRequiredItemCount", _scenario.SimulationMethod.IsTurf() ? (_scenario.TurfSettings.RequiredItems?.Count.ToString() ?? "0") : "N/A" },
          { "TurfProhibitions", _scenario.SimulationMethod.IsTurf() ? (_scenario.TurfSettings.Prohibitions?.Count.ToString() ?? "0") : "N/A" },

          { "ShapleyFullLimit", _scenario.SimulationMethod.IsShapley() ? _scenario.ShapleySettings.FullShapleyLimit.ToString() : "N/A" },
          { "ShapleyThreshold", _scenario.SimulationMethod.IsShapley() ? _scenario.ShapleySettings.ThresholdValue.ToString(CultureInfo.InvariantCulture) : "N/A" },
          { "ShapleyPostThresholdingValue", (_scenario.SimulationMethod == MaxDiffSimulationMethod.ShapleyWeightedByProbabilityPostThreshold) ? _scenario.ShapleySettings.PostThresholdingValue.ToString(CultureInfo.InvariantCulture) : "N/A" },
          { "UsingAutoSimulate", AutoSimulate.ToString(CultureInfo.InvariantCulture) }
        };
        _telemetry.TrackEvent("RunSimulationScenario", telemetryProperties);
      }

      ReportGridWorkbook reportGrid = new ReportGridWorkbook(_configuration.Culture, WorkbookFormat.Excel2007);
      // Dispatches on the saved method. All three branches follow the same steps: run the
      // simulator, stop if cancelled, turn a Failure status into an exception with the simulator's
      // message, then fill the report grid.
      if (_scenario.SimulationMethod.IsTurf()) {
        // Do TURF simulation
        SimulationResult = await new MaxDiffTurfSimulator(_exerciseInfo, utilityProvider, segmentsProvider, weightingProvider, _configuration).Simulate(_scenario, progress, cancellationToken).ConfigureAwait(true);
        // Checked after the simulator returns, so a late cancellation still stops before the
        // report is built. SimulateExecute swallows the resulting exception.
        cancellationToken.ThrowIfCancellationRequested();
        // A null result passes this check and also skips the success block below.
        if (SimulationResult?.ResultStatus == BRASATEC.Shared.OperationResult.OperationResultStatus.Failure) {
          throw new Exception(SimulationResult.ErrorMessage);
        }

        // Generate results
        progress?.Report(new ProgressUpdate(1.0, "Generating simulation report, please wait..."));
        MaxDiffTurfSimulationReportGenerator.Generate(reportGrid, _exerciseInfo, _scenario, SimulationResult);

      } else if (_scenario.SimulationMethod.IsShapley()) {
        // Do Shapley Contribution simulation
        SimulationResult = await new MaxDiffShapleySimulator(_exerciseInfo, utilityProvider, segmentsProvider, weightingProvider, _configuration).Simulate(_scenario, progress, cancellationToken).ConfigureAwait(true);
        cancellationToken.ThrowIfCancellationRequested();
        if (SimulationResult?.ResultStatus == BRASATEC.Shared.OperationResult.OperationResultStatus.Failure) {
          throw new Exception(SimulationResult.ErrorMessage);
        }

        // Generate results
        progress?.Report(new ProgressUpdate(1.0, "Generating simulation report, please wait..."));
        MaxDiffShapleySimulationReportGenerator.Generate(reportGrid, _exerciseInfo, _scenario, SimulationResult);

      } else {
        // Do regular simulation
        SimulationResult = await new MaxDiffSimulator(_exerciseInfo, utilityProvider, segmentsProvider, weightingProvider, _configuration).Simulate(_scenario, progress, cancellationToken).ConfigureAwait(true);
        cancellationToken.ThrowIfCancellationRequested();
        if (SimulationResult?.ResultStatus == BRASATEC.Shared.OperationResult.OperationResultStatus.Failure) {
          throw new Exception(SimulationResult.ErrorMessage);
        }

        // Generate results
        progress?.Report(new ProgressUpdate(1.0, "Generating simulation report, please wait..."));
        MaxDiffSimulationReportGenerator.Generate(reportGrid, _exerciseInfo, _scenario, SimulationResult);
      }

      // Results are kept only on Success. Any other status that is not Failure leaves the previous
      // workbook and graphs in place, while SimulationResult already holds the new value.
      if (SimulationResult?.ResultStatus.IsOneOf(BRASATEC.Shared.OperationResult.OperationResultStatus.Success) == true) {
        // Display results
        ResultsWorkbook = reportGrid.Workbook;
        int precision = _exerciseInfo.AdditionalSettings.GetValueAsType("Precision", 1);
        // Applies the stored precision before the result is shown and saved, so the saved workbook
        // carries the same formatting.
        ReportGridWorkbook.UpdateWorkbookPrecision(ResultsWorkbook, precision, _configuration.Culture);
        GenerateSimulationGraphs(SimulationResult);
        // Stored as ID + ".bin", which the constructor reads to rebuild the graphs on the next
        // load.
        _resultsProvider?.SetData(SimulationResult.Serialize(), ID, ID + ".bin");
        HasResults = true;

        // Save the results into the scenario
        if (reportGrid != null) {
          // The workbook is saved to memory and its bytes are copied into the ID + ".xlsx" entry
          // that the constructor loads.
          using (var memoryStream = new MemoryStream()) {
            ResultsWorkbook.Save(memoryStream);
            byte[] chunkyFileData = new byte[memoryStream.Length];
            memoryStream.Seek(0, SeekOrigin.Begin);
            memoryStream.Read(chunkyFileData, 0, (int)chunkyFileData.Length);
            _resultsProvider?.SetData(chunkyFileData, ID, ID + ".xlsx");
          }
        }
      }

      // Reached only when no exception was thrown. SaveToScenario has already written the
      // settings, so the view model counts as saved even when the results were not kept.
      IsDirty = false;
    }
    
    #endregion
  }
}
