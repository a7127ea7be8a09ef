/*
 * Draws a square toggle glyph of two stacked chevrons, scaled by a DPI factor given at
 * construction. The chevrons point down when closed and up when open, with a highlighted square
 * behind them while hovered. Width is the side of that square, which callers use for hit areas.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.WinForms.Core;

[ExcludeFromCodeCoverage]
public  class CloseGlyphRenderer
{
    private float _dpiScaling;
    private float _penWidth;
    /// <summary>
    /// Side length at 96 DPI; Width is this times the scaling, rounded, so it is 24 at 1.5.
    /// </summary>
    private const int BaseWidth = 16;

    public CloseGlyphRenderer(float dpiScaling)
    {
        _dpiScaling = dpiScaling;
        // The pen width scales with DPI too, keeping the line weight in proportion to the glyph.
        _penWidth = 1.6f * _dpiScaling;
        Width = Convert.ToInt32(BaseWidth * _dpiScaling);
    }

    public int Width { get;  }

    public void Draw(System.Drawing.Graphics g, System.Drawing.Point location, bool mouseOver, bool closed)
    {
        // The smoothing mode is saved and restored afterwards so antialiasing does not carry over
        // into the caller's later drawing.
        System.Drawing.Drawing2D.SmoothingMode oldMode = g.SmoothingMode;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

        if (mouseOver)
        {
            g.FillRectangle(System.Drawing.SystemBrushes.ButtonHighlight, location.X, location.Y, Width, Width);
            // The outline is one pixel smaller because GDI+ DrawRectangle covers width plus one
            // pixels.
            g.DrawRectangle(System.Drawing.SystemPens.Highlight, location.X, location.Y, Width - 1, Width - 1);

        }


        using (System.Drawing.Pen closePen = new System.Drawing.Pen(System.Drawing.SystemColors.ControlDark, _penWidth))
        {
            // Closed: each pair meets at X 8 below its ends, giving two downward chevrons spanning
            // Y 3 to 8 and 7 to 12 in 96 DPI units.
            if (closed)
            {
                g.DrawLine(closePen, location.X + 3 * _dpiScaling, location.Y + 3 * _dpiScaling, location.X + 8 * _dpiScaling, location.Y + 8 * _dpiScaling);
                g.DrawLine(closePen, location.X + 13 * _dpiScaling, location.Y + 3 * _dpiScaling, location.X + 8 * _dpiScaling, location.Y + 8 * _dpiScaling);

                g.DrawLine(closePen, location.X + 3 * _dpiScaling, location.Y + 7 * _dpiScaling, location.X + 8 * _dpiScaling, location.Y + 12 * _dpiScaling);
                g.DrawLine(closePen, location.X + 13 * _dpiScaling, location.Y + 7 * _dpiScaling, location.X + 8 * _dpiScaling, location.Y + 12 * _dpiScaling);
            }
            else
            {
                // Open: the same two chevrons flipped to point up.
                g.DrawLine(closePen, location.X + 3 * _dpiScaling, location.Y + 8 * _dpiScaling, location.X + 8 * _dpiScaling, location.Y + 3 * _dpiScaling);
                g.DrawLine(closePen, location.X + 13 * _dpiScaling, location.Y + 8 * _dpiScaling, location.X + 8 * _dpiScaling, location.Y + 3 * _dpiScaling);

                g.DrawLine(closePen, location.X + 3 * _dpiScaling, location.Y + 12 * _dpiScaling, location.X + 8 * _dpiScaling, location.Y + 7 * _dpiScaling);
                g.DrawLine(closePen, location.X + 13 * _dpiScaling, location.Y + 12 * _dpiScaling, location.X + 8 * _dpiScaling, location.Y + 7 * _dpiScaling);
            }
        }

        g.SmoothingMode = oldMode;
    }
}
