using System.Diagnostics.CodeAnalysis;
using BRASATEC.Analysis.Cluster.Core;

namespace BRASATEC.Analysis.Cluster.LatentClass
{
    /// <summary>
    /// Provides the settings for running a batch <see cref="LatentClassCluster"/> analysis.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class BatchLatentClassSettings : IBatchLatentClassSettings, IClusterSeparationReportSettings, IClusterReproducibilityReportSettings
    {
        /// <inheritdoc/>
        public int MinGroups { get; set; }

        /// <inheritdoc/>
        public int MaxGroups { get; set; }

        /// <inheritdoc/>
        public int ReplicationCount { get; set; }

        /// <inheritdoc/>
        public int IterationCount { get; set; }

        /// <inheritdoc/>
        public double ConvergenceThreshold { get; set; }

        /// <inheritdoc/>
        public LatentClassReplicationCriterion BestReplicationCriterion { get; set; }

        /// <inheritdoc/>
        public LatentClassCovarianceType CovarianceType { get; set; }

        /// <inheritdoc/>
        public int RandomSeed { get; set; }

        /// <inheritdoc/>
        public bool ShowSeparationStatistics { get; set; }

        /// <inheritdoc/>
        public bool ShowReproducibility { get; set; } = true;
    }
}
