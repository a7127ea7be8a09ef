/*
 * Read-only view of a finished MaxDiff latent class estimation. It exposes item metadata, one
 * solution for each requested group count, per-respondent results addressed by index, replication
 * details, and run-wide statistics and timing.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Data.MaxDiff.Abstractions;

namespace BRASATEC.Analysis.MaxDiff.LatentClass.Abstractions;

public interface IMaxDiffLatentClassResults
{
    IEnumerable<string> ItemLabels { get; }
    int ItemCount { get; }
    int ItemsPerSet { get; }
    MaxDiffAnchorMethod AnchorMethod { get; }
    int[] SolutionGroupSizes { get; }
    /// <summary>
    /// The arrays are passed by ref, so an implementation may fill the caller's arrays or assign
    /// new ones in their place, and callers should read them only after the call returns.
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
