namespace BRASATEC.Desktop.WinForms.Core
{
    partial class FontSelectionView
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
            this.lblFont = new System.Windows.Forms.Label();
            this.btChange = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblFont
            // 
            this.lblFont.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFont.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFont.Location = new System.Drawing.Point(102, 0);
            this.lblFont.Name = "lblFont";
            this.lblFont.Size = new System.Drawing.Size(398, 23);
            this.lblFont.TabIndex = 3;
            this.lblFont.Text = "Courier New, 8.25 pt";
            this.lblFont.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btChange
            // 
            this.btChange.Location = new System.Drawing.Point(0, 0);
            this.btChange.Name = "btChange";
            this.btChange.Size = new System.Drawing.Size(96, 23);
            this.btChange.TabIndex = 2;
            this.btChange.Text = "Change Font...";
            this.btChange.UseVisualStyleBackColor = true;
            this.btChange.Click += new System.EventHandler(this.btChange_Click);
            // 
            // FontSelectionView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lblFont);
            this.Controls.Add(this.btChange);
            this.Name = "FontSelectionView";
            this.Size = new System.Drawing.Size(500, 23);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblFont;
        private System.Windows.Forms.Button btChange;
    }
}
