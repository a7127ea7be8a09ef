// Stand-in for FarPoint Spread: a sheet of cells with values, formulas, styles and spans.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;

namespace FarPoint.Win.Spread
{
    public enum CellHorizontalAlignment
    {
        General,
        Left,
        Center,
        Right,
        NotSet,
    }

    public enum CellVerticalAlignment
    {
        Top,
        Center,
        Bottom,
        NotSet,
        General,
    }

    public enum HeaderAutoText
    {
        Blank,
        Numbers,
        Letters,
    }

    /// <summary>
    /// The look of a cell; unset members take the sheet default.
    /// </summary>
    public class StyleInfo
    {
        public CellHorizontalAlignment HorizontalAlignment { get; set; } = CellHorizontalAlignment.NotSet;

        public CellVerticalAlignment VerticalAlignment { get; set; } = CellVerticalAlignment.NotSet;

        public Color BackColor { get; set; } = Color.Empty;

        public Color ForeColor { get; set; } = Color.Empty;

        public Font Font { get; set; }

        public BaseCellType CellType { get; set; }

        public FarPoint.Win.IBorder Border { get; set; }

        /// <summary>
        /// How header cells are drawn (e.g. EnhancedColumnHeaderRenderer); kept, the stand-in grid
        /// draws its own headers.
        /// </summary>
        public object Renderer { get; set; }

        public IEditor Editor { get; set; }

        public bool Locked { get; set; }

        /// <summary>
        /// The name of the named style this style takes its unset members from; kept.
        /// </summary>
        public string Parent { get; set; }

        /// <summary>
        /// The colour of the mark on cells with a note; kept, the stand-in grid shows notes as tips.
        /// </summary>
        public Color NoteIndicatorColor { get; set; } = Color.Red;

        public StyleInfo Clone() => (StyleInfo)MemberwiseClone();
    }

    /// <summary>
    /// One cell of a sheet. The sheet keeps the data, so a Cell is only a view on a position.
    /// </summary>
    public class Cell
    {
        private readonly SheetView _sheet;

        private readonly int _row2;
        private readonly int _column2;

        internal Cell(SheetView sheet, int row, int column)
            : this(sheet, row, column, row, column)
        {
        }

        /// <summary>
        /// A block of cells: reading gives the first cell's settings, setting sets every cell.
        /// </summary>
        internal Cell(SheetView sheet, int row, int column, int row2, int column2)
        {
            _sheet = sheet;
            _row = Math.Min(row, row2);
            _column = Math.Min(column, column2);
            _row2 = Math.Max(row, row2);
            _column2 = Math.Max(column, column2);
        }

        private readonly int _row;
        private readonly int _column;

        /// <summary>
        /// The row of the cell; a row-header cell gives the sheet's row.
        /// </summary>
        public Row Row => (_sheet.RowSource ?? _sheet).GetRow(_row);

        /// <summary>
        /// The column of the cell; a column-header cell gives the sheet's column.
        /// </summary>
        public Column Column => (_sheet.ColumnSource ?? _sheet).GetColumn(_column);

        private CellData Data => _sheet.GetData(_row, _column, true);

        private void ForEachCell(Action<int, int> set)
        {
            for (int r = _row; r <= _row2; r++)
                for (int c = _column; c <= _column2; c++)
                    set(r, c);
        }

        private void ForEachStyle(Action<StyleInfo> set)
        {
            ForEachCell((r, c) => set(_sheet.GetData(r, c, true).Style));
            _sheet.OnChanged();
        }

        public object Value
        {
            get => _sheet.GetValue(_row, _column);
            set => ForEachCell((r, c) => _sheet.SetValue(r, c, value));
        }

        public string Text
        {
            get => _sheet.GetText(_row, _column);
            set => ForEachCell((r, c) => _sheet.SetText(r, c, value));
        }

        /// <summary>
        /// The editor used while the cell is edited; held with the cell's style.
        /// </summary>
        public IEditor Editor
        {
            get => Data.Style.Editor;
            set => ForEachStyle(style => style.Editor = value);
        }

        public string Formula
        {
            get => _sheet.GetFormula(_row, _column);
            set => _sheet.SetFormula(_row, _column, value);
        }

        public string Note
        {
            get => Data.Note;
            set => Data.Note = value;
        }

