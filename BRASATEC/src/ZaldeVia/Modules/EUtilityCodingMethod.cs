/*
 * Converts utility coding methods to and from strings that are exactly the member names, so
 * EnumToString output always parses back to the same member.
 */
using System;

namespace BRASATEC.ZaldeVia.Modules
{
    public static class EUtilityCodingMethod
    {
        public static String EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.EXCLUDED: return "EXCLUDED";
                case Enum.LINEAR: return "LINEAR";
                case Enum.LOG_LINEAR: return "LOG_LINEAR";
                case Enum.PART_WORTH: return "PART_WORTH";
                case Enum.PIECEWISE: return "PIECEWISE";
                case Enum.USER_SPECIFY: return "USER_SPECIFY";
            }
            return "";
        }

        public static Enum StringToEnum(String strValue)
        {
            // Input is upper-cased first, so "log_linear" matches LOG_LINEAR, while a spelling
            // without the underscore such as "LOGLINEAR" falls to UNDEFINED.
            switch (strValue.ToUpper())
            {
                case "EXCLUDED": return Enum.EXCLUDED;
                case "LINEAR": return Enum.LINEAR;
                case "LOG_LINEAR": return Enum.LOG_LINEAR;
                case "PART_WORTH": return Enum.PART_WORTH;
                case "PIECEWISE": return Enum.PIECEWISE;
                case "USER_SPECIFY": return Enum.USER_SPECIFY;
            }
            return Enum.UNDEFINED;
        }

        public enum Enum
        {
            /// <summary>
            /// UNDEFINED is 0, so it is also the value default(Enum) holds.
            /// </summary>
            UNDEFINED = 0,
            EXCLUDED,
            LINEAR,
            LOG_LINEAR,
            PART_WORTH,
            PIECEWISE,
            USER_SPECIFY,
        }
    }
}
