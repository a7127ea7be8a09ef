using Prism.Mvvm;
using BRASATEC.Analysis.Cluster.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Specialized;

namespace BRASATEC.LighthouseStudio.Core.ViewModels;

/// <summary>
/// Drives the per-variable adjustments table. Every cluster basis variable gets a row with three toggles:
/// "Treat as continuous", "Standardize", and "Center".
///
/// The table is edited live and saved with the project via <see cref="SaveToAnalysisModel"/>.
///
/// With <see cref="CategoricalVariableHandling.AlwaysContinuous"/> every basis variable is measured as a number,
/// so "Treat as continuous" is read-only and on, and every variable can be adjusted. With
/// <see cref="CategoricalVariableHandling.UserChoice"/> the column is editable for categorical variables.
/// </summary>
internal class ClusterVariableAdjustmentsViewModel : BindableBase, ISupportDirtyEvents
{
    private readonly UnsupervisedVariableModelSelectionViewModel _variablesVM;
    private readonly Dictionary<string, ClusterVariableAdjustment> _flagsByLabel = new();
    private readonly Dictionary<string, bool> _isCategoricalCache = new();
    private readonly Func<string, bool> _isCategoricalResolver;
    private readonly CategoricalVariableHandling _categoricalHandling;
    private bool _rowCenter;

    public ClusterVariableAdjustmentsViewModel(
        UnsupervisedVariableModelSelectionViewModel variablesVM,
        ClusteringAnalysisModel analysisModel,
        CategoricalVariableHandling categoricalHandling,
        Func<string, bool> isCategoricalResolver)
    {
        _variablesVM = variablesVM;
        _categoricalHandling = categoricalHandling;
        // With no resolver every variable counts as continuous, so no row's "Treat as continuous"
        // is editable.
        _isCategoricalResolver = isCategoricalResolver ?? (_ => false);

        if (analysisModel.VariableAdjustmentsByLabel is not null)
        {
            foreach (var kvp in analysisModel.VariableAdjustmentsByLabel)
            {
                // Each entry is copied into a new adjustment so that later snapshots in
                // RebuildRows never write into the analysis model's own objects.
                _flagsByLabel[kvp.Key] = new ClusterVariableAdjustment
                {
                    Standardize = kvp.Value.Standardize,
                    Center = kvp.Value.Center,
                    TreatAsContinuous = kvp.Value.TreatAsContinuous
                };
            }
        }

        _rowCenter = analysisModel.RowCenter;

        Variables = new ObservableCollection<VariableAdjustmentRow>();
        RebuildRows();

        // Every add, remove or reset of the selected variables rebuilds the whole table; rows are
        // never patched one at a time.
        _variablesVM.IndependentVariables.CollectionChanged += OnSelectedVariablesChanged;

        // Build-from-saved-state should not mark the project dirty.
        IsDirty = false;
    }

    /// <summary>Pushes the table edits and the row-centering choice back onto the analysis model.</summary>
    public void SaveToAnalysisModel(ClusteringAnalysisModel analysisModel)
    {
        var byLabel = new Dictionary<string, ClusterVariableAdjustment>();
        foreach (var row in Variables)
        {
            // A row with all three flags off is left out of the saved map, so a label missing from
            // VariableAdjustmentsByLabel means all false. TreatAsContinuous here is the raw flag,
            // not the checked state, so a fixed-on row is saved as continuous only if its flag was
            // set.
            if (row.Standardize || row.Center || row.TreatAsContinuous)
            {
                byLabel[row.Label] = new ClusterVariableAdjustment
                {
                    Standardize = row.Standardize,
                    Center = row.Center,
                    TreatAsContinuous = row.TreatAsContinuous
                };
            }
        }

        // The model gets a fresh dictionary rather than edits to the old one, so adjustments for
        // variables no longer selected are dropped on save, though _flagsByLabel still holds them
        // for this session.
        analysisModel.VariableAdjustmentsByLabel = byLabel;
        analysisModel.RowCenter = RowCenter;
    }

    /// <summary>
    /// Introductory text above the table. Which message applies depends on the analysis: with
    /// <see cref="CategoricalVariableHandling.AlwaysContinuous"/> "Treat as continuous" is fixed on; otherwise
    /// the message explains the per-variable choice instead.
    /// </summary>
    public string TreatAsContinuousIntroText =>
        _categoricalHandling == CategoricalVariableHandling.AlwaysContinuous
            ? "This method clusters on the distance between records, so every basis variable is treated as " +
              "continuous and the column below is fixed. A categorical variable is measured on its numeric codes, " +
              "which reads those codes as evenly spaced and ordered. Use latent class clustering to model a " +
              "categorical variable as categories."
            : "Check \"Treat as continuous\" to cluster a categorical variable as a continuous measure instead. " +
              "This also makes the standardize and center options apply to that variable.";

    public ObservableCollection<VariableAdjustmentRow> Variables { get; }

