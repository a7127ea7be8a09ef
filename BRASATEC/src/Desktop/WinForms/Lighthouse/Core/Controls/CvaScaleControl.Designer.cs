using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    partial class CvaScaleControl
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
            this.cboScaleDirection = new System.Windows.Forms.ComboBox();
            this.cboRecodeMethod = new System.Windows.Forms.ComboBox();
            this.txtScaleMin = new NumericTextBox();
            this.txtScaleMax = new NumericTextBox();
            this.lblScaleDirection = new System.Windows.Forms.Label();
            this.lblScaleMin = new System.Windows.Forms.Label();
            this.lblScaleMax = new System.Windows.Forms.Label();
            this.lblScaleInstructions = new System.Windows.Forms.Label();
            this.lblRecodeMethod = new System.Windows.Forms.Label();
            this.lblMonoRegNote = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cboScaleDirection
            // 
            this.cboScaleDirection.BackColor = System.Drawing.SystemColors.Window;
            this.cboScaleDirection.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboScaleDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboScaleDirection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboScaleDirection.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboScaleDirection.Location = new System.Drawing.Point(91, 105);
            this.cboScaleDirection.Name = "cboScaleDirection";
            this.cboScaleDirection.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboScaleDirection.Size = new System.Drawing.Size(153, 21);
            this.cboScaleDirection.TabIndex = 15;
            // 
            // cboRecodeMethod
            // 
            this.cboRecodeMethod.BackColor = System.Drawing.SystemColors.Window;
            this.cboRecodeMethod.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboRecodeMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRecodeMethod.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboRecodeMethod.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboRecodeMethod.Items.AddRange(new object[] {
            "None",
            "Zero-Centered",
            "Logit"});
            this.cboRecodeMethod.Location = new System.Drawing.Point(91, 143);
            this.cboRecodeMethod.Name = "cboRecodeMethod";
            this.cboRecodeMethod.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboRecodeMethod.Size = new System.Drawing.Size(153, 21);
            this.cboRecodeMethod.TabIndex = 17;
            // 
            // txtScaleMin
            // 
            this.txtScaleMin.AllowDecimal = true;
            this.txtScaleMin.AllowNegative = true;
            this.txtScaleMin.Location = new System.Drawing.Point(171, 48);
            this.txtScaleMin.MaxLength = 6;
            this.txtScaleMin.Name = "txtScaleMin";
            this.txtScaleMin.Size = new System.Drawing.Size(73, 20);
            this.txtScaleMin.TabIndex = 11;
            this.txtScaleMin.Text = "0";
            // 
            // txtScaleMax
            // 
            this.txtScaleMax.AllowDecimal = true;
            this.txtScaleMax.AllowNegative = true;
            this.txtScaleMax.Location = new System.Drawing.Point(171, 72);
            this.txtScaleMax.MaxLength = 5;
            this.txtScaleMax.Name = "txtScaleMax";
            this.txtScaleMax.Size = new System.Drawing.Size(73, 20);
            this.txtScaleMax.TabIndex = 13;
            this.txtScaleMax.Text = "0";
            // 
            // lblScaleDirection
            // 
            this.lblScaleDirection.BackColor = System.Drawing.SystemColors.Control;
            this.lblScaleDirection.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblScaleDirection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblScaleDirection.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblScaleDirection.Location = new System.Drawing.Point(29, 108);
            this.lblScaleDirection.Name = "lblScaleDirection";
            this.lblScaleDirection.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblScaleDirection.Size = new System.Drawing.Size(59, 17);
            this.lblScaleDirection.TabIndex = 14;
            this.lblScaleDirection.Text = "Scale Direction";
            this.lblScaleDirection.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblScaleMin
            // 
            this.lblScaleMin.BackColor = System.Drawing.SystemColors.Control;
            this.lblScaleMin.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblScaleMin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblScaleMin.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblScaleMin.Location = new System.Drawing.Point(40, 51);
            this.lblScaleMin.Name = "lblScaleMin";
            this.lblScaleMin.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblScaleMin.Size = new System.Drawing.Size(129, 17);
            this.lblScaleMin.TabIndex = 10;
            this.lblScaleMin.Text = "Minimum Scale Value";
            this.lblScaleMin.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblScaleMax
            // 
            this.lblScaleMax.BackColor = System.Drawing.SystemColors.Control;
            this.lblScaleMax.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblScaleMax.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblScaleMax.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblScaleMax.Location = new System.Drawing.Point(40, 74);
            this.lblScaleMax.Name = "lblScaleMax";
            this.lblScaleMax.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblScaleMax.Size = new System.Drawing.Size(129, 17);
            this.lblScaleMax.TabIndex = 12;
            this.lblScaleMax.Text = "Maximum Scale Value";
            this.lblScaleMax.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblScaleInstructions
            // 
            this.lblScaleInstructions.BackColor = System.Drawing.SystemColors.Control;
            this.lblScaleInstructions.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblScaleInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblScaleInstructions.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblScaleInstructions.Location = new System.Drawing.Point(28, 16);
            this.lblScaleInstructions.Name = "lblScaleInstructions";
            this.lblScaleInstructions.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblScaleInstructions.Size = new System.Drawing.Size(224, 29);
            this.lblScaleInstructions.TabIndex = 9;
            this.lblScaleInstructions.Text = "Specify the min and max values used in your CVA questionnaire:";
            // 
            // lblRecodeMethod
            // 
            this.lblRecodeMethod.BackColor = System.Drawing.SystemColors.Control;
            this.lblRecodeMethod.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblRecodeMethod.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRecodeMethod.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRecodeMethod.Location = new System.Drawing.Point(29, 146);
            this.lblRecodeMethod.Name = "lblRecodeMethod";
            this.lblRecodeMethod.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblRecodeMethod.Size = new System.Drawing.Size(59, 17);
            this.lblRecodeMethod.TabIndex = 16;
            this.lblRecodeMethod.Text = "Recode Method";
            this.lblRecodeMethod.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblMonoRegNote
            // 
            this.lblMonoRegNote.BackColor = System.Drawing.SystemColors.Control;
            this.lblMonoRegNote.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblMonoRegNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMonoRegNote.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMonoRegNote.Location = new System.Drawing.Point(16, 182);
            this.lblMonoRegNote.Margin = new System.Windows.Forms.Padding(3);
            this.lblMonoRegNote.Name = "lblMonoRegNote";
            this.lblMonoRegNote.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblMonoRegNote.Size = new System.Drawing.Size(249, 27);
            this.lblMonoRegNote.TabIndex = 18;
            this.lblMonoRegNote.Text = "NOTE:  Monotone Regression should only be used for ranking data.  Use OLS for rati" +
    "ngs.";
            // 
            // CvaScaleControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.lblMonoRegNote);
            this.Controls.Add(this.cboScaleDirection);
            this.Controls.Add(this.cboRecodeMethod);
            this.Controls.Add(this.txtScaleMin);
            this.Controls.Add(this.txtScaleMax);
            this.Controls.Add(this.lblScaleDirection);
            this.Controls.Add(this.lblScaleMin);
            this.Controls.Add(this.lblScaleMax);
            this.Controls.Add(this.lblScaleInstructions);
            this.Controls.Add(this.lblRecodeMethod);
            this.Name = "CvaScaleControl";
            this.Size = new System.Drawing.Size(301, 238);
            this.Load += new System.EventHandler(this.CvaScaleControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.ComboBox cboScaleDirection;
        private System.Windows.Forms.ComboBox cboRecodeMethod;
        private NumericTextBox txtScaleMin;
        private NumericTextBox txtScaleMax;
        private Label lblScaleDirection;
        private Label lblScaleMin;
        private Label lblScaleMax;
        private Label lblScaleInstructions;
        private Label lblRecodeMethod;
        private Label lblMonoRegNote;
    }
}
