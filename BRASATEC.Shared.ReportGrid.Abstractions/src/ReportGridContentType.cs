using System;

namespace BRASATEC.Shared.ReportGrid.Abstractions
{
    /// <summary>
    /// How a cell's value is formatted. Names that mean the same thing share one value.
    /// </summary>
    [Flags]
    public enum ReportGridContentType
    {
        Default = 0,
        Auto = Default,
        Automatic = Default,
        General = Default,
        None = Default,
        Text = 1,
        String = Text,
        TEXT = Text,
        /// <summary>
        /// The value is a fraction shown as a percentage, e.g. 0.25 as 25%.
        /// </summary>
        Percentage = 2,
        Percent = Percentage,
        Currency = 4,
        /// <summary>
        /// The value is a formula in A1 notation (a string).
        /// </summary>
        Formula = 8,
        /// <summary>
        /// A percentage whose small values keep their fractional digits.
        /// </summary>
        PercentDecimal = Percentage | 16,
        UnformattedNumber = 32,
    }
}
