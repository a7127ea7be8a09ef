/*
 * Fans every estimation progress call out to two optional sinks, an inner progress object and a
 * utility graph, either of which may be null and is then skipped. Most calls go to the progress
 * object first and then to the graph. Status messages and variable labels reach only the progress
 * object. Cancellation is reported if either sink asks for it.
 */
using BRASATEC.Analysis.HB;


namespace BRASATEC.Analysis.MaxDiff
{
	public class UtilityGraphAdapter : IHBProgress
	{
		private IUtilityGraph3 utilgraph;
		private IHBProgress progress;

		/// <summary>
		/// The private constructor forces callers through Create, which fills both fields in one
		/// step.
		/// </summary>
		private UtilityGraphAdapter() { }
		public static UtilityGraphAdapter Create(IUtilityGraph3 utilgraph, IHBProgress progress=null)
		{
			return new UtilityGraphAdapter() {utilgraph=utilgraph, progress=progress };
		}

		void IHBProgress.Start()
		{
			if (progress != null) { progress.Start(); }
			// On start the graph is prepared in order: utility display switched off, cancel prompt
			// text set, then the window shown.
			if (utilgraph != null)
			{
				utilgraph.DisplayUtils(false);
				utilgraph.SetCancelMsg("Are you sure you want to cancel estimation?");
				utilgraph.ShowGraph("MaxDiff Score Estimation");
			}
		}
		void IHBProgress.SetGraphLegendText(string strTitle, string strHorzAxis, string strVertAxis)
		{
			if (progress != null) { progress.SetGraphLegendText(strTitle, strHorzAxis, strVertAxis); }
			if (utilgraph != null) { utilgraph.SetGraphLegendText(strTitle, strHorzAxis, strVertAxis); }
		}
		void IHBProgress.SetGraphXScale(int iXConvergence, int iTotalIters)
		{
			if (progress != null) { progress.SetGraphXScale(iXConvergence, iTotalIters); }
			if (utilgraph != null) { utilgraph.SetGraphXScale(iXConvergence, iTotalIters); }
		}
		void IHBProgress.SetGraphingSkipFactor(int iSkipFactor)
		{
			if (progress != null) { progress.SetGraphingSkipFactor(iSkipFactor); }
			if (utilgraph != null) { utilgraph.SetGraphingSkipFactor(iSkipFactor); }
		}
		void IHBProgress.SetStatusMessage(string strMsg, double dProgress)
		{
			if (progress != null) { progress.SetStatusMessage(strMsg, dProgress); }
		}
		void IHBProgress.SetGraphStatistics(string strStats)
		{
			if (progress != null) { progress.SetGraphStatistics(strStats); }
			if (utilgraph != null) { utilgraph.SetGraphStatistics(strStats); }
		}
		void IHBProgress.SetVariableLabels(string[] astrLabels)
		{
			if (progress != null) { progress.SetVariableLabels(astrLabels); }
		}
		void IHBProgress.AddGraphUtilities(int iIteration, double[] adGraphUtils, double[] adDisplayUtils)
		{
			if (progress != null) { progress.AddGraphUtilities(iIteration, adGraphUtils, adDisplayUtils); }
			// The graph takes the arrays by ref, but only this method's own parameter copies are
			// passed, so any reassignment by the graph does not reach the caller.
			if (utilgraph != null) { utilgraph.SetGraphUtilities(iIteration,ref adGraphUtils,ref adDisplayUtils); }
		}
		bool IHBProgress.CheckForCancel()
		{
			// This short-circuits: once the progress object reports cancel, the graph is not
			// pumped on that call.
			if (progress != null && progress.CheckForCancel()) { return true; }
			if (utilgraph != null && utilgraph.PumpGraphCheckIsCanceled()) { return true; }
			return false;
		}
		void IHBProgress.WaitForClose()
		{
			if (progress != null) { progress.WaitForClose(); }
			// This blocks twice in sequence: first until the progress object closes, then while
			// pumping the graph until it closes.
			if (utilgraph != null) { utilgraph.PumpGraphUntilClose(); }
		}
		void IHBProgress.Finished(EstimationResult result)
		{
			if (progress != null) { progress.Finished(result); }
			if (utilgraph != null) { utilgraph.HideGraph(); }
		}

	}
}
