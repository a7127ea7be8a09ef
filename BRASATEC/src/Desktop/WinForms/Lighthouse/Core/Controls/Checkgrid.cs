/*
 * Turns a DataGridView into a grid of boolean check cells labelled by row and column headers.
 * InitializeHeader builds any rows-by-columns layout from two name lists, and
 * InitializeHeaderSquare builds a square layout whose rows repeat the column names; the type
 * parameter selects the checkbox column class. A cell changes when the user left-clicks anywhere
 * in it, clicks its checkbox, or uses the context menu, which acts on all selected cells. Checkbox
 * edits are committed as soon as the cell turns dirty. Both constructors run InitializeComponent
 * and then InitializeGrid, which together attach the event handlers and the menu.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    public class Checkgrid : DataGridView
    {
        protected ContextMenuStrip mnuCheck;
        /// <summary>
        /// Set after a click outside the checkbox has toggled a cell. While it is set, the next
        /// CellMouseDown skips toggling and only clears the flag again.
        /// </summary>
        bool bHack = false;

        public Checkgrid()
        {
            InitializeComponent();
            InitializeGrid();

        }

        public Checkgrid(IContainer container)
        {
            // Registers the grid with the container, so disposing the container also disposes the
            // grid.
            container.Add(this);
            InitializeComponent();
            InitializeGrid();
        }

        protected void mnuCheckCheck_Click(object sender, EventArgs e)
        {
            CheckSelected(true);
        }

        protected void mnuCheckUncheck_Click(object sender, EventArgs e)
        {
            CheckSelected(false);
        }


        protected void dgv_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Column -1 is the row header and row -1 is the column header, so a header click
            // switches to selecting whole rows or whole columns.
            if (e.ColumnIndex == -1)
                SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
            else if (e.RowIndex == -1)
                SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;

            if (!bHack)
            {
                if (e.Button == MouseButtons.Left && e.ColumnIndex >= 0 && e.RowIndex >= 0)
                {
                    // if click is somewhere else than on the checkbox, check the cell

                    if (!this[e.ColumnIndex, e.RowIndex].GetContentBounds(e.RowIndex).Contains(e.Location))
                    {
                        // The click missed the checkbox's content bounds, so the value is flipped
                        // here. A null value counts as false, so an unset cell becomes true.
                        this[e.ColumnIndex, e.RowIndex].Value = !(bool)(this[e.ColumnIndex, e.RowIndex].Value ?? false);
                        UpdateCellValue(e.ColumnIndex, e.RowIndex);
                        bHack = true; return;

                    }
                }
            }
            else
                bHack = false;
        }

        // To immediately respond to checkbox change and commit to dataset

        private void Checkgrid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Commits as soon as a checkbox cell turns dirty, so the value is stored without the
            // user leaving the cell. The type test is exact, so cells of derived types are not
            // matched.
            if (CurrentCell.GetType() == typeof(DataGridViewCheckBoxCell))
                CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        public void InitializeHeader<T>(string[] RowHeaderNames, string[] ColumnHeaderNames)
            where T : DataGridViewCheckBoxColumn, new()
        {
            DataGridViewCellStyle style_center = new DataGridViewCellStyle();
            style_center.Alignment = DataGridViewContentAlignment.MiddleCenter;

            // Clears any earlier layout before the new columns and rows are added.
            RowCount = 0;
            ColumnCount = 0;

            // Add columns
            foreach (string columnName in ColumnHeaderNames)
            {
                T oColumn = new T();
                int i = Columns.Add(oColumn);

                // Width is six pixels per header character, for example 42 pixels for "Enabled".
                Columns[i].Width = 6 * columnName.Length; // Not using AutoSizeColumnsMode.AllCells because we're dynamically adding stuff.
                Columns[i].HeaderCell.Value = columnName;
                Columns[i].ToolTipText = columnName;
                Columns[i].HeaderCell.Style = style_center;
                Columns[i].ValueType = typeof(bool);
            }
            RowCount = RowHeaderNames.Length;

            for (int i = 0; i < RowCount; i++)
            {
                Rows[i].HeaderCell.Value = RowHeaderNames[i];
                Rows[i].HeaderCell.ToolTipText = RowHeaderNames[i];
                Rows[i].HeaderCell.Style = style_center;
            }
        }

        public void InitializeHeaderSquare<T>(string[] oAttNames)
            where T : DataGridViewCheckBoxColumn, new()
        {
            int iNumAtts = oAttNames.Length;
            // Cells are squares of side l: the height divided by the number of names plus one,
            // minus one, but at least 50. For example, height 400 with 3 names gives 400/4-1 = 99,
            // while 10 names give 35, which is raised to 50.
            int l = Math.Max(50, (this.Height / (iNumAtts + 1)) - 1);

            RowHeadersWidth = l;
            ColumnHeadersHeight = l;
            RowTemplate.Height = l;

            DataGridViewCellStyle style_center = new DataGridViewCellStyle();
            style_center.Alignment = DataGridViewContentAlignment.MiddleCenter;

            // With no names the column count is set to zero. Either way RowCount then equals the
            // number of names, so an empty list leaves an empty grid.
            if (iNumAtts > 0)
            {
                for (int i = 0; i < iNumAtts; i++)
                {
                    T oColumn = new T();
                    Columns.Add(oColumn);
                    Columns[i].Width = l;
                    string attName = oAttNames[i];
                    Columns[i].HeaderCell.Value = attName;
                    Columns[i].HeaderCell.ToolTipText = attName;
                    Columns[i].HeaderCell.Style = style_center;
                    Columns[i].ValueType = typeof(bool);
                }
            }
            else
            {
                ColumnCount = 0;
            }
            RowCount = iNumAtts;

            for (int i = 0; i < RowCount; i++)
            {
                // Row headers reuse the column header text, so row i and column i carry the same
                // name.
                Rows[i].HeaderCell.Value = Columns[i].HeaderText;
                Rows[i].HeaderCell.ToolTipText = Columns[i].HeaderText;
                Rows[i].HeaderCell.Style = style_center;
            }
        }

        protected void CheckSelected(bool bCheck)
        {
            foreach (DataGridViewCell oCell in SelectedCells)
            {
                oCell.Value = bCheck;
                UpdateCellValue(oCell.ColumnIndex, oCell.RowIndex);
            }
            // Updates the editing display of the current cell, which could otherwise still show
            // its old value.
            RefreshEdit();
        }

        protected void InitializeGrid()
        {
            mnuCheck = new ContextMenuStrip();
            ToolStripItem mnuCheckOption;

            mnuCheckOption = new ToolStripMenuItem("Check Selected Cells");
            mnuCheckOption.Click += mnuCheckCheck_Click;
            mnuCheck.Items.Add(mnuCheckOption);

            mnuCheckOption = new ToolStripMenuItem("Uncheck Selected Cells");
            mnuCheckOption.Click += mnuCheckUncheck_Click;
            mnuCheck.Items.Add(mnuCheckOption);

            ContextMenuStrip = mnuCheck;

            CellMouseDown += dgv_CellMouseDown;
            ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;

            // Rows come only from the initializers, never from the user.
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            ShowEditingIcon = false;
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
            RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.EnableResizing;
        }

        /// <summary>
        /// Does nothing and skips the base call, so RowPostPaint subscribers are not raised.
        /// </summary>
        protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
        {
        }

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            this.CurrentCellDirtyStateChanged += new System.EventHandler(this.Checkgrid_CurrentCellDirtyStateChanged);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
