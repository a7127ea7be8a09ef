/*
 * Backs a settings dialog that lists scenarios as checkable items and allows saving only when at
 * least one checked item is also valid. The public constructor wraps each dictionary entry in a
 * SelectionItem and subscribes to its PropertyChanged, so any item change re-queries the save
 * command's CanExecute. That check reads Error, which goes through the IDataErrorInfo indexer.
 * Both commands take the Window as their parameter, set its DialogResult and close it, so the
 * caller sees true for save and false for cancel.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using Prism.Commands;
using Prism.Mvvm;

namespace BRASATEC.Desktop.Wpf.Simulation.MaxDiff;

internal class ExcelReportSettingsWindowViewModel : BindableBase, IDataErrorInfo
{
    private ObservableCollection<SelectionItem> _selectedScenarios = new ObservableCollection<SelectionItem>();

    private ExcelReportSettingsWindowViewModel()
    {
        // This runs first through this(), so the command exists before the item handlers that call
        // RaiseCanExecuteChanged on it are attached.
        CloseWindowSaveCommand = new DelegateCommand<Window>(CloseWindowSaveExecute, w => string.IsNullOrEmpty(Error));
        CloseWindowCancelCommand = new DelegateCommand<Window>(CloseWindowCancelExecute);
    }

    public ExcelReportSettingsWindowViewModel(Dictionary<string, (bool loadedInMemory, bool isClaritasAlgorithm, bool isValid)> selectedScenarios)
        : this()
    {
        // A null dictionary leaves the list empty, so Error returns the message and save stays
        // disabled.
        if (selectedScenarios is not null)
        {
            foreach (var kvp in selectedScenarios)
            {
                var item = new SelectionItem(kvp.Key, kvp.Value.loadedInMemory, kvp.Value.isClaritasAlgorithm, kvp.Value.isValid);
                item.PropertyChanged += (s, e) => CloseWindowSaveCommand.RaiseCanExecuteChanged();
                _selectedScenarios.Add(item);
            }
        }
    }

    /// <inheritdoc />
    public string this[string propertyName]
    {
        get
        {
            if (propertyName == nameof(SelectedScenarios))
            {
                // For example, one item checked but invalid and another valid but unchecked still
                // yields the message.
                if (!SelectedScenarios.Any(x => x.IsChecked && x.IsValid))
                {
                    return "At least one valid scenario must be selected.";
                }
            }

            // Any other property name, or a satisfied rule, returns null, which means no error.
            return null;
        }
    }

    public string Error => this[nameof(SelectedScenarios)];

    public ObservableCollection<SelectionItem> SelectedScenarios { get => _selectedScenarios; private set => SetProperty(ref _selectedScenarios, value); }

    public DelegateCommand<Window> CloseWindowSaveCommand { get; }

    [ExcludeFromCodeCoverage]
    private void CloseWindowSaveExecute(Window window)
    {
        if (window is not null)
        {
            window.DialogResult = true;
            window.Close();
        }
    }

    public DelegateCommand<Window> CloseWindowCancelCommand { get; }

    [ExcludeFromCodeCoverage]
    private void CloseWindowCancelExecute(Window window)
    {
        if (window is not null)
        {
            window.DialogResult = false;
            window.Close();
        }
    }
}
