/*
 * Builds a PowerPoint deck summarising a MaxDiff simulation exercise and saves it as a .pptx file.
 * A single GenerateReport call holds four local functions that all read its parameters and the
 * settings dictionary. They run in a fixed order: an item list, a utility chart by segment, a
 * table per scenario or TURF segment, then a bar chart per scenario or TURF segment. Each slide
 * comes from the one shared presentation and the `_firstSlide` flag, and every slide lays out a
 * title box above a content box, both derived from the cached slide size.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using BRASATEC.Analysis.Segmentation;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;
using BRASATEC.Analysis.Utilities.MaxDiff.UtilityReport;
using BRASATEC.Data.Demographics.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Data.Segmentation;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Serialization.Dictionary;
using BRASATEC.Analysis.Weighting;
using Spire.Presentation;
using Spire.Presentation.Drawing;

namespace BRASATEC.Desktop.Wpf.Simulation.MaxDiff;

/// <summary>
/// Holds one presentation per instance, so each GenerateReport call adds its slides to whatever
/// that instance already holds before saving.
/// </summary>
[ExcludeFromCodeCoverage]
internal class PowerPointReportGenerator
{
    private readonly Spire.Presentation.Presentation _presentation;
    private readonly SizeF _slideSize;
    /// <summary>
    /// Passed by ref to AddNewSlide from every slide-building step, so the helper can read and
    /// update one shared value across all slides of the deck.
    /// </summary>
    private bool _firstSlide = true;

    public PowerPointReportGenerator()
    {
        _presentation = new();
        _presentation.SlideSize.Type = Spire.Presentation.SlideSizeType.Screen16x9;
        // The size is read after the 16:9 type is set, so every layout rectangle below is computed
        // from the widescreen dimensions.
        _slideSize = _presentation.SlideSize.Size;
    }

    /// <summary>
    /// Slides are built by local functions that capture these arguments; each is skipped when its
    /// include setting is false, and the include settings default to true when the key is absent.
    /// </summary>
    public void GenerateReport(string filePath, IMaxDiffSimulationExerciseInfo exercise, IDemographicProvider demographicProvider, IEnumerable<SegmentVariableViewModel> segmentOptions, IEnumerable<CheckBoxOption> weightOptions, string utilityRun, IEnumerable<ScenarioViewModel> scenarioResults, IDictionary<string, string> settings, CultureInfo cultureInfo)
    {
        IList<string> itemLabels = exercise.ItemLabels;
        var utilityProvider = exercise.UtilityManager[utilityRun];
        var utilityType = utilityProvider.UtilityType;
        var containsAnchor = utilityProvider.ContainsAnchor;
        // When the key is absent, each TURF segment shows at most 5 portfolios and values are
        // shown with 1 decimal place.
        var maxTurfPortfolios = settings.GetInt32(nameof(PowerPointReportSettingsWindowViewModel.MaxTurfPortfolios), 5);
        var precision = settings.GetInt32(nameof(PowerPointReportSettingsWindowViewModel.Precision), 1);
        void ItemSummarySlide()
        {
            var includeSlide = settings.GetBoolean(nameof(PowerPointReportSettingsWindowViewModel.IncludeItemSummary), true);
            if (!includeSlide) { return; }
            var slide = _presentation.AddNewSlide(ref _firstSlide);
            slide.AddTextArea("Items", new RectangleF(20f, 20f, _slideSize.Width - 40f, 80f));
            // The list box starts at y=120 and is Height-140 tall, so it ends 20 points above the
            // bottom edge, matching the 20-point side margins.
            slide.AddNumberedList(itemLabels, new RectangleF(20f, 120f, _slideSize.Width - 40f, _slideSize.Height - 80f - 60f));
        }

        void UtilitySummarySlide()
        {
            var includeSlide = settings.GetBoolean(nameof(PowerPointReportSettingsWindowViewModel.IncludeUtilities), true);
            if (!includeSlide) { return; }

            ISegmentationProvider? segmentationProvider = null;

            // Segmentation is built only when at least one variable is checked; each checked
            // variable maps to the names of its checked subcategories, and a repeated variable
            // name would make ToDictionary throw.
            if (segmentOptions.Any() && segmentOptions.Any(v => v.IsChecked.GetValueOrDefault()))
            {
                var segmentVariables = segmentOptions.Where(o => o.IsChecked.GetValueOrDefault()).ToDictionary(k => k.Name, v => v.SubCategories.Where(mx => mx.IsChecked.GetValueOrDefault()).Select(mz => mz.Name).ToArray());
                var segmentationAnalysisMethod = exercise.GetSegmentationAnalysisMethodFromScenarios();
                segmentationProvider = SegmentationProvider.Create(demographicProvider, segmentVariables, cultureInfo, segmentationAnalysisMethod);
            }

            IRespondentWeightingProvider? respondentWeightingProvider = null;
            if (weightOptions != null && weightOptions.Any())
            {
                // Single throws unless exactly one weight option is checked; the option labelled
                // "None" leaves weighting off.
                var selection = weightOptions.Single(v => v.IsChecked);
                if (selection.Label != "None")
                {
                    respondentWeightingProvider = RespondentWeightingProvider.Create(
                        demographicProvider,
                        weightOptions.Single(v => v.IsChecked).Label, cultureInfo);
                }
            }

            var utilityReport = new MaxDiffUtilityReportInfo(exercise.ItemLabels, exercise.ItemsPerTask, utilityProvider, segmentationProvider, respondentWeightingProvider);
            utilityReport.Generate(false, System.Threading.CancellationToken.None);

            var segmentLabels = utilityReport.SegmentLabels.AsArray();
            var populatedSegments = new Dictionary<string, MaxDiffUtilitySummary>();

            // Each segment reads its probability-scaled summary, taken from the anchored or the
            // unanchored table depending on the utility run.
            foreach (var label in segmentLabels)
            {
                var segment = containsAnchor
                    ? utilityReport.AnchoredSegments[(label, Analysis.Utilities.MaxDiff.UtilityConversion.MaxDiffAnchoredUtilityScalingMethod.ProbabilityScaled)]
                    : utilityReport.UnanchoredSegments[(label, Analysis.Utilities.MaxDiff.UtilityConversion.MaxDiffUnanchoredUtilityScalingMethod.ProbabilityScaled)];
                // Segments with no respondents are dropped, so the chart never gets an empty
                // column.
                if (segment.RespondentCount > 0) { populatedSegments[label] = segment; }
            }

            // Rows are items and columns are populated segments, in the order the keys of
            // populatedSegments enumerate, which is also the order of the chart's series labels
            // below.
            var data = new double[exercise.ItemCount, populatedSegments.Count];

            var colNum = 0;
            foreach (var segment in populatedSegments.Keys)
            {
                var summaries = populatedSegments[segment];
                for (var i = 0; i < exercise.ItemCount; i++)
                {
                    // Averages is indexed by item position, so it must have at least ItemCount
                    // entries in the same order as ItemLabels.
                    data[i, colNum] = summaries.Averages[i];
                }
                colNum++;
            }

            var slide = _presentation.AddNewSlide(ref _firstSlide);
            slide.AddTextArea("Utilities", new RectangleF(20f, 20f, _slideSize.Width - 40f, 80f));
            var rect = new RectangleF(20f, 120f, _slideSize.Width - 40f, _slideSize.Height - 80f - 60f);
            slide.AddUtilityChart(
                        populatedSegments.Select(s => SegmentationProviderConstants.FixSegmentLabel(s.Key, segmentLabels)),
                        exercise.ItemLabels,
                        data,
                precision,
                        rect);

        }

        void ScenarioSlides()
        {
            var includeSlides = settings.GetBoolean(nameof(PowerPointReportSettingsWindowViewModel.IncludeScenarioSlides), true);
            if (!includeSlides) { return; }
            foreach (var scenario in scenarioResults)
            {
                var result = scenario.SimulationResult;

                if (scenario.IsTurfMethod)
                {
                    foreach (var scenarioResult in result.TurfResultsBySegment)
                    {
                        if (scenarioResult.Value.RespondentCount > 0)
                        {
                            // Only the leading portfolios are kept; with the default of 5, a
                            // segment with 12 portfolios yields 5 rows.
                            var portfolios = scenarioResult.Value.Portfolios.Take(maxTurfPortfolios).ToList();
                            var rowLabels = portfolios.Select(p => p.ToString()).ToArray();
                            // Three headers but two data columns: the first header names the
                            // column that shows the row labels.
                            var columnLabels = new[] { "Label", "Total Reach", "Pct Reached" };
                            var data = new object[rowLabels.Length, 2];
                            for (var i = 0; i < portfolios.Count; i++)
                            {
                                data[i, 0] = portfolios[i].TotalReach;
                                // Stored as a percentage, so an average of 0.375 becomes 37.5.
                                data[i, 1] = portfolios[i].AveragePercentReached * 100;
                            }
                            var slide = _presentation.AddNewSlide(ref _firstSlide);
                            slide.AddTextArea($"{scenario.Label} ({scenarioResult.Key})", new RectangleF(20f, 20f, _slideSize.Width - 40f, 80f));
                            var rect = new RectangleF(20f, 120f, _slideSize.Width - 40f, _slideSize.Height - 80f - 60f);
                            slide.AddTable(
                        columnLabels.Select(l=>SegmentationProviderConstants.FixSegmentLabel(l, columnLabels)),
                        rowLabels,
                        data,
                        precision,
                        rect);
                        }
                    }
                }
                else
                {

                    var rowLabels = scenario.IncludedItems.Where(x => x.IsChecked).Select(x => x.Label).ToArray();
                    // Segments whose share collection is empty are left out.
                    var columnLabels = result.SharesBySegment.Where(x => x.Value.Count > 0).Select(x => x.Key).ToList();
                    // The total column is moved to the front, so a key order of A, Total, B
                    // becomes Total, A, B.
                    if (columnLabels.Contains("Total@INTERNAL"))
                    {
                        columnLabels.Remove("Total@INTERNAL");
                        columnLabels.Insert(0, "Total@INTERNAL");
                    }
                    var data = new object[rowLabels.Length, columnLabels.Count];
                    for (var i = 0; i < columnLabels.Count; i++)
                    {
                        var key = columnLabels[i];
                        var share = result.SharesBySegment[key].Shares;
                        for (var j = 0; j < rowLabels.Length; j++)
                        {
                            // share[j] is matched to the j-th checked item, so Shares must follow
                            // the order of the checked items and hold at least that many entries.
                            data[j, i] = share[j] * 100;
                        }
                    }
                    var slide = _presentation.AddNewSlide(ref _firstSlide);
                    slide.AddTextArea(scenario.Label, new RectangleF(20f, 20f, _slideSize.Width - 40f, 80f));
                    // Inserted only after the data loop, so column index i in data still matches
                    // columnLabels[i]; the extra leading header then labels the row-label column.
                    columnLabels.Insert(0, "Label");
                    var rect = new RectangleF(20f, 120f, _slideSize.Width - 40f, _slideSize.Height - 80f - 60f);
                    slide.AddTable(
                        columnLabels.Select(l=>SegmentationProviderConstants.FixSegmentLabel(l, columnLabels)),
                        rowLabels,
                        data,
                        precision,
                        rect);
                }
            }
        }

        // Repeats the data gathering of ScenarioSlides but fills double arrays and draws bar
        // charts, with no extra header for a label column.
        void ScenarioGraphs()
        {
            var includeGraphs = settings.GetBoolean(nameof(PowerPointReportSettingsWindowViewModel.IncludeScenarioGraphs), true);
            if (!includeGraphs) { return; }
            foreach (var scenario in scenarioResults)
            {
                var result = scenario.SimulationResult;

                if (scenario.IsTurfMethod)
                {
                    foreach (var scenarioResult in result.TurfResultsBySegment)
                    {
                        if (scenarioResult.Value.RespondentCount > 0)
                        {
                            var portfolios = scenarioResult.Value.Portfolios.Take(maxTurfPortfolios).ToList();
                            var rowLabels = portfolios.Select(p => p.ToString()).ToArray();
                            // A TURF graph plots only percent reached; total reach appears only in
                            // the table slides.
                            var columnLabels = new[] { "Pct Reached" };
                            var data = new double[rowLabels.Length, 1];
                            for (var i = 0; i < portfolios.Count; i++)
                            {
                                data[i, 0] = portfolios[i].AveragePercentReached * 100;
                            }
                            var slide = _presentation.AddNewSlide(ref _firstSlide);
                            slide.AddTextArea($"{scenario.Label} ({scenarioResult.Key})", new RectangleF(20f, 20f, _slideSize.Width - 40f, 80f));
                            var rect = new RectangleF(20f, 120f, _slideSize.Width - 40f, _slideSize.Height - 80f - 60f);
                            slide.AddBarChart(
                        columnLabels.Select(l=>SegmentationProviderConstants.FixSegmentLabel(l, columnLabels)),
                        rowLabels,
                        data,
                        precision,
                        rect);
                        }
                    }
                }
                else
                {

                    var rowLabels = scenario.IncludedItems.Where(x => x.IsChecked).Select(x => x.Label).ToArray();
                    var columnLabels = result.SharesBySegment.Where(x => x.Value.Count > 0).Select(x => x.Key).ToList();
                    if (columnLabels.Contains("Total@INTERNAL"))
                    {
                        columnLabels.Remove("Total@INTERNAL");
                        columnLabels.Insert(0, "Total@INTERNAL");
                    }
                    var data = new double[rowLabels.Length, columnLabels.Count];
                    for (var i = 0; i < columnLabels.Count; i++)
                    {
                        var key = columnLabels[i];
                        var share = result.SharesBySegment[key].Shares;
                        for (var j = 0; j < rowLabels.Length; j++)
                        {
                            data[j, i] = share[j] * 100;
                        }
                    }
                    var slide = _presentation.AddNewSlide(ref _firstSlide);
                    slide.AddTextArea(scenario.Label, new RectangleF(20f, 20f, _slideSize.Width - 40f, 80f));
                    var rect = new RectangleF(20f, 120f, _slideSize.Width - 40f, _slideSize.Height - 80f - 60f);
                    slide.AddBarChart(
                        columnLabels.Select(l=>SegmentationProviderConstants.FixSegmentLabel(l, columnLabels)),
                        rowLabels,
                        data,
                        precision,
                        rect);
                }
            }
        }

        // The call order fixes the slide order in the saved deck, and nothing is written to disk
        // until all four steps finish.
        ItemSummarySlide();
        UtilitySummarySlide();
        ScenarioSlides();
        ScenarioGraphs();
        _presentation.SaveToFile(filePath, Spire.Presentation.FileFormat.Pptx2013);
    }
}
