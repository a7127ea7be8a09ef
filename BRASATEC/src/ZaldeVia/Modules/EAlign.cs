/*
 * Alignment values with helpers that turn them into display labels and into zero-based indexes of
 * three option lists: left/right, blank/left/center/right, and blank/top/center/bottom. Each list
 * has a pair of converters, one from enum to index and one back. A value outside a pair's range
 * falls back to that pair's first entry. Labels for LEFT, CENTER and RIGHT come from EnumToString,
 * so changing those strings changes the option lists too.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public static class EAlign
    {
        public enum Enum
        {
            UNDEFINED = -1,
            LEFT = 0,
            CENTER = 1,
            RIGHT = 2,
            TOP = 3,
            MIDDLE = 4,
            BOTTOM = 5,
            TABBED = 6,
            LEFT_RIGHT = 7,
            DEFAULT = 8
        }

        public static string EnumToString(Enum enumValue)
        {
            string strValue;

            // UNDEFINED, DEFAULT and any unnamed value all give an empty string, so the empty
            // label cannot tell them apart.
            switch (enumValue)
            {
                case Enum.UNDEFINED:
                    strValue = "";
                    break;
                case Enum.LEFT:
                    strValue = "Left";
                    break;
                case Enum.CENTER:
                    strValue = "Center";
                    break;
                case Enum.RIGHT:
                    strValue = "Right";
                    break;
                case Enum.TOP:
                    strValue = "Top";
                    break;
                case Enum.MIDDLE:
                    strValue = "Middle";
                    break;
                case Enum.BOTTOM:
                    strValue = "Bottom";
                    break;
                case Enum.TABBED:
                    strValue = "Tabbed";
                    break;
                case Enum.LEFT_RIGHT:
                    strValue = "Left - Right";
                    break;
                case Enum.DEFAULT:
                    strValue = "";
                    break;
                default:
                    strValue = "";
                    break;
            }

            return strValue;
        }

        #region Left - Right Align

        public static string[] GetLrOptions()
        {
            // Index 0 is Left and index 1 is Right, matching EnumToLrOption and LrOptionToEnum.
            return new string[] {EnumToString(Enum.LEFT), EnumToString(Enum.RIGHT)};
        }

        #endregion Left - Right Align

        #region Left - Center - Right Align

        public static string[] GetLcrOptions()
        {
            // The leading empty entry at index 0 stands for DEFAULT in the Lcr converters.
            return new string[] {"", EnumToString(Enum.LEFT), EnumToString(Enum.CENTER), EnumToString(Enum.RIGHT)};
        }

        #endregion Left - Center - Right Align

        #region Top - Center - Bottom Align

        public static string[] GetTcbOptions()
        {
            // These labels are literals, not EnumToString output; index 2 reads Center but
            // converts to MIDDLE in TcbOptionToEnum.
            return new string[] {"", "Top", "Center", "Bottom"};
        }

        #endregion Top - Center - Bottom Align

        #region Left - Right Align Conversion

        public static int EnumToLrOption(Enum enumValue)
        {
            // Every value except RIGHT maps to 0, so CENTER or DEFAULT come back from
            // LrOptionToEnum as LEFT.
            switch (enumValue)
            {
                case Enum.LEFT:
                    return 0;
                case Enum.RIGHT:
                    return 1;
                default:
                    return 0;
            }
        }

        public static Enum LrOptionToEnum(int lValue)
        {
            // Out-of-range indexes, negative ones included, give LEFT.
            switch (lValue)
            {
                case 0:
                    return Enum.LEFT;
                case 1:
                    return Enum.RIGHT;
                default:
                    return Enum.LEFT;
            }
        }

        #endregion Left - Right Align Conversion

        #region Left - Center - Right Align Conversion

        public static int EnumToLcrOption(Enum enumValue)
        {
            // Values other than LEFT, CENTER and RIGHT, such as TOP or UNDEFINED, map to 0 and
            // return as DEFAULT; for example, TOP gives 0, then LcrOptionToEnum(0) gives DEFAULT.
            switch (enumValue)
            {
                case Enum.LEFT:
                    return 1;
                case Enum.CENTER:
                    return 2;
                case Enum.RIGHT:
                    return 3;
                case Enum.DEFAULT:
                    return 0;
                default:
                    return 0;
            }
        }

        public static Enum LcrOptionToEnum(int lValue)
        {
            switch (lValue)
            {
                case 0:
                    return Enum.DEFAULT;
                case 1:
                    return Enum.LEFT;
                case 2:
                    return Enum.CENTER;
                case 3:
                    return Enum.RIGHT;
                default:
                    return Enum.DEFAULT;
            }
        }

        #endregion Left - Center - Right Align Conversion

        #region Top - Center - Bottom Align Conversion

        public static int EnumToTcbOption(Enum enumValue)
        {
            // Horizontal values such as LEFT map to 0, the blank entry, and come back as DEFAULT.
            switch (enumValue)
            {
                case Enum.DEFAULT:
                    return 0;
                case Enum.TOP:
                    return 1;
                case Enum.MIDDLE:
                    return 2;
                case Enum.BOTTOM:
                    return 3;
                default:
                    return 0;
            }
        }

        public static Enum TcbOptionToEnum(int lValue)
        {
            // Any index other than 1 to 3 gives DEFAULT.
            switch (lValue)
            {
                case 0:
                    return Enum.DEFAULT;
                case 1:
                    return Enum.TOP;
                case 2:
                    return Enum.MIDDLE;
                case 3:
                    return Enum.BOTTOM;
                default:
                    return Enum.DEFAULT;
            }
        }

        #endregion Top - Center - Bottom Align Conversion
    }
}
