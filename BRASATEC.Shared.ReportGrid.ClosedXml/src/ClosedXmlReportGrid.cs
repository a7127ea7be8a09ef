using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ClosedXML.Excel;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.ReportGrid.Abstractions;
using BRASATEC.Shared.UniqueLabelManager;

namespace BRASATEC.Shared.ReportGrid.ClosedXml
{
    public class ClosedXmlReportGrid : IReportGrid
    {
        private const int DefaultPrecision = 2;

        #region private members

        private int _row = 1;
        private int _column = 1;
        private IXLWorksheet _currentSheet;
        private readonly CultureInfo _locale = CultureInfo.InvariantCulture;
        private readonly Dictionary<int, SortedSet<int>> _autoWidthColumnRows = new Dictionary<int, SortedSet<int>>();

        #endregion

        public int MaxAutoWidthCharacters { get; set; } = 40;

        #region constructor

        public ClosedXmlReportGrid(CultureInfo locale)
        {
            _locale = locale;
            Workbook = new XLWorkbook();
        }
        #endregion

        public IEnumerable<string> TabLabels => Workbook.Worksheets.Select(s => s.Name);

        public XLWorkbook Workbook { get; private set; }

        public void MoveTab(int oldIndex, int newIndex)
        {
            // oldIndex is zero-based, but Position is one-based, so newIndex is shifted by one.
            Workbook.Worksheets.ElementAt(oldIndex).Position = newIndex + 1;
        }

        internal static string ToCellRef(int row, int col, bool anchorRow = false, bool anchorCol = false)
        {
            // Helper function to translate the column number to Excel column A, B, C, ..., AA, etc.
            string GetExcelColumnName(int s)
            {

                // Bijective base 26 with no zero digit: 1 is A, 26 is Z, 27 is AA, and 28 is AB.
                // Subtracting 1 before the modulo makes Z come out as 25 and not 0. A column of 0
                // or less yields an empty name.
                var columnNumber = s;
                var sDivisor = 26;
                var columnName = string.Empty;

                while (columnNumber > 0)
                {
                    var modulo = (columnNumber - 1) % sDivisor;
                    columnName = Convert.ToChar('A' + modulo) + columnName;
                    columnNumber = (columnNumber - modulo) / sDivisor;
                }

                return columnName;
            }

            return $"{(anchorCol ? @"$" : "")}{GetExcelColumnName(col)}{(anchorRow ? @"$" : "")}{row}";
        }

        internal static string ToCellRef(string sheetname, int row, int col, bool anchorRow = false, bool anchorCol = false)
        {
            // Only spaces trigger the quotes. Any other name is emitted bare.
            if (sheetname.Contains(' ')) {
                return "'" + sheetname + "'!" + ToCellRef(row, col, anchorRow, anchorCol);
            }
            return sheetname + "!" + ToCellRef(row, col, anchorRow, anchorCol);
        }
        public void Clear()
        {
            while (Workbook.Worksheets.Count > 0) Workbook.Worksheets.Delete(0);
        }

        /// <summary>
        /// This clears the Grid and optionally adds a tab.
        /// </summary>
        public void BeginWriting(bool addTab, string title = "")
        {
            // Clear leaves _currentSheet pointing at the deleted sheet and does not reset the
            // position or the auto-width rows, so callers write only after AddTab or with addTab
            // set.
            Clear();
            if (addTab)
            {
                AddTab(title);
            }
        }

        /// <summary>
        /// This adds a new tab to be written to.
        /// </summary>
        public void AddTab(string title = "")
        {
            // Auto widths are recorded per sheet against _currentSheet. They must be applied
            // before switching sheets, or they would be lost or land on the wrong sheet.
            if (_currentSheet != null) { ApplyAutoWidths(); }

            title = string.IsNullOrWhiteSpace(title) ? $@"Tab{Workbook.Worksheets.Count + 1}" : title;

            // Remove illegal characters
            title = title.StripAll(':', '\\', '/', '?', '*', '[', ']');

            // Make sure we are within the length limit, before uniquifying:
            if (title.Length > 25)
                title = title.Substring(0, 25);

            //NOTE: Worksheet names can be a maximum of 31 characters long.
            var labeller = new UniqueLabelManager.UniqueLabelManager();

            // Must add this way, since Worksheet.Name gets underscores instead of : \ * etc.
            labeller.AddRange(Workbook.Worksheets.Select(s => s.Name), true);

            // Uniqueify may append characters, and the 25-character cut above leaves room for that
            // within the 31-character worksheet name limit.
            title = labeller.Uniqueify(title);

            _currentSheet = Workbook.AddWorksheet(title);
            _row = 1;
            _column = 1;
            // This runs after the sheet is created, so the next writes start at A1 of the new tab
            // with no auto-width rows left over.
            _autoWidthColumnRows.Clear();
        }

