/*
 * Runs bottom-up hierarchical clustering on a worker thread and keeps a snapshot for each
 * requested group count. Every provider record becomes a singleton cluster whose id is its record
 * index, and a DistanceMatrix is built over these clusters. The loop then merges the closest
 * active pair until the smallest requested count is reached. Whenever the active count matches a
 * requested count, it captures centroids, per-record membership and dendrogram roots. Cancellation
 * and exceptions inside the work are returned as an OperationResult status.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using BRASATEC.Analysis.Cluster.Core;
using BRASATEC.Diagnostics.Core;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Analysis.Cluster.Hierarchical
{
    public class HierarchicalClustering
    {
        private readonly IClusteringDataProvider _provider;
        private readonly IHierarchicalSettings _settings;
        private readonly IClusterEngineConfiguration _engineConfiguration;

        public HierarchicalClustering(IClusteringDataProvider provider, IHierarchicalSettings settings, IClusterEngineConfiguration engineConfiguration)
        {
            _provider = provider;
            _settings = settings;
            _engineConfiguration = engineConfiguration;
        }

        public async Task<OperationResult<BatchHierarchicalClusterResults>> Cluster(IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            return await Task.Run(() =>
            {
                try
                {
                    using var traceTimer = new TraceTimer("Hierarchical");

                    int recordCount = _provider.Count;
                    // The variable count is read from the first record only.
                    int variableCount = _provider[0].Variables.Length;
                    // Merging stops at the smallest requested count, so larger requested counts
                    // are passed on the way down; a requested count at or above the record count
                    // gets no entry, because snapshots are taken only after a merge.
                    int minClusterCount = _settings.GroupSolutions.Min();

                    // initialize clusters
                    List<HCluster> clusterList = new(recordCount);
                    for (int index = 0; index < recordCount; index++)
                    {
                        clusterList.Add(new HCluster(index, _provider[index].Variables, _settings.LinkageMethod));
                    }

                    // initialize distance lookup
                    DistanceMatrix distMatrix = new(clusterList, _engineConfiguration);

                    ConcurrentDictionary<int, HierarchicalClusterResults> resultsByGroupCount = new();

                    // NOTE: progress runs from 0% up to 100% when the smallest requested solution is reached
                    while (distMatrix.ActiveCount > minClusterCount)
                    {
                        (int first, int second, double distance) = distMatrix.FindClosestPair();
                        // The return value is discarded because the merged cluster is read back
                        // through ActiveClusters when a snapshot is needed.
                        _ = distMatrix.Merge(first, second, distance);

                        // if we are requesting a solution at the current cluster level create and update it
                        int activeCount = distMatrix.ActiveCount;
                        // Checked once per merge, and each merge lowers the active count by one,
                        // so each requested count gets at most one snapshot.
                        if (_settings.GroupSolutions.Contains(activeCount))
                        {
                            // Create cluster membership
                            HCluster[] activeClusters = distMatrix.ActiveClusters.ToArray();

                            // Group indexes follow slot order in ActiveClusters, and each member
                            // id is a provider index because the clusters were created with the
                            // index as their id.
                            double[][] clusterCentroids = new double[activeCount][];
                            GroupMembership membership = new(_provider, activeCount);
                            for (int groupIndex = 0; groupIndex < activeCount; groupIndex++)
                            {
                                clusterCentroids[groupIndex] = activeClusters[groupIndex].Centroid;
                                foreach (int memberIndex in activeClusters[groupIndex].Members)
                                {
                                    membership[memberIndex] = groupIndex;
                                }
                            }

                            // clusterCentroids is passed by ref, so the array stored in the
                            // results is whatever Relabel leaves in the variable.
                            membership.Relabel(ref clusterCentroids);

                            // The centroid arrays and dendrogram nodes are shared with the live
                            // clusters; later merges assign new arrays and new nodes instead of
                            // editing these, so the snapshot stays as captured.
                            HierarchicalClusterResults results = new()
                            {
                                RecordCount = recordCount,
                                VariableCount = variableCount,
                                GroupCount = activeCount,
                                Clusters = clusterCentroids,
                                Membership = membership,
                                Dendrograms = activeClusters.Select(c => c.Node).ToArray()
                            };

                            _ = resultsByGroupCount.TryAdd(activeCount, results);
                        }

                        // Fraction of the merges needed to reach the smallest requested count,
                        // e.g. 10 records with a minimum of 3 give 1/7 after the first merge and 1
                        // when 3 clusters remain; the loop runs only when the record count exceeds
                        // the minimum, so the divisor is positive.
                        double currentProgess = (double)(_provider.Count - activeCount) / (_provider.Count - minClusterCount);
                        progress?.Report(new ProgressUpdate(currentProgess, $"Merged to {activeCount} clusters"));

                        // Checked after the snapshot and the progress report, so a cancel takes
                        // effect between merges and yields Canceled.
                        cancellationToken.ThrowIfCancellationRequested();
                    }

                    BatchHierarchicalClusterResults batchResults = new()
                    {
                        ResultsByGroupCount = resultsByGroupCount
                    };

                    return new OperationResult<BatchHierarchicalClusterResults>(OperationResultStatus.Success, null, batchResults);
                }
                catch (OperationCanceledException)
                {
                    return new OperationResult<BatchHierarchicalClusterResults>(OperationResultStatus.Canceled, null, null);
                }
                catch (Exception exception)
                {
                    return new OperationResult<BatchHierarchicalClusterResults>(OperationResultStatus.Failure, exception.Message, null);
                }
            }, cancellationToken).ConfigureAwait(false);
        }
    }
}
