/*
 * Tests segmentation, weighting and box plot summaries over a small respondent set held in memory.
 * The Demographics class answers lookups from two collections. It throws NotSupportedException for
 * renames and replacements, which these tests do not call. MakeDemographics defines Gender and
 * Region with categories coded 1 and 2, plus two respondents in the South. One is male with weight
 * text "1,5"; the other is female with an empty weight. The providers read the category codes
 * through the variable definitions, and the weighting provider parses the weight text in a given
 * culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BRASATEC.Analysis.BoxPlots;
using BRASATEC.Analysis.Segmentation;
using BRASATEC.Analysis.Weighting;
using BRASATEC.Data.Demographics.Abstractions;
using Xunit;

namespace Mathematics.Tests
{
    public class SegmentationTests
    {
        /// <summary>Respondent data held in memory, as a project's respondent list gives it.</summary>
        private class Demographics : IDemographicProvider
        {
            /// <summary>
            /// Keyed by respondent ID; each value maps a variable label to its raw text value.
            /// </summary>
            private readonly Dictionary<string, Dictionary<string, string>> _respondents = new Dictionary<string, Dictionary<string, string>>();
            private readonly List<DemographicVariable> _variables = new List<DemographicVariable>();

            public IEnumerable<string> RespondentIDs => _respondents.Keys;
            /// <summary>
            /// An unknown ID gives null instead of throwing.
            /// </summary>
            public Dictionary<string, string> GetRespondent(string id) => _respondents.TryGetValue(id, out var r) ? r : null;
            public void SetRespondent(string id, Dictionary<string, string> demographics) => _respondents[id] = demographics;
            public void RenameRespondent(string oldid, string newid) => throw new NotSupportedException();
            public void RemoveRespondent(string id) => _respondents.Remove(id);
            public IEnumerable<DemographicVariable> DemographicVariables { get => _variables; set => throw new NotSupportedException(); }
            /// <summary>
            /// Find returns null when no variable has the label.
            /// </summary>
            public DemographicVariable this[string label] { get => _variables.Find(v => v.Label == label); set => throw new NotSupportedException(); }
            public void RenameVariable(string oldlabel, string newlabel) => throw new NotSupportedException();
            public void AddVariable(DemographicVariable variable) => _variables.Add(variable);
            public void RemoveVariable(string label) => throw new NotSupportedException();
        }

        private static Demographics MakeDemographics()
        {
            var demographics = new Demographics();
            demographics.AddVariable(DemographicVariable.Create(default, "Gender", new[]
            {
                new DemographicVariable.Category { Label = "Male", Value = "1" },
                new DemographicVariable.Category { Label = "Female", Value = "2" }
            }));
            demographics.AddVariable(DemographicVariable.Create(default, "Region", new[]
            {
                new DemographicVariable.Category { Label = "North", Value = "1" },
                new DemographicVariable.Category { Label = "South", Value = "2" }
            }));
            // "1,5" is only a number in a culture whose decimal mark is a comma; the weighting
            // test reads it with de-DE.
            demographics.SetRespondent("1", new Dictionary<string, string> { ["Gender"] = "1", ["Region"] = "2", ["Weight"] = "1,5" });
            // The empty weight lets a test see how a missing value is handled.
            demographics.SetRespondent("2", new Dictionary<string, string> { ["Gender"] = "2", ["Region"] = "2", ["Weight"] = "" });
            return demographics;
        }

        [Fact]
        public void AdditiveSegmentsFlagEachSelectedCategoryThenOtherAndTotal()
        {
            // Additive mode makes one segment per selected category, followed by Other and Total.
            var provider = SegmentationProvider.Create(MakeDemographics(), new Dictionary<string, string[]> { ["Gender"] = new[] { "Male" }, ["Region"] = new[] { "North" } }, CultureInfo.InvariantCulture, SegmentationAnalysisMethod.Additive);

            var labels = provider.GetSegmentLabelsAsync().Result;
            Assert.Equal(new[] { "Gender: Male", "Region: North", "Other@INTERNAL", "Total@INTERNAL" }, labels);
            // Respondent 1 is male in the South, so Gender: Male is set and Region: North is not.
            // Other stays false because a selected segment matched, and Total is set.
            Assert.Equal(new[] { true, false, false, true }, provider.GetRespSegmentsAsync("1").Result);
            // Respondent 2 is female in the South and matches neither selected category, so Other
            // is set.
            Assert.Equal(new[] { false, false, true, true }, provider.GetRespSegmentsAsync("2").Result);
            // FixSegmentLabel turns the internal Total label into its display text.
            Assert.Equal("Total", labels[3].FixSegmentLabel(labels));
        }

        [Fact]
        public void MultiplicativeSegmentsAreCombinationsOfCategories()
        {
            // Multiplicative mode makes one segment per combination of the selected categories,
            // with Gender varying first in the labels.
            var provider = SegmentationProvider.Create(MakeDemographics(), new Dictionary<string, string[]> { ["Gender"] = new[] { "Male", "Female" }, ["Region"] = new[] { "South" } }, CultureInfo.InvariantCulture, SegmentationAnalysisMethod.Multiplicative);

            Assert.Equal(new[] { "Male & South", "Female & South", "Other@INTERNAL", "Total@INTERNAL" }, provider.GetSegmentLabelsAsync().Result);
            // Respondent 2, female in the South, falls only in Female & South, plus Total.
            Assert.Equal(new[] { false, true, false, true }, provider.GetRespSegmentsAsync("2").Result);
        }

        [Fact]
        public void WeightsComeFromTheVariableInTheFileCulture()
        {
            // de-DE reads "1,5" as 1.5.
            var provider = RespondentWeightingProvider.Create(MakeDemographics(), "Weight", new CultureInfo("de-DE"));

            Assert.Equal(1.5, provider.GetWeightAsync("1").Result);
            // Both the empty weight and the unknown respondent 3 give null rather than a default
            // weight.
            Assert.Null(provider.GetWeightAsync("2").Result);
            Assert.Null(provider.GetWeightAsync("3").Result);
        }

        [Fact]
        public void BoxPlotQuartilesInterpolateTheSortedValues()
        {
            // Sorted, the values are 1, 3, 5, 7, 9. The quartiles land exactly on 3 and 7 and the
            // median on 5, and the mean is 25 / 5 = 5.
            var boxPlot = new BoxPlot(new double[] { 7, 1, 3, 5, 9 });

            Assert.Equal(new[] { 1.0, 3.0, 5.0, 7.0, 9.0 }, new[] { boxPlot.Minimum, boxPlot.FirstQuartile, boxPlot.Median, boxPlot.ThirdQuartile, boxPlot.Maximum });
            Assert.Equal(5.0, boxPlot.Mean);
            // With an even count, the median averages the middle pair: (2 + 3) / 2 = 2.5.
            Assert.Equal(2.5, new BoxPlot(new double[] { 1, 2, 3, 4 }).Median);
        }
    }
}
