/*
 * Value type holding one piece of text with its font, color, position and format; SdiApplication
 * exposes an array of them as SplashInfo.
 */
namespace BRASATEC.Desktop.WinForms.Application
{
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;

    [ExcludeFromCodeCoverage]
    public struct SplashInfoItem
    {
        public string Text { get; set; }

        public Font Font { get; set; }

        public Color ForeColor { get; set; }

        public Point Location { get; set; }

        public StringFormat StringFormat { get; set; }
    }
}
