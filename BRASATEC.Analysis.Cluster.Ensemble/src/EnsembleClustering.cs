/*
 * Runs ensemble clustering. First a portfolio of base clusterings is built into one data matrix.
 * Then, in parallel, each group count from MinGroups to MaxGroups repeatedly runs a consensus
 * clustering on its own copy of that matrix. Each new consensus membership is dummy-coded and
 * appended as columns, until two successive memberships match. The settled membership then gets
 * cluster means computed from the original provider's variables, is relabeled, and is stored under
 * its group count. Cancellation becomes a Canceled result, and any other exception becomes a
 * Failure result carrying its message.
 */
namespace BRASATEC.Analysis.Cluster.Ensemble;

using System.Collections.Concurrent;

using BRASATEC.Analysis.Cluster.Core;
using BRASATEC.Analysis.Cluster.KMeans;
using BRASATEC.Analysis.Cluster.LatentClass;
using BRASATEC.Diagnostics.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;

public class EnsembleClustering(IClusteringDataProvider provider, IEnsembleSettings settings, IClusterEngineConfiguration engineConfiguration, IClusteringDataProvider? customEnsembleProvider = null) {
    /// <summary>
    /// After ten reseeded reruns (eleven attempts) that still miss the minimum group size, work on
    /// that group count stops.
    /// </summary>
    private const int MaximumSeedRetries = 10;
    private readonly IClusteringDataProvider _provider = provider;
    private readonly IEnsembleSettings _settings = settings;
    private readonly IClusterEngineConfiguration _engineConfiguration = engineConfiguration;
    private readonly IClusteringDataProvider? _customEnsembleProvider = customEnsembleProvider;

    /// <summary>
    /// Exceptions raised inside the work are returned as result statuses rather than thrown.
    /// </summary>
    public async Task<OperationResult<BatchClusterResults>> Cluster(IProgress<ProgressUpdate>? progress, CancellationToken cancellationToken) {
        return await Task.Run(() => {
            try {
                using (new TraceTimer("ensemble")) {
                    // The portfolio is built once and shared by every group count, which clones it
                    // before changing it.
                    EnsembleDataMatrix portfolio = EnsemblePortfolio.CreatePortfolio(_provider, _settings, _engineConfiguration, progress, cancellationToken, _customEnsembleProvider);
                    cancellationToken.ThrowIfCancellationRequested();
                    _ = progress?.Report(double.NaN, "Beginning ensemble analysis, please wait...");
                    ConcurrentDictionary<int, ClusterResults> clusterResults = new();
                    // The range is inclusive: MinGroups 2 and MaxGroups 6 give batchCount 5 and
                    // run k = 2 through 6.
                    int batchCount = _settings.MaxGroups - _settings.MinGroups + 1;
                    int[] groupCountsToRun = [.. Enumerable.Range(_settings.MinGroups, batchCount)];
                    int completed = 0;
                    _ = Parallel.ForEach(groupCountsToRun, new ParallelOptions {
                        MaxDegreeOfParallelism = _engineConfiguration.MaxDegreeOfParallelism,
                        CancellationToken = cancellationToken
                    }, (group) => {
                        // Each group count works on a private copy, because the loop below appends
                        // columns to it.
                        EnsembleDataMatrix ensembleDataMatrix = portfolio.Clone();
                        int[]? membership = null;
                        ClusterResults? selectedResults = null;
                        // The round number goes into the appended column names, so every round
                        // adds distinct columns.
                        int ensembleIteration = 1;
                        bool done = false;
                        // Each retry shifts the seed in RunConsensus by 1000; the counter is never
                        // reset, so later rounds keep the shifted seed.
                        int seedRetry = 0;
                        while (!done) {
                            OperationResult<ClusterResults> ensembleResult = RunConsensus(ensembleDataMatrix, group, seedRetry, cancellationToken);
                            // A failed consensus ends this group count. If no earlier round
                            // succeeded, selectedResults stays null and nothing is stored.
                            if (ensembleResult.Status != OperationResultStatus.Success) {
                                break;
                            }

                            // The same matrix is rerun with a new seed without counting a round.
                            if (ensembleResult.Model?.Reproducibility?.MinimumGroupSizeMet == false) {
                                if (seedRetry >= MaximumSeedRetries) {
                                    break;
                                }

                                seedRetry++;
                                continue;
                            }

                            GroupMembership? ensembleMembership = ensembleResult?.Model?.Membership;
                            if (ensembleMembership is null) {
                                break;
                            }

                            // Converts the membership into plain integer labels for the comparison
                            // below.
                            int[] ensembleMembershipValues = (int[])ensembleMembership;

                            // The first accepted round only records its membership. Later rounds
                            // converge when the new labels equal the previous ones element by
                            // element.
                            if (membership is not null) {
                                if (membership.SequenceEqual(ensembleMembershipValues)) {
                                    done = true;
                                }
                                else {
                                    // A round that has not converged dummy-codes its membership,
                                    // one column per group. For example, k=3 in round 2 adds
                                    // "ensemble (k=3,i=2) 1/3" through "3/3".
                                    int groupCount = ensembleResult!.Model!.GroupCount;
                                    string[] columnNames = [.. Enumerable.Range(1, groupCount).Select((g) => $"ensemble (k={group},i={ensembleIteration}) {g}/{groupCount}")];
                                    ensembleDataMatrix.AddDataColumns(columnNames, ensembleMembership.DummyCode());
                                }
                            }

                            // This also runs on the converging round, where the labels are
                            // identical anyway.
                            membership = ensembleMembershipValues;
                            selectedResults = ensembleResult!.Model!;
                            ensembleIteration++;
                        }

                        // Final centers come from the original provider's records, not the
                        // ensemble matrix, so they are in the original variable space.
                        if (selectedResults is not null) {
                            int variableCount = _provider[0].Variables.Length;
                            GroupMembership labeledMembership = new(_provider, group);
                            labeledMembership.ResetDirty();
                            for (int i = 0; i < _provider.Count; i++) {
                                labeledMembership[i] = membership![i];
                            }

                            int[] labeledRecordCounts = new int[group];
                            double[][] labeledClusters = MatrixExtensions.AllocateMatrix<double>(group, variableCount);
                            // Sums each variable per cluster, skipping records labeled -1, which
                            // belong to no cluster.
                            for (int i = 0; i < _provider.Count; i++) {
                                int clusterIndex = membership![i];
                                if (clusterIndex != -1) {
                                    ClusterDataRecord record = _provider[i];
                                    for (int variableIndex = 0; variableIndex < variableCount; variableIndex++) {
                                        labeledClusters[clusterIndex][variableIndex] += record.Variables[variableIndex];
                                    }

                                    labeledRecordCounts[clusterIndex]++;
                                }
                            }

                            // Turns the sums into means. A cluster with no records keeps an
                            // all-zero row and avoids division by zero.
                            for (int clusterIndex = 0; clusterIndex < group; clusterIndex++) {
                                if (labeledRecordCounts[clusterIndex] > 0) {
                                    for (int variableIndex = 0; variableIndex < variableCount; variableIndex++) {
                                        labeledClusters[clusterIndex][variableIndex] /= labeledRecordCounts[clusterIndex];
                                    }
                                }
                            }

                            // Relabel receives the means by reference, so the centers stored below
                            // are whatever it leaves after relabeling the membership.
                            labeledMembership.Relabel(ref labeledClusters);

                            ClusterResults finalResults = new() {
                                RecordCount = _provider.Count,
                                VariableCount = variableCount,
                                GroupCount = group,
                                Clusters = labeledClusters,
                                Membership = labeledMembership,
                                Reproducibility = selectedResults.Reproducibility
                            };

                            // Each group count appears once in the input, so TryAdd does not meet
                            // a duplicate key.
                            _ = clusterResults.TryAdd(group, finalResults);
                        }

                        // Parallel bodies share this counter, so it is incremented atomically.
                        _ = Interlocked.Increment(ref completed);

                        _ = progress?.Report(completed, 0, batchCount, $"Completed {completed} of {batchCount} solutions...");
                        // Stops after each finished group count; Parallel.ForEach also watches the
                        // same token through its options.
                        cancellationToken.ThrowIfCancellationRequested();
                    });

                    BatchClusterResults model = new() {
                        ResultsByGroupCount = clusterResults
                    };
                    // Group counts that failed or produced nothing are simply absent from the
                    // dictionary.
                    return new OperationResult<BatchClusterResults>(OperationResultStatus.Success, null, model);
                }
            }
            catch (OperationCanceledException) {
                return new OperationResult<BatchClusterResults>(OperationResultStatus.Canceled, null, null);
            }
            catch (Exception exception) {
                return new OperationResult<BatchClusterResults>(OperationResultStatus.Failure, exception.Message, null);
            }
        }, cancellationToken).ConfigureAwait(false);
    }

