/*
 * Shows a matrix's covariates in an editable grid, one row per covariate with its include flag,
 * label, type and category count, and writes each user edit straight back to the model. Initialize
 * stores the model and an optional refresh callback, then LoadInfo rebuilds all rows from the
 * model. Each row's Tag keeps its model index, so edits reach the right covariate even after
 * sorting. Covariates_CellValueChanged pushes the whole edited row through SetCovariate, and the
 * _loading flag stops that while the grid is being filled.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Diagnostics.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.Data.Abstractions;

namespace BRASATEC.Desktop.WinForms.Data.Core
{
    [ExcludeFromCodeCoverage]
    public partial class CovariateInfoView : UserControl
    {
        /// <summary>
        /// The model the grid reads from and writes to. Initialize must run before RefreshDisplay
        /// or any edit, because LoadInfo and the change handler both dereference it.
        /// </summary>
        private IAlphaMatrixInfo _alphaMatrix;
        /// <summary>
        /// Optional callback that the Refresh List link runs before the grid reloads. When it is
        /// null, the tool strip stays hidden.
        /// </summary>
        private Action _refreshCovariatesAction;
        /// <summary>
        /// True while LoadInfo fills the grid, so the CellValueChanged events raised by that work
        /// are not sent back to the model.
        /// </summary>
        private bool _loading;


        public CovariateInfoView( )
        {
            InitializeComponent();

            // These setters run after InitializeComponent because they change the designer's
            // columns. EnableTypeEditing = true shows the combo Type column and hides its
            // read-only text twin.
            EnableCategoryEditing = true;
            EnableTypeEditing = true;
            ShowSelectAll = true;

            // Stays hidden until Initialize receives a refresh callback.
            toolStripCovariates.Visible = false;
        }


        public void Initialize(IAlphaMatrixInfo alphaMatrixInfo, Action refreshCovariatesAction )
        {
            _alphaMatrix = alphaMatrixInfo;
            _refreshCovariatesAction = refreshCovariatesAction;

            toolStripCovariates.Visible = ( _refreshCovariatesAction != null );

            // ShowSelectAll is read only here, so it must be set before Initialize to have any
            // effect.
            if( ShowSelectAll )
                SetSelectAllHeader();

            LoadInfo();
        }


        public void RefreshDisplay()
        {
            // Rebuilds every row from the model and replaces the per-cell styles set since the
            // last load. Initialize must have run first.
            LoadInfo();
        }


        [DefaultValue(true)]
        public bool ShowSelectAll
        {
            get; 
            set;
        }


        [DefaultValue(true)]
        public bool ShowTypeColumn
        {
            get
            {
                return colType.Visible;
            }
            set
            {
                colType.Visible = value;
            }
        }


        [DefaultValue(true)]
        public bool ShowCategoryColumn
        {
            get
            {
                return colCategories.Visible;
            }
            set
            {
                colCategories.Visible = value;
            }
        }


        [DefaultValue(true)]
        public bool EnableLabelEditing
        {
            get
            {
                return !colLabel.ReadOnly;
            }
            set
            {
                colLabel.ReadOnly = !value;
            }
        }


        [DefaultValue(true)]
        public bool EnableTypeEditing
        {
            get
            {
                return !colType.ReadOnly;
            }
            set
            {
                colType.ReadOnly = !value;
                // Two Type columns share the slot. The editable combo shows when editing is
                // allowed; otherwise the read-only description column (cell 3) takes its place.
                colType.Visible = !colType.ReadOnly;
                colTypeText.Visible = colType.ReadOnly;
            }
        }


        /// <summary>
        /// Read by LoadInfo and by the type-change handler, so changing it affects only rows loaded
        /// or retyped afterwards.
        /// </summary>
        [DefaultValue(true)]
        public bool EnableCategoryEditing
        {
            get; 
            set; 
        }


        [DefaultValue(true)]
        public bool AllowColumnSorting
        {
            get
            {
                return (colLabel.SortMode == DataGridViewColumnSortMode.Automatic);
            }
            set
            {
                // Only Label and Categories can be sorted. Each row's Tag keeps it tied to its
                // model index whatever order results.
                colLabel.SortMode = ( value ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable );

                colCategories.SortMode = ( value ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable );
            }
        }


        private void LoadInfo()
        {
            using( new TraceTimer( "Load covariates" ) )
            {
                // When the model has no covariate list, the grid is left untouched, including any
                // rows from an earlier load.
                if( _alphaMatrix.CovariateInfo != null )
                {
                    // Column 2 is colType. The helper receives it and every VariableType value
                    // before any row is built.
                    var typeCombo = gridCovariates.Columns[2] as DataGridViewComboBoxColumn;
                    BRASATEC.Forms.DataGridViewComboBoxHelper<VariableType>.CreateHelpers( ref typeCombo, EnumerationExtensions.GetValues<VariableType>() );

                    // The current sizing modes are saved so the finally block can restore them
                    // after the bulk load.
                    var gridRowHeaderCellSizeMode = gridCovariates.RowHeadersWidthSizeMode;
                    var gridColumnsSizeMode = gridCovariates.AutoSizeColumnsMode;

                    try
                    {
                        _loading = true;

                        // Disable repainting & resizing on the grid to speed things up.
                        gridCovariates.SuspendLayout();
                        // WM_SETREDRAW with false stops the grid from painting until the matching
                        // call with true in the finally block.
                        SendMessage( gridCovariates.Handle, WM_SETREDRAW, false, 0 );
                        gridCovariates.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
                        gridCovariates.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;

                        // Creating rows to be appended too the gridview.
                        var newRows = new List<DataGridViewRow>();
                        var modelIndex = 0;

                        foreach( var covariateRow in _alphaMatrix.CovariateInfo )
                        {
                            var newRow = new DataGridViewRow();
                            newRow.CreateCells( gridCovariates );
                            // Tag holds the row's position in CovariateInfo, and
                            // Covariates_CellValueChanged passes it to SetCovariate. For example,
                            // the third covariate gets Tag 2 even if sorting later moves its row
                            // to the top.
                            newRow.Tag = modelIndex++;

                            newRow.Cells[0].Value = covariateRow.Include;
                            newRow.Cells[1].Value = covariateRow.Label;
                            newRow.Cells[2].Value = covariateRow.Type;
                            // Cell 3 feeds the hidden text column that is shown when type editing
                            // is off.
                            newRow.Cells[3].Value = covariateRow.Type.ToDescription();
                            newRow.Cells[4].Value = covariateRow.CategoryCount;

                            // Categories cannot be edited for continuous covariates or when
                            // category editing is disabled, so the cell is greyed and made
                            // read-only. The stored count is still shown.
                            if( !EnableCategoryEditing ||
                                covariateRow.Type == VariableType.Continuous )
                            {
                                newRow.Cells[4].Style.BackColor = SystemColors.Control;
                                newRow.Cells[4].Style.ForeColor = SystemColors.ControlDark;
                                newRow.Cells[4].Style.SelectionBackColor = SystemColors.ControlDark;
                                newRow.Cells[4].Style.SelectionForeColor = SystemColors.ControlDarkDark;
                                newRow.Cells[4].ReadOnly = true;
                            }

                            newRows.Add( newRow );
                        }

                        // Rows are built off-grid and swapped in with a single AddRange, replacing
                        // any previous rows.
                        gridCovariates.Rows.Clear();
                        gridCovariates.Rows.AddRange( newRows.ToArray() );
                    }
                    finally
                    {
                        // Enable repainting on the grid after done setting things up.
                        gridCovariates.RowHeadersWidthSizeMode = gridRowHeaderCellSizeMode;
                        gridCovariates.AutoSizeColumnsMode = gridColumnsSizeMode;

                        // Redraw is turned back on and the grid repainted inside finally, so an
                        // exception while building rows does not leave the grid frozen.
                        SendMessage( gridCovariates.Handle, WM_SETREDRAW, true, 0 );
                        gridCovariates.Refresh();
                        gridCovariates.ResumeLayout();

                        // Reset in finally so a failed load does not leave later edits ignored.
                        _loading = false;
                    }
                }
            }
        }


        /// <summary>
        /// Replaces the Include column header with a checkbox cell. Clicking it sets every row's
        /// Include value to the header's state.
        /// </summary>
        private void SetSelectAllHeader()
        {
            var headerCell = new DataGridViewCheckBoxHeaderCell();
            headerCell.OnCheckBoxClicked += state => {

                // If grid has no data, just return.
                if( gridCovariates.RowCount == 0 )
                    return;

                gridCovariates.BeginEdit( true );

                // If something on the grid was selected but you click on the header checkbox then the grid comes back as 
                // the value is true.

                for( var i = 0; i < gridCovariates.RowCount; i++ )
                {
                    if( gridCovariates[0, i].Selected )
                    {
                        // If you have something on the grid valid. click on the header checkbox, if it is checked it does nothing but if it is not
                        // checked it saves it as unchecked and it gets skipped.  So, setting the selected = false will undo the click and allow what
                        // ever happens to happen.
                        gridCovariates[0, i].Selected = false;
                    }
                    // Assigning Value raises CellValueChanged, and _loading is false here, so each
                    // row is written to the model separately. With 40 rows that is 40 SetCovariate
                    // calls.
                    gridCovariates[0, i].Value = state;
                }
                // Closes the edit opened by BeginEdit above.
                gridCovariates.EndEdit();
            };

            gridCovariates.Columns[0].HeaderCell = headerCell;
        }


        private void Refresh_Click( object sender, EventArgs e )
        {
            // Only an explicit Yes continues. No leaves both the model and the grid unchanged.
            if( MessageBox.Show( "This will replace the current list of covariates, and any selections you have made will be lost.  Would you like to continue?", "Refresh covariates",
                                             MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.No )
                return;

            // Trigger the action
            _refreshCovariatesAction?.Invoke();

            // The reload runs after the callback so the grid shows whatever list the callback
            // produced.
            LoadInfo();

            // After loading the data in the grid, make sure nothing is selected.  For some reason,
            // the first row is selected.
            gridCovariates.ClearSelection();

            Refresh();
        }


        private void Covariates_CellValueChanged( object sender, DataGridViewCellEventArgs e )
        {
            // Header-row events (RowIndex -1) and events raised while LoadInfo fills the grid are
            // ignored.
            if( e.RowIndex == -1 || _loading )
                return;

            int row = e.RowIndex;
            // The whole row is read back, not just the changed cell, so SetCovariate always
            // receives all four values together.
            bool include = (bool)gridCovariates[0, row].Value;
            string label = string.Empty;
            if( gridCovariates[1, row].Value != null && gridCovariates[1, row].Value != DBNull.Value )
                label = (string)gridCovariates[1, row].Value;

            var type = (VariableType)gridCovariates[2, row].Value;

            // An empty or DBNull category cell is sent as 0.
            var categories = 0;
            if( gridCovariates[4, row].Value != null && gridCovariates[4, row].Value != DBNull.Value )
                categories = Convert.ToInt32( gridCovariates[4, row].Value );

            // Tag, not the visible row index, selects the model covariate, which keeps edits
            // correct after sorting.
            _alphaMatrix.SetCovariate( (int)gridCovariates.Rows[row].Tag, include, label, type, categories );

            // Only a Type change restyles the Categories cell. Switching a row from Categorical to
            // Continuous greys cell 4 and locks it; switching back copies the Label cell's colors
            // and unlocks it. The count value itself is not cleared.
            if( e.ColumnIndex == 2 )
            {
                if( !EnableCategoryEditing ||
                    type == VariableType.Continuous )
                {
                    gridCovariates[4, e.RowIndex].Style.BackColor = SystemColors.Control;
                    gridCovariates[4, e.RowIndex].Style.ForeColor = SystemColors.ControlDark;
                    gridCovariates[4, e.RowIndex].Style.SelectionBackColor = SystemColors.ControlDark;
                    gridCovariates[4, e.RowIndex].Style.SelectionForeColor = SystemColors.ControlDarkDark;
                    gridCovariates[4, e.RowIndex].ReadOnly = true;
                }
                else
                {
                    gridCovariates[4, e.RowIndex].Style.BackColor = gridCovariates[1, e.RowIndex].Style.BackColor;
                    gridCovariates[4, e.RowIndex].Style.ForeColor = gridCovariates[1, e.RowIndex].Style.ForeColor;
                    gridCovariates[4, e.RowIndex].Style.SelectionBackColor = gridCovariates[1, e.RowIndex].Style.SelectionBackColor;
                    gridCovariates[4, e.RowIndex].Style.SelectionForeColor = gridCovariates[1, e.RowIndex].Style.SelectionForeColor;
                    gridCovariates[4, e.RowIndex].ReadOnly = false;
                }
            }
        }


        /// <summary>
        /// Committing on every dirty change makes checkbox and combo edits raise CellValueChanged
        /// at once rather than when the cell loses focus, so the model updates immediately.
        /// </summary>
        private void Covariates_CurrentCellDirtyStateChanged( object sender, EventArgs e )
        {
            // Used to commit a change to the grid so the checkbox changes occur instantly.
            gridCovariates.CommitEdit( DataGridViewDataErrorContexts.Commit );
        }


        #region Overrides to speed access

        /// <summary>
        /// Win32 SendMessage, declared with a bool wParam for the WM_SETREDRAW calls in LoadInfo.
        /// </summary>
        [DllImport( "user32.dll", EntryPoint = "SendMessage" )]
        static extern int SendMessage(
            IntPtr hWnd,      // Handle to window. 
            Int32 wMsg,       // Message
            bool wParam,      // param 1 bool
            Int32 lParam );   // param 2

        const int WM_SETREDRAW = 11;

        #endregion
    }
}
