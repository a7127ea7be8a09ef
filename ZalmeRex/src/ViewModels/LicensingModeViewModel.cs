/*
 * Represents one selectable licensing mode: its display name, the enum value it stands for and
 * whether it is current. The account view model assigns the shared command, whose handler finds
 * the mode by Name.
 */
using Prism.Commands;
using Prism.Mvvm;
using ZalmeRex.Core;

namespace ZalmeRex.ViewModels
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
