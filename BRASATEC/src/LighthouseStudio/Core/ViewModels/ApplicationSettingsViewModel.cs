/*
 * Backs a settings dialog. The constructor loads the stored application settings into the backing
 * fields, and the user edits them through bindable properties and folder-browse commands. Port
 * text stays a string so that any typed input can be held; the save command's can-execute check
 * parses it, sets ErrorText, and runs again whenever an observed property changes. Saving creates
 * the three folders, refuses or confirms the port, and turns the combo index back into an
 * update-check option. It then reloads, writes and saves the settings and closes the dialog
 * service's current window with a true result. Cancel closes it with false and writes nothing.
 */
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Application.Telemetry;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Wpf.Core;
using BRASATEC.Desktop.Wpf.Lighthouse.Core.Views;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.ViewModels;
using System;
using System.Diagnostics;
using System.IO;

namespace LighthouseStudio.Core.ViewModels
{
    public class ApplicationSettingsViewModel : BindableBase
    {
        /// <summary>
        /// The constructor reads this key and CloseWindowSaveExecute writes it, so both use the
        /// same settings entry.
        /// </summary>
        private const string UseGridWizardSettingsKey = "Dialogs.UseGridWizard";
        private const int MinPortNumber = 1;
        private const int MaxPortNumber = 65535;
        /// <summary>
        /// First port of the Windows ephemeral range. On save, ports from here up to MaxPortNumber
        /// need an extra confirmation.
        /// </summary>
        private const int StartingEphemeralPortNumber = 49152;
        private readonly ILighthouseApplicationSettings _applicationSettings;
        private string _defaultStudiesFolder;
        private string _graphicsLibraryFolder;
        private string _questionLibraryFolder;
        private bool _useGridWizard = true;
        /// <summary>
        /// Held as text so that invalid input can sit in the field. Only CloseWindowSaveCanExecute
        /// and the save parse it.
        /// </summary>
        private string _portNumber;
        private bool _allowRandomPort = true;
        /// <summary>
        /// Position in the update-check choice: 0 is Disable, 1 is CheckPopup and 2 is CheckBar.
        /// The constructor and the save map it in both directions.
        /// </summary>
        private int _versionUpdateIndex;
        private bool _telemetryEnabled;
        private string _errorText;

        /// <summary>
        /// Builds every command. The save command observes each editable property, so Prism raises
        /// CanExecuteChanged when any of them changes, which runs the port check again and
        /// refreshes ErrorText as the user types.
        /// </summary>
        private ApplicationSettingsViewModel()
        {
            BrowseDefaultStudiesCommand = new DelegateCommand(BrowseDefaultStudiesExecute);
            BrowseGraphicsLibraryCommand = new DelegateCommand(BrowseGraphicsLibraryExecute);
            BrowseQuestionLibraryCommand = new DelegateCommand(BrowseQuestionLibraryExecute);
            SpellCheckerSettingsCommand = new DelegateCommand(SpellCheckerSettingsExecute);
            UsageDataMoreInfoCommand = new DelegateCommand(UsageDataMoreInfoExecute);
            CloseWindowSaveCommand = new DelegateCommand(CloseWindowSaveExecute, CloseWindowSaveCanExecute);
            CloseWindowSaveCommand.ObservesProperty(() => DefaultStudiesFolder);
            CloseWindowSaveCommand.ObservesProperty(() => GraphicsLibraryFolder);
            CloseWindowSaveCommand.ObservesProperty(() => QuestionLibraryFolder);
            CloseWindowSaveCommand.ObservesProperty(() => PortNumber);
            CloseWindowSaveCommand.ObservesProperty(() => AllowRandomPort);
            CloseWindowSaveCommand.ObservesProperty(() => VersionUpdateIndex);
            CloseWindowSaveCommand.ObservesProperty(() => TelemetryEnabled);
            CloseWindowSaveCommand.ObservesProperty(() => UseGridWizard);

            CloseWindowCancelCommand = new DelegateCommand(CloseWindowCancelExecute);
        }

