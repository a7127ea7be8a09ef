/*
 * Represents a cluster of data points keyed by record index, together with its mean vector, its
 * dendrogram node and a distance function chosen once from the linkage method. Clusters start as
 * single points. The static Merge pours one cluster's points into the other and rebuilds the
 * centroid and the node. Distance compares two clusters under the chosen linkage, using Euclidean
 * distances between points or, for Ward's, between centroids.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BRASATEC.Analysis.Mathematics;

namespace BRASATEC.Analysis.Cluster.Hierarchical
{
    internal class HCluster
    {
        private readonly int _vectorLength;
        private readonly HierarchicalLinkageMethod _linkageMethod;
        private readonly Func<HCluster, double> _distanceFunc;
        /// <summary>
        /// Maps record index to that record's variable vector; the keys double as member ids, so a
        /// duplicate id in Merge would make Dictionary.Add throw.
        /// </summary>
        private readonly Dictionary<int, double[]> _dataPoints = [];

        public HCluster(int id, IList<double> variables, HierarchicalLinkageMethod linkageMethod)
        {
            _vectorLength = variables.Count;
            _linkageMethod = linkageMethod;

            _dataPoints.Add(id, variables.ToArray());
            Centroid = variables.ToArray();
            // An unknown linkage value throws here, so a constructed cluster always has a distance
            // function.
            _distanceFunc = _linkageMethod switch
            {
                HierarchicalLinkageMethod.Single => SingleLinkageDistance,
                HierarchicalLinkageMethod.Complete => CompleteLinkageDistance,
                HierarchicalLinkageMethod.Average => AverageLinkageDistance,
                HierarchicalLinkageMethod.Wards => WardsLinkageDistance,
                _ => throw new InvalidOperationException($"Unknown linkage method: {_linkageMethod}")
            };

            // initialize dendrogram
            Node = new DendrogramNode
            {
                RecordId = ID,
                MergeDistance = 0,
                Count = 1
            };
        }

        /// <summary>
        /// Built from the member keys in dictionary enumeration order, e.g. a singleton for record
        /// 4 gives "[4]"; the constructor stores this as the leaf's RecordId.
        /// </summary>
        public string ID
        {
            get
            {
                return "[" + string.Join(",", _dataPoints.Keys) + "]";
            }
        }

        public int DataPointCount
        {
            get
            {
                return _dataPoints.Count;
            }
        }

        public IEnumerable<double[]> DataPoints
        {
            get
            {
                return _dataPoints.Values;
            }
        }

        public IEnumerable<int> Members
        {
            get
            {
                return _dataPoints.Keys;
            }
        }

        public double[] Centroid { get; private set; }

        public DendrogramNode Node { get; private set; }

        /// <summary>
        /// Reuses the larger cluster's object (first on a tie) and copies the smaller one's points
        /// into it, so fewer entries move; the returned object may therefore be either argument.
        /// </summary>
        public static HCluster Merge(HCluster first, HCluster second, double mergeDistance)
        {
            HCluster merged = first;
            HCluster other = second;
            if (second.DataPointCount > first.DataPointCount)
            {
                HCluster swap = other;
                other = merged;
                merged = swap;
            }

            foreach (KeyValuePair<int, double[]> pair in other._dataPoints)
            {
                merged._dataPoints.Add(pair.Key, pair.Value);
            }

            // The centroid is the plain mean over all member points, not a weighted blend of the
            // two old centroids, and it is written to a new array, so arrays handed out earlier
            // stay unchanged.
            double[] newCentroid = new double[merged._vectorLength];
            foreach (double[] x in merged._dataPoints.Values)
            {
                for (int v = 0; v < merged._vectorLength; v++)
                {
                    newCentroid[v] += x[v];
                }
            }

            for (int v = 0; v < merged._vectorLength; v++)
            {
                newCentroid[v] /= merged._dataPoints.Count;
            }

            // The node built next puts first's old node on the left and second's on the right,
            // whichever object is reused, and reads both before merged.Node is overwritten.
            merged.Centroid = newCentroid;

            // create dendrogram node
            merged.Node = new DendrogramNode
            {
                Left = first.Node,
                Right = second.Node,
                Count = merged.DataPointCount,
                MergeDistance = mergeDistance
            };

            return merged;
        }

        public double Distance(HCluster other)
        {
            return _distanceFunc(other);
        }

        /// <summary>
        /// Smallest point-to-point distance over all pairs; as with complete and average linkage,
        /// cost grows with the product of the two cluster sizes.
        /// </summary>
        private double SingleLinkageDistance(HCluster cluster)
        {
            double d = double.MaxValue;

            foreach (double[] x in _dataPoints.Values)
            {
                foreach (double[] y in cluster._dataPoints.Values)
                {
                    double distance = Functions.EuclideanDistance(x, y);
                    if (distance < d)
                    {
                        d = distance;
                    }
                }
            }

            return d;
        }

        /// <summary>
        /// Largest point-to-point distance; starting from double.MinValue lets any real distance
        /// replace it.
        /// </summary>
        private double CompleteLinkageDistance(HCluster cluster)
        {
            double dist = double.MinValue;

            foreach (double[] x in _dataPoints.Values)
            {
                foreach (double[] y in cluster._dataPoints.Values)
                {
                    double distance = Functions.EuclideanDistance(x, y);
                    if (distance > dist)
                    {
                        dist = distance;
                    }
                }
            }

            return dist;
        }

        /// <summary>
        /// Mean of all pairwise point distances, e.g. the one-dimensional points {0} and {2,4} give
        /// (2 + 4) / 2 = 3.
        /// </summary>
        private double AverageLinkageDistance(HCluster cluster)
        {
            double dist = 0;
            int count = 0;

            foreach (double[] x in _dataPoints.Values)
            {
                foreach (double[] y in cluster._dataPoints.Values)
                {
                    dist += Functions.EuclideanDistance(x, y);
                    count++;
                }
            }

            return dist / count;
        }

        /// <summary>
        /// Returns sqrt(2 · na·nb/(na+nb) · |ca − cb|²); for two single points 3 apart this is
        /// sqrt(2 · 1/2 · 9) = 3, the plain Euclidean distance, while for the same centroid gap the
        /// size factor grows as the clusters grow.
        /// </summary>
        private double WardsLinkageDistance(HCluster cluster)
        {
            // https://stats.stackexchange.com/questions/126603/how-is-hierarchical-clusteringward-method-based-on-total-sum-of-squared-diffe
            int aCount = _dataPoints.Count;
            int bCount = cluster._dataPoints.Count;

            double squaredDistance = Functions.EuclideanDistanceSquared(Centroid, cluster.Centroid);

            // within-group sum of squared differences can be reduced as:
            double squaredWithinD = (double)aCount * bCount / (aCount + bCount) * squaredDistance;
            return Math.Sqrt(2 * squaredWithinD);
        }
    }
}
