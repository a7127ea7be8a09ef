/*
 * Immutable record of one clustering solution at a given group count, carrying silhouette scores,
 * per-group means and sizes, and optional dendrogram trees; the view model keys solutions by
 * GroupCount and the plot builder reads the rest.
 */
using BRASATEC.Analysis.Cluster.Core;
using BRASATEC.Analysis.Cluster.Hierarchical;
using System.Collections.Generic;

namespace BRASATEC.Desktop.Wpf.Cluster.Visualizer
{
    /// <summary>
    /// Everything the visualizer needs to show for one grouping solution.
    /// </summary>
    public sealed class ClusterGroupSolution
    {
        public ClusterGroupSolution(int groupCount, SilhouetteResult silhouette,
                                    IReadOnlyList<string> variableLabels,
                                    double[][] groupMeans, int[] groupSizes, int unassignedCount,
                                    IReadOnlyList<DendrogramNode> dendrogramRoots = null,
                                    IReadOnlyList<int> dendrogramRootClusters = null)
        {
            GroupCount = groupCount;
            Silhouette = silhouette;
            VariableLabels = variableLabels;
            GroupMeans = groupMeans;
            GroupSizes = groupSizes;
            UnassignedCount = unassignedCount;
            DendrogramRoots = dendrogramRoots;
            DendrogramRootClusters = dendrogramRootClusters;
        }

        public int GroupCount { get; }
        public SilhouetteResult Silhouette { get; }
        public IReadOnlyList<string> VariableLabels { get; }

        /// <summary>Means for each cluster (one array per cluster).</summary>
        public double[][] GroupMeans { get; }
        /// <summary>
        /// Indexed like GroupMeans, so index g is drawn as "Group g+1" in the same color on both
        /// plots.
        /// </summary>
        public int[] GroupSizes { get; }
        public int UnassignedCount { get; }
        /// <summary>
        /// May be null or empty, and the view model then hides the dendrogram;
        /// DendrogramRootClusters, when given, supplies the color cluster for the root at the same
        /// index.
        /// </summary>
        public IReadOnlyList<DendrogramNode> DendrogramRoots { get; }
        public IReadOnlyList<int> DendrogramRootClusters { get; }
    }
}
