using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BRASATEC.Data.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.ReportGrid.Abstractions;

namespace BRASATEC.Analysis.Cluster.Core
{
    /// <summary>
    /// Only a data holder, so it is left out of coverage; it carries no logic to test.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class BatchClusterResults
    {
        /// <summary>
        /// Keyed by the number of groups in each solution; a caller that runs several group counts
        /// looks each one up here.
        /// </summary>
        public IDictionary<int, ClusterResults> ResultsByGroupCount { get; set; } = null!;
    }

    /// <summary>
    /// Locates the categorical basis variables, for the places that have to act on them
    /// before they reach the engine.
    /// </summary>
    public static class ClusterCategoricalVariables
    {
        /// <summary>
        /// The labels of the provider's categorical basis variables, or an empty list when
        /// the variables are unclassified.
        /// </summary>
        public static IReadOnlyList<string> Collect(IClusteringDataProvider? provider)
        {
            // A fresh list on every call, so callers may keep or change it without affecting later
            // calls.
            List<string> labels = new List<string>();
            // With no variable information there is nothing to classify, so nothing is reported as
            // categorical rather than guessing.
            if (provider?.VariableInfo == null)
            {
                return labels;
            }

            // Indexes VariableInfo and VariableLabels by the same position, so the two lists must
            // describe the variables in the same order.
            for (int variable = 0; variable < provider.VariableInfo.Count; variable++)
            {
                if (provider.VariableInfo[variable].VariableType == VariableType.Categorical)
                {
                    // A label list that is missing or shorter than the variable list falls back to
                    // a one-based name, e.g. the third variable becomes "Variable 3".
                    labels.Add(provider.VariableLabels != null && variable < provider.VariableLabels.Count
                        ? provider.VariableLabels[variable]
                        : $"Variable {variable + 1}");
                }
            }

            return labels;
        }

        private static string DescribeVariables(IReadOnlyList<string>? categoricalVariableLabels)
        {
            string names = string.Join(", ", categoricalVariableLabels ?? Array.Empty<string>());
            // Picks singular or plural wording from the count; a null list gives an empty name
            // list and the plural form.
            return categoricalVariableLabels?.Count == 1 ? $"The categorical basis variable {names} was" : $"The categorical basis variables {names} were";
        }

        /// <summary>
        /// Records, where it is read, that this method does not treat the categorical basis
        /// variables as categories.
        /// Nothing records it at the output: what was done to the data leaves no trace once
        /// it has been adjusted.
        /// </summary>
        public static void WriteTreatedAsContinuousNote(IReportGrid reportGrid, IReadOnlyList<string> categoricalVariableLabels)
        {
            // The grid is checked before the labels so a missing grid is always an error, even
            // when there would be nothing to write.
            if (reportGrid == null)
            {
                throw new ArgumentNullException(nameof(reportGrid));
            }
            // An empty or null list writes nothing, so callers can pass the result of Collect
            // straight in without checking it.
            if (categoricalVariableLabels == null || categoricalVariableLabels.Count == 0)
            {
                return;
            }

            reportGrid.Write(
                "Note: this method measures the distance between records, so every basis variable is treated as continuous. " +
                DescribeVariables(categoricalVariableLabels) + " clustered on the numeric codes, which reads those codes as evenly " +
                "spaced and ordered. Latent class clustering models a categorical variable as categories instead.",
                ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Underline);
            // Two line feeds leave a blank line between the note and whatever the report writes
            // next.
            reportGrid.LineFeed(2);
        }
    }

