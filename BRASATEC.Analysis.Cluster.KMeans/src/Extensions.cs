using System;

namespace BRASATEC.Analysis.Cluster.KMeans
{
    internal static class Extensions
    {
        //random restarts sample a centroid uniformly inside the joint bounding box of the data -- not from
        //the data itself, so each restart explores empty space instead of baking in a tight existing group
        public static double[] GenerateCentroid(this Random random, int variableCount, double[] mins, double[] maxs)
        {
            double[] centroid = new double[variableCount];
            for (int i = 0; i < variableCount; i++)
            {
                centroid[i] = random.NextDouble() * (maxs[i] - mins[i]) + mins[i];
            }

            return centroid;
        }
    }
}
