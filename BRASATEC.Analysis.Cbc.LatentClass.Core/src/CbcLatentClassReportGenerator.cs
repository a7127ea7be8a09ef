/*
 * Writes latent class and logit estimation results from an ICbcLatentClassResults into an
 * IReportGrid as labelled rows of cells. GenerateLatentClass opens the grid and fills a Summary
 * tab with run settings, replication fit tables and the cross-tabulations from
 * TabulateGroupsInGrid. It then adds one tab per solution size, whose utility, standard error,
 * t-ratio and importance tables come from DisplayResultsInGrid and DisplayImportancesInGrid, and
 * ends with AddGroupMembershipTab before FinishedWriting. GenerateLogit writes the one-group
 * solution's utilities with standard errors, t-ratios and an estimation summary, and opens and
 * closes the grid only when asked to. The table writers walk the attribute model in the order of
 * the expanded variable labels and use a running index to pair each label with its value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Analysis.Cbc.LatentClass.Abstractions;
using BRASATEC.Analysis.Conjoint.Core;
using BRASATEC.Analysis.Utilities.UtilityConversion.Core;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.ReportGrid.Abstractions;

namespace BRASATEC.Analysis.Cbc.LatentClass.Core
{
    /// <summary>
    /// Generates reports for CBC latent class analysis results.
    /// </summary>
    public static class CbcLatentClassReportGenerator
    {
        /// <summary>
        /// Two different uses share this constant. In GenerateLogit and in DisplayResultsInGrid, a
        /// masked cell whose value is 100 or more is written as asterisks. The same 100.0 is also
        /// the factor that turns membership shares, iteration memberships and importances from
        /// fractions into percentages. Changing the constant therefore changes both the masking
        /// threshold and the scale of those displayed numbers.
        /// </summary>
        private const double StandardErrorOutOfBounds = 100.0;

        /// <summary>
        /// Generates latent class report output.
        /// </summary>
        public static void GenerateLatentClass(
            ICbcLatentClassResults results,
            IReportGrid reportGrid,
            ICbcLatentClassSettings runSettings,
            bool useRespondentWeighting,
            bool reportRescaledUtils,
            bool reportStandardErrors,
            bool tabulateAllSolutions)
        {
            // The grid must be opened before AddTab or any Write call, and it stays open until
            // FinishedWriting at the end of this method. GenerateLogit passes true as the first
            // argument where this call passes false.
            reportGrid.BeginWriting(false, string.Empty);
            // Everything written before the first solution tab lands on this Summary tab. That
            // includes the settings block, the replication tables and every cross-tabulation that
            // TabulateGroupsInGrid writes.
            reportGrid.AddTab("Summary");

            // The title carries the run's start time, formatted with the current culture's short
            // date and short time patterns, in a single bold cell.
            reportGrid.Write(string.Format("Latent Class Estimation ({0} {1})",
                                           results.StartTime.ToShortDateString(),
                                           results.StartTime.ToShortTimeString()),
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Automatic,
                             ReportGridCellStyles.None,
                             null,
                             ReportGridFontStyles.Bold);
            // Two line feeds separate the title from the settings block. Each settings row below
            // is a label cell, then a right-aligned value cell, then a line feed.
            reportGrid.LineFeed(2);

            // This range is read from runSettings, but the replication tables, the
            // cross-tabulations and the solution tabs all iterate results.SolutionGroupSizes. The
            // header describes the written tables only when both lists hold the same sizes.
            reportGrid.Write("Minimum number of groups",
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Automatic,
                             ReportGridCellStyles.Label);
            // Min and Max throw when SolutionGroupSizes is empty, so at least one solution size is
            // required.
            reportGrid.Write(runSettings.SolutionGroupSizes.Min(),
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Right,
                             ReportGridCellStyles.None);
            reportGrid.LineFeed();

            reportGrid.Write("Maximum number of groups",
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Automatic,
                             ReportGridCellStyles.Label);
            // With sizes such as {2, 3, 5}, this row shows 5 and the row above shows 2. Both rows
            // are written even when the list holds a single size, in which case they show the same
            // number.
            reportGrid.Write(runSettings.SolutionGroupSizes.Max(),
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Right,
                             ReportGridCellStyles.None);
            reportGrid.LineFeed();

            reportGrid.Write("Number of replications",
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Automatic,
                             ReportGridCellStyles.Label);
            // ReplicationCount also decides further output. Above 1, it adds the two replication
            // tables and appends the best replication number to each solution heading.
            reportGrid.Write(runSettings.ReplicationCount,
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Right,
                             ReportGridCellStyles.None);
            reportGrid.LineFeed();

            reportGrid.Write("Maximum number of iterations",
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Automatic,
                             ReportGridCellStyles.Label);
            // MaxIterations is reused further down. A solution whose iteration count equals this
            // value gets the non-convergence warning on its tab, and GenerateLogit uses it to
            // choose between the converged and not-converged messages.
            reportGrid.Write(runSettings.MaxIterations,
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Right,
                             ReportGridCellStyles.None);
            reportGrid.LineFeed();

            reportGrid.Write("Convergence limit for log-likelihood",
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Automatic,
                             ReportGridCellStyles.Label);
            // The convergence limit is shown with 5 decimals, so small limits are not rounded to
            // zero.
            reportGrid.Write(runSettings.ConvergenceLimit,
                             ReportGridContentType.Automatic,
                             5,
                             ReportGridAlignment.Right,
                             ReportGridCellStyles.None);
            reportGrid.LineFeed();

            // Only the off state is announced. The same flag, combined with NoneOption, decides
            // whether a None row appears in the utility tables and whether None is included in
            // rescaling.
            if (!runSettings.EstimateNoneIfPresent)
            {
                reportGrid.Write("Estimation of none is turned off",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.Label);
                reportGrid.LineFeed();
            }

            // A null constraint list and an empty one are treated alike, as no constraints.
            if ((runSettings.Constraints != null) && runSettings.Constraints.Any())
            {
                // The same null-or-empty test on Constraints is repeated inside the solution loop,
                // where it adds the caution note about significance tests to every solution tab.
                reportGrid.Write("Using constraints",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.Label);
                reportGrid.LineFeed();
            }

            // The minimum and maximum weights come from the results, not from the settings.
            // Turning weighting on also puts the caution note about accuracy on every solution
            // tab.
            if (useRespondentWeighting)
            {
                reportGrid.Write("Respondents are weighted",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.Label);
                reportGrid.LineFeed();

                reportGrid.Write("Minimum respondent weight",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.Label);
                reportGrid.Write(results.MinimumRespondentWeight,
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Right,
                                 ReportGridCellStyles.None);
                reportGrid.LineFeed();

                reportGrid.Write("Maximum respondent weight",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.Label);
                reportGrid.Write(results.MaximumRespondentWeight,
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Right,
                                 ReportGridCellStyles.None);
                reportGrid.LineFeed();
            }

            // This flag also makes every solution tab write a standard error table and a t-ratio
            // table after the raw utilities.
            if (reportStandardErrors)
            {
                reportGrid.Write("Standard errors reported",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.Label);
                reportGrid.LineFeed();
            }

            // The flag is passed to TabulateGroupsInGrid, where it switches between crossing only
            // adjacent solution sizes and crossing every pair.
            if (tabulateAllSolutions)
            {
                reportGrid.Write("All pairs of solutions will be tabulated",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.Label);
                reportGrid.LineFeed();
            }

            reportGrid.Write("Random number seed",
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Automatic,
                             ReportGridCellStyles.Label);
            // The seed shown is the one reported by the results, so this row shows the seed the
            // estimation actually used, not a requested setting.
            reportGrid.Write(results.RandomSeedUsed,
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Right,
                             ReportGridCellStyles.None);
            reportGrid.LineFeed(2);

            reportGrid.Write("Null log-likelihood",
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Automatic,
                             ReportGridCellStyles.Label);
            // This is the run-wide null log-likelihood. Each solution tab's history starts instead
            // from that solution's own NullLogLikelihood, and the logit chi-square column is
            // measured against this run-wide value.
            reportGrid.Write(results.NullLogLikelihood,
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Right,
                             ReportGridCellStyles.None);
            reportGrid.LineFeed(2);

            // The replication tables are written only when more than one replication was run. With
            // a single replication, the best and all lists would be the same row.
            if (runSettings.ReplicationCount > 1)
            {
                // In this table, each group count from minimum to maximum gets a single row,
                // holding the fit statistics of its best replication.
                reportGrid.Write("Summary of best replications",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.None,
                                 null,
                                 ReportGridFontStyles.Bold);
                reportGrid.LineFeed();

                // There are ten header cells, and they must stay in the same order as the ten
                // value cells written per row in the loop below: Groups, Replication,
                // Log-likelihood, Pct Cert, AIC, CAIC, BIC, ABIC, Chi-Square and Relative
                // Chi-Square.
                reportGrid.Write("Groups",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.Label);
                reportGrid.Write("Replication",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.Label);
                reportGrid.Write("Log-likelihood",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.Label);
                reportGrid.Write("Pct Cert",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.Label);
                reportGrid.Write("AIC",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.Label);
                reportGrid.Write("CAIC",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.Label);
                reportGrid.Write("BIC",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.Label);
                reportGrid.Write("ABIC",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.Label);
                reportGrid.Write("Chi-Square",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.Label);
                reportGrid.Write("Relative Chi-Square",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.Label);
                reportGrid.LineFeed();

                // Every count from minimum to maximum is visited, so GetBestReplication must
                // answer for each integer in that range, not only for the listed sizes.
                for (var i = results.SolutionGroupSizes.Min(); i <= results.SolutionGroupSizes.Max(); i++)
                {
                    // The best replication is whatever GetBestReplication returns for this group
                    // count. The same call supplies the solution shown on each solution tab, so
                    // both places describe the same replication.
                    var tmpSolInfo = results.GetBestReplication(i);
                    // The Groups cell here is the loop counter i. The all-replications table below
                    // writes each replication's own GroupCount instead.
                    reportGrid.Write(i,
                                     ReportGridContentType.Automatic,
                                     null,
                                     ReportGridAlignment.Right,
                                     ReportGridCellStyles.Label);
                    reportGrid.Write(tmpSolInfo.Replication,
                                     ReportGridContentType.Automatic,
                                     null,
                                     ReportGridAlignment.Right,
                                     ReportGridCellStyles.Label);
                    reportGrid.Write(tmpSolInfo.LogLikelihood,
                                     ReportGridContentType.Automatic,
                                     null,
                                     ReportGridAlignment.Right,
                                     ReportGridCellStyles.Label);
                    reportGrid.Write(tmpSolInfo.PctCert,
                                     ReportGridContentType.Automatic,
                                     null,
                                     ReportGridAlignment.Right,
                                     ReportGridCellStyles.Label);
                    reportGrid.Write(tmpSolInfo.AIC,
                                     ReportGridContentType.Automatic,
                                     null,
                                     ReportGridAlignment.Right,
                                     ReportGridCellStyles.Label);
                    reportGrid.Write(tmpSolInfo.CAIC,
                                     ReportGridContentType.Automatic,
                                     null,
                                     ReportGridAlignment.Right,
                                     ReportGridCellStyles.Label);
                    reportGrid.Write(tmpSolInfo.BIC,
                                     ReportGridContentType.Automatic,
                                     null,
                                     ReportGridAlignment.Right,
                                     ReportGridCellStyles.Label);
                    reportGrid.Write(tmpSolInfo.ABIC,
                                     ReportGridContentType.Automatic,
                                     null,
                                     ReportGridAlignment.Right,
                                     ReportGridCellStyles.Label);
                    reportGrid.Write(tmpSolInfo.ChiSq,
                                     ReportGridContentType.Automatic,
                                     null,
                                     ReportGridAlignment.Right,
                                     ReportGridCellStyles.Label);
                    reportGrid.Write(tmpSolInfo.RelChiSq,
                                     ReportGridContentType.Automatic,
                                     null,
                                     ReportGridAlignment.Right,
                                     ReportGridCellStyles.Label);
                    reportGrid.LineFeed();
                }
                reportGrid.LineFeed();

                // This table lists every replication of every group count, so its length is the
                // sum of the replication counts over the whole size range.
                reportGrid.Write("Summary of all replications",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.None,
                                 null,
                                 ReportGridFontStyles.Bold);
                reportGrid.LineFeed();

                // The headers are the same ten as in the best-replications table, in the same
                // order. They are written with no cell style where that table uses Label.
                reportGrid.Write("Groups",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.None);
                reportGrid.Write("Replication",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.None);
                reportGrid.Write("Log-likelihood",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.None);
                reportGrid.Write("Pct Cert",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.None);
                reportGrid.Write("AIC",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.None);
                reportGrid.Write("CAIC",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.None);
                reportGrid.Write("BIC",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.None);
                reportGrid.Write("ABIC",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.None);
                reportGrid.Write("Chi-Square",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.None);
                reportGrid.Write("Relative Chi-Square",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.None);
                reportGrid.LineFeed();

                // Rows are grouped by group count in ascending order. For example, sizes 2 to 3
                // with 5 replications each give 10 rows, with replications 1 to 5 under 2 groups
                // first and then under 3 groups.
                for (var i = results.SolutionGroupSizes.Min(); i <= results.SolutionGroupSizes.Max(); i++)
                {
                    // Replications are sorted by number so that the listing does not depend on
                    // stored order.
                    foreach (var tmpSolInfo in results.GetAllReplications(i).OrderBy(x => x.Replication))
                    {
                        // The Groups value comes from the replication itself, so a replication is
                        // labelled by its own group count, whatever bucket GetAllReplications
                        // returned it in.
                        reportGrid.Write(tmpSolInfo.GroupCount,
                                         ReportGridContentType.Automatic,
                                         null,
                                         ReportGridAlignment.Right,
                                         ReportGridCellStyles.None);
                        reportGrid.Write(tmpSolInfo.Replication,
                                         ReportGridContentType.Automatic,
                                         null,
                                         ReportGridAlignment.Right,
                                         ReportGridCellStyles.None);
                        reportGrid.Write(tmpSolInfo.LogLikelihood,
                                         ReportGridContentType.Automatic,
                                         null,
                                         ReportGridAlignment.Right,
                                         ReportGridCellStyles.None);
                        reportGrid.Write(tmpSolInfo.PctCert,
                                         ReportGridContentType.Automatic,
                                         null,
                                         ReportGridAlignment.Right,
                                         ReportGridCellStyles.None);
                        reportGrid.Write(tmpSolInfo.AIC,
                                         ReportGridContentType.Automatic,
                                         null,
                                         ReportGridAlignment.Right,
                                         ReportGridCellStyles.None);
                        reportGrid.Write(tmpSolInfo.CAIC,
                                         ReportGridContentType.Automatic,
                                         null,
                                         ReportGridAlignment.Right,
                                         ReportGridCellStyles.None);
                        reportGrid.Write(tmpSolInfo.BIC,
                                         ReportGridContentType.Automatic,
                                         null,
                                         ReportGridAlignment.Right,
                                         ReportGridCellStyles.None);
                        reportGrid.Write(tmpSolInfo.ABIC,
                                         ReportGridContentType.Automatic,
                                         null,
                                         ReportGridAlignment.Right,
                                         ReportGridCellStyles.None);
                        reportGrid.Write(tmpSolInfo.ChiSq,
                                         ReportGridContentType.Automatic,
                                         null,
                                         ReportGridAlignment.Right,
                                         ReportGridCellStyles.None);
                        reportGrid.Write(tmpSolInfo.RelChiSq,
                                         ReportGridContentType.Automatic,
                                         null,
                                         ReportGridAlignment.Right,
                                         ReportGridCellStyles.None);
                        reportGrid.LineFeed();
                    }
                }
                // A blank row closes the replication tables before the cross-tabulations are
                // appended to the same Summary tab.
                reportGrid.LineFeed();
            }

            // This must run before the first AddTab in the loop below, so that the
            // cross-tabulation tables are written onto the Summary tab. Its bounds come from
            // results, not from runSettings.
            TabulateGroupsInGrid(results,
                                 reportGrid,
                                 results.SolutionGroupSizes.Min(),
                                 results.SolutionGroupSizes.Max(),
                                 tabulateAllSolutions);

            // Solution tabs are added in ascending order of group count, after the Summary tab.
            // The membership tab is added last.
            foreach (var numGroups in results.SolutionGroupSizes.OrderBy(x => (x)))
            {
                // Each solution tab reports only the best replication for its group count. Its
                // membership shares, utilities, history and fit statistics all come from this one
                // object.
                var solution = results.GetBestReplication(numGroups);
                // The singular title is used only for a one-group solution.
                var title = "1 Group";
                if (numGroups > 1)
                {
                    title = $"{numGroups} Groups";
                }
                // Each tab's title is built from the group count, for example "3 Groups". The
                // AddTab call switches all following writes to the new tab.
                reportGrid.AddTab(title);

                var param = "Solution for One Group";
                if (numGroups > 1)
                {
                    param = $"Solution for {numGroups} Groups";
                }
                // The replication number is named only when there are several replications to
                // choose from.
                if (runSettings.ReplicationCount > 1)
                {
                    // With 3 groups and best replication 4, the heading reads "Solution for 3
                    // Groups (Best Replication: 4)".
                    param += $" (Best Replication: {solution.Replication})";
                }

                reportGrid.Write(param,
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.None,
                                 null,
                                 ReportGridFontStyles.Bold);

                reportGrid.LineFeed();

                // The label and the percentages share one row, with one cell per group after the
                // bold label.
                reportGrid.Write("Segment Sizes",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.Label,
                                 null,
                                 ReportGridFontStyles.Bold);

                // solution.Membership must have at least numGroups entries. Group k is written in
                // column k + 1 after the label.
                for (var group = 0; group < numGroups; group++)
                {
                    // The membership share is multiplied by 100 and shown with one decimal. For
                    // example, 0.253 is written as "25.3%".
                    var membership = string.Format("{0:F1}%", StandardErrorOutOfBounds * solution.Membership[group]);
                    reportGrid.Write(membership,
                                     ReportGridContentType.Automatic,
                                     null,
                                     ReportGridAlignment.Right,
                                     ReportGridCellStyles.None);
                }

                reportGrid.LineFeed(2);

                // When requested, the rescaled table comes first on the tab, before the raw
                // utilities. It is built from each class's raw vector separately.
                if (reportRescaledUtils)
                {
                    // A jagged array with one rescaled vector per group. DisplayResultsInGrid
                    // reads it as utilities[class][parameter], the same layout as
                    // solution.Solutions.
                    var utilsRescaled = new double[numGroups][];
                    for (var group = 0; group < numGroups; group++)
                    {
                        // None is included in rescaling only when the task offers a None option
                        // and its estimation is turned on. The same test decides the None row in
                        // every table.
                        utilsRescaled[group] = UtilityRescaler.Rescale(BRASATEC.Analysis.Utilities.UtilityConversion.Abstractions.UtilityScalingMethod.ZeroCentered,
                                                                        results.AttributeModel,
                                                                        results.NoneOption != Data.Cbc.Abstractions.CbcChoiceTaskNoneOption.NotPresent && runSettings.EstimateNoneIfPresent,
                                                                        solution.Solutions[group],
                                                                        results.UserSpecifiedMinMax).ToArray();
                    }

                    // Passing false means no rescaled value is ever masked, whatever its size.
                    DisplayResultsInGrid(results,
                                         runSettings,
                                         reportGrid,
                                         "Rescaled Utilities (Zero-Centered Differences)",
                                         utilsRescaled,
                                         false);
                }

                // The raw table is always written. solution.Solutions is only read here, and it is
                // passed unchanged to the importances table as well.
                DisplayResultsInGrid(results,
                                     runSettings,
                                     reportGrid,
                                     "Raw Utilities",
                                     solution.Solutions,
                                     false);

                if (reportStandardErrors)
                {
                    // Passing true masks any standard error of 100 or more as asterisks. Smaller
                    // values are written with five decimals.
                    DisplayResultsInGrid(results,
                                         runSettings,
                                         reportGrid,
                                         "Standard Errors (Raw Utilities)",
                                         solution.StandardErrors,
                                         true);

                    // The utilities are copied before the in-place division so that
                    // solution.Solutions still holds raw utilities for the importances table
                    // written afterwards.
                    var adRatios = solution.Solutions.Copy();
                    // The division runs in place on the copy, cell by cell. It relies on
                    // StandardErrors having the same shape as Solutions for every group.
                    for (var group = 0; group < numGroups; group++)
                    {
                        for (var c = 0; c < adRatios[group].Length; c++)
                        {
                            // The t-ratio is the utility divided by its standard error. The 1e-10
                            // keeps a zero standard error from producing infinity or NaN. For
                            // example, a utility of 0.8 with a standard error of 0.2 gives about
                            // 4.0.
                            adRatios[group][c] /= (solution.StandardErrors[group][c] + 1e-10);
                        }
                    }

                    // Passing true applies the same masking to t-ratios, so any t-ratio of 100 or
                    // more is shown as asterisks rather than as a number.
                    DisplayResultsInGrid(results,
                                         runSettings,
                                         reportGrid,
                                         "t-Ratios",
                                         adRatios,
                                         true);
                }

                // Importances use the raw utilities in solution.Solutions, not the rescaled ones,
                // so they do not depend on reportRescaledUtils.
                DisplayImportancesInGrid(results,
                                         runSettings,
                                         reportGrid,
                                         solution.Solutions);

                // The Data Summary table has a header row of Iteration, Log-likelihood, Gain and
                // one "Segment n Size" cell per group. For example, 3 groups give 6 header cells.
                reportGrid.Write("Data Summary",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.None,
                                 null,
                                 ReportGridFontStyles.Bold);
                reportGrid.LineFeed();

                reportGrid.Write("Iteration",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.None);
                reportGrid.Write("Log-likelihood",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.Label);
                reportGrid.Write("Gain",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.None);
                for (int group = 0; group < numGroups; group++)
                {
                    reportGrid.Write(string.Format("Segment {0} Size", group + 1),
                                     ReportGridContentType.Automatic,
                                     null,
                                     ReportGridAlignment.Automatic,
                                     ReportGridCellStyles.Label);
                }
                reportGrid.LineFeed();

                // Row 0 of the history shows the null log-likelihood before the first iteration.
                // Iterations are then numbered from 1.
                reportGrid.Write(0,
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Right,
                                 ReportGridCellStyles.Label);
                // Row 0 has only the iteration number and the log-likelihood. Its Gain and segment
                // size cells are left empty.
                reportGrid.Write(solution.NullLogLikelihood,
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Right,
                                 ReportGridCellStyles.Label);
                reportGrid.LineFeed();

                // Iteration membership must have at least numGroups entries per iteration.
                for (var i = 0; i < solution.Iterations.Count; i++)
                {
                    // Iteration numbers are written from the list position, so they run 1, 2, 3
                    // whatever the Iteration values stored in the entries.
                    reportGrid.Write(i + 1,
                                     ReportGridContentType.Automatic,
                                     null,
                                     ReportGridAlignment.Right,
                                     ReportGridCellStyles.None);
                    reportGrid.Write(solution.Iterations[i].LogLikelihood,
                                     ReportGridContentType.Automatic,
                                     null,
                                     ReportGridAlignment.Right,
                                     ReportGridCellStyles.Label);
                    reportGrid.Write(solution.Iterations[i].Gain,
                                     ReportGridContentType.Automatic,
                                     null,
                                     ReportGridAlignment.Right,
                                     ReportGridCellStyles.Label);
                    for (var group = 0; group < numGroups; group++)
                    {
                        // The history rows use the same scaling as the segment sizes, but without
                        // the percent sign. For example, 0.4 is written as 40.0.
                        var membership = string.Format("{0:F1}", StandardErrorOutOfBounds * solution.Iterations[i].Membership[group]);
                        reportGrid.Write(membership,
                                         ReportGridContentType.Automatic,
                                         null,
                                         ReportGridAlignment.Right,
                                         ReportGridCellStyles.Label);
                    }
                    reportGrid.LineFeed();
                }

                // The warnings below are checked one by one, so a tab can carry several of them at
                // once, for example both ill-conditioning and non-convergence.
                if (solution.IllConditioned)
                {
                    reportGrid.Write("*Warning: The data are ill-conditioned.",
                                     ReportGridContentType.Automatic,
                                     null,
                                     ReportGridAlignment.Automatic,
                                     ReportGridCellStyles.None);
                    reportGrid.LineFeed();
                }

                if (solution.ScaleWasConstrained)
                {
                    // The message text is fixed. It states a range of 10 regardless of any value
                    // in the settings.
                    reportGrid.Write("*Warning: To avoid overfitting, the raw scores have been constrained to a range of 10.",
                                     ReportGridContentType.Automatic,
                                     null,
                                     ReportGridAlignment.Automatic,
                                     ReportGridCellStyles.None);
                    reportGrid.LineFeed();
                }

                // Reaching exactly MaxIterations is treated as not converging, even if the last
                // step happened to meet the limit.
                if (solution.Iterations.Count == runSettings.MaxIterations)
                {
                    // This reuses the MaxIterations value shown in the settings block on the
                    // Summary tab.
                    reportGrid.Write("*Warning: The data did not converge.",
                                     ReportGridContentType.Automatic,
                                     null,
                                     ReportGridAlignment.Automatic,
                                     ReportGridCellStyles.None);
                    reportGrid.LineFeed();
                }

                // A warning is written for each segment that never improved on its random starting
                // point.
                if (solution.IsRandomSolution.Any(b => b))
                {
                    for (var group = 0; group < numGroups; group++)
                    {
                        // IsRandomSolution must have at least numGroups entries whenever any of
                        // them is true. Segments are reported one-based, so index 0 is "Segment
                        // #1".
                        if (solution.IsRandomSolution[group])
                        {
                            reportGrid.Write($"*Warning: Segment #{group + 1} did not find a set of utilities that was better than the original random starting point.",
                                             ReportGridContentType.Automatic,
                                             null,
                                             ReportGridAlignment.Automatic,
                                             ReportGridCellStyles.None);
                            reportGrid.LineFeed();
                        }
                    }
                }
                reportGrid.LineFeed();

                // The fit statistics here are read from the solution as they were stored. None of
                // them is computed in this method.
                reportGrid.Write("Percent Certainty",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.Label);
                // This block follows the same order as the replication tables: Percent Certainty,
                // AIC, CAIC, BIC, ABIC, Chi-Square and Relative Chi-Square.
                reportGrid.Write(solution.PctCert,
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Right,
                                 ReportGridCellStyles.Label);
                reportGrid.LineFeed();

                reportGrid.Write("Akaike Info Criterion",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.Label);
                reportGrid.Write(solution.AIC,
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Right,
                                 ReportGridCellStyles.Label);
                reportGrid.LineFeed();

                reportGrid.Write("Consistent Akaike Info Criterion",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.Label);
                reportGrid.Write(solution.CAIC,
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Right,
                                 ReportGridCellStyles.Label);
                reportGrid.LineFeed();

                reportGrid.Write("Bayesian Information Criterion",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.Label);
                reportGrid.Write(solution.BIC,
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Right,
                                 ReportGridCellStyles.Label);
                reportGrid.LineFeed();

                reportGrid.Write("Adjusted Bayesian Info Criterion",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.Label);
                reportGrid.Write(solution.ABIC,
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Right,
                                 ReportGridCellStyles.Label);
                reportGrid.LineFeed();

                reportGrid.Write("Chi-Square",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.Label);
                reportGrid.Write(solution.ChiSq,
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Right,
                                 ReportGridCellStyles.Label);
                reportGrid.LineFeed();

                reportGrid.Write("Relative Chi-Square",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.Label);
                reportGrid.Write(solution.RelChiSq,
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Right,
                                 ReportGridCellStyles.Label);
                // Two line feeds leave a blank row between the fit statistics and the notes that
                // follow.
                reportGrid.LineFeed(2);

                // GetAvgMaxProbability reads solution.Probabilities, and the result is formatted
                // with five decimals through F5, for example "0.75000".
                if (numGroups > 1)
                {
                    // This line is only written for two or more groups, because with one group
                    // every maximum probability is 1.
                    reportGrid.Write($"The average maximum membership probability is {GetAvgMaxProbability(solution.Probabilities):F5}.",
                                     ReportGridContentType.Automatic,
                                     null,
                                     ReportGridAlignment.Automatic,
                                     ReportGridCellStyles.None);
                    reportGrid.LineFeed();
                }

                // This note is written for each solution whenever weighting or constraints were
                // used.
                if (useRespondentWeighting || ((runSettings.Constraints != null) && runSettings.Constraints.Any()))
                {
                    // The note is repeated on every solution tab rather than written once on the
                    // Summary tab.
                    reportGrid.Write("Due to weights or constraints, significance tests and standard errors may not be accurate.",
                                     ReportGridContentType.Automatic,
                                     null,
                                     ReportGridAlignment.Automatic,
                                     ReportGridCellStyles.None);

                    reportGrid.LineFeed();
                }
            }

            // The membership tab is added after the loop, so it always comes after every solution
            // tab. FinishedWriting must come last, once every tab has been written.
            AddGroupMembershipTab(results, reportGrid);
            reportGrid.FinishedWriting();
        }

        /// <summary>
        /// Generates logit model output.
        /// </summary>
        public static void GenerateLogit(
            ICbcLatentClassResults results,
            IReportGrid reportGrid,
            ICbcLatentClassSettings runSettings,
            bool useRespondentWeighting,
            bool reportCovariances,
            bool addNewTab = true)
        {
            // When addNewTab is false, the caller owns BeginWriting and FinishedWriting, and this
            // output is appended to the current tab.
            if (addNewTab)
            {
                // No AddTab is called, so the output goes to whatever tab the grid is on after
                // BeginWriting. The first argument is true here, where GenerateLatentClass passes
                // false.
                reportGrid.BeginWriting(true, string.Empty);
            }

            // The utility table has four columns, Label, Utility, Std Error and t Ratio. Attribute
            // heading rows use only the first column.
            reportGrid.Write("Utilities",
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Automatic,
                             ReportGridCellStyles.None,
                             null,
                             ReportGridFontStyles.Bold);
            reportGrid.LineFeed();

            reportGrid.Write("Label",
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Center,
                             ReportGridCellStyles.Label,
                             null,
                             ReportGridFontStyles.Bold);
            reportGrid.Write("Utility",
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Center,
                             ReportGridCellStyles.None,
                             null,
                             ReportGridFontStyles.Bold);
            reportGrid.Write("Std Error",
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Center,
                             ReportGridCellStyles.None,
                             null,
                             ReportGridFontStyles.Bold);
            reportGrid.Write("t Ratio",
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Center,
                             ReportGridCellStyles.None,
                             null,
                             ReportGridFontStyles.Bold);
            reportGrid.LineFeed();

            // The attribute model and the one-group solution must describe the same parameter
            // layout, because values are looked up by a running index.
            var attributeModel = results.AttributeModel;
            // The logit output reads only the single-group solution, so the results must contain a
            // 1-group best replication.
            var tmpSolInfo = results.GetBestReplication(1);
            // The label list is built with the same None condition used everywhere else in this
            // class, so its length matches the parameter count when None is estimated.
            var expandedVariableNames = EffectsCodingHelpers.GetExpandedVariableLabels(attributeModel
                                                                                       , results.NoneOption != Data.Cbc.Abstractions.CbcChoiceTaskNoneOption.NotPresent && runSettings.EstimateNoneIfPresent
                                                                                       , false).ToList();
            // param is the running index shared by the label list and the solution vector. It
            // advances once per part-worth level, once per single-column attribute and once per
            // interaction term. Excluded attributes never advance it.
            var param = 0;

            for (var u = 0; u < attributeModel.Count; u++)
            {
                // The coding method is read by attribute position, so AttributeCodingMethods must
                // have one entry per attribute in the model.
                var tmpCodingMethod = attributeModel.AttributeCodingMethods[u];
                switch (tmpCodingMethod)
                {
                    // Leaving param unchanged here keeps the next attribute's values at the right
                    // index, because the solution vector holds no columns for excluded attributes.
                    case AttributeCodingMethod.Excluded:
                    {
                        // do nothing
                        break;
                    }
                    // A part-worth attribute gets a bold heading row, then one row per level. Each
                    // level row takes its name from the expanded label list and not from the level
                    // itself.
                    case AttributeCodingMethod.PartWorth:
                    {
                        reportGrid.Write(attributeModel[u].Label,
                                         ReportGridContentType.Automatic,
                                         null,
                                         ReportGridAlignment.Automatic,
                                         ReportGridCellStyles.Label,
                                         null,
                                         ReportGridFontStyles.Bold);
                        reportGrid.LineFeed();

                        // With a 3-level attribute starting at param 0, the rows use indices 0, 1
                        // and 2, and the next attribute starts at 3.
                        for (var l = 0; l < attributeModel[u].Count; l++)
                        {
                            reportGrid.Write(expandedVariableNames[param],
                                                ReportGridContentType.Automatic,
                                                null,
                                                ReportGridAlignment.Right,
                                                ReportGridCellStyles.Label);
                            // Solutions[0] is the only class of the one-group solution. Values are
                            // written with five decimals.
                            reportGrid.Write(tmpSolInfo.Solutions[0][param],
                                                ReportGridContentType.Automatic,
                                                5,
                                                ReportGridAlignment.Right,
                                                ReportGridCellStyles.None);
                            // A standard error of 100 or more is shown as asterisks, and the
                            // t-ratio is suppressed with it.
                            if (tmpSolInfo.StandardErrors[0][param] < StandardErrorOutOfBounds)
                            {
                                reportGrid.Write(tmpSolInfo.StandardErrors[0][param],
                                                    ReportGridContentType.Automatic,
                                                    5,
                                                    ReportGridAlignment.Right,
                                                    ReportGridCellStyles.None);
                                // This is the plain quotient with no offset. A zero standard error
                                // passes the under-100 test, so the division then gives infinity
                                // or NaN under double arithmetic.
                                reportGrid.Write(tmpSolInfo.Solutions[0][param] / tmpSolInfo.StandardErrors[0][param],
                                                    ReportGridContentType.Automatic,
                                                    5,
                                                    ReportGridAlignment.Right,
                                                    ReportGridCellStyles.None);
                            }
                            else
                            {
                                // Two asterisk cells replace both the standard error and the
                                // t-ratio, so the row keeps four cells.
                                reportGrid.Write("*******",
                                                    ReportGridContentType.Automatic,
                                                    null,
                                                    ReportGridAlignment.Right,
                                                    ReportGridCellStyles.None);
                                reportGrid.Write("*******",
                                                    ReportGridContentType.Automatic,
                                                    null,
                                                    ReportGridAlignment.Right,
                                                    ReportGridCellStyles.None);
                            }
                            reportGrid.LineFeed();
                            param++;
                        }
                        // A blank row ends each part-worth block.
                        reportGrid.LineFeed();
                        break;
                    }
                    // These three methods take a single parameter, written on the attribute's own
                    // heading row instead of a separate level row.
                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.UserSpecified:
                    case AttributeCodingMethod.LogLinear:
                    {
                        reportGrid.Write(attributeModel[u].Label,
                                         ReportGridContentType.Automatic,
                                         null,
                                         ReportGridAlignment.Automatic,
                                         ReportGridCellStyles.Label,
                                         null,
                                         ReportGridFontStyles.Bold);
                        reportGrid.Write(tmpSolInfo.Solutions[0][param],
                                            ReportGridContentType.Automatic,
                                            5,
                                            ReportGridAlignment.Right,
                                            ReportGridCellStyles.None);
                        if (tmpSolInfo.StandardErrors[0][param] < StandardErrorOutOfBounds)
                        {
                            reportGrid.Write(tmpSolInfo.StandardErrors[0][param],
                                                ReportGridContentType.Automatic,
                                                5,
                                                ReportGridAlignment.Right,
                                                ReportGridCellStyles.None);
                            reportGrid.Write(tmpSolInfo.Solutions[0][param] / tmpSolInfo.StandardErrors[0][param],
                                                ReportGridContentType.Automatic,
                                                5,
                                                ReportGridAlignment.Right,
                                                ReportGridCellStyles.None);
                        }
                        else
                        {
                            reportGrid.Write("*******",
                                                ReportGridContentType.Automatic,
                                                null,
                                                ReportGridAlignment.Right,
                                                ReportGridCellStyles.None);
                            reportGrid.Write("*******",
                                                ReportGridContentType.Automatic,
                                                null,
                                                ReportGridAlignment.Right,
                                                ReportGridCellStyles.None);
                        }
                        // Two line feeds end the row and leave a blank row, matching the spacing
                        // after a part-worth block.
                        reportGrid.LineFeed(2);
                        param++;
                        break;
                    }
                    // Rows written before this point stay in the grid, and FinishedWriting is
                    // never called when this branch is reached.
                    case AttributeCodingMethod.Piecewise:
                    {
                        // Throwing here ends GenerateLogit partway, after the header rows have
                        // already been written.
                        throw new NotImplementedException("Piecewise coding is not supported at this time");
                    }
                    // Any other coding method writes nothing and leaves param unchanged.
                    default:
                        break;
                }
            }
            // Interaction rows continue from wherever param stopped after the main effects. Their
            // labels come from the same expanded list, so its order must match the solution
            // vector.
            for (var int_term=0; int_term < attributeModel.GetTotalInteractionTerms(); int_term++)
            {
                reportGrid.Write(expandedVariableNames[param],
                                    ReportGridContentType.Automatic,
                                    null,
                                    ReportGridAlignment.Right,
                                    ReportGridCellStyles.Label);
                reportGrid.Write(tmpSolInfo.Solutions[0][param],
                                    ReportGridContentType.Automatic,
                                    5,
                                    ReportGridAlignment.Right,
                                    ReportGridCellStyles.None);
                if (tmpSolInfo.StandardErrors[0][param] < StandardErrorOutOfBounds)
                {
                    reportGrid.Write(tmpSolInfo.StandardErrors[0][param],
                                        ReportGridContentType.Automatic,
                                        5,
                                        ReportGridAlignment.Right,
                                        ReportGridCellStyles.None);
                    reportGrid.Write(tmpSolInfo.Solutions[0][param] / tmpSolInfo.StandardErrors[0][param],
                                        ReportGridContentType.Automatic,
                                        5,
                                        ReportGridAlignment.Right,
                                        ReportGridCellStyles.None);
                }
                else
                {
                    reportGrid.Write("*******",
                                        ReportGridContentType.Automatic,
                                        null,
                                        ReportGridAlignment.Right,
                                        ReportGridCellStyles.None);
                    reportGrid.Write("*******",
                                        ReportGridContentType.Automatic,
                                        null,
                                        ReportGridAlignment.Right,
                                        ReportGridCellStyles.None);
                }
                reportGrid.LineFeed();
                // Each interaction term takes exactly one parameter.
                param++;
            }

            // The condition is the same one used to build the label list, so a None label and a
            // None parameter exist together.
            if (results.NoneOption != Data.Cbc.Abstractions.CbcChoiceTaskNoneOption.NotPresent && runSettings.EstimateNoneIfPresent)
            {
                // A blank line separates the None row from interaction rows, which are written
                // without a trailing blank.
                if (attributeModel.Interactions.Count > 0)
                {
                    reportGrid.LineFeed();
                }

                // The None parameter is always the last element of the solution vector, after main
                // effects and interactions.
                var tmp=tmpSolInfo.Solutions[0].Length - 1;
                // The label here is the literal "None", while DisplayResultsInGrid takes its None
                // label from the end of the label list.
                reportGrid.Write("None",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Right,
                                 ReportGridCellStyles.Label);
                reportGrid.Write(tmpSolInfo.Solutions[0][tmp],
                                 ReportGridContentType.Automatic,
                                 5,
                                 ReportGridAlignment.Right,
                                 ReportGridCellStyles.None);
                // The None row uses the same 100 cutoff and asterisk masking as the attribute
                // rows.
                if (tmpSolInfo.StandardErrors[0][tmp] < StandardErrorOutOfBounds)
                {
                    reportGrid.Write(tmpSolInfo.StandardErrors[0][tmp],
                                     ReportGridContentType.Automatic,
                                     5,
                                     ReportGridAlignment.Right,
                                     ReportGridCellStyles.None);
                    reportGrid.Write(tmpSolInfo.Solutions[0][tmp] / tmpSolInfo.StandardErrors[0][tmp],
                                     ReportGridContentType.Automatic,
                                     5,
                                     ReportGridAlignment.Right,
                                     ReportGridCellStyles.None);
                }
                else
                {
                    reportGrid.Write("*******",
                                     ReportGridContentType.Automatic,
                                     null,
                                     ReportGridAlignment.Right,
                                     ReportGridCellStyles.None);
                    reportGrid.Write("*******",
                                     ReportGridContentType.Automatic,
                                     null,
                                     ReportGridAlignment.Right,
                                     ReportGridCellStyles.None);
                }
                reportGrid.LineFeed();
            }
            // This line feed ends the utility table and is written whether or not a None row came
            // before it.
            reportGrid.LineFeed();

            // The estimation summary follows on the same tab as the utility table.
            reportGrid.Write("Estimation Summary",
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Automatic,
                             ReportGridCellStyles.None,
                             null,
                             ReportGridFontStyles.Bold);
            reportGrid.LineFeed();

            reportGrid.Write("Number of Respondents",
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Automatic,
                             ReportGridCellStyles.Label);
            // The respondent count comes from the results and is followed by a blank row.
            reportGrid.Write(results.RespondentCount,
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Right,
                             ReportGridCellStyles.None);
            reportGrid.LineFeed(2);
            // The iteration table has three columns, all with right-aligned headers.
            reportGrid.Write("Iteration",
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Right,
                             ReportGridCellStyles.None);
            reportGrid.Write("Chi-Square",
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Right,
                             ReportGridCellStyles.None);
            reportGrid.Write("Fit Statistic (RLH)",
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Right,
                             ReportGridCellStyles.None);
            reportGrid.LineFeed();

            // Unlike the Data Summary table in GenerateLatentClass, the first column is each
            // entry's stored Iteration value, not its list position plus one.
            for (var i = 0; i < tmpSolInfo.Iterations.Count(); i++)
            {
                reportGrid.Write(tmpSolInfo.Iterations[i].Iteration,
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Right,
                                 ReportGridCellStyles.None);
                // The chi-square is twice the gain in log-likelihood over the null model. For
                // example, a log-likelihood of -900 against a null of -1000 gives 200.
                var dChi = 2.0 * (tmpSolInfo.Iterations[i].LogLikelihood - results.NullLogLikelihood);
                reportGrid.Write(dChi,
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Right,
                                 ReportGridCellStyles.None);
                // RLH is the geometric mean probability per task, found by dividing the
                // log-likelihood by the number of tasks. For example, -693.1 over 1000 tasks gives
                // exp(-0.6931), which is 0.5. With zero tasks the division yields infinity or NaN.
                var dFitStat = Math.Exp(tmpSolInfo.Iterations[i].LogLikelihood / results.TotalTasks);
                // The fit value is written in full precision, with no decimals argument.
                reportGrid.Write(dFitStat,
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Right,
                                 ReportGridCellStyles.None);
                reportGrid.LineFeed();
            }

            // The elapsed time is used only to word the message below and is never written as a
            // number of its own.
            TimeSpan elapsedTime = results.FinishTime - results.StartTime;
            string strMessage;
            // Only one message is written, chosen in this order: ill-conditioned, scale
            // constrained, converged, not converged. For example, an ill-conditioned run that also
            // hit MaxIterations shows only the ill-conditioned warning.
            if (tmpSolInfo.IllConditioned)
            {
                strMessage = "*Warning: The data are ill-conditioned.";
            }
            else if (tmpSolInfo.ScaleWasConstrained)
            {
                strMessage = "*Warning: To avoid overfitting, the raw scores have been constrained to a range of 10.";
            }
            else if (tmpSolInfo.Iterations.Count() < runSettings.MaxIterations)
            {
                // The time units are chosen by size. Under one minute, fractional seconds are
                // shown, such as "42.37 seconds".
                if (elapsedTime.TotalHours > 1.0)
                {
                    // Hours and Minutes are TimeSpan components, not totals. An elapsed time of 1
                    // hour 5 minutes 30 seconds reads "1 hours, 5 minutes."
                    strMessage = $"*Converged after {elapsedTime.Hours} hours, {elapsedTime.Minutes} minutes.";
                }
                else if (elapsedTime.TotalMinutes > 1.0)
                {
                    strMessage = $"*Converged after {elapsedTime.Minutes} minutes, {elapsedTime.Seconds} seconds.";
                }
                else
                {
                    // F2 keeps two decimals of TotalSeconds, so 42.3712 seconds is written as
                    // 42.37.
                    strMessage = $"*Converged after {elapsedTime.TotalSeconds:F2} seconds.";
                }
            }
            else if (elapsedTime.TotalDays > 1.0)
            {
                // Only the not-converged wording has a days branch. It is chosen when TotalDays is
                // above 1.0 and names the Days and Hours components.
                strMessage = $"*Warning: The data did not converge.  Total elapsed time was {elapsedTime.Days} days, {elapsedTime.Hours} hours.";
            }
            else if (elapsedTime.TotalHours > 1.0)
            {
                strMessage = $"*Warning: The data did not converge.  Total elapsed time was {elapsedTime.Hours} hours, {elapsedTime.Minutes} minutes.";
            }
            else if (elapsedTime.TotalMinutes > 1.0)
            {
                strMessage = $"*Warning: The data did not converge.  Total elapsed time was {elapsedTime.Minutes} minutes, {elapsedTime.Seconds} seconds.";
            }
            else
            {
                strMessage = $"*Warning: The data did not converge.  Total elapsed time was {elapsedTime.TotalSeconds:F2} seconds.";
            }

            // The chosen message is written as a single cell and followed by a blank row.
            reportGrid.Write(strMessage,
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Automatic,
                             ReportGridCellStyles.None);
            reportGrid.LineFeed(2);

            // Three rows compare the model with the null model: the model's log-likelihood, the
            // null log-likelihood and their difference.
            reportGrid.Write("Log-likelihood for this model",
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Automatic,
                             ReportGridCellStyles.Label);
            reportGrid.Write(tmpSolInfo.LogLikelihood,
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Right,
                             ReportGridCellStyles.None);
            reportGrid.LineFeed();

            reportGrid.Write("Log-likelihood for null model",
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Automatic,
                             ReportGridCellStyles.Label);
            // This is the only cell in the method written with the ShowTrailingZeros style.
            reportGrid.Write(results.NullLogLikelihood,
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Right,
                             ReportGridCellStyles.ShowTrailingZeros);
            reportGrid.LineFeed();

            reportGrid.Write("Difference",
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Automatic,
                             ReportGridCellStyles.None);
            // A positive difference means the model fits better than the null model.
            reportGrid.Write(tmpSolInfo.LogLikelihood - results.NullLogLikelihood,
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Right,
                             ReportGridCellStyles.None);
            reportGrid.LineFeed(2);

            // The fit block mirrors the one on each latent class solution tab, with the values
            // read from the one-group solution.
            reportGrid.Write("Percent Certainty",
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Automatic,
                             ReportGridCellStyles.None);
            reportGrid.Write(tmpSolInfo.PctCert,
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Right,
                             ReportGridCellStyles.None);
            reportGrid.LineFeed();

            reportGrid.Write("Akaike Info Criterion",
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Automatic,
                             ReportGridCellStyles.None);
            reportGrid.Write(tmpSolInfo.AIC,
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Right,
                             ReportGridCellStyles.None);
            reportGrid.LineFeed();

            reportGrid.Write("Consistent Akaike Info Criterion",
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Automatic,
                             ReportGridCellStyles.Label);
            reportGrid.Write(tmpSolInfo.CAIC,
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Right,
                             ReportGridCellStyles.None);
            reportGrid.LineFeed();

            reportGrid.Write("Bayesian Information Criterion",
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Automatic,
                             ReportGridCellStyles.Label);
            reportGrid.Write(tmpSolInfo.BIC,
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Right,
                             ReportGridCellStyles.None);
            reportGrid.LineFeed();

            reportGrid.Write("Adjusted Bayesian Info Criterion",
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Automatic,
                             ReportGridCellStyles.Label);
            reportGrid.Write(tmpSolInfo.ABIC,
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Right,
                             ReportGridCellStyles.None);
            reportGrid.LineFeed();

            reportGrid.Write("Chi-Square",
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Automatic,
                             ReportGridCellStyles.None);
            reportGrid.Write(tmpSolInfo.ChiSq,
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Right,
                             ReportGridCellStyles.None);
            reportGrid.LineFeed();

            reportGrid.Write("Relative Chi-Square",
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Automatic,
                             ReportGridCellStyles.None);
            reportGrid.Write(tmpSolInfo.RelChiSq,
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Right,
                             ReportGridCellStyles.None);
            // Three line feeds separate the fit statistics from the optional covariance matrix.
            reportGrid.LineFeed(3);

            // The matrix is written as a plain grid with no row or column labels.
            if (reportCovariances)
            {
                reportGrid.Write("Covariances Matrix",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.None,
                                 null,
                                 ReportGridFontStyles.Bold);
                reportGrid.LineFeed();

                // Only the first class's covariance matrix is written.
                for (var r = 0; r < tmpSolInfo.Covariances[0].RowCount(); r++)
                {
                    // Columns are counted on Covariances[0] as a whole, so every row must have at
                    // least that many entries.
                    for (var c = 0; c < tmpSolInfo.Covariances[0].ColumnCount(); c++)
                    {
                        // Each covariance is written in full precision, one cell per column.
                        reportGrid.Write(tmpSolInfo.Covariances[0][r][c],
                                         ReportGridContentType.Automatic,
                                         null,
                                         ReportGridAlignment.Right,
                                         ReportGridCellStyles.None);
                    }
                    reportGrid.LineFeed();
                }
            }

            // The grid is closed only if this method opened it. When addNewTab is false, the
            // caller must still call FinishedWriting.
            if (addNewTab)
            {
                reportGrid.FinishedWriting();
            }
        }

        /// <summary>
        /// Writes one titled table with a row per parameter and a column per class. utilities[c] is
        /// class c's parameter vector, in the same order as the expanded labels. It is called for
        /// rescaled utilities, raw utilities, standard errors and t-ratios.
        /// </summary>
        private static void DisplayResultsInGrid(ICbcLatentClassResults results,
                                                 ICbcLatentClassSettings runSettings,
                                                 IReportGrid reportGrid,
                                                 string title,
                                                 double[][] utilities,
                                                 bool areStandardErrors)
        {
            // The title is a bold cell on its own row above the table.
            reportGrid.Write(title,
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Automatic,
                             ReportGridCellStyles.None,
                             null,
                             ReportGridFontStyles.Bold);
            reportGrid.LineFeed();

            // This is a local function so that it can use the grid and the table kind without
            // passing them in.
            void WriteErrorOrValue(double value)
            {
                // Only standard error tables are masked. Utilities and t-ratios of any size are
                // written as values, because areStandardErrors is false for them.
                if (areStandardErrors && (value >= StandardErrorOutOfBounds))
                {
                    // The asterisks are a single cell, so a masked value does not shift the other
                    // class columns.
                    reportGrid.Write("*******",
                                     ReportGridContentType.Automatic,
                                     null,
                                     ReportGridAlignment.Right,
                                     ReportGridCellStyles.None);
                }
                else
                {
                    // Unmasked values are written with five decimals.
                    reportGrid.Write(value,
                                     ReportGridContentType.Automatic,
                                     5,
                                     ReportGridAlignment.Right,
                                     ReportGridCellStyles.None);
                }
            }

            // The attribute model and the label list must match the layout of every vector in
            // utilities.
            var attributeModel = results.AttributeModel;
            // The None condition passed here is the same one used for rescaling and for the None
            // row at the end, so the label count and each vector's length agree.
            var variableNames = EffectsCodingHelpers.GetExpandedVariableLabels(attributeModel
                                                                               , results.NoneOption != Data.Cbc.Abstractions.CbcChoiceTaskNoneOption.NotPresent && runSettings.EstimateNoneIfPresent
                                                                               , false).ToList();
            // One column is written per class, so every utilities row must be as long as the label
            // list.
            var numClasses = utilities.RowCount();
            // variableNumber is the running index into both the labels and each class's vector. It
            // advances exactly as param does in GenerateLogit.
            var variableNumber = 0;

            // Attributes are visited in model order, and this order must match how the parameter
            // vectors were built.
            for (var attribute = 0; attribute < attributeModel.Count; attribute++)
            {
                var codingMethod = attributeModel.AttributeCodingMethods[attribute];
                switch (codingMethod)
                {
                    // Attributes coded NONE take no column, so variableNumber is not advanced for
                    // them.
                    case AttributeCodingMethod.Excluded:
                    {
                        // do nothing
                        break;
                    }
                    // A part-worth attribute gets a bold heading row, then one row per level with
                    // a value cell for each class. For example, a 3-level attribute with 2 classes
                    // gives 3 rows of 2 values.
                    case AttributeCodingMethod.PartWorth:
                    {
                        reportGrid.Write(attributeModel[attribute].Label,
                                         ReportGridContentType.Automatic,
                                         null,
                                         ReportGridAlignment.Automatic,
                                         ReportGridCellStyles.Label,
                                         null,
                                         ReportGridFontStyles.Bold);
                        reportGrid.LineFeed();

                        // A dummy-coded attribute takes one column per level, written as one
                        // labelled row each. Effects, orthogonal and manual coding take a single
                        // column on the attribute's own row.
                        for (var l = 0; l < attributeModel[attribute].Count; l++)
                        {
                            // The level label is looked up by the running index, so labels and
                            // values stay paired only while both follow the same order.
                            reportGrid.Write(variableNames[variableNumber],
                                                ReportGridContentType.Automatic,
                                                null,
                                                ReportGridAlignment.Right,
                                                ReportGridCellStyles.Label);
                            // Classes run across the columns, so class c appears in column c + 1
                            // after the label.
                            for (var c = 0; c < numClasses; c++)
                            {
                                WriteErrorOrValue(utilities[c][variableNumber]);
                            }
                            reportGrid.LineFeed();
                            variableNumber++;
                        }
                        // A blank row closes each part-worth block.
                        reportGrid.LineFeed();
                        break;
                    }
                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.UserSpecified:
                    case AttributeCodingMethod.LogLinear:
                    {
                        // The label and all class values share a single row for these coding
                        // methods.
                        reportGrid.Write(attributeModel[attribute].Label,
                                         ReportGridContentType.Automatic,
                                         null,
                                         ReportGridAlignment.Automatic,
                                         ReportGridCellStyles.Label,
                                         null,
                                         ReportGridFontStyles.Bold);

                        for (var c = 0; c < numClasses; c++)
                        {
                            WriteErrorOrValue(utilities[c][variableNumber]);
                        }
                        // Two line feeds end the row and leave a blank row before the next
                        // attribute.
                        reportGrid.LineFeed(2);
                        variableNumber++;
                        break;
                    }
                    // Piecewise coding stops the whole report with an exception rather than
                    // skipping the attribute, because its column count is not handled here.
                    case AttributeCodingMethod.Piecewise:
                    {
                        // Rows written before this point stay in the grid, and the caller's
                        // FinishedWriting is not reached.
                        throw new NotImplementedException("Piecewise coding is not supported at this time");
                    }
                    // Any other coding method writes nothing and leaves variableNumber unchanged.
                    default:
                        break;
                }
            }

            // Interaction terms follow all main-effect columns. The label list and the utility
            // vectors must use this same order, or names and values misalign.
            for (var int_term = 0; int_term < attributeModel.GetTotalInteractionTerms(); int_term++)
            {
                // Interaction labels continue in the list right after the last main-effect label.
                reportGrid.Write(variableNames[variableNumber],
                                    ReportGridContentType.Automatic,
                                    null,
                                    ReportGridAlignment.Right,
                                    ReportGridCellStyles.Label);
                for (var c = 0; c < numClasses; c++)
                {
                    WriteErrorOrValue(utilities[c][variableNumber]);
                }
                reportGrid.LineFeed();

                variableNumber++;
            }

            // The None row is written only under the same condition that added a None label to the
            // list.
            if (results.NoneOption !=Data.Cbc.Abstractions.CbcChoiceTaskNoneOption.NotPresent && runSettings.EstimateNoneIfPresent)
            {
                // This spacing mirrors the logit layout, separating the None row from the
                // interaction rows.
                if (attributeModel.Interactions.Count > 0)
                {
                    reportGrid.LineFeed();
                }

                // The None label is taken from the end of the label list to match the last
                // utility, whatever variableNumber has reached.
                reportGrid.Write(variableNames.Last(),
                                    ReportGridContentType.Automatic,
                                    null,
                                    ReportGridAlignment.Right,
                                    ReportGridCellStyles.Label);
                // For each class, the last element of its vector is taken as the None value,
                // independent of variableNumber.
                for (var c = 0; c < numClasses; c++)
                {
                    WriteErrorOrValue(utilities[c].Last());
                }
                reportGrid.LineFeed();
            }
            // A trailing blank row separates this table from whatever the caller writes next.
            reportGrid.LineFeed();
        }

        /// <summary>
        /// Writes one row per attribute in the model, with one importance column per class. It
        /// relies on UtilityRescaler.GetImportances to return a fraction per attribute index.
        /// </summary>
        private static void DisplayImportancesInGrid(ICbcLatentClassResults results,
                                                     ICbcLatentClassSettings runSettings,
                                                     IReportGrid reportgrid,
                                                     double[][] aadResults)
        {
            // The bold title sits on its own row above the table.
            reportgrid.Write("Attribute Importances",
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Automatic,
                             ReportGridCellStyles.None,
                             null,
                             ReportGridFontStyles.Bold);
            reportgrid.LineFeed();

            // The attribute model passed to GetImportances must match the layout of each raw
            // utility vector.
            var attributeModel = results.AttributeModel;
            // Importances are computed separately for each class from its raw utilities.
            var numClasses = aadResults.RowCount();
            // The importances array has the same class-by-row layout as aadResults, with one
            // vector of importances per class.
            var aad_import = new double[numClasses][];
            for (var cluster = 0; cluster < numClasses; cluster++)
            {
                // The user-specified min and max values are passed along, the same ones used for
                // rescaling in GenerateLatentClass.
                aad_import[cluster] = UtilityRescaler.GetImportances(attributeModel, aadResults[cluster], results.UserSpecifiedMinMax);
            }

            for (var attribute = 0; attribute < attributeModel.Count; attribute++)
            {
                // The loop does not check the coding method, so every attribute gets a row, and
                // each importance vector must have an entry for every attribute index.
                reportgrid.Write(attributeModel[attribute].Label,
                                    ReportGridContentType.Automatic,
                                    null,
                                    ReportGridAlignment.Automatic,
                                    ReportGridCellStyles.None);

                for (var cluster = 0; cluster < numClasses; cluster++)
                {
                    // Importances come back as fractions and are scaled by 100 for display. For
                    // example, 0.275 is shown as 27.5.
                    reportgrid.Write(aad_import[cluster][attribute] * StandardErrorOutOfBounds,
                                        ReportGridContentType.Automatic,
                                        null,
                                        ReportGridAlignment.Right,
                                        ReportGridCellStyles.None);
                }
                // Each attribute's row ends after its last class column, and a blank row follows
                // the whole table.
                reportgrid.LineFeed();
            }
            reportgrid.LineFeed();
        }

        /// <summary>
        /// Called only for solutions with two or more groups. It takes one probability row per
        /// respondent, and each row needs at least one entry.
        /// </summary>
        private static double GetAvgMaxProbability(double[][] probabilities)
        {
            // This averages each respondent's largest class probability. For example, rows [0.9,
            // 0.1] and [0.6, 0.4] give 0.75. An empty outer array or an empty row makes Max or
            // Average throw InvalidOperationException.
            return probabilities.Select(r => r.Max()).Average();
        }

        /// <summary>
        /// Cross-tabulates respondents' class assignments between pairs of solution sizes, counting
        /// weighted respondents in each cell. The bounds are group counts, and the memberships come
        /// from the results for each respondent and size.
        /// </summary>
        private static void TabulateGroupsInGrid(ICbcLatentClassResults results,
                                                 IReportGrid reportgrid,
                                                 int iMinGroups,
                                                 int iMaxGroups,
                                                 bool tabulateallsolutions)
        {
            // The outer bound is strict because the largest solution has no bigger solution to
            // cross with. When minimum equals maximum, no table is written.
            for (var subgroups = iMinGroups; subgroups < iMaxGroups; ++subgroups)
            {
                // For each smaller size, the larger size runs from subgroups + 1 up to the
                // maximum. With minimum 2 and maximum 4 and every pair requested, that gives 2 vs
                // 3, 2 vs 4 and 3 vs 4.
                for (var cluster = subgroups + 1; cluster <= iMaxGroups; ++cluster)
                {
                    // Without tabulateallsolutions, only adjacent solutions are crossed. With
                    // minimum 2 and maximum 4 that gives 2 vs 3 and 3 vs 4, and 2 vs 4 appears
                    // only when every pair is requested.
                    if ((tabulateallsolutions == false) && (cluster != subgroups + 1))
                    {
                        // Skipped pairs write nothing, not even a title.
                        continue;
                    }

                    // The extra row and column hold the margins filled in below. The membership
                    // indices j and k must be zero-based and below subgroups and cluster, or they
                    // would land in the total slots.
                    var table = MatrixExtensions.AllocateMatrix<double>(subgroups + 1, cluster + 1);
                    // Every cell starts at zero so that the weights can be summed into it. The
                    // corner cell table[subgroups][cluster] is never filled, which is why the
                    // grand total is kept in a separate variable.
                    table.Initialize(0.0);
                    var grandTotal = 0.0;

                    // Weights are summed, so cells count weighted respondents. Convert.ToInt32
                    // rounds them to the nearest integer for display, so cells may not add up
                    // exactly to the printed totals.
                    for (var respondent = 0; respondent < results.RespondentCount; ++respondent)
                    {
                        // The weight is added to the counts as returned, with no checks on its
                        // value.
                        var dWT = results.GetRespondentWeight(respondent);

                        // j is the respondent's class in the smaller solution and k its class in
                        // the larger one. Both are used directly as indices.
                        var j = results.GetRespondentMembership(respondent, subgroups);
                        var k = results.GetRespondentMembership(respondent, cluster);

                        // Each respondent's weight is added three times: once to the cell, once to
                        // the row total and once to the column total. Row `subgroups` and column
                        // `cluster` are the extra total slots, so the table is (subgroups+1) x
                        // (cluster+1). For example, 2 vs 3 groups gives a 3 x 4 table, and row 2
                        // and column 3 hold the totals.
                        table[j][k] += dWT;
                        // The row total for class j of the smaller solution collects in the extra
                        // last column.
                        table[j][cluster] += dWT;
                        // The column total for class k of the larger solution collects in the
                        // extra last row.
                        table[subgroups][k] += dWT;
                        grandTotal += dWT;
                    }

                    // For example, the title reads "Tabulation of 2 group vs. 3 group solutions".
                    var title = $"Tabulation of {subgroups} group vs. {cluster} group solutions";
                    reportgrid.Write(title,
                                        ReportGridContentType.Automatic,
                                        null,
                                        ReportGridAlignment.Automatic,
                                        ReportGridCellStyles.None,
                                        null,
                                        ReportGridFontStyles.Bold);
                    reportgrid.LineFeed();

                    // The first column is left free for the row labels.
                    reportgrid.NextColumn(1);
                    // Column headers are the one-based class numbers of the larger solution,
                    // followed by Total.
                    for (var c = 1; c <= cluster; c++)
                    {
                        // With cluster 3, the header row reads 1, 2, 3 and Total, one column after
                        // the row-label column.
                        reportgrid.Write(c,
                                            ReportGridContentType.Automatic,
                                            null,
                                            ReportGridAlignment.Right,
                                            ReportGridCellStyles.Top);
                    }
                    reportgrid.Write("Total",
                                        ReportGridContentType.Automatic,
                                        null,
                                        ReportGridAlignment.Right,
                                        ReportGridCellStyles.Top);
                    reportgrid.LineFeed();

                    // One row is written per class of the smaller solution, labelled one-based.
                    // Each row holds its cells and then its row total.
                    for (var r = 0; r < subgroups; ++r)
                    {
                        reportgrid.Write(r + 1,
                                            ReportGridContentType.Automatic,
                                            null,
                                            ReportGridAlignment.Right,
                                            ReportGridCellStyles.Left);
                        for (var c = 0; c < cluster; ++c)
                        {
                            // Convert.ToInt32 rounds halves to the nearest even number, so 2.5
                            // becomes 2 and 3.5 becomes 4.
                            reportgrid.Write(Convert.ToInt32(table[r][c]),
                                                ReportGridContentType.Automatic,
                                                null,
                                                ReportGridAlignment.Right,
                                                ReportGridCellStyles.None);
                        }
                        // The row total is rounded on its own, so it can differ from the sum of
                        // the rounded cells in the same row.
                        reportgrid.Write(Convert.ToInt32(table[r][cluster]),
                                            ReportGridContentType.Automatic,
                                            null,
                                            ReportGridAlignment.Right,
                                            ReportGridCellStyles.None);
                        reportgrid.LineFeed();
                    }

                    // The Total row holds the column totals of the larger solution, followed by
                    // the grand total.
                    reportgrid.Write("Total",
                                        ReportGridContentType.Automatic,
                                        null,
                                        ReportGridAlignment.Right,
                                        ReportGridCellStyles.Left);
                    for (var c = 0; c < cluster; ++c)
                    {
                        reportgrid.Write(Convert.ToInt32(table[subgroups][c]),
                                            ReportGridContentType.Automatic,
                                            null,
                                            ReportGridAlignment.Right,
                                            ReportGridCellStyles.None);
                    }
                    // The grand total is the sum of all weights, rounded once.
                    reportgrid.Write(Convert.ToInt32(grandTotal),
                                        ReportGridContentType.Automatic,
                                        null,
                                        ReportGridAlignment.Right,
                                        ReportGridCellStyles.None);
                    // A blank row separates this table from the next pair's table.
                    reportgrid.LineFeed(2);
                }
            }
        }

        /// <summary>
        /// Adds a final tab with one row per respondent. Each row holds the respondent id, the
        /// one-based class in each solution and then the class probabilities of every solution.
        /// </summary>
        private static void AddGroupMembershipTab(ICbcLatentClassResults results,
                                                  IReportGrid reportGrid)
        {
            // Because this tab is added after every solution tab, it is the last tab in the
            // report.
            reportGrid.AddTab("Segment Membership");

            // The header row is Respondent, then one membership column per solution, then the
            // probability columns. For example, solutions of 2 and 3 groups give 1 + 2 + 5 = 8
            // columns.
            reportGrid.Write("Respondent",
                             ReportGridContentType.Automatic,
                             null,
                             ReportGridAlignment.Automatic,
                             ReportGridCellStyles.None);
            // SolutionGroupSizes is enumerated in its stored order here, not sorted as it is for
            // the solution tabs. The data rows below follow the same order.
            foreach (var numClusters in results.SolutionGroupSizes)
            {
                reportGrid.Write($"{numClusters} Group Membership",
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.None);
            }
            // One probability column is written per class of each solution. For example, solutions
            // of 2 and 3 groups give 5 columns.
            foreach (var numClasses in results.SolutionGroupSizes)
            {
                for (var solGroup = 1; solGroup <= numClasses; solGroup++)
                {
                    // Probability headers name the group and its solution, for example
                    // "Prob_Membership Group 2/3".
                    reportGrid.Write($"Prob_Membership Group {solGroup}/{numClasses}",
                                     ReportGridContentType.Automatic,
                                     null,
                                     ReportGridAlignment.Automatic,
                                     ReportGridCellStyles.None);
                }
            }

            reportGrid.LineFeed();

            // Respondents are written by index, from 0 up to RespondentCount minus 1.
            for (var respondent = 0; respondent < results.RespondentCount; respondent++)
            {
                // The id comes from the results and is written as it is returned.
                reportGrid.Write(results.GetRespondentId(respondent),
                                 ReportGridContentType.Automatic,
                                 null,
                                 ReportGridAlignment.Automatic,
                                 ReportGridCellStyles.None);
                // Both lists are filled first so that all membership cells can be written before
                // any probability cell, matching the header layout.
                var group_membership = new List<int>();
                var probabilities = new List<double>();
                // The membership and probability columns follow the same enumeration of
                // SolutionGroupSizes as the headers above, so they stay aligned. The probabilities
                // of all solutions are written in sequence.
                foreach (var numClasses in results.SolutionGroupSizes)
                {
                    // One results object per respondent and solution size provides both that
                    // solution's assignment and its class probabilities.
                    var tmpRepInfo = results.GetRespondentResults(respondent, numClasses);
                    group_membership.Add(tmpRepInfo.GroupMembership);
                    // Each probability list must hold exactly numClasses values, or every later
                    // probability column shifts away from its header.
                    probabilities.AddRange(tmpRepInfo.GroupProbabilities);
                }

                foreach (var membership in group_membership)
                {
                    // Stored memberships are zero-based and shown one-based.
                    reportGrid.Write(membership + 1,
                                     ReportGridContentType.Automatic,
                                     null,
                                     ReportGridAlignment.Right,
                                     ReportGridCellStyles.None);
                }
                foreach (var probability in probabilities)
                {
                    // Probabilities are written in full precision, with no decimals argument.
                    reportGrid.Write(probability,
                                     ReportGridContentType.Automatic,
                                     null,
                                     ReportGridAlignment.Right,
                                     ReportGridCellStyles.None);
                }
                // Each respondent's row ends after the last probability of the last solution.
                reportGrid.LineFeed();
            }
        }
    }
}
