/*
 * Records report grid output in memory, grouped by tab, and later replays it into another
 * IReportGrid. A cursor (Row, Column) marks the next cell. Write stores a cell at the cursor and
 * moves it one column right. WriteArrayFormula moves it by the formula's width. LineFeed moves it
 * down and back to column 0. Merged regions, array formulas and frozen-pane counts are kept in
 * separate collections, each tagged with the tab that was current when it was added. A tab must be
 * created with AddTab before anything is written; otherwise the cell lookup in Write fails.
 * WriteTo then rebuilds every tab on the target grid.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BRASATEC.Shared.ReportGrid.Abstractions;

namespace BRASATEC.Shared.ReportGrid.Core
{
    public class ReportGridData : IReportGrid
    {
        private readonly Dictionary<string, List<ReportGridCell>> _tabs = new Dictionary<string, List<ReportGridCell>>();
        private readonly HashSet<ReportGridMergedRegion> _mergedRegions = new HashSet<ReportGridMergedRegion>();
        private readonly HashSet<ReportGridArrayFormula> _arrayFormulas = new HashSet<ReportGridArrayFormula>();
        private readonly Dictionary<string, (int, int)> _frozenRowColumnCounts = new Dictionary<string, (int, int)>();
        private string _currentTab = string.Empty;

        public IEnumerable<string> Tabs => _tabs.Keys;

        /// <summary>
        /// Returns null rather than throwing when the tab has no entry.
        /// </summary>
        internal IEnumerable<ReportGridCell>? this[string tab] => _tabs.TryGetValue(tab, out var cells) ? cells : null;


        public void WriteTo(IReportGrid reportGrid, string tabName)
        {
            foreach (var tab in Tabs)
            {
                // With several buffered tabs, each target tab name gets the buffered name as a
                // suffix. For example, tabs "Tab1" and "Sales" with tabName "Report" become
                // "Report-Tab1" and "Report-Sales". A single tab takes tabName unchanged.
                if (Tabs.Count() > 1)
                {
                    reportGrid.AddTab($"{tabName}-{tab}");
                }
                else
                {
                    reportGrid.AddTab(tabName);
                }


                foreach (var cell in _tabs[tab])
                {
                    // The position is set before every cell, so the column advance inside the
                    // target's Write never affects where the next buffered cell lands.
                    reportGrid.SetPosition(cell.Row, cell.Column);
                    reportGrid.Write(cell.Data, cell.ContentType, cell.NumericPrecision, cell.HorizontalAlignment, cell.CellStyle, cell.FontSize, cell.FontStyle, cell.FontColor, cell.CellColor);
                }

                // Merges, array formulas and frozen counts are replayed after the target's AddTab,
                // so they apply to the tab just created there.
                foreach (var mergedRegion in _mergedRegions.Where(x => x.Tab == tab))
                {
                    reportGrid.MergeCells(mergedRegion.Row, mergedRegion.Column, mergedRegion.RowCount, mergedRegion.ColumnCount);
                }

                foreach (var arrayFormula in _arrayFormulas.Where(x => x.Tab == tab))
                {
                    reportGrid.SetPosition(arrayFormula.Row, arrayFormula.Column);
                    reportGrid.WriteArrayFormula(arrayFormula.Formula!, arrayFormula.ColumnCount);
                }

                // The dictionary holds at most one entry per tab, so this loop runs zero or one
                // time.
                foreach (var item in _frozenRowColumnCounts.Where(x => x.Key == tab))
                {
                    var (rowCount, columnCount) = item.Value;
                    reportGrid.SetFrozenRowColumnCounts(rowCount, columnCount);
                }
            } 
        }

        public void Clear()
        {
            _tabs.Clear();
            _mergedRegions.Clear();
            _arrayFormulas.Clear();
            _frozenRowColumnCounts.Clear();
        }

        public void BeginWriting(bool addTab, string title = "")
        {
            // Clears all tabs and regions but keeps the cursor and the current tab name.
            Clear();
            if (addTab) AddTab(title);
        }



        public void AddTab(string title = "")
        {
            // The default name counts existing tabs. With two tabs already present, the new tab is
            // named "Tab3".
            if (string.IsNullOrEmpty(title)) title = $"Tab{_tabs.Count + 1}";

            _currentTab = title;
            // Adding a title that already exists replaces its cell list. Merges, formulas and
            // frozen counts stored for that tab remain.
            _tabs[title] = new List<ReportGridCell>();
            Column = 0;
            Row = 0;
        }

        public void SetCurrentTab(string tabName)
        {
            // The name is not checked. A Write to a tab that was never added throws
            // KeyNotFoundException.
            _currentTab = tabName;
            Row = 0;
            Column = 0;
        }



        public void SetPosition(int r, int c)
        {
            Row = r;
            Column = c;
        }

        public int Row { get; private set; }

        public int Column { get; private set; }

        public void Write(object? data, ReportGridContentType contentType = ReportGridContentType.Default, int? numericPrecision = null, ReportGridAlignment horizontalAlignment = ReportGridAlignment.Left, ReportGridCellStyles cellStyle = ReportGridCellStyles.None, int? fontSize = null, ReportGridFontStyles fontStyle = ReportGridFontStyles.None, Color? fontColor = null, Color? cellColor = null)
        {
            // Writing the same position twice keeps both cells, and both are replayed in the order
            // they were written.
            _tabs[_currentTab].Add(new ReportGridCell
            {
                Row = Row,
                Column = Column,
                Data = data,
                ContentType = contentType,
                NumericPrecision = numericPrecision,
                HorizontalAlignment = horizontalAlignment,
                CellStyle = cellStyle,
                CellColor = cellColor,
                FontSize = fontSize,
                FontStyle = fontStyle,
                FontColor = fontColor,
            });

            NextColumn();
        }

        public void WriteArrayFormula(string formula, int arrayLength)
        {
            _arrayFormulas.Add(new ReportGridArrayFormula
            {
                Tab = _currentTab,
                Formula = formula,
                Row = Row,
                Column = Column,
                ColumnCount = arrayLength
            });

            // Skips the columns the formula covers. At column 2 with arrayLength 3, the cursor
            // moves to column 5.
            NextColumn(arrayLength);
        }


        public void MergeCells(int startRow, int startColumn, int rowCount, int columnCount)
        {
            // Uses the given coordinates and leaves the cursor unchanged. Regions are stored by
            // reference, so identical regions added twice are both kept.
            _mergedRegions.Add(new ReportGridMergedRegion
            {
                Tab = _currentTab,
                Row = startRow,
                Column = startColumn,
                RowCount = rowCount,
                ColumnCount = columnCount
            });
        }

        public void SetFrozenRowColumnCounts(int rowCount = 0, int columnCount = 0)
        {
            // One entry per tab, so the last call for a tab wins.
            _frozenRowColumnCounts[_currentTab] = (rowCount, columnCount);
        }

        public void NextColumn(int columnCount = 1)
        {
            Column += columnCount;
        }

        public void LineFeed(int iNumRows = 1)
        {
            // From row 4, LineFeed(2) moves to row 6, column 0.
            Row += iNumRows;
            Column = 0;
        }

        public void FinishedWriting()
        {
        }
    }
}
