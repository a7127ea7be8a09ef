using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Analysis.Cluster.Dbscan
{
    /// <summary>
    /// Settings specific to DBSCAN clustering
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DbscanSettings : IDbscanSettings
    {
        /// <summary>
        /// Epsilon describes the size of the cluster.
        /// </summary>
        public double Epsilon { get; set; }

        /// <summary>
        /// MinPoints is the minimum number of records that should be inside the cluster (Epsilon defines a cluster). 
        /// </summary>
        public int MinPoints { get; set; }

        /// <summary>
        /// Sentinel requesting epsilon estimation; negative so it cannot collide with a real
        /// radius.
        /// </summary>
        public const double AutoEpsilon = -1;
    }
}
