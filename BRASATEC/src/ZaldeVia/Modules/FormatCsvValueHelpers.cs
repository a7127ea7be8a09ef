using System;
using System.Globalization;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Helper methods for CSV formatting of dates, numbers, and blank or null values.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [Obsolete("There are better ways to do this stuff")]
    static class FormatCsvValueHelpers
    {
        /// <summary>
        /// Formats a number of seconds since the Perl epoch as a general date/time string.
        /// </summary>
        public static string FormatCsvDateTime(string strAns)
        {
            // Values must be whole seconds within int range. Anything else throws from
            // Convert.ToInt32. The output follows the current culture's general format.
            var dateTime = DateTimeExtensions.PerlEpoch.AddSeconds(Convert.ToInt32(strAns));

            return dateTime.ToString("G");
        }
        /// <summary>
        /// A comma is read as a decimal point, so "3,5" with 2 places gives "3.50" under en-US. A
        /// thousands separator like "1,234.5" turns into a second point, fails to parse, and comes
        /// back unchanged.
        /// </summary>
        public static string FormatCsvNumber(string numberAsString, int decimalPlaces)
        {
            if (numberAsString.IndexOf(',') >= 0)
                numberAsString = numberAsString.Replace(",", ".");

            if (decimal.TryParse(numberAsString, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal decval))
            {
                // The input is parsed with the invariant culture and written with the current
                // culture, so the separator in the output follows the user's locale.
                return decval.ToString(string.Format("F{0}", decimalPlaces), CultureInfo.CurrentCulture);
            }

            return numberAsString;
        }

        public static string FormatCsvString(string strAns)
        {
            // Quoting follows the usual CSV rule: embedded quotes are doubled, so a"b becomes
            // "a""b".
            if (strAns.IndexOfAny(new char[] { ',', '\"', '\r', '\n' }) != -1)    //need to protect CR or LF because
                                                                                  //they represent the newline
                                                                                  //code on all platforms.
                return "\"" + strAns.Replace("\"", "\"\"") + "\"";

            return strAns;
        }

        /// <summary>
        /// Null and DBNull both give null. Values that look numeric are written with 15 decimal
        /// places, so 2 becomes "2.000000000000000".
        /// </summary>
        public static string FormatForCSV(object value)
        {
            if (value == System.DBNull.Value) return null;

            if (value == null) return null;

            if (NumericHelpers.IsDouble(value.ToString(), false)) return FormatCsvNumber(value.ToString(), 15);

            return FormatCsvString(value.ToString());
        }
    }
}
