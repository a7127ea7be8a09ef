/*
 * Bindable pairing of a responsive display mode value with its display name.
 */
using BRASATEC.Desktop.Wpf.Application;

namespace BRASATEC.LighthouseStudio.ViewModels.Cbc.UserControls
{
    public class ResponsiveDisplayModeViewModel : ViewModelBase
    {
        public ResponsiveDisplayMode Mode { get; set; }

        public string Name { get; set; }
    }
}
