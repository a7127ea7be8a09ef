using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Modules.Application.Views
{
[SavesWindowStateInfo]
public partial class ApplicationWindow
{
	/// <summary>
	/// The SavesWindowStateInfo attribute marks this window for saving its placement; the
	/// constructor needs nothing else.
	/// </summary>
	public ApplicationWindow()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Closing the window runs the view model's closing command, which announces the exit.
	/// </summary>
	private void ApplicationWindow_OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
	{
		(DataContext as ViewModels.ApplicationWindowViewModel)?.ClosingCommand.Execute();
	}
}
}
