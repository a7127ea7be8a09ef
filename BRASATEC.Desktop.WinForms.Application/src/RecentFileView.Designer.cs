namespace BRASATEC.Desktop.WinForms.Application
{
    partial class RecentFileView
    {
        private System.ComponentModel.IContainer components = null;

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
            this.lvRecentList = new System.Windows.Forms.ListView();
            this.columnFile = new System.Windows.Forms.ColumnHeader();
            this.columnLastAccess = new System.Windows.Forms.ColumnHeader();
            this.lblHeader = new System.Windows.Forms.Label();
            this.table = new System.Windows.Forms.TableLayoutPanel();
            this.browserFile = new FileBrowser();
            this.table.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvRecentList
            // 
            this.lvRecentList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnFile,
            this.columnLastAccess});
            this.lvRecentList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvRecentList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvRecentList.HideSelection = false;
            this.lvRecentList.LabelWrap = false;
            this.lvRecentList.Location = new System.Drawing.Point(0, 53);
            this.lvRecentList.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.lvRecentList.MultiSelect = false;
            this.lvRecentList.Name = "lvRecentList";
            this.lvRecentList.ShowGroups = false;
            this.lvRecentList.Size = new System.Drawing.Size(600, 247);
            this.lvRecentList.TabIndex = 2;
            this.lvRecentList.UseCompatibleStateImageBehavior = false;
            this.lvRecentList.View = System.Windows.Forms.View.Details;
            this.lvRecentList.SizeChanged += new System.EventHandler(this.lvRecentList_SizeChanged);
            this.lvRecentList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvRecentList_MouseDoubleClick);
            // 
            // columnFile
            // 
            this.columnFile.Text = "File";
            this.columnFile.Width = 200;
            // 
            // columnLastAccess
            // 
            this.columnLastAccess.Text = "Last Access";
            this.columnLastAccess.Width = 80;
            // 
            // lblHeader
            // 
            this.lblHeader.AutoSize = true;
            this.lblHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblHeader.Location = new System.Drawing.Point(0, 0);
            this.lblHeader.Margin = new System.Windows.Forms.Padding(0);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(600, 13);
            this.lblHeader.TabIndex = 0;
            this.lblHeader.Text = "Browse to a recent project or select one from below";
            // 
            // table
            // 
            this.table.ColumnCount = 1;
            this.table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.table.Controls.Add(this.lblHeader, 0, 0);
            this.table.Controls.Add(this.lvRecentList, 0, 2);
            this.table.Controls.Add(this.browserFile, 0, 1);
            this.table.Dock = System.Windows.Forms.DockStyle.Fill;
            this.table.Location = new System.Drawing.Point(0, 0);
            this.table.Name = "table";
            this.table.RowCount = 3;
            this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.table.Size = new System.Drawing.Size(600, 300);
            this.table.TabIndex = 3;
            // 
            // browserFile
            // 
            this.browserFile.BrowseButtonText = "Browse...";
            this.browserFile.BrowseDialogTitle = "";
            this.browserFile.DefaultFolder = "";
            this.browserFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.browserFile.ErrorColor = System.Drawing.Color.Red;
            this.browserFile.FileFilter = "";
            this.browserFile.FileMustExist = true;
            this.browserFile.FileName = "";
            this.browserFile.FileNotFoundText = "The file does not exist.";
            this.browserFile.InvalidCharactersText = "The filename has invalid characters.";
            this.browserFile.InvalidExtensionText = "The file does not have a correct extension.";
            this.browserFile.Location = new System.Drawing.Point(0, 18);
            this.browserFile.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.browserFile.Name = "browserFile";
            this.browserFile.Size = new System.Drawing.Size(600, 30);
            this.browserFile.TabIndex = 1;
            this.browserFile.TextColor = System.Drawing.SystemColors.WindowText;
            // 
            // RecentFileView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.table);
            this.Name = "RecentFileView";
            this.Size = new System.Drawing.Size(600, 300);
            this.table.ResumeLayout(false);
            this.table.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView lvRecentList;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.ColumnHeader columnFile;
        private System.Windows.Forms.ColumnHeader columnLastAccess;
        private FileBrowser browserFile;
        private System.Windows.Forms.TableLayoutPanel table;
    }
}
