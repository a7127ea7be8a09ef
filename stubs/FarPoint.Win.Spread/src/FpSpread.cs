// Stand-in for FarPoint Spread: the FpSpread control. It holds sheets and shows the active one
// in a DataGridView with one tab button per sheet; Excel files are written and read through ClosedXML.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;

namespace FarPoint.Win.Spread
{
    public enum SplitBoxPolicy
    {
        Always,
        AsNeeded,
        Never,
        Single,
    }

    public enum ScrollBarPolicy
    {
        Always,
        AsNeeded,
        Never,
    }

    public enum ScrollBarTrackPolicy
    {
        Off,
        Vertical,
        Horizontal,
        Both,
    }

    public enum TextTipPolicy
    {
        Off,
        Fixed,
        Floating,
        FixedFocusOff,
    }

    public class DefaultFocusIndicatorRenderer
    {
    }

    public class DefaultScrollBarRenderer
    {
    }

    public class FpScrollBarButtonCollection
    {
        public FpScrollBarButtonCollection(string buttons) => Buttons = buttons;

        public string Buttons { get; }
    }

    /// <summary>
    /// Settings of one scroll bar of the control.
    /// </summary>
    public class FpScrollBar
    {
        public FpScrollBarButtonCollection Buttons { get; set; }

        public string Name { get; set; }

        public DefaultScrollBarRenderer Renderer { get; set; }

        public int TabIndex { get; set; }
    }

    /// <summary>
    /// A named look of the control.
    /// </summary>
    public class SpreadSkin
    {
        internal SpreadSkin(string name) => Name = name;

        public string Name { get; }
    }

    public static class DefaultSpreadSkins
    {
        public static SpreadSkin Classic { get; } = new SpreadSkin("Classic");

        public static SpreadSkin Default { get; } = new SpreadSkin("Default");
    }

    public class CellClickEventArgs : EventArgs
    {
        public CellClickEventArgs(SheetView view, int row, int column, int x, int y, MouseButtons button, bool columnHeader, bool rowHeader)
        {
            View = view;
            Row = row;
            Column = column;
            X = x;
            Y = y;
            Button = button;
            ColumnHeader = columnHeader;
            RowHeader = rowHeader;
        }

        public SheetView View { get; }

        public int Row { get; }

        public int Column { get; }

        public int X { get; }

        public int Y { get; }

        public MouseButtons Button { get; }

        public bool ColumnHeader { get; }

        public bool RowHeader { get; }

        public bool Cancel { get; set; }
    }

    public delegate void CellClickEventHandler(object sender, CellClickEventArgs e);

    /// <summary>
    /// The sheets of a control, in tab order.
    /// </summary>
    public class SheetViewCollection : IEnumerable
    {
        private readonly FpSpread _owner;
        private readonly List<SheetView> _sheets = new List<SheetView>();

        internal SheetViewCollection(FpSpread owner) => _owner = owner;

        public int Count
        {
            get => _sheets.Count;
            set
            {
                while (_sheets.Count < value)
                    Add(new SheetView("Sheet" + (_sheets.Count + 1)));
                while (_sheets.Count > value)
                    RemoveAt(_sheets.Count - 1);
            }
        }

        public SheetView this[int index] => _sheets[index];

        public SheetView this[string name] => _sheets.FirstOrDefault(s => s.SheetName == name);

        public void Add(SheetView sheet)
        {
            _sheets.Add(sheet);
            _owner.SheetsChanged();
        }

        public void AddRange(SheetView[] sheets)
        {
            _sheets.AddRange(sheets);
            _owner.SheetsChanged();
        }

        public void Insert(int index, SheetView sheet)
        {
            _sheets.Insert(index, sheet);
            _owner.SheetsChanged();
        }

        public void Remove(SheetView sheet)
        {
            _sheets.Remove(sheet);
            _owner.SheetsChanged();
        }

        public void RemoveAt(int index)
        {
            _sheets.RemoveAt(index);
            _owner.SheetsChanged();
        }

        public void Clear()
        {
            _sheets.Clear();
            _owner.SheetsChanged();
        }

        public int IndexOf(SheetView sheet) => _sheets.IndexOf(sheet);

