/*
 * Adds WinForms-specific values to the shared application settings: form state manager, project
 * folder, recently used list, startup option and editor font.
 */
using System.Drawing;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.WinForms.Application
{
    public interface IWinFormsApplicationSettings : IApplicationSettings
    {
        IFormStateManager FormStateManager { get; }
        string ProjectFolder { get; set; }

        string[] MostRecentlyUsed { get; set; }

        StartupOption StartupOption { get; set; }

        Font DataEditorFont { get; set; }
    }
}
