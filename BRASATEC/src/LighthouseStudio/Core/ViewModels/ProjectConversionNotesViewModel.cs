/*
 * Presents the file, version details, time and notes of a project conversion in a window closed by
 * a single OK command.
 */
namespace LighthouseStudio.Core.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using Prism.Commands;
    using Prism.Mvvm;

    public class ProjectConversionNotesViewModel : BindableBase
    {
        #region Construction

        private ProjectConversionNotesViewModel()
        {
            CloseWindowOkCommand = new DelegateCommand<System.Windows.Window>(CloseWindowOk);
        }

        /// <summary>
        /// The notes are enumerated once and copied into a new ObservableCollection, so later
        /// changes to the source sequence are not shown.
        /// </summary>
        public ProjectConversionNotesViewModel(
            string projectFile,
            string projectFileVersion,
            string softwareVersion,
            DateTime conversionTime,
            IEnumerable<string> conversionNotes)
            : this()
        {
            ProjectFile = projectFile;
            ProjectFileVersion = projectFileVersion;
            SoftwareVersion = softwareVersion;
            // Uses the current culture's long date and long time patterns, joined by two spaces.
            ConversionTime = $"{conversionTime:D}  {conversionTime:T}";
            ConversionNotes = new ObservableCollection<string>(conversionNotes);
        }

        #endregion

        public string ProjectFile { get; }

        public string ProjectFileVersion { get; }

        public string SoftwareVersion { get; }

        public string ConversionTime { get; }

        public ObservableCollection<string> ConversionNotes { get; }

        public DelegateCommand<System.Windows.Window> CloseWindowOkCommand { get; }
        /// <summary>
        /// Closes without setting DialogResult, and does nothing for a null window.
        /// </summary>
        public void CloseWindowOk(System.Windows.Window window)
        {
            window?.Close();
        }
    }
}
