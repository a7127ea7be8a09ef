// Stand-in for the LumenWorks fast CSV reader (LumenWorks.Framework.IO.Csv.CsvReader), which no
// registry here serves. The records are cut by the served CsvHelper parser with the library's
// defaults: '"' quotes, '#' comment lines, blank lines skipped, unquoted values trimmed; every
// record must have as many fields as the first one, or the read fails with MalformedCsvException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using CsvHelper;
using CsvHelper.Configuration;

namespace LumenWorks.Framework.IO.Csv
{
    public class CsvReader : IEnumerable<string[]>, IDisposable
    {
        private readonly CsvParser _parser;
        private readonly bool _hasHeaders;
        private string[] _fieldHeaders;
        private bool _initialized;
        private int _fieldCount;
        private long _currentRecordIndex = -1;
        private string _badField;
        private string _badRawRecord;

        public CsvReader(TextReader reader, bool hasHeaders)
            : this(reader, hasHeaders, ',')
        {
        }

        public CsvReader(TextReader reader, bool hasHeaders, char delimiter)
        {
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }

            _hasHeaders = hasHeaders;
            var configuration = new CsvConfiguration(CultureInfo.InvariantCulture)
            {
                Delimiter = delimiter.ToString(),
                HasHeaderRecord = false,
                IgnoreBlankLines = true,
                AllowComments = true,
                Comment = '#',
                TrimOptions = TrimOptions.Trim,
                BadDataFound = args =>
                {
                    if (_badField == null)
                    {
                        _badField = args.Field ?? string.Empty;
                        _badRawRecord = args.RawRecord ?? string.Empty;
                    }
                },
            };
            _parser = new CsvParser(reader, configuration);
        }

        /// <summary>
        /// Index of the current data record, from 0; -1 before the first one.
        /// </summary>
        public long CurrentRecordIndex => _currentRecordIndex;

        /// <summary>
        /// The header names (the first record) when the reader has headers, otherwise an empty array.
        /// </summary>
        public string[] GetFieldHeaders()
        {
            EnsureInitialized();
            return _fieldHeaders == null ? new string[0] : (string[])_fieldHeaders.Clone();
        }

        public IEnumerator<string[]> GetEnumerator()
        {
            string[] record;
            while ((record = ReadNextRecord()) != null)
            {
                yield return record;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            _parser.Dispose();
        }

        private void EnsureInitialized()
        {
            if (_initialized)
            {
                return;
            }

            _initialized = true;
            if (_hasHeaders)
            {
                var headers = ReadRaw();
                _fieldHeaders = headers ?? new string[0];
                _fieldCount = _fieldHeaders.Length;
                _currentRecordIndex = -1;
            }
        }

        private string[] ReadNextRecord()
        {
            EnsureInitialized();
            var record = ReadRaw();
            if (record == null)
            {
                return null;
            }

            if (_fieldCount == 0)
            {
                _fieldCount = record.Length;
            }
            else if (record.Length != _fieldCount)
            {
                var field = Math.Min(record.Length, _fieldCount);
                // The position passed is always 0 in this stub, and a record with too few fields
                // raises this same exception. LumenWorks instead reports the position within its
                // buffer and, by default, raises its MissingFieldCsvException for a short record.
                throw new MalformedCsvException(_parser.RawRecord, 0, _currentRecordIndex, field);
            }

            return record;
        }

        private string[] ReadRaw()
        {
            _badField = null;
            _currentRecordIndex++;
            if (!_parser.Read())
            {
                return null;
            }

            var record = _parser.Record;
            if (_badField != null)
            {
                var field = Math.Max(0, Array.IndexOf(record, _badField));
                var position = Math.Max(0, _badRawRecord.IndexOf(_badField, StringComparison.Ordinal));
                throw new MalformedCsvException(_badRawRecord, position, _currentRecordIndex, field);
            }

            return record;
        }
    }
}
