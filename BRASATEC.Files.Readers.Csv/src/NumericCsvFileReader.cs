using System;
using System.Globalization;
using System.Linq;

namespace BRASATEC.Files.Readers.Csv
{
    /// <summary>
    /// Reads a CSV file of numbers with an optional header. The first record is taken as the
    /// header when one of its fields, outside the text columns, is not a number. Every later
    /// field outside the text columns must be a number in the file's culture or blank.
    /// </summary>
    public class NumericCsvFileReader : CsvFileReader
    {
        private readonly int[] _textColumns;
        private string[] _firstRecord;

        public NumericCsvFileReader(string fileName, CultureInfo cultureInfo)
            : this(fileName, cultureInfo, new int[0])
        {
        }

        /// <param name="textColumns">Zero-based indexes of the columns that may hold text.</param>
        public NumericCsvFileReader(string fileName, CultureInfo cultureInfo, int[] textColumns)
            : base(fileName, false, cultureInfo)
        {
            _textColumns = textColumns ?? new int[0];
            ReadHeader();
        }

        public override string[] ReadRecord()
        {
            if (_firstRecord != null)
            {
                var first = _firstRecord;
                _firstRecord = null;
                return first;
            }

            var record = base.ReadRecord();
            if (record != null)
            {
                var column = FindNonNumericColumn(record);
                if (column >= 0)
                {
                    throw new FormatException(string.Format("The value '{0}' in column {1} is not a number.", record[column], column + 1));
                }
            }
            return record;
        }

        public override void SeekToBegin()
        {
            base.SeekToBegin();
            ReadHeader();
        }

        private void ReadHeader()
        {
            ColumnLabels = null;
            _firstRecord = ReadFields();
            if (_firstRecord != null && FindNonNumericColumn(_firstRecord) >= 0)
            {
                ColumnLabels = _firstRecord;
                _firstRecord = null;
            }
        }

        private int FindNonNumericColumn(string[] record)
        {
            for (var i = 0; i < record.Length; i++)
            {
                if (_textColumns.Contains(i) || string.IsNullOrWhiteSpace(record[i]))
                {
                    continue;
                }

                double value;
                if (!double.TryParse(record[i], NumberStyles.Float, Culture, out value))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
