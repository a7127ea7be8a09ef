/*
 * Runs the MaxDiff share-of-preference, TURF and Shapley simulators over three respondents with
 * hand-written utilities. In-memory fakes stand in for the exercise, the utility provider and the
 * configuration, while the default segment and weighting providers give one unweighted total
 * segment. Each expected number is worked out by hand from the utility table. A further test feeds
 * a simulation result into the report generator and reads the worksheet it writes. The last test
 * expects TURF to refuse aggregate utilities.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Segmentation;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;
using BRASATEC.Analysis.Simulation.MaxDiff.Core.Shapley;
using BRASATEC.Analysis.Simulation.MaxDiff.Core.Simulator;
using BRASATEC.Analysis.Simulation.MaxDiff.Core.Turf;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Analysis.Weighting;
using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.ReportGrid.ClosedXml;
using Xunit;

namespace WpfAnalysis.Tests
{
    public class MaxDiffSimulationTests
    {
        // Three respondents, three items: r1 likes item 0 best, r2 and r3 like item 1 best.
        private static readonly Dictionary<string, double[]> Utilities = new Dictionary<string, double[]>
        {
            ["r1"] = new[] { 1.0, 0.0, -1.0 },
            ["r2"] = new[] { 0.0, 2.0, -2.0 },
            ["r3"] = new[] { -1.0, 1.0, 0.0 },
        };

        /// <summary>
        /// Includes all three items and asks for three single-item TURF portfolios.
        /// </summary>
        private static Scenario NewScenario(MaxDiffSimulationMethod method) => new Scenario
        {
            IncludedItems = new List<int> { 0, 1, 2 },
            SimulationMethod = method,
            TurfSettings = new MaxDiffTurfSettings { PortfolioSize = 1, PortfolioCount = 3 },
            ShapleySettings = new MaxDiffShapleySettings(),
        };

        [Fact]
        public async Task SharesOfPreferenceAreTheMeanOfEachRespondentsLogitShares()
        {
            var result = await new MaxDiffSimulator(new Exercise(), new Utilities3(), new DefaultSegmentProvider(), new DefaultRespondentWeightingProvider(), new Configuration())
                .Simulate(NewScenario(MaxDiffSimulationMethod.ShareOfPreference), null, CancellationToken.None);

            Assert.Equal(OperationResultStatus.Success, result.ResultStatus);
            // The expected shares are computed from the utilities directly. For r1, exp of 1, 0
            // and -1 gives 2.718, 1 and 0.368, which sum to 4.086, so r1's shares are 0.665, 0.245
            // and 0.090. Each respondent's share is divided by 3 before it is added, giving an
            // unweighted mean.
            var expected = new double[3];
            foreach (var u in Utilities.Values)
            {
                var exp = u.Select(Math.Exp).ToArray();
                for (int i = 0; i < 3; i++) expected[i] += exp[i] / exp.Sum() / 3;
            }

            var shares = result.SharesBySegment.Values.Single().Shares;
            // Shares are compared to 10 decimal places, so the simulator's logit shares must match
            // this calculation almost exactly.
            for (int i = 0; i < 3; i++) Assert.Equal(expected[i], shares[i], 10);
        }

        [Fact]
        public async Task TheSimulationReportListsEachIncludedItemWithItsShare()
        {
            var scenario = NewScenario(MaxDiffSimulationMethod.ShareOfPreference);
            var result = await new MaxDiffSimulator(new Exercise(), new Utilities3(), new DefaultSegmentProvider(), new DefaultRespondentWeightingProvider(), new Configuration())
                .Simulate(scenario, null, CancellationToken.None);
            // The report goes to an in-memory ClosedXML workbook that is read back below.
            var grid = new ClosedXmlReportGrid(CultureInfo.InvariantCulture);

            MaxDiffSimulationReportGenerator.Generate(grid, new Exercise(), scenario, result);

            var sheet = grid.Workbook.Worksheet("Results Summary");
            // The header is found by its "Item" text rather than a fixed address. The items are
            // expected in order in the rows just below it, with their shares in the column to its
            // right.
            var header = sheet.CellsUsed().First(c => c.GetString() == "Item");
            Assert.Equal("Share", header.CellRight().GetString());
            var shares = result.SharesBySegment.Values.Single().Shares;
            for (int i = 0; i < 3; i++)
            {
                var row = sheet.Row(header.Address.RowNumber + 1 + i);
                Assert.Equal(new Exercise().ItemLabels[i], row.Cell(1).GetString());
                Assert.Equal(shares[i], row.Cell(2).GetDouble(), 10);
            }
        }

        [Fact]
        public async Task TurfFirstChoiceFindsTheItemThatReachesMostRespondents()
        {
            var result = await new MaxDiffTurfSimulator(new Exercise(), new Utilities3(), new DefaultSegmentProvider(), new DefaultRespondentWeightingProvider(), new Configuration())
                .Simulate(NewScenario(MaxDiffSimulationMethod.TurfFirstChoice), null, CancellationToken.None);

            Assert.True(result.ResultStatus == OperationResultStatus.Success, result.ErrorMessage);
            // First choices are item 0 for r1 and item 1 for r2 and r3. The portfolio {1}
            // therefore reaches two respondents, {0} reaches one and {2} reaches none.
            var best = result.TurfResultsBySegment.Values.Single().Portfolios.OrderByDescending(p => p.TotalReach).First();
            Assert.Equal(new[] { 1 }, best.ToArray());
            Assert.Equal(2.0, best.TotalReach, 10);
        }

        [Fact]
        public async Task ShapleyFirstChoiceGivesEachItemItsShareOfFirstChoices()
        {
            var result = await new MaxDiffShapleySimulator(new Exercise(), new Utilities3(), new DefaultSegmentProvider(), new DefaultRespondentWeightingProvider(), new Configuration())
                .Simulate(NewScenario(MaxDiffSimulationMethod.ShapleyFirstChoice), null, CancellationToken.None);

            Assert.True(result.ResultStatus == OperationResultStatus.Success, result.ErrorMessage);
            var contributions = result.ShapleyResultsBySegment.Values.Single().Contributions;
            // In a Shapley first-choice split each respondent's first choice gets full credit:
            // item 0 gets r1 (1/3), item 1 gets r2 and r3 (2/3), and item 2 is never best, so it
            // gets 0.
            Assert.Equal(1.0 / 3, contributions[0], 10);
            Assert.Equal(2.0 / 3, contributions[1], 10);
            Assert.Equal(0.0, contributions[2], 10);
        }

        [Fact]
        public async Task ShapleyAboveTheFullLimitEstimatesThroughTheOrthogonalArrayDesign()
        {
            var scenario = NewScenario(MaxDiffSimulationMethod.ShapleyFirstChoice);
            // With 3 items above a limit of 2, the test name expects the estimated path. The exact
            // values are still expected, because this data gives it no room for error.
            scenario.ShapleySettings.FullShapleyLimit = 2;
            var result = await new MaxDiffShapleySimulator(new Exercise(), new Utilities3(), new DefaultSegmentProvider(), new DefaultRespondentWeightingProvider(), new Configuration())
                .Simulate(scenario, null, CancellationToken.None);

            Assert.True(result.ResultStatus == OperationResultStatus.Success, result.ErrorMessage);
            var contributions = result.ShapleyResultsBySegment.Values.Single().Contributions;
            Assert.Equal(1.0 / 3, contributions[0], 10);
            Assert.Equal(2.0 / 3, contributions[1], 10);
            Assert.Equal(0.0, contributions[2], 10);
        }

        [Fact]
        public async Task TurfWithAggregateUtilitiesFailsWithAMessage()
        {
            // Aggregate utilities give no per-respondent choices, so the TURF run is expected to
            // fail with a message rather than throw.
            var result = await new MaxDiffTurfSimulator(new Exercise(), new Utilities3(UtilityType.Aggregate), new DefaultSegmentProvider(), new DefaultRespondentWeightingProvider(), new Configuration())
                .Simulate(NewScenario(MaxDiffSimulationMethod.TurfFirstChoice), null, CancellationToken.None);

            Assert.Equal(OperationResultStatus.Failure, result.ResultStatus);
            Assert.Contains("aggregate utilities", result.ErrorMessage);
        }

        /// <summary>
        /// Segmentation and weighting properties stay null; the default providers supply the
        /// segments instead.
        /// </summary>
        private class Scenario : IMaxDiffSimulationScenario
        {
            public string ID { get; set; } = "s1";
            public string Label { get; set; } = "Scenario 1";
            public IList<int> IncludedItems { get; set; }
            public MaxDiffSimulationMethod SimulationMethod { get; set; }
            public SegmentationAnalysisMethod SegmentationAnalysisMethod { get; set; }
            public IDictionary<string, IList<string>> SegmentationVariables { get; set; }
            public string WeightingVariable { get; set; }
            public MaxDiffTurfSettings TurfSettings { get; set; }
            public MaxDiffShapleySettings ShapleySettings { get; set; }
        }

        /// <summary>
        /// UtilityManager is null; the simulators here get their utilities only through Utilities3.
        /// </summary>
        private class Exercise : IMaxDiffSimulationExerciseInfo
        {
            public IList<IMaxDiffSimulationScenario> Scenarios { get; } = new List<IMaxDiffSimulationScenario>();
            public IMaxDiffUtilityRunManager UtilityManager => null;
            public IDictionary<string, string> AdditionalSettings { get; } = new Dictionary<string, string>();
            public IMaxDiffSimulationScenario CreateScenario(string label) => new Scenario { Label = label };
            public string ExerciseLabel => "Exercise";
            public int ItemCount => 3;
            public int ItemsPerTask => 3;
            public IList<string> ItemLabels { get; } = new List<string> { "A", "B", "C" };
            public IList<MaxDiffDesignProhibition> DesignProhibitions { get; } = new List<MaxDiffDesignProhibition>();
        }

        private class Configuration : IMaxDiffSimulatorConfiguration
        {
            public int MaxDegreeOfParallelism => 1;
            public CultureInfo Culture => CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// Serves the static utility table. Utility type defaults to Individual and can be set to
        /// Aggregate for the failure test. GetUtilitiesAsync is valid only for the IDs that
        /// GetRespondentIdsAsync returns.
        /// </summary>
        private class Utilities3 : IMaxDiffUtilityProvider
        {
            public Utilities3(UtilityType type = UtilityType.Individual) => UtilityType = type;
            public UtilityType UtilityType { get; }
            public bool ContainsAnchor => false;
            public int RespondentCount => Utilities.Count;
            public int UtilityCount => 3;
            public Task<IEnumerable<string>> GetRespondentIdsAsync(CancellationToken cancellationToken) => Task.FromResult<IEnumerable<string>>(Utilities.Keys.ToList());
            public Task<UtilityRecord> GetUtilitiesAsync(string id, CancellationToken cancellationToken) =>
                Task.FromResult(new UtilityRecord { ID = id, Utilities = Utilities[id] });
        }
    }
}
