namespace BRASATEC.ZaldeVia.Forms
{
    partial class CvaImportExportDesignForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region " Windows Form Designer generated code "

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            if (Disposing)
            {
                if (!(this.components == null))
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(Disposing);
        }

        public System.Windows.Forms.ToolTip ToolTipMain;
        public System.Windows.Forms.Button cmdExportDesign;
        public System.Windows.Forms.GroupBox fraExportDesign;
        public System.Windows.Forms.Button cmdImportDesign;
        public System.Windows.Forms.CheckBox chkIgnoreFirstRow;
        public System.Windows.Forms.GroupBox fraImportDesign;
        public System.Windows.Forms.Button cmdHelp;
        public System.Windows.Forms.Button cmdCancel;
        //NOTE: Required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
      this.components = new System.ComponentModel.Container();
      this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
      this.cmdHelp = new System.Windows.Forms.Button();
      this.fraExportDesign = new System.Windows.Forms.GroupBox();
      this.cmdExportDesign = new System.Windows.Forms.Button();
      this.fraImportDesign = new System.Windows.Forms.GroupBox();
      this.cmdImportDesign = new System.Windows.Forms.Button();
      this.chkIgnoreFirstRow = new System.Windows.Forms.CheckBox();
      this.cmdCancel = new System.Windows.Forms.Button();
      this.fraExportDesign.SuspendLayout();
      this.fraImportDesign.SuspendLayout();
      this.SuspendLayout();
      // 
      // cmdHelp
      // 
      this.cmdHelp.BackColor = System.Drawing.SystemColors.Control;
      this.cmdHelp.Cursor = System.Windows.Forms.Cursors.Default;
      this.cmdHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.cmdHelp.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cmdHelp.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_16;
      this.cmdHelp.Location = new System.Drawing.Point(8, 184);
      this.cmdHelp.Name = "cmdHelp";
      this.cmdHelp.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.cmdHelp.Size = new System.Drawing.Size(25, 25);
      this.cmdHelp.TabIndex = 2;
      this.cmdHelp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.cmdHelp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
      this.ToolTipMain.SetToolTip(this.cmdHelp, "Help");
      this.cmdHelp.UseVisualStyleBackColor = true;
      this.cmdHelp.Click += new System.EventHandler(this.cmdHelp_Click);
      // 
      // fraExportDesign
      // 
      this.fraExportDesign.Controls.Add(this.cmdExportDesign);
      this.fraExportDesign.Location = new System.Drawing.Point(8, 104);
      this.fraExportDesign.Name = "fraExportDesign";
      this.fraExportDesign.Size = new System.Drawing.Size(409, 65);
      this.fraExportDesign.TabIndex = 1;
      this.fraExportDesign.TabStop = false;
      this.fraExportDesign.Text = "Export Design";
      // 
      // cmdExportDesign
      // 
      this.cmdExportDesign.BackColor = System.Drawing.SystemColors.Control;
      this.cmdExportDesign.Cursor = System.Windows.Forms.Cursors.Default;
      this.cmdExportDesign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.cmdExportDesign.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cmdExportDesign.Location = new System.Drawing.Point(16, 24);
      this.cmdExportDesign.Name = "cmdExportDesign";
      this.cmdExportDesign.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.cmdExportDesign.Size = new System.Drawing.Size(113, 25);
      this.cmdExportDesign.TabIndex = 0;
      this.cmdExportDesign.Text = "Export Design";
      this.cmdExportDesign.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
      this.cmdExportDesign.UseVisualStyleBackColor = true;
      this.cmdExportDesign.Click += new System.EventHandler(this.cmdExportDesign_Click);
      // 
      // fraImportDesign
      // 
      this.fraImportDesign.Controls.Add(this.cmdImportDesign);
      this.fraImportDesign.Controls.Add(this.chkIgnoreFirstRow);
      this.fraImportDesign.Location = new System.Drawing.Point(8, 8);
      this.fraImportDesign.Name = "fraImportDesign";
      this.fraImportDesign.Size = new System.Drawing.Size(409, 89);
      this.fraImportDesign.TabIndex = 0;
      this.fraImportDesign.TabStop = false;
      this.fraImportDesign.Text = "Import Design";
      // 
      // cmdImportDesign
      // 
      this.cmdImportDesign.BackColor = System.Drawing.SystemColors.Control;
      this.cmdImportDesign.Cursor = System.Windows.Forms.Cursors.Default;
      this.cmdImportDesign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.cmdImportDesign.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cmdImportDesign.Location = new System.Drawing.Point(16, 24);
      this.cmdImportDesign.Name = "cmdImportDesign";
      this.cmdImportDesign.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.cmdImportDesign.Size = new System.Drawing.Size(113, 25);
      this.cmdImportDesign.TabIndex = 0;
      this.cmdImportDesign.Text = "Import Design";
      this.cmdImportDesign.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
      this.cmdImportDesign.UseVisualStyleBackColor = true;
      this.cmdImportDesign.Click += new System.EventHandler(this.cmdImportDesign_Click);
      // 
      // chkIgnoreFirstRow
      // 
      this.chkIgnoreFirstRow.BackColor = System.Drawing.SystemColors.Control;
      this.chkIgnoreFirstRow.Checked = true;
      this.chkIgnoreFirstRow.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chkIgnoreFirstRow.Cursor = System.Windows.Forms.Cursors.Default;
      this.chkIgnoreFirstRow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.chkIgnoreFirstRow.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkIgnoreFirstRow.Location = new System.Drawing.Point(16, 56);
      this.chkIgnoreFirstRow.Name = "chkIgnoreFirstRow";
      this.chkIgnoreFirstRow.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.chkIgnoreFirstRow.Size = new System.Drawing.Size(376, 17);
      this.chkIgnoreFirstRow.TabIndex = 1;
      this.chkIgnoreFirstRow.Text = "First row contains column headers (these will be ignored)";
      this.chkIgnoreFirstRow.UseVisualStyleBackColor = true;
      // 
      // cmdCancel
      // 
      this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
      this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
      this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cmdCancel.Location = new System.Drawing.Point(336, 184);
      this.cmdCancel.Name = "cmdCancel";
      this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.cmdCancel.Size = new System.Drawing.Size(81, 25);
      this.cmdCancel.TabIndex = 3;
      this.cmdCancel.Text = "&Cancel";
      this.cmdCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
      this.cmdCancel.UseVisualStyleBackColor = true;
      this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
      // 
      // CvaImportExportDesignForm
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.BackColor = System.Drawing.SystemColors.Control;
      this.ClientSize = new System.Drawing.Size(425, 218);
      this.ControlBox = false;
      this.Controls.Add(this.fraExportDesign);
      this.Controls.Add(this.fraImportDesign);
      this.Controls.Add(this.cmdHelp);
      this.Controls.Add(this.cmdCancel);
      this.Cursor = System.Windows.Forms.Cursors.Default;
      this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "CvaImportExportDesignForm";
      this.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Import / Export CVA Design";
      this.Load += new System.EventHandler(this.dlgCvaImportExportDesign_Load);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.dlgCvaImportExportDesign_HelpRequested);
      this.fraExportDesign.ResumeLayout(false);
      this.fraImportDesign.ResumeLayout(false);
      this.ResumeLayout(false);

        }

        #endregion
    }
}
