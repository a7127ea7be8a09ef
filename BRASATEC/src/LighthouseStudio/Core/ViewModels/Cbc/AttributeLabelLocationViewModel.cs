/*
 * Pairs an attribute label location with a display name; neither property raises change
 * notifications.
 */
using Prism.Mvvm;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.Cbc
{
    public class AttributeLabelLocationViewModel : BindableBase
    {
        public AttributeLabelLocation Location { get; set; }
        public string Name { get; set; }
    }
}
