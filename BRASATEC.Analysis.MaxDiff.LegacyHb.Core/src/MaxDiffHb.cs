/*
 * Fits individual-level MaxDiff item scores with a hierarchical Bayes sampler and then serves each
 * respondent's averaged scores. EstimateAsync first builds the shared state: starting betas, the
 * covariance object and the population means (alpha). Each iteration then runs three draws in a
 * fixed order: a Metropolis-Hastings step for every respondent's betas, a new covariance matrix
 * from _lambda, and a new alpha with or without covariates. During burn-in the proposal jump size
 * adapts toward the target acceptance rate. After burn-in every SkipDraws-th draw of constrained
 * betas is added to _cumBeta. GetUtilitiesAsync reads _cumBeta, so it needs a finished
 * EstimateAsync call first; before that _cumBeta is null.
 */
using BRASATEC.Analysis.Build.MaxDiff.Legacy;
using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Analysis.MaxDiff.Abstractions;
using BRASATEC.Analysis.MaxDiff.Core;
using BRASATEC.Analysis.MaxDiff.LegacyHb.Abstractions;
using BRASATEC.Analysis.Mathematics.Core.Statistics;
using BRASATEC.Analysis.Mathematics.Core.StatisticalDistributions;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Extensions.Core;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace BRASATEC.Analysis.MaxDiff.LegacyHb.Core
{
    /// <summary>
    /// Runs the estimation and also serves its results: on success EstimateAsync stores this same
    /// instance in the result's Utilities.
    /// </summary>
    public class MaxDiffHb : IMaxDiffHbUtilities
    {
        /// <summary>
        /// Holds the between-respondent covariance of betas around alpha, with its inverse.
        /// ComputeBetas, ComputeLogPriorBeta and both alpha draws read it, and it is redrawn every
        /// iteration.
        /// </summary>
        private readonly CovarianceMatrix _lambda = new CovarianceMatrix();
        /// <summary>
        /// Every random number in the sampler comes from this generator, either directly or through
        /// _normals, which wraps it.
        /// </summary>
        private readonly IUniformDistributionSampler _rand = new MTUniformGenerator();
        private readonly ReportingHelpers _reportingHelpers = new ReportingHelpers();
        private readonly ComputeLogLikelihoodHelpers _computeLogLikelihoodHelpers = new ComputeLogLikelihoodHelpers();

        private readonly IMaxDiffCodedDataProvider _dataProvider;
        private readonly IMaxDiffMissingItemInfo _missingItemInfo;
        /// <summary>
        /// Holds the distinct missing-item reasons, loaded once in the constructor.
        /// GetUtilitiesAsync checks them for Unavailable.
        /// </summary>
        private readonly MaxDiffItemMissingReason[] _missingReasons;
        private readonly MaxDiffUtilityIndexHelper _indexHelper;
        /// <summary>
        /// Holds each respondent's current state: log-likelihood, covariate vector z and
        /// unconstrained betas. InitializeBetas fills it and accepted proposals overwrite it.
        /// </summary>
        private ICurrentBetas _curBeta;
        /// <summary>
        /// Collects the constrained betas and fit of each saved draw per respondent;
        /// GetUtilitiesAsync averages them back out.
        /// </summary>
        private ICumulativeBetas _cumBeta;
        private ZigguratGaussianSampler _normals;
        private readonly IMaxDiffHbSettings _settings;
        /// <summary>
        /// When covariates are off this is 1, so each respondent's z is just {1} and alpha has a
        /// single row.
        /// </summary>
        private readonly int _numCovariates;
        /// <summary>
        /// Gives the length of the stacked alpha vector, for example 10 variables × 3 covariates =
        /// 30. It sizes the alpha prior and the Kronecker systems.
        /// </summary>
        private readonly int _variablesByCovariates;
        private double[][] _priorAlphaVariancesInverse;
        private double _totalNullLogLikelihood;
        private int _totalTasks;
        /// <summary>
        /// Accumulates the sum of z·zᵀ over respondents (numCovariates × numCovariates), which
        /// scales Λ⁻¹ in ComputeAlphaWithCovariates.
        /// </summary>
        private double[][] _zpZ;
        /// <summary>
        /// Sums the log-likelihood of each respondent's kept betas in the current iteration.
        /// EstimateAsync turns it into RLH.
        /// </summary>
        private double _totalLogLikelihood;
        /// <summary>
        /// Scales the lambda covariance to form the random-walk proposal covariance in
        /// ComputeBetas.
        /// </summary>
        private double _jumpSize;
        /// <summary>
        /// Set by ComputeBetas to the share of respondents whose proposal was accepted in the
        /// latest iteration (0 to 1).
        /// </summary>
        private double _acceptance;
        /// <summary>
        /// Holds the sum of the unconstrained betas over respondents for this iteration;
        /// ComputeAlpha uses it as the data term of the alpha posterior.
        /// </summary>
        private double[] _sumBetas;
        private double[] _meanConstrainedBetas;
        /// <summary>
        /// Holds the prior mean of the respondent currently in ComputeBetas (z·alpha);
        /// ComputeLogPriorBeta reads it.
        /// </summary>
        private double[] _zAlpha;
        /// <summary>
        /// Stores alpha as numCovariates rows × VariableCount columns; row k holds the effect of
        /// covariate k on every variable.
        /// </summary>
        private double[][] _alpha;
        private readonly ComputeBetasHelpers _computeBetasHelpers;
        private readonly ComputeLogPriorBetaHelpers _computeLogPriorBetaHelpers;
        private readonly ComputeAlphaHelpers _computeAlphaHelpers;

        /// <summary>
        /// Holds the score given to items a respondent could not see. It is read at the start of
        /// EstimateAsync and used by ReplaceUnavailableValuesAsync.
        /// </summary>
        private double _missingUnavailableUtility;

        /// <summary>
        /// Constructs a new MaxDiffHb object using the specified provider for the coded data.
        /// </summary>
        /// <param name="provider">The provider of the coded data.</param>
        /// <param name="missingItemInfo"></param>
        /// <param name="settings"></param>
        public MaxDiffHb(IMaxDiffCodedDataProvider provider, IMaxDiffMissingItemInfo missingItemInfo, IMaxDiffHbSettings settings)
        {
            _dataProvider = provider;
            _settings = settings;
            // A null missing-item source falls back to the default implementation, so later calls
            // on _missingItemInfo need no null check.
            _missingItemInfo = missingItemInfo ?? new DefaultMaxDiffMissingItemInfo();
            // Blocks on the async call, because a constructor cannot await.
            _missingReasons = _missingItemInfo.GetUniqueReasonsAsync().GetAwaiter().GetResult().ToArray();
            // GetUtilitiesAsync uses this helper to expand the estimated vector into the utilities
            // array it returns; it is built from the item count, anchor method and missing
            // reasons.
            _indexHelper = new MaxDiffUtilityIndexHelper(provider.ItemLabels.Count, provider.AnchorMethod, _missingReasons);
            _numCovariates = _settings.UseCovariates ? _settings.Covariates.Length : 1;
            _variablesByCovariates = _dataProvider.VariableCount * _numCovariates;
            _computeAlphaHelpers = new ComputeAlphaHelpers(_dataProvider.VariableCount, _numCovariates);
            _computeBetasHelpers = new ComputeBetasHelpers(_dataProvider.VariableCount, _numCovariates);
            _computeLogPriorBetaHelpers = new ComputeLogPriorBetaHelpers(_dataProvider.VariableCount);
        }

        /// <summary>
        /// Runs the full sampler. Failures do not escape: cancellation and any other exception are
        /// caught and reported through the result's Status and Message and through progress.
        /// </summary>
        public async Task<MaxDiffHbEstimationResult> EstimateAsync(IMaxDiffHbProgress progress)
        {
            MaxDiffHbEstimationResult estimationResult = new MaxDiffHbEstimationResult();

            try
            {
                progress?.SetStatusMessage("Preparing for estimation...", 0);

                int rseed = _settings.RandomSeed;
                // A seed of 0 means a time-based seed. Ticks % 10000 + 1 falls in 1..10000, so the
                // generator never gets 0.
                if (rseed == 0) rseed = Convert.ToInt32(DateTime.Now.Ticks % 10000) + 1;
                _rand.Seed(rseed);

                _missingUnavailableUtility = await _missingItemInfo.GetUnavailableUtilityAsync();

                // InitializeMembers must run first: it creates _normals and _curBeta, which
                // _lambda.Initialize receives. InitializeBetas then fills _curBeta with starting
                // states.
                InitializeMembers();
                _lambda.Initialize(_dataProvider.VariableCount, _numCovariates, _dataProvider.RespondentCount, _normals, _curBeta, PriorCovarianceMatrix.MaxDiff(_settings.PriorVariance, _dataProvider.VariableCount));
                InitializeAlpha();
                InitializeBetas();

                // The starting proposal scale; burn-in then adjusts it.
                _jumpSize = .1;

                // For example, 10000 burn-in + 1000 saved draws × skip 10 gives 20000 iterations.
                estimationResult.TotalIterations = _settings.BurnInIterations + _settings.NumDrawsToSave * _settings.SkipDraws;

                double[] dSumBetasEstimates = new double[_dataProvider.VariableCount];
                bool bShowGraph = false;
                bool bFirst = true;
                bool bFirst1 = true;

                if (progress != null)
                {
                    progress.Start();
                    progress.SetGraphXScale(_settings.BurnInIterations, estimationResult.TotalIterations);
                    progress.SetGraphLegendText("Score Estimates", "Iterations", "Item Scores");
                    // Only the first VariableCount labels are sent, matching the length of the
                    // graphed score vectors.
                    progress.SetVariableLabels(_dataProvider.ItemLabels.Where((s, i) => i < _dataProvider.VariableCount).ToArray());
                }

                StringBuilder sb = new StringBuilder();
                StringBuilder statistics = new StringBuilder();

                // This header is built once and copied into every statistics block shown later.
                sb.AppendLine("Preliminary iterations               {0,8}", _settings.BurnInIterations);
                sb.AppendLine("Draws used per respondent            {0,8}", _settings.NumDrawsToSave);
                sb.AppendLine("Skip factor for draws used           {0,8}", _settings.SkipDraws);
                sb.AppendLine("Total iterations                     {0,8}", estimationResult.TotalIterations);
                sb.AppendLine("Number of respondents                {0,8}", _dataProvider.RespondentCount);

                if (_dataProvider.AnchorMethod == MaxDiffAnchorMethod.DualResponseAnchoring || _dataProvider.AnchorMethod == MaxDiffAnchorMethod.TwoAnchoringMethods)
                {
                    sb.AppendLine("Data contains dual response anchoring");
                }
                if (_dataProvider.AnchorMethod == MaxDiffAnchorMethod.DirectBinaryAnchoring || _dataProvider.AnchorMethod == MaxDiffAnchorMethod.TwoAnchoringMethods)
                {
                    sb.AppendLine("Data contains direct binary anchoring");
                }

                if (_settings.UseCovariates)
                {
                    sb.AppendLine("Number of covariates                 {0,8}", _numCovariates);
                }
                if (_settings.Constraints != null && _settings.Constraints.Length > 0)
                {
                    sb.AppendLine("Constraints in use                   {0,8}", _settings.Constraints.Length);
                }
                else
                {
                    sb.AppendLine("No constraints in use");
                }

                DateTime dtStart = DateTime.Now;
                // Keeps a slowly smoothed copy of the jump size during burn-in; after burn-in the
                // sampler uses it as the fixed jump size.
                double jumpSize_hold = _jumpSize;
                int iIteration = 1;

                for (; iIteration <= estimationResult.TotalIterations; iIteration++)
                {
                    // The |= makes the flag stay true once burn-in is over.
                    bShowGraph |= (iIteration > _settings.BurnInIterations);

                    // Divides by SkipDraws, so a zero setting throws DivideByZeroException, which
                    // the general catch reports as an Error status.
                    bool bSaveThisDraw = (iIteration % _settings.SkipDraws) == 0;

                    if (bShowGraph)
                    {
                        _jumpSize = jumpSize_hold;
                    }
                    // Draws are saved only after burn-in and only on every SkipDraws-th iteration.
                    ComputeBetas(bShowGraph & bSaveThisDraw);
                    // Draw a new covariance matrix
                    _lambda.DrawCovariances(_alpha);

                    if (_settings.UseCovariates)
                    {
                        ComputeAlphaWithCovariates();
                    }
                    else
                    {
                        ComputeAlpha();
                    }

                    // RLH is the geometric mean choice probability per task. For example, a total
                    // log-likelihood of -693 over 1000 tasks gives exp(-0.693) ≈ 0.5.
                    _reportingHelpers.TotalRLH = Math.Exp(_totalLogLikelihood / _totalTasks);

                    if (bFirst)
                    {
                        bFirst = false;
                        _reportingHelpers.AvgTotalRLH = _reportingHelpers.TotalRLH;
                    }
                    else
                    {
                        // Exponential smoothing with weight 0.01 on the new value, so the
                        // displayed fit moves slowly.
                        _reportingHelpers.AvgTotalRLH = (.99 * _reportingHelpers.AvgTotalRLH + .01 * _reportingHelpers.TotalRLH);
                    }

                    if (progress != null)
                    {
                        if (bSaveThisDraw)
                        {
                            statistics = new StringBuilder(sb.ToString());
                            statistics.AppendLine();
                            statistics.AppendLine("Iteration                            {0,8}", iIteration);
                            statistics.AppendLine("Fit Statistic (RLH)                  {0,8:F3}", _reportingHelpers.AvgTotalRLH);

                            if (iIteration > 1)
                            {
                                //Calculate time estimate
                                var elapsed = DateTime.Now - dtStart;
                                // Rate over all iterations since dtStart; the remaining-time
                                // estimate assumes that rate holds.
                                var est = (iIteration / elapsed.TotalSeconds);
                                var remain = Convert.ToInt32((estimationResult.TotalIterations - iIteration) / est);

                                statistics.AppendLine();
                                statistics.AppendLine("Iterations/Sec                       {0,8:F2}", est);
                                statistics.AppendLine("Time Elapsed              {0,19:g}", elapsed.ToHourlyTimeString());
                                statistics.AppendLine("Time Remaining            {0,19:g}", TimeSpan.FromSeconds(remain).ToHourlyTimeString());
                            }

                            progress.SetGraphStatistics(statistics.ToString());
                        }

                        //Update progress graph

                        if (iIteration % _settings.SkipGraph == 0)
                        {
                            if (_settings.GraphData == GraphData.IndividualUtilities)
                            {
                                // When individual utilities are graphed, the current mean is
                                // plotted without smoothing, and the same array is passed for both
                                // series.
                                progress.AddGraphUtilities(iIteration, _meanConstrainedBetas.ZeroCenter().ToArray(), _meanConstrainedBetas.ZeroCenter().ToArray());
                            }
                            else
                            {
                                // The first graphed point seeds the running estimate; later points
                                // blend 99% old with 1% new.
                                if (bFirst1)
                                {
                                    bFirst1 = false;
                                    _meanConstrainedBetas.CopyTo(dSumBetasEstimates, 0);
                                }
                                else
                                {
                                    for (int i = 0; i < _dataProvider.VariableCount; i++)
                                    {
                                        dSumBetasEstimates[i] = dSumBetasEstimates[i] * .99 + _meanConstrainedBetas[i] * .01;
                                    }
                                }
                                progress.AddGraphUtilities(iIteration, dSumBetasEstimates.ZeroCenter().ToArray(), dSumBetasEstimates.ZeroCenter().ToArray());
                            }
                        }

                        progress.SetStatusMessage(string.Format("Iteration {0} of {1}", iIteration, estimationResult.TotalIterations),
                            (double)iIteration / estimationResult.TotalIterations);

                        // A cancel request becomes an OperationCanceledException, which the first
                        // catch below turns into a Cancelled status.
                        if (progress.CheckForCancel())
                        {
                            throw new OperationCanceledException();
                        }
                    }

                    // The jump size adapts only during burn-in. For example, 0.1 with acceptance
                    // 0.4 against a target of 0.3 becomes 0.11; an exact match leaves it
                    // unchanged.
                    if (!bShowGraph)
                    {
                        if (_acceptance > _settings.TargetAcceptance)
                        {
                            _jumpSize *= 1.1;
                        }

                        if (_acceptance < _settings.TargetAcceptance)
                        {
                            _jumpSize *= .9;
                        }

                        if (_jumpSize < 0)
                        {
                            _jumpSize = .01;
                        }

                        // The held jump size tracks the adapted one slowly, which damps the swings
                        // of the 1.1/0.9 steps.
                        jumpSize_hold = .99 * jumpSize_hold + .01 * _jumpSize;
                    }
                }

                estimationResult.Fit = _reportingHelpers.AvgTotalRLH;
                var timeDiff = DateTime.Now - dtStart;
                // After the loop iIteration is TotalIterations + 1, so the rate counts one
                // iteration more than actually ran.
                estimationResult.IterationsPerSecond =
                    iIteration / timeDiff.TotalSeconds;

                estimationResult.Utilities = this;

                progress?.SetStatusMessage("Finished", 1);

                // Waits for the progress display to close before reporting completion.
                progress?.WaitForClose();
                progress?.Finished(Shared.OperationResult.OperationResultStatus.Complete);
            }
            catch (OperationCanceledException)
            {
                estimationResult.Status = Shared.OperationResult.OperationResultStatus.Cancelled;
                progress?.SetStatusMessage("Estimation was canceled.", 0);
                progress?.Finished(Shared.OperationResult.OperationResultStatus.Cancelled);
            }
            catch (Exception ex)
            {
                estimationResult.Status = Shared.OperationResult.OperationResultStatus.Error;
                estimationResult.Message = "Error: " + ex.Message;
                progress?.SetStatusMessage(estimationResult.Message, 0);
                progress?.Finished(Shared.OperationResult.OperationResultStatus.Error);
            }

            return estimationResult;
        }

        private void InitializeMembers()
        {
            _curBeta = CurrentBetasFactory.Create(_dataProvider.RespondentCount, _numCovariates, _dataProvider.VariableCount);
            _cumBeta = CumulativeBetasFactory.Create(_dataProvider.RespondentCount, _dataProvider.VariableCount);
            _normals = new ZigguratGaussianSampler(_rand);
            _sumBetas = new double[_dataProvider.VariableCount];
            _meanConstrainedBetas = new double[_dataProvider.VariableCount];
        }

        /// <summary>
        /// Prior for the stacked alpha vector: covariance 100·I, so its inverse is 0.01·I. The
        /// alpha matrix gets its storage here and is first set by the alpha draw in the first
        /// iteration.
        /// </summary>
        private void InitializeAlpha()
        {
            double[][] xAlphaPriorVariance = MatrixExtensions.AllocateMatrix<double>(_variablesByCovariates);
            for (int i = 0; i < _variablesByCovariates; i++)
            {
                xAlphaPriorVariance[i][i] = 100;
            }
            _priorAlphaVariancesInverse = LinearAlgebra.Inverse(xAlphaPriorVariance);
            _zpZ = MatrixExtensions.AllocateMatrix<double>(_numCovariates);
            _zAlpha = new double[_dataProvider.VariableCount];
            _alpha = MatrixExtensions.AllocateMatrix<double>(_numCovariates, _dataProvider.VariableCount);
        }

        /// <summary>
        /// Starting betas are all zero, passed once through Constrain, and shared by every
        /// respondent. This pass also builds _zpZ and the task totals that RLH needs.
        /// </summary>
        private void InitializeBetas()
        {
            _zpZ.InitializeZero();
            double[] dNullUtilities = new double[_dataProvider.VariableCount];
            double[] dConstrainedNullUtilities = new double[_dataProvider.VariableCount];
            Constrain(dNullUtilities, ref dConstrainedNullUtilities);
            _totalNullLogLikelihood = 0;
            _totalTasks = 0;
            for (int iRespondentIndex = 0; iRespondentIndex < _dataProvider.RespondentCount; iRespondentIndex++)
            {
                MaxDiffCodedBuildRespondent respondent = _dataProvider.GetRespondent(iRespondentIndex);
                double[] z;
                // Respondents without demographics get z = {1} and add to _zpZ[0][0] only.
                // Otherwise the first _numCovariates entries of their demographics form z.
                if (respondent.Demographics == null || respondent.Demographics.Length == 0)
                {
                    z = new double[] { 1 };
                    _zpZ[0][0]++;
                }
                else
                {
                    z = respondent.Demographics;
                    for (int r = 0; r < _numCovariates; r++)
                    {
                        for (int c = 0; c < _numCovariates; c++)
                        {
                            _zpZ[r][c] += z[r] * z[c];
                        }
                    }
                }
                _totalTasks += respondent.Tasks.Length;
                double logLikelihood = 0;
                for (int t = 0; t < respondent.Tasks.Length; t++)
                {
                    // Every task's design matrix must have VariableCount columns. A mismatch
                    // throws, and EstimateAsync reports it as an Error status.
                    if (_dataProvider.VariableCount != respondent.Tasks[t].X.ColumnCount())
                        throw new Exception($"For respondent {respondent.ID}, the data file has a different number of variables ({_dataProvider.VariableCount}) than the project specifies ({respondent.Tasks[t].X.ColumnCount()}).");

                    logLikelihood += ComputeLogLikelihood(respondent.Tasks[t].X, respondent.Tasks[t].Y, dConstrainedNullUtilities);
                    // A task with n rows adds -log n, the log-likelihood when every alternative is
                    // equally likely. For example, a 4-row task adds -1.386.
                    _totalNullLogLikelihood -= Math.Log((double)respondent.Tasks[t].X.RowCount());
                }
                // Starts the respondent at the constrained zero vector with its log-likelihood and
                // z.
                _curBeta.Set(iRespondentIndex, logLikelihood, z, dConstrainedNullUtilities);
            }
        }

        /// <summary>
        /// Runs one random-walk Metropolis-Hastings step per respondent. The proposal is
        /// Cholesky(jumpSize·Λ) times a standard normal vector. It also computes the sums and means
        /// used by ComputeAlpha and the progress graph. Only when bSaveThisDraw is true does it
        /// write to _cumBeta.
        /// </summary>
        private void ComputeBetas(bool bSaveThisDraw)
        {
            _totalLogLikelihood = 0;
            _acceptance = 0;

            for (int r = 0; r < _dataProvider.VariableCount; r++)
            {
                for (int c = 0; c < _dataProvider.VariableCount; c++)
                {
                    _computeBetasHelpers.Covariances[r][c] = _jumpSize * _lambda.Covariances[r][c];
                }
            }
            _computeBetasHelpers.Covariances = LinearAlgebra.Cholesky(_computeBetasHelpers.Covariances);
            _sumBetas.InitializeZero();
            _meanConstrainedBetas.InitializeZero();

            for (int iRespondentIndex = 0; iRespondentIndex < _dataProvider.RespondentCount; iRespondentIndex++)
            {
                MaxDiffCodedBuildRespondent respondent = _dataProvider.GetRespondent(iRespondentIndex);

                double currentLogLikelihood = 0;
                // Loads the current log-likelihood, z and unconstrained betas into the helper
                // buffers; a rejected proposal leaves these buffers as they are.
                _curBeta.Get(iRespondentIndex, ref currentLogLikelihood, ref _computeBetasHelpers.Z, ref _computeBetasHelpers.Betas);

                // Computes the prior mean as Σₖ z[k]·alpha[k]. With covariates off z = {1}, so
                // this is just alpha row 0.
                _zAlpha.InitializeZero();
                for (int iCovariateIndex = 0; iCovariateIndex < _numCovariates; iCovariateIndex++)
                {
                    for (int v = 0; v < _dataProvider.VariableCount; v++)
                    {
                        _zAlpha[v] += _computeBetasHelpers.Z[iCovariateIndex] * _alpha[iCovariateIndex][v];
                    }
                }

                _normals.DrawNormalVector(_computeBetasHelpers.Covariances, ref _computeBetasHelpers.BetaDeltas);
                for (int v = 0; v < _dataProvider.VariableCount; v++)
                {
                    _computeBetasHelpers.NewBetas[v] = _computeBetasHelpers.Betas[v] + _computeBetasHelpers.BetaDeltas[v];
                }
                // The likelihood uses the constrained betas while the prior uses the unconstrained
                // ones, so constraints never change the normal prior term.
                Constrain(_computeBetasHelpers.Betas, ref _computeBetasHelpers.ConstrainedBetas);
                Constrain(_computeBetasHelpers.NewBetas, ref _computeBetasHelpers.ConstrainedNewBetas);
                double newLoglikelihood = 0;
                foreach (MaxDiffCodedBuildRespondent.Task task in respondent.Tasks)
                {
                    newLoglikelihood += ComputeLogLikelihood(task.X, task.Y, _computeBetasHelpers.ConstrainedNewBetas);
                }
                double currentLogPriorBetaLikelihood = ComputeLogPriorBeta(_computeBetasHelpers.Betas);
                double newLogPriorBetaLikelihood = ComputeLogPriorBeta(_computeBetasHelpers.NewBetas);
                // Holds the log-likelihood of whichever betas the respondent keeps after this
                // step.
                double acceptance = currentLogLikelihood;
                // The posterior ratio needs no proposal term because the normal step is symmetric.
                // For example, new (LL -10, prior -2) against current (-11, -2.5) gives exp(1.5) ≈
                // 4.48.
                double ratio = Math.Exp(newLoglikelihood + newLogPriorBetaLikelihood - (currentLogLikelihood + currentLogPriorBetaLikelihood));
                if (_rand.NextDouble(1) <= ratio)
                {
                    acceptance = newLoglikelihood;
                    _acceptance++;
                    // Copies into the working buffers so the sums below and the saved draw use the
                    // accepted values.
                    _computeBetasHelpers.NewBetas.CopyTo(_computeBetasHelpers.Betas, 0);
                    _computeBetasHelpers.ConstrainedNewBetas.CopyTo(_computeBetasHelpers.ConstrainedBetas, 0);
                    _curBeta.Set(iRespondentIndex, newLoglikelihood, _computeBetasHelpers.Betas);
                }

                _totalLogLikelihood += acceptance;
                for (int i = 0; i < _dataProvider.VariableCount; i++)
                {
                    _sumBetas[i] += _computeBetasHelpers.Betas[i];
                    _meanConstrainedBetas[i] += _computeBetasHelpers.ConstrainedBetas[i];
                }
                // Fit per respondent is exp(mean log-likelihood per task). A respondent with no
                // tasks is saved with fit 0 rather than dividing by zero.
                if (bSaveThisDraw)
                {
                    double fit = 0;
                    if (respondent.Tasks.Length > 0)
                    {
                        fit = Math.Exp(acceptance / respondent.Tasks.Length);
                    }
                    _cumBeta.Add(iRespondentIndex, fit, _computeBetasHelpers.ConstrainedBetas, false);
                }
            }

            // The guard skips both divisions when there are no respondents, leaving the means and
            // acceptance at 0.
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
        /// Returns the log of the logit probability: the product of exp(xβ_i·y_i) over the sum of
        /// exp(xβ_i). For example, xβ = {1,0,0} with y = {1,0,0} gives e/(e+2) ≈ 0.576, log ≈
        /// -0.551. Despite its name, logDenominator holds the plain sum.
        /// </summary>
        private double ComputeLogLikelihood(double[][] aadX, double[] adY, double[] adBetas)
        {
            int numRows = aadX.RowCount();

            // The product is stored in a reused helper buffer; it is only read within this call.
            _computeLogLikelihoodHelpers.XBeta = LinearAlgebra.Multiply(aadX, adBetas);

            double logDenominator = 0;
            double numerator = 1;
            for (int i = 0; i < numRows; i++)
            {
                numerator *= Math.Exp(_computeLogLikelihoodHelpers.XBeta[i] * adY[i]);
                logDenominator += Math.Exp(_computeLogLikelihoodHelpers.XBeta[i]);
            }

            return Math.Log(numerator / logDenominator);
        }

        /// <summary>
        /// Returns -½ (β - zAlpha)ᵀ Λ⁻¹ (β - zAlpha), the normal log density without its constant.
        /// Constants cancel in the Metropolis-Hastings ratio.
        /// </summary>
        private double ComputeLogPriorBeta(double[] adBetas)
        {
            //zAlpha is calculated just before this function is called
            for (int i = 0; i < _dataProvider.VariableCount; i++)
            {
                _computeLogPriorBetaHelpers.Temp[i] = adBetas[i] - _zAlpha[i];
            }
            double loglikelihood = 0;
            for (int r = 0; r < _dataProvider.VariableCount; r++)
            {
                double U_t = _computeLogPriorBetaHelpers.Temp[r];
                double[] adInverseCovariances_ = _lambda.InverseCovariances[r];
                for (int c = 0; c < _dataProvider.VariableCount; c++)
                {
                    loglikelihood += U_t * _computeLogPriorBetaHelpers.Temp[c] * adInverseCovariances_[c];
                }
            }
            return loglikelihood * -.5;
        }

        /// <summary>
        /// Draws alpha given the betas and Λ when there are no covariates. The covariance is V =
        /// (N·Λ⁻¹ + 0.01·I)⁻¹ and the mean is V·Λ⁻¹·Σβ. It uses _sumBetas from this iteration's
        /// ComputeBetas and the Λ drawn just before it.
        /// </summary>
        private void ComputeAlpha()
        {
            for (int r = 0; r < _dataProvider.VariableCount; r++)
            {
                for (int c = 0; c < _dataProvider.VariableCount; c++)
                {
                    _computeAlphaHelpers.V[r][c] = _lambda.InverseCovariances[r][c] * _dataProvider.RespondentCount +
                                                   _priorAlphaVariancesInverse[r][c];
                }
            }

            _computeAlphaHelpers.V = LinearAlgebra.Inverse(_computeAlphaHelpers.V);
            _computeAlphaHelpers.LambdaInvBeta = LinearAlgebra.Multiply(_lambda.InverseCovariances, _sumBetas);
            _computeAlphaHelpers.U = LinearAlgebra.Multiply(_computeAlphaHelpers.V, _computeAlphaHelpers.LambdaInvBeta);
            // The mean is computed from V before V is replaced by its Cholesky factor, which the
            // normal draw then uses.
            _computeAlphaHelpers.V = LinearAlgebra.Cholesky(_computeAlphaHelpers.V);

            _normals.DrawNormalVector(_computeAlphaHelpers.U, _computeAlphaHelpers.V, ref _computeAlphaHelpers.Alpha);

            for (int i = 0; i < _dataProvider.VariableCount; i++)
            {
                // Only row 0 exists when covariates are off.
                _alpha[0][i] = _computeAlphaHelpers.Alpha[i];
            }
        }

        /// <summary>
        /// Draws the stacked alpha given the betas and Λ with covariates. The covariance is V =
        /// (ZᵀZ ⊗ Λ⁻¹ + 0.01·I)⁻¹ and the mean is V·Σᵢ (zᵢ ⊗ Λ⁻¹βᵢ).
        /// </summary>
        private void ComputeAlphaWithCovariates()
        {
            _computeAlphaHelpers.V = LinearAlgebra.Kronecker(_zpZ, _lambda.InverseCovariances);
            for (int r = 0; r < _variablesByCovariates; r++)
            {
                for (int c = 0; c < _variablesByCovariates; c++)
                {
                    _computeAlphaHelpers.V[r][c] += _priorAlphaVariancesInverse[r][c];
                }
            }
            _computeAlphaHelpers.V = LinearAlgebra.Inverse(_computeAlphaHelpers.V);

            // V = Kronecker(ZpZ,Lambda-1);
            // compute sum of zp * Lambda-1 * betaStar
            _computeAlphaHelpers.SumZpLambdaInvBStar.InitializeZero();
            for (int i = 0; i < _dataProvider.RespondentCount; i++)
            {
                // Reads each respondent's betas again instead of using _sumBetas, because each sum
                // term carries its own z.
                _curBeta.Get(i, ref _computeAlphaHelpers.Z, ref _computeAlphaHelpers.Betas);
                _computeAlphaHelpers.LambdaInvBeta = LinearAlgebra.Multiply(_lambda.InverseCovariances, _computeAlphaHelpers.Betas);
                _computeAlphaHelpers.ZpLambdaInvBeta = LinearAlgebra.Kronecker(_computeAlphaHelpers.Z, _computeAlphaHelpers.LambdaInvBeta);
                for (int j = 0; j < _variablesByCovariates; j++)
                {
                    _computeAlphaHelpers.SumZpLambdaInvBStar[j] += _computeAlphaHelpers.ZpLambdaInvBeta[j];
                }
            }
            _computeAlphaHelpers.U = LinearAlgebra.Multiply(_computeAlphaHelpers.V, _computeAlphaHelpers.SumZpLambdaInvBStar);
            _computeAlphaHelpers.V = LinearAlgebra.Cholesky(_computeAlphaHelpers.V);
            _normals.DrawNormalVector(_computeAlphaHelpers.U, _computeAlphaHelpers.V, ref _computeAlphaHelpers.Alpha);
            // Unstacks alpha covariate by covariate. For example, with 3 variables Alpha[4]
            // becomes alpha[1][1].
            int k = 0;
            for (int i = 0; i < _numCovariates; i++)
            {
                for (int j = 0; j < _dataProvider.VariableCount; j++)
                {
                    _alpha[i][j] = _computeAlphaHelpers.Alpha[k++];
                }
            }
        }

        /// <summary>
        /// Constrains a set of utilities according to the inequality constraints set for this estimation.
        /// </summary>
        /// <param name="adUtilities">The utilities to constrain.</param>
        /// <param name="adConstrainedUtilities">The constrained utilities.</param>
        private void Constrain(double[] adUtilities, ref double[] adConstrainedUtilities)
        {
            // The output array must be at least as long as the input. With no constraints the
            // result is an unchanged copy.
            adUtilities.CopyTo(adConstrainedUtilities, 0);

            if (_settings.Constraints == null || _settings.Constraints.Length == 0)
            {
                return;
            }

            double cnst = 1e-4;
            int iter;

            // Repeats full passes until one pass makes no change. A later fix can break an earlier
            // constraint, so a single pass is not enough.
            for (iter = 0; iter < 10000; iter++)
            {
                bool constraintFailure = false;

                for (int ctr = 0; ctr < _settings.Constraints.Length; ctr++)
                {
                    int attr1 = _settings.Constraints[ctr][0];
                    int attr2 = _settings.Constraints[ctr][1];
                    // Int32.MaxValue as the second index means item attr1 must not be negative; a
                    // violating value is set to 1e-4.
                    if (attr2 == Int32.MaxValue)
                    {
                        if (adConstrainedUtilities[attr1] < 0)
                        {
                            adConstrainedUtilities[attr1] = cnst;
                            constraintFailure = true;
                        }
                    }
                    else if (attr2 == Int32.MinValue)
                    {
                        if (adConstrainedUtilities[attr1] > 0)
                        {
                            adConstrainedUtilities[attr1] = -1 * cnst;
                            constraintFailure = true;
                        }
                    }
                    else if (adConstrainedUtilities[attr1] < adConstrainedUtilities[attr2])
                    {
                        constraintFailure = true;
                        double temp = (adConstrainedUtilities[attr1] + adConstrainedUtilities[attr2]) / 2;
                        adConstrainedUtilities[attr1] = temp + cnst;
                        adConstrainedUtilities[attr2] = temp - cnst;
                    }
                }

                if (!constraintFailure)
                {
                    break;
                }
            }

            // iter reaches 10000 only when no pass ran clean, because a clean pass breaks out with
            // iter below 10000.
            if (iter == 10000)
            {
                throw new Exception("The constraints could not be satisfied.  Please try fewer constraints.");
            }
        }

        /// <summary>
        /// Returns the respondent's scores shifted so the last item is 0, with each Unavailable
        /// item then set to the fixed unavailable score. Keys of missingItems are used directly as
        /// indexes into the scores.
        /// </summary>
        private async Task<double[]> ReplaceUnavailableValuesAsync(string id, double[] utilities)
        {
            var missingItems = await _missingItemInfo.GetMissingItemsAsync(id);

            // If the respondent has no Unavailable items, the array is returned as is, without the
            // last-item shift that the other paths apply.
            if (!missingItems.Any(kv => kv.Value == MaxDiffItemMissingReason.Unavailable))
                return utilities;

            var last = utilities.Last();
            var estimated = utilities.Select(u => u - last).ToArray();

            foreach (var item in missingItems.Keys)
            {
                if (missingItems[item] == MaxDiffItemMissingReason.Unavailable)
                {
                    estimated[item] = _missingUnavailableUtility;
                }
            }

            return estimated;
        }

        #region IMaxDiffHbUtilities Members

        public int RespondentCount => _dataProvider.RespondentCount;

        /// <summary>
        /// Averages the respondent's saved draws in _cumBeta, expands them to the full item vector
        /// and anchors the scores so the last item is 0. For example, {1.2, 0.5, 0.2} becomes {1.0,
        /// 0.3, 0}.
        /// </summary>
        public async Task<UtilityRecord> GetUtilitiesAsync(int idx)
        {
            double fit = 0;
            double[] bCurrent = new double[_dataProvider.VariableCount];
            double[] bMean = new double[_dataProvider.VariableCount];

            _cumBeta.GetAverage(idx, ref fit, ref bCurrent, ref bMean);

            string id = _dataProvider.GetRespondent(idx).ID;

            var utilities = _indexHelper.Expand(bCurrent);

            // The unavailable-item path is taken only when Unavailable occurs among the reasons
            // found at construction.
            if (_missingReasons.Contains(MaxDiffItemMissingReason.Unavailable))
            {
                utilities = await ReplaceUnavailableValuesAsync(id, utilities);
            }
            else
            {
                double last = utilities.Last();

                for (int i = 0; i < utilities.Length; i++)
                {
                    utilities[i] -= last;
                }
            }

            return new UtilityRecord
            {
                ID = id,
                Fit = fit,
                Utilities = utilities
            };
        }

        #endregion
    }
}
