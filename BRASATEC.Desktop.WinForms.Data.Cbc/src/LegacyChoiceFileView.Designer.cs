namespace BRASATEC.Desktop.WinForms.Data.Cbc
{
    partial class LegacyChoiceFileView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LegacyChoiceFileView));
            this.lblDataFile = new System.Windows.Forms.Label();
            this.browserDataFile = new BRASATEC.Desktop.WinForms.Application.FileBrowser();
            this.lblSuppFileDesc = new System.Windows.Forms.Label();
            this.checkedListBoxFiles = new System.Windows.Forms.CheckedListBox();
            this.ckBackup = new System.Windows.Forms.CheckBox();
            this.groupAdditionalFiles = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.groupAdditionalFiles.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblDataFile
            // 
            this.lblDataFile.AutoSize = true;
            this.lblDataFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDataFile.Location = new System.Drawing.Point(5, 0);
            this.lblDataFile.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblDataFile.Name = "lblDataFile";
            this.lblDataFile.Size = new System.Drawing.Size(990, 25);
            this.lblDataFile.TabIndex = 0;
            this.lblDataFile.Text = "Data file";
            // 
            // browserDataFile
            // 
            this.browserDataFile.BrowseButtonText = "Browse...";
            this.browserDataFile.BrowseDialogTitle = "Select data file";
            this.browserDataFile.DefaultFolder = "";
            this.browserDataFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.browserDataFile.ErrorColor = System.Drawing.Color.Red;
            this.browserDataFile.FileFilter = "";
            this.browserDataFile.FileMustExist = true;
            this.browserDataFile.FileName = "";
            this.browserDataFile.FileNotFoundText = "The file does not exist.";
            this.browserDataFile.InvalidCharactersText = "The filename has invalid characters.";
            this.browserDataFile.InvalidExtensionText = "The file does not have a correct extension.";
            this.browserDataFile.Location = new System.Drawing.Point(9, 34);
            this.browserDataFile.Margin = new System.Windows.Forms.Padding(9, 9, 9, 9);
            this.browserDataFile.Name = "browserDataFile";
            this.browserDataFile.Size = new System.Drawing.Size(982, 52);
            this.browserDataFile.TabIndex = 1;
            this.browserDataFile.TextColor = System.Drawing.SystemColors.WindowText;
            // 
            // lblSuppFileDesc
            // 
            this.lblSuppFileDesc.AutoSize = true;
            this.lblSuppFileDesc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSuppFileDesc.Location = new System.Drawing.Point(5, 0);
            this.lblSuppFileDesc.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblSuppFileDesc.Name = "lblSuppFileDesc";
            this.lblSuppFileDesc.Size = new System.Drawing.Size(980, 50);
            this.lblSuppFileDesc.TabIndex = 0;
            this.lblSuppFileDesc.Text = resources.GetString("lblSuppFileDesc.Text");
            // 
            // checkedListBoxFiles
            // 
            this.checkedListBoxFiles.CheckOnClick = true;
            this.checkedListBoxFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkedListBoxFiles.IntegralHeight = false;
            this.checkedListBoxFiles.Location = new System.Drawing.Point(5, 55);
            this.checkedListBoxFiles.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.checkedListBoxFiles.Name = "checkedListBoxFiles";
            this.checkedListBoxFiles.ScrollAlwaysVisible = true;
            this.checkedListBoxFiles.Size = new System.Drawing.Size(980, 357);
            this.checkedListBoxFiles.Sorted = true;
            this.checkedListBoxFiles.TabIndex = 1;
            this.checkedListBoxFiles.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBoxFiles_ItemCheck);
            // 
            // ckBackup
            // 
            this.ckBackup.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.ckBackup.Location = new System.Drawing.Point(5, 422);
            this.ckBackup.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.ckBackup.Name = "ckBackup";
            this.ckBackup.Size = new System.Drawing.Size(374, 28);
            this.ckBackup.TabIndex = 2;
            this.ckBackup.Text = "Add .bak extension to imported files";
            // 
            // groupAdditionalFiles
            // 
            this.groupAdditionalFiles.BackColor = System.Drawing.SystemColors.Window;
            this.groupAdditionalFiles.Controls.Add(this.tableLayoutPanel2);
            this.groupAdditionalFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupAdditionalFiles.Location = new System.Drawing.Point(5, 100);
            this.groupAdditionalFiles.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.groupAdditionalFiles.Name = "groupAdditionalFiles";
            this.groupAdditionalFiles.Padding = new System.Windows.Forms.Padding(0, 18, 0, 0);
            this.groupAdditionalFiles.ShowClose = false;
            this.groupAdditionalFiles.Size = new System.Drawing.Size(990, 495);
            this.groupAdditionalFiles.TabIndex = 3;
            this.groupAdditionalFiles.TabStop = false;
            this.groupAdditionalFiles.Text = "Additional Files";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.lblDataFile, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupAdditionalFiles, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.browserDataFile, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1000, 600);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Controls.Add(this.lblSuppFileDesc, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.checkedListBoxFiles, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.ckBackup, 0, 2);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 40);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.Size = new System.Drawing.Size(990, 455);
            this.tableLayoutPanel2.TabIndex = 3;
            // 
            // LegacyChoiceFileView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(168F, 168F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "LegacyChoiceFileView";
            this.Size = new System.Drawing.Size(1000, 600);
            this.groupAdditionalFiles.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblDataFile;
        private BRASATEC.Desktop.WinForms.Application.FileBrowser browserDataFile;
        private System.Windows.Forms.Label lblSuppFileDesc;
        private System.Windows.Forms.CheckedListBox checkedListBoxFiles;
        private System.Windows.Forms.CheckBox ckBackup;
        private BRASATEC.Desktop.WinForms.Core.GroupPanel groupAdditionalFiles;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
