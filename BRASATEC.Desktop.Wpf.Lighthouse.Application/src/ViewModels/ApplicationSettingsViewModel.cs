/*
 * Backs the application settings dialog. The public constructor loads the settings store once and
 * copies each stored value into a field; the view edits those fields through bindable properties,
 * and through browse commands that open folder pickers. The save command's can-execute check runs
 * again whenever an observed property changes, and it sets ErrorText as it validates the port
 * text. Saving creates the three folders, asks the user about the port, reloads and writes the
 * store, applies changed feature-flag overrides, and closes with a true result; cancel closes with
 * false.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Extensions.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Application.Telemetry;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Wpf.Core;
using BRASATEC.Desktop.Wpf.Lighthouse.Core.Views;
using BRASATEC.LighthouseStudio.Core.ViewModels;
using BRASATEC.Shared.FeatureFlags;
using IO = System.IO;
using ProcessDiagnostics = System.Diagnostics;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Application.ViewModels
{
    internal class ApplicationSettingsViewModel: BindableBase
    {
        /// <summary>
        /// The constructor reads this key and CloseWindowSaveExecute writes it, so both always
        /// address the same entry.
        /// </summary>
        private const string UseGridWizardSettingsKey = "Dialogs.UseGridWizard";
        private readonly ILighthouseApplicationSettings _applicationSettings;
        private string _defaultStudiesFolder;
        private string _graphicsLibraryFolder;
        private string _questionLibraryFolder;
        /// <summary>
        /// Held as text so the view can bind whatever the user types; CloseWindowSaveCanExecute
        /// must accept it before save can run.
        /// </summary>
        private string _portNumber;
        private bool _useGridWizard = true;
        /// <summary>
        /// Combo box index from 0 to 2 for the update-check choice, kept in step with
        /// VersionCheckOptions by the two switches in this class.
        /// </summary>
        private int _versionUpdateIndex;
        private bool _telemetryEnabled;
        private string _errorText;
        private const int MinPortNumber = 1;
        private const int MaxPortNumber = 65535;
        /// <summary>
        /// Lower bound of the range that the save warning describes as used for temporary outbound
        /// connections, which runs up to MaxPortNumber.
        /// </summary>
        private const int StartingEphemeralPortNumber = 49152;        
        private bool _allowRandomPort = true;
        /// <summary>
        /// Filled once by LoadFeatureFlagSettings; SaveFeatureFlagSettings writes back only the
        /// entries whose HasChanged is true.
        /// </summary>
        public ObservableCollection<FeatureFlagSettingViewModel> FeatureFlagSettings { get; } = new ObservableCollection<FeatureFlagSettingViewModel>();

        /// <summary>
        /// Creates the commands only; the public constructor chains here first, so every command
        /// exists before any field is loaded.
        /// </summary>
        private ApplicationSettingsViewModel()
        {
            this.BrowseDefaultStudiesCommand = new DelegateCommand(this.BrowseDefaultStudiesExecute);
            this.BrowseGraphicsLibraryCommand = new DelegateCommand(this.BrowseGraphicsLibraryExecute);
            this.BrowseQuestionLibraryCommand = new DelegateCommand(this.BrowseQuestionLibraryExecute);
            this.SpellCheckerSettingsCommand = new DelegateCommand(this.SpellCheckerSettingsExecute);
            this.UsageDataMoreInfoCommand = new DelegateCommand(this.UsageDataMoreInfoExecute);
            this.CloseWindowSaveCommand = new DelegateCommand(this.CloseWindowSaveExecute, this.CloseWindowSaveCanExecute);
            // Each ObservesProperty makes Prism raise CanExecuteChanged when that property
            // changes, so ErrorText is refreshed after every edit; only PortNumber can change the
            // outcome.
            this.CloseWindowSaveCommand.ObservesProperty(() => this.DefaultStudiesFolder);
            this.CloseWindowSaveCommand.ObservesProperty(() => this.GraphicsLibraryFolder);
            this.CloseWindowSaveCommand.ObservesProperty(() => this.QuestionLibraryFolder);
            this.CloseWindowSaveCommand.ObservesProperty(() => this.PortNumber);
            this.CloseWindowSaveCommand.ObservesProperty(() => this.AllowRandomPort);
            this.CloseWindowSaveCommand.ObservesProperty(() => this.VersionUpdateIndex);
            this.CloseWindowSaveCommand.ObservesProperty(() => this.TelemetryEnabled);
            this.CloseWindowSaveCommand.ObservesProperty(() => this.UseGridWizard);
            this.CloseWindowCancelCommand = new DelegateCommand(this.CloseWindowCancelExecute);
        }

        public ApplicationSettingsViewModel(ILighthouseApplicationSettings applicationSettings)
            : this()
        {
            this._applicationSettings = applicationSettings;

            // Load runs before the reads below so that they see the stored values.
            this._applicationSettings.Load();

            _defaultStudiesFolder = LighthouseApplicationSettingsExtensions.GetDefaultProjectsFolder(_applicationSettings);
            _graphicsLibraryFolder = LighthouseApplicationSettingsExtensions.GetGraphicsLibraryFolder(_applicationSettings);
            _questionLibraryFolder = LighthouseApplicationSettingsExtensions.GetUserQuestionLibraryFolder(_applicationSettings);

            // Stored as an int with 47041 as the default, then turned into text for binding;
            // CloseWindowSaveExecute converts it back to an int.
            _portNumber = this._applicationSettings.GetSetting("Application_Settings.LocalWebPortNumber", 47041).ToString();
            _allowRandomPort = this._applicationSettings.GetSetting("Application_Settings.LookForRandomPortNumber", true);
            var versionCheckOption = this._applicationSettings.GetSetting<VersionCheckOptions>("Application_Settings.AutoCheckForUpdates", VersionCheckOptions.Disable);
            // The combo box index mirrors the enum order: 0 = Never (Disable), 1 = OncePerInstall, 2 =
            // OncePerWindowsSession. CloseWindowSaveExecute maps it back the same way, so the two
            // switches must change together.
            switch (versionCheckOption)
            {
                case VersionCheckOptions.Disable:
                    this._versionUpdateIndex = 0;
                    break;
                case VersionCheckOptions.OncePerInstall:
                    this._versionUpdateIndex = 1;
                    break;
                case VersionCheckOptions.OncePerWindowsSession:
                    this._versionUpdateIndex = 2;
                    break;
                default:
                    // A stored value outside the three known options throws, and the view model is
                    // not built.
                    throw new InvalidOperationException();
            }

            AllowTelemetryOption telemetryOption = this._applicationSettings.GetSetting("Application_Settings.TelemetryEnabled", AllowTelemetryOption.NotSet);
            // NotSet and No both show as unchecked; save writes only Yes or No, so NotSet is gone
            // after the first save.
            _telemetryEnabled = (telemetryOption == AllowTelemetryOption.Yes);

            _useGridWizard = this._applicationSettings.GetSetting(UseGridWizardSettingsKey, true);

            this.LoadFeatureFlagSettings();
        }

        /// <summary>
        /// Lets the view hide the flags section; it is computed on each read and raises no change
        /// notification.
        /// </summary>
        public bool HasFeatureFlagSettings => FeatureFlagSettings.Count > 0;

        private void LoadFeatureFlagSettings()
        {
            // Read once and passed to every flag view model.
            bool isDeveloperBuild = FeatureFlags.Current.IsDeveloperBuild;

            // Only visible flags are listed, each paired with the override that
            // FeatureFlags.GetOverride returns for its key, so the view starts from the current
            // state.
            foreach (FeatureFlag flag in FeatureFlags.VisibleFlags)
            {
                this.FeatureFlagSettings.Add(new FeatureFlagSettingViewModel(
                    flag,
                    FeatureFlags.GetOverride(flag.Key),
                    isDeveloperBuild));
            }
        }

        /// <summary>
        /// Writes an override only for the entries that changed, and shows one notice if at least
        /// one was written; with no changes, nothing is written or shown.
        /// </summary>
        private void SaveFeatureFlagSettings()
        {
            bool changed = false;

            foreach (FeatureFlagSettingViewModel setting in this.FeatureFlagSettings)
            {
                if (setting.HasChanged)
                {
                    FeatureFlags.SetOverride(setting.Key, setting.State);
                    changed = true;
                }
            }

            if (changed)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "Your experimental feature changes will take effect the next time Lighthouse Studio starts.");
            }
        }

        #region DefaultStudiesFolder

        public string DefaultStudiesFolder
        {
            get { return this._defaultStudiesFolder; }
            set { this.SetProperty(ref this._defaultStudiesFolder, value); }
        }
        
        // View calls this
        public DelegateCommand BrowseDefaultStudiesCommand { get; }

        // View-Model internal logic, shelled from constructor.
        public void BrowseDefaultStudiesExecute()
        {
            // The picker opens at the current folder; the property changes only when Show returns
            // true, and GetValueOrDefault turns a null result into false, so cancelling leaves it
            // as it was.
            var dialog = new FolderBrowserDialog
            {
                Title = "Choose a New Default Studies Folder",
                SelectedFolder = DefaultStudiesFolder
            };

            if (LighthouseApplicationSingleton.Instance.DialogService.Show(dialog, true).GetValueOrDefault())
            {
                DefaultStudiesFolder = dialog.SelectedFolder;
            }
        }

        #endregion

        #region GraphicsLibraryFolder

        public string GraphicsLibraryFolder
        {
            get { return _graphicsLibraryFolder; }
            set { this.SetProperty(ref this._graphicsLibraryFolder, value); }
        }

        // View calls this
        public DelegateCommand BrowseGraphicsLibraryCommand { get; }

        // View-Model internal logic, shelled from constructor.
        public void BrowseGraphicsLibraryExecute()
        {
            // Same pattern as BrowseDefaultStudiesExecute.
            var dialog = new FolderBrowserDialog
            {
                Title = "Choose a New Graphics Library Folder",
                SelectedFolder = GraphicsLibraryFolder
            };

            if (LighthouseApplicationSingleton.Instance.DialogService.Show(dialog, true).GetValueOrDefault())
            {
                GraphicsLibraryFolder = dialog.SelectedFolder;
            }
        }

        #endregion

        #region QuestionLibraryFolder

        public string QuestionLibraryFolder
        {
            get { return _questionLibraryFolder; }
            set { this.SetProperty(ref this._questionLibraryFolder, value); }
        }

        // View calls this
        public DelegateCommand BrowseQuestionLibraryCommand { get; }

        // View-Model internal logic, shelled from constructor.
        public void BrowseQuestionLibraryExecute()
        {
            // Same pattern as BrowseDefaultStudiesExecute.
            var dialog = new FolderBrowserDialog
            {
                Title = "Choose a New Question Library Folder",
                SelectedFolder = QuestionLibraryFolder
            };

            if (LighthouseApplicationSingleton.Instance.DialogService.Show(dialog, true).GetValueOrDefault())
            {
                QuestionLibraryFolder = dialog.SelectedFolder;
            }
        }

        #endregion

        #region SpellCheckerSettingsCommand

        // View calls this
        public DelegateCommand SpellCheckerSettingsCommand { get; }

        // View-Model internal logic, shelled from constructor.
        public void SpellCheckerSettingsExecute()
        {
            // The spell checker dialog gets this view model's settings instance; the result of
            // Show is not used.
            var dialog = new SpellCheckerSettingsWindow
            {
                DataContext = new SpellCheckerSettingsWindowViewModel(_applicationSettings)
            };

            LighthouseApplicationSingleton.Instance.DialogService.Show(dialog, true);
        }

        #endregion

        #region UseGridWizard

        public bool UseGridWizard
        {
            get { return _useGridWizard; }
            set { this.SetProperty(ref this._useGridWizard, value); }
        }

        #endregion

        #region PortNumber

        public string PortNumber 
        {
            get { return _portNumber; }
            set { SetProperty(ref _portNumber, value); }
        }

        public bool AllowRandomPort
        {
            get { return this._allowRandomPort; }
            set { this.SetProperty(ref this._allowRandomPort, value); }
        }

        #endregion

        #region VersionUpdateIndex

        /// <summary>
        /// Index from 0 to 2, mapped to VersionCheckOptions only when saving.
        /// </summary>
        public int VersionUpdateIndex
        {
            get { return this._versionUpdateIndex; }
            set { this.SetProperty(ref this._versionUpdateIndex, value); }
        }

        #endregion

        #region TelemetryEnabled
        public bool TelemetryEnabled
        {
            get { return this._telemetryEnabled; }
            set { this.SetProperty(ref this._telemetryEnabled, value); }
        }

        // View calls this
        public DelegateCommand UsageDataMoreInfoCommand { get; }

        // View-Model internal logic, shelled from constructor.
        public void UsageDataMoreInfoExecute()
        {
            System.Diagnostics.Process.Start("https://northwindlabs.example/usagedata");
        }

        #endregion

        #region ErrorText

        /// <summary>
        /// Set only by CloseWindowSaveCanExecute; it is empty once the port passes both checks.
        /// </summary>
        public string ErrorText
        {
            get { return this._errorText; }
            set { this.SetProperty(ref this._errorText, value); }
        }
        #endregion

        #region CloseWindowCommand

        public DelegateCommand CloseWindowSaveCommand { get; }

        /// <summary>
        /// Prism calls this whenever an observed property changes, so the message appears before
        /// the user clicks save. Example: "abc" fails the integer check, "70000" passes it but
        /// fails the range check, and "8080" clears the message.
        /// </summary>
        private bool CloseWindowSaveCanExecute()
        {
            if (!_portNumber.IsInteger()) 
            {
                ErrorText = $"The port number '{_portNumber}' cannot be converted to a number.";
                return false;
            }

            // Convert.ToInt32 is reached only after IsInteger has accepted the text.
            if (!Convert.ToInt32(_portNumber).IsBetween(MinPortNumber,MaxPortNumber))
            {
                ErrorText = $"The port number ({_portNumber}) must be between {MinPortNumber} and {MaxPortNumber}.";
                return false;
            }

            ErrorText = string.Empty;

            return true;
        }

        /// <summary>
        /// Every check below can stop with a message and leave the dialog open; nothing goes into
        /// the settings store until all three folders exist and the user has accepted the port.
        /// </summary>
        private void CloseWindowSaveExecute()
        {
            // Attempt to create the studies folder, to make sure it exists
            try
            {
                // CreateDirectory does nothing when the folder already exists; any exception, such
                // as one from an invalid path, is reported to the user and stops the save.
                IO.Directory.CreateDirectory(DefaultStudiesFolder);
            }
            catch
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    $"The 'Default Studies Folder' ({DefaultStudiesFolder}) could not be created.  Please specify a valid path for the 'Default Studies Folder'.");
                    
                return;
            }

            // Attempt to create the library folder, to make sure it exists
            try
            {
                IO.Directory.CreateDirectory(GraphicsLibraryFolder);
            }
            catch
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    $"The 'Graphics Library Folder' ({GraphicsLibraryFolder}) could not be created.  Please specify a valid path for the 'Graphics Library Folder'.");

                return;
            }

            // Attempt to create the library folder, to make sure it exists
            try
            {
                IO.Directory.CreateDirectory(QuestionLibraryFolder);
            }
            catch
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    $"The 'Question Library Folder' ({QuestionLibraryFolder}) could not be created.  Please specify a valid path for the 'Question Library Folder'.");

                return;
            }

            // the "magic" port numbers need validation
            var port = Convert.ToInt32(_portNumber);
            // This is a hard floor: a port such as 3000 is refused and the user cannot choose to
            // continue.
            if (port <= 5000)
            {
                _ = LighthouseApplicationSingleton.Instance.DialogService.Present(
                    $"The 'Local Test Server Port Number' ({port}) must be larger than {5000}, and it is recommended to use a port between {45000} and {48000}. Please specify a valid port.");
                    
                return;
            }

            // A port such as 50000 lands in this branch and asks the user. Any other port above
            // 5000 asks only when it lies outside 45000-48000, so the default 47041 saves with no
            // prompt while 8080 asks. Answering No leaves the dialog open.
            if (port.IsBetween(StartingEphemeralPortNumber, MaxPortNumber))
            {
                var message = $"Windows uses ports {StartingEphemeralPortNumber}-{MaxPortNumber} for temporary outbound connections. Although you may not experience problems with port {port}, it is recommended to use a port between {45000} and {48000}.\n\nDo you want to continue with this port?";

                if (LighthouseApplicationSingleton.Instance.DialogService.Present(
                    message,
                    "Lighthouse Studio", UserInteractionOption.YesNo) == UserInteractionResult.No)
                {
                    return;
                }
            }
            else if (!port.IsBetween(45000, 48000))
            {
                var message = $"Although you may not experience problems with port {port}, it is recommended to use a port between {45000} and {48000}.\n\nDo you want to continue with this port?";

                if (LighthouseApplicationSingleton.Instance.DialogService.Present(
                    message,
                    "Lighthouse Studio", UserInteractionOption.YesNo) == UserInteractionResult.No)
                {
                    return;
                }
            }

            VersionCheckOptions versionCheckOption;
            // Inverse of the constructor's switch; an index outside 0-2 throws before anything is
            // written.
            switch (_versionUpdateIndex)
            {
                case 0:
                    versionCheckOption = VersionCheckOptions.Disable;
                    break;
                case 1:
                    versionCheckOption = VersionCheckOptions.OncePerInstall;
                    break;
                case 2:
                    versionCheckOption = VersionCheckOptions.OncePerWindowsSession;
                    break;
                default:
                    throw new InvalidOperationException();
            }

            // Reloads before writing, so the keys below are set on top of freshly loaded values
            // and not on the copy read when the dialog opened.
            _applicationSettings.Load();
            // Trailing backslashes are trimmed, so "C:\Studies\" is stored as "C:\Studies"; the
            // folders above were created from the untrimmed text.
            _applicationSettings.SetSetting("Application_Settings.DefaultStudiesFolder", _defaultStudiesFolder.TrimEnd('\\'));
            _applicationSettings.SetSetting("Application_Settings.GraphicsLibraryFolder", _graphicsLibraryFolder.TrimEnd('\\'));
            _applicationSettings.SetSetting("Application_Settings.LibraryFolder", _questionLibraryFolder.TrimEnd('\\'));
            // Stored as the converted int, not the bound text.
            _applicationSettings.SetSetting("Application_Settings.LocalWebPortNumber", port);
            _applicationSettings.SetSetting("Application_Settings.LookForRandomPortNumber", _allowRandomPort);
            _applicationSettings.SetSetting("Application_Settings.AutoCheckForUpdates", versionCheckOption);
            _applicationSettings.SetSetting("Application_Settings.TelemetryEnabled",
                                            _telemetryEnabled ? AllowTelemetryOption.Yes : AllowTelemetryOption.No);
            _applicationSettings.SetSetting(UseGridWizardSettingsKey, _useGridWizard);
            _applicationSettings.Save();
                        
            // Flag overrides are applied only after the settings store has saved.
            SaveFeatureFlagSettings();

            // A true DialogResult tells the caller that the settings were saved.
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        public DelegateCommand CloseWindowCancelCommand { get; }

        /// <summary>
        /// Closes without writing anything, so edits held only in this view model are dropped.
        /// </summary>
        private void CloseWindowCancelExecute()
        {
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        #endregion
    }
}
