namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    partial class AcbcExportSettingsForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.fraMissingLevels = new System.Windows.Forms.GroupBox();
            this.dgvMissingLevels = new System.Windows.Forms.DataGridView();
            this.lblMissingLevelsNA = new System.Windows.Forms.Label();
            this.fraSummedPriceRescale = new System.Windows.Forms.GroupBox();
            this.ctlSummedPriceRescale = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this.lblSummedPriceRescale = new System.Windows.Forms.Label();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.fraMissingLevels.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMissingLevels)).BeginInit();
            this.fraSummedPriceRescale.SuspendLayout();
            this.SuspendLayout();
            // 
            // fraMissingLevels
            // 
            this.fraMissingLevels.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fraMissingLevels.Controls.Add(this.dgvMissingLevels);
            this.fraMissingLevels.Controls.Add(this.lblMissingLevelsNA);
            this.fraMissingLevels.Location = new System.Drawing.Point(9, 75);
            this.fraMissingLevels.Name = "fraMissingLevels";
            this.fraMissingLevels.Size = new System.Drawing.Size(639, 146);
            this.fraMissingLevels.TabIndex = 1;
            this.fraMissingLevels.TabStop = false;
            this.fraMissingLevels.Text = "Missing Levels";
            // 
            // dgvMissingLevels
            // 
            this.dgvMissingLevels.AllowUserToAddRows = false;
            this.dgvMissingLevels.AllowUserToDeleteRows = false;
            this.dgvMissingLevels.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvMissingLevels.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.dgvMissingLevels.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMissingLevels.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvMissingLevels.Location = new System.Drawing.Point(6, 16);
            this.dgvMissingLevels.Name = "dgvMissingLevels";
            this.dgvMissingLevels.RowHeadersVisible = false;
            this.dgvMissingLevels.Size = new System.Drawing.Size(627, 120);
            this.dgvMissingLevels.TabIndex = 0;
            // 
            // lblMissingLevelsNA
            // 
            this.lblMissingLevelsNA.BackColor = System.Drawing.SystemColors.Control;
            this.lblMissingLevelsNA.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblMissingLevelsNA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMissingLevelsNA.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMissingLevelsNA.Location = new System.Drawing.Point(8, 16);
            this.lblMissingLevelsNA.Name = "lblMissingLevelsNA";
            this.lblMissingLevelsNA.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblMissingLevelsNA.Size = new System.Drawing.Size(617, 25);
            this.lblMissingLevelsNA.TabIndex = 1;
            this.lblMissingLevelsNA.Text = "These settings are only available when an attribute uses a constructed list for its level list.";
            // 
            // fraSummedPriceRescale
            // 
            this.fraSummedPriceRescale.Controls.Add(this.ctlSummedPriceRescale);
            this.fraSummedPriceRescale.Controls.Add(this.lblSummedPriceRescale);
            this.fraSummedPriceRescale.Location = new System.Drawing.Point(9, 9);
            this.fraSummedPriceRescale.Name = "fraSummedPriceRescale";
            this.fraSummedPriceRescale.Size = new System.Drawing.Size(265, 57);
            this.fraSummedPriceRescale.TabIndex = 0;
            this.fraSummedPriceRescale.TabStop = false;
            this.fraSummedPriceRescale.Text = "Price Rescale (Summed Pricing Only)";
            // 
            // ctlSummedPriceRescale
            // 
            this.ctlSummedPriceRescale.AllowDecimal = true;
            this.ctlSummedPriceRescale.Location = new System.Drawing.Point(168, 22);
            this.ctlSummedPriceRescale.Name = "ctlSummedPriceRescale";
            this.ctlSummedPriceRescale.Size = new System.Drawing.Size(81, 20);
            this.ctlSummedPriceRescale.TabIndex = 1;
            this.ctlSummedPriceRescale.Text = "0";
            // 
            // lblSummedPriceRescale
            // 
            this.lblSummedPriceRescale.BackColor = System.Drawing.SystemColors.Control;
            this.lblSummedPriceRescale.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblSummedPriceRescale.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSummedPriceRescale.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSummedPriceRescale.Location = new System.Drawing.Point(8, 24);
            this.lblSummedPriceRescale.Name = "lblSummedPriceRescale";
            this.lblSummedPriceRescale.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblSummedPriceRescale.Size = new System.Drawing.Size(153, 17);
            this.lblSummedPriceRescale.TabIndex = 0;
            this.lblSummedPriceRescale.Text = "Rescale Price By A Factor Of";
            this.lblSummedPriceRescale.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(559, 243);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 3;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOK.Location = new System.Drawing.Point(464, 243);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(89, 25);
            this.cmdOK.TabIndex = 2;
            this.cmdOK.Text = "&OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // AcbcExportSettingsForm
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(657, 280);
            this.ControlBox = false;
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.fraMissingLevels);
            this.Controls.Add(this.fraSummedPriceRescale);
            this.Name = "AcbcExportSettingsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Acbc Export Settings";
            this.Load += new System.EventHandler(this.AcbcExportSettingsForm_Load);
            this.fraMissingLevels.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvMissingLevels)).EndInit();
            this.fraSummedPriceRescale.ResumeLayout(false);
            this.fraSummedPriceRescale.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox fraMissingLevels;
        private System.Windows.Forms.DataGridView dgvMissingLevels;
        private System.Windows.Forms.Label lblMissingLevelsNA;
        private System.Windows.Forms.GroupBox fraSummedPriceRescale;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox ctlSummedPriceRescale;
        private System.Windows.Forms.Label lblSummedPriceRescale;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdOK;
    }
}
