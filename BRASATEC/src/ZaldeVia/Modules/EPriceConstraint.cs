/*
 * Maps the price constraint enum to upper-case strings and back. NONE is a real member written as
 * "NONE", separate from UNDEFINED, which is written as "".
 */
using System;


namespace BRASATEC.ZaldeVia.Modules
{
    public static class EPriceConstraint
    {
        public enum Enum
        {
            UNDEFINED,							// "UNDEFINED"
            NONE,								// "NONE"
            POSITIVE,							// "POSITIVE"
            NEGATIVE,							// "NEGATIVE"
        }

        public static string EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.NONE:
                    return "NONE";
                case Enum.POSITIVE:
                    return "POSITIVE";
                case Enum.NEGATIVE:
                    return "NEGATIVE";
            }
            return "";
        }

        public static Enum StringToEnum(String strValue)
        {
            // Input is upper-cased, so "negative" gives NEGATIVE. Unknown text, including "",
            // gives UNDEFINED, and null throws.
            switch (strValue.ToUpper())
            {
                case "NONE":
                    return Enum.NONE;
                case "POSITIVE":
                    return Enum.POSITIVE;
                case "NEGATIVE":
                    return Enum.NEGATIVE;
            }
            return Enum.UNDEFINED;
        }

    }
}
