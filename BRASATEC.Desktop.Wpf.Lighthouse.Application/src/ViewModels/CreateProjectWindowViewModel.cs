/*
 * Backs the dialog for creating a new project or saving the current one under another name. It
 * holds a label, a parent folder and a create-subfolder flag, and their combination gives the
 * .brasatec file path. Each change to those inputs runs ValidateProperty, which rebuilds the
 * per-property message lists, reports them through INotifyDataErrorInfo and re-enables or disables
 * the Save command. Save can empty an existing non-empty target folder after a Yes/No
 * confirmation, then creates the folder and closes the dialog with a true result, while Cancel
 * closes it with false. Licensing-mode choices are offered only when the license manager reports
 * more than one mode.
 */
using Alphaleonis.Win32.Filesystem;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Wpf.Core;
using BRASATEC.Desktop.Wpf.Licensing;
using BRASATEC.Extensions.Core;
using BRASATEC.Extensions.File.Core;
using BRASATEC.ZaldeVia.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Application.ViewModels
{
    public class CreateProjectWindowViewModel : BindableBase, INotifyDataErrorInfo
    {
        private readonly bool _isSaveAs;
        private readonly string _defaultProjectFolder;
        /// <summary>
        /// The open project's folder joined with its label. It stays null unless both were given,
        /// and then the Save As same-location check cannot match a built path.
        /// </summary>
        private readonly string _currentProject;

        /// <summary>
        /// Messages keyed by property name. A key is present only while it holds at least one
        /// message, so HasErrors just tests whether any key exists.
        /// </summary>
        private readonly Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();
        /// <summary>
        /// Cleared alongside the errors on every validation, and read by FirstErrorOrWarning and
        /// AllWarnings after the errors.
        /// </summary>
        private readonly Dictionary<string, List<string>> _warnings = new Dictionary<string, List<string>>();

        /// <summary>
        /// Shared setup for the public constructor. Save is enabled only while there are no errors,
        /// and ObservesProperty re-queries that whenever a HasErrors change is raised.
        /// </summary>
        private CreateProjectWindowViewModel()
        {
            this.BrowseProjectFolderCommand = new DelegateCommand(this.BrowseProjectFolderExecute);
            this.CloseWindowSaveCommand = new DelegateCommand(this.CloseWindowSaveExecute, () => !this.HasErrors);
            this.CloseWindowSaveCommand.ObservesProperty(() => HasErrors);
            this.CloseWindowCancelCommand = new DelegateCommand(this.CloseWindowCancelExecute);
        }

        public CreateProjectWindowViewModel(bool isSaveAs, string defaultProjectFolder, string currentProjectLabel, string currentProjectFolder) : this()
        {
            // _isSaveAs and _currentProject are assigned before the property setters below run,
            // because those setters validate and the Save As check reads both fields.
            this._isSaveAs = isSaveAs;

            // Setting the flag here already runs folder validation while ProjectFolder is still
            // null, so a blank-folder error exists until ProjectFolder is assigned below.
            this.CreateNewFolder = true;
            this.HideCreateNewFolderCheckbox = !isSaveAs;

            this._defaultProjectFolder = defaultProjectFolder;

            if (!string.IsNullOrEmpty(currentProjectLabel) && !string.IsNullOrEmpty(currentProjectFolder))
            {
                this._currentProject = Path.Combine(currentProjectFolder, currentProjectLabel);
            }

            this.WindowTitle = isSaveAs ? "Save Project As" : "New Project";
            this.HelpContextId = isSaveAs ? "save-lighthouse-project-as" : "new-lighthouse-project";
            // For a new project, the empty label differs from the initial null, so the setter runs
            // and leaves a blank-label error that keeps Save disabled until a label is typed.
            this.ProjectLabel = isSaveAs ? currentProjectLabel : string.Empty;
            // Save As starts from the parent of the current project's folder when that folder is
            // named after the project.
            this.ProjectFolder = isSaveAs ? TrimOffStudyFolderName(currentProjectLabel, currentProjectFolder) : this._defaultProjectFolder;

            // With one mode or none, LicensingModes and SelectedLicensingMode stay null. First
            // requires the current mode to be in the list.
            if (LighthouseApplicationSingleton.Instance.LicenseManager.LicensingModes.Count > 1)
            {
                LicensingModes = new ObservableCollection<LicensingModeViewModel>();
                LicensingModes.AddRange(LighthouseApplicationSingleton.Instance.LicenseManager.LicensingModes.Select(x => new LicensingModeViewModel() { LicensingMode = x, Name = x.ToDescription() }));
                SelectedLicensingMode = LicensingModes.First(lm => lm.LicensingMode == LighthouseApplicationSingleton.Instance.LicenseManager.CurrentLicensingMode);
            }
        }

        /// <summary>
        /// Returns the path without its last segment when that segment equals the name, ignoring
        /// case. For example, name Alpha and path C:\Work\Alpha give C:\Work\ with the separator
        /// kept, C:\Work\Beta comes back unchanged, and null stays null.
        /// </summary>
        private static string TrimOffStudyFolderName(string currentStudyName, string currentStudyPath)
        {
            string cleanPath = currentStudyPath;

            if (cleanPath != null)
            {
                int lastSlash = cleanPath.LastIndexOf("\\") + 1;

                if (lastSlash == cleanPath.Length)
                {
                    lastSlash = cleanPath.LastIndexOf("\\", lastSlash - 1) + 1;
                }

                // lastSlash is 0 when the path has no backslash, and then the path is returned as
                // given.
                if (lastSlash > 0 && string.Compare(cleanPath.Substring(lastSlash), currentStudyName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    cleanPath = cleanPath.Substring(0, lastSlash);
                }
            }

            return cleanPath;
        }

        public string GetFullProjectPath()
        {
            // The label appears twice when CreateNewFolder is set. For example, folder C:\Work and
            // label Alpha give C:\Work\Alpha\Alpha.brasatec. With the flag cleared they give
            // C:\Work\Alpha.brasatec, since combining an empty last part leaves a trailing
            // separator that the extension attaches to.
            return Path.Combine(this.ProjectFolder, this.ProjectLabel, this.CreateNewFolder ? this.ProjectLabel : string.Empty) + ".brasatec";
        }


        public bool HasErrors => this._errors.Any();
        /// <summary>
        /// A null or empty name returns every message of every property, and a name with no errors
        /// returns null rather than an empty sequence.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            return string.IsNullOrEmpty(propertyName)
                ? this._errors.Values.SelectMany(e => e)
                : this._errors.ContainsKey(propertyName) ? this._errors[propertyName] : null;
        }
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Errors take precedence: a warning is returned only when no error exists, and null is
        /// returned when both are empty.
        /// </summary>
        public string FirstErrorOrWarning
        {
            get { return this._errors.Values.SelectMany(e => e).FirstOrDefault() ?? this._warnings.Values.SelectMany(w => w).FirstOrDefault() ?? null; }
        }
        public IEnumerable<string> AllErrors
        {
            get { return this._errors.Values.SelectMany(e => e).Distinct() ?? null; }
        }
        public IEnumerable<string> AllWarnings
        {
            get { return this._warnings.Values.SelectMany(w => w).Distinct() ?? null; }
        }

        /// <summary>
        /// Removing the old entries first keeps messages from piling up on repeated validation. The
        /// final ErrorsChanged informs bound controls even when every message was cleared.
        /// </summary>
        private void ValidateProperty(string propertyName)
        {
            this._errors.Remove(propertyName);
            this._warnings.Remove(propertyName);

            // Raises ErrorsChanged once per added message, in addition to the final notification
            // below.
            void AddError(string e, string errorMessage)
            {
                if (!this._errors.ContainsKey(e))
                {
                    this._errors[e] = new List<string>();
                }
                this._errors[e].Add(errorMessage);

                this.ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(e));
            }

            // Names without a case, such as SelectedLicensingMode, only have their entries cleared
            // and the notifications raised.
            switch (propertyName)
            {
                case nameof(ProjectLabel):
                    if (string.IsNullOrWhiteSpace(this.ProjectLabel))
                    {
                        AddError(propertyName, "Project label cannot be blank.");
                        break;
                    }

                    string error;

                    // Checked only after the blank test, so a blank label gets exactly one
                    // message.
                    if (!ProjectExtensions.IsValidProjectName(this.ProjectLabel, out error))
                    {
                        AddError(propertyName, $"Invalid project label ({error}).");
                    }
                    break;
                case nameof(ProjectFolder):
                    // A blank folder stops here and skips the Save As check.
                    if (string.IsNullOrWhiteSpace(this.ProjectFolder))
                    {
                        AddError(propertyName, "Project folder cannot be blank.");
                        break;
                    }

                    // Save As is rejected when the target path, built as in GetFullProjectPath,
                    // points back at the current project, compared without regard to case. This
                    // check runs when ProjectLabel, ProjectFolder or CreateNewFolder changes.
                    if (this._isSaveAs && string.Compare(this._currentProject, Path.Combine(this.ProjectFolder, this.CreateNewFolder ? this.ProjectLabel : string.Empty, this.ProjectLabel), ignoreCase: true) == 0)
                    {
                        AddError(propertyName, "Cannot create the new project in the same location as the current project.");
                    }

                    break;
            }

            this.ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));

            this.RaisePropertyChanged(nameof(this.HasErrors));
            this.RaisePropertyChanged(nameof(this.FirstErrorOrWarning));
            this.RaisePropertyChanged(nameof(this.AllErrors));
            this.RaisePropertyChanged(nameof(this.AllWarnings));

            // Raised explicitly as well as through ObservesProperty, so Save's enabled state
            // follows each validation.
            this.CloseWindowSaveCommand.RaiseCanExecuteChanged();
        }

        public string WindowTitle { get; }
        public string HelpContextId { get; }
        public string ProjectLabelMask => "{char:24:a-zA-Z0-9_}";

        private string _projectLabel;
        public string ProjectLabel
        {
            get { return this._projectLabel; }
            set
            {
                // Trimming before SetProperty means text that differs only in surrounding spaces
                // counts as unchanged and triggers no validation.
                var trimmed = value?.Trim();
                if (this.SetProperty(ref this._projectLabel, trimmed))
                {
                    this.ValidateProperty(nameof(this.ProjectLabel));
                    // The folder is revalidated as well, because its Save As check depends on the
                    // label.
                    this.ValidateProperty(nameof(this.ProjectFolder));
                    this.RaisePropertyChanged(nameof(this.SampleFileLocation));
                }
            }
        }

        private string _projectFolder;
        public string ProjectFolder
        {
            get { return this._projectFolder; }
            set
            {
                var trimmed = value?.Trim();
                if (this.SetProperty(ref this._projectFolder, trimmed))
                {
                    this.ValidateProperty(nameof(this.ProjectFolder));
                    this.RaisePropertyChanged(nameof(this.SampleFileLocation));
                }
            }
        }

        public DelegateCommand BrowseProjectFolderCommand { get; }
        private void BrowseProjectFolderExecute()
        {
            // Starts in the typed folder if it exists on disk, otherwise in the default folder.
            string initFolder = Directory.Exists(this._projectFolder) ? this._projectFolder : this._defaultProjectFolder;
            var browser = new FolderBrowserDialog
            {
                Title = $"Browse to project folder location",
                SelectedFolder = initFolder
            };

            // Show returns a nullable bool, and only an explicit true applies the choice.
            // Assigning through the property also validates the new folder and refreshes the
            // preview.
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(browser, true) == true)
            {
                this.ProjectFolder = browser.SelectedFolder;
            }
        }

        private bool _createNewFolder;
        public bool CreateNewFolder
        {
            get { return this._createNewFolder; }
            set
            {
                if (this.SetProperty(ref this._createNewFolder, value))
                {
                    // The flag changes both the Save As target path and the preview, so only the
                    // folder check is rerun.
                    this.ValidateProperty(nameof(this.ProjectFolder));
                    this.RaisePropertyChanged(nameof(this.SampleFileLocation));
                }
            }
        }

        private bool _hideCreateNewFolderCheckbox;
        public bool HideCreateNewFolderCheckbox
        {
            get { return this._hideCreateNewFolderCheckbox; }
            set { this.SetProperty(ref this._hideCreateNewFolderCheckbox, value); }
        }

        public string SampleFileLocation
        {
            // Recomputed on every read. The label, folder and flag setters raise its change so the
            // preview follows them.
            get { return this.GetFullProjectPath(); }
        }

        private ObservableCollection<LicensingModeViewModel> _licensingModes;
        public ObservableCollection<LicensingModeViewModel> LicensingModes
        {
            get { return _licensingModes; }
            private set { SetProperty(ref _licensingModes, value); }
        }

        private LicensingModeViewModel _selectedLicensingMode;
        public LicensingModeViewModel SelectedLicensingMode
        {
            get { return _selectedLicensingMode; }
            set
            {
                if (SetProperty(ref _selectedLicensingMode, value))
                {
                    // Has no validation case, so this only clears any entries under this name and
                    // refreshes the error notifications and Save.
                    ValidateProperty(nameof(SelectedLicensingMode));
                }
            }
        }

        public DelegateCommand CloseWindowSaveCommand { get; }
        private void CloseWindowSaveExecute()
        {
            // The folder that will hold the project file: the subfolder named after the label when
            // CreateNewFolder is set, otherwise the chosen folder itself.
            string directoryPath = Path.Combine(this.ProjectFolder, this.CreateNewFolder ? this.ProjectLabel : string.Empty);

            if (PathHelpers.HasFolderContents(directoryPath))
            {
                string warning = $"The specified folder '{directoryPath}' already exists, and has FILES in it. \n\nIf you continue, you will DELETE EVERYTHING in that folder.  Is that really what you want to do?";

                // Answering No returns with the dialog still open, so the path can be changed.
                if (LighthouseApplicationSingleton.Instance.DialogService.Present(warning, "WARNING: DESTRUCTIVE OPERATION!!", UserInteractionOption.YesNo, UserInteractionIcon.Question) == UserInteractionResult.No)
                {
                    return;
                }
                else
                {
                    try
                    {
                        PathHelpers.EmptyFolderContents(directoryPath);
                        // Polls up to 50 times at 100 ms, about five seconds, and then continues
                        // even if items remain.
                        for (int i = 0; PathHelpers.HasFolderContents(directoryPath) && (i < 50); i++)
                        {
                            Thread.Sleep(100); // sometimes takes a bit for locks to be relinquished
                        }
                    }
                    catch (Exception ex)
                    {
                        // A deletion failure leaves the dialog open and skips folder creation.
                        LighthouseApplicationSingleton.Instance.DialogService.Present($"Unable to delete contents: {ex.Message}", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                        return;
                    }
                }
            }

            try
            {
                // The dialog closes with a true result only after this call succeeds. A failure
                // shows the message and leaves the dialog open.
                Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(directoryPath);

                LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
                LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present($"Unable to create the folder: {ex.Message}", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        public DelegateCommand CloseWindowCancelCommand { get; }
        private void CloseWindowCancelExecute()
        {
            // Closes with a false result without touching any files or folders.
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }
    }
}
