/*
 * One selectable licensing mode: its enum value, display name and checked state, with change
 * notification on Name and IsChecked. SawtoothAccountViewModel hands the command in rather than it
 * being created here.
 */
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Licensing.LicenseManager;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Modules.Licensing.ViewModels
{
    public class LicensingModeViewModel : BindableBase
    {
        private string _name;

        private bool _isChecked;

        public DelegateCommand<string> LicenseModeChangedCommand { get; set; }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public LicensingMode LicensingMode { get; set; }

        public bool IsChecked
        {
            get => _isChecked;
            set => SetProperty(ref _isChecked, value);
        }
    }
}
