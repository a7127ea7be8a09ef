/*
 * Supplies the engine configuration with a settable parallelism limit that defaults to -1.
 */
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Analysis.Cluster.Core
{
    [ExcludeFromCodeCoverage]
    public class DefaultClusterEngineConfiguration : IClusterEngineConfiguration
    {
        public int MaxDegreeOfParallelism { get; set; } = -1;
    }
}
