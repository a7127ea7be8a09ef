/*
 * Runs MaxDiffHB on simulated respondents coded by Build. It checks that mean utilities keep the
 * true item order, that a two-segment covariate model recovers each segment's order, and that a
 * pairwise constraint holds for every respondent. Settings fixes the seed and the iteration
 * counts, so the iteration total is known in advance.
 */
using System;
using System.Linq;
using BRASATEC.Analysis.HB;
using BRASATEC.Analysis.MaxDiff;
using Xunit;

namespace LegacyMaxDiff.Tests
{
    public class HBTests
    {
        /// <summary>
        /// UseCovariates follows from Covariates being set; Constraints is settable for the
        /// constraint test.
        /// </summary>
        private class Settings : IHBSettings
        {
            public int BurnInIterations => 300;
            public int NumDrawsToSave => 100;
            public int SkipDraws => 2;
            public int SkipGraph => 10;
            public int[][] Constraints { get; set; }
            public int PriorDegreesOfFreedom => 5;
            public double PriorVariance => 1.0;
            public double TargetAcceptance => 0.3;
            public int RandomSeed => 7;
            public GraphData GraphData => GraphData.Partworths;
            public bool UseCovariates => Covariates != null;
            public string[] Covariates { get; set; }
        }

        /// <summary>
        /// Averages each utility over all respondents by adding every value divided by the
        /// respondent count.
        /// </summary>
        private static double[] MeanUtilities(IHBUtilities utilities)
        {
            var sum = new double[Simulated.Utilities.Length];
            for (int i = 0; i < utilities.RespondentCount; i++)
            {
                string id = null; double fit = 0; double[] values = null;
                utilities.GetUtilities(i, ref id, ref fit, ref values);
                for (int j = 0; j < values.Length; j++) sum[j] += values[j] / utilities.RespondentCount;
            }
            return sum;
        }

        // As the program runs it: respondents coded by Build, progress through the graph adapter.
        [Fact]
        public void HB_recovers_the_order_of_simulated_utilities()
        {
            var provider = Simulated.Provider(Simulated.Respondents(60, 9));
            IHBUtilities utilities = null;
            int iterations = 0; double fit = 0, rate = 0; string results = null;
            var status = MaxDiffHB.Estimate(provider, new Settings(), UtilityGraphAdapter.Create(null, null),
                ref utilities, ref iterations, ref fit, ref rate, ref results);

            Assert.True(status == EstimationResult.Success, results);
            // 300 burn-in iterations plus 100 saved draws × 2 = 500.
            Assert.Equal(500, iterations);
            Assert.Equal(Simulated.TrueOrder(Simulated.Utilities), Simulated.TrueOrder(MeanUtilities(utilities)));
            // The fit must lie between the chance level for a pick among ItemsPerSet items and 1.
            Assert.InRange(fit, 1.0 / Simulated.ItemsPerSet, 1.0);
        }

        [Fact]
        public void HB_with_a_covariate_recovers_each_segment_order()
        {
            var reversed = Simulated.Utilities.Select(u => -u).ToArray();
            var first = Simulated.Respondents(40, 14);
            // The second segment's true utilities are negated, so its order is the reverse of the
            // first's.
            var second = Simulated.Respondents(40, 15, reversed);
            first.ForEach(r => r.Demographics = new[] { 1.0, 0.0 });
            // The "b" suffix keeps IDs distinct and marks the segment; the demographics are an
            // intercept of 1 and a 0/1 segment code.
            second.ForEach(r => { r.ID += "b"; r.Demographics = new[] { 1.0, 1.0 }; });
            var provider = Simulated.Provider(first.Concat(second));

            IHBUtilities utilities = null;
            int iterations = 0; double fit = 0, rate = 0; string results = null;
            var settings = new Settings { Covariates = new[] { "Intercept", "Segment" } };
            // A null graph is accepted here, unlike the adapter passed in the first test.
            Assert.True(MaxDiffHB.Estimate(provider, settings, null, ref utilities, ref iterations, ref fit, ref rate, ref results) == EstimationResult.Success, results);

            var means = new double[2][] { new double[6], new double[6] };
            for (int i = 0; i < utilities.RespondentCount; i++)
            {
                string id = null; double rlh = 0; double[] values = null;
                utilities.GetUtilities(i, ref id, ref rlh, ref values);
                // Sums utilities per segment, chosen by the ID suffix.
                for (int j = 0; j < values.Length; j++) means[id.EndsWith("b") ? 1 : 0][j] += values[j];
            }
            Assert.Equal(Simulated.TrueOrder(Simulated.Utilities), Simulated.TrueOrder(means[0]));
            Assert.Equal(Simulated.TrueOrder(reversed), Simulated.TrueOrder(means[1]));
        }

        [Fact]
        public void HB_keeps_a_constrained_item_above_another()
        {
            // Item E (index 4) is held at or above item A (index 0), against the data.
            var provider = Simulated.Provider(Simulated.Respondents(40, 10));
            IHBUtilities utilities = null;
            int iterations = 0; double fit = 0, rate = 0; string results = null;
            var settings = new Settings { Constraints = new[] { new[] { 4, 0 } } };
            Assert.Equal(EstimationResult.Success, MaxDiffHB.Estimate(provider, settings, null, ref utilities, ref iterations, ref fit, ref rate, ref results));

            for (int i = 0; i < utilities.RespondentCount; i++)
            {
                string id = null; double rlh = 0; double[] values = null;
                utilities.GetUtilities(i, ref id, ref rlh, ref values);
                // The small tolerance lets values that are equal up to rounding pass.
                Assert.True(values[4] >= values[0] - 1e-9);
            }
        }
    }
}
