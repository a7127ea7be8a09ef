/*
 * Keeps the shell window's title in step with the open study and the licensing mode, and provides
 * the command that saves window dimensions and then announces exit. The constructor sets a default
 * title and subscribes to three events. Study path changes and study closes update the stored
 * study name, and these events and licensing mode changes each rebuild the title. A rebuild
 * combines the stored study name, the default title and the licensing mode read at that moment
 * from the license manager.
 */
using System.Text;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using ZalmeRex.Core;
using Shared;
using Shared.FormSettings;
using BRASATEC;
using BRASATEC.ZaldeVia.Modules;
using WPF.Core;

namespace LighthouseShellWpf.ViewModels
{
    public class ShellViewModel : ValletecMemoryViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ILicenseManager _licenseManager;
        private string _title;
        /// <summary>
        /// Last study name received; null or empty means the title gets no study part.
        /// </summary>
        private string _studyName;

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public override string MemoryKey { get; } = "Last_Settings";
        public override WindowSaveMode SaveMode { get; } = WindowSaveMode.PreviousSaveAndCurrentOpenPositions;

        public ShellViewModel(IEventAggregator eventAggregator,
            IFormsSettings formsSettings,
            IFormSettingsHelpers formSettingsHelpers,
            IDialogService dialogService,
            ILicenseManager licenseManager) : base(formsSettings, formSettingsHelpers, dialogService)
        {
            _eventAggregator = eventAggregator;
            _licenseManager = licenseManager;
            // Set before any event arrives, so the window has a title from the start, though it
            // has no mode suffix until the first rebuild.
            Title = GetDefaultTitle();
            SaveWindowDimensionsAndExitCommand = new DelegateCommand(SaveWindowDimensionsAndExitExecute);
            _eventAggregator.GetEvent<LicensingModeChanged>().Subscribe(UpdateTitle);
            _eventAggregator.GetEvent<StudyPathChanged>().Subscribe(UpdateTitle);
            // CloseStudy carries no study name, so an empty string is passed, which the title
            // builder treats the same as having no study.
            _eventAggregator.GetEvent<CloseStudy>().Subscribe(() => UpdateTitle(string.Empty));
        }

        #region Commands

        public DelegateCommand SaveWindowDimensionsAndExitCommand { get; }

        private void SaveWindowDimensionsAndExitExecute()
        {
            // Dimensions are saved first, and ApplicationExiting is published only after that call
            // returns.
            SaveWindowDimensionsCommand.Execute();
            _eventAggregator.GetEvent<ApplicationExiting>().Publish();
        }

        #endregion  

        private void UpdateTitle(string studyName)
        {
            // Stored so that a later rebuild triggered only by a mode change keeps the current
            // study name.
            _studyName = studyName;
            UpdateTitle();
        }

        /// <summary>
        /// Builds "study - default title - mode", for example "Survey1 - Valletec Software
        /// Lighthouse Studio &lt;version&gt; - " followed by the mode description; a null or empty
        /// study name leaves out the first part.
        /// </summary>
        private void UpdateTitle()
        {
            var newTitle = new StringBuilder();
            if (!string.IsNullOrEmpty(_studyName))
            {
                newTitle.Append(_studyName + " - ");
            }

            newTitle.Append(GetDefaultTitle());

            var mode = _licenseManager.CurrentLicensingMode;
            // Only Help, Report and WriteOnly add a suffix; any other mode leaves the title ending
            // with the default title, for example "Survey1 - Valletec Software Lighthouse Studio "
            // plus the version.
            switch (mode)
            {
                case LicensingMode.Help:
                case LicensingMode.Report:
                case LicensingMode.WriteOnly:
                    newTitle.Append(" - " + mode.ToDescription());
                    break;
            }

            Title = newTitle.ToString();
        }

        private string GetDefaultTitle()
        {
            return "Valletec Software Lighthouse Studio " + ZaldeViaConstants.FullVersionPeriods;
        }
    }
}
