/*
 * Shows a status message and up to three URLs, each as a clickable link with a clipboard copy
 * button beside it. Callers fill the string properties, then the Load handler copies them into the
 * labels; the link handlers open the stored property values, while the copy buttons copy the label
 * text. Each copy button shows a short "Copied!" tooltip through one shared ToolTip. The Close
 * button returns DialogResult.OK and is the accept button, so Enter also closes the dialog; the
 * help button and F1 open the same help topic.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Forms
{
    /// <summary>
    /// Dialog listing the survey access, admin and optional one-click links. Set Message,
    /// LoginLink, AdminLink, OneClickLink and ServerSettings before showing it, because Load reads
    /// them once.
    /// </summary>
    public class StudyLinksForm : Form
    {
        private IContainer components;
        private Button cmdClose;
        private Label lblOneClickExample;
        private Label lblStatus;
        private Label lblAccessLink;
        private Label lblAdminModule;

        /// <summary>
        /// Shared by all three copy handlers; 1200 ms keeps the "Copied!" tip up for 1.2 seconds.
        /// </summary>
        private const int toolTipDelay = 1200;
        private Panel panelTitle;
        private LinkLabel lkLogin;
        private LinkLabel lkAdmin;
        private LinkLabel lkOneClickExampleText;
        private Button btnCopyLogin;
        private Button btnCopyAdmin;
        private Button btnCopyOneClickExample;
        private ToolTip ttCopied;
        /// <summary>
        /// Each catcher label sits at x=395, just past its copy button (x=368, width 25), and a few
        /// pixels above it.
        /// </summary>
        private Label lblCopyLoginTooltipCatcher;
        private Label lblCopyAdminTooltipCatcher;
        private Label lblCopyOneClickTooltipCatcher;
        private Button cmdHelp;

        public string Message
        {
            get; set;
        }

        public string LoginLink
        {
            get; set;
        }

        public string AdminLink
        {
            get; set;
        }

        public string OneClickLink
        {
            get; set;
        }

        /// <summary>
        /// Must be set before the admin link is clicked; its admin user name and password are read
        /// there.
        /// </summary>
        public ServerSettings ServerSettings
        {
            get; set;
        }

        public StudyLinksForm()
        {
            InitializeComponent();
        }

        private void StudyLinksForm_Load(object sender, EventArgs e)
        {
            lblStatus.Text = Message;
            lkLogin.Text = LoginLink;
            lkAdmin.Text = AdminLink;

            // The one-click row (caption, link and copy button) shows only when OneClickLink is
            // non-empty; the link text is still assigned below.
            lblOneClickExample.Visible = lkOneClickExampleText.Visible = btnCopyOneClickExample.Visible = !String.IsNullOrEmpty(OneClickLink);
            lkOneClickExampleText.Text = OneClickLink;

            // Places the access link caption 10 pixels below the title panel, whose height depends
            // on the Message shown.
            lblAccessLink.Top = panelTitle.Bottom + 10;
        }

        private void lkAdmin_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Only a left click acts; other mouse buttons do nothing.
            if(e.Button == MouseButtons.Left)
            {
                // The helper opens the link with the study's admin credentials so the browser can
                // sign in automatically.
                UploadHelpers.AutoOpenAdminModule(BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton.Study, AdminLink, LighthouseApplicationSingleton.Instance.DialogService);
            }
            
        }

        /// <summary>
        /// Opens the LoginLink property itself, not the label text, so the two differ only if the
        /// property changes after Load.
        /// </summary>
        private void lkLogin_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if(e.Button == MouseButtons.Left)
            {
                SystemHelpers.OpenUrl(LoginLink, LighthouseApplicationSingleton.Instance.DialogService);
            }
        }

        /// <summary>
        /// Reachable only when OneClickLink was non-empty at Load, since the link is hidden
        /// otherwise.
        /// </summary>
        private void lkOneClickExampleText_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if(e.Button == MouseButtons.Left)
            {
                SystemHelpers.OpenUrl(OneClickLink, LighthouseApplicationSingleton.Instance.DialogService);
            }   
        }

        private void btnCopyLogin_Click(object sender, EventArgs e)
        {
            // Copies the displayed text, which StudyLinksForm_Load set from LoginLink.
            ClipboardHelpers.SetDataObject(lkLogin.Text);
            // The tooltip is anchored to a zero-width label beside the copy button, and hides
            // after toolTipDelay milliseconds.
            ttCopied.Show("Copied!", (IWin32Window)lblCopyLoginTooltipCatcher, toolTipDelay);
        }

        /// <summary>
        /// Copies lkAdmin.Text rather than AdminLink, mirroring the login copy button.
        /// </summary>
        private void btnCopyAdmin_Click(object sender, EventArgs e)
        {
            ClipboardHelpers.SetDataObject(lkAdmin.Text);
            ttCopied.Show("Copied!", (IWin32Window)lblCopyAdminTooltipCatcher, toolTipDelay);
        }

        /// <summary>
        /// The button is hidden when OneClickLink was empty at Load, so in normal use this copies a
        /// real one-click link.
        /// </summary>
        private void btnCopyOneClickExample_Click(object sender, EventArgs e)
        {
            ClipboardHelpers.SetDataObject(lkOneClickExampleText.Text);
            ttCopied.Show("Copied!", (IWin32Window)lblCopyOneClickTooltipCatcher, toolTipDelay);
        }

        private void cmdHelp_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// F1 opens the same help topic as the help button.
        /// </summary>
        private void StudyLinksForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        /// <summary>
        /// One place for the topic ID, so the help button and F1 cannot drift to different topics.
        /// </summary>
        private void ShowHelp()
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("HID_WEB_ONECLICK");
        }

        /// <summary>
        /// The container holds ttCopied; the child controls are released by base.Dispose through
        /// the form's Controls collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a fixed 407x296 client area and wires every event handler. The link labels set
        /// UseMnemonic to false so an ampersand in a URL displays literally instead of becoming an
        /// accelerator underline. The placeholder texts set here are replaced in
        /// StudyLinksForm_Load. Layout is suspended while controls are added and positioned, then
        /// resumed once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmdClose = new System.Windows.Forms.Button();
            this.lblOneClickExample = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblAdminModule = new System.Windows.Forms.Label();
            this.lblAccessLink = new System.Windows.Forms.Label();
            this.panelTitle = new System.Windows.Forms.Panel();
            this.lkLogin = new System.Windows.Forms.LinkLabel();
            this.lkAdmin = new System.Windows.Forms.LinkLabel();
            this.lkOneClickExampleText = new System.Windows.Forms.LinkLabel();
            this.btnCopyLogin = new System.Windows.Forms.Button();
            this.btnCopyAdmin = new System.Windows.Forms.Button();
            this.btnCopyOneClickExample = new System.Windows.Forms.Button();
            this.ttCopied = new System.Windows.Forms.ToolTip(this.components);
            this.lblCopyLoginTooltipCatcher = new System.Windows.Forms.Label();
            this.lblCopyAdminTooltipCatcher = new System.Windows.Forms.Label();
            this.lblCopyOneClickTooltipCatcher = new System.Windows.Forms.Label();
            this.cmdHelp = new System.Windows.Forms.Button();
            this.panelTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdClose
            // 
            this.cmdClose.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdClose.Location = new System.Drawing.Point(320, 259);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(75, 25);
            this.cmdClose.TabIndex = 16;
            this.cmdClose.Text = "Close";
            this.cmdClose.UseVisualStyleBackColor = true;
            // 
            // lblOneClickExample
            // 
            this.lblOneClickExample.AutoSize = true;
            this.lblOneClickExample.Location = new System.Drawing.Point(9, 182);
            this.lblOneClickExample.Name = "lblOneClickExample";
            this.lblOneClickExample.Size = new System.Drawing.Size(122, 13);
            this.lblOneClickExample.TabIndex = 4;
            this.lblOneClickExample.Text = "One Click Link Example:";
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.Location = new System.Drawing.Point(0, 0);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(280, 17);
            this.lblStatus.TabIndex = 5;
            this.lblStatus.Text = "Successfully uploaded files to server.";
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblAdminModule
            // 
            this.lblAdminModule.AutoSize = true;
            this.lblAdminModule.BackColor = System.Drawing.SystemColors.Control;
            this.lblAdminModule.Location = new System.Drawing.Point(9, 113);
            this.lblAdminModule.Name = "lblAdminModule";
            this.lblAdminModule.Size = new System.Drawing.Size(100, 13);
            this.lblAdminModule.TabIndex = 7;
            this.lblAdminModule.Text = "Admin Module Link:";
            // 
            // lblAccessLink
            // 
            this.lblAccessLink.AutoSize = true;
            this.lblAccessLink.BackColor = System.Drawing.SystemColors.Control;
            this.lblAccessLink.Location = new System.Drawing.Point(9, 44);
            this.lblAccessLink.Name = "lblAccessLink";
            this.lblAccessLink.Size = new System.Drawing.Size(104, 13);
            this.lblAccessLink.TabIndex = 6;
            this.lblAccessLink.Text = "Survey Access Link:";
            // 
            // panelTitle
            // 
            this.panelTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelTitle.Controls.Add(this.lblStatus);
            this.panelTitle.Location = new System.Drawing.Point(9, 7);
            this.panelTitle.Name = "panelTitle";
            this.panelTitle.Size = new System.Drawing.Size(390, 25);
            this.panelTitle.TabIndex = 9;
            // 
            // lkLogin
            // 
            this.lkLogin.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(204)))));
            this.lkLogin.Location = new System.Drawing.Point(12, 60);
            this.lkLogin.Name = "lkLogin";
            this.lkLogin.Size = new System.Drawing.Size(350, 45);
            this.lkLogin.TabIndex = 10;
            this.lkLogin.TabStop = true;
            this.lkLogin.Text = "linkLabel1";
            this.lkLogin.UseMnemonic = false;
            this.lkLogin.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lkLogin_LinkClicked);
            // 
            // lkAdmin
            // 
            this.lkAdmin.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(204)))));
            this.lkAdmin.Location = new System.Drawing.Point(12, 130);
            this.lkAdmin.Name = "lkAdmin";
            this.lkAdmin.Size = new System.Drawing.Size(350, 45);
            this.lkAdmin.TabIndex = 12;
            this.lkAdmin.TabStop = true;
            this.lkAdmin.Text = "linkLabel1";
            this.lkAdmin.UseMnemonic = false;
            this.lkAdmin.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lkAdmin_LinkClicked);
            // 
            // lkOneClickExampleText
            // 
            this.lkOneClickExampleText.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(204)))));
            this.lkOneClickExampleText.Location = new System.Drawing.Point(9, 199);
            this.lkOneClickExampleText.Name = "lkOneClickExampleText";
            this.lkOneClickExampleText.Size = new System.Drawing.Size(353, 45);
            this.lkOneClickExampleText.TabIndex = 14;
            this.lkOneClickExampleText.TabStop = true;
            this.lkOneClickExampleText.Text = "linkLabel1";
            this.lkOneClickExampleText.UseMnemonic = false;
            this.lkOneClickExampleText.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lkOneClickExampleText_LinkClicked);
            // 
            // btnCopyLogin
            // 
            this.btnCopyLogin.FlatAppearance.BorderSize = 0;
            this.btnCopyLogin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCopyLogin.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_16;
            this.btnCopyLogin.Location = new System.Drawing.Point(368, 54);
            this.btnCopyLogin.Name = "btnCopyLogin";
            this.btnCopyLogin.Size = new System.Drawing.Size(25, 25);
            this.btnCopyLogin.TabIndex = 11;
            this.btnCopyLogin.UseVisualStyleBackColor = true;
            this.btnCopyLogin.Click += new System.EventHandler(this.btnCopyLogin_Click);
            // 
            // btnCopyAdmin
            // 
            this.btnCopyAdmin.FlatAppearance.BorderSize = 0;
            this.btnCopyAdmin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCopyAdmin.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_16;
            this.btnCopyAdmin.Location = new System.Drawing.Point(368, 124);
            this.btnCopyAdmin.Name = "btnCopyAdmin";
            this.btnCopyAdmin.Size = new System.Drawing.Size(25, 25);
            this.btnCopyAdmin.TabIndex = 13;
            this.btnCopyAdmin.UseVisualStyleBackColor = true;
            this.btnCopyAdmin.Click += new System.EventHandler(this.btnCopyAdmin_Click);
            // 
            // btnCopyOneClickExample
            // 
            this.btnCopyOneClickExample.FlatAppearance.BorderSize = 0;
            this.btnCopyOneClickExample.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCopyOneClickExample.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_16;
            this.btnCopyOneClickExample.Location = new System.Drawing.Point(368, 193);
            this.btnCopyOneClickExample.Name = "btnCopyOneClickExample";
            this.btnCopyOneClickExample.Size = new System.Drawing.Size(25, 25);
            this.btnCopyOneClickExample.TabIndex = 15;
            this.btnCopyOneClickExample.UseVisualStyleBackColor = true;
            this.btnCopyOneClickExample.Click += new System.EventHandler(this.btnCopyOneClickExample_Click);
            // 
            // ttCopied
            // 
            this.ttCopied.AutomaticDelay = 0;
            // 
            // lblCopyLoginTooltipCatcher
            // 
            this.lblCopyLoginTooltipCatcher.AutoSize = true;
            this.lblCopyLoginTooltipCatcher.Location = new System.Drawing.Point(395, 50);
            this.lblCopyLoginTooltipCatcher.Name = "lblCopyLoginTooltipCatcher";
            this.lblCopyLoginTooltipCatcher.Size = new System.Drawing.Size(0, 13);
            this.lblCopyLoginTooltipCatcher.TabIndex = 17;
            // 
            // lblCopyAdminTooltipCatcher
            // 
            this.lblCopyAdminTooltipCatcher.AutoSize = true;
            this.lblCopyAdminTooltipCatcher.Location = new System.Drawing.Point(395, 120);
            this.lblCopyAdminTooltipCatcher.Name = "lblCopyAdminTooltipCatcher";
            this.lblCopyAdminTooltipCatcher.Size = new System.Drawing.Size(0, 13);
            this.lblCopyAdminTooltipCatcher.TabIndex = 18;
            // 
            // lblCopyOneClickTooltipCatcher
            // 
            this.lblCopyOneClickTooltipCatcher.AutoSize = true;
            this.lblCopyOneClickTooltipCatcher.Location = new System.Drawing.Point(395, 189);
            this.lblCopyOneClickTooltipCatcher.Name = "lblCopyOneClickTooltipCatcher";
            this.lblCopyOneClickTooltipCatcher.Size = new System.Drawing.Size(0, 13);
            this.lblCopyOneClickTooltipCatcher.TabIndex = 19;
            // 
            // cmdHelp
            // 
            this.cmdHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdHelp.BackColor = System.Drawing.SystemColors.Control;
            this.cmdHelp.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdHelp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdHelp.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_16;
            this.cmdHelp.Location = new System.Drawing.Point(9, 259);
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdHelp.Size = new System.Drawing.Size(25, 25);
            this.cmdHelp.TabIndex = 20;
            this.cmdHelp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdHelp.UseVisualStyleBackColor = true;
            this.cmdHelp.Click += new System.EventHandler(this.cmdHelp_Click);
            // 
            // StudyLinksForm
            // 
            this.AcceptButton = this.cmdClose;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(407, 296);
            this.ControlBox = false;
            this.Controls.Add(this.cmdHelp);
            this.Controls.Add(this.lblCopyOneClickTooltipCatcher);
            this.Controls.Add(this.lblCopyAdminTooltipCatcher);
            this.Controls.Add(this.lblCopyLoginTooltipCatcher);
            this.Controls.Add(this.btnCopyOneClickExample);
            this.Controls.Add(this.btnCopyAdmin);
            this.Controls.Add(this.btnCopyLogin);
            this.Controls.Add(this.lkOneClickExampleText);
            this.Controls.Add(this.lkAdmin);
            this.Controls.Add(this.lkLogin);
            this.Controls.Add(this.panelTitle);
            this.Controls.Add(this.lblAdminModule);
            this.Controls.Add(this.lblAccessLink);
            this.Controls.Add(this.lblOneClickExample);
            this.Controls.Add(this.cmdClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "StudyLinksForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Study Links";
            this.Load += new System.EventHandler(this.StudyLinksForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.StudyLinksForm_HelpRequested);
            this.panelTitle.ResumeLayout(false);
            this.panelTitle.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
