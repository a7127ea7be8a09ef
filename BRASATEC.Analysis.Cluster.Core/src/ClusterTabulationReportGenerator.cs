using System;
using System.Collections.Generic;
using BRASATEC.Shared.ReportGrid.Abstractions;

namespace BRASATEC.Analysis.Cluster.Core
{
    /// <summary>
    /// Writes the cluster analysis's "Tabulation of Cluster Membership" tab: one pairwise
    /// cross-tabulation per pair of consecutive group solutions. The group membership labels
    /// say which cluster each record belongs to (-1 for an outlier); the diagonal-maximizing
    /// order of each solution's clusters is computed here.
    /// </summary>
    public static class ClusterTabulationReportGenerator
    {
        /// <summary>
        /// Needs at least two solutions to form a consecutive pair; with fewer it writes nothing
        /// and adds no tab. recordCount must not exceed the length of any membership.
        /// </summary>
        public static void WriteTabulationTab(IReportGrid reportGrid, IReadOnlyList<int> groupCounts,
            IReadOnlyList<GroupMembership> memberships, int recordCount)
        {
            if (reportGrid == null) throw new ArgumentNullException(nameof(reportGrid));
            if (groupCounts == null) throw new ArgumentNullException(nameof(groupCounts));
            if (memberships == null) throw new ArgumentNullException(nameof(memberships));
            // Solutions are matched by index to their memberships, so unequal lengths would
            // misalign counts and labels.
            if (groupCounts.Count != memberships.Count)
            {
                throw new ArgumentException("groupCounts and memberships must have the same length.",
                    nameof(memberships));
            }
            if (groupCounts.Count < 2) return;

            int solutionCount = groupCounts.Count;

            // Copy each solution's labels into a plain array up front.
            var labels = new int[solutionCount][];
            for (int solution = 0; solution < solutionCount; solution++)
            {
                labels[solution] = new int[recordCount];
                for (int record = 0; record < recordCount; record++)
                {
                    /// <summary>
                    /// Labels are expected in [0, groupCount) for that solution, or negative for an
                    /// outlier; any other value would index past the cross-tabulation arrays.
                    /// </summary>
                    labels[solution][record] = memberships[solution][record];
                }
            }

            // Every solution's clusters are stored in a display order chosen to put the bulk of
            // the data on the diagonal of the cross-tabulation with the previous solution. The
            // first solution keeps its natural order — there is nothing to chain it to.
            var displayOrder = new int[solutionCount][];
            displayOrder[0] = NaturalOrder(groupCounts[0]);
            // Each order depends on the one before it, so solutions must be processed in sequence;
            // reordering solution k shifts the order of every later solution.
            for (int solution = 1; solution < solutionCount; solution++)
            {
                displayOrder[solution] = BuildDiagonalMaximizingOrder(
                    labels[solution - 1], groupCounts[solution - 1], displayOrder[solution - 1],
                    labels[solution], groupCounts[solution]);
            }

            reportGrid.AddTab("Tabulation");

            // Title block: the plain-language framing plus the cluster-numbering warning, so the
            // reordered cells below are never mistaken for a disagreement between two solutions.
            reportGrid.Write("Tabulation of Cluster Membership", ReportGridContentType.String,
                styles: ReportGridCellStyles.Title,
                fontStyles: ReportGridFontStyles.Bold);
            reportGrid.LineFeed(2);
            reportGrid.Write(
                "Clusters are numbered as they are on the individual group solution tabs. " +
                "Rows and columns are ordered to put the largest overlaps on the diagonal, so the " +
                "numbering may not run in order.", ReportGridContentType.String,
                styles: ReportGridCellStyles.None, fontStyles: ReportGridFontStyles.Italic);
            reportGrid.LineFeed(2);

            // Solutions n-1 consecutive tables for n solutions, e.g. 3, 4, 5 groups gives "3 vs.
            // 4" and "4 vs. 5"; non-adjacent solutions are never compared.
            for (int solution = 0; solution < solutionCount - 1; solution++)
            {
                WriteCrossTabulation(reportGrid,
                    groupCounts[solution], labels[solution], displayOrder[solution],
                    groupCounts[solution + 1], labels[solution + 1], displayOrder[solution + 1],
                    recordCount);
                reportGrid.LineFeed(2);
            }
        }

        // clusterCount labels in their natural order — the row/column order when a solution has
        // no better one to offer.
        private static int[] NaturalOrder(int clusterCount)
        {
            var order = new int[clusterCount];
            for (int label = 0; label < clusterCount; label++) order[label] = label;
            return order;
        }

