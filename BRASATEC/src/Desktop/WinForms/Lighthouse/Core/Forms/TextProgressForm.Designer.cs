using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BRASATEC.Desktop.WinForms.Core;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

internal partial class TextProgressForm
{
	private IContainer components;
	private ProgressBarEx progressBar;
	private BackgroundWorker worker;
	private Label lblProgress;
	private Button cmdCancel;

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.components = new Container();
		this.progressBar = new ProgressBarEx();
		this.worker = new BackgroundWorker();
		this.lblProgress = new Label();
		this.cmdCancel = new Button();
		this.SuspendLayout();
		//
		// progressBar
		//
		this.progressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		this.progressBar.Location = new Point(25, 12);
		this.progressBar.MarqueeAnimationSpeed = 50;
		this.progressBar.Name = "progressBar";
		this.progressBar.Size = new Size(713, 21);
		this.progressBar.Style = ProgressBarStyle.Marquee;
		this.progressBar.TabIndex = 1;
		//
		// worker
		//
		this.worker.WorkerReportsProgress = true;
		this.worker.WorkerSupportsCancellation = true;
		this.worker.DoWork += new DoWorkEventHandler(this.Worker_DoWork);
		this.worker.ProgressChanged += new ProgressChangedEventHandler(this.Worker_ProgressChanged);
		this.worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.Worker_RunWorkerCompleted);
		//
		// lblProgress
		//
		this.lblProgress.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		this.lblProgress.Location = new Point(26, 45);
		this.lblProgress.Name = "lblProgress";
		this.lblProgress.Size = new Size(712, 21);
		this.lblProgress.TabIndex = 2;
		//
		// cmdCancel
		//
		this.cmdCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		this.cmdCancel.Location = new Point(338, 80);
		this.cmdCancel.Name = "cmdCancel";
		this.cmdCancel.Size = new Size(75, 25);
		this.cmdCancel.TabIndex = 3;
		this.cmdCancel.Text = "&Cancel";
		this.cmdCancel.UseVisualStyleBackColor = true;
		this.cmdCancel.Visible = false;
		this.cmdCancel.Click += new System.EventHandler(this.Cancel_Click);
		//
		// TextProgressForm
		//
		this.AutoScaleBaseSize = new Size(5, 13);
		this.AutoScaleMode = AutoScaleMode.Inherit;
		this.ClientSize = new Size(763, 115);
		this.Controls.Add(this.cmdCancel);
		this.Controls.Add(this.lblProgress);
		this.Controls.Add(this.progressBar);
		this.FormBorderStyle = FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "TextProgressForm";
		this.ShowInTaskbar = false;
		this.StartPosition = FormStartPosition.CenterParent;
		this.FormClosing += new FormClosingEventHandler(this.TextProgressForm_FormClosing);
		this.Load += new System.EventHandler(this.TextProgressForm_Load);
		this.ResumeLayout(false);
	}
}
