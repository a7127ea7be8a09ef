namespace BRASATEC.Desktop.Wpf.Lighthouse.Core.Windows {
    using System;
    using System.ComponentModel;
    using Prism.Commands;
    using Prism.Mvvm;
    using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

    /// <summary>
    /// The view model that provides data and behavior for the
    /// DisplayAttributeRanges.xaml dialog.
    /// </summary>
    public class RandomizedAttributeRangeWindowViewModel : BindableBase, IDataErrorInfo {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="RandomizedAttributeRangeWindowViewModel"/> class.
        /// </summary>
        private RandomizedAttributeRangeWindowViewModel() {
            // ObservesProperty re-queries CanExecute whenever either text changes. Without it, the
            // OK button would keep its first enabled state.
            this.CloseWindowOkCommand =
                new DelegateCommand(this.CloseWindowOkExecute, this.CloseWindowOkCanExecute)
                    .ObservesProperty<string>(() => this.FirstRandomAttText)
                    .ObservesProperty<string>(() => this.LastRandomAttText);

            this.CloseWindowCancelCommand =
                new DelegateCommand(this.CloseWindowCancelExecute);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RandomizedAttributeRangeWindowViewModel"/> class.
        /// </summary>
        /// <param name="firstAttribute">The starting point of the randomized range.</param>
        /// <param name="lastAttribute">The ending point of the randomized range.</param>
        public RandomizedAttributeRangeWindowViewModel(
            int firstAttribute,
            int lastAttribute
        )   // RandomizedAttributeRangeWindowViewModel
            : this() {   // RandomizedAttributeRangeWindowViewModel

            // Zero or negative values mean there is no range yet. The text is left null so the
            // validator reports the field as required instead of showing a 0.
            if (firstAttribute > 0) {   // if
                this.FirstRandomAttText = firstAttribute.ToString();
            }   // if
            if (lastAttribute > 0) {   // if
                this.LastRandomAttText = lastAttribute.ToString();
            }   // if
        }   // RandomizedAttributeRangeWindowViewModel

        #endregion Construction

        #region Randomized Attribute Range properties

        /// <returns>The starting point of the randomized range.</returns>
        public int FirstRandomAtt {
            get {
                if (!string.IsNullOrWhiteSpace(this.FirstRandomAttText)) {
                    // Text that is not a number falls back to 0, the same value as blank. Example:
                    // "abc" gives 0.
                    return int.TryParse(this.FirstRandomAttText, out int value) ? value : 0;
                }
                return 0;
            }
        }

        /// <returns>The ending point of the randomized range.</returns>
        public int LastRandomAtt {
            get {
                if (!string.IsNullOrWhiteSpace(this.LastRandomAttText)) {
                    return int.TryParse(this.LastRandomAttText, out int value) ? value : 0;
                }
                return 0;
            }
        }

        #endregion Randomized Attribute Range properties

        #region Validation

        /// <returns>Returns the error if any exist, null otherwise.  Not used.</returns>
        public string Error {
            get {
                return null;
            }
        }

        /// <summary>
        /// Performs a check to see if the column data being sent in is valid.
        /// </summary>
        /// <value>
        /// The validation error, if any.
        /// </value>
        public string this[string columnName] {
            // This validates one column and then always applies the cross-field check. An error in
            // either field can therefore also show on the other, for example "5" and "5" fail on
            // both.
            get {

                switch (columnName) {
                    case nameof(this.FirstRandomAttText):
                        if (string.IsNullOrWhiteSpace(this.FirstRandomAttText)) {   // if
                            return "First attribute is required.";
                        }   // if
                        else if (!int.TryParse(this.FirstRandomAttText, out int firstValue)) {   // if
                            return "First attribute must be a number.";
                        }   // if
                        else if (firstValue <= 0) {   // if
                            return "First attribute must be greater than 0.";
                        }   // if
                        break;

                    case nameof(this.LastRandomAttText):
                        if (string.IsNullOrWhiteSpace(this.LastRandomAttText)) {   // if
                            return "Last attribute is required.";
                        }   // if
                        else if (!int.TryParse(this.LastRandomAttText, out int lastValue)) {   // if
                            return "Last attribute must be a number.";
                        }   // if
                        else if (lastValue <= 0) {   // if
                            return "Last attribute must be greater than 0.";
                        }   // if
                        break;
                }   // switch

                // This also applies when both fields are invalid, because both then parse to 0. In
                // that case the per-field message returned above takes priority.
                if (this.FirstRandomAtt == this.LastRandomAtt) {   // if
                    return "First and last attributes must be different.";
                }   // if

                // If there are no errors, return nothing.
                return null;
            }   // get
        }   // this[]

        private string ValidateNumeric(string value) {   // ValidateNumeric
            return this[value];
        }   // ValidateNumeric

        #endregion Validation

        #region Properties

        #region FirstRandomAtt Property

        private string _firstRandomAttText;

        public string FirstRandomAttText {
            get {
                return this._firstRandomAttText;
            }
            set {
                if (this.SetProperty(ref _firstRandomAttText, value)) {   // if
                    this.ValidateNumeric(nameof(this.FirstRandomAttText));
                }   // if
            }   // set
        }   // FirstRandomAttText

        #endregion FirstRandomAtt Property

        #region LastRandomAtt Property

        private string _lastRandomAttText;

        public string LastRandomAttText {
            get {
                return this._lastRandomAttText;
            }
            set {
                if (this.SetProperty(ref _lastRandomAttText, value)) {   // if
                    this.ValidateNumeric(nameof(this.LastRandomAttText));
                }   // if
            }   // set
        }   // LastRandomAttText

        #endregion LastRandomAtt Property

        #endregion Properties

        #region Commands

        #region CloseWindowOk Command

        public DelegateCommand CloseWindowOkCommand { get; }

        /// <summary>
        /// OK is enabled only when both fields give no error. That requires two positive whole
        /// numbers that differ; their order is not checked.
        /// </summary>
        private bool CloseWindowOkCanExecute() {
            return this.ValidateNumeric(nameof(this.FirstRandomAttText)) == null && this.ValidateNumeric(nameof(this.LastRandomAttText)) == null;
        }

        private void CloseWindowOkExecute() {
            // Setting DialogResult already closes a modal WPF window. Close() also covers a window
            // shown without ShowDialog.
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }   // CloseWindowOkExecute

        #endregion CloseWindowOk Command

        #region CloseWindowCancel Command

        public DelegateCommand CloseWindowCancelCommand { get; }

        private void CloseWindowCancelExecute() {
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }   // CloseWindowCancelExecute

        #endregion CloseWindowCancel Command

        #endregion Commands
    }   // RandomizedAttributeRangeWindowViewModel
}   // namespace BRASATEC.Desktop.Wpf.Lighthouse.Core.Windows
