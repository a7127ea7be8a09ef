// Stand-in for Infragistics.Windows.DataPresenter (XamDataGrid): a DataGrid that shows its data
// source and runs the data presenter commands its callers use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Infragistics.Windows.DataPresenter
{
    public class Record
    {
        internal Record(object dataItem, int index)
        {
            DataItem = dataItem;
            Index = index;
        }

        public object DataItem { get; }

        public int Index { get; }

        /// <summary>
        /// Each record gets its own new, empty FieldLayout, not one of the grid's FieldLayouts. So
        /// looking up a field through it finds nothing. The real record reports the layout the grid
        /// uses for it.
        /// </summary>
        public FieldLayout FieldLayout { get; internal set; } = new FieldLayout();

        /// <summary>
        /// The value of the data item's property that the field names.
        /// </summary>
        public object GetCellValue(Field field)
        {
            if (DataItem is System.Data.DataRowView row)
            {
                return row[field.Name];
            }
            return DataItem?.GetType().GetProperty(field.Name)?.GetValue(DataItem);
        }

        public void SetCellValue(Field field, object value)
        {
            if (DataItem is System.Data.DataRowView row)
            {
                row[field.Name] = value;
                return;
            }
            DataItem?.GetType().GetProperty(field.Name)?.SetValue(DataItem, value);
        }
    }

    /// <summary>
    /// The grid's records. The stand-in grid shows its rows flat, with a row's nested content in
    /// its row details.
    /// </summary>
    public class RecordCollection : List<Record>
    {
        private readonly DataGrid grid;

        internal RecordCollection(DataGrid grid, IEnumerable<Record> records)
            : base(records)
        {
            this.grid = grid;
        }

        /// <summary>
        /// Shows the nested content of every row; the flat grid has no deeper levels for
        /// recursive to reach.
        /// </summary>
        public void ExpandAll(bool recursive)
        {
            grid.RowDetailsVisibilityMode = DataGridRowDetailsVisibilityMode.Visible;
        }
    }

    /// <summary>
    /// The element that shows one cell's value; styles target it to colour cells.
    /// </summary>
    public class CellValuePresenter : ContentControl
    {
        public Cell Cell { get; internal set; }

        public object Value => Cell?.Value;
    }

    public class Cell
    {
        public Cell(Record record, Field field)
        {
            Record = record;
            Field = field;
        }

        public Record Record { get; }

        public Field Field { get; }

        public bool IsSelected { get; set; }

        public object Value
        {
            get { return Record.GetCellValue(Field); }
            set { Record.SetCellValue(Field, value); }
        }
    }

    public enum GroupByAreaLocation
    {
        AboveDataArea,
        None,
    }

    public class FieldLayoutSettings
    {
        public bool AutoGenerateFields { get; set; } = true;

        public bool AllowAddNew { get; set; }

        public bool AllowDelete { get; set; }
    }

    public partial class FieldSettings
    {
        public bool AllowEdit { get; set; } = true;

        /// <summary>
        /// Chooses the style of each cell's value presenter.
        /// </summary>
        public StyleSelector CellValuePresenterStyleSelector { get; set; }
    }

    public partial class FieldLayout : List<Field>
    {
        public FieldLayout Fields => this;

        /// <summary>
        /// The field of the given name, or null.
        /// </summary>
        public Field this[string name] => this.FirstOrDefault(f => f.Name == name);
    }

    public partial class Field
    {
        public string Name { get; set; }

        public string Label { get; set; }

        public FieldSettings Settings { get; set; } = new FieldSettings();
    }

    public static class DataPresenterCommands
    {
        public static readonly RoutedCommand Paste = new RoutedCommand(nameof(Paste), typeof(DataPresenterCommands));

        public static readonly RoutedCommand EndEditModeAndCommitRecord = new RoutedCommand(nameof(EndEditModeAndCommitRecord), typeof(DataPresenterCommands));

        public static readonly RoutedCommand CommitChangesToActiveRecord = new RoutedCommand(nameof(CommitChangesToActiveRecord), typeof(DataPresenterCommands));
    }

    public class XamDataGrid : DataPresenterBase
    {
        public static readonly RoutedEvent ExecutingCommandEvent =
            EventManager.RegisterRoutedEvent(nameof(ExecutingCommand), RoutingStrategy.Bubble,
                typeof(EventHandler<Infragistics.Windows.Controls.Events.ExecutingCommandEventArgs>), typeof(XamDataGrid));

        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(nameof(DataSource),
            typeof(IEnumerable), typeof(XamDataGrid), new PropertyMetadata(null, (d, e) => ((XamDataGrid)d).ItemsSource = (IEnumerable)e.NewValue));

        public IEnumerable DataSource
        {
            get => (IEnumerable)GetValue(DataSourceProperty);
            set => SetValue(DataSourceProperty, value);
        }

        /// <summary>
        /// Only stored. The stub shows no group-by area whatever the value, whereas the real grid
        /// places one as this setting says.
        /// </summary>
        public GroupByAreaLocation GroupByAreaLocation { get; set; }

        /// <summary>With AutoGenerateFields off, the grid shows the fields of <see cref="FieldLayouts"/> as columns.</summary>
        public FieldLayoutSettings FieldLayoutSettings { get; set; }

        public FieldSettings FieldSettings { get; set; }

        public List<FieldLayout> FieldLayouts { get; } = new List<FieldLayout>();

        /// <summary>
        /// The first field layout, made when first asked for.
        /// </summary>
        public FieldLayout DefaultFieldLayout
        {
            get
            {
                if (FieldLayouts.Count == 0)
                {
                    FieldLayouts.Add(new FieldLayout());
                }
                return FieldLayouts[0];
            }
        }

        /// <summary>
        /// The stub never raises this event, so handlers that cancel editing have no effect. The
        /// real grid raises it before a cell enters edit mode.
        /// </summary>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.EditModeStartingEventArgs> EditModeStarting;

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // Columns are built once, from the fields present when the grid is initialized. Fields
            // added to FieldLayouts afterwards never appear, unlike the real grid, which updates
            // its columns from its layouts.
            if (FieldLayoutSettings != null && !FieldLayoutSettings.AutoGenerateFields)
            {
                AutoGenerateColumns = false;
                foreach (var field in FieldLayouts.SelectMany(l => l))
                {
                    Columns.Add(new DataGridTextColumn { Header = field.Label ?? field.Name, Binding = new System.Windows.Data.Binding(field.Name) });
                }
            }
            CanUserAddRows = FieldLayoutSettings?.AllowAddNew ?? CanUserAddRows;
            CanUserDeleteRows = FieldLayoutSettings?.AllowDelete ?? CanUserDeleteRows;
            IsReadOnly = FieldSettings != null && !FieldSettings.AllowEdit;
        }

        /// <summary>
        /// Every read builds a fresh collection of fresh Record objects from the current items.
        /// Records from two reads are never the same instances, and a record kept from an earlier
        /// read does not follow later changes. The real grid keeps one record object per item.
        /// </summary>
        public RecordCollection Records => new RecordCollection(this, Items.Cast<object>().Select((item, i) => new Record(item, i)));

        /// <summary>
        /// This is a new Record on every read, and it cannot be set. On the real grid, assigning
        /// ActiveRecord activates that record.
        /// </summary>
        public Record ActiveRecord => SelectedIndex >= 0 ? new Record(SelectedItem, SelectedIndex) : null;

        public event EventHandler<Infragistics.Windows.Controls.Events.ExecutingCommandEventArgs> ExecutingCommand
        {
            add => AddHandler(ExecutingCommandEvent, value);
            remove => RemoveHandler(ExecutingCommandEvent, value);
        }

        /// <summary>
        /// Raises <see cref="ExecutingCommand"/>; unless a handler cancels, ends editing for the
        /// commit commands.
        /// </summary>
        public override bool ExecuteCommand(RoutedCommand command)
        {
            var args = new Infragistics.Windows.Controls.Events.ExecutingCommandEventArgs(command) { RoutedEvent = ExecutingCommandEvent };
            RaiseEvent(args);
            if (args.Cancel)
            {
                return false;
            }

            if (command == DataPresenterCommands.EndEditModeAndCommitRecord || command == DataPresenterCommands.CommitChangesToActiveRecord)
            {
                return CommitEdit(DataGridEditingUnit.Row, true);
            }

            // Any other command, Paste included, does nothing here and still returns true. The
            // real grid carries the command out, for Paste by pasting clipboard contents into the
            // grid.
            return true;
        }
    }
}

