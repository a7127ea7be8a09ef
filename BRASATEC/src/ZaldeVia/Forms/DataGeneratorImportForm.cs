using System;
using System.Data;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Forms
{
    /// <summary>
    /// Shows the data rows of an imported defined-values file, one column per field, and lets the
    /// user choose the row whose values are imported.
    /// </summary>
    public class DataGeneratorImportForm : Form
    {
        private Label lblPrompt;
        private DataGridView gridData;
        private Button cmdOK;
        private Button cmdCancel;

        public DataGeneratorImportForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the imported rows. The column names are the field headers of the file.
        /// </summary>
        public DataTable ImportedData { get; set; }

        /// <summary>
        /// Gets or sets the row selected when the form opens, and the chosen row after OK.
        /// </summary>
        public int SelectedRowIndex { get; set; }

        private void InitializeComponent()
        {
            lblPrompt = new Label();
            gridData = new DataGridView();
            cmdOK = new Button();
            cmdCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)gridData).BeginInit();
            SuspendLayout();

            lblPrompt.AutoSize = true;
            lblPrompt.Location = new System.Drawing.Point(12, 9);
            lblPrompt.Text = "The file contains more than one row of values.  Please select the row to import.";

            gridData.AllowUserToAddRows = false;
            gridData.AllowUserToDeleteRows = false;
            gridData.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            gridData.Location = new System.Drawing.Point(12, 30);
            gridData.MultiSelect = false;
            gridData.ReadOnly = true;
            gridData.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            gridData.Size = new System.Drawing.Size(560, 280);
            gridData.CellDoubleClick += gridData_CellDoubleClick;

            cmdOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdOK.DialogResult = DialogResult.OK;
            cmdOK.Location = new System.Drawing.Point(416, 320);
            cmdOK.Size = new System.Drawing.Size(75, 23);
            cmdOK.Text = "OK";
            cmdOK.Click += cmdOK_Click;

            cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdCancel.DialogResult = DialogResult.Cancel;
            cmdCancel.Location = new System.Drawing.Point(497, 320);
            cmdCancel.Size = new System.Drawing.Size(75, 23);
            cmdCancel.Text = "Cancel";

            AcceptButton = cmdOK;
            CancelButton = cmdCancel;
            ClientSize = new System.Drawing.Size(584, 355);
            Controls.Add(lblPrompt);
            Controls.Add(gridData);
            Controls.Add(cmdOK);
            Controls.Add(cmdCancel);
            MinimizeBox = false;
            Name = "DataGeneratorImportForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Import Values";
            Load += DataGeneratorImportForm_Load;
            ((System.ComponentModel.ISupportInitialize)gridData).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private void DataGeneratorImportForm_Load(object sender, EventArgs e)
        {
            gridData.DataSource = ImportedData;
            // Sorting is off so a grid row index stays the index of the same row in ImportedData.
            foreach (DataGridViewColumn column in gridData.Columns)
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            if (SelectedRowIndex >= 0 && SelectedRowIndex < gridData.Rows.Count && gridData.Columns.Count > 0)
                gridData.CurrentCell = gridData.Rows[SelectedRowIndex].Cells[0];
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            if (gridData.CurrentRow != null)
                SelectedRowIndex = gridData.CurrentRow.Index;
        }

        private void gridData_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click on a data row chooses it; the header row has index -1.
            if (e.RowIndex < 0)
                return;
            SelectedRowIndex = e.RowIndex;
            DialogResult = DialogResult.OK;
        }
    }
}
