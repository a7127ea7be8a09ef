using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.ReportGrid.Abstractions;

namespace BRASATEC.Analysis.Cluster.Core
{
    /// <summary>
    /// A result container left out of coverage.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ClusterResults
    {
        public int RecordCount { get; set; }

        public int VariableCount { get; set; }

        public int GroupCount { get; set; }

        /// <summary>
        /// Indexed by group; each entry presumably holds one centroid with VariableCount values.
        /// </summary>
        public double[][] Clusters { get; set; } = null!;

        public GroupMembership Membership { get; set; } = null!;

        /// <summary>
        /// Pairwise reproducibility across replications. Null when the solution was
        /// produced by a single (unreplicated) run, and therefore has nothing to
        /// reproduce, so no reproducibility report should be rendered for it.
        /// </summary>
        public ReplicationReproducibility? Reproducibility { get; set; }
    }
}