namespace Infragistics.Windows.DataPresenter.Events
{
    using System.Collections.Generic;
    using System.Windows;

    public class RecordAddedEventArgs : RoutedEventArgs
    {
        public RecordAddedEventArgs(Record record)
        {
            Record = record;
        }

        public Record Record { get; }
    }

    public class RecordsDeletingEventArgs : RoutedEventArgs
    {
        public RecordsDeletingEventArgs(IList<Record> records)
        {
            Records = records;
        }

        public IList<Record> Records { get; }

        public bool Cancel { get; set; }
    }

    public class RecordsDeletedEventArgs : RoutedEventArgs
    {
    }

    public class FieldLayoutInitializedEventArgs : RoutedEventArgs
    {
        public FieldLayoutInitializedEventArgs(FieldLayout fieldLayout)
        {
            FieldLayout = fieldLayout;
        }

        public FieldLayout FieldLayout { get; }
    }

    public class CellChangedEventArgs : RoutedEventArgs
    {
        public CellChangedEventArgs(Cell cell)
        {
            Cell = cell;
        }

        public Cell Cell { get; }
    }

    public class CellUpdatedEventArgs : RoutedEventArgs
    {
        public CellUpdatedEventArgs(Cell cell)
        {
            Cell = cell;
        }

        public Cell Cell { get; }
    }

