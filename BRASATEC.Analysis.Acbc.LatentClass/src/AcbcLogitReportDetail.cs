/*
 * Levels of detail for logit estimation reports, from least to most.
 */
namespace BRASATEC.Analysis.Acbc.LatentClass
{
    public enum AcbcLogitReportDetail
    {
        Minimal,
        Standard,
        Full,
    }
}