    /// <summary>
    /// Applies centering / standardization to the clustering variables before they reach
    /// the engine.
    ///
    /// Euclidean distance is scale-dependent: a 0-100 variable carries ~100x the weight of a
    /// 0-1 variable, so distances (and the resulting clusters) are driven by whichever
    /// variables have the largest numeric range rather than by their relative importance.
    /// Standardizing (z-score: subtract the sample mean, divide by the sample standard
    /// deviation) puts every variable on an equal footing, so all contribute comparably.
    ///
    /// This is deliberately presentation/engine independent: it functionally recomputes the
    /// provider rather than mutating input data in place, and leaves the engines themselves
    /// untouched.
    /// </summary>
    public static class ClusterDataAdjuster
    {
        /// <summary>
        /// Returns a provider whose variables have been adjusted according to
        /// <paramref name="settings"/>. When no adjustment would apply (null settings, or
        /// flags that are all off), the incoming provider is returned unmodified.
        /// </summary>
        /// <param name="treatCategoricalAsContinuous">
        /// When the caller has not gone through a screen where the user could say how each
        /// basis variable was measured, this treats every categorical variable as continuous.
        /// A location inside the program may not ask the statistician a question that has no
        /// answer.
        /// </param>
        public static IClusteringDataProvider Adjust(
            IClusteringDataProvider provider,
            IClusterDataAdjustmentSettings? settings,
            bool treatCategoricalAsContinuous = false)
        {
            // A missing provider is an error rather than an empty result, because callers use the
            // returned provider in its place.
            if (provider == null)
            {
                throw new ArgumentNullException(nameof(provider));
            }

            // An empty provider has no first record to read the variable count from, so it must
            // return before provider[0] below.
            if (provider.Count == 0 || (settings == null && !treatCategoricalAsContinuous))
            {
                return provider;
            }

            int recordCount = provider.Count;
            // The first record fixes the variable count; every record is assumed to have at least
            // this many values.
            int variableCount = provider[0].Variables.Length;

            // Resolve, per variable, whether it is "clusterable" (numeric & continuous) and
            // therefore eligible for the distance-based adjustments below. Categorical/
            // ordinal codes are carried through untouched to avoid nonsensical results.
            bool[] applyAdjust = new bool[variableCount];
            // The per-variable flags are all sized to the first record's width; VariableInfo and
            // the adjustment list may be shorter or longer.
            bool[] standardize = new bool[variableCount];
            bool[] center = new bool[variableCount];
            bool[] treatAsContinuous = new bool[variableCount];
            IReadOnlyList<ClusterVariableAdjustment>? adjustments = settings?.VariableAdjustments;
            bool anyAdjustment = false;
            bool anyTypeOverride = false;

            for (int variable = 0; variable < variableCount; variable++)
            {
                // A variable with no type information is taken as continuous, so untyped data is
                // adjusted as before.
                bool clusterable = provider.VariableInfo == null || variable >= provider.VariableInfo.Count
                    ? true
                    : provider.VariableInfo[variable].VariableType == VariableType.Continuous;
                // A shorter adjustment list leaves the trailing variables with no adjustment, not
                // an error.
                ClusterVariableAdjustment? adjustment = adjustments != null && variable < adjustments.Count ? adjustments[variable] : null;

                // Only a non-continuous variable can be overridden; a continuous one already
                // counts as clusterable and needs no override.
                treatAsContinuous[variable] = !clusterable && (treatCategoricalAsContinuous || adjustment?.TreatAsContinuous == true);
                // A type override alone forces a new provider, even with no numeric change, so the
                // reported type becomes continuous.
                anyTypeOverride |= treatAsContinuous[variable];

                // A categorical variable not overridden stays carried through untouched.
                applyAdjust[variable] = clusterable || treatAsContinuous[variable];

                // Settings on a categorical variable that was not overridden are ignored, so its
                // codes are never shifted or scaled.
                if (applyAdjust[variable] && adjustment != null)
                {
                    standardize[variable] = adjustment.Standardize;
                    center[variable] = adjustment.Center;
                    anyAdjustment |= standardize[variable] || center[variable];
                }
            }

            bool anyRowCenter = settings?.RowCenter == true;
            if (!anyAdjustment && !anyRowCenter && !anyTypeOverride)
            {
                // Nothing to change; reuse the original instance.
                return provider;
            }

            // 1) Per-variable column sums (Sum and Sum of Squares, for the sample variance
            //    via the computational formula). Skipped columns keep fill values that are
            //    never read, since standardize and center gate every use of them below.
            double[] sums = new double[variableCount];
            // Despite its name this array holds the standard deviation, the square root of the
            // sample variance.
            double[] variances = new double[variableCount];
            for (int variable = 0; variable < variableCount; variable++)
            {
                if (standardize[variable] || center[variable])
                {
                    double sum = 0;
                    double sumOfSquares = 0;
                    for (int record = 0; record < recordCount; record++)
                    {
                        double value = provider[record].Variables[variable];
                        sum += value;
                        sumOfSquares += value * value;
                    }

                    // Holds the column mean, not the sum, from here on; both centering and
                    // standardizing subtract it.
                    sums[variable] = sum / recordCount;
                    // With a single record the sample variance is undefined (n - 1 = 0), so the
                    // deviation stays 0 and the value becomes 0 below.
                    if (standardize[variable] && recordCount > 1)
                    {
                        // Computational formula: for values 1, 2, 3, sum 6 and sum of squares 14
                        // give (14 - 36/3) / 2 = 1.
                        double sampleVariance = (sumOfSquares - sum * sum / recordCount) / (recordCount - 1);

                        // Rounding can leave a tiny negative variance for a constant column; it is
                        // clamped to a deviation of 0 rather than taking the root of a negative.
                        variances[variable] = sampleVariance > 0 ? Math.Sqrt(sampleVariance) : 0;
                    }
                }
            }

            // 2) Build the adjusted copy.
            ClusterDataRecord[] adjusted = new ClusterDataRecord[recordCount];
            // Each record gets a new array, so the incoming provider's data are never changed.
            for (int record = 0; record < recordCount; record++)
            {
                double[] source = provider[record].Variables;
                double[] row = new double[variableCount];
                for (int variable = 0; variable < variableCount; variable++)
                {
                    double value = source[variable];
                    if (standardize[variable])
                    {
                        // Standardizing includes centering, so it takes precedence over Center. A
                        // column with zero deviation becomes all zeros, since every value equals
                        // the mean.
                        value = variances[variable] != 0 ? (value - sums[variable]) / variances[variable] : 0;
                    }
                    else if (center[variable])
                    {
                        value -= sums[variable];
                    }

                    // Categorical/skipped variables pass through untouched.
                    row[variable] = value;
                }

                /// <summary>
                /// Record IDs are kept, so memberships computed on the adjusted data still line up
                /// with the original records.
                /// </summary>
                adjusted[record] = new ClusterDataRecord(provider[record].ID, row);
            }

            // 3) Optional row (record) centering: subtract the mean of the clusterable
            //    variables from each record's own values across those variables.
            if (anyRowCenter)
            {
                // Row centering counts only the clusterable or overridden variables, so a
                // categorical code left as it is never shifts the row mean.
                int clusterableCount = 0;
                for (int variable = 0; variable < variableCount; variable++)
                {
                    if (applyAdjust[variable])
                    {
                        clusterableCount++;
                    }
                }

                // With no clusterable variable there is no mean to take, and skipping avoids
                // dividing by zero.
                if (clusterableCount > 0)
                {
                    foreach (ClusterDataRecord record in adjusted)
                    {
                        // Changes the values in place; this array belongs to the new copy built
                        // above, not to the source provider.
                        double[] variables = record.Variables;
                        double rowSum = 0;
                        for (int variable = 0; variable < variableCount; variable++)
                        {
                            if (applyAdjust[variable])
                            {
                                rowSum += variables[variable];
                            }
                        }

                        // Row centering runs after the column adjustments, so it uses the
                        // standardized values. For a row 2, 4, 6 the mean is 4, leaving -2, 0, 2.
                        double rowMean = rowSum / clusterableCount;
                        for (int variable = 0; variable < variableCount; variable++)
                        {
                            if (applyAdjust[variable])
                            {
                                variables[variable] -= rowMean;
                            }
                        }
                    }
                }
            }

            // Labels are shared with the source, and the variable information is copied only when
            // a type was overridden.
            return new ClusteringDataProvider(adjusted)
            {
                VariableLabels = provider.VariableLabels,
                VariableInfo = BuildVariableInfo(provider.VariableInfo, treatAsContinuous, anyTypeOverride)
            };
        }

