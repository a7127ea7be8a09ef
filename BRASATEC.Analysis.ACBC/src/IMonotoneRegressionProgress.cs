namespace BRASATEC.Analysis.ACBC
{
    /// <summary>
    /// Progress sink of a monotone regression run.
    /// </summary>
    public interface IMonotoneRegressionProgress
    {
        void ShowProgress();

        /// <summary>
        /// dProgress runs from 0 to 1.
        /// </summary>
        void AddMessage(string strText, double dProgress);

        /// <summary>
        /// Polled once per respondent; true stops the run.
        /// </summary>
        bool CheckForCancel();

        void HideProgress();
    }
}
