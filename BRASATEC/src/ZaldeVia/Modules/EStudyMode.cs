/*
 * Converts study modes to and from their member names, ignoring case, and returns UNDEFINED for
 * unknown text.
 */
using System;

namespace BRASATEC.ZaldeVia.Modules
{
    public static class EStudyMode
    {
        public static String EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.NORMAL: return "NORMAL"; 
                case Enum.PREVIEW: return "PREVIEW"; 
            }
            return "";
        }

        public static Enum StringToEnum(String strValue)
        {
            switch (strValue.ToUpper())
            {
                case "NORMAL": return Enum.NORMAL; 
                case "PREVIEW": return Enum.PREVIEW; 
            }
            return Enum.UNDEFINED;
        }

        /// <summary>
        /// TEST has no case in either method, so it prints as an empty string and "TEST" parses to
        /// UNDEFINED.
        /// </summary>
        public enum Enum
        {
            UNDEFINED = 0,
            NORMAL=1,
            PREVIEW=2,
            TEST=3
        }
    }
}
