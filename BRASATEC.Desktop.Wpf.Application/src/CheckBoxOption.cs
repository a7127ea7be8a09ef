using System;
using System.Diagnostics.CodeAnalysis;
using Prism.Mvvm;

namespace BRASATEC.Desktop.Wpf.Application
{
    /// <summary>
    /// A concrete representation of a boolean preference; this class is useful for databinding myPreference entries
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class CheckBoxOption : BindableBase
    {
        private bool _isChecked;
        private bool _isDirty;
        private bool _isEnabled = true;

        public string Label { get; private set; }
        public int Index { get; private set; }

        public CheckBoxOption(string label, bool isChecked, int index = -1, bool isEnabled = true)
        {
            Label = label;
            IsChecked = isChecked;
            Index = index;
            IsEnabled = isEnabled;
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            // IsDirty becomes true on the first actual change and stays true; setting the same
            // value or changing back never clears it, only an outside write to IsDirty does.
            set { IsDirty |= SetProperty(ref _isChecked, value); }
        }

        /// <summary>
        /// Enables and disables the editing of the checkbox.
        /// </summary>
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { SetProperty(ref _isEnabled, value); }
        }

        public event EventHandler IsDirtyChanged;

        public bool IsDirty
        {
            get { return _isDirty; }
            // IsDirtyChanged fires only when IsDirty actually flips.
            set { if (SetProperty(ref _isDirty, value)) IsDirtyChanged?.Invoke(this, EventArgs.Empty); }
        }
    }
}
