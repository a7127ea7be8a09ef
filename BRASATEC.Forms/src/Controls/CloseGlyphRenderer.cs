/*
 * Draws the 16-by-16 collapse and expand glyph that CheckBoxPanel paints in its header: an
 * optional hover box and a double chevron.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace BRASATEC.Forms.Controls
{
    public class CloseGlyphRenderer
    {
        public const int Width = 16;
        public const int Height = 16;

        /// <summary>
        /// Anti-aliasing is switched on for the diagonal strokes and the caller's smoothing mode is
        /// restored at the end, so the shared Graphics is left as it came.
        /// </summary>
        public static void Draw(
          Graphics g,
          Point ptLocation,
          bool bMouseOver,
          bool bClosed)
        {
            SmoothingMode smoothingMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            if (bMouseOver)
            {
                g.FillRectangle(SystemBrushes.ButtonHighlight, ptLocation.X, ptLocation.Y, 16, 16);
                // The outline is 15 by 15 because DrawRectangle covers one pixel more than its
                // size, which keeps the box inside the 16-pixel square.
                g.DrawRectangle(SystemPens.Highlight, ptLocation.X, ptLocation.Y, 15, 15);
            }
            using (Pen pen = new Pen(SystemColors.ControlDark, 1.6f))
            {
                // Closed draws two chevrons pointing down, open draws two pointing up; each pair
                // of strokes meets at x + 8.
                if (bClosed)
                {
                    g.DrawLine(pen, ptLocation.X + 3, ptLocation.Y + 3, ptLocation.X + 8, ptLocation.Y + 8);
                    g.DrawLine(pen, ptLocation.X + 13, ptLocation.Y + 3, ptLocation.X + 8, ptLocation.Y + 8);
                    g.DrawLine(pen, ptLocation.X + 3, ptLocation.Y + 7, ptLocation.X + 8, ptLocation.Y + 12);
                    g.DrawLine(pen, ptLocation.X + 13, ptLocation.Y + 7, ptLocation.X + 8, ptLocation.Y + 12);
                }
                else
                {
                    g.DrawLine(pen, ptLocation.X + 3, ptLocation.Y + 8, ptLocation.X + 8, ptLocation.Y + 3);
                    g.DrawLine(pen, ptLocation.X + 13, ptLocation.Y + 8, ptLocation.X + 8, ptLocation.Y + 3);
                    g.DrawLine(pen, ptLocation.X + 3, ptLocation.Y + 12, ptLocation.X + 8, ptLocation.Y + 7);
                    g.DrawLine(pen, ptLocation.X + 13, ptLocation.Y + 12, ptLocation.X + 8, ptLocation.Y + 7);
                }
            }
            g.SmoothingMode = smoothingMode;
        }
    }
}
