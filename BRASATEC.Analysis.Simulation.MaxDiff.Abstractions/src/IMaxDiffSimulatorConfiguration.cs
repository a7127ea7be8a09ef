using System.Globalization;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Abstractions
{
    /// <summary>
    /// Configuration for the MaxDiff simulator.
    /// </summary>
    public interface IMaxDiffSimulatorConfiguration
    {
        /// <summary>
        /// If set, specifies the maximum number of threads to use when running the simulation.
        /// </summary>
        int MaxDegreeOfParallelism { get; }

        /// <summary>
        /// The culture to use when running the simulation.
        /// </summary>
        CultureInfo Culture { get; }
    }
}
