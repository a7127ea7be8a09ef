/*
 * Computes silhouette widths, which show how much nearer each labelled point sits to its own
 * cluster than to the nearest other cluster. The provider overload copies each record's Variables
 * and its GroupMembership label by index, then defers to the array overload. That overload groups
 * indices by label, scores each point with MeanDistanceToCluster over Euclidean distances, and
 * gathers per-point values, per-cluster means and an overall mean into a SilhouetteResult. Cost
 * grows with the square of the point count.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Analysis.Cluster.Core
{
    public sealed class SilhouettePoint
    {
        /// <summary>
        /// Position of the point in the input data, not its place in the sorted result.
        /// </summary>
        public int Index { get; set; }
        public int Cluster { get; set; }
        public double Silhouette { get; set; }
    }

    /// <summary>
    /// Upstream silhouette module.  Normally invoked by 'Reporting.rpt_sil_write' with calls to 'Silhouette'.
    /// </summary>
    public sealed class SilhouetteResult
    {
        public IReadOnlyList<SilhouettePoint> Points { get; set; } = Array.Empty<SilhouettePoint>();
        public IReadOnlyDictionary<int, double> ClusterAverages { get; set; } = new Dictionary<int, double>();
        public double OverallAverage { get; set; }
        public bool HasPoints => Points.Count > 0;
    }

    public static class SilhouetteCalculator
    {
        public static SilhouetteResult Compute(IClusteringDataProvider provider, GroupMembership membership)
        {
            if (provider == null)
                throw new ArgumentNullException(nameof(provider));

            if (membership == null)
                throw new ArgumentNullException(nameof(membership));

            var count = provider.Count;
            var data = new double[count][];
            var labels = new int[count];

            for (var i = 0; i < count; i++)
            {
                data[i] = provider[i].Variables;
                // The GroupMembership indexer reads a ConcurrentDictionary, so every index from 0
                // to count - 1 must have a label, or a KeyNotFoundException is thrown.
                labels[i] = membership[i];
            }

            return Compute(data, labels);
        }

        public static SilhouetteResult Compute(IReadOnlyList<double[]> data, IReadOnlyList<int> labels)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));

            if (labels == null)
                throw new ArgumentNullException(nameof(labels));

            if (data.Count != labels.Count)
                throw new ArgumentException("Data and labels must have the same length.");

            var clusters = new Dictionary<int, List<int>>();

            for (var i = 0; i < data.Count; i++)
            {
                // Negative labels, such as the -1 that GroupMembership.Relabel treats as
                // unassigned, keep the point out of every cluster and out of the result.
                if (labels[i] < 0)
                    continue;

                if (!clusters.TryGetValue(labels[i], out var members))
                {
                    members = new List<int>();
                    clusters[labels[i]] = members;
                }

                members.Add(i);
            }

            var result = new SilhouetteResult();
            // With no labelled points the default result has no points, empty averages and an
            // overall average of 0.
            if (clusters.Count == 0)
                return result;

            var clusterIds = clusters.Keys.OrderBy((c) => c).ToList();
            var points = new List<SilhouettePoint>();

            foreach (var cluster in clusterIds)
            {
                var members = clusters[cluster];

                foreach (var idx in members)
                {
                    var intra = 0d;
                    // With a single cluster there is no other cluster to compare against, so every
                    // silhouette stays 0.
                    if (clusterIds.Count > 1)
                    {
                        // Mean distance to the point's own cluster, leaving the point itself out;
                        // a singleton cluster gives 0.
                        var innerDist = MeanDistanceToCluster(data, idx, members, true);
                        var innerMin = double.PositiveInfinity;

                        foreach (var other in clusterIds)
                        {
                            if (other == cluster)
                                continue;

                            var dist = MeanDistanceToCluster(data, idx, clusters[other], false);
                            if (dist < innerMin)
                                innerMin = dist;
                        }

                        var maxDist = Math.Max(innerDist, innerMin);
                        if (maxDist > 0d && !double.IsInfinity(innerMin))
                        {
                            // Example: an own-cluster mean of 1 and a nearest other-cluster mean
                            // of 3 give (3 - 1) / 3 ≈ 0.67, and a singleton whose nearest mean is
                            // 2 gives (2 - 0) / 2 = 1. If both means are 0, the value stays 0.
                            intra = (innerMin - innerDist) / maxDist;
                        }
                    }

                    points.Add(new SilhouettePoint
                    {
                        Index = idx,
                        Cluster = cluster,
                        Silhouette = intra
                    });
                }
            }

            // Sorted by cluster label, then from the widest silhouette down within each cluster.
            result.Points = points.OrderBy((p) => p.Cluster).ThenByDescending((p) => p.Silhouette).ToList();
            result.ClusterAverages = points.GroupBy((p) => p.Cluster)
                .ToDictionary((g) => g.Key, (g) => g.Average((p) => p.Silhouette));
            // Averages cover assigned points only; unlabelled points add nothing.
            result.OverallAverage = points.Count > 0 ? points.Average((p) => p.Silhouette) : 0d;

            return result;
        }

        private static double MeanDistanceToCluster(IReadOnlyList<double[]> data, int from, List<int> members, bool excludeSelf)
        {
            var origin = data[from];
            var sum = 0d;
            var count = 0;

            foreach (var idx in members)
            {
                if (excludeSelf && idx == from)
                    continue;

                sum += EuclideanDistance(origin, data[idx]);
                count++;
            }

            // When no members are counted, as for a singleton with excludeSelf, the result is 0
            // rather than a division by zero.
            if (count <= 0)
                return 0d;

            return sum / count;
        }

        private static double EuclideanDistance(double[] a, double[] b)
        {
            var sum = 0d;
            // Iterates over a's length, so b must have at least as many elements.
            for (var i = 0; i < a.Length; i++)
            {
                var diff = a[i] - b[i];
                sum += diff * diff;
            }

            return Math.Sqrt(sum);
        }
    }
}
