/*
 * Backs a dialog where the user edits the item labels of a MaxDiff exercise, wrapping each label
 * in a nested view model that validates it. Every label edit and every add or remove in the
 * collection calls ValidateItems. That method re-raises Error and re-evaluates the OK command, so
 * OK is enabled only while no label is null, empty or whitespace. The OK and Cancel commands take
 * the window as their parameter and close it with a dialog result of true or false.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;
using IDataErrorInfo = System.ComponentModel.IDataErrorInfo;

namespace BRASATEC.Desktop.Wpf.Simulation.MaxDiff
{
    internal class ItemInfoWindowViewModel : BindableBase, IDataErrorInfo
    {
        public class ItemViewModel : BindableBase, IDataErrorInfo
        {
            private string _label;

            private readonly Action _onErrorChanged;

            /// <summary>
            /// onErrorChanged lets the parent re-validate the whole list when this label changes; a
            /// null callback is allowed and simply skipped.
            /// </summary>
            public ItemViewModel(string label, Action onErrorChanged)
            {
                _label = label;
                _onErrorChanged = onErrorChanged;
            }

            public string Label { 
                get => _label; 
                set
                {
                    // Notifications fire only when the value actually changed, so assigning the
                    // same text does not trigger re-validation.
                    if(SetProperty(ref _label, value))
                    {
                        _onErrorChanged?.Invoke();
                        RaisePropertyChanged(nameof(Error));
                    }
                }
            }

            public string this[string columnName]
            {
                get {
                    switch (columnName)
                    {
                        case nameof(Label):
                            return string.IsNullOrWhiteSpace(Label) ? "Label cannot be empty." : null;
                        default:
                            return null;
                    }
                }
            }

            public string Error
            {
                get { return this[nameof(Label)]; }
            }
        }

        private ObservableCollection<ItemViewModel> _items;
        public ObservableCollection<ItemViewModel> Items
        {
            get => _items;
            private set => SetProperty(ref _items, value);
        }
        private ItemInfoWindowViewModel()
        {
            // CanExecute ignores its window argument and checks the whole list; a null Error
            // counts as no error.
            CloseWindowOKCommand = new DelegateCommand<Window>(CloseWindowOKExecute, (w) => string.IsNullOrEmpty(Error));
            // Replacing the Items collection re-evaluates OK; edits inside the existing collection
            // are covered by ValidateItems instead.
            CloseWindowOKCommand.ObservesProperty(() => Items);
            CloseWindowCancelCommand = new DelegateCommand<Window>(CloseWindowCancelExecute);
        }

        /// <summary>
        /// Chains to the private constructor first, so the commands exist before Items is assigned
        /// and before any validation callback can reach CloseWindowOKCommand.
        /// </summary>
        public ItemInfoWindowViewModel(IMaxDiffExerciseInfo exerciseInfo) : this()
        {
            Items = new ObservableCollection<ItemViewModel>(
                    exerciseInfo.ItemLabels.Select(x => new ItemViewModel(x, ValidateItems)) 
            );
            Items.CollectionChanged += (sender, args) => ValidateItems();

        }

        public string this[string propertyName]
        {
            get
            {
                switch (propertyName)
                {
                    case nameof(Items):
                        // For example, labels "A" and " " produce the message, because a
                        // whitespace-only label counts as blank.
                        return Items.Any(x => string.IsNullOrWhiteSpace(x.Label)) ? "Items cannot contain blank labels." : null;
                    default:
                        return null;
                }
            }
        }

        public string Error
        {
            get { return this[nameof(Items)]; }
        }

        private void ValidateItems()
        {
            RaisePropertyChanged(nameof(Error));
            CloseWindowOKCommand.RaiseCanExecuteChanged();
        }

        public DelegateCommand<Window> CloseWindowOKCommand { get; }

        [ExcludeFromCodeCoverage]
        private void CloseWindowOKExecute(Window window)
        {
            if (window != null)
            {
                // Setting DialogResult requires that the window was opened with ShowDialog; WPF
                // throws otherwise.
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
                window.DialogResult = false;
                window.Close();
            }
        }

    }
}
