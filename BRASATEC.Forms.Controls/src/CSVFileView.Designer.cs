namespace BRASATEC.Forms.Controls
{
    partial class CSVFileView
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
            this.lblDescription = new BRASATEC.Forms.Controls.AutoWrapLabel();
            this.browserDataFile = new BRASATEC.Forms.Controls.FileBrowser();
            this.SuspendLayout();
            // 
            // lblDescription
            // 
            this.lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDescription.Location = new System.Drawing.Point(0, 0);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(600, 13);
            this.lblDescription.TabIndex = 2;
            this.lblDescription.Text = "Data file";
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
            this.browserDataFile.Location = new System.Drawing.Point(0, 16);
            this.browserDataFile.Name = "browserDataFile";
            this.browserDataFile.Size = new System.Drawing.Size(600, 20);
            this.browserDataFile.TabIndex = 3;
            this.browserDataFile.TextColor = System.Drawing.SystemColors.WindowText;
            // 
            // CSVFileView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.browserDataFile);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "CSVFileView";
            this.Size = new System.Drawing.Size(600, 40);
            this.ResumeLayout(false);

        }

        #endregion

        private BRASATEC.Forms.Controls.AutoWrapLabel lblDescription;
        private BRASATEC.Forms.Controls.FileBrowser browserDataFile;
    }
}
