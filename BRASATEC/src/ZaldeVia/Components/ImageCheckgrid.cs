/*
 * Shows a grid of image cells used as check boxes. Each cell's Tag holds a Boolean state, and its
 * Value shows SelectedImage or UnselectedImage to match. A caller builds rows and columns with
 * InitializeHeader and must give each cell a Boolean Tag, because cells with a null Tag are not
 * toggled by a click or by Space. A left click flips one cell. The context menu checks or unchecks
 * every selected cell through CheckSelected. Arrow keys move the current cell, and Space flips the
 * current cell and applies the new state to the whole selection.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.ZaldeVia.Components
{
	public class ImageCheckgrid : BRASATEC.Forms.Controls.DataGridView
	{
		//----------------------// 
		// Public Variables
		//----------------------// 

		public Image SelectedImage
		{
			set; get; 
		}

		public Image UnselectedImage
		{
			set; get;
		}

		protected ContextMenuStrip mnuCheck;

		private System.ComponentModel.IContainer components;

		//----------------------// 
		// Constructor
		//----------------------// 

		public ImageCheckgrid() 
		{
			// InitializeComponent hooks the dirty-state commit, and InitializeGrid builds the
			// context menu, click handler and grid options.
			InitializeComponent();
			InitializeGrid();
		}

		public ImageCheckgrid(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
			InitializeGrid();
		}


		#region Right mouse button events
		//----------------------// 
		// Right Mouse Click Events
		//----------------------// 
		
		protected void mnuCheckCheck_Click(Object sender, EventArgs e)
		{
			CheckSelected(true);
		}

		protected void mnuCheckUncheck_Click(Object sender, EventArgs e)

		{
			CheckSelected(false);
		}
		
		protected void dgv_CellMouseDown(Object sender, DataGridViewCellMouseEventArgs e)
		{
			// A click on a row header (column -1) or a column header (row -1) switches the
			// selection mode so that the whole row or column can be selected.
			if(e.ColumnIndex == -1)
				SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
			else if(e.RowIndex == -1)
				SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;

			if(e.Button == MouseButtons.Left && e.RowIndex >= 0 && e.ColumnIndex >= 0 && this[e.ColumnIndex,e.RowIndex].Tag != null)
			{
				// Tag must hold a Boolean here, since it is cast directly. The image is swapped to
				// match the new state and the cell is redrawn.
				this[e.ColumnIndex,e.RowIndex].Tag = !(Boolean)this[e.ColumnIndex,e.RowIndex].Tag;
				this[e.ColumnIndex,e.RowIndex].Value =((Boolean)this[e.ColumnIndex,e.RowIndex].Tag ? SelectedImage : UnselectedImage);
			    UpdateCellValue(e.ColumnIndex,e.RowIndex);
				RefreshEdit();
			}
		}
		#endregion

		private void Checkgrid_CurrentCellDirtyStateChanged(Object sender, EventArgs e)
		{
			// Commits an image cell edit at once so the changed value is not left pending in edit
			// mode.
			if (CurrentCell.GetType() == typeof(DataGridViewImageCell))
				CommitEdit(DataGridViewDataErrorContexts.Commit);
		}

		//----------------------// 
		// Initialization
		//----------------------// 

		public void InitializeHeader<T>(string[] RowHeaderNames, string[] ColumnHeaderNames) where T : DataGridViewImageColumn, new()
		{
			DataGridViewCellStyle t_align = new DataGridViewCellStyle();
			t_align.Alignment = DataGridViewContentAlignment.MiddleCenter;
			
			// Clears existing rows and columns before the header arrays are applied. Columns are
			// added first, so the rows created by RowCount get one cell per column.
			RowCount = 0;
			ColumnCount = 0;

			foreach(String t_cname in ColumnHeaderNames)
			{
				T t_col = new T();
				Int32 t_index = Columns.Add(t_col);
				
				// The width comes from the GetPreferredWidth extension applied to the header name.
				// All headers share the single centered style object.
				Columns[t_index].Width = t_cname.GetPreferredWidth(null);
				Columns[t_index].HeaderCell.Value = t_cname;
				Columns[t_index].ToolTipText = t_cname;
				Columns[t_index].HeaderCell.Style = t_align;
				Columns[t_index].ValueType = typeof(Image);							
			}//foreach(String t_cname in ColumnHeaderNames)

			RowCount = RowHeaderNames.Length;

			for (Int32 t_row = 0; t_row < RowCount; t_row++)
			{
				Rows[t_row].HeaderCell.Value = RowHeaderNames[t_row];
				Rows[t_row].HeaderCell.ToolTipText = RowHeaderNames[t_row];
				Rows[t_row].HeaderCell.Style = t_align;
			}
		}//initialize


		/// <summary>
		/// Sets every selected cell to the given state, including cells whose Tag was null, then
		/// redraws each cell and refreshes the edit.
		/// </summary>
		protected void CheckSelected(Boolean bCheck)
		{
			foreach (DataGridViewCell t_cell in SelectedCells)
			{
				t_cell.Tag = bCheck;
				t_cell.Value = (bCheck ? SelectedImage : UnselectedImage);
                UpdateCellValue(t_cell.ColumnIndex,t_cell.RowIndex);
			}

			RefreshEdit();
		}

		protected void InitializeGrid()
		{
			mnuCheck = new ContextMenuStrip();
			ToolStripItem mnuCheck_Check = new ToolStripMenuItem("Check Selected Cells");
			mnuCheck_Check.Click += new EventHandler(mnuCheckCheck_Click);
			mnuCheck.Items.Add(mnuCheck_Check);
			ToolStripItem mnuCheck_Uncheck = new ToolStripMenuItem("Uncheck Selected Cells");
			mnuCheck_Uncheck.Click += new EventHandler(mnuCheckUncheck_Click);
			mnuCheck.Items.Add(mnuCheck_Uncheck);
			// The menu's two items route to CheckSelected(true) and CheckSelected(false).
			ContextMenuStrip = mnuCheck;

			this.CellMouseDown += new DataGridViewCellMouseEventHandler(dgv_CellMouseDown);

			// Copy to the clipboard, adding or deleting rows, and the editing icon are turned off,
			// so the grid only holds the cells InitializeHeader created.
			ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
			AllowUserToAddRows = false;
			AllowUserToDeleteRows = false;
			ShowEditingIcon = false;

			ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
			RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.EnableResizing;
	
		}

		#region Keyboard Events

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// With nothing selected, the first key press only selects cell [0,0].
			if (SelectedCells.Count == 0)
			{
				this[0,0].Selected = true;
				return;
			}

			// Movement starts from the first selected cell, not from CurrentCell. Each arrow moves
			// one cell and stops at the grid edges.
			Int32 nRow = SelectedCells[0].RowIndex; 
			Int32 nCol = SelectedCells[0].ColumnIndex; 

			switch (e.KeyCode)
			{
				case Keys.Down:

					if (nRow < RowCount - 1)
					{
						CurrentCell = this[nCol, nRow + 1];
					}
					break;

				case Keys.Up:

					if (nRow > 0)
					{
						CurrentCell = this[nCol, nRow -1];
					}
					break;

				case Keys.Right:

					if (nCol < ColumnCount -1)
					{
						CurrentCell = this[nCol + 1, nRow];
					}

					break;

				case Keys.Left:

					if (nCol > 0)
					{
						CurrentCell = this[nCol - 1, nRow];
					}
					break;

				// Space flips the current cell and pushes the new value to the whole selection.
				// For example, an unchecked current cell with two other selected cells makes all
				// three checked. Base.OnKeyDown is never called, so the grid's default key
				// handling does not run.
				case Keys.Space:
					
					CurrentCell.Selected = true;
					if(CurrentCell.Tag != null)
					{
						CurrentCell.Tag = !(Boolean)CurrentCell.Tag;
						CheckSelected((Boolean)CurrentCell.Tag);
					}
					break;

				case Keys.PageUp: break;
				case Keys.PageDown: break;
				case Keys.End: break;
				case Keys.Home: break;
			}
		}



		#endregion //Keyboard Events
		#region Formatting


		/// <summary>
		/// Left empty without calling the base method, so nothing runs after each row is painted.
		/// </summary>
		protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
		{
		}

		#endregion //Formatting

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			this.CurrentCellDirtyStateChanged += new EventHandler(Checkgrid_CurrentCellDirtyStateChanged);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
		}

	}
}
