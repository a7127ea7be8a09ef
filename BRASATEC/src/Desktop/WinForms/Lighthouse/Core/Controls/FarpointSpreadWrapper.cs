/*
 * Builds tabular reports on a FarPoint spread control in two addressing styles: older methods that
 * reach a cell by explicit one-based row and column, and IReportGrid methods that write at a
 * cursor on the active sheet. The cursor flow starts with BeginWriting, which clears every sheet
 * and can add a first tab. AddTab, Write, NextColumn and LineFeed then fill cells left to right
 * and row by row, growing the sheet as they go. FinishedWriting blanks the headers, moves sheets
 * named Summary to the front and selects the first sheet. Cell formats live in static fields, so
 * every wrapper instance shares them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Shared.ReportGrid.Abstractions;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using FontStyle = System.Drawing.FontStyle;
using IBorder = FarPoint.Win.IBorder;
using LineBorder = FarPoint.Win.LineBorder;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    /// <summary>
    /// Spread control that also acts as an IReportGrid. Explicit-index methods go through the
    /// private one-based indexers, where index 0 means a header. Cursor methods use ActiveRowIndex
    /// and ActiveColumnIndex, which are zero-based, and run their work through InvokeIfRequired.
    /// </summary>
    [Obsolete("Refactor to things like Shared.ReportGrid.ClosedXml")]
    [ExcludeFromCodeCoverage]
    public class FarpointSpreadWrapper : FpSpread, IReportGrid
    {
        /// <summary>
        /// Decimal places that Write uses for double, float and formula cells when the caller
        /// passes no numericPrecision.
        /// </summary>
        private const int DefaultPrecision = 2;
        /// <summary>
        /// Static and shared by every cell of every wrapper that shows a banner, so changing one of
        /// its properties changes all of those cells at once.
        /// </summary>
        private static readonly TextCellType _bannerCellType = new TextCellType()
        {
            WordWrap = true,
            Static = false,
            ReadOnly = false,
            MaxLength = int.MaxValue
        };

        /// <summary>
        /// Shared by SetText, SetHeader and SetWordWrap(false). Like the other static cell types,
        /// one instance is assigned to many cells.
        /// </summary>
        private static readonly TextCellType _noWordWrapTextCellType = new TextCellType
        {
            WordWrap = false,
            Multiline = false,
            Static = false,
            ReadOnly = false,
            MaxLength = int.MaxValue
        };

        private static readonly TextCellType _wordWrapTextCellType = new TextCellType
        {
            WordWrap = true,
            Multiline = false,
            Static = false,
            ReadOnly = false,
            MaxLength = int.MaxValue
        };

        /// <summary>
        /// Whole-number format for SetLong. DecimalPlaces 0 makes a value such as 42 display
        /// without a fractional part.
        /// </summary>
        private static readonly NumberCellType _longCellType = new NumberCellType
        {
            DecimalPlaces = 0,
            ReadOnly = false,
            Static = false
        };

        /// <summary>
        /// Currency formats keyed by decimal places and built on first use by SetDouble. For
        /// example, a first call with 3 places creates and stores the entry for 3, and later calls
        /// with 3 reuse it.
        /// </summary>
        private static readonly Dictionary<int, CurrencyCellType> _doubleCellTypes = new Dictionary<int, CurrencyCellType>();
        /// <summary>
        /// Percent formats keyed by decimal places and filled on first use by SetPercent, in the
        /// same way as the currency cache.
        /// </summary>
        private static readonly Dictionary<int, PercentCellType> _percentCellTypes = new Dictionary<int, PercentCellType>();

        /// <summary>
        /// Four-sided outline borders that SetCellBorder caches per color, so one LineBorder
        /// instance is reused for each request with that color.
        /// </summary>
        private static readonly Dictionary<Color, LineBorder> _outlineBorders = new Dictionary<Color, LineBorder>();

        private static readonly Font _boldFont = new Font("Arial", 10, FontStyle.Bold);
        /// <summary>
        /// Invariant culture that Write applies to the number, percent and currency formats it
        /// builds. Displayed separators and symbols therefore do not follow the machine's regional
        /// settings.
        /// </summary>
        private readonly System.Globalization.CultureInfo _locale = System.Globalization.CultureInfo.InvariantCulture;

        public FarpointSpreadWrapper()
        {
            // Write builds each cell font from this control font, so this family and size are the
            // defaults for cursor-written cells.
            Font = new System.Drawing.Font("Arial", 10F, FontStyle.Regular);
        }

        /// <summary>
        /// When true, SetDouble and SetPercent show the value equal to DoubleArithmeticError as a
        /// right-aligned "*" text cell instead of a number.
        /// </summary>
        public bool UseDoubleArithmeticError { get; set; }
        public double DoubleArithmeticError { get; set; }

        public void SetColWidth(int lColIdx, double value)
        {
            // Column 0 in the one-based indexer reaches a header cell, so any lColIdx works here:
            // the cell is used only to reach its Column.
            this[0, lColIdx].Column.Width = (float)value;
        }

        /// <summary>
        /// Sets the width to the preferred width of the column's contents, which can shrink the
        /// column. Write's auto-fit only ever widens it.
        /// </summary>
        public void SetColumnAutoWidth(int oneBasedColumnIndex)
        {
            ActiveSheet.Columns[oneBasedColumnIndex-1].Width = ActiveSheet.GetPreferredColumnWidth(oneBasedColumnIndex-1);
        }

        public void SetRowAutoHeight(int oneBasedRowIndex)
        {
            ActiveSheet.Rows[oneBasedRowIndex-1].Height = ActiveSheet.GetPreferredRowHeight(oneBasedRowIndex-1);
        }

        public void AddCellSpan(int lRowIdx, int lColIdx, int lNumRows, int lNumCols)
        {
            // Converts to zero-based and clamps, so an index of 0 behaves like 1. For example, (0,
            // 3) spans from row 0, column 2.
            var row = Math.Max(lRowIdx - 1, 0);
            var col = Math.Max(lColIdx - 1, 0);
            ActiveSheet.AddSpanCell(row, col, lNumRows, lNumCols);
        }

        public void AddCellSpanMaxCols(int lRowIdx, int lColIdx)
        {
            // Spans from lColIdx to the last column. With ColumnCount 5 and lColIdx 2, the span
            // starts at zero-based column 1 and covers 5 - 2 + 1 = 4 columns, which are columns 1
            // through 4.
            AddCellSpan(lRowIdx, lColIdx, 1, ActiveSheet.ColumnCount - lColIdx + 1);
        }

        public void SetWordWrap(int lRowIdx, int lColIdx, bool bWordWrap)
        {
            // Switches between the two shared text cell types. Both keep Multiline off, so only
            // wrapping differs.
            this[lRowIdx, lColIdx].CellType = bWordWrap ? _wordWrapTextCellType : _noWordWrapTextCellType;
        }

        public void ClearColHeaders()
        {
            ActiveSheet.ColumnHeader.AutoText = HeaderAutoText.Blank;
        }

        public void ClearHeaders()
        {
            // Blanks the automatic row-header text, then clears the column headers the same way.
            ActiveSheet.RowHeader.AutoText = HeaderAutoText.Blank;
            ClearColHeaders();
        }

        /// <summary>
        /// Counts rows in the inclusive range whose text in lCol exactly equals strText. The
        /// comparison is ordinal and case-sensitive, and the indices are one-based through the
        /// indexer.
        /// </summary>
        public int CountRows(string strText, int lStartRow, int lEndRow, int lCol)
        {
            int count = 0;
            for (int row = lStartRow; row <= lEndRow; row++)
            {
                if (GetText(row, lCol).Equals(strText))
                    count++;
            }

            return count;
        }

        /// <summary>
        /// Counts rows in which at least one cell in the column range differs from strText. The
        /// break stops at the first mismatch, so each row adds at most one. Example: rows ["a","a"]
        /// and ["a","b"] with strText "a" give 1.
        /// </summary>
        public int CountRowsNot(string strText, int lStartRow, int lEndRow, int lStartCol, int lEndCol)
        {
            int count = 0;
            for (int row = lStartRow; row <= lEndRow; row++)
            {
                for (int col = lStartCol; col <= lEndCol; col++)
                {
                    if (!GetText(row, col).Equals(strText))
                    {
                        count++;
                        break;
                    }
                }
            }

            return count;
        }

        public string GetText(int lRowIdx, int lColIdx)
        {
            // Reads the displayed text, so numeric cells return their formatted form rather than
            // the raw double.
            return this[lRowIdx, lColIdx].Text;
        }

        public void SetBanner(int lRowIdx, int lColIdx, string strBanner)
        {
            // Centered horizontally and bottom-aligned, in bold with word wrap, through
            // SetBannerAlignment.
            SetBannerAlignment(lRowIdx, lColIdx, strBanner, CellHorizontalAlignment.Center, CellVerticalAlignment.Bottom);
        }

        public void SetBannerRight(int lRowIdx, int lColIdx, string strBanner)
        {
            SetBannerAlignment(lRowIdx, lColIdx, strBanner, CellHorizontalAlignment.Right, CellVerticalAlignment.Bottom);
        }

        public void SetCellBorder(int lRowIdx, int lColIdx, int lRowIdx2, int lColIdx2, FarPointCellBorderStyles enumCellBorderSides, Color lColor, int iThickness = 1 /* 1 pixel */)
        {
            LineBorder border;
            // Only the full outline is cached. Any other combination of sides gets a new
            // LineBorder built from the flag bits.
            if (enumCellBorderSides == FarPointCellBorderStyles.Outline)
            {
                if (!_outlineBorders.TryGetValue(lColor, out border))
                {
                    border = new LineBorder(lColor, iThickness, true, true, true, true);
                    _outlineBorders[lColor] = border;
                }
            }
            else
            {
                // The LineBorder constructor takes its side flags in left, top, right, bottom
                // order.
                border = new LineBorder(lColor, iThickness,
                    enumCellBorderSides.HasFlag(FarPointCellBorderStyles.Left),
                    enumCellBorderSides.HasFlag(FarPointCellBorderStyles.Top),
                    enumCellBorderSides.HasFlag(FarPointCellBorderStyles.Right),
                    enumCellBorderSides.HasFlag(FarPointCellBorderStyles.Bottom));
            }

            // Both corners are one-based through the range indexer. For example, (1, 1, 3, 4)
            // borders data cells 0,0 through 2,3.
            this[lRowIdx, lColIdx, lRowIdx2, lColIdx2].Border = border;
        }

        public void SetDouble(int lRowIdx, int lColIdx, double dValue, int lNumDecimalPlaces)
        {
            // The sentinel check comes first, so an error value never reaches the currency format
            // and is shown as the text "*".
            if (this.UseDoubleArithmeticError && dValue == DoubleArithmeticError)
            {
                this.SetTextRight(lRowIdx, lColIdx, "*");
                return;
            }

            if (!_doubleCellTypes.TryGetValue(lNumDecimalPlaces, out var currencyCellType))
            {
                // No currency symbol, no spin button, "." as separator and a leading minus sign.
                // The currency type serves here as a plain fixed-decimal number display.
                currencyCellType = new CurrencyCellType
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
                _doubleCellTypes[lNumDecimalPlaces] = currencyCellType;
            }

            var cell = this[lRowIdx, lColIdx];
            cell.CellType = currencyCellType;
            cell.Value = dValue;
        }

        public void SetDoubleLeft(int lRowIdx, int lColIdx, double dValue, int lNumDecimalPlaces)
        {
            SetDouble(lRowIdx, lColIdx, dValue, lNumDecimalPlaces);
            var cell = this[lRowIdx, lColIdx];
            // When SetDouble wrote the "*" marker, the cell keeps its right alignment. Only real
            // numbers are moved to the left.
            if (!cell.Value.Equals("*"))
            {
                cell.HorizontalAlignment = CellHorizontalAlignment.Left;
            }
            
        }

        public void SetHeader(int lRowIdx, int lColIdx, string strText)
        {
            var cell = this[lRowIdx, lColIdx];
            // Header text uses the no-wrap type with the shared bold font. It lands in whatever
            // cell the indexer maps to, so row 0 targets the column header.
            cell.CellType = _noWordWrapTextCellType;
            cell.Font = _boldFont;
            cell.Value = strText;
        }

        public void SetLong(int lRowIdx, int lColIdx, int lValue)
        {
            var cell = this[lRowIdx, lColIdx];
            cell.CellType = _longCellType;
            cell.Value = lValue;
        }

        public void SetLongLeft(int lRowIdx, int lColIdx, int lValue)
        {
            SetLong(lRowIdx, lColIdx, lValue);
            // Applied after SetLong because SetLong sets only the format and value and leaves
            // alignment untouched.
            this[lRowIdx, lColIdx].HorizontalAlignment = CellHorizontalAlignment.Left;
        }

        public void SetPercent(int lRowIdx, int lColIdx, double dValue, int lNumDecimalPlaces)
        {
            if (this.UseDoubleArithmeticError && dValue == DoubleArithmeticError)
            {
                this.SetTextRight(lRowIdx, lColIdx, "*");
                return;
            }

            if (!_percentCellTypes.TryGetValue(lNumDecimalPlaces, out var percentCellType))
            {
                // FixedPoint with DecimalPlaces keeps the number of digits after "." constant for
                // every value that uses this cached format.
                percentCellType = new PercentCellType
                {
                    DecimalPlaces = lNumDecimalPlaces,
                    FixedPoint = true,
                    Static = false,
                    ReadOnly = false,
                    DecimalSeparator = "."
                };
                _percentCellTypes[lNumDecimalPlaces] = percentCellType;
            }

            var cell = this[lRowIdx, lColIdx];
            cell.CellType = percentCellType;
            cell.Value = dValue;
        }

        public void SetText(int lRowIdx, int lColIdx, string strText)
        {
            var cell = this[lRowIdx, lColIdx];
            cell.CellType = _noWordWrapTextCellType;
            cell.Value = strText;
        }

        public void SetTextRight(int lRowIdx, int lColIdx, string strText)
        {
            SetText(lRowIdx, lColIdx, strText);
            // SetDouble and SetPercent call this for their "*" marker, so the marker always ends
            // up right-aligned.
            this[lRowIdx, lColIdx].HorizontalAlignment = CellHorizontalAlignment.Right;
        }

        /// <summary>
        /// Sums the displayed text of lCol across the inclusive row range and skips empty cells.
        /// Parsing uses the invariant culture with NumberStyles.Number, so "1,234.50" adds 1234.5.
        /// Text that is not a number throws a FormatException.
        /// </summary>
        public double SumRows(int lStartRow, int lEndRow, int lCol)
        {
            double sum = 0;
            for (int row = lStartRow; row <= lEndRow; row++)
            {
                string cellText = GetText(row, lCol);
                if (cellText != "")
                    sum += double.Parse(cellText, NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture);
            }

            return sum;
        }

        public void Clear()
        {
            this.InvokeIfRequired(() =>
            {
                // Removes every sheet. Cursor methods need a later AddTab before they have an
                // ActiveSheet to write to.
                this.Sheets.Clear();
            });
        }

        public void BeginWriting(bool addTab, string title = "")
        {
            this.InvokeIfRequired(() =>
            {
                // Overflow stays off while the report is written, and FinishedWriting turns it
                // back on.
                this.AllowCellOverflow = false;
                this.Sheets.Clear();
                if (addTab)
                {
                    // An empty or null title falls back to "Summary", which FinishedWriting later
                    // moves to the front.
                    AddTab(!string.IsNullOrEmpty(title) ? title : "Summary");
                }
            });
        }

        public void AddTab(string title = "")
        {
            this.InvokeIfRequired(() =>
            {
                // Each new sheet centers its cells vertically and turns off automatic calculation
                // and note updates.
                var sheet = new SheetView
                {
                    SheetName = title,
                    DefaultStyle =
                    {
                        VerticalAlignment = CellVerticalAlignment.Center
                    },
                    GrayAreaBackColor = System.Drawing.SystemColors.AppWorkspace,
                    AutoUpdateNotes = false,
                    AutoCalculation = false,
                    Protect = false
                };
                this.Sheets.Add(sheet);
                this.ActiveSheet = sheet;
                // Starts at one row and one column with the cursor at 0,0. NextColumn and LineFeed
                // grow the sheet from here as Write proceeds.
                this.ActiveSheet.RowCount = 1;
                this.ActiveSheet.ColumnCount = 1;
                this.ActiveSheet.ActiveRowIndex = 0;
                this.ActiveSheet.ActiveColumnIndex = 0;
            });
        }

        public void SetCurrentTab(string tabName)
        {
            this.InvokeIfRequired(() =>
            {
                // Looks the sheet up by name and puts the cursor back at its top-left cell.
                this.ActiveSheet = this.Sheets[tabName];
                this.ActiveSheet.ActiveRowIndex = 0;
                this.ActiveSheet.ActiveColumnIndex = 0;
            });
        }
        
        /// <summary>
        /// Moves the cursor to zero-based coordinates without resizing the sheet, so the position
        /// must already lie inside RowCount and ColumnCount.
        /// </summary>
        public void SetPosition(int r, int c)
        {
            this.InvokeIfRequired(() =>
            {
                this.ActiveSheet.ActiveRowIndex = r;
                this.ActiveSheet.ActiveColumnIndex = c;
            });
        }
        
        /// <summary>
        /// Zero-based row of the cursor, which is where the next Write goes.
        /// </summary>
        public int Row
        {
            get
            {
                this.InvokeIfRequired<int>(() => this.ActiveSheet.ActiveRowIndex);
                return this.ActiveSheet.ActiveRowIndex;
            }
        }

        /// <summary>
        /// Zero-based column of the cursor, which moves right by one after each Write.
        /// </summary>
        public int Column
        {
            get
            {
                this.InvokeIfRequired<int>(() => this.ActiveSheet.ActiveColumnIndex);
                return this.ActiveSheet.ActiveColumnIndex;
            }
        }

        public void Write(object? data, ReportGridContentType contentType = ReportGridContentType.None, int? numericPrecision = null,
            ReportGridAlignment horizontalAlignment = ReportGridAlignment.Left,
            ReportGridCellStyles cellStyle = ReportGridCellStyles.None, int? fontSize = null,
            ReportGridFontStyles fontStyle = ReportGridFontStyles.None, Color? fontColor = null,
            Color? cellColor = null
            )
        {
            this.InvokeIfRequired(() =>
            {
                // apply the data
                var cell = this.ActiveSheet.ActiveCell;
                // With the Formula flag, data must be a string, because it is cast directly into
                // the formula.
                if (contentType.HasFlag(ReportGridContentType.Formula))
                {
                    cell.Formula = (string)data;
                }
                else
                {
                    // Double.Epsilon acts as a marker for a missing value and is shown as the text
                    // "N/A" instead of a number.
                    if (data is double dataDouble && dataDouble == Double.Epsilon)
                    {
                        cell.Value = "N/A";
                    }
                    else
                    {
                        cell.Value = data;
                    }
                }

                // Only double, float and formula content gets a numeric format. Other values, such
                // as strings or ints, keep the sheet's default cell type.
                var precision = numericPrecision ?? DefaultPrecision;
                if ((data is double || data is float || contentType.HasFlag(ReportGridContentType.Formula)))
                {
                    // Percent takes priority over Currency when both flags are set. Neither flag
                    // gives a plain number with the chosen precision.
                    if (contentType.HasFlag(ReportGridContentType.Percent))
                    {
                        var percentCellType = new PercentCellType
                        {
                            PercentSign = "%",
                            PositiveFormat = PercentPositiveFormat.PercentAfterWithSpace,
                            DecimalPlaces = precision
                        };
                        percentCellType.SetCurrentCulture(this._locale);
                        cell.CellType = percentCellType;
                    }
                    else if (contentType.HasFlag(ReportGridContentType.Currency))
                    {
                        var currencyCellType = new CurrencyCellType
                        {
                            CurrencySymbol = _locale.NumberFormat.CurrencySymbol,
                            DecimalSeparator = _locale.NumberFormat.CurrencyDecimalSeparator,
                            DecimalPlaces = precision
                        };
                        currencyCellType.SetCurrentCulture(this._locale);
                        cell.CellType = currencyCellType;
                    }
                    else
                    {
                        var numberCellType = new NumberCellType
                        {
                            DecimalPlaces = precision
                        };
                        numberCellType.SetCurrentCulture(this._locale);
                        cell.CellType = numberCellType;
                    }
                }

                // apply rendering to the cell
                var row = this.ActiveSheet.ActiveRowIndex;
                var col = this.ActiveSheet.ActiveColumnIndex;

                // Any other alignment value leaves the cell's alignment as it was.
                switch (horizontalAlignment)
                {
                    case ReportGridAlignment.Left:
                        cell.HorizontalAlignment = CellHorizontalAlignment.Left;
                        break;
                    case ReportGridAlignment.Center:
                        cell.HorizontalAlignment = CellHorizontalAlignment.Center;
                        break;
                    case ReportGridAlignment.Right:
                        cell.HorizontalAlignment = CellHorizontalAlignment.Right;
                        break;
                    default:
                        break;
                }

                bool hasAutoFitWidth = cellStyle.HasFlag(ReportGridCellStyles.AutoFitWidth);
                bool hasAutoFitHeight = cellStyle.HasFlag(ReportGridCellStyles.AutoFitHeight);
                bool hasBorderLeft = cellStyle.HasFlag(ReportGridCellStyles.BorderLeft);
                bool hasBorderTop = cellStyle.HasFlag(ReportGridCellStyles.BorderTop);
                bool hasBorderRight = cellStyle.HasFlag(ReportGridCellStyles.BorderRight);
                bool hasBorderBottom = cellStyle.HasFlag(ReportGridCellStyles.BorderBottom);

                if (hasAutoFitWidth)
                {
                    var size = this.ActiveSheet.GetPreferredCellSize(row, col);
                    // Widens the column to 1.5 times the preferred cell width but never narrows
                    // it. For example, a 60-wide column with a 50-wide preferred size becomes
                    // max(60, 75) = 75.
                    this.ActiveSheet.Columns[col].Width = Math.Max(this.ActiveSheet.Columns[col].Width, size.Width * 1.5f);
                }

                if (hasAutoFitHeight)
                {
                    var size = this.ActiveSheet.GetPreferredCellSize(row, col);
                    // Row height grows to the preferred cell height only when that is larger than
                    // the current height.
                    this.ActiveSheet.Rows[row].Height = Math.Max(this.ActiveSheet.Rows[row].Height, size.Height);
                }

                if (hasBorderLeft || hasBorderTop || hasBorderRight || hasBorderBottom)
                {
                    // LineBorder takes its flags in left, top, right, bottom order.
                    this.ActiveSheet.ActiveCell.Border = new LineBorder(Color.Black, 1, hasBorderLeft, hasBorderTop, hasBorderRight, hasBorderBottom);
                }

                // Background color is set only when one is given, so a cell written earlier keeps
                // its color otherwise.
                if (cellColor != null)
                {
                    cell.BackColor = cellColor.Value;
                }

                if (fontSize != null)
                {
                    // The cast keeps the numeric flag values, so ReportGridFontStyles members must
                    // carry the same values as the matching FontStyle members.
                    cell.Font = new Font(this.Font.FontFamily, fontSize.Value, (FontStyle)fontStyle,
                        System.Drawing.GraphicsUnit.Point);
                }
                else
                {
                    // Without a size, the font copies the control's family and size and takes only
                    // the requested style.
                    cell.Font = new Font(this.Font, (FontStyle)fontStyle);
                }

                if (fontColor != null)
                {
                    cell.ForeColor = fontColor.Value;
                }

                // Every Write ends by advancing the cursor one column, so consecutive calls fill a
                // row from left to right.
                NextColumn();
            });
        }

        public void WriteArrayFormula(string formula, int arrayLength)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Takes zero-based start indices, unlike AddCellSpan, which takes one-based indices and
        /// clamps them.
        /// </summary>
        public void MergeCells(int startRow, int startColumn, int rowCount, int columnCount)
        {
            this.InvokeIfRequired(() =>
            {
                ActiveSheet.AddSpanCell(startRow, startColumn, rowCount, columnCount);
            });
        }

        public void SetFrozenRowColumnCounts(int rowCount = 0, int columnCount = 0)
        {
            
            // A zero or negative count leaves the existing frozen rows or columns unchanged. It
            // does not unfreeze them.
            if (rowCount > 0)
            {
                
                this.InvokeIfRequired(() =>
                {
                    
                    ActiveSheet.FrozenRowCount = rowCount;
                });
            }

            if (columnCount > 0)
            {
                
                this.InvokeIfRequired(() =>
                {
                    
                    ActiveSheet.FrozenColumnCount = columnCount;
                });
            }
        }

        public void NextColumn(int columnCount = 1)
        {
            this.InvokeIfRequired(() =>
            {
                // Grows the sheet when the target column would reach or pass ColumnCount, adding
                // columnCount columns. Example: ColumnCount 1, cursor at 0 and a step of 1 give
                // ColumnCount 2 with the cursor at 1.
                if (this.ActiveSheet.ColumnCount <= this.ActiveSheet.ActiveColumnIndex + columnCount)
                {
                    this.ActiveSheet.ColumnCount += columnCount;
                }

                this.ActiveSheet.ActiveColumnIndex += columnCount;
            });
        }

        public void LineFeed(int rowCount = 1)
        {
            this.InvokeIfRequired(() =>
            {
                // Always adds rowCount rows, even when enough rows exist, then moves down and
                // returns the cursor to column 0.
                this.ActiveSheet.RowCount += rowCount;
                this.ActiveSheet.ActiveRowIndex += rowCount;
                this.ActiveSheet.ActiveColumnIndex = 0;
            });
        }

        public void FinishedWriting()
        {
            this.InvokeIfRequired(() =>
            {

                // Every sheet passes through ActiveSheetIndex so its row and column headers can be
                // blanked.
                for (int i = 0; i < Sheets.Count; i++)
                {
                    ActiveSheetIndex = i;
                    this.ActiveSheet.RowHeader.AutoText = HeaderAutoText.Blank;
                    this.ActiveSheet.ColumnHeader.AutoText = HeaderAutoText.Blank;

                    // A sheet named exactly "Summary" is moved to index 0 while the loop runs.
                    if (ActiveSheet.SheetName == "Summary") // move the summary sheets to the front
                    {
                        Sheets.Move(i, 0);
                    }
                }
                
                this.AllowCellOverflow = true;
                // Overflow is turned back on after writing, and the first sheet is shown.
                this.ActiveSheetIndex = 0;
            });
        }

        /// <summary>
        /// Maps one-based indices to the spread's regions. Row 0 with column 0 is the sheet corner,
        /// row 0 alone is the column header, column 0 alone is the row header, and anything else is
        /// a data cell. For example, [3, 2] resolves to ActiveSheet.Cells[2, 1].
        /// </summary>
        private Cell this[int lRowIdx, int lColIdx]
        {
            get
            {
                if (lRowIdx == 0)
                {
                    if (lColIdx == 0)
                    {
                        // corner cell
                        return ActiveSheet.SheetCorner.Cells[0, 0];
                    }
                    else
                    {
                        return ActiveSheet.ColumnHeader.Cells[0, lColIdx - 1];
                    }
                }
                else
                {
                    if (lColIdx == 0)
                    {
                        return ActiveSheet.RowHeader.Cells[lRowIdx - 1, 0];
                    }
                    else
                    {
                        return ActiveSheet.Cells[lRowIdx - 1, lColIdx - 1];
                    }
                }
            }
        }

        /// <summary>
        /// Range form of the one-based indexer. The start corner picks the region as above, and the
        /// end corner is always reduced by one. For example, [1, 1, 3, 4] resolves to Cells[0, 0,
        /// 2, 3].
        /// </summary>
        private Cell this[int lRowIdx, int lColIdx, int lRowIdx2, int lColIdx2]
        {
            get
            {
                if (lRowIdx == 0)
                {
                    if (lColIdx == 0)
                    {
                        // corner cell
                        return ActiveSheet.SheetCorner.Cells[0, 0, lRowIdx2 - 1, lColIdx2 - 1];
                    }
                    else
                    {
                        return ActiveSheet.ColumnHeader.Cells[0, lColIdx - 1, lRowIdx2 - 1, lColIdx2 - 1];
                    }
                }
                else
                {
                    if (lColIdx == 0)
                    {
                        return ActiveSheet.RowHeader.Cells[lRowIdx - 1, 0, lRowIdx2 - 1, lColIdx2 - 1];
                    }
                    else
                    {
                        return ActiveSheet.Cells[lRowIdx - 1, lColIdx - 1, lRowIdx2 - 1, lColIdx2 - 1];
                    }
                }
            }
        }

        private void SetBannerAlignment(int lRowIdx, int lColIdx, string strBanner, CellHorizontalAlignment enumHAlign, CellVerticalAlignment enumVAlign)
        {
            var cell = this[lRowIdx, lColIdx];
            cell.HorizontalAlignment = enumHAlign;
            cell.VerticalAlignment = enumVAlign;
            cell.Font = _boldFont;
            // Shared banner cell type with word wrap, so long banner text wraps inside the cell.
            cell.CellType = _bannerCellType;
            cell.Value = strBanner;
        }
    }
}
