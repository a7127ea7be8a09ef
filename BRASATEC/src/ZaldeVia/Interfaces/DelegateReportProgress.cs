/*
 * Adapts IReporter calls to two events: messages go to SendMessageAction and integer progress goes
 * to SendProgressAction. Title, range, begin, end and cancel calls are accepted and ignored. Each
 * event is raised with ?.Invoke, so nothing happens when there are no subscribers.
 */
using System;

using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Desktop.Legacy.Progress;

namespace BRASATEC.ZaldeVia.Interfaces
{
    [Obsolete("Not sure what this is really good for")]
    public class DelegateReportProgress : IReporter
    {
        /** Events **/
        public event Action<string> SendMessageAction;
        public event Action<int> SendProgressAction;

        /// <summary>
        /// Only stored; no member of this class reads or sets it.
        /// </summary>
        public bool Failed { get; set; }

        public void SendTitleMessage(string strTitle) { }
        public void SendMessage(string strMsg)
        {
            SendMessageAction?.Invoke(strMsg);
        }

        public void SendProgress(int iProgress) 
        {
            SendProgressAction?.Invoke(iProgress);
        }


        public void Begin() { }
        public void End() { }

        public void EnableVisualProgress(bool bEnable) { }
        public bool EnableCancel(bool bEnable) { return false; }
        public void SetParameters(int iMin, int iMax, int iIncrement = 1) { }
        /// <summary>
        /// Raises the message event before the progress event, even when strMsg is the default
        /// empty string.
        /// </summary>
        public void SetPosition(int iPosition, string strMsg = "")
        {
            SendMessageAction?.Invoke(strMsg);
            SendProgressAction?.Invoke(iPosition);
        }
        public void IncrementPosition(string strMsg = "") { }
        public bool CheckForCancel() { return false; }
        
        public void Report(ProgressUpdate value)
        {
            SendMessageAction?.Invoke(value.Status);
            // Convert.ToInt32 throws if value.Value cannot be converted to an int.
            SendProgressAction?.Invoke(Convert.ToInt32(value.Value));
        }
    }
}
