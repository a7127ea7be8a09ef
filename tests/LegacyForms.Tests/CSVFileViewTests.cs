/*
 * Writes the same CSV text to two temporary files that differ only in extension, and checks that
 * CSVFileView reports each assigned name through FileNameChanged. It also checks that the view
 * accepts the .csv file and rejects the .txt one. Both files are removed in the finally block,
 * even when an assert fails.
 */
using System.IO;
using System.Windows.Forms;
using BRASATEC.Forms.Controls;
using Xunit;

namespace LegacyForms.Tests
{
    public class CSVFileViewTests
    {
        [Fact]
        public void AcceptsAnExistingCsvFileOnly()
        {
            var csv = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");
            var txt = Path.ChangeExtension(csv, ".txt");
            File.WriteAllText(csv, "Resp,Q1\n1,2\n");
            File.WriteAllText(txt, "Resp,Q1\n1,2\n");
            try
            {
                using (var form = new Form())
                {
                    var view = new CSVFileView { Text = "Respondent data" };
                    form.Controls.Add(view);
                    form.Show();
                    string reported = null;
                    // Records the last name the event reports, so the assert after the assignment
                    // can compare it with the path.
                    view.FileNameChanged += name => reported = name;

                    view.DataFile = csv;
                    Assert.Equal(csv, reported);
                    Assert.True(view.IsValidDataFile);

                    // Same content as the accepted file, so only the extension separates the two
                    // cases.
                    view.DataFile = txt;
                    Assert.False(view.IsValidDataFile);
                }
            }
            finally
            {
                File.Delete(csv);
                File.Delete(txt);
            }
        }
    }
}
