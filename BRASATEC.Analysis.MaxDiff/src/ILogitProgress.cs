/*
 * Progress contract for logit estimation: show, message with progress, poll for cancel, hide.
 */
namespace BRASATEC.Analysis.MaxDiff
{
    // Estimation module interfaces.
    public interface ILogitProgress
	{
		void ShowProgress();

		void AddMessage(string strText, double dProgress);

		bool CheckForCancel();

		void HideProgress();
	}
}
