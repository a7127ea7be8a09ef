/*
 * Bindable pairing of an attribute label location value with its display name.
 */
using BRASATEC.Desktop.Wpf.Application;

namespace BRASATEC.LighthouseStudio.ViewModels.Cbc.UserControls
{
    public class AttributeLabelLocationViewModel : ViewModelBase
    {
        public AttributeLabelLocation Location { get; set; }

        public string Name { get; set; }
    }
}