        public object Tag
        {
            get => Data.Tag;
            set => Data.Tag = value;
        }

        public BaseCellType CellType
        {
            get => Data.Style.CellType;
            set => ForEachStyle(style => style.CellType = value);
        }

        public CellHorizontalAlignment HorizontalAlignment
        {
            get => Data.Style.HorizontalAlignment;
            set => ForEachStyle(style => style.HorizontalAlignment = value);
        }

        public CellVerticalAlignment VerticalAlignment
        {
            get => Data.Style.VerticalAlignment;
            set => ForEachStyle(style => style.VerticalAlignment = value);
        }

        public Color BackColor
        {
            get => Data.Style.BackColor;
            set => ForEachStyle(style => style.BackColor = value);
        }

        public Color ForeColor
        {
            get => Data.Style.ForeColor;
            set => ForEachStyle(style => style.ForeColor = value);
        }

        public Font Font
        {
            get => Data.Style.Font;
            set => ForEachStyle(style => style.Font = value);
        }

        public FarPoint.Win.IBorder Border
        {
            get => Data.Style.Border;
            set => ForEachStyle(style => style.Border = value);
        }

        public bool Locked
        {
            get => Data.Style.Locked;
            set => ForEachCell((r, c) => _sheet.GetData(r, c, true).Style.Locked = value);
        }

        public CellPadding CellPadding { get; set; }

        public void ResetValue() => Value = null;

        public void ResetBackColor() => BackColor = Color.Empty;

        public void ResetForeColor() => ForeColor = Color.Empty;

        public void ResetCellType() => CellType = null;

        public int ColumnSpan
        {
            get => _sheet.GetSpanCell(_row, _column)?.ColumnCount ?? 1;
            set => _sheet.AddSpanCell(_row, _column, RowSpan, value);
        }

        public int RowSpan
        {
            get => _sheet.GetSpanCell(_row, _column)?.RowCount ?? 1;
            set => _sheet.AddSpanCell(_row, _column, value, ColumnSpan);
        }
    }

    internal class CellData
    {
        public string Formula;
        public string ArrayFormula;
        public string Note;
        public object Tag;
        public StyleInfo Style = new StyleInfo();

        public CellData Clone()
        {
            var copy = (CellData)MemberwiseClone();
            copy.Style = Style.Clone();
            return copy;
        }
    }

    /// <summary>
    /// The cells of a sheet, indexed by row and column.
    /// </summary>
    public class Cells
    {
        private readonly SheetView _sheet;

        internal Cells(SheetView sheet) => _sheet = sheet;

        public Cell this[int row, int column] => new Cell(_sheet, row, column);

        public Cell this[int row, int column, int row2, int column2] => new Cell(_sheet, row, column, row2, column2);

        public Cell Get(int row, int column) => this[row, column];
    }

    /// <summary>
    /// A column or row of a sheet: size, visibility and a label.
    /// </summary>
    public class Column
    {
        internal Column(int index) => Index = index;

        public int Index { get; internal set; }

        public float Width { get; set; } = 60;

        private bool _visible = true;

        /// <summary>
        /// Set on a block of columns (Columns[first, last]), it is set on each of them.
        /// </summary>
        public bool Visible
        {
            get => _block?[0].Visible ?? _visible;
            set
            {
                if (_block == null)
                    _visible = value;
                else
                    foreach (var column in _block)
                        column.Visible = value;
            }
        }

        private Column[] _block;

        internal static Column Block(Column[] columns) => new Column(columns[0].Index) { _block = columns };

        public string Label { get; set; }

        public object Tag { get; set; }

        public bool Locked { get; set; }

        public CellHorizontalAlignment HorizontalAlignment { get; set; } = CellHorizontalAlignment.NotSet;

        public CellVerticalAlignment VerticalAlignment { get; set; } = CellVerticalAlignment.NotSet;

        public BaseCellType CellType { get; set; }

        public Color BackColor { get; set; } = Color.Empty;

        public Color ForeColor { get; set; } = Color.Empty;

        public bool Resizable { get; set; } = true;

        public string DataField { get; set; }

        public bool ShowSortIndicator { get; set; } = true;

        /// <summary>
        /// Whether equal neighbouring cells of the column are shown as one; kept.
        /// </summary>
        public MergePolicy MergePolicy { get; set; }

