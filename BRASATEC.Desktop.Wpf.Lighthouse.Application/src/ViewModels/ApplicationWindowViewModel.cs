/*
 * Keeps the main window title in step with the open project and the licensing mode. Aggregator
 * events store the project name and rebuild the title, and the closing command publishes an
 * application-exiting event.
 */
using System.Text;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using BRASATEC.Extensions.Core;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Licensing.LicenseManager;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Application.ViewModels
{
    public class ApplicationWindowViewModel: BindableBase
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ILicenseManager _licenseManager;
        private string _projectName;
        private string _title;

        /// <summary>
        /// The lambda reads _eventAggregator only when it runs, after the public constructor has
        /// set the field.
        /// </summary>
        private ApplicationWindowViewModel()
        {
            this.ClosingCommand = new DelegateCommand(() =>
                {
                    this._eventAggregator.GetEvent<ApplicationExitingEvent>().Publish();
                }
            );
        }

        public ApplicationWindowViewModel(IEventAggregator eventAggregator, ILicenseManager licenseManager)
            : this()
        {
            this._eventAggregator = eventAggregator;
            this._licenseManager = licenseManager;

            // Starts with the bare default title; no project or licensing text appears until an
            // event arrives.
            this.Title = this.GetDefaultTitle();

            this._eventAggregator.GetEvent<BRASATEC.Desktop.Licensing.LicenseManager.LicensingModeChanged>().Subscribe(UpdateTitle);
            // Both of these subscriptions pass the event's string payload to UpdateTitle(string),
            // which stores it as the project name.
            this._eventAggregator.GetEvent<BRASATEC.Desktop.Data.Lighthouse.Application.Core.ProjectPathChangedEvent>().Subscribe(UpdateTitle);
            // A closed project passes an empty name, which drops the "name - " prefix.
            this._eventAggregator.GetEvent<BRASATEC.Desktop.Data.Lighthouse.Application.Core.ProjectClosedEvent>().Subscribe(sender => UpdateTitle(string.Empty));
        }

        public string Title
        {
            get { return this._title; }
            private set { this.SetProperty(ref this._title, value); }
        }

        public DelegateCommand ClosingCommand { get; }

        private void UpdateTitle(string projectName)
        {
            this._projectName = projectName;
            this.UpdateTitle();
        }

        /// <summary>
        /// Example: project "Survey1" in Demo mode gives "Survey1 - " plus the default title plus "
        /// - " and the Demo description; with no project name the prefix is left out.
        /// </summary>
        private void UpdateTitle()
        {
            var sb = new StringBuilder();

            if (!string.IsNullOrEmpty(this._projectName))
            {
                sb.Append($"{this._projectName} - ");
            }

            sb.Append(this.GetDefaultTitle());

            var licensingMode = this._licenseManager.CurrentLicensingMode;
            // Only Standard, Demo and Plugin add a suffix; any other mode shows no licensing text.
            switch (licensingMode)
            {
                case LicensingMode.Standard:
                case LicensingMode.Demo:
                case LicensingMode.Plugin:
                    sb.Append($" - {licensingMode.ToDescription()}");
                    break;
            }
            this.Title = sb.ToString();
        }

        private string GetDefaultTitle()
        {
            return $"Northwind Labs Lighthouse Studio {LighthouseApplicationSingleton.Instance.Version.FormatAsString('.', true, false, true)}";
        }


    }
}
