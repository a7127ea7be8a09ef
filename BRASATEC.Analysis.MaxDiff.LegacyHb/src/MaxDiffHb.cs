/*
 * Estimates individual MaxDiff utilities with a hierarchical Bayes Markov chain. Each iteration
 * draws every respondent's betas with a Metropolis-Hastings step, then redraws the population
 * covariance held by _lambda, then draws the population mean (_alpha), with or without covariates.
 * During burn-in the proposal jump size is tuned toward a target acceptance rate. After burn-in it
 * is frozen, and every SkipDraws-th draw is added to _cumBeta. EstimateAsync must finish before
 * the utility-provider members are used, because it fills _respondentIdToIndex and _cumBeta.
 * GetUtilitiesAsync then reads a respondent's accumulated draws, expands them to the full item
 * list and shifts them so the last utility is zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Build.MaxDiff.Legacy;
using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Analysis.MaxDiff.Abstractions;
using BRASATEC.Analysis.MaxDiff.Core;
using BRASATEC.Analysis.Mathematics;
using BRASATEC.Analysis.Mathematics.StatisticalDistributions;
using BRASATEC.Analysis.Mathematics.Statistics;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.OperationResult;

namespace BRASATEC.Analysis.MaxDiff.LegacyHb
{
	/// <summary>
	/// EstimateAsync returns this same instance as the estimation result's utility provider, so the
	/// chain state kept in the fields below is what later utility queries read.
	/// </summary>
	public class MaxDiffHb : BRASATEC.Analysis.Utilities.Abstractions.IMaxDiffUtilityProvider
	{
		/// <summary>
		/// Built in InitializeMembers on top of _rand, so it stays null until EstimateAsync has
		/// seeded _rand.
		/// </summary>
		private ZigguratGaussianSampler _normals;
		private readonly IMaxDiffCodedDataProvider _dataProvider;
		private readonly CovarianceMatrix _lambda = new CovarianceMatrix();
		private readonly IUniformDistributionSampler _rand = new MTUniformGenerator();
		private readonly IMaxDiffHbSettings _settings;
		private ICurrentBetas _curBeta;
		private ICumulativeBetas _cumBeta;
		/// <summary>
		/// Sum over all tasks of minus the log of the task's row count, which is the log-likelihood
		/// of the all-zero starting betas: every row gets exp(0), so each task scores log(1/rows).
		/// </summary>
		private double _totalNullLogLikelihood;
		/// <summary>
		/// Total task count across respondents; EstimateAsync divides the summed log-likelihood by
		/// it to get RLH.
		/// </summary>
		private int _totalTasks;
		private readonly Dictionary<string, int> _respondentIdToIndex = new Dictionary<string, int>();
		/// <summary>
		/// Covariate count when covariates are on, otherwise 1, so the model keeps a single
		/// intercept row of alphas.
		/// </summary>
		private readonly int _numCovariates;
		/// <summary>
		/// Length of the stacked alpha vector used in the covariate draw; for example 10 variables
		/// and 3 covariates give 30.
		/// </summary>
		private readonly int _variablesByCovariates;
		/// <summary>
		/// Prior precision for alpha, built in InitializeAlpha as the inverse of a diagonal matrix
		/// of 100s, so its diagonal is 0.01.
		/// </summary>
		private double[][] _priorAlphaVariancesInverse;
		/// <summary>
		/// Sum over respondents of z times z transpose, accumulated once in InitializeBetas and
		/// then reused by every covariate alpha draw.
		/// </summary>
		private double[][] _zpZ;
		private double _totalLogLikelihood;
		/// <summary>
		/// Scale applied to the population covariance to form the proposal covariance for the beta
		/// random walk.
		/// </summary>
		private double _jumpSize;
		/// <summary>
		/// Share of respondents whose proposal was accepted in the latest ComputeBetas call, a
		/// value from 0 to 1.
		/// </summary>
		private double _acceptance;
		/// <summary>
		/// Unconstrained betas summed over respondents; ComputeAlpha reads it as the data term of
		/// the alpha mean.
		/// </summary>
		private double[] _sumBetas;
		private double[] _meanConstrainedBetas;
		/// <summary>
		/// Per-respondent prior mean of the betas (z times alpha), rebuilt inside ComputeBetas
		/// before ComputeLogPriorBeta reads it.
		/// </summary>
		private double[] _zAlpha;
		/// <summary>
		/// One row per covariate (or a single intercept row), with one column per variable.
		/// </summary>
		private double[][] _alpha;
		private readonly ComputeBetasHelpers _computeBetasHelpers;
		private readonly ReportingHelpers _reportingHelpers = new ReportingHelpers();
		private readonly ComputeLogLikelihoodHelpers _computeLogLikelihoodHelpers = new ComputeLogLikelihoodHelpers();
		private readonly ComputeLogPriorBetaHelpers _computeLogPriorBetaHelpers;
		private readonly ComputeAlphaHelpers _computeAlphaHelpers;
		private readonly IMaxDiffMissingItemInfo _missingItemInfo;
		/// <summary>
		/// Loaded in EstimateAsync, then written over unavailable items in
		/// ReplaceUnavailableValuesAsync.
		/// </summary>
		private double _missingUnavailableUtility;
		private readonly MaxDiffItemMissingReason[] _missingReasons;
		private readonly MaxDiffUtilityIndexHelper _indexHelper;

		public MaxDiffHb(
			IMaxDiffCodedDataProvider provider,
			IMaxDiffMissingItemInfo missingItemInfo,
			IMaxDiffHbSettings settings)
		{
			_dataProvider = provider;
			_settings = settings;
			_missingItemInfo = missingItemInfo ?? new DefaultMaxDiffMissingItemInfo();
			// Blocks on the async call because the index helper built next needs the reasons
			// inside the constructor.
			_missingReasons = _missingItemInfo.GetUniqueReasonsAsync().GetAwaiter().GetResult().ToArray();
			_indexHelper = new MaxDiffUtilityIndexHelper(provider.ItemLabels.Count, provider.AnchorMethod, _missingReasons);
			_numCovariates = (_settings.UseCovariates) ? _settings.Covariates.Length : 1;
			_variablesByCovariates = _dataProvider.VariableCount * _numCovariates;
			_computeAlphaHelpers = new ComputeAlphaHelpers(_dataProvider.VariableCount, _numCovariates);
			_computeBetasHelpers = new ComputeBetasHelpers(_dataProvider.VariableCount, _numCovariates);
			_computeLogPriorBetaHelpers = new ComputeLogPriorBetaHelpers(_dataProvider.VariableCount);
		}

		/// <summary>
		/// Runs the whole chain. On cancellation or any exception it does not rethrow: it returns a
		/// result carrying Canceled or Failure status and a message.
		/// </summary>
		public async Task<MaxDiffHbEstimationResult> EstimateAsync(IMaxDiffHbProgress progress)
		{
			var result = new MaxDiffHbEstimationResult();
			try
			{
				if (progress != null)
				{
					progress.SetStatusMessage("Preparing for estimation...", 0);
				}

				// init random number generator with user-specified seed for reproducibility
				var seed = _settings.RandomSeed;
				if (seed == 0)
				{
					// Ticks are non-negative, so this gives a seed from 1 to 10000 and never the 0
					// that means "no seed chosen".
					seed = (int)(DateTime.Now.Ticks % 10000) + 1;  // unique seed
				}
				_rand.Seed(seed);

				// Loaded before the chain starts so GetUtilitiesAsync can substitute it later
				// without another lookup.
				_missingUnavailableUtility = await _missingItemInfo.GetUnavailableUtilityAsync();

				// init all data members
				InitializeMembers();

				// Build covariance matrix for beta draws.
				_lambda.Initialize(
					_dataProvider.VariableCount,
					_numCovariates,
					_dataProvider.RespondentCount,
					_normals,
					_curBeta,
					PriorCovarianceMatrix.MaxDiff(_settings.PriorVariance, _dataProvider.VariableCount));

				// Initialize alphas.
				InitializeAlpha();

				// Initialize betas and zpZ.
				InitializeBetas();

				// Starting proposal scale; burn-in tuning below moves it up or down by 10% per
				// iteration.
				_jumpSize = 0.10;

				// For example 10000 burn-in iterations plus 1000 saved draws times a skip of 10
				// gives 20000 iterations.
				result.TotalIterations = _settings.BurnInIterations + (_settings.NumDrawsToSave * _settings.SkipDraws);
				if (progress != null)
				{
					progress.Start();
					progress.SetGraphXScale(_settings.BurnInIterations, result.TotalIterations);
					progress.SetGraphLegendText("Score Estimates", "Iterations", "Item Scores");
					// Only the first VariableCount labels are estimated variables; any later
					// labels are not graphed.
					progress.SetVariableLabels(_dataProvider.ItemLabels.Where((s, i) => i < _dataProvider.VariableCount).ToArray());
				}
				var estimationSummary = new System.Text.StringBuilder();
				var estimationSummaryWithFit = new System.Text.StringBuilder();

				estimationSummary.AppendLine("Preliminary iterations               {0,8}", _settings.BurnInIterations);
				estimationSummary.AppendLine("Draws used per respondent            {0,8}", _settings.NumDrawsToSave);
				estimationSummary.AppendLine("Skip factor for draws used           {0,8}", _settings.SkipDraws);
				estimationSummary.AppendLine("Total iterations                     {0,8}", result.TotalIterations);
				estimationSummary.AppendLine("Number of respondents                {0,8}", _dataProvider.RespondentCount);
				if (_dataProvider.AnchorMethod == MaxDiffAnchorMethod.DualResponse || _dataProvider.AnchorMethod == MaxDiffAnchorMethod.Both)
				{
					estimationSummary.AppendLine("Data contains dual response anchoring");
				}
				if (_dataProvider.AnchorMethod == MaxDiffAnchorMethod.DirectBinary || _dataProvider.AnchorMethod == MaxDiffAnchorMethod.Both)
				{
					estimationSummary.AppendLine("Data contains direct binary anchoring");
				}

				if (_settings.UseCovariates)
				{
					estimationSummary.AppendLine("Number of covariates                 {0,8}", _numCovariates);
				}
				if (_settings.Constraints != null && _settings.Constraints.Length > 0)
				{
					estimationSummary.AppendLine("Constraints in use                   {0,8}", _settings.Constraints.Length);
				}
				else
				{
					estimationSummary.AppendLine("No constraints in use");
				}

				var priorGraphValues = new double[_dataProvider.VariableCount];
				var priorLambdaIsMean = false;
				var avgGraphMeanValues = true;
				var firstPriorGraph = true;
				DateTime startTime = DateTime.Now;
				var avgJumpSize = _jumpSize;
				// Declared outside the loop so the rate after the loop can use it; there it equals
				// TotalIterations + 1.
				var iIteration = 1;
				for (; iIteration <= result.TotalIterations; ++iIteration)
				{
					// Once set, the flag stays true. With 10000 burn-in iterations it turns on at
					// iteration 10001.
					priorLambdaIsMean |= iIteration > _settings.BurnInIterations;
					// With a skip of 10 this is true at iterations 10, 20 and so on. Draws are
					// saved only when the chain is also past burn-in, but the summary text is
					// refreshed on these iterations during burn-in as well.
					var bSaveThisDraw = iIteration % _settings.SkipDraws == 0;

					if (priorLambdaIsMean)
					{
						// After burn-in the jump size is pinned to its smoothed burn-in average,
						// so the proposal no longer changes while draws are saved.
						_jumpSize = avgJumpSize;
					}

					// estimate all the betas
					ComputeBetas(priorLambdaIsMean && bSaveThisDraw);
					// Continue to draw from study population covariance matrix.
					_lambda.DrawCovariances(_alpha);
					// compute Alpha, mean vector of betas
					if (_settings.UseCovariates)
					{
						// This draw depends on _zpZ from InitializeBetas and on the inverse
						// covariances that DrawCovariances just produced.
						ComputeAlphaWithCovariates();
					}
					else
					{
						ComputeAlpha();
					}
					// RLH is exp of the mean log-likelihood per task; for example a total of
					// -1386.3 over 1000 tasks gives exp(-1.386), about 0.25.
					_reportingHelpers.TotalRLH = Math.Exp(_totalLogLikelihood / _totalTasks);

					if (avgGraphMeanValues)
					{
						avgGraphMeanValues = false;
						_reportingHelpers.AvgTotalRLH = _reportingHelpers.TotalRLH;
					}
					else
					{
						// Exponential smoothing with weight 0.01 on the new value, which damps the
						// iteration-to-iteration noise of the reported fit.
						_reportingHelpers.AvgTotalRLH = 0.99 * _reportingHelpers.AvgTotalRLH + 0.01 * _reportingHelpers.TotalRLH;
					}

					if (progress != null)
					{
						if (bSaveThisDraw)
						{
							// Rebuilt from the fixed header each time, so fit and timing lines do
							// not pile up.
							estimationSummaryWithFit = new System.Text.StringBuilder(estimationSummary.ToString());
							estimationSummaryWithFit.AppendLine();
							estimationSummaryWithFit.AppendLine("Iteration                            {0,8}", iIteration);
							estimationSummaryWithFit.AppendLine("Fit Statistic (RLH)                  {0,8:F3}", _reportingHelpers.AvgTotalRLH);
							if (iIteration > 1)
							{
								var elapsed = DateTime.Now - startTime;
								var perSec = iIteration / elapsed.TotalSeconds;
								// Remaining seconds are the iterations left divided by the average
								// rate so far; for example 5000 left at 250 per second gives 20.
								var remS = Convert.ToInt32((result.TotalIterations - iIteration) / perSec);
								estimationSummaryWithFit.AppendLine();
								estimationSummaryWithFit.AppendLine("Iterations/Sec                       {0,8:F2}", perSec);
								estimationSummaryWithFit.AppendLine("Time Elapsed              {0,19:g}", elapsed.ToHourlyTimeString());
								estimationSummaryWithFit.AppendLine("Time Remaining            {0,19:g}", TimeSpan.FromSeconds(remS).ToHourlyTimeString());
							}
							progress.SetGraphStatistics(estimationSummaryWithFit.ToString());
						}

						if (iIteration % _settings.SkipGraph == 0)
						{
							if (_settings.GraphData == GraphData.PopulationAverages)
							{
								// Population-averages mode graphs the current iteration's mean
								// constrained betas, zero-centered, without smoothing.
								progress.AddGraphUtilities(iIteration, _meanConstrainedBetas.ZeroCenter().ToArray(), _meanConstrainedBetas.ZeroCenter().ToArray());
							}
							else
							{
								if (firstPriorGraph)
								{
									firstPriorGraph = false;
									_meanConstrainedBetas.CopyTo(priorGraphValues, 0);
								}
								else
								{
									for (var iVariable = 0; iVariable < _dataProvider.VariableCount; ++iVariable)
									{
										// The other graph mode smooths each variable's mean beta
										// with weight 0.01 on the newest value.
										priorGraphValues[iVariable] = priorGraphValues[iVariable] * 0.99 + _meanConstrainedBetas[iVariable] * 0.01;
									}
								}
								progress.AddGraphUtilities(iIteration, priorGraphValues.ZeroCenter().ToArray(), priorGraphValues.ZeroCenter().ToArray());
							}
						}

						progress.SetStatusMessage($"Iteration {iIteration} of {result.TotalIterations}", (double)iIteration / (double)result.TotalIterations);

						if (progress.CheckForCancel())
						{
							// Thrown here so the catch below reports Canceled instead of Failure.
							throw new OperationCanceledException();
						}
					}

					// Tuning only happens during burn-in. For example, with a target of 0.3 and an
					// acceptance of 0.4, the jump grows from 0.10 to 0.11; when acceptance equals
					// the target, neither branch runs.
					if (!priorLambdaIsMean)
					{
						if (_acceptance > _settings.TargetAcceptance)
						{
							_jumpSize *= 1.1;
						}
						if (_acceptance < _settings.TargetAcceptance)
						{
							_jumpSize *= 0.9;
						}
						if (_jumpSize < 0.0) _jumpSize = 0.01;
						// The same 0.99/0.01 smoothing gives the average that becomes the frozen
						// jump size after burn-in.
						avgJumpSize = 0.99 * avgJumpSize + 0.01 * _jumpSize;
					}
				}
				result.Fit = _reportingHelpers.AvgTotalRLH;
				var elapsedTime = DateTime.Now - startTime;
				// Uses iIteration after the loop, which counts one more than the iterations
				// actually run.
				result.IterationsPerSecond = iIteration / elapsedTime.TotalSeconds;

				result.Utilities = this;

				if (progress != null)
				{
					progress.SetStatusMessage("Finished", 1.0);
					progress.WaitForClose();
					progress.Finished(OperationResultStatus.Success);
				}
			}
			catch (OperationCanceledException)
			{
				result.Status = OperationResultStatus.Canceled;
				if (progress != null)
				{
					progress.SetStatusMessage("Estimation was canceled.", 0);
					progress.Finished(OperationResultStatus.Canceled);
				}
			}
			catch (Exception ex)
			{
				result.Status = OperationResultStatus.Failure;
				result.Message = "Error: " + ex.Message;
				if (progress != null)
				{
					progress.SetStatusMessage(result.Message, 0);
					progress.Finished(OperationResultStatus.Failure);
				}
			}
			return result;
		}  // EstimateAsync

		/// <summary>
		/// Must run after _rand is seeded, because the Gaussian sampler draws its randomness from
		/// _rand.
		/// </summary>
		private void InitializeMembers()
		{
			_curBeta = CurrentBetasFactory.Create(_dataProvider.RespondentCount, _numCovariates, _dataProvider.VariableCount);
			_cumBeta = CumulativeBetasFactory.Create(_dataProvider.RespondentCount, _dataProvider.VariableCount);
			_normals = new ZigguratGaussianSampler(_rand);
			_sumBetas = new double[_dataProvider.VariableCount];
			_meanConstrainedBetas = new double[_dataProvider.VariableCount];
		}  // InitializeMembers

		/// <summary>
		/// Each covariate-by-variable alpha gets an independent prior variance of 100, so inverting
		/// the diagonal matrix gives 0.01 on its diagonal.
		/// </summary>
		private void InitializeAlpha()
		{
			// Initialize priors for Alpha (mean of betas, before convergence)
			var priorVariances = MatrixExtensions.AllocateMatrix<double>(_variablesByCovariates);
			for (var iPart = 0; iPart < _variablesByCovariates; ++iPart)
			{
				priorVariances[iPart][iPart] = 100.0;
			}
			_priorAlphaVariancesInverse = priorVariances.Inverse();  // covariance matrix inverse, specific to number of covariates

			_zpZ = MatrixExtensions.AllocateMatrix<double>(_numCovariates);

			// Initialize vars for model.
			_zAlpha = new double[_dataProvider.VariableCount];  // Z*Alpha
			// Alphas start at zero, so the first ComputeBetas centers every respondent's prior on
			// zero.
			_alpha = MatrixExtensions.AllocateMatrix<double>(_numCovariates, _dataProvider.VariableCount);  // matrix of all the alphas
		}  // InitializeAlpha

		/// <summary>
		/// Builds _zpZ, stores each respondent's starting betas and log-likelihood in _curBeta, and
		/// counts tasks. It throws if any task's design has a column count that differs from
		/// VariableCount.
		/// </summary>
		private void InitializeBetas()
		{
			// Zero-out z'z (order NxN; N={1, # of covariates})
			_zpZ.InitializeZero();
			var priorMean = new double[_dataProvider.VariableCount];  // vector of the mean beta values
			// The input and output are the same array, so the zero starting vector is adjusted in
			// place to meet any constraints.
			Constrain(priorMean, ref priorMean);
			_totalNullLogLikelihood = 0;
			_totalTasks = 0;
			for (var iInitResp = 0; iInitResp < _dataProvider.RespondentCount; ++iInitResp)
			{
				var resp = _dataProvider.GetRespondent(iInitResp);
				// A repeated respondent ID overwrites the earlier entry, so that ID then resolves
				// to the later index.
				_respondentIdToIndex[resp.ID] = iInitResp;

				// If no demographics, then just a random effect, so create a dummy, leaving only the _alpha intercepts.
				double[] vecDemographics;
				if (resp.Demographics == null || resp.Demographics.Length == 0)
				{
					// Without demographics the respondent gets a constant 1, so only the intercept
					// row of _alpha enters z times alpha.
					vecDemographics = new double[] { 1 };
					_zpZ[0][0] += 1;
				}
				else
				{
					vecDemographics = resp.Demographics;
					for (var iDemogRow = 0; iDemogRow < _numCovariates; ++iDemogRow)
					{
						for (var iDemogCol = 0; iDemogCol < _numCovariates; ++iDemogCol)
						{
							// Adds the outer product z times z transpose to the running sum used
							// by the covariate alpha draw.
							_zpZ[iDemogRow][iDemogCol] += vecDemographics[iDemogRow] * vecDemographics[iDemogCol];
						}
					}
				}

				_totalTasks += resp.Tasks.Length;
				var llBeta = 0.0;

				for (var iIndividualResp = 0; iIndividualResp < resp.Tasks.Length; ++iIndividualResp)
				{
					if (_dataProvider.VariableCount != resp.Tasks[iIndividualResp].X.ColumnCount())
					{
						throw new Exception(string.Format(
							"For respondent {0}, the data file has a different number of variables ({1}) than the project specifies ({2}).",
							resp.ID,
							resp.Tasks[iIndividualResp].X.ColumnCount(),
							_dataProvider.VariableCount));
					}
					// The starting log-likelihood is taken at the prior mean; ComputeBetas later
					// reuses this stored value as the old likelihood and does not recompute it.
					llBeta += ComputeLogLikelihood(resp.Tasks[iIndividualResp].X, resp.Tasks[iIndividualResp].Y, priorMean);
					_totalNullLogLikelihood -= Math.Log(resp.Tasks[iIndividualResp].X.RowCount());
				}

				_curBeta.Set(iInitResp, llBeta, vecDemographics, priorMean);
			}
		}  // InitializeBetas

		/// <summary>
		/// For each respondent, proposes the old betas plus a normal step with covariance _jumpSize
		/// times lambda, then accepts or rejects with Metropolis-Hastings. It also builds the sums
		/// used by the alpha draw and the graph.
		/// </summary>
		private void ComputeBetas(bool bSaveThisDraw)
		{
			// draw new betas for each respondent
			_totalLogLikelihood = 0;
			_acceptance = 0;

			for (var iCovariance = 0; iCovariance < _dataProvider.VariableCount; ++iCovariance)
			{
				for (var jCovariance = 0; jCovariance < _dataProvider.VariableCount; ++jCovariance)
				{
					_computeBetasHelpers.Covariances[iCovariance][jCovariance] = _jumpSize * _lambda.Covariances[iCovariance][jCovariance];
				}
			}

			// Sampling needs a Cholesky factor, so the scaled covariance is replaced by its factor
			// before any respondent is drawn.
			_computeBetasHelpers.Covariances = _computeBetasHelpers.Covariances.Cholesky();  // cholesky of the (jump * lambda) matrix
			_sumBetas.InitializeZero();
			_meanConstrainedBetas.InitializeZero();

			for (var iRespondent = 0; iRespondent < _dataProvider.RespondentCount; ++iRespondent)
			{
				var resp = _dataProvider.GetRespondent(iRespondent);
				var llOldBeta = 0.0;

				_curBeta.Get(iRespondent, ref llOldBeta, ref _computeBetasHelpers.Z, ref _computeBetasHelpers.Betas);  // read out old betas

				// draw new beta conditional on Alpha (aka zAlpha vector) and Lambda
				_zAlpha.InitializeZero();

				for (var iCovariate = 0; iCovariate < _numCovariates; ++iCovariate)
				{
					for (var iVariable = 0; iVariable < _dataProvider.VariableCount; ++iVariable)
					{
						// Builds this respondent's prior mean as the sum over covariates of z[c]
						// times alpha row c.
						_zAlpha[iVariable] += _computeBetasHelpers.Z[iCovariate] * _alpha[iCovariate][iVariable];
					}
				}
				_normals.DrawNormalVector(_computeBetasHelpers.Covariances, ref _computeBetasHelpers.BetaDeltas);
				for (var iVariable = 0; iVariable < _dataProvider.VariableCount; ++iVariable)
				{
					_computeBetasHelpers.NewBetas[iVariable] = _computeBetasHelpers.Betas[iVariable] + _computeBetasHelpers.BetaDeltas[iVariable];  // try a new beta: new betas added to deltas here
				}

				// Compute the 4 components required for M-H

				// What are the constraints?
				Constrain(_computeBetasHelpers.Betas, ref _computeBetasHelpers.ConstrainedBetas);  // apply to current beta estimates
				Constrain(_computeBetasHelpers.NewBetas, ref _computeBetasHelpers.ConstrainedNewBetas);  // apply to proposed beta estimates

				// Now, we need to compute the log likelihood of the NEW betas (old one is stored per respondent)
				var llNewBeta = 0.0;
				foreach (var task in resp.Tasks)
				{
					llNewBeta += ComputeLogLikelihood(task.X, task.Y, _computeBetasHelpers.ConstrainedNewBetas);
				}

				// Compute log Prior of beta
				var priorOldBeta = ComputeLogPriorBeta(_computeBetasHelpers.Betas);
				var priorNewBeta = ComputeLogPriorBeta(_computeBetasHelpers.NewBetas);

				// by default we reject the new draw
				var newLlBeta = llOldBeta;
				// The sum of likelihood and prior ratio in log space, exponentiated. Values above
				// 1 always accept; for example a log ratio of -0.7 gives about 0.497.
				var prob = Math.Exp(llNewBeta + priorNewBeta - (llOldBeta + priorOldBeta));  // M-H keep or reject prob

				// Accept or reject?
				if (_rand.NextDouble(1.0) <= prob)
				{
					// accept the new draw
					newLlBeta = llNewBeta;
					_acceptance += 1.0;
					_computeBetasHelpers.NewBetas.CopyTo(_computeBetasHelpers.Betas, 0);
					_computeBetasHelpers.ConstrainedNewBetas.CopyTo(_computeBetasHelpers.ConstrainedBetas, 0);
					// Only accepted proposals are written back, so a rejection keeps the stored
					// betas and log-likelihood unchanged.
					_curBeta.Set(iRespondent, llNewBeta, _computeBetasHelpers.Betas);
				}

				_totalLogLikelihood += newLlBeta;

				for (var iVariable = 0; iVariable < _dataProvider.VariableCount; ++iVariable)
				{
					_sumBetas[iVariable] += _computeBetasHelpers.Betas[iVariable];
					_meanConstrainedBetas[iVariable] += _computeBetasHelpers.ConstrainedBetas[iVariable];
				}

				if (bSaveThisDraw)
				{
					var normalizedVal = 0.0;
					if (resp.Tasks.Length != 0)
					{
						// The per-respondent fit is the geometric mean likelihood per task; for
						// example -6 over 6 tasks gives exp(-1), about 0.368.
						normalizedVal = Math.Exp(newLlBeta / resp.Tasks.Length);  // avg task LL, exponentiated
					}
					_cumBeta.Add(iRespondent, normalizedVal, _computeBetasHelpers.ConstrainedBetas, false);
				}
			}

			// this is the mean of the respondent betas over all respondents
			if (_dataProvider.RespondentCount > 0)
			{
				for (var iVariable = 0; iVariable < _dataProvider.VariableCount; ++iVariable)
				{
					// Turns the sums into averages over respondents. With no respondents the loops
					// above never run and these stay zero.
					_meanConstrainedBetas[iVariable] /= _dataProvider.RespondentCount;
				}
				_acceptance /= _dataProvider.RespondentCount;
			}
		}  // ComputeBetas

		/// <summary>
		/// Multinomial logit log-likelihood: log of exp(sum of x·beta times y) over the sum of
		/// exp(x·beta) across rows. For example, with utilities [1,0,0] and y=[1,0,0] it gives
		/// log(e/(e+2)), about -0.551.
		/// </summary>
		private double ComputeLogLikelihood(double[][] aadX, double[] adY, double[] adBetas)
		{
			int iP = aadX.RowCount();

			_computeLogLikelihoodHelpers.XBeta = aadX.Multiply(adBetas);  // utilities (scores) for each row of the design

			var llResp = 0.0;
			var dDen = 1.0;
			for (var iWhichHalfOfTask = 0; iWhichHalfOfTask < iP; ++iWhichHalfOfTask)
			{
				dDen *= Math.Exp(_computeLogLikelihoodHelpers.XBeta[iWhichHalfOfTask] * adY[iWhichHalfOfTask]);
				llResp += Math.Exp(_computeLogLikelihoodHelpers.XBeta[iWhichHalfOfTask]);
			}

			return Math.Log(dDen / llResp);
		}  // ComputeLogLikelihood

		/// <summary>
		/// Returns -0.5 times (beta - zAlpha)' lambda-inverse (beta - zAlpha) without the
		/// normalizing constant, which cancels in the acceptance ratio. It relies on _zAlpha
		/// already holding the current respondent's prior mean; for one variable with inverse 2 and
		/// a difference of 1 it gives -1.
		/// </summary>
		private double ComputeLogPriorBeta(double[] adBetas)
		{
			for (var iVariable = 0; iVariable < _dataProvider.VariableCount; ++iVariable)
			{
				_computeLogPriorBetaHelpers.Temp[iVariable] = adBetas[iVariable] - _zAlpha[iVariable];
			}

			var logP = 0.0;
			for (var i = 0; i < _dataProvider.VariableCount; ++i)
			{
				var dVal = _computeLogPriorBetaHelpers.Temp[i];
				var dataLine = _lambda.InverseCovariances[i];
				for (var j = 0; j < _dataProvider.VariableCount; ++j)
				{
					logP += dVal * _computeLogPriorBetaHelpers.Temp[j] * dataLine[j];
				}
			}
			return logP * -0.5;
		}  // ComputeLogPriorBeta

		/// <summary>
		/// Draws alpha from a normal with covariance V = (N times lambda-inverse plus prior
		/// precision)^-1 and mean V times lambda-inverse times the sum of betas. V is inverted
		/// before the mean is formed and only then reduced to its Cholesky factor for sampling.
		/// </summary>
		private void ComputeAlpha()
		{
			for (var i = 0; i < _dataProvider.VariableCount; ++i)
			{
				for (var j = 0; j < _dataProvider.VariableCount; ++j)
				{
					_computeAlphaHelpers.V[i][j] = _lambda.InverseCovariances[i][j] * _dataProvider.RespondentCount + _priorAlphaVariancesInverse[i][j];  // no covariates: covariance inverse * number of respondents + prior covariance inverse
				}
			}

			_computeAlphaHelpers.V = _computeAlphaHelpers.V.Inverse();
			_computeAlphaHelpers.LambdaInvBeta = _lambda.InverseCovariances.Multiply(_sumBetas);
			_computeAlphaHelpers.U = _computeAlphaHelpers.V.Multiply(_computeAlphaHelpers.LambdaInvBeta);  // V * (Lambda-inverse * sum of betas)
			_computeAlphaHelpers.V = _computeAlphaHelpers.V.Cholesky();

			_normals.DrawNormalVector(_computeAlphaHelpers.U, _computeAlphaHelpers.V, ref _computeAlphaHelpers.Alpha);

			for (var i = 0; i < _dataProvider.VariableCount; ++i)
			{
				_alpha[0][i] = _computeAlphaHelpers.Alpha[i];
			}
		}  // ComputeAlpha

		/// <summary>
		/// Same conjugate draw on the stacked vector: the precision is Z'Z Kronecker lambda-inverse
		/// plus the prior precision, and the data term sums z Kronecker (lambda-inverse times beta)
		/// over respondents using the betas currently held in _curBeta.
		/// </summary>
		private void ComputeAlphaWithCovariates()
		{
			_computeAlphaHelpers.V = _zpZ.Kronecker(_lambda.InverseCovariances);

			for (var i = 0; i < _variablesByCovariates; ++i)
			{
				for (var j = 0; j < _variablesByCovariates; ++j)
				{
					_computeAlphaHelpers.V[i][j] += _priorAlphaVariancesInverse[i][j];
				}
			}

			_computeAlphaHelpers.V = _computeAlphaHelpers.V.Inverse();

			_computeAlphaHelpers.SumZpLambdaInvBStar.InitializeZero();

			for (var i = 0; i < _dataProvider.RespondentCount; ++i)
			{
				_curBeta.Get(i, ref _computeAlphaHelpers.Z, ref _computeAlphaHelpers.Betas);

				_computeAlphaHelpers.LambdaInvBeta = _lambda.InverseCovariances.Multiply(_computeAlphaHelpers.Betas);
				_computeAlphaHelpers.ZpLambdaInvBeta = _computeAlphaHelpers.Z.Kronecker(_computeAlphaHelpers.LambdaInvBeta);

				for (var ind = 0; ind < _variablesByCovariates; ++ind)
				{
					_computeAlphaHelpers.SumZpLambdaInvBStar[ind] += _computeAlphaHelpers.ZpLambdaInvBeta[ind];
				}
			}

			_computeAlphaHelpers.U = _computeAlphaHelpers.V.Multiply(_computeAlphaHelpers.SumZpLambdaInvBStar);
			_computeAlphaHelpers.V = _computeAlphaHelpers.V.Cholesky();

			_normals.DrawNormalVector(_computeAlphaHelpers.U, _computeAlphaHelpers.V, ref _computeAlphaHelpers.Alpha);

			var index = 0;
			for (var i = 0; i < _numCovariates; ++i)
			{
				for (var t = 0; t < _dataProvider.VariableCount; ++t)
				{
					// The stacked vector is covariate-major, so index equals i times VariableCount
					// plus t; with 5 variables, covariate 1 and variable 2 land at index 7.
					_alpha[i][t] = _computeAlphaHelpers.Alpha[index++];
				}
			}
		}  // ComputeAlphaWithCovariates

		/// <summary>
		/// Copies the input and then repeatedly sweeps every constraint until one full pass changes
		/// nothing. It throws if 10000 passes are not enough. The input and output may be the same
		/// array.
		/// </summary>
		private void Constrain(double[] adUtilities, ref double[] adConstrainedUtilities)  // ensure the utilities satisfy the constraints imposed
		{
			adUtilities.CopyTo(adConstrainedUtilities, 0);
			if (_settings.Constraints == null || _settings.Constraints.Length == 0) return;  // no constraints
			var delta = 1.0E-04;
			var iNumConstraints = 10000;
			var tries = 0;
			for (; tries < iNumConstraints; ++tries)  // constraints must be satisfied
			{
				var bContinue = false;
				for (var iConstraint = 0; iConstraint < _settings.Constraints.Length; ++iConstraint)
				{
					var index1 = _settings.Constraints[iConstraint][0];
					var index2 = _settings.Constraints[iConstraint][1];
					// int.MaxValue in the second slot means "index1 must be non-negative"; a
					// negative value is reset to delta.
					if (index2 == int.MaxValue)  // positive value only
					{
						if (adConstrainedUtilities[index1] < 0)
						{
							adConstrainedUtilities[index1] = delta;
							bContinue = true;
						}
					}
					else if (index2 == int.MinValue)  // negative value only
					{
						if (adConstrainedUtilities[index1] > 0)
						{
							adConstrainedUtilities[index1] = (-1 * delta);
							bContinue = true;
						}
					}
					else if (adConstrainedUtilities[index1] < adConstrainedUtilities[index2])   // index1 must not be below index2: move both to their mean, separated by delta
					{
						bContinue = true;
						var mean = (adConstrainedUtilities[index1] + adConstrainedUtilities[index2]) / 2;
						adConstrainedUtilities[index1] = mean + delta;
						adConstrainedUtilities[index2] = mean - delta;
					}
				}
				if (bContinue == false) break;  // all constraints are satisfied...
			}
			if (tries == iNumConstraints)
			{
				throw new Exception("The constraints could not be satisfied.  Please try fewer constraints.");
			}
		}  // Constrain

		/// <summary>
		/// Shifts every utility so the last one is zero, then writes the configured unavailable
		/// utility over each item flagged MissingUnavailable. For example [1.2, 0.4, -0.3] becomes
		/// [1.5, 0.7, 0] before item 1 is replaced.
		/// </summary>
		private async Task<double[]> ReplaceUnavailableValuesAsync(string id, double[] utilities)
		{
			IDictionary<int, MaxDiffItemMissingReason> missingItems =
				await _missingItemInfo.GetMissingItemsAsync(id);

			// If there are are no unavailable items, no need to do replacement.
			if (!missingItems.Any(kv => kv.Value == MaxDiffItemMissingReason.MissingUnavailable))
			{
				return utilities;
			}

			var lastUtil = utilities.Last();
			var withZeroCenter = utilities.Select(u => u - lastUtil).ToArray();
			foreach (int key in missingItems.Keys)
			{
				if (missingItems[key] == MaxDiffItemMissingReason.MissingUnavailable)
				{
					withZeroCenter[key] = _missingUnavailableUtility;
				}
			}

			return withZeroCenter;
		}  // ReplaceUnavailableValuesAsync

		#region IMaxDiffUtilityProvider Members

		public UtilityType UtilityType
		{
			get
			{
				return UtilityType.Individual;
			}
		}

		public int RespondentCount
		{
			get
			{
				return _dataProvider.RespondentCount;
			}
		}  // RespondentCount

		public int UtilityCount
		{
			get
			{
				// One extra utility is reported for the anchor when anchoring is used; for example
				// 12 items with an anchor give 13.
				return _dataProvider.ItemLabels.Count + (_dataProvider.AnchorMethod != MaxDiffAnchorMethod.None ? 1 : 0);
			}
		}

		public Task<IEnumerable<string>> GetRespondentIdsAsync(CancellationToken cancellationToken)
		{
			// The map is filled by EstimateAsync, so this is empty before estimation has run.
			return Task.FromResult(_respondentIdToIndex.Keys.AsEnumerable());
		}  // GetRespondentIdsAsync

		public async Task<UtilityRecord> GetUtilitiesAsync(string id, CancellationToken cancellationToken)
		{
			var fit = 0.0;
			var utilities = new double[_dataProvider.VariableCount];
			var zAlpha = new double[_dataProvider.VariableCount];

			// The Dictionary indexer throws KeyNotFoundException for an ID that was not seen
			// during estimation.
			_cumBeta.GetAverage(_respondentIdToIndex[id], ref fit, ref utilities, ref zAlpha);
			double[] zeroCenter = _indexHelper.Expand(utilities);

			if (_missingReasons.Contains(MaxDiffItemMissingReason.MissingUnavailable))
			{
				zeroCenter = await ReplaceUnavailableValuesAsync(id, zeroCenter);
			}
			else
			{
				// Subtracting the last expanded value makes that utility zero; for example [0.8,
				// -0.2, 0.5] becomes [0.3, -0.7, 0].
				double min = zeroCenter.Last();
				for (var i = 0; i < zeroCenter.Length; i++)
				{
					zeroCenter[i] -= min;
				}
			}

			return new UtilityRecord()
			{
				ID = id,
				Fit = fit,
				Utilities = zeroCenter
			};
		}  // GetUtilitiesAsync

		#endregion

		public bool ContainsAnchor
		{
			get { return _dataProvider.AnchorMethod != MaxDiffAnchorMethod.None; }
		}
	}  // MaxDiffHb
}  // BRASATEC.Analysis.MaxDiff.LegacyHb
