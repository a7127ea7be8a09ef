/*
 * Estimates how strongly a point set tends to cluster by comparing nearest-neighbour distances
 * from sampled data rows with those from uniform random points in the data's bounding box. Compute
 * validates its input, shuffles row indices to pick n rows, and draws n random points within each
 * column's range. It then passes every sampled and random point through NearestNeighborDistance
 * against the full data and combines the two distance sums. The random generator is unseeded, so
 * repeated calls on the same data give different results.
 */
using System;
using System.Linq;

namespace BRASATEC.Analysis.Cluster.Core
{
    public class HopkinsStatistic
    {
        public static double Compute(double[,] data, int n)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));

            int numPoints = data.GetLength(0);
            if (numPoints <= 1)
                throw new InvalidOperationException("Data must contain at least two points.");

            if (n <= 0)
                throw new ArgumentException("Sample size 'n' must be positive.", nameof(n));

            if (n > numPoints)
                throw new ArgumentException("Sample size 'n' cannot exceed the number of points in the dataset.", nameof(n));

            int numDimensions = data.GetLength(1);
            var random = new Random();

            // Randomly sample 'n' points from data             

            var randomIndices = Enumerable.Range(0, numPoints).OrderBy((x) => { return random.Next(); }).Take(n).ToArray();

            var sampledPoints = new double[n, numDimensions];
            for (int i = 0; i < n; i++)
            {
                for (int dim = 0; dim < numDimensions; dim++)
                {
                    sampledPoints[i, dim] = data[randomIndices[i], dim];
                }
            }

            // Generate 'n' random points within the same range as 'data' 

            var randomPoints = new double[n, numDimensions];

            for (int i = 0; i < numDimensions; i++)
            {
                // The 2-D array enumerates row by row, so index % numDimensions picks column i;
                // with 3 columns, flat indices 1, 4 and 7 belong to column 1.
                var min = data.Cast<double>().Where((x, index) => index % numDimensions == i).Min();
                var max = data.Cast<double>().Where((x, index) => index % numDimensions == i).Max();

                for (int j = 0; j < n; j++)
                {
                    // Scales NextDouble's [0, 1) into [min, max) for each column; a constant
                    // column gives min for every random point.
                    randomPoints[j, i] = random.NextDouble() * (max - min) + min;
                }
            }

            // Calculate distances for sampled points and random points             

            var sampleDistances = new double[n];
            var randomDistances = new double[n];

            for (int i = 0; i < n; i++)
            {
                // The sampled point is itself in the data, so its own row is skipped when looking
                // for its nearest neighbour.
                sampleDistances[i] = NearestNeighborDistance(sampledPoints, data, i, randomIndices[i]);
                // Random points are not rows of data, so no row is skipped.
                randomDistances[i] = NearestNeighborDistance(randomPoints, data, i);
            }

            // Compute the Hopkins statistic 

            var sumSampleDistances = sampleDistances.Sum();
            var sumRandomDistances = randomDistances.Sum();

            // Ratio of the random-point distance sum to the total: a random sum of 6 and a sample
            // sum of 2 give 6 / 8 = 0.75, and values nearer 1 mean data rows sit closer to each
            // other than to random points.
            double H = sumRandomDistances / (sumRandomDistances + sumSampleDistances);

            return H;
        }

        /// <summary>
        /// Linear scan for the smallest Euclidean distance from row sampleIndex of samplePoints to
        /// any dataPoints row other than skipIndex; the default -1 matches no row.
        /// </summary>
        private static double NearestNeighborDistance(double[,] samplePoints, double[,] dataPoints, int sampleIndex, int skipIndex = -1)
        {
            int numPoints = dataPoints.GetLength(0);
            int numDimensions = dataPoints.GetLength(1);

            double minDistance = double.MaxValue;

            for (int i = 0; i < numPoints; i++)
            {
                if (i == skipIndex)
                    continue;

                double distance = 0.0;

                for (int dim = 0; dim < numDimensions; dim++)
                {
                    double diff = samplePoints[sampleIndex, dim] - dataPoints[i, dim];
                    distance += diff * diff;
                }

                distance = Math.Sqrt(distance);

                if (distance < minDistance)
                {
                    minDistance = distance;
                }
            }

            return minDistance;
        }
    }
}