        public void ResetBackColor() => BackColor = Color.Empty;

        public void ResetForeColor() => ForeColor = Color.Empty;

        internal SheetView Sheet { get; set; }

        /// <summary>
        /// The width the widest shown text of the column needs.
        /// </summary>
        public float GetPreferredWidth()
        {
            if (Sheet == null)
                return Width;
            float width = 0;
            for (int r = 0; r < Sheet.RowCount; r++)
                width = Math.Max(width, Sheet.GetPreferredCellSize(r, Index).Width);
            return width;
        }

        internal Column Clone() => (Column)MemberwiseClone();
    }

    public class Row
    {
        internal Row(int index) => Index = index;

        public int Index { get; internal set; }

        public float Height { get; set; } = 20;

        public bool Visible { get; set; } = true;

        public string Label { get; set; }

        public object Tag { get; set; }

        public bool Locked { get; set; }

        public Color BackColor { get; set; } = Color.Empty;

        public Color ForeColor { get; set; } = Color.Empty;

        public CellVerticalAlignment VerticalAlignment { get; set; } = CellVerticalAlignment.NotSet;

        public CellHorizontalAlignment HorizontalAlignment { get; set; } = CellHorizontalAlignment.NotSet;

        public BaseCellType CellType { get; set; }

        public bool Resizable { get; set; } = true;

        public void ResetBackColor() => BackColor = Color.Empty;

        internal Row Clone() => (Row)MemberwiseClone();
    }

    public class Columns
    {
        private readonly SheetView _sheet;

        internal Columns(SheetView sheet) => _sheet = sheet;

        public int Count => _sheet.ColumnCount;

        public Column this[int index] => _sheet.GetColumn(index);

        /// <summary>
        /// The columns from column to column2, as one column whose settings go to each of them.
        /// </summary>
        public Column this[int column, int column2] => Column.Block(Enumerable.Range(column, column2 - column + 1).Select(_sheet.GetColumn).ToArray());

        public Column Get(int index) => _sheet.GetColumn(index);

        /// <summary>
        /// The settings new columns start from.
        /// </summary>
        public Column Default => _sheet.DefaultColumn;

        /// <summary>
        /// Removes every column with its cells.
        /// </summary>
        public void Clear() => _sheet.RemoveColumns();
    }

    public class Rows
    {
        private readonly SheetView _sheet;

        internal Rows(SheetView sheet) => _sheet = sheet;

        public int Count => _sheet.RowCount;

        public Row this[int index] => _sheet.GetRow(index);

        public Row Get(int index) => _sheet.GetRow(index);

        public Row Default => _sheet.DefaultRow;

        /// <summary>
        /// Inserts count empty rows at row.
        /// </summary>
        public void Add(int row, int count) => _sheet.AddRows(row, count);

        /// <summary>
        /// Removes every row with its cells.
        /// </summary>
        public void Clear() => _sheet.RemoveRows(0, _sheet.RowCount);
    }

    /// <summary>
    /// The column or row header (or the corner) of a sheet; it holds its own cells of header text.
    /// </summary>
    public class SheetHeader
    {
        private SheetView _cells;

        internal SheetHeader(int rowCount, int columnCount)
        {
            _cells = new SheetView { RowCount = rowCount, ColumnCount = columnCount };
        }

        /// <summary>
        /// Header cells share the rows or columns of the sheet they head.
        /// </summary>
        internal SheetHeader SharingWith(SheetView rowSource, SheetView columnSource)
        {
            _cells.RowSource = rowSource;
            _cells.ColumnSource = columnSource;
            return this;
        }

        public HeaderAutoText AutoText { get; set; } = HeaderAutoText.Numbers;

        public bool Visible { get; set; } = true;

        public int RowCount
        {
            get => _cells.RowCount;
            set => _cells.RowCount = value;
        }

        public int ColumnCount
        {
            get => _cells.ColumnCount;
            set => _cells.ColumnCount = value;
        }

        public Cells Cells => _cells.Cells;

        public Columns Columns => _cells.Columns;

        public Rows Rows => _cells.Rows;

        public StyleInfo DefaultStyle => _cells.DefaultStyle;

        internal SheetHeader Clone()
        {
            var copy = (SheetHeader)MemberwiseClone();
            copy._cells = _cells.Clone();
            return copy;
        }
    }

