using System;

namespace BRASATEC.Analysis
{
    /// <summary>
    /// The older report grid the analyses of this program write to: tabs of cells written left to
    /// right, a line feed starting the next row. (The newer one is
    /// BRASATEC.Shared.ReportGrid.Abstractions.IReportGrid.)
    /// </summary>
    public interface IReportGrid
    {
        /// <summary>
        /// Decimal places of the numbers written.
        /// </summary>
        int Precision { get; }

        void Clear();

        void BeginWriting(bool bAddTab, string strTitle = "");

        void AddTab(string strTitle = "");

        /// <summary>
        /// Writes one cell at the current position and moves to the next column.
        /// </summary>
        void Write(object obj, ReportGridAlignment alignment = ReportGridAlignment.Left, ReportGridFontStyle fstyle = ReportGridFontStyle.Regular, ReportGridCellStyles cstyle = ReportGridCellStyles.None);

        /// <summary>
        /// Moves to the next column without writing.
        /// </summary>
        void Write();

        void LineFeed(int iNumRows = 1);

        void FinishedWriting();
    }

    public enum ReportGridAlignment
    {
        Left = 0,
        Near = Left,
        Center = 1,
        Right = 2,
        Far = Right,
    }

    [Flags]
    public enum ReportGridFontStyle
    {
        Regular = 0,
        Normal = Regular,
        Bold = 1,
        Italic = 2,
        Underline = 4,
        Strikeout = 8,
        Strikethrough = Strikeout,
    }

    [Flags]
    public enum ReportGridCellStyles
    {
        None = 0,
        NONE = None,
        Normal = None,
        BorderLeft = 1,
        BorderRight = 2,
        BorderTop = 4,
        TopBorder = BorderTop,
        BorderBottom = 8,
        BottomBorder = BorderBottom,
        AutoWidth = 16,
        AutoColumnWidth = AutoWidth,
        AutoHeight = 32,
        AutoRowHeight = AutoHeight,
        ExactWidth = 64,
        ExactHeight = 128,
        /// <summary>
        /// The cell is merged with the cells to its right, to the last column written.
        /// </summary>
        MergeWithAdjacentRightCell = 256,
        Merge = MergeWithAdjacentRightCell,
        Merged = MergeWithAdjacentRightCell,
        /// <summary>
        /// The cell is merged with the cell above it.
        /// </summary>
        MergeTop = 512,
        All = BorderLeft | BorderRight | BorderTop | BorderBottom | AutoWidth | AutoHeight,
    }
}
