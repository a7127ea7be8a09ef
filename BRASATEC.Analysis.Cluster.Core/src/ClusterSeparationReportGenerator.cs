using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Shared.ReportGrid.Abstractions;

namespace BRASATEC.Analysis.Cluster.Core
{
    // Writes the between-cluster separation tab of the cluster report: one separation table per
    // group solution.
    public static class ClusterSeparationReportGenerator
    {
        // The plain-language explanation printed at the top of the separation tab. Four lines,
        // each a self-contained statement, so the user is never left decoding the column headers.
        private static readonly string[] ExplanationLines = new string[]
        {
            "How far apart the clusters are, relative to their own spread.",
            "R is the separation along the line joining two clusters (R > 2 means a density valley exists between them).",
            "S is the separation in the full variable space (S > 1 means the clusters stand apart as distinct groups).",
            "Mahalanobis is the best-case separation a model-based method could exploit.",
        };

        /// <summary>
        /// Writes the cluster separation tab for a single group solution.
        /// </summary>
        public static void WriteSeparationTab(IReportGrid reportGrid, IClusteringDataProvider provider,
            GroupMembership membership, int groupCount)
        {
            // Wraps one solution as single-element lists so a lone solution gets exactly the same
            // tab layout, headline rows and empty-solution note as a batch.
            WriteSeparationTab(reportGrid, provider, new[] { groupCount },
                new GroupMembership[] { membership });
        }

        /// <summary>
        /// Writes the "Cluster Separation" tab with one table per group solution, each headed
        /// "3 Group Solution", "4 Group Solution", and so on.
        /// <para>
        /// The three distance measures compare the clusters themselves, so the membership is only
        /// used to form the clusters. Solutions with fewer than two non-empty clusters are named
        /// in a note instead of getting a table.
        /// </para>
        /// </summary>
        public static void WriteSeparationTab(IReportGrid reportGrid, IClusteringDataProvider provider,
            IReadOnlyList<int> groupCounts, IReadOnlyList<GroupMembership> memberships)
        {
            if (reportGrid == null) throw new ArgumentNullException(nameof(reportGrid));
            if (provider == null) throw new ArgumentNullException(nameof(provider));
            if (groupCounts == null) throw new ArgumentNullException(nameof(groupCounts));
            if (memberships == null) throw new ArgumentNullException(nameof(memberships));

            var computed = new List<(int GroupCount, ClusterSeparationResult Result)>();
            var undefined = new List<int>();
            // Pairs solutions by index; if the two lists differ in length, the extra entries in
            // the longer one are ignored rather than rejected.
            int solutionCount = Math.Min(groupCounts.Count, memberships.Count);
            for (int g = 0; g < solutionCount; g++)
            {
                // The group count is passed alongside the membership so empty clusters still count
                // toward the solution; HasPairs is false when fewer than two clusters have
                // members.
                var result = ClusterSeparation.Compute(provider, memberships[g], groupCounts[g]);
                if (result.HasPairs)
                {
                    computed.Add((groupCounts[g], result));
                }
                else
                {
                    // No pair of clusters to compare; the solution is named in a note below so
                    // it never silently goes missing from the output.
                    undefined.Add(groupCounts[g]);
                }
            }

            // No solution yields a pair, and a tab that never gets a row is better omitted than
            // shown empty.
            if (computed.Count == 0) return;

            // The tab is created only after every solution has been computed, so a run where no
            // solution has a pair leaves no trace in the report.
            reportGrid.AddTab("Cluster Separation");
            reportGrid.Write("Cluster Separation", ReportGridContentType.String,
                styles: ReportGridCellStyles.Title,
                fontStyles: ReportGridFontStyles.Bold);
            reportGrid.LineFeed(2);

            foreach (var line in ExplanationLines)
            {
                reportGrid.Write(line, ReportGridContentType.String, styles: ReportGridCellStyles.None);
                reportGrid.LineFeed(1);
            }
            reportGrid.LineFeed(1);

            if (undefined.Count > 0)
            {
                // Singular and plural phrasing, e.g. "The 2 group solution is" versus "The 2, 3
                // group solutions are".
                string names = undefined.Count == 1
                    ? $"The {undefined[0]} group solution is"
                    : "The " + string.Join(", ", undefined) + " group solutions are";
                reportGrid.Write(names + " not shown below: fewer than two of its groups have members, so " +
                                 "there is no pair of clusters to separate.", ReportGridContentType.String);
                reportGrid.LineFeed(2);
            }

            foreach (var (groupCount, result) in computed)
            {
                reportGrid.Write($"{groupCount} Group Solution", ReportGridContentType.String,
                    fontStyles: ReportGridFontStyles.Bold);
                reportGrid.LineFeed(1);

                // Headline statistics precede the pair table so each solution's summary reads
                // before its detail rows.
                WriteHeadline(reportGrid, "Variables (dimensions)", result.Dimensions);
                WriteHeadline(reportGrid, "Typical cluster radius", result.ClusterRadius);
                WriteHeadline(reportGrid, "Median full-space separation (S)", result.MedianFullSpaceSeparation);
                WriteHeadline(reportGrid, "Median connecting-axis separation (R)", result.MedianAxisSeparationRatio);
                WriteHeadline(reportGrid, "Median Mahalanobis distance", result.MedianMahalanobisDistance);

                reportGrid.Write("Cluster A", ReportGridContentType.String);
                reportGrid.Write("Cluster B", ReportGridContentType.String);
                reportGrid.Write("Centroid distance", ReportGridContentType.String);
                reportGrid.Write("R (axis)", ReportGridContentType.String);
                reportGrid.Write("S (full-space)", ReportGridContentType.String);
                reportGrid.Write("Mahalanobis", ReportGridContentType.String);
                reportGrid.LineFeed(1);

                foreach (var pair in result.Pairs)
                {
                    // Cluster indices are zero-based internally and shown one-based, matching the
                    // numbering on the individual group solution tabs.
                    reportGrid.Write(pair.ClusterA + 1, ReportGridContentType.String,
                        alignment: ReportGridAlignment.Right);
                    reportGrid.Write(pair.ClusterB + 1, ReportGridContentType.String,
                        alignment: ReportGridAlignment.Right);
                    reportGrid.Write(pair.CentroidDistance, ReportGridContentType.String,
                        alignment: ReportGridAlignment.Right);
                    reportGrid.Write(pair.AxisSeparationRatio, ReportGridContentType.String,
                        alignment: ReportGridAlignment.Right);
                    reportGrid.Write(pair.FullSpaceSeparation, ReportGridContentType.String,
                        alignment: ReportGridAlignment.Right);
                    reportGrid.Write(pair.MahalanobisDistance, ReportGridContentType.String,
                        alignment: ReportGridAlignment.Right);
                    reportGrid.LineFeed(1);
                }
                reportGrid.LineFeed(1);
            }
        }

        // One "label | value" row of headline statistics above a solution's pair table.
        private static void WriteHeadline(IReportGrid reportGrid, string label, double value)
        {
            reportGrid.Write(label, ReportGridContentType.String);
            reportGrid.Write(value, ReportGridContentType.String,
                alignment: ReportGridAlignment.Right);
            reportGrid.LineFeed(1);
        }

        /// <summary>
        /// Integer overload so the dimension count is written as a whole number rather than through
        /// the double overload.
        /// </summary>
        private static void WriteHeadline(IReportGrid reportGrid, string label, int value)
        {
            reportGrid.Write(label, ReportGridContentType.String);
            reportGrid.Write(value, ReportGridContentType.String,
                alignment: ReportGridAlignment.Right);
            reportGrid.LineFeed(1);
        }
    }
}
