/*
 * Pre-skip and post-skip values, with conversions to and from their hyphenated labels.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public static class ESkipType
    {
        public enum Enum
        {
            PRE_SKIP = 0,
            POST_SKIP = 1
        }

        public static string EnumToString(Enum enumValue)
        {
            string strValue;

            switch (enumValue)
            {
                case Enum.PRE_SKIP:
                    strValue = "Pre-Skip";
                    break;
                case Enum.POST_SKIP:
                    strValue = "Post-Skip";
                    break;
                default:
                    strValue = "";
                    break;
            }

            return strValue;
        }

        public static bool StringToEnum(string strValue, out Enum enumValue)
        {
            // Upper-casing makes matching case-insensitive, so pre-skip and Pre-Skip both parse,
            // and a null string throws. On no match, enumValue is still set, to PRE_SKIP, and the
            // method returns false, so callers must check the result.
            switch (strValue.ToUpper())
            {
                case "PRE-SKIP":
                    enumValue = Enum.PRE_SKIP;
                    return true;
                case "POST-SKIP":
                    enumValue = Enum.POST_SKIP;
                    return true;
                default:
                    enumValue = Enum.PRE_SKIP;
                    return false;
            }
        }
    }
}
