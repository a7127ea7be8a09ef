/*
 * Selects how much output a logit estimation report should include.
 */
namespace BRASATEC.Analysis.Acbc.LatentClass.Abstractions
{
    public enum AcbcLogitReportDetail
    {
        Minimal,
        Standard,
        Full
    }
}
