/*
 * Checks that the FarPoint-backed ReportGrid control saves what it was given to an .xlsx file,
 * which ClosedXML then reads back. One test builds a ReportGridData, hosts the grid on a shown
 * form and copies the data onto it. The other writes straight to a free-standing grid after
 * BeginWriting. Each test saves to a random temp path, asserts on cell values, formats and merges,
 * then deletes the file.
 */
using System.IO;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.ReportGrid.FarPoint;
using BRASATEC.Shared.ReportGrid.Abstractions;
using BRASATEC.Shared.ReportGrid.Core;
using ClosedXML.Excel;
using Xunit;

namespace WinForms.Tests
{
    public class ReportGridTests
    {
        [Fact]
        public void ReportShownOnSpreadIsSavedToExcel()
        {
            // Write fills the next cell of the current row and LineFeed starts a new row, so
            // "Level" lands in Excel cell (1,1) and "Red" in (2,1), as asserted below.
            var data = new ReportGridData();
            data.AddTab("Counts");
            data.Write("Level");
            data.Write("Share");
            data.LineFeed();
            data.Write("Red");
            // The share is stored as the number 0.25. The Percentage content type is expected to
            // appear only as a number format ending in "%".
            data.Write(0.25, ReportGridContentType.Percentage);
            data.LineFeed();
            data.Write("Total");
            // The test reads the first two arguments as zero-based row 2, column 0, which is the
            // "Total" cell at Excel (3,1) checked by IsMerged below.
            data.MergeCells(2, 0, 1, 2);

            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");
            using (var form = new Form())
            {
                var grid = new ReportGrid { Dock = DockStyle.Fill };
                form.Controls.Add(grid);
                form.Show();
                // The tab name passed here is the worksheet name that XLWorkbook.Worksheet looks
                // up after saving.
                data.WriteTo(grid, "Counts");
                // Both tests call FinishedWriting before reading TabCount or saving.
                grid.FinishedWriting();
                Assert.Equal(1, grid.TabCount);
                grid.SaveExcel(path);
            }

            using (var workbook = new XLWorkbook(path))
            {
                var sheet = workbook.Worksheet("Counts");
                Assert.Equal("Level", sheet.Cell(1, 1).GetString());
                Assert.Equal("Red", sheet.Cell(2, 1).GetString());
                Assert.Equal(0.25, sheet.Cell(2, 2).GetDouble());
                Assert.EndsWith("%", sheet.Cell(2, 2).Style.NumberFormat.Format);
                Assert.True(sheet.Cell(3, 1).IsMerged());
            }
            File.Delete(path);
        }

        [Fact]
        public void EpsilonIsWrittenAsNotAvailable()
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");
            using (var grid = new ReportGrid())
            {
                // The second argument becomes the worksheet name, "Utilities".
                grid.BeginWriting(true, "Utilities");
                // double.Epsilon is expected to be saved as the text "N/A" in (1,1). The ordinary
                // value written next stays numeric in (1,2).
                grid.Write(double.Epsilon);
                grid.Write(1.5);
                grid.FinishedWriting();
                grid.SaveExcel(path);
            }

            using (var workbook = new XLWorkbook(path))
            {
                var sheet = workbook.Worksheet("Utilities");
                Assert.Equal("N/A", sheet.Cell(1, 1).GetString());
                Assert.Equal(1.5, sheet.Cell(1, 2).GetDouble());
            }
            File.Delete(path);
        }
    }
}
