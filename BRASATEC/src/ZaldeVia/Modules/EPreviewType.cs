/*
 * Converts preview scopes to and from their upper-case member names; UNDEFINED is 0, so a default
 * value has no text case.
 */
using System;

namespace BRASATEC.ZaldeVia.Modules
{
    public static class EPreviewType
    {
        public static String EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.STUDY: return "STUDY";
                case Enum.PAGE: return "PAGE"; 
                case Enum.QUESTION: return "QUESTION";
                case Enum.PAPER_AND_PENCIL: return "PAPER_AND_PENCIL";
            }
            return "";
        }

        public static Enum StringToEnum(String strValue)
        {
            // Matching ignores case, so "Page" parses to PAGE, and any other text returns
            // UNDEFINED.
            switch (strValue.ToUpper())
            {
                case "STUDY": return Enum.STUDY;
                case "PAGE": return Enum.PAGE; 
                case "QUESTION": return Enum.QUESTION;
                case "PAPER_AND_PENCIL": return Enum.PAPER_AND_PENCIL;
            }
            return Enum.UNDEFINED;
        }

        public enum Enum
        {
            UNDEFINED = 0,
            STUDY,
            PAGE,
            QUESTION,
            PAPER_AND_PENCIL
        }
    }
}
