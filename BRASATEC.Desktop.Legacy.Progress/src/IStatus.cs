namespace BRASATEC.Desktop.Legacy.Progress
{
    /// <summary>
    /// A status line with a default message that a progress meter shares.
    /// </summary>
    public interface IStatus : IProgressMeter
    {
        void SetDefaultMessage(string strMsg);

        void RestoreDefaultMessage();

        string GetMessage();

        void SetMessage(string strMsg);

        void SetMessage(string strFormat, params object[] oParams);
    }
}
