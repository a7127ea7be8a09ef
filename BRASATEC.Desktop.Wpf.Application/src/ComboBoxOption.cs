using System.Diagnostics.CodeAnalysis;
using Prism.Mvvm;

namespace BRASATEC.Desktop.Wpf.Application
{
    /// <summary>
    /// A concrete representation of a combo box preference; this class is useful for databinding myPreference entries
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ComboBoxOption : BindableBase
    {
        /// <summary>
        /// Unlike the checkbox options, IsEnabled starts false, so the combo box is disabled until
        /// it is set.
        /// </summary>
        private bool _isEnabled;

        public string Name { get; set; }

        public object Value { get; set; }

        /// <summary>
        /// Enables and disables the editing of the combo box.
        /// </summary>
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { SetProperty(ref _isEnabled, value); }
        }
    }
}