    /// <summary>
    /// One sheet: cells keyed by position, rows and columns that grow on demand, spans and a cursor
    /// (the active cell).
    /// </summary>
    public class SheetView : System.ComponentModel.ISupportInitialize
    {
        private Dictionary<(int Row, int Column), CellData> _cells = new Dictionary<(int, int), CellData>();
        private Dictionary<int, Column> _columns = new Dictionary<int, Column>();
        private Dictionary<int, Row> _rows = new Dictionary<int, Row>();

        internal SheetView RowSource { get; set; }

        internal SheetView ColumnSource { get; set; }
        private List<CellRange> _spans = new List<CellRange>();

        public SheetView()
        {
            Cells = new Cells(this);
            Columns = new Columns(this);
            Rows = new Rows(this);
            Models = new SheetModels(this, new DefaultSheetDataModel(500, 26));
        }

        public SheetView(string sheetName)
            : this()
        {
            SheetName = sheetName;
        }

        /// <summary>
        /// Raised after a change that the showing control must repaint.
        /// </summary>
        internal event EventHandler Changed;

        internal void OnChanged()
        {
            if (_initCount == 0)
                Changed?.Invoke(this, EventArgs.Empty);
        }

        private int _initCount;

        /// <summary>
        /// Holds back the repaints while the designer sets the sheet up.
        /// </summary>
        public void BeginInit() => _initCount++;

        /// <summary>
        /// Ends the set-up: the showing control repaints once, with every setting made.
        /// </summary>
        public void EndInit()
        {
            if (_initCount > 0 && --_initCount == 0)
                OnChanged();
        }

        public string SheetName { get; set; } = "Sheet1";

        public Cells Cells { get; private set; }

        public Columns Columns { get; private set; }

        public Rows Rows { get; private set; }

        public StyleInfo DefaultStyle { get; private set; } = new StyleInfo();

        // The headers are made on first use: each holds a sheet of its own.
        private SheetHeader _columnHeader;
        private SheetHeader _rowHeader;
        private SheetHeader _sheetCorner;

        public SheetHeader ColumnHeader => _columnHeader ?? (_columnHeader = new SheetHeader(1, ColumnCount) { AutoText = HeaderAutoText.Letters }.SharingWith(null, this));

        public SheetHeader RowHeader => _rowHeader ?? (_rowHeader = new SheetHeader(RowCount, 1).SharingWith(this, null));

        public SheetHeader SheetCorner => _sheetCorner ?? (_sheetCorner = new SheetHeader(1, 1));

        private SheetHeader _columnFooter;

        /// <summary>
        /// The footer row under the columns; hidden until shown.
        /// </summary>
        public SheetHeader ColumnFooter => _columnFooter ?? (_columnFooter = new SheetHeader(1, ColumnCount) { AutoText = HeaderAutoText.Blank, Visible = false }.SharingWith(null, this));

        public bool ColumnHeaderVisible
        {
            get => ColumnHeader.Visible;
            set { ColumnHeader.Visible = value; OnChanged(); }
        }

        public bool RowHeaderVisible
        {
            get => RowHeader.Visible;
            set { RowHeader.Visible = value; OnChanged(); }
        }

        /// <summary>
        /// Whether a click on the corner selects the whole sheet; kept.
        /// </summary>
        public bool AllowTableCorner { get; set; } = true;

        public Color GrayAreaBackColor { get; set; } = SystemColors.AppWorkspace;

        private GridLine _horizontalGridLine = new GridLine(GridLineType.Flat);
        private GridLine _verticalGridLine = new GridLine(GridLineType.Flat);

        public GridLine HorizontalGridLine
        {
            get => _horizontalGridLine;
            set { _horizontalGridLine = value ?? new GridLine(GridLineType.None); OnChanged(); }
        }

        public GridLine VerticalGridLine
        {
            get => _verticalGridLine;
            set { _verticalGridLine = value ?? new GridLine(GridLineType.None); OnChanged(); }
        }

        public bool AutoUpdateNotes { get; set; }

        public bool AutoCalculation { get; set; } = true;

        public bool Protect { get; set; }

        public bool Visible { get; set; } = true;

        public object Tag { get; set; }

        public int FrozenRowCount { get; set; }

        public int FrozenColumnCount { get; set; }

