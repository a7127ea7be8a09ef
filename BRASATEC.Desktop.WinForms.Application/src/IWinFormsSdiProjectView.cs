/*
 * Single-document project view: create and open take a progress status and a user interaction and
 * return success as a bool, dirty-state events are exposed, and Close returns a DialogResult.
 */
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Legacy.Progress;

namespace BRASATEC.Desktop.WinForms.Application
{
    public interface IWinFormsSdiProjectView
    {
        string ProjectFileName { get; }
        ISupportDirtyEvents DirtyEvents { get; }

        string GetProjectFileName(IWinFormsProjectWizard wizard);
        bool CreateProject(IWinFormsProjectWizard wizard, IAdvancedStatus status, IUserInteraction userInteraction);
        bool OpenProject(string projectFileName, IAdvancedStatus status, IUserInteraction userInteraction);

        DialogResult Close(IUserInteraction userInteraction);
    }
}
