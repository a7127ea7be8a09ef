/*
 * Writes the outcome of one HDBSCAN run into a report grid as three tabs: a membership summary, a
 * table of each cluster's size and variable means, and the settings used. Generate checks its
 * arguments, opens the grid, fills the tabs in order and then closes it. WriteSettingsTab is
 * called before the grid is closed, so it writes into the same open grid. Membership is read by
 * position, so provider.IDs and results.Membership must line up index by index. The noise count is
 * gathered in the summary loop and written at the end of the solution tab.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Analysis.Cluster.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.ReportGrid.Abstractions;

namespace BRASATEC.Analysis.Cluster.Dbscan
{
    public static class HdbscanClusteringReportGenerator
    {
        /// <summary>
        /// Writes the summary tab (membership), the tab of the one solution HDBSCAN finds and the
        /// settings tab, in that order. Records HDBSCAN leaves in no cluster (label -1) are shown
        /// as noise.
        /// </summary>
        public static void Generate(IReportGrid reportGrid, ClusterResults results, IClusteringDataProvider provider,
            IHdbscanSettings settings,
            IReadOnlyList<string> categoricalVariableLabels = null)
        {
            // All four arguments are checked before BeginWriting, so a null argument throws before
            // anything is written to the grid.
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

            // Every tab and cell below is written between this call and FinishedWriting at the end
            // of the method.
            reportGrid.BeginWriting(false);

            reportGrid.AddTab("Summary");
            // The title is stamped with the current local date and time in the current culture's
            // short formats, so two runs on the same data produce different titles.
            reportGrid.Write("HDBSCAN Clustering (" + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + ")", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.BorderBottom, null, ReportGridFontStyles.Bold, null, null);
            reportGrid.LineFeed(2);

            // Called before the membership table, so anything it writes appears between the title
            // and the table.
            ClusterCategoricalVariables.WriteTreatedAsContinuousNote(reportGrid, categoricalVariableLabels);

            reportGrid.Write("Cluster Membership", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Border, null, ReportGridFontStyles.Bold, null, null);
            reportGrid.LineFeed(1);
            reportGrid.Write("ID", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
            // For example, memberships {0, 1, -1, 0} with GroupCount 2 give the header "2 Groups",
            // rows showing 1, 2, Noise and 1, and a noiseCount of 1.
            reportGrid.Write(string.Format("{0} Groups", results.GroupCount), ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
            reportGrid.LineFeed(1);

            // This count is not shown on the summary tab; it is written as the final line of the
            // solution tab.
            int noiseCount = 0;
            // Membership is indexed by the ID's position, so it must hold at least as many entries
            // as provider.IDs.
            for (int i = 0; i < provider.IDs.Count; i++)
            {
                reportGrid.Write(provider.IDs[i], ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
                // Groups are stored zero-based and shown one-based.
                if (results.Membership[i] < 0)
                {
                    noiseCount++;
                    reportGrid.Write("Noise", ReportGridContentType.Text, null, ReportGridAlignment.Right, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
                }
                else
                {
                    reportGrid.Write(results.Membership[i] + 1, ReportGridContentType.Text, null, ReportGridAlignment.Right, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
                }
                reportGrid.LineFeed(1);
            }

            // The tab name matches the summary's column header, so both read, for example, "2
            // Groups".
            reportGrid.AddTab(string.Format("{0} Groups", results.GroupCount));
            reportGrid.Write(string.Format("{0} Group Solution", results.GroupCount), ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.BorderBottom, null, ReportGridFontStyles.Bold, null, null);
            reportGrid.LineFeed(2);

            // With no groups, the cluster table is skipped, but the noise line below is still
            // written.
            if (results.GroupCount == 0)
            {
                reportGrid.Write("No cluster was found; every record is noise.", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.NoBorders, null, ReportGridFontStyles.Italic, null, null);
            }
            else
            {
                reportGrid.Write("Cluster", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
                reportGrid.Write("Size", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
                foreach (var label in provider.VariableLabels)
                {
                    // Variable headers use NoBorders, unlike the Cluster and Size headers and the
                    // mean cells.
                    reportGrid.Write(label, ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.NoBorders, null, ReportGridFontStyles.Regular, null, null);
                }
                reportGrid.LineFeed(1);

                for (int g = 0; g < results.GroupCount; g++)
                {
                    reportGrid.Write(string.Format("{0}", g + 1), ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
                    // The size is the number of members that Membership reports for group g, so
                    // noise records are never counted in any size.
                    reportGrid.Write(results.Membership.GetMembersOfGroup(g).Count, ReportGridContentType.Text, null, ReportGridAlignment.Right, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
                    // Clusters[g] holds the group's mean of each variable, in the order of the
                    // VariableLabels header.
                    foreach (double x in results.Clusters[g])
                    {
                        // Each mean is passed as a raw double without rounding here; any
                        // formatting is left to the grid.
                        reportGrid.Write(x, ReportGridContentType.Text, null, ReportGridAlignment.Right, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
                    }
                    reportGrid.LineFeed(1);
                }
            }

            // The blank line separates the noise line from the cluster table or the no-cluster
            // message, and it is written in both cases.
            reportGrid.LineFeed(1);
            reportGrid.Write("Noise", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
            reportGrid.Write(noiseCount, ReportGridContentType.Text, null, ReportGridAlignment.Right, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
            reportGrid.LineFeed(1);

            // The settings tab is added last, after the noise line, so it is the final tab.
            WriteSettingsTab(reportGrid, settings);

            reportGrid.FinishedWriting();
        }

        /// <summary>
        /// Writes four rows, each with the setting's label on the left and its value on the right,
        /// followed by a line feed.
        /// </summary>
        private static void WriteSettingsTab(IReportGrid reportGrid, IHdbscanSettings settings)
        {
            reportGrid.AddTab("Settings");
            reportGrid.Write("Minimum cluster size", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
            reportGrid.Write(settings.MinClusterSize, ReportGridContentType.Text, null, ReportGridAlignment.Right, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
            reportGrid.LineFeed(1);
            reportGrid.Write("Minimum points", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
            reportGrid.Write(settings.MinPoints, ReportGridContentType.Text, null, ReportGridAlignment.Right, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
            reportGrid.LineFeed(1);
            reportGrid.Write("Allow a single cluster", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
            // The flag is written as "Yes" or "No" rather than as the bool's own text.
            reportGrid.Write(settings.AllowSingleCluster ? "Yes" : "No", ReportGridContentType.Text, null, ReportGridAlignment.Right, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
            reportGrid.LineFeed(1);
            reportGrid.Write("Cluster selection method", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
            reportGrid.Write(settings.ClusterSelectionMethod.ToDescription(), ReportGridContentType.Text, null, ReportGridAlignment.Right, ReportGridCellStyles.Border, null, ReportGridFontStyles.Regular, null, null);
            reportGrid.LineFeed(1);
        }
    }
}