        /// <summary>
        /// Returns the source list itself when nothing was overridden, so the result may be the
        /// same list the caller passed in.
        /// </summary>
        private static IList<ClusterVariableInfo>? BuildVariableInfo(IList<ClusterVariableInfo>? source, bool[] treatAsContinuousOverride, bool anyTypeOverride)
        {
            if (!anyTypeOverride || source == null)
            {
                return source;
            }

            // Builds a new array rather than editing the source list, so the incoming provider's
            // information keeps its original types.
            ClusterVariableInfo[] copy = new ClusterVariableInfo[source.Count];
            for (int index = 0; index < source.Count; index++)
            {
                // An overridden variable is reported as continuous so later steps treat it like
                // one; every other entry is reused as it is.
                copy[index] = index < treatAsContinuousOverride.Length && treatAsContinuousOverride[index]
                    ? new ClusterVariableInfo(VariableType.Continuous, 0)
                    : source[index];
            }

            return copy;
        }
    }

    /// <summary>
    /// A data holder left out of coverage; it has no branching of its own.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ClusterDataRecord
    {
        public string ID { get; }

        public double[] Variables { get; }

        public ClusterDataRecord(string id, IList<double> variables)
        {
            ID = id;
            // Variables is taken from the given list through AsArray, so later changes to the
            // record's values go through this array.
            Variables = variables.AsArray();
        }
    }

