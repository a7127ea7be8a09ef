// Stand-in for FarPoint Spread: event arguments, handlers and option enums of the control.
using System;
using System.Windows.Forms;

namespace FarPoint.Win.Spread
{
    public enum InputMapMode
    {
        WhenFocused,
        WhenAncestorOfFocused,
    }

    public enum SpreadActions
    {
        None,
        MoveToNextRow,
        MoveToNextColumnWrap,
        StartEditing,
        ClearSelectedCells,
        ClipboardCopy,
        ClipboardCut,
        ClipboardPaste,
    }

    [Flags]
    public enum ClipboardOptions
    {
        NoHeaders = 0,
        ColumnHeaders = 1,
        RowHeaders = 2,
        AllHeaders = ColumnHeaders | RowHeaders,
    }

    public enum ClipboardCopyOptions
    {
        All,
        AsString,
        DataAreaOnly,
    }

    public enum ClipboardPasteOptions
    {
        All,
        Values,
        DataAreaOnly,
    }

    [Flags]
    public enum SelectionBlockOptions
    {
        None = 0,
        Cells = 1,
        Rows = 2,
        Columns = 4,
        Sheet = 8,
    }

    public enum VerticalPosition
    {
        Nearest,
        Top,
        Center,
        Bottom,
    }

    public enum HorizontalPosition
    {
        Nearest,
        Left,
        Center,
        Right,
    }

    public enum NonEmptyItemFlag
    {
        Data,
        Style,
        Tag,
    }

    /// <summary>
    /// A key with its modifiers.
    /// </summary>
    public class Keystroke
    {
        public Keystroke(Keys keyCode, Keys modifiers)
        {
            KeyCode = keyCode;
            Modifiers = modifiers;
        }

        public Keys KeyCode { get; }

        public Keys Modifiers { get; }

        public override bool Equals(object obj) => obj is Keystroke other && other.KeyCode == KeyCode && other.Modifiers == Modifiers;

        public override int GetHashCode() => ((int)KeyCode * 397) ^ (int)Modifiers;
    }

    /// <summary>
    /// The action bound to each keystroke.
    /// </summary>
    public class InputMap
    {
        private readonly System.Collections.Generic.Dictionary<Keystroke, object> _map = new System.Collections.Generic.Dictionary<Keystroke, object>();

        public void Put(Keystroke keystroke, object action) => _map[keystroke] = action;

        public object Get(Keystroke keystroke) => _map.TryGetValue(keystroke, out var action) ? action : SpreadActions.None;

        public void Remove(Keystroke keystroke) => _map.Remove(keystroke);
    }

    public class EditorNotifyEventArgs : EventArgs
    {
        public EditorNotifyEventArgs(SheetView view, Control editingControl, int row, int column)
        {
            View = view;
            EditingControl = editingControl;
            Row = row;
            Column = column;
        }

        public SheetView View { get; }

        public Control EditingControl { get; }

        public int Row { get; }

        public int Column { get; }
    }

    public delegate void EditorNotifyEventHandler(object sender, EditorNotifyEventArgs e);

    public class EnterCellEventArgs : EventArgs
    {
        public EnterCellEventArgs(SheetView view, int row, int column)
        {
            View = view;
            Row = row;
            Column = column;
        }

        public SheetView View { get; }

        public int Row { get; }

        public int Column { get; }
    }

    public delegate void EnterCellEventHandler(object sender, EnterCellEventArgs e);

    public class LeaveCellEventArgs : EventArgs
    {
        public LeaveCellEventArgs(SheetView view, int row, int column, int newRow, int newColumn)
        {
            View = view;
            Row = row;
            Column = column;
            NewRow = newRow;
            NewColumn = newColumn;
        }

        public SheetView View { get; }

        public int Row { get; }

        public int Column { get; }

        public int NewRow { get; }

        public int NewColumn { get; }

        public bool Cancel { get; set; }
    }

    public delegate void LeaveCellEventHandler(object sender, LeaveCellEventArgs e);

    public class ChangeEventArgs : EventArgs
    {
        public ChangeEventArgs(SheetView view, int row, int column)
        {
            View = view;
            Row = row;
            Column = column;
        }

        public SheetView View { get; }

        public int Row { get; }

        public int Column { get; }
    }

    public delegate void ChangeEventHandler(object sender, ChangeEventArgs e);

    public class SheetViewEventArgs : EventArgs
    {
        public SheetViewEventArgs(int row, int column)
        {
            Row = row;
            Column = column;
        }

        public int Row { get; }

