/*
 * Converts file formats for text printing to and from their names, using UNDEFINED for unknown
 * text.
 */
using System;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Text printing formats to a file.
    /// </summary>
    public static class EPrintToTextFileType
    {
        public enum Enum
        {
            /// <summary>
            /// With UNDEFINED at -1, TEXT is 0 and PTT 1, so an uninitialised value of this type is
            /// TEXT.
            /// </summary>
            UNDEFINED  = -1,
            TEXT,
            PTT
        }

        public static string EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.TEXT: return "TEXT";
                case Enum.PTT: return "PTT";
                default: return "";
            }
        }

        public static Enum StringToEnum(string strValue)
        {
            // Matching ignores case, so "ptt" gives PTT.
            switch (strValue.ToUpper())
            {
                case "TEXT": return Enum.TEXT;
                case "PTT": return Enum.PTT;
                default: return Enum.UNDEFINED;
            }
        }
    }
}
