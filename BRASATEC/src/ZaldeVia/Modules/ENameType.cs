/*
 * Converts named-item kinds to and from spaced display names such as "Quota Cell" or "Pass-In
 * Field". Every member has a name in both directions, so EnumToString output always parses back to
 * the same member.
 */
using System;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Modules
{
    public static class ENameType
    {

        public static String EnumToString(Enum enumValue)
        {
            switch(enumValue)
            {
                case Enum.PAGE_BREAK: return "Page Break";
                case Enum.QUESTION: return "Question";
                case Enum.LIST: return "List";
                case Enum.QUOTA_CELL: return "Quota Cell";
                case Enum.EXERCISE: return "Exercise";
                case Enum.PASSWORD: return "Password";
                case Enum.MERGED_FIELD: return "Merged Field";
                case Enum.PASS_IN_FIELD: return "Pass-In Field";
                case Enum.FILTER: return "Filter";
                case Enum.CUSTOM_SEGMENT: return "Custom Segment"; 
                case Enum.RECODE_MAP: return "Recode Map";
                case Enum.LOOP: return "Loop";
            }
            return "";
        }

        public static Enum StringToEnum(String strValue)
        {
            // Upper-casing makes the match case-insensitive: "merged field" becomes "MERGED FIELD"
            // and returns MERGED_FIELD. Underscored forms like "MERGED_FIELD" do not match.
            switch(strValue.ToUpper())
            {
                case "PAGE BREAK": return Enum.PAGE_BREAK;
                case "QUESTION": return Enum.QUESTION;
                case "LIST": return Enum.LIST;
                case "QUOTA CELL": return Enum.QUOTA_CELL;
                case "EXERCISE": return Enum.EXERCISE;
                case "PASSWORD": return Enum.PASSWORD;
                case "MERGED FIELD": return Enum.MERGED_FIELD;
                case "PASS-IN FIELD": return Enum.PASS_IN_FIELD;
                case "FILTER": return Enum.FILTER;
                case "CUSTOM SEGMENT": return Enum.CUSTOM_SEGMENT;
                case "RECODE MAP": return Enum.RECODE_MAP;
                case "LOOP": return Enum.LOOP;
            }
            // The enum has no UNDEFINED member, so unmatched text returns PAGE_BREAK, which is
            // also the zero default. The result does not show whether the input was "Page Break"
            // or unrecognised text.
            return Enum.PAGE_BREAK;
        }

        public enum Enum
        {
            PAGE_BREAK = 0,
            QUESTION,
            LIST,
            QUOTA_CELL,
            EXERCISE,
            PASSWORD,
            MERGED_FIELD,
            PASS_IN_FIELD,
            FILTER,
            CUSTOM_SEGMENT,
            RECODE_MAP,
            LOOP
        }

    }
}
