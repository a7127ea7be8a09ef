namespace BRASATEC.ZaldeVia.Controls
{
	partial class RandAtts
	{
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.ToolTip ToolTipMain;
        internal System.Windows.Forms.ComboBox cboRandAtts;
        internal System.Windows.Forms.Button cmdSettings;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="Disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.cboRandAtts = new System.Windows.Forms.ComboBox();
            this.cmdSettings = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cboRandAtts
            // 
            this.cboRandAtts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboRandAtts.BackColor = System.Drawing.SystemColors.Window;
            this.cboRandAtts.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboRandAtts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRandAtts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboRandAtts.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboRandAtts.Location = new System.Drawing.Point(0, 2);
            this.cboRandAtts.Name = "cboRandAtts";
            this.cboRandAtts.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboRandAtts.Size = new System.Drawing.Size(196, 21);
            this.cboRandAtts.TabIndex = 0;
            this.cboRandAtts.SelectedIndexChanged += new System.EventHandler(this.cboRandAtts_SelectedIndexChanged);
            // 
            // cmdSettings
            // 
            this.cmdSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdSettings.BackColor = System.Drawing.SystemColors.Control;
            this.cmdSettings.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdSettings.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdSettings.Location = new System.Drawing.Point(202, 0);
            this.cmdSettings.Name = "cmdSettings";
            this.cmdSettings.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdSettings.Size = new System.Drawing.Size(73, 25);
            this.cmdSettings.TabIndex = 1;
            this.cmdSettings.Text = "Settings...";
            this.cmdSettings.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdSettings.UseVisualStyleBackColor = true;
            this.cmdSettings.Click += new System.EventHandler(this.cmdSettings_Click);
            // 
            // RandAtts
            // 
            this.Controls.Add(this.cboRandAtts);
            this.Controls.Add(this.cmdSettings);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "RandAtts";
            this.Size = new System.Drawing.Size(278, 42);
            this.ResumeLayout(false);

        }
    }
}
