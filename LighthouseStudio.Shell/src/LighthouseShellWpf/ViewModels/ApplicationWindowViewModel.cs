/*
 * Keeps the main window title in step with the open study and the licensing mode, and publishes an
 * application-exiting event when the window's closing command runs. The public constructor sets a
 * default title, then subscribes to licensing-mode, study-path and close-study events. Each
 * handler rebuilds the whole title from scratch, using the study name stored in _studyName. The
 * close-study handler first clears that stored name.
 */
using LighthouseShellWpf.Views;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Licensing.Core;
using BRASATEC.Extensions.Core;
using System;
using System.Text;

namespace LighthouseShellWpf.ViewModels
{
    public class ApplicationWindowViewModel : BindableBase
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ILicenseManager _licenseManager;

        private string _studyName;
        private string _title;

        /// <summary>
        /// Creates ClosingCommand and is chained by the public constructor, so the command always
        /// exists. The command reads _eventAggregator only when it runs, after the public
        /// constructor has assigned it.
        /// </summary>
        private ApplicationWindowViewModel()
        {
            ClosingCommand = new DelegateCommand(() =>
            {
                _eventAggregator.GetEvent<ApplicationExitingEvent>().Publish();
            });
        }

        public ApplicationWindowViewModel(IEventAggregator eventAggregator, ILicenseManager licenseManager)
        : this()
        {
            _eventAggregator = eventAggregator;
            _licenseManager = licenseManager;
            // The first title has no study name or licensing suffix; those appear only after one
            // of the subscribed events fires.
            Title = GetDefaultTitle();
            _eventAggregator.GetEvent<LicensingModeChanged>()
                .Subscribe(UpdateTitle);
            _eventAggregator.GetEvent<StudyPathChangedEvent>().Subscribe(UpdateTitle);
            _eventAggregator.GetEvent<CloseStudyEvent>().Subscribe(() => UpdateTitle(string.Empty));
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public DelegateCommand ClosingCommand { get; }

        private void UpdateTitle(string studyName)
        {
            _studyName = studyName;
            UpdateTitle();
        }

        private void UpdateTitle()
        {
            var stringBuilder = new StringBuilder();
            // A null or empty name, such as the one sent after a study closes, leaves out the
            // "name - " prefix.
            if (!string.IsNullOrEmpty(_studyName))
            {
                stringBuilder.Append(_studyName + " - ");
            }
            stringBuilder.Append(GetDefaultTitle());
            var licensingMode = _licenseManager.CurrentLicensingMode;
            // Only Trial, Academic and Commercial add a suffix. For example, study "Survey1" in
            // Trial mode gives "Survey1 - Brightwater Lighthouse Studio <version> - " followed by
            // Trial's description.
            switch (licensingMode)
            {
                case LicensingMode.Trial:
                case LicensingMode.Academic:
                case LicensingMode.Commercial:
                    stringBuilder.Append(" - " + licensingMode.ToDescription());
                    break;
                default:
                    break;
            }
            // SetProperty raises a change notification only when the new title differs from the
            // current one.
            Title = stringBuilder.ToString();
        }

        private string GetDefaultTitle() => $"Brightwater Lighthouse Studio {ZaldeViaConstants.FullVersionPeriods}";
    }
}
