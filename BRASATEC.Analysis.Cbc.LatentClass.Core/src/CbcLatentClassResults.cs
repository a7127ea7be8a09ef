/*
 * Summarizes a set of latent class replications together with per-respondent data. The constructor
 * reads every respondent from the provider once, in index order, and records IDs, weights, the
 * number of tasks with any nonzero choice value, and the observed range of each user-specified
 * attribute column. Every per-group-count query goes through GetBestReplication, which picks the
 * replication with the highest log likelihood for that count. The respondent index used by the
 * getters is the provider's respondent order, which also indexes each replication's Probabilities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Cbc.LatentClass.Abstractions;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Analysis.Cbc.LatentClass.Core;

public class CbcLatentClassResults : ICbcLatentClassResults
{
    private readonly IList<CbcLatentClassSolutionInfo> _replications;
    private readonly int _expandedVariableCount;

    public CbcLatentClassResults(ICbcLatentClassDataProvider provider, ICbcLatentClassSettings settings, IList<CbcLatentClassSolutionInfo> replications,
        int randomSeed, double nullLogLikelihood, DateTime startTime, DateTime finishTime)
    {
        AttributeModel = provider.AttributeModel;
        NoneOption = provider.NoneOption;
        SolutionGroupSizes = settings.SolutionGroupSizes;
        _replications = replications;
        // The none-option flag passed here changes the coded length, and that length sizes the
        // Utilities array built in GetRespondentResults.
        _expandedVariableCount = provider.AttributeModel.GetCodedParameterCount(provider.VariableCoding,
            true, (provider.NoneOption != CbcChoiceTaskNoneOption.NotPresent));
        List<int> osc = AttributeModel.AttributeCodingMethods
            .IndicesOf(x => (x.Value == AttributeCodingMethod.UserSpecified)).ToList();
        // When no attribute is user-specified, UserSpecifiedMinMax stays null; the inner loop
        // below then never reads it because osc is empty.
        if (osc.Any())
        {
            UserSpecifiedMinMax = new Dictionary<int, (double Min, double Max)> { };
            foreach (int index in osc)
            {
                // Seeded with the int extremes so the first observed values replace them; a first
                // task whose column holds 2 and 5 gives (2, 5).
                UserSpecifiedMinMax[index] = (Int32.MaxValue, Int32.MinValue);
            }
        }
        TotalTasks = 0.0;
        for (int r = 0; r < provider.RespondentCount; r++)
        {
            var respondent = provider.GetRespondent(r);
            _respondentIds.Add(respondent.ID);
            _respondentWeights.Add(respondent.Weight);
            foreach (var task in respondent.Tasks)
            {
                // A task counts only if some Y value is nonzero: Y of {0, 1, 0} counts, {0, 0, 0}
                // does not.
                if (task.Y.Any(y => y != 0.0))
                {
                    TotalTasks++;
                }
                foreach (int index in osc)
                {
                    // Each row of X is read at the attribute index; Min and Max on these values
                    // throw if the task has no rows.
                    IEnumerable<double> values = task.X.Select(c => c[index]);
                    double min = Math.Min(UserSpecifiedMinMax[index].Min, values.Min());
                    double max = Math.Max(UserSpecifiedMinMax[index].Max, values.Max());
                    UserSpecifiedMinMax[index] = (min, max);
                }
            }
        }
        RandomSeedUsed = randomSeed;
        // Min and Max throw on an empty list, so the provider must supply at least one respondent.
        MinimumRespondentWeight = _respondentWeights.Min();
        MaximumRespondentWeight = _respondentWeights.Max();
        NullLogLikelihood = nullLogLikelihood;
        StartTime = startTime;
        FinishTime = finishTime;
    }

    #region ICbcLatentClassResults Members
    public IAttributeModel AttributeModel { get; }

    public CbcChoiceTaskNoneOption NoneOption { get; }

    public int[] SolutionGroupSizes { get; }
    public void GetSolution(int groupcount, out double[][] utilities, out double[][] stderrors, out double[] membership)
    {
        // Rejects unknown group counts before GetBestReplication, whose Max would otherwise throw
        // on an empty set.
        if (!_replications.Where(r => r.GroupCount == groupcount).Any())
        {
            throw new ArgumentOutOfRangeException("Group Count");
        }
        var bestreplication = GetBestReplication(groupcount);
        utilities = bestreplication.Solutions.Copy();
        stderrors = bestreplication.StandardErrors.Copy();
        membership = bestreplication.Membership.Copy();
    }

    private readonly List<string> _respondentIds = new();
    private readonly List<double> _respondentWeights = new();
    public int RespondentCount => _respondentIds.Count;
    public string GetRespondentId(int idx)
    {
        if ((idx < 0) || (idx >= RespondentCount))
        {
            throw new ArgumentOutOfRangeException("Respondent Index");
        }
        return _respondentIds[idx];
    }

    public double GetRespondentWeight(int idx)
    {
        if ((idx < 0) || (idx >= RespondentCount))
        {
            throw new ArgumentOutOfRangeException("Respondent Index");
        }
        return _respondentWeights[idx];
    }
    /// <summary>
    /// Builds one respondent's result from the best replication for the group count.
    /// </summary>
    public CbcLatentClassRespondentInfo GetRespondentResults(int idx, int groupcount)
    {
        if ((idx < 0) || (idx >= RespondentCount))
        {
            throw new ArgumentOutOfRangeException("Respondent Index");
        }
        if (!_replications.Where(r => r.GroupCount == groupcount).Any())
        {
            throw new ArgumentOutOfRangeException("Group Count");
        }
        var solution = new CbcLatentClassRespondentInfo
        {
            GroupCount = groupcount
        };
        var bestreplication = GetBestReplication(groupcount);
        solution.GroupProbabilities = bestreplication.Probabilities[idx];
        solution.Utilities = new double[_expandedVariableCount];
        // Each utility is the probability-weighted sum over groups: group utilities 1.0 and 3.0
        // with probabilities 0.25 and 0.75 give 0.25 + 2.25 = 2.5.
        for (int g = 0; g < groupcount; g++)
        {
            for (int i = 0; i < bestreplication.Solutions[g].Count(); i++)
            {
                solution.Utilities[i] += bestreplication.Solutions[g][i] * solution.GroupProbabilities[g];
            }
        }
        double maxprob = solution.GroupProbabilities.Max();
        // Membership is the first group holding the largest probability, so ties go to the lower
        // index.
        solution.GroupMembership = solution.GroupProbabilities.IndexOf(p => (p == maxprob));
        return solution;
    }
    /// <summary>
    /// Returns the first group with the highest probability. There is no group count check here, so
    /// an unknown count surfaces as an InvalidOperationException from Max in GetBestReplication.
    /// </summary>
    public int GetRespondentMembership(int idx, int groupcount)
    {
        if ((idx < 0) || (idx >= RespondentCount))
        {
            throw new ArgumentOutOfRangeException("Respondent Index");
        }
        var bestreplication = GetBestReplication(groupcount);
        double[] probs = bestreplication.Probabilities[idx];
        double maxprob = probs.Max();
        return probs.IndexOf(p => (p == maxprob));
    }
    public CbcLatentClassSolutionInfo GetBestReplication(int groupcount)
    {
        IEnumerable<CbcLatentClassSolutionInfo> replications = GetAllReplications(groupcount);
        // The highest log likelihood marks the best replication; equal values resolve to the first
        // one in stored order.
        double maxloglikelihood = replications.Max(r => r.LogLikelihood);
        return replications.First(r => r.LogLikelihood == maxloglikelihood);
    }

    public IList<CbcLatentClassSolutionInfo> GetAllReplications(int groupcount)
    {
        // Returns the matching replications as an array in the order they were passed to the
        // constructor.
        return _replications.Where(r => r.GroupCount == groupcount).ToArray();
    }

    /// <summary>
    /// Keyed by attribute index and holds (min, max) over all task rows of all respondents; null
    /// when no attribute uses user-specified coding.
    /// </summary>
    public IDictionary<int, (double Min, double Max)> UserSpecifiedMinMax { get; }

    public int RandomSeedUsed { get; }
    public double MinimumRespondentWeight { get; }

    public double MaximumRespondentWeight { get; }

    /// <summary>
    /// Counts tasks across all respondents, skipping those whose Y values are all zero.
    /// </summary>
    public double TotalTasks { get; }

    public double NullLogLikelihood { get; }
    public DateTime StartTime { get; }
    public DateTime FinishTime { get; }
    #endregion
}
