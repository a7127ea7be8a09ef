using System;

namespace BRASATEC.Shared.ReportGrid.Abstractions
{
    /// <summary>
    /// Cell borders, sizing and the role of a cell in the report. Names that mean the same thing
    /// share one value.
    /// </summary>
    [Flags]
    public enum ReportGridCellStyles
    {
        None = 0,
        Default = None,
        DEFAULT = None,
        DefaultValue = None,
        NoBorders = None,

        Left = 1,
        BorderLeft = Left,
        DrawLeftBorder = Left,
        ThickLeftBorder = Left,
        Right = 2,
        BorderRight = Right,
        ThickRightBorder = Right,
        Top = 4,
        BorderTop = Top,
        TopBorder = Top,
        DrawTopBorder = Top,
        ThickTop = Top,
        ThickTopBorder = Top,
        Bottom = 8,
        BorderBottom = Bottom,
        BottomBorder = Bottom,
        ThinBottomBorder = Bottom,
        /// <summary>
        /// A line under the cell.
        /// </summary>
        Underline = Bottom,
        Border = Left | Right | Top | Bottom,
        Borders = Border,

        /// <summary>
        /// The column is widened to fit the cell's content.
        /// </summary>
        WidthAutofit = 16,
        AutoFit = WidthAutofit,
        AutoWidth = WidthAutofit,
        AutoFitWidth = WidthAutofit,
        SizeToFit = WidthAutofit,
        /// <summary>
        /// The row is made high enough for the cell's content.
        /// </summary>
        HeightAutofit = 32,
        AutoFitHeight = HeightAutofit,
        ShrinkToFit = 64,
        WrapVertical = 128,
        NoWrap = 256,

        DblUnderline = 512,
        Bold = 1024,
        Italic = 2048,
        LeftAligned = 4096,
        Shaded = 8192,
        ALTERNATE_ROW_BACKGROUND = 16384,
        ShowTrailingZeros = 32768,
        Merge = 65536,

        Title = 131072,
        Header = 262144,
        HEADER = Header,
        RowHeader = 524288,
        IsSubHeading = 1048576,
        Label = 2097152,
        RepeatRowLabelTop = 4194304,
    }
}
