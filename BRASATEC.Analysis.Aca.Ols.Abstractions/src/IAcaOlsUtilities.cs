/*
 * Gives indexed access to each respondent's id, fit value and utility array, alongside a
 * respondent count.
 */
namespace BRASATEC.Analysis.Aca.Ols.Abstractions
{
    public interface IAcaOlsUtilities
    {
        int RespondentCount { get; }
        void GetUtilities(int idx, out string id, out double fit, out double[] utilities);
    }
}
