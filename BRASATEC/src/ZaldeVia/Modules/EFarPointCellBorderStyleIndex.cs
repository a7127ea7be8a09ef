/*
 * Defines grid cell border sides as bit flags and converts single flags to and from their names.
 */
using System;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Defines cell border style flags for data grids.
    /// </summary>
    public static class EFarPointCellBorderStyleIndex
    {
        /// <summary>
        /// Each value is a distinct power of two, so sides combine with bitwise OR; LEFT | TOP is
        /// 5.
        /// </summary>
        [Flags]
        public enum Enum
        {
            NONE = 0,
            LEFT = 1,
            RIGHT = 2,
            TOP = 4,
            BOTTOM = 8,
            OUTLINE = 16
        }

        public static string EnumToString(Enum enumValue)
        {
            // Only exact single values match, so a combination such as 5 falls to the default and
            // gives an empty string.
            switch (enumValue)
            {
                case Enum.NONE: return "NONE";
                case Enum.LEFT: return "LEFT";
                case Enum.RIGHT: return "RIGHT";
                case Enum.TOP: return "TOP";
                case Enum.BOTTOM: return "BOTTOM";
                case Enum.OUTLINE: return "OUTLINE";
                default: return "";
            }
        }

        public static Enum StringToEnum(string strValue)
        {
            // Parses one name only, ignoring case; a combined text such as "LEFT, TOP" gives NONE.
            switch (strValue.ToUpper())
            {
                case "NONE": return Enum.NONE;
                case "LEFT": return Enum.LEFT;
                case "RIGHT": return Enum.RIGHT;
                case "TOP": return Enum.TOP;
                case "BOTTOM": return Enum.BOTTOM;
                case "OUTLINE": return Enum.OUTLINE;
                default: return Enum.NONE;
            }
        }
    }
}
