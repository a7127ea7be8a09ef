/*
 * Report setting that toggles display of cluster separation statistics.
 */
namespace BRASATEC.Analysis.Cluster.Core
{
    public interface IClusterSeparationReportSettings
    {
        bool ShowSeparationStatistics { get; }
    }
}
