/*
 * Message templates for CSV read failures, filled in by string.Format. In the row messages {0} is
 * the row number, and the non-rectangular message also takes the row's field count and the
 * header's column count.
 */
namespace BRASATEC.Files.Readers.Core.Csv
{
    public static class CsvFileReaderMessages
    {
        public static readonly string BadDataMessage = "Row {0} has a quote character (\") that has not been closed or escaped by double quoting (\"\").";
        public static readonly string FileMinNumColumns = "The file must contain at least {0} columns.";
        public static readonly string FileDataNotDouble = "Row {0} in the {1} file does not have numeric data in column {2}.";
        public static readonly string FileDataNotInteger = "Row {0} in the {1} file does not have whole number in column {2}.";
        public static readonly string FileNotRectangular = "Row {0} does not have the same number of values ({1}) as the header ({2}).";
    }
}
