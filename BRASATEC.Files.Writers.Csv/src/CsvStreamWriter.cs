using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace BRASATEC.Files.Writers.Csv
{
    /// <summary>
    /// Writes delimited records to a text writer. The delimiter is the list separator of the
    /// culture given (a comma when no culture is given), and values are formatted with that
    /// culture. Fields holding the delimiter, quotes or line breaks are quoted.
    /// </summary>
    public class CsvStreamWriter : IDisposable
    {
        private const string RecordEnd = "\r\n";

        private TextWriter _writer;

        public CsvStreamWriter(TextWriter writer, CultureInfo cultureInfo)
        {
            _writer = writer ?? throw new ArgumentNullException(nameof(writer));
            Culture = cultureInfo ?? CultureInfo.InvariantCulture;
            var separator = cultureInfo?.TextInfo.ListSeparator;
            Delimiter = separator != null && separator.Length == 1 ? separator[0] : ',';
        }

        private CultureInfo Culture { get; }

        private char Delimiter { get; }

        /// <summary>Writes one record, one field per value.</summary>
        public void WriteRecord<T>(IEnumerable<T> values)
        {
            WriteRecord(string.Join(Delimiter.ToString(), values.Select(x => FormatField(x))));
        }

        /// <summary>Writes one record that is already delimited, as it is.</summary>
        public void WriteRecord(string record)
        {
            if (_writer == null)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            _writer.Write(record);
            _writer.Write(RecordEnd);
        }

        public void Close()
        {
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _writer != null)
            {
                _writer.Flush();
                _writer.Dispose();
                _writer = null;
            }
        }

        private string FormatField(object value)
        {
            string fieldText;
            if (value == null || value is DBNull)
            {
                fieldText = string.Empty;
            }
            else if (value is IFormattable formattable)
            {
                fieldText = formattable.ToString(null, Culture);
            }
            else
            {
                fieldText = value.ToString();
            }

            if (fieldText.IndexOf(Delimiter) >= 0 || fieldText.IndexOf('"') >= 0 || fieldText.IndexOf('\r') >= 0 || fieldText.IndexOf('\n') >= 0)
            {
                return "\"" + fieldText.Replace("\"", "\"\"") + "\"";
            }
            return fieldText;
        }
    }
}
