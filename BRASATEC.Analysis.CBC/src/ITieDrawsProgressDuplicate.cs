/*
 * Declares progress callbacks matching ILogitProgress, plus a HideProgress call.
 */
namespace BRASATEC.Analysis.CBC
{
    public interface ITieDrawsProgress
    {
        void ShowProgress();
        void AddMessage(string message, double progress);
        bool CheckForCancel();
        void HideProgress();
    }
}
