namespace BRASATEC.Analysis.Cluster.Dbscan
{
    /// <summary>
    /// Read-only view of the settings for one HDBSCAN run.
    /// </summary>
    public interface IHdbscanSettings
    {
        /// <summary>
        /// The smallest number of records a cluster of the condensed tree may hold.
        /// </summary>
        int MinClusterSize { get; }

        /// <summary>
        /// The neighbour count that defines a record's core distance.
        /// </summary>
        int MinPoints { get; }

        /// <summary>
        /// Whether the root of the condensed tree may be selected as the only cluster.
        /// </summary>
        bool AllowSingleCluster { get; }

        HdbscanClusterSelectionMethod ClusterSelectionMethod { get; }
    }
}