        /// <summary>
        /// Moves the sheet at oldIndex so that it ends up at newIndex.
        /// </summary>
        public void Move(int oldIndex, int newIndex)
        {
            var sheet = _sheets[oldIndex];
            _sheets.RemoveAt(oldIndex);
            _sheets.Insert(newIndex, sheet);
            _owner.SheetsChanged();
        }

        public IEnumerator GetEnumerator() => _sheets.GetEnumerator();
    }

    /// <summary>
    /// The spreadsheet control.
    /// </summary>
    public class FpSpread : Control, ISupportInitialize
    {
        private readonly DataGridView _view;
        private readonly ToolStrip _tabStrip;
        private SheetView _shownSheet;
        private int _activeSheetIndex = -1;

        public FpSpread()
        {
            Sheets = new SheetViewCollection(this);
            _view = new DataGridView
            {
                Dock = DockStyle.Fill,
                VirtualMode = true,
                ReadOnly = false,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false,
                RowHeadersVisible = false,
                ColumnHeadersVisible = false,
            };
            _view.CellValueNeeded += View_CellValueNeeded;
            _view.CellFormatting += View_CellFormatting;
            _view.CellMouseClick += View_CellMouseClick;
            _view.CellMouseDoubleClick += (s, e) => CellDoubleClick?.Invoke(this, new CellClickEventArgs(_shownSheet, e.RowIndex, e.ColumnIndex, e.X, e.Y, e.Button, e.RowIndex < 0, e.ColumnIndex < 0));
            _view.CellValuePushed += View_CellValuePushed;
            _view.CellBeginEdit += (s, e) =>
            {
                e.Cancel = _shownSheet == null || !_shownSheet.Models.Data.IsEditable(e.RowIndex, e.ColumnIndex)
                    || _shownSheet.Protect && IsLocked(e.RowIndex, e.ColumnIndex);
                if (!e.Cancel)
                    EditModeOn?.Invoke(this, EventArgs.Empty);
            };
            _view.CellEndEdit += (s, e) => EditModeOff?.Invoke(this, EventArgs.Empty);
            _view.CurrentCellChanged += View_CurrentCellChanged;
            _view.CellToolTipTextNeeded += View_CellToolTipTextNeeded;
            _tabStrip = new ToolStrip { Dock = DockStyle.Bottom, GripStyle = ToolStripGripStyle.Hidden };
            Controls.Add(_view);
            Controls.Add(_tabStrip);
        }

        public event CellClickEventHandler CellClick;

        public event CellClickEventHandler CellDoubleClick;

        public event EnterCellEventHandler EnterCell;

        public event LeaveCellEventHandler LeaveCell;

        public event ChangeEventHandler Change;

        public event EditorNotifyEventHandler EditChange;

        public event EditorNotifyEventHandler ComboSelChange;

        public event EditorNotifyEventHandler ButtonClicked;

        public event EditErrorEventHandler EditError;

        public event SubEditorOpeningEventHandler SubEditorOpening;

        public event TextTipFetchEventHandler TextTipFetch;

        public event ClipboardPastedEventHandler ClipboardPasted;

        public event SelectionChangingEventHandler SelectionChanging;

        private readonly Dictionary<InputMapMode, InputMap> _inputMaps = new Dictionary<InputMapMode, InputMap>
        {
            { InputMapMode.WhenFocused, new InputMap() },
            { InputMapMode.WhenAncestorOfFocused, new InputMap() },
        };

        public InputMap GetInputMap(InputMapMode mode) => _inputMaps[mode];

        public ClipboardOptions ClipboardOptions { get; set; } = ClipboardOptions.AllHeaders;

        public SelectionBlockOptions SelectionBlockOptions { get; set; } = SelectionBlockOptions.Cells | SelectionBlockOptions.Rows | SelectionBlockOptions.Columns | SelectionBlockOptions.Sheet;

        public bool EditModeReplace { get; set; }

        public bool EditModePermanent { get; set; }

        public ScrollBarTrackPolicy ScrollBarTrackPolicy { get; set; }

        public TextTipPolicy TextTipPolicy { get; set; }