        /// <summary>
        /// This changes the current tab to tabName
        /// </summary>
        /// <param name="tabName">The name of the tab you want to set as current.</param>
        public void SetCurrentTab(string tabName)
        {
            // When no tab matches, _currentSheet becomes null and any later write throws.
            // Auto-width rows recorded so far are not applied or cleared here, so they stay
            // attached to whichever sheet is current at the next AddTab or FinishedWriting.
            _currentSheet = Workbook.Worksheets.FirstOrDefault(ws => ws.Name == tabName);
            _row = 1;
            _column = 1;
        }

        /// <summary>
        /// This sets the position of the current location within the grid.
        /// Zero based.
        /// </summary>
        public void SetPosition(int r, int c)
        {
            // The public coordinates are zero-based and stored one-based for ClosedXML. Row and
            // Column undo the shift.
            _row = r + 1;
            _column = c + 1;
        }

        public int Row => _row - 1;

        public int Column => _column - 1;

        /// <summary>
        /// This writes objects to a grid within a worksheet position.
        /// </summary>
        public void Write(object data, ReportGridContentType contentType = ReportGridContentType.UnformattedNumber, int? numericPrecision = null, ReportGridAlignment horizontalAlignment = ReportGridAlignment.Default, ReportGridCellStyles cellStyle = ReportGridCellStyles.Default, int? fontSize = null, ReportGridFontStyles fontStyle = ReportGridFontStyles.Default, System.Drawing.Color? fontColor = null, System.Drawing.Color? cellColor = null)
        {
            // Local function: Get the number format string for Excel (to indicate precision, etc.)
            string GetNumericFormatString(int precision, CultureInfo locale)
            {
                // Excel format codes always use a comma for grouping and a dot for the decimal
                // point, with two digits after the point unless numericPrecision says otherwise.
                // For example, with precision 2 the result is "#,##0.00".
                if (precision == 0)
                {
                    return "#,##0";
                }
                else
                {
                    return "#,##0." + new string('0', precision);
                }
            }

            // Local function: Get the number format string for percentages
            string GetPercentageFormatString(int precision, CultureInfo locale)
            {
                if (precision == 0)
                {
                    return $"#0%";
                }
                else
                {
                    return $"#0.{new string('0', precision)}%";
                }
            }

            // Local function: Get the number format string for currency, e.g. €#,##0.00
            string GetCurrencyFormatString(int precision, CultureInfo locale)
            {
                var ret = locale.NumberFormat.CurrencySymbol;
                // The plain dollar sign is emitted bare, and any other symbol is wrapped in [$...]
                // so the format code treats it as a literal currency symbol.
                if (ret != "$")
                {
                    // Non-dollar symbols need [$sigil] to display correctly in Excel
                    ret = "[$" + locale.NumberFormat.CurrencySymbol + "]";
                }
                ret += "#";
                // One separator plus hash group is written per entry in CurrencyGroupSizes. For
                // example, with sizes {3}, the text "$" becomes "$#,###" and then "$#,##0" once
                // the last hash is swapped for a zero. An empty sizes array makes the zero replace
                // the final "#" itself.
                for (var i = 0; i < locale.NumberFormat.CurrencyGroupSizes.Length; i++)
                {
                    ret += "," + new string('#', locale.NumberFormat.CurrencyGroupSizes[i]);
                }
                ret = ret.Remove(ret.Length - 1, 1) + '0'; // Then the last numeral is a zero (no hash mark)
                if (precision > 0)
                {
                    ret += ".";
                    ret += new string('0', precision); // Then the right hand side of the zero is zero
                }
                return ret;
            }
            var cell = _currentSheet.Cell(_row, _column);
            // With the Formula flag, data must be a string, or the cast throws.
            if (contentType.HasFlag(ReportGridContentType.Formula))
            {
                cell.FormulaA1 = (string)data;
            }
            else if (data is double)
            {
                var d = (double)data;

                // We use a short value to mark the not available value..
                if (d == double.Epsilon)
                    cell.Value = @"N/A";
                else
                    cell.Value = d;
            }
            else if (data is float)
            {
                var f = (float)data;

                // We use a short value to mark the not available value..
                if (f == float.Epsilon)
                    cell.Value = @"N/A";
                else
                    cell.Value = f;
            }
            else if (data is int)
            {
                var i = (int)data;
                cell.Value = i;
            }
            else if (data is long)
            {
                var l = (long)data;
                cell.Value = l;
            }
            else if (data is string)
            {
                var s = (string)data;
                cell.Value = s;
            }
            else if (data is bool)
            {
                var b = (bool)data;
                cell.Value = b;
            }
            else if (data is DateTime)
            {
                var d = (DateTime)data;
                cell.Value = d;
            }
            else
                cell.Value = data?.ToString() ?? string.Empty;

            var precision = numericPrecision ?? DefaultPrecision;

            // Formulas get the numeric formats too, since their result type is not known here. Int
            // and long values skip precision and stay General.
            if (data is double || data is float || contentType.HasFlag(ReportGridContentType.Formula))
            {
                if (contentType.HasFlag(ReportGridContentType.Percentage))
                {
                    cell.Style.NumberFormat.Format = GetPercentageFormatString(precision, _locale);
                }
                else if (contentType.HasFlag(ReportGridContentType.Currency))
                {
                    cell.Style.NumberFormat.Format = GetCurrencyFormatString(precision, _locale);
                }
                else
                {
                    cell.Style.NumberFormat.Format = GetNumericFormatString(precision, _locale);
                }
            }
            else if (data is int || data is long)
            {
                cell.Style.NumberFormat.Format = "General";
            }
            else if (data is string && cell.DataType == XLDataType.DateTime)
            {
                // We detected the cell as a DateTime - but not actually a datetime object. We want left-aligned strings (e.g. aliases that are dates)to have their
                // strings left-aligned. Excel doesn't do that, so we prefix with an apostrophe.
                cell.Value = $"'{data}";
            }

            switch (horizontalAlignment)
            {
                case ReportGridAlignment.Left:
                    cell.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                    break;
                case ReportGridAlignment.Center:
                    cell.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    break;
                case ReportGridAlignment.Right:
                    cell.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;
                    break;
            }

            // Widths are not fitted per write. Only the row is recorded, and fitting happens in
            // ApplyAutoWidths when the tab changes or writing finishes.
            if (cellStyle.HasFlag(ReportGridCellStyles.WidthAutofit))
            {
                if (!_autoWidthColumnRows.TryGetValue(_column, out var rows))
                {
                    _autoWidthColumnRows[_column] = rows = new SortedSet<int>();
                }
                rows.Add(_row);
            }
            if (cellStyle.HasFlag(ReportGridCellStyles.HeightAutofit))
            {
                // The row height is fitted to whatever is already in the row at this point, and
                // later writes to the same row are not reflected.
                cell.WorksheetRow().AdjustToContents();
            }

            #region Borders

            if (cellStyle.HasFlag(ReportGridCellStyles.Left))
            {
                cell.Style.Border.LeftBorder = XLBorderStyleValues.Thin;
                cell.Style.Border.LeftBorderColor = XLColor.Black;
            }
            if (cellStyle.HasFlag(ReportGridCellStyles.Right))
            {
                cell.Style.Border.RightBorder = XLBorderStyleValues.Thin;
                cell.Style.Border.RightBorderColor = XLColor.Black;
            }
            if (cellStyle.HasFlag(ReportGridCellStyles.Top))
            {
                cell.Style.Border.TopBorder = XLBorderStyleValues.Thin;
                cell.Style.Border.TopBorderColor = XLColor.Black;
            }
            if (cellStyle.HasFlag(ReportGridCellStyles.Bottom))
            {
                cell.Style.Border.BottomBorder = XLBorderStyleValues.Thin;
                cell.Style.Border.BottomBorderColor = XLColor.Black;
            }

            #endregion

            if (cellColor != null)
            {
                cell.Style.Fill.BackgroundColor = XLColor.FromColor(cellColor.Value);
            }

            if (fontSize.HasValue)
            {
                cell.Style.Font.SetFontSize(fontSize.Value);
            }

            #region Font Styles

            if (fontStyle.HasFlag(ReportGridFontStyles.Bold))
            {
                cell.Style.Font.SetBold();
            }
            if (fontStyle.HasFlag(ReportGridFontStyles.Italic))
            {
                cell.Style.Font.SetItalic();
            }
            if (fontStyle.HasFlag(ReportGridFontStyles.StrikeThrough))
            {
                cell.Style.Font.SetStrikethrough();
            }
            if (fontStyle.HasFlag(ReportGridFontStyles.Underline))
            {
                cell.Style.Font.SetUnderline();
            }
            if (fontColor != null)
            {
                cell.Style.Font.FontColor = XLColor.FromColor(fontColor.Value);
            }

            #endregion

            // Move to next horizontal cell to the right ready for next write..
            NextColumn();
        }

