namespace BRASATEC.Desktop.WinForms.Data.Cbc {
    partial class TaskFilterView {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.lblTaskListInfo = new System.Windows.Forms.Label();
            this.linkRefresh = new System.Windows.Forms.LinkLabel();
            this.gridTaskList = new BRASATEC.Desktop.WinForms.Core.DataGridView();
            this.colInclude = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colLabel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.gridTaskList)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTaskListInfo
            // 
            this.lblTaskListInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTaskListInfo.Location = new System.Drawing.Point(5, 0);
            this.lblTaskListInfo.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblTaskListInfo.Name = "lblTaskListInfo";
            this.lblTaskListInfo.Size = new System.Drawing.Size(881, 49);
            this.lblTaskListInfo.TabIndex = 6;
            this.lblTaskListInfo.Text = "This list contains information about the choice tasks available in the study.  Un" +
    "check any tasks that should not be used in analysis.  Holdout tasks are not incl" +
    "uded by default.";
            // 
            // linkRefresh
            // 
            this.linkRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.linkRefresh.Location = new System.Drawing.Point(896, 0);
            this.linkRefresh.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.linkRefresh.Name = "linkRefresh";
            this.linkRefresh.Padding = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.linkRefresh.Size = new System.Drawing.Size(149, 49);
            this.linkRefresh.TabIndex = 7;
            this.linkRefresh.TabStop = true;
            this.linkRefresh.Text = "Refresh List";
            this.linkRefresh.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.linkRefresh.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.Refresh_LinkClicked);
            // 
            // gridTaskList
            // 
            this.gridTaskList.AllowUserToAddRows = false;
            this.gridTaskList.AllowUserToDeleteRows = false;
            this.gridTaskList.AllowUserToResizeRows = false;
            this.gridTaskList.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.gridTaskList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridTaskList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colInclude,
            this.colLabel,
            this.colType});
            this.tableLayoutPanel1.SetColumnSpan(this.gridTaskList, 2);
            this.gridTaskList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridTaskList.GridColor = System.Drawing.SystemColors.Control;
            this.gridTaskList.Location = new System.Drawing.Point(5, 54);
            this.gridTaskList.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.gridTaskList.Name = "gridTaskList";
            this.gridTaskList.RowHeadersVisible = false;
            this.gridTaskList.RowHeadersWidth = 72;
            this.gridTaskList.ShowRowNumbers = false;
            this.gridTaskList.Size = new System.Drawing.Size(1040, 641);
            this.gridTaskList.TabIndex = 8;
            this.gridTaskList.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.TaskList_CellValueChanged);
            this.gridTaskList.CurrentCellDirtyStateChanged += new System.EventHandler(this.TaskList_CurrentCellDirtyStateChanged);
            // 
            // colInclude
            // 
            this.colInclude.HeaderText = "Include";
            this.colInclude.MinimumWidth = 9;
            this.colInclude.Name = "colInclude";
            this.colInclude.Width = 50;
            // 
            // colLabel
            // 
            this.colLabel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colLabel.HeaderText = "Label";
            this.colLabel.MinimumWidth = 9;
            this.colLabel.Name = "colLabel";
            // 
            // colType
            // 
            this.colType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.colType.HeaderText = "Type";
            this.colType.Items.AddRange(new object[] {
            "Random",
            "Fixed"});
            this.colType.MinimumWidth = 9;
            this.colType.Name = "colType";
            this.colType.Width = 175;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.lblTaskListInfo, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.gridTaskList, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.linkRefresh, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1050, 700);
            this.tableLayoutPanel1.TabIndex = 9;
            // 
            // TaskFilterView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(168F, 168F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.Name = "TaskFilterView";
            this.Size = new System.Drawing.Size(1050, 700);
            ((System.ComponentModel.ISupportInitialize)(this.gridTaskList)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Label lblTaskListInfo;
        private System.Windows.Forms.LinkLabel linkRefresh;
        private Core.DataGridView gridTaskList;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colInclude;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLabel;
        private System.Windows.Forms.DataGridViewComboBoxColumn colType;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