        public int TextTipDelay { get; set; } = 500;

        public object InterfaceRenderer { get; set; }

        public bool AllowTableCorner { get; set; }

        public int SheetCount => Sheets.Count;

        /// <summary>
        /// Scrolls the grid so the active cell of the active sheet is shown.
        /// </summary>
        public void ShowActiveCell(VerticalPosition vertical, HorizontalPosition horizontal)
        {
            var sheet = ActiveSheet;
            if (sheet == null || sheet.ActiveRowIndex >= _view.RowCount || sheet.ActiveColumnIndex >= _view.ColumnCount)
                return;
            // The vertical and horizontal arguments are ignored here: the active cell always
            // becomes the first displayed row and column, while the real control places it at the
            // requested position, such as the centre or bottom of the view.
            _view.FirstDisplayedScrollingRowIndex = Math.Max(0, sheet.ActiveRowIndex);
            _view.FirstDisplayedScrollingColumnIndex = Math.Max(0, sheet.ActiveColumnIndex);
        }

        /// <summary>
        /// SetActiveViewport has an empty body in this stub, so all three arguments are ignored,
        /// unlike the real control, which makes the given row and column viewport of that sheet the
        /// active one.
        /// </summary>
        public void SetActiveViewport(int sheetIndex, int rowViewportIndex, int columnViewportIndex)
        {
        }

        /// <summary>
        /// Puts the active cell in edit mode.
        /// </summary>
        public void StartEditing()
        {
            var sheet = ActiveSheet;
            if (sheet == null || sheet.ActiveRowIndex >= _view.RowCount || sheet.ActiveColumnIndex >= _view.ColumnCount)
                return;
            _view.CurrentCell = _view[sheet.ActiveColumnIndex, sheet.ActiveRowIndex];
            _view.BeginEdit(EditModeReplace);
        }

        /// <summary>
        /// The clipboard commands work on the active sheet.
        /// </summary>
        public void ClipboardCopy() => ClipboardCopy(ClipboardCopyOptions.All);

        public void ClipboardCopy(ClipboardCopyOptions options) => ActiveSheet?.ClipboardCopy(options);

        public void ClipboardCut() => ActiveSheet?.ClipboardCut();

        public void ClipboardPaste() => ClipboardPaste(ClipboardPasteOptions.All);

        public void ClipboardPaste(ClipboardPasteOptions options) => ActiveSheet?.ClipboardPaste(options);

        private void Sheet_Pasted(Model.CellRange range) => ClipboardPasted?.Invoke(this, new ClipboardPastedEventArgs(range));

        /// <summary>
        /// Whether a cell is being edited; setting it starts or ends editing the active cell.
        /// </summary>
        [Browsable(false)]
        public bool EditMode
        {
            get => _view.IsCurrentCellInEditMode;
            set
            {
                if (value)
                    StartEditing();
                else
                    _view.EndEdit();
            }
        }

        public event EventHandler EditModeOn;

        public event EventHandler EditModeOff;

        /// <summary>
        /// Whether cells with a note show a mark; kept, the stand-in shows notes as tips.
        /// </summary>
        public bool CellNoteIndicatorVisible { get; set; } = true;

        /// <summary>
        /// Whether formulas may refer to other sheets; kept, the stand-in does not calculate.
        /// </summary>
        public bool EnableCrossSheetReference { get; set; } = true;

        [Browsable(false)]
        public SheetViewCollection Sheets { get; }

        [Browsable(false)]
        public SheetView ActiveSheet
        {
            get => _activeSheetIndex >= 0 && _activeSheetIndex < Sheets.Count ? Sheets[_activeSheetIndex] : null;
            set => ActiveSheetIndex = Sheets.IndexOf(value);
        }

        [Browsable(false)]
        public int ActiveSheetIndex
        {
            get => _activeSheetIndex;
            set
            {
                _activeSheetIndex = value;
                ShowSheet();
            }
        }

        /// <summary>
        /// AllowCellOverflow is only stored and never read, so text here never spills into empty
        /// neighbouring cells, as it can in the real control when this is true.
        /// </summary>
        public bool AllowCellOverflow { get; set; }

