using System;

namespace BRASATEC.Analysis.Mathematics
{
    /// <summary>
    /// The number of ways to choose k of n things.
    /// </summary>
    public static class BinomialCoefficient
    {
        /// <summary>
        /// n choose k; 0 when k is negative or larger than n. For example, 5 choose 3 is 10.
        /// </summary>
        /// <exception cref="OverflowException">The result does not fit a long.</exception>
        public static long Compute(int n, int k)
        {
            if (k < 0 || k > n)
            {
                return 0;
            }

            k = Math.Min(k, n - k);
            long result = 1;
            for (int i = 1; i <= k; i++)
            {
                // result * (n - k + i) is always divisible by i at this step.
                result = checked(result * (n - k + i)) / i;
            }
            return result;
        }
    }
}
