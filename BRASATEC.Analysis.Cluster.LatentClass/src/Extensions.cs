/*
 * Builds random weight vectors by drawing uniform values and rescaling them so their entries sum
 * to one.
 */
using System;

namespace BRASATEC.Analysis.Cluster.LatentClass
{
    internal static class Extensions
    {
        public static double[] RandomNormalizedVector(this Random random, int length)
        {
            var vector = new double[length];
            var sum = 0d;

            for (var i = 0; i < length; i++)
            {
                vector[i] = random.NextDouble();
                sum += vector[i];
            }

            for (var i = 0; i < length; i++)
            {
                // Dividing by the total normalizes the draws, so 0.2 and 0.6 become 0.25 and 0.75.
                vector[i] /= sum;
            }

            return vector;
        }
    }
}
