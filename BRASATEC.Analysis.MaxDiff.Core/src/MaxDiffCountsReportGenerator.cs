/*
 * Writes a counts summary onto a report grid tab named Summary. It writes a title, labelled rows
 * for the exercise, sets and respondents, the respondent, weighted respondent and set totals, then
 * a header row and one row per item. Header cells and data cells are written in the same order
 * under the same includeBest and includeWorst flags, so each value lands under its heading. Each
 * row ends with LineFeed, and a double line feed sets off the title and the header block.
 */
using BRASATEC.Shared.ReportGrid.Abstractions;
using System.Collections.Generic;

namespace BRASATEC.Analysis.MaxDiff.Core
{
    public static class MaxDiffCountsReportGenerator
    {
        public static void Generate(IReportGrid reportGrid,
                                    MaxDiffCounts counts,
                                    IReadOnlyList<string> itemLabels,
                                    string exerciseName,
                                    string setsIncluded,
                                    string respondentsIncluded,
                                    IReadOnlyList<string> excludedRespondentIds,
                                    bool hasRespondentWeighting)
        {
            // Best columns appear unless the run is Worst-only, and worst columns unless it is
            // Best-only.
            var includeBest = (counts.Responses != Data.MaxDiff.Abstractions.MaxDiffIncludedResponses.WorstOnly);
            var includeWorst = (counts.Responses != Data.MaxDiff.Abstractions.MaxDiffIncludedResponses.BestOnly);

            reportGrid.AddTab("Summary");

            reportGrid.Write("MaxDiff Counts Analysis",
                            style: ReportGridCellStyles.ThickTop,
                            fontStyle: ReportGridFontStyles.Bold);
            reportGrid.LineFeed(2);

            WriteLabelledRow(reportGrid, "MaxDiff Exercise", exerciseName);
            WriteLabelledRow(reportGrid, "Sets Included", setsIncluded);
            WriteLabelledRow(reportGrid, "Respondents Included", respondentsIncluded);

            reportGrid.Write("Total Number of Respondents", style: ReportGridCellStyles.Shaded);
            reportGrid.Write(counts.TotalRespondents);
            reportGrid.LineFeed(1);

            // The excluded row appears only for a non-null, non-empty list, with the ids joined by
            // a comma and space, as in A, B, C.
            if (excludedRespondentIds != null && excludedRespondentIds.Count > 0)
            {
                WriteLabelledRow(reportGrid, "Respondent IDs Excluded -- No Included Tasks", string.Join(", ", excludedRespondentIds));
            }

            // The weighted total is shown only when the caller says weighting applies; the
            // unweighted respondent count above is always written.
            if (hasRespondentWeighting)
            {
                reportGrid.Write("Total Number of Weighted Respondents", style: ReportGridCellStyles.Shaded);
                reportGrid.Write(counts.RespondentWeightSum, ReportGridContentType.Default, 1);
                reportGrid.LineFeed(1);
            }

            reportGrid.Write("Total Number of Sets", style: ReportGridCellStyles.Shaded);
            reportGrid.Write(counts.TotalSets);
            reportGrid.LineFeed(2);

            // Headers are written even when the per-item rows are then skipped for missing labels.
            WriteColumnHeaders(reportGrid, includeBest, includeWorst);

            // Leave the totals grid empty when no labels are given.
            if (itemLabels == null)
            {
                return;
            }

            // Each proportion property builds a new array on every read, so the arrays are fetched
            // once here rather than once per item. The best arrays are read regardless of
            // includeBest, while the worst ones are read only when needed and otherwise stay null,
            // which is safe only because they are used solely inside the matching includeWorst
            // check.
            var bestShownCounts = counts.BestShownCounts;
            var bestSelectedCounts = counts.BestSelectedCounts;
            var bestProportions = counts.BestProportions;
            double[] worstShownCounts = null;
            double[] worstSelectedCounts = null;
            double[] worstProportions = null;
            if (includeWorst)
            {
                worstShownCounts = counts.WorstShownCounts;
                worstSelectedCounts = counts.WorstSelectedCounts;
                worstProportions = counts.WorstProportions;
            }

            for (var itemIndex = 0; itemIndex < counts.ItemCount; itemIndex++)
            {
                // A label list shorter than ItemCount gives empty label cells for the remaining
                // items, and extra labels are ignored.
                reportGrid.Write(itemIndex < itemLabels.Count ? itemLabels[itemIndex] : string.Empty, style: ReportGridCellStyles.Shaded);
                // Item numbers are shown one-based, so index 0 appears as 1.
                reportGrid.Write(itemIndex + 1, alignment: ReportGridAlignment.Center);

                if (includeBest)
                {
                    reportGrid.Write(bestShownCounts[itemIndex], ReportGridContentType.Default, 1, alignment: ReportGridAlignment.Center);
                    reportGrid.Write(bestSelectedCounts[itemIndex], ReportGridContentType.Default, 1, alignment: ReportGridAlignment.Center);
                    WriteProportion(reportGrid, bestProportions[itemIndex]);
                }

                if (includeWorst)
                {
                    reportGrid.Write(worstShownCounts[itemIndex], ReportGridContentType.Default, 1, alignment: ReportGridAlignment.Center);
                    reportGrid.Write(worstSelectedCounts[itemIndex], ReportGridContentType.Default, 1, alignment: ReportGridAlignment.Center);
                    WriteProportion(reportGrid, worstProportions[itemIndex]);
                }

                reportGrid.LineFeed(1);
            }
        }

