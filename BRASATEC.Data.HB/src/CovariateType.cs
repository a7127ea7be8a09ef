/*
 * Marks whether a covariate column holds categories or continuous values.
 */
namespace BRASATEC.Data.HB
{
    public enum CovariateType
    {
        Categorical = 0,
        Continuous = 1
    }
}