        /// <summary>
        /// Chains to the private constructor for the commands, then loads the settings and copies
        /// them straight into the backing fields. Because the setters are bypassed, no change
        /// notifications fire during construction.
        /// </summary>
        public ApplicationSettingsViewModel(ILighthouseApplicationSettings applicationSettings)
            : this()
        {
            _applicationSettings = applicationSettings;
            _applicationSettings.Load();
            _defaultStudiesFolder = ApplicationSettingsExtensions.GetDefaultProjectsFolder(_applicationSettings);
            _graphicsLibraryFolder = ApplicationSettingsExtensions.GetGraphicsLibraryFolder(_applicationSettings);
            _questionLibraryFolder = ApplicationSettingsExtensions.GetUserQuestionLibraryFolder(_applicationSettings);
            // A port that was never stored defaults to 47041. That lies inside the 45000–48000
            // range the save recommends, so it passes without a prompt.
            _portNumber = _applicationSettings.GetSetting("Application_Settings.LocalWebPortNumber", 47041).ToString();
            _allowRandomPort = _applicationSettings.GetSetting("Application_Settings.LookForRandomPortNumber", true);
            VersionCheckOptions versionCheckOptions = _applicationSettings.GetSetting("Application_Settings.AutoCheckForUpdates", VersionCheckOptions.Disable);
            // A stored option outside the three known values throws, so the dialog cannot open
            // with an index that the save could not map back.
            switch (versionCheckOptions)
            {
                case VersionCheckOptions.Disable:
                    _versionUpdateIndex = 0;
                    break;
                case VersionCheckOptions.CheckPopup:
                    _versionUpdateIndex = 1;
                    break;
                case VersionCheckOptions.CheckBar:
                    _versionUpdateIndex = 2;
                    break;
                default:
                    throw new NotImplementedException();
            }
            AllowTelemetryOption telemetryEnabledOption = _applicationSettings.GetSetting("Application_Settings.TelemetryEnabled", AllowTelemetryOption.NotSet);
            // NotSet and No both show as unchecked, so opening and saving the dialog turns
            // NotSet into No.
            _telemetryEnabled = telemetryEnabledOption == AllowTelemetryOption.Yes;
            _useGridWizard = _applicationSettings.GetSetting(UseGridWizardSettingsKey, true);
        }

        public string DefaultStudiesFolder
        {
            get { return _defaultStudiesFolder; }
            set { SetProperty(ref _defaultStudiesFolder, value); }
        }

        public DelegateCommand BrowseDefaultStudiesCommand { get; }

        /// <summary>
        /// The browser starts at the current folder. The property changes only when the dialog
        /// returns true; GetValueOrDefault treats a null result as cancel. The other two browse
        /// commands work the same way.
        /// </summary>
        public void BrowseDefaultStudiesExecute()
        {
            var fb = new FolderBrowserDialog { Title = "Choose a New Default Studies Folder", SelectedFolder = DefaultStudiesFolder };
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(fb, true).GetValueOrDefault())
            {
                DefaultStudiesFolder = fb.SelectedFolder;
            }
        }

        public string GraphicsLibraryFolder
        {
            get { return _graphicsLibraryFolder; }
            set { SetProperty(ref _graphicsLibraryFolder, value); }
        }

        public DelegateCommand BrowseGraphicsLibraryCommand { get; }

