/*
 * Writes report output into an Infragistics Excel workbook through a cursor: each Write fills the
 * cell at the current row and column and then moves one column right, LineFeed moves to column 0
 * of a later row, and AddTab or SetCurrentSheet switches worksheets and resets the cursor.
 * Merge-to-row-end and auto-width requests are not applied when a cell is written. They are kept
 * per sheet and applied only when the sheet is left through AddTab or SetCurrentSheet, or when
 * FinishedWriting is called, so the last sheet needs FinishedWriting. Instances come only from
 * CreateNew, which makes a new Excel 2007 workbook, or Attach, which wraps an existing one.
 */
namespace BRASATEC.ZaldeVia.WPF.Helpers
{
    using System;
    using System.Globalization;
    using Infragistics.Documents.Excel;
    using BRASATEC.Application;
    using BRASATEC.Shared.UniqueLabelManager;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;

    /// <summary>
    /// Implements IReportGrid with Infragistics grid.
    /// </summary>
    public class InfragisticsReportGridData : ISimulatorReportGrid, Analysis.IReportGrid
    {
        /// <summary>
        /// Zero-based cursor row on the current sheet; it changes only through LineFeed,
        /// SetPosition and sheet switches.
        /// </summary>
        private int row;
        private int col;
        /// <summary>
        /// Largest column index written on the current sheet. Deferred merges use it as their right
        /// edge.
        /// </summary>
        private int maxcol;                              
        private Workbook workbook;
        private WorksheetCollection sheets;
        private Worksheet currentsheet;
        /// <summary>
        /// Maps a column index to the longest text length written there with AutoWidth. It is
        /// turned into a column width when the sheet is flushed.
        /// </summary>
        private readonly Dictionary<int, int> dicAutoWidthColumns = new Dictionary<int, int>();
        private readonly Dictionary<int, int> dicAutoHeightRows = new Dictionary<int, int>();
        /// <summary>
        /// Maps a row index to the column where a deferred merge starts. A row holds only one
        /// entry, so a later request on the same row replaces the earlier one.
        /// </summary>
        private readonly Dictionary<int, int> dicMergedRows = new Dictionary<int, int>();
        /// <summary>
        /// Number of decimal places used in number formats; the default is two.
        /// </summary>
        private int iPrecision = 2;

        /// <summary>
        /// Lists the worksheet names in workbook order.
        /// </summary>
        public IEnumerable<string> TabLabels => sheets.Select(s => s.Name);
        #region accessors

        public Workbook Workbook => workbook;
        public Worksheet CurrentSheet => currentsheet;

        #endregion

        #region constructors

        /// <summary>
        /// Private so that instances can only be built through CreateNew or Attach.
        /// </summary>
        private InfragisticsReportGridData() { }

        public static InfragisticsReportGridData CreateNew()
        {
            InfragisticsReportGridData data = new InfragisticsReportGridData();
            data.workbook = new Workbook();
            // Takes the current culture for display; number formats always use a dot.
            data.workbook.Culture = CultureInfo.CurrentCulture;
            data.workbook.SetCurrentFormat(WorkbookFormat.Excel2007);
            data.sheets = data.workbook.Worksheets;
            return (data);
        }

        /// <summary>
        /// An attached workbook starts with no current sheet, so AddTab or SetCurrentSheet must be
        /// called before Write, which reads currentsheet.
        /// </summary>
        public static InfragisticsReportGridData Attach(Workbook book)
        {
            InfragisticsReportGridData data = new InfragisticsReportGridData() { workbook = book };
            data.sheets = data.workbook.Worksheets;
            return (data);
        }

        #endregion

        /// <summary>
        /// Only double, float and formula cells are affected, and only cells written after the
        /// change.
        /// </summary>
        public int Precision
        {
            get => iPrecision;

            set
            {
                if (value != iPrecision)
                {
                    iPrecision = value;
                }
            }
        }

        /// <summary>
        /// Clears the grid ready for another session.
        /// </summary>
        public void Clear()
        {
            // This removes every worksheet in the workbook, including those of an attached
            // workbook. Pending merges and widths are discarded without being applied.
            sheets.Clear();
            currentsheet = null;
            row = 0;
            col = 0;
            maxcol = 0;
            dicMergedRows.Clear();
            dicAutoWidthColumns.Clear();
            dicAutoHeightRows.Clear();
        }

