/*
 * Bindable checkbox model that raises change notifications for IsChecked and IsEnabled, and calls
 * a supplied callback each time IsChecked actually changes value. The callback runs after the
 * PropertyChanged notification for IsChecked, and setting the same value again does nothing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Prism.Mvvm;

namespace BRASATEC.Desktop.Wpf.Application
{
    /// <summary>
    /// Variation of a CheckBoxOption that invokes an action when IsChecked changed.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ActionCallbackCheckBoxOption : BindableBase
    {
        private readonly Action _onCheckedChangedAction;
        private bool _isChecked;
        private bool _isEnabled = true;

        public string Label { get; private set; }
        public int Index { get; private set; }

        public ActionCallbackCheckBoxOption(string label, bool isChecked, Action onCheckedChangedAction, int index = -1, bool isEnabled = true)
        {
            Label = label;
            // IsChecked is assigned before the callback field is set, so the initial value never
            // triggers the callback; moving this line below the field assignment would fire the
            // callback during construction whenever isChecked is true.
            IsChecked = isChecked;
            _onCheckedChangedAction = onCheckedChangedAction;
            Index = index;
            IsEnabled = isEnabled;
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (SetProperty(ref _isChecked, value))
                {
                    _onCheckedChangedAction?.Invoke();
                }
            }
        }

        /// <summary>
        /// Enables and disables the editing of the checkbox.
        /// </summary>
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { SetProperty(ref _isEnabled, value); }
        }
    }
}
