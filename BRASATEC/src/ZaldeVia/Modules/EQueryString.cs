/*
 * Lists comparison operators for text query conditions and maps them between enum values, labels
 * and option positions. GetOptions returns the labels in the enum's declaration order, so index 5
 * is REGEXP, and EnumToOption and OptionToEnum are plain casts between the two.
 */
using System;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Query operators: e.g., =, !=, LIKE, NOT LIKE, REGEXP, IS NULL, IS NOT NULL
    /// </summary>
    public static class EQueryString
    {
        public enum Enum
        {
            LIKE,
            LIKE_SEQUENCE,
            NOT_LIKE,
            EQUAL,
            NOT_EQUAL,
            REGEXP,
            NOT_REGEXP,
            /// <summary>
            /// EQUAL_EMPTY and NOT_EQUAL_EMPTY have labels containing two literal double quotes, =
            /// "" and != "", so their text differs from that of EQUAL and NOT_EQUAL.
            /// </summary>
            EQUAL_EMPTY,
            NOT_EQUAL_EMPTY,
            IS_NULL,
            IS_NOT_NULL
        }

        public static string EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.LIKE: return "LIKE";
                case Enum.LIKE_SEQUENCE: return "LIKE %...%";
                case Enum.NOT_LIKE: return "NOT LIKE";
                case Enum.EQUAL: return "=";
                case Enum.NOT_EQUAL: return "!=";
                case Enum.REGEXP: return "REGEXP";
                case Enum.NOT_REGEXP: return "NOT REGEXP";
                case Enum.EQUAL_EMPTY: return "= \"\"";
                case Enum.NOT_EQUAL_EMPTY: return "!= \"\"";
                case Enum.IS_NULL: return "IS NULL";
                case Enum.IS_NOT_NULL: return "IS NOT NULL";
                default: return "";
            }
        }

        public static Enum StringToEnum(string strValue)
        {
            // Upper-casing lets "like %...%" match LIKE_SEQUENCE and "regexp" match REGEXP; any
            // other text gives LIKE, and null throws.
            switch (strValue.ToUpper())
            {
                case "LIKE": return Enum.LIKE;
                case "LIKE %...%": return Enum.LIKE_SEQUENCE;
                case "NOT LIKE": return Enum.NOT_LIKE;
                case "=": return Enum.EQUAL;
                case "!=": return Enum.NOT_EQUAL;
                case "REGEXP": return Enum.REGEXP;
                case "NOT REGEXP": return Enum.NOT_REGEXP;
                case "= \"\"": return Enum.EQUAL_EMPTY;
                case "!= \"\"": return Enum.NOT_EQUAL_EMPTY;
                case "IS NULL": return Enum.IS_NULL;
                case "IS NOT NULL": return Enum.IS_NOT_NULL;
                default: return Enum.LIKE;
            }
        }

        public static string[] GetOptions()
        {
            return new string[] { "LIKE", "LIKE %...%", "NOT LIKE", "=", "!=", "REGEXP", "NOT REGEXP", "= \"\"", "!= \"\"", "IS NULL", "IS NOT NULL" };
        }

        public static int EnumToOption(Enum enumValue)
        {
            return (int)enumValue;
        }

        /// <summary>
        /// No range check: values outside 0 to 10 give an unnamed value that EnumToString formats
        /// as an empty string.
        /// </summary>
        public static Enum OptionToEnum(int iValue)
        {
            return ((Enum)iValue);
        }
    }
}
