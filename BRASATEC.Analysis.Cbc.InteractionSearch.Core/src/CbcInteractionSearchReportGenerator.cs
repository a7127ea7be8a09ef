/*
 * Lays out interaction-search results on a report grid. GenerateReport writes a Summary tab, then
 * an optional Charts tab, then lets each result write its own details under its title. The steps
 * share only the grid's writing position, so their call order fixes the tab order. When the output
 * is part of a larger report, the caller owns BeginWriting and FinishedWriting.
 */
using BRASATEC.Analysis.Cbc.InteractionSearch.Abstractions;
using BRASATEC.Shared.ReportGrid.Abstractions;
using System.Linq;

namespace BRASATEC.Analysis.Cbc.InteractionSearch.Core
{
    public static class CbcInteractionSearchReportGenerator
    {
        /// <summary>
        /// confidence is a p-value cutoff used only to bold summary cells; at 0.05, a p-value of
        /// 0.012 prints bold and 0.08 does not.
        /// </summary>
        public static void GenerateReport(IReportGrid reportGrid, CbcInteractionSearchResults results,
            double confidence, bool addChartsTab, bool isPartOfLargerReport)
        {
            // optionally start a new tab for this as the first tab in the output
            if (!isPartOfLargerReport)
            {
                reportGrid.BeginWriting();
            }

            // write summary table
            WriteSummaryTab(reportGrid, results, confidence);

            // write charts
            if (addChartsTab)
            {
                WriteChartsTab(reportGrid, results);
            }

            // write details for each output
            foreach (var report in results.Reports)
            {
                report.Report.WriteTo(reportGrid, report.Title);
            }

            // Closes the session only when this method opened it, keeping the two calls paired.
            if (!isPartOfLargerReport)
            {
                reportGrid.FinishedWriting();
            }
        }


        private static void WriteSummaryTab(IReportGrid reportGrid, CbcInteractionSearchResults results,
            double confidence)
        {
            // There are six header cells, and each data row writes its cells left to right in the
            // same order, so headers and Write calls must stay aligned.
            reportGrid.AddTab("Summary");
            reportGrid.Write("Run", style: ReportGridCellStyles.Italic, font: ReportGridFontStyles.Bold);
            reportGrid.Write("Parameters in Model", style: ReportGridCellStyles.Italic, font: ReportGridFontStyles.Bold);
            reportGrid.Write("Log-Likelihood Fit", style: ReportGridCellStyles.Italic, font: ReportGridFontStyles.Bold);
            reportGrid.Write("Chi Square Value", style: ReportGridCellStyles.Italic, font: ReportGridFontStyles.Bold);
            reportGrid.Write("2LL P-Value for Interaction Effect", style: ReportGridCellStyles.Italic, font: ReportGridFontStyles.Bold);
            reportGrid.Write("Gain in Pct. Cert. over Main Effects", style: ReportGridCellStyles.Italic, font: ReportGridFontStyles.Bold);
            reportGrid.LineFeed();
            foreach (var item in results.Reports)
            {
                reportGrid.Write(item.Title, style: ReportGridCellStyles.Border);
                reportGrid.Write(item.ParameterCount, alignment: ReportGridAlignment.Right,
                    style: ReportGridCellStyles.Border);
                reportGrid.Write(item.LogLikelihood, decimals: 2, alignment: ReportGridAlignment.Right,
                    style: ReportGridCellStyles.Border);
                // The main-effects run is the baseline the other runs are measured against, so its
                // row stops after three cells. The test is an exact match on the title string.
                if (item.Title != "Main Effects")
                {
                    reportGrid.Write(item.ChiSquared, decimals: 5, alignment: ReportGridAlignment.Right,
                        style: ReportGridCellStyles.Border);
                    var bold = ReportGridFontStyles.Regular;
                    // The comparison is strict, so a p-value equal to confidence stays regular.
                    if (item.PValue < confidence)
                    {
                        bold = ReportGridFontStyles.Bold;
                    }

                    reportGrid.Write(item.PValue, decimals: 5, alignment: ReportGridAlignment.Right,
                        style: ReportGridCellStyles.Border, font: bold);
                    reportGrid.Write(item.PercentCertainty, ReportGridContentType.Percentage, decimals: 2,
                        alignment: ReportGridAlignment.Right, style: ReportGridCellStyles.Border);
                }

                reportGrid.LineFeed();
            }
        }

        private static void WriteChartsTab(IReportGrid reportGrid, CbcInteractionSearchResults results)
        {
            reportGrid.AddTab("Charts");
            // Each chart becomes a table: a caption line, a header row of Levels2 labels, then one
            // row of effects for each Levels1 level.
            if (results.Charts.Any())
            {
                foreach (var item in results.Charts)
                {
                    reportGrid.Write(
                        $"{item.Attribute1} x {item.Attribute2} (P-Value Interaction = {item.PValue:F5})");
                    reportGrid.LineFeed();

                    // Leaves the top-left cell empty so the Levels2 labels sit above the effect
                    // columns.
                    reportGrid.NextColumn();
                    foreach (var level2 in item.Levels2)
                    {
                        reportGrid.Write(level2);
                    }

                    reportGrid.LineFeed();

                    // Effects is indexed [Levels1, Levels2], so it must be at least Levels1.Length
                    // by Levels2.Length. For example, 3 and 4 levels give a 3 by 4 block under
                    // four labels.
                    for (var i = 0; i < item.Levels1.Length; i++)
                    {
                        reportGrid.Write(item.Levels1[i], style: ReportGridCellStyles.Border);
                        for (var j = 0; j < item.Levels2.Length; j++)
                        {
                            reportGrid.Write(item.Effects[i, j], decimals: 2, alignment: ReportGridAlignment.Right);
                        }

                        reportGrid.LineFeed();
                    }

                    // The extra line feed leaves a blank line between charts.
                    reportGrid.LineFeed(2);
                }
            }
            else
            {
                reportGrid.Write(
                    "No charts are available. There may be no significant interactions, or an error may have occurred.");
            }
        }
    }
}
