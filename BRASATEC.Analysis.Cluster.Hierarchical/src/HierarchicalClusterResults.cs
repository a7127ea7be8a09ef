/*
 * Extends the shared cluster results with an array of dendrogram nodes for hierarchical
 * clustering.
 */
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Analysis.Cluster.Core;

namespace BRASATEC.Analysis.Cluster.Hierarchical
{
    [ExcludeFromCodeCoverage]
    public class HierarchicalClusterResults : ClusterResults
    {
        public DendrogramNode[] Dendrograms { get; set; }
    }
}
