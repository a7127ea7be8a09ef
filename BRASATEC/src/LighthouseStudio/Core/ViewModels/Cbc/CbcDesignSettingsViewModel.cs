/*
 * Backs the design tab of a CBC exercise editor: it holds editable task counts, concepts per task,
 * none option and generation method, checks them in Verify and writes them into the exercise in
 * Save. Nearly every command runs Verify and then Save before acting, so the exercise matches the
 * screen before design generation, testing, import or export, or a settings dialog opens. Task
 * counts, concepts per task and the none option are broadcast through the Prism event aggregator
 * as they change, with -1 standing for a value that is not currently valid. Generating runs the
 * designer on a background task, writes the design file and then quick-tests it; Test Design reads
 * the existing file and runs the fuller test. Both share the busy and progress state set up by
 * BeginBusy, cancelled through CancelCommand and cleared by EndBusy.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Alphaleonis.Win32.Filesystem;
using Infragistics.Documents.Excel;
using LighthouseStudio.Core.WPF.Views.Cbc;
using Microsoft.Win32;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Analysis.Utilities;
using BRASATEC.Analysis.Utilities.Conjoint;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Design.Cbc.Designer.Abstractions;
using BRASATEC.Design.Cbc.TestDesign.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Licensing;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.ReportGrid.Infragistics;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.LighthouseStudio.PrismPubSubEvents;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.ReportGrid.Abstractions;
using BRASATEC.Shared.Serialization.Dictionary;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.ZaldeVia.WPF.Windows;
using QuestionType = BRASATEC.ZaldeVia.Modules.QuestionType;
using File = Alphaleonis.Win32.Filesystem.File;
using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;
using LicenseManager = BRASATEC.Desktop.Licensing.LicenseManager;
namespace BRASATEC.LighthouseStudio.Core.ViewModels.Cbc;

/// <summary>
/// TabIndex 2 is carried in every CbcTabVerificationException so the caller can point the user back
/// to this tab.
/// </summary>
public class CbcDesignSettingsViewModel : BindableBase, ICbcAuthoringTabViewModel
{
    private readonly ILighthouseProject _lighthouseProject;
    
    /// <summary>
    /// Random task count as of construction or the last Save; GetDesignParamsChanged treats any
    /// difference from the current value as a change that invalidates the design.
    /// </summary>
    private int _originalNumRandom;
    /// <summary>
    /// Fixed task count as of construction or the last Save; Verify asks for confirmation only when
    /// the new value is lower than this one.
    /// </summary>
    private int _originalNumFixed;
    /// <summary>
    /// Position handed to SetTaskCount when tasks are inserted; Save clamps it to the project's
    /// question count after each resize.
    /// </summary>
    private int _preferredQuestionIndex;
    private bool _useShelfFacingDisplay;
    /// <summary>
    /// Set only while TestDesignExecute runs Verify, so that testing never asks to delete the
    /// design file over changed parameters.
    /// </summary>
    private bool _bypassInvalidateDesignCheck;
    /// <summary>
    /// True while the current design came from a CSV import; Save then stores Imported as the
    /// generation method even though the selector shows one of the four generated methods.
    /// </summary>
    private bool _importedDesign;
    
    private ValidatingNumericSettingViewModel<int> _numRandomTasks;
    private ValidatingNumericSettingViewModel<int> _numFixedTasks;
    private ValidatingNumericSettingViewModel<int> _conceptsPerTask;
    private CbcNoneOptionViewModel _selectedNoneOption;
    private CbcTaskGenerationMethodViewModel _selectedTaskGenerationMethod;
    
    // Progress bar properties
    private bool _isBusy;
    private double _progressValue;
    private string _progressStatus;
    private bool _isCancelEnabled;
    /// <summary>
    /// Replaced on every BeginBusy call, so CancelCommand always targets the most recent generate
    /// or test run.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource;
    
    /// <summary>
    /// Shown through TestDesignUnavailableMessage when TestDesignCanExecute finds no file or finds
    /// parameters that no longer match the file.
    /// </summary>
    internal const string DesignFileMissing = //l
        "Test Design is not available because a design file does not exist. Please Generate or Import a design first.";
    internal const string DesignFileIsDemo = //l
        "Test Design is not available because the design file is a demo design file. Please Generate or Import a new design first.";
    
    private string _testDesignUnavailableMessage;

    /// <summary>
    /// Chaining to the private constructor creates the commands first; the property setters below
    /// raise CanExecuteChanged on those commands and would meet null without it. EventAggregator is
    /// also assigned before any setting is created, because every setter publishes through it.
    /// </summary>
    public CbcDesignSettingsViewModel(CbcExercise exercise, IPreviewableForm previewableForm, IEventAggregator eventAggregator, bool isAdm, int preferredQuestionIndex, 
        ILighthouseProject lighthouseProject) : this()
    {
        _lighthouseProject = lighthouseProject;
        EventAggregator = eventAggregator;
        PreviewableForm = previewableForm;
        Exercise = exercise;
        IsAdm = isAdm;
        _preferredQuestionIndex = preferredQuestionIndex;
        _useShelfFacingDisplay = Exercise.UseDifferentialShelfFacing;
        
        // Keeps the shelf facing flag in step with changes made on other tabs after construction.
        EventAggregator.GetEvent<CbcShelfFacingChangedEvent>()
            .Subscribe(useShelfFacing => { _useShelfFacingDisplay = useShelfFacing; });

        // DESIGN
        _originalNumRandom = Exercise.GetTaskCount(QuestionType.CbcRandom);
        _originalNumFixed = Exercise.GetTaskCount(QuestionType.CbcFixed);
        // An exercise with no random and no fixed tasks keeps the defaults of 12 random and 0
        // fixed; otherwise the stored counts replace them, so 0 random and 3 fixed shows as 0 and
        // 3.
        var isNewExercise = _originalNumRandom == 0 && _originalNumFixed == 0;
        // When NumRandomTasks is assigned, NumFixedTasks is still null; GetNumTasksPayload's
        // null-tolerant pattern publishes -1 for it until the next assignment.
        NumRandomTasks = new ValidatingNumericSettingViewModel<int>(defaultValue: 12, minValue: 0, maxValue: 150,
            showSlider: false, onChanged: () => { PublishNumTasks(); });
        NumFixedTasks = new ValidatingNumericSettingViewModel<int>(defaultValue: 0, minValue: 0, maxValue: 150,
            showSlider: false, onChanged: () => { PublishNumTasks(); });
        if (!isNewExercise)
        {
            NumRandomTasks.Value = _originalNumRandom.ToString();
            NumFixedTasks.Value = _originalNumFixed.ToString();
        }

        var noneOptions = Exercise.NoneOptionSettings.NoneOption;
        // Due to dependence on the current NoneOption, it is necessary to create ConceptsPerTask before NoneOptions
        var minConceptsPerTask = GetMinConceptsPerTask(noneOptions);
        var maxConceptsPerTask = GetMaxConceptsPerTask(noneOptions);
        // The initializer replaces the default of 4 with the exercise's stored value, as a string,
        // before the property setter publishes it.
        ConceptsPerTask = new ValidatingNumericSettingViewModel<int>(defaultValue: 4,
            minValue: minConceptsPerTask, maxValue: maxConceptsPerTask, showSlider: false, onChanged: () => { PublishConceptsPerTask(); }) 
        { Value = Exercise.ConceptsPerTask.ToString()};
        // Single below requires the stored none option to match exactly one of these three
        // entries; any other value makes Single throw InvalidOperationException.
        NoneOptions = new[]
        {
            new CbcNoneOptionViewModel
            {
                Name = "Do Not Include",
                NoneAlternative = CbcChoiceTaskNoneOption.NotPresent
            },
            new CbcNoneOptionViewModel
            {
                Name = "Traditional",
                NoneAlternative = CbcChoiceTaskNoneOption.Present
            },
            new CbcNoneOptionViewModel
            {
                Name = "Dual-Response",
                NoneAlternative = CbcChoiceTaskNoneOption.DualResponse
            }
        };
        SelectedNoneOption = NoneOptions.Single(v => v.NoneAlternative == noneOptions);

        // Imported is not offered here, so an imported design needs the mapping below.
        TaskGenerationMethods = new[]
        {
            new CbcTaskGenerationMethodViewModel
            {
                Name = "Complete Enumeration",
                GenerationEnum = CbcDesignGenerationMethod.CompleteEnumeration
            },
            new CbcTaskGenerationMethodViewModel
            {
                Name = "Shortcut",
                GenerationEnum = CbcDesignGenerationMethod.Shortcut
            },
            new CbcTaskGenerationMethodViewModel
            {
                Name = "Random",
                GenerationEnum = CbcDesignGenerationMethod.Random
            },
            new CbcTaskGenerationMethodViewModel
            {
                Name = "Balanced Overlap",
                GenerationEnum = CbcDesignGenerationMethod.BalancedOverlap
            }
        };
        // An imported design is displayed as Balanced Overlap while _importedDesign keeps Save
        // writing Imported back until a new design is generated.
        if (Exercise.TaskGenerationMethod == CbcDesignGenerationMethod.Imported)
        {
            _importedDesign = true;
            SelectedTaskGenerationMethod =
                TaskGenerationMethods.Single(v => v.GenerationEnum == CbcDesignGenerationMethod.BalancedOverlap);
        }
        else
        {
            SelectedTaskGenerationMethod =
                TaskGenerationMethods.Single(v => v.GenerationEnum == Exercise.TaskGenerationMethod);
        }
    }

    public ValidatingNumericSettingViewModel<int> NumRandomTasks
    {
        get => _numRandomTasks;
        // Replacing the whole setting object republishes the counts, just as a value change does
        // through its onChanged callback.
        set
        {
            SetProperty(ref _numRandomTasks, value);
            PublishNumTasks();
        }
    }

    public ValidatingNumericSettingViewModel<int> NumFixedTasks
    {
        get => _numFixedTasks;
        set
        {
            SetProperty(ref _numFixedTasks, value);

            PublishNumTasks();
        }
    }

    public DelegateCommand ShowFixedTaskDesignSettingsCommand { get; }

    /// <summary>
    /// Edits are made on a clone of the exercise, sized to the current unsaved fixed count and
    /// concepts per task, so cancelling the dialog discards them; only on OK does the clone's fixed
    /// task manager replace the exercise's.
    /// </summary>
    private void ShowFixedTaskDesignSettingsExecute()
    {
        // Local helper that wraps the setting's validation error in a fixed dialog text.
        void PresentError(string errMessage)
        {
            LighthouseApplicationSingleton.Instance.DialogService.Present($"Unable to open Fixed Task Designs due to the following error: {errMessage}",
                "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error, null);
        }
        
        if (!NumFixedTasks.IsValid)
        {
            PresentError(NumFixedTasks.Error);
            return;
        }

        if (!ConceptsPerTask.IsValid)
        {
            PresentError(ConceptsPerTask.Error);
            return;
        }
        
        // Fewer than two attributes stops the dialog before any clone is made.
        if (Exercise.AttManager.Count < 2)
        {
            LighthouseApplicationSingleton.Instance.DialogService.Present(//l
                $"No attributes have been specified.  Please specify a minimum of {2} attributes.",
                "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
            return;
        }

        var fixedTaskDesignsForm = new CbcFixedTaskDesignsForm();
        var clonedExercise = Exercise.Clone();
        clonedExercise.CbcFixedTaskDesignManager.SetNumConjointTasks(NumFixedTasks.ValidatedValue!.Value);
        clonedExercise.CbcFixedTaskDesignManager.SetNumConjointConcepts(ConceptsPerTask.ValidatedValue!.Value, Exercise.AttManager.Count);

        // Mirrors Save, which also uninitializes hidden attributes for Standard designs, so the
        // dialog shows the same layout that Save would produce.
        if (clonedExercise.DesignType == CbcDesignType.Standard)
        {
            clonedExercise.CbcFixedTaskDesignManager.UninitializeHiddenAttributes();
        }

        fixedTaskDesignsForm.Initialize(clonedExercise);
        if (LighthouseApplicationSingleton.Instance.DialogService.Show(fixedTaskDesignsForm) == true)
        {
            Exercise.CbcFixedTaskDesignManager = clonedExercise.CbcFixedTaskDesignManager;
        }
    }

    /// <summary>
    /// Replacing the setting republishes concepts per task, or -1 if it is not valid.
    /// </summary>
    public ValidatingNumericSettingViewModel<int> ConceptsPerTask
    {
        get => _conceptsPerTask;
        set
        {
            SetProperty(ref _conceptsPerTask, value);
            PublishConceptsPerTask();
        }
    }

    public IEnumerable<CbcNoneOptionViewModel> NoneOptions { get; }

    /// <summary>
    /// Changing the none option moves the concepts per task limits, republishes concepts per task
    /// and the none option with its location, and refreshes whether the none option settings
    /// command is enabled. Whether the current concept count still fits the new range is decided by
    /// the setting view model.
    /// </summary>
    public CbcNoneOptionViewModel SelectedNoneOption
    {
        get => _selectedNoneOption;
        set
        {
            SetProperty(ref _selectedNoneOption, value);
            ConceptsPerTask.Min = GetMinConceptsPerTask(SelectedNoneOption.NoneAlternative);
            ConceptsPerTask.Max = GetMaxConceptsPerTask(SelectedNoneOption.NoneAlternative);
            
            PublishConceptsPerTask();

            EventAggregator.GetEvent<CbcNoneOptionAndLocationEvent>().Publish(GetNoneOptionAndLocation());
            ShowNoneOptionSettingsCommand.RaiseCanExecuteChanged();
        }
    }

    public DelegateCommand ShowNoneOptionSettingsCommand { get; set; }

    /// <summary>
    /// Verify and Save run first so the dialog edits settings that match the screen; a failed check
    /// is shown as information and nothing opens. NotPresent has no case because the command's
    /// CanExecute disables it for that option.
    /// </summary>
    private void ShowNoneOptionSettingsExecute()
    {
        try
        {
            // Verify so that we don't use any incorrect NoneOption properties
            Verify();
            Save();

            switch (SelectedNoneOption.NoneAlternative)
            {
                case CbcChoiceTaskNoneOption.Present:
                    // The callback lets the dialog push settings into the exercise directly, and
                    // on OK the dialog's final settings are assigned once more.
                    var noneOptionsViewModel = new CbcTraditionalNoneOptionsViewModel(
                        _lighthouseProject, Exercise.NoneOptionSettings, PreviewableForm, x => Exercise.NoneOptionSettings = x);

                    var traditionalNoneOptionsWindow = new CbcTraditionalNoneOptionsWindow
                    {
                        DataContext = noneOptionsViewModel
                    };

                    var dialogResult = LighthouseApplicationSingleton.Instance.DialogService.Show(traditionalNoneOptionsWindow);
                    if (dialogResult == true)
                    {
                        Exercise.NoneOptionSettings = noneOptionsViewModel.NoneOptionSettings;
                        // The location may have changed in the dialog, so other tabs are told
                        // again.
                        EventAggregator.GetEvent<CbcNoneOptionAndLocationEvent>().Publish(GetNoneOptionAndLocation());
                    }

                    break;

                case CbcChoiceTaskNoneOption.DualResponse:
                    var noneOptionsWindow = new CbcDualResponseNoneOptionsWindow();
                    // Here the callback is the only way the settings reach the exercise; the
                    // dialog result is not inspected.
                    var dualResponseNoneOptionsViewModel = new CbcDualResponseNoneOptionsViewModel(
                        _lighthouseProject,
                        Exercise.NoneOptionSettings, PreviewableForm, newSettings =>
                        {
                            Exercise.NoneOptionSettings = newSettings;
                        });

                    noneOptionsWindow.DataContext = dualResponseNoneOptionsViewModel;

                    LighthouseApplicationSingleton.Instance.DialogService.Show(noneOptionsWindow);
                    break;
            }
        }
        catch (CbcTabVerificationException ex)
        {
            LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Lighthouse Studio",
                UserInteractionOption.OK, UserInteractionIcon.Information);
        }
    }

    public IEnumerable<CbcTaskGenerationMethodViewModel> TaskGenerationMethods { get; }

    public CbcTaskGenerationMethodViewModel SelectedTaskGenerationMethod
    {
        get => _selectedTaskGenerationMethod;
        set => SetProperty(ref _selectedTaskGenerationMethod, value);
    }

    public DelegateCommand ShowAdditionalDesignSettingsCommand { get; }

    /// <summary>
    /// The advanced dialog receives the selector's current method, which may not be saved yet.
    /// </summary>
    private void ShowAdditionalDesignSettingsExecute()
    {
        var viewModel = new AdvancedCbcDesignSettingsViewModel(Exercise,
            SelectedTaskGenerationMethod.GenerationEnum, IsAdm);
        var window = new AdvancedCbcDesignSettingsWindow
        {
            DataContext = viewModel
        };

        LighthouseApplicationSingleton.Instance.DialogService.Show(window);
    }

    public bool IsBusy
    {
        get => _isBusy;
        set => SetProperty(ref _isBusy, value);
    }
    
    /// <summary>
    /// Starts indeterminate; BeginBusy resets it and progress reports switch it off once they carry
    /// a number.
    /// </summary>
    private bool _isIndeterminate = true;
    public bool IsIndeterminate
    {
        get => _isIndeterminate;
        set => SetProperty(ref _isIndeterminate, value);
    }
    
    public double ProgressValue
    {
        get => _progressValue;
        set => SetProperty(ref _progressValue, value);
    }
    
    public string ProgressStatus
    {
        get => _progressStatus;
        set => SetProperty(ref _progressStatus, value);
    }
    
    public bool IsCancelEnabled
    {
        get => _isCancelEnabled;
        set => SetProperty(ref _isCancelEnabled, value);
    }
    
    public DelegateCommand CancelCommand { get; }
    
    /// <summary>
    /// Before any generate or test run the source is null and the call does nothing.
    /// </summary>
    private void CancelExecute()
    {
        _cancellationTokenSource?.Cancel();
    }
    
    /// <summary>
    /// Creates a fresh token source, resets the progress display to the given title and sets
    /// IsBusy. The Progress object is created on the calling thread and captures its
    /// synchronization context, so reports from the background designer update these properties on
    /// that thread.
    /// </summary>
    private (IProgress<ProgressUpdate> progress, CancellationToken token) BeginBusy(string title)
    {
        _cancellationTokenSource = new CancellationTokenSource();
        
        IsIndeterminate = true;
        ProgressValue = 0;
        ProgressStatus = title;
        IsCancelEnabled = true;
        IsBusy = true;
        
        var progress = new Progress<ProgressUpdate>(update =>
        {
            // A NaN value means the step has no measurable progress, so the bar turns
            // indeterminate and keeps its last value.
            if (double.IsNaN(update.Value))
            {
                IsIndeterminate = true;
            }
            else
            {
                IsIndeterminate = false;
                ProgressValue = update.Value;
            }
            // With a task name the status reads "task: status", for example "Versions: 3 of 10";
            // with no task name only the status is shown.
            ProgressStatus = string.IsNullOrEmpty(update.Task) ? update.Status : $"{update.Task}: {update.Status}";
        });
        
        return (progress, _cancellationTokenSource.Token);
    }
    
    /// <summary>
    /// Only IsBusy is cleared; the token source stays, so a later cancel affects a run that has
    /// already finished.
    /// </summary>
    private void EndBusy()
    {
        IsBusy = false;
    }

    public DelegateCommand GenerateDesignCommand { get; }

    /// <summary>
    /// The method is async void, so every failure has to be caught here or it would escape to the
    /// dispatcher. The order is Verify, Save, study check, count random questions, build the
    /// designer, generate, and then a quick test only when generation reports success.
    /// </summary>
    private async void GenerateDesignExecute()
    {
        try
        {
            Verify();
            Save();

            // Generating clears the imported flag, so the study check below and the next Save use
            // the method chosen in the selector; a refused generation keeps the imported design's.
            var importedDesign = _importedDesign;
            var storedMethod = Exercise.TaskGenerationMethod;
            _importedDesign = false;
            Exercise.TaskGenerationMethod = SelectedTaskGenerationMethod.GenerationEnum;
            // Passing true makes the check ask before an existing design file is replaced or
            // deleted.
            if (!StudyVerifyCanGenerate(true))
            {
                _importedDesign = importedDesign;
                Exercise.TaskGenerationMethod = storedMethod;
                return;
            }

            // The count comes from the project's questions carrying this exercise's random task
            // prefix, which Save has just resized, rather than from the input box.
            var numRandomTasks = _lighthouseProject.QuestionManager.CountQuestionsWithPrefix(QuestionType.CbcRandom.GetQuestionPrefix(Exercise.Name));
            if (numRandomTasks == 0)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(//l
                    "This CBC exercise currently does not have any random tasks.  Therefore, it does not require a generated design.",
                    "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                return;
            }

            var designerSettings = GetDesignerSettings(numRandomTasks);
            var designFile = new CbcDesignFile(_lighthouseProject);
            // GenerateDesign returns false on cancellation or error, which skips the quick test.
            if (await GenerateDesign(designerSettings, designFile, numRandomTasks))
            {
                await TestDesign(designFile, Exercise.CBCDesignParams, true);
            }
        }
        catch (CbcTabVerificationException ex)
        {
            LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Lighthouse Studio",
                UserInteractionOption.OK, UserInteractionIcon.Information);
        }
        catch (Exception ex)
        {
            LighthouseApplicationSingleton.Instance.DialogService.Present(
                $"The following error occurred while Generating the CBC design:\n\n{ex.Message}", 
                "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
        }
    }

    public DelegateCommand TestDesignCommand { get; }

    /// <summary>
    /// The bypass flag is raised only around Verify and cleared in finally even when Verify throws,
    /// so later Verify calls still check for design invalidation.
    /// </summary>
    private async void TestDesignExecute()
    {
        try
        {
            _bypassInvalidateDesignCheck = true;
            Verify();
        }
        catch (CbcTabVerificationException ex)
        {
            LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Lighthouse Studio",
                UserInteractionOption.OK, UserInteractionIcon.Information);
            return;
        }
        finally
        {
            _bypassInvalidateDesignCheck = false;
        }

        Save();
        
        var filePath = Exercise.GetDesignFilePath();

        var designFile = new CbcDesignFile(_lighthouseProject);
        // The last flag is true for both the traditional and the dual-response none option.
        var viewModel = new CbcTestDesignViewModel(Exercise.AttManager.GetAttributeLabels(), SelectedNoneOption.NoneAlternative != CbcChoiceTaskNoneOption.NotPresent, Exercise);

        var window = new CbcTestDesignWindow
        {
            DataContext = viewModel
        };

        // The design file is read only after the settings window closes with OK; a read failure is
        // shown as an error and no test runs.
        if (LighthouseApplicationSingleton.Instance.DialogService.Show(window, true) == true)
        {
            try
            {
                designFile.ReadDesignFile(filePath);
                var designParams = Exercise.CBCDesignParams;
                // Passing false lets the exercise's legacy report and advanced test settings take
                // effect.
                await TestDesign(designFile, designParams, false);
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Lighthouse Studio",
                    UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }
    }

    /// <summary>
    /// Checks run in order: license, file present, parameters unchanged, not a demo file; the first
    /// failure sets the message and disables Test Design. Every evaluation reads the design file
    /// from disk, and on success the message becomes the design's origin line.
    /// </summary>
    private bool TestDesignCanExecute()
    {
        TestDesignUnavailableMessage = String.Empty;
        if (!LighthouseApplicationSingleton.Instance.LicenseManager.IsProductLicensed(LicenseManager.ProductCode.Cbc))
        {
            TestDesignUnavailableMessage = string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_IN_DEMO, "Test Design");
            return false;
        }
        var filePath = Exercise.GetDesignFilePath();
        if (!File.Exists(filePath))
        {
            TestDesignUnavailableMessage = DesignFileMissing;
            return false;
        }

        var designFile = new CbcDesignFile(_lighthouseProject);
        // The file read here supplies origin, user name and date for the success message.
        designFile.ReadDesignFile(filePath);
        if (GetDesignParamsChanged())
        {
            // A parameter change reports the same text as a missing file.
            TestDesignUnavailableMessage = DesignFileMissing;
            return false;
        }

        if (CbcDesignFile.IsDemoPreviewDesignFile(filePath))
        {
            TestDesignUnavailableMessage = DesignFileIsDemo;
            return false;
        }

        // Up to date
        string date = "Not recorded";
        // DateTime.MinValue marks a file without a recorded date, which is shown as "Not
        // recorded".
        if (designFile.DesignDate != DateTime.MinValue)
        {
            date = designFile.DesignDate.ToString();
        }

        TestDesignUnavailableMessage = $" Current Design Origin: {designFile.DesignOrigin} by {designFile.DesignUserName} on {date}";
        return true;
    }

    public string TestDesignUnavailableMessage
    {
        get => _testDesignUnavailableMessage;
        set
        {
            // ShowInfoIcon is computed from this field, so it is raised together with it.
            SetProperty(ref _testDesignUnavailableMessage, value);
            RaisePropertyChanged(nameof(ShowInfoIcon));
        }
    }

    /// <summary>
    /// Hidden rather than Collapsed keeps the icon's space in the layout when there is no message.
    /// </summary>
    public Visibility ShowInfoIcon => string.IsNullOrEmpty(_testDesignUnavailableMessage) ? Visibility.Hidden : Visibility.Visible;

    public DelegateCommand ImportExportDesignCommand { get; }

    /// <summary>
    /// Verifies and saves, then shows the import and export form with each check box preset only
    /// when that kind of task exists. The choices are stored back only if the user picked Import or
    /// Export; Import wins if both are reported. Test Design availability is refreshed because
    /// either action can change the design file.
    /// </summary>
    private void ImportExportDesignExecute()
    {
        // Closures
        void Import()
        {
            if (!LighthouseApplicationSingleton.Instance.LicenseManager.IsProductLicensed(LicenseManager.ProductCode.Cbc))
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(//l
                    string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_IN_DEMO, "Import CBC Design"),
                    "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                return;
            }

            try
            {
                Verify();
            }
            catch (CbcTabVerificationException ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Lighthouse Studio",
                    UserInteractionOption.OK, UserInteractionIcon.Information);
                return;
            }

            Save();

            try
            {
                var importRandom = Exercise.ImportRandomTasks;
                var importFixed = Exercise.ImportFixedTasks;

                if (!importRandom && !importFixed)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Please check \"Import Random Tasks\" and/or \"Import Fixed Tasks\".", 
                        "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                    return;
                }

                if (importRandom)
                {
                    // If importRandom is checked then check for invalidating the design.
                    if (!Exercise.AllowInvalidateDesignFile())
                    {
                        return;
                    }
                }

                if (importFixed)
                {
                    // If importFixed is checked and NumFixed is zero, show an error
                    if (Exercise.CbcFixedTaskDesignManager.Count == 0)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present("Import Fixed Tasks is not available because the number of fixed tasks is zero. Please specify the number of fixed tasks (on the General tab) or uncheck Export Fixed Tasks.",
                            "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                        return;
                    }

                    // If imported fixed tasks overwrite existing fixed tasks, give a warning if there are already fixed tasks in the exercise
                    if (!Exercise.CbcFixedTaskDesignManager.IsCompletelyUninitialized())
                    {
                        var issuesMessage = $"Making this change will modify your current CBC Fixed Tasks. If you are currently fielding your survey, we recommend that you NOT make this change. Would you like to continue and modify your current CBC Fixed Tasks?";
                        if (LighthouseApplicationSingleton.Instance.DialogService.Present(issuesMessage, "Lighthouse Studio",
                                UserInteractionOption.YesNo, UserInteractionIcon.Question) == UserInteractionResult.No)
                        {
                            return;
                        }
                    }
                }

                // The study check warns about an existing design file only when random tasks are
                // being imported, since only they replace it.
                var designFilePresent = importRandom;
                var canGenerate = StudyVerifyCanGenerate(designFilePresent);
                if (!canGenerate)
                {
                    return;
                }

                var openDialog = new OpenFileDialog
                {
                    InitialDirectory = _lighthouseProject.GetProjectFolder(true),
                    Title = "Import CBC Design",
                    Filter = "Comma-separated values (*.csv)|*.csv|All Files (*.*)|*.*"
                };
                if (LighthouseApplicationSingleton.Instance.DialogService.Show(openDialog, true) == true)
                {
                    UIServices.SetBusyState();
                    if (importRandom)
                    {
                        // The imported flag and a new design ID are set before ImportFromCsv
                        // writes the design file, so the next Save stores Imported as the method.
                        _importedDesign = true;
                        Exercise.CBCDesignParams.TaskGenerationMethod = CbcDesignGenerationMethod.Imported;
                        Exercise.CBCDesignParams.GenerateNewDesignID();
                    }
                    var designFile = new CbcDesignFile(_lighthouseProject);
                    // The design file path is passed as the import target; the fixed task count
                    // comes back through the out parameter for the summary.
                    designFile.ImportFromCsv(openDialog.FileName, importRandom, importFixed,
                        Exercise.GetDesignFilePath(), Exercise, out var numFixedTasks);
                    
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        $"The design was imported successfully. The import file included {designFile.NumVersions} versions with {designFile.NumTasks} random tasks and {numFixedTasks} fixed tasks.", 
                        "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                }
            }
            catch (OperationCanceledException)
            {
                // ignore cancellation
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    $"The following error occurred while importing the CBC design: {ex.Message}",
                    "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        // Checks license, then that at least one kind is chosen, that a design file exists for
        // random tasks and that fixed tasks exist, before a target file is picked.
        void Export()
        {
            if (!LighthouseApplicationSingleton.Instance.LicenseManager.IsProductLicensed(LicenseManager.ProductCode.Cbc))
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(//l
                    string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_IN_DEMO, "Export CBC Design"),
                    "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                return;
            }

            var exportRandom = Exercise.ExportRandomTasks;
            var exportFixed = Exercise.ExportFixedTasks;

            if (!exportRandom && !exportFixed)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please check \"Export Random Tasks\" and/or \"Export Fixed Tasks\".", 
                    "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                return;
            }

            try
            {
                if (exportRandom)
                {
                    if (!File.Exists(Exercise.GetDesignFilePath()))
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present(//l
                            "Export Random Tasks is not available because a design file does not exist. Please Generate a design or uncheck Export Random Tasks.",
                            "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                        return;
                    }
                }

                if (exportFixed)
                {
                    if (Exercise.CbcFixedTaskDesignManager.Count == 0)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present(//l
                            "Export Fixed Tasks is not available because no fixed tasks exist. Please specify fixed tasks or uncheck Export Fixed Tasks.",
                            "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                        return;
                    }
                }

                // The default name joins project label, exercise name and "_Design.csv", for
                // example "Study_Exercise1_Design.csv". OverwritePrompt is off because the code
                // below asks itself and deletes the old file.
                var saveDialog = new SaveFileDialog
                {
                    FileName = _lighthouseProject.GetProjectLabel() + "_" + Exercise.Name + "_Design.csv",
                    InitialDirectory = _lighthouseProject.GetProjectFolder(true),
                    Title = "Export CBC Design",
                    Filter = "Comma-separated values (*.csv)|*.csv",
                    OverwritePrompt = false
                };
                if (LighthouseApplicationSingleton.Instance.DialogService.Show(saveDialog, true) == true)
                {
                    if (File.Exists(saveDialog.FileName))
                    {
                        var warning =
                            $"The following file already exists  on your computer:\n\n{saveDialog.FileName}\n\nWould you like to overwrite this file?";
                        if (LighthouseApplicationSingleton.Instance.DialogService.Present(
                                warning, "Lighthouse Studio",
                                UserInteractionOption.YesNo,
                                UserInteractionIcon.Question) == UserInteractionResult.No)
                        {
                            return;
                        }

                        var file = new FileInfo(saveDialog.FileName);
                        // A read-only target is reported by throwing, which the catch below turns
                        // into the error dialog, before the existing file is deleted.
                        if (file.IsReadOnly)
                        {
                            throw new Exception(
                                $"The following file is currently a read only file:\n\n{saveDialog.FileName}\n\nPlease make the file writable, or choose another file.");
                        }

                        file.Delete();
                    }

                    UIServices.SetBusyState();
                    var designFile = new CbcDesignFile(_lighthouseProject);
                    designFile.ExportToCsv(Exercise, Exercise.GetDesignFilePath(), exportRandom, exportFixed,
                        saveDialog.FileName);
                    LighthouseApplicationSingleton.Instance.DialogService.Present("The design was exported successfully.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    $"The following error occurred while exporting the design file: {ex.Message}",
                    "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        try
        {
            Verify();
            Save();

            // For example, with zero fixed tasks both fixed check boxes start unchecked whatever
            // the stored flags say.
            var importExportDesignForm = new CbcImportExportDesignForm
            {
                ImportFixedTasks = Exercise.CbcFixedTaskDesignManager.Count > 0 && Exercise.ImportFixedTasks,
                ImportRandomTasks = Exercise.GetTaskCount(QuestionType.CbcRandom) > 0 && Exercise.ImportRandomTasks,
                ExportFixedTasks = Exercise.CbcFixedTaskDesignManager.Count > 0 && Exercise.ExportFixedTasks,
                ExportRandomTasks = Exercise.GetTaskCount(QuestionType.CbcRandom) > 0 && Exercise.ExportRandomTasks
            };
            LighthouseApplicationSingleton.Instance.DialogService.Show(importExportDesignForm);

            // Closing the form without choosing an action leaves the stored flags untouched.
            if (importExportDesignForm.Import || importExportDesignForm.Export)
            {
                Exercise.ImportFixedTasks = importExportDesignForm.ImportFixedTasks;
                Exercise.ImportRandomTasks = importExportDesignForm.ImportRandomTasks;
                Exercise.ExportFixedTasks = importExportDesignForm.ExportFixedTasks;
                Exercise.ExportRandomTasks = importExportDesignForm.ExportRandomTasks;

                if (importExportDesignForm.Import)
                {
                    Import();
                }
                else if (importExportDesignForm.Export)
                {
                    Export();
                }

                // An import can create or replace the design file, so Test Design availability and
                // the info icon are recomputed.
                TestDesignCommand.RaiseCanExecuteChanged();
                RaisePropertyChanged(nameof(ShowInfoIcon));
            }
        }
        catch (CbcTabVerificationException ex)
        {
            LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Lighthouse Studio",
                UserInteractionOption.OK, UserInteractionIcon.Information);
            return;
        }

        
    }

    public IEventAggregator EventAggregator { get; }
    public IPreviewableForm PreviewableForm { get; }
    public CbcExercise Exercise { get; }
    public int TabIndex => 2;

    public bool IsAdm { get; }

    /// <summary>
    /// Creates every command; the constructor with parameters chains here so the commands exist
    /// before any setter raises CanExecuteChanged. Fixed task settings need a valid count above
    /// zero, and none option settings need a none option other than NotPresent.
    /// </summary>
    private CbcDesignSettingsViewModel()
    {
        ShowFixedTaskDesignSettingsCommand = new DelegateCommand(ShowFixedTaskDesignSettingsExecute, () => 
            NumFixedTasks.IsValid && NumFixedTasks.ValidatedValue!.Value > 0);

        ShowNoneOptionSettingsCommand = new DelegateCommand(ShowNoneOptionSettingsExecute,
            () => SelectedNoneOption.NoneAlternative != CbcChoiceTaskNoneOption.NotPresent);

        GenerateDesignCommand = new DelegateCommand(GenerateDesignExecute);
        TestDesignCommand = new DelegateCommand(TestDesignExecute, TestDesignCanExecute);
        ImportExportDesignCommand = new DelegateCommand(ImportExportDesignExecute);
        ShowAdditionalDesignSettingsCommand = new DelegateCommand(ShowAdditionalDesignSettingsExecute);
        CancelCommand = new DelegateCommand(CancelExecute);
    }

    /// <summary>
    /// Throws CbcTabVerificationException with the first problem found. The invalid-setting checks
    /// come first, so the later steps can safely dereference ValidatedValue. The last two steps ask
    /// the user, and a No answer also ends in an exception.
    /// </summary>
    public void Verify()
    {
        void ThrowVerificationException(string errorMessage)
        {
            throw new CbcTabVerificationException(TabIndex, errorMessage);
        }

        // Returns false only when the count drops below the last saved value and the user answers
        // No; an increase or an unchanged count never prompts.
        bool VerifyNumFixedTasks()
        {
            if (NumFixedTasks.ValidatedValue!.Value < _originalNumFixed)
            {
                if (LighthouseApplicationSingleton.Instance.DialogService.Present(
                        "You are decreasing the number of Fixed Choice Tasks.  The highest numbered tasks will be deleted.\n\nAre you sure you want to continue and remove the fixed tasks?",//l
                        "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question) == UserInteractionResult.No)
                {
                    return false;
                }
            }

            return true;
        }

        // Returns the first message for an invalid partial-profile setup, or null when the design
        // is not partial-profile or every value fits. The stored attribute indexes are zero-based
        // while the messages show one-based numbers.
        string? PartialProfileParameterVerification()
        {
            var attManager = Exercise.AttManager;

            if (Exercise.DesignType == CbcDesignType.PartialProfile)
            {
                if (attManager.Count < 3)
                {
                    return "Partial-Profile designs require at least three attributes.  If you want to use a Partial-Profile CBC Design then define at least three Attributes first.";//l
                }
                else
                {
                    // The first rotated attribute must be between 0 and two below the attribute
                    // count, so at least one attribute remains for the last index to follow it.
                    if (!new NumericValidator
                        {
                            AllowDecimal = false,
                            AllowNegative = false,
                            AllowEmpty = false,
                            Text = Exercise.PartialProfileFirstAtt.ToString()
                        }.VerifyBetween(0, attManager.Count - 2))
                    {
                        return string.Format("The value for 'Rotate Attribute X through {0}' must be between {1} and {2}.", Exercise.PartialProfileLastAtt + 1, 1, attManager.Count - 1);//l
                    }

                    if (!new NumericValidator
                        {
                            AllowDecimal = false,
                            AllowNegative = false,
                            AllowEmpty = false,
                            Text = Exercise.PartialProfileLastAtt.ToString()
                        }.VerifyBetween(Exercise.PartialProfileFirstAtt + 1, attManager.Count - 1))
                    {
                        return string.Format("The value for 'Rotate Attribute {0} through X' must be between {1} and {2}.", Exercise.PartialProfileFirstAtt + 1, (Exercise.PartialProfileFirstAtt + 2),//l
                            attManager.Count);
                    }

                    // The lower bound is the number of attributes outside the first-to-last span
                    // plus one. With 6 attributes, first 1 and last 4, it is max(6 + 1 - 4, 2) =
                    // 3, and the upper bound is 5.
                    var minNumAtts = Math.Max(attManager.Count + Exercise.PartialProfileFirstAtt  - Exercise.PartialProfileLastAtt, 2);
                    var maxNumAtts = attManager.Count - 1;
                    if (Exercise.PartialProfileNumAtts < minNumAtts || Exercise.PartialProfileNumAtts > maxNumAtts)
                    {
                        return string.Format("The value for 'Attributes to Show' must be between {0} and {1}.", minNumAtts, maxNumAtts);//l
                    }
                }
            }

            return null;
        }

        if (!NumRandomTasks.IsValid)
        {
            ThrowVerificationException($"The value for Random Tasks cannot be saved:\n\n{NumRandomTasks.Error}");
        }

        if (!NumFixedTasks.IsValid)
        {
            ThrowVerificationException($"The value for Fixed Tasks cannot be saved:\n\n{NumFixedTasks.Error}");
        }

        if (!ConceptsPerTask.IsValid)
        {
            ThrowVerificationException($"The value for Concepts per Task cannot be saved:\n\n{ConceptsPerTask.Error}");
        }

        // Zero random and zero fixed tasks is rejected, since the exercise would have no questions
        // left.
        if (NumRandomTasks.ValidatedValue!.Value + NumFixedTasks.ValidatedValue!.Value < 1)
        {
            ThrowVerificationException("At least one random task or one fixed task is required.\n\nIf you wish to delete the exercise, remove one of the questions in this exercise from the question list.");//l
        }
        
        var partialProfileParameterErrors = PartialProfileParameterVerification();
        if (!string.IsNullOrEmpty(partialProfileParameterErrors))
        {
            ThrowVerificationException(partialProfileParameterErrors);
        }

        // Text made only of whitespace counts as missing.
        if (SelectedNoneOption.NoneAlternative == CbcChoiceTaskNoneOption.Present && Exercise.NoneOptionSettings.NoneOptTradText.Trim() == "")//l
        {
            ThrowVerificationException("'Text for None Option' is required if the 'Traditional None Option' is used.");
        }

        if (!VerifyNumFixedTasks())
        {
            ThrowVerificationException("Your fixed tasks were not deleted.");
        }

        // Skipped while testing; otherwise, if the design parameters changed, the user is asked to
        // allow invalidating the design file, and a refusal aborts.
        if (!_bypassInvalidateDesignCheck && GetDesignParamsChanged() && !Exercise.AllowInvalidateDesignFile())
        {
            ThrowVerificationException("Your design file was not deleted.");
        }
    }

    /// <summary>
    /// Builds design parameters from the current screen values plus the exercise's stored values
    /// and compares them with the exercise's CBCDesignParams using Equals. An equal result still
    /// counts as changed when the random count differs from the last saved one, so changing 12
    /// random tasks to 10 with everything else equal returns true.
    /// </summary>
    private bool GetDesignParamsChanged()
    {
        var lastSavedDesignParams = new CbcDesignParams(_lighthouseProject, Exercise)
        {
            ConceptsPerTask = ConceptsPerTask.ValidatedValue!.Value,
            TaskGenerationMethod = Exercise.TaskGenerationMethod == CbcDesignGenerationMethod.Imported ? CbcDesignGenerationMethod.Imported : SelectedTaskGenerationMethod.GenerationEnum,
            DesignVersionCount = Exercise.NumDesigns,
            RandomSeed = Exercise.DesignSeed,
            EnforceNoOverlap = Exercise.EnforceNoOverlap
        };
        if (Exercise.CBCDesignParams.Equals(lastSavedDesignParams))
        {
            return _originalNumRandom != NumRandomTasks.ValidatedValue!.Value;
        }

        return true;
    }

    /// <summary>
    /// Writes the screen values into the exercise: random tasks, then fixed tasks, then fixed task
    /// manager sizing, concepts per task, generation method and none option. It dereferences every
    /// ValidatedValue, so callers run Verify first. The original counts are refreshed so later
    /// change checks compare against what was just saved.
    /// </summary>
    public void Save()
    {
        // Resizing tasks can shrink the question list; clamping keeps the insert position within
        // it, for example 20 becomes 18 when 18 questions remain.
        void UpdatePreferredQIdx()
        {
            if (_preferredQuestionIndex > _lighthouseProject.QuestionManager.Count)
            {
                // A task was cut short, so we need to decrement this
                _preferredQuestionIndex = _lighthouseProject.QuestionManager.Count;
            }
        }
        
        var numRandomTasks = NumRandomTasks.ValidatedValue!.Value;
        Exercise.SetTaskCount(QuestionType.CbcRandom, numRandomTasks, _preferredQuestionIndex);
        _originalNumRandom = numRandomTasks;
        UpdatePreferredQIdx();

        var numFixedTasks = NumFixedTasks.ValidatedValue!.Value;
        Exercise.SetTaskCount(QuestionType.CbcFixed, numFixedTasks, _preferredQuestionIndex);
        UpdatePreferredQIdx();
        // The fixed task manager is resized to the new count and concepts so its grid matches the
        // task questions just created or removed.
        Exercise.CbcFixedTaskDesignManager.SetNumConjointTasks(numFixedTasks);
        Exercise.CbcFixedTaskDesignManager.SetNumConjointConcepts(ConceptsPerTask.ValidatedValue!.Value, Exercise.AttManager.Count);
        if (Exercise.DesignType == CbcDesignType.Standard)
        {
            Exercise.CbcFixedTaskDesignManager.UninitializeHiddenAttributes();
        }

        _originalNumFixed = numFixedTasks;

        Exercise.ConceptsPerTask = ConceptsPerTask.ValidatedValue.Value;

        // While _importedDesign is set the selector's method is not saved; generating a design
        // clears the flag.
        Exercise.TaskGenerationMethod = _importedDesign ? CbcDesignGenerationMethod.Imported : SelectedTaskGenerationMethod.GenerationEnum;

        Exercise.NoneOptionSettings.NoneOption = SelectedNoneOption.NoneAlternative;
    }

    /// <summary>
    /// ADM allows up to 251 concepts, otherwise 16, minus one slot for a traditional none option,
    /// for example 15 for a non-ADM exercise with one.
    /// </summary>
    private int GetMaxConceptsPerTask(CbcChoiceTaskNoneOption noneOption)
    {
        return (IsAdm ? 251 : 16) - (noneOption == CbcChoiceTaskNoneOption.Present ? 1 : 0);
    }

    /// <summary>
    /// Two concepts at least, or one when the traditional none option supplies the second
    /// alternative.
    /// </summary>
    private int GetMinConceptsPerTask(CbcChoiceTaskNoneOption noneOption)
    {
        return 2 - (noneOption == CbcChoiceTaskNoneOption.Present ? 1 : 0);
    }

    /// <summary>
    /// Besides broadcasting the counts, refreshes the fixed task settings command, whose
    /// availability depends on the fixed count.
    /// </summary>
    private void PublishNumTasks()
    {
        EventAggregator.GetEvent<CbcNumTasksChangedEvent>().Publish(GetNumTasksPayload());
        ShowFixedTaskDesignSettingsCommand.RaiseCanExecuteChanged();
    }

    /// <summary>
    /// The null-tolerant pattern also covers calls made while the constructor is still creating the
    /// settings; -1 means no valid value.
    /// </summary>
    private void PublishConceptsPerTask()
    {
        EventAggregator.GetEvent<CbcConceptsPerTaskEvent>().Publish((ConceptsPerTask is { IsValid: true }
            ? ConceptsPerTask.ValidatedValue!.Value
            : -1));
    }

    /// <summary>
    /// Runs the study check on a clone of the project that holds only this exercise, shows any
    /// errors or warnings and lets the user stop. When asked to warn, it then confirms replacing an
    /// existing design file; an imported file is deleted and given a new design ID at once.
    /// Cancellation and IgnoredException both return false.
    /// </summary>
    private bool StudyVerifyCanGenerate(bool warnCurrentDesignFile)
    {
        ILighthouseProject? generateExerciseProject = null;
        try
        {
            // Clone the project for this specific exercise so that the check will not include other exercises
            generateExerciseProject = _lighthouseProject.GetCloneWithOnlyExercise(Exercise);
            generateExerciseProject.PrepareForPreview(null);
            
            var errors = generateExerciseProject.StudyVerify();
            if (errors.GetErrorCount() > 0 || errors.GetWarningCount() > 0)
            {
                var errorsWindow = new global::LighthouseStudio.Core.WPF.Views.ErrorListWindow();
                errorsWindow.Initialize(errors, errors.GetErrorCount() == 0, true);
                // Only a false dialog result stops the process; true or null continues.
                var result = LighthouseApplicationSingleton.Instance.DialogService.Show(errorsWindow);
                if (result == false)
                {
                    return false;
                }
            }
        }
        catch (OperationCanceledException)
        {
            // ignore cancellation
            return false;
        }
        catch (IgnoredException)
        {
            return false;
        }
        finally
        {
            // The clone's data manager is closed whenever the clone is a Study, whether the check
            // passed, failed or threw.
            if (generateExerciseProject is Study studyJob)
            {
                studyJob.CloseDataManager(false);
            }
        }

        if (warnCurrentDesignFile)
        {
            var filePath = Exercise.GetDesignFilePath();
            if (File.Exists(filePath))
            {
                if (CbcDesignFile.IsImportedDesignFile(filePath))
                {
                    var issuesMessage =
                        $"The current CBC design was imported into Lighthouse Studio. Generating a new design will invalidate the CBC design file. If you are currently fielding your survey or have already collected data using this design, we recommend that you NOT make this change. Would you like to continue and delete the CBC design file?";
                    if (LighthouseApplicationSingleton.Instance.DialogService.Present(issuesMessage,
                            "Lighthouse Studio", UserInteractionOption.YesNo,
                            UserInteractionIcon.Question) == UserInteractionResult.No)
                    {
                        return false;
                    }

                    File.Delete(filePath);
                    Exercise.CBCDesignParams.GenerateNewDesignID();
                }
                else
                {
                    // A generated file is only confirmed here, not deleted; writing the new design
                    // replaces it.
                    const string currentDesignFile =
                        "It appears that a current CBC design file already exists for this exercise. Would you like to continue and regenerate the design file?";
                    if (LighthouseApplicationSingleton.Instance.DialogService.Present(currentDesignFile,
                            "Lighthouse Studio", UserInteractionOption.YesNo,
                            UserInteractionIcon.Question) == UserInteractionResult.No)
                    {
                        return false;
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Loads DesignVersionCount versions from the design file, for example versions 0 to 299 for
    /// 300, runs the design test with progress and cancellation, and shows the report in a grid
    /// window. A quick test after generation always turns off the legacy report and the advanced
    /// test.
    /// </summary>
    private async Task TestDesign(CbcDesignFile designFile, CbcDesignParams designParameters, bool isPostGenerationQuickTest)
    {
        _ = designFile.IsImported();

        var designs = new CbcTestDesign(Exercise.AttributeInfo);
        for (int i = 0; i < designParameters.DesignVersionCount; ++i)
        {
            designs.AddDesignVersion(designFile.GetVersion(i));
        }

        // Busy state starts only after the versions are loaded, so a failure while loading reaches
        // the caller's own catch instead of the one below.
        var (progress, token) = BeginBusy("Test Design");
        try
        {
            var simDataSettings = Exercise.TestDesignSettings.ToDesignerSettings(Exercise.AttributeInfo,
                Exercise.NoneOptionSettings.NoneOption, Exercise.ResponseType);
            //Run Design Test
            OperationResult<CbcTestDesignResultsModel> results = await designs.RunDesignTestAsync(
                (!isPostGenerationQuickTest && Exercise.TestDesignSettings.ShowLegacyReport),
                (!isPostGenerationQuickTest && Exercise.TestDesignSettings.AdvancedTest), 
                simDataSettings, progress, token).ConfigureAwait(false);
            if (results.Status == OperationResultStatus.Error)
            {
                // An error status becomes an exception with the result's message, which the catch
                // below shows as an information dialog.
                throw new(results.Message);
            }

            var resultsReport = new ReportGridWorkbook(CultureInfo.InvariantCulture, WorkbookFormat.Excel2007);
            // Metadata written into the report; the random seed comes from the parameters that
            // were passed in, not from the exercise.
            IDictionary<string, object> metadata = new Dictionary<string, object>()
            {
                ["Date/Time"] = DateTime.Now.ToString("g"),
                ["Exercise Name"] = Exercise.Name,
                ["None Alternative"] = SelectedNoneOption.Name,
                ["Random Seed"] = designParameters.RandomSeed
            };
            CbcTestDesignReportGenerator.Generate(resultsReport, results.Model,
                Exercise.TestDesignSettings.AttributeEffects.ToAttributeModel(Exercise.AttributeInfo),
                designParameters.ToCbcDesignGenerationSettings(),
                (!isPostGenerationQuickTest && Exercise.TestDesignSettings.ShowLegacyReport),
                (!isPostGenerationQuickTest && Exercise.TestDesignSettings.AdvancedTest), 
                simDataSettings,
                metadata);
            var windowTitle = Exercise.Name;
            if (isPostGenerationQuickTest)
            {
                windowTitle += " - Design Report";
            }
            else
            {
                windowTitle += " - Test Design Report";
            }
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Dispatcher.Invoke(() =>
            {
                var window = new ReportGridWindow
                {
                    DataContext = new ReportGridViewModel
                    {
                        Workbook = resultsReport.Workbook,
                        WindowTitle = windowTitle,
                        HelpTopic = "cbc-test-design",
                    },
                };
                LighthouseApplicationSingleton.Instance.DialogService.Show(window, true);
            });
        }
        catch (OperationCanceledException)
        {
            // ignore cancellation
        }
        catch (Exception ex)
        {
            LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
        }
        finally
        {
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Dispatcher.Invoke(EndBusy);
        }
    }

    private NoneOptionAndLocationPayload GetNoneOptionAndLocation()
    {
        return new NoneOptionAndLocationPayload
        {
            NoneOption = SelectedNoneOption.NoneAlternative,
            Location = Exercise.NoneOptionSettings.NoneLocation
        };
    }

    private CbcNumTasksPayload GetNumTasksPayload()
    {
        return new CbcNumTasksPayload
        {
            NumRandom = NumRandomTasks is { IsValid: true } ? NumRandomTasks.ValidatedValue!.Value : -1,
            NumFixed = NumFixedTasks is { IsValid: true } ? NumFixedTasks.ValidatedValue!.Value : -1
        };
    }

    /// <summary>
    /// Configures the designer from the saved CBCDesignParams rather than from the screen, which is
    /// why GenerateDesignExecute saves first. The task count passed in comes from the project's
    /// random questions. Prohibitions, combined with alternative-specific settings, and null level
    /// limits are added afterwards.
    /// </summary>
    private CbcDesignerAdapter GetDesignerSettings(int lNumTasks)
    {
        var designer = new CbcDesignerAdapter(Exercise.AttManager.ToAttributeTable());

        designer.SetDesignParameters(Exercise.CBCDesignParams.RandomSeed, Exercise.CBCDesignParams.DesignVersionCount, lNumTasks,
            Exercise.CBCDesignParams.ConceptsPerTask, Exercise.DesignType,
            Exercise.CBCDesignParams.TaskGenerationMethod);
        if (Exercise.DesignType == CbcDesignType.PartialProfile)
            designer.SetPartialProfileParameters(Exercise.CBCDesignParams.PartialProfileFirstAttribute,
                Exercise.CBCDesignParams.PartialProfileLastAttribute,
                Exercise.CBCDesignParams.PartialProfileAttributeCount);

        // For Shortcut and Exhaustive, set No Overlap Attribute
        // Expect user to have defined a NO OVERLAP attribute, in which
        // case, set its index (-1 for no NO OVERLAP attribute).
        var method = Exercise.CBCDesignParams.TaskGenerationMethod;
        // The result is 0 only for Complete Enumeration or Shortcut with at least one prohibition
        // and EnforceNoOverlap set; every other combination keeps -1.
        int noOverlapAttribute = -1;
        if (method == CbcDesignGenerationMethod.CompleteEnumeration || method == CbcDesignGenerationMethod.Shortcut)
        {
            if (Exercise.AttManager.ProhibitionManager.Count > 0)
            {
                // always set to zero until we resolve UI
                if (Exercise.CBCDesignParams.EnforceNoOverlap)
                {
                    noOverlapAttribute = 0;
                }
                else
                {
                    noOverlapAttribute = -1; // no overlap not enforced
                }
            }
            else
            {
                noOverlapAttribute = -1; //still no no overlaps selected
            }
        }

        designer.SetNoOverlapAttribute(noOverlapAttribute);

        // A set of Attributes and Levels can be prohibited from being show together
        // in the same choice task
        var prohibitions = AlternativeSpecificConversionHelper.CombineCbcAlternativeSpecificWithProhibitions(Exercise.AttManager.ProhibitionManager, Exercise.AlternativeSpecificManager);
        foreach (var prohibition in prohibitions)
        {
            // Each prohibition is flattened and passed with its attribute and concept dimensions,
            // which tell the designer how to read the flat array.
            var flatProhibition = prohibition.ToFlatArray();
            designer.AddProhibition(prohibition.AttributeCount, prohibition.ConceptCount, ref flatProhibition);
        }

        // Add Null Level Prohibitions
        if (Exercise.AttManager.ProhibitionManager.UseNullLevels)
        {
            designer.AddNullLevelProhibitions(Exercise.AttManager.ProhibitionManager.MinNullLevels,
                Exercise.AttManager.ProhibitionManager.MaxNullLevels, Exercise.AttManager.GetAttributeNullLevelPairs());
        }

        return designer;
    }

    /// <summary>
    /// Runs the designer on the thread pool with progress and cancellation, then writes the design
    /// file. Returns true only when a file was written; cancellation returns false silently, and
    /// other errors are shown first. In finally the busy state is cleared and Test Design
    /// availability is refreshed, since the file on disk may have changed.
    /// </summary>
    private async Task<bool> GenerateDesign(CbcDesignerAdapter designer, CbcDesignFile designFile, int numRandomTasks)
    {
        var (progress, cancellationToken) = BeginBusy("Generate Design");
        try
        {
            // ConfigureAwait(true) resumes on the UI thread, so the file write and the dialogs
            // below run there.
            await Task.Run(() => designer.CreateDesign(progress, cancellationToken)).ConfigureAwait(true);

            // Without a CBC license only a preview design is written. TestDesignCanExecute later
            // treats that file as a demo file and refuses to test it.
            if (LighthouseApplicationSingleton.Instance.LicenseManager.IsProductLicensed(LicenseManager.ProductCode.Cbc))
            {
                designFile.WriteDesignFile(Exercise.GetDesignFilePath(), designer, Exercise);
            }
            else
            {
                // In Demo mode, IterateTaskDisplay() expects the value from NumTasks to contain the actual random task count
                designFile.WritePreviewDesignFile(Exercise.GetDesignFilePath(), Exercise, numRandomTasks);
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    GlobalStrings.STR_DEMO_DESIGN_REPEATS_CBC_TASKS, "Lighthouse Studio",
                    UserInteractionOption.OK, UserInteractionIcon.Warning);
            }

            return true;
        }
        catch (OperationCanceledException)
        {
            //the user has canceled, no further action required.
            return false;
        }
        catch (Exception ex)
        {
            LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Lighthouse Studio",
                UserInteractionOption.OK, UserInteractionIcon.Information);
            return false;
        }
        finally
        {
            EndBusy();
            TestDesignCommand.RaiseCanExecuteChanged();
        }
    }
}
