/*
 * Converts how text fields are delimited to and from the member name, defaulting to double quotes.
 */
using System;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Defines text field delimiter types.
    /// </summary>
    public static class ETextFieldDelimiter
    {
        public enum Enum
        {
            /// <summary>
            /// DOUBLE_QUOTE_DELIMITER is 0, so it is both the default value of the type and the
            /// fallback of StringToEnum.
            /// </summary>
            DOUBLE_QUOTE_DELIMITER,
            SINGLE_QUOTE_DELIMITER,
            NO_DELIMITER
        }

        public static string EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.DOUBLE_QUOTE_DELIMITER: return "DOUBLE_QUOTE_DELIMITER";
                case Enum.SINGLE_QUOTE_DELIMITER: return "SINGLE_QUOTE_DELIMITER";
                case Enum.NO_DELIMITER: return "NO_DELIMITER";
                default: return "";
            }
        }

        public static Enum StringToEnum(string strValue)
        {
            // Input is upper-cased first; unknown or empty text gives DOUBLE_QUOTE_DELIMITER, and
            // a null string throws.
            switch (strValue.ToUpper())
            {
                case "DOUBLE_QUOTE_DELIMITER": return Enum.DOUBLE_QUOTE_DELIMITER;
                case "SINGLE_QUOTE_DELIMITER": return Enum.SINGLE_QUOTE_DELIMITER;
                case "NO_DELIMITER": return Enum.NO_DELIMITER;
                default: return Enum.DOUBLE_QUOTE_DELIMITER;
            }
        }

    }

}
