/*
 * Runs an asynchronous Action behind a modal dialog, either on a BackgroundWorker (MTA, the
 * default) or on the UI thread once the form is first activated (STA). Progress arriving through
 * IProgress switches the bar between marquee and continuous and turns the value into a percentage.
 * Cancel sets a pending flag or cancels the worker, and in both cases cancels the token source
 * exposed as CancellationToken. The shared _isRunnning flag blocks closing while work runs and
 * drops reports outside a run. The form closes itself with OK, Cancel or Abort, so Action, RunMode
 * and CancelEnable must be set before it loads.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using global::Prism.Events;

using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Shared.Progress.Abstractions;

using Application = System.Windows.Forms.Application;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

/// <summary>
/// Legacy progress form; deprecated in favor of modeless progress dialogs.
/// </summary>
[ExcludeFromCodeCoverage]
[Obsolete]
internal partial class TextProgressForm : Form, IProgress<ProgressUpdate>
{
	private readonly CancellationTokenSource _cancellationTokenSource;

	private bool _isRunnning;
	private bool _cancelPending;
	/// <summary>
	/// Filled in on the worker thread and applied as the form's DialogResult only in
	/// Worker_RunWorkerCompleted, on the UI thread.
	/// </summary>
	private DialogResult _dialogResult;

	public TextProgressForm()
	{
		InitializeComponent();

		this.RunMode = ApartmentState.MTA;
		_cancellationTokenSource = new CancellationTokenSource();
	}

	protected override CreateParams CreateParams
	{
		get
		{
			var cp = base.CreateParams;
			cp.ClassStyle |= 0x0200; // Disables X button for this form
			return cp;
		}
	}

	protected virtual void OnCancelClicked(CancelEventArgs e) => _cancellationTokenSource.Cancel();

	private void TextProgressForm_Load(object sender, EventArgs e)
	{
		_cancelPending = false;
		_isRunnning = false;
		UpdateUI();

		// In STA mode the Action waits for Activated, so it starts only after the form is on
		// screen.
		if (this.RunMode == ApartmentState.MTA)
		{
			worker.RunWorkerAsync();
		}
		else
		{
			this.Activated += this.TextProgressForm_Activated;
		}

	}

	private async void TextProgressForm_Activated(object sender, EventArgs e)
	{
		// Activated fires every time the form regains focus; this guard stops a second run while
		// one is in progress.
		if (!_isRunnning)
		{
			_isRunnning = true;
			try
			{
				await (Action?.Invoke() ?? Task.CompletedTask);
				this.DialogResult = _cancelPending ? DialogResult.Cancel : DialogResult.OK;
			}
			catch (Exception ex)
			{
				LighthouseApplicationSingleton.Instance.EventLogManager?.WriteError($"{ex.Message}\n\nMore Info:\n{ex}", 3001);

				LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);

				this.DialogResult = DialogResult.Abort;
			}
			finally
			{
				// Cleared before Close, because FormClosing cancels any close while this flag is
				// set.
				_isRunnning = false;
				Close();
			}
		}
	}

	private void TextProgressForm_FormClosing(object sender, FormClosingEventArgs e) => e.Cancel = _isRunnning;

	private void Cancel_Click(object sender, EventArgs e)
	{
		if (this.RunMode == ApartmentState.STA)
		{
			this._cancelPending = true;
		}
		else
		{
			this.worker.CancelAsync();
		}

		OnCancelClicked(new CancelEventArgs(true));
	}

	private void Worker_DoWork(object sender, DoWorkEventArgs e)
	{
		this._isRunnning = true;
		try
		{
			(this.Action?.Invoke() ?? Task.CompletedTask).GetAwaiter().GetResult();
			// Cancellation is recorded only if the Action returns normally; a throwing Action
			// yields Abort instead.
			e.Cancel = worker.CancellationPending;
			_dialogResult = worker.CancellationPending ? DialogResult.Cancel : DialogResult.OK;
		}
		catch (IgnoredException)
		{
		}
		catch (Exception ex)
		{
			// This runs on the worker thread, so the error dialog is shown through the WPF
			// dispatcher, and an AggregateException shows only its first inner message.
			System.Windows.Application.Current.Dispatcher.Invoke(() =>
			{
				Trace.WriteLine($"{DateTime.Now} - text progress failed with exception {ex}");
				LighthouseApplicationSingleton.Instance.DialogService.Present(ex is AggregateException aggex ? aggex.InnerExceptions[0].Message : ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
			});

			_dialogResult = DialogResult.Abort;
		}

		_isRunnning = false;
	}

	private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
	{
		if (this.progressBar.Style != ProgressBarStyle.Marquee)
		{
			var value = e.ProgressPercentage;

			// Clamps the percent to the bar's range, e.g. a value of 1.5 gives 150, which becomes
			// 100 when Maximum is 100.
			if (value > this.progressBar.Maximum)
			{
				value = this.progressBar.Maximum;
			}

			if (value < this.progressBar.Minimum)
			{
				value = this.progressBar.Minimum;
			}

			if (this.progressBar.Value != value)
			{
				this.progressBar.Value = value;
			}
		}
	}

	private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		_isRunnning = false;
		// Re-enters itself on the UI thread before touching DialogResult or closing.
		if (this.InvokeRequired)
		{
			this.Invoke((MethodInvoker)(() => { Worker_RunWorkerCompleted(sender, e); }));
			return;
		}

		this.DialogResult = _dialogResult;
		this.Close();
	}

	#region Public Interface
	public Func<Task> Action { get; set; }

	public ApartmentState RunMode { get; set; }

	public bool CancelEnable { get; set; }

	public ProgressBarStyle ProgressBarStyle
	{
		get => this.progressBar.Style;
		set 
		{
			if (this.progressBar.InvokeRequired)
			{
				this.progressBar.Invoke((MethodInvoker)(() => { this.ProgressBarStyle = value; }));
			}
			else
			{
				this.progressBar.Style = value;
			}
		}
	}

	public string Label
	{
		get => this.lblProgress.Text;

		set
		{
			if (this.lblProgress.InvokeRequired)
			{
                this.lblProgress.Invoke((MethodInvoker)(() =>
                {
                    this.lblProgress.Text = value;
                    System.Windows.Forms.Application.DoEvents();
                }));
                return;
			}
			this.lblProgress.Text = value;
			System.Windows.Forms.Application.DoEvents();
		}
	}

	public CancellationToken CancellationToken => this._cancellationTokenSource?.Token ?? default;

	async void IProgress<ProgressUpdate>.Report(ProgressUpdate update)
	{
	  if (double.IsNaN(update.Value))
	  {
		// A NaN value means progress is unknown: the bar becomes a marquee and only the status
		// text is used.
		this.ProgressBarStyle = ProgressBarStyle.Marquee;
		this.Report(0d, update.Status);
	  }
	  else
	  {
		this.ProgressBarStyle = ProgressBarStyle.Continuous;
		this.Report(update.Value, update.Status);
	  }
	  await Task.Delay(1).ConfigureAwait(false);
	}
	#endregion

	private void UpdateUI()
	{
	  if (InvokeRequired)
	  {
		this.Invoke(new Action(UpdateUI));
					return;
	  }

	  if (this.CancelEnable)
	  {
		this.Height = 154;
		this.cmdCancel.Visible = true;
		// Centres the button under the bar: 25 + (713 >> 1) - (75 >> 1) = 25 + 356 - 37 = 344.
		this.cmdCancel.Left = this.progressBar.Left + (this.progressBar.Width >> 1) - (this.cmdCancel.Width >> 1);
	  }
	  else
	  {
		this.cmdCancel.Visible = false;
		this.Height = 108;
	  }
	  System.Windows.Forms.Application.DoEvents();
	}

	private void Report(double value = double.NaN, string status = null)
	{
		// Reports that arrive before the run starts or after it ends are dropped, status text
		// included.
		if (!_isRunnning)
		{
			return;
		}
		// The value is a fraction, so 0.42 becomes 42.
		int percent = Convert.ToInt32(value * 100);
		if (!string.IsNullOrEmpty(status))
		{
			this.Label = status;
		}
		if (RunMode == ApartmentState.STA)
		{
			// In STA mode the caller is already on the UI thread, so the handler is called
			// directly; in MTA mode ReportProgress raises ProgressChanged through the worker.
			this.Worker_ProgressChanged(this, new ProgressChangedEventArgs(percent, null));
		}
		else
		{
			this.worker.ReportProgress(percent);
		}
	}
}
