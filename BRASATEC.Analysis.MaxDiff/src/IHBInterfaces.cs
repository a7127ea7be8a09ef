/*
 * Declares the callbacks, result source and settings for an HB estimation. The progress sink
 * receives status text, graph setup and per-iteration utilities. It is polled for cancellation and
 * is handed the final EstimationResult. The utilities source returns each respondent's data by
 * index, and the settings cover burn-in, draws, priors, acceptance target, seed, graphing and
 * covariates.
 */
using BRASATEC.Analysis.HB;

namespace BRASATEC.Analysis.MaxDiff
{
    // Estimation module.
    public interface IHBProgress
	{
		void Start();
		void SetGraphLegendText(string strTitle, string strHorzAxis, string strVertAxis);
		void SetGraphXScale(int iXConvergence, int iTotalIters);
		void SetGraphingSkipFactor(int iSkipFactor);
		void SetStatusMessage(string strMsg, double dProgress);
		void SetGraphStatistics(string strStats);
		void SetVariableLabels(string[] astrLabels);
		void AddGraphUtilities(int iIteration, double[] adGraphUtils, double[] adDisplayUtils);
		bool CheckForCancel();
		void WaitForClose();
		void Finished(EstimationResult result);
	}

	public interface IHBUtilities
	{
		int RespondentCount { get; }        
        /// <summary>
        /// Returns the ID, RLH and utilities of respondent idx through ref parameters.
        /// </summary>
        void GetUtilities(int idx, ref string id, ref double dRLH, ref double[] adUtilities);
    }

    public interface IHBSettings
	{
		int BurnInIterations { get; }
		int NumDrawsToSave { get; }
		int SkipDraws { get; }
		int SkipGraph { get; }

		int[][] Constraints { get; }

		int PriorDegreesOfFreedom { get; }
		double PriorVariance { get; }

		double TargetAcceptance { get; }

		int RandomSeed { get; }

		GraphData GraphData { get; }

        bool UseCovariates { get; }
        string[] Covariates { get; }
    }
}
