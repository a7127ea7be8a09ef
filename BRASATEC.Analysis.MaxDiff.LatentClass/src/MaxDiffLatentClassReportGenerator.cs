/*
 * Writes the results of a latent-class MaxDiff estimation into a tabbed report grid.
 * GenerateLatentClass opens the grid and writes a Summary tab: the run settings, the fit of each
 * replication, and cross-tabulations of how respondents move between solutions. It then adds a
 * segment-membership tab and one tab per group count, and closes the grid. GenerateLogit writes a
 * single "Scores" tab for the one-group solution and opens and closes the grid only when it is not
 * part of a larger report. The code never passes cell positions, so the layout depends entirely on
 * the order of the Write, NextColumn and LineFeed calls.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using BRASATEC.Data.MaxDiff.Abstractions;
using System.Drawing;
using BRASATEC.Shared.ReportGrid.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Analysis.Utilities.MaxDiff.UtilityConversion;
using BRASATEC.Analysis.MaxDiff.Abstractions;

namespace BRASATEC.Analysis.MaxDiff.LatentClass
{
    /// <summary>
    /// Stateless set of report writers; every method receives the results object and the grid it
    /// writes into, so no data is kept between calls.
    /// </summary>
    public static class MaxDiffLatentClassReportGenerator
    {
        /// <summary>
        /// Builds the complete latent-class report in one pass, from BeginWriting to
        /// FinishedWriting. The three flags only add note lines and optional sections. They do not
        /// change the estimates read from results. results.SolutionGroupSizes must be non-empty,
        /// because LINQ Min and Max throw InvalidOperationException on an empty sequence.
        /// </summary>
        public static void GenerateLatentClass(IMaxDiffLatentClassResults results, IReportGrid reportGrid, IMaxDiffLatentClassSettings runSettings, bool useRespondentWeighting, bool reportStandardErrors, bool tabulateAllSolutions)
        {
            // BeginWriting comes before the first AddTab, so the Summary tab is the first tab of
            // the workbook.
            reportGrid.BeginWriting();
            reportGrid.AddTab("Summary");

            // The date and time come from ToShortDateString and ToShortTimeString, so their format
            // follows the current culture.
            reportGrid.Write("Latent Class Estimation (" + results.StartTime.ToShortDateString() + " " + results.StartTime.ToShortTimeString() + ")", cellStyles: ReportGridCellStyles.Bold, fontStyles: ReportGridFontStyles.Underline);
            reportGrid.LineFeed(2);
            reportGrid.Write("Minimum number of groups", cellStyles: ReportGridCellStyles.Border);
            // The minimum and maximum shown here come from the settings, while the tables below
            // iterate over results.SolutionGroupSizes.
            reportGrid.Write(runSettings.SolutionGroupSizes.Min(), alignment: ReportGridAlignment.Right);
            reportGrid.LineFeed();
            reportGrid.Write("Maximum number of groups", cellStyles: ReportGridCellStyles.Border);
            reportGrid.Write(runSettings.SolutionGroupSizes.Max(), alignment: ReportGridAlignment.Right);
            reportGrid.LineFeed();
            reportGrid.Write("Number of replications", cellStyles: ReportGridCellStyles.Border);
            reportGrid.Write(runSettings.ReplicationCount, alignment: ReportGridAlignment.Right);
            reportGrid.LineFeed();
            reportGrid.Write("Maximum number of iterations", cellStyles: ReportGridCellStyles.Border);
            reportGrid.Write(runSettings.MaxIterations, alignment: ReportGridAlignment.Right);
            reportGrid.LineFeed();
            reportGrid.Write("Convergence limit for log-likelihood", cellStyles: ReportGridCellStyles.Border);
            // The convergence limit is the only setting printed with a fixed three decimals; the
            // other values use the grid's default formatting.
            reportGrid.Write(runSettings.ConvergenceLimit, decimals: 3, alignment: ReportGridAlignment.Right);
            reportGrid.LineFeed();
            // A null or empty constraint list both count as "no constraints"; the same test is
            // repeated for the caveat at the foot of each solution tab.
            if (runSettings.Constraints != null && runSettings.Constraints.Any())
            {
                reportGrid.Write("Using constraints", cellStyles: ReportGridCellStyles.Border);
                reportGrid.LineFeed();
            }

            // The weight range is printed only when the caller asks for weighting; the flag is not
            // derived from the results.
            if (useRespondentWeighting)
            {
                reportGrid.Write("Respondents are weighted", cellStyles: ReportGridCellStyles.Border);
                reportGrid.LineFeed();
                reportGrid.Write("Minimum respondent weight", cellStyles: ReportGridCellStyles.Border);
                reportGrid.Write(results.MininumRespondentWeight, alignment: ReportGridAlignment.Right);
                reportGrid.LineFeed();
                reportGrid.Write("Maximum respondent weight", cellStyles: ReportGridCellStyles.Border);
                reportGrid.Write(results.MaximumRespondentWeight, alignment: ReportGridAlignment.Right);
                reportGrid.LineFeed();
            }

            if (reportStandardErrors)
            {
                reportGrid.Write("Standard errors reported", cellStyles: ReportGridCellStyles.Border);
                reportGrid.LineFeed();
            }

            if (tabulateAllSolutions)
            {
                reportGrid.Write("All pairs of solutions will be tabulated", cellStyles: ReportGridCellStyles.Border);
                reportGrid.LineFeed();
            }

            reportGrid.Write("Random number seed", cellStyles: ReportGridCellStyles.Border);
            reportGrid.Write(results.RandomSeedUsed, alignment: ReportGridAlignment.Right);
            reportGrid.LineFeed(2);

            reportGrid.Write("Null log-likelihood", cellStyles: ReportGridCellStyles.Border);
            reportGrid.Write(results.NullLogLikelihood, alignment: ReportGridAlignment.Right);
            reportGrid.LineFeed(2);

            // With a single replication the best and all-replications tables would repeat each
            // other, so both are written only when ReplicationCount exceeds one.
            if (runSettings.ReplicationCount > 1)
            {
                reportGrid.Write("Summary of best replications", cellStyles: ReportGridCellStyles.Bold, fontStyles: ReportGridFontStyles.Underline);
                reportGrid.LineFeed();
                reportGrid.Write("Groups", cellStyles: ReportGridCellStyles.Border);
                reportGrid.Write("Replication", cellStyles: ReportGridCellStyles.Border);
                reportGrid.Write("Log-likelihood", cellStyles: ReportGridCellStyles.Border);
                reportGrid.Write("Pct Cert", cellStyles: ReportGridCellStyles.Border);
                reportGrid.Write("AIC", cellStyles: ReportGridCellStyles.Border);
                reportGrid.Write("CAIC", cellStyles: ReportGridCellStyles.Border);
                reportGrid.Write("BIC", cellStyles: ReportGridCellStyles.Border);
                reportGrid.Write("ABIC", cellStyles: ReportGridCellStyles.Border);
                reportGrid.Write("Chi-Square", cellStyles: ReportGridCellStyles.Border);
                reportGrid.Write("Relative Chi-Square", cellStyles: ReportGridCellStyles.Border);
                reportGrid.LineFeed();
                // The loop runs over every integer from the smallest to the largest group size. If
                // the sizes were {2, 4}, GetBestReplication(3) would also be requested.
                for (int i = results.SolutionGroupSizes.Min(); i <= results.SolutionGroupSizes.Max(); i++)
                {
                    // Each row shows the best replication for one group count, as chosen by
                    // results.GetBestReplication.
                    MaxDiffLatentClassSolutionInfo replication = results.GetBestReplication(i);
                    reportGrid.Write(i, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
                    reportGrid.Write(replication.Replication, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
                    reportGrid.Write(replication.LogLikelihood, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
                    reportGrid.Write(replication.PctCert, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
                    reportGrid.Write(replication.AIC, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
                    reportGrid.Write(replication.CAIC, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
                    reportGrid.Write(replication.BIC, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
                    reportGrid.Write(replication.ABIC, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
                    reportGrid.Write(replication.ChiSq, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
                    reportGrid.Write(replication.RelChiSq, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
                    reportGrid.LineFeed();
                }

                reportGrid.LineFeed();
                reportGrid.Write("Summary of all replications", cellStyles: ReportGridCellStyles.Bold, fontStyles: ReportGridFontStyles.Underline);
                reportGrid.LineFeed();
                // These headers have no border style, unlike the best-replication table above.
                reportGrid.Write("Groups");
                reportGrid.Write("Replication");
                reportGrid.Write("Log-likelihood");
                reportGrid.Write("Pct Cert");
                reportGrid.Write("AIC");
                reportGrid.Write("CAIC");
                reportGrid.Write("BIC");
                reportGrid.Write("ABIC");
                reportGrid.Write("Chi-Square");
                reportGrid.Write("Relative Chi-Square");
                reportGrid.LineFeed();
                for (int i = results.SolutionGroupSizes.Min(); i <= results.SolutionGroupSizes.Max(); i++)
                {
                    // Replications are sorted by their number, so rows appear in replication order
                    // whatever order GetAllReplications returns them in.
                    List<MaxDiffLatentClassSolutionInfo> ssSolutions = results.GetAllReplications(i).OrderBy(x => x.Replication).ToList();
                    foreach (MaxDiffLatentClassSolutionInfo ssSolution in ssSolutions)
                    {
                        // The group count comes from the solution itself rather than the loop
                        // variable, though both should match for solutions returned by
                        // GetAllReplications(i).
                        reportGrid.Write(ssSolution.GroupCount, alignment: ReportGridAlignment.Right);
                        reportGrid.Write(ssSolution.Replication, alignment: ReportGridAlignment.Right);
                        reportGrid.Write(ssSolution.LogLikelihood, alignment: ReportGridAlignment.Right);
                        reportGrid.Write(ssSolution.PctCert, alignment: ReportGridAlignment.Right);
                        reportGrid.Write(ssSolution.AIC, alignment: ReportGridAlignment.Right);
                        reportGrid.Write(ssSolution.CAIC, alignment: ReportGridAlignment.Right);
                        reportGrid.Write(ssSolution.BIC, alignment: ReportGridAlignment.Right);
                        reportGrid.Write(ssSolution.ABIC, alignment: ReportGridAlignment.Right);
                        reportGrid.Write(ssSolution.ChiSq, alignment: ReportGridAlignment.Right);
                        reportGrid.Write(ssSolution.RelChiSq, alignment: ReportGridAlignment.Right);
                        reportGrid.LineFeed();
                    }
                }

                reportGrid.LineFeed();
            }

            // Cross-tabulations are written on the Summary tab after the replication tables;
            // tabulateAllSolutions decides whether only adjacent group counts or every pair are
            // compared.
            TabulateGroupsInGrid(results, reportGrid, results.SolutionGroupSizes.Min(), results.SolutionGroupSizes.Max(), tabulateAllSolutions);

            // create a group membership tab
            AddGroupMembershipTab(results, reportGrid, results.SolutionGroupSizes.Min(), results.SolutionGroupSizes.Max());

            // one tab for each solution
            foreach (int iGroupCount in results.SolutionGroupSizes.OrderBy(x => x))
            {
                // Everything on this tab (sizes, scores, errors, iteration history and fit
                // statistics) comes from the best replication for this group count.
                MaxDiffLatentClassSolutionInfo ssInfo = results.GetBestReplication(iGroupCount);
                // Singular and plural titles are picked explicitly: a group count of 1 gives "1
                // Group", and 3 gives "3 Groups".
                string tabTitle = "1 Group";
                if (iGroupCount > 1)
                {
                    tabTitle = $"{iGroupCount} Groups";
                }
                reportGrid.AddTab(tabTitle);

                string bannerTitle = "Solution for One Group";
                if (iGroupCount > 1)
                {
                    bannerTitle = $"Solution for {iGroupCount} Groups";
                }

                // The replication number is appended only when there were several replications to
                // choose from.
                if (runSettings.ReplicationCount > 1)
                {
                    bannerTitle += $" (Best Replication: {ssInfo.Replication})";
                }
                reportGrid.Write(bannerTitle, cellStyles: ReportGridCellStyles.Bold, fontStyles: ReportGridFontStyles.Underline);
                reportGrid.LineFeed();
                reportGrid.Write("Segment Sizes", cellStyles: ReportGridCellStyles.Border, fontStyles: ReportGridFontStyles.Underline);
                // Membership holds fractions, so 0.2534 is written as "25.3%" after multiplying by
                // 100 and rounding with F1.
                for (int i = 0; i < iGroupCount; i++)
                {
                    string membershipProabability = $"{100 * ssInfo.Membership[i]:F1}%";
                    reportGrid.Write(membershipProabability, alignment: ReportGridAlignment.Right);
                }
                reportGrid.LineFeed(2);

                // The anchor method decides which rescalings are shown. Unanchored solutions use
                // the unanchored zero-centred and probability-scaled methods. Anchored ones use
                // the anchored zero-anchored and probability-scaled methods.
                if (results.AnchorMethod == MaxDiffAnchorMethod.None)
                {
                    // Rows are segments and columns are items. The same jagged array is refilled
                    // for the second rescaling, which works because DisplayResultsInGrid writes
                    // the first set out before the rows are replaced.
                    double[][] utilities = new double[iGroupCount][];
                    for (int i = 0; i < iGroupCount; ++i)
                    {
                        // Each segment's raw utilities are rescaled independently using the item
                        // count from results.
                        utilities[i] = MaxDiffUnanchoredUtilityRescaleMethods.ToZeroCenteredInterval(ssInfo.Solutions[i], results.ItemCount).ToArray();
                    }
                    DisplayResultsInGrid(results, reportGrid, "Zero-Centered Interval Scores", utilities);
                    for (int i = 0; i < iGroupCount; ++i)
                    {
                        // Probability scaling also needs the number of items per set.
                        utilities[i] = MaxDiffUnanchoredUtilityRescaleMethods.ToProbabilityScaled(ssInfo.Solutions[i], results.ItemCount, results.ItemsPerSet).ToArray();
                    }
                    DisplayResultsInGrid(results, reportGrid, "Rescaled Scores (0 to 100 scaling)", utilities);
                }
                else
                {
                    double[][] utilities = new double[iGroupCount][];
                    for (int i = 0; i < iGroupCount; ++i)
                    {
                        // ToZeroAnchoredInterval returns a tuple; only Item1, the utilities, is
                        // used here. GenerateLogit also uses Item2 to scale standard errors.
                        var zeroAnchored = MaxDiffAnchoredUtilityRescaleMethods.ToZeroAnchoredInterval(ssInfo.Solutions[i], results.ItemCount).Item1;
                        utilities[i] = zeroAnchored.AsArray();
                    }
                    DisplayResultsInGrid(results, reportGrid, "Zero-Anchored Interval Scores", utilities);
                    for (int i = 0; i < iGroupCount; ++i)
                    {
                        utilities[i] = MaxDiffAnchoredUtilityRescaleMethods.ToProbabilityScaled(ssInfo.Solutions[i], results.ItemCount, results.ItemsPerSet).AsArray();
                    }
                    DisplayResultsInGrid(results, reportGrid, "Probability Scaled Scores", utilities);
                }
                // Raw scores are passed without rescaling. DisplayResultsInGrid adds an "Anchor"
                // label when anchoring is on, so a column past the item count still gets a label.
                DisplayResultsInGrid(results, reportGrid, "Raw Scores", ssInfo.Solutions);
                // Standard errors are shown per segment in the raw-score scale, through the helper
                // that replaces values of 100 or more, and Double.Epsilon, with placeholders.
                if (reportStandardErrors)
                {
                    DisplayStandardErrorsInGrid(results, reportGrid, "Standard Errors (Raw Scores)", ssInfo.StandardErrors);
                }

                reportGrid.Write("Data Summary", fontStyles: ReportGridFontStyles.Underline);
                reportGrid.LineFeed();

                // Header for the iteration history: iteration, log-likelihood, gain, then one size
                // column per segment of this solution.
                reportGrid.Write("Iteration");
                reportGrid.Write("Log-likelihood", cellStyles: ReportGridCellStyles.Border);
                reportGrid.Write("Gain");
                for (int c = 0; c < iGroupCount; ++c)
                {
                    reportGrid.Write($"Segment {c + 1} Size", cellStyles: ReportGridCellStyles.Border);
                }
                reportGrid.LineFeed();
                // Row 0 holds the solution's null log-likelihood as a baseline, with no gain or
                // segment sizes.
                reportGrid.Write(0, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
                reportGrid.Write(ssInfo.NullLogLikelihood, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
                reportGrid.LineFeed();

                for (int i = 0; i < ssInfo.Iterations.Count; i++)
                {
                    // Iterations are numbered from their position (1, 2, …), not from the stored
                    // Iteration field that GenerateLogit prints.
                    reportGrid.Write(i + 1, alignment: ReportGridAlignment.Right);
                    reportGrid.Write(ssInfo.Iterations[i].LogLikelihood, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
                    reportGrid.Write(ssInfo.Iterations[i].Gain, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
                    for (int c = 0; c < iGroupCount; ++c)
                    {
                        // Segment sizes in the history are percentages to one decimal without the
                        // "%" sign, so 0.4 becomes "40.0".
                        string membershipProabability = $"{100 * ssInfo.Iterations[i].Membership[c]:F1}";
                        reportGrid.Write(membershipProabability, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
                    }
                    reportGrid.LineFeed();
                }

                // Each warning is tested and printed on its own, so several can appear together.
                // GenerateLogit, by contrast, prints a single note.
                if (ssInfo.IllConditioned)
                {
                    reportGrid.Write("*Warning: The data are ill-conditioned.");
                    reportGrid.LineFeed();
                }
                if (ssInfo.ScaleWasConstrained)
                {
                    reportGrid.Write("*Warning: To avoid overfitting, the raw scores have been constrained to a range of 10.");
                    reportGrid.LineFeed();
                }
                // Non-convergence is inferred only when the iteration count equals MaxIterations
                // exactly.
                if (ssInfo.Iterations.Count == runSettings.MaxIterations)
                {
                    reportGrid.Write("*Warning: The data did not converge.");
                    reportGrid.LineFeed();
                }
                // IsRandomSolution is indexed by segment; each flagged segment gets its own
                // warning line, numbered from 1.
                if (ssInfo.IsRandomSolution.Any(b => b) == true)
                {
                    for (int i = 0; i < iGroupCount; ++i)
                    {
                        if (ssInfo.IsRandomSolution[i] == true)
                        {
                            reportGrid.Write($"*Warning: Segment #{i + 1} did not find a set of utilities that was better than the original random starting point.");
                            reportGrid.LineFeed();
                        }
                    }
                }
                reportGrid.LineFeed();

                // Fit statistics for the chosen replication are repeated here in full, matching
                // the columns of the best-replication table.
                reportGrid.Write("Percent Certainty", cellStyles: ReportGridCellStyles.Border);
                reportGrid.Write(ssInfo.PctCert, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
                reportGrid.LineFeed();
                reportGrid.Write("Akaike Info Criterion", cellStyles: ReportGridCellStyles.Border);
                reportGrid.Write(ssInfo.AIC, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
                reportGrid.LineFeed();
                reportGrid.Write("Consistent Akaike Info Criterion", cellStyles: ReportGridCellStyles.Border);
                reportGrid.Write(ssInfo.CAIC, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
                reportGrid.LineFeed();
                reportGrid.Write("Bayesian Information Criterion", cellStyles: ReportGridCellStyles.Border);
                reportGrid.Write(ssInfo.BIC, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
                reportGrid.LineFeed();
                reportGrid.Write("Adjusted Bayesian Info Criterion", cellStyles: ReportGridCellStyles.Border);
                reportGrid.Write(ssInfo.ABIC, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
                reportGrid.LineFeed();
                reportGrid.Write("Chi-Square", cellStyles: ReportGridCellStyles.Border);
                reportGrid.Write(ssInfo.ChiSq, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
                reportGrid.LineFeed();
                reportGrid.Write("Relative Chi-Square", cellStyles: ReportGridCellStyles.Border);
                reportGrid.Write(ssInfo.RelChiSq, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
                reportGrid.LineFeed(2);
                // The average maximum membership probability is shown only for multi-group
                // solutions.
                if (iGroupCount > 1)
                {
                    // Formatted to five decimals; see GetAvgMaxProbability for how the value is
                    // computed.
                    reportGrid.Write($"The average maximum membership probability is {GetAvgMaxProbability(ssInfo.Probabilities):F5}.");
                    reportGrid.LineFeed();
                }

                // Same null-or-empty constraint test as in the summary, combined with the
                // weighting flag.
                if (useRespondentWeighting || (runSettings.Constraints != null && runSettings.Constraints.Any()))
                {
                    reportGrid.Write("Due to weights or constraints, significance tests and standard errors may not be accurate.");
                    reportGrid.LineFeed();
                }
            }
            // Closes the grid once, after every solution tab has been written.
            reportGrid.FinishedWriting();
        }

        /// <summary>
        /// Reports the one-group solution as a logit model, so results must contain a one-group
        /// solution for GetBestReplication(1). When isPartOfLargerReport is true, the caller owns
        /// BeginWriting and FinishedWriting, and this method only adds its tab.
        /// </summary>
        public static void GenerateLogit(IMaxDiffLatentClassResults results, IReportGrid reportGrid, IMaxDiffLatentClassSettings runSettings, bool reportCovariances, bool isPartOfLargerReport)
        {
            // A mutable copy of the labels is made, because the anchored branch appends "Anchor"
            // so labels line up with the anchored score vector, which has one more entry.
            List<string> itemNames = results.ItemLabels.ToList();
            MaxDiffLatentClassSolutionInfo ssInfo = results.GetBestReplication(1);
            // Only opens the grid when this is a standalone report; the matching close is at the
            // end of the method.
            if (isPartOfLargerReport == false)
            {
                reportGrid.BeginWriting();
            }
            reportGrid.AddTab("Scores");
            if (results.AnchorMethod == MaxDiffAnchorMethod.None)
            {
                reportGrid.Write("Zero-Centered Interval Scores", fontStyles: ReportGridFontStyles.Underline);
                reportGrid.LineFeed();
                reportGrid.Write("Label", alignment: ReportGridAlignment.Center, cellStyles: ReportGridCellStyles.Border, fontStyles: ReportGridFontStyles.Underline);
                reportGrid.Write("Item Number", alignment: ReportGridAlignment.Center, cellStyles: ReportGridCellStyles.Border, fontStyles: ReportGridFontStyles.Underline);
                reportGrid.Write("Score", alignment: ReportGridAlignment.Center, cellStyles: ReportGridCellStyles.Border, fontStyles: ReportGridFontStyles.Underline);
                reportGrid.LineFeed();

                // Rescales the single segment's utilities, passing the label count as the item
                // count; each row shows label, 1-based item number and score.
                double[] zeroCentered = MaxDiffUnanchoredUtilityRescaleMethods.ToZeroCenteredInterval(ssInfo.Solutions[0], itemNames.Count).ToArray();
                for (int i = 0; i < zeroCentered.Length; i++)
                {
                    reportGrid.Write(itemNames[i], cellStyles: ReportGridCellStyles.Border);
                    reportGrid.Write(i + 1, alignment: ReportGridAlignment.Right);
                    // Scores are written with five decimals throughout this tab.
                    reportGrid.Write(zeroCentered[i], decimals: 5, alignment: ReportGridAlignment.Right);
                    reportGrid.LineFeed();
                }
                reportGrid.LineFeed(2);

                reportGrid.Write("Rescaled Scores (0 to 100 scaling)", fontStyles: ReportGridFontStyles.Underline);
                reportGrid.LineFeed();
                reportGrid.Write("Label", alignment: ReportGridAlignment.Center, cellStyles: ReportGridCellStyles.Border, fontStyles: ReportGridFontStyles.Underline);
                reportGrid.Write("Item Number", alignment: ReportGridAlignment.Center, cellStyles: ReportGridCellStyles.Border, fontStyles: ReportGridFontStyles.Underline);
                reportGrid.Write("Score", alignment: ReportGridAlignment.Center, cellStyles: ReportGridCellStyles.Border, fontStyles: ReportGridFontStyles.Underline);
                reportGrid.LineFeed();

                // The unanchored probability-scaled scores use results.ItemCount and ItemsPerSet,
                // as on the latent-class solution tabs.
                var scaled = MaxDiffUnanchoredUtilityRescaleMethods.ToProbabilityScaled(ssInfo.Solutions[0], results.ItemCount, results.ItemsPerSet).ToArray();
                for (int i = 0; i < scaled.Length; i++)
                {
                    reportGrid.Write(itemNames[i], cellStyles: ReportGridCellStyles.Border);
                    reportGrid.Write(i + 1, alignment: ReportGridAlignment.Right);
                    reportGrid.Write(scaled[i], decimals: 5, alignment: ReportGridAlignment.Right);
                    reportGrid.LineFeed();
                }
            }
            else
            {
                // The extra label makes itemNames[ItemCount] read "Anchor" for the additional row
                // returned by the anchored rescaling.
                itemNames.Add("Anchor");
                reportGrid.Write("Zero-Anchored Interval Scores", fontStyles: ReportGridFontStyles.Underline);
                reportGrid.LineFeed();
                reportGrid.Write("Label", alignment: ReportGridAlignment.Center, cellStyles: ReportGridCellStyles.Border, fontStyles: ReportGridFontStyles.Underline);
                reportGrid.Write("Item Number", alignment: ReportGridAlignment.Center, cellStyles: ReportGridCellStyles.Border, fontStyles: ReportGridFontStyles.Underline);
                reportGrid.Write("Score", alignment: ReportGridAlignment.Center, cellStyles: ReportGridCellStyles.Border, fontStyles: ReportGridFontStyles.Underline);
                reportGrid.Write("Std Error", alignment: ReportGridAlignment.Center, cellStyles: ReportGridCellStyles.Border, fontStyles: ReportGridFontStyles.Underline);
                reportGrid.LineFeed();
                // Item1 holds the rescaled utilities and Item2 a constant used below to convert
                // raw standard errors to this scale.
                var zeroAnchored = MaxDiffAnchoredUtilityRescaleMethods.ToZeroAnchoredInterval(ssInfo.Solutions[0], results.ItemCount);
                var utilities = zeroAnchored.Item1;
                var constant = zeroAnchored.Item2;
                for (int i = 0; i < utilities.Count; i++)
                {
                    reportGrid.Write(itemNames[i], cellStyles: ReportGridCellStyles.Border);
                    // Item rows show their 1-based number. The anchor row skips the item-number
                    // cell with NextColumn, so its score still lands in the Score column.
                    if (i < results.ItemCount)
                    {
                        reportGrid.Write(i + 1, alignment: ReportGridAlignment.Right);
                    }
                    else
                    {
                        reportGrid.NextColumn();
                    }
                    reportGrid.Write(utilities[i], decimals: 5, alignment: ReportGridAlignment.Right);
                    // The anchor row has no standard error, so it gets "N/A". A raw error of 100
                    // or more, or exactly Double.Epsilon, prints asterisks; otherwise it is
                    // multiplied by the constant, so 0.2 with constant 1.5 gives 0.30000. Unlike
                    // the raw-score table, Epsilon here shows asterisks rather than "N/A".
                    if (i >= results.ItemCount)
                    {
                        reportGrid.Write("N/A", alignment: ReportGridAlignment.Right);
                    }
                    else if (ssInfo.StandardErrors[0][i] >= 100 || ssInfo.StandardErrors[0][i] == Double.Epsilon)
                    {
                        reportGrid.Write("*******", alignment: ReportGridAlignment.Right);
                    }
                    else
                    {
                        reportGrid.Write(ssInfo.StandardErrors[0][i] * constant, decimals: 5, alignment: ReportGridAlignment.Right);
                    }
                    reportGrid.LineFeed();
                }
                reportGrid.LineFeed(2);

                reportGrid.Write("Probability Scaled Scores", fontStyles: ReportGridFontStyles.Underline);
                reportGrid.LineFeed();
                reportGrid.Write("Label", alignment: ReportGridAlignment.Center, cellStyles: ReportGridCellStyles.Border, fontStyles: ReportGridFontStyles.Underline);
                reportGrid.Write("Item Number", alignment: ReportGridAlignment.Center, cellStyles: ReportGridCellStyles.Border, fontStyles: ReportGridFontStyles.Underline);
                reportGrid.Write("Score", alignment: ReportGridAlignment.Center, cellStyles: ReportGridCellStyles.Border, fontStyles: ReportGridFontStyles.Underline);
                reportGrid.LineFeed();
                // Anchored probability-scaled scores; the loop runs to the length of the returned
                // list, which may include the anchor row.
                var scaled = MaxDiffAnchoredUtilityRescaleMethods.ToProbabilityScaled(ssInfo.Solutions[0], results.ItemCount, results.ItemsPerSet);
                for (int i = 0; i < scaled.Count; i++)
                {
                    reportGrid.Write(itemNames[i], cellStyles: ReportGridCellStyles.Border);
                    // Same alignment rule as above: the anchor row leaves the item-number column
                    // empty.
                    if (i < results.ItemCount)
                    {
                        reportGrid.Write(i + 1, alignment: ReportGridAlignment.Right);
                    }
                    else
                    {
                        reportGrid.NextColumn();
                    }
                    reportGrid.Write(scaled[i], decimals: 5, alignment: ReportGridAlignment.Right);
                    reportGrid.LineFeed();
                }
            }
            // The Raw Scores section is written for both anchor methods, with a standard-error
            // column.
            reportGrid.LineFeed(2);
            reportGrid.Write("Raw Scores", fontStyles: ReportGridFontStyles.Underline);
            reportGrid.LineFeed();
            reportGrid.Write("Label", alignment: ReportGridAlignment.Center, cellStyles: ReportGridCellStyles.Border, fontStyles: ReportGridFontStyles.Underline);
            reportGrid.Write("Item Number", alignment: ReportGridAlignment.Center, cellStyles: ReportGridCellStyles.Border, fontStyles: ReportGridFontStyles.Underline);
            reportGrid.Write("Score", alignment: ReportGridAlignment.Center, cellStyles: ReportGridCellStyles.Border, fontStyles: ReportGridFontStyles.Underline);
            reportGrid.Write("Std Error", alignment: ReportGridAlignment.Center, cellStyles: ReportGridCellStyles.Border, fontStyles: ReportGridFontStyles.Underline);
            reportGrid.LineFeed();
            // Without anchoring, the loop runs over the raw solution's length and reads a standard
            // error for every entry.
            if (results.AnchorMethod == MaxDiffAnchorMethod.None)
            {
                for (int i = 0; i < ssInfo.Solutions[0].Length; i++)
                {
                    reportGrid.Write(itemNames[i], cellStyles: ReportGridCellStyles.Border);
                    reportGrid.Write(i + 1, alignment: ReportGridAlignment.Right);
                    reportGrid.Write(ssInfo.Solutions[0][i], decimals: 5, alignment: ReportGridAlignment.Right);

                    double se = ssInfo.StandardErrors[0][i];
                    // Values of 100 or more print asterisks. A value of exactly Double.Epsilon,
                    // the smallest positive double, prints "N/A". Any other value is written to
                    // five decimals.
                    if (se >= 100)
                    {
                        reportGrid.Write("*******", alignment: ReportGridAlignment.Right);
                    }
                    else if (se == Double.Epsilon)
                    {
                        reportGrid.Write("N/A", alignment: ReportGridAlignment.Right);
                    }
                    else
                    {
                        reportGrid.Write(se, decimals: 5, alignment: ReportGridAlignment.Right);
                    }
                    reportGrid.LineFeed();
                }
            }
            else
            {
                // With anchoring, only the ItemCount real items are read from the solution; the
                // anchor is added by hand afterwards.
                for (int i = 0; i < results.ItemCount; i++)
                {
                    reportGrid.Write(itemNames[i], cellStyles: ReportGridCellStyles.Border);
                    reportGrid.Write(i + 1, alignment: ReportGridAlignment.Right);
                    reportGrid.Write(ssInfo.Solutions[0][i], decimals: 5, alignment: ReportGridAlignment.Right);
                    double se = ssInfo.StandardErrors[0][i];
                    if (se >= 100)
                    {
                        reportGrid.Write("*******", alignment: ReportGridAlignment.Right);
                    }
                    else if (se == Double.Epsilon)
                    {
                        reportGrid.Write("N/A", alignment: ReportGridAlignment.Right);
                    }
                    else
                    {
                        reportGrid.Write(se, decimals: 5, alignment: ReportGridAlignment.Right);
                    }
                    reportGrid.LineFeed();
                }
                // The anchor row has a fixed raw score of 0 and no standard error; NextColumn
                // leaves its item-number cell blank.
                reportGrid.Write("Anchor", cellStyles: ReportGridCellStyles.Border);
                reportGrid.NextColumn();
                reportGrid.Write(0d, alignment: ReportGridAlignment.Right);
                reportGrid.Write("N/A", alignment: ReportGridAlignment.Right);
            }
            reportGrid.LineFeed(3);

            reportGrid.Write("Data Summary", fontStyles: ReportGridFontStyles.Underline);
            reportGrid.LineFeed();

            reportGrid.Write("Number of Respondents", cellStyles: ReportGridCellStyles.Border);
            // Respondent count comes directly from results; no weighting is applied to it.
            reportGrid.Write(results.RespondentCount, alignment: ReportGridAlignment.Right);
            reportGrid.LineFeed(2);

            // The iteration table reports chi-square and a fit statistic recomputed from each
            // iteration's log-likelihood.
            reportGrid.Write("Iteration", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
            reportGrid.Write("Chi-Square", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
            reportGrid.Write("Fit Statistic (RLH)", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
            reportGrid.LineFeed();
            for (int i = 0; i < ssInfo.Iterations.Count(); i++)
            {
                reportGrid.Write(ssInfo.Iterations[i].Iteration, alignment: ReportGridAlignment.Right);
                // Chi-square is twice the gain over the null model: a log-likelihood of −900
                // against a null of −1000 gives 2 × 100 = 200.
                double chiSq = 2 * (ssInfo.Iterations[i].LogLikelihood - results.NullLogLikelihood);
                reportGrid.Write(chiSq, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
                // The fit statistic is the per-task average likelihood, exp(LL / TotalTasks): for
                // LL = −693.1 over 1000 tasks, exp(−0.6931) ≈ 0.5.
                double fitStatistic = Math.Exp(ssInfo.Iterations[i].LogLikelihood / results.TotalTasks);
                reportGrid.Write(fitStatistic, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
                reportGrid.LineFeed();
            }

            // Elapsed time covers the whole run, from StartTime to FinishTime of the results.
            TimeSpan elapsed = results.FinishTime - results.StartTime;
            string vNote;

            // Only one note is printed. The checks run in order: ill-conditioned, then scale
            // constrained, then converged, then not converged. An ill-conditioned run therefore
            // gets no timing or convergence note.
            if (ssInfo.IllConditioned)
            {
                vNote = $"*Warning: The data are ill-conditioned.";
            }
            else if (ssInfo.ScaleWasConstrained)
            {
                vNote = $"*Warning: To avoid overfitting, the raw scores have been constrained to a range of 10.";
            }
            else if (ssInfo.Iterations.Count() < runSettings.MaxIterations)
            {
                // Convergence is assumed when fewer iterations than MaxIterations were used. The
                // strict ">" tests mean exactly 60 seconds (TotalMinutes = 1) falls to the seconds
                // branch, giving "60.00 seconds". 90 seconds gives "1 minutes, 30 seconds".
                if (elapsed.TotalHours > 1)
                {
                    vNote = $"*Converged after {elapsed.Hours} hours, {elapsed.Minutes} minutes.";
                }
                else if (elapsed.TotalMinutes > 1)
                {
                    vNote = $"*Converged after {elapsed.Minutes} minutes, {elapsed.Seconds} seconds.";
                }
                else
                {
                    vNote = $"*Converged after {elapsed.TotalSeconds:F2} seconds.";
                }
            }
            else
            {
                // The non-converged message adds a days branch; each branch prints the two largest
                // time components, such as "2 hours, 5 minutes".
                if (elapsed.TotalDays > 1)
                {
                    vNote = $@"*Warning: The data did not converge.  Total elapsed time was {elapsed.Days} days, {elapsed.Hours} hours.";
                }
                else if (elapsed.TotalHours > 1)
                {
                    vNote = $@"*Warning: The data did not converge.  Total elapsed time was {elapsed.Hours} hours, {elapsed.Minutes} minutes.";
                }
                else if (elapsed.TotalMinutes > 1)
                {
                    vNote = $@"*Warning: The data did not converge.  Total elapsed time was {elapsed.Minutes} minutes, {elapsed.Seconds} seconds.";
                }
                else
                {
                    vNote = $"*Warning: The data did not converge.  Total elapsed time was {elapsed.TotalSeconds:F2} seconds.";
                }
            }
            reportGrid.Write(vNote);
            reportGrid.LineFeed(2);

            reportGrid.Write("Log-likelihood for this model", cellStyles: ReportGridCellStyles.Border);
            reportGrid.Write(ssInfo.LogLikelihood, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
            reportGrid.LineFeed();
            reportGrid.Write("Log-likelihood for null model", cellStyles: ReportGridCellStyles.Border);
            // The null log-likelihood is the only cell in this block styled bold.
            reportGrid.Write(results.NullLogLikelihood, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Bold | ReportGridCellStyles.Border);
            reportGrid.LineFeed();
            reportGrid.Write("Difference");
            // The difference is half the chi-square defined in the iteration table: −900 − (−1000)
            // = 100.
            reportGrid.Write(ssInfo.LogLikelihood - results.NullLogLikelihood, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
            reportGrid.LineFeed(2);

            reportGrid.Write("Percent Certainty");
            reportGrid.Write(ssInfo.PctCert, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
            reportGrid.LineFeed();
            reportGrid.Write("Akaike Info Criterion");
            reportGrid.Write(ssInfo.AIC, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
            reportGrid.LineFeed();
            reportGrid.Write("Consistent Akaike Info Criterion", cellStyles: ReportGridCellStyles.Border);
            reportGrid.Write(ssInfo.CAIC, alignment: ReportGridAlignment.Right);
            reportGrid.LineFeed();
            reportGrid.Write("Bayesian Information Criterion", cellStyles: ReportGridCellStyles.Border);
            reportGrid.Write(ssInfo.BIC, alignment: ReportGridAlignment.Right);
            reportGrid.LineFeed();
            reportGrid.Write("Adjusted Bayesian Info Criterion", cellStyles: ReportGridCellStyles.Border);
            reportGrid.Write(ssInfo.ABIC, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
            reportGrid.LineFeed();
            reportGrid.Write("Chi-Square");
            reportGrid.Write(ssInfo.ChiSq, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
            reportGrid.LineFeed();
            reportGrid.Write("Relative Chi-Square");
            reportGrid.Write(ssInfo.RelChiSq, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Border);
            reportGrid.LineFeed(3);

            // The covariance matrix is written only on request, and only for the first and only
            // segment, one grid row per matrix row.
            if (reportCovariances)
            {
                reportGrid.Write("Covariances Matrix", fontStyles: ReportGridFontStyles.Underline);
                reportGrid.LineFeed();
                for (int r = 0; r < ssInfo.Covariances[0].RowCount(); r++)
                {
                    for (int c = 0; c < ssInfo.Covariances[0].ColumnCount(); c++)
                    {
                        reportGrid.Write(ssInfo.Covariances[0][r][c], alignment: ReportGridAlignment.Right);
                    }
                    reportGrid.LineFeed();
                }
            }

            // Closes the grid only if this method opened it, matching the check at the start.
            if (isPartOfLargerReport == false)
            {
                reportGrid.FinishedWriting();
            }
        }

        /// <summary>
        /// Writes a matrix indexed [segment][item] transposed: one grid row per item, with its
        /// label followed by one value per segment. For 3 segments and 10 items this gives 10 rows
        /// of a label plus 3 values. The label list must have at least as many entries as the
        /// matrix has columns.
        /// </summary>
        private static void DisplayResultsInGrid(IMaxDiffLatentClassResults results, IReportGrid reportGrid, string title, double[][] utilities)
        {
            reportGrid.Write(title, fontStyles: ReportGridFontStyles.Underline);
            reportGrid.LineFeed();
            List<string> itemNames = results.ItemLabels.ToList();
            // The anchored solutions carry one more column than there are items, and "Anchor"
            // labels that column.
            if (results.AnchorMethod != MaxDiffAnchorMethod.None)
            {
                itemNames.Add("Anchor");
            }
            int iRowCount = utilities.RowCount();
            for (int c = 0; c < utilities.ColumnCount(); c++)
            {
                reportGrid.Write(itemNames[c]);
                for (int r = 0; r < iRowCount; r++)
                {
                    reportGrid.Write(utilities[r][c], decimals: 5, alignment: ReportGridAlignment.Right);
                }
                reportGrid.LineFeed();
            }
            reportGrid.LineFeed();
        }

        /// <summary>
        /// Uses the same transposed layout as DisplayResultsInGrid for standard errors. Values of
        /// 100 or more print asterisks, exactly Double.Epsilon prints "N/A", and any other value is
        /// written to five decimals.
        /// </summary>
        private static void DisplayStandardErrorsInGrid(IMaxDiffLatentClassResults results, IReportGrid reportGrid, string title, double[][] standardErrors)
        {
            reportGrid.Write(title, fontStyles: ReportGridFontStyles.Underline);
            reportGrid.LineFeed();
            List<string> itemNames = results.ItemLabels.ToList();
            if (results.AnchorMethod != MaxDiffAnchorMethod.None)
            {
                itemNames.Add("Anchor");
            }
            int iRowCount = standardErrors.RowCount();
            for (int c = 0; c < standardErrors.ColumnCount(); c++)
            {
                reportGrid.Write(itemNames[c]);
                for (int r = 0; r < iRowCount; r++)
                {
                    double se = standardErrors[r][c];
                    if (se >= 100)
                    {
                        reportGrid.Write("*******", alignment: ReportGridAlignment.Right);
                    }
                    else if (se == Double.Epsilon)
                    {
                        reportGrid.Write("N/A", alignment: ReportGridAlignment.Right);
                    }
                    else
                    {
                        reportGrid.Write(se, decimals: 5, alignment: ReportGridAlignment.Right);
                    }
                }
                reportGrid.LineFeed();
            }
            reportGrid.LineFeed();
        }

        /// <summary>
        /// Takes each respondent's highest membership probability and averages them: rows [0.9,
        /// 0.1] and [0.6, 0.4] give (0.9 + 0.6) / 2 = 0.75. An empty matrix, or an empty row, makes
        /// LINQ throw InvalidOperationException.
        /// </summary>
        private static double GetAvgMaxProbability(double[][] probabilities)
        {
            return probabilities.Select(r => r.Max()).Average();
        }

        /// <summary>
        /// Cross-tabulates respondent memberships between a smaller solution g1 and a larger g2,
        /// where g1 &lt; g2 and both lie in the range given. For min 2 and max 4, only (2,3) and
        /// (3,4) are written unless tabulateAllSolutions also adds (2,4).
        /// </summary>
        private static void TabulateGroupsInGrid(IMaxDiffLatentClassResults results, IReportGrid reportGrid, int minGroups, int maxGroups, bool tabulateAllSolutions)
        {
            for (int g1 = minGroups; g1 < maxGroups; ++g1)
            {
                for (int g2 = g1 + 1; g2 <= maxGroups; ++g2)
                {
                    if (tabulateAllSolutions || g2 == g1 + 1)
                    {
                        // The matrix has one extra row and column. Row g1 holds the column totals
                        // and column g2 the row totals. Membership indices are zero-based and must
                        // be below their group count.
                        double[][] freq = MatrixExtensions.AllocateMatrix<double>(g1 + 1, g2 + 1);
                        freq.Initialize(0);
                        double total = 0;
                        for (int r = 0; r < results.RespondentCount; ++r)
                        {
                            double rwt = results.GetRespondentWeight(r);
                            int gm1 = results.GetRespondentMembership(r, g1);
                            int gm2 = results.GetRespondentMembership(r, g2);
                            // Each respondent adds its weight to three cells: its cell, its row
                            // total and its column total. A weight of 1.5 with memberships 0 and 2
                            // in a 2-vs-3 table adds to freq[0][2], freq[0][3] and freq[2][2]. The
                            // grand total is kept separately.
                            freq[gm1][gm2] += rwt;
                            freq[gm1][g2] += rwt;
                            freq[g1][gm2] += rwt;
                            total += rwt;
                        }

                        reportGrid.Write($"Tabulation of {g1} group vs. {g2} group solutions", cellStyles: ReportGridCellStyles.Bold, fontStyles: ReportGridFontStyles.Underline);
                        reportGrid.LineFeed();

                        // NextColumn leaves the top-left corner blank so the 1-based segment
                        // numbers of the larger solution sit above their columns.
                        reportGrid.NextColumn();
                        for (int c = 1; c <= g2; ++c)
                        {
                            reportGrid.Write(c, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Bold);
                        }
                        reportGrid.Write("Total", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Bold);
                        reportGrid.LineFeed();

                        for (int r = 0; r < g1; ++r)
                        {
                            reportGrid.Write(r + 1, alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Italic);
                            for (int c = 0; c < g2; ++c)
                            {
                                // Weighted counts are shown as integers with Convert.ToInt32,
                                // which rounds half to even, so 2.5 shows as 2 and 3.5 as 4. Rows
                                // and totals may therefore not add up exactly.
                                reportGrid.Write(Convert.ToInt32(freq[r][c]), alignment: ReportGridAlignment.Right);
                            }
                            reportGrid.Write(Convert.ToInt32(freq[r][g2]), alignment: ReportGridAlignment.Right);
                            reportGrid.LineFeed();
                        }

                        reportGrid.Write("Total", alignment: ReportGridAlignment.Right, cellStyles: ReportGridCellStyles.Italic);
                        for (int c = 0; c < g2; ++c)
                        {
                            reportGrid.Write(Convert.ToInt32(freq[g1][c]), alignment: ReportGridAlignment.Right);
                        }
                        reportGrid.Write(Convert.ToInt32(total), alignment: ReportGridAlignment.Right);
                        reportGrid.LineFeed(2);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a tab with one row per respondent. Each row has the respondent ID, then a 1-based
        /// membership for each group count from minGroups to maxGroups, then the membership
        /// probabilities of every segment of each of those solutions.
        /// </summary>
        private static void AddGroupMembershipTab(IMaxDiffLatentClassResults results, IReportGrid reportGrid, int minGroups, int maxGroups)
        {
            reportGrid.AddTab("Segment Membership");

            // write the header
            reportGrid.Write("Respondent");
            // One membership column per group count in the range, in the same order as the columns
            // of GetGroupMembership.
            for (int g = minGroups; g <= maxGroups; ++g)
            {
                reportGrid.Write($"{g} Group Membership");
            }
            int iColCount = 0;
            for (int g = minGroups; g <= maxGroups; ++g)
            {
                int gr = 1;
                while (gr <= g)
                {
                    // For min 2 and max 3 this writes 5 probability headers: 1/2, 2/2, 1/3, 2/3
                    // and 3/3. This matches the order in which the probability values are written
                    // per row.
                    reportGrid.Write($"Prob_Membership Group {gr}/{g}");
                    ++gr;
                    ++iColCount;
                }
            }
            reportGrid.LineFeed();

            // Memberships come back respondent-major, and probabilities as one matrix per group
            // count indexed [respondent][segment].
            int[][] groupMembership = GetGroupMembership(results, minGroups, maxGroups);
            double[][][] respProbabilities = GetRespProbabilities(results, minGroups, maxGroups);

            for (int r = 0; r < groupMembership.RowCount(); ++r)
            {
                reportGrid.Write(results.GetRespondentID(r));
                for (int c = 0; c < groupMembership.ColumnCount(); ++c)
                {
                    // Stored memberships are zero-based, so 1 is added for display.
                    reportGrid.Write(groupMembership[r][c] + 1, alignment: ReportGridAlignment.Right);
                }
                // Index g is the offset from minGroups, so respProbabilities[0] belongs to the
                // smallest solution.
                for (int g = 0; g < (maxGroups - minGroups + 1); ++g)
                {
                    for (int c = 0; c < respProbabilities[g].ColumnCount(); ++c)
                    {
                        reportGrid.Write(respProbabilities[g][r][c], alignment: ReportGridAlignment.Right);
                    }
                }
                reportGrid.LineFeed();
            }
        }

        /// <summary>
        /// Collects one membership array per group count, each indexed by respondent, then
        /// transposes them. Two group counts and 100 respondents therefore become 100 rows of 2
        /// values.
        /// </summary>
        private static int[][] GetGroupMembership(IMaxDiffLatentClassResults results, int minGroups, int maxGroups)
        {
            List<int[]> memberships = new List<int[]>();
            for (int g = minGroups; g <= maxGroups; ++g)
            {
                memberships.Add(GetGroupMembership(results, g));
            }
            return memberships.ToArray().Transpose();
        }

        /// <summary>
        /// Reads the zero-based segment index of every respondent for one group count from results.
        /// </summary>
        private static int[] GetGroupMembership(IMaxDiffLatentClassResults results, int groupCount)
        {
            int[] membership = new int[results.RespondentCount];
            for (int r = 0; r < results.RespondentCount; ++r)
            {
                membership[r] = results.GetRespondentMembership(r, groupCount);
            }
            return membership;
        }

        /// <summary>
        /// Gathers the membership probability matrix of the best replication for every group count
        /// in the range, ordered from minGroups upward, which AddGroupMembershipTab relies on.
        /// </summary>
        private static double[][][] GetRespProbabilities(IMaxDiffLatentClassResults results, int minGroups, int maxGroups)
        {
            List<double[][]> probabilities = new List<double[][]>();
            for (int g = minGroups; g <= maxGroups; ++g)
            {
                var ssSolution = results.GetBestReplication(g);
                probabilities.Add(ssSolution.Probabilities);
            }
            return probabilities.ToArray();
        }
    }
}
