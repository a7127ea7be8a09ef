namespace BRASATEC.ZaldeVia.Forms
{
    partial class dlgCBCInteractionSearchTool
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgCBCInteractionSearchTool));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tools = new System.Windows.Forms.ToolStrip();
            this.tsbtRun = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtConfidence = new System.Windows.Forms.ToolStripDropDownButton();
            this.menuItem90 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem95 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem99 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemNoCutoff = new System.Windows.Forms.ToolStripMenuItem();
            this.tabsMain = new BRASATEC.Forms.Controls.TabStrip();
            this.tabSearch = new BRASATEC.Forms.Controls.TabStripItem();
            this.gridSummary = new BRASATEC.Forms.Controls.DataGridView();
            this.colRun = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colParameters = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLogLikelihood = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colChiSquare = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPctCert = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabChart = new BRASATEC.Forms.Controls.TabStripItem();
            this.gridCharts = new BRASATEC.Forms.Controls.DataGridView();
            this.tabRun = new BRASATEC.Forms.Controls.TabStripItem();
            this.splitRuns = new System.Windows.Forms.SplitContainer();
            this.lbRuns = new System.Windows.Forms.ListBox();
            this.gridReport = new BRASATEC.Forms.Controls.Analysis.ReportGrid();
            this.worker = new System.ComponentModel.BackgroundWorker();
            this.cmdOpenOutputFolder = new System.Windows.Forms.Button();
            this.cmdClose = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panelProgress = new System.Windows.Forms.Panel();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.lblProgress = new System.Windows.Forms.Label();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tools.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabsMain)).BeginInit();
            this.tabsMain.SuspendLayout();
            this.tabSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridSummary)).BeginInit();
            this.tabChart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCharts)).BeginInit();
            this.tabRun.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitRuns)).BeginInit();
            this.splitRuns.Panel1.SuspendLayout();
            this.splitRuns.Panel2.SuspendLayout();
            this.splitRuns.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelProgress.SuspendLayout();
            this.SuspendLayout();
            // 
            // tools
            // 
            this.tools.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtRun,
            this.toolStripSeparator1,
            this.tsbtConfidence});
            this.tools.Location = new System.Drawing.Point(0, 0);
            this.tools.Name = "tools";
            this.tools.Size = new System.Drawing.Size(1147, 25);
            this.tools.TabIndex = 9;
            this.tools.Text = "toolStrip1";
            this.tools.Visible = false;
            // 
            // tsbtRun
            // 
            this.tsbtRun.Image = ((System.Drawing.Image)(resources.GetObject("tsbtRun.Image")));
            this.tsbtRun.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtRun.Name = "tsbtRun";
            this.tsbtRun.Size = new System.Drawing.Size(86, 22);
            this.tsbtRun.Text = "Run Search";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbtConfidence
            // 
            this.tsbtConfidence.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem90,
            this.menuItem95,
            this.menuItem99,
            this.menuItemNoCutoff});
            this.tsbtConfidence.Image = ((System.Drawing.Image)(resources.GetObject("tsbtConfidence.Image")));
            this.tsbtConfidence.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtConfidence.Name = "tsbtConfidence";
            this.tsbtConfidence.Size = new System.Drawing.Size(97, 22);
            this.tsbtConfidence.Text = "Confidence";
            // 
            // menuItem90
            // 
            this.menuItem90.CheckOnClick = true;
            this.menuItem90.Name = "menuItem90";
            this.menuItem90.Size = new System.Drawing.Size(103, 22);
            this.menuItem90.Text = "90%";
            // 
            // menuItem95
            // 
            this.menuItem95.Checked = true;
            this.menuItem95.CheckOnClick = true;
            this.menuItem95.CheckState = System.Windows.Forms.CheckState.Checked;
            this.menuItem95.Name = "menuItem95";
            this.menuItem95.Size = new System.Drawing.Size(103, 22);
            this.menuItem95.Text = "95%";
            // 
            // menuItem99
            // 
            this.menuItem99.CheckOnClick = true;
            this.menuItem99.Name = "menuItem99";
            this.menuItem99.Size = new System.Drawing.Size(103, 22);
            this.menuItem99.Text = "99%";
            // 
            // menuItemNoCutoff
            // 
            this.menuItemNoCutoff.Name = "menuItemNoCutoff";
            this.menuItemNoCutoff.Size = new System.Drawing.Size(103, 22);
            this.menuItemNoCutoff.Text = "None";
            // 
            // tabsMain
            // 
            this.tabsMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabsMain.Items.AddRange(new BRASATEC.Forms.Controls.TabStripItem[] {
            this.tabSearch,
            this.tabChart,
            this.tabRun});
            this.tabsMain.Location = new System.Drawing.Point(0, 0);
            this.tabsMain.Name = "tabsMain";
            this.tabsMain.ShowOverflowGlyph = BRASATEC.Forms.Controls.TabStrip.ShowOverflowGlyphOptions.Never;
            this.tabsMain.Size = new System.Drawing.Size(1019, 528);
            this.tabsMain.TabBackColor = System.Drawing.SystemColors.Window;
            this.tabsMain.TabIndex = 10;
            this.tabsMain.Text = "tabStrip1";
            this.tabsMain.SelectedItemChanged += new System.EventHandler(this.tabsMain_SelectedItemChanged);
            // 
            // tabSearch
            // 
            this.tabSearch.Controls.Add(this.gridSummary);
            this.tabSearch.Name = "tabSearch";
            this.tabSearch.Size = new System.Drawing.Size(1017, 507);
            this.tabSearch.TabIndex = 1;
            this.tabSearch.Title = "Search Summary";
            // 
            // gridSummary
            // 
            this.gridSummary.AllowUserToAddRows = false;
            this.gridSummary.AllowUserToDeleteRows = false;
            this.gridSummary.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridSummary.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.gridSummary.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridSummary.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colRun,
            this.colParameters,
            this.colLogLikelihood,
            this.colChiSquare,
            this.colPValue,
            this.colPctCert});
            this.gridSummary.GridColor = System.Drawing.SystemColors.Control;
            this.gridSummary.Location = new System.Drawing.Point(0, 0);
            this.gridSummary.Name = "gridSummary";
            this.gridSummary.ReadOnly = true;
            this.gridSummary.RowHeadersVisible = false;
            this.gridSummary.ShowEditingIcon = false;
            this.gridSummary.ShowRowNumbers = false;
            this.gridSummary.Size = new System.Drawing.Size(1017, 507);
            this.gridSummary.TabIndex = 1;
            this.gridSummary.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.gridSummary_SortCompare);
            // 
            // colRun
            // 
            this.colRun.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colRun.HeaderText = "Run";
            this.colRun.Name = "colRun";
            this.colRun.ReadOnly = true;
            // 
            // colParameters
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.colParameters.DefaultCellStyle = dataGridViewCellStyle1;
            this.colParameters.HeaderText = "Parameters in Model";
            this.colParameters.Name = "colParameters";
            this.colParameters.ReadOnly = true;
            this.colParameters.Width = 150;
            // 
            // colLogLikelihood
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.Format = "F2";
            dataGridViewCellStyle2.NullValue = "---";
            this.colLogLikelihood.DefaultCellStyle = dataGridViewCellStyle2;
            this.colLogLikelihood.HeaderText = "Log-Likelihood Fit";
            this.colLogLikelihood.Name = "colLogLikelihood";
            this.colLogLikelihood.ReadOnly = true;
            this.colLogLikelihood.Width = 150;
            // 
            // colChiSquare
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle3.Format = "F5";
            dataGridViewCellStyle3.NullValue = "---";
            this.colChiSquare.DefaultCellStyle = dataGridViewCellStyle3;
            this.colChiSquare.HeaderText = "Chi Square Value";
            this.colChiSquare.Name = "colChiSquare";
            this.colChiSquare.ReadOnly = true;
            this.colChiSquare.Width = 150;
            // 
            // colPValue
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle4.Format = "F5";
            dataGridViewCellStyle4.NullValue = "---";
            this.colPValue.DefaultCellStyle = dataGridViewCellStyle4;
            this.colPValue.HeaderText = "2LL P-Value for Interaction Effect";
            this.colPValue.Name = "colPValue";
            this.colPValue.ReadOnly = true;
            this.colPValue.Width = 150;
            // 
            // colPctCert
            // 
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle5.Format = "P2";
            dataGridViewCellStyle5.NullValue = "---";
            this.colPctCert.DefaultCellStyle = dataGridViewCellStyle5;
            this.colPctCert.HeaderText = "Gain in Pct. Cert. over Main Effects";
            this.colPctCert.Name = "colPctCert";
            this.colPctCert.ReadOnly = true;
            this.colPctCert.Width = 125;
            // 
            // tabChart
            // 
            this.tabChart.Controls.Add(this.gridCharts);
            this.tabChart.Name = "tabChart";
            this.tabChart.Size = new System.Drawing.Size(1150, 626);
            this.tabChart.TabIndex = 2;
            this.tabChart.Title = "Charts";
            // 
            // gridCharts
            // 
            this.gridCharts.AllowUserToAddRows = false;
            this.gridCharts.AllowUserToDeleteRows = false;
            this.gridCharts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridCharts.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.gridCharts.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridCharts.ColumnHeadersVisible = false;
            this.gridCharts.GridColor = System.Drawing.SystemColors.Control;
            this.gridCharts.Location = new System.Drawing.Point(0, 0);
            this.gridCharts.Name = "gridCharts";
            this.gridCharts.ReadOnly = true;
            this.gridCharts.RowHeadersVisible = false;
            this.gridCharts.ShowRowNumbers = false;
            this.gridCharts.Size = new System.Drawing.Size(1150, 626);
            this.gridCharts.TabIndex = 1;
            // 
            // tabRun
            // 
            this.tabRun.Controls.Add(this.splitRuns);
            this.tabRun.Name = "tabRun";
            this.tabRun.Size = new System.Drawing.Size(977, 507);
            this.tabRun.TabIndex = 3;
            this.tabRun.Title = "Runs";
            // 
            // splitRuns
            // 
            this.splitRuns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitRuns.Location = new System.Drawing.Point(0, 0);
            this.splitRuns.Name = "splitRuns";
            // 
            // splitRuns.Panel1
            // 
            this.splitRuns.Panel1.Controls.Add(this.lbRuns);
            // 
            // splitRuns.Panel2
            // 
            this.splitRuns.Panel2.Controls.Add(this.gridReport);
            this.splitRuns.Size = new System.Drawing.Size(977, 507);
            this.splitRuns.SplitterDistance = 321;
            this.splitRuns.TabIndex = 6;
            // 
            // lbRuns
            // 
            this.lbRuns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbRuns.FormattingEnabled = true;
            this.lbRuns.IntegralHeight = false;
            this.lbRuns.Location = new System.Drawing.Point(0, 0);
            this.lbRuns.Name = "lbRuns";
            this.lbRuns.Size = new System.Drawing.Size(321, 507);
            this.lbRuns.TabIndex = 0;
            this.lbRuns.SelectedIndexChanged += new System.EventHandler(this.lbRuns_SelectedIndexChanged);
            // 
            // gridReport
            // 
            this.gridReport.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.gridReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridReport.Location = new System.Drawing.Point(0, 0);
            this.gridReport.Name = "gridReport";
            this.gridReport.Size = new System.Drawing.Size(652, 507);
            this.gridReport.TabIndex = 0;
            // 
            // worker
            // 
            this.worker.WorkerSupportsCancellation = true;
            this.worker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.worker_DoWork);
            this.worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);
            // 
            // cmdOpenOutputFolder
            // 
            this.cmdOpenOutputFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOpenOutputFolder.Image = global::LighthouseStudio.Core.Properties.Resources.folder_open_16;
            this.cmdOpenOutputFolder.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdOpenOutputFolder.Location = new System.Drawing.Point(760, 3);
            this.cmdOpenOutputFolder.Name = "cmdOpenOutputFolder";
            this.cmdOpenOutputFolder.Size = new System.Drawing.Size(160, 28);
            this.cmdOpenOutputFolder.TabIndex = 1;
            this.cmdOpenOutputFolder.Text = "Open Output Folder...";
            this.cmdOpenOutputFolder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdOpenOutputFolder.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.cmdOpenOutputFolder.UseVisualStyleBackColor = true;
            this.cmdOpenOutputFolder.Click += new System.EventHandler(this.cmdOpenOutputFolder_Click);
            // 
            // cmdClose
            // 
            this.cmdClose.Location = new System.Drawing.Point(926, 3);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(75, 28);
            this.cmdClose.TabIndex = 0;
            this.cmdClose.Text = "Close";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 220F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 96F));
            this.tableLayoutPanel1.Controls.Add(this.cmdClose, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.cmdOpenOutputFolder, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.panelProgress, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 531);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1019, 40);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // panelProgress
            // 
            this.panelProgress.Controls.Add(this.progressBar);
            this.panelProgress.Controls.Add(this.lblProgress);
            this.panelProgress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelProgress.Location = new System.Drawing.Point(3, 3);
            this.panelProgress.Name = "panelProgress";
            this.panelProgress.Size = new System.Drawing.Size(697, 34);
            this.panelProgress.TabIndex = 2;
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(503, 5);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(191, 23);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 1;
            // 
            // lblProgress
            // 
            this.lblProgress.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblProgress.Location = new System.Drawing.Point(0, 5);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(480, 23);
            this.lblProgress.TabIndex = 0;
            this.lblProgress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn1.HeaderText = "Run";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle6;
            this.dataGridViewTextBoxColumn2.HeaderText = "Parameters in Model";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.Width = 150;
            // 
            // dataGridViewTextBoxColumn3
            // 
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle7.Format = "F2";
            dataGridViewCellStyle7.NullValue = "---";
            this.dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle7;
            this.dataGridViewTextBoxColumn3.HeaderText = "Log-Likelihood Fit";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            this.dataGridViewTextBoxColumn3.Width = 150;
            // 
            // dataGridViewTextBoxColumn4
            // 
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle8.Format = "F5";
            dataGridViewCellStyle8.NullValue = "---";
            this.dataGridViewTextBoxColumn4.DefaultCellStyle = dataGridViewCellStyle8;
            this.dataGridViewTextBoxColumn4.HeaderText = "Chi Square Value";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            this.dataGridViewTextBoxColumn4.Width = 150;
            // 
            // dataGridViewTextBoxColumn5
            // 
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle9.Format = "F5";
            dataGridViewCellStyle9.NullValue = "---";
            this.dataGridViewTextBoxColumn5.DefaultCellStyle = dataGridViewCellStyle9;
            this.dataGridViewTextBoxColumn5.HeaderText = "2LL P-Value for Interaction Effect";
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            this.dataGridViewTextBoxColumn5.Width = 150;
            // 
            // dataGridViewTextBoxColumn6
            // 
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle10.Format = "P2";
            dataGridViewCellStyle10.NullValue = "---";
            this.dataGridViewTextBoxColumn6.DefaultCellStyle = dataGridViewCellStyle10;
            this.dataGridViewTextBoxColumn6.HeaderText = "Gain in Pct. Cert. over Main Effects";
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ReadOnly = true;
            this.dataGridViewTextBoxColumn6.Width = 125;
            // 
            // dlgCBCInteractionSearchTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1019, 571);
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.tabsMain);
            this.Controls.Add(this.tools);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(850, 610);
            this.Name = "dlgCBCInteractionSearchTool";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Interaction Search";
            this.Load += new System.EventHandler(this.dlgInteractionSearchTool_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.dlgInteractionSearchTool_HelpRequested);
            this.tools.ResumeLayout(false);
            this.tools.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabsMain)).EndInit();
            this.tabsMain.ResumeLayout(false);
            this.tabSearch.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridSummary)).EndInit();
            this.tabChart.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridCharts)).EndInit();
            this.tabRun.ResumeLayout(false);
            this.splitRuns.Panel1.ResumeLayout(false);
            this.splitRuns.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitRuns)).EndInit();
            this.splitRuns.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panelProgress.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolStrip tools;
        private System.Windows.Forms.ToolStripButton tsbtRun;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripDropDownButton tsbtConfidence;
        private System.Windows.Forms.ToolStripMenuItem menuItem90;
        private System.Windows.Forms.ToolStripMenuItem menuItem95;
        private System.Windows.Forms.ToolStripMenuItem menuItem99;
        private System.Windows.Forms.ToolStripMenuItem menuItemNoCutoff;
        private BRASATEC.Forms.Controls.TabStrip tabsMain;
        private BRASATEC.Forms.Controls.TabStripItem tabSearch;
        private BRASATEC.Forms.Controls.DataGridView gridSummary;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRun;
        private System.Windows.Forms.DataGridViewTextBoxColumn colParameters;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLogLikelihood;
        private System.Windows.Forms.DataGridViewTextBoxColumn colChiSquare;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPctCert;
        private BRASATEC.Forms.Controls.TabStripItem tabChart;
        private BRASATEC.Forms.Controls.DataGridView gridCharts;
        private BRASATEC.Forms.Controls.TabStripItem tabRun;
        private System.Windows.Forms.SplitContainer splitRuns;
        private System.Windows.Forms.ListBox lbRuns;
        private BRASATEC.Forms.Controls.Analysis.ReportGrid gridReport;
        private System.ComponentModel.BackgroundWorker worker;
        private System.Windows.Forms.Button cmdOpenOutputFolder;
        private System.Windows.Forms.Button cmdClose;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.Panel panelProgress;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label lblProgress;
    }
}
