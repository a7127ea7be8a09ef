/*
 * Exposes a FarPoint FpSpread grid to Jint scripts through BaseJintWinFormsControl. Scripts can
 * read and move the current cell, read and write cell values, and read the row and column counts.
 * Every member works on the spread's active sheet, and every read and write is wrapped in
 * InvokeIfRequired. PrintInspectReport writes the help text that describes these members to script
 * authors.
 */
using System;
using System.Text;
using FarPoint.Win.Spread;
using BRASATEC.Application.WinForms;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;

namespace BRASATEC.LighthouseStudio.Classes.JintClasses
{
    public class JintWinFormsFarPointGrid : BaseJintWinFormsControl<FpSpread>
    {
        /// <summary>
        /// Initialize in the base class binds the spread and the optional key, which may be null.
        /// </summary>
        public JintWinFormsFarPointGrid(FpSpread spread, string key = null)
        {
            Initialize(spread, key);
        }

        /// <summary>
        /// Reads and writes ActiveRowIndex on whichever sheet is active at the time of the call.
        /// </summary>
        public int CurrentCellRowIndex
        {
            get
            {
                return Control.InvokeIfRequired(() =>
                {
                    return Control.ActiveSheet.ActiveRowIndex;
                });
            }
            set
            {
                Control.InvokeIfRequired(() =>
                {
                    // If the grid is disabled the assignment is dropped without an error.
                    // Otherwise DoEvents lets queued messages, including the focus change, run
                    // before the index is written.
                    if (!Control.Enabled)
                        return;
                    Control.Focus(); //Focus must be on the grid for the index to take
                    System.Windows.Forms.Application.DoEvents();
                    Control.ActiveSheet.ActiveRowIndex = value;
                });
            }
        }

        /// <summary>
        /// Works like CurrentCellRowIndex but on ActiveColumnIndex.
        /// </summary>
        public int CurrentCellColumnIndex
        {
            get
            {
                return Control.InvokeIfRequired(() =>
                {
                    return Control.ActiveSheet.ActiveColumnIndex;
                });
            }
            set
            {
                Control.InvokeIfRequired(() =>
                {
                    if (!Control.Enabled)
                        return;
                    Control.Focus(); //Focus must be on the grid for the index to take
                    System.Windows.Forms.Application.DoEvents();
                    Control.ActiveSheet.ActiveColumnIndex = value;
                });
            }
        }

        /// <summary>
        /// Reads and writes the active cell only. To reach a specific cell, first set both indexes
        /// or call SelectCell.
        /// </summary>
        public object CurrentCellValue
        {
            get
            {
                return Control.InvokeIfRequired(() =>
                {
                    return Control.ActiveSheet.ActiveCell.Value;
                });
            }
            set
            {
                Control.InvokeIfRequired(() =>
                {
                    if (!Control.Enabled)
                        return;
                    Control.Focus(); //Focus must be on the grid for the index to take
                    System.Windows.Forms.Application.DoEvents();
                    Control.ActiveSheet.ActiveCell.Value = value;
                });
            }
        }

        /// <summary>
        /// The count covers the active sheet only, not every sheet in the spread.
        /// </summary>
        public int RowCount
        {
            get
            {
                return Control.InvokeIfRequired(() =>
                {
                    return Control.ActiveSheet.RowCount;
                });
            }
        }

        public int ColumnCount
        {
            get
            {
                return Control.InvokeIfRequired(() =>
                {
                    return Control.ActiveSheet.ColumnCount;
                });
            }
        }

        /// <summary>
        /// Sets the row and then the column in a single UI call, and is ignored while the grid is
        /// disabled. After SelectCell(2, 3), CurrentCellValue reads the cell at row 2, column 3.
        /// </summary>
        public void SelectCell(int row, int column)
        {
            Control.InvokeIfRequired(() =>
            {
                if (!Control.Enabled)
                    return;
                Control.Focus(); //Focus must be on the grid for the index to take
                System.Windows.Forms.Application.DoEvents();
                Control.ActiveSheet.ActiveRowIndex = row;
                Control.ActiveSheet.ActiveColumnIndex = column;
            });
        }

        /// <summary>
        /// Writes straight to Cells[row, column] and leaves the active cell as it was, so
        /// CurrentCellValue still refers to the previous current cell.
        /// </summary>
        public void SetCellValue(int row, int column, object value)
        {
            Control.InvokeIfRequired(() =>
            {
                if (!Control.Enabled)
                    return;
                Control.Focus();
                System.Windows.Forms.Application.DoEvents();
                Control.ActiveSheet.Cells[row, column].Value = value;
            });
        }

        /// <summary>
        /// Gets the control type.
        /// </summary>
        public override EJintControlType Type => EJintControlType.GRID;

        /// <summary>
        /// Appends the script-facing description of the Grid members under the wrapper's Key.
        /// </summary>
        public override void PrintInspectReport(StringBuilder builder)
        {
            builder.AppendLine($"Grid(\"{Key}\")\r\n");
            builder.AppendLine($"    Properties\r\n");
            builder.AppendLine($"        ColumnCount - integer: Get the number of columns in the grid");
            builder.AppendLine($"        CurrentCellRowIndex - integer: Gets or sets the index of the current cell row");
            builder.AppendLine($"        CurrentCellColumnIndex - integer: Gets or sets the index of the current cell column");
            builder.AppendLine($"        CurrentCellValue - object: Gets or sets the value of the current cell");
            builder.AppendLine($"        Enabled - boolean: Get whether the control is enabled or not");
            builder.AppendLine($"        Name - string: Get the real control name");
            builder.AppendLine($"        RowCount - integer: Get the number of rows in the grid");
            builder.AppendLine($"        Text - string: Get the text displayed in the button");
            builder.AppendLine($"        Type - string: Get the control type\r\n");
            builder.AppendLine($"    Methods\r\n");
            builder.AppendLine($"        SelectCell(row: integer, column: integer) - void: Select the given row and column to be the current cell");
            builder.AppendLine($"        SetCellValue(row: integer, column: integer, value: object) - void: Set the cell value at the given row and column to be the given value");
        }
    }
}
