using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.WinForms.Licensing
{
    [GeneratedCode("System.Windows.Forms.Design", "2.0.0.0")]
    partial class LicenseListForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ListView lvLicenses;
        private System.Windows.Forms.ColumnHeader chProduct;
        private System.Windows.Forms.ColumnHeader chSize;
        private System.Windows.Forms.ColumnHeader chSubscription;
        private System.Windows.Forms.ColumnHeader chLicenseMode;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            this.lvLicenses = new System.Windows.Forms.ListView();
            this.chProduct = new System.Windows.Forms.ColumnHeader();
            this.chSize = new System.Windows.Forms.ColumnHeader();
            this.chSubscription = new System.Windows.Forms.ColumnHeader();
            this.chLicenseMode = new System.Windows.Forms.ColumnHeader();

            this.SuspendLayout();

            // 
            // lvLicenses
            // 
            lvLicenses.Columns.AddRange(new[] { this.chProduct, this.chSize, this.chSubscription, this.chLicenseMode });
            lvLicenses.Dock = System.Windows.Forms.DockStyle.Fill;
            lvLicenses.FullRowSelect = true;
            lvLicenses.GridLines = true;
            lvLicenses.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            lvLicenses.HideSelection = false;
            lvLicenses.Location = new System.Drawing.Point(0, 0);
            lvLicenses.Margin = new System.Windows.Forms.Padding(0);
            lvLicenses.Name = "lvLicenses";
            lvLicenses.Size = new System.Drawing.Size(584, 461);
            lvLicenses.TabIndex = 3;
            lvLicenses.UseCompatibleStateImageBehavior = false;
            lvLicenses.View = System.Windows.Forms.View.Details;

            // 
            // chProduct
            // 
            this.chProduct.Text = "Product";
            this.chProduct.Width = 150;

            // 
            // chSize
            // 
            this.chSize.Text = "Size";
            this.chSize.Width = 150;

            // 
            // chSubscription
            // 
            this.chSubscription.Text = "Expiration";
            this.chSubscription.Width = 100;

            // 
            // chLicenseMode
            // 
            this.chLicenseMode.Text = "License Suite";
            this.chLicenseMode.Width = 120;

            // 
            // LicenseListForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(584, 461);
            this.Controls.Add(this.lvLicenses);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(6);
            this.Name = "LicenseListForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Licensed Products";
            this.Load += new System.EventHandler(this.LicenseListForm_Load);

            this.ResumeLayout(false);
        }

        #endregion
    }
}
