using System.Collections.Generic;
using System.Globalization;
using BRASATEC.Files.Writers.Csv;

namespace BRASATEC.Data.IO
{
    /// <summary>
    /// Writes a CSV data file line by line in the locale's number format and list separator.
    /// </summary>
    public class CSVFileWriter : CsvFileWriter
    {
        private CSVFileWriter(string fileName, CultureInfo locale) : base(fileName, locale)
        {
        }

        /// <summary>
        /// Creates the file, replacing any file of that name.
        /// </summary>
        public static CSVFileWriter Create(string fileName, CultureInfo locale)
        {
            return new CSVFileWriter(fileName, locale);
        }

        public void AddLine<T>(IEnumerable<T> fields)
        {
            WriteRecord(fields);
        }
    }
}
