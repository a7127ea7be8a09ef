/*
 * Follows the MaxDiff simulator and utility report windows through the objects behind them. A
 * segment menu is built from an in-memory demographic provider, either from a saved scenario or
 * fresh. Its checked choices are turned into a segmentation provider that is passed to the TURF
 * and Shapley simulators and to the utility report. Simulator results are round-tripped through
 * Serialize and Deserialize before they are checked. Report results are checked through their bar
 * charts and box plots. The three respondents are one male and two females, and their utilities
 * make the expected first choices easy to work out.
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
using BRASATEC.Analysis.Simulation.MaxDiff.Core.Turf;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Analysis.Utilities.MaxDiff.UtilityConversion;
using BRASATEC.Analysis.Utilities.MaxDiff.UtilityReport;
using BRASATEC.Analysis.Weighting;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Demographics.Abstractions;
using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Desktop.Wpf.Data.Segmentation;
using BRASATEC.Desktop.Wpf.Simulation.MaxDiff;
using BRASATEC.Desktop.Wpf.Utilities.MaxDiff;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.OperationResult;
using Xunit;

namespace WpfAnalysis.Tests
{
    /// <summary>
    /// The MaxDiff simulator (151) and utility report (002) windows and their segment menu (114).
    /// The windows' own view models hold WPF commands and do not load under Mono, so these follow
    /// their jobs through the parts that do: the segment menu, the simulators, the saved results
    /// and the report charts.
    /// </summary>
    public class MaxDiffWindowsTests
    {
        // r1 (male) likes item 0 best, r2 and r3 (female) like item 1 best.
        private static readonly Dictionary<string, double[]> Utilities = new Dictionary<string, double[]>
        {
            ["r1"] = new[] { 1.0, 0.0, -1.0 },
            ["r2"] = new[] { 0.0, 2.0, -2.0 },
            ["r3"] = new[] { -1.0, 1.0, 0.0 },
        };

        /// <summary>
        /// One variable of each type lets the menu tests check the filtering. Only categorical
        /// Gender is expected as a segment, numeric Weight as a weight option, and text Comment
        /// nowhere. Gender is stored as codes "1" and "2", but the menu and segments use the labels
        /// Male and Female. Every respondent weighs 1.
        /// </summary>
        private static Demographics MakeDemographics()
        {
            var demographics = new Demographics();
            demographics.AddVariable(DemographicVariable.Create(VariableType.Categorical, "Gender", new[]
            {
                new DemographicVariable.Category { Label = "Male", Value = "1" },
                new DemographicVariable.Category { Label = "Female", Value = "2" },
            }));
            demographics.AddVariable(DemographicVariable.Create(VariableType.Numeric, "Weight"));
            demographics.AddVariable(DemographicVariable.Create(VariableType.Text, "Comment"));
            demographics.SetRespondent("r1", new Dictionary<string, string> { ["Gender"] = "1", ["Weight"] = "1" });
            demographics.SetRespondent("r2", new Dictionary<string, string> { ["Gender"] = "2", ["Weight"] = "1" });
            demographics.SetRespondent("r3", new Dictionary<string, string> { ["Gender"] = "2", ["Weight"] = "1" });
            return demographics;
        }

        /// <summary>As the scenario view model makes its segment menu from a saved scenario.</summary>
        private static SegmentMenuToolViewModel ScenarioMenu(Scenario scenario, IDemographicProvider demographics) =>
            new SegmentMenuToolViewModel(new Dictionary<string, string>(), demographics,
                scenario.SegmentationVariables.Keys.ToArray(), scenario.SegmentationVariables.SelectMany(v => v.Value).ToArray(),
                new[] { scenario.WeightingVariable ?? "None" }, isCategorical: q => q != null && q.VariableType == VariableType.Categorical);

        /// <summary>The segments the windows pass on: checked or partly checked variables with their checked categories.</summary>
        private static ISegmentationProvider Segments(SegmentMenuToolViewModel menu, IDemographicProvider demographics) =>
            SegmentationProvider.Create(demographics,
                menu.SegmentOptions.Where(o => o.IsChecked != false).ToDictionary(k => k.Name, v => v.SubCategories.Where(c => c.IsChecked == true).Select(c => c.Name).ToArray()),
                CultureInfo.InvariantCulture, menu.SegmentAnalysisMethod);

        [Fact]
        public void SegmentMenuOffersCategoricalSegmentsAndNumericWeightsWithTheSavedChoicesChecked()
        {
            var scenario = new Scenario { WeightingVariable = "Weight" };
            // Saving only Female of Gender's two categories is what leaves the Gender option
            // partly checked (null) below.
            scenario.SegmentationVariables["Gender"] = new[] { "Female" };

            var menu = ScenarioMenu(scenario, MakeDemographics());

            var gender = menu.SegmentOptions.Single();
            Assert.Equal("Gender", gender.Name);
            Assert.Null(gender.IsChecked);
            Assert.Equal(new[] { "Male", "Female" }, gender.SubCategories.Select(c => c.Name));
            Assert.Equal(new bool?[] { false, true }, gender.SubCategories.Select(c => c.IsChecked));
            // "None" is always offered first, ahead of the numeric variables.
            Assert.Equal(new[] { "None", "Weight" }, menu.WeightOptions.Select(o => o.Label));
            Assert.Equal("Weight", menu.WeightOptions.Single(o => o.IsChecked).Label);
        }

        [Fact]
        public void SegmentMenuKeepsExactlyOneWeightChecked()
        {
            // This constructor takes no saved choices, so the weight starts on "None".
            var menu = new SegmentMenuToolViewModel(MakeDemographics(), new Dictionary<string, string>(), () => SegmentationAnalysisMethod.Additive);
            Assert.Equal("None", menu.WeightOptions.Single(o => o.IsChecked).Label);

            menu.WeightOptions[1].IsChecked = true;
            Assert.Equal("Weight", menu.WeightOptions.Single(o => o.IsChecked).Label);

            // Unchecking the only checked weight is expected to leave it checked, so exactly one
            // weight stays chosen, as radio buttons do.
            menu.WeightOptions[1].IsChecked = false;
            Assert.Equal("Weight", menu.WeightOptions.Single(o => o.IsChecked).Label);
        }

        [Fact]
        public async Task SimulatorTurfRunBySegmentIsSavedAndLoadedWithTheScenario()
        {
            var demographics = MakeDemographics();
            var scenario = new Scenario { SimulationMethod = MaxDiffSimulationMethod.TurfFirstChoice, SegmentationAnalysisMethod = SegmentationAnalysisMethod.Additive };
            // Both Gender categories are saved, so the provider built from the menu yields a
            // separate Male and Female segment.
            scenario.SegmentationVariables["Gender"] = new[] { "Male", "Female" };
            var menu = ScenarioMenu(scenario, demographics);

            var result = await new MaxDiffTurfSimulator(new Exercise(), new Utilities3(), Segments(menu, demographics), new DefaultRespondentWeightingProvider(), new Configuration())
                .Simulate(scenario, null, CancellationToken.None);
            Assert.True(result.ResultStatus == OperationResultStatus.Success, result.ErrorMessage);

            // Assertions run on the deserialized copy, so they also check that portfolios and
            // reach survive the round trip.
            var loaded = result.Serialize().Deserialize();

            MaxDiffTurfPortfolio Best(string segment) => loaded.TurfResultsBySegment[segment].Portfolios.OrderByDescending(p => p.TotalReach).First();
            // Male holds only r1, whose first choice is item 0. Female holds r2 and r3, who both
            // pick item 1, so its reach is 2.
            Assert.Equal(new[] { 0 }, Best("Male").ToArray());
            Assert.Equal(new[] { 1 }, Best("Female").ToArray());
            Assert.Equal(2.0, Best("Female").TotalReach, 10);
        }

        [Fact]
        public async Task SimulatorShapleyRunIsSavedAndLoadedWithTheScenario()
        {
            var scenario = new Scenario { SimulationMethod = MaxDiffSimulationMethod.ShapleyFirstChoice };
            var result = await new MaxDiffShapleySimulator(new Exercise(), new Utilities3(), new DefaultSegmentProvider(), new DefaultRespondentWeightingProvider(), new Configuration())
                .Simulate(scenario, null, CancellationToken.None);
            Assert.True(result.ResultStatus == OperationResultStatus.Success, result.ErrorMessage);

            // Read after a round trip; the expected values are the same 1/3, 2/3 and 0 worked out
            // from first choices 0, 1 and 1.
            var contributions = result.Serialize().Deserialize().ShapleyResultsBySegment.Values.Single().Contributions;

            Assert.Equal(1.0 / 3, contributions[0], 10);
            Assert.Equal(2.0 / 3, contributions[1], 10);
            Assert.Equal(0.0, contributions[2], 10);
        }

        [Fact]
        public void UtilityReportChartsEachScalingMethodForTotalAndTheMenusSegments()
        {
            var demographics = MakeDemographics();
            var menu = new SegmentMenuToolViewModel(demographics, new Dictionary<string, string>(), () => SegmentationAnalysisMethod.Additive);
            // Segments passes on only categories whose IsChecked is true. The Male and Female
            // charts checked below therefore rely on checking the variable also checking both of
            // its categories.
            menu.SegmentOptions.Single().IsChecked = true;
            var labels = new Exercise().ItemLabels;
            var reportInfo = new MaxDiffUtilityReportInfo(labels, 3, new Utilities3(), Segments(menu, demographics), null);
            reportInfo.Generate(false, CancellationToken.None);

            // Charts are looked up by scaling-method description and segment name.
            var charts = reportInfo.ToBarCharts(labels, 2, CultureInfo.InvariantCulture);

            var method = MaxDiffUnanchoredUtilityScalingMethod.ZeroCenteredRaw;
            var total = charts[method.ToDescription(), "Total"].Source;
            Assert.Equal(labels, total.Select(d => d.Label));
            // The total segment is stored under "Total@INTERNAL" in UnanchoredSegments, while its
            // chart is named "Total".
            Assert.Equal(reportInfo.UnanchoredSegments[("Total@INTERNAL", method)].Averages, total.Select(d => d.Value));
            Assert.Equal(reportInfo.UnanchoredSegments[("Male", method)].Averages, charts[method.ToDescription(), "Male"].Source.Select(d => d.Value));
            var boxPlots = reportInfo.ToBoxPlots(labels, 2, CultureInfo.InvariantCulture);
            // Box plots are keyed by method description, segment and item label, here item B in
            // the Female segment.
            Assert.True(boxPlots.ContainsKey(new[] { method.ToDescription(), "Female", "B" }));
        }

        /// <summary>
        /// In-memory demographics. GetRespondent and the label indexer return null when nothing
        /// matches, while renames and the setters throw NotSupportedException.
        /// </summary>
        private class Demographics : IDemographicProvider
        {
            private readonly Dictionary<string, Dictionary<string, string>> _respondents = new Dictionary<string, Dictionary<string, string>>();
            private readonly List<DemographicVariable> _variables = new List<DemographicVariable>();

            public IEnumerable<string> RespondentIDs => _respondents.Keys;
            public Dictionary<string, string> GetRespondent(string id) => _respondents.TryGetValue(id, out var r) ? r : null;
            public void SetRespondent(string id, Dictionary<string, string> demographics) => _respondents[id] = demographics;
            public void RenameRespondent(string oldid, string newid) => throw new NotSupportedException();
            public void RemoveRespondent(string id) => _respondents.Remove(id);
            public IEnumerable<DemographicVariable> DemographicVariables { get => _variables; set => throw new NotSupportedException(); }
            public DemographicVariable this[string label] { get => _variables.Find(v => v.Label == label); set => throw new NotSupportedException(); }
            public void RenameVariable(string oldlabel, string newlabel) => throw new NotSupportedException();
            public void AddVariable(DemographicVariable variable) => _variables.Add(variable);
            public void RemoveVariable(string label) => throw new NotSupportedException();
        }

        private class Scenario : IMaxDiffSimulationScenario
        {
            public string ID { get; set; } = "s1";
            public string Label { get; set; } = "Scenario 1";
            public IList<int> IncludedItems { get; set; } = new List<int> { 0, 1, 2 };
            public MaxDiffSimulationMethod SimulationMethod { get; set; }
            public SegmentationAnalysisMethod SegmentationAnalysisMethod { get; set; }
            /// <summary>
            /// Starts as an empty dictionary rather than null, because ScenarioMenu reads its keys
            /// and values even when nothing is saved.
            /// </summary>
            public IDictionary<string, IList<string>> SegmentationVariables { get; set; } = new Dictionary<string, IList<string>>();
            public string WeightingVariable { get; set; }
            /// <summary>
            /// Three single-item portfolios, so each item's reach can be checked alone.
            /// </summary>
            public MaxDiffTurfSettings TurfSettings { get; set; } = new MaxDiffTurfSettings { PortfolioSize = 1, PortfolioCount = 3 };
            public MaxDiffShapleySettings ShapleySettings { get; set; } = new MaxDiffShapleySettings();
        }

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
        /// Always reports individual utilities, as the segment-by-segment TURF run needs.
        /// </summary>
        private class Utilities3 : IMaxDiffUtilityProvider
        {
            public UtilityType UtilityType => UtilityType.Individual;
            public bool ContainsAnchor => false;
            public int RespondentCount => Utilities.Count;
            public int UtilityCount => 3;
            public Task<IEnumerable<string>> GetRespondentIdsAsync(CancellationToken cancellationToken) => Task.FromResult<IEnumerable<string>>(Utilities.Keys.ToList());
            public Task<UtilityRecord> GetUtilitiesAsync(string id, CancellationToken cancellationToken) =>
                Task.FromResult(new UtilityRecord { ID = id, Utilities = Utilities[id] });
        }
    }
}
