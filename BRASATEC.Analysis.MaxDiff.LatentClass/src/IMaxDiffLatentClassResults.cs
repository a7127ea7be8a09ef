/*
 * Describes read-only access to the results of a latent class MaxDiff estimation. It covers the
 * solutions for each group count in SolutionGroupSizes, and per-respondent identifiers, weights,
 * class probabilities and membership. It also gives per-replication details and run-level
 * statistics such as seed, task total, null log-likelihood and timing.
 */
using System;
using System.Collections.Generic;

using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Shared.CombinationEnumerator;

namespace BRASATEC.Analysis.MaxDiff.LatentClass
{
  public interface IMaxDiffLatentClassResults
  {
    IEnumerable<string> ItemLabels { get; }
    int ItemCount { get; }
    int ItemsPerSet { get; }
    MaxDiffAnchorMethod AnchorMethod { get; }
    int[] SolutionGroupSizes { get; }

    /// <summary>
    /// Methods taking groupcount select one solution, and results come back through ref array
    /// parameters, so an implementation may fill or replace the caller's arrays.
    /// </summary>
    void GetSolution(int groupcount, ref double[][] utilities, ref double[][] stderrors, ref double[] membership);

    int RespondentCount { get; }
    string GetRespondentID(int idx);
    double GetRespondentWeight(int idx);
    void GetRespondent(int idx, int groupcount, ref string id, ref double weight, ref double[] probabilities, ref double[] utilities);
    int GetRespondentMembership(int idx, int groupcount);

    MaxDiffLatentClassSolutionInfo GetBestReplication(int groupcount);
    IEnumerable<MaxDiffLatentClassSolutionInfo> GetAllReplications(int groupcount);

    int RandomSeedUsed { get; }
    double MininumRespondentWeight { get; }
    double MaximumRespondentWeight { get; }
    double TotalTasks { get; }
    double NullLogLikelihood { get; }
    DateTime StartTime { get; }
    DateTime FinishTime { get; }
  }
}
