/*
 * Converts an a-priori ranking direction to and from its upper-case member name, and returns
 * UNDEFINED when text cannot be parsed.
 */
using System;

namespace BRASATEC.ZaldeVia.Modules
{
    public static class EAprioriRanking
    {
        public static String EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.NONE: return "NONE";
                case Enum.WORST_TO_BEST: return "WORST_TO_BEST";
                case Enum.BEST_TO_WORST: return "BEST_TO_WORST";
            }
            return "";
        }

        public static Enum StringToEnum(String strValue)
        {
            // Input is upper-cased first, so "best_to_worst" also matches; a null string throws
            // before any case is tried.
            switch (strValue.ToUpper())
            {
                case "NONE": return Enum.NONE;
                case "WORST_TO_BEST": return Enum.WORST_TO_BEST;
                case "BEST_TO_WORST": return Enum.BEST_TO_WORST;
            }
            return Enum.UNDEFINED;
        }

        public enum Enum
        {
            /// <summary>
            /// UNDEFINED is -1, so default(Enum) is NONE and not UNDEFINED.
            /// </summary>
            UNDEFINED = -1,
            NONE = 0,
            WORST_TO_BEST,
            BEST_TO_WORST
        }
    }
}