        /// <summary>
        /// Returns the permutation of this solution's cluster labels (dense in
        /// [0, currentGroups)) that puts the largest overlaps on the diagonal when the previous
        /// solution has its labels stored in <paramref name="previousOrder"/>.
        /// <para>
        /// Greedy: the pair of clusters that share the most records comes first, and their
        /// labels are skipped for every later pair. This is not the Hungarian-algorithm optimum.
        /// Ties resolve to the earliest cell in (previous label, current label) address order.
        /// </para>
        /// </summary>
        private static int[] BuildDiagonalMaximizingOrder(int[] previousLabels, int previousGroups,
            int[] previousOrder, int[] currentLabels, int currentGroups)
        {
            // Outlier records (negative on either side) are left out here, so they never influence
            // which clusters are paired onto the diagonal.
            var crossTab = new int[previousGroups, currentGroups];
            for (int record = 0; record < currentLabels.Length; record++)
            {
                int rowLabel = previousLabels[record];
                int columnLabel = currentLabels[record];
                if (rowLabel >= 0 && columnLabel >= 0) crossTab[rowLabel, columnLabel]++;
            }

            // a previous-solution slot's display row is its cluster's display position there
            var rowPositionBySlot = new int[previousGroups];
            // Inverts previousOrder: if previousOrder is {2, 0, 1}, slot 2 sits on display row 0,
            // slot 0 on row 1, slot 1 on row 2.
            for (int position = 0; position < previousGroups; position++)
            {
                rowPositionBySlot[previousOrder[position]] = position;
            }

            var currentOrder = new int[currentGroups];
            for (int position = 0; position < currentGroups; position++) currentOrder[position] = -1;
            var previousTaken = new bool[previousGroups];
            var currentTaken = new bool[currentGroups];

            int pairsToMatch = Math.Min(previousGroups, currentGroups);
            for (int pair = 0; pair < pairsToMatch; pair++)
            {
                // best starts at -1, not 0, so a pair sharing no records can still be chosen;
                // every free row is matched even when all remaining overlaps are zero.
                int best = -1, bestRow = -1, bestColumn = -1;
                for (int rowSlot = 0; rowSlot < previousGroups; rowSlot++)
                {
                    if (previousTaken[rowSlot]) continue;
                    for (int columnLabel = 0; columnLabel < currentGroups; columnLabel++)
                    {
                        if (currentTaken[columnLabel]) continue;
                        // Strict greater-than keeps the first maximum met, which gives the
                        // earliest-address tie rule stated above.
                        if (crossTab[rowSlot, columnLabel] > best)
                        {
                            best = crossTab[rowSlot, columnLabel];
                            bestRow = rowSlot;
                            bestColumn = columnLabel;
                        }
                    }
                }
                // Reached only when no free row or no free column remains.
                if (bestColumn < 0) break;

                previousTaken[bestRow] = true;
                int position = rowPositionBySlot[bestRow];
                // A previous cluster whose display row lies beyond the current solution's
                // positions has no diagonal cell; the current cluster stays free for a later pair.
                if (position >= currentGroups) continue;

                currentTaken[bestColumn] = true;
                currentOrder[position] = bestColumn;
            }

            // The current solution's unmatched clusters fill the remaining positions in their
            // natural order.
            int nextLabel = 0;
            // Any position left at -1 takes the lowest label not yet placed. Exactly one free
            // label exists for each unfilled position, so nextLabel never runs past currentGroups.
            for (int position = 0; position < currentGroups; position++)
            {
                if (currentOrder[position] != -1) continue;
                while (nextLabel < currentGroups && currentTaken[nextLabel]) nextLabel++;
                currentOrder[position] = nextLabel;
                currentTaken[nextLabel] = true;
            }
            return currentOrder;
        }

