/*
 * Estimates MaxDiff latent class and logit models on simulated respondents, and checks MaxDiff
 * counts and their reports. EstimateAsync loads the respondents into an uncoded data provider,
 * runs estimation with fixed settings and asserts success before it returns the model. The tests
 * then read the model through GetSolution, GetRespondentMembership and the report generators,
 * which write into a RecordingReportGrid. The counts tests add respondents straight to
 * MaxDiffCounts, then check the totals and how the proportions rank. They also check that the
 * counts report writes only the columns of the included responses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Build.MaxDiff.Uncoded;
using BRASATEC.Analysis.MaxDiff.Core;
using BRASATEC.Analysis.MaxDiff.LatentClass;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Shared.OperationResult;
using Xunit;

namespace MaxDiffAnalysis.Tests
{
    public class MaxDiffLatentClassTests
    {
        /// <summary>
        /// Every setting except the group sizes is fixed, including one degree of parallelism, two
        /// replications and random seed 5, so each test sets only SolutionGroupSizes.
        /// </summary>
        private class Settings : IMaxDiffLatentClassSettings
        {
            public int MaxDegreeOfParallelism => 1;
            public int[] SolutionGroupSizes { get; set; }
            public int ReplicationCount => 2;
            public int MaxIterations => 200;
            public double ConvergenceLimit => 0.001;
            public int[][] Constraints => null;
            public bool UseScaleConstraints => false;
            public int RandomSeed => 5;
        }

        /// <summary>
        /// The provider is sized from Simulation.Scores, so every caller must simulate respondents
        /// over that same item count. Each Add is awaited before the model is built on the
        /// provider. A failed estimate therefore stops the test at the status assert, not at a
        /// later lookup.
        /// </summary>
        private static async Task<MaxDiffLatentClass> EstimateAsync(List<MaxDiffRespondent> respondents, params int[] groupSizes)
        {
            var provider = new MaxDiffUncodedDataProvider(Simulation.Labels(Simulation.Scores.Length), 4, MaxDiffAnchorMethod.None, MaxDiffIncludedResponses.BestAndWorst);
            foreach (var respondent in respondents)
            {
                await provider.Add(respondent);
            }
            var latentClass = new MaxDiffLatentClass(provider, null, new Settings { SolutionGroupSizes = groupSizes });
            var result = await latentClass.EstimateAsync(null, CancellationToken.None);
            Assert.Equal(OperationResultStatus.Success, result.Status);
            return latentClass;
        }

        [Fact]
        public async Task LatentClass_FindsTwoPlantedSegments()
        {
            // The first 40 respondents hold the scores, the other 40 the reverse.
            var reversed = Simulation.Scores.Reverse().ToArray();
            // The lambda receives the respondent index and returns the true scores that respondent
            // answers from.
            var respondents = Simulation.Respondents(80, 12, 4, 3, r => r < 40 ? Simulation.Scores : reversed);

            var latentClass = await EstimateAsync(respondents, 2);

            double[][] utilities = null, errors = null;
            double[] sizes = null;
            // GetSolution fills the three arrays through ref for the two-group solution, with one
            // utility row per group. Only the first Scores.Length entries of a row are ranked.
            latentClass.GetSolution(2, ref utilities, ref errors, ref sizes);
            // Group numbers carry no meaning of their own, so respondent 0's group marks the
            // planted "scores" segment, and 1 - first is the other of the two groups.
            var first = latentClass.GetRespondentMembership(0, 2);
            var order = Simulation.Ranking(utilities[first].Take(Simulation.Scores.Length).ToArray());
            // The first group must rank the items in the identity order that the scores give. The
            // other group must rank them in the exact reverse.
            Assert.Equal(Enumerable.Range(0, Simulation.Scores.Length).ToArray(), order);
            var otherOrder = Simulation.Ranking(utilities[1 - first].Take(Simulation.Scores.Length).ToArray());
            Assert.Equal(Enumerable.Range(0, Simulation.Scores.Length).Reverse().ToArray(), otherOrder);
            // A respondent agrees when being in the first group matches having an index below 40.
            // The threshold of 76 lets at most 4 of the 80 be placed in the wrong segment.
            var agreeing = Enumerable.Range(0, 80).Count(r => (latentClass.GetRespondentMembership(r, 2) == first) == (r < 40));
            Assert.True(agreeing >= 76, agreeing + " of 80 respondents in their planted segment");

            var grid = new RecordingReportGrid();
            // The report only has to produce both tabs. Their contents are not checked here.
            MaxDiffLatentClassReportGenerator.GenerateLatentClass(latentClass, grid, new Settings { SolutionGroupSizes = new[] { 2 } }, false, true, false);
            Assert.Contains("Summary", grid.Tabs.Keys);
            Assert.Contains("Segment Membership", grid.Tabs.Keys);
        }

        [Fact]
        public async Task Logit_OneGroupRecoversTheOrderOfTheScores()
        {
            // A one-group solution fits a single utility vector to all 40 respondents.
            var latentClass = await EstimateAsync(Simulation.Respondents(40, 12, 4, 4), 1);

            double[][] utilities = null, errors = null;
            double[] sizes = null;
            latentClass.GetSolution(1, ref utilities, ref errors, ref sizes);
            Assert.Equal(Enumerable.Range(0, Simulation.Scores.Length).ToArray(), Simulation.Ranking(utilities[0].Take(Simulation.Scores.Length).ToArray()));
            // The best replication's log-likelihood must exceed the null log-likelihood, so the
            // fitted utilities explain the choices better than the null model does.
            Assert.True(latentClass.GetBestReplication(1).LogLikelihood > latentClass.NullLogLikelihood);

            var grid = new RecordingReportGrid();
            MaxDiffLatentClassReportGenerator.GenerateLogit(latentClass, grid, new Settings { SolutionGroupSizes = new[] { 1 } }, true, false);
            Assert.Contains("Scores", grid.Tabs.Keys);
        }

        [Fact]
        public void Counts_BestAndWorstProportionsFollowTheScores()
        {
            // The later asserts use Range(0, 8), so this test assumes Simulation.Scores holds 8
            // items.
            var counts = new MaxDiffCounts(Simulation.Scores.Length, MaxDiffAnchorMethod.None, MaxDiffIncludedResponses.BestAndWorst);
            foreach (var respondent in Simulation.Respondents(100, 12, 4, 6))
            {
                counts.AddRespondent(respondent);
            }

            // 1200 is 100 respondents times the second argument, 12, of Respondents.
            // BestSelectedCounts also sums to 1200 because each set has exactly one best pick.
            Assert.Equal(1200, counts.TotalSets);
            Assert.Equal(Enumerable.Range(0, 8).ToArray(), Simulation.Ranking(counts.BestProportions));
            Assert.Equal(Enumerable.Range(0, 8).Reverse().ToArray(), Simulation.Ranking(counts.WorstProportions));
            Assert.Equal(1200, counts.BestSelectedCounts.Sum());
        }

        [Fact]
        public void CountsReport_BestOnlyHasNoWorstColumnsAndStarsUnshownItems()
        {
            // With BestOnly, the Worst = 3 of this single task must be ignored, which is why
            // WorstShownCounts sums to 0.
            var counts = new MaxDiffCounts(8, MaxDiffAnchorMethod.None, MaxDiffIncludedResponses.BestOnly);
            counts.AddRespondent(new MaxDiffRespondent { ID = "1", Tasks = new[] { new MaxDiffTask { Items = new[] { 0, 1, 2, 3 }, Best = 0, Worst = 3 } } });
            var grid = new RecordingReportGrid();

            MaxDiffCountsReportGenerator.Generate(grid, counts, Simulation.Labels(8).ToList(), "Exercise", "All", "All", null, false);

            Assert.Equal(0, counts.WorstShownCounts.Sum());
            var cells = grid.Cells("Summary").ToList();
            Assert.Contains("Best Count Proportion", cells);
            Assert.DoesNotContain("Worst Count Proportion", cells);
            // Item 5 (index 4) is never shown, so the cell four places after its label holds "*".
            // Item 1 (index 0) was picked best in its only showing, which gives 1 / 1 = 1.0.
            var item5 = cells.IndexOf("Item 5");
            Assert.Equal("*", cells[item5 + 4]);
            Assert.Equal(1.0, (double)cells[cells.IndexOf("Item 1") + 4]);
        }

        [Fact]
        public void CountsReport_WorstOnlyWritesTheWorstColumns()
        {
            var counts = new MaxDiffCounts(8, MaxDiffAnchorMethod.None, MaxDiffIncludedResponses.WorstOnly);
            // Best = -1 stands for no best pick. Item 4 (index 3) is picked worst in its one
            // showing, so its proportion four cells after the label is 1.0.
            counts.AddRespondent(new MaxDiffRespondent { ID = "1", Tasks = new[] { new MaxDiffTask { Items = new[] { 0, 1, 2, 3 }, Best = -1, Worst = 3 } } });
            var grid = new RecordingReportGrid();

            MaxDiffCountsReportGenerator.Generate(grid, counts, Simulation.Labels(8).ToList(), "Exercise", "All", "All", null, false);

            var cells = grid.Cells("Summary").ToList();
            Assert.Contains("Worst Count Proportion", cells);
            Assert.DoesNotContain("Best Count Proportion", cells);
            Assert.Equal(1.0, (double)cells[cells.IndexOf("Item 4") + 4]);
        }
    }
}
