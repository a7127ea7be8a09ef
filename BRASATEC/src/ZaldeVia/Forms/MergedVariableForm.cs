/*
 * Shows a dialog that lists the variables from a table the caller supplies, each with a combo box
 * for choosing a data-type code, and hands the choices back through that same table. The caller
 * calls Initialize and then shows the form. On Load the sheet is bound to the table, its two
 * columns are mapped to the Variable and Action fields, and the header text is filled in with the
 * file name. Picking a combo item or using the apply-to-all menu stores a code string in the
 * Action field. Continue and Quit close the dialog with OK or Cancel, and the caller then reads
 * the table and UseDefaultLabels.
 */
using FarPoint.Win.Spread.Model;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Forms
{
    /// <summary>
    /// Lets the user pick a data type for each merged variable found in FileName, or ignore it;
    /// results are written back into VariableTable through the bound "Action" column.
    /// </summary>
    public class MergedVariableForm : Form
    {
        #region Declarations
        private IContainer components = null;
        private FarPoint.Win.Spread.FpSpread fpMergedVariables;
        private FarPoint.Win.Spread.SheetView fpMergedVariables_Sheet;
        private Label lblHeader;
        private Button btQuit;
        private Button btContinue;
        private Button cmdApplyToAll;
        private ContextMenuStrip mnuApplyToAll;
        private ToolStripMenuItem mnuIgnore;
        private ToolStripMenuItem mnuText;
        private ToolStripMenuItem mnuNumeric;
        private ToolStripMenuItem mnuInteger;
        private CheckBox useDefaultLabels;
        #endregion

        #region Properties
        /// <summary>
        /// Must have "Variable" and "Action" columns; AutoGenerateColumns is off, so other columns
        /// are not shown.
        /// </summary>
        public DataTable VariableTable { get; set; }

        /// <summary>
        /// Read only in Load, where it fills the header's placeholder.
        /// </summary>
        public string FileName { private get; set; }

        public bool UseDefaultLabels
        {
            get
            {
                return this.useDefaultLabels.Checked;
            }
        }
        #endregion

        #region Constructors and Destructors
        public MergedVariableForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Sets the table of variables to show and the name of the file they were read from.
        /// </summary>
        public void Initialize(DataTable variableTable, string fileName)
        {
            // Both values are read only when the form loads, so this must be called before the
            // form is shown.
            this.VariableTable = variableTable;
            this.FileName = fileName;
        }
        #endregion

        #region Form Events
        private void MergedVariableForm_Load(object sender, EventArgs e)
        {
            // The combo cell type and widths are captured before binding because setting
            // DataSource replaces the column settings.
            FarPoint.Win.Spread.CellType.ComboBoxCellType items = (FarPoint.Win.Spread.CellType.ComboBoxCellType)this.fpMergedVariables_Sheet.Columns[1].CellType;
            // InitializeComponent sets these widths to 350 and 150.
            float column0Width = this.fpMergedVariables_Sheet.Columns[0].Width;
            float column1Width = this.fpMergedVariables_Sheet.Columns[1].Width;

            this.fpMergedVariables_Sheet.DataSource = this.VariableTable;
            // The column 1 combo stores ItemData, so Action receives "-1", "2", "1" or "0" rather
            // than the shown names.
            this.fpMergedVariables_Sheet.Columns[0].DataField = "Variable";
            this.fpMergedVariables_Sheet.Columns[1].DataField = "Action";

            // lblHeader's designer text holds a {0} placeholder, so this may run only once per
            // form instance.
            this.lblHeader.Text = string.Format(this.lblHeader.Text, this.FileName);

            // When the VariableTable is set as the datasource the cell types and referennce to the combobox are destroyed.  Keep the objects and reset them after the load.
            this.fpMergedVariables_Sheet.Columns[1].CellType = items;

            this.fpMergedVariables_Sheet.Columns[0].Width = column0Width;
            this.fpMergedVariables_Sheet.Columns[1].Width = column1Width;
        }
        #endregion

        #region Menu Events
        /// <summary>
        /// Each menu item's Tag equals a combo ItemData code, so choosing Continuous writes "1" to
        /// rows 0 through the table's row count minus one, the same as picking Continuous in every
        /// combo.
        /// </summary>
        private void mnuApplyToAll_Click(object sender, EventArgs e)
        {
            // Set the column that stores the type of data field to the tag value of the menu item clicked by the user
            this.fpMergedVariables_Sheet.Cells[0, 1, this.VariableTable.Rows.Count - 1, 1].Value = ((ToolStripMenuItem)sender).Tag;
        }
        #endregion

        #region Button Events
        /// <summary>
        /// Opens the menu at the button's right edge, level with its top.
        /// </summary>
        private void cmdApplyToAll_Click(object sender, EventArgs e)
        {
            // Display popup menu that contains the list of data types that can be assigned to a column
            this.mnuApplyToAll.Show(this.cmdApplyToAll, this.cmdApplyToAll.Width, 0);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Disposing the container also releases the context menu, which was created inside it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The combo's Items and ItemData arrays are parallel, so Ignore maps to -1, Text to 2,
        /// Continuous to 1 and Categorical to 0.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            FarPoint.Win.Spread.CellType.ComboBoxCellType comboBoxCellType1 = new FarPoint.Win.Spread.CellType.ComboBoxCellType();
            this.fpMergedVariables = new FarPoint.Win.Spread.FpSpread();
            this.fpMergedVariables_Sheet = new FarPoint.Win.Spread.SheetView();
            this.lblHeader = new System.Windows.Forms.Label();
            this.btQuit = new System.Windows.Forms.Button();
            this.btContinue = new System.Windows.Forms.Button();
            this.cmdApplyToAll = new System.Windows.Forms.Button();
            this.mnuApplyToAll = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuIgnore = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuInteger = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNumeric = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuText = new System.Windows.Forms.ToolStripMenuItem();
            this.useDefaultLabels = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.fpMergedVariables)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpMergedVariables_Sheet)).BeginInit();
            this.mnuApplyToAll.SuspendLayout();
            this.SuspendLayout();
            // 
            // fpMergedVariables
            // 
            this.fpMergedVariables.AccessibleDescription = "fpMergedVariables, Sheet1, Row 0, Column 1, ";
            this.fpMergedVariables.ClipboardOptions = FarPoint.Win.Spread.ClipboardOptions.NoHeaders;
            this.fpMergedVariables.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.fpMergedVariables.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpMergedVariables.Location = new System.Drawing.Point(0, 58);
            this.fpMergedVariables.Name = "fpMergedVariables";
            this.fpMergedVariables.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.fpMergedVariables.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.fpMergedVariables_Sheet});
            this.fpMergedVariables.Size = new System.Drawing.Size(555, 296);
            this.fpMergedVariables.TabIndex = 0;
            this.fpMergedVariables.TabStripInsertTab = false;
            this.fpMergedVariables.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpMergedVariables.InterfaceRenderer = BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FarPointInterfaceRendererSingleton.SawtoothInterfaceRenderer;
            // 
            // fpMergedVariables_Sheet
            // 
            this.fpMergedVariables_Sheet.Reset();
            this.fpMergedVariables_Sheet.SheetName = "Sheet1";
            // Formulas and custom names must be loaded with R1C1 reference style
            this.fpMergedVariables_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.fpMergedVariables_Sheet.ColumnCount = 2;
            this.fpMergedVariables_Sheet.ActiveColumnIndex = 1;
            this.fpMergedVariables_Sheet.AutoGenerateColumns = false;
            this.fpMergedVariables_Sheet.ColumnHeader.Cells.Get(0, 0).Value = "Variable";
            this.fpMergedVariables_Sheet.ColumnHeader.Cells.Get(0, 1).Value = "Data Type";
            this.fpMergedVariables_Sheet.Columns.Get(0).Label = "Variable";
            this.fpMergedVariables_Sheet.Columns.Get(0).Locked = true;
            this.fpMergedVariables_Sheet.Columns.Get(0).Width = 350F;
            comboBoxCellType1.ButtonAlign = FarPoint.Win.ButtonAlign.Right;
            comboBoxCellType1.EditorValue = FarPoint.Win.Spread.CellType.EditorValue.ItemData;
            comboBoxCellType1.ItemData = new string[] {
        "-1",
        "2",
        "1",
        "0"};
            comboBoxCellType1.Items = new string[] {
        "Ignore",
        "Text",
        "Continuous",
        "Categorical"};
            this.fpMergedVariables_Sheet.Columns.Get(1).CellType = comboBoxCellType1;
            this.fpMergedVariables_Sheet.Columns.Get(1).Label = "Data Type";
            this.fpMergedVariables_Sheet.Columns.Get(1).Width = 150F;
            this.fpMergedVariables_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // lblHeader
            // 
            this.lblHeader.Location = new System.Drawing.Point(0, 1);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(554, 57);
            this.lblHeader.TabIndex = 3;
            this.lblHeader.Text = "The following variables were found in {0} and are assumed to be merged variables.  Please specify what types of data each variable will hold or if the variable should be ignored.";
            // 
            // btQuit
            // 
            this.btQuit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btQuit.Location = new System.Drawing.Point(462, 393);
            this.btQuit.Name = "btQuit";
            this.btQuit.Size = new System.Drawing.Size(81, 25);
            this.btQuit.TabIndex = 2;
            this.btQuit.Text = "Quit";
            this.btQuit.UseVisualStyleBackColor = true;
            // 
            // btContinue
            // 
            this.btContinue.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btContinue.Location = new System.Drawing.Point(375, 393);
            this.btContinue.Name = "btContinue";
            this.btContinue.Size = new System.Drawing.Size(81, 25);
            this.btContinue.TabIndex = 1;
            this.btContinue.Text = "Continue";
            this.btContinue.UseVisualStyleBackColor = true;
            // 
            // cmdApplyToAll
            // 
            this.cmdApplyToAll.AutoSize = true;
            this.cmdApplyToAll.Location = new System.Drawing.Point(12, 393);
            this.cmdApplyToAll.Name = "cmdApplyToAll";
            this.cmdApplyToAll.Size = new System.Drawing.Size(170, 25);
            this.cmdApplyToAll.TabIndex = 5;
            this.cmdApplyToAll.Text = "Set all data types to ...";
            this.cmdApplyToAll.UseVisualStyleBackColor = true;
            this.cmdApplyToAll.Click += new System.EventHandler(this.cmdApplyToAll_Click);
            // 
            // mnuApplyToAll
            // 
            this.mnuApplyToAll.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuIgnore,
            this.mnuInteger,
            this.mnuNumeric,
            this.mnuText});
            this.mnuApplyToAll.Name = "mnuApplyToAll";
            this.mnuApplyToAll.Size = new System.Drawing.Size(137, 92);
            // 
            // mnuIgnore
            // 
            this.mnuIgnore.Name = "mnuIgnore";
            this.mnuIgnore.Size = new System.Drawing.Size(136, 22);
            this.mnuIgnore.Tag = "-1";
            this.mnuIgnore.Text = "Ignore";
            this.mnuIgnore.Click += new System.EventHandler(this.mnuApplyToAll_Click);
            // 
            // mnuInteger
            // 
            this.mnuInteger.Name = "mnuInteger";
            this.mnuInteger.Size = new System.Drawing.Size(136, 22);
            this.mnuInteger.Tag = "0";
            this.mnuInteger.Text = "Categorical";
            this.mnuInteger.Click += new System.EventHandler(this.mnuApplyToAll_Click);
            // 
            // mnuNumeric
            // 
            this.mnuNumeric.Name = "mnuNumeric";
            this.mnuNumeric.Size = new System.Drawing.Size(136, 22);
            this.mnuNumeric.Tag = "1";
            this.mnuNumeric.Text = "Continuous";
            this.mnuNumeric.Click += new System.EventHandler(this.mnuApplyToAll_Click);
            // 
            // mnuText
            // 
            this.mnuText.Name = "mnuText";
            this.mnuText.Size = new System.Drawing.Size(136, 22);
            this.mnuText.Tag = "2";
            this.mnuText.Text = "Text";
            this.mnuText.Click += new System.EventHandler(this.mnuApplyToAll_Click);
            // 
            // useDefaultLabels
            // 
            this.useDefaultLabels.AutoSize = true;
            this.useDefaultLabels.Location = new System.Drawing.Point(12, 364);
            this.useDefaultLabels.Name = "useDefaultLabels";
            this.useDefaultLabels.Size = new System.Drawing.Size(228, 17);
            this.useDefaultLabels.TabIndex = 6;
            this.useDefaultLabels.Text = "Use default labels for categorical variables.";
            this.useDefaultLabels.UseVisualStyleBackColor = true;
            // 
            // MergedVariableForm
            // 
            this.AcceptButton = this.btContinue;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.btQuit;
            this.ClientSize = new System.Drawing.Size(555, 425);
            this.ControlBox = false;
            this.Controls.Add(this.useDefaultLabels);
            this.Controls.Add(this.cmdApplyToAll);
            this.Controls.Add(this.btContinue);
            this.Controls.Add(this.btQuit);
            this.Controls.Add(this.lblHeader);
            this.Controls.Add(this.fpMergedVariables);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "MergedVariableForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Merged Variables";
            this.Load += new System.EventHandler(this.MergedVariableForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.fpMergedVariables)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpMergedVariables_Sheet)).EndInit();
            this.mnuApplyToAll.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
