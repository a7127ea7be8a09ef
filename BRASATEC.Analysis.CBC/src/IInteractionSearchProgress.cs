/*
 * Declares the callbacks an interaction search reports through: progress messages, per-model fit
 * reports with grids, charts, and cancellation polling.
 */
namespace BRASATEC.Analysis.CBC
{
	public interface IInteractionSearchProgress
	{
		void ShowProgress();
		void AddMessage(string strText, double dProgress);
		void AddReport(string strTitle, int iNumParameters, double dLogLikelihood, double dChiSq, double dPValue, double dPctCert, ReportGridData reportgrid);
		void AddChart(InteractionSearchChart chart);
		bool CheckForCancel();
	}

}
