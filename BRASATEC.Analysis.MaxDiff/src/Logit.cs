/*
 * Fits multinomial logit utilities by Newton-style iteration over the tasks a data provider
 * supplies, then writes scaled scores, raw scores, fit statistics and optionally the covariance
 * matrix to a report grid. The static Estimate builds a fresh instance, runs the private Estimate,
 * then calls GetPostEstimationData to copy out utilities, standard errors, D-efficiency and
 * log-likelihood. Initialize must run before the loop: it sets the null log-likelihood, task and
 * response totals and the average weight, and it allocates _finalUtilities and _covariances. On
 * each pass, ComputeGradient rebuilds _covariances as an inverted information matrix and returns a
 * step. Constrain clamps the trial utilities, and ComputeLogLikelihood decides whether to keep
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using BRASATEC;

namespace BRASATEC.Analysis.MaxDiff
{
    /// <summary>
    /// All fitted state lives in instance fields, and _totalTasks is never reset, so each
    /// estimation needs a new instance; the private constructor forces callers through the static
    /// Estimate.
    /// </summary>
    [Obsolete]
    public class Logit
    {
        /// <summary>
        /// One row of the iteration table written after the loop ends.
        /// </summary>
        private class IterationInfo
        {
            public int Iteration { get; set; }
            public double ChiSquare { get; set; }
            public double RLH { get; set; }
        }

        private IMaxDiffDataProvider _dataprovider;
        private ILogitSettings _settings;
        /// <summary>
        /// Holds a copy of the accepted utilities, made after the loop; Initialize allocates it
        /// with one entry per variable.
        /// </summary>
        private double[] _finalUtilities;
        private double[] _stdErrors;
        private double _bestLogLikelihood;
        /// <summary>
        /// ComputeGradient uses this first to accumulate the information matrix and then replaces
        /// it with its inverse. After estimation it holds the inverse from the last gradient call,
        /// which standard errors, the report and D-efficiency all read.
        /// </summary>
        private double[][] _covariances;
        /// <summary>
        /// Counted in Initialize and used as the divisor for RLH.
        /// </summary>
        private int _totalTasks;
        /// <summary>
        /// Sum of every Y entry over all tasks, used as the sample size n in the CAIC, BIC and
        /// adjusted BIC formulas.
        /// </summary>
        private double _sumResponses;
        private StringBuilder _warnings = new StringBuilder();
        /// <summary>
        /// Sum of -ln(items in task) over all tasks, which is the log-likelihood when every item in
        /// a task is equally likely; it is unweighted.
        /// </summary>
        private double _nullLogLikelihood;
        /// <summary>
        /// The mean respondent weight. Dividing the gradient, the information matrix and the
        /// log-likelihood by it rescales the weights to average 1.
        /// </summary>
        private double _avgRespWeight = 1;

        private Logit()
        { }

        /// <summary>
        /// The ref outputs are assigned only when the run was not canceled. adSummaryStats receives
        /// {D-efficiency, log-likelihood}. Exceptions other than cancellation reach the caller.
        /// </summary>
        public static LogitResult Estimate(IMaxDiffDataProvider provider, ILogitSettings settings,
            ILogitProgress progress, IReportGrid reportgrid,
            ref double[] adUtilities, ref double[] adStdErrors, ref double[] adSummaryStats, ref string strWarnings)
        {
            Logit l = new Logit();

            LogitResult result = l.Estimate(provider, settings, progress, reportgrid);

            if (result != LogitResult.Canceled)
            {
                double dDEfficiency = 0, dLogLikelihood = 0;

                l.GetPostEstimationData(ref adUtilities, ref adStdErrors,
                    ref dDEfficiency, ref dLogLikelihood, ref strWarnings);
                adSummaryStats = new double[] { dDEfficiency, dLogLikelihood };
            }

            return result;
        }

        /// <summary>
        /// Returns Success, IllConditioned, DidNotConverge or Canceled. The finally block always
        /// closes the report grid and hides the progress display, even when an exception escapes.
        /// </summary>
        private LogitResult Estimate(IMaxDiffDataProvider provider, ILogitSettings settings,
            ILogitProgress progress, IReportGrid reportgrid)
        {
            LogitResult result = LogitResult.Success;

            try
            {
                // Start compute
                progress.ShowProgress();

                progress.AddMessage("Initializing...", 0);

                _dataprovider = provider;
                _settings = settings;

                // Initialize some variables
                Initialize();

                // Adjust for constraints
                double[] adStart = new double[_dataprovider.VariableCount];
                // The start is all zeros; constraints may move some entries to ±0.0001 before the
                // first gradient.
                Constrain(ref adStart);

                double[] adNew = new double[_dataprovider.VariableCount];
                double[] adGradient = new double[_dataprovider.VariableCount];

                // Iterate
                List<IterationInfo> iterationinfo = new List<IterationInfo>();
                // Both start at the null log-likelihood, so the first step is kept only if its
                // log-likelihood is at least that value.
                double dOldBest = _nullLogLikelihood;
                _bestLogLikelihood = _nullLogLikelihood;
                // The step multiplier starts at the configured value and drops by 0.1 after each
                // rejected step.
                double adStepValue = _settings.StepValue;
                DateTime StartTime = DateTime.Now;
                int nIt = 0;

                for (nIt = 0; nIt < _settings.MaxIterations; nIt++)
                {
                    bool bIllConditioned = false;
                    // Returns the Newton direction (inverse information times gradient) evaluated
                    // at the current accepted utilities, and sets _covariances as a side effect.
                    adGradient = ComputeGradient(adStart, ref bIllConditioned);

                    for (int j = 0; j < _dataprovider.VariableCount; j++)
                        adNew[j] = adStart[j] + adStepValue * adGradient[j];

                    Constrain(ref adNew);

                    // See how it fit
                    double dNewLogLikelihood = ComputeLogLikelihood(adNew);
                    // A step that does not lower the log-likelihood is accepted and becomes the
                    // new starting point.
                    if (dNewLogLikelihood >= _bestLogLikelihood)
                    {
                        _bestLogLikelihood = dNewLogLikelihood;
                        adNew.CopyTo(adStart, 0);
                    }
                    else
                    {
                        // A worse step shrinks the multiplier by 0.1 and retries from the same
                        // point. nIt-- keeps the retry from using up an iteration. For example, a
                        // multiplier of 1.0 allows about nine retries before the loop stops.
                        if (adStepValue <= 0.1)
                            break;
                        adStepValue -= 0.1;
                        nIt--;
                        continue;
                    }

                    // Compute the RLH statistic
                    double dRLH = Math.Exp(_bestLogLikelihood / _totalTasks);
                    // Replaces an infinite value with double.MaxValue so the iteration table and
                    // the break test below get a finite number.
                    if (double.IsPositiveInfinity(dRLH) || double.IsNegativeInfinity(dRLH))
                        dRLH = double.MaxValue;

                    // Write
                    progress.AddMessage(string.Format("Iteration {0}  Log-likelihood = {1}", nIt + 1, _bestLogLikelihood),
                        nIt * 1.0 / _settings.MaxIterations);

                    // Chi-square against the null model is twice the gain in log-likelihood.
                    iterationinfo.Add(new IterationInfo()
                    {
                        Iteration = nIt + 1,
                        ChiSquare = 2 * (_bestLogLikelihood - _nullLogLikelihood),
                        RLH = dRLH
                    });

                    // Check for convergence
                    if (_bestLogLikelihood - dOldBest < _settings.ConvergenceLimit)
                        break;

                    dOldBest = _bestLogLikelihood;

                    // Break if the RLH is so large it's going to cause an overflow (silly to continue)
                    if (dRLH > .99999)
                        break;

                    // Warn the user.  Still could converge though
                    if (bIllConditioned)
                    {
                        _warnings.AppendLine("The data are ill-conditioned.  A ridge adjustment was made.");
                        result = LogitResult.IllConditioned;
                        break;
                    }

                    // Cancellation is checked only after an accepted step. The exception is caught
                    // below and turned into LogitResult.Canceled.
                    if (progress.CheckForCancel())
                        throw new OperationCanceledException();
                }

                var elapsed = DateTime.Now - StartTime;

                progress.AddMessage(string.Format("Converged in {0} iterations", nIt), 1);

                // _stdErrors is taken from the diagonal of the inverse left by the last
                // ComputeGradient call.
                adStart.CopyTo(_finalUtilities, 0);
                _stdErrors = GetStdErrors();

                // Write
                var labels = _dataprovider.ItemLabels.ToList();

                reportgrid.BeginWriting(true, "");

                if (_dataprovider.AnchorMethod == AnchorMethod.ZeroCentered)
                {
                    // Write the scaled scores
                    reportgrid.Write("Zero-Centered Interval Scores", ReportGridAlignment.Left,
                        ReportGridFontStyle.Bold, ReportGridCellStyles.Underline);
                    reportgrid.LineFeed();

                    reportgrid.Write("Label", ReportGridAlignment.Center, ReportGridFontStyle.Bold, ReportGridCellStyles.Border);
                    reportgrid.Write("Item Number", ReportGridAlignment.Center, ReportGridFontStyle.Bold, ReportGridCellStyles.Border);
                    reportgrid.Write("Score", ReportGridAlignment.Center, ReportGridFontStyle.Bold, ReportGridCellStyles.None);
                    reportgrid.LineFeed();
                    // One row is written per rescaled score, so labels needs at least as many
                    // entries as the rescaler returns.
                    double[] adScaledScores = ScoreRescaler.ToZeroCenteredIntervalScores(_finalUtilities, true).ToArray();
                    for (int j = 0; j < adScaledScores.Length; j++)
                    {
                        reportgrid.Write(labels[j], ReportGridAlignment.Left, ReportGridFontStyle.Regular,
                            ReportGridCellStyles.Border);
                        reportgrid.Write(j + 1);
                        reportgrid.Write(adScaledScores[j]);
                        reportgrid.LineFeed();
                    }

                    reportgrid.LineFeed(2);

                        // Write the scaled scores
                        reportgrid.Write("Rescaled Scores (0 to 100 scaling)", ReportGridAlignment.Left,
                            ReportGridFontStyle.Bold, ReportGridCellStyles.Underline);
                        reportgrid.LineFeed();

                        reportgrid.Write("Label", ReportGridAlignment.Center, ReportGridFontStyle.Bold, ReportGridCellStyles.Border);
                        reportgrid.Write("Item Number", ReportGridAlignment.Center, ReportGridFontStyle.Bold, ReportGridCellStyles.Border);
                        reportgrid.Write("Score", ReportGridAlignment.Center, ReportGridFontStyle.Bold, ReportGridCellStyles.None);
                        reportgrid.LineFeed();
                        double[] adProbScaledScores = ScoreRescaler.ToProbabilityScaledScores(_finalUtilities, _dataprovider.ItemsPerSet, true).ToArray();
                        for (int j = 0; j < adProbScaledScores.Length; j++)
                        {
                            reportgrid.Write(labels[j], ReportGridAlignment.Left, ReportGridFontStyle.Regular,
                                ReportGridCellStyles.Border);
                            reportgrid.Write(j + 1);
                            reportgrid.Write(adProbScaledScores[j]);
                            reportgrid.LineFeed();
                        }
                }
                else // zero anchored
                {
                    // Write the scaled scores
                    reportgrid.Write("Zero-Anchored Interval Scores", ReportGridAlignment.Left,
                        ReportGridFontStyle.Bold, ReportGridCellStyles.Underline);
                    reportgrid.LineFeed();

                    reportgrid.Write("Label", ReportGridAlignment.Center, ReportGridFontStyle.Bold, ReportGridCellStyles.Border);
                    reportgrid.Write("Item Number", ReportGridAlignment.Center, ReportGridFontStyle.Bold, ReportGridCellStyles.Border);
                    reportgrid.Write("Score", ReportGridAlignment.Center, ReportGridFontStyle.Bold, ReportGridCellStyles.None);
                    reportgrid.Write("Std Error", ReportGridAlignment.Center, ReportGridFontStyle.Bold, ReportGridCellStyles.None);
                    reportgrid.LineFeed();

                    double dStdErrorMult = 1.0;
                    // The rescaler also returns, through dStdErrorMult, a factor that converts raw
                    // standard errors to the interval-score scale for this table.
                    double[] adScaledScores = AnchoredScoreRescaler.ToAnchoredIntervalScores(_finalUtilities, ref dStdErrorMult, true).ToArray();
                    // Appended so that a score list one longer than the item labels still finds a
                    // label for its last row.
                    labels.Add("Anchor");
                    for (int j = 0; j < adScaledScores.Length; j++)
                    {
                        reportgrid.Write(labels[j], ReportGridAlignment.Left, ReportGridFontStyle.Regular,
                            ReportGridCellStyles.Border);
                        reportgrid.Write(j + 1);
                        reportgrid.Write(adScaledScores[j]);
                        // Rows past the end of _stdErrors show N/A, and errors of 100 or more are
                        // masked with asterisks as unusable.
                        if (j >= _stdErrors.Length)
                            reportgrid.Write("N/A");
                        else if (_stdErrors[j] >= 100)
                            reportgrid.Write("*******", ReportGridAlignment.Right);
                        else
                            reportgrid.Write(_stdErrors[j] * dStdErrorMult);
                        reportgrid.LineFeed();
                    }
                    reportgrid.LineFeed(2);

                    reportgrid.Write("Probability Scaled Scores", ReportGridAlignment.Left,
                        ReportGridFontStyle.Bold, ReportGridCellStyles.Underline);
                    reportgrid.LineFeed();
                    reportgrid.Write("Label", ReportGridAlignment.Center, ReportGridFontStyle.Bold, ReportGridCellStyles.Border);
                    reportgrid.Write("Item Number", ReportGridAlignment.Center, ReportGridFontStyle.Bold, ReportGridCellStyles.Border);
                    reportgrid.Write("Score", ReportGridAlignment.Center, ReportGridFontStyle.Bold, ReportGridCellStyles.None);
                    reportgrid.LineFeed();

                    double[] adProbScaledScores = AnchoredScoreRescaler.ToProbabilityScaledScores(_finalUtilities, _dataprovider.ItemsPerSet, true).ToArray();
                    labels.Add("Anchor");
                    for (int j = 0; j < adProbScaledScores.Length; j++)
                    {
                        reportgrid.Write(labels[j], ReportGridAlignment.Left, ReportGridFontStyle.Regular,
                            ReportGridCellStyles.Border);
                        reportgrid.Write(j + 1);
                        reportgrid.Write(adProbScaledScores[j]);
                        reportgrid.LineFeed();
                    }
                }

                reportgrid.LineFeed(2);

                // write raw scores
                reportgrid.Write("Raw Scores", ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.Underline);
                reportgrid.LineFeed();
                reportgrid.Write("Label", ReportGridAlignment.Center, ReportGridFontStyle.Bold, ReportGridCellStyles.Border);
                reportgrid.Write("Item Number", ReportGridAlignment.Center, ReportGridFontStyle.Bold, ReportGridCellStyles.Border);
                reportgrid.Write("Score", ReportGridAlignment.Center, ReportGridFontStyle.Bold, ReportGridCellStyles.None);
                reportgrid.Write("Std Error", ReportGridAlignment.Center, ReportGridFontStyle.Bold, ReportGridCellStyles.None);
                reportgrid.LineFeed();       
                // One row per estimated variable, showing the raw utility and its unscaled
                // standard error.
                for (int i = 0; i < _dataprovider.VariableCount; i++)
                {
                    reportgrid.Write(labels[i], ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Border);
                    reportgrid.Write(i + 1);
                    reportgrid.Write(_finalUtilities[i]);
                    if (_stdErrors[i] < 100)
                        reportgrid.Write(_stdErrors[i]);
                    else
                        reportgrid.Write("*******");
                    reportgrid.LineFeed();
                }

                // After the estimated variables comes one more row with score 0 and no standard
                // error. Zero-centered data takes the label at index VariableCount and its item
                // number; zero-anchored data uses "Anchor" with a blank number cell.
                if (_dataprovider.AnchorMethod == AnchorMethod.ZeroCentered)
                {
                    reportgrid.Write(labels[_dataprovider.VariableCount], ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Border);
                    reportgrid.Write(_dataprovider.VariableCount + 1);
                }
                else
                {
                    reportgrid.Write("Anchor", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Border);
                    reportgrid.Write();
                }
                reportgrid.Write(0.0);
                reportgrid.Write("N/A");

                reportgrid.LineFeed(3);

                // write I.Stats
                reportgrid.Write("Data Summary", ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.Underline);
                reportgrid.LineFeed();
                reportgrid.Write("Number of Respondents", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Border);
                reportgrid.Write(provider.RespondentCount);
                reportgrid.LineFeed(2);

                reportgrid.Write("Iteration");
                reportgrid.Write("Chi-Square");
                reportgrid.Write("Fit Statistic (RLH)");
                reportgrid.LineFeed();
                for (int j = 0; j < iterationinfo.Count; j++)
                {
                    reportgrid.Write(iterationinfo[j].Iteration);
                    reportgrid.Write(iterationinfo[j].ChiSquare);
                    reportgrid.Write(iterationinfo[j].RLH);
                    reportgrid.LineFeed();
                }

                // The ill-conditioned note takes precedence. nIt below MaxIterations means a break
                // ended the loop; otherwise the result becomes DidNotConverge. The time is shown
                // in the coarsest fitting unit, so 75 seconds prints as 1 minutes, 15 seconds.
                string convergenceKind = string.Empty;
                if (result == LogitResult.IllConditioned)
                    convergenceKind = "*Warning: The data are ill-conditioned.  A ridge adjustment was made.";
                else if (nIt < _settings.MaxIterations)
                {
                    if (elapsed.TotalHours > 1)
                        convergenceKind = string.Format("*Converged after {0} hours, {1} minutes.",
                            elapsed.Hours, elapsed.Minutes);
                    else if (elapsed.TotalMinutes > 1)
                        convergenceKind = string.Format("*Converged after {0} minutes, {1} seconds.",
                            elapsed.Minutes, elapsed.Seconds);
                    else
                        convergenceKind = string.Format("*Converged after {0:F2} seconds.",
                            elapsed.TotalSeconds);
                }
                else
                {
                    result = LogitResult.DidNotConverge;
                    if (elapsed.TotalDays > 1)
                        convergenceKind = string.Format("*Warning: The data did not converge.  Total elapsed time was {0} days, {1} hours.",
                            elapsed.Days, elapsed.Hours);
                    else if (elapsed.TotalHours > 1)
                        convergenceKind = string.Format("*Warning: The data did not converge.  Total elapsed time was {0} hours, {1} minutes.",
                            elapsed.Hours, elapsed.Minutes);
                    else if (elapsed.TotalMinutes > 1)
                        convergenceKind = string.Format("*Warning: The data did not converge.  Total elapsed time was {0} minutes, {1} seconds.",
                            elapsed.Minutes, elapsed.Seconds);
                    else
                        convergenceKind = string.Format("*Warning: The data did not converge.  Total elapsed time was {0:F2} seconds.",
                            elapsed.TotalSeconds);

                    _warnings.AppendLine("The data did not converge.");
                }
                reportgrid.Write(convergenceKind, ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Underline);

                reportgrid.LineFeed(2);

                reportgrid.Write("Log-likelihood for this model", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Border);
                reportgrid.Write(_bestLogLikelihood);
                reportgrid.LineFeed();
                reportgrid.Write("Log-likelihood for null model", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Border);
                reportgrid.Write(_nullLogLikelihood, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.DoubleUnderline);
                reportgrid.LineFeed();
                reportgrid.Write("Difference", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.None);
                reportgrid.Write(_bestLogLikelihood - _nullLogLikelihood);
                reportgrid.LineFeed(2);

                // k is VariableCount and n is _sumResponses. For example, with k = 10, n = 500 and
                // LL = -600: AIC = 1200 + 20 = 1220, BIC = 1200 + 10·ln 500 ≈ 1262.1, and CAIC ≈
                // 1272.1.
                double dChiSq = 2 * (_bestLogLikelihood - _nullLogLikelihood);
                double dRelav = dChiSq / _dataprovider.VariableCount;
                double aic = -2 * _bestLogLikelihood + 2 * _dataprovider.VariableCount;
                double caic = -2 * _bestLogLikelihood + _dataprovider.VariableCount * (Math.Log(_sumResponses) + 1);
                double bic = -2 * _bestLogLikelihood + _dataprovider.VariableCount * Math.Log(_sumResponses);
                double abic = -2 * _bestLogLikelihood + _dataprovider.VariableCount * Math.Log((_sumResponses + 2) / 24);
                // Percent certainty is the share of the null log-likelihood recovered. For
                // example, a null LL of -1000 and a model LL of -600 give 40.
                double pc = -100 * (_bestLogLikelihood - _nullLogLikelihood) / _nullLogLikelihood;

                reportgrid.Write("Percent Certainty", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.None);
                reportgrid.Write(pc);
                reportgrid.LineFeed();
                reportgrid.Write("Akaike Info Criterion", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.None);
                reportgrid.Write(aic);
                reportgrid.LineFeed();

                reportgrid.Write("Consistent Akaike Info Criterion", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Border);
                reportgrid.Write(caic);
                reportgrid.LineFeed();
                reportgrid.Write("Bayesian Information Criterion", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Border);
                reportgrid.Write(bic);
                reportgrid.LineFeed();
                reportgrid.Write("Adjusted Bayesian Info Criterion", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Border);
                reportgrid.Write(abic);
                reportgrid.LineFeed();

                reportgrid.Write("Chi-Square", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.None);
                reportgrid.Write(dChiSq);
                reportgrid.LineFeed();
                reportgrid.Write("Relative Chi-Square", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.None);
                reportgrid.Write(dRelav);

                reportgrid.LineFeed(3);

                // Write covariances
                if (_settings.DisplayCovarianceMatrix)
                {
                    reportgrid.Write("Covariances Matrix", ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.Underline);
                    reportgrid.LineFeed();

                    // Prints the inverse information matrix from the last ComputeGradient call,
                    // ridge included if one was applied.
                    for (int r = 0; r < _covariances.RowCount(); r++)
                    {
                        for (int c = 0; c < _covariances.ColumnCount(); c++)
                        {
                            reportgrid.Write(_covariances[r][c]);
                        }
                        reportgrid.LineFeed();
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Only cancellation is converted into a result value.
                result = LogitResult.Canceled;
            }
            catch
            {
				throw;
            }
            finally
            {
                reportgrid.FinishedWriting();

                progress.HideProgress();
            }

            return result;
        }

        private void GetPostEstimationData(ref double[] adUtilities, ref double[] adStdErrors,
            ref double dDEfficiency, ref double dLogLikelihood, ref string strWarnings)
        {
            // Hands out the internal arrays themselves, not copies.
            adUtilities = _finalUtilities;
            adStdErrors = _stdErrors;

            // D-efficiency is det^(-1/k) of the covariance matrix. For example, det = 1e-6 with k
            // = 3 gives 100. A non-positive determinant, or a result that fails IsValid, is
            // reported as -1.
            var det = MatrixMath.Determinant(_covariances);
            if (det > 0)
                dDEfficiency = Math.Pow(det, -1.0 / _dataprovider.VariableCount);
            else
                dDEfficiency = -1;

            if (!dDEfficiency.IsValid())
                dDEfficiency = -1;

            dLogLikelihood = _bestLogLikelihood;
            strWarnings = _warnings.ToString();
        }

        #region Private methods

        /// <summary>
        /// Walks every respondent's tasks once. It sums the weights, counts the tasks, adds up all
        /// Y entries and adds -ln(task size) per task to the null log-likelihood; a 4-item task
        /// contributes about -1.386. It throws when the weights sum to zero, which also covers
        /// having no respondents, because the average weight divides by the count.
        /// </summary>
        private void Initialize()
        {
            double dWeights = 0;

            _sumResponses = 0;
            _nullLogLikelihood = 0;

            for (int r = 0; r < _dataprovider.RespondentCount; r++)
            {
                // Get the respondent
                BuildRespondent resp = _dataprovider.GetRespondent(r);

                dWeights += resp.Weight;

                double adLL = 0;
                double totalresponse = 0;
                foreach (BuildRespondent.Task t in resp.Tasks)
                {
                    _totalTasks++;
                    totalresponse += t.Y.Sum();

                    // Y.Length is used as the number of items in the task.
                    adLL -= (double)(Math.Log(t.Y.Length));
                }

                _sumResponses += totalresponse;

                System.Diagnostics.Trace.WriteLine(string.Format("Null LL {0}:{1}", r, adLL));

                // Null log-likelihood
                _nullLogLikelihood += adLL;
            }

            if (dWeights == 0)
                throw new Exception("The respondent weights sum to zero.  Please adjust the weighting.");

            _avgRespWeight = dWeights / _dataprovider.RespondentCount;

            _finalUtilities = new double[_dataprovider.VariableCount];
            _covariances = _dataprovider.VariableCount.AllocateMatrix<double>();
        }

        /// <summary>
        /// For each task, p = softmax(Xβ) and x̄ = pᵀX, and the rows of X are centered on x̄. The
        /// gradient adds weight·Σ y_j(x_j − x̄), and the information matrix adds weight·Σ p_j(x_j −
        /// x̄)(x_j − x̄)ᵀ. Both are divided by the average weight, ridged if nearly singular, and
        /// the inverse times the gradient is returned as the step.
        /// </summary>
        private double[] ComputeGradient(double[] adUtilities, ref bool bIllConditioned)
        {
            double[] adGradient = new double[_dataprovider.VariableCount];
            _covariances.InitializeZero();

            // First, compute the gradient
            for (int r = 0; r < _dataprovider.RespondentCount; r++)
            {
                // Get the respondent
                BuildRespondent resp = _dataprovider.GetRespondent(r);

                for (int ti = 0; ti < resp.Tasks.Length; ti++)
                {
                    // Copies X and Y so that centering the rows below leaves the provider's arrays
                    // unchanged.
                    double[][] adX = resp.Tasks[ti].X.Copy();
                    double[] adY = (double[])resp.Tasks[ti].Y.Clone();

                    int iNumItems = adY.Length;

                    // Calculate the individual's probability of choosing each item
                    double[] adYHat = MatrixMath.Multiply(adX, adUtilities)
                        .Select(x => Math.Exp(x)).ToArray();
                    // The lambda sums the exponentials array, because adYHat is reassigned only
                    // after ToArray completes. For example, exponentials 1, 1 and 2 become 0.25,
                    // 0.25 and 0.5.
                    adYHat = adYHat.Select(x => x / adYHat.Sum()).ToArray();

                    // Adjust the x's (residual)
                    double[] adBar = MatrixMath.Multiply(adYHat, adX);

                    for (int j = 0; j < iNumItems; j++)
                    {
                        double[] adItemRow = adX[j];
                        for (int q = 0; q < _dataprovider.VariableCount; q++)
                            adItemRow[q] -= adBar[q];
                    }

                    // Add this tasks gradient computation value to the whole
                    for (int j = 0; j < iNumItems; j++)
                    {
                        // Only the chosen outcomes (nonzero Y) add to the gradient, each scaled by
                        // the respondent weight.
                        double dweightedy = adY[j] * resp.Weight;
                        double[] adItemRow = adX[j];
                        for (int q = 0; q < _dataprovider.VariableCount; q++)
                            adGradient[q] += adItemRow[q] * dweightedy;
                    }

                    // Add this tasks covariance-like computation value to the whole
                    for (int j = 0; j < iNumItems; j++)
                    {
                        // The information matrix weights each centered row by its predicted
                        // probability instead of its observed Y.
                        double dweightedyhat = adYHat[j] * resp.Weight;
                        double[] adItemRow = adX[j];

                        for (int q = 0; q < _dataprovider.VariableCount; q++)
                        {
                            double d = adItemRow[q] * dweightedyhat;
                            double[] adCovVar = _covariances[q];
                            for (int p = 0; p < _dataprovider.VariableCount; p++)
                                adCovVar[p] += d * adItemRow[p];
                        }
                    }
                }
            }

            // place the average weight into the average
            if (_avgRespWeight != 1)
            {
                for (int q = 0; q < _dataprovider.VariableCount; q++)
                {
                    adGradient[q] /= _avgRespWeight;
                    for (int p = 0; p < _dataprovider.VariableCount; p++)
                    {
                        _covariances[q][p] /= _avgRespWeight;
                    }
                }
            }

            // Determine whether we need to adjust to make the matrix invertible
            for (int v = 0; v < 10000; v++)
            {
                // Adds 1e-5 to the diagonal until the determinant reaches 1e-10, for up to 10000
                // passes. A NaN determinant also exits the loop, because the comparison with it is
                // false.
                if (!(MatrixMath.Determinant(_covariances) < .0000000001))
                    break;
                bIllConditioned = true;
                for (int q = 0; q < _dataprovider.VariableCount; q++)
                    _covariances[q][q] += .00001;
            }

            // Final covariances calculation
            _covariances = MatrixMath.Inverse(_covariances);

            // Compute the new utilities
            return MatrixMath.Multiply(_covariances, adGradient);
        }

        /// <summary>
        /// Sums the weighted task log-likelihoods and divides by the average weight, which matches
        /// the scaling of the gradient.
        /// </summary>
        private double ComputeLogLikelihood(double[] adUtilities)
        {
            // Find the log likelihood
            double dLogLiklihood = 0;

            for (int r = 0; r < _dataprovider.RespondentCount; r++)
            {
                BuildRespondent resp = _dataprovider.GetRespondent(r);

                for (int j = 0; j < resp.Tasks.Length; j++)
                {
                    dLogLiklihood += ComputeTaskLogLikelihood(resp.Tasks[j].X, resp.Tasks[j].Y, adUtilities) * resp.Weight;
                }
            }

            // adjust the average by the average weight
            return dLogLiklihood / _avgRespWeight;
        }

        /// <summary>
        /// Returns log(Π exp(z_a)^{y_a} / Σ exp(z_a)); with one chosen item this is the log of that
        /// item's softmax probability. Subtracting the maximum z cancels between numerator and
        /// denominator when Y sums to 1. For example, z = (2, 0) and y = (1, 0) shift to (0, −2),
        /// giving log(1 / 1.135) ≈ −0.127.
        /// </summary>
        private double ComputeTaskLogLikelihood(double[][] aadX, double[] adY, double[] adBetas)
        {
            int numItemsPerSet = aadX.RowCount();

            // Multiple
            double[] adZ = MatrixMath.Multiply(aadX, adBetas);

            double zmax = adZ.Max();

            // normalize to prevent overflow (equivalent math)
            for (int j = 0; j < numItemsPerSet; j++)
                adZ[j] = adZ[j] - zmax;

            double f1 = 0;
            double f2 = 1;
            for (int a = 0; a < numItemsPerSet; a++)
            {
                f2 = f2 * Math.Pow(Math.Exp(adZ[a]), adY[a]);
                f1 += Math.Exp(adZ[a]);
            }
            return Math.Log(f2 / f1);
        }

        /// <summary>
        /// Each standard error is the square root of a diagonal entry of the inverted information
        /// matrix.
        /// </summary>
        private double[] GetStdErrors()
        {
            double[] adStdErrors = new double[_dataprovider.VariableCount];
            for (int j = 0; j < _dataprovider.VariableCount; j++)
                adStdErrors[j] = Math.Sqrt(_covariances[j][j]);

            return adStdErrors;
        }

        /// <summary>
        /// Each constraint row is a pair [first, relative]. If relative is int.MaxValue, a negative
        /// first is set to 0.0001. If relative is int.MinValue, a positive first is set to -0.0001.
        /// Otherwise first must be at least relative. A null Constraints skips all of this.
        /// </summary>
        private void Constrain(ref double[] adUtilities)
        {
            if (_settings.Constraints == null)
                return;

            const double cdLimitValue = .0001;

            // This should only need to be enough to enfore hierarchical constraints
            for (int nIt = 0; nIt < 10000; nIt++)
            {
                bool bAnyViolations = false;

                for (int i = 0; i < _settings.Constraints.RowCount(); i++)
                {
                    int nFirstItem = _settings.Constraints[i][0];
                    int nRelativeItem = _settings.Constraints[i][1];

                    // Enforce zero constraints
                    if (nRelativeItem == int.MaxValue)
                    {
                        if (adUtilities[nFirstItem] < 0)
                        {
                            adUtilities[nFirstItem] = cdLimitValue;
                            bAnyViolations = true;
                        }
                    }
                    // Enforce lower than zero constraints
                    else if (nRelativeItem == int.MinValue)
                    {
                        if (adUtilities[nFirstItem] > 0)
                        {
                            adUtilities[nFirstItem] = -1 * cdLimitValue;
                            bAnyViolations = true;
                        }
                    }
                    // Enforce relative constraints
                    else
                    {
                        // Both violating values move to their midpoint ±0.0001. For example, 0.2
                        // and 0.5 become 0.3501 and 0.3499.
                        if (adUtilities[nFirstItem] < adUtilities[nRelativeItem])
                        {
                            bAnyViolations = true;

                            // take the average of the two
                                double dAvg = (adUtilities[nFirstItem] + adUtilities[nRelativeItem]) / 2;

                                // add and subtract so we are certain that the final values be correct
                                adUtilities[nFirstItem] = dAvg + cdLimitValue;
                                adUtilities[nRelativeItem] = dAvg - cdLimitValue;
                        }
                    }
                }

                // Repeats full passes because fixing one pair can break another that shares an
                // item; a pass with no changes ends the loop.
                if (!bAnyViolations)
                    break;

                // Throws if the 10000th pass still had to change anything.
                if (nIt == 10000 - 1)
                    throw new Exception(
                        "The constraints could not be satisfied.  Please try fewer constraints.");
            }
        }

        #endregion
    }
}
