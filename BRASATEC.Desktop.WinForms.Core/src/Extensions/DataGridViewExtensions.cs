/*
 * Extension methods for a WinForms DataGridView cover row selection, row deletion, reading cell
 * text and tab-delimited clipboard exchange. Copy and cut both go through BuildDelimitedBlock,
 * which joins the selected cells into tab-separated lines ordered by row and then column. Paste
 * runs the other way: SplitDelimitedBlock turns text into a jagged array of fields, and PasteBlock
 * writes it from a start cell, converting each string to the cell's value type. The deletion
 * helpers work from the highest index down, so each removal leaves the pending lower indices
 * valid.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core.Extensions
{
    using DataGridView = System.Windows.Forms.DataGridView;

    public static class DataGridViewExtensions
    {
        #region Selection
        /// <summary>
        /// Returns the indices of whole selected rows in ascending order without duplicates. The
        /// sequence is lazy, so the selection is read each time it is enumerated.
        /// </summary>
        public static IEnumerable<int> GetSelectedRowIndices(this DataGridView dataGridView)
        {
            return dataGridView.SelectedRows
                .Cast<DataGridViewRow>()
                .Select(x => x.Index)
                .Distinct()
                .OrderBy(x => x);
        }

        [ExcludeFromCodeCoverage]
        public static void ClearSelection(this DataGridView dataGridView)
        {
            // This performs differently than DataGridView.ClearSelection() because
            // ClearSelection() will clear cell-based selections also if the ReadOnly
            // property is false.
            if (!dataGridView.ReadOnly)
            {
                // Deselecting the selected rows leaves individually selected cells in place, unlike
                // the grid's own ClearSelection.
                foreach (DataGridViewRow selectedRow in dataGridView.SelectedRows.Cast<DataGridViewRow>().ToList())
                {
                    // The loop walks a ToList snapshot because deselecting a row drops it from
                    // SelectedRows, which would otherwise change under the enumeration.
                    selectedRow.Selected = false;
                }
            }
        }
        #endregion

        #region Delete
        /// <summary>
        /// Falls back to the rows of selected cells when no whole rows are selected. Example: cells
        /// in rows 2 and 5 of a grid with RowCount 6 that allows adding rows give [5, 2]; 5 is the
        /// blank new row, so the result is [2].
        /// </summary>
        public static IReadOnlyList<int> GetDeletableSelectedRowIndices(this DataGridView dataGridView)
        {
            var selectedRows = dataGridView.GetSelectedRowIndices();
            if (!selectedRows.Any())
            {
                selectedRows = dataGridView.SelectedCells
                    .Cast<DataGridViewCell>()
                    .Select(x => x.RowIndex)
                    .Distinct();
            }
            // Descending order puts the largest index first, so the new-row template, being the
            // last row, can only appear at position 0.
            List<int> selectedRowIndices = selectedRows.OrderByDescending(x => x).ToList<int>();

            // Remove the row if it is the new blank template
            if (dataGridView.AllowUserToAddRows && selectedRowIndices.Count > 0 && selectedRowIndices[0] == dataGridView.RowCount - 1)
            {
                selectedRowIndices.RemoveAt(0);
            }

            return selectedRowIndices;
        }

        public static void DeleteRows(this DataGridView dataGridView, IEnumerable<int> rowIndices)
        {
            // Removing from the top index down keeps lower indices pointing at the same rows.
            // Ascending removal of 1 then 3 would delete what was originally row 4.
            foreach (int row in rowIndices.OrderByDescending(x => x))
            {
                dataGridView.Rows.RemoveAt(row);
            }
        }
        #endregion

        #region Cell Editing
        /// <summary>
        /// Null and DBNull both read as an empty string, and other values use ToString. The grid
        /// indexer takes the column first, then the row.
        /// </summary>
        public static string GetCellValue(this DataGridView dataGridView, int rowIndex, int columnIndex, bool trim = true)
        {
            var dataCell = dataGridView[columnIndex, rowIndex];
            object cellValue = dataCell.Value;
            if (cellValue == null || cellValue is DBNull)
            {
                return String.Empty;
            }

            string value = dataGridView[columnIndex, rowIndex].Value.ToString();
            if (trim)
            {
                value = value.Trim();
            }

            return value;
        }
        #endregion

        #region Clipboard
        public static string BuildDelimitedBlock(this DataGridView dataGridView)
        {
            var cells = dataGridView.SelectedCells
                .Cast<DataGridViewCell>()
                .OrderBy(x => x.RowIndex)
                .ThenBy(x => x.ColumnIndex)
                .ToList();

            if (cells.Count == 0)
            {
                return String.Empty;
            }

            // Each value is followed by a tab, and on a row change the trailing tab is cut before
            // the line break. Example: (0,0)=a, (0,1)=b, (1,0)=c gives "a\tb", a newline, then
            // "c". Each line holds only that row's selected cells.
            StringBuilder sb = new StringBuilder();
            int selectedRowIndex = cells[0].RowIndex;
            foreach (DataGridViewCell cell in cells)
            {
                if (selectedRowIndex != cell.RowIndex)
                {
                    sb.Length -= 1;
                    sb.AppendLine();
                    selectedRowIndex = cell.RowIndex;
                }

                // A null value becomes an empty field, so the tab count for the row is unchanged.
                sb.Append(cell.Value == null ? "" : cell.Value);
                sb.Append("\t");
            }

            sb.Length -= 1; // Drop last tab

            return sb.ToString();
        }

        public static void ClearSelectedCells(this DataGridView dataGridView)
        {
            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                // Do not clear read-only cells
                if (!cell.ReadOnly)
                {
                    // Cells are reset to the grid's new-row default, not set to null.
                    cell.Value = cell.DefaultNewRowValue;
                }
            }
        }

        [ExcludeFromCodeCoverage]
        public static void ClipboardCut(this DataGridView dataGridView)
        {
            // The block is built before the cells are cleared so that the cut text holds the old
            // values. The clipboard is only written when there is text.
            string block = dataGridView.BuildDelimitedBlock();
            dataGridView.ClearSelectedCells();
            if (block.Length > 0)
            {
                Clipboard.SetDataObject(block);
            }
        }

        [ExcludeFromCodeCoverage]
        public static void ClipboardCopy(this DataGridView dataGridView)
        {
            string block = dataGridView.BuildDelimitedBlock();
            if (block.Length > 0)
            {
                Clipboard.SetDataObject(block);
            }
        }

        /// <summary>
        /// CRLF and lone CR are first normalised to LF, then rows are split on LF and fields on
        /// tab. Null or empty input gives zero rows. One trailing line break adds no row: "a\tb\n"
        /// gives a single row {a, b}.
        /// </summary>
        public static string[][] SplitDelimitedBlock(string text)
        {
            if (String.IsNullOrEmpty(text))
            {
                return new string[0][];
            }

            string[] rows = text
                .Replace("\r\n", "\n")
                .Replace('\r', '\n')
                .Split(new[] { "\n" }, StringSplitOptions.None);

            // Drop the last (empty) row
            int nrows = rows.Length;
            if (nrows > 1 && rows[nrows - 1].Length == 0)
            {
                nrows--;
            }

            var result = new string[nrows][];
            for (int i = 0; i < nrows; i++)
            {
                result[i] = rows[i].Split(new[] { "\t" }, StringSplitOptions.None);
            }

            return result;
        }


        /// <summary>
        /// The clipboard's plain text is parsed into rows and pasted starting at the given cell.
        /// </summary>
        public static bool ClipboardPaste(this DataGridView dataGridView, int startRow, int startCol, bool growRowsToFit = false)
        {
            return PasteBlock(dataGridView, SplitDelimitedBlock(Clipboard.GetText()), startRow, startCol, growRowsToFit);
        }


        /// <summary>
        /// Returns true without changes for empty input or a negative start. Fields past the last
        /// column or row are skipped and make the result false, but the rest is still pasted.
        /// Read-only cells are skipped silently.
        /// </summary>
        public static bool PasteBlock(this DataGridView dataGridView, IReadOnlyList<string[]> rows, int startRow, int startCol, bool growRowsToFit = false)
        {
            if (rows == null || rows.Count == 0 || startRow < 0 || startCol < 0)
            {
                return true; // break out with success
            }

            // Only unbound grids are grown. The extra row keeps the new-row template after the
            // pasted rows. Example: startRow 3 with 2 rows and adding allowed needs RowCount 6.
            if (growRowsToFit && dataGridView.DataSource == null)
            {
                var requiredRows = startRow + rows.Count + (dataGridView.AllowUserToAddRows ? 1 : 0);
                if (requiredRows > dataGridView.RowCount)
                {
                    dataGridView.RowCount = requiredRows;
                }
            }

            bool success = true;
            for (int row = 0; row < rows.Count; row++)
            {
                string[] rowString = rows[row];
                for (int col = 0, iCol = startCol; col < rowString.Length; col++, iCol++)
                {
                    if (iCol >= dataGridView.ColumnCount ||
                        startRow + row >= dataGridView.RowCount)
                    {
                        success = false;
                        continue;
                    }
                    if (dataGridView[iCol, startRow + row].ReadOnly)
                    {
                        continue;
                    }

                    object value = null;
                    var column = dataGridView.Columns[iCol];
                    var cellValueType = dataGridView[iCol, startRow + row].ValueType;
                    // Looks up a static TryParse(string, out T) on the cell's value type by
                    // reflection. A type without one gets a null parse method.
                    var parse = cellValueType.GetMethod("TryParse", new[] { typeof(string), cellValueType.MakeByRefType() });

                    if (parse == null)
                    {
                        // Combo-box text is kept only if it exactly equals one of the column's
                        // items; otherwise the value stays null.
                        if (column is DataGridViewComboBoxColumn)
                        {
                            foreach (string item in ((column as DataGridViewComboBoxColumn).Items))
                            {
                                if (rowString[col] == item)
                                {
                                    value = rowString[col];
                                    break;
                                }
                            }
                        }
                        else
                        {
                            value = rowString[col];
                        }
                    }
                    else
                    {
                        // Invoke writes the out argument back into the array, so the parsed value
                        // is read from index 1. On failure, Boolean cells take true for any
                        // non-empty text, and other types get a default instance, such as 0 for
                        // int.
                        object[] paramsArgs = new object[] { rowString[col], value };
                        bool result = (bool)parse.Invoke(null, paramsArgs);
                        if (result)
                            value = paramsArgs[1];
                        else if (!result && dataGridView[iCol, startRow + row].ValueType.Name == "Boolean")
                            value = rowString[col].Length > 0;
                        else
                            value = Activator.CreateInstance(dataGridView[iCol, startRow + row].ValueType);
                    }

                    dataGridView[iCol, startRow + row].Value = value;
                    // Each written cell is added to the selection, so the pasted area ends up
                    // highlighted.
                    dataGridView[iCol, startRow + row].Selected = true;
                }
            }

            return success;
        }
        #endregion
    }
}
