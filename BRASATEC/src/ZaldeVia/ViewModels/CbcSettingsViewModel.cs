/*
 * Coordinates a settings window for one CbcExercise that is made of six tab view models, all built
 * in the constructor on the same exercise and license result. Verify and Save walk the tabs in
 * list order. Verify stops at the first tab that throws CbcTabVerificationException, switches to
 * that tab and shows its message, while Save tells each tab to save. The save-and-close and
 * preview commands both run Verify and then Save. Preview then clones the global study, adds a
 * copy of the exercise and one task question, and hands it to the preview manager. The task counts
 * used for that question arrive through an event subscription.
 */
using PubSubEvents = BRASATEC.LighthouseStudio.PrismPubSubEvents;
using LighthouseStudio = BRASATEC.LighthouseStudio;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

using Prism.Events;

using System;
using System.Collections.Generic;
using System.Windows;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.LighthouseStudio.PrismPubSubEvents;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.LighthouseStudio.ViewModels.Cbc.UserControls;
using BRASATEC.LighthouseStudio.ViewModels.Cbc;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.LighthouseStudio.Interfaces.CbcTabInterface;
using System.Windows.Forms;
using LighthouseStudio.Core.Extensions;
using CalvaVel.Tools.PerlWriter.Visitors;
using CalvaVel.Tools.Visitors;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using LighthouseStudio.Core.ViewModels.AltSpec;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class CbcSettingsViewModel
        : ViewModelBase
        , IPreviewableForm
    {
        /// <summary>
        /// Tab index at which formatting is saved before switching; it equals DesignVM's position
        /// in _tabs.
        /// </summary>
        private const int DesignTabIndex = 2;

        readonly IPreviewManager _previewManager;
        CbcExercise _exercise;
        public AltSpecRulesTabViewModel AltSpecVM { get; set; }
        public QuestionTextViewModel QuestionTextVM { get; set; }
        public AttributesViewModel AttributesVM { get; set; }
        public CbcDesignSettingsViewModel DesignVM { get; set; }
        public CbcFormatSettingsViewModel FormattingVM { get; set; }
        public MergedRowsTabViewModel MergedRowsVM { get; set; }
        public CbcExercise Exercise
        {
            get
            {
                return _exercise;
            }
            set
            {
                _exercise = value;
                RaisePropertyChanged("Exercise");
            }
        }

        string _windowTitle;
        public string WindowTitle
        {
            get { return _windowTitle; }
            set
            {
                _windowTitle = value;
                RaisePropertyChanged("WindowTitle");
            }
        }

        int _selectedTabIndex;
        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set
            {
                // Entering the design tab first calls FormattingVM.Save, before the index changes;
                // this also happens when Verify jumps to a failing tab at index 2.
                if (value == CbcSettingsViewModel.DesignTabIndex)
                {
                    FormattingVM.Save();
                }
                _selectedTabIndex = value;
                RaisePropertyChanged("SelectedTabIndex");
            }
        }

        private readonly IEventAggregator _ea;
        /// <summary>
        /// Latest task counts from CbcNumTasksChangedEvent; it stays null until that event is
        /// published, and ShowPreview reads both counts from it.
        /// </summary>
        private PubSubEvents.CbcNumTasksPayload _numTasks;
        private readonly List<CbcAuthoringTabBase> _tabs;
        private readonly IDialogService _dialogService;
        private readonly ILicenseManager _licenseManager;
        private readonly WritePerlSymbolTable _symbolTable;
        private readonly ICalvaVelConfiguration _configuration;
        private readonly DataManager _dataManager;
        private readonly IEventManager _eventManager;

        public CbcSettingsViewModel(IPreviewManager previewManager,
            CbcExercise exercise,
            IEventAggregator ea,
            int preferredQuestionIndex,
            IDialogService dialogService,
            ILicenseManager licenseManager,
            WritePerlSymbolTable symbolTable,
            ICalvaVelConfiguration configuration,
            DataManager dataManager,
            DynamicLanguageResources languageResources,
            IEventManager eventManager)
        {
            _previewManager = previewManager;
            _exercise = exercise;
            _ea = ea;
            _dialogService = dialogService;
            _licenseManager = licenseManager;
            _symbolTable = symbolTable;
            _configuration = configuration;
            _dataManager = dataManager;
            _eventManager = eventManager;

            // Each publish replaces the stored payload, so ShowPreview uses the last counts that
            // were sent.
            _ea.GetEvent<PubSubEvents.CbcNumTasksChangedEvent>().Subscribe(
                (payload => _numTasks = payload)
            );

            WindowTitle = "CBC Exercise Settings - " + Exercise.Name;

            // One license check, shared by all six tabs as their hasAdaptive flag.
            var hasAdaptive = _licenseManager.HasCbcAdm();

            QuestionTextVM = new QuestionTextViewModel(_exercise, this, _ea, hasAdaptive, _licenseManager, _eventManager, _dialogService);
            AttributesVM = new AttributesViewModel(_exercise, this, ea, hasAdaptive, _previewManager, _dialogService, _licenseManager, _symbolTable, _configuration, languageResources, _eventManager);
            DesignVM = new CbcDesignSettingsViewModel(_exercise, this, ea, hasAdaptive, preferredQuestionIndex, _dialogService, licenseManager, _dataManager, _eventManager);
            FormattingVM = new CbcFormatSettingsViewModel(_exercise, this, ea, hasAdaptive, _licenseManager, _eventManager, _dialogService);
            MergedRowsVM = new MergedRowsTabViewModel(_exercise, this, ea, hasAdaptive, _licenseManager, _eventManager, _dialogService);
            AltSpecVM = new AltSpecRulesTabViewModel(_exercise, this, ea, hasAdaptive, _dialogService, licenseManager, _eventManager);

            // The order here is the order in which Verify checks the tabs and Save saves them.
            _tabs = new List<CbcAuthoringTabBase> {
                QuestionTextVM,
                AttributesVM,
                DesignVM,
                FormattingVM,
                MergedRowsVM,
                AltSpecVM
            };

            // Initialize Commands
            RenameCommand = new(Rename);
            AdvancedErrorMessageCommand = new(AdvancedErrorMessage);
            CloseWindowSaveCommand = new(CloseWindowSave);
            CloseWindowCancelCommand = new(CloseWindowCancel);
            PreviewCommand = new(Preview);
        }

        #region CloseWindowCommand
        public BasicCommand CloseWindowSaveCommand { get; set; }
        void CloseWindowSave(object obj)
        {
            // obj is the window passed as the command parameter; it closes with DialogResult true
            // only after every tab verifies and saves, and it stays open when verification fails.
            var window = (Window)obj;
            if (!Verify())
            {
                return;
            }
            Save();
            window.DialogResult = true;
            window.Close();
        }
        #endregion

        #region Cancel
        public BasicCommand CloseWindowCancelCommand { get; set; }
        void CloseWindowCancel(object obj)
        {
            // Closes with DialogResult false without saving any tab.
            var window = (Window)obj;
            window.DialogResult = false;
            window.Close();
        }
        #endregion

        #region Preview
        public BasicCommand PreviewCommand { get; set; }
        void Preview(object obj)
        {
            try
            {
                // Verify and Save run before ShowPreview so the cloned exercise carries the
                // current edits; any exception from these steps or from ShowPreview is shown as a
                // fatal message instead of propagating.
                if (!Verify()) return;
                Save();
                ShowPreview();
            }
            catch (Exception ex)
            {
                _dialogService.Present("The following preview error occurred:\n\n" + ex.Message,
                    "Lighthouse Studio",
                    UserInteractionOption.Ok,
                    UserInteractionIcon.Fatal);
            }
        }
        #endregion

        #region Rename
        public BasicCommand RenameCommand { get; set; }
        async void Rename(object a)
        {
            // Renames through a temporary fixed-task CbcQuestion that carries the exercise's
            // current name; the title is rebuilt from Exercise.Name once the rename completes.
            await StudyHelpers.RenameQuestionAsync(
                new CbcQuestion(_eventManager) { Name = Exercise.Name, QuestionType = EQuestionType.Enum.CBC_FIXED_TASK },
                GlobalVariablesSingleton.Study,
                _symbolTable,
                _eventManager,
                _dialogService
            );

            WindowTitle = "CBC Exercise Settings - " + Exercise.Name;
        }
        #endregion

        #region AdvancedErrorMessageCommand
        public BasicCommand AdvancedErrorMessageCommand { get; set; }
        void AdvancedErrorMessage(object obj)
        {
            // The form is seeded with the template's current error string; the text is written
            // back only when the dialog returns true, so cancelling leaves it unchanged.
            var window = new Desktop.WinForms.Lighthouse.Core.Forms.AdvancedQuestionnaireSettingsForm();
            window.Initialize(_dialogService, true, false, false, false, false,
                Exercise.CBCTaskTemplate.ErrorString, false, "0", "0", "", "", "", false,
                EJavaScriptCallOrder.Enum.AFTER, "");

            var result = _dialogService.Show(window);
            if (result is true)
            {
                Exercise.CBCTaskTemplate.ErrorString = window.ErrorText;
            }
        }
        #endregion

        // Make Preview fail gracefully
        public void ShowPreview()
        {
            Study study;
            try
            {
                // Blocks on the async clone; cancellation or an IgnoredException ends the preview
                // silently, with no message.
                study = GlobalVariablesSingleton.Study.GetPreviewCloneAsync(false).GetAwaiter().GetResult();
            }
            catch (OperationCanceledException)
            {
                return;
            }
            catch (IgnoredException)
            {
                return;
            }

            // A clone of the exercise is added, so the preview study does not hold the object this
            // window edits.
            study.CbcManager.Add((CbcExercise)Exercise.Clone());

            var totalRandTasks = _numTasks.NumRandom;
            var totalFixedTasks = _numTasks.NumFixed;
            var cbcQuestion = new CbcQuestion(_eventManager);

            // Random tasks take priority. With NumRandom 2 and NumFixed 3 the question is a random
            // task named with the random prefix plus "1"; with NumRandom 0 and NumFixed 3 it is a
            // fixed task.
            if (totalRandTasks > 0)
            {
                cbcQuestion.Name = Exercise.GetCbcQTypePrefix(EQuestionType.Enum.CBC_RANDOM_TASK) + "1";
                cbcQuestion.QuestionType = EQuestionType.Enum.CBC_RANDOM_TASK;
            }
            else if (totalFixedTasks > 0)
            {
                cbcQuestion.Name = Exercise.GetCbcQTypePrefix(EQuestionType.Enum.CBC_FIXED_TASK) + "1";
                cbcQuestion.QuestionType = EQuestionType.Enum.CBC_FIXED_TASK;
            }
            else
            {
                // With no tasks of either kind the user is told, and no question is added and no
                // preview opens.
                _dialogService.Present(
                    "Preview requires Random or Fixed Choice Tasks.  Please add Random and/or Fixed Choice Tasks to the design and try Preview again.",
                    "Lighthouse Studio",
                    UserInteractionOption.Ok,
                    UserInteractionIcon.Info);
                return;
            }
            study.QuestionManager.Add(cbcQuestion);

            _previewManager.PreviewStudy(study, _dataManager, PreviewType.Question, _symbolTable, _configuration);
        }

        public bool Verify()
        {
            try
            {
                foreach (var tab in _tabs)
                {
                    // When the current window is a WinForms Form, its owner is cast to Window and
                    // passed instead; otherwise the current WPF window is the parent for each
                    // tab's checks.
                    if (_dialogService.CurrentWindowOrForm is Form)
                    {
                        tab.VerifyMaster((Window)(object)_dialogService.CurrentWindowOwner);
                    }
                    else
                    {
                        tab.VerifyMaster(_dialogService.CurrentWindow);
                    }
                }
            }
            catch (CbcTabVerificationException exc)
            {
                // Only the first failing tab is reported, since the exception leaves the loop; the
                // window switches to that tab before the message shows.
                var tabIndex = exc.TabIndex;
                if (SelectedTabIndex != tabIndex)
                    SelectedTabIndex = exc.TabIndex;

                _dialogService.Present(
                    exc.Message,
                    "Lighthouse Studio",
                    UserInteractionOption.Ok,
                    UserInteractionIcon.Info);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Saves every tab in _tabs order without verifying; both commands run Verify first.
        /// </summary>
        public void Save()
        {
            foreach (var tab in _tabs)
            {
                tab.Save();
            }
        }
    }
}