    /// <summary>
    /// Shared "Reproducibility" tab for the iterative clusterers that compute
    /// reproducibility across replications. Renders the pairwise solution tables in a
    /// dedicated tab with engine-agnostic labels.
    /// </summary>
    public static class ClusterReproducibilityReportGenerator
    {
        /// <summary>
        /// Adds a "Reproducibility" tab with the pairwise reproducibility table for a
        /// single solution. Does nothing when reproducibility was not computed (a single
        /// replication), so no empty tab is created.
        /// </summary>
        public static void WriteReproducibilityTab(IReportGrid reportGrid, int groupCount, ReplicationReproducibility reproducibility)
        {
            // Wraps one solution as a list of one, so the single and batch cases render through
            // the same code and share the same rules.
            WriteReproducibilityTab(reportGrid, new[] { groupCount }, new[] { reproducibility });
        }

        /// <summary>
        /// Adds a single "Reproducibility" tab containing the pairwise reproducibility
        /// table for every solution whose replications were compared (those run with more
        /// than one replication). Does nothing when no solution has reproducibility, so no
        /// empty tab is created.
        /// </summary>
        public static void WriteReproducibilityTab(IReportGrid reportGrid, IReadOnlyList<int> groupCounts, IReadOnlyList<ReplicationReproducibility> reproducibilities)
        {
            if (reportGrid == null)
            {
                throw new ArgumentNullException(nameof(reportGrid));
            }
            if (groupCounts == null)
            {
                throw new ArgumentNullException(nameof(groupCounts));
            }
            if (reproducibilities == null)
            {
                throw new ArgumentNullException(nameof(reproducibilities));
            }

            List<(int GroupCount, ReplicationReproducibility Reproducibility)> solutions = new List<(int GroupCount, ReplicationReproducibility Reproducibility)>();
            // Lists of unequal length are paired only up to the shorter one; any extra entries are
            // ignored.
            int count = Math.Min(groupCounts.Count, reproducibilities.Count);
            for (int index = 0; index < count; index++)
            {
                ReplicationReproducibility reproducibility = reproducibilities[index];
                // A null entry or a single replication has nothing to compare, so that solution is
                // left out of the tab.
                if (reproducibility != null && reproducibility.ReplicationCount > 1)
                {
                    solutions.Add((groupCounts[index], reproducibility));
                }
            }

            // Returning before AddTab keeps an empty Reproducibility tab from being created.
            if (solutions.Count == 0)
            {
                return;
            }

            reportGrid.AddTab("Reproducibility");
            reportGrid.Write("Pairwise Reproducibility of Replicates", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Header, null, ReportGridFontStyles.Bold);
            reportGrid.LineFeed(2);

            // Explain, once, what these tables mean before the first grid appears.
            foreach (string line in ExplanationLines)
            {
                reportGrid.Write(line, ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Default);
                reportGrid.LineFeed(1);
            }

            reportGrid.LineFeed(1);

            // Solutions are written in the order given, each followed by a blank line.
            foreach ((int groupCount, ReplicationReproducibility reproducibility) in solutions)
            {
                WriteSolution(reportGrid, groupCount, reproducibility);
                reportGrid.LineFeed(2);
            }
        }

