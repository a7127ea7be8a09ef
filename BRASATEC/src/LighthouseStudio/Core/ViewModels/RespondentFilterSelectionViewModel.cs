/*
 * Builds one checkable item for each entry of a FilterList and pre-checks those whose names are in
 * the given list. It exposes the checked names and a text summary of their combined logic. When an
 * item's check state changes, it calls back into this view model, which marks itself dirty,
 * recomputes the tri-state select-all value and raises change notices for Filters and
 * FilterSummaryText. Setting SelectAllState to true or false pushes that value into every item, so
 * each item that changes fires the same callback. The constructor ends by clearing the dirty flag.
 */
using Prism.Mvvm;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BRASATEC.LighthouseStudio.Core.ViewModels;


internal class RespondentFilterSelectionViewModel
    : BindableBase, ISupportDirtyEvents
{
    private ObservableCollection<RespondentFilterSelectionItemViewModel> _filters;


    public RespondentFilterSelectionViewModel(FilterList filterList, IList<string> respFilter)
    {
        Filters = new();
        foreach (var item in filterList)
        {
            // A null respFilter leaves every item unchecked. The item stores its callback only
            // after setting IsChecked in its own constructor, so the initial check state never
            // triggers SetDirty.
            var viewModel = new RespondentFilterSelectionItemViewModel(item.Name, item.Logic, item.Comment, respFilter?.Contains(item.Name) ?? false, () =>
            {
                SetDirty();
                UpdateSelectAllState();
                RaisePropertyChanged(nameof(Filters));
                RaisePropertyChanged(nameof(FilterSummaryText));
            });

            Filters.Add(viewModel);
        }

        // All returns true on an empty sequence, so an empty filter list starts with the
        // select-all state true.
        UpdateSelectAllState();
        ClearDirty();
        RaisePropertyChanged(nameof(FilterSummaryText));
    }


    public IEnumerable<string> GetSelectedFilters()
    {
        // This is a deferred query, so it reads the check states when the caller enumerates it,
        // not when the method is called.
        return Filters.Where(x => x.IsChecked).Select(x => x.Name);
    }


    public ObservableCollection<RespondentFilterSelectionItemViewModel> Filters
    {
        get => _filters;
        set => SetProperty(ref _filters, value);
    }

    private bool? _selectAllState;
    public bool? SelectAllState
    {
        get => _selectAllState;
        // A null (indeterminate) value changes no items and is only stored. True or false runs
        // each changed item's callback, and that callback rewrites _selectAllState directly before
        // SetProperty runs here.
        set
        {
            if (value is not null)
            {
                if (value == true)
                {
                    foreach (var item in Filters)
                    {
                        item.IsChecked = true;
                    }
                }
                else
                {
                    foreach (var item in Filters)
                    {
                        item.IsChecked = false;
                    }
                }
            }

            SetProperty(ref _selectAllState, value);
            RaisePropertyChanged(nameof(Filters));
            RaisePropertyChanged(nameof(FilterSummaryText));
        }
    }



    public string FilterSummaryText
    {
        get
        {
            // The null-conditional check covers a null Filters. For example, with "Q1=1" and
            // "Q2>3" both checked, the summary ends in "(Q1=1) OR (Q2>3)".
            if (Filters?.Any(x => x.IsChecked) == true)
            {
                var matches = Filters.Where(x => x.IsChecked);
                // Count and Single each enumerate the deferred Where query again.
                if (matches.Count() == 1)
                {
                    return $"Respondents will be included if the following logic evaluates to true: {matches.Single().Logic}";
                }
                else
                {
                    return $"Respondents will be included if the following logic evaluates to true: {string.Join(" OR ", matches.Select(x => $"({x.Logic})"))}";
                }
            }
            else
            {
                return "All respondents will be included.";
            }
        }
    }



    #region ISupportDirtyEvents Members


    public event DirtyEventHandler? DirtyChanged;


    public bool IsDirty { get; private set; }


    public void SetDirty()
    {
        IsDirty = true;
        // IsDirty has just been set to true, so the Dirty arguments are always sent, and the event
        // fires on every call even when the view model is already dirty.
        DirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
    }


    public void ClearDirty()
    {
        IsDirty = false;
        DirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
    }


    #endregion



    /// <summary>
    /// Sets true when every item is checked, false when none is, and null when the items are mixed.
    /// It writes the backing field directly so that the SelectAllState setter does not push the
    /// value back into the items.
    /// </summary>
    private void UpdateSelectAllState()
    {
        if (Filters.All(e => e.IsChecked))
        {
            _selectAllState = true;
        }
        else if (Filters.All(e => !e.IsChecked))
        {
            _selectAllState = false;
        }
        else
        {
            _selectAllState = null;
        }

        RaisePropertyChanged(nameof(SelectAllState));
    }



    /// <summary>
    /// Holds one filter's name, logic and comment, plus a check state that reports changes to the
    /// owner through the supplied action.
    /// </summary>
    public class RespondentFilterSelectionItemViewModel : BindableBase
    {
        public RespondentFilterSelectionItemViewModel(string name, string logic, string comment, bool isChecked, Action? checkedChangedAction)
        {
            Name = name;
            Logic = logic;
            Comment = comment;
            IsChecked = isChecked;

            _isCheckedChangedAction = checkedChangedAction;
        }


        private readonly Action? _isCheckedChangedAction;


        public string Name { get; }

        public string Logic { get; }

        public string Comment { get; }


        private bool _isChecked;
        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                // SetProperty returns true only when the value actually changes, so assigning the
                // current value does not call the owner back.
                if (SetProperty(ref _isChecked, value))
                {
                    _isCheckedChangedAction?.Invoke();
                }
            }
        }
    }
}
