/*
 * Builds repeatable test data for the estimator tests. Respondents answer best-worst tasks by
 * logit draws from fixed utilities, and optional dual-anchor answers come from the same utilities.
 * The respondents are then coded with NewBuild into a NewProvider or with Build into the older
 * Provider, both of which keep them in arrays indexed by respondent. RecordingGrid implements the
 * report grid by storing each written value under its tab, row and column, so a test can find a
 * label and read the cell beside it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BRASATEC.Analysis.MaxDiff;
using BRASATEC.Shared.ReportGrid.Abstractions;

namespace LegacyMaxDiff.Tests
{
    /// <summary>
    /// Respondents whose best and worst picks are drawn from logit probabilities of known item
    /// utilities. The last item is held at 0, as the reference item of the estimators.
    /// </summary>
    internal static class Simulated
    {
        /// <summary>
        /// The true order, best first, is A, B, C, F, D, E.
        /// </summary>
        public static readonly double[] Utilities = { 2.0, 1.2, 0.5, -0.5, -1.2, 0.0 };
        public static readonly string[] Labels = { "A", "B", "C", "D", "E", "F" };
        public const int ItemsPerSet = 4;

        /// <summary>
        /// Returns item indices sorted by descending utility. OrderByDescending is stable, so tied
        /// items keep their index order.
        /// </summary>
        public static int[] TrueOrder(double[] utilities) =>
            Enumerable.Range(0, utilities.Length).OrderByDescending(i => utilities[i]).ToArray();

        /// <summary>
        /// Draws one item with probability proportional to exp(sign × utility), with sign 1 for
        /// best and -1 for worst. For example, weights 2 and 1 with a draw of 2.5 subtract to 0.5
        /// and then -0.5, so the second item is returned. The final return only catches a draw left
        /// just above zero by rounding.
        /// </summary>
        private static int Choose(Random random, int[] items, double[] utilities, double sign)
        {
            var weights = items.Select(i => Math.Exp(sign * utilities[i])).ToArray();
            var draw = random.NextDouble() * weights.Sum();
            for (int i = 0; i < items.Length; i++)
            {
                draw -= weights[i];
                if (draw <= 0) return items[i];
            }
            return items[items.Length - 1];
        }

        /// <summary>
        /// A single Random seeded by seed serves every respondent in turn, so the same count, seed,
        /// utilities and tasks always give identical respondents. IDs restart at 1 in each call.
        /// </summary>
        public static List<Respondent> Respondents(int count, int seed, double[] utilities = null, int tasks = 8)
        {
            utilities = utilities ?? Utilities;
            var random = new Random(seed);
            return Enumerable.Range(0, count).Select(r => new Respondent
            {
                ID = (r + 1).ToString(),
                Tasks = Enumerable.Range(0, tasks).Select(t =>
                {
                    // Ordering all six indices by random keys shuffles them, and the first four
                    // form a set of distinct items.
                    var items = Enumerable.Range(0, utilities.Length).OrderBy(i => random.Next()).Take(ItemsPerSet).ToArray();
                    var best = Choose(random, items, utilities, 1.0);
                    // The best pick is removed before the worst is drawn, so the two always
                    // differ.
                    var worst = Choose(random, items.Where(i => i != best).ToArray(), utilities, -1.0);
                    return new Task { Items = items, Best = best, Worst = worst };
                }).ToArray()
            }).ToList();
        }

        /// <summary>
        /// Answers the dual-response question of every task against an anchor at the given
        /// utility: all shown items above it, none, or some.
        /// </summary>
        public static List<Respondent> WithDualAnswers(List<Respondent> respondents, double anchor)
        {
            // Tasks are changed in place and the same list is returned.
            foreach (var task in respondents.SelectMany(r => r.Tasks))
            {
                // The count always uses Simulated.Utilities, even for respondents drawn from other
                // utilities. At an anchor of -0.8 only E lies below, so a task is SomeAreImportant
                // when it shows E and AllAreImportant otherwise.
                int above = task.Items.Count(i => Utilities[i] > anchor);
                task.AnchorResponse = above == task.Items.Length ? DualAnchorResponse.AllAreImportant
                    : above == 0 ? DualAnchorResponse.NoneAreImportant : DualAnchorResponse.SomeAreImportant;
            }
            return respondents;
        }

        /// <summary>
        /// Codes the respondents with NewBuild, the way the program's provider does.
        /// </summary>
        public static NewProvider NewProvider(IEnumerable<Respondent> respondents, AnchorMethod anchor = AnchorMethod.None)
        {
            // Each respondent passes through one NewBuild set up for six items, the given anchor
            // method and both best and worst answers.
            var build = NewBuild.Create(Labels.Length, anchor, MaxDiffIncludedResponses.BestAndWorst);
            return new NewProvider { AnchorMethod = anchor, Respondents = respondents.Select(build.Code).ToArray() };
        }

        /// <summary>
        /// Codes the respondents with Build into the older layout, sized by DataProvider, as the HB
        /// run does.
        /// </summary>
        public static Provider Provider(IEnumerable<Respondent> respondents, AnchorMethod anchor = AnchorMethod.None)
        {
            var build = Build.Create(Labels.Length, anchor, MaxDiffIncludedResponses.BestAndWorst);
            // DataProvider is created only to read VariableCount for the older layout and is
            // disposed at once.
            using (var shape = DataProvider.Create(Labels, ItemsPerSet, anchor))
                return new Provider { AnchorMethod = anchor, VariableCount = shape.VariableCount, Respondents = respondents.Select(build.Code).ToArray() };
        }
    }

    // The providers hold the coded respondents in memory, as the program's provider does; the
    // library's own providers keep them in a memory-mapped list.
    internal class NewProvider : INewMaxDiffDataProvider, IDisposable
    {
        /// <summary>
        /// A public array that tests fill directly. RespondentCount and GetRespondent read from it.
        /// </summary>
        public NewBuildRespondent[] Respondents;
        public AnchorMethod AnchorMethod { get; set; }
        public IEnumerable<string> ItemLabels => Simulated.Labels;
        public int ItemCount => Simulated.Labels.Length;
        public int ItemsPerSet => Simulated.ItemsPerSet;
        public MaxDiffIncludedResponses AvailableResponses => MaxDiffIncludedResponses.BestAndWorst;
        public int RespondentCount => Respondents.Length;
        public NewBuildRespondent GetRespondent(int idx) => Respondents[idx];
        public void Dispose() { }
    }

    internal class Provider : IMaxDiffDataProvider, IDisposable
    {
        public BuildRespondent[] Respondents;
        public AnchorMethod AnchorMethod { get; set; }
        public IEnumerable<string> ItemLabels => Simulated.Labels;
        public int VariableCount { get; set; }
        public int ItemsPerSet => Simulated.ItemsPerSet;
        public int RespondentCount => Respondents.Length;
        public BuildRespondent GetRespondent(int idx) => Respondents[idx];
        public void Dispose() { }
    }

    /// <summary>Keeps what is written to it, by tab, row and column.</summary>
    internal class RecordingGrid : IReportGrid
    {
        /// <summary>
        /// The key is the title plus "#" and the tab's index, mapped to that tab's cells by (row,
        /// column).
        /// </summary>
        public readonly Dictionary<string, Dictionary<(int, int), object>> Tabs = new Dictionary<string, Dictionary<(int, int), object>>();
        /// <summary>
        /// The tab now being written. It stays null until AddTab or the first Write.
        /// </summary>
        private Dictionary<(int, int), object> _tab;
        public int Row { get; private set; }
        public int Column { get; private set; }
        public int Finished { get; private set; }

        public void Clear() { Tabs.Clear(); _tab = null; }
        /// <summary>
        /// Discards every earlier tab, so each report starts on an empty grid.
        /// </summary>
        public void BeginWriting(bool addTab = false, string title = "") { Clear(); if (addTab) AddTab(title); }
        /// <summary>
        /// The count suffix keeps repeated titles apart; two untitled tabs become "#0" and "#1".
        /// Row and column restart at 0 on each new tab.
        /// </summary>
        public void AddTab(string title = "") { _tab = new Dictionary<(int, int), object>(); Tabs[title + "#" + Tabs.Count] = _tab; Row = Column = 0; }
        public void SetCurrentTab(string tabName) { _tab = Tabs[tabName]; }
        public void SetPosition(int r, int c) { Row = r; Column = c; }
        /// <summary>
        /// All formatting arguments are ignored. Only the value is stored at the current cell, and
        /// the column then advances by one.
        /// </summary>
        public void Write(object data, ReportGridContentType contentType = ReportGridContentType.Default, int? numericPrecision = null, ReportGridAlignment horizontalAlignment = ReportGridAlignment.Default, ReportGridCellStyles cellStyle = ReportGridCellStyles.None, int? fontSize = null, ReportGridFontStyles fontStyle = ReportGridFontStyles.None, Color? fontColor = null, Color? cellColor = null)
        {
            // Writing before any tab exists opens an untitled one.
            if (_tab == null) AddTab();
            _tab[(Row, Column)] = data;
            Column++;
        }
        /// <summary>
        /// Array formulas, merges and frozen panes are not recorded.
        /// </summary>
        public void WriteArrayFormula(string formula, int arrayLength) { }
        public void MergeCells(int startRow, int startColumn, int rowCount, int columnCount) { }
        public void SetFrozenRowColumnCounts(int rowCount = 0, int columnCount = 0) { }
        public void NextColumn(int columnCount = 1) { Column += columnCount; }
        public void LineFeed(int rowCount = 1) { Row += rowCount; Column = 0; }
        /// <summary>
        /// Counts finished reports. The older latent class test expects exactly one.
        /// </summary>
        public void FinishedWriting() { Finished++; }

        public IEnumerable<object> AllCells => Tabs.Values.SelectMany(t => t.Values);

        /// <summary>The cell to the right of the first cell holding text, on any tab.</summary>
        public object RightOf(string text, int offset = 1)
        {
            foreach (var tab in Tabs.Values)
                foreach (var cell in tab.Where(c => Equals(c.Value, text)).OrderBy(c => c.Key.Item1))
                    return tab.TryGetValue((cell.Key.Item1, cell.Key.Item2 + offset), out var v) ? v : null;
            return null;
        }
    }
}