        /// <summary>
        /// AllowUserZoom is only stored; the grid in this stub has no zoom at all, while the real
        /// control lets the user zoom when this is true.
        /// </summary>
        public bool AllowUserZoom { get; set; } = true;

        public SplitBoxPolicy ColumnSplitBoxPolicy { get; set; }

        public SplitBoxPolicy RowSplitBoxPolicy { get; set; }

        public DefaultFocusIndicatorRenderer FocusRenderer { get; set; }

        public FpScrollBar HorizontalScrollBar { get; } = new FpScrollBar();

        public FpScrollBar VerticalScrollBar { get; } = new FpScrollBar();

        /// <summary>
        /// Both scroll bar policies are only stored and never read, so the grid shows its scroll
        /// bars as DataGridView decides, unlike the real control, which shows or hides them as the
        /// policy says.
        /// </summary>
        public ScrollBarPolicy HorizontalScrollBarPolicy { get; set; }

        public ScrollBarPolicy VerticalScrollBarPolicy { get; set; }

        /// <summary>
        /// Skin is only stored and never applied here, while setting a skin on the real control
        /// changes its look.
        /// </summary>
        public SpreadSkin Skin { get; set; }

        public bool TabStripInsertTab { get; set; }

        public FarPoint.Win.VisualStyles VisualStyles { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        internal void SheetsChanged()
        {
            if (Sheets.Count == 0)
                _activeSheetIndex = -1;
            else if (_activeSheetIndex < 0 || _activeSheetIndex >= Sheets.Count)
                _activeSheetIndex = Math.Min(Math.Max(_activeSheetIndex, 0), Sheets.Count - 1);
            _tabStrip.Items.Clear();
            for (int i = 0; i < Sheets.Count; i++)
            {
                int index = i;
                _tabStrip.Items.Add(new ToolStripButton(Sheets[i].SheetName, null, (s, e) => ActiveSheetIndex = index));
            }
            ShowSheet();
        }

        /// <summary>
        /// Shows the active sheet in the grid, and keeps following its changes.
        /// </summary>
        private void ShowSheet()
        {
            if (_shownSheet != null)
            {
                _shownSheet.Changed -= Sheet_Changed;
                _shownSheet.Pasted -= Sheet_Pasted;
            }
            _shownSheet = ActiveSheet;
            if (_shownSheet != null)
            {
                _shownSheet.Changed += Sheet_Changed;
                _shownSheet.Pasted += Sheet_Pasted;
            }
            for (int i = 0; i < _tabStrip.Items.Count; i++)
                ((ToolStripButton)_tabStrip.Items[i]).Checked = i == _activeSheetIndex;
            Sheet_Changed(this, EventArgs.Empty);
        }

        private void Sheet_Changed(object sender, EventArgs e)
        {
            var sheet = _shownSheet;
            if (sheet == null)
            {
                _view.RowCount = 0;
                _view.ColumnCount = 0;
                return;
            }
            if (_view.ColumnCount != sheet.ColumnCount)
                _view.ColumnCount = sheet.ColumnCount;
            if (_view.RowCount != sheet.RowCount)
                _view.RowCount = sheet.RowCount;
            var horizontal = sheet.HorizontalGridLine.Type != GridLineType.None;
            var vertical = sheet.VerticalGridLine.Type != GridLineType.None;
            _view.CellBorderStyle = horizontal && vertical ? DataGridViewCellBorderStyle.Single
                : horizontal ? DataGridViewCellBorderStyle.SingleHorizontal
                : vertical ? DataGridViewCellBorderStyle.SingleVertical
                : DataGridViewCellBorderStyle.None;
            _view.ColumnHeadersVisible = sheet.ColumnHeader.Visible;
            _view.RowHeadersVisible = sheet.RowHeader.Visible;
            for (int c = 0; c < _view.ColumnCount; c++)
            {
                _view.Columns[c].Width = Math.Max(_view.Columns[c].MinimumWidth, (int)sheet.Columns[c].Width);
                _view.Columns[c].Visible = sheet.Columns[c].Visible;
                _view.Columns[c].SortMode = DataGridViewColumnSortMode.NotSortable;
                _view.Columns[c].HeaderText = sheet.Columns[c].Label ?? sheet.ColumnHeader.Cells[sheet.ColumnHeader.RowCount - 1, c].Text;
            }
            _view.Invalidate();
        }

        private void View_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            e.Value = _shownSheet?.GetText(e.RowIndex, e.ColumnIndex);
        }

