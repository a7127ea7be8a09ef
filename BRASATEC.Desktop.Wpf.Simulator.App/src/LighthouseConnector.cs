// Plain stand-in for the Choice Simulator program, a separate application that is not in the tree.
// Connect opens no window: it returns at once and leaves the project as it was given.
using System.Windows;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Desktop.Application.Telemetry;
using BRASATEC.Desktop.Licensing.LicenseManager;

namespace BRASATEC.Desktop.Wpf.Simulator.App
{
    /// <summary>
    /// Opens the choice simulator on a conjoint project from the authoring tool.
    /// </summary>
    public static class LighthouseConnector
    {
        /// <summary>
        /// The simulator would show the project in a window titled <paramref name="title"/> owned by
        /// <paramref name="owner"/>; this stand-in returns without opening it, so the project is unchanged.
        /// </summary>
        public static void Connect(ILicenseManager licenseManager, bool standAlone, string title, IConjointSimulationProject project, ISimulatorApplicationSettings applicationSettings, ISimulatorConfiguration configuration, ITelemetry telemetry, Window owner)
        {
        }
    }
}
