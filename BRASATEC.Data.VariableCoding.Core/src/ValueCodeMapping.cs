/*
 * Converts between a raw value and a 1-based fractional position in an ordered level list, and
 * back. ToCode finds the first level past the value and interpolates within that gap, or extends
 * the first or last gap when the value is outside the range. ToValue inverts this using the same
 * linear pieces, and both methods pass double.Epsilon through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Data.VariableCoding.Core
{
    public static class ValueCodeMapping
    {
        public static double ToCode(double value, IList<double> values)
        {
            if (value == double.Epsilon) return double.Epsilon;
            int code;
            var count = values.Count;
            // Direction comes from the first two levels only, so at least two levels are needed,
            // and equal first levels throw.
            if (values[0] < values[1])
            {
                for (code = 0; code < count; code++)
                {
                    if (values[code] > value)
                        break;
                }
            }
            else if (values[0] > values[1])
            {
                for (code = 0; code < count; code++)
                {
                    if (values[code] < value)
                        break;
                }
            }
            else
            {
                throw new Exception("Error: Values must be either ascending or descending.");
            }
            double valueCode;
            // With ascending [10, 20, 30], 25 stops at code 2, giving 2 + 5/10 = 2.5, and 20 gives
            // 2.0. 5 gives 1 - 5/10 = 0.5, and 35 reaches code 3 = count, giving 3.5.
            if (code == 0)
                valueCode = 1.0 - Math.Abs(values[0] - value) / Math.Abs(values[1] - values[0]);
            else if (code == count)
                valueCode = count + Math.Abs(value - values[count - 1]) / Math.Abs(values[count - 1] - values[count - 2]);
            else
                valueCode = code + Math.Abs(value - values[code - 1]) / Math.Abs(values[code] - values[code - 1]);
            return valueCode;
        }

        public static double ToValue(double code, IList<double> values)
        {
            if (code == double.Epsilon) return double.Epsilon;
            var count = values.Count;
            double m;
            double n;
            if (code < 1)
            {
                m = values[1] - values[0];
                n = values[0] - m;
            }
            else if (code > count)
            {
                m = values[count - 1] - values[count - 2];
                n = values[count - 1] - (m * count);
            }
            else
            {
                // For 2.5 with [10, 20, 30], below = 1 and above = 2, so m = 10 and n = 20 - 10 *
                // 2 = 0, giving 25. A whole-number code returns its level directly.
                var below = Convert.ToInt32(Math.Floor(code)) - 1;
                var above = Convert.ToInt32(Math.Ceiling(code)) - 1;
                if (below == above) 
                    return values[below];
                m = values[above] - values[below];
                n = values[below] - (m * (below + 1));
            }
            return (m * code) + n;
        }

        public static bool IsExtrapolatedValue(double value, IEnumerable<double> values) 
            => value != double.Epsilon && (value < values.Min() || value > values.Max());
    }
}
