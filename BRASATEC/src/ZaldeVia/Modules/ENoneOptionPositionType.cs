/*
 * Converts where the none option is placed to and from its member name.
 */
using System;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Defines positions of the none option.
    /// </summary>

    public static class ENoneOptionPositionType
    {
        public enum Enum
        {
            /// <summary>
            /// LAST_CONCEPT_NONE_POSITION is 0, the default value of this type.
            /// </summary>
            LAST_CONCEPT_NONE_POSITION,
            CUSTOM_NONE_POSITION
        }

        public static string EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.LAST_CONCEPT_NONE_POSITION: return "LAST_CONCEPT_NONE_POSITION";
                case Enum.CUSTOM_NONE_POSITION: return "CUSTOM_NONE_POSITION";
                default: return "";
            }
        }

        public static Enum StringToEnum(string strValue)
        {
            // Input is upper-cased before matching; unknown or empty text falls back to
            // LAST_CONCEPT_NONE_POSITION, and a null string throws.
            switch (strValue.ToUpper())
            {
                case "LAST_CONCEPT_NONE_POSITION": return Enum.LAST_CONCEPT_NONE_POSITION;
                case "CUSTOM_NONE_POSITION": return Enum.CUSTOM_NONE_POSITION;
                default: return Enum.LAST_CONCEPT_NONE_POSITION;
            }
        }
    }
}
