/*
 * Read-only view of the ensemble settings read when building the portfolio, extended with the
 * separation and reproducibility report settings.
 */
using BRASATEC.Analysis.Cluster.Core;
using System.Collections.Generic;

namespace BRASATEC.Analysis.Cluster.Ensemble
{
    public interface IEnsembleSettings : IClusterSeparationReportSettings, IClusterReproducibilityReportSettings
    {
        int MinGroups { get; }

        int MaxGroups { get; }

        int ReplicationCount { get; }

        int IterationCount { get; }

        int RandomSeed { get; }

        IList<EnsemblePortfolioEntry> EnsemblePortfolio { get; }

        /// <summary>
        /// Matters only when custom ensemble variables are supplied.
        /// </summary>
        CustomEnsembleMode CustomEnsembleMode { get; }

        EnsembleConsensusMethod ConsensusMethod { get; }
    }
}
