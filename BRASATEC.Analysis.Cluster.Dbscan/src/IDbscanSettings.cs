namespace BRASATEC.Analysis.Cluster.Dbscan
{
    /// <summary>
    /// Read-only view of the settings for one DBSCAN run.
    /// </summary>
    public interface IDbscanSettings
    {
        /// <summary>
        /// The neighbourhood radius, or <see cref="DbscanSettings.AutoEpsilon"/> to have it estimated.
        /// </summary>
        double Epsilon { get; }

        /// <summary>
        /// The minimum number of records, the record itself included, in a neighbourhood of a core record.
        /// </summary>
        int MinPoints { get; }
    }
}
