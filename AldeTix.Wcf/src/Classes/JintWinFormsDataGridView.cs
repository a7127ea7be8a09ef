/*
 * Lets scripts move the current cell of a WinForms DataGridView and read or write cell values.
 * Every access passes through the control's InvokeIfRequired. Writes are skipped while the grid is
 * disabled. The current-cell properties locate cells through the grid's [column, row] indexer,
 * keeping one coordinate of the existing current cell and replacing the other. SelectCell and
 * SetCellValue take row first and column second, then swap that order when indexing the grid.
 */
using BRASATEC.Application.WinForms;
using AldeTix.Wcf.Interfaces;
using System;
using System.Windows.Forms;

namespace AldeTix.Wcf.Classes
{
    public class JintWinFormsDataGridView : BaseJintWinFormsControl<DataGridView>
    {
        #region INITIALIZATION
        public JintWinFormsDataGridView(DataGridView datagridview, string key = null)
        {
            // Initialize stores the grid and key on the base class.
            Initialize(datagridview, key);
        }
        #endregion INITIALIZATION

        #region VARIABLES
        public int CurrentCellRowIndex
        {
            get { 
                // Reads CurrentCell directly, so the grid must have a current cell when this is
                // read.
                return Control.InvokeIfRequired(() => { return Control.CurrentCell.RowIndex; }); 
            }
            set
            {
                Control.InvokeIfRequired(() =>
                {
                    if (Control.Enabled)
                    {
                        Control.Focus();
                        // Keeps the current column and moves to row value. For example, from
                        // column 2, row 0, setting 4 selects column 2, row 4. Unlike SelectCell,
                        // this setter focuses the grid but does not call DoEvents first.
                        Control.CurrentCell = Control[Control.CurrentCell.ColumnIndex, value];
                    }
                });
            }
        }

        public int CurrentCellColumnIndex
        {
            get { 
                return Control.InvokeIfRequired(() => { return Control.CurrentCell.ColumnIndex; }); 
            }
            set
            {
                Control.InvokeIfRequired(() =>
                {
                    if (Control.Enabled)
                    {
                        Control.Focus();
                        // Keeps the current row and replaces only the column. The indexer takes
                        // column before row.
                        Control.CurrentCell = Control[value, Control.CurrentCell.RowIndex];
                    }
                });
            }
        }

        public object CurrentCellValue
        {
            get { 
                return Control.InvokeIfRequired(() => { return Control.CurrentCell.Value; }); 
            }
            set
            {
                Control.InvokeIfRequired(() =>
                {
                    if (Control.Enabled)
                    {
                        // Writes into the existing current cell without moving focus. It still
                        // runs only when the grid is enabled.
                        Control.CurrentCell.Value = value;
                    }
                });
            }
        }

        public int RowCount
        {
            get { 
                // The count comes straight from the grid, so it may include the new-row
                // placeholder when the grid shows one.
                return Control.InvokeIfRequired(() => { return Control.RowCount; }); 
            }
        }

        public int ColumnCount
        {
            get { 
                return Control.InvokeIfRequired(() => { return Control.ColumnCount; }); 
            }
        }

        public override EJintControlType Type => EJintControlType.GRID;
        #endregion VARIABLES

        #region METHODS
        /// <summary>
        /// The parameters come in row-then-column order, but the indexer is called as [column,
        /// row]. For example, SelectCell(2, 5) makes the cell in column 5 of row 2 current.
        /// </summary>
        public void SelectCell(int row, int column)
        {
            Control.InvokeIfRequired(() => { 
                if (Control.Enabled)
                {
                    Control.Focus();
                    Application.DoEvents();
                    Control.CurrentCell = Control[column, row];
                } 
            });
        }

        public void SetCellValue(int row, int column, object value)
        {
            Control.InvokeIfRequired(() => { 
                if (Control.Enabled) 
                { 
                    Control.Focus();
                    Application.DoEvents();
                    // Sets the value of the cell at the given position without making it current.
                    // Indices outside the grid throw from the indexer.
                    Control[column, row].Value = value;
                } 
            });
        }

        /// <summary>
        /// Only Key varies from grid to grid; the property and method descriptions are fixed text.
        /// </summary>
        public override void PrintInspectReport(System.Text.StringBuilder builder)
        {
            builder.AppendLine($"Grid(\"{this.Key}\")\r\n");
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
        #endregion METHODS
    }
}
