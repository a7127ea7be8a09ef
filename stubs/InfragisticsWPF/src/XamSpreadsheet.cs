// Stand-in for Infragistics.Controls.Grids.XamSpreadsheet: a plain control that holds the workbook it
// shows and its active sheet and selection; it draws nothing and runs no commands.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Documents.Excel;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Has no members here, unlike Infragistics, which names each spreadsheet command in this enum;
    /// only a cast or the default zero gives a value.
    /// </summary>
    public enum SpreadsheetCommandType
    {
    }

    /// <summary>
    /// A spreadsheet command of one type; Execute runs it on the XamSpreadsheet given as its parameter.
    /// </summary>
    public class SpreadsheetCommand
    {
        public SpreadsheetCommand(SpreadsheetCommandType commandType)
        {
            CommandType = commandType;
        }

        public SpreadsheetCommandType CommandType { get; }

        public void Execute(object parameter)
        {
            if (parameter is XamSpreadsheet spreadsheet)
            {
                spreadsheet.ExecuteCommand(CommandType, null);
            }
        }
    }

    public class SpreadsheetActiveWorksheetChangedEventArgs : EventArgs
    {
        public SpreadsheetActiveWorksheetChangedEventArgs(Worksheet oldValue, Worksheet newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public Worksheet OldValue { get; }

        public Worksheet NewValue { get; }
    }

    public class SpreadsheetSelection
    {
        public string CellRangesAddress { get; set; } = "A1";
    }

    public class XamSpreadsheet : Control
    {
        public static readonly DependencyProperty WorkbookProperty =
            DependencyProperty.Register(nameof(Workbook), typeof(Workbook), typeof(XamSpreadsheet),
                new PropertyMetadata(null, (d, e) => ((XamSpreadsheet)d).ActiveWorksheet = ((Workbook)e.NewValue)?.Worksheets.FirstOrDefault()));

        private Worksheet _activeWorksheet;

        public Workbook Workbook
        {
            get => (Workbook)GetValue(WorkbookProperty);
            set => SetValue(WorkbookProperty, value);
        }

        public Worksheet ActiveWorksheet
        {
            get => _activeWorksheet;
            set
            {
                if (_activeWorksheet == value)
                {
                    return;
                }

                var old = _activeWorksheet;
                _activeWorksheet = value;
                ActiveSelection = new SpreadsheetSelection();
                ActiveWorksheetChanged?.Invoke(this, new SpreadsheetActiveWorksheetChangedEventArgs(old, value));
            }
        }

        public SpreadsheetSelection ActiveSelection { get; private set; } = new SpreadsheetSelection();

        public event EventHandler<SpreadsheetActiveWorksheetChangedEventArgs> ActiveWorksheetChanged;

        /// <summary>
        /// No command runs in this stand-in; returns false.
        /// </summary>
        public bool ExecuteCommand(SpreadsheetCommandType commandType, object commandParameter)
        {
            return false;
        }
    }
}
