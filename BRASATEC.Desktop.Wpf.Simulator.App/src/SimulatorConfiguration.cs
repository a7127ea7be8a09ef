// Plain stand-in for the Choice Simulator program's configuration (the program is not in the tree):
// the settings the simulator runs its simulations with.
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;

namespace BRASATEC.Desktop.Wpf.Simulator.App
{
    /// <summary>
    /// The choice simulator's run settings.
    /// </summary>
    public class SimulatorConfiguration : ISimulatorConfiguration
    {
        /// <summary>
        /// -1 places no limit on parallelism, following the convention of the .NET parallel options.
        /// </summary>
        public int MaxDegreeOfParallelism => -1;
    }
}
