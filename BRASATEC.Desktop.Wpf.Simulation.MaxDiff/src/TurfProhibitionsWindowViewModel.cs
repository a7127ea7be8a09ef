/*
 * Backs a window for editing TURF prohibitions. Each prohibition is held as a ProhibitionGroup
 * whose entries are "n. label" strings, with n the one-based item number. Design prohibitions from
 * the exercise are shown grouped by item. The user ticks items in SelectedItemsCollection and adds
 * them as a new keyed group, or deletes a group after confirmation. GetProhibitions converts the
 * current groups back into zero-based MaxDiffTurfProhibition objects by parsing those number
 * prefixes. Save and Cancel close the window with a true or false dialog result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.Wpf.Simulation.MaxDiff;

internal class TurfProhibitionsWindowViewModel : BindableBase
{
    /// <summary>
    /// Item labels by zero-based index. Every displayed entry is built from this array as "index+1.
    /// label", and GetProhibitions parses that format.
    /// </summary>
    private readonly string[] _itemLabels;

    private TurfProhibitionsWindowViewModel()
    {
        AddTurfProhibitionCommand = new DelegateCommand(AddTurfProhibitionExecute, AddTurfProhibitionCanExecute);
        DeleteTurfProhibitionCommand = new DelegateCommand<String>(DeleteTurfProhibitionExecute);
        CloseWindowSaveCommand = new DelegateCommand<Window>(CloseWindowSaveExecute);
        CloseWindowCancelCommand = new DelegateCommand<Window>(CloseWindowCancelExecute);
    }

    public TurfProhibitionsWindowViewModel(IMaxDiffSimulationExerciseInfo exercise, IList<MaxDiffTurfProhibition> prohibitions) : this()
    {
        _itemLabels = exercise.ItemLabels.AsArray();
        // Each design pair is added in both directions and grouped by its first item, so every
        // item lists all items paired with it. For example, pair (0, 2) puts "3. C" under "1. A"
        // and "1. A" under "3. C".
        DesignProhibitions =
            exercise.DesignProhibitions.SelectMany(p => new[] { (first: p.FirstItem, second: p.SecondItem), (first: p.SecondItem, second: p.FirstItem) })
                .GroupBy(x => x.first)
                .Select(g => new ProhibitionGroup($"{g.Key + 1}. {_itemLabels[g.Key]}", g.Select(x => $"{x.second + 1}. {_itemLabels[x.second]}")));
        var collection = new ObservableCollection<ProhibitionGroup>();
        // Existing prohibitions get keys numbered by position, from "Prohibition 1" upward. Null
        // or empty input leaves the list empty.
        if (prohibitions != null && prohibitions.Any())
        {
            for (int i = 0; i < prohibitions.Count; i++)
            {
                var key = $"Prohibition {i + 1}";
                var groups = prohibitions[i].Select(x => $"{x + 1}. {_itemLabels[x]}");
                collection.Add(new ProhibitionGroup(key, groups));
            }
        }
        TurfProhibitions = collection;
        // Creates one unchecked checkbox per item, carrying the item's zero-based index. Each
        // toggle re-evaluates whether Add may run.
        SelectedItemsCollection = new ObservableCollection<ActionCallbackCheckBoxOption>(_itemLabels.Select((x, i) =>
            new ActionCallbackCheckBoxOption(x, false, () =>
            {
                AddTurfProhibitionCommand.RaiseCanExecuteChanged();
            }, i, true)));
    }

    public List<MaxDiffTurfProhibition> GetProhibitions()
    {
        // Reads the number before the first "." of each entry and subtracts one, so "3. C" gives
        // index 2. Entries must therefore keep the "n. label" format.
        return TurfProhibitions.Select(x => new MaxDiffTurfProhibition(x.Items.Select(y => int.Parse(y.Split('.')[0]) - 1).ToArray())).ToList();
    }

    public IEnumerable<ProhibitionGroup> DesignProhibitions { get; }

    public ObservableCollection<ProhibitionGroup> TurfProhibitions { get; }

    public ObservableCollection<ActionCallbackCheckBoxOption> SelectedItemsCollection { get; }

    public DelegateCommand AddTurfProhibitionCommand { get; }

    private bool AddTurfProhibitionCanExecute()
    {
        var indeces = SelectedItemsCollection.Where(x => x.IsChecked).Select(x => x.Index).ToArray();
        System.Diagnostics.Trace.WriteLine($"Selected items: {string.Join(",", indeces)}");
        // Adding needs at least two ticked items but not all of them. With five items, ticking two
        // to four enables Add.
        return indeces.Length >= 2 && indeces.Length < SelectedItemsCollection.Count;
    }

    private void AddTurfProhibitionExecute()
    {
        var selections = SelectedItemsCollection.Where(x => x.IsChecked);
        // Keys start from the current count and skip any number already in use, so every key is
        // unique. Deletion removes the group with that key.
        var number = TurfProhibitions.Count() + 1;
        while (TurfProhibitions.Any(x => x.Key == $"Prohibition {number}"))
        {
            number++;
        }
        var key = $"Prohibition {number}";
        // Entries are ordered by item index, whatever order the boxes were ticked in.
        var groups = selections.OrderBy(x => x.Index).Select(x => $"{x.Index + 1}. {_itemLabels[x.Index]}");
        TurfProhibitions.Add(new ProhibitionGroup(key, groups));
        // Unticks every item so the next prohibition starts from an empty selection, then
        // re-evaluates Add.
        foreach (var item in SelectedItemsCollection)
        {
            item.IsChecked = false;
        }
        AddTurfProhibitionCommand.RaiseCanExecuteChanged();
        RaisePropertyChanged(nameof(TurfProhibitions));
        RaisePropertyChanged(nameof(SelectedItemsCollection));
    }

    public DelegateCommand<string> DeleteTurfProhibitionCommand { get; }

    private void DeleteTurfProhibitionExecute(string key)
    {
        // The message box blocks until it is answered, and any answer other than Yes leaves the
        // list unchanged.
        if (System.Windows.MessageBox.Show("Are you sure you want to delete this prohibition?", "Delete Prohibition", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
        {
            var item = TurfProhibitions.FirstOrDefault(x => x.Key == key);
            // An unknown key removes nothing. Keys are unique, so at most one group is removed.
            if (item != null)
            {
                TurfProhibitions.Remove(item);
            }
            AddTurfProhibitionCommand.RaiseCanExecuteChanged();
            RaisePropertyChanged(nameof(TurfProhibitions));
        }
    }

    private string _errorText;

    public string ErrorText
    {
        get => _errorText;
        set => SetProperty(ref _errorText, value);
    }

    public DelegateCommand<Window> CloseWindowSaveCommand { get; }
    [ExcludeFromCodeCoverage]
    private void CloseWindowSaveExecute(Window window)
    {
        // A null window does nothing. Otherwise DialogResult true makes the caller's ShowDialog
        // return true before the window closes.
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
        // Same as Save but with false, so ShowDialog returns false.
        if (window != null)
        {
            window.DialogResult = false;
            window.Close();
        }
    }
}
