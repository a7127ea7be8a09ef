using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.WinForms.ReportGrid.FarPoint;
using BRASATEC.Shared.ReportGrid.Core;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>
    /// The build report of an estimation shown as a report grid (one tab per tab of the report).
    /// OK (Continue) lets the run go on; Cancel, or closing the window, stops it.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class BuildReportGridForm : BuildReportForm
    {
        public void Initialize(ReportGridData reportGridData, CultureInfo locale, UserInteractionIcon icon = UserInteractionIcon.None)
        {
            var reportGrid = new BRASATEC.Desktop.WinForms.ReportGrid.FarPoint.ReportGrid();
            reportGrid.Initialize(locale);
            reportGridData.WriteTo(reportGrid, "Build Report");
            reportGrid.SetActiveSheet(0);

            this.SetContent(reportGrid);
            this.SetCaptionAndIcon(null, icon);
        }
    }
}
