using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BRASATEC.Analysis.Cluster.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.Analysis.Mathematics;
using BRASATEC.Diagnostics.Core;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Analysis.Cluster.KMeans
{
	/// <summary>
	///     A k-means cluster analysis.
	/// </summary>
	public class KMeansClustering
	{
		#region Fields

		private readonly IClusteringDataProvider _provider;

		private readonly IKMeansSettings _settings;
		private readonly IClusterEngineConfiguration _engineConfiguration;

		#endregion

		#region Constructors and Destructor
		/// <summary>
		///     Initializes a new instance of the <see cref="KMeansClustering" /> class.
		/// </summary>
		/// <param name="provider">The provider. (Cluster Data)</param>
		/// <param name="settings">The settings.</param>
		/// <param name="engineConfiguration">The engine configuration.</param>
		public KMeansClustering(IClusteringDataProvider provider, IKMeansSettings settings, IClusterEngineConfiguration engineConfiguration)
		{
			_provider = provider;
			_settings = settings;
			_engineConfiguration = engineConfiguration;
		}
		#endregion

		/// <summary>
		///  Performs the cluster analysis.
		/// </summary>
		/// <param name="progress">An object to report progress to; can be null.</param>
		/// <param name="cancellationToken">An cancellation token that indicates if the caller requested cancellation.</param>.
		public Task<OperationResult<ClusterResults>> Cluster(IProgress<ProgressUpdate> progress, System.Threading.CancellationToken cancellationToken)
		{
			try
			{
				using (new TraceTimer("k-means", false))
				{
					// Get the range of data.
					int recordCount = _provider.Count;
					// Index 0 is read before the count is checked, so an empty provider throws
					// here and comes back as an Error result rather than an empty clustering.
					int variableCount = _provider[0].Variables.Length;

					// Check if we want to detect outliers.
					bool detectOutliers = _settings.OutlierThreshold > double.Epsilon;

					// Get mins/maxs (possible outliers).
					var mins = MatrixExtensions.Copy(_provider[0].Variables);
					// Both arrays start as copies of the first record so the scan can begin at
					// record 1; they bound the box that random centroids are drawn from.
					var maxs = MatrixExtensions.Copy(_provider[0].Variables);

					for (int recordIndex = 1; recordIndex < recordCount; recordIndex++)
					{
						for (int index = 0; index < variableCount; index++)
						{
							mins[index] = Math.Min(mins[index], _provider[recordIndex].Variables[index]);
							maxs[index] = Math.Max(maxs[index], _provider[recordIndex].Variables[index]);
						}
					}

					// Started iterating.
					var replicationResults = new List<ReplicationResult>();

					// A replication count of zero skips this loop entirely and is reported as an
					// error after it.
					for (int replicationIndex = 0; replicationIndex < _settings.ReplicationCount; replicationIndex++)
					{
						using (new TraceTimer($"k-means replication {replicationIndex + 1}", false))
						{
							// Resolve the start strategy for this replication.
							KMeansStartStrategy startStrategy = StartStrategies.Resolve(_settings.StartStrategy, replicationIndex);

							// Randomize the order of which the cluster are initialized.
							var random = new Random(_settings.RandomSeed + replicationIndex);

							// The same Random instance seeds the start strategy and any later
							// re-seeding of empty groups, so one seed reproduces the whole
							// replication.
							var centroids = StartStrategies.Generate(startStrategy, _provider, variableCount, _settings.GroupCount, mins, maxs, random);
							var membership = new GroupMembership(_provider, _settings.GroupCount);

							// Now crunch the numbers.
							for (int iteration = 0; iteration < _settings.IterationCount; iteration++)
							{
								using (new TraceTimer($"k-means replication {replicationIndex + 1} iteration {iteration + 1}", false))
								{
									// This will keep track on if a point was moved between clusters or not.
									// This is used to figure out when we can exit the loop.
									membership.ResetDirty();

									// During the assignemnt phase, we are calculating the shortest distance between a each point and a centroid.
									// The following array keeps track of that.
									var minDistancesSquared = new double[recordCount];
									var closestClusterIndices = new int[recordCount];

									// Each record writes only its own slot in the two arrays,
									// which is what lets this loop run in parallel without
									// locking.
									Parallel.For(0, recordCount, new ParallelOptions { MaxDegreeOfParallelism = _engineConfiguration.MaxDegreeOfParallelism, CancellationToken = cancellationToken }, recordIndex =>
									{
										// Get the record at the specified index.
										var record = _provider[recordIndex].Variables;
										// Ties go to the lowest centroid index, because the first
										// distance equal to the minimum is taken.
										var closestDistances = centroids.Select(c => Functions.EuclideanDistance(c, record)).ToArray();
										double minDistance = closestDistances.Min();
										int closestClusterIndex = closestDistances.IndexOf(d => d == minDistance);

										// Save the min distance for the specified record.
										// We need this later in the assignment phase.
										minDistancesSquared[recordIndex] = minDistance * minDistance;
										closestClusterIndices[recordIndex] = closestClusterIndex;
									});

									// During the assignemnt phase, we need to figure out if we have an outlier.
									double averageDistanceSquared = minDistancesSquared.Average();

									// Assignment waits for all distances because the outlier test
									// compares each record with the average over every record.
									Parallel.For(0, recordCount, new ParallelOptions { MaxDegreeOfParallelism = _engineConfiguration.MaxDegreeOfParallelism, CancellationToken = cancellationToken }, recordIndex =>
									{
										double minDistanceSquared = minDistancesSquared[recordIndex];
										int closestClusterIndex = closestClusterIndices[recordIndex];

										// A record is an outlier when its squared distance exceeds
										// the threshold times the mean squared distance; with
										// threshold 3 and a mean of 2.0, anything above 6.0 gets
										// -1.
										if (detectOutliers && minDistanceSquared > averageDistanceSquared * _settings.OutlierThreshold)
											membership[recordIndex] = -1;
										else
											membership[recordIndex] = closestClusterIndex;
									});

									// UPDATE PHASE
									// we need to calculate new centroids
									// centroids are calculated AFTER the assignment phase, from the new membership
									var counts = new int[_settings.GroupCount];
									// Centroids are zeroed and rebuilt as sums, so a group with no
									// members is left at zero until it is re-seeded below.
									MatrixExtensions.InitializeZero(centroids);

									for (int recordIndex = 0; recordIndex < recordCount; recordIndex++)
									{
										int id = membership[recordIndex];

										// Outliers (-1) add nothing to any centroid or count.
										if (id == -1) continue;

										var record = _provider[recordIndex];
										for (int index = 0; index < variableCount; index++)
											centroids[id][index] += record.Variables[index];
										counts[id]++;
									}

									List<int> zeroCounts = null;

									for (int groupIndex = 0; groupIndex < _settings.GroupCount; groupIndex++)
									{
										if (counts[groupIndex] > 0)
										{
											for (int index = 0; index < variableCount; index++)
											{
												centroids[groupIndex][index] /= counts[groupIndex];
											}
										}
										else
										{
											// Count == 0, meaning we have a group without any data members.
											if (zeroCounts == null) zeroCounts = new List<int>();
											zeroCounts.Add(groupIndex);
										}
									}

									// Experimental approach where we try to recover the empty groups.
									if (zeroCounts is not null && membership.IsDirty)
									{
										foreach (int zero in zeroCounts)
											centroids[zero] = Extensions.GenerateCentroid(random, variableCount, mins, maxs);
									}

									// Is someone dirty? If yes, then we are not there yet.
									if (!membership.IsDirty)
										break;

									// Per-iteration progress is reported only for a single
									// replication; with several, progress is reported per
									// replication instead.
									if (_settings.ReplicationCount == 1 && progress is not null)
										progress.Report(iteration + 1, 0, _settings.IterationCount, $"Completed {iteration + 1} of {_settings.IterationCount} iterations...");

									// Yield the processing, to allow the Task system to process the progress report
									// before we start the next iteration.
									_ = Task.Yield();
									// Cancellation is checked once per iteration and per
									// replication; the parallel loops also observe the token, and
									// either path ends in a Cancelled result.
									cancellationToken.ThrowIfCancellationRequested();
								}
							}

							#region Sort The Result
							// Relabel the centroids and membership indices.
							membership.Relabel(ref centroids);
							#endregion

							// Membership is relabelled with the centroids before storing so that
							// group numbers are comparable across replications when
							// reproducibility is computed.
							var replicationResult = new ReplicationResult()
							{
								Membership = membership,
								Centroids = centroids,
								StartStrategy = startStrategy
							};

							replicationResults.Add(replicationResult);

							if (_settings.ReplicationCount > 1 && progress is not null)
								progress.Report(replicationIndex + 1, 0, _settings.ReplicationCount, $"Completed {replicationIndex + 1} of {_settings.ReplicationCount} replications...");

							// Yield the processing, to allow the Task system to process the progress report
							// before we start the next iteration.
							_ = Task.Yield();
							cancellationToken.ThrowIfCancellationRequested();
						}
					}

					if (replicationResults.Count == 0)
						return Task.FromResult(new OperationResult<ClusterResults>(OperationResultStatus.Failure, "No replication was produced. Check that the replication count is at least one.", null));


					#region Select best run.
					// Each membership is cast to an int array to build the per-record label lists
					// that reproducibility compares.
					var membershipLists = replicationResults.Select(r => (int[])r.Membership).ToArray();
					var startStrategyLabels = replicationResults.Select(r => StartStrategies.DisplayName(r.StartStrategy)).ToArray();
					var reproducibility = Reproducibility.ComputeMatrix(_settings.GroupCount, membershipLists, startStrategyLabels);
					int replicationIndexWithHighestAverage = ChooseBestReplication(reproducibility, replicationResults, recordCount);

					// -1 means every replication had a group below the minimum size.
					if (replicationIndexWithHighestAverage < 0)
					{
						// No replication met the minimum group size.
						return Task.FromResult(new OperationResult<ClusterResults>(OperationResultStatus.Failure, "No replication met the minimum group size.", null));
					}

					// We've met the minimum group size and have a winner, so record
					// that on the reproducibility result.
					reproducibility.MinimumGroupSizeMet = true;
					reproducibility.BestReplicationIndex = replicationIndexWithHighestAverage;
					var bestReplicationResult = replicationResults[replicationIndexWithHighestAverage];
					#endregion

					// Return the results.
					var results = new ClusterResults
					{
						RecordCount = recordCount,
						VariableCount = variableCount,
						GroupCount = _settings.GroupCount,
						Clusters = bestReplicationResult.Centroids,
						Membership = bestReplicationResult.Membership,
						Reproducibility = replicationResults.Count > 1 ? reproducibility : null
					};
					return Task.FromResult(new OperationResult<ClusterResults>(OperationResultStatus.Success, null, results));
				}
			}
			catch (OperationCanceledException)
			{
				// Cancellation is mapped to a status instead of escaping the task, so callers
				// always get an OperationResult.
				return Task.FromResult(new OperationResult<ClusterResults>(OperationResultStatus.Canceled, null, null));
			}
			catch (Exception ex)
			{
				return Task.FromResult(new OperationResult<ClusterResults>(OperationResultStatus.Failure, ex.Message, null));
			}
		}

		#region Private Methods
		/// <summary>
		/// Choose the best replication that meets minimum group size based on the reproducibility matrix averages (mean reproducibility).
		/// </summary>
		/// <param name="reproducibility">The reproducibility matrix (mean = average).</param>
		/// <param name="replicationResults">The replication results.</param>
		/// <param name="recordCount">The number of records in the datasource.</param>
		/// <returns>The best replication index, or -1 if none meets the minimum group size.</returns>
		private int ChooseBestReplication(ReplicationReproducibility reproducibility, List<ReplicationResult> replicationResults, int recordCount)
		{
			// -1 stays the result when no replication qualifies.
			int bestReplicationIndex = -1;
			double bestAverage = double.MinValue;

			// Loop though all reproducibility result rows.
			// Each row represents a replicate.
			for (int replicationIndex = 0; replicationIndex < replicationResults.Count; replicationIndex++)
			{
				// Ignore any replicates that don't meet minimum group size.
				if (!replicationResults[replicationIndex].MeetsMinimumGroupSize(_settings.MinimumGroupSize, _settings.GroupCount, recordCount))
					continue;

				// Use the pre-computed average.
				double mean = reproducibility.Averages[replicationIndex];

				// First replication, or better mean reproducibility wins.
				if (bestReplicationIndex < 0 || mean > bestAverage)
				{
					bestAverage = mean;
					bestReplicationIndex = replicationIndex;
				}
			}

			return bestReplicationIndex;
		}
		#endregion
	}
}
