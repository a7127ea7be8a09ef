/*
 * Progress contract: show, post messages with a progress value, poll for cancel, hide.
 */
namespace BRASATEC.Analysis.MaxDiff
{
	public interface IEmpiricalBayesProgress
	{
		void ShowProgress();
		void AddMessage(string strText, double dProgress);
		bool CheckForCancel();
		void HideProgress();
	}
}
