using System.Globalization;
using System.IO;
using System.Text;

namespace BRASATEC.Files.Readers.Csv
{
    /// <summary>
    /// Reads a CSV file. The file is opened for reading while others may still write to it.
    /// </summary>
    public class CsvFileReader : CsvStreamReader
    {
        public CsvFileReader(string fileName)
            : this(fileName, true)
        {
        }

        public CsvFileReader(string fileName, bool hasHeader)
            : this(fileName, hasHeader, null)
        {
        }

        public CsvFileReader(string fileName, bool hasHeader, CultureInfo cultureInfo)
            : base(OpenFile(fileName), hasHeader, cultureInfo)
        {
        }

        private static TextReader OpenFile(string fileName)
        {
            return new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.UTF8, true);
        }
    }
}
