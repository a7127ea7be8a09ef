/*
 * Helps with FarPoint Spread sheets. It turns the current row or column selection into a start
 * index and count, collects all selected row indices, and reads cell text or values as strings. It
 * also expands header ranges, deletes selected rows and builds a two-column settings summary sheet
 * from a conjoint analysis model. The out-parameter selection methods look only at the first
 * selection and fall back to the active row or column. DeleteSelectedRows relies on the
 * set-returning GetSelectedRows giving ascending, distinct indices.
 */
using FarPoint.Win;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;
using BRASATEC.ZaldeVia.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Media;

namespace BRASATEC.ZaldeVia.Extensions
{
    public static class FarPointExtensions
    {
        /// <summary>
        /// Returns false, with iColumn -1 and iCnt 0, when there is neither an active column nor a
        /// selection, or when an all-columns selection meets a sheet with no columns.
        /// </summary>
        public static Boolean GetSelectedColumns(this SheetView oSheet, out int iColumn, out int iCnt)
        {
            iColumn = -1;
            iCnt = 0;

            if (oSheet.ActiveColumn is null && oSheet.GetSelection(0) == null)
            {
                return false;
            }

            if (oSheet.GetSelection(0) == null)
            {
                iColumn = oSheet.ActiveColumn.Index;
                iCnt = 1;
            }
            else if (oSheet.GetSelection(0).ColumnCount == 1)
            {
                iColumn = oSheet.GetSelection(0).Column;
                iCnt = 1;
            }
            else
            {
                // A Column of -1 stands for every column, so the span starts at 0 and covers
                // ColumnCount; on a 6-column sheet that gives iColumn 0 and iCnt 6.
                iColumn = oSheet.GetSelection(0).Column;
                if (iColumn == -1)
                {
                    iColumn = 0;
                    iCnt = oSheet.ColumnCount;
                    if (iCnt == 0)
                    {
                        return false;
                    }
                }

                else
                {
                    iCnt = oSheet.GetSelection(0).ColumnCount;
                }
            }

            return true;
        }

