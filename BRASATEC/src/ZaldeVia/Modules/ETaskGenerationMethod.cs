/*
 * Task generation methods with display labels and converters to and from a five-entry option
 * index. COMPLETE_ENUMERATION is at 0 through IMPORTED at 4, each index one below its enum value.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public static class ETaskGenerationMethod
    {
        public enum Enum
        {
            UNDEFINED = 0,
            COMPLETE_ENUMERATION = 1,
            SHORTCUT = 2,
            RANDOM = 3,
            BALANCED_OVERLAP = 4,
            IMPORTED = 5
        }

        public static string EnumToString(Enum enumValue)
        {
            string strValue;

            // UNDEFINED and unmatched values give an empty label.
            switch (enumValue)
            {
                case Enum.COMPLETE_ENUMERATION:
                    strValue = "Complete Enumeration";
                    break;
                case Enum.SHORTCUT:
                    strValue = "Shortcut";
                    break;
                case Enum.RANDOM:
                    strValue = "Random";
                    break;
                case Enum.BALANCED_OVERLAP:
                    strValue = "Balanced Overlap";
                    break;
                case Enum.IMPORTED:
                    strValue = "Imported";
                    break;
                default:
                    strValue = "";
                    break;
            }

            return strValue;
        }

        public static int EnumToOption(Enum enumMethod)
        {
            // UNDEFINED and unknown values map to 0, so saving UNDEFINED and reading it back
            // yields COMPLETE_ENUMERATION.
            switch (enumMethod)
            {
                case Enum.COMPLETE_ENUMERATION:
                    return 0;
                case Enum.SHORTCUT:
                    return 1;
                case Enum.RANDOM:
                    return 2;
                case Enum.BALANCED_OVERLAP:
                    return 3;
                case Enum.IMPORTED:
                    return 4;
                default:
                    return 0;
            }
        }

        public static Enum OptionToEnum(int iOption)
        {
            // Unlike the other direction, an out-of-range index gives UNDEFINED rather than the
            // first option. For example, 5 or -1 both give UNDEFINED, which EnumToOption then
            // turns into 0.
            switch (iOption)
            {
                case 0:
                    return Enum.COMPLETE_ENUMERATION;
                case 1:
                    return Enum.SHORTCUT;
                case 2:
                    return Enum.RANDOM;
                case 3:
                    return Enum.BALANCED_OVERLAP;
                case 4:
                    return Enum.IMPORTED;
                default:
                    return Enum.UNDEFINED;
            }
        }
    }
}
