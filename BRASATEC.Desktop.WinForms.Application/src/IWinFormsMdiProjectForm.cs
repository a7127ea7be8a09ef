/*
 * Project form contract: the current file name, getting a name from a wizard, creating a project
 * with an OperationResult, and opening a project by file name.
 */
using System.Windows.Forms;
using BRASATEC.Shared.OperationResult;

namespace BRASATEC.Desktop.WinForms.Application
{
    public interface IWinFormsMdiProjectForm
    {
        string ProjectFileName { get; }

        string GetProjectFileName(IWinFormsProjectWizard wizard);
        OperationResult CreateProject(IWinFormsProjectWizard wizard);
        void OpenProject(string projectFileName);
    }
}