    /// <summary>True if any row's "Treat as continuous" is actually editable.</summary>
    public bool CanEditAnyTreatAsContinuous => Variables.Any(row => row.CanEditTreatAsContinuous);

    /// <summary>True if any row's Standardize/Center is editable (at least one treat-as-continuous row).</summary>
    public bool CanAdjustAny => Variables.Any(row => row.CanAdjust);

    // Tri-state header properties, one per column, computed over the editable rows only. Getter reports the
    // shared value when every editable row agrees, null (the indeterminate dash) when at least two disagree,
    // and false when no row is editable. Setter forces the same value in every editable row; an
    // indeterminate value is treated as unchecked.

    public bool? AllTreatAsContinuous
    {
        get => CombineChecked(Variables.Where(row => row.CanEditTreatAsContinuous).Select(row => row.TreatAsContinuousChecked));
        // Only rows whose checkbox can be toggled are touched; fixed rows keep their checked
        // state.
        set => SetAllRows(value, row => row.CanEditTreatAsContinuous, static (row, isChecked) => row.TreatAsContinuousChecked = isChecked);
    }

    public bool? AllStandardize
    {
        get => CombineChecked(Variables.Where(row => row.CanAdjust).Select(row => row.Standardize));
        // Applies only to rows whose Standardize is editable. A row that isn't treat-as-continuous
        // keeps its stored Standardize value, which is still saved.
        set => SetAllRows(value, row => row.CanAdjust, static (row, isChecked) => row.Standardize = isChecked);
    }

    public bool? AllCenter
    {
        get => CombineChecked(Variables.Where(row => row.CanAdjust).Select(row => row.Center));
        set => SetAllRows(value, row => row.CanAdjust, static (row, isChecked) => row.Center = isChecked);
    }

    private static bool? CombineChecked(IEnumerable<bool> values)
    {
        bool? combined = null;
        foreach (bool isChecked in values)
        {
            if (combined is null)
            {
                combined = isChecked;
            }
            else if (combined != isChecked)
            {
                return null;
            }
        }
        // No values, meaning no editable rows, gives false rather than null so the header box
        // shows unchecked instead of indeterminate. For example, values true, true give true;
        // true, false give null.
        return combined ?? false;
    }

    private void SetAllRows(bool? value, Func<VariableAdjustmentRow, bool> applies, Action<VariableAdjustmentRow, bool> apply)
    {
        // null is the indeterminate state; it is treated as unchecked.
        bool isChecked = value ?? false;
        foreach (var row in Variables)
        {
            if (applies(row))
            {
                // Each setter that changes a value calls back OnRowChanged, so the headers are
                // raised and the project marked dirty once per changed row; the extra raise below
                // covers the case where nothing changed.
                apply(row, isChecked);
            }
        }
        // Clearing "Treat as continuous" in bulk can change which rows count for the Standardize
        // and Center headers, so every header state is raised again.
        RaiseHeaderStatesChanged();
    }

    private void RaiseHeaderStatesChanged()
    {
        RaisePropertyChanged(nameof(CanEditAnyTreatAsContinuous));
        RaisePropertyChanged(nameof(CanAdjustAny));
        RaisePropertyChanged(nameof(AllTreatAsContinuous));
        RaisePropertyChanged(nameof(AllStandardize));
        RaisePropertyChanged(nameof(AllCenter));
    }

    public bool RowCenter
    {
        get => _rowCenter;
        set
        {
            // Marks the project dirty only when the value actually changes, so rebinding the same
            // value leaves it clean.
            if (SetProperty(ref _rowCenter, value))
                SetDirty();
        }
    }