        /// <summary>
        /// Expects Pairwise to be at least n by n and Averages to have at least n entries, where n
        /// is ReplicationCount.
        /// </summary>
        private static void WriteSolution(IReportGrid reportGrid, int groupCount, ReplicationReproducibility reproducibility)
        {
            int n = reproducibility.ReplicationCount;

            reportGrid.Write($"{groupCount} Group Solution", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Underline, null, ReportGridFontStyles.Bold);
            reportGrid.LineFeed(1);

            // Header row: replication number
            reportGrid.Write("Replication", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Underline);
            // Columns are numbered from 1 for display, while indexing stays zero-based.
            for (int rep = 0; rep < n; rep++)
            {
                reportGrid.Write(rep + 1, ReportGridContentType.Text, null, ReportGridAlignment.Center, ReportGridCellStyles.Underline);
            }
            reportGrid.LineFeed(1);

            // Data rows: row replication number, then the pairwise agreement percentages
            for (int rowRep = 0; rowRep < n; rowRep++)
            {
                reportGrid.Write(rowRep + 1, ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Underline);
                for (int colRep = 0; colRep < n; colRep++)
                {
                    // The diagonal is a replication compared with itself, which is always
                    // identical, so a dash is shown instead of 100.
                    if (rowRep == colRep)
                    {
                        reportGrid.Write("-----", ReportGridContentType.Text, null, ReportGridAlignment.Center, ReportGridCellStyles.Underline);
                    }
                    else
                    {
                        // Agreement is stored as a fraction and shown as a percentage to one
                        // decimal, e.g. 0.873 shows as 87.3.
                        reportGrid.Write(reproducibility.Pairwise[rowRep][colRep] * 100.0, ReportGridContentType.Text, 1, ReportGridAlignment.Center, ReportGridCellStyles.Underline);
                    }
                }

                reportGrid.LineFeed(1);
            }

            // Average row
            reportGrid.Write("Avg", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Underline, null, ReportGridFontStyles.Bold);
            for (int rep = 0; rep < n; rep++)
            {
                reportGrid.Write(reproducibility.Averages[rep] * 100.0, ReportGridContentType.Text, 1, ReportGridAlignment.Center, ReportGridCellStyles.Underline, null, ReportGridFontStyles.Bold);
            }

            reportGrid.LineFeed(1);

            int best = reproducibility.BestReplicationIndex;
            // An index outside the table, such as a negative "none" value, suppresses the
            // best-replication line rather than failing.
            if (best >= 0 && best < n)
            {
                string? label = LabelFor(reproducibility, best);
                double bestPercent = reproducibility.Averages[best] * 100.0;
                string bestLine = label == null
                    ? $"Replication {best + 1} has the best reproducibility ({bestPercent:F1}%)"
                    : $"Replication {best + 1} ({label}) has the best reproducibility ({bestPercent:F1}%)";
                reportGrid.LineFeed(1);
                reportGrid.Write(bestLine, ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Default, null, ReportGridFontStyles.Italic);
                reportGrid.LineFeed(1);
            }

            // The warning is written even when no best replication could be named.
            if (!reproducibility.MinimumGroupSizeMet)
            {
                reportGrid.Write("**Warning: No replication contains the minimum desired group size.", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Default, null, ReportGridFontStyles.Italic);
                reportGrid.LineFeed(1);
            }
        }

        /// <summary>
        /// Returns null for a missing label list or an index past its end, and the caller then
        /// writes the line without a label.
        /// </summary>
        private static string? LabelFor(ReplicationReproducibility reproducibility, int index)
        {
            string[]? labels = reproducibility.ReplicationLabels;
            return labels != null && index >= 0 && index < labels.Length ? labels[index] : null;
        }

        private static readonly string[] ExplanationLines = new string[]
        {
            "How consistently the replications of each solution reproduce one another's cluster assignments (100% = identical).",
            "Each cell is the agreement between two replications; \"Avg\" is a replication's average agreement with all the others.",
            "The replication with the highest average agreement is the most stable and is the one kept as the solution."
        };
    }
}
