/*
 * A WPF view model for the dialog that creates a new project or saves the current one under a new
 * name. The constructor picks the mode and seeds the label, folder, folder option and, when more
 * than one is available, the licensing modes. Each change to the label, folder or folder option
 * triggers validation, which refills the per-property error lists and re-enables or disables the
 * save command. Saving may empty an existing target folder, then creates the folder and closes the
 * window with a true result; cancelling closes it with a false result.
 */
using Alphaleonis.Win32.Filesystem;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Desktop.Wpf.Core;
using BRASATEC.Desktop.Wpf.Lighthouse.Modules.Licensing.ViewModels;
using BRASATEC.Extensions.Core;
using BRASATEC.Extensions.File.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Modules.Application.ViewModels
{
    /// <summary>
    /// Errors are tracked per property name and exposed through INotifyDataErrorInfo, so bindings
    /// can show messages next to the field that caused them.
    /// </summary>
    public class CreateProjectWindowViewModel : BindableBase, INotifyDataErrorInfo
    {
        /// <summary>
        /// Maps a property name to its messages. ValidateProperty removes a key before rechecking
        /// it, so a key is present only while that property has at least one error.
        /// </summary>
        private readonly Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();

        private readonly Dictionary<string, List<string>> _warnings = new Dictionary<string, List<string>>();
        private readonly bool _isSaveAs;
        private readonly string _defaultProjectFolder;
        private readonly string _currentProject;

        private string _projectLabel;
        private string _projectFolder;
        private bool _createNewFolder;
        private bool _hideCreateNewFolderCheckbox;

        private ObservableCollection<LicensingModeViewModel> _licensingModes;
        private LicensingModeViewModel _selectedLicensingMode;

        /// <summary>
        /// Save can only run while there are no errors; observing HasErrors re-queries that
        /// whenever the property is raised.
        /// </summary>
        private CreateProjectWindowViewModel()
        {
            BrowseProjectFolderCommand = new DelegateCommand(BrowseProjectFolderExecute);
            CloseWindowSaveCommand = new DelegateCommand(CloseWindowSaveExecute, () => !HasErrors);
            CloseWindowSaveCommand.ObservesProperty(() => HasErrors);
            CloseWindowCancelCommand = new DelegateCommand(CloseWindowCancelExecute);
        }

        /// <summary>
        /// The order matters: _isSaveAs must be set before CreateNewFolder, because that setter
        /// runs folder validation, which reads it. For a new project the label goes from null to
        /// empty, which counts as a change, so it is validated as blank and Save starts out
        /// disabled.
        /// </summary>
        public CreateProjectWindowViewModel(bool isSaveAs, string defaultProjectFolder, string currentProjectLabel, string currentProjectFolder) : this()
        {
            _isSaveAs = isSaveAs;
            CreateNewFolder = !isSaveAs;
            HideCreateNewFolderCheckbox = !isSaveAs;
            _defaultProjectFolder = defaultProjectFolder;
            // _currentProject stays null unless both parts are given. string.Compare then treats
            // null as unequal to any path, so the same-location check never fires.
            if (!string.IsNullOrEmpty(currentProjectLabel) && !string.IsNullOrEmpty(currentProjectFolder))
            {
                _currentProject = Path.Combine(currentProjectFolder, currentProjectLabel);
            }

            WindowTitle = isSaveAs ? "Save Project As" : "New Project";
            HelpContextId = isSaveAs ? "save-lighthouse-project-as" : "new-lighthouse-project";
            ProjectLabel = isSaveAs ? currentProjectLabel : string.Empty;
            ProjectFolder = isSaveAs ? currentProjectFolder : _defaultProjectFolder;
            // The licensing choice is only offered when there is more than one mode; otherwise
            // LicensingModes stays null. First throws if the current mode is not in the list.
            if (LighthouseApplicationSingleton.Instance.LicenseManager.LicensingModes.Count > 1)
            {
                LicensingModes = new ObservableCollection<LicensingModeViewModel>();
                LicensingModes.AddRange(LighthouseApplicationSingleton.Instance.LicenseManager.LicensingModes.Select(x => new LicensingModeViewModel() { LicensingMode = x, Name = x.ToDescription() }));
                SelectedLicensingMode = LicensingModes.First(lm => lm.LicensingMode == LighthouseApplicationSingleton.Instance.LicenseManager.CurrentLicensingMode);
            }
        }

        public string GetFullProjectPath()
        {
            // With CreateNewFolder the label appears twice, once as a folder and once as the file
            // name: folder "C:\P", label "Survey1" gives "C:\P\Survey1\Survey1.brasatec". Without
            // it the label is the file name directly under the folder: "C:\P\Survey1.brasatec".
            return Path.Combine(ProjectFolder, ProjectLabel, CreateNewFolder ? ProjectLabel : string.Empty) + ".brasatec";
        }


        #region INotifyDataErrorInfo

        public bool HasErrors => _errors.Any();

        /// <summary>
        /// An empty or null name returns every error across all properties. A property with no
        /// entry returns null rather than an empty sequence.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return _errors.Values.SelectMany(e => e);
            }

            if (!_errors.ContainsKey(propertyName))
            {
                return null;
            }

            return _errors[propertyName];
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Errors take priority: a warning is returned only when no property has any error.
        /// </summary>
        public string FirstErrorOrWarning => _errors.Values.SelectMany(e => e).FirstOrDefault() ?? _warnings.Values.SelectMany(w => w).FirstOrDefault() ?? null;

        public IEnumerable<string> AllErrors => _errors.Values.SelectMany(e => e).Distinct();
        public IEnumerable<string> AllWarnings => _warnings.Values.SelectMany(w => w).Distinct();

        /// <summary>
        /// Clears this property's old messages, rechecks it, then raises every derived property and
        /// the save command's state, so the dialog's summary and button stay in step with the
        /// lists.
        /// </summary>
        private void ValidateProperty(string propertyName)
        {
            // Raises ErrorsChanged for each message added, and once more at the end for the whole
            // property, so cleared errors are reported too.
            void AddError(string name, string errorMessage)
            {
                if (!_errors.ContainsKey(name))
                {
                    _errors[name] = new List<string>();
                }

                _errors[name].Add(errorMessage);
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(name));
            }

            _errors.Remove(propertyName);
            _warnings.Remove(propertyName);

            switch (propertyName)
            {
                case (nameof(ProjectLabel)):
                    if (string.IsNullOrWhiteSpace(ProjectLabel))
                    {
                        AddError(propertyName, "Project label cannot be blank.");
                    }
                    else if (!ProjectExtensions.IsValidProjectName(ProjectLabel, out var reason))
                    {
                        AddError(propertyName, $"Invalid project label ({reason}).");
                    }

                    break;
                case (nameof(ProjectFolder)):
                    // Stops here on a blank folder so the path comparison below never combines a
                    // null or empty folder.
                    if (string.IsNullOrWhiteSpace(ProjectFolder))
                    {
                        AddError(propertyName, "Project folder cannot be blank.");
                        break;
                    }

                    // The target path, built as in GetFullProjectPath, is compared case-insensitively
                    // against the current folder plus label, so "C:\P\A" and "c:\p\a" count as the
                    // same location. This check runs when ProjectLabel, ProjectFolder or CreateNewFolder changes.
                    if (_isSaveAs && string.Compare(_currentProject, Path.Combine(ProjectFolder, CreateNewFolder ? ProjectLabel : string.Empty, ProjectLabel), true) == 0)
                    {
                        AddError(propertyName, "Cannot create the new project in the same location as the current project.");
                    }
                    break;
                // Selecting a licensing mode adds no errors, but still passes through the refresh
                // steps at the end.
                case (nameof(SelectedLicensingMode)):
                    break;
                default:
                    break;
            }

            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
            RaisePropertyChanged(nameof(HasErrors));
            RaisePropertyChanged(nameof(FirstErrorOrWarning));
            RaisePropertyChanged(nameof(AllErrors));
            RaisePropertyChanged(nameof(AllWarnings));
            CloseWindowSaveCommand.RaiseCanExecuteChanged();
        }

        #endregion

        public string WindowTitle { get; }

        public string HelpContextId { get; }

        public string ProjectLabelMask { get; } = @"{char:24:a-zA-Z0-9_}";


        public string ProjectLabel
        {
            get => _projectLabel;
            set
            {
                // The value is trimmed before comparison, so "  A " is stored as "A", and retyping
                // the same text with spaces does not revalidate. The folder is rechecked as well
                // because the same-location test depends on the label.
                if (SetProperty(ref _projectLabel, value?.Trim()))
                {
                    ValidateProperty(nameof(ProjectLabel));
                    ValidateProperty(nameof(ProjectFolder));
                    RaisePropertyChanged(nameof(SampleFileLocation));
                }
            }
        }

        public string ProjectFolder
        {
            get => _projectFolder;
            set
            {
                if (SetProperty(ref _projectFolder, value?.Trim()))
                {
                    ValidateProperty(nameof(ProjectFolder));
                    RaisePropertyChanged(nameof(SampleFileLocation));
                }
            }
        }

        public DelegateCommand BrowseProjectFolderCommand { get; }

        /// <summary>
        /// The dialog opens at the typed folder if it exists on disk, otherwise at the default
        /// folder. The folder is only replaced when the dialog returns true, not when it returns
        /// false or null.
        /// </summary>
        private void BrowseProjectFolderExecute()
        {
            var defaultPath = Alphaleonis.Win32.Filesystem.Directory.Exists(_projectFolder) ? _projectFolder : _defaultProjectFolder;
            var dlg = new BRASATEC.Desktop.Wpf.Core.FolderBrowserDialog() { Title = "Browse to project folder location", SelectedFolder = defaultPath };
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(dlg, true) == true)
            {
                ProjectFolder = dlg.SelectedFolder;
            }
        }

        public bool CreateNewFolder
        {
            get => _createNewFolder;
            set
            {
                if (SetProperty(ref _createNewFolder, value))
                {
                    // Revalidate as necessary
                    ValidateProperty(nameof(ProjectFolder));
                    RaisePropertyChanged(nameof(SampleFileLocation));
                }
            }
        }

        public bool HideCreateNewFolderCheckbox
        {
            get => _hideCreateNewFolderCheckbox;
            set => SetProperty(ref _hideCreateNewFolderCheckbox, value);
        }

        /// <summary>
        /// Computed on each read, so the label, folder and folder-option setters raise it
        /// explicitly after a change.
        /// </summary>
        public string SampleFileLocation => GetFullProjectPath();

        public ObservableCollection<LicensingModeViewModel> LicensingModes
        {
            get => _licensingModes;
            private set
            {
                SetProperty(ref _licensingModes, value);
            }
        }

        public LicensingModeViewModel SelectedLicensingMode
        {
            get => _selectedLicensingMode;
            set
            {
                if (SetProperty(ref _selectedLicensingMode, value))
                {
                    ValidateProperty(nameof(SelectedLicensingMode));
                }
            }
        }

        public DelegateCommand CloseWindowSaveCommand { get; }
        /// <summary>
        /// savePath is the folder that will hold the project file: the label subfolder when
        /// CreateNewFolder is set, otherwise the chosen folder itself.
        /// </summary>
        private void CloseWindowSaveExecute()
        {
            var savePath = Path.Combine(ProjectFolder, CreateNewFolder ? ProjectLabel : string.Empty);
            if (PathHelpers.HasFolderContents(savePath))
            {
                var question = $"The specified folder '{savePath}' already exists. Would you like to continue and delete the existing contents?";
                // Any answer other than Cancel goes ahead with emptying the folder.
                if (LighthouseApplicationSingleton.Instance.DialogService.Present(question, "Lighthouse Studio") == UserInteractionResult.Cancel)
                {
                    return;
                }

                try
                {
                    PathHelpers.EmptyFolderContents(savePath);
                    // After emptying, the folder is polled up to 50 times at 100 ms, so the window
                    // waits at most about 5 seconds for it to appear empty before going on
                    // regardless.
                    for (var i = 0; PathHelpers.HasFolderContents(savePath) && i < 50; i++)
                    {
                        Thread.Sleep(100);
                    }
                }
                catch (Exception ex)
                {
                    // The window stays open after a failed delete, so the user can pick another
                    // location.
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Unable to delete contents: " + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                    return;
                }
            }

            // Finalize the filename and close the window.

            try
            {
                // The folder is created before the window closes, so a caller that reads a true
                // DialogResult can expect it to exist. If creation throws, the window stays open.
                Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(savePath);
                // DialogResult is set before Close so the caller sees true as the outcome.
                LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
                LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Unable to create the folder: " + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        public DelegateCommand CloseWindowCancelCommand { get; }

        /// <summary>
        /// DialogResult false tells the caller nothing was chosen; no folder is touched.
        /// </summary>
        private void CloseWindowCancelExecute()
        {
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }
    }
}
