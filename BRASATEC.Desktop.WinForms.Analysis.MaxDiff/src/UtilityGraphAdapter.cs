/*
 * Forwards MaxDiff HB estimation progress calls to an optional pass-through progress sink and to
 * an optional utility graph, skipping whichever is null. Each method calls the pass-through first,
 * then the graph. Start opens the graph window, AddGraphUtilities feeds it per-iteration
 * utilities, CheckForCancel reports a cancel from either side, and Finished hides it. Status
 * messages and variable labels reach only the pass-through.
 */
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Analysis.MaxDiff.LegacyHb;

namespace BRASATEC.Desktop.WinForms.Analysis.MaxDiff
{
    [ExcludeFromCodeCoverage]
    public class UtilityGraphAdapter : IMaxDiffHbProgress
    {
        private readonly IUtilityGraph3 _utilityGraph;
        private readonly IMaxDiffHbProgress _passThroughProgress;

        /// <summary>
        /// The progress argument defaults to null, so the adapter can drive the graph on its own.
        /// </summary>
        public UtilityGraphAdapter(IUtilityGraph3 utilgraph, IMaxDiffHbProgress progress = null)
        {
            _utilityGraph = utilgraph;
            _passThroughProgress = progress;
        }

        public void Start()
        {
            _passThroughProgress?.Start();
            _utilityGraph?.DisplayUtils(false);
            _utilityGraph?.SetCancelMsg("Are you sure you want to cancel estimation?");
            _utilityGraph?.ShowGraph("MaxDiff Score Estimation");
        }

        public void SetGraphLegendText(string strTitle, string strHorzAxis, string strVertAxis)
        {
            _passThroughProgress?.SetGraphLegendText(strTitle, strHorzAxis, strVertAxis);
            _utilityGraph?.SetGraphLegendText(strTitle, strHorzAxis, strVertAxis);
        }

        public void SetGraphXScale(int iXConvergence, int iTotalIters)
        {
            _passThroughProgress?.SetGraphXScale(iXConvergence, iTotalIters);
            _utilityGraph?.SetGraphXScale(iXConvergence, iTotalIters);
        }

        public void SetGraphingSkipFactor(int iSkipFactor)
        {
            _passThroughProgress?.SetGraphingSkipFactor(iSkipFactor);
            _utilityGraph?.SetGraphingSkipFactor(iSkipFactor);
        }

        public void SetStatusMessage(string strMsg, double dProgress)
        {
            _passThroughProgress?.SetStatusMessage(strMsg, dProgress);
        }

        public void SetGraphStatistics(string strStats)
        {
            _passThroughProgress?.SetGraphStatistics(strStats);
            _utilityGraph?.SetGraphStatistics(strStats);
        }

        public void SetVariableLabels(string[] astrLabels)
        {
            _passThroughProgress?.SetVariableLabels(astrLabels);
        }

        public void AddGraphUtilities(int iIteration, double[] adGraphUtils, double[] adDisplayUtils)
        {
            _passThroughProgress?.AddGraphUtilities(iIteration, adGraphUtils, adDisplayUtils);
            // The arrays go by ref, so the graph can reassign only this method's local references;
            // the pass-through has already received the original arrays.
            _utilityGraph?.SetGraphUtilities(iIteration, ref adGraphUtils, ref adDisplayUtils);
        }

        /// <summary>
        /// This is an explicit interface implementation, so it can be called only through an
        /// IMaxDiffHbProgress reference.
        /// </summary>
        bool IMaxDiffHbProgress.CheckForCancel()
        {
            // The check short-circuits: when the pass-through reports a cancel, the graph is not
            // pumped on that call. A null side counts as not cancelled.
            return (_passThroughProgress?.CheckForCancel() ?? false)
                || (_utilityGraph?.PumpGraphCheckIsCanceled() ?? false);
        }

        public void WaitForClose()
        {
            _passThroughProgress?.WaitForClose();
            _utilityGraph?.PumpGraphUntilClose();
        }

        /// <summary>
        /// The graph is hidden whatever the result status is.
        /// </summary>
        public void Finished(Shared.OperationResult.OperationResultStatus result)
        {
            _passThroughProgress?.Finished(result);
            _utilityGraph?.HideGraph();
        }
    }
}