    private void OnSelectedVariablesChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        RebuildRows();
    }

    private void RebuildRows()
    {
        // Snapshot row state into flags before rebuilding; preserves adjustments for variables that
        // stayed selected when other variables were added or removed.
        foreach (var row in Variables)
        {
            // Flags of rows that are no longer selected stay in _flagsByLabel, so removing a
            // variable and adding it back restores its earlier choices.
            _flagsByLabel[row.Label] = new ClusterVariableAdjustment
            {
                Standardize = row.Standardize,
                Center = row.Center,
                TreatAsContinuous = row.TreatAsContinuous
            };
        }

        Variables.Clear();

        foreach (var independent in _variablesVM.IndependentVariables)
        {
            _flagsByLabel.TryGetValue(independent.Label, out var existing);
            bool isCategorical = ResolveIsCategorical(independent.Label);

            Variables.Add(new VariableAdjustmentRow(
                independent.Label,
                isCategorical,
                existing?.TreatAsContinuous ?? false,
                existing?.Standardize ?? false,
                existing?.Center ?? false,
                _categoricalHandling,
                OnRowChanged));
        }

        // The editable-row counts and tri-state headers depend on the new set of rows, so they are
        // raised after rebuilding.
        RaiseHeaderStatesChanged();
    }

    private bool ResolveIsCategorical(string label)
    {
        // Memoize per-label so a row rebuild doesn't call the resolver again.
        if (!_isCategoricalCache.TryGetValue(label, out var cached))
        {
            cached = _isCategoricalResolver(label);
            // A label's categorical status is looked up once and kept for the view model's
            // lifetime; a resolver that would answer differently later is not consulted again.
            _isCategoricalCache[label] = cached;
        }
        return cached;
    }

    private void OnRowChanged()
    {
        // Any row edit can change the tri-state headers and, through TreatAsContinuous, which rows
        // count toward CanAdjustAny.
        RaiseHeaderStatesChanged();
        SetDirty();
    }

    /// <summary>One row per cluster basis variable. Created by <see cref="ClusterVariableAdjustmentsViewModel"/>.</summary>
    public class VariableAdjustmentRow : BindableBase
    {
        private readonly Action _onChanged;
        private readonly CategoricalVariableHandling _categoricalHandling;
        private bool _treatAsContinuous;
        private bool _standardize;
        private bool _center;

        public VariableAdjustmentRow(
            string label,
            bool isCategorical,
            bool treatAsContinuous,
            bool standardize,
            bool center,
            CategoricalVariableHandling categoricalHandling,
            Action onChanged)
        {
            Label = label;
            IsCategorical = isCategorical;
            _categoricalHandling = categoricalHandling;
            _treatAsContinuous = treatAsContinuous;
            _standardize = standardize;
            _center = center;
            _onChanged = onChanged;
        }

        public string Label { get; }

        public bool IsCategorical { get; }

        /// <summary>Variable description plus a "(categorical)" / "(continuous)" suffix for the Basis Variable column.</summary>
        public string DisplayLabel => $"{Label} ({(IsCategorical ? "categorical" : "continuous")})";

        /// <summary>
        /// True when "Treat as continuous" is editable for this row: categorical variables are allowed and this
        /// variable is categorical. With <see cref="CategoricalVariableHandling.AlwaysContinuous"/> it is fixed on;
        /// an already-continuous variable likewise has nothing to convert.
        /// </summary>
        public bool CanEditTreatAsContinuous => _categoricalHandling == CategoricalVariableHandling.UserChoice && IsCategorical;

        /// <summary>
        /// Tooltip for the row's "Treat as continuous" control. Localized to this row's reasoning rather than a
        /// shared dialog-wide caption.
        /// </summary>
        public string? TreatAsContinuousToolTip
        {
            get
            {
                if (CanEditTreatAsContinuous)
                {
                    // No tooltip is shown while the box can be edited.
                    return null;
                }
                if (!IsCategorical)
                {
                    return $"{Label} is already continuous, so there is nothing to convert.";
                }
                // Reached only for a categorical variable under AlwaysContinuous.
                return "This method clusters on distance, so every basis variable is treated as continuous.";
            }
        }

        /// <summary>
        /// True when the Standardize and Center boxes are editable, which is the same as "Treat as continuous" being
        /// checked. A row that cannot be toggled is fixed on, so its boxes stay available too.
        /// </summary>
        public bool CanAdjust => TreatAsContinuousChecked;

        public bool TreatAsContinuous
        {
            get => _treatAsContinuous;
            set
            {
                if (!SetProperty(ref _treatAsContinuous, value))
                {
                    return;
                }
                // Standardize and Center cannot apply to an enumerated variable, so CanAdjust tracks this flag.
                RaisePropertyChanged(nameof(TreatAsContinuousChecked));
                // CanAdjust has no stored value of its own, so bindings learn about it only from
                // this notification.
                RaisePropertyChanged(nameof(CanAdjust));
                _onChanged?.Invoke();
            }
        }

        /// <summary>
        /// Checked state for the checkbox. Always true for a row that cannot be toggled, so a variable that is
        /// already continuous reads checked. The setter is a no-op on such a row, so the control stays read-only.
        /// </summary>
        public bool TreatAsContinuousChecked
        {
            // A row that can't be toggled reads checked whatever its stored flag holds, so with
            // AlwaysContinuous, or for a variable that is not categorical, Standardize and Center
            // stay editable even though _treatAsContinuous may be false.
            get => !CanEditTreatAsContinuous || _treatAsContinuous;
            set
            {
                // Writes to a fixed row are ignored, so a two-way binding can't change its flag.
                if (CanEditTreatAsContinuous) TreatAsContinuous = value;
            }
        }

        public bool Standardize
        {
            get => _standardize;
            set
            {
                if (SetProperty(ref _standardize, value))
                    _onChanged?.Invoke();
            }
        }

        public bool Center
        {
            get => _center;
            set
            {
                if (SetProperty(ref _center, value))
                    _onChanged?.Invoke();
            }
        }
    }

    #region ISupportDirtyEvents

    public event DirtyEventHandler? DirtyChanged;

    public bool IsDirty { get; private set; }

    public void SetDirty()
    {
        IsDirty = true;
        DirtyChanged?.Invoke(this, DirtyEventArgs.Dirty);
    }

    public void ClearDirty()
    {
        IsDirty = false;
        DirtyChanged?.Invoke(this, DirtyEventArgs.NotDirty);
    }

    #endregion
}