        /// <summary>
        /// The size and the values of the sheet are those of its data model.
        /// </summary>
        public int RowCount
        {
            get => Models.Data.RowCount;
            set => Models.Data.RowCount = value;
        }

        public int ColumnCount
        {
            get => Models.Data.ColumnCount;
            set => Models.Data.ColumnCount = value;
        }

        public int ActiveRowIndex { get; set; }

        public int ActiveColumnIndex { get; set; }

        public Cell ActiveCell => Cells[ActiveRowIndex, ActiveColumnIndex];

        public void SetActiveCell(int row, int column)
        {
            ActiveRowIndex = row;
            ActiveColumnIndex = column;
        }

        public void SetActiveCell(int row, int column, bool clearSelection)
        {
            if (clearSelection)
                ClearSelection();
            SetActiveCell(row, column);
        }

        /// <summary>
        /// The row of the active cell, or null when there is none.
        /// </summary>
        public Row ActiveRow => ActiveRowIndex >= 0 && ActiveRowIndex < RowCount ? Rows[ActiveRowIndex] : null;

        public Column ActiveColumn => ActiveColumnIndex >= 0 && ActiveColumnIndex < ColumnCount ? Columns[ActiveColumnIndex] : null;

        internal CellData GetData(int row, int column, bool create)
        {
            if (_cells.TryGetValue((row, column), out var data) || !create)
                return data;
            data = new CellData();
            _cells[(row, column)] = data;
            return data;
        }

        internal IEnumerable<KeyValuePair<(int Row, int Column), CellData>> UsedCells => _cells;

        /// <summary>
        /// Every position holding a value or a cell setting. A program's own data model is read
        /// over its whole size.
        /// </summary>
        internal IEnumerable<(int Row, int Column)> UsedPositions
        {
            get
            {
                var data = Models.Data;
                var valueKeys = data.GetType() == typeof(DefaultSheetDataModel) || data.GetType() == typeof(BaseSheetDataModel)
                    ? data.UsedKeys
                    : Enumerable.Range(0, data.RowCount).SelectMany(r => Enumerable.Range(0, data.ColumnCount).Select(c => (r, c)));
                return valueKeys.Concat(_cells.Keys).Distinct().ToList();
            }
        }

        internal Column DefaultColumn { get; private set; } = new Column(-1);

        internal Row DefaultRow { get; private set; } = new Row(-1);

        internal Column GetColumn(int index)
        {
            if (!_columns.TryGetValue(index, out var column))
            {
                column = DefaultColumn.Clone();
                column.Index = index;
                _columns[index] = column;
            }
            column.Sheet = this;
            return column;
        }

        internal Row GetRow(int index)
        {
            if (!_rows.TryGetValue(index, out var row))
            {
                row = DefaultRow.Clone();
                row.Index = index;
                _rows[index] = row;
            }
            return row;
        }

        public object GetValue(int row, int column) => Models.Data.GetValue(row, column);

        public void SetValue(int row, int column, object value)
        {
            var data = GetData(row, column, false);
            if (data != null)
                data.Formula = null;
            Models.Data.SetValue(row, column, value);
        }

        /// <summary>
        /// The value as the cell type shows it.
        /// </summary>
        /// <summary>
        /// The cell type in force at a cell: its own, else its column's, else the sheet's.
        /// </summary>
        internal CellType.BaseCellType GetCellType(int row, int column) =>
            GetData(row, column, false)?.Style.CellType ?? GetColumn(column).CellType ?? DefaultStyle.CellType;

        public string GetText(int row, int column)
        {
            var value = GetValue(row, column);
            if (value == null)
                return string.Empty;
            var cellType = GetCellType(row, column);
            return cellType != null ? cellType.Format(value) : Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture);
        }

        public void SetText(int row, int column, string value) => SetValue(row, column, value);

        public string GetFormula(int row, int column) => GetData(row, column, false)?.Formula ?? string.Empty;

        public void SetFormula(int row, int column, string formula)
        {
            GetData(row, column, true).Formula = formula;
            OnChanged();
        }

