/*
 * Drives the CBC exercise settings window, which has six tab view models for question text,
 * attributes, design, formatting, merged rows and alternative-specification rules. Each tab
 * receives this object and the shared event aggregator. Verify checks the tabs in list order, and
 * on the first failure it switches to that tab and warns. Save then writes every tab. Preview and
 * Save-and-close both run Verify before Save. Preview also builds a single-question copy of the
 * project, using task counts taken from CbcNumTasksChangedEvent.
 */
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.LighthouseStudio.Core;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.LighthouseStudio.PrismPubSubEvents;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using System;
using Prism.Events;
using System.Collections.Generic;
using System.Windows;
using BRASATEC.LighthouseStudio.Modules;
using System.Windows.Controls;
using BRASATEC.Design.Cbc.Designer.Abstractions;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.Cbc
{
    class CbcExerciseSettingsWindowViewModel: BindableBase, IPreviewableForm
    {
        #region Props

        /// <summary>
        /// Matches DesignVM's position in _tabs and the "cbc-design-settings" case in
        /// HelpContextId.
        /// </summary>
        private const int DesignTabIndex = 2;

        private readonly ILighthouseProject _lighthouseProject;
        private readonly CbcExercise _exercise;

        /// <summary>
        /// Verify and Save both walk the tabs in this list's order, so the first tab to fail
        /// verification is the one shown.
        /// </summary>
        private readonly List<ICbcAuthoringTabViewModel> _tabs;

        /// <summary>
        /// Holds the latest counts published through CbcNumTasksChangedEvent. ShowPreview reads it
        /// to choose the preview question type.
        /// </summary>
        private CbcNumTasksPayload _taskCountPayload;

        private string _windowTitle;
        public string WindowTitle { get => _windowTitle; set => SetProperty(ref _windowTitle, value); }
        
        private int _selectedTabIndex;
        public int SelectedTabIndex { 
            get => _selectedTabIndex;
            set 
            {
                // if they click Done on the Design tab (which saves artifacts and "makes changes" but keeps the window open) , then given that Formatting
                // features things like typed rows that don't have a model save method otherwise, we need to save Formatting
                if (value == DesignTabIndex)
                {
                    FormattingVM.Save();
                }
                // Formatting is saved before the field changes, and again on any set to 2, even
                // when tab 2 is already selected. That includes the tab switch that Verify makes
                // when the design tab fails.
                SetProperty(ref _selectedTabIndex, value);
                // Bindings are told to re-read the help topic because it is derived from the
                // selected tab.
                RaisePropertyChanged("HelpContextId");
            }
        }

        public string HelpContextId
        {
            get
            {
                // Indexes outside 0 to 5 throw NotImplementedException, so the window must never
                // select a seventh tab without a case being added here.
                switch (SelectedTabIndex)
                {
                    case 0: return "cbc-random-fixed-questions";
                    case 1: return "cbc-attributes-levels";
                    case 2: return "cbc-design-settings";
                    case 3: return "cbc-format-settings";
                    case 4: return "merged-rows";
                    case 5: return "no-skips-permitted";
                    default: throw new NotImplementedException();
                }
            }
        }

        public CbcQuestionTextSettingsViewModel QuestionTextVM { get; }
        public CbcAttributesViewModel AttributesVM { get; }
        public CbcDesignSettingsViewModel DesignVM { get; }
        public CbcFormatSettingsViewModel FormattingVM { get; }
        public CbcMergedRowSettingsViewModel MergedRowsVM { get; }
        public CbcAltSpecRulesViewModel AltSpecVM { get; }

        public DelegateCommand RenameCommand { get; }
        public DelegateCommand AdvancedErrorMessageCommand { get; }
        public DelegateCommand PreviewCommand { get; }
        public DelegateCommand<Window> CloseWindowSaveCommand { get; }
        public DelegateCommand<Window> CloseWindowCancelCommand { get; }

        #endregion
        #region Contructors

        /// <summary>
        /// Command wiring is shared through this() by the public constructor.
        /// </summary>
        private CbcExerciseSettingsWindowViewModel()
        {
            RenameCommand = new DelegateCommand(RenameExecute);
            AdvancedErrorMessageCommand = new DelegateCommand(AdvancedErrorMessageExecute);
            PreviewCommand = new DelegateCommand(PreviewExecute);
            CloseWindowSaveCommand = new DelegateCommand<Window>(CloseWindowSave);
            CloseWindowCancelCommand = new DelegateCommand<Window>(CloseWindowCancel);
        }

        /// <summary>
        /// preferredQuestionIndex is handed only to DesignVM. The other tabs get the same project,
        /// exercise, parent and aggregator.
        /// </summary>
        public CbcExerciseSettingsWindowViewModel(ILighthouseProject lighthouseProject, CbcExercise exercise, IEventAggregator eventAggregator, int preferredQuestionIndex) : this()
        {
            _lighthouseProject = lighthouseProject;
            _exercise = exercise;

            // The subscription only stores the payload. Nothing is read until ShowPreview.
            eventAggregator.GetEvent<CbcNumTasksChangedEvent>()
                .Subscribe(newNumTasks =>
                {
                    _taskCountPayload = newNumTasks;
                });

            WindowTitle = $"CBC Exercise Settings - {_exercise.Name}";

            // enables adm-specific features in the CBC window
            bool isAdm = LighthouseApplicationSingleton.Instance.LicenseManager.HasCbcAdm();

            // Each tab is built with isAdm, so license-dependent features are decided once, at
            // construction.
            QuestionTextVM = new CbcQuestionTextSettingsViewModel(_lighthouseProject, _exercise, this, eventAggregator, isAdm);
            AttributesVM = new CbcAttributesViewModel(_exercise, _lighthouseProject, this, eventAggregator, isAdm);
            DesignVM = new CbcDesignSettingsViewModel(_exercise, this, eventAggregator, isAdm, preferredQuestionIndex, _lighthouseProject);
            FormattingVM = new CbcFormatSettingsViewModel(_exercise, this, eventAggregator, isAdm, _lighthouseProject);
            MergedRowsVM = new CbcMergedRowSettingsViewModel(_lighthouseProject, _exercise, this, eventAggregator, isAdm);
            AltSpecVM = new CbcAltSpecRulesViewModel(_exercise, this, eventAggregator, isAdm);

            // The order here is the order of verification and saving.
            _tabs = new List<ICbcAuthoringTabViewModel>
            {
                QuestionTextVM,
                AttributesVM,
                DesignVM,
                FormattingVM,
                MergedRowsVM,
                AltSpecVM
            };
        }

        #endregion
        #region Commands

        void RenameExecute()
        {
            // A temporary fixed-type CbcQuestion carrying the exercise name is used only to run
            // the rename against the project.
            new CbcQuestion { Name = _exercise.Name, QuestionType = QuestionType.CbcFixed }.RenameQuestion(_lighthouseProject);
            // The title is rebuilt from _exercise.Name after the rename call, so it shows whatever
            // name the exercise then holds.
            WindowTitle = $"CBC Exercise Settings - {_exercise.Name}";
        }

        void AdvancedErrorMessageExecute()
        {
            var form = new AdvancedQuestionnaireSettingsForm();
            // The form opens on the exercise's current ErrorString.
            form.Initialize(_lighthouseProject, true, false, false, _exercise.CBCTaskTemplate.ErrorString, "", false, JavaScriptVerificationCallOrder.AFTER, "");
            // Only an explicit true result writes the edited text back. A cancel or null result
            // leaves ErrorString unchanged.
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(form, true) == true)
            {
                _exercise.CBCTaskTemplate.ErrorString = form.ErrorText;
            }
        }

        void PreviewExecute()
        {
            try
            {
                // Preview saves every tab first, so the cloned project reflects the current edits.
                // Any exception, including one thrown while saving, is reported as a preview error
                // instead of escaping the command.
                if (Verify())
                {
                    Save();
                    ShowPreview();
                }
            }
            catch (Exception ex)
            {
                ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present($"The following preview error occurred: {ex.Message}", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error, null);
            }
        }

        /// <summary>
        /// If verification fails, the window stays open on the failing tab. A null window is still
        /// saved but not closed.
        /// </summary>
        void CloseWindowSave(Window window)
        {
            if (Verify())
            {
                Save();

                if (window != null)
                {
                    window.DialogResult = true;
                    window.Close();
                }
            }
        }

        /// <summary>
        /// No tab is saved here. The window just closes with a false DialogResult.
        /// </summary>
        void CloseWindowCancel(Window window)
        {
            if (window != null)
            {
                window.DialogResult = false;
                window.Close();
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Returns true if all tabs verify, otherwise switches tabs and returns false
        /// </summary>
        /// <returns></returns>
        public bool Verify()
        {
            // Stops at the first tab whose Verify throws. The later tabs are not checked in that
            // pass.
            try
            {
                foreach(var iTab in _tabs)
                {
                    try
                    {
                        iTab.Verify();
                    }
                    catch(Exception ex)
                    {
                        // Any tab exception, whatever its type, is wrapped with that tab's own
                        // TabIndex so that the outer catch knows where to navigate.
                        throw new CbcTabVerificationException(iTab.TabIndex, ex.Message);
                    }
                }
            }
            catch(CbcTabVerificationException ex)
            {
                var unsuccessfulTab = ex.TabIndex;
                // Switching only when needed avoids an extra Formatting save when the failing
                // design tab is already selected.
                if(SelectedTabIndex != unsuccessfulTab)
                {
                    SelectedTabIndex = ex.TabIndex;
                }
                ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present(ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning, null);
                return false;
            }

            return true;
        }

        /// <summary>
        /// No verification is done here. Callers run Verify first.
        /// </summary>
        public void Save()
        {
            foreach(var iTab in _tabs)
            {
                iTab.Save();
            }
        }

        // to build the exercise as a question for preview, add a question for the exercise to a cloned project that holds only this exercise
        public void ShowPreview()
        {
            try
            {
                // The clone holds only this exercise, so adding a question to it leaves the real
                // project's question list alone.
                var clonedProjectForPreview = _lighthouseProject.GetCloneWithOnlyExercise(_exercise, true);

                var numRandom = _taskCountPayload.NumRandom;
                var numFixed = _taskCountPayload.NumFixed;
                var questionForPreview = new CbcQuestion();
                // Random takes precedence. For example, 3 random and 2 fixed tasks give a random
                // question, 0 random and 2 fixed give a fixed one, and 0 and 0 show the warning
                // and add nothing.
                if (numRandom > 0)
                {
                    questionForPreview.Name = QuestionTypeExtensions.GetQuestionPrefix(QuestionType.CbcRandom, _exercise.Name) + "1";  // name it as if the preview question is the first question of its type in the design, e.g. "CBC_2_Random1"
                    questionForPreview.QuestionType = QuestionType.CbcRandom;
                }
                else if (numFixed > 0)
                {
                    questionForPreview.Name = QuestionTypeExtensions.GetQuestionPrefix(QuestionType.CbcFixed, _exercise.Name) + "1";  // name it as if the preview question is the first question of its type in the design, e.g. "CBC_2_Fixed1"
                    questionForPreview.QuestionType = QuestionType.CbcFixed;
                }
                else
                {
                    // wrap everything in fixed seems to panic about dividing by zero somewhere - decided to block Preview if there are 0 wrap everything tasks
                    ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present("Preview requires Random or Fixed Choice Tasks. Please add Random and/or Fixed Choice Tasks to the design and try Preview again.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning, null);
                    return;
                }

                // The preview question is added to the clone only, after its name and type are
                // set.
                clonedProjectForPreview.QuestionManager.Add(questionForPreview);
                clonedProjectForPreview.ShowPreview(PreviewType.Question, 0, false);
            }
            catch (OperationCanceledException)
            {

            }
            catch(IgnoredException)
            {

            }
        }

        #endregion
    }
}
