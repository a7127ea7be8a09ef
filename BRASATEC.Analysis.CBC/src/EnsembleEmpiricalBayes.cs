/*
 * Estimates individual choice utilities with an ensemble. Latent class solutions are computed once
 * for every configured group size. Then, for each respondent and each solution, the respondent's
 * observed choice shares are blended with shares predicted from that respondent's class-weighted
 * utilities, and a constrained Newton-Raphson logit is fitted to the blended data. Fits and
 * expanded utilities are averaged over the solutions and stored per respondent in _utilitiesFile,
 * which GetUtilities reads afterwards. Instances come only from the static Estimate, which must
 * succeed before GetUtilities is used; the report grid gets one row per respondent per solution
 * plus a timing line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;
using BRASATEC.Analysis.HB;
using BRASATEC.Data.HB;
using System.Diagnostics;

namespace BRASATEC.Analysis.CBC
{
    public class EnsembleEmpiricalBayes : IEmpiricalBayesUtilities
    {
        #region Structures and internal classes

        /// <summary>
        /// Fits one respondent's multinomial logit by Newton-Raphson with a backtracking line
        /// search, keeping every trial vector within the supplied constraints. A new instance is
        /// made for each respondent and solution, and Estimate overwrites all its fields.
        /// </summary>
        class Individual
        {
            BuildRespondent _respondent;
            IEmpiricalBayesDataProvider _provider;
            ConstraintAlgorithm _constraints;

            // Temporary values that are reused at multiple points to save processing time. 
            double [][] _covariances;
            /// <summary>
            /// Log-likelihood when every alternative has an equal share, the sum over tasks of
            /// -ln(alternative count). It seeds the search and is the baseline for the fit ratio.
            /// </summary>
            double _nullLogLikelihood;

            /// <summary>
            /// Returns Success, IllConditioned or DidNotConverge. Through the ref arguments it
            /// passes back the fit ratio and the utilities expanded from coded to full form, and it
            /// writes one report row for the respondent.
            /// </summary>
            public LogitResult Estimate(BuildRespondent resp, IEmpiricalBayesDataProvider provider, IEnumerable<Constraint> constraints, IEmpiricalBayesProgress progress, IReportGrid reportgrid, ref double dFit, ref double [] adFinalUtilities)
            {
                LogitResult result = LogitResult.Success;

                try
                {
                    _respondent = resp;
                    _provider = provider;

                    // Constraints are built for effects coding, matching the coding the latent
                    // class adapter reports and the utility count uses.
                    _constraints = ConstraintAlgorithm.CreateConstraintAlgorithm(constraints, VariableCodingMethod.Effects, _provider.AttributeModel, _provider.VariableCount);
                    _constraints.TyingOffsetValue = .01;

                    Initialize();

                    // The search starts from all-zero coded utilities, passed through the
                    // constraints first so the start point obeys them.
                    var adUtilities = new double[_provider.VariableCount];
                    adUtilities = _constraints.Constrain(adUtilities);

                    var placeholder = new double[_provider.VariableCount];
                    var steps = new double[_provider.VariableCount];

                    // Both trackers start at the equal-share log-likelihood, so the first accepted
                    // step has to beat equal shares.
                    var lastloglikelihood = _nullLogLikelihood;
                    var loglikelihood = _nullLogLikelihood;

                    int iter = 0;

                    for (iter = 0; iter < _provider.MaxIterations; iter++)
                    {
                        // Newton direction from the gradient and the inverted information matrix
                        // at the current utilities.
                        steps = NewtonRhapson(adUtilities);
                        var stepsize = 1.0;
                        // Tries the full step first, then shrinks it by 10% until the
                        // log-likelihood rises: trial sizes 1, 0.9, 0.81 and so on, giving up
                        // after about 88 tries once the size falls to .0001 or below. The first
                        // improving trial is copied into adUtilities.
                        while (stepsize > .0001)
                        {
                            for (int i = 0; i < _provider.VariableCount; i++)
                                placeholder[i] = adUtilities[i] + stepsize * steps[i];

                            // Each trial is constrained, not just the result, so every accepted
                            // vector is feasible.
                            placeholder = _constraints.Constrain(placeholder);

                            var ll = ComputeLogLikelihood(placeholder);

                            if (ll > loglikelihood)
                            {
                                loglikelihood = ll;
                                placeholder.CopyTo(adUtilities, 0);
                                break;
                            }

                            stepsize *= .9;
                        }

                        // If no trial improved on the first iteration, the smallest tried vector
                        // is kept and the loop ends. On later iterations a failed search leaves
                        // the log-likelihood unchanged, so the convergence test below stops the
                        // loop whenever ConvergenceLimit is positive.
                        if (stepsize < .0001 && iter == 0)
                        {
                            adUtilities = (double[])placeholder.Clone();
                            break;
                        }

                        // Root likelihood, the geometric mean of per-task fit: a log-likelihood of
                        // -6.93 over 5 tasks gives exp(-1.386) = 0.25. Infinities are clamped to
                        // double.MaxValue.
                        var rlh = Math.Exp(loglikelihood / _respondent.Tasks.Length);
                        if (double.IsPositiveInfinity(rlh) || double.IsNegativeInfinity(rlh)) rlh = double.MaxValue;

                        Trace.WriteLine(string.Format("Resp {2} Iteration {0}  Log-likelihood = {1}", iter + 1, loglikelihood, resp.ID));

                        // Stops when one iteration gains less than ConvergenceLimit in
                        // log-likelihood.
                        if (loglikelihood - lastloglikelihood < _provider.ConvergenceLimit)
                        {
                            Trace.WriteLine(string.Format("EB: Respondent {0} converged.", resp.ID));
                            break;
                        }
                        else
                            lastloglikelihood = loglikelihood;

                        // A root likelihood this close to 1 is a near-perfect fit, so iteration
                        // stops.
                        if (rlh > .99999)
                        {
                            break;
                        }

                        // Stops once any value of the last trial vector exceeds ParameterCutoff in
                        // absolute value.
                        if (placeholder.Any(d => Math.Abs(d) > _provider.ParameterCutoff))
                        {
                            Trace.WriteLine(string.Format("EB: Respondent {0} broke out because of a parameter greater than {1}", resp.ID, _provider.ParameterCutoff));
                            break;
                        }

                        // Cancellation is checked once per iteration and surfaces as
                        // OperationCanceledException.
                        if (progress != null && progress.CheckForCancel())
                            throw new OperationCanceledException();
                    }

                    // Covariances are computed at the final utilities; needing a ridge there marks
                    // the respondent IllConditioned.
                    if (ComputeCovariances(adUtilities))
                    {
                        result = LogitResult.IllConditioned;
                        Trace.WriteLine(string.Format("EB: Respondent {0} is ill-conditioned", resp.ID));
                    }

                    // iter reaches MaxIterations only when no break fired, and this result then
                    // overrides IllConditioned.
                    if (iter >= _provider.MaxIterations)
                        result = LogitResult.DidNotConverge;

                    // Fit is the share of the null log-likelihood recovered. For example, 10
                    // four-alternative tasks give a null of -13.86, and a final -6.93 gives
                    // (-13.86 + 6.93) / -13.86 = 0.5.
                    dFit = (_nullLogLikelihood - loglikelihood) / _nullLogLikelihood;
                    adFinalUtilities = EffectsCodingHelpers.Expand(adUtilities, _provider.AttributeModel, _provider.NoneOption != ChoiceTaskNoneOption.None);
                    
                    var respid = resp.ID;
                    // The asterisk ties this row to the ridge footnote written after all
                    // respondents.
                    if (result == LogitResult.IllConditioned) respid += "*";
                    reportgrid.Write(respid,       ReportGridAlignment.Left,  ReportGridFontStyle.None, ReportGridCellStyles.Monospace);
                    reportgrid.Write(dFit,         ReportGridAlignment.Right, ReportGridFontStyle.None, ReportGridCellStyles.Monospace);
                    reportgrid.Write(loglikelihood, ReportGridAlignment.Right, ReportGridFontStyle.None, ReportGridCellStyles.Monospace);

                    reportgrid.LineFeed(1);

                    Trace.WriteLine(string.Format("EB: Respondent {0} finished in {1} iterations.", resp.ID, iter + 1));
                }
                catch
                {
                    throw;
                }
                return result;
            }

            /// <summary>
            /// Resets per-respondent state: the null log-likelihood and a square covariance matrix
            /// of VariableCount size. It must run before any likelihood or covariance call.
            /// </summary>
            private void Initialize()
            {
                _nullLogLikelihood = 0;
                foreach (var t in _respondent.Tasks)
                {
                    _nullLogLikelihood -= Math.Log(t.Y.Length);
                }
                _covariances = CollectionExtensions.AllocateMatrix<double>(_provider.VariableCount);
            }

            #region Newton-Rhapson Estimation

            /// <summary>
            /// Calculates the steps for the next iteration of a Newton-Raphson loglikelihood estimation.
            /// </summary>
            /// <param name="utilities">The fitted utility vector.</param>
            private double[] NewtonRhapson(double[] utilities)
            {
                var gradient = ComputeGradient(utilities);
                var hessian = ComputeHessian(utilities);
                // ComputeHessian returns the inverse of the information matrix, so this product is
                // the ascent step: inverse information times gradient.
                var steps = MatrixMath.Multiply(hessian, gradient);
                return steps;
            }

            /// <summary>
            /// Computes the derivative of the log-likelihood with respect to the parameters.
            /// </summary>
            /// <param name="utilities">The current parameter estimates.</param>
            private double[] ComputeGradient(double[] utilities)
            {
                var result = new double[_provider.VariableCount];

                for (int t = 0; t < _respondent.Tasks.Length; t++)
                {
                    // Each task adds X transposed times (observed minus predicted shares), the
                    // score of the logit log-likelihood.
                    var design = (_respondent.Tasks[t].X).Copy();
                    var outcomes = (double[])_respondent.Tasks[t].Y.Clone();

                    var yhat = MatrixMath.Multiply(design, utilities).Select(x => Math.Exp(x)).ToArray();
                    yhat = yhat.Select(x => x / yhat.Sum()).ToArray();

                    for (int alt = 0; alt < outcomes.Length; alt++)
                    {
                        var diff = outcomes[alt] - yhat[alt];
                        for (int v = 0; v < _provider.VariableCount; v++)
                            result[v] += diff * design[alt, v];
                    }
                }
                return result;
            }

            /// <summary>
            /// Computes the second derivative of the log-likelihood with respect to the parameters, evaluated at the current parameter estimates.
            /// </summary>
            /// <param name="utilities">The current parameter estimates.</param>
            private double[][] ComputeHessian(double[] utilities)
            {
                var dblHessian = CollectionExtensions.AllocateMatrix<double>(_provider.VariableCount);
                for (int t = 0; t < _respondent.Tasks.Length; t++)
                {
                    var design = (_respondent.Tasks[t].X).Copy();
                    var outcomes = (double[])_respondent.Tasks[t].Y.Clone();

                    var yhat = MatrixMath.Multiply(design, utilities).Select(x => Math.Exp(x)).ToArray();
                    yhat = yhat.Select(x => x / yhat.Sum()).ToArray();
                    // transposedDesign holds p transposed times X, the share-weighted mean of the
                    // design rows, which the next loop subtracts from every row.
                    var transposedDesign = MatrixMath.Multiply(yhat, design);

                    for (int i = 0; i < outcomes.Length; i++)
                        for (int v = 0; v < _provider.VariableCount; v++)
                            design[i, v] -= transposedDesign[v];
                    
                    // Accumulates the sum over alternatives of p_i times d_i d_i transposed on the
                    // centered rows, which is the information matrix, the negative of the
                    // log-likelihood's second derivative.
                    for (int i = 0; i < outcomes.Length; i++)
                    {
                        var t1 = yhat[i];
                        for (int v1 = 0; v1 < _provider.VariableCount; v1++)
                        {
                            var t3 = t1 * design[i, v1];
                            for (int v2 = 0; v2 < _provider.VariableCount; v2++)
                                dblHessian[v1][v2] += design[i, v2] * t3;
                        }

                    }
                }
                // Returns the inverse rather than the matrix itself; NewtonRhapson and
                // ComputeCovariances both rely on that.
                return MatrixMath.Inverse(dblHessian);
            }

            #endregion

            #region Log-likelihood Calculations

            /// <summary>
            /// Returns true when a ridge was needed: while the determinant stays below 1e-10,
            /// 0.00001 is added to each diagonal entry, at most 10000 times.
            /// </summary>
            private bool ComputeCovariances(double[] adUtilities)
            {
                bool bSingularMatrix = false;

                _covariances = MatrixMath.Inverse(ComputeHessian(adUtilities));
                for (int it = 0; it < 10000; it++)
                {
                    if (!(MatrixMath.Determinant(_covariances) < 1e-10)) break;

                    bSingularMatrix = true;
                    for (int v = 0; v < _provider.VariableCount; v++)
                        _covariances[v][v] += 0.00001;
                }
                // ComputeHessian returns an inverted matrix, which is inverted back above, so the
                // ridge is applied to the Hessian itself and this inversion gives the covariances.
                _covariances = MatrixMath.Inverse(_covariances);
                return bSingularMatrix;
            }

            /// <summary>
            /// Sums the task log-likelihoods for a candidate vector; this is the objective the line
            /// search compares.
            /// </summary>
            private double ComputeLogLikelihood(double[] adUtilities)
            {
                double dLogLikelihood = 0;
                for (int t = 0; t < _respondent.Tasks.Length; t++)
                    dLogLikelihood += ComputeTaskLogLikelihood(_respondent.Tasks[t].X, _respondent.Tasks[t].Y, adUtilities);
                return dLogLikelihood;
            }

            private double ComputeTaskLogLikelihood(double[,] aadX, double[] adY, double[] adBetas)
            {
                int cAlts = aadX.RowCount();

                double[] dblExps = MatrixMath.Multiply(aadX, adBetas);
                // Subtracting the largest utility keeps Math.Exp from overflowing. The shift
                // cancels in the result only when adY sums to 1, which the caller's
                // renormalization of Y provides.
                var maxp = dblExps.Max();
                for (int i = 0; i < cAlts; i++)
                    dblExps[i] -= maxp;
                double denom = 0;
                double numer = 1;
                for (int i = 0; i < cAlts; i++)
                {
                    var e = Math.Exp(dblExps[i]);
                    // Raising each exponential to its share makes the log equal the sum of y_i
                    // times log p_i when Y sums to 1, so fractional blended shares are handled
                    // directly.
                    numer *= Math.Pow(e, adY[i]);
                    denom += e;
                }
                return Math.Log(numer / denom);
            }

            #endregion
        }

        /// <summary>
        /// Presents the empirical Bayes settings to the latent class step. Parallelism, group sizes
        /// and constraints pass through, while replications, iterations, the convergence limit,
        /// scale constraints and the seed are fixed at 1, 10, .1, true and 1.
        /// </summary>
        class LCSettingsAdapter : ILatentClassSettings
        {
            IEmpiricalBayesSettings _ebsettings;
            public LCSettingsAdapter(IEmpiricalBayesSettings ebsettings)
            {
                _ebsettings = ebsettings;
            }

            public int MaxDegreeOfParallelism
            {
                get { return _ebsettings.MaxDegreeOfParallelism; }
            }

            public int[] SolutionGroupSizes
            {
                get { return _ebsettings.SolutionGroupSizes; }
            }

            public int ReplicationCount
            {
                get { return 1; }
            }

            public int MaxIterations
            {
                get { return 10; }
            }

            public double ConvergenceLimit
            {
                get { return .1; }
            }

            public IEnumerable<Constraint> Constraints
            {
                get { return _ebsettings.Constraints; }
            }

            public bool UseScaleConstraints
            {
                get { return true; }
            }

            public int RandomSeed
            {
                get { return 1; }
            }
        }

        /// <summary>
        /// Forwards progress calls to the empirical Bayes progress object; HideProgress does
        /// nothing.
        /// </summary>
        class LCProgressAdapter : ILatentClassProgress
        {
            IEmpiricalBayesProgress _progress;
            public LCProgressAdapter(IEmpiricalBayesProgress progress)
            {
                _progress = progress;
            }

            public void ShowProgress()
            {
                _progress.ShowProgress();
            }

            public void AddMessage(string strText, double dProgress)
            {
                _progress.AddMessage(strText, dProgress);
            }

            public bool CheckForCancel()
            {
                return _progress.CheckForCancel();
            }

            public void HideProgress()
            {
            }
        }

        /// <summary>
        /// Exposes the empirical Bayes data to the latent class step, always reporting effects
        /// coding so the class solutions share the coding of the individual fits.
        /// </summary>
        class LCDataProviderAdapter : ILatentClassDataProvider
        {
            IEmpiricalBayesDataProvider _provider;
            public LCDataProviderAdapter(IEmpiricalBayesDataProvider provider)
            {
                _provider = provider;
            }

            public IAttributeModel AttributeModel
            {
                get { return _provider.AttributeModel; }
            }

            public ChoiceTaskNoneOption NoneOption
            {
                get { return _provider.NoneOption; }
            }

            public VariableCodingMethod VariableCoding
            {
                get { return VariableCodingMethod.Effects; }
            }

            public int RespondentCount
            {
                get { return _provider.RespondentCount; }
            }
            public BuildRespondent GetRespondent(int idx)
            {
                return _provider.GetRespondent(idx);
            }
        }
        #endregion

        #region Private Members
        /// <summary>
        /// Number of expanded effects-coded utilities, including the none option when present. It
        /// sizes the stored rows and the averaging buffer.
        /// </summary>
        int _utilCount;
        /// <summary>
        /// Holds one row per respondent with a single draw, storing the averaged fit and utilities.
        /// </summary>
        ICumulativeDraws _utilitiesFile;

        #endregion

        #region Constructors/Destructors

        /// <summary>
        /// Private so instances come only through the static Estimate.
        /// </summary>
        private EnsembleEmpiricalBayes()
        {
        }
        /// <summary>
        /// Disposes the utilities store when the object is finalized.
        /// </summary>
        ~EnsembleEmpiricalBayes()
        {
            if (_utilitiesFile != null)
            {
                ((IDisposable)_utilitiesFile).Dispose();
                _utilitiesFile = null;
            }
        }

        #endregion

        #region Static Interface

        /// <summary>
        /// Hands back the instance only on Success. For Canceled the ref argument is set to null,
        /// and other exceptions propagate to the caller.
        /// </summary>
        public static LogitResult Estimate(IEmpiricalBayesDataProvider provider, IEmpiricalBayesProgress progress, IReportGrid reportgrid, ref IEmpiricalBayesUtilities utilities)
        {
            var eb = new EnsembleEmpiricalBayes();
            var result = eb.Estimate(provider, progress, reportgrid);
            if (result == LogitResult.Success)
                utilities = eb;
            else
                utilities = null;
            return result;
        }
#endregion

        #region Private Methods

        /// <summary>
        /// Launches the estimation process.
        /// </summary>
        /// <returns>The result of the estimation.</returns>
        private LogitResult Estimate(IEmpiricalBayesDataProvider provider, IEmpiricalBayesProgress progress, IReportGrid reportgrid)
        {
            if (progress != null)
                progress.ShowProgress();

            LogitResult result = LogitResult.Success;

            // A ReportGridData is created when no grid is given, so later writes need no null
            // checks.
            if (reportgrid == null)
                reportgrid = new ReportGridData();

            try
            {
                reportgrid.BeginWriting(false, "");

                #region Compute Aggregate Solutions

                if (progress != null)
                    progress.AddMessage(@"Estimating aggregate solutions...", 0.0);

                ILatentClassResults lcresults = null;
                // The provider object also serves as the settings source, and no progress object
                // is passed to the latent class step.
                LatentClassResult lcr = LatentClass.Estimate(new LCDataProviderAdapter(provider), new LCSettingsAdapter(provider), null, ref lcresults);
                if (lcr.Status == LatentClassResultStatus.Failure) throw new InvalidOperationException("An error occurred computing the latent class solutions: " + lcr.Error);
                if (lcr.Status == LatentClassResultStatus.Canceled) throw new OperationCanceledException();

                var solutions = new List<LatentClassSolutionInfo>();
                // Keeps the best replication for each group size, so the ensemble has one member
                // per entry in SolutionGroupSizes.
                foreach (var tscount in lcresults.SolutionGroupSizes)
                    solutions.Add(lcresults.GetBestReplication(tscount));
                #endregion
                
                reportgrid.AddTab("Individual Results");

                reportgrid.Write("Respondent", ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.Monospace | ReportGridCellStyles.Border);
                reportgrid.Write("Fit", ReportGridAlignment.Right, ReportGridFontStyle.Bold, ReportGridCellStyles.Monospace | ReportGridCellStyles.Border);
                reportgrid.Write("Log-likelihood", ReportGridAlignment.Right, ReportGridFontStyle.Bold, ReportGridCellStyles.Monospace | ReportGridCellStyles.Border);
                reportgrid.LineFeed(1);

                // RespondentCount, _utilCount and the store are set before the loop; GetUtilities
                // relies on them afterwards.
                RespondentCount = provider.RespondentCount;
                _utilCount = provider.AttributeModel.GetCodedParameterCount(VariableCodingMethod.Effects, true, provider.NoneOption != ChoiceTaskNoneOption.None);
                _utilitiesFile = CumulativeDraws.Create(provider.RespondentCount, 1, _utilCount);

                var estimationstart = DateTime.Now;

                #region Main loop
                if (progress != null)
                    progress.AddMessage(@"Estimating individual utilities...", 0.0);

                // Becomes true if any respondent under any solution needed a ridge, which triggers
                // the footnote.
                var cSingularMatrix = false;

                for (int respidx = 0; respidx < provider.RespondentCount; respidx++)
                {
                    if (progress != null)
                        progress.AddMessage(string.Format("Estimating respondent {0} of {1}...", respidx + 1, provider.RespondentCount), (double)respidx / provider.RespondentCount);

                    var respinfo = provider.GetRespondent(respidx);

                    var stackedRatings = provider.GetRespondentRatings(respidx);
                    var constraints = new List<Constraint>();
                    
                    // Each respondent's constraints are the shared constraints plus ordering
                    // constraints derived from that respondent's level ratings.
                    if (provider.Constraints != null && provider.Constraints.Count() > 0)
                        constraints.AddRange(provider.Constraints);

                    constraints.AddRange(ConvertRatingsToConstraints(stackedRatings, provider.AttributeModel));

                    var adIndUtilities = new double[_utilCount];
                    double fit = 0;
                    
                    foreach (var t in solutions)
                    {
                        // Generate probabilities for each of the tasks
                        // collapse down the utillities once.
                        var dataset = respinfo.Clone();
                        // The respondent's class membership probabilities times the class utility
                        // matrix give a membership-weighted utility vector. It is compressed back
                        // to coded form to match the design matrices.
                        var utilities = EffectsCodingHelpers.Compress(MatrixMath.Multiply(t.Probabilities[respidx], t.Solutions), provider.AttributeModel, provider.NoneOption != ChoiceTaskNoneOption.None); 
                        for (int ss = 0; ss < dataset.Tasks.Length; ss++)
                        {
                            var yhat = CBCLinearAlgebraHelpers.ComputeYHat(dataset.Tasks[ss].X, utilities);
                            if (yhat.Any(s => double.IsNaN(s))) { Trace.WriteLine("shares: " + yhat.FormatString()); throw new Exception("An error has occurred in computing the shares.  The absolute magnitude of the product utilities is outside the capability of this estimation method.  Please contact Contoso Labs for more information."); }
                            // Observed Y is scaled to sum to 1, blended with the predicted shares
                            // weighted by Lambda, and renormalized. For example, Y = [1,0,0],
                            // shares [.5,.3,.2] and Lambda 1 give [1.5,.3,.2], then [.75,.15,.1].
                            var sum = dataset.Tasks[ss].Y.Sum();
                            var pi = dataset.Tasks[ss].Y.Select(y => y / sum).ToArray();
                            for (int i = 0; i < dataset.Tasks[ss].Y.Length; i++)
                            {
                                dataset.Tasks[ss].Y[i] = pi[i] + provider.Lambda * yhat[i];
                            }
                            sum = dataset.Tasks[ss].Y.Sum();
                            dataset.Tasks[ss].Y = dataset.Tasks[ss].Y.Select(y => y / sum).ToArray();
                        }

                        // Estimate 
                        var idata = new Individual();
                        double dFit = 0;
                        double[] adUtilities = null;
                        // Each solution's fit writes its own report row, so a respondent gets one
                        // row per solution.
                        cSingularMatrix |= idata.Estimate(dataset, provider, constraints, progress, reportgrid, ref dFit, ref adUtilities) == LogitResult.IllConditioned;
                        // Expanded utilities and fits are summed here and divided by the solution
                        // count below; three group sizes give an equal-weight mean of three fits.
                        for (int v = 0; v < _utilCount; v++)
                            adIndUtilities[v] += (adUtilities[v]);
                        fit += dFit;
                    }

                    for (int v = 0; v < _utilCount; v++)
                        adIndUtilities[v] /= solutions.Count();

                    // Stored as draw 0 for this respondent, with the mean fit.
                    _utilitiesFile.Set(respidx, 0, fit / solutions.Count(), adIndUtilities);

                    if (progress != null && progress.CheckForCancel())
                        throw new OperationCanceledException();
                }

                reportgrid.LineFeed(1);
                
                var estimationtime = DateTime.Now - estimationstart;
                
                reportgrid.Write(string.Format("Time to estimate individual utilities was {0}", estimationtime.ToHourlyTimeString()), ReportGridAlignment.Left, ReportGridFontStyle.None, ReportGridCellStyles.SpanAll);

                if (cSingularMatrix)
                {
                    reportgrid.LineFeed(2);
                    reportgrid.Write("* Respondent data was ill-conditioned and a ridge adjustment was performed.", ReportGridAlignment.Left, ReportGridFontStyle.None, ReportGridCellStyles.SpanAll);
                }

                #endregion
            }
            catch (OperationCanceledException)
            {
                // Cancellation from either the latent class step or the loop ends with Canceled
                // rather than an exception.
                result = LogitResult.Canceled;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                throw;
            }
            finally
            {
                // Runs on every exit path, so the grid is closed even after a failure or cancel.
                reportgrid.FinishedWriting();
            }

            return result;
        }

        /// <summary>
        /// For each attribute, groups its levels by nonzero rating and links every level of one
        /// rating to every level of the next lower rating, with the higher-rated level passed first
        /// and 1-based numbers. Zero ratings are skipped. For example, ratings [3,0,1,3] give level
        /// pairs (1,3) and (4,3).
        /// </summary>
        IEnumerable<Constraint> ConvertRatingsToConstraints(double[][] aadLevelRatings, IAttributeInfo attinfo)
        {
            var outconstraints = new List<Constraint>();
            for (int attidx = 0; attidx < attinfo.AttributeCount; attidx++)
            {
                // aadLevelRatings needs a row for each attribute, indexed by level.
                var ratings = aadLevelRatings[attidx];
                var prefMap = new Dictionary<double, List<int>>();
                foreach (var pref in ratings.Distinct().Where(d=> d != 0))
                {
                    prefMap[pref] = ratings.IndicesOf(d => d == pref).ToList();
                }
                var prefsSorted = prefMap.Keys.OrderByDescending(d => d).ToArray();
                for (int i = 0; i < prefsSorted.Length - 1; i++)
                {
                    foreach (var p0 in prefMap[prefsSorted[i]])
                    {
                        foreach (var p1 in prefMap[prefsSorted[i+1]])
                        {
                            outconstraints.Add(new LevelConstraint(attidx + 1, p0 + 1, p1 + 1));
                        }    
                    }
                }
            }
            return outconstraints;
        }
#endregion

        #region IEmpiricalBayesUtilities

        public int RespondentCount { get; private set; }

        /// <summary>
        /// idx is a respondent index below RespondentCount, and results exist only after a
        /// successful Estimate has filled the store.
        /// </summary>
        public void GetUtilities(int idx, ref double dFit, ref double[] adUtilities)
        {
            if (adUtilities == null)
            {
                adUtilities = new double[_utilCount];
            }
            // The ref parameter overwrites adUtilities, so the array allocated above may be
            // replaced.
            _utilitiesFile.Get(idx, 0, ref dFit, ref adUtilities);
        }
        #endregion


    }
}
