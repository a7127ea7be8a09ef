using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Analysis.Cluster.Core
{
    /// <summary>
    /// How far apart two clusters are, measured from their own frame.
    /// </summary>
    public sealed class ClusterPairSeparation
    {
        /// <summary>
        /// The two clusters, by their group index.
        /// </summary>
        public int ClusterA { get; set; }

        /// <summary>
        /// Always the higher-numbered cluster of the pair; ClusterA is always the lower one.
        /// </summary>
        public int ClusterB { get; set; }

        /// <summary>
        /// The straight-line (Euclidean) distance between the two centroids.
        /// </summary>
        public double CentroidDistance { get; set; }

        /// <summary>
        /// The pooled spread of the clusters, measured along the direction joining their
        /// centroids: the standard deviation of the pooled within-cluster covariance along
        /// that direction. Comparable to a per-axis standard deviation.
        /// </summary>
        public double AxisSpread { get; set; }

        /// <summary>
        /// <see cref="CentroidDistance"/> divided by <see cref="AxisSpread"/>.
        /// 0 = coincident cluster centers, 1 = centers one standard deviation apart.
        /// </summary>
        public double AxisSeparationRatio { get; set; }

        /// <summary>
        /// <see cref="CentroidDistance"/> as a multiple of the radius of the whole sample
        /// (the typical distance from a record to its own cluster's centroid).
        /// </summary>
        public double FullSpaceSeparation { get; set; }

        /// <summary>
        /// Mahalanobis distance between the centroids, using the pooled
        /// within-cluster covariance. Rotation- and scale-invariant, so directly
        /// comparable across different runs and different variable sets.
        /// </summary>
        /// <remarks>
        /// NaN when the pooled covariance matrix cannot be inverted, which happens
        /// whenever some pair of variables is almost perfectly correlated or one variable
        /// is constant. The other metrics still hold.
        /// </remarks>
        public double MahalanobisDistance { get; set; }
    }

    public sealed class ClusterSeparationResult
    {
        /// <summary>
        /// Number of basis variables the separation was measured in (the basis dimension p).
        /// </summary>
        public int Dimensions { get; set; }

        /// <summary>
        /// The number of non-empty clusters.
        /// <see cref="ClusterPairSeparation.AxisSeparationRatio"/> is comparable between
        /// solutions only when this is equal.
        /// </summary>
        public int ClusterCount { get; set; }

        /// <summary>
        /// The radius of the whole sample: the square root of the trace of the pooled
        /// within-cluster covariance matrix.
        /// </summary>
        public double ClusterRadius { get; set; }

        /// <summary>
        /// Pairs iterate the unordered cluster pairs {i, j} with i &lt; j,
        /// ordered by ascending index of the first cluster and then of the second.
        /// </summary>
        public IReadOnlyList<ClusterPairSeparation> Pairs { get; set; } = Array.Empty<ClusterPairSeparation>();

        public double MinAxisSeparationRatio { get; set; } = double.NaN;

        public double MedianAxisSeparationRatio { get; set; } = double.NaN;

        public double MinFullSpaceSeparation { get; set; } = double.NaN;

        public double MedianFullSpaceSeparation { get; set; } = double.NaN;

        public double MinMahalanobisDistance { get; set; } = double.NaN;

        public double MedianMahalanobisDistance { get; set; } = double.NaN;

        public bool HasPairs => Pairs.Count > 0;
    }

    /// <summary>
    /// Assesses how distinctly separated the clusters of a solution have become: for
    /// every pair of clusters, the straight-line distance between their centroids,
    /// and that distance expressed in three ways, each answering a different
    /// question.
    /// </summary>
    /// <remarks>
    /// Each pair gets three measures, because each answers a question the other two do
    /// not. Centroid distance measured against the sample radius: is the gap large compared to
    /// the within-cluster spread of the whole data? See <see cref="ClusterPairSeparation.FullSpaceSeparation"/>.
    /// Centroid distance measured along the direction that joins the two clusters: is the
    /// gap large compared to how much the clusters vary about their centers in that direction?
    /// See <see cref="ClusterPairSeparation.AxisSeparationRatio"/>. The Mahalanobis distance between
    /// the two centroids: is the gap large compared to the covariance of the
    /// pooled within-cluster cloud? See <see cref="ClusterPairSeparation.MahalanobisDistance"/>. It
    /// distinguishes two directions that the centroid distance alone cannot, because the pooled
    /// covariance says exactly how much scatter the cluster's cloud carries in that direction.
    /// </remarks>
    public static class ClusterSeparation
    {
        /// <summary>
        /// Adds this much to the diagonal of the pooled covariance matrix before
        /// inverting it: a ridge term relative to the matrix's own mean diagonal.
        /// It does only one thing: keeps the inversion from failing on a matrix that
        /// is singular or almost singular in floating point.
        /// </summary>
        private const double Ridge = 1e-9;

        /// <summary>
        /// Computes the separation measures for a finished solution, working entirely in
        /// the basis (clustering-variable) space.
        /// </summary>
        public static ClusterSeparationResult Compute(IClusteringDataProvider provider, GroupMembership membership, int groupCount)
        {
            if (provider == null)
            {
                throw new ArgumentNullException(nameof(provider));
            }

            if (membership == null)
            {
                throw new ArgumentNullException(nameof(membership));
            }

            // Rows are shared with the provider, not copied; the computation below only reads
            // them.
            int recordCount = provider.Count;
            double[][] data = new double[recordCount][];
            int[] labels = new int[recordCount];
            for (int i = 0; i < recordCount; i++)
            {
                data[i] = provider[i].Variables;
                // Membership is read by record position, so it must be in the same order as the
                // provider's records.
                labels[i] = membership[i];
            }

            return Compute(data, labels, groupCount);
        }

        /// <summary>
        /// The pairwise separation geometry of a labelled sample.
        /// </summary>
        public static ClusterSeparationResult Compute(IReadOnlyList<double[]> data, IReadOnlyList<int> labels, int groupCount)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            if (labels == null)
            {
                throw new ArgumentNullException(nameof(labels));
            }

            // Labels are matched to rows by position, so both lists must be the same length.
            if (data.Count != labels.Count)
            {
                throw new ArgumentException("Data and labels must have the same length.");
            }

            int n = data.Count;
            // An empty sample has zero dimensions, which leads to the early return with no pairs.
            int dimension = n > 0 ? data[0].Length : 0;
            ClusterSeparationResult result = new ClusterSeparationResult { Dimensions = dimension };

            // Group the records by the cluster they were assigned to; unassigned (negative)
            // labels are skipped. Empty clusters have no centroid and therefore no distance,
            // so they are not in the set. Clusters keep their own numbers rather than being
            // reindexed, so the same cluster carries the same number from one solution to
            // the next.
            Dictionary<int, List<int>> byCluster = new Dictionary<int, List<int>>();
            for (int record = 0; record < n; record++)
            {
                int cluster = labels[record];
                if (cluster < 0)
                {
                    continue;
                }

                if (!byCluster.TryGetValue(cluster, out List<int>? members))
                {
                    members = new List<int>();
                    byCluster[cluster] = members;
                }

                members.Add(record);
            }

            // Sorting the cluster numbers gives Pairs its documented ascending order.
            List<int> clusters = byCluster.Keys.OrderBy(c => c).ToList();
            result.ClusterCount = clusters.Count;

            // Each cluster's centroid uses up one degree of freedom: 10 records in 3 clusters
            // leave 7.
            int withinClusterDegreesOfFreedom = byCluster.Values.Sum(m => m.Count) - clusters.Count;
            // Returns with ClusterCount set but no pairs, so every summary stays NaN.
            if (clusters.Count < 2 || dimension == 0 || withinClusterDegreesOfFreedom < 1)
            {
                // One cluster has no pair to measure the gap between, and with no
                // within-cluster degrees of freedom there is no pooled spread to measure
                // it against, so no pairwise metric can be computed here.
                return result;
            }

            // Each cluster's centroid: the mean of the records assigned to it.
            Dictionary<int, double[]> centroids = new Dictionary<int, double[]>();
            foreach (int cluster in clusters)
            {
                double[] centroid = new double[dimension];
                List<int> members = byCluster[cluster];
                foreach (int record in members)
                {
                    double[] point = data[record];
                    for (int variable = 0; variable < dimension; variable++)
                    {
                        centroid[variable] += point[variable];
                    }
                }

                for (int variable = 0; variable < dimension; variable++)
                {
                    // Never divides by zero, because only clusters with at least one member are in
                    // byCluster.
                    centroid[variable] /= members.Count;
                }

                centroids[cluster] = centroid;
            }

            // The pooled within-cluster scatter matrix: every record's own squared
            // deviation from its own cluster's centroid, added up per cluster, per pair of
            // variables. Dividing that by the within-cluster degrees of freedom gives the
            // pooled covariance matrix, the average covariance if every cluster shares one.
            // This and the centroids are the only facts this section needs from the data;
            // every distance below is computed from these two quantities alone.
            double[][] covariance = new double[dimension][];
            for (int i = 0; i < dimension; i++)
            {
                covariance[i] = new double[dimension];
            }

            foreach (int cluster in clusters)
            {
                double[] centroid = centroids[cluster];
                foreach (int record in byCluster[cluster])
                {
                    double[] point = data[record];
                    double[] deviation = new double[dimension];
                    for (int variable = 0; variable < dimension; variable++)
                    {
                        deviation[variable] = point[variable] - centroid[variable];
                    }

                    for (int row = 0; row < dimension; row++)
                    {
                        double deviationAtRow = deviation[row];
                        double[] covarianceRow = covariance[row];
                        // Only the upper triangle is accumulated; the lower one is mirrored after
                        // scaling, halving the work.
                        for (int column = row; column < dimension; column++)
                        {
                            covarianceRow[column] += deviationAtRow * deviation[column];
                        }
                    }
                }
            }

            double totalVariance = 0;
            for (int row = 0; row < dimension; row++)
            {
                for (int column = row; column < dimension; column++)
                {
                    // Dividing by the pooled degrees of freedom rather than n gives an unbiased
                    // pooled covariance.
                    covariance[row][column] /= withinClusterDegreesOfFreedom;
                    // Mirroring makes the matrix symmetric, which QuadraticForm and TryInvert
                    // expect.
                    covariance[column][row] = covariance[row][column];
                }

                totalVariance += covariance[row][row];
            }

            // The trace of the pooled covariance matrix is the total within-cluster variance;
            // its square root, R, is the radius of the whole sample.
            result.ClusterRadius = Math.Sqrt(Math.Max(totalVariance, 0));

            // The inverse of the pooled covariance matrix, for the Mahalanobis distances;
            // null when the matrix is numerically singular.
            double[][]? covarianceInverse = TryInvert(covariance, dimension);

            List<ClusterPairSeparation> pairs = new List<ClusterPairSeparation>();
            for (int i = 0; i < clusters.Count; i++)
            {
                for (int j = i + 1; j < clusters.Count; j++)
                {
                    double[] centroidA = centroids[clusters[i]];
                    double[] centroidB = centroids[clusters[j]];

                    double[] difference = new double[dimension];
                    double squaredDistance = 0;
                    for (int variable = 0; variable < dimension; variable++)
                    {
                        difference[variable] = centroidA[variable] - centroidB[variable];
                        squaredDistance += difference[variable] * difference[variable];
                    }

                    double distance = Math.Sqrt(squaredDistance);
                    ClusterPairSeparation pair = new ClusterPairSeparation
                    {
                        ClusterA = clusters[i],
                        ClusterB = clusters[j],
                        CentroidDistance = distance
                    };

                    // Coincident centroids have no direction; such a pair keeps distance 0 and the
                    // other measures at their default of 0.
                    if (distance > 0)
                    {
                        // The unit vector along the centroid-to-centroid direction, then the
                        // pooled within-cluster covariance's quadratic form
                        // T = D_hat' * Sigma * D_hat, then AxisSpread = sqrt(T), the
                        // pooled standard deviation along that direction.
                        double[] direction = new double[dimension];
                        for (int variable = 0; variable < dimension; variable++)
                        {
                            direction[variable] = difference[variable] / distance;
                        }

                        double directionVariance = QuadraticForm(direction, covariance);
                        pair.AxisSpread = Math.Sqrt(Math.Max(directionVariance, 0));
                        // Zero spread along the axis with a nonzero gap gives infinity rather than
                        // dividing by zero.
                        pair.AxisSeparationRatio = pair.AxisSpread > 0
                            ? distance / pair.AxisSpread
                            : double.PositiveInfinity;
                        // Compared against R rather than the spread along the axis:
                        // a centroid distance on the variables' own scale.
                        pair.FullSpaceSeparation = result.ClusterRadius > 0
                            ? distance / result.ClusterRadius
                            : double.PositiveInfinity;
                        // NaN when the inverse failed, so the Mahalanobis minimum and median can
                        // then be NaN while the other measures still hold.
                        pair.MahalanobisDistance = covarianceInverse != null
                            ? Math.Sqrt(Math.Max(QuadraticForm(difference, covarianceInverse), 0))
                            : double.NaN;
                    }

                    pairs.Add(pair);
                }
            }

            result.Pairs = pairs;
            // Min and Median include infinite and NaN pair values; pairs is never empty here,
            // because at least two clusters reached this point.
            result.MinAxisSeparationRatio = pairs.Min(p => p.AxisSeparationRatio);
            result.MedianAxisSeparationRatio = Median(pairs.Select(p => p.AxisSeparationRatio));
            result.MinFullSpaceSeparation = pairs.Min(p => p.FullSpaceSeparation);
            result.MedianFullSpaceSeparation = Median(pairs.Select(p => p.FullSpaceSeparation));
            result.MinMahalanobisDistance = pairs.Min(p => p.MahalanobisDistance);
            result.MedianMahalanobisDistance = Median(pairs.Select(p => p.MahalanobisDistance));

            return result;
        }

        /// <summary>
        /// The scalar v^T M v, one term at a time, summing over both indices.
        /// </summary>
        private static double QuadraticForm(double[] v, double[][] m)
        {
            // Assumes a square matrix with at least v.Length rows and columns.
            int n = v.Length;
            double result = 0;
            for (int row = 0; row < n; row++)
            {
                double[] mRow = m[row];
                double vRow = v[row];
                for (int column = 0; column < n; column++)
                {
                    result += vRow * mRow[column] * v[column];
                }
            }

            return result;
        }

        /// <summary>
        /// Inverts the pooled covariance matrix by Gauss-Jordan elimination with
        /// partial pivoting: the standard, numerically stable method, and the simplest to
        /// audit line by line, which matters here because this output is defended
        /// statistically, not just displayed. Returns null when the matrix is numerically
        /// singular, which the caller reports as a missing Mahalanobis distance rather than
        /// as an error, so the rest of the output is unaffected.
        /// </summary>
        private static double[][]? TryInvert(double[][] matrix, int n)
        {
            // The ridge is scaled to the matrix's own mean diagonal, so it stays
            // negligible relative to the matrix whatever the variables' scale.
            double meanDiagonal = 0;
            for (int i = 0; i < n; i++)
            {
                meanDiagonal += matrix[i][i];
            }

            // Never divides by zero here, because the caller returns early when the dimension is
            // 0.
            meanDiagonal /= n;
            // For a mean diagonal of 4 the ridge is 4e-9; a zero or negative mean diagonal falls
            // back to an absolute ridge of 1e-9.
            double ridge = Ridge * (meanDiagonal > 0 ? meanDiagonal : 1);

            // Augmented [A + ridge*I | I], reduced to [I | A^-1].
            double[][] augmented = new double[n][];
            for (int row = 0; row < n; row++)
            {
                augmented[row] = new double[2 * n];
                for (int column = 0; column < n; column++)
                {
                    augmented[row][column] = matrix[row][column];
                }

                augmented[row][row] += ridge;
                augmented[row][n + row] = 1;
            }

            for (int column = 0; column < n; column++)
            {
                // Pick the largest remaining entry in this column as the pivot, for
                // numerical stability.
                int pivotRow = column;
                double pivotMagnitude = Math.Abs(augmented[column][column]);
                for (int row = column + 1; row < n; row++)
                {
                    double candidate = Math.Abs(augmented[row][column]);
                    if (candidate > pivotMagnitude)
                    {
                        pivotMagnitude = candidate;
                        pivotRow = row;
                    }
                }

                // Even with the ridge, a pivot this small means the matrix cannot be inverted, so
                // it returns null.
                if (pivotMagnitude < 1e-300)
                {
                    return null;
                }

                // Swaps whole rows of the augmented matrix, so the right-hand identity block is
                // permuted along with them.
                if (pivotRow != column)
                {
                    double[] swap = augmented[column];
                    augmented[column] = augmented[pivotRow];
                    augmented[pivotRow] = swap;
                }

                // Normalize the pivot row, then eliminate this column everywhere else.
                double pivot = augmented[column][column];
                for (int entry = 0; entry < 2 * n; entry++)
                {
                    augmented[column][entry] /= pivot;
                }

                for (int row = 0; row < n; row++)
                {
                    if (row == column)
                    {
                        continue;
                    }

                    double factor = augmented[row][column];
                    // A column that is already zero needs no elimination, so the row is skipped.
                    if (factor == 0)
                    {
                        continue;
                    }

                    for (int entry = 0; entry < 2 * n; entry++)
                    {
                        augmented[row][entry] -= factor * augmented[column][entry];
                    }
                }
            }

            double[][] inverse = new double[n][];
            for (int row = 0; row < n; row++)
            {
                inverse[row] = new double[n];
                for (int column = 0; column < n; column++)
                {
                    // After reduction the right half holds the inverse of A plus the ridge, not of
                    // A exactly.
                    inverse[row][column] = augmented[row][n + column];
                }
            }

            return inverse;
        }

        private static double Median(IEnumerable<double> values)
        {
            // A NaN sorts first under OrderBy, so it can become the median.
            List<double> sorted = values.OrderBy(v => v).ToList();
            if (sorted.Count == 0)
            {
                return double.NaN;
            }

            int middle = sorted.Count / 2;
            // An even count averages the two middle values: for 1, 2, 4, 8 the median is (2 + 4) /
            // 2 = 3.
            return sorted.Count % 2 == 1
                ? sorted[middle]
                : (sorted[middle - 1] + sorted[middle]) / 2;
        }
    }
}
