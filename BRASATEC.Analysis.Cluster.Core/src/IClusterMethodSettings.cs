namespace BRASATEC.Analysis.Cluster.Core
{
    /// <summary>
    /// The settings of one clustering method (k-means, hierarchical, latent class...), as a
    /// portfolio of methods holds them.
    /// </summary>
    public interface IClusterMethodSettings
    {
    }
}
