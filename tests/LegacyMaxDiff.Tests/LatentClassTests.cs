/*
 * Exercises the newer latent class estimator on NewBuild-coded data: one-group logit runs with and
 * without anchors, a never-shown item, a sign constraint, respondent weights and a two-group
 * split. Each test builds respondents with Simulated, wraps them in a NewProvider and calls
 * LatentClass.Estimate with null as its third argument. It then reads the results through
 * GetRespondent, GetSolution, GetBestReplication or GetRespondentMembership. Several tests also
 * pass the results to LatentClassReportGenerator and look up labels and neighbouring cells in a
 * RecordingGrid.
 */
using System;
using System.Linq;
using BRASATEC.Analysis.MaxDiff;
using Xunit;

namespace LegacyMaxDiff.Tests
{
    public class LatentClassTests
    {
        /// <summary>
        /// The properties are settable, so a test can override one value with an object
        /// initialiser. The defaults ask for a single group size of 1, one replication, 100
        /// iterations and seed 1.
        /// </summary>
        private class Settings : ILatentClassSettings
        {
            public int MaxDegreeOfParallelism { get; set; } = -1;
            public int[] SolutionGroupSizes { get; set; } = { 1 };
            public int ReplicationCount { get; set; } = 1;
            public int MaxIterations { get; set; } = 100;
            public double ConvergenceLimit { get; set; } = 0.0001;
            public int[][] Constraints { get; set; }
            public bool UseScaleConstraints { get; set; }
            public int RandomSeed { get; set; } = 1;
        }

        // The program's logit run: a one-group latent class estimate, then the logit report.
        [Fact]
        public void Logit_recovers_the_order_of_simulated_utilities_and_reports_them()
        {
            using (var provider = Simulated.NewProvider(Simulated.Respondents(150, 3)))
            {
                ILatentClassResults results = null;
                // Estimate returns a status object and hands the results back through the ref
                // argument.
                var status = LatentClass.Estimate(provider, new Settings(), null, ref results);
                Assert.Equal(LatentClassResultStatus.Success, status.Status);

                string id = null; double weight = 0; double[] probabilities = null, utilities = null;
                results.GetRespondent(0, 1, ref id, ref weight, ref probabilities, ref utilities, true);
                // No 0 is appended here, unlike the two-group checks, so the respondent's
                // utilities must already hold all six items for the orders to match.
                Assert.Equal(Simulated.TrueOrder(Simulated.Utilities), Simulated.TrueOrder(utilities));

                var grid = new RecordingGrid();
                LatentClassReportGenerator.GenerateLogit(results, grid, new Settings(), false, true);
                // The first table holds zero-centred interval scores: best to worst spans 100.
                Assert.Equal(100.0, (double)grid.RightOf("A", 2) - (double)grid.RightOf("E", 2), 6);
                Assert.Contains("Raw Scores", grid.AllCells);
                // The certainty figure must fall within the 1 to 100 range.
                Assert.InRange((double)grid.RightOf("Percent Certainty"), 1.0, 100.0);
            }
        }

        [Fact]
        public void Anchored_logit_places_the_anchor_between_items_rated_above_and_below_it()
        {
            // Direct binary anchoring: each item is judged against an anchor at utility 0.25.
            var random = new Random(21);
            var respondents = Simulated.Respondents(150, 4);
            // Each answer is GreaterThan with logit probability exp(u)/(exp(u)+exp(0.25)). For A
            // (u = 2) that is 7.389/8.673, about 0.85. For F (u = 0) it is about 0.44.
            foreach (var respondent in respondents)
                respondent.ItemAnchorResponses = Simulated.Utilities
                    .Select(u => random.NextDouble() < Math.Exp(u) / (Math.Exp(u) + Math.Exp(0.25)) ? BinaryAnchorResponse.GreaterThan : BinaryAnchorResponse.LessThan)
                    .ToArray();

            using (var provider = Simulated.NewProvider(respondents, AnchorMethod.DirectBinary))
            {
                ILatentClassResults results = null;
                Assert.Equal(LatentClassResultStatus.Success, LatentClass.Estimate(provider, new Settings(), null, ref results).Status);

                double[][] utilities = null, errors = null; double[] membership = null;
                results.GetSolution(1, ref utilities, ref errors, ref membership);
                // The anchored solution has one utility for every label, six in all, including F.
                Assert.Equal(Simulated.Labels.Length, utilities[0].Length);
                // The signs are measured from the anchor at 0.25. A (2.0), B (1.2) and C (0.5) lie
                // above it, while D (-0.5), E (-1.2) and F (0.0) lie below, so F must also come
                // out negative.
                Assert.Equal(new[] { true, true, true, false, false, false }, utilities[0].Select(u => u > 0));
                // Every item, F included, must have a finite standard error between 0.01 and 1.
                Assert.All(errors[0], e => Assert.InRange(e, 0.01, 1.0));

                var grid = new RecordingGrid();
                LatentClassReportGenerator.GenerateLogit(results, grid, new Settings(), false, false);
                Assert.Contains("Zero-Anchored Interval Scores", grid.AllCells);
                // The score two columns right of the anchor's label must be exactly zero.
                Assert.Equal(0.0, (double)grid.RightOf("Anchor", 2));
            }
        }

