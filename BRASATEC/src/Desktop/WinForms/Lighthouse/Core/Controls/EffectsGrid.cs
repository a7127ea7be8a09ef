/*
 * Provides a square checkbox grid with one row and one column per attribute. Cells above the
 * diagonal are painted as blank filler, and a cell on or below the diagonal stands for its row's
 * attribute, or for the row and column pair off the diagonal, as its tooltip shows. The hideable
 * cell and column types carry a Hide flag that EffectsGrid sets after Checkgrid builds the square
 * headers; the grid's cell accessors then read and write booleans by row and column.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    /// <summary>
    /// A checkbox cell that can be drawn as an empty gray block instead of a checkbox.
    /// </summary>
    public class DataGridViewHideableCheckBoxCell : DataGridViewCheckBoxCell
    {
        //we need a way to specify whether or not this cell is hideable or not
        public bool Hide { get; set; }

        public DataGridViewHideableCheckBoxCell()
            : base()
        {
            Hide = false;
        }

        //clone the value of hide into the new cell.
        public override object Clone()
        {
            // The grid creates cells by cloning the column's CellTemplate, so Hide must be copied
            // here or cloned cells would lose it.
            DataGridViewHideableCheckBoxCell oCell = (DataGridViewHideableCheckBoxCell)base.Clone();
            oCell.Hide = Hide;
            return oCell;
        }

        protected override void Paint(System.Drawing.Graphics graphics,
            System.Drawing.Rectangle clipBounds,
            System.Drawing.Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState,
            object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            // A hidden cell skips base painting entirely, so no checkbox, value, selection or base
            // border is drawn. It gets a ButtonFace fill plus ButtonShadow lines on its bottom and
            // right edges to mimic grid lines.
            if (Hide)
            {
                System.Drawing.SolidBrush bkg = new System.Drawing.SolidBrush(System.Drawing.SystemColors.ButtonFace);
                System.Drawing.Rectangle rcbkg = new System.Drawing.Rectangle(cellBounds.Left, cellBounds.Top, cellBounds.Width - 1, cellBounds.Height - 1);
                graphics.FillRectangle(bkg, rcbkg);
                bkg.Color = System.Drawing.SystemColors.ButtonShadow;
                bkg.Dispose();

                System.Drawing.Pen linePen = new System.Drawing.Pen(System.Drawing.SystemColors.ButtonShadow);
                System.Drawing.Point Pt1 = new System.Drawing.Point(cellBounds.Left, cellBounds.Bottom - 1);
                System.Drawing.Point Pt2 = new System.Drawing.Point(cellBounds.Right - 1, cellBounds.Bottom - 1);
                graphics.DrawLine(linePen, Pt1, Pt2);

                Pt1.X = cellBounds.Right - 1;
                Pt1.Y = cellBounds.Top - 1;
                Pt2.X = cellBounds.Right - 1;
                Pt2.Y = cellBounds.Bottom - 1;
                graphics.DrawLine(linePen, Pt1, Pt2);

                linePen.Dispose();
            }
            else
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value,
                    formattedValue, errorText, cellStyle,
                    advancedBorderStyle, paintParts);
            }
        }
    }

    public class DataGridViewHideableCheckBoxColumn : DataGridViewCheckBoxColumn
    {
        public DataGridViewHideableCheckBoxColumn()
        {
            // Every cell this column creates is cloned from this template, which is what makes the
            // cast to DataGridViewHideableCheckBoxCell in InitializeAttributes valid.
            this.CellTemplate = new DataGridViewHideableCheckBoxCell();
        }
    }

    public partial class EffectsGrid : Checkgrid
    {
        public EffectsGrid()
        {
            InitializeComponent();
            InitializeGrid();
        }

        public EffectsGrid(IContainer container)
        {
            // Registers the grid with the container so that it is disposed along with it.
            container.Add(this);

            InitializeComponent();
            InitializeGrid();
        }

        protected void dgv_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Header cells (index -1) and cells above the diagonal (column > row) get no tooltip.
            if (e.ColumnIndex == -1 || e.RowIndex == -1)
            {
                return;
            }
            if (e.ColumnIndex > e.RowIndex)
            {
                return;
            }
            DataGridViewCell oCell = this[e.ColumnIndex, e.RowIndex];
            // The tooltip names the row attribute, and off the diagonal it appends the column
            // attribute; for example, row "3. Price" and column "1. Brand" gives "3. Price and 1.
            // Brand".
            oCell.ToolTipText = this.Rows[e.RowIndex].HeaderCell.Value.ToString();
            if (e.RowIndex != e.ColumnIndex)
            {
                oCell.ToolTipText = oCell.ToolTipText + " and " + this.Columns[e.ColumnIndex].HeaderCell.Value?.ToString();

            }
        }

        /// <summary>
        /// Takes row then column, while the indexer takes column then row; a null value counts as
        /// false.
        /// </summary>
        new public bool GetCell(int iRow, int iCol)
        {
            var bVal = false;
            if (this[iCol, iRow].Value != null)
            {
                if ((bool)this[iCol, iRow].Value)
                {
                    bVal = true;
                }
            }
            return bVal;
        }

        new public void SetActiveCell(int iRow, int iCol)
        {
            this[iCol, iRow].Selected = true;
        }

        public new void SetCell(int iRow, int iCol, bool bValue)
        {
            this[iCol, iRow].Value = bValue;
        }

        /// <summary>
        /// Changes the caller's array in place by prefixing 1-based numbers, so ["Brand","Price"]
        /// becomes ["1. Brand","2. Price"].
        /// </summary>
        public void InitializeAttributes(string[] oAttNames)
        {
            for (int x = 0; x < oAttNames.Length; x++)
            {
                oAttNames[x] = (x + 1).ToString() + ". " + oAttNames[x];
            }

            //
            // this call uses a template class specified in this class library
            // using template types avoids having to use casts
            //
            InitializeHeaderSquare<DataGridViewHideableCheckBoxColumn>(oAttNames);

            //
            // hide all cells on the top half of the grid
            //
            for (int Row = 0; Row < this.RowCount - 1; Row++)
            {
                // Each row hides the columns to the right of its diagonal, and the last row has
                // none; with three attributes the cells (0,1), (0,2) and (1,2) are hidden.
                for (int Col = Row + 1; Col < this.ColumnCount; Col++)
                {
                    ((DataGridViewHideableCheckBoxCell)this.Rows[Row].Cells[Col]).Hide = true;
                }
            }
        }

        /// <summary>
        /// Called once from each constructor, so the formatting handler is attached exactly once
        /// per grid.
        /// </summary>
        protected void InitializeGrid()
        {
            base.InitializeGrid();
            this.CellFormatting += dgv_CellFormatting;
        }
    }
}