        public int Column { get; }
    }

    public delegate void SheetViewEventHandler(object sender, SheetViewEventArgs e);

    public class TextTipFetchEventArgs : EventArgs
    {
        public TextTipFetchEventArgs(SheetView view, int row, int column, bool rowHeader, bool columnHeader)
        {
            View = view;
            Row = row;
            Column = column;
            RowHeader = rowHeader;
            ColumnHeader = columnHeader;
        }

        public SheetView View { get; }

        public int Row { get; }

        public int Column { get; }

        public bool RowHeader { get; }

        public bool ColumnHeader { get; }

        public string TipText { get; set; }

        public bool ShowTip { get; set; }

        public int TipWidth { get; set; }
    }

    public delegate void TextTipFetchEventHandler(object sender, TextTipFetchEventArgs e);

    public class ClipboardPastedEventArgs : EventArgs
    {
        public ClipboardPastedEventArgs(Model.CellRange cellRange) => CellRange = cellRange;

        public Model.CellRange CellRange { get; }
    }

    public delegate void ClipboardPastedEventHandler(object sender, ClipboardPastedEventArgs e);

    public class SelectionChangingEventArgs : EventArgs
    {
        public SelectionChangingEventArgs(SheetView view, Model.CellRange range)
        {
            View = view;
            Range = range;
            CurrentRow = view?.ActiveRowIndex ?? range.Row;
        }

        /// <summary>
        /// The row of the active cell while the selection changes.
        /// </summary>
        public int CurrentRow { get; }

        public SheetView View { get; }

        public Model.CellRange Range { get; }
    }

    public delegate void SelectionChangingEventHandler(object sender, SelectionChangingEventArgs e);

    /// <summary>
    /// Why an edited cell's text was refused.
    /// </summary>
    public enum EditError
    {
        Conversion,
        ValidationError,
    }

    public class EditErrorEventArgs : EventArgs
    {
        public EditErrorEventArgs(int row, int column, EditError editError)
        {
            Row = row;
            Column = column;
            EditError = editError;
        }

        public int Row { get; }

        public int Column { get; }

        public EditError EditError { get; }
    }

    public delegate void EditErrorEventHandler(object sender, EditErrorEventArgs e);

    public class SubEditorOpeningEventArgs : EventArgs
    {
        public SubEditorOpeningEventArgs(int row, int column)
        {
            Row = row;
            Column = column;
        }

        public int Row { get; }

        public int Column { get; }

        public bool Cancel { get; set; }
    }

    public delegate void SubEditorOpeningEventHandler(object sender, SubEditorOpeningEventArgs e);

    /// <summary>
    /// Space between a cell's border and its content.
    /// </summary>
    public class CellPadding
    {
        public CellPadding(int all)
            : this(all, all, all, all)
        {
        }

        public CellPadding(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; }

        public int Top { get; }

        public int Right { get; }

        public int Bottom { get; }
    }
}

namespace FarPoint.Win.Spread.Model
{
    using System.Linq;

    public enum ReferenceStyle
    {
        Default,
        A1,
        R1C1,
    }

    public enum SelectionPolicy
    {
        Single,
        Range,
        MultiRange,
    }

    public enum SelectionUnit
    {
        Cell,
        Row,
        Column,
    }

    public enum MergePolicy
    {
        None,
        Always,
        Restricted,
    }

    public enum SheetDataModelEventType
    {
        CellsUpdated,
        RowsAdded,
        RowsDeleted,
        ColumnsAdded,
        ColumnsDeleted,
        RowsChanged,
        ColumnsChanged,
        AllDataUpdate,
        ModelChanged,
    }

    public class SheetDataModelEventArgs : EventArgs
    {
        public SheetDataModelEventArgs(int row, int column, int rowCount, int columnCount, SheetDataModelEventType type)
        {
            Row = row;
            Column = column;
            RowCount = rowCount;
            ColumnCount = columnCount;
            Type = type;
        }

        public int Row { get; }

        public int Column { get; }

        public int RowCount { get; }

        public int ColumnCount { get; }

        public SheetDataModelEventType Type { get; }
    }

    public delegate void SheetDataModelEventHandler(object sender, SheetDataModelEventArgs e);

    /// <summary>
    /// The values of a sheet. This model keeps them in memory; a program may derive its own model
    /// to serve them from elsewhere, raising Changed through OnChanged when they change.
    /// </summary>
    public class BaseSheetDataModel
    {
        private readonly System.Collections.Generic.Dictionary<(int Row, int Column), object> _values = new System.Collections.Generic.Dictionary<(int, int), object>();
        private int _rowCount;
        private int _columnCount;

