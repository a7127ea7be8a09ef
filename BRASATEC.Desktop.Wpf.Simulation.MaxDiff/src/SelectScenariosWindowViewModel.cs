/*
 * Backs a dialog where the user ticks scenarios in a list and confirms with OK or Cancel. The
 * constructor wraps each (label, valid, checked) tuple in a ScenarioSelectionViewModel. A change
 * to a row's IsChecked calls back into the parent, which recomputes a tri-state select-all value
 * and revalidates. Setting SelectAllState pushes a true or false value to every row, and a flag
 * stops the per-row callbacks from recomputing during that loop. OK is enabled only while at least
 * one checked row is also valid.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using BRASATEC.Desktop.Wpf.Application;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.Wpf.Simulation.MaxDiff;

internal class SelectScenariosWindowViewModel : BindableBase, IDataErrorInfo
{
    /// <summary>
    /// Row for one scenario, with Label and Valid fixed at construction. Only a change of IsChecked
    /// notifies the parent, through the supplied callback.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ScenarioSelectionViewModel : BindableBase
    {
        private readonly Action _onCheckAction;
        private bool _isChecked = true;

        public ScenarioSelectionViewModel(string label, bool valid, Action onCheckAction)
        {
            Label = label;
            Valid = valid;
            _onCheckAction = onCheckAction;
        }

        public string Label { get; }
        public bool Valid { get; }
        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                // SetProperty returns false when the value is unchanged, so re-setting the same
                // value does not trigger the parent's recomputation.
                if (SetProperty(ref _isChecked, value))
                {
                    _onCheckAction?.Invoke();
                }
            }
        }
    }

    private ObservableCollection<ScenarioSelectionViewModel> _selectedScenarios;
    private bool? _selectAllState;
    /// <summary>
    /// True while SelectAllState is pushing values to rows. OnCheckAction then does nothing, so
    /// rows do not recompute the aggregate one by one during the bulk update.
    /// </summary>
    private bool _selectAllStateChanging;

    private SelectScenariosWindowViewModel()
    {
        // OK can run only when Error is empty, that is, when at least one checked scenario is
        // valid.
        CloseWindowOKCommand = new DelegateCommand<Window>(CloseWindowOKExecute, x => string.IsNullOrEmpty(Error));
        CloseWindowCancelCommand = new DelegateCommand<Window>(CloseWindowCancelExecute);
    }

    public SelectScenariosWindowViewModel(IEnumerable<(string label, bool isValidScenario, bool isChecked)> scenarios) : this()
    {
        var collection = new ObservableCollection<ScenarioSelectionViewModel>();
        // Derives SelectAllState from the rows: all checked gives true, none checked gives false,
        // and a mix gives null. An empty list makes both All checks true, so it yields true.
        void OnCheckAction()
        {
            if (!_selectAllStateChanging)
            {
                if (SelectedScenarios?.All(x => x.IsChecked) == true)
                {
                    _selectAllState = true;
                }
                else if (SelectedScenarios?.All(x => !x.IsChecked) == true)
                {
                    _selectAllState = false;
                }
                else
                {
                    _selectAllState = null;
                }
                RaisePropertyChanged(nameof(SelectAllState));
                RaisePropertyChanged(nameof(Error));
                CloseWindowOKCommand.RaiseCanExecuteChanged();
            }
        }
        if (scenarios != null)
        {
            foreach (var (scenarioLabel, isValidScenario, isChecked) in scenarios)
            {
                collection.Add(new ScenarioSelectionViewModel(scenarioLabel, isValidScenario, OnCheckAction){IsChecked = isChecked});
            }
        }
        SelectedScenarios = collection;
        // Computes the initial aggregate state and validation once all rows exist. A row created
        // unchecked fires this callback from its initializer while SelectedScenarios is still
        // null, which falls through to the null state; this call replaces that with the real
        // value.
        OnCheckAction();
    }

    public string this[string propertyName] 
    {
        get
        {
            // Only SelectedScenarios is validated; any other property name reports no error by
            // returning null.
            if (propertyName == nameof(SelectedScenarios))
            {
                if (!SelectedScenarios.Any(x => x.IsChecked && x.Valid))
                {
                    return "At least one valid scenario must be selected.";
                }
            }
            return null;
        }
    }

    public string Error => this[nameof(SelectedScenarios)];

    public ObservableCollection<ScenarioSelectionViewModel> SelectedScenarios
    {
        get => _selectedScenarios;
        set => SetProperty(ref _selectedScenarios, value);
    }

    public bool? SelectAllState
    {
        get => _selectAllState;
        set
        {
            // A set that arrives while a bulk update is already running is ignored.
            if (!_selectAllStateChanging)
            {
                try
                {
                    _selectAllStateChanging = true;
                    // Setting null only stores the indeterminate state; rows are changed only for
                    // true or false.
                    if (SetProperty(ref _selectAllState, value))
                    {
                        if (_selectAllState != null)
                        {
                            foreach (var item in SelectedScenarios)
                            {
                                item.IsChecked = _selectAllState.Value;
                            }
                        }
                        RaisePropertyChanged(nameof(SelectedScenarios));
                        RaisePropertyChanged(nameof(Error));
                        CloseWindowOKCommand.RaiseCanExecuteChanged();
                    }
                }
                finally
                {
                    // Cleared in finally so that an exception inside the loop cannot leave
                    // OnCheckAction permanently disabled.
                    _selectAllStateChanging = false;
                }
            }
        }
    }

    public DelegateCommand<Window> CloseWindowOKCommand { get; }
    [ExcludeFromCodeCoverage]
    private void CloseWindowOKExecute(Window window)
    {
        // A null window, for example an unbound command parameter, makes the command do nothing.
        // Otherwise DialogResult true makes the caller's ShowDialog return true.
        if (window != null)
        {
            window.DialogResult = true;

            window.Close();
        }
    }

    public DelegateCommand<Window> CloseWindowCancelCommand { get; }
    [ExcludeFromCodeCoverage]
    private void CloseWindowCancelExecute(Window window)
    {
        if (window != null)
        {
            // Same as OK but with false, so ShowDialog returns false.
            window.DialogResult = false;
            window.Close();
        }
    }
}
