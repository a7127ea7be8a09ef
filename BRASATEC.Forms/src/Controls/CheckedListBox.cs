/*
 * A CheckOnClick checked list box that draws its own items and keeps chosen indexes grayed and
 * fixed in their check state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.ComponentModel;
using System.Linq;

namespace BRASATEC.Forms.Controls
{
    public class CheckedListBox : System.Windows.Forms.CheckedListBox
    {
        /// <summary>
        /// Positions in Items, compared with the event and drawing indexes; an empty array disables
        /// nothing.
        /// </summary>
        private int[] _disabledItems = new int[0];

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int[] DisabledItems
        {
            get
            {
                return _disabledItems;
            }
            set
            {
                // Redraws so the gray text and disabled glyphs follow the new set at once.
                this._disabledItems = value;
                Invalidate();
            }
        }

        public CheckedListBox()
        {
            this.CheckOnClick = true;
            // OwnerDrawFixed routes every item through OnDrawItem with one shared item height.
            this.DrawMode = DrawMode.OwnerDrawFixed;
        }

        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            // For a disabled index the requested value is reset to the current one before base
            // raises ItemCheck, so a click leaves the check state as it was.
            if (DisabledItems.Contains(ice.Index))
            {
                ice.NewValue = ice.CurrentValue;
            }
            base.OnItemCheck(ice);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // An empty list in the designer shows the control's name as a placeholder.
            if (this.Items.Count == 0 && this.DesignMode)
            {
                e.Graphics.DrawString(this.Name, e.Font, SystemBrushes.WindowText, e.Bounds);
                base.OnDrawItem(e);
                return;
            }
            // A negative index has no item to draw.
            if (e.Index < 0)
            {
                return;
            }
            string name = this.Items[e.Index].ToString();
            bool isDisabled = this.DisabledItems.Contains(e.Index);
            bool isSelected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
            bool isChecked = GetItemChecked(e.Index);
            Brush foreBrush = SystemBrushes.WindowText;
            if (isSelected)
            {
                foreBrush = SystemBrushes.HighlightText;
            }
            if (isDisabled || !Enabled)
            {
                foreBrush = SystemBrushes.GrayText;
            }
            e.Graphics.FillRectangle(new SolidBrush(this.BackColor), e.Bounds);
            CheckBoxState state = isChecked ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;
            // Disabled items always show the unchecked disabled glyph, even when checked.
            if (isDisabled)
            {
                state = CheckBoxState.UncheckedDisabled;
            }
            var checkSize = CheckBoxRenderer.GetGlyphSize(e.Graphics, state);
            var p = e.Bounds.Location;
            p.X += 1;
            // The glyph sits 1 pixel in and is centered vertically in the row.
            p.Y += (e.Bounds.Height - checkSize.Height) / 2;
            CheckBoxRenderer.DrawCheckBox(e.Graphics, p, state);
            if (isSelected)
            {
                // The selection highlight starts 2 pixels past the glyph, leaving the check box on
                // the normal background.
                Rectangle r = e.Bounds;
                r.X += checkSize.Width+2;
                e.Graphics.FillRectangle(SystemBrushes.Highlight, r);
            }
            e.Graphics.DrawString(name, e.Font, foreBrush, e.Bounds.Left + checkSize.Width + 2, e.Bounds.Top);
        }
    }
}
