/*
 * Builds a checkable list of filter view models from the available filters and checks those whose
 * names appear in the checked list. Each filter's logic is compiled against the active respondents
 * table. Any compile error is stored on the item, and the item is unchecked. Check changes on an
 * item go through CheckChanged in the list to the caller's callback, which is attached only after
 * this first validation.
 */
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.Desktop.Wpf.Application;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.ZaldeVia.ViewModels
{
    internal class FiltersListViewModel : ViewModelBase
    {
        private readonly Action _checkChangedAction;

        public FiltersListViewModel(List<Filter> filtersAvailable, List<string> filtersChecked, Action itemCheckedAction)
        {
            // ToList builds the items once, so RefreshFilters and bindings work on the same
            // objects. IsChecked is set before CheckChangedAction in the initializer, so the
            // starting state fires no callback.
            this.Filters = filtersAvailable.Select(filter => new FilterViewModel
            {
                Name = filter.Name,
                Logic = filter.Logic,
                Comment = filter.Comment,
                IsChecked = filtersChecked.Contains(filter.Name),
                CheckChangedAction = CheckChanged
            }).ToList();
            // This runs before the callback field is set, so filters unchecked here for errors
            // reach CheckChanged but call nothing outside.
            this.RefreshFilters();
            this._checkChangedAction = itemCheckedAction;
        }

        /// <summary>
        /// Passes item changes on to the caller and does nothing while the callback is null.
        /// </summary>
        private void CheckChanged()
        {
            this._checkChangedAction?.Invoke();
        }

        public IEnumerable<FilterViewModel> Filters { get; set; }

        public void RefreshFilters()
        {
            foreach (FilterViewModel filter in this.Filters)
            {
                // Null means the logic compiled. A HasError message or an exception message
                // replaces it.
                string error = null;
                try
                {
                    // Clearing first keeps an error left from earlier work from being blamed on
                    // this filter.
                    RespondentsDataTable.ActiveRespondentsDataTable.ClearLastError();
                    RespondentsDataTable.ActiveRespondentsDataTable.CompileFilter(filter.Logic);
                    if (RespondentsDataTable.ActiveRespondentsDataTable.HasError)
                    {
                        error = RespondentsDataTable.ActiveRespondentsDataTable.LastError;
                    }
                }
                catch (Exception ex)
                {
                    error = ex.Message;
                }

                filter.FilterErrorText = error;
                // Cleared again so the test compile leaves no error behind on the shared table.
                RespondentsDataTable.ActiveRespondentsDataTable.ClearLastError();

                if (filter.FilterErrorText != null)
                {
                    // A filter that can't compile is never left checked. If it was checked, this
                    // fires the change callback.
                    filter.IsChecked = false;
                }

            }
        }
    }

    internal class FilterViewModel : ViewModelBase
    {
        private string _filterErrorText;

        public string FilterErrorText
        {
            get => this._filterErrorText;
            set
            {
                this._filterErrorText = value;
                this.RaisePropertyChanged(nameof(FilterErrorText));
            }
        }

        private bool _isChecked;

        public bool IsChecked
        {
            get => this._isChecked;
            set
            {
                bool priorValue = this._isChecked;
                this._isChecked = value;
                // The callback fires only on a real change, such as false to true, while
                // PropertyChanged is raised on every set.
                if (this._isChecked != priorValue)
                {
                    this.CheckChangedAction?.Invoke();
                }
                this.RaisePropertyChanged(nameof(IsChecked));
            }
        }

        private string _name;
        private string _logic;
        private string _comment;

        public string Name
        {
            get => this._name;
            set
            {
                this._name = value;
                this.RaisePropertyChanged(nameof(Name));
            }
        }

        public string Logic
        {
            get => this._logic;
            set
            {
                this._logic = value;
                this.RaisePropertyChanged(nameof(Logic));
            }
        }
        public string Comment
        {
            get => this._comment;
            set
            {
                this._comment = value;
                this.RaisePropertyChanged(nameof(Comment));
            }
        }

        public System.Action CheckChangedAction { get; set; }
    }
}
