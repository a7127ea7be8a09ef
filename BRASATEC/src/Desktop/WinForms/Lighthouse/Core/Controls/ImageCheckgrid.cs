/*
 * Shows a grid of image cells that act as checkboxes. Each cell's Tag holds its checked state as a
 * bool, and its Value shows SelectedImage or UnselectedImage to match. InitializeHeader builds the
 * rows and columns from header names. After that, left clicks, the Space key and a two-item
 * context menu flip Tags and swap images. Cells whose Tag is null are skipped by clicks and by
 * Space on the current cell, but CheckSelected writes every selected cell. Both images should be
 * assigned before cells are toggled, or the toggled cells get a null Value.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Core.Extensions;
using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    public class ImageCheckgrid : BRASATEC.Desktop.WinForms.Core.DataGridView
    {
        // PROPERTIES /////////////////////////////////////////////
        public Image SelectedImage { get; set; }
        public Image UnselectedImage { get; set; }

        // PROTECTED FIELDS ///////////////////////////////////////
        protected ContextMenuStrip mnuCheck;

        private System.ComponentModel.IContainer components;

        // CONSTRUCTORS ///////////////////////////////////////////
        public ImageCheckgrid()
        {
            InitializeComponent();
            InitializeGrid();
        }

        /// <summary>
        /// Registers the grid with the given container before setting it up; a null container
        /// throws here.
        /// </summary>
        public ImageCheckgrid(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
            InitializeGrid();
        }

        // PROTECTED METHODS //////////////////////////////////////
        protected void mnuCheckCheck_Click(object sender, System.EventArgs e)
        {
            CheckSelected(true);
        }

        protected void mnuCheckUncheck_Click(object sender, System.EventArgs e)
        {
            CheckSelected(false);
        }

        /// <summary>
        /// A mouse-down on a row header (column -1) or a column header (row -1) switches to the
        /// matching header-select mode, so that click selects a whole row or column. Only a left
        /// click on a body cell with a non-null Tag toggles that cell: for example, Tag true
        /// becomes false and Value becomes UnselectedImage.
        /// </summary>
        protected void dgv_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex == -1)
            {
                SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
            }
            else if (e.RowIndex == -1)
            {
                SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
            }
            if ((e.Button == MouseButtons.Left) && (e.RowIndex >= 0) && (e.ColumnIndex >= 0) && (this[e.ColumnIndex, e.RowIndex].Tag != null))
            {
                this[e.ColumnIndex, e.RowIndex].Tag = !(bool)this[e.ColumnIndex, e.RowIndex].Tag;
                this[e.ColumnIndex, e.RowIndex].Value = (bool)this[e.ColumnIndex, e.RowIndex].Tag ? SelectedImage : UnselectedImage;
                // UpdateCellValue redraws the cell with its new image, and RefreshEdit reloads the
                // current cell's value if it is being edited.
                UpdateCellValue(e.ColumnIndex, e.RowIndex);
                RefreshEdit();
            }
        }

        /// <summary>
        /// Commits a pending edit as soon as the current cell turns dirty, but only when that
        /// cell's type is exactly DataGridViewImageCell; derived cell types fail this equality
        /// test.
        /// </summary>
        private void Checkgrid_CurrentCellDirtyStateChanged(object sender, System.EventArgs e)
        {
            if (CurrentCell.GetType() == typeof(DataGridViewImageCell))
            {
                CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Rebuilds the grid from scratch. Zeroing RowCount and ColumnCount drops everything, then
        /// one T column is added per column name, and rows are added last so each row gets a cell
        /// in every column. With row names {"A","B"} and column names {"X","Y","Z"}, the grid
        /// becomes 2 rows by 3 columns. New cells have a null Tag and ignore clicks until a Tag is
        /// set, for example by CheckSelected.
        /// </summary>
        public void InitializeHeader<T>(string[] RowHeaderNames, string[] ColumnHeaderNames) where T : DataGridViewImageColumn, new()
        {
            DataGridViewCellStyle cstyle = new DataGridViewCellStyle();
            cstyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            RowCount = 0;
            ColumnCount = 0;
            foreach (string s in ColumnHeaderNames)
            {
                T Col = new T();
                int iCol = Columns.Add(Col);
                Columns[iCol].Width = s.GetPreferredWidth();
                Columns[iCol].HeaderCell.Value = s;
                Columns[iCol].ToolTipText = s;
                Columns[iCol].HeaderCell.Style = cstyle;
                Columns[iCol].ValueType = typeof(Image);
            }
            RowCount = RowHeaderNames.Length;
            for (int i = 0; i < RowCount; i++)
            {
                Rows[i].HeaderCell.Value = RowHeaderNames[i];
                Rows[i].HeaderCell.ToolTipText = RowHeaderNames[i];
                Rows[i].HeaderCell.Style = cstyle;
            }
        }

        /// <summary>
        /// Writes the given state and matching image into every selected cell, including cells
        /// whose Tag was null, and redraws each one. RefreshEdit runs once, after the loop.
        /// </summary>
        protected void CheckSelected(bool bCheck)
        {
            foreach (DataGridViewCell cell in this.SelectedCells)
            {
                cell.Tag = bCheck;
                cell.Value = bCheck ? SelectedImage : UnselectedImage;
                UpdateCellValue(cell.ColumnIndex, cell.RowIndex);
            }
            RefreshEdit();
        }

        /// <summary>
        /// Runs in both constructors after InitializeComponent. The context menu opens on
        /// right-click and applies to the current selection through CheckSelected.
        /// </summary>
        protected void InitializeGrid()
        {
            mnuCheck = new ContextMenuStrip();
            ToolStripItem ti = new ToolStripMenuItem("Check Selected Cells");
            ti.Click += mnuCheckCheck_Click;
            mnuCheck.Items.Add(ti);
            ti = new ToolStripMenuItem("Uncheck Selected Cells");
            ti.Click += mnuCheckUncheck_Click;
            mnuCheck.Items.Add(ti);
            this.ContextMenuStrip = mnuCheck;
            this.CellMouseDown += dgv_CellMouseDown;
            this.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
            this.AllowUserToAddRows = false;
            this.AllowUserToDeleteRows = false;
            this.ShowEditingIcon = false;
            this.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
            this.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.EnableResizing;
        }

        /// <summary>
        /// If nothing is selected, the key press only selects cell [0,0]. Arrow keys move
        /// CurrentCell one step from the first entry of SelectedCells and stop at the grid edges.
        /// </summary>
        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            if (SelectedCells.Count == 0)
            {
                this[0, 0].Selected = true;
                return;
            }
            switch (e.KeyCode)
            {
                case Keys.Down:
                    if (SelectedCells[0].RowIndex < RowCount - 1)
                    {
                        CurrentCell = this[SelectedCells[0].ColumnIndex, SelectedCells[0].RowIndex + 1];
                    }
                    break;
                case Keys.Up:
                    if (SelectedCells[0].RowIndex > 0)
                    {
                        CurrentCell = this[SelectedCells[0].ColumnIndex, SelectedCells[0].RowIndex - 1];
                    }
                    break;
                case Keys.Right:
                    if (SelectedCells[0].ColumnIndex < ColumnCount - 1)
                    {
                        CurrentCell = this[SelectedCells[0].ColumnIndex + 1, SelectedCells[0].RowIndex];
                    }
                    break;
                case Keys.Left:
                    if (SelectedCells[0].ColumnIndex > 0)
                    {
                        CurrentCell = this[SelectedCells[0].ColumnIndex - 1, SelectedCells[0].RowIndex];
                    }
                    break;
                // Selects the current cell, flips its Tag and applies the new state to the whole
                // selection. For example, if the current cell is checked and two others are
                // selected, all three become unchecked.
                case Keys.Space:
                    CurrentCell.Selected = true;
                    if (CurrentCell.Tag != null)
                    {
                        CurrentCell.Tag = !(bool)CurrentCell.Tag;
                        CheckSelected((bool)CurrentCell.Tag);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Empty override that does not call the base method, so RowPostPaint handlers are not
        /// raised from here.
        /// </summary>
        protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
        {
        }

        // COMPONENTS ////////////////////////////////////////////////////////
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Hooks the dirty-state handler between BeginInit and EndInit; both constructors run this
        /// before InitializeGrid.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            //
            // Checkgrid_CurrentCellDirtyStateChanged (hook up the event handler)
            //
            this.CurrentCellDirtyStateChanged += new System.EventHandler(this.Checkgrid_CurrentCellDirtyStateChanged);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
