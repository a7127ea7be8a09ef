/*
 * Holds the texts for a prompt about a project file from a newer program version, and offers OK
 * and Cancel commands that close the window passed as the command parameter with DialogResult true
 * or false.
 */
namespace LighthouseStudio.Core.ViewModels
{
    using Prism.Commands;
    using Prism.Mvvm;

    using System.Windows;

    public class NewerProjectVersionViewModel : BindableBase
    {
        #region Construction

        /// <summary>
        /// The public constructor chains here through this(), so both commands exist before any
        /// text is set.
        /// </summary>
        private NewerProjectVersionViewModel()
        {
            CloseWindowOkCommand = new DelegateCommand<Window>(CloseWindowOk);
            CloseWindowCancelCommand = new DelegateCommand<Window>(CloseWindowCancel);
        }

        public NewerProjectVersionViewModel(
            string projectFile,
            string projectFileVersion,
            string softwareVersion)
            : this()
        {
            ProjectFile = projectFile;
            // Unlike the older-version prompt, the version strings are built into full sentences
            // here rather than stored raw.
            ProjectFileVersion = $"This study was created in Lighthouse Studio {projectFileVersion}.";
            OpenWarning = $"Opening in this version ({softwareVersion}) may result in lost settings.";
        }

        #endregion

        public string ProjectFile { get; }

        public string ProjectFileVersion { get; }

        public string OpenWarning { get; }

        public DelegateCommand<Window> CloseWindowOkCommand { get; }
        public void CloseWindowOk(Window window)
        {
            if (window != null)
            {
                window.DialogResult = true;
                window.Close();
            }
        }

        public DelegateCommand<Window> CloseWindowCancelCommand { get; }
        public void CloseWindowCancel(Window window)
        {
            if (window != null)
            {
                window.DialogResult = false;
                window.Close();
            }
        }
    }
}
