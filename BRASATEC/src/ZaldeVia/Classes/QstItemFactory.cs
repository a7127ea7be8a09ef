/*
 * Builds the Qst value objects used elsewhere: plain integers, fixed-width offsets, strings, and
 * colours. Colours arrive as hex strings, or as nullable Color values converted to hex, and are
 * stored without the leading '#'. Alternate-colour pairs become an "ALT_COLORS" object holding
 * only the colours actually given.
 */
using System.Windows.Media;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.ZaldeVia.Classes
{
    public class QstItemFactory
    {
        public QstObject GetNewAltColors(string strAltColor1, string strAltColor2)
        {
            QstObject oQstAlternateColors = null;

            var bHasAltColor1 = !string.IsNullOrEmpty(strAltColor1);
            var bHasAltColor2 = !string.IsNullOrEmpty(strAltColor2);

            // When both colours are null or empty, no object is built and null is returned.
            if (bHasAltColor1 || bHasAltColor2)
            {
                oQstAlternateColors = new QstObject();
                oQstAlternateColors.QstType = "ALT_COLORS";

                if(bHasAltColor1)
                {
                    oQstAlternateColors.AddItem("bgcolor1", HexToQstString(strAltColor1));
                }

                if(bHasAltColor2)
                {
                    oQstAlternateColors.AddItem("bgcolor2", HexToQstString(strAltColor2));
                }
            }

            return oQstAlternateColors;
        }
        /// <summary>
        /// Converts each nullable Color to hex, then uses the string overload's rules.
        /// </summary>
        public QstObject GetNewAltColors(Color? alternateColor1, Color? alternateColor2)
        {
            return GetNewAltColors(alternateColor1.NullableColorToHex(), alternateColor2.NullableColorToHex());
        }

        public QstLong GetNewLong(int lValue)
        {
            QstLong oQstLong = new QstLong();
            oQstLong.Value = lValue;

            return oQstLong;
        }
        // ---------------------------------------------------------------------
        public QstLong GetNewOffset(int lValue)
        {
            QstLong oQstLong = GetNewLong(lValue);
            // Pads the printed value to 9 characters, e.g. 42 prints as seven spaces and "42".
            oQstLong.Length = 9;
            return oQstLong;
        }
        // ---------------------------------------------------------------------
        public QstString GetNewString(string strValue)
        {
            QstString oQstString = new QstString();
            oQstString.Value = strValue;
            return oQstString;
        }
        public QstString GetNewColor(Color? color)
        {
            return HexToQstString(color.NullableColorToHex());
        }
        public QstString HexToQstString(string hex)
        {
            // Null or empty input gives null, not an empty QstString.
            if (!string.IsNullOrEmpty(hex))
            {
                // Every '#' is removed, e.g. "#FF00AA" is stored as "FF00AA".
                var qstString = new QstString()
                {
                    Value = hex.Replace("#", string.Empty) ?? string.Empty,
                };
                return qstString;
            }
            return null;
        }
    }
}
