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
            var array = values.ToArray();
            if (array.Length == 0)
            {
                return array;
            }

            var mean = array.Average();
            return array.Select(v => v - mean).ToArray();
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
            var array = values.ToArray();
            var sum = array.Sum();
            return array.Select(v => v / sum).ToArray();
        }
    }
}
