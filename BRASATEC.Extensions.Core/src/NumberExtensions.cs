using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;

namespace BRASATEC.Extensions.Core
{
    /// <summary>
    /// Support for various number static functions.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class NumberExtensions
    {
        /// <summary>
        /// Determines whether a given floating-point number is valid or not;
        /// that is not infinity or NaN.
        /// </summary>
        /// <param name="value">The floating-point number to me tested.</param>
        /// <returns>True if the number is valid; otherwise false.</returns>
        public static bool IsValid(this double value)
        {
            return !(double.IsNaN(value) || double.IsInfinity(value));
        }

        /// <summary>
        /// Bounds the number parameter to be between the max and min values.
        /// </summary>
        /// <param name="value">The number to bound.</param>
        /// <param name="min">The minimum value permitted.</param>
        /// <param name="max">The maximum value permitted.</param>
        /// <returns>The bounded number.</returns>
        public static double Bound(this double value, double min, double max)
        {
            // No check is made that min is at most max. If min is greater than max, a value below
            // min returns min and any other value returns max.
            if (value < min) { return min; }
            else if (value > max) { return max; }
            else { return value; }
        }

        /// <summary>
        /// Bounds the number parameter to be between the max and min values.
        /// </summary>
        /// <param name="value">The number to bound.</param>
        /// <param name="min">The minimum value permitted.</param>
        /// <param name="max">The maximum value permitted.</param>
        /// <returns>The bounded number.</returns>
        public static int Bound(this int value, int min, int max)
        {
            if (value < min) { return min; }
            else if (value > max) { return max; }
            else { return value; }
        }

        /// <summary>
        /// Gets the precision of a floating-point number.
        /// </summary>
        /// <param name="value">The number to interrogate.</param>
        /// <returns>The number of significant digits.</returns>
        public static int GetPrecision(this double value)
        {
            // This converts to decimal and reads the scale from bits 16 to 23 of the flags word.
            // That is the count of digits after the decimal point, for example 2 for 1.25. Values
            // outside the decimal range throw OverflowException.
            return (decimal.GetBits((decimal)value)[3] >> 16) & 0x000000FF;
        }

        /// <summary>
        /// Finds the ceiling according to a multiple.
        /// </summary>
        /// <param name="value">The number to ceil.</param>
        /// <param name="multiple">The multiple to ceil on (deafult = 1).</param>
        /// <returns>The ceiling if the number is positive; otherwise, the ceiling of the negative.</returns>
        public static double Ceiling(this double value, double multiple = 1)
        {
            // The ceiling is taken of the value in multiples. For example, with multiple 1, -1.2
            // gives -1, 1.2 gives 2, and 1.7 gives 2.
            return Math.Ceiling(value / multiple) * multiple;
        }

        /// <summary>
        /// Finds the floor according to a multiple.
        /// </summary>
        /// <param name="value">The number to floor.</param>
        /// <param name="multiple">The multiple to floor on (deafult = 1).</param>
        /// <returns>The floor if the number is positive; otherwise, the floor of the negative.</returns>
        public static double Floor(this double value, double multiple = 1)
        {
            // The value in multiples is used the same way as in Ceiling. For example, -1.2 gives
            // -2, 1.7 gives 1, and 0.2 gives 0.
            return Math.Floor(value / multiple) * multiple;
        }

        /// <summary>
        /// Checks if two doubles are equal
        /// </summary>
        /// <param name="a">Double 1</param>
        /// <param name="b">Double 2</param>
        /// <param name="delta">Delta of precision</param>
        /// <returns>True if the doubles differ by less than the delta.</returns>
        public static bool AlmostEquals(this double a, double b, double delta = 0.0000000001)
        {
            // The comparison is strict, so a difference exactly equal to delta counts as not
            // equal.
            return Math.Abs(a - b) < delta;
        }

        /// <summary>
        /// Returns if the double is rounded to the nearest multiple.
        /// </summary>
        /// <param name="a">Double to Round</param>
        /// <param name="multiple">Time to multiple by</param>
        /// <returns>Rounded Double Value</returns>
        public static double RoundToNearest(this double a, double multiple)
        {
            // Math.Round uses banker's rounding. For example, 2.5 with multiple 1 gives 2, and 7.5
            // with multiple 5 gives 10.
            return Math.Round(a / multiple) * multiple;
        }

        /// <summary>
        /// Determines if a is between b and c.
        /// </summary>
        /// <param name="a">double to check</param>
        /// <param name="b">first double (inclusive)</param>
        /// <param name="c">second double (inclusive)</param>
        /// <returns>If a is between b and c.</returns>
        public static bool IsBetween(this double a, double b, double c)
        {
            // The two bounds may be given in either order. Both ends are inclusive.
            return a >= Math.Min(b, c) && a <= Math.Max(b, c);
        }

        /// <summary>
        /// Determines if a is between b and c.
        /// </summary>
        /// <param name="a">integer to check</param>
        /// <param name="b">first integer (inclusive)</param>
        /// <param name="c">second integer (inclusive)</param>
        /// <returns>If a is between b and c.</returns>
        public static bool IsBetween(this int a, int b, int c)
        {
            return a >= Math.Min(b, c) && a <= Math.Max(b, c);
        }

        /// <summary>
        /// Multiplies everything in the set together (i.e. [1,2,3] would result in 6)
        /// </summary>
        /// <param name="collection">A collection of items.</param>
        /// <returns>The product of all items in the set.</returns>
        public static double Product(this IEnumerable<double> collection)
        {
            // The product starts at 1.0, so an empty collection gives 1.
            double product = 1.0;
            foreach (var current in collection)
            {
                product *= current;
            }
            return product;
        }

        /// <summary>
        /// Multiplies everything in the set together (i.e. [1,2,3] would result in 6)
        /// </summary>
        /// <param name="collection">A collection of items.</param>
        /// <returns>The product of all items in the set.</returns>
        public static double Product(this IEnumerable<int> collection)
        {
            // The running product is a double, so large products of ints do not wrap as int would.
            // Past 2^53 they lose precision instead.
            double product = 1.0;
            foreach (var current in collection)
            {
                product *= current;
            }
            return product;
        }

        /// <summary>
        /// Removes the scientific notation from a number and provides a format
        /// that retains 15 "?" characters.
        /// </summary>
        /// <param name="d">The double precision number to convert.</param>
        /// <param name="formatProvider">A format provider.</param>
        /// <returns>A number converted into a string with no scientific notation.</returns>
        public static string NoScientificNotation(this double d, IFormatProvider formatProvider = null)
        {
            // NaN is written as "0". Up to 16 decimal places are kept, and trailing zeros after
            // the point are dropped.
            return formatProvider != null ?
                (!double.IsNaN(d) ? d.ToString("#####0.################", formatProvider) : "0")
                : (!double.IsNaN(d) ? d.ToString("#####0.################") : "0");
        }

        /// <summary>
        /// Removes the scientific notation from a number and provides a format
        /// that retains 15 "?" characters.
        /// </summary>
        /// <param name="d">The double precision number to convert.</param>
        /// <param name="includeSeparator">Whether or not a separator should be included.</param>
        /// <param name="formatProvider">A format provider.</param>
        /// <returns>A number converted into a string with no scientific notation.</returns>
        public static string NoScientificNotation(this double d, bool includeSeparator, IFormatProvider formatProvider)
        {
            if (!includeSeparator)
            { return NoScientificNotation(d, formatProvider); }

            // The group separator comes from formatProvider. When formatProvider is null, the
            // current culture is used.
            return !double.IsNaN(d) ?
                d.ToString("#,##0.################", formatProvider) : "0";
        }

        /// <summary>
        /// Creates a friendly string based on the floating-point number to a specified
        /// amount of significant digits.
        /// </summary>
        /// <param name="d">The number to friendly up.</param>
        /// <param name="digits">The number of digits to represent.</param>
        /// <param name="formatProvider">A format provider.</param>
        /// <returns>A friendly string version of the number.</returns>
        public static string ToFriendlyString(this double d, int digits = 15, IFormatProvider formatProvider = null)
        {
            // NaN returns the default text for the value and skips the trimming below.
            if (double.IsNaN(d))
            { return d.ToString(); }

            string returnString;
            if (formatProvider != null)
            {
                var cultureInfo = formatProvider as System.Globalization.CultureInfo;
                if (cultureInfo != null)
                {
                    // Trailing zeros are trimmed, and then a trailing first character of the
                    // decimal separator. For example, 2.500 gives "2.5", and 3.000 gives "3".
                    returnString = d.ToString("F" + digits.ToString(), cultureInfo);
                    if (digits > 0)
                        returnString = returnString
                            .TrimEnd(new[] { '0' })
                            .TrimEnd(new[] { cultureInfo.NumberFormat.NumberDecimalSeparator[0] });
                    // If a separator is still at the end after trimming, a "0" is added so the
                    // text does not end in the separator.
                    if (returnString.EndsWith(cultureInfo.NumberFormat.NumberDecimalSeparator))
                        returnString = returnString + "0";
                }
                else
                {
                    // A provider that is not a CultureInfo is not asked for its separator. Only
                    // "." is checked, so "2.000" keeps its "." and becomes "2.0".
                    returnString = d.ToString("F" + digits.ToString(), formatProvider);
                    if (digits > 0)
                        returnString = returnString.TrimEnd(new[] { '0' });
                    if (returnString.EndsWith("."))
                        returnString = returnString + "0";
                }
            }
            else
            {
                // This uses the current culture. With a comma separator, "2,000" trims to "2," and
                // gets no "0", because only "." is checked.
                returnString = d.ToString("F" + digits.ToString());
                if (digits > 0)
                    returnString = returnString.TrimEnd(new[] { '0' });
                if (returnString.EndsWith("."))
                    returnString = returnString + "0";
            }

            return returnString;
        }

        /// <summary>
        /// Creates a friendly string based on the floating-point number to a specified
        /// amount of significant digits.
        /// </summary>
        /// <param name="f">The number to friendly up.</param>
        /// <param name="digits">The number of digits to represent.</param>
        /// <param name="formatProvider">A format provider.</param>
        /// <returns>A friendly string version of the number.</returns>
        public static string ToFriendlyString(this float f, int digits = 15, IFormatProvider formatProvider = null)
        {
            // The float is widened to double for the NaN check.
            if (double.IsNaN(f))
            { return f.ToString(); }

            string returnString;
            if (formatProvider != null)
            {
                var cultureInfo = formatProvider as System.Globalization.CultureInfo;
                if (cultureInfo != null)
                {
                    returnString = f.ToString("F" + digits.ToString(), cultureInfo);
                    if (digits > 0)
                        returnString = returnString
                            .TrimEnd(new[] { '0' })
                            .TrimEnd(new[] { cultureInfo.NumberFormat.NumberDecimalSeparator[0] });
                    if (returnString.EndsWith(cultureInfo.NumberFormat.NumberDecimalSeparator))
                        returnString = returnString + "0";
                }
                else
                {
                    returnString = f.ToString("F" + digits.ToString(), formatProvider);
                    if (digits > 0)
                        returnString = returnString.TrimEnd(new[] { '0' });
                    if (returnString.EndsWith("."))
                        returnString = returnString + "0";
                }
            }
            else
            {
                returnString = f.ToString("F" + digits.ToString());
                if (digits > 0)
                    returnString = returnString.TrimEnd(new[] { '0' });
                if (returnString.EndsWith("."))
                    returnString = returnString + "0";
            }

            return returnString;
        }

        /// <summary>
        /// Converts any arbitrary positive or negative integer and converts the
        /// string based on how it ends with "th", "rd", and "nd".
        /// </summary>
        /// <param name="num">The number to numeralize.</param>
        /// <returns>A numeralized string of the number.</returns>
        public static string ToOrdinalString(this int num)
        {
            // Zero and negative numbers get no suffix
            if (num <= 0)
            { return num.ToString(); }

            // The teens 11-13 always end with "th"
            switch (num % 100) { case 11: case 12: case 13: return num.ToString() + "th"; }

            // Detect the various characters
            switch (num % 10)
            {
                // For example, 21 gives "21st" and 101 gives "101st". The teens were handled
                // above, so 111 gives "111th".
                case 1: return num.ToString() + "st";
                case 2: return num.ToString() + "nd";
                case 3: return num.ToString() + "rd";
                default: return num.ToString() + "th";
            }
        }
    }
}
