using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BRASATEC;
using BRASATEC.Data.HB;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// Defines a control that can be used to view the information of an <see cref="IAlphaMatrixInfo"/> instance.
    /// </summary>
    public partial class SimpleCovariateInfoView : UserControl
    {
        #region Fields

        /// <summary>
        /// Assigned by Initialize. The grid handler calls into it without a null check.
        /// </summary>
        private IAlphaMatrixInfo AlphaMatrix;

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleCovariateInfoView"/> class.
        /// </summary>
        public SimpleCovariateInfoView()
        {
            InitializeComponent();

            // Default to a hidden toolstrip, assuming no handlers
            toolStripCovariates.Visible = false;
        }

        #endregion

        #region Initializers

        /// <summary>
        /// Initializes the control with the alpha information.
        /// </summary>
        /// <param name="alpha">The alpha.</param>
        public void Initialize(IAlphaMatrixInfo alpha)
        {
            // Update visibility of the covariate toolstrip
            toolStripCovariates.Visible = eventRefreshCovariates != null;

            AlphaMatrix = alpha;

            LoadInfo();
        }

        /// <summary>
        /// Refreshes the display, reloading all the values from the alpha matrix.
        /// </summary>
        public void RefreshDisplay()
        {
            LoadInfo();
        }

        #endregion

        #region Private Methods

        private void LoadInfo()
        {
            // With no alpha matrix, the grid keeps its previous rows.
            if (AlphaMatrix != null)
            {
                // Configure the control based on what's loaded in the alpha information
                CovariateVariableInfo[] covariates = AlphaMatrix.CovariateInfo.ToArray();

                // Set the covariate information
                if (covariates != null)
                {
                    // A new table is built on each load, so a refresh replaces every row and any
                    // selection shown before.
                    DataTable dtCovariates = new DataTable();
                    // Include must stay the first column, because the cell handler reads column 0
                    // and the autosize settings below index columns 0 to 2.
                    dtCovariates.Columns.Add("Include", typeof(Boolean));
                    dtCovariates.Columns.Add("Label", typeof(String));
                    dtCovariates.Columns["Label"].ReadOnly = true;
                    dtCovariates.Columns.Add("Type", typeof(String));
                    dtCovariates.Columns["Type"].ReadOnly = true;
                    dtCovariates.BeginInit();

                    foreach (CovariateVariableInfo item in covariates)
                    {
                        DataRow newRow = dtCovariates.NewRow();

                        // Values go in column order: Include, Label, Type.
                        newRow.ItemArray = new Object[] { item.Include, item.Label, item.Type.ToDescription() };

                        dtCovariates.Rows.Add(newRow);
                    }

                    dtCovariates.EndInit();

                    gridCovariates.DataSource = dtCovariates;

                    gridCovariates.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells; 
                    gridCovariates.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                    gridCovariates.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                }

            }
        }
        #endregion

        #region Control Event Handlers

        /// <summary>
        /// Subscribers run before LoadInfo, so the grid shows the list as they leave it.
        /// </summary>
        private void toolStripLabelRefresh_Click(object sender, EventArgs e)
        {
            // no need to continue the operation if the user says no
            if (MessageBox.Show("This will replace the current list of covariates, and any selections you have made will be lost."
                + "  Would you like to continue?", "Refresh covariates", MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                DialogResult.No) return;

            // trigger the event for Refreshing the covariates
            if (eventRefreshCovariates != null)
                eventRefreshCovariates(this, EventArgs.Empty);

            // reload the new list of covariates and reset the grid
            LoadInfo();

            gridCovariates.ClearSelection();

            this.Refresh();        
        }

        private void gridCovariates_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Row index -1 is the header row.
            if (e.RowIndex == -1) return;

            // Save the “Include” value to the covariate’s “isIncluded” variable using SetIncludeCovariate(int index, boolean value) where the index is the order of the covariate in the grid (0-based)
               
            DataRowView rowView = gridCovariates.Rows[e.RowIndex].DataBoundItem as DataRowView;
            int iCovariateIndex = rowView != null ? rowView.Row.Table.Rows.IndexOf(rowView.Row) : e.RowIndex;

            Boolean bNewValue = (Boolean)gridCovariates[0, e.RowIndex].Value;
                
            // The bound table row index is passed as the covariate index, since table rows follow
            // CovariateInfo order. Label and Type are read-only, so only Include can be edited.
            AlphaMatrix.SetIncludeCovariate(iCovariateIndex, bNewValue);
                
        }

        #endregion
    }
}
