/*
 * Lists comparison operators for numeric query conditions and maps them between enum values, the
 * operator text shown to users, and positions in an option list. GetOptions returns the texts in
 * declaration order, so an option index equals the enum's integer value and EnumToOption and
 * OptionToEnum are plain casts.
 */
using System;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Query operators: e.g., =, <, >, <=, >=, !=, LIKE, NOT LIKE, IS NULL, IS NOT NULL
    /// </summary>
    public static class EQueryNumber
    {
        public enum Enum
        {
            EQUAL,
            GREATER_THAN,
            GREATER_THAN_EQUAL,
            LESS_THAN,
            LESS_THAN_EQUAL,
            NOT_EQUAL,
            LIKE,
            NOT_LIKE,
            IS_NULL,
            IS_NOT_NULL
        }

        public static string EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.EQUAL: return "=";
                case Enum.GREATER_THAN: return ">";
                case Enum.GREATER_THAN_EQUAL: return ">=";
                case Enum.LESS_THAN: return "<";
                case Enum.LESS_THAN_EQUAL: return "<=";
                case Enum.NOT_EQUAL: return "!=";
                case Enum.LIKE: return "LIKE";
                case Enum.NOT_LIKE: return "NOT LIKE";
                case Enum.IS_NULL: return "IS NULL";
                case Enum.IS_NOT_NULL: return "IS NOT NULL";
                default: return "";
            }
        }

        public static Enum StringToEnum(string strValue)
        {
            // Upper-casing lets "like" or "is null" match while symbols are unaffected; any other
            // text gives EQUAL.
            switch (strValue.ToUpper())
            {
                case "=": return Enum.EQUAL;
                case ">": return Enum.GREATER_THAN;
                case ">=": return Enum.GREATER_THAN_EQUAL;
                case "<": return Enum.LESS_THAN;
                case "<=": return Enum.LESS_THAN_EQUAL;
                case "!=": return Enum.NOT_EQUAL;
                case "LIKE": return Enum.LIKE;
                case "NOT LIKE": return Enum.NOT_LIKE;
                case "IS NULL": return Enum.IS_NULL;
                case "IS NOT NULL": return Enum.IS_NOT_NULL;
                default: return Enum.EQUAL;
            }
        }

        public static string[] GetOptions()
        {
            // The order here has to match the enum declaration order, because an index into this
            // array is used directly as the enum value.
            return new string[] { "=", ">", ">=", "<", "<=", "!=", "LIKE", "NOT LIKE", "IS NULL", "IS NOT NULL" };
        }

        public static int EnumToOption(Enum enumValue)
        {
            return (int)enumValue;
        }

        /// <summary>
        /// No range check is made: 3 gives LESS_THAN, but -1 or 10 gives a value with no member,
        /// which EnumToString turns into an empty string.
        /// </summary>
        public static Enum OptionToEnum(int iValue)
        {
            return ((Enum)iValue);
        }
    }
}
