/*
 * Checks MaxDiff coding and export on one respondent who saw items 0, 2, 4 and 3 of five and
 * picked 2 as best and 3 as worst. The coded build splits the answer into a best task and a
 * negated worst task, and the uncoded build adds anchor or threshold tasks. The build report
 * totals the choices, and the CSV, dummy-coded CSV and .cho exports write them out. xUnit makes a
 * new instance for each test, so every test gets a fresh directory from the constructor, which
 * Dispose deletes; only the .cho tests write into it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BRASATEC.Analysis.Build.MaxDiff.Legacy;
using BRASATEC.Analysis.Build.MaxDiff.Uncoded;
using BRASATEC.Analysis.MaxDiff.Abstractions;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Files.Writers.MaxDiff.Cho;
using BRASATEC.Files.Writers.MaxDiff.Csv;
using BRASATEC.Shared.OperationResult;
using Xunit;

namespace MaxDiffAnalysis.Tests
{
    public class MaxDiffBuildExportTests : IDisposable
    {
        /// <summary>
        /// The GUID in the name keeps each instance's directory apart.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "maxdiff-analysis-" + Guid.NewGuid().ToString("N"));

        public MaxDiffBuildExportTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        // Items 0, 2, 4, 3 shown; item 2 best, item 3 worst.
        private static MaxDiffRespondent Respondent(string id = "7") => new MaxDiffRespondent
        {
            ID = id,
            Tasks = new[] { new MaxDiffTask { Items = new[] { 0, 2, 4, 3 }, Best = 2, Worst = 3 } },
        };

        [Fact]
        public async Task LegacyBuild_CodesABestAndANegatedWorstTask()
        {
            var build = new MaxDiffCodedBuild(5, MaxDiffAnchorMethod.None, MaxDiffIncludedResponses.BestAndWorst, null);

            var coded = await build.CodeAsync(Respondent());

            Assert.Equal(2, coded.Tasks.Length);
            var best = coded.Tasks[0];
            // Four coded columns: the last item is the reference and codes as zeros.
            Assert.Equal(new double[] { 0, 0, 1, 0 }, best.X[1]);
            Assert.Equal(new double[] { 0, 0, 0, 0 }, best.X[2]);
            // Y marks the chosen row: position 1, where item 2 was shown.
            Assert.Equal(new double[] { 0, 1, 0, 0 }, best.Y);
            // In the worst task, item 3's row is negated, and Y marks position 3, where item 3
            // sits.
            Assert.Equal(new double[] { 0, 0, 0, -1 }, coded.Tasks[1].X[3]);
            Assert.Equal(new double[] { 0, 0, 0, 1 }, coded.Tasks[1].Y);
        }

        [Fact]
        public async Task UncodedBuild_AddsAnAnchorTaskWhenAllAreImportant()
        {
            var build = new MaxDiffUncodedBuild(5, MaxDiffAnchorMethod.DualResponse, MaxDiffIncludedResponses.BestAndWorst, null);
            var respondent = Respondent();
            // This answer, set on the one task, is expected to add a second task.
            respondent.Tasks[0].AnchorResponse = MaxDiffDualAnchorResponse.AllAreImportant;

            var built = await build.CodeAsync(respondent);

            Assert.Equal(2, built.Tasks.Length);
            Assert.Equal(new[] { 0, 2, 4, 3 }, built.Tasks[0].Items);
            Assert.Equal(2, built.Tasks[0].Best);
            Assert.Equal(3, built.Tasks[0].Worst);
            // Index 5, one past the last item, is the anchor; it ends the added task and is its
            // worst.
            Assert.Equal(5, built.Tasks[1].Items.Last());
            Assert.Equal(5, built.Tasks[1].Worst);
        }

        /// <summary>
        /// Reports one reason, MissingInferior, and no missing items for any respondent, with an
        /// unavailable utility of -20.
        /// </summary>
        private class InferiorMissingItems : IMaxDiffMissingItemInfo
        {
            public Task<double> GetUnavailableUtilityAsync() => Task.FromResult(-20d);
            public Task<IList<MaxDiffItemMissingReason>> GetUniqueReasonsAsync() => Task.FromResult((IList<MaxDiffItemMissingReason>)new[] { MaxDiffItemMissingReason.MissingInferior });
            public Task<IDictionary<int, MaxDiffItemMissingReason>> GetMissingItemsAsync(string id) => Task.FromResult((IDictionary<int, MaxDiffItemMissingReason>)new Dictionary<int, MaxDiffItemMissingReason>());
        }

        [Fact]
        public async Task UncodedBuild_RespondentWithNoInferiorItemHasEveryItemBeatTheThreshold()
        {
            var build = new MaxDiffUncodedBuild(5, MaxDiffAnchorMethod.None, MaxDiffIncludedResponses.BestAndWorst, new InferiorMissingItems());

            var built = await build.CodeAsync(Respondent());

            // One shown task, then one task per item against the threshold (uncoded index 5).
            Assert.Equal(6, built.Tasks.Length);
            // Each threshold task pairs one item with index 5 and has the item win; the first one
            // has item 0 best and the threshold worst.
            Assert.Equal(new[] { 0, 5 }, built.Tasks[1].Items);
            Assert.Equal(0, built.Tasks[1].Best);
            Assert.Equal(5, built.Tasks[1].Worst);
        }

        [Fact]
        public async Task LegacyBuild_RespondentWithNoInferiorItemHasEveryItemBeatTheThreshold()
        {
            // With no items missing for the respondent, all five items get threshold tasks, so 2 +
            // 5 = 7 tasks.
            var build = new MaxDiffCodedBuild(5, MaxDiffAnchorMethod.None, MaxDiffIncludedResponses.BestAndWorst, new InferiorMissingItems());

            var coded = await build.CodeAsync(Respondent());

            // A best and a worst task, then one task per item against the threshold.
            Assert.Equal(7, coded.Tasks.Length);
        }

        [Fact]
        public async Task BuildReport_CountsTheBestAndWorstChoices()
        {
            var build = new MaxDiffCodedBuild(5, MaxDiffAnchorMethod.None, MaxDiffIncludedResponses.BestAndWorst, null);
            // The report accumulates over CodeAsync calls: two respondents with one best and one
            // worst choice each give totals of 2.
            await build.CodeAsync(Respondent("1"));
            await build.CodeAsync(Respondent("2"));
            var grid = new RecordingReportGrid();

            build.BuildReport.GetBuildReport(grid, null);

            var cells = grid.Cells("Build Report").ToList();
            // Each value is read from the cell right after its label.
            Assert.Equal(2, Convert.ToInt32(cells[cells.IndexOf("Total respondents") + 1]));
            Assert.Equal(2, Convert.ToInt32(cells[cells.IndexOf("Total 'Best' choices") + 1]));
            Assert.Equal(2, Convert.ToInt32(cells[cells.IndexOf("Total 'Worst' choices") + 1]));
        }

        [Fact]
        public async Task CsvExport_WritesOneRowPerShownItem()
        {
            var stream = new MemoryStream();
            using (var export = new MaxDiffCsvChoiceFileExport(stream, 5, MaxDiffAnchorMethod.None, MaxDiffIncludedResponses.BestAndWorst, null, CultureInfo.InvariantCulture))
            {
                Assert.Equal(OperationResultStatus.Success, (await export.AddRespondentAsync(Respondent())).Status);
            }

            // Splitting on '\n' and then trimming each line drops any '\r', so the check holds
            // with either line ending.
            var lines = System.Text.Encoding.UTF8.GetString(stream.ToArray()).Trim().Split('\n').Select(l => l.Trim()).ToArray();
            // Items are written 1-based, so 0, 2, 4, 3 become 1, 3, 5, 4. The response is 1 for
            // the best, -1 for the worst and 0 otherwise.
            Assert.Equal(new[] { "ID,Set,Position,Item,Response", "7,1,1,1,0", "7,1,2,3,1", "7,1,3,5,0", "7,1,4,4,-1" }, lines);
        }

        [Fact]
        public async Task DummyCodedCsvExport_HeaderMatchesTheCodedColumns()
        {
            var stream = new MemoryStream();
            using (var export = new MaxDiffCsvChoiceFileExportDummyCoding(stream, Simulation.Labels(5), MaxDiffAnchorMethod.None, MaxDiffIncludedResponses.BestOnly, null, CultureInfo.InvariantCulture))
            {
                await export.AddRespondentAsync(Respondent());
            }

            var lines = System.Text.Encoding.UTF8.GetString(stream.ToArray()).Trim().Split('\n').Select(l => l.Trim()).ToArray();
            // Five items give four coded columns, Item 1 to Item 4.
            Assert.Equal("ID,Task,Concept,Item 1,Item 2,Item 3,Item 4,Response", lines[0]);
            Assert.Equal("7,1,2,0,0,1,0,1", lines[2]);
            // One header line plus one line per shown concept: 1 + 4.
            Assert.Equal(5, lines.Length);
        }

        [Fact]
        public async Task ChoExport_WritesTheCodedTasksAndTheAttributeFile()
        {
            var file = Path.Combine(_dir, "study.cho");
            using (var export = new MaxDiffChoiceFileExport(file, 5, MaxDiffAnchorMethod.None, MaxDiffIncludedResponses.BestAndWorst, null))
            {
                await export.AddRespondentAsync(Respondent());
                export.WriteAttributeFile(Simulation.Labels(5));
            }

            var lines = File.ReadAllLines(file);
            // The respondent's block starts with a line led by its ID, 7.
            Assert.Equal("7 0 4 2 0", lines[0]);
            Assert.Equal("4 1", lines[1]);
            Assert.Equal(" 0 0 1 0", lines[3]);
            Assert.Equal("2 99", lines[6]);
            Assert.Equal("4 99", lines[12]);
            // The .att file shares the .cho name. Blank lines and repeats are dropped before
            // comparing, and only the four coded items' labels are expected.
            var labels = File.ReadAllLines(Path.ChangeExtension(file, ".att")).Where(l => l.Length > 0).Distinct();
            Assert.Equal(new[] { "Item 1", "Item 2", "Item 3", "Item 4" }, labels);
        }

        [Fact]
        public async Task ChoExport_NumbersAlphanumericIds()
        {
            var file = Path.Combine(_dir, "ids.cho");
            using (var export = new MaxDiffChoiceFileExport(file, 5, MaxDiffAnchorMethod.None, MaxDiffIncludedResponses.BestOnly, null))
            {
                await export.AddRespondentAsync(Respondent("A17"));
            }

            // An ID that is not a number is replaced by a number; with no IDs written yet, it
            // becomes 1.
            Assert.StartsWith("1 0 4 1 0", File.ReadAllLines(file)[0]);
        }

        [Fact]
        public async Task ChoExport_NumbersAlphanumericIdsPastTheIdsAlreadyWritten()
        {
            var file = Path.Combine(_dir, "mixed.cho");
            using (var export = new MaxDiffChoiceFileExport(file, 5, MaxDiffAnchorMethod.None, MaxDiffIncludedResponses.BestOnly, null))
            {
                await export.AddRespondentAsync(Respondent("2"));
                await export.AddRespondentAsync(Respondent("A17"));
            }

            // After ID 2, the alphanumeric ID becomes 3. Filtering on the line's tail picks the
            // two respondent header lines out from the task lines.
            Assert.Equal(new[] { "2 0 4 1 0", "3 0 4 1 0" }, File.ReadAllLines(file).Where(l => l.EndsWith(" 0 4 1 0")));
        }
    }
}