    public class EditModeStartingEventArgs : RoutedEventArgs
    {
        public EditModeStartingEventArgs(Cell cell)
        {
            Cell = cell;
        }

        public Cell Cell { get; }

        public bool Cancel { get; set; }
    }

    public class EditModeEndedEventArgs : RoutedEventArgs
    {
        public EditModeEndedEventArgs(Cell cell)
        {
            Cell = cell;
        }

        public Cell Cell { get; }
    }

    public class RecordActivatedEventArgs : RoutedEventArgs
    {
        public RecordActivatedEventArgs(Record record)
        {
            Record = record;
        }

        public Record Record { get; }
    }
}

namespace Infragistics.Windows.Controls.Events
{
    using System.Windows.Input;

    public class ExecutingCommandEventArgs : RoutedEventArgs
    {
        public ExecutingCommandEventArgs(RoutedCommand command)
        {
            Command = command;
        }

        public RoutedCommand Command { get; }

        public bool Cancel { get; set; }
    }
}

namespace Infragistics.Windows
{
    public static class Utilities
    {
        /// <summary>
        /// Finds the first descendant in the visual tree of the given type (or a type derived from
        /// it when allowSubclasses is true).
        /// </summary>
        public static DependencyObject GetDescendantFromType(DependencyObject descendantOf, Type type, bool allowSubclasses)
        {
            if (descendantOf == null)
            {
                return null;
            }

            int count = VisualTreeHelper.GetChildrenCount(descendantOf);
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(descendantOf, i);
                if (child.GetType() == type || (allowSubclasses && type.IsInstanceOfType(child)))
                {
                    return child;
                }

                var found = GetDescendantFromType(child, type, allowSubclasses);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the first element in the visual tree below the given one whose name is the one
        /// given.
        /// </summary>
        public static FrameworkElement GetDescendantFromName(DependencyObject descendantOf, string name)
        {
            if (descendantOf == null)
            {
                return null;
            }

            int count = VisualTreeHelper.GetChildrenCount(descendantOf);
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(descendantOf, i);
                if (child is FrameworkElement element && element.Name == name)
                {
                    return element;
                }

                var found = GetDescendantFromName(child, name);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }
    }
}
