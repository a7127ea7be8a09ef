/*
 * Wraps a FarPoint FpSpread so that callers address cells with one-based indexes, where row 0 or
 * column 0 picks a header. The private indexers turn a (row, column) pair into the sheet corner, a
 * column-header cell, a row-header cell or a data cell, and the cell-level Set and Get methods all
 * go through them. Almost every member works on whichever sheet is active, so AddTab, ActiveSheet,
 * ActiveSheetIndex and Sheet decide where later calls land; the grid-line properties are the
 * exception and always use the first sheet. Cell types, the bold font, grid lines and outline
 * borders are built once in static lazy fields and shared by every cell and every wrapper
 * instance. SetDouble and SetPercent write "*" instead of a number when the error sentinel is
 * enabled and matched.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using FarPoint.Win;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;

using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// A wrapper for the Spread control.
    /// </summary>
    public class FarpointSpreadWrapper
    {
        /// <summary>
        /// The FarPoint Win Spread object.
        /// </summary>
        public FpSpread Spread { get; set; } = new FpSpread();
        /// <summary>
        /// dSpread active row.
        /// </summary>
        public int ActiveRow => Spread.ActiveSheet.ActiveRowIndex + 1;
        /// <summary>
        /// Sheet used for dSpread.
        /// </summary>
        public SheetView ActiveSheet
        {
            get
            {
                return Spread.ActiveSheet;
            }
            set
            {
                Spread.ActiveSheet = value;
            }
        }
        /// <summary>
        /// Index of the sheet used for dSpread.
        /// </summary>
        public int ActiveSheetIndex
        {
            get
            {
                return Spread.ActiveSheetIndex;
            }
            set
            {
                Spread.ActiveSheetIndex = value;
            }
        }
        /// <summary>
        /// The sheets of the Spread control.
        /// </summary>
        public SheetViewCollection Sheets => Spread.Sheets;
        /// <summary>
        /// Writes the sheets to an Excel stream.
        /// </summary>
        public bool SaveExcel(System.IO.Stream stream, FarPoint.Excel.ExcelSaveFlags saveFlags)
        {
            // Returns the library's result unchanged and writes all sheets of the control, not
            // only the active one.
            return Spread.SaveExcel(stream, saveFlags);
        }
        /// <summary>
        /// Adds a sheet named title and makes it the active one.
        /// </summary>
        public void AddTab(string title = "")
        {
            // The new sheet starts unprotected and becomes the active sheet once added, so every
            // later member that works on ActiveSheet writes to it.
            var sheet = new SheetView
            {
                SheetName = title,
                Protect = false
            };
            Spread.Sheets.Add(sheet);
            Spread.ActiveSheet = sheet;
            // The new sheet is sized to a single row and column; MaxRows and MaxCols change those
            // counts on the active sheet.
            Spread.ActiveSheet.RowCount = 1;
            Spread.ActiveSheet.ColumnCount = 1;
        }
        /// <summary>
        /// Unlike the indexers, there is no header position here: index 1 is the first data column,
        /// so index 3 sets Columns[2] to the width GetPreferredColumnWidth reports for its
        /// contents.
        /// </summary>
        public void SetColumnAutoWidth(int oneBasedColumnIndex)
        {
            ActiveSheet.Columns[oneBasedColumnIndex - 1].Width = ActiveSheet.GetPreferredColumnWidth(oneBasedColumnIndex - 1);
        }
        /// <summary>
        /// Same numbering as SetColumnAutoWidth: index 1 is the first data row, sized to
        /// GetPreferredRowHeight.
        /// </summary>
        public void SetRowAutoHeight(int oneBasedRowIndex)
        {
            ActiveSheet.Rows[oneBasedRowIndex - 1].Height = ActiveSheet.GetPreferredRowHeight(oneBasedRowIndex - 1);
        }
        /// <summary>
        /// dSpread columns frozen.
        /// </summary>
        public int ColsFrozen
        {
            get
            {
                return Spread.ActiveSheet.FrozenColumnCount;
            }
            set
            {
                Spread.ActiveSheet.FrozenColumnCount = value;
            }
        }
        /// <summary>
        /// Width for a column.
        /// </summary>
        public double GetColWidth(int lColIdx)
        {
            // Goes through the row-0 header cell, so lColIdx follows the indexer numbering and 1
            // gives the first data column's width.
            return this[0, lColIdx].Column.Width;
        }
        /// <summary>
        /// Set width of a column.
        /// </summary>
        /// <param name="lColIdx">Column index of the column whose width is being set.</param>
        /// <param name="value">Value for the width.</param>
        public void SetColWidth(int lColIdx, double value)
        {
            // The width is stored as a float, so the double is narrowed before it is set.
            this[0, lColIdx].Column.Width = (float)value;
        }
        /// <summary>
        /// dSpread Sheet double arithmetic error.
        /// </summary>
        public double DoubleArithmeticError { get; set; }
        /// <summary>
        /// Reads and writes the first sheet's horizontal line whatever sheet is active; true sets a
        /// flat line and false none, and the getter reports false for any other line type.
        /// </summary>
        public bool GridShowHoriz
        {
            get
            {
                return Spread.Sheets[0].HorizontalGridLine.Type == GridLineType.Flat;
            }
            set
            {
                Spread.Sheets[0].HorizontalGridLine = value ? FlatGridLine.Value : NoneGridLine.Value;
            }
        }
        /// <summary>
        /// Same as GridShowHoriz for vertical lines, again on the first sheet only.
        /// </summary>
        public bool GridShowVert
        {
            get
            {
                return Spread.Sheets[0].VerticalGridLine.Type == GridLineType.Flat;
            }
            set
            {
                Spread.Sheets[0].VerticalGridLine = value ? FlatGridLine.Value : NoneGridLine.Value;
            }
        }
        /// <summary>
        /// Column count of the active sheet only; other sheets keep their own counts.
        /// </summary>
        public int MaxCols
        {
            get
            {
                return Spread.ActiveSheet.ColumnCount;
            }
            set
            {
                Spread.ActiveSheet.ColumnCount = value;
            }
        }
        public int MaxRows
        {
            get
            {
                return Spread.ActiveSheet.RowCount;
            }
            set
            {
                Spread.ActiveSheet.RowCount = value;
            }
        }
        /// <summary>
        /// Protection flag of the active sheet only; AddTab creates sheets with it off.
        /// </summary>
        public bool Protect
        {
            get
            {
                return Spread.ActiveSheet.Protect;
            }
            set
            {
                Spread.ActiveSheet.Protect = value;
            }
        }
        /// <summary>
        /// Height for a row.
        /// </summary>
        public double GetRowHeight(int lRowIdx)
        {
            // Goes through the column-0 header cell, so lRowIdx follows the indexer numbering and
            // 1 gives the first data row's height.
            return this[lRowIdx, 0].Row.Height;
        }
        /// <summary>
        /// Set height of a row.
        /// </summary>
        /// <param name="lRowIdx">Row index of the row whose height is being set.</param>
        /// <param name="value">Value for the height.</param>
        public void SetRowHeight(int lRowIdx, double value)
        {
            // The height is narrowed to float before it is stored.
            this[lRowIdx, 0].Row.Height = (float)value;
        }
        public int RowsFrozen
        {
            get
            {
                return Spread.ActiveSheet.FrozenRowCount;
            }
            set
            {
                Spread.ActiveSheet.FrozenRowCount = value;
            }
        }
        /// <summary>
        /// The index of the Spread sheet being used.
        /// </summary>
        public int Sheet
        {
            // Same index as ActiveSheetIndex; setting it changes the sheet every active-sheet
            // member works on.
            get
            {
                return Spread.ActiveSheetIndex;
            }
            set
            {
                Spread.ActiveSheetIndex = value;
            }
        }
        public int SheetCount
        {
            get
            {
                return Spread.Sheets.Count;
            }
            set
            {
                Spread.Sheets.Count = value;
            }
        }
        public string SheetName
        {
            get
            {
                return Spread.ActiveSheet.SheetName;
            }
            set
            {
                Spread.ActiveSheet.SheetName = value;
            }
        }
        /// <summary>
        /// Only when true do SetDouble and SetPercent compare each value with
        /// DoubleArithmeticError, and the comparison is exact equality.
        /// </summary>
        public bool UseDoubleArithmeticError { get; set; }
        /// <summary>
        /// Retrieves a reference to the Spread Cell object that is specified by the indexes in a two-dimensional grid.
        /// </summary>
        /// <param name="lRowIdx">Row index of the cell to retrieve.</param>
        /// <param name="lColIdx">Column index of the cell to retrieve.</param>
        private Cell this[int lRowIdx, int lColIdx]
        {
            get
            {
                // Position 0 on either axis selects a header area and other indexes drop by one to
                // zero-based cells: (0,0) is the sheet corner, (0,3) is ColumnHeader.Cells[0,2],
                // (4,0) is RowHeader.Cells[3,0] and (4,3) is Cells[3,2]. Only the first header row
                // and first header column are reachable this way.
                if (lRowIdx == 0)
                {
                    if (lColIdx == 0)
                    {
                        return Spread.ActiveSheet.SheetCorner.Cells[0, 0];
                    }
                    return Spread.ActiveSheet.ColumnHeader.Cells[0, lColIdx - 1];
                }
                else if (lColIdx == 0)
                {
                    return Spread.ActiveSheet.RowHeader.Cells[lRowIdx - 1, 0];
                }
                return Spread.ActiveSheet.Cells[lRowIdx - 1, lColIdx - 1];
            }
        }
        /// <summary>
        /// Retrieves a range of cells that is specified by the beginning and ending row and column indexes.
        /// </summary>
        /// <param name="lRowIdx">Row index of the first cell to retrieve.</param>
        /// <param name="lColIdx">Column index of the first cell to retrieve.</param>
        /// <param name="lRowIdx2">Row index of the last cell in the range to retrieve.</param>
        /// <param name="lColIdx2">Column index of the last cell in the range to retrieve.</param>
        private Cell this[int lRowIdx, int lColIdx, int lRowIdx2, int lColIdx2]
        {
            get
            {
                // The area is picked from the start position alone, and both start and end indexes
                // are lowered by one in every branch; for example (2,3,5,6) addresses data cells
                // [1,2] through [4,5].
                if (lRowIdx == 0)
                {
                    if (lColIdx == 0)
                    {
                        return Spread.ActiveSheet.SheetCorner.Cells[0, 0, lRowIdx2 - 1, lColIdx2 - 1];
                    }
                    return Spread.ActiveSheet.ColumnHeader.Cells[0, lColIdx - 1, lRowIdx2 - 1, lColIdx2 - 1];
                }
                else if (lColIdx == 0)
                {
                    return Spread.ActiveSheet.RowHeader.Cells[lRowIdx - 1, 0, lRowIdx2 - 1, lColIdx2 - 1];
                }
                return Spread.ActiveSheet.Cells[lRowIdx - 1, lColIdx - 1, lRowIdx2 - 1, lColIdx2 - 1];
            }
        }
        public void AddCellSpan(int lRowIdx, int lColIdx, int lNumRows, int lNumCols)
        {
            // Clamping maps an index of 0 to the first data row or column, so AddSpanCell never
            // gets a negative start; (1,3,2,4) spans two rows and four columns starting at
            // Cells[0,2].
            int lRowIdx0 = Math.Max(lRowIdx - 1, 0);
            int lColIdx0 = Math.Max(lColIdx - 1, 0);
            Spread.ActiveSheet.AddSpanCell(lRowIdx0, lColIdx0, lNumRows, lNumCols);
        }
        public void AddCellSpanMaxCols(int lRowIdx, int lColIdx)
        {
            // The span runs from lColIdx to the last column on one row: with 10 columns and
            // lColIdx 3 it covers 10 - 3 + 1 = 8 columns, one-based 3 through 10.
            AddCellSpan(lRowIdx, lColIdx, 1, Spread.ActiveSheet.ColumnCount - lColIdx + 1);
        }
        public void SetWordWrap(int lRowIdx, int lColIdx, bool bWordWrap)
        {
            // Switches between two shared text types that differ only in wrapping, replacing any
            // numeric or banner type already on the cell.
            this[lRowIdx, lColIdx].CellType = bWordWrap ? WordWrapTextCellType.Value : NoWordWrapTextCellType.Value;
        }
        public void ClearColHeaders()
        {
            // Blank auto text stops the active sheet's column header from showing generated
            // labels.
            Spread.ActiveSheet.ColumnHeader.AutoText = HeaderAutoText.Blank;
        }
        public void ClearHeaders()
        {
            ClearRowHeaders();
            ClearColHeaders();
        }
        public void ClearRowHeaders()
        {
            Spread.ActiveSheet.RowHeader.AutoText = HeaderAutoText.Blank;
        }
        /// <summary>
        /// Counts rows in the inclusive range lStartRow..lEndRow whose text in lCol equals strText
        /// by case-sensitive ordinal comparison; row 0 would test the column-header cell.
        /// </summary>
        public int CountRows(string strText, int lStartRow, int lEndRow, int lCol)
        {
            int lCount = 0;
            for (int lRowIdx = lStartRow; lRowIdx <= lEndRow; lRowIdx++)
            {
                if (GetText(lRowIdx, lCol).Equals(strText))
                {
                    lCount++;
                }
            }
            return lCount;
        }
        /// <summary>
        /// A row counts once when any cell from lStartCol to lEndCol differs from strText; the
        /// break moves on to the next row at the first mismatch, so with strText "0" a row holding
        /// "0", "5", "7" adds one, not two.
        /// </summary>
        public int CountRowsNot(string strText, int lStartRow, int lEndRow, int lStartCol, int lEndCol)
        {
            int lCount = 0;
            for (int lRowIdx = lStartRow; lRowIdx <= lEndRow; lRowIdx++)
            {
                for (int lColIdx = lStartCol; lColIdx <= lEndCol; lColIdx++)
                {
                    if (!GetText(lRowIdx, lColIdx).Equals(strText))
                    {
                        lCount++;
                        break;
                    }
                }
            }
            return lCount;
        }
        public string GetText(int lRowIdx, int lColIdx)
        {
            // Returns the cell's formatted Text rather than its Value, so numeric cells give the
            // text their cell type displays.
            return this[lRowIdx, lColIdx].Text;
        }
        public void SetBanner(int lRowIdx, int lColIdx, string strBanner)
        {
            // Centred horizontally and bottom-aligned; SetBannerRight differs only in right
            // alignment.
            SetBannerAlignment(lRowIdx, lColIdx, strBanner, CellHorizontalAlignment.Center, CellVerticalAlignment.Bottom);
        }
        public void SetBannerRight(int lRowIdx, int lColIdx, string strBanner)
        {
            SetBannerAlignment(lRowIdx, lColIdx, strBanner, CellHorizontalAlignment.Right, CellVerticalAlignment.Bottom);
        }
        private void SetBannerAlignment(int lRowIdx, int lColIdx, string strBanner, CellHorizontalAlignment enumHAlign, CellVerticalAlignment enumVAlign)
        {
            // The banner gets the shared bold font and the wrapping banner text type, and the
            // value is written last, after the cell type.
            Cell oCell = this[lRowIdx, lColIdx];
            oCell.HorizontalAlignment = enumHAlign;
            oCell.VerticalAlignment = enumVAlign;
            oCell.Font = BoldFont.Value;
            oCell.CellType = BannerCellType.Value;
            oCell.Value = strBanner;
        }
        public void SetCellBorder(
            int lRowIdx,
            int lColIdx,
            int lRowIdx2,
            int lColIdx2,
            EFarPointCellBorderStyleIndex.Enum enumCellBorderSides,
            Color lColor,
            int iThickness = 1)
        {
            // OUTLINE gives one border with all four sides, cached per color in OutlineBorders and
            // shared by every range outlined in that color; any other choice builds a new border
            // each call, drawing each side whose flag is set in enumCellBorderSides.
            LineBorder border;
            if (enumCellBorderSides == EFarPointCellBorderStyleIndex.Enum.OUTLINE)
            {
                if (!OutlineBorders.Value.TryGetValue(lColor, out border))
                {
                    border = new LineBorder(lColor, iThickness, true, true, true, true);
                    OutlineBorders.Value[lColor] = border;
                }
            }
            else
            {
                border = new LineBorder(
                    lColor,
                    iThickness,
                    enumCellBorderSides.HasFlag(EFarPointCellBorderStyleIndex.Enum.LEFT),
                    enumCellBorderSides.HasFlag(EFarPointCellBorderStyleIndex.Enum.TOP),
                    enumCellBorderSides.HasFlag(EFarPointCellBorderStyleIndex.Enum.RIGHT),
                    enumCellBorderSides.HasFlag(EFarPointCellBorderStyleIndex.Enum.BOTTOM));
            }
            // The border is applied to the whole range from the four-index indexer.
            this[lRowIdx, lColIdx, lRowIdx2, lColIdx2].Border = border;
        }
        public void SetDouble(int lRowIdx, int lColIdx, double dValue, int lNumDecimalPlaces)
        {
            // With the sentinel enabled and matched, the cell becomes right-aligned text "*" and
            // no number type is set.
            if (UseDoubleArithmeticError && dValue == DoubleArithmeticError)
            {
                SetTextRight(lRowIdx, lColIdx, "*");
                return;
            }
            // One currency type exists per decimal count, shared by all cells using it:
            // SetDouble(2, 3, -1.5, 2) creates and caches a type with 2 decimals, no currency
            // symbol, "." separator and SignSymbolBefore negatives, then stores -1.5 in
            // Cells[1,2].
            if (!DoubleCellTypes.Value.TryGetValue(lNumDecimalPlaces, out CurrencyCellType type))
            {
                type = new CurrencyCellType
                {
                    DecimalPlaces = lNumDecimalPlaces,
                    Static = false,
                    ReadOnly = false,
                    EnableSubEditor = false,
                    ShowCurrencySymbol = false,
                    SpinButton = false,
                    NegativeFormat = CurrencyNegativeFormat.SignSymbolBefore,
                    DecimalSeparator = "."
                };
                DoubleCellTypes.Value[lNumDecimalPlaces] = type;
            }
            Cell cell = this[lRowIdx, lColIdx];
            cell.CellType = type;
            cell.Value = dValue;
        }
        public void SetDoubleLeft(int lRowIdx, int lColIdx, double dValue, int lNumDecimalPlaces)
        {
            SetDouble(lRowIdx, lColIdx, dValue, lNumDecimalPlaces);
            Cell cell = this[lRowIdx, lColIdx];
            // When the sentinel matched, SetDouble left the string "*" there; that cell keeps its
            // right alignment and only real numbers are moved to the left.
            if (!cell.Value.Equals("*"))
            {
                cell.HorizontalAlignment = CellHorizontalAlignment.Left;
            }
        }
        public void SetHeader(int lRowIdx, int lColIdx, string strText)
        {
            // Works on any position the indexer accepts, not only row 0 or column 0, giving it
            // non-wrapping text in the shared bold font.
            Cell cell = this[lRowIdx, lColIdx];
            cell.CellType = NoWordWrapTextCellType.Value;
            cell.Font = BoldFont.Value;
            cell.Value = strText;
        }
        public void SetLong(int lRowIdx, int lColIdx, int lValue)
        {
            // Every integer cell shares one number type with zero decimal places.
            Cell cell = this[lRowIdx, lColIdx];
            cell.CellType = LongCellType.Value;
            cell.Value = lValue;
        }
        public void SetLongColor(int lRowIdx, int lColIdx, int lValue, Color lTextColor)
        {
            // The color is applied after SetLong has set the type and value; only ForeColor
            // changes.
            SetLong(lRowIdx, lColIdx, lValue);
            this[lRowIdx, lColIdx].ForeColor = lTextColor;
        }
        public void SetLongLeft(int lRowIdx, int lColIdx, int lValue)
        {
            SetLong(lRowIdx, lColIdx, lValue);
            this[lRowIdx, lColIdx].HorizontalAlignment = CellHorizontalAlignment.Left;
        }
        public void SetPercent(int lRowIdx, int lColIdx, double dValue, int lNumDecimalPlaces)
        {
            // Same sentinel rule as SetDouble: a matching value shows as right-aligned "*".
            if (UseDoubleArithmeticError && dValue == DoubleArithmeticError)
            {
                SetTextRight(lRowIdx, lColIdx, "*");
                return;
            }
            // Percent types are cached per decimal count just like SetDouble's currency types,
            // each with FixedPoint set and "." as separator.
            if (!PercentCellTypes.Value.TryGetValue(lNumDecimalPlaces, out PercentCellType type))
            {
                type = new PercentCellType
                {
                    DecimalPlaces = lNumDecimalPlaces,
                    FixedPoint = true,
                    Static = false,
                    ReadOnly = false,
                    DecimalSeparator = "."
                };
                PercentCellTypes.Value[lNumDecimalPlaces] = type;
            }
            Cell cell = this[lRowIdx, lColIdx];
            cell.CellType = type;
            cell.Value = dValue;
        }
        public void SetText(int lRowIdx, int lColIdx, string strText)
        {
            // Plain text never wraps and replaces whatever type the cell had; SetTextColor and
            // SetTextRight call this first and then change one more property.
            Cell cell = this[lRowIdx, lColIdx];
            cell.CellType = NoWordWrapTextCellType.Value;
            cell.Value = strText;
        }
        public void SetTextColor(int lRowIdx, int lColIdx, string strText, Color lTextColor)
        {
            SetText(lRowIdx, lColIdx, strText);
            this[lRowIdx, lColIdx].ForeColor = lTextColor;
        }
        public void SetTextRight(int lRowIdx, int lColIdx, string strText)
        {
            SetText(lRowIdx, lColIdx, strText);
            this[lRowIdx, lColIdx].HorizontalAlignment = CellHorizontalAlignment.Right;
        }
        public double SumRows(int lStartRow, int lEndRow, int lCol)
        {
            // Adds up lCol over the inclusive row range from each cell's formatted text, skipping
            // cells whose text is the empty string and parsing the rest with
            // NumericHelpers.StringToDouble.
            double dSum = 0d;
            for (int lRowIdx = lStartRow; lRowIdx <= lEndRow; lRowIdx++)
            {
                string strText = GetText(lRowIdx, lCol);
                if (strText != "")
                {
                    dSum += NumericHelpers.StringToDouble(strText, false);
                }
            }
            return dSum;
        }


        /// <summary>
        /// These static lazy objects are built on first use and the same instance is assigned to
        /// every cell that uses it, across every FarpointSpreadWrapper.
        /// </summary>
        private static readonly Lazy<TextCellType> BannerCellType = new Lazy<TextCellType>(() => new TextCellType
        {
            WordWrap = true,
            Static = false,
            ReadOnly = false,
            MaxLength = int.MaxValue
        });

        private static readonly Lazy<TextCellType> NoWordWrapTextCellType = new Lazy<TextCellType>(() => new TextCellType
        {
            WordWrap = false,
            Multiline = false,
            Static = false,
            ReadOnly = false,
            MaxLength = int.MaxValue
        });
        private static readonly Lazy<TextCellType> WordWrapTextCellType = new Lazy<TextCellType>(() => new TextCellType
        {
            WordWrap = true,
            Multiline = false,
            Static = false,
            ReadOnly = false,
            MaxLength = int.MaxValue
        });
        private static readonly Lazy<NumberCellType> LongCellType = new Lazy<NumberCellType>(() => new NumberCellType
        {
            DecimalPlaces = 0,
            ReadOnly = false,
            Static = false
        });
        /// <summary>
        /// Decimal count to cell type caches, filled on first use by SetDouble and SetPercent
        /// respectively.
        /// </summary>
        private static readonly Lazy<Dictionary<int, CurrencyCellType>> DoubleCellTypes = new Lazy<Dictionary<int, CurrencyCellType>>(() => new Dictionary<int, CurrencyCellType>());
        private static readonly Lazy<Dictionary<int, PercentCellType>> PercentCellTypes = new Lazy<Dictionary<int, PercentCellType>>(() => new Dictionary<int, PercentCellType>());
        /// <summary>
        /// Color to outline border cache, filled by SetCellBorder for OUTLINE.
        /// </summary>
        private static readonly Lazy<Dictionary<Color, LineBorder>> OutlineBorders = new Lazy<Dictionary<Color, LineBorder>>(() => new Dictionary<Color, LineBorder>());
        private static readonly Lazy<GridLine> FlatGridLine = new Lazy<GridLine>(() => new GridLine(GridLineType.Flat));
        private static readonly Lazy<GridLine> NoneGridLine = new Lazy<GridLine>(() => new GridLine(GridLineType.None));
        /// <summary>
        /// Bold variant of the default system font, used by SetHeader and the banner methods.
        /// </summary>
        private static readonly Lazy<Font> BoldFont = new Lazy<Font>(() => new Font(SystemFonts.DefaultFont, FontStyle.Bold));
    }
}
