using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Analysis.Mathematics
{
    /// <summary>
    /// Element-wise transformations of utility vectors.
    /// </summary>
    public static class MathFunctions
    {
        /// <summary>
        /// The values less their mean, so they sum to zero.
        /// </summary>
        public static double[] ZeroCenter(this IEnumerable<double> values)
        {
            var valueArray = values.ToArray();
            if (valueArray.Length == 0)
            {
                return valueArray;
            }

            var mean = valueArray.Average();
            return valueArray.Select(v => v - mean).ToArray();
        }

        /// <summary>
        /// The exponential of each value.
        /// </summary>
        public static double[] Exp(this IEnumerable<double> values)
        {
            return values.Select(Math.Exp).ToArray();
        }

        /// <summary>
        /// The values divided by their sum, so they sum to one.
        /// </summary>
        public static double[] Normalize(this IEnumerable<double> values)
        {
            var valueArray = values.ToArray();
            var sum = valueArray.Sum();
            return valueArray.Select(v => v / sum).ToArray();
        }
    }
}
