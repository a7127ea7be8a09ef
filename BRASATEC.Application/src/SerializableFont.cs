/*
 * Holds a font's face name, point size and style as plain settable properties, so it can stand in
 * wherever a Font needs to be stored. Implicit conversions go both ways.
 */
using System.Drawing;



namespace BRASATEC
{
    public class SerializableFont
    {
        #region Properties

        public string Face { get; set; }
        public float Size { get; set; }
        public FontStyle Style { get; set; }

        #endregion

        #region Operators

        public static implicit operator Font(SerializableFont fnt)
        {
            // Each conversion builds a new Font. Size is passed in the constructor's default unit,
            // points, which matches the SizeInPoints value read below.
            return new Font(fnt.Face, fnt.Size, fnt.Style);
        }

        public static implicit operator SerializableFont(Font fnt)
        {
            return new SerializableFont(fnt);
        }

        #endregion

        #region Constructors

        public SerializableFont()
        {
            this.Face = string.Empty;
            this.Size = 0.0f;
            this.Style = FontStyle.Regular;
        }

        public SerializableFont(string strFace, float fSize, FontStyle enumStyle)
        {
            this.Face = strFace;
            this.Size = fSize;
            this.Style = enumStyle;
        }

        public SerializableFont(Font fnt)
        {
            this.Face = fnt.Name;
            this.Size = fnt.SizeInPoints;
            this.Style = fnt.Style;
        }

        #endregion
    }
}
