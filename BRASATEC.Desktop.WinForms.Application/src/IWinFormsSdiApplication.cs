/*
 * Offers the same commands as the MDI application without the extra menu items hook: license
 * access, title adorners, update checks, version history, help, the wizard, file open and
 * preferences.
 */
using System.Threading.Tasks;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Licensing.LicenseManager;

namespace BRASATEC.Desktop.WinForms.Application
{
    public interface IWinFormsSdiApplication : IWinFormsApplicationInfo
    {
        ILicenseManager LicenseManager { get; }
        string GetWindowTextAdorners();
        Task CheckForUpdatesAsync(IUserInteraction userInteraction, bool displayUpToDateMessage = false);
        Task ShowVersionHistoryAsync();
        void ShowHelpTopic(string topic = null, Control owner = null);
        void ExecuteFileProjectWizardCommand(IUserInteraction userInteraction);
        void ExecuteFileOpenCommand(IUserInteraction userInteraction, string projectFileName);
        void ExecuteEditPreferencesCommand();
    }
}
