namespace BRASATEC.Forms.Controls.Analysis
{
    /// <summary>
    /// The ReportGrid of BRASATEC.Desktop.WinForms.ReportGrid.FarPoint under the name this assembly's callers use.
    /// </summary>
    public class ReportGrid : BRASATEC.Desktop.WinForms.ReportGrid.FarPoint.ReportGrid
    {
    }
}
