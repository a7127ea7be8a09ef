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

    public class FieldSettings
    {
        public bool AllowEdit { get; set; } = true;
    }

    public class FieldLayout : List<Field>
    {
    }

    public class Field
    {
        public string Name { get; set; }

        public string Label { get; set; }
    }

    public static class DataPresenterCommands
    {
        public static readonly RoutedCommand Paste = new RoutedCommand(nameof(Paste), typeof(DataPresenterCommands));

        public static readonly RoutedCommand EndEditModeAndCommitRecord = new RoutedCommand(nameof(EndEditModeAndCommitRecord), typeof(DataPresenterCommands));
    }

    public class XamDataGrid : DataGrid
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

        public GroupByAreaLocation GroupByAreaLocation { get; set; }

        /// <summary>With AutoGenerateFields off, the grid shows the fields of <see cref="FieldLayouts"/> as columns.</summary>
        public FieldLayoutSettings FieldLayoutSettings { get; set; }

        public FieldSettings FieldSettings { get; set; }

        public List<FieldLayout> FieldLayouts { get; } = new List<FieldLayout>();

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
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

        public IList<Record> Records => Items.Cast<object>().Select((item, i) => new Record(item, i)).ToList();

        public Record ActiveRecord => SelectedIndex >= 0 ? new Record(SelectedItem, SelectedIndex) : null;

        public event EventHandler<Infragistics.Windows.Controls.Events.ExecutingCommandEventArgs> ExecutingCommand
        {
            add => AddHandler(ExecutingCommandEvent, value);
            remove => RemoveHandler(ExecutingCommandEvent, value);
        }

        /// <summary>
        /// Raises <see cref="ExecutingCommand"/>; unless a handler cancels, ends editing for the
        /// commit command.
        /// </summary>
        public bool ExecuteCommand(RoutedCommand command)
        {
            var args = new Infragistics.Windows.Controls.Events.ExecutingCommandEventArgs(command) { RoutedEvent = ExecutingCommandEvent };
            RaiseEvent(args);
            if (args.Cancel)
            {
                return false;
            }

            if (command == DataPresenterCommands.EndEditModeAndCommitRecord)
            {
                return CommitEdit(DataGridEditingUnit.Row, true);
            }

            return true;
        }
    }
}

namespace Infragistics.Windows.DataPresenter.Events
{
    using System.Windows;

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
    }
}
