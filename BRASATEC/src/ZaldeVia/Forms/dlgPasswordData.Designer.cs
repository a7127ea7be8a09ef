namespace BRASATEC.ZaldeVia.Forms
{
    partial class dlgPasswordData
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button cmdHelp;
        private System.Windows.Forms.Button cmdInsertRow;
        private System.Windows.Forms.Button cmdDeleteRow;
        private System.Windows.Forms.Button cmdVerifyPasswordData;
        private System.Windows.Forms.Button cmdImportPwds;
        private System.Windows.Forms.Button cmdExportPwds;
        private System.Windows.Forms.Button cmdGeneratePwds;
        private System.Windows.Forms.Button cmdClose;
        private BRASATEC.Forms.Controls.DataGridView fpPasswords;
        private System.Windows.Forms.ToolTip ToolTipMain;

        protected override void Dispose(bool Disposing)
        {
            if (Disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(Disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgPasswordData));
            this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.cmdHelp = new System.Windows.Forms.Button();
            this.cmdInsertRow = new System.Windows.Forms.Button();
            this.cmdDeleteRow = new System.Windows.Forms.Button();
            this.cmdVerifyPasswordData = new System.Windows.Forms.Button();
            this.cmdImportPwds = new System.Windows.Forms.Button();
            this.cmdExportPwds = new System.Windows.Forms.Button();
            this.cmdGeneratePwds = new System.Windows.Forms.Button();
            this.cmdClose = new System.Windows.Forms.Button();
            this.fpPasswords = new BRASATEC.Forms.Controls.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.fpPasswords)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdHelp
            // 
            this.cmdHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdHelp.BackColor = System.Drawing.SystemColors.Control;
            this.cmdHelp.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdHelp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdHelp.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_16;
            this.cmdHelp.Location = new System.Drawing.Point(8, 288);
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdHelp.Size = new System.Drawing.Size(25, 25);
            this.cmdHelp.TabIndex = 4;
            this.cmdHelp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdHelp, "Help");
            this.cmdHelp.UseVisualStyleBackColor = true;
            this.cmdHelp.Click += new System.EventHandler(this.cmdHelp_Click);
            // 
            // cmdInsertRow
            // 
            this.cmdInsertRow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdInsertRow.BackColor = System.Drawing.SystemColors.Control;
            this.cmdInsertRow.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdInsertRow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdInsertRow.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdInsertRow.Image = global::LighthouseStudio.Core.Properties.Resources.table_row_add_24;
            this.cmdInsertRow.Location = new System.Drawing.Point(464, 24);
            this.cmdInsertRow.Name = "cmdInsertRow";
            this.cmdInsertRow.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdInsertRow.Size = new System.Drawing.Size(33, 33);
            this.cmdInsertRow.TabIndex = 1;
            this.cmdInsertRow.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdInsertRow, "Insert Row");
            this.cmdInsertRow.UseVisualStyleBackColor = true;
            this.cmdInsertRow.Click += new System.EventHandler(this.cmdInsertRow_Click);
            // 
            // cmdDeleteRow
            // 
            this.cmdDeleteRow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdDeleteRow.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDeleteRow.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdDeleteRow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdDeleteRow.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdDeleteRow.Image = global::LighthouseStudio.Core.Properties.Resources.table_row_delete_24;
            this.cmdDeleteRow.Location = new System.Drawing.Point(464, 64);
            this.cmdDeleteRow.Name = "cmdDeleteRow";
            this.cmdDeleteRow.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdDeleteRow.Size = new System.Drawing.Size(33, 33);
            this.cmdDeleteRow.TabIndex = 2;
            this.cmdDeleteRow.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdDeleteRow, "Delete Row");
            this.cmdDeleteRow.UseVisualStyleBackColor = true;
            this.cmdDeleteRow.Click += new System.EventHandler(this.cmdDeleteRow_Click);
            // 
            // cmdVerifyPasswordData
            // 
            this.cmdVerifyPasswordData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdVerifyPasswordData.BackColor = System.Drawing.SystemColors.Control;
            this.cmdVerifyPasswordData.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdVerifyPasswordData.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdVerifyPasswordData.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdVerifyPasswordData.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_ok_red_24;
            this.cmdVerifyPasswordData.Location = new System.Drawing.Point(464, 112);
            this.cmdVerifyPasswordData.Name = "cmdVerifyPasswordData";
            this.cmdVerifyPasswordData.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdVerifyPasswordData.Size = new System.Drawing.Size(33, 33);
            this.cmdVerifyPasswordData.TabIndex = 3;
            this.cmdVerifyPasswordData.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdVerifyPasswordData, "Verify Password Data");
            this.cmdVerifyPasswordData.UseVisualStyleBackColor = true;
            this.cmdVerifyPasswordData.Click += new System.EventHandler(this.cmdVerifyPasswordData_Click);
            // 
            // cmdImportPwds
            // 
            this.cmdImportPwds.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdImportPwds.BackColor = System.Drawing.SystemColors.Control;
            this.cmdImportPwds.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdImportPwds.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdImportPwds.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdImportPwds.Location = new System.Drawing.Point(48, 288);
            this.cmdImportPwds.Name = "cmdImportPwds";
            this.cmdImportPwds.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdImportPwds.Size = new System.Drawing.Size(81, 25);
            this.cmdImportPwds.TabIndex = 5;
            this.cmdImportPwds.Text = "Import...";
            this.cmdImportPwds.UseVisualStyleBackColor = true;
            this.cmdImportPwds.Click += new System.EventHandler(this.cmdImportPwds_Click);
            // 
            // cmdExportPwds
            // 
            this.cmdExportPwds.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdExportPwds.BackColor = System.Drawing.SystemColors.Control;
            this.cmdExportPwds.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdExportPwds.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdExportPwds.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdExportPwds.Location = new System.Drawing.Point(136, 288);
            this.cmdExportPwds.Name = "cmdExportPwds";
            this.cmdExportPwds.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdExportPwds.Size = new System.Drawing.Size(81, 25);
            this.cmdExportPwds.TabIndex = 6;
            this.cmdExportPwds.Text = "Export...";
            this.cmdExportPwds.UseVisualStyleBackColor = true;
            this.cmdExportPwds.Click += new System.EventHandler(this.cmdExportPwds_Click);
            // 
            // cmdGeneratePwds
            // 
            this.cmdGeneratePwds.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdGeneratePwds.BackColor = System.Drawing.SystemColors.Control;
            this.cmdGeneratePwds.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdGeneratePwds.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdGeneratePwds.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdGeneratePwds.Location = new System.Drawing.Point(224, 288);
            this.cmdGeneratePwds.Name = "cmdGeneratePwds";
            this.cmdGeneratePwds.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdGeneratePwds.Size = new System.Drawing.Size(97, 25);
            this.cmdGeneratePwds.TabIndex = 7;
            this.cmdGeneratePwds.Text = "Auto Generate...";
            this.cmdGeneratePwds.UseVisualStyleBackColor = true;
            this.cmdGeneratePwds.Click += new System.EventHandler(this.cmdGeneratePwds_Click);
            // 
            // cmdClose
            // 
            this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClose.BackColor = System.Drawing.SystemColors.Control;
            this.cmdClose.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdClose.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdClose.Location = new System.Drawing.Point(416, 288);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdClose.Size = new System.Drawing.Size(81, 25);
            this.cmdClose.TabIndex = 8;
            this.cmdClose.Text = "Close";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // fpPasswords
            // 
            this.fpPasswords.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fpPasswords.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.fpPasswords.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.fpPasswords.GridColor = System.Drawing.SystemColors.Control;
            this.fpPasswords.Location = new System.Drawing.Point(8, 9);
            this.fpPasswords.Name = "fpPasswords";
            this.fpPasswords.RowHeadersWidth = 64;
            this.fpPasswords.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.fpPasswords.Size = new System.Drawing.Size(438, 267);
            this.fpPasswords.TabIndex = 0;
            this.fpPasswords.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.fpPasswords_RowsAdded);
            // 
            // dlgPasswordData
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(505, 340);
            this.ControlBox = false;
            this.Controls.Add(this.fpPasswords);
            this.Controls.Add(this.cmdHelp);
            this.Controls.Add(this.cmdInsertRow);
            this.Controls.Add(this.cmdDeleteRow);
            this.Controls.Add(this.cmdVerifyPasswordData);
            this.Controls.Add(this.cmdImportPwds);
            this.Controls.Add(this.cmdExportPwds);
            this.Controls.Add(this.cmdGeneratePwds);
            this.Controls.Add(this.cmdClose);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(513, 356);
            this.Name = "dlgPasswordData";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Password Data";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.dlgPasswordData_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.dlgPasswordData_FormClosed);
            this.Load += new System.EventHandler(this.dlgPasswordData_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.dlgPasswordData_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.fpPasswords)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
