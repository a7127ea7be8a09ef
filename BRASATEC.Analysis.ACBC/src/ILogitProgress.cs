namespace BRASATEC.Analysis.ACBC
{
    /// <summary>
    /// Progress sink of a logit estimation: shown at the start, hidden at the end.
    /// </summary>
    public interface ILogitProgress
    {
        void ShowProgress();

        /// <summary>
        /// dProgress runs from 0 to 1.
        /// </summary>
        void AddMessage(string strText, double dProgress);

        /// <summary>
        /// Polled once per iteration; true stops the estimation.
        /// </summary>
        bool CheckForCancel();

        void HideProgress();
    }
}
