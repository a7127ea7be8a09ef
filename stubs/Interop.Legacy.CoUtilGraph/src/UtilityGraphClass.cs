// Plain stand-in for the COM utility-graph component (UtilityGraph, CLSID CBC00C01-5205-11D1-A694-444553540000),
// a window that draws an HB estimation's progress, i.e. a renderer. It draws nothing and shows no window: the
// estimation goes on unseen, and since no window is there to cancel from, a run is never cancelled through it.
using BRASATEC.Analysis.LegacyHb;

namespace Interop.Legacy.CoUtilGraph
{
    /// <summary>
    /// The utility graph, drawing nothing.
    /// </summary>
    public class UtilityGraphClass : UtilityGraph, IUtilityGraph3
    {
        public void DisplayStats(bool bDisplayStats)
        {
        }

        public void DisplayGraph(bool bDisplayGraph)
        {
        }

        public void DisplayUtils(bool bDisplayUtils)
        {
        }

        public void SetCancelMsg(string strMsg)
        {
        }

        public void ShowProgress(string strTitle)
        {
        }

        public void RestoreProgressWaitCursor()
        {
        }

        public void PumpProgress()
        {
        }

        public void AddProgressMessage(string strText, double dProgress)
        {
        }

        public void HideProgress()
        {
        }

        public void SetParentWindow(int hWnd)
        {
        }

        public void ShowGraph(string strTitle)
        {
        }

        public void SetGraphLegendText(string strTitle, string strHorzAxis, string strVertAxis)
        {
        }

        public void SetGraphXScale(int iXConvergence, int iTotalIters)
        {
        }

        public void SetGraphingSkipFactor(int iSkipFactor)
        {
        }

        public void SetGraphStatistics(string strStats)
        {
        }

        public void SetGraphUtilities(int iIteration, ref double[] adGraphUtils, ref double[] adDisplayUtils)
        {
        }

        public void PumpGraph()
        {
        }

        public bool PumpGraphCheckIsCanceled()
        {
            return false;
        }

        public void PumpGraphUntilClose()
        {
        }

        public void HideGraph()
        {
        }
    }
}
