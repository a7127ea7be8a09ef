/*
 * Extends the standard grid in several ways. It paints row numbers into the row headers and covers
 * a disabled grid with a gray wash. OnKeyDown handles paste, cut, copy and delete, and a single
 * click opens the dropdown of a combo box cell. Selected cells can be painted gray while the grid
 * lacks focus, and the CurrentCellChanging event can cancel selection changes. Four public flags,
 * set in the constructor, switch row numbers, inactive-selection painting, space splitting on
 * paste and key handling. For numeric columns, paste reads the column's AllowDecimal and
 * AllowNegative.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core
{
    [ExcludeFromCodeCoverage]
    public class DataGridView : System.Windows.Forms.DataGridView
    {
        /// <summary>
        /// The flags are set to the same values as their DefaultValue attributes, so the designer
        /// treats them as unchanged. Headers are left out of copied text, and double buffering
        /// reduces flicker from the extra painting.
        /// </summary>
        public DataGridView()
        {
            ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            GridColor = SystemColors.Control;
            ShowRowNumbers = true;
            UseInactiveSelectionColor = false;
            AllowSpacesToParseColumns = true;
            HandleKeyDownEvents = true;
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        [System.ComponentModel.DefaultValue(true)]
        public bool ShowRowNumbers { get; set; }

        [System.ComponentModel.DefaultValue(false)]
        public bool UseInactiveSelectionColor { get; set; }

        [System.ComponentModel.DefaultValue(true)]
        public bool AllowSpacesToParseColumns { get; set; }

        [System.ComponentModel.DefaultValue(true)]
        public bool HandleKeyDownEvents { get; set; }

        /// <summary>
        /// Raised with fresh CancelEventArgs before each selection change made through the three
        /// SetSelected*Core overrides, for selecting and deselecting alike. The arguments carry no
        /// cell position, and setting Cancel leaves that selection state unchanged.
        /// </summary>
        [System.ComponentModel.Category("Action")]
        [System.ComponentModel.Description("Occurs before the current cell changes (can be canceled)")]
        public event System.ComponentModel.CancelEventHandler CurrentCellChanging;

        #region Overrides

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // After normal painting, a disabled grid is covered with gray at alpha 150 of 255
            // across the whole client area.
            if (!Enabled)
            {
                Brush brush = new SolidBrush(Color.FromArgb(150, Color.Gray));
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }
        }

        protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
        {
            if (ShowRowNumbers)
            {
                string rowIdx = (e.RowIndex + 1).ToString();
                // The width is measured on a string of zeros as long as the row count, so every
                // number fits. With 250 rows, "000" is measured and the header grows to that width
                // plus 20 pixels. The header only ever widens here and never narrows.
                SizeF size = e.Graphics.MeasureString(new string('0', RowCount.ToString().Length), Font);
                if (RowHeadersWidth < (int)(size.Width + 20))
                {
                    RowHeadersWidth = (int)(size.Width + 20);
                }

                // Far alignment right-aligns the number inside a box as wide as the widest number,
                // and that box is centered in the header, so the digits of all rows line up on the
                // right.
                StringFormat centerFormat = new StringFormat { Alignment = StringAlignment.Far };
                RectangleF headerBounds = new RectangleF(e.RowBounds.Location.X + ((RowHeadersWidth - size.Width) / 2),
                                                         e.RowBounds.Location.Y + ((e.RowBounds.Height - size.Height) / 2),
                                                         size.Width, size.Height);
                e.Graphics.DrawString(rowIdx, Font, SystemBrushes.ControlText, headerBounds, centerFormat);
            }
            base.OnRowPostPaint(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (HandleKeyDownEvents)
            {
                #region Shift-Insert

                // Paste, cut and copy all sit under this check, so turning off clipboard copy also
                // turns off paste and cut. The Delete block further down does not depend on it.
                if (ClipboardCopyMode != DataGridViewClipboardCopyMode.Disable)
                    if (e.Shift && e.KeyCode == Keys.Insert || e.Control && e.KeyCode == Keys.V)
                    {
                        // Text is split into lines on CR and LF with empty entries removed, so a
                        // trailing newline or a blank line produces no row.
                        string[] clip = ((Clipboard.GetDataObject().GetData(DataFormats.Text) as string) ?? string.Empty).Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

                        // Nothing is pasted unless a cell is selected. Each clipboard line fills
                        // one grid row, starting at the row and column of the cell at index 0 of
                        // SelectedCells. Lines that would go past the last grid row are dropped.
                        if (SelectedCells.Count > 0)
                        for (int i = SelectedCells[0].RowIndex, j = 0; i < Rows.Count && j < clip.Length; i++)
                        {
                            string[] split = clip[j].Split('\t');
                            // A line with no tabs is split on runs of spaces when that gives more
                            // than one field. For example, "1 2  3" fills three columns, while
                            // "abc" stays a single value.
                            if (AllowSpacesToParseColumns && split.Length == 1)
                            {
                                var splitSpaces = clip[j].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                if (splitSpaces.Length > 1)
                                    split = splitSpaces;
                            }
                            j++;

                            // Fields go to successive columns. A read-only cell or a combo box
                            // column still uses up its field, so the next field lands in the next
                            // column rather than shifting left.
                            for (int k = SelectedCells[0].ColumnIndex, l = 0; k < Columns.Count && l < split.Length; k++, l++)
                            {
                                if (!this[k, i].ReadOnly && !(Columns[k] is DataGridViewComboBoxColumn))
                                {
                                    // In a numeric column, a field that does not parse, or that is
                                    // negative when negatives are not allowed, writes zero
                                    // instead. In an integer-only column, "2.5" fails int.TryParse
                                    // and the cell gets 0. Parsing uses the current culture, not
                                    // the column's Locale.
                                    if (Columns[k] is DataGridViewNumericTextBoxColumn)
                                    {
                                        DataGridViewNumericTextBoxColumn nCol = Columns[k] as DataGridViewNumericTextBoxColumn;
                                        if (nCol.AllowDecimal)
                                        {
                                            if (!double.TryParse(split[l], out double doubleValue))
                                            {
                                                this[k, i].Value = 0D;
                                                continue;
                                            }
                                            if (!nCol.AllowNegative && (doubleValue < 0))
                                            {
                                                this[k, i].Value = 0D;
                                                continue;
                                            }
                                        }
                                        else
                                        {
                                            if (!int.TryParse(split[l], out int intValue))
                                            {
                                                this[k, i].Value = 0;
                                                continue;
                                            }
                                            if (!nCol.AllowNegative && (intValue < 0))
                                            {
                                                this[k, i].Value = 0;
                                                continue;
                                            }
                                        }
                                    }

                                    // A valid number is still assigned as the original string.
                                    // When the cell is a DataGridViewNumericTextBoxCell, its
                                    // SetValue converts the string to double.
                                    this[k, i].Value = split[l];
                                }
                            }
                        }
                    }

                #endregion

                #region Ctrl-X

                    else if (e.Shift && e.KeyCode == Keys.Delete || e.Control && e.KeyCode == Keys.X)
                    {
                        // The selection is copied to the clipboard first. Then every selected cell
                        // that is not read-only is cleared to DBNull, whatever its column type.
                        // Shift+Delete also has KeyCode Delete, so the Delete block below runs
                        // afterwards as well.
                        Clipboard.SetDataObject(GetClipboardContent());
                        foreach (DataGridViewCell cell in SelectedCells)
                        {
                            if (!cell.ReadOnly)
                                cell.Value = DBNull.Value;
                        }
                    }

                #endregion Ctrl-X

                #region Ctrl-C

                    else if (e.Control && e.KeyCode == Keys.Insert || e.Control && e.KeyCode == Keys.C)
                    {
                        Clipboard.SetDataObject(GetClipboardContent());
                    }

                #endregion Ctrl-C

                #region Delete

                // Delete clears only selected cells in text box columns, including subclasses such
                // as the numeric and multiline columns. Check box and combo box cells keep their
                // values.
                if (e.KeyCode == Keys.Delete)
                    foreach (DataGridViewCell cell in SelectedCells)
                    {
                        if ((cell.OwningColumn is DataGridViewTextBoxColumn) && !cell.ReadOnly)
                            cell.Value = DBNull.Value;
                    }

                #endregion Delete
            }
            base.OnKeyDown(e);
        }

        protected override void OnCellClick(DataGridViewCellEventArgs e)
        {
            // The bounds checks exclude header clicks, whose indexes are -1. For a combo box cell,
            // editing begins when it is the only selected cell, and the dropdown is then opened so
            // that one click shows the list.
            if (e.ColumnIndex >= 0 && e.ColumnIndex < ColumnCount &&
                e.RowIndex >= 0 && Columns[e.ColumnIndex].CellType == typeof(DataGridViewComboBoxCell))
            {
                if (SelectedCells.Count == 1)
                    _ = BeginEdit(true);
                if (EditingControl != null)
                    (EditingControl as ComboBox).DroppedDown = true;
            }
            base.OnCellClick(e);
        }

        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            // Selected cells are painted by hand only while the grid lacks focus and the flag is
            // set. They get a Control-colored background and GrayText text instead of the usual
            // highlight.
            if (!Focused && UseInactiveSelectionColor && (e.State & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
            {
                e.PaintBackground(e.CellBounds, false);

                e.Graphics.FillRectangle(SystemBrushes.Control, e.CellBounds);

                StringFormat cellPosition = new StringFormat();
                // The cell's content alignment is mapped onto the StringFormat. The first switch
                // sets the vertical position and the second sets the horizontal one, and NotSet is
                // treated as middle-left.
                switch (e.CellStyle.Alignment)
                {
                    case DataGridViewContentAlignment.TopLeft:
                    case DataGridViewContentAlignment.TopCenter:
                    case DataGridViewContentAlignment.TopRight:
                        cellPosition.LineAlignment = StringAlignment.Near;
                        break;

                    case DataGridViewContentAlignment.MiddleLeft:
                    case DataGridViewContentAlignment.MiddleCenter:
                    case DataGridViewContentAlignment.MiddleRight:
                    case DataGridViewContentAlignment.NotSet:
                        cellPosition.LineAlignment = StringAlignment.Center;
                        break;

                    case DataGridViewContentAlignment.BottomLeft:
                    case DataGridViewContentAlignment.BottomCenter:
                    case DataGridViewContentAlignment.BottomRight:
                        cellPosition.LineAlignment = StringAlignment.Far;
                        break;
                }

                switch (e.CellStyle.Alignment)
                {
                    case DataGridViewContentAlignment.TopLeft:
                    case DataGridViewContentAlignment.MiddleLeft:
                    case DataGridViewContentAlignment.BottomLeft:
                    case DataGridViewContentAlignment.NotSet:
                        cellPosition.Alignment = StringAlignment.Near;
                        break;

                    case DataGridViewContentAlignment.TopCenter:
                    case DataGridViewContentAlignment.MiddleCenter:
                    case DataGridViewContentAlignment.BottomCenter:
                        cellPosition.Alignment = StringAlignment.Center;
                        break;

                    case DataGridViewContentAlignment.TopRight:
                    case DataGridViewContentAlignment.MiddleRight:
                    case DataGridViewContentAlignment.BottomRight:
                        cellPosition.Alignment = StringAlignment.Far;
                        break;
                }

                RectangleF bounds = e.CellBounds;
                bounds.Inflate(-1.0f, -1.0f);
                // The raw Value is drawn through Convert.ToString inside the cell, shrunk by one
                // pixel on each side. Setting Handled stops the grid's default painting of this
                // cell.
                e.Graphics.DrawString(Convert.ToString(e.Value), Font,
                                      SystemBrushes.GrayText,
                                      bounds, cellPosition);
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
            base.OnCellPainting(e);
        }

        protected override void SetSelectedCellCore(int columnIndex, int rowIndex, bool selected)
        {
            // A CurrentCellChanging handler can veto the change. The call is traced with its
            // arguments only when it goes through to the base method.
            System.ComponentModel.CancelEventArgs args = new System.ComponentModel.CancelEventArgs();
            CurrentCellChanging?.Invoke(this, args);

            if (!args.Cancel)
            {
                Trace.WriteLine(string.Format("SetSelectedCellCore({0},{1},{2})", columnIndex, rowIndex, selected));
                base.SetSelectedCellCore(columnIndex, rowIndex, selected);
            }
        }

        protected override void SetSelectedColumnCore(int columnIndex, bool selected)
        {
            // The same veto and trace as SetSelectedCellCore, applied to column selection.
            System.ComponentModel.CancelEventArgs args = new System.ComponentModel.CancelEventArgs();
            CurrentCellChanging?.Invoke(this, args);

            if (!args.Cancel)
            {
                Trace.WriteLine(string.Format("SetSelectedColumnCore({0},{1})", columnIndex, selected));
                base.SetSelectedColumnCore(columnIndex, selected);
            }
        }

        protected override void SetSelectedRowCore(int rowIndex, bool selected)
        {
            // The same veto and trace as SetSelectedCellCore, applied to row selection.
            System.ComponentModel.CancelEventArgs args = new System.ComponentModel.CancelEventArgs();
            CurrentCellChanging?.Invoke(this, args);

            if (!args.Cancel)
            {
                Trace.WriteLine(string.Format("SetSelectedRowCore({0},{1})", rowIndex, selected));
                base.SetSelectedRowCore(rowIndex, selected);
            }
        }

        #endregion
    }
}
