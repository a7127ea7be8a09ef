/*
 * Tests the CSV writer and readers by writing files to the temp folder and reading them back. Each
 * test uses a fresh GUID file name and deletes the file in finally, so a failed assertion leaves
 * no file behind. The tests cover quoting of separators, quotes and line breaks, and
 * culture-driven separators and decimal marks. They also cover a numeric reader that detects an
 * optional header and refuses text in numeric columns.
 */
using System;
using System.Globalization;
using System.IO;
using BRASATEC.Files.Readers.Csv;
using BRASATEC.Files.Writers.Csv;
using Xunit;

namespace Mathematics.Tests
{
    public class CsvTests
    {
        [Fact]
        public void WrittenRecordsReadBackWithQuotedFields()
        {
            var fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            try
            {
                using (var writer = new CsvFileWriter(fileName))
                {
                    writer.WriteRecord(new[] { "Id", "Name", "Note" });
                    // The comma, the quote characters and the embedded newline each need the field
                    // to be quoted on write.
                    writer.WriteRecord(new object[] { 1, "Smith, Jane", "says \"hi\"\nthen leaves" });
                    // DBNull and an empty string are both read back as empty fields.
                    writer.WriteRecord(new object[] { 2.5, DBNull.Value, "" });
                }

                using (var reader = new CsvFileReader(fileName))
                {
                    Assert.Equal(new[] { "Id", "Name", "Note" }, reader.ColumnLabels);
                    // The \n written inside the quoted field is read back as Environment.NewLine.
                    Assert.Equal(new[] { "1", "Smith, Jane", "says \"hi\"" + Environment.NewLine + "then leaves" }, reader.ReadRecord());
                    Assert.Equal(3, reader.Line);
                    Assert.Equal(new[] { "2.5", "", "" }, reader.ReadRecord());
                    // Null marks the end of the file.
                    Assert.Null(reader.ReadRecord());
                }
            }
            finally
            {
                File.Delete(fileName);
            }
        }

        [Fact]
        public void CultureSetsTheSeparatorAndNumberFormat()
        {
            var culture = new CultureInfo("en-US");
            // ListSeparator becomes the field separator and NumberDecimalSeparator the decimal
            // mark. So 1.5 is written as 1,5, and a field holding ; has to be quoted.
            culture.TextInfo.ListSeparator = ";";
            culture.NumberFormat.NumberDecimalSeparator = ",";
            var fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            try
            {
                using (var writer = new CsvFileWriter(fileName, culture))
                {
                    writer.WriteRecord(new object[] { 1.5, "a;b" });
                }

                // Trimming removes any byte order mark and line ending, so only the record text is
                // compared.
                Assert.Equal("1,5;\"a;b\"", File.ReadAllText(fileName).Trim('\uFEFF', '\r', '\n'));
                // With false, the first line is returned by ReadRecord as data instead of being
                // taken as column labels.
                using (var reader = new CsvFileReader(fileName, false, culture))
                {
                    Assert.Equal(new[] { "1,5", "a;b" }, reader.ReadRecord());
                }
            }
            finally
            {
                File.Delete(fileName);
            }
        }

        [Fact]
        public void NumericReaderFindsTheOptionalHeaderAndRejectsText()
        {
            var fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            try
            {
                File.WriteAllText(fileName, "Resp,Task,Value\nR1,1,0.5\nR2,x,1\n");
                // Column 0 is exempt from numeric parsing, so R1 is accepted there. The text in
                // the other columns of the first line makes it the header.
                using (var reader = new NumericCsvFileReader(fileName, CultureInfo.InvariantCulture, new[] { 0 }))
                {
                    Assert.Equal(new[] { "Resp", "Task", "Value" }, reader.ColumnLabels);
                    Assert.Equal(new[] { "R1", "1", "0.5" }, reader.ReadRecord());
                    // The x sits in column 1, which is not exempt, so parsing it throws
                    // FormatException.
                    Assert.Throws<FormatException>(() => reader.ReadRecord());
                }

                File.WriteAllText(fileName, "1,1,0.5\n1,2,\n");
                // With no exempt columns, every field of the first line parses as a number, so no
                // header is taken and ColumnLabels stays null.
                using (var reader = new NumericCsvFileReader(fileName, CultureInfo.InvariantCulture))
                {
                    Assert.Null(reader.ColumnLabels);
                    Assert.Equal(new[] { "1", "1", "0.5" }, reader.ReadRecord());
                    // An empty trailing field is kept as an empty string rather than refused.
                    Assert.Equal(new[] { "1", "2", "" }, reader.ReadRecord());
                    // SeekToBegin returns to the first record, which is data here because there is
                    // no header.
                    reader.SeekToBegin();
                    Assert.Equal(new[] { "1", "1", "0.5" }, reader.ReadRecord());
                }
            }
            finally
            {
                File.Delete(fileName);
            }
        }
    }
}
