/*
 * Fits multinomial logit utilities by gradient ascent with a backtracking line search, and writes
 * progress, fit statistics and a table of effects, standard errors and t ratios to a report grid.
 * The static Estimate makes a private instance, whose private Estimate stores the provider, builds
 * the constraint algorithm and runs Initialize. It then loops over ComputeGradient, a direction
 * from the T updater and ComputeLogLikelihood trial points until a stopping rule fires.
 * ComputeCovariances then inverts the information matrix, GetStdErrors maps it onto the expanded
 * parameter list, and the static wrapper derives D-efficiency and percent certainty from the
 * stored fields. The private methods all share instance fields, so Initialize must run before the
 * gradient, likelihood and covariance methods, and ComputeCovariances must run before
 * GetStdErrors.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using BRASATEC;
using BRASATEC.Application;
using BRASATEC.Data;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data.CBC;


namespace BRASATEC.Analysis.CBC
{

    /// <summary>
    /// This is an experimental logit estimator
    /// </summary>
    [Obsolete("This is an experimental class, and is not ready for implementation yet")]
    public class Logit<T> where T : ILogitGradientUpdate, new()
    {

        #region Public static methods

        /// <summary>
        /// Evaluates data using a main effects, logit error model
        /// </summary>
        /// <param name="strBuildFile">The filename of the build file.</param>
        /// <param name="settings">The settings used to read the build file and run the estimation.</param>
        /// <param name="progress">An instance of ILogitProgress for showing progress and enabling early cancellation.</param>
        /// <param name="reportgrid">The reportgrid in which to write the output of the analysis.</param>
        /// <param name="adUtilities">Receives the coefficients.</param>
        /// <param name="adStdErrors">Receives the standard errors of the coefficients.</param>
        /// <param name="dicSummaryStats">Receives some summary statistics: Defficiency, LogLikelihood, Pct Certain.</param>
        /// <param name="strWarnings">A string containing warnings for display to the user.</param>
        /// <returns>A LogitResult indicating whether the analysis succeeded or not.</returns>
        public static LogitResult Estimate(string strBuildFile, ILogitSettings settings, ILogitProgress progress, IReportGrid reportgrid, ref double[] adUtilities, ref double[] adStdErrors, ref Dictionary<string,double> dicSummaryStats, ref string strWarnings)
        {
            // Wraps the build file and settings in a LogitBuildFileDataProvider and hands off to
            // the provider overload, so both entry points share one run and one set of outputs.
            return Estimate(new LogitBuildFileDataProvider(strBuildFile, settings),  progress, reportgrid, ref adUtilities, ref adStdErrors, ref dicSummaryStats, ref strWarnings);
        }

        /// <summary>
        /// Runs one estimation on a fresh instance and copies its results into the ref arguments.
        /// On Canceled the ref arguments are left as the caller passed them. Exceptions other than
        /// cancellation come out of the private Estimate unchanged.
        /// </summary>
        public static LogitResult Estimate(ILogitDataProvider provider, ILogitProgress progress, IReportGrid reportgrid,  ref double[] adUtilities, ref double[] adStdErrors, ref Dictionary<string, double> dicSummaryStats, ref string strWarnings)
        {
            // The constructor is private, so this is the way an instance, and with it the T
            // direction updater, gets created.
            Logit<T> analysis = new Logit<T>();
            LogitResult result = analysis.Estimate(provider, progress, reportgrid);
            if (result != LogitResult.Canceled)
            {
                adUtilities = analysis._finalUtilities;
                adStdErrors = analysis._standardErrors;
                // A new dictionary replaces whatever the caller passed in.
                dicSummaryStats = new Dictionary<string, double>();
                strWarnings = analysis._warnings.ToString();
                double dEfficiency = 0.0;
                // D-efficiency uses only the leading count×count block of the covariance matrix,
                // where count is the coded effects parameter count with both flags false. Any rows
                // and columns past that block are ignored here.
                int count = analysis._provider.AttributeModel.GetCodedParameterCount(VariableCodingMethod.Effects, false, false);
                double[][] variances = count.AllocateMatrix<double>();
                for (int i = 0; i < count; i++)
                {
                    for (int j = 0; j < count; j++)
                    {
                        variances[i][j] = analysis._covariances[i][j];
                    }
                }
                // D-efficiency is det^(-1/count); for example, count = 2 and det = 0.25 give
                // 0.25^(-0.5) = 2. A determinant of zero or below cannot be raised that way, so -1
                // marks the value as unavailable.
                double det = MatrixMath.Determinant(variances);
                if (det > 0.0)
                {
                    dEfficiency = Math.Pow(det, -1.0/count);
                }
                else
                {
                    dEfficiency = -1.0;
                }
                // A result that fails IsValid is also reported as -1, so the caller sees a single
                // sentinel for every unusable case.
                if (!dEfficiency.IsValid())
                {
                    dEfficiency = -1.0;
                }
                dicSummaryStats["DEfficiency"] = dEfficiency;
                dicSummaryStats["LogLikelihood"] = analysis._bestLogLikelihood;
                // Percent certainty compares the fitted log-likelihood with the equal-probability
                // null. Both are negative, so null = -100 and best = -60 give -100 × 40 / -100 =
                // 40.
                dicSummaryStats["PctCert"] = -100.0 * (analysis._bestLogLikelihood - analysis._nullLogLikelihood) /
                                             analysis._nullLogLikelihood;
            }
            return result;
        }
        #endregion Public static methods

        #region Properties and fields

        /// <summary>
        /// Length of the expanded list that GetStdErrors fills. It is set in Initialize from the
        /// coded effects count, and includes the None term when one is estimated.
        /// </summary>
        int _expandedVariableCount;
        /// <summary>
        /// Built once per run from the provider's constraints. Every trial utility vector passes
        /// through it before it is scored.
        /// </summary>
        ConstraintAlgorithm _constraints;
        ILogitDataProvider _provider { get; set; }
        StringBuilder _warnings = new StringBuilder();
        double[] _finalUtilities;
        double[] _standardErrors;
        /// <summary>
        /// Highest log-likelihood accepted so far. The line search only moves to points that reach
        /// at least this value, and the final value feeds the chi-square, RLH and information
        /// criteria.
        /// </summary>
        double _bestLogLikelihood;
        /// <summary>
        /// Created from T in the constructor. It supplies the search direction each iteration and
        /// is told about each accepted step.
        /// </summary>
        ILogitGradientUpdate _gradientUpdate;
        /// <summary>
        /// Sized NumVariables square in Initialize. ComputeCovariances first fills it with the
        /// information matrix and then replaces it with its inverse, so after the fit it holds the
        /// variances and covariances of the estimates.
        /// </summary>
        double[][] _covariances;
        /// <summary>
        /// Counts tasks, each adding 1, and is the divisor that turns the total log-likelihood into
        /// a per-task RLH.
        /// </summary>
        double _sumTaskWeights;
        double _sumRespWeights; 
        /// <summary>
        /// Sum of respondent weights divided by the respondent count. The gradient, log-likelihood
        /// and information matrix are divided by it, so weights of 1 and 3 (average 2) count as 0.5
        /// and 1.5.
        /// </summary>
        double _avgRespWeight;
        /// <summary>
        /// Sum of every Y entry over all tasks. It is the sample size N in CAIC, BIC and adjusted
        /// BIC.
        /// </summary>
        double _sumResponses;
        /// <summary>
        /// Log-likelihood when every alternative in a task is equally likely, used as the baseline
        /// for chi-square and percent certainty.
        /// </summary>
        double _nullLogLikelihood;

        #endregion Properties and fields

        #region Private methods

        /// <summary>
        /// Private, so instances come only from the static Estimate. The new() constraint on T is
        /// what allows the updater to be created here.
        /// </summary>
        private Logit()
        {
            _gradientUpdate = new T();
        }

        /// <summary>
        /// Runs the whole fit and report for one provider. Cancellation is signalled by throwing
        /// OperationCanceledException inside the loop, which is caught below and turned into
        /// Canceled.
        /// </summary>
        private LogitResult Estimate(ILogitDataProvider provider, ILogitProgress progress, IReportGrid reportgrid)
        {
            LogitResult ret = LogitResult.Success;
            TraceTimer trace = new TraceTimer("Logit<>");
            try
            {
                progress.ShowProgress();
                progress.AddMessage("Initializing...", 0.0);

                // Paired with FinishedWriting in the finally block, which runs on success,
                // cancellation and error alike.
                reportgrid.BeginWriting(true, "");

                //write some header information...
                reportgrid.Write("Number of Respondents", ReportGridAlignment.Left);
                // This reads the parameter, because _provider is not assigned until after the
                // header is written.
                reportgrid.Write(provider.NumRespondents, ReportGridAlignment.Right);
                reportgrid.LineFeed(2);

                reportgrid.Write("Iteration", ReportGridAlignment.Right);
                reportgrid.Write("Chi-Square", ReportGridAlignment.Right);
                reportgrid.Write("Fit Statistic (RLH)", ReportGridAlignment.Right);
                reportgrid.LineFeed();

                // Must be set before the constraint algorithm is created and Initialize is called,
                // since both read the provider through this field.
                _provider = provider;
                // divide up the columns...
                _constraints = ConstraintAlgorithm.CreateConstraintAlgorithm(_provider.Constraints, VariableCodingMethod.Effects, _provider.AttributeModel, _provider.NumVariables);



                // Fills the weight sums, task count, null log-likelihood, expanded count and
                // covariance storage that every later step relies on.
                Initialize();
                // Starts from all-zero utilities projected onto the constraints. adTemp is scratch
                // space for trial points in the line search.
                double[] adUtilities = _constraints.Constrain(new double[_provider.NumVariables]);
                double[] adTemp = new double[_provider.NumVariables];

                // Log-likelihood at the start of the current iteration; the gain over it is the
                // convergence test below.
                double fltTotalLogLik = _nullLogLikelihood;

                _bestLogLikelihood = _nullLogLikelihood;
                _gradientUpdate.Initialize(_provider, _avgRespWeight, adUtilities);
                // Timing starts after initialization, and the elapsed time is read after
                // ComputeCovariances, so it covers the iterations and the covariance step.
                DateTime dtStart = DateTime.Now;
                int nIter = 0;
                for (nIter = 0; nIter < _provider.MaxIterations; nIter++)
                {

                    double[] adGradient = ComputeGradient(adUtilities);
                    double[] adDirections = _gradientUpdate.ComputeDirection(adUtilities, adGradient);
                    double fltStep = _provider.StepValue;
                    // Backtracking search: starting at StepValue, the step shrinks by 10% on each
                    // try until a constrained trial point scores at least the best log-likelihood.
                    // From a step of 1.0, about 88 shrinks pass 0.0001, after which the loop gives
                    // up and the utilities stay where they were.
                    for (; fltStep > 0.0001; fltStep *= 0.9)
                    {
                        for (int i = 0; i < _provider.NumVariables; i++)
                        {
                            adTemp[i] = adUtilities[i] + fltStep * adDirections[i];
                        }
                        // Constrain may return a different array, so its result is assigned back
                        // rather than assumed to be changed in place.
                        adTemp = _constraints.Constrain(adTemp);
                        double fltTemp = ComputeLogLikelihood(adTemp);
                        // Equality counts as success, so a step that leaves the log-likelihood
                        // unchanged is still taken and passed to the updater.
                        if (fltTemp >= _bestLogLikelihood)
                        {
                            // The updater receives the accepted point together with the gradient
                            // computed at the point before the step.
                            _gradientUpdate.Update(adTemp, adGradient);
                            _bestLogLikelihood = fltTemp;
                            adTemp.CopyTo(adUtilities, 0);
                            break;
                        }
                    }
                    // RLH is the geometric mean probability per task, exp(LL / tasks). With LL =
                    // -69.3 over 100 tasks it is exp(-0.693) ≈ 0.5.
                    double p = Math.Exp(_bestLogLikelihood / _sumTaskWeights);
                    // Caps a non-finite RLH at Double.MaxValue, so the report and the comparison
                    // below get a finite number.
                    if (Double.IsPositiveInfinity(p) || Double.IsNegativeInfinity(p))
                    {
                        p = Double.MaxValue;
                    }

                    // The progress fraction is the zero-based iteration index over MaxIterations,
                    // so it stays below 1 until the final message.
                    progress.AddMessage(String.Format("Iteration {0}  Log-likelihood = {1}", nIter + 1, _bestLogLikelihood), nIter * 1.0 / _provider.MaxIterations);
                    reportgrid.Write(nIter + 1, ReportGridAlignment.Right);
                    // Chi-square against the null model is twice the log-likelihood gain.
                    reportgrid.Write(2.0 * (_bestLogLikelihood - _nullLogLikelihood), ReportGridAlignment.Right);
                    reportgrid.Write(p, ReportGridAlignment.Right);
                    reportgrid.LineFeed();


                    // The checks run in this order. When no trial step was accepted, the best
                    // log-likelihood is unchanged and the gain is zero, so this first branch fires
                    // whenever ConvergenceLimit is positive. The step-size branch is reached only
                    // when ConvergenceLimit is zero or less.
                    if (_bestLogLikelihood - fltTotalLogLik < _provider.ConvergenceLimit)
                    {
                        Trace.WriteLine("Broke out due to convergence");
                        break;
                    }
                    else if (fltStep < 0.0001)
                    {
                        Trace.WriteLine("Broke out due to step value being too small");
                        break;
                        
                    }
                    else
                    {
                        // Reached only when the loop goes on, so the next gain is measured from
                        // this iteration's result.
                        fltTotalLogLik = _bestLogLikelihood;
                    }
                    // p > 0.99999 means LL / tasks > ln(0.99999) ≈ -0.00001, that is, a total
                    // log-likelihood within about 0.00001 per task of zero.
                    if (p > 0.99999)
                    {
                        Trace.WriteLine("Broke out due to RLH approaching 1.0");
                        break;
                    }
                    // Checked after each reported iteration. Throwing lets the catch below turn
                    // cancellation into Canceled, while finally still closes the grid.
                    if (progress.CheckForCancel())
                    {
                        reportgrid.Write("*Canceled by user", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.Bold);
                        reportgrid.LineFeed();
                        throw new OperationCanceledException();
                    }
                }
                
                // Returns true when the information matrix needed a ridge before inversion. The
                // estimates are still reported, but the result becomes IllConditioned.
                if (ComputeCovariances(adUtilities))
                {
                    reportgrid.Write("*Warning: The data are ill-conditioned.", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.Bold);
                    reportgrid.LineFeed();
                    _warnings.AppendLine("The data are ill-conditioned.");
                    ret = LogitResult.IllConditioned;
                }
                progress.AddMessage("Converged in " + nIter + " iterations", 1);
                string strLastLine = String.Empty;
                TimeSpan ts = (DateTime.Now - dtStart);
                // Any break leaves nIter below MaxIterations, so stopping for a tiny step or an
                // RLH near 1 is also reported as converged. Only using up every iteration yields
                // DidNotConverge, which replaces an IllConditioned result set above.
                if (nIter < _provider.MaxIterations)
                {
                    // The unit depends on the run length, and TimeSpan Hours, Minutes and Seconds
                    // are components rather than totals, so 90 minutes prints as 1 hours, 30
                    // minutes.
                    if (ts.TotalHours > 1.0)
                    {
                        strLastLine = String.Format("*Converged after {0} hours, {1} minutes.", ts.Hours, ts.Minutes);
                    }
                    else if (ts.TotalMinutes > 1.0)
                    {
                        strLastLine = String.Format("*Converged after {0} minutes, {1} seconds.", ts.Minutes, ts.Seconds);
                    }
                    else
                    {
                        strLastLine = String.Format("*Converged after {0:F2} seconds.", ts.TotalSeconds);
                    }
                }
                else
                {
                    ret = LogitResult.DidNotConverge;
                    if (ts.TotalDays > 1.0)
                    {
                        strLastLine = String.Format("*Warning: The data did not converge.  Total elapsed time was {0} days, {1} hours.", ts.Days, ts.Hours);
                    }
                    else if (ts.TotalHours > 1.0)
                    {
                        strLastLine = String.Format("*Warning: The data did not converge.  Total elapsed time was {0} hours, {1} minutes.", ts.Hours, ts.Minutes);
                    }
                    else if (ts.TotalMinutes > 1.0)
                    {
                        strLastLine = String.Format("*Warning: The data did not converge.  Total elapsed time was {0} minutes, {1} seconds.", ts.Minutes, ts.Seconds);
                    }
                    else
                    {
                        strLastLine = String.Format("*Warning: The data did not converge.  Total elapsed time was {0:F2} seconds.", ts.TotalSeconds);
                    }
                    _warnings.AppendLine("The data did not converge.");
                }
                reportgrid.Write(strLastLine, ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.Bold);
                reportgrid.LineFeed();

                // Only the Minimum detail level skips the log-likelihood and information-criterion
                // block.
                if (_provider.ReportDetail != LogitReportDetail.Minimum)
                {
                    reportgrid.LineFeed();

                    reportgrid.Write("Log-likelihood for this model", ReportGridAlignment.Left);
                    reportgrid.Write(_bestLogLikelihood, ReportGridAlignment.Right);
                    reportgrid.LineFeed();

                    reportgrid.Write("Log-likelihood for null model", ReportGridAlignment.Left);
                    reportgrid.Write(_nullLogLikelihood, ReportGridAlignment.Right, ReportGridFontStyle.Normal, ReportGridCellStyles.NewLineAfter);
                    reportgrid.LineFeed();

                    reportgrid.Write("Difference", ReportGridAlignment.Left);
                    reportgrid.Write(_bestLogLikelihood - _nullLogLikelihood, ReportGridAlignment.Right);
                    reportgrid.LineFeed();
                    // Here k is NumVariables and N is _sumResponses. With LL = -100, k = 5 and N =
                    // 200: AIC = 210, BIC = 200 + 5·ln 200 ≈ 226.49, CAIC adds 5 more to reach
                    // 231.49, and adjusted BIC uses ln(202/24) ≈ 2.13 to give ≈ 210.65.
                    double chi = 2.0 * (_bestLogLikelihood - _nullLogLikelihood);
                    double relchi = chi / _provider.NumVariables;
                    double fAIC = -2 * _bestLogLikelihood + 2 * _provider.NumVariables;
                    double fCAIC = -2 * _bestLogLikelihood + _provider.NumVariables * (Math.Log(_sumResponses) + 1);
                    double fBIC = -2 * _bestLogLikelihood + _provider.NumVariables * Math.Log(_sumResponses);
                    double f2BIC = -2 * _bestLogLikelihood + _provider.NumVariables * Math.Log((_sumResponses + 2) / 24);
                    double certainty = -100.0 * (_bestLogLikelihood - _nullLogLikelihood) /_nullLogLikelihood;
                    reportgrid.LineFeed();
                    reportgrid.Write("Percent Certainty", ReportGridAlignment.Left);
                    reportgrid.Write(certainty, ReportGridAlignment.Right);
                    reportgrid.LineFeed();

                    reportgrid.Write("Akaike Info Criterion", ReportGridAlignment.Left);
                    reportgrid.Write(fAIC, ReportGridAlignment.Right);
                    reportgrid.LineFeed();

                    reportgrid.Write("Consistent Akaike Info Criterion", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.Italic);
                    reportgrid.Write(fCAIC, ReportGridAlignment.Right);
                    reportgrid.LineFeed();

                    reportgrid.Write("Bayesian Information Criterion", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.Italic);
                    reportgrid.Write(fBIC, ReportGridAlignment.Right);
                    reportgrid.LineFeed();

                    reportgrid.Write("Adjusted Bayesian Info Criterion", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.Italic);
                    reportgrid.Write(f2BIC, ReportGridAlignment.Right);
                    reportgrid.LineFeed();

                    reportgrid.Write("Chi-Square", ReportGridAlignment.Left);
                    reportgrid.Write(chi, ReportGridAlignment.Right);
                    reportgrid.LineFeed();

                    reportgrid.Write("Relative Chi-Square", ReportGridAlignment.Left);
                    reportgrid.Write(relchi, ReportGridAlignment.Right);

                    reportgrid.LineFeed();
                }

                // Expands the constrained coded utilities into the reporting layout, adding the
                // None term when one is estimated. The label, utility and standard error arrays
                // below are indexed together by pos.
                _finalUtilities = EffectsCodingHelpers.Expand(adUtilities, _provider.AttributeModel, _provider.NoneOption != ChoiceTaskNoneOption.NotApplicable && _provider.EstimateNoneIfPresent);

                // Must come after ComputeCovariances, because it reads the inverted matrix.
                _standardErrors = GetStdErrors();

                string[] labels = _provider.VariableLabels.ToArray();
                reportgrid.LineFeed(2);
                reportgrid.Write("Variable", ReportGridAlignment.Left);
                reportgrid.Write("Effect", ReportGridAlignment.Right);
                reportgrid.Write("Std Error", ReportGridAlignment.Right);
                reportgrid.Write("t Ratio", ReportGridAlignment.Right);
                reportgrid.LineFeed();
                // pos walks the expanded list in the order GetStdErrors fills it: main effects per
                // attribute, then interaction blocks in (a, col) order, then None.
                int pos = 0;
                for (int p = 0; p < _provider.AttributeModel.AttributeCount; p++)
                {
                    // ExplodeCheckColumns attributes produce no rows here, and GetStdErrors adds
                    // no entries for them either.
                    if (_provider.AttributeModel.GetAttributeCodingMethod(p) == AttributeCodingMethod.ExplodeCheckColumns)
                    {
                        continue;
                    }
                    for (int a1 = 0; a1 < _provider.AttributeModel.GetCodedParameterCount(p, VariableCodingMethod.Effects, true); a1++)
                    {
                        reportgrid.Write(labels[pos], ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.Italic);
                        reportgrid.Write(_finalUtilities[pos], ReportGridAlignment.Right);
                        // Standard errors of 100 or more are shown as asterisks in place of the
                        // value and the t ratio. Otherwise t is effect divided by standard error,
                        // for example 0.6 / 0.2 = 3.
                        if (_standardErrors[pos] < 100.0)
                        {
                            reportgrid.Write(_standardErrors[pos], ReportGridAlignment.Right);
                            reportgrid.Write(_finalUtilities[pos] / _standardErrors[pos], ReportGridAlignment.Right);
                        }
                        else
                        {
                            reportgrid.Write("*******", ReportGridAlignment.Right);
                            reportgrid.Write("*******", ReportGridAlignment.Right);
                        }
                        reportgrid.LineFeed();
                        ++pos;
                    }
                    reportgrid.LineFeed();
                }

                // Interaction rows use the same pair order as GetStdErrors: each attribute a with
                // every later attribute col for which an interaction exists. Each block holds the
                // product of the two attributes' expanded counts.
                for (int a = 0; a < _provider.AttributeModel.AttributeCount - 1; ++a)
                {
                    int iRows = _provider.AttributeModel.GetCodedParameterCount(a, VariableCodingMethod.Effects, true);
                    for (int col = a + 1; col < _provider.AttributeModel.AttributeCount; col++)
                    {
                        if (_provider.AttributeModel.DoesInteractionExist(a, col))
                        {
                            int iCols = _provider.AttributeModel.GetCodedParameterCount(col, VariableCodingMethod.Effects, true);
                            int iPr = iRows * iCols;
                            for (int rh = 0; rh < iPr; rh++)
                            {
                                reportgrid.Write(labels[pos], ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.Italic);
                                reportgrid.Write(_finalUtilities[pos], ReportGridAlignment.Right);
                                if (_standardErrors[pos] < 100.0)
                                {
                                    reportgrid.Write(_standardErrors[pos], ReportGridAlignment.Right);
                                    reportgrid.Write(_finalUtilities[pos] / _standardErrors[pos], ReportGridAlignment.Right);
                                }
                                else
                                {
                                    reportgrid.Write("*******", ReportGridAlignment.Right);
                                    reportgrid.Write("*******", ReportGridAlignment.Right);
                                }
                                reportgrid.LineFeed();
                                ++pos;
                            }
                            reportgrid.LineFeed();
                        }
                    }
                }
                // is there a None parameter to write out?
                if (_provider.EstimateNoneIfPresent && _provider.NoneOption != ChoiceTaskNoneOption.NotApplicable)
                {
                    // The None term, when present, is the last entry of the expanded list, so
                    // after the loops above pos already points at it.
                    reportgrid.Write(labels[pos], ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.Italic);
                    reportgrid.Write(_finalUtilities[pos], ReportGridAlignment.Right);
                    if (_standardErrors[pos] < 100.0)
                    {
                        reportgrid.Write(_standardErrors[pos], ReportGridAlignment.Right);
                        reportgrid.Write(_finalUtilities[pos] / _standardErrors[pos], ReportGridAlignment.Right);
                    }
                    else
                    {
                        reportgrid.Write("*******", ReportGridAlignment.Right);
                        reportgrid.Write("*******", ReportGridAlignment.Right);
                    }
                    reportgrid.LineFeed();
                }

                // Full detail prints the whole NumVariables-square matrix, which at this point is
                // the inverted one, not just the leading block used for D-efficiency.
                if (_provider.ReportDetail == LogitReportDetail.Full)
                {
                    reportgrid.LineFeed(1);
                    reportgrid.Write("Variances and Covariances of Estimates:");
                    reportgrid.LineFeed();
                    int rows = _covariances.RowCount();
                    int cols = _covariances.ColumnCount();

                    for (int row = 0; row < rows; ++row)
                    {
                        for (int col = 0; col < cols; ++col)
                        {
                            reportgrid.Write(_covariances[row][col], ReportGridAlignment.Right);
                        }
                        reportgrid.LineFeed();
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is a normal outcome here. The static caller sees Canceled and
                // leaves its ref outputs untouched.
                ret = LogitResult.Canceled;
            }
            catch
            {
                // Any other failure propagates after the finally block closes the report grid;
                // trace.Finish is then skipped.
                throw;

            }

            finally
            {
                reportgrid.FinishedWriting();
            }

            trace.Finish();
            return ret;
        }

        /// <summary>
        /// Scans every task once to gather the counts that stay fixed for the run. It must run
        /// after _provider is set and before anything divides by _avgRespWeight or _sumTaskWeights.
        /// </summary>
        private void Initialize()
        {
            if (_provider.UseRespondentWeights)
            {
                // With weights, the sum is built from each respondent's Weight. Without them, each
                // respondent counts as 1, so the average is exactly 1 and the average-weight
                // divisions change nothing.
                _sumRespWeights = 0.0;
            }
            else
            {
                _sumRespWeights = _provider.NumRespondents;
            }
            _sumTaskWeights = 0;
            _sumResponses = 0.0;
            _nullLogLikelihood = 0.0;

            for (int respNum = 0; respNum < _provider.NumRespondents; respNum++)
            {
                BuildRespondent resp = _provider.GetRespondent(respNum);
                if (_provider.UseRespondentWeights)
                {
                    _sumRespWeights += resp.Weight;
                }
                double taskWghtResp = 0;
                
                foreach (var task in resp.Tasks)
                {
                    _sumTaskWeights++;
                    taskWghtResp += task.Y.Sum();
                    // Each task lowers the null log-likelihood by ln of its alternative count, so
                    // 10 tasks of 3 alternatives give -10·ln 3 ≈ -10.99. Y and the respondent
                    // weights play no part here.
                    _nullLogLikelihood -= Math.Log(task.Y.Length);
                }
                _sumResponses += taskWghtResp;

            }
            // A zero total also occurs when there are no respondents and weights are off, because
            // the sum then starts at NumRespondents = 0.
            if (_sumRespWeights == 0.0)
            {
                throw new Exception("The respondent weights sum to zero.  Please adjust the weighting.");
            }
            // Because no respondents always leaves the sum at zero, the check above rules out
            // dividing by NumRespondents = 0.
            _avgRespWeight = _sumRespWeights / _provider.NumRespondents;
            _expandedVariableCount = _provider.AttributeModel.GetCodedParameterCount(VariableCodingMethod.Effects, true, _provider.EstimateNoneIfPresent && _provider.NoneOption != ChoiceTaskNoneOption.NotApplicable);
            _covariances = _provider.NumVariables.AllocateMatrix<double>();
        }
        
        /// <summary>
        /// Returns the gradient of the weighted log-likelihood with respect to the coded utilities.
        /// For each task it forms choice probabilities by a softmax of X·utilities and adds (y −
        /// ŷ)·weight times each alternative's row of X. The total is divided by the average weight,
        /// like ComputeLogLikelihood, so directions and line-search scores share one scale.
        /// </summary>
        private double[] ComputeGradient(double[] utilities)
        {
            double[] grad = new double[_provider.NumVariables];
            for (int respNum = 0; respNum < _provider.NumRespondents; respNum++)
            {
                BuildRespondent resp = _provider.GetRespondent(respNum);
                for (int taskNum = 0; taskNum < resp.Tasks.Length; taskNum++)
                {
                    double[,] x = resp.Tasks[taskNum].X.Copy();
                    double[] y = (double[])resp.Tasks[taskNum].Y.Clone();
                    // Softmax: with X·utilities = [0, ln 3], the exponentials are [1, 3] and the
                    // probabilities [0.25, 0.75].
                    double[] yHat = (MatrixMath.Multiply(x, utilities).Select(v => Math.Exp(v))).ToArray();
                    // ToArray evaluates every element before yHat is reassigned, so each division
                    // uses the sum of the exponentials.
                    yHat = (yHat.Select(v => v / yHat.Sum())).ToArray();
                    for (int alt = 0; alt < y.Length; alt++)
                    {
                        // With y = [0, 1], ŷ = [0.25, 0.75] and weight 1, the residuals are
                        // [-0.25, 0.25], which pulls the gradient toward the chosen alternative's
                        // row.
                        double e = (y[alt] - yHat[alt]) * resp.Weight;
                        for (int i = 0; i < _provider.NumVariables; i++)
                        {
                            grad[i] += e * x[alt, i];
                        }
                    }
                }
            }
            if (_avgRespWeight != 1.0)
            {
                for (int i = 0; i < _provider.NumVariables; i++)
                {
                    grad[i] /= _avgRespWeight;
                }
            }
            return grad;
        }

        /// <summary>
        /// Weighted sum of task log-likelihoods divided by the average weight. It always divides,
        /// which matches the gradient's skipped division because dividing by 1 changes nothing.
        /// </summary>
        private double ComputeLogLikelihood(double[] adUtilities)
        {
            double ll = 0;
            for (int respNum = 0; respNum < _provider.NumRespondents; respNum++)
            {
                BuildRespondent resp = _provider.GetRespondent(respNum);
                for (int taskNum = 0; taskNum < resp.Tasks.Length; taskNum++)
                {
                    ll += ComputeTaskLogLikelihood(resp.Tasks[taskNum].X, resp.Tasks[taskNum].Y, adUtilities) * resp.Weight;
                }
            }
            return ll / _avgRespWeight;
        }
        
        /// <summary>
        /// Log-probability of a task's observed Y under the logit model, Σ yᵢuᵢ − (Σ yᵢ)·ln Σ
        /// exp(uᵢ), computed as the log of a ratio.
        /// </summary>
        private double ComputeTaskLogLikelihood(double[,] aadX, double[] adY, double[] adBetas)
        {
            double ll = 0;
            int iRows = aadX.RowCount();
            int iCols = aadX.ColumnCount();
            double[] uprimeb = MatrixMath.Multiply(aadX, adBetas); //u'b term

            // Subtracting the largest utility keeps Math.Exp from overflowing and cancels in the
            // ratio, since the numerator and den^ΣY both shrink by exp(max·ΣY). Example: utilities
            // [1, 2] with Y = [0, 1] become [-1, 0]; the numerator is 1, den = 1 + e⁻¹ ≈ 1.368,
            // and the result ln(1/1.368) ≈ -0.313 is the log of e²/(e + e²).
            double uprimebMax = uprimeb.Max();
            for (int i = 0; i < iRows; i++)
            {
                uprimeb[i] -= uprimebMax;
            }
            double den = 0;
            double numer = 1;
            for (int i = 0; i < iRows; ++i)
            {
                numer *= Math.Pow(Math.Exp(uprimeb[i]), adY[i]);
                den += Math.Exp(uprimeb[i]);
            }
            ll += Math.Log(numer / Math.Pow(den, adY.Sum()));
            return ll;
        }

        /// <summary>
        /// Builds the information matrix of the logit log-likelihood at the final utilities, adds a
        /// ridge if its determinant is tiny, and stores the inverse in _covariances. Returns true
        /// if any ridge was added.
        /// </summary>
        private bool ComputeCovariances(double[] adUtilities)
        {
            bool pdm = false;
            _covariances.InitializeZero();
            for (int respNum = 0; respNum < _provider.NumRespondents; respNum++)
            {
                BuildRespondent resp = _provider.GetRespondent(respNum);
                for (int taskNum = 0; taskNum < resp.Tasks.Length; taskNum++)
                {
                    // The centring below writes into x.
                    double[,] x = resp.Tasks[taskNum].X.Copy(); 
                    double[] y = (double[])resp.Tasks[taskNum].Y.Clone();
                    double[] yHat = (MatrixMath.Multiply(x, adUtilities).Select(v => Math.Exp(v))).ToArray();
                    yHat = (yHat.Select(v => v / yHat.Sum())).ToArray();
                    // m1 is the ŷ-weighted average row of X. Subtracting it from every row centres
                    // the rows, so the next loop adds weight × Σ ŷₐ (xₐ − m1)(xₐ − m1)ᵀ for the
                    // task.
                    double[] m1 = MatrixMath.Multiply(yHat, x);
                    for (int a = 0; a < y.Length; a++)
                    {
                        for (int b = 0; b < _provider.NumVariables; b++)
                        {
                            x[a, b] -= m1[b];
                        }
                    }
                    for (int a = 0; a < y.Length; a++)
                    {
                        double f = yHat[a] * resp.Weight;
                        for (int b = 0; b < _provider.NumVariables; b++)
                        {
                            double m2 = f * x[a, b];
                            for (int c = 0; c < _provider.NumVariables; c++)
                            {
                                _covariances[b][c] += x[a, c] * m2;
                            }
                        }
                    }
                }
            }
            // Uses the same average-weight scaling as the gradient and log-likelihood, so the
            // inverse matches the scale of the function being maximised.
            if (_avgRespWeight != 1.0)
            {
                for (int a = 0; a < _provider.NumVariables; a++)
                {
                    for (int b = 0; b < _provider.NumVariables; b++)
                    {
                        _covariances[a][b] /= _avgRespWeight;
                    }
                }
            }
            // Adds 0.00001 to the diagonal until the determinant reaches 1e-10, at most 10000
            // times, which is a ridge of up to 0.1. A NaN determinant fails the < test, so it
            // leaves the loop at once without setting pdm.
            for (int a = 0; a < 10000; a++)
            {
                double f1 = MatrixMath.Determinant(_covariances);
                if (!(f1 < 1e-10))
                {
                    break;
                }
                pdm = true;
                for (int c = 0; c < _provider.NumVariables; c++)
                {
                    _covariances[c][c] += 0.00001;
                }
            }
            // After inversion the matrix holds the variances and covariances of the coded
            // estimates. The D-efficiency calculation, GetStdErrors and SumError all read it from
            // here.
            _covariances = MatrixMath.Inverse(_covariances);
            return pdm;
        }

        /// <summary>
        /// Maps the coded covariance matrix onto the expanded parameter list used for reporting.
        /// codedIndex walks rows of _covariances and expandedIndex walks retval; they drift apart
        /// because each PenaltyCategorical attribute adds one expanded entry beyond its coded ones.
        /// Main effects come first, then interaction blocks, then None, in the same order as the
        /// report table.
        /// </summary>
        private double[] GetStdErrors()
        {
            int codedIndex = 0; // index of the variable--doesn't count category variables
            int expandedIndex = 0; // index of this variable--includes category variables, so the same as aco.Length
            double[] retval = new double[_expandedVariableCount];
            for (int c = 0; c < _provider.AttributeModel.AttributeCount; c++)
            {
                switch (_provider.AttributeModel.GetAttributeCodingMethod(c))
                {
                    case AttributeCodingMethod.LogicalGroup: // we just skip this one
                        break;
                    case AttributeCodingMethod.Interaction: // we just skip this one
                        break;
                    case AttributeCodingMethod.ExplodeCheckColumns: // we just skip this one
                        break;
                    // For an attribute with L levels, the L−1 coded parameters get the square
                    // roots of their diagonal variances. Under effects coding the omitted level is
                    // the negative sum of the others, so its variance is the sum of the whole
                    // (L−1)-square block. With L = 3 and block [[0.04, 0.01], [0.01, 0.09]], the
                    // standard errors are 0.2, 0.3 and √0.15 ≈ 0.387.
                    case AttributeCodingMethod.PenaltyCategorical:
                        double scratch = 0.0;
                        // firstCodedIndex keeps the first coded index of this attribute, because codedIndex advances
                        // inside the loop.
                        int firstCodedIndex = codedIndex; // this is the safe value for codedIndex
                        for (int w2 = 0; w2 < _provider.AttributeModel.GetAttributeLevelCount(c) - 1; w2++)
                        {
                            retval[expandedIndex] = Math.Sqrt(_covariances[codedIndex][codedIndex]);
                            for (int w3 = 0; w3 < _provider.AttributeModel.GetAttributeLevelCount(c) - 1; w3++)
                            {
                                scratch += _covariances[codedIndex][firstCodedIndex + w3];
                            }
                            expandedIndex++;
                            codedIndex++;
                        }
                        // here we add the last one
                        retval[expandedIndex++] = Math.Sqrt(scratch);
                        break;
                    case AttributeCodingMethod.Normal:
                    case AttributeCodingMethod.UnaryMulti:
                        // One coded parameter maps to one expanded entry.
                        retval[expandedIndex++] = Math.Sqrt(_covariances[codedIndex][codedIndex]);
                        codedIndex++;
                        break;
                }
            }
            // cross terms come next...
            for (int a = 0; a < _provider.AttributeModel.AttributeCount - 1; a++)
            {
                // A PenaltyCategorical attribute spans all its levels in an interaction block,
                // while Normal and UnaryMulti count as one row or column. Any other coding method
                // keeps its level count here.
                int numRows = _provider.AttributeModel.GetAttributeLevelCount(a);
                if (_provider.AttributeModel.GetAttributeCodingMethod(a) == AttributeCodingMethod.Normal || _provider.AttributeModel.GetAttributeCodingMethod(a) == AttributeCodingMethod.UnaryMulti)
                {
                    numRows = 1;
                }

                for (int col = a + 1; col < _provider.AttributeModel.AttributeCount; col++)
                {
                    if (_provider.AttributeModel.DoesInteractionExist(a, col))
                    {
                        int numCols = _provider.AttributeModel.GetAttributeLevelCount(col);
                        if (_provider.AttributeModel.GetAttributeCodingMethod(col) == AttributeCodingMethod.Normal || _provider.AttributeModel.GetAttributeCodingMethod(col) == AttributeCodingMethod.UnaryMulti)
                        {
                            numCols = 1;
                        }
                        // first we do the main cross terms, for which we can get the standard errors
                        int codedBlockStart = codedIndex; // remember the start of the work: codedIndex is for the aco index (no category cols)
                        int expandedBlockStart = expandedIndex; // expandedIndex is for the tsum index (includes category col)
                        // First pass: each non-tail cell takes its coded parameter's standard
                        // error in row-major order. In a 3×3 penalty block, cells (0,0), (0,1),
                        // (1,0) and (1,1) take four consecutive coded indices, while expandedIndex
                        // runs over all nine cells.
                        for (int row = 0; row < numRows; row++)
                        {
                            for (int jColStart = 0; jColStart < numCols; jColStart++)
                            {
                                bool onlyCode = true;
                                //if we have a penalty column but not a norm column, skip its tail cell; the second pass fills it
                                if (_provider.AttributeModel.GetAttributeCodingMethod(a) == AttributeCodingMethod.PenaltyCategorical && row == numRows - 1)
                                {
                                    onlyCode = false;
                                }


                                else if (_provider.AttributeModel.GetAttributeCodingMethod(col) == AttributeCodingMethod.PenaltyCategorical && jColStart == numCols - 1)
                                {
                                    onlyCode = false;
                                }
                                if (onlyCode)
                                {
                                    retval[expandedIndex] = Math.Sqrt(_covariances[codedIndex][codedIndex]);
                                    codedIndex++;
                                }
                                expandedIndex++;
                            }
                        }
                        // now we repeat, but we skip the main cross-product columns
                        codedIndex = codedBlockStart;
                        expandedIndex = expandedBlockStart;
                        for (int row = 0; row < numRows; row++)
                        {
                            bool isTailRow = false;
                            if (_provider.AttributeModel.GetAttributeCodingMethod(a) == AttributeCodingMethod.PenaltyCategorical && row == numRows - 1)
                            {
                                isTailRow = true;
                            }
                            for (int jColStart = 0; jColStart < numCols; jColStart++)
                            {
                                bool isTailColumn = false;
                                if (_provider.AttributeModel.GetAttributeCodingMethod(col) == AttributeCodingMethod.PenaltyCategorical && jColStart == numCols - 1)
                                {
                                    isTailColumn = true;
                                }
                                if (isTailRow || isTailColumn)
                                {
                                    // When col is a single Normal or UnaryMulti column and a has R
                                    // levels, each earlier row moved codedIndex on by one. The
                                    // last row's cell therefore sums the R−1 coded cells s..s+R−2.
                                    if (isTailRow && isTailColumn)
                                    {
                                        //both penatly codes, so use the entire block
                                        retval[expandedIndex] = SumError(codedBlockStart, codedBlockStart + (numRows - 1) * (numCols - 1) - 1, 1);
                                    }

                                    else if (isTailColumn)
                                    {
                                        //this is the end of a row and the column is tail so
                                        retval[expandedIndex] = SumError(codedIndex - numCols + 1, codedIndex - 1, 1);
                                    }
                                    else if (isTailRow)
                                    {
                                        //it's the last line of the block and the column is a normal column
                                        if (_provider.AttributeModel.GetAttributeCodingMethod(col) == AttributeCodingMethod.PenaltyCategorical)
                                        {
                                            //it's also a tail column
                                            retval[expandedIndex] = SumError(codedIndex - (numRows - 1) * (numCols - 1), codedIndex - 1, numCols - 1);
                                            // In this branch codedIndex moves one per cell, so the
                                            // next cell's step-(numCols−1) window shifts by one
                                            // column. The fixup after the loop then sets the true
                                            // block end.
                                            codedIndex++;
                                        }
                                        else
                                        {
                                            //the column is not a tail column
                                            retval[expandedIndex] = SumError(codedIndex - numRows + 1, codedIndex - 1, 1);
                                        }
                                    }
                                }
                                else
                                {
                                    // A non-tail cell's standard error was already set in the
                                    // first pass, so only the coded index moves on.
                                    codedIndex++;
                                }
                                expandedIndex++;
                            }
                        }
                        // This moves codedIndex past the coded interaction block. For two penalty
                        // attributes with 3 and 4 levels, the block has 2·3 = 6 parameters.
                        if (_provider.AttributeModel.GetAttributeCodingMethod(a) == AttributeCodingMethod.PenaltyCategorical && _provider.AttributeModel.GetAttributeCodingMethod(col) == AttributeCodingMethod.PenaltyCategorical)
                        {
                            codedIndex = codedBlockStart + (numRows - 1) * (numCols - 1);
                        }

                        else if (_provider.AttributeModel.GetAttributeCodingMethod(a) == AttributeCodingMethod.PenaltyCategorical)
                        {
                            codedIndex = codedBlockStart + (numRows - 1);
                        }

                        else if (_provider.AttributeModel.GetAttributeCodingMethod(col) == AttributeCodingMethod.PenaltyCategorical)
                        {
                            codedIndex = codedBlockStart + (numCols - 1);
                        }
                    }
                }

            }
            // None is the coded parameter after every attribute and interaction block, and it maps
            // to the last expanded entry.
            if (_provider.EstimateNoneIfPresent && _provider.NoneOption != ChoiceTaskNoneOption.NotApplicable)
            {
                retval[expandedIndex] = Math.Sqrt(_covariances[codedIndex][codedIndex]);
                expandedIndex++;
            }
            return retval;
        }

        /// <summary>
        /// Returns the square root of the sum of covariances among coded indices iStart,
        /// iStart+iStep, … up to iEnd. That is the standard error of the sum of those parameters,
        /// and equally of its negative.
        /// </summary>
        private double SumError(int iStart, int iEnd, int iStep)
        {
            // double.Epsilon is the smallest positive double, so starting from it instead of 0
            // changes any non-zero sum by nothing measurable.
            double d = double.Epsilon;
            for (int i = iStart; i <= iEnd; i += iStep)
            {
                for (int j = iStart; j <= iEnd; j += iStep)
                {
                    d += _covariances[i][j];
                }
            }
            return Math.Sqrt(d);
        }


        #endregion Private methods

    }
}
