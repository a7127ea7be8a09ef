/*
 * Exposes a respondent count and indexed access to each respondent's ID, fit and utilities.
 */
namespace BRASATEC.Analysis.Acbc.MonotoneRegression.Abstractions
{
    public interface IAcbcMonotoneRegressionUtilities
    {
        int RespondentCount { get; }

        void GetUtilities(int idx, out string id, out double fit, out double[] utilities);
    }
}