        /// <summary>
        /// Writes an array formula e.g. {=COUNTDISTINCT(IF(A2:A8 = B1, A1:A8))}
        /// </summary>
        public void WriteArrayFormula(string formula, int arrayLength)
        {
            // e.g. array formula = COUNTIF(A1:H1,">0")
            _currentSheet.Range(_row, _column, _row, _column + arrayLength - 1).FormulaArrayA1 = formula;
            // Set position to next free Column
            NextColumn(arrayLength);
        }

        /// <summary>
        /// This merges cells together starting from zero based column, row and merging columnCount x rowCount cells.
        /// </summary>
        public void MergeCells(int startRow, int startColumn, int rowCount, int columnCount)
        {
            // Note Excel is one-based and we use zero-based so shift by one.
            var range = _currentSheet.Range(ToCellRef(startRow+1, startColumn+1) + ":" + ToCellRef(startRow+rowCount, startColumn+columnCount));
            _currentSheet.MergedRanges.Add(range);
        }

        /// <summary>
        /// This freezes the first columns and rows.
        /// </summary>
        public void SetFrozenRowColumnCounts(int rowCount = 0, int columnCount = 0)
        {
            if (rowCount > 0)
            {
                _currentSheet.SheetView.FreezeRows(rowCount);
            }
            if (columnCount > 0)
            {
                _currentSheet.SheetView.FreezeColumns(columnCount);
            }
        }

