/*
 * Resolves user-configurable folders from settings, falling back to defaults from the application
 * singleton when a setting is absent or empty.
 */
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using System.IO;

namespace BRASATEC.Desktop.Data.Lighthouse.Application.Core
{
    public static class LighthouseApplicationSettingsExtensions
    {
        public static string GetDefaultProjectsFolder(this ILighthouseApplicationSettings applicationSettings)
        {
            // With a null default, a missing key and an empty string both take the fallback below.
            string settingsValue = applicationSettings.GetSetting("Application_Settings.DefaultStudiesFolder", (string)null);
            if (string.IsNullOrEmpty(settingsValue))
            {
                // Example: with no setting, the result is the default documents folder plus
                // Studies.
                settingsValue = Path.Combine(LighthouseApplicationSingleton.Instance.GetDefaultUserDocumentsFolder(), "Studies");
            }
            return settingsValue;
        }

        public static string GetGraphicsLibraryFolder(this ILighthouseApplicationSettings applicationSettings)
        {
            string settingsValue = applicationSettings.GetSetting("Application_Settings.GraphicsLibraryFolder", (string)null);
            if (string.IsNullOrEmpty(settingsValue))
            {
                // Path.Combine with a single argument returns it unchanged, so this is just the
                // application's Graphics folder.
                settingsValue = Path.Combine(LighthouseApplicationSingleton.Instance.GetApplicationGraphicsFolder());
            }

            return settingsValue;
        }

        public static string GetUserQuestionLibraryFolder(this ILighthouseApplicationSettings applicationSettings)
        {
            string settingsValue = applicationSettings.GetSetting("Application_Settings.LibraryFolder", (string)null);
            if (string.IsNullOrEmpty(settingsValue))
            {
                // The library defaults to My Library, in the same documents folder as Studies.
                settingsValue = Path.Combine(LighthouseApplicationSingleton.Instance.GetDefaultUserDocumentsFolder(), "My Library");
            }
            return settingsValue;
        }
    }
}
