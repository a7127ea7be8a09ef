/*
 * Converts the respondents once, at construction, against Simulated.Model(). It then answers the
 * latent class and empirical Bayes estimators' calls for data, settings and progress from that
 * list and from fixed values. The progress members do nothing, and cancel is never requested.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.CBC;
using BRASATEC.Analysis.Conjoint.Core;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;

namespace LegacyCbc.Tests
{
    /// <summary>
    /// The respondents of a test, built (effects coded, no none) for the estimators.
    /// </summary>
    internal class Provider : ILatentClassDataProvider, ILatentClassSettings, IEmpiricalBayesDataProvider, ILatentClassProgress, IEmpiricalBayesProgress
    {
        private readonly List<BuildRespondent> _respondents;

        public Provider(IEnumerable<CBCRespondent> respondents)
        {
            // The model must be set first, because building each respondent uses it.
            AttributeModel = Simulated.Model();
            _respondents = respondents.Select(r => r.ToBuildResp(AttributeModel, null, ChoiceTaskResponseType.Discrete, ChoiceTaskNoneOption.None, VariableCodingMethod.Effects)).ToList();
        }

        public IAttributeModel AttributeModel { get; }
        public ChoiceTaskNoneOption NoneOption => ChoiceTaskNoneOption.None;
        public VariableCodingMethod VariableCoding => VariableCodingMethod.Effects;
        public IEnumerable<string> VariableLabels => AttributeModel.GetExpandedVariableLabels(false, false);
        /// <summary>
        /// Counts the coded parameters under effects coding, the same coding the respondents were
        /// built with.
        /// </summary>
        public int VariableCount => AttributeModel.GetCodedParameterCount(VariableCodingMethod.Effects, false, false);
        public int RespondentCount => _respondents.Count;
        public double Weight { get; set; } = 1;
        public BuildRespondent GetRespondent(int idx)
        {
            // Weight is applied on each fetch, so a Weight set after construction still reaches
            // every respondent handed out.
            var resp = _respondents[idx].Clone();
            resp.Weight = Weight;
            return resp;
        }
        public string GetRespondentID(int idx) => _respondents[idx].ID;
        /// <summary>
        /// Zero ratings shaped like the part-worths (3, 3 and 2 values), the same for every
        /// respondent.
        /// </summary>
        public double[][] GetRespondentRatings(int idx) => Simulated.PartWorths.Select(p => new double[p.Length]).ToArray();

        public int MaxDegreeOfParallelism => 1;
        public int[] SolutionGroupSizes { get; set; } = { 1 };
        public int ReplicationCount => 3;
        public int MaxIterations => 100;
        public double ConvergenceLimit => 1e-5;
        public IEnumerable<Constraint> Constraints => new Constraint[0];
        public bool UseScaleConstraints => false;
        public int RandomSeed => 11;
        public double Lambda => 1;
        public double ParameterCutoff => 15;

        public void ShowProgress() { }
        public void AddMessage(string strText, double dProgress) { }
        public bool CheckForCancel() => false;
        public void HideProgress() { }
    }
}
