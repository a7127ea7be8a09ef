/*
 * Read-only settings for a single latent class clustering run, adding group count, replication,
 * iteration, convergence, covariance and seed options to the core method settings.
 */
using BRASATEC.Analysis.Cluster.Core;

namespace BRASATEC.Analysis.Cluster.LatentClass
{
    public interface ILatentClassSettings : IClusterMethodSettings
    {
        int GroupCount { get; }
        int ReplicationCount { get; }
        int IterationCount { get; }
        double ConvergenceThreshold { get; }
        LatentClassReplicationCriterion BestReplicationCriterion { get; }
        LatentClassCovarianceType CovarianceType { get; }
        int RandomSeed { get; }
    }
}
