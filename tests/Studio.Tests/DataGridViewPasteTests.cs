/*
 * Tests DataGridViewExtensions.ClipboardPaste on a one-column grid whose cells have a value type.
 * Pasted text must be converted to that type. A trailing line break must not paste an empty line
 * into the next row. The tests use the system clipboard.
 */
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Lighthouse.Core;
using Xunit;

namespace Studio.Tests
{
    public class DataGridViewPasteTests
    {
        /// <summary>
        /// AllowUserToAddRows is off, so the grid holds exactly the requested rows, with no extra
        /// row for new entries below them.
        /// </summary>
        private static DataGridView Grid(System.Type valueType, int rows)
        {
            var grid = new DataGridView { AllowUserToAddRows = false };
            grid.Columns.Add(new DataGridViewTextBoxColumn());
            grid.RowCount = rows;
            for (var row = 0; row < rows; row++)
            {
                grid[0, row].ValueType = valueType;
            }
            return grid;
        }

        [Fact]
        public void ANumberPastedIntoAnIntegerCellIsStored()
        {
            using (var grid = Grid(typeof(int), 1))
            {
                Clipboard.SetText("5");
                DataGridViewExtensions.ClipboardPaste(grid, 0, 0);

                Assert.Equal(5, grid[0, 0].Value);
            }
        }

        [Fact]
        public void APastedLineEndingInALineBreakLeavesTheNextRowAlone()
        {
            using (var grid = Grid(typeof(string), 2))
            {
                grid[0, 1].Value = "kept";
                Clipboard.SetText("new\r\n");
                DataGridViewExtensions.ClipboardPaste(grid, 0, 0);

                Assert.Equal("new", grid[0, 0].Value);
                Assert.Equal("kept", grid[0, 1].Value);
            }
        }
    }
}
