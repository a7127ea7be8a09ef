using System;
using System.Windows.Forms;
using FarPoint.Win.Spread;

namespace BRASATEC.ZaldeVia.Forms
{
	/// <summary>
	/// Shows the report of a data build in a grid before estimation goes on: OK continues the run,
	/// Cancel (or closing the window) stops it. The analysis writes its report into ReportFPGrid.
	/// </summary>
	public class BuildReport : Form
	{
		private FpSpread _reportFPGrid;
		private Button _okButton;
		private Button _cancelButton;
		private FlowLayoutPanel _buttonPanel;

		public BuildReport()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The grid the build report is written into, one sheet per report tab.
		/// </summary>
		public FpSpread ReportFPGrid => _reportFPGrid;

		private void InitializeComponent()
		{
			_reportFPGrid = new FpSpread();
			_okButton = new Button();
			_cancelButton = new Button();
			_buttonPanel = new FlowLayoutPanel();
			_buttonPanel.SuspendLayout();
			SuspendLayout();

			_reportFPGrid.Dock = DockStyle.Fill;
			_reportFPGrid.Name = "ReportFPGrid";

			_okButton.Name = "OkButton";
			_okButton.Text = "OK";
			_okButton.DialogResult = DialogResult.OK;

			_cancelButton.Name = "CancelButton";
			_cancelButton.Text = "Cancel";
			_cancelButton.DialogResult = DialogResult.Cancel;

			_buttonPanel.Dock = DockStyle.Bottom;
			_buttonPanel.FlowDirection = FlowDirection.RightToLeft;
			_buttonPanel.AutoSize = true;
			_buttonPanel.Controls.Add(_cancelButton);
			_buttonPanel.Controls.Add(_okButton);

			AcceptButton = _okButton;
			CancelButton = _cancelButton;
			ClientSize = new System.Drawing.Size(800, 600);
			Controls.Add(_reportFPGrid);
			Controls.Add(_buttonPanel);
			Name = "BuildReport";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Build Report";

			_buttonPanel.ResumeLayout(false);
			_buttonPanel.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
