/*
 * Checks MaxDiff respondent coding. The data provider's variable count must equal Build's coded
 * parameter count for each anchor method. Dual-response answers must add anchor sets, and the
 * build report must count them. Best-only and worst-only coding must drop the other answer.
 * RoundTrip writes a coded or uncoded respondent with a BinaryWriter and reads it back through a
 * memory-mapped view, checking the field values and the byte count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using BRASATEC.Analysis.MaxDiff;
using Xunit;

namespace LegacyMaxDiff.Tests
{
    public class BuildTests
    {
        [Fact]
        public void Data_provider_sizes_the_variables_as_Build_codes_them()
        {
            // Each of these four anchor methods must give the same count from both classes.
            foreach (var anchor in new[] { AnchorMethod.NoAnchoredScaling, AnchorMethod.Direct, AnchorMethod.Dual, AnchorMethod.DirectThenIndirect })
                using (var provider = DataProvider.Create(Simulated.Labels, Simulated.ItemsPerSet, anchor))
                    Assert.Equal(Build.Create(Simulated.Labels.Length, anchor, MaxDiffIncludedResponses.BestAndWorst).CodedParameterCount, provider.VariableCount);
        }

        [Fact]
        public void Dual_response_build_adds_anchor_sets_and_reports_the_answers()
        {
            var respondents = Simulated.WithDualAnswers(Simulated.Respondents(5, 2, tasks: 6), -0.8);
            var build = Build.Create(Simulated.Labels.Length, AnchorMethod.Dual, MaxDiffIncludedResponses.BestAndWorst);
            var coded = respondents.Select(build.Code).ToArray();

            var answers = respondents.SelectMany(r => r.Tasks).GroupBy(t => t.AnchorResponse).ToDictionary(g => g.Key, g => g.Count());
            int extra = answers.Where(a => a.Key != DualAnchorResponse.SomeAreImportant).Sum(a => a.Value);
            // Each of the 5 × 6 tasks codes into a best set and a worst set, 60 in all. Every task
            // answered other than "some are important" adds one more set.
            Assert.Equal(5 * 6 * 2 + extra, coded.Sum(r => r.Tasks.Length));
            Assert.True(extra > 0);
            // "Some" sets carry the anchor row unchosen; "all" adds one set whose chosen row is the anchor.
            int anchorRows = coded.SelectMany(r => r.Tasks).Count(t => t.X.Length == Simulated.ItemsPerSet + 1);
            // Trace: 20 "some" tasks and 10 others give 20 × 2 + 10 = 50 sets that carry the
            // anchor row.
            Assert.Equal(answers[DualAnchorResponse.SomeAreImportant] * 2 + extra, anchorRows);

            var grid = new RecordingGrid();
            build.GetBuildReport(grid);
            Assert.Equal(5, grid.RightOf("Total respondents"));
            // 30 = 5 respondents × 6 tasks; the added anchor sets do not count as Best choices.
            Assert.Equal(30, grid.RightOf("Total 'Best' choices"));
            foreach (var answer in answers)
            {
                // Maps each dual answer to the label of its row in the report grid.
                var label = answer.Key == DualAnchorResponse.AllAreImportant ? "All are important"
                    : answer.Key == DualAnchorResponse.NoneAreImportant ? "None are important" : "Some are important";
                Assert.Equal(answer.Value, Convert.ToInt32(grid.RightOf(label)));
            }
        }

        [Fact]
        public void Best_only_coding_drops_worst_answers_and_tasks_left_without_a_choice()
        {
            var respondent = new Respondent
            {
                ID = "1",
                Tasks = new[]
                {
                    new Task { Items = new[] { 0, 1, 2 }, Best = 1, Worst = 2 },
                    new Task { Items = new[] { 3, 4, 5 }, Worst = 3 },
                }
            };
            // The second task has only a worst answer, so under best-only coding it drops out, and
            // the kept task has its worst cleared to -1.
            var coded = NewBuild.Create(6, AnchorMethod.None, MaxDiffIncludedResponses.Best).Code(respondent);
            var task = Assert.Single(coded.Tasks);
            Assert.Equal(1, task.Best);
            Assert.Equal(-1, task.Worst);

            var sets = Build.Create(6, AnchorMethod.None, MaxDiffIncludedResponses.Worst).Code(respondent).Tasks;
            Assert.Equal(2, sets.Length);
            // Worst-only coding keeps both tasks, since each has a worst answer, and no coded X
            // value is positive.
            Assert.All(sets, t => Assert.DoesNotContain(t.X.SelectMany(x => x), v => v > 0));
        }

        [Fact]
        public void Coded_respondents_read_back_from_a_mapped_file_as_written()
        {
            var respondent = Simulated.Respondents(1, 4).Single();
            respondent.Demographics = new[] { 1.0, 3.5 };
            respondent.Weight = 2.5;
            // Build produces coded X and Y values; NewBuild keeps the raw items, best and worst,
            // so the two cover both serialization forms.
            var coded = Build.Create(6, AnchorMethod.None, MaxDiffIncludedResponses.BestAndWorst).Code(respondent);
            var uncoded = NewBuild.Create(6, AnchorMethod.None, MaxDiffIncludedResponses.BestAndWorst).Code(respondent);

            // The size is taken before writing; RoundTrip checks it against the bytes actually
            // written.
            var copy = RoundTrip(coded, coded.GetSerializedSize(true), w => coded.Serialize(w, true));
            Assert.Equal(coded.ID, copy.ID);
            Assert.Equal(2.5, copy.Weight);
            Assert.Equal(coded.Demographics, copy.Demographics);
            Assert.Equal(coded.Tasks.SelectMany(t => t.X.SelectMany(x => x).Concat(t.Y)), copy.Tasks.SelectMany(t => t.X.SelectMany(x => x).Concat(t.Y)));

            var copy2 = RoundTrip(uncoded, uncoded.GetSerializedSize(true), w => uncoded.Serialize(w, true));
            Assert.Equal(uncoded.Tasks.Select(t => string.Join(",", t.Items) + "|" + t.Best + "|" + t.Worst),
                copy2.Tasks.Select(t => string.Join(",", t.Items) + "|" + t.Best + "|" + t.Worst));
        }

        // Writes with the BinaryWriter layout and reads with the mapped-view reader: both must agree.
        private static T RoundTrip<T>(T respondent, int size, Action<BinaryWriter> serialize) where T : BRASATEC.Analysis.IMemoryMappedFileSerialization, new()
        {
            // A fresh temporary file, deleted in the finally block whether or not the asserts
            // pass.
            var file = Path.GetTempFileName();
            try
            {
                using (var writer = new BinaryWriter(File.Create(file)))
                    serialize(writer);
                // The written length must equal the declared size, or the mapped view below would
                // not cover the record exactly.
                Assert.Equal(size, new FileInfo(file).Length);
                using (var mmf = MemoryMappedFile.CreateFromFile(file, FileMode.Open, null, size, MemoryMappedFileAccess.Read))
                using (var va = mmf.CreateViewAccessor(0, size, MemoryMappedFileAccess.Read))
                {
                    var copy = new T();
                    // Deserialize returns the bytes it consumed, which must equal the size the
                    // writer produced.
                    Assert.Equal(size, copy.Deserialize(va, true));
                    return copy;
                }
            }
            finally { File.Delete(file); }
        }
    }
}
