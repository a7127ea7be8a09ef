/*
 * Builds a multi-tab report for an ensemble clustering run over every group count from
 * settings.MinGroups to settings.MaxGroups. Generate checks its arguments and opens the grid. It
 * writes a Summary tab with one membership row per provider ID and one column per group count,
 * then one tab per group count with cluster sizes and per-variable values. The reproducibility,
 * tabulation, separation and settings tabs are handed to helpers before the grid is closed. Group
 * counts missing from results.ResultsByGroupCount show as "N/A" or as an italic note, and the
 * collecting helpers leave them out.
 */
using BRASATEC.Analysis.Cluster.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.ReportGrid.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Analysis.Cluster.Ensemble;

public static class EnsembleClusteringReportGenerator
{
    /// <summary>
    /// Throws ArgumentNullException if any of the four required arguments is null, while
    /// categoricalVariableLabels may be null and is passed on unchanged. Tabs appear in this order:
    /// Summary, one tab per group count, Reproducibility when enabled, tabulation, separation when
    /// enabled, and Settings.
    /// </summary>
    public static void Generate(
        IReportGrid reportGrid,
        BatchClusterResults results,
        IClusteringDataProvider provider,
        IEnsembleSettings settings,
        IReadOnlyList<string>? categoricalVariableLabels = null)
    {
        if (reportGrid is null)
        {
            throw new ArgumentNullException(nameof(reportGrid));
        }

        if (results is null)
        {
            throw new ArgumentNullException(nameof(results));
        }

        if (provider is null)
        {
            throw new ArgumentNullException(nameof(provider));
        }

        if (settings is null)
        {
            throw new ArgumentNullException(nameof(settings));
        }

        // Every AddTab and Write below happens between this call and FinishedWriting at the end.
        reportGrid.BeginWriting(false);

        reportGrid.AddTab("Summary");
        // The title uses the local date and time at generation, so two runs of the same data give
        // different titles.
        reportGrid.Write($"Ensemble Clustering ({DateTime.Now.ToShortDateString()} {DateTime.Now.ToShortTimeString()})", cellStyles: ReportGridCellStyles.Title, fontStyles: ReportGridFontStyles.Bold);
        reportGrid.LineFeed(2);

        ClusterCategoricalVariables.WriteTreatedAsContinuousNote(reportGrid, categoricalVariableLabels);

        reportGrid.Write("Cluster Membership", fontStyles: ReportGridFontStyles.Bold);
        reportGrid.LineFeed();

        reportGrid.Write("ID");
        // The header loops over the same range as the data rows below, so the columns line up, and
        // if MinGroups exceeds MaxGroups only the ID column is written.
        for (var groupCount = settings.MinGroups; groupCount <= settings.MaxGroups; groupCount++)
        {
            reportGrid.Write($"{groupCount} Groups");
        }

        reportGrid.LineFeed();

        // The row index is also the index into each solution's Membership, so membership entries
        // are taken to follow the order of provider.IDs.
        for (var row = 0; row < provider.IDs.Count; row++)
        {
            reportGrid.Write(provider.IDs[row]);
            for (var groupCount = settings.MinGroups; groupCount <= settings.MaxGroups; groupCount++)
            {
                if (results.ResultsByGroupCount.TryGetValue(groupCount, out var result))
                {
                    // Membership holds zero-based group indexes, and adding 1 shows them as
                    // 1-based, so index 0 appears as group 1.
                    reportGrid.Write(result.Membership[row] + 1, horizontalAlignment: ReportGridAlignment.Right);
                }
                else
                {
                    // A placeholder is written so that later columns in the row stay under the
                    // right header.
                    reportGrid.Write("N/A", horizontalAlignment: ReportGridAlignment.Right);
                }
            }
            reportGrid.LineFeed();
        }

        for (var groupCount = settings.MinGroups; groupCount <= settings.MaxGroups; groupCount++)
        {
            reportGrid.AddTab($"{groupCount} Groups");

            reportGrid.Write($"{groupCount} Group Solution", cellStyles: ReportGridCellStyles.Title, fontStyles: ReportGridFontStyles.Bold);
            reportGrid.LineFeed(2);

            // A tab is still added for a missing group count, so every count in the range gets its
            // own tab.
            if (!results.ResultsByGroupCount.TryGetValue(groupCount, out var result))
            {
                reportGrid.Write("No solution was produced for this number of groups.", cellStyles: ReportGridCellStyles.None, fontStyles: ReportGridFontStyles.Italic);
                continue;
            }

            reportGrid.Write("Cluster");
            reportGrid.Write("Size");
            foreach (var variable in provider.VariableLabels)
            {
                reportGrid.Write(variable, cellStyles: ReportGridCellStyles.None);
            }
            reportGrid.LineFeed();

            var emptyGroups = new List<int>();

            // Loops over the requested group count rather than the size of result.Clusters, so
            // Clusters must have an entry for each index from 0 to groupCount - 1.
            for (var groupIndex = 0; groupIndex < groupCount; groupIndex++)
            {
                var count = result.Membership.GetMembersOfGroup(groupIndex).Count;
                if (count == 0)
                {
                    // Stored as the 1-based number shown in the Cluster column, so the note
                    // matches the table.
                    emptyGroups.Add(groupIndex + 1);
                }

                reportGrid.Write($"{groupIndex + 1}");
                reportGrid.Write(count, horizontalAlignment: ReportGridAlignment.Right);
                // Each cluster's values are written in sequence under the provider.VariableLabels
                // header written above.
                foreach (var variable in result.Clusters[groupIndex])
                {
                    reportGrid.Write(variable, horizontalAlignment: ReportGridAlignment.Right);
                }
                reportGrid.LineFeed();
            }

            if (emptyGroups.Count > 0)
            {
                // For example, [3] gives "Group 3 has no members", and [2, 4] gives "Groups 2, 4
                // have no members".
                var message = emptyGroups.Count == 1
                    ? $"Group {emptyGroups[0]} has no members"
                    : $"Groups {string.Join(", ", emptyGroups)} have no members";

                reportGrid.LineFeed();
                reportGrid.Write($"Note: {message}. No consensus replication filled every group, so read this solution as having fewer groups than requested.", fontStyles: ReportGridFontStyles.Italic);
                reportGrid.LineFeed();
            }
        }

        // The call order fixes the order of the remaining tabs in the report.
        WriteReproducibilityTab(reportGrid, results, settings);
        WriteTabulationTab(reportGrid, results, provider, settings);
        WriteSeparationTab(reportGrid, results, provider, settings);
        WriteSettingsTab(reportGrid, settings);

        reportGrid.FinishedWriting();
    }

