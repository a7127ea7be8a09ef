/*
 * Runs a Markov chain sampler that estimates item utilities for each respondent. Each iteration
 * updates every respondent's betas with a Metropolis step against a normal prior centred on
 * z·alpha, then calls _lambda.DrawCovariances, then draws the population means alpha. Estimate
 * seeds the generator, sizes buffers and starts every respondent at constrained zero betas. It
 * then loops over burn-in plus saved iterations, storing constrained betas in _cumBeta on every
 * SkipDraws-th iteration after burn-in; GetUtilities later averages those. Shared fields such as
 * _zAlpha, _alpha, _sumBetas and _jumpSize carry values between the steps, so the order betas,
 * covariances, alpha must be kept.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using BRASATEC.Analysis;
using BRASATEC.Analysis.HB;
using BRASATEC.Data;

namespace BRASATEC.Analysis.MaxDiff
{
	public class MaxDiffHB : IHBUtilities
	{
		private IMaxDiffDataProvider _dataProvider;
		private IHBSettings _settings;
		private ICurrentBetas _curBeta;
		private ICumulativeBetas _cumBeta;
		private ZigguratGaussianSampler _normals;
		/// <summary>
		/// Sum over every task of −ln(number of rows in X), filled once in InitializeBetas; a task
		/// with 4 rows adds −ln 4 ≈ −1.386.
		/// </summary>
		private double _totalNullLogLikelihood;
		private int _totalTasks;
		private int _numCovariates;
		private int _variablesByCovariates;
		/// <summary>
		/// Inverse of the diagonal prior variance (100 per entry) on the flattened alpha vector,
		/// square of size VariableCount × covariate count.
		/// </summary>
		private double[][] _priorAlphaVariancesInverse;
		/// <summary>
		/// Running sum of z·zᵀ over respondents, the left factor of the Kronecker product in
		/// ComputeAlphaWithCovariates.
		/// </summary>
		private double[][] _zpZ;
		private double _totalLogLikelihood;
		private int _currentDraw;
		/// <summary>
		/// Scale applied to the Lambda covariance for Metropolis proposals; starts at 0.1 and is
		/// multiplied by 1.1 or 0.9 after each iteration.
		/// </summary>
		private double _jumpSize;
		/// <summary>
		/// Fraction of respondents whose proposal was accepted in the last ComputeBetas call,
		/// between 0 and 1.
		/// </summary>
		private double _acceptance;
		/// <summary>
		/// Sum of unconstrained current betas across respondents, read by ComputeAlpha.
		/// </summary>
		private double[] _sumBetas;
		private double[] _meanConstrainedBetas;
		/// <summary>
		/// Prior mean z·alpha for the respondent being updated; ComputeLogPriorBeta reads it, so it
		/// must be set before that call.
		/// </summary>
		private double[] _zAlpha;
		/// <summary>
		/// One row of VariableCount means per covariate; without covariates only row 0 is used.
		/// </summary>
		private double[][] _alpha;
		private ReportingHelpers _reportingHelpers;
		private ComputeBetasHelpers _computeBetasHelpers;
		private ComputeLogLikelihoodHelpers _computeLogLikelihoodHelpers;
		private ComputeLogPriorBetaHelpers _computeLogPriorBetaHelpers;
		private ComputeAlphaHelpers _computeAlphaHelpers;
		private CovarianceMatrix _lambda = new CovarianceMatrix();
		private IRandomNumberGenerator _rand = new MTRandomGenerator();

		private MaxDiffHB() { }


		
		/// <summary>
		/// Hands the sampler out through utilities before estimating, so the caller holds the
		/// IHBUtilities view even if estimation ends in cancel or error; GetUtilities then reads
		/// whatever draws were saved.
		/// </summary>
		public static EstimationResult Estimate(IMaxDiffDataProvider provider, IHBSettings settings, IHBProgress progress, ref IHBUtilities utilities, ref int iTotalIterations, ref double dFit, ref double dIterationsPerSecond, ref string strResults)
		{
			MaxDiffHB hb = new MaxDiffHB();
			utilities = hb;
			return hb.Estimate(provider, settings, progress, ref iTotalIterations, ref dFit, ref dIterationsPerSecond, ref strResults);
		}

		private EstimationResult Estimate(IMaxDiffDataProvider provider, IHBSettings settings, IHBProgress progress, ref int iTotalIterations, ref double dFit, ref double dIterationsPerSecond, ref string strResults)
		{
			_dataProvider = provider;
			_settings = settings;

			try
			{
				if (progress != null) { progress.SetStatusMessage("Preparing for estimation...", 0); }

                int nSeed = _settings.RandomSeed;
                // A zero seed is replaced by one from the clock, in the range 1 to 10000, so
                // unseeded runs differ.
                if (nSeed == 0) nSeed = Convert.ToInt32(DateTime.Now.Ticks % 10000) + 1;

				_rand.Seed(nSeed);
			
				// Without covariates every respondent gets the single intercept z = {1}, so one
				// covariate column remains.
				_numCovariates = _settings.UseCovariates ? _settings.Covariates.Length : 1;
				_variablesByCovariates = _dataProvider.VariableCount * _numCovariates;

				// Order matters: InitializeMembers creates _curBeta and _normals that
				// _lambda.Initialize takes, and InitializeAlpha allocates _zpZ, which
				// InitializeBetas then zeroes and fills.
				InitializeMembers();

				_lambda.Initialize(_dataProvider.VariableCount, _numCovariates, _dataProvider.RespondentCount, _normals, _curBeta, PriorCovarianceMatrix.MaxDiff(_settings.PriorVariance, _dataProvider.VariableCount));

				InitializeAlpha();

				InitializeBetas();

				_jumpSize = 0.1;

				// For example, 10000 burn-in iterations plus 1000 saved draws with a skip of 10
				// gives 20000 iterations.
				iTotalIterations = _settings.BurnInIterations + (_settings.NumDrawsToSave * _settings.SkipDraws);

				if (progress != null)
				{
					progress.Start();
					progress.SetGraphXScale(_settings.BurnInIterations, iTotalIterations);
					progress.SetGraphLegendText("Score Estimates", "Iterations", "Item Scores");
					progress.SetVariableLabels(provider.ItemLabels.Where((s, i) => i < provider.VariableCount).ToArray());
				}

				StringBuilder sbResults = new StringBuilder();
				StringBuilder sbIterationResults = new StringBuilder();

				sbResults.AppendLine("Preliminary iterations               {0,8}", _settings.BurnInIterations);
				sbResults.AppendLine("Draws used per respondent            {0,8}", _settings.NumDrawsToSave);
				sbResults.AppendLine("Skip factor for draws used           {0,8}", _settings.SkipDraws);
				sbResults.AppendLine("Total iterations                     {0,8}", iTotalIterations);
				sbResults.AppendLine("Number of respondents                {0,8}", _dataProvider.RespondentCount);

				if (_dataProvider.AnchorMethod == AnchorMethod.DualResponse || _dataProvider.AnchorMethod == AnchorMethod.Both)
					sbResults.AppendLine("Data contains dual response anchoring");
				if (_dataProvider.AnchorMethod == AnchorMethod.DirectBinary || _dataProvider.AnchorMethod == AnchorMethod.Both)
					sbResults.AppendLine("Data contains direct binary anchoring");

				if (_settings.UseCovariates)
					sbResults.AppendLine("Number of covariates                 {0,8}", _numCovariates);
				if (_settings.Constraints != null && _settings.Constraints.Length > 0) sbResults.AppendLine("Constraints in use                   {0,8}", _settings.Constraints.Length);
				else sbResults.AppendLine("No constraints in use");

				double[] adMeanConstrainedAccum = new double[_dataProvider.VariableCount];

				_currentDraw = 0;
				bool bSaveBlock = false;
				bool bFirst = true;
				bool bFirstAccum = true;

				DateTime dtStart = DateTime.Now;

				int iIteration;
				for (iIteration = 1; iIteration <= iTotalIterations; iIteration++)
				{
					// Latches: once past burn-in it stays true for the rest of the run.
					bSaveBlock |= iIteration > _settings.BurnInIterations;
					// True on every SkipDraws-th iteration; combined with bSaveBlock it decides
					// which draws go into _cumBeta, while on its own it paces the text statistics
					// even during burn-in.
					bool bSaveThisDraw = (iIteration % _settings.SkipDraws) == 0;

					//compute respondent utilities
					ComputeBetas(bSaveBlock && bSaveThisDraw);

					//compute the covariance matrix out of the varianced multivariate normal distribution
					_lambda.DrawCovariances(_alpha);

					// Alpha is drawn after this iteration's betas and Lambda, so it conditions on
					// the freshly updated values.
					if(_settings.UseCovariates)
						ComputeAlphaWithCovariates();
					else ComputeAlpha();

					if (bSaveBlock && bSaveThisDraw) _currentDraw++;

					// Geometric mean per-task likelihood, exp of the average log likelihood; a
					// total of −1386 over 1000 tasks gives exp(−1.386) ≈ 0.25.
					_reportingHelpers._totalRLH = Math.Exp(_totalLogLikelihood / _totalTasks);

					if (bFirst)
					{
						bFirst = false;
						_reportingHelpers._avgTotalRLH = _reportingHelpers._totalRLH;
					}
					else
					{
						// Exponential smoothing that weights the newest RLH by 1%; the first
						// iteration seeds it so it does not start from zero.
						_reportingHelpers._avgTotalRLH = 0.99 * _reportingHelpers._avgTotalRLH + 0.01 * _reportingHelpers._totalRLH;
					}

					if (progress != null)
					{
						if (bSaveThisDraw)
						{
							// Rebuilt from the fixed header each time so per-iteration lines do
							// not pile up.
							sbIterationResults = new StringBuilder(sbResults.ToString());

							sbIterationResults.AppendLine();
							sbIterationResults.AppendLine("Iteration                            {0,8}", iIteration);
							sbIterationResults.AppendLine("Fit Statistic (RLH)                  {0,8:F3}", _reportingHelpers._avgTotalRLH);

							if (iIteration > 1)
							{
								TimeSpan tsElapsed = DateTime.Now - dtStart;
								// Rate and remaining time are extrapolated from the average speed
								// since the loop began.
								double dIterationsPerSecond2 = iIteration / tsElapsed.TotalSeconds;
								double dSecondsRemaining = Convert.ToInt32((iTotalIterations - iIteration) / dIterationsPerSecond2);

								sbIterationResults.AppendLine();
								sbIterationResults.AppendLine("Iterations/Sec                       {0,8:F2}", dIterationsPerSecond2);
								sbIterationResults.AppendLine("Time Elapsed              {0,19:g}", tsElapsed.ToHourlyTimeString());
								sbIterationResults.AppendLine("Time Remaining            {0,19:g}", TimeSpan.FromSeconds(dSecondsRemaining).ToHourlyTimeString());
							}
							progress.SetGraphStatistics(sbIterationResults.ToString());
						}

						if (iIteration % _settings.SkipGraph == 0)
						{
							// Partworths mode graphs the current mean constrained betas; otherwise
							// the graph shows a 0.99/0.01 running average of them, seeded from the
							// first graphed value.
							if (_settings.GraphData == BRASATEC.Analysis.HB.GraphData.Partworths)
							{
								progress.AddGraphUtilities(iIteration, _meanConstrainedBetas.ZeroCenter().ToArray(), _meanConstrainedBetas.ZeroCenter().ToArray());

							}
							else
							{
								if (bFirstAccum)
								{
									bFirstAccum = false;
									_meanConstrainedBetas.CopyTo(adMeanConstrainedAccum, 0);
								}
								else
								{
									for (int i = 0; i < _dataProvider.VariableCount; i++)
									{
										adMeanConstrainedAccum[i] = adMeanConstrainedAccum[i] * 0.99 + _meanConstrainedBetas[i] * 0.01;
									}
								}
								progress.AddGraphUtilities(iIteration, adMeanConstrainedAccum.ZeroCenter().ToArray(), adMeanConstrainedAccum.ZeroCenter().ToArray());
							}
						}
						progress.SetStatusMessage(string.Format("Iteration {0} of {1}", iIteration, iTotalIterations), iIteration / (double)iTotalIterations);

						// Cancelling throws, so the catch below reports Canceled without reaching
						// the success path.
						if (progress.CheckForCancel()) throw new OperationCanceledException();
					}
					// end cancellable part of the loop

					if (_acceptance > _settings.TargetAcceptance) _jumpSize *= 1.1;
					// Together with the line above, this moves acceptance toward TargetAcceptance:
					// too many accepts widen proposals by 10%, too few narrow them by 10%, and an
					// exact match leaves the size unchanged.
					if (_acceptance < _settings.TargetAcceptance) _jumpSize *= 0.9;
					if (_jumpSize < 0) _jumpSize = 0.01;
				}

				// Fit returned to the caller is the smoothed RLH, not the last iteration's raw
				// value.
				dFit = _reportingHelpers._avgTotalRLH;
				TimeSpan tsTotalTime = DateTime.Now - dtStart;
				dIterationsPerSecond = iIteration / tsTotalTime.TotalSeconds;

				if (progress != null)
				{
					progress.SetStatusMessage("Finished", 1);
					progress.WaitForClose();

					progress.Finished(EstimationResult.Success);
				}
			}
			catch (OperationCanceledException)
			{
				if (progress != null)
				{
					progress.SetStatusMessage("Estimation was canceled.", 0);
					progress.Finished(EstimationResult.Canceled);
				}
				return EstimationResult.Canceled;
			}
			catch (Exception ex)
			{
				// Any other failure, including the constraint and variable-count errors thrown
				// during setup or sampling, ends up here as a message in strResults.
				strResults = "Error: " + ex.Message;

				if (progress != null)
				{
					progress.SetStatusMessage(strResults, 0);
					progress.Finished(EstimationResult.Exception);
				}
				return EstimationResult.Exception;
			}

			return EstimationResult.Success;
		}

		/// <summary>
		/// Allocates the per-respondent stores and reusable buffers. The helper structs are fields
		/// of this object, so assigning their members in place updates the stored struct and the
		/// buffers persist between calls.
		/// </summary>
		private void InitializeMembers()
		{
			_curBeta = CurrentBetas.Create(_dataProvider.RespondentCount, _numCovariates, _dataProvider.VariableCount);
			_cumBeta = CumulativeBetas.Create(_dataProvider.RespondentCount, _dataProvider.VariableCount);
			_normals = new ZigguratGaussianSampler(_rand);

			_sumBetas = new double[_dataProvider.VariableCount];
			_meanConstrainedBetas = new double[_dataProvider.VariableCount];
			
			_computeBetasHelpers._covariances = CollectionExtensions.AllocateMatrix<double>(_dataProvider.VariableCount);
			_computeBetasHelpers._z = new double[_numCovariates];
            _computeBetasHelpers._betas = new double[_dataProvider.VariableCount];
			_computeBetasHelpers._newBetas = new double[_dataProvider.VariableCount];
			_computeBetasHelpers._betaDeltas = new double[_dataProvider.VariableCount];
			_computeBetasHelpers._constrainedBetas = new double[_dataProvider.VariableCount];
			_computeBetasHelpers._constrainedNewBetas = new double[_dataProvider.VariableCount];
			_computeBetasHelpers._sumBeta = new double[_dataProvider.VariableCount];
			_computeBetasHelpers._sumBetaSquared = new double[_dataProvider.VariableCount];

			_computeLogPriorBetaHelpers._temp = new double[_dataProvider.VariableCount];
		}

		private void InitializeAlpha()
		{
			// initialize the alpha prior variances inverse (set all the off diagonals to 0)
			double[][] priorAlphaVariances = CollectionExtensions.AllocateMatrix<double>(_variablesByCovariates);
			for (int i = 0; i < _variablesByCovariates; i++)
			{
				// Diagonal prior variance of 100 on each alpha entry; off-diagonals stay zero.
				priorAlphaVariances[i][i] = 100;
			}
			_priorAlphaVariancesInverse = priorAlphaVariances.Inverse();

			// Z'Z is square in the covariate count; _alpha has one row per covariate, and the
			// flattened alpha buffers have VariableCount × covariate count entries.
			_zpZ = CollectionExtensions.AllocateMatrix<double>(_numCovariates);
			_zAlpha = new double[_dataProvider.VariableCount];
            _alpha = CollectionExtensions.AllocateMatrix<double>(_numCovariates, _dataProvider.VariableCount);

			_computeAlphaHelpers._betas = new double[_dataProvider.VariableCount];
			_computeAlphaHelpers._z = new double[_numCovariates];
			_computeAlphaHelpers._v = CollectionExtensions.AllocateMatrix<double>(_dataProvider.VariableCount * _numCovariates);
			_computeAlphaHelpers._sumZpLambdaInvBStar = new double[_dataProvider.VariableCount * _numCovariates];
			_computeAlphaHelpers._lambdaInvBeta = new double[_dataProvider.VariableCount];
			_computeAlphaHelpers._u = new double[_dataProvider.VariableCount * _numCovariates];
			_computeAlphaHelpers._alpha = new double[_dataProvider.VariableCount * _numCovariates];
		}

		/// <summary>
		/// Gives every respondent the constrained zero vector as starting betas and stores it in
		/// _curBeta with z and its log likelihood, while summing task counts, the null log
		/// likelihood and Z'Z.
		/// </summary>
		private void InitializeBetas()
		{
			_zpZ.InitializeZero();

			double[] adZ = null;
			double[] adConstrainedBetas = new double[_dataProvider.VariableCount];

			// Constraints may move some zero starting utilities to ±0.0001, so the start point
			// already satisfies them.
			Constrain(adConstrainedBetas, ref adConstrainedBetas);

			_totalNullLogLikelihood = 0;
			_totalTasks = 0;

			for (int i = 0; i < _dataProvider.RespondentCount; i++)
			{
				var resp = _dataProvider.GetRespondent(i);

				// A respondent without demographics gets the intercept-only z = {1} and adds 1 to
				// Z'Z[0][0]; one with demographics adds adZ·adZᵀ over the first covariate-count
				// entries, so Demographics must have at least that many.
				if (resp.Demographics == null || resp.Demographics.Length == 0)
				{
					adZ = new double[] { 1 };
					_zpZ[0][0] += 1;
				}
				else
				{
					adZ = resp.Demographics;
					for (int j = 0; j < _numCovariates; j++)
					{
						for (int k = 0; k < _numCovariates; k++)
						{
							_zpZ[j][k] += adZ[j] * adZ[k];
						}
					}
				}

				_totalTasks += resp.Tasks.Length;

				double lL = 0;

				for (int task = 0; task < resp.Tasks.Length; task++)
				{
					// Each task's X must have one column per variable to match the beta vector;
					// otherwise the run aborts with a message naming the respondent.
					if (_dataProvider.VariableCount != resp.Tasks[task].X.ColumnCount())
					{
						throw new Exception(string.Format("For respondent {0}, the data file has a different number of variables ({1}) than the project specifies ({2}).", resp.ID, _dataProvider.VariableCount, resp.Tasks[task].X.ColumnCount()));
					}

					lL += ComputeLogLikelihood(resp.Tasks[task].X, resp.Tasks[task].Y, adConstrainedBetas);

					_totalNullLogLikelihood -= Math.Log(resp.Tasks[task].X.RowCount());
				}

				// This overload also stores z, which later Get calls read back.
				_curBeta.Set(i, lL, adZ, adConstrainedBetas);
			}
		}

		/// <summary>
		/// Runs one Metropolis sweep over respondents: it draws a correlated step, accepts or
		/// rejects it, and accumulates sums for the alpha draw, the graph and, when saving,
		/// _cumBeta.
		/// </summary>
		private void ComputeBetas(bool bSaveThisDraw)
		{
			double lLikelihood;
			double lLikelihoodNew;
			double lPriorBeta;
			double lPriorBetaNew;
			double lAlpha;

			_totalLogLikelihood = 0;
			_acceptance = 0;

			for (int i = 0; i < _dataProvider.VariableCount; i++)
			{
				for (int j = 0; j < _dataProvider.VariableCount; j++)
				{
					_computeBetasHelpers._covariances[i][j] = _jumpSize * _lambda.Covariances[i][j];
				}
			}
			// Proposal covariance is the Lambda covariance times _jumpSize; its Cholesky factor
			// lets DrawNormalVector produce correlated steps. It is computed once per sweep
			// because Lambda only changes between sweeps.
			_computeBetasHelpers._covariances = _computeBetasHelpers._covariances.Cholesky();

			_sumBetas.InitializeZero();
			_meanConstrainedBetas.InitializeZero();

			for (int i = 0; i < _dataProvider.RespondentCount; i++)
			{
				var resp = _dataProvider.GetRespondent(i);

				double lL = 0;

				_curBeta.Get(i, ref lL, ref _computeBetasHelpers._z, ref _computeBetasHelpers._betas);

				_zAlpha.InitializeZero();

				// Prior mean for this respondent: the sum over covariates of z[j] times alpha row
				// j; with no covariates this is just alpha[0].
				for (int j = 0; j < _numCovariates; j++)
				{
					for (int k = 0; k < _dataProvider.VariableCount; k++)
					{
						_zAlpha[k] += _computeBetasHelpers._z[j] * _alpha[j][k];
					}
				}

				_normals.DrawNormalVector(_computeBetasHelpers._covariances, ref _computeBetasHelpers._betaDeltas);

				for (int j = 0; j < _dataProvider.VariableCount; j++)
				{
					_computeBetasHelpers._newBetas[j] = _computeBetasHelpers._betas[j] + _computeBetasHelpers._betaDeltas[j];
				}

				// The likelihood uses constrained betas while the prior and random walk use
				// unconstrained ones; the stored lL was also computed from constrained values.
				Constrain(_computeBetasHelpers._betas, ref _computeBetasHelpers._constrainedBetas);
				Constrain(_computeBetasHelpers._newBetas, ref _computeBetasHelpers._constrainedNewBetas);

				lLikelihoodNew = 0;

				foreach (BuildRespondent.Task task in resp.Tasks)
				{
					lLikelihoodNew += ComputeLogLikelihood(task.X, task.Y, _computeBetasHelpers._constrainedNewBetas);
				}

				lPriorBeta = ComputeLogPriorBeta(_computeBetasHelpers._betas);
				lPriorBetaNew = ComputeLogPriorBeta(_computeBetasHelpers._newBetas);

				lLikelihood = lL;

				// Log acceptance ratio; the prior's normalizing constant cancels because both
				// terms use the same Lambda. A new sum 0.7 higher gives exp(0.7) ≈ 2.01 and is
				// always accepted; 0.7 lower gives ≈ 0.50.
				lAlpha = Math.Exp((lLikelihoodNew + lPriorBetaNew) - (lL + lPriorBeta));

				// Rejected proposals leave the stored betas, likelihood and constrained copy as
				// they were.
				if (_rand.NextDouble(1.0) <= lAlpha)
				{
					lLikelihood = lLikelihoodNew;
					_acceptance += 1;
					_computeBetasHelpers._newBetas.CopyTo(_computeBetasHelpers._betas, 0);
					_computeBetasHelpers._constrainedNewBetas.CopyTo(_computeBetasHelpers._constrainedBetas, 0);
					_curBeta.Set(i, lLikelihoodNew, _computeBetasHelpers._betas);
				}

				_totalLogLikelihood += lLikelihood;

				// Sums use post-decision betas, so rejected respondents contribute their old
				// values.
				for (int j = 0; j < _dataProvider.VariableCount; j++)
				{
					_sumBetas[j] += _computeBetasHelpers._betas[j];
					_meanConstrainedBetas[j] += _computeBetasHelpers._constrainedBetas[j];
				}

				// Saved draws record the constrained betas with the respondent's RLH, exp of the
				// mean per-task log likelihood, or 0 when it has no tasks.
				if (bSaveThisDraw)
				{
					double rlh = 0;
					if (resp.Tasks.Length != 0)
						rlh = Math.Exp(lLikelihood / resp.Tasks.Length);

					_cumBeta.Add(i, rlh, _computeBetasHelpers._constrainedBetas, false);
				}
			}

			// Turns the sums into a mean and an acceptance fraction; with zero respondents both
			// are left at zero.
			if (_dataProvider.RespondentCount > 0)
			{
				for (int i = 0; i < _dataProvider.VariableCount; i++)
				{
					_meanConstrainedBetas[i] /= _dataProvider.RespondentCount;
				}
				_acceptance /= _dataProvider.RespondentCount;
			}
		}

		/// <summary>
		/// Log of a multinomial logit probability for one task. Despite their names,
		/// dDenominatorSum holds the product of exp(xβᵢ·yᵢ) and dNumeratorSum the sum of exp(xβᵢ).
		/// With Y marking row 0 with 1 and xβ = {1, 0, −1}, this gives e/(e+1+e⁻¹) ≈ 0.665, log ≈
		/// −0.408.
		/// </summary>
		private double ComputeLogLikelihood(double[][] aadX, double[] adY, double[] adBetas)
		{
			int nRows = aadX.RowCount();
			int nCols = aadX.ColumnCount();

			_computeLogLikelihoodHelpers._xBeta = aadX.Multiply(adBetas);

			double dNumeratorSum = 0;
			double dDenominatorSum = 1;
			for (int i = 0; i < nRows; i++)
			{
				dDenominatorSum *= Math.Exp(_computeLogLikelihoodHelpers._xBeta[i] * adY[i]);
				dNumeratorSum += Math.Exp(_computeLogLikelihoodHelpers._xBeta[i]);
			}
			return Math.Log(dDenominatorSum / dNumeratorSum);
		}

		/// <summary>
		/// Log of the multivariate normal prior density up to a constant, −½ (β − zα)ᵀ Λ⁻¹ (β −
		/// zα), with zα taken from _zAlpha for the current respondent.
		/// </summary>
		private double ComputeLogPriorBeta(double[] adBetas)
		{
			for (int i = 0; i < _dataProvider.VariableCount; i++)
			{
				_computeLogPriorBetaHelpers._temp[i] = adBetas[i] - _zAlpha[i];
			}

			double lPriorBeta = 0;
			double lSum = 0;
			double[] adLambdaInverse = null;

			for (int i = 0; i < _dataProvider.VariableCount; i++)
			{
                lSum = _computeLogPriorBetaHelpers._temp[i];
				adLambdaInverse = _lambda.InverseCovariances[i];

				for (int j = 0; j < _dataProvider.VariableCount; j++)
				{
					lPriorBeta += lSum * _computeLogPriorBetaHelpers._temp[j] * adLambdaInverse[j];
				}
			}

			lPriorBeta *= -0.5;
			return lPriorBeta;
		}

		/// <summary>
		/// Draws the population mean without covariates: V = (N·Λ⁻¹ + prior⁻¹)⁻¹ and u = V·Λ⁻¹·Σβ,
		/// then alpha ~ N(u, V) using V's Cholesky factor.
		/// </summary>
		private void ComputeAlpha()
		{
			for (int i = 0; i < _dataProvider.VariableCount; i++)
			{
				for (int j = 0; j < _dataProvider.VariableCount; j++)
				{
					_computeAlphaHelpers._v[i][j] = (_lambda.InverseCovariances[i][j] * _dataProvider.RespondentCount) + _priorAlphaVariancesInverse[i][j];
				}
			}
			// V must be inverted and used for u before it is replaced by its Cholesky factor;
			// reversing these steps would feed the factor into the mean.
			_computeAlphaHelpers._v = _computeAlphaHelpers._v.Inverse();
			_computeAlphaHelpers._lambdaInvBeta = _lambda.InverseCovariances.Multiply(_sumBetas);
			_computeAlphaHelpers._u = _computeAlphaHelpers._v.Multiply(_computeAlphaHelpers._lambdaInvBeta);
			_computeAlphaHelpers._v = _computeAlphaHelpers._v.Cholesky();

			_normals.DrawNormalVector(_computeAlphaHelpers._u, _computeAlphaHelpers._v, ref _computeAlphaHelpers._alpha);

			//copy pertinent part into _alpha
			for (int i = 0; i < _dataProvider.VariableCount; i++)
			{
				_alpha[0][i] = _computeAlphaHelpers._alpha[i];
			}
		}

		/// <summary>
		/// Draws all covariate rows of alpha at once: V = (Z'Z ⊗ Λ⁻¹ + prior⁻¹)⁻¹ and u = V·Σᵢ (zᵢ
		/// ⊗ Λ⁻¹βᵢ), then alpha ~ N(u, V).
		/// </summary>
		private void ComputeAlphaWithCovariates()
		{
			// V is rebuilt on every call because the steps below overwrite it with its inverse and
			// then its Cholesky factor.
			_computeAlphaHelpers._v = _zpZ.Kronecker(_lambda.InverseCovariances);

			for (int i = 0; i < _variablesByCovariates; i++)
			{
				for (int j = 0; j < _variablesByCovariates; j++)
				{
					_computeAlphaHelpers._v[i][j] += _priorAlphaVariancesInverse[i][j];
				}
			}
			_computeAlphaHelpers._v = _computeAlphaHelpers._v.Inverse();

			_computeAlphaHelpers._sumZpLambdaInvBStar.InitializeZero();

			// Reads betas as left by this iteration's ComputeBetas.
			for (int i = 0; i < _dataProvider.RespondentCount; i++)
			{
				_curBeta.Get(i, ref _computeAlphaHelpers._z, ref _computeAlphaHelpers._betas);

				_computeAlphaHelpers._lambdaInvBeta = _lambda.InverseCovariances.Multiply(_computeAlphaHelpers._betas);
				_computeAlphaHelpers._zpLambdaInvBeta = _computeAlphaHelpers._z.Kronecker(_computeAlphaHelpers._lambdaInvBeta);

				for (int j = 0; j < _variablesByCovariates; j++)
				{
					_computeAlphaHelpers._sumZpLambdaInvBStar[j] += _computeAlphaHelpers._zpLambdaInvBeta[j];
				}
			}

			_computeAlphaHelpers._u = _computeAlphaHelpers._v.Multiply(_computeAlphaHelpers._sumZpLambdaInvBStar);
			_computeAlphaHelpers._v = _computeAlphaHelpers._v.Cholesky();

			_normals.DrawNormalVector(_computeAlphaHelpers._u, _computeAlphaHelpers._v, ref _computeAlphaHelpers._alpha);

			// The flat vector is covariate-major: with 3 variables and 2 covariates, entries 0–2
			// fill _alpha[0] and 3–5 fill _alpha[1], matching the z ⊗ Λ⁻¹β order above.
			int idx = 0;

			//copy pertinent parts into _alpha
			for (int i = 0; i < _numCovariates; i++)
			{
				for (int j = 0; j < _dataProvider.VariableCount; j++)
				{
					_alpha[i][j] = _computeAlphaHelpers._alpha[idx++];
				}
			}
		}

		/// <summary>
		/// Copies the utilities, then repairs them pass by pass until a full pass changes nothing.
		/// For each constraint pair [a, b], b = int.MaxValue forces a to be nonnegative, b =
		/// int.MinValue forces a to be nonpositive, and any other b requires a ≥ b.
		/// </summary>
		private void Constrain(double[] adUtilities, ref double[] adConstrainedUtilities)
		{
			adUtilities.CopyTo(adConstrainedUtilities, 0);

			// With no constraints, the plain copy is the result.
			if (_settings.Constraints == null || _settings.Constraints.Length == 0) return;

			int MAXCONSTRAINTLOOPS = 10000;
			double dW = 0.0001;

			int iPass = 0;

			// Repeated passes are needed because fixing one pair can break a pair checked earlier.
			for (iPass = 0; iPass < MAXCONSTRAINTLOOPS; iPass++)
			{
				bool bConstrained = false;

				for (int i = 0; i < _settings.Constraints.Length; i++)
				{
					int nIndex1 = _settings.Constraints[i][0];
					int nIndex2 = _settings.Constraints[i][1];

					if (nIndex2 == int.MaxValue)
					{
						if (adConstrainedUtilities[nIndex1] < 0)
						{
							adConstrainedUtilities[nIndex1] = dW;
							bConstrained = true;
						}
					}
					else if (nIndex2 == int.MinValue)
					{
						if (adConstrainedUtilities[nIndex1] > 0)
						{
							adConstrainedUtilities[nIndex1] = -1.0 * dW;
							bConstrained = true;
						}
					}
					else
					{
						// A violated order sets both values to their midpoint ±0.0001; a = −0.4
						// and b = 0.6 become 0.1001 and 0.0999.
						if (adConstrainedUtilities[nIndex1] < adConstrainedUtilities[nIndex2])
						{
							bConstrained = true;
							double diffMidpoint = (adConstrainedUtilities[nIndex1] + adConstrainedUtilities[nIndex2]) / 2.0;
							adConstrainedUtilities[nIndex1] = diffMidpoint + dW;
							adConstrainedUtilities[nIndex2] = diffMidpoint - dW;
						}
					}
				}

				if (!bConstrained) break;
			}

			// Reached only when the last allowed pass still changed something.
			if (iPass == MAXCONSTRAINTLOOPS)
				throw new Exception("The constraints could not be satisfied.  Please try fewer constraints.");

		}

		int IHBUtilities.RespondentCount => _dataProvider.RespondentCount;

		/// <summary>
		/// Returns the respondent's ID and, from _cumBeta, the average of its saved draws and RLH;
		/// the standard deviations are fetched but not returned.
		/// </summary>
		void IHBUtilities.GetUtilities(int idx, ref string id, ref double dRLH, ref double[] adUtilities)
		{
			id = _dataProvider.GetRespondent(idx).ID;
			adUtilities = new double[_dataProvider.VariableCount];

			double[] stdDev = new double[_dataProvider.VariableCount];
			_cumBeta.GetAverage(idx, ref dRLH, ref adUtilities, ref stdDev);
		}

		#region Helper structures
		/// <summary>
		/// Scratch buffers grouped by the method that uses them, reused across respondents and
		/// iterations rather than allocated per call.
		/// </summary>
		struct ComputeBetasHelpers
		{
			public double[][] _covariances;
			public double[] _betas;
			public double[] _newBetas;
			public double[] _betaDeltas;
			public double[] _constrainedBetas;
			public double[] _constrainedNewBetas;
			public double[] _sumBeta;
			public double[] _sumBetaSquared;
			public double[] _z;
		};

		struct ComputeLogLikelihoodHelpers
		{
			public double[] _xBeta;
		};

		struct ComputeLogPriorBetaHelpers
		{
			public double[] _temp;
		};

		struct ComputeAlphaHelpers
		{
			public double[] _betas;
			public double[] _z;
			public double[][] _v;
			public double[] _lambdaInvBeta;
			public double[] _zpLambdaInvBeta;
			public double[] _sumZpLambdaInvBStar;
			public double[] _u;
			public double[] _alpha;
		};

		/// <summary>
		/// Current and smoothed RLH, written each iteration by Estimate.
		/// </summary>
		struct ReportingHelpers
		{
			public double _totalRLH;
			public double _avgTotalRLH;
		};
		#endregion

	}
}
