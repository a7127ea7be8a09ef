/*
 * Adds a split area, the rightmost 16 pixels, to a standard button. A left-button release inside
 * that area opens the ContextMenuStrip under the button. OnClick drops any Click that lands there,
 * so the normal click comes only from the rest of the button. OnPaint draws a separator line and
 * an arrow in the area, greyed when the button is disabled.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core
{
    /// <summary>
    /// A button that, with ShowSplit on, draws a drop-down arrow at its right edge; clicking the
    /// arrow opens the ContextMenuStrip below the button instead of raising Click.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DropDownButton : Button
    {
        private const int SplitWidth = 16;
        private bool _showSplit;

        [DefaultValue(false)]
        public bool ShowSplit
        {
            get => _showSplit;
            set
            {
                if (_showSplit == value)
                    return;
                _showSplit = value;
                Invalidate();
            }
        }

        private Rectangle SplitBounds => new Rectangle(Width - SplitWidth, 0, SplitWidth, Height);

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            if (ShowSplit && ContextMenuStrip != null && mevent.Button == MouseButtons.Left && SplitBounds.Contains(mevent.Location))
            {
                // Point (0, Height) in button coordinates puts the menu's top-left corner at the
                // button's bottom-left corner.
                ContextMenuStrip.Show(this, new Point(0, Height));
                return;
            }
            base.OnMouseUp(mevent);
        }

        protected override void OnClick(System.EventArgs e)
        {
            // EventArgs carries no location, so the current cursor position is converted to button
            // coordinates and tested instead.
            if (ShowSplit && ContextMenuStrip != null && SplitBounds.Contains(PointToClient(MousePosition)))
                return;
            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            if (!ShowSplit)
                return;

            Rectangle split = SplitBounds;
            // The arrow centres on the split area. For a 75x23 button the centre is (67, 11), and
            // the triangle corners are (64, 10), (71, 10) and (67, 14).
            int x = split.Left + split.Width / 2;
            int y = split.Top + split.Height / 2;
            pevent.Graphics.DrawLine(SystemPens.ButtonShadow, split.Left, split.Top + 4, split.Left, split.Bottom - 4);
            pevent.Graphics.FillPolygon(Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText,
                new[] { new Point(x - 3, y - 1), new Point(x + 4, y - 1), new Point(x, y + 3) });
        }
    }
}
