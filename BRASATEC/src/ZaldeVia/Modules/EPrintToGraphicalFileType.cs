/*
 * Converts file formats for graphical printing to and from their names, using UNDEFINED for
 * unknown text.
 */
using System;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Graphical printing formats to a file.
    /// </summary>
    public static class EPrintToGraphicalFileType
    {
        public enum Enum
        {
            /// <summary>
            /// UNDEFINED is -1, so PDF is 0, HTML 1 and PTG 2; the default value of this type is
            /// therefore PDF, not UNDEFINED.
            /// </summary>
            UNDEFINED = -1,
            PDF,
            HTML,
            PTG
        }

        public static string EnumToString(Enum enumValue)
        {
            // UNDEFINED has no case here and formats as an empty string.
            switch (enumValue)
            {
                case Enum.PDF: return "PDF";
                case Enum.HTML: return "HTML";
                case Enum.PTG: return "PTG";
                default: return "";
            }
        }

        public static Enum StringToEnum(string strValue)
        {
            switch (strValue.ToUpper())
            {
                case "PDF": return Enum.PDF;
                case "HTML": return Enum.HTML;
                case "PTG": return Enum.PTG;
                default: return Enum.UNDEFINED;
            }
        }
    }
}
