using BRASATEC.Analysis.Cluster.Core;
using BRASATEC.Diagnostics.Core;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;


namespace BRASATEC.Analysis.Cluster.KMeans
{
    /// <summary>
    /// Runs one k-means solution per group count from MinGroups to MaxGroups and gathers the
    /// successful ones, keyed by group count.
    /// </summary>
    public class BatchKMeansClustering
    {

        private readonly IClusteringDataProvider _provider;
        private readonly IBatchKMeansSettings _settings; //metadata
        private readonly IClusterEngineConfiguration _engineConfiguration;

        public BatchKMeansClustering(IClusteringDataProvider provider, IBatchKMeansSettings settings,
            IClusterEngineConfiguration engineConfiguration)
        {
            _provider = provider;
            _settings = settings;
            _engineConfiguration = engineConfiguration;
        }

        /// <summary>
        /// Returns Success with the collected solutions, Canceled when cancelled, or Failure with the
        /// exception message; it does not throw for either failure.
        /// </summary>
        public async Task<OperationResult<BatchClusterResults>> Cluster(IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            return await Task.Run(() =>
            {
                try
                {
                    BatchClusterResults results;
                    int completed;
                    int batchCount;

                    using (var opTimer = new TraceTimer("batch k-means"))
                    {
                        //remember the batch group settings have a min and max group count
                        //convert these to multiple settings for individual solutions
                        var allRuns = _settings.ToKMeansSettings();
              
                        //hold on to the cluster results by groupcount
                        batchCount = allRuns.Count;
                        completed = 0;
                        // Concurrent because the parallel body adds from several threads; each
                        // group count is added at most once, so TryAdd never collides.
                        var clusterResults = new ConcurrentDictionary<int, ClusterResults>();

                        //parallel process all runs (group counts) 
                        var po = new ParallelOptions
                        {
                            MaxDegreeOfParallelism = _engineConfiguration.MaxDegreeOfParallelism,
                            CancellationToken = cancellationToken
                        };
                        // A solution whose status is not OK is left out of the dictionary; the
                        // report shows such group counts as N/A or "no solution".
                        Parallel.ForEach(allRuns, po, g =>
                        {
                            KMeansClustering clusteringProcessForGroupCount =
                                new KMeansClustering(_provider, g, _engineConfiguration);
                            // Each run gets a null progress, so only this batch-level count of
                            // finished solutions is reported.
                            OperationResult<ClusterResults> batchResult =
                                clusteringProcessForGroupCount.Cluster(null, cancellationToken).GetAwaiter()
                                    .GetResult();
                            if (batchResult.Status == OperationResultStatus.Success)
                            {
                                clusterResults.TryAdd(g.GroupCount, batchResult.Model);
                            }

                            // The interlocked increment keeps the count exact across threads, but
                            // the later read of completed for the message can already include
                            // other threads' increments, so reports may arrive out of order.
                            Interlocked.Increment(ref completed);
                            progress?.Report(completed, 0, batchCount, $"Completed {completed} of {batchCount} solutions...");
                            // Stops this batch after the current solution finishes;
                            // Parallel.ForEach then surfaces the cancellation, which the Canceled
                            // branch below handles.
                            cancellationToken.ThrowIfCancellationRequested();
                        });


                        //all done - turn into batch result
                        results = new BatchClusterResults
                        {
                            ResultsByGroupCount = clusterResults
                        };

                        return new OperationResult<BatchClusterResults>(OperationResultStatus.Success, null, results);
                    }
                }
                catch (OperationCanceledException)
                {
                    // Any partial solutions are discarded on cancellation; the model is null
                    // rather than an incomplete batch.
                    return new OperationResult<BatchClusterResults>(OperationResultStatus.Canceled, null, null);
                }
                catch (Exception exception)
                {
                    return new OperationResult<BatchClusterResults>(OperationResultStatus.Failure, exception.Message, null);
                }
              }, cancellationToken)
              .ConfigureAwait(false);
        }

    }

}
