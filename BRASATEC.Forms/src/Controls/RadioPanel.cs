/*
 * Draws a group panel whose header row holds a radio button, caption text and a collapse glyph,
 * and makes sibling RadioPanels under one parent act as one radio group. RecomputePositions places
 * the three header parts from the alignment properties. It runs on creation, layout, resize and
 * every invalidation, so a setter only needs to call Invalidate, and OnPaint and the mouse
 * handlers then read the same positions. Checking a panel unchecks each sibling RadioPanel and
 * switches its children's Enabled between saved values and false. Closed shrinks the panel to the
 * header row, hides its children and reports the height change through HeightChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Forms.Properties;
using ContentAlignment = System.Windows.Forms.VisualStyles.ContentAlignment;

namespace BRASATEC.Forms.Controls
{
    public class RadioPanel : GroupBox
    {
        /// <summary>
        /// Raised by Closed and by the Height setter with the signed pixel change, e.g. -180 when a
        /// 200-pixel panel collapses to the 20-pixel header; the Size setter raises nothing.
        /// </summary>
        public event HeightChangedHandler HeightChanged;
        /// <summary>
        /// Raised on every change of Checked in either direction, including when a sibling unchecks
        /// this panel, and before the children's Enabled states are updated.
        /// </summary>
        public event EventHandler CheckedChanged;

        /// <summary>
        /// Top-left of the radio glyph, shared by painting, hit-testing and the text and close
        /// positions; only X is recomputed, so Y stays 3.
        /// </summary>
        private Point _ptRadio = new Point(6, 3);
        /// <summary>
        /// Used for hit-testing and spacing only; the renderer draws the glyph at its own size from
        /// _ptRadio.
        /// </summary>
        private readonly Size _szRadio = new Size(12, 13);

        /// <summary>
        /// X is the text's left edge for Right alignment but its right edge for Left alignment; the
        /// initial value is overwritten by RecomputePositions.
        /// </summary>
        private Point _ptHeaderText = new Point(21, 3);

        /// <summary>
        /// Serves as the collapsed height, the height of the gradient band and the Y limit for text
        /// hit-tests.
        /// </summary>
        private const int HeaderHeight = 20;

        /// <summary>
        /// Height restored on expand; set on collapse, by Size while open and by Height while
        /// closed.
        /// </summary>
        private int _iFullHeight = 200;
        /// <summary>
        /// Measured caption width in pixels, 0 until the control is created.
        /// </summary>
        private int _iTextWidth;

        /// <summary>
        /// Paint and hit box of the close glyph, 16x16 at Y 2; only X is recomputed.
        /// </summary>
        private Rectangle _rectCloseBounds = new Rectangle(0, 2, 16, 16);

        /// <summary>
        /// Active serves as the "tip is showing" flag, so Show runs once per hover rather than on
        /// every mouse move.
        /// </summary>
        private ToolTip _tip = new ToolTip();

        /// <summary>
        /// Maps a child's Name to its Enabled value from before the panel was unchecked.
        /// </summary>
        Dictionary<string, bool> _dicChildrenEnabledState = new Dictionary<string, bool>();

        /// <summary>
        /// Children that were already hidden when the panel collapsed, so expanding leaves them hidden.
        /// </summary>
        private readonly HashSet<Control> _setHiddenChildren = new HashSet<Control>();

        private bool _bShowClose = true;

        private bool _bMouseOverRadio = false;
        private bool _bIsMouseOverClose = false;
        private bool _bChecked;
        private bool _bClosed;

        /// <summary>
        /// Added to half the width when ButtonAlignment is Center.
        /// </summary>
        private int _iRadioCenterOffset = 100;
        private ContentAlignment _enumButtonAlignment = ContentAlignment.Left;
        private ContentAlignment _enumHeaderTextAlignment = ContentAlignment.Right;
        private ContentAlignment _enumCloseGlyphAlignment = ContentAlignment.Right;

        private bool _bPaintHeader = false;
        Color _crHeaderStart = SystemColors.Control;
        Color _crHeaderEnd = SystemColors.ControlLightLight;

        /// <summary>
        /// Children keep their own Enabled values until Checked first changes; the initial false
        /// state disables nothing.
        /// </summary>
        public RadioPanel()
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.Selectable, true);

            Size = new Size(350, 200);
            Padding = new Padding(0, 7, 0, 0);
            BackColor = SystemColors.Window;

            RecomputePositions();
        }



        protected override void OnCreateControl()
        {
            // The width is measured only here, so it reflects Text and Font at handle creation;
            // the Left-aligned drawing and both text hit-tests depend on it.
            using (Graphics g = CreateGraphics())
            {
                // Store the text width - this is needed for positioning and hit-testing the header text.
                // It isn't set in the constructor because the Font isn't available
                // until after the instance is actually created.
                //
                // Convert.ToInt32 instead of just a regular cast because Convert.ToInt32 performs a round() it its return, as opposed
                // to a cast which will simply drop any decimals and return the truncated result.
                _iTextWidth = Math.Max(/* Zero-width is bad, so pin this to a minimum value*/1, Convert.ToInt32(g.MeasureString(Text, Font).Width));
            }

            RecomputePositions();

            base.OnCreateControl();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            RecomputePositions();

            base.OnLayout(levent);
        }

        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            // Setters call Invalidate after changing an alignment or offset, and this turns that
            // call into a relayout before the repaint.
            RecomputePositions();

            base.OnInvalidated(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            RecomputePositions();

            base.OnSizeChanged(e);
        }

        #region Overrides

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;

            // Covers whatever the GroupBox base painted, so no default frame or caption shows.
            g.FillRectangle(new SolidBrush(BackColor), ClientRectangle);

            if (PaintHeader)
            {
                //
                // Paint a gradient for the header region
                Rectangle rectHeader = new Rectangle(0, 0, ClientRectangle.Width, HeaderHeight);
                // With Vertical mode the first colour sits at the top, so HeaderEndColor is at the
                // top of the 20-pixel band and HeaderStartColor at its bottom.
                System.Drawing.Drawing2D.LinearGradientBrush br = new System.Drawing.Drawing2D.LinearGradientBrush(rectHeader, HeaderEndColor, HeaderStartColor, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                g.FillRectangle(br, rectHeader);
            }


            // draw radio button
            RadioButtonState state = Checked ?
                RadioButtonState.CheckedNormal :
                RadioButtonState.UncheckedNormal;

            // Disabled takes precedence over hover, so the hot look appears only while enabled.
            if (!Enabled)
                state = Checked ?
                    RadioButtonState.CheckedDisabled :
                    RadioButtonState.UncheckedDisabled;
            else if (_bMouseOverRadio)
                state = Checked ?
                    RadioButtonState.CheckedHot :
                    RadioButtonState.UncheckedHot;

            RadioButtonRenderer.DrawRadioButton(g, _ptRadio, state);

            // Left alignment draws the text so that it ends at _ptHeaderText.X: with the radio at
            // 275 the end is 272, and 60-pixel text starts at 212.
            if (HeaderTextAlignment == ContentAlignment.Left)
            {

                // draw text
                g.DrawString(
                    Text,
                    Font,
                    new SolidBrush(Enabled ? ForeColor : SystemColors.InactiveCaptionText),
                    _ptHeaderText.X - _iTextWidth, 3);
            }
            else
            {
                // draw text
                g.DrawString(
                    Text,
                    Font,
                    new SolidBrush(Enabled ? ForeColor : SystemColors.InactiveCaptionText),
                    _ptHeaderText.X, 3);
            }
            // draw close glyph
            if (ShowClose)
                CloseGlyphRenderer.Draw(g, _rectCloseBounds.Location, _bIsMouseOverClose, _bClosed);
        }



        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Other buttons still reach the base handler but change no state.
            if (e.Button != MouseButtons.Left)
                return;

            // collapse/expand?
            if (ShowClose && _rectCloseBounds.Contains(e.Location))
                Closed = !Closed;

            // check radio?
            Rectangle rectRadio = new Rectangle(_ptRadio, _szRadio);
            // Checking through the glyph or the text only sets true; a checked panel is never
            // unchecked by clicking it.
            if (rectRadio.Contains(e.Location))
                Checked = true;

            // Right-aligned text is hit strictly between X and X plus width inside the header row,
            // e.g. X 18 and width 60 accept 19 to 77.
            if (HeaderTextAlignment == ContentAlignment.Right)
            {
                // check radio?
                if (e.Location.Y < HeaderHeight && e.X > _ptHeaderText.X && e.X < (_ptHeaderText.X + _iTextWidth))
                    Checked = true;
            }


            // Left-aligned text spans from X minus width up to X, matching the drawing position
            // above.
            if (HeaderTextAlignment == ContentAlignment.Left)
            {
                // check radio?
                if (e.Location.Y < HeaderHeight && e.X > _ptHeaderText.X - _iTextWidth && e.X < _ptHeaderText.X)
                    Checked = true;
            }


            // Repaints even when nothing changed.
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // close glyph
            _bIsMouseOverClose = _rectCloseBounds.Contains(e.Location);

            // show tip?
            if (ShowClose && _bIsMouseOverClose)
            {
                // The tip is shown only when it is not already active; the caption follows Closed
                // as it was when the hover began.
                if (!_tip.Active)
                {
                    _tip.Show(Closed ? "Expand" : "Collapse",
                        this,
                        _rectCloseBounds.Right,
                        _rectCloseBounds.Top);
                    _tip.Active = true;
                }
            }
            else
            {
                // Leaving the glyph hides the tip and clears the flag, so the next hover shows it
                // again.
                _tip.Hide(this);
                _tip.Active = false;
            }

            // radio button
            Rectangle rectRadio = new Rectangle(_ptRadio, _szRadio);
            _bMouseOverRadio = rectRadio.Contains(e.Location);

            // Repaints on every move so the hot radio state follows the pointer.
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            _bIsMouseOverClose = false;
            _bMouseOverRadio = false;

            Invalidate();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Lists the base MouseClick in the property grid; handlers are attached straight to the
        /// base event.
        /// </summary>
        [Browsable(true)]
        public new event MouseEventHandler MouseClick
        {
            add { base.MouseClick += value; }
            remove { base.MouseClick -= value; }
        }

        [DefaultValue(false)]
        public new bool Checked
        {
            get { return _bChecked; }
            set
            {
                // An unchanged value skips all of this but still repaints below.
                if (_bChecked != value)
                {
                    _bChecked = value;
                    // Each sibling is unchecked through its own setter, so its CheckedChanged
                    // fires and its children are disabled before this panel's event.
                    if (_bChecked && Parent != null && Parent.Controls != null)
                    {
                        foreach (Control ctrl in Parent.Controls)
                        {
                            RadioPanel rp = ctrl as RadioPanel;
                            if (rp != null && rp != this)
                                rp.Checked = false;
                        }
                    }
                    if (CheckedChanged != null)
                    {
                        CheckedChanged(this, EventArgs.Empty);
                    }

                    // A child with no saved entry, such as one added after the panel was
                    // unchecked, becomes enabled.
                    if (value)
                    {
                        // Enable everything that was previously enabled 
                        foreach (Control child in Controls)
                        {
                            if (_dicChildrenEnabledState.ContainsKey(child.Name))
                            {
                                child.Enabled = _dicChildrenEnabledState[child.Name];
                            }
                            else
                            {
                                // It is possible that there were new controls added
                                // dynamically after the panel went invisible.
                                child.Enabled = true;
                            }
                        }
                    }
                    else
                    {
                        // Disable everything inside, and save the previous state.
                        foreach (Control child in Controls)
                        {
                            // Entries are keyed by Name, so children sharing a name share one
                            // saved value.
                            _dicChildrenEnabledState[child.Name] = child.Enabled;
                            child.Enabled = false;
                        }
                    }
                }

                Invalidate();
            }
        }

        [DefaultValue(true)]
        public bool ShowClose
        {
            get { return _bShowClose; }

            set
            {
                // Repaints only on an actual change.
                if (_bShowClose != value)
                {
                    _bShowClose = value;
                    Invalidate();
                }
            }
        }

        [DefaultValue(false)]
        public bool Closed
        {
            get { return _bClosed; }
            set
            {
                if (_bClosed != value)
                {
                    // The height is set through base because the new Height setter, with _bClosed
                    // already true, would only store the value and not shrink the panel; 200
                    // becomes 20 and HeightChanged gets -180.
                    _bClosed = value;
                    if (value)
                    {
                        _iFullHeight = Height;
                        // change height to account for header and padding
                        base.Height = HeaderHeight;
                        if (HeightChanged != null)
                        {
                            HeightChanged(this, HeaderHeight - _iFullHeight);
                        }
                    }
                    else
                    {
                        // restore full height
                        base.Height = _iFullHeight;
                        // Expanding from 20 back to 200 reports +180; base.Height again keeps the
                        // new setter from raising a second event.
                        if (HeightChanged != null)
                        {
                            HeightChanged(this, _iFullHeight - HeaderHeight);
                        }
                    }

                    // hide/show children
                    if (value)
                    {
                        // The set is rebuilt on each collapse. Panel Visible is checked first
                        // because a child's Visible reads false whenever its parent is hidden,
                        // which would otherwise record every child.
                        _setHiddenChildren.Clear();
                        foreach (Control child in Controls)
                            if (Visible && !child.Visible)
                                _setHiddenChildren.Add(child);
                    }
                    // Collapsing hides every child; expanding shows each child except those that
                    // were already hidden at collapse.
                    foreach (Control child in Controls)
                        child.Visible = !value && !_setHiddenChildren.Contains(child);

                    Invalidate();

                    // Invalidates the parent so the area given up or taken back repaints.
                    if (Parent != null)
                        Parent.Invalidate();
                }
            }
        }

        /// <summary>
        /// Hides the base property, so only calls made through a RadioPanel reference land here.
        /// </summary>
        public new int Height
        {
            get { return base.Height; }
            set
            {
                if (value != Height)
                {
                    // While closed, the value is kept for the next expand and the panel stays at
                    // header height.
                    if (Closed)
                    {
                        // remember full height 
                        // (i.e. don't actually set Height yet)
                        _iFullHeight = value;
                    }
                    else
                    {
                        int iOldHeight = base.Height;
                        base.Height = value;

                        // Reports the signed difference, e.g. 200 to 250 gives +50.
                        HeightChanged?.Invoke(this, value - iOldHeight);
                    }
                }
            }
        }

        [DefaultValue(typeof(Size), "350,200")]
        public new Size Size
        {
            get { return base.Size; }
            set
            {
                // The height is recorded only while open; no HeightChanged is raised here.
                if (base.Size != value)
                {
                    base.Size = value;

                    // remember size (for when it's expanded)
                    if (!Closed)
                        _iFullHeight = value.Height;
                }
            }
        }

        [DefaultValue(typeof(Padding), "0,7,0,0")]
        public new Padding Padding
        {
            get { return base.Padding; }
            set { base.Padding = value; }
        }

        /// <summary>
        /// Read only when ButtonAlignment is Center.
        /// </summary>
        [DefaultValue(100)]
        public int RadioCenterOffset
        {
            get { return _iRadioCenterOffset; }
            set
            {
                if (_iRadioCenterOffset != value)
                {
                    _iRadioCenterOffset = value;
                    // refresh locations
                    Invalidate();
                }
            }
        }

        [DefaultValue(ContentAlignment.Left)]
        public ContentAlignment ButtonAlignment
        {
            get { return _enumButtonAlignment; }
            set
            {
                if (_enumButtonAlignment != value)
                {
                    _enumButtonAlignment = value;
                    // refresh locations
                    Invalidate();
                }
            }
        }

        [DefaultValue(ContentAlignment.Right)]
        public ContentAlignment HeaderTextAlignment
        {
            get { return _enumHeaderTextAlignment; }
            set
            {
                if (_enumHeaderTextAlignment != value)
                {
                    _enumHeaderTextAlignment = value;
                    // refresh locations
                    Invalidate();
                }
            }
        }

        [DefaultValue(ContentAlignment.Right)]
        public ContentAlignment CloseGlyphAlignment
        {
            get { return _enumCloseGlyphAlignment; }
            set
            {
                if (_enumCloseGlyphAlignment != value)
                {
                    _enumCloseGlyphAlignment = value;
                    // refresh locations
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The indented header layout: radio at the centre plus IndentedHeaderOffset, the text
        /// ending at its left and the close glyph to its right.
        /// </summary>
        [DefaultValue(false)]
        public bool IndentedHeader
        {
            // CloseGlyphAlignment is not part of the test, although the setter changes it.
            get { return ButtonAlignment == ContentAlignment.Center && HeaderTextAlignment == ContentAlignment.Left; }
            set
            {
                // Each of the three setters invalidates, and the relayout follows through
                // OnInvalidated.
                ButtonAlignment = value ? ContentAlignment.Center : ContentAlignment.Left;
                HeaderTextAlignment = value ? ContentAlignment.Left : ContentAlignment.Right;
                CloseGlyphAlignment = value ? ContentAlignment.Center : ContentAlignment.Right;
            }
        }

        [DefaultValue(100)]
        public int IndentedHeaderOffset
        {
            // Another name for RadioCenterOffset; both read and write the same field.
            get { return RadioCenterOffset; }
            set { RadioCenterOffset = value; }
        }

        [DefaultValue(false)]
        public bool PaintHeader
        {
            get { return _bPaintHeader; }
            set
            {
                // The gradient is painted only when this is true; otherwise the plain BackColor
                // fill shows.
                if(_bPaintHeader!=value)
                {
                    _bPaintHeader = value;
                    Invalidate();
                }
            }
        }

        public Color HeaderStartColor
        {
            get { return _crHeaderStart; }
            set
            {
                if(_crHeaderStart != value)
                {
                    _crHeaderStart = value;
                    Invalidate();
                }
            }
        }

        public Color HeaderEndColor
        {
            get { return _crHeaderEnd; }
            set
            {
                if (_crHeaderEnd != value)
                {
                    _crHeaderEnd = value;
                    Invalidate();
                }
            }
        }

        #endregion

        #region Geometry
        /// <summary>
        /// The radio X must be computed first, because the text position and the Center close
        /// position are derived from it.
        /// </summary>
        private void RecomputePositions()
        {
            // work out where members will be layed out

            // radio button
            switch (ButtonAlignment)
            {
                case ContentAlignment.Left:
                    _ptRadio.X = 3;
                    break;

                case ContentAlignment.Center:
                    // A 350-pixel panel with the default offset puts the radio at 175 + 100 = 275.
                    _ptRadio.X = (Width / 2) + RadioCenterOffset;
                    break;

                case ContentAlignment.Right:
                    // A 350-pixel panel gives 350 - 12 - 3 = 335.
                    _ptRadio.X = Width - _szRadio.Width - 3;
                    break;
            }

            // header text
            switch (HeaderTextAlignment)
            {
                case ContentAlignment.Left:
                    // The text's right edge sits 3 pixels left of the radio, e.g. 272 for a radio
                    // at 275.
                    _ptHeaderText.X = _ptRadio.X - 3;
                    break;

                case ContentAlignment.Right:
                    // The text starts 3 pixels after the glyph: 3 + 12 + 3 = 18 for a left radio.
                    _ptHeaderText.X = _ptRadio.X + _szRadio.Width + 3;
                    break;

                default:
                    // Center is rejected here. Because this runs from OnInvalidated and OnLayout,
                    // the exception surfaces there and not in the HeaderTextAlignment setter.
                    throw new Exception("Invalid header text alignment.");
            }

            // close?
            switch (CloseGlyphAlignment)
            {
                case ContentAlignment.Left:
                    _rectCloseBounds.X = 3;
                    break;

                case ContentAlignment.Center:
                    // The glyph sits 16 pixels past the radio, e.g. 275 + 12 + 16 = 303.
                    _rectCloseBounds.X = _ptRadio.X + _szRadio.Width + 16;
                    break;

                // With a 350-pixel client and a 17-pixel scroll bar this gives 350 - 24 - 17 =
                // 309, moved back to 326 when the parent's vertical scroll bar is visible.
                case ContentAlignment.Right:

                    //
                    // Add in some buffer to account for the Vertical Scroll bar width being taken into
                    // account if it is visible.
                    //
                    _rectCloseBounds.X = ClientSize.Width - 24 - SystemInformation.VerticalScrollBarWidth;

                    if (Parent != null)
                    {
                        ScrollableControl scrollableControl = Parent as ScrollableControl;

                        if (scrollableControl != null)
                        {
                            if (scrollableControl.VerticalScroll.Visible)
                            {
                                Rectangle offsetRectangle = _rectCloseBounds;
                                offsetRectangle.Offset(SystemInformation.VerticalScrollBarWidth, 0);
                                _rectCloseBounds = offsetRectangle;
                            }
                        }
                    }

                    break;
            }
        }

        #endregion //Geometry
    }
}
