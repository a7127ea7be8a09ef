using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.WinForms.Application
{
    [ExcludeFromCodeCoverage]
    partial class VersionUpdateForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblDownloadLink = new System.Windows.Forms.Label();
            this.lblHeader = new System.Windows.Forms.Label();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.lnkHistory = new System.Windows.Forms.LinkLabel();
            this.lblHistory = new System.Windows.Forms.Label();
            this.txtUpdateInfo = new System.Windows.Forms.TextBox();
            this.table = new System.Windows.Forms.TableLayoutPanel();
            this.viewUpdateOption = new BRASATEC.Forms.Controls.VersionUpdateOptionView();
            this.table.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblDownloadLink
            // 
            this.lblDownloadLink.AutoSize = true;
            this.table.SetColumnSpan(this.lblDownloadLink, 4);
            this.lblDownloadLink.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDownloadLink.Location = new System.Drawing.Point(3, 259);
            this.lblDownloadLink.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.lblDownloadLink.Name = "lblDownloadLink";
            this.lblDownloadLink.Size = new System.Drawing.Size(464, 13);
            this.lblDownloadLink.TabIndex = 4;
            this.lblDownloadLink.Text = "Would you like to visit the product download page at the Brightfield Labs websit" +
    "e?";
            // 
            // lblHeader
            // 
            this.lblHeader.AutoSize = true;
            this.table.SetColumnSpan(this.lblHeader, 4);
            this.lblHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblHeader.Location = new System.Drawing.Point(3, 0);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(464, 13);
            this.lblHeader.TabIndex = 0;
            this.lblHeader.Text = "An update to this software is available:";
            // 
            // btOK
            // 
            this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btOK.AutoSize = true;
            this.btOK.Location = new System.Drawing.Point(157, 287);
            this.btOK.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(75, 23);
            this.btOK.TabIndex = 5;
            this.btOK.Text = "Yes";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.AutoSize = true;
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(238, 287);
            this.btCancel.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 6;
            this.btCancel.Text = "No";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // lnkHistory
            // 
            this.lnkHistory.AutoSize = true;
            this.table.SetColumnSpan(this.lnkHistory, 4);
            this.lnkHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lnkHistory.Location = new System.Drawing.Point(10, 236);
            this.lnkHistory.Margin = new System.Windows.Forms.Padding(10, 5, 3, 5);
            this.lnkHistory.Name = "lnkHistory";
            this.lnkHistory.Size = new System.Drawing.Size(457, 13);
            this.lnkHistory.TabIndex = 3;
            this.lnkHistory.TabStop = true;
            this.lnkHistory.Text = "http://www.brightfieldlabs.example/version/product/history.html";
            this.lnkHistory.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkHistory_LinkClicked);
            // 
            // lblHistory
            // 
            this.lblHistory.AutoSize = true;
            this.table.SetColumnSpan(this.lblHistory, 4);
            this.lblHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblHistory.Location = new System.Drawing.Point(3, 213);
            this.lblHistory.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.lblHistory.Name = "lblHistory";
            this.lblHistory.Size = new System.Drawing.Size(464, 13);
            this.lblHistory.TabIndex = 2;
            this.lblHistory.Text = "The product version history can be found at:";
            // 
            // txtUpdateInfo
            // 
            this.table.SetColumnSpan(this.txtUpdateInfo, 4);
            this.txtUpdateInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtUpdateInfo.Location = new System.Drawing.Point(3, 16);
            this.txtUpdateInfo.Multiline = true;
            this.txtUpdateInfo.Name = "txtUpdateInfo";
            this.txtUpdateInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtUpdateInfo.Size = new System.Drawing.Size(464, 189);
            this.txtUpdateInfo.TabIndex = 1;
            // 
            // table
            // 
            this.table.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.table.AutoSize = true;
            this.table.ColumnCount = 4;
            this.table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.table.Controls.Add(this.lblHeader, 0, 0);
            this.table.Controls.Add(this.viewUpdateOption, 0, 6);
            this.table.Controls.Add(this.btCancel, 2, 5);
            this.table.Controls.Add(this.lnkHistory, 0, 3);
            this.table.Controls.Add(this.btOK, 1, 5);
            this.table.Controls.Add(this.txtUpdateInfo, 0, 1);
            this.table.Controls.Add(this.lblHistory, 0, 2);
            this.table.Controls.Add(this.lblDownloadLink, 0, 4);
            this.table.Location = new System.Drawing.Point(12, 12);
            this.table.Name = "table";
            this.table.RowCount = 7;
            this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.table.Size = new System.Drawing.Size(470, 352);
            this.table.TabIndex = 0;
            // 
            // viewUpdateOption
            // 
            this.viewUpdateOption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.table.SetColumnSpan(this.viewUpdateOption, 4);
            this.viewUpdateOption.Location = new System.Drawing.Point(3, 328);
            this.viewUpdateOption.Margin = new System.Windows.Forms.Padding(3, 15, 3, 3);
            this.viewUpdateOption.Name = "viewUpdateOption";
            this.viewUpdateOption.Size = new System.Drawing.Size(325, 21);
            this.viewUpdateOption.TabIndex = 7;
            // 
            // VersionUpdateForm
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(494, 376);
            this.Controls.Add(this.table);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "VersionUpdateForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Available Update";
            this.Load += new System.EventHandler(this.VersionUpdateForm_Load);
            this.table.ResumeLayout(false);
            this.table.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblDownloadLink;
        private System.Windows.Forms.Label lblHeader;
        private Forms.Controls.VersionUpdateOptionView viewUpdateOption;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.LinkLabel lnkHistory;
        private System.Windows.Forms.Label lblHistory;
        private System.Windows.Forms.TextBox txtUpdateInfo;
        private System.Windows.Forms.TableLayoutPanel table;
    }
}
