using System;

namespace BRASATEC.Analysis.Common
{
    /// <summary>
    /// Cell styles of the older report API, named after the part of the table a cell is in.
    /// <see cref="ReportGridExtensions"/> maps them onto the current report grid's styles.
    /// </summary>
    [Flags]
    public enum ReportGridCellStyles
    {
        None = 0,
        Default = None,
        Normal = None,
        General = None,
        Left = 1,
        BorderLeft = Left,
        Right = 2,
        BorderRight = Right,
        Top = 4,
        Bottom = 8,
        BorderBottom = Bottom,
        Underline = Bottom,
        Border = Left | Right | Top | Bottom,
        DoubleUnderline = 16,
        Title = 32,
        Header = 64,
        Label = 128,
        RowLabel = 256,
        ColumnLabel = 512,
        FirstRow = 1024,
        FirstColumn = 2048,
        SegmentLabel = 4096,
        Important = 8192,
        Shaded = 16384,
        ShadedLight_LeftBottomBorder = Shaded | Left | Bottom,
        ShadedVeryLight_TopBottomNoBorder = Shaded | Top | Bottom,
        GrayShaded_InsideBordered = Shaded | Border,
        GrayShaded_TopInsideBorder = Shaded | Top,
        Regular = None,
        Standard = None,
        HorizShade = Shaded,
        VerticalShade = Shaded,
        AlternatingRow = 32768,
        Bold = 65536,
        Italic = 131072,
        LargeFont = 262144,
        Monospace = 524288,
        SpanAll = 1048576,
        NewLineAfter = 2097152
    }
}
