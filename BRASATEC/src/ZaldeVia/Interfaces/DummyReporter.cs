/*
 * Implements both progress-reporting interfaces with no effect, so code that needs a reporter or
 * progress meter can run with nothing shown. Message and position calls are discarded, and Failed
 * only stores its value. CheckForCancel never reports a cancel, and EnableCancel returns true.
 */
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Desktop.Legacy.Progress;

namespace BRASATEC.ZaldeVia.Interfaces
{
    public class DummyReporter : IReporter, BRASATEC.Desktop.Legacy.Progress.IProgressMeter
    {
        /// <summary>
        /// Auto-implemented, so a value that is set is read back unchanged.
        /// </summary>
        bool IReportProgress.Failed { get; set; }

        void IReportProgress.SendTitleMessage(string strTitle)
        {
        }

        void IReportProgress.SendMessage(string strMsg)
        {
        }

        void IReportProgress.SendProgress(int iProgress)
        {
        }

        void IProgressMeter.Begin()
        {
        }

        void IProgressMeter.End()
        {
        }

        void IProgressMeter.EnableVisualProgress(bool bEnable)
        {
        }

        bool IProgressMeter.EnableCancel(bool bEnable)
        {
            return true;
        }

        void IProgressMeter.SetParameters(int iMin, int iMax, int iIncrement)
        {
        }

        void IProgressMeter.SetPosition(int iPosition, string strMsg)
        {
        }

        void IProgressMeter.IncrementPosition(string strMsg)
        {
        }

        /// <summary>
        /// Always false, so a loop polling for cancel runs to completion.
        /// </summary>
        bool IProgressMeter.CheckForCancel()
        {
            return false;
        }

        public void Report(ProgressUpdate value)
        {
        }
    }
}