        /// <summary>
        /// Any existing sheets are always removed first, so the report starts from an empty
        /// workbook.
        /// </summary>
        public void BeginWriting(bool bAddTab, string strTitle = "")
        {
            Clear();
            if (bAddTab)
            {
                AddTab(strTitle);
            }
        }
        public void AddTab(string strTitle = "")
        {
            #region Ensure last tab's row/col autofit is applied

            if (currentsheet != null)
            {
                // Each pending merge runs from its recorded column to maxcol on the same row. For
                // example, a request at row 3, column 1 with maxcol 5 merges cells (3,1) through
                // (3,5).
                foreach (int row in dicMergedRows.Keys)
                {
                    currentsheet.MergedCellsRegions.Add(row, dicMergedRows[row], row, maxcol);
                }

                foreach (int col in dicAutoWidthColumns.Keys)
                {

                    var column = currentsheet.Columns[col];
                    // The width is the longest length plus two characters, so a 10-character value
                    // gives a 12-character column.
                    column.SetWidth(dicAutoWidthColumns[col] + 2, WorksheetColumnWidthUnit.Character);
                }
            }

            #endregion

            if (string.IsNullOrEmpty(strTitle))
            {
                // With two sheets already present, the default title is "Tab3".
                strTitle = string.Format("Tab{0}", sheets.Count + 1);
            }

            // Removes the characters that Excel does not allow in worksheet names.
            strTitle = BRASATEC.Extensions.Core.StringExtensions.StripAll(strTitle, new char[] { ':', '\\', '/', '?', '*', '[', ']' });

            // Titles are cut to 25 characters before they are made unique.
            if (strTitle.Length > 25)
            {
                strTitle = strTitle.Substring(0, 25);
            }

            // The label manager receives every current sheet name before Uniqueify is applied to
            // the new title.
            UniqueLabelManager oUniqueLabelManager = new UniqueLabelManager();
            oUniqueLabelManager.AddRange(sheets.Select(s => s.Name), true);
            strTitle = oUniqueLabelManager.Uniqueify(strTitle, true);

            currentsheet = sheets.Add(strTitle);
            // The cursor and all deferred state start fresh for the new sheet.
            row = 0;
            col = 0;
            maxcol = 0;
            dicMergedRows.Clear();
            dicAutoWidthColumns.Clear();
            dicAutoHeightRows.Clear();
            currentsheet.DisplayOptions.ShowRowAndColumnHeaders = true;
            currentsheet.DisplayOptions.ShowGridlines = true;
        }
        public void Write(object obj,
            Analysis.ReportGridAlignment alignment = Analysis.ReportGridAlignment.Left,
            Analysis.ReportGridFontStyle fstyle = Analysis.ReportGridFontStyle.Normal,
            Analysis.ReportGridCellStyles cstyle = Analysis.ReportGridCellStyles.None)
        {
            // Forwards to the full overload with the Normal simulator style, no foreground colour,
            // no explicit merge and no formula.
            this.Write(obj, alignment, fstyle, cstyle,
                SimulatorGridCellStyles.Normal);
        }

        /// <summary>
        /// Moves to the next column.
        /// </summary>
        public void Write()
        {
            // maxcol is updated before the cursor advances, so it holds the last written column
            // and not the next free one. Writing columns 0, 1 and 2 leaves maxcol at 2 and col at
            // 3.
            maxcol = Math.Max(maxcol, col);
            ++col;
        }

        /// <summary>
        /// Moves to the first column in the next row(s).
        /// </summary>
        /// <param name="iNumRows"></param>
        public void LineFeed(int iNumRows = 1)
        {
            // maxcol is left unchanged, so it keeps the widest column over all rows of the sheet.
            row += iNumRows;
            col = 0;
        }

