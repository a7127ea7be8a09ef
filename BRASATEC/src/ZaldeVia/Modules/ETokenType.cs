/*
 * Names token kinds and converts them to and from text, with UNDEFINED for anything unrecognised.
 */
using System;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Defines token types.
    /// </summary>
    public static class ETokenType
    {
        public enum Enum
        {
            /// <summary>
            /// UNDEFINED is 0 and has no case in EnumToString, so it formats as an empty string,
            /// which StringToEnum maps back to UNDEFINED.
            /// </summary>
            UNDEFINED,
            STRING,
            NUMBER,
            OPERATOR,
            SYMBOL,
            UNVERIFIED_PERL
        }

        public static string EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.STRING: return "STRING";
                case Enum.NUMBER: return "NUMBER";
                case Enum.OPERATOR: return "OPERATOR";
                case Enum.SYMBOL: return "SYMBOL";
                case Enum.UNVERIFIED_PERL: return "UNVERIFIED_PERL";
                default: return "";
            }
        }

        public static Enum StringToEnum(string strValue)
        {
            // Matching ignores case, so "number" gives NUMBER; a null string throws when ToUpper
            // is called.
            switch (strValue.ToUpper())
            {
                case "STRING": return Enum.STRING;
                case "NUMBER": return Enum.NUMBER;
                case "OPERATOR": return Enum.OPERATOR;
                case "SYMBOL": return Enum.SYMBOL;
                case "UNVERIFIED_PERL": return Enum.UNVERIFIED_PERL;
                default: return Enum.UNDEFINED;
            }
        }
    }
}
