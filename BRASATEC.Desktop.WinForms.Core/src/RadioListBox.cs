using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace BRASATEC.Desktop.WinForms.Core
{
    [ExcludeFromCodeCoverage]
    public class RadioListBox : ListBox
    {
        #region Protected Member variables

        /// <summary>
        /// -1 means no item is checked.
        /// </summary>
        private int _iCheckedIndex = -1;
        /// <summary>
        /// Right edge of the glyph column, updated with each drawn item; clicks left of it check an
        /// item.
        /// </summary>
        private int _iGlyphMargin = 20;
        private readonly StringFormat _oAlign;

        #endregion

        #region Events

        /// <summary>
        /// Hides the base event of the same name; here it is raised only by a glyph click in
        /// OnMouseDown.
        /// </summary>
        public event EventHandler SelectedIndexChanged;

        #endregion

        public RadioListBox()
        {
            // The overridden DrawMode and SelectionMode setters pin these same values, so they
            // cannot be changed later.
            base.DrawMode = DrawMode.OwnerDrawFixed;
            base.SelectionMode = SelectionMode.One;
            // Lets the control take any height; the last row is stretched to fill the rest.
            IntegralHeight = false;

            _oAlign = new StringFormat(StringFormat.GenericDefault)
            {
                LineAlignment = StringAlignment.Center
            };
        }

        /// <summary>
        /// Overridden OnDrawItem handler.
        /// </summary>
        /// <param name="e">arguments</param>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Check that we have a valid item.
            if (e.Index < 0 || e.Index >= Items.Count)
            {
                // Invalid, just fill background.
                e.Graphics.FillRectangle(new SolidBrush(BackColor), ClientRectangle);
                return;
            }

            // Hold a modifiable copy of bounds.
            Rectangle myBounds = e.Bounds;

            // If last item, fill all the way to the bottom of the client area.
            if (e.Index == Items.Count - 1)
            {
                // Example: a 200-pixel client area with the last row at top 48 gives that row a
                // height of 152.
                myBounds.Height = ClientRectangle.Top + ClientRectangle.Height - e.Bounds.Top;
            }

            // Fill background.
            // The default background drawing is not used because it doesn't take into account disabled state.
            e.Graphics.FillRectangle(new SolidBrush(BackColor), myBounds);
            
            // Look up if this item is checked.
            bool bIsSelected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
            // Only one index can equal _iCheckedIndex, so at most one glyph is drawn checked.
            bool bIsChecked = (e.Index >=0 && e.Index == _iCheckedIndex);
            RadioButtonState eState = bIsChecked ? RadioButtonState.CheckedNormal : RadioButtonState.UncheckedNormal;
            
            // Check if disabled
            if ((e.State & DrawItemState.Disabled) == DrawItemState.Disabled ||
                (e.State & DrawItemState.Grayed) == DrawItemState.Grayed)
            {
                eState = bIsChecked ? RadioButtonState.CheckedDisabled : RadioButtonState.UncheckedDisabled;
            }
                // Check if selected.
            else if (bIsSelected)
            {
                eState = bIsChecked ? RadioButtonState.CheckedHot : RadioButtonState.UncheckedHot;
            }

            // Determine size and position of glyph that indicates selection state.
            Size glyphSize = RadioButtonRenderer.GetGlyphSize(e.Graphics, eState);
            Point ptRaw = e.Bounds.Location;
            ptRaw.X += 1; //margin
            // Example: a 20-pixel row and a 13-pixel glyph give an offset of 3, using integer
            // division.
            ptRaw.Y += (e.Bounds.Height - glyphSize.Height) / 2; //all items will be centred if they are different heights

            // Draw glyph that indicates selection state.
            RadioButtonRenderer.DrawRadioButton(e.Graphics, ptRaw, eState);

            _iGlyphMargin = e.Bounds.X + 2 + glyphSize.Width;
            Brush textBrush = new SolidBrush(ForeColor);

            if (bIsSelected)
            {
                textBrush = SystemBrushes.HighlightText;
            }

            if ((e.State & DrawItemState.Disabled) == DrawItemState.Disabled ||
                 (e.State & DrawItemState.Grayed) == DrawItemState.Grayed)
            {
                // Comes after the highlight brush so disabled rows always get gray text.
                textBrush = SystemBrushes.GrayText;
            }

            Rectangle textRect = new Rectangle(e.Bounds.X + 2 + glyphSize.Width, e.Bounds.Y,
                                               e.Bounds.Width - glyphSize.Width, e.Bounds.Height);

            if (bIsSelected)
            {
                e.Graphics.FillRectangle(SystemBrushes.Highlight, textRect);
            }

            // Draw item text.

            string displayText = Items[e.Index].ToString();
            if (!string.IsNullOrEmpty(DisplayMember))
            {
                // When DisplayMember is set, a DataRowView is read by column; any other item is
                // read through the list's own member lookup.
                displayText = Items[e.Index] is DataRowView
                    ? ((DataRowView)Items[e.Index])[DisplayMember].ToString()
                    : GetItemText(Items[e.Index]);
            }

            e.Graphics.DrawString(displayText, e.Font, textBrush, textRect, _oAlign);

            // Draw rectangle around currently selected item.
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Overridden OnMouseDown handler.
        /// </summary>
        /// <param name="e">event args</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Check the raw index of the clicked position.
                int nIndex = IndexFromPoint(e.Location);

                // Click has to be both over a valid item and inside the glyph margin.
                if (nIndex != -1 && e.X < _iGlyphMargin)
                {
                    // Changed checked item.
                    SelectedIndex = nIndex;

                    // Fire event to say check has changed.
                    OnSelectedIndexChanged(EventArgs.Empty);
                }
            }

            // Do default handling.
            base.OnMouseDown(e);
        }

        /// <summary>
        /// SelectedIndexChanged handler.
        /// </summary>
        /// <param name="e">event args</param>
        protected virtual void OnSelectedIndexChanged(EventArgs e)
        {
            if (SelectedIndexChanged != null)
            {
                SelectedIndexChanged(this, e);
            }
        }

        /// <summary>
        /// Gets or sets the index of the checked item.
        /// </summary>
        public override int SelectedIndex
        {
            get { return _iCheckedIndex; }
            set 
            {
                // No range check: an index outside the list leaves every glyph unchecked.
                _iCheckedIndex = value;
                Invalidate();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override DrawMode DrawMode
        {
            get { return base.DrawMode; }
            set { base.DrawMode = DrawMode.OwnerDrawFixed; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override SelectionMode SelectionMode
        {
            get { return base.SelectionMode; }
            set { base.SelectionMode = SelectionMode.One; }
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            try
            {
                base.OnHandleDestroyed(e);
            }
            catch (IndexOutOfRangeException)
            {
                // When HandleDestroyed is raised under .NET Framework 4.5
                // when running on Windows 8, the OnHandleDestroyed call 
                // in the base class can raise an IndexOutOfRange exception.
                Trace.WriteLine("IndexOutOfRangeException in RadioListBox.OnHandleDestroyed");
            }
        }
    }
}
