using System;
using System.Globalization;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Application.Telemetry;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Wpf.Simulator.App;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Methods I didn't know where else to put
    /// </summary>
    [Obsolete]
    public static class GlobalMethods
    {
        /// <summary>
        /// The simulator always runs under en-US, whatever the user's locale.
        /// </summary>
        private static CultureInfo HistoricalSawtoothCulture => CultureInfo.GetCultureInfo("en-US");

        /// <summary>
        /// Returns application settings for the simulator.
        /// </summary>
        public static ApplicationSettings GetSimulatorApplicationSettings()
        {
            // Settings load from the user's data folder, then are overridden: no getting-started
            // screen and no update checks inside the authoring tool.
            ApplicationSettings sap = new ApplicationSettings(LighthouseApplicationSingleton.Instance.GetUserApplicationDataFolder(false));
            sap.Load();
            sap.ShowGettingStarted = false;
            sap.UpdateCheckOption = VersionCheckOptions.Disable;
            sap.CurrentCulture = HistoricalSawtoothCulture;

            var telemetryOption = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(
              "Application_Settings.TelemetryEnabled",
              AllowTelemetryOption.Yes);

            //  If a user has updated to LS 64 from an earlier version they will 
            //  not have a value stored for this so by default it comes back 
            //  "NotSet". 
            //    Maintain their global application setting and default to ON.
            if (telemetryOption == AllowTelemetryOption.NotSet)
            {
                telemetryOption = AllowTelemetryOption.Yes;
            }

            sap.TelemetryEnabled = telemetryOption;
            
            return sap;
        }

    }    // class GlobalMethods
}
