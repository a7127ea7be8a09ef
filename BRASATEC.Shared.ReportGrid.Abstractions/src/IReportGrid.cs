using System.Drawing;

namespace BRASATEC.Shared.ReportGrid.Abstractions
{
    /// <summary>
    /// A report written cell by cell, left to right and row by row, onto one or more tabs.
    /// Row and Column are zero-based.
    /// </summary>
    public interface IReportGrid
    {
        void Clear();

        /// <summary>
        /// Clears the grid and optionally adds a first tab; without one the caller adds its own
        /// tabs before writing.
        /// </summary>
        void BeginWriting(bool addTab = false, string title = "");

        void AddTab(string title = "");

        void SetCurrentTab(string tabName);

        void SetPosition(int r, int c);

        int Row { get; }

        int Column { get; }

        /// <summary>
        /// Writes one cell at the current position and moves to the next column.
        /// </summary>
        void Write(object data, ReportGridContentType contentType = ReportGridContentType.Default, int? numericPrecision = null, ReportGridAlignment horizontalAlignment = ReportGridAlignment.Default, ReportGridCellStyles cellStyle = ReportGridCellStyles.None, int? fontSize = null, ReportGridFontStyles fontStyle = ReportGridFontStyles.None, Color? fontColor = null, Color? cellColor = null);

        void WriteArrayFormula(string formula, int arrayLength);

        void MergeCells(int startRow, int startColumn, int rowCount, int columnCount);

        void SetFrozenRowColumnCounts(int rowCount = 0, int columnCount = 0);

        void NextColumn(int columnCount = 1);

        /// <summary>
        /// Moves down by the given rows and back to the first column.
        /// </summary>
        void LineFeed(int rowCount = 1);

        /// <summary>
        /// Called once the report is complete, before it is shown or saved.
        /// </summary>
        void FinishedWriting();
    }
}
