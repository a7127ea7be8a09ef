/*
 * Pairs a display name with a MergedRowsMultipleItemStyle value so format choices can be listed
 * and bound, with each change raising notifications through SetProperty.
 */
using Prism.Mvvm;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.Cbc
{
    public class CbcMergedRowFormatOptionViewModel : BindableBase
    {
        private string _name = string.Empty;
        public string Name 
        { 
            get => _name; 
            set => SetProperty(ref _name, value);
        }

        private MergedRowsMultipleItemStyle _style;
        public MergedRowsMultipleItemStyle Style 
        { 
            get => _style; 
            set => SetProperty(ref _style, value);
        }

    }
}
