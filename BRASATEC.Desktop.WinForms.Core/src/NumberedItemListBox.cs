/*
 * A list box that draws each row itself, putting the item's one-based position in front of its
 * text, as in "3. Apples". The row height comes from the font: the constructor and OnFontChanged
 * both call SetItemHeight, so rows stay tall enough after a font change. OnDrawItem builds the
 * numbered label for each row. GetItemText returns the same "n. text" form for an item found in
 * the list.
 */
using System;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core
{
    [ExcludeFromCodeCoverage]
    public class NumberedItemListBox : ListBox
    {
        public NumberedItemListBox()
        {
            // In owner-drawn fixed mode the list calls OnDrawItem for every row, and every row has
            // the height in ItemHeight.
            DrawMode = DrawMode.OwnerDrawFixed;
            
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.DoubleBuffer, true);
            UpdateStyles();
            
            SetItemHeight();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            SetItemHeight();
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);

            // no items?
            if (e.Index < 0 || e.Index >= Items.Count) return;
        
            e.DrawBackground();
        
            string strText = Items[e.Index].ToString();
        
            // prefix the item number to the string being drawn
            string strMyItemText = string.Format("{0}. {1}", e.Index+1, strText);
        
            // A selected row uses the system highlight-text colour so the text stays readable on
            // the highlight that DrawBackground fills.
            using (Brush brush = new SolidBrush((e.State & DrawItemState.Selected) == DrawItemState.Selected ? SystemColors.HighlightText : ForeColor))
            {
                SizeF sizeItem = e.Graphics.MeasureString(strMyItemText, Font);
                // Centres the text vertically. For example, a 24-pixel row with 16-pixel text
                // gives an offset of 4.
                float vertOffset = (e.Bounds.Height - sizeItem.Height) / 2;
                
                e.Graphics.DrawString(strMyItemText, Font, brush, e.Bounds.Left + 4, e.Bounds.Top + vertOffset);
            }
        
            e.DrawFocusRectangle();
        }

        protected string GetItemText(object item)
        {
            if (item == null) return string.Empty;
        
            int i = Items.IndexOf(item);
            // An item not found in Items keeps its plain ToString with no number. For duplicate
            // items, IndexOf finds the first match, so each copy gets the first copy's number.
            if (i < 0) return item.ToString();
        
            return string.Format("{0}. {1}", i+1, item);
        }

        // A utility function. Measures size of an 'Ag' and sets ListBox ItemHeight
        // to fit. Uses 'Ag' so that it has ascenders and descenders
        private void SetItemHeight()
        {
            using (Graphics g = this.CreateGraphics())
            {
                SizeF sizeItem = g.MeasureString("Ag", Font);
                // Example: if "Ag" measures 15.2 pixels high, Ceiling gives 16 and ItemHeight
                // becomes 24.
                ItemHeight = (int) Math.Ceiling(sizeItem.Height) + 8; // 8 pixels for padding
            }
        }
    }
}
