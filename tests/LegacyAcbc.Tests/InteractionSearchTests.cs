/*
 * Tests of the legacy ACBC interaction search on simulated respondents. Search reports through the
 * progress interface: first the main-effects model, then one report per attribute pair, plus
 * charts. The Progress class records each report's title, p-value and log-likelihood and each
 * chart, so the tests can assert on what was reported. One test checks that a planted interaction
 * is the most significant pair; the other checks that fixed utilities score a piecewise attribute
 * the same as part-worths.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.ACBC;
using BRASATEC.Data.Conjoint;
using BRASATEC.Shared.ReportGrid.Core;
using Xunit;
using IInteractionSearchProgress = BRASATEC.Analysis.CBC.IInteractionSearchProgress;
using InteractionSearchChart = BRASATEC.Analysis.CBC.InteractionSearchChart;

namespace LegacyAcbc.Tests
{
    public class InteractionSearchTests
    {
        /// <summary>
        /// CheckForCancel always answers false, so every search runs to the end.
        /// </summary>
        private class Progress : IInteractionSearchProgress
        {
            public readonly List<(string Title, double PValue, double LogLikelihood)> Reports = new List<(string, double, double)>();
            public readonly List<InteractionSearchChart> Charts = new List<InteractionSearchChart>();

            public void ShowProgress() { }
            public void AddMessage(string strText, double dProgress) { }
            public void AddReport(string strTitle, int iNumParameters, double dLogLikelihood, double dChiSq, double dPValue, double dPctCert, ReportGridData reportgrid) =>
                Reports.Add((strTitle, dPValue, dLogLikelihood));
            public void AddChart(InteractionSearchChart chart) => Charts.Add(chart);
            public bool CheckForCancel() => false;
        }

        [Fact]
        public void Interaction_search_of_raw_choices_finds_the_simulated_interaction_most_significant()
        {
            // The planted matrix is ±1.5 at its four corners and 0 elsewhere.
            var interaction = new double[,] { { 1.5, 0.0, -1.5 }, { 0.0, 0.0, 0.0 }, { -1.5, 0.0, 1.5 } };
            var respondents = Simulated.Respondents(150, 11, interaction: interaction);
            var model = Simulated.Model();
            var progress = new Progress();

            // Passing null instead of an utilities source makes the search work from the raw
            // choices.
            InteractionSearch.Search(respondents, model, Simulated.Omissions(), -1, null, 0.01, progress);

            Assert.Equal(new[] { "Main Effects", "+ Attribute 1 x Attribute 2", "+ Attribute 1 x Attribute 3", "+ Attribute 2 x Attribute 3" },
                progress.Reports.Select(r => r.Title).ToArray());
            // The pair reports are sorted by p-value: the planted pair must fall below 1e-10 and
            // every other pair stay above it.
            var pairs = progress.Reports.Skip(1).OrderBy(r => r.PValue).ToArray();
            Assert.Equal("+ Attribute 1 x Attribute 2", pairs[0].Title);
            Assert.True(pairs[0].PValue < 1e-10 && pairs[1].PValue > 1e-10);
            Assert.Contains(progress.Charts, c => c.Attribute1 == "Attribute 1" && c.Attribute2 == "Attribute 2");
        }

        /// <summary>
        /// Returns the same flattened part-worths for any ID, so every respondent is scored with
        /// the simulated true utilities.
        /// </summary>
        private class FixedUtilities : IIndividualUtilities
        {
            public int RespondentCount => 0;
            public UtilityRecord GetRespondent(string id) => new UtilityRecord { ID = id, Utilities = Simulated.PartWorths.SelectMany(a => a).ToArray() };
        }

        [Fact]
        public void Interaction_search_with_given_utilities_scores_a_piecewise_attribute_as_its_level_utilities()
        {
            var respondents = Simulated.Respondents(40, 5, tasks: 8);
            // Only the second attribute's coding changes between calls; the Main Effects report,
            // always the first, gives the log-likelihood.
            double MainEffectsLogLikelihood(AttributeCodingMethod coding)
            {
                var model = AttributeModel.Create(new[] { 3, 3, 2 }, null, new[] { AttributeCodingMethod.PartWorth, coding, AttributeCodingMethod.PartWorth }, null, null, null);
                var progress = new Progress();
                InteractionSearch.Search(respondents, model, Simulated.Omissions(), -1, new FixedUtilities(), 0.01, progress);
                return progress.Reports[0].LogLikelihood;
            }

            // Evenly spaced piecewise levels with the same level utilities give each concept the
            // same utility as part-worths do, so the fixed main-effects column fits alike.
            Assert.Equal(MainEffectsLogLikelihood(AttributeCodingMethod.PartWorth), MainEffectsLogLikelihood(AttributeCodingMethod.Piecewise), 6);
        }
    }
}
