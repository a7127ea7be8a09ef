/*
 * Writes a report into an Infragistics Excel workbook one cell at a time. A cursor (Row, Column)
 * moves right after each write and returns to column 0 on a line feed or a new tab. Callers start
 * with BeginWriting, add sheets with AddTab, and write values with Write or WriteArrayFormula.
 * Each write can set number formats, alignment, borders, fills and fonts. Writing ends with
 * FinishedWriting. Cells flagged AutoWidth are recorded per column, and when the tab is left or
 * writing ends, their text is measured with WPF typography to set column widths in pixels. Static
 * helpers rebuild every number format in a workbook for a new precision or locale.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using BRASATEC.Extensions.Core;
using Infragistics.Documents.Excel;
using BRASATEC.Shared.ReportGrid.Abstractions;
using BRASATEC.Shared.UniqueLabelManager;
using Color = System.Drawing.Color;
using FontFamily = System.Windows.Media.FontFamily;
using Brushes = System.Windows.Media.Brushes;

namespace BRASATEC.Desktop.Wpf.ReportGrid.Infragistics {
    public class ReportGridWorkbook : IReportGrid {
        const int DefaultPrecision = 2;
        readonly WorksheetCollection _sheets;
        readonly CultureInfo _locale;
        /// <summary>
        /// Maps a column index to the rows written on the current sheet with the AutoWidth style.
        /// ApplyAutoWidths reads this map and then empties it.
        /// </summary>
        private readonly Dictionary<int, System.Collections.Generic.SortedSet<int>> _autoWidthColumnRows = new();

        public Workbook Workbook { get; private set; }
        public Worksheet CurrentSheet { get; private set; }

        /// <summary>
        /// Caps an auto width at this many widths of the digit 0, plus cell padding; zero or less
        /// removes the cap.
        /// </summary>
        public int MaxAutoWidthCharacters { get; set; } = 40;
        /// <summary>
        /// Extra width, counted in widths of the digit 0 and scaled by DPI, added to each auto
        /// width when positive.
        /// </summary>
        public double AutoWidthPaddingCharacters { get; set; } = 0.2;
        /// <summary>
        /// Effective DPI scale (1.0 = 96 DPI, 1.25 = 120 DPI, 1.5 = 144 DPI).
        /// When null, falls back to measuring the primary monitor.
        /// Callers with a rendering context should supply their own DPI.
        /// </summary>
        public double? DpiScale { get; set; }

        private const string DefaultFontFamily = "Calibri";
        private const double DefaultFontPointSize = 11.0;
        /// <summary>
        /// Shared by every measurement, so measured widths always assume Calibri, whatever font the
        /// cell actually uses.
        /// </summary>
        private static readonly FontFamily DefaultFontFamilyInstance = new FontFamily(DefaultFontFamily);
        private const double CellHorizontalPaddingPixels = 5.0;

        /// <summary>
        /// Creates an empty workbook in the given format. The locale sets the workbook culture and
        /// the currency format strings. No sheet exists until BeginWriting or AddTab adds one.
        /// </summary>
        public ReportGridWorkbook(CultureInfo locale, WorkbookFormat format = WorkbookFormat.Excel2007) {
            _locale = locale;
            Workbook = new Workbook {
                Culture = locale,
            };
            Workbook.SetCurrentFormat(format);
            _sheets = Workbook.Worksheets;
        }

        /// <summary>
        /// Wraps an existing workbook and takes its culture as the locale; CurrentSheet stays null
        /// until AddTab or SetCurrentTab runs.
        /// </summary>
        public ReportGridWorkbook(Workbook book) {
            _locale = book.Culture;
            Workbook = book;
            _sheets = Workbook.Worksheets;
        }
        /// <summary>
        /// Only the sheet collection is emptied; CurrentSheet and the cursor are not reset here.
        /// </summary>
        public void Clear() {
            _sheets.Clear();
        }

        /// <summary>
        /// With addTab false, AddTab or SetCurrentTab has to follow before any Write.
        /// </summary>
        public void BeginWriting(bool addTab, string title = "") {
            Clear();
            if (addTab) {
                AddTab(title);
            }
        }

        /// <summary>
        /// Auto fit column widths and start next tab
        /// </summary>
        public void AddTab(string title = "") {
            // Widths for the sheet being left are applied first, because its pending rows are
            // cleared further down.
            if (CurrentSheet != null) {
                ApplyAutoWidths();
            }

            if(string.IsNullOrEmpty(title)) {
                // A blank title becomes Tab plus the next sheet number, e.g. Tab3 when two sheets
                // already exist.
                title = $"Tab{_sheets.Count + 1}";
            }
            // Characters that Excel forbids in sheet names are removed, and the result is cut to
            // 25 characters.
            title = title.StripAll(':', '\\', '/', '?', '*', '[', ']');
            if (title.Length > 25) {
                title = title.Substring(0, 25);
            }
            // The current sheet names are loaded into UniqueLabelManager before Uniqueify adjusts
            // the title against them.
            var uni = new UniqueLabelManager(null, false, false, null);
            uni.AddRange(_sheets.Select(s => s.Name), true);
            title = uni.Uniqueify(title, true);

            CurrentSheet = _sheets.Add(title);
            Row = 0;
            Column = 0;
            CurrentSheet.DisplayOptions.ShowRowAndColumnHeaders = true;
            CurrentSheet.DisplayOptions.ShowGridlines = true;
            // Pending auto-width rows belonged to the previous sheet and were already applied
            // above.
            _autoWidthColumnRows.Clear();
        }

        /// <summary>
        /// Switches to an existing sheet by name and moves the cursor back to row 0, column 0.
        /// Pending auto-width rows are not cleared here.
        /// </summary>
        public void SetCurrentTab(string tabName) {
            CurrentSheet = _sheets[tabName];
            Row = 0;
            Column = 0;
            CurrentSheet.DisplayOptions.ShowRowAndColumnHeaders = true;
            CurrentSheet.DisplayOptions.ShowGridlines = true;
        }

        /// <summary>
        /// Moves the zero-based cursor without any bounds check.
        /// </summary>
        public void SetPosition(int r, int c) {
            Row = r;
            Column = c;
        }
        public int Row { get; private set; }
        public int Column { get; private set; }

        /// <summary>
        /// Writes one value at the cursor, formats it, and moves one column right. For a formula,
        /// data must be a string. Doubles, floats and formulas get a grouped number format at
        /// numericPrecision, which defaults to 2. The Percentage flag replaces that format, and the
        /// Currency flag then replaces it again, so Currency wins when both flags are set.
        /// </summary>
        public void Write(object data, ReportGridContentType contentType = ReportGridContentType.General, int? numericPrecision = null, ReportGridAlignment horizontalAlignment = ReportGridAlignment.Left, ReportGridCellStyles cellStyle = ReportGridCellStyles.None, int? fontSize = null, ReportGridFontStyles fontStyle = ReportGridFontStyles.None,
            Color? fontColor = null, Color? cellColor = null) {
            var cell = CurrentSheet.Rows[Row].Cells[Column];
            if (((ReportGridContentType)contentType).HasFlag(ReportGridContentType.Formula)) {
                cell.ApplyFormula((string)data);
            } else {
                // double.Epsilon serves as a marker for a missing value and is written as text.
                if(data is double numberValue && numberValue == double.Epsilon) {
                    cell.Value = "N/A"; // left aligned instead of a right aligned number
                } else {
                    cell.Value = data;
                }
            }
            var precision = numericPrecision ?? DefaultPrecision;
            // Integers and other types keep the cell's existing number format.
            if (data is double || data is float || ((ReportGridContentType)contentType).HasFlag(ReportGridContentType.Formula)) {
                cell.CellFormat.FormatOptions = WorksheetCellFormatOptions.ApplyNumberFormatting;
                cell.CellFormat.FormatString = GetNumericFormatString(precision, _locale);
                if (((ReportGridContentType)contentType).HasFlag(ReportGridContentType.Percentage)) {
                    cell.CellFormat.FormatString = GetPercentageFormatString(precision, _locale);
                }
                if (((ReportGridContentType)contentType).HasFlag(ReportGridContentType.Currency)) {
                    cell.CellFormat.FormatString = GetCurrencyFormatString(precision, _locale);
                }
            }
            // Any other alignment value leaves the cell's alignment unchanged.
            switch (horizontalAlignment) {
                case ReportGridAlignment.Left:
                    cell.CellFormat.Alignment = HorizontalCellAlignment.Left;
                    break;
                case ReportGridAlignment.Center:
                    cell.CellFormat.Alignment = HorizontalCellAlignment.Center;
                    break;
                case ReportGridAlignment.Right:
                    cell.CellFormat.Alignment = HorizontalCellAlignment.Right;
                    break;
            }
            // The cell is remembered for width measurement when the tab is finished; the SortedSet
            // ignores a duplicate row.
            if (((ReportGridCellStyles)cellStyle).HasFlag(ReportGridCellStyles.AutoWidth)) {
                if (!_autoWidthColumnRows.TryGetValue(Column, out var rows)) {
                    _autoWidthColumnRows[Column] = rows = new SortedSet<int>();
                }
                rows.Add(Row);
            }
            if (((ReportGridCellStyles)cellStyle).HasFlag(ReportGridCellStyles.ShrinkToFit)) {
                // ShrinkToFit is set on the whole row's format, not only on this cell.
                CurrentSheet.Rows[Row].CellFormat.ShrinkToFit = ExcelDefaultableBoolean.True;
            }
            if (((ReportGridCellStyles)cellStyle).HasFlag(ReportGridCellStyles.ThickLeftBorder)) {
                cell.CellFormat.LeftBorderStyle = CellBorderLineStyle.Thick;
                cell.CellFormat.LeftBorderColorInfo = new WorkbookColorInfo(Color.Black);
            }
            if (((ReportGridCellStyles)cellStyle).HasFlag(ReportGridCellStyles.ThickRightBorder)) {
                cell.CellFormat.RightBorderStyle = CellBorderLineStyle.Thick;
                cell.CellFormat.RightBorderColorInfo = new WorkbookColorInfo(Color.Black);
            }
            if (((ReportGridCellStyles)cellStyle).HasFlag(ReportGridCellStyles.ThickTopBorder)) {
                cell.CellFormat.TopBorderStyle = CellBorderLineStyle.Thick;
                cell.CellFormat.TopBorderColorInfo = new WorkbookColorInfo(Color.Black);
            }
            if (((ReportGridCellStyles)cellStyle).HasFlag(ReportGridCellStyles.ThinBottomBorder)) {
                cell.CellFormat.BottomBorderStyle = CellBorderLineStyle.Thin;
                cell.CellFormat.BottomBorderColorInfo = new WorkbookColorInfo(Color.Black);
            }
            if (((ReportGridFontStyles)fontStyle).HasFlag(ReportGridFontStyles.Bold)) {
                cell.CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
            }
            if (((ReportGridFontStyles)fontStyle).HasFlag(ReportGridFontStyles.Italic)) {
                cell.CellFormat.Font.Italic = ExcelDefaultableBoolean.True;
            }
            if (cellColor.HasValue) {
                cell.CellFormat.Fill = CellFill.CreateSolidFill(cellColor.Value);
            }
            // A size of 12 is stored as 240; ApplyAutoWidths divides by 20 to get points back.
            if (fontSize.HasValue) {
                cell.CellFormat.Font.Height = fontSize.Value * 20; // font size must be in twips
            }
            if (((ReportGridFontStyles)fontStyle).HasFlag(ReportGridFontStyles.Strikethrough)) {
                cell.CellFormat.Font.Strikeout = ExcelDefaultableBoolean.True;
            }
            if (fontColor.HasValue) {
                cell.CellFormat.Font.ColorInfo = new WorkbookColorInfo(fontColor.Value);
            }
            NextColumn();
        }

        public void WriteArrayFormula(string formula, int arrayLength) {
            // The array covers arrayLength cells to the right on the current row, e.g. column 2
            // with length 3 covers columns 2 to 4. The cursor then moves past them.
            var region = new WorksheetRegion(CurrentSheet, Row, Column, Row, Column + arrayLength - 1);
            region.ApplyArrayFormula(formula);
            NextColumn(arrayLength);
        }

        public void MergeCells(int startRow, int startColumn, int rowCount, int columnCount) {
            // Counts become inclusive end indexes: start row 1 with 2 rows ends at row 2. The
            // cursor does not move.
            CurrentSheet.MergedCellsRegions.Add(startRow, startColumn, startRow + rowCount - 1, startColumn + columnCount - 1);
        }

        public void SetFrozenRowColumnCounts(int rowCount = 0, int columnCount = 0) {
            // A zero or negative count leaves the existing frozen setting as it is.
            if(rowCount > 0) {
                CurrentSheet.DisplayOptions.FrozenPaneSettings.FrozenRows = rowCount;
            }
            if (columnCount > 0) {
                CurrentSheet.DisplayOptions.FrozenPaneSettings.FrozenColumns = columnCount;
            }
        }

        public void NextColumn(int columnCount = 1) => Column += columnCount;

        /// <summary>
        /// Moves down iNumRows rows and back to column 0.
        /// </summary>
        public void LineFeed(int iNumRows = 1) {
            Row += iNumRows;
            Column = 0;
        }

        /// <summary>
        /// Applies auto widths for the last sheet, because AddTab handles only the sheets being
        /// left.
        /// </summary>
        public void FinishedWriting() {
            ApplyAutoWidths();
        }

        /// <summary>
        /// Within each recorded column, a text is measured only if it has more characters than
        /// every earlier text there. This keeps the number of WPF measurements down, but a shorter
        /// text with wider glyphs is not considered.
        /// </summary>
        private void ApplyAutoWidths() {
            if (CurrentSheet == null) {
                return;
            }

            // The width of the digit 0 at 11 pt regular is the character unit for padding and the
            // cap; a non-positive result falls back to 1.
            double unitWidth = MeasureTextWidth("0", DefaultFontPointSize, false, false);
            if (unitWidth <= 0) {
                unitWidth = 1.0;
            }
            // An explicit DpiScale takes priority; otherwise the primary monitor is queried once
            // per call.
            double dpi = DpiScale ?? DpiHelper.GetPrimaryMonitorScale();

            foreach (var kvp in _autoWidthColumnRows) {
                double maxWidth = 0.0;
                int longestLength = -1;

                foreach (var r in kvp.Value) {
                    var row = CurrentSheet.Rows[r];
                    string cellText = row.GetCellText(kvp.Key);
                    if (string.IsNullOrEmpty(cellText) || cellText.Length <= longestLength) {
                        continue;
                    }
                    longestLength = cellText.Length;
                    var font = row.Cells[kvp.Key].CellFormat.Font;
                    // Font.Height is in twips. A height under 20 (one point) means no explicit
                    // size, so 11 pt is used; e.g. 240 twips gives 12 pt.
                    double size = font.Height >= 20 ? font.Height / 20.0 : DefaultFontPointSize;
                    bool isBold = font.Bold == ExcelDefaultableBoolean.True;
                    bool isItalic = font.Italic == ExcelDefaultableBoolean.True;

                    maxWidth = Math.Max(maxWidth, MeasureTextWidth(cellText, size, isBold, isItalic));
                }

                if (maxWidth <= 0) {
                    continue;
                }

                // Example: a 100 px text with unitWidth 7 and dpi 1.25 gives 100 + 5 + 0.2 × 7 ×
                // 1.25 = 106.75 px. The cap is 40 × 7 + 5 = 285 px, which is not scaled by DPI.
                double width = maxWidth + CellHorizontalPaddingPixels;
                if (AutoWidthPaddingCharacters > 0) {
                    width += (AutoWidthPaddingCharacters * unitWidth * dpi);
                }
                if (MaxAutoWidthCharacters > 0) {
                    width = Math.Min(width, (MaxAutoWidthCharacters * unitWidth) + CellHorizontalPaddingPixels);
                }

                CurrentSheet.Columns[kvp.Key].SetWidth(width, WorksheetColumnWidthUnit.Pixel);
            }

            // Cleared so the same rows are not resized again on a later call.
            _autoWidthColumnRows.Clear();
        }

        /// <summary>
        /// Measures in device-independent pixels. Points convert at 96/72, so 11 pt becomes about
        /// 14.67, and pixels per DIP is fixed at 1.0. Trailing spaces count toward the width.
        /// </summary>
        private double MeasureTextWidth(string text, double pointSize, bool bold, bool italic) {
            var typeface = new Typeface(
                DefaultFontFamilyInstance,
                italic ? FontStyles.Italic : FontStyles.Normal,
                bold ? FontWeights.Bold : FontWeights.Normal,
                FontStretches.Normal);

            var formattedText = new FormattedText(
                text,
                _locale,
                FlowDirection.LeftToRight,
                typeface,
                pointSize * 96.0 / 72.0,
                Brushes.Black,
                1.0);
            return formattedText.WidthIncludingTrailingWhitespace;
        }

        /// <summary>
        /// Reformats every number cell at the new precision and keeps the same locale.
        /// </summary>
        public static void UpdateWorkbookPrecision(Workbook workbook, int precision, CultureInfo locale) {
            UpdateWorkbookCurrency(workbook, precision, locale, locale);
        }

        /// <summary>
        /// Sets the workbook culture to newlocale, then rewrites the format of each
        /// number-formatted cell. A format ending in % gets the percentage format. One containing
        /// the old currency symbol gets the new currency format. Any other gets the plain number
        /// format. Cells with an empty format string are skipped.
        /// </summary>
        public static void UpdateWorkbookCurrency(Workbook workbook, int precision, CultureInfo oldlocale, CultureInfo newlocale) {
            workbook.Culture = newlocale;
            foreach (var sheet in workbook.Worksheets) {
                foreach (var row in sheet.Rows) {
                    foreach (var cell in row.Cells) {
                        if (cell.HasCellFormat && cell.CellFormat.FormatOptions.HasFlag(WorksheetCellFormatOptions.ApplyNumberFormatting)) {
                            var formatString = cell.CellFormat.FormatString;
                            if (!string.IsNullOrEmpty(formatString)) {
                                if (formatString.EndsWith("%")) {
                                    cell.CellFormat.FormatString = GetPercentageFormatString(precision, newlocale);
                                } else if (formatString.Contains(oldlocale.NumberFormat.CurrencySymbol)) {
                                    cell.CellFormat.FormatString = GetCurrencyFormatString(precision, newlocale);
                                } else {
                                    cell.CellFormat.FormatString = GetNumericFormatString(precision, newlocale);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Format codes always use a comma for grouping and a dot for the decimal point, whatever
        /// the locale: precision 2 gives "#,##0.00" and precision 0 gives "#,##0".
        /// </summary>
        static string GetNumericFormatString(int precision, CultureInfo locale) {
            if (precision == 0) {
                return @"#,##0";
            } else {
                return @"#,##0." + new string('0', precision);
            }
        }
        /// <summary>
        /// Has no group separator. Precision 1 gives "#0.0%".
        /// </summary>
        static string GetPercentageFormatString(int precision, CultureInfo locale) {
            if (precision == 0) {
                return @"#0%";
            } else {
                return @"#0." + new string('0', precision) + @"%";
            }
        }
        /// <summary>
        /// Builds groups from the locale's group sizes, always with a comma and a dot. For en-US at
        /// precision 2: "$#" then "$#,###", the last # becomes 0 giving "$#,##0", then ".00" is
        /// added.
        /// </summary>
        static string GetCurrencyFormatString(int precision, CultureInfo locale) {
            var format = locale.NumberFormat.CurrencySymbol;
            // Any symbol other than $ is wrapped in Excel's [$...] syntax, e.g. € becomes [$€].
            if (format != "$") {
                format = "[$" + locale.NumberFormat.CurrencySymbol + "]";
            }
            format += "#";
            // Each group size adds a comma and that many # signs. An empty group-size array leaves
            // a single #, which the next step turns into 0.
            for (int i = 0; i < locale.NumberFormat.CurrencyGroupSizes.Length; ++i) {
                format += "," + new string('#', locale.NumberFormat.CurrencyGroupSizes[i]);
            }
            // The last # becomes 0, so at least one digit always shows.
            format = format.Remove(format.Length - 1, 1) + "0";
            if (precision > 0) { // add decimals
                format += ".";
                format += new string('0', precision);
            }
            return format;
        }
    }
}
