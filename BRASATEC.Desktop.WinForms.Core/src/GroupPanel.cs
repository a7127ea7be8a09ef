/*
 * GroupPanel is a GroupBox that paints its own header bar holding the caption, a collapse/expand
 * glyph and, when a HelpRequested handler is attached, a help icon. Clicking the glyph flips
 * Closed, which shrinks the panel to a fixed header height or restores the remembered full height,
 * hides or reshows the children, and raises HeightChanged with the signed change so a container
 * can shift neighbouring controls. The Height and Size setters keep that remembered height
 * current. PositionGlyphs recomputes the glyph and help rectangles on every resize, and OnPaint,
 * OnMouseDown and OnMouseMove all hit-test against those rectangles.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Core.Properties;

namespace BRASATEC.Desktop.WinForms.Core
{
  /// <summary>
  /// A GroupBox control, but with a closeable header that
  /// holds the text.
  /// </summary>
  [ExcludeFromCodeCoverage]
  public class GroupPanel : GroupBox
  {
    /// <summary>
    /// Height in pixels the panel shrinks to while closed. It is not DPI-scaled, unlike the header
    /// that OnPaint draws.
    /// </summary>
    private const int CollapsedHeaderHeight = 20;

    /// <summary>
    /// Height to restore on expand. It is captured on collapse, and taken from Height and Size
    /// while open or from Height while closed.
    /// </summary>
    private int _fullHeight = 200;
    private bool _isClosed;
    /// <summary>
    /// Children that were already hidden when the panel closed, so expanding leaves them hidden.
    /// </summary>
    private readonly HashSet<Control> _hiddenChildren = new HashSet<Control>();
    /// <summary>
    /// Swaps which chevron direction means closed and which means open, see OnPaint.
    /// </summary>
    private bool _reverseGlyphs;
    private bool _showClose = true;

    /// <summary>
    /// True while the pointer is over _closeBounds, which makes OnPaint draw the highlight box.
    /// </summary>
    private bool _isMouseOverClose;
    /// <summary>
    /// Hit and paint rectangles in client coordinates, set by PositionGlyphs. _helpBounds sits one
    /// slot to the left of _closeBounds when the close glyph is shown.
    /// </summary>
    private Rectangle _closeBounds;
    private Rectangle _helpBounds;
    /// <summary>
    /// Single tooltip shared by the close glyph and the help icon. Its Active flag is used to show
    /// it once per hover instead of on every mouse move.
    /// </summary>
    private readonly ToolTip _tip = new ToolTip();

    /// <summary>
    /// Raised with the signed height difference, new minus old, whenever Closed or Height changes
    /// the real height.
    /// </summary>
    public event HeightChangedHandler HeightChanged;
    /// <summary>
    /// Also acts as a switch: the help icon is only painted, hit-tested and given a tooltip while
    /// this has a subscriber.
    /// </summary>
    public event HelpEventHandler HelpRequested;

    /// <summary>
    /// Gets or sets a value indicating whether the header should
    /// contain a "close" button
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
          Invalidate();
        }
      }
    }

    [System.ComponentModel.DefaultValue(typeof(Color), "Control")]
    public Color HeaderBarColor { get; set; } = SystemColors.Control;

    /// <summary>
    /// Gets or sets a value indicating whether the panel is closed.
    /// </summary>
    [System.ComponentModel.DefaultValue(false)]
    public bool Closed {
      get
      {
        return _isClosed;
      }
      set
      {
        // Returning on no change keeps a repeated assignment from overwriting _fullHeight with the
        // collapsed height.
        if (_isClosed == value) return;
        _isClosed = value;
        if (value)
        {
          // collapse the control
          _fullHeight = base.Height;
          // Save the full height, so that we can expand back to it.

          base.Height = CollapsedHeaderHeight;

          // Delta is negative on collapse. For example, a 200 px panel collapsing gives 20 - 200 =
          // -180, and expanding later gives +180.
          HeightChanged?.Invoke(this, CollapsedHeaderHeight - _fullHeight);
        }
        else
        {
          base.Height = _fullHeight;
          HeightChanged?.Invoke(this, _fullHeight - CollapsedHeaderHeight);
        }
        if (value)
        {
          // Snapshot taken only when closing. The Visible check on the panel matters because a
          // child reports Visible false whenever its parent is hidden, so only a shown panel can
          // tell which children were hidden on their own.
          _hiddenChildren.Clear();
          foreach (Control c in Controls)
            if (Visible && !c.Visible)
              _hiddenChildren.Add(c);
        }
        // Closing hides every child. Opening shows each child except those in the snapshot.
        foreach (Control c in Controls)
          c.Visible = !value && !_hiddenChildren.Contains(c);

        Invalidate();
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the indicator glyphs
    /// ("+" and "-") should appear in reverse.
    /// </summary>
    [System.ComponentModel.DefaultValue(false)]
    public bool ReverseGlyphs
    {
      get
      {
        return _reverseGlyphs;
      }
      set
      {
        if (_reverseGlyphs != value)
        {
          _reverseGlyphs = value;
          Invalidate();
        }
      }
    }

    /// <summary>
    /// Overrides the Height property so we can accommodate the
    /// collapsed state
    /// </summary>
    public new int Height
    {
      get
      {
        return base.Height;
      }
      set
      {
        if (value == base.Height)
          return;
        // When closed, just record the value, Height stays at 20
        if (Closed)
        {
          // While closed, the value is only remembered and applied when the panel expands. No
          // HeightChanged is raised now.
          _fullHeight = value;
          return;
        }
        // Holds the old height, so the event gets new minus old. Going from 200 to 260 sends +60.
        int heightDelta = base.Height;
        base.Height = value;
        HeightChanged?.Invoke(this, value - heightDelta);
      }
    }

    /// <summary>
    /// Overrides the Size property
    /// </summary>
    [System.ComponentModel.DefaultValue(typeof(Size), "350,200")]
    public new Size Size
    {
      get
      {
        return base.Size;
      }
      set
      {
        if (base.Size != value)
        {
          base.Size = value;
          // While closed, the real size changes but _fullHeight keeps the height to restore. Size
          // changes never raise HeightChanged.
          if (!Closed)
          {
            // use only the height
            _fullHeight = value.Height;
          }
        }
      }
    }
    
    /// <summary>
    /// Gets or sets the padding inside the control.
    /// </summary>
    [System.ComponentModel.DefaultValue(typeof(Padding), "0,7,0,0")]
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

    public GroupPanel()
    {
      // UserPaint plus double buffering lets OnPaint draw the whole surface without flicker.
      // ResizeRedraw repaints the header whenever the width changes.
      SetStyle(ControlStyles.UserPaint, true);
      SetStyle(ControlStyles.ResizeRedraw, true);
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      SetStyle(ControlStyles.Selectable, true);
      // Goes through the new Size setter, so _fullHeight starts at 200.
      Size = new Size(350, 200);
      Padding = new Padding(0, 7, 0, 0);
      BackColor = SystemColors.Window;

      // Needed here because the glyph rectangles must exist before the first paint or mouse event.
      PositionGlyphs();
    }
    protected override void OnSizeChanged(EventArgs e)
    {
      // Repositions the glyphs before base raises SizeChanged, so handlers and the next paint see
      // rectangles matching the new width.
      PositionGlyphs();
      base.OnSizeChanged(e);
    }
    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      Graphics g = e.Graphics;
      // Ratio to the standard 96 DPI. At 144 DPI the scaling is 1.5, so the header is 30 px tall
      // and the glyph pen is 2.4 px wide.
      float scaling = g.DpiX / 96;
      int height = Convert.ToInt32(20 * scaling);
      // The whole client area is repainted here, so the base GroupBox border and caption do not
      // show.
      using (var backBrush = new SolidBrush(BackColor))
        g.FillRectangle(backBrush, ClientRectangle);
      Rectangle baseRect = new Rectangle(0, 0, ClientRectangle.Width, height);
      using (var headerBrush = new SolidBrush(HeaderBarColor))
        g.FillRectangle(headerBrush, baseRect);
      using (StringFormat hdrFormat = new StringFormat(StringFormatFlags.NoWrap)
      {
        LineAlignment = StringAlignment.Center,
        Trimming = StringTrimming.EllipsisCharacter
      })
        g.DrawString(Text, Font, SystemBrushes.ControlText, new RectangleF(5, 0,
          ClientRectangle.Width - 5, height), hdrFormat);

      if (ShowClose)
      {
        // Anti-aliasing will make the "+" and "-" glyphs look better
        var oldSmoothingMode = g.SmoothingMode;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        if (_isMouseOverClose)
        {
          g.FillRectangle(SystemBrushes.ButtonHighlight, _closeBounds);
          Rectangle rc = _closeBounds;
          // Shrinking by one pixel keeps the right and bottom edges of DrawRectangle inside the
          // rectangle that was filled.
          rc.Width--;
          rc.Height--;
          g.DrawRectangle(SystemPens.Highlight, rc);
        }

        using (Pen p = new Pen(SystemColors.ControlDark, (float)(1.6 * scaling)))
        {
          // When exactly one of Closed and ReverseGlyphs is true, two stacked chevrons pointing
          // down are drawn. Otherwise the chevrons point up. With both true, the closed panel
          // shows up chevrons.
          if (Closed ^ ReverseGlyphs)
          {
            g.DrawLine(p, new PointF(_closeBounds.Left + (3 * scaling), _closeBounds.Top + (3 * scaling)), new PointF(_closeBounds.Left + (8 * scaling), _closeBounds.Top + (8 * scaling)));
            g.DrawLine(p, new PointF(_closeBounds.Left + (13 * scaling), _closeBounds.Top + (3 * scaling)), new PointF(_closeBounds.Left + (8 * scaling), _closeBounds.Top + (8 * scaling)));
            g.DrawLine(p, new PointF(_closeBounds.Left + (3 * scaling), _closeBounds.Top + (7 * scaling)), new PointF(_closeBounds.Left + (8 * scaling), _closeBounds.Top + (12 * scaling)));
            g.DrawLine(p, new PointF(_closeBounds.Left + (13 * scaling), _closeBounds.Top + (7 * scaling)), new PointF(_closeBounds.Left + (8 * scaling), _closeBounds.Top + (12 * scaling)));
          }
          else
          {
            g.DrawLine(p, new PointF(_closeBounds.Left + (3 * scaling), _closeBounds.Top + (8 * scaling)), new PointF(_closeBounds.Left + (8 * scaling), _closeBounds.Top + (3 * scaling)));
            g.DrawLine(p, new PointF(_closeBounds.Left + (13 * scaling), _closeBounds.Top + (8 * scaling)), new PointF(_closeBounds.Left + (8 * scaling), _closeBounds.Top + (3 * scaling)));
            g.DrawLine(p, new PointF(_closeBounds.Left + (3 * scaling), _closeBounds.Top + (12 * scaling)), new PointF(_closeBounds.Left + (8 * scaling), _closeBounds.Top + (7 * scaling)));
            g.DrawLine(p, new PointF(_closeBounds.Left + (13 * scaling), _closeBounds.Top + (12 * scaling)), new PointF(_closeBounds.Left + (8 * scaling), _closeBounds.Top + (7 * scaling)));
          }
        }
        // Restores the caller's smoothing mode so the help icon and later drawing are not
        // affected.
        g.SmoothingMode = oldSmoothingMode;
      }
      if (HelpRequested != null)
      {
        // draw the help icon
        g.DrawIcon(Resources.Help, _helpBounds);
      }
    }
    protected override void OnMouseDown(MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        // A click that hits both rectangles is handled by both checks. Mouse buttons other than
        // the left one only reach base.
        if (ShowClose && _closeBounds.Contains(e.Location))
        {
          // expand/collapse the control
          Closed = !Closed;
        }
        if (HelpRequested != null && _helpBounds.Contains(e.Location))
        {
          // The event is raised with a null sender, and the help location is the click point in
          // client coordinates.
          HelpRequested(null, new HelpEventArgs(e.Location));
        }
      }
      base.OnMouseDown(e);
    }
    protected override void OnMouseMove(MouseEventArgs e)
    {
      // Updated on every move, even when ShowClose is false, but it is only painted while
      // ShowClose is true.
      _isMouseOverClose = _closeBounds.Contains(e.Location);
      if (ShowClose && _isMouseOverClose)
      {
        if (!_tip.Active)
        {
          // The text reflects the state at hover time. It is not refreshed after a click until the
          // pointer leaves the glyph and the tooltip is reset.
          _tip.Show(Closed ? "Expand" : "Collapse", this, _closeBounds.Right, _closeBounds.Top);
          _tip.Active = true;
        }
      }
      else if (HelpRequested != null && _helpBounds.Contains(e.Location))
      {
        if (!_tip.Active)
        {
          _tip.Show("Help on this topic", this, _helpBounds.Right, _helpBounds.Top);
          _tip.Active = true;
        }
      }
      else
      {
        _tip.Hide(this);
        _tip.Active = false;
      }
      // Repaints only the glyph area so the hover highlight follows the pointer without redrawing
      // the whole panel.
      Invalidate(_closeBounds);
      base.OnMouseMove(e);
    }
    protected override void OnMouseLeave(EventArgs e)
    {
      // Clears the highlight when the pointer exits straight from the glyph, where OnMouseMove
      // would not run again.
      _isMouseOverClose = false;
      Invalidate(_closeBounds);
      base.OnMouseLeave(e);
    }

    private void PositionGlyphs()
    {
      float scaling;
      // Reads the DPI from a temporary Graphics for this control so hit areas match the scaled
      // glyphs drawn in OnPaint.
      using (Graphics g = CreateGraphics())
        scaling = g.DpiX / 96;

      // Anchored 24 px from the right edge (unscaled) and 2 px from the top, with a 16 px square
      // scaled by DPI.
      _closeBounds = new Rectangle(ClientSize.Width - 24, 2,
        Convert.ToInt32(16 * scaling), Convert.ToInt32(16 * scaling));
      // (also used for Help)
      _helpBounds = _closeBounds;
      // Uses the field, not the property. ShowClose changes repaint but do not move the help icon
      // until the next resize.
      if (_showClose)
        _helpBounds.Offset(Convert.ToInt32(-24 * scaling), 0);
    }
  }
}
