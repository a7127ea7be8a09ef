/*
 * Lists the covariance structures a latent class model can report, each with a
 * System.ComponentModel Description giving readable text for display.
 */
using System.ComponentModel;

namespace BRASATEC.Analysis.Cluster.LatentClass
{
    /// <summary>
    /// Member order fixes the underlying int values 0 through 10, so inserting or reordering
    /// members changes any stored or cast value.
    /// </summary>
    public enum LatentClassCovarianceModel
    {
        [Description("Spherical, equal volume (EII)")]
        EII,
        [Description("Spherical, varying volume (VII)")]
        VII,
        [Description("Diagonal, equal volume and shape (EEI)")]
        EEI,
        [Description("Diagonal, varying volume (VEI)")]
        VEI,
        [Description("Diagonal, varying shape (EVI)")]
        EVI,
        [Description("Diagonal, varying volume and shape (VVI)")]
        VVI,
        [Description("Full, equal covariance (EEE)")]
        EEE,
        [Description("Full, varying orientation (EEV)")]
        EEV,
        [Description("Full, varying volume and orientation (VEV)")]
        VEV,
        [Description("Full, varying shape and orientation (EVV)")]
        EVV,
        [Description("Full, varying covariance (VVV)")]
        VVV
    }
}
