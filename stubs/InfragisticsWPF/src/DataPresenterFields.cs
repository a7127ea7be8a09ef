// Stand-in for Infragistics.Windows.DataPresenter (XamDataGrid): the field, field-layout and
// field-settings members the callers set when they build their columns in code. The stand-in grid
// keeps them with the field; its DataGrid shows the data source's columns.
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// The grid types that run the data presenter commands.
    /// </summary>
    public abstract class DataPresenterBase : DataGrid
    {
        public abstract bool ExecuteCommand(RoutedCommand command);
    }

    public struct FieldLength
    {
        public FieldLength(double value)
        {
            Value = value;
            IsAuto = false;
        }

        public static FieldLength Auto => new FieldLength { IsAuto = true };

        public double Value { get; private set; }

        public bool IsAuto { get; private set; }
    }

    public enum BindingType
    {
        UseNameBinding,
        Unbound,
        AlternateBinding,
    }

    public enum FixedFieldLocation
    {
        Scrollable,
        FixedToNearEdge,
        FixedToFarEdge,
    }

    public enum CellClickAction
    {
        Default,
        EnterEditModeIfAllowed,
        SelectCell,
        SelectRecord,
    }

    public enum DataItemUpdateTrigger
    {
        Default,
        OnCellValueChange,
        OnRecordUpdate,
    }

    public partial class Field
    {
        public Type DataType { get; set; }

        public BindingType BindingType { get; set; }

        public BindingBase AlternateBinding { get; set; }

        public FieldLength Width { get; set; } = FieldLength.Auto;

        public FieldLength Height { get; set; } = FieldLength.Auto;

        public bool AllowResize { get; set; } = true;

        public FixedFieldLocation FixedLocation { get; set; }

        public bool IsEnabledInAddRecord { get; set; } = true;
    }

    public class ComboBoxField : Field
    {
        public IEnumerable ItemsSource { get; set; }

        public bool AllowSorting { get; set; } = true;

        public string NullText { get; set; }

        public bool IsEditable { get; set; }

        public bool LimitToList { get; set; }
    }

    public partial class FieldSettings
    {
        public CellClickAction CellClickAction { get; set; }

        public Style LabelPresenterStyle { get; set; }

        public DataItemUpdateTrigger DataItemUpdateTrigger { get; set; }

        public bool AllowResize { get; set; } = true;

        public bool AllowGroupBy { get; set; } = true;

        public bool AllowRecordFiltering { get; set; }

        public bool AllowSummaries { get; set; }

        public double CellWidth { get; set; }

        public double LabelWidth { get; set; }

        public Style CellValuePresenterStyle { get; set; }

        public Type EditAsType { get; set; }
    }

    public partial class FieldLayout
    {
        /// <summary>
        /// Gives back the layout itself, unlike Infragistics, where FieldItems is the layout's
        /// collection of fields and field groups.
        /// </summary>
        public FieldLayout FieldItems => this;
    }
}
