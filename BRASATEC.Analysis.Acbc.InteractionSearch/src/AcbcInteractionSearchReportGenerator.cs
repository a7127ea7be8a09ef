/*
 * Writes interaction search results to a report grid in a fixed order. A Summary tab comes first,
 * then an optional Charts tab, then each report's own output under its title, in the order of
 * results.Reports. BeginWriting and FinishedWriting are called only when the report stands alone;
 * when it is part of a larger report, the caller must open and close the grid around this call.
 */
using System.Linq;
using BRASATEC.Shared.ReportGrid.Abstractions;

namespace BRASATEC.Analysis.Acbc.InteractionSearch
{
    public static class AcbcInteractionSearchReportGenerator
    {
        public static void GenerateReport(IReportGrid reportGrid,
                                          AcbcInteractionSearchResults results,
                                          double confidence,
                                          bool addChartsTab,
                                          bool isPartOfLargerReport)
        {
            if (!isPartOfLargerReport)
            {
                reportGrid.BeginWriting();
            }

            WriteSummaryTab(reportGrid, results, confidence);

            if (addChartsTab)
            {
                WriteChartsTab(reportGrid, results);
            }

            // Each item writes its own content after the Summary and Charts output.
            foreach (var report in results.Reports)
            {
                report.Report.WriteTo(reportGrid, report.Title);
            }

            if (!isPartOfLargerReport)
            {
                reportGrid.FinishedWriting();
            }
        }

        /// <summary>
        /// The Summary tab has a bold header row of six columns, then one bordered row per report.
        /// </summary>
        private static void WriteSummaryTab(IReportGrid reportGrid, AcbcInteractionSearchResults results, double confidence)
        {
            reportGrid.AddTab("Summary");

            reportGrid.Write("Run", cellStyle: ReportGridCellStyles.Header, fontStyle: ReportGridFontStyles.Bold);
            reportGrid.Write("Parameters in Model", cellStyle: ReportGridCellStyles.Header, fontStyle: ReportGridFontStyles.Bold);
            reportGrid.Write("Log-Likelihood Fit", cellStyle: ReportGridCellStyles.Header, fontStyle: ReportGridFontStyles.Bold);
            reportGrid.Write("Chi Square Value", cellStyle: ReportGridCellStyles.Header, fontStyle: ReportGridFontStyles.Bold);
            reportGrid.Write("2LL P-Value for Interaction Effect", cellStyle: ReportGridCellStyles.Header, fontStyle: ReportGridFontStyles.Bold);
            reportGrid.Write("Gain in Pct. Cert. over Main Effects", cellStyle: ReportGridCellStyles.Header, fontStyle: ReportGridFontStyles.Bold);
            reportGrid.LineFeed();

            foreach (var report in results.Reports)
            {
                reportGrid.Write(report.Title, cellStyle: ReportGridCellStyles.Border);
                reportGrid.Write(report.ParameterCount, alignment: ReportGridAlignment.Right, cellStyle: ReportGridCellStyles.Border);
                reportGrid.Write(report.LogLikelihood, decimalPlaces: 2, alignment: ReportGridAlignment.Right, cellStyle: ReportGridCellStyles.Border);
                // The row titled exactly "Main Effects" stops after three cells, leaving the
                // chi-square, p-value and gain columns blank; any other title fills all six.
                if (report.Title != "Main Effects")
                {
                    reportGrid.Write(report.ChiSquared, decimalPlaces: 5, alignment: ReportGridAlignment.Right, cellStyle: ReportGridCellStyles.Border);
                    var style = ReportGridFontStyles.Normal;
                    // The p-value is bolded only when it is strictly below the threshold. For
                    // example, with confidence 0.05, a p-value of 0.03 is bold and 0.05 is not.
                    if (report.PValue < confidence)
                    {
                        style |= ReportGridFontStyles.Bold;
                    }
                    reportGrid.Write(report.PValue, decimalPlaces: 5, alignment: ReportGridAlignment.Right, cellStyle: ReportGridCellStyles.Border, fontStyle: style);
                    reportGrid.Write(report.PercentCertainty, ReportGridContentType.Percent, decimalPlaces: 2, alignment: ReportGridAlignment.Right, cellStyle: ReportGridCellStyles.Border);
                }

                reportGrid.LineFeed();
            }
        }

        /// <summary>
        /// Each chart becomes a titled table with Levels2 as the columns and Levels1 as the rows;
        /// with no charts, a single message is written instead.
        /// </summary>
        private static void WriteChartsTab(IReportGrid reportGrid, AcbcInteractionSearchResults results)
        {
            reportGrid.AddTab("Charts");

            if (results.Charts.Any())
            {
                foreach (var chart in results.Charts)
                {
                    reportGrid.Write($"{chart.Attribute1} x {chart.Attribute2} (P-Value Interaction = {chart.PValue:F5})");
                    reportGrid.LineFeed();

                    // Skipping the corner cell aligns each Levels2 label above its effects column.
                    reportGrid.NextColumn();
                    foreach (var level2 in chart.Levels2)
                    {
                        reportGrid.Write(level2);
                    }
                    reportGrid.LineFeed();

                    // Effects must span at least Levels1.Length by Levels2.Length, because every
                    // cell [i, j] in that range is read.
                    for (int i = 0; i < chart.Levels1.Length; ++i)
                    {
                        reportGrid.Write(chart.Levels1[i], cellStyle: ReportGridCellStyles.Border);
                        for (int j = 0; j < chart.Levels2.Length; ++j)
                        {
                            reportGrid.Write(chart.Effects[i, j], decimalPlaces: 2, alignment: ReportGridAlignment.Right);
                        }
                        reportGrid.LineFeed();
                    }

                    // Two line feeds leave blank space before the next chart's title.
                    reportGrid.LineFeed(2);
                }
            }
            else
            {
                reportGrid.Write("No charts are available. There may be no significant interactions, or an error may have occurred.");
            }
        }
    }
}