        private void View_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var data = _shownSheet?.GetData(e.RowIndex, e.ColumnIndex, false);
            if (data == null)
                return;
            var style = data.Style;
            if (style.Font != null)
                e.CellStyle.Font = style.Font;
            if (!style.BackColor.IsEmpty)
                e.CellStyle.BackColor = style.BackColor;
            if (!style.ForeColor.IsEmpty)
                e.CellStyle.ForeColor = style.ForeColor;
            switch (style.HorizontalAlignment)
            {
                case CellHorizontalAlignment.Left:
                    e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                    break;
                case CellHorizontalAlignment.Center:
                    e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    break;
                case CellHorizontalAlignment.Right:
                    e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    break;
            }
        }

        private int _enteredRow = -1;
        private int _enteredColumn = -1;

        private bool IsLocked(int row, int column)
        {
            var data = _shownSheet.GetData(row, column, false);
            return data?.Style.Locked ?? _shownSheet.Columns[column].Locked || _shownSheet.Rows[row].Locked;
        }

        private void View_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            if (_shownSheet == null)
                return;
            _shownSheet.SetValue(e.RowIndex, e.ColumnIndex, e.Value);
            Change?.Invoke(this, new ChangeEventArgs(_shownSheet, e.RowIndex, e.ColumnIndex));
        }

        private void View_CurrentCellChanged(object sender, EventArgs e)
        {
            var cell = _view.CurrentCell;
            if (_shownSheet == null || cell == null)
                return;
            if (_enteredRow >= 0)
                LeaveCell?.Invoke(this, new LeaveCellEventArgs(_shownSheet, _enteredRow, _enteredColumn, cell.RowIndex, cell.ColumnIndex));
            _enteredRow = cell.RowIndex;
            _enteredColumn = cell.ColumnIndex;
            _shownSheet.SetActiveCell(cell.RowIndex, cell.ColumnIndex);
            EnterCell?.Invoke(this, new EnterCellEventArgs(_shownSheet, cell.RowIndex, cell.ColumnIndex));
        }

        private void View_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            if (_shownSheet == null || TextTipPolicy == TextTipPolicy.Off)
                return;
            var args = new TextTipFetchEventArgs(_shownSheet, e.RowIndex, e.ColumnIndex, e.ColumnIndex < 0, e.RowIndex < 0);
            TextTipFetch?.Invoke(this, args);
            if (args.ShowTip)
                e.ToolTipText = args.TipText;
        }

        private void View_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            CellClick?.Invoke(this, new CellClickEventArgs(_shownSheet, e.RowIndex, e.ColumnIndex, e.X, e.Y, e.Button, e.RowIndex < 0, e.ColumnIndex < 0));
            if (_shownSheet != null && e.RowIndex >= 0 && e.ColumnIndex >= 0 && e.Button == MouseButtons.Left
                && _shownSheet.GetCellType(e.RowIndex, e.ColumnIndex) is CellType.ButtonCellType)
            {
                ButtonClicked?.Invoke(this, new EditorNotifyEventArgs(_shownSheet, null, e.RowIndex, e.ColumnIndex));
            }
        }

        /// <summary>
        /// Writes every sheet to an .xlsx file: values, formulas, fonts, colours, alignment,
        /// borders, number formats of the cell types, spans as merged cells, widths and frozen panes.
        /// </summary>
        public bool SaveExcel(string fileName, FarPoint.Excel.ExcelSaveFlags saveFlags)
        {
            // Of the save flags, only NoFormulas is read, in WriteSheet; this stub always writes
            // .xlsx through ClosedXML, whereas the real control writes the older binary .xls
            // format unless UseOOXMLFormat is set.
            using (var workbook = BuildWorkbook(saveFlags))
                workbook.SaveAs(fileName);
            return true;
        }

        /// <summary>
        /// Writes the same workbook as the file form into the given stream.
        /// </summary>
        public bool SaveExcel(System.IO.Stream stream, FarPoint.Excel.ExcelSaveFlags saveFlags)
        {
            // As with the file form, only NoFormulas changes what is written, and the stream
            // always receives .xlsx content.
            using (var workbook = BuildWorkbook(saveFlags))
                workbook.SaveAs(stream);
            return true;
        }

        private XLWorkbook BuildWorkbook(FarPoint.Excel.ExcelSaveFlags saveFlags)
        {
            var workbook = new XLWorkbook();
            {
                var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < Sheets.Count; i++)
                {
                    var sheet = Sheets[i];
                    var name = string.IsNullOrEmpty(sheet.SheetName) ? "Sheet" + (i + 1) : sheet.SheetName;
                    name = new string(name.Select(ch => "[]:*?/\\".IndexOf(ch) >= 0 ? '_' : ch).ToArray());
                    if (name.Length > 31)
                        name = name.Substring(0, 31);
                    while (!names.Add(name))
                        name = name.Substring(0, Math.Min(name.Length, 28)) + "_" + (i + 1);
                    WriteSheet(workbook.Worksheets.Add(name), sheet, saveFlags);
                }
                if (Sheets.Count == 0)
                    workbook.Worksheets.Add("Sheet1");
            }
            return workbook;
        }

        public bool SaveExcel(string fileName) => SaveExcel(fileName, FarPoint.Excel.ExcelSaveFlags.UseOOXMLFormat);

        private static void WriteSheet(IXLWorksheet worksheet, SheetView sheet, FarPoint.Excel.ExcelSaveFlags saveFlags)
        {
            foreach (var position in sheet.UsedPositions)
            {
                var data = sheet.GetData(position.Row, position.Column, false);
                var cell = worksheet.Cell(position.Row + 1, position.Column + 1);
                var excelSupport = data?.Style.CellType as IOOXmlSupport;
                if (!string.IsNullOrEmpty(data?.Formula) && !saveFlags.HasFlag(FarPoint.Excel.ExcelSaveFlags.NoFormulas))
                    cell.FormulaA1 = data.Formula;
                else
                    SetValue(cell, excelSupport?.ExcelGetValue ?? sheet.GetValue(position.Row, position.Column));

                if (data == null)
                    continue;
                var style = data.Style;
                if (style.Font != null)
                {
                    cell.Style.Font.FontName = style.Font.Name;
                    cell.Style.Font.FontSize = style.Font.SizeInPoints;
                    cell.Style.Font.Bold = style.Font.Bold;
                    cell.Style.Font.Italic = style.Font.Italic;
                    cell.Style.Font.Underline = style.Font.Underline ? XLFontUnderlineValues.Single : XLFontUnderlineValues.None;
                    cell.Style.Font.Strikethrough = style.Font.Strikeout;
                }
                if (!style.ForeColor.IsEmpty)
                    cell.Style.Font.FontColor = XLColor.FromColor(style.ForeColor);
                if (!style.BackColor.IsEmpty)
                    cell.Style.Fill.BackgroundColor = XLColor.FromColor(style.BackColor);
                switch (style.HorizontalAlignment)
                {
                    case CellHorizontalAlignment.Left:
                        cell.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                        break;
                    case CellHorizontalAlignment.Center:
                        cell.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                        break;
                    case CellHorizontalAlignment.Right:
                        cell.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;
                        break;
                }
                var vertical = style.VerticalAlignment != CellVerticalAlignment.NotSet ? style.VerticalAlignment : sheet.DefaultStyle.VerticalAlignment;
                if (vertical == CellVerticalAlignment.Top)
                    cell.Style.Alignment.Vertical = XLAlignmentVerticalValues.Top;
                else if (vertical == CellVerticalAlignment.Center)
                    cell.Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                if (style.Border != null)
                {
                    if (style.Border.DrawLeft)
                        cell.Style.Border.LeftBorder = XLBorderStyleValues.Thin;
                    if (style.Border.DrawTop)
                        cell.Style.Border.TopBorder = XLBorderStyleValues.Thin;
                    if (style.Border.DrawRight)
                        cell.Style.Border.RightBorder = XLBorderStyleValues.Thin;
                    if (style.Border.DrawBottom)
                        cell.Style.Border.BottomBorder = XLBorderStyleValues.Thin;
                }
                var format = excelSupport?.ExcelNumberFormat ?? style.CellType?.ExcelFormat;
                if (format != null)
                    cell.Style.NumberFormat.Format = format;
            }

            foreach (var range in sheet.ArrayFormulaRanges)
            {
                worksheet.Range(range.Row + 1, range.Column + 1, range.Row + range.RowCount, range.Column + range.ColumnCount)
                    .FormulaArrayA1 = sheet.GetArrayFormula(range.Row, range.Column);
            }

            foreach (var span in sheet.GetSpanCells())
                worksheet.Range(span.Row + 1, span.Column + 1, span.Row + span.RowCount, span.Column + span.ColumnCount).Merge();

            for (int c = 0; c < sheet.ColumnCount; c++)
            {
                var width = sheet.Columns[c].Width;
                // Excel widths are in characters of about 7 pixels.
                worksheet.Column(c + 1).Width = Math.Max(1, width / 7.0);
            }

            if (sheet.FrozenRowCount > 0 || sheet.FrozenColumnCount > 0)
                worksheet.SheetView.Freeze(sheet.FrozenRowCount, sheet.FrozenColumnCount);
        }

        private static void SetValue(IXLCell cell, object value)
        {
            switch (value)
            {
                case null:
                    break;
                case string s:
                    cell.Value = s;
                    break;
                case bool b:
                    cell.Value = b;
                    break;
                case DateTime d:
                    cell.Value = d;
                    break;
                case TimeSpan t:
                    cell.Value = t;
                    break;
                case double _:
                case float _:
                case decimal _:
                case int _:
                case long _:
                case short _:
                case byte _:
                case uint _:
                case ulong _:
                case ushort _:
                case sbyte _:
                    cell.Value = Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                default:
                    cell.Value = Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture);
                    break;
            }
        }

        /// <summary>
        /// Replaces the sheets with those of an .xlsx file: values, formulas and merged cells.
        /// </summary>
        public bool OpenExcel(string fileName)
        {
            // ClosedXML reads only .xlsx workbooks, so an .xls file that the real control can open
            // fails here; fonts, colours, column widths and cell types are not read back, unlike
            // the real control, which loads them too.
            using (var workbook = new XLWorkbook(fileName))
            {
                Sheets.Clear();
                foreach (var worksheet in workbook.Worksheets)
                {
                    var sheet = new SheetView(worksheet.Name);
                    var used = worksheet.RangeUsed();
                    sheet.RowCount = used == null ? 0 : used.LastRow().RowNumber();
                    sheet.ColumnCount = used == null ? 0 : used.LastColumn().ColumnNumber();
                    foreach (var cell in worksheet.CellsUsed())
                    {
                        int r = cell.Address.RowNumber - 1;
                        int c = cell.Address.ColumnNumber - 1;
                        var value = cell.Value;
                        if (value.IsNumber)
                            sheet.SetValue(r, c, value.GetNumber());
                        else if (value.IsBoolean)
                            sheet.SetValue(r, c, value.GetBoolean());
                        else if (value.IsDateTime)
                            sheet.SetValue(r, c, value.GetDateTime());
                        else if (value.IsText)
                            sheet.SetValue(r, c, value.GetText());
                        if (cell.HasFormula)
                            sheet.SetFormula(r, c, cell.FormulaA1);
                    }
                    foreach (var merged in worksheet.MergedRanges)
                    {
                        sheet.AddSpanCell(merged.FirstCell().Address.RowNumber - 1, merged.FirstCell().Address.ColumnNumber - 1,
                            merged.RowCount(), merged.ColumnCount());
                    }
                    sheet.FrozenRowCount = worksheet.SheetView.SplitRow;
                    sheet.FrozenColumnCount = worksheet.SheetView.SplitColumn;
                    Sheets.Add(sheet);
                }
            }
            ActiveSheetIndex = Sheets.Count > 0 ? 0 : -1;
            return true;
        }
    }
}
