/*
 * A text cell that draws its own text so it can wrap or end in an ellipsis, and that reports a
 * preferred size measured from that text. Paint lets the base class draw everything except the
 * text. It then draws the formatted value across the whole cell in a color taken from the cell's
 * own Style.
 */
using System;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core
{
    [ExcludeFromCodeCoverage]
    public class DataGridViewMultilineTextBoxCell : DataGridViewTextBoxCell
    {
        public DataGridViewMultilineTextBoxCell() => Style.Alignment = DataGridViewContentAlignment.TopLeft;

        protected override Size GetPreferredSize(Graphics g, DataGridViewCellStyle style, int row, Size sizeMax)
        {
            object val = GetValue(row);
            // Null and DBNull fall back to the base size. Any other value is cast to string, so a
            // value that is not a string throws here.
            if (val == null || val is DBNull)
                return base.GetPreferredSize(g, style, row, sizeMax);
            else
                return TextRenderer.MeasureText(g, (string)val, style.Font, sizeMax, TextFormatFlags.EndEllipsis);
        }

        protected override void Paint(Graphics g, Rectangle rectClip, Rectangle rectCell, int row,
                                      DataGridViewElementStates state, object value, object formattedvalue,
                                      String strError, DataGridViewCellStyle style, DataGridViewAdvancedBorderStyle styleBorder,
                                      DataGridViewPaintParts parts)
        {
            // The requested parts are replaced with a fixed set that leaves out ContentForeground,
            // so the base class never draws the text and this method always does.
            parts = DataGridViewPaintParts.Background |
                    DataGridViewPaintParts.Border |
                    DataGridViewPaintParts.ContentBackground |
                    DataGridViewPaintParts.ErrorIcon |
                    DataGridViewPaintParts.SelectionBackground;
            base.Paint(g, rectClip, rectCell, row,
                       state, value, formattedvalue, strError,
                       style, styleBorder, parts);
            var v = formattedvalue as string;
            var format = new StringFormat();
            // The text stays on one line and is cut off with an ellipsis, unless the style's
            // WrapMode is True.
            if (style.WrapMode != DataGridViewTriState.True)
            {
                format.FormatFlags = format.FormatFlags | StringFormatFlags.NoWrap;
            }
            format.Trimming = StringTrimming.EllipsisCharacter;
            var color = SystemColors.WindowText;
            // The color comes from this cell's own Style, not from the style passed in. Foreground
            // colors set on the column or grid are therefore ignored, and the fallbacks are
            // HighlightText when selected and WindowText otherwise.
            if ((state & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
            {
                color = Style.SelectionForeColor.IsEmpty ? SystemColors.HighlightText : Style.SelectionForeColor;
            }
            else
            {
                if (Style.ForeColor.IsEmpty == false)
                    color = Style.ForeColor;
            }

            g.DrawString(v, style.Font, new SolidBrush(color), rectCell, format);
        }
    }
}
