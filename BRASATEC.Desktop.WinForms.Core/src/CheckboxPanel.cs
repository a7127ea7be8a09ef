/*
 * Draws a panel whose header holds a checkbox, a title and a collapse/expand glyph, all painted by
 * hand. Two states drive its child controls: Checked enables or disables every child, and Closed
 * shrinks the panel to its header and hides the children. Header sizes are scaled once in the
 * constructor from the screen DPI. RecomputePositions re-places the checkbox, title and glyph on
 * every layout, size change, text change and invalidation, so OnPaint and the mouse handlers
 * always test against the same rectangles. Height changes reach listeners as signed deltas through
 * HeightChanged, and the height to return to on reopening is kept apart from the current height.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace BRASATEC.Desktop.WinForms.Core
{
    /// <summary>
    /// The second argument is a signed change in pixels: negative when the panel shrinks, positive
    /// when it grows.
    /// </summary>
    public delegate void HeightChangedHandler(object sender, int HeightChange);

    [ExcludeFromCodeCoverage]
    public class CheckBoxPanel : GroupBox
    {
        /// <summary>
        /// Raised by Closed and by the Height property with new height minus old height; the Size
        /// property does not raise it.
        /// </summary>
        public event HeightChangedHandler HeightChanged;

        /// <summary>
        /// Ratio of the screen's horizontal DPI to 96, set in the constructor; at 144 DPI it is
        /// 1.5, and every header measure below is multiplied by it.
        /// </summary>
        private readonly float _dpiScaling = 1;
        private readonly CloseGlyphRenderer _closeGlyphRenderer;
        /// <summary>
        /// Header height at 96 DPI; its scaled value in _headerHeight is both the height of a
        /// closed panel and the top band where clicks on the title count.
        /// </summary>
        private const int HeaderHeightBase = 20;
        private readonly int _headerHeight;
        /// <summary>
        /// Measured pixel width of Text, at least 1; it bounds title clicks and, in indented mode,
        /// right-aligns the title against the checkbox.
        /// </summary>
        private int _textWidth = 0;
        private bool _mouseOverCheckBox = false;
        /// <summary>
        /// The constructor replaces Y and RecomputePositions replaces X, so these starting values
        /// are overwritten before first use.
        /// </summary>
        private System.Drawing.Point _checkBoxLocation = new System.Drawing.Point(6, 3);
        private readonly System.Drawing.Size _checkBoxSize = new System.Drawing.Size(12, 12);
        private System.Drawing.Point _headerTextLocation = new System.Drawing.Point(21, 3);
        /// <summary>
        /// Both the hit area and the draw position of the collapse glyph: a square the renderer's
        /// width on a side at Y 2, with X set by RecomputePositions.
        /// </summary>
        private System.Drawing.Rectangle _closeBoundsRect;
        private bool _isMouseOverClose = false;

        private bool _checked = false;
        /// <summary>
        /// Height to return to when the panel reopens; while closed, Height assignments are stored
        /// here instead of resizing the panel.
        /// </summary>
        private int _fullHeight = 200;
        bool _closed = false;
        /// <summary>
        /// Children that were already hidden when the panel closed, so reopening leaves them hidden.
        /// </summary>
        private readonly HashSet<System.Windows.Forms.Control> _hiddenChildren = new HashSet<System.Windows.Forms.Control>();
        /// <summary>
        /// Its Active flag also marks that the tooltip is already showing, so OnMouseMove shows it
        /// once each time the pointer enters the glyph.
        /// </summary>
        private readonly System.Windows.Forms.ToolTip _tip = new System.Windows.Forms.ToolTip();
        bool _showClose = true;
        bool _indentedHeader = false;
        /// <summary>
        /// Distance in 96 DPI pixels from the horizontal middle of the panel to the checkbox, used
        /// only when IndentedHeader is on.
        /// </summary>
        int _indentedHeaderOffset = 100;
        bool _paintHeader = false;

        public event System.EventHandler CheckedChanged;

        /// <summary>
        /// Fill for the header band, painted only when PaintHeader is on.
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(System.Drawing.Color), "Control")]
        public System.Drawing.Color HeaderBarColor { get; set; } = System.Drawing.SystemColors.Control;

        /// <summary>
        /// Redeclared only to pass handlers through to the base event while marking it Browsable,
        /// so it is listed in the designer.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        public new event System.Windows.Forms.MouseEventHandler MouseClick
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
        [System.ComponentModel.DefaultValue(false)]
        public bool Checked
        {
            get
            {
                return _checked;
            }
            // CheckedChanged fires only on a real change, but children are enabled or disabled and
            // the panel repainted on every assignment, so setting the same value again brings
            // children added since into line.
            set
            {
                if (_checked != value)
                {
                    _checked = value;
                    this.CheckedChanged?.Invoke(this, System.EventArgs.Empty);
                }
                foreach (System.Windows.Forms.Control c in this.Controls)
                {
                    c.Enabled = value;
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Hiding the glyph also turns off its click toggle and tooltip, since OnMouseDown and
        /// OnMouseMove check this flag.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowClose
        {
            get
            {
                return _showClose;
            }
            set
            {
                if (_showClose != value)
                {
                    _showClose = value;
                    this.Invalidate();
                }
            }
        }

        [System.ComponentModel.DefaultValue(false)]
        public bool Closed
        {
            get
            {
                return _closed;
            }
            // Closing saves the current height and drops to the header height. At 96 DPI a 200
            // pixel panel goes to 20 and reports -180; reopening restores 200 and reports +180.
            // base.Height is used so the Height property below neither redirects the value into
            // _fullHeight nor raises a second event.
            set
            {
                if (_closed != value)
                {
                    _closed = value;
                    if (value)
                    {
                        _fullHeight = base.Height;
                        base.Height = _headerHeight;
                        this.HeightChanged?.Invoke(this, _headerHeight - _fullHeight);
                    }
                    else
                    {
                        base.Height = _fullHeight;
                        this.HeightChanged?.Invoke(this, _fullHeight - _headerHeight);
                    }
                    // The hidden set is rebuilt only on closing. The Visible check matters because
                    // a child's Visible reads false whenever its parent is hidden, which would
                    // otherwise record every child as hidden.
                    if (value)
                    {
                        _hiddenChildren.Clear();
                        foreach (System.Windows.Forms.Control c in this.Controls)
                        {
                            if (Visible && !c.Visible)
                                _hiddenChildren.Add(c);
                        }
                    }
                    // Closing hides every child; opening shows each child except those recorded as
                    // hidden at close.
                    foreach (System.Windows.Forms.Control c in this.Controls)
                    {
                        c.Visible = !value && !_hiddenChildren.Contains(c);
                    }
                    Invalidate();
                    //tell the parent to redraw to get rid of old drawings.
                    //Can happen from opening or closing.
                    Parent?.Invalidate();
                }
            }
        }

        /// <summary>
        /// Hides the base Height, so only code holding a CheckBoxPanel reference goes through this
        /// logic. While closed, the value is only remembered for reopening. Otherwise the panel
        /// resizes and HeightChanged reports the difference, so 200 to 250 gives +50.
        /// </summary>
        new public int Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                if (value != this.Height)
                {

                    if (Closed)
                    {
                        _fullHeight = value;
                        return;
                    }

                    int oHeight = this.Height;
                    base.Height = value;

                    HeightChanged?.Invoke(this, value - oHeight);
                }
            }
        }

        /// <summary>
        /// Also hides the base member. The new height becomes the reopening height only while the
        /// panel is open, and no HeightChanged is raised here.
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(System.Drawing.Size), "350,200")]
        new public System.Drawing.Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                if (this.Size != value)
                {
                    base.Size = value;
                    if (!Closed)
                    {
                        _fullHeight = value.Height;
                    }
                }
            }
        }

        /// <summary>
        /// Redeclared so the designer's default of 0,7,0,0 matches the value the constructor sets.
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(System.Windows.Forms.Padding), "0,7,0,0")]
        new public System.Windows.Forms.Padding Padding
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
        /// Switches between the left-aligned header and the offset layout computed by
        /// RecomputePositions.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool IndentedHeader
        {
            get
            {
                return _indentedHeader;
            }
            set
            {
                if (_indentedHeader != value)
                {
                    _indentedHeader = value;
                    Invalidate();
                }
            }
        }

        [System.ComponentModel.DefaultValue(100)]
        public int IndentedHeaderOffset
        {
            get
            {
                return _indentedHeaderOffset;
            }
            set
            {
                if (_indentedHeaderOffset != value)
                {
                    _indentedHeaderOffset = value;
                    Invalidate();
                }
            }
        }

        [System.ComponentModel.DefaultValue(false)]
        public bool PaintHeader
        {
            get
            {
                return _paintHeader;
            }
            set
            {
                if (_paintHeader != value)
                {
                    _paintHeader = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// UserPaint with double buffering lets OnPaint draw the whole panel without flicker, and
        /// ResizeRedraw repaints after each resize because positions depend on the width.
        /// </summary>
        public CheckBoxPanel()
        {
            SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
            SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
            SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(System.Windows.Forms.ControlStyles.Selectable, true);
            Size = new System.Drawing.Size(350, 200);
            Padding = new System.Windows.Forms.Padding(0, 7, 0, 0);

            // DPI is read from a Graphics created on this control. At 144 DPI: header 30, checkbox
            // 18, checkbox and text Y (30 - 18) / 2 = 6, glyph 24.
            using (var g = CreateGraphics())
                _dpiScaling = (g.DpiX / 96f);

            _closeGlyphRenderer = new CloseGlyphRenderer(_dpiScaling);

            _closeBoundsRect = new System.Drawing.Rectangle(0, 2, _closeGlyphRenderer.Width, _closeGlyphRenderer.Width);

            _headerHeight = Convert.ToInt32(HeaderHeightBase * _dpiScaling);
            // _checkBoxSize is a readonly struct field, which C# lets the constructor change in
            // place.
            _checkBoxSize.Width = Convert.ToInt32(12f * _dpiScaling);
            _checkBoxSize.Height = _checkBoxSize.Width;
            _checkBoxLocation.Y = (_headerHeight - _checkBoxSize.Height) / 2;
            _headerTextLocation.Y = _checkBoxLocation.Y;

            BackColor = System.Drawing.SystemColors.Window;

            // Positions depend on the scaled sizes, so they are computed only after those are set.
            RecomputePositions();
        }

        protected override void OnLayout(System.Windows.Forms.LayoutEventArgs levent)
        {
            RecomputePositions();
            base.OnLayout(levent);
        }

        /// <summary>
        /// Recomputing on each invalidation keeps the glyph at the right edge and the indented
        /// layout at its offset before the next paint.
        /// </summary>
        protected override void OnInvalidated(System.Windows.Forms.InvalidateEventArgs e)
        {
            RecomputePositions();
            base.OnInvalidated(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            RecomputePositions();
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Text width is measured with the control's font before positions are refreshed, because
        /// indented mode places the title by its width.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            using (var g = CreateGraphics())
            {
                _textWidth = Math.Max(1, Convert.ToInt32(g.MeasureString(this.Text, this.Font).Width));
                RecomputePositions();
                base.OnTextChanged(e);
            }
        }

        /// <summary>
        /// Paints in layers: background, optional header band, checkbox, title, then the glyph on
        /// top.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);
            System.Drawing.Graphics graph = e.Graphics;

            //Fill the background
            using (var backBrush = new System.Drawing.SolidBrush(BackColor))
                graph.FillRectangle(backBrush, this.ClientRectangle);

            if (PaintHeader)
            {
                System.Drawing.Rectangle headerRect = new System.Drawing.Rectangle(0, 0, ClientRectangle.Width, _headerHeight);
                //Draw the header background
                using (var headerBrush = new System.Drawing.SolidBrush(HeaderBarColor))
                    graph.FillRectangle(headerBrush, headerRect);
            }

            //Draw the checkbox
            var checkBoxState = Checked ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal;
            // The disabled look takes priority; the hover look applies only while the control is
            // enabled.
            if (!this.Enabled)
            {
                checkBoxState = Checked ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedDisabled : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedDisabled;
            }
            else if (_mouseOverCheckBox)
            {
                checkBoxState = Checked ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedHot : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedHot;
            }
            System.Windows.Forms.CheckBoxRenderer.DrawCheckBox(graph, _checkBoxLocation, checkBoxState);

            //Draw the header text
            var headerTextFormat = new System.Drawing.StringFormat();
            if (IndentedHeader)
            {
                headerTextFormat.Alignment = System.Drawing.StringAlignment.Near;
            }
            // The title is drawn in InactiveCaptionText while the panel is disabled.
            using (var textBrush = new System.Drawing.SolidBrush(this.Enabled ? this.ForeColor : System.Drawing.SystemColors.InactiveCaptionText))
                graph.DrawString(this.Text, this.Font, textBrush, _headerTextLocation.X, _headerTextLocation.Y, headerTextFormat);
            headerTextFormat.Dispose();

            //Draw the close box
            if (ShowClose)
            {
                // The renderer picks its chevron direction from _closed, so the glyph flips
                // between expand and collapse.
                _closeGlyphRenderer.Draw(graph, _closeBoundsRect.Location, _isMouseOverClose, _closed);
            }
        }

        /// <summary>
        /// Only the left button acts. The glyph toggles Closed, and the checkbox square or the
        /// title inside the header band toggles Checked. The title band runs from the text X to X
        /// plus the measured width and does not overlap the checkbox in either layout.
        /// </summary>
        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
                return;

            if ((ShowClose) && _closeBoundsRect.Contains(e.Location))
            {
                Closed = !Closed;
            }

            var checkboxBounds = new System.Drawing.Rectangle(_checkBoxLocation, _checkBoxSize);
            if (checkboxBounds.Contains(e.Location))
            {
                Checked = !Checked;
            }

            if (!IndentedHeader)
            {
                if (e.Location.Y < _headerHeight && e.X > _headerTextLocation.X && e.X < _headerTextLocation.X + _textWidth)
                {
                    Checked = !Checked;
                }
            }

            if (IndentedHeader)
            {
                if (e.Location.Y < _headerHeight && e.X > _headerTextLocation.X && e.X < _headerTextLocation.X + _textWidth)
                {
                    Checked = !Checked;
                }
            }

            Invalidate();
        }

        /// <summary>
        /// The tooltip reads Expand while closed and Collapse while open. The panel repaints on
        /// every move so the checkbox hover state follows the pointer.
        /// </summary>
        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseMove(e);

            _isMouseOverClose = _closeBoundsRect.Contains(e.Location);
            if (ShowClose && _isMouseOverClose)
            {
                if (!_tip.Active)
                {
                    _tip.Show(Closed ? "Expand" : "Collapse", this, _closeBoundsRect.Right, _closeBoundsRect.Top);
                    _tip.Active = true;
                }
            }
            else
            {
                _tip.Hide(this);
                _tip.Active = false;
            }

            var carea = new System.Drawing.Rectangle(_checkBoxLocation, _checkBoxSize);
            _mouseOverCheckBox = carea.Contains(e.Location);
            Invalidate();
        }

        /// <summary>
        /// Clears both hover flags so neither the glyph nor the checkbox stays highlighted after
        /// the pointer leaves.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            _isMouseOverClose = false;
            _mouseOverCheckBox = false;
            Invalidate();
        }

        /// <summary>
        /// In indented mode the checkbox sits IndentedHeaderOffset scaled pixels right of the
        /// middle, the title ends at its left edge, and the glyph sits 16 pixels past its right
        /// edge. At 96 DPI, width 350 and a 60 pixel title give checkbox 275, title 215, glyph 303.
        /// Otherwise the checkbox is at 3, the title starts 3 pixels after it, and the glyph sits
        /// 24 pixels from the client area's right edge.
        /// </summary>
        private void RecomputePositions()
        {
            if (IndentedHeader)
            {
                _checkBoxLocation.X = Convert.ToInt32(this.Width / 2 + IndentedHeaderOffset * _dpiScaling);
                _headerTextLocation.X = _checkBoxLocation.X - _textWidth;
                _closeBoundsRect.X = _checkBoxLocation.X + _checkBoxSize.Width + 16;
            }
            else
            {
                _checkBoxLocation.X = 3;
                _headerTextLocation.X = _checkBoxLocation.X + _checkBoxSize.Width + 3;
                _closeBoundsRect.X = (this.ClientSize.Width - 24);
            }
        }
    }
}
