using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace BRASATEC.Files.Readers.Csv
{
    /// <summary>
    /// Reads delimited records from a text reader. The delimiter is the list separator of the
    /// culture given (a comma when no culture is given). Quoted fields may hold the delimiter,
    /// line breaks and doubled quotes. Empty lines are skipped.
    /// </summary>
    public class CsvStreamReader : IDisposable, IEnumerable<string[]>
    {
        private TextReader _reader;
        private readonly bool _hasHeader;

        public CsvStreamReader(TextReader reader, bool hasHeader)
            : this(reader, hasHeader, null)
        {
        }

        public CsvStreamReader(TextReader reader, bool hasHeader, CultureInfo cultureInfo)
        {
            _reader = reader ?? throw new ArgumentNullException(nameof(reader));
            _hasHeader = hasHeader;
            Culture = cultureInfo ?? CultureInfo.InvariantCulture;
            Delimiter = GetDelimiter(cultureInfo);
            if (_hasHeader)
            {
                ColumnLabels = ReadFields();
            }
        }

        /// <summary>The culture the file was written in (invariant when none was given).</summary>
        protected CultureInfo Culture { get; }

        private char Delimiter { get; }

        /// <summary>The header record, or null when the file has none.</summary>
        public string[] ColumnLabels { get; protected set; }

        /// <summary>The number of physical lines read so far, so the line the last record ended on.</summary>
        public int Line { get; private set; }

        /// <summary>Reads the next record; null at the end of the file.</summary>
        public virtual string[] ReadRecord()
        {
            return ReadFields();
        }

        /// <summary>
        /// Reads the next record keyed by the column labels; null at the end of the file. Fields
        /// beyond the labels, and labels beyond the fields, are left out.
        /// </summary>
        public Dictionary<string, string> ReadRecordAsDictionary(IEqualityComparer<string> comparer)
        {
            var record = ReadRecord();
            if (record == null)
            {
                return null;
            }

            var labels = ColumnLabels ?? new string[0];
            var dictionary = new Dictionary<string, string>(comparer ?? EqualityComparer<string>.Default);
            for (var i = 0; i < Math.Min(labels.Length, record.Length); i++)
            {
                dictionary[labels[i]] = record[i];
            }
            return dictionary;
        }

        /// <summary>Goes back to the first record (after the header, if any).</summary>
        public virtual void SeekToBegin()
        {
            var streamReader = _reader as StreamReader;
            if (streamReader == null || !streamReader.BaseStream.CanSeek)
            {
                throw new NotSupportedException("The underlying stream cannot seek.");
            }

            streamReader.BaseStream.Seek(0, SeekOrigin.Begin);
            streamReader.DiscardBufferedData();
            Line = 0;
            if (_hasHeader)
            {
                ColumnLabels = ReadFields();
            }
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
            if (disposing && _reader != null)
            {
                _reader.Dispose();
                _reader = null;
            }
        }

        public IEnumerator<string[]> GetEnumerator()
        {
            for (var record = ReadRecord(); record != null; record = ReadRecord())
            {
                yield return record;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        protected string[] ReadFields()
        {
            if (_reader == null)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            string line;
            do
            {
                line = _reader.ReadLine();
                if (line == null)
                {
                    return null;
                }
                Line++;
            }
            while (line.Length == 0);

            var fields = new List<string>();
            var field = new StringBuilder();
            var inQuotes = false;
            var position = 0;
            while (true)
            {
                if (position >= line.Length)
                {
                    if (!inQuotes)
                    {
                        break;
                    }

                    // A quoted field goes on over the line break.
                    line = _reader.ReadLine();
                    if (line == null)
                    {
                        throw new FormatException(string.Format("A quoted field starting before line {0} is not closed.", Line + 1));
                    }
                    Line++;
                    field.Append(Environment.NewLine);
                    position = 0;
                    continue;
                }

                var c = line[position++];
                if (inQuotes)
                {
                    if (c == '"')
                    {
                        if (position < line.Length && line[position] == '"')
                        {
                            field.Append('"');
                            position++;
                        }
                        else
                        {
                            inQuotes = false;
                        }
                    }
                    else
                    {
                        field.Append(c);
                    }
                }
                else if (c == Delimiter)
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else if (c == '"')
                {
                    inQuotes = true;
                }
                else
                {
                    field.Append(c);
                }
            }
            fields.Add(field.ToString());
            return fields.ToArray();
        }

        private static char GetDelimiter(CultureInfo cultureInfo)
        {
            var separator = cultureInfo?.TextInfo.ListSeparator;
            return separator != null && separator.Length == 1 ? separator[0] : ',';
        }
    }
}
