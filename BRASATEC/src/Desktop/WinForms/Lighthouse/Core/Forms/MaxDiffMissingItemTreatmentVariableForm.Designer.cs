using static System.Globalization.CultureInfo;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    partial class MaxDiffMissingItemTreatmentVariableForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ComboBox _treatmentVariable;
        private System.Windows.Forms.Button _btOk;
        private System.Windows.Forms.Button _cancelButton;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._treatmentVariable = new System.Windows.Forms.ComboBox();
            this._btOk = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _treatmentVariable
            // 
            this._treatmentVariable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this._treatmentVariable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._treatmentVariable.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._treatmentVariable.FormattingEnabled = true;
            this._treatmentVariable.Location = new System.Drawing.Point(12, 12);
            this._treatmentVariable.Name = "_treatmentVariable";
            this._treatmentVariable.Size = new System.Drawing.Size(360, 21);
            this._treatmentVariable.TabIndex = 0;
            // 
            // _btOk
            // 
            this._btOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btOk.Location = new System.Drawing.Point(216, 46);
            this._btOk.Name = "_btOk";
            this._btOk.Size = new System.Drawing.Size(75, 23);
            this._btOk.TabIndex = 1;
            this._btOk.Text = "OK";
            this._btOk.UseVisualStyleBackColor = true;
            this._btOk.Click += new System.EventHandler(this.Ok_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(297, 46);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(75, 23);
            this._cancelButton.TabIndex = 2;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            // 
            // MissingItemTreatmentVariableForm
            // 
            this.AcceptButton = this._btOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(384, 81);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._btOk);
            this.Controls.Add(this._treatmentVariable);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "MaxDiffMissingItemTreatmentVariableForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Variable";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
