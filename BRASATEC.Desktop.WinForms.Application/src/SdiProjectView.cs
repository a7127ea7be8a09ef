/*
 * Abstract container control that concrete project views derive from. Every member of this class
 * is abstract, so each subclass supplies the project file name, the dirty-state events, creation
 * from a wizard, opening from a path and closing.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Legacy.Progress;

namespace BRASATEC.Desktop.WinForms.Application
{
    [ExcludeFromCodeCoverage]
    public abstract class SdiProjectView : ContainerControl, IWinFormsSdiProjectView
    {
        public abstract string ProjectFileName { get; }

        public abstract ISupportDirtyEvents DirtyEvents { get; }

        public abstract string GetProjectFileName(IWinFormsProjectWizard wizard);

        public abstract bool CreateProject(IWinFormsProjectWizard wizard, IAdvancedStatus status,
            IUserInteraction userInteraction);

        public abstract bool OpenProject(string projectFileName, IAdvancedStatus status,
            IUserInteraction userInteraction);

        public abstract DialogResult Close(IUserInteraction userInteraction);
    }
}
