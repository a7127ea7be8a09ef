/*
 * Edits a matrix of doubles in a grid whose size follows two count boxes on a toolbar. The Matrix
 * setter rebuilds every row and column from an array. The Matrix getter reads values back, taking
 * its size from the count boxes. The count boxes feed NumericUpDown_ValueChanged, which hides,
 * shows or adds grid rows and columns and then raises MatrixDimensionsChanged. User edits to cells
 * raise MatrixValueChanged. The _settingMatrix flag keeps the control's own grid and count writes
 * from re-entering the resize handler or raising either event.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.WinForms.Data.Core
{
    /// <summary>
    /// Grid editor for a matrix of doubles sized by the row and column boxes. Lowering a count
    /// hides the trailing rows or columns instead of deleting them, so their values come back when
    /// the count grows again.
    /// </summary>
    [ExcludeFromCodeCoverage]
	public class MatrixView : UserControl
	{
		/// <summary>
		/// Set while the control rewrites the grid or the count boxes itself, so those changes
		/// raise neither MatrixValueChanged nor MatrixDimensionsChanged.
		/// </summary>
		bool _settingMatrix;

		IContainer components;
		protected BRASATEC.Desktop.WinForms.Core.DataGridView gridMatrix;
		protected ToolStrip toolStripParameters;
		protected ToolStripNumericUpDown toolStripNumRows;
		protected ToolStripLabel toolStripLabelRows;
		protected ToolStripLabel toolStripLabelTitle;
		protected ToolStripLabel toolStripLabelColumns;
		protected ToolStripNumericUpDown toolStripNumColumns;

		/// <summary>
		/// Raised by gridMatrix_CellValueChanged for each cell change made outside the
		/// _settingMatrix guard.
		/// </summary>
		public event EventHandler MatrixValueChanged;
		/// <summary>
		/// Raised only by NumericUpDown_ValueChanged, and only when a row or column count differs
		/// from what the grid shows.
		/// </summary>
		public event EventHandler MatrixDimensionsChanged;

		/// <summary>
		/// Hidden from the designer, so no array value is written into designer code.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public double[,] Matrix
		{
			get
			{
				// The size comes from the count boxes (0 to 1000), not from the grid, so hidden
				// trailing rows and columns are left out. A count of 0 gives an empty array.
				int rows = toolStripNumRows.Value;
				int columns = toolStripNumColumns.Value;

				double[,] matrix = new double[rows, columns];
				matrix.Initialize();

				for ( int row = 0; row < rows; row++ )
				{
					for ( int column = 0; column < columns; column++ )
					{
						if ( row < gridMatrix.RowCount && column < gridMatrix.ColumnCount && gridMatrix[column, row].Value != null )
						{
							// The grid indexer takes the column first, while the array takes the
							// row first. Empty cells stay 0.
							matrix[row, column] = gridMatrix[column, row].Value.ToDoubleOrDefault( 0 );
						}
					}
				}

				return matrix;
			}

			set
			{
                // A null matrix is ignored and the grid is left as it was.
                if (value == null) return;

				_settingMatrix = true;
				int rows = value.RowCount();
				int columns = value.ColumnCount();

				// Rebuilding from scratch also drops any hidden rows and columns left over from
				// earlier shrinking.
				gridMatrix.Rows.Clear();
				gridMatrix.Columns.Clear();

				for ( int i = 1; i <= columns; i++ )
				{
					// Built with the same settings as the columns added in
					// NumericUpDown_ValueChanged, so any change here should be made there too, or
					// columns would differ by how they were created.
					DataGridViewNumericTextBoxColumn column = new DataGridViewNumericTextBoxColumn
					{
						AllowDecimal = AllowDecimal,
						AllowNegative = AllowNegative,
						HeaderText = i.ToString()
					};
					column.HeaderCell.Style.Alignment =
						DataGridViewContentAlignment.MiddleRight;
					// Sorting would reorder rows and break the rule that grid row index equals
					// matrix row index.
					column.SortMode = DataGridViewColumnSortMode.NotSortable;
					column.Width = 50;
					gridMatrix.Columns.Add( column );
				}

				// Columns are added first because DataGridView will not add rows while it has no
				// columns.
				gridMatrix.RowCount = rows;

				for ( int row = 0; row < rows; row++ )
				{
					for ( int column = 0; column < columns; column++ )
					{
						// The cell keeps the double itself, so the getter reads it back without
						// parsing text.
						gridMatrix[column, row].Value = value[row, column];
					}
				}

				// These updates happen inside the guard, so they skip the resize handler and no
				// MatrixDimensionsChanged is raised.
				toolStripNumRows.Value = rows;
				toolStripNumColumns.Value = columns;

				_settingMatrix = false;
			}
		}

		/// <summary>
		/// UserControl hides Text from the designer by default, so these attributes bring it back,
		/// and it is routed to the toolbar title label.
		/// </summary>
		[Browsable( true )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[Bindable( true )]
		public override string Text
		{
			get => toolStripLabelTitle.Text;
            set => toolStripLabelTitle.Text = value;
        }

		/// <summary>
		/// Unlike the Matrix setter, this writes the count box without the _settingMatrix guard.
		/// </summary>
		[DefaultValue( 1 )]
		public int NumRows
		{
			get => toolStripNumRows.Value;
            set => toolStripNumRows.Value = value;
        }

		/// <summary>
		/// Hides or shows the row label and count box together, but the getter reads only the
		/// label.
		/// </summary>
		[DefaultValue( true )]
		public bool ShowRows
		{
			get => toolStripLabelRows.Visible;
            set
            {
                toolStripLabelRows.Visible = value;
                toolStripNumRows.Visible = value;
            }
        }

		[DefaultValue( "Rows" )]
		public string RowText
		{
			get => toolStripLabelRows.Text;
            set => toolStripLabelRows.Text = value;
        }

		[DefaultValue( 1 )]
		public int NumColumns
		{
			get => toolStripNumColumns.Value;
            set => toolStripNumColumns.Value = value;
        }

		[DefaultValue( true )]
		public bool ShowColumns
		{
			get => toolStripLabelColumns.Visible;
            set
            {
                toolStripLabelColumns.Visible = value;
                toolStripNumColumns.Visible = value;
            }
        }

		[DefaultValue( "Columns" )]
		public string ColumnText
		{
			get => toolStripLabelColumns.Text;
            set => toolStripLabelColumns.Text = value;
        }

		/// <summary>
		/// Each column copies this value when it is created, so changing it later does not affect
		/// existing columns.
		/// </summary>
		[DefaultValue( true )]
		public bool AllowDecimal { get; set; }

		[DefaultValue( true )]
		public bool AllowNegative { get; set; }

		/// <summary>
		/// The grid starts with no rows or columns while both count boxes show 1. Until Matrix is
		/// set or a count changes, the getter therefore returns a 1x1 array holding 0.
		/// </summary>
		public MatrixView()
		{
			InitializeComponent();

			gridMatrix.AutoGenerateColumns = false;
			gridMatrix.CellValueChanged += gridMatrix_CellValueChanged;

			// Both boxes share this handler, which rechecks both dimensions whenever either box
			// changes.
			toolStripNumRows.NumericUpDown.ValueChanged += NumericUpDown_ValueChanged;
			toolStripNumColumns.NumericUpDown.ValueChanged += NumericUpDown_ValueChanged;

			AllowDecimal = true;
			AllowNegative = true;
		}

		/// <summary>
		/// Relies on the visible rows and columns always forming a leading block, so the first
		/// hidden index equals the visible count. For example, with 3 visible rows, setting rows to
		/// 1 hides rows 1 and 2. Setting rows to 4 afterwards shows them again and sets RowCount to
		/// 4.
		/// </summary>
		void NumericUpDown_ValueChanged( object sender, EventArgs e )
		{
			if ( _settingMatrix )
			{
                return;
            }

            _settingMatrix = true;
            // Set by any branch that hid, showed or added rows or columns, so that
            // MatrixDimensionsChanged fires once per call.
            bool isDimensionsChanged = false;

			int visibleRows = GetVisibleRows();
			int numRows = toolStripNumRows.Value;
			if ( numRows < visibleRows )
			{
				for ( int row = numRows; row < visibleRows; row++ )
				{
					gridMatrix.Rows[row].Visible = false;
				}
				isDimensionsChanged = true;
			}
			else if ( numRows > visibleRows )
			{
				// Hidden rows are shown again before new ones are made. With RowCount 5, 2 rows
				// visible and a count of 4, rows 2 and 3 are shown and RowCount stays 5, with row
				// 4 still hidden. With a count of 7, rows 2 to 4 are shown and RowCount becomes 7.
				for ( int row = visibleRows; row < Math.Min( gridMatrix.RowCount, numRows ); row++ )
				{
					gridMatrix.Rows[row].Visible = true;
				}
				gridMatrix.RowCount = Math.Max( gridMatrix.RowCount, numRows );
				isDimensionsChanged = true;
			}

			int visibleColumns = GetVisibleColumns();
			int numColumns = toolStripNumColumns.Value;
			if ( numColumns < visibleColumns )
			{
				for ( int column = numColumns; column < visibleColumns; column++ )
				{
					gridMatrix.Columns[column].Visible = false;
				}
				isDimensionsChanged = true;
			}
			else if ( numColumns > visibleColumns )
			{
				for ( int column = visibleColumns; column < Math.Min( gridMatrix.ColumnCount, numColumns ); column++ )
				{
					gridMatrix.Columns[column].Visible = true;
				}

				// Adds only the columns that never existed, starting at the current ColumnCount,
				// with 1-based header numbers.
				for ( int column = gridMatrix.ColumnCount; column < numColumns; column++ )
				{
					DataGridViewNumericTextBoxColumn gridColumn = new DataGridViewNumericTextBoxColumn
					{
						AllowDecimal = AllowDecimal,
						AllowNegative = AllowNegative,
						HeaderText = $"{column + 1}"
					};
					gridColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
					gridColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
					gridColumn.Width = 50;
					gridMatrix.Columns.Add( gridColumn );
				}
				isDimensionsChanged = true;
			}

			// The guard is cleared before the event is raised, so a handler that changes the
			// counts is processed normally.
			_settingMatrix = false;

			if ( isDimensionsChanged )
			{
				MatrixDimensionsChanged?.Invoke( this, EventArgs.Empty );
			}
		}

		/// <summary>
		/// Gives outside code a single signal for any user change to a cell value.
		/// </summary>
		void gridMatrix_CellValueChanged( object sender, DataGridViewCellEventArgs e )
		{
			// Only cell writes made outside the guard raise MatrixValueChanged.
			if ( _settingMatrix ) return;

            MatrixValueChanged?.Invoke(this, EventArgs.Empty);
        }

		/// <summary>
		/// Invalid cell input cancels the failing operation without throwing.
		/// </summary>
		void gridMatrix_DataError( object sender, DataGridViewDataErrorEventArgs e )
		{
			// Cancel keeps the cell in its failing state, and ThrowException false stops the grid
			// from raising its default error.
			e.Cancel = true;
			e.ThrowException = false;
		}

		/// <summary>
		/// Counts visible rows only, because hidden rows stay in the grid.
		/// </summary>
		int GetVisibleRows()
		{
			int visibleRows = 0;
			for ( int i = 0; i < gridMatrix.RowCount; i++ )
			{
				if ( gridMatrix.Rows[i].Visible ) ++visibleRows;
            }
			return visibleRows;
		}

		/// <summary>
		/// Mirrors GetVisibleRows, because hidden trailing columns also stay in the grid.
		/// </summary>
		int GetVisibleColumns()
		{
			int visibleColumns = 0;
			for ( int i = 0; i < gridMatrix.ColumnCount; i++ )
			{
				if ( gridMatrix.Columns[i].Visible ) ++visibleColumns;
            }
            return visibleColumns;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The count boxes and their labels are right-aligned, so they are placed from the right
		/// edge in the order added. The columns box ends up rightmost, and the toolbar reads as
		/// title, then Rows and its box, then Columns and its box.
		/// </summary>
		void InitializeComponent()
		{
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.gridMatrix = new BRASATEC.Desktop.WinForms.Core.DataGridView();
            this.toolStripParameters = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelTitle = new System.Windows.Forms.ToolStripLabel();
            this.toolStripNumColumns = new BRASATEC.Desktop.WinForms.Core.ToolStripNumericUpDown();
            this.toolStripLabelColumns = new System.Windows.Forms.ToolStripLabel();
            this.toolStripNumRows = new BRASATEC.Desktop.WinForms.Core.ToolStripNumericUpDown();
            this.toolStripLabelRows = new System.Windows.Forms.ToolStripLabel();
            ((System.ComponentModel.ISupportInitialize)(this.gridMatrix)).BeginInit();
            this.toolStripParameters.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridMatrix
            // 
            this.gridMatrix.AllowUserToAddRows = false;
            this.gridMatrix.AllowUserToDeleteRows = false;
            this.gridMatrix.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridMatrix.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.gridMatrix.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.gridMatrix.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridMatrix.EnableHeadersVisualStyles = false;
            this.gridMatrix.GridColor = System.Drawing.SystemColors.Control;
            this.gridMatrix.Location = new System.Drawing.Point(0, 26);
            this.gridMatrix.Name = "gridMatrix";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridMatrix.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.gridMatrix.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.gridMatrix.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.gridMatrix.ShowEditingIcon = false;
            this.gridMatrix.Size = new System.Drawing.Size(400, 374);
            this.gridMatrix.TabIndex = 1;
            this.gridMatrix.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.gridMatrix_DataError);
            // 
            // toolStripParameters
            // 
            this.toolStripParameters.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripParameters.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelTitle,
            this.toolStripNumColumns,
            this.toolStripLabelColumns,
            this.toolStripNumRows,
            this.toolStripLabelRows});
            this.toolStripParameters.Location = new System.Drawing.Point(0, 0);
            this.toolStripParameters.Name = "toolStripParameters";
            this.toolStripParameters.Size = new System.Drawing.Size(400, 26);
            this.toolStripParameters.TabIndex = 0;
            this.toolStripParameters.Text = "toolStrip1";
            // 
            // toolStripLabelTitle
            // 
            this.toolStripLabelTitle.Name = "toolStripLabelTitle";
            this.toolStripLabelTitle.Size = new System.Drawing.Size(40, 23);
            this.toolStripLabelTitle.Text = "Matrix";
            // 
            // toolStripNumColumns
            // 
            this.toolStripNumColumns.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripNumColumns.AutoSize = false;
            this.toolStripNumColumns.Increment = 1;
            this.toolStripNumColumns.Maximum = 1000;
            this.toolStripNumColumns.Minimum = 0;
            this.toolStripNumColumns.Name = "toolStripNumColumns";
            this.toolStripNumColumns.Size = new System.Drawing.Size(50, 23);
            this.toolStripNumColumns.Text = "1";
            this.toolStripNumColumns.Value = 1;
            // 
            // toolStripLabelColumns
            // 
            this.toolStripLabelColumns.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabelColumns.Name = "toolStripLabelColumns";
            this.toolStripLabelColumns.Size = new System.Drawing.Size(55, 23);
            this.toolStripLabelColumns.Text = "Columns";
            // 
            // toolStripNumRows
            // 
            this.toolStripNumRows.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripNumRows.AutoSize = false;
            this.toolStripNumRows.Increment = 1;
            this.toolStripNumRows.Maximum = 1000;
            this.toolStripNumRows.Minimum = 0;
            this.toolStripNumRows.Name = "toolStripNumRows";
            this.toolStripNumRows.Size = new System.Drawing.Size(50, 23);
            this.toolStripNumRows.Text = "1";
            this.toolStripNumRows.Value = 1;
            // 
            // toolStripLabelRows
            // 
            this.toolStripLabelRows.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabelRows.Name = "toolStripLabelRows";
            this.toolStripLabelRows.Size = new System.Drawing.Size(35, 23);
            this.toolStripLabelRows.Text = "Rows";
            // 
            // MatrixView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.gridMatrix);
            this.Controls.Add(this.toolStripParameters);
            this.Name = "MatrixView";
            this.Size = new System.Drawing.Size(400, 400);
            ((System.ComponentModel.ISupportInitialize)(this.gridMatrix)).EndInit();
            this.toolStripParameters.ResumeLayout(false);
            this.toolStripParameters.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
	}
}
