/*
 * Reads a numeric CSV MaxDiff design one version at a time. In each record, the first column is
 * the version number, the second is ignored, and the rest are one-based item numbers that become
 * zero-based indexes of one task. Consecutive records with the same version form one version. The
 * first record of a new version is held over to start the next call, so callers repeat
 * ReadNextVersion until it returns false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Files.Readers.Csv;

namespace BRASATEC.Files.Readers.MaxDiff.Design.Csv
{
    public class MaxDiffDesignCsvFileReader : IDisposable
    {
        readonly string _fileName;
        readonly NumericCsvFileReader _reader;
        /// <summary>
        /// Task read ahead when the version changed; it opens the next version's task list.
        /// </summary>
        private MaxDiffTask _firstTaskNextVersion;
        private bool _eof;
        private int _lastVersion = -1;

        public MaxDiffDesignCsvFileReader(string fileName, CultureInfo cultureInfo)
        {
            _fileName = fileName;
            _reader = new NumericCsvFileReader(fileName, cultureInfo, Array.Empty<int>());
            var labels = _reader.ColumnLabels;
            if (labels != null)
                ItemLabels = labels.Skip(2).ToArray();
        }

        public string[] ItemLabels { get; }

        /// <summary>
        /// -1 when the file supplied no header labels.
        /// </summary>
        public int ItemCount => ItemLabels?.Length ?? -1;

        public bool ReadNextVersion(out MaxDiffDesignVersion maxDiffDesignVersion)
        {
            maxDiffDesignVersion = null;

            if (_reader == null)
                throw new IOException("The file has not been opened.");

            if (_eof)
                return false;

            try
            {
                var tasks = new List<MaxDiffTask>();
                if (_firstTaskNextVersion != null)
                    tasks.Add(_firstTaskNextVersion);

                while (true)
                {
                    var record = _reader.ReadRecord();
                    // A null or empty record ends the input, while tasks gathered so far still
                    // form the final version.
                    if (record is null || record.Length == 0)
                    {
                        _eof = true;
                        break;
                    }

                    var version = Convert.ToInt32(record[0]);

                    // For example, record 3,7,5,2 has version 3 and yields items {4,1}.
                    var maxDiffTask = new MaxDiffTask { Items = record.Skip(2).Select(x => Convert.ToInt32(x) - 1).ToArray() };
                    // The first record read has nothing to compare with, so the -1 sentinel skips
                    // this check.
                    if (_lastVersion != -1 && version != _lastVersion)
                    {
                        _firstTaskNextVersion = maxDiffTask;
                        _lastVersion = version;
                        break;
                    }

                    _lastVersion = version;
                    tasks.Add(maxDiffTask);
                }

                if (tasks.Any())
                    maxDiffDesignVersion = new MaxDiffDesignVersion { Tasks = tasks.ToArray() };
            }
            catch (Exception ex)
            {
                // The message keeps the file name and the reader's current line, but the original
                // exception is not attached.
                throw new Exception($"Error in '{_fileName}' on line {_reader.Line}: {ex.Message}");
            }

            return maxDiffDesignVersion != null;
        }


        public void Close()
        {
            _reader?.Close();
        }

        public void Dispose()
        {
            _reader?.Dispose();
        }
    }
}
