/*
 * Turns the results of a latent class estimation, or of a single-group run, into formatted rows of
 * cells on an IReportGrid. Cells are placed with successive Write calls, and LineFeed ends each
 * row, so the order of calls is the layout. GenerateLatentClass writes one tab per solved group
 * count, then a summary tab with replication tables and cross-tabulations of the solutions, then a
 * per-respondent membership tab. GenerateLogit writes one report for the one-group solution. Both
 * read the best replication, rescale its raw utilities through ScoreRescaler or
 * AnchoredScoreRescaler depending on the anchoring method, and print fit statistics and warnings.
 * The helpers treat solutions and standard errors as [segment][item] and print items down the rows
 * and segments across the columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC;
using BRASATEC.Analysis;
using BRASATEC.Analysis.Common;

namespace BRASATEC.Analysis.MaxDiff
{
    /// <summary>
    /// Provides methods for generating nicely formatted output of Latent Class results.
    /// </summary>
    public static class LatentClassReportGenerator
    {
        /// <summary>
        /// Writes the full latent class report from results that are already estimated; nothing
        /// here fits a model. For each group count, the best replication supplies every number on
        /// its tab. The flags only add material: weighting or constraints add a caution line and
        /// summary rows, reportstandarderrors adds the standard-error table and a note, and
        /// tabulateallsolutions widens the cross-tabulation from adjacent group counts to every
        /// pair.
        /// </summary>
        public static void GenerateLatentClass(ILatentClassResults results, IReportGrid reportgrid, ILatentClassSettings runsettings, bool userespondentweighting, bool reportstandarderrors, bool tabulateallsolutions)
        {
            reportgrid.BeginWriting(false);
            // Sorting puts the tabs in increasing group count, whatever order the sizes are stored
            // in. A repeated size would produce a second identical tab, because OrderBy keeps
            // duplicates.
            foreach (int groupcount in results.SolutionGroupSizes.OrderBy(x => x))
            {
                LatentClassSolutionInfo bestinfo = results.GetBestReplication(groupcount);

                // Each group count gets its own tab, named for example "3 Groups", and everything
                // up to the next AddTab call is written after it.
                reportgrid.AddTab(string.Format("{0} Groups", groupcount));

                // The title uses singular wording for one group. The best-replication suffix is
                // added only when more than one replication ran: 3 groups, 5 replications and a
                // best replication of 2 give "Solution for 3 Groups (Best Replication: 2)".
                string strTitle = "Solution for One Group";
                if (groupcount > 1)
                {
                    strTitle = string.Format("Solution for {0} Groups", groupcount);
                }
                if (runsettings.ReplicationCount > 1)
                {
                    strTitle += string.Format(" (Best Replication: {0})", bestinfo.Replication);
                }

                reportgrid.Write(strTitle, alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Bold,
                    cellstyle: ReportGridCellStyles.FirstColumn | ReportGridCellStyles.Title);
                reportgrid.LineFeed();

                //write prob membership
                reportgrid.Write("Segment Sizes",
                    alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Bold, cellstyle: ReportGridCellStyles.FirstRow);
                for (int groupindex = 0; groupindex < groupcount; groupindex++)
                {
                    // Membership values are multiplied by 100 and shown with one decimal and a %
                    // sign, so 0.253 prints as "25.3%". The loop reads exactly groupcount entries,
                    // so Membership must hold at least that many.
                    string strProbability = string.Format("{0:F1}%", 100 * bestinfo.Membership[groupindex]);

                    reportgrid.Write(strProbability, alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                }
                reportgrid.LineFeed(2);

                // The anchoring method decides which rescaler is used and how the two derived
                // tables are titled. Both branches fill one row per segment and pass the rows to
                // DisplayResultsInGrid, which prints items as rows.
                if (results.AnchorMethod == AnchoringMethod.None)
                {
                    //write zero-centered interval scores
                    var arrStrings = new double[groupcount][];
                    for (int groupindex = 0; groupindex < groupcount; groupindex++)
                    {
                        // Each segment's raw utilities go through the rescaler in a separate call,
                        // so the zero-centering is done within a segment, not across segments.
                        arrStrings[groupindex] = ScoreRescaler.ToZeroCenteredIntervalScores(bestinfo.Solutions[groupindex], true).ToArray();
                    }
                    DisplayResultsInGrid(results, reportgrid, "Zero-Centered Interval Scores", arrStrings);

                    //write rescaled-scores
                    for (int groupindex = 0; groupindex < groupcount; groupindex++)
                    {
                        // ItemsPerSet is the only input this conversion takes besides the
                        // segment's utilities. The rescaled rows overwrite the interval scores in
                        // place.
                        arrStrings[groupindex] = ScoreRescaler.ToProbabilityScaledScores(bestinfo.Solutions[groupindex], results.ItemsPerSet, true).ToArray();
                    }
                    DisplayResultsInGrid(results, reportgrid, "Rescaled Scores (0 to 100 scaling)", arrStrings);
                }
                else
                {
                    //write zero-centered interval scores
                    var arrStrings = new double[groupcount][];
                    for (int groupindex = 0; groupindex < groupcount; groupindex++)
                    {
                        // Anchored solutions go through AnchoredScoreRescaler. This overload takes
                        // no ref factor, unlike the one GenerateLogit uses, so no standard errors
                        // are scaled on these tabs.
                        arrStrings[groupindex] = AnchoredScoreRescaler.ToAnchoredIntervalScores(bestinfo.Solutions[groupindex], true).ToArray();
                    }
                    DisplayResultsInGrid(results, reportgrid, "Zero-Anchored Interval Scores", arrStrings);

                    //write rescaled scores
                    for (int groupindex = 0; groupindex < groupcount; groupindex++)
                    {
                        // Same row-by-row replacement as above, now with the anchored probability
                        // scaling.
                        arrStrings[groupindex] = AnchoredScoreRescaler.ToProbabilityScaledScores(bestinfo.Solutions[groupindex], results.ItemsPerSet, true).ToArray();
                    }
                    DisplayResultsInGrid(results, reportgrid, "Probability Scaled Scores", arrStrings);
                }

                //display raw results

                DisplayResultsInGrid(results, reportgrid, "Raw Scores", bestinfo.Solutions);
                // The raw solutions were printed unchanged just above. Standard errors follow in
                // the same [segment][item] layout, and DisplayStandardErrorsInGrid masks values of
                // 100 or more.
                if (reportstandarderrors)
                {
                    DisplayStandardErrorsInGrid(results, reportgrid, "Standard Errors (Raw Scores)", bestinfo.StandardErrors);
                }



                //display run details
                reportgrid.Write("Data Summary",
                    alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Bold, cellstyle: ReportGridCellStyles.FirstColumn);
                reportgrid.LineFeed();

                // Iteration table header: Iteration, Log-likelihood and Gain, then one size column
                // per segment. Each data row below fills these columns in the same order.
                reportgrid.Write("Iteration", alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular);
                reportgrid.Write("Log-likelihood", alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.Write("Gain", alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular); ;

                for (int k = 0; k < groupcount; k++)
                {
                    reportgrid.Write(string.Format("Segment {0} Size", k + 1), ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
                }
                reportgrid.LineFeed();

                //null model
                reportgrid.Write(0, alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
                // The null model takes the row labelled iteration 0 and shows only its
                // log-likelihood. The Gain and segment-size cells stay empty because the LineFeed
                // follows straight after.
                reportgrid.Write(bestinfo.NullLogLikelihood, alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.LineFeed();


                //write LogLikelihood and iteration info
                for (int iteration = 0; iteration < bestinfo.Iterations.Count; iteration++)
                {
                    // Iterations are numbered from one here, so the first stored iteration shows
                    // as 1 and the null row above keeps 0.
                    reportgrid.Write(iteration + 1, alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                    reportgrid.Write(bestinfo.Iterations[iteration].LogLikelihood, alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
                    reportgrid.Write(bestinfo.Iterations[iteration].Gain, alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow); ;
                    for (int groupindex = 0; groupindex < groupcount; groupindex++)
                    {
                        // Per-iteration segment sizes are also multiplied by 100, so 0.5 prints as
                        // "50.0". Unlike the Segment Sizes row at the top of the tab, no % sign is
                        // added.
                        string strProbability = string.Format("{0:F1}", 100 * bestinfo.Iterations[iteration].Membership[groupindex]);

                        reportgrid.Write(strProbability, alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
                    }
                    reportgrid.LineFeed();
                }

                // These warnings are checked one by one, so several can appear together, each on
                // its own line. GenerateLogit instead writes only the first condition that holds.
                if (bestinfo.IllConditioned)
                {
                    reportgrid.Write("*Warning: The data are ill-conditioned.", alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstColumn);
                    reportgrid.LineFeed();
                }
                if (bestinfo.ScaleWasConstrained)
                {
                    reportgrid.Write("*Warning: To avoid overfitting, the raw scores have been constrained to a range of 10.", alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstColumn);
                    reportgrid.LineFeed();
                }
                // Non-convergence is read from the iteration count equalling the configured cap
                // exactly. With MaxIterations 200, a run that stopped at 200 iterations is flagged
                // and one that stopped at 199 is not.
                if (bestinfo.Iterations.Count == runsettings.MaxIterations)
                {
                    reportgrid.Write("*Warning: The data did not converge.", alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstColumn);
                    reportgrid.LineFeed();
                }
                // Any skips the loop in the usual case where no segment stayed at its random
                // start. Otherwise each such segment is named by its one-based number.
                if (bestinfo.IsRandomSolution.Any(b => b))
                {
                    for (int groupindex = 0; groupindex < groupcount; groupindex++)
                    {
                        if (bestinfo.IsRandomSolution[groupindex])
                        {
                            string message = string.Format("*Warning: Segment #{0} did not find a set of utilities that was better than the original random starting point.", groupindex + 1);
                            reportgrid.Write(message, alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstColumn);
                            reportgrid.LineFeed();
                        }
                    }
                }
                reportgrid.LineFeed();

                //write modelfit
                reportgrid.Write("Percent Certainty", alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
                // The fit statistics come straight from the best replication with no further
                // computation; only their labels and order are set here.
                reportgrid.Write(bestinfo.PctCert, alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.LineFeed();

                reportgrid.Write("Akaike Info Criterion", alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.Write(bestinfo.AIC, alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.LineFeed();

                reportgrid.Write("Consistent Akaike Info Criterion", alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.Write(bestinfo.CAIC, alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.LineFeed();

                reportgrid.Write("Bayesian Information Criterion", alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.Write(bestinfo.BIC, alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.LineFeed();

                reportgrid.Write("Adjusted Bayesian Info Criterion", alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.Write(bestinfo.ABIC, alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.LineFeed();

                reportgrid.Write("Chi-Square", alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.Write(bestinfo.ChiSq, alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.LineFeed();

                reportgrid.Write("Relative Chi-Square", alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.Write(bestinfo.RelChiSq, alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.LineFeed(2);

                // The average maximum membership is reported only for two or more groups.
                // GetAvgMaxProbability takes each row's largest probability and averages those
                // values; the result is shown with five decimals.
                if (groupcount > 1)
                {
                    reportgrid.Write(string.Format("The average maximum membership probability is {0:F5}.", GetAvgMaxProbability(bestinfo.Probabilities)),
                        alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstColumn);
                    reportgrid.LineFeed();
                }

                // The caution appears when weighting is on or when a non-empty constraint
                // collection exists. A null Constraints is treated the same as an empty one.
                if(userespondentweighting || (runsettings.Constraints != null && runsettings.Constraints.Count()>0))
                {
                    reportgrid.Write("Due to weights or constraints, significance tests and standard errors may not be accurate.",
                    alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstColumn);
                    reportgrid.LineFeed();
                }

            }


            // After all group tabs, a Summary tab records the run settings and the replication
            // tables. The cross-tabulations follow on it, with no new tab in between.
            reportgrid.AddTab("Summary");

            // The heading shows the run's start time in the current culture's short date and short
            // time formats.
            reportgrid.Write(string.Format("Latent Class Estimation ({0} {1})", results.StartTime.ToShortDateString(), results.StartTime.ToShortTimeString()),
                alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Bold,
                cellstyle: ReportGridCellStyles.Title | ReportGridCellStyles.FirstColumn);
            reportgrid.LineFeed(2);

            reportgrid.Write("Minimum number of groups", alignment: ReportGridAlignment.Left, cellstyle: ReportGridCellStyles.FirstRow);
            // These bounds come from the settings' group sizes, while the tabs and the tables
            // below use results.SolutionGroupSizes. Min and Max throw on an empty sequence.
            reportgrid.Write(runsettings.SolutionGroupSizes.Min(), alignment: ReportGridAlignment.Right);
            reportgrid.LineFeed();

            reportgrid.Write("Maximum number of groups", alignment: ReportGridAlignment.Left, cellstyle: ReportGridCellStyles.FirstRow);
            reportgrid.Write(runsettings.SolutionGroupSizes.Max(), alignment: ReportGridAlignment.Right);
            reportgrid.LineFeed();

            reportgrid.Write("Number of replications", alignment: ReportGridAlignment.Left, cellstyle: ReportGridCellStyles.FirstRow);
            reportgrid.Write(runsettings.ReplicationCount, alignment: ReportGridAlignment.Right);
            reportgrid.LineFeed();


            reportgrid.Write("Maximum number of iterations", alignment: ReportGridAlignment.Left, cellstyle: ReportGridCellStyles.FirstRow);
            reportgrid.Write(runsettings.MaxIterations, alignment: ReportGridAlignment.Right);
            reportgrid.LineFeed();

            reportgrid.Write("Convergence limit for log-likelihood", alignment: ReportGridAlignment.Left, cellstyle: ReportGridCellStyles.FirstRow);
            reportgrid.Write(runsettings.ConvergenceLimit, alignment: ReportGridAlignment.Right);
            reportgrid.LineFeed();

            if (runsettings.Constraints != null && runsettings.Constraints.Count() > 0)
            {
                reportgrid.Write("Using constraints", alignment: ReportGridAlignment.Left, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.LineFeed();
            }

            if (userespondentweighting)
            {
                reportgrid.Write("Respondents are weighted", alignment: ReportGridAlignment.Left, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.LineFeed();
            }

            // Same condition as the block above: that block writes the note, this one the lowest
            // and highest respondent weights read from results.
            if (userespondentweighting)
            {
                reportgrid.Write("Minimum respondent weight", alignment: ReportGridAlignment.Left, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.Write(results.MininumRespondentWeight, alignment: ReportGridAlignment.Right);
                reportgrid.LineFeed();

                reportgrid.Write("Maximum respondent weight", alignment: ReportGridAlignment.Left, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.Write(results.MaximumRespondentWeight, alignment: ReportGridAlignment.Right);
                reportgrid.LineFeed();
            }


            if (reportstandarderrors)
            {
                reportgrid.Write("Standard errors reported", alignment: ReportGridAlignment.Left, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.LineFeed();
            }

            if (tabulateallsolutions)
            {
                reportgrid.Write("All pairs of solutions will be tabulated", alignment: ReportGridAlignment.Left, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.LineFeed();
            }

            reportgrid.Write("Random number seed", alignment: ReportGridAlignment.Left, cellstyle: ReportGridCellStyles.FirstRow);
            reportgrid.Write(results.RandomSeedUsed, alignment: ReportGridAlignment.Right);
            reportgrid.LineFeed(2);

            reportgrid.Write("Null log-likelihood", alignment: ReportGridAlignment.Left, cellstyle: ReportGridCellStyles.FirstRow);
            reportgrid.Write(results.NullLogLikelihood, alignment: ReportGridAlignment.Right);
            reportgrid.LineFeed(2);

            // Both replication tables are skipped when only one replication was run.
            if (runsettings.ReplicationCount > 1)
            {
                reportgrid.Write("Summary of best replications", alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Bold,
                    cellstyle: ReportGridCellStyles.Title | ReportGridCellStyles.FirstColumn);
                reportgrid.LineFeed();

                // These header cells carry FirstRow styling; the all-replications header further
                // down has no cell style. In both tables the header order must match the ten Write
                // calls in each data row.
                reportgrid.Write("Groups", alignment: ReportGridAlignment.Left, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.Write("Replication", alignment: ReportGridAlignment.Left, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.Write("Log-likelihood", alignment: ReportGridAlignment.Left, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.Write("Pct Cert", alignment: ReportGridAlignment.Left, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.Write("AIC", alignment: ReportGridAlignment.Left, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.Write("CAIC", alignment: ReportGridAlignment.Left, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.Write("BIC", alignment: ReportGridAlignment.Left, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.Write("ABIC", alignment: ReportGridAlignment.Left, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.Write("Chi-Square", alignment: ReportGridAlignment.Left, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.Write("Relative Chi-Square", alignment: ReportGridAlignment.Left, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.LineFeed();

                //output BestInfo results
                for (int groupcount = results.SolutionGroupSizes.Min(); groupcount <= results.SolutionGroupSizes.Max(); groupcount++)
                {
                    // The loop steps through every integer from the smallest to the largest solved
                    // group count, so a best replication must exist for each count in that range,
                    // not just for the listed sizes.
                    LatentClassSolutionInfo bestinfo = results.GetBestReplication(groupcount);

                    reportgrid.Write(groupcount, alignment: ReportGridAlignment.Right, cellstyle: ReportGridCellStyles.FirstRow);
                    reportgrid.Write(bestinfo.Replication, alignment: ReportGridAlignment.Right, cellstyle: ReportGridCellStyles.FirstRow);
                    reportgrid.Write(bestinfo.LogLikelihood, alignment: ReportGridAlignment.Right, cellstyle: ReportGridCellStyles.FirstRow);
                    reportgrid.Write(bestinfo.PctCert, alignment: ReportGridAlignment.Right, cellstyle: ReportGridCellStyles.FirstRow);
                    reportgrid.Write(bestinfo.AIC, alignment: ReportGridAlignment.Right, cellstyle: ReportGridCellStyles.FirstRow);
                    reportgrid.Write(bestinfo.CAIC, alignment: ReportGridAlignment.Right, cellstyle: ReportGridCellStyles.FirstRow);
                    reportgrid.Write(bestinfo.BIC, alignment: ReportGridAlignment.Right, cellstyle: ReportGridCellStyles.FirstRow);
                    reportgrid.Write(bestinfo.ABIC, alignment: ReportGridAlignment.Right, cellstyle: ReportGridCellStyles.FirstRow);
                    reportgrid.Write(bestinfo.ChiSq, alignment: ReportGridAlignment.Right, cellstyle: ReportGridCellStyles.FirstRow);
                    reportgrid.Write(bestinfo.RelChiSq, alignment: ReportGridAlignment.Right, cellstyle: ReportGridCellStyles.FirstRow);
                    reportgrid.LineFeed();
                }
                reportgrid.LineFeed();

                //output all-results results
                reportgrid.Write("Summary of all replications", alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Bold,
                    cellstyle: ReportGridCellStyles.Title | ReportGridCellStyles.FirstColumn);
                reportgrid.LineFeed();

                reportgrid.Write("Groups", alignment: ReportGridAlignment.Left);
                reportgrid.Write("Replication", alignment: ReportGridAlignment.Left);
                reportgrid.Write("Log-likelihood", alignment: ReportGridAlignment.Left);
                reportgrid.Write("Pct Cert", alignment: ReportGridAlignment.Left);
                reportgrid.Write("AIC", alignment: ReportGridAlignment.Left);
                reportgrid.Write("CAIC", alignment: ReportGridAlignment.Left);
                reportgrid.Write("BIC", alignment: ReportGridAlignment.Left);
                reportgrid.Write("ABIC", alignment: ReportGridAlignment.Left);
                reportgrid.Write("Chi-Square", alignment: ReportGridAlignment.Left);
                reportgrid.Write("Relative Chi-Square", alignment: ReportGridAlignment.Left);
                reportgrid.LineFeed();

                for (int groupcount = results.SolutionGroupSizes.Min(); groupcount <= results.SolutionGroupSizes.Max(); groupcount++)
                {
                    // Within each group count the replications are listed in order of replication
                    // number. The group-count cell comes from each entry's own GroupCount.
                    foreach (var info in results.GetAllReplications(groupcount).OrderBy(x => x.Replication))
                    {
                        reportgrid.Write(info.GroupCount, alignment: ReportGridAlignment.Right);
                        reportgrid.Write(info.Replication, alignment: ReportGridAlignment.Right);
                        reportgrid.Write(info.LogLikelihood, alignment: ReportGridAlignment.Right);
                        reportgrid.Write(info.PctCert, alignment: ReportGridAlignment.Right);
                        reportgrid.Write(info.AIC, alignment: ReportGridAlignment.Right);
                        reportgrid.Write(info.CAIC, alignment: ReportGridAlignment.Right);
                        reportgrid.Write(info.BIC, alignment: ReportGridAlignment.Right);
                        reportgrid.Write(info.ABIC, alignment: ReportGridAlignment.Right);
                        reportgrid.Write(info.ChiSq, alignment: ReportGridAlignment.Right);
                        reportgrid.Write(info.RelChiSq, alignment: ReportGridAlignment.Right);
                        reportgrid.LineFeed();
                    }
                }
                reportgrid.LineFeed();
            }



            //generate tabulation
            TabulateGroupsInGrid(results, reportgrid, results.SolutionGroupSizes.Min(), results.SolutionGroupSizes.Max(), tabulateallsolutions);

            //generate tab with group membership
            AddGroupMembershipTab(results, reportgrid, results.SolutionGroupSizes.Min(), results.SolutionGroupSizes.Max());

            // The report is closed only after the tabulation and the membership tab, so both
            // helpers run between BeginWriting and this call.
            reportgrid.FinishedWriting();
        }

        /// <summary>
        /// Writes the report for the one-group solution. Unlike GenerateLatentClass it adds no
        /// tabs, lists items with one-based numbers, prints standard errors beside the anchored and
        /// raw scores, computes a chi-square and a fit statistic for each iteration, and can print
        /// the covariance matrix stored at index 0.
        /// </summary>
        public static void GenerateLogit(ILatentClassResults results, IReportGrid reportgrid, ILatentClassSettings runsettings, bool userespondentweighting, bool reportcovariances)
        {
            //build list of item labels
            var labels = results.ItemLabels.ToList();

            // Only the one-group solution is read, and every access to Solutions, StandardErrors
            // and Covariances below uses index 0.
            LatentClassSolutionInfo bestinfo = results.GetBestReplication(1);

            reportgrid.BeginWriting(true);

            // Without anchoring, the interval and rescaled tables list exactly the entries the
            // rescaler returns and match them to labels by position. The label list must therefore
            // have at least as many entries as there are scores.
            if (results.AnchorMethod == AnchoringMethod.None)
            {
                //write zero-centered interval scores
                reportgrid.Write("Zero-Centered Interval Scores",
                    alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Bold, cellstyle: ReportGridCellStyles.FirstColumn);
                reportgrid.LineFeed();
                reportgrid.Write("Label",
                    alignment: ReportGridAlignment.Center, style: ReportGridFontStyle.Bold, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.Write("Item Number",
                    alignment: ReportGridAlignment.Center, style: ReportGridFontStyle.Bold, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.Write("Score",
                    alignment: ReportGridAlignment.Center, style: ReportGridFontStyle.Bold);
                reportgrid.LineFeed();

                var scores = ScoreRescaler.ToZeroCenteredIntervalScores(bestinfo.Solutions[0], true).ToArray();
                for (int j = 0; j < scores.Length; j++)
                {
                    reportgrid.Write(labels[j],
                        alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
                    reportgrid.Write(j + 1,
                        alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                    reportgrid.Write(scores[j],
                        alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                    reportgrid.LineFeed();
                }

                //write rescaled-score
                reportgrid.LineFeed(2);
                reportgrid.Write("Rescaled Scores (0 to 100 scaling)",
                    alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Bold, cellstyle: ReportGridCellStyles.FirstColumn);
                reportgrid.LineFeed();
                reportgrid.Write("Label",
                    alignment: ReportGridAlignment.Center, style: ReportGridFontStyle.Bold, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.Write("Item Number",
                    alignment: ReportGridAlignment.Center, style: ReportGridFontStyle.Bold, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.Write("Score",
                    alignment: ReportGridAlignment.Center, style: ReportGridFontStyle.Bold);
                reportgrid.LineFeed();

                // The scores variable is reused for the rescaled values; ItemsPerSet is the only
                // input besides the utilities.
                scores = ScoreRescaler.ToProbabilityScaledScores(bestinfo.Solutions[0], results.ItemsPerSet, true).ToArray();
                for (int j = 0; j < scores.Length; j++)
                {
                    reportgrid.Write(labels[j],
                        alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
                    reportgrid.Write(j + 1,
                        alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                    reportgrid.Write(scores[j],
                        alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                    reportgrid.LineFeed();
                }
            }
            else
            {
                // The extra label covers score positions past ItemCount. Those rows get an empty
                // item-number cell below.
                labels.Add("Anchor");

                //write zero-centered interval scores
                reportgrid.Write("Zero-Anchored Interval Scores",
                    alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Bold, cellstyle: ReportGridCellStyles.FirstColumn);
                reportgrid.LineFeed();
                reportgrid.Write("Label",
                    alignment: ReportGridAlignment.Center, style: ReportGridFontStyle.Bold, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.Write("Item Number",
                    alignment: ReportGridAlignment.Center, style: ReportGridFontStyle.Bold, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.Write("Score",
                    alignment: ReportGridAlignment.Center, style: ReportGridFontStyle.Bold);
                reportgrid.Write("Std Error",
                    alignment: ReportGridAlignment.Center, style: ReportGridFontStyle.Bold);
                reportgrid.LineFeed();

                // Starts at 1.0 and is passed by ref. Whatever value the rescaler leaves in it
                // becomes the factor for every printed standard error below: a raw error of 0.2
                // with a factor of 3.5 prints as 0.7.
                double lowestitemscore = 1.0;
                var scoresAtAnchor = AnchoredScoreRescaler.ToAnchoredIntervalScores(bestinfo.Solutions[0], ref lowestitemscore, true).ToArray();
                for (int j = 0; j < scoresAtAnchor.Length; j++)
                {
                    reportgrid.Write(labels[j],
                        alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
                    // Positions below ItemCount are items and get their one-based number. A
                    // position past them is the anchor and gets an empty cell, so the Score column
                    // stays aligned.
                    if (j < results.ItemCount)
                    {
                        reportgrid.Write(j + 1,
                            alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                    }
                    else
                    {
                        reportgrid.Write();
                    }
                    reportgrid.Write(scoresAtAnchor[j],
                        alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                    // The checks run in this order: no standard error at this position prints N/A,
                    // a raw value of 100 or more prints asterisks, and anything else is scaled.
                    // The 100 test comes before scaling, so a raw 99 with a factor of 2 still
                    // prints as 198.
                    if (j >= bestinfo.StandardErrors[0].Length)
                    {
                        reportgrid.Write("N/A", alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                    }
                    else if (bestinfo.StandardErrors[0][j] >= 100)
                    {
                        reportgrid.Write("*******", alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                    }
                    else
                    {
                        reportgrid.Write(bestinfo.StandardErrors[0][j] * lowestitemscore,
                                    alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                    }

                    reportgrid.LineFeed();
                }

                reportgrid.LineFeed(2);
                reportgrid.Write("Probability Scaled Scores",
                    alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Bold, cellstyle: ReportGridCellStyles.FirstColumn);
                reportgrid.LineFeed();
                reportgrid.Write("Label",
                    alignment: ReportGridAlignment.Center, style: ReportGridFontStyle.Bold, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.Write("Item Number",
                    alignment: ReportGridAlignment.Center, style: ReportGridFontStyle.Bold, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.Write("Score",
                    alignment: ReportGridAlignment.Center, style: ReportGridFontStyle.Bold);
                reportgrid.LineFeed();

                // The same labels, including Anchor, are reused, so these rows line up with the
                // interval table above; this table has no standard-error column.
                scoresAtAnchor = AnchoredScoreRescaler.ToProbabilityScaledScores(bestinfo.Solutions[0], results.ItemsPerSet, true).ToArray();
                for (int j = 0; j < scoresAtAnchor.Length; j++)
                {
                    reportgrid.Write(labels[j],
                        alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
                    if (j < results.ItemCount)
                    {
                        reportgrid.Write(j + 1,
                            alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                    }
                    else
                    {
                        reportgrid.Write();
                    }
                    reportgrid.Write(scoresAtAnchor[j],
                        alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);

                    reportgrid.LineFeed();
                }
            }

            reportgrid.LineFeed(2);
            reportgrid.Write("Raw Scores",
                alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Bold, cellstyle: ReportGridCellStyles.FirstColumn);
            reportgrid.LineFeed();
            reportgrid.Write("Label",
                alignment: ReportGridAlignment.Center, style: ReportGridFontStyle.Bold, cellstyle: ReportGridCellStyles.FirstRow);
            reportgrid.Write("Item Number",
                alignment: ReportGridAlignment.Center, style: ReportGridFontStyle.Bold, cellstyle: ReportGridCellStyles.FirstRow);
            reportgrid.Write("Score",
                alignment: ReportGridAlignment.Center, style: ReportGridFontStyle.Bold);
            reportgrid.Write("Std Error",
                alignment: ReportGridAlignment.Center, style: ReportGridFontStyle.Bold);
            reportgrid.LineFeed();
            //write zero-centered raw-scores
            if (results.AnchorMethod == AnchoringMethod.None)
            {
                // Without anchoring, only the first ItemCount - 1 items are read from the solution
                // and the standard errors. The last item is then written as a fixed 0 with N/A,
                // without any lookup.
                for (int k = 0; k < results.ItemCount - 1; k++)
                {
                    reportgrid.Write(labels[k],
                        alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
                    reportgrid.Write(k + 1,
                        alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                    reportgrid.Write(bestinfo.Solutions[0][k],
                        alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                    // Standard errors of 100 or more are shown as asterisks instead of their
                    // value.
                    if (bestinfo.StandardErrors[0][k] < 100)
                    {
                        reportgrid.Write(bestinfo.StandardErrors[0][k],
                                    alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                    }
                    else
                    {
                        reportgrid.Write("*******",
                                    alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                    }
                    reportgrid.LineFeed();
                }
                // The final item row uses the last label and the one-based number ItemCount. No
                // LineFeed follows, because the LineFeed(3) after the branch ends this row.
                reportgrid.Write(labels[results.ItemCount - 1],
                    alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.Write(results.ItemCount,
                    alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                reportgrid.Write(0.0,
                    alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                reportgrid.Write("N/A",
                    alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
            }
            else
            {
                //write anchored raw-scores
                for (int k = 0; k < results.ItemCount; k++)
                {
                    reportgrid.Write(labels[k],
                        alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
                    reportgrid.Write(k + 1,
                        alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                    reportgrid.Write(bestinfo.Solutions[0][k],
                        alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                    if (bestinfo.StandardErrors[0][k] < 100)
                    {
                        reportgrid.Write(bestinfo.StandardErrors[0][k],
                                    alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                    }
                    else
                    {
                        reportgrid.Write("*******",
                                    alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                    }
                    reportgrid.LineFeed();
                }

                // In the anchored branch every item has a raw score and an error. The anchor
                // follows as its own row with an empty number cell, 0 and N/A, ended like the
                // other branch by the LineFeed(3) below.
                reportgrid.Write("Anchor",
                    alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
                reportgrid.Write();
                reportgrid.Write(0.0,
                    alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                reportgrid.Write("N/A",
                    alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
            }

            //display run details
            reportgrid.LineFeed(3);
            reportgrid.Write("Data Summary",
                alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Bold, cellstyle: ReportGridCellStyles.FirstColumn);
            reportgrid.LineFeed();

            reportgrid.Write("Number of Respondents", alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
            reportgrid.Write(results.RespondentCount, alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
            reportgrid.LineFeed(2);

            // The three header cells match the three Write calls per row in the loop below.
            reportgrid.Write("Iteration", alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
            reportgrid.Write("Chi-Square", alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
            reportgrid.Write("Fit Statistic (RLH)", alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
            reportgrid.LineFeed();

            //write LogLikelihood and iteration info
            for (int iteration = 0; iteration < bestinfo.Iterations.Count(); iteration++)
            {
                // The stored Iteration number is printed as it is, whereas the latent class report
                // prints its loop index plus one.
                reportgrid.Write(bestinfo.Iterations[iteration].Iteration,
                    alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                // Chi-square is twice the gain in log-likelihood over the null model: an iteration
                // at -800 against a null of -1000 gives 2 × 200 = 400.
                double testvalue = 2 * (bestinfo.Iterations[iteration].LogLikelihood - results.NullLogLikelihood);
                reportgrid.Write(testvalue,
                    alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                // The fit statistic is exp(LogLikelihood / TotalTasks). For a log-likelihood of
                // -693.15 over 1000 tasks that is exp(-0.69315), about 0.5.
                var fitstatistic = Math.Exp(bestinfo.Iterations[iteration].LogLikelihood / results.TotalTasks);
                reportgrid.Write(fitstatistic,
                    alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);

                reportgrid.LineFeed();
            }

            // Exactly one message is chosen, in this order: ill-conditioning, constrained scale,
            // convergence with elapsed time, non-convergence with elapsed time. An ill-conditioned
            // run that also hit the iteration cap therefore reports only the ill-conditioning.
            string strMsg = string.Empty;
            var delta = results.FinishTime - results.StartTime;
            if (bestinfo.IllConditioned)
            {
                strMsg = "*Warning: The data are ill-conditioned.";
            }
            else if (bestinfo.ScaleWasConstrained)
            {
                strMsg = "*Warning: To avoid overfitting, the raw scores have been constrained to a range of 10.";
            }
            else if (bestinfo.Iterations.Count() < runsettings.MaxIterations)
            {
                // Convergence here means stopping before MaxIterations. The time thresholds are
                // strict: 75 seconds has TotalMinutes 1.25 and prints "1 minutes, 15 seconds",
                // while exactly 60 seconds fails the minutes test and prints "60.00 seconds".
                // Hours, Minutes and Seconds are the parts of the TimeSpan, not totals.
                if (delta.TotalHours > 1.0)
                {
                    strMsg = string.Format("*Converged after {0} hours, {1} minutes.", delta.Hours, delta.Minutes);
                }
                else if (delta.TotalMinutes > 1.0)
                {
                    strMsg = string.Format("*Converged after {0} minutes, {1} seconds.", delta.Minutes, delta.Seconds);
                }
                else
                {
                    strMsg = string.Format("*Converged after {0:F2} seconds.", delta.TotalSeconds);
                }
            }
            else
            {
                // The non-converged branch adds a days tier: 26 hours gives TotalDays of about
                // 1.08 and prints "1 days, 2 hours".
                if (delta.TotalDays > 1.0)
                {
                    strMsg = string.Format("*Warning: The data did not converge.  Total elapsed time was {0} days, {1} hours.", delta.Days, delta.Hours);
                }
                else if (delta.TotalHours > 1.0)
                {
                    strMsg = string.Format("*Warning: The data did not converge.  Total elapsed time was {0} hours, {1} minutes.", delta.Hours, delta.Minutes);
                }
                else if (delta.TotalMinutes > 1.0)
                {
                    strMsg = string.Format("*Warning: The data did not converge.  Total elapsed time was {0} minutes, {1} seconds.", delta.Minutes, delta.Seconds);
                }
                else
                {
                    strMsg = string.Format("*Warning: The data did not converge.  Total elapsed time was {0:F2} seconds.", delta.TotalSeconds);
                }
            }
            // The chosen message is always written, on one row, before the model-fit block.
            reportgrid.Write(strMsg,
                alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstColumn);
            reportgrid.LineFeed(2);

            //write modelfit
            reportgrid.Write("Log-likelihood for this model", alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
            reportgrid.Write(bestinfo.LogLikelihood, alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
            reportgrid.LineFeed();

            //write fit results
            reportgrid.Write("Log-likelihood for null model", alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
            reportgrid.Write(results.NullLogLikelihood, alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.Title);
            reportgrid.LineFeed();

            // Difference is the best replication's log-likelihood minus the null: the same gain
            // that is doubled for the per-iteration chi-square above.
            reportgrid.Write("Difference", alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular);
            reportgrid.Write(bestinfo.LogLikelihood - results.NullLogLikelihood, alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
            reportgrid.LineFeed(2);

            //write modelfit
            reportgrid.Write("Percent Certainty", alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular);
            reportgrid.Write(bestinfo.PctCert, alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
            reportgrid.LineFeed();

            reportgrid.Write("Akaike Info Criterion", alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular);
            reportgrid.Write(bestinfo.AIC, alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
            reportgrid.LineFeed();

            reportgrid.Write("Consistent Akaike Info Criterion", alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
            reportgrid.Write(bestinfo.CAIC, alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
            reportgrid.LineFeed();

            reportgrid.Write("Bayesian Information Criterion", alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
            reportgrid.Write(bestinfo.BIC, alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
            reportgrid.LineFeed();

            reportgrid.Write("Adjusted Bayesian Info Criterion", alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.FirstRow);
            reportgrid.Write(bestinfo.ABIC, alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
            reportgrid.LineFeed();

            reportgrid.Write("Chi-Square", alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular);
            reportgrid.Write(bestinfo.ChiSq, alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
            reportgrid.LineFeed();

            reportgrid.Write("Relative Chi-Square", alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular);
            reportgrid.Write(bestinfo.RelChiSq, alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);

            reportgrid.LineFeed(3);

            // The covariance matrix at index 0 is written in full, one grid row per matrix row.
            // RowCount bounds the outer index and ColumnCount the inner one.
            if (reportcovariances)
            {
                reportgrid.Write("Covariances Matrix",
                    alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Bold, cellstyle: ReportGridCellStyles.FirstColumn);
                reportgrid.LineFeed();

                for (int row = 0; row < bestinfo.Covariances[0].RowCount(); row++)
                {
                    for (int column = 0; column < bestinfo.Covariances[0].ColumnCount(); column++)
                    {
                        reportgrid.Write(bestinfo.Covariances[0][row][column],
                            alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                    }
                    reportgrid.LineFeed();
                }
            }


            reportgrid.FinishedWriting();
        }

        /// <summary>
        /// Prints a table titled strTitle with one row per item and one column per segment, reading
        /// aadResults[segment][item]. Labels come from ItemLabels, plus Anchor when anchoring is
        /// on, and are matched to items by position. When the item dimension is exactly one shorter
        /// than the label list, the missing last entry is written as a row of zeros.
        /// </summary>
        private static void DisplayResultsInGrid(ILatentClassResults results, IReportGrid reportgrid, string strTitle, double[][] aadResults)
        {
            //write a title for the utilities:
            reportgrid.Write(strTitle,
                alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Bold, cellstyle: ReportGridCellStyles.FirstColumn);
            reportgrid.LineFeed();

            //write each exercise in a column
            var labels = results.ItemLabels.ToList();
            // Adding Anchor keeps the label count in step with the anchored score arrays, and the
            // padding check below compares against this count.
            if (results.AnchorMethod != AnchoringMethod.None)
            {
                labels.Add("Anchor");
            }

            // rowcount bounds the segment index and ColumnCount the item index, so the nested
            // loops transpose the array for display.
            int rowcount = aadResults.RowCount();
            for (int j = 0; j < aadResults.ColumnCount(); j++)
            {
                reportgrid.Write(labels[j],
                    alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular);
                for (int i = 0; i < rowcount; i++)
                {
                    reportgrid.Write(aadResults[i][j],
                        alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                }
                reportgrid.LineFeed();
            }

            // Padding example: 10 unanchored labels and 9 item columns print a tenth row, for the
            // last item, with 0 in each segment. With anchoring, 10 item columns against 11 labels
            // print an Anchor row of zeros. Equal counts add no row.
            if (aadResults.ColumnCount() == labels.Count - 1)
            {
                reportgrid.Write(labels.Last(),
                    alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular);
                for (int i = 0; i < rowcount; i++)
                {
                    reportgrid.Write(0.0,
                        alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                }
                reportgrid.LineFeed();
            }
            // This extra LineFeed leaves a blank row before the next table.
            reportgrid.LineFeed();
        }

        /// <summary>
        /// Same layout and label rules as DisplayResultsInGrid. Here each value of 100 or more is
        /// shown as asterisks, and the padding row, when needed, shows N/A instead of 0.
        /// </summary>
        private static void DisplayStandardErrorsInGrid(ILatentClassResults results, IReportGrid reportgrid, string strTitle, double[][] aadResults)
        {
            //write a title for the utilities:
            reportgrid.Write(strTitle,
                alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Bold, cellstyle: ReportGridCellStyles.FirstColumn);
            reportgrid.LineFeed();

            //write each exercise in a column
            var labels = results.ItemLabels.ToList();
            if (results.AnchorMethod != AnchoringMethod.None)
            {
                labels.Add("Anchor");
            }

            int rowcount = aadResults.RowCount();
            for (int j = 0; j < aadResults.ColumnCount(); j++)
            {
                reportgrid.Write(labels[j],
                    alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular);
                for (int i = 0; i < rowcount; i++)
                {
                    var val = aadResults[i][j];
                    if (val < 100)
                    {
                        reportgrid.Write(val,
                            alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                    }
                    else
                    {
                        reportgrid.Write("*******",
                            alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                    }
                }
                reportgrid.LineFeed();
            }

            if (aadResults.ColumnCount() == labels.Count - 1)
            {
                reportgrid.Write(labels.Last(),
                    alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular);
                for (int i = 0; i < rowcount; i++)
                {
                    reportgrid.Write("N/A",
                        alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                }
                reportgrid.LineFeed();
            }
            reportgrid.LineFeed();
        }

        /// <summary>
        /// Takes each row's largest probability and averages those maxima. Rows [0.9, 0.1] and
        /// [0.6, 0.4] give (0.9 + 0.6) / 2 = 0.75, which the caller prints as 0.75000. An empty
        /// array makes Average throw, and an empty row makes Max throw.
        /// </summary>
        private static double GetAvgMaxProbability(double[][] probabilities)
        {
            return probabilities.Select(r => r.Max()).Average();
        }

        /// <summary>
        /// Cross-tabulates the segments respondents are assigned to in two solutions, weighting
        /// each respondent by GetRespondentWeight. A runs from iMinGroups to iMaxGroups - 1 and B
        /// from A + 1 to iMaxGroups; without tabulateallsolutions only B = A + 1 is kept. With 2 to
        /// 4 groups that gives (2,3) and (3,4), or (2,3), (2,4) and (3,4) with the flag.
        /// </summary>
        private static void TabulateGroupsInGrid(ILatentClassResults results, IReportGrid reportgrid, int iMinGroups, int iMaxGroups, bool tabulateallsolutions)
        {
            for (int groupAIndex = iMinGroups; groupAIndex < iMaxGroups; groupAIndex++)
            {
                for (int groupBIndex = groupAIndex + 1; groupBIndex <= iMaxGroups; groupBIndex++)
                {
                    if (tabulateallsolutions || (groupBIndex == groupAIndex + 1))
                    {
                        // The table has one spare row and one spare column: row A collects column
                        // totals and column B collects row totals. The corner cell is never
                        // filled, because TotalWeight tracks the grand total. Membership indices
                        // must be zero-based and below their group count, or they land in the
                        // total slots or outside the array.
                        double[][] wFrequencyTable = CollectionExtensions.AllocateMatrix<double>(groupAIndex + 1, groupBIndex + 1);
                        CollectionExtensions.Initialize(wFrequencyTable, 0.0);

                        double TotalWeight = 0.0;
                        for (int iRespondent = 0; iRespondent < results.RespondentCount; iRespondent++)
                        {
                            double respondentweight = results.GetRespondentWeight(iRespondent);

                            int respondentmembershipindexA = results.GetRespondentMembership(iRespondent, groupAIndex);
                            int respondentmembershipindexB = results.GetRespondentMembership(iRespondent, groupBIndex);

                            // Each respondent adds its weight three times: to its cell, its row
                            // total and its column total. For A = 2, B = 3, weight 1.5 and
                            // memberships 1 and 2, cells [1][2], [1][3] and [2][2] each gain 1.5.
                            wFrequencyTable[respondentmembershipindexA][respondentmembershipindexB] += respondentweight;
                            wFrequencyTable[respondentmembershipindexA][groupBIndex] += respondentweight;
                            wFrequencyTable[groupAIndex][respondentmembershipindexB] += respondentweight;

                            TotalWeight += respondentweight;
                        }

                        // The title names the two group counts being compared, for example
                        // "Tabulation of 2 group vs. 3 group solutions".
                        string title = string.Format("Tabulation of {0} group vs. {1} group solutions", groupAIndex, groupBIndex);
                        reportgrid.Write(title,
                            alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Bold, cellstyle: ReportGridCellStyles.Title | ReportGridCellStyles.FirstColumn);
                        reportgrid.LineFeed();

                        // The empty first cell sits above the row labels. The column headers are
                        // the segment numbers 1 to B, then Total.
                        reportgrid.Write();
                        for (int i = 1; i <= groupBIndex; i++)
                        {
                            reportgrid.Write(i,
                                alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.Title);
                        }
                        reportgrid.Write("Total",
                            alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.Title);
                        reportgrid.LineFeed();

                        // Each row is one segment of the A-group solution, shown one-based,
                        // followed by its counts against every B segment and its row total.
                        for (int i = 0; i < groupAIndex; i++)
                        {
                            reportgrid.Write(i + 1, alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.Important);
                            for (int j = 0; j < groupBIndex; j++)
                            {
                                // Weighted sums are rounded to whole numbers for display.
                                // Convert.ToInt32 rounds halves to even, so 2.5 prints as 2 and
                                // 3.5 as 4, and the rounded cells may not add up exactly to the
                                // rounded totals.
                                reportgrid.Write(Convert.ToInt32(wFrequencyTable[i][j]),
                                    alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                            }
                            reportgrid.Write(Convert.ToInt32(wFrequencyTable[i][groupBIndex]),
                                    alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                            reportgrid.LineFeed();
                        }

                        reportgrid.Write("Total", alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular, cellstyle: ReportGridCellStyles.Important);
                        for (int j = 0; j < groupBIndex; j++)
                        {
                            reportgrid.Write(Convert.ToInt32(wFrequencyTable[groupAIndex][j]),
                                alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                        }

                        // The grand total is the sum of all respondent weights, rounded the same
                        // way.
                        reportgrid.Write(Convert.ToInt32(TotalWeight),
                            alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);

                        reportgrid.LineFeed(2);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a Segment Membership tab with one row per respondent: the ID, the assigned segment
        /// for each group count, then every membership probability of each best solution. For
        /// counts 2 and 3 the columns are Respondent, 2 Group Membership, 3 Group Membership, then
        /// Prob_Membership 1/2, 2/2, 1/3, 2/3 and 3/3, eight in all.
        /// </summary>
        private static void AddGroupMembershipTab(ILatentClassResults results, IReportGrid reportgrid, int iMinGroups, int iMaxGroups)
        {
            reportgrid.AddTab("Segment Membership");

            reportgrid.Write("Respondent",
                alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular);

            for (int iteration = iMinGroups; iteration <= iMaxGroups; iteration++)
            {
                reportgrid.Write(string.Format("{0} Group Membership", iteration),
                    alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular);
            }

            int count = 0;
            // Probability headers are written one group count at a time, in the same order the
            // data loop below walks the probabilities.
            for (int groupcount = iMinGroups; groupcount <= iMaxGroups; groupcount++)
            {
                for (int groupindex = 1; groupindex <= groupcount; groupindex++)
                {

                    reportgrid.Write(string.Format("Prob_Membership Group {0}/{1}", groupindex, groupcount),
                        alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular);
                    count++;
                }
            }

            reportgrid.LineFeed();

            // membership is indexed [respondent][count position] and probabilities [count
            // position][respondent][segment], so the loops below put the respondent index in
            // different places for the two arrays.
            int[][] membership = GetGroupMembership(results, iMinGroups, iMaxGroups);
            double[][][] probabilities = GetRespProbabilities(results, iMinGroups, iMaxGroups);

            for (int iRespondent = 0; iRespondent < membership.RowCount(); iRespondent++)
            {
                reportgrid.Write(results.GetRespondentID(iRespondent), alignment: ReportGridAlignment.Left, style: ReportGridFontStyle.Regular);

                for (int iColumn = 0; iColumn < membership.ColumnCount(); iColumn++)
                {
                    // Stored memberships are zero-based, since TabulateGroupsInGrid uses them as
                    // array positions; adding one shows segments as 1 to n.
                    reportgrid.Write(membership[iRespondent][iColumn] + 1, alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                }

                // iColumn walks the count positions 0 to iMaxGroups - iMinGroups, the same span
                // GetRespProbabilities filled, and iRow walks the segments of that solution.
                for (int iColumn = 0; iColumn < iMaxGroups - iMinGroups + 1; iColumn++)
                {
                    for (int iRow = 0; iRow < probabilities[iColumn].ColumnCount(); iRow++)
                    {
                        reportgrid.Write(probabilities[iColumn][iRespondent][iRow], alignment: ReportGridAlignment.Right, style: ReportGridFontStyle.Regular);
                    }
                }
                reportgrid.LineFeed();
            }
        }

        /// <summary>
        /// Builds one membership array per group count in ascending order, then transposes the list
        /// so the result is read as [respondent][count position]. With counts 2 to 4, column 0
        /// holds the two-group assignment and column 2 the four-group one.
        /// </summary>
        private static int[][] GetGroupMembership(ILatentClassResults results, int iMinGroups, int iMaxGroups)
        {
            var allcols = new List<int[]>();

            for (int groupCount = iMinGroups; groupCount <= iMaxGroups; groupCount++)
            {
                allcols.Add(GetGroupMembership(results, groupCount));
            }

            return allcols.ToArray().Transpose();
        }

        /// <summary>
        /// Collects each respondent's assigned segment in the given solution, in respondent index
        /// order, giving an array of length RespondentCount.
        /// </summary>
        private static int[] GetGroupMembership(ILatentClassResults results, int groupcount)
        {
            var membership = new int[results.RespondentCount];

            for (int respondentindex = 0; respondentindex < results.RespondentCount; respondentindex++)
            {
                membership[respondentindex] = results.GetRespondentMembership(respondentindex, groupcount);
            }

            return membership;
        }


        /// <summary>
        /// Gathers the best replication's Probabilities for each group count from iMinGroups to
        /// iMaxGroups, so position 0 belongs to iMinGroups and each entry is indexed
        /// [respondent][segment] when AddGroupMembershipTab reads it.
        /// </summary>
        private static double[][][] GetRespProbabilities(ILatentClassResults results, int iMinGroups, int iMaxGroups)
        {
            var allprobabilites = new List<double[][]>();

            for (int groupcount = iMinGroups; groupcount <= iMaxGroups; groupcount++)
            {
                LatentClassSolutionInfo bestinfo = results.GetBestReplication(groupcount);
                allprobabilites.Add(bestinfo.Probabilities);
            }

            return allprobabilites.ToArray();
        }
    }
}