        [Fact]
        public void Dual_response_logit_places_the_anchor_between_items_above_and_below_it()
        {
            // Every task's dual answer is set against an anchor at utility -0.8.
            var respondents = Simulated.WithDualAnswers(Simulated.Respondents(100, 8), -0.8);
            using (var provider = Simulated.NewProvider(respondents, AnchorMethod.Dual))
            {
                ILatentClassResults results = null;
                Assert.Equal(LatentClassResultStatus.Success, LatentClass.Estimate(provider, new Settings(), null, ref results).Status);

                string id = null; double weight = 0; double[] probabilities = null, utilities = null;
                results.GetRespondent(0, 1, ref id, ref weight, ref probabilities, ref utilities, true);
                // Only E (-1.2) lies below -0.8, so the expected sign pattern is false at index 4
                // alone.
                Assert.Equal(new[] { true, true, true, true, false, true }, utilities.Select(u => u > 0));
            }
        }

        [Fact]
        public void An_item_nobody_saw_makes_the_logit_ill_conditioned_with_a_wide_standard_error()
        {
            // Item C (index 2) is never shown.
            var respondents = Simulated.Respondents(150, 3);
            // Only tasks that show item 2 are rewritten. Their other three items are unchanged.
            foreach (var task in respondents.SelectMany(r => r.Tasks).Where(t => t.Items.Contains(2)))
            {
                // Item 2 is replaced by the lowest-numbered item absent from that task, so each
                // set keeps four distinct items. The lambda still reads the old array, because the
                // assignment happens only after ToArray has finished.
                task.Items = task.Items.Select(i => i == 2 ? Enumerable.Range(0, 6).First(j => j != 2 && !task.Items.Contains(j)) : i).ToArray();
                // If item 2 had been picked best or worst, both picks move to the first two items
                // of the new set, which are always distinct.
                if (task.Best == 2 || task.Worst == 2) { task.Best = task.Items[0]; task.Worst = task.Items[1]; }
            }

            using (var provider = Simulated.NewProvider(respondents))
            {
                ILatentClassResults results = null;
                Assert.Equal(LatentClassResultStatus.Success, LatentClass.Estimate(provider, new Settings(), null, ref results).Status);

                // GetBestReplication(1) gives the one-group fit. Each assertion message joins the
                // standard errors, so a failure shows all of them.
                var best = results.GetBestReplication(1);
                Assert.True(best.IllConditioned, string.Join(" ", best.StandardErrors[0]));
                Assert.True(best.StandardErrors[0][2] >= 100, string.Join(" ", best.StandardErrors[0]));
                // Every item except C must keep a normal standard error between 0.01 and 1.
                Assert.All(best.StandardErrors[0].Where((e, i) => i != 2), e => Assert.InRange(e, 0.01, 1.0));
            }
        }

        [Fact]
        public void Logit_keeps_an_item_constrained_above_the_anchor()
        {
            // Item E (index 4) lies below the anchor in the data; "E above the anchor" (item 6) is
            // coded as a sign constraint.
            var constraints = ConstraintCoder.Code(new[] { new Constraint { ItemA = 4, ItemB = 6 } }, 6, AnchorMethod.Dual);
            // ConstraintCoder turns the one pair into a single coded constraint on item 4.
            Assert.Equal(new[] { 4, int.MaxValue }, constraints.Single());

            // With the anchor at -0.8, tasks that show E are answered SomeAreImportant and all
            // other tasks AllAreImportant.
            var respondents = Simulated.WithDualAnswers(Simulated.Respondents(60, 8), -0.8);
            using (var provider = Simulated.NewProvider(respondents, AnchorMethod.Dual))
            {
                ILatentClassResults results = null;
                // The status is not asserted here. Only the constrained utilities are checked.
                LatentClass.Estimate(provider, new Settings { Constraints = constraints }, null, ref results);
                double[][] utilities = null, errors = null; double[] membership = null;
                results.GetSolution(1, ref utilities, ref errors, ref membership);
                // The constraint must lift E above the anchor's zero, while A, the best item,
                // still stays above E.
                Assert.True(utilities[0][4] > 0);
                Assert.True(utilities[0][0] > utilities[0][4]);
            }
        }

