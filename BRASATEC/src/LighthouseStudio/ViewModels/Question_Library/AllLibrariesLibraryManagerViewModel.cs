/*
 * Sets up a library browser over two roots, the user's library and the one in the application
 * folder; it shows the library picker and allows no question changes. The constructor restores the
 * library and folder last chosen, as read from the application settings. It falls back to the
 * application-folder library when no saved library matches, and to the library root when the
 * folder cannot be restored.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using Infragistics.Windows.DataPresenter;
using Prism.Commands;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.LighthouseStudio.Classes;
using BRASATEC.LighthouseStudio.Classes.Library;

namespace BRASATEC.LighthouseStudio.ViewModels.Question_Library
{
    public sealed class AllLibrariesLibraryManagerViewModel : LibraryManagerViewModel
    {
        public const string SawtoothLibraryQuestionsFolderName = "Sawtooth Software Library";

        public AllLibrariesLibraryManagerViewModel(ILighthouseProject lighthouseProject, DelegateCommand addCommand, int portNumber) : base(lighthouseProject.CalvaVelManager, portNumber)
        {
            // Assigned to the get-only override, so the base class's DoubleClickNode runs this
            // command.
            AddCommand = addCommand;
            // Can throw exceptions.
            LibraryPreviewManager = new LibraryPreviewManager(lighthouseProject);

            Libraries = new List<RootLibraryNode> { MyLibraryManagerViewModel.GetMyLibraryNode(),
                                                    GetSawtoothLibraryNode() };

            RootLibraryNode selectedLibrary = null;

            var lastSelectedLibraryName = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting<string>("Application_Settings.LastSelectedLibrary");
            if (lastSelectedLibraryName != null)
            {
                selectedLibrary = Libraries.SingleOrDefault(v => v.Name == lastSelectedLibraryName);
            }

            // Setting the library also navigates to its root and selects its first child.
            SelectedLibrary = selectedLibrary ?? Libraries.FirstOrDefault(v => v.Name == SawtoothLibraryQuestionsFolderName);

            // Restore the last selected folder
            try
            {
                var lastSelectedFolderPath = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting<string>("Application_Settings.LastSelectedLibraryFolderPath");
                if (lastSelectedFolderPath != null)
                {
                    // The saved folder is used only if exactly one folder of the library has that
                    // path and the directory still exists on disk.
                    var lastSelectedFolderNode = SelectedLibrary.GetAllFolderChildren().SingleOrDefault(v => v.FolderPath == lastSelectedFolderPath);
                    if (lastSelectedFolderNode != null && Directory.Exists(lastSelectedFolderNode.FolderPath))
                    {
                        CurrentParentNode = lastSelectedFolderNode;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged with a timestamp and the view returns to the library root.
                Trace.WriteLine($"{DateTime.Now} - unable to restore last selected folder path for the following reason: {ex}");
                CurrentParentNode = SelectedLibrary;
            }
        }

        /// <summary>
        /// Each call builds a new root node from the application folder.
        /// </summary>
        public static RootLibraryNode GetSawtoothLibraryNode()
        {
            return new RootLibraryNode(LighthouseApplicationSingleton.Instance.GetApplicationFolder(), SawtoothLibraryQuestionsFolderName);
        }

        public override DelegateCommand AddCommand { get; }


        public override bool AllowModifyLibraryQuestions => false;

        public override bool ShowLibraryPicker => true;
    }
}
