/*
 * Maps respondent filters for queries between enum values, display labels and option positions,
 * with GetOptions listing the labels in declaration order so an index equals the enum value.
 */
using System;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Query response status: all respondents, qualified/complete, disqualified/incomplete
    /// </summary>
    public static class EQueryRespStatus
    {
        public enum Enum
        {
            ALL,
            QUALIFIED_COMPLETES_ONLY,
            DISQUALIFIED_INCOMPLETES
        }

        public static string EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.ALL: return "All Respondents";
                case Enum.QUALIFIED_COMPLETES_ONLY: return "Qualified / Completes Only";
                case Enum.DISQUALIFIED_INCOMPLETES: return "Disqualified and Incompletes Only";
                default: return "";
            }
        }

        public static Enum StringToEnum(string strValue)
        {
            // Compares lower-cased input with lower-case labels, so "ALL RESPONDENTS" gives ALL;
            // unknown text also gives ALL, and null throws.
            switch (strValue.ToLower())
            {
                case "all respondents": return Enum.ALL;
                case "qualified / completes only": return Enum.QUALIFIED_COMPLETES_ONLY;
                case "disqualified and incompletes only": return Enum.DISQUALIFIED_INCOMPLETES;
                default: return Enum.ALL;
            }
        }

        public static string[] GetOptions()
        {
            return new string[] { "All Respondents", "Qualified / Completes Only", "Disqualified and Incompletes Only" };
        }

        public static int EnumToOption(Enum enumValue)
        {
            return (int)enumValue;
        }

        /// <summary>
        /// Casts without checking the range: 2 gives DISQUALIFIED_INCOMPLETES, while 3 gives an
        /// unnamed value that formats as an empty string.
        /// </summary>
        public static Enum OptionToEnum(int iValue)
        {
            return ((Enum)iValue);
        }
    }
}
