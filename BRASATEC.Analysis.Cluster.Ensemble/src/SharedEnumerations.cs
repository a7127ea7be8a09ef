/*
 * Ensemble option enumerations; the Description attributes carry display text.
 */
using System.ComponentModel;

namespace BRASATEC.Analysis.Cluster.Ensemble
{
    /// <summary>
    /// Augment is the zero value, so unset settings keep the generated portfolio and add any custom
    /// variables to it.
    /// </summary>
    public enum CustomEnsembleMode
    {
        [Description("Add to the generated portfolio")]
        Augment,
        [Description("Replace the generated portfolio")]
        Replace,
    }

    public enum EnsembleConsensusMethod
    {
        [Description("Latent Class")]
        LatentClass,
        [Description("k-Means")]
        KMeans,
    }

    public enum EnsemblePortfolioClusteringMethod
    {
        KMeans,
        Hierarchical,
        LatentClass
    }
}
