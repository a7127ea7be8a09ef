using System.Collections.Generic;

namespace BRASATEC.Analysis.Mathematics.Core.Statistics
{
    /// <summary>
    /// <see cref="MathFunctions"/>' transformations as extensions in this namespace.
    /// </summary>
    public static class UtilityVectorExtensions
    {
        /// <inheritdoc cref="MathFunctions.ZeroCenter"/>
        public static double[] ZeroCenter(this IEnumerable<double> values)
        {
            return MathFunctions.ZeroCenter(values);
        }
    }
}
