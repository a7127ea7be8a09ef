/*
 * Writes a MaxDiff utility report into a report grid as a series of tabs, one per utility scaling
 * method, plus optional per-respondent tabs. Generate brackets all output between BeginWriting and
 * FinishedWriting, and picks the four anchored scaling methods or the three unanchored ones from
 * ContainsAnchor. Local functions share the captured grid, report info and numeric precision. Each
 * summary tab uses a segmented layout when there is more than one segment label, and a
 * single-total layout otherwise. The grid is cursor-driven: each Write fills the current cell and
 * moves right, and LineFeed starts a new row.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Mathematics;
using BRASATEC.Analysis.Segmentation;
using BRASATEC.Analysis.Utilities.MaxDiff.UtilityConversion;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.ReportGrid.Abstractions;

namespace BRASATEC.Analysis.Utilities.MaxDiff.UtilityReport
{
    public static class MaxDiffUtilityReportGenerator
    {
        /// <summary>
        /// Precondition: the anchored or unanchored summary dictionaries must hold an entry for
        /// every segment label and scaling method written. In the unsegmented case they must hold
        /// the ("Total@INTERNAL", method) key. A missing key makes the dictionary indexer throw
        /// KeyNotFoundException partway through writing.
        /// </summary>
        public static void Generate(IReportGrid reportGrid, MaxDiffUtilityReportInfo utilityReportInfo)
        {
            // One precision is used for every numeric cell, summaries included. With individual
            // utilities a value of 0.123456 prints as 0.12346; without them it prints as 0.12.
            var numericPrecision = utilityReportInfo.IncludeIndividualUtilities ? 5 : 2;

            // Adds the tab, writes the method's description as a bold title, and leaves a blank
            // row before the tables.
            void WriteUnanchoredTab(string tabLabel, MaxDiffUnanchoredUtilityScalingMethod scalingMethod)
            {
                reportGrid.AddTab(tabLabel);
                reportGrid.Write(scalingMethod.ToDescription(), fontStyles: ReportGridFontStyles.Bold);
                reportGrid.LineFeed(2);

                // Summaries are keyed by (SegmentLabel, ScalingMethod). Filtering to one method
                // leaves segment labels unique, so re-keying by label cannot hit a duplicate key
                // in ToDictionary. With zero or one label the single label is ignored and the
                // internal total key is used instead.
                if (utilityReportInfo.SegmentLabels.Count > 1)
                    WriteSegmentedSummaries(utilityReportInfo.UnanchoredSegments.Where(x => x.Key.ScalingMethod == scalingMethod).ToDictionary(kv => kv.Key.SegmentLabel, kv => kv.Value));

                else
                    WriteUnsegmentedSummary(utilityReportInfo.UnanchoredSegments[("Total@INTERNAL", scalingMethod)]);
            }

            // Same flow as WriteUnanchoredTab, but it reads the anchored summaries and takes the
            // anchored method enum.
            void WriteAnchoredTab(string tabLabel, MaxDiffAnchoredUtilityScalingMethod scalingMethod)
            {
                reportGrid.AddTab(tabLabel);
                reportGrid.Write(scalingMethod.ToDescription(), fontStyles: ReportGridFontStyles.Bold);
                reportGrid.LineFeed(2);

                if (utilityReportInfo.SegmentLabels.Count > 1)
                    WriteSegmentedSummaries(utilityReportInfo.AnchoredSegments.Where(x => x.Key.ScalingMethod == scalingMethod).ToDictionary(kv => kv.Key.SegmentLabel, kv => kv.Value));

                else
                    WriteUnsegmentedSummary(utilityReportInfo.AnchoredSegments[("Total@INTERNAL", scalingMethod)]);
            }

            // One bordered row per item with five columns: label, average, standard error, and the
            // lower and upper 95% bounds. Intervals are computed once before the loop. The loop
            // runs to summary.ItemCount, so ItemLabelsIncludingAnchor, Averages, StandardErrors
            // and the interval sequence must each have at least that many entries.
            void WriteUnsegmentedSummary(MaxDiffUtilitySummary summary)
            {
                var ciArray = summary.GetConfidenceIntervals(ConfidenceIntervalPercentage.NinetyFive).ToArray();

                reportGrid.Write("Item", fontStyles: ReportGridFontStyles.Bold);
                reportGrid.Write("Average", fontStyles: ReportGridFontStyles.Bold);
                reportGrid.Write("Standard Error", fontStyles: ReportGridFontStyles.Bold);
                reportGrid.Write(ConfidenceIntervalPercentage.NinetyFive.GetLowerCILabel(), fontStyles: ReportGridFontStyles.Bold);
                reportGrid.Write(ConfidenceIntervalPercentage.NinetyFive.GetUpperCILabel(), fontStyles: ReportGridFontStyles.Bold);
                reportGrid.LineFeed();

                for (var i = 0; i < summary.ItemCount; i++)
                {
                    reportGrid.Write(utilityReportInfo.ItemLabelsIncludingAnchor[i], cellStyles: ReportGridCellStyles.Border);
                    reportGrid.Write(summary.Averages[i], ReportGridContentType.Auto, numericPrecision, ReportGridAlignment.Right, ReportGridCellStyles.Border);
                    reportGrid.Write(summary.StandardErrors[i], ReportGridContentType.Auto, numericPrecision, ReportGridAlignment.Right, ReportGridCellStyles.Border);
                    // A bound that fails IsValid is written as the text "N/A" rather than skipped,
                    // so the upper-bound cell stays in its own column.
                    if (ciArray[i].LowerBound.IsValid())
                        reportGrid.Write(ciArray[i].LowerBound, ReportGridContentType.Auto, numericPrecision, ReportGridAlignment.Right, ReportGridCellStyles.Border);
                    else
                        reportGrid.Write("N/A", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
                    if (ciArray[i].UpperBound.IsValid())
                        reportGrid.Write(ciArray[i].UpperBound, ReportGridContentType.Auto, numericPrecision, ReportGridAlignment.Right, ReportGridCellStyles.Border);
                    else
                        reportGrid.Write("N/A", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
                    reportGrid.LineFeed();
                }
            }

            // Stacks four blocks down one tab: respondent counts, averages, standard errors and
            // confidence intervals. Every block lays out segments as columns in SegmentLabels
            // order, so each label must be a key in summaries.
            void WriteSegmentedSummaries(IDictionary<string, MaxDiffUtilitySummary> summaries)
            {
                reportGrid.Write("Responodent Count (by segment)", fontStyles: ReportGridFontStyles.Bold);
                reportGrid.LineFeed();

                // Skips the first column so the counts sit under the segment columns of the tables
                // below, whose first column holds item labels.
                reportGrid.NextColumn();
                foreach (var segment in utilityReportInfo.SegmentLabels)
                    reportGrid.Write(summaries[segment].RespondentCount, alignment: ReportGridAlignment.Right);
                reportGrid.LineFeed(2);

                #region Averages

                reportGrid.Write("Averages", fontStyles: ReportGridFontStyles.Bold);
                reportGrid.LineFeed();

                reportGrid.Write("Item", fontStyles: ReportGridFontStyles.Bold);
                foreach (var segment in utilityReportInfo.SegmentLabels)
                    reportGrid.Write(segment.FixSegmentLabel(utilityReportInfo.SegmentLabels), fontStyles: ReportGridFontStyles.Bold);
                reportGrid.LineFeed();

                // The bound is utilityReportInfo.ItemCount, not each summary's own count, so every
                // segment's Averages must have at least that many entries.
                for (var i = 0; i < utilityReportInfo.ItemCount; i++)
                {
                    reportGrid.Write(utilityReportInfo.ItemLabelsIncludingAnchor[i]);
                    foreach (var segment in utilityReportInfo.SegmentLabels)
                        reportGrid.Write(summaries[segment].Averages[i], ReportGridContentType.Auto, numericPrecision, ReportGridAlignment.Right);
                    reportGrid.LineFeed();
                }

                #endregion

                reportGrid.LineFeed();

                #region Standard Error

                reportGrid.Write("Standard Errors", fontStyles: ReportGridFontStyles.Bold);
                reportGrid.LineFeed();

                reportGrid.Write("Item", fontStyles: ReportGridFontStyles.Bold);
                foreach (var segment in utilityReportInfo.SegmentLabels)
                    reportGrid.Write(segment.FixSegmentLabel(utilityReportInfo.SegmentLabels), fontStyles: ReportGridFontStyles.Bold);
                reportGrid.LineFeed();

                // Same shape as the averages block, with the same bound, so each segment's
                // StandardErrors needs ItemCount entries too.
                for (var i = 0; i < utilityReportInfo.ItemCount; i++)
                {
                    reportGrid.Write(utilityReportInfo.ItemLabelsIncludingAnchor[i]);
                    foreach (var segment in utilityReportInfo.SegmentLabels)
                        reportGrid.Write(summaries[segment].StandardErrors[i], ReportGridContentType.Auto, numericPrecision, ReportGridAlignment.Right);
                    reportGrid.LineFeed();
                }

                #endregion

                reportGrid.LineFeed();

                #region Confidence Intervals

                reportGrid.Write("Confidence Intervals", fontStyles: ReportGridFontStyles.Bold);
                reportGrid.LineFeed();

                // Builds a two-row header in which each segment name spans the lower and upper
                // bound columns beneath it. The leading NextColumn leaves the item column empty in
                // the top row.
                reportGrid.NextColumn();
                var ciTopRow = reportGrid.Row;
                foreach (var segment in utilityReportInfo.SegmentLabels)
                {
                    // If the cursor is at column c, the label goes in c, NextColumn skips c+1, and
                    // the merge covers row ciTopRow from c across two columns. The next segment
                    // then starts at c+2, matching the lower/upper pairs written in the second
                    // header row.
                    var startingCol = reportGrid.Column;
                    reportGrid.Write(segment.FixSegmentLabel(utilityReportInfo.SegmentLabels), fontStyles: ReportGridFontStyles.Bold);
                    reportGrid.NextColumn();
                    reportGrid.MergeCells(ciTopRow, startingCol, 1, 2);
                }
                reportGrid.LineFeed();

                reportGrid.Write("Item", fontStyles: ReportGridFontStyles.Bold);
                foreach (var segment in utilityReportInfo.SegmentLabels)
                {
                    reportGrid.Write(ConfidenceIntervalPercentage.NinetyFive.GetLowerCILabel(), fontStyles: ReportGridFontStyles.Bold);
                    reportGrid.Write(ConfidenceIntervalPercentage.NinetyFive.GetUpperCILabel(), fontStyles: ReportGridFontStyles.Bold);
                }
                reportGrid.LineFeed();

                // Intervals are computed once per segment, before the item loop, rather than
                // recomputed for every item row.
                var cis = new Dictionary<string, ConfidenceInterval[]>();
                foreach (var segment in utilityReportInfo.SegmentLabels)
                    cis[segment] = summaries[segment].GetConfidenceIntervals(ConfidenceIntervalPercentage.NinetyFive).ToArray();

                for (var i = 0; i < utilityReportInfo.ItemCount; i++)
                {
                    reportGrid.Write(utilityReportInfo.ItemLabelsIncludingAnchor[i]);

                    // For each item the row runs segment by segment, writing a lower then an upper
                    // bound. This fills exactly two columns per segment under the merged header
                    // cells.
                    foreach (var segment in utilityReportInfo.SegmentLabels)
                    {
                        if (cis[segment][i].LowerBound.IsValid())
                            reportGrid.Write(cis[segment][i].LowerBound, ReportGridContentType.Auto, numericPrecision, ReportGridAlignment.Right);
                        else
                            reportGrid.Write("N/A", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);

                        if (cis[segment][i].UpperBound.IsValid())
                            reportGrid.Write(cis[segment][i].UpperBound, ReportGridContentType.Auto, numericPrecision, ReportGridAlignment.Right);
                        else
                            reportGrid.Write("N/A", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
                    }
                    reportGrid.LineFeed();
                }

                #endregion
            }

            // Header is ID, Fit, then every item label; then one row per respondent entry whose
            // key matches the scaling method. Keys are (method, id) tuples and values are (fit,
            // utilities) tuples. Utilities are written in their sequence order, so that order must
            // match the item label order to land under the right headers.
            void WriteUnanchoredIndividualUtilitiesTab(string tabLabel, MaxDiffUnanchoredUtilityScalingMethod scalingMethod)
            {
                reportGrid.AddTab(tabLabel);
                reportGrid.Write("ID", fontStyles: ReportGridFontStyles.Bold);
                reportGrid.Write("Fit", fontStyles: ReportGridFontStyles.Bold);
                for (var i = 0; i < utilityReportInfo.ItemCount; i++)
                    reportGrid.Write(utilityReportInfo.ItemLabelsIncludingAnchor[i], fontStyles: ReportGridFontStyles.Bold);
                reportGrid.LineFeed();

                foreach (var kv in utilityReportInfo.UnanchoredIndividualUtilities)
                {
                    // The whole dictionary is scanned for each tab, keeping only the entries for
                    // this method. Rows come out in the dictionary's enumeration order.
                    if (kv.Key.Item1 == scalingMethod)
                    {
                        var (_, id) = kv.Key;
                        var (fit, utilities) = kv.Value;
                        reportGrid.Write(id);
                        reportGrid.Write(fit, ReportGridContentType.Auto, numericPrecision, ReportGridAlignment.Right);
                        foreach (var u in utilities)
                            reportGrid.Write(u, ReportGridContentType.Auto, numericPrecision, ReportGridAlignment.Right);
                        reportGrid.LineFeed();
                    }
                }
            }

            // Same layout as the unanchored version, but it reads AnchoredIndividualUtilities and
            // filters on the anchored method enum.
            void WriteAnchoredIndividualUtilitiesTab(string tabLabel, MaxDiffAnchoredUtilityScalingMethod scalingMethod)
            {
                reportGrid.AddTab(tabLabel);
                reportGrid.Write("ID", fontStyles: ReportGridFontStyles.Bold);
                reportGrid.Write("Fit", fontStyles: ReportGridFontStyles.Bold);
                for (var i = 0; i < utilityReportInfo.ItemCount; i++)
                    reportGrid.Write(utilityReportInfo.ItemLabelsIncludingAnchor[i], fontStyles: ReportGridFontStyles.Bold);
                reportGrid.LineFeed();

                foreach (var kv in utilityReportInfo.AnchoredIndividualUtilities)
                {
                    if (kv.Key.Item1 == scalingMethod)
                    {
                        var (_, id) = kv.Key;
                        var (fit, utilities) = kv.Value;
                        reportGrid.Write(id);
                        reportGrid.Write(fit, ReportGridContentType.Auto, numericPrecision, ReportGridAlignment.Right);
                        foreach (var u in utilities)
                            reportGrid.Write(u, ReportGridContentType.Auto, numericPrecision, ReportGridAlignment.Right);
                        reportGrid.LineFeed();
                    }
                }
            }

            // Every tab is written between this call and FinishedWriting at the end.
            reportGrid.BeginWriting();

            // Anchored data gets four summary tabs, including probability versus anchor;
            // unanchored data gets three, using zero-centred scaling in place of zero-anchored.
            // Tabs appear in the order of the calls below.
            if (utilityReportInfo.ContainsAnchor)
            {
                WriteAnchoredTab(tabLabel: "Probability", scalingMethod: MaxDiffAnchoredUtilityScalingMethod.ProbabilityScaled);
                WriteAnchoredTab(tabLabel: "Probability vs Anchor", scalingMethod: MaxDiffAnchoredUtilityScalingMethod.ProbabilityOfChoiceVersusAnchor);
                WriteAnchoredTab(tabLabel: "Interval", scalingMethod: MaxDiffAnchoredUtilityScalingMethod.ZeroAnchoredInterval);
                WriteAnchoredTab(tabLabel: "Raw", scalingMethod: MaxDiffAnchoredUtilityScalingMethod.ZeroAnchoredRaw);

                // Individual-utility tabs come after all summary tabs and follow the same method
                // order.
                if (utilityReportInfo.IncludeIndividualUtilities)
                {
                    WriteAnchoredIndividualUtilitiesTab(tabLabel: "Individual Utils (Probability)", scalingMethod: MaxDiffAnchoredUtilityScalingMethod.ProbabilityScaled);
                    WriteAnchoredIndividualUtilitiesTab(tabLabel: "Indiv Utils (Prob vs Anchor)", scalingMethod: MaxDiffAnchoredUtilityScalingMethod.ProbabilityOfChoiceVersusAnchor);
                    WriteAnchoredIndividualUtilitiesTab(tabLabel: "Individual Utils (Interval)", scalingMethod: MaxDiffAnchoredUtilityScalingMethod.ZeroAnchoredInterval);
                    WriteAnchoredIndividualUtilitiesTab(tabLabel: "Individual Utils (Raw)", scalingMethod: MaxDiffAnchoredUtilityScalingMethod.ZeroAnchoredRaw);
                }
            }
            else
            {
                WriteUnanchoredTab(tabLabel: "Probability", scalingMethod: MaxDiffUnanchoredUtilityScalingMethod.ProbabilityScaled);
                WriteUnanchoredTab(tabLabel: "Interval", scalingMethod: MaxDiffUnanchoredUtilityScalingMethod.ZeroCenteredInterval);
                WriteUnanchoredTab(tabLabel: "Raw", scalingMethod: MaxDiffUnanchoredUtilityScalingMethod.ZeroCenteredRaw);

                if (utilityReportInfo.IncludeIndividualUtilities)
                {
                    WriteUnanchoredIndividualUtilitiesTab(tabLabel: "Individual Utils (Probability)", scalingMethod: MaxDiffUnanchoredUtilityScalingMethod.ProbabilityScaled);
                    WriteUnanchoredIndividualUtilitiesTab(tabLabel: "Individual Utils (Interval)", scalingMethod: MaxDiffUnanchoredUtilityScalingMethod.ZeroCenteredInterval);
                    WriteUnanchoredIndividualUtilitiesTab(tabLabel: "Individual Utils (Raw)", scalingMethod: MaxDiffUnanchoredUtilityScalingMethod.ZeroCenteredRaw);
                }
            }

            // Closes the writing session opened by BeginWriting once every tab for either branch
            // has been written.
            reportGrid.FinishedWriting();
        }
    }
}
