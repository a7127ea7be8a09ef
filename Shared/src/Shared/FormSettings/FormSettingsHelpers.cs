using Alphaleonis.Win32.Filesystem;
using Shared.FileHelpers;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Windows.Forms;

namespace Shared.FormSettings
{
    /// <summary>
    /// Wraps an IFormsSettings store with named accessors for window geometry, folder defaults and
    /// remembered choices. Only the window methods load or save the store themselves; the other
    /// accessors read and write whatever is already in memory.
    /// </summary>
    public class FormSettingsHelpers : IFormSettingsHelpers
    {
        #region Private Class Variables
        private readonly IFormsSettings _formsSettings;
        private readonly string _applicationPath;
        #endregion

        #region Public Class Constants
        /// <summary>
        /// The constant we use to represent the absence of a valid setting
        /// </summary>
        public const int NoSettingIntValue = int.MinValue;
        #endregion

        public FormSettingsHelpers(IFormsSettings formsSettings)
        {
            _formsSettings = formsSettings;
            _applicationPath = AppDomain.CurrentDomain.BaseDirectory;
        }

        #region Form Settings

        /// <summary>
        /// Returns Window Settings for the specified window name (section).  Required Window Settings are Top, Left, Width, Height.
        /// </summary>
        /// <param name="section">The x.View property of the window for which you are retrieving window settings from the settings json file.</param>
        /// <param name="top">The integer which will be set to the top of the window.</param>
        /// <param name="left">The integer which will be set to the left of the window.</param>
        /// <param name="height">The integer which will be set to the height of the window.</param>
        /// <param name="width">The integer which will be set to the width of the window.</param>
        /// <param name="getTopLeft">The flag which will indicate if the caller wants to load top/left settings (typically the DisplayManager would not want to do this)</param>
        public void GetWindowSettings(string section, out int top, out int left, out int height, out int width, bool getTopLeft = false)
        {
            _formsSettings.Load();
            // Top and left stay NoSettingIntValue unless asked for, so callers that size a window
            // without placing it never see a stored position.
            top = getTopLeft ? _formsSettings.GetSetting(section + ".top", NoSettingIntValue) : NoSettingIntValue;
            left = getTopLeft ? _formsSettings.GetSetting(section + ".left", NoSettingIntValue) : NoSettingIntValue;
            // Width and height are always read, and each falls back to NoSettingIntValue on its
            // own when missing or not convertible to int.
            width = _formsSettings.GetSetting(section + ".width", NoSettingIntValue);
            height = _formsSettings.GetSetting(section + ".height", NoSettingIntValue);
            var foundScreen = false;
            // Checks only the top-left corner, so a window whose corner is on a screen but whose
            // body runs off it still counts as found.
            foreach (var s in Screen.AllScreens)
            {
                // When getTopLeft is false the point is (int.MinValue, int.MinValue), which no
                // screen contains; foundScreen then stays false, and only the getTopLeft test
                // below keeps the size.
                if (s.Bounds.Contains(left, top))
                {
                    foundScreen = true;
                    break;
                }
            }
            // A position saved on a monitor that is now gone clears all four values, size
            // included, so the caller falls back fully to its defaults.
            if (!foundScreen && getTopLeft)
            {
                top = NoSettingIntValue;
                left = NoSettingIntValue;
                height = NoSettingIntValue;
                width = NoSettingIntValue;
            }
        }

        /// <summary>
        /// Saves the Window Settings for the specified window name.  Required Window Settings are Top, Left, Width, Height.
        /// </summary>
        /// <param name="section">The x.View property of the window for which you are saving window settings to the settings json file.</param>
        /// <param name="top">The new top setting value you are saving in the settings json file.</param>
        /// <param name="left">The new left setting value you are saving in the settings json file.</param>
        /// <param name="height">The new height setting value you are saving in the settings json file.</param>
        /// <param name="width">The new width setting value you are saving in the settings json file.</param>
        /// <param name="loadSettings">True indicates settings should be reloaded prior to setting the window settings.  False indicates you are managing the loads and saves for settings</param>
        public void SaveWindowSettings(string section, int top, int left, int height, int width, bool loadSettings = true)
        {
            // Pass false only when the caller has already loaded, and will save in turn; otherwise
            // a fresh load drops edits made since the last load.
            if (loadSettings)
                _formsSettings.Load();
            _formsSettings.SetSetting(section + ".top", top);
            _formsSettings.SetSetting(section + ".left", left);
            _formsSettings.SetSetting(section + ".width", width);
            _formsSettings.SetSetting(section + ".height", height);
            // Writes the whole in-memory store, so any other pending setting changes go to disk
            // here too.
            _formsSettings.Save();
        }

        /// <summary>
        /// Returns the path to the Lighthouse Application Data Folder (e.g. APPDATA\Valletec Software, Inc\Lighthouse Studio).
        /// </summary>
        public string GetLighthouseAppDataFolderLoc()
        {
            return Path.Combine(FileMethods.GetSpecialFolder(Environment.SpecialFolder.ApplicationData), "Valletec Software, Inc\\Lighthouse Studio");
        }

