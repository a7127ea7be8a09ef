/*
 * Pairs a choice task response type with a display name and a command for advanced options.
 */
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Data.Cbc.Abstractions;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.Cbc
{
    public class ResponseTypeViewModel : BindableBase
    {
        private CbcChoiceTaskResponseType _responseType;

        public CbcChoiceTaskResponseType ResponseType
        {
            get => _responseType;
            // SetProperty notifies only when the value actually changes, while Name and the
            // command never notify.
            set => SetProperty(ref _responseType, value);
        }
        public string Name { get; set; }
        public DelegateCommand ShowAdvancedOptionsCommand { get; set; }

    }
}
