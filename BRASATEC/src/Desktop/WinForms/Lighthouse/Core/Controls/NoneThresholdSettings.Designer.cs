namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls {
    partial class NoneThresholdSettings {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.cboSelectedUtilityRun = new System.Windows.Forms.ComboBox();
            this.lblUtilityType = new System.Windows.Forms.Label();
            this.txtThreshold = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox();
            this.lblThreshold = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cboSelectedUtilityRun
            // 
            this.cboSelectedUtilityRun.FormattingEnabled = true;
            this.cboSelectedUtilityRun.Location = new System.Drawing.Point(24, 86);
            this.cboSelectedUtilityRun.Name = "cboSelectedUtilityRun";
            this.cboSelectedUtilityRun.Size = new System.Drawing.Size(233, 21);
            this.cboSelectedUtilityRun.TabIndex = 19;
            // 
            // lblUtilityType
            // 
            this.lblUtilityType.AutoSize = true;
            this.lblUtilityType.Location = new System.Drawing.Point(19, 58);
            this.lblUtilityType.Name = "lblUtilityType";
            this.lblUtilityType.Size = new System.Drawing.Size(147, 13);
            this.lblUtilityType.TabIndex = 18;
            this.lblUtilityType.Text = "Use utilities from selected run:";
            // 
            // txtThreshold
            // 
            this.txtThreshold.AllowDecimal = true;
            this.txtThreshold.AllowNegative = true;
            this.txtThreshold.Location = new System.Drawing.Point(339, 17);
            this.txtThreshold.MaxLength = 5;
            this.txtThreshold.Name = "txtThreshold";
            this.txtThreshold.Size = new System.Drawing.Size(41, 20);
            this.txtThreshold.TabIndex = 17;
            this.txtThreshold.Text = "0";
            // 
            // lblThreshold
            // 
            this.lblThreshold.AutoSize = true;
            this.lblThreshold.BackColor = System.Drawing.SystemColors.Control;
            this.lblThreshold.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblThreshold.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblThreshold.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblThreshold.Location = new System.Drawing.Point(19, 20);
            this.lblThreshold.Name = "lblThreshold";
            this.lblThreshold.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblThreshold.Size = new System.Drawing.Size(316, 13);
            this.lblThreshold.TabIndex = 16;
            this.lblThreshold.Text = "Point on the Purchase Intent Scale for the Buy/No Buy Threshold";
            // 
            // NoneThresholdSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.cboSelectedUtilityRun);
            this.Controls.Add(this.lblUtilityType);
            this.Controls.Add(this.txtThreshold);
            this.Controls.Add(this.lblThreshold);
            this.Name = "NoneThresholdSettings";
            this.Size = new System.Drawing.Size(422, 146);
            this.Load += new System.EventHandler(this.NoneThresholdSettings_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox cboSelectedUtilityRun;
        private System.Windows.Forms.Label lblUtilityType;
        private NumericTextBox txtThreshold;
        private System.Windows.Forms.Label lblThreshold;
    }
}
