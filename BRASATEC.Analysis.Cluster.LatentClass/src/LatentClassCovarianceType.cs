/*
 * Choices for the covariance structure used in a latent class run.
 */
namespace BRASATEC.Analysis.Cluster.LatentClass
{
    public enum LatentClassCovarianceType
    {
        Diagonal,
        Auto
    }
}
