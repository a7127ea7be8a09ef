/*
 * Writes report data into a docked FarPoint spreadsheet through a cursor: a caller starts a pass
 * with BeginWriting, which drops all sheets, optionally adds tabs, then writes cells one at a
 * time. Each Write fills and styles the active cell and moves the cursor one column right, and
 * LineFeed moves it to the start of the next row. Rows and columns are added on demand, so a sheet
 * extends only as far as the cursor or SetPosition has reached. Between BeginWriting and
 * FinishedWriting the spreadsheet is hidden and cell overflow is off. FinishedWriting then shows
 * the first sheet. The culture set by Initialize drives number, percent and currency formats.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using FarPoint.Win;
using FarPoint.Win.Spread;
using BRASATEC.Shared.ReportGrid.Abstractions;
using BRASATEC.Shared.ReportGrid.Core;

// ReSharper disable ConditionIsAlwaysTrueOrFalse

namespace BRASATEC.Desktop.WinForms.ReportGrid.FarPoint {
  /// <summary>
  /// Summary description for FarPointReportGrid.
  /// </summary>
#pragma warning disable CA1501 // Avoid excessive inheritance
  [ExcludeFromCodeCoverage]
  public partial class ReportGrid : System.Windows.Forms.UserControl,
#pragma warning restore CA1501 // Avoid excessive inheritance

                            IReportGrid {
    /// <summary>
    /// Decimal places for number, percent and currency cells when Write gets no precision.
    /// </summary>
    const int DefaultPrecision = 2;

    /// <summary>
    /// Culture for numeric cell formats; the current culture until Initialize replaces it.
    /// </summary>
    private CultureInfo _locale = CultureInfo.CurrentCulture;

    #region Properties
    public int TabCount => gridReport.Sheets.Count;

    /// <summary>
    /// Read only by AddTab when it creates a sheet, so changing this later leaves existing sheets
    /// as they are; the same holds for the other header properties.
    /// </summary>
    [System.ComponentModel.DefaultValue(false)]
    public bool ShowRowHeader { get; set; }

    [System.ComponentModel.DefaultValue(false)]
    public bool ShowColumnHeader { get; set; }

    // ReSharper disable once MemberCanBePrivate.Global
    [System.ComponentModel.DefaultValue(HeaderAutoText.Blank)]
    public HeaderAutoText ColumnHeaderAutoText { get; set; }

    // ReSharper disable once MemberCanBePrivate.Global
    [System.ComponentModel.DefaultValue(HeaderAutoText.Blank)]
    public HeaderAutoText RowHeaderAutoText { get; set; }
    #endregion

    #region Events
    /// <summary>
    /// Handlers are attached to the inner spreadsheet itself; this control stores none of them.
    /// </summary>
    public event CellClickEventHandler CellClick {
      add => gridReport.CellClick += value;
      remove => gridReport.CellClick -= value;
    }
    #endregion

    #region Constructor
    public ReportGrid() {
      InitializeComponent();

      ShowRowHeader = false;
      ShowColumnHeader = false;
      RowHeaderAutoText = HeaderAutoText.Blank;
      ColumnHeaderAutoText = HeaderAutoText.Blank;
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Only cells written after this call pick up the new culture, since _locale is read only
    /// inside Write.
    /// </summary>
    public void Initialize(CultureInfo locale) {
      _locale = locale;
    }

    public void MoveTab(int oldIndex, int newIndex) {
      gridReport.Sheets.Move(oldIndex, newIndex);
    }

    public void SetActiveSheet(int idx) {
      gridReport.ActiveSheetIndex = idx;
    }

    public void OpenExcel(string fileName) {
      gridReport.OpenExcel(fileName);
    }

    public void SaveExcel(string fileName) {
      // Always saved as an Office Open XML workbook, matching the .xlsx filter of the form's save
      // dialog.
      gridReport.SaveExcel(fileName, global::FarPoint.Excel.ExcelSaveFlags.UseOOXMLFormat);
    }

    /// <summary>
    /// Unlike BeginWriting, this leaves the cell overflow setting as it was.
    /// </summary>
    public void DuplicateData(ReportGrid grid) {
      gridReport.Sheets.Clear();

      // Make a deep copy of the sheets
      foreach (var t in grid.gridReport.Sheets) {
        var sheetOriginal = (SheetView)t;
        var sheetClone = sheetOriginal.Clone();
        gridReport.Sheets.Add(sheetClone);
      }

      // Activate the report
      gridReport.ActiveSheetIndex = 0;
      gridReport.Visible = true;
    }

    /// <summary>
    /// Replaces every tab here with the tabs of a stored report, its cells written at their saved
    /// positions. WriteTo names a single stored tab after the name given (here its own name) and
    /// prefixes that name to each of several.
    /// </summary>
    public void DuplicateData(ReportGridData grid) {
      // Drops all sheets and hides the control, so WriteTo adds its tabs to an empty spreadsheet.
      BeginWriting(false);
      grid.WriteTo(this, grid.Tabs.FirstOrDefault() ?? string.Empty);
      FinishedWriting();
    }

    public void Clear() {
      gridReport.Sheets.Clear();
    }

    /// <summary>
    /// With addTab true the pass starts with one 1x1 sheet and the cursor at (0, 0); with false the
    /// caller must add or write a tab before any Write.
    /// </summary>
    public void BeginWriting(bool addTab, string title = "") {
      gridReport.AllowCellOverflow = false;
      gridReport.Visible = false;
      gridReport.Sheets.Clear();

      if (addTab) {
        AddTab(title);
      }
    }

    public void AddTab(string title = "") {
      // The new sheet becomes the active one, so all following writes go to it. Header visibility
      // and auto text come from the properties at this moment.
      var sheet = new SheetView {
        SheetName = title,
      };
      sheet.DefaultStyle.VerticalAlignment = CellVerticalAlignment.Center;
      sheet.GrayAreaBackColor = SystemColors.AppWorkspace;
      sheet.AutoUpdateNotes = false;
      sheet.AutoCalculation = false;
      sheet.Protect = false;
      sheet.ColumnHeader.AutoText = ColumnHeaderAutoText;
      sheet.RowHeader.AutoText = RowHeaderAutoText;
      sheet.RowHeader.Visible = ShowRowHeader;
      sheet.ColumnHeader.Visible = ShowColumnHeader;

      gridReport.Sheets.Add(sheet);
      gridReport.ActiveSheet = sheet;
      gridReport.ActiveSheet.RowCount = 1;
      gridReport.ActiveSheet.ColumnCount = 1;
      gridReport.ActiveSheet.ActiveRowIndex = 0;
      gridReport.ActiveSheet.ActiveColumnIndex = 0;
    }

    public void SetCurrentTab(string tabName) {
      // Finds the sheet by name. The cursor goes back to the top-left cell, not to where writing
      // last stopped on that sheet.
      gridReport.ActiveSheet = gridReport.Sheets[tabName];
      gridReport.ActiveSheet.ActiveRowIndex = 0;
      gridReport.ActiveSheet.ActiveColumnIndex = 0;
    }

    /// <summary>
    /// Grows the active sheet so that (r, c) exists, then moves the cursor there; e.g. on a 3x2
    /// sheet, SetPosition(5, 1) raises RowCount to 6 and leaves ColumnCount at 2.
    /// </summary>
    public void SetPosition(int r, int c) {
      if (r >= gridReport.ActiveSheet.RowCount) {
        gridReport.ActiveSheet.RowCount = r + 1;
      }
      if (c >= gridReport.ActiveSheet.ColumnCount) {
        gridReport.ActiveSheet.ColumnCount = c + 1;
      }

      gridReport.ActiveSheet.SetActiveCell(r, c);
    }

    /// <summary>
    /// Zero-based cursor position on the active sheet.
    /// </summary>
    public int Row => gridReport.ActiveSheet.ActiveRowIndex;
    public int Column => gridReport.ActiveSheet.ActiveColumnIndex;

#pragma warning disable CA1502 // Avoid excessive complexity
    /// <summary>
    /// Fills the active cell, styles it and moves the cursor one column right. The Formula flag
    /// decides between a formula and a plain value. A numeric cell type is applied only to double,
    /// float or formula content.
    /// </summary>
    public void Write(
#pragma warning restore CA1502 // Avoid excessive complexity
      object data,
      ReportGridContentType contentType = ReportGridContentType.Default,
      int? numericPrecision = null,
      ReportGridAlignment horizontalAlignment = ReportGridAlignment.Default,
      ReportGridCellStyles cellStyle = ReportGridCellStyles.Default,
      int? fontSize = null,
      ReportGridFontStyles fontStyle = ReportGridFontStyles.Default, 
      Color? fontColor = null, 
      Color? cellColor = null) {

      var cell = gridReport.ActiveSheet.ActiveCell;

      // Set the value
      if (contentType.HasFlag(ReportGridContentType.Formula)) {
        // data must be a string here; any other type fails the cast.
        cell.Formula = (string)data;
      } else {
        if (data is double v) {
          // double.Epsilon is shown as the text N/A instead of a number.
          if (v == double.Epsilon) {
            cell.Value = "N/A";
          } else {
            cell.Value = v;
          }
        } else {
          cell.Value = data;
        }
      }

      // Set the cell type if this is a numeric value
      var precision = numericPrecision ?? DefaultPrecision;
      // Other values, including integers and decimals, keep the spreadsheet's default cell type.
      if (data is double || data is float || contentType.HasFlag(ReportGridContentType.Formula)) {
        // Percentage wins when both the Percentage and Currency flags are set.
        if (contentType.HasFlag(ReportGridContentType.Percentage)) {
          var numType = new global::FarPoint.Win.Spread.CellType.PercentCellType();
          numType.SetCurrentCulture(_locale);
          numType.PercentSign = "%";
          numType.PositiveFormat = global::FarPoint.Win.Spread.CellType.PercentPositiveFormat.PercentAfterWithSpace;
          numType.DecimalPlaces = precision;
          cell.CellType = numType;
        } else if (contentType.HasFlag(ReportGridContentType.Currency)) {
          var numType = new global::FarPoint.Win.Spread.CellType.CurrencyCellType();
          numType.SetCurrentCulture(_locale);
          // Symbol and decimal separator come from the currency format of _locale, not from its
          // general number format.
          numType.CurrencySymbol = _locale.NumberFormat.CurrencySymbol;
          numType.DecimalSeparator = _locale.NumberFormat.CurrencyDecimalSeparator;
          numType.DecimalPlaces = precision;
          cell.CellType = numType;
        } else {
          var numType = new global::FarPoint.Win.Spread.CellType.NumberCellType();
          numType.SetCurrentCulture(_locale);
          numType.DecimalPlaces = precision;
          cell.CellType = numType;
        }
      }

      #region Format the cell
      // Read before anything moves the cursor, so the size checks below measure the cell just
      // written.
      var rowIndex = gridReport.ActiveSheet.ActiveRowIndex;
      var columnIndex = gridReport.ActiveSheet.ActiveColumnIndex;

      // Set the alignment
      switch (horizontalAlignment) {
        case ReportGridAlignment.Left:
          cell.HorizontalAlignment = CellHorizontalAlignment.Left;
          break;
        case ReportGridAlignment.Center:
          cell.HorizontalAlignment = CellHorizontalAlignment.Center;
          break;
        case ReportGridAlignment.Right:
          cell.HorizontalAlignment = CellHorizontalAlignment.Right;
          break;
      }

      // Set the width and height
      if (cellStyle.HasFlag(ReportGridCellStyles.SizeToFit)) {
        // Columns only widen, taking the larger of the current and preferred width, so a narrow
        // cell never shrinks a column sized for an earlier wide one.
        var preferred = gridReport.ActiveSheet.GetPreferredCellSize(rowIndex, columnIndex);
        gridReport.ActiveSheet.Columns[columnIndex].Width = System.Math.Max(gridReport.ActiveSheet.Columns[columnIndex].Width,
                                                                      preferred.Width);
      }

      if (cellStyle.HasFlag(ReportGridCellStyles.WrapVertical)) {
        // Rows likewise only grow, to the larger of the current and preferred height.
        var preferred = gridReport.ActiveSheet.GetPreferredCellSize(rowIndex, columnIndex);
        gridReport.ActiveSheet.Rows[rowIndex].Height = System.Math.Max(gridReport.ActiveSheet.Rows[rowIndex].Height,
                                                                 preferred.Height);
      }

      // Borders
      var left = cellStyle.HasFlag(ReportGridCellStyles.BorderLeft);
      var top = cellStyle.HasFlag(ReportGridCellStyles.BorderTop);
      var right = cellStyle.HasFlag(ReportGridCellStyles.BorderRight);
      var bottom = cellStyle.HasFlag(ReportGridCellStyles.BorderBottom);
      // A black line of thickness 1 on the flagged sides only; with no border flag, any border
      // already on the cell stays.
      if (left || top || right || bottom) {
        gridReport.ActiveSheet.ActiveCell.Border = new LineBorder(System.Drawing.Color.Black, 1, left, top, right, bottom);
      }

      // Colors
      if (cellColor != null) {
        cell.BackColor = cellColor.Value;
      }

      // Font
      if (fontSize != null) {
        // Uses the control's font family at the given size. fontStyle is cast straight to
        // FontStyle, so its flag bits are read as System.Drawing.FontStyle bits.
        cell.Font = new System.Drawing.Font(gridReport.Font.FontFamily, fontSize.Value, (FontStyle)fontStyle);
      } else {
        // Without a size the control's font is used, Arial 10 as set in the designer, with the
        // requested style.
        cell.Font = new System.Drawing.Font(gridReport.Font, (FontStyle)fontStyle);
      }

      if (fontColor != null) {
        cell.ForeColor = fontColor.Value;
      }

      #endregion

      // This step makes successive Write calls fill a row from left to right.
      NextColumn();
    }

    /// <summary>
    /// One formula over the next arrayLength cells of the row; the cursor moves past them.
    /// </summary>
    public void WriteArrayFormula(string formula, int arrayLength) {
      gridReport.ActiveSheet.SetArrayFormula(Row, Column, 1, arrayLength, formula);
      NextColumn(arrayLength);
    }

    /// <summary>
    /// Coordinates are absolute on the active sheet, and the cursor does not move.
    /// </summary>
    public void MergeCells(int startRow, int startColumn, int rowCount, int columnCount) {
      gridReport.ActiveSheet.AddSpanCell(startRow, startColumn, rowCount, columnCount);
    }

    public void SetFrozenRowColumnCounts(int rowCount = 0, int columnCount = 0) {
      // Zero or a negative count leaves the current frozen count unchanged, so this call cannot
      // unfreeze rows or columns.
      if (rowCount > 0) {
        gridReport.ActiveSheet.FrozenRowCount = rowCount;
      }

      if (columnCount > 0) {
        gridReport.ActiveSheet.FrozenColumnCount = columnCount;
      }
    }

    public void NextColumn(int columnCount = 1) {
      // Grows the sheet only when the target index would fall outside it; e.g. with 3 columns and
      // the cursor at 2, NextColumn() finds 3 <= 3, makes 4 columns and moves the cursor to 3.
      if (gridReport.ActiveSheet.ColumnCount <= gridReport.ActiveSheet.ActiveColumnIndex + columnCount) {
        gridReport.ActiveSheet.ColumnCount += columnCount;
      }
      gridReport.ActiveSheet.ActiveColumnIndex += columnCount;
      // Pumps the message loop after every step to keep the window responsive during long writes;
      // other event handlers can run in the middle of a write pass.
      System.Windows.Forms.Application.DoEvents();
    }

    public void LineFeed(int rowCount = 1) {
      // Adds rowCount rows every time and puts the cursor in column 0; e.g. at row 4 of a 5-row
      // sheet, LineFeed() gives 6 rows and a cursor at (5, 0).
      gridReport.ActiveSheet.RowCount += rowCount;
      gridReport.ActiveSheet.ActiveRowIndex += rowCount;
      gridReport.ActiveSheet.ActiveColumnIndex = 0;
      System.Windows.Forms.Application.DoEvents();
    }

    public void FinishedWriting() {
      // Ends a pass begun by BeginWriting. Text may spill into empty neighbouring cells again, and
      // the first sheet is shown whichever tab was written last.
      gridReport.AllowCellOverflow = true;
      gridReport.ActiveSheetIndex = 0;
      gridReport.Visible = true;
    }
    #endregion
  }
}
