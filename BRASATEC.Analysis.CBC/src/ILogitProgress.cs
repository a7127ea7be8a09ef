/*
 * Declares callbacks to show progress, post a message with a progress value, and poll for
 * cancellation.
 */
namespace BRASATEC.Analysis.CBC
{
    public interface ILogitProgress
    {
        void ShowProgress();
        void AddMessage(string strText, double dProgress);
        bool CheckForCancel();
    }
}
