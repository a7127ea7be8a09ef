/*
 * Generates MaxDiff answers from a logit model and records report output for the tests. For each
 * task, Respondents draws a random subset of items and picks the best, then the worst, by adding
 * Gumbel noise to item scores. One seeded Random drives all of this, so a given seed repeats the
 * whole data set. RecordingReportGrid keeps each written value under its tab and its row and
 * column, moving one column right after each write, so tests can look cells up by position.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Shared.ReportGrid.Abstractions;

namespace MaxDiffAnalysis.Tests
{
    /// <summary>
    /// Best-worst answers drawn from a logit model on known item scores.
    /// </summary>
    internal static class Simulation
    {
        /// <summary>
        /// The eight scores fall strictly, so the true ranking runs from item 0 to item 7.
        /// </summary>
        public static readonly double[] Scores = { 2.0, 1.4, 0.8, 0.2, -0.4, -1.0, -1.6, -2.2 };

        /// <summary>
        /// Labels are numbered from 1: Item 1 to Item count.
        /// </summary>
        public static IList<string> Labels(int count) => Enumerable.Range(1, count).Select(i => "Item " + i).ToList();

        public static List<MaxDiffRespondent> Respondents(int count, int tasks, int itemsPerSet, int seed, Func<int, double[]> scoresOf = null)
        {
            var random = new Random(seed);
            var respondents = new List<MaxDiffRespondent>();
            for (int r = 0; r < count; r++)
            {
                // scoresOf lets a caller vary scores by respondent index; without it, every
                // respondent uses Scores.
                var scores = scoresOf?.Invoke(r) ?? Scores;
                var list = new List<MaxDiffTask>();
                for (int t = 0; t < tasks; t++)
                {
                    // Ordering by random keys shuffles the items, and the first itemsPerSet form
                    // the set. If itemsPerSet exceeds the number of scores, Take returns a smaller
                    // set.
                    var items = Enumerable.Range(0, scores.Length).OrderBy(_ => random.Next()).Take(itemsPerSet).ToArray();
                    var best = Pick(items, i => scores[i], random);
                    // Worst is chosen from the remaining items by negated score, so it is never
                    // the same item as best.
                    var worst = Pick(items.Where(i => i != best).ToArray(), i => -scores[i], random);
                    list.Add(new MaxDiffTask { Items = items, Best = best, Worst = worst });
                }
                // IDs run R1, R2 and so on, in creation order.
                respondents.Add(new MaxDiffRespondent { ID = "R" + (r + 1), Tasks = list.ToArray() });
            }
            return respondents;
        }

        /// <summary>
        /// Returns the item with the highest noisy utility, using one random number per item in the
        /// set.
        /// </summary>
        private static int Pick(int[] items, Func<int, double> utility, Random random)
        {
            // Gumbel errors give logit choice probabilities.
            return items.OrderByDescending(i => utility(i) - Math.Log(-Math.Log(random.NextDouble()))).First();
        }

        /// <summary>
        /// Indexes are sorted by falling value. Ties keep their original order, because LINQ
        /// ordering is stable.
        /// </summary>
        public static int[] Ranking(IList<double> values) => Enumerable.Range(0, values.Count).OrderByDescending(i => values[i]).ToArray();
    }

    /// <summary>
    /// Keeps the text written to each tab.
    /// </summary>
    internal class RecordingReportGrid : IReportGrid
    {
        /// <summary>
        /// Cells are keyed by tab title, then by (row, column).
        /// </summary>
        public readonly Dictionary<string, Dictionary<(int, int), object>> Tabs = new Dictionary<string, Dictionary<(int, int), object>>();
        private string _tab;

        public int Row { get; private set; }
        public int Column { get; private set; }

        /// <summary>
        /// Cells come back row by row, because tuples compare by row first, then by column.
        /// </summary>
        public IEnumerable<object> Cells(string tab) => Tabs[tab].OrderBy(kv => kv.Key).Select(kv => kv.Value);

        public void Clear() { Tabs.Clear(); _tab = null; }
        /// <summary>
        /// BeginWriting discards everything written before.
        /// </summary>
        public void BeginWriting(bool addTab = false, string title = "") { Clear(); if (addTab) AddTab(title); }
        /// <summary>
        /// A new tab starts at row 0, column 0, and reusing a title replaces that tab's cells.
        /// </summary>
        public void AddTab(string title = "") { _tab = title; Tabs[title] = new Dictionary<(int, int), object>(); Row = 0; Column = 0; }
        /// <summary>
        /// Switching tabs keeps the current position.
        /// </summary>
        public void SetCurrentTab(string tabName) { _tab = tabName; }
        public void SetPosition(int r, int c) { Row = r; Column = c; }
        public void Write(object data, ReportGridContentType contentType = ReportGridContentType.Default, int? numericPrecision = null, ReportGridAlignment horizontalAlignment = ReportGridAlignment.Default, ReportGridCellStyles cellStyle = ReportGridCellStyles.None, int? fontSize = null, ReportGridFontStyles fontStyle = ReportGridFontStyles.None, Color? fontColor = null, Color? cellColor = null)
        {
            // Write needs a current tab that exists in Tabs; otherwise the lookup throws.
            Tabs[_tab][(Row, Column)] = data;
            Column++;
        }
        /// <summary>
        /// Formulas, merges and frozen panes are ignored, so only values and positions are
        /// recorded.
        /// </summary>
        public void WriteArrayFormula(string formula, int arrayLength) { }
        public void MergeCells(int startRow, int startColumn, int rowCount, int columnCount) { }
        public void SetFrozenRowColumnCounts(int rowCount = 0, int columnCount = 0) { }
        public void NextColumn(int columnCount = 1) { Column += columnCount; }
        /// <summary>
        /// LineFeed moves down by rowCount rows and back to column 0.
        /// </summary>
        public void LineFeed(int rowCount = 1) { Row += rowCount; Column = 0; }
        public void FinishedWriting() { }
    }
}
