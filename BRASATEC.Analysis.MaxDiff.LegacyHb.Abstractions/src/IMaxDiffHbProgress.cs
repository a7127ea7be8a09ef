using System;

namespace BRASATEC.Analysis.MaxDiff.LegacyHb.Abstractions
{
    /// <summary>
    /// Receives progress and convergence graphs from the estimator and reports cancellation back.
    /// Implementations drive a user interface, so Start comes before the other calls, and
    /// WaitForClose blocks until the user closes. The member comments set the ranges: progress is a
    /// fraction from 0 to 1, and the X scale runs to the total iteration count with the convergence
    /// iteration marked on it.
    /// </summary>
    public interface IMaxDiffHbProgress
    {
        /// <summary>
        /// Called to indicate work has begun. Primarily for initializing members.
        /// </summary>
        void Start();

        /// <summary>
        /// Sets the graphing title, axis labels and axis scales
        /// </summary>
        /// <param name="strTitle">Graph title</param>
        /// <param name="strHorzAxis">Graph X axis label</param>
        /// <param name="strVertAxis">Graph Y axis</param>
        void SetGraphLegendText(string strTitle, string strHorzAxis, string strVertAxis);

        /// <summary>
        /// Sets the X scale of the graph to make it clear when convergence occurs.
        /// </summary>
        /// <param name="iXConvergence">Iteration at which chain has converged.</param>
        /// <param name="iTotalIters">Total iterations being performed, which is to become the right edge of the graph.</param>
        void SetGraphXScale(int iXConvergence, int iTotalIters);

        /// <summary>
        /// Sets the number of iterations being skipped for each graph data point. Just  for 
        /// documenting the graph.
        /// </summary>
        /// <param name="iSkipFactor">Number of iterations between each data point.</param>
        void SetGraphingSkipFactor(int iSkipFactor);

        /// <summary>
        /// Updates the status bar
        /// </summary>
        /// <param name="strMsg">Message to be displayed.</param>
        /// <param name="dProgress">Fraction of task that has been completed (0 - 1)</param>
        void SetStatusMessage(string strMsg, double dProgress);

        /// <summary>
        /// Sets statistics about convergence, Pr(Slope less than zero), and slope coefficient.
        /// </summary>
        /// <param name="strStats">Text to be displayed on graph.</param>
        void SetGraphStatistics(string strStats);

        /// <summary>
        /// Sets the text labels for each variable to be displayed on graph.
        /// </summary>
        /// <param name="astrLabels">Array of labels to be displayed.</param>
        void SetVariableLabels(string[] astrLabels);

        /// <summary>
        /// Adds a new data point to the graph.
        /// </summary>
        /// <param name="iIteration">Iteration of the data point.</param>
        /// <param name="adGraphUtils">Y values of pen to draw lines</param>
        /// <param name="adDisplayUtils">Y values of pen to display columns.</param>
        void AddGraphUtilities(int iIteration, double[] adGraphUtils, double[] adDisplayUtils);

        /// <summary>
        /// Returns TRUE if the process has cancel requested.
        /// </summary>
        /// <returns>TRUE if cancel selected by user, FALSE otherwise.</returns>
        bool CheckForCancel();

        /// <summary>
        /// Waits for user to request close before returning.
        /// </summary>
        void WaitForClose();
    }
}
