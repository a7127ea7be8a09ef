using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Cluster.Core;
using BRASATEC.Analysis.Mathematics;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Analysis.Cluster.Dbscan
{
    /// <summary>
    /// Performs DBSCAN clustering of the provider's records using the given settings
    /// </summary>
    public class DbscanClustering
    {
        /// <summary>
        /// DBSCAN clustering constructor
        /// </summary>
        /// <param name="provider">Data row</param>
        /// <param name="settings">clustering settings</param>
        /// <param name="engineConfiguration">The engine configuration</param>
		public DbscanClustering(IClusteringDataProvider provider, BRASATEC.Analysis.Cluster.Dbscan.IDbscanSettings settings, IClusterEngineConfiguration engineConfiguration)
		{
			_provider = provider;
			_settings = settings;
            this._engineConfiguration = engineConfiguration;
		}
        
        /// <summary>
        /// Performs DBSCAN clustering
        /// </summary>
        /// <param name="progress">Object for progress reporting</param>
        /// <param name="cancellationToken">Cancellation Token</param>
        /// <returns>Cluster results</returns>
        public Task<OperationResult<ClusterResults>> Cluster(IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            try
            {
                // The neighbor sets exclude the point itself, so every MinPoints test adds one to
                // count it.
                int recordCount = _provider.Count;
                int[] labels = new int[recordCount]; // -1-NOISE 0-UNCLASSIFIED 1..n cluster assignments
                bool[] visited = new bool[recordCount];

                int n = 0; // The cluster being processed 0-n.  Conveniently, matches definition of unclassified membership.

                _epsilon = _settings.Epsilon;
                // AutoEpsilon is a sentinel; any other value, including zero, is used as the
                // radius as given.
                if (_epsilon == DbscanSettings.AutoEpsilon)
                {
                    _epsilon = EstimateEpsilon();
                }

                for (int i = 0; i < recordCount; i++)
                {
                    // Records already reached by an earlier cluster expansion are skipped, so each
                    // record's neighbors are searched at most once here.
                    if (visited[i]) { continue; }

                    visited[i] = true;

                    var neighbors = FindNeighbors(i);

                    if (neighbors.Count + 1 < _settings.MinPoints) // a point on its own does not form a cluster with itself
                    {
                        // Noise is provisional: a later expansion that reaches this record
                        // relabels it as a border member of that cluster.
                        labels[i] = -1; // mark as noise (subject to change)
                    }
                    else
                    {
                        // Cluster ids start at 1 so that 0 can keep meaning unclassified.
                        n++;

                        ExpandCluster(i, neighbors, labels, visited, n);
                    }

                    progress?.Report(i, 0, recordCount, $"Processed {i + 1} of {recordCount} records...");
                    // The returned awaitable is never awaited, so this call does not yield; the
                    // whole loop runs synchronously on the caller's thread.
                    Task.Yield();
                    // Throws OperationCanceledException if task has been canceled
                    cancellationToken.ThrowIfCancellationRequested();
                }
                
                // n is the number of clusters created, since ids were handed out as 1..n.
                var clusters = BuildResults(labels, n);
                
                return Task.FromResult(new OperationResult<ClusterResults>(OperationResultStatus.Success, null, clusters));
            }
            catch (OperationCanceledException)
            {
                return Task.FromResult(new OperationResult<ClusterResults>(OperationResultStatus.Canceled, null, null));
            }
            catch (Exception exception)
            {
                return Task.FromResult(new OperationResult<ClusterResults>(OperationResultStatus.Failure, exception.Message, null));
            }
        }

        /// <summary>
        /// Finds all records whose values are within epsilon distance from records[index].Variables
        /// </summary>
        /// <param name="index">index of the record whose neighbors we are searching for</param>
        /// <returns>Indices of the neighboring records</returns>
        SortedSet<int> FindNeighbors(int index)
        {
            double[] point = _provider[index].Variables;
            // Comparing squared distances avoids a square root per pair and gives the same result
            // for a non-negative epsilon.
            double epsilonSquared = _epsilon * _epsilon;
            SortedSet<int> neighbors = new SortedSet<int>();
            // SortedSet is not thread-safe, so adds from the parallel loop are serialised; the
            // sort also makes the neighbor order independent of thread timing.
            object locker = new object();

            Parallel.For(0, _provider.Count, new ParallelOptions{MaxDegreeOfParallelism = _engineConfiguration.MaxDegreeOfParallelism}, i =>
            {
                if (i == index) { return; }

                if (Functions.EuclideanDistanceSquared(point, _provider[i].Variables) <= epsilonSquared)
                {
                    lock (locker)
                    {
                        neighbors.Add(i);
                    }
                }
            });
            
            return neighbors;
        }

        /// <summary>
        /// Assigns the cluster label to the core point and to all records density-reachable from it
        /// </summary>
        /// <param name="index">Index of the core point (by definition - belongs to the cluster)</param>
        /// <param name="neighbors">Indeces of neighbors of the core point</param>
        /// <param name="labels">cluster labels of all records</param>
        /// <param name="visited">Only used to decide whether to look for a particular records neighbors</param>
        /// <param name="clusterId">cluster Id</param>
        void ExpandCluster(int index, IEnumerable<int> neighbors, int[] labels, bool[] visited, int clusterId)
        {
            labels[index] = clusterId;

            // Neighbors of the seed are queued even if they were already visited, so they can
            // still be labelled below.
            Queue<int> workList = new Queue<int>(neighbors);
            
            while (workList.Count > 0)
            {
                var currentIndex = workList.Dequeue();

                if (!visited[currentIndex])
                {
                    visited[currentIndex] = true;
                   
                    var newNeighbors = FindNeighbors(currentIndex);
                    
                    // Only core points propagate; a border point is labelled but its neighbors are
                    // not queued.
                    if (newNeighbors.Count() + 1 >= _settings.MinPoints)
                    {
                        foreach (var nIndex in newNeighbors)
                        {
                            // Skipping indices already queued keeps the queue from growing with
                            // duplicates; Contains scans the queue, so this costs time linear in
                            // its length.
                            if (! workList.Contains(nIndex))
                            {
                                workList.Enqueue(nIndex);
                            } 
                        }
                    }
                }

                // A record already labelled by another cluster keeps that label; noise joins this one.
                if (labels[currentIndex] <= 0) // UNCLASSIFIED or NOISE
                {
                    labels[currentIndex] = clusterId; // if not already assigned to a cluster, add to this cluster.
                } 
            }
        }

        /// <summary>
        /// Builds the cluster results: the membership of each record and the centroid of each cluster
        /// </summary>
        /// <param name="labels">cluster labels of all records</param>
        /// <param name="clusterCount">number of clusters found</param>
        /// <returns>Cluster results</returns>
        private ClusterResults BuildResults(int[] labels, int clusterCount)
        {
            GroupMembership membership = new GroupMembership(_provider, clusterCount);

            for (int i = 0; i < labels.Length; i++)
            {
                // Example: labels {-1, 0, 1, 2} become {-2, -1, 0, 1}.
                membership[i] = labels[i] - 1; // noise (-1) becomes -2; unclassified (0) becomes -1; first cluster becomes 0. Etc.
            }

            // Calculating centroids           
            double[][] centroids = new double[clusterCount][];

            // For each cluster calculate number of points and the average of each dimension.
            Parallel.For(1, clusterCount+1, new ParallelOptions{MaxDegreeOfParallelism = _engineConfiguration.MaxDegreeOfParallelism}, cluster =>
            {
                var records = new List<double[]>();
                for (int i = 0; i < _provider.Count; i++)
                {
                    if (labels[i] == cluster)
                    {
                        records.Add(_provider[i].Variables);
                    }
                }

                if (records.Count > 0)
                {
                    // The dimension is taken from record 0, assuming all records have the same
                    // length.
                    double[] sum = new double[_provider[0].Variables.Length];

                    foreach (var row in records)
                    {
                        for (int i = 0; i < sum.Length; i++)
                        {
                            sum[i] += row[i];
                        }
                    }
                    
                    for (int i = 0; i < sum.Length; i++)
                    {
                        sum[i] /= records.Count;
                    }

                    // Each iteration writes a distinct slot, so no lock is needed; a cluster with
                    // no members would leave its slot null.
                    centroids[cluster - 1] = sum;
                }
            });

            return new ClusterResults
            {
                RecordCount = _provider.Count,
                VariableCount = _provider[0].Variables.Length,
                GroupCount = clusterCount,
                Clusters = centroids,
                Membership = membership
            };
 
        }

        private readonly IClusteringDataProvider _provider;
        private readonly IDbscanSettings _settings;
        private readonly IClusterEngineConfiguration _engineConfiguration;
        private double _epsilon;

        /// <summary>
        /// Here we estimate espilon as the 90% percentile of the distances from each record to its MinPoints-th nearest neighbor.
        /// </summary>
        /// <returns>The estimated epsilon</returns>
        public double EstimateEpsilon()
        {
            int n = _provider.Count;
            double[] kthNeighborDistances = new double[n];
            
            Parallel.For(0, n, i =>
            {
                // Needs n >= 2 and MinPoints <= n - 1, otherwise the array is empty or the index
                // below is out of range.
                double[] distances = new double[n-1];
                int k = 0;
                
                for (int j = 0; j < n; j++)
                {
                    if(i != j)
                        distances[k++] = Functions.EuclideanDistance(_provider[i].Variables, _provider[j].Variables);
                }
                
                Array.Sort(distances);
                // Index MinPoints-1 in the sorted list is the MinPoints-th nearest other record,
                // e.g. MinPoints 4 takes distances[3].
                kthNeighborDistances[i] = distances[_settings.MinPoints-1];
            });

            Array.Sort(kthNeighborDistances);
            // Example: n = 50 gives index 45 of the ascending list; the cast truncates, so the
            // index stays below n.
            return kthNeighborDistances[(int) (0.90 * n)];
        }

    }
}
