/*
 * Exercises the CBC data readers on small CSV files: reading respondents and tasks from a choice
 * file with a header, failing a .cho conversion whose input does not exist, inferring attribute
 * levels and coding from the codes, and rejecting a design whose versions carry different
 * attribute counts. WriteFile gives every test its own randomly named file, so the tests share no
 * state.
 */
using System.Globalization;
using System.IO;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;
using Xunit;

namespace LegacyAnalysis.Tests
{
    public class CbcDataTests
    {
        private static string WriteFile(params string[] lines)
        {
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");
            File.WriteAllLines(file, lines);
            return file;
        }

        [Fact]
        public void CsvChoiceFile_SkipsHeaderAndReadsRespondentsAndTasks()
        {
            var file = WriteFile(
                "Resp,Task,Concept,Brand,Price,Response",
                "1,1,1,1,2,1", "1,1,2,2,1,0", "1,2,1,3,1,0", "1,2,2,1,2,1",
                "2,1,1,2,2,0", "2,1,2,3,1,1");

            using (var data = CSVChoiceFile.Open(file, CultureInfo.InvariantCulture))
            {

                CBCRespondent resp;
                Assert.True(data.ReadNextRespondent(out resp));
                Assert.Equal("1", resp.ID);
                Assert.Equal(2, resp.TaskCount);
                // Tasks is zero based, so Tasks[1][0, 0] is task 2, concept 1, Brand, which the
                // row 1,2,1,3,1,0 sets to 3.
                Assert.Equal(3, resp.Tasks[1][0, 0]);
                Assert.Equal(new[] { 0d, 1d }, resp.Tasks[1].Responses);

                Assert.True(data.ReadNextRespondent(out resp));
                Assert.Equal("2", resp.ID);
                Assert.Equal(1, resp.TaskCount);
                Assert.False(data.ReadNextRespondent(out resp));
            }
        }

        [Fact]
        public void ChoToChs_MissingChoFileReturnsFalseWithTheMessage()
        {
            var cho = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".cho");
            string results = null;

            // The .cho path was never written, so Convert is expected to return false and put that
            // file's name in results.
            Assert.False(ChoToChsConverter.Convert(Path.ChangeExtension(cho, ".chs"), cho, string.Empty, CultureInfo.InvariantCulture, ref results));
            Assert.Contains(Path.GetFileName(cho), results);
        }

        [Fact]
        public void BuildAttributeTable_WholeCodesAreLevelsAndFractionsAreContinuous()
        {
            // These rows have no header and hold respondent, task, concept, two attributes and
            // response. The whole codes 1 and 3 are expected to give 3 categorical levels. The 2.5
            // makes the second attribute continuous with 0 levels. Without a header there are no
            // labels.
            var file = WriteFile("1,1,1,1,2.5,1", "1,1,2,3,4,0");

            int[] levels = null;
            AttributeCodingMethod[] codings = null;
            string[] labels = null;
            CSVChoiceFile.BuildAttributeTable(file, CultureInfo.InvariantCulture, ref levels, ref codings, ref labels);

            Assert.Equal(new[] { 3, 0 }, levels);
            Assert.Equal(new[] { AttributeCodingMethod.Categorical, AttributeCodingMethod.Continuous }, codings);
            Assert.Null(labels);
        }

        [Fact]
        public void DesignFile_VersionWithOtherAttributeCountThanFixedTasksIsRejected()
        {
            var file = WriteFile(
                "Version,Task,Concept,Brand,Price",
                "0,1,1,1,2", "0,1,2,2,1",
                "1,2,1,1,2,3", "1,2,2,2,1,3");

            // Version 0 rows have two attribute columns and version 1 rows have three, and the
            // first ReadNextVersion is already expected to throw.
            using (var design = DesignFile.Open(file, CultureInfo.InvariantCulture))
            {
                var e = Assert.Throws<System.Exception>(() => design.ReadNextVersion(out _));
                Assert.Contains("different numbers of attributes", e.Message);
            }
        }
    }
}
