/*
 * The control keeps a grid of numeric text-box columns in step with two tool-strip up-downs that
 * hold the row and column counts. Assigning Matrix rebuilds the grid and then sets the up-downs.
 * Reading Matrix copies the leading block of cells into a new array. A change to either up-down
 * runs NumericUpDown_ValueChanged, which hides, shows or adds rows and columns and then raises
 * MatrixDimensionsChanged. The _settingMatrix flag is shared by both paths, so code-driven changes
 * neither re-enter the resize handler nor raise MatrixValueChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Forms.Controls;

/// <summary>
/// Numeric matrix editor. Dimensions come from the two up-downs; shrinking hides trailing rows or
/// columns instead of deleting them, so their values come back if the size is raised again.
/// </summary>
public class MatrixView : UserControl
{
    /// <summary>
    /// Set while the grid is rebuilt or resized in code, so those changes raise neither
    /// MatrixValueChanged nor a second resize pass.
    /// </summary>
    private bool _settingMatrix;
    private IContainer components;
    protected DataGridView gridMatrix;
    protected ToolStrip toolStripParameters;
    protected ToolStripNumericUpDown toolStripNumRows;
    protected ToolStripLabel toolStripLabelRows;
    protected ToolStripLabel toolStripLabelTitle;
    protected ToolStripLabel toolStripLabelColumns;
    protected ToolStripNumericUpDown toolStripNumColumns;

    /// <summary>
    /// Raised for any cell change made while _settingMatrix is clear. It carries no cell position,
    /// so handlers read Matrix again to see the new values.
    /// </summary>
    public event EventHandler MatrixValueChanged;
    /// <summary>
    /// Raised only by the up-down handler, after it has hidden, shown or added rows or columns.
    /// Assigning Matrix never raises it, because the handler returns early while the flag is set.
    /// </summary>
    public event EventHandler MatrixDimensionsChanged;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public double[,] Matrix
    {
        get
        {
            // Only the first NumRows × NumColumns cells are read. This relies on hidden rows and
            // columns always sitting after the visible ones.
            var matrixRows = toolStripNumRows.Value;
            var matrixColumns = toolStripNumColumns.Value;
            var matrix = new double[matrixRows, matrixColumns];
            matrix.Initialize();

            for (var rowIndex = 0; rowIndex < matrixRows; rowIndex++)
            {
                for (var columnIndex = 0; columnIndex < matrixColumns; columnIndex++)
                {
                    // The grid indexer takes [column, row], the reverse of the array. Empty cells
                    // stay 0.
                    if (gridMatrix[columnIndex, rowIndex].Value != null)
                        matrix[rowIndex, columnIndex] = gridMatrix[columnIndex, rowIndex].Value.ToDoubleOrDefault();
                }
            }

            return matrix;
        }
        set
        {
            // A null assignment leaves the grid and the up-downs as they are.
            if (value == null)
                return;
            // Writing the up-down values below would otherwise start the resize handler and fire
            // events in the middle of the rebuild.
            _settingMatrix = true;
            var rows = value.RowCount();
            var columns = value.ColumnCount();
            gridMatrix.Rows.Clear();
            // A full rebuild, so any hidden rows or columns and their values are discarded.
            gridMatrix.Columns.Clear();

            for (var iCol = 1; iCol <= columns; iCol++)
            {
                // These settings match the columns added in NumericUpDown_ValueChanged, so keep
                // the two in step. The columns are not sortable, so clicking a header cannot
                // reorder rows out of the order the getter reads.
                var newColumn = new DataGridViewNumericTextBoxColumn
                    {AllowDecimal = AllowDecimal, AllowNegative = AllowNegative, HeaderText = iCol.ToString()};
                newColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                newColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                newColumn.Width = 50;
                gridMatrix.Columns.Add(newColumn);
            }

            // Columns are added first so each new row gets a cell for every numeric column.
            gridMatrix.RowCount = rows;
            // The array is read as [row, column] and the grid is written as [column, row]. For
            // example, a 2×3 array fills 2 grid rows of 3 cells each.
            for (var iRow = 0; iRow < rows; iRow++)
                for (var iCol = 0; iCol < columns; iCol++)
                    gridMatrix[iCol, iRow].Value = value[iRow, iCol];
            // The up-downs are set last, so they end up matching the new grid. Their ValueChanged
            // handler returns at once because _settingMatrix is still set.
            toolStripNumRows.Value = rows;
            toolStripNumColumns.Value = columns;
            _settingMatrix = false;
        }
    }

    [Browsable(true)]
    [Bindable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public override string Text
    {
        // The text appears in the tool-strip title label rather than on the control itself.
        get { return toolStripLabelTitle.Text; }
        set { toolStripLabelTitle.Text = value; }
    }

    [DefaultValue(1)]
    public int NumRows
    {
        get { return toolStripNumRows.Value; }
        // Setting this goes through the up-down, so it resizes the grid exactly as a user change
        // would and can raise MatrixDimensionsChanged.
        set { toolStripNumRows.Value = value; }
    }

    [DefaultValue(true)]
    public bool ShowRows
    {
        get { return toolStripLabelRows.Visible; }
        set
        {
            toolStripLabelRows.Visible = value;
            // Only the label and the up-down are hidden; the grid keeps its current rows.
            toolStripNumRows.Visible = value;
        }
    }

    [DefaultValue("Rows")]
    public string RowText
    {
        get { return toolStripLabelRows.Text; }
        set { toolStripLabelRows.Text = value; }
    }

    [DefaultValue(1)]
    public int NumColumns
    {
        get { return toolStripNumColumns.Value; }
        set { toolStripNumColumns.Value = value; }
    }

    [DefaultValue(true)]
    public bool ShowColumns
    {
        get { return toolStripLabelColumns.Visible; }
        set
        {
            toolStripLabelColumns.Visible = value;
            toolStripNumColumns.Visible = value;
        }
    }

    [DefaultValue("Columns")]
    public string ColumnText
    {
        get { return toolStripLabelColumns.Text; }
        set { toolStripLabelColumns.Text = value; }
    }

    [DefaultValue(true)]
    public bool AllowDecimal { get; set; }

    [DefaultValue(true)]
    public bool AllowNegative { get; set; }

    /// <summary>
    /// AllowDecimal and AllowNegative are copied into each column when it is created. Changing them
    /// later leaves existing columns as they are.
    /// </summary>
    public MatrixView()
    {
        InitializeComponent();
        // Columns come only from code, so every column is a numeric text-box column with known
        // settings.
        gridMatrix.AutoGenerateColumns = false;
        // The handlers are attached after InitializeComponent, so the designer's initial up-down
        // values of 1 do not reach them.
        gridMatrix.CellValueChanged += gridMatrix_CellValueChanged;
        toolStripNumRows.NumericUpDown.ValueChanged += NumericUpDown_ValueChanged;
        toolStripNumColumns.NumericUpDown.ValueChanged += NumericUpDown_ValueChanged;
        AllowDecimal = true;
        AllowNegative = true;
        // This builds the starting 1×1 grid holding 0, which agrees with the up-downs' designer
        // value of 1.
        Matrix = new double[1, 1];
    }

    /// <summary>
    /// Both up-downs share this handler, and each call reconciles both dimensions. Either value may
    /// be 0, which gives an empty matrix.
    /// </summary>
    private void NumericUpDown_ValueChanged(object sender, EventArgs e)
    {
        // This guard stops re-entry when the flag is set, either by the Matrix setter or by this
        // handler's own grid changes.
        if (_settingMatrix)
            return;
        _settingMatrix = true;
        var dimensionsChanged = false;
        // Trace with 5 grid rows, 3 of them visible. A request for 4 shows row 3 again with its
        // old value. A request for 7 shows rows 3 and 4, then raises RowCount to 7, which adds two
        // empty rows.
        var visibleRows = GetVisibleRows();
        var numRows = toolStripNumRows.Value;

        if (numRows < visibleRows)
        {
            // Rows from numRows up to the old visible count are hidden. This keeps the visible
            // rows a leading block, which the Matrix getter relies on.
            for (var i = numRows; i < visibleRows; i++)
                gridMatrix.Rows[i].Visible = false;
            dimensionsChanged = true;
        }
        else if (numRows > visibleRows)
        {
            for (var i = visibleRows; i < Math.Min(gridMatrix.RowCount, numRows); i++)
                gridMatrix.Rows[i].Visible = true;
            // Rows are only added when the grid holds fewer than requested, so hidden rows keep
            // their values. Columns are never removed.
            if (numRows > gridMatrix.RowCount)
                gridMatrix.RowCount = numRows;
            dimensionsChanged = true;
        }

        var visibleColumns = GetVisibleColumns();
        var numColumns = toolStripNumColumns.Value;

        if (numColumns < visibleColumns)
        {
            for (var i = numColumns; i < visibleColumns; i++)
                gridMatrix.Columns[i].Visible = false;
            dimensionsChanged = true;
        }
        else if (numColumns > visibleColumns)
        {
            for (var i = visibleColumns; i < Math.Min(gridMatrix.ColumnCount, numColumns); i++)
                gridMatrix.Columns[i].Visible = true;
            // Columns past the current ColumnCount are created here. Their headers continue the
            // one-based numbering; for example, 3 columns and a request for 5 add headers 4 and 5.
            // Cells in new columns start empty and read as 0.
            for (var i = gridMatrix.ColumnCount; i < numColumns; i++)
            {
                var newColumn = new DataGridViewNumericTextBoxColumn
                    {AllowDecimal = AllowDecimal, AllowNegative = AllowNegative, HeaderText = string.Format("{0}", i + 1)};
                newColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                newColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                newColumn.Width = 50;
                gridMatrix.Columns.Add(newColumn);
            }

            dimensionsChanged = true;
        }

        // Cleared before raising the event so handlers can assign Matrix.
        _settingMatrix = false;
        if (dimensionsChanged && MatrixDimensionsChanged != null)
            MatrixDimensionsChanged(this, EventArgs.Empty);
    }

    private void gridMatrix_CellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
        // Cell writes made during a rebuild or a resize are not reported as value changes.
        if (_settingMatrix)
            return;
        if (MatrixValueChanged != null)
            MatrixValueChanged(this, EventArgs.Empty);
    }

    /// <summary>
    /// Replaces the grid's default error dialog. The failed value is not committed and nothing is
    /// thrown.
    /// </summary>
    private void gridMatrix_DataError(object sender, DataGridViewDataErrorEventArgs e)
    {
        e.Cancel = true;
        e.ThrowException = false;
    }

    /// <summary>
    /// Counts visible rows rather than using RowCount, because shrinking only hides rows.
    /// </summary>
    private int GetVisibleRows()
    {
        // Every visible row is counted wherever it sits. The result is a count, not the index of
        // the last visible row.
        var visibleCount = 0;
        for (var i = 0; i < gridMatrix.RowCount; i++)
        {
            if (gridMatrix.Rows[i].Visible)
                visibleCount++;
        }

        return visibleCount;
    }

    private int GetVisibleColumns()
    {
        var visibleCount = 0;
        for (var i = 0; i < gridMatrix.ColumnCount; i++)
        {
            if (gridMatrix.Columns[i].Visible)
                visibleCount++;
        }

        return visibleCount;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer-style layout code. Users cannot add or delete grid rows directly, so the up-downs
    /// are the only way to change the size. Their 0 to 1000 range caps each dimension. The title
    /// and up-downs are right-aligned on the tool strip above the docked grid.
    /// </summary>
    private void InitializeComponent()
    {
        var dataGridViewCellStyle1 = new DataGridViewCellStyle();
        var dataGridViewCellStyle2 = new DataGridViewCellStyle();
        gridMatrix = new DataGridView();
        toolStripParameters = new ToolStrip();
        toolStripLabelTitle = new ToolStripLabel();
        toolStripNumColumns = new ToolStripNumericUpDown();
        toolStripLabelColumns = new ToolStripLabel();
        toolStripNumRows = new ToolStripNumericUpDown();
        toolStripLabelRows = new ToolStripLabel();
        ((ISupportInitialize) gridMatrix).BeginInit();
        toolStripParameters.SuspendLayout();
        SuspendLayout();
        gridMatrix.AllowUserToAddRows = false;
        gridMatrix.AllowUserToDeleteRows = false;
        gridMatrix.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
        dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle1.BackColor = SystemColors.Control;
        dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point,
            (byte) 0);
        dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
        dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
        gridMatrix.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        gridMatrix.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        gridMatrix.Dock = DockStyle.Fill;
        gridMatrix.EnableHeadersVisualStyles = false;
        gridMatrix.GridColor = SystemColors.Control;
        gridMatrix.Location = new Point(0, 26);
        gridMatrix.Name = "gridMatrix";
        dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle2.BackColor = SystemColors.Control;
        dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point,
            (byte) 0);
        dataGridViewCellStyle2.ForeColor = SystemColors.WindowText;
        dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
        gridMatrix.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
        gridMatrix.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
        gridMatrix.SelectionMode = DataGridViewSelectionMode.CellSelect;
        gridMatrix.ShowEditingIcon = false;
        gridMatrix.Size = new Size(400, 374);
        gridMatrix.TabIndex = 1;
        gridMatrix.DataError += gridMatrix_DataError;
        //
        // toolStripParameters
        //
        toolStripParameters.GripStyle = ToolStripGripStyle.Hidden;
        toolStripParameters.Items.AddRange(new ToolStripItem[]
        {
            toolStripLabelTitle, toolStripNumColumns, toolStripLabelColumns,
            toolStripNumRows, toolStripLabelRows
        });
        toolStripParameters.Location = new Point(0, 0);
        toolStripParameters.Name = "toolStripParameters";
        toolStripParameters.Size = new Size(400, 26);
        toolStripParameters.TabIndex = 0;
        toolStripParameters.Text = "toolStrip1";
        //
        // toolStripLabelTitle
        //
        toolStripLabelTitle.Name = "toolStripLabelTitle";
        toolStripLabelTitle.Size = new Size(40, 23);
        toolStripLabelTitle.Text = "Matrix";
        //
        // toolStripNumColumns
        //
        toolStripNumColumns.Alignment = ToolStripItemAlignment.Right;
        toolStripNumColumns.AutoSize = false;
        toolStripNumColumns.Increment = 1;
        toolStripNumColumns.Maximum = 1000;
        toolStripNumColumns.Minimum = 0;
        toolStripNumColumns.Name = "toolStripNumColumns";
        toolStripNumColumns.Size = new Size(50, 23);
        toolStripNumColumns.Text = "1";
        toolStripNumColumns.Value = 1;
        //
        // toolStripLabelColumns
        //
        toolStripLabelColumns.Alignment = ToolStripItemAlignment.Right;
        toolStripLabelColumns.Name = "toolStripLabelColumns";
        toolStripLabelColumns.Size = new Size(55, 23);
        toolStripLabelColumns.Text = "Columns";
        //
        // toolStripNumRows
        //
        toolStripNumRows.Alignment = ToolStripItemAlignment.Right;
        toolStripNumRows.AutoSize = false;
        toolStripNumRows.Increment = 1;
        toolStripNumRows.Maximum = 1000;
        toolStripNumRows.Minimum = 0;
        toolStripNumRows.Name = "toolStripNumRows";
        toolStripNumRows.Size = new Size(50, 23);
        toolStripNumRows.Text = "1";
        toolStripNumRows.Value = 1;
        //
        // toolStripLabelRows
        //
        toolStripLabelRows.Alignment = ToolStripItemAlignment.Right;
        toolStripLabelRows.Name = "toolStripLabelRows";
        toolStripLabelRows.Size = new Size(35, 23);
        toolStripLabelRows.Text = "Rows";
        //
        // MatrixView
        //
        AutoScaleMode = AutoScaleMode.Inherit;
        Controls.Add(gridMatrix);
        Controls.Add(toolStripParameters);
        Name = "MatrixView";
        Size = new Size(400, 400);
        ((ISupportInitialize) gridMatrix).EndInit();
        toolStripParameters.ResumeLayout(false);
        toolStripParameters.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
