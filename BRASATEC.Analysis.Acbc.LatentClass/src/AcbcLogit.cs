/*
 * Fits a weighted multinomial logit to the respondents' choice tasks by Newton steps, then writes
 * a fit report and packages the estimates. Estimate drives the work: Initialize sums the weights
 * and builds the null log-likelihood. Each iteration then calls ComputeGradient, which fills the
 * shared _covariances field with the Hessian, inverts it and returns the Newton step, and
 * ComputeLogLikelihood, which scores trial utilities task by task through
 * ComputeTaskLogLikelihood. Each gradient call overwrites _covariances, so the standard errors,
 * covariance dump and D-efficiency read afterwards all come from the last call. Initialize must
 * run first, since it allocates _covariances and sets the average weight that both later methods
 * divide by.
 */
using BRASATEC.Analysis.Acbc.LatentClass.Abstractions;
using BRASATEC.Analysis.Build.Acbc.Legacy;
using BRASATEC.Analysis.Mathematics.Statistics;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.ReportGrid.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace BRASATEC.Analysis.Acbc.LatentClass
{
  public partial class AcbcLogit
  {
    /// <summary>
    /// Source of respondents, their tasks and every setting used here (counts, step size, iteration
    /// cap, convergence limit, report detail).
    /// </summary>
    private readonly IAcbcLogitDataProvider _provider;
    /// <summary>
    /// Filled through ref arguments by ExpandPartialParameters at the end of Estimate and returned
    /// as the result's Utilities; _stdErrors likewise becomes StandardErrors.
    /// </summary>
    private double[] _finalUtilities;
    private double[] _stdErrors;
    /// <summary>
    /// Highest log-likelihood accepted so far; it starts at the null value, so a trial step is kept
    /// only if it scores at least that.
    /// </summary>
    private double _bestLogLikelihood;
    /// <summary>
    /// Holds the weighted Hessian while ComputeGradient builds it, then its inverse, which Estimate
    /// reads as the variance-covariance matrix of the estimates.
    /// </summary>
    private double[][] _covariances;
    /// <summary>
    /// Counts tasks: Initialize adds 1 per task whatever the respondent weight, so exp(LL / count)
    /// is a per-task geometric mean likelihood.
    /// </summary>
    private double _sumTaskWeights;
    private double _sumRespWeights;
    /// <summary>
    /// Sum of respondent weights over the respondent count; gradient, Hessian and log-likelihood
    /// are divided by it so weights act only relatively. Example: weights 2, 2 and 2 give an
    /// average of 2 and the same results as weights of 1.
    /// </summary>
    private double _avgRespWeight;
    /// <summary>
    /// Sum of every Y entry across all tasks, used as the sample size N in the information
    /// criteria.
    /// </summary>
    private double _sumResponses;
    /// <summary>
    /// Built by Initialize as a sum of -ln J per task; baseline for the chi-square and percent
    /// certainty.
    /// </summary>
    private double _nullLogLikelihood;
    /// <summary>
    /// Collects warning lines during Estimate; its text becomes the result's Warnings.
    /// </summary>
    private readonly StringBuilder _warnings = new StringBuilder();

    /// <summary>
    /// Only stores the provider; nothing is read from it until Estimate runs.
    /// </summary>
    public AcbcLogit(IAcbcLogitDataProvider provider)
    {
      _provider = provider;
    }

    /// <summary>
    /// Runs the whole fit and report in one call. Every outcome is wrapped: cancellation gives a
    /// Canceled result, any other exception (zero weights, a piecewise attribute in an interaction)
    /// gives Failure with its message, and the finally block closes the report grid in every case.
    /// </summary>
    public OperationResult<AcbcLogitResults> Estimate(IProgress<ProgressUpdate> progress, CancellationToken cancellationToken, IReportGrid reportGrid)
    {
      try
      {
        // report progress
        if (progress != null)
        {
          progress.Report(new ProgressUpdate(0, "Estimating, please wait...", null));
        }

        // start
        reportGrid.BeginWriting(true);
        // Set only when a ridge adjustment ends the loop; copied into the result.
        bool bIllConditioned = false;

        // write initial header
        reportGrid.Write("Number of Respondents");
        reportGrid.Write(_provider.NumRespondents, aligment: ReportGridAlignment.Right);
        reportGrid.LineFeed(2);
        reportGrid.Write("Iteration", aligment: ReportGridAlignment.Right);
        reportGrid.Write("Chi-Square", aligment: ReportGridAlignment.Right);
        reportGrid.Write("Fit Statistic (RLH)", aligment: ReportGridAlignment.Right);
        reportGrid.LineFeed();

        // init
        Initialize();
        // adUtilities holds the accepted estimates, starting from all zeros; adUtilities_tmp holds
        // each trial point before it is accepted or thrown away.
        double[] adUtilities = new double[_provider.NumVariables];
        double[] adUtilities_tmp = new double[_provider.NumVariables];
        double[] gradient = new double[_provider.NumVariables];
        // LLprev is the value the convergence test compares against.
        double LLprev = _nullLogLikelihood;
        _bestLogLikelihood = _nullLogLikelihood;
        // Multiplier on the Newton direction; it is lowered by 0.1 after each rejected step and
        // never raised again within this run.
        double dStepVal = _provider.StepValue;
        DateTime dtStart = DateTime.Now;

        // estimate
        int iter = 0;
        // A rejected step decrements iter before continue, so retries with a smaller step do not
        // use up iterations; each retry recomputes the gradient at the same utilities.
        for (iter = 0; iter < _provider.MaxIterations; iter++)
        {
          // compute gradient
          bool ill = false;
          // Returns the Newton direction (inverse Hessian times gradient) and, as a side effect,
          // refreshes _covariances at the current utilities and may set ill.
          gradient = ComputeGradient(adUtilities, ref ill);

          // compute new utilities
          for (int i = 0; i < _provider.NumVariables; i++)
          {
            // Trial point: current utilities plus dStepVal times the Newton direction. Example:
            // utility 0.5 and direction 0.2 give 0.7 at step 1.0, and 0.68 after one rejection
            // lowers the step to 0.9.
            adUtilities_tmp[i] = adUtilities[i] + dStepVal * gradient[i];
          }

          // check fit
          double LLcur = ComputeLogLikelihood(adUtilities_tmp);

          // save LL and utilities if better
          if (LLcur >= _bestLogLikelihood)
          {
            // A tie counts as an improvement, so a trial is kept whenever the log-likelihood does
            // not fall.
            _bestLogLikelihood = LLcur;
            adUtilities_tmp.CopyTo(adUtilities, 0);
          }
          else
          {
            // learning rate too high?
            if (dStepVal > 0.1)
            {
              // Shrink the step and retry from the same utilities. Example: from 1.0, rejections
              // give 0.9, 0.8 and so on; once the step is no longer above 0.1, a further rejection
              // ends the loop with the best utilities kept.
              dStepVal -= 0.1;
              iter--;
              continue;
            }
            else
              break;
          }

          // compute Fit
          double dFit = Math.Exp(_bestLogLikelihood / _sumTaskWeights);
          // RLH is exp of the best log-likelihood over the task count. Example: LL -693.1 over
          // 1000 tasks gives exp(-0.6931) ≈ 0.5. An infinite result is capped at double.MaxValue
          // so the report cell stays numeric.
          if ((double.IsPositiveInfinity(dFit)) || (double.IsNegativeInfinity(dFit))) dFit = double.MaxValue;

          // report progress
          if (progress != null)
          {
            // The progress fraction is the iteration index over the cap, so it stays below 1 until
            // the final report after the loop.
            progress.Report(new ProgressUpdate(iter * 1.0 / _provider.MaxIterations, string.Format("Iteration {0}  Log-likelihood = {1}", (iter + 1), _bestLogLikelihood), null));
          }
          reportGrid.Write(iter + 1, aligment: ReportGridAlignment.Right);
          // Chi-square column: twice the gain over the null log-likelihood.
          reportGrid.Write(2 * (_bestLogLikelihood - _nullLogLikelihood), aligment: ReportGridAlignment.Right);
          reportGrid.Write(dFit, aligment: ReportGridAlignment.Right);
          reportGrid.LineFeed();

          // check convergence
          if (_bestLogLikelihood - LLprev < _provider.ConvergenceLimit)
            break;
          // Updated only after the convergence test, so the next pass compares against this pass's
          // value. The loop also stops when the fit exceeds 0.99999, meaning near-certain
          // predictions.
          LLprev = _bestLogLikelihood;

          // check LL again
          if (dFit > 0.99999)
            break;

          // check for ill conditional and check again
          if (ill == true)
          {
            // A ridge adjustment stops estimation after the step just accepted; the warning goes
            // both to the grid and to the returned warnings.
            reportGrid.Write("*Warning: The data are ill-conditioned.  A ridge adjustment was made.");
            reportGrid.LineFeed();
            _warnings.AppendLine("The data are ill-conditioned.  A ridge adjustment was made.");
            bIllConditioned = true;
            break;
          }

          // check if cancel button was pressed
          if (cancellationToken.IsCancellationRequested)
          {
            // Cancellation is checked only after an accepted step that did not stop the loop; the
            // exception is caught below and becomes a Canceled result.
            reportGrid.Write("*Canceled by user");
            reportGrid.LineFeed();
            throw new OperationCanceledException();
          }
        }
        if (progress != null)
        {
          // iter is the index where the loop stopped, or MaxIterations if it ran out.
          progress.Report(new ProgressUpdate(1.0, string.Format("Converged in {0} iterations", iter), null));
        }

        // converged?
        string sConverge = string.Empty;
        TimeSpan elapsedTime = DateTime.Now - dtStart;
        // Any early break, whether convergence, near-perfect fit, ridge adjustment or a step that
        // could not shrink further, takes this branch; only reaching the cap gives the
        // non-convergence warning.
        if (iter < _provider.MaxIterations) // did converge
        {
          // Elapsed time is printed in the coarsest unit that exceeds 1. Example: 75 seconds
          // prints as 1 minutes, 15 seconds.
          if (elapsedTime.TotalHours > 1.0)
            sConverge = string.Format("*Converged after {0} hours, {1} minutes.", elapsedTime.Hours, elapsedTime.Minutes);
          else if (elapsedTime.TotalMinutes > 1.0)
            sConverge = string.Format("*Converged after {0} minutes, {1} seconds.", elapsedTime.Minutes, elapsedTime.Seconds);
          else
            sConverge = string.Format("*Converged after {0:F2} seconds.", elapsedTime.TotalSeconds);
        }
        else // did NOT converge
        {
          if (elapsedTime.TotalDays > 1.0)
            sConverge = string.Format("*Warning: The data did not converge.  Total elapsed time was {0} days, {1} hours.", elapsedTime.Days, elapsedTime.Hours);
          else if (elapsedTime.TotalHours > 1.0)
            sConverge = string.Format("*Warning: The data did not converge.  Total elapsed time was {0} hours, {1} minutes.", elapsedTime.Hours, elapsedTime.Minutes);
          else if (elapsedTime.TotalMinutes > 1.0)
            sConverge = string.Format("*Warning: The data did not converge.  Total elapsed time was {0} minutes, {1} seconds.", elapsedTime.Minutes, elapsedTime.Seconds);
          else
            sConverge = string.Format("*Warning: The data did not converge.  Total elapsed time was {0:F2} seconds.", elapsedTime.TotalSeconds);
          // Only the non-converged case adds to the returned warnings.
          _warnings.AppendLine("The data did not converge.");
        }
        reportGrid.Write(sConverge);
        reportGrid.LineFeed();

        // report
        double modelChiSq;
        double relativeChiSq;
        double cicTerm;
        double ccicTerm;
        double bicTerm;
        double adjbicTerm;
        double dCertainty;
        // Fit statistics are skipped for Minimal detail; the result's percent certainty is
        // computed again when the result is built, so it does not depend on this block.
        if (_provider.ReportDetail != AcbcLogitReportDetail.Minimal)
        {
          // output the detailed report
          reportGrid.LineFeed();
          reportGrid.Write("Log-likelihood for this model"); reportGrid.Write(_bestLogLikelihood, aligment: ReportGridAlignment.Right); reportGrid.LineFeed();
          reportGrid.Write("Log-likelihood for null model"); reportGrid.Write(_nullLogLikelihood, aligment: ReportGridAlignment.Right, cellStyle: ReportGridCellStyles.Underline); reportGrid.LineFeed();
          reportGrid.Write("Difference"); reportGrid.Write(_bestLogLikelihood - _nullLogLikelihood, aligment: ReportGridAlignment.Right);
          reportGrid.LineFeed();

          // get log-likelyhood stats
          modelChiSq = 2 * (_bestLogLikelihood - _nullLogLikelihood);
          // p is NumVariables, the length of the estimated vector, which also holds any
          // interaction and screener terms.
          relativeChiSq = modelChiSq / _provider.NumVariables;
          cicTerm = (-2 * _bestLogLikelihood) + (2 * _provider.NumVariables);
          // N in the consistent AIC, BIC and adjusted BIC is _sumResponses. Example: LL -600, p 10
          // and N 1000 give AIC 1220 and BIC 1200 + 10·ln 1000 ≈ 1269.1.
          ccicTerm = (-2 * _bestLogLikelihood) + (_provider.NumVariables * (Math.Log(_sumResponses) + 1));
          bicTerm = (-2 * _bestLogLikelihood) + (_provider.NumVariables * (Math.Log(_sumResponses)));            //-2LL + (p * [log N])
          adjbicTerm = (-2 * _bestLogLikelihood) + (_provider.NumVariables * (Math.Log((_sumResponses + 2) / 24)));                               //-2LL + (p * [log (N+2)/24]

          // Share of the null log-likelihood removed by the model, as a percent. Example: null
          // -1000 and model -600 give -100·400/-1000 = 40.
          dCertainty = -100 * (_bestLogLikelihood - _nullLogLikelihood) / _nullLogLikelihood;

          // diplsay
          reportGrid.LineFeed();
          reportGrid.Write("Percent Certainty"); reportGrid.Write(dCertainty, aligment: ReportGridAlignment.Right); reportGrid.LineFeed();
          reportGrid.Write("Akaike Info Criterion"); reportGrid.Write(cicTerm, aligment: ReportGridAlignment.Right); reportGrid.LineFeed();
          reportGrid.Write("Consistent Akaike Info Criterion", cellStyle: ReportGridCellStyles.Italic); reportGrid.Write(ccicTerm, aligment: ReportGridAlignment.Right); reportGrid.LineFeed();
          reportGrid.Write("Bayesian Information Criterion", cellStyle: ReportGridCellStyles.Italic); reportGrid.Write(bicTerm, aligment: ReportGridAlignment.Right); reportGrid.LineFeed();
          reportGrid.Write("Adjusted Bayesian Info Criterion", cellStyle: ReportGridCellStyles.Italic); reportGrid.Write(adjbicTerm, aligment: ReportGridAlignment.Right); reportGrid.LineFeed();
          reportGrid.Write("Chi-Square"); reportGrid.Write(modelChiSq, aligment: ReportGridAlignment.Right); reportGrid.LineFeed();
          reportGrid.Write("Relative Chi-Square"); reportGrid.Write(relativeChiSq, aligment: ReportGridAlignment.Right); reportGrid.LineFeed();
        }

        // write the heading line for utilities
        reportGrid.LineFeed(2);
        reportGrid.Write("Variable");
        reportGrid.Write("Effect", aligment: ReportGridAlignment.Right);
        reportGrid.Write("Std Error", aligment: ReportGridAlignment.Right);
        reportGrid.Write("t Ratio", aligment: ReportGridAlignment.Right);
        reportGrid.LineFeed();

        // write the utilities
        int iAdj = 0;
        // iAdj walks adUtilities and the diagonal of _covariances in parameter order: attributes
        // in model order, then interactions, then the screener term. Each case below must advance
        // it by exactly the number of parameters its coding uses, or every later row is shifted.
        for (int iAtt = 0; iAtt < _provider.AttributeModel.Count; iAtt++)
        {
          double dStdErr;
          switch (_provider.AttributeModel.AttributeCodingMethods[iAtt])
          {
            case AttributeCodingMethod.Excluded:
              // Excluded attributes own no parameters, so iAdj does not move.
              continue;

            case AttributeCodingMethod.PartWorth:
              // Part-worth attributes get Count - 1 rows; the last level has no printed row.
              for (int iAttLabel = 0; iAttLabel < _provider.AttributeModel[iAtt].Count - 1; iAttLabel++)
              {
                reportGrid.Write(_provider.AttributeModel[iAtt][iAttLabel].Label, cellStyle: ReportGridCellStyles.Italic);
                reportGrid.Write(adUtilities[iAdj], aligment: ReportGridAlignment.Right);

                // write t-score too
                dStdErr = Math.Sqrt(_covariances[iAdj][iAdj]);
                if (dStdErr < 100)
                {
                  reportGrid.Write(dStdErr, aligment: ReportGridAlignment.Right);
                  reportGrid.Write(adUtilities[iAdj] / dStdErr, aligment: ReportGridAlignment.Right);
                }
                else
                {
                  reportGrid.Write("*******", aligment: ReportGridAlignment.Right);
                  reportGrid.Write("*******", aligment: ReportGridAlignment.Right);
                }
                reportGrid.LineFeed();
                iAdj++;
              }
              reportGrid.LineFeed();
              break;

            case AttributeCodingMethod.Linear:
            case AttributeCodingMethod.LogLinear:
            case AttributeCodingMethod.UserSpecified:
              // Linear, log-linear and user-specified codings use one parameter, labelled with the
              // attribute name.
              reportGrid.Write(_provider.AttributeModel[iAtt].Label, cellStyle: ReportGridCellStyles.Italic);
              reportGrid.Write(adUtilities[iAdj], aligment: ReportGridAlignment.Right);

              // write t-score too
              dStdErr = Math.Sqrt(_covariances[iAdj][iAdj]);
              if (dStdErr < 100)
              {
                reportGrid.Write(dStdErr, aligment: ReportGridAlignment.Right);
                reportGrid.Write(adUtilities[iAdj] / dStdErr, aligment: ReportGridAlignment.Right);
              }
              else
              {
                reportGrid.Write("*******", aligment: ReportGridAlignment.Right);
                reportGrid.Write("*******", aligment: ReportGridAlignment.Right);
              }
              reportGrid.LineFeed(2);
              iAdj++;
              break;

            case AttributeCodingMethod.Piecewise:
              for (int iAttLabel = 0; iAttLabel < _provider.AttributeModel[iAtt].Count - 1; iAttLabel++)
              {
                // Piecewise rows are numbered from 1. Example: attribute Price with 4 levels gives
                // Price_1, Price_2 and Price_3.
                string sAttName = string.Format("{0}_{1}", _provider.AttributeModel[iAtt].Label, iAttLabel + 1);
                reportGrid.Write(sAttName, cellStyle: ReportGridCellStyles.Italic);
                reportGrid.Write(adUtilities[iAdj], aligment: ReportGridAlignment.Right);

                // write t-score too
                dStdErr = Math.Sqrt(_covariances[iAdj][iAdj]);
                if (dStdErr < 100)
                {
                  reportGrid.Write(dStdErr, aligment: ReportGridAlignment.Right);
                  reportGrid.Write(adUtilities[iAdj] / dStdErr, aligment: ReportGridAlignment.Right);
                }
                else
                {
                  reportGrid.Write("*******", aligment: ReportGridAlignment.Right);
                  reportGrid.Write("*******", aligment: ReportGridAlignment.Right);
                }
                reportGrid.LineFeed();
                iAdj++;
              }
              reportGrid.LineFeed();
              break;
            default:
              break;
          }
        }

        // now write out the interactions
        for (int i = 0; i < _provider.AttributeModel.Interactions.Count; i++)
        {
          // Each interaction owns one parameter for every pair of its two attributes' labels,
          // ordered by the first attribute's labels and then the second's.
          AttributeInteraction intr = _provider.AttributeModel.Interactions[i]; // get the interaction

          // write out attributes betas

          // first generate the label strings
          int idx1 = intr.Attribute1;
          int idx2 = intr.Attribute2;
          List<string> labels1 = new List<string>();
          List<string> labels2 = new List<string>();
          switch (_provider.AttributeModel.AttributeCodingMethods[idx1])
          {
            case AttributeCodingMethod.PartWorth:
              for (int j = 0; j < _provider.AttributeModel[idx1].Count - 1; j++)
              {
                labels1.Add(_provider.AttributeModel[idx1][j].Label);
              }
              break;
            case AttributeCodingMethod.Linear:
            case AttributeCodingMethod.LogLinear:
            case AttributeCodingMethod.UserSpecified:
              labels1.Add(_provider.AttributeModel[idx1].Label);
              break;
            case AttributeCodingMethod.Piecewise:
              // A piecewise attribute in an interaction throws; the catch below turns this into a
              // Failure result.
              throw new NotSupportedException();
            case AttributeCodingMethod.Excluded:
              // An excluded attribute yields no labels, so the interaction prints nothing and uses
              // no parameters.
              break;
          }

          // second generate the label strings
          switch (_provider.AttributeModel.AttributeCodingMethods[idx2])
          {
            case AttributeCodingMethod.PartWorth:
              for (int j = 0; j < _provider.AttributeModel[idx2].Count - 1; j++)
              {
                labels2.Add(_provider.AttributeModel[idx2][j].Label);
              }
              break;

            case AttributeCodingMethod.Linear:
            case AttributeCodingMethod.LogLinear:
            case AttributeCodingMethod.UserSpecified:
              labels2.Add(_provider.AttributeModel[idx2].Label);
              break;

            case AttributeCodingMethod.Piecewise:
              throw new NotSupportedException();

            case AttributeCodingMethod.Excluded:
              break;
          }

          // output
          for (int j = 0; j < labels1.Count; j++)
          {
            for (int k = 0; k < labels2.Count; k++)
            {
              // Example: a 3-level part-worth attribute crossed with a linear one gives 2 × 1 = 2
              // rows.
              string sName = string.Format("{0} x {1}", labels1[j], labels2[k]);
              reportGrid.Write(sName, cellStyle: ReportGridCellStyles.Italic);
              reportGrid.Write(adUtilities[iAdj], aligment: ReportGridAlignment.Right);

              // write t-score too
              double dStdErr = Math.Sqrt(_covariances[iAdj][iAdj]);
              if (dStdErr < 100)
              {
                reportGrid.Write(dStdErr, aligment: ReportGridAlignment.Right);
                reportGrid.Write(adUtilities[iAdj] / dStdErr, aligment: ReportGridAlignment.Right);
              }
              else
              {
                reportGrid.Write("*******", aligment: ReportGridAlignment.Right);
                reportGrid.Write("*******", aligment: ReportGridAlignment.Right);
              }
              reportGrid.LineFeed();
              iAdj++;
            }
          }
        }

        // write out the screener parameter
        if (_provider.IncludeScreenerParameter)
        {
          // The screener term, when present, is the last parameter and is printed under the label
          // NONE.
          reportGrid.Write("NONE", cellStyle: ReportGridCellStyles.Italic);
          reportGrid.Write(adUtilities[iAdj], aligment: ReportGridAlignment.Right);

          // write t-score too
          double dStdErr = Math.Sqrt(_covariances[iAdj][iAdj]);
          if (dStdErr < 100)
          {
            reportGrid.Write(dStdErr, aligment: ReportGridAlignment.Right);
            reportGrid.Write(adUtilities[iAdj] / dStdErr, aligment: ReportGridAlignment.Right);
          }
          else
          {
            reportGrid.Write("*******", aligment: ReportGridAlignment.Right);
            reportGrid.Write("*******", aligment: ReportGridAlignment.Right);
          }
          reportGrid.LineFeed();
        }

        // write out the stderr matrix if requested
        if (_provider.ReportDetail == AcbcLogitReportDetail.Full)
        {
          reportGrid.LineFeed();
          reportGrid.Write("Variances and Covariances of Estimates:");
          reportGrid.LineFeed();
          // Full detail dumps the whole inverse Hessian from the last ComputeGradient call, row by
          // row.
          for (int i = 0; i < _covariances.RowCount(); i++)
          {
            for (int j = 0; j < _covariances.ColumnCount(); j++)
            {
              reportGrid.Write(_covariances[i][j], aligment: ReportGridAlignment.Right);
            }
            reportGrid.LineFeed();
          }
        }

        // compute the D-Efficiency (expand parial params first)
        ExpandPartialParameters(adUtilities, ref _finalUtilities, ref _stdErrors);
        // D-efficiency uses only the leading p × p block of the covariance matrix, with p the
        // count the attribute model reports for CategoricalLinear coding with both flags false.
        int p = _provider.AttributeModel.GetCodedParameterCount(VariableCodingMethod.CategoricalLinear, false, false);
        double[][] vcovMat = MatrixExtensions.AllocateMatrix<double>(p);
        for (int i = 0; i < p; i++)
        {
          for (int j = 0; j < p; j++)
          {
            vcovMat[i][j] = _covariances[i][j];
          }
        }
        double det = LinearAlgebra.Determinant(vcovMat);
        double dDEfficiency;
        if (det > 0.0)
        {
          // det raised to -1/p. Example: p 2 and det 0.25 give 0.25^-0.5 = 2.
          dDEfficiency = Math.Pow(det, -1.0 / p);
        }
        else
        {
          // -1 marks an undefined efficiency: a non-positive determinant, or a value that IsValid
          // rejects.
          dDEfficiency = -1.0;
        }
        if (!dDEfficiency.IsValid())
          dDEfficiency = -1;

        // PercentCertainty uses the same formula as dCertainty, so Minimal reports still return
        // it.
        AcbcLogitResults result = new AcbcLogitResults()
        {
          Utilities = _finalUtilities,
          StandardErrors = _stdErrors,
          IsIllConditioned = bIllConditioned,
          LogLikelihood = _bestLogLikelihood,
          PercentCertainty = -100 * (_bestLogLikelihood - _nullLogLikelihood) / _nullLogLikelihood,
          DEfficiency = dDEfficiency,
          Warnings = _warnings.ToString()
        };
        return new OperationResult<AcbcLogitResults>(OperationResultStatus.Success, null, result);
      }
      catch (OperationCanceledException)
      {
        // A Canceled result carries neither a message nor data.
        return new OperationResult<AcbcLogitResults>(OperationResultStatus.Canceled, null, null);
      }
      catch (Exception e)
      {
        return new OperationResult<AcbcLogitResults>(OperationResultStatus.Failure, e.Message, null);
      }
      finally
      {
        // Runs on every path, pairing with BeginWriting at the top.
        reportGrid.FinishedWriting();
      }
    }

    // function Initialize()
    // initializes miscallenaous matrices and constants

    private void Initialize()
    {
      // initialize
      _sumRespWeights = 0;
      // Resets the totals so Estimate can run again, then walks every respondent and task once.
      _sumTaskWeights = 0;
      _sumResponses = 0;
      _nullLogLikelihood = 0.0;                    // log-likelihood of null model

      // null model
      for (int i = 0; i < _provider.NumRespondents; i++)
      {
        AcbcBuildRespondent resp = _provider.GetRespondent(i);

        _sumRespWeights += resp.Weight;
        double sum = 0;
        foreach (AcbcBuildRespondent.Task task in resp.Tasks)
        {
          _sumTaskWeights++;
          sum += task.Y.Sum();
          // Each task subtracts ln J for its J alternatives, whatever its weight. Example: tasks
          // with 3 and 4 alternatives give -(ln 3 + ln 4) ≈ -2.485.
          _nullLogLikelihood -= Math.Log(task.Y.Length);   // this is simlar to LL(B=0) = sum(Yj_i) * log(1/J);
        }
        // N for the information criteria is the sum of Y entries, not the task count. The
        // zero-weight check that follows also catches zero respondents before the average divides
        // by NumRespondents; its exception becomes a Failure result.
        _sumResponses += sum;
      }

      // avoid divide by zero
      if (_sumRespWeights == 0)
        throw new Exception("The respondent weights sum to zero.  Please adjust the weighting.");

      // compute average respondent weight, only needed for computing hessian
      _avgRespWeight = _sumRespWeights / _provider.NumRespondents;

      // allocate some matrices
      _covariances = MatrixExtensions.AllocateMatrix<double>(_provider.NumVariables);
    }

    // function ComputeGradient

    private double[] ComputeGradient(double[] adUtilities, ref bool bIllConditioned)
    {
      // Builds the weighted gradient and Hessian at adUtilities in one pass over all tasks and
      // ridges the Hessian if it is near singular. It then replaces _covariances with the inverse
      // and returns the inverse times the gradient, the Newton step. bIllConditioned is only ever
      // set to true here, never cleared.
      double[] gradient = new double[_provider.NumVariables];
      double[] adEyyHat = new double[_provider.NumVariables];          // pre-compputed value used in E[yy]

      // initialize hessian
      _covariances.InitializeZero();

      // compute gradient and Hessian
      for (int i = 0; i < _provider.NumRespondents; i++)
      {
        AcbcBuildRespondent resp = _provider.GetRespondent(i);
        for (int j = 0; j < resp.Tasks.Length; j++)
        {
          // X is copied because its rows are centred in place below; the provider's matrix stays
          // unchanged.
          double[][] aadXDiff = resp.Tasks[j].X.Copy();                            // temp matrix
          double[] adYDiff = (double[])resp.Tasks[j].Y.Clone();                    // make a copy
          int iYDiffLen = adYDiff.Length;

          // compute X * Beta, and exponentiate the response
          double[] yhat = LinearAlgebra.Multiply(aadXDiff, adUtilities).Select(x => Math.Exp(x)).ToArray();
          yhat = yhat.Select(x => x / yhat.Sum()).ToArray();             // not needed, but to be complete

          // compute E(yj)
          adEyyHat.InitializeZero();
          for (int m = 0; m < iYDiffLen; m++)
          {
            for (int k = 0; k < _provider.NumVariables; k++)
            {
              // adEyyHat ends as the probability-weighted mean row of X for this task.
              adEyyHat[k] += aadXDiff[m][k] * yhat[m];
            }
          }

          // compute (Xj - E(yj))
          for (int m = 0; m < iYDiffLen; m++)
          {
            for (int k = 0; k < _provider.NumVariables; k++)
            {
              // Centring each row on that mean gives x_m - E[x], which both the gradient and the
              // Hessian use.
              aadXDiff[m][k] -= adEyyHat[k];
            }
          }

          // gradient elements:
          for (int m = 0; m < iYDiffLen; m++)
          {
            for (int k = 0; k < _provider.NumVariables; k++)
            {
              // The gradient adds weight × (x_m - E[x]) × y_m, so alternatives with zero Y add
              // nothing.
              gradient[k] += resp.Weight * aadXDiff[m][k] * adYDiff[m];
            }
          }

          // compute part of Hessian matrix
          for (int m = 0; m < iYDiffLen; m++)
          {
            double dExpXb = yhat[m];
            for (int k = 0; k < _provider.NumVariables; k++)
            {
              for (int l = 0; l < _provider.NumVariables; l++)
              {
                // Hessian term: weight × probability × outer product of the centred row; summed
                // over alternatives, this is the covariance of X under yhat.
                _covariances[k][l] += resp.Weight * aadXDiff[m][k] * aadXDiff[m][l] * dExpXb;
              }
            }
          }
        }
      }

      // adjust the gradient and hessian for average respondent weight, if average wt is not 1
      if (_avgRespWeight != 1)
      {
        // Dividing by the average weight matches ComputeLogLikelihood's scaling, keeping the step
        // consistent with the scores Estimate compares.
        for (int j = 0; j < _provider.NumVariables; j++)
        {
          gradient[j] /= _avgRespWeight;
          for (int k = 0; k < _provider.NumVariables; k++)
          {
            _covariances[j][k] /= _avgRespWeight;
          }
        }
      }

      // if Hessian is singular, add ridge value and retry
      for (int count = 0; count < 10000; count++)
      {
        // Up to 10000 passes add 1e-5 to the diagonal until the determinant reaches 1e-10, so at
        // most 0.1 is added; the flag makes Estimate stop after this step.
        if (LinearAlgebra.Determinant(_covariances) >= 1.0E-10)
          break;

        // ill conditioned
        bIllConditioned = true;

        // add ridge value
        for (int j = 0; j < _provider.NumVariables; j++)
        {
          _covariances[j][j] += 1.0E-5;
        }
      }

      // compute inverse of Hessian
      _covariances = LinearAlgebra.Inverse(_covariances);

      // out
      return LinearAlgebra.Multiply(_covariances, gradient);
    }

    // function ComputeLogLikelihood

    private double ComputeLogLikelihood(double[] adUtilities)
    {
      // Sums each task's log-likelihood times its respondent's weight, then divides by the average
      // weight, the same scaling ComputeGradient applies. Example: two respondents weighted 1 and
      // 3 (average 2) count as 0.5 and 1.5.
      double dLogLik = 0.0;

      for (int i = 0; i < _provider.NumRespondents; i++)
      {
        AcbcBuildRespondent resp = _provider.GetRespondent(i);
        for (int k = 0; k < resp.Tasks.Length; k++)
        {
          dLogLik += ComputeTaskLogLikelihood(resp.Tasks[k].X, resp.Tasks[k].Y, adUtilities) * resp.Weight;
        }
      }

      // scale
      dLogLik /= _avgRespWeight;

      // output
      return dLogLik;
    }

    // function ComputeTaskLogLikelihood

    private double ComputeTaskLogLikelihood(double[][] aadX, double[] adY, double[] adBetas)
    {
      // Returns the logit log-likelihood of one task: the sum of y_i·xb_i minus sum(y)·ln(sum of
      // exp(xb)).
      int iLen = aadX.RowCount();
      double[] adXb = LinearAlgebra.Multiply(aadX, adBetas);

      // use a trick to avoid overflow and underflow
      double dXbMax = adXb.Max();
      for (int i = 0; i < iLen; i++)
        adXb[i] -= dXbMax;

      double dSum = 0.0;
      double dProd = 1.0;
      for (int i = 0; i < iLen; i++)
      {
        // Example: xb of 2 and 0 with y of 1 and 0 shift to 0 and -2; dProd is 1 and dSum is 1 +
        // e^-2 ≈ 1.135, so the result is -ln 1.135 ≈ -0.127, the log of probability 0.881.
        dProd *= Math.Pow(Math.Exp(adXb[i]), adY[i]);
        dSum += Math.Exp(adXb[i]);
      }

      return Math.Log(dProd) - adY.Sum() * Math.Log(dSum);
    }

    // function SumError

    private double SumError(int iStart, int iEnd, int iStep)
    {
      // Takes the square root of the sum of every covariance entry whose row and column both lie
      // on iStart, iStart+iStep, … up to iEnd inclusive, giving the standard error of the sum of
      // those parameters. Starting from double.Epsilon keeps the total above zero when the entries
      // cancel exactly. Example: variances 0.04 and 0.09 with covariance 0.01 give sqrt(0.15) ≈
      // 0.387.
      double dSum = double.Epsilon;
      for (int i = iStart; i <= iEnd; i += iStep)
      {
        for (int j = iStart; j <= iEnd; j += iStep)
        {
          dSum += _covariances[i][j];
        }
      }
      return Math.Sqrt(dSum);
    }

  } // end of class AcbcLogit
} // end of namespace
