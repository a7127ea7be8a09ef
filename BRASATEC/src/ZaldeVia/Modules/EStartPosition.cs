/*
 * Start positions with three mappings that agree with each other: to and from display labels, and
 * to and from indexes of a six-entry option list ordered like the enum values 0 to 5. DEFAULT is
 * the empty label and option 0. Unknown input in any direction falls back to DEFAULT or its empty
 * label.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public static class EStartPosition
    {
        public enum Enum
        {
            DEFAULT = 0,
            LEFT = 1,
            CENTER = 2,
            RIGHT = 3,
            INVISIBLE = 4,
            CUSTOM = 5
        }

        public static string EnumToString(Enum enumValue)
        {
            // Each label here is text StringToEnum accepts back, and DEFAULT's empty label parses
            // back to DEFAULT.
            switch (enumValue)
            {
                case Enum.DEFAULT:
                    return "";
                case Enum.LEFT:
                    return "Left";
                case Enum.CENTER:
                    return "Center";
                case Enum.RIGHT:
                    return "Right";
                case Enum.INVISIBLE:
                    return "Invisible";
                case Enum.CUSTOM:
                    return "Custom";
                default:
                    return "";
            }
        }

        public static Enum StringToEnum(string strValue)
        {
            // Lower-casing makes parsing case-insensitive, so CENTER and Center both give CENTER.
            // Unknown text gives DEFAULT, the same as an empty string, and null throws.
            switch (strValue.ToLower())
            {
                case "":
                    return Enum.DEFAULT;
                case "left":
                    return Enum.LEFT;
                case "center":
                    return Enum.CENTER;
                case "right":
                    return Enum.RIGHT;
                case "invisible":
                    return Enum.INVISIBLE;
                case "custom":
                    return Enum.CUSTOM;
                default:
                    return Enum.DEFAULT;
            }
        }

        public static string[] GetOptions()
        {
            // Index i holds the label of the member with value i, which is why EnumToOption and
            // OptionToEnum are identity maps for 0 to 5.
            return new string[]
            {
                "",
                EnumToString(Enum.LEFT),
                EnumToString(Enum.CENTER),
                EnumToString(Enum.RIGHT),
                EnumToString(Enum.INVISIBLE),
                EnumToString(Enum.CUSTOM)
            };
        }

        public static int EnumToOption(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.DEFAULT:
                    return 0;
                case Enum.LEFT:
                    return 1;
                case Enum.CENTER:
                    return 2;
                case Enum.RIGHT:
                    return 3;
                case Enum.INVISIBLE:
                    return 4;
                case Enum.CUSTOM:
                    return 5;
                default:
                    return 0;
            }
        }

        public static Enum OptionToEnum(int lValue)
        {
            // Out-of-range indexes, for example -1 or 6, give DEFAULT.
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
                case 4:
                    return Enum.INVISIBLE;
                case 5:
                    return Enum.CUSTOM;
                default:
                    return Enum.DEFAULT;
            }
        }
    }
}
