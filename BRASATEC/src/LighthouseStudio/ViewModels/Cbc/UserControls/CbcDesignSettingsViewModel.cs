/*
 * Backs the Design tab of a CBC exercise editor: it holds the editable random and fixed task
 * counts, concepts per task, none option and task generation method, checks them, writes them back
 * into the exercise, and drives design generation, testing, import and export. The edited values
 * live in SettingJon objects and selection properties, and changes to them are broadcast through
 * Prism events so other tabs can follow. The generate, test, import/export and none-option actions
 * first call Verify, which throws CbcTabVerificationException on bad input or a declined prompt,
 * and then Save, which resizes the exercise's task questions and fixed-task manager. Generation
 * runs a study-wide check, builds a CbcDesigner, writes the design file to a path built from the
 * study folder and name, and then runs a quick test whose report is shown. The _original* fields
 * keep the last saved task counts, so Verify can tell when a change would invalidate the design or
 * delete fixed tasks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using LighthouseStudio.Core.WPF.Views;
using Prism.Events;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.LighthouseStudio.Interfaces.CbcTabInterface;
using BRASATEC.LighthouseStudio.Models;
using BRASATEC.LighthouseStudio.PrismPubSubEvents;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.ZaldeVia.WPF.Windows;

namespace BRASATEC.LighthouseStudio.ViewModels.Cbc.UserControls
{
    /// <summary>
    /// Relies on members supplied by CbcAuthoringTabBase (Exercise, EventAgg, DialogService,
    /// LicenseManager, EventManager, PreviewableForm, IsAdm). Edits stay in this view model until
    /// Save copies them into Exercise.
    /// </summary>
    public class CbcDesignSettingsViewModel : CbcAuthoringTabBase
    {
        /// <summary>
        /// Fixed list of none choices bound to the UI. The constructor picks the selected entry
        /// with Single, so each ENoneAlternative value that an exercise can hold must appear here
        /// exactly once.
        /// </summary>
        public IEnumerable<NoneOptionViewModel> NoneOptions { get; set; } = new []
        {
            new NoneOptionViewModel
                { 
                    Name = "Do Not Include", 
                    NoneEnum = ENoneAlternative.Enum.DO_NOT_INCLUDE
                },
             new NoneOptionViewModel
                { 
                    Name = "Traditional", 
                    NoneEnum = ENoneAlternative.Enum.TRADITIONAL
                },
            new NoneOptionViewModel
            {
                Name = "Dual-Response",
                NoneEnum = ENoneAlternative.Enum.DUAL_RESPONSE
            }
        };
        
        /// <summary>
        /// Fixed list of generation methods. The constructor matches Exercise.TaskGenerationMethod
        /// against it with Single, so a stored method missing from this list would make
        /// construction throw.
        /// </summary>
        public IEnumerable<TaskGenerationMethodViewModel> TaskGenerationMethods { get; set; } = new[]
        {
            new TaskGenerationMethodViewModel
            {
                Name = "Complete Enumeration",
                GenerationEnum = ETaskGenerationMethod.Enum.COMPLETE_ENUMERATION
            },
            new TaskGenerationMethodViewModel
            {
                Name = "Shortcut",
                GenerationEnum = ETaskGenerationMethod.Enum.SHORTCUT
            },
            new TaskGenerationMethodViewModel
            {
                Name = "Random",
                GenerationEnum = ETaskGenerationMethod.Enum.RANDOM
            },
            new TaskGenerationMethodViewModel
            {
                Name = "Balanced Overlap",
                GenerationEnum = ETaskGenerationMethod.Enum.BALANCED_OVERLAP
            },
        };

        /// <summary>
        /// Random-task count being edited; changes to its value reach PublishNumTasks through the
        /// callback given at construction.
        /// </summary>
        private SettingJon<int> _numRandomTasks;

        /// <summary>
        /// Fixed-task count being edited; also sizes the fixed-task manager in
        /// ShowFixedTaskDesignSettings and Save.
        /// </summary>
        private SettingJon<int> _numFixedTasks;
        /// <summary>
        /// Concepts per task; its Min and Max are reassigned whenever the none option changes.
        /// </summary>
        private SettingJon<int> _conceptsPerTask;
        private NoneOptionViewModel _selectedNoneOption;
        private TaskGenerationMethodViewModel _selectedTaskGenerationMethod;

        /// <summary>
        /// Random-task count as last saved. DesignParamsChanged compares it with the edited count,
        /// and Save refreshes it.
        /// </summary>
        private int _originalNumRandom;

        /// <summary>
        /// Fixed-task count as last saved; VerifyNumFixedTasks prompts only when the edited count
        /// drops below it.
        /// </summary>
        private int _originalNumFixed;

        /// <summary>
        /// Question position passed to SetChoiceTasksAsync; UpdatePreferredQIdx clamps it after the
        /// question list changes size.
        /// </summary>
        private int _preferredQuestionIndex;

        /// <summary>
        /// Looked up once by listener name in the constructor. StudyVerifyCanGenerateAsync and
        /// UpdatePreferredQIdx do their own lookups instead of using this field.
        /// </summary>
        private readonly QuestionManager _questionManager;

        private readonly DataManager _dataManager;

        /// <summary>
        /// Mirrors the exercise's differential shelf facing flag and follows
        /// CbcShelfFacingChangedEvent.
        /// </summary>
        private bool _useShelfFacingDisplay;

        /// <summary>
        /// True only while TestDesign runs Verify, so that testing an existing design does not
        /// trigger the prompt that would invalidate it.
        /// </summary>
        private bool _bypassInvalidateDesignCheck;

        private string DesignFilePath
        {
            get
            {
                // Rebuilt on every read from the current study folder and name plus the exercise
                // suffix, joined with a backslash, so it always points at the current study's
                // design file.
                return GlobalVariablesSingleton.Study.StudyFolder + "\\" + GlobalVariablesSingleton.Study.Name +
                       Exercise.DesignFileNameSuffix;
            }
        }

        public CbcDesignSettingsViewModel(
            CbcExercise exercise,
            IPreviewableForm previewableForm,
            IEventAggregator ea,
            bool isAdm,
            int preferredQuestionIndex,
            IDialogService dialogService,
            ILicenseManager licenseManager,
            DataManager dataManager,
            IEventManager eventManager) : base(
            exercise, previewableForm, ea, isAdm, licenseManager, eventManager, dialogService)
        {
            // Stored before Save or UpdatePreferredQIdx can run, because both read it.
            _preferredQuestionIndex = preferredQuestionIndex;
            _dataManager = dataManager;
            // The cast assumes the listener registered as "QuestionManager" is a QuestionManager;
            // otherwise the cast throws.
            _questionManager = (QuestionManager) EventManager.GetListener("QuestionManager");

            _useShelfFacingDisplay = Exercise.UseDifferentialShelfFacing;

            // The subscription keeps the shelf-facing field in step with changes published from
            // elsewhere after construction.
            EventAgg.GetEvent<CbcShelfFacingChangedEvent>().Subscribe(useShelfFacing =>
            {
                _useShelfFacingDisplay = useShelfFacing;
            });

            // Saved counts are read before the SettingJon objects are built, so the baselines
            // reflect the exercise as loaded.
            _originalNumRandom = Exercise.GetNumChoiceTasks(EQuestionType.Enum.CBC_RANDOM_TASK);
            _originalNumFixed = Exercise.GetNumChoiceTasks(EQuestionType.Enum.CBC_FIXED_TASK);

            // An exercise with no random and no fixed tasks keeps the defaults 12 and 2. An
            // exercise with 0 random and 3 fixed tasks is not fresh, so the fields are set to "0"
            // and "3".
            bool isFreshDesign = _originalNumRandom == 0 && _originalNumFixed == 0;

            // The property setter publishes as soon as this is assigned. NumFixedTasks is still
            // null at that moment, so the first CbcNumTasksChangedEvent carries NumFixed = -1
            // through the null guard in NumTasksPayload.
            NumRandomTasks = new SettingJon<int>(12, 0, 150, false, true, () =>
            {
                PublishNumTasks();
            });
            NumFixedTasks = new SettingJon<int>(2, 0, 150, false, true, () =>
            {
                PublishNumTasks();
            });
            // Values are assigned as strings, so they go through the same parsing and validation
            // as user input.
            if (!isFreshDesign)
            {
                NumRandomTasks.Value = _originalNumRandom.ToString();
                NumFixedTasks.Value = _originalNumFixed.ToString();
            }
            //New None Option
            var noneOption = Exercise.NoneOptionSettings.NoneOption;
            
            // Bounds come from the stored none option. With a traditional none option and no
            // IsAdm, the range is 1 to 15; otherwise it is 2 to 16, or 2 to 251 with IsAdm.
            int minCpt = GetMinConceptsPerTask(noneOption);
            int maxCpt = GetMaxConceptsPerTask(noneOption);

            // ConceptsPerTask has to exist before SelectedNoneOption is set at the end of the
            // constructor, because that setter writes ConceptsPerTask.Min and Max.
            ConceptsPerTask = new SettingJon<int>(4, minCpt, maxCpt, false, true, () =>
            {
                PublishConceptsPerTask();
            })
            {
                // The object initializer finishes before the property setter runs, so the first
                // published value is the exercise's stored count rather than the default 4.
                Value = Exercise.ConceptsPerTask.ToString()
            };
            
            // The command is enabled only when the fixed-task entry is valid and greater than
            // zero.
            ShowFixedTaskDesignSettingsCommand = new BasicCommand(ShowFixedTaskDesignSettings, v => NumFixedTasks.IsValid && NumFixedTasks.ValidatedValue.Value > 0);
            // Single throws InvalidOperationException if no entry, or more than one entry, matches
            // the stored method.
            SelectedTaskGenerationMethod = TaskGenerationMethods.Single(v => v.GenerationEnum == Exercise.TaskGenerationMethod);
            // Setting this runs the setter, which re-bounds ConceptsPerTask and publishes both the
            // concepts value and the none option and location.
            SelectedNoneOption = NoneOptions.Single(v => v.NoneEnum == noneOption);
            // The none settings dialog is available only for Traditional and Dual-Response;
            // ShowNoneOptionSettings therefore has no case for DO_NOT_INCLUDE.
            ShowNoneOptionSettingsCommand = new BasicCommand(ShowNoneOptionSettings, v => SelectedNoneOption.NoneEnum != ENoneAlternative.Enum.DO_NOT_INCLUDE);
            
            
            //South Pane Commands
            GenerateDesignCommand = new BasicCommand(GenerateDesign);
            TestDesignCommand = new BasicCommand(TestDesign);
            ImportExportDesignCommand = new BasicCommand(ImportExportDesign);

            // The can-execute check runs the partial-profile verification, so its message can
            // appear whenever the command's availability is evaluated.
            VerifyPartialProfileParametersCommand = new BasicCommand(VerifyPartialProfileParameters, CanVerifyPartialProfileParameters);
            ShowAdditionalDesignSettingsCommand = new BasicCommand(ShowAdditionalDesignSettings);
        }
        
        private int GetMaxConceptsPerTask(ENoneAlternative.Enum noneOption)
        {
            // IsAdm raises the ceiling from 16 to 251, and a traditional none option takes one
            // slot, so the four results are 16, 15, 251 and 250.
            var maxCpt = (IsAdm ? 251 : 16) - (noneOption == ENoneAlternative.Enum.TRADITIONAL ? 1 : 0);
            return maxCpt;
        }

        /// <summary>
        /// Returns the minimum concepts per task; one fewer is required when the traditional none option is used.
        /// </summary>
        /// <param name="noneOption"></param>
        /// <returns></returns>
        private int GetMinConceptsPerTask(ENoneAlternative.Enum noneOption)
        {
            // Yields 2 normally and 1 with a traditional none option.
            var minCpt = 2 - (noneOption == ENoneAlternative.Enum.TRADITIONAL ? 1 : 0);
            return minCpt;
        }

        public override string HeaderLabel { get { return "Design"; } }

        public override string HelpContextId { get { return "HID_WEB_CBC_PARAM_DESIGN"; } }
        
        public override int TabIndex
        {
            get { return 2; }
        }
        
        public SettingJon<int> NumRandomTasks
        {
            get { return _numRandomTasks; }
            // Replacing the whole SettingJon republishes at once; edits to the value of an
            // existing instance publish through its construction callback instead.
            set
            {
                _numRandomTasks = value;
                RaisePropertyChanged("NumRandomTasks");
                PublishNumTasks();
            }
        }

        /// <summary>
        /// Other tabs get the counts as a payload, with -1 standing for a missing or invalid entry.
        /// </summary>
        private void PublishNumTasks()
        {
            EventAgg.GetEvent<CbcNumTasksChangedEvent>().Publish(NumTasksPayload);
        }

        public SettingJon<int> NumFixedTasks
        {
            get { return _numFixedTasks; }
            set
            {
                _numFixedTasks = value;
                RaisePropertyChanged("NumFixedTasks");
                PublishNumTasks();
            }
        }

        /// <summary>
        /// Built fresh on each read, so it always reflects the current validity. For example,
        /// random "abc" and fixed "2" give NumRandom = -1 and NumFixed = 2.
        /// </summary>
        private CbcNumTasksPayload NumTasksPayload => new CbcNumTasksPayload()
        {
            NumRandom = NumRandomTasks != null && NumRandomTasks.IsValid ? NumRandomTasks.ValidatedValue.Value : -1,
            NumFixed = NumFixedTasks != null && NumFixedTasks.IsValid ? NumFixedTasks.ValidatedValue.Value : -1
        };

        public BasicCommand ShowFixedTaskDesignSettingsCommand { get; set; }

        /// <summary>
        /// Opens the fixed-task editor on clones of the exercise and its fixed-task manager, sized
        /// from the current unsaved tab values. Only an OK result copies the edited manager back,
        /// so cancelling leaves the exercise untouched.
        /// </summary>
        private void ShowFixedTaskDesignSettings(object obj)
        {
            Window parent = (Window)obj;

            // The validity checks come first, because ValidatedValue.Value is read further down.
            if (!NumFixedTasks.IsValid)
            {
                DialogService.Present("Unable to open Fixed Task Designs due to the following error: " + NumFixedTasks.Error, "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Stop);
                return;
            }

            if (!ConceptsPerTask.IsValid)
            {
                DialogService.Present("Unable to open Fixed Task Designs due to the following error: " + ConceptsPerTask.Error, "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Stop);
                return;
            }
            
            // Fewer than two attributes blocks the editor; the count 2 is also the number shown in
            // the message.
            if (Exercise.AttManager.Count < 2)
            {
                DialogService.Present
                    (string.Format("No attributes have been specified.  Please specify a minimum of {0} attributes.", 2), 
                    "Lighthouse Studio", 
                    UserInteractionOption.Ok, 
                    UserInteractionIcon.Warning);
                return;
            }
            
            // The clone is assigned before the dialog is shown, so the resizing below changes only
            // the copy.
            using(frmCBCFixedSettings dlgFixedSettings = new frmCBCFixedSettings { CbcFixedTaskDesignManager = Exercise.CbcFixedTaskDesignManager.Clone() })
            {
                dlgFixedSettings.Exercise = (CbcExercise) Exercise.Clone();
                // The clone is sized to the edited fixed-task count, which can differ from the
                // saved one until Save runs.
                dlgFixedSettings.CbcFixedTaskDesignManager.SetNumConjointTasks(NumFixedTasks.ValidatedValue.Value);

                // The attribute count is passed along with concepts per task so the manager can
                // shape each concept.
                dlgFixedSettings.CbcFixedTaskDesignManager.SetNumConjointConcepts(ConceptsPerTask.ValidatedValue.Value, Exercise.AttManager.Count);
                
                // Repeats the adjustment that Save makes for ALL_ATTRIBUTES designs, so the dialog
                // shows the same layout Save would produce.
                if (Exercise.DesignType == ECbcDesignType.Enum.ALL_ATTRIBUTES)
                {
                    dlgFixedSettings.CbcFixedTaskDesignManager.UninitializeHiddenAttributes();
                }

                // A result of false or null discards the dialog's copy; the using block disposes
                // the form in either case.
                if (DialogService.Show(dlgFixedSettings) == true)
                {
                    Exercise.CbcFixedTaskDesignManager = dlgFixedSettings.CbcFixedTaskDesignManager;
                }
            }
            
        }

        public SettingJon<int> ConceptsPerTask
        {
            get { return _conceptsPerTask; }
            set
            {
                _conceptsPerTask = value;
                RaisePropertyChanged("ConceptsPerTask");
                PublishConceptsPerTask();
            }
        }

        /// <summary>
        /// Requires a non-null value and an already created ConceptsPerTask, since the setter reads
        /// both at once.
        /// </summary>
        public NoneOptionViewModel SelectedNoneOption
        {
            get { return _selectedNoneOption; }
            set
            {
                _selectedNoneOption = value;
                RaisePropertyChanged(nameof(SelectedNoneOption));
                // The bounds follow the new option. For example, switching to Traditional without
                // IsAdm changes 2–16 to 1–15.
                ConceptsPerTask.Min = GetMinConceptsPerTask(SelectedNoneOption.NoneEnum);
                ConceptsPerTask.Max = GetMaxConceptsPerTask(SelectedNoneOption.NoneEnum);
                // Republished after the bounds change, so listeners get the current value, or -1
                // when IsValid is false.
                PublishConceptsPerTask();
                // The payload pairs the newly selected option with the location stored in the
                // exercise.
                EventAgg.GetEvent<CbcNoneOptionAndLocationEvent>().Publish(NoneOptionAndLocation);
            }
        }

        private void PublishConceptsPerTask()
        {
            EventAgg.GetEvent<CbcConceptsPerTaskEvent>().Publish(ConceptsPerTask !=null && ConceptsPerTask.IsValid ? ConceptsPerTask.ValidatedValue.Value : -1);
        }

        /// <summary>
        /// Mixes unsaved and saved state: the option comes from the UI selection, the location from
        /// Exercise.NoneOptionSettings.
        /// </summary>
        private NoneOptionAndLocationPayload NoneOptionAndLocation => new NoneOptionAndLocationPayload()
        {
            NoneOption = SelectedNoneOption.NoneEnum,
            Location = Exercise.NoneOptionSettings.NoneLocation
        };
        
        public BasicCommand ShowNoneOptionSettingsCommand { get; set; }

        /// <summary>
        /// Verify and Save run before the dialogs open, so NoneOptionSettings already carries the
        /// selected option and the task layout the dialogs read.
        /// </summary>
        private void ShowNoneOptionSettings(object obj)
        {
           var parent = (Window)obj;
            try
            {
                Verify(parent);
            }
            catch (CbcTabVerificationException e)
            {
                DialogService.Present(e.Message, "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Warning);
                return;
            }
            
            // Save writes SelectedNoneOption into Exercise.NoneOptionSettings.NoneOption, which
            // the dialog view models are built from.
            Save();
            // DO_NOT_INCLUDE falls through with no dialog; the command's can-execute check keeps
            // it from getting here.
            switch (SelectedNoneOption.NoneEnum)
            {
                case ENoneAlternative.Enum.TRADITIONAL:
                    // The callback lets the view model push settings into the exercise before the
                    // window closes; OK then assigns the view model's settings again.
                    var viewModelTrad = new CbcTraditionalNoneOptionsViewModel(
                        Exercise.NoneOptionSettings, DialogService, 
                        PreviewableForm,  newNoneOptionSettings =>
                        {
                            Exercise.NoneOptionSettings = newNoneOptionSettings;
                        });
                    var dlgTraditional = new CbcTraditionalNoneOptionsWindow
                    {
                        DataContext = viewModelTrad
                    };
                    // Only OK republishes the none option and location, because the location may
                    // have changed in the dialog.
                    if (DialogService.Show(dlgTraditional) == true)
                    {
                        Exercise.NoneOptionSettings = viewModelTrad.NoneOptionSettings;
                        EventAgg.GetEvent<CbcNoneOptionAndLocationEvent>().Publish(NoneOptionAndLocation);
                    }
                    break;
                case ENoneAlternative.Enum.DUAL_RESPONSE:
                    // Dual-response settings reach the exercise only through the callback; the
                    // dialog result is ignored and no event is published here.
                    var viewModelDual = new CbcDualResponseNoneOptionsViewModel(
                            Exercise.NoneOptionSettings, DialogService)
                    {
                        PreviewableForm = PreviewableForm,
                        SaveDualResponseNoneOptionSettings = newSettings =>
                        {
                            Exercise.NoneOptionSettings = newSettings;
                        }
                    };
                    // Unlike the traditional window, this one is given the calling window as its
                    // Owner.
                    var dlgDual = new CbcDualResponseNoneOptionsWindow
                    {
                        Owner = parent,
                        DataContext = viewModelDual
                    };
                    DialogService.Show(dlgDual);
                    break;
            }
        }

        public TaskGenerationMethodViewModel SelectedTaskGenerationMethod
        {
            get { return _selectedTaskGenerationMethod; }
            set
            {
                _selectedTaskGenerationMethod = value;
                RaisePropertyChanged("SelectedTaskGenerationMethod");
            }
        }

        public BasicCommand ShowAdditionalDesignSettingsCommand { get; set; }

        /// <summary>
        /// The advanced dialog receives the selected generation method, which may not yet be saved
        /// into the exercise.
        /// </summary>
        private void ShowAdditionalDesignSettings(object obj)
        {
            var parent = (Window)obj;
            var viewModel = new AdvancedCbcDesignSettingsViewModel(Exercise, SelectedTaskGenerationMethod.GenerationEnum, IsAdm, DialogService);
            var wnd = new AdvancedCbcDesignSettingsWindow()
            {
                Owner = parent,
                DataContext = viewModel
            };
            DialogService.Show(wnd);
        }

        public BasicCommand GenerateDesignCommand { get; set; }

        /// <summary>
        /// async void, so the command returns at the first await and any exception must be caught
        /// here. The outer catch shows the error instead of letting it escape to the dispatcher.
        /// </summary>
        private async void GenerateDesign(object obj)
        {
            Window parent = (Window)obj;
            try
            {
                try
                {
                    Verify(parent);
                }
                catch (CbcTabVerificationException e)
                {
                    DialogService.Present(e.Message, "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Warning);
                    return;
                }
                // Save runs before the study check, so the cloned exercise and questions reflect
                // the current tab values.
                Save();
                
                // Returns false when the user cancels, when verification errors are not accepted,
                // or when the design-file prompt is declined.
                if (!await StudyVerifyCanGenerateAsync(true))
                    return;

                // Counts the random-task questions that exist after Save rather than reading
                // NumRandomTasks.
                int numTasks = _questionManager.GetNumQuestionsWithPrefix(Exercise.GetCbcQTypePrefix(EQuestionType.Enum.CBC_RANDOM_TASK));

                // An exercise with only fixed tasks, for example 0 random and 3 fixed, needs no
                // generated design.
                if (numTasks == 0)
                {
                    DialogService.Present("This CBC exercise currently does not have any random tasks.  Therefore, it does not require a generated design.",
                        "Lighthouse Studio", 
                        UserInteractionOption.Ok, 
                        UserInteractionIcon.Information);
                    return;
                }

                // designParameters receives Exercise.CBCDesignParams so the same object drives
                // both generation and the follow-up test.
                CbcDesigner designer = PrepareCbcDesigner(out var designParameters, numTasks);
                
                // False means the progress dialog was cancelled or reported an error; nothing is
                // written in that case.
                if(!CreateAndWriteDesign(designer, numTasks))
                    return;
                
                // The designer itself supplies the versions for the quick test, so the file does
                // not have to be read back.
                string report = TestDesignPostGeneration(designer, designParameters, numTasks);

                // Create a simple form to display the report, since it can't fit in a message box
                ReportForm dlgReport = new ReportForm();
                dlgReport.Initialize(DialogService, "CBC Design Report", report, "HID_WEB_CBC_DESIGNS_6", true, null);
                DialogService.Show(dlgReport);
            }
            catch (Exception ex)
            {
                DialogService.Present("The following error occurred while Generating the CBC design:\n\n" + ex.Message, 
                    "Lighthouse Studio", 
                    UserInteractionOption.Ok, 
                    UserInteractionIcon.Stop);
                return;
            }
        }

        /// <summary>
        /// Checks the whole study before a design is generated or imported. It clones the preview
        /// study, adds a clone of this exercise and of every question whose name starts with the
        /// exercise name plus "_", runs StudyVerify, and shows errors and warnings. When
        /// bWarnCurrentDesignFile is set, it also asks before an existing design file is replaced,
        /// and deletes an imported one. The result is true when generation may go ahead.
        /// </summary>
        [SuppressMessage("Style", "CC0135:Store awaited task to local variable", Justification = "<Pending>")]
        private async System.Threading.Tasks.Task<bool> StudyVerifyCanGenerateAsync(bool bWarnCurrentDesignFile)
        {
            Study oCurStudy = (Study) EventManager.GetListener("Study");
            QuestionManager oCurQuestMgr = (QuestionManager) EventManager.GetListener("QuestionManager");
            
            Study oStudyToCheck;
            try
            {
                // Cancellation or an IgnoredException while cloning is treated as a silent
                // refusal.
                oStudyToCheck = await oCurStudy.GetPreviewCloneAsync(false).ConfigureAwait(true);
            }
            catch (OperationCanceledException)
            {
                return false;
            }
            catch (IgnoredException)
            {
                return false;
            }
            
            //Clone the current questions and the cbc exercise to use for verification purposes
            
            oStudyToCheck.Name = oCurStudy.Name;
            // A clone of the exercise is added so verification never changes the live exercise.
            oStudyToCheck.CbcManager.Add((CbcExercise) Exercise.Clone());

            // For an exercise named "CBC1", every question whose name begins with "CBC1_" is
            // copied. The walk starts at -1 and ends when -1 comes back.
            string sManagedQuestionPrefix = Exercise.Name + "_";
            int iCurrent = oCurQuestMgr.GetNextQuestionWithPrefix(sManagedQuestionPrefix, -1);
            while(iCurrent != -1)
            {
                IQuestion oCurQuestion = oCurQuestMgr[iCurrent];
                oStudyToCheck.QuestionManager.Add(oCurQuestion.Clone());

                iCurrent = oCurQuestMgr.GetNextQuestionWithPrefix(sManagedQuestionPrefix, iCurrent);
            }
            
            // With no matching questions, it returns true at once, which also skips the
            // design-file prompts below.
            if(oStudyToCheck.QuestionManager.Count == 0)
            {
                return true;
            }
            
            // The preview study is prepared against the live study before it is verified.
            oStudyToCheck.PreparePreviewStudy(oCurStudy, System.Threading.CancellationToken.None);
            ErrorQueryList oErrorQueryList = oStudyToCheck.StudyVerify(null, new System.Threading.CancellationToken(), false);

            // Warnings alone also open the list. The second Initialize argument is true when there
            // are no errors, and a false dialog result aborts.
            if(oErrorQueryList.GetErrorCount() > 0 || oErrorQueryList.GetWarningCount() > 0)
            {
                ErrorListWindow wnd = new ErrorListWindow();
                wnd.Initialize(oErrorQueryList, oErrorQueryList.GetErrorCount() == 0, true);

                if (DialogService.Show(wnd) == false)
                {
                    return false;
                }
            }

            // Import passes false here when it brings in only fixed tasks, so an existing design
            // file is left alone in that case.
            if (bWarnCurrentDesignFile)
            {
                if (System.IO.File.Exists(DesignFilePath) )
                {
                    // The file is inspected to tell an imported design apart from a generated one,
                    // since the two get different prompts.
                    CbcDesignFile designFile = new CbcDesignFile(LicenseManager, _questionManager, DialogService);
                    // check if it is imported.
                    if (designFile.IsImportedDesignFile(DesignFilePath))
                    {
                        if(DialogService.Present("The current CBC design was imported into Lighthouse Studio.  Generating a new design will invalidate the CBC design file.  If you are currently fielding your survey or have already collected data using this design, we recommend that you NOT make this change.\n\nWould you like to continue and delete the CBC design file?", 
                          "Lighthouse Studio", 
                          UserInteractionOption.YesNo, 
                          UserInteractionIcon.Question) == UserInteractionResult.No)
                        {
                            return false;
                        }

                        // After deletion a new design ID is requested. ConfigureAwait(false) means
                        // the rest of the method may run off the UI thread, but it only returns
                        // true from here on.
                        File.Delete(DesignFilePath);
                        // We have just deleted the design file, we will need a new design file id in the
                        // exercise. We increment it now, and save it when the design is saved.
                        await Exercise.CBCDesignParams.NewDesignIDAsync().ConfigureAwait(false);
                    }
                    else if(DialogService.Present("It appears that a current CBC design file already exists for this exercise.\n\nWould  you like to continue and regenerate the design file?", 
                                "Lighthouse Studio", UserInteractionOption.YesNo, 
                                UserInteractionIcon.Question) == UserInteractionResult.No)
                    {
                        return false;
                    }
                }
            }
            
            return true;
        }
        /// <summary>
        /// Builds the CbcDesigner. Attributes come first, then the base parameters, then
        /// partial-profile settings, and only then prohibitions, as the designer requires. The out
        /// parameter hands the exercise's CBCDesignParams back to the caller for the test run.
        /// </summary>
        private CbcDesigner PrepareCbcDesigner(out CCBCDesignParams designParameters, int lNumTasks)
        {
            // Instantiate the design maker.
            CbcDesigner designer = new CbcDesigner();

            // Add the attributes to the design maker.
            Exercise.AttManager.PopulateAttInfoUser(designer);

            // The assignment to designParameters inside the first argument runs before the
            // remaining arguments read it.
            designer .SetDesignParameters
            (
                (designParameters = Exercise.CBCDesignParams).DesignSeed,
                designParameters.NumDesigns,
                lNumTasks,
                designParameters.ConceptsPerTask,
                Exercise.DesignType,
                designParameters.TaskGenerationMethod
            );

            // SetPartialProfileParameters must be called before AddProhibition
            if (Exercise.DesignType == ECbcDesignType.Enum.PARTIAL_PROFILE)
                designer.SetPartialProfileParameters(
                    designParameters.PartialProfileFirstAtt,
                    designParameters.PartialProfileLastAtt,
                    designParameters.PartialProfileNumAtts);

            // Overlap enforcement applies only to Complete Enumeration and Shortcut, and only when
            // prohibitions exist.
            ETaskGenerationMethod.Enum nTaskGenerationMethod = designParameters.TaskGenerationMethod;

            // -1 turns the feature off. For example, Random with prohibitions and EnforceNoOverlap
            // still passes -1, while Shortcut with one prohibition and EnforceNoOverlap passes 0.
            int iNoOverlap = -1;

            if (nTaskGenerationMethod == ETaskGenerationMethod.Enum.COMPLETE_ENUMERATION ||
                nTaskGenerationMethod == ETaskGenerationMethod.Enum.SHORTCUT)
            {
                if (Exercise.AttManager.ProhibitionManager.Count > 0)
                {
                    if (designParameters.EnforceNoOverlap)
                        iNoOverlap = 0;
                }
            }

            designer.SetNoOverlapAttribute(iNoOverlap);

            // Alternative-specific settings are merged into the prohibition list, so both reach
            // the designer as ordinary prohibitions.
            foreach (Prohibition prohibition in AlternativeSpecificConversionHelper.CombineCbcAlternativeSpecificWithProhibitions(
                         Exercise.AttManager.ProhibitionManager, Exercise.AlternativeSpecificManager))
            {
                int[] lAttIDs = prohibition.ToArray();

                designer.AddProhibition(prohibition.GetNumAtts(),
                    prohibition.GetNumConcepts(), ref lAttIDs);
            }

            // Null-level prohibitions are added only when enabled, using the manager's min and max
            // null-level counts.
            int[] null_lev_att_ids;
            if (Exercise.AttManager.ProhibitionManager.UseNullLevels )
            {
                null_lev_att_ids = Exercise.AttManager.GetNullAttLevs().ToArray();

                designer.AddNullLevelProhibitions(
                    Exercise.AttManager.ProhibitionManager.MinNullLevels, 
                    Exercise.AttManager.ProhibitionManager.MaxNullLevels, ref null_lev_att_ids);
            }

            return designer;
        }
        
        /// <summary>
        /// Runs the designer under a progress dialog and writes the result. Licensed installations
        /// write the full design; others write a preview design sized by numRandomTasks and get a
        /// notice. Returns false only when the run was cancelled or failed.
        /// </summary>
        private bool CreateAndWriteDesign(CbcDesigner designer, int numRandomTasks)
        {
            // The progress dialog drives the work through its User object; the design exists only
            // once the dialog closes without error.
            dlgComProgress dlgProgress = new dlgComProgress(DialogService) { User = designer };
            DialogService.Show(dlgProgress);

            // The dialog is disposed here before returning, so a failed run leaves no file and no
            // open form.
            if (dlgProgress.CancelClicked || dlgProgress.Error)
            {
                dlgProgress.Dispose();
                return false;
            }

            var cbcDesignFile = new CbcDesignFile(LicenseManager, _questionManager, DialogService);
            //write the design file
            if (LicenseManager.IsProductLicensed(ProductCode.Sls))
            {
                cbcDesignFile.WriteDesignFile(DesignFilePath, designer, Exercise);
            }
            else
            {
                // Without the license, the generated designer is not written; a preview file is
                // built from the exercise and the random-task count instead.
                cbcDesignFile.WritePreviewDesignFile(DesignFilePath, Exercise, numRandomTasks);

                DialogService.Present(GlobalStrings.STR_DEMO_DESIGN_REPEATS_CBC_TASKS, "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Information);
            }
            
            return true;

        }

        /// <summary>
        /// A quick test after generation: no advanced test, no legacy efficiencies, and never
        /// marked as imported.
        /// </summary>
        private string TestDesignPostGeneration(IProvideCbcVersion designFile, CCBCDesignParams designParameters, int numRandomTasks)
        {
            return TestDesign(designFile, designParameters, numRandomTasks, true, false, false);
        }

        /// <summary>
        /// Performs a Test Design.
        /// </summary>
        /// <param name="designFile"></param>
        /// <param name="designParameters"></param>
        /// <param name="showLegacyEfficiencies"></param>
        /// <returns></returns>
        private string TestDesignRegular(CbcDesignFile designFile, CCBCDesignParams designParameters, bool showLegacyEfficiencies)
        {
            // A regular test reads the task count and the imported flag from the design file that
            // was read from disk.
            return TestDesign((IProvideCbcVersion)designFile, designParameters, designFile.NumTasks, false, showLegacyEfficiencies, designFile.IsImported());
        }

        /// <summary>
        /// Tests the design and returns the report text.
        /// </summary>
        /// <param name="designVersionProvider"></param>
        /// <param name="designParameters"></param>
        /// <param name="numRandomTasks"></param>
        /// <param name="isPostGenerationQuickTest"></param>
        /// <param name="showLegacyEfficiencies"></param>
        /// <param name="isImportedDesign"></param>
        /// <returns></returns>
        private string TestDesign(IProvideCbcVersion designVersionProvider, CCBCDesignParams designParameters, int numRandomTasks, 
            bool isPostGenerationQuickTest, bool showLegacyEfficiencies, bool isImportedDesign)
        {
            
            // Reset runs before attributes and parameters are loaded, so each test starts from an
            // empty state.
            CbcTestDesign cbcTestDesign = new CbcTestDesign();
            cbcTestDesign.Reset();

            Exercise.AttManager.PopulateAttInfoUser(cbcTestDesign);

            cbcTestDesign.SetShowLegacyEfficiencies(showLegacyEfficiencies);

            bool hasProhibitions = Exercise.AttManager.ProhibitionManager.Count > 0;
            
            // The prohibition flag is passed separately because it is derived here from the
            // exercise's prohibition count.
            cbcTestDesign.SetDesignParameters(designParameters.NumDesigns, numRandomTasks, designParameters.ConceptsPerTask, designParameters.TaskGenerationMethod, designParameters.DesignSeed, isImportedDesign, hasProhibitions);

            // The advanced test, with respondents, none percentage and effects, is used only for
            // regular tests whose settings ask for it.
            if(!isPostGenerationQuickTest)
            {
                if(true == Exercise.TestDesignSettings.AdvancedTest)
                {
                    bool bHasConstantSum = Exercise.ResponseType == ECbcResponseType.Enum.CONSTANT_SUM;
                    cbcTestDesign.ShowAdvancedTest(true, Exercise.TestDesignSettings.NumResps, Exercise.NoneOptionSettings.NoneOption, Exercise.TestDesignSettings.PercentNone, bHasConstantSum);
                    cbcTestDesign.SetEffects(Exercise.AttManager.Count, Exercise.TestDesignSettings.CEffects);
                }
            }
            
            // Loads every version into the tester. With NumDesigns = 300, versions 0 to 299 are
            // fetched from the provider and added.
            for( int i = 0; i < designParameters.NumDesigns; ++i )
            {
                designVersionProvider.GetVersion(i, out int[] lVersion);
                cbcTestDesign.AddVersion(ref lVersion);
            }
            
            // Starts as null; the += below still yields just the report, because C# string
            // concatenation treats null as empty.
            string sTestDesignReport = null;

            // After generation the design is already on disk, so cancel and error messages say so.
            string sAppendToCancelOrErrorMessage = (isPostGenerationQuickTest ? "  However, the design has still been saved." : "");
            
            using (dlgComProgress dlgProgress = new dlgComProgress(DialogService) { User = cbcTestDesign })
            {
                DialogService.Show(dlgProgress);

                if (dlgProgress.CancelClicked)
                {
                    sTestDesignReport = "Testing the design has been canceled." + sAppendToCancelOrErrorMessage;

                }
                else if (dlgProgress.Error)
                {
                    sTestDesignReport = "An error occurred while testing the design." + sAppendToCancelOrErrorMessage;

                }
                else
                {
                    // The demo preface appears only after generation without a license; a regular
                    // test is refused earlier in that case.
                    if (isPostGenerationQuickTest && !LicenseManager.IsProductLicensed(ProductCode.Sls))
                    {
                        sTestDesignReport = "DEMO MODE.  This report shows the information for your design, " + Environment.NewLine +
                                       "as would be generated by the professional (rather than demo) " + Environment.NewLine +
                                       "version of the software.  The design actually used in demo " + Environment.NewLine +
                                       "questionnaires (when previewing or testing/running the survey) " + Environment.NewLine +
                                       "is simply one version using the random task generation method." + 
                                       Environment.NewLine + Environment.NewLine;
                    }
                    
                    // The report text is built only on success; a cancel or an error returns just
                    // the message above.
                    sTestDesignReport += cbcTestDesign.Report;
                    string sWarnings = cbcTestDesign.Warnings;

                    // Warnings are shown in their own dialog, and the report is still returned.
                    if(!String.IsNullOrEmpty(sWarnings))
                    {
                        DialogService.Present("The design has the following warning(s):\n\n" + sWarnings, "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Warning);
                    }
                }
            }
             return sTestDesignReport;
        }

        public BasicCommand TestDesignCommand { get; set; }

        /// <summary>
        /// Tests the design file already on disk. It requires the license, passes Verify without
        /// the invalidation prompt, saves, checks that a non-demo file exists, collects test
        /// settings, and shows the report.
        /// </summary>
        private void TestDesign(object obj)
        {
            Window parent = (Window) obj;
            
            // Demo mode cannot run a regular test, which also keeps demo text out of the report
            // built below.
            if (!LicenseManager.IsProductLicensed(ProductCode.Sls))
            {
                DialogService.Present(string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_IN_DEMO, "Test Design"), 
                    "Lighthouse Studio", 
                    UserInteractionOption.Ok, 
                    UserInteractionIcon.Information);
                return;
            }
            
            try
            {
                // The flag is raised only around Verify, so changed design parameters do not
                // prompt for deleting the file being tested.
                _bypassInvalidateDesignCheck = true;
                Verify(parent);
            }
            catch (CbcTabVerificationException e)
            {
                DialogService.Present(e.Message, "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Warning);
                return;
            }
            
            finally
            {
                // finally clears the flag on success, on a verification failure and on any other
                // exception.
                _bypassInvalidateDesignCheck = false;
            }

            // Save still runs, so edited values reach the exercise even though the invalidation
            // prompt was skipped.
            Save();
            
            //Verify that the design file exists before attempting to test the design
            if(!File.Exists(DesignFilePath))
            {
                DialogService.Present("Test Design is not available because a design file does not exist.\n\nPlease Generate a design first.", "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Warning);
                return;
            }
            
            CbcDesignFile designFile = new CbcDesignFile(LicenseManager, _questionManager, DialogService);

            // A demo preview file holds no real versions to test.
            if (designFile.IsDemoPreviewDesignFile(DesignFilePath))
            {
                DialogService.Present("Test Design is not available because the design file is a demo design file.\n\nPlease Generate a new design first.", "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Warning);
                return;
            }
            
            dlgCbcTestDesign dlgTest = new dlgCbcTestDesign(DialogService);
            dlgTest.AttLabels = Exercise.AttManager.GetAttLabels();
            // The dialog edits a clone; the exercise's settings change only when the user presses
            // OK.
            dlgTest.Settings = Exercise.TestDesignSettings.Clone();
            dlgTest.NoneOption = SelectedNoneOption.NoneEnum != ENoneAlternative.Enum.DO_NOT_INCLUDE;

            try
            { 
                if (DialogService.Show(dlgTest) == true)
                {
                    // The accepted settings are stored before the test, because TestDesign reads
                    // AdvancedTest and the other values from Exercise.TestDesignSettings.
                    Exercise.TestDesignSettings = dlgTest.Settings;

                    // The file is read only after OK, so cancelling costs no file access.
                    designFile.ReadDesignFile(DesignFilePath);

                    CCBCDesignParams designParameters = Exercise.CBCDesignParams;
                    string sTestDesignReport = TestDesignRegular(designFile, designParameters, Exercise.TestDesignSettings.ShowLegacyReport);

                    ReportForm dlgReport = new ReportForm();
                    dlgReport.Initialize(DialogService, Exercise.Name + " - CBC Test Design Report", sTestDesignReport, "HID_WEB_CBC_DESIGNS_6", true, null);
                    DialogService.Show(dlgReport);
                }
            }
            finally
            {
                dlgTest?.Dispose();
            }
        }

        public BasicCommand ImportExportDesignCommand { get; set; }

        /// <summary>
        /// Collects import and export choices, stores them on the exercise, and then runs either
        /// Import or Export, never both; Import takes precedence. Import is async void, so this
        /// method can return and dispose the dialog while the import continues; Import reads only
        /// the exercise fields stored here.
        /// </summary>
        private void ImportExportDesign(object obj)
        {
            var parent = (Window)obj;
            
            try
            {
                Verify(parent);
            }
            catch (CbcTabVerificationException e)
            {
                DialogService.Present(e.Message, "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Warning);
                return;
            }
            
            Save();
            
            using (dlgCbcImportExportDesign dlgImportExport = new dlgCbcImportExportDesign())
            {
                // Each task checkbox starts checked only when that kind of task exists and it was
                // checked last time.
                dlgImportExport.ImportIgnoreFirstRow = Exercise.ImportIgnoreFirstRow;
                dlgImportExport.ImportFixedTasks = (Exercise.CbcFixedTaskDesignManager.Count > 0) && Exercise.ImportFixedTasks;
                dlgImportExport.ImportRandomTasks = (Exercise.GetNumChoiceTasks(EQuestionType.Enum.CBC_RANDOM_TASK) > 0) && Exercise.ImportRandomTasks;
                dlgImportExport.ExportFixedTasks = (Exercise.CbcFixedTaskDesignManager.Count > 0) && Exercise.ExportFixedTasks;
                dlgImportExport.ExportRandomTasks = (Exercise.GetNumChoiceTasks(EQuestionType.Enum.CBC_RANDOM_TASK) > 0) && Exercise.ExportRandomTasks;
                // The dialog result is not used; its Import and Export flags decide what happens.
                DialogService.Show(dlgImportExport);
                
                // Choices are stored only when an action was requested, so closing the dialog
                // without one keeps the previous settings.
                if (dlgImportExport.Import || dlgImportExport.Export)
                {
                    Exercise.ImportIgnoreFirstRow = dlgImportExport.ImportIgnoreFirstRow;
                    Exercise.ImportFixedTasks = dlgImportExport.ImportFixedTasks;
                    Exercise.ImportRandomTasks = dlgImportExport.ImportRandomTasks;
                    Exercise.ExportFixedTasks = dlgImportExport.ExportFixedTasks;
                    Exercise.ExportRandomTasks = dlgImportExport.ExportRandomTasks;
                    
                    if (dlgImportExport.Import)
                    {
                        Import(parent);
                    }
                    else if (dlgImportExport.Export)
                    {
                        Export(parent);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the random tasks from the design file and/or the fixed tasks to a CSV chosen by
        /// the user. It requires the license and at least one checked box, and confirms the
        /// overwrite itself. Any exception, including a read-only target, ends in an error dialog
        /// with the cursor restored.
        /// </summary>
        private void Export(Window w)
        {
            if (!LicenseManager.IsProductLicensed(ProductCode.Sls))
            {
                DialogService.Present(string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_IN_DEMO, "Export CBC Design"), 
                    "Lighthouse Studio", 
                    UserInteractionOption.Ok, 
                    UserInteractionIcon.Information);
                return;
            }

            // The flags come from the exercise, where ImportExportDesign just stored the dialog
            // choices.
            bool bExportRandomTasks = Exercise.ExportRandomTasks;
            bool bExportFixedTasks = Exercise.ExportFixedTasks;
            
            if (!bExportRandomTasks && !bExportFixedTasks)
            {
                DialogService.Present("Please check \"Export Random Tasks\" and/or \"Export Fixed Tasks\".", "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Warning);
                return;
            }

            try 
            {
                // Random tasks can only be exported from an existing design file; fixed tasks need
                // at least one defined task.
                if (bExportRandomTasks && !System.IO.File.Exists(DesignFilePath))
                {
                    DialogService.Present("Export Random Tasks is not available because a design file does not exist.\n\nPlease Generate a design or uncheck Export Random Tasks.", "Lighthouse Studio", 
                        UserInteractionOption.Ok, 
                        UserInteractionIcon.Warning);
                    return;
                }
                
                if (bExportFixedTasks && (Exercise.CbcFixedTaskDesignManager.Count == 0))
                {
                    DialogService.Present("Export Fixed Tasks is not available because no fixed tasks exist.\n\nPlease specify fixed tasks or uncheck Export Fixed Tasks.", "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Warning);
                    return;
                }

                // The suggested name is the exercise name plus "_Design.csv" in the current
                // directory, split into name and folder for the dialog.
                string sFilename = StudyHelpers
                    .BuildFilename(EPath.Enum.CUR_DIR, true, Exercise.Name, "_Design", ".csv");
                // OverwritePrompt is off because an existing file is confirmed, checked for
                // read-only and deleted below.
                using (System.Windows.Forms.SaveFileDialog dlgSave = new System.Windows.Forms.SaveFileDialog()
                {
                    FileName = Path.GetFileName(sFilename),
                    InitialDirectory = Path.GetDirectoryName(sFilename),
                    Title = "Export CBC Design",
                    Filter = "Comma-separated values (*.csv)|*.csv", 
                    OverwritePrompt = false
                })
                {
                    // These early returns come before the wait cursor is set, so nothing needs
                    // restoring.
                    if (DialogService.Show(dlgSave) != true)
                        return;

                    // The chosen folder is remembered for later file dialogs.
                    CurDirHelpersRemoveMe.SaveCurDirFromPath(Path.GetDirectoryName(dlgSave.FileName));

                    if (File.Exists(dlgSave.FileName))
                    {
                        string sMsg = "The following file already exists  on your computer:\n\n" +
                                      (dlgSave.FileName + "\n\n" + "Would you like to overwrite this file?");
                        if (DialogService.Present(sMsg, "Lighthouse Studio", UserInteractionOption.YesNo,
                                UserInteractionIcon.Question) == UserInteractionResult.No)
                            return;

                        // A read-only file is reported by throwing, which the catch below turns
                        // into the error dialog.
                        FileInfo fileInfo = new FileInfo(dlgSave.FileName);
                        if (fileInfo.IsReadOnly)
                        {
                            throw new Exception("The following file is currently a read only file:\n\n"
                                                + (dlgSave.FileName + "\n\n") +
                                                "Please make the file writable, or choose another file.");
                        }

                        // The old file is removed before export writes the new one.
                        fileInfo.Delete();
                    }

                    // WinForms cursor here; Import uses the WPF Mouse.OverrideCursor.
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                    var cbcDesignFile = new CbcDesignFile(LicenseManager, _questionManager, DialogService);
                    cbcDesignFile.ExportDesignFile
                    (
                        bExportRandomTasks,
                        DesignFilePath,
                        bExportFixedTasks,
                        Exercise.AttManager,
                        Exercise.CbcFixedTaskDesignManager,
                        dlgSave.FileName
                    );
                }

                // On success the cursor is restored here; on failure the catch restores it.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

                DialogService.Present("The design was exported successfully.", "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Information);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                DialogService.Present("The following error occurred while exporting the design file: \n\n" + ex.Message, "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Stop);
            }
        }

        /// <summary>
        /// Imports a CSV design. It requires the license and a valid, saved tab, and at least one
        /// import box checked. Random import must be allowed to invalidate the current design,
        /// fixed import needs defined fixed tasks and confirmation if any are set, and the study
        /// check runs. The design ID is renewed before a random import.
        /// </summary>
        [SuppressMessage("Style", "CC0135:Store awaited task to local variable", Justification = "<Pending>")]
        private async void Import(Window w)
        {
            if (!LicenseManager.IsProductLicensed(ProductCode.Sls))
            {
                DialogService.Present(string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_IN_DEMO, "Import CBC Design"), 
                    "Lighthouse Studio", 
                    UserInteractionOption.Ok, 
                    UserInteractionIcon.Information);
                return;
            }

            try
            {
                // Import repeats Verify and Save because it can be reached without going through
                // ImportExportDesign's own checks.
                Verify(w);
            }
            catch (CbcTabVerificationException e)
            {
                DialogService.Present(e.Message, "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Warning);
                return;
            }
            
            Save();

            try
            {
                bool bImportRandom = Exercise.ImportRandomTasks;
                bool bImportFixed = Exercise.ImportFixedTasks;
                
                if (!bImportRandom && !bImportFixed)
                {
                    DialogService.Present("Please check \"Import Random Tasks\" and/or \"Import Fixed Tasks\".", "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Warning);
                    return;
                }
                
                // Importing random tasks replaces the design, so the user must agree to invalidate
                // the current file first.
                if (bImportRandom)
                {
                    //Note that this process invalidates a current design file
                    if (!await Exercise.AllowInvalidateDesignFileAsync(w, false).ConfigureAwait(true)) return;
                }
                
                if (bImportFixed)
                {
                    // The fixed-task manager must already hold slots for the imported fixed tasks.
                    if (Exercise.CbcFixedTaskDesignManager.Count == 0)
                    {
                        DialogService.Present("Import Fixed Tasks is not available because the number of fixed tasks is zero.\n\nPlease specify the number of fixed tasks (on the General tab) or uncheck Export Fixed Tasks.", "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Warning);
                        return;
                    }
                    
                    // The prompt appears only when some fixed task already has content that would
                    // be overwritten.
                    if (!Exercise.CbcFixedTaskDesignManager.IsCompletelyUninitialized())
                    {
                        if(DialogService.Present("Making this change will modify your current CBC Fixed Tasks.  If you are currently fielding your survey, we recommend that you NOT make this change.  \n\nWould you like to continue and modify your current CBC Fixed Tasks?", "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question) == UserInteractionResult.No )
                        {
                            return;
                        }
                    }
                }
                
                // The design-file prompts in the study check are needed only when random tasks
                // will be replaced.
                bool bWarnCurrentledesignFile = (bImportRandom) ? true : false;
                if (!await StudyVerifyCanGenerateAsync(bWarnCurrentledesignFile).ConfigureAwait(true)) return;

                int lNumVersions, plNumRandomTasks, plNumFixedTasks;
                using (System.Windows.Forms.OpenFileDialog dlgOpen = new System.Windows.Forms.OpenFileDialog()
                {
                    InitialDirectory = GlobalVariablesSingleton.CurrentDirectory, 
                    Title = "Import CBC Design", 
                    Filter = ZaldeVia.Modules.FileFilters.BuildFilter
                    (
                        "Comma-separated values (*.csv)|*.csv",
                        "All Files (*.*)|*.*"
                    )
                })
                {
                    // Cancelling the file dialog returns with no change, since the design ID is
                    // renewed only after a file is chosen.
                    if (DialogService.Show(dlgOpen) != true)
                        return;

                    CurDirHelpersRemoveMe.SaveCurDirFromPath(Path.GetDirectoryName(dlgOpen.FileName));
                    // Random import gets a new design ID before the file is written, so the
                    // imported design is not mistaken for the previous one.
                    if (bImportRandom)
                        await Exercise.CBCDesignParams.NewDesignIDAsync();

                    // Every exit after this point clears the override: the normal path below and
                    // both catch blocks.
                    Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                    var designFile = new CbcDesignFile(LicenseManager, _questionManager, DialogService);
                    // The out counts feed the success message, for example 300 versions with 12
                    // random tasks and 2 fixed tasks.
                    designFile.ImportDesignFile(dlgOpen.FileName, Exercise.ImportIgnoreFirstRow, bImportRandom, bImportFixed, DesignFilePath, Exercise,  out lNumVersions, out plNumRandomTasks, out plNumFixedTasks);
                }

                Mouse.OverrideCursor = null;

                DialogService.Present(string.Format("The design was imported successfully.  The import file included {0} versions with {1} random tasks and {2} fixed tasks.", lNumVersions, plNumRandomTasks, plNumFixedTasks), "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Information);
            }
            catch (OperationCanceledException)
            {
                // A cancelled import ends quietly, only restoring the cursor.
                Mouse.OverrideCursor = null;
            }
            catch (Exception ex)
            {
                Mouse.OverrideCursor = null;
                DialogService.Present("The following error occurred while importing the CBC design:\n\n" + ex.Message, "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Stop);
            }
        }

        /// <summary>
        /// Checks the tab in a fixed order and stops at the first failure by throwing; the callers
        /// here catch CbcTabVerificationException and show its message. Validity is checked before
        /// any ValidatedValue is read. The fixed-task prompt runs before the design-invalidation
        /// prompt, and declining either one fails verification.
        /// </summary>
        public override void Verify(Window w)
        {
            if (!NumRandomTasks.IsValid)
                ThrowVerificationException("The value for Random Tasks cannot be saved:\n\n" + NumRandomTasks.Error);
            if (!NumFixedTasks.IsValid)
                ThrowVerificationException("The value for Fixed Tasks cannot be saved:\n\n" + NumFixedTasks.Error);
            if (!ConceptsPerTask.IsValid)
                ThrowVerificationException("The value for Concepts per Task cannot be saved:\n\n" + ConceptsPerTask.Error);

            // Both counts at zero is rejected, since an exercise needs at least one task.
            if (NumRandomTasks.ValidatedValue.Value + NumFixedTasks.ValidatedValue.Value < 1)
                ThrowVerificationException("At least one random task or one fixed task is required.\n\nIf you wish to delete the exercise, remove one of the questions in this exercise from the question list.");

            // An empty or null result means the partial-profile settings pass, or that the design
            // is not partial-profile.
            string ppVerification = PartialProfileParameterVerification();
            if (!string.IsNullOrEmpty(ppVerification))
                ThrowVerificationException(ppVerification);

            // A traditional none option needs non-blank text; text of only spaces fails after
            // Trim.
            if (SelectedNoneOption.NoneEnum == ENoneAlternative.Enum.TRADITIONAL &&
                Exercise.NoneOptionSettings.NoneOptTradText.Trim() == "")
                ThrowVerificationException("'Text for None Option' is required if the 'Traditional None Option' is used.");

            // The fixed-task prompt appears only when the count decreases.
            if (!VerifyNumFixedTasks())
                ThrowVerificationException("Your fixed tasks were not deleted.");

            // Skipped while TestDesign sets the bypass flag. Otherwise any change in design
            // parameters or in the random-task count asks to invalidate the design file.
            if (!_bypassInvalidateDesignCheck && DesignParamsChanged)
            {
                // The async check is awaited synchronously, because Verify has to throw before the
                // caller's next step.
                if (!Exercise.AllowInvalidateDesignFileAsync(w, false).GetAwaiter().GetResult())
                    ThrowVerificationException("Your design file was not deleted.");
            }
        }

        /// <summary>
        /// The parameters as the tab would now define them: concepts and method come from the UI,
        /// the other fields from the exercise. Reading this needs a valid ConceptsPerTask.
        /// </summary>
        private CCBCDesignParams CurrentDesignParams => new CCBCDesignParams(
            DialogService,
            LicenseManager,
            Exercise,
            _dataManager)
        {
            ConceptsPerTask = ConceptsPerTask.ValidatedValue.Value,
            TaskGenerationMethod = SelectedTaskGenerationMethod.GenerationEnum,
            NumDesigns = Exercise.NumDesigns,
            DesignSeed = Exercise.DesignSeed,
            EnforceNoOverlap = Exercise.EnforceNoOverlap
        };

        /// <summary>
        /// True when the stored parameters differ under CCBCDesignParams.Equals, or when the random
        /// count changed. For example, 12 saved and 10 edited counts as changed even if every
        /// parameter is equal.
        /// </summary>
        private bool DesignParamsChanged => !Exercise.CBCDesignParams.Equals(CurrentDesignParams) ||
                                            (_originalNumRandom != NumRandomTasks.ValidatedValue.Value);
        
        /// <summary>
        /// Returns false only when the fixed count drops below the saved count and the user answers
        /// No. Going from 4 to 2 asks; going from 2 to 4 or keeping 4 does not.
        /// </summary>
        private bool VerifyNumFixedTasks()
        {
            //Verify whether leftover fixed tasks will be deleted
            if (NumFixedTasks.ValidatedValue.Value < _originalNumFixed &&
                DialogService.Present("You are decreasing the number of Fixed Choice Tasks.  The highest numbered tasks will be deleted.\n\nAre you sure you want to continue and remove the fixed tasks?",
                        "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question) ==
                    UserInteractionResult.No)
                return false;

            return true;
        }

        private void VerifyPartialProfileParameters(object obj)
        {
        }

        /// <summary>
        /// Runs the same partial-profile check as Verify. On an error it shows the message and
        /// reports the command as unavailable.
        /// </summary>
        private bool CanVerifyPartialProfileParameters(object obj)
        {
            if (obj != null)
            {
                var w = (Window) obj;
            }

            string sError = PartialProfileParameterVerification();
            if (!string.IsNullOrEmpty(sError))
            {
                DialogService.Present(sError, "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns an error message for invalid partial-profile settings, or null. Attribute
        /// positions are stored zero-based and shown one-based, which is why the messages add 1.
        /// </summary>
        private string PartialProfileParameterVerification()
        {
            AttributeManager attributeManager = Exercise.AttManager;
            // Designs that are not partial-profile skip every check and return null.
            if (Exercise.DesignType == ECbcDesignType.Enum.PARTIAL_PROFILE)
            {
                if (attributeManager.Count < 3)
                    return "Partial-Profile designs require at least three attributes.  If you want to use a Partial-Profile CBC Design then define at least three Attributes first.";
                
                NumericValidator valPPFirst = new NumericValidator
                {
                    AllowDecimal = false,
                    AllowNegative = false,
                    AllowEmpty = false,
                    Text = Exercise.PartialProfileFirstAtt.ToString()
                };
                // The first rotated attribute must lie in 0 to Count-2 as stored, leaving room for
                // a later last attribute.
                if(!valPPFirst.VerifyBetween(0, attributeManager.Count - 2))
                    return String.Format("The value for 'Rotate Attribute X through {0}' must be between {1} and {2}.", Exercise.PartialProfileLastAtt + 1, 1, attributeManager.Count - 1);
                
                NumericValidator valPPLast = new NumericValidator
                {
                    AllowDecimal = false,
                    AllowNegative = false,
                    AllowEmpty = false,
                    Text = Exercise.PartialProfileLastAtt.ToString()
                };
                // The last rotated attribute must come after the first and lie within the
                // attribute list.
                if(!valPPLast.VerifyBetween(Exercise.PartialProfileFirstAtt + 1, attributeManager.Count - 1))
                    return String.Format("The value for 'Rotate Attribute {0} through X' must be between {1} and {2}.", Exercise.PartialProfileFirstAtt + 1, Exercise.PartialProfileFirstAtt + 2, attributeManager.Count);
                
                // With 6 attributes, first 1 and last 4, the minimum is max(6+1-4, 2) = 3 and the
                // maximum is 5, so 'Attributes to Show' must be 3, 4 or 5.
                int minNumAttsToShow = Math.Max(attributeManager.Count + Exercise.PartialProfileFirstAtt - Exercise.PartialProfileLastAtt, 2);
                int maxNumAttsToShow = attributeManager.Count - 1;
                if (Exercise.PartialProfileNumAtts < minNumAttsToShow || Exercise.PartialProfileNumAtts > maxNumAttsToShow)
                    return String.Format("The value for 'Attributes to Show' must be between {0} and {1}.", minNumAttsToShow, maxNumAttsToShow);
            }
            return null;
        }


        /// <summary>
        /// Writes the tab into the exercise. Every caller in this class runs Verify first, so each
        /// ValidatedValue read here holds a value. Task questions are resized before the fixed-task
        /// manager, and the saved baselines are updated so later Verify calls compare against what
        /// was just written.
        /// </summary>
        public override void Save()
        {
            //Question managed object quantity changed
            var numChoiceTasks = NumRandomTasks.ValidatedValue.Value;
            // Adds or removes random-task questions at the preferred index, waiting synchronously
            // for the async call.
            Exercise.SetChoiceTasksAsync(EQuestionType.Enum.CBC_RANDOM_TASK, numChoiceTasks, _preferredQuestionIndex).GetAwaiter().GetResult();
            // The baseline is updated at once, so DesignParamsChanged stops reporting this count
            // as changed.
            _originalNumRandom = numChoiceTasks;
            // The question count may have shrunk, so the index is clamped before the fixed-task
            // call uses it.
            UpdatePreferredQIdx();

            var numFixedTask = NumFixedTasks.ValidatedValue.Value;
            Exercise.SetChoiceTasksAsync(EQuestionType.Enum.CBC_FIXED_TASK, numFixedTask, _preferredQuestionIndex).GetAwaiter().GetResult();
            UpdatePreferredQIdx();
            
            // The manager follows the new fixed count and the concepts-per-task layout, matching
            // what ShowFixedTaskDesignSettings shows.
            Exercise.CbcFixedTaskDesignManager.SetNumConjointTasks(numFixedTask);
            Exercise.CbcFixedTaskDesignManager.SetNumConjointConcepts(ConceptsPerTask.ValidatedValue.Value, Exercise.AttManager.Count);
            
            if (Exercise.DesignType == ECbcDesignType.Enum.ALL_ATTRIBUTES)
            {
                Exercise.CbcFixedTaskDesignManager.UninitializeHiddenAttributes();
            }
            
            // Refreshed after the manager resize, so VerifyNumFixedTasks will not prompt again for
            // the same decrease.
            _originalNumFixed = numFixedTask;

            // The remaining values are copied last; DesignParamsChanged reads ConceptsPerTask and
            // the method from the UI, not from these fields.
            Exercise.ConceptsPerTask = ConceptsPerTask.ValidatedValue.Value;
            Exercise.TaskGenerationMethod = SelectedTaskGenerationMethod.GenerationEnum;
            Exercise.NoneOptionSettings.NoneOption = SelectedNoneOption.NoneEnum;
        }

        /// <summary>
        /// Keeps the preferred index within the current question count after questions were added
        /// or removed.
        /// </summary>
        private void UpdatePreferredQIdx()
        {
            var questionManager = (QuestionManager) EventManager.GetListener("QuestionManager");
            // The index may equal Count but never exceed it; for example, 20 becomes 15 when 15
            // questions remain.
            if (_preferredQuestionIndex > questionManager.Count)
                _preferredQuestionIndex = questionManager.Count;
        }

        public BasicCommand VerifyPartialProfileParametersCommand { get; set; }
    }
}
