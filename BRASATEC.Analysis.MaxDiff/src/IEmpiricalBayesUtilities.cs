/*
 * Gives the fit and utilities for each respondent by index, through ref parameters.
 */
namespace BRASATEC.Analysis.MaxDiff
{
    public interface IEmpiricalBayesUtilities
    {
        int RespondentCount { get; }
        void GetUtilities(int idx, ref double dFit, ref double[] adUtilities);
    }
}
