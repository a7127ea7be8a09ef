/*
 * Progress reporter that accepts every call and discards it, so no title, message or position is
 * shown or stored. CheckForCancel always returns false, so work driven by it is never cancelled,
 * and EnableCancel always reports true. Failed is the only state, a plain flag callers may set and
 * read.
 */
namespace BRASATEC.ZaldeVia.Interfaces
{
	public class CoReportProgress : IReportProgress
	{
		public bool Failed { get; set; }

		public void SendTitleMessage(string strTitle)
		{
		}
		public void SendMessage(string strMsg)
		{
		}
		public void SendProgress(int iProgress)
		{
		}
        public void Begin()
		{
		}
		public bool CheckForCancel()
		{
			return false;
		}
        public bool EnableCancel(bool bEnable)
		{
			return true;
		}
        public void EnableVisualProgress(bool bEnable)
		{
		}
        public void End()
		{
		}
        public void IncrementPosition(string strMsg = "")
		{
		}
        public void SetParameters(int iMin, int iMax, int iIncrement = 1)
		{
		}
        public void SetPosition(int iPosition, string strMsg = "")
		{
		}
        public void Report(BRASATEC.Shared.Progress.Abstractions.ProgressUpdate value)
		{
		}
	}
}
