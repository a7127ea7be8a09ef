// Stand-in for LumenWorks.Framework.IO.Csv.MalformedCsvException (the LumenWorks CSV reader is not
// served here): raised by the stand-in CsvReader for a record it cannot read, with the library's
// message text.
using System;
using System.Globalization;

namespace LumenWorks.Framework.IO.Csv
{
    [Serializable]
    public class MalformedCsvException : Exception
    {
        public MalformedCsvException(string rawData, int currentPosition, long currentRecordIndex, int currentFieldIndex)
            : base(string.Format(CultureInfo.InvariantCulture,
                "The CSV appears to be corrupt near record '{0}' field '{1} at position '{2}'. Current raw data : '{3}'.",
                currentRecordIndex, currentFieldIndex, currentPosition, rawData))
        {
        }
    }
}
