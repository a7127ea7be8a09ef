/*
 * Provides a DataGridView check box column whose cells can each be hidden. A cell with Hide set
 * paints a grey block with a shadow-coloured bottom and right edge in place of its check box. A
 * cell with Hide unset paints as an ordinary check box cell. The column installs the hideable cell
 * as its template, and Clone carries the flag into every copy.
 */
using System.Linq;

using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Classes
{
    public class DataGridViewHideableCheckBoxCell : DataGridViewCheckBoxCell
    {
        public bool Hide { get; set; }

        public DataGridViewHideableCheckBoxCell()
        {
            this.Hide = false;
        }

        public override object Clone()
        {
            DataGridViewHideableCheckBoxCell cell = (DataGridViewHideableCheckBoxCell)base.Clone();
            // base.Clone builds a new cell of this type but does not know about Hide, so without
            // this copy each cell cloned from the template would start visible.
            cell.Hide = this.Hide;
            return cell;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
           DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
           DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
           DataGridViewPaintParts paintParts)
        {
            // the greyed out cell color here is subtly different from that of the entire template, but it is fine
            if (this.Hide)
            {
                SolidBrush _greyBackground = new SolidBrush(SystemColors.ButtonFace);
                // The width and height shrink by one so the fill leaves the last pixel column and
                // row free for the border lines; a 100 by 20 cell at 0,0 is filled over x 0..98
                // and y 0..18.
                Rectangle cellArea = new Rectangle(cellBounds.Left, cellBounds.Top, cellBounds.Width - 1, cellBounds.Height - 1);
                graphics.FillRectangle(_greyBackground, cellArea);
                _greyBackground.Color = SystemColors.ButtonShadow;
                _greyBackground.Dispose();

                Pen _outline = new Pen(SystemColors.ButtonShadow);
                // bottom-left to bottom-right
                Point topLeft = new Point(cellBounds.Left, cellBounds.Bottom - 1);
                Point bottomRight = new Point(cellBounds.Right - 1, cellBounds.Bottom - 1);
                graphics.DrawLine(_outline, topLeft, bottomRight);
                // top-right to bottom-right
                topLeft.X = cellBounds.Right - 1;
                // The vertical line starts one pixel above the cell's top and ends on the bottom
                // row.
                topLeft.Y = cellBounds.Top - 1;
                bottomRight.X = cellBounds.Right - 1;
                bottomRight.Y = cellBounds.Bottom - 1;
                graphics.DrawLine(_outline, topLeft, bottomRight);
                _outline.Dispose();
            }
            else 
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            }
        }
    }

    public class DataGridViewHideableCheckBoxColumn : DataGridViewCheckBoxColumn
    {
        public DataGridViewHideableCheckBoxColumn()
        {
            this.CellTemplate = new DataGridViewHideableCheckBoxCell();
        }
    }

}