        /// <summary>
        /// Sets one formula over a block of cells; the formula is kept on the block's first cell.
        /// </summary>
        public void SetArrayFormula(int row, int column, int rowCount, int columnCount, string formula)
        {
            var data = GetData(row, column, true);
            data.ArrayFormula = formula;
            _arrayFormulas.RemoveAll(r => r.Row == row && r.Column == column);
            _arrayFormulas.Add(new CellRange(row, column, rowCount, columnCount));
            OnChanged();
        }

        private List<CellRange> _arrayFormulas = new List<CellRange>();

        internal IEnumerable<CellRange> ArrayFormulaRanges => _arrayFormulas;

        internal string GetArrayFormula(int row, int column) => GetData(row, column, false)?.ArrayFormula;

        public void AddSpanCell(int row, int column, int rowCount, int columnCount)
        {
            RemoveSpanCell(row, column);
            if (rowCount > 1 || columnCount > 1)
                _spans.Add(new CellRange(row, column, rowCount, columnCount));
            OnChanged();
        }

        public void RemoveSpanCell(int row, int column)
        {
            _spans.RemoveAll(s => s.Row == row && s.Column == column);
            OnChanged();
        }

        public CellRange GetSpanCell(int row, int column) => _spans.FirstOrDefault(s => s.Row == row && s.Column == column);

        public CellRange[] GetSpanCells() => _spans.ToArray();

        /// <summary>
        /// The size the cell needs for its shown text in its font.
        /// </summary>
        public SizeF GetPreferredCellSize(int row, int column)
        {
            var data = GetData(row, column, false);
            var font = data?.Style.Font ?? DefaultStyle.Font ?? SystemFonts.DefaultFont;
            var size = System.Windows.Forms.TextRenderer.MeasureText(GetText(row, column), font);
            return new SizeF(size.Width + 4, size.Height + 4);
        }

        /// <summary>
        /// The width the widest shown text of the column needs.
        /// </summary>
        public float GetPreferredColumnWidth(int column)
        {
            float width = 0;
            for (int r = 0; r < RowCount; r++)
                width = Math.Max(width, GetPreferredCellSize(r, column).Width);
            return width;
        }

        /// <summary>
        /// The height the tallest shown text of the row needs.
        /// </summary>
        public float GetPreferredRowHeight(int row)
        {
            float height = 0;
            for (int c = 0; c < ColumnCount; c++)
                height = Math.Max(height, GetPreferredCellSize(row, c).Height);
            return height;
        }

        public void ClearRange(int row, int column, int rowCount, int columnCount, bool dataOnly)
        {
            foreach (var key in Models.Data.UsedKeys.Where(k => k.Row >= row && k.Row < row + rowCount && k.Column >= column && k.Column < column + columnCount).ToList())
                Models.Data.SetValue(key.Row, key.Column, null);
            foreach (var key in _cells.Keys.Where(k => k.Row >= row && k.Row < row + rowCount && k.Column >= column && k.Column < column + columnCount).ToList())
            {
                if (dataOnly)
                {
                    _cells[key].Formula = null;
                }
                else
                {
                    _cells.Remove(key);
                }
            }
            OnChanged();
        }

        public SheetModels Models { get; private set; }

        public ReferenceStyle ReferenceStyle { get; set; }

        public SelectionPolicy SelectionPolicy { get; set; } = SelectionPolicy.MultiRange;

        public SelectionUnit SelectionUnit { get; set; }

        public object DataSource { get; set; }

        public bool DataAutoSizeColumns { get; set; } = true;

        public bool DataAutoHeadings { get; set; } = true;

        public bool DataAutoCellTypes { get; set; } = true;

        public bool AutoGenerateColumns { get; set; } = true;

        public bool AutoSortFrozenRows { get; set; }

        public bool AutoSortTrailingFrozenRows { get; set; }

        public Color LockBackColor { get; set; }

        public bool AllowNoteEdit { get; set; }

        public bool CellNoteIndicatorVisible { get; set; }

        public event SheetViewEventHandler CellChanged;

        private List<CellRange> _selections = new List<CellRange>();

        public int SelectionCount => _selections.Count;

        public void AddSelection(int row, int column, int rowCount, int columnCount)
        {
            if (SelectionPolicy != SelectionPolicy.MultiRange)
                _selections.Clear();
            _selections.Add(new CellRange(row, column, rowCount, columnCount));
            OnChanged();
        }

        public void ClearSelection()
        {
            _selections.Clear();
            OnChanged();
        }

