// Stand-in for Curiosity.SPSS's dataset types (the library is not served here): the variable dictionary the
// SPSS writer takes.
using System;
using System.Collections.Generic;

namespace Curiosity.SPSS.SpssDataset
{
    public enum DataType
    {
        Numeric = 0,
        String = 1
    }

    public enum MissingValueType
    {
        NoMissingValues = 0
    }

    /// <summary>
    /// SPSS print/write format types (the codes are those of the system file).
    /// </summary>
    public enum FormatType
    {
        AlphaNumeric = 1,
        Float = 5,
        DateTime = 22
    }

    /// <summary>
    /// A print or write format: type, field width and decimal places.
    /// </summary>
    public class OutputFormat
    {
        public OutputFormat(FormatType formatType, int fieldWidth, int decimalPlaces = 0)
        {
            FormatType = formatType;
            FieldWidth = fieldWidth;
            DecimalPlaces = decimalPlaces;
        }

        public FormatType FormatType { get; }

        public int FieldWidth { get; }

        public int DecimalPlaces { get; }

        /// <summary>
        /// The format packed as the system file stores it.
        /// </summary>
        internal int ToInt32() => ((int)FormatType << 16) | (Math.Min(Math.Max(FieldWidth, 1), 255) << 8) | Math.Min(Math.Max(DecimalPlaces, 0), 16);
    }

    /// <summary>
    /// One variable of the data file. TextWidth is the stored width (in bytes) of a string variable.
    /// </summary>
    public class Variable
    {
        private static readonly DateTime SpssEpoch = new DateTime(1582, 10, 14);

        public Variable(string name)
        {
            Name = name;
            ValueLabels = new Dictionary<double, string>();
        }

        public string Name { get; set; }

        public string Label { get; set; }

        public DataType Type { get; set; }

        public int Width { get; set; }

        public int TextWidth { get; set; }

        public MissingValueType MissingValueType { get; set; }

        public OutputFormat PrintFormat { get; set; }

        public OutputFormat WriteFormat { get; set; }

        public IDictionary<double, string> ValueLabels { get; set; }

        /// <summary>
        /// A date as SPSS stores it: seconds since 14 October 1582.
        /// </summary>
        public static double GetValueFromDate(DateTime date) => (date - SpssEpoch).TotalSeconds;
    }

    /// <summary>
    /// A multiple-response set (none are written by this stand-in's callers).
    /// </summary>
    public class Mrset
    {
        public string Name { get; set; }
    }
}
