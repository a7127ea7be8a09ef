namespace BRASATEC.Analysis.ACBC
{
    /// <summary>
    /// Each respondent's estimated utilities and fit, by 0-based respondent index.
    /// </summary>
    public interface IMonotoneRegressionUtilities
    {
        int RespondentCount { get; }

        void GetUtilities(int idx, ref string id, ref double dFit, ref double[] adUtilities);
    }
}