        public CellRange[] GetSelections() => _selections.ToArray();

        public CellRange GetSelection(int index) => index >= 0 && index < _selections.Count ? _selections[index] : null;

        /// <summary>
        /// Inserts empty rows at row, moving the cells, rows and spans below down.
        /// </summary>
        public void AddRows(int row, int count) => ShiftRows(row, count);

        /// <summary>
        /// Deletes rows, moving the cells, rows and spans below up.
        /// </summary>
        public void RemoveRows(int row, int count)
        {
            foreach (var key in _cells.Keys.Where(k => k.Row >= row && k.Row < row + count).ToList())
                _cells.Remove(key);
            Models.Data.RemoveRowValues(row, count);
            _spans.RemoveAll(r => r.Row >= row && r.Row < row + count);
            ShiftRows(row + count, -count);
        }

        private void ShiftRows(int from, int by)
        {
            _cells = _cells.ToDictionary(p => p.Key.Row >= from ? (p.Key.Row + by, p.Key.Column) : p.Key, p => p.Value);
            Models.Data.ShiftRows(from, by);
            _rows = _rows.Where(p => p.Key < from || p.Key + by >= 0).ToDictionary(p => p.Key >= from ? p.Key + by : p.Key, p => p.Value);
            foreach (var pair in _rows)
                pair.Value.Index = pair.Key;
            _spans = _spans.Select(r => r.Row >= from ? new CellRange(r.Row + by, r.Column, r.RowCount, r.ColumnCount) : r).ToList();
            RowCount = Math.Max(0, RowCount + by);
        }

        /// <summary>
        /// The last row holding a value, or -1.
        /// </summary>
        public int GetLastNonEmptyRow(NonEmptyItemFlag flag)
        {
            var rows = flag == NonEmptyItemFlag.Data
                ? Models.Data.UsedKeys.Select(k => k.Row).Concat(_cells.Where(p => !string.IsNullOrEmpty(p.Value.Formula)).Select(p => p.Key.Row))
                : _cells.Where(p => flag == NonEmptyItemFlag.Tag ? p.Value.Tag != null : true).Select(p => p.Key.Row);
            return rows.Any() ? rows.Max() : -1;
        }

        public void SetColumnWidth(int column, int width) => Columns[column].Width = width;

        public void SetMultipleColumnWidths(int column, int count, float width)
        {
            for (int c = column; c < column + count; c++)
                Columns[c].Width = width;
            OnChanged();
        }

        /// <summary>
        /// Removes every column with its cells, spans and settings.
        /// </summary>
        internal void RemoveColumns()
        {
            ClearRange(0, 0, RowCount, ColumnCount, false);
            _columns.Clear();
            _spans.Clear();
            ColumnCount = 0;
            OnChanged();
        }

        /// <summary>
        /// Raised after a paste from the clipboard, with the pasted block.
        /// </summary>
        internal event Action<CellRange> Pasted;

        /// <summary>
        /// The first selection, or the active cell; a whole-row or whole-column selection covers
        /// the sheet in the other direction.
        /// </summary>
        internal CellRange SelectionOrActiveCell()
        {
            var range = GetSelection(0) ?? new CellRange(ActiveRowIndex, ActiveColumnIndex, 1, 1);
            // A whole-row or whole-column selection has -1 for the other index.
            int row = Math.Max(range.Row, 0), column = Math.Max(range.Column, 0);
            int rowCount = range.Row < 0 ? RowCount : range.RowCount;
            int columnCount = range.Column < 0 ? ColumnCount : range.ColumnCount;
            return new CellRange(row, column, rowCount, columnCount);
        }

        /// <summary>
        /// Copies the first selection (or the active cell) as tab-separated text.
        /// </summary>
        public void ClipboardCopy() => ClipboardCopy(ClipboardCopyOptions.All);

        public void ClipboardCopy(ClipboardCopyOptions options)
        {
            var range = SelectionOrActiveCell();
            var lines = Enumerable.Range(range.Row, range.RowCount)
                .Select(r => string.Join("\t", Enumerable.Range(range.Column, range.ColumnCount).Select(c => GetText(r, c))));
            System.Windows.Forms.Clipboard.SetText(string.Join(Environment.NewLine, lines));
        }

        public void ClipboardCut() => ClipboardCut(ClipboardCopyOptions.All);

