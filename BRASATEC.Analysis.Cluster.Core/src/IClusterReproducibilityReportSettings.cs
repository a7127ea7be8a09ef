/*
 * Report setting that toggles display of reproducibility results.
 */
namespace BRASATEC.Analysis.Cluster.Core
{
    public interface IClusterReproducibilityReportSettings
    {
        bool ShowReproducibility { get; }
    }
}
