using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BRASATEC.Files.Writers.Csv;

namespace BRASATEC.Data.IO
{
    /// <summary>
    /// Common facts of CSV data files.
    /// </summary>
    public static class CSVFile
    {
        public static readonly string FileFilter = "CSV Files (*.csv)|*.csv";

        public const string FileExtension = ".csv";

        /// <summary>
        /// One CSV line (without its line end) of the fields, separated by the locale's list
        /// separator; with quoteAll every field is quoted, otherwise only those that need it.
        /// </summary>
        public static string FormatLine(IEnumerable<string> fields, CultureInfo locale, bool quoteAll = false)
        {
            if (quoteAll)
            {
                var separator = locale?.TextInfo.ListSeparator;
                var delimiter = separator != null && separator.Length == 1 ? separator : ",";
                return string.Join(delimiter, fields.Select(f => "\"" + (f ?? string.Empty).Replace("\"", "\"\"") + "\""));
            }

            var output = new StringWriter();
            using (var writer = new CsvStreamWriter(output, locale))
            {
                writer.WriteRecord(fields);
            }
            return output.ToString().TrimEnd('\r', '\n');
        }
    }
}
