/*
 * Declares the contracts for a latent class run driven by a list of solution group sizes: a
 * progress sink, read-only settings and a results source. The results expose each solution and
 * respondent for a given group count through ref parameters. They also give the best and all
 * replications, along with run-wide figures such as seed, weight range, tasks, null log-likelihood
 * and timing. A status enum reports how the run ended.
 */
using System;
using System.Collections.Generic;

namespace BRASATEC.Analysis.MaxDiff
{
	public interface ILatentClassProgress
	{
		void ShowProgress();
		void AddMessage(string strText, double dProgress);
		bool CheckForCancel();
		void HideProgress();
	}

	public interface ILatentClassResults
	{
		IEnumerable<string> ItemLabels { get; }
		int ItemCount { get; }
		int ItemsPerSet { get; }
		AnchorMethod AnchorMethod { get; }
		int[] SolutionGroupSizes { get; }
		void GetSolution(int groupcount, ref double[][] utilities, ref double[][] stderrors, ref double[] membership);

		int RespondentCount { get; }
		string GetRespondentID(int idx);
		double GetRespondentWeight(int idx);
		/// <summary>
		/// The optional flag defaults to false, so a caller that omits it passes false.
		/// </summary>
		void GetRespondent(int idx, int groupcount, ref string id, ref double weight, ref double[] probabilities, ref double[] utilities, bool includereferenceitem = false);
		int GetRespondentMembership(int idx, int groupcount);

		/// <summary>
		/// Both replication queries are keyed by the group count of the solution.
		/// </summary>
		LatentClassSolutionInfo GetBestReplication(int groupcount);
		IEnumerable<LatentClassSolutionInfo> GetAllReplications(int groupcount);

		int RandomSeedUsed { get; }
		double MininumRespondentWeight { get; }
		double MaximumRespondentWeight { get; }
		double TotalTasks { get; }
		double NullLogLikelihood { get; }
		DateTime StartTime { get; }
		DateTime FinishTime { get; }
	}

	public interface ILatentClassSettings
	{
		int MaxDegreeOfParallelism { get; }
		int[] SolutionGroupSizes { get; }
		int ReplicationCount { get; }
		int MaxIterations { get; }
		double ConvergenceLimit { get; }

		int[][] Constraints { get; }
		bool UseScaleConstraints { get; }

		int RandomSeed { get; }
	}

	public enum LatentClassResultStatus
	{
		Success,
		Canceled,
		/// <summary>
		/// Cancelled has the same value as Canceled, so either spelling compares equal.
		/// </summary>
		Cancelled = Canceled,
		Failure
	}
}
