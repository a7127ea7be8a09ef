/*
 * Builds a MaxDiff simulation report by writing tabs, rows and cells into an IReportGrid, between
 * BeginWriting and FinishedWriting. Generate first prepares two shared pieces of state: a map from
 * segment key to a "show this column" flag, and the confidence level. It then picks a segmented or
 * non-segmented layout based on how many entries SharesBySegment has. Each tab is written by a
 * local function that reads the same captured state, and the individual-results tab is always
 * written last. Item rows are matched by position: row i of every table is
 * scenario.IncludedItems[i] and reads Shares[i] and StandardErrors[i].
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BRASATEC.Analysis.Mathematics;
using BRASATEC.Analysis.Mathematics.Statistics;
using BRASATEC.Analysis.Segmentation;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.ReportGrid.Abstractions;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Core.Simulator
{   
    /// <summary>
    /// Stateless entry point; all per-report state lives in locals of Generate that its local
    /// functions capture.
    /// </summary>
    public static class MaxDiffSimulationReportGenerator
    {
        /// <summary>
        /// The caller must pass a SharesBySegment that has a "Total@INTERNAL" entry and an entry
        /// for every segment label. Missing keys throw KeyNotFoundException in the indexers below.
        /// </summary>
        public static void Generate(IReportGrid reportGrid, IMaxDiffSimulationExerciseInfo exerciseInfo, IMaxDiffSimulationScenario scenario, MaxDiffSimulationResult simulationResult)
        {
            // Every tab and cell below is written between this call and FinishedWriting, so
            // nothing may be written after the final call.
            reportGrid.BeginWriting(false);
            // Key is the segment label and value says whether that segment gets a column.
            // ToDictionary throws if SegmentLabels contains the same label twice.
            var segmentLabels = simulationResult.SegmentLabels.ToDictionary(k => k, v => true);
            // An indexer assignment rather than Add, so an existing "Total@INTERNAL" label is kept
            // visible instead of throwing.
            segmentLabels["Total@INTERNAL"] = true;
            // The "Other@INTERNAL" segment is hidden when it has no respondents. It stays in the
            // dictionary, so it is still counted and indexed, but every table skips its column.
            if (segmentLabels.ContainsKey("Other@INTERNAL"))
            {
                if (simulationResult.SharesBySegment["Other@INTERNAL"].Count == 0)
                {
                    segmentLabels["Other@INTERNAL"] = false;
                }
            }

            // Flags in the dictionary's enumeration order. IndividualResults reads
            // SegmentMembership[i] by this same position, so the membership array must use the
            // same segment order as this dictionary.
            var segmentMask = segmentLabels.Values.ToArray();

            // Used unless the exercise settings name another level. If AdditionalSettings is null,
            // the ?. yields null, ?? turns it into false, and 95% is kept.
            var ciPercentage = ConfidenceIntervalPercentage.NinetyFive;
            string ciPercentageLabel = null;
            if (exerciseInfo.AdditionalSettings?.TryGetValue("ConfidenceInterval", out ciPercentageLabel) ?? false)
            {
                // The stored string is parsed into the enum by FromString; the label text must
                // match one of its values.
                ciPercentage = ciPercentageLabel.FromString<ConfidenceIntervalPercentage>();
            }

            // More than one entry means segments besides Total exist, so a cross-segment summary
            // and a per-segment details tab are written. Otherwise only the Total entry is
            // reported.
            if (simulationResult.SharesBySegment.Count > 1)
            {
                ResultsSummary(simulationResult.SharesBySegment);
                DetailsBySegment(simulationResult.SharesBySegment);
            }
            else
            {
                var totalInfo = simulationResult.SharesBySegment["Total@INTERNAL"];
                ResultsSummaryNonSegmented(totalInfo);
            }
            
            // The local functions below capture reportGrid, segmentLabels, segmentMask,
            // ciPercentage, scenario and exerciseInfo. C# lets them be called here, before their
            // declarations.
            IndividualResults();
 
            reportGrid.FinishedWriting();
            
            // Writes one column per visible segment in segmentLabels order and looks each one up
            // in the given dictionary. Every visible label therefore needs an entry there.
            void ResultsSummary(IReadOnlyDictionary<string, MaxDiffSimulationShareInfo> sharesbySegment)
            {
                reportGrid.AddTab("Results Summary");
                
                // Warnings are de-duplicated and shown in dark red, one per row, with a blank row
                // after them.
                if (simulationResult?.Warnings.Count() > 0)
                {
                    foreach (var warning in simulationResult.Warnings.Distinct())
                    {
                        reportGrid.Write(warning, ReportGridContentType.Text, color: Color.DarkRed);
                        reportGrid.LineFeed();
                    }

                    reportGrid.LineFeed();
                }

                reportGrid.Write("MaxDiff Simulation Results", ReportGridContentType.Text, fontStyle: ReportGridFontStyles.Bold, fontSize: 24);
                reportGrid.LineFeed(2);

                reportGrid.Write("Simulation Method");
                reportGrid.Write(scenario.SimulationMethod.ToDescription());
                reportGrid.LineFeed();
                
                reportGrid.Write("Segment Sizes");
                reportGrid.LineFeed();

                // Skips the first column so segment names line up over the numbers in the rows
                // below, whose first cell holds the row label.
                reportGrid.NextColumn();
                foreach (var label in segmentLabels.Keys)
                {
                    if (segmentLabels[label])
                    {
                        // Display text comes from FixSegmentLabel, which receives all keys, hidden
                        // ones included.
                        reportGrid.Write(label.FixSegmentLabel(segmentLabels.Keys));
                    }
                }
                reportGrid.LineFeed();

                reportGrid.Write("Respondent Count");
                foreach (var label in segmentLabels.Keys)
                {
                    if (segmentLabels[label])
                    {
                        reportGrid.Write(sharesbySegment[label].Count);
                    }
                }

                // Whether Total uses respondent weights decides if the weighted rows appear for
                // every segment. No per-segment check is made.
                if (sharesbySegment["Total@INTERNAL"].UsingRespondentWeights)
                {
                    reportGrid.LineFeed();
                    reportGrid.Write("Weighted Respondent Total");
                    foreach (var label in segmentLabels.Keys)
                    {
                        if (segmentLabels[label])
                        {
                            reportGrid.Write(sharesbySegment[label].SumWeights);
                        }
                    }
                    reportGrid.LineFeed();
                    reportGrid.Write("Effective Sample Size");
                    foreach (var label in segmentLabels.Keys)
                    {
                        if (segmentLabels[label])
                        {
                            reportGrid.Write(sharesbySegment[label].EffectiveSampleSize);
                        }
                    }
                }

                reportGrid.LineFeed(2);

                reportGrid.Write("Shares of Preference");
                reportGrid.LineFeed();

                reportGrid.Write("Item", fontStyle: ReportGridFontStyles.Bold);
                foreach (var label in segmentLabels.Keys)
                {
                    if (segmentLabels[label])
                    {
                        reportGrid.Write(label.FixSegmentLabel(segmentLabels.Keys), fontStyle: ReportGridFontStyles.Bold);
                    }
                }
                reportGrid.LineFeed();

                // i indexes the scenario's included items. IncludedItems[i] picks the label from
                // the full item list, while Shares[i] is read by position within the scenario.
                for (var i = 0; i < scenario.IncludedItems.Count; i++)
                {
                    reportGrid.Write(exerciseInfo.ItemLabels[scenario.IncludedItems[i]]);
                    foreach (var label in segmentLabels.Keys)
                    {
                        if (segmentLabels[label])
                        {
                            reportGrid.Write(sharesbySegment[label].Shares[i], ReportGridContentType.Percent);
                        }
                    }
                    reportGrid.LineFeed();
                }
                reportGrid.LineFeed(2);

                reportGrid.Write("Standard Errors");
                reportGrid.LineFeed();

                reportGrid.Write("Item", fontStyle: ReportGridFontStyles.Bold);
                foreach (var label in segmentLabels.Keys)
                {
                    if (segmentLabels[label])
                    {
                        reportGrid.Write(label.FixSegmentLabel(segmentLabels.Keys), fontStyle: ReportGridFontStyles.Bold);
                    }
                }
                reportGrid.LineFeed();

                for (var i = 0; i < scenario.IncludedItems.Count; i++)
                {
                    reportGrid.Write(exerciseInfo.ItemLabels[scenario.IncludedItems[i]]);
                    foreach (var label in segmentLabels.Keys)
                    {
                        if (segmentLabels[label])
                        {
                            // Standard errors use PercentDecimal, unlike the shares above, which
                            // use Percent.
                            reportGrid.Write(sharesbySegment[label].StandardErrors[i], ReportGridContentType.PercentDecimal);
                        }
                    }
                    reportGrid.LineFeed();
                }
                reportGrid.LineFeed(2);
            }

            // Single-segment layout: one respondent block and one table that combines share,
            // standard error and the confidence bounds for each item.
            void ResultsSummaryNonSegmented(MaxDiffSimulationShareInfo simulationShareInfo)
            {
                reportGrid.AddTab("Results Summary");
                
                if (simulationResult?.Warnings.Count() > 0)
                {
                    foreach (var warning in simulationResult.Warnings.Distinct())
                    {
                        reportGrid.Write(warning, ReportGridContentType.Text, color: Color.DarkRed);
                        reportGrid.LineFeed();
                    }

                    reportGrid.LineFeed();
                }

                reportGrid.Write("Simulation Results", ReportGridContentType.Text, fontStyle: ReportGridFontStyles.Bold, fontSize: 24);
                reportGrid.LineFeed(2);

                reportGrid.Write("Simulation Method");
                reportGrid.Write(scenario.SimulationMethod.ToDescription());
                reportGrid.LineFeed();

                reportGrid.Write("Respondent Count");
                // No line feed follows in the unweighted case; the LineFeed(2) after the if block
                // ends this row.
                reportGrid.Write(simulationShareInfo.Count);

                if (simulationShareInfo.UsingRespondentWeights)
                {
                    reportGrid.LineFeed();
                    reportGrid.Write("Weighted Respondent Total");
                    reportGrid.Write(simulationShareInfo.SumWeights);
                    reportGrid.LineFeed();
                    reportGrid.Write("Effective Sample Size");
                    reportGrid.Write(simulationShareInfo.EffectiveSampleSize);
                }

                reportGrid.LineFeed(2);

                reportGrid.Write("Item", fontStyle: ReportGridFontStyles.Bold);
                reportGrid.Write("Share", fontStyle: ReportGridFontStyles.Bold);
                reportGrid.Write("Standard Error", fontStyle: ReportGridFontStyles.Bold);
                // Header text for the bound columns comes from the chosen confidence level.
                reportGrid.Write(ciPercentage.GetLowerCILabel(), fontStyle: ReportGridFontStyles.Bold);
                reportGrid.Write(ciPercentage.GetUpperCILabel(), fontStyle: ReportGridFontStyles.Bold);
                reportGrid.LineFeed();

                for (var i = 0; i < scenario.IncludedItems.Count; i++)
                {
                    // The interval is built from the share, its standard error and the effective
                    // sample size, with bounds of 0 and 100 passed for the share scale. A weighted
                    // run therefore uses its effective size rather than the raw count.
                    var ci = ConfidenceIntervalFunctions.FromStandardError(
                        simulationShareInfo.Shares[i],
                        simulationShareInfo.StandardErrors[i],
                        simulationShareInfo.EffectiveSampleSize,
                        ciPercentage,
                        lowerBound: 0.0,
                        upperBound: 100.0);

                    reportGrid.Write(exerciseInfo.ItemLabels[scenario.IncludedItems[i]]);
                    reportGrid.Write(simulationShareInfo.Shares[i], ReportGridContentType.Percent);
                    reportGrid.Write(simulationShareInfo.StandardErrors[i], ReportGridContentType.PercentDecimal);
                    reportGrid.Write(ci.LowerBound, ReportGridContentType.PercentDecimal);
                    reportGrid.Write(ci.UpperBound, ReportGridContentType.PercentDecimal);
                    reportGrid.LineFeed();
                }
            }
            
            // Writes one block per visible segment, including Total, in the enumeration order of
            // simulationResult.SharesBySegment rather than segmentLabels. Each SharesBySegment key
            // must also exist in segmentLabels.
            void DetailsBySegment(IReadOnlyDictionary<string, MaxDiffSimulationShareInfo> sharesbySegment)
            {
                reportGrid.AddTab("Details by Segment");

                foreach (var kvp in simulationResult.SharesBySegment)
                {
                    // Hidden segments, such as an empty "Other@INTERNAL", get no block.
                    if (segmentLabels[kvp.Key])
                    {
                        var segmentLabel = kvp.Key.FixSegmentLabel(segmentLabels.Keys);

                        reportGrid.Write(segmentLabel, ReportGridContentType.Text, cellStyles: ReportGridCellStyles.NoWrap, fontStyle: ReportGridFontStyles.Bold);
                        reportGrid.LineFeed();

                        reportGrid.Write("Respondent Count", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.NoWrap);
                        // Only the raw count is shown here, even when weights are in use.
                        reportGrid.Write(kvp.Value.Count, alignment: ReportGridAlignment.Right);
                        reportGrid.LineFeed(2);

                        reportGrid.Write("Item", cellStyles: ReportGridCellStyles.NoWrap, fontStyle: ReportGridFontStyles.Bold);
                        reportGrid.Write("Share", cellStyles: ReportGridCellStyles.NoWrap, fontStyle: ReportGridFontStyles.Bold);
                        reportGrid.Write("Standard Error", cellStyles: ReportGridCellStyles.NoWrap, fontStyle: ReportGridFontStyles.Bold);
                        reportGrid.Write(ciPercentage.GetLowerCILabel(), cellStyles: ReportGridCellStyles.NoWrap, fontStyle: ReportGridFontStyles.Bold);
                        reportGrid.Write(ciPercentage.GetUpperCILabel(), cellStyles: ReportGridCellStyles.NoWrap, fontStyle: ReportGridFontStyles.Bold);
                        reportGrid.LineFeed();

                        for (var i = 0; i < scenario.IncludedItems.Count; i++)
                        {
                            // Same interval calculation as the non-segmented table, applied to
                            // this segment's shares and effective sample size.
                            var ci = ConfidenceIntervalFunctions.FromStandardError(
                                kvp.Value.Shares[i],
                                kvp.Value.StandardErrors[i],
                                kvp.Value.EffectiveSampleSize,
                                ciPercentage,
                                lowerBound: 0.0,
                                upperBound: 100.0);

                            reportGrid.Write(exerciseInfo.ItemLabels[scenario.IncludedItems[i]]);
                            reportGrid.Write(kvp.Value.Shares[i], ReportGridContentType.Percent, alignment: ReportGridAlignment.Right);
                            // In this tab the standard error and both bounds are written with the
                            // Percent format.
                            reportGrid.Write(kvp.Value.StandardErrors[i], ReportGridContentType.Percent, alignment: ReportGridAlignment.Right);
                            reportGrid.Write(ci.LowerBound, ReportGridContentType.Percent, alignment: ReportGridAlignment.Right);
                            reportGrid.Write(ci.UpperBound, ReportGridContentType.Percent, alignment: ReportGridAlignment.Right);
                            reportGrid.LineFeed();
                        }

                        reportGrid.LineFeed(2);
                    }
                }
            }

            // Writes one row per respondent: the ID, 0/1 flags for the visible segments, then that
            // respondent's shares.
            void IndividualResults()
            {
                reportGrid.AddTab("Individual Results");

                reportGrid.Write("Individual Results", ReportGridContentType.Text, fontSize: 24, fontStyle: ReportGridFontStyles.Bold);
                reportGrid.LineFeed(2);
                reportGrid.Write("ID", cellStyles: ReportGridCellStyles.NoWrap | ReportGridCellStyles.BottomBorder, fontStyle: ReportGridFontStyles.Bold);
                // Segment columns are added to the header only in the segmented layout.
                if (simulationResult.SharesBySegment.Count> 1)
                {
                    foreach (var kvp in segmentLabels)
                    {
                        if (kvp.Value)
                        {
                            reportGrid.Write(kvp.Key.FixSegmentLabel(segmentLabels.Keys), cellStyles: ReportGridCellStyles.NoWrap | ReportGridCellStyles.BottomBorder, fontStyle: ReportGridFontStyles.Bold);
                        }
                    }
                }

                // Item headers follow IncludedItems order, matching the position of each
                // respondent's share values.
                for (var i = 0; i < scenario.IncludedItems.Count; i++)
                {
                    reportGrid.Write(exerciseInfo.ItemLabels[scenario.IncludedItems[i]], cellStyles: ReportGridCellStyles.NoWrap | ReportGridCellStyles.BottomBorder, fontStyle: ReportGridFontStyles.Bold);
                }
                reportGrid.LineFeed();
                
                foreach (var kvp in simulationResult.IndividualResults)
                {
                    reportGrid.Write(kvp.Key);
                    // segmentLabels always holds Total, so this is true whenever at least one
                    // other segment label exists.
                    if (segmentLabels.Count() > 1)
                    {
                        // Walks the mask by position. For example, with mask [true, false, true],
                        // membership entries 0 and 2 are written and entry 1 is skipped, just as
                        // the header skips hidden segments.
                        for (var i = 0; i < segmentMask.Count(); i++)
                        {
                            if (segmentMask[i])
                            {
                                // Any membership value other than true, including null if the
                                // element type is nullable, is written as 0.
                                reportGrid.Write(kvp.Value.SegmentMembership[i] == true ? 1 : 0, alignment: ReportGridAlignment.Right);
                            }
                        }
                    }

                    // Writes every entry of the respondent's Shares array. Its length is taken
                    // from the array itself, not from IncludedItems.
                    for (var i = 0; i < kvp.Value.Shares.Length; i++)
                    {
                        reportGrid.Write(kvp.Value.Shares[i], ReportGridContentType.Percent, alignment: ReportGridAlignment.Right);
                    }
                    reportGrid.LineFeed();
                }
                
            }
        }
    }
}