        public void FinishedWriting()
        {
            #region Ensure last tab's row/col autofit is applied

            if (currentsheet != null)
            {
                // Unlike AddTab, this clears the merges after adding them, so a repeated call does
                // not add the same regions again. The widths are simply set again.
                foreach (int irow in dicMergedRows.Keys)
                {
                    currentsheet.MergedCellsRegions.Add(irow, dicMergedRows[irow], irow, maxcol);
                }
                dicMergedRows.Clear();

                foreach (int icol in dicAutoWidthColumns.Keys)
                {
                    var column = currentsheet.Columns[icol];
                    column.SetWidth(dicAutoWidthColumns[icol] + 2, WorksheetColumnWidthUnit.Character);
                }
            }

            #endregion
        }

        public void Write(object obj,
            Analysis.ReportGridAlignment alignment = Analysis.ReportGridAlignment.Left,
            Analysis.ReportGridFontStyle fstyle = Analysis.ReportGridFontStyle.Normal,
            Analysis.ReportGridCellStyles cstyle = Analysis.ReportGridCellStyles.None,
            SimulatorGridCellStyles dstyle = SimulatorGridCellStyles.Normal,
            System.Windows.Media.Color? foreground = null,
            int? mergedcellcount = null,
            bool isformula = false)
        {
            // The cell at the cursor is filled. In formula mode obj must be a string formula.
            var cell = currentsheet.Rows[row].Cells[col];
            if (isformula) { cell.ApplyFormula((string)obj); }
            else { cell.Value = obj; }


            // Only double, float and formula cells get the decimal format. Other numeric types,
            // such as int, keep the cell's default format.
            if (obj is double dValue || obj is float fValue | isformula)
            {
                cell.CellFormat.FormatOptions = WorksheetCellFormatOptions.ApplyNumberFormatting;
                // Precision sets the number of decimal places, e.g. 2 gives "#0.00" under any
                // culture, since format codes always use a dot.
                cell.CellFormat.FormatString = "#0." + new string('0', this.Precision);

                if (dstyle.HasFlag(SimulatorGridCellStyles.Percentage))
                {
                    // In Excel the % sign multiplies the shown value by 100, so 0.25 with
                    // Precision 2 shows as "25.00 %".
                    cell.CellFormat.FormatString += " %";
                }
            }

            // These copies of the cursor serve as keys for the deferred work and as the origin of
            // the explicit merge below.
            int rTemp = row;
            int cTemp = col;

            // Any alignment value other than these three leaves the cell's alignment as it was.
            switch (alignment)
            {
                case Analysis.ReportGridAlignment.Left:
                    cell.CellFormat.Alignment = HorizontalCellAlignment.Left;
                    break;
                case Analysis.ReportGridAlignment.Center:
                    cell.CellFormat.Alignment = HorizontalCellAlignment.Center;
                    break;
                case Analysis.ReportGridAlignment.Right:
                    cell.CellFormat.Alignment = HorizontalCellAlignment.Right;
                    break;
            }

            // The font flags combine. Each flag can only turn a style on, never off.
            if (fstyle.HasFlag(Analysis.ReportGridFontStyle.Bold))
            {
                cell.CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
            }

            if (fstyle.HasFlag(Analysis.ReportGridFontStyle.Italic))
            {
                cell.CellFormat.Font.Italic = ExcelDefaultableBoolean.True;
            }

            if (fstyle.HasFlag(Analysis.ReportGridFontStyle.Strikeout))
            {
                cell.CellFormat.Font.Strikeout = ExcelDefaultableBoolean.True;
            }


            if (cstyle.HasFlag(Analysis.ReportGridCellStyles.MergeWithAdjacentRightCell))
            {
                // Only the start column is stored. The merge reaches maxcol as it stands when the
                // sheet is flushed, which can be wider than this row.
                dicMergedRows[rTemp] = cTemp;
            }

            if (cstyle.HasFlag(Analysis.ReportGridCellStyles.AutoWidth))
            {
                // The raw ToString length is measured, not the formatted text; 12.5 counts as 4.
                // Two more are added for the " %" suffix.
                int length = obj.ToString().Length;
                if (dstyle.HasFlag(SimulatorGridCellStyles.Percentage))
                {
                    length += 2;
                }

                // The column keeps the largest length seen over all its AutoWidth cells.
                if (dicAutoWidthColumns.ContainsKey(cTemp))
                {
                    dicAutoWidthColumns[cTemp] = Math.Max(dicAutoWidthColumns[cTemp], length);
                }
                else
                {
                    dicAutoWidthColumns[cTemp] = length;
                }
            }

            if (cstyle.HasFlag(Analysis.ReportGridCellStyles.AutoHeight))
            {
                // The row keeps the longest text length seen over all its AutoHeight cells.
                string cellText = obj.ToString();
                if (dicAutoHeightRows.ContainsKey(rTemp))
                {
                    dicAutoHeightRows[rTemp] = Math.Max(dicAutoHeightRows[rTemp], cellText.Length);
                }
                else
                {
                    dicAutoHeightRows[rTemp] = cellText.Length;
                }
            }

            // Each border flag adds a thin black line on its side of the cell.
            if (cstyle.HasFlag(Analysis.ReportGridCellStyles.BorderLeft))
            {
                cell.CellFormat.LeftBorderStyle = CellBorderLineStyle.Thin;
                cell.CellFormat.LeftBorderColorInfo = new WorkbookColorInfo(Color.Black);
            }

            if (cstyle.HasFlag(Analysis.ReportGridCellStyles.BorderRight))
            {
                cell.CellFormat.RightBorderStyle = CellBorderLineStyle.Thin;
                cell.CellFormat.RightBorderColorInfo = new WorkbookColorInfo(Color.Black);
            }

            if (cstyle.HasFlag(Analysis.ReportGridCellStyles.BorderTop))
            {
                cell.CellFormat.TopBorderStyle = CellBorderLineStyle.Thin;
                cell.CellFormat.TopBorderColorInfo = new WorkbookColorInfo(Color.Black);
            }

            if (cstyle.HasFlag(Analysis.ReportGridCellStyles.BorderBottom))
            {
                cell.CellFormat.BottomBorderStyle = CellBorderLineStyle.Thin;
                cell.CellFormat.BottomBorderColorInfo = new WorkbookColorInfo(Color.Black);
            }

            if (foreground != null)
            {
                // The WPF colour is converted to a System.Drawing colour, which WorkbookColorInfo
                // takes.
                cell.CellFormat.Font.ColorInfo = new WorkbookColorInfo(BRASATEC.ZaldeVia.Extensions.ColorExtensions.ToSystemDrawingColor(foreground.Value));
            }

            if (mergedcellcount != null)
            {
                // This merge is added at once and spans mergedcellcount more columns. Column 2
                // with a count of 3 merges columns 2 through 5, yet the cursor still advances only
                // one column.
                currentsheet.MergedCellsRegions.Add(rTemp, cTemp, rTemp, cTemp + mergedcellcount.Value);
            }

            // The cursor moves to the next column and maxcol is updated.
            this.Write();
        }

