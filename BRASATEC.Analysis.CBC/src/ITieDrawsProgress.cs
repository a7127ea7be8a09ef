/*
 * Progress callbacks TieDraws shows, updates and polls for cancellation once per respondent.
 */
namespace BRASATEC.Analysis.CBC
{
	public interface ITieDrawsProgress
	{
		void ShowProgress();
		void AddMessage(string strText, double dProgress);
		bool CheckForCancel();
		void HideProgress();
	}

}
