/*
 * A GroupBox that paints its own header row with a check box, a caption and a collapse glyph, and
 * turns header clicks into state changes. Checking the box enables or disables the children.
 * Closing shrinks the panel to its 20-pixel header, hides the children and remembers the full
 * height for reopening. Height changes made through Closed or the hiding Height property raise
 * HeightChanged with the signed difference. Glyph and caption positions are recomputed from the
 * alignment properties on layout, resize and every invalidate, and both OnPaint and the mouse
 * handlers read those cached positions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Core;

namespace BRASATEC.Forms.Controls
{
    public class CheckBoxPanel : GroupBox
    {
        /// <summary>
        /// Raised with the signed pixel difference when Closed or the Height property changes the
        /// height; Size assignments do not raise it.
        /// </summary>
        public event HeightChangedHandler HeightChanged;

        /// <summary>
        /// Raised only when Checked actually changes value.
        /// </summary>
        public event EventHandler CheckedChanged;

        /// <summary>
        /// Re-declared with Browsable(true) so the designer lists it; handlers still attach to the
        /// base MouseClick event.
        /// </summary>
        [Browsable(true)]
        public new event MouseEventHandler MouseClick
        {
            add
            {
                base.MouseClick += value;
            }
            remove
            {
                base.MouseClick -= value;
            }
        }

        /// <summary>
        /// Height of the header band and of the panel while closed; header hit-tests also use it as
        /// the bottom edge of the header.
        /// </summary>
        private const int _headerHeight = 20;

        /// <summary>
        /// RecomputePositions moves only the X of the check box, caption and close rectangle; their
        /// Y values stay fixed.
        /// </summary>
        private Point _checkBoxPoint = new Point(6, 3);
        /// <summary>
        /// Also the click and hover target for the check box.
        /// </summary>
        private readonly Size _checkBoxSize = new Size(12, 13);
        private Point _headerTextPoint = new Point(21, 3);
        /// <summary>
        /// Height restored when the panel opens; kept in step by Size and Height while open, and
        /// captured again on closing.
        /// </summary>
        private int _fullHeight = 200;
        /// <summary>
        /// 16 by 16 to match the glyph CloseGlyphRenderer draws at its location.
        /// </summary>
        private Rectangle _closeBoundsRect = new Rectangle(0, 2, 16, 16);
        private ToolTip _tip = new ToolTip();
        /// <summary>
        /// Pixel width of Text, set only in OnCreateControl; the caption hit-tests and the
        /// left-aligned caption position use it.
        /// </summary>
        private int _textWidth = 0;
        /// <summary>
        /// Hover flags that select the hot check box state and the highlighted close glyph in
        /// OnPaint.
        /// </summary>
        private bool _mouseOverCheckBox = false;
        private bool _isMouseOverClose = false;
        private bool _showClose = true;
        private bool _checked = false;
        private bool _closed = false;
        /// <summary>
        /// Children that were already hidden when the panel closed, so opening leaves them hidden.
        /// </summary>
        private readonly HashSet<Control> _hiddenChildren = new HashSet<Control>();
        /// <summary>
        /// Left when never set, since that is the enum's zero value, which matches its
        /// DefaultValue.
        /// </summary>
        private System.Windows.Forms.VisualStyles.ContentAlignment _buttonAlignment;
        /// <summary>
        /// Pixels added to half the width when the check box is centered.
        /// </summary>
        private int _checkBoxCenterOffset = 100;
        private System.Windows.Forms.VisualStyles.ContentAlignment _headerTextAlignment = System.Windows.Forms.VisualStyles.ContentAlignment.Right;
        private System.Windows.Forms.VisualStyles.ContentAlignment _closeGlyphAlignment = System.Windows.Forms.VisualStyles.ContentAlignment.Right;
        private bool _paintHeader = false;
        private Color _headerStart = SystemColors.Control;
        private Color _headerEnd = SystemColors.ControlLightLight;

        /// <summary>
        /// UserPaint and AllPaintingInWmPaint make OnPaint draw the whole control, double buffering
        /// avoids flicker from the frequent invalidates, and ResizeRedraw repaints on each size
        /// change. The closing RecomputePositions places the glyphs before the handle exists.
        /// </summary>
        public CheckBoxPanel()
        {
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.Selectable, true);
            this.Size = new Size(350, 200);
            this.Padding = new Padding(0, 7, 0, 0);
            this.BackColor = SystemColors.Window;
            this.RecomputePositions();
        }

        [DefaultValue(false)]
        public bool Checked
        {
            get
            {
                return this._checked;
            }
            set
            {
                if (this._checked != value)
                {
                    this._checked = value;
                    // The handler is copied to a local before the null check so an unsubscribe
                    // between the check and the call cannot null it.
                    EventHandler checkedChanged = this.CheckedChanged;
                    if (checkedChanged != null)
                        checkedChanged(this, EventArgs.Empty);
                }
                // Children are enabled or disabled on every assignment, even an unchanged one, so
                // assigning Checked again reapplies the state to children added since.
                foreach (Control control in this.Controls)
                    control.Enabled = value;
                this.Invalidate();
            }
        }

        [DefaultValue(true)]
        public bool ShowClose
        {
            get
            {
                return this._showClose;
            }
            set
            {
                if (this._showClose == value)
                    return;
                this._showClose = value;
                this.Invalidate();
            }
        }

        [DefaultValue(false)]
        public bool Closed
        {
            get
            {
                return this._closed;
            }
            set
            {
                if (this._closed == value)
                    return;
                this._closed = value;
                // Closing remembers the current height, drops to the header height through
                // base.Height so the hiding Height property raises no second event, and reports a
                // negative change: from 200 pixels that is 20 − 200 = −180. Opening restores the
                // remembered height and reports +180.
                if (value)
                {
                    this._fullHeight = this.Height;
                    base.Height = CheckBoxPanel._headerHeight;
                    HeightChangedHandler heightChanged1 = this.HeightChanged;
                    if (heightChanged1 != null)
                        heightChanged1(this, CheckBoxPanel._headerHeight - this._fullHeight);
                }
                else
                {
                    base.Height = this._fullHeight;
                    HeightChangedHandler heightChanged2 = this.HeightChanged;
                    if (heightChanged2 != null)
                        heightChanged2(this, this._fullHeight - CheckBoxPanel._headerHeight);
                }
                // Children already invisible are recorded before hiding so reopening leaves them
                // hidden; the this.Visible test matters because a child reports Visible false
                // while its parent is hidden, which would otherwise record every child.
                if (value)
                {
                    this._hiddenChildren.Clear();
                    foreach (Control control in this.Controls)
                        if (this.Visible && !control.Visible)
                            this._hiddenChildren.Add(control);
                }
                // A child ends up visible only when the panel is open and the child was not
                // recorded as hidden.
                foreach (Control control in this.Controls)
                    control.Visible = !value && !this._hiddenChildren.Contains(control);
                this.Invalidate();
                // The parent repaints too, since the area the panel gives up or takes back belongs
                // to it.
                Control parent = this.Parent;
                if (parent == null)
                    return;
                parent.Invalidate();
            }
        }

        /// <summary>
        /// Hides Control.Height; code holding the panel as a Control, base class code included,
        /// bypasses this setter and raises no HeightChanged.
        /// </summary>
        public new int Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                // The comparison is with the on-screen height, so while closed an assignment of 20
                // is ignored rather than stored.
                if (value == base.Height)
                    return;
                // While closed, the value only replaces the height restored on opening; the
                // visible height stays at the header.
                if (this.Closed)
                {
                    this._fullHeight = value;
                }
                else
                {
                    // While open the value is applied and the difference reported, e.g. 200 to 250
                    // reports +50.
                    int height = base.Height;
                    base.Height = value;
                    HeightChangedHandler heightChanged = this.HeightChanged;
                    if (heightChanged == null)
                        return;
                    heightChanged(this, value - height);
                }
            }
        }

        [DefaultValue(typeof(Size), "350,200")]
        public new Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                // While closed the size is still applied, but the remembered full height is kept.
                if (!(base.Size != value))
                    return;
                base.Size = value;
                if (this.Closed)
                    return;
                this._fullHeight = value.Height;
            }
        }

        /// <summary>
        /// Re-declared only to give the designer a default that matches the constructor's padding.
        /// </summary>
        [DefaultValue(typeof(Padding), "0,7,0,0")]
        public new Padding Padding
        {
            get
            {
                return base.Padding;
            }
            set
            {
                base.Padding = value;
            }
        }

        /// <summary>
        /// Used only when ButtonAlignment is Center.
        /// </summary>
        [DefaultValue(100)]
        public int CheckBoxCenterOffset
        {
            get
            {
                return this._checkBoxCenterOffset;
            }
            set
            {
                if (this._checkBoxCenterOffset == value)
                    return;
                this._checkBoxCenterOffset = value;
                this.Invalidate();
            }
        }

        [DefaultValue(typeof(System.Windows.Forms.VisualStyles.ContentAlignment), "Left")]
        public System.Windows.Forms.VisualStyles.ContentAlignment ButtonAlignment
        {
            get
            {
                return this._buttonAlignment;
            }
            set
            {
                if (this._buttonAlignment == value)
                    return;
                this._buttonAlignment = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Only Left and Right are handled; Center makes RecomputePositions throw, which runs on
        /// the next invalidate or layout.
        /// </summary>
        [DefaultValue(typeof(System.Windows.Forms.VisualStyles.ContentAlignment), "Right")]
        public System.Windows.Forms.VisualStyles.ContentAlignment HeaderTextAlignment
        {
            get
            {
                return this._headerTextAlignment;
            }
            set
            {
                if (this._headerTextAlignment == value)
                    return;
                this._headerTextAlignment = value;
                this.Invalidate();
            }
        }

        [DefaultValue(typeof(System.Windows.Forms.VisualStyles.ContentAlignment), "Right")]
        public System.Windows.Forms.VisualStyles.ContentAlignment CloseGlyphAlignment
        {
            get
            {
                return this._closeGlyphAlignment;
            }
            set
            {
                if (this._closeGlyphAlignment == value)
                    return;
                this._closeGlyphAlignment = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// When true, the header band is filled with a vertical gradient from HeaderEndColor at the
        /// top to HeaderStartColor at the bottom.
        /// </summary>
        [DefaultValue(false)]
        public bool PaintHeader
        {
            get
            {
                return this._paintHeader;
            }
            set
            {
                if (this._paintHeader == value)
                    return;
                this._paintHeader = value;
                this.Invalidate();
            }
        }

        public Color HeaderStartColor
        {
            get
            {
                return this._headerStart;
            }
            set
            {
                if (!(this._headerStart != value))
                    return;
                this._headerStart = value;
                this.Invalidate();
            }
        }

        public Color HeaderEndColor
        {
            get
            {
                return this._headerEnd;
            }
            set
            {
                if (!(this._headerEnd != value))
                    return;
                this._headerEnd = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Text is measured here, where a Graphics is available; Math.Max keeps the width at least
        /// 1 for empty text.
        /// </summary>
        protected override void OnCreateControl()
        {
            using (Graphics graphics = this.CreateGraphics())
                this._textWidth = Math.Max(1, Convert.ToInt32(graphics.MeasureString(this.Text, this.Font).Width));
            this.RecomputePositions();
            base.OnCreateControl();
        }

        /// <summary>
        /// Positions depend on Width and the alignment properties, so they are refreshed on layout,
        /// size change and invalidate.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            this.RecomputePositions();
            base.OnLayout(levent);
        }

        /// <summary>
        /// Recomputing on each invalidate means any setter that calls Invalidate moves the glyphs
        /// before the repaint that follows.
        /// </summary>
        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            this.RecomputePositions();
            base.OnInvalidated(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            this.RecomputePositions();
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Draws back to front: background, optional gradient header, check box, caption, then the
        /// close glyph if ShowClose.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics graphics = e.Graphics;
            graphics.FillRectangle(new SolidBrush(this.BackColor), this.ClientRectangle);
            if (this.PaintHeader)
            {
                Rectangle rect = new Rectangle(0, 0, this.ClientRectangle.Width, CheckBoxPanel._headerHeight);
                graphics.FillRectangle(new System.Drawing.Drawing2D.LinearGradientBrush(rect, this.HeaderEndColor, this.HeaderStartColor, System.Drawing.Drawing2D.LinearGradientMode.Vertical), rect);
            }
            // State precedence: disabled first, then hot while the pointer is over the check box,
            // else normal.
            System.Windows.Forms.VisualStyles.CheckBoxState state = this.Checked ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal;
            if (!this.Enabled)
                state = this.Checked ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedDisabled : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedDisabled;
            else if (this._mouseOverCheckBox)
                state = this.Checked ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedHot : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedHot;
            CheckBoxRenderer.DrawCheckBox(graphics, this._checkBoxPoint, state);
            // Left-aligned text ends at _headerTextPoint.X, so it is drawn _textWidth pixels left
            // of that point; right-aligned text starts there. Both sit 3 pixels below the top.
            if (this.HeaderTextAlignment == System.Windows.Forms.VisualStyles.ContentAlignment.Left)
                graphics.DrawString(this.Text, this.Font, (Brush)new SolidBrush(this.Enabled ? this.ForeColor : SystemColors.InactiveCaptionText), (float)(this._headerTextPoint.X - this._textWidth), 3f);
            else
                graphics.DrawString(this.Text, this.Font, (Brush)new SolidBrush(this.Enabled ? this.ForeColor : SystemColors.InactiveCaptionText), (float)this._headerTextPoint.X, 3f);
            if (!this.ShowClose)
                return;
            // The closed flag picks which way the glyph's chevrons point.
            CloseGlyphRenderer.Draw(graphics, this._closeBoundsRect.Location, this._isMouseOverClose, this._closed);
        }

        /// <summary>
        /// Only the left button acts. The close glyph toggles Closed, the check box toggles
        /// Checked, and a click on the caption inside the header sets Checked to true but never
        /// clears it.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
                return;
            if (this.ShowClose && this._closeBoundsRect.Contains(e.Location))
                this.Closed = !this.Closed;
            if (new Rectangle(this._checkBoxPoint, this._checkBoxSize).Contains(e.Location))
                this.Checked = !this.Checked;
            // The caption hit area is the _textWidth-pixel strip beside the check box, bounds
            // exclusive, above y = 20.
            if (this.HeaderTextAlignment == System.Windows.Forms.VisualStyles.ContentAlignment.Right && e.Location.Y < CheckBoxPanel._headerHeight && (e.X > this._headerTextPoint.X && e.X < this._headerTextPoint.X + this._textWidth))
                this.Checked = true;
            if (this.HeaderTextAlignment == System.Windows.Forms.VisualStyles.ContentAlignment.Left && e.Location.Y < CheckBoxPanel._headerHeight && (e.X > this._headerTextPoint.X - this._textWidth && e.X < this._headerTextPoint.X))
                this.Checked = true;
            this.Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // The hover flag follows the rectangle even with ShowClose off, though the glyph is
            // then not drawn.
            this._isMouseOverClose = this._closeBoundsRect.Contains(e.Location);
            if (this.ShowClose && this._isMouseOverClose)
            {
                // The tooltip's Active flag serves as a shown marker, so the tip appears once per
                // hover rather than on each move; its text names the action a click would take.
                if (!this._tip.Active)
                {
                    this._tip.Show(this.Closed ? "Expand" : "Collapse", (IWin32Window)this, this._closeBoundsRect.Right, this._closeBoundsRect.Top);
                    this._tip.Active = true;
                }
            }
            else
            {
                // Leaving the glyph hides the tip and resets the marker so the next hover shows it
                // again.
                this._tip.Hide((IWin32Window)this);
                this._tip.Active = false;
            }
            this._mouseOverCheckBox = new Rectangle(this._checkBoxPoint, this._checkBoxSize).Contains(e.Location);
            // Repainting on each move keeps the hot check box and glyph in step with the pointer.
            this.Invalidate();
        }

        /// <summary>
        /// Clears both hover states so nothing stays highlighted after the pointer leaves.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this._isMouseOverClose = false;
            this._mouseOverCheckBox = false;
            this.Invalidate();
        }

        /// <summary>
        /// Places the check box first, then the caption and close glyph relative to it. With the
        /// defaults (Left button, Right caption) the check box is at X = 3 and the caption at 3 +
        /// 12 + 3 = 18.
        /// </summary>
        private void RecomputePositions()
        {
            switch (this.ButtonAlignment)
            {
                case System.Windows.Forms.VisualStyles.ContentAlignment.Left:
                    this._checkBoxPoint.X = 3;
                    break;
                case System.Windows.Forms.VisualStyles.ContentAlignment.Center:
                    // Width 350 and the default offset 100 put the check box at X = 275.
                    this._checkBoxPoint.X = this.Width / 2 + this.CheckBoxCenterOffset;
                    break;
                case System.Windows.Forms.VisualStyles.ContentAlignment.Right:
                    this._checkBoxPoint.X = this.Width - this._checkBoxSize.Width - 3;
                    break;
            }
            switch (this.HeaderTextAlignment)
            {
                case System.Windows.Forms.VisualStyles.ContentAlignment.Left:
                    // A left caption ends 3 pixels before the check box.
                    this._headerTextPoint.X = this._checkBoxPoint.X - 3;
                    break;
                case System.Windows.Forms.VisualStyles.ContentAlignment.Right:
                    this._headerTextPoint.X = this._checkBoxPoint.X + this._checkBoxSize.Width + 3;
                    break;
                default:
                    throw new Exception("Invalid header text alignment.");
            }
            switch (this.CloseGlyphAlignment)
            {
                case System.Windows.Forms.VisualStyles.ContentAlignment.Left:
                    this._closeBoundsRect.X = 3;
                    break;
                case System.Windows.Forms.VisualStyles.ContentAlignment.Center:
                    // 16 pixels past the check box's right edge.
                    this._closeBoundsRect.X = this._checkBoxPoint.X + this._checkBoxSize.Width + 16;
                    break;
                case System.Windows.Forms.VisualStyles.ContentAlignment.Right:
                    // Leaves 24 pixels plus a scroll bar width on the right; when the parent is a
                    // ScrollableControl showing its vertical scroll bar, the rectangle is shifted
                    // back right by that width. E.g. client width 350 and a 17-pixel bar give 309,
                    // or 326 with the bar shown.
                    this._closeBoundsRect.X = this.ClientSize.Width - 24 - SystemInformation.VerticalScrollBarWidth;
                    if (this.Parent != null && this.Parent is ScrollableControl && (this.Parent as ScrollableControl).VerticalScroll.Visible)
                    {
                        this._closeBoundsRect.Offset(SystemInformation.VerticalScrollBarWidth, 0);
                        break;
                    }
                    break;
            }
        }
    }
}
