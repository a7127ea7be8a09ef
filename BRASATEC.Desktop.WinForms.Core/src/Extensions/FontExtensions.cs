/*
 * Returns a string's rendered width in pixels, measured with 10-point Arial rather than any
 * control's own font.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core.Extensions
{
    [ExcludeFromCodeCoverage]
    public static class FontExtensions
    {
        public static int GetPreferredWidth(this string value)
        {
            return TextRenderer.MeasureText(value, new Font("Arial", 10.0f)).Width;
        }
    }
}