        // One pairwise cross-tabulation: the previous solution's clusters as rows, the current
        // solution's as columns, in their display orders. An "Outlier" row or column appears only
        // when some record is an outlier on that side, so a clean pair of solutions doesn't grow
        // an empty one.
        private static void WriteCrossTabulation(IReportGrid reportGrid,
            int rowGroups, int[] rowLabels, int[] rowOrder,
            int colGroups, int[] colLabels, int[] colOrder, int recordCount)
        {
            var crossTab = new int[rowGroups, colGroups];
            var rowOutlier = new int[colGroups];
            var colOutlier = new int[rowGroups];
            int outlierOutlier = 0;

            for (int record = 0; record < recordCount; record++)
            {
                int rowLabel = rowLabels[record];
                int colLabel = colLabels[record];
                if (rowLabel >= 0 && colLabel >= 0) crossTab[rowLabel, colLabel]++;
                else if (rowLabel < 0 && colLabel >= 0) rowOutlier[colLabel]++;
                else if (rowLabel >= 0 && colLabel < 0) colOutlier[rowLabel]++;
                else outlierOutlier++;
            }

            // An outlier-versus-outlier record puts an Outlier row and column on both sides, since
            // that cell needs both to be shown.
            bool hasRowOutliers = outlierOutlier > 0;
            foreach (var count in rowOutlier) hasRowOutliers |= count > 0;
            bool hasColOutliers = outlierOutlier > 0;
            foreach (var count in colOutlier) hasColOutliers |= count > 0;

            reportGrid.Write($"Tabulation of {rowGroups} group vs. {colGroups} group solutions",
                ReportGridContentType.String, fontStyles: ReportGridFontStyles.Bold);
            reportGrid.LineFeed(1);
            // Leaves the top-left corner blank above the row-label column.
            reportGrid.NextColumn(1);
            for (int position = 0; position < colGroups; position++)
            {
                reportGrid.Write(colOrder[position] + 1, ReportGridContentType.String,
                    alignment: ReportGridAlignment.Right);
            }
            if (hasColOutliers) reportGrid.Write("Outlier", ReportGridContentType.String, alignment: ReportGridAlignment.Right);
            reportGrid.Write("Total", ReportGridContentType.String, alignment: ReportGridAlignment.Right);
            reportGrid.LineFeed(1);

            for (int position = 0; position < rowGroups; position++)
            {
                int rowLabel = rowOrder[position];
                // Rows are written in display order but each is labelled with its own cluster
                // number, so the labels may run out of sequence, e.g. 2, 1, 3.
                reportGrid.Write(rowLabel + 1, ReportGridContentType.String);
                int rowTotal = 0;
                for (int colPosition = 0; colPosition < colGroups; colPosition++)
                {
                    int colLabel = colOrder[colPosition];
                    reportGrid.Write(crossTab[rowLabel, colLabel], ReportGridContentType.String,
                        alignment: ReportGridAlignment.Right);
                    rowTotal += crossTab[rowLabel, colLabel];
                }
                if (hasColOutliers)
                {
                    reportGrid.Write(colOutlier[rowLabel], ReportGridContentType.String,
                        alignment: ReportGridAlignment.Right);
                    rowTotal += colOutlier[rowLabel];
                }
                reportGrid.Write(rowTotal, ReportGridContentType.String,
                    alignment: ReportGridAlignment.Right);
                reportGrid.LineFeed(1);
            }

            // The row totals and column totals both add up to recordCount, since every record
            // falls in exactly one cell, counting outlier cells when they are shown.
            if (hasRowOutliers)
            {
                reportGrid.Write("Outlier", ReportGridContentType.String);
                int outlierTotal = 0;
                for (int colPosition = 0; colPosition < colGroups; colPosition++)
                {
                    int colLabel = colOrder[colPosition];
                    reportGrid.Write(rowOutlier[colLabel], ReportGridContentType.String,
                        alignment: ReportGridAlignment.Right);
                    outlierTotal += rowOutlier[colLabel];
                }
                if (hasColOutliers)
                {
                    reportGrid.Write(outlierOutlier, ReportGridContentType.String,
                        alignment: ReportGridAlignment.Right);
                    outlierTotal += outlierOutlier;
                }
                reportGrid.Write(outlierTotal, ReportGridContentType.String,
                    alignment: ReportGridAlignment.Right);
                reportGrid.LineFeed(1);
            }

            reportGrid.Write("Total", ReportGridContentType.String);
            int grandTotal = 0;
            for (int colPosition = 0; colPosition < colGroups; colPosition++)
            {
                int colLabel = colOrder[colPosition];
                int colTotal = 0;
                for (int rowPosition = 0; rowPosition < rowGroups; rowPosition++)
                {
                    int rowLabel = rowOrder[rowPosition];
                    colTotal += crossTab[rowLabel, colLabel];
                }
                // Outlier counts are added only when their row is displayed; hasRowOutliers is
                // false only when every one of those counts is zero, so the totals are the same
                // either way.
                if (hasRowOutliers) colTotal += rowOutlier[colLabel];
                reportGrid.Write(colTotal, ReportGridContentType.String,
                    alignment: ReportGridAlignment.Right);
                grandTotal += colTotal;
            }
            if (hasColOutliers)
            {
                // Starts from the outlier-outlier count so the corner cell is included in the
                // Outlier column total.
                int outlierColTotal = outlierOutlier;
                for (int rowPosition = 0; rowPosition < rowGroups; rowPosition++)
                {
                    int rowLabel = rowOrder[rowPosition];
                    outlierColTotal += colOutlier[rowLabel];
                }
                reportGrid.Write(outlierColTotal, ReportGridContentType.String,
                    alignment: ReportGridAlignment.Right);
                grandTotal += outlierColTotal;
            }
            reportGrid.Write(grandTotal, ReportGridContentType.String,
                alignment: ReportGridAlignment.Right);
            reportGrid.LineFeed(1);
        }
    }
}
