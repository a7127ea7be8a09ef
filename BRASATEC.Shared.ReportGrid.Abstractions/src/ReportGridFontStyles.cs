using System;

namespace BRASATEC.Shared.ReportGrid.Abstractions
{
    /// <summary>
    /// Several names alias one value. None is 0, so Bold | Italic is 3.
    /// </summary>
    [Flags]
    public enum ReportGridFontStyles
    {
        None = 0,
        Default = None,
        Regular = None,
        REGULAR = None,
        Normal = None,
        Bold = 1,
        BOLD = Bold,
        Italic = 2,
        Underline = 4,
        StrikeThrough = 8,
        Strikethrough = StrikeThrough,
    }
}
