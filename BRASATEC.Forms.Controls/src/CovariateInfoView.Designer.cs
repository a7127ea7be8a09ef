namespace BRASATEC.Forms.Controls
{
    partial class CovariateInfoView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.toolStripCovariates = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelRefresh = new System.Windows.Forms.ToolStripLabel();
            this.gridCovariates = new BRASATEC.Forms.Controls.DataGridView();
            this.colInclude = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colLabel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colTypeText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCategories = new BRASATEC.Forms.Controls.DataGridViewNumericTextBoxColumn();
            this.toolStripCovariates.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCovariates)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStripCovariates
            // 
            this.toolStripCovariates.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripCovariates.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelRefresh});
            this.toolStripCovariates.Location = new System.Drawing.Point(0, 0);
            this.toolStripCovariates.Name = "toolStripCovariates";
            this.toolStripCovariates.Size = new System.Drawing.Size(600, 25);
            this.toolStripCovariates.TabIndex = 0;
            this.toolStripCovariates.Text = "toolStrip1";
            // 
            // toolStripLabelRefresh
            // 
            this.toolStripLabelRefresh.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabelRefresh.IsLink = true;
            this.toolStripLabelRefresh.Name = "toolStripLabelRefresh";
            this.toolStripLabelRefresh.Size = new System.Drawing.Size(67, 22);
            this.toolStripLabelRefresh.Text = "Refresh List";
            this.toolStripLabelRefresh.Click += new System.EventHandler(this.toolStripLabelRefresh_Click);
            // 
            // gridCovariates
            // 
            this.gridCovariates.AllowUserToAddRows = false;
            this.gridCovariates.AllowUserToDeleteRows = false;
            this.gridCovariates.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.gridCovariates.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridCovariates.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colInclude,
            this.colLabel,
            this.colType,
            this.colTypeText,
            this.colCategories});
            this.gridCovariates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridCovariates.GridColor = System.Drawing.SystemColors.Control;
            this.gridCovariates.Location = new System.Drawing.Point(0, 25);
            this.gridCovariates.Name = "gridCovariates";
            this.gridCovariates.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.gridCovariates.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders;
            this.gridCovariates.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.gridCovariates.ShowEditingIcon = false;
            this.gridCovariates.Size = new System.Drawing.Size(600, 275);
            this.gridCovariates.TabIndex = 1;
            this.gridCovariates.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridCovariates_CellValueChanged);
            this.gridCovariates.CurrentCellDirtyStateChanged += new System.EventHandler(this.gridCovariates_CurrentCellDirtyStateChanged);
            // 
            // colInclude
            // 
            this.colInclude.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colInclude.HeaderText = "Include";
            this.colInclude.Name = "colInclude";
            this.colInclude.Width = 48;
            // 
            // colLabel
            // 
            this.colLabel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colLabel.HeaderText = "Label";
            this.colLabel.Name = "colLabel";
            // 
            // colType
            // 
            this.colType.AutoComplete = false;
            this.colType.FillWeight = 1F;
            this.colType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.colType.HeaderText = "Type";
            this.colType.Items.AddRange(new object[] {
            "Categorical",
            "Continuous"});
            this.colType.Name = "colType";
            this.colType.Width = 90;
            // 
            // colTypeText
            // 
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlDark;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.ControlDark;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.colTypeText.DefaultCellStyle = dataGridViewCellStyle1;
            this.colTypeText.FillWeight = 1F;
            this.colTypeText.HeaderText = "Type";
            this.colTypeText.Name = "colTypeText";
            this.colTypeText.ReadOnly = true;
            this.colTypeText.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colTypeText.Visible = false;
            this.colTypeText.Width = 90;
            // 
            // colCategories
            // 
            this.colCategories.AllowDecimal = false;
            this.colCategories.AllowNegative = false;
            this.colCategories.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.colCategories.FillWeight = 1F;
            this.colCategories.HeaderText = "Categories";
            this.colCategories.Locale = new System.Globalization.CultureInfo("en-US");
            this.colCategories.Name = "colCategories";
            this.colCategories.Width = 82;
            // 
            // CovariateInfoView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.gridCovariates);
            this.Controls.Add(this.toolStripCovariates);
            this.DoubleBuffered = true;
            this.Name = "CovariateInfoView";
            this.Size = new System.Drawing.Size(600, 300);
            this.toolStripCovariates.ResumeLayout(false);
            this.toolStripCovariates.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCovariates)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStripCovariates;
        private System.Windows.Forms.ToolStripLabel toolStripLabelRefresh;
        private BRASATEC.Forms.Controls.DataGridView gridCovariates;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colInclude;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLabel;
        private System.Windows.Forms.DataGridViewComboBoxColumn colType;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTypeText;
        private BRASATEC.Forms.Controls.DataGridViewNumericTextBoxColumn colCategories;
    }
}
