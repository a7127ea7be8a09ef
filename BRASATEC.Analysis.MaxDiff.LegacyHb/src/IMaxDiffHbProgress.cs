/*
 * Declares the callbacks an estimation run uses to report its progress: graph labels and scale,
 * status text, per-iteration utility values, cancel checks and the final result status.
 */
using BRASATEC.Shared.OperationResult;

namespace BRASATEC.Analysis.MaxDiff.LegacyHb
{
    public interface IMaxDiffHbProgress
    {
        void Start();
        void SetGraphLegendText(string strTitle, string strHorzAxis, 
            string strVertAxis);
        void SetGraphXScale(int iXConvergence, int iTotalIters);
        void SetGraphingSkipFactor(int iSkipFactor);
        void SetStatusMessage(string strMsg, double dProgress);
        void SetGraphStatistics(string strStats);
        void SetVariableLabels(string[] astrLabels);
        /// <summary>
        /// Receives two separate utility arrays for each reported iteration, one for graphing and
        /// one for display.
        /// </summary>
        void AddGraphUtilities(int iIteration, double[] adGraphUtils, double[] adDisplayUtils);
        bool CheckForCancel();
        void WaitForClose();
        void Finished(OperationResultStatus result);
    }
}
