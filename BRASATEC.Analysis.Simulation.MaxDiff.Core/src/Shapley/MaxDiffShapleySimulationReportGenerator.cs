/*
 * Writes a MaxDiff Shapley simulation result into a report grid, using one of two layouts chosen
 * by how many segment results it holds. With more than one, a single "Summary" tab puts the
 * segments side by side as columns in each section: sizes, total reach, percent reach and
 * contribution. Otherwise the local WriteShapleyResults writes a "Results Summary" tab from the
 * "Total@INTERNAL" entry, with one row per item. Every write happens between BeginWriting and
 * FinishedWriting. Item rows at position i pair the label of IncludedItems[i] with Reach[i] and
 * Contributions[i].
 */
namespace BRASATEC.Analysis.Simulation.MaxDiff.Core.Shapley
{
    using System.Drawing;
    using System.Linq;
    using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;
    using BRASATEC.Analysis.Segmentation;
    using BRASATEC.Extensions.Core;
    using BRASATEC.Shared.ReportGrid.Abstractions;

    /// <summary>
    /// Provides a report generator for Shapley rule simulations.
    /// </summary>
    public static class MaxDiffShapleySimulationReportGenerator
    {
        /// <summary>
        /// Generates a simulation report for the specified result.
        /// </summary>
        /// <param name="reportGrid">The report grid to write the report to.</param>
        /// <param name="exerciseInfo">Information about the MaxDiff exercise used for this simulation.</param>
        /// <param name="scenario">The scenario for this simulation.</param>
        /// <param name="simulationResult">The simulation result.</param>
        public static void Generate(IReportGrid reportGrid, IMaxDiffSimulationExerciseInfo exerciseInfo, IMaxDiffSimulationScenario scenario, MaxDiffSimulationResult simulationResult)
        {
            reportGrid.BeginWriting(false);
            // Keeps the order of SegmentLabels but drops labels that have no entry in
            // ShapleyResultsBySegment. For example, labels [Total@INTERNAL, A, B] with results
            // only for Total@INTERNAL and A give two columns. Every later segment loop uses this
            // list, so its columns line up with the header rows.
            var segmentLabels = simulationResult.SegmentLabels.Where(x => simulationResult.ShapleyResultsBySegment.ContainsKey(x)).ToList();
            // The test counts dictionary entries, not the filtered labels. Two or more results of
            // any kind select the multi-segment layout; a single result falls through to the
            // one-tab layout.
            if (simulationResult.ShapleyResultsBySegment.Count > 1)
            {
                reportGrid.AddTab("Summary");

                // Write out warnings (if any)
                if (simulationResult?.Warnings.Count() > 0)
                {
                    // Distinct writes a repeated warning only once, at its first position. Each
                    // warning gets its own dark red row, and the LineFeed after the loop leaves a
                    // blank row before the title.
                    foreach (var warning in simulationResult.Warnings.Distinct())
                    {
                        reportGrid.Write(warning, color: Color.DarkRed);
                        reportGrid.LineFeed(1);
                    }
                    reportGrid.LineFeed(1);
                }

                reportGrid.Write("Contribution to Reach (Shapley-Based) by Segment", fontStyles: ReportGridFontStyles.Bold, fontSize: 24);
                reportGrid.LineFeed(2);

                // Write information about reach calculation rule
                reportGrid.Write("Reach Method", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.AutoFit);
                reportGrid.Write(scenario.SimulationMethod.ToDescription(), alignment: ReportGridAlignment.Right);
                reportGrid.LineFeed(2);

                // Write sizes by segment
                reportGrid.Write("Segment Sizes", cellStyles: ReportGridCellStyles.AutoFit, fontStyles: ReportGridFontStyles.Bold);
                reportGrid.LineFeed();
                // The segment header row starts one column over, so each label sits above its
                // count in the rows below, whose first cell holds the row caption.
                reportGrid.NextColumn();
                foreach (var segmentLabel in segmentLabels)
                {
                    // Every segment header in this method passes the full filtered label list to
                    // FixSegmentLabel, so all four sections show the same headers.
                    reportGrid.Write(segmentLabel.FixSegmentLabel(segmentLabels), cellStyles: ReportGridCellStyles.AutoFit | ReportGridCellStyles.Border, alignment: ReportGridAlignment.Left, fontStyles: ReportGridFontStyles.Bold);
                }
                reportGrid.LineFeed();
                reportGrid.Write("Respondent Count", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.AutoFit);
                foreach (var segmentLabel in segmentLabels)
                {
                    if (simulationResult.ShapleyResultsBySegment.TryGetValue(segmentLabel, out var segmentResult))
                    {
                        reportGrid.Write(segmentResult.RespondentCount, alignment: ReportGridAlignment.Right);
                    }
                    else
                    {
                        reportGrid.Write(0, alignment: ReportGridAlignment.Right);
                    }
                }
                // Whether the weighted rows appear depends only on the total's SumWeights. Inside
                // these rows, each listed segment's SumWeights and EffectiveSampleSize are read
                // with .Value, which throws InvalidOperationException if either is null. So this
                // branch requires every segment to be weighted when the total is. The indexer also
                // throws KeyNotFoundException if there is no "Total@INTERNAL" entry.
                if (simulationResult.ShapleyResultsBySegment["Total@INTERNAL"].SumWeights != null)
                {
                    reportGrid.LineFeed();
                    reportGrid.Write("Weighted Respondent Total", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.AutoFit);
                    foreach (var segmentLabel in segmentLabels)
                    {
                        if (simulationResult.ShapleyResultsBySegment.TryGetValue(segmentLabel, out var segmentResult))
                        {
                            reportGrid.Write(segmentResult.SumWeights.Value, alignment: ReportGridAlignment.Right);
                        }
                        else
                        {
                            reportGrid.Write(0d, alignment: ReportGridAlignment.Right);
                        }
                    }
                    reportGrid.LineFeed();
                    reportGrid.Write("Effective Sample Size", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.AutoFit);
                    foreach (var segmentLabel in segmentLabels)
                    {
                        if (simulationResult.ShapleyResultsBySegment.TryGetValue(segmentLabel, out var segmentResult))
                        {
                            reportGrid.Write(segmentResult.EffectiveSampleSize.Value, alignment: ReportGridAlignment.Right);
                        }
                        else
                        {
                            reportGrid.Write(0d, alignment: ReportGridAlignment.Right);
                        }
                    }
                }

                // Write out Total Reach by segment
                reportGrid.LineFeed(2);
                reportGrid.Write("Total Reach", fontStyles: ReportGridFontStyles.Bold, cellStyles: ReportGridCellStyles.AutoFit);
                reportGrid.LineFeed();
                reportGrid.Write("Item", fontStyles: ReportGridFontStyles.Bold, alignment: ReportGridAlignment.Left, cellStyles: ReportGridCellStyles.AutoFit | ReportGridCellStyles.Border);
                foreach (var segmentLabel in segmentLabels)
                {
                    reportGrid.Write(segmentLabel.FixSegmentLabel(segmentLabels), cellStyles: ReportGridCellStyles.AutoFit | ReportGridCellStyles.Border, alignment: ReportGridAlignment.Left, fontStyles: ReportGridFontStyles.Bold);
                }
                reportGrid.LineFeed();
                // IncludedItems maps a row position to an exercise item index, and only the label
                // lookup uses that index. Reach and Contributions are read by position. For
                // example, IncludedItems [4, 7] gives row 0 the label ItemLabels[4] with Reach[0].
                // Each segment's arrays must be at least IncludedItems.Count long.
                for (var i = 0; i < scenario.IncludedItems.Count; i++)
                {
                    reportGrid.Write(exerciseInfo.ItemLabels[scenario.IncludedItems[i]]);
                    foreach (var segmentLabel in segmentLabels)
                    {
                        if (simulationResult.ShapleyResultsBySegment.TryGetValue(segmentLabel, out var segmentResult))
                        {
                            reportGrid.Write(segmentResult.Reach[i], alignment: ReportGridAlignment.Right);
                        }
                        else
                        {
                            reportGrid.Write(0d, alignment: ReportGridAlignment.Right);
                        }
                    }
                    reportGrid.LineFeed();
                }
                reportGrid.LineFeed(2);

                // Write out Percent Reach by segment
                reportGrid.Write("Percent Reach", fontStyles: ReportGridFontStyles.Bold, cellStyles: ReportGridCellStyles.AutoFit);
                reportGrid.LineFeed();
                reportGrid.Write("Item", fontStyles: ReportGridFontStyles.Bold, alignment: ReportGridAlignment.Left, cellStyles: ReportGridCellStyles.AutoFit | ReportGridCellStyles.Border);
                foreach (var segmentLabel in segmentLabels)
                {
                    reportGrid.Write(segmentLabel.FixSegmentLabel(segmentLabels), cellStyles: ReportGridCellStyles.AutoFit | ReportGridCellStyles.Border, alignment: ReportGridAlignment.Left, fontStyles: ReportGridFontStyles.Bold);
                }
                reportGrid.LineFeed();
                for (var i = 0; i < scenario.IncludedItems.Count; i++)
                {
                    reportGrid.Write(exerciseInfo.ItemLabels[scenario.IncludedItems[i]]);
                    foreach (var segmentLabel in segmentLabels)
                    {
                        if (simulationResult.ShapleyResultsBySegment.TryGetValue(segmentLabel, out var segmentResult))
                        {
                            // Weighted results divide by the weight total, unweighted ones by the
                            // head count. For example, reach 30 with no weights and 120
                            // respondents writes 0.25. Reach 20 with SumWeights 80 also writes
                            // 0.25. The grid then formats the value as a percentage.
                            var baseDenominator = segmentResult.SumWeights ?? segmentResult.RespondentCount;
                            reportGrid.Write(segmentResult.Reach[i] / baseDenominator, contentType: ReportGridContentType.Percentage, alignment: ReportGridAlignment.Right);
                        }
                        else
                        {
                            reportGrid.Write(0d, contentType: ReportGridContentType.Percentage, alignment: ReportGridAlignment.Right);
                        }
                    }
                    reportGrid.LineFeed();
                }
                reportGrid.LineFeed(2);

                // Write out Contribution by segment
                reportGrid.Write("Contribution", fontStyles: ReportGridFontStyles.Bold, cellStyles: ReportGridCellStyles.AutoFit);
                reportGrid.LineFeed();
                reportGrid.Write("Item", fontStyles: ReportGridFontStyles.Bold, alignment: ReportGridAlignment.Left, cellStyles: ReportGridCellStyles.AutoFit | ReportGridCellStyles.Border);
                foreach (var segmentLabel in segmentLabels)
                {
                    reportGrid.Write(segmentLabel.FixSegmentLabel(segmentLabels), cellStyles: ReportGridCellStyles.AutoFit | ReportGridCellStyles.Border, alignment: ReportGridAlignment.Left, fontStyles: ReportGridFontStyles.Bold);
                }
                reportGrid.LineFeed();
                for (var i = 0; i < scenario.IncludedItems.Count; i++)
                {
                    reportGrid.Write(exerciseInfo.ItemLabels[scenario.IncludedItems[i]]);
                    foreach (var segmentLabel in segmentLabels)
                    {
                        if (simulationResult.ShapleyResultsBySegment.TryGetValue(segmentLabel, out var segmentResult))
                        {
                            // Contributions are written as stored, with no division, so each value
                            // must already be the fraction that the percentage format shows.
                            reportGrid.Write(segmentResult.Contributions[i], contentType: ReportGridContentType.Percentage, alignment: ReportGridAlignment.Right);
                        }
                        else
                        {
                            reportGrid.Write(0d, contentType: ReportGridContentType.Percentage, alignment: ReportGridAlignment.Right);
                        }
                    }
                    reportGrid.LineFeed();
                }
            }
            else
            {
                // The single-result layout always reads the "Total@INTERNAL" key. A lone entry
                // under any other key makes the indexer throw KeyNotFoundException.
                WriteShapleyResults(simulationResult.ShapleyResultsBySegment["Total@INTERNAL"], "Results Summary");
            }
            // This call comes after both branches, so it closes the grid whichever layout was
            // written. The local function below is only called above; C# lets a local function be
            // used before its declaration.
            reportGrid.FinishedWriting();

            // Local function to write out the Shapley results
            void WriteShapleyResults(MaxDiffShapleyResult shapleyResult, string tabLabel)
            {
                // The denominator is computed once, since every row here comes from the same
                // result. It is SumWeights when weights exist, otherwise RespondentCount, as in
                // the multi-segment percent table.
                var fallbackDenominator = shapleyResult.SumWeights ?? shapleyResult.RespondentCount;
                reportGrid.AddTab(tabLabel);

                // Write out warnings (if any)
                if (simulationResult?.Warnings.Count() > 0)
                {
                    foreach (var warning in simulationResult.Warnings.Distinct())
                    {
                        reportGrid.Write(warning, color: Color.DarkRed);
                        reportGrid.LineFeed(1);
                    }
                    reportGrid.LineFeed(1);
                }

                reportGrid.Write("Contribution to Reach (Shapley-Based)", fontStyles: ReportGridFontStyles.Bold, fontSize: 24);
                reportGrid.LineFeed(2);

                // Write information about reach calculation rule
                reportGrid.Write("Reach Method", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.AutoFit);
                reportGrid.Write(scenario.SimulationMethod.ToDescription(), alignment: ReportGridAlignment.Right);
                reportGrid.LineFeed();

                // Write size
                reportGrid.Write("Respondent Count", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.AutoFit);
                reportGrid.Write(shapleyResult.RespondentCount, alignment: ReportGridAlignment.Right);
                reportGrid.LineFeed();
                // The weighted rows appear only when this result has a weight total.
                // EffectiveSampleSize is then read with .Value, which throws if it is null while
                // SumWeights is set.
                if (shapleyResult.SumWeights != null)
                {
                    reportGrid.Write("Weighted Respondent Total", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.AutoFit);
                    reportGrid.Write(shapleyResult.SumWeights.Value, alignment: ReportGridAlignment.Right);
                    reportGrid.LineFeed();
                    reportGrid.Write("Effective Sample Size", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.AutoFit);
                    reportGrid.Write(shapleyResult.EffectiveSampleSize.Value, alignment: ReportGridAlignment.Right);
                    reportGrid.LineFeed();
                }
                // This extra LineFeed leaves a blank row between the size block and the item
                // table, whether or not the weighted rows were written.
                reportGrid.LineFeed();

                // Write #s by item
                reportGrid.Write("Item", cellStyles: ReportGridCellStyles.AutoFit | ReportGridCellStyles.Border, fontStyles: ReportGridFontStyles.Bold);
                reportGrid.Write("Total Reach", cellStyles: ReportGridCellStyles.AutoFit | ReportGridCellStyles.Border, fontStyles: ReportGridFontStyles.Bold);
                reportGrid.Write("Percent Reach", cellStyles: ReportGridCellStyles.AutoFit | ReportGridCellStyles.Border, fontStyles: ReportGridFontStyles.Bold);
                reportGrid.Write("Contribution", cellStyles: ReportGridCellStyles.AutoFit | ReportGridCellStyles.Border, fontStyles: ReportGridFontStyles.Bold);
                reportGrid.LineFeed();
                for (var i = 0; i < scenario.IncludedItems.Count; i++)
                {
                    reportGrid.Write(exerciseInfo.ItemLabels[scenario.IncludedItems[i]]);
                    reportGrid.Write(shapleyResult.Reach[i], alignment: ReportGridAlignment.Right);
                    // Percent reach is reach over the shared denominator. For example, reach 45
                    // with 150 unweighted respondents gives 0.3, shown as a percentage beside the
                    // raw 45.
                    reportGrid.Write(shapleyResult.Reach[i] / fallbackDenominator, contentType: ReportGridContentType.Percentage, alignment: ReportGridAlignment.Right);
                    reportGrid.Write(shapleyResult.Contributions[i], contentType: ReportGridContentType.Percentage, alignment: ReportGridAlignment.Right);
                    reportGrid.LineFeed();
                }
            }
        }
    }
}
