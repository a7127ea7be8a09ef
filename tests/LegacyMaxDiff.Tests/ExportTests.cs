/*
 * Checks the MaxDiff export formats on one three-item task: the long CSV choice file, the
 * dummy-coded CSV, and the .cho choice file with its companion .att label file. Stream-based
 * exports are read back through Lines. File-based ones use unique temporary names and delete both
 * files in finally blocks.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using BRASATEC.Analysis.MaxDiff;
using Xunit;

namespace LegacyMaxDiff.Tests
{
    public class ExportTests
    {
        /// <summary>
        /// Items 2, 0 and 5 are shown in that order; item 0 is best and item 5 worst.
        /// </summary>
        private static Respondent OneTask(string id) => new Respondent
        {
            ID = id,
            Tasks = new[] { new Task { Items = new[] { 2, 0, 5 }, Best = 0, Worst = 5 } }
        };

        /// <summary>
        /// Decodes the UTF-8 bytes, drops a leading byte-order mark if one was written, and splits
        /// on either line ending, discarding empty lines.
        /// </summary>
        private static string[] Lines(MemoryStream stream) =>
            Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF').Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);

        [Fact]
        public void Csv_choice_export_writes_one_row_per_shown_item()
        {
            var stream = new MemoryStream();
            string message = "";
            using (var export = CSVChoiceFileExport.Create(stream, 6, CultureInfo.InvariantCulture))
            {
                Assert.True(export.AddRespondent(OneTask("7"), ref message));
                // A respondent with no tasks is rejected, the message names it, and the report
                // below counts only respondent 7.
                Assert.False(export.AddRespondent(new Respondent { ID = "8", Tasks = new Task[0] }, ref message));
                Assert.Contains("Respondent 8", message);

                int respondents = 0, tasks = 0;
                message = "";
                export.GetReport(ref respondents, ref tasks, ref message);
                Assert.Equal(1, respondents);
                Assert.Equal(1, tasks);
            }

            var lines = Lines(stream).Select(l => l.Replace("\"", "")).ToArray();
            // Item numbers are written 1-based, so 2, 0 and 5 become 3, 1 and 6. The response is 1
            // at position 2 (best), -1 at position 3 (worst) and 0 otherwise.
            Assert.Equal(new[] { "ID,Set,Position,Item,Response", "7,1,1,3,0", "7,1,2,1,1", "7,1,3,6,-1" }, lines);
        }

        [Fact]
        public void Dummy_coded_csv_export_codes_best_and_worst_sets()
        {
            var stream = new MemoryStream();
            string message = "";
            using (var export = CSVChoiceFileExportDummyCoding.Create(stream, 6, Simulated.Labels, AnchorMethod.Constant, MaxDiffIncludedResponses.BestAndWorst, CultureInfo.InvariantCulture))
                Assert.True(export.AddRespondent(OneTask("7"), ref message));

            var lines = Lines(stream).Select(l => l.Replace("\"", "")).ToArray();
            // Constant anchoring: the last item is the reference and has no column.
            Assert.Equal("ID,Task,Concept,A,B,C,D,E,Response", lines[0]);
            // Task 1 is the best set: C and A get 1, F has no column, and A's row answers 1. Task
            // 2 is the worst set: the codes are negated, and the F row answers 1.
            Assert.Equal(new[]
            {
                "7,1,1,0,0,1,0,0,0", "7,1,2,1,0,0,0,0,1", "7,1,3,0,0,0,0,0,0",
                "7,2,1,0,0,-1,0,0,0", "7,2,2,-1,0,0,0,0,0", "7,2,3,0,0,0,0,0,1",
            }, lines.Skip(1));
        }

        [Fact]
        public void Dummy_coded_csv_file_keeps_non_ascii_labels()
        {
            var file = Path.Combine(Path.GetTempPath(), "h055_" + Guid.NewGuid().ToString("N") + ".csv");
            try
            {
                var labels = new[] { "Caf\u00e9", "B", "C", "D", "E", "F" };
                // Creating and disposing without respondents is enough to write the header line
                // tested below.
                using (CSVChoiceFileExportDummyCoding.Create(file, 6, labels, AnchorMethod.Constant, MaxDiffIncludedResponses.BestAndWorst, CultureInfo.InvariantCulture)) { }

                // The accented label must survive writing and reading the file.
                Assert.Contains("Caf\u00e9", File.ReadAllLines(file)[0]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void Anchored_cho_export_writes_one_label_per_coded_parameter()
        {
            var file = Path.Combine(Path.GetTempPath(), "h055_" + Guid.NewGuid().ToString("N") + ".cho");
            try
            {
                string message = "";
                using (var export = ChoiceFileExport.Create(file, 6, AnchorMethod.DualResponse, MaxDiffIncludedResponses.Best))
                {
                    Assert.True(export.AddRespondent(OneTask("7"), ref message));
                    export.WriteAttributeFile(Simulated.Labels);
                }

                // The third field is 6 here against 5 for the unanchored file below, and the .att
                // file lists all six labels rather than five.
                Assert.StartsWith("7 0 6 ", File.ReadAllLines(file)[0]);
                // Empty lines are dropped and repeated labels collapsed before comparing with the
                // label list.
                var labels = File.ReadAllLines(Path.ChangeExtension(file, ".att")).Where(l => l.Length > 0).Distinct();
                Assert.Equal(Simulated.Labels, labels);
            }
            finally
            {
                File.Delete(file);
                File.Delete(Path.ChangeExtension(file, ".att"));
            }
        }

        [Fact]
        public void Cho_export_writes_coded_sets_and_the_attribute_file()
        {
            var file = Path.Combine(Path.GetTempPath(), "h055_" + Guid.NewGuid().ToString("N") + ".cho");
            try
            {
                string message = "";
                using (var export = ChoiceFileExport.Create(file, 6, AnchorMethod.None, MaxDiffIncludedResponses.Best))
                {
                    Assert.True(export.AddRespondent(OneTask("7"), ref message));
                    export.WriteAttributeFile(Simulated.Labels);
                }

                var lines = File.ReadAllLines(file);
                // The three concept rows follow the shown order C, A, F over five columns; F, the
                // last item, has no column and is all zeros.
                Assert.Equal(new[] { "7 0 5 1 0", "3 1", " 0 0 1 0 0", " 1 0 0 0 0", " 0 0 0 0 0", "2 99" }, lines);
                var labels = File.ReadAllLines(Path.ChangeExtension(file, ".att")).Where(l => l.Length > 0).Distinct();
                // Only the first five labels appear, because the last item has no coded column.
                Assert.Equal(Simulated.Labels.Take(5), labels);
            }
            finally
            {
                File.Delete(file);
                File.Delete(Path.ChangeExtension(file, ".att"));
            }
        }
    }
}
