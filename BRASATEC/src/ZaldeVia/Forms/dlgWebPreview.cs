/*
 * Shows a web page in an embedded browser, with an OK button to close the dialog. The caller sets
 * the URL before the form loads. On load, the form restores its saved position and size under the
 * "Web_Preview" key and then navigates. On close, it saves them back under the same key.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Forms
{
	public class dlgWebPreview : Form
	{

		public dlgWebPreview()
		{


			//'This call is required by the Windows Form Designer.
			InitializeComponent();
		}
		private string m_strURL = "";


		/// <summary>
		/// The URL is write-only and is read only in Load, so setting it after the form has loaded
		/// does not change the page.
		/// </summary>
		public string URL { set { m_strURL = value; } }

		private void cmdOK_Click(System.Object sender, System.EventArgs e)
		{
			// ControlBox is false, so this button is the form's own close control.
			this.Close();
		}

		private void dlgWebPreview_Load(System.Object sender, System.EventArgs e)
		{

			Classes.GlobalVariablesSingleton.FormSettingsHelper.GetWindowSettings("Web_Preview", out var top, out var left, out var height, out var width, true);


			// int.MinValue means no saved value, so each such field keeps its designer default.
			if (top != int.MinValue)
				this.Top = top;
			if (left != int.MinValue)
				this.Left = left;
			if (width != int.MinValue)
				this.Width = width;
			if (height != int.MinValue)
				this.Height = height;

			ctrlBrowser.Navigate(m_strURL);
		}


		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool Disposing)
		{

			if (Disposing)
				if (this.components != null)
					this.components.Dispose();
			base.Dispose(Disposing);

		}

		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.
		//Do not modify it using the code editor.
		public System.Windows.Forms.ToolTip ToolTipMain;
		public System.Windows.Forms.Button cmdOK;
		public System.Windows.Forms.WebBrowser ctrlBrowser;
		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgWebPreview));
			this.components = new System.ComponentModel.Container();
			this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
			this.cmdOK = new System.Windows.Forms.Button();
			this.ctrlBrowser = new System.Windows.Forms.WebBrowser();
			this.SuspendLayout();
			// 
			// cmdOK
			// 
			this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdOK.Location = new System.Drawing.Point(672, 512);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdOK.Size = new System.Drawing.Size(89, 25);
			this.cmdOK.TabIndex = 1;
			this.cmdOK.Text = "&OK";
			this.cmdOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdOK.UseVisualStyleBackColor = true;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// ctrlBrowser
			// 
			this.ctrlBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.ctrlBrowser.Location = new System.Drawing.Point(0, 0);
			this.ctrlBrowser.Name = "ctrlBrowser";
			this.ctrlBrowser.ScriptErrorsSuppressed = true;
			this.ctrlBrowser.Size = new System.Drawing.Size(769, 497);
			this.ctrlBrowser.TabIndex = 0;
			// 
			// dlgWebPreview
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(769, 545);
			this.ControlBox = false;
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.ctrlBrowser);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(384, 233);
			this.Name = "dlgWebPreview";
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Preview";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.dlgWebPreview_FormClosed);
			this.Load += new System.EventHandler(this.dlgWebPreview_Load);
			this.ResumeLayout(false);

		}

        private void dlgWebPreview_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The key must match the one read in Load, so the next opening restores these bounds.
            Classes.GlobalVariablesSingleton.FormSettingsHelper.SaveWindowSettings("Web_Preview", this.Top, this.Left, this.Height, this.Width, true);

        }
    }
}