        [Fact]
        public void A_respondent_weight_counts_as_that_many_copies_of_the_respondent()
        {
            var reversed = Simulated.Utilities.Select(u => -u).ToArray();
            // The heavy group (seed 17) gets weight 3. The light group (seed 18) follows the
            // reversed utilities.
            var heavy = Simulated.Respondents(30, 17);
            var light = Simulated.Respondents(30, 18, reversed);
            heavy.ForEach(r => r.Weight = 3);
            // Three fresh seed-17 draws repeat the heavy respondents exactly, because Random(17)
            // yields the same sequence each time. This gives 90 unweighted copies plus the same 30
            // light respondents.
            var copies = Enumerable.Repeat(Simulated.Respondents(30, 17), 3).SelectMany(r => r).Concat(light);

            // Runs a one-group estimate with convergence limit 1e-9 and returns that group's
            // utilities.
            double[] Utilities(NewProvider provider)
            {
                ILatentClassResults results = null;
                LatentClass.Estimate(provider, new Settings { ConvergenceLimit = 1e-9 }, null, ref results);
                double[][] utilities = null, errors = null; double[] membership = null;
                results.GetSolution(1, ref utilities, ref errors, ref membership);
                return utilities[0];
            }

            var weighted = Utilities(Simulated.NewProvider(heavy.Concat(light)));
            var copied = Utilities(Simulated.NewProvider(copies));
            // Weighting and copying must give the same utilities for every item, to three decimal
            // places.
            for (int i = 0; i < weighted.Length; i++)
                Assert.Equal(copied[i], weighted[i], 3);
        }

        [Fact]
        public void Latent_class_separates_two_segments_with_opposite_utilities()
        {
            var reversed = Simulated.Utilities.Select(u => -u).ToArray();
            // The first 80 respondents follow the original utilities and the last 80 the reversed
            // ones. Both groups have 12 tasks each and are renumbered 1 to 160 below.
            var respondents = Simulated.Respondents(80, 5, tasks: 12)
                .Concat(Simulated.Respondents(80, 6, reversed, 12)).ToList();
            for (int i = 0; i < respondents.Count; i++) respondents[i].ID = (i + 1).ToString();

            using (var provider = Simulated.NewProvider(respondents))
            {
                // Solutions are requested for one and two groups, with a ReplicationCount of 2.
                var settings = new Settings { SolutionGroupSizes = new[] { 1, 2 }, ReplicationCount = 2 };
                ILatentClassResults results = null;
                Assert.Equal(LatentClassResultStatus.Success, LatentClass.Estimate(provider, settings, null, ref results).Status);

                double[][] utilities = null, errors = null; double[] membership = null;
                results.GetSolution(2, ref utilities, ref errors, ref membership);
                // GetRespondentMembership gives the group index of a respondent in the two-group
                // solution. The indices for respondent 0 and the last respondent select which
                // utility row each segment should match.
                var first = results.GetRespondentMembership(0, 2);
                var last = results.GetRespondentMembership(respondents.Count - 1, 2);
                Assert.NotEqual(first, last);
                Assert.Equal(Simulated.TrueOrder(Simulated.Utilities), Simulated.TrueOrder(utilities[first].Concat(new[] { 0.0 }).ToArray()));
                Assert.Equal(Simulated.TrueOrder(reversed), Simulated.TrueOrder(utilities[last].Concat(new[] { 0.0 }).ToArray()));
                // Equal segments should give the first respondent's group a share near 0.5.
                Assert.Equal(0.5, membership[first], 1);

                var grid = new RecordingGrid();
                LatentClassReportGenerator.GenerateLatentClass(results, grid, settings, false, true, true);
                // The latent class report must span more than one tab.
                Assert.True(grid.Tabs.Count > 1);
            }
        }
    }
}
