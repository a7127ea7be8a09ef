/*
 * Tests the report grid in two ways. A report buffered in ReportGridData through IReportGrid calls
 * is replayed into a ClosedXmlReportGrid, saved as .xlsx and reopened with ClosedXML to check
 * text, styles, number formats and merges. A grid written under a comma-decimal culture must keep
 * Excel's own separators in its formats. Each test instance gets its own temporary folder, created
 * in the constructor and deleted with its contents in Dispose.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using BRASATEC.Shared.ReportGrid.Abstractions;
using BRASATEC.Shared.ReportGrid.ClosedXml;
using BRASATEC.Shared.ReportGrid.Core;
using ClosedXML.Excel;
using Xunit;

namespace SharedParts.Tests
{
    public class ReportGridTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "sharedparts-tests-" + Guid.NewGuid().ToString("N"));

        public ReportGridTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        [Fact]
        public void ReportBufferedInReportGridDataIsSavedAsXlsxByClosedXml()
        {
            IReportGrid report = new ReportGridData();
            report.BeginWriting(true, "Shares");
            report.Write("Item", fontStyles: ReportGridFontStyles.Bold, cellStyles: ReportGridCellStyles.Border);
            report.Write("Share", styles: ReportGridFontStyles.Bold);
            report.LineFeed();
            report.Write("Apples");
            report.Write(0.25, ReportGridContentType.Percent, decimals: 1, alignment: ReportGridAlignment.Right);
            report.LineFeed();
            // This merge is expected to cover A3:B3, which is zero-based row 2 across the first
            // two columns.
            report.MergeCells(2, 0, 1, 2);
            report.FinishedWriting();

            var grid = new ClosedXmlReportGrid(CultureInfo.InvariantCulture);
            grid.BeginWriting(false);
            ((ReportGridData)report).WriteTo(grid, "Results");
            grid.FinishedWriting();
            // The buffered report was already written under "Results", so adding a tab with the
            // same name yields a second sheet called "Results 2".
            grid.AddTab("Results");
            var path = Path.Combine(_dir, "report.xlsx");
            grid.Workbook.SaveAs(path);

            using (var workbook = new XLWorkbook(path))
            {
                Assert.Equal(new[] { "Results", "Results 2" }, workbook.Worksheets.Select(s => s.Name));
                var sheet = workbook.Worksheet("Results");
                Assert.Equal("Item", sheet.Cell("A1").GetString());
                Assert.True(sheet.Cell("A1").Style.Font.Bold);
                Assert.Equal(XLBorderStyleValues.Thin, sheet.Cell("A1").Style.Border.BottomBorder);
                Assert.True(sheet.Cell("B1").Style.Font.Bold);
                Assert.Equal(0.25, sheet.Cell("B2").GetDouble());
                Assert.Equal("#0.0%", sheet.Cell("B2").Style.NumberFormat.Format);
                Assert.Equal(XLAlignmentHorizontalValues.Right, sheet.Cell("B2").Style.Alignment.Horizontal);
                Assert.Contains(sheet.MergedRanges, r => r.RangeAddress.ToString() == "A3:B3");
            }
        }

        [Fact]
        public void NumberFormatsKeepExcelSeparatorsUnderACommaDecimalLocale()
        {
            var grid = new ClosedXmlReportGrid(new CultureInfo("de-DE"));
            grid.BeginWriting(true, "Results");
            // de-DE uses ',' for decimals and '.' for grouping. The stored formats must still use
            // ',' for grouping and '.' for decimals, the separators Excel expects in a format
            // code.
            grid.Write(1234.5, numericPrecision: 2);
            // The second cell is expected in B1, so SetPosition takes a zero-based row and then a
            // column.
            grid.SetPosition(0, 1);
            grid.Write(0.25, ReportGridContentType.Percent, 1);

            var sheet = grid.Workbook.Worksheet("Results");
            Assert.Equal("#,##0.00", sheet.Cell("A1").Style.NumberFormat.Format);
            Assert.Equal("#0.0%", sheet.Cell("B1").Style.NumberFormat.Format);
        }
    }
}
