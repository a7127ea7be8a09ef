/*
 * Extends the analysis report grid with a cursor that can be placed and read back, sheet
 * selection, and a Write that takes a WPF colour and percentage formatting.
 */
using System.Windows.Media;

using Analysis_ReportGridAlignment = BRASATEC.Analysis.ReportGridAlignment;
using Analysis_ReportGridCellStyles = BRASATEC.Analysis.ReportGridCellStyles;
using Analysis_ReportGridFontStyle = BRASATEC.Analysis.ReportGridFontStyle;
using Analysis_IReportGrid = BRASATEC.Analysis.IReportGrid;

namespace BRASATEC.ZaldeVia.WPF.Helpers
{
    public enum SimulatorGridCellStyles
    {
        Normal = 0, Percentage = 1
    }
    public interface ISimulatorReportGrid : Analysis_IReportGrid
    {
        /// <summary>
        /// Only obj is required; a null foreground or mergedcellcount means the caller supplied
        /// none, and isformula marks obj as a formula rather than a literal value.
        /// </summary>
        void Write(
            object obj, 
            Analysis_ReportGridAlignment alignment = Analysis_ReportGridAlignment.Left,
            Analysis_ReportGridFontStyle fstyle = Analysis_ReportGridFontStyle.Normal,
            Analysis_ReportGridCellStyles cstyle = Analysis_ReportGridCellStyles.All,
            SimulatorGridCellStyles dstyle = SimulatorGridCellStyles.Normal,
            Color? foreground = null, 
            int? mergedcellcount = null,
            bool isformula = false);

        void SetCurrentSheet(string sheetname);
        void SetPosition(int r, int c);
        int GetRow();
        int GetColumn();
    }
}
