/*
 * Backs the spell-checker settings dialog. The constructor loads settings, lists the dictionaries
 * found in the system and imported folders, and selects the saved main dictionary, falling back to
 * the default one. It also makes sure the custom dictionary file exists. Edits, and any successful
 * import, set a dirty flag. OK writes the main and custom dictionary settings and closes the
 * window with that flag as its result. Cancel closes the window with false. The settings are
 * reloaded before each read or write.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using Alphaleonis.Win32.Filesystem;
using Microsoft.Win32;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Files.SpellChecker.DictionaryArchive;
using BRASATEC.Shared.SpellChecker.Hunspell;
using BRASATEC.ZaldeVia.Extensions;
using File = Alphaleonis.Win32.Filesystem.File;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    public class SpellCheckerSettingsWindowViewModel : BindableBase
    {
        #region Backing Fields
        private readonly ILighthouseApplicationSettings _applicationSettings;
        /// <summary>
        /// Only ever set to true after construction. It becomes the window's DialogResult on OK, so
        /// the caller gets true only if something changed.
        /// </summary>
        private bool _isDirty;
        #endregion

        #region Constructors
        /// <summary>
        /// Wires the commands. OK re-evaluates CanExecute whenever SelectedDictionary or
        /// CustomDictionaryFile raises a change notification, so its enabled state and ErrorText
        /// follow those properties.
        /// </summary>
        SpellCheckerSettingsWindowViewModel()
        {
            ImportDictionaryCommand = new DelegateCommand(ImportDictionaryExecute);
            BrowseCustomDictionaryCommand = new DelegateCommand(BrowseCustomDictionaryExecute);
            EditCustomDictionaryCommand = new DelegateCommand(EditCustomDictionaryExecute);
            CloseWindowOkCommand = new DelegateCommand(CloseWindowOkExecute, CloseWindowOkCanExecute);
            CloseWindowOkCommand.ObservesProperty(() => SelectedDictionary);
            CloseWindowOkCommand.ObservesProperty(() => CustomDictionaryFile);

            CloseWindowCancelCommand = new DelegateCommand(CloseWindowCancelExecute);
        }

        public SpellCheckerSettingsWindowViewModel(ILighthouseApplicationSettings applicationSettings) : this()
        {
            _applicationSettings = applicationSettings;

            // Loaded before any getter is used, so the list and custom path reflect the current
            // stored settings.
            _applicationSettings.Load();

            PopulateAvailableDictionaries();

            CustomDictionaryFile = _applicationSettings.GetSpellCheckerCustomDictionary();
            try
            {
                // A failure here is only traced. The dialog still opens with that path, and Edit
                // may then be unable to open it.
                if (!File.Exists(CustomDictionaryFile))
                    global::BRASATEC.Shared.SpellChecker.Hunspell.CustomDictionaryFile.CreateBlank(CustomDictionaryFile);
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"Could not create '{CustomDictionaryFile}': {ex.Message}");
            }

            // Cleared here because PopulateAvailableDictionaries and the CustomDictionaryFile
            // assignment above both go through setters that mark the view model dirty. Without
            // this, the initial load alone would count as a change.
            _isDirty = false;
        }
        #endregion

        #region Properties

        private ObservableCollection<SpellCheckDictionaryInfoViewModel> _availableDictionaries;

        public ObservableCollection<SpellCheckDictionaryInfoViewModel> AvailableDictionaries
        {
            get => _availableDictionaries;
            private set => SetProperty(ref _availableDictionaries, value);
        }

        private SpellCheckDictionaryInfoViewModel _selectedDictionary;

        public SpellCheckDictionaryInfoViewModel SelectedDictionary
        {
            get => _selectedDictionary;
            set
            {
                // Uses reference inequality, and the flag is never cleared. Selecting A, then B,
                // then A again still leaves the view model dirty.
                _isDirty |= value != _selectedDictionary;
                SetProperty(ref _selectedDictionary, value);
            }
        }

        #endregion

        #region ImportDictionaryCommand
        public DelegateCommand ImportDictionaryCommand { get; }
        void ImportDictionaryExecute()
        {
            // Always true, so any import whose copy succeeds marks the settings changed, even
            // though no setting value differs.
            var isDirty = true;

            var dialog = new OpenFileDialog
            {
                Title = "Select Dictionary File",
                DefaultExt = ".oxt",
                Filter = "Dictionary Files (*.oxt)|*.oxt"
            };

            var result = LighthouseApplicationSingleton.Instance.DialogService.Show(dialog);
            // A null result is treated like false, so nothing is imported.
            if (result ?? false)
            {
                _applicationSettings.Load();
                var outputFolder = _applicationSettings.GetSpellCheckerImportedDictionaryFolder();
                // Copy does not overwrite, so importing a file whose name already exists in the
                // imported folder fails, and the list is not refreshed.
                try
                {
                    File.Copy(dialog.FileName, Path.Combine(outputFolder, Path.GetFileName(dialog.FileName)));
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"Could not import '{dialog.FileName}': {ex.Message}");
                    // Shown to the user, but the next CanExecute evaluation of OK overwrites
                    // ErrorText with its own message or an empty string.
                    ErrorText = $"Could not import '{dialog.FileName}': {ex.Message}";
                    return;
                }
                _isDirty |= isDirty;

                // Rescans both folders so the new file appears. Repopulating reselects the
                // dictionary stored in settings, so an unsaved selection made before importing is
                // replaced.
                PopulateAvailableDictionaries();
            }
        }
        #endregion

        #region BrowseCustomDictionaryCommand
        private string _customDictionaryFile;

        public string CustomDictionaryFile
        {
            get => _customDictionaryFile;
            set
            {
                // Case-insensitive. Changing "C:\a.txt" to "c:\A.TXT" does not mark the view model
                // dirty, while null to any non-null path does.
                _isDirty |= string.Compare(value, _customDictionaryFile, true) != 0;
                SetProperty(ref _customDictionaryFile, value);
            }

        }

        public DelegateCommand BrowseCustomDictionaryCommand { get; }
        void BrowseCustomDictionaryExecute()
        {
            var dialog = new OpenFileDialog
            {
                Title = "Select Custom Dictionary File",
                DefaultExt = ".txt",
                Filter = "Custom Dictionary File (*.txt)|*.txt",
                InitialDirectory = LighthouseApplicationSingleton.Instance.GetUserApplicationDataFolder()
            };

            var result = LighthouseApplicationSingleton.Instance.DialogService.Show(dialog);
            if (result ?? false)
            {
                // Assigned through the setter so the dirty flag and OK's CanExecute both update.
                CustomDictionaryFile = dialog.FileName;
            }
        }
        #endregion

        #region EditCustomDictionaryCommand
        public DelegateCommand EditCustomDictionaryCommand { get; }

        /// <summary>
        /// Hands the path straight to Process.Start with no existence or blank check.
        /// </summary>
        void EditCustomDictionaryExecute() => Process.Start(CustomDictionaryFile);

        #endregion

        #region ErrorText
        private string _errorText;

        public string ErrorText
        {
            get => _errorText;
            private set => SetProperty(ref _errorText, value);
        }
        #endregion

        #region CloseWindowOkCommand
        public DelegateCommand CloseWindowOkCommand { get; }

        /// <summary>
        /// Has a side effect: it sets ErrorText. The checks run in order and only the first failure
        /// is reported. The custom dictionary is only required to be non-blank; its existence is
        /// not checked.
        /// </summary>
        bool CloseWindowOkCanExecute()
        {
            if (SelectedDictionary == null)
            {
                ErrorText = "No main dictionary file has been specified.";
                return false;
            }

            if (!File.Exists(SelectedDictionary.FilePath))
            {
                ErrorText = "The main dictionary file '" + SelectedDictionary.FilePath + "' cannot be found.";
                return false;
            }

            if (string.IsNullOrWhiteSpace(CustomDictionaryFile))
            {
                ErrorText = "The custom dictionary file cannot be empty. Please select a valid file.";
                return false;
            }

            ErrorText = string.Empty;
            return true;
        }

        void CloseWindowOkExecute()
        {
            // Reloads before setting, so only these two values are written over the stored state.
            _applicationSettings.Load();
            _applicationSettings.SetSpellCheckerMainDictionary(SelectedDictionary.FilePath, SelectedDictionary.Locale);
            _applicationSettings.SetSpellCheckerCustomDictionary(CustomDictionaryFile);

            // Pressing OK with nothing changed yields false, the same result as Cancel.
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = _isDirty;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }
        #endregion

        #region CloseWindowCancelCommand
        public DelegateCommand CloseWindowCancelCommand { get; }

        void CloseWindowCancelExecute()
        {
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Builds one entry per metadata item of each dictionary file, so an archive listing two
        /// locales gives two entries. System entries are flagged false and imported ones true.
        /// </summary>
        void PopulateAvailableDictionaries()
        {
            _applicationSettings.Load();

            List<SpellCheckDictionaryInfoViewModel> projects = new List<SpellCheckDictionaryInfoViewModel>();

            var systemDictionaries = OpenOfficeExtensionFile.GetDictionaryInfoFromFolder(_applicationSettings.GetSpellCheckerSystemDictionaryFolder());
            foreach (var system in systemDictionaries)
            {
                foreach (var metaData in system.Value)
                {
                    projects.Add(new SpellCheckDictionaryInfoViewModel(system.Key, metaData, false));
                }
            }

            var importedDictionaries = OpenOfficeExtensionFile.GetDictionaryInfoFromFolder(_applicationSettings.GetSpellCheckerImportedDictionaryFolder());
            foreach (var imported in importedDictionaries)
            {
                foreach (var metaData in imported.Value)
                {
                    projects.Add(new SpellCheckDictionaryInfoViewModel(imported.Key, metaData, true));
                }
            }

            // Replaces the whole collection instance, so bindings receive a property change rather
            // than item notifications.
            AvailableDictionaries = new ObservableCollection<SpellCheckDictionaryInfoViewModel>(projects.OrderBy(x => x.FriendlyName));

            var (mainDictionaryFile, locale) = _applicationSettings.GetSpellCheckerMainDictionary();
            // Matches both path and locale case-insensitively. If the saved path exists but under
            // a different locale, it is not selected.
            SelectedDictionary = AvailableDictionaries.FirstOrDefault(x => string.Compare(x.FilePath, mainDictionaryFile, true) == 0 && string.Compare(x.Locale, locale, true) == 0);

            // If the default is also missing, the selection stays null. CanExecute then keeps OK
            // disabled with the "No main dictionary" message.
            if (SelectedDictionary == null)
            {
                var (defaultMainDictionaryFile, defaultLocale) = _applicationSettings.GetSpellCheckerDefaultDictionary();
                SelectedDictionary = AvailableDictionaries.FirstOrDefault(x => string.Compare(x.FilePath, defaultMainDictionaryFile, true) == 0 && string.Compare(x.Locale, defaultLocale, true) == 0);
            }
        }
        #endregion
    }
}
