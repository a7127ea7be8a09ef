/*
 * Declares the read-only view of a finished latent class run, together with its outcome enum. The
 * run exposes the solved group sizes, per-group solutions, per-respondent values and memberships,
 * replication summaries and start and finish times. Solution and respondent queries take a group
 * count next to a respondent index.
 */
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;
using System;
using System.Collections.Generic;

namespace BRASATEC.Analysis.CBC
{
    public enum LatentClassResultStatus { Success, Canceled, Failure }

    public interface ILatentClassResults
    {
        IAttributeModel AttributeModel { get; }
        ChoiceTaskNoneOption NoneOption { get; }
        int[] SolutionGroupSizes { get; }
        /// <summary>
        /// The results come back through ref arrays, so an implementation may either fill the
        /// caller's arrays or assign new ones.
        /// </summary>
        void GetSolution(int groupcount, ref double[][] utilities, ref double[][] stderrors, ref double[] membership);
        int RandomSeedUsed { get; }

        int RespondentCount { get; }
        string GetRespondentID(int idx);
        double GetRespondentWeight(int idx);
        void GetRespondent(int idx, int groupcount, ref string id, ref double weight, ref double[] probabilities, ref double[] utilities);
        int GetRespondentMembership(int idx, int groupcount);

        double MininumRespondentWeight { get; }
        double MaximumRespondentWeight { get; }
        double TotalTasks { get; }
        double NullLogLikelihood { get; }

        LatentClassSolutionInfo GetBestReplication(int groupcount);
        IEnumerable<LatentClassSolutionInfo> GetAllReplications(int groupcount);

        DateTime StartTime { get; }
        DateTime FinishTime { get; }
    }
}
