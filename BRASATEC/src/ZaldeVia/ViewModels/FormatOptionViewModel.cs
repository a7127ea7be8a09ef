/*
 * Pairs a display name with a MergedRowsMultipleItemStyle for a bindable list of format choices.
 */
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class FormatOptionViewModel : ViewModelBase
    {
        public string Name { get; set; }
        public MergedRowsMultipleItemStyle Style { get; set; }
    }
}