        /// <summary>
        /// The pending work of the sheet being left is flushed, as in AddTab. The named sheet then
        /// becomes current with the cursor at (0,0), and deferred state from any earlier visit to
        /// it is gone.
        /// </summary>
        public void SetCurrentSheet(string sheetname)
        {
            #region Ensure last tab's row/col autofit is applied

            if (currentsheet != null)
            {
                foreach (int row in dicMergedRows.Keys)
                {
                    currentsheet.MergedCellsRegions.Add(row, dicMergedRows[row], row, maxcol);
                }

                foreach (int col in dicAutoWidthColumns.Keys)
                {
                    var column = currentsheet.Columns[col];
                    column.SetWidth(dicAutoWidthColumns[col] + 2, WorksheetColumnWidthUnit.Character);
                }
            }

            #endregion


            currentsheet = sheets[sheetname];
            row = 0;
            col = 0;
            maxcol = 0;
            dicMergedRows.Clear();
            dicAutoWidthColumns.Clear();
            dicAutoHeightRows.Clear();
            currentsheet.DisplayOptions.ShowRowAndColumnHeaders = true;
            currentsheet.DisplayOptions.ShowGridlines = true;
        }

        /// <summary>
        /// maxcol is not changed, so deferred merges still use the widest column written so far.
        /// </summary>
        public void SetPosition(int r, int c)
        {
            row = r;
            col = c;
        }

        public int GetRow()
        {
            return row;
        }

        public int GetColumn()
        {
            return col;
        }
    }
}
