/*
 * Maps the MaxDiff response enum to display text with spaces, such as "Best and Worst", and back.
 * UNDEFINED becomes "", and unmatched text becomes UNDEFINED.
 */
using System;


namespace BRASATEC.ZaldeVia.Modules
{
    public static class EMaxdiffResponses
    {
        public enum Enum
        {
            UNDEFINED,							// "UNDEFINED"
            BEST_AND_WORST,						// "BEST_AND_WORST"
            BEST_ONLY,							// "BEST_ONLY"	
            WORST_ONLY,							// "WORST_ONLY"
        }

        public static string EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.BEST_AND_WORST:
                    return "Best and Worst";
                case Enum.BEST_ONLY:
                    return "Best Only";
                case Enum.WORST_ONLY:
                    return "Worst Only";
            }
            return "";
        }

        public static Enum StringToEnum(String strValue)
        {
            // Input is upper-cased, so "best only" matches. Underscore forms such as "BEST_ONLY"
            // do not match and give UNDEFINED, and null throws.
            switch (strValue.ToUpper())
            {
                case "BEST AND WORST":
                    return Enum.BEST_AND_WORST;
                case "BEST ONLY":
                    return Enum.BEST_ONLY;
                case "WORST ONLY":
                    return Enum.WORST_ONLY;
            }
            return Enum.UNDEFINED;
        }
    }
}
