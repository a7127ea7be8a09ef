/*
 * Names a grid direction and converts it to and from text, with UNDEFINED for anything unknown.
 */
using System;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Defines data grid directions: rows and columns.
    /// </summary>
    public static class EGridDirection
    {
        public enum Enum
        {
            /// <summary>
            /// UNDEFINED is 0, so it is the default value of this type and formats as an empty
            /// string, which parses back to UNDEFINED.
            /// </summary>
            UNDEFINED,
            ROWS,
            COLS
        }

        public static string EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.ROWS: return "ROWS";
                case Enum.COLS: return "COLS";
                default: return "";
            }
        }

        public static Enum StringToEnum(string strValue)
        {
            switch (strValue.ToUpper())
            {
                case "ROWS": return Enum.ROWS;
                case "COLS": return Enum.COLS;
                default: return Enum.UNDEFINED;
            }
        }
    }
}
