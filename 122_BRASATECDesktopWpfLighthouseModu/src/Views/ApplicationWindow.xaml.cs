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
}
}