    /// <summary>
    /// Writes nothing when ShowReproducibility is off. Otherwise it builds two parallel lists, each
    /// group count with a solution and that solution's Reproducibility, so that index i in one list
    /// matches index i in the other.
    /// </summary>
    private static void WriteReproducibilityTab(IReportGrid reportGrid, BatchClusterResults results, IEnsembleSettings settings)
    {
        if (!settings.ShowReproducibility)
        {
            return;
        }

        var groupCounts = new List<int>();
        var reproducibility = new List<ReplicationReproducibility>();

        for (var groupCount = settings.MinGroups; groupCount <= settings.MaxGroups; groupCount++)
        {
            if (results.ResultsByGroupCount.TryGetValue(groupCount, out var result))
            {
                groupCounts.Add(groupCount);
                reproducibility.Add(result.Reproducibility);
            }
        }

        ClusterReproducibilityReportGenerator.WriteReproducibilityTab(reportGrid, groupCounts, reproducibility);
    }

    /// <summary>
    /// Not gated by any setting, so it runs on every report, and it passes the number of IDs as the
    /// row count.
    /// </summary>
    private static void WriteTabulationTab(IReportGrid reportGrid, BatchClusterResults results, IClusteringDataProvider provider, IEnsembleSettings settings)
    {
        var (groupCounts, memberships) = CollectSolutions(results, settings);
        ClusterTabulationReportGenerator.WriteTabulationTab(reportGrid, groupCounts, memberships, provider.IDs.Count);
    }

    /// <summary>
    /// Skipped when ShowSeparationStatistics is off, and otherwise shares its solution list with
    /// the tabulation tab through CollectSolutions.
    /// </summary>
    private static void WriteSeparationTab(IReportGrid reportGrid, BatchClusterResults results, IClusteringDataProvider provider, IEnsembleSettings settings)
    {
        if (!settings.ShowSeparationStatistics)
        {
            return;
        }

        var (groupCounts, memberships) = CollectSolutions(results, settings);
        ClusterSeparationReportGenerator.WriteSeparationTab(reportGrid, provider, groupCounts, memberships);
    }

    /// <summary>
    /// Returns parallel lists in ascending group-count order that hold only counts with a solution.
    /// For example, with Min 2, Max 5 and 4 missing, it returns [2, 3, 5] with the three matching
    /// memberships.
    /// </summary>
    private static (List<int> GroupCounts, List<GroupMembership> Memberships) CollectSolutions(BatchClusterResults results, IEnsembleSettings settings)
    {
        var groupCounts = new List<int>();
        var memberships = new List<GroupMembership>();

        for (var groupCount = settings.MinGroups; groupCount <= settings.MaxGroups; groupCount++)
        {
            if (results.ResultsByGroupCount.TryGetValue(groupCount, out var result))
            {
                groupCounts.Add(groupCount);
                memberships.Add(result.Membership);
            }
        }

        return (groupCounts, memberships);
    }

    /// <summary>
    /// Echoes the run settings, one label and value per row, with the consensus method shown
    /// through ToDescription.
    /// </summary>
    private static void WriteSettingsTab(IReportGrid reportGrid, IEnsembleSettings settings)
    {
        reportGrid.AddTab("Settings");

        reportGrid.Write("Minimum number of groups");
        reportGrid.Write(settings.MinGroups, horizontalAlignment: ReportGridAlignment.Right);
        reportGrid.LineFeed();

        reportGrid.Write("Maximum number of groups");
        reportGrid.Write(settings.MaxGroups, horizontalAlignment: ReportGridAlignment.Right);
        reportGrid.LineFeed();

        reportGrid.Write("Replication count");
        reportGrid.Write(settings.ReplicationCount, horizontalAlignment: ReportGridAlignment.Right);
        reportGrid.LineFeed();

        reportGrid.Write("Iteration count");
        reportGrid.Write(settings.IterationCount, horizontalAlignment: ReportGridAlignment.Right);
        reportGrid.LineFeed();

        reportGrid.Write("Random seed");
        reportGrid.Write(settings.RandomSeed, horizontalAlignment: ReportGridAlignment.Right);
        reportGrid.LineFeed();

        reportGrid.Write("Consensus method");
        reportGrid.Write(settings.ConsensusMethod.ToDescription(), horizontalAlignment: ReportGridAlignment.Right);
        reportGrid.LineFeed();
    }
}
