using System.ComponentModel;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using System.Windows.Controls;
using Prism.Events;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Modules.Application.Views
{
/// <summary>
/// Interaction logic for MainView.xaml
/// </summary>
public partial class MainView : UserControl, IMainView
{
	private const string WorkspaceKey = "MainWorkspace";

	public MainView(IEventAggregator eventAggregator)
	{
		InitializeComponent();

		// Skips the subscription in the designer, where no event aggregator is supplied.
		if (DesignerProperties.GetIsInDesignMode(this))
		{
			return;
		}

		// Brings the errors pane into view whenever an error check is requested.
		eventAggregator.GetEvent<ProjectErrorCheckRequestedEvent>().Subscribe(() => _projectErrorsPane.BringIntoView());

		// The view model's start-up work (layout, last project, update check) runs once the view is shown.
		Loaded += (sender, e) => (DataContext as ViewModels.MainViewModel)?.MainViewLoadedCommand.Execute(this);
	}

	/// <summary>
	/// A banner button reports its text as the chosen action (the More Info button its
	/// CommandParameter); the banner is in the button's Tag.
	/// </summary>
	private void BannerAction_Click(object sender, System.Windows.RoutedEventArgs e)
	{
		var button = (Button)sender;
		(DataContext as ViewModels.MainViewModel)?.NotificationBanners.Act((BRASATEC.Desktop.Wpf.NotificationBanners.NotificationBannerInfo)button.Tag, (string)(button.CommandParameter ?? button.Content));
	}

	public void LoadLayout(ILighthouseApplicationSettings applicationSettings)
	{
		applicationSettings.Load();
		var layout = applicationSettings.GetSetting(WorkspaceKey, string.Empty);
		// An empty or blank layout is skipped so the XAML default pane arrangement stays in place
		// on first run.
		if (!string.IsNullOrWhiteSpace(layout))
		{
			_dockManager.LoadLayout(layout);
		}
	}

	public void SaveLayout(ILighthouseApplicationSettings applicationSettings)
	{
		// Reloads first so other settings saved since startup are preserved when the file is
		// written back.
		applicationSettings.Load();
		applicationSettings.SetSetting(WorkspaceKey, _dockManager.SaveLayout());
		applicationSettings.Save();
	}
}
}
