using System;
using System.Drawing;
using System.Windows.Forms;
using ZalmeRex.Core;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Forms
{
	public class AboutForm : Form
	{
		/// <summary>
		/// Read only by the Load handler, to decide whether the academic notice is shown.
		/// </summary>
		private readonly ZalmeRex.Core.ILicenseManager _licenseManager;

		public AboutForm(ZalmeRex.Core.ILicenseManager licenseManager)
		{
			_licenseManager = licenseManager;
			InitializeComponent();		}

		private void cmdClose_Click(Object sender, EventArgs e)
		{
			this.Close();
		}
		
		private void frmAbout_Load(Object sender, EventArgs e)
		{
			// Kept hidden even though the designer already hides it, so it never shows.
			lblDebugVersion.Visible = false;
			lblProductVersion.Text = ZaldeViaConstants.FullVersionPeriods + " " + ZaldeViaConstants.Platform;
			// Character 169 is the © sign, and the end year is read from the clock each time the
			// dialog loads.
			lblCopyright.Text = "Copyright " + Convert.ToChar(169).ToString() + " 1998 - " + DateTime.Now.Year + ".  All rights reserved.";
			// The licence notice only appears for academic licences; otherwise the label stays
			// hidden.
			if (_licenseManager.IsAcademic)
			{
				lblLicInfo.Visible = true;
				lblLicInfo.Text = "Use of this software and service is restricted to non-commercial academic use (school-sponsored field study programs are allowed). Students using this software/service must be enrolled in the accredited academic institution to which the software/service is licensed at the time of use.  Faculty of the licensed institution may use the software/service for non-commercial academic research projects subject to the license limitations.";
			}
		}
		#region "Windows Form Designer generated code "
		
        private System.ComponentModel.IContainer components;
		private ToolTip ToolTipMain;
		private Panel panelImage;
		private Label lblVersionText;
		private Label lblWebSite;
		private Label lblCopyright;
		private Label lblLicInfo;
		
		private Label lblProductVersion;
		private Label lblDebugVersion;
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.panelImage = new System.Windows.Forms.Panel();
            this.lblWebSite = new System.Windows.Forms.Label();
            this.lblCopyright = new System.Windows.Forms.Label();
            this.lblLicInfo = new System.Windows.Forms.Label();
            this.lblDebugVersion = new System.Windows.Forms.Label();
            this.lblVersionText = new System.Windows.Forms.Label();
            this.lblProductVersion = new System.Windows.Forms.Label();
            this.panelImage.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelImage
            // 
            this.panelImage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(145)))));
            this.panelImage.BackgroundImage = global::LighthouseStudio.Core.Properties.Resources.ls_splash;
            this.panelImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelImage.Controls.Add(this.lblWebSite);
            this.panelImage.Controls.Add(this.lblCopyright);
            this.panelImage.Controls.Add(this.lblLicInfo);
            this.panelImage.Controls.Add(this.lblDebugVersion);
            this.panelImage.Controls.Add(this.lblVersionText);
            this.panelImage.Controls.Add(this.lblProductVersion);
            this.panelImage.Location = new System.Drawing.Point(0, 0);
            this.panelImage.Name = "panelImage";
            this.panelImage.Size = new System.Drawing.Size(651, 406);
            this.panelImage.TabIndex = 6;
            // 
            // lblWebSite
            // 
            this.lblWebSite.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblWebSite.BackColor = System.Drawing.Color.Transparent;
            this.lblWebSite.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblWebSite.Font = new System.Drawing.Font("Arial", 8F);
            this.lblWebSite.ForeColor = System.Drawing.Color.AliceBlue;
            this.lblWebSite.Location = new System.Drawing.Point(12, 372);
            this.lblWebSite.Name = "lblWebSite";
            this.lblWebSite.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblWebSite.Size = new System.Drawing.Size(627, 17);
            this.lblWebSite.TabIndex = 10;
            this.lblWebSite.Text = "www.brightwave.example";
            this.lblWebSite.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblCopyright
            // 
            this.lblCopyright.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCopyright.BackColor = System.Drawing.Color.Transparent;
            this.lblCopyright.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCopyright.Font = new System.Drawing.Font("Arial", 8F);
            this.lblCopyright.ForeColor = System.Drawing.Color.AliceBlue;
            this.lblCopyright.Location = new System.Drawing.Point(12, 389);
            this.lblCopyright.Name = "lblCopyright";
            this.lblCopyright.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCopyright.Size = new System.Drawing.Size(627, 17);
            this.lblCopyright.TabIndex = 11;
            this.lblCopyright.Text = "Copyright";
            this.lblCopyright.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblLicInfo
            // 
            this.lblLicInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLicInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblLicInfo.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblLicInfo.Font = new System.Drawing.Font("Arial", 7F);
            this.lblLicInfo.ForeColor = System.Drawing.Color.AliceBlue;
            this.lblLicInfo.Location = new System.Drawing.Point(12, 9);
            this.lblLicInfo.Name = "lblLicInfo";
            this.lblLicInfo.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblLicInfo.Size = new System.Drawing.Size(627, 59);
            this.lblLicInfo.TabIndex = 9;
            this.lblLicInfo.Text = "Lab";
            this.lblLicInfo.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblLicInfo.Visible = false;
            // 
            // lblDebugVersion
            // 
            this.lblDebugVersion.BackColor = System.Drawing.Color.Transparent;
            this.lblDebugVersion.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblDebugVersion.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDebugVersion.ForeColor = System.Drawing.Color.Red;
            this.lblDebugVersion.Location = new System.Drawing.Point(12, 197);
            this.lblDebugVersion.Name = "lblDebugVersion";
            this.lblDebugVersion.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblDebugVersion.Size = new System.Drawing.Size(627, 41);
            this.lblDebugVersion.TabIndex = 0;
            this.lblDebugVersion.Text = "Debug Version";
            this.lblDebugVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblDebugVersion.Visible = false;
            // 
            // lblVersionText
            // 
            this.lblVersionText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblVersionText.BackColor = System.Drawing.Color.Transparent;
            this.lblVersionText.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblVersionText.Font = new System.Drawing.Font("Arial", 12F);
            this.lblVersionText.ForeColor = System.Drawing.Color.AliceBlue;
            this.lblVersionText.Location = new System.Drawing.Point(193, 338);
            this.lblVersionText.Name = "lblVersionText";
            this.lblVersionText.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblVersionText.Size = new System.Drawing.Size(147, 24);
            this.lblVersionText.TabIndex = 7;
            this.lblVersionText.Text = "Version";
            this.lblVersionText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblProductVersion
            // 
            this.lblProductVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblProductVersion.BackColor = System.Drawing.Color.Transparent;
            this.lblProductVersion.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblProductVersion.Font = new System.Drawing.Font("Arial", 12F);
            this.lblProductVersion.ForeColor = System.Drawing.Color.AliceBlue;
            this.lblProductVersion.Location = new System.Drawing.Point(340, 338);
            this.lblProductVersion.Name = "lblProductVersion";
            this.lblProductVersion.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblProductVersion.Size = new System.Drawing.Size(114, 24);
            this.lblProductVersion.TabIndex = 8;
            this.lblProductVersion.Text = "8.0.0";
            this.lblProductVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // AboutForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(145)))));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(651, 407);
            this.Controls.Add(this.panelImage);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "AboutForm";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "About Brightwave Lighthouse Studio";
            this.Load += new System.EventHandler(this.frmAbout_Load);
            this.panelImage.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
		protected override void Dispose(bool Disposing)
		{
			// Only managed disposal releases the container that owns the tooltip, and the
			// finalizer path skips it.
			if (Disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(Disposing);
		}

	}
}
