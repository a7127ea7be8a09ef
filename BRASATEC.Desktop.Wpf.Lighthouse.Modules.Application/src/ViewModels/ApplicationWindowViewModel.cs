/*
 * Builds the window title from an optional project name, the product name with its version, and a
 * suffix for any non-standard licensing mode. The title is rebuilt when licensing-mode,
 * project-path or project-closed events arrive. The closing command publishes the
 * application-exiting event.
 */
using System.Text;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Modules.Application.ViewModels
{
public class ApplicationWindowViewModel : BindableBase
{
	private readonly IEventAggregator _eventAggregator;
	private readonly ILicenseManager _licenseManager;

	private string _projectName;
	private string _title;

	/// <summary>
	/// The public constructor chains here; the command's lambda reads _eventAggregator only when
	/// executed, after that constructor has assigned it.
	/// </summary>
	private ApplicationWindowViewModel()
	{
		ClosingCommand = new DelegateCommand(() =>
		{
			_eventAggregator.GetEvent<ApplicationExitingEvent>().Publish();
		});
	}

	public ApplicationWindowViewModel(IEventAggregator eventAggregator, ILicenseManager licenseManager) : this()
	{
		_eventAggregator = eventAggregator;
		_licenseManager = licenseManager;
		// The starting title has no project prefix and no licensing suffix until the first event
		// arrives.
		Title = GetDefaultTitle();

		_eventAggregator.GetEvent<LicensingModeChanged>().Subscribe(UpdateTitle);
		_eventAggregator.GetEvent<ProjectPathChangedEvent>().Subscribe(UpdateTitle);
		// Closing a project clears the stored name, which removes the prefix from the title.
		_eventAggregator.GetEvent<ProjectClosedEvent>().Subscribe(_ => UpdateTitle(string.Empty));
	}

	public string Title
	{
		get => _title;
		private set => SetProperty(ref _title, value);
	}

	public DelegateCommand ClosingCommand { get; }

	/// <summary>
	/// Keeps the name so that later rebuilds keep the prefix; a null or empty name drops it.
	/// </summary>
	private void UpdateTitle(string projectName)
	{
		_projectName = projectName;
		UpdateTitle();
	}

	private void UpdateTitle()
	{
		var title = new StringBuilder();
		if (!string.IsNullOrEmpty(_projectName))
		{
			title.Append($"{_projectName} - ");
		}
		title.Append(GetDefaultTitle());

		var licensingMode = _licenseManager.CurrentLicensingMode;
		// The standard licence adds no suffix; e.g. an academic lab licence gives "Study -
		// Brightfield Labs Lighthouse Studio 1.2 - Advanced Teaching" with that mode's description.
		if (licensingMode != LicensingMode.Standard)
		{
			title.Append($" - {licensingMode.ToDescription()}");
		}

		Title = title.ToString();
	}

	private string GetDefaultTitle()
	{
		return $"Brightfield Labs Lighthouse Studio {LighthouseApplicationSingleton.Instance.Version.FormatAsString(includeBuild: false)}";
	}
}
}