        public void ClipboardCut(ClipboardCopyOptions options)
        {
            ClipboardCopy(options);
            var range = SelectionOrActiveCell();
            ClearRange(range.Row, range.Column, range.RowCount, range.ColumnCount, true);
        }

        public void ClipboardPaste() => ClipboardPaste(ClipboardPasteOptions.All);

        /// <summary>
        /// Pastes tab-separated text from the active cell on, growing the sheet as needed.
        /// </summary>
        public void ClipboardPaste(ClipboardPasteOptions options)
        {
            if (!System.Windows.Forms.Clipboard.ContainsText())
                return;
            var lines = System.Windows.Forms.Clipboard.GetText().Replace("\r\n", "\n").TrimEnd('\n').Split('\n');
            int columns = 0;
            for (int i = 0; i < lines.Length; i++)
            {
                var values = lines[i].Split('\t');
                columns = Math.Max(columns, values.Length);
                for (int j = 0; j < values.Length; j++)
                {
                    int r = ActiveRowIndex + i, c = ActiveColumnIndex + j;
                    if (r >= RowCount)
                        RowCount = r + 1;
                    if (c >= ColumnCount)
                        ColumnCount = c + 1;
                    SetText(r, c, values[j]);
                }
            }
            OnChanged();
            Pasted?.Invoke(new CellRange(ActiveRowIndex, ActiveColumnIndex, lines.Length, columns));
        }

        public int GetColumnWidth(int column) => (int)Columns[column].Width;

        public void SetRowHeight(int row, int height) => Rows[row].Height = height;

        /// <summary>
        /// Back to a new sheet's state: no cells, styles, spans or selections.
        /// </summary>
        public void Reset()
        {
            _cells.Clear();
            _columns.Clear();
            _rows.Clear();
            _spans.Clear();
            _arrayFormulas.Clear();
            _selections.Clear();
            Models.Data = new DefaultSheetDataModel(500, 26);
            ActiveRowIndex = 0;
            ActiveColumnIndex = 0;
            FrozenRowCount = 0;
            FrozenColumnCount = 0;
            DefaultStyle = new StyleInfo();
            _columnHeader = null;
            _rowHeader = null;
            _sheetCorner = null;
            _columnFooter = null;
            OnChanged();
        }

        internal void OnCellChanged(int row, int column) => CellChanged?.Invoke(this, new SheetViewEventArgs(row, column));

        /// <summary>
        /// A deep copy: cells, styles, spans, rows and columns.
        /// </summary>
        public SheetView Clone()
        {
            var copy = (SheetView)MemberwiseClone();
            copy.Changed = null;
            copy.Pasted = null;
            copy._cells = _cells.ToDictionary(p => p.Key, p => p.Value.Clone());
            copy._columns = _columns.ToDictionary(p => p.Key, p => p.Value.Clone());
            copy.DefaultColumn = DefaultColumn.Clone();
            copy.DefaultRow = DefaultRow.Clone();
            copy._rows = _rows.ToDictionary(p => p.Key, p => p.Value.Clone());
            copy._spans = new List<CellRange>(_spans);
            copy._arrayFormulas = new List<CellRange>(_arrayFormulas);
            copy.DefaultStyle = DefaultStyle.Clone();
            copy._columnHeader = _columnHeader?.Clone();
            copy._rowHeader = _rowHeader?.Clone();
            copy._sheetCorner = _sheetCorner?.Clone();
            copy._columnFooter = _columnFooter?.Clone();
            copy._selections = new List<CellRange>(_selections);
            copy.Models = new SheetModels(copy, Models.Data.CloneValues());
            copy.Cells = new Cells(copy);
            copy.Columns = new Columns(copy);
            copy.Rows = new Rows(copy);
            return copy;
        }
    }
}

namespace FarPoint.Win.Spread.Model
{
    /// <summary>
    /// A block of cells: first row and column, and how many rows and columns it covers.
    /// </summary>
    public class CellRange
    {
        public CellRange(int row, int column, int rowCount, int columnCount)
        {
            Row = row;
            Column = column;
            RowCount = rowCount;
            ColumnCount = columnCount;
        }

        public int Row { get; set; }

        public int Column { get; set; }

        public int RowCount { get; set; }

        public int ColumnCount { get; set; }
    }
}
