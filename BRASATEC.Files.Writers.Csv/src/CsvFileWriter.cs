using System.Globalization;
using System.IO;
using System.Text;

namespace BRASATEC.Files.Writers.Csv
{
    /// <summary>
    /// Writes a CSV file, replacing any file of that name. The file is UTF-8 with a byte order
    /// mark unless another encoding is given.
    /// </summary>
    public class CsvFileWriter : CsvStreamWriter
    {
        public CsvFileWriter(string fileName)
            : this(fileName, null)
        {
        }

        public CsvFileWriter(string fileName, CultureInfo cultureInfo)
            : this(fileName, new UTF8Encoding(true), cultureInfo)
        {
        }

        public CsvFileWriter(string fileName, Encoding encoding, CultureInfo cultureInfo)
            : base(new StreamWriter(fileName, false, encoding), cultureInfo)
        {
        }
    }
}
