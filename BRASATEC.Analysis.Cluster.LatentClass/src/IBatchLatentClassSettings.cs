/*
 * Read-only settings for latent class clustering over several group counts, combining the
 * separation and reproducibility report settings with the model-fitting options.
 */
using BRASATEC.Analysis.Cluster.Core;

namespace BRASATEC.Analysis.Cluster.LatentClass
{
    public interface IBatchLatentClassSettings : IClusterSeparationReportSettings, IClusterReproducibilityReportSettings
    {
        /// <summary>
        /// The interface does not enforce that MinGroups is at most MaxGroups.
        /// </summary>
        int MinGroups { get; }
        int MaxGroups { get; }
        int ReplicationCount { get; }
        int IterationCount { get; }
        double ConvergenceThreshold { get; }
        LatentClassReplicationCriterion BestReplicationCriterion { get; }
        LatentClassCovarianceType CovarianceType { get; }
        int RandomSeed { get; }
    }
}