        /// <summary>
        /// Works like GetSelectedColumns, with the same return rules, but uses ActiveRow, Row,
        /// RowCount and the sheet's RowCount.
        /// </summary>
        public static Boolean GetSelectedRows(this SheetView oSheet, out int iRow, out int iCnt)
        {
            iRow = -1;
            iCnt = 0;

            if (oSheet.ActiveRow is null && oSheet.GetSelection(0) == null)
            {
                return false;
            }

            if (oSheet.GetSelection(0) == null)
            {
                iRow = oSheet.ActiveRow.Index;
                iCnt = 1;
            }
            else if (oSheet.GetSelection(0).RowCount == 1)
            {
                iRow = oSheet.GetSelection(0).Row;
                iCnt = 1;
            }
            else
            {
                iRow = oSheet.GetSelection(0).Row;
                if (iRow == -1)
                {
                    iRow = 0;
                    iCnt = oSheet.RowCount;
                    if (iCnt == 0)
                    {
                        return false;
                    }
                }
                else
                {
                    iCnt = oSheet.GetSelection(0).RowCount;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads every selection, not just the first. A SortedSet keeps the indices distinct and
        /// ascending, so rows 2–4 and 3–5 give 2, 3, 4, 5, and no selections give an empty array.
        /// </summary>
        public static IEnumerable<int> GetSelectedRows(this SheetView oSheet)
        {
            var selections = oSheet.GetSelections();
            if (selections.Length < 1)
                return Array.Empty<int>();

            var selectedRows = new SortedSet<int>();

            foreach (var selection in selections)
            {
                // A RowCount of -1 marks a selection that spans every row, so all sheet rows are
                // added.
                if (selection.RowCount == -1)
                {
                    //selecting an entire column
                    for (var i = 0; i < oSheet.RowCount; i++)
                    {
                        selectedRows.Add(i);
                    }
                }
                else
                {
                    for (var i = 0; i < selection.RowCount; i++)
                    {
                        selectedRows.Add(i + selection.Row);
                    }
                }
            }

            return selectedRows;
        }

        public static string GetCellText(this SheetView oSheet, int lRowIndex, int lColumnIndex, bool bTrim = true)
        {
            // A null Text becomes an empty string before the optional trim.
            string sText = oSheet.Cells[lRowIndex, lColumnIndex].Text ?? "";

            if (bTrim)
            {
                sText = sText.Trim();
            }

            return sText;
        }

        public static string GetCellValue(this SheetView oSheet, int lRowIndex, int lColumnIndex, bool bTrim = true)
        {
            string sText = oSheet.Cells[lRowIndex, lColumnIndex].Value == null ? "" : oSheet.Cells[lRowIndex, lColumnIndex].Value.ToString();

            // A value of -1 from a combo box in index mode is returned as empty rather than as
            // "-1".
            if (oSheet.Cells[lRowIndex, lColumnIndex].CellType is ComboBoxCellType ct && ct.EditorValue == EditorValue.Index && sText == "-1")
            {
                sText = "";
            }

            if (bTrim)
            {
                sText = sText.Trim();
            }

            return sText;
        }

        public static void HeadersToCells(this CellRange oCellRange, SheetView oSheet)
        {
            // When both are -1, the range covers every row, and it is rewritten to start at row 0
            // with the sheet's row count; on a 10-row sheet that gives Row 0 and RowCount 10.
            // Columns are handled the same way.
            if ((oCellRange.Row == -1) && (oCellRange.RowCount == -1))
            {
                oCellRange.Row = 0;
                oCellRange.RowCount = oSheet.RowCount;
            }

            if ((oCellRange.Column == -1) && (oCellRange.ColumnCount == -1))
            {
                oCellRange.Column = 0;
                oCellRange.ColumnCount = oSheet.ColumnCount;
            }
        }

        public static void DeleteSelectedRows(this SheetView oSheet)
        {
            // This calls the set-returning overload, so the indices come ascending and distinct.
            var selectedRows = oSheet.GetSelectedRows();
            var rowsToDelete = (selectedRows as List<int>) ?? selectedRows.ToList();
            if (!rowsToDelete.Any())
            {
                // When nothing is selected, the method only beeps, and the sheet and its selection
                // stay as they are.
                SystemSounds.Beep.Play();
                return;
            }

            // Rows are removed from the highest index down; with 2 and 5 selected, removing 2
            // first would shift row 5 to 4. The explicit type argument picks LINQ's Reverse, which
            // returns a sequence, rather than List.Reverse, which returns nothing.
            foreach (var row in rowsToDelete.Reverse<int>())
            {
                oSheet.RemoveRows(row, 1);
            }

            oSheet.ClearSelection();
        }

        /// <summary>
        /// Rows are written in order: a Setting/Value header, the study path, then one row for each
        /// settings summary pair. RowCount grows by one before each row is written, so the row
        /// index stays inside the sheet.
        /// </summary>
        public static SheetView GetSettingsSummarySheet(this IConjointAnalysisModel analysisModel, string fileName)
        {
            var sheet = new SheetView("Settings Summary")
            {
                ColumnCount = 2,
            };

            int rowIndex = 0;

            sheet.RowCount++;
            sheet.Cells[rowIndex, 0].Value = "Setting";
            sheet.Cells[rowIndex, 0].Border = new LineBorder(System.Drawing.Color.Black, 1, false, false, false, true);
            sheet.Cells[rowIndex, 1].Value = "Value";
            sheet.Cells[rowIndex, 1].Border = new LineBorder(System.Drawing.Color.Black, 1, false, false, false, true);
            rowIndex++;

            sheet.RowCount++;
            sheet.Cells[rowIndex, 0].Value = "Study Path";
            sheet.Cells[rowIndex, 0].Border = new LineBorder(System.Drawing.Color.Black, 1, false, false, true, false);
            sheet.Cells[rowIndex, 1].Value = fileName;
            rowIndex++;

            foreach (var keyValuePair in analysisModel.GetSettingsSummary())
            {
                sheet.RowCount++;
                sheet.Cells[rowIndex, 0].Value = keyValuePair.Key;
                sheet.Cells[rowIndex, 0].Border = new LineBorder(System.Drawing.Color.Black, 1, false, false, true, false);
                sheet.Cells[rowIndex, 1].Value = keyValuePair.Value;
                rowIndex++;
            }

            sheet.Columns[0].Width = 250;
            sheet.Columns[1].Width = 400;

            return sheet;
        }

    }
}
