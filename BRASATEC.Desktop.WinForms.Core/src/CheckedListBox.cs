/*
 * Owner-draws a checked list in which items whose indexes appear in DisabledItems look grayed and
 * cannot change state. OnItemCheck undoes any state change for those indexes before the base
 * handles it. OnDrawItem paints each row itself: background, a vertically centered checkbox glyph,
 * an optional selection highlight, then the text.
 */
using System;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace BRASATEC.Desktop.WinForms.Core
{
    /// <summary>
    /// Extension of Windows Forms Checked list box to include support for disabling items.
    /// Note: Even if a list item is disabled it may still be checked.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class CheckedListBox : System.Windows.Forms.CheckedListBox
    {
        /// <summary>
        /// Holds row indexes, not items. Each check and each draw runs a linear Contains scan over
        /// it, and the indexes are not adjusted when items are inserted or removed.
        /// </summary>
        private int[] _disabledItems = Array.Empty<int>();

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public int[] DisabledItems
        {
            get
            {
                return _disabledItems;
            }
            set
            {
                // Repaints so rows that became disabled or enabled redraw at once.
                _disabledItems = value;
                Invalidate();
            }
        }

        public CheckedListBox()
            : base()
        {
            // One click toggles an item, and OwnerDrawFixed sends all row painting through
            // OnDrawItem.
            CheckOnClick = true;
            DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        }

        protected override void OnItemCheck(System.Windows.Forms.ItemCheckEventArgs ice)
        {
            // Setting NewValue back to CurrentValue turns the toggle into a no-op for disabled
            // rows.
            if (DisabledItems.Contains(ice.Index))
            {
                ice.NewValue = ice.CurrentValue;
            }
            base.OnItemCheck(ice);
        }

        protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e)
        {
            // An empty list in the designer shows its Name so the control can be seen on the form.
            if (Items.Count == 0 && DesignMode)
            {
                e.Graphics.DrawString(Name, e.Font, System.Drawing.SystemBrushes.WindowText, e.Bounds);
                base.OnDrawItem(e);
                return;
            }

            // Indexes outside Items are skipped, including the -1 that WinForms passes when there
            // is no item to draw.
            if (e.Index < 0 || e.Index >= Items.Count)
            {
                return;
            }

            string itemDetails = Items[e.Index].ToString();
            bool isDisabled = DisabledItems.Contains(e.Index);
            bool isSelected = ((e.State & System.Windows.Forms.DrawItemState.Selected) == System.Windows.Forms.DrawItemState.Selected);
            bool isChecked = this.GetItemChecked(e.Index);
            System.Drawing.Brush textBrush = System.Drawing.SystemBrushes.WindowText;
            if (isSelected)
            {
                textBrush = System.Drawing.SystemBrushes.HighlightText;
            }
            // Gray text takes priority over highlight text, so a selected disabled row stays gray.
            if (isDisabled || !Enabled)
            {
                textBrush = System.Drawing.SystemBrushes.GrayText;
            }

            System.Windows.Forms.VisualStyles.CheckBoxState checkstate;
            checkstate = isChecked ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal;
            // Disabled rows show the unchecked disabled glyph whatever their checked state.
            if (isDisabled)
            {
                checkstate = System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedDisabled;
            }
            e.Graphics.FillRectangle(new System.Drawing.SolidBrush(BackColor), e.Bounds);
            var glyphSize = System.Windows.Forms.CheckBoxRenderer.GetGlyphSize(e.Graphics, checkstate);
            System.Drawing.Point checkBoxLocation = e.Bounds.Location;
            checkBoxLocation.X += 1;
            // Centers the glyph in the row: a 17 pixel row with a 13 pixel glyph gives a 2 pixel
            // offset.
            checkBoxLocation.Y = checkBoxLocation.Y + (e.Bounds.Height - glyphSize.Height) / 2;
            System.Windows.Forms.CheckBoxRenderer.DrawCheckBox(e.Graphics, checkBoxLocation, checkstate);
            if (isSelected)
            {
                System.Drawing.Rectangle highlightRect = e.Bounds;
                // The highlight starts 2 pixels right of the glyph, leaving the checkbox on the
                // plain background.
                highlightRect.X += glyphSize.Width + 2;
                e.Graphics.FillRectangle(System.Drawing.SystemBrushes.Highlight, highlightRect);
            }
            e.Graphics.DrawString(itemDetails, e.Font, textBrush, e.Bounds.Left + glyphSize.Width + 2, e.Bounds.Top);
        }
    }
}
