/*
 * Fits a multinomial logit model to choice-task data by Newton-Raphson iteration and writes a
 * report of its progress, fit statistics, effects, standard errors and, optionally, the covariance
 * matrix. The public static Estimate methods create a fresh instance, run the private Estimate,
 * and hand back expanded utilities, standard errors, warnings and summary statistics through ref
 * parameters. The private Estimate calls Initialize once for totals and the null log-likelihood.
 * It then alternates ComputeGradient, which leaves the inverted information matrix in
 * _covariances, with ComputeLogLikelihood to accept or shrink each step. After the loop,
 * GetStdErrors and SumError turn that shared matrix into standard errors in the same order as the
 * expanded utilities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using BRASATEC.Application;
using BRASATEC.Data;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data.CBC;



namespace BRASATEC.Analysis.CBC
{
    /// <summary>
    /// Holds the state of one estimation run: Initialize and the iteration loop fill the fields,
    /// and the report code and the static Estimate read them afterwards.
    /// </summary>
    public class Logit 
    {
        /// <summary>
        /// Length of the array GetStdErrors returns: the expanded effects-coded parameter count,
        /// with the none parameter included when it is estimated.
        /// </summary>
        private int _expandedvarcount;

        /// <summary>
        /// Assigned at the start of the private Estimate; every other instance method reads the
        /// data from it, so it must be set before Initialize runs.
        /// </summary>
        private ILogitDataProvider _provider {get; set;}
        /// <summary>
        /// Applied to the starting vector and to every candidate step, so each utility vector that
        /// gets scored already satisfies the provider's constraints.
        /// </summary>
        private ConstraintAlgorithm _constraints;

        /// <summary>
        /// Expanded utilities; the report rows, _stdErrors and the provider's variable labels are
        /// all indexed by the same running position.
        /// </summary>
        private double[] _finalUtilities;
        private double[] _stdErrors;

        /// <summary>
        /// Highest log-likelihood accepted so far; it starts at the null-model value, so a step is
        /// accepted only if it scores at least that well.
        /// </summary>
        private double _bestLogLikelihood;
        /// <summary>
        /// Reused storage: ComputeGradient accumulates the information matrix here and then
        /// replaces it with its inverse. After the loop it holds the covariance matrix from the
        /// last gradient evaluation, which happened before the final accepted step.
        /// </summary>
        private double[][] _covariances;

        /// <summary>
        /// Count of tasks, raised by one per task regardless of weights; it divides the
        /// log-likelihood for the per-task fit statistic.
        /// </summary>
        private double _sumTaskWeights;
        /// <summary>
        /// Either the sum of respondent weights or, when weights are off, the respondent count.
        /// </summary>
        private double _sumRespWeights;
        /// <summary>
        /// Average respondent weight; weighted sums are divided by it, and it is exactly 1 when
        /// weights are off.
        /// </summary>
        private double _avgRespWeight;
        /// <summary>
        /// Total of all Y entries over all tasks; the information criteria use it as the sample
        /// size.
        /// </summary>
        private double _sumResponses;
        /// <summary>
        /// Log-likelihood of a model where every alternative in a task is equally likely; it serves
        /// as the baseline for the chi-square and percent certainty.
        /// </summary>
        private double _nullLogLikelihood;

        /// <summary>
        /// Collects one line per warning raised during the run; it is returned to the caller as
        /// strWarnings.
        /// </summary>
        private StringBuilder _warnings = new StringBuilder();

        /// <summary>
        /// Instances are created only by the static Estimate, so each run starts with fresh fields.
        /// </summary>
        private Logit() { }

        /// <summary>
        /// Convenience overload that wraps a build file and settings in a data provider and then
        /// delegates to the provider-based overload.
        /// </summary>
        public static LogitResult Estimate(string strBuildFile, ILogitSettings settings
                , ILogitProgress progress, IReportGrid reportgrid
                , ref double[] adUtilities, ref double[] adStdErrors, ref Dictionary<string, double> dicSummaryStats
                , ref string strWarnings)
        {
            return Estimate(new LogitBuildFileDataProvider(strBuildFile, settings), progress, reportgrid
                , ref adUtilities, ref adStdErrors, ref dicSummaryStats, ref strWarnings);
        }
        
        /// <summary>
        /// Runs one estimation. On Canceled the ref outputs keep the caller's values. Otherwise
        /// they receive the instance's arrays, its warnings and a new statistics dictionary.
        /// Exceptions other than cancellation propagate to the caller.
        /// </summary>
        public static LogitResult Estimate(ILogitDataProvider provider, ILogitProgress progress, IReportGrid reportgrid
                , ref double[] adUtilities, ref double[] adStdErrors, ref Dictionary<string, double> dicSummaryStats
                , ref string strWarnings)
        {
            Logit logit = new Logit();

            // Resolves to the private three-argument overload, which does the fitting and writes
            // the report.
            LogitResult result = logit.Estimate(provider, progress, reportgrid);

            if (result != LogitResult.Canceled)
            {
                // These are reference assignments, so the caller receives the instance's own
                // arrays.
                adUtilities = logit._finalUtilities;
                adStdErrors = logit._stdErrors;

                dicSummaryStats = new Dictionary<string, double>();
                strWarnings = logit._warnings.ToString();

                //  Compute D-Efficiency
                double dEfficiency = 0; 
                // Size of the leading block of the covariance matrix that the D-efficiency uses.
                int iLength = logit._provider.AttributeModel.GetCodedParameterCount(VariableCodingMethod.EffectsCoded, false, false);
                // Copies the leading iLength by iLength block of the covariance matrix into its
                // own matrix for the determinant.
                double[][] covmat = CollectionExtensions.AllocateMatrix<double>(iLength);
                for (int i = 0; i < iLength; i++)
                {
                    for (int j = 0; j < iLength; j++)
                    {
                        covmat[i][j] = logit._covariances[i][j];
                    }
                }
                // Because _covariances holds an inverted information matrix, det^(-1/p) equals the
                // p-th root of the information determinant. Example: p = 2 and det = 0.0004 give
                // 0.0004^(-0.5) = 50.
                double dDet = MatrixMath.Determinant(covmat);
                // A zero or negative determinant has no real fractional root, so -1 marks the
                // efficiency as unavailable.
                if (dDet > 0)
                    dEfficiency = Math.Pow(dDet, -1.0 / iLength);
                else
                    dEfficiency = -1;
                // Any result IsValid rejects is also reported as -1.
                if (!dEfficiency.IsValid())
                    dEfficiency = -1;

                //  Save values...
                dicSummaryStats["DEfficiency"] = dEfficiency;
                dicSummaryStats["LogLikelihood"] = logit._bestLogLikelihood;
                // Example: null LL -1000 and best LL -600 give -100 * 400 / -1000 = 40, meaning
                // 40% of the null log-likelihood was explained.
                dicSummaryStats["PctCert"] = -100 * (logit._bestLogLikelihood - logit._nullLogLikelihood) / logit._nullLogLikelihood;
            }

            return result;
        }

        private LogitResult Estimate(ILogitDataProvider provider, ILogitProgress progress, IReportGrid reportgrid)
        {
            // Stays Success unless ill-conditioning or running out of iterations changes it; the
            // cancellation catch sets Canceled.
            LogitResult result = LogitResult.Success;
            TraceTimer timer = new TraceTimer("Dana");
            try
            {
                // The report header below has three iteration columns, matching the three values
                // written for each accepted step.
                progress.ShowProgress();

                //  Begin writing the report...
                progress.AddMessage("Initializing...", 0);

                reportgrid.BeginWriting(true, "");
                reportgrid.Write("Number of Respondents", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                reportgrid.Write(provider.NumRespondents, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                reportgrid.LineFeed(2);
                reportgrid.Write("Iteration", ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                reportgrid.Write("Chi-Square", ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                reportgrid.Write("Fit Statistic (RLH)", ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                reportgrid.LineFeed();

                _provider = provider;
                // Built after _provider is stored, because the constraint algorithm needs its
                // attribute model and variable count.
                _constraints = ConstraintAlgorithm.CreateConstraintAlgorithm(_provider.Constraints, VariableCodingMethod.EffectsCoded, _provider.AttributeModel, _provider.NumVariables);

                // Must run before the loop: it sets _avgRespWeight and _nullLogLikelihood and
                // allocates _covariances, all of which the loop uses.
                Initialize();  //  Compute constants and allocate variables...

                // The starting point is the all-zero vector passed through the constraints.
                double[] adCurrentUtilities = _constraints.Constrain(new double[_provider.NumVariables]);   //  Start at all zeros...
                double[] adTempUtilities = new double[_provider.NumVariables];
                double[] adGradient = new double[_provider.NumVariables];

                // Tracks the previous iteration's best value for the convergence test; the first
                // iteration is compared with the null model.
                double dLastLogLikelihood = _nullLogLikelihood;  //  Start the last loglikelihood at the value for the null model...
                _bestLogLikelihood = _nullLogLikelihood;
                // Step scale for each Newton step; once reduced after a rejected step it is never
                // raised again for the rest of the run.
                double dStepValue = _provider.StepValue;
                DateTime dtStart = DateTime.Now;

                int iIteration = 0;
                for (iIteration = 0; iIteration < _provider.MaxIterations; iIteration++)
                {
                    bool bIllConditioned = false;
                    // Returns the Newton step (inverse information times score) at the current
                    // utilities and refreshes _covariances; bIllConditioned comes back true if a
                    // ridge adjustment was needed.
                    adGradient = ComputeGradient(adCurrentUtilities, ref bIllConditioned);

                    System.Diagnostics.Trace.WriteLine("Gradient: " + adGradient.FormatString<double>());

                    for (int i = 0; i < _provider.NumVariables; i++)
                    {
                        // Candidate = current + stepValue * step, computed into a separate array
                        // so the current point survives a rejected step.
                        adTempUtilities[i] = adCurrentUtilities[i] + dStepValue * adGradient[i];
                    }

                    adTempUtilities = _constraints.Constrain(adTempUtilities);

                    double logLikelihood = ComputeLogLikelihood(adTempUtilities);

                    // Ties count as acceptance, so a step with no gain is kept and then ends the
                    // run through the convergence test below.
                    if (logLikelihood >= _bestLogLikelihood)
                    {
                        _bestLogLikelihood = logLikelihood;
                        adTempUtilities.CopyTo(adCurrentUtilities, 0);
                    }
                    else
                    {
                        // A worse candidate triggers a smaller step. Once the step value is at or
                        // below 0.1 the loop stops instead, leaving iIteration below
                        // MaxIterations.
                        if (dStepValue <= 0.1)
                        {
                            //  If we've already tried step values down to 10%, quit.
                            break;
                        }
                        //  Otherwise, let's try a smaller step...
                        dStepValue -= 0.1;
                        // The decrement cancels the loop increment, so a retry does not use up an
                        // iteration; the gradient is recomputed at the unchanged current
                        // utilities.
                        iIteration--;
                        continue;
                    }

                    //  Compute the pseudo-R-squared which isn't really an R-squared.
                    double dRSquare = Math.Exp(_bestLogLikelihood / _sumTaskWeights);
                    // Infinite values are clamped to Double.MaxValue before being written to the
                    // report.
                    if (Double.IsPositiveInfinity(dRSquare) | Double.IsNegativeInfinity(dRSquare))
                        dRSquare = Double.MaxValue;

                    // Progress fraction is the zero-based iteration over MaxIterations, so it
                    // stays below 1 until the final message.
                    progress.AddMessage(String.Format("Iteration {0}  Log-likelihood = {1}"
                        , iIteration + 1, _bestLogLikelihood), iIteration * 1.0 / _provider.MaxIterations);
                    
                    reportgrid.Write(iIteration + 1, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                    // Likelihood-ratio chi-square against the null model: twice the log-likelihood
                    // gain.
                    reportgrid.Write(2 * (_bestLogLikelihood - _nullLogLikelihood), ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                    reportgrid.Write(dRSquare, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                    reportgrid.LineFeed();

                    // Runs before dLastLogLikelihood is updated, so it measures the gain of this
                    // iteration alone.
                    if (_bestLogLikelihood - dLastLogLikelihood < _provider.ConvergenceLimit)
                    {
                        //  We've converged, so let's get out of the loop and stop...
                        break;
                    }
                
                    dLastLogLikelihood = _bestLogLikelihood;

                    // Stops once RLH exceeds 0.99999, where the model assigns near-certain
                    // probability to the observed choices.
                    if (dRSquare > 0.99999)
                    {
                        break;
                    }

                    // The step from this iteration has already been accepted and reported; the run
                    // stops here with IllConditioned and a warning.
                    if (bIllConditioned)
                    {
                        reportgrid.Write("*Warning: The data are ill-conditioned.  A ridge adjustment was made.", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Italic);
                        reportgrid.LineFeed();

                        _warnings.AppendLine("The data are ill-conditioned.  A ridge adjustment was made.");

                        result = LogitResult.IllConditioned;

                        break;
                    }

                    // Checked once per accepted iteration. The exception jumps to the Canceled
                    // catch, which skips the rest of the report and the result arrays; the finally
                    // block still closes the report.
                    if (progress.CheckForCancel())
                    {
                        reportgrid.Write("*Canceled by user", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Italic);
                        reportgrid.LineFeed();

                        throw new OperationCanceledException();
                    }
                }

                // After a break, iIteration is the zero-based index of the last iteration; after a
                // full loop it equals MaxIterations.
                progress.AddMessage(String.Format("Converged in {0} iterations", iIteration), 1.0);

                string strMessage = string.Empty;
                TimeSpan tsDuration = DateTime.Now - dtStart;
                // Any break leaves iIteration below MaxIterations, so this branch also covers the
                // step-size, RLH and ill-conditioning exits; only running every iteration leads to
                // DidNotConverge.
                if (iIteration < _provider.MaxIterations)
                {
                    // Units are chosen by total duration, longest first.
                    if (tsDuration.TotalHours > 1.0)
                        strMessage = String.Format("*Converged after {0} hours, {1} minutes."
                                            , tsDuration.Hours, tsDuration.Minutes);
                    else if (tsDuration.TotalMinutes > 1.0)
                        strMessage = String.Format("*Converged after {0} minutes, {1} seconds."
                                            , tsDuration.Minutes, tsDuration.Seconds);
                    else
                        strMessage = String.Format("*Converged after {0:F2} seconds."
                                            , tsDuration.TotalSeconds);
                }
                else
                {
                    // Overrides any earlier result. The estimates and standard errors are still
                    // computed and reported below.
                    result = LogitResult.DidNotConverge;

                    if (tsDuration.TotalDays > 1.0)
                        strMessage = String.Format("*Warning: The data did not converge.  Total elapsed time was {0} days, {1} hours."
                                            , tsDuration.Days, tsDuration.Hours);
                    else if (tsDuration.TotalHours > 1.0)
                        strMessage = String.Format("*Warning: The data did not converge.  Total elapsed time was {0} hours, {1} minutes."
                                            , tsDuration.Hours, tsDuration.Minutes);
                    else if (tsDuration.TotalMinutes > 1.0)
                        strMessage = String.Format("*Warning: The data did not converge.  Total elapsed time was {0} minutes, {1} seconds."
                                            , tsDuration.Minutes, tsDuration.Seconds);
                    else
                        strMessage = String.Format("*Warning: The data did not converge.  Total elapsed time was {0:F2} seconds."
                                            , tsDuration.TotalSeconds);

                    _warnings.AppendLine("The data did not converge.");
                }
                reportgrid.Write(strMessage, ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Italic);
                reportgrid.LineFeed();

                // Fit statistics are written for every detail level except Basic.
                if (_provider.ReportDetail != LogitReportDetail.Basic)
                {
                    //  Compute some statistics based on the LogLikelihood for the null model and the converged model.
                    reportgrid.LineFeed();
                    reportgrid.Write("Log-likelihood for this model", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                    reportgrid.Write(_bestLogLikelihood, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                    reportgrid.LineFeed();
                    reportgrid.Write("Log-likelihood for null model", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                    reportgrid.Write(_nullLogLikelihood, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Underline);
                    reportgrid.LineFeed();
                    reportgrid.Write("Difference", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                    reportgrid.Write(_bestLogLikelihood - _nullLogLikelihood, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                    reportgrid.LineFeed();
                    
                    // Example with best LL -600, 10 variables and 1000 responses: AIC = 1200 + 20
                    // = 1220, BIC = 1200 + 10 * ln 1000 = 1269.08, CAIC = 1279.08, and ABIC = 1200
                    // + 10 * ln(1002/24) = 1237.32.
                    double dChiSquare = 2 * (_bestLogLikelihood - _nullLogLikelihood);
                    double dRelativeChiSquare = dChiSquare / _provider.NumVariables;
                    double dAic = -2 * _bestLogLikelihood + 2.0 * _provider.NumVariables;  
                    double dCaic = -2 * _bestLogLikelihood + _provider.NumVariables * (Math.Log(_sumResponses)+1.0);  
                    double dBic = -2 * _bestLogLikelihood + _provider.NumVariables * Math.Log(_sumResponses); 
                    double dAbic = -2 * _bestLogLikelihood + _provider.NumVariables * Math.Log((_sumResponses+2.0)/24.0);
                    double dPctCert = -100 * (_bestLogLikelihood - _nullLogLikelihood) / _nullLogLikelihood;

                    reportgrid.LineFeed();
                    reportgrid.Write("Percent Certainty", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                    reportgrid.Write(dPctCert, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                    reportgrid.LineFeed();
                    reportgrid.Write("Akaike Info Criterion", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                    reportgrid.Write(dAic, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                    reportgrid.LineFeed();
                    reportgrid.Write("Consistent Akaike Info Criterion", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Bold);
                    reportgrid.Write(dCaic, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                    reportgrid.LineFeed();
                    reportgrid.Write("Bayesian Information Criterion", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Bold);
                    reportgrid.Write(dBic, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                    reportgrid.LineFeed();
                    reportgrid.Write("Adjusted Bayesian Info Criterion", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Bold);
                    reportgrid.Write(dAbic, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                    reportgrid.LineFeed();
                    reportgrid.Write("Chi-Square", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                    reportgrid.Write(dChiSquare, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                    reportgrid.LineFeed();
                    reportgrid.Write("Relative Chi-Square", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                    reportgrid.Write(dRelativeChiSquare, ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                    reportgrid.LineFeed();
                }

                // Expands the coded utilities to the reported layout; the none flag uses the same
                // condition as Initialize and GetStdErrors, so the array lengths agree.
                _finalUtilities = EffectsCodingHelpers.Expand(adCurrentUtilities, _provider.AttributeModel, (_provider.NoneOption != ChoiceTaskNoneOption.Off) && _provider.EstimateNoneIfPresent);
                // Uses the _covariances left by the last ComputeGradient call, so it must follow
                // the loop.
                _stdErrors = GetStdErrors();

                // jj below walks these labels, _finalUtilities and _stdErrors together. The
                // main-effect, interaction, none order must match Expand and GetStdErrors.
                string[] asVarNames = _provider.VariableLabels.ToArray();
                
                //  These are the column headings for the utilities.
                reportgrid.LineFeed(2);
                reportgrid.Write("Variable", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                reportgrid.Write("Effect", ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                reportgrid.Write("Std Error", ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                reportgrid.Write("t Ratio", ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                reportgrid.LineFeed();

                //  This section computes and displays the expanded utilities, standard errors (of the coded utilities), t ratios, etc...
                //  First, main effects...

                int jj = 0;
                // Main effects: one block of rows per attribute, using the expanded parameter
                // count.
                for (int i = 0; i < _provider.AttributeModel.AttributeCount; i++)
                {
                    // Price attributes get no rows here.
                    if (_provider.AttributeModel.GetAttributeCodingMethod(i) == AttributeCodingMethod.Price)
                        continue;  // Skip prices.

                    for (int j = 0; j < _provider.AttributeModel.GetCodedParameterCount(i, VariableCodingMethod.EffectsCoded, true); j++)
                    {
                        reportgrid.Write(asVarNames[jj], ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Bold);
                        reportgrid.Write(_finalUtilities[jj], ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                        // A standard error of 100 or more is shown as asterisks in place of both
                        // the error and the t ratio (effect divided by standard error).
                        if (_stdErrors[jj] < 100)
                        {
                            reportgrid.Write(_stdErrors[jj], ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                            reportgrid.Write(_finalUtilities[jj] / _stdErrors[jj], ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                        }
                        else
                        {
                            reportgrid.Write("*******", ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                            reportgrid.Write("*******", ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                        }
                        reportgrid.LineFeed();

                        jj++;
                    }
                    reportgrid.LineFeed();
                }

                //  Next, first order interactions...

                for (int i = 0; i < _provider.AttributeModel.AttributeCount - 1; i++)
                {
                    // Expanded parameter count of the first attribute; each interacting pair
                    // contributes ns1 * ns2 rows.
                    int ns1 = _provider.AttributeModel.GetCodedParameterCount(i, VariableCodingMethod.EffectsCoded, true);
                    for (int j = i + 1; j < _provider.AttributeModel.AttributeCount; j++)
                    {
                        // Only attribute pairs (i, j) with i < j for which an interaction exists
                        // are reported.
                        if (_provider.AttributeModel.DoesInteractionExist(i, j))
                        {
                            int ns2 = _provider.AttributeModel.GetCodedParameterCount(j, VariableCodingMethod.EffectsCoded, true);
                            int itotal = ns1 * ns2;
                            for (int k = 0; k < itotal; k++)
                            {
                                reportgrid.Write(asVarNames[jj], ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Bold);
                                reportgrid.Write(_finalUtilities[jj], ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                                if (_stdErrors[jj] < 100)
                                {
                                    reportgrid.Write(_stdErrors[jj], ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                                    reportgrid.Write(_finalUtilities[jj] / _stdErrors[jj], ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                                }
                                else
                                {
                                    reportgrid.Write("*******", ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                                    reportgrid.Write("*******", ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                                }
                                reportgrid.LineFeed();

                                jj++;
                            }
                            reportgrid.LineFeed();
                        }
                    }
                }

                //  None... 
                if (_provider.EstimateNoneIfPresent && _provider.NoneOption != ChoiceTaskNoneOption.Off)
                {
                    // The none parameter is the last entry, reached after all main effects and
                    // interactions.
                    reportgrid.Write(asVarNames[jj], ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Bold);
                    reportgrid.Write(_finalUtilities[jj], ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                    if (_stdErrors[jj] < 100)
                    {
                        reportgrid.Write(_stdErrors[jj], ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                        reportgrid.Write(_finalUtilities[jj] / _stdErrors[jj], ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                    }
                    else
                    {
                        reportgrid.Write("*******", ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                        reportgrid.Write("*******", ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                    }
                    reportgrid.LineFeed();
                }


                //  Covariance matrix
                if (_provider.ReportDetail == LogitReportDetail.Full)
                {
                    reportgrid.LineFeed();
                    reportgrid.Write("Variances and Covariances of Estimates:", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                    reportgrid.LineFeed();
                    // Written in coded form, NumVariables square, not in the expanded layout used
                    // by the effects table.
                    for (int i = 0; i < _covariances.RowCount(); i++)
                    {
                        for (int j = 0; j < _covariances.ColumnCount(); j++)
                        {
                            reportgrid.Write(_covariances[i][j], ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Regular);
                        }
                        reportgrid.LineFeed();
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Swallowed here, so the caller sees LogitResult.Canceled instead of an exception.
                result = LogitResult.Canceled;
            }
            catch
            {
                // Rethrows with the original stack; the finally block still ends the report.
                throw; //  Rethrow
            }
            finally
            {
                //  End the log file...
                reportgrid.FinishedWriting();
            }
            // Reached only when no exception leaves the method, so failed runs are not timed.
            timer.Finish();
            return result;
        }

        /// <summary>
        /// Computes the run's constants: respondent and task totals, total responses, the null
        /// log-likelihood, and the expanded parameter count. It also allocates the covariance
        /// matrix. It throws if the respondent weights sum to zero.
        /// </summary>
        private void Initialize()
        {
            //  These constants only need to be computed once...
            if (_provider.UseRespondentWeights)
                _sumRespWeights = 0;
            else
                _sumRespWeights = _provider.NumRespondents;

            _sumTaskWeights = 0;
            _sumResponses = 0;
            _nullLogLikelihood = 0;

            for (int iRespondent = 0; iRespondent < _provider.NumRespondents; iRespondent++)
            {
                var resp = _provider.GetRespondent(iRespondent);
                if (_provider.UseRespondentWeights)
                    _sumRespWeights += resp.Weight;
                
                double dTempResponses = 0;
                // Each task adds -ln(number of alternatives) to the null log-likelihood,
                // unweighted. Example: 200 tasks of 3 alternatives give 200 * -1.0986 = -219.7.
                foreach (var task in resp.Tasks)
                {
                    // Raised by one per task, not by the respondent weight.
                    _sumTaskWeights ++;
                    // Adds up every response in the task, so allocation-style Y values count by
                    // their total.
                    dTempResponses += task.Y.Sum();

                    //  compute for the null model as well...
                     _nullLogLikelihood -= Math.Log(task.Y.Length);
                }
                _sumResponses += dTempResponses;
            }

            // Also reached with zero respondents, since the sum then stays zero in either mode;
            // this also keeps the division below from being by zero.
            if (_sumRespWeights == 0)
                throw new Exception("The respondent weights sum to zero.  Please adjust the weighting.");

            _avgRespWeight = _sumRespWeights / _provider.NumRespondents;

            _expandedvarcount = _provider.AttributeModel.GetCodedParameterCount(VariableCodingMethod.EffectsCoded, true, _provider.EstimateNoneIfPresent && _provider.NoneOption != ChoiceTaskNoneOption.Off);

            // Square matrix over the coded variables; ComputeGradient zeroes and refills it on
            // every call.
            _covariances = CollectionExtensions.AllocateMatrix<double>(_provider.NumVariables);
        }

        /// <summary>
        /// Builds the score vector and the information matrix over all tasks at the given
        /// utilities. It inverts the information matrix into _covariances, with a ridge adjustment
        /// if it is near-singular. It returns the inverse times the score, the Newton-Raphson step.
        /// </summary>
        private double[] ComputeGradient(double[] adUtilities, ref bool bIllConditioned)
        {
            double[] adMid = new double[_provider.NumVariables];
            double[] adExpectedValues = new double[_provider.NumVariables];

            _covariances.InitializeZero();

            for (int iRespondent = 0; iRespondent < _provider.NumRespondents; iRespondent++)
            {
                var resp = _provider.GetRespondent(iRespondent);
                for (int iTask = 0; iTask < resp.Tasks.Length; iTask++)
                {
                    // X is centered in place below, so it is copied to keep the provider's task
                    // data intact for later calls and for ComputeLogLikelihood.
                    double[,] aadX = resp.Tasks[iTask].X.Copy();   
                    double[] adY = (double[])resp.Tasks[iTask].Y.Clone();
                    int iResp = adY.Length;

                    // Logit choice probabilities: exp of each alternative's utility divided by
                    // their sum. Example: utilities ln 2 and 0 give 2/3 and 1/3.
                    double[] adYHat = MatrixMath.Multiply(aadX, adUtilities).Select(x => Math.Exp(x)).ToArray();
                    adYHat = adYHat.Select(x => x / adYHat.Sum()).ToArray();

                    //  Compute the expected values for each column...
                    adExpectedValues.InitializeZero();
                    // Probability-weighted mean of each design column for this task, which is
                    // subtracted below to center X.
                    for (int iRow = 0; iRow < iResp; iRow++)
                        for (int iCol = 0; iCol < _provider.NumVariables; iCol++)
                            adExpectedValues[iCol] += aadX[iRow, iCol] * adYHat[iRow];

                    //  Subtract the expected values from their respective columns...
                    for (int iRow = 0; iRow < iResp; iRow++)
                        for (int iCol = 0; iCol < _provider.NumVariables; iCol++)
                            aadX[iRow, iCol] -= adExpectedValues[iCol];

                    //  Compute the utilites squared (V) and sum(V) (accumulate them overall observations in this set)
                    for (int iRow = 0; iRow < iResp; iRow++)
                        for (int iCol = 0; iCol < _provider.NumVariables; iCol++)
                            adMid[iCol] += resp.Weight * aadX[iRow, iCol] * adY[iRow];

                    // Adds weight * sum over alternatives of p * x * x' for the centered rows, the
                    // information matrix, accumulated in _covariances; adMid above holds the
                    // matching score, weight * centered X' * Y.
                    for (int iRow = 0; iRow < iResp; iRow++)
                    {
                        for (int iCol = 0; iCol < _provider.NumVariables; iCol++)
                        {
                            for (int jCol = 0; jCol < _provider.NumVariables; jCol++)
                            {
                                _covariances[iCol][jCol] += resp.Weight * aadX[iRow, iCol] * aadX[iRow, jCol] * adYHat[iRow];
                            }
                        }
                    }
                } //  for each task...
            } //  for each respondent

            // Divides by the average weight so the score and information use the same scale as
            // ComputeLogLikelihood; skipped when the average is 1.
            if (_avgRespWeight != 1)
            {
                for (int i = 0; i < _provider.NumVariables; i++)
                {
                    adMid[i] /= _avgRespWeight;
                    for (int j = 0; j < _provider.NumVariables; j++)
                    {
                        _covariances[i][j] /= _avgRespWeight;
                    }
                }
            }

            // While the determinant is below 1e-10 (negative included), adds 1e-5 to every
            // diagonal entry, up to 10000 times, so at most 0.1 in total; any adjustment sets
            // bIllConditioned.
            for (int iRidge = 0; iRidge < 10000; iRidge++)
            {
                if (MatrixMath.Determinant(_covariances) < 1e-10)
                {
                    //  We have a singular matrix for the covariances, so adjust...
                    bIllConditioned = true;
                    for (int i = 0; i < _provider.NumVariables; i++)
                    {
                        _covariances[i][i] += 1e-5;  //  "Ridge adjustment"
                    }
                }
                else
                {
                    break;
                }
            }
            // From here on _covariances holds the inverse, which GetStdErrors and the D-efficiency
            // read as the covariance of the estimates.
            _covariances = MatrixMath.Inverse(_covariances);

            double[] gradient = MatrixMath.Multiply(_covariances, adMid);

            return gradient;
        }

        /// <summary>
        /// Weighted sum of task log-likelihoods over all respondents, divided by the average
        /// weight; unweighted runs use weight 1, so the division is by 1.
        /// </summary>
        private double ComputeLogLikelihood(double[] adUtilities)
        {
            double logLike = 0;
            for (int iRespondent = 0; iRespondent < _provider.NumRespondents; iRespondent++)
            {
                var resp = _provider.GetRespondent(iRespondent);
                for (int iTask = 0; iTask < resp.Tasks.Length; iTask++)
                {
                    logLike += ComputeTaskLogLikelihood(resp.Tasks[iTask].X, resp.Tasks[iTask].Y, adUtilities) * resp.Weight;
                }
            }
            return logLike / _avgRespWeight;
        }

        /// <summary>
        /// Log-likelihood of one task: the sum over alternatives of Y times the log of that
        /// alternative's choice probability.
        /// </summary>
        private double ComputeTaskLogLikelihood(double[,] aadX, double[] adY, double[] adBetas)
        {
            int iNumAlts = aadX.RowCount();
            int iNumVars = aadX.ColumnCount();

            var yhat = MatrixMath.Multiply(aadX, adBetas);

            // Subtracting the largest utility leaves the probabilities unchanged but keeps
            // Math.Exp from overflowing.
            double max = yhat.Max();
            for (int i = 0; i < iNumAlts; i++)
            {
                yhat[i] -= max;
            }

            double accum = 0;
            double product = 1;
            for (int j = 0; j < iNumAlts; j++)
            {
                // Example: utilities 1 and 0 with Y = [1, 0] shift to 0 and -1, giving product 1
                // and accum 1 + e^-1 = 1.368, so the task log-likelihood is ln(1 / 1.368) =
                // -0.313.
                product *= Math.Pow(Math.Exp(yhat[j]), adY[j]);
                accum += Math.Exp(yhat[j]);
            }

            // Dividing by accum raised to the total of Y normalizes every chosen term, so multiple
            // or allocated responses each count once per unit of Y.
            return Math.Log(product / Math.Pow(accum, adY.Sum()));
        }

        /// <summary>
        /// Walks the coded parameters (iCurrent) and the expanded output (iCurrentExpanded) in
        /// step: main effects first, then interactions, then none. Entries for omitted
        /// effects-coded levels are derived from sums of covariances.
        /// </summary>
        private double[] GetStdErrors()
        {
            int iCurrent = 0;
            int iCurrentExpanded = 0;
            double[] result = new double[_expandedvarcount];

            for (int i = 0; i < _provider.AttributeModel.AttributeCount; i++)
            {
                switch (_provider.AttributeModel.GetAttributeCodingMethod(i))
                {
                    // Price, LinearNegative and ProductNegative attributes advance neither index
                    // and add no entry.
                    case AttributeCodingMethod.Price:
                        continue;
                    case AttributeCodingMethod.LinearNegative:
                        continue;
                    case AttributeCodingMethod.ProductNegative:
                        continue;
                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.Product:
                        // A single coded parameter: the standard error is the square root of its
                        // variance.
                        result[iCurrentExpanded++] = Math.Sqrt(_covariances[iCurrent][iCurrent]);
                        iCurrent++;
                        break;
                    // L levels have L-1 coded parameters. The omitted last level is minus their
                    // sum, so its variance is the sum of the whole block. Example: variances 0.04
                    // and 0.09 with covariance 0.01 give 0.2, 0.3 and sqrt(0.04 + 0.09 + 0.02) =
                    // 0.387.
                    case AttributeCodingMethod.Categorical:
                        double dSum = 0;
                        int iTemp = iCurrent;
                        for (int j = 0; j < _provider.AttributeModel.GetAttributeLevelCount(i) - 1; j++)
                        {
                            result[iCurrentExpanded] = Math.Sqrt(_covariances[iCurrent][iCurrent]);
                            for (int k = 0; k < _provider.AttributeModel.GetAttributeLevelCount(i) - 1; k++)
                            {
                                dSum += _covariances[iCurrent][iTemp + k];
                            }
                            iCurrentExpanded++;
                            iCurrent++;
                        }
                        result[iCurrentExpanded++] = Math.Sqrt(dSum);
                        break;
                }
            }

            for (int i = 0; i < _provider.AttributeModel.AttributeCount - 1; i++)
            {
                // Cell-grid width for attribute i: its level count, or 1 for linear and product
                // coding.
                int iStartAttrL1 = _provider.AttributeModel.GetAttributeLevelCount(i);
                if (_provider.AttributeModel.GetAttributeCodingMethod(i) == AttributeCodingMethod.Linear || _provider.AttributeModel.GetAttributeCodingMethod(i) == AttributeCodingMethod.Product)
                   iStartAttrL1 = 1;

                for (int j = i + 1; j < _provider.AttributeModel.AttributeCount; j++)
                {
                    if (_provider.AttributeModel.DoesInteractionExist(i, j))
                    {
                        int iStartAttrL2 = _provider.AttributeModel.GetAttributeLevelCount(j);
                        if (_provider.AttributeModel.GetAttributeCodingMethod(j) == AttributeCodingMethod.Linear || _provider.AttributeModel.GetAttributeCodingMethod(j) == AttributeCodingMethod.Product)
                            iStartAttrL2 = 1;

                        // Start positions are saved because the second pass rewalks the same
                        // block.
                        int iTemp = iCurrent;
                        int iTempExpanded = iCurrentExpanded;

                        //  One-level interactions first...
                        for (int k = 0; k < iStartAttrL1; k++)
                        {
                            for (int l = 0; l < iStartAttrL2; l++)
                            {
                                // The first pass fills only cells where neither attribute is at an
                                // omitted last categorical level; those cells map one-to-one onto
                                // coded parameters.
                                bool bInclude = true;
                                if (_provider.AttributeModel.GetAttributeCodingMethod(i) == AttributeCodingMethod.Categorical && k == iStartAttrL1 - 1)
                                    bInclude = false;
                                if (_provider.AttributeModel.GetAttributeCodingMethod(j) == AttributeCodingMethod.Categorical && l == iStartAttrL2 - 1)
                                    bInclude = false;

                                if (bInclude)
                                {
                                    double dVariance = _covariances[iCurrent][iCurrent];

                                    result[iCurrentExpanded] = Math.Sqrt(dVariance);
                                    iCurrent++;
                                }
                                iCurrentExpanded++;
                            }
                        }

                        //  Now two-level interactions
                        iCurrent = iTemp;
                        // The second pass rewalks the grid and fills only the cells involving an
                        // omitted last level, deriving each from the coded parameters of its row,
                        // column or whole block.
                        iCurrentExpanded = iTempExpanded;
                        for (int pk = 0; pk < iStartAttrL1; pk++)  //  Cross first item
                        {
                            for (int pl = 0; pl < iStartAttrL2; pl++)  //  Within first item
                            {
                                // Flags whether this cell sits on the omitted last level of
                                // attribute i and of attribute j, respectively.
                                bool bIn = _provider.AttributeModel.GetAttributeCodingMethod(i) == AttributeCodingMethod.Categorical && pk == iStartAttrL1 - 1;
                                bool bIn2 = _provider.AttributeModel.GetAttributeCodingMethod(j) == AttributeCodingMethod.Categorical && pl == iStartAttrL2 - 1;
                                if (bIn || bIn2)
                                {
                                    if (bIn && bIn2)
                                    {
                                        // Both levels omitted: the cell is the sum of the whole
                                        // (L1-1)(L2-1) block, so all its covariances are summed.
                                        result[iCurrentExpanded] = SumError(iTemp, iTemp + (iStartAttrL1 - 1) * (iStartAttrL2 - 1) - 1, 1);
                                    }
                                    else if (bIn2)
                                    {
                                        // After the row's L2-1 increments, iCurrent points past
                                        // that row, so this range covers the row's coded
                                        // parameters.
                                        result[iCurrentExpanded] = SumError(iCurrent - iStartAttrL2 + 1, iCurrent - 1, 1);
                                    }
                                    else if (bIn)
                                    {
                                        if (_provider.AttributeModel.GetAttributeCodingMethod(j) == AttributeCodingMethod.Categorical)
                                        {
                                            // Last row of two categoricals: stepping by L2-1 from
                                            // the block start picks one column's coded parameters;
                                            // iCurrent++ moves to the next column.
                                            result[iCurrentExpanded] = SumError(iCurrent - (iStartAttrL1 - 1) * (iStartAttrL2 - 1), iCurrent - 1, iStartAttrL2 - 1);
                                            iCurrent++;
                                        }
                                        else
                                        {
                                            // Attribute j has width 1, so the range covers the
                                            // L1-1 coded parameters just passed.
                                            result[iCurrentExpanded] = SumError(iCurrent - iStartAttrL1 + 1, iCurrent - 1, 1);
                                        }
                                    }
                                }
                                else
                                    iCurrent++;

                                // Every cell, filled or not, has one slot in the expanded output.
                                iCurrentExpanded++;
                            }
                        }

                        // Moves iCurrent past the block's coded parameters. When neither attribute
                        // is categorical, every cell took the increment branch, so iCurrent
                        // already sits past the block.
                        if (_provider.AttributeModel.GetAttributeCodingMethod(i) == AttributeCodingMethod.Categorical && _provider.AttributeModel.GetAttributeCodingMethod(j) == AttributeCodingMethod.Categorical)
                            iCurrent = iTemp + (iStartAttrL1 - 1) * (iStartAttrL2 - 1);
                        else if (_provider.AttributeModel.GetAttributeCodingMethod(i) == AttributeCodingMethod.Categorical)
                            iCurrent = iTemp + (iStartAttrL1 - 1);
                        else if (_provider.AttributeModel.GetAttributeCodingMethod(j) == AttributeCodingMethod.Categorical)
                            iCurrent = iTemp + (iStartAttrL2 - 1);
                    }
                }
            }

            if (_provider.EstimateNoneIfPresent && _provider.NoneOption != ChoiceTaskNoneOption.Off)
            {
                // The none parameter is the last coded parameter and the last expanded entry.
                result[iCurrentExpanded] = Math.Sqrt(_covariances[iCurrent][iCurrent]);
                iCurrentExpanded++;
            }
            return result;
        }

        /// <summary>
        /// Standard error of a sum of coded parameters: the square root of all pairwise covariances
        /// over the indices iStart..iEnd taken iStep apart.
        /// </summary>
        private double SumError(int iStart, int iEnd, int iStep)
        {
            // Starts at the smallest positive double, so an empty range (iStart > iEnd) returns a
            // tiny positive value rather than zero.
            double result = double.Epsilon;
            for (int i = iStart; i <= iEnd; i+= iStep)
            {
                for (int j = iStart; j <= iEnd; j+= iStep)
                {
                    result += _covariances[i][j];
                }
            }
            return Math.Sqrt(result);
        }
    }
}
