namespace BRASATEC.ZaldeVia.Forms
{
    partial class ZaldeViaSettingsForm
    {
        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.ToolTip ToolTipMain;
        public System.Windows.Forms.GroupBox fraLocalTestServerPortNumber;
        public System.Windows.Forms.TextBox txtGraphicsLibraryFolder;
        public System.Windows.Forms.GroupBox fraGraphicsLibraryFolder;
        public System.Windows.Forms.TextBox txtStylesLibraryFolder;
        public System.Windows.Forms.GroupBox fraStylesLibraryFolder;
        public System.Windows.Forms.TextBox txtDefaultStudiesFolder;
        public System.Windows.Forms.GroupBox fraDefaultStudiesFolder;
        private System.Windows.Forms.Button cmdGraphicsLibraryFolderBrowse;
        private System.Windows.Forms.Button cmdStylesLibraryFolderBrowse;
        private System.Windows.Forms.Button cmdDefaultStudiesFolderBrowse;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdOk;
        private BRASATEC.ZaldeVia.Components.NumericTextBox txtLocalTestServerPortNumber;
        private System.Windows.Forms.CheckBox chkRandomPort;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox cboUpdates;
        private System.Windows.Forms.Label lblStartupCheck;
        public System.Windows.Forms.GroupBox fraLibraryFolder;
        private System.Windows.Forms.Button cmdLibraryFolderBrowse;
        public System.Windows.Forms.TextBox txtLibraryFolder;

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool Disposing)
        {
            if (Disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(Disposing);
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.fraLocalTestServerPortNumber = new System.Windows.Forms.GroupBox();
            this.chkRandomPort = new System.Windows.Forms.CheckBox();
            this.txtLocalTestServerPortNumber = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.fraGraphicsLibraryFolder = new System.Windows.Forms.GroupBox();
            this.cmdGraphicsLibraryFolderBrowse = new System.Windows.Forms.Button();
            this.txtGraphicsLibraryFolder = new System.Windows.Forms.TextBox();
            this.fraStylesLibraryFolder = new System.Windows.Forms.GroupBox();
            this.cmdStylesLibraryFolderBrowse = new System.Windows.Forms.Button();
            this.txtStylesLibraryFolder = new System.Windows.Forms.TextBox();
            this.fraDefaultStudiesFolder = new System.Windows.Forms.GroupBox();
            this.txtDefaultStudiesFolder = new System.Windows.Forms.TextBox();
            this.cmdDefaultStudiesFolderBrowse = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOk = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cboUpdates = new System.Windows.Forms.ComboBox();
            this.lblStartupCheck = new System.Windows.Forms.Label();
            this.fraLibraryFolder = new System.Windows.Forms.GroupBox();
            this.cmdLibraryFolderBrowse = new System.Windows.Forms.Button();
            this.txtLibraryFolder = new System.Windows.Forms.TextBox();
            this.fraLocalTestServerPortNumber.SuspendLayout();
            this.fraGraphicsLibraryFolder.SuspendLayout();
            this.fraStylesLibraryFolder.SuspendLayout();
            this.fraDefaultStudiesFolder.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.fraLibraryFolder.SuspendLayout();
            this.SuspendLayout();
            // 
            // fraLocalTestServerPortNumber
            // 
            this.fraLocalTestServerPortNumber.Controls.Add(this.chkRandomPort);
            this.fraLocalTestServerPortNumber.Controls.Add(this.txtLocalTestServerPortNumber);
            this.fraLocalTestServerPortNumber.Location = new System.Drawing.Point(8, 228);
            this.fraLocalTestServerPortNumber.Name = "fraLocalTestServerPortNumber";
            this.fraLocalTestServerPortNumber.Size = new System.Drawing.Size(421, 49);
            this.fraLocalTestServerPortNumber.TabIndex = 4;
            this.fraLocalTestServerPortNumber.TabStop = false;
            this.fraLocalTestServerPortNumber.Text = "Local Test Server Port Number";
            // 
            // chkRandomPort
            // 
            this.chkRandomPort.AutoSize = true;
            this.chkRandomPort.Location = new System.Drawing.Point(104, 22);
            this.chkRandomPort.Name = "chkRandomPort";
            this.chkRandomPort.Size = new System.Drawing.Size(266, 17);
            this.chkRandomPort.TabIndex = 1;
            this.chkRandomPort.Text = "If port is unavailable, randomly choose another port";
            this.chkRandomPort.UseVisualStyleBackColor = true;
            // 
            // txtLocalTestServerPortNumber
            // 
            this.txtLocalTestServerPortNumber.Location = new System.Drawing.Point(6, 20);
            this.txtLocalTestServerPortNumber.MaxLength = 5;
            this.txtLocalTestServerPortNumber.Name = "txtLocalTestServerPortNumber";
            this.txtLocalTestServerPortNumber.Size = new System.Drawing.Size(89, 20);
            this.txtLocalTestServerPortNumber.TabIndex = 0;
            this.txtLocalTestServerPortNumber.Text = "0";
            // 
            // fraGraphicsLibraryFolder
            // 
            this.fraGraphicsLibraryFolder.Controls.Add(this.cmdGraphicsLibraryFolderBrowse);
            this.fraGraphicsLibraryFolder.Controls.Add(this.txtGraphicsLibraryFolder);
            this.fraGraphicsLibraryFolder.Location = new System.Drawing.Point(8, 118);
            this.fraGraphicsLibraryFolder.Name = "fraGraphicsLibraryFolder";
            this.fraGraphicsLibraryFolder.Size = new System.Drawing.Size(777, 49);
            this.fraGraphicsLibraryFolder.TabIndex = 2;
            this.fraGraphicsLibraryFolder.TabStop = false;
            this.fraGraphicsLibraryFolder.Text = "Graphics Library Folder";
            // 
            // cmdGraphicsLibraryFolderBrowse
            // 
            this.cmdGraphicsLibraryFolderBrowse.BackColor = System.Drawing.SystemColors.Control;
            this.cmdGraphicsLibraryFolderBrowse.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdGraphicsLibraryFolderBrowse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdGraphicsLibraryFolderBrowse.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdGraphicsLibraryFolderBrowse.Location = new System.Drawing.Point(688, 17);
            this.cmdGraphicsLibraryFolderBrowse.Name = "cmdGraphicsLibraryFolderBrowse";
            this.cmdGraphicsLibraryFolderBrowse.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdGraphicsLibraryFolderBrowse.Size = new System.Drawing.Size(81, 25);
            this.cmdGraphicsLibraryFolderBrowse.TabIndex = 1;
            this.cmdGraphicsLibraryFolderBrowse.Text = "Browse...";
            this.cmdGraphicsLibraryFolderBrowse.UseVisualStyleBackColor = true;
            this.cmdGraphicsLibraryFolderBrowse.Click += new System.EventHandler(this.cmdGraphicsLibraryFolderBrowse_Click);
            // 
            // txtGraphicsLibraryFolder
            // 
            this.txtGraphicsLibraryFolder.Location = new System.Drawing.Point(8, 20);
            this.txtGraphicsLibraryFolder.Name = "txtGraphicsLibraryFolder";
            this.txtGraphicsLibraryFolder.Size = new System.Drawing.Size(673, 20);
            this.txtGraphicsLibraryFolder.TabIndex = 0;
            // 
            // fraStylesLibraryFolder
            // 
            this.fraStylesLibraryFolder.Controls.Add(this.cmdStylesLibraryFolderBrowse);
            this.fraStylesLibraryFolder.Controls.Add(this.txtStylesLibraryFolder);
            this.fraStylesLibraryFolder.Location = new System.Drawing.Point(10, 63);
            this.fraStylesLibraryFolder.Name = "fraStylesLibraryFolder";
            this.fraStylesLibraryFolder.Size = new System.Drawing.Size(777, 49);
            this.fraStylesLibraryFolder.TabIndex = 1;
            this.fraStylesLibraryFolder.TabStop = false;
            this.fraStylesLibraryFolder.Text = "User Styles Library Folder";
            // 
            // cmdStylesLibraryFolderBrowse
            // 
            this.cmdStylesLibraryFolderBrowse.BackColor = System.Drawing.SystemColors.Control;
            this.cmdStylesLibraryFolderBrowse.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdStylesLibraryFolderBrowse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdStylesLibraryFolderBrowse.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdStylesLibraryFolderBrowse.Location = new System.Drawing.Point(688, 17);
            this.cmdStylesLibraryFolderBrowse.Name = "cmdStylesLibraryFolderBrowse";
            this.cmdStylesLibraryFolderBrowse.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdStylesLibraryFolderBrowse.Size = new System.Drawing.Size(81, 25);
            this.cmdStylesLibraryFolderBrowse.TabIndex = 1;
            this.cmdStylesLibraryFolderBrowse.Text = "Browse...";
            this.cmdStylesLibraryFolderBrowse.UseVisualStyleBackColor = true;
            this.cmdStylesLibraryFolderBrowse.Click += new System.EventHandler(this.cmdStylesLibraryFolderBrowse_Click);
            // 
            // txtStylesLibraryFolder
            // 
            this.txtStylesLibraryFolder.Location = new System.Drawing.Point(8, 20);
            this.txtStylesLibraryFolder.Name = "txtStylesLibraryFolder";
            this.txtStylesLibraryFolder.Size = new System.Drawing.Size(673, 20);
            this.txtStylesLibraryFolder.TabIndex = 0;
            // 
            // fraDefaultStudiesFolder
            // 
            this.fraDefaultStudiesFolder.Controls.Add(this.txtDefaultStudiesFolder);
            this.fraDefaultStudiesFolder.Controls.Add(this.cmdDefaultStudiesFolderBrowse);
            this.fraDefaultStudiesFolder.Location = new System.Drawing.Point(8, 8);
            this.fraDefaultStudiesFolder.Name = "fraDefaultStudiesFolder";
            this.fraDefaultStudiesFolder.Size = new System.Drawing.Size(777, 49);
            this.fraDefaultStudiesFolder.TabIndex = 0;
            this.fraDefaultStudiesFolder.TabStop = false;
            this.fraDefaultStudiesFolder.Text = "Default Studies Folder";
            // 
            // txtDefaultStudiesFolder
            // 
            this.txtDefaultStudiesFolder.Location = new System.Drawing.Point(8, 20);
            this.txtDefaultStudiesFolder.Name = "txtDefaultStudiesFolder";
            this.txtDefaultStudiesFolder.Size = new System.Drawing.Size(673, 20);
            this.txtDefaultStudiesFolder.TabIndex = 0;
            // 
            // cmdDefaultStudiesFolderBrowse
            // 
            this.cmdDefaultStudiesFolderBrowse.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDefaultStudiesFolderBrowse.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdDefaultStudiesFolderBrowse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdDefaultStudiesFolderBrowse.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdDefaultStudiesFolderBrowse.Location = new System.Drawing.Point(688, 17);
            this.cmdDefaultStudiesFolderBrowse.Name = "cmdDefaultStudiesFolderBrowse";
            this.cmdDefaultStudiesFolderBrowse.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdDefaultStudiesFolderBrowse.Size = new System.Drawing.Size(81, 25);
            this.cmdDefaultStudiesFolderBrowse.TabIndex = 1;
            this.cmdDefaultStudiesFolderBrowse.Text = "Browse...";
            this.cmdDefaultStudiesFolderBrowse.UseVisualStyleBackColor = true;
            this.cmdDefaultStudiesFolderBrowse.Click += new System.EventHandler(this.cmdDefaultStudiesFolderBrowse_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCancel.Location = new System.Drawing.Point(706, 353);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCancel.Size = new System.Drawing.Size(81, 25);
            this.cmdCancel.TabIndex = 7;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOk.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOk.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdOk.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOk.Location = new System.Drawing.Point(610, 353);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOk.Size = new System.Drawing.Size(81, 25);
            this.cmdOk.TabIndex = 6;
            this.cmdOk.Text = "&OK";
            this.cmdOk.UseVisualStyleBackColor = true;
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cboUpdates);
            this.groupBox1.Controls.Add(this.lblStartupCheck);
            this.groupBox1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox1.Location = new System.Drawing.Point(8, 283);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(421, 55);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Lighthouse Studio Update Check";
            // 
            // cboUpdates
            // 
            this.cboUpdates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboUpdates.FormattingEnabled = true;
            this.cboUpdates.Items.AddRange(new object[] {
            "New versions and updates",
            "Updates only",
            "Don't check for updates"});
            this.cboUpdates.Location = new System.Drawing.Point(119, 22);
            this.cboUpdates.Name = "cboUpdates";
            this.cboUpdates.Size = new System.Drawing.Size(251, 21);
            this.cboUpdates.TabIndex = 1;
            // 
            // lblStartupCheck
            // 
            this.lblStartupCheck.AutoSize = true;
            this.lblStartupCheck.Location = new System.Drawing.Point(6, 26);
            this.lblStartupCheck.Name = "lblStartupCheck";
            this.lblStartupCheck.Size = new System.Drawing.Size(107, 13);
            this.lblStartupCheck.TabIndex = 0;
            this.lblStartupCheck.Text = "On startup, check for";
            // 
            // fraLibraryFolder
            // 
            this.fraLibraryFolder.Controls.Add(this.cmdLibraryFolderBrowse);
            this.fraLibraryFolder.Controls.Add(this.txtLibraryFolder);
            this.fraLibraryFolder.Location = new System.Drawing.Point(10, 173);
            this.fraLibraryFolder.Name = "fraLibraryFolder";
            this.fraLibraryFolder.Size = new System.Drawing.Size(777, 49);
            this.fraLibraryFolder.TabIndex = 3;
            this.fraLibraryFolder.TabStop = false;
            this.fraLibraryFolder.Text = "Question Library Folder";
            // 
            // cmdLibraryFolderBrowse
            // 
            this.cmdLibraryFolderBrowse.BackColor = System.Drawing.SystemColors.Control;
            this.cmdLibraryFolderBrowse.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdLibraryFolderBrowse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdLibraryFolderBrowse.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdLibraryFolderBrowse.Location = new System.Drawing.Point(688, 17);
            this.cmdLibraryFolderBrowse.Name = "cmdLibraryFolderBrowse";
            this.cmdLibraryFolderBrowse.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdLibraryFolderBrowse.Size = new System.Drawing.Size(81, 25);
            this.cmdLibraryFolderBrowse.TabIndex = 1;
            this.cmdLibraryFolderBrowse.Text = "Browse...";
            this.cmdLibraryFolderBrowse.UseVisualStyleBackColor = true;
            this.cmdLibraryFolderBrowse.Click += new System.EventHandler(this.cmdLibraryFolderBrowse_Click);
            // 
            // txtLibraryFolder
            // 
            this.txtLibraryFolder.Location = new System.Drawing.Point(8, 20);
            this.txtLibraryFolder.Name = "txtLibraryFolder";
            this.txtLibraryFolder.Size = new System.Drawing.Size(673, 20);
            this.txtLibraryFolder.TabIndex = 0;
            // 
            // ZaldeViaSettingsForm
            // 
            this.AcceptButton = this.cmdOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(796, 388);
            this.ControlBox = false;
            this.Controls.Add(this.fraLibraryFolder);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.fraLocalTestServerPortNumber);
            this.Controls.Add(this.fraGraphicsLibraryFolder);
            this.Controls.Add(this.fraStylesLibraryFolder);
            this.Controls.Add(this.fraDefaultStudiesFolder);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOk);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ZaldeViaSettingsForm";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Lighthouse Studio Settings";
            this.Load += new System.EventHandler(this.dlgZaldeViaSettings_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ZaldeViaSettingsForm_HelpRequested);
            this.fraLocalTestServerPortNumber.ResumeLayout(false);
            this.fraLocalTestServerPortNumber.PerformLayout();
            this.fraGraphicsLibraryFolder.ResumeLayout(false);
            this.fraGraphicsLibraryFolder.PerformLayout();
            this.fraStylesLibraryFolder.ResumeLayout(false);
            this.fraStylesLibraryFolder.PerformLayout();
            this.fraDefaultStudiesFolder.ResumeLayout(false);
            this.fraDefaultStudiesFolder.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.fraLibraryFolder.ResumeLayout(false);
            this.fraLibraryFolder.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
