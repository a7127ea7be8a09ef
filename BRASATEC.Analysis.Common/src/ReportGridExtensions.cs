/*
 * Adapts the older report calls to the current IReportGrid. The shorter Write overloads narrow to
 * the full one, and the bare overload passes a null value. The full Write merges its two style
 * arguments and maps them with ToCurrent. It then derives a font size from LargeFont, writes the
 * cell and feeds a line when NewLineAfter is set.
 */
using BRASATEC.Shared.ReportGrid.Abstractions;
using CurrentCellStyles = BRASATEC.Shared.ReportGrid.Abstractions.ReportGridCellStyles;

namespace BRASATEC.Analysis.Common
{
    /// <summary>
    /// The older report API's Write(value, alignment, font style, cell styles), written through the
    /// current <see cref="IReportGrid"/>.
    /// </summary>
    public static class ReportGridExtensions
    {
        /// <summary>
        /// The font size of a LargeFont cell; Monospace has no counterpart on the current grid.
        /// </summary>
        public const int LargeFontSize = 14;

        public static void Write(this IReportGrid grid)
        {
            grid.Write(null);
        }

        public static void Write(this IReportGrid grid, object value, ReportGridAlignment alignment)
        {
            // The alignment is passed by name so every other parameter of the grid's Write keeps
            // its default.
            grid.Write(value, horizontalAlignment: alignment);
        }

        public static void Write(this IReportGrid grid, object value, ReportGridAlignment alignment,
            ReportGridCellStyles cellstyle)
        {
            // Fills in a regular font so the cell goes through the full overload's style handling.
            grid.Write(value, alignment, ReportGridFontStyle.Regular, cellstyle);
        }

        public static void Write(this IReportGrid grid, object value, ReportGridAlignment alignment,
            ReportGridFontStyle style = ReportGridFontStyle.Regular, ReportGridCellStyles cellstyle = ReportGridCellStyles.None,
            ReportGridCellStyles horizstyle = ReportGridCellStyles.None)
        {
            // Merging first lets LargeFont, NewLineAfter or a border set in horizstyle act exactly
            // as if given in cellstyle.
            cellstyle |= horizstyle;
            // LargeFont gives size 14, otherwise null leaves the size to the grid; the font style
            // is cast by value, as the enum values match.
            grid.Write(value, horizontalAlignment: alignment, cellStyle: ToCurrent(cellstyle),
                fontSize: (cellstyle & ReportGridCellStyles.LargeFont) != 0 ? LargeFontSize : (int?)null,
                fontStyle: (ReportGridFontStyles)style);
            // The line feed comes after the cell is written, so the cell ends the current line.
            if ((cellstyle & ReportGridCellStyles.NewLineAfter) != 0)
                grid.LineFeed();
        }

        /// <summary>
        /// Each older flag is tested and its counterpart set; several fold into one. For example,
        /// FirstRow|Italic gives Header|Italic. Untested flags such as LargeFont and NewLineAfter
        /// are dropped here and handled by Write.
        /// </summary>
        public static CurrentCellStyles ToCurrent(ReportGridCellStyles styles)
        {
            var result = CurrentCellStyles.None;
            if ((styles & ReportGridCellStyles.Left) != 0) result |= CurrentCellStyles.Left;
            if ((styles & ReportGridCellStyles.Right) != 0) result |= CurrentCellStyles.Right;
            if ((styles & ReportGridCellStyles.Top) != 0) result |= CurrentCellStyles.Top;
            if ((styles & ReportGridCellStyles.Bottom) != 0) result |= CurrentCellStyles.Bottom;
            if ((styles & ReportGridCellStyles.DoubleUnderline) != 0) result |= CurrentCellStyles.DblUnderline;
            if ((styles & ReportGridCellStyles.Title) != 0) result |= CurrentCellStyles.Title;
            if ((styles & (ReportGridCellStyles.Header | ReportGridCellStyles.FirstRow | ReportGridCellStyles.ColumnLabel)) != 0) result |= CurrentCellStyles.Header;
            if ((styles & (ReportGridCellStyles.FirstColumn | ReportGridCellStyles.RowLabel)) != 0) result |= CurrentCellStyles.RowHeader;
            if ((styles & (ReportGridCellStyles.Label | ReportGridCellStyles.SegmentLabel)) != 0) result |= CurrentCellStyles.Label;
            // SegmentLabel also matched the Label test, so a segment label ends up Label|Bold.
            if ((styles & (ReportGridCellStyles.SegmentLabel | ReportGridCellStyles.Important | ReportGridCellStyles.Bold)) != 0) result |= CurrentCellStyles.Bold;
            if ((styles & ReportGridCellStyles.Italic) != 0) result |= CurrentCellStyles.Italic;
            if ((styles & ReportGridCellStyles.AlternatingRow) != 0) result |= CurrentCellStyles.ALTERNATE_ROW_BACKGROUND;
            if ((styles & ReportGridCellStyles.SpanAll) != 0) result |= CurrentCellStyles.Merge;
            if ((styles & ReportGridCellStyles.Shaded) != 0) result |= CurrentCellStyles.Shaded;
            return result;
        }
    }
}
