/*
 * Drives the ACA exercise settings window with an attributes tab and a design tab. It listens to
 * both tab view models and asks the save command to requery whenever their validation state
 * changes. The can-execute check also sets the message shown to the user. Saving runs three design
 * checks in order, writes the design settings to the exercise and closes the window with a true
 * dialog result.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using System.ComponentModel;

namespace LighthouseStudio.Core.ViewModels.Aca
{
    internal class AcaAuthoringSettingsViewModel : BindableBase
    {
        #region Private Class Fields

        private AcaExercise _exercise;
        private ILighthouseProject _lighthouseProject;
        private bool _refreshingRank;
        private int _selectedTabIndex;
        private string _informationalMessage;

        #endregion Private Class Fields

        #region Initialization

        /// <summary>
        /// The license result is fetched here but not used afterwards. The title is raised
        /// explicitly because it is a plain auto-property.
        /// </summary>
        public AcaAuthoringSettingsViewModel(ILighthouseProject lighthouseProject, AcaExercise exercise, EventAggregator eventAggregator)
        {
            _lighthouseProject = lighthouseProject;
            _exercise = exercise;

            bool hasCbcAdmLicense = LighthouseApplicationSingleton.Instance.LicenseManager.HasCbcAdm();

            RenameCommand = new DelegateCommand(RenameExecute);
            PreviewCommand = new DelegateCommand(PreviewExecute);
            CloseWindowSaveCommand = new DelegateCommand(CloseWindowSaveExecute, CanCloseWindowSave);
            CloseWindowCancelCommand = new DelegateCommand(CloseWindowCancelExecute);

            //Tabs
            AcaAttributesVM = new AcaAttributesViewModel(lighthouseProject, exercise, eventAggregator);
            AcaAttributesVM.PropertyChanged += AcaAttributesVM_PropertyChanged;
            AcaDesignTabVM = new AcaSettingsDesignTabViewModel(lighthouseProject, exercise);
            AcaDesignTabVM.PropertyChanged += AcaDesignTabVM_PropertyChanged;
            // Selecting index 0 does not trigger the design-tab recalculation, which runs only for
            // index 1.
            SelectedTabIndex = 0;
            AcaSettingsWindowTitle = $"ACA Exercise Settings - {_exercise.Name}";
            RaisePropertyChanged(nameof(AcaSettingsWindowTitle));
        }

        #endregion Initialization

        #region Public Properties

        public string AcaSettingsWindowTitle { get; set; }
        public AcaAttributesViewModel AcaAttributesVM { get; private set; }
        public AcaSettingsDesignTabViewModel AcaDesignTabVM { get; private set; }
        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set
            {
                // Entering the design tab (index 1) recalculates the prohibit settings once, only
                // when there are at least two attribute list items and the settings are still
                // fresh. That call also clears the fresh flag, so later visits skip it.
                if (SetProperty(ref _selectedTabIndex, value) && _selectedTabIndex == 1)
                {
                    // Check if we need to update calculated prohibit settings.
                    if (AcaAttributesVM.AttributeListManagerVM.ListItems.Count > 1 && AcaDesignTabVM.FreshSettings)
                    {
                        AcaDesignTabVM.CalculateAllSettingsAndSetFreshFalse();
                    }
                }
            }
        }
        public string InformationalMessage
        {
            get { return _informationalMessage; }
            set { SetProperty(ref _informationalMessage, value); }
        }

        #endregion // Public Properties

        /// <summary>
        /// Both a true RecheckCanSaveAndClose and any FreshSettings change make the save command
        /// query CanCloseWindowSave again.
        /// </summary>
        private void AcaDesignTabVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(AcaDesignTabVM.RecheckCanSaveAndClose) && AcaDesignTabVM.RecheckCanSaveAndClose == true)
            {
                CloseWindowSaveCommand.RaiseCanExecuteChanged();
            }
            if (e.PropertyName == nameof(AcaDesignTabVM.FreshSettings))
            {
                CloseWindowSaveCommand.RaiseCanExecuteChanged();
            }
        }

        private void AcaAttributesVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //rerun canSaveAndClose if an attribute validation has been changed
            if (e.PropertyName == nameof(AcaAttributesVM.RedoAttributeBasedValidation)
                && AcaAttributesVM.RedoAttributeBasedValidation == true)
            {
                // The return value is ignored here; the call re-runs the design-tab validation
                // before the command requeries. The flag is then reset, so the next true from the
                // attributes tab raises a change again.
                AcaDesignTabVM.CanSaveAndClose();
                CloseWindowSaveCommand.RaiseCanExecuteChanged();
                AcaAttributesVM.RedoAttributeBasedValidation = false;
            }
        }

        #region Command methods

        #region RENAME

        public DelegateCommand RenameCommand { get; }

        /// <summary>
        /// The rename goes through a temporary AcaRating question that carries the exercise name.
        /// The title is then rebuilt from _exercise.Name.
        /// </summary>
        private void RenameExecute()
        {
            //rename the exercise.
            AcaQuestion tempQuestion = new AcaQuestion { Name = _exercise.Name, QuestionType = QuestionType.AcaRating };
            tempQuestion.RenameQuestion(_lighthouseProject);

            //refresh window title
            AcaSettingsWindowTitle = $"ACA Exercise Settings - {_exercise.Name}";
            RaisePropertyChanged(nameof(AcaSettingsWindowTitle));
        }

        #endregion RENAME

        #region PREVIEW

        public DelegateCommand PreviewCommand { get; }

        private void PreviewExecute()
        {

        }

        #endregion

        #region OK Executes

        public DelegateCommand CloseWindowSaveCommand { get; }

        private void CloseWindowSaveExecute()
        {
            var verified = Verify();
            // The checks short-circuit from left to right: a zero check runs only if every earlier
            // check passed. The settings are saved before the window closes, and a failed check
            // leaves the window open.
            if (verified && AcaDesignTabVM.CalibrationConceptZeroCheck() && AcaDesignTabVM.PairsQuestionsZeroCheck())
            {
                AcaDesignTabVM.SaveToExercise();

                // close the window
                LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
                LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
            }
        }

        /// <summary>
        /// Runs on every can-execute query and rewrites InformationalMessage each time. For
        /// example, with one attribute the message asks for at least two attributes; with two or
        /// more it points to the Design tab errors.
        /// </summary>
        private bool CanCloseWindowSave()
        {
            InformationalMessage = string.Empty;
            bool canQuit = AcaDesignTabVM.CanSaveAndClose();

            if (!canQuit)
            {
                if (_exercise.AttributeCount < 2)
                {
                    InformationalMessage = "You must have at least two attributes in an ACA Exercise.";
                }
                else
                {
                    InformationalMessage = "Errors on the Design tab prevent saving at this time.";
                }
            }

            return canQuit;
        }

        #endregion

        #region CANCEL

        public DelegateCommand CloseWindowCancelCommand { get; }

        private void CloseWindowCancelExecute()
        {
            // close the window
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        #endregion

        /// <summary>
        /// Validation is delegated entirely to the design tab view model.
        /// </summary>
        public bool Verify()
        {
            return AcaDesignTabVM.Verify();
        }

        #endregion
    }
}
