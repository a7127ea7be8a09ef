namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    partial class AcbcMonotoneRegressionSettingsView
    {
        #region Component Designer generated code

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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.fraFitCriterion = new System.Windows.Forms.GroupBox();
            this.optLinearTheta = new System.Windows.Forms.RadioButton();
            this.optQuadraticTheta = new System.Windows.Forms.RadioButton();
            this.fraMonoRegMissingLevels = new System.Windows.Forms.GroupBox();
            this.cboMonoRegMissingLevels = new System.Windows.Forms.ComboBox();
            this.lblExtrapolationPercentage = new System.Windows.Forms.Label();
            this.lblMonoRegMissingLevels = new System.Windows.Forms.Label();
            this.lblMonoRegUnavailablePartWorthValue = new System.Windows.Forms.Label();
            this.txtExtrapolationPercentage = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this.txtMonoRegUnavailablePartWorthValue = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this.fraFitCriterion.SuspendLayout();
            this.fraMonoRegMissingLevels.SuspendLayout();
            this.SuspendLayout();
            // 
            // fraFitCriterion
            // 
            this.fraFitCriterion.Controls.Add(this.optLinearTheta);
            this.fraFitCriterion.Controls.Add(this.optQuadraticTheta);
            this.fraFitCriterion.Location = new System.Drawing.Point(3, 115);
            this.fraFitCriterion.Name = "fraFitCriterion";
            this.fraFitCriterion.Size = new System.Drawing.Size(425, 81);
            this.fraFitCriterion.TabIndex = 3;
            this.fraFitCriterion.TabStop = false;
            this.fraFitCriterion.Text = "Criterion for Fit";
            // 
            // optLinearTheta
            // 
            this.optLinearTheta.BackColor = System.Drawing.SystemColors.Control;
            this.optLinearTheta.Cursor = System.Windows.Forms.Cursors.Default;
            this.optLinearTheta.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optLinearTheta.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optLinearTheta.Location = new System.Drawing.Point(16, 24);
            this.optLinearTheta.Name = "optLinearTheta";
            this.optLinearTheta.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optLinearTheta.Size = new System.Drawing.Size(281, 17);
            this.optLinearTheta.TabIndex = 0;
            this.optLinearTheta.TabStop = true;
            this.optLinearTheta.Text = "Use Linear Theta";
            this.optLinearTheta.UseVisualStyleBackColor = false;
            // 
            // optQuadraticTheta
            // 
            this.optQuadraticTheta.BackColor = System.Drawing.SystemColors.Control;
            this.optQuadraticTheta.Cursor = System.Windows.Forms.Cursors.Default;
            this.optQuadraticTheta.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optQuadraticTheta.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optQuadraticTheta.Location = new System.Drawing.Point(16, 48);
            this.optQuadraticTheta.Name = "optQuadraticTheta";
            this.optQuadraticTheta.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optQuadraticTheta.Size = new System.Drawing.Size(281, 17);
            this.optQuadraticTheta.TabIndex = 1;
            this.optQuadraticTheta.TabStop = true;
            this.optQuadraticTheta.Text = "Use Quadratic Theta";
            this.optQuadraticTheta.UseVisualStyleBackColor = false;
            // 
            // fraMonoRegMissingLevels
            // 
            this.fraMonoRegMissingLevels.Controls.Add(this.cboMonoRegMissingLevels);
            this.fraMonoRegMissingLevels.Controls.Add(this.txtExtrapolationPercentage);
            this.fraMonoRegMissingLevels.Controls.Add(this.lblExtrapolationPercentage);
            this.fraMonoRegMissingLevels.Controls.Add(this.lblMonoRegMissingLevels);
            this.fraMonoRegMissingLevels.Controls.Add(this.lblMonoRegUnavailablePartWorthValue);
            this.fraMonoRegMissingLevels.Controls.Add(this.txtMonoRegUnavailablePartWorthValue);
            this.fraMonoRegMissingLevels.Location = new System.Drawing.Point(3, 3);
            this.fraMonoRegMissingLevels.Name = "fraMonoRegMissingLevels";
            this.fraMonoRegMissingLevels.Size = new System.Drawing.Size(425, 97);
            this.fraMonoRegMissingLevels.TabIndex = 2;
            this.fraMonoRegMissingLevels.TabStop = false;
            this.fraMonoRegMissingLevels.Text = "Attributes Involving Constructed Lists";
            // 
            // cboMonoRegMissingLevels
            // 
            this.cboMonoRegMissingLevels.BackColor = System.Drawing.SystemColors.Window;
            this.cboMonoRegMissingLevels.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboMonoRegMissingLevels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMonoRegMissingLevels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMonoRegMissingLevels.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboMonoRegMissingLevels.Location = new System.Drawing.Point(96, 24);
            this.cboMonoRegMissingLevels.Name = "cboMonoRegMissingLevels";
            this.cboMonoRegMissingLevels.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboMonoRegMissingLevels.Size = new System.Drawing.Size(281, 21);
            this.cboMonoRegMissingLevels.TabIndex = 0;
            this.cboMonoRegMissingLevels.SelectedIndexChanged += new System.EventHandler(this.cboMonoRegMissingLevels_SelectedIndexChanged);
            // 
            // lblExtrapolationPercentage
            // 
            this.lblExtrapolationPercentage.BackColor = System.Drawing.SystemColors.Control;
            this.lblExtrapolationPercentage.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblExtrapolationPercentage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblExtrapolationPercentage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblExtrapolationPercentage.Location = new System.Drawing.Point(7, 56);
            this.lblExtrapolationPercentage.Name = "lblExtrapolationPercentage";
            this.lblExtrapolationPercentage.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblExtrapolationPercentage.Size = new System.Drawing.Size(167, 17);
            this.lblExtrapolationPercentage.TabIndex = 3;
            this.lblExtrapolationPercentage.Text = "Extrapolation Percentage";
            this.lblExtrapolationPercentage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMonoRegMissingLevels
            // 
            this.lblMonoRegMissingLevels.BackColor = System.Drawing.SystemColors.Control;
            this.lblMonoRegMissingLevels.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblMonoRegMissingLevels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMonoRegMissingLevels.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMonoRegMissingLevels.Location = new System.Drawing.Point(6, 26);
            this.lblMonoRegMissingLevels.Name = "lblMonoRegMissingLevels";
            this.lblMonoRegMissingLevels.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblMonoRegMissingLevels.Size = new System.Drawing.Size(83, 17);
            this.lblMonoRegMissingLevels.TabIndex = 0;
            this.lblMonoRegMissingLevels.Text = "Missing Levels";
            this.lblMonoRegMissingLevels.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblMonoRegUnavailablePartWorthValue
            // 
            this.lblMonoRegUnavailablePartWorthValue.BackColor = System.Drawing.SystemColors.Control;
            this.lblMonoRegUnavailablePartWorthValue.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblMonoRegUnavailablePartWorthValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMonoRegUnavailablePartWorthValue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMonoRegUnavailablePartWorthValue.Location = new System.Drawing.Point(14, 56);
            this.lblMonoRegUnavailablePartWorthValue.Name = "lblMonoRegUnavailablePartWorthValue";
            this.lblMonoRegUnavailablePartWorthValue.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblMonoRegUnavailablePartWorthValue.Size = new System.Drawing.Size(160, 17);
            this.lblMonoRegUnavailablePartWorthValue.TabIndex = 2;
            this.lblMonoRegUnavailablePartWorthValue.Text = "\"Unavailable\" Part-Worth Value";
            this.lblMonoRegUnavailablePartWorthValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtExtrapolationPercentage
            // 
            this.txtExtrapolationPercentage.Location = new System.Drawing.Point(182, 55);
            this.txtExtrapolationPercentage.MaxLength = 9;
            this.txtExtrapolationPercentage.Name = "txtExtrapolationPercentage";
            this.txtExtrapolationPercentage.Size = new System.Drawing.Size(97, 20);
            this.txtExtrapolationPercentage.TabIndex = 8;
            this.txtExtrapolationPercentage.Text = "0";
            // 
            // txtMonoRegUnavailablePartWorthValue
            // 
            this.txtMonoRegUnavailablePartWorthValue.Location = new System.Drawing.Point(182, 55);
            this.txtMonoRegUnavailablePartWorthValue.MaxLength = 9;
            this.txtMonoRegUnavailablePartWorthValue.Name = "txtMonoRegUnavailablePartWorthValue";
            this.txtMonoRegUnavailablePartWorthValue.Size = new System.Drawing.Size(97, 20);
            this.txtMonoRegUnavailablePartWorthValue.TabIndex = 1;
            this.txtMonoRegUnavailablePartWorthValue.Text = "0";
            this.txtMonoRegUnavailablePartWorthValue.Visible = false;
            // 
            // AcbcMonotoneRegressionSettingsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.fraFitCriterion);
            this.Controls.Add(this.fraMonoRegMissingLevels);
            this.Name = "AcbcMonoRegSettingsControl";
            this.Size = new System.Drawing.Size(433, 203);
            this.fraFitCriterion.ResumeLayout(false);
            this.fraMonoRegMissingLevels.ResumeLayout(false);
            this.fraMonoRegMissingLevels.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox fraFitCriterion;
        private System.Windows.Forms.RadioButton optLinearTheta;
        private System.Windows.Forms.RadioButton optQuadraticTheta;
        private System.Windows.Forms.GroupBox fraMonoRegMissingLevels;
        private System.Windows.Forms.ComboBox cboMonoRegMissingLevels;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox txtExtrapolationPercentage;
        private System.Windows.Forms.Label lblExtrapolationPercentage;
        private System.Windows.Forms.Label lblMonoRegMissingLevels;
        private System.Windows.Forms.Label lblMonoRegUnavailablePartWorthValue;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox txtMonoRegUnavailablePartWorthValue;
    }
}
