using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Wpf.Application;

namespace LighthouseStudio.Core.ViewModels
{
    /// <summary>
    /// A view model which exposes checkbox options for use as a list
    /// </summary>
    public class CheckBoxListViewModel : BindableBase
    {
        /// <summary>
        /// Three-state: true when all items are checked, false when none are, null when mixed.
        /// </summary>
        private bool? _selectAllState;
        private ObservableCollection<CheckBoxOption> _items;

        private CheckBoxListViewModel()
        {
            CloseWindowOkCommand = new DelegateCommand<System.Windows.Window>(CloseWindowOk);
            CloseWindowCancelCommand = new DelegateCommand<System.Windows.Window>(CloseWindowCancel);
            _items = new ObservableCollection<CheckBoxOption>();
        }

        public CheckBoxListViewModel(string instructions, string caption, string itemHeaderLabel, IList<string> items, IList<int> checkedItems = null) : this()
        {
            Instructions = instructions;
            Caption = caption;
            ItemHeaderLabel = itemHeaderLabel;

            for(int i = 0; i < items.Count; i++)
            {
                // Indices in checkedItems that are out of range are ignored, and the same index
                // twice only checks it once.
                var checkBoxOption = new CheckBoxOption(items[i], checkedItems?.Contains(i) ?? false, i, true);
                // Any item toggle recomputes the select-all state; the handler ignores its
                // arguments, so nulls are passed.
                checkBoxOption.IsDirtyChanged += (o, e) =>
                {
                    Items_CollectionChanged(null, null);
                };
                _items.Add(checkBoxOption);
            }

            // Sets the initial select-all state from the preset checks before the view binds.
            Items_CollectionChanged(null, null);
        }

        /// <summary>
        /// The instructions for the user for the action being taken
        /// </summary>
        public string Instructions { get; }

        /// <summary>
        /// The title text to be used for the owner window
        /// </summary>
        public string Caption { get; }

        /// <summary>
        /// The label text for the item header
        /// </summary>
        public string ItemHeaderLabel { get; }

        /// <summary>
        /// Whether to select all check boxes in the items or not. `null` means leave as-is.
        /// </summary>
        public bool? SelectAllState
        {
            get => _selectAllState;
            set
            {
                // Null comes back from the view's third checkbox state and leaves the items
                // unchanged.
                if(value != null)
                {
                    if(value.Value)
                    {
                        foreach(var item in this.Items)
                        {
                            item.IsChecked = true;
                        }
                    }
                    else
                    {
                        foreach(var item in this.Items)
                        {
                            item.IsChecked = false;
                        }
                    }
                }
                // Stored as given even when items were changed, so the header reflects the user's
                // click until an item event recomputes it.
                this._selectAllState = value;
                this.RaisePropertyChanged(nameof(SelectAllState));
                // Raising Items makes the list refresh after a bulk check or uncheck.
                this.RaisePropertyChanged(nameof(Items));
            }
        }

        /// <summary>
        /// The indices of the items which have been checked
        /// </summary>
        public IEnumerable<int> SelectedItemIndices => Items?.Where(x => x.IsChecked).Select(x => x.Index);

        /// <summary>
        /// The options which can be checked by the user
        /// </summary>
        public ObservableCollection<CheckBoxOption> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        #region Commands

        public DelegateCommand<System.Windows.Window> CloseWindowOkCommand { get; }

        public void CloseWindowOk(System.Windows.Window window)
        {
            if(window != null)
            {
                window.DialogResult = true;
                window.Close();
            }
        }

        public DelegateCommand<System.Windows.Window> CloseWindowCancelCommand { get; }

        public void CloseWindowCancel(System.Windows.Window window)
        {
            if(window != null)
            {
                window.DialogResult = false;
                window.Close();
            }
        }

        #endregion

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // With no items, All is true, so an empty list reports every item as checked.
            if(_items.All(x => x.IsChecked))
            {
                // Written to the field, not the property, so the items are not rechecked in a
                // loop.
                _selectAllState = true;
            }
            else if(_items.All(x => !x.IsChecked))
            {
                _selectAllState = false;
            }
            else
            {
                _selectAllState = null;
            }
            this.RaisePropertyChanged(nameof(SelectAllState));
        }
    }
}
