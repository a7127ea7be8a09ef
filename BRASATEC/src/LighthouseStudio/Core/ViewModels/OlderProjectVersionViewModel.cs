/*
 * Carries the project file, its version, the running software version and a backup location,
 * stored exactly as given, for a prompt about opening a file from an older version. OK and Cancel
 * commands close the window passed in.
 */
namespace LighthouseStudio.Core.ViewModels
{
    using Prism.Commands;
    using Prism.Mvvm;

    using System.Windows;

    public class OlderProjectVersionViewModel : BindableBase
    {
        #region Construction

        /// <summary>
        /// The public constructor chains here, so both commands are created for every instance.
        /// </summary>
        private OlderProjectVersionViewModel()
        {
            CloseWindowOkCommand = new DelegateCommand<Window>(CloseWindowOk);
            CloseWindowCancelCommand = new DelegateCommand<Window>(CloseWindowCancel);
        }

        public OlderProjectVersionViewModel(
            string projectFile,
            string projectFileVersion,
            string softwareVersion,
            string backupLocation)
            : this()
        {
            ProjectFile = projectFile;
            ProjectFileVersion = projectFileVersion;
            SoftwareVersion = softwareVersion;
            BackupLocation = backupLocation;
        }

        #endregion

        public string ProjectFile { get; }

        public string ProjectFileVersion { get; }

        public string SoftwareVersion { get; }

        public string BackupLocation { get; }

        public DelegateCommand<Window> CloseWindowOkCommand { get; }
        /// <summary>
        /// A null window is ignored; otherwise DialogResult is set to true before Close, and
        /// CloseWindowCancel does the same with false.
        /// </summary>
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
