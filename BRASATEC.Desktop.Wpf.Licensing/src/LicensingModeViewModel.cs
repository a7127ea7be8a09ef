using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Licensing.LicenseManager;

namespace BRASATEC.Desktop.Wpf.Licensing
{
    /// <summary>
    ///     This class represents the ViewModel for one of the licensing modes.  It is only meant to represent a single
    ///     radio button that is meant to be shown in a GridView.
    /// </summary>
    public class LicensingModeViewModel : BindableBase
    {
        private LicensingMode _licensingMode;
        private string _name;
        private bool _isChecked;

        public LicensingMode LicensingMode
        {
            get => _licensingMode;
            set => SetProperty(ref _licensingMode, value);
        }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public bool IsChecked
        {
            get => _isChecked;
            set => SetProperty(ref _isChecked, value);
        }

        /// <summary>
        /// Shared with the parent view model so every radio button calls the same handler.
        /// </summary>
        public DelegateCommand<string> LicenseModeChangedCommand { get; set; }
    }
}
