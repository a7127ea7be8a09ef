/*
 * Pairs a responsive display mode with a display name, without change notifications.
 */
using Prism.Mvvm;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.Cbc
{
    public class ResponsiveDisplayModeViewModel : BindableBase
    {
        public ResponsiveDisplayMode Mode { get; set; }
        public string Name { get; set; }
    }
}
