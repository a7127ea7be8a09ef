using System;
using System.Globalization;

namespace BRASATEC.ZaldeVia.Extensions
{
    /// <summary>
    /// Extensions to the Double type
    /// </summary>
    public static class DoubleExtensions
    {
        /// <summary>
        /// Determines whether the double has no decimal portion
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static bool HasNoDecimal(this double d)
        {
            // Only an exact zero remainder counts, e.g. 3.0 is whole but 3.0000001 is not; a
            // negative value with a fraction gives a negative remainder, so its magnitude is compared.
            return Math.Abs(d % 1) < double.Epsilon;
        }

        /// <summary>
        /// Determines whether the double has a decimal portion
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static bool HasDecimal(this double d)
        {
            return Math.Abs(d % 1) >= double.Epsilon;
        }

        /// <summary>
        /// Returns the double value as an 64-bit integer if there is no decimal component, otherwise returns the double value if there is a decimal portion
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static ValueType TryToLong(this double d)
        {
            // Returns a boxed long or a boxed double, so callers must check the runtime type.
            if (d.HasNoDecimal())
                return Convert.ToInt64(d);

            return d;
        }

        /// <summary>
        /// Returns the double value as an 32-bit integer if there is no decimal component, otherwise returns the double value if there is a decimal portion
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static ValueType TryToInt(this double d)
        {
            // Convert.ToInt32 throws OverflowException for whole values outside the Int32 range.
            if (d.HasNoDecimal())
                return Convert.ToInt32(d);

            return d;
        }

        /// <summary>
        /// Formats with a fixed number of decimals, then trims trailing zeros and a bare decimal
        /// point: 2.50 gives "2.5", 3.0 gives "3".
        /// </summary>
        public static string ToFloatingPointString(this double d, int digits = 15)
        {
            var formatted = d.ToString("F" + digits, CultureInfo.InvariantCulture);
            return digits > 0 ? formatted.TrimEnd('0')
                .TrimEnd(CultureInfo.InvariantCulture.NumberFormat.CurrencyDecimalSeparator[0]) : formatted;
        }
    }
}
