/*
 * Maps the missing-code enum to upper-case strings and back, case-insensitively. UNDEFINED becomes
 * "", any unmatched text (including "") becomes UNDEFINED, and null text throws in ToUpper.
 */
using System;


namespace BRASATEC.ZaldeVia.Modules
{
    public static class EAcbcReportMissingCode
    {
        public enum Enum
        {
            /// <summary>
            /// The Description labels are title case, unlike the output of EnumToString, but
            /// StringToEnum still reads each one back to its member because it upper-cases first:
            /// "Unacceptable" gives UNACCEPTABLE.
            /// </summary>
            [System.ComponentModel.Description("Undefined")]
			UNDEFINED,							// "UNDEFINED"
            [System.ComponentModel.Description("Zero")]
			ZERO,								// "ZERO"
            [System.ComponentModel.Description("Missing")]
            MISSING,							// "MISSING"	
            [System.ComponentModel.Description("Unacceptable")]
            UNACCEPTABLE,						// "UNACCEPTABLE"
            [System.ComponentModel.Description("Acceptable")]
			ACCEPTABLE,                         // "ACCEPTABLE"	
        }

        public static string EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.ZERO:
                    return "ZERO";
                case Enum.MISSING:
                    return "MISSING";
                case Enum.UNACCEPTABLE:
                    return "UNACCEPTABLE";
                case Enum.ACCEPTABLE:
                    return "ACCEPTABLE";
            }
            return "";
        }

        public static Enum StringToEnum(String strValue)
        {
            switch (strValue.ToUpper())
            {
                case "ZERO":
                    return Enum.ZERO;
                case "MISSING":
                    return Enum.MISSING;
                case "UNACCEPTABLE":
                    return Enum.UNACCEPTABLE;
                case "ACCEPTABLE":
                    return Enum.ACCEPTABLE;
            }
            return Enum.UNDEFINED;
        }

    }
}