        /// <summary>
        /// Base folder for the per-user defaults below.
        /// </summary>
        public string GetLighthouseInitialDefaultMyDocumentsFolderLoc()
        {
            return Path.Combine(FileMethods.GetSpecialFolder(Environment.SpecialFolder.Personal), @"Valletec Software\Lighthouse Studio");
        }

        /// <summary>
        /// Returns the path to the Studies Folder, or a default path, if the path is not set
        /// </summary>
        public string GetDefaultStudiesFolder()
        {
            // The default applies only when the key is absent; a stored empty string comes back
            // unchanged.
            return _formsSettings.GetSetting("Application_Settings.DefaultStudiesFolder", Path.Combine(GetLighthouseInitialDefaultMyDocumentsFolderLoc(), "Studies"));
        }

        public void SetDefaultStudiesFolder(string newDefaultStudiesFolder)
        {
            _formsSettings.SetSetting("Application_Settings.DefaultStudiesFolder", newDefaultStudiesFolder);
        }

        /// <summary>
        /// Gets the Styles Library Folder setting, or returns a default path if the setting is empty
        /// </summary>
        public string GetStylesLibraryFolder()
        {
            // Unlike the studies folder, an empty stored value is treated like a missing one.
            string foundPath = _formsSettings.GetSetting("Application_Settings.StylesLibraryFolder", "");
            if (foundPath == "")
            {
                foundPath = Path.Combine(GetLighthouseInitialDefaultMyDocumentsFolderLoc(), "Styles");
            }
            // The folder is created on read, so this getter can touch the disk and fail on a path
            // that cannot be created.
            if (!Directory.Exists(foundPath))
            {
                FileMethods.CreateFolderAndParentFolders(foundPath);
            }
            return foundPath;
        }

        public string GetGraphicsLibraryFolder()
        {
            string foundPath = _formsSettings.GetSetting("Application_Settings.GraphicsLibraryFolder", "");
            if (foundPath == "")
            {
                // Defaults to the install folder and, unlike the styles folder, is never created
                // here.
                foundPath = Path.Combine(_applicationPath, "Graphics");
            }
            return foundPath;
        }

        public string GetMyLibraryFolder()
        {
            string foundPath = _formsSettings.GetSetting("Application_Settings.LibraryFolder", "");
            if (foundPath == "")
            {
                foundPath = Path.Combine(GetLighthouseInitialDefaultMyDocumentsFolderLoc(), "My Library");
            }
            return foundPath;
        }

        public string GetLastSelectedLibrary()
        {
            // Null means nothing has been chosen yet.
            return _formsSettings.GetSetting("Application_Settings.LastSelectedLibrary", (string)null);
        }

        public void SetLastSelectedLibrary(string lastSelectedLibrary)
        {
            _formsSettings.SetSetting("Application_Settings.LastSelectedLibrary", lastSelectedLibrary);
        }

        public string GetLastSelectedLibraryFolderPath()
        {
            return _formsSettings.GetSetting("Application_Settings.LastSelectedLibraryFolderPath", (string)null);
        }

        public void SetLastSelectedLibraryFolderPath(string lastSelectedLibraryFolderPath)
        {
            _formsSettings.SetSetting("Application_Settings.LastSelectedLibraryFolderPath", lastSelectedLibraryFolderPath);
        }

        public int GetLastSelectedNewQuestionTab()
        {
            return _formsSettings.GetSetting("Application_Settings.LastSelectedNewQuestionTab", 0);
        }

        public void SetLastSelectedNewQuestionTab(int lastSelectedNewQuestionTab)
        {
            _formsSettings.SetSetting("Application_Settings.LastSelectedNewQuestionTab", lastSelectedNewQuestionTab);
        }

        public string GetLastSelectedAddFolderPath()
        {
            return _formsSettings.GetSetting("Application_Settings.LastSelectedLibraryAddFolderPath", (string)null);
        }

        public void SetLastSelectedAddFolderPath(string lastSelectedFolderPath)
        {
            _formsSettings.SetSetting("Application_Settings.LastSelectedLibraryAddFolderPath", lastSelectedFolderPath);
        }

        public bool GetAddAsIndividualToLibrary()
        {
            // Defaults to true when never set.
            return _formsSettings.GetSetting("Application_Settings.AddAsIndividualToLibrary", true);
        }

        public void SetAddAsIndividualToLibrary(bool addAsIndividual)
        {
            _formsSettings.SetSetting("Application_Settings.AddAsIndividualToLibrary", addAsIndividual);
        }

        /// <summary>
        /// Returns the path to the Perl Folder inside the application folder
        /// </summary>
        public string GetPerlFolder()
        {
            return Path.Combine(_applicationPath, "Perl");
        }

        /// <summary>
        /// Returns the local web port number
        /// </summary>
        public int GetLocalWebPortNumber()
        {
            // 61501 is used only when no port is stored or the stored value is not an int.
            return _formsSettings.GetSetting("Application_Settings.LocalWebPortNumber", 61501);
        }

        public string GetSamplesFolder()
        {
            // Each version keeps its samples apart, e.g. FullVersionPeriods "1.2.3" gives
            // "Samples\Version 1.2.3".
            return Path.Combine(GetLighthouseInitialDefaultMyDocumentsFolderLoc(), @"Samples\Version " + ZaldeViaConstants.FullVersionPeriods);
        }
        #endregion
    }
}
