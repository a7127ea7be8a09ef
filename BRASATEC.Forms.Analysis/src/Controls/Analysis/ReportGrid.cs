/*
 * Wraps a spread control (FpSpread) as a report writer that fills cells like a typewriter. A
 * cursor sits on the active sheet's active cell: Write puts a value there and moves one column
 * right, and LineFeed moves down and back to column zero, growing the sheet as needed. Per-sheet
 * layout requests (rows to merge across the whole width, columns and rows to auto-size) are only
 * collected while writing. AddTab or FinishedWriting applies them when the sheet is closed, then
 * they are reset. Calls must run BeginWriting, an AddTab, the Writes and LineFeeds, then
 * FinishedWriting. DuplicateData instead rebuilds sheets from another grid or from recorded cells
 * with explicit positions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Analysis;
using BRASATEC.Forms.Controls;
using System.Globalization;

namespace BRASATEC.Forms.Controls.Analysis
{
    public class ReportGrid : UserControl, BRASATEC.Analysis.IReportGrid
    {
        #region "Fields"

        /// <summary>
        /// Largest preferred width seen so far for each column index on the sheet being written.
        /// When the sheet is closed it becomes the column width, replacing whatever width the
        /// column had, even a wider one.
        /// </summary>
        private Dictionary<Int32, Int32> _autoWidthColumns = new Dictionary<Int32, Int32>();
        /// <summary>
        /// Largest preferred height for each row index, applied to the rows in the same way as the
        /// column widths.
        /// </summary>
        private Dictionary<Int32, Int32> _autoHeightRows = new Dictionary<Int32, Int32>();
        /// <summary>
        /// Row indexes flagged for merging. Each becomes one span from column 0 across the column
        /// count the sheet has when it is closed.
        /// </summary>
        private List<Int32> _mergedRows = new List<Int32>();
        private Int32 _precision = 2;
        /// <summary>
        /// Number format for Double and Single cells. It stays null until Initialize runs or
        /// Precision is set to a value other than the current one. A null provider makes ToString
        /// use the current culture's own format.
        /// </summary>
        private NumberFormatInfo _nfi;
        private CultureInfo _locale = CultureInfo.CurrentCulture;

        #endregion "Fields"

        #region "Properties"

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Int32 Precision
        {
            get { return _precision; }
            set
            {
                // Setting the same value skips the rebuild, so the format is cloned from the
                // locale only when the digit count actually changes.
                if (value != _precision)
                {
                    _precision = value;
                    // Cloned because a culture's NumberFormatInfo can be read-only while a clone
                    // is writable. This also keeps the digit change local to this grid.
                    _nfi = (NumberFormatInfo)_locale.NumberFormat.Clone();
                    _nfi.NumberDecimalDigits = _precision;
                }
            }
        }

        /// <summary>
        /// Number of sheets currently held by the spread control.
        /// </summary>
        public Int32 TabCount
        {
            get { return gridReport.Sheets.Count; }
        }

        [DefaultValue(true)]
        public Boolean ShowRowHeader { get; set; }

        [DefaultValue(true)]
        public Boolean ShowColumnHeader { get; set; }

        [DefaultValue(typeof(FarPoint.Win.Spread.HeaderAutoText), "Blank")]
        public FarPoint.Win.Spread.HeaderAutoText ColumnHeaderAutoText { get; set; }

        [DefaultValue(typeof(FarPoint.Win.Spread.HeaderAutoText), "Blank")]
        public FarPoint.Win.Spread.HeaderAutoText RowHeaderAutoText { get; set; }

        #endregion "Properties"

        #region "Constructors"

        /// <summary>
        /// The header settings are assigned after InitializeComponent and match their DefaultValue
        /// attributes. They affect only sheets that AddTab creates later.
        /// </summary>
        public ReportGrid()
        {
            InitializeComponent();
            ShowRowHeader = true;
            ShowColumnHeader = true;
            RowHeaderAutoText = FarPoint.Win.Spread.HeaderAutoText.Blank;
            ColumnHeaderAutoText = FarPoint.Win.Spread.HeaderAutoText.Blank;
        }

        #endregion "Constructors"

        #region "Public Functions"

        /// <summary>
        /// Switches the locale used for number formatting and rebuilds the format with the current
        /// precision. Call it before writing so values follow this locale.
        /// </summary>
        public void Initialize(CultureInfo locale)
        {
            _locale = locale;
            _nfi = (NumberFormatInfo)_locale.NumberFormat.Clone();
            _nfi.NumberDecimalDigits = _precision;
        }

        /// <summary>
        /// Reorders sheets by index within the spread control's sheet collection.
        /// </summary>
        public void MoveTab(Int32 oldidx, Int32 newidx)
        {
            gridReport.Sheets.Move(oldidx, newidx);
        }

        public void SetActiveSheet(Int32 idx)
        {
            gridReport.ActiveSheetIndex = idx;
        }

        public void SaveExcel(String strFile)
        {
            gridReport.SaveExcel(strFile, FarPoint.Excel.ExcelSaveFlags.UseOOXMLFormat);
        }

        /// <summary>
        /// Replaces all sheets with clones of the other grid's sheets, then selects the first one
        /// and shows the grid.
        /// </summary>
        public void DuplicateData(ReportGrid grid)
        {
            gridReport.Sheets.Clear();
            foreach (FarPoint.Win.Spread.SheetView sheet in grid.gridReport.Sheets)
            {
                var newsheet = sheet.Clone();
                gridReport.Sheets.Add(newsheet);
            }

            gridReport.ActiveSheetIndex = 0;
            gridReport.Visible = true;
        }

        /// <summary>
        /// Rebuilds the sheets from recorded data: one sheet per tab name, with each cell written
        /// at its own row and column through the positional Write, so the cursor is not used. The
        /// grid is hidden and overflow is off while building, as in BeginWriting.
        /// </summary>
        public void DuplicateData(ReportGridData grid)
        {
            gridReport.Sheets.Clear();
            gridReport.AllowCellOverflow = false;
            gridReport.Visible = false;

            gridReport.Sheets.Clear();
            foreach (String strTab in grid.Tabs)
            {
                // Unlike AddTab, this path ignores this control's header properties: the row
                // header is hidden and column headers are blank.
                var sheet = new FarPoint.Win.Spread.SheetView();
                sheet.SheetName = strTab;

                // Take out default spreadsheet stuff:
                sheet.DefaultStyle.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Center;
                sheet.GrayAreaBackColor = System.Drawing.SystemColors.AppWorkspace;
                sheet.AutoUpdateNotes = false;
                sheet.AutoCalculation = false;
                sheet.Protect = false;
                sheet.ColumnHeader.AutoText = FarPoint.Win.Spread.HeaderAutoText.Blank;
                sheet.RowHeader.Visible = false;

                // Add a new sheet and set things up:
                gridReport.Sheets.Add(sheet);
                gridReport.ActiveSheet = sheet;
                gridReport.ActiveSheet.RowCount = 1;
                // Each sheet starts with 10 columns 120 pixels wide. Columns added later keep the
                // control's default width unless they are auto-sized.
                gridReport.ActiveSheet.ColumnCount = 10;
                gridReport.ActiveSheet.ActiveRowIndex = 0;
                gridReport.ActiveSheet.ActiveColumnIndex = 0;
                for (Int32 iCol = 0; iCol < gridReport.ActiveSheet.ColumnCount; iCol++)
                {
                    gridReport.ActiveSheet.Columns[iCol].Width = 120;
                }
                // Layout requests are per sheet, so they are cleared before this tab's cells are
                // written and applied after them.
                _autoWidthColumns.Clear();
                _autoHeightRows.Clear();
                _mergedRows.Clear();

                // Assume data was written in order...

                foreach (ReportGridData.ReportGridCell cell in grid[strTab])
                {
                    // Grows the sheet to reach the cell. For example, a cell at row 4, column 12
                    // on a 1 by 10 sheet makes it 5 rows by 13 columns. Counts only grow, so cells
                    // fit in any order.
                    if (cell.Column + 1 > gridReport.ActiveSheet.ColumnCount)
                    {
                        gridReport.ActiveSheet.ColumnCount = cell.Column + 1;
                    }
                    if (cell.Row + 1 > gridReport.ActiveSheet.RowCount)
                    {
                        gridReport.ActiveSheet.RowCount = cell.Row + 1;
                    }
                    Write(cell.Row, cell.Column, cell.Data, cell.Alignment, cell.FontStyle, cell.CellStyle);
                }

                // Applied after all cells are written, so merges span the final column count and
                // sizes reflect every cell of the tab.
                foreach (Int32 rid in _mergedRows)
                {
                    gridReport.ActiveSheet.AddSpanCell(rid, 0, 1, gridReport.ActiveSheet.ColumnCount);
                }

                foreach (Int32 cid in _autoWidthColumns.Keys)
                {
                    gridReport.ActiveSheet.Columns[cid].Width = _autoWidthColumns[cid];
                }

                foreach (Int32 rid in _autoHeightRows.Keys)
                {
                    gridReport.ActiveSheet.Rows[rid].Height = _autoHeightRows[rid];
                }
            }
            // Overflow and visibility are turned back on only once every tab has been built.
            gridReport.AllowCellOverflow = true;
            gridReport.ActiveSheetIndex = 0;
            gridReport.Visible = true;
        }

        #endregion "Public Functions"

        #region "Private Functions"

        /// <summary>
        /// Writes and formats one cell at an explicit position without moving the active cell or
        /// growing the sheet. The caller must make sure row and col already exist. The formatting
        /// and layout handling are the same as in the public Write.
        /// </summary>
        private void Write(Int32 row, Int32 col, Object obj, BRASATEC.Analysis.ReportGridAlignment alignment, BRASATEC.Analysis.ReportGridFontStyle fstyle, BRASATEC.Analysis.ReportGridCellStyles cstyle)
        {
            var cell = gridReport.ActiveSheet.Cells[row, col];
            cell.Value = obj;
            if (obj is Double)
            {
                var mydbl = (Double)obj;
                // Doubles and Singles become fixed-point strings with the format's digit count:
                // 3.14159 at precision 2 gives 3.14, with the locale's separator. The cell then
                // holds text, not a number.
                cell.Value = mydbl.ToString("F", _nfi);
            }
            else if (obj is Single)
            {
                var mydbl = (Single)obj;
                cell.Value = mydbl.ToString("F", _nfi);
            }
            else
            {
                cell.Value = obj;
            }

            // Format the cell:
            switch ((System.Drawing.StringAlignment)alignment)
            {
                // The alignment is read by its numeric value as a StringAlignment (Near 0, Center
                // 1, Far 2). Any other value leaves the cell's horizontal alignment unchanged.
                case System.Drawing.StringAlignment.Near:
                    cell.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
                    break;
                case System.Drawing.StringAlignment.Center:
                    cell.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Center;
                    break;
                case System.Drawing.StringAlignment.Far:
                    cell.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Right;
                    break;
            }

            // The font style value is cast straight to FontStyle, so its bits become the style
            // flags of a new font derived from the grid's font.
            cell.Font = new Font(gridReport.Font, (FontStyle)fstyle);
            // Each flag is tested on its own, so one call can request a merge, auto-sizing and
            // borders together.
            if ((cstyle & ReportGridCellStyles.MergeRow) == ReportGridCellStyles.MergeRow)
            {
                _mergedRows.Add(row);
            }
            if ((cstyle & ReportGridCellStyles.AutoSizeWidth) == ReportGridCellStyles.AutoSizeWidth)
            {
                // Keeps the largest preferred width per column: cells measuring 80 and 140 pixels
                // in one column leave 140.
                var dims = gridReport.ActiveSheet.GetPreferredCellSize(row, col);
                if (_autoWidthColumns.ContainsKey(col))
                    _autoWidthColumns[col] = Math.Max(_autoWidthColumns[col], dims.Width);
                else
                    _autoWidthColumns[col] = dims.Width;
            }

            if ((cstyle & ReportGridCellStyles.AutoSizeHeight) == ReportGridCellStyles.AutoSizeHeight)
            {
                var dims = gridReport.ActiveSheet.GetPreferredCellSize(row, col);
                if (_autoHeightRows.ContainsKey(row))
                    _autoHeightRows[row] = Math.Max(_autoHeightRows[row], dims.Height);
                else
                    _autoHeightRows[row] = dims.Height;
            }

            // A border is assigned only when at least one side is requested, so cells without
            // border flags keep their existing border.
            Boolean bTop = ((cstyle & ReportGridCellStyles.BorderTop) == ReportGridCellStyles.BorderTop);
            Boolean bLeft = ((cstyle & ReportGridCellStyles.BorderLeft) == ReportGridCellStyles.BorderLeft);
            Boolean bRight = ((cstyle & ReportGridCellStyles.BorderRight) == ReportGridCellStyles.BorderRight);
            Boolean bBottom = ((cstyle & ReportGridCellStyles.BorderBottom) == ReportGridCellStyles.BorderBottom);
            if (bTop | bRight | bLeft | bBottom)
            {
                cell.Border = new FarPoint.Win.LineBorder(Color.Black, 1, bTop, bRight, bLeft, bBottom);
            }
        }

        #endregion "Private Functions"

        #region "Public Functions"

        /// <summary>
        /// Removes all sheets but leaves the collected layout requests as they are.
        /// </summary>
        public void Clear()
        {
            gridReport.Sheets.Clear();
        }

        /// <summary>
        /// Hides the grid, turns off overflow and removes all sheets. With bAddTab false, the
        /// caller must call AddTab before the first Write, because Write works on the active sheet.
        /// </summary>
        public void BeginWriting(Boolean bAddTab, String strTitle = "")
        {
            gridReport.AllowCellOverflow = false;
            gridReport.Visible = false;

            gridReport.Sheets.Clear();

            if (bAddTab)
            {
                AddTab(strTitle);
            }
        }

        public void AddTab(String strTitle = "")
        {
            // Before a new sheet starts, the pending merges and sizes are applied to the sheet
            // that is still active. This must happen here because the collections are cleared
            // below for the new sheet.
            if (gridReport.ActiveSheet != null)
            {
                // Finish off last sheet:
                foreach (Int32 rid in _mergedRows)
                {
                    gridReport.ActiveSheet.AddSpanCell(rid, 0, 1, gridReport.ActiveSheet.ColumnCount);
                }

                foreach(Int32 cid in _autoWidthColumns.Keys)
                {
                    gridReport.ActiveSheet.Columns[cid].Width = _autoWidthColumns[cid];
                }

                foreach (Int32 rid in _autoHeightRows.Keys)
                {
                    gridReport.ActiveSheet.Rows[rid].Height = _autoHeightRows[rid];
                }
            }

            var sheet = new FarPoint.Win.Spread.SheetView();
            sheet.SheetName = strTitle;

            // Take out default spreadsheet stuff:
            sheet.DefaultStyle.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Center;
            sheet.GrayAreaBackColor = System.Drawing.SystemColors.AppWorkspace;
            sheet.AutoUpdateNotes = false;
            sheet.AutoCalculation = false;
            sheet.Protect = false;
            // Sheets made here take their header text and visibility from this control's
            // properties.
            sheet.ColumnHeader.AutoText = ColumnHeaderAutoText;
            sheet.RowHeader.AutoText = RowHeaderAutoText;
            sheet.RowHeader.Visible = ShowRowHeader;
            sheet.ColumnHeader.Visible = ShowColumnHeader;

            // Add a new sheet and set things up:
            gridReport.Sheets.Add(sheet);
            gridReport.ActiveSheet = sheet;
            // The cursor starts at row 0, column 0 of a 1 by 1 sheet, and Write and LineFeed grow
            // the sheet from there.
            gridReport.ActiveSheet.RowCount = 1;
            gridReport.ActiveSheet.ColumnCount = 1;
            gridReport.ActiveSheet.ActiveRowIndex = 0;
            gridReport.ActiveSheet.ActiveColumnIndex = 0;

            _autoWidthColumns.Clear();
            _autoHeightRows.Clear();
            _mergedRows.Clear();
        }

        /// <summary>
        /// Writes obj at the cursor and records its layout requests, then advances one column
        /// through Write(). The row and column are read before advancing, so the requests refer to
        /// the written cell.
        /// </summary>
        public void Write(Object obj, BRASATEC.Analysis.ReportGridAlignment alignment = ReportGridAlignment.Left, BRASATEC.Analysis.ReportGridFontStyle fstyle = ReportGridFontStyle.Regular, BRASATEC.Analysis.ReportGridCellStyles cstyle = ReportGridCellStyles.NONE)
        {
            // Write the value first:
            var cell = gridReport.ActiveSheet.ActiveCell;
            cell.Value = obj;
            if (obj is Double)
            {
                var mydbl = (Double)obj;
                cell.Value = mydbl.ToString("F", _nfi);
            }
            else if (obj is Single)
            {
                var mydbl = (Single)obj;
                cell.Value = mydbl.ToString("F", _nfi);
            }
            else
            {
                cell.Value = obj;
            }

            // Get the cell loc:
            var row = gridReport.ActiveSheet.ActiveRowIndex;
            var col = gridReport.ActiveSheet.ActiveColumnIndex;

            // Format the cell:
            switch ((System.Drawing.StringAlignment)alignment)
            {
                case System.Drawing.StringAlignment.Near:
                    cell.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
                    break;
                case System.Drawing.StringAlignment.Center:
                    cell.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Center;
                    break;
                case System.Drawing.StringAlignment.Far:
                    cell.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Right;
                    break;
            }

            cell.Font = new Font(gridReport.Font, (FontStyle)fstyle);
            if ((cstyle & ReportGridCellStyles.MergeRow) == ReportGridCellStyles.MergeRow)
            {
                _mergedRows.Add(row);
            }
            if ((cstyle & ReportGridCellStyles.AutoSizeWidth) == ReportGridCellStyles.AutoSizeWidth)
            {
                var dims = gridReport.ActiveSheet.GetPreferredCellSize(row, col);
                if (_autoWidthColumns.ContainsKey(col))
                    _autoWidthColumns[col] = Math.Max(_autoWidthColumns[col], dims.Width);
                else
                    _autoWidthColumns[col] = dims.Width;
            }

            if ((cstyle & ReportGridCellStyles.AutoSizeHeight) == ReportGridCellStyles.AutoSizeHeight)
            {
                var dims = gridReport.ActiveSheet.GetPreferredCellSize(row, col);
                if (_autoHeightRows.ContainsKey(row))
                    _autoHeightRows[row] = Math.Max(_autoHeightRows[row], dims.Height);
                else
                    _autoHeightRows[row] = dims.Height;
            }

            Boolean bTop = ((cstyle & ReportGridCellStyles.BorderTop) == ReportGridCellStyles.BorderTop);
            Boolean bLeft = ((cstyle & ReportGridCellStyles.BorderLeft) == ReportGridCellStyles.BorderLeft);
            Boolean bRight = ((cstyle & ReportGridCellStyles.BorderRight) == ReportGridCellStyles.BorderRight);
            Boolean bBottom = ((cstyle & ReportGridCellStyles.BorderBottom) == ReportGridCellStyles.BorderBottom);
            if (bTop | bRight | bLeft | bBottom)
            {
                gridReport.ActiveSheet.ActiveCell.Border = new FarPoint.Win.LineBorder(Color.Black, 1, bTop, bRight, bLeft, bBottom);
            }

            // Moves the cursor right; without this, successive writes would overwrite the same
            // cell.
            Write();
        }

        /// <summary>
        /// Advances one column, first adding a column when the cursor is on the last one. With 3
        /// columns and the cursor at index 2, the sheet grows to 4 columns and the cursor moves to
        /// 3, so a cell always exists under it.
        /// </summary>
        public void Write()
        {
            if (gridReport.ActiveSheet.ColumnCount == gridReport.ActiveSheet.ActiveColumnIndex + 1)
            {
                gridReport.ActiveSheet.ColumnCount++;
            }
            gridReport.ActiveSheet.ActiveColumnIndex++;
            // Lets the message loop run between writes, so pending window messages, including user
            // input, are processed at this point.
            Application.DoEvents();
        }

        /// <summary>
        /// Adds iNumRows rows and moves down by the same amount to column 0. From a 1-row sheet on
        /// row 0, LineFeed(2) gives 3 rows with the cursor on row 2, and the row between stays
        /// empty.
        /// </summary>
        public void LineFeed(Int32 iNumRows = 1)
        {
            gridReport.ActiveSheet.RowCount += iNumRows;
            gridReport.ActiveSheet.ActiveRowIndex += iNumRows;
            gridReport.ActiveSheet.ActiveColumnIndex = 0;
            Application.DoEvents();
        }

        /// <summary>
        /// Closes the last sheet the same way AddTab closes earlier ones, then turns overflow back
        /// on, selects the first sheet and shows the grid. An active sheet must exist.
        /// </summary>
        public void FinishedWriting()
        {
            // Finish off last sheet:
            foreach (Int32 rid in _mergedRows)
            {
                gridReport.ActiveSheet.AddSpanCell(rid, 0, 1, gridReport.ActiveSheet.ColumnCount);
            }

            foreach (Int32 cid in _autoWidthColumns.Keys)
            {
                gridReport.ActiveSheet.Columns[cid].Width = _autoWidthColumns[cid];
            }

            foreach (Int32 rid in _autoHeightRows.Keys)
            {
                gridReport.ActiveSheet.Rows[rid].Height = _autoHeightRows[rid];
            }

            gridReport.AllowCellOverflow = true;
            gridReport.ActiveSheetIndex = 0;
            gridReport.Visible = true;
        }

        #endregion "Public Functions"

        #region "Overrides"

        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion "Overrides"

        #region "Designer Functions"

        /// <summary>
        /// The spread control starts hidden and is shown only by FinishedWriting or DuplicateData.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridReport = new FarPoint.Win.Spread.FpSpread();
            ((System.ComponentModel.ISupportInitialize)(this.gridReport)).BeginInit();
            this.SuspendLayout();
            // 
            // gridReport
            // 
            this.gridReport.AccessibleDescription = "";
            this.gridReport.AllowUserZoom = false;
            this.gridReport.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.gridReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridReport.FocusRenderer = new FarPoint.Win.Spread.DefaultFocusIndicatorRenderer();
            this.gridReport.HorizontalScrollBar.Buttons = new FarPoint.Win.Spread.FpScrollBarButtonCollection("BackwardLineButton,ThumbTrack,ForwardLineButton");
            this.gridReport.HorizontalScrollBar.Name = "";
            this.gridReport.HorizontalScrollBar.Renderer = new FarPoint.Win.Spread.DefaultScrollBarRenderer();
            this.gridReport.HorizontalScrollBar.TabIndex = 0;
            this.gridReport.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.gridReport.Location = new System.Drawing.Point(0, 0);
            this.gridReport.Name = "gridReport";
            this.gridReport.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.gridReport.Size = new System.Drawing.Size(500, 400);
            this.gridReport.Skin = FarPoint.Win.Spread.DefaultSpreadSkins.Classic;
            this.gridReport.TabIndex = 0;
            this.gridReport.TabStripInsertTab = false;
            this.gridReport.VerticalScrollBar.Buttons = new FarPoint.Win.Spread.FpScrollBarButtonCollection("BackwardLineButton,ThumbTrack,ForwardLineButton");
            this.gridReport.VerticalScrollBar.Name = "";
            this.gridReport.VerticalScrollBar.Renderer = new FarPoint.Win.Spread.DefaultScrollBarRenderer();
            this.gridReport.VerticalScrollBar.TabIndex = 0;
            this.gridReport.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.gridReport.Visible = false;
            this.gridReport.VisualStyles = FarPoint.Win.VisualStyles.Off;
            // 
            // ReportGrid
            // 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.Controls.Add(this.gridReport);
            this.Name = "SimulationReportGrid";
            this.Size = new System.Drawing.Size(500, 400);
            ((System.ComponentModel.ISupportInitialize)(this.gridReport)).EndInit();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private FarPoint.Win.Spread.FpSpread gridReport;

        #endregion "Designer Functions"
    }
}
