/*
 * Manages the user's own question library folder on disk and the edits made to it from one library
 * window. GetMyLibraryNode builds the single root node from the application settings and creates
 * its folder. The user can rename, add folders, delete, export and import items under
 * CurrentParentNode. Export copies the selected items' folders into a temporary staging folder and
 * zips it. Import unzips into another staging folder and copies each top-level folder into the
 * current parent, asking what to do when a name is already taken. The _importOption field holds a
 * "to all" answer for the length of one import and is cleared when that import ends.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO.Compression;
using System.Text.RegularExpressions;
using System.Windows;
using Microsoft.Win32;
using Alphaleonis.Win32.Filesystem;
using Prism.Commands;
using BRASATEC.Extensions;
using BRASATEC.LighthouseStudio.Classes;
using BRASATEC.LighthouseStudio.Classes.Library;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.WPF.Windows;
using BRASATECFile = BRASATEC.Extensions.File.Core;
using Directory = Alphaleonis.Win32.Filesystem.Directory;
using DirectoryInfo = Alphaleonis.Win32.Filesystem.DirectoryInfo;
using File = Alphaleonis.Win32.Filesystem.File;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace BRASATEC.LighthouseStudio.ViewModels.Question_Library
{
    public sealed class MyLibraryManagerViewModel: LibraryManagerViewModel
    {
        
        #region Fields

        private readonly ILighthouseProject _lighthouseProject;
        /// <summary>
        /// Holds the sticky answer from "Yes to All" or "No to All" during one import. Undefined
        /// means each name conflict gets its own prompt. Import's finally block resets it to
        /// Undefined.
        /// </summary>
        private ImportOption _importOption;

        #endregion

        
        #region Constructors

        /// <summary>
        /// Wires the commands and shows exactly one library, the user library from
        /// GetMyLibraryNode, which is selected at once.
        /// </summary>
        public MyLibraryManagerViewModel(ILighthouseProject lighthouseProject, int portNumber): base(lighthouseProject.CalvaVelManager, portNumber)
        {
            _lighthouseProject = lighthouseProject;

            CloseWindowCommand = new DelegateCommand(CloseWindow);
            NewFolderCommand = new DelegateCommand(NewFolder);
            // CanExecute is checked again whenever a change notification for CurrentParentNode is
            // raised. This is why NewFolder, Import and DeleteQuestions raise that notification
            // after they change the tree.
            DeleteQuestionsCommand = new DelegateCommand(DeleteQuestions, CanDeleteQuestions).ObservesProperty(() => CurrentParentNode);
            ImportCommand = new DelegateCommand(Import);
            ExportCommand = new DelegateCommand(Export, CanExport).ObservesProperty(() => CurrentParentNode);
            
            LibraryPreviewManager = new LibraryPreviewManager(_lighthouseProject);
            Libraries = new List<RootLibraryNode> { GetMyLibraryNode() };
            SelectedLibrary = Libraries.FirstOrDefault();
        }

        #endregion
        
        
        #region Methods

        /// <summary>
        /// Static, so it can be called without an instance. Splits the configured folder into a
        /// base path and a library name. Example: "D:\Data\My Questions" gives the name "My
        /// Questions" and the base path "D:\Data".
        /// </summary>
        public static RootLibraryNode GetMyLibraryNode()
        {
            var fullPath = Path.GetFullPath(LighthouseApplicationSettingsExtensions.GetUserQuestionLibraryFolder(LighthouseApplicationSingleton.Instance.ApplicationSettings));
            // RemoveEmptyEntries drops empty segments, so a trailing separator does not produce an
            // empty last segment as the name.
            var libraryName = fullPath.Split(new [] { Path.DirectorySeparatorChar }, System.StringSplitOptions.RemoveEmptyEntries).Last();
            var rootLibraryNode = new RootLibraryNode(new DirectoryInfo(fullPath).Parent.FullName, libraryName);
            // Makes sure the library folder exists before any browsing, adding or importing writes
            // into it.
            Directory.CreateDirectory(rootLibraryNode.FolderPath);
            return rootLibraryNode;
        }

        #endregion


        #region Properties

        public override bool ShowLibraryPicker => false;

        public override bool AllowModifyLibraryQuestions => true;

        public override bool StandardQuestionsMode => false;

        public override string SelectedName
        {
            get
            {
                // Returns a name only when exactly one child of the current parent is selected.
                // With none or several selected it returns null.
                var onlyOneItemSelected = CurrentParentNode.Children.Count(v => v.IsSelected) == 1;
                return onlyOneItemSelected ? ActiveNode?.Name : null;
            }
            set
            {
                var node = ActiveNode;
                // Does nothing when there is no active node or when the incoming text equals the
                // current name exactly. That comparison uses the untrimmed text.
                if (node != null && node.Name != value)
                {
                    string message = null;

                    // The checks run in order, and any later failure overwrites the message from
                    // an earlier one, so the dialog shows the last failing check. When the blank
                    // check fails, the other checks are skipped.
                    if (string.IsNullOrWhiteSpace(value))
                        message = "Name cannot be blank.";

                    string newNameTrimmed = null;

                    if (message == null)
                    {
                        newNameTrimmed = value.Trim();

                        // Duplicate names are compared against the trimmed text without regard to
                        // case. For example, "Data" clashes with an existing "data".
                        if (CurrentParentNode.Children?.Any(v => string.Equals(v.Name, newNameTrimmed, System.StringComparison.OrdinalIgnoreCase)) == true)
                        {
                            var nodeType = CurrentParentNode.Children.Single(v => string.Equals(v.Name, newNameTrimmed, System.StringComparison.OrdinalIgnoreCase)).NodeType.ToString();
                            message = $"{CurrentParentNode.Name} already has a {nodeType.ToLower()} with that name.";
                        }

                        // With no Mask, only the characters Windows rejects in file names are
                        // checked. With a Mask set, a QuestionCanAddEvent is broadcast instead,
                        // carrying the untrimmed name and QuestionType.Select, and its failure
                        // message is used.
                        if (Mask == null)
                        {
                            if (value.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
                                message = $"{node.NodeType} name cannot contain any of the following characters: <, >, :, \", /, \\, |, ?, *.";
                        }
                        else
                        {
                            var response = _lighthouseProject.BroadcastMessage(new QuestionCanAddEvent {Name = value, QuestionType = QuestionType.Select});
                            if (!response.Success)
                                message = response.Message;
                        }
                    }

                    // On any failure the node is left unchanged and an error dialog is shown.
                    // After a blank-name failure newNameTrimmed is still null, so the dialog
                    // quotes an empty new name.
                    if (message != null)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present($"Unable to rename {node.NodeType.ToString().ToLower()} \"{node.Name}\" to \"{newNameTrimmed}\" for the following reason:\n\n{message}", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                        return;
                    }

                    // The stored name is always the trimmed text.
                    node.Rename(newNameTrimmed);
                }
            }
        }

        #endregion


        #region Methods

        private void NewFolder()
        {
            // This is a lazy query over the current children, lower-cased. It runs again each time
            // the validator below is called.
            var usedNames = CurrentParentNode.Children.Select(v => v.Name.ToLower());

            // The validator returns an error string, or null when every check passes. The blank
            // check comes first, then the name is trimmed before the duplicate and character
            // checks.
            var nameSomethingViewModel = new NameSomethingViewModel(newName =>
            {
                if (string.IsNullOrWhiteSpace(newName))
                    return "Folder name cannot be blank.";

                newName = newName.Trim();

                // Both sides are lower-cased, so "Reports" clashes with an existing "reports".
                if (usedNames.Contains(newName.ToLower()))
                {
                    var nodeType = CurrentParentNode.Children.Single(v => string.Equals(v.Name, newName, System.StringComparison.OrdinalIgnoreCase)).NodeType.ToString();
                    return $"This location already has a {nodeType} with that name.";
                }

                if (newName.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
                    return "Folder name cannot contain any of the following characters: <, >, :, \", /, \\, |, ?, *.";

                return null;
            }, "Add Folder", null, null, "Folder Name");
            var nameSomethingWindow = new NameSomethingWindow { DataContext = nameSomethingViewModel };

            if (LighthouseApplicationSingleton.Instance.DialogService.Show(nameSomethingWindow, true) == true)
            {
                // Runs only when the dialog returns true. The new node is added under the current
                // parent. A change notification is raised so the view and the observing commands
                // refresh, and then the new folder is selected by name.
                var newLibraryNode = new FolderNode(nameSomethingViewModel.Name.Trim(), CurrentParentNode);

                CurrentParentNode.AddSingleQuestion(newLibraryNode);

                RaisePropertyChanged(nameof(CurrentParentNode));
                SelectFirstChild(newLibraryNode.Name);
            }
        }

        private static void CloseWindow()
        {
            // DialogResult is set to true before Close, so the code that showed the window modally
            // receives true.
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        private void Export()
        {
            // The archive name defaults to "MyLibraryQuestions". When exactly one item is
            // selected, that item's name is used instead.
            var fileName = "MyLibraryQuestions";
            var selectedItems = CurrentParentNode.Children.Where(v => v.IsSelected).ToList();

            if (selectedItems.Count == 1)
                fileName = selectedItems[0].Name;

            var saveFileDialog = new SaveFileDialog { FileName = fileName, DefaultExt = ".zip", Filter = "Library Archive (*.zip)|*.zip" };

            if (LighthouseApplicationSingleton.Instance.DialogService.Show(saveFileDialog, true) == true)
            {
                var filePath = saveFileDialog.FileName;
                // A new GUID per export gives each export its own staging folder.
                var exportStagingPath = Path.Combine(Path.GetTempPath(), $"TempLibraryExport_{System.Guid.NewGuid():N}");

                try
                {
                    // Clears any leftover folder at that path first. If it cannot be removed, an
                    // IOException stops the export before anything is copied.
                    if (Directory.Exists(exportStagingPath))
                        if (!BRASATECFile.PathHelpers.TryDeleteDirectory(exportStagingPath, true))
                            throw new System.IO.IOException($"Directory '{exportStagingPath}' could not be deleted.");

                    Directory.CreateDirectory(exportStagingPath);

                    // Each selected item's folder is copied under its RawName. Because the staging
                    // root is not itself placed in the archive, the zip's top level holds only
                    // these item folders, which is the layout Import reads.
                    foreach (var selectedItem in selectedItems)
                        BRASATECFile.PathHelpers.CopyFolder(selectedItem.FolderPath, Path.Combine(exportStagingPath, selectedItem.RawName), true);

                    // ZipFile.CreateFromDirectory throws when the destination file already exists,
                    // so a file the user chose to replace is deleted first.
                    if (File.Exists(filePath))
                        File.Delete(filePath);

                    ZipFile.CreateFromDirectory(exportStagingPath, filePath, CompressionLevel.Optimal, false);
                }
                finally
                {
                    // Removes the staging folder whether or not the export succeeded. An
                    // IOException is thrown if that removal fails.
                    if (Directory.Exists(exportStagingPath))
                        if (!BRASATECFile.PathHelpers.TryDeleteDirectory(exportStagingPath, true))
                            throw new System.IO.IOException($"Directory '{exportStagingPath}' could not be deleted.");
                }
            }
        }

        /// <summary>
        /// True only when at least one child is selected. A null Children collection gives false.
        /// </summary>
        private bool CanExport() => CurrentParentNode.Children?.Any(v => v.IsSelected) == true;

        private void Import()
        {
            var openFileDialog = new OpenFileDialog { DefaultExt = ".zip", Filter = "Library Archive (*.zip)|*.zip" };

            if (LighthouseApplicationSingleton.Instance.DialogService.Show(openFileDialog, true) == true)
            {
                var filePath = openFileDialog.FileName;
                // Imported items are placed directly in the folder of the parent node that is
                // current when the import starts.
                var destinationFolderPath = CurrentParentNode.FolderPath;
                var importStagingPath = Path.Combine(Path.GetTempPath(), $"TempLibraryImport_{System.Guid.NewGuid():N}");

                try
                {
                    if (Directory.Exists(importStagingPath))
                        if (!BRASATECFile.PathHelpers.TryDeleteDirectory(importStagingPath, true))
                            throw new System.IO.IOException($"Directory '{importStagingPath}' could not be deleted.");

                    Directory.CreateDirectory(importStagingPath);

                    // Only the top-level directories of the extracted archive are treated as
                    // items. Loose files at the root are not copied.
                    ZipFile.ExtractToDirectory(filePath, importStagingPath);

                    // This enumeration is lazy. The Count() call below enumerates the staging
                    // folder again.
                    var directories = Directory.EnumerateDirectories(importStagingPath);
                    var successfulImports = 0;

                    foreach (var directoryPath in directories)
                    {
                        // Each item starts from the sticky answer, if any, and may replace it with
                        // an answer for this item only.
                        var importOption = _importOption;

                        var directoryInfo = new DirectoryInfo(directoryPath);
                        var importedQuestionPath = Path.Combine(destinationFolderPath, directoryInfo.Name);

                        // A prompt appears only when the target folder exists and no sticky answer
                        // is set. A missing target is always copied, even after "No to All". An
                        // existing target with a sticky answer uses that answer without asking.
                        if (_importOption == ImportOption.Undefined || !Directory.Exists(importedQuestionPath))
                        {
                            if (Directory.Exists(importedQuestionPath))
                            {
                                string whereQuestionIsGoingToGo = null;

                                // Names the destination for the prompt: the library's own name, or
                                // "The "X" folder". Other node types leave it null, which shows as
                                // empty text.
                                if (CurrentParentNode.NodeType == LibraryNodeType.Library)
                                    whereQuestionIsGoingToGo = CurrentParentNode.Name;
                                else if (CurrentParentNode.NodeType == LibraryNodeType.Folder)
                                    whereQuestionIsGoingToGo = $"The \"{CurrentParentNode.Name}\" folder";

                                var questionName = directoryInfo.Name;

                                // Block and block-question folder names carry a prefix. The first
                                // regex group is shown instead, and if the regex does not match,
                                // the raw folder name stays.
                                if (questionName.StartsWith(BlockNode.BlockPrefix))
                                {
                                    var match = BlockNode.BlockStartRegex.Match(questionName);
                                    if (match.Success)
                                        questionName = match.Groups[1].Value;
                                }
                                else if (questionName.StartsWith(BlockQuestionNode.BlockQuestionPrefix))
                                {
                                    var match = BlockQuestionNode.BlockQuestionStartRegex.Match(questionName);
                                    if (match.Success)
                                        questionName = match.Groups[1].Value;
                                }

                                var overwriteQuestionMessage = $"{whereQuestionIsGoingToGo} already contains an item named \"{questionName}.\" Would you like to replace it?";

                                // DialogResult.Yes(0), DialogResult.YesToAll(1), DialogResult.No(2), DialogResult.NoToAll(3), DialogResult.Cancel(4)
                                if (directories.Count() > 1)
                                {
                                    // Several items get five buttons, indexed as in the comment
                                    // above. "Yes to All" and "No to All" also set _importOption,
                                    // so later conflicts in this import are not prompted. Any
                                    // other index throws, and the catch below reports it.
                                    var buttonClicked = LighthouseApplicationSingleton.Instance.DialogService.Present(overwriteQuestionMessage, "Lighthouse Studio", "Yes", "Yes to All", "No", "No to All", "Cancel");
                                    switch (buttonClicked)
                                    {
                                        case 0: 
                                            importOption = ImportOption.Overwrite; 
                                            break;
                                        case 1: 
                                            _importOption = ImportOption.Overwrite;
                                            importOption = ImportOption.Overwrite; 
                                            break;
                                        case 2: 
                                            importOption = ImportOption.Skip; 
                                            break;
                                        case 3: 
                                            _importOption = ImportOption.Skip; 
                                            importOption = ImportOption.Skip; 
                                            break;
                                        case 4: 
                                            importOption = ImportOption.Cancel; 
                                            break;
                                        default: 
                                            throw new System.NotSupportedException();
                                    }
                                }
                                else
                                {
                                    // A single item gets a plain Yes/No/Cancel prompt, and its
                                    // answer is never made sticky.
                                    var result = LighthouseApplicationSingleton.Instance.DialogService.Present(overwriteQuestionMessage, "Lighthouse Studio", UserInteractionOption.YesNoCancel, UserInteractionIcon.Question);
                                    switch (result)
                                    {
                                        case UserInteractionResult.No: 
                                            importOption = ImportOption.Skip; 
                                            break;
                                        case UserInteractionResult.Cancel: 
                                            importOption = ImportOption.Cancel; 
                                            break;
                                        case UserInteractionResult.Yes: 
                                            importOption = ImportOption.Overwrite; 
                                            break;
                                        default: 
                                            throw new System.NotSupportedException();
                                    }
                                }
                            }
                            else
                                importOption = ImportOption.Overwrite;
                        }

                        // Skip leaves the existing folder untouched. Cancel returns at once: items
                        // already copied stay in place, and the refresh and summary dialog are
                        // skipped, but the finally block still removes the staging folder and
                        // resets the sticky answer.
                        if (importOption != ImportOption.Skip)
                        {
                            if (importOption == ImportOption.Overwrite)
                            {
                                // Copies the item over the target folder.
                                BRASATECFile.PathHelpers.CopyFolder(directoryInfo.FullName, importedQuestionPath, true);

                                // delete preview from app data folder
                                LibraryPreviewManager.DeleteFoldersRecursivelyIncludingJunctionPoints(Path.Combine(LibraryPreviewManager.AppDataLibraryPreviewPath, CurrentParentNode.FolderName, directoryInfo.Name));

                                successfulImports++;
                            }
                            else if (importOption == ImportOption.Cancel)
                                return;
                        }
                    }

                    // Reloads the parent's children and raises the change notification so the
                    // copied folders appear and the commands are checked again.
                    CurrentParentNode.ResetChildren();
                    RaisePropertyChanged(nameof(CurrentParentNode));
                    SelectFirstChild();

                    // For example, 0 gives "No items imported.", 1 gives "1 item imported
                    // successfully." and 3 gives "3 items imported successfully."
                    var message = successfulImports == 0 ? "No items imported." : $"{successfulImports} item{(successfulImports == 1 ? "" : "s")} imported successfully.";
                    LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                }
                catch (System.Exception exception)
                {
                    // Any failure, such as an unreadable archive, a copy error or an unexpected
                    // button index, is shown as an error dialog instead of propagating.
                    LighthouseApplicationSingleton.Instance.DialogService.Present($"Library questions were unable to be imported due to the following reason:\n\n{exception.Message}.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                }
                finally
                {
                    if (Directory.Exists(importStagingPath))
                        if (!BRASATECFile.PathHelpers.TryDeleteDirectory(importStagingPath, true))
                            throw new System.IO.IOException($"Directory '{importStagingPath}' could not be deleted.");

                    // Ensures the next import starts by asking again.
                    _importOption = ImportOption.Undefined;
                }
            }
        }

        private void DeleteQuestions()
        {
            // Relies on CanDeleteQuestions having ensured that at least one item is selected. With
            // none selected, selectedItems[0] would throw.
            var selectedItems = CurrentParentNode.Children.Where(v => v.IsSelected).ToList();
            var selectedItemsCount = selectedItems.Count;
            // A single item is quoted by name. Several items are counted, for example "3 items".
            var questionName = selectedItemsCount > 1 ? $"{selectedItemsCount} items" : "\"" + selectedItems[0].Name + "\"";
            var message = $"Are you sure you want to delete {questionName} from \"{CurrentParentNode.Name}\"? Deleting items from \"{CurrentParentNode.Name}\" is permanent. ";
            var result = LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Warning);

            if (result == UserInteractionResult.Yes)
            {
                // Items are deleted starting from the last selected child and ending with the
                // first.
                selectedItems.Reverse();

                foreach (var selectedItem in selectedItems)
                    selectedItem.Delete();

                // Raises the change notification so the view and both observing commands refresh
                // after the deletion.
                RaisePropertyChanged(nameof(CurrentParentNode));
                SelectFirstChild();
            }
        }

        /// <summary>
        /// Same rule as CanExport: at least one selected child, and false when Children is null.
        /// </summary>
        private bool CanDeleteQuestions() => CurrentParentNode.Children?.Any(v => v.IsSelected) == true;

        #endregion
        
        
        #region Other

        /// <summary>
        /// Undefined means no sticky answer has been given. Skip and Overwrite can be per-item or
        /// sticky. Cancel only ever applies to the current item.
        /// </summary>
        private enum ImportOption
        {
            Undefined,
            Skip,
            Overwrite,
            Cancel
        }

        #endregion
    }
}
