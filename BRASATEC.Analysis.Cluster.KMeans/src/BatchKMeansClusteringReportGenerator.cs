/*
 * Writes a batch of k-means solutions, one per group count from the settings' minimum to its
 * maximum, into a report grid with several tabs. A summary tab gives each case's group under every
 * group count. Then one tab per group count lists each group's size and its per-variable values.
 * After those come an optional reproducibility tab, a tabulation tab, an optional separation tab
 * and a settings tab. Every section walks the same inclusive MinGroups..MaxGroups range and looks
 * each count up in ResultsByGroupCount, so a count with no stored result shows "N/A" or a note
 * instead of throwing. Calls follow the layout order: BeginWriting first, then tabs and rows, with
 * FinishedWriting last.
 */
using BRASATEC.Analysis.Cluster.Core;
using BRASATEC.Shared.ReportGrid.Abstractions;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace BRASATEC.Analysis.Cluster.KMeans
{
    public static class BatchKMeansClusteringReportGenerator
    {
        /// <summary>
        /// Throws ArgumentNullException for a null grid, results, provider or settings before
        /// anything is written. categoricalVariableLabels may be null and is handed unchanged to
        /// the categorical-variable note writer.
        /// </summary>
        public static void Generate(IReportGrid reportGrid, BatchClusterResults results, IClusteringDataProvider provider,
        IBatchKMeansSettings settings,
        IReadOnlyList<string> categoricalVariableLabels = null)
        {
            if (reportGrid == null)
            {
                throw new ArgumentNullException("reportGrid");
            }

            if (results == null)
            {
                throw new ArgumentNullException("results");
            }

            if (provider == null)
            {
                throw new ArgumentNullException("provider");
            }

            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            //grid
            reportGrid.BeginWriting(false);

            //openingTab
            reportGrid.AddTab("Summary");

            //openingTab0
            reportGrid.Write("k-Means Clustering (" + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + ")", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.BorderBottom, null, ReportGridFontStyles.Bold, null, null);
            reportGrid.LineFeed(2);

            ClusterCategoricalVariables.WriteTreatedAsContinuousNote(reportGrid, categoricalVariableLabels);

            //openingTab1
            reportGrid.Write("Cluster Membership", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Border, null, ReportGridFontStyles.Bold, null, null);
            reportGrid.LineFeed(1);

            //openingTab1header
            reportGrid.Write("ID", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
            // The header has one column per group count, in ascending order. For example, min 2
            // and max 4 gives "2 Groups", "3 Groups", "4 Groups". The per-case loop below must
            // walk the same range in the same order, or values land under the wrong heading.
            for (int groupCount = settings.MinGroups; groupCount <= settings.MaxGroups; groupCount++)
            {
                reportGrid.Write(string.Format("{0} Groups", groupCount), ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
            }
            reportGrid.LineFeed(1);

            //openingTabn
            for (int i = 0; i < provider.IDs.Count; i++)
            {
                //openingTabni0
                reportGrid.Write(provider.IDs[i], ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
                // Each case writes one cell per group count. Only successful runs are stored in
                // ResultsByGroupCount, so a count that failed is missing and writes "N/A". That
                // keeps the row the same width as the header and stops later columns from shifting
                // left.
                for (int j = settings.MinGroups; j <= settings.MaxGroups; j++)
                {
                    if (results.ResultsByGroupCount.TryGetValue(j, out ClusterResults clusterResults))
                    {
                        // This relies on Membership being indexed in the same order as
                        // provider.IDs, so case i's group is Membership[i]. Groups are stored
                        // zero-based and shown one-based, so a stored 0 prints as 1.
                        reportGrid.Write(clusterResults.Membership[i] + 1, ReportGridContentType.Text, null, ReportGridAlignment.Right, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
                    }
                    else
                    {
                        reportGrid.Write("N/A", ReportGridContentType.Text, null, ReportGridAlignment.Right, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
                    }
                }
                reportGrid.LineFeed(1);
            }

            // A tab is added for every count in the range, even one with no result, so a given
            // min/max always yields the same set of tabs.
            for (int groupCount = settings.MinGroups; groupCount <= settings.MaxGroups; groupCount++)
            {
                reportGrid.AddTab(string.Format("{0} Groups", groupCount));
                reportGrid.Write(string.Format("{0} Group Solution", groupCount), ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.BorderBottom, null, ReportGridFontStyles.Bold, null, null);
                reportGrid.LineFeed(2);

                // For a missing count the tab keeps its title and gets an italic note, and
                // continue skips the profile table and the empty-group note.
                if (!results.ResultsByGroupCount.TryGetValue(groupCount, out ClusterResults clusterResults))
                {
                    reportGrid.Write("No solution was produced for this number of groups.", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.NoBorders, null, ReportGridFontStyles.Italic, null, null);
                    continue;
                }

                reportGrid.Write("Cluster", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
                reportGrid.Write("Size", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
                foreach (var label in provider.VariableLabels)
                {
                    reportGrid.Write(label, ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.NoBorders, null, ReportGridFontStyles.Regular, null, null);
                }
                reportGrid.LineFeed(1);

                var emptyGroups = new List<int>();
                // Groups run 0 to groupCount - 1 and are printed as g + 1. Each value of
                // Clusters[g] goes in its own cell after the size. The row lines up under the
                // variable labels only if Clusters[g] holds one value per label, in label order.
                for (int g = 0; g < groupCount; g++)
                {
                    // The size comes from the membership, not from the cluster values. A zero size
                    // still writes its row, and the group's one-based number is kept for the note
                    // under the table.
                    int numObs = clusterResults.Membership.GetMembersOfGroup(g).Count;
                    if (numObs == 0)
                    {
                        emptyGroups.Add(g + 1);
                    }

                    reportGrid.Write(string.Format("{0}", g + 1), ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
                    reportGrid.Write(numObs, ReportGridContentType.Text, null, ReportGridAlignment.Right, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
                    foreach (double x in clusterResults.Clusters[g])
                    {
                        reportGrid.Write(x, ReportGridContentType.Text, null, ReportGridAlignment.Right, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
                    }
                    reportGrid.LineFeed(1);
                }

                // Runs after the whole table so the note sits beneath it. The note writes nothing
                // when the list is empty.
                WriteEmptyGroupNote(reportGrid, emptyGroups);
            }

            //reproducibility tab
            WriteReproducibilityTab(reportGrid, results, settings);

            //tabulation tab
            WriteTabulationTab(reportGrid, results, provider, settings);

            //separation tab
            WriteSeparationTab(reportGrid, results, provider, settings);

            //settings tab
            WriteSettingsTab(reportGrid, settings);

            reportGrid.FinishedWriting();
        }

        //k-means never forces a non-empty group, so a replication can come out with empty groups
        //an empty group's mean is computed over zero cases and is meaningless -- flag it rather
        //than silently presenting it among the result profiles
        private static void WriteEmptyGroupNote(IReportGrid reportGrid, List<int> emptyGroups)
        {
            if (emptyGroups.Count == 0)
            {
                return;
            }

            // Wording example: a list holding 3 gives "Group 3 has no members", and a list holding
            // 2 and 5 gives "Groups 2, 5 have no members".
            string groups = emptyGroups.Count == 1
                ? $"Group {emptyGroups[0]} has no members"
                : "Groups " + string.Join(", ", emptyGroups) + " have no members";

            reportGrid.LineFeed(1);
            reportGrid.Write("Note: " + groups + ". No replication of this solution filled every group, so its means are not a profile of anyone -- read this solution as having fewer groups than requested.",
                ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Border, null, ReportGridFontStyles.Italic, null, null);
            reportGrid.LineFeed(1);
        }

        private static void WriteReproducibilityTab(IReportGrid reportGrid, BatchClusterResults results, IBatchKMeansSettings settings)
        {
            // When ShowReproducibility is false no tab is added at all. BatchKMeansSettings
            // defaults this flag to true.
            if (!settings.ShowReproducibility)
            {
                return;
            }

            var groupCounts = new List<int>();
            var reproducibility = new List<ReplicationReproducibility>();
            // Builds two lists that are matched by index: groupCounts[k] belongs with
            // reproducibility[k]. A count with no result is dropped from both lists together so
            // the pairs stay aligned. For example, range 2..5 with 4 missing gives counts 2, 3, 5.
            for (int groupCount = settings.MinGroups; groupCount <= settings.MaxGroups; groupCount++)
            {
                if (results.ResultsByGroupCount.TryGetValue(groupCount, out ClusterResults clusterResults))
                {
                    groupCounts.Add(groupCount);
                    reproducibility.Add(clusterResults.Reproducibility);
                }
            }

            ClusterReproducibilityReportGenerator.WriteReproducibilityTab(reportGrid, groupCounts, reproducibility);
        }

        //tabulation of the solutions against each other: allows comparing different numbers of groups
        private static void WriteTabulationTab(IReportGrid reportGrid, BatchClusterResults results, IClusteringDataProvider provider, IBatchKMeansSettings settings)
        {
            (List<int> groupCounts, List<GroupMembership> solutions) = CollectSolutions(results, settings);
            // Unlike the reproducibility and separation tabs, this tab has no setting to switch it
            // off. The case count passed is taken from provider.IDs.Count.
            ClusterTabulationReportGenerator.WriteTabulationTab(reportGrid, groupCounts, solutions, provider.IDs.Count);
        }

        //which variables actually separate the groups of each solution
        private static void WriteSeparationTab(IReportGrid reportGrid, BatchClusterResults results, IClusteringDataProvider provider, IBatchKMeansSettings settings)
        {
            // ShowSeparationStatistics is not initialised in BatchKMeansSettings, so it is false
            // unless a caller sets it.
            if (!settings.ShowSeparationStatistics)
            {
                return;
            }

            (List<int> groupCounts, List<GroupMembership> solutions) = CollectSolutions(results, settings);
            ClusterSeparationReportGenerator.WriteSeparationTab(reportGrid, provider, groupCounts, solutions);
        }

        /// <summary>
        /// Returns group counts and their memberships as index-matched lists in ascending count
        /// order, skipping counts with no result. The tabulation and separation writers each call
        /// this and get their own fresh lists.
        /// </summary>
        private static (List<int> groupCounts, List<GroupMembership> solutions) CollectSolutions(BatchClusterResults results, IBatchKMeansSettings settings)
        {
            var groupCounts = new List<int>();
            var solutions = new List<GroupMembership>();
            for (int groupCount = settings.MinGroups; groupCount <= settings.MaxGroups; groupCount++)
            {
                if (results.ResultsByGroupCount.TryGetValue(groupCount, out ClusterResults clusterResults))
                {
                    groupCounts.Add(groupCount);
                    solutions.Add(clusterResults.Membership);
                }
            }

            return (groupCounts, solutions);
        }

        /// <summary>
        /// Echoes the batch inputs as entered. The random seed shown is the base value; each group
        /// count actually ran with the base plus its count, as built in ToKMeansSettings.
        /// </summary>
        private static void WriteSettingsTab(IReportGrid reportGrid, IBatchKMeansSettings settings)
        {
            reportGrid.AddTab("Settings");
            reportGrid.Write("Minimum number of groups", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
            reportGrid.Write(settings.MinGroups, ReportGridContentType.Text, null, ReportGridAlignment.Right, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
            reportGrid.LineFeed(1);
            reportGrid.Write("Maximum number of groups", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
            reportGrid.Write(settings.MaxGroups, ReportGridContentType.Text, null, ReportGridAlignment.Right, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
            reportGrid.LineFeed(1);
            reportGrid.Write("Replication count", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
            reportGrid.Write(settings.ReplicationCount, ReportGridContentType.Text, null, ReportGridAlignment.Right, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
            reportGrid.LineFeed(1);
            reportGrid.Write("Iteration count", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
            reportGrid.Write(settings.IterationCount, ReportGridContentType.Text, null, ReportGridAlignment.Right, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
            reportGrid.LineFeed(1);
            reportGrid.Write("Minimum group size", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
            reportGrid.Write(settings.MinimumGroupSize, ReportGridContentType.Text, null, ReportGridAlignment.Right, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
            reportGrid.LineFeed(1);
            reportGrid.Write("Outlier threshold", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
            reportGrid.Write(settings.OutlierThreshold, ReportGridContentType.Text, null, ReportGridAlignment.Right, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
            reportGrid.LineFeed(1);
            reportGrid.Write("Random seed", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
            reportGrid.Write(settings.RandomSeed, ReportGridContentType.Text, null, ReportGridAlignment.Right, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
            reportGrid.LineFeed(1);
        }
    }
}
