using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Modules.Application
{
    /// <summary>
    /// Interface of the application main view.
    /// </summary>
    public interface IMainView
    {
        /// <summary>
        /// Loads the layout.
        /// </summary>
        /// <param name="applicationSettings">Settings with layout definition.</param>
        void LoadLayout(ILighthouseApplicationSettings applicationSettings);

        /// <summary>
        /// Saves the layout to the settings.
        /// </summary>
        /// <param name="applicationSettings">Settings to save layout to.</param>
        void SaveLayout(ILighthouseApplicationSettings applicationSettings);
    }
}
