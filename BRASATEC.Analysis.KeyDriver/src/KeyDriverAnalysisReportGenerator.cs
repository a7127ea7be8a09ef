/*
 * Writes the results of a key driver analysis into a tabbed report grid. Each public Generate
 * method opens writing, adds the tabs, and closes writing; the private writers only append to
 * whatever tab is current. A run with one segment result gets its full detail on the first tab. A
 * run with several gets a side-by-side comparison on that tab, then one detail tab per segment
 * label taken from the provider. No cell coordinates are passed, so the table layout depends only
 * on the order of Write, LineFeed and NextColumn calls, and reordering them shifts every cell
 * after them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BRASATEC.Analysis.Mathematics;
using BRASATEC.Analysis.Mathematics.Statistics;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.ReportGrid.Abstractions;

namespace BRASATEC.Analysis.KeyDriver
{
    public static class KeyDriverAnalysisReportGenerator
    {
        /// <summary>
        /// Builds the full report for one model. BeginWriting comes first and FinishedWriting last,
        /// and every tab is added between them. After the Summary tab the order is: any per-segment
        /// tabs, then the optional Data tab, then Settings, which is always last. The provider
        /// supplies all labels and its label lists decide row and column order; the result supplies
        /// the numbers, keyed by segment label.
        /// </summary>
        public static void Generate(IReportGrid reportGrid, KeyDriverAnalysisResult result, IKeyDriverAnalysisDataProvider provider, IKeyDriverAnalysisSettings settings, bool includeDataTab)
        {
            reportGrid.BeginWriting(false);

            reportGrid.AddTab("Summary");
            // The title shows the run's start time using the current culture's short date and
            // short time formats.
            reportGrid.Write($"Key Driver Analysis ({result.StartTime.ToShortDateString()} {result.StartTime.ToShortTimeString()})", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Bold, null, ReportGridFontStyles.Italic);
            reportGrid.LineFeed(2);

            reportGrid.Write("Dependent Variable", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
            reportGrid.Write(provider.DependentVariableLabel, ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
            reportGrid.LineFeed(1);

            // A count of exactly one is the unsegmented case, so Single() cannot throw here. Any
            // other count, including zero, takes the segmented branch.
            if (result.SegmentResults.Count == 1)
            {
                // The detail goes straight onto the Summary tab, below the dependent variable row.
                WriteUnsegmentedReport(reportGrid, result.SegmentResults.Values.Single(), provider, settings);
            }
            else
            {
                // Warnings on segments
                if (result.SegmentResults.Any(x => x.Value.Warnings?.Any() == true))
                {
                    reportGrid.Write("There are warnings. Please check each segment.", color: Color.DarkRed);
                    reportGrid.LineFeed(1);
                }

                // The comparison table goes on the Summary tab before any segment tabs are added,
                // so it lands under the banner.
                WriteSegmentedReport(reportGrid, result.SegmentResults, provider);

                // Tabs follow the provider's label order, not the dictionary's enumeration order.
                // Each label must be a key of SegmentResults, or the indexer lookup fails.
                foreach (var segementLabel in provider.SegmentLabels)
                {
                    reportGrid.AddTab(segementLabel.ToFriendlyLabel());
                    WriteUnsegmentedReport(reportGrid, result.SegmentResults[segementLabel], provider, settings);
                }
            }

            if (includeDataTab)
            {
                // Segment flag columns on the Data tab are wanted only when there is more than one
                // segment result.
                WriteDataTab(reportGrid, provider, result.SegmentResults.Count > 1);
            }

            WriteSettingsTab(reportGrid, result, settings);

            reportGrid.FinishedWriting();
        }
        /// <summary>
        /// Builds one report for several models, each paired with its own provider. Each model gets
        /// a tab named after its dependent variable, holding what the single-model overload puts on
        /// Summary, followed by that model's segment tabs. No Data tab is written. The Settings tab
        /// reads timing and seed from the first pair only, so the list needs at least one entry.
        /// </summary>
        public static void Generate(IReportGrid reportGrid, IList<(KeyDriverAnalysisResult result, IKeyDriverAnalysisDataProvider provider)> resultsAndProviders, IKeyDriverAnalysisSettings settings)
        {
            // Mirrors the Summary part of the single-model overload but opens a new tab named
            // after the dependent variable instead of a fixed Summary tab. Two models with the
            // same dependent variable label pass the same name to AddTab.
            void HandleModel((KeyDriverAnalysisResult result, IKeyDriverAnalysisDataProvider provider) x)
            {
                var (result, provider) = x;

                reportGrid.AddTab(provider.DependentVariableLabel);
                reportGrid.Write($"Key Driver Analysis ({result.StartTime.ToShortDateString()} {result.StartTime.ToShortTimeString()})", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Bold, null, ReportGridFontStyles.Italic);
                reportGrid.LineFeed(2);

                reportGrid.Write("Dependent Variable", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
                reportGrid.Write(provider.DependentVariableLabel, ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
                reportGrid.LineFeed(1);

                if (result.SegmentResults.Count == 1)
                {
                    WriteUnsegmentedReport(reportGrid, result.SegmentResults.Values.Single(), provider, settings);
                }
                else
                {
                    // Warnings on segments
                    if (result.SegmentResults.Any(eg => eg.Value.Warnings?.Any() == true))
                    {
                        reportGrid.Write("There are warnings. Please check each segment.", color: Color.DarkRed);
                        reportGrid.LineFeed(1);
                    }

                    // Segment tabs for this model are added right after its own tab, so each
                    // model's tabs stay grouped together in list order.
                    WriteSegmentedReport(reportGrid, result.SegmentResults, provider);

                    foreach (var segementLabel in provider.SegmentLabels)
                    {
                        reportGrid.AddTab(segementLabel.ToFriendlyLabel());
                        WriteUnsegmentedReport(reportGrid, result.SegmentResults[segementLabel], provider, settings);
                    }
                }
            }

            // Writing is opened once around all models, so every model's tabs end up in a single
            // report.
            reportGrid.BeginWriting(false);

            foreach (var x in resultsAndProviders)
            {
                HandleModel(x);
            }

            // Only the first pair's result feeds the Settings tab, so its start time, end time and
            // seed stand for the whole report.
            WriteSettingsTab(reportGrid, resultsAndProviders[0].result, settings);

            reportGrid.FinishedWriting();
        }
        /// <summary>
        /// Writes the detail for one segment onto the current tab, top to bottom: sample sizes and
        /// R-square, bootstrap success and warnings, weight tables, per-variable sample sizes, then
        /// optional correlation, VIF and eigen tables. Every per-variable array in segmentResult is
        /// read by the index of provider.IndependentVariableLabels. Each array must therefore have
        /// at least that many entries, in the same order as the labels.
        /// </summary>
        static void WriteUnsegmentedReport(IReportGrid reportGrid, KeyDriverAnalysisSegmentResult segmentResult, IKeyDriverAnalysisDataProvider provider, IKeyDriverAnalysisSettings settings)
        {
            // DV Sample Size
            reportGrid.Write("Sample Size", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
            reportGrid.Write(segmentResult.DVSampleSize, ReportGridContentType.String, 0, ReportGridAlignment.Right);
            reportGrid.LineFeed(1);

            // The weighted row appears only when the provider reports weighting. The same test
            // later adds the weighted column to the independent variable table.
            if (provider.UsingWeighting)
            {
                reportGrid.Write("Weighted Sample Size", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
                reportGrid.Write(segmentResult.DVWeightedSampleSize, ReportGridContentType.String, 0, ReportGridAlignment.Right);
                reportGrid.LineFeed(1);
            }

            // R Square
            reportGrid.Write("R-Square", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
            reportGrid.Write(segmentResult.RSquared, ReportGridContentType.String, 5, ReportGridAlignment.Right);
            reportGrid.LineFeed(1);

            // Bootstrap !=
            if (settings.UseBootstrapSampling && segmentResult.SuccessfulBootstrappedSamplePercentage < 1.0)
            {
                reportGrid.Write("Sample success percentage", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
                reportGrid.Write(segmentResult.SuccessfulBootstrappedSamplePercentage, ReportGridContentType.Percentage, 1, ReportGridAlignment.Right, color: SuccessRateToColor(segmentResult.SuccessfulBootstrappedSamplePercentage));
                reportGrid.Write("* Individual bootstrapped samples may fail due to lack of variation, or not enough data");
                reportGrid.LineFeed(1);
            }

            // Each warning goes on its own row in dark red. A null or empty list writes nothing.
            if (segmentResult.Warnings?.Any() == true)
            {
                foreach (var warning in segmentResult.Warnings)
                {
                    reportGrid.Write(warning, color: System.Drawing.Color.DarkRed);
                    reportGrid.LineFeed(1);
                }
            }
            // This blank row separates the header block from the weight tables, whichever branch
            // follows.
            reportGrid.LineFeed(1);

            // Weights
            if (!settings.UseBootstrapSampling)
            {
                reportGrid.Write("Importance Weights", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Bold, null, ReportGridFontStyles.Italic);
                reportGrid.LineFeed(2);
                reportGrid.Write("Variable");
                reportGrid.Write("Raw");
                reportGrid.Write("Normalized");
                reportGrid.LineFeed(1);

                for (var i = 0; i < provider.IndependentVariableLabels.Count; i++)
                {
                    reportGrid.Write(provider.IndependentVariableLabels[i], ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
                    reportGrid.Write(segmentResult.RawWeights[i], ReportGridContentType.String, 5, ReportGridAlignment.Right, ReportGridCellStyles.Merge);
                    reportGrid.Write(segmentResult.NormalizedWeights[i], ReportGridContentType.String, 5, ReportGridAlignment.Right, ReportGridCellStyles.Merge);
                    reportGrid.LineFeed(1);
                }
            }
            else
            {
                reportGrid.Write("Raw Weights", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Bold, null, ReportGridFontStyles.Italic);
                reportGrid.LineFeed(2);
                reportGrid.Write("Variable");
                reportGrid.Write("Weight");
                reportGrid.Write("Standard Error");
                // The bound headers come from the same configured interval that is passed to the
                // bound calculation in the rows, so the labels and values match.
                reportGrid.Write(settings.BootstrapConfidenceInterval.GetLowerCILabel());
                reportGrid.Write(settings.BootstrapConfidenceInterval.GetUpperCILabel());
                reportGrid.LineFeed(1);

                for (var i = 0; i < provider.IndependentVariableLabels.Count; i++)
                {
                    reportGrid.Write(provider.IndependentVariableLabels[i], ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
                    reportGrid.Write(segmentResult.RawWeights[i], ReportGridContentType.String, 5, ReportGridAlignment.Right, ReportGridCellStyles.Merge);
                    reportGrid.Write(segmentResult.RawStandardErrors[i], ReportGridContentType.String, 5, ReportGridAlignment.Right, ReportGridCellStyles.Merge);
                    // Bounds are not stored in the result. They are derived per row from the
                    // weight, its standard error, the weighted sample size and the configured
                    // interval, and then written as two cells.
                    var rawConfidenceInterval = ConfidenceIntervalFunctions.FromStandardError(segmentResult.RawWeights[i],
                        segmentResult.RawStandardErrors[i], segmentResult.DVWeightedSampleSize, settings.BootstrapConfidenceInterval);
                    reportGrid.Write(rawConfidenceInterval.LowerBound, ReportGridContentType.String, 5, ReportGridAlignment.Right, ReportGridCellStyles.Merge);
                    reportGrid.Write(rawConfidenceInterval.UpperBound, ReportGridContentType.String, 5, ReportGridAlignment.Right, ReportGridCellStyles.Merge);
                    reportGrid.LineFeed(1);
                }

                reportGrid.LineFeed(1);
                reportGrid.Write("Normalized Weights", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Bold, null, ReportGridFontStyles.Italic);
                reportGrid.LineFeed(2);
                reportGrid.Write("Variable");
                reportGrid.Write("Weight");
                reportGrid.Write("Standard Error");
                reportGrid.Write(settings.BootstrapConfidenceInterval.GetLowerCILabel());
                reportGrid.Write(settings.BootstrapConfidenceInterval.GetUpperCILabel());
                reportGrid.LineFeed(1);

                for (var i = 0; i < provider.IndependentVariableLabels.Count; i++)
                {
                    reportGrid.Write(provider.IndependentVariableLabels[i], ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
                    reportGrid.Write(segmentResult.NormalizedWeights[i], ReportGridContentType.String, 5, ReportGridAlignment.Right, ReportGridCellStyles.Merge);
                    reportGrid.Write(segmentResult.NormalizedStandardErrors[i], ReportGridContentType.String, 5, ReportGridAlignment.Right, ReportGridCellStyles.Merge);
                    // Same derivation as the raw table, applied to the normalized weight and its
                    // own standard error.
                    var normalizedConfidenceInterval = ConfidenceIntervalFunctions.FromStandardError(segmentResult.NormalizedWeights[i],
                        segmentResult.NormalizedStandardErrors[i], segmentResult.DVWeightedSampleSize, settings.BootstrapConfidenceInterval);
                    reportGrid.Write(normalizedConfidenceInterval.LowerBound, ReportGridContentType.String, 5, ReportGridAlignment.Right, ReportGridCellStyles.Merge);
                    reportGrid.Write(normalizedConfidenceInterval.UpperBound, ReportGridContentType.String, 5, ReportGridAlignment.Right, ReportGridCellStyles.Merge);
                    reportGrid.LineFeed(1);
                }
            }
            reportGrid.LineFeed(1);

            // IV Sample Sizes
            reportGrid.Write("Sample Sizes for Independent Variables", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Bold, null, ReportGridFontStyles.Italic);
            reportGrid.LineFeed(2);
            reportGrid.Write("Variable");
            reportGrid.Write("Sample Size");

            if (provider.UsingWeighting)
            {
                reportGrid.Write("Weighted Sample Size");
            }

            reportGrid.LineFeed(1);

            for (var i = 0; i < provider.IndependentVariableLabels.Count; i++)
            {
                reportGrid.Write(provider.IndependentVariableLabels[i], ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
                reportGrid.Write(segmentResult.IVSampleSizes[i], ReportGridContentType.String, 0, ReportGridAlignment.Right, ReportGridCellStyles.Merge);

                if (provider.UsingWeighting)
                {
                    reportGrid.Write(segmentResult.IVWeightedSampleSizes[i], ReportGridContentType.String, 0, ReportGridAlignment.Right, ReportGridCellStyles.Merge);
                }
                reportGrid.LineFeed(1);
            }

            // Correlations
            if (settings.ReportCorrelations)
            {
                reportGrid.LineFeed(1);
                reportGrid.Write("Correlations with Dependent Variable", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Bold, null, ReportGridFontStyles.Italic);
                reportGrid.LineFeed(2);
                reportGrid.Write("Variable");
                reportGrid.Write("Correlation");
                reportGrid.LineFeed(1);

                for (var i = 0; i < provider.IndependentVariableLabels.Count; i++)
                {
                    reportGrid.Write(provider.IndependentVariableLabels[i], ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
                    reportGrid.Write(segmentResult.XYCorrelations[i], ReportGridContentType.String, 5, ReportGridAlignment.Right, ReportGridCellStyles.Merge);
                    reportGrid.LineFeed(1);
                }

                reportGrid.LineFeed(1);
                reportGrid.Write("Correlations between Independent Variables", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Bold, null, ReportGridFontStyles.Italic);
                reportGrid.LineFeed(2);
                // Skipping one cell leaves the top-left corner empty, so each variable label sits
                // above its matrix column.
                reportGrid.NextColumn(1);
                for (var i = 0; i < provider.IndependentVariableLabels.Count; i++)
                {
                    reportGrid.Write(provider.IndependentVariableLabels[i]);
                }
                reportGrid.LineFeed(1);
                for (var i = 0; i < provider.IndependentVariableLabels.Count; i++)
                {
                    reportGrid.Write(provider.IndependentVariableLabels[i], ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);

                    // XXCorrelations is read as a square jagged array, row i against column j, N
                    // by N for N variables. With 3 variables this writes 3 rows of 3 values after
                    // each row label.
                    for (var j = 0; j < provider.IndependentVariableLabels.Count; j++)
                    {
                        reportGrid.Write(segmentResult.XXCorrelations[i][j], ReportGridContentType.String,
                            5, ReportGridAlignment.Right, ReportGridCellStyles.Merge);
                    }

                    reportGrid.LineFeed(1);
                }

                // VIF is optional in the result. A null array skips the whole table, heading
                // included, rather than writing empty rows.
                if (segmentResult.VarianceInflationFactors != null)
                {
                    reportGrid.LineFeed(1);
                    reportGrid.Write("Variance Inflation Factors", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Bold, null, ReportGridFontStyles.Italic);
                    reportGrid.LineFeed(2);
                    reportGrid.Write("Variable");
                    reportGrid.Write("VIF");
                    reportGrid.LineFeed(1);

                    for (var i = 0; i < provider.IndependentVariableLabels.Count; i++)
                    {
                        reportGrid.Write(provider.IndependentVariableLabels[i], ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
                        reportGrid.Write(segmentResult.VarianceInflationFactors[i], ReportGridContentType.String, 5, ReportGridAlignment.Right, ReportGridCellStyles.Merge);
                        reportGrid.LineFeed(1);
                    }
                }
            }

            // The eigen tables depend only on ReportEigens, not on ReportCorrelations. Each
            // eigenvalue row is labelled with the variable name at the same index.
            if (settings.ReportEigens)
            {
                reportGrid.LineFeed(1);
                reportGrid.Write("Eigenvalues", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Bold, null, ReportGridFontStyles.Italic);
                reportGrid.LineFeed(2);
                reportGrid.Write("Variable");
                reportGrid.Write("Eigenvalue");
                reportGrid.LineFeed(1);

                for (var i = 0; i < provider.IndependentVariableLabels.Count; i++)
                {
                    reportGrid.Write(provider.IndependentVariableLabels[i], ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
                    reportGrid.Write(segmentResult.EigenValues[i], ReportGridContentType.String, 5, ReportGridAlignment.Right, ReportGridCellStyles.Merge);
                    reportGrid.LineFeed(1);
                }

                reportGrid.LineFeed(1);
                reportGrid.Write("Eigenvectors", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Bold, null, ReportGridFontStyles.Italic);
                reportGrid.LineFeed(2);
                // The same empty corner cell as in the correlation matrix keeps the column labels
                // over their values.
                reportGrid.NextColumn(1);
                for (var i = 0; i < provider.IndependentVariableLabels.Count; i++)
                {
                    reportGrid.Write(provider.IndependentVariableLabels[i]);
                }
                reportGrid.LineFeed(1);
                for (var i = 0; i < provider.IndependentVariableLabels.Count; i++)
                {
                    reportGrid.Write(provider.IndependentVariableLabels[i], ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);

                    // EigenVectors is also read as an N by N jagged array, element [i][j], with
                    // the variable labels along both edges.
                    for (var j = 0; j < provider.IndependentVariableLabels.Count; j++)
                    {
                        reportGrid.Write(segmentResult.EigenVectors[i][j], ReportGridContentType.String,
                            5, ReportGridAlignment.Right, ReportGridCellStyles.Merge);
                    }

                    reportGrid.LineFeed(1);
                }
            }
        }
        /// <summary>
        /// Writes a comparison table on the Summary tab with one column per segment, in
        /// provider.SegmentLabels order. It covers sample sizes and R-square, then raw weights,
        /// normalized weights and VIF, with one row per independent variable. It shows no bootstrap
        /// errors, correlations or eigen data. Every label must be a key of segmentResults, and
        /// every per-variable array must cover all independent variables.
        /// </summary>
        static void WriteSegmentedReport(IReportGrid reportGrid, IDictionary<string, KeyDriverAnalysisSegmentResult> segmentResults, IKeyDriverAnalysisDataProvider provider)
        {
            reportGrid.LineFeed(1);
            // One empty cell before the segment labels puts each label above its segment's value
            // column in every block below.
            reportGrid.NextColumn(1);

            foreach (var label in provider.SegmentLabels)
            {
                reportGrid.Write(label.ToFriendlyLabel());
            }

            reportGrid.LineFeed(1);
            reportGrid.Write("Sample Size", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);

            foreach (var label in provider.SegmentLabels)
            {
                reportGrid.Write(segmentResults[label].DVSampleSize, ReportGridContentType.String, 0, ReportGridAlignment.Right);
            }

            reportGrid.LineFeed(1);

            // The weighted row follows the same UsingWeighting test as the per-segment report, so
            // both tabs agree on whether weighting is shown.
            if (provider.UsingWeighting)
            {
                reportGrid.Write("Weighted Sample Size", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);

                foreach (var label in provider.SegmentLabels)
                {
                    reportGrid.Write(segmentResults[label].DVWeightedSampleSize, ReportGridContentType.String, 0, ReportGridAlignment.Right);
                }

                reportGrid.LineFeed(1);
            }

            reportGrid.Write("R-Square", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);

            foreach (var label in provider.SegmentLabels)
            {
                reportGrid.Write(segmentResults[label].RSquared, ReportGridContentType.String, 5, ReportGridAlignment.Right);
            }

            reportGrid.LineFeed(2);

            reportGrid.Write("Importance Weights (Raw)", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Bold, null, ReportGridFontStyles.Italic);
            reportGrid.LineFeed(2);
            // No segment labels are repeated above this block. Its value columns follow the same
            // label order as the header row at the top of the table.
            reportGrid.Write("Variable", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);

            reportGrid.LineFeed(1);

            for (var i = 0; i < provider.IndependentVariableLabels.Count; i++)
            {
                reportGrid.Write(provider.IndependentVariableLabels[i], ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);

                // The inner loop fills one cell per segment for variable i. With 2 variables and 3
                // segments this block has 2 rows of 3 weights after the labels.
                foreach (var label in provider.SegmentLabels)
                {
                    reportGrid.Write(segmentResults[label].RawWeights[i], ReportGridContentType.String, 5, ReportGridAlignment.Right, ReportGridCellStyles.Merge);
                }
                reportGrid.LineFeed(1);
            }

            reportGrid.LineFeed(1);
            reportGrid.Write("Importance Weights (Normalized)", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Bold, null, ReportGridFontStyles.Italic);
            reportGrid.LineFeed(2);
            reportGrid.Write("Variable", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);

            reportGrid.LineFeed(1);

            for (var i = 0; i < provider.IndependentVariableLabels.Count; i++)
            {
                reportGrid.Write(provider.IndependentVariableLabels[i], ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);

                foreach (var label in provider.SegmentLabels)
                {
                    reportGrid.Write(segmentResults[label].NormalizedWeights[i], ReportGridContentType.String, 5, ReportGridAlignment.Right, ReportGridCellStyles.Merge);
                }
                reportGrid.LineFeed(1);
            }

            reportGrid.LineFeed(1);
            reportGrid.Write("Variance Inflation Factors", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Bold, null, ReportGridFontStyles.Italic);
            reportGrid.LineFeed(2);
            reportGrid.Write("Variable", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
            reportGrid.LineFeed(1);

            for (var i = 0; i < provider.IndependentVariableLabels.Count; i++)
            {
                reportGrid.Write(provider.IndependentVariableLabels[i], ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);

                foreach (var label in provider.SegmentLabels)
                {
                    // As in the per-segment report, VarianceInflationFactors may be null; such a
                    // segment gets "N/A" so the columns stay aligned.
                    var varianceInflationFactors = segmentResults[label].VarianceInflationFactors;
                    if (varianceInflationFactors == null)
                    {
                        reportGrid.Write("N/A", ReportGridContentType.String, null, ReportGridAlignment.Right, ReportGridCellStyles.Merge);
                    }
                    else
                    {
                        reportGrid.Write(varianceInflationFactors[i],
                            ReportGridContentType.String, 5, ReportGridAlignment.Right, ReportGridCellStyles.Merge);
                    }
                }

                reportGrid.LineFeed(1);
            }
            reportGrid.LineFeed(1);
        }
        /// <summary>
        /// Writes one row per respondent: ID, dependent value, each independent value and, when
        /// reportSegments is set, a 0/1 column per segment. Respondents are fetched one at a time
        /// by index from 0 to RespondentCount − 1. Each asynchronous fetch is waited on
        /// synchronously, so the calling thread blocks until the whole tab is written.
        /// </summary>
        static void WriteDataTab(IReportGrid reportGrid, IKeyDriverAnalysisDataProvider provider, bool reportSegments)
        {
            reportGrid.AddTab("Data");
            
            reportGrid.Write("Respondent", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
            reportGrid.Write(provider.DependentVariableLabel, ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
            
            for (var j = 0; j < provider.IndependentVariableLabels.Count; j++)
            {
                reportGrid.Write(provider.IndependentVariableLabels[j], ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
            }

            if (reportSegments)
            {
                foreach (var segmentLabel in provider.SegmentLabels)
                {
                    // The header leaves out the total label, while each row leaves out the first
                    // segment flag. The columns line up only when that label is the first in
                    // SegmentLabels and matches the first flag in every respondent's Segments.
                    if (segmentLabel != "TOTAL@INTERNAL")
                    {
                        reportGrid.Write(segmentLabel.ToFriendlyLabel(), ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
                    }
                }
            }

            reportGrid.LineFeed(1);

            for (var i = 0; i < provider.RespondentCount; i++)
            {
                var respondent = provider.GetRespondent(i).GetAwaiter().GetResult();

                reportGrid.Write(respondent.ID);

                var dependentVariable = respondent.DependentVariable;

                if (Math.Abs(dependentVariable - double.Epsilon) < double.Epsilon)
                {
                    reportGrid.Write("N/A", ReportGridContentType.String, null, alignment: ReportGridAlignment.Right);
                }
                else
                {
                    reportGrid.Write(dependentVariable, ReportGridContentType.String, null, alignment: ReportGridAlignment.Right);
                }

                for (var j = 0; j < provider.IndependentVariableLabels.Count; j++)
                {
                    // IndependentVariables is read by the same index as the header labels, so each
                    // respondent needs at least as many values as there are labels.
                    var independentVariable = respondent.IndependentVariables[j];

                    if (Math.Abs(independentVariable - double.Epsilon) < double.Epsilon)
                    {
                        reportGrid.Write("N/A", ReportGridContentType.String, null, alignment: ReportGridAlignment.Right);
                    }
                    else
                    {
                        reportGrid.Write(independentVariable, ReportGridContentType.String, null, alignment: ReportGridAlignment.Right);
                    }
                }

                if (reportSegments)
                {
                    // Skip(1) drops the first flag to match the header. For example, flags [true,
                    // false, true] write 0 then 1. A true flag is written as 1 and a false one as
                    // 0.
                    foreach (var flag in respondent.Segments.Skip(1))
                    {
                        reportGrid.Write(flag ? 1 : 0, ReportGridContentType.String, null, alignment: ReportGridAlignment.Right);
                    }
                }

                reportGrid.LineFeed(1);
            }
        }
        /// <summary>
        /// Records the options that shaped the run on a Settings tab. Bootstrap runs list the
        /// sample count and the seed, which is read from the result rather than from settings.
        /// Other runs list whether correlation and eigen tables were requested. Timing is shown as
        /// one row or as start and finish rows, depending on how long the run took.
        /// </summary>
        static void WriteSettingsTab(IReportGrid reportGrid, KeyDriverAnalysisResult results, IKeyDriverAnalysisSettings settings)
        {
            reportGrid.AddTab("Settings");

            reportGrid.Write("Using bootstrap samples", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
            reportGrid.Write(settings.UseBootstrapSampling ? "Yes" :"No", ReportGridContentType.String, null, ReportGridAlignment.Right);
            reportGrid.LineFeed(1);

            if (settings.UseBootstrapSampling)
            {
                reportGrid.Write("Number of samples", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
                reportGrid.Write(settings.BootstrapSampleCount, ReportGridContentType.String, null, ReportGridAlignment.Right);
                reportGrid.LineFeed(1);

                reportGrid.Write("Random number seed", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
                reportGrid.Write(results.RandomSeedUsed, ReportGridContentType.String, null, ReportGridAlignment.Right);
                reportGrid.LineFeed(1);
            }
            else
            {
                reportGrid.Write("Report correlations", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
                reportGrid.Write(settings.ReportCorrelations ? "Yes" : "No", ReportGridContentType.String, null, ReportGridAlignment.Right);
                reportGrid.LineFeed(1);

                reportGrid.Write("Random eigenvectors and eigenvalues", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
                reportGrid.Write(settings.ReportEigens ? "Yes" : "No", ReportGridContentType.String, null, ReportGridAlignment.Right);
                reportGrid.LineFeed(1);
            }

            // Runs shorter than five seconds show only the finish time; longer ones show start,
            // finish and the elapsed span. Start 10:00:00 with end 10:00:03 is 3 seconds and gives
            // one Time row. An end of 10:02:00 is 120 seconds and gives two rows.
            if ((results.EndTime - results.StartTime).TotalSeconds < 5)
            {
                reportGrid.Write("Time", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
                reportGrid.Write($"'{results.EndTime.ToShortDateString()} {results.EndTime.ToShortTimeString()}", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
                reportGrid.LineFeed(1);
            }
            else
            {
                reportGrid.Write("Start Time", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
                reportGrid.Write($"'{results.StartTime.ToShortDateString()} {results.StartTime.ToShortTimeString()}", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
                reportGrid.LineFeed(1);

                reportGrid.Write("Finish Time", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
                // The elapsed span is appended in parentheses after the finish time, computed from
                // the same two timestamps that chose this branch.
                reportGrid.Write($"'{results.EndTime.ToShortDateString()} {results.EndTime.ToShortTimeString()} ({(results.EndTime - results.StartTime).ToFriendlyTimeString()})", ReportGridContentType.String, null, ReportGridAlignment.Left, ReportGridCellStyles.Merge);
                reportGrid.LineFeed(1);
            }
        }
        /// <summary>
        /// Maps a bootstrap success share between 0 and 1 to a colour: below 0.5 dark red, below
        /// 0.75 dark orange, below 0.9 goldenrod, otherwise null, so no colour is passed. For
        /// example, 0.6 gives DarkOrange and 0.95 gives null. The checks run from the lowest
        /// threshold up, so each rate matches the first band it falls under.
        /// </summary>
        private static Color? SuccessRateToColor(double rate)
        {
            if (rate < 0.5) return System.Drawing.Color.DarkRed;
            if (rate < 0.75) return System.Drawing.Color.DarkOrange;
            if (rate < 0.9) return System.Drawing.Color.Goldenrod;

            return null;
        }
    }
}
