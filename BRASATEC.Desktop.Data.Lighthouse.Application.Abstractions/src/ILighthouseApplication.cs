/*
 * Contract for the application-wide object, which exposes shared services and well-known folder
 * paths. The services are settings, dialogs, licensing, event aggregation, telemetry, the local
 * test server, the event log and import plugins. Every property has a setter, so whoever builds
 * the object assigns each service.
 */
using Prism.Events;
using System;
using System.Collections.Generic;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Application.Telemetry;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Desktop.Data.Lighthouse.Import.Plugin;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

namespace BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions
{
    public interface ILighthouseApplication
    {
        Version Version { get; set; }
        ILighthouseApplicationSettings ApplicationSettings { get; set; }
        IDialogService DialogService { get; set; }
        ILicenseManager LicenseManager { get; set; }
        IEventAggregator EventAggregator { get; set; }
        ITelemetry Telemetry { get; set; }
        ILocalTestServer LocalTestServer { get; set; }
        EventLogManager EventLogManager { get; set; }
        IList<ImportPlugin> ImportPlugins { get; set; }
        bool BypassHelpRequested { get; set; }

        // Paths to Folders
        string GetApplicationFolder();
        /// <summary>
        /// The optional flag chooses between two user data locations and is false unless a caller
        /// passes it.
        /// </summary>
        string GetUserApplicationDataFolder(bool useLocalApplicationData = false);
        string GetProgramDataFolder();
        string GetPerlInterpreterFolder();
        string GetApplicationGraphicsFolder();
        string GetDefaultUserDocumentsFolder();
        string GetUserSamplesFolder();
    }
}
