/*
 * Maps the scale direction enum to "STANDARD" or "REVERSED" and back, with UNDEFINED written as
 * "". StringToEnum upper-cases first, so "reversed" gives REVERSED; other text gives UNDEFINED and
 * null throws.
 */
using System;


namespace BRASATEC.ZaldeVia.Modules
{
    public static class EScaleDirection
    {
        public enum Enum
        {
            UNDEFINED,							// "UNDEFINED"
            STANDARD,							// "STANDARD"	
            REVERSED,							// "REVERSED"	
        }

        public static string EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.STANDARD:
                    return "STANDARD";
                case Enum.REVERSED:
                    return "REVERSED";
            }
            return "";
        }

        public static Enum StringToEnum(string strValue)
        {
            switch (strValue.ToUpper())
            {
                case "STANDARD":
                    return Enum.STANDARD;
                case "REVERSED":
                    return Enum.REVERSED;
            }
            return Enum.UNDEFINED;
        }
    }
}
