/*
 * Pairs a group count with the dendrogram root nodes.
 */
using BRASATEC.Analysis.Cluster.Hierarchical;

namespace BRASATEC.ZaldeVia.Classes
{
    public class ClusterDendrogramRecord
    {
        public int GroupCount { get; set; }
        public DendrogramNode[] Roots { get; set; }
    }
}
