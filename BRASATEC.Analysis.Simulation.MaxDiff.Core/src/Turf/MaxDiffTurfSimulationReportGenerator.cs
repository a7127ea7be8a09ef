/*
 * Renders one MaxDiff TURF simulation result into a report grid, with a summary tab for each
 * included segment and, where respondent data exists, a second tab of individual results. Generate
 * wraps all output between BeginWriting and FinishedWriting and decides which segment results get
 * tabs. For each one it calls WriteTurfRunResultToReportGrid, which writes warnings, header facts,
 * the portfolio table and the stepwise search log. While doing so it gathers each respondent's
 * reach and frequency per portfolio. IntegerListComapre makes portfolios, as integer sequences,
 * usable as dictionary keys by content.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BRASATEC.Analysis.Segmentation;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.ReportGrid.Abstractions;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Core.Turf
{
    /// <summary>
    /// Stateless helper; everything it needs arrives through parameters, so calls on different
    /// grids do not share data.
    /// </summary>
    public static class MaxDiffTurfSimulationReportGenerator
    {
        /// <summary>
        /// Writes every tab for one simulation result; BeginWriting must precede the first tab and
        /// FinishedWriting must follow the last one.
        /// </summary>
        public static void Generate(IReportGrid reportGrid, IMaxDiffExerciseInfo exerciseInfo, IMaxDiffSimulationScenario scenario,
            MaxDiffSimulationResult simulationResult)
        {
            reportGrid.BeginWriting();

            // Maps each segment label to an include flag, where true means its tab is written;
            // ToDictionary throws if SegmentLabels holds the same label twice.
            var segmentLabelDict = simulationResult.SegmentLabels.ToDictionary(k => k, v=> true);
            // Always include a "Total" tab.
            segmentLabelDict["Total@INTERNAL"] = true;
            // Don't include "Other" tab if it was empty.
            if (segmentLabelDict.ContainsKey("Other@INTERNAL") && 
                simulationResult.TurfResultsBySegment.TryGetValue("Other@INTERNAL", out var turfResult) && 
                turfResult.RespondentCount == 0)
            {
                // The empty "Other" entry is flagged false rather than removed, so its key is
                // still among the keys passed to FixSegmentLabel below.
                segmentLabelDict["Other@INTERNAL"] = false;
            }

            // With exactly one segment result, the flags are ignored and that result is written
            // whatever its key, using plain tab titles and a null segment label, so no Segment row
            // appears.
            if (simulationResult.TurfResultsBySegment.Count == 1)
            {
                var singleResult = simulationResult.TurfResultsBySegment.Single();
                WriteTurfRunResultToReportGrid(singleResult.Value, null, "Summary", "Individual Results", 
                    reportGrid, simulationResult, scenario, exerciseInfo);
            }
            else
            {
                // A label is written only if its flag is true and TurfResultsBySegment has a
                // result for it; labels without a result are skipped silently.
                foreach (var oneSegmentLabelPair in segmentLabelDict)
                {
                    if (oneSegmentLabelPair.Value &&
                        simulationResult.TurfResultsBySegment.TryGetValue(oneSegmentLabelPair.Key, out var oneRunResult))
                    {
                        // The display label comes from FixSegmentLabel, given all dictionary keys,
                        // and is used both in the Segment row and in both tab titles.
                        var segmentFixedLabel = SegmentationProviderConstants.FixSegmentLabel(oneSegmentLabelPair.Key, segmentLabelDict.Keys);
                        WriteTurfRunResultToReportGrid(oneRunResult, segmentFixedLabel, $"Summary ({segmentFixedLabel})",
                            $"Individual Results ({segmentFixedLabel})", reportGrid, simulationResult, scenario, exerciseInfo);
                    }
                }
            }

            reportGrid.FinishedWriting();
        }

        /// <summary>
        /// Writes the summary tab for one run result, and an individual results tab if any
        /// portfolio carried per-respondent data. runResult, scenario and exerciseInfo must be
        /// non-null, while a null simulationResult only suppresses the warnings block.
        /// </summary>
        private static void WriteTurfRunResultToReportGrid(IMaxDiffTurfRunResult runResult, string segmentLabel,
            string summaryTabTitle, string individualResultsTabTitle,
            IReportGrid reportGrid, MaxDiffSimulationResult simulationResult, 
            IMaxDiffSimulationScenario scenario, IMaxDiffExerciseInfo exerciseInfo)
        {
            reportGrid.AddTab(summaryTabTitle);

            // Write the any warnings.
            if (simulationResult?.Warnings.Count() > 0)
            {
                // Warnings are repeated on every summary tab, with duplicates removed. Each is
                // written in dark red on its own row, and a blank row follows the block.
                foreach (var warning in simulationResult.Warnings.Distinct())
                {
                    reportGrid.Write(warning, foregroundColor: Color.DarkRed);
                    reportGrid.LineFeed();
                }
                reportGrid.LineFeed();
            }



            // Title
            reportGrid.Write("TURF Simulation Results", fontStyle: ReportGridFontStyles.Bold, fontSize: 24);
            reportGrid.LineFeed(2);

            // Reach method
            reportGrid.Write("Reach Method", alignment: ReportGridAlignment.Left, 
                cellStyle: ReportGridCellStyles.Underline);
            // The method's description text, not its enum name, is shown as the reach method.
            reportGrid.Write(scenario.SimulationMethod.ToDescription(), alignment: ReportGridAlignment.Left);
            reportGrid.LineFeed();

            // Segment (if available)
            if (!string.IsNullOrEmpty(segmentLabel))
            {
                reportGrid.Write("Segment");
                reportGrid.Write(segmentLabel);
                reportGrid.LineFeed();
            }

            // Respondent count
            reportGrid.Write("Respondent Count", alignment: ReportGridAlignment.Left,
                cellStyle: ReportGridCellStyles.Underline);
            // The count is written with the same underline style as its label so the two cells
            // match.
            reportGrid.Write(runResult.RespondentCount, alignment: ReportGridAlignment.Left,
                cellStyle: ReportGridCellStyles.Underline);
            reportGrid.LineFeed();

            // Sum of weights and effective sample size (if different from respondent count)
            if (runResult.RespondentCount != runResult.SumWeights)
            {
                // The weighted rows appear only when the sum of weights differs from the raw
                // count. For example, 200 respondents each weighted 1 give a sum of 200 and the
                // rows are omitted, while weights summing to 187.5 add both rows.
                reportGrid.Write("Sum of respondent weights", alignment: ReportGridAlignment.Left,
                    cellStyle: ReportGridCellStyles.Underline);
                reportGrid.Write(runResult.SumWeights, alignment: ReportGridAlignment.Left,
                    cellStyle: ReportGridCellStyles.Underline);
                reportGrid.LineFeed();

                reportGrid.Write("Effective Sample Size", alignment: ReportGridAlignment.Left,
                    cellStyle: ReportGridCellStyles.Underline);
                reportGrid.Write(runResult.EffectiveSampleSize, alignment: ReportGridAlignment.Left,
                    cellStyle: ReportGridCellStyles.Underline);
                reportGrid.LineFeed();
            }

            // Collected individual results from each portfolio so that they can be put on a separate tab if requested.
            var oneSegmentIndividualResults = new Dictionary
                <string, Dictionary<IEnumerable<int>, (float reach, float? frequency)>>();

            // Headers for the summary results section.
            if (runResult.Portfolios?.Count > 0)
            {
                reportGrid.LineFeed();
                reportGrid.Write("Portfolio", cellStyle: ReportGridCellStyles.Underline | ReportGridCellStyles.Border,
                    fontStyle: ReportGridFontStyles.Bold);
                reportGrid.Write("Portfolio (Labels)", cellStyle: ReportGridCellStyles.Border, fontStyle: ReportGridFontStyles.Bold);

                reportGrid.Write("Total Reach", cellStyle: ReportGridCellStyles.Underline | ReportGridCellStyles.Border,
                    fontStyle: ReportGridFontStyles.Bold);
                reportGrid.Write("Average Percent Reached", cellStyle: ReportGridCellStyles.Underline | ReportGridCellStyles.Border,
                    fontStyle: ReportGridFontStyles.Bold);
                // Frequency headers are added only for methods that support frequency; the
                // identical check inside the row loop keeps row cells aligned with these headers.
                if (scenario.SimulationMethod.SupportsFrequency())
                { 
                    reportGrid.Write("Total Frequency", cellStyle: ReportGridCellStyles.Underline | ReportGridCellStyles.Border,
                        fontStyle: ReportGridFontStyles.Bold);
                    reportGrid.Write("Average Frequency", cellStyle: ReportGridCellStyles.Underline | ReportGridCellStyles.Border,
                        fontStyle: ReportGridFontStyles.Bold);
                }
                reportGrid.LineFeed();

                // Primary portfolio/segment summary section.
                foreach (var portfolio in runResult.Portfolios)
                {
                    reportGrid.Write(portfolio.ToString(), cellStyle: ReportGridCellStyles.Underline);
                    // The item labels of the portfolio are joined with ", " to give a readable
                    // form next to the raw portfolio text.
                    reportGrid.Write(portfolio.GetPortfolioLabel(exerciseInfo.ItemLabels, false, ", "),
                        cellStyle: ReportGridCellStyles.Underline);
                    reportGrid.Write(portfolio.TotalReach, decimalPlaces: 1, alignment: ReportGridAlignment.Left,
                        cellStyle: ReportGridCellStyles.Underline);
                    // Average percent reached is formatted as a percentage with one decimal place,
                    // unlike the plain totals beside it.
                    reportGrid.Write(portfolio.AveragePercentReached, contentType: ReportGridContentType.Percentage,
                        decimalPlaces: 1, alignment: ReportGridAlignment.Left, cellStyle: ReportGridCellStyles.Underline);
                    if (scenario.SimulationMethod.SupportsFrequency())
                    {
                        reportGrid.Write(portfolio.TotalFrequency, decimalPlaces: 1, alignment: ReportGridAlignment.Left,
                            cellStyle: ReportGridCellStyles.Underline);
                        reportGrid.Write(portfolio.AverageFrequency, decimalPlaces: 1, alignment: ReportGridAlignment.Left,
                            cellStyle: ReportGridCellStyles.Underline);
                    }
                    reportGrid.LineFeed();

                    // Collect individual results from each portfolio so that they can be put on a separate tab if requested.
                    if (portfolio.IndividualResults != null)
                    {
                        foreach (var oneRespondent in portfolio.IndividualResults)
                        {
                            // The structure maps a respondent key to a map from portfolio to that
                            // respondent's reach and frequency. Each inner map is created on the
                            // respondent's first appearance and uses IntegerListComapre, so later
                            // lookups by portfolio match on the item sequence rather than on the
                            // object reference.
                            if (!oneSegmentIndividualResults.ContainsKey(oneRespondent.Key))
                            {
                                oneSegmentIndividualResults[oneRespondent.Key] = 
                                    new Dictionary<IEnumerable<int>, (float reach, float? frequency)>
                                    (new IntegerListComapre());
                            }
                            // If two portfolios have equal item sequences, the later one
                            // overwrites the earlier entry for that respondent.
                            oneSegmentIndividualResults[oneRespondent.Key][portfolio] = oneRespondent.Value;
                        }
                    }
                }
            }

            // Stepwise report
            if (runResult.StepwiseReport?.Count > 0)
            {
                // The stepwise log goes on the same summary tab below the portfolio table and is
                // written only when it has at least one step.
                reportGrid.LineFeed();
                reportGrid.Write("Description", cellStyle: ReportGridCellStyles.Underline | ReportGridCellStyles.Border,
                    fontStyle: ReportGridFontStyles.Bold);
                reportGrid.Write("Number Portfolios Searched", cellStyle: ReportGridCellStyles.Underline | ReportGridCellStyles.Border,
                    fontStyle: ReportGridFontStyles.Bold);
                reportGrid.LineFeed();

                foreach (var oneStep in runResult.StepwiseReport)
                {
                    reportGrid.Write(oneStep.Description);
                    reportGrid.Write(oneStep.NumPortfoliosSearched, alignment: ReportGridAlignment.Left,
                        cellStyle: ReportGridCellStyles.Underline);
                    reportGrid.LineFeed();
                }
            }

            // Individual results
            if (oneSegmentIndividualResults?.Count > 0)
            {
                // The individual tab is added only when at least one respondent entry was
                // collected; it is written after the summary so it follows that tab.
                reportGrid.AddTab(individualResultsTabTitle);
                reportGrid.Write("Individual Results", fontStyle: ReportGridFontStyles.Bold, fontSize: 24);
                reportGrid.LineFeed(2);

                // First choice gives one reach column per portfolio. Every other method gives a
                // Reach and Frequency column pair per portfolio, in the same portfolio order as
                // the summary table.
                if (scenario.SimulationMethod == MaxDiffSimulationMethod.TurfFirstChoice)
                {
                    reportGrid.Write("Respondent", cellStyle: ReportGridCellStyles.Underline | ReportGridCellStyles.Border,
                        fontStyle: ReportGridFontStyles.Bold);
                    foreach (var oneRun in runResult.Portfolios)
                    {
                        reportGrid.Write(oneRun.ToString(), cellStyle: ReportGridCellStyles.Underline | ReportGridCellStyles.Border,
                            fontStyle: ReportGridFontStyles.Bold);
                    }
                    reportGrid.LineFeed();

                    foreach (var oneRespondentResult in oneSegmentIndividualResults)
                    {
                        reportGrid.Write(oneRespondentResult.Key);
                        foreach (var oneRun in runResult.Portfolios)
                        {
                            // The indexer requires every collected respondent to have an entry for
                            // every portfolio; a missing pair throws KeyNotFoundException.
                            reportGrid.Write(oneRespondentResult.Value[oneRun].reach, alignment: ReportGridAlignment.Left,
                                cellStyle: ReportGridCellStyles.Underline);
                        }
                        reportGrid.LineFeed();
                    }
                }
                else
                {
                    reportGrid.Write("Respondent", cellStyle: ReportGridCellStyles.Underline | ReportGridCellStyles.Border,
                        fontStyle: ReportGridFontStyles.Bold);
                    foreach (var oneRun in runResult.Portfolios)
                    {
                        reportGrid.Write($"{oneRun} Reach", cellStyle: ReportGridCellStyles.Underline | ReportGridCellStyles.Border,
                            fontStyle: ReportGridFontStyles.Bold);
                        reportGrid.Write($"{oneRun} Frequency", cellStyle: ReportGridCellStyles.Underline | ReportGridCellStyles.Border,
                            fontStyle: ReportGridFontStyles.Bold);
                    }
                    reportGrid.LineFeed();

                    foreach (var oneRespondentResult in oneSegmentIndividualResults)
                    {
                        reportGrid.Write(oneRespondentResult.Key);
                        foreach (var oneRun in runResult.Portfolios)
                        {
                            reportGrid.Write(oneRespondentResult.Value[oneRun].reach, alignment: ReportGridAlignment.Left,
                                cellStyle: ReportGridCellStyles.Underline);
                            // frequency.Value throws InvalidOperationException when the frequency
                            // is null, so non-first-choice methods must supply a frequency for
                            // every respondent and portfolio.
                            reportGrid.Write(oneRespondentResult.Value[oneRun].frequency.Value, alignment: ReportGridAlignment.Left,
                                cellStyle: ReportGridCellStyles.Underline);
                        }
                        reportGrid.LineFeed();
                    }
                }
            }
        }

        /// <summary>
        /// Implements a simple IEqualityComparer to compare the values from two integer sequences turning one from a
        /// portfolio into a dictionary key.
        /// </summary>
        private class IntegerListComapre : IEqualityComparer<IEnumerable<int>>
        {
            /// <summary>
            /// Compares element by element in order, so {1,3} and {3,1} are different keys; a null
            /// x makes SequenceEqual throw ArgumentNullException.
            /// </summary>
            public bool Equals(IEnumerable<int> x, IEnumerable<int> y)
            {
                return x.SequenceEqual(y);
            }

            public int GetHashCode(IEnumerable<int> items)
            {
                // The hash folds items in order, which agrees with the order-sensitive Equals. For
                // {2,5}: 47*37+2 = 1741, then 1741*37+5 = 64422.
                int hashCode = 47;
                // unchecked lets the running product wrap on overflow for long sequences or large
                // items instead of throwing in a checked build.
                unchecked
                {
                    foreach (var oneItem in items)
                    {
                        hashCode = hashCode * 37 + oneItem;
                    }
                }
                return hashCode;
            }
        }
    }
}
