/*
 * Mutable settings holder implementing IEnsembleSettings.
 */
using System.Collections.Generic;
using BRASATEC.Analysis.Cluster.Core;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Analysis.Cluster.Ensemble
{
    [ExcludeFromCodeCoverage]
    public class EnsembleSettings : IEnsembleSettings
    {
        public int MinGroups { get; set; }

        public int MaxGroups { get; set; }

        public int ReplicationCount { get; set; }

        public int IterationCount { get; set; }

        public int RandomSeed { get; set; }

        /// <summary>
        /// Starts null, like every reference property here, and ToPortfolioSettings throws until a
        /// non-empty list is set.
        /// </summary>
        public IList<EnsemblePortfolioEntry> EnsemblePortfolio { get; set; }

        public CustomEnsembleMode CustomEnsembleMode { get; set; }

        public EnsembleConsensusMethod ConsensusMethod { get; set; }

        public bool ShowSeparationStatistics { get; set; }

        /// <summary>
        /// Defaults to true; every other property starts at its type's default.
        /// </summary>
        public bool ShowReproducibility { get; set; } = true;
    }
}
