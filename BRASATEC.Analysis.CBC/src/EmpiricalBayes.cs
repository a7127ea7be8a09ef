/*
 * Estimates per-respondent choice-model utilities in two stages. First comes a weighted aggregate
 * multinomial logit over all respondents. Then each respondent gets its own logit, fitted to its
 * task responses after they are blended toward the aggregate model's predicted shares. Both stages
 * use the same Newton-Raphson loop: ComputeGradient builds a Newton step from the gradient and the
 * inverted information matrix, a constraint algorithm projects each trial point, and
 * ComputeLogLikelihood decides whether the step is kept. The aggregate stage must finish first
 * because its coded FinalUtilities supply the shares mixed into each respondent's tasks. Each
 * respondent's fit and expanded utilities go into a CumulativeDraws store, which GetUtilities
 * reads back and the finalizer disposes.
 */
using BRASATEC.Analysis.HB;
using BRASATEC.Data;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace BRASATEC.Analysis.CBC
{
    /// <summary>
    /// Computes the individual respondent utilities using Choice Model estimation.
    /// </summary>
    /// <remarks>
    /// This algorithm uses a Newton-Raphson optimization procedure.  An aggregate
    /// solution is estimated first; each respondent's choices are then blended with
    /// the shares predicted by the aggregate solution before the respondent is estimated.
    /// </remarks>
    public class EmpiricalBayes : IEmpiricalBayesUtilities
    {
        /// <summary>
        /// Estimates the individual utilities from the specified data.
        /// </summary>
        /// <param name="provider">The provider.</param>
        /// <param name="progress">The progress.</param>
        /// <param name="reportgrid">The reportgrid.</param>
        /// <param name="utilities">The estimated utilities.</param>
        public static LogitResult Estimate (IEmpiricalBayesDataProvider provider, IEmpiricalBayesProgress progress, IReportGrid reportgrid, ref IEmpiricalBayesUtilities utilities)
        {
            // A fresh instance owns the results store; it is handed to the caller through
            // utilities only when the run succeeds.
            var eb = new EmpiricalBayes ();
            var result = eb.Estimate (provider, progress, reportgrid);
            // The instance method returns only Success or Canceled, or throws, so utilities is
            // assigned unless the run was canceled; otherwise the caller receives null, the
            // default for an interface type.
            if (result == LogitResult.Success)
            {
                utilities = eb;
                return result;
            }

            utilities = default (IEmpiricalBayesUtilities);
            return result;
        }

        /// <summary>
        /// Runs the aggregate stage, then estimates every respondent in index order, blending each
        /// task's responses with the aggregate shares before calling Individual.Estimate.
        /// Cancellation from either stage becomes LogitResult.Canceled, other exceptions propagate,
        /// and the report grid is closed in the finally block either way. Aggregate results other
        /// than Canceled, such as DidNotConverge or IllConditioned, do not stop the run.
        /// </summary>
        private LogitResult Estimate(IEmpiricalBayesDataProvider provider, IEmpiricalBayesProgress progress, IReportGrid reportgrid)
        {
            progress.ShowProgress ();
            var result = LogitResult.Success;
            // Without a caller-supplied grid, output goes to a local ReportGridData, so the many
            // Write calls below need no null checks.
            if (reportgrid == null)
            {
                reportgrid = new ReportGridData ();
            }

            try
            {
                // Paired with FinishedWriting in the finally block, which runs whether estimation
                // completes, is canceled or throws.
                reportgrid.BeginWriting (false);
                var aggregate = new Aggregate ();
                if (aggregate.Estimate (provider, progress, reportgrid) == LogitResult.Canceled)
                {
                    throw new OperationCanceledException ();
                }

                // These are coded, not expanded, utilities, so they multiply directly with each
                // task's coded design matrix X below.
                var adAggUtilities = aggregate.FinalUtilities;
                reportgrid.AddTab ("Individual Results");
                reportgrid.Write ("Respondent", ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.Border | ReportGridCellStyles.AlternatingRow);
                reportgrid.Write ("Fit", ReportGridAlignment.Right, ReportGridFontStyle.Bold, ReportGridCellStyles.Border | ReportGridCellStyles.AlternatingRow);
                reportgrid.Write ("Log-likelihood", ReportGridAlignment.Right, ReportGridFontStyle.Bold, ReportGridCellStyles.Border | ReportGridCellStyles.AlternatingRow);
                reportgrid.LineFeed ();

                RespondentCount = provider.RespondentCount;
                // The slot size is the expanded utility count the individual step stores, and
                // GetUtilities allocates to this size when handed a null array.
                _utilCount = provider.AttributeModel.GetCodedParameterCount (VariableCodingMethod.Effects, true, provider.NoneOption != ChoiceTaskNoneOption.None);
                // One slot per respondent with one draw each; slot i receives respondent i's fit
                // and expanded utilities.
                _utilitiesFile = CumulativeDraws.Create (provider.RespondentCount, 1, _utilCount);
                var start = DateTime.Now;
                progress.AddMessage ("Estimating individual utilities...", 0);
                // Set once any respondent reports IllConditioned and never cleared, so a single
                // such respondent is enough to add the footnote at the end.
                var bIllConditioned = false;
                for (var i = 0; i < provider.RespondentCount; ++i)
                {
                    progress.AddMessage (string.Format ("Estimating respondent {0} of {1}...", i + 1, provider.RespondentCount), (double)i / provider.RespondentCount);
                    var resp = provider.GetRespondent (i);
                    var aadLevelRatings = provider.GetRespondentRatings (i);
                    // Built anew for each respondent: the provider's shared constraints plus order
                    // constraints derived from this respondent's own level ratings.
                    var constraints = new List<Constraint> ();
                    if ((provider.Constraints != null) && (provider.Constraints.Count () > 0))
                    {
                        constraints.AddRange (provider.Constraints);
                    }

                    constraints.AddRange (ConvertRatingsToConstraints (aadLevelRatings, provider.AttributeModel));
                    // Blends each task's observed responses with the aggregate predictions: shares
                    // p_k = exp(x_k·b) / Σ exp(x·b), the observed Y is scaled to shares, Lambda·p
                    // is added, and the sum is scaled to one again. Example: Y = [1, 0, 0], p =
                    // [0.5, 0.3, 0.2] and Lambda = 0.5 give [1.25, 0.15, 0.1], which sums to 1.5,
                    // so Y becomes about [0.833, 0.1, 0.067].
                    for (var j = 0; j < resp.Tasks.Length; ++j)
                    {
                        var probs = MatrixMath.Multiply (resp.Tasks[j].X, adAggUtilities).Select (d => Math.Exp (d)).ToArray ();
                        var totProb = probs.Sum ();
                        probs = probs.Select (s => s / totProb).ToArray ();
                        // These exponentials are not shifted by their maximum, so an overflow to
                        // infinity divided by an infinite total gives NaN; that is what this check
                        // catches.
                        if (probs.Any (s => double.IsNaN (s)))
                        {
                            Trace.WriteLine ("shares: " + probs.FormatString ());
                            throw new Exception ("An error has occurred in computing the shares.  The absolute magnitude of the product utilities is outside the capability of this estimation method.  Please contact Contoso Analytics for more information.");
                        }

                        // Y is first divided by its own total so that a task with several counted
                        // choices blends on the same share scale as a single-choice task.
                        totProb = resp.Tasks[j].Y.Sum ();
                        var m_y = resp.Tasks[j].Y.Select (y => y / totProb).ToArray ();
                        for (var k = 0; k < resp.Tasks[j].Y.Length; ++k)
                        {
                            resp.Tasks[j].Y[k] = m_y[k] + provider.Lambda * probs[k];
                        }

                        // The second division makes each blended Y sum to one again; with Lambda =
                        // 0 the result equals the observed shares.
                        totProb = resp.Tasks[j].Y.Sum ();
                        resp.Tasks[j].Y = resp.Tasks[j].Y.Select (y => y / totProb).ToArray ();
                    }

                    // A new Individual per respondent, so no iterate, matrix or log-likelihood
                    // carries over from one respondent to the next.
                    var indiv = new Individual ();
                    double fit;
                    double[] utils = null;
                    // Only IllConditioned is taken from the respondent's result; a respondent that
                    // ends DidNotConverge still has its utilities stored.
                    bIllConditioned |= indiv.Estimate (resp, provider, constraints, progress, reportgrid, out fit, out utils) == LogitResult.IllConditioned;
                    _utilitiesFile.Set (i, 0, fit, utils);
                    // Cancellation is checked between respondents, after the current respondent
                    // has been stored.
                    if (progress.CheckForCancel ())
                    {
                        throw new OperationCanceledException ();
                    }
                }

                reportgrid.LineFeed ();
                var elapsed = DateTime.Now - start;
                reportgrid.Write ($"Time to estimate individual utilities was {elapsed.ToHourlyTimeString ()}", ReportGridAlignment.Left, ReportGridFontStyle.Regular);
                // This footnote explains the asterisk that Individual.Estimate appends to
                // ill-conditioned respondent labels.
                if (bIllConditioned)
                {
                    reportgrid.LineFeed (2);
                    reportgrid.Write ("* Respondent data was ill-conditioned and a ridge adjustment was performed.", ReportGridAlignment.Left, ReportGridFontStyle.Regular);
                }
            }
            catch (OperationCanceledException)
            {
                result = LogitResult.Canceled;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                reportgrid.FinishedWriting ();
            }

            return result;
        }

        /// <summary>
        /// Turns each attribute's level ratings into pairwise level constraints. Levels rated zero
        /// are left out; the rest are grouped by equal rating, distinct ratings are sorted from
        /// highest to lowest, and every level in one group is paired with every level in the next
        /// lower group, passing one-based attribute and level numbers with the higher-rated level
        /// first. Only neighbouring groups are paired. Example: ratings [3, 0, 1, 3] for attribute
        /// 0 give groups 3 → {0, 3} and 1 → {2}, producing (1, 1, 3) and (1, 4, 3).
        /// </summary>
        private IEnumerable<Constraint> ConvertRatingsToConstraints(double[][] aadLevelRatings, IAttributeInfo attinfo)
        {
            var constraints = new List<Constraint> ();
            for (var attrIndex = 0; attrIndex < attinfo.AttributeCount; ++attrIndex)
            {
                // The ratings are indexed by attribute, then by zero-based level within that
                // attribute.
                var lvlRatings = aadLevelRatings[attrIndex];
                var ratingGroups = new Dictionary<double, List<int>> ();
                foreach (var rating in lvlRatings.Distinct ().Where (d => d != 0))
                {
                    ratingGroups[rating] = lvlRatings.IndicesOf (d => d == rating).ToList ();
                }

                var ratings = ratingGroups.Keys.OrderByDescending (d => d).ToArray ();
                // Stops at Length - 1 because each step pairs ratings[k] with ratings[k + 1];
                // fewer than two distinct nonzero ratings add no constraint for this attribute.
                for (var k = 0; k < ratings.Length - 1; ++k)
                {
                    foreach (var lvl1 in ratingGroups[ratings[k]])
                    {
                        foreach (var lvl2 in ratingGroups[ratings[k + 1]])
                        {
                            constraints.Add (new LevelConstraint (attrIndex + 1, lvl1 + 1, lvl2 + 1));
                        }
                    }
                }
            }

            return constraints;
        }

        /// <summary>
        /// Gets the number of respondents.
        /// </summary>
        public int RespondentCount { get; private set; }

        /// <summary>
        /// Gets an individual's utilities.
        /// </summary>
        /// <param name="idx">The index of the requested respondent.</param>
        /// <param name="dFit">The respondent's fit.</param>
        /// <param name="adUtilities">The respondent's utilities in expanded format.</param>
        public void GetUtilities(int idx, ref double dFit, ref double[] adUtilities)
        {
            // A null array is replaced by one of the expanded utility size before the store fills
            // it; a non-null array is passed through as given.
            if (adUtilities == null)
            {
                adUtilities = new double[_utilCount];
            }

            _utilitiesFile.Get (idx, 0, ref dFit, ref adUtilities);
        }

        private EmpiricalBayes()
        {
        }

        /// <summary>
        /// Releases the results store when the garbage collector finalizes this instance; until
        /// then GetUtilities can read from it.
        /// </summary>
        ~EmpiricalBayes()
        {
            if (_utilitiesFile != null)
            {
                _utilitiesFile.Dispose ();
                _utilitiesFile = null;
            }
        }

        private int _utilCount;
        private ICumulativeDraws _utilitiesFile;

        /// <summary>
        /// Pooled multinomial logit over all respondents, each respondent's contribution scaled by
        /// its weight relative to the average weight. Estimate runs Initialize, then takes Newton
        /// steps with a shrinking step size until it converges, reaches a near-perfect fit, needs a
        /// ridge adjustment or hits MaxIterations. Afterwards it reports fit statistics and a table
        /// of expanded effects, with standard errors taken from the last inverted information
        /// matrix.
        /// </summary>
        private class Aggregate
        {
            private IEmpiricalBayesDataProvider _provider;
            /// <summary>
            /// Length of the expanded parameter vector, which also has entries for the omitted
            /// effects-coded levels and interaction cells; sizes the standard-error array.
            /// </summary>
            private int _numExpandedVariables;
            private ConstraintAlgorithm _constraints;
            private double[] _stdErrors;
            private double _bestLogLikelihood;
            /// <summary>
            /// Holds the information matrix while ComputeGradient fills it and its inverse
            /// afterwards; GetStdErrors reads the inverse left by the last call.
            /// </summary>
            private double[][] _covariances;
            /// <summary>
            /// Counts tasks, one per task with no weighting; the RLH fit divides the log-likelihood
            /// by it.
            /// </summary>
            private double _sumTaskWeights;
            private double _sumRespWeights;
            private double _avgRespWeight;
            /// <summary>
            /// Sum of all Y entries over every task of every respondent, used as the sample size in
            /// the CAIC.
            /// </summary>
            private double _sumResponses;
            /// <summary>
            /// Log-likelihood under equal shares: each task adds -ln(number of alternatives), for
            /// example -ln 4 ≈ -1.386 for a task with four alternatives.
            /// </summary>
            private double _nullLogLikelihood;

            /// <summary>
            /// Coded utilities with VariableCount entries, set only after the iteration loop
            /// finishes without cancellation.
            /// </summary>
            public double[] FinalUtilities { get; private set; }
            public LogitResult Estimate (IEmpiricalBayesDataProvider provider, IEmpiricalBayesProgress progress, IReportGrid reportgrid)
            {
                var result = LogitResult.Success;
                try
                {
                    progress.AddMessage ("Preparing aggregate solution...", 0d);
                    reportgrid.AddTab ("Aggregate Solution");
                    reportgrid.Write ("Number of Respondents", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.AlternatingRow);
                    reportgrid.Write (provider.RespondentCount, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                    reportgrid.LineFeed (2);
                    reportgrid.Write ("Iteration", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                    reportgrid.Write ("Chi-Square", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                    reportgrid.Write ("Fit Statistic (RLH)", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                    reportgrid.LineFeed ();
                    _provider = provider;
                    // Built for effects coding over the VariableCount coded parameters; every
                    // trial point passes through Constrain before it is scored.
                    _constraints = ConstraintAlgorithm.CreateConstraintAlgorithm (_provider.Constraints, VariableCodingMethod.Effects, _provider.AttributeModel, _provider.VariableCount);
                    _constraints.TyingOffsetValue = .01;
                    Initialize ();
                    // Starts from all-zero utilities run through the constraints, so even the
                    // first point satisfies them.
                    double[] currentUtilities = _constraints.Constrain (new double[_provider.VariableCount]);
                    var newUtilities = new double[_provider.VariableCount];
                    var gradient = new double[_provider.VariableCount];
                    // The local value holds the previous accepted log-likelihood for the
                    // per-iteration gain test, while the field holds the best so far; both start
                    // at the null model.
                    var bestLogLikelihood = _nullLogLikelihood;
                    _bestLogLikelihood = _nullLogLikelihood;
                    // The step size is shared across iterations and is only ever reduced, never
                    // restored to 1.
                    double dAlpha = 1;
                    var start = DateTime.Now;
                    int iter = 0;
                    for (iter = 0; iter < _provider.MaxIterations; ++iter)
                    {
                        var bRidge = false;
                        // Returns the full Newton step, the inverse information matrix times the
                        // gradient, not the raw gradient; bRidge reports whether a ridge had to be
                        // added.
                        gradient = ComputeGradient (currentUtilities, ref bRidge);
                        for (var i = 0; i < _provider.VariableCount; ++i)
                        {
                            newUtilities[i] = currentUtilities[i] + (dAlpha * gradient[i]);
                        }

                        // Projects the trial point back onto the constraints before scoring it, so
                        // an accepted point always satisfies them.
                        newUtilities = _constraints.Constrain (newUtilities);
                        var logLikelihood = ComputeLogLikelihood (newUtilities);
                        // Ties are accepted, so a step that leaves the log-likelihood unchanged
                        // still replaces the current utilities.
                        if (logLikelihood >= _bestLogLikelihood)
                        {
                            _bestLogLikelihood = logLikelihood;
                            newUtilities.CopyTo (currentUtilities, 0);
                        }
                        else
                        {
                            // A worse step cuts the step size by 0.1 and retries without counting
                            // the iteration, recomputing the step at the same point. Starting from
                            // 1, after about nine cuts dAlpha is no longer above 0.1 and the loop
                            // ends with the best point found so far.
                            if (dAlpha > 0.1)
                            {
                                dAlpha -= 0.10;
                                --iter;
                                continue;
                            }
                            else
                            {
                                break;
                            }
                        }

                        // RLH is exp of the average log-likelihood per task, the geometric mean
                        // probability of the observed choices. Example: -50 over 100 tasks gives
                        // exp(-0.5) ≈ 0.607; equal shares over three alternatives give 1/3.
                        var fit = Math.Exp (_bestLogLikelihood / _sumTaskWeights);
                        if (double.IsPositiveInfinity (fit) || double.IsNegativeInfinity (fit))
                        {
                            fit = double.MaxValue;
                        }

                        progress.AddMessage (string.Format ("Iteration {0}  Log-likelihood = {1}", iter + 1, _bestLogLikelihood), iter * 1.0 / _provider.MaxIterations);
                        Trace.WriteLine (string.Format ("Iteration {0}  Log-likelihood = {1}", iter + 1, _bestLogLikelihood));
                        reportgrid.Write (iter + 1, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                        // Chi-square against the null model: twice the log-likelihood gain.
                        reportgrid.Write (2 * (_bestLogLikelihood - _nullLogLikelihood), ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                        reportgrid.Write (fit, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                        reportgrid.LineFeed ();
                        // Stops when this iteration's gain is below ConvergenceLimit; on the first
                        // iteration the gain is measured from the null model.
                        if ((_bestLogLikelihood - bestLogLikelihood) < _provider.ConvergenceLimit)
                        {
                            break;
                        }

                        bestLogLikelihood = _bestLogLikelihood;
                        // A fit this close to 1 means nearly every observed choice is predicted
                        // with certainty, so further steps cannot raise it.
                        if (fit > 0.99999)
                        {
                            break;
                        }

                        // Checked only after the convergence and fit tests, so a ridge on a
                        // converging iteration is not reported. Otherwise estimation stops here
                        // with the step just accepted and the result IllConditioned, but the final
                        // utilities are still produced.
                        if (bRidge)
                        {
                            reportgrid.Write ("*Warning: The data are ill-conditioned.  A ridge adjustment was made.", ReportGridAlignment.Left, ReportGridFontStyle.Regular);
                            reportgrid.LineFeed ();
                            _warnings.AppendLine ("The data are ill-conditioned.  A ridge adjustment was made.");
                            result = LogitResult.IllConditioned;
                            break;
                        }

                        if (progress.CheckForCancel ())
                        {
                            throw new OperationCanceledException ();
                        }
                    }

                    progress.AddMessage (string.Format ("Converged in {0} iterations", iter), 1d);
                    var strMessage = string.Empty;
                    var elapsed = DateTime.Now - start;
                    // Any exit before MaxIterations counts as converged, including the exit taken
                    // when the step size has been cut to its floor.
                    if (iter < _provider.MaxIterations)
                    {
                        if (elapsed.TotalHours > 1)
                        {
                            strMessage = string.Format ("*Converged after {0} hours, {1} minutes.", elapsed.Hours, elapsed.Minutes);
                        }
                        else if (elapsed.TotalMinutes > 1)
                        {
                            strMessage = string.Format ("*Converged after {0} minutes, {1} seconds.", elapsed.Minutes, elapsed.Seconds);
                        }
                        else
                        {
                            strMessage = string.Format ("*Converged after {0:F2} seconds.", elapsed.TotalSeconds);
                        }
                    }
                    else
                    {
                        result = LogitResult.DidNotConverge;
                        if (elapsed.TotalDays > 1)
                        {
                            strMessage = string.Format ("*Warning: The data did not converge.  Total elapsed time was {0} days, {1} hours.", elapsed.Days, elapsed.Hours);
                        }
                        else if (elapsed.TotalHours > 1)
                        {
                            strMessage = string.Format ("*Warning: The data did not converge.  Total elapsed time was {0} hours, {1} minutes.", elapsed.Hours, elapsed.Minutes);
                        }
                        else if (elapsed.TotalMinutes > 1)
                        {
                            strMessage = string.Format ("*Warning: The data did not converge.  Total elapsed time was {0} minutes, {1} seconds.", elapsed.Minutes, elapsed.Seconds);
                        }
                        else
                        {
                            strMessage = string.Format ("*Warning: The data did not converge.  Total elapsed time was {0:F2} seconds.", elapsed.TotalSeconds);
                        }

                        _warnings.AppendLine ("The data did not converge.");
                    }

                    reportgrid.Write (strMessage, ReportGridAlignment.Left, ReportGridFontStyle.Regular);
                    reportgrid.LineFeed ();
                    reportgrid.LineFeed ();
                    reportgrid.Write ("Log-likelihood for this model", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                    reportgrid.Write (_bestLogLikelihood, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                    reportgrid.LineFeed ();
                    reportgrid.Write ("Log-likelihood for null model", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                    reportgrid.Write (_nullLogLikelihood, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Border);
                    reportgrid.LineFeed ();
                    reportgrid.Write ("Difference", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                    reportgrid.Write (_bestLogLikelihood - _nullLogLikelihood, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                    reportgrid.LineFeed ();
                    // Chi-square is twice the gain over the null model and relative chi-square
                    // divides it by the number of coded parameters. CAIC is -2·LL + p·(ln N + 1),
                    // with N the total of all Y entries. Percent certainty is the gain as a
                    // percentage of the null log-likelihood. Example: LL0 = -100 and LL = -60 give
                    // chi-square 80 and percent certainty 40.
                    var chi = 2 * (_bestLogLikelihood - _nullLogLikelihood);
                    var relchi = chi / _provider.VariableCount;
                    var caic = -2 * _bestLogLikelihood + _provider.VariableCount * (Math.Log (_sumResponses) + 1);
                    var prctcert = -100 * (_bestLogLikelihood - _nullLogLikelihood) / _nullLogLikelihood;
                    reportgrid.LineFeed ();
                    reportgrid.Write ("Percent Certainty", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                    reportgrid.Write (prctcert, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                    reportgrid.LineFeed ();
                    reportgrid.Write ("Consistent Akaike Info Criterion", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.AlternatingRow);
                    reportgrid.Write (caic, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.AlternatingRow);
                    reportgrid.LineFeed ();
                    reportgrid.Write ("Chi-Square", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                    reportgrid.Write (chi, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                    reportgrid.LineFeed ();
                    reportgrid.Write ("Relative Chi-Square", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                    reportgrid.Write (relchi, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                    reportgrid.LineFeed ();
                    // Kept in coded form because the caller multiplies it with coded design
                    // matrices; cloned so it does not share the local iterate.
                    FinalUtilities = (double[])currentUtilities.Clone ();
                    // The expanded vector adds the omitted effects-coded levels and interaction
                    // cells; fv_xb, _stdErrors and labels all share one index, overallIndex.
                    var fv_xb = EffectsCodingHelpers.Expand (currentUtilities, _provider.AttributeModel, (_provider.NoneOption != ChoiceTaskNoneOption.None));
                    // The inverse used here was computed at the start of the last pass through the
                    // loop and includes any ridge that was added.
                    _stdErrors = GetStdErrors ();
                    Trace.WriteLine (string.Format ("EB: Aggregate solution finished in {0} iterations.", iter + 1));
                    var labels = _provider.VariableLabels.ToArray ();
                    reportgrid.LineFeed (2);
                    reportgrid.Write ("Variable", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                    reportgrid.Write ("Effect", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                    reportgrid.Write ("Std Error", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                    reportgrid.Write ("t Ratio", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                    reportgrid.LineFeed ();
                    // overallIndex walks the expanded parameters in the order main effects,
                    // interactions, None; this order has to match Expand, GetStdErrors and the
                    // label list.
                    var overallIndex = 0;
                    for (var attrIndex = 0; attrIndex < _provider.AttributeModel.AttributeCount; ++attrIndex)
                    {
                        if (_provider.AttributeModel.GetAttributeCodingMethod (attrIndex) != AttributeCodingMethod.Excluded)
                        {
                            for (var paramIndex = 0; paramIndex < _provider.AttributeModel.GetCodedParameterCount (attrIndex, VariableCodingMethod.Effects, true); ++paramIndex)
                            {
                                reportgrid.Write (labels[overallIndex], ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.AlternatingRow);
                                reportgrid.Write (fv_xb[overallIndex], ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                                // A standard error of 100 or more prints asterisks instead of a
                                // value and a t ratio; a NaN standard error also fails this
                                // comparison and prints asterisks.
                                if (_stdErrors[overallIndex] < 100)
                                {
                                    reportgrid.Write (_stdErrors[overallIndex], ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                                    reportgrid.Write (fv_xb[overallIndex] / _stdErrors[overallIndex], ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                                }
                                else
                                {
                                    reportgrid.Write ("*******", ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                                    reportgrid.Write ("*******", ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                                }

                                reportgrid.LineFeed ();
                                ++overallIndex;
                            }

                            reportgrid.LineFeed ();
                        }
                    }

                    // Interaction blocks follow the main effects, one per interacting attribute
                    // pair in ascending pair order, each as long as the product of the two
                    // attributes' expanded parameter counts.
                    for (var attrIndex = 0; attrIndex < _provider.AttributeModel.AttributeCount - 1; ++attrIndex)
                    {
                        var cAttr1Levels = _provider.AttributeModel.GetCodedParameterCount (attrIndex, VariableCodingMethod.Effects, true);
                        for (var attrIndex2 = attrIndex + 1; attrIndex2 < _provider.AttributeModel.AttributeCount; ++attrIndex2)
                        {
                            if (_provider.AttributeModel.DoesInteractionExist (attrIndex, attrIndex2))
                            {
                                var cAttr2Levels = _provider.AttributeModel.GetCodedParameterCount (attrIndex2, VariableCodingMethod.Effects, true);
                                var cAttr1Attr2InteractionLength = cAttr1Levels * cAttr2Levels;
                                for (var paramIndex = 0; paramIndex < cAttr1Attr2InteractionLength; ++paramIndex)
                                {
                                    reportgrid.Write (labels[overallIndex], ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.AlternatingRow);
                                    reportgrid.Write (fv_xb[overallIndex], ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                                    if (_stdErrors[overallIndex] < 100)
                                    {
                                        reportgrid.Write (_stdErrors[overallIndex], ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                                        reportgrid.Write (fv_xb[overallIndex] / _stdErrors[overallIndex], ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                                    }
                                    else
                                    {
                                        reportgrid.Write ("*******", ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                                        reportgrid.Write ("*******", ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                                    }

                                    reportgrid.LineFeed ();
                                    ++overallIndex;
                                }

                                reportgrid.LineFeed ();
                            }
                        }
                    }

                    // When present, the None parameter is the last expanded entry.
                    if (_provider.NoneOption != ChoiceTaskNoneOption.None)
                    {
                        reportgrid.Write (labels[overallIndex], ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.AlternatingRow);
                        reportgrid.Write (fv_xb[overallIndex], ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                        if (_stdErrors[overallIndex] < 100)
                        {
                            reportgrid.Write (_stdErrors[overallIndex], ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                            reportgrid.Write (fv_xb[overallIndex] / _stdErrors[overallIndex], ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                        }
                        else
                        {
                            reportgrid.Write ("*******", ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                            reportgrid.Write ("*******", ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Standard);
                        }

                        reportgrid.LineFeed ();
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
            /// Accumulates the totals used throughout estimation and allocates the square matrix
            /// for ComputeGradient. Throws when all weights sum to zero, because every weighted
            /// quantity is later divided by the average weight.
            /// </summary>
            private void Initialize()
            {
                _sumRespWeights = 0;
                _sumTaskWeights = 0;
                _sumResponses = 0;
                _nullLogLikelihood = 0;
                for (var i = 0; i < _provider.RespondentCount; ++i)
                {
                    var resp = _provider.GetRespondent (i);
                    _sumRespWeights += resp.Weight;
                    var totChoices = 0d;
                    foreach (var task in resp.Tasks)
                    {
                        ++_sumTaskWeights;
                        totChoices += task.Y.Sum ();
                        _nullLogLikelihood -= Math.Log (task.Y.Length);
                    }

                    _sumResponses += totChoices;
                }

                if (_sumRespWeights == 0)
                {
                    throw new Exception ("The respondent weights sum to zero.  Please adjust the weighting.");
                }

                // Example: weights 1, 1, 2 and 0 give an average of 1, so no rescaling happens
                // later; weights that are all 2 give 2 and halve the weighted sums.
                _avgRespWeight = _sumRespWeights / _provider.RespondentCount;
                _numExpandedVariables = _provider.AttributeModel.GetCodedParameterCount (VariableCodingMethod.Effects, true, _provider.NoneOption != ChoiceTaskNoneOption.None);
                _covariances = CollectionExtensions.AllocateMatrix<double> (_provider.VariableCount);
            }

            /// <summary>
            /// Computes one Newton-Raphson step for the multinomial logit. For each task it forms
            /// predicted shares p_i, centres each row of X on the share-weighted mean row, and adds
            /// weight·(x_i - x̄)·y_i to the gradient and weight·p_i·(x_i - x̄)(x_i - x̄)ᵀ to the
            /// information matrix. It then inverts that matrix, with a ridge if needed, and returns
            /// inverse × gradient. The inverse stays in _covariances.
            /// </summary>
            private double[] ComputeGradient(double[] adUtilities, ref bool bIllConditioned)
            {
                var gradient = new double[_provider.VariableCount];
                var predProb = new double[_provider.VariableCount];
                _covariances.InitializeZero ();
                for (var respIndex = 0; respIndex < _provider.RespondentCount; ++respIndex)
                {
                    var resp = _provider.GetRespondent (respIndex);
                    for (var taskIndex = 0; taskIndex < resp.Tasks.Length; ++taskIndex)
                    {
                        var ad_X = resp.Tasks[taskIndex].X.Copy ();
                        var y = (double[])resp.Tasks[taskIndex].Y.Clone ();
                        var iperf = y.Length;
                        // Unlike ComputeTaskLogLikelihood, these exponentials are not shifted by
                        // the maximum utility.
                        var adYHat = MatrixMath.Multiply (ad_X, adUtilities).Select (x => Math.Exp (x)).ToArray ();
                        adYHat = adYHat.Select (x => x / adYHat.Sum ()).ToArray ();
                        predProb.InitializeZero ();
                        for (var i = 0; i < iperf; ++i)
                        {
                            for (var j = 0; j < _provider.VariableCount; ++j)
                            {
                                // predProb ends up as the share-weighted mean of each column of X,
                                // the expected design row for this task.
                                predProb[j] += ad_X[i, j] * adYHat[i];
                            }
                        }

                        for (var i = 0; i < iperf; ++i)
                        {
                            for (var j = 0; j < _provider.VariableCount; ++j)
                            {
                                ad_X[i, j] -= predProb[j];
                            }
                        }

                        for (var i = 0; i < iperf; ++i)
                        {
                            for (var j = 0; j < _provider.VariableCount; ++j)
                            {
                                gradient[j] += resp.Weight * ad_X[i, j] * y[i];
                            }
                        }

                        for (var i = 0; i < iperf; ++i)
                        {
                            var dTemp = adYHat[i];
                            for (var j = 0; j < _provider.VariableCount; ++j)
                            {
                                for (var k = 0; k < _provider.VariableCount; ++k)
                                {
                                    _covariances[j][k] += resp.Weight * ad_X[i, j] * ad_X[i, k] * dTemp;
                                }
                            }
                        }
                    }
                }

                // Rescales to an average weight of one, so the step matches an unweighted sample
                // of the same size; skipped when the average is exactly 1.
                if (_avgRespWeight != 1)
                {
                    for (var i = 0; i < _provider.VariableCount; ++i)
                    {
                        gradient[i] /= _avgRespWeight;
                        for (var j = 0; j < _provider.VariableCount; ++j)
                        {
                            _covariances[i][j] /= _avgRespWeight;
                        }
                    }
                }

                var iSafety = 0;

                var ridge = 1e-5;
                var ridgeStepUp = 1.25;
                // A near-singular matrix gets a ridge on its diagonal, growing by a factor of 1.25
                // per try and adding up, until the determinant reaches 1e-10 or 10000 tries have
                // passed. Example: the tries add 1e-5, then 1.25e-5, then 1.5625e-5, so after
                // three tries the diagonal has grown by about 3.81e-5.
                for (iSafety = 0; iSafety < 10000; ++iSafety)
                {
                    // Written as a negated less-than, so a NaN determinant also ends the loop.
                    if (!(MatrixMath.Determinant (_covariances) < 1e-10))
                    {
                        break;
                    }

                    bIllConditioned = true;
                    for (var j = 0; j < _provider.VariableCount; ++j)
                    {
                        _covariances[j][j] += ridge;
                    }

                    ridge *= ridgeStepUp;
                }

                Trace.WriteLine (string.Format ("Tries={0}", iSafety));
                // The inverse replaces the information matrix; the next call zeroes and refills
                // it, which works because both are VariableCount square.
                _covariances = MatrixMath.Inverse (_covariances);
                var dparams = MatrixMath.Multiply (_covariances, gradient);
                return dparams;
            }

            /// <summary>
            /// Weighted log-likelihood over all tasks, divided by the average weight to match the
            /// scaling used in ComputeGradient.
            /// </summary>
            private double ComputeLogLikelihood(double[] adUtilities)
            {
                var dLogLike = 0d;
                for (var respIndex = 0; respIndex < _provider.RespondentCount; ++respIndex)
                {
                    var resp = _provider.GetRespondent (respIndex);
                    for (var taskIndex = 0; taskIndex < resp.Tasks.Length; ++taskIndex)
                    {
                        dLogLike += ComputeTaskLogLikelihood (resp.Tasks[taskIndex].X, resp.Tasks[taskIndex].Y, adUtilities) * resp.Weight;
                    }
                }

                return dLogLike / _avgRespWeight;
            }

            /// <summary>
            /// Returns Σ y_i·u_i - ln Σ exp(u_i) for shifted utilities u, which equals Σ y_i·ln p_i
            /// when the Y entries sum to one. Subtracting the maximum makes the largest exponential
            /// exactly 1, so Exp cannot overflow, and in that case the shift cancels. Example:
            /// utilities [2, 0] and Y = [1, 0] shift to [0, -2], giving ln(1 / (1 + e^-2)) ≈
            /// -0.127.
            /// </summary>
            private double ComputeTaskLogLikelihood(double[,] aadX, double[] adY, double[] adBetas)
            {
                var iperf = aadX.RowCount ();
                var ivars = aadX.ColumnCount ();
                var predutil = MatrixMath.Multiply (aadX, adBetas);
                var max = predutil.Max ();
                for (var i = 0; i < iperf; ++i)
                {
                    predutil[i] -= max;
                }

                double rden = 0;
                double rnum = 1.0;
                for (var i = 0; i < iperf; ++i)
                {
                    // Math.Pow(exp(u), y) equals exp(u·y), so fractional Y values from blending
                    // are handled too.
                    rnum *= Math.Pow (Math.Exp (predutil[i]), adY[i]);
                    rden += Math.Exp (predutil[i]);
                }

                return Math.Log (rnum / rden);
            }

            /// <summary>
            /// Maps the coded covariance matrix onto the expanded parameters; covIndex walks coded
            /// parameters and seIndex walks expanded ones. A coded parameter gets the square root
            /// of its variance. An omitted effects-coded level gets the square root of the sum of
            /// every covariance among that attribute's coded levels, which is the variance of their
            /// sum. Example: three levels with variances V11, V22 and covariance V12 give √V11,
            /// √V22 and √(V11 + 2·V12 + V22). Attributes of any other coding method advance neither
            /// index.
            /// </summary>
            private double[] GetStdErrors()
            {
                var covIndex = 0;
                var seIndex = 0;
                var adStdErrors = new double[_numExpandedVariables];
                for (var attrIndex = 0; attrIndex < _provider.AttributeModel.AttributeCount; ++attrIndex)
                {
                    var method = _provider.AttributeModel.GetAttributeCodingMethod (attrIndex);
                    switch (method)
                    {
                        case AttributeCodingMethod.Effects:
                            {
                                var rsum = 0d;
                                var icovstart = covIndex;
                                for (var attrLevel = 0; attrLevel < _provider.AttributeModel.GetAttributeLevelCount (attrIndex) - 1; ++attrLevel)
                                {
                                    adStdErrors[seIndex] = Math.Sqrt (_covariances[covIndex][covIndex]);
                                    for (var attrLevel2 = 0; attrLevel2 < _provider.AttributeModel.GetAttributeLevelCount (attrIndex) - 1; ++attrLevel2)
                                    {
                                        rsum += _covariances[covIndex][icovstart + attrLevel2];
                                    }

                                    ++seIndex;
                                    ++covIndex;
                                }

                                adStdErrors[seIndex++] = Math.Sqrt (rsum);
                                break;
                            }

                        // Linear and quadratic attributes each take one coded slot and one
                        // expanded slot.
                        case AttributeCodingMethod.Linear:
                        case AttributeCodingMethod.Quadratic:
                            {
                                adStdErrors[seIndex++] = Math.Sqrt (_covariances[covIndex][covIndex]);
                                ++covIndex;
                                break;
                            }
                    }
                }

                // For each interacting pair, the expanded block is a grid of iAttr1Levels ×
                // iAttr2Levels cells, where a linear or quadratic attribute counts as one level;
                // cells in the last row or column of an effects-coded attribute have no coded
                // parameter of their own.
                for (var attrIndex = 0; attrIndex < _provider.AttributeModel.AttributeCount - 1; ++attrIndex)
                {
                    var iAttr1Levels = _provider.AttributeModel.GetAttributeLevelCount (attrIndex);
                    if ((_provider.AttributeModel.GetAttributeCodingMethod (attrIndex) == AttributeCodingMethod.Linear) ||
                        (_provider.AttributeModel.GetAttributeCodingMethod (attrIndex) == AttributeCodingMethod.Quadratic))
                    {
                        iAttr1Levels = 1;
                    }

                    for (var attrIndex2 = attrIndex + 1; attrIndex2 < _provider.AttributeModel.AttributeCount; ++attrIndex2)
                    {
                        if (_provider.AttributeModel.DoesInteractionExist (attrIndex, attrIndex2))
                        {
                            var iAttr2Levels = _provider.AttributeModel.GetAttributeLevelCount (attrIndex2);
                            if ((_provider.AttributeModel.GetAttributeCodingMethod (attrIndex2) == AttributeCodingMethod.Linear) ||
                                (_provider.AttributeModel.GetAttributeCodingMethod (attrIndex2) == AttributeCodingMethod.Quadratic))
                            {
                                iAttr2Levels = 1;
                            }

                            var covstart = covIndex;
                            var sestart = seIndex;
                            // First pass: coded cells take the root of their own variance and
                            // consume one covIndex each, while omitted cells only advance seIndex
                            // and are filled by the second pass.
                            for (var attr1Index = 0; attr1Index < iAttr1Levels; ++attr1Index)
                            {
                                for (var attr2Index = 0; attr2Index < iAttr2Levels; ++attr2Index)
                                {
                                    var bWrite = true;
                                    if ((_provider.AttributeModel.GetAttributeCodingMethod (attrIndex) == AttributeCodingMethod.Effects) &&
                                        (attr1Index == (iAttr1Levels - 1)))
                                    {
                                        bWrite = false;
                                    }

                                    if ((_provider.AttributeModel.GetAttributeCodingMethod (attrIndex2) == AttributeCodingMethod.Effects) &&
                                        (attr2Index == (iAttr2Levels - 1)))
                                    {
                                        bWrite = false;
                                    }

                                    if (bWrite)
                                    {
                                        var variance = _covariances[covIndex][covIndex];
                                        adStdErrors[seIndex] = Math.Sqrt (variance);
                                        ++covIndex;
                                    }

                                    ++seIndex;
                                }
                            }

                            // The second pass walks the same grid again from the block start,
                            // advancing covIndex over coded cells so that it always points just
                            // past the coded cells already passed.
                            covIndex = covstart;
                            seIndex = sestart;
                            for (var attr1Index = 0; attr1Index < iAttr1Levels; ++attr1Index)
                            {
                                var isAttr1Effects = ((_provider.AttributeModel.GetAttributeCodingMethod (attrIndex) == AttributeCodingMethod.Effects) && (attr1Index == (iAttr1Levels - 1)));
                                for (var attr2Index = 0; attr2Index < iAttr2Levels; ++attr2Index)
                                {
                                    var isAttr2Effects = ((_provider.AttributeModel.GetAttributeCodingMethod (attrIndex2) == AttributeCodingMethod.Effects) && (attr2Index == (iAttr2Levels - 1)));
                                    // An omitted cell sums the covariances of the coded cells it
                                    // is derived from: the corner of an effects × effects grid
                                    // uses the whole coded block, a last column uses the coded
                                    // cells of its own row, and a last row uses the coded cells of
                                    // its own column.
                                    if (isAttr1Effects || isAttr2Effects)
                                    {
                                        if (isAttr1Effects && isAttr2Effects)
                                        {
                                            adStdErrors[seIndex] = SumError (covstart, covstart + ((iAttr1Levels - 1) * (iAttr2Levels - 1)) - 1, 1);
                                        }
                                        else if (isAttr2Effects)
                                        {
                                            // At a last column, covIndex sits just past this row's
                                            // iAttr2Levels - 1 coded cells, so the range covers
                                            // exactly that row.
                                            adStdErrors[seIndex] = SumError (covIndex - iAttr2Levels + 1, covIndex - 1, 1);
                                        }
                                        else if (isAttr1Effects)
                                        {
                                            if (_provider.AttributeModel.GetAttributeCodingMethod (attrIndex2) == AttributeCodingMethod.Effects)
                                            {
                                                // Coded cells are stored row by row with
                                                // iAttr2Levels - 1 per row, so a step of that size
                                                // picks out one column. Example with 3 × 3 levels
                                                // and block start c: coded cells are c..c+3, the
                                                // last row takes {c, c+2} and then {c+1, c+3}, and
                                                // the corner takes all four. The ++covIndex moves on
                                                // to the next column and may run past the block; the
                                                // reset below corrects that.
                                                adStdErrors[seIndex] = SumError (covIndex - ((iAttr1Levels - 1) * (iAttr2Levels - 1)), covIndex - 1, iAttr2Levels - 1);
                                                ++covIndex;
                                            }
                                            else
                                            {
                                                // An effects attribute paired with a linear or
                                                // quadratic one gives a single column, so this range
                                                // holds the coded rows above the last row.
                                                adStdErrors[seIndex] = SumError (covIndex - iAttr1Levels + 1, covIndex - 1, 1);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        ++covIndex;
                                    }

                                    ++seIndex;
                                }
                            }

                            // Leaves covIndex at the first coded parameter after this block: (L1 -
                            // 1)(L2 - 1) cells for effects × effects, otherwise the coded count of
                            // the effects-coded side.
                            if ((_provider.AttributeModel.GetAttributeCodingMethod (attrIndex) == AttributeCodingMethod.Effects) &&
                                (_provider.AttributeModel.GetAttributeCodingMethod (attrIndex2) == AttributeCodingMethod.Effects))
                            {
                                covIndex = covstart + ((iAttr1Levels - 1) * (iAttr2Levels - 1));
                            }
                            else if (_provider.AttributeModel.GetAttributeCodingMethod (attrIndex) == AttributeCodingMethod.Effects)
                            {
                                covIndex = covstart + (iAttr1Levels - 1);
                            }
                            else if (_provider.AttributeModel.GetAttributeCodingMethod (attrIndex2) == AttributeCodingMethod.Effects)
                            {
                                covIndex = covstart + (iAttr2Levels - 1);
                            }
                        }
                    }
                }

                // The None parameter's error comes from the last coded diagonal entry.
                if (_provider.NoneOption != ChoiceTaskNoneOption.None)
                {
                    adStdErrors[seIndex] = Math.Sqrt (_covariances[covIndex][covIndex]);
                    ++seIndex;
                }

                return adStdErrors;
            }

            /// <summary>
            /// Returns the square root of the sum of all covariances between the coded indices
            /// iStart, iStart + iStep, … up to iEnd, the standard error of the sum of those
            /// parameters. The sum starts at double.Epsilon, the smallest positive double, rather
            /// than at zero.
            /// </summary>
            private double SumError(int iStart, int iEnd, int iStep)
            {
                double rError = double.Epsilon;
                for (var i = iStart; i <= iEnd; i += iStep)
                {
                    for (var j = iStart; j <= iEnd; j += iStep)
                    {
                        rError += _covariances[i][j];
                    }
                }

                return Math.Sqrt (rError);
            }

            /// <summary>
            /// Collects the warning texts that are also written to the report grid.
            /// </summary>
            private StringBuilder _warnings = new StringBuilder ();
        }

        /// <summary>
        /// Logit for a single respondent on its blended task shares, under the shared constraints
        /// and its own rating-derived constraints. It repeats the aggregate's Newton scheme, but
        /// uses a backtracking line search inside each iteration and scores steps with an
        /// unweighted log-likelihood. The outcome is the respondent's fit, its expanded utilities
        /// and one report row.
        /// </summary>
        private class Individual
        {
            private BuildRespondent _respondent;
            private IEmpiricalBayesDataProvider _provider;
            private ConstraintAlgorithm _constraints;
            private double[][] _covariances;
            private double _nullLogLikelihood;

            public LogitResult Estimate(BuildRespondent resp, IEmpiricalBayesDataProvider provider, IEnumerable<Constraint> constraints, IEmpiricalBayesProgress progress, IReportGrid reportgrid, out double dFit, out double[] adFinalUtilities)
            {
                var result = LogitResult.Success;
                try
                {
                    _respondent = resp;
                    _provider = provider;
                    // Uses the per-respondent constraint list, so rating constraints apply only to
                    // this respondent.
                    _constraints = ConstraintAlgorithm.CreateConstraintAlgorithm (constraints, VariableCodingMethod.Effects, _provider.AttributeModel, _provider.VariableCount);
                    _constraints.TyingOffsetValue = .01;
                    Initialize ();
                    double[] currentUtilities = _constraints.Constrain (new double[_provider.VariableCount]);
                    var newUtilities = new double[_provider.VariableCount];
                    var gradient = new double[_provider.VariableCount];
                    // nullLogLikelihood starts at the null model and afterwards holds the previous
                    // iteration's best, so the convergence test measures each iteration's gain;
                    // the field keeps the true null value for dFit.
                    var nullLogLikelihood = _nullLogLikelihood;
                    var bestLogLikelihood = _nullLogLikelihood;
                    int iter = 0;
                    for (iter = 0; iter < _provider.MaxIterations; ++iter)
                    {
                        var bIllConditioned = false;
                        gradient = ComputeGradient (currentUtilities, ref bIllConditioned);
                        // Backtracking line search: the step is multiplied by 0.9 until the
                        // log-likelihood strictly improves or dAlpha falls to 0.0001 or below,
                        // which takes 88 cuts from 1.
                        var dAlpha = 1d;
                        while (dAlpha > 0.0001)
                        {
                            for (var i = 0; i < _provider.VariableCount; ++i)
                            {
                                newUtilities[i] = currentUtilities[i] + dAlpha * gradient[i];
                            }

                            newUtilities = _constraints.Constrain (newUtilities);
                            var logLikelihood = ComputeLogLikelihood (newUtilities);
                            // Strict improvement is required, unlike the aggregate stage, so a tie
                            // keeps shrinking the step.
                            if (logLikelihood > bestLogLikelihood)
                            {
                                bestLogLikelihood = logLikelihood;
                                newUtilities.CopyTo (currentUtilities, 0);
                                break;
                            }

                            dAlpha *= 0.90;
                        }

                        // When the very first iteration finds no improving step, the last and
                        // smallest trial point, already constrained, becomes the result and
                        // estimation stops.
                        if (dAlpha < 0.0001 && iter == 0)
                        {
                            currentUtilities = (double[])newUtilities.Clone ();
                            break;
                        }

                        // RLH per task for this respondent, used here only as a stopping rule.
                        var fit = Math.Exp (bestLogLikelihood / _respondent.Tasks.Length);
                        if (double.IsPositiveInfinity (fit) || double.IsNegativeInfinity (fit))
                        {
                            fit = double.MaxValue;
                        }

                        Trace.WriteLine (string.Format ("Resp {2} Iteration {0}  Log-likelihood = {1}", iter + 1, bestLogLikelihood, resp.ID));
                        // An iteration without an improving step has zero gain, which ends the
                        // loop for any positive ConvergenceLimit.
                        if ((bestLogLikelihood - nullLogLikelihood) < _provider.ConvergenceLimit)
                        {
                            Trace.WriteLine (string.Format ("EB: Respondent {0} converged.", resp.ID));
                            break;
                        }

                        nullLogLikelihood = bestLogLikelihood;
                        if (fit > 0.99999)
                        {
                            break;
                        }

                        // Stops once any coded utility of the last trial point exceeds
                        // ParameterCutoff in magnitude; the utilities reached so far are kept.
                        if (newUtilities.Any (d => Math.Abs (d) > _provider.ParameterCutoff))
                        {
                            Trace.WriteLine (string.Format ("EB: Respondent {0} broke out because of a parameter greater than {1}", resp.ID, _provider.ParameterCutoff));
                            break;
                        }

                        // Checked last, so a ridge on an iteration that already met one of the
                        // stop rules above leaves the result unflagged.
                        if (bIllConditioned)
                        {
                            result = LogitResult.IllConditioned;
                            Trace.WriteLine (string.Format ("EB: Respondent {0} is ill-conditioned", resp.ID));
                            break;
                        }

                        if (progress.CheckForCancel ())
                        {
                            throw new OperationCanceledException ();
                        }
                    }

                    // A loop that ran to MaxIterations is reported as DidNotConverge, but its
                    // utilities are still returned and stored.
                    if (iter >= _provider.MaxIterations)
                    {
                        result = LogitResult.DidNotConverge;
                    }

                    // Share of the null log-likelihood removed by the model, 1 - LL/LL0. Example:
                    // LL0 = -10 and LL = -4 give 0.6; a model no better than equal shares gives 0.
                    dFit = (_nullLogLikelihood - bestLogLikelihood) / _nullLogLikelihood;
                    adFinalUtilities = EffectsCodingHelpers.Expand (currentUtilities, _provider.AttributeModel, _provider.NoneOption != ChoiceTaskNoneOption.None);
                    var respondentLabel = resp.ID;
                    // The asterisk marks ill-conditioned respondents, matching the footnote
                    // written after the respondent loop.
                    if (result == LogitResult.IllConditioned)
                    {
                        respondentLabel += "*";
                    }

                    reportgrid.Write (respondentLabel, ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.AlternatingRow);
                    reportgrid.Write (dFit, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.AlternatingRow);
                    reportgrid.Write (bestLogLikelihood, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.AlternatingRow);
                    reportgrid.LineFeed ();
                    Trace.WriteLine (string.Format ("EB: Respondent {0} finished in {1} iterations.", resp.ID, iter + 1));
                }
                catch
                {
                    throw;
                }

                return result;
            }

            /// <summary>
            /// Sums the equal-shares log-likelihood over this respondent's tasks and allocates the
            /// information matrix.
            /// </summary>
            private void Initialize()
            {
                _nullLogLikelihood = 0;
                var totresp = 0d;
                foreach (var task in _respondent.Tasks)
                {
                    totresp += task.Y.Sum ();
                    _nullLogLikelihood -= Math.Log (task.Y.Length);
                }

                _covariances = CollectionExtensions.AllocateMatrix<double> (_provider.VariableCount);
            }

            /// <summary>
            /// The same Newton step as the aggregate stage, restricted to one respondent's tasks.
            /// The respondent's weight multiplies both the gradient and the information matrix, so
            /// it cancels in inverse × gradient except where a ridge is added. The inverse kept in
            /// _covariances is read by nothing else in this class.
            /// </summary>
            private double[] ComputeGradient(double[] adUtilities, ref bool bIllConditioned)
            {
                var gradient = new double[_provider.VariableCount];
                var predProb = new double[_provider.VariableCount];
                _covariances.InitializeZero ();
                for (var taskIndex = 0; taskIndex < _respondent.Tasks.Length; ++taskIndex)
                {
                    var ad_X = _respondent.Tasks[taskIndex].X.Copy ();
                    var y = (double[])_respondent.Tasks[taskIndex].Y.Clone ();
                    var iperf = y.Length;
                    var adYHat = MatrixMath.Multiply (ad_X, adUtilities).Select (x => Math.Exp (x)).ToArray ();
                    adYHat = adYHat.Select (x => x / adYHat.Sum ()).ToArray ();
                    predProb.InitializeZero ();
                    for (var i = 0; i < iperf; ++i)
                    {
                        for (var j = 0; j < _provider.VariableCount; ++j)
                        {
                            predProb[j] += ad_X[i, j] * adYHat[i];
                        }
                    }

                    for (var i = 0; i < iperf; ++i)
                    {
                        for (var j = 0; j < _provider.VariableCount; ++j)
                        {
                            ad_X[i, j] -= predProb[j];
                        }
                    }

                    for (var i = 0; i < iperf; ++i)
                    {
                        for (var j = 0; j < _provider.VariableCount; ++j)
                        {
                            gradient[j] += _respondent.Weight * ad_X[i, j] * y[i];
                        }
                    }

                    for (var i = 0; i < iperf; ++i)
                    {
                        var temp = adYHat[i];
                        for (var j = 0; j < _provider.VariableCount; ++j)
                        {
                            for (var k = 0; k < _provider.VariableCount; ++k)
                            {
                                _covariances[j][k] += _respondent.Weight * ad_X[i, j] * ad_X[i, k] * temp;
                            }
                        }
                    }
                }

                // Same ridge scheme as the aggregate stage; bIllConditioned is only ever set to
                // true here, never cleared.
                var iSafety = 0;
                var ridge = 1e-5;
                var ridgeStepUp = 1.25;
                for (iSafety = 0; iSafety < 10000; ++iSafety)
                {
                    if (!(MatrixMath.Determinant (_covariances) < 1e-10))
                    {
                        break;
                    }

                    bIllConditioned = true;
                    for (var j = 0; j < _provider.VariableCount; ++j)
                    {
                        _covariances[j][j] += ridge;
                    }

                    ridge *= ridgeStepUp;
                }

                Trace.WriteLine (string.Format ("Tries={0}", iSafety));
                _covariances = MatrixMath.Inverse (_covariances);
                var dparams = MatrixMath.Multiply (_covariances, gradient);
                return dparams;
            }

            private double ComputeLogLikelihood(double[] adUtilities)
            {
                var dLogLike = 0d;
                for (var taskIndex = 0; taskIndex < _respondent.Tasks.Length; ++taskIndex)
                {
                    dLogLike += ComputeTaskLogLikelihood (_respondent.Tasks[taskIndex].X, _respondent.Tasks[taskIndex].Y, adUtilities);
                }

                // Unweighted, like the null model it is compared with; the respondent's weight
                // cancels out of a single respondent's fit.
                return dLogLike;
            }

            /// <summary>
            /// Identical to the aggregate version; because the blended Y sums to one, it returns Σ
            /// y_i·ln p_i, the log probability of the blended shares under the model.
            /// </summary>
            private double ComputeTaskLogLikelihood(double[,] aadX, double[] adY, double[] adBetas)
            {
                var iperf = aadX.RowCount ();
                var ivars = aadX.ColumnCount ();
                var predutil = MatrixMath.Multiply (aadX, adBetas);
                var max = predutil.Max ();
                for (var i = 0; i < iperf; ++i)
                {
                    predutil[i] -= max;
                }

                double rden = 0;
                double rnum = 1.0;
                for (var i = 0; i < iperf; ++i)
                {
                    rnum *= Math.Pow (Math.Exp (predutil[i]), adY[i]);
                    rden += Math.Exp (predutil[i]);
                }

                return Math.Log (rnum / rden);
            }
        }
    }
}
