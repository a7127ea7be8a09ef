/*
 * Measures distance between coordinate lists of equal length. The squared form sums squared
 * differences, and the plain form takes its root, so both share one length check.
 */
using System;
using System.Collections.Generic;

namespace BRASATEC.Analysis.Mathematics
{
    /// <summary>
    /// Distances between points given as coordinate vectors of the same length.
    /// </summary>
    public static class Functions
    {
        public static double EuclideanDistance(IList<double> a, IList<double> b)
        {
            return Math.Sqrt(EuclideanDistanceSquared(a, b));
        }

        public static double EuclideanDistanceSquared(IList<double> a, IList<double> b)
        {
            // Unequal lengths throw, and two empty lists give 0. For (0, 0) and (3, 4) the sum is
            // 9 + 16 = 25, so the distance is 5.
            if (a.Count != b.Count)
            {
                throw new ArgumentException("The points must have the same number of coordinates.");
            }

            double sum = 0.0;
            for (int i = 0; i < a.Count; i++)
            {
                double difference = a[i] - b[i];
                sum += difference * difference;
            }
            return sum;
        }
    }
}
