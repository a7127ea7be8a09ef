/*
 * Lays out a finished key driver analysis as a tabbed grid report through IReportGrid. Both
 * Generate overloads open the grid with BeginWriting, add tabs and rows, and close it with
 * FinishedWriting. Each helper writes only into the tab added most recently, so the order of calls
 * fixes the order of tabs. A result with one segment gets its details on the tab already open. A
 * result with several segments gets a side-by-side summary, then one detail tab per segment label
 * taken from the provider. An optional respondent data tab and a settings tab come last.
 * Per-variable arrays on a segment result are read by the index of the provider's independent
 * variable labels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BRASATEC.Analysis.KeyDriver.Abstractions;
using BRASATEC.Analysis.Mathematics.Abstractions;
using BRASATEC.Analysis.Mathematics.Core.Statistics;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.ReportGrid.Abstractions;

namespace BRASATEC.Analysis.KeyDriver.Core
{
    /// <summary>
    /// Holds no state of its own; the grid's cursor and current tab are the only shared state, so
    /// the helpers must run in the order the Generate methods call them.
    /// </summary>
    public static class KeyDriverAnalysisReportGenerator
    {
        /// <summary>
        /// Writes a report for one analysis result. The Summary tab holds the title, the dependent
        /// variable and either the single-segment details or the segment comparison. Segment tabs
        /// follow when there are several segments, then the optional Data tab, and the Settings tab
        /// always last.
        /// </summary>
        public static void Generate(IReportGrid reportGrid, KeyDriverAnalysisResult result, IKeyDriverAnalysisDataProvider provider, IKeyDriverAnalysisSettings settings, bool includeDataTab)
        {
            // Start report output
            reportGrid.BeginWriting(showNestedLevelLabels: false, baseLabel: string.Empty);

            // Summary tab
            reportGrid.AddTab("Summary");
            // ToShortDateString and ToShortTimeString follow the current culture, so the title's
            // date format depends on the machine that runs the report.
            reportGrid.Write($"Key Driver Analysis ({result.StartTime.ToShortDateString()} {result.StartTime.ToShortTimeString()})", styles: ReportGridCellStyles.TopBorder, fontStyle: ReportGridFontStyles.Bold);
            reportGrid.LineFeed(2);
            reportGrid.Write("Dependent Variable", styles: ReportGridCellStyles.AutoFit);
            reportGrid.Write(provider.DependentVariableLabel, styles: ReportGridCellStyles.AutoFit);
            reportGrid.LineFeed();

            // Exactly one entry in SegmentResults means the details go on the Summary tab; any
            // other count, zero included, takes the segmented branch.
            if (result.SegmentResults.Count == 1)
            {
                // Single throws unless the dictionary holds exactly one value, which the count
                // check above guarantees.
                WriteUnsegmentedReport(reportGrid, result.SegmentResults.Values.Single(), provider, settings);
            }
            else
            {
                // The comparison table goes on the Summary tab before any segment tab is added,
                // because AddTab moves all later writes to the new tab.
                WriteSegmentedReport(reportGrid, result.SegmentResults, provider);

                // Segment tabs
                foreach (var segmentLabel in provider.SegmentLabels)
                {
                    // Tabs follow the order of provider.SegmentLabels, not the dictionary's order,
                    // and each label must be a key in SegmentResults or the indexer below throws.
                    reportGrid.AddTab(segmentLabel.ToFriendlyLabel());

                    WriteUnsegmentedReport(reportGrid, result.SegmentResults[segmentLabel], provider, settings);
                }
            }

            // The Data tab is told whether segments exist, so that per-respondent segment flag
            // columns are written only for a segmented result.
            if (includeDataTab)
            {
                // Data tab
                WriteDataTab(reportGrid, provider, result.SegmentResults.Count > 1);
            }

            // Reads the start and end times and the seed from this result, so it must run after
            // all result tabs have been written.
            WriteSettingsTab(reportGrid, result, settings);

            // Close report
            reportGrid.FinishedWriting();
        }

        /// <summary>
        /// Writes several analyses into one report, each on a tab named after its dependent
        /// variable label. No Summary or Data tab is written. A single Settings tab is written from
        /// the first entry, so the list needs at least one entry and the shared settings apply to
        /// every model.
        /// </summary>
        public static void Generate(IReportGrid reportGrid, IList<(KeyDriverAnalysisResult, IKeyDriverAnalysisDataProvider)> resultsAndProviders, IKeyDriverAnalysisSettings settings)
        {
            // Repeats the summary layout of the single-result overload, but on a tab named by the
            // dependent variable label. When that model has several segments, its segment tabs
            // follow its own tab directly.
            void HandleModel(KeyDriverAnalysisResult result, IKeyDriverAnalysisDataProvider provider)
            {
                // DV tab
                reportGrid.AddTab(provider.DependentVariableLabel);
                reportGrid.Write("Key Driver Analysis (" + result.StartTime.ToShortDateString() + " " + result.StartTime.ToShortTimeString() + ")", styles: ReportGridCellStyles.TopBorder, fontStyle: ReportGridFontStyles.Bold);
                reportGrid.LineFeed(2);
                reportGrid.Write("Dependent Variable", styles: ReportGridCellStyles.AutoFit);
                reportGrid.Write(provider.DependentVariableLabel, styles: ReportGridCellStyles.AutoFit);
                reportGrid.LineFeed();
                if (result.SegmentResults.Count == 1)
                {
                    WriteUnsegmentedReport(reportGrid, result.SegmentResults.Single().Value, provider, settings);
                }
                else
                {
                    WriteSegmentedReport(reportGrid, result.SegmentResults, provider);
                    foreach (var segment in provider.SegmentLabels)
                    {
                        reportGrid.AddTab(segment.ToFriendlyLabel());

                        WriteUnsegmentedReport(reportGrid, result.SegmentResults[segment], provider, settings);
                    }
                }
            }

            // Start report output

            reportGrid.BeginWriting(showNestedLevelLabels: false, baseLabel: string.Empty);

            // Models are written in list order, so the tabs appear as the list is ordered, each
            // model's segment tabs grouped after its own tab.
            foreach (var (result, provider) in resultsAndProviders)
            {
                HandleModel(result, provider);
            }

            // Only the first result's times and random seed are shown; an empty list fails here,
            // after BeginWriting has already run and before FinishedWriting.
            WriteSettingsTab(reportGrid, resultsAndProviders[0].Item1, settings);

            // Close report
            reportGrid.FinishedWriting();
        }

        /// <summary>
        /// Writes one segment's full detail block into the current tab. The block holds sample
        /// sizes, R-square, the bootstrap success row, the weight tables, the per-variable sample
        /// sizes, and optional correlation and eigen tables. Every per-variable array on
        /// segmentResult must be at least as long as provider.IndependentVariableLabels.
        /// </summary>
        private static void WriteUnsegmentedReport(IReportGrid reportGrid, KeyDriverAnalysisSegmentResult segmentResult, IKeyDriverAnalysisDataProvider provider, IKeyDriverAnalysisSettings settings)
        {
            // Characteristics

            // Sample size
            reportGrid.Write("Sample Size", styles: ReportGridCellStyles.AutoFit);
            // Sample sizes are written with zero decimals, so a fractional value is shown rounded.
            reportGrid.Write(segmentResult.DVSampleSize, decimals: 0, alignment: ReportGridAlignment.Right);
            reportGrid.LineFeed();
            // The weighted sample size row exists only when the provider uses weighting, and the
            // per-variable table below applies the same condition.
            if (provider.UsingWeighting)
            {
                reportGrid.Write("Weighted Sample Size", styles: ReportGridCellStyles.AutoFit);
                reportGrid.Write(segmentResult.DVWeightedSampleSize, decimals: 0, alignment: ReportGridAlignment.Right);
                reportGrid.LineFeed();
            }

            // R-Square
            reportGrid.Write("R-Square", styles: ReportGridCellStyles.AutoFit);
            reportGrid.Write(segmentResult.RSquared, decimals: 5, alignment: ReportGridAlignment.Right);
            reportGrid.LineFeed();

            // Bootstrap success rate
            if (settings.UseBootstrapSampling && segmentResult.SuccessfulBootstrappedSamplePercentage < 1d)
            {
                // The row appears only while bootstrapping and when some samples failed. A rate of
                // 0.8 is shown as 80.0% in Goldenrod, because it is neither below 0.5 nor below
                // 0.75 but is below 0.9.
                reportGrid.Write("Sample success percentage", styles: ReportGridCellStyles.AutoFit);
                reportGrid.Write(segmentResult.SuccessfulBootstrappedSamplePercentage, contentType: ReportGridContentType.Percentage, decimals: 1, alignment: ReportGridAlignment.Right, color: SuccessRateToColor(segmentResult.SuccessfulBootstrappedSamplePercentage));
                reportGrid.Write("* Individual bootstrapped samples may fail due to lack of variation, or not enough data");
                reportGrid.LineFeed();
            }

            // Importance weights
            reportGrid.LineFeed();
            // Without bootstrapping, raw and normalized weights share one table. With it, each
            // gets its own table with standard errors and confidence bounds.
            if (!settings.UseBootstrapSampling)
            {
                // Normal operation
                reportGrid.Write("Importance Weights", styles: ReportGridCellStyles.TopBorder, fontStyle: ReportGridFontStyles.Bold);
                reportGrid.LineFeed(2);
                reportGrid.Write("Variable");
                reportGrid.Write("Raw");
                reportGrid.Write("Normalized");
                reportGrid.LineFeed();
                // Row i pairs the i-th label with the i-th raw and normalized weight, so the
                // arrays must keep the label order.
                for (int i = 0; i < provider.IndependentVariableLabels.Count; i++)
                {
                    reportGrid.Write(provider.IndependentVariableLabels[i], styles: ReportGridCellStyles.AutoFit);
                    reportGrid.Write(segmentResult.RawWeights[i], decimals: 5, alignment: ReportGridAlignment.Right, styles: ReportGridCellStyles.AutoFit);
                    reportGrid.Write(segmentResult.NormalizedWeights[i], decimals: 5, alignment: ReportGridAlignment.Right, styles: ReportGridCellStyles.AutoFit);
                    reportGrid.LineFeed();
                }
            }
            else
            {
                // Bootstrapping
                reportGrid.Write("Raw Weights", styles: ReportGridCellStyles.TopBorder, fontStyle: ReportGridFontStyles.Bold);
                reportGrid.LineFeed(2);
                reportGrid.Write("Variable");
                reportGrid.Write("Weight");
                reportGrid.Write("Standard Error");
                reportGrid.Write(settings.BootstrapConfidenceInterval.GetLowerCILabel());
                reportGrid.Write(settings.BootstrapConfidenceInterval.GetUpperCILabel());
                reportGrid.LineFeed();
                // Each row holds the raw weight, its bootstrap standard error and the interval
                // bounds built from them.
                for (int i = 0; i < provider.IndependentVariableLabels.Count; i++)
                {
                    reportGrid.Write(provider.IndependentVariableLabels[i], styles: ReportGridCellStyles.AutoFit);
                    // Raw weights
                    reportGrid.Write(segmentResult.RawWeights[i], decimals: 5, alignment: ReportGridAlignment.Right, styles: ReportGridCellStyles.AutoFit);
                    // Raw standard error
                    reportGrid.Write(segmentResult.RawStandardErrors[i], decimals: 5, alignment: ReportGridAlignment.Right, styles: ReportGridCellStyles.AutoFit);
                    // Bootstrap confidence interval
                    var ci = ConfidenceIntervalFunctions.FromStandardError(segmentResult.RawWeights[i], segmentResult.RawStandardErrors[i], segmentResult.DVWeightedSampleSize, settings.BootstrapConfidenceInterval, CriticalValueTable.StudentT, double.MinValue, double.MaxValue);
                    // The interval comes from the weight, its standard error and the weighted
                    // sample size, using the Student t critical value table at the configured
                    // confidence level. The widest double range is passed as limits, so the bounds
                    // are not held to a narrower range.
                    reportGrid.Write(ci.LowerBound, decimals: 5, alignment: ReportGridAlignment.Right, styles: ReportGridCellStyles.AutoFit);
                    reportGrid.Write(ci.UpperBound, decimals: 5, alignment: ReportGridAlignment.Right, styles: ReportGridCellStyles.AutoFit);
                    reportGrid.LineFeed();
                }

                reportGrid.LineFeed();
                reportGrid.Write("Normalized Weights", styles: ReportGridCellStyles.TopBorder, fontStyle: ReportGridFontStyles.Bold);
                reportGrid.LineFeed(2);
                reportGrid.Write("Variable");
                reportGrid.Write("Weight");
                reportGrid.Write("Standard Error");
                reportGrid.Write(settings.BootstrapConfidenceInterval.GetLowerCILabel());
                reportGrid.Write(settings.BootstrapConfidenceInterval.GetUpperCILabel());
                reportGrid.LineFeed();
                // Same layout as the raw table, but built from the normalized weights and their
                // standard errors, again using the weighted sample size.
                for (int i = 0; i < provider.IndependentVariableLabels.Count; i++)
                {
                    reportGrid.Write(provider.IndependentVariableLabels[i], styles: ReportGridCellStyles.AutoFit);
                    // Normalized weights
                    reportGrid.Write(segmentResult.NormalizedWeights[i], decimals: 5, alignment: ReportGridAlignment.Right, styles: ReportGridCellStyles.AutoFit);
                    // Normalized standard error
                    reportGrid.Write(segmentResult.NormalizedStandardErrors[i], decimals: 5, alignment: ReportGridAlignment.Right, styles: ReportGridCellStyles.AutoFit);
                    // Bootstrap confidence interval
                    var ci = ConfidenceIntervalFunctions.FromStandardError(segmentResult.NormalizedWeights[i], segmentResult.NormalizedStandardErrors[i], segmentResult.DVWeightedSampleSize, settings.BootstrapConfidenceInterval, CriticalValueTable.StudentT, double.MinValue, double.MaxValue);
                    reportGrid.Write(ci.LowerBound, decimals: 5, alignment: ReportGridAlignment.Right, styles: ReportGridCellStyles.AutoFit);
                    reportGrid.Write(ci.UpperBound, decimals: 5, alignment: ReportGridAlignment.Right, styles: ReportGridCellStyles.AutoFit);
                    reportGrid.LineFeed();
                }
            }

            reportGrid.LineFeed();
            // This table is written in both modes and always follows the weight tables.
            reportGrid.Write("Sample Sizes for Independent Variables", styles: ReportGridCellStyles.TopBorder, fontStyle: ReportGridFontStyles.Bold);
            reportGrid.LineFeed(2);
            reportGrid.Write("Variable");
            reportGrid.Write("Sample Size");
            // The weighted header cell is written under the same condition as the weighted value
            // in each row, so the header and the data keep the same column count.
            if (provider.UsingWeighting)
            {
                reportGrid.Write("Weighted Sample Size");
            }
            reportGrid.LineFeed();
            for (int i = 0; i < provider.IndependentVariableLabels.Count; i++)
            {
                reportGrid.Write(provider.IndependentVariableLabels[i], styles: ReportGridCellStyles.AutoFit);
                reportGrid.Write(segmentResult.IVSampleSizes[i], decimals: 0, alignment: ReportGridAlignment.Right, styles: ReportGridCellStyles.AutoFit);
                if (provider.UsingWeighting)
                {
                    reportGrid.Write(segmentResult.IVWeightedSampleSizes[i], decimals: 0, alignment: ReportGridAlignment.Right, styles: ReportGridCellStyles.AutoFit);
                }
                reportGrid.LineFeed();
            }

            // The correlation tables, and the variance inflation factors inside them, are written
            // only when correlations are requested.
            if (settings.ReportCorrelations)
            {
                reportGrid.LineFeed();
                reportGrid.Write("Correlations with Dependent Variable", styles: ReportGridCellStyles.TopBorder, fontStyle: ReportGridFontStyles.Bold);
                reportGrid.LineFeed(2);
                reportGrid.Write("Variable");
                reportGrid.Write("Correlation");
                reportGrid.LineFeed();
                for (int i = 0; i < provider.IndependentVariableLabels.Count; i++)
                {
                    reportGrid.Write(provider.IndependentVariableLabels[i], styles: ReportGridCellStyles.AutoFit);
                    reportGrid.Write(segmentResult.XYCorrelations[i], decimals: 5, alignment: ReportGridAlignment.Right, styles: ReportGridCellStyles.AutoFit);
                    reportGrid.LineFeed();
                }

                reportGrid.LineFeed();
                reportGrid.Write("Correlations between Independent Variables", styles: ReportGridCellStyles.TopBorder, fontStyle: ReportGridFontStyles.Bold);
                reportGrid.LineFeed(2);
                // Leaves the top-left cell empty so each variable label above lines up with its
                // column of the matrix below.
                reportGrid.NextColumn();
                for (int i = 0; i < provider.IndependentVariableLabels.Count; i++)
                {
                    reportGrid.Write(provider.IndependentVariableLabels[i]);
                }
                reportGrid.LineFeed();
                for (int i = 0; i < provider.IndependentVariableLabels.Count; i++)
                {
                    reportGrid.Write(provider.IndependentVariableLabels[i], styles: ReportGridCellStyles.AutoFit);
                    for (int j = 0; j < provider.IndependentVariableLabels.Count; j++)
                    {
                        // XXCorrelations is read as a jagged array, row i and column j, making a
                        // square table of label-count by label-count cells.
                        reportGrid.Write(segmentResult.XXCorrelations[i][j], decimals: 5, alignment: ReportGridAlignment.Right, styles: ReportGridCellStyles.AutoFit);
                    }
                    reportGrid.LineFeed();
                }

                // A null VarianceInflationFactors array silently drops the table here, while the
                // segmented report writes "N/A" cells instead.
                if (segmentResult.VarianceInflationFactors != null)
                {
                    reportGrid.LineFeed();
                    reportGrid.Write("Variance Inflation Factors", styles: ReportGridCellStyles.TopBorder, fontStyle: ReportGridFontStyles.Bold);
                    reportGrid.LineFeed(2);
                    reportGrid.Write("Variable");
                    reportGrid.Write("VIF");
                    reportGrid.LineFeed();
                    for (int i = 0; i < provider.IndependentVariableLabels.Count; i++)
                    {
                        reportGrid.Write(provider.IndependentVariableLabels[i], styles: ReportGridCellStyles.AutoFit);
                        reportGrid.Write(segmentResult.VarianceInflationFactors[i], decimals: 5, alignment: ReportGridAlignment.Right, styles: ReportGridCellStyles.AutoFit);
                        reportGrid.LineFeed();
                    }
                }
            }

            // Eigenvalues are listed one per variable label, so EigenValues needs at least as many
            // entries as there are labels.
            if (settings.ReportEigens)
            {
                reportGrid.LineFeed();
                reportGrid.Write("Eigenvalues", styles: ReportGridCellStyles.TopBorder, fontStyle: ReportGridFontStyles.Bold);
                reportGrid.LineFeed(2);
                reportGrid.Write("Variable");
                reportGrid.Write("Eigenvalue");
                reportGrid.LineFeed();
                for (int i = 0; i < provider.IndependentVariableLabels.Count; i++)
                {
                    reportGrid.Write(provider.IndependentVariableLabels[i], styles: ReportGridCellStyles.AutoFit);
                    reportGrid.Write(segmentResult.EigenValues[i], decimals: 5, alignment: ReportGridAlignment.Right, styles: ReportGridCellStyles.AutoFit);
                    reportGrid.LineFeed();
                }

                reportGrid.LineFeed();
                reportGrid.Write("Eigenvectors", styles: ReportGridCellStyles.TopBorder, fontStyle: ReportGridFontStyles.Bold);
                reportGrid.LineFeed(2);
                // Same empty corner cell as the correlation matrix, so the label header row lines
                // up with the vector columns.
                reportGrid.NextColumn();
                for (int i = 0; i < provider.IndependentVariableLabels.Count; i++)
                {
                    reportGrid.Write(provider.IndependentVariableLabels[i]);
                }
                reportGrid.LineFeed();
                for (int i = 0; i < provider.IndependentVariableLabels.Count; i++)
                {
                    reportGrid.Write(provider.IndependentVariableLabels[i], styles: ReportGridCellStyles.AutoFit);
                    for (int j = 0; j < provider.IndependentVariableLabels.Count; j++)
                    {
                        // EigenVectors is written exactly as stored, with the first index as the
                        // table row and the second as the column.
                        reportGrid.Write(segmentResult.EigenVectors[i][j], decimals: 5, alignment: ReportGridAlignment.Right, styles: ReportGridCellStyles.AutoFit);
                    }
                    reportGrid.LineFeed();
                }
            }
        }

        /// <summary>
        /// Writes the comparison table with one column per segment label, in provider.SegmentLabels
        /// order. The header row and every data row use that same order, so the values line up
        /// under their segment names. Each label must be a key in segmentResults.
        /// </summary>
        private static void WriteSegmentedReport(IReportGrid reportGrid, IDictionary<string, KeyDriverAnalysisSegmentResult> segmentResults, IKeyDriverAnalysisDataProvider provider)
        {
            // Characteristics
            reportGrid.LineFeed();
            // Skips the first column so the segment names sit above the value columns and not
            // above the row labels.
            reportGrid.NextColumn();
            foreach (var segment in provider.SegmentLabels)
            {
                reportGrid.Write(segment.ToFriendlyLabel());
            }
            // Sample size
            reportGrid.LineFeed();
            reportGrid.Write("Sample Size", styles: ReportGridCellStyles.AutoFit);
            foreach (var segment in provider.SegmentLabels)
            {
                // Each value is looked up by label, not by the dictionary's enumeration order,
                // which keeps the values under the headers written above.
                reportGrid.Write(segmentResults[segment].DVSampleSize, decimals: 0, alignment: ReportGridAlignment.Right);
            }
            reportGrid.LineFeed();
            if (provider.UsingWeighting)
            {
                reportGrid.Write("Weighted Sample Size", styles: ReportGridCellStyles.AutoFit);
                foreach (var segment in provider.SegmentLabels)
                {
                    reportGrid.Write(segmentResults[segment].DVWeightedSampleSize, decimals: 0, alignment: ReportGridAlignment.Right);
                }
                reportGrid.LineFeed();
            }

            // R-Square
            reportGrid.Write("R-Square", styles: ReportGridCellStyles.AutoFit);
            foreach (var segment in provider.SegmentLabels)
            {
                reportGrid.Write(segmentResults[segment].RSquared, decimals: 5, alignment: ReportGridAlignment.Right);
            }
            // Two line feeds leave one blank row before the weights section.
            reportGrid.LineFeed(2);

            // Importance weights
            reportGrid.Write("Importance Weights (Raw)", styles: ReportGridCellStyles.TopBorder, fontStyle: ReportGridFontStyles.Bold);
            reportGrid.LineFeed(2);
            // The weights tables repeat only the "Variable" header; the segment names are read
            // from the header row at the top of the block.
            reportGrid.Write("Variable", styles: ReportGridCellStyles.AutoFit);
            reportGrid.LineFeed();
            for (int i = 0; i < provider.IndependentVariableLabels.Count; i++)
            {
                reportGrid.Write(provider.IndependentVariableLabels[i], styles: ReportGridCellStyles.AutoFit);
                // Raw weights for each segment
                foreach (var segment in provider.SegmentLabels)
                {
                    reportGrid.Write(segmentResults[segment].RawWeights[i], decimals: 5, alignment: ReportGridAlignment.Right, styles: ReportGridCellStyles.AutoFit);
                }
                reportGrid.LineFeed();
            }

            reportGrid.LineFeed();
            reportGrid.Write("Importance Weights (Normalized)", styles: ReportGridCellStyles.TopBorder, fontStyle: ReportGridFontStyles.Bold);
            reportGrid.LineFeed(2);
            reportGrid.Write("Variable", styles: ReportGridCellStyles.AutoFit);
            reportGrid.LineFeed();
            for (int i = 0; i < provider.IndependentVariableLabels.Count; i++)
            {
                reportGrid.Write(provider.IndependentVariableLabels[i], styles: ReportGridCellStyles.AutoFit);
                // Normalized weights for each segment
                foreach (var segment in provider.SegmentLabels)
                {
                    reportGrid.Write(segmentResults[segment].NormalizedWeights[i], decimals: 5, alignment: ReportGridAlignment.Right, styles: ReportGridCellStyles.AutoFit);
                }
                reportGrid.LineFeed();
            }

            reportGrid.LineFeed();
            // Unlike the single-segment report, this table is always written, whatever the
            // correlation setting.
            reportGrid.Write("Variance Inflation Factors", styles: ReportGridCellStyles.TopBorder, fontStyle: ReportGridFontStyles.Bold);
            reportGrid.LineFeed(2);
            reportGrid.Write("Variable", styles: ReportGridCellStyles.AutoFit);
            reportGrid.LineFeed();
            for (int i = 0; i < provider.IndependentVariableLabels.Count; i++)
            {
                reportGrid.Write(provider.IndependentVariableLabels[i], styles: ReportGridCellStyles.AutoFit);
                // VIFs for each segment
                foreach (var segment in provider.SegmentLabels)
                {
                    // A segment result without VIFs is written as "N/A" so the columns stay aligned.
                    var vifs = segmentResults[segment].VarianceInflationFactors;
                    if (vifs == null)
                    {
                        reportGrid.Write("N/A", alignment: ReportGridAlignment.Right, styles: ReportGridCellStyles.AutoFit);
                    }
                    else
                    {
                        reportGrid.Write(vifs[i], decimals: 5, alignment: ReportGridAlignment.Right, styles: ReportGridCellStyles.AutoFit);
                    }
                }
                reportGrid.LineFeed();
            }

            reportGrid.LineFeed();
        }

        /// <summary>
        /// Adds a Data tab with one row per respondent. The columns are ID, dependent variable,
        /// each independent variable and, when segmented, one 0/1 flag column per segment.
        /// </summary>
        private static void WriteDataTab(IReportGrid reportGrid, IKeyDriverAnalysisDataProvider provider, bool reportSegments)
        {
            reportGrid.AddTab("Data");
            reportGrid.Write("Respondent", styles: ReportGridCellStyles.AutoFit);
            reportGrid.Write(provider.DependentVariableLabel, styles: ReportGridCellStyles.AutoFit);
            for (int i = 0; i < provider.IndependentVariableLabels.Count; i++)
            {
                reportGrid.Write(provider.IndependentVariableLabels[i], styles: ReportGridCellStyles.AutoFit);
            }
            if (reportSegments)
            {
                foreach (var segment in provider.SegmentLabels)
                {
                    // This label gets no header column. The row loop below drops the first flag of
                    // each respondent, so the columns line up when this label is the first entry
                    // of SegmentLabels.
                    if (segment == "TOTAL@INTERNAL")
                    {
                        continue;
                    }

                    reportGrid.Write(segment.ToFriendlyLabel(), styles: ReportGridCellStyles.AutoFit);
                }
            }
            reportGrid.LineFeed();
            for (int i = 0; i < provider.RespondentCount; i++)
            {
                // Blocks on the asynchronous respondent lookup, so the tab is written one
                // respondent at a time on the calling thread.
                var respondent = provider.GetRespondent(i).GetAwaiter().GetResult();
                reportGrid.Write(respondent.ID);
                var dv = respondent.DependentVariable;
                // A value exactly equal to double.Epsilon is the code's marker for a missing value
                // and is written as "N/A"; any other value, zero included, is written as is.
                if (dv == double.Epsilon)
                {
                    reportGrid.Write("N/A", alignment: ReportGridAlignment.Right);
                }
                else
                {
                    reportGrid.Write(dv, alignment: ReportGridAlignment.Right);
                }
                for (int j = 0; j < provider.IndependentVariableLabels.Count; j++)
                {
                    var iv = respondent.IndependentVariables[j];
                    if (iv == double.Epsilon)
                    {
                        reportGrid.Write("N/A", alignment: ReportGridAlignment.Right);
                    }
                    else
                    {
                        reportGrid.Write(iv, alignment: ReportGridAlignment.Right);
                    }
                }
                if (reportSegments)
                {
                    // Skips the first segment flag, to match the label left out of the header
                    // above. Each remaining flag becomes 1 when true and 0 when false.
                    foreach (var segment in respondent.Segments.Skip(1))
                    {
                        reportGrid.Write(segment ? 1 : 0, alignment: ReportGridAlignment.Right);
                    }
                }
                reportGrid.LineFeed();
            }
        }

        /// <summary>
        /// Writes the Settings tab from the settings object plus the seed and run times of one
        /// result. With bootstrapping, the sample count and seed are shown. Without it, the
        /// correlation and eigen options are shown instead, so those two options never appear while
        /// bootstrapping.
        /// </summary>
        private static void WriteSettingsTab(IReportGrid reportGrid, KeyDriverAnalysisResult results, IKeyDriverAnalysisSettings settings)
        {
            reportGrid.AddTab("Settings");
            reportGrid.Write("Using bootstrap samples", styles: ReportGridCellStyles.AutoFit);
            reportGrid.Write(settings.UseBootstrapSampling ? "Yes" : "No", alignment: ReportGridAlignment.Right);
            reportGrid.LineFeed();
            if (settings.UseBootstrapSampling)
            {
                reportGrid.Write("Number of samples", styles: ReportGridCellStyles.AutoFit);
                reportGrid.Write(settings.BootstrapSampleCount, alignment: ReportGridAlignment.Right);
                reportGrid.LineFeed();
                // Bootstrapping information
                reportGrid.Write("Random number seed", styles: ReportGridCellStyles.AutoFit);
                reportGrid.Write(results.RandomSeedUsed, alignment: ReportGridAlignment.Right);
                reportGrid.LineFeed();
            }
            else
            {
                reportGrid.Write("Report correlations", styles: ReportGridCellStyles.AutoFit);
                reportGrid.Write(settings.ReportCorrelations ? "Yes" : "No", alignment: ReportGridAlignment.Right);
                reportGrid.LineFeed();
                reportGrid.Write("Random eigenvectors and eigenvalues", styles: ReportGridCellStyles.AutoFit);
                reportGrid.Write(settings.ReportEigens ? "Yes" : "No", alignment: ReportGridAlignment.Right);
                reportGrid.LineFeed();
            }

            var runTime = results.EndTime - results.StartTime;
            // A run shorter than five seconds shows only its end time. Longer runs show start and
            // finish, and the finish cell carries the duration. For example, a run of two minutes
            // gets both rows, with the friendly duration text appended in brackets.
            if (runTime.TotalSeconds < 5)
            {
                reportGrid.Write("Time", styles: ReportGridCellStyles.AutoFit);
                // The date and time text is prefixed with an apostrophe and written with short
                // culture-dependent formats, as in the title.
                reportGrid.Write("'" + results.EndTime.ToShortDateString() + " " + results.EndTime.ToShortTimeString(), styles: ReportGridCellStyles.AutoFit);
                reportGrid.LineFeed();
            }
            else
            {
                reportGrid.Write("Start Time", styles: ReportGridCellStyles.AutoFit);
                reportGrid.Write("'" + results.StartTime.ToShortDateString() + " " + results.StartTime.ToShortTimeString(), styles: ReportGridCellStyles.AutoFit);
                reportGrid.LineFeed();
                reportGrid.Write("Finish Time", styles: ReportGridCellStyles.AutoFit);
                reportGrid.Write("'" + results.EndTime.ToShortDateString() + " " + results.EndTime.ToShortTimeString() + " (" + runTime.ToFriendlyTimeString() + ")", styles: ReportGridCellStyles.AutoFit);
                reportGrid.LineFeed();
            }
        }

        /// <summary>
        /// Picks a warning color for the bootstrap success rate, where 0 to 1 stands for 0% to
        /// 100%. Null means no color, and the caller only reaches this with rates below 1.
        /// </summary>
        private static Color? SuccessRateToColor(double rate)
        {
            // The checks run in ascending order. Below 0.5 is Red, 0.5 up to 0.75 is DarkOrange,
            // and 0.75 up to 0.9 is Goldenrod. For example, 0.6 fails the first test and passes
            // the second, giving DarkOrange, while 0.95 falls through to null.
            return rate < 0.5d ? ((Color?)Color.Red) : rate < 0.75 ? ((Color?)Color.DarkOrange) : rate < 0.9 ? ((Color?)Color.Goldenrod) : null;
        }
    }
}
