/*
 * These tests drive the CHO-to-CSV converter form through its controls the way a user would: they
 * set the file browser's name, click the Begin label on the status strip, and record the last
 * message raised by ReportToUser. One test checks the written CSV and the success message. Another
 * checks that a malformed CHO file produces an error report and leaves the browser enabled. The
 * remaining tests call the CHO-to-CHS converter on a missing file, and edit a sorted task-filter
 * grid to check that the edit reaches the task item behind that row.
 */
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Data.Cbc;
using Xunit;

namespace WinForms.Tests
{
    public class ConverterTests
    {
        [Fact]
        public void ChoFileIsConvertedToCsv()
        {
            // A random folder name keeps runs apart, and the finally block deletes the folder even
            // when an assertion fails.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            try
            {
                // Respondent 11: one task of two concepts with two attributes; concept 2 chosen.
                var cho = Path.Combine(folder, "data.cho");
                File.WriteAllLines(cho, new[] { "11 0 2 1 0", "2 1", "1 2", "2 1", "2 7" });

                string report = null;
                // The invariant culture keeps the message and CSV text compared below independent
                // of the machine's culture.
                using (var form = new ChoToCSVConverterForm { CurrentCulture = CultureInfo.InvariantCulture })
                {
                    // Each report overwrites the last, so only the final message is asserted.
                    form.ReportToUser += text => report = text;
                    form.Show();
                    ((FileBrowser)form.Controls.Find("browserCho", true).Single()).FileName = cho;
                    ((StatusStrip)form.Controls.Find("status", true).Single()).Items["toolStripLabelBegin"].PerformClick();
                }

                // The CSV is expected beside the CHO file, with the same base name.
                var csv = Path.Combine(folder, "data.csv");
                Assert.Equal($"The file '{csv}' has been written successfully.", report);
                // There is one row per concept, and Response is 1 only for concept 2, the chosen
                // one.
                Assert.Equal(
                    new[] { "RespondentNumber,Task,Concept,Attribute1,Attribute2,Response", "11,1,1,1,2,0", "11,1,2,2,1,1" },
                    File.ReadAllLines(csv));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ChoFileCanBeChosenAgainAfterAFailedConversion()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            try
            {
                var cho = Path.Combine(folder, "data.cho");
                File.WriteAllLines(cho, new[] { "not a respondent" });

                string report = null;
                using (var form = new ChoToCSVConverterForm { CurrentCulture = CultureInfo.InvariantCulture })
                {
                    form.ReportToUser += text => report = text;
                    form.Show();
                    var browser = (FileBrowser)form.Controls.Find("browserCho", true).Single();
                    browser.FileName = cho;
                    ((StatusStrip)form.Controls.Find("status", true).Single()).Items["toolStripLabelBegin"].PerformClick();

                    // The browser is checked while the form is still open, because the form is
                    // disposed when the using block ends.
                    Assert.StartsWith("The following error occurred: ", report);
                    Assert.True(browser.Enabled);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ChoToChsReturnsFalseWithTheMessageForAMissingChoFile()
        {
            var cho = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".cho");
            var message = string.Empty;

            // The CHS path is the CHO path with its extension changed, and the CHO file never
            // exists, so Convert must return false.
            Assert.False(BRASATEC.Desktop.Data.Cbc.DataFileInfo.ChoToChsConverter.Convert(Path.ChangeExtension(cho, ".chs"), cho, string.Empty, CultureInfo.InvariantCulture, ref message));
            // The message must name the missing file.
            Assert.Contains(Path.GetFileName(cho), message);
        }

        [Fact]
        public void TaskFilterEditsTheTaskShownInTheSortedRow()
        {
            var tasks = new CbcChoiceTaskListItemList
            {
                new CbcChoiceTaskListItem("Task B", CbcChoiceTaskType.Random, true),
                new CbcChoiceTaskListItem("Task A", CbcChoiceTaskType.Random, true),
            };
            using (var form = new Form())
            {
                var view = new TaskFilterView();
                form.Controls.Add(view);
                view.Initialize(tasks, null, null);
                form.Show();
                var grid = (DataGridView)view.Controls.Find("gridTaskList", true).Single();

                // Sorting by label, as a click on its header does, shows Task A first.
                grid.Sort(grid.Columns[1], ListSortDirection.Ascending);
                // After the sort, row 0 shows Task A, which is tasks[1]. Clearing its cell in
                // column 0 must change tasks[1] and leave tasks[0], Task B, included.
                grid[0, 0].Value = false;

                Assert.False(tasks[1].IncludeTask);
                Assert.True(tasks[0].IncludeTask);
            }
        }
    }
}