        public void BrowseGraphicsLibraryExecute()
        {
            var fb = new FolderBrowserDialog { Title = "Choose a New Graphics Library Folder", SelectedFolder = GraphicsLibraryFolder };
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(fb, true).GetValueOrDefault())
            {
                GraphicsLibraryFolder = fb.SelectedFolder;
            }
        }

        public string QuestionLibraryFolder
        {
            get { return _questionLibraryFolder; }
            set { SetProperty(ref _questionLibraryFolder, value); }
        }

        public DelegateCommand BrowseQuestionLibraryCommand { get; }

        public void BrowseQuestionLibraryExecute()
        {
            var fb = new FolderBrowserDialog { Title = "Choose a New Question Library Folder", SelectedFolder = QuestionLibraryFolder };
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(fb, true).GetValueOrDefault())
            {
                QuestionLibraryFolder = fb.SelectedFolder;
            }
        }

        public DelegateCommand SpellCheckerSettingsCommand { get; }

        /// <summary>
        /// The spell checker window gets the same settings object that this dialog edits, and the
        /// value returned by Show is ignored.
        /// </summary>
        public void SpellCheckerSettingsExecute()
        {
            var spellCheckerSettingsWindow = new SpellCheckerSettingsWindow
            {
                DataContext = new SpellCheckerSettingsWindowViewModel(_applicationSettings)
            };
            LighthouseApplicationSingleton.Instance.DialogService.Show(spellCheckerSettingsWindow, true);
        }

        public bool UseGridWizard
        {
            get { return _useGridWizard; }
            set { SetProperty(ref _useGridWizard, value); }
        }

        public string PortNumber
        {
            get { return _portNumber; }
            set { SetProperty(ref _portNumber, value); }
        }

        public bool AllowRandomPort
        {
            get { return _allowRandomPort; }
            set { SetProperty(ref _allowRandomPort, value); }
        }

        public int VersionUpdateIndex
        {
            get { return _versionUpdateIndex; }
            set { SetProperty(ref _versionUpdateIndex, value); }
        }

        public bool TelemetryEnabled
        {
            get { return _telemetryEnabled; }
            set { SetProperty(ref _telemetryEnabled, value); }
        }

        public DelegateCommand UsageDataMoreInfoCommand { get; }

        public void UsageDataMoreInfoExecute()
        {
            Process.Start("https://www.vendor.example/usagedata");
        }

        public string ErrorText
        {
            get { return _errorText; }
            set{SetProperty(ref _errorText, value);}
        }

        public DelegateCommand CloseWindowSaveCommand { get; }
        /// <summary>
        /// Runs on every CanExecute query and writes ErrorText as a side effect. Example: "abc"
        /// fails the integer test, "70000" parses but lies outside 1–65535, and "8080" passes and
        /// clears the message. Passing here does not mean the save will succeed, because the save
        /// still refuses ports up to 5000.
        /// </summary>
        private bool CloseWindowSaveCanExecute()
        {
            if (!_portNumber.IsInteger())
            {
                ErrorText = "The port number '" + _portNumber + "' cannot be converted to a number.";
                return false;
            }

            if (!Convert.ToInt32(_portNumber).IsBetween(MinPortNumber, MaxPortNumber))
            {
                ErrorText = $"The port number ({_portNumber}) must be between {MinPortNumber} and {MaxPortNumber}.";
                return false;
            }

            ErrorText = string.Empty;
            return true;
        }

        /// <summary>
        /// The checks run in order: folders, then the port, then the update option. Each failure
        /// shows a message or throws, and returns before anything is written, so the dialog stays
        /// open.
        /// </summary>
        private void CloseWindowSaveExecute()
        {
            try
            {
                // CreateDirectory succeeds without change when the folder already exists. A null,
                // empty or malformed path, or a location that cannot be created, throws and is
                // reported here.
                Directory.CreateDirectory(DefaultStudiesFolder);
            }
            catch
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "The 'Default Studies Folder' (" + DefaultStudiesFolder + ") could not be created.  Please specify a valid path for the 'Default Studies Folder'.",
                    "Lighthouse Studio",
                    UserInteractionOption.OK,
                    UserInteractionIcon.None);
                return;
            }

            try
            {
                Directory.CreateDirectory(GraphicsLibraryFolder);
            }
            catch
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "The 'Graphics Library Folder' (" + GraphicsLibraryFolder + ") could not be created.  Please specify a valid path for the 'Graphics Library Folder'.",
                    "Lighthouse Studio",
                    UserInteractionOption.OK,
                    UserInteractionIcon.None);
                return;
            }

            try
            {
                Directory.CreateDirectory(QuestionLibraryFolder);
            }
            catch
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "The 'Question Library Folder' (" + QuestionLibraryFolder + ") could not be created.  Please specify a valid path for the 'Question Library Folder'.",
                    "Lighthouse Studio",
                    UserInteractionOption.OK,
                    UserInteractionIcon.None);
                return;
            }

            // Relies on CloseWindowSaveCanExecute having accepted the text as an integer.
            int portNumber = Convert.ToInt32(_portNumber);
            // Example: 5000 is refused outright, while 5001 goes on to the range prompts below.
            if (portNumber <= 5000)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    $"The 'Local Test Server Port Number' ({portNumber}) must be larger than 5000, and it is recommended to use a port between {45000} and {48000}. Please specify a valid port.",
                    "Lighthouse Studio",
                    UserInteractionOption.OK,
                    UserInteractionIcon.None);
                return;
            }

            // Ports 49152 to 65535 get a separate warning about the Windows ephemeral range; only
            // an explicit Yes keeps the port, so No and Cancel both abort the save.
            if (portNumber.IsBetween(StartingEphemeralPortNumber, MaxPortNumber))
            {
                string message = $"Windows uses ports {StartingEphemeralPortNumber}-{MaxPortNumber} for temporary outbound connections. " +
                    $"Although you may not experience problems with port {portNumber}, it is recommended to use a port between {45000} and {48000}.\n\nDo you want to continue with this port?";
                if (LighthouseApplicationSingleton.Instance.DialogService.Present(
                        message,
                        "Lighthouse Studio",
                        UserInteractionOption.YesNoCancel,
                        UserInteractionIcon.None) != UserInteractionResult.Yes)
                {
                    return;
                }
            }
            else if (!portNumber.IsBetween(45000, 48000))
            {
                // Reached for ports above 5000 that are outside both the ephemeral range and
                // 45000–48000. For example, 8080 prompts here, while 46000 skips both prompts.
                string message = $"Although you may not experience problems with port {portNumber}, it is recommended to use a port between {45000} and {48000}.\n\nDo you want to continue with this port?";
                if (LighthouseApplicationSingleton.Instance.DialogService.Present(
                        message,
                        "Lighthouse Studio",
                        UserInteractionOption.YesNoCancel,
                        UserInteractionIcon.None) != UserInteractionResult.Yes)
                {
                    return;
                }
            }

            VersionCheckOptions versionUpdateCheckOption;
            // Inverse of the constructor's switch; an index outside 0–2 throws.
            switch (_versionUpdateIndex)
            {
                case 0:
                    versionUpdateCheckOption = VersionCheckOptions.Disable;
                    break;
                case 1:
                    versionUpdateCheckOption = VersionCheckOptions.CheckPopup;
                    break;
                case 2:
                    versionUpdateCheckOption = VersionCheckOptions.CheckBar;
                    break;
                default:
                    throw new NotImplementedException();
            }

            // Reloads before writing, so the keys set below are applied to the currently stored
            // settings rather than to the state read when the dialog opened.
            _applicationSettings.Load();
            // Trailing backslashes are dropped before storing, so C:\Studies\ becomes C:\Studies.
            _applicationSettings.SetSetting("Application_Settings.DefaultStudiesFolder", _defaultStudiesFolder.TrimEnd('\\'));
            _applicationSettings.SetSetting("Application_Settings.GraphicsLibraryFolder", _graphicsLibraryFolder.TrimEnd('\\'));
            _applicationSettings.SetSetting("Application_Settings.LibraryFolder", _questionLibraryFolder.TrimEnd('\\'));
            _applicationSettings.SetSetting("Application_Settings.LocalWebPortNumber", portNumber);
            _applicationSettings.SetSetting("Application_Settings.LookForRandomPortNumber", _allowRandomPort);
            _applicationSettings.SetSetting("Application_Settings.AutoCheckForUpdates", versionUpdateCheckOption);
            _applicationSettings.SetSetting("Application_Settings.TelemetryEnabled", _telemetryEnabled ? AllowTelemetryOption.Yes : AllowTelemetryOption.No);
            _applicationSettings.SetSetting(UseGridWizardSettingsKey, _useGridWizard);
            _applicationSettings.Save();

            // A true result lets the code that opened the window tell a save from the cancel path,
            // which sets false.
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        public DelegateCommand CloseWindowCancelCommand { get; }
        private void CloseWindowCancelExecute()
        {
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }
    }
}
