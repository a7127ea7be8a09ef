/*
 * Converts the upload target, local or remote web, to and from its member name, with UNDEFINED for
 * unknown text.
 */
using System;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Defined upload type related to type of HTML conversion being made.
    /// </summary>
    public static class EUploadMode
    {
        public enum Enum
        {
            /// <summary>
            /// UNDEFINED is 0, the type's default, and formats as an empty string that parses back
            /// to UNDEFINED.
            /// </summary>
            UNDEFINED,
            FOR_LOCAL_WEB,
            FOR_REMOTE_WEB,
        }

        public static string EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.FOR_LOCAL_WEB: return "FOR_LOCAL_WEB";
                case Enum.FOR_REMOTE_WEB: return "FOR_REMOTE_WEB";
                default: return "";
            }
        }

        public static Enum StringToEnum(string strValue)
        {
            // Case is ignored, so "for_remote_web" gives FOR_REMOTE_WEB.
            switch (strValue.ToUpper())
            {
                case "FOR_LOCAL_WEB": return Enum.FOR_LOCAL_WEB;
                case "FOR_REMOTE_WEB": return Enum.FOR_REMOTE_WEB;
                default: return Enum.UNDEFINED;
            }
        }

    }
}
