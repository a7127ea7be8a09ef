/*
 * Writes a batch of hierarchical clustering results into a report grid as a series of tabs.
 * Generate checks its inputs, then adds a Summary tab with each case's cluster membership, one tab
 * per requested group solution with sizes and per-variable values, a tabulation tab, an optional
 * separation tab and a Settings tab. Tabs appear in the order they are added, and all writing sits
 * between BeginWriting and FinishedWriting. A requested solution with no result prints "N/A"
 * instead of failing.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BRASATEC.Analysis.Cluster.Core;
using BRASATEC.Shared.ReportGrid.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Analysis.Cluster.Hierarchical
{
    public static class HierarchicalClusteringReportGenerator
    {
        /// <summary>
        /// The four leading arguments throw ArgumentNullException when null;
        /// categoricalVariableLabels may be null and is passed on unchanged.
        /// </summary>
        public static void Generate(IReportGrid reportGrid, BatchHierarchicalClusterResults results, IClusteringDataProvider provider, IHierarchicalSettings settings, IReadOnlyList<string> categoricalVariableLabels = null)
        {
            if (reportGrid == null)
                throw new ArgumentNullException(nameof(reportGrid));
            if (results == null)
                throw new ArgumentNullException(nameof(results));
            if (provider == null)
                throw new ArgumentNullException(nameof(provider));
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));

            reportGrid.BeginWriting(false);
            reportGrid.AddTab("Summary");
            // The title stamps the local date and time in the current culture's short formats.
            reportGrid.Write($"Hierarchical Clustering ({DateTime.Now.ToShortDateString()} {DateTime.Now.ToShortTimeString()})", ReportGridContentType.TEXT, null, ReportGridAlignment.LEFT, ReportGridCellStyles.ALTERNATE_ROW_BACKGROUND, null, ReportGridFontStyles.BOLD, null, null);
            reportGrid.LineFeed(2);

            ClusterCategoricalVariables.WriteTreatedAsContinuousNote(reportGrid, categoricalVariableLabels);

            reportGrid.Write("Cluster Membership", ReportGridContentType.TEXT, null, ReportGridAlignment.LEFT, ReportGridCellStyles.HEADER, null, ReportGridFontStyles.BOLD, null, null);
            reportGrid.LineFeed();
            reportGrid.Write("ID", ReportGridContentType.TEXT, null, ReportGridAlignment.LEFT, ReportGridCellStyles.HEADER, null, ReportGridFontStyles.REGULAR, null, null);
            // Adds one column per GroupSolutions entry in its given order, so a repeated entry
            // gives a repeated column.
            foreach (var solution in settings.GroupSolutions)
                reportGrid.Write($"{solution} Groups", ReportGridContentType.TEXT, null, ReportGridAlignment.LEFT, ReportGridCellStyles.HEADER, null, ReportGridFontStyles.REGULAR, null, null);
            reportGrid.LineFeed();
            // Rows follow provider.IDs, and the same position i indexes each result's Membership,
            // so both must list cases in the same order.
            for (int i = 0; i < provider.IDs.Count; i++)
            {
                reportGrid.Write(provider.IDs[i], ReportGridContentType.TEXT, null, ReportGridAlignment.LEFT, ReportGridCellStyles.HEADER, null, ReportGridFontStyles.REGULAR, null, null);
                foreach (var solution in settings.GroupSolutions)
                {
                    // Membership holds zero-based group indexes, so one is added for display: a
                    // case in group 0 prints as 1.
                    if (results.ResultsByGroupCount.TryGetValue(solution, out var result))
                        reportGrid.Write(result.Membership[i] + 1, ReportGridContentType.TEXT, null, ReportGridAlignment.RIGHT, ReportGridCellStyles.HEADER, null, ReportGridFontStyles.REGULAR, null, null);
                    else
                        reportGrid.Write($"N/A", ReportGridContentType.TEXT, null, ReportGridAlignment.RIGHT, ReportGridCellStyles.HEADER, null, ReportGridFontStyles.REGULAR, null, null);
                }
                reportGrid.LineFeed();
            }

            // Each GroupSolutions entry gets its own tab, such as "4 Groups"; a repeated entry
            // calls AddTab again with the same name.
            foreach (var solution in settings.GroupSolutions)
            {
                reportGrid.AddTab($"{solution} Groups");
                reportGrid.Write($"{solution} Group Solution", ReportGridContentType.TEXT, null, ReportGridAlignment.LEFT, ReportGridCellStyles.ALTERNATE_ROW_BACKGROUND, null, ReportGridFontStyles.BOLD, null, null);
                reportGrid.LineFeed(2);
                // As in the summary, a requested solution with no result shows "N/A" on its tab.
                if (!results.ResultsByGroupCount.TryGetValue(solution, out var result))
                {
                    reportGrid.Write($"N/A", ReportGridContentType.TEXT, null, ReportGridAlignment.LEFT, ReportGridCellStyles.HEADER, null, ReportGridFontStyles.REGULAR, null, null);
                    reportGrid.LineFeed();
                    continue;
                }
                reportGrid.Write("Cluster", ReportGridContentType.TEXT, null, ReportGridAlignment.LEFT, ReportGridCellStyles.HEADER, null, ReportGridFontStyles.REGULAR, null, null);
                reportGrid.Write("Size", ReportGridContentType.TEXT, null, ReportGridAlignment.LEFT, ReportGridCellStyles.HEADER, null, ReportGridFontStyles.REGULAR, null, null);
                foreach (var variableLabel in provider.VariableLabels)
                    reportGrid.Write(variableLabel, ReportGridContentType.TEXT, null, ReportGridAlignment.LEFT, ReportGridCellStyles.DEFAULT, null, ReportGridFontStyles.REGULAR, null, null);
                reportGrid.LineFeed();
                // For a 3-group solution, i runs 0, 1, 2 and the rows are labelled 1, 2, 3,
                // matching the numbers in the Summary membership columns.
                for (int i = 0; i < solution; i++)
                {
                    reportGrid.Write($"{(i + 1)}", ReportGridContentType.TEXT, null, ReportGridAlignment.LEFT, ReportGridCellStyles.HEADER, null, ReportGridFontStyles.REGULAR, null, null);
                    // Size is the count of cases GetMembersOfGroup returns for zero-based group i.
                    reportGrid.Write(result.Membership.GetMembersOfGroup(i).Count, ReportGridContentType.TEXT, null, ReportGridAlignment.RIGHT, ReportGridCellStyles.HEADER, null, ReportGridFontStyles.REGULAR, null, null);
                    // The values of Clusters[i] are written in order into the columns headed by
                    // the variable labels above.
                    foreach (var value in result.Clusters[i])
                        reportGrid.Write(value, ReportGridContentType.TEXT, null, ReportGridAlignment.RIGHT, ReportGridCellStyles.HEADER, null, ReportGridFontStyles.REGULAR, null, null);
                    reportGrid.LineFeed();
                }
            }

            // The tabulation tab is always written, the separation tab only when the settings ask
            // for it, and Settings comes last.
            WriteTabulationTab(reportGrid, results, provider, settings);
            WriteSeparationTab(reportGrid, results, provider, settings);

            WriteSettingsTab(reportGrid, settings);

            reportGrid.FinishedWriting();
        }

        static void WriteTabulationTab(IReportGrid reportGrid, BatchHierarchicalClusterResults results, IClusteringDataProvider provider, IHierarchicalSettings settings)
        {
            // Tabulation receives only the solutions that have results, sorted ascending, with
            // provider.IDs.Count as the number of cases.
            var (orderedSolutions, memberships) = CollectSolutions(results, settings);
            ClusterTabulationReportGenerator.WriteTabulationTab(reportGrid, orderedSolutions, memberships, provider.IDs.Count);
        }

        static void WriteSeparationTab(IReportGrid reportGrid, BatchHierarchicalClusterResults results, IClusteringDataProvider provider, IHierarchicalSettings settings)
        {
            // Returning here adds no tab, so the report goes straight on to the Settings tab.
            if (!settings.ShowSeparationStatistics)
                return;

            // CollectSolutions is run again here rather than shared with the tabulation tab; with
            // unchanged inputs it returns the same lists.
            var (orderedSolutions, memberships) = CollectSolutions(results, settings);
            ClusterSeparationReportGenerator.WriteSeparationTab(reportGrid, provider, orderedSolutions, memberships);
        }

        /// <summary>
        /// Builds two parallel lists in which index k of Memberships belongs to index k of
        /// Solutions. Requested counts are deduplicated and sorted, and counts with no result are
        /// dropped: GroupSolutions {5, 3, 5} with results for 3 and 5 gives Solutions [3, 5], and
        /// with a result only for 3 gives [3].
        /// </summary>
        static (List<int> Solutions, List<GroupMembership> Memberships) CollectSolutions(BatchHierarchicalClusterResults results, IHierarchicalSettings settings)
        {
            var solutions = new List<int>();
            var memberships = new List<GroupMembership>();

            foreach (var solution in settings.GroupSolutions.Distinct().OrderBy(x => x))
            {
                if (results.ResultsByGroupCount.TryGetValue(solution, out var clusterResults))
                {
                    solutions.Add(solution);
                    memberships.Add(clusterResults.Membership);
                }
            }

            return (solutions, memberships);
        }

        static void WriteSettingsTab(IReportGrid reportGrid, IHierarchicalSettings settings)
        {
            reportGrid.AddTab("Settings");
            reportGrid.Write("Group solutions", ReportGridContentType.TEXT, null, ReportGridAlignment.LEFT, ReportGridCellStyles.HEADER, null, ReportGridFontStyles.REGULAR, null, null);
            // Lists the solutions exactly as entered, unsorted and with any repeats, for example
            // "5, 3, 5".
            reportGrid.Write(string.Join(", ", settings.GroupSolutions), ReportGridContentType.TEXT, null, ReportGridAlignment.RIGHT, ReportGridCellStyles.HEADER, null, ReportGridFontStyles.REGULAR, null, null);
            reportGrid.LineFeed();
            reportGrid.Write("Linkage method", ReportGridContentType.TEXT, null, ReportGridAlignment.LEFT, ReportGridCellStyles.HEADER, null, ReportGridFontStyles.REGULAR, null, null);
            reportGrid.Write(settings.LinkageMethod.ToDescription(), ReportGridContentType.TEXT, null, ReportGridAlignment.RIGHT, ReportGridCellStyles.HEADER, null, ReportGridFontStyles.REGULAR, null, null);
            reportGrid.LineFeed();
        }
    }
}
