/*
 * Drives a dialog that names a new library folder and picks the folder it goes under. The list of
 * possible parents is built once, with the library root first and then every folder below it. Save
 * is enabled only while the name passes validation, and that check runs again each time Name
 * changes. Saving adds a trimmed FolderNode under the chosen parent and closes the dialog with a
 * true result.
 */
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.LighthouseStudio.Classes.Library;
using BRASATEC.LighthouseStudio.ViewModels.Question_Library;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace BRASATEC.LighthouseStudio.Core.ViewModels;

public class AddLibraryFolderWindowViewModel : BindableBase {

    /// <summary>
    /// ObservesProperty makes the Save command re-run its CanExecute check whenever Name raises a
    /// change, so the button and ErrorText follow each keystroke.
    /// </summary>
    private AddLibraryFolderWindowViewModel() {
        CloseWindowSaveCommand = new DelegateCommand(CloseWindowSaveExecute, CloseWindowSaveCanExecute);
        CloseWindowCancelCommand = new DelegateCommand(CloseWindowCancel);

        CloseWindowSaveCommand.ObservesProperty(() => Name);
    }

    public AddLibraryFolderWindowViewModel(FolderNode initialFolderNode) : this() {
        var rootLibraryNode = MyLibraryManagerViewModel.GetMyLibraryNode();
        var allFolderChildren = rootLibraryNode.GetAllFolderChildren();
        FolderNames = new ObservableCollection<FolderNode>(allFolderChildren);
        FolderNames.Insert(0, rootLibraryNode);

        // Matches on FolderPath rather than on the object itself, because the list holds freshly
        // fetched nodes. If no path matches, the selection falls back to the first entry, which is
        // the root.
        SelectedFolderNode = FolderNames.ToList().Find(v => v.FolderPath == initialFolderNode.FolderPath) ?? FolderNames.FirstOrDefault();
    }

    #region    ----  PROPERTIES & FIELDS ----

    #region Name

    private string _name;
    public string Name {
        get => _name;
        set => SetProperty(ref _name, value);
    }
    #endregion

    #region Library Folder Names

    private ObservableCollection<FolderNode> _folderNames;
    public ObservableCollection<FolderNode> FolderNames {
        get => _folderNames;
        private set => SetProperty(ref _folderNames, value);
    }
    #endregion

    #region Selected Library Folder Node

    private FolderNode _selectedFolderNode;
    public FolderNode SelectedFolderNode {
        get => _selectedFolderNode;
        set => SetProperty(ref _selectedFolderNode, value);
    }

    #endregion

    #region Error

    private string _errorText;
    public string ErrorText {
        get => _errorText;
        private set => SetProperty(ref _errorText, value);
    }
    #endregion

    #endregion ---- PROPERTIES & FIELDS ----

    #region    ----  COMMANDS ----

    #region CloseWindowSaveCommand

    public DelegateCommand CloseWindowSaveCommand { get; }

    /// <summary>
    /// Besides deciding whether Save is enabled, this sets ErrorText. Checks run in order and only
    /// the first failure is reported, so "   " reports the blank error, not the duplicate one.
    /// </summary>
    private bool CloseWindowSaveCanExecute() {
        ErrorText = string.Empty;

        if (string.IsNullOrWhiteSpace(Name)) {
            ErrorText = "Folder name cannot be blank.";
            return false;
        }

        if (Name.IndexOfAny(Path.GetInvalidFileNameChars()) != -1) {
            ErrorText = @"Folder name cannot contain any of the following characters: <, >, :, "", /, \, |, ?, *.";
            return false;
        }

        var trimmedName = Name.Trim();
        // The duplicate test trims the name and ignores case, so "Stats " clashes with an existing
        // child named "stats" of any node type.
        if (SelectedFolderNode?.Children?.Any(v => string.Equals(v.Name, trimmedName, StringComparison.OrdinalIgnoreCase)) == true) {
            var nodeType = SelectedFolderNode.Children.Single(v => string.Equals(v.Name, trimmedName, StringComparison.OrdinalIgnoreCase)).NodeType.ToString();
            ErrorText = $"This location already has a {nodeType} with that name.";
            return false;
        }

        return true;
    }

    private void CloseWindowSaveExecute() {
        if (SelectedFolderNode != null) {
            // Get rid of trailing spaces before saving folder name
            Name = Name.Trim();

            //Add the new folder
            var folderNode = new FolderNode(Name, SelectedFolderNode);
            SelectedFolderNode.AddSingleQuestion(folderNode);
        }

        // DialogResult is set before Close so the caller of the dialog service can tell that a
        // folder was actually added.
        LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
        LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
    }

    #endregion

    #region CloseWindowCancelCommand

    public DelegateCommand CloseWindowCancelCommand { get; }

    private void CloseWindowCancel() {
        Name = null; // may have changed; feed back to requester
        LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
        LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
    }
    #endregion

    #endregion ---- COMMANDS ----
}
