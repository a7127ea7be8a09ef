/*
 * Bindable item pairing a response-type value with a display name and an advanced-options command;
 * only ResponseTypeEnum raises change notification when it is set.
 */
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Desktop.Wpf.Application;

namespace BRASATEC.LighthouseStudio.ViewModels.Cbc.UserControls
{
    public class ResponseTypeViewModel : ViewModelBase
    {
        private CbcResponseType _responseTypeEnum;

        public CbcResponseType ResponseTypeEnum
        {
            get => _responseTypeEnum;
            set
            {
                _responseTypeEnum = value;
                RaisePropertyChanged(nameof(ResponseTypeEnum));
            }
        }

        public string Name { get; set; }

        public BasicCommand ShowAdvancedOptionsCommand { get; set; }
    }
}
