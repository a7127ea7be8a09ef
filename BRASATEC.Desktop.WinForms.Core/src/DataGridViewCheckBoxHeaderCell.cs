/*
 * A column header cell that paints a checkbox glyph centered over its normal content and toggles
 * the glyph when it is clicked. Paint saves the cell bounds, glyph size and glyph position in
 * fields, and OnMouseClick hit-tests against these saved values. Before the first paint, those
 * values are still zero. Each toggle repaints the cell and passes the new state to
 * OnCheckBoxClicked.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace BRASATEC.Desktop.WinForms.Core
{
    [ExcludeFromCodeCoverage]
    public class DataGridViewCheckBoxHeaderCellEventArgs : EventArgs
    {
        /// <summary>
        /// Set only by the constructor, because the private setter keeps the value fixed
        /// afterwards.
        /// </summary>
        public bool Checked { get; private set; }

        public DataGridViewCheckBoxHeaderCellEventArgs(bool bChecked) => Checked = bChecked;
    }

    [ExcludeFromCodeCoverage]
    public class DataGridViewCheckBoxHeaderCell : DataGridViewColumnHeaderCell
    {
        public event DataGridViewCheckBoxHeaderCellClickedHandler OnCheckBoxClicked;

        private Point ptCheckBoxLocation;

        private Size sizeCheckBox;

        /// <summary>
        /// The glyph's checked state. Only a click on the glyph changes it, and it is not linked to
        /// the values in the rows.
        /// </summary>
        private bool bChecked;

        private Rectangle rectCellBounds;

        public DataGridViewCheckBoxHeaderCell()
        {
            Value = "X";
            ToolTipText = "Select or unselect all";
        }

        protected override void Paint(Graphics g, Rectangle rectClipBounds, Rectangle rectCellBounds, int iRowIndex, DataGridViewElementStates stateElement,
                                                          object objValue, object objFormattedValue, string strErrorText, DataGridViewCellStyle styleCell,
                                                          DataGridViewAdvancedBorderStyle styleBorder, DataGridViewPaintParts partsPaint)
        {
            base.Paint(g, rectClipBounds, rectCellBounds, iRowIndex, stateElement,
                            objValue, objFormattedValue, strErrorText, styleCell, styleBorder,
                            partsPaint);

            this.rectCellBounds = rectCellBounds;
            sizeCheckBox = CheckBoxRenderer.GetGlyphSize(g, CheckBoxState.UncheckedNormal);
            // Integer division centers the glyph. In a 100×24 cell with a 13×13 glyph, X is left +
            // 50 − 6 = left + 44, and Y is top + 12 − 6 = top + 6.
            ptCheckBoxLocation.X = rectCellBounds.Location.X + ((rectCellBounds.Width / 2) - (sizeCheckBox.Width / 2));
            ptCheckBoxLocation.Y = rectCellBounds.Location.Y + ((rectCellBounds.Height / 2) - (sizeCheckBox.Height / 2));
            CheckBoxRenderer.DrawCheckBox(g, ptCheckBoxLocation,
                                          bChecked ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal);
        }

        protected override void OnMouseClick(DataGridViewCellMouseEventArgs e)
        {
            // Mouse coordinates arrive relative to the cell, so the saved cell origin is added
            // before comparing them with the glyph. A click on the glyph's edge counts as inside.
            Point p = new Point(e.X + this.rectCellBounds.X,
                                e.Y + this.rectCellBounds.Y);

            if (p.X >= this.ptCheckBoxLocation.X && p.X <= this.ptCheckBoxLocation.X + sizeCheckBox.Width && p.Y >= this.ptCheckBoxLocation.Y && p.Y <= this.ptCheckBoxLocation.Y + this.sizeCheckBox.Height)
            {
                this.bChecked = !this.bChecked;
                this.DataGridView.InvalidateCell(this);
                OnCheckBoxClicked?.Invoke(bChecked);
            }
            base.OnMouseClick(e);
        }
    }
}