        /// <summary>
        /// Writes the Label and Item Number headings followed by three headings per included side,
        /// in the same order the item rows write their values.
        /// </summary>
        private static void WriteColumnHeaders(IReportGrid reportGrid, bool includeBest, bool includeWorst)
        {
            reportGrid.Write("Label",
                            style: ReportGridCellStyles.ThickTop | ReportGridCellStyles.Shaded,
                            fontStyle: ReportGridFontStyles.Bold);
            WriteHeaderCell(reportGrid, "Item Number");
            if (includeBest)
            {
                WriteHeaderCell(reportGrid, "Times Shown - Best");
                WriteHeaderCell(reportGrid, "Times Selected Best");
                WriteHeaderCell(reportGrid, "Best Count Proportion");
            }

            if (includeWorst)
            {
                WriteHeaderCell(reportGrid, "Times Shown - Worst");
                WriteHeaderCell(reportGrid, "Times Selected Worst");
                WriteHeaderCell(reportGrid, "Worst Count Proportion");
            }

            reportGrid.LineFeed(1);
        }

        /// <summary>
        /// Writes a shaded label cell and its value, then ends the row; a null value is written as
        /// an empty string.
        /// </summary>
        private static void WriteLabelledRow(IReportGrid reportGrid, string label, string value)
        {
            reportGrid.Write(label, style: ReportGridCellStyles.Shaded);
            reportGrid.Write(value ?? string.Empty);
            reportGrid.LineFeed(1);
        }

        private static void WriteHeaderCell(IReportGrid reportGrid, string text)
        {
            reportGrid.Write(text,
                            style: ReportGridCellStyles.ThickTop | ReportGridCellStyles.Shaded,
                            fontStyle: ReportGridFontStyles.Bold,
                            alignment: ReportGridAlignment.Center);
        }

        // the -1 sentinel means shown counts were zero and no proportion can be computed.
        private static void WriteProportion(IReportGrid reportGrid, double proportion)
        {
            // The exact comparison works because MaxDiffCounts leaves its ArithmeticErrorValue of
            // -1 in such slots; if that constant changes, this test must change with it.
            if (proportion == -1)
            {
                reportGrid.Write("*", alignment: ReportGridAlignment.Center);
                return;
            }

            reportGrid.Write(proportion, ReportGridContentType.Default, 3, alignment: ReportGridAlignment.Center);
        }
    }
}
