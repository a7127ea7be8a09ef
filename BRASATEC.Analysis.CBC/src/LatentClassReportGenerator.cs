/*
 * Turns the results of a latent class estimation into a tabbed report grid. GenerateLatentClass
 * writes one tab per group count, in ascending order. Each tab holds segment sizes, utility
 * tables, the iteration history, warnings and fit statistics. It then adds a Summary tab with run
 * settings and replication tables, cross-tabulations of memberships between solutions, and a
 * Segment Membership tab. GenerateLogit writes a single report from the best one-group
 * replication. Both start with BeginWriting and end with FinishedWriting; in between, the code
 * treats each Write as the next cell of the current row and LineFeed as ending that row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.CBC;

namespace BRASATEC.Analysis.CBC
{
  /// <summary>
  /// Stateless helpers; every method writes straight into the grid it is given, so the order of
  /// calls is the order of cells in the report.
  /// </summary>
  public static class LatentClassReportGenerator
  {
    /// <summary>
    /// Writes the whole multi-group report in a fixed order: a tab per group count, then Summary
    /// (including the tabulations), then Segment Membership. The boolean flags only add or omit
    /// sections; none of them changes the values shown.
    /// </summary>
    public static void GenerateLatentClass(
      ILatentClassResults results,
      IReportGrid reportgrid,
      ILatentClassSettings runsettings,
      bool userespondentweighting,
      bool reportrescaledutils,
      bool reportstandarderrors,
      bool tabulateallsolutions)
    {
      // The group counts come from the results, and the loop below sorts them. A tab for 2 groups
      // therefore always precedes one for 3, whatever order the array holds.
      int[] arrNumberOfGroups = results.SolutionGroupSizes;
      reportgrid.BeginWriting(false);

      foreach (int iGroups in arrNumberOfGroups.OrderBy(x => x))
      {
        // Only the best replication for each group count is shown on its tab; all replications
        // appear only in the Summary tables further down.
        var solution = results.GetBestReplication(iGroups);
        reportgrid.AddTab(String.Format("{0} Groups", iGroups));
        string strTitle = "Solution for One Group";
        // Singular wording is used for a count of 1; any larger count uses the number, e.g.
        // "Solution for 3 Groups".
        if (iGroups > 1) 
          strTitle = String.Format("Solution for {0} Groups", iGroups);

        // The replication number is appended only when several replications were run, e.g. " (Best
        // Replication: 4)".
        if (runsettings.ReplicationCount > 1)
          strTitle += String.Format(" (Best Replication: {0})", solution.Replication);

        reportgrid.Write(strTitle, ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.Underline | ReportGridCellStyles.LargeFont);
        reportgrid.LineFeed();
        reportgrid.Write("Segment Sizes", ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.HorizShade);
        for (int group = 0; group < iGroups; group++)
        {
          // Membership holds fractions, so 0.253 is shown as "25.3%". Membership must have at
          // least iGroups entries.
          var segmentSize = String.Format("{0:F1}%", 100.0 * solution.Membership[group]);
          reportgrid.Write(segmentSize, ReportGridAlignment.Right);
        }
        reportgrid.LineFeed(2);
        
        if (reportrescaledutils)
        {
          // One rescaled utility vector per segment, indexed [segment][utility], which matches the
          // layout of solution.Solutions that DisplayResultsInGrid expects.
          var arrRescaledSolutions = new double[iGroups][];
          for (int group = 0; group < iGroups; group++)
            arrRescaledSolutions[group] = UtilityConvert.Rescale(UtilityConversionType.ZeroCenteredDiffs, results.AttributeModel, (uint)results.NoneOption != 0, solution.Solutions[group]).ToArray();

          // When requested, the rescaled table is written before the raw one, and both use the
          // same label rows.
          DisplayResultsInGrid(results, reportgrid, "Zero-Centered Diffs", arrRescaledSolutions);
        }
        DisplayResultsInGrid(results, reportgrid, "Raw Utilities", solution.Solutions);
        // Standard errors come from the same solution and share the raw utilities' layout; values
        // of 100 or more are masked by DisplayStandardErrorsInGrid.
        if (reportstandarderrors)
          DisplayStandardErrorsInGrid(results, reportgrid, "Standard Errors (Raw Utilities)", solution.StandardErrors);

        reportgrid.Write("Data Summary", ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.LargeFont);
        reportgrid.LineFeed();

        // Header row for the iteration history: iteration, log-likelihood, gain, then one size
        // column per segment.
        reportgrid.Write("Iteration");
        reportgrid.Write("Log-likelihood", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.Write("Gain");
        for (int group = 0; group < iGroups; group++)
          reportgrid.Write(String.Format("Segment {0} Size", group + 1), ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.LineFeed();

        // Row 0 holds the null log-likelihood as the starting point, with no gain or size cells.
        reportgrid.Write(0, ReportGridAlignment.Right,  ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.Write(solution.NullLogLikelihood, ReportGridAlignment.Right,  ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);

        reportgrid.LineFeed();
        // Iterations are shown numbered from 1, and each row carries that iteration's
        // log-likelihood, gain and segment sizes.
        for (int iter = 0; iter < solution.Iterations.Count; iter++)
        {
          reportgrid.Write(iter + 1, ReportGridAlignment.Right);
          reportgrid.Write(solution.Iterations[iter].LogLikelihood, ReportGridAlignment.Right, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
          reportgrid.Write(solution.Iterations[iter].Gain, ReportGridAlignment.Right, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
          for (int group = 0; group < iGroups; group++)
          {
            // Sizes here are percentages without the % sign, e.g. 0.4 becomes "40.0", unlike the
            // segment sizes at the top of the tab.
            var segmentSize = String.Format("{0:F1}", 100.0 * solution.Iterations[iter].Membership[group]);
            reportgrid.Write(segmentSize, ReportGridAlignment.Right, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
          }
          reportgrid.LineFeed();
        }
 
        if (solution.IllConditioned)
        {
          reportgrid.Write("*Warning: The data are ill-conditioned.", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.LargeFont);
          reportgrid.LineFeed();
        }

        if (solution.ScaleWasConstrained)
        {
          reportgrid.Write("*Warning: To avoid overfitting, the raw scores have been constrained to a range of 10.", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.LargeFont);
          reportgrid.LineFeed();
        }

        // Non-convergence is judged only by the iteration count reaching MaxIterations. A run with
        // 500 iterations and MaxIterations of 500 gets the warning.
        if (solution.Iterations.Count == runsettings.MaxIterations)
        {
          reportgrid.Write("*Warning: The data did not converge.", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.LargeFont);
          reportgrid.LineFeed();
        }

        // The Any test skips the loop when no segment stayed at its random start; otherwise one
        // warning line is written per flagged segment, numbered from 1.
        if (solution.IsRandomSolution.Any(b => b))
        {
          for (int group = 0; group < iGroups; group++)
          {
            if (solution.IsRandomSolution[group])
            {
              reportgrid.Write(String.Format("*Warning: Segment #{0} did not find a set of utilities that was better than the original random starting point.", group + 1), ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.LargeFont);
              reportgrid.LineFeed();
            }
          }
        }


        // Fit statistics for this group count, one labelled row each; the same values reappear in
        // the Summary tab's replication tables.
        reportgrid.LineFeed();
        reportgrid.Write("Percent Certainty", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.Write(solution.PctCert, ReportGridAlignment.Right, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.LineFeed();

        reportgrid.Write("Akaike Info Criterion", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.Write(solution.AIC, ReportGridAlignment.Right, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.LineFeed();

        reportgrid.Write("Consistent Akaike Info Criterion", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.Write(solution.CAIC, ReportGridAlignment.Right, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.LineFeed();

        reportgrid.Write("Bayesian Information Criterion", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.Write(solution.BIC, ReportGridAlignment.Right, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.LineFeed();

        reportgrid.Write("Adjusted Bayesian Info Criterion", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.Write(solution.ABIC, ReportGridAlignment.Right, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.LineFeed();

        reportgrid.Write("Chi-Square", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.Write(solution.ChiSq, ReportGridAlignment.Right, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.LineFeed();

        reportgrid.Write("Relative Chi-Square", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.Write(solution.RelChiSq, ReportGridAlignment.Right, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.LineFeed(2);

        // Written only when there is more than one group. For respondent rows [0.9, 0.1] and [0.6,
        // 0.4] the text shows 0.75000.
        if (iGroups > 1)
        {
          reportgrid.Write(String.Format("The average maximum membership probability is {0:F5}.", GetAvgMaxProbability(solution.Probabilities)), ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.LargeFont);
          reportgrid.LineFeed();
        }

        // A null Constraints is treated like an empty one. The note appears when at least one
        // constraint exists or when respondents are weighted.
        if ((runsettings.Constraints != null && runsettings.Constraints.Count() > 0) || userespondentweighting)
        {
          reportgrid.Write("Due to weights or constraints, significance tests and standard errors may not be accurate.", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.LargeFont);
          reportgrid.LineFeed();
        }
      }

      // The Summary tab is added only after every group-count tab has been written, so it appears
      // after them.
      reportgrid.AddTab("Summary");
      reportgrid.Write(String.Format("Latent Class Estimation ({0} {1})", results.StartTime.ToShortDateString(), results.StartTime.ToShortTimeString()), ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.Underline | ReportGridCellStyles.LargeFont);
      reportgrid.LineFeed(2);

      reportgrid.Write("Minimum number of groups", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
      // The minimum and maximum here come from the run settings, while the replication tables and
      // tabulations below take their range from results.SolutionGroupSizes.
      reportgrid.Write(runsettings.SolutionGroupSizes.Min(), ReportGridAlignment.Right);
      reportgrid.LineFeed();

      reportgrid.Write("Maximum number of groups", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
      reportgrid.Write(runsettings.SolutionGroupSizes.Max(), ReportGridAlignment.Right);
      reportgrid.LineFeed();

      reportgrid.Write("Number of replications", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
      reportgrid.Write(runsettings.ReplicationCount, ReportGridAlignment.Right);
      reportgrid.LineFeed();

      reportgrid.Write("Maximum number of iterations", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
      reportgrid.Write(runsettings.MaxIterations, ReportGridAlignment.Right);
      reportgrid.LineFeed();

      reportgrid.Write("Convergence limit for log-likelihood", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
      reportgrid.Write(runsettings.ConvergenceLimit, ReportGridAlignment.Right);
      reportgrid.LineFeed();

      // Constraints and weighting are each listed only when in effect; the weighting block also
      // shows the weight range taken from the results.
      if ((runsettings.Constraints != null && runsettings.Constraints.Count() > 0))
      {
        reportgrid.Write("Using constraints", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.LineFeed();
      }

      if (userespondentweighting)
      {
        reportgrid.Write("Respondents are weighted", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.LineFeed();

        reportgrid.Write("Minimum respondent weight", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.Write(results.MininumRespondentWeight, ReportGridAlignment.Right);
        reportgrid.LineFeed();

        reportgrid.Write("Maximum respondent weight", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.Write(results.MaximumRespondentWeight, ReportGridAlignment.Right);
        reportgrid.LineFeed();
      }

      if (reportstandarderrors)
      {
        reportgrid.Write("Standard errors reported", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.LineFeed();
      }

      if (tabulateallsolutions)
      {
        reportgrid.Write("All pairs of solutions will be tabulated", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.LineFeed();
      }

      reportgrid.Write("Random number seed", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
      reportgrid.Write(results.RandomSeedUsed, ReportGridAlignment.Right);
      reportgrid.LineFeed(2);

      reportgrid.Write("Null log-likelihood", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
      reportgrid.Write(results.NullLogLikelihood, ReportGridAlignment.Right);
      reportgrid.LineFeed(2);

      // The replication tables are written only when more than one replication was run; with a
      // single replication the group tabs already hold the same numbers.
      if (runsettings.ReplicationCount > 1)
      {
        reportgrid.Write("Summary of best replications", ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.Underline | ReportGridCellStyles.LargeFont);
        reportgrid.LineFeed();

        reportgrid.Write("Groups", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.Write("Replication", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.Write("Log-likelihood", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.Write("Pct Cert", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.Write("AIC", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.Write("CAIC", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.Write("BIC", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.Write("ABIC", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.Write("Chi-Square", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.Write("Relative Chi-Square", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
        reportgrid.LineFeed(1);

        // Every integer from the smallest to the largest group count is requested. If the sizes
        // were {2, 5}, counts 3 and 4 would also be fetched, so the results must hold each count
        // in that range.
        for (int groups = results.SolutionGroupSizes.Min(); groups <= results.SolutionGroupSizes.Max(); groups++)
        {
          var solution = results.GetBestReplication(groups);
          reportgrid.Write(groups, ReportGridAlignment.Right, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
          reportgrid.Write(solution.Replication, ReportGridAlignment.Right, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
          reportgrid.Write(solution.LogLikelihood, ReportGridAlignment.Right, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
          reportgrid.Write(solution.PctCert, ReportGridAlignment.Right, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
          reportgrid.Write(solution.AIC, ReportGridAlignment.Right, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
          reportgrid.Write(solution.CAIC, ReportGridAlignment.Right, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
          reportgrid.Write(solution.BIC, ReportGridAlignment.Right, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
          reportgrid.Write(solution.ABIC, ReportGridAlignment.Right, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
          reportgrid.Write(solution.ChiSq, ReportGridAlignment.Right, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
          reportgrid.Write(solution.RelChiSq, ReportGridAlignment.Right, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
          reportgrid.LineFeed();
        }

        reportgrid.LineFeed();

        reportgrid.Write("Summary of all replications", ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.Underline | ReportGridCellStyles.LargeFont);
        reportgrid.LineFeed();

        // The headers for the all-replications table are written with default styling, unlike the
        // shaded headers of the best-replications table above.
        reportgrid.Write("Groups");
        reportgrid.Write("Replication");
        reportgrid.Write("Log-likelihood");
        reportgrid.Write("Pct Cert");
        reportgrid.Write("AIC");
        reportgrid.Write("CAIC");
        reportgrid.Write("BIC");
        reportgrid.Write("ABIC");
        reportgrid.Write("Chi-Square");
        reportgrid.Write("Relative Chi-Square");
        reportgrid.LineFeed(1);

        for (int groups = results.SolutionGroupSizes.Min(); groups <= results.SolutionGroupSizes.Max(); groups++)
        {
          // All replications for a group count are listed in replication order, so the best one
          // appears among them at its own position.
          var solutions = results.GetAllReplications(groups);
          foreach (LatentClassSolutionInfo solution in solutions.OrderBy(x => x.Replication))
          {
            reportgrid.Write(solution.GroupCount, ReportGridAlignment.Right);
            reportgrid.Write(solution.Replication, ReportGridAlignment.Right);
            reportgrid.Write(solution.LogLikelihood, ReportGridAlignment.Right);
            reportgrid.Write(solution.PctCert, ReportGridAlignment.Right);
            reportgrid.Write(solution.AIC, ReportGridAlignment.Right);
            reportgrid.Write(solution.CAIC, ReportGridAlignment.Right);
            reportgrid.Write(solution.BIC, ReportGridAlignment.Right);
            reportgrid.Write(solution.ABIC, ReportGridAlignment.Right);
            reportgrid.Write(solution.ChiSq, ReportGridAlignment.Right);
            reportgrid.Write(solution.RelChiSq, ReportGridAlignment.Right);
            reportgrid.LineFeed();
          }
        }

        reportgrid.LineFeed();
      }

      // Both trailing sections take their range from the results rather than from the settings
      // used in the Summary rows. The tabulations stay on the Summary tab, and
      // AddGroupMembershipTab opens the last tab.
      TabulateGroupsInGrid(results, reportgrid, results.SolutionGroupSizes.Min(), results.SolutionGroupSizes.Max(), tabulateallsolutions);
      AddGroupMembershipTab(results, reportgrid, results.SolutionGroupSizes.Min(), results.SolutionGroupSizes.Max());
      // Ends the writing session opened by BeginWriting at the start of the method.
      reportgrid.FinishedWriting();
    }

    /// <summary>
    /// Builds a report gride for the logit estimated solution.
    /// </summary>
    /// <param name="results">The results of the latent class estimation algorithm.</param>
    /// <param name="reportgrid">The report grid to add the results to.</param>
    /// <param name="runsettings">The settings for the computation.</param>
    /// <param name="userespondentweighting">Indicates if the respondents were weighted.</param>
    /// <param name="reportcovariances">Indicates if the covariance matrix was computed.</param>
    public static void GenerateLogit(
      ILatentClassResults results,
      IReportGrid reportgrid,
      ILatentClassSettings runsettings,
      bool userespondentweighting,
      bool reportcovariances)
    {
      // The third argument is true here but false in the multi-group display helpers. The label
      // count sets how many utility rows are written, so Solutions[0] and StandardErrors[0] need
      // at least that many entries.
      var arrLabels = EffectsCodingHelpers.
                      GetExpandedVariableLabels(results.AttributeModel, (uint)results.NoneOption != 0, true).ToList();

      // A logit report is the one-group solution, so only index 0 of Solutions, StandardErrors and
      // Covariances is read below.
      var solution = results.GetBestReplication(1);

      // Opens a session with true, where GenerateLatentClass passes false; no AddTab call follows,
      // so everything lands on whatever tab the grid starts with.
      reportgrid.BeginWriting(true);

      reportgrid.Write("Raw Utilities",
                       ReportGridAlignment.Left,
                       ReportGridFontStyle.Bold,
                       ReportGridCellStyles.LargeFont);
      reportgrid.LineFeed();

      reportgrid.Write("Label",
                       ReportGridAlignment.Center,
                       ReportGridFontStyle.Bold,
                       ReportGridCellStyles.HorizShade);
      reportgrid.Write("Score", ReportGridAlignment.Center, ReportGridFontStyle.Bold);
      reportgrid.Write("Std Error", ReportGridAlignment.Center, ReportGridFontStyle.Bold);

      reportgrid.LineFeed();

      // One row per label: label, raw score, standard error. A standard error of 100 or more is
      // shown as "*******" instead of the number, as in DisplayStandardErrorsInGrid.
      for (int iLabel = 0; iLabel < arrLabels.Count(); iLabel++)
      {
        // label
        reportgrid.Write(arrLabels[iLabel],
                         ReportGridAlignment.Left,
                         horizstyle: ReportGridCellStyles.HorizShade);

        // score
        reportgrid.Write(solution.Solutions[0][iLabel], ReportGridAlignment.Right);

        // standard error
        if (solution.StandardErrors[0][iLabel] < 100)
          reportgrid.Write(solution.StandardErrors[0][iLabel], ReportGridAlignment.Right);
        else
          reportgrid.Write("*******", ReportGridAlignment.Right);

        reportgrid.LineFeed();
      }

      reportgrid.LineFeed(3);
      reportgrid.Write("Data Summary", ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.LargeFont);
      reportgrid.LineFeed();

      reportgrid.Write("Number of Respondents", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
      reportgrid.Write(results.RespondentCount, ReportGridAlignment.Right);
      reportgrid.LineFeed(2);

      // Iteration table whose columns are derived per row from the stored log-likelihoods rather
      // than read from the solution.
      reportgrid.Write("Iteration", ReportGridAlignment.Right);
      reportgrid.Write("Chi-Square", ReportGridAlignment.Right);
      reportgrid.Write("Fit Statistic (RLH)", ReportGridAlignment.Right);
      reportgrid.LineFeed();

      for (int iter = 0; iter < solution.Iterations.Count(); iter++)
      {
        var info = solution.Iterations[iter];
        // The stored Iteration number is used here, unlike GenerateLatentClass, which numbers rows
        // by position.
        reportgrid.Write(info.Iteration, ReportGridAlignment.Right);
        // Chi-square is twice the gain over the null model: log-likelihood -900 against a null of
        // -1000 gives 2 × 100 = 200.
        var chiSq = 2 * (info.LogLikelihood - results.NullLogLikelihood);
        reportgrid.Write(chiSq, ReportGridAlignment.Right);
        // RLH is the exponential of the log-likelihood per task: -693.1 over 1000 tasks gives
        // exp(-0.6931) ≈ 0.5.
        var ftstat = Math.Exp(info.LogLikelihood / results.TotalTasks);
        reportgrid.Write(ftstat, ReportGridAlignment.Right);
        reportgrid.LineFeed();
      }

      // Exactly one message is chosen, in priority order: ill-conditioned, constrained scale,
      // converged (fewer iterations than the maximum), otherwise not converged. An ill-conditioned
      // run therefore never shows the convergence or timing text.
      var strReason = string.Empty;
      var duration = (results.FinishTime - results.StartTime);
      if (solution.IllConditioned)
        strReason = "*Warning: The data are ill-conditioned.";
      else if (solution.ScaleWasConstrained)
        strReason = "*Warning: To avoid overfitting, the raw scores have been constrained to a range of 10.";
      else if (solution.Iterations.Count() < runsettings.MaxIterations)
      {
        // Uses whole-unit TimeSpan components for display. A 90-second run has TotalMinutes 1.5,
        // so it prints "1 minutes, 30 seconds"; exactly 60 seconds is not above 1 and prints
        // "60.00 seconds".
        if (duration.TotalHours > 1)
          strReason = String.Format("*Converged after {0} hours, {1} minutes.", duration.Hours, duration.Minutes);
        else if (duration.TotalMinutes > 1)
          strReason = String.Format("*Converged after {0} minutes, {1} seconds.", duration.Minutes, duration.Seconds);
        else
          strReason = String.Format("*Converged after {0:F2} seconds.", duration.TotalSeconds);
      }
      else // (solution.Iterations.Count() == runsettings.MaxIterations)
      {
        // The non-converged branch adds a days tier ahead of the hours tier: 26 hours gives
        // TotalDays above 1 and prints "1 days, 2 hours".
        if (duration.TotalDays > 1)
          strReason = String.Format(
            "*Warning: The data did not converge.  Total elapsed time was {0} days, {1} hours.",
             duration.Days, duration.Hours);
        else if (duration.TotalHours > 1)
          strReason = String.Format(
            "*Warning: The data did not converge.  Total elapsed time was {0} hours, {1} minutes.",
             duration.Hours, duration.Minutes);
        else if (duration.TotalMinutes > 1)
          strReason = String.Format(
            "*Warning: The data did not converge.  Total elapsed time was {0} minutes, {1} seconds.",
             duration.Minutes, duration.Seconds);
        else
          strReason = String.Format(
            "*Warning: The data did not converge.  Total elapsed time was {0:F2} seconds.",
            duration.TotalSeconds);
      }

      reportgrid.Write(strReason, ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.LargeFont);
      reportgrid.LineFeed(2);

      reportgrid.Write("Log-likelihood for this model", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
      reportgrid.Write(solution.LogLikelihood, ReportGridAlignment.Right);
      reportgrid.LineFeed();

      reportgrid.Write("Log-likelihood for null model", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
      // The null log-likelihood is underlined so that the next row reads as the difference of the
      // two rows above it.
      reportgrid.Write(results.NullLogLikelihood, ReportGridAlignment.Right, ReportGridFontStyle.Normal, ReportGridCellStyles.Underline);
      reportgrid.LineFeed();

      reportgrid.Write("Difference");
      reportgrid.Write(solution.LogLikelihood - results.NullLogLikelihood, ReportGridAlignment.Right);
      reportgrid.LineFeed(2);

      reportgrid.Write("Percent Certainty");
      reportgrid.Write(solution.PctCert, ReportGridAlignment.Right);
      reportgrid.LineFeed();

      reportgrid.Write("Akaike Info Criterion");
      reportgrid.Write(solution.AIC, ReportGridAlignment.Right);
      reportgrid.LineFeed();

      reportgrid.Write("Consistent Akaike Info Criterion", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
      reportgrid.Write(solution.CAIC, ReportGridAlignment.Right);
      reportgrid.LineFeed();

      reportgrid.Write("Bayesian Information Criterion", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
      reportgrid.Write(solution.BIC, ReportGridAlignment.Right);
      reportgrid.LineFeed();

      reportgrid.Write("Adjusted Bayesian Info Criterion", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.HorizShade);
      reportgrid.Write(solution.ABIC, ReportGridAlignment.Right);
      reportgrid.LineFeed();

      reportgrid.Write("Chi-Square");
      reportgrid.Write(solution.ChiSq, ReportGridAlignment.Right);
      reportgrid.LineFeed();

      reportgrid.Write("Relative Chi-Square");
      reportgrid.Write(solution.RelChiSq, ReportGridAlignment.Right);
      reportgrid.LineFeed(3);

      // The covariance matrix is written only on request, as bare numbers with no row or column
      // labels.
      if (reportcovariances)
      {
        reportgrid.Write("Covariances Matrix", ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.LargeFont);
        reportgrid.LineFeed();

        // Row and column counts come from Covariances[0] itself, so the printed size follows the
        // stored matrix rather than the label list.
        for (int iRow = 0; iRow < solution.Covariances[0].RowCount(); ++iRow)
        {
          for (int iCol = 0; iCol < solution.Covariances[0].ColumnCount(); ++iCol)
            reportgrid.Write(solution.Covariances[0][iRow][iCol], ReportGridAlignment.Right);

          reportgrid.LineFeed();
        }
      }

      reportgrid.FinishedWriting();
    }

    /// <summary>
    /// Prints a utility table transposed from its storage: aadResults is [segment][utility], while
    /// the grid shows one row per utility label and one column per segment.
    /// </summary>
    private static void DisplayResultsInGrid(ILatentClassResults results, IReportGrid reportgrid, string strTitle, double[][] aadResults)
    {
      reportgrid.Write(strTitle, ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.LargeFont);
      reportgrid.LineFeed();
      var arrLabels = EffectsCodingHelpers.GetExpandedVariableLabels(results.AttributeModel, (uint)results.NoneOption != 0, false).ToList();
      // RowCount of the jagged array is the number of segments, which becomes the number of value
      // columns in each grid row.
      int iColCount = aadResults.RowCount();
      for (int iutil = 0; iutil < aadResults.ColumnCount(); iutil++)
      {
        reportgrid.Write(arrLabels[iutil], ReportGridAlignment.Left);
        for (int col = 0; col < iColCount; col++)
          reportgrid.Write(aadResults[col][iutil], ReportGridAlignment.Right);
        reportgrid.LineFeed();
      }
      // When the array holds exactly one utility fewer than there are labels, the last label still
      // gets a row, filled with 0.0 for every segment. For example, 12 labels and 11 utilities
      // give a final row of zeros.
      if (aadResults.ColumnCount() == arrLabels.Count - 1)
      {
        reportgrid.Write(arrLabels.Last(), ReportGridAlignment.Left);
        for (int col = 0; col < iColCount; col++)
          reportgrid.Write(0.0, ReportGridAlignment.Right);
        reportgrid.LineFeed();
      }
      reportgrid.LineFeed();
    }

    /// <summary>
    /// Same layout as DisplayResultsInGrid, but a value of 100 or more is masked as "*******", and
    /// the extra last-label row shows "N/A" instead of zeros.
    /// </summary>
    private static void DisplayStandardErrorsInGrid(ILatentClassResults results, IReportGrid reportgrid, string strTitle, double[][] aadResults)
    {
      reportgrid.Write(strTitle, ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.LargeFont);
      reportgrid.LineFeed();
      var arrLabels = EffectsCodingHelpers.GetExpandedVariableLabels(results.AttributeModel, (uint)results.NoneOption != 0, false).ToList();
      int iColCount = aadResults.RowCount();
      for (int iutil = 0; iutil < aadResults.ColumnCount(); iutil++)
      {
        reportgrid.Write(arrLabels[iutil], ReportGridAlignment.Left);
        for (int col = 0; col < iColCount; col++)
        {
          var dStdErr = aadResults[col][iutil];
          if (dStdErr < 100)
            reportgrid.Write(dStdErr, ReportGridAlignment.Right);
          else
            reportgrid.Write("*******", ReportGridAlignment.Right);
        }
        reportgrid.LineFeed();
      }
      if (aadResults.ColumnCount() == arrLabels.Count - 1)
      {
        reportgrid.Write(arrLabels.Last(), ReportGridAlignment.Left);
        for (int col = 0; col < iColCount; col++)
          reportgrid.Write("N/A", ReportGridAlignment.Right);
        reportgrid.LineFeed();
      }
      reportgrid.LineFeed();
    }


    /// <summary>
    /// Takes each respondent's highest segment probability and averages them across respondents; an
    /// empty array makes LINQ's Average throw.
    /// </summary>
    private static double GetAvgMaxProbability(double[][] probabilities) { return probabilities.Select(r => r.Max()).Average(); }

    /// <summary>
    /// Adds a tab to the grid, indicating group memberships for the respondents.
    /// </summary>
    /// <param name="results">The results of the latent class estimation algorithm.</param>
    /// <param name="reportgrid">The report grid to add the results to.</param>
    /// <param name="iMinGroups">The smallest group count used in the analysis.</param>
    /// <param name="iMaxGroups">The largest group count used in the analysis.</param>
    private static void AddGroupMembershipTab(
      ILatentClassResults results,
      IReportGrid reportgrid,
      int iMinGroups,
      int iMaxGroups)
    {
      // Header layout: respondent, one membership column per group count, then one probability
      // column per segment of every count. For counts 2 to 3 the probability headers are 1/2, 2/2,
      // 1/3, 2/3 and 3/3.
      reportgrid.AddTab("Segment Membership");
      reportgrid.Write("Respondent");
      for (int iGroups = iMinGroups; iGroups <= iMaxGroups; iGroups++)
        reportgrid.Write(String.Format("{0} Group Membership", iGroups));

      int cGroups = 0;
      for (int segs = iMinGroups; segs <= iMaxGroups; segs++)
        for (int iGroup = 1; iGroup <= segs; iGroup++)
        {
          reportgrid.Write(String.Format("Prob_Membership Group {0}/{1}", iGroup, segs));
          cGroups++;
        }

      reportgrid.LineFeed();

      // membership is [respondent][count offset]; probabilities is [count
      // offset][respondent][segment]. Both use the offset from iMinGroups.
      int[][] membership = GetGroupMembership(results, iMinGroups, iMaxGroups);
      double[][][] probabilities = GetRespProbabilities(results, iMinGroups, iMaxGroups);
      for (int resp = 0; resp < membership.RowCount(); resp++)
      {
        // Memberships are stored zero-based, so the + 1 prints segments numbered from 1, matching
        // the tab headers.
        reportgrid.Write(results.GetRespondentID(resp), ReportGridAlignment.Left);
        for (int groups = 0; groups < membership.ColumnCount(); groups++)
          reportgrid.Write(membership[resp][groups] + 1, ReportGridAlignment.Right);

        // The probability columns run in the same count-then-segment order as the headers above,
        // so each value sits under its own header.
        for (int groups = 0; groups < iMaxGroups - iMinGroups + 1; groups++)
          for (int iProb = 0; iProb < probabilities[groups].ColumnCount(); iProb++)
            reportgrid.Write(probabilities[groups][resp][iProb], ReportGridAlignment.Right);

        reportgrid.LineFeed();
      }
    }

    /// <summary>
    /// Gets the group membership for the respondents.
    /// </summary>
    /// <param name="results">The results of the latent class estimation algorithm.</param>
    /// <param name="iMinGroups">THe smallest group count used in the analysis.</param>
    /// <param name="iMaxGroups">The largest group count used in the analysis.</param>
    /// <returns>A matrix with respondents on the rows and group counts (e.g. 2, 3, 4) on the columns.</returns>
    private static int[][] GetGroupMembership(ILatentClassResults results, int iMinGroups, int iMaxGroups)
    {
      // Builds one membership array per group count, giving rows by count; the transpose below
      // turns it into rows by respondent.
      var lst = new List<int[]>();

      for (var count = iMinGroups; count <= iMaxGroups; count++)
        lst.Add(GetGroupMembership(results, count));

      return lst.ToArray().Transpose();
    }

    /// <summary>
    /// Gets the group membership for a given number of groups.
    /// </summary>
    /// <param name="results">The results of the latent class estimation algorithm.</param>
    /// <param name="groupcount">The group count of interest.</param>
    /// <returns></returns>
    private static int[] GetGroupMembership(ILatentClassResults results, int groupcount)
    {
      // Holds the zero-based segment index for each respondent, in respondent order, so index resp
      // matches GetRespondentID(resp).
      int[] membership = new int[results.RespondentCount];

      for (var resp = 0; resp < results.RespondentCount; resp++)
        membership[resp] = results.GetRespondentMembership(resp, groupcount);

      return membership;
    }

    /// <summary>
    /// Collects each group count's respondent-by-segment probability matrix from the best
    /// replication, in count order starting at iMinGroups.
    /// </summary>
    private static double[][][] GetRespProbabilities(ILatentClassResults results, int iMinGroups, int iMaxGroups)
    {
      var lst = new List<double[][]>();

      for (var count = iMinGroups; count <= iMaxGroups; count++)
      {
        var solution = results.GetBestReplication(count);
        lst.Add(solution.Probabilities);
      }

      return lst.ToArray();
    }

    /// <summary>
    /// Tabulates the group memberships since Latent Class solutions often have a masking effect.
    /// </summary>
    /// <param name="results">The results of the latent class estimation algorithm.</param>
    /// <param name="reportgrid">The report grid to add the results to.</param>
    /// <param name="iMinGroups">The smallest group count used in the analysis.</param>
    /// <param name="iMaxGroups">The largest group count used in the analysis.</param>
    /// <param name="tabulateallsolutions">
    /// Indicates if all solutions should be tabulated, or only compare the 3 vs. 4 group, 
    /// 4 vs. 5 group, etc. solutions.
    /// </param>
    private static void TabulateGroupsInGrid(ILatentClassResults results, IReportGrid reportgrid, int iMinGroups, int iMaxGroups, bool tabulateallsolutions)
    {
      // Despite the names, iBigger is the lower group count and iSmaller the higher one. With
      // counts 2 to 4, all pairs gives (2,3), (2,4), (3,4); otherwise only the adjacent pairs
      // (2,3) and (3,4).
      for (int iBigger = iMinGroups; iBigger < iMaxGroups; iBigger++)
        for (int iSmaller = iBigger + 1; iSmaller <= iMaxGroups; iSmaller++)
        {
          if (!tabulateallsolutions)
          {
            if (iSmaller != iBigger + 1)
              continue;
          }

          // One extra row and column hold the marginals: for 2 vs 3 groups the matrix is 3 by 4.
          // Row index 2 holds the column totals and column index 3 holds the row totals.
          var arrMatrix = CollectionExtensions.AllocateMatrix<double>(iBigger + 1, iSmaller + 1);
          arrMatrix.Initialize(0.0);

          double dTotalWgt = 0;
          for (int iResp = 0; iResp < results.RespondentCount; iResp++)
          {
            // Weighted counts: each respondent adds its weight to its cell, its row total and its
            // column total, and dTotalWgt keeps the grand total.
            double wgt = results.GetRespondentWeight(iResp);
            int iGroup1 = results.GetRespondentMembership(iResp, iBigger);
            int iGroup2 = results.GetRespondentMembership(iResp, iSmaller);

            arrMatrix[iGroup1][iGroup2] += wgt;
            arrMatrix[iGroup1][iSmaller] += wgt;
            arrMatrix[iBigger][iGroup2] += wgt;
            dTotalWgt += wgt;
          }

          String strTitle = String.Format("Tabulation of {0} group vs. {1} group solutions", iBigger, iSmaller);
          reportgrid.Write(strTitle, ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.Underline | ReportGridCellStyles.LargeFont);
          reportgrid.LineFeed();
          // An empty Write is the corner cell above the row labels, so the segment numbers start
          // in the second column.
          reportgrid.Write();
          for (int iGroup = 1; iGroup <= iSmaller; iGroup++)
            reportgrid.Write(iGroup, ReportGridAlignment.Right, ReportGridFontStyle.Normal, ReportGridCellStyles.Underline);
          reportgrid.Write("Total", ReportGridAlignment.Right, ReportGridFontStyle.Normal, ReportGridCellStyles.Underline);
          reportgrid.LineFeed();

          for (int iGroup1 = 0; iGroup1 < iBigger; iGroup1++)
          {
            reportgrid.Write(iGroup1 + 1, ReportGridAlignment.Right, ReportGridFontStyle.Normal, ReportGridCellStyles.VerticalShade);
            for (int iGroup2 = 0; iGroup2 < iSmaller; iGroup2++)
              reportgrid.Write(Convert.ToInt32(arrMatrix[iGroup1][iGroup2]), ReportGridAlignment.Right);
            reportgrid.Write(Convert.ToInt32(arrMatrix[iGroup1][iSmaller]), ReportGridAlignment.Right);
            reportgrid.LineFeed();
          }

          // The totals row reads the extra row iBigger and ends with the grand total of all
          // weights.
          reportgrid.Write("Total", ReportGridAlignment.Right, ReportGridFontStyle.Normal, ReportGridCellStyles.VerticalShade);
          for (int iGroup2 = 0; iGroup2 < iSmaller; iGroup2++)
            reportgrid.Write(Convert.ToInt32(arrMatrix[iBigger][iGroup2]), ReportGridAlignment.Right);
          reportgrid.Write(Convert.ToInt32(dTotalWgt), ReportGridAlignment.Right);
          reportgrid.LineFeed(2);
        }
    }
  }
}
