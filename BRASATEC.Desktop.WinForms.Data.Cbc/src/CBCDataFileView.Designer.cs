namespace BRASATEC.Desktop.WinForms.Data.Cbc
{
    partial class CBCDataFileView
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.rdLegacyCho = new System.Windows.Forms.RadioButton();
            this.rdSingleCSV = new System.Windows.Forms.RadioButton();
            this.rdDualCSV = new System.Windows.Forms.RadioButton();
            this.lblLayout = new System.Windows.Forms.Label();
            this.menuData = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuDataBrowse = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDataEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDataSummary = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDataExtract = new System.Windows.Forms.ToolStripMenuItem();
            this.lblDataFile = new System.Windows.Forms.Label();
            this.lblResponseFile = new System.Windows.Forms.Label();
            this.menuResponse = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuResponseBrowse = new System.Windows.Forms.ToolStripMenuItem();
            this.menuResponseEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.groupDataInfo = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this.browserDataFile = new BRASATEC.Desktop.WinForms.Application.FileBrowser();
            this.browserResponseFile = new BRASATEC.Desktop.WinForms.Application.FileBrowser();
            this.cbNoneOption = new System.Windows.Forms.ComboBox();
            this.lblNoneType = new System.Windows.Forms.Label();
            this.lblResponseType = new System.Windows.Forms.Label();
            this.cbResponseType = new System.Windows.Forms.ComboBox();
            this.menuData.SuspendLayout();
            this.menuResponse.SuspendLayout();
            this.groupDataInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // rdLegacyCho
            // 
            this.rdLegacyCho.AutoSize = true;
            this.rdLegacyCho.Location = new System.Drawing.Point(6, 16);
            this.rdLegacyCho.Margin = new System.Windows.Forms.Padding(15, 3, 15, 0);
            this.rdLegacyCho.Name = "rdLegacyCho";
            this.rdLegacyCho.Size = new System.Drawing.Size(154, 17);
            this.rdLegacyCho.TabIndex = 0;
            this.rdLegacyCho.TabStop = true;
            this.rdLegacyCho.Text = "Legacy CHO/CHS layout";
            this.rdLegacyCho.UseVisualStyleBackColor = true;
            this.rdLegacyCho.CheckedChanged += new System.EventHandler(this.LegacyCho_CheckedChanged);
            // 
            // rdSingleCSV
            // 
            this.rdSingleCSV.AutoSize = true;
            this.rdSingleCSV.Location = new System.Drawing.Point(6, 36);
            this.rdSingleCSV.Margin = new System.Windows.Forms.Padding(3, 3, 15, 0);
            this.rdSingleCSV.Name = "rdSingleCSV";
            this.rdSingleCSV.Size = new System.Drawing.Size(129, 17);
            this.rdSingleCSV.TabIndex = 1;
            this.rdSingleCSV.TabStop = true;
            this.rdSingleCSV.Text = "CSV layout (single file)";
            this.rdSingleCSV.UseVisualStyleBackColor = true;
            this.rdSingleCSV.CheckedChanged += new System.EventHandler(this.SingleCSV_CheckedChanged);
            // 
            // rdDualCSV
            // 
            this.rdDualCSV.AutoSize = true;
            this.rdDualCSV.Location = new System.Drawing.Point(6, 56);
            this.rdDualCSV.Name = "rdDualCSV";
            this.rdDualCSV.Size = new System.Drawing.Size(193, 17);
            this.rdDualCSV.TabIndex = 2;
            this.rdDualCSV.TabStop = true;
            this.rdDualCSV.Text = "CSV layout (design & response files)";
            this.rdDualCSV.UseMnemonic = false;
            this.rdDualCSV.UseVisualStyleBackColor = true;
            this.rdDualCSV.CheckedChanged += new System.EventHandler(this.DualCSV_CheckedChanged);
            // 
            // lblLayout
            // 
            this.lblLayout.AutoSize = true;
            this.lblLayout.Location = new System.Drawing.Point(0, 0);
            this.lblLayout.Name = "lblLayout";
            this.lblLayout.Size = new System.Drawing.Size(65, 13);
            this.lblLayout.TabIndex = 3;
            this.lblLayout.Text = "Data format:";
            // 
            // menuData
            // 
            this.menuData.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuDataBrowse,
            this.menuDataEdit,
            this.menuDataSummary,
            this.menuDataExtract});
            this.menuData.Name = "menuData";
            this.menuData.Size = new System.Drawing.Size(237, 92);
            // 
            // menuDataBrowse
            // 
            this.menuDataBrowse.Name = "menuDataBrowse";
            this.menuDataBrowse.Size = new System.Drawing.Size(236, 22);
            this.menuDataBrowse.Text = "&Browse...";
            this.menuDataBrowse.Click += new System.EventHandler(this.MenuDataBrowse_Click);
            // 
            // menuDataEdit
            // 
            this.menuDataEdit.Name = "menuDataEdit";
            this.menuDataEdit.Size = new System.Drawing.Size(236, 22);
            this.menuDataEdit.Text = "&View/Edit...";
            this.menuDataEdit.Click += new System.EventHandler(this.MenuDataEdit_Click);
            // 
            // menuDataSummary
            // 
            this.menuDataSummary.Name = "menuDataSummary";
            this.menuDataSummary.Size = new System.Drawing.Size(236, 22);
            this.menuDataSummary.Text = "&Summary...";
            this.menuDataSummary.Click += new System.EventHandler(this.MenuDataSummary_Click);
            // 
            // menuDataExtract
            // 
            this.menuDataExtract.Name = "menuDataExtract";
            this.menuDataExtract.Size = new System.Drawing.Size(236, 22);
            this.menuDataExtract.Text = "&Extract Demographics to CSV...";
            this.menuDataExtract.Click += new System.EventHandler(this.MenuDataExtract_Click);
            // 
            // lblDataFile
            // 
            this.lblDataFile.AutoSize = true;
            this.lblDataFile.Location = new System.Drawing.Point(0, 83);
            this.lblDataFile.Name = "lblDataFile";
            this.lblDataFile.Size = new System.Drawing.Size(46, 13);
            this.lblDataFile.TabIndex = 5;
            this.lblDataFile.Text = "Data file";
            // 
            // lblResponseFile
            // 
            this.lblResponseFile.AutoSize = true;
            this.lblResponseFile.Location = new System.Drawing.Point(0, 122);
            this.lblResponseFile.Name = "lblResponseFile";
            this.lblResponseFile.Size = new System.Drawing.Size(71, 13);
            this.lblResponseFile.TabIndex = 7;
            this.lblResponseFile.Text = "Response file";
            // 
            // menuResponse
            // 
            this.menuResponse.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuResponseBrowse,
            this.menuResponseEdit});
            this.menuResponse.Name = "menuAction";
            this.menuResponse.Size = new System.Drawing.Size(134, 48);
            // 
            // menuResponseBrowse
            // 
            this.menuResponseBrowse.Name = "menuResponseBrowse";
            this.menuResponseBrowse.Size = new System.Drawing.Size(133, 22);
            this.menuResponseBrowse.Text = "&Browse...";
            this.menuResponseBrowse.Click += new System.EventHandler(this.MenuResponseBrowse_Click);
            // 
            // menuResponseEdit
            // 
            this.menuResponseEdit.Name = "menuResponseEdit";
            this.menuResponseEdit.Size = new System.Drawing.Size(133, 22);
            this.menuResponseEdit.Text = "&View/Edit...";
            this.menuResponseEdit.Click += new System.EventHandler(this.MenuResponseEdit_Click);
            // 
            // groupDataInfo
            // 
            this.groupDataInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupDataInfo.BackColor = System.Drawing.SystemColors.Window;
            this.groupDataInfo.Controls.Add(this.cbNoneOption);
            this.groupDataInfo.Controls.Add(this.lblNoneType);
            this.groupDataInfo.Controls.Add(this.lblResponseType);
            this.groupDataInfo.Controls.Add(this.cbResponseType);
            this.groupDataInfo.Location = new System.Drawing.Point(0, 165);
            this.groupDataInfo.Name = "groupDataInfo";
            this.groupDataInfo.ShowClose = false;
            this.groupDataInfo.Size = new System.Drawing.Size(600, 80);
            this.groupDataInfo.TabIndex = 9;
            this.groupDataInfo.TabStop = false;
            this.groupDataInfo.Text = "Additional data file information";
            // 
            // browserDataFile
            // 
            this.browserDataFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browserDataFile.BrowseButtonText = "Browse...";
            this.browserDataFile.BrowseDialogTitle = "Select data file";
            this.browserDataFile.ContextMenuStrip = this.menuData;
            this.browserDataFile.DefaultFolder = "";
            this.browserDataFile.ErrorColor = System.Drawing.Color.Red;
            this.browserDataFile.FileFilter = "";
            this.browserDataFile.FileMustExist = true;
            this.browserDataFile.FileName = "";
            this.browserDataFile.FileNotFoundText = "The file does not exist.";
            this.browserDataFile.InvalidCharactersText = "The filename has invalid characters (.";
            this.browserDataFile.InvalidExtensionText = "The file does not have a correct extension.";
            this.browserDataFile.Location = new System.Drawing.Point(0, 96);
            this.browserDataFile.Margin = new System.Windows.Forms.Padding(0);
            this.browserDataFile.Name = "browserDataFile";
            this.browserDataFile.ShowContextMenuSplit = true;
            this.browserDataFile.Size = new System.Drawing.Size(600, 20);
            this.browserDataFile.TabIndex = 4;
            this.browserDataFile.TextColor = System.Drawing.SystemColors.WindowText;
            this.browserDataFile.FileNameChanged += new System.Action<string>(this.BrowserDataFile_FileNameChanged);
            // 
            // browserResponseFile
            // 
            this.browserResponseFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browserResponseFile.BrowseButtonText = "Browse...";
            this.browserResponseFile.BrowseDialogTitle = "Select response file";
            this.browserResponseFile.ContextMenuStrip = this.menuResponse;
            this.browserResponseFile.DefaultFolder = "";
            this.browserResponseFile.ErrorColor = System.Drawing.Color.Red;
            this.browserResponseFile.FileFilter = "CSV Files (*.csv)|*.csv";
            this.browserResponseFile.FileMustExist = true;
            this.browserResponseFile.FileName = "";
            this.browserResponseFile.FileNotFoundText = "The file does not exist.";
            this.browserResponseFile.InvalidCharactersText = "The filename has invalid characters (.";
            this.browserResponseFile.InvalidExtensionText = "The file does not have a correct extension.";
            this.browserResponseFile.Location = new System.Drawing.Point(0, 138);
            this.browserResponseFile.Name = "browserResponseFile";
            this.browserResponseFile.ShowContextMenuSplit = true;
            this.browserResponseFile.Size = new System.Drawing.Size(600, 20);
            this.browserResponseFile.TabIndex = 6;
            this.browserResponseFile.TextColor = System.Drawing.SystemColors.WindowText;
            this.browserResponseFile.FileNameChanged += new System.Action<string>(this.BrowserResponseFile_FileNameChanged);
            // 
            // cbNoneOption
            // 
            this.cbNoneOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbNoneOption.FormattingEnabled = true;
            this.cbNoneOption.Items.AddRange(new object[] {
            "A 'none' option is not included",
            "A 'none' option is included",
            "A 'dual response none' option is included"});
            this.cbNoneOption.Location = new System.Drawing.Point(91, 50);
            this.cbNoneOption.Name = "cbNoneOption";
            this.cbNoneOption.Size = new System.Drawing.Size(300, 21);
            this.cbNoneOption.TabIndex = 17;
            this.cbNoneOption.SelectedIndexChanged += new System.EventHandler(this.NoneOption_SelectedIndexChanged);
            // 
            // lblNoneType
            // 
            this.lblNoneType.AutoSize = true;
            this.lblNoneType.Location = new System.Drawing.Point(3, 53);
            this.lblNoneType.Name = "lblNoneType";
            this.lblNoneType.Size = new System.Drawing.Size(67, 13);
            this.lblNoneType.TabIndex = 16;
            this.lblNoneType.Text = "None Option";
            // 
            // lblResponseType
            // 
            this.lblResponseType.AutoSize = true;
            this.lblResponseType.Location = new System.Drawing.Point(3, 26);
            this.lblResponseType.Name = "lblResponseType";
            this.lblResponseType.Size = new System.Drawing.Size(82, 13);
            this.lblResponseType.TabIndex = 15;
            this.lblResponseType.Text = "Response Type";
            // 
            // cbResponseType
            // 
            this.cbResponseType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbResponseType.FormattingEnabled = true;
            this.cbResponseType.Items.AddRange(new object[] {
            "Discrete choice (single response per task)",
            "Chip allocation (response for each concept)",
            "Best/Worst (best and worst responses for each task)"});
            this.cbResponseType.Location = new System.Drawing.Point(91, 23);
            this.cbResponseType.Name = "cbResponseType";
            this.cbResponseType.Size = new System.Drawing.Size(300, 21);
            this.cbResponseType.TabIndex = 14;
            this.cbResponseType.SelectedIndexChanged += new System.EventHandler(this.ResponseType_SelectedIndexChanged);
            // 
            // CBCDataFileView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.groupDataInfo);
            this.Controls.Add(this.browserDataFile);
            this.Controls.Add(this.lblResponseFile);
            this.Controls.Add(this.browserResponseFile);
            this.Controls.Add(this.lblDataFile);
            this.Controls.Add(this.lblLayout);
            this.Controls.Add(this.rdDualCSV);
            this.Controls.Add(this.rdSingleCSV);
            this.Controls.Add(this.rdLegacyCho);
            this.Name = "CBCDataFileView";
            this.Size = new System.Drawing.Size(600, 245);
            this.menuData.ResumeLayout(false);
            this.menuResponse.ResumeLayout(false);
            this.groupDataInfo.ResumeLayout(false);
            this.groupDataInfo.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.RadioButton rdLegacyCho;
        private System.Windows.Forms.RadioButton rdSingleCSV;
        private System.Windows.Forms.RadioButton rdDualCSV;
        private System.Windows.Forms.Label lblLayout;
        private BRASATEC.Desktop.WinForms.Application.FileBrowser browserDataFile;
        private System.Windows.Forms.Label lblDataFile;
        private System.Windows.Forms.Label lblResponseFile;
        private BRASATEC.Desktop.WinForms.Application.FileBrowser browserResponseFile;
        private System.Windows.Forms.ContextMenuStrip menuData;
        private System.Windows.Forms.ToolStripMenuItem menuDataBrowse;
        private System.Windows.Forms.ToolStripMenuItem menuDataEdit;
        private System.Windows.Forms.ToolStripMenuItem menuDataSummary;
        private System.Windows.Forms.ContextMenuStrip menuResponse;
        private System.Windows.Forms.ToolStripMenuItem menuResponseBrowse;
        private System.Windows.Forms.ToolStripMenuItem menuResponseEdit;
        private BRASATEC.Desktop.WinForms.Core.GroupPanel groupDataInfo;
        private System.Windows.Forms.ToolStripMenuItem menuDataExtract;
        private System.Windows.Forms.ComboBox cbNoneOption;
        private System.Windows.Forms.Label lblNoneType;
        private System.Windows.Forms.Label lblResponseType;
        private System.Windows.Forms.ComboBox cbResponseType;
    }
}
