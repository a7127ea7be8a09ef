/*
 * Adds grid helpers for swapping rows, reading selected row and column indices, deleting selected
 * rows behind a yes/no prompt, reading cell text, and cutting, copying and pasting tab-separated
 * cell blocks. DeleteSelectedRows builds on GetSelectedRowIndices, and ClipboardCut and
 * ClipboardCopy build the same text, with rows in ascending order and cells joined by tabs.
 * ClipboardPaste reads that format back, converting each piece to the cell's value type. Every
 * helper works on cell values only, through the grid's column-then-row indexer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core
{
    public static class DataGridViewExtensions
    {
        /// <summary>
        /// Both rows are read in full before either is written, so no value is lost. Only values
        /// move, and the row objects stay where they are.
        /// </summary>
        public static void SwapRows(this DataGridView dgv, int lIndex1, int lIndex2)
        {
            var oItemList1List = new object[dgv.ColumnCount];
            for (var lPos = 0; lPos < dgv.ColumnCount; lPos++)
            {
                oItemList1List[lPos] = dgv[lPos, lIndex1].Value;
            }
            var oItemList2List = new object[dgv.ColumnCount];
            for (var lPos = 0; lPos < dgv.ColumnCount; lPos++)
            {
                oItemList2List[lPos] = dgv[lPos, lIndex2].Value;
            }
            dgv.Rows[lIndex1].SetValues(oItemList2List);
            dgv.Rows[lIndex2].SetValues(oItemList1List);
        }

        /// <summary>
        /// A SortedSet drops duplicates when several cells share a row and yields ascending order;
        /// for example, cells in rows 3, 3 and 1 give {1, 3}.
        /// </summary>
        public static SortedSet<int> GetSelectedRowIndices(this DataGridView dgv)
        {
            var lSelectedRowsList = new SortedSet<int>();

            foreach (DataGridViewCell oCell in dgv.SelectedCells)
            {
                lSelectedRowsList.Add(oCell.RowIndex);
            }

            return lSelectedRowsList;
        }

        public static SortedSet<int> GetSelectedColumnIndices(this DataGridView dgv)
        {
            var lSelectedColumnList = new SortedSet<int>();

            foreach (DataGridViewCell oCell in dgv.SelectedCells)
            {
                lSelectedColumnList.Add(oCell.ColumnIndex);
            }

            return lSelectedColumnList;
        }

        /// <summary>
        /// Returns the indices that were removed, or an empty set when the grid has one row, the
        /// selection is empty or holds only the last row, or the user answers No. The last row is
        /// treated as the new-row placeholder and is never part of the result.
        /// </summary>
        public static SortedSet<int> DeleteSelectedRows(this DataGridView dgv, IDialogService dialogService)
        {
            // don't allow delete of the last row because there isn't a good way to color it to indicate that it is just for new rows
            if (dgv.RowCount == 1)
            {
                System.Media.SystemSounds.Beep.Play();
                return new SortedSet<int>();
            }

            var lSelectedRowList = dgv.GetSelectedRowIndices();
            // && binds tighter than ||, so this reads as "nothing selected, or the single selected
            // row is the last one".
            if (lSelectedRowList.Count == 0 || lSelectedRowList.Count == 1 && lSelectedRowList.Contains(dgv.RowCount - 1))
            {
                System.Media.SystemSounds.Beep.Play();
                return new SortedSet<int>();
            }

            var dialogText = "Are you sure that you want to delete ";
            if (lSelectedRowList.Count > 1)
                dialogText += lSelectedRowList.Count + " selected rows";
            else
                dialogText += "row " + (lSelectedRowList.Min + 1);
            dialogText += "?";
            var oUserResult = dialogService.Present(dialogText, "Lighthouse Studio", 
                Desktop.Application.Abstractions.UserInteractionOption.YesNo, Desktop.Application.Abstractions.UserInteractionIcon.Question);
            if (oUserResult == Desktop.Application.Abstractions.UserInteractionResult.No)
                return new SortedSet<int>();

            // don't delete the last row if deleting all rows
            lSelectedRowList.RemoveWhere(x => x == dgv.RowCount - 1);

            var oBlankRowWithFormatting = new object[dgv.ColumnCount];
            // The count is compared after the last row was dropped, so this is the case where
            // every other row is selected.
            if (lSelectedRowList.Count == dgv.RowCount - 1)
            {
                if (dgv.AllowUserToAddRows)
                {
                    for (var j = 0; j < dgv.ColumnCount; j++)
                    {
                        // The former last row's values are kept so the single row that remains
                        // still holds them.
                        oBlankRowWithFormatting[j] = dgv[j, dgv.RowCount - 1].Value;
                    }
                    dgv.RowCount = 1;
                    dgv.Rows[0].SetValues(oBlankRowWithFormatting);
                }
                else
                {
                    dgv.Rows.Clear();
                }
            }
            else if (lSelectedRowList.Count < 20)
            {
                // Removing from the highest index down keeps the lower indices valid; for {2, 5},
                // row 5 goes first, then row 2.
                foreach (var lRowPos in lSelectedRowList.Reverse())
                {
                    dgv.Rows.RemoveAt(lRowPos);
                }
            }
            else
            {
                // With 20 or more rows to delete, the rows are snapshotted first, the count is
                // cut, and then the values of the kept rows are copied to positions 0, 1, 2 and so
                // on instead of removing rows one at a time.
                var oDataGridViewRowList = new DataGridViewRow[dgv.RowCount];
                dgv.Rows.CopyTo(oDataGridViewRowList, 0);

                dgv.RowCount = oDataGridViewRowList.Length - lSelectedRowList.Count;

                var j = 0;
                for (var i = 0; i < oDataGridViewRowList.Length; i++)
                {
                    if (!lSelectedRowList.Contains(i))
                    {
                        for (var k = 0; k < dgv.ColumnCount; k++)
                        {
                            // The buffer is reused for each kept row, because SetValues copies the
                            // values out right away.
                            oBlankRowWithFormatting[k] = oDataGridViewRowList[i].Cells[k].Value;
                        }
                        dgv.Rows[j].SetValues(oBlankRowWithFormatting);
                        j++;
                    }
                }
            }

            return lSelectedRowList;
        }

        /// <summary>
        /// The parameters are row first, then column, while the grid indexer takes column first. A
        /// null value gives an empty string.
        /// </summary>
        public static string GetCellValue(this DataGridView dgv, int lRowIndex, int lColumnIndex, bool bTrim = true)
        {
            var sCellValue = dgv[lColumnIndex, lRowIndex].Value == null ? "" : dgv[lColumnIndex, lRowIndex].Value.ToString();
            if (bTrim)
                sCellValue = sCellValue.Trim();

            return sCellValue;
        }

        public static void ClipboardCut(this DataGridView dgv)
        {
            var sClipboard = new System.Text.StringBuilder();
            var oSelectedCellList = new DataGridViewCell[dgv.SelectedCells.Count];
            dgv.SelectedCells.CopyTo(oSelectedCellList, 0);
            // Sorting by row and then column gives reading order, whatever order the cells were
            // selected in.
            var oSelectedCellSortedList = oSelectedCellList.OrderBy(x => x.RowIndex).ThenBy(x => x.ColumnIndex);

            // Needs at least one selected cell, because the first sorted cell sets the starting
            // row.
            var lCurrentRow = oSelectedCellSortedList.ElementAt(0).RowIndex;
            foreach (var oCell in oSelectedCellSortedList)
            {
                if (lCurrentRow != oCell.RowIndex)
                {
                    // Drops the tab after the last cell of the row before the line break. For
                    // example, "a", "b" on one row and "c" on the next give "a\tb" + newline +
                    // "c".
                    sClipboard.Remove(sClipboard.Length - 1, 1);
                    sClipboard.AppendLine();
                    lCurrentRow = oCell.RowIndex;
                }
                sClipboard.Append(oCell.Value ?? "");
                sClipboard.Append("\t");
                if (!oCell.ReadOnly)
                    oCell.Value = oCell.DefaultNewRowValue;   // works for textboxes and comboboxes alike
            }
            sClipboard.Remove(sClipboard.Length - 1, 1);
            // A single empty cell leaves "\t", which the Remove above empties, so the clipboard is
            // left unchanged.
            if (sClipboard.Length > 0)
                ClipboardHelpers.SetDataObject(sClipboard.ToString());
        }

        public static void ClipboardCopy(this DataGridView dgv)
        {
            var sClipboard = new System.Text.StringBuilder();
            var oSelectedCellList = new DataGridViewCell[dgv.SelectedCells.Count];
            dgv.SelectedCells.CopyTo(oSelectedCellList, 0);
            // Builds the same tab-separated text as ClipboardCut but leaves the cells unchanged.
            var oSelectedCellSortedList = oSelectedCellList.OrderBy(x => x.RowIndex).ThenBy(x => x.ColumnIndex);

            var lCurrentRow = oSelectedCellSortedList.ElementAt(0).RowIndex;
            foreach (var oCell in oSelectedCellSortedList)
            {
                if (lCurrentRow != oCell.RowIndex)
                {
                    sClipboard.Remove(sClipboard.Length - 1, 1);
                    sClipboard.AppendLine();
                    lCurrentRow = oCell.RowIndex;
                }
                sClipboard.Append(oCell.Value ?? "");
                sClipboard.Append("\t");
            }
            sClipboard.Remove(sClipboard.Length - 1, 1);
            if (sClipboard.Length > 0)
                ClipboardHelpers.SetDataObject(sClipboard.ToString());
        }

        public static void ClipboardPaste(this DataGridView dgv, int lStartRow, int lStartCol)
        {
            var sClipboard = System.Windows.Forms.Clipboard.GetText().Split(new [] { "\r\n" }, System.StringSplitOptions.None);
            // Text that ends with a line break splits into a trailing empty string, which is
            // dropped so it doesn't paste an empty row.
            if (sClipboard.Length > 1 && sClipboard[sClipboard.Length - 1].Length == 0)
                sClipboard = sClipboard.Take(sClipboard.Length - 1).ToArray();
            string[] sLineText = null;

            for (var lRow = 0; lRow < sClipboard.Length; lRow++)
            {
                sLineText = sClipboard[lRow].Split('\t');
                var lLineItemPos = 0;
                var lCol = lStartCol;
                var lRowPos = lStartRow + lRow;
                while (lLineItemPos < sLineText.Length)
                {
                    // Pieces that fall outside the grid or on read-only cells are skipped, but the
                    // column still advances, so the later pieces keep their place.
                    if (lCol < dgv.ColumnCount && lRowPos < dgv.RowCount && !dgv[lCol, lRowPos].ReadOnly)
                    {
                        object oTemp = null;
                        var dgvColumn = dgv.Columns[lCol];
                        // Looks for a static TryParse(string, out T) on the cell's value type;
                        // types without one, such as string, take the branch below.
                        var method = dgv[lCol, lRowPos].ValueType.GetMethod("TryParse", new[] { typeof(string), dgv[lCol, lRowPos].ValueType.MakeByRefType() });
                        if (method == null)
                        {
                            if (dgvColumn is DataGridViewComboBoxColumn cbc)
                            {
                                foreach (string sValue in cbc.Items)
                                {
                                    // In a combo box column, only text that exactly matches one of
                                    // the items is accepted; otherwise the value stays null.
                                    if (sLineText[lLineItemPos] == sValue)
                                    {
                                        oTemp = sLineText[lLineItemPos];
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                oTemp = sLineText[lLineItemPos];
                            }
                        } 
                        else
                        {
                            object[] parameters = new object[] { sLineText[lLineItemPos], oTemp };
                            // Reflection writes the out value back into parameters[1], which is
                            // read on success.
                            bool bParseSuccess = (bool)method.Invoke(null, parameters);
                            if (bParseSuccess)
                            {
                                oTemp = parameters[1];
                            }
                            else if (!bParseSuccess && dgv[lCol, lRowPos].ValueType.Name == "Boolean")
                            {
                                // bool.TryParse accepts only true or false, so any other non-empty
                                // text, such as "yes", becomes true and empty text becomes false.
                                oTemp = sLineText[lLineItemPos].Length > 0 ? true : false;
                            }
                            else
                            {
                                // Other types that fail to parse get their default value; for
                                // example, "abc" pasted into an int cell becomes 0.
                                oTemp = System.Activator.CreateInstance(dgv[lCol, lRowPos].ValueType);
                            }
                        }
                        dgv[lCol, lRowPos].Value = oTemp;
                        // Each pasted cell is added to the selection, so the pasted block shows as
                        // selected.
                        dgv[lCol, lRowPos].Selected = true;
                    }
                    lLineItemPos++;
                    lCol++;
                }
            }
            return;
        }
    } // end static public class DataGridViewExtensions
}
