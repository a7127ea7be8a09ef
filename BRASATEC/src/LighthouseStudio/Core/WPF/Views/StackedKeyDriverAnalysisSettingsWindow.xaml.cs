using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using Infragistics.Windows.Controls;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using BRASATEC.LighthouseStudio.Core.ViewModels;
using BRASATEC.Desktop.Wpf.InfragisticsExtensions;

namespace BRASATEC.LighthouseStudio.Core.WPF.Views
{
    /// <summary>
    /// Interaction logic for StackedKeyDriverAnalysisSettingsWindow.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class StackedKeyDriverAnalysisSettingsWindow : Window
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StackedKeyDriverAnalysisSettingsWindow"/> class.
        /// </summary>
        public StackedKeyDriverAnalysisSettingsWindow()
        {
            InitializeComponent();
        }

        #endregion // Constructors

        
        #region Event Handlers
        
		/// <summary>
        /// Executes the dependent variable delete command when the image is clicked.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">MouseButtonEventArgs</param>
        private void DeleteColumn(object sender, MouseButtonEventArgs e)
        {
            // The handler is attached from XAML to a header image, so the sender's DataContext is
            // the column name string rather than the window's view model.
            var image = sender as System.Windows.Controls.Image;

            if (image == null) return;

            var dataContext = image.DataContext as string;

            if (dataContext == null) return;

            // The command comes from the window's view model; every earlier guard returns silently
            // so a stray click on an unbound image does nothing.
            if (!(DataContext is StackedKeyDriverAnalysisWindowViewModel viewModel)) return;

            // CanExecute is checked first so a column the view model refuses to remove is left in
            // place without an exception.
            if (viewModel.DeleteDependentVariableCommand.CanExecute(dataContext))
            {
                viewModel.DeleteDependentVariableCommand.Execute(dataContext);
            } 
        }

		/// <summary>
        /// Refreshes the variable properties when the records are deleted.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">RecordsDeletedEventArgs</param>
        private void VariableModelsGrid_RecordsDeleted(object sender, RecordsDeletedEventArgs e)
        {
            var viewModel = DataContext as StackedKeyDriverAnalysisWindowViewModel;

            if (viewModel != null)
            {
                // Passing true asks the view model to rebuild its variable models after rows are
                // removed from the grid; the flag's meaning is defined by the view model.
                viewModel.RefreshVariableModels(true);
            }
        }


		/// <summary>
        /// Builds the grid columns from the data source once the field layout is initialized.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">FieldLayoutInitializedEventArgs</param>
        private void VariableModelsGrid_FieldLayoutInitialized(object sender, FieldLayoutInitializedEventArgs e)
        {
            // Delay the action to create columns at runtime so that the window can open
            this.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                // This runs later on the dispatcher, so the grid and its data source are read
                // again here and may have changed since the event was raised.
                var grid = sender as XamDataGridEx;

                if (grid == null || grid.DataSource == null) return;

                var dataView = grid.DataSource as System.Data.DataView;

                if (dataView == null) return;

                var data = dataView.Table;

                if (data == null) return;

                var viewModel = DataContext as StackedKeyDriverAnalysisWindowViewModel;

                if (viewModel == null) return;

                //Clear Fields
                e.FieldLayout.Fields.Clear();

                // Column captions become both field name and label, so two columns with the same
                // caption would give fields with the same name.
                foreach (System.Data.DataColumn column in data.Columns)
                {
                    var comboBoxField = new ComboBoxField
                    {
                        Name = column.Caption,
                        Label = column.Caption,
                        DataType = typeof(string),
                        ItemsSource = viewModel.GetPossibleIndependentVariables(),
                        AllowSorting = false,
                        NullText = "Select an independent variable",
                        IsEditable = true,
                        LimitToList = true,
                        Width = FieldLength.Auto

                    };

                    comboBoxField.Settings.CellClickAction = CellClickAction.SelectRecord;
                    // If the header style resource is missing, TryFindResource returns null and
                    // the header falls back to the default style without a delete image.
                    comboBoxField.Settings.LabelPresenterStyle = TryFindResource("ColumnHeaderWithDeleteButtonStyle") as System.Windows.Style;
                    // Values are pushed to the data item on each change, which lets the
                    // CellUpdated handler commit the record at once.
                    comboBoxField.Settings.DataItemUpdateTrigger = DataItemUpdateTrigger.OnCellValueChange;

                    e.FieldLayout.Fields.Add(comboBoxField);
                }

                // The row delete column is added only when its style resource is found; without it
                // rows cannot be removed from this column.
                var rowHeaderStyle = TryFindResource("RowDeleteButtonStyle") as System.Windows.Style;

                if (rowHeaderStyle != null)
                {
                    // The unbound field stays fixed at the far edge, 20 units wide, and is
                    // disabled in the add record so a new row shows no delete button.
                    var field = new Field
                    {
                        Label = string.Empty,
                        BindingType = BindingType.Unbound,
                        FixedLocation = FixedFieldLocation.FixedToFarEdge,
                        IsEnabledInAddRecord = false,
                        Width = FieldLength.Auto
                    };

                    field.Settings.AllowResize = false;
                    field.Settings.AllowGroupBy = false;
                    field.Settings.AllowRecordFiltering = false;
                    field.Settings.AllowSummaries = false;
                    field.Settings.CellWidth = 20;
                    field.Settings.LabelWidth = 20;
                    field.Settings.CellValuePresenterStyle = rowHeaderStyle;

                    e.FieldLayout.FieldItems.Add(field);
                }

                // Setting Handled runs after the event has already returned, so whether the grid
                // honours it depends on the grid reading it later.
                e.Handled = true;

                Trace.WriteLine("Field Layouts Initialized");
            }), System.Array.Empty<object>());
        }

        /// <summary>
        /// Commits the record being edited when a cell is updated.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">CellUpdatedEventArgs</param>
        private void VariableModelsGrid_CellUpdated(object sender, CellUpdatedEventArgs e)
        {
            var dataPresenter = sender as DataPresenterBase;

            if (dataPresenter != null)
            {
                // Committing on every cell change writes each choice to the table immediately
                // instead of waiting for the user to leave the row.
                dataPresenter.ExecuteCommand(DataPresenterCommands.EndEditModeAndCommitRecord);
            }
        }

       
        #endregion // Event Handlers

    } // end of class
} // end of namespace
