/*
 * Backs the import dialog by turning error query results into text lines, copying them to the
 * clipboard, and closing the dialog through two commands that set DialogResult on the window
 * DialogService reports as current.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Import;

public class ImportWindowViewModel : BindableBase
{
	/// <summary>
	/// Every instance gets its three commands here, because the public constructor chains to this
	/// one.
	/// </summary>
	private ImportWindowViewModel() 
	{
		CopyAlertsCommand = new DelegateCommand(CopyAlerts);
		CloseWindowOkCommand = new DelegateCommand(CloseWindowOk);
		CloseWindowCancelCommand = new DelegateCommand(CloseWindowCancel);
	}

	public ImportWindowViewModel(string pluginName, IList<ErrorQueryResult> alerts) : this()
	{
		ImportTitle = "Import from " + pluginName;
		// Example: an entry whose type describes as "Warning" with message "Missing field" becomes
		// "Warning: Missing field".
		Alerts = alerts.Select(e => e.Type.ToDescription() + ": " + e.Message).ToArray();
	}

	public string ImportTitle { get; }

	public IList<string> Alerts { get; }

	public DelegateCommand CopyAlertsCommand { get; set; }
	public void CopyAlerts()
	{
		// The alerts are joined with "\n", so three alerts give two line feeds and an empty list
		// copies an empty string.
		Clipboard.SetDataObject(string.Join("\n", Alerts));
	}

	public DelegateCommand CloseWindowOkCommand { get; }
	public void CloseWindowOk()
	{
		// DialogResult is set before Close so the code that called ShowDialog reads true; WPF
		// allows this only on a window opened with ShowDialog.
		LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
		LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
	}

	public DelegateCommand CloseWindowCancelCommand { get; }
	public void CloseWindowCancel()
	{
		// Same steps as CloseWindowOk, so ShowDialog returns false.
		LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
		LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
	}
}
