/*
 * Holds a font as its face name, size in points and style in plain settable properties, with
 * implicit conversions to and from System.Drawing.Font.
 */
namespace BRASATEC.Desktop.WinForms.Application
{
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;

    [ExcludeFromCodeCoverage]
    public class SerializableFont
    {
        public SerializableFont()
        {
            this.Face = string.Empty;
            this.Size = 0;
            this.Style = FontStyle.Regular;
        }

        public SerializableFont(string face, float size, FontStyle fontStyle)
        {
            this.Face = face;
            this.Size = size;
            this.Style = fontStyle;
        }

        public SerializableFont(Font font)
        {
            // Size is taken from SizeInPoints, so a font created in pixels is stored in points.
            this.Face = font.Name;
            this.Size = font.SizeInPoints;
            this.Style = font.Style;
        }

        public string Face { get; set; }

        public float Size { get; set; }

        public FontStyle Style { get; set; }

        /// <summary>
        /// Each conversion builds a new Font measured in points, which the receiver owns and
        /// disposes.
        /// </summary>
        public static implicit operator Font(SerializableFont font)
        {
            return new Font(font.Face, font.Size, font.Style);
        }

        /// <summary>
        /// A null Font fails here, because the constructor reads its Name.
        /// </summary>
        public static implicit operator SerializableFont(Font font)
        {
            return new SerializableFont(font);
        }
    }
}
