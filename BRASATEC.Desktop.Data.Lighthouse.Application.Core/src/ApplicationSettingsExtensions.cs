using System.IO;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;

namespace BRASATEC.Desktop.Data.Lighthouse.Application.Core
{
    /// <summary>
    /// Extension methods for interfaces in the <c>Lighthouse.Application.Abstractions</c> library.
    /// </summary>
    public static class ApplicationSettingsExtensions
    {
        #region ILighthouseApplicationSettings

        /// <summary>
        /// Accesses the default folder for user studies.
        /// </summary>
        /// <param name="applicationSettings">An application settings manager.</param>
        /// <returns>The user's preferred default folder for saving new studies.</returns>
        public static string GetDefaultProjectsFolder(this ILighthouseApplicationSettings applicationSettings)
        {
            // The null default means "no saved preference"; it is what triggers the fallback
            // below.
            string defaultProjectFolder = applicationSettings.GetSetting("Application_Settings.DefaultStudiesFolder", (string)null);

            // An empty saved value counts the same as a missing one, so clearing the setting
            // restores the standard location rather than returning an empty path.
            if (string.IsNullOrEmpty(defaultProjectFolder))
            {
                // The fallback is built fresh on every call and is never written back to the
                // settings, so it tracks the current documents folder.
                defaultProjectFolder = Path.Combine(LighthouseApplicationSingleton.Instance.GetDefaultUserDocumentsFolder(), "Studies");
            }

            return defaultProjectFolder;
        }

        /// <summary>
        /// Accesses the folder for graphics library files.
        /// </summary>
        /// <param name="applicationSettings">An application settings manager.</param>
        /// <returns>The user graphics library folder.</returns>
        public static string GetGraphicsLibraryFolder(this ILighthouseApplicationSettings applicationSettings)
        {
            string graphicsLibraryFolder = applicationSettings.GetSetting(
                "Application_Settings.GraphicsLibraryFolder",
                (string)null);

            if (string.IsNullOrEmpty(graphicsLibraryFolder))
            {
                // Combining a single-element array returns that one path unchanged, so the
                // graphics fallback is the application's own graphics folder itself, with no
                // subfolder appended.
                graphicsLibraryFolder = Path.Combine(
                    new[]
                    {
                        LighthouseApplicationSingleton.Instance
                            .GetApplicationGraphicsFolder()
                    });
            }

            return graphicsLibraryFolder;
        }

        /// <summary>
        /// Accesses the default folder for user question libraries.
        /// </summary>
        /// <param name="applicationSettings">An application settings manager.</param>
        /// <returns>The default user question library folder.</returns>
        public static string GetUserQuestionLibraryFolder(this ILighthouseApplicationSettings applicationSettings)
        {
            string defaultProjectFolder = applicationSettings.GetSetting("Application_Settings.LibraryFolder", (string)null);

            if (string.IsNullOrEmpty(defaultProjectFolder))
            {
                // Same rule as the studies folder: a null or empty setting falls back to a "My
                // Library" subfolder of the user's documents folder.
                defaultProjectFolder = Path.Combine(LighthouseApplicationSingleton.Instance.GetDefaultUserDocumentsFolder(), "My Library");
            }
            return defaultProjectFolder;
        }

        #endregion
    }
}
