/*
 * Declares the choice simulator's settings (getting-started flag, update-check choice, culture and
 * telemetry permission) together with Load and Save, which implementations use to read and write
 * them.
 */
using System.Globalization;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Application.Telemetry;

namespace BRASATEC.Desktop.Wpf.Simulator.App
{
    /// <summary>
    /// Settings of the choice simulator application.
    /// </summary>
    public interface ISimulatorApplicationSettings
    {
        bool ShowGettingStarted { get; set; }

        VersionCheckOptions UpdateCheckOption { get; set; }

        CultureInfo CurrentCulture { get; set; }

        AllowTelemetryOption TelemetryEnabled { get; set; }

        void Load();

        void Save();
    }
}
