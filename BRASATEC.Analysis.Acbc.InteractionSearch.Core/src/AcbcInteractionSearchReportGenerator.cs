/*
 * Writes interaction-search results into a report grid: a Summary tab, an optional Charts tab and
 * then one tab per run report. The Summary tab has a header row and one row per run. The Charts
 * tab shows each chart as a table of effects, with the first attribute's levels as rows and the
 * second attribute's levels as columns. When the report stands alone, the method brackets
 * everything with BeginWriting and FinishedWriting. When it is part of a larger report, the caller
 * must open and close the grid itself.
 */
using System.Linq;
using BRASATEC.Analysis.Acbc.InteractionSearch.Abstractions;
using BRASATEC.Shared.ReportGrid.Abstractions;

namespace BRASATEC.Analysis.Acbc.InteractionSearch.Core
{
  public static class AcbcInteractionSearchReportGenerator
  {
    /// <summary>
    /// Run p-values are compared against confidence to choose bold text. The order of the calls
    /// below sets the tab order: Summary, then Charts, then one tab per run.
    /// </summary>
    public static void GenerateReport(IReportGrid reportGrid,
      AcbcInteractionSearchResults results, double confidence,
      bool addChartsTab, bool isPartOfLargerReport)
    {
      if (!isPartOfLargerReport)
      {
        reportGrid.BeginWriting(false, "");
      }

      WriteSummaryTab(reportGrid, results, confidence);

      if (addChartsTab)
      {
        WriteChartsTab(reportGrid, results);
      }

      // Each run's report writes its own tab, named by the run's title, after the summary and
      // chart tabs.
      foreach (var interactionReportItem in results.Reports)
      {
        // add a tab for the report
        interactionReportItem.Report.WriteTo(reportGrid, interactionReportItem.Title);
      }

      if (!isPartOfLargerReport)
      {
        reportGrid.FinishedWriting();
      }
    }

    private static void WriteSummaryTab(IReportGrid reportGrid, AcbcInteractionSearchResults results, double confidence)
    {
      reportGrid.AddTab("Summary");

      // These six bold, top-bordered headers form one row, ended by the LineFeed below. The
      // per-run rows fill the same six columns in this order.
      reportGrid.Write("Run",
        contentType: ReportGridContentType.Text,
        alignment: ReportGridAlignment.Default,
        cellStyles: ReportGridCellStyles.DrawTopBorder,
        fontStyles: ReportGridFontStyles.Bold);
      reportGrid.Write("Parameters in Model",
        contentType: ReportGridContentType.Text,
        alignment: ReportGridAlignment.Default,
        cellStyles: ReportGridCellStyles.DrawTopBorder,
        fontStyles: ReportGridFontStyles.Bold);
      reportGrid.Write("Log-Likelihood Fit",
        contentType: ReportGridContentType.Text,
        alignment: ReportGridAlignment.Default,
        cellStyles: ReportGridCellStyles.DrawTopBorder,
        fontStyles: ReportGridFontStyles.Bold);
      reportGrid.Write("Chi Square Value",
        contentType: ReportGridContentType.Text,
        alignment: ReportGridAlignment.Default,
        cellStyles: ReportGridCellStyles.DrawTopBorder,
        fontStyles: ReportGridFontStyles.Bold);
      reportGrid.Write("2LL P-Value for Interaction Effect",
        contentType: ReportGridContentType.Text,
        alignment: ReportGridAlignment.Default,
        cellStyles: ReportGridCellStyles.DrawTopBorder,
        fontStyles: ReportGridFontStyles.Bold);
      reportGrid.Write("Gain in Pct. Cert. over Main Effects",
        contentType: ReportGridContentType.Text,
        alignment: ReportGridAlignment.Default,
        cellStyles: ReportGridCellStyles.DrawTopBorder,
        fontStyles: ReportGridFontStyles.Bold);

      reportGrid.LineFeed(1);

      foreach (var run in results.Reports)
      {
        reportGrid.Write(run.Title,
          contentType: ReportGridContentType.Text,
          alignment: ReportGridAlignment.Default,
          cellStyles: ReportGridCellStyles.DrawLeftBorder);
        // The parameter count is written as right-aligned text.
        reportGrid.Write(run.ParameterCount,
          contentType: ReportGridContentType.Text,
          alignment: ReportGridAlignment.Right,
          cellStyles: ReportGridCellStyles.DrawLeftBorder);
        reportGrid.Write(run.LogLikelihood,
          contentType: ReportGridContentType.Text,
          decimals: 2,
          alignment: ReportGridAlignment.Right,
          cellStyles: ReportGridCellStyles.DrawLeftBorder);

        // The exact, case-sensitive title "Main Effects" stops its row after three cells, leaving
        // the chi-square, p-value and gain columns blank.
        if (run.Title != "Main Effects")
        {
          reportGrid.Write(run.ChiSquared, contentType: ReportGridContentType.Text,
            decimals: 5,
            alignment: ReportGridAlignment.Right,
            cellStyles: ReportGridCellStyles.DrawLeftBorder);
          var style = default(ReportGridFontStyles);
          // This is a strict comparison: with confidence 0.05, a p-value of 0.012 is bold, but
          // exactly 0.05 is not.
          if (run.PValue < confidence)
          {
            style = ReportGridFontStyles.Bold;
          }
          reportGrid.Write(run.PValue, contentType: ReportGridContentType.Text,
            decimals: 5,
            alignment: ReportGridAlignment.Right,
            cellStyles: ReportGridCellStyles.DrawLeftBorder,
            fontStyles: style);
          // This is written as a percent with two decimals rather than as plain text.
          reportGrid.Write(run.PercentCertainty,
            contentType: ReportGridContentType.Percent,
            decimals: 2,
            alignment: ReportGridAlignment.Right,
            cellStyles: ReportGridCellStyles.DrawLeftBorder);
        }

        reportGrid.LineFeed(1);
      }
    }

    private static void WriteChartsTab(IReportGrid reportGrid, AcbcInteractionSearchResults results)
    {
      reportGrid.AddTab("Charts");

      // With an empty chart list, the tab holds only the message below.
      if (results.Charts.Any())
      {
        foreach (var chart in results.Charts)
        {
          // The title line formats the p-value to five places, so 0.0123 shows as "0.01230".
          reportGrid.Write(string.Format("{0} x {1} (P-Value Interaction = {2:F5})",
            chart.Attribute1,
            chart.Attribute2,
            chart.PValue));
          reportGrid.LineFeed(1);

          // Skipping one column leaves the corner cell empty, so the second attribute's level
          // labels sit above the effect columns.
          reportGrid.NextColumn(1);
          foreach (var l2 in chart.Levels2)
          {
            reportGrid.Write(l2);
          }
          reportGrid.LineFeed(1);

          // Effects is indexed [row of Levels1, column of Levels2], so it must be at least
          // Levels1.Length by Levels2.Length.
          for (var i = 0; i < chart.Levels1.Length; i++)
          {
            var l1 = chart.Levels1[i];
            reportGrid.Write(l1, cellStyles: ReportGridCellStyles.DrawLeftBorder);
            for (var j = 0; j < chart.Levels2.Length; j++)
            {
              var utility = chart.Effects[i, j];
              reportGrid.Write(utility, ReportGridContentType.Text, decimals: 2, alignment: ReportGridAlignment.Right);
            }
            reportGrid.LineFeed(1);
          }
          // The extra line feed leaves a blank row between charts.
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
