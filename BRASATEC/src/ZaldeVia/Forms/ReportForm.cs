/*
 * Report reads and writes the text box directly, so the shown text is the only copy. Save writes
 * it as a UTF-8 file through a save dialog shown by JintMethods. The Help button and F1 both open
 * the HelpContextId topic, and GetControls exposes the form and its three buttons and text box
 * under fixed names.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Classes;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;

namespace BRASATEC.ZaldeVia.Forms
{
	/// <summary>
	/// Shows a text report read-only, with Save (to a text file), Help and Close buttons. Set
	/// Report, Text and HelpContextId before the form is shown.
	/// </summary>
	public class ReportForm : Form, IJintControlProviderForm
	{
		private TextBox txtReport;
		private Button cmdSave;
		private Button cmdHelp;
		private Button cmdClose;
		private FlowLayoutPanel pnlButtons;

		public ReportForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// There is no separate store behind Report, so reading it returns exactly what the text
		/// box holds.
		/// </summary>
		public string Report
		{
			get => txtReport.Text;
			set => txtReport.Text = value;
		}

		public string HelpContextId { get; set; }

		/// <summary>
		/// Both Hide properties invert the button's Visible flag; the flow panel leaves out hidden
		/// buttons, so the remaining ones move right.
		/// </summary>
		public bool HideSaveButton
		{
			get => !cmdSave.Visible;
			set => cmdSave.Visible = !value;
		}

		public bool HideHelpButton
		{
			get => !cmdHelp.Visible;
			set => cmdHelp.Visible = !value;
		}

		private void cmdSave_Click(object sender, EventArgs e)
		{
			try
			{
				// The suggested name is the window caption plus .txt, so a caption of "Counts"
				// gives "Counts.txt".
				using var dialog = new SaveFileDialog
				{
					FileName = Text + ".txt",
					InitialDirectory = GlobalVariablesSingleton.CurrentDirectory,
					OverwritePrompt = true,
					Title = "Save Report Text",
					Filter = "Text Files (*.txt)|*.txt"
				};

				if (JintMethods.ShowDialog(dialog, this) != DialogResult.OK)
					return;

				// A read-only target is turned into an exception so that the catch below shows
				// this explanatory text.
				if (File.Exists(dialog.FileName) && new FileInfo(dialog.FileName).IsReadOnly)
				{
					throw new Exception("The following file is currently a read-only file:\n\n" + dialog.FileName + "\n\nPlease make the file writable, or choose another file.");
				}

				// UTF-8, as the report may hold text written by scripts.
				File.WriteAllText(dialog.FileName, Report, System.Text.Encoding.UTF8);
			}
			catch (Exception ex)
			{
				// Any exception from the dialog, the read-only check or the write ends here, so a
				// failed save leaves the form open.
				MessageBox.Show(this, "The following error occurred while saving the report to a file:\n\n" + ex.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		private void cmdHelp_Click(object sender, EventArgs e)
		{
			HelpProvider.ShowHelpTopic(HelpContextId);
		}

		/// <summary>
		/// Setting Handled stops the help request from passing on to the parent control.
		/// </summary>
		private void ReportForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			HelpProvider.ShowHelpTopic(HelpContextId);
			hlpevent.Handled = true;
		}

		private void InitializeComponent()
		{
			txtReport = new TextBox();
			cmdSave = new Button();
			cmdHelp = new Button();
			cmdClose = new Button();
			pnlButtons = new FlowLayoutPanel();
			pnlButtons.SuspendLayout();
			SuspendLayout();

			txtReport.Dock = DockStyle.Fill;
			txtReport.Font = new Font(FontFamily.GenericMonospace, 9F);
			txtReport.Multiline = true;
			txtReport.Name = "txtReport";
			txtReport.ReadOnly = true;
			txtReport.ScrollBars = ScrollBars.Both;
			txtReport.WordWrap = false;

			cmdClose.Name = "cmdClose";
			cmdClose.Text = "Close";
			cmdClose.DialogResult = DialogResult.OK;

			cmdHelp.Name = "cmdHelp";
			cmdHelp.Text = "Help";
			cmdHelp.Click += cmdHelp_Click;

			cmdSave.Name = "cmdSave";
			cmdSave.Text = "Save...";
			cmdSave.Click += cmdSave_Click;

			pnlButtons.Dock = DockStyle.Bottom;
			pnlButtons.FlowDirection = FlowDirection.RightToLeft;
			pnlButtons.AutoSize = true;
			pnlButtons.Controls.Add(cmdClose);
			pnlButtons.Controls.Add(cmdHelp);
			pnlButtons.Controls.Add(cmdSave);

			AcceptButton = cmdClose;
			CancelButton = cmdClose;
			ClientSize = new Size(684, 461);
			Controls.Add(txtReport);
			Controls.Add(pnlButtons);
			MinimizeBox = false;
			Name = "ReportForm";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Report";
			HelpRequested += ReportForm_HelpRequested;

			pnlButtons.ResumeLayout(false);
			pnlButtons.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}

		#region IJintControlProvider Members

		/// <summary>
		/// The names are fixed strings, independent of the controls' Name properties.
		/// </summary>
		public IEnumerable<IJintControl> GetControls()
		{
			yield return new JintWinFormsForm(this, "FormReport");
			yield return new JintWinFormsTextBox(txtReport, "TextboxReport");
			yield return new JintWinFormsButton(cmdSave, "ButtonSave");
			yield return new JintWinFormsButton(cmdHelp, "ButtonHelp");
			yield return new JintWinFormsButton(cmdClose, "ButtonClose");
		}

		/// <summary>
		/// The provider's name is the form's Name, which InitializeComponent sets to "ReportForm".
		/// </summary>
		string IJintControlProvider.Name => Name;

		#endregion
	}
}
