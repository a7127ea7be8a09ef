/*
 * Holds the working state of agglomerative clustering: a fixed array of cluster slots, an active
 * flag per slot and a full symmetric matrix of pairwise linkage distances. The constructor fills
 * the matrix once, and the caller then alternates FindClosestPair and Merge. Each merge folds one
 * slot into another and recomputes only the survivor's row and column. Slots are never removed or
 * moved, so indexes stay valid for the whole run and inactive slots are simply skipped.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using BRASATEC.Analysis.Cluster.Core;
using BRASATEC.Analysis.Mathematics;

namespace BRASATEC.Analysis.Cluster.Hierarchical
{
    internal sealed class DistanceMatrix
    {
        private readonly IClusterEngineConfiguration _engineConfiguration;

        private readonly HCluster[] _clusters;
        private readonly bool[] _active;
        /// <summary>
        /// Jagged n-by-n array kept symmetric; the diagonal stays 0 and is never read, and entries
        /// of inactive slots are left stale rather than cleared.
        /// </summary>
        private readonly double[][] _distances;
        private int _activeCount;

        public DistanceMatrix(IList<HCluster> clusters, IClusterEngineConfiguration engineConfiguration)
        {
            _engineConfiguration = engineConfiguration;

            int clusterCount = clusters.Count;
            _clusters = new HCluster[clusterCount];
            _active = new bool[clusterCount];
            _distances = new double[clusterCount][];
            for (int rowIndex = 0; rowIndex < clusterCount; rowIndex++)
            {
                _clusters[rowIndex] = clusters[rowIndex];
                _active[rowIndex] = true;
                _distances[rowIndex] = new double[clusterCount];
            }

            _activeCount = clusterCount;

            // Each task fills the upper part of its own row and mirrors it into later rows, so no
            // two tasks write the same cell and no locking is needed.
            Parallel.For(0, clusterCount, new ParallelOptions { MaxDegreeOfParallelism = _engineConfiguration.MaxDegreeOfParallelism }, rowIndex =>
            {
                double[] rowDistances = _distances[rowIndex];
                for (int columnIndex = rowIndex + 1; columnIndex < clusterCount; columnIndex++)
                {
                    double distance = _clusters[rowIndex].Distance(_clusters[columnIndex]);
                    rowDistances[columnIndex] = distance;
                    _distances[columnIndex][rowIndex] = distance;
                }
            });
        }

        public int ActiveCount
        {
            get
            {
                return _activeCount;
            }
        }

        public IEnumerable<HCluster> ActiveClusters
        {
            get
            {
                for (int clusterIndex = 0; clusterIndex < _clusters.Length; clusterIndex++)
                {
                    if (_active[clusterIndex])
                    {
                        yield return _clusters[clusterIndex];
                    }
                }
            }
        }

        /// <summary>
        /// Returns the active pair with the smallest distance, with first &lt; second; if fewer
        /// than two slots are active it returns (-1, -1, double.MaxValue).
        /// </summary>
        public (int first, int second, double distance) FindClosestPair()
        {
            int activeClusterCount = _clusters.Length;
            object sync = new object();
            double bestDistance = double.MaxValue;
            int bestFirst = -1;
            int bestSecond = -1;

            // Each worker keeps its own best pair, and the final step combines them under the
            // lock; on equal distances the lower first index, then the lower second index, wins,
            // so ties between workers are settled by index rather than by which worker finishes
            // first.
            Parallel.For(
                0,
                activeClusterCount,
                new ParallelOptions { MaxDegreeOfParallelism = _engineConfiguration.MaxDegreeOfParallelism },
                () => (distance: double.MaxValue, first: -1, second: -1),
                (i, state, local) =>
                {
                    if (!_active[i])
                    {
                        return local;
                    }

                    double[] rowDists = _distances[i];
                    for (int j = i + 1; j < activeClusterCount; j++)
                    {
                        if (_active[j])
                        {
                            double d = rowDists[j];
                            if (d < local.distance)
                            {
                                local = (d, i, j);
                            }
                        }
                    }

                    return local;
                }, local =>
                {
                    lock (sync)
                    {
                        // A worker that saw no active pair still has first = -1 and must not
                        // overwrite the result.
                        if (local.first < 0)
                        {
                            return;
                        }

                        if (local.distance < bestDistance
                            || (local.distance == bestDistance && (local.first < bestFirst || (local.first == bestFirst && local.second < bestSecond))))
                        {
                            bestDistance = local.distance;
                            bestFirst = local.first;
                            bestSecond = local.second;
                        }
                    }
                });

            return (bestFirst, bestSecond, bestDistance);
        }

        /// <summary>
        /// The merged cluster takes slot first and slot second is retired, e.g. merging slots 2 and
        /// 5 leaves the combined cluster at 2 and marks 5 inactive.
        /// </summary>
        public HCluster Merge(int first, int second, double distance)
        {
            HCluster merged = HCluster.Merge(_clusters[first], _clusters[second], distance);
            _clusters[first] = merged;
            _clusters[second] = null!;
            _active[second] = false;
            _activeCount--;

            // Update distances from the newly merged cluster to all other active clusters.
            int clusterCount = _clusters.Length;
            double[] rowFirst = _distances[first];
            // Distances are recomputed from the merged members with the cluster's own linkage
            // rather than updated by a formula; each k writes only cells [first][k] and
            // [k][first], so iterations never overlap.
            Parallel.For(0, clusterCount, new ParallelOptions { MaxDegreeOfParallelism = _engineConfiguration.MaxDegreeOfParallelism }, k =>
            {
                if (k == first || !_active[k])
                {
                    return;
                }

                double d = merged.Distance(_clusters[k]);
                rowFirst[k] = d;
                _distances[k][first] = d;
            });

            return merged;
        }
    }
}
