/*
 * Turns a combination of export file-type flags into one string of file extensions joined by "; ".
 */
using System;

namespace BRASATEC.ZaldeVia.Modules
{
    public static class EMaskedExportFileTypes
    {
        [Flags]
        public enum Enum
        {
            NONE = 0,
            CSV = 1,
            SPSS = 2,
            TAB = 4,
            EXCEL = 8,
            EXCEL2007 = 16
        };

        /// <summary>
        /// Extensions always come out in the fixed order .csv, .xlsx, .sav, .tab, whatever order
        /// the flags were combined in. For example, TAB | CSV (value 5) gives ".csv; .tab", and
        /// NONE gives an empty string.
        /// </summary>
        public static string EnumToMaskedString(Enum enumValue)
        {
            string extensions = "";
            string separator = "";

            if (enumValue.HasFlag(Enum.CSV))
            {
                extensions += ".csv";
                // The separator stays empty until the first extension has been written, so the
                // result never starts with "; ".
                separator = "; ";
            }

            if (enumValue.HasFlag(Enum.EXCEL2007))
            {
                extensions += separator + ".xlsx";
                separator = "; ";
            }

            if (enumValue.HasFlag(Enum.SPSS))
            {
                extensions += separator + ".sav";
                separator = "; ";
            }

            if (enumValue.HasFlag(Enum.TAB))
            {
                extensions += separator + ".tab";
                separator = "; ";
            }

            return extensions;
        }
    }
}
