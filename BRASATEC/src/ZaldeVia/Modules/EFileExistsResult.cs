/*
 * Holds the user's choice when a target file already exists and converts it to and from its member
 * name.
 */
using System;
using System.Linq;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Back from a message box informing the user it is about to over-write an 
    /// existing file.
    /// </summary>
    public static class EFileExistsResult
    {
        public enum Enum
        {
            AppendFileExistsResult,
            OverwriteFileExistsResult,
            CancelFileExistsResult
        }

        public static string EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.AppendFileExistsResult: return "AppendFileExistsResult";
                case Enum.OverwriteFileExistsResult: return "OverwriteFileExistsResult";
                case Enum.CancelFileExistsResult: return "CancelFileExistsResult";
                default: return "";
            }
        }

        public static Enum StringToEnum(string strValue)
        {
            // Member names are mixed case, so the input is upper-cased and compared against
            // upper-case labels; "overwritefileexistsresult" yields OverwriteFileExistsResult.
            switch (strValue.ToUpper())
            {
                case "APPENDFILEEXISTSRESULT": return Enum.AppendFileExistsResult;
                case "OVERWRITEFILEEXISTSRESULT": return Enum.OverwriteFileExistsResult;
                case "CANCELFILEEXISTSRESULT": return Enum.CancelFileExistsResult;
                // Unrecognised or empty text gives AppendFileExistsResult, not
                // CancelFileExistsResult; a null string throws.
                default: return Enum.AppendFileExistsResult;
            }
        }
    }
}