        public BaseSheetDataModel()
        {
        }

        public BaseSheetDataModel(int rowCount, int columnCount)
        {
            _rowCount = rowCount;
            _columnCount = columnCount;
        }

        public event SheetDataModelEventHandler Changed;

        protected virtual void OnChanged(SheetDataModelEventArgs e) => Changed?.Invoke(this, e);

        public virtual int RowCount
        {
            get => _rowCount;
            set
            {
                _rowCount = Math.Max(0, value);
                OnChanged(new SheetDataModelEventArgs(-1, -1, -1, -1, SheetDataModelEventType.RowsChanged));
            }
        }

        public virtual int ColumnCount
        {
            get => _columnCount;
            set
            {
                _columnCount = Math.Max(0, value);
                OnChanged(new SheetDataModelEventArgs(-1, -1, -1, -1, SheetDataModelEventType.ColumnsChanged));
            }
        }

        public virtual object GetValue(int row, int column) => _values.TryGetValue((row, column), out var value) ? value : null;

        public virtual void SetValue(int row, int column, object value)
        {
            if (value == null)
                _values.Remove((row, column));
            else
                _values[(row, column)] = value;
            OnChanged(new SheetDataModelEventArgs(row, column, 1, 1, SheetDataModelEventType.CellsUpdated));
        }

        public virtual bool IsRowUsed(int row) => _values.Keys.Any(k => k.Row == row);

        public virtual bool IsEditable(int row, int column) => true;

        public virtual bool IsEmpty() => _values.Count == 0;

        /// <summary>
        /// Moves the values of rows from row on by the given count (negative to move up); values
        /// moved above row are dropped.
        /// </summary>
        internal void ShiftRows(int row, int by)
        {
            var moved = _values.Where(p => p.Key.Row >= row).ToList();
            foreach (var pair in moved)
                _values.Remove(pair.Key);
            foreach (var pair in moved.Where(p => p.Key.Row + by >= row || by > 0))
                _values[(pair.Key.Row + by, pair.Key.Column)] = pair.Value;
        }

        internal void RemoveRowValues(int row, int count)
        {
            foreach (var key in _values.Keys.Where(k => k.Row >= row && k.Row < row + count).ToList())
                _values.Remove(key);
        }

        internal BaseSheetDataModel CloneValues()
        {
            var copy = new DefaultSheetDataModel(_rowCount, _columnCount);
            foreach (var pair in _values)
                copy._values[pair.Key] = pair.Value;
            return copy;
        }

        internal System.Collections.Generic.IEnumerable<(int Row, int Column)> UsedKeys => _values.Keys;
    }

    /// <summary>
    /// The in-memory model a new sheet starts with.
    /// </summary>
    public class DefaultSheetDataModel : BaseSheetDataModel
    {
        public DefaultSheetDataModel()
        {
        }

        public DefaultSheetDataModel(int rowCount, int columnCount)
            : base(rowCount, columnCount)
        {
        }

        /// <summary>
        /// Exchanges the values of two blocks of rowCount x columnCount cells.
        /// </summary>
        public void Swap(int fromRow, int fromColumn, int toRow, int toColumn, int rowCount, int columnCount)
        {
            for (int r = 0; r < rowCount; r++)
            {
                for (int c = 0; c < columnCount; c++)
                {
                    var a = GetValue(fromRow + r, fromColumn + c);
                    var b = GetValue(toRow + r, toColumn + c);
                    SetValue(fromRow + r, fromColumn + c, b);
                    SetValue(toRow + r, toColumn + c, a);
                }
            }
        }
    }

    public class SheetModels
    {
        private BaseSheetDataModel _data;
        private readonly SheetView _sheet;

        internal SheetModels(SheetView sheet, BaseSheetDataModel data)
        {
            _sheet = sheet;
            Data = data;
        }

        public BaseSheetDataModel Data
        {
            get => _data;
            set
            {
                if (_data != null)
                    _data.Changed -= Data_Changed;
                _data = value ?? new DefaultSheetDataModel();
                _data.Changed += Data_Changed;
                _sheet.OnChanged();
            }
        }

        private void Data_Changed(object sender, SheetDataModelEventArgs e)
        {
            _sheet.OnChanged();
            if (e.Type == SheetDataModelEventType.CellsUpdated && e.RowCount == 1 && e.ColumnCount == 1)
                _sheet.OnCellChanged(e.Row, e.Column);
        }
    }
}
