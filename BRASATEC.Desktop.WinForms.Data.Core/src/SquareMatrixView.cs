/*
 * Shows a square matrix of numbers in a grid whose size follows the toolbar's number box. The
 * Matrix setter rebuilds the grid from scratch. Changing the number box adds rows and columns in
 * matching pairs, or hides and re-shows them, so hidden values come back when the size grows
 * again. The _settingMatrix flag is shared by the setter and both grid handlers; it stops updates
 * the control makes itself from being treated as user edits. In symmetric mode the lower triangle
 * is read-only, and edits above the diagonal are mirrored into it.
 */
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Extensions.Core;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Data.Core
{
    /// <summary>
    /// A control for viewing and editing a square matrix of numeric values.
    /// </summary>
    /// <seealso cref="System.Windows.Forms.UserControl" />
    [ExcludeFromCodeCoverage]
    public partial class SquareMatrixView : UserControl
    {
        /// <summary>
        /// Set while the control changes the grid or number box itself; both handlers return at
        /// once while it is true, so no mirroring, resizing or events happen then.
        /// </summary>
        private bool _settingMatrix;

        /// <summary>
        /// Occurs when [matrix value changed].
        /// </summary>
        public event EventHandler MatrixValueChanged;

        /// <summary>
        /// Occurs when [matrix dimensions changed].
        /// </summary>
        public event EventHandler MatrixDimensionsChanged;

        /// <summary>
        /// Gets or sets the matrix.
        /// </summary>
        /// <value>
        /// The matrix.
        /// </value>
        /// <exception cref="System.ArgumentException">The matrix is not square.</exception>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double[,] Matrix
        {
            get
            {
                // The size comes from the number box, not the grid. Right after construction the
                // grid is empty but the box holds 1, so this returns a 1x1 matrix holding 0.
                int n = toolStripNumVariables.Value;
                double[,] matrix = new double[n, n];
                matrix.Initialize();

                for (int i = 0; i < n; i++)
                {
                    for (int j = 0; j < n; j++)
                    {
                        // The grid indexer takes the column first, so [j, i] is row i, column j.
                        // Cells outside the grid or with a null value stay 0. Visible rows always
                        // form a prefix, so the first n rows are the visible ones.
                        if (i < gridMatrix.RowCount && j < gridMatrix.ColumnCount && gridMatrix[j, i].Value != null)
                        {
                            matrix[i, j] = gridMatrix[j, i].Value.ToDoubleOrDefault();
                        }
                    }
                }
                return matrix;
            }
            set
            {
                // A null matrix is ignored and leaves the grid unchanged.
                if (value == null) return;

                if (value.RowCount() != value.ColumnCount())
                {
                    throw new ArgumentException("The matrix is not square.");
                }

                // Raised before any cell or number-box change so that none of the writes below
                // re-enter the handlers. This setter raises neither public event.
                _settingMatrix = true;

                int n = value.RowCount();
                // Clearing also drops hidden rows and columns, so after this all n are visible and
                // earlier hidden values are gone.
                gridMatrix.Rows.Clear();
                gridMatrix.Columns.Clear();

                for (int i = 1; i <= n; i++)
                {
                    DataGridViewNumericTextBoxColumn col = new DataGridViewNumericTextBoxColumn()
                    {
                        AllowDecimal = AllowDecimal,
                        AllowNegative = AllowNegative,
                        HeaderText = i.ToString()
                    };

                    col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                    col.SortMode = DataGridViewColumnSortMode.NotSortable;
                    col.Width = 50;
                    gridMatrix.Columns.Add(col);
                }

                // Columns must exist before rows are created, so every new row gets one cell for
                // each column.
                gridMatrix.RowCount = n;

                for (int r = 0; r < n; r++)
                {
                    for (int c = 0; c < n; c++)
                    {
                        gridMatrix[c, r].Value = value[r, c];
                    }
                }

                // The flag is still set, so this does not start the resize logic in
                // NumericUpDown_ValueChanged.
                toolStripNumVariables.Value = n;

                SetSymmetricStyles();

                _settingMatrix = false;
            }
        }

        /// <summary>
        /// Gets or sets the text associated with this control.
        /// </summary>
        /// <returns>
        /// The text associated with this control.
        /// </returns>
        [Browsable(true)]
        [Bindable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get
            {
                return toolStripLabelTitle.Text;
            }
            set
            {
                toolStripLabelTitle.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of variables.
        /// </summary>
        /// <value>
        /// The number of variables.
        /// </value>
        [DefaultValue(1)]
        public int NumVariables
        {
            get
            {
                return toolStripNumVariables.Value;
            }
            set
            {
                toolStripNumVariables.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show variables.
        /// </summary>
        /// <value>
        /// <c>true</c> if show variables; otherwise, <c>false</c>.
        /// </value>
        [DefaultValue(true)]
        public bool ShowVariables
        {
            get
            {
                return toolStripNumVariables.Visible;
            }
            set
            {
                toolStripNumVariables.Visible = value;
                toolStripLabelVariables.Visible = value;
            }
        }

        /// <summary>
        /// Gets or sets the variable text.
        /// </summary>
        /// <value>
        /// The variable text.
        /// </value>
        [DefaultValue("Variables")]
        public string VariableText
        {
            get
            {
                return toolStripLabelVariables.Text;
            }
            set
            {
                toolStripLabelVariables.Text = value;
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether to allow decimal values.
        /// </summary>
        /// <value>
        /// <c>true</c> if allow decimal values; otherwise, <c>false</c>.
        /// </value>
        [DefaultValue(true)]
        public bool AllowDecimal
        {
            get;
            // The two flags below are read only when columns are created, so changing them later
            // does not affect existing columns.
            set;
        }


        /// <summary>
        /// Gets or sets a value indicating whether to allow negative values.
        /// </summary>
        /// <value>
        /// <c>true</c> if allow negative values; otherwise, <c>false</c>.
        /// </value>
        [DefaultValue(true)]
        public bool AllowNegative
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is symmetric].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is symmetric]; otherwise, <c>false</c>.
        /// </value>
        [DefaultValue(false)]
        public bool IsSymmetric
        {
            get;
            // Read by SetSymmetricStyles and the cell handler; setting it alone does not restyle
            // the grid.
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SquareMatrixView" /> class.
        /// </summary>
        public SquareMatrixView()
        {
            InitializeComponent();
            // The handlers are attached after InitializeComponent, so the designer's initial Value
            // of 1 does not create any rows.
            gridMatrix.AutoGenerateColumns = false;
            gridMatrix.CellValueChanged += gridMatrix_CellValueChanged;
            toolStripNumVariables.NumericUpDown.ValueChanged += NumericUpDown_ValueChanged;

            // DefaultValue attributes do not assign values, so the defaults are set explicitly to
            // match them.
            AllowDecimal = true;
            AllowNegative = true;
            IsSymmetric = false;
        }

        private void NumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (_settingMatrix) return;

            _settingMatrix = true;
            bool fireMatrixDimensionChangedEvent = false;
            int visibleRows = GetVisibleRows();

            int newVariableCount = toolStripNumVariables.Value;
            // Shrinking hides the trailing rows and the columns with the same indexes, keeping the
            // grid square without losing values.
            if (newVariableCount < visibleRows)
            {
                for (int r = newVariableCount; r < visibleRows; r++)
                {
                    gridMatrix.Rows[r].Visible = false;
                    gridMatrix.Columns[r].Visible = false;
                }
                fireMatrixDimensionChangedEvent = true;
            }
            else if (newVariableCount > visibleRows)
            {
                // Growing first re-shows hidden rows. With 5 rows (3 visible) and a new value of
                // 7, rows 3 and 4 are shown and the loop below adds rows 5 and 6.
                for (int r = visibleRows; r < Math.Min(gridMatrix.RowCount, newVariableCount); r++)
                {
                    gridMatrix.Rows[r].Visible = true;
                    gridMatrix.Columns[r].Visible = true;
                }

                for (int r = gridMatrix.RowCount; r < newVariableCount; r++)
                {
                    DataGridViewNumericTextBoxColumn col = new DataGridViewNumericTextBoxColumn()
                    {
                        AllowDecimal = AllowDecimal,
                        AllowNegative = AllowNegative,
                        HeaderText = string.Format("{0}", r + 1)
                    };

                    col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                    col.SortMode = DataGridViewColumnSortMode.NotSortable;
                    col.Width = 50;
                    // The column is added before the row count goes up so the new row has a cell
                    // in every column. Header text is one-based.
                    gridMatrix.Columns.Add(col);
                    gridMatrix.RowCount++;
                }
                fireMatrixDimensionChangedEvent = true;
            }

            // If the count does not change, the grid is left as it is and no event is raised.
            SetSymmetricStyles();
            // The flag is cleared before the event fires, so subscribers may set Matrix from their
            // handler.
            _settingMatrix = false;
            if (fireMatrixDimensionChangedEvent && MatrixDimensionsChanged != null)
            {
                MatrixDimensionsChanged(this, EventArgs.Empty);
            }
        }


        private void gridMatrix_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_settingMatrix) return;


            if (IsSymmetric)
            {
                // Negative indexes mean header cells. Only an editable off-diagonal cell is copied
                // to its transposed cell, which means an edit above the diagonal goes to the
                // read-only cell below it.
                if (e.RowIndex >= 0 && e.ColumnIndex >= 0 &&
                 e.RowIndex != e.ColumnIndex && !gridMatrix[e.ColumnIndex, e.RowIndex].ReadOnly)
                {
                    // Writing the mirror cell runs this handler again. The mirror cell is
                    // read-only, so no copy back happens, but MatrixValueChanged fires a second
                    // time.
                    gridMatrix[e.RowIndex, e.ColumnIndex].Value = gridMatrix[e.ColumnIndex, e.RowIndex].Value;
                }
            }

            if (MatrixValueChanged != null)
                MatrixValueChanged(this, EventArgs.Empty);
        }

        private void gridMatrix_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Stops the failed edit and keeps the grid from throwing the exception.
            e.Cancel = true;
            e.ThrowException = false;
        }

        /// <summary>
        /// Counts only visible rows, which is the size the grid currently shows. An empty grid
        /// gives 0.
        /// </summary>
        private int GetVisibleRows()
        {
            int visibleRows = 0;
            for (int r = 0; r < gridMatrix.RowCount; r++)
            {
                if (gridMatrix.Rows[r].Visible)
                {
                    visibleRows++;
                }
            }
            return visibleRows;
        }

        private void SetSymmetricStyles()
        {
            // When IsSymmetric is false, nothing is changed, so colours and ReadOnly flags set
            // earlier stay as they are.
            if (IsSymmetric)
            {
                for (int r = 0; r < gridMatrix.RowCount; r++)
                {
                    for (int c = 0; c < gridMatrix.ColumnCount; c++)
                    {
                        // Cells below the diagonal (column < row) are greyed out and read-only
                        // because their values are mirrored from above.
                        if (c < r)
                        {
                            gridMatrix[c, r].Style.BackColor = System.Drawing.SystemColors.Control;
                            gridMatrix[c, r].Style.ForeColor = System.Drawing.SystemColors.ControlDark;
                            gridMatrix[c, r].Style.SelectionBackColor = System.Drawing.SystemColors.ControlDark;
                            gridMatrix[c, r].Style.SelectionForeColor = System.Drawing.SystemColors.ControlDarkDark;
                            gridMatrix[c, r].ReadOnly = true;
                        }
                        else
                        {
                            // Every other cell, including [0, 0] itself, takes cell [0, 0]'s
                            // colours and becomes editable. With zero rows the loop never runs, so
                            // [0, 0] is never read.
                            gridMatrix[c, r].Style.BackColor = gridMatrix[0, 0].Style.BackColor;
                            gridMatrix[c, r].Style.ForeColor = gridMatrix[0, 0].Style.ForeColor;
                            gridMatrix[c, r].Style.SelectionBackColor = gridMatrix[0, 0].Style.SelectionBackColor;
                            gridMatrix[c, r].Style.SelectionForeColor = gridMatrix[0, 0].Style.SelectionForeColor;
                            gridMatrix[c, r].ReadOnly = false;
                        }
                    }
                }
            }
        }
    }
}
