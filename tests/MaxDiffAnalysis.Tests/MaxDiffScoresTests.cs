/*
 * Checks how raw MaxDiff utilities are rescaled onto probability, interval and anchored scales,
 * and that the utility report writes them. The first tests use a fixed raw vector and check sums,
 * means, ranges and order. The report test runs a short estimate on simulated answers and reads
 * the cells back from a recording grid.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.MaxDiff.LegacyHb;
using BRASATEC.Analysis.Utilities.MaxDiff.UtilityConversion;
using BRASATEC.Analysis.Utilities.MaxDiff.UtilityReport;
using Xunit;

namespace MaxDiffAnalysis.Tests
{
    public class MaxDiffScoresTests
    {
        /// <summary>
        /// The values are already in falling order, so any order-keeping rescale must rank them 0,
        /// 1, 2, 3.
        /// </summary>
        private static readonly double[] Raw = { 1.0, 0.5, 0.0, -1.5 };

        [Fact]
        public void ProbabilityScaled_SumsToOneHundredInTheSameOrder()
        {
            // Probability scaling must keep the order while making the scores add up to 100.
            var scaled = MaxDiffUnanchoredUtilityRescaleMethods.ToProbabilityScaled(Raw, 4, 3);

            Assert.Equal(100.0, scaled.Sum(), 6);
            Assert.Equal(new[] { 0, 1, 2, 3 }, Simulation.Ranking(scaled));
        }

        [Fact]
        public void ZeroCenteredInterval_HasMeanZeroAndRangeOneHundred()
        {
            var scaled = MaxDiffUnanchoredUtilityRescaleMethods.ToZeroCenteredInterval(Raw, 4);

            Assert.Equal(0.0, scaled.Average(), 9);
            Assert.Equal(100.0, scaled.Max() - scaled.Min(), 9);
            // The raw values, once centred, sum to zero.
            Assert.Equal(0.0, MaxDiffUnanchoredUtilityRescaleMethods.ToZeroCenteredRaw(Raw, 4).Sum(), 9);
        }

        [Fact]
        public void ProbabilityVersusAnchor_PutsTheAnchorAtFifty()
        {
            // The last value is the anchor; a missing trailing value counts as zero.
            var scaled = MaxDiffAnchoredUtilityRescaleMethods.ToProbabilityVersusAnchor(new[] { 1.0, -1.0 }, 3, 3);

            var e = System.Math.E;
            // Against the anchor at 0, utility 1 gives e / (1 + e), -1 gives 1 / (1 + e), and the
            // anchor gives 1/2, each times 100.
            Assert.Equal(new[] { 100 * e / (1 + e), 100 / (1 + e), 50.0 }, scaled.ToArray(), new ToleranceComparer());
        }

        [Fact]
        public async Task UtilityReport_WritesTheHbScoresOnEachScale()
        {
            var provider = await MaxDiffHbTests.CodeAsync(Simulation.Respondents(30, 12, 4, 8), Simulation.Scores.Length);
            var result = await new MaxDiffHb(provider, null, new MaxDiffHbTests.Settings { BurnInIterations = 100, NumDrawsToSave = 30 }).EstimateAsync(null);
            // The report pairs 8 item labels with the utilities from the estimate.
            var info = new MaxDiffUtilityReportInfo(Simulation.Labels(8), 4, result.Utilities);
            info.Generate(true, CancellationToken.None);
            var grid = new RecordingReportGrid();

            MaxDiffUtilityReportGenerator.Generate(grid, info);

            Assert.Equal(new[] { "Probability", "Interval", "Raw", "Individual Utils (Probability)", "Individual Utils (Interval)", "Individual Utils (Raw)" }, grid.Tabs.Keys);
            // From row 3, column 1 holds each item's average probability score, one row per item,
            // with the label in column 0.
            var averages = Enumerable.Range(0, 8).Select(i => (double)grid.Tabs["Probability"][(3 + i, 1)]).ToArray();
            Assert.Equal("Item 1", grid.Tabs["Probability"][(3, 0)]);
            Assert.Equal(100.0, averages.Sum(), 6);
            Assert.Equal(Enumerable.Range(0, 8).ToArray(), Simulation.Ranking(averages));
            // The raw individual tab has one header row plus one row per respondent: 1 + 30 rows.
            Assert.Equal(1 + 30, grid.Tabs["Individual Utils (Raw)"].Keys.Select(k => k.Item1).Distinct().Count());
        }

        private class ToleranceComparer : System.Collections.Generic.IEqualityComparer<double>
        {
            /// <summary>
            /// Values within 1e-9 count as equal. GetHashCode returns 0 for every value, so hashing
            /// cannot separate near-equal values.
            /// </summary>
            public bool Equals(double x, double y) => System.Math.Abs(x - y) < 1e-9;
            public int GetHashCode(double obj) => 0;
        }
    }
}
