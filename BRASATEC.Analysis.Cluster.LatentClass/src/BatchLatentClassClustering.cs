/*
 * Runs a batch of latent class clustering solutions in parallel, one per settings entry derived
 * from the batch settings, and collects the successful models keyed by group count. Each solution
 * gets its own LatentClassClustering instance, which shares the data provider and engine
 * configuration with the others. Completion progress is reported as each solution finishes.
 * Cancellation and exceptions are returned as Canceled or Failure results rather than thrown.
 */
using System.Linq;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Analysis.Cluster.LatentClass
{
    public class BatchLatentClassClustering
    {
        private readonly BRASATEC.Analysis.Cluster.Core.IClusteringDataProvider _provider;
        private readonly IBatchLatentClassSettings _settings;
        private readonly BRASATEC.Analysis.Cluster.Core.IClusterEngineConfiguration _engineConfiguration;

        public BatchLatentClassClustering(BRASATEC.Analysis.Cluster.Core.IClusteringDataProvider provider, IBatchLatentClassSettings settings, BRASATEC.Analysis.Cluster.Core.IClusterEngineConfiguration engineConfiguration)
        {
            _provider = provider;
            _settings = settings;
            _engineConfiguration = engineConfiguration;
        }

        /// <summary>
        /// The work runs on a thread-pool task. If the token is already canceled before that task
        /// starts, the lambda never runs, so the await throws instead of returning a Canceled
        /// result.
        /// </summary>
        public async System.Threading.Tasks.Task<BRASATEC.Shared.OperationResult.OperationResult<BatchLatentClassClusterResults>> Cluster(System.IProgress<BRASATEC.Shared.Progress.Abstractions.ProgressUpdate> progress, System.Threading.CancellationToken cancellationToken)
        {
            return await System.Threading.Tasks.Task.Run<BRASATEC.Shared.OperationResult.OperationResult<BatchLatentClassClusterResults>>(() =>
                {
                    try
                    {
                        using (new BRASATEC.Diagnostics.Core.TraceTimer("batch latent class", false))
                        {
                            System.Collections.Generic.IList<LatentClassSettings> batchSettings = BatchLatentClassSettingsExtensions.ToLatentClassSettings(_settings);
                            int batchCount = batchSettings.Count;
                            int completed = 0;
                            // Entries are added with TryAdd keyed on GroupCount. If two settings
                            // share a group count, only the first to finish is kept.
                            var clusterResults = new System.Collections.Concurrent.ConcurrentDictionary<int, LatentClassClusterResults>();
                            var failureMessages = new System.Collections.Concurrent.ConcurrentDictionary<int, string>();
                            progress?.Report(0, 0, batchCount, $"Running {batchCount} solutions, please wait...");
                            // MaxDegreeOfParallelism follows .NET rules: -1 means unlimited, and 0
                            // or values below -1 throw when set. Such a throw lands in the general
                            // catch as a Failure result.
                            var parallelOptions = new System.Threading.Tasks.ParallelOptions
                            {
                                MaxDegreeOfParallelism = _engineConfiguration.MaxDegreeOfParallelism,
                                CancellationToken = cancellationToken
                            };
                            System.Threading.Tasks.Parallel.ForEach(batchSettings, parallelOptions, configReport =>
                            {
                                var app = new LatentClassClustering(_provider, configReport, _engineConfiguration);
                                // Passing null progress keeps per-solution progress quiet, so only
                                // the batch-level count is reported. The async call is blocked on,
                                // which ties up the parallel worker thread until that solution
                                // completes.
                                BRASATEC.Shared.OperationResult.OperationResult<LatentClassClusterResults> clusterResult = app.Cluster(null, cancellationToken).GetAwaiter().GetResult();
                                // Any status other than Success or Failure, such as Canceled, is
                                // recorded in neither dictionary. It still counts as completed.
                                if (clusterResult.Status == BRASATEC.Shared.OperationResult.OperationResultStatus.Success)
                                {
                                    clusterResults.TryAdd(configReport.GroupCount, clusterResult.Model);
                                }
                                else if (clusterResult.Status == BRASATEC.Shared.OperationResult.OperationResultStatus.Failure)
                                {
                                    failureMessages.TryAdd(configReport.GroupCount, clusterResult.Message);
                                }
                                // Loop bodies run concurrently, so the counter is incremented
                                // atomically. With 5 solutions, every report carries a distinct
                                // count from 1 to 5, though the reports may arrive in any order.
                                int completedCount = System.Threading.Interlocked.Increment(ref completed);
                                progress?.Report(completedCount, 0, batchCount, $"Completed {completedCount} of {batchCount} solutions...");
                                // Cancellation is checked after reporting, so a canceled run still
                                // counts the solution it just finished. The resulting exception is
                                // caught below as Canceled.
                                cancellationToken.ThrowIfCancellationRequested();
                            });
                            if (clusterResults.IsEmpty)
                            {
                                // Failures are scanned in ascending group count. For example, if
                                // counts 2, 3 and 4 all fail and the message for 2 is blank, the
                                // message for 3 is appended.
                                string failureMessage = failureMessages
                                    .OrderBy(kv => kv.Key)
                                    .Select(kv => kv.Value)
                                    .FirstOrDefault(m => !string.IsNullOrWhiteSpace(m));
                                return new BRASATEC.Shared.OperationResult.OperationResult<BatchLatentClassClusterResults>(
                                    BRASATEC.Shared.OperationResult.OperationResultStatus.Failure,
                                    failureMessage == null ? "No latent class solution could be estimated." : $"No latent class solution could be estimated. {failureMessage}",
                                    null);
                            }
                            // The run counts as a success if at least one solution succeeded.
                            // Failure messages from the other group counts are dropped in that
                            // case.
                            return new BRASATEC.Shared.OperationResult.OperationResult<BatchLatentClassClusterResults>(
                                BRASATEC.Shared.OperationResult.OperationResultStatus.Success,
                                null,
                                new BatchLatentClassClusterResults { ResultsByGroupCount = clusterResults });
                        }
                    }
                    catch (System.OperationCanceledException)
                    {
                        return new BRASATEC.Shared.OperationResult.OperationResult<BatchLatentClassClusterResults>(BRASATEC.Shared.OperationResult.OperationResultStatus.Canceled, null, null);
                    }
                    catch (System.Exception ex)
                    {
                        // Any other exception from setup or a solution body ends the whole batch
                        // as a Failure carrying only that exception's message.
                        return new BRASATEC.Shared.OperationResult.OperationResult<BatchLatentClassClusterResults>(BRASATEC.Shared.OperationResult.OperationResultStatus.Failure, ex.Message, null);
                    }
                }, cancellationToken)
                .ConfigureAwait(false);
        }
    }
}
