/*
 * Writes interaction search results to a report grid. GenerateReport opens writing only when it is
 * standalone. It then writes a Summary tab with one row per report and, if asked, a Charts tab
 * with one effects table per chart. Last come each report's own output under its title, after
 * which writing is closed again only when standalone. The two private tab writers expect writing
 * to be open already, whether opened here or by an enclosing report.
 */
using BRASATEC.Shared.ReportGrid.Abstractions;
using DNA = System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace BRASATEC.Analysis.Cbc.InteractionSearch
{
    public static class CbcInteractionSearchReportGenerator
    {
        public static void GenerateReport
        (
            IReportGrid reportGrid,
            CbcInteractionSearchResults results,
            double confidence,
            bool addChartsTab,
            bool isPartOfLargerReport
        )
        {
            // When embedded in a larger report, the caller owns the BeginWriting/FinishedWriting
            // pair, so both calls are skipped here; the two conditions must stay matched.
            if (!isPartOfLargerReport)
            {
                reportGrid.BeginWriting(false, "");
            }

            WriteSummaryTab(reportGrid, results, confidence);

            if (addChartsTab)
            {
                WriteChartsTab(reportGrid, results);
            }

            // Detailed reports follow the summary and charts, in the same order as the summary
            // rows.
            foreach (var i in results.Reports)
            {
                i.Report.WriteTo(reportGrid, i.Title);
            }

            if (!isPartOfLargerReport)
            {
                reportGrid.FinishedWriting();
            }
        }

        /// <summary>
        /// Summary tab: a bold, double-underlined header row of six column titles, then one row per
        /// report in Reports order.
        /// </summary>
        private static void WriteSummaryTab
        (
            IReportGrid reportGrid,
            CbcInteractionSearchResults results,
            double confidence
        )
        {
            const ReportGridFontStyles FontBold = ReportGridFontStyles.Bold;
            const ReportGridFontStyles FontPlain = ReportGridFontStyles.Regular;

            const int DecimalPlaces_2 = 2;
            const int DecimalPlaces_5 = 5;

            // SUMMARY
            reportGrid.AddTab("Summary");
            reportGrid.Write("Run", ReportGridContentType.Text, null, ReportGridAlignment.DefaultAlignment, ReportGridCellStyles.DblUnderline, null, FontBold, null, null);
            reportGrid.Write("Parameters in Model", ReportGridContentType.Text, null, ReportGridAlignment.DefaultAlignment, ReportGridCellStyles.DblUnderline, null, FontBold, null, null);
            reportGrid.Write("Log-Likelihood Fit", ReportGridContentType.Text, null, ReportGridAlignment.DefaultAlignment, ReportGridCellStyles.DblUnderline, null, FontBold, null, null);
            reportGrid.Write("Chi Square Value", ReportGridContentType.Text, null, ReportGridAlignment.DefaultAlignment, ReportGridCellStyles.DblUnderline, null, FontBold, null, null);
            reportGrid.Write("2LL P-Value for Interaction Effect", ReportGridContentType.Text, null, ReportGridAlignment.DefaultAlignment, ReportGridCellStyles.DblUnderline, null, FontBold, null, null);
            reportGrid.Write("Gain in Pct. Cert. over Main Effects", ReportGridContentType.Text, null, ReportGridAlignment.DefaultAlignment, ReportGridCellStyles.DblUnderline, null, FontBold, null, null);
            reportGrid.LineFeed();
            foreach (var i in results.Reports)
            {
                reportGrid.Write(i.Title, ReportGridContentType.Text, null, ReportGridAlignment.DefaultAlignment, ReportGridCellStyles.Underline, null, FontPlain);
                reportGrid.Write(i.ParameterCount, ReportGridContentType.Text, null, ReportGridAlignment.Right, ReportGridCellStyles.Underline, null, FontPlain);
                reportGrid.Write(i.LogLikelihood, ReportGridContentType.Text, DecimalPlaces_2, ReportGridAlignment.Right, ReportGridCellStyles.Underline, null, FontPlain);
                // Only a row titled exactly "Main Effects" (case-sensitive) is cut short to title,
                // parameter count and log-likelihood; its last three cells stay empty.
                if (i.Title != "Main Effects")
                {
                    reportGrid.Write(i.ChiSquared, ReportGridContentType.Text, DecimalPlaces_5, ReportGridAlignment.Right, ReportGridCellStyles.Underline, null, FontPlain);
                    var style = FontPlain;
                    // The confidence argument acts as the significance cutoff: with confidence
                    // 0.05, a p-value of 0.012 is bold, while 0.05 itself stays plain because the
                    // test is strict.
                    if (i.PValue < confidence)
                    {
                        style = FontBold;
                    }
                    reportGrid.Write(i.PValue, ReportGridContentType.Text, DecimalPlaces_5, ReportGridAlignment.Right, ReportGridCellStyles.Underline, null, style);
                    // PercentCertainty uses the Percentage content type, unlike the other numeric
                    // cells, which are written as Text.
                    reportGrid.Write(i.PercentCertainty, ReportGridContentType.Percentage, DecimalPlaces_2, ReportGridAlignment.Right, ReportGridCellStyles.Underline, null, FontPlain);
                }
                reportGrid.LineFeed();
            }
        }

        /// <summary>
        /// Charts tab: for each chart a title line, then a table with Levels2 across the top and
        /// Levels1 down the side.
        /// </summary>
        private static void WriteChartsTab
        (
            IReportGrid reportGrid,
            CbcInteractionSearchResults results
        )
        {
            const ReportGridFontStyles FontPlain = ReportGridFontStyles.Regular;

            const int DecimalPlaces_2 = 2;

            reportGrid.AddTab("Charts");
            if (results.Charts.Any())
            {
                foreach (var i in results.Charts)
                {
                    // The p-value is formatted F5, so 0.0123456 shows as 0.01235.
                    reportGrid.Write($"{i.Attribute1} x {i.Attribute2} (P-Value Interaction = {i.PValue:F5})", ReportGridContentType.Text, null, ReportGridAlignment.DefaultAlignment, ReportGridCellStyles.Default, null, FontPlain);

                    reportGrid.LineFeed();
                    // Skips the corner cell so the Levels2 headers line up above the effect
                    // columns.
                    reportGrid.NextColumn();
                    foreach (var j in i.Levels2)
                    {
                        reportGrid.Write(j, ReportGridContentType.Text, null, ReportGridAlignment.DefaultAlignment, ReportGridCellStyles.Default, null, FontPlain);
                    }

                    reportGrid.LineFeed();
                    for (var j = 0; j < i.Levels1.Length; j++)
                    {
                        reportGrid.Write(i.Levels1[j], ReportGridContentType.Text, null, ReportGridAlignment.DefaultAlignment, ReportGridCellStyles.Underline, null, FontPlain);
                        // Effects is read as [Levels1 index, Levels2 index], so it needs at least
                        // Levels1.Length rows and Levels2.Length columns, or the indexing throws.
                        for (var k = 0; k < i.Levels2.Length; k++)
                        {
                            reportGrid.Write(i.Effects[j, k], ReportGridContentType.Text, DecimalPlaces_2, ReportGridAlignment.Right, ReportGridCellStyles.Default, null, FontPlain);
                        }

                        reportGrid.LineFeed();
                    }
                    // Two line feeds leave a blank row between consecutive charts.
                    reportGrid.LineFeed(2);
                }
            }
            else
            {
                // An empty Charts array still gets a Charts tab, holding only this message line.
                reportGrid.Write($"No charts are available. There may be no significant interactions, or an error may have occurred.", ReportGridContentType.Text, null, ReportGridAlignment.DefaultAlignment, ReportGridCellStyles.Default, null, FontPlain);
            }
        }
    }
}
