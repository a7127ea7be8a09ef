using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace BRASATEC.Extensions.Core
{
    [ExcludeFromCodeCoverage]
    public static class ConvertExtensions
    {
        public static int ToInt32OrDefault(this string str, IFormatProvider formatter = null, int defaultvalue = 0)
        {
            // NumberStyles.Integer allows a sign and surrounding whitespace but no decimals or
            // group separators, so "1.5" or null returns defaultvalue.
            if (int.TryParse(str, NumberStyles.Integer, formatter ?? CultureInfo.InvariantCulture, out int result))
                return result;
            return defaultvalue;
        }

        public static int ToInt32OrDefault(this double d, int defaultvalue = 0)
        {
            // Convert.ToInt32 rounds ties to even: 2.5 gives 2 and 3.5 gives 4. NaN or an
            // out-of-range value throws, and the catch returns defaultvalue.
            try { return Convert.ToInt32(d); }
            catch { return defaultvalue; }
        }

        public static double ToDoubleOrDefault(this string str, IFormatProvider formatter = null, double defaultvalue = 0d)
        {
            // NumberStyles.Number accepts group separators and a decimal point but no exponent, so
            // "1e3" returns defaultvalue.
            if (double.TryParse(str, NumberStyles.Number, formatter ?? CultureInfo.InvariantCulture, out double result))
                return result;
            return defaultvalue;
        }

        public static double ToDoubleOrDefault(this object obj, double defaultvalue = 0d)
        {
            // A null obj converts to 0 without throwing. A non-convertible value is caught and
            // returns defaultvalue.
            try { return Convert.ToDouble(obj); }
            catch { return defaultvalue; }
        }

        public static double ToDoubleOrError(this string str, IFormatProvider formatter = null, string error = null)
        {
            if (double.TryParse(str, NumberStyles.Number, formatter ?? CultureInfo.InvariantCulture, out double result))
                return result;
            // The exception message is the caller's error text.
            throw new Exception(error);

        }
    }
}
