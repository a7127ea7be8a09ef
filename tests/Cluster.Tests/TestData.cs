/*
 * Builds fixtures for the clustering tests. TwoGroups makes a provider of twelve continuous
 * two-variable records in two well-separated groups, with the "a" records first. Groups and
 * SplitsAFromB read a result's membership back in that record order. RecordingReportGrid stands in
 * for a report grid: it keeps the text of each written cell in a list stored under the current tab
 * name, so a test can check what a report wrote. Start a tab with AddTab, or with
 * BeginWriting(true, ...), before calling Write, because Write looks up the list for the current
 * tab.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BRASATEC.Analysis.Cluster.Core;
using BRASATEC.Data.Abstractions;
using BRASATEC.Shared.ReportGrid.Abstractions;

namespace Cluster.Tests
{
    internal static class TestData
    {
        /// <summary>
        /// Two tight groups of six respondents: "a1".."a6" near (0, 0) and "b1".."b6" near (10, 10).
        /// </summary>
        public static ClusteringDataProvider TwoGroups()
        {
            // The offsets stay within ±0.5, so each group spreads over at most about one unit,
            // while the two groups sit about fourteen units apart.
            double[] offsets = { 0.0, 0.3, -0.2, 0.5, -0.4, 0.1 };
            var records = new List<ClusterDataRecord>();
            for (int i = 0; i < offsets.Length; i++)
            {
                // The second coordinate uses the offset two places further on, so x and y differ.
                // For example, a1 is (0.0, 0.2) because offsets[2] is -0.2.
                records.Add(new ClusterDataRecord("a" + (i + 1), new[] { offsets[i], -offsets[(i + 2) % offsets.Length] }));
            }

            for (int i = 0; i < offsets.Length; i++)
            {
                // The "b" records shift the offset index the other way. For example, b1 is (10 +
                // offsets[1], 10 - offsets[0]), which is (10.3, 10).
                records.Add(new ClusterDataRecord("b" + (i + 1), new[] { 10 + offsets[(i + 1) % offsets.Length], 10 - offsets[i] }));
            }

            return new ClusteringDataProvider(records)
            {
                VariableLabels = new[] { "x", "y" },
                VariableInfo = new[] { new ClusterVariableInfo(VariableType.Continuous), new ClusterVariableInfo(VariableType.Continuous) },
            };
        }

        /// <summary>
        /// The group of each record, as a string of group numbers, e.g. "000000111111".
        /// </summary>
        public static string Groups(ClusterResults results) => string.Concat(((int[])results.Membership).Select(g => g.ToString()));

        /// <summary>
        /// True when the six "a" records share one group, the six "b" records share another, and
        /// the two groups differ, whatever numbers the clustering assigns to them.
        /// </summary>
        public static bool SplitsAFromB(ClusterResults results)
        {
            var groups = (int[])results.Membership;
            return groups.Take(6).Distinct().Count() == 1
                   && groups.Skip(6).Take(6).Distinct().Count() == 1
                   && groups[0] != groups[6];
        }
    }

    /// <summary>
    /// Keeps the text of every cell written, per tab.
    /// </summary>
    internal class RecordingReportGrid : IReportGrid
    {
        /// <summary>
        /// Starts as the empty name, which has no entry in Cells, so a Write before any AddTab
        /// finds no list for the tab.
        /// </summary>
        private string _tab = "";

        public Dictionary<string, List<string>> Cells { get; } = new Dictionary<string, List<string>>();

        public int Row { get; private set; }

        public int Column { get; private set; }

        public void Clear() => Cells.Clear();

        public void BeginWriting(bool addTab, string title = "")
        {
            // Drops the cells of every tab written earlier, not only the current one.
            Clear();
            if (addTab)
            {
                AddTab(title);
            }
        }

        public void AddTab(string title = "")
        {
            _tab = title;
            // Adding a tab whose title already exists replaces its list and discards the cells
            // already written there.
            Cells[title] = new List<string>();
            Row = Column = 0;
        }

        /// <summary>
        /// Only switches the name and creates no list, so the named tab must already have been
        /// added before Write is called.
        /// </summary>
        public void SetCurrentTab(string tabName) => _tab = tabName;

        public void SetPosition(int r, int c)
        {
            Row = r;
            Column = c;
        }

        public void Write(object data, ReportGridContentType contentType = ReportGridContentType.Default, int? numericPrecision = null, ReportGridAlignment horizontalAlignment = ReportGridAlignment.Default, ReportGridCellStyles cellStyle = ReportGridCellStyles.None, int? fontSize = null, ReportGridFontStyles fontStyle = ReportGridFontStyles.None, Color? fontColor = null, Color? cellColor = null)
        {
            // Keeps only the text of the data and ignores every formatting argument; null data is
            // stored as a null entry.
            Cells[_tab].Add(data?.ToString());
            Column++;
        }

        /// <summary>
        /// Array formulas are stored as their formula text but, unlike Write, do not advance
        /// Column.
        /// </summary>
        public void WriteArrayFormula(string formula, int arrayLength) => Cells[_tab].Add(formula);

        /// <summary>
        /// Merging and freezing have no effect on what is recorded.
        /// </summary>
        public void MergeCells(int startRow, int startColumn, int rowCount, int columnCount)
        {
        }

        public void SetFrozenRowColumnCounts(int rowCount = 0, int columnCount = 0)
        {
        }

        public void NextColumn(int columnCount = 1) => Column += columnCount;

        /// <summary>
        /// A line feed moves down and also returns to the first column.
        /// </summary>
        public void LineFeed(int rowCount = 1)
        {
            Row += rowCount;
            Column = 0;
        }

        public void FinishedWriting()
        {
        }
    }
}
