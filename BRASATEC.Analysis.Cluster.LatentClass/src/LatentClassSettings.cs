/*
 * Mutable settings for a single latent class run, with plain auto-properties and no validation, so
 * unset numbers stay zero.
 */
using BRASATEC.Analysis.Cluster.Core;

namespace BRASATEC.Analysis.Cluster.LatentClass
{
    public class LatentClassSettings : ILatentClassSettings
    {
        public int GroupCount { get; set; }

        public int ReplicationCount { get; set; }

        public int IterationCount { get; set; }

        public double ConvergenceThreshold { get; set; }

        /// <summary>
        /// Left unset, this is LogLikelihood and CovarianceType is Diagonal, the first members of
        /// their enums.
        /// </summary>
        public LatentClassReplicationCriterion BestReplicationCriterion { get; set; }

        public LatentClassCovarianceType CovarianceType { get; set; }

        public int RandomSeed { get; set; }
    }
}
