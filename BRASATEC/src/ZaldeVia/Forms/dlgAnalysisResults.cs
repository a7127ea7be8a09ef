using System;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.ZaldeVia.Forms
{
	/// <summary>
	/// Shows a computed results workbook (one sheet per report) in a grid. The caller writes the
	/// results into fpGrid before showing the dialog; Open Output Folder opens OutputFolder and
	/// F1 shows the HelpContextId topic.
	/// </summary>
	public class dlgAnalysisResults : Form
	{
		public FpSpread fpGrid;
		private Button _openOutputFolderButton;
		private Button _closeButton;
		private FlowLayoutPanel _buttonPanel;

		/// <param name="showOutputFolder">Whether the Open Output Folder button is offered.</param>
		public dlgAnalysisResults(bool showOutputFolder)
		{
			InitializeComponent();
			_openOutputFolderButton.Visible = showOutputFolder;
		}

		/// <summary>
		/// The folder the results were written to.
		/// </summary>
		public string OutputFolder { get; set; }

		public string HelpContextId { get; set; }

		private void OpenOutputFolder_Click(object sender, EventArgs e)
		{
			OutputFolder.OpenFolder();
		}

		private void dlgAnalysisResults_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);
			hlpevent.Handled = true;
		}

		private void InitializeComponent()
		{
			fpGrid = new FpSpread();
			_openOutputFolderButton = new Button();
			_closeButton = new Button();
			_buttonPanel = new FlowLayoutPanel();
			_buttonPanel.SuspendLayout();
			SuspendLayout();

			fpGrid.Dock = DockStyle.Fill;
			fpGrid.Name = "fpGrid";

			_openOutputFolderButton.Name = "OpenOutputFolderButton";
			_openOutputFolderButton.Text = "Open Output Folder...";
			_openOutputFolderButton.AutoSize = true;
			_openOutputFolderButton.Click += new EventHandler(OpenOutputFolder_Click);

			_closeButton.Name = "CloseButton";
			_closeButton.Text = "Close";
			_closeButton.DialogResult = DialogResult.OK;

			_buttonPanel.Dock = DockStyle.Bottom;
			_buttonPanel.FlowDirection = FlowDirection.RightToLeft;
			_buttonPanel.AutoSize = true;
			_buttonPanel.Controls.Add(_closeButton);
			_buttonPanel.Controls.Add(_openOutputFolderButton);

			AcceptButton = _closeButton;
			CancelButton = _closeButton;
			ClientSize = new System.Drawing.Size(784, 561);
			Controls.Add(fpGrid);
			Controls.Add(_buttonPanel);
			Name = "dlgAnalysisResults";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Results";
			HelpRequested += new HelpEventHandler(dlgAnalysisResults_HelpRequested);

			_buttonPanel.ResumeLayout(false);
			_buttonPanel.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
