namespace BRASATEC.Desktop.WinForms.Data.Cbc
{
    partial class SingleCSVFileView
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblDataFile = new System.Windows.Forms.Label();
            this.browserDataFile = new BRASATEC.Desktop.WinForms.Application.FileBrowser();
            this.groupDataInfo = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this.lblNoneType = new System.Windows.Forms.Label();
            this.lblResponseType = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.groupDataInfo.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblDataFile
            // 
            this.lblDataFile.AutoSize = true;
            this.lblDataFile.Location = new System.Drawing.Point(5, 0);
            this.lblDataFile.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblDataFile.Name = "lblDataFile";
            this.lblDataFile.Size = new System.Drawing.Size(82, 25);
            this.lblDataFile.TabIndex = 2;
            this.lblDataFile.Text = "Data file";
            // 
            // browserDataFile
            // 
            this.browserDataFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browserDataFile.BrowseButtonText = "Browse...";
            this.browserDataFile.BrowseDialogTitle = "Select data file";
            this.browserDataFile.DefaultFolder = "";
            this.browserDataFile.ErrorColor = System.Drawing.Color.Red;
            this.browserDataFile.FileFilter = "";
            this.browserDataFile.FileMustExist = true;
            this.browserDataFile.FileName = "";
            this.browserDataFile.FileNotFoundText = "The file does not exist.";
            this.browserDataFile.InvalidCharactersText = "The filename has invalid characters (.";
            this.browserDataFile.InvalidExtensionText = "The file does not have a correct extension.";
            this.browserDataFile.Location = new System.Drawing.Point(9, 34);
            this.browserDataFile.Margin = new System.Windows.Forms.Padding(9, 9, 9, 9);
            this.browserDataFile.Name = "browserDataFile";
            this.browserDataFile.Size = new System.Drawing.Size(982, 52);
            this.browserDataFile.TabIndex = 3;
            this.browserDataFile.TextColor = System.Drawing.SystemColors.WindowText;
            // 
            // groupDataInfo
            // 
            this.groupDataInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupDataInfo.BackColor = System.Drawing.SystemColors.Window;
            this.groupDataInfo.Controls.Add(this.lblNoneType);
            this.groupDataInfo.Controls.Add(this.lblResponseType);
            this.groupDataInfo.Location = new System.Drawing.Point(5, 100);
            this.groupDataInfo.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.groupDataInfo.Name = "groupDataInfo";
            this.groupDataInfo.Padding = new System.Windows.Forms.Padding(0, 12, 0, 0);
            this.groupDataInfo.ShowClose = false;
            this.groupDataInfo.Size = new System.Drawing.Size(990, 595);
            this.groupDataInfo.TabIndex = 9;
            this.groupDataInfo.TabStop = false;
            this.groupDataInfo.Text = "Data file information";
            // 
            // lblNoneType
            // 
            this.lblNoneType.AutoSize = true;
            this.lblNoneType.Location = new System.Drawing.Point(5, 93);
            this.lblNoneType.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblNoneType.Name = "lblNoneType";
            this.lblNoneType.Size = new System.Drawing.Size(350, 25);
            this.lblNoneType.TabIndex = 12;
            this.lblNoneType.Text = "None option information is not available";
            // 
            // lblResponseType
            // 
            this.lblResponseType.AutoSize = true;
            this.lblResponseType.Location = new System.Drawing.Point(5, 46);
            this.lblResponseType.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblResponseType.Name = "lblResponseType";
            this.lblResponseType.Size = new System.Drawing.Size(375, 25);
            this.lblResponseType.TabIndex = 11;
            this.lblResponseType.Text = "Response type information is not available";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.lblDataFile, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupDataInfo, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.browserDataFile, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1000, 700);
            this.tableLayoutPanel1.TabIndex = 10;
            // 
            // SingleCSVFileView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(168F, 168F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "SingleCSVFileView";
            this.Size = new System.Drawing.Size(1000, 700);
            this.groupDataInfo.ResumeLayout(false);
            this.groupDataInfo.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblDataFile;
        private BRASATEC.Desktop.WinForms.Application.FileBrowser browserDataFile;
        private BRASATEC.Desktop.WinForms.Core.GroupPanel groupDataInfo;
        private System.Windows.Forms.Label lblNoneType;
        private System.Windows.Forms.Label lblResponseType;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
