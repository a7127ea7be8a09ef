// Stand-in for Infragistics.Documents.Excel (Workbook): the workbook is held in memory and saved to
// and loaded from an .xlsx file through ClosedXML. The Excel 97-2003 (.xls) format is not
// supported.
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using ClosedXML.Excel;

namespace Infragistics.Documents.Excel
{
    public class Workbook
    {
        public Workbook()
            : this(WorkbookFormat.Excel2007)
        {
        }

        public Workbook(WorkbookFormat format)
        {
            CurrentFormat = format;
            Worksheets = new WorksheetCollection(this);
        }

        public CultureInfo Culture { get; set; } = CultureInfo.CurrentCulture;

        public WorkbookFormat CurrentFormat { get; private set; }

        public WorksheetCollection Worksheets { get; }

        public void SetCurrentFormat(WorkbookFormat format)
        {
            CurrentFormat = format;
        }

        public void Save(string fileName)
        {
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                Save(stream);
            }
        }

        public void Save(Stream stream)
        {
            // Infragistics writes both .xls and .xlsx files, but this stub writes only .xlsx
            // through ClosedXML and throws NotSupportedException for any other format.
            if (CurrentFormat != WorkbookFormat.Excel2007)
            {
                throw new NotSupportedException("Saving in the Excel 97-2003 (.xls) format is not supported; save as an Excel workbook (.xlsx).");
            }

            using (var book = new XLWorkbook())
            {
                foreach (var sheet in Worksheets)
                {
                    WriteSheet(book.Worksheets.Add(sheet.Name), sheet);
                }

                if (!Worksheets.Any())
                {
                    book.Worksheets.Add("Sheet1");
                }

                book.SaveAs(stream);
            }
        }

