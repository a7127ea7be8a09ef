/*
 * Converts the two list kinds to and from their member names.
 */
using System;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Defines list types: predefined and constructed.
    /// </summary>
    public static class EListType
    {
        /// <summary>
        /// PREDEFINED is 0, so it is also the value of any uninitialised field of this type.
        /// </summary>
        public enum Enum
        {
            PREDEFINED,
            CONSTRUCTED
        }

        public static string EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.PREDEFINED: return "PREDEFINED";
                case Enum.CONSTRUCTED: return "CONSTRUCTED";
                default: return "";
            }
        }

        public static Enum StringToEnum(string strValue)
        {
            // Matching ignores case; any other text, including the empty string returned for an
            // unnamed value, gives PREDEFINED, and null throws.
            switch (strValue.ToUpper())
            {
                case "PREDEFINED": return Enum.PREDEFINED;
                case "CONSTRUCTED": return Enum.CONSTRUCTED;
                default: return Enum.PREDEFINED;
            }
        }
    }
}
