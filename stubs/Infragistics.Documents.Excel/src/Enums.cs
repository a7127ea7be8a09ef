// Stand-in for Infragistics.Documents.Excel: the enumerations its callers use.
using System;

namespace Infragistics.Documents.Excel
{
    /// <summary>
    /// Infragistics defines further formats, such as macro-enabled and template workbooks; this
    /// stub has only these two.
    /// </summary>
    public enum WorkbookFormat
    {
        Excel97To2003,
        Excel2007,
    }

    public enum ExcelDefaultableBoolean
    {
        Default,
        True,
        False,
    }

    public enum HorizontalCellAlignment
    {
        Default,
        General,
        Left,
        Center,
        Right,
        Fill,
        Justify,
        CenterAcrossSelection,
        Distributed,
    }

    public enum CellBorderLineStyle
    {
        Default,
        None,
        Thin,
        Medium,
        Dashed,
        Dotted,
        Thick,
        Double,
    }

    [Flags]
    public enum WorksheetCellFormatOptions
    {
        None = 0,
        ApplyNumberFormatting = 1,
        ApplyAlignmentFormatting = 2,
        ApplyFontFormatting = 4,
        ApplyBorderFormatting = 8,
        ApplyFillFormatting = 16,
        ApplyProtectionFormatting = 32,
        All = 63,
    }

    public enum WorksheetColumnWidthUnit
    {
        Character256,
        Character,
        Pixel,
        Point,
        Twip,
    }
}