        public static Workbook Load(string fileName)
        {
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                return Load(stream);
            }
        }

        public static Workbook Load(Stream stream)
        {
            // Every loaded workbook reports Excel2007, and the stream is read only as .xlsx,
            // whereas Infragistics also opens .xls files and reports the format it found.
            var workbook = new Workbook();
            using (var book = new XLWorkbook(stream))
            {
                foreach (var source in book.Worksheets)
                {
                    ReadSheet(source, workbook.Worksheets.Add(source.Name));
                }
            }

            return workbook;
        }

        private static void WriteSheet(IXLWorksheet target, Worksheet sheet)
        {
            target.ShowGridLines = sheet.DisplayOptions.ShowGridlines;
            target.ShowRowColHeaders = sheet.DisplayOptions.ShowRowAndColumnHeaders;

            // Column formats first, so the cells' own formats written below override them.
            foreach (var column in sheet.Columns.Where(c => c.HasCellFormat))
            {
                WriteFormat(target.Column(column.Index + 1).Style, column.CellFormat);
            }

            foreach (var row in sheet.Rows)
            {
                if (row.Height >= 0)
                {
                    target.Row(row.Index + 1).Height = row.Height / 20.0;
                }

                foreach (var cell in row.Cells)
                {
                    var xlCell = target.Cell(row.Index + 1, cell.ColumnIndex + 1);
                    if (cell.Formula != null)
                    {
                        xlCell.FormulaA1 = cell.Formula.Substring(1);
                    }
                    else
                    {
                        xlCell.Value = ToCellValue(cell.Value);
                    }

                    // Of the row's own format only ShrinkToFit reaches its cells, whereas
                    // Infragistics saves the whole row format.
                    if (row.CellFormat.ShrinkToFit == ExcelDefaultableBoolean.True)
                    {
                        xlCell.Style.Alignment.ShrinkToFit = true;
                    }

                    if (cell.HasCellFormat)
                    {
                        WriteFormat(xlCell.Style, cell.CellFormat);
                    }
                }
            }

            foreach (var (region, formula) in sheet.ArrayFormulas)
            {
                target.Range(region.FirstRow + 1, region.FirstColumn + 1, region.LastRow + 1, region.LastColumn + 1).FormulaArrayA1 = formula.Substring(1);
            }

            foreach (var column in sheet.Columns.Where(c => c.Width >= 0))
            {
                target.Column(column.Index + 1).Width = column.Width / 256.0;
            }

            foreach (var region in sheet.MergedCellsRegions)
            {
                target.Range(region.FirstRow + 1, region.FirstColumn + 1, region.LastRow + 1, region.LastColumn + 1).Merge();
            }

            var frozen = sheet.DisplayOptions.FrozenPaneSettings;
            if (sheet.DisplayOptions.PanesAreFrozen && (frozen.FrozenRows > 0 || frozen.FrozenColumns > 0))
            {
                target.SheetView.Freeze(frozen.FrozenRows, frozen.FrozenColumns);
            }

            if (sheet.IsProtected)
            {
                target.Protect();
            }
        }

        private static XLCellValue ToCellValue(object value)
        {
            switch (value)
            {
                case null: return Blank.Value;
                case string s: return s;
                case bool b: return b;
                case DateTime d: return d;
                case TimeSpan t: return t;
                case double d: return d;
                case float f: return f;
                case decimal m: return (double)m;
                case int i: return i;
                case long l: return l;
                case short s: return s;
                case byte b: return b;
                case uint u: return u;
                default: return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        private static void WriteFormat(IXLStyle style, IWorksheetCellFormat format)
        {
            if (format.FormatOptions.HasFlag(WorksheetCellFormatOptions.ApplyNumberFormatting) && !string.IsNullOrEmpty(format.FormatString))
            {
                style.NumberFormat.Format = format.FormatString;
            }

            // Only Left, Center, Right and Justify are written; General, Fill,
            // CenterAcrossSelection and Distributed leave the alignment unset, although
            // Infragistics saves them.
            switch (format.Alignment)
            {
                case HorizontalCellAlignment.Left: style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left; break;
                case HorizontalCellAlignment.Center: style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center; break;
                case HorizontalCellAlignment.Right: style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right; break;
                case HorizontalCellAlignment.Justify: style.Alignment.Horizontal = XLAlignmentHorizontalValues.Justify; break;
            }

            if (format.ShrinkToFit == ExcelDefaultableBoolean.True)
            {
                style.Alignment.ShrinkToFit = true;
            }

            if (format.WrapText == ExcelDefaultableBoolean.True)
            {
                style.Alignment.WrapText = true;
            }

            WriteBorder(format.LeftBorderStyle, format.LeftBorderColorInfo, v => style.Border.LeftBorder = v, c => style.Border.LeftBorderColor = c);
            WriteBorder(format.RightBorderStyle, format.RightBorderColorInfo, v => style.Border.RightBorder = v, c => style.Border.RightBorderColor = c);
            WriteBorder(format.TopBorderStyle, format.TopBorderColorInfo, v => style.Border.TopBorder = v, c => style.Border.TopBorderColor = c);
            WriteBorder(format.BottomBorderStyle, format.BottomBorderColorInfo, v => style.Border.BottomBorder = v, c => style.Border.BottomBorderColor = c);

            var font = format.Font;
            if (font.Bold == ExcelDefaultableBoolean.True) style.Font.Bold = true;
            if (font.Italic == ExcelDefaultableBoolean.True) style.Font.Italic = true;
            if (font.Strikeout == ExcelDefaultableBoolean.True) style.Font.Strikethrough = true;
            if (font.Height >= 20) style.Font.FontSize = font.Height / 20.0;
            if (!string.IsNullOrEmpty(font.Name)) style.Font.FontName = font.Name;
            if (font.ColorInfo?.Color != null) style.Font.FontColor = XLColor.FromColor(font.ColorInfo.Color.Value);

            if (format.Fill != null)
            {
                style.Fill.BackgroundColor = XLColor.FromColor(format.Fill.Color);
            }
        }

        /// <summary>
        /// A border with a colour but the default line style is drawn thin, as Excel shows it.
        /// </summary>
        private static void WriteBorder(CellBorderLineStyle lineStyle, WorkbookColorInfo colorInfo, Action<XLBorderStyleValues> setStyle, Action<XLColor> setColor)
        {
            XLBorderStyleValues value;
            switch (lineStyle)
            {
                case CellBorderLineStyle.Default:
                    if (colorInfo == null) return;
                    value = XLBorderStyleValues.Thin;
                    break;
                case CellBorderLineStyle.None: return;
                case CellBorderLineStyle.Thin: value = XLBorderStyleValues.Thin; break;
                case CellBorderLineStyle.Medium: value = XLBorderStyleValues.Medium; break;
                case CellBorderLineStyle.Dashed: value = XLBorderStyleValues.Dashed; break;
                case CellBorderLineStyle.Dotted: value = XLBorderStyleValues.Dotted; break;
                case CellBorderLineStyle.Thick: value = XLBorderStyleValues.Thick; break;
                case CellBorderLineStyle.Double: value = XLBorderStyleValues.Double; break;
                default: return;
            }

            setStyle(value);
            if (colorInfo?.Color != null)
            {
                setColor(XLColor.FromColor(colorInfo.Color.Value));
            }
        }

        /// <summary>
        /// Unlike Infragistics, loading reads no row heights and no row or column formats; what
        /// comes back is cell values, formulas and cell formats, array formulas, column widths,
        /// merged regions, frozen row and column counts, gridline and header display, and
        /// protection.
        /// </summary>
        private static void ReadSheet(IXLWorksheet source, Worksheet sheet)
        {
            sheet.DisplayOptions.ShowGridlines = source.ShowGridLines;
            sheet.DisplayOptions.ShowRowAndColumnHeaders = source.ShowRowColHeaders;
            sheet.DisplayOptions.FrozenPaneSettings.FrozenRows = source.SheetView.SplitRow;
            sheet.DisplayOptions.FrozenPaneSettings.FrozenColumns = source.SheetView.SplitColumn;
            sheet.IsProtected = source.IsProtected;

            foreach (var xlCell in source.CellsUsed(XLCellsUsedOptions.All))
            {
                var cell = sheet.Rows[xlCell.Address.RowNumber - 1].Cells[xlCell.Address.ColumnNumber - 1];
                if (xlCell.HasFormula && !xlCell.HasArrayFormula)
                {
                    cell.ApplyFormula(xlCell.FormulaA1);
                }
                else if (!xlCell.HasFormula)
                {
                    var value = xlCell.Value;
                    if (value.IsNumber) cell.Value = value.GetNumber();
                    else if (value.IsText) cell.Value = value.GetText();
                    else if (value.IsBoolean) cell.Value = value.GetBoolean();
                    else if (value.IsDateTime) cell.Value = value.GetDateTime();
                    else if (value.IsTimeSpan) cell.Value = value.GetTimeSpan();
                }

                ReadFormat(xlCell.Style, cell);
            }

            foreach (var range in source.Cells().Where(c => c.HasArrayFormula).Select(c => c.FormulaReference).Distinct().Where(r => r != null))
            {
                var first = source.Cell(range.FirstAddress.RowNumber, range.FirstAddress.ColumnNumber);
                new WorksheetRegion(sheet, range.FirstAddress.RowNumber - 1, range.FirstAddress.ColumnNumber - 1,
                    range.LastAddress.RowNumber - 1, range.LastAddress.ColumnNumber - 1).ApplyArrayFormula(first.FormulaA1);
            }

            foreach (var column in source.ColumnsUsed())
            {
                sheet.Columns[column.ColumnNumber() - 1].Width = (int)Math.Round(column.Width * 256.0);
            }

            foreach (var range in source.MergedRanges)
            {
                sheet.MergedCellsRegions.Add(range.FirstRow().RowNumber() - 1, range.FirstColumn().ColumnNumber() - 1,
                    range.LastRow().RowNumber() - 1, range.LastColumn().ColumnNumber() - 1);
            }
        }

        /// <summary>
        /// Only part of a cell format is read back: number format, four alignments, bold, italic,
        /// strikeout, size, font colour, a solid fill and a thin bottom border; wrap, shrink, font
        /// name and other borders are dropped, unlike Infragistics.
        /// </summary>
        private static void ReadFormat(IXLStyle style, WorksheetCell cell)
        {
            var format = style.NumberFormat.Format;
            if (!string.IsNullOrEmpty(format))
            {
                cell.CellFormat.FormatOptions = WorksheetCellFormatOptions.ApplyNumberFormatting;
                cell.CellFormat.FormatString = format;
            }

            switch (style.Alignment.Horizontal)
            {
                case XLAlignmentHorizontalValues.Left: cell.CellFormat.Alignment = HorizontalCellAlignment.Left; break;
                case XLAlignmentHorizontalValues.Center: cell.CellFormat.Alignment = HorizontalCellAlignment.Center; break;
                case XLAlignmentHorizontalValues.Right: cell.CellFormat.Alignment = HorizontalCellAlignment.Right; break;
                case XLAlignmentHorizontalValues.Justify: cell.CellFormat.Alignment = HorizontalCellAlignment.Justify; break;
            }

            if (style.Font.Bold) cell.CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
            if (style.Font.Italic) cell.CellFormat.Font.Italic = ExcelDefaultableBoolean.True;
            if (style.Font.Strikethrough) cell.CellFormat.Font.Strikeout = ExcelDefaultableBoolean.True;
            cell.CellFormat.Font.Height = (int)Math.Round(style.Font.FontSize * 20.0);
            if (style.Font.FontColor.ColorType == XLColorType.Color) cell.CellFormat.Font.ColorInfo = new WorkbookColorInfo(style.Font.FontColor.Color);
            if (style.Fill.PatternType == XLFillPatternValues.Solid && style.Fill.BackgroundColor.ColorType == XLColorType.Color)
            {
                cell.CellFormat.Fill = CellFill.CreateSolidFill(style.Fill.BackgroundColor.Color);
            }

            if (style.Border.BottomBorder == XLBorderStyleValues.Thin) cell.CellFormat.BottomBorderStyle = CellBorderLineStyle.Thin;
        }
    }
}
