/*
 * Checks that two ConjointUtilityReportGenerator runs in flight at once each list only their own
 * respondents. A stub provider serves utility records from a dictionary of tasks. One of those
 * tasks comes from a TaskCompletionSource, so the first report stalls part-way while the second
 * runs to the end. The generator is found by name in the assembly of ConjointUtilityRescaler and
 * called as a static method through reflection. Grid keeps every written value per tab, in order,
 * so the test can search a tab's rows.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Shared.ReportGrid.Abstractions;
using Xunit;

namespace Studio.Tests
{
    public class ConjointUtilityReportGeneratorTests
    {
        /// <summary>
        /// The model has two attributes with two levels each, matching UtilityCount of 4, with no
        /// None parameter.
        /// </summary>
        private class Provider : IConjointUtilityProvider
        {
            private readonly Dictionary<string, Task<UtilityRecord>> _records;

            public Provider(Dictionary<string, Task<UtilityRecord>> records) => _records = records;

            public IAttributeModel Model { get; } = new AttributeModel(new[] { 2, 2 });
            public bool ContainsNoneParameter => false;
            public UtilityType UtilityType => UtilityType.Aggregate;
            public int RespondentCount => _records.Count;
            public int UtilityCount => 4;

            public Task<IEnumerable<string>> GetRespondentIdsAsync(CancellationToken cancellationToken) =>
                Task.FromResult<IEnumerable<string>>(_records.Keys.ToArray());

            /// <summary>
            /// The stored task is handed back as it is, so a pending record stays pending until the
            /// test completes it.
            /// </summary>
            public Task<UtilityRecord> GetUtilitiesAsync(string id, CancellationToken cancellationToken) => _records[id];
        }

        // Keeps what is written on each tab, in order.
        private class Grid : IReportGrid
        {
            private string _tab = "";
            public Dictionary<string, List<object>> Tabs { get; } = new Dictionary<string, List<object>>();
            public int Row => 0;
            public int Column => 0;
            public void Clear() => Tabs.Clear();
            /// <summary>
            /// BeginWriting clears every tab, so a grid holds only what the latest report wrote.
            /// </summary>
            public void BeginWriting(bool addTab = false, string title = "") => Clear();
            /// <summary>
            /// AddTab makes the new tab current and replaces any tab of the same title with an
            /// empty list.
            /// </summary>
            public void AddTab(string title = "") => Tabs[_tab = title] = new List<object>();
            public void SetCurrentTab(string tabName) => _tab = tabName;
            public void SetPosition(int r, int c) { }
            /// <summary>
            /// Only the data is kept. Write adds it to the current tab, which must already exist
            /// through AddTab.
            /// </summary>
            public void Write(object data, ReportGridContentType contentType = ReportGridContentType.Default, int? numericPrecision = null, ReportGridAlignment horizontalAlignment = ReportGridAlignment.Default, ReportGridCellStyles cellStyle = ReportGridCellStyles.None, int? fontSize = null, ReportGridFontStyles fontStyle = ReportGridFontStyles.None, Color? fontColor = null, Color? cellColor = null) => Tabs[_tab].Add(data);
            public void WriteArrayFormula(string formula, int arrayLength) { }
            public void MergeCells(int startRow, int startColumn, int rowCount, int columnCount) { }
            public void SetFrozenRowColumnCounts(int rowCount = 0, int columnCount = 0) { }
            public void NextColumn(int columnCount = 1) { }
            public void LineFeed(int rowCount = 1) { }
            public void FinishedWriting() { }
        }

        private static Task<UtilityRecord> Record(string id) =>
            Task.FromResult(new UtilityRecord { ID = id, Utilities = new[] { 1.0, -1.0, 0.5, -0.5 } });

        /// <summary>
        /// Invoking the static method returns the report's Task. An exception thrown before its
        /// first await arrives wrapped in TargetInvocationException.
        /// </summary>
        private static Task GenerateReport(IConjointUtilityProvider provider, IReportGrid grid) =>
            (Task)typeof(BRASATEC.ZaldeVia.Classes.ConjointUtilityRescaler).Assembly
                .GetType("BRASATEC.Desktop.LighthouseStudio.Core.Analysis.ConjointUtilityReportGenerator")
                .GetMethod("GenerateReport")
                .Invoke(null, new object[] { "Test", provider, "Project", "Exercise", "Fit", grid });

        [Fact]
        public void AReportGeneratedWhileAnotherIsUnderWayListsOnlyItsOwnRespondents()
        {
            var firstRecord = new TaskCompletionSource<UtilityRecord>();
            var first = new Provider(new Dictionary<string, Task<UtilityRecord>> { ["a1"] = firstRecord.Task, ["a2"] = Record("a2") });
            var second = new Provider(new Dictionary<string, Task<UtilityRecord>> { ["b1"] = Record("b1") });
            var firstGrid = new Grid();
            var secondGrid = new Grid();

            // The first report waits for its first respondent while the second is generated whole.
            var firstReport = GenerateReport(first, firstGrid);
            // The second report is awaited to the end while the first is still waiting for a1.
            GenerateReport(second, secondGrid).GetAwaiter().GetResult();
            // Completing a1 lets the first report continue after the second has written its rows.
            firstRecord.SetResult(Record("a1").Result);
            firstReport.GetAwaiter().GetResult();

            var rows = firstGrid.Tabs["Respondent Utilities (Raw)"];
            Assert.Contains("a1", rows);
            Assert.Contains("a2", rows);
            Assert.DoesNotContain("b1", rows);
        }
    }
}
