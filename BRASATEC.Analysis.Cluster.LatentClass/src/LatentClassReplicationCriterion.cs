/*
 * Criteria for picking the best of several replicated runs.
 */
namespace BRASATEC.Analysis.Cluster.LatentClass
{
    public enum LatentClassReplicationCriterion
    {
        LogLikelihood,
        Reproducibility
    }
}
