namespace BRASATEC.Desktop.Legacy.Progress
{
    /// <summary>
    /// A progress bar driven by a long operation: Begin, a range, positions with a message, End.
    /// The operation polls CheckForCancel to learn whether the user asked to stop.
    /// </summary>
    public interface IProgressMeter
    {
        void Begin();

        void End();

        void EnableVisualProgress(bool bEnable);

        /// <summary>
        /// Shows or hides the cancel command; returns whether cancelling is now enabled.
        /// </summary>
        bool EnableCancel(bool bEnable);

        void SetParameters(int iMin, int iMax, int iIncrement);

        void SetPosition(int iPosition, string strMsg);

        void IncrementPosition(string strMsg);

        bool CheckForCancel();
    }
}