    private OperationResult<ClusterResults> RunConsensus(EnsembleDataMatrix ensembleDataMatrix, int groupCount, int seedRetry, CancellationToken cancellationToken) {
        // The seed varies by group count and retry. For example, RandomSeed 42, k=4 and retry 2
        // give 42 + 4 + 2000 = 2046.
        int randomSeed = _settings.RandomSeed + groupCount + (seedRetry * 1000);

        // Latent class consensus reads the matrix as categorical data; otherwise k-means reads it
        // as numeric data.
        if (_settings.ConsensusMethod == EnsembleConsensusMethod.LatentClass) {
            LatentClassSettings latentClassSettings = new() {
                GroupCount = groupCount,
                ReplicationCount = _settings.ReplicationCount,
                IterationCount = _settings.IterationCount,
                ConvergenceThreshold = 0.001,
                BestReplicationCriterion = LatentClassReplicationCriterion.LogLikelihood,
                CovarianceType = LatentClassCovarianceType.Diagonal,
                RandomSeed = randomSeed
            };

            OperationResult<LatentClassClusterResults> consensusResult = new LatentClassClustering(
                ensembleDataMatrix.ToCategoricalDataProvider(),
                latentClassSettings,
                _engineConfiguration)
                .Cluster(progress: null, cancellationToken: cancellationToken)
                .GetAwaiter()
                .GetResult();

            // Rewraps the latent class result, keeping its status and message, so both branches
            // return the same result type.
            return new OperationResult<ClusterResults>(consensusResult.Status, consensusResult.Message, consensusResult.Model);
        }

        KMeansSettings kmeansSettings = new() {
            GroupCount = groupCount,
            ReplicationCount = _settings.ReplicationCount,
            IterationCount = _settings.IterationCount,
            MinimumGroupSize = 0,
            RandomSeed = randomSeed
        };

        // Blocks on the k-means task, which is acceptable here because the caller already runs
        // inside a background task.
        return new KMeansClustering(
            ensembleDataMatrix.ToDataProvider(),
            kmeansSettings,
            _engineConfiguration)
            .Cluster(progress: null, cancellationToken: cancellationToken)
            .GetAwaiter()
            .GetResult();
    }
}
