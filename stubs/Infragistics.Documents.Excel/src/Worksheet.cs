// Stand-in for Infragistics.Documents.Excel: worksheets, rows, cells, columns and regions held in
// memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Infragistics.Documents.Excel
{
    public class WorksheetCollection : IEnumerable<Worksheet>
    {
        private readonly List<Worksheet> _sheets = new List<Worksheet>();
        private readonly Workbook _workbook;

        internal WorksheetCollection(Workbook workbook)
        {
            _workbook = workbook;
        }

        public int Count => _sheets.Count;

        public Worksheet this[int index] => _sheets[index];

        public Worksheet this[string name] =>
            _sheets.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase))
            ?? throw new InvalidOperationException($"There is no worksheet named '{name}'.");

        public Worksheet Add(string name)
        {
            if (_sheets.Any(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)))
            {
                throw new ArgumentException($"A worksheet named '{name}' already exists.", nameof(name));
            }

            var sheet = new Worksheet(_workbook, name);
            _sheets.Add(sheet);
            return sheet;
        }

        public void Clear() => _sheets.Clear();

        public bool Remove(Worksheet worksheet) => _sheets.Remove(worksheet);

        public IEnumerator<Worksheet> GetEnumerator() => _sheets.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Worksheet
    {
        internal Worksheet(Workbook workbook, string name)
        {
            Workbook = workbook;
            Name = name;
            Rows = new WorksheetRowCollection(this);
            Columns = new WorksheetColumnCollection(this);
            MergedCellsRegions = new WorksheetMergedCellsRegionCollection(this);
        }

        public Workbook Workbook { get; }

        public string Name { get; set; }

        public WorksheetRowCollection Rows { get; }

        public WorksheetColumnCollection Columns { get; }

        public WorksheetMergedCellsRegionCollection MergedCellsRegions { get; }

        public WorksheetDisplayOptions DisplayOptions { get; } = new WorksheetDisplayOptions();

        /// <summary>
        /// Whether the sheet is protected against changes, as read from a loaded file and kept when
        /// the workbook is saved.
        /// </summary>
        public bool IsProtected { get; internal set; }

        /// <summary>
        /// Lifts the sheet's protection.
        /// </summary>
        public void Unprotect()
        {
            IsProtected = false;
        }

        internal List<(WorksheetRegion region, string formula)> ArrayFormulas { get; } = new List<(WorksheetRegion, string)>();
    }

    public class WorksheetDisplayOptions
    {
        public bool ShowRowAndColumnHeaders { get; set; } = true;

        public bool ShowGridlines { get; set; } = true;

        /// <summary>
        /// Whether FrozenPaneSettings apply when the sheet is written.
        /// </summary>
        public bool PanesAreFrozen { get; set; } = true;

        public FrozenPaneSettings FrozenPaneSettings { get; } = new FrozenPaneSettings();
    }

    public class FrozenPaneSettings
    {
        public int FrozenRows { get; set; }

        public int FrozenColumns { get; set; }
    }

    /// <summary>
    /// Rows are made when first asked for and enumerate in index order.
    /// </summary>
    public class WorksheetRowCollection : IEnumerable<WorksheetRow>
    {
        private readonly SortedDictionary<int, WorksheetRow> _rows = new SortedDictionary<int, WorksheetRow>();
        private readonly Worksheet _worksheet;

        internal WorksheetRowCollection(Worksheet worksheet)
        {
            _worksheet = worksheet;
        }

        public WorksheetRow this[int index]
        {
            get
            {
                if (index < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(index));
                }

                if (!_rows.TryGetValue(index, out var row))
                {
                    _rows[index] = row = new WorksheetRow(_worksheet, index);
                }

                return row;
            }
        }

        public IEnumerator<WorksheetRow> GetEnumerator() => _rows.Values.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class WorksheetRow
    {
        private readonly WorksheetCellFormat _cellFormat = new WorksheetCellFormat();

        internal WorksheetRow(Worksheet worksheet, int index)
        {
            Worksheet = worksheet;
            Index = index;
            Cells = new WorksheetCellCollection(this);
        }

        public Worksheet Worksheet { get; }

        public int Index { get; }

        public WorksheetCellCollection Cells { get; }

        public IWorksheetCellFormat CellFormat => _cellFormat;

        /// <summary>
        /// The row height in twips; -1 for the default height.
        /// </summary>
        public int Height { get; set; } = -1;

        public string GetCellText(int columnIndex)
        {
            return Cells.TryGet(columnIndex, out var cell) ? cell.GetText() : string.Empty;
        }

        public object GetCellValue(int columnIndex)
        {
            return Cells.TryGet(columnIndex, out var cell) ? cell.Value : null;
        }
    }

    public class WorksheetCellCollection : IEnumerable<WorksheetCell>
    {
        private readonly SortedDictionary<int, WorksheetCell> _cells = new SortedDictionary<int, WorksheetCell>();
        private readonly WorksheetRow _row;

        internal WorksheetCellCollection(WorksheetRow row)
        {
            _row = row;
        }

        public WorksheetCell this[int columnIndex]
        {
            get
            {
                if (columnIndex < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(columnIndex));
                }

                if (!_cells.TryGetValue(columnIndex, out var cell))
                {
                    _cells[columnIndex] = cell = new WorksheetCell(_row, columnIndex);
                }

                return cell;
            }
        }

        internal bool TryGet(int columnIndex, out WorksheetCell cell) => _cells.TryGetValue(columnIndex, out cell);

        public IEnumerator<WorksheetCell> GetEnumerator() => _cells.Values.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class WorksheetCell
    {
        private WorksheetCellFormat _cellFormat;

        internal WorksheetCell(WorksheetRow row, int columnIndex)
        {
            Row = row;
            ColumnIndex = columnIndex;
        }

        public WorksheetRow Row { get; }

        public Worksheet Worksheet => Row.Worksheet;

        public int RowIndex => Row.Index;

        public int ColumnIndex { get; }

        public object Value { get; set; }

        /// <summary>
        /// The formula applied to the cell, with its leading '='; null when there is none.
        /// </summary>
        public string Formula { get; private set; }

        public bool HasCellFormat => _cellFormat != null;

        public IWorksheetCellFormat CellFormat => _cellFormat ??= new WorksheetCellFormat();

        /// <summary>
        /// The stub only stores the formula text, adding a leading '=' where it is missing, and
        /// clears Value. It does not parse the formula, so bad formulas are accepted, and no result
        /// is ever calculated. The real cell parses the formula, throws on one it cannot parse, and
        /// reports the calculated result as its value.
        /// </summary>
        public void ApplyFormula(string formula)
        {
            if (string.IsNullOrWhiteSpace(formula))
            {
                throw new ArgumentException("The formula is empty.", nameof(formula));
            }

            Formula = formula.StartsWith("=") ? formula : "=" + formula;
            Value = null;
        }

        /// <summary>
        /// The text comes from Convert.ToString with the workbook culture, or the current culture
        /// when the workbook has none. Any number or date format set on the cell is ignored. The
        /// real cell formats its text by that format, so numbers and dates can read differently
        /// here, for example 0.5 under a percent format gives "0.5" rather than "50%".
        /// </summary>
        public string GetText()
        {
            if (Value == null)
            {
                return string.Empty;
            }

            var culture = Worksheet.Workbook.Culture ?? CultureInfo.CurrentCulture;
            return Convert.ToString(Value, culture);
        }

        public override string ToString() => GetText();
    }

    public class WorksheetColumnCollection : IEnumerable<WorksheetColumn>
    {
        private readonly SortedDictionary<int, WorksheetColumn> _columns = new SortedDictionary<int, WorksheetColumn>();
        private readonly Worksheet _worksheet;

        internal WorksheetColumnCollection(Worksheet worksheet)
        {
            _worksheet = worksheet;
        }

        public WorksheetColumn this[int index]
        {
            get
            {
                if (index < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(index));
                }

                if (!_columns.TryGetValue(index, out var column))
                {
                    _columns[index] = column = new WorksheetColumn(_worksheet, index);
                }

                return column;
            }
        }

        public IEnumerator<WorksheetColumn> GetEnumerator() => _columns.Values.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class WorksheetColumn
    {
        /// <summary>
        /// The width in pixels of one character of the default font (Calibri 11).
        /// </summary>
        internal const double PixelsPerCharacter = 7.0;

        private WorksheetCellFormat _cellFormat;

        internal WorksheetColumn(Worksheet worksheet, int index)
        {
            Worksheet = worksheet;
            Index = index;
        }

        public Worksheet Worksheet { get; }

        public int Index { get; }

        /// <summary>
        /// The width in 1/256ths of a character; -1 for the default width.
        /// </summary>
        public int Width { get; set; } = -1;

        public bool HasCellFormat => _cellFormat != null;

        public IWorksheetCellFormat CellFormat => _cellFormat ??= new WorksheetCellFormat();

        public void SetWidth(double value, WorksheetColumnWidthUnit units)
        {
            double characters;
            switch (units)
            {
                case WorksheetColumnWidthUnit.Character256: characters = value / 256.0; break;
                case WorksheetColumnWidthUnit.Character: characters = value; break;
                case WorksheetColumnWidthUnit.Pixel: characters = value / PixelsPerCharacter; break;
                case WorksheetColumnWidthUnit.Point: characters = value * 96.0 / 72.0 / PixelsPerCharacter; break;
                case WorksheetColumnWidthUnit.Twip: characters = value / 20.0 * 96.0 / 72.0 / PixelsPerCharacter; break;
                default: throw new ArgumentOutOfRangeException(nameof(units));
            }

            Width = (int)Math.Round(characters * 256.0);
        }

        public double GetWidth(WorksheetColumnWidthUnit units)
        {
            double characters = Width / 256.0;
            switch (units)
            {
                case WorksheetColumnWidthUnit.Character256: return Width;
                case WorksheetColumnWidthUnit.Character: return characters;
                case WorksheetColumnWidthUnit.Pixel: return characters * PixelsPerCharacter;
                case WorksheetColumnWidthUnit.Point: return characters * PixelsPerCharacter * 72.0 / 96.0;
                case WorksheetColumnWidthUnit.Twip: return characters * PixelsPerCharacter * 72.0 / 96.0 * 20.0;
                default: throw new ArgumentOutOfRangeException(nameof(units));
            }
        }
    }

    public class WorksheetRegion
    {
        public WorksheetRegion(Worksheet worksheet, int firstRow, int firstColumn, int lastRow, int lastColumn)
        {
            if (firstRow > lastRow || firstColumn > lastColumn)
            {
                throw new ArgumentException("The region's first row and column must not come after its last.");
            }

            Worksheet = worksheet;
            FirstRow = firstRow;
            FirstColumn = firstColumn;
            LastRow = lastRow;
            LastColumn = lastColumn;
        }

        public Worksheet Worksheet { get; }

        public int FirstRow { get; }

        public int FirstColumn { get; }

        public int LastRow { get; }

        public int LastColumn { get; }

        /// <summary>
        /// The region and formula text are only appended to the sheet's ArrayFormulas list. Nothing
        /// is parsed, nothing is checked for overlaps, and no cell in the region gets a formula or
        /// value. The real method sets the array formula on each cell of the region.
        /// </summary>
        public void ApplyArrayFormula(string formula)
        {
            Worksheet.ArrayFormulas.Add((this, formula.StartsWith("=") ? formula : "=" + formula));
        }
    }

    public class WorksheetMergedCellsRegion : WorksheetRegion
    {
        internal WorksheetMergedCellsRegion(Worksheet worksheet, int firstRow, int firstColumn, int lastRow, int lastColumn)
            : base(worksheet, firstRow, firstColumn, lastRow, lastColumn)
        {
        }
    }

    public class WorksheetMergedCellsRegionCollection : IEnumerable<WorksheetMergedCellsRegion>
    {
        private readonly List<WorksheetMergedCellsRegion> _regions = new List<WorksheetMergedCellsRegion>();
        private readonly Worksheet _worksheet;

        internal WorksheetMergedCellsRegionCollection(Worksheet worksheet)
        {
            _worksheet = worksheet;
        }

        public int Count => _regions.Count;

        public WorksheetMergedCellsRegion Add(int firstRow, int firstColumn, int lastRow, int lastColumn)
        {
            var region = new WorksheetMergedCellsRegion(_worksheet, firstRow, firstColumn, lastRow, lastColumn);
            if (_regions.Any(r => r.FirstRow <= lastRow && firstRow <= r.LastRow && r.FirstColumn <= lastColumn && firstColumn <= r.LastColumn))
            {
                throw new InvalidOperationException("The region overlaps a merged region already on the worksheet.");
            }

            _regions.Add(region);
            return region;
        }

        public IEnumerator<WorksheetMergedCellsRegion> GetEnumerator() => _regions.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
