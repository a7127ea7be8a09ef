/*
 * Runs a dialog in which the user picks one string from a non-empty list. OK is enabled only while
 * an item is selected, and each check of that rule also sets the error text to the prompt or
 * clears it. Both commands set the current dialog window's result and then close it.
 */
namespace BRASATEC.LighthouseStudio.Core.ViewModels {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Prism.Commands;
    using Prism.Mvvm;

    using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

    internal class SelectItemFromListWindowViewModel : BindableBase {
        private readonly string _noSelectedItemText;

        private string _selectedItem;

        private string _errorText;

        /// <summary>
        /// ObservesProperty makes Prism re-check OK's CanExecute whenever SelectedItem raises a
        /// change.
        /// </summary>
        private SelectItemFromListWindowViewModel() {
            this.CloseWindowOkCommand = new DelegateCommand(this.CloseWindowOkExecute, this.CloseWindowOkCanExecute);
            _ = this.CloseWindowOkCommand.ObservesProperty(() => this.SelectedItem);

            this.CloseWindowCancelCommand = new DelegateCommand(this.CloseWindowCancelExecute);
        }

        public SelectItemFromListWindowViewModel(
            string windowTitle,
            string headerText,
            IEnumerable<string> items,
            string noSelectedItemText = default)
            : this() {
            this.WindowTitle = windowTitle;
            this.HeaderText = headerText;

            if (items == null) {
                throw new ArgumentNullException(nameof(items));
            }

            // The sequence is stored as given, so a lazy one is enumerated again by anything that
            // binds to Items.
            if (!items.Any()) {
                throw new ArgumentException(message: "The items list is empty", paramName: nameof(items));
            }

            this.Items = items;

            // A null argument falls back to the built-in prompt.
            this._noSelectedItemText = noSelectedItemText ?? "Please select an item";

            // Makes bound controls ask CanExecute, which fills ErrorText with the prompt before
            // anything is selected.
            this.CloseWindowOkCommand.RaiseCanExecuteChanged();
        }

        public string WindowTitle { get; }

        public string HeaderText { get; }

        public IEnumerable<string> Items { get; }

        public string SelectedItem {
            get => this._selectedItem;
            set => this.SetProperty(ref this._selectedItem, value);
        }

        public string ErrorText {
            get => this._errorText;
            set => this.SetProperty(ref this._errorText, value);
        }

        public DelegateCommand CloseWindowOkCommand { get; }

        /// <summary>
        /// Has a side effect: each check rewrites ErrorText, prompt when nothing is selected and
        /// empty otherwise.
        /// </summary>
        private bool CloseWindowOkCanExecute() {
            if (this.SelectedItem == null) {
                this.ErrorText = _noSelectedItemText;
                return false;
            }

            this.ErrorText = string.Empty;

            return true;
        }

        /// <summary>
        /// The result is set before Close so that the dialog's caller reads true.
        /// </summary>
        private void CloseWindowOkExecute() {
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;

            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        public DelegateCommand CloseWindowCancelCommand { get; }

        /// <summary>
        /// Closes with a false result whatever is selected.
        /// </summary>
        private void CloseWindowCancelExecute() {
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;

            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }
    }
}
