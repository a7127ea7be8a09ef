/*
 * Contract for a view that loads and saves its layout through the supplied application settings.
 */
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Application
{
    public interface IMainView
    {
        void LoadLayout(ILighthouseApplicationSettings applicationSettings);
        void SaveLayout(ILighthouseApplicationSettings applicationSettings);
    }
}
