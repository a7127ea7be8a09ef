/*
 * Read-only contract for finished results. Solution and replication queries take a group count,
 * and respondent queries take an index, often together with a group count. Run metadata sits
 * beside them: seed, weight range, total tasks, null log-likelihood and start and finish times.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Analysis.Cbc.LatentClass.Abstractions;

public interface ICbcLatentClassResults
{
    IAttributeModel AttributeModel { get; }

    CbcChoiceTaskNoneOption NoneOption { get; }

    int[] SolutionGroupSizes { get; }

    /// <summary>
    /// Hands back three arrays through out parameters instead of returning a solution object.
    /// </summary>
    void GetSolution(int groupcount, out double[][] utilities, out double[][] stderrors, out double[] membership);

    int RespondentCount { get; }

    string GetRespondentId(int idx);

    double GetRespondentWeight(int idx);

    CbcLatentClassRespondentInfo GetRespondentResults(int idx, int groupcount);

    int GetRespondentMembership(int idx, int groupcount);

    /// <summary>
    /// Returns a single replication, whereas GetAllReplications returns the whole list for the same
    /// group count.
    /// </summary>
    CbcLatentClassSolutionInfo GetBestReplication(int groupcount);

    IList<CbcLatentClassSolutionInfo> GetAllReplications(int groupcount);

    /// <summary>
    /// Each int key maps to a named tuple holding a Min and a Max bound.
    /// </summary>
    IDictionary<int, (double Min, double Max)> UserSpecifiedMinMax { get; }

    int RandomSeedUsed { get; }

    double MinimumRespondentWeight { get; }

    double MaximumRespondentWeight { get; }

    double TotalTasks { get; }

    double NullLogLikelihood { get; }

    DateTime StartTime { get; }

    DateTime FinishTime { get; }
}
