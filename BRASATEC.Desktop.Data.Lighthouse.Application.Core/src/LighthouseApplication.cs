/*
 * Holds the application's shared services and settings as assignable properties and computes the
 * standard folders the application reads and writes. ApplicationSettings and EventLogManager are
 * created along with the object; the other services stay null until something assigns them. The
 * folder methods build paths from .NET special folders; some create the base special folder, but
 * none create the subfolder they return.
 */
using Prism.Events;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Application.Telemetry;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Import.Plugin;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Extensions.Core;
using System;
using System.Collections.Generic;
using System.IO;

namespace BRASATEC.Desktop.Data.Lighthouse.Application.Core
{
    public class LighthouseApplication : ILighthouseApplication
    {
        public const string ApplicationName = "Lighthouse Studio";

        #region ILighthouseApplication

        public Version Version { get; set; }

        public IDialogService DialogService { get; set; }

        public ILicenseManager LicenseManager { get; set; }

        public IEventAggregator EventAggregator { get; set; }

        public ITelemetry Telemetry { get; set; }

        public ILocalTestServer LocalTestServer { get; set; }

        /// <summary>
        /// Constructing the settings object loads the settings file at once, so this happens when
        /// the application object is created.
        /// </summary>
        public ILighthouseApplicationSettings ApplicationSettings { get; set; } = new LighthouseApplicationSettings();

        public EventLogManager EventLogManager { get; set; } = new EventLogManager(ApplicationName);

        public IList<ImportPlugin> ImportPlugins { get; set; }

        public bool BypassHelpRequested { get; set; }

        public string GetApplicationFolder()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        public string GetUserApplicationDataFolder(bool useLocalApplicationData = false)
        {
            var folderType = Environment.SpecialFolder.ApplicationData;
            // useLocalApplicationData switches from the roaming folder to the machine-local one.
            if (useLocalApplicationData == true)
            {
                folderType = Environment.SpecialFolder.LocalApplicationData;
            }
            string appdata = Environment.GetFolderPath(folderType);
            // Only the special folder itself is created; the two subfolders appended below are
            // left for the caller to create.
            Directory.CreateDirectory(appdata);

            return Path.Combine(appdata, "Brightfield Analytics Co", ApplicationName);
        }

        public string GetProgramDataFolder()
        {
            string commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            // No directory is created here, unlike the user folders.
            return Path.Combine(commonAppData, "Brightfield Analytics", ApplicationName);
        }

        public string GetPerlInterpreterFolder()
        {
            // The Perl and Graphics folders sit beside the executable, under the application base
            // directory.
            return Path.Combine(GetApplicationFolder(), "Perl");
        }

        public string GetApplicationGraphicsFolder()
        {
            return Path.Combine(GetApplicationFolder(), "Graphics");
        }

        public string GetDefaultUserDocumentsFolder()
        {
            string personalFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            Directory.CreateDirectory(personalFolder);
            return Path.Combine(personalFolder, "Brightfield Analytics", ApplicationName);
        }

        public string GetUserSamplesFolder()
        {
            // Samples are kept in one subfolder per application version, formatted from Version by
            // FormatAsString.
            return Path.Combine(GetDefaultUserDocumentsFolder(), "Samples", "Version " + Version.FormatAsString('.', true, false, false));
        }

        #endregion
    }
}
