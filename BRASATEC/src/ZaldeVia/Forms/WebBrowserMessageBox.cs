/*
 * Renders an HTML string in a browser control with a single OK button. That button is both the
 * accept and the cancel button, so Enter and Esc both close the box.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Forms
{
	/// <summary>
	/// A message box whose message is HTML text, shown in a browser control, with an OK button.
	/// </summary>
	public class WebBrowserMessageBox : Form
	{
		private WebBrowser ctrlBrowser;
		private Button cmdOK;
		private FlowLayoutPanel pnlButtons;

		public WebBrowserMessageBox()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The HTML text of the message.
		/// </summary>
		public string WebPage
		{
			get => ctrlBrowser.DocumentText;
			set => ctrlBrowser.DocumentText = value;
		}

		private void InitializeComponent()
		{
			ctrlBrowser = new WebBrowser();
			cmdOK = new Button();
			pnlButtons = new FlowLayoutPanel();
			pnlButtons.SuspendLayout();
			SuspendLayout();

			ctrlBrowser.Dock = DockStyle.Fill;
			ctrlBrowser.AllowWebBrowserDrop = false;
			ctrlBrowser.IsWebBrowserContextMenuEnabled = false;
			ctrlBrowser.WebBrowserShortcutsEnabled = false;
			ctrlBrowser.Name = "ctrlBrowser";

			cmdOK.Name = "cmdOK";
			cmdOK.Text = "OK";
			cmdOK.DialogResult = DialogResult.OK;

			pnlButtons.Dock = DockStyle.Bottom;
			pnlButtons.FlowDirection = FlowDirection.RightToLeft;
			pnlButtons.AutoSize = true;
			pnlButtons.Controls.Add(cmdOK);

			AcceptButton = cmdOK;
			CancelButton = cmdOK;
			ClientSize = new Size(500, 300);
			Controls.Add(ctrlBrowser);
			Controls.Add(pnlButtons);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "WebBrowserMessageBox";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;

			pnlButtons.ResumeLayout(false);
			pnlButtons.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
