/*
 * Backs a dialog that adds a new folder under a chosen node of the user's library. The constructor
 * loads the library root, lists it first followed by the folders from GetAllFolderChildren, and
 * preselects the entry whose FolderPath matches the given folder, or else the first entry. The
 * save command's can-execute check validates Name and fills ErrorText. Saving runs that check
 * again, then adds a FolderNode with the trimmed name under the selected node and closes the
 * window, or shows the error in a dialog. Cancel clears Name before closing.
 */
using BRASATEC.LighthouseStudio.Classes.Library;
using BRASATEC.LighthouseStudio.ViewModels.Question_Library;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
using System.Windows;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

namespace BRASATEC.LighthouseStudio.ViewModels
{
	public class AddLibraryFolderViewModel : ViewModelBase
    {
		private readonly IDialogService _dialogService; 
		private ObservableCollection<FolderNode> _folderNames;
		private FolderNode _selectedFolderNode;
		public string WindowTitle { get { return "Add Folder to Library"; } }
		public string NameLabel { get { return "Folder Name"; } }
		public string Name { get; set; }

        public ObservableCollection<FolderNode> FolderNames { get { return _folderNames; } private set { _folderNames = value; RaisePropertyChanged("FolderNames"); } }
        public FolderNode SelectedFolderNode { get { return _selectedFolderNode; } set { _selectedFolderNode = value; RaisePropertyChanged("SelectedFolderNode"); } }

        public BRASATEC.Desktop.Wpf.Application.BasicCommand CloseWindowSaveCommand { get; set; }
        public BRASATEC.Desktop.Wpf.Application.BasicCommand CloseWindowCancelCommand { get; set; }



        private string _errorText;
        public string ErrorText { get { return _errorText; } set { _errorText = value; RaisePropertyChanged("ErrorText"); } }
        /// <summary>
        /// Stays false until a non-blank name passes the blank check or save is pressed, so an
        /// untouched empty name shows no error; nothing clears it again.
        /// </summary>
        private bool haveEnteredChar = false;

        private RootLibraryNode _myLibraryNode;
        public RootLibraryNode MyLibraryNode { get { return _myLibraryNode; } set { _myLibraryNode = value; RaisePropertyChanged("MyLibraryNode"); } }

        public AddLibraryFolderViewModel(IDialogService dialogService, FolderNode initialFolder)
        {
            CloseWindowSaveCommand = new BasicCommand(CloseWindowSave, CanCloseWindowSave);
            CloseWindowCancelCommand = new BasicCommand(CloseWindowCancel);

            MyLibraryNode = MyLibraryManagerViewModel.GetMyLibraryNode();
            RefreshFolderNames();
            // initialFolder is dereferenced for every entry, so it must not be null; the list
            // always holds at least the root, so the fallback is never null.
            SelectedFolderNode = FolderNames.ToList().Find(v => v.FolderPath == initialFolder.FolderPath) ?? FolderNames.FirstOrDefault();

            RaisePropertyChanged("WindowTitle");
            RaisePropertyChanged("NameLabel");
            _dialogService = dialogService;
        }

        private bool CanCloseWindowSave(object obj)
        {
            ErrorText = "";

            // An empty name before any input counts as valid, which keeps the save command enabled
            // at first; CloseWindowSave sets the flag first, so an empty name is rejected on save.
            if (!haveEnteredChar && string.IsNullOrEmpty(Name))
            {
                return true;
            }


            if (string.IsNullOrEmpty(Name) || string.IsNullOrWhiteSpace(Name))
            {
                ErrorText = "Folder name cannot be blank.";
                return false;
            }
            // Reached only with a non-blank name, so from now on clearing the box reports the
            // blank error.
            haveEnteredChar = true;


            // Checked against the untrimmed name, so any character the platform forbids in file
            // names rejects it.
            if (Name.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
            {
                ErrorText = "Folder name cannot contain any of the following characters: <, >, :, \", /, \\, |, ?, *.";
                return false;
            }


            var trimmedName = Name.Trim();

            // Compares the trimmed name ignoring case, so "Data " matches an existing child
            // "data"; a null SelectedFolderNode or Children makes the chain yield null, which is
            // not true, so the check passes.
            if(SelectedFolderNode?.Children?.Any(v => string.Equals(v.Name, trimmedName, System.StringComparison.OrdinalIgnoreCase)) == true)
            {
                var existingChildNodeType = SelectedFolderNode.Children.Single(v => string.Equals(v.Name, trimmedName, System.StringComparison.OrdinalIgnoreCase)).NodeType.ToString();
                ErrorText = $"This location already has a {existingChildNodeType} with that name.";
                return false;
            }

            return true;
        }

        private void RefreshFolderNames()
        {
            IEnumerable<FolderNode> childrenList = MyLibraryNode.GetAllFolderChildren();
            FolderNames = new ObservableCollection<FolderNode>(childrenList);
            // The root goes in at index 0, so it can be chosen and is the FirstOrDefault fallback.
            FolderNames.Insert(0, MyLibraryNode);
        }

        private void CloseWindowCancel(object o)
        {
            // Name is left null after a cancel.
            Name = null;
            CloseWindow(o);
        }

        /// <summary>
        /// The command parameter must be the Window itself; any other object fails the cast.
        /// </summary>
        private static void CloseWindow(object o) { ((Window)o).Close(); }

        private void CloseWindowSave(object o)
        {
            // Forces the empty-name shortcut off so a save with no name fails validation.
            haveEnteredChar = true;

            if (CanCloseWindowSave(o))
            {
				// With no folder selected, the window closes without adding anything.
				if (SelectedFolderNode != null)
				{
					// Stored trimmed so the new node's name matches what the duplicate check
					// tested.
					Name = Name.Trim();
					FolderNode folderNode = new FolderNode(Name, SelectedFolderNode);
					SelectedFolderNode.AddSingleQuestion(folderNode);
				}
				CloseWindow(o);
			}
            else
            {
				this._dialogService.Present(ErrorText, "Lighthouse Studio", BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.OK, BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.Information);
			}
        }
    }
}
