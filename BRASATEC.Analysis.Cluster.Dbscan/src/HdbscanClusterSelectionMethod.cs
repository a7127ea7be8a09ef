using System.ComponentModel;

namespace BRASATEC.Analysis.Cluster.Dbscan
{
    /// <summary>
    /// How the flat clusters are chosen from the condensed cluster tree.
    /// </summary>
    public enum HdbscanClusterSelectionMethod
    {
        /// <summary>
        /// The most stable clusters (excess of mass).
        /// </summary>
        [Description("Excess of mass")]
        ExcessOfMass,

        /// <summary>
        /// The clusters with no sub-clusters.
        /// </summary>
        [Description("Leaf")]
        LeafClusters
    }
}
