/*
 * A modal project wizard whose OpenType chooses between creating a new project and opening the
 * existing one named by ProjectToOpen.
 */
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Application
{
    public interface IWinFormsProjectWizard
    {
        DialogResult ShowDialog(IWin32Window owner);

        ProjectWizardOpenType OpenType { get; }

        string ProjectToOpen { get; }
    }

    public enum ProjectWizardOpenType
    {
        CreateNew,
        OpenExisting
    }
}
