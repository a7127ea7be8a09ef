using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Data.HB;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// Displays the covariate information per covariate (column) of response data.
    /// </summary>
    public partial class CovariateInfoView : UserControl
    {
        #region Events
        /// <summary>
        /// Occurs when the refresh button is clicked.
        /// </summary>
        private event EventHandler eventRefreshCovariates;
        /// <summary>
        /// Occurs when the refresh button is clicked.
        /// </summary>
        public event EventHandler RefreshCovariates
        {
            // Adding a delegate that is already subscribed is ignored, so it still runs only once
            // per click.
            add
            {
                if (eventRefreshCovariates == null || !eventRefreshCovariates.GetInvocationList().Contains(value))
                {
                    eventRefreshCovariates += value;
                }
                // The refresh strip is shown only while at least one handler is subscribed.
                toolStripCovariates.Visible = (eventRefreshCovariates != null);
            }
            remove
            {
                eventRefreshCovariates -= value;
                // Removing the last handler leaves the field null, which hides the strip again.
                toolStripCovariates.Visible = (eventRefreshCovariates != null);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets whether the control is read only.
        /// </summary>
        public bool ReadOnly
        {
            get { return gridCovariates.ReadOnly; }
            set { gridCovariates.ReadOnly = value; }
        }
        /// <summary>
        /// Gets or sets whether the type column is visible.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowTypeColumn
        {
            get { return colType.Visible; }
            set { colType.Visible = value; }
        }
        /// <summary>
        /// Gets or sets whether the category column is visible.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowCategoryColumn
        {
            get { return colCategories.Visible; }
            set { colCategories.Visible = value; }
        }
        /// <summary>
        /// Gets or sets whether the user can edit the individual covariate
        /// labels.
        /// </summary>
        [DefaultValue(true)]
        public bool EnableLabelEditing
        {
            get { return !colLabel.ReadOnly; }
            set { colLabel.ReadOnly = !value; }
        }
        /// <summary>
        /// Gets or sets whether the user can edit the covariate type.
        /// </summary>
        [DefaultValue(true)]
        public bool EnableTypeEditing
        {
            get { return !colType.ReadOnly; }
            set
            {
                colType.ReadOnly = !value;

                // Disabling type editing swaps the combo column for the read-only text column;
                // both are headed "Type". The later of this setter and ShowTypeColumn decides
                // colType's visibility.
                colType.Visible = !colType.ReadOnly;
                colTypeText.Visible = colType.ReadOnly;
            }
        }
        /// <summary>
        /// Gets or sets whether the user can edit the number of categories.
        /// </summary>
        [DefaultValue(true)]
        public bool EnableCategoryEditing { get; set; }
        /// <summary>
        /// Gets or sets whether the user can sort by the covariate label.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowColumnSorting
        {
            get { return colLabel.SortMode == DataGridViewColumnSortMode.Automatic; }
            set
            {
                // Only the label and categories columns follow this setting.
                colLabel.SortMode = value ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
                colCategories.SortMode = value ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
            }
        }
        #endregion

        #region Private data
        private IAlphaMatrixInfo _alphaMatrix;
        private bool _loading;
        #endregion

        #region Initialization
        /// <summary>
        /// Constructs the view.
        /// </summary>
        public CovariateInfoView()
        {
            InitializeComponent();
            // EnableCategoryEditing is read only when rows are loaded or a type changes, so rows
            // already shown are not restyled when it changes.
            EnableCategoryEditing = true;
            EnableTypeEditing = true;
            toolStripCovariates.Visible = false;
            var dataGridViewCheckBoxHeaderCell = new DataGridViewCheckBoxHeaderCell();
            // The header check box sets Include on every row. Each change raises CellValueChanged,
            // so every row is written back to the alpha matrix.
            dataGridViewCheckBoxHeaderCell.OnCheckBoxClicked += delegate (bool state)
            {
                // set the include flag of all rows
                if (gridCovariates.RowCount == 0) return;
                gridCovariates.BeginEdit(true);
                for (var index = 0; index < gridCovariates.RowCount; index++)
                {
                    if (gridCovariates[0, index].Selected) gridCovariates[0, index].Selected = false;
                    gridCovariates[0, index].Value = state;
                }
                gridCovariates.EndEdit();
            };
            this.gridCovariates.Columns[0].HeaderCell = dataGridViewCheckBoxHeaderCell;
        }

        /// <summary>
        /// Initializes the view with the specified alpha matrix.
        /// </summary>
        /// <param name="alpha">The alpha matrix</param>
        public void Initialize(IAlphaMatrixInfo alpha)
        {
            toolStripCovariates.Visible = (eventRefreshCovariates != null);
            _alphaMatrix = alpha;
            LoadInfo();
        }
        #endregion

        #region Population
        /// <summary>
        /// Refreshes the current display.
        /// </summary>
        public void RefreshDisplay()
        {
            LoadInfo();
        }
        /// <summary>
        /// Re-populates the display according to the specified alpha matrix.
        /// </summary>
        private void LoadInfo()
        {
            if (_alphaMatrix != null)
            {
                // Cells are addressed by index, so the designer column order must stay: 0 include,
                // 1 label, 2 type, 3 type text, 4 categories.
                var cbCol = gridCovariates.Columns[2] as DataGridViewComboBoxColumn;
                DataGridViewComboBoxHelper<CovariateType>.CreateHelpers(ref cbCol, EnumerationExtensions.GetValues<CovariateType>());

                CovariateVariableInfo[] covariates = _alphaMatrix.CovariateInfo.ToArray();
                if (covariates != null)
                {
                    // Suppresses CellValueChanged so filling the grid does not write values back
                    // to the matrix.
                    _loading = true;
                    gridCovariates.SuspendLayout();
                    // Row i holds covariate i and keeps that index in its Tag; the change handler
                    // passes the Tag back as the covariate index.
                    gridCovariates.RowCount = covariates.Length;
                    for (int i = 0; i < covariates.Length; i++)
                    {
                        Trace.WriteLine($"Setting covariate grid item {(i + 1)}");
                        gridCovariates.Rows[i].Tag = i;
                        gridCovariates[0, i].Value = covariates[i].Include;
                        gridCovariates[1, i].Value = covariates[i].Label;
                        gridCovariates[2, i].Value = covariates[i].Type;
                        gridCovariates[3, i].Value = covariates[i].Type.ToDescription();
                        gridCovariates[4, i].Value = covariates[i].NumCategories;

                        // Turn off the category flag for continuous covariates
                        if (!EnableCategoryEditing || covariates[i].Type == CovariateType.Continuous)
                        {
                            gridCovariates[4, i].Style.BackColor = System.Drawing.SystemColors.Control;
                            gridCovariates[4, i].Style.ForeColor = System.Drawing.SystemColors.ControlDark;
                            gridCovariates[4, i].Style.SelectionBackColor = System.Drawing.SystemColors.ControlDark;
                            gridCovariates[4, i].Style.SelectionForeColor = System.Drawing.SystemColors.ControlDarkDark;
                            gridCovariates[4, i].ReadOnly = true;
                        }
                    }
                    gridCovariates.ResumeLayout();
                    _loading = false;
                }
            }
        }
        #endregion

        #region Event handling
        private void toolStripLabelRefresh_Click(object sender, EventArgs e)
        {
            var result = MessageBox.Show("This will replace the current list of covariates, and any selections you have made will be lost.  Would you like to continue?", "Refresh covariates", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.No) return;
            // The order is clear, then let subscribers rebuild the covariates, then reload from
            // the matrix.
            gridCovariates.Rows.Clear();
            eventRefreshCovariates?.Invoke(this, EventArgs.Empty);
            LoadInfo();
            gridCovariates.ClearSelection();
            this.Refresh();
        }

        private void gridCovariates_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Skips header cells and changes made while loading.
            if (e.RowIndex == -1 || _loading) return;
            int row = e.RowIndex;
            // Include and type are cast directly. An empty label becomes an empty string and empty
            // categories become 0.
            var include = (bool)gridCovariates[0, row].Value;
            var label = string.Empty;
            if (gridCovariates[1, row].Value != null && gridCovariates[1, row].Value != DBNull.Value)
            {
                label = (string)gridCovariates[1, row].Value;
            }

            var type = (CovariateType)gridCovariates[2, row].Value;
            var categories = 0;
            if (gridCovariates[4, row].Value != null && gridCovariates[4, row].Value != DBNull.Value)
            {
                categories = Convert.ToInt32(gridCovariates[4, row].Value);
            }

            // The whole row is written back on any cell change, not only the edited cell.
            _alphaMatrix.SetCovariate((gridCovariates.Rows[row].Tag as int?) ?? row, include, label, type, categories);

            // If the type was made continuous or will have multiple categories.
            if (e.ColumnIndex == 2)
            {
                if (!EnableCategoryEditing || type == CovariateType.Continuous)
                {
                    gridCovariates[4, e.RowIndex].Style.BackColor = System.Drawing.SystemColors.Control;
                    gridCovariates[4, e.RowIndex].Style.ForeColor = System.Drawing.SystemColors.ControlDark;
                    gridCovariates[4, e.RowIndex].Style.SelectionBackColor = System.Drawing.SystemColors.ControlDark;
                    gridCovariates[4, e.RowIndex].Style.SelectionForeColor = System.Drawing.SystemColors.ControlDarkDark;
                    gridCovariates[4, e.RowIndex].ReadOnly = true;
                }
                else
                {
                    // Copying the label cell's style makes the categories cell look editable
                    // again.
                    gridCovariates[4, e.RowIndex].Style.BackColor = gridCovariates[1, e.RowIndex].Style.BackColor;
                    gridCovariates[4, e.RowIndex].Style.ForeColor = gridCovariates[1, e.RowIndex].Style.ForeColor;
                    gridCovariates[4, e.RowIndex].Style.SelectionBackColor = gridCovariates[1, e.RowIndex].Style.SelectionBackColor;
                    gridCovariates[4, e.RowIndex].Style.SelectionForeColor = gridCovariates[1, e.RowIndex].Style.SelectionForeColor;
                    gridCovariates[4, e.RowIndex].ReadOnly = false;
                }
            }
        }

        private void gridCovariates_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Commits on every dirty change, so check box and combo edits raise CellValueChanged
            // at once rather than when the cell is left.
            gridCovariates.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }
        #endregion
    }
}
