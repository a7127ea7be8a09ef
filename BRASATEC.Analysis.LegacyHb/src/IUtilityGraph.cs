namespace BRASATEC.Analysis.LegacyHb
{
    /// <summary>
    /// A window showing the estimation graph, its statistics and the current utilities.
    /// </summary>
    public interface IUtilityGraph
    {
        void DisplayStats(bool bDisplayStats);

        void DisplayGraph(bool bDisplayGraph);

        void DisplayUtils(bool bDisplayUtils);

        void SetCancelMsg(string strMsg);
    }

    /// <summary>
    /// Adds a progress window shown before the graph.
    /// </summary>
    public interface IUtilityGraph2 : IUtilityGraph
    {
        void ShowProgress(string strTitle);

        void RestoreProgressWaitCursor();

        void PumpProgress();

        /// <summary>
        /// dProgress is the finished fraction, 0 to 1.
        /// </summary>
        void AddProgressMessage(string strText, double dProgress);

        void HideProgress();
    }

    /// <summary>
    /// Adds the graph of the iterations, which the caller pumps between iterations.
    /// </summary>
    public interface IUtilityGraph3 : IUtilityGraph2
    {
        void SetParentWindow(int hWnd);

        void ShowGraph(string strTitle);

        void SetGraphLegendText(string strTitle, string strHorzAxis, string strVertAxis);

        void SetGraphXScale(int iXConvergence, int iTotalIters);

        void SetGraphingSkipFactor(int iSkipFactor);

        void SetGraphStatistics(string strStats);

        void SetGraphUtilities(int iIteration, ref double[] adGraphUtils, ref double[] adDisplayUtils);

        void PumpGraph();

        /// <summary>
        /// Pumps the window and tells whether the user asked to cancel.
        /// </summary>
        bool PumpGraphCheckIsCanceled();

        /// <summary>
        /// Pumps the window until the user closes it.
        /// </summary>
        void PumpGraphUntilClose();

        void HideGraph();
    }
}
