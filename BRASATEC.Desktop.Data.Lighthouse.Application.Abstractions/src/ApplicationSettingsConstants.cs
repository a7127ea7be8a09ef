/*
 * Settings keys for the application, each stored under the "Application_Settings." prefix, and one
 * default port number, kept in one place so every reader and writer of a setting uses the same
 * key.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions
{
    public static class ApplicationSettingsConstants
    {
        public const string LocalWebPortNumberSettingsKey = "Application_Settings.LocalWebPortNumber";
        public const string LookForRandomPortNumberSettingsKey = "Application_Settings.LookForRandomPortNumber";
        /// <summary>
        /// This is an int port value, not a key, kept beside the port keys above.
        /// </summary>
        public const int DefaultLocalWebPortNumber = 47041;
        /// <summary>
        /// The stored string, not the constant name, is the key, so this one is saved as
        /// DefaultStudiesFolder and CheckForUpdatesOnStartup as AutoCheckForUpdates.
        /// </summary>
        public const string DefaultProjectsFolderSettingsKey = "Application_Settings.DefaultStudiesFolder";
        public const string GraphicsLibraryFolderSettingsKey = "Application_Settings.GraphicsLibraryFolder";
        public const string LibraryFolderSettingsKey = "Application_Settings.LibraryFolder";
        public const string LastSelectedLibrarySettingsKey = "Application_Settings.LastSelectedLibrary";
        public const string LastSelectedLibraryFolderPathSettingsKey = "Application_Settings.LastSelectedLibraryFolderPath";
        public const string LastSelectedLibraryAddFolderPathSettingsKey = "Application_Settings.LastSelectedLibraryAddFolderPath";
        public const string LastSelectedNewQuestionTabSettingsKey = "Application_Settings.LastSelectedNewQuestionTab";
        public const string CheckForUpdatesOnStartupSettingsKey = "Application_Settings.AutoCheckForUpdates";
        public const string TelemetryEnabledSettingsKey = "Application_Settings.TelemetryEnabled";
    }
}
