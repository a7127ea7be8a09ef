/*
 * Fits a mixture model by expectation–maximization (EM) to records that mix continuous and
 * categorical variables, and returns hard group assignments, per-group profiles, the
 * log-likelihood and BIC. Cluster loops over candidate covariance models and seeded replications,
 * and calls RunEm for each pair. Each replication is seeded by k-means++ with Lloyd refinement
 * when continuous variables exist, otherwise by k-modes++. Inside RunEm each iteration estimates
 * weights, means, scatter and smoothed category probabilities per group, then turns scatter into
 * constrained variances or Cholesky-factored covariances, then recomputes every record's
 * posteriors with log-sum-exp. Cluster keeps the lowest-BIC result across models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Cluster.Core;
using BRASATEC.Data.Abstractions;
using BRASATEC.Diagnostics.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Analysis.Cluster.LatentClass
{
	/// <summary>
	/// Holds only read-only data after construction: the provider, settings and the
	/// continuous-variable index map. Every EM buffer is a local of RunEm, so separate Cluster
	/// calls share no mutable fields.
	/// </summary>
	public class LatentClassClustering
	{


		#region Constants

		// =================================================================
		// 1. MIXTURE MODELING AND EM PARAMETERS
		// Numerical floors and iteration limits used by the EM optimization and its seeding.
		// =================================================================
		private const double MinVariance = 1e-6;
		/// <summary>
		/// Cached once so every normal log-density term, diagonal or full, adds the same ln(2π)
		/// constant.
		/// </summary>
		private static readonly double LogTwoPi = Math.Log(2.0 * Math.PI);
		/// <summary>
		/// Search order under Auto: the six axis-aligned models first, then the five ellipsoidal
		/// ones. Because Cluster only replaces its best result on a strictly lower BIC, an earlier
		/// model in this list wins a tie.
		/// </summary>
		private static readonly LatentClassCovarianceModel[] AutoModels = new[]
		{
			LatentClassCovarianceModel.EII, LatentClassCovarianceModel.VII,
			LatentClassCovarianceModel.EEI, LatentClassCovarianceModel.VEI, LatentClassCovarianceModel.EVI, LatentClassCovarianceModel.VVI,
			LatentClassCovarianceModel.EEE, LatentClassCovarianceModel.EEV, LatentClassCovarianceModel.VEV, LatentClassCovarianceModel.EVV, LatentClassCovarianceModel.VVV
		};

		// Refinement passes used when seeding each replication, and the alternating
		// volume/shape passes used by the VEI and VEV models.
		private const int KMeansRefineIterations = 10;
		/// <summary>
		/// Posterior mass given to each non-chosen group when a hard k-means seed is turned into
		/// soft posteriors, so that no group starts with exactly zero weight.
		/// </summary>
		private const double KMeansSeedEpsilon = 1e-6;
		private const int ParsimonyIterations = 15;

		#endregion

		#region Internal State

		/// <summary>
		/// Indexed by record (m_provider[r].Variables) and describes each variable through
		/// VariableInfo. RunEm reads it from many parallel workers and never writes it.
		/// </summary>
		private readonly IClusteringDataProvider m_provider;
		private readonly ILatentClassSettings m_settings;
		private readonly IClusterEngineConfiguration m_engineConfiguration;
		/// <summary>
		/// Captured once, so the record count is assumed not to change between construction and the
		/// end of Cluster.
		/// </summary>
		private readonly int m_recordCount;
		/// <summary>
		/// Width of the full per-record value vector, continuous and categorical alike.
		/// </summary>
		private readonly int m_variableCount;
		private readonly int m_continuousVariableCount;
		/// <summary>
		/// Maps a compact continuous position to the full variable index. Compact arrays
		/// (variances, scatter, Cholesky factors, compactValues) use the position; full-width
		/// arrays (continuousMeans, Variables) use the index.
		/// </summary>
		private readonly int[] m_continuousVariableIndices;

		#endregion

		#region Constructor

		public LatentClassClustering(IClusteringDataProvider provider, ILatentClassSettings settings, IClusterEngineConfiguration engineConfiguration)
		{
			m_provider = provider;
			m_settings = settings;
			m_engineConfiguration = engineConfiguration;
			m_recordCount = m_provider.Count;
			m_variableCount = m_provider.VariableInfo.Count;
			// Example: variable types [Categorical, Continuous, Categorical, Continuous] give
			// indices [1, 3], so compact position 1 refers to variable 3.
			m_continuousVariableIndices = m_provider.VariableInfo
				.Select((vi, idx) => new { vi, idx })
				.Where(x => x.vi.VariableType == VariableType.Continuous)
				.Select(x => x.idx)
				.ToArray();
			// Zero here switches off every continuous term: covariance finalization, the normal
			// density, and k-means seeding in favour of k-modes.
			m_continuousVariableCount = m_continuousVariableIndices.Length;
		}

		#endregion

		#region Public API

		/// <summary>
		/// Does all its work before returning, and wraps the outcome in a completed Task. Success
		/// carries the lowest-BIC result, cancellation becomes Canceled, and any other exception
		/// becomes Failure with its message.
		/// </summary>
		public Task<OperationResult<LatentClassClusterResults>> Cluster(IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
		{
			// Picks one replication of a single covariance model, either by log-likelihood or by
			// the agreement-matrix index from Reproducibility.
			int ChooseBestReplication(IList<LatentClassClusterResults> results, ReplicationReproducibility reproducibility)
			{
				// With one replication the criterion is skipped, so the reproducibility index is
				// not consulted.
				if (results.Count == 1)
				{
					return 0;
				}

				// LogLikelihood picks the replication with the highest log-likelihood, taking the
				// first on a tie. Reproducibility uses the index from the agreement matrix.
				return m_settings.BestReplicationCriterion switch
				{
					LatentClassReplicationCriterion.LogLikelihood => results.Select((r, index) => new { Index = index, r.LogLikelihood })
						.OrderByDescending(x => x.LogLikelihood)
						.First().Index,
					LatentClassReplicationCriterion.Reproducibility => reproducibility.BestReplicationIndex,
					_ => throw new InvalidOperationException("Unknown best replication criterion.")
				};
			}

			try
			{
				using var timer = new TraceTimer($"latent class {m_settings.GroupCount} groups");

				// Built once and shared by every model and replication. It maps each categorical
				// code to a slot (SlotOf), a slot back to its code (CodeAt), and gives
				// per-variable category counts.
				var categoricalCoding = CategoricalCoding.Build(m_provider);
				// Any CovarianceType other than Auto runs the single VVI model.
				var candidateModels = m_settings.CovarianceType == LatentClassCovarianceType.Auto
					? AutoModels
					: new[] { LatentClassCovarianceModel.VVI };

				// Without continuous variables every covariance model reduces to the same categorical-only model.
				if (m_continuousVariableCount == 0)
				{
					// Keeps only the first candidate (EII under Auto), so the model loop runs once
					// instead of repeating identical categorical-only fits.
					candidateModels = new[] { candidateModels[0] };
				}

				// Example: Auto with 11 models and 5 replications gives 55 runs. With exactly one
				// run, progress is reported per EM iteration instead of per run.
				var totalRuns = candidateModels.Length * m_settings.ReplicationCount;
				var singleRun = totalRuns == 1;
				var completedRuns = 0;

				// Candidate models run in order and replications run serially, retaining the lowest
				// BIC result as execution proceeds.
				LatentClassClusterResults best = null;
				foreach (var model in candidateModels)
				{
					var results = new List<LatentClassClusterResults>();

					for (int replication = 0; replication < m_settings.ReplicationCount; replication++)
					{
						using var replicationTimer = new TraceTimer($"latent class replication ({m_settings.GroupCount} groups, {model}) {replication + 1}");

						//just in case we want to reproduce the same results...
						var rand = new Random(m_settings.RandomSeed + replication);

						var recordPosteriors = InitializePosteriors(rand, categoricalCoding);
						// singleRun is passed as reportIterationProgress, so iteration-level
						// progress appears only when there is no run-level progress to report.
						var result = RunEm(model, recordPosteriors, categoricalCoding, singleRun, progress, cancellationToken);

						results.Add(result);

						completedRuns++;
						if (!singleRun)
						{
							progress?.Report(completedRuns, 0, totalRuns, $"Completed {completedRuns} of {totalRuns} runs...");
							Task.Yield();
						}

						// Checked after every replication as well as inside RunEm. Cancellation
						// escapes to the OperationCanceledException handler and yields a Canceled
						// result.
						cancellationToken.ThrowIfCancellationRequested();
					}

					// The list is empty only when ReplicationCount is zero or negative. In that
					// case no model sets best, and the method returns the Failure result below.
					if (results.Count == 0)
					{
						continue;
					}

					var memberships = results.Select(r => (int[])r.Membership).ToArray();
					// Compares the hard memberships of all replications of this model. The
					// resulting matrix is used for the Reproducibility criterion and is attached
					// to the returned result.
					var reproducibility = Reproducibility.ComputeMatrix(m_settings.GroupCount, memberships, null);
					var bestIdx = ChooseBestReplication(results, reproducibility);
					// A negative index from the reproducibility computation drops this model from
					// the BIC comparison.
					if (bestIdx < 0)
					{
						continue;
					}

					var modelBest = results[bestIdx];
					// Agreement between replications means nothing for a single run, so the matrix
					// is attached only when two or more replications exist.
					modelBest.Reproducibility = results.Count > 1 ? reproducibility : null;

					// BIC is the cross-model selection criterion.
					if (best == null || modelBest.BIC < best.BIC)
					{
						// Reached only when BIC is strictly lower, so among equal-BIC models the
						// one earlier in candidateModels is kept.
						best = modelBest;
					}
				}

				if (best == null)
				{
					return Task.FromResult(new OperationResult<LatentClassClusterResults>(OperationResultStatus.Failure, "No valid replication was produced. Check that the replication count is at least one.", null));
				}

				// Sent once, after the winner is chosen, whether progress was per iteration or per
				// run.
				progress?.Report(new ProgressUpdate(1, $"Converged."));
				return Task.FromResult(new OperationResult<LatentClassClusterResults>(OperationResultStatus.Success, null, best));
			}
			catch (OperationCanceledException)
			{
				return Task.FromResult(new OperationResult<LatentClassClusterResults>(OperationResultStatus.Canceled, null, null));
			}
			catch (Exception ex)
			{
				return Task.FromResult(new OperationResult<LatentClassClusterResults>(OperationResultStatus.Failure, ex.Message, null));
			}
		}

		#endregion
		#region Private Methods

		/// <summary>
		/// Runs a full EM optimization for one covariance model.
		/// </summary>
		private LatentClassClusterResults RunEm(LatentClassCovarianceModel model, double[][] recordPosteriors, CategoricalCoding categoricalCoding, bool reportIterationProgress, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
		{
			// G, the number of mixture components. Every per-group array below has this length.
			var groupCount = m_settings.GroupCount;
			// Decides which scatter form is accumulated (full matrix or diagonal) and which
			// density is used in the E-step (Cholesky-based or per-axis).
			var ellipsoidal = IsEllipsoidal(model);

			// Saved state buffers across all iterations
			var clusterPriors = new double[groupCount];
			// Full-width rows indexed by variable index. Only continuous slots are filled; other
			// slots stay zero and are never read as means.
			var continuousMeans = new double[groupCount][];
			// Compact copy of each group's means in continuous order, used only by the ellipsoidal
			// density, which works entirely in compact space.
			var continuousMeansCompact = new double[groupCount][];
			// Per-group diagonal variances in compact order, replaced each iteration by
			// FinalizeDiagonalVariances.
			var continuousVariances = new double[groupCount][];
			// Lower-triangular factors L with Sigma = L·Lᵀ, one per group. Under EEE all groups
			// share one factor array.
			var continuousCholeskyFactors = new double[groupCount][][];
			var continuousLogDeterminants = new double[groupCount];
			// Keyed by variable index; each value holds one smoothed probability per category
			// slot.
			var categoricalProbabilities = new Dictionary<int, double[]>[groupCount];

			// Starting at negative infinity makes the first convergence test fail, because the
			// absolute difference is infinite, so at least two iterations run before a break is
			// possible.
			var previousLogLikelihood = double.NegativeInfinity;
			// Each pass runs the M-step from the current posteriors (the seed posteriors on the
			// first pass) and then the E-step, which overwrites recordPosteriors for the next
			// pass.
			for (int iteration = 0; iteration < m_settings.IterationCount; iteration++)
			{
				// Fresh every iteration. clusterWeights is the effective size n_g = Σ_r
				// posterior[r][g].
				var clusterWeights = new double[groupCount];
				var scatterDiag = ellipsoidal ? null : new double[groupCount][];
				var scatterFull = ellipsoidal ? new double[groupCount][][] : null;

				// Execute matrix iterations concurrently across cluster group partitions
				Parallel.For(0, groupCount, new ParallelOptions { MaxDegreeOfParallelism = m_engineConfiguration.MaxDegreeOfParallelism }, g => {
					double totalWeight = 0;
					for (int r = 0; r < m_recordCount; r++)
					{
						totalWeight += recordPosteriors[r][g];
					}
					clusterWeights[g] = totalWeight;
					// The E-step normalizes each posterior row to sum to 1, and seed rows also sum
					// to 1, so the priors sum to 1 across groups.
					clusterPriors[g] = totalWeight / m_recordCount;
					continuousMeans[g] = new double[m_variableCount];
					categoricalProbabilities[g] = new Dictionary<int, double[]>();

					// The 1e-10 floor guards against a group whose posterior mass has collapsed toward zero,
					// which would make this weighted mean unbounded.
					var safeWeight = Math.Max(totalWeight, 1e-10);
					for (int v = 0; v < m_variableCount; v++)
					{
						if (m_provider.VariableInfo[v].VariableType == VariableType.Continuous)
						{
							double weightedSum = 0;
							for (int r = 0; r < m_recordCount; r++)
							{
								weightedSum += recordPosteriors[r][g] * m_provider[r].Variables[v];
							}
							// Example: posteriors 0.9 and 0.1 on values 10 and 20 give (9 + 2) /
							// 1.0 = 11.
							continuousMeans[g][v] = weightedSum / safeWeight;
						}
					}

					if (m_continuousVariableCount > 0)
					{
						if (ellipsoidal)
						{
							// Gathers the means into compact order so the E-step can subtract them
							// directly from compactValues.
							var meanCompact = new double[m_continuousVariableCount];
							for (int i = 0; i < m_continuousVariableCount; i++)
							{
								meanCompact[i] = continuousMeans[g][m_continuousVariableIndices[i]];
							}
							continuousMeansCompact[g] = meanCompact;

							// Accumulates the unnormalized weighted scatter S_g = Σ_r w_rg·(x_r −
							// μ_g)(x_r − μ_g)ᵀ. Dividing by weights is left to the model-specific
							// finalizer.
							var scatter = new double[m_continuousVariableCount][];
							for (int i = 0; i < m_continuousVariableCount; i++)
							{
								scatter[i] = new double[m_continuousVariableCount];
							}

							// Reused for every record inside this group's task. It is local to the
							// task, so parallel groups never share it.
							var delta = new double[m_continuousVariableCount];
							for (int r = 0; r < m_recordCount; r++)
							{
								var weight = recordPosteriors[r][g];
								var values = m_provider[r].Variables;
								for (int i = 0; i < m_continuousVariableCount; i++)
								{
									delta[i] = values[m_continuousVariableIndices[i]] - continuousMeans[g][m_continuousVariableIndices[i]];
								}
								for (int i = 0; i < m_continuousVariableCount; i++)
								{
									var weightedDelta = weight * delta[i];
									var scatterRow = scatter[i];
									for (int j = 0; j < m_continuousVariableCount; j++)
									{
										scatterRow[j] += weightedDelta * delta[j];
									}
								}
							}
							scatterFull[g] = scatter;
						}
						else
						{
							// Diagonal models need only the per-axis sums Σ_r w_rg·(x_rd − μ_gd)²,
							// so cross terms are never formed.
							var scatterRow = new double[m_continuousVariableCount];
							for (int i = 0; i < m_continuousVariableCount; i++)
							{
								var v = m_continuousVariableIndices[i];
								var mean = continuousMeans[g][v];
								double sum = 0;
								for (int r = 0; r < m_recordCount; r++)
								{
									var delta = m_provider[r].Variables[v] - mean;
									sum += recordPosteriors[r][g] * delta * delta;
								}
								scatterRow[i] = sum;
							}
							scatterDiag[g] = scatterRow;
						}
					}

					for (int v = 0; v < m_variableCount; v++)
					{
						if (m_provider.VariableInfo[v].VariableType == VariableType.Categorical)
						{
							var categoryCount = categoricalCoding.CategoryCount(v);
							var weightByCategory = new double[categoryCount];
							for (int r = 0; r < m_recordCount; r++)
							{
								// Maps the record's code to a slot index, which must lie below
								// CategoryCount(v) for the array access to succeed.
								var slot = categoricalCoding.SlotOf(v, m_provider[r].Variables[v]);
								weightByCategory[slot] += recordPosteriors[r][g];
							}

							var totalCategoricalWeight = weightByCategory.Sum();
							var probabilities = new double[categoryCount];
							for (int c = 0; c < categoryCount; c++)
							{
								// Adds a 0.001 pseudo-count to each category so every probability
								// stays positive and its logarithm in the E-step stays finite.
								// Example: slot weights [3, 0] give 3.001/3.002 ≈ 0.99967 and
								// 0.001/3.002 ≈ 0.00033.
								probabilities[c] = (weightByCategory[c] + 0.001) / (totalCategoricalWeight + 0.001 * categoryCount);
							}
							categoricalProbabilities[g][v] = probabilities;
						}
					}
				});

				// Runs after the parallel loop because pooled models (EEI, EII, EEE and others)
				// need every group's scatter and weight at once.
				if (m_continuousVariableCount > 0)
				{
					if (ellipsoidal)
					{
						FinalizeEllipsoidalCovariances(model, scatterFull, clusterWeights, continuousCholeskyFactors, continuousLogDeterminants);
					}
					else
					{
						FinalizeDiagonalVariances(model, scatterDiag, clusterWeights, continuousVariances);
					}
				}

				// E-Step loop mapped concurrently across records. Each slot of recordLogLikelihoods is written by exactly one iteration.
				var recordLogLikelihoods = new double[m_recordCount];
				// One task per record. Each writes only recordPosteriors[r] and
				// recordLogLikelihoods[r], and reads the parameters fixed by the M-step above.
				Parallel.For(0, m_recordCount, new ParallelOptions { MaxDegreeOfParallelism = m_engineConfiguration.MaxDegreeOfParallelism }, r => {
					var logLikelihoods = new double[groupCount];
					var record = m_provider[r];
					double[] values = record.Variables;
					// Continuous values in compact order, matching the compact variances and
					// Cholesky factors.
					double[] compactValues = null;
					// Allocated per record because MultivariateNormalLogPdf writes its
					// forward-substitution results into it. Sharing one buffer across records
					// would race.
					double[] solveScratch = null;
					if (m_continuousVariableCount > 0)
					{
						compactValues = new double[m_continuousVariableCount];
						for (int d = 0; d < m_continuousVariableCount; d++)
						{
							compactValues[d] = values[m_continuousVariableIndices[d]];
						}
						if (ellipsoidal)
						{
							solveScratch = new double[m_continuousVariableCount];
						}
					}

					for (int g = 0; g < groupCount; g++)
					{
						// Log joint density of the record and group g, built up additively. A
						// group whose prior is exactly zero gets negative infinity here, which
						// ends up as a zero posterior.
						double logLik = Math.Log(clusterPriors[g]);

						// Continuous probability term
						if (m_continuousVariableCount > 0)
						{
							// Full-covariance path: density from the group's Cholesky factor and
							// log-determinant.
							if (ellipsoidal)
							{
								logLik += MultivariateNormalLogPdf(compactValues, continuousMeansCompact[g], continuousCholeskyFactors[g], continuousLogDeterminants[g], solveScratch);
							}
							else
							{
								var means = continuousMeans[g];
								var variances = continuousVariances[g];
								for (int d = 0; d < m_continuousVariableCount; d++)
								{
									var diff = compactValues[d] - means[m_continuousVariableIndices[d]];
									var var = variances[d];
									// Sum of independent univariate normal log-densities, one per
									// axis, using the floored variance for that axis.
									logLik += -0.5 * (LogTwoPi + Math.Log(var) + (diff * diff) / var);
								}
							}
						}

						// Categorical probability term
						for (int v = 0; v < m_variableCount; v++)
						{
							// Categorical variables are treated as independent given the group, so
							// each adds the log of the probability of its observed category.
							if (m_provider.VariableInfo[v].VariableType == VariableType.Categorical)
							{
								var slot = categoricalCoding.SlotOf(v, values[v]);
								logLik += Math.Log(categoricalProbabilities[g][v][slot]);
							}
						}

						logLikelihoods[g] = logLik;
					}

					// Normalize probabilities per-record via Log-Sum-Exp trick
					double maxLogLik = logLikelihoods[0];
					for (int g = 1; g < groupCount; g++)
					{
						if (logLikelihoods[g] > maxLogLik)
						{
							maxLogLik = logLikelihoods[g];
						}
					}

					double sumExp = 0;
					for (int g = 0; g < groupCount; g++)
					{
						double probVal = Math.Exp(logLikelihoods[g] - maxLogLik);
						logLikelihoods[g] = probVal;
						sumExp += probVal;
					}

					var posteriors = new double[groupCount];
					for (int g = 0; g < groupCount; g++)
					{
						posteriors[g] = logLikelihoods[g] / sumExp;
					}
					// Replaces the whole row instead of writing into it, so the array that fed
					// this M-step is not partly overwritten.
					recordPosteriors[r] = posteriors;
					// log Σ_g exp(logLik_g), the record's marginal log-likelihood under the
					// current parameters.
					recordLogLikelihoods[r] = Math.Log(sumExp) + maxLogLik;
				});

				// Summed sequentially, in record order, after the parallel loop, so the total does
				// not depend on thread scheduling.
				double sumLogLik = 0.0;
				for (int r = 0; r < m_recordCount; r++)
				{
					sumLogLik += recordLogLikelihoods[r];
				}

				if (reportIterationProgress)
				{
					progress?.Report(iteration + 1, 0, m_settings.IterationCount, $"Completed {iteration + 1} of {m_settings.IterationCount} iterations...");
					Task.Yield();
				}

				// Checked once per iteration, after progress is reported and before the
				// convergence test.
				cancellationToken.ThrowIfCancellationRequested();

				// Absolute change in total log-likelihood. On a break, previousLogLikelihood still
				// holds the previous iteration's total, and that value is what LogLikelihood and
				// BIC report below.
				if (Math.Abs(sumLogLik - previousLogLikelihood) < m_settings.ConvergenceThreshold)
				{
					break;
				}

				previousLogLikelihood = sumLogLik;
			}

			var finalMembership = new GroupMembership(m_provider, groupCount);
			for (int r = 0; r < m_recordCount; r++)
			{
				// Hard assignment by highest posterior. Array.IndexOf returns the first maximum,
				// so ties go to the lowest group index.
				var argmaxIndex = Array.IndexOf(recordPosteriors[r], recordPosteriors[r].Max());
				finalMembership[r] = argmaxIndex;
			}

			// Model-based centres. Continuous variables take the EM mean; categorical variables
			// take the code of the most probable slot. Any other variable type stays at 0.
			var finalComponentMeans = new double[groupCount][];
			for (int g = 0; g < groupCount; g++)
			{
				finalComponentMeans[g] = new double[m_variableCount];
				for (int v = 0; v < m_variableCount; v++)
				{
					if (m_provider.VariableInfo[v].VariableType == VariableType.Continuous)
					{
						finalComponentMeans[g][v] = continuousMeans[g][v];
					}
					else if (m_provider.VariableInfo[v].VariableType == VariableType.Categorical)
					{
						var weights = categoricalProbabilities[g][v];
						var modeSlot = Array.IndexOf(weights, weights.Max());
						finalComponentMeans[g][v] = categoricalCoding.CodeAt(v, modeSlot);
					}
				}
			}

			// Unlike ComponentMeans, these profiles come from the hard assignment: plain averages
			// and category counts over assigned records.
			var finalMemberProfiles = ComputeMemberProfiles(finalMembership, groupCount, categoricalCoding);

			var modelParameterCount = ParameterCount(model, categoricalCoding);
			// BIC = k·ln N − 2·logL, where lower is better. Example: k = 10, N = 100, logL = −200
			// gives 10·4.605 + 400 ≈ 446.05.
			var bic = modelParameterCount * Math.Log(m_recordCount) - 2 * previousLogLikelihood;

			var results = new LatentClassClusterResults
			{
				RecordCount = m_recordCount,
				VariableCount = m_variableCount,
				GroupCount = groupCount,
				Clusters = finalMemberProfiles,
				ComponentMeans = finalComponentMeans,
				Membership = finalMembership,
				LogLikelihood = previousLogLikelihood,
				BIC = bic,
				DegreesOfFreedom = modelParameterCount,
				CovarianceModel = model,
			};

			return results;
		}

		/// <summary>
		/// Computes summary profiles (mode for categoricals, mean for continuous).
		/// </summary>
		private double[][] ComputeMemberProfiles(GroupMembership membership, int groupCount, CategoricalCoding categoricalCoding)
		{
			// Profile rows per group; continuous slots collect sums, which are divided by counts
			// at the end.
			var profiles = new double[groupCount][];
			var counts = new int[groupCount];
			// Per group, per categorical variable, counts of assigned records in each category
			// slot.
			var freq = new Dictionary<int, int[]>[groupCount];

			for (int g = 0; g < groupCount; g++)
			{
				profiles[g] = new double[m_variableCount];
				freq[g] = new Dictionary<int, int[]>();
				for (int v = 0; v < m_variableCount; v++)
				{
					if (m_provider.VariableInfo[v].VariableType == VariableType.Categorical)
					{
						freq[g][v] = new int[categoricalCoding.CategoryCount(v)];
					}
				}
			}

			for (int r = 0; r < m_recordCount; r++)
			{
				int gIndex = membership[r];
				// A negative membership leaves the record out of every profile.
				if (gIndex >= 0)
				{
					double[] values = m_provider[r].Variables;
					for (int v = 0; v < m_variableCount; v++)
					{
						if (m_provider.VariableInfo[v].VariableType == VariableType.Categorical)
						{
							freq[gIndex][v][categoricalCoding.SlotOf(v, values[v])]++;
						}
						else
						{
							// Every non-categorical variable is summed here and averaged below.
							profiles[gIndex][v] += values[v];
						}
					}
					counts[gIndex]++;
				}
			}

			for (int g = 0; g < groupCount; g++)
			{
				for (int v = 0; v < m_variableCount; v++)
				{
					if (m_provider.VariableInfo[v].VariableType == VariableType.Categorical)
					{
						// A group with no assigned records keeps zeros for all its profile values.
						if (counts[g] > 0)
						{
							var counters = freq[g][v];
							// Most frequent slot, converted back to its code. The first maximum
							// wins, so ties go to the lowest slot.
							profiles[g][v] = categoricalCoding.CodeAt(v, Array.IndexOf(counters, counters.Max()));
						}
					}
					else
					{
						if (counts[g] > 0)
						{
							profiles[g][v] /= counts[g];
						}
					}
				}
			}

			return profiles;
		}

		/// <summary>
		/// Finalizes the diagonal covariance matrix variances according to the specified parsimonious variance model.
		/// </summary>
		/// <param name="model">The covariance model dictating the parameter tie structure (EII, VII, EEI, VEI, EVI, or VVI).</param>
		/// <param name="scatterDiag">Accumulated weighted sum of squared deviations [G x D] from the M-Step.</param>
		/// <param name="clusterWeights">Effective weights of each cluster (array of length G).</param>
		/// <param name="continuousVariances">Destination buffer [G x D] to store the estimated variances.</param>
		private void FinalizeDiagonalVariances(LatentClassCovarianceModel model, double[][] scatterDiag, double[] clusterWeights, double[][] continuousVariances)
		{
			// Each case writes continuousVariances[g][d] for every group and axis, floored at
			// MinVariance so the density's Log and division stay finite.
			var groupCount = m_settings.GroupCount;
			var cv = m_continuousVariableCount;

			for (int g = 0; g < groupCount; g++)
			{
				// New arrays on every call, so the previous iteration's variances are replaced,
				// not updated in place.
				continuousVariances[g] = new double[cv];
			}

			var totalClusterWeight = 0.0;
			for (int g = 0; g < groupCount; g++)
			{
				totalClusterWeight += clusterWeights[g];
			}
			// Total effective weight N. Because posterior rows sum to 1 this is normally the
			// record count; the floor only covers an empty total.
			var safeTotalWeight = Math.Max(totalClusterWeight, 1e-10);

			switch (model)
			{
				case LatentClassCovarianceModel.VVI:
					// Volume varies, Shape varies, Orientation = Identity (Axis-Aligned):
					// Variance per cluster and dimension: s_gd / n_g
					for (int g = 0; g < groupCount; g++)
					{
						// Each group and axis gets its own weighted variance, with no sharing.
						// Example: scatter 8 over weight 4 gives variance 2.
						var w = Math.Max(clusterWeights[g], 1e-10);
						for (int d = 0; d < cv; d++)
						{
							continuousVariances[g][d] = Math.Max(scatterDiag[g][d] / w, MinVariance);
						}
					}
					break;

				case LatentClassCovarianceModel.EEI:
					// Equal Volume, Equal Shape, Axis-Aligned:
					// Shared across all clusters: s_d = Sum_g(s_gd) / N
					for (int d = 0; d < cv; d++)
					{
						// Pools scatter across groups per axis, so all groups share one variance
						// per axis. Example: scatters 6 and 2 with N = 4 give 2 on that axis.
						var totalScatter = 0.0;
						for (int g = 0; g < groupCount; g++)
						{
							totalScatter += scatterDiag[g][d];
						}

						var sharedVariance = Math.Max(totalScatter / safeTotalWeight, MinVariance);

						for (int g = 0; g < groupCount; g++)
						{
							continuousVariances[g][d] = sharedVariance;
						}
					}
					break;

				case LatentClassCovarianceModel.EII:
					// Equal Volume, Spherical (Scalar Identity):
					// Shared across all clusters and dimensions: v = Sum_g(Sum_d(s_gd)) / (N * D)
					{
						// One variance for every group and axis. Example: total scatter 20 with N
						// = 5 and 2 axes gives 20 / 10 = 2.
						var globalScatter = 0.0;
						for (int g = 0; g < groupCount; g++)
						{
							for (int d = 0; d < cv; d++)
							{
								globalScatter += scatterDiag[g][d];
							}
						}

						var sharedVariance = Math.Max(globalScatter / (safeTotalWeight * cv), MinVariance);

						for (int g = 0; g < groupCount; g++)
						{
							for (int d = 0; d < cv; d++)
							{
								continuousVariances[g][d] = sharedVariance;
							}
						}
					}
					break;

				case LatentClassCovarianceModel.VII:
					// Varying Volume, Spherical:
					// Separate per cluster, shared across dimensions: v_g = Sum_d(s_gd) / (n_g * D)
					for (int g = 0; g < groupCount; g++)
					{
						// One variance per group shared by all its axes. Example: scatters [6, 2]
						// with weight 2 give 8 / 4 = 2.
						var w = Math.Max(clusterWeights[g], 1e-10);
						var sum = 0.0;
						for (int d = 0; d < cv; d++)
						{
							sum += scatterDiag[g][d];
						}

						var sphericalVariance = Math.Max(sum / (w * cv), MinVariance);

						for (int d = 0; d < cv; d++)
						{
							continuousVariances[g][d] = sphericalVariance;
						}
					}
					break;

				case LatentClassCovarianceModel.EVI:
					// Equal volume, varying shape, axis-aligned.
					{
						// For each group, the geometric mean of its axis scatters, det^(1/D).
						// Their sum divided by N gives the shared volume, and each axis keeps its
						// scatter relative to that geometric mean as its shape.
						var classScatterDeterminant = new double[groupCount];
						double totalGeometricDeterminant = 0.0;

						for (int g = 0; g < groupCount; g++)
						{
							double logDet = 0.0;
							for (int d = 0; d < cv; d++)
							{
								logDet += Math.Log(Math.Max(scatterDiag[g][d], MinVariance));
							}
							classScatterDeterminant[g] = Math.Exp(logDet / cv);
							totalGeometricDeterminant += classScatterDeterminant[g];
						}

						totalGeometricDeterminant = Math.Max(totalGeometricDeterminant / safeTotalWeight, MinVariance);

						for (int g = 0; g < groupCount; g++)
						{
							for (int d = 0; d < cv; d++)
							{
								// The MinVariance floor covers an axis whose weighted scatter is exactly zero.
								var orientationScale = Math.Max(scatterDiag[g][d], MinVariance) / Math.Max(classScatterDeterminant[g], MinVariance);
								// Example: scatters [4, 1] have geometric mean 2, so the shape is
								// [2, 0.5]. With a shared volume of 3 the variances are [6, 1.5].
								// The shape product is 1, so every group has the same determinant.
								continuousVariances[g][d] = Math.Max(totalGeometricDeterminant * orientationScale, MinVariance);
							}
						}
					}
					break;

				case LatentClassCovarianceModel.VEI:
					// Varying volume, equal shape, axis-aligned: volumes and shape proportions are updated alternately.
					{
						// Alternates between a common shape vector (variance proportions whose
						// product is 1) and per-group volumes for ParsimonyIterations passes, then
						// multiplies them.
						var classVolumes = new double[groupCount];
						var varianceProportions = new double[cv];

						for (int g = 0; g < groupCount; g++)
						{
							var safeWeight = Math.Max(clusterWeights[g], 1e-10);
							var sum = 0.0;
							for (int d = 0; d < cv; d++)
							{
								sum += scatterDiag[g][d] / safeWeight;
							}
							// Starting volume: the mean per-axis variance of the group.
							classVolumes[g] = Math.Max(sum / cv, MinVariance);
						}

						//start from unit variance proportions
						for (int d = 0; d < cv; d++)
						{
							// Unit proportions make the first volume estimate a plain average of
							// variances.
							varianceProportions[d] = 1.0;
						}

						for (int it = 0; it < ParsimonyIterations; it++)
						{
							// Sums, per axis, the scatter scaled by each group's volume, then
							// normalizes by their geometric mean so the proportions multiply to 1.
							var sumLogGlobalVar = 0.0;
							var globalDimVar = new double[cv];

							for (int d = 0; d < cv; d++)
							{
								var sum = 0.0;
								for (int g = 0; g < groupCount; g++)
								{
									sum += scatterDiag[g][d] / classVolumes[g];
								}
								globalDimVar[d] = Math.Max(sum, MinVariance);
								sumLogGlobalVar += Math.Log(globalDimVar[d]);
							}

							var geometricDimScale = Math.Exp(sumLogGlobalVar / cv);
							for (int d = 0; d < cv; d++)
							{
								varianceProportions[d] = globalDimVar[d] / geometricDimScale;
							}

							// Update Volume V_g = (1/n_g * D) * Sum_d(s_gd / lambda_d)
							for (int g = 0; g < groupCount; g++)
							{
								// With the proportions fixed, each group's volume becomes its mean
								// per-axis variance after dividing out the shape. The next pass
								// uses these volumes to re-estimate the shape.
								var w = Math.Max(clusterWeights[g], 1e-10);
								var sum = 0.0;
								for (int d = 0; d < cv; d++)
								{
									sum += scatterDiag[g][d] / w / varianceProportions[d];
								}
								classVolumes[g] = Math.Max(sum / cv, MinVariance);
							}
						}

						// Finalize variances per cluster
						for (int g = 0; g < groupCount; g++)
						{
							for (int d = 0; d < cv; d++)
							{
								// Final variance is volume × proportion. Example: volume 2 with
								// proportions [2, 0.5] gives [4, 1].
								continuousVariances[g][d] = Math.Max(classVolumes[g] * varianceProportions[d], MinVariance);
							}
						}
					}
					break;

				default:
					// Ellipsoidal models are routed to FinalizeEllipsoidalCovariances, so reaching
					// this branch means the model and the IsEllipsoidal routing disagree.
					throw new InvalidOperationException($"{model} is not a diagonal-family covariance model.");
			}
		}

		/// <summary>
		/// Finalizes the ellipsoidal (full) covariance structures for all latent clusters using eigendecomposition and lower triangular Cholesky factorization.
		/// </summary>
		/// <param name="model">The ellipsoidal covariance model dictating orientation and volume constraints.</param>
		/// <param name="scatterFull">3D array of empirical scatter matrices per cluster.</param>
		/// <param name="clusterWeights">Expected membership weights per cluster.</param>
		/// <param name="choleskyFactors">Output parameter 3D array to store L for each cluster.</param>
		/// <param name="logDeterminants">Output 1D array of 2 * Σlog(L_ii) for each cluster.</param>
		private void FinalizeEllipsoidalCovariances(LatentClassCovarianceModel model, double[][][] scatterFull, double[] clusterWeights, double[][][] choleskyFactors, double[] logDeterminants)
		{
			// n is the group count here and d the continuous dimension. Each path leaves a
			// Cholesky factor and log-determinant per group for the E-step.
			var n = m_settings.GroupCount;
			var d = m_continuousVariableCount;

			// Sigma_g is derived directly from each cluster's weighted scatter and factorized once per M-step.

			if (model == LatentClassCovarianceModel.EEE)
			{
				// EEE pools all groups' scatter into one covariance and factorizes it once.
				var totalWeight = 0.0;
				for (int g = 0; g < n; g++)
				{
					totalWeight += clusterWeights[g];
				}
				var safeTotal = Math.Max(totalWeight, 1e-10);

				var avgScatter = new double[d][];
				for (int i = 0; i < d; i++)
				{
					avgScatter[i] = new double[d];
				}

				for (int g = 0; g < n; g++)
				{
					var clusterScatter = scatterFull[g];
					for (int i = 0; i < d; i++)
					{
						for (int j = 0; j < d; j++)
						{
							avgScatter[i][j] += clusterScatter[i][j];
						}
					}
				}

				for (int i = 0; i < d; i++)
				{
					for (int j = 0; j < d; j++)
					{
						avgScatter[i][j] /= safeTotal;
					}
					// Floors only the diagonal. Off-diagonal terms are left as estimated, and
					// FactorizeCovariance adds a ridge if the matrix is still not positive
					// definite.
					avgScatter[i][i] = Math.Max(avgScatter[i][i], MinVariance);
				}

				// Every group receives the same factor array, so the E-step reads one shared
				// read-only factor.
				var (L, logDet) = FactorizeCovariance(avgScatter, d);
				for (int g = 0; g < n; g++)
				{
					choleskyFactors[g] = L;
					logDeterminants[g] = logDet;
				}
			}
			else if (model == LatentClassCovarianceModel.VVV)
			{
				// VVV gives each group its own covariance S_g / n_g. Groups are independent, so
				// they are factorized in parallel.
				Parallel.For(0, n, new ParallelOptions { MaxDegreeOfParallelism = m_engineConfiguration.MaxDegreeOfParallelism }, g => {
					var safeWeight = Math.Max(clusterWeights[g], 1e-10);
					var clusterScatter = scatterFull[g];
					var updatedCov = new double[d][];
					for (int i = 0; i < d; i++)
					{
						updatedCov[i] = new double[d];
						for (int j = 0; j < d; j++)
						{
							updatedCov[i][j] = clusterScatter[i][j] / safeWeight;
						}
						updatedCov[i][i] = Math.Max(updatedCov[i][i], MinVariance);
					}
					(choleskyFactors[g], logDeterminants[g]) = FactorizeCovariance(updatedCov, d);
				});
			}
			else
			{
				// The remaining models keep each group's eigenvectors as its orientation and
				// constrain only the eigenvalues. The eigenvalues of the unnormalized scatter are
				// sorted descending, so position i means the i-th largest axis.
				var classVectors = new double[n][][];
				var classEigenvalues = new double[n][];
				Parallel.For(0, n, new ParallelOptions { MaxDegreeOfParallelism = m_engineConfiguration.MaxDegreeOfParallelism }, g => {
					(classVectors[g], classEigenvalues[g]) = SymmetricEigenDescending(scatterFull[g], d);
				});

				var totalClusterWeight = 0.0;
				for (int g = 0; g < n; g++)
				{
					totalClusterWeight += clusterWeights[g];
				}

				var safeTotalWeight = Math.Max(totalClusterWeight, 1e-10);

				var classDiagonals = new double[n][];
				switch (model)
				{
					case LatentClassCovarianceModel.EEV:
						{
							// EEV shares one set of eigenvalues: at each rank i, the eigenvalues
							// are summed across groups and divided by N. Volume and shape are
							// common, orientation is per group.
							var sharedDiag = new double[d];
							for (int i = 0; i < d; i++)
							{
								var sum = 0.0;
								for (int g = 0; g < n; g++)
								{
									sum += classEigenvalues[g][i];
								}
								sharedDiag[i] = Math.Max(sum / safeTotalWeight, MinVariance);
							}
							for (int g = 0; g < n; g++)
							{
								classDiagonals[g] = sharedDiag;
							}
						}
						break;

					case LatentClassCovarianceModel.EVV:
						{
							// Same construction as EVI applied to eigenvalues: a common volume
							// from the summed geometric means over N, and per-group shape from
							// each group's eigenvalues relative to its geometric mean.
							var classGeometricMeans = new double[n];
							var totalGeometricMean = 0.0;

							for (int g = 0; g < n; g++)
							{
								var sumLog = 0.0;
								for (int i = 0; i < d; i++)
								{
									sumLog += Math.Log(Math.Max(classEigenvalues[g][i], MinVariance));
								}
								classGeometricMeans[g] = Math.Exp(sumLog / d);
								totalGeometricMean += classGeometricMeans[g];
							}

							totalGeometricMean = Math.Max(totalGeometricMean / safeTotalWeight, MinVariance);

							for (int g = 0; g < n; g++)
							{
								// Rescales the group's eigenvalues so their geometric mean equals
								// the common volume. Example: eigenvalues [4, 1] (geometric mean
								// 2) with a volume of 3 become [6, 1.5].
								var scale = totalGeometricMean / Math.Max(classGeometricMeans[g], MinVariance);
								var classDiag = new double[d];
								for (int i = 0; i < d; i++)
								{
									classDiag[i] = Math.Max(scale * classEigenvalues[g][i], MinVariance);
								}
								classDiagonals[g] = classDiag;
							}
						}
						break;

					case LatentClassCovarianceModel.VEV:
						{
							// Same alternating scheme as VEI, with ranked eigenvalues in place of
							// axis scatters: a common shape vector whose product is 1, and
							// per-group volumes.
							var classVolumes = new double[n];
							for (int g = 0; g < n; g++)
							{
								var safeWeight = Math.Max(clusterWeights[g], 1e-10);
								var sum = 0.0;
								for (int i = 0; i < d; i++)
								{
									sum += classEigenvalues[g][i] / safeWeight;
								}
								classVolumes[g] = Math.Max(sum / d, MinVariance);
							}

							var diagProportions = new double[d];
							for (int i = 0; i < d; i++)
							{
								diagProportions[i] = 1.0;
							}

							for (int it = 0; it < ParsimonyIterations; it++)
							{
								var sumLog = 0.0;
								var globalEigenMeans = new double[d];

								for (int i = 0; i < d; i++)
								{
									var sum = 0.0;
									for (int g = 0; g < n; g++)
									{
										sum += classEigenvalues[g][i] / classVolumes[g];
									}
									globalEigenMeans[i] = Math.Max(sum, MinVariance);
									sumLog += Math.Log(globalEigenMeans[i]);
								}

								var geometricEigenMean = Math.Exp(sumLog / d);
								for (int i = 0; i < d; i++)
								{
									diagProportions[i] = globalEigenMeans[i] / geometricEigenMean;
								}

								for (int g = 0; g < n; g++)
								{
									var safeWeight = Math.Max(clusterWeights[g], 1e-10);
									var sum = 0.0;
									for (int i = 0; i < d; i++)
									{
										sum += classEigenvalues[g][i] / safeWeight / diagProportions[i];
									}
									classVolumes[g] = Math.Max(sum / d, MinVariance);
								}
							}

							for (int g = 0; g < n; g++)
							{
								var classDiag = new double[d];
								for (int i = 0; i < d; i++)
								{
									classDiag[i] = Math.Max(classVolumes[g] * diagProportions[i], MinVariance);
								}
								classDiagonals[g] = classDiag;
							}
						}
						break;

					default:
						throw new InvalidOperationException($"{model} is not an ellipsoidal covariance model.");
				}

				// Rebuilds Sigma_g = V_g·diag(λ)·V_gᵀ from the group's own eigenvectors and the
				// constrained eigenvalues, then factorizes it.
				Parallel.For(0, n, new ParallelOptions { MaxDegreeOfParallelism = m_engineConfiguration.MaxDegreeOfParallelism }, g => {
					var updatedCov = ReconstructSymmetric(classVectors[g], classDiagonals[g], d);
					(choleskyFactors[g], logDeterminants[g]) = FactorizeCovariance(updatedCov, d);
				});
			}
		}

		/// <summary>
		/// Reconstructs a symmetric matrix Σ = V * diag(lambda) * V^T from its eigenvector basis and eigenvalues.
		/// </summary>
		/// <param name="vectors">Orthogonal eigenvector basis [Dims x Dims].</param>
		/// <param name="diagonal">Eigenvalues array [Dims].</param>
		/// <param name="d">Dimensions count.</param>
		/// <returns>Target reconstructed symmetric matrix [Dims x Dims].</returns>
		private static double[][] ReconstructSymmetric(double[][] vectors, double[] diagonal, int d)
		{
			// Σ_ij = Σ_k λ_k·V_ik·V_jk. The columns of vectors are the eigenvectors. Example:
			// identity vectors with diagonal [2, 3] give diag(2, 3).
			var matrix = new double[d][];
			for (int i = 0; i < d; i++)
			{
				matrix[i] = new double[d];
			}

			for (int eig = 0; eig < d; eig++)
			{
				var eigenvalue = diagonal[eig];
				for (int i = 0; i < d; i++)
				{
					var vectorI = eigenvalue * vectors[i][eig];
					var row = matrix[i];
					for (int j = 0; j < d; j++)
					{
						row[j] += vectorI * vectors[j][eig];
					}
				}
			}

			return matrix;
		}

		/// <summary>
		/// Performs Symmetric Eigenvalue Decomposition (SEVD) using Jacobi rotations.
		/// Sorts eigenvalues and corresponding vectors in descending order.
		/// </summary>
		/// <param name="matrix">Symmetric input covariance matrix.</param>
		/// <param name="d">Matrix dimension (size).</param>
		/// <returns>Tuple holding orthogonal eigenvector matrix and eigenvalues array.</returns>
		private static (double[][] vectors, double[] values) SymmetricEigenDescending(double[][] matrix, int d)
		{
			// Rotations are applied to a copy, so the caller's scatter matrix is unchanged. After
			// convergence the diagonal of D holds the eigenvalues.
			var D = new double[d][];
			for (int i = 0; i < d; i++)
			{
				D[i] = (double[])matrix[i].Clone();
			}

			// Starts at the identity and accumulates every rotation, so its columns end up as the
			// eigenvectors matching D's diagonal.
			var V = new double[d][];
			for (int i = 0; i < d; i++)
			{
				V[i] = new double[d];
				V[i][i] = 1.0;
			}

			const int maxIterations = 100;
			// A 1×1 matrix is already diagonal; its single value is returned with vector [1].
			if (d > 1)
			{
				for (int it = 0; it < maxIterations; it++)
				{
					var sumOffDiag = 0.0;
					for (int p = 0; p < d; p++)
					{
						for (int q = p + 1; q < d; q++)
						{
							sumOffDiag += D[p][q] * D[p][q];
						}
					}
					// Stops once the off-diagonal squared mass above the diagonal is negligible.
					// Otherwise at most maxIterations full sweeps run.
					if (sumOffDiag <= 1e-24)
					{
						break;
					}

					for (int p = 0; p < d - 1; p++)
					{
						for (int q = p + 1; q < d; q++)
						{
							var offDiag = D[p][q];
							// Entries already zero need no rotation, which also avoids dividing by
							// zero in coeff.
							if (offDiag == 0)
							{
								continue;
							}

							// theta = (a_qq − a_pp) / (2·a_pq). The tangent chosen below is the
							// smaller root of t² + 2·theta·t − 1 = 0, so the rotation angle is at
							// most 45° and zeroes a_pq.
							var coeff = 0.5 * (D[q][q] - D[p][p]) / offDiag;
							var tanAngle = coeff >= 0.0
								? 1.0 / (coeff + Math.Sqrt(coeff * coeff + 1.0))
								: -1.0 / (-coeff + Math.Sqrt(coeff * coeff + 1.0));
							var cos = 1.0 / Math.Sqrt(tanAngle * tanAngle + 1.0);
							var sin = tanAngle * cos;
							// tau = sin/(1 + cos) lets the updates below be written as small
							// corrections to the old values, which is the usual form of the Jacobi
							// update.
							var tau = sin / (1.0 + cos);

							var diagP = D[p][p];
							var diagQ = D[q][q];
							// Updates the two diagonal entries by ∓t·a_pq, after which the (p, q)
							// pair is set exactly to zero.
							D[p][p] = diagP - tanAngle * offDiag;
							D[q][q] = diagQ + tanAngle * offDiag;
							D[p][q] = 0.0;
							D[q][p] = 0.0;

							// Rotates rows and columns p and q for every other index r, writing
							// both triangles so D stays symmetric.
							for (int r = 0; r < d; r++)
							{
								if (r != p && r != q)
								{
									var dpr = D[r][p];
									var dqr = D[r][q];
									D[r][p] = dpr - sin * (dqr + tau * dpr);
									D[p][r] = D[r][p];
									D[r][q] = dqr + sin * (dpr - tau * dqr);
									D[q][r] = D[r][q];
								}
							}

							// Applies the same rotation to columns p and q of V.
							for (int r = 0; r < d; r++)
							{
								var vp = V[r][p];
								var vq = V[r][q];
								V[r][p] = vp - sin * (vq + tau * vp);
								V[r][q] = vq + sin * (vp - tau * vq);
							}
						}
					}
				}
			}

			var values = new double[d];
			for (int i = 0; i < d; i++)
			{
				values[i] = D[i][i];
			}

			// OrderByDescending is stable, so equal eigenvalues keep their original column order.
			// Columns of V are permuted to match.
			var order = Enumerable.Range(0, d).OrderByDescending(k => values[k]).ToArray();
			var sortedValues = new double[d];
			var sortedVectors = new double[d][];
			for (int i = 0; i < d; i++)
			{
				sortedVectors[i] = new double[d];
			}

			for (int newCol = 0; newCol < d; newCol++)
			{
				var oldCol = order[newCol];
				sortedValues[newCol] = values[oldCol];
				for (int r = 0; r < d; r++)
				{
					sortedVectors[r][newCol] = V[r][oldCol];
				}
			}

			return (sortedVectors, sortedValues);
		}

		/// <summary>
		/// Identifies if the covariance model configuration permits exact ellipsoidal orientation and volume structures.
		/// </summary>
		private static bool IsEllipsoidal(LatentClassCovarianceModel model)
		{
			// These five models go through eigen or Cholesky factorization and the full-scatter
			// M-step. All other models use the diagonal path.
			return model is LatentClassCovarianceModel.EEE
				or LatentClassCovarianceModel.EEV
				or LatentClassCovarianceModel.VEV
				or LatentClassCovarianceModel.EVV
				or LatentClassCovarianceModel.VVV;
		}

		/// <summary>
		/// Calculates the BIC parameter count for the latent class model under the specified covariance model.
		/// </summary>
		/// <param name="model">The covariance parameterization model used in convergence.</param>
		/// <returns>Model parameter count (degrees of freedom).</returns>
		private int ParameterCount(LatentClassCovarianceModel model, CategoricalCoding categoricalCoding)
		{
			var groupCount = m_settings.GroupCount;
			var d = m_continuousVariableCount;

			// One mean per group per continuous variable.
			var meanParams = groupCount * d;
			var covParams = d == 0 ? 0 : ContinuousCovarianceParameterCount(model, d, groupCount);

			var categoricalParams = 0;
			for (int v = 0; v < m_variableCount; v++)
			{
				if (m_provider.VariableInfo[v].VariableType == VariableType.Categorical)
				{
					// A categorical variable with c categories has c − 1 free probabilities per
					// group.
					categoricalParams += categoricalCoding.CategoryCount(v) - 1;
				}
			}

			// Adds the G − 1 free mixing proportions. Example: G = 3, d = 2, one 4-category
			// variable, VVI gives 2 + 6 + 6 + 3·3 = 23.
			return (groupCount - 1) + meanParams + covParams + (groupCount * categoricalParams);
		}

		/// <summary>
		/// Free covariance parameters for each model. Example with d = 3 and G = 2: lowerTriangle =
		/// 3, so EEV = 1 + 2 + 6 = 9 and VVV = 2·6 = 12.
		/// </summary>
		private static int ContinuousCovarianceParameterCount(LatentClassCovarianceModel model, int d, int groupCount)
		{
			var lowerTriangle = d * (d - 1) / 2;

			return model switch
			{
				LatentClassCovarianceModel.EII => 1,
				LatentClassCovarianceModel.VII => groupCount,
				LatentClassCovarianceModel.EEI => d,
				LatentClassCovarianceModel.VEI => groupCount + (d - 1),
				LatentClassCovarianceModel.EVI => 1 + (groupCount * (d - 1)),
				LatentClassCovarianceModel.VVI => groupCount * d,
				LatentClassCovarianceModel.EEE => d * (d + 1) / 2,
				LatentClassCovarianceModel.EEV => 1 + (d - 1) + (groupCount * lowerTriangle),
				LatentClassCovarianceModel.VEV => groupCount + (d - 1) + (groupCount * lowerTriangle),
				LatentClassCovarianceModel.EVV => 1 + (groupCount * (d - 1)) + (groupCount * lowerTriangle),
				LatentClassCovarianceModel.VVV => groupCount * d * (d + 1) / 2,
				_ => throw new InvalidOperationException($"Unknown covariance model {model}.")
			};
		}

		/// <summary>
		/// Initializes initial posterior assignments. Clustering with continuous variables starts from
		/// k-means++ Lloyd assignments over the continuous variables. Purely categorical
		/// clustering starts from a k-modes++ assignment instead.
		/// </summary>
		private double[][] InitializePosteriors(Random rand, CategoricalCoding categoricalCoding)
		{
			// Seeding is chosen only by whether continuous variables exist. Categorical variables
			// never affect the k-means seed in the mixed case.
			if (m_continuousVariableCount > 0)
			{
				return InitializeKMeansPlusPlus(rand);
			}

			return InitializeKModesPlusPlus(rand, categoricalCoding);
		}

		/// <summary>
		/// Seeds a purely categorical mixture with k-modes++ (D2) initialization followed by k-modes
		/// updates of the seed's modes over substitution distance.
		/// </summary>
		private double[][] InitializeKModesPlusPlus(Random rand, CategoricalCoding categoricalCoding)
		{
			// Reached only when no variable is continuous, so every variable takes part in the
			// Hamming distance.
			var groupCount = m_settings.GroupCount;
			var recordCount = m_recordCount;
			var variableCount = m_variableCount;

			// Precompute each record's coded values as integers for the Hamming distances below.
			var recordStates = new int[recordCount][];
			// Convert.ToInt32 rounds each double to the nearest integer, so codes are compared as
			// whole numbers.
			for (int r = 0; r < recordCount; r++)
			{
				var values = m_provider[r].Variables;
				var state = new int[variableCount];
				for (int v = 0; v < variableCount; v++)
				{
					state[v] = Convert.ToInt32(values[v]);
				}
				recordStates[r] = state;
			}

			var modes = new int[groupCount][];
			// The first mode is a uniformly chosen record. It is cloned so the mode updates below
			// do not modify recordStates.
			modes[0] = (int[])recordStates[rand.Next(recordCount)].Clone();

			var nearestModeDistance = new double[recordCount];
			for (int r = 0; r < recordCount; r++)
			{
				// Each record's distance to its nearest chosen mode so far. It weights the next
				// draw and shrinks as modes are added.
				nearestModeDistance[r] = HammingDistance(recordStates[r], modes[0]);
			}

			for (int g = 1; g < groupCount; g++)
			{
				var totalWeight = 0.0;
				for (int r = 0; r < recordCount; r++)
				{
					totalWeight += nearestModeDistance[r];
				}

				int chosenIdx;
				if (totalWeight <= 0.0)
				{
					// Duplicate modes leave no probability mass to sample.
					chosenIdx = rand.Next(recordCount);
				}
				else
				{
					// Roulette draw proportional to the distance. Example: distances [0, 2, 1, 3]
					// (total 6) with pick 2.5 accumulate 0, 2, 3, choosing record 2. Records at
					// distance 0 are never drawn.
					var pickVal = rand.NextDouble() * totalWeight;
					var accum = 0.0;
					// Fallback if floating-point accumulation stays just below pickVal.
					chosenIdx = recordCount - 1;
					for (int r = 0; r < recordCount; r++)
					{
						accum += nearestModeDistance[r];
						if (accum >= pickVal)
						{
							chosenIdx = r;
							break;
						}
					}
				}

				modes[g] = (int[])recordStates[chosenIdx].Clone();
				// Keeps nearestModeDistance as the minimum over all modes chosen so far.
				for (int r = 0; r < recordCount; r++)
				{
					var distance = HammingDistance(recordStates[r], modes[g]);
					if (distance < nearestModeDistance[r])
					{
						nearestModeDistance[r] = distance;
					}
				}
			}

			var recordModes = new int[recordCount];
			for (int r = 0; r < recordCount; r++)
			{
				// Initial hard assignment before refinement. Ties go to the lowest group index.
				recordModes[r] = NearestMode(recordStates[r], modes);
			}

			for (int it = 0; it < KMeansRefineIterations; it++)
			{
				// Mode update: each group's mode takes the most frequent category among its members;
				// a group without members keeps its previous mode.
				for (int g = 0; g < groupCount; g++)
				{
					// Modes hold codes, not slots: counts are kept by slot, and the winner is
					// stored through CodeAt.
					for (int v = 0; v < variableCount; v++)
					{
						var counts = new int[categoricalCoding.CategoryCount(v)];
						for (int r = 0; r < recordCount; r++)
						{
							if (recordModes[r] == g)
							{
								counts[categoricalCoding.SlotOf(v, recordStates[r][v])]++;
							}
						}

						// Starting from the existing code means a group with no members keeps its
						// mode. The strict > comparison gives ties to the lowest slot.
						var modeSlot = modes[g][v];
						var maxCount = 0;
						for (int slot = 0; slot < counts.Length; slot++)
						{
							if (counts[slot] > maxCount)
							{
								maxCount = counts[slot];
								modeSlot = categoricalCoding.CodeAt(v, slot);
							}
						}
						modes[g][v] = modeSlot;
					}
				}

				// Assignment update: nearest mode over substitution distance.
				var membershipChanged = false;
				// Reassigns every record against the updated modes. If nothing changes, refinement
				// has reached a fixed point and stops early.
				for (int r = 0; r < recordCount; r++)
				{
					var newMode = NearestMode(recordStates[r], modes);
					if (newMode != recordModes[r])
					{
						recordModes[r] = newMode;
						membershipChanged = true;
					}
				}

				if (!membershipChanged)
				{
					break;
				}
			}

			var smoothing = 0.000001;
			// Rows sum to exactly 1. Example: G = 3 gives 0.999998 on the assigned group and
			// 0.000001 on each other group.
			var dominantWeight = 1.0 - ((groupCount - 1) * smoothing);

			var recordPosteriors = new double[recordCount][];
			for (int r = 0; r < recordCount; r++)
			{
				var initialProbabilities = new double[groupCount];
				for (int g = 0; g < groupCount; g++)
				{
					initialProbabilities[g] = smoothing;
				}
				initialProbabilities[recordModes[r]] = dominantWeight;
				recordPosteriors[r] = initialProbabilities;
			}

			return recordPosteriors;
		}

		/// <summary>
		/// Counts the variables on which two records' coded values differ — the substitution
		/// distance the k-modes mode search minimizes.
		/// </summary>
		private static int HammingDistance(int[] left, int[] right)
		{
			// Counts mismatched positions over left's length, so both arrays must have at least
			// that many entries.
			var distance = 0;
			for (int v = 0; v < left.Length; v++)
			{
				if (left[v] != right[v])
				{
					distance++;
				}
			}
			return distance;
		}

		/// <summary>
		/// Returns the group whose mode is closest to the record under substitution
		/// distance. Ties resolve to the lowest group index.
		/// </summary>
		private static int NearestMode(int[] record, int[][] modes)
		{
			// Starts with group 0, and only a strictly smaller distance replaces it, so ties go to
			// the lowest index.
			var bestGroup = 0;
			var bestDistance = HammingDistance(record, modes[0]);
			for (int g = 1; g < modes.Length; g++)
			{
				var distance = HammingDistance(record, modes[g]);
				if (distance < bestDistance)
				{
					bestDistance = distance;
					bestGroup = g;
				}
			}
			return bestGroup;
		}

		/// <summary>
		/// Seeds continuous/mixed analyses with k-means++ (D2) initialization followed by a few
		/// Lloyd iterations over the continuous variables. Centroid updates and reassignments both
		/// use the squared Euclidean distance, so each replication starts from a coherent spherical partition.
		/// </summary>
		private double[][] InitializeKMeansPlusPlus(Random rand)
		{
			// Works only on continuous values. Categorical variables have no part in the seeding
			// distance.
			var d = m_continuousVariableCount;
			var groupCount = m_settings.GroupCount;
			var recordCount = m_recordCount;

			// Precompute each record's continuous vector once; the seeding loops below would otherwise
			// materialize the same vectors on every pass.
			var recordVectors = new double[recordCount][];
			// Each vector follows the compact continuous order from m_continuousVariableIndices.
			for (int r = 0; r < recordCount; r++)
			{
				var values = m_provider[r].Variables;
				var vector = new double[d];
				for (int i = 0; i < d; i++)
				{
					vector[i] = values[m_continuousVariableIndices[i]];
				}
				recordVectors[r] = vector;
			}

			// D² initialization
			var centroids = new double[groupCount][];
			// First centroid is a uniformly chosen record, cloned so centroid updates never change
			// recordVectors.
			centroids[0] = (double[])recordVectors[rand.Next(recordCount)].Clone();

			var nearestSquaredDistance = new double[recordCount];
			for (int r = 0; r < recordCount; r++)
			{
				// Squared distance to the nearest chosen centroid. It weights the next draw, so
				// far-away records are more likely to become centroids.
				nearestSquaredDistance[r] = SquaredDistance(recordVectors[r], centroids[0]);
			}

			for (int g = 1; g < groupCount; g++)
			{
				var totalWeight = 0.0;
				for (int r = 0; r < recordCount; r++)
				{
					totalWeight += nearestSquaredDistance[r];
				}

				int chosenIdx;
				if (totalWeight <= 0.0)
				{
					// Duplicate points (or k >= co-located points) leave no distance mass to sample.
					chosenIdx = rand.Next(recordCount);
				}
				else
				{
					// Roulette draw over squared distances. Example: [0, 4, 1] (total 5) with pick
					// 4.5 accumulates 0, 4, 5 and picks record 2.
					var pickVal = rand.NextDouble() * totalWeight;
					var accum = 0.0;
					chosenIdx = recordCount - 1;
					for (int r = 0; r < recordCount; r++)
					{
						accum += nearestSquaredDistance[r];
						if (accum >= pickVal)
						{
							chosenIdx = r;
							break;
						}
					}
				}

				// Lowers each record's nearest distance if the new centroid is closer.
				centroids[g] = (double[])recordVectors[chosenIdx].Clone();
				for (int r = 0; r < recordCount; r++)
				{
					var distance = SquaredDistance(recordVectors[r], centroids[g]);
					if (distance < nearestSquaredDistance[r])
					{
						nearestSquaredDistance[r] = distance;
					}
				}
			}

			// Refinement
			var recordClusters = new int[recordCount];
			// Initial Lloyd assignment. Ties go to the lowest centroid index.
			for (int r = 0; r < recordCount; r++)
			{
				recordClusters[r] = NearestCenter(recordVectors[r], centroids);
			}

			// Up to KMeansRefineIterations Lloyd rounds, each a centroid update followed by
			// reassignment.
			for (int it = 0; it < KMeansRefineIterations; it++)
			{
				var sums = new double[groupCount][];
				var counts = new int[groupCount];
				for (int g = 0; g < groupCount; g++)
				{
					sums[g] = new double[d];
				}

				for (int r = 0; r < recordCount; r++)
				{
					var g = recordClusters[r];
					counts[g]++;
					var vector = recordVectors[r];
					var sum = sums[g];
					for (int i = 0; i < d; i++)
					{
						sum[i] += vector[i];
					}
				}

				// Centroid update: each centroid moves onto its members' mean.
				for (int g = 0; g < groupCount; g++)
				{
					// A centroid with no members keeps its previous position, so it stays defined
					// and can attract records again.
					if (counts[g] > 0)
					{
						for (int i = 0; i < d; i++)
						{
							centroids[g][i] = sums[g][i] / counts[g];
						}
					}
				}

				// An unchanged assignment means the centroids will not move again, so the loop
				// stops.
				var membershipChanged = false;
				for (int r = 0; r < recordCount; r++)
				{
					var newCluster = NearestCenter(recordVectors[r], centroids);
					if (newCluster != recordClusters[r])
					{
						recordClusters[r] = newCluster;
						membershipChanged = true;
					}
				}

				if (!membershipChanged)
				{
					break;
				}
			}

			// Same soft encoding as the k-modes seed: each row sums to 1, with KMeansSeedEpsilon
			// on every non-assigned group.
			var smoothing = KMeansSeedEpsilon;
			var dominantWeight = 1.0 - ((groupCount - 1) * smoothing);

			var recordPosteriors = new double[recordCount][];
			for (int r = 0; r < recordCount; r++)
			{
				var initialProbabilities = new double[groupCount];
				for (int g = 0; g < groupCount; g++)
				{
					initialProbabilities[g] = smoothing;
				}
				initialProbabilities[recordClusters[r]] = dominantWeight;
				recordPosteriors[r] = initialProbabilities;
			}

			return recordPosteriors;
		}

		/// <summary>
		/// Returns the index of the center nearest to the point under the squared
		/// Euclidean distance. Ties resolve to the lowest center index.
		/// </summary>
		private static int NearestCenter(double[] point, double[][] centers)
		{
			// A later centre must be strictly closer to win, so ties go to the lowest centre
			// index.
			var bestCenter = 0;
			var bestDistance = SquaredDistance(point, centers[0]);
			for (int g = 1; g < centers.Length; g++)
			{
				var distance = SquaredDistance(point, centers[g]);
				if (distance < bestDistance)
				{
					bestDistance = distance;
					bestCenter = g;
				}
			}
			return bestCenter;
		}

		/// <summary>
		/// Sum of squared coordinate differences over a's length. No square root is taken, because
		/// only comparisons and D² weights are needed.
		/// </summary>
		private static double SquaredDistance(double[] a, double[] b)
		{
			var distance = 0.0;
			for (var i = 0; i < a.Length; i++)
			{
				var delta = a[i] - b[i];
				distance += delta * delta;
			}
			return distance;
		}

		/// <summary>
		/// Cholesky-decomposes the within-cluster covariance, adding a small diagonal ridge as needed to keep the
		/// factorization positive-definite.
		/// </summary>
		/// <param name="covarianceMatrix">Symmetric within-cluster covariance matrix (not modified).</param>
		/// <param name="d">Number of continuous variables.</param>
		/// <returns>
		/// The lower-triangular Cholesky factor and the log-determinant of the final factorized matrix.
		/// </returns>
		private static (double[][] factor, double logDeterminant) FactorizeCovariance(double[][] covarianceMatrix, int d)
		{
			// Adds MinVariance to the diagonal before the first attempt, on top of any floors the
			// callers applied. The caller's matrix is not modified.
			var workingMatrix = new double[d][];
			for (var i = 0; i < d; i++)
			{
				workingMatrix[i] = (double[])covarianceMatrix[i].Clone();
				workingMatrix[i][i] += MinVariance;
			}

			var lower = CholeskyLowerTriangular(workingMatrix, d);
			var regularization = MinVariance;
			// Each failure adds a ridge ten times larger than the last, and the additions
			// accumulate. Example: 1e-6 first, then +1e-5 (total 1.1e-5), then +1e-4 (total
			// 1.11e-4).
			while (lower == null)
			{
				regularization *= 10.0;
				for (var i = 0; i < d; i++)
				{
					workingMatrix[i][i] += regularization;
				}
				lower = CholeskyLowerTriangular(workingMatrix, d);
			}

			// det(Sigma) = (Π L_ii)², so the log-determinant is 2·Σ ln L_ii. It describes the
			// ridged matrix that was actually factorized.
			var logDeterminant = 0.0;
			for (var i = 0; i < d; i++)
			{
				logDeterminant += Math.Log(lower[i][i]);
			}
			logDeterminant *= 2.0;

			return (lower, logDeterminant);
		}

		/// <summary>
		/// Forward substitution solves L·z = x − μ, so zᵀz is the Mahalanobis term (x −
		/// μ)ᵀ·Sigma⁻¹·(x − μ). No inverse is ever formed.
		/// </summary>
		private static double MultivariateNormalLogPdf(double[] x, double[] mean, double[][] factor, double logDeterminant, double[] solveScratch)
		{
			var d = x.Length;
			var mahalanobis = 0.0;
			for (var i = 0; i < d; i++)
			{
				var row = factor[i];
				var sum = x[i] - mean[i];
				for (var j = 0; j < i; j++)
				{
					sum -= row[j] * solveScratch[j];
				}
				// Diagonal entries of L are positive square roots from the factorization, so this
				// division is defined.
				var z = sum / row[i];
				solveScratch[i] = z;
				mahalanobis += z * z;
			}
			// Log of the d-dimensional normal density: −½·(d·ln 2π + ln det Sigma + Mahalanobis).
			return -0.5 * ((d * LogTwoPi) + logDeterminant + mahalanobis);
		}

		/// <summary>
		/// Computes the Cholesky factor L of a symmetric positive-definite (d x d) matrix a.
		/// </summary>
		// ReSharper disable once InconsistentNaming
		private static double[][] CholeskyLowerTriangular(double[][] a, int d)
		{
			// Row-by-row Cholesky. Only entries with col ≤ row of a are read, so the upper
			// triangle is ignored.
			var l = new double[d][];
			for (var i = 0; i < d; i++)
			{
				l[i] = new double[d];
			}

			for (var row = 0; row < d; row++)
			{
				for (var col = 0; col <= row; col++)
				{
					var sum = a[row][col];
					for (var k = 0; k < col; k++)
					{
						sum -= l[row][k] * l[col][k];
					}

					if (row == col)
					{
						// A non-positive pivot means the matrix is not positive definite.
						// Returning null makes FactorizeCovariance raise the ridge and try again.
						if (sum <= 0.0)
						{
							return null;
						}

						l[row][col] = Math.Sqrt(sum);
					}
					else
					{
						l[row][col] = sum / l[col][col];
					}
				}
			}

			return l;
		}

		#endregion
	}
}