        /// <summary>
        /// This increases the current column position by columnCount.
        /// </summary>
        public void NextColumn(int columnCount = 1)
        {
            _column += columnCount;
        }

        /// <summary>
        /// This moves the current position down by rowCount and resets the column to the first column.
        /// </summary>
        public void LineFeed(int rowCount = 1)
        {
            _row += rowCount;
            _column = 1;
        }

        /// <summary>
        /// This does stuff that needs to be done before the file is exported.
        /// </summary>
        public void FinishedWriting()
        {
            // The current tab's recorded auto widths are only applied here or by AddTab, so this
            // must be called before the workbook is saved.
            ApplyAutoWidths();
        }

        private void ApplyAutoWidths()
        {
            if (_currentSheet == null) { return; }
            foreach (var keyValuePair in _autoWidthColumnRows)
            {
                var column = _currentSheet.Column(keyValuePair.Key);
                double columnMaxWidth = 0;
                var groupMinRow = -1;
                // Starting at int.MinValue means the first row can never equal lastRow + 1, so it
                // always opens a block. groupMinRow of -1 marks that no block has been opened yet.
                var lastRow = int.MinValue;
                // Each column's flagged rows are a sorted set, so a gap between consecutive
                // entries starts a new block. Each contiguous block is fitted separately, and the
                // widest result is kept. For example, rows {2,3,4,9,10} give the blocks 2-4 and
                // 9-10.
                foreach (var row in keyValuePair.Value)
                {
                    if (row != lastRow + 1)
                    {
                        if (groupMinRow >= 0)
                        {
                            column.AdjustToContents(groupMinRow, lastRow);
                            // column.Width changes with each AdjustToContents call, so it is read
                            // right after the call and the running maximum is kept.
                            columnMaxWidth = Math.Max(columnMaxWidth, column.Width);
                        }
                        groupMinRow = row;
                    }
                    lastRow = row;
                }
                // The last block has no following gap to close it, so it is fitted here after the
                // loop.
                if (groupMinRow >= 0)
                {
                    column.AdjustToContents(groupMinRow, lastRow);
                    columnMaxWidth = Math.Max(columnMaxWidth, column.Width);
                }

                // A zero width means no block produced a width, and then the column's width is not
                // set here. The cap applies only when MaxAutoWidthCharacters is positive, so zero
                // or less disables it.
                if (columnMaxWidth > 0)
                {
                    if (MaxAutoWidthCharacters > 0)
                    {
                        columnMaxWidth = Math.Min(columnMaxWidth, MaxAutoWidthCharacters);
                    }
                    column.Width = columnMaxWidth;
                }
            }
            // The recorded rows belong to the current sheet only. They are cleared so they are
            // never applied to the next tab's columns.
            _autoWidthColumnRows.Clear();
        }
    }
}
