/*
 * Adds MDI-level commands to the application description: license access, window title adorners,
 * update checks, version history, help topics, and the project wizard, file open and preferences
 * commands. The update and version history members return Task. The topic and owner parameters
 * default to null, and displayUpToDateMessage defaults to false.
 */
using System.Threading.Tasks;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Licensing.LicenseManager;

namespace BRASATEC.Desktop.WinForms.Application
{
    public interface IWinFormsMdiApplication : IWinFormsApplicationInfo
    {
        ILicenseManager LicenseManager { get; }
        void AddAdditionalApplicationMenuItems(MenuStrip menuStrip);
        string GetWindowTextAdorners();
        Task CheckForUpdatesAsync(IUserInteraction userInteraction, bool displayUpToDateMessage = false);
        Task ShowVersionHistoryAsync();
        void ShowHelpTopic(string topic = null, Control owner = null);
        void ExecuteFileProjectWizardCommand(IUserInteraction userInteraction);
        void ExecuteFileOpenCommand(IUserInteraction userInteraction, string projectFileName);
        void ExecuteEditPreferencesCommand();
    }
}
