/*
 * Exposes each respondent's ID, fit and utility vector after estimation.
 */
namespace BRASATEC.Analysis.Aca.Ols
{
    public interface IAcaOlsUtilities
    {
        int RespondentCount { get; }

        void GetUtilities(int idx, out string id, out double fit, out double[] utilities);
    }
}
