using System.Globalization;
using BRASATEC.Files.Readers.Csv;

namespace BRASATEC.Data.IO
{
    /// <summary>
    /// Reads a CSV file line by line. ColumnLabels holds the first line without consuming it,
    /// so the caller decides whether it is a header.
    /// </summary>
    public class CSVFileReader : CsvFileReader
    {
        private CSVFileReader(string strFileName, CultureInfo locale)
            : base(strFileName, false, locale)
        {
        }

        public static CSVFileReader Open(string strFileName, CultureInfo locale)
        {
            string[] astrFirstLine;
            using (var peek = new CsvFileReader(strFileName, true, locale))
            {
                astrFirstLine = peek.ColumnLabels;
            }
            return new CSVFileReader(strFileName, locale) { ColumnLabels = astrFirstLine };
        }

        /// <summary>
        /// The fields of the next line; null at the end of the file.
        /// </summary>
        public string[] ReadLine()
        {
            return ReadRecord();
        }
    }
}
