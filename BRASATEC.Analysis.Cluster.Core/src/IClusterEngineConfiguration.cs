/*
 * Engine setting giving the maximum degree of parallelism.
 */
namespace BRASATEC.Analysis.Cluster.Core
{
    public interface IClusterEngineConfiguration
    {
        int MaxDegreeOfParallelism { get; }
    }
}
