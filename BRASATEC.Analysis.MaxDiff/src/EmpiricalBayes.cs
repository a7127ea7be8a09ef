/*
 * Fits a multinomial logit model to MaxDiff task data in two stages and keeps one utility vector
 * and fit value per respondent. A pooled Newton-style search across all respondents produces
 * aggregate utilities. Each respondent's observed task shares are then blended with the shares
 * those aggregate utilities predict, and a separate single-respondent search is run on the blended
 * data. Both stages write progress, iteration statistics and result tables to a report grid. The
 * per-respondent results are stored in a cumulative-draws store that GetUtilities reads back once
 * the static Estimate has returned this object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using BRASATEC.Analysis.HB;

namespace BRASATEC.Analysis.MaxDiff
{
    /// <summary>
    /// Entry point is the static Estimate. An instance is returned to callers only after a run ends
    /// in Success, so GetUtilities can assume the store has been filled.
    /// </summary>
    [Obsolete]
    public class EmpiricalBayes : IEmpiricalBayesUtilities
    {
        /// <summary>
        /// Length of the aggregate utility vector. GetUtilities uses it to size a caller's array
        /// when none is supplied.
        /// </summary>
        private int _utilCount;

        /// <summary>
        /// Private so that instances exist only through the static Estimate, which runs the
        /// estimation before handing the object out.
        /// </summary>
        private EmpiricalBayes()
        {
        }

        /// <summary>
        /// Releases the utilities store when the object is finalized.
        /// </summary>
        ~EmpiricalBayes()
        {
            if (_utilitiesFile != null)
            {
                ((IDisposable)_utilitiesFile).Dispose();
                _utilitiesFile = null;
            }
        }

        #region Estimation Methods

        /// <summary>
        /// Runs the full two-stage estimation on a new instance. The ref parameter receives that
        /// instance only on Success and is set to null otherwise. Since the instance method turns
        /// cancellation into Canceled and rethrows every other exception, a canceled run leaves
        /// utilities null.
        /// </summary>
        public static LogitResult Estimate(IMaxDiffDataProvider provider,
            IEmpiricalBayesSettings settings,
            IEmpiricalBayesProgress progress, IReportGrid reportgrid,
            ref IEmpiricalBayesUtilities utilities)
        {
            var eb = new EmpiricalBayes();
            var converged = eb.Estimate(provider, settings, progress, reportgrid);

            // The aggregate stage's IllConditioned and DidNotConverge results are not passed up
            // through the instance method. Here only Success and Canceled can arrive.
            if (converged == LogitResult.Success)
            {
                utilities = eb;
                return converged;
            }

            utilities = null;
            return converged;
        }

        #endregion

        #region Estimation

        /// <summary>
        /// Runs the aggregate fit first because every respondent's blended data depends on its
        /// utilities. It then loops over respondents, storing one fit and utility vector per
        /// respondent index. Cancellation, whether signalled by the aggregate stage or checked
        /// after each respondent, ends the run as Canceled. The report grid is always closed in the
        /// finally block, even when an exception escapes.
        /// </summary>
        private LogitResult Estimate(IMaxDiffDataProvider provider,
            IEmpiricalBayesSettings settings, IEmpiricalBayesProgress progress,
            IReportGrid reportgrid)
        {
            progress.ShowProgress();
            var result = LogitResult.Success;

            // A caller may pass no grid. The estimation then writes into a local ReportGridData,
            // so every later Write call still has a target.
            if (reportgrid == null)
            {
                reportgrid = new ReportGridData();
            }

            try
            {
                reportgrid.BeginWriting(false, "");

                var ebAggregate = new Aggregate();
                // Only Canceled from the aggregate stage stops the run. An ill-conditioned or
                // non-converged aggregate solution still feeds the individual stage.
                if (ebAggregate.Estimate(provider, settings, progress, reportgrid) == LogitResult.Canceled)
                {
                    throw new OperationCanceledException();
                }

                // These aggregate utilities are used both to predict the shares blended into each
                // respondent's data and to size the per-respondent store.
                double[] adAggregateParms = ebAggregate.FinalUtilities;

                reportgrid.AddTab("Individual Results");
                reportgrid.Write("Respondent", ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.GrayShaded_InsideBordered);
                reportgrid.Write("Fit", ReportGridAlignment.Right, ReportGridFontStyle.Bold, ReportGridCellStyles.GrayShaded_InsideBordered);
                reportgrid.Write("Log-likelihood", ReportGridAlignment.Right, ReportGridFontStyle.Bold, ReportGridCellStyles.GrayShaded_InsideBordered);
                reportgrid.LineFeed();

                // The store is sized from the respondent count and the aggregate parameter count.
                // Its middle dimension of 1 matches the index 0 passed to Set and Get.
                RespondentCount = provider.RespondentCount;
                _utilCount = adAggregateParms.Length;
                _utilitiesFile = CumulativeDraws.Create(provider.RespondentCount, 1, adAggregateParms.Length);
                var indStart = DateTime.Now;

                //
                // Individual Parameters
                //

                progress.AddMessage("Estimating individual utilities...", 0.0);
                // Set once any respondent reports IllConditioned, and never cleared. It decides
                // whether the footnote explaining the asterisked respondent IDs is printed.
                var illCondStampped = false;
                for (int i = 0; i < provider.RespondentCount; i++)
                {
                    // The second argument is the completed fraction, e.g. respondent 3 of 10
                    // reports 0.2.
                    progress.AddMessage(String.Format("Estimating respondent {0} of {1}...", i + 1, provider.RespondentCount), (double)i / provider.RespondentCount);

                    var resp = provider.GetRespondent(i);

                    // Scale factor shares
                    for (int t = 0; t < resp.Tasks.Length; t++)
                    {
                        // Predicted shares are a softmax of each alternative's utility, X times
                        // the aggregate betas. Example: utilities [1, 0] give exp values [2.718,
                        // 1] and shares [0.731, 0.269].
                        var taskShares = MatrixMath.Multiply(resp.Tasks[t].X, adAggregateParms).Select(d => Math.Exp(d)).ToArray();
                        var taskShareSum = taskShares.Sum();
                        taskShares = taskShares.Select(d => d / taskShareSum).ToArray();
                        // Exp is taken without first subtracting the maximum. A utility large
                        // enough to overflow to infinity makes the division infinity/infinity, and
                        // that NaN is caught here before it can reach the individual fit.
                        if (taskShares.Any(s => double.IsNaN(s)))
                        {
                            Trace.WriteLine("shares: " + taskShares.FormatString());
                            throw new Exception("An error has occurred in computing the shares.  The absolute magnitude of the product utilities is outside the capability of this estimation method.  Please contact Valletec Software for more information.");
                        }
                        var sumY = resp.Tasks[t].Y.Sum();


                        // The observed responses are first scaled to sum to one, so the blend
                        // below mixes two distributions of equal total.
                        var normYs = resp.Tasks[t].Y.Select(y => y / sumY).ToArray();
                        for (int r = 0; r < resp.Tasks[t].Y.Length; r++)
                        {
                            // Lambda sets how far the respondent's target shares are pulled toward
                            // the aggregate prediction. Example: normalized Y [1, 0, 0], shares
                            // [0.5, 0.3, 0.2] and Lambda 1 give [1.5, 0.3, 0.2]. After
                            // renormalizing that becomes [0.75, 0.15, 0.1].
                            resp.Tasks[t].Y[r] = normYs[r] + settings.Lambda * taskShares[r];
                        }

                        sumY = resp.Tasks[t].Y.Sum();

                        // The second normalization restores a sum of one, which the individual
                        // log-likelihood relies on for its max-shift to cancel.
                        resp.Tasks[t].Y = resp.Tasks[t].Y.Select(y => y / sumY).ToArray();
                    }


                    // A fresh Individual per respondent, so its covariance matrix and null
                    // log-likelihood never carry over between respondents.
                    var ebIndividual = new Individual();

                    double fit = 0;
                    double[] adIndividual = null;
                    // Compound OR keeps the flag true once set, whatever later respondents return.
                    illCondStampped |=
                    (ebIndividual.Estimate(resp, provider, settings, progress, reportgrid,
                        ref fit, ref adIndividual) ==
                    LogitResult.IllConditioned);

                    // Stored whatever result the individual fit returned, including
                    // DidNotConverge, so every respondent index has an entry.
                    _utilitiesFile.Set(i, 0, fit, adIndividual);

                    // Cancellation is checked only between respondents, so the current respondent
                    // always finishes and is stored first.
                    if (progress.CheckForCancel())
                        throw new OperationCanceledException();
                }
                reportgrid.LineFeed();
                var indTimeOfEstimate = DateTime.Now - indStart;
                // Elapsed time covers only the individual stage, measured from indStart.
                reportgrid.Write(string.Format("Time to estimate individual utilities was {0}", indTimeOfEstimate.ToHourlyTimeString()), ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.ShadedVeryLight_TopBottomNoBorder);
                // The footnote explains the "*" that Individual.Estimate appends to the IDs of
                // ill-conditioned respondents.
                if (illCondStampped)
                {
                    reportgrid.LineFeed(2);
                    reportgrid.Write("* Respondent data was ill-conditioned and a ridge adjustment was performed.",
                        ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.ShadedVeryLight_TopBottomNoBorder);
                }
            }
            catch (OperationCanceledException)
            {
                // Converts cancellation from either stage into a result code instead of an
                // exception.
                result = LogitResult.Canceled;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Runs on success, cancellation and error alike, so BeginWriting is always matched
                // by FinishedWriting.
                reportgrid.FinishedWriting();
            }

            return result;
        }

        /// <summary>
        /// Set from the provider before the individual loop. It tells callers which indices
        /// GetUtilities accepts.
        /// </summary>
        public int RespondentCount { get; private set; }
        /// <summary>
        /// One entry per respondent, holding that respondent's fit and utility vector at middle
        /// index 0.
        /// </summary>
        private ICumulativeDraws _utilitiesFile;

        /// <summary>
        /// Reads back the fit and utilities stored for respondent idx. A null array is replaced by
        /// one of the aggregate parameter length, so callers can pass null on the first call and
        /// reuse the array afterwards.
        /// </summary>
        public void GetUtilities(int idx, ref double dFit, ref double[] adUtilities)
        {
            if (adUtilities == null)
            {
                adUtilities = new double[_utilCount];
            }

            _utilitiesFile.Get(idx, 0, ref dFit, ref adUtilities);
        }


        #endregion

        #region Support Classes (Aggregate & Individual)

        #region Aggregate

        /// <summary>
        /// Pooled logit fit over all respondents, each weighted by its weight divided by the
        /// average weight. The call order matters: Estimate calls Initialize before any search
        /// step, because ComputeGradient, ComputeLogLikelihood and GetStdErrors all read the sums
        /// and the matrix it sets up.
        /// </summary>
        private class Aggregate
        {
            IMaxDiffDataProvider _provider;
            IEmpiricalBayesSettings _settings;
            /// <summary>
            /// A clone of the final search vector, so later changes to the working arrays cannot
            /// alter it.
            /// </summary>
            public double[] FinalUtilities { get; private set; }
            double[] _stdErrors;
            double _bestLogLikelihood;
            /// <summary>
            /// Filled as the information matrix in ComputeGradient and then replaced by its
            /// inverse. After the search, it holds the inverse from the last gradient call, which
            /// GetStdErrors reads.
            /// </summary>
            double[][] _covariances;
            /// <summary>
            /// Despite the name, this is a plain count of tasks across all respondents. It is
            /// incremented once per task and carries no weight.
            /// </summary>
            double _sumTaskWeights;
            double _sumRespWeights;
            /// <summary>
            /// Sum of weights divided by respondent count. Dividing by it rescales the weights to
            /// average one.
            /// </summary>
            double _avgRespWeight;
            /// <summary>
            /// Total of all raw Y values. It serves as the sample size in the consistent AIC
            /// penalty.
            /// </summary>
            double _sumResponses;
            /// <summary>
            /// Sum of -ln(item count) over every task. This is what ComputeLogLikelihood returns at
            /// all-zero utilities when every weight equals the average.
            /// </summary>
            double _nullLogLikelihood;
            StringBuilder _warnings = new StringBuilder();

            /// <summary>
            /// Starts from zero utilities, projected onto the constraints. Each iteration takes a
            /// damped Newton step and stops when the gain falls below ConvergenceLimit, the fit
            /// saturates, or the data are ill-conditioned. Running out of MaxIterations gives
            /// DidNotConverge. It then reports summary statistics and a table of each variable's
            /// effect, standard error and t ratio.
            /// </summary>
            public LogitResult Estimate(IMaxDiffDataProvider provider,
                IEmpiricalBayesSettings settings, IEmpiricalBayesProgress progress,
                IReportGrid reportgrid)
            {
                var result = LogitResult.Success;

                try
                {
                    progress.AddMessage("Preparing aggregate solution...", 0.0);
                    reportgrid.AddTab("Aggregate Solution");
                    reportgrid.Write("Number of Respondents", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.ShadedLight_LeftBottomBorder);
                    reportgrid.Write(provider.RespondentCount, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.General);
                    reportgrid.LineFeed(2);

                    reportgrid.Write("Iteration", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.General);
                    reportgrid.Write("Chi-Square", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.General);
                    reportgrid.Write("Fit Statistic (RLH)", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.General);
                    reportgrid.LineFeed();

                    _provider = provider;
                    _settings = settings;

                    // Must run before any other step, because it sets _avgRespWeight,
                    // _nullLogLikelihood and the _covariances matrix used below.
                    Initialize();

                    double[] adCurrUtilities = new double[_provider.VariableCount];
                    Constrain(ref adCurrUtilities);
                    double[] adTempUtilities = new double[_provider.VariableCount];
                    double[] adGradient = new double[_provider.VariableCount];
                    // Both baselines start at the null model, so the first accepted step must do
                    // at least as well as equal shares.
                    double dPreviousLogLikelihood = _nullLogLikelihood;
                    _bestLogLikelihood = _nullLogLikelihood;
                    DateTime dtmStart = DateTime.Now;

                    int m_iterations = 0;

                    for (m_iterations = 0; m_iterations < _settings.MaxIterations; m_iterations++)
                    {
                        bool bIllConditioned = false;

                        // Returns the Newton direction, the inverse information matrix times the
                        // score, not the raw gradient.
                        adGradient = ComputeGradient(adCurrUtilities, ref bIllConditioned);

                        double dStepSize;
                        // Backtracking line search. The step starts at 1 and shrinks by 0.9 per
                        // try, giving at most 88 tries, the last at about 1.04e-4. The first trial
                        // that does not lower the best log-likelihood is accepted. If none
                        // qualifies, the utilities and best value stay unchanged and the gain for
                        // this iteration is zero.
                        for (dStepSize = 1.0; dStepSize > .0001; dStepSize *= .9)
                        {
                            for (int i = 0; i < _provider.VariableCount; i++)
                            {
                                adTempUtilities[i] = adCurrUtilities[i] + dStepSize * adGradient[i];
                            }

                            // Each trial is projected onto the constraints before it is scored, so
                            // only feasible utilities can be accepted.
                            Constrain(ref adTempUtilities);
                            double Lfit = ComputeLogLikelihood(adTempUtilities);

                            if (Lfit >= _bestLogLikelihood)
                            {
                                _bestLogLikelihood = Lfit;
                                adTempUtilities.CopyTo(adCurrUtilities, 0);
                                break;
                            }
                        }

                        // Geometric mean of per-task likelihood, with the task count as the
                        // divisor. Example: a log-likelihood of -69.3 over 100 tasks gives
                        // exp(-0.693) = 0.5.
                        var fit = Math.Exp(_bestLogLikelihood / _sumTaskWeights);
                        if (double.IsPositiveInfinity(fit) || double.IsNegativeInfinity(fit))
                        {
                            fit = double.MaxValue;
                        }

                        progress.AddMessage(String.Format("Iteration {0}  Log-likelihood = {1}", m_iterations + 1, _bestLogLikelihood), ((double)m_iterations) / _settings.MaxIterations);
                        Trace.WriteLine(String.Format("Iteration {0}  Log-likelihood = {1}", m_iterations + 1, _bestLogLikelihood));

                        reportgrid.Write(m_iterations + 1, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.General);
                        // Likelihood-ratio chi-square against the null model.
                        reportgrid.Write(2 * (_bestLogLikelihood - _nullLogLikelihood), ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.General);
                        reportgrid.Write(fit, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.General);
                        reportgrid.LineFeed();

                        // Checked before the ill-conditioning test. An iteration that both
                        // converges and needed a ridge ends here without the warning or the
                        // IllConditioned result.
                        if (_bestLogLikelihood - dPreviousLogLikelihood < _settings.ConvergenceLimit)
                            break;

                        dPreviousLogLikelihood = _bestLogLikelihood;

                        // Plateau Check
                        // fit is capped to prevent dividebyzeros.  If it is saturated, break.
                        if (fit > 0.99999)
                        {
                            break;
                        }

                        // Reached only if the fit is still improving. A ridge-adjusted step ends
                        // the search and marks the result IllConditioned.
                        if (bIllConditioned)
                        {
                            reportgrid.Write("*Warning: The data are ill-conditioned.  A ridge adjustment was made.", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.ShadedVeryLight_TopBottomNoBorder);
                            reportgrid.LineFeed();
                            _warnings.AppendLine("The data are ill-conditioned.  A ridge adjustment was made.");
                            result = LogitResult.IllConditioned;
                            break;
                        }

                        // Cancellation is checked once per iteration, after that iteration's row
                        // has been written.
                        if (progress.CheckForCancel())
                            throw new OperationCanceledException();
                    }

                    progress.AddMessage(String.Format("Converged in {0} iterations", m_iterations), 1.0);

                    string s = string.Empty;
                    var elapsed = DateTime.Now - dtmStart;

                    // Any break leaves the counter below MaxIterations, so an ill-conditioned stop
                    // also takes this branch.
                    if (m_iterations < _settings.MaxIterations)
                    {
                        if (elapsed.TotalHours > 1)
                        {
                            s = string.Format("*Converged after {0} hours, {1} minutes.", elapsed.Hours, elapsed.Minutes);
                        }
                        else if (elapsed.TotalMinutes > 1)
                        {
                            s = string.Format("*Converged after {0} minutes, {1} seconds.", elapsed.Minutes, elapsed.Seconds);
                        }
                        else
                        {
                            s = string.Format("*Converged after {0:F2} seconds.", elapsed.TotalSeconds);
                        }
                    }
                    else
                    {
                        result = LogitResult.DidNotConverge;
                        if (elapsed.TotalDays > 1)
                        {
                            s = string.Format("*Warning: The data did not converge.  Total elapsed time was {0} days, {1} hours.", elapsed.Days, elapsed.Hours);
                        }
                        else if (elapsed.TotalHours > 1)
                        {
                            s = string.Format("*Warning: The data did not converge.  Total elapsed time was {0} hours, {1} minutes.", elapsed.Hours, elapsed.Minutes);
                        }
                        else if (elapsed.TotalMinutes > 1)
                        {
                            s = string.Format("*Warning: The data did not converge.  Total elapsed time was {0} minutes, {1} seconds.", elapsed.Minutes, elapsed.Seconds);
                        }
                        else
                        {
                            s = string.Format("*Warning: The data did not converge.  Total elapsed time was {0:F2} seconds.", elapsed.TotalSeconds);
                        }
                        _warnings.AppendLine("The data did not converge.");
                    }

                    reportgrid.Write(s, ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.ShadedVeryLight_TopBottomNoBorder);
                    reportgrid.LineFeed();

                    reportgrid.LineFeed();
                    reportgrid.Write("Log-likelihood for this model", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.General);
                    reportgrid.Write(_bestLogLikelihood, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.General);
                    reportgrid.LineFeed();

                    reportgrid.Write("Log-likelihood for null model", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.General);
                    reportgrid.Write(_nullLogLikelihood, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.GrayShaded_TopInsideBorder);
                    reportgrid.LineFeed();

                    reportgrid.Write("Difference", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.General);
                    reportgrid.Write(_bestLogLikelihood - _nullLogLikelihood, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.General);
                    reportgrid.LineFeed();

                    // The consistent AIC penalty is k*(ln N + 1), where k is the variable count
                    // and N is the total of all responses.
                    double chiSquare = (2 * (_bestLogLikelihood - _nullLogLikelihood));
                    double relChiSquare = chiSquare / _provider.VariableCount;
                    double aic_c = -2 * _bestLogLikelihood + _provider.VariableCount * (Math.Log(_sumResponses) + 1);

                    // Share of the null log-likelihood recovered. Example: null -200 and model
                    // -150 give 25.
                    double percCertainty = -100 * (_bestLogLikelihood - _nullLogLikelihood) / _nullLogLikelihood;
                    reportgrid.LineFeed();
                    reportgrid.Write("Percent Certainty", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.General);
                    reportgrid.Write(percCertainty, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.General);
                    reportgrid.LineFeed();

                    reportgrid.Write("Consistent Akaike Info Criterion", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.ShadedLight_LeftBottomBorder);
                    reportgrid.Write(aic_c, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.ShadedLight_LeftBottomBorder);
                    reportgrid.LineFeed();

                    reportgrid.Write("Chi-Square", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.General);
                    reportgrid.Write(chiSquare, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.General);
                    reportgrid.LineFeed();

                    reportgrid.Write("Relative Chi-Square", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.General);
                    reportgrid.Write(relChiSquare, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.General);
                    reportgrid.LineFeed();

                    FinalUtilities = (double[])adCurrUtilities.Clone();


                    // Square roots of the diagonal of the inverse information matrix left by the
                    // last ComputeGradient call, which was evaluated at the utilities before the
                    // final accepted step.
                    _stdErrors = GetStdErrors();
                    Trace.WriteLine(string.Format("EB: Aggregate solution finished in {0} iterations.", m_iterations + 1));

                    //
                    // Print Drivers
                    string[] asRowNames = _provider.ItemLabels.ToArray();
                    reportgrid.LineFeed(2);
                    reportgrid.Write("Variable", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.General);
                    reportgrid.Write("Effect", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.General);
                    reportgrid.Write("Std Error", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.General);
                    reportgrid.Write("t Ratio", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.General);
                    reportgrid.LineFeed();

                    for (int i = 0; i < _provider.VariableCount; i++)
                    {
                        reportgrid.Write(asRowNames[i], ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.ShadedLight_LeftBottomBorder);
                        reportgrid.Write(FinalUtilities[i], ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.General);
                        // Standard errors of 100 or more are printed as asterisks, and their t
                        // ratios are suppressed with them.
                        if (_stdErrors[i] < 100.0)
                        {
                            reportgrid.Write(_stdErrors[i], ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.General);
                            reportgrid.Write(FinalUtilities[i] / _stdErrors[i], ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.General);
                        }
                        else
                        {
                            reportgrid.Write("*******", ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.General);
                            reportgrid.Write("*******", ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.General);
                        }
                        reportgrid.LineFeed();
                    }
                }
                catch (OperationCanceledException)
                {
                    result = LogitResult.Canceled;
                }
                catch
                {
                    throw;
                }

                return result;
            }



            /// <summary>
            /// One pass over all respondents builds the weight sum, task count, response total and
            /// null log-likelihood. A provider with no respondents has a weight sum of zero, so it
            /// throws here as well.
            /// </summary>
            private void Initialize()
            {
                _sumRespWeights = 0.0;
                _sumTaskWeights = 0.0;
                _sumResponses = 0.0;
                _nullLogLikelihood = 0.0;


                for (var i = 0; i < _provider.RespondentCount; i++)
                {
                    BuildRespondent resp = _provider.GetRespondent(i);

                    _sumRespWeights += resp.Weight;
                    double responses = 0.0;

                    foreach (var task in resp.Tasks)
                    {
                        _sumTaskWeights++;
                        responses += task.Y.Sum();
                        // Equal-share log-likelihood for one task. Example: a task with 4 items
                        // contributes -ln 4, about -1.386.
                        _nullLogLikelihood -= Math.Log(task.Y.Length);
                    }
                    _sumResponses += responses;
                }

                if (_sumRespWeights == 0.0)
                {
                    throw new Exception("The respondent weights sum to zero.  Please adjust the weighting.");
                }

                // Only reached when the weight sum is nonzero, so this division is defined.
                _avgRespWeight = _sumRespWeights / (double)_provider.RespondentCount;

                _covariances = _provider.VariableCount.AllocateMatrix<double>();
            }

            /// <summary>
            /// For every task, the design rows are centered on their probability-weighted mean
            /// under the current utilities. It then accumulates the weighted score, the sum of
            /// centered rows times Y, and the weighted information matrix, the sum of p times the
            /// centered outer products. A ridge is added while the determinant is near zero. The
            /// inverse is stored back into _covariances, and the returned value is that inverse
            /// times the score.
            /// </summary>
            private double[] ComputeGradient(double[] adUtilities, ref bool bIllConditioned)
            {
                double[] Y = new double[_provider.VariableCount];
                double[] adProbs = new double[_provider.VariableCount];
                _covariances.InitializeZero();

                for (int r = 0; r < _provider.RespondentCount; r++)
                {
                    BuildRespondent resp = _provider.GetRespondent(r);
                    for (int i = 0; i < resp.Tasks.Length; i++)
                    {
                        // Copies are taken because the rows are centered in place below, and the
                        // provider's task data must stay unchanged.
                        var X = resp.Tasks[i].X.Copy();
                        double[] adTaskY = (double[])resp.Tasks[i].Y.Clone();

                        int ix = adTaskY.Length;

                        // Softmax probabilities of each alternative under the current utilities,
                        // without a max-shift.
                        var adYHat = MatrixMath.Multiply(X, adUtilities).Select(x => Math.Exp(x)).ToArray();
                        adYHat = adYHat.Select(x => x / adYHat.Sum()).ToArray();

                        // Reset per task, because it holds that task's probability-weighted mean
                        // row.
                        adProbs.InitializeZero();
                        for (int j = 0; j < ix; j++)
                        {
                            for (int k = 0; k < _provider.VariableCount; k++)
                            {
                                adProbs[k] += X[j][k] * adYHat[j];
                            }
                        }

                        // After centering, each row is x_j minus xbar. This form makes both the
                        // score and the information matrix simple sums.
                        for (int j = 0; j < ix; j++)
                        {
                            for (int k = 0; k < _provider.VariableCount; k++)
                            {
                                X[j][k] -= adProbs[k];
                            }
                        }

                        // Sum over alternatives of y_j(x_j - xbar), weighted by respondent, equals
                        // the logit score for the task.
                        for (int j = 0; j < ix; j++)
                        {
                            for (int k = 0; k < _provider.VariableCount; k++)
                            {
                                Y[k] += resp.Weight * X[j][k] * adTaskY[j];
                            }
                        }

                        // Probability-weighted outer products of the centered rows give the task's
                        // information matrix.
                        for (int j = 0; j < ix; j++)
                        {
                            var dProb = adYHat[j];
                            for (int k = 0; k < _provider.VariableCount; k++)
                            {
                                for (int m = 0; m < _provider.VariableCount; m++)
                                {
                                    _covariances[k][m] += resp.Weight * X[j][k] * X[j][m] * dProb;
                                }
                            }
                        }
                    }
                }

                // Dividing both the score and the matrix by the average weight leaves the Newton
                // step unchanged. It does scale the stored inverse, and with it the standard
                // errors, as if the weights averaged one.
                if (_avgRespWeight != 1.0)
                {
                    for (int k = 0; k < _provider.VariableCount; k++)
                    {
                        Y[k] /= _avgRespWeight;
                        for (int m = 0; m < _provider.VariableCount; m++)
                        {
                            _covariances[k][m] /= _avgRespWeight;
                        }
                    }
                }

                //
                // Ridge adjustment test
                //
                int j2 = 0;
                // The ridge starts at 1e-5 and grows 25% per try: 1e-5, then 1.25e-5, then
                // 1.5625e-5. Additions accumulate on the diagonal for up to 10000 tries.
                double dRidge = 0.00001;
                double dRidgeMod = 1.25;
                for (j2 = 0; j2 < 10000; j2++)
                {
                    // Any determinant below 1e-10, negative ones included, counts as
                    // ill-conditioned.
                    if (!(MatrixMath.Determinant(_covariances) < 1e-10))
                        break;
                    bIllConditioned = true;
                    for (int k = 0; k < _provider.VariableCount; k++)
                    {
                        _covariances[k][k] += dRidge;
                    }
                    dRidge *= dRidgeMod;
                }


                // The inverse replaces the matrix, so GetStdErrors reads the inverse and not the
                // information matrix.
                _covariances = MatrixMath.Inverse(_covariances);

                return MatrixMath.Multiply(_covariances, Y);
            }

            /// <summary>
            /// Each respondent's task log-likelihoods are weighted by the respondent's weight, and
            /// the total is divided by the average weight, matching the scaling used in
            /// ComputeGradient.
            /// </summary>
            private double ComputeLogLikelihood(double[] adUtilities)
            {
                double dLikelihood = 0.0;
                for (int i = 0; i < _provider.RespondentCount; i++)
                {
                    var resp = _provider.GetRespondent(i);
                    for (int j = 0; j < resp.Tasks.Length; j++)
                    {
                        dLikelihood += ComputeTaskLogLikelihood(resp.Tasks[j].X, resp.Tasks[j].Y, adUtilities) * resp.Weight;
                    }
                }
                return dLikelihood / _avgRespWeight;
            }

            /// <summary>
            /// Returns sum of y_i*v_i minus ln(sum of exp(v_i)), with every v shifted by its
            /// maximum. The shift keeps Exp from overflowing and cancels exactly when Y sums to
            /// one. Example: v [2, 0, 0] and y [1, 0, 0] shift to [0, -2, -2], giving ln(1/1.271) =
            /// -0.24.
            /// </summary>
            private double ComputeTaskLogLikelihood(double[][] aadX, double[] adY, double[] adBetas)
            {
                int iXRows = aadX.RowCount();
                int iXCols = aadX.ColumnCount();
                double[] expY = MatrixMath.Multiply(aadX, adBetas);
                double dMaxY = expY.Max();
                for (int i = 0; i < iXRows; i++)
                {
                    expY[i] -= dMaxY;
                }
                double dSum1 = 0.0;
                double dSum2 = 1.0;
                for (int i = 0; i < iXRows; i++)
                {
                    // Raising exp(v) to y and multiplying gives exp(sum of y_i*v_i), so fractional
                    // y values from blended data are supported.
                    dSum2 *= Math.Pow(Math.Exp(expY[i]), adY[i]);
                    dSum1 += Math.Exp(expY[i]);
                }

                return Math.Log(dSum2 / dSum1);
            }

            /// <summary>
            /// Valid only after at least one ComputeGradient call has left the inverse in
            /// _covariances.
            /// </summary>
            private double[] GetStdErrors()
            {
                double[] stdErrors = new double[_provider.VariableCount];

                for (int j = 0; j < _provider.VariableCount; j++)
                {
                    stdErrors[j] = Math.Sqrt(_covariances[j][j]);
                }
                return stdErrors;
            }

            /// <summary>
            /// Projects utilities onto the constraint rows [pos1, pos2]. If pos2 is Int32.MaxValue,
            /// pos1 must be nonnegative. If it is Int32.MinValue, pos1 must be nonpositive.
            /// Otherwise pos1 must be at least pos2. Passes repeat until one pass changes nothing,
            /// because fixing one row can break another. After 10000 passes it throws.
            /// </summary>
            private void Constrain(ref double[] adUtilities)
            {
                // no need to do any work if there are no constraints
                if (_settings.Constraints == null)
                {
                    return;
                }

                // Violations are pushed a small margin past the boundary, rather than onto it.
                double constraintTolerance = 0.0001;
                int constraintLoops;

                for (constraintLoops = 0; constraintLoops < 10000; constraintLoops++)
                {
                    var constraintMet = false;

                    // constraintMet records that this pass changed some value, which forces
                    // another pass.
                    for (int constraintPointer = 0; constraintPointer < _settings.Constraints.RowCount(); constraintPointer++)
                    {
                        // get positions and makes sure ok
                        int iPos1 = _settings.Constraints[constraintPointer][0];
                        int iPos2 = _settings.Constraints[constraintPointer][1];

                        // this is when constraint1 is constrained to be positive
                        if (iPos2 == Int32.MaxValue)
                        {
                            if (adUtilities[iPos1] < 0.0)
                            {
                                adUtilities[iPos1] = constraintTolerance;
                                constraintMet = true;
                            }
                        }
                        // when constraint1 should be constrained to be negative
                        else if (iPos2 == Int32.MinValue)
                        {
                            if (adUtilities[iPos1] > 0.0)
                            {
                                adUtilities[iPos1] = -1.0 * constraintTolerance;
                                constraintMet = true;
                            }
                        }
                            // in this case, constraint1 should be greater than constraint2
                        else
                        {
                            if (adUtilities[iPos1] < adUtilities[iPos2])
                            {
                                constraintMet = true;
                                // Both values move to their mean, then split by the tolerance.
                                // Example: 0.2 and 0.6 become 0.4001 and 0.3999.
                                double dConstraintMean = (adUtilities[iPos1] + adUtilities[iPos2]) / 2.0;
                                adUtilities[iPos1] = dConstraintMean + constraintTolerance;
                                adUtilities[iPos2] = dConstraintMean - constraintTolerance;
                            }
                        }
                    }

                    if (!constraintMet)
                        break;
                }
                // Reached only when every one of the 10000 passes changed something.
                if (constraintLoops == 10000)
                    throw new Exception("The constraints could not be satisfied.  Please try fewer constraints.");
            }
        }
        #endregion

        #region Individual

        /// <summary>
        /// Single-respondent logit fit on that respondent's blended task data. It uses the same
        /// damped Newton search as Aggregate but applies no constraints. Its log-likelihood is
        /// unweighted, while its score and information matrix still carry the respondent weight,
        /// which cancels in the Newton step.
        /// </summary>
        private class Individual
        {
            BuildRespondent _respondent;
            IMaxDiffDataProvider _provider;
            IEmpiricalBayesSettings _settings;
            double[][] _covariances;
            double _nullLogLikelihood;

            /// <summary>
            /// Returns the fit and utilities through the ref parameters and writes one report row
            /// for the respondent. IllConditioned ends the search early. Exhausting MaxIterations
            /// gives DidNotConverge.
            /// </summary>
            public LogitResult Estimate(BuildRespondent resp, IMaxDiffDataProvider provider,
                IEmpiricalBayesSettings settings, IEmpiricalBayesProgress progress, IReportGrid reportgrid,
                ref double dFit, ref double[] adFinalUtilities)
            {

                var result = LogitResult.Success;

                try
                {
                    //
                    // Set Local Repondent and Experiment Variables
                    //
                    _respondent = resp;
                    _provider = provider;
                    _settings = settings;



                    // Must precede the search, because ComputeGradient and the null baseline
                    // depend on the matrix and sum it sets.
                    Initialize();

                    // A new array per call, so the reference handed out as adFinalUtilities is
                    // never shared between respondents.
                    double[] adCurrUtilities = new double[_provider.VariableCount];
                    double[] adTempUtilities = new double[_provider.VariableCount];
                    double[] adGradient = new double[_provider.VariableCount];
                    double dPreviousLogLikelihood = _nullLogLikelihood;
                    double dBest = _nullLogLikelihood;
                    int m_iterations = 0;


                    for (m_iterations = 0;
                        m_iterations < _settings.MaxIterations;
                        m_iterations++)
                    {
                        bool bIllConditioned = false;


                        // As in Aggregate, this is the Newton direction, the inverse information
                        // matrix times the score.
                        adGradient = ComputeGradient(adCurrUtilities, ref bIllConditioned);

                        double dStepSize;
                        // At most 88 tries, shrinking by 0.9 from 1. An accepted step breaks with
                        // dStepSize still above 1e-4.
                        for (dStepSize = 1.0; dStepSize > .0001; dStepSize *= .9)
                        {
                            for (int i = 0; i < _provider.VariableCount; i++)
                            {
                                adTempUtilities[i] = adCurrUtilities[i] + dStepSize * adGradient[i];
                            }

                            double Lfit;
                            Lfit = ComputeLogLikelihood(adTempUtilities);

                            if (Lfit >= dBest)
                            {
                                dBest = Lfit;
                                adTempUtilities.CopyTo(adCurrUtilities, 0);
                                break;
                            }
                        }

                        // A step size below 1e-4 means no trial was accepted. On the first
                        // iteration, the last and smallest trial, about 1.04e-4 times the
                        // direction, is kept as the result, and the search stops with dBest still
                        // at the null value, so dFit is 0.
                        if ((dStepSize < .0001) && (m_iterations == 0))
                        {
                            adCurrUtilities = (double[])adTempUtilities.Clone();
                            break;
                        }


                        // Per-task geometric-mean likelihood for this respondent only.
                        var fit = Math.Exp(dBest / _respondent.Tasks.Length);
                        if (double.IsPositiveInfinity(fit) || double.IsNegativeInfinity(fit))
                        {
                            fit = double.MaxValue;
                        }

                        // The convergence test compares this gain against ConvergenceLimit. A
                        // later iteration with no accepted step has a gain of zero.
                        Trace.WriteLine(string.Format("Iteration:{0} LL:{1} Gain:{2}", m_iterations + 1, dBest, dBest - dPreviousLogLikelihood));
                        // Convergence check;
                        if (dBest - dPreviousLogLikelihood < _settings.ConvergenceLimit)
                        {
                            Trace.WriteLine(string.Format("EB: Respondent {0} converged.", resp.ID));
                            break;
                        }

                        dPreviousLogLikelihood = dBest;

                        // Plateau Check
                        // fit is capped to prevent dividebyzeros.  If it is saturated, break.
                        if (fit > 0.99999)
                        {
                            break;
                        }

                        // Parameter Check
                        // If any parameters are really large, break;
                        if (adTempUtilities.Any(d => Math.Abs(d) > _settings.ParameterCutoff))
                        {
                            // After an accepted step adTempUtilities holds the same values as
                            // adCurrUtilities, so this tests the accepted vector against
                            // ParameterCutoff.
                            Trace.WriteLine(string.Format("EB: Respondent {0} broke out because of a parameter greater than {1}", resp.ID, _settings.ParameterCutoff));
                            break;
                        }

                        // Checked only after the convergence, plateau and size tests, so the
                        // IllConditioned result is set only when the search would otherwise have
                        // continued.
                        if (bIllConditioned)
                        {
                            result = LogitResult.IllConditioned;
                            Trace.WriteLine(string.Format("EB: Respondent {0} is ill-conditioned", resp.ID));
                            break;
                        }

                        if (progress.CheckForCancel())
                            throw new OperationCanceledException();
                    }

                    // Only the loop condition can leave the counter at MaxIterations. Every break
                    // leaves it lower.
                    if (m_iterations >= _settings.MaxIterations)
                    {
                        result = LogitResult.DidNotConverge;
                    }

                    // Share of the null log-likelihood recovered, from 0 at the null model toward
                    // 1 at a perfect fit. Example: null = -20, best = -8 gives 0.6. Neither the null
                    // model nor dBest includes the respondent weight.
                    dFit = (_nullLogLikelihood - dBest) / _nullLogLikelihood;
                    // Passes out this call's working array directly.
                    adFinalUtilities = adCurrUtilities;

                    string id = resp.ID;
                    // The asterisk links the row to the ill-conditioning footnote written by the
                    // outer Estimate.
                    if (result == LogitResult.IllConditioned) { id += "*"; }

                    reportgrid.Write(id, ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.ShadedLight_LeftBottomBorder);
                    reportgrid.Write(dFit, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.ShadedLight_LeftBottomBorder);
                    reportgrid.Write(dBest, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.ShadedLight_LeftBottomBorder);
                    reportgrid.LineFeed();

                    Trace.WriteLine(string.Format("EB: Respondent {0} finished in {1} iterations.", resp.ID, m_iterations + 1));
                }
                catch
                {
                    throw;
                }

                return result;
            }

            /// <summary>
            /// The null log-likelihood is the sum over tasks of -ln(item count), the unweighted
            /// log-likelihood at zero utilities for Y that sums to one per task.
            /// </summary>
            private void Initialize()
            {
                _nullLogLikelihood = 0.0;
                double responses = 0.0;

                foreach (var task in _respondent.Tasks)
                {
                    responses += task.Y.Sum();
                    _nullLogLikelihood -= Math.Log(task.Y.Length);
                }

                // Sized from the provider's variable count, the same length as the aggregate
                // utilities.
                _covariances = _provider.VariableCount.AllocateMatrix<double>();
            }

            /// <summary>
            /// Same centering, score, information and ridge steps as Aggregate.ComputeGradient,
            /// over this respondent's tasks only. There is no average-weight division. The
            /// respondent weight scales both the score and the matrix, so the returned step is
            /// independent of it.
            /// </summary>
            private double[] ComputeGradient(double[] adUtilities, ref bool bIllConditioned)
            {
                double[] Y = new double[_provider.VariableCount];
                double[] adProbs = new double[_provider.VariableCount];
                _covariances.InitializeZero();

                // The Y read here is the blended, renormalized data from the outer Estimate, not
                // the raw responses.
                for (int i = 0; i < _respondent.Tasks.Length; i++)
                {
                    var X = _respondent.Tasks[i].X.Copy();
                    double[] adTaskY = (double[])_respondent.Tasks[i].Y.Clone();

                    int ix = adTaskY.Length;

                    var adYHat = MatrixMath.Multiply(X, adUtilities).Select(x => Math.Exp(x)).ToArray();
                    adYHat = adYHat.Select(x => x / adYHat.Sum()).ToArray();

                    adProbs.InitializeZero();
                    for (int j = 0; j < ix; j++)
                    {
                        for (int k = 0; k < _provider.VariableCount; k++)
                        {
                            adProbs[k] += X[j][k] * adYHat[j];
                        }
                    }

                    for (int j = 0; j < ix; j++)
                    {
                        for (int k = 0; k < _provider.VariableCount; k++)
                        {
                            X[j][k] -= adProbs[k];
                        }
                    }

                    for (int j = 0; j < ix; j++)
                    {
                        for (int k = 0; k < _provider.VariableCount; k++)
                        {
                            Y[k] += _respondent.Weight * X[j][k] * adTaskY[j];
                        }
                    }

                    for (int j = 0; j < ix; j++)
                    {
                        var dProb = adYHat[j];
                        for (int k = 0; k < _provider.VariableCount; k++)
                        {
                            for (int m = 0; m < _provider.VariableCount; m++)
                            {
                                _covariances[k][m] += _respondent.Weight * X[j][k] * X[j][m] * dProb;
                            }
                        }
                    }
                }

                //
                // Ridge adjustment test
                //
                int j2 = 0;
                double dRidge = 0.00001;
                double dRidgeMod = 1.25;
                // Same growing-ridge loop as the aggregate stage. It stops as soon as the
                // determinant reaches 1e-10, or after 10000 tries.
                for (j2 = 0; j2 < 10000; j2++)
                {
                    if (!(MatrixMath.Determinant(_covariances) < 1e-10))
                        break;
                    bIllConditioned = true;
                    for (int k = 0; k < _provider.VariableCount; k++)
                    {
                        _covariances[k][k] += dRidge;
                    }
                    dRidge *= dRidgeMod;
                }

                // The stored inverse is not read again within Individual. Only the returned step
                // is used.
                _covariances = MatrixMath.Inverse(_covariances);

                return MatrixMath.Multiply(_covariances, Y);
            }

            /// <summary>
            /// Unweighted sum of task log-likelihoods, comparable with the unweighted null value
            /// from Initialize.
            /// </summary>
            private double ComputeLogLikelihood(double[] adUtilities)
            {
                double dLikelihood = 0.0;
                for (int i = 0; i < _respondent.Tasks.Length; i++)
                {
                    dLikelihood += ComputeTaskLogLikelihood(_respondent.Tasks[i].X, _respondent.Tasks[i].Y, adUtilities);
                }
                return dLikelihood;
            }

            /// <summary>
            /// Same max-shifted calculation as Aggregate.ComputeTaskLogLikelihood. The blended Y
            /// sums to one, so the shift cancels exactly.
            /// </summary>
            private double ComputeTaskLogLikelihood(double[][] aadX, double[] adY, double[] adBetas)
            {
                int iXRows = aadX.RowCount();
                int iXCols = aadX.ColumnCount();
                double[] expY = MatrixMath.Multiply(aadX, adBetas);
                double dMaxY = expY.Max();
                for (int i = 0; i < iXRows; i++)
                {
                    expY[i] -= dMaxY;
                }
                double dSum1 = 0.0;
                double dSum2 = 1.0;
                for (int i = 0; i < iXRows; i++)
                {
                    dSum2 *= Math.Pow(Math.Exp(expY[i]), adY[i]);
                    dSum1 += Math.Exp(expY[i]);
                }

                return Math.Log(dSum2 / dSum1);
            }
        }

        #endregion

        #endregion
    }
}
