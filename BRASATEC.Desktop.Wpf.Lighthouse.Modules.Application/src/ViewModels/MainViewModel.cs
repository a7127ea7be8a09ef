using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Xml.Serialization;
using ActiproSoftware.Products;
using ActiproSoftware.SyntaxEditor;
using Alphaleonis.Win32.Filesystem;
using LighthouseStudio.Core.Abstractions;
using Microsoft.Win32;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Application.Telemetry;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Desktop.Licensing;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Licensing;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.Modules.Application.Views;
using BRASATEC.Desktop.Wpf.Lighthouse.Modules.Licensing;
using BRASATEC.Desktop.Wpf.Lighthouse.Modules.WordImport;
using BRASATEC.Desktop.Wpf.NotificationBanners;
using BRASATEC.Desktop.Wpf.Progress;
using BRASATEC.Extensions.Core;
using BRASATEC.Extensions.File.Core;
using BRASATEC.LighthouseStudio.Core;
using BRASATEC.LighthouseStudio.Core.Interfaces;
using BRASATEC.LighthouseStudio.Core.ViewModels;
using BRASATEC.LighthouseStudio.Core.WPF.Views;
using BRASATEC.LighthouseStudio.ViewModels;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.WPF.Windows;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Web.Shared.Response.Abstractions;
using BRASATEC.Web.VersionChecker.DesktopClient.Abstractions;
using BRASATEC.Web.VersionChecker.DesktopClient.Core;
using Application = System.Windows.Application;
using Binding = System.Windows.Data.Binding;
using DataGeneratorForm = BRASATEC.ZaldeVia.Forms.DataGeneratorForm;
using ExerciseType = LighthouseStudio.Core.Abstractions.ExerciseType;
using ZaldeViaConstants = BRASATEC.Desktop.Data.Lighthouse.Application.Core.ZaldeViaConstants;
using File = Alphaleonis.Win32.Filesystem.File;
using UserControl = System.Windows.Controls.UserControl;


namespace BRASATEC.Desktop.Wpf.Lighthouse.Modules.Application.ViewModels
{
  /// <summary>
  /// As an IInitializeProgress, this view model owns the progress bar state (IsActiveProgress,
  /// IsIndeterminate, ProgressValue, ProgressStatus) and the cancellation source that CancelCommand
  /// cancels, so it can be passed to the commands that take an IInitializeProgress.
  /// </summary>
  public class MainViewModel : BindableBase, IInitializeProgress
  {
    private string _buildMessage;
    /// <summary>
    /// True from the start of MainViewLoadedExecute until UpdateLicensesAndOpenInitialStudy
    /// finishes. When sign-in is needed first, it stays true until the signed-in handler runs that
    /// method.
    /// </summary>
    private bool _initializationBusy;
    private string _initializationProgress;
    /// <summary>
    /// True while a study is open. SetCurrentStudy sets it, and both a null study and
    /// ProjectClosedEvent reset it.
    /// </summary>
    private bool _initialized;

    /// <summary>
    /// These three licence flags are recomputed from the licence manager's current mode by
    /// UpdateMenuItemVisibility.
    /// </summary>
    private bool _isDemoUser;
    private bool _isAcademicUser;
    private bool _isAcademicLabUser;
    /// <summary>
    /// These three menu flags are derived from the exercise counts of the current study in
    /// UpdateMenuItemVisibility and are false when no study is open.
    /// </summary>
    private bool _hasPaperAndPencil;
    private bool _hasMaxDiff;
    private bool _hasConjoint;

    /// <summary>
    /// This progress bar state is written by StartInterfaceProgress, by EndInterfaceProgress and by
    /// the Progress callback that StartInterfaceProgress creates.
    /// </summary>
    private bool _isActiveProgress;
    private bool _isCancelEnabled;
    private double _progressValue;
    private string _progressStatus;

    /// <summary>
    /// Replaced on every StartInterfaceProgress call and null before the first one. CancelExecute
    /// and the CancellationToken property both read it.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource;

    /// <summary>
    /// Holds the path shown in the status bar, and many commands save the study to it.
    /// UpdateStatusBar keeps it equal to CurrentProject.ProjectFilePath, or empty when no study is
    /// open.
    /// </summary>
    private string _projectPath;

    /// <summary>
    /// VerifyExecute clears and refills this collection on every run, so it always shows the result
    /// of the latest check only.
    /// </summary>
    public ObservableCollection<ErrorQueryResult> ErrorQueryResults { get; set; } = new ObservableCollection<ErrorQueryResult>();

    /// <summary>
    /// Holds the "Last Updated" text stamped by VerifyExecute.
    /// </summary>
    private string _lastErrorCheck = String.Empty;
    /// <summary>
    /// Starts as true, so the bar shows busy-style progress until a determinate
    /// StartInterfaceProgress call sets it to false.
    /// </summary>
    private bool _isIndeterminate = true;
    private bool _mainViewLoaded;
    /// <summary>
    /// UpdateRecentlyUsed replaces this collection as a whole instead of editing it, and the
    /// property setter raises the change.
    /// </summary>
    private ObservableCollection<RecentStudyViewModel> _recentlyUsedList = new ObservableCollection<RecentStudyViewModel>();
    private readonly IEventAggregator _eventAggregator;
    private readonly IDialogService _dialogService;
    private readonly IRecentlyUsedMenu _recentlyUsedMenu;
    private readonly ILighthouseApplicationSettings _applicationSettings;
    private readonly ILicenseManager _licenseManager;
    private readonly BRASATEC.Desktop.Application.Telemetry.ITelemetry _telemetry;
    /// <summary>
    /// Read once at construction. The sample commands, the reset command and the sample copy all
    /// build their paths from it.
    /// </summary>
    private readonly string _userSamplesFolder;
    /// <summary>
    /// The pipe server is started in MainViewLoadedExecute, given every study change in
    /// SetCurrentStudy, and stopped in ExitExecute.
    /// </summary>
    private readonly global::LighthouseStudio.Core.Classes.Mcp.LighthouseMcpPipeServer _mcpPipeServer = new global::LighthouseStudio.Core.Classes.Mcp.LighthouseMcpPipeServer();

    /// <summary>
    /// Settings key for the last opened project's full path. SaveLastProjectInfo writes it and
    /// GetInitialLoadProject reads it at start-up.
    /// </summary>
    const string LastUsedProjectFilePathKey = "Last_Settings.ProjectFilePath";

    /// <summary>
    /// Creates only the commands. The public constructor chains to this one, so every command
    /// exists before any event handler that may execute one is subscribed.
    /// </summary>
    private MainViewModel()
    {
      MainViewLoadedCommand = new DelegateCommand<IMainView>(MainViewLoadedExecute);
      NewProjectCommand = new DelegateCommand(NewProjectExecute);
      NewProjectFromWordCommand = new DelegateCommand(NewProjectFromWordExecute);
      OpenProjectCommand = new DelegateCommand(OpenProjectExecute);
      OpenRecentlyUsedCommand = new DelegateCommand<string>(OpenRecentlyUsedExecute);
      CloseProjectCommand = new DelegateCommand(CloseProjectExecute);
      SaveProjectAsCommand = new DelegateCommand(SaveProjecctAsExecute);
      RenameProjectCommand = new DelegateCommand(RenameProjectExecute);
      ShowProjectNotesCommand = new DelegateCommand(ShowProjectNotesExecute);
      ExportProjectCommand = new DelegateCommand(ExportProjectExecute);
      LighthouseStudioSettingsCommand = new DelegateCommand(LighthouseStudioSettingsExecute);
      ExitCommand = new DelegateCommand(ExitExecute);
      // The folder can only be explored while a study is open. ObservesProperty re-queries this
      // whenever CurrentProject raises PropertyChanged, which only SetCurrentStudy does, because
      // the property's private setter raises nothing.
      ExploreProjectFolderCommand = new DelegateCommand(ExploreProjectFolderExecute, ()=>CurrentProject!=null);
      ExploreProjectFolderCommand.ObservesProperty(() => CurrentProject);
      OpenSurveyManagerCommand = new DelegateCommand(OpenSurveyManagerExecute);
      QuestionLibraryCommand = new DelegateCommand(QuestionLibraryExecute);
      ListsCommand = new DelegateCommand(ListsExecute);
      SurveyAccessCommand = new DelegateCommand(SurveyAccessExecute);
      SurveySettingsCommand = new DelegateCommand(SurveySettingsExecute);
      ExportTextForTranslationCommand = new DelegateCommand(ExportTextForTranslationExecute);
      ImportTranslatedTextCommand = new DelegateCommand(ImportTranslatedTextExecute);
      FindAndReplaceCommand = new DelegateCommand(FindAndReplaceExecute);
      SpellCheckerCommand = new DelegateCommand(SpellCheckerExecute);
      PreviewCommand = new DelegateCommand(PreviewExecute);
      TestCommand = new DelegateCommand(TestExecute);
      TestWithOptionsCommand = new DelegateCommand(TestWithOptionsExecute);
      VerifyCommand = new DelegateCommand<IInitializeProgress>(VerifyExecute);
      TestGenerateDataCommand = new DelegateCommand(TestGenerateDataExecute);
      TestAdminModuleCommand = new DelegateCommand(TestAdminModuleExecute);
      TestDownloadDataCommand = new DelegateCommand(TestDownloadDataExecute);
      TestResetDataCommand = new DelegateCommand(TestResetDataExecute);
      PublishCommand = new DelegateCommand(PublishExecute);
      OrderSampleCommand = new DelegateCommand<string>(OrderSampleExecute);
      PrepareForManualUploadCommand = new DelegateCommand<IInitializeProgress>(PrepareForManualUploadExecute);
      FieldGenerateDataCommand = new DelegateCommand<IInitializeProgress>(FieldGenerateDataExecute);
      FieldAdminModuleCommand = new DelegateCommand(FieldAdminModuleExecute);
      CapiInformationCommand = new DelegateCommand(CapiInformationExecute);
      CreatePaperAndPencilInterviewsCommand = new DelegateCommand(CreatePaperAndPencilInterviewsExecute);
      CreateAccumulatedDataTemplateFileCommand = new DelegateCommand(CreateAccumulatedDataTemplateFileExecute);
      AccumulatePaperAndPencilDataCommand = new DelegateCommand(AccumulatePaperAndPencilDataExecute);
      FieldDownloadDataCommand = new DelegateCommand(FieldDownloadDataExecute);
      DataManagementCommand = new DelegateCommand(DataManagementExecute);
      FiltersCommand = new DelegateCommand(FiltersExecute);
      SegmentsAndWeightsCommand = new DelegateCommand(SegmentsAndWeightsExecute);
      AnalysisManagerCommand = new DelegateCommand(AnalysisManagerExecute);
      SimulatorCommand = new DelegateCommand(SimulatorExecute);
      MaxDiffSimulatorCommand = new DelegateCommand(MaxDiffSimulatorExecute);
      OnlineSimulatorCommand = new DelegateCommand(OnlineSimulatorExecute);
      WhatsNewCommand = new DelegateCommand(WhatsNewExecute);
      HelpPdfCommand = new DelegateCommand(HelpPdfExecute);
      AcademicUseRestrictionCommand = new DelegateCommand(AcademicUseRestrictionExecute);
      CheckForNewerVersionCommand = new DelegateCommand(CheckForNewerVersionExecute);
      GettingStartedTourCommand = new DelegateCommand(GettingStartedTourExecute);
      TutorialAcaCommand = new DelegateCommand(TutorialAcaExecute);
      TutorialAcbcCommand = new DelegateCommand(TutorialAcbcExecute);
      TutorialCbcCommand = new DelegateCommand(TutorialCbcExecute);
      TutorialCvaCommand = new DelegateCommand(TutorialCvaExecute);
      TutorialMaxDiffCommand = new DelegateCommand(TutorialMaxDiffExecute);
      SampleGeneralCommand = new DelegateCommand(SampleGeneralExecute);
      SampleAcaCommand = new DelegateCommand(SampleAcaExecute);
      SampleAcbcCommand = new DelegateCommand(SampleAcbcExecute);
      SampleCbcCommand = new DelegateCommand(SampleCbcExecute);
      SampleCvaCommand = new DelegateCommand(SampleCvaExecute);
      SampleMaxDiffCommand = new DelegateCommand(SampleMaxDiffExecute);
      SampleKdaCommand = new DelegateCommand(SampleKdaExecute);
      ResetSampleSurveysCommand = new DelegateCommand(ResetSampleSurveysExecute);
      AboutLighthouseCommand = new DelegateCommand(AboutLighthouseExecute);
      ShowDemoInformationCommand = new DelegateCommand(ShowDemoInformationExecute);
      ShowContactUsCommand = new DelegateCommand(ShowContactUsExecute);
      OpenExerciseCommand = new DelegateCommand<string>(OpenExerciseExecute);
      CancelCommand = new DelegateCommand(CancelExecute);
      _userSamplesFolder = LighthouseApplicationSingleton.Instance.GetUserSamplesFolder();
    }

    /// <summary>
    /// The dependencies are injected here, and the subscriptions below are active from
    /// construction, before the main view has loaded.
    /// </summary>
    public MainViewModel(IEventAggregator eventAggregator, ILicenseManager licenseManager, IDialogService dialogService, IRecentlyUsedMenu recentlyUsedMenu, ILighthouseApplicationSettings applicationSettings, BRASATEC.Desktop.Application.Telemetry.ITelemetry telemetry) : this()
    {
      _eventAggregator = eventAggregator;
      _dialogService = dialogService;
      _recentlyUsedMenu = recentlyUsedMenu;
      _applicationSettings = applicationSettings;
      _licenseManager = licenseManager;
      _telemetry = telemetry;

      // UpdateMenuItemVisibility is subscribed to both events, so menu flags follow project and
      // licensing changes.
      _eventAggregator.GetEvent<ProjectUpdatedEvent>().Subscribe(_ => UpdateMenuItemVisibility());
      // LicensingModeChanged carries no payload, so the parameterless UpdateMenuItemVisibility can
      // be passed directly.
      _eventAggregator.GetEvent<LicensingModeChanged>().Subscribe(UpdateMenuItemVisibility);
      // An external request to exit goes through the same path as the Exit menu command: close the
      // study, stop the services and shut down.
      _eventAggregator.GetEvent<ApplicationExitingEvent>().Subscribe(ExitExecute);

      // Banner actions are broadcast to every subscriber. This handler reacts only to the
      // telemetry banner's ID, and other handlers in this class filter on their own IDs.
      _eventAggregator.GetEvent<NotificationBannerActionEvent>().Subscribe(TelemetryNotificationAction);
      NotificationBanners = new NotificationBannersViewModel(eventAggregator);

       // On each project update the cache is refreshed and the study re-verified; the check is
       // skipped when no study is open.
       _eventAggregator.GetEvent<ProjectUpdatedEvent>().Subscribe(_ =>
       {
         if (CurrentProject != null)
         {
           CurrentProject.CalvaVelManager.RefreshCache();
           // A null parameter runs the quiet check. It can still bring up the error panel when a
           // Fatal or Serious result is found.
           VerifyCommand.Execute(null);
           UpdateStatusBar(CurrentProject);
           // ExerciseNames and ExerciseInfos are computed on each read, so they are raised
           // explicitly to make the bindings read them again.
           RaisePropertyChanged(nameof(ExerciseNames));
           RaisePropertyChanged(nameof(ExerciseInfos));
         }
       });
       _eventAggregator.GetEvent<LicensingModeChanged>().Subscribe(() =>
       {
       });

       _eventAggregator.GetEvent<ProjectClosedEvent>().Subscribe(_ =>
       {
         // A second ProjectClosedEvent handler is added in MainViewLoadedExecute. This one only
         // clears the Initialized flag.
         Initialized = false;
       });

    }

    public DelegateCommand NewProjectCommand { get; }

    private void NewProjectExecute()
    {
      // An empty path together with isNewProject shows the create-project window. After a
      // successful create, the survey manager opens because shouldOpenWriteQuestionnaire defaults
      // to true.
      OpenProject(string.Empty, true);
    }

    public DelegateCommand NewProjectFromWordCommand { get; set; }

    private void NewProjectFromWordExecute()
    {
      var openStudyDialog = new OpenFileDialog
      {
        InitialDirectory = LighthouseApplicationSettingsExtensions.GetDefaultProjectsFolder(_applicationSettings),
        Title = "Open Word Document File",
        Filter = "Microsoft Word Documents (*.docx)|*.docx"
      };

      // Show returns a nullable bool, so a null result, as well as false, counts as cancel and
      // nothing happens.
      if (_dialogService.Show(openStudyDialog) == true)
      {
        try
        {
          UIServices.SetBusyState();

          // The current study is closed before the Word import starts, and the last-project
          // setting is cleared. OpenProject("") with isNewProject shows the create dialog and does
          // not open the survey manager, so the import can fill the study first.
          CloseProject(clearLastProjectPathAndName: true);

          // The third argument, false, keeps OpenProject from opening the survey manager, because
          // the import must fill the study first.
          bool opened = OpenProject("", true, false);

          // When creation was cancelled or failed, CurrentProject may be null, so the document is
          // not read and nothing is written.
          if (!opened)
          {
            return;
          }

          WordImporter wordImporter = new WordImporter(CurrentProject);
          wordImporter.ReadWordDocument(openStudyDialog.FileName);
          // CheckDocument returns the problems found in the document just read. An empty list
          // skips the report window and goes straight to writing.
          IList<ErrorQueryResult> importErrors = wordImporter.CheckDocument();
          if (importErrors.Count > 0)
          {
            WordImportWindowViewModel wordImportViewModel = new WordImportWindowViewModel(importErrors);
            WordImportWindow wordImportWindow = new WordImportWindow{ DataContext = wordImportViewModel };
            bool? dialogResult = _dialogService.Show(wordImportWindow);

            // If the user declines after seeing the import problems, the new, empty study stays
            // open and nothing is written to it.
            if (dialogResult != true)
            {
              return;
            }
          }

          if (opened)
          {
            wordImporter.WriteToStudy();
            // The script cache is refreshed before saving so it reflects the imported questions.
            CurrentProject.CalvaVelManager.RefreshCache(default(SymbolTableType));
            // A new StudyFile is built with the running application version for every save, which
            // is the pattern every save in this class follows.
            StudyFile studyFile = new StudyFile(LighthouseApplicationSingleton.Instance.Version);
            studyFile.Save(CurrentProject.ProjectFilePath, CurrentProject);
            // The survey manager opens only after the imported study has been saved.
            OpenSurveyManagerCommand.Execute();
          }
        }
        catch (Exception ex)
        {
          // Any import failure closes the study through CloseCurrentProject, which unregisters and
          // closes it but does not change CurrentProject or the menu flags.
          CloseCurrentProject();
          _dialogService.Present(ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
        }
      }
    }

    public DelegateCommand OpenProjectCommand { get; set; }

    private void OpenProjectExecute()
    {
      // An empty path with isNewProject false shows the open-file dialog.
      OpenProject(string.Empty, false);
    }

    //returns true if project opened successfully
    private bool OpenProject(string filePathAndName, bool isNewProject = false, bool shouldOpenWriteQuestionnaire = true)
    {
      // These two flags record how far the open has got, and the catch blocks use them.
      // openCurrentProjectAndWorkingOnNewOne is true only between closing the old study and
      // registering the new one, so a failure in that window closes the half-built study. Once
      // both flags are false an exception is rethrown instead of shown.
      var openCurrentProjectAndWorkingOnNewOne = false;
      var openCurrentOrNewProject = false;
      try
      {
        // Set before any dialog or validation, so an exception thrown while choosing or validating
        // the path is shown to the user instead of being rethrown.
        openCurrentOrNewProject = true;

        // An empty path means the path must come from a dialog. Recently used entries, samples,
        // the command line and save-as all pass a path instead.
        if (filePathAndName == "")
        {
          if (!isNewProject)
          {
            var openProjectDialog = new OpenFileDialog
            {
              InitialDirectory = LighthouseApplicationSettingsExtensions.GetDefaultProjectsFolder(_applicationSettings),
              Title = "Open Lighthouse Studio Project",
              Filter = "Lighthouse Studio Project Files (*.brasatec)|*.brasatec"
            };


            // Cancelling the dialog returns false before anything is closed, so the current study
            // stays open.
            if (_dialogService.Show(openProjectDialog) != true)
            {
              return false;
            }
            filePathAndName = openProjectDialog.FileName;
          }
          else
          {
            // Create project.
            var newProjectWindowViewModel = new CreateProjectWindowViewModel(isSaveAs: false, defaultProjectFolder: LighthouseApplicationSettingsExtensions.GetDefaultProjectsFolder(_applicationSettings), currentProjectLabel: CurrentProject?.GetProjectLabel(), currentProjectFolder: CurrentProject?.GetProjectFolder());
            var newProjectWindow = new CreateProjectWindow {DataContext = newProjectWindowViewModel};

            // A null-conditional dialog service yields null, which is not true, so a missing
            // service is treated the same as a cancel.
            if (_dialogService?.Show(newProjectWindow) != true)
            {
              return false;
            }

            filePathAndName = newProjectWindowViewModel.GetFullProjectPath();

            // The licensing mode picked in the create window is applied before the study is
            // created, so the new study is made under that mode.
            if(newProjectWindowViewModel.SelectedLicensingMode != null)
              _licenseManager.CurrentLicensingMode = newProjectWindowViewModel.SelectedLicensingMode.LicensingMode;
          }
        }
        else
        {
          // A given path that no longer exists is reported and dropped from the recently used
          // store, and the method returns false without closing the current study.
          // OpenRecentlyUsedExecute then rebuilds the visible list.
          if (!isNewProject && !File.Exists(filePathAndName))
          {
            _dialogService.Present($@"The file ""{filePathAndName}"" does not exist.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);

            _recentlyUsedMenu.RemoveRecentlyUsed(filePathAndName);
            return false;
          }
        }

        var fileName = Path.GetFileName(filePathAndName);
        // This rebuilds the path with exactly one backslash between folder and file. Example:
        // "C:\Studies\\" plus "a.brasatec" gives "C:\Studies\a.brasatec".
        var filePath = Path.GetDirectoryName(filePathAndName)?.TrimEnd('\\') + "\\" + fileName;

        // This second existence check runs on the rebuilt path. Because openCurrentOrNewProject is
        // already true, the exception goes to the user as a message instead of being rethrown.
        if (!isNewProject)
        {
          if (!File.Exists(filePath))
          {
            throw new Exception($"Could not find the study file '{filePath}'.");
          }
        }

        // The name rules below apply to new and existing studies alike, so a create window that
        // produced an invalid name fails here.
        var projectFile = new FileInfo(filePath);

        // The name must have at least one character before ".brasatec" (extension compared
        // case-insensitively), so a file named just ".brasatec" is rejected.
        if (projectFile.Name.Length < 1 + ".brasatec".Length || !projectFile.Extension.Equals(".brasatec", StringComparison.OrdinalIgnoreCase))
        {
          throw new Exception($"The study file \n\n{filePath}\n\ndoes not have a valid Lighthouse study file name.\n\n{ZaldeViaConstants.BadStudyNameMessage}");
        }

        // The label checked is the file name with its 8-character ".brasatec" removed, e.g.
        // "cbc1.brasatec" is checked as "cbc1".
        if (
          !ProjectExtensions.IsValidProjectName(projectFile.Name.Substring(0, projectFile.Name.Length - ".brasatec".Length),
            out var reason))
        {
          throw new Exception($"The study file \n\n{filePath}\n\nis invalid due to the following reason:\n\n{reason}\n\n{ZaldeViaConstants.BadStudyNameMessage}");
        }

        openCurrentProjectAndWorkingOnNewOne = true;
        openCurrentOrNewProject = false;

        // From here on the previous study is already closed. A failure before the flags are reset
        // below goes through CloseProject, so no partly opened study is kept as current.
        CloseCurrentProject();
        // A fresh Study object replaces the closed one before it is created or loaded. If
        // CreateNew or OpenExisting throws, the catch calls CloseProject, which closes it and
        // clears CurrentProject.
        CurrentProject = new Study();
        if (isNewProject)
        {
          // A new study is created in normal project mode at the rebuilt path.
          CurrentProject.CreateNew(filePath, ProjectMode.Normal);
        }
        else
        {
          CurrentProject.OpenExisting(filePath);
        }

        // The path is recorded as recently used only after CreateNew or OpenExisting has
        // succeeded.
        _recentlyUsedMenu.AddRecentlyUsed(filePath);
        UpdateRecentlyUsed();

        openCurrentOrNewProject = true;
        openCurrentProjectAndWorkingOnNewOne = false;

        // Registers the study globally, passes it to the pipe server, re-verifies it and updates
        // the status bar, before any licensing prompt appears.
        SetCurrentStudy(CurrentProject);

        if (!isNewProject)
        {
          // The licensing prompt is offered only when reopening an existing study. A new study
          // already got its mode from the create window.
          LicensingMode lastLicensingMode = CurrentProject.PreferredLicensingMode;
          // A switch is offered only when the study's saved mode is one the licence manager
          // offers; if LicensingModes is null, the prompt is skipped.
          if(_licenseManager.LicensingModes?.Contains(lastLicensingMode)==true)
          {
            if (_licenseManager.CurrentLicensingMode != lastLicensingMode)
            {
              if(_dialogService.Present($@"Would you like to switch to the last saved license mode '{lastLicensingMode.ToDescription() }' when opening '{CurrentProject.ProjectFilePath}'?",
                "Lighthouse Studio", UserInteractionOption.YesNo)== UserInteractionResult.Yes)
              {
                _licenseManager.CurrentLicensingMode = lastLicensingMode;
              }
            }
          }
        }

        // ProjectPathChangedEvent carries the study label, not the full path.
        _eventAggregator.GetEvent<ProjectPathChangedEvent>().Publish(CurrentProject.GetProjectLabel());
        UpdateStatus();
        // Publishing ProjectUpdatedEvent makes the constructor handler refresh the script cache
        // and verify a second time, now under the possibly switched licensing mode.
        _eventAggregator.GetEvent<ProjectUpdatedEvent>().Publish(this);

        UpdateMenuItemVisibility();

        //update our persisted info about last project loaded.
        SaveLastProjectInfo(CurrentProject.ProjectFilePath);

        // The non-short-circuit & is harmless here because both operands are plain bools.
        if (isNewProject & shouldOpenWriteQuestionnaire)
        {
          OpenSurveyManagerCommand.Execute();
        }

        return true;
      }
      catch (ProjectConversionCanceledException)
      {
        // With both flags false this is rethrown. Otherwise, if the failure came while the new
        // study was half open, that study is closed without showing a message.
        if (!openCurrentProjectAndWorkingOnNewOne && !openCurrentOrNewProject)
        {
          throw;
        }
        if (openCurrentProjectAndWorkingOnNewOne)
        {
          // CloseProject here uses its default, which also clears the stored last project, so a
          // failed open is not retried at the next start.
          CloseProject();
        }
      }
      catch (OperationCanceledException)
      {
        // Do nothing.
        if (openCurrentProjectAndWorkingOnNewOne)
        {
          CloseProject();
        }
      }
      catch (IgnoredException)
      {
        // Do nothing.
        if (openCurrentProjectAndWorkingOnNewOne)
        {
          CloseProject();
        }
      }
      catch (Exception exception)
      {
        if (!openCurrentProjectAndWorkingOnNewOne && !openCurrentOrNewProject)
        {
          throw;
        }
        if (openCurrentProjectAndWorkingOnNewOne)
        {
          CloseProject();
        }
        // At this point at least one flag is true, so this condition always holds. An
        // AggregateException has its inner messages joined one per line so each underlying cause
        // is shown.
        if (openCurrentOrNewProject | openCurrentProjectAndWorkingOnNewOne)
        {
          var exceptionMessage = exception.Message;
          if (exception is AggregateException aggregateException)
          {
            exceptionMessage = string.Join("\n", aggregateException.InnerExceptions.Select(x => x.Message));
          }

          _dialogService.Present($"Error {(isNewProject ? "creating" : "opening")} the project: {exceptionMessage}\n\nMore Information:\n{exception.StackTrace}", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
        }
      }

      // Reached after any exception that was handled, so the caller only ever sees false for
      // failures that were reported or silently cancelled.
      return false;
    }

    public DelegateCommand<string> OpenRecentlyUsedCommand { get; set; }
    /// <summary>
    /// The parameter is used directly as the study file path.
    /// </summary>
    private void OpenRecentlyUsedExecute(string recentIndex)
    {
      var path = recentIndex;
      OpenProject(path);
      // OpenProject can remove a missing entry from the recently used store without refreshing the
      // bound list, so the list is rebuilt here in every case.
      UpdateRecentlyUsed();
    }

    public DelegateCommand CloseProjectCommand { get; set; }
    private void CloseProjectExecute()
    {
      CloseProject();
    }

    // The open study leaves GlobalVariablesSingleton and the event manager before it closes, as
    // StudyHelpers.DestroyGlobalStudy does: Close clears the managers that unregister.
    private void CloseCurrentProject()
    {
      GlobalVariablesSingleton.Study?.Unregister();
      GlobalVariablesSingleton.Study = null;
      CurrentProject?.Close();
    }

    /// <summary>
    /// Unlike CloseCurrentProject, this also clears CurrentProject through SetCurrentStudy(null)
    /// and recomputes the menus. With the default argument it also blanks the stored last project,
    /// so the next start opens nothing. Exit and sign-out pass false to keep it.
    /// </summary>
    private void CloseProject(bool clearLastProjectPathAndName = true)
    {
      CloseCurrentProject();
      SetCurrentStudy(null);
      UpdateMenuItemVisibility();

      if (clearLastProjectPathAndName)
      {
        SaveLastProjectInfo(null);
      }
    }

    public DelegateCommand SaveProjectAsCommand { get; }
    private void SaveProjecctAsExecute()
    {
      // Save project as.
      try
      {
        // The old folder is taken before the dialog opens and is used below both to find the old
        // password file and to find the graphics folder.
        var projectFolder = CurrentProject.GetProjectFolder();
        // The first argument, true, puts the create window in save-as mode, prefilled with the
        // current label and folder.
        var createProjectWindowViewModel = new CreateProjectWindowViewModel(true, LighthouseApplicationSettingsExtensions.GetDefaultProjectsFolder(_applicationSettings), CurrentProject.GetProjectLabel(), projectFolder);

        try
        {            
          // Bypasses help requests while the dialog is open; the finally block restores it even if
          // Show throws.
          LighthouseApplicationSingleton.Instance.BypassHelpRequested = true;
          var createProjectWindow = new CreateProjectWindow {DataContext = createProjectWindowViewModel};
          if (_dialogService?.Show(createProjectWindow) != true)
          {
            return;
          }
        }
        finally
        {
          LighthouseApplicationSingleton.Instance.BypassHelpRequested = false;
        }

        // The password file is looked up as <folder>\<label>_pwds.csv. The new copies use the new
        // folder and label, with a subfolder named after the label added when CreateNewFolder is
        // set.
        var oldProjectPath = Path.Combine(projectFolder, CurrentProject.GetProjectLabel());
        // The full path of the new .brasatec file as the window builds it. It is both the study
        // copy's destination and the path published to ProjectSaveAsEvent.
        var newProjectPath = createProjectWindowViewModel.GetFullProjectPath();
        var newProjectPathedProjectFolder = createProjectWindowViewModel.ProjectFolder;

        if (createProjectWindowViewModel.CreateNewFolder)
        {
          newProjectPathedProjectFolder = Path.Combine(newProjectPathedProjectFolder, createProjectWindowViewModel.ProjectLabel);
        }

        var newProjectLabel = createProjectWindowViewModel.ProjectLabel;
        // The shared prefix for the copied side files. For example, folder "C:\S" with a new
        // folder enabled and label "new" gives "C:\S\new\new", so the database copy becomes
        // "C:\S\new\new_data.db3".
        var newQstBasePath = Path.Combine(newProjectPathedProjectFolder, newProjectLabel);


        var oldStudyPath = CurrentProject.ProjectFilePath;
        if (File.Exists(oldStudyPath))
        {
          // The copy overwrites an existing file. Each of these copies is skipped when its source
          // file does not exist.
          File.Copy(oldStudyPath, newProjectPath,true);
        }

        // The database is copied under the new "<label>_data.db3" name, whatever name
        // GetDatabaseFileName returned for the old one.
        var oldCipPath = CurrentProject.GetDatabaseFileName();
        if (File.Exists(oldCipPath))
        {
          var newCipPath = newQstBasePath + "_data.db3";
          File.Copy(oldCipPath, newCipPath,true);
        }

        var oldPwdPath = oldProjectPath + "_pwds.csv";
        if (File.Exists(oldPwdPath))
        {
          File.Copy(oldPwdPath, newQstBasePath + "_pwds.csv", true);
        }

        // Each CBC, CVA and MaxDiff exercise works out its own design file name. The new path
        // comes from the same method, given the new folder and label.
        for (int i = 0; i < CurrentProject.CbcManager.Count; i++)
        {
          var oldCbcDesignPath = CurrentProject.CbcManager[i].GetDesignFilePath();
          if (File.Exists(oldCbcDesignPath))
          {
            var newCbcDesignPath = CurrentProject.CbcManager[i].GetDesignFilePath(projectFolder: newProjectPathedProjectFolder, projectLabel: newProjectLabel);
            File.Copy(oldCbcDesignPath, newCbcDesignPath, true);
          }
        }

        for (int i = 0; i < CurrentProject.CvaManager.Count; i++)
        {
          var oldCvaDesignPath = CurrentProject.CvaManager[i].GetDesignFilePath();
          if (File.Exists(oldCvaDesignPath))
          {
            var newCvaDesignPath = CurrentProject.CvaManager[i].GetDesignFilePath(projectFolder: newProjectPathedProjectFolder, projectLabel: newProjectLabel);
            File.Copy(oldCvaDesignPath, newCvaDesignPath, true);
          }
        }

        for (int i = 0; i < CurrentProject.MaxDiffManager.Count; i++)
        {
          var oldMaxDiffDesignPath = CurrentProject.MaxDiffManager[i].GetDesignFilePath();
          if (File.Exists(oldMaxDiffDesignPath))
          {
            var newMaxDiffDesignPath = CurrentProject.MaxDiffManager[i].GetDesignFilePath(projectFolder: newProjectPathedProjectFolder, projectLabel: newProjectLabel);
            File.Copy(oldMaxDiffDesignPath, newMaxDiffDesignPath, true);
          }
        }

        var oldGraphicsFolder = Path.Combine(projectFolder, "graphics");
        var newGraphicsFolder = Path.Combine(newProjectPathedProjectFolder, "graphics");
        // If the source has no graphics folder, an empty one is still created so the new study
        // always has a graphics folder.
        if (Directory.Exists(oldGraphicsFolder))
        {
          PathHelpers.CopyFolder(oldGraphicsFolder, newGraphicsFolder, true);
        }
        else
        {
          Directory.CreateDirectory(newGraphicsFolder);
        }

        // This only copies the files. The copy is then opened by the ProjectSaveAsEvent handler,
        // which calls OpenProject with the new path.
        _eventAggregator.GetEvent<ProjectSaveAsEvent>().Publish(newProjectPath);
      }
      catch (Exception exception)
      {
        // Files copied before a failure stay in the new folder, and the copy is not opened because
        // the event is published only at the end.
        _dialogService.Present($"The following error occurred while trying to save project files: {exception.Message}", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
      }
    }

    public DelegateCommand RenameProjectCommand { get; set; }

    private void RenameProjectExecute()
    {
      // Returns null when the trimmed name is valid, otherwise the reason text, which the dialog
      // shows.
      string CanSave(string x)
      {
        // The name is trimmed only for validation. renameStudyDialog.Name is used as it is,
        // further down.
        x = x?.Trim();
        if (!ProjectExtensions.IsValidProjectName(x, out var msg))
        {
          return msg;
        }

        return null;
      }

      // The path is captured before the dialog, so the comparison further down can detect whether
      // the rename moved the study file.
      var originalPath = CurrentProject.ProjectFilePath;

      var renameStudyDialog = new NameSomethingViewModel(CanSave, "Rename Study", null, "The study name must be a unique name.  This name will be used as a prefix on various filenames.", "Study Name", "{char:24:a-zA-Z0-9_}", CurrentProject.GetProjectLabel());

      var renameStudyWindow = new NameSomethingWindow {DataContext = renameStudyDialog};

      if (_dialogService.Show(renameStudyWindow) == true)
      {
        var oldProjectLabel = CurrentProject.GetProjectLabel();
        var newLabel = renameStudyDialog.Name;
        // The study is renamed only when the label actually changed. Because the path is compared
        // afterwards, a rename that changes the file path also updates the recently-used list and
        // the status bar.
        if (oldProjectLabel != newLabel)
        {
          // RenameStudy changes the label and may change CurrentProject.ProjectFilePath. The new
          // path is read back after this call.
          CurrentProject.RenameStudy(oldProjectLabel, newLabel);

          //update our persisted info about last project loaded.
          SaveLastProjectInfo(CurrentProject.ProjectFilePath);
        }
      }

      // This runs even when the dialog was cancelled. In that case the path is unchanged and
      // nothing happens.
      var newPath = CurrentProject.ProjectFilePath;
      if (originalPath != newPath)
      {
        _recentlyUsedMenu.RenameRecentlyUsed(originalPath, newPath);
        UpdateRecentlyUsed();
        UpdateStatusBar(CurrentProject);
      }
    }

    public DelegateCommand ShowProjectNotesCommand { get; }
    private void ShowProjectNotesExecute()
    {
      // The notes editor works on a copy of the notes text. The study is changed and saved only
      // when the dialog returns true.
      var syntaxEditorForm = new SyntaxEditorForm(CurrentProject, _dialogService) { Text = "Project Notes", EditText = CurrentProject.StudyNotes, HtmlToolBar = false, ShowColorOptions = false, HelpContextId = "study-notes" };

      if (_dialogService.Show(syntaxEditorForm) == true)
      {
        // Trailing whitespace is trimmed before saving.
        CurrentProject.StudyNotes = syntaxEditorForm.EditText.TrimEnd();
        StudyFile studyFile = new StudyFile(LighthouseApplicationSingleton.Instance.Version);
        studyFile.Save(CurrentProject.ProjectFilePath, CurrentProject);
      }

      // The form is disposed whether or not the notes were saved. An exception thrown by Show or
      // by the save skips this line.
      syntaxEditorForm.Dispose();
    }

    public DelegateCommand ExportProjectCommand { get; }
    private void ExportProjectExecute()
    {
      var exportProjectViewModel = new ExportProjectWindowViewModel(CurrentProject);
      var exportProjectWindow = new ExportProjectWindow {DataContext = exportProjectViewModel};
      // The dialog result is ignored, and any export is done inside the window itself.
      _dialogService.Show(exportProjectWindow);
    }

    public DelegateCommand LighthouseStudioSettingsCommand { get; set; }

    private void LighthouseStudioSettingsExecute()
    {
      // The settings window edits the same settings object this view model reads, so choices saved
      // there are seen by later reads here.
      var applicationSettingsWindow = new global::BRASATEC.Desktop.Wpf.Lighthouse.Application.Views.ApplicationSettingsWindow{DataContext = new global::BRASATEC.Desktop.Wpf.Lighthouse.Application.ViewModels.ApplicationSettingsViewModel(_applicationSettings)};
      _dialogService.Show(applicationSettingsWindow);
    }

    private void TelemetryNotificationAction(NotificationBannerActionParameters parameters)
    {
      if (parameters.ID == "TelemetryInfo")
      {
        if (parameters.Action == "Share")
        {
          // The settings are reloaded before each change and saved right after, the same Load, Set
          // and Save sequence used for every settings write in this class.
          _applicationSettings.Load();
          _applicationSettings.SetSetting<AllowTelemetryOption>("Application_Settings.TelemetryEnabled", AllowTelemetryOption.Yes);
          _applicationSettings.Save();
          // The TelemetryChangedEvent handler subscribed in MainViewLoadedExecute turns the
          // telemetry client on or off to match the choice.
          _eventAggregator?.GetEvent<TelemetryChangedEvent>().Publish(AllowTelemetryOption.Yes);
        }
        else if (parameters.Action.StartsWith("Don't Share"))
        {
          _applicationSettings.Load();
          _applicationSettings.SetSetting<AllowTelemetryOption>("Application_Settings.TelemetryEnabled", AllowTelemetryOption.No);
          _applicationSettings.Save();
          _eventAggregator?.GetEvent<TelemetryChangedEvent>().Publish(AllowTelemetryOption.No);
        }
        else if (parameters.Action.StartsWith("Constant@MoreInfo")) //Share Info
        {
          // Process.Start with a web address opens it in the default browser.
          Process.Start("https://vendor.example/usagedata");
        }
      }
    }

    public DelegateCommand ExitCommand { get; set; }
    /// <summary>
    /// CloseProject(false) keeps the stored last project so the next start reopens it. The pipe
    /// server and the syntax editor parser service, both started in MainViewLoadedExecute, are
    /// stopped before Shutdown.
    /// </summary>
    private void ExitExecute()
    {
      CloseProject(false);
      _mcpPipeServer.Stop();
      SemanticParserService.Stop();
      System.Windows.Application.Current.Shutdown();
    }

    /// <summary>
    /// Subscribed to the licence manager's UserSigningOut event. The study is closed before
    /// sign-out completes, and the last project path is kept.
    /// </summary>
    private void OnUserSigningOut(object sender, CancelEventArgs args)
    {
      CloseProject(false);
    }

    /// <summary>
    /// async void, because it is an event handler. After sign-out the sign-in window is requested
    /// again, and a successful sign-in reopens the initial study through OnUserSignedIn.
    /// </summary>
    private async void OnUserSignedOut()
    {
      CloseProject(false);
      await RequestSignInAsync();
    }

    private void OnUserSignedIn()
    {
      // Marshalled to the UI thread because the sign-in event may be raised on another thread.
      System.Windows.Application.Current.Dispatcher.Invoke(OpenInitialStudyAfterSignIn);
    }

    /// <summary>
    /// async void wrapper, so the await chain can start from an Action passed to the dispatcher.
    /// </summary>
    private async void OpenInitialStudyAfterSignIn()
    {
      await UpdateLicensesAndOpenInitialStudy();
    }

    private async void HandleLicensingError(string errorMessage)
    {
      // The async lambda runs on the UI thread and its Task is returned by Invoke and awaited
      // here, so the dialog and the sign-out run on the dispatcher.
      await System.Windows.Application.Current.Dispatcher.Invoke(async () =>
      {
        Trace.WriteLine($"{DateTime.Now} Licensing Error encountered: {errorMessage}");

        var message = errorMessage;
        var signOut = false;
        // These messages are matched by their exact text. Sign-in problems and a clock that is out
        // of sync sign the user out; any other licensing error closes the application after the
        // warning.
        if (errorMessage == "Something went wrong with your current sign in.  Please try signing out and signing back in.  If this problem persists, please contact Valletec Software Support.")
        {
          message = "Something went wrong with your current sign in.  Please try signing back in.  If this problem persists, please contact Valletec Software Support.";
          signOut = true;
        }
        else if (errorMessage == "Your sign in has expired.  Please sign in again.")
        {
          signOut = true;
        }
        else if (NetworkTime.IsSystemTimeOutOfSync())
        {
          message = "Your system clock is incorrect. Please update your Date & Time settings and sign in again.";
          signOut = true;
        }

        // The warning is shown before either the sign-out or the exit, so the user sees why the
        // session ends.
        _dialogService.Present(message, "Valletec Software Account", UserInteractionOption.OK, UserInteractionIcon.Warning);

        if (signOut)
        {
          await _licenseManager.SignOutAsync();
        }
        else
        {
          // For any other licensing error the application exits through the same path as the Exit
          // command.
          ExitCommand.Execute();
        }
      });
    }

    /// <summary>
    /// Builds the sign-in window, sets its owner from the dialog service's current window or form,
    /// and hands it to the licence manager.
    /// </summary>
    private async Task RequestSignInAsync()
    {
      var requestSignInWindow = new RequestSignInWindow();
      // The sign-in window needs an owner: a WPF window is set directly, and a WinForms owner is
      // set through its handle. Any other owner type throws.
      if (_dialogService.CurrentWindowOrForm is Window ownerWindow)
      {
        requestSignInWindow.Owner = ownerWindow;
      }
      else if (_dialogService.CurrentWindowOrForm is System.Windows.Forms.Control ownerControl)
      {
        var interopHelper = new WindowInteropHelper(requestSignInWindow);
        // WindowInteropHelper lets a WPF window be owned by a WinForms handle, so it stays above
        // that form.
        interopHelper.Owner = ownerControl.Handle;
      }
      else
      {
        throw new ArgumentException("Invalid owner type passed in.", "CurrentWindowOrForm");
      }

      // Which continuation follows sign-in is decided by the UserSignedInEvent and
      // SignInWindowClosedEvent handlers subscribed in MainViewLoadedExecute.
      await _licenseManager.SignInAsync(requestSignInWindow);
    }

    public DelegateCommand ExploreProjectFolderCommand { get; set; }
    private void ExploreProjectFolderExecute()
    {
      // CanExecute has already made sure a study is open before this runs.
      CurrentProject.GetProjectFolder().OpenFolder();
    }

    public DelegateCommand OpenSurveyManagerCommand { get; }
    private void OpenSurveyManagerExecute()
    {
      // This command and the other one-line study commands below have no CanExecute of their own
      // and act directly on CurrentProject.
      CurrentProject.ShowSurveyManager();
    }

    public DelegateCommand QuestionLibraryCommand { get; }
    private void QuestionLibraryExecute()
    {
      // The busy state is set before the question library window is built.
      UIServices.SetBusyState();
      CurrentProject.ShowQuestionLibraryWindow();
    }

    public DelegateCommand ListsCommand { get; }
    private void ListsExecute()
    {
      try
      {
        // The list manager edits a clone. UpdateFromClone copies the changes back only on OK, so
        // cancelling discards them.
        ILighthouseProject clonedProject = CurrentProject.Clone();

        var listManagerForm = new ListManagerForm();

        listManagerForm.Initialize(clonedProject);

        if (_dialogService.Show(listManagerForm) == true)
        {
          CurrentProject.UpdateFromClone(clonedProject);

          StudyFile studyFile = new StudyFile(LighthouseApplicationSingleton.Instance.Version);
          // The clone's changes are saved to the status bar path, which equals the study's own
          // path. The event then re-verifies and refreshes the menus.
          studyFile.Save(ProjectFilePath, CurrentProject);

          _eventAggregator.GetEvent<ProjectUpdatedEvent>().Publish(this);
        }

        // The cache is refreshed whether the dialog was accepted or not.
        CurrentProject.CalvaVelManager.RefreshCache(default(SymbolTableType));
      }
      catch (OperationCanceledException)
      {
        // Do nothing.
      }
      catch (IgnoredException)
      {
        // Do nothing.
      }
    }

    public DelegateCommand SurveyAccessCommand { get; }
    private void SurveyAccessExecute()
    {
      CurrentProject.ShowSurveyAccessWindow();
    }

    public DelegateCommand SurveySettingsCommand { get; }
    private void SurveySettingsExecute()
    {
      // A null result from the window is treated as false by GetValueOrDefault, so the study is
      // saved only on an explicit true.
      if (CurrentProject.ShowSurveySettingsWindow().GetValueOrDefault())
      {
        StudyFile studyFile = new StudyFile(LighthouseApplicationSingleton.Instance.Version);
        studyFile.Save(ProjectFilePath, CurrentProject);
        _eventAggregator.GetEvent<ProjectUpdatedEvent>().Publish(this);
      }
    }

    public DelegateCommand ExportTextForTranslationCommand { get; }

    private void ExportTextForTranslationExecute()
    {
      try
      {
        // The form starts from the study's current source and target languages. The mapping is
        // saved only on OK.
        var languagesForm = new LanguagesForm(CurrentProject)
        {
          SourceLanguage = CurrentProject.LanguageMapping.Source,
          TargetLanguage = CurrentProject.LanguageMapping.Target
        };

        if (_dialogService.Show(languagesForm) == true)
        {
          CurrentProject.LanguageMapping.Source = languagesForm.SourceLanguage;
          CurrentProject.LanguageMapping.Target = languagesForm.TargetLanguage;
          StudyFile studyFile = new StudyFile(LighthouseApplicationSingleton.Instance.Version);
          studyFile.Save(ProjectFilePath, CurrentProject);
        }
      }
      catch (Exception exception)
      {
        _dialogService.Present($"The following error occurred while exporting text for translation:\n\n{exception.Message}", 
          "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
      }

    }

    public DelegateCommand ImportTranslatedTextCommand { get; }
    private void ImportTranslatedTextExecute()
    {
      // Declared outside the try so the catch can name the file. It stays null if building the
      // dialog fails, and then the message shows an empty name.
      OpenFileDialog openFileDialog= null;
      try
      {
        openFileDialog = new OpenFileDialog
        {
          InitialDirectory = CurrentProject.GetProjectFolder(),
          Title = "Import language file",
          Filter = "Translation Files (*.xlsx;*.xlf;*.xliff;*.csv)|*.xlsx;*.xlf;*.xliff;*.csv|Excel Workbook (*.xlsx)|*.xlsx|Xliff Files (*.xlf;*.xliff)|*.xlf;*.xliff|CSV (Comma Delimited) (*.csv)|*.csv"
        };

        if (_dialogService.Show(openFileDialog) == true)
        {
          var importLanguageReportForm = new ImportLanguageReportForm();
          importLanguageReportForm.Initialize(CurrentProject, openFileDialog.FileName);
          _dialogService.Show(importLanguageReportForm);
        }
      }
      catch (OperationCanceledException)
      {
        // Do nothing.
      }
      catch (IgnoredException)
      {
        // Do nothing.
      }
      catch (Exception exception)
      {
        _dialogService.Present($"The following error occurred while importing '{openFileDialog?.FileName}': {exception.Message}", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
      }
    }

    public DelegateCommand FindAndReplaceCommand { get; }
    private void FindAndReplaceExecute()
    {
      try
      {
        // The study is saved only when the window reports a change with an explicit true.
        if (CurrentProject.ShowFindAndReplaceWindow().GetValueOrDefault())
        {
          StudyFile studyFile = new StudyFile(LighthouseApplicationSingleton.Instance.Version);
          studyFile.Save(ProjectFilePath, CurrentProject);
        }
      }
      catch (Exception exception)
      {
        _dialogService.Present(exception.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
      }
    }

    public DelegateCommand SpellCheckerCommand { get; }
    private void SpellCheckerExecute()
    {
      CurrentProject.ShowSpellChecker();
    }

    public DelegateCommand PreviewCommand { get; }
    private void PreviewExecute()
    {
      try
      {
        // Errors thrown while previewing are shown as a message instead of reaching the caller.
        CurrentProject.ShowPreview(PreviewType.Project);
      }
      catch (Exception exception)
      {
        _dialogService.Present("The following preview error occurred: " + exception.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
      }
    }

    public DelegateCommand TestCommand { get; }
    private void TestExecute()
    {
      try
      {
        // Runs a local test of the survey.
        CurrentProject.RunTestOrPreviewStudy(UploadType.LocalTest, true);
      }
      catch (Exception exception)
      {
        _dialogService.Present("The following test error occurred: " + exception.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
      }
    }

    public DelegateCommand TestWithOptionsCommand { get; }
    private void TestWithOptionsExecute()
    {
      CurrentProject.MenuTestTestSurveyWithOptions(false);
    }

    public DelegateCommand<IInitializeProgress> VerifyCommand { get; }
    /// <summary>
    /// Runs the study check and rebuilds ErrorQueryResults. Licence warnings go first, then either
    /// the sorted results or a single "no errors" note.
    /// </summary>
    private void VerifyExecute(IInitializeProgress initializeProgress)
    {
      // A null initializeProgress means a quiet check: no progress UI, and a token that can never
      // be cancelled.
      IProgress<ProgressUpdate> progress = null;
      // A default CancellationToken can never be cancelled, so a quiet check always runs to the
      // end.
      var cancellationToken = new CancellationToken();

      if (initializeProgress != null)
      {
        // Asks for a cancellable, determinate progress bar. When this view model is the host,
        // CancelCommand can stop the check through the returned token.
        var progressInterfaceResult = initializeProgress.StartInterfaceProgress(true, true);
        progress = progressInterfaceResult.Progress;
        cancellationToken = progressInterfaceResult.CancellationToken;
      }

      // With no study open, the check produces an empty list, which shows only the "no errors"
      // note and the licence warning.
      var errorList = CurrentProject?.StudyVerify(progress, cancellationToken) ?? new ErrorQueryResultList();

      if (initializeProgress != null)
      {
        // EndInterfaceProgress is reached only when StudyVerify returns normally.
        initializeProgress.EndInterfaceProgress();
      }

      // D and T are the long date and long time patterns of the current culture.
      LastErrorCheck = $"Last Updated {DateTime.Now:D} {DateTime.Now:T}";

      ErrorQueryResults.Clear();

      // The licence warning is inserted before the sorted results, so it always comes first in the
      // list.
      if (!_licenseManager.IsLicensed(CurrentProject))
      {
        ErrorQueryResults.Add( new ErrorQueryResult(ErrorQueryResultType.Warning, "This demonstration project is for non-commercial purposes only."));
      }
      else if (_licenseManager.CurrentLicensingMode.IsOneOf(LicensingMode.AcademicResearch, LicensingMode.AcademicLab))
      {
        ErrorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Warning, "This software is licensed for academic, non-commercial use only."));
      }

      if (errorList.Count == 0)
      {
        ErrorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Note, @"No errors or warnings were found in the project."));
      }
      else
      {
        // Sort orders the results in place using ErrorQueryResult's own ordering.
        errorList.Sort();
        for (var i = 0; i < errorList.Count; i++)
        {
            ErrorQueryResults.Add(errorList[i]);
        }
      }

      // The collection object is the same one, so this raise only makes bindings on the property
      // itself read it again.
      RaisePropertyChanged(nameof(ErrorQueryResults));

      // The error-check panel is requested when the user asked for the check with progress, or
      // automatically when a Fatal or Serious result exists.
      if (initializeProgress != null || errorList.Any(x => x.Type.IsOneOf(ErrorQueryResultType.Fatal, ErrorQueryResultType.Serious)))
      {
        _eventAggregator.GetEvent<ProjectErrorCheckRequestedEvent>().Publish();
      }
    }

    public DelegateCommand TestGenerateDataCommand { get; }
    private void TestGenerateDataExecute()
    {
      try
      {
        // The script cache is built for the data generator's symbol table before the generator
        // runs.
        CurrentProject.CalvaVelManager.RefreshCache(SymbolTableType.DataGenerator);
        CurrentProject.MenuTestGenerateData(false);
      }
      catch (Exception exception)
      {
        _dialogService.Present("The following error occurred while generating data: " + exception.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
      }
    }

    public DelegateCommand TestAdminModuleCommand { get; }
    private void TestAdminModuleExecute()
    {
      CurrentProject.MenuTestAdminModule(false);
    }

    public DelegateCommand TestDownloadDataCommand { get; }
    private void TestDownloadDataExecute()
    {
      try
      {
        // The data manager's symbol table is refreshed before downloading, and a cancel from the
        // download is silently ignored.
        CurrentProject.CalvaVelManager.RefreshCache(SymbolTableType.DataManager);
        CurrentProject.MenuTestDownloadData();
      }
      catch (OperationCanceledException)
      {
        // Do nothing.
      }
      catch (IgnoredException)
      {
        // Do nothing
      }
    }

    public DelegateCommand TestResetDataCommand { get; }
    private void TestResetDataExecute()
    {
      CurrentProject.MenuTestReset();
    }

    public DelegateCommand PublishCommand { get; }

    private void PublishExecute()
    {
      try
      {
        UIServices.SetBusyState();

        // The self-hosted account list is loaded from its store, edited by the form, and written
        // back afterwards.
        var remoteAccountList = new SelfHostedSurveyConnectionInfoList(null);
        remoteAccountList.Load();

        var webUploadForm = new WebUploadForm();
        // The last argument is false here and true in the manual-upload path. The same form is
        // used for both.
        webUploadForm.Initialize(CurrentProject, remoteAccountList, false);

        // The dialog result is not checked: the server settings and accounts are copied back and
        // saved even when the dialog is cancelled.
        _dialogService.Show(webUploadForm);

        CurrentProject.ServerSettings = webUploadForm.ServerSettings;
        remoteAccountList.CopyFrom(webUploadForm.RemoteAccountList);
        remoteAccountList.Save();

        var studyFile = new StudyFile(LighthouseApplicationSingleton.Instance.Version);
        studyFile.Save(ProjectFilePath, CurrentProject);
      }
      catch (OperationCanceledException)
      {
        // Do nothing.
      }
      catch (IgnoredException)
      {
        // Do nothing.
      }
      catch (Exception exception)
      {
        _dialogService.Present($"Upload Data failed.\n\n{exception.Message}", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
      }
      finally
      {
        // Published on every exit path, so the project is re-verified and the menus refreshed even
        // after an error.
        _eventAggregator.GetEvent<ProjectUpdatedEvent>().Publish(this);
      }
    }

    public DelegateCommand<string> OrderSampleCommand { get; }
    private void OrderSampleExecute(string source)
    {
      const string sampleRequestUrl = @"https://vendor.example/survey-sample/sample-request?utm_campaign=24117330-Sample%20Requests&utm_source=lighthouse&utm_medium=product&utm_content=XXX";
      // The XXX marker at the end of the address is replaced with the command parameter. Replace
      // returns a new string, which is the one opened.
      sampleRequestUrl.Replace("XXX", source).OpenUrl();
    }

    public DelegateCommand<IInitializeProgress> PrepareForManualUploadCommand { get; }
    /// <summary>
    /// async void: an exception not caught here reaches the dispatcher, because this method has
    /// only a finally block.
    /// </summary>
    private async void PrepareForManualUploadExecute(IInitializeProgress initializeProgress)
    {
      try
      {
        // The caller must pass a non-null progress host. Progress spans only the check, not the
        // upload dialog or the folder build that follow.
        var progressInterfaceResult = initializeProgress.StartInterfaceProgress(true, true);
        var errorList = CurrentProject.StudyVerify(progressInterfaceResult.Progress, progressInterfaceResult.CancellationToken);
        initializeProgress.EndInterfaceProgress();

        // Errors block the upload. Warnings are only confirmed, and a "No" answer re-runs the
        // check so the list shows them.
        if (errorList.GetErrorCount() > 0)
        {
          _dialogService.Present("Unable to upload due to errors in the project. Please fix the errors and try again.", "Project errors", UserInteractionOption.OK, UserInteractionIcon.Warning);
          VerifyCommand.Execute(null);
          return;
        }
        if (errorList.GetWarningCount() > 0)
        {
          if (_dialogService.Present("There are warnings in the project. Would you like to continue?", "Project warnings", UserInteractionOption.YesNo, UserInteractionIcon.Warning) == UserInteractionResult.No)
          {
            VerifyCommand.Execute(null);
            return;
          }
        }

        var remoteAccountList = new SelfHostedSurveyConnectionInfoList(null);
        remoteAccountList.Load();

        var webUploadForm = new WebUploadForm();
        webUploadForm.Initialize(CurrentProject, remoteAccountList, true);
        // The dialog result is kept to decide whether the folder is built. The settings and
        // accounts are copied back whatever it is.
        var lOkay = _dialogService.Show(webUploadForm);
        CurrentProject.ServerSettings = webUploadForm.ServerSettings;
        remoteAccountList.CopyFrom(webUploadForm.RemoteAccountList);
        remoteAccountList.Save();

        var studyFile = new StudyFile(LighthouseApplicationSingleton.Instance.Version);
        studyFile.Save(ProjectFilePath, CurrentProject);

        // The accounts and settings are saved even on cancel; the upload folder is built only when
        // the dialog returned true.
        if (lOkay == true)
        {
          // The upload folder is a "Web Upload" subfolder of the project folder.
          var studyFolder = Path.Combine(CurrentProject.GetProjectFolder(false), "Web Upload");
          var oldWebPath = studyFolder;
          // "{0}" is filled in by CreateWebUploadFolderAsync with the folder and the exception
          // message.
          var message = "Prepare for Manual Upload failed." + Environment.NewLine + "{0}";
          // The boolean result is not used. Every outcome is already reported to the user by
          // CreateWebUploadFolderAsync.
          await CreateWebUploadFolderAsync(oldWebPath,
                                           "The web upload folder\n\n{0}\n\nalready exists. Would you like to overwrite it?\r\n(All files in this folder and its subfolders will be deleted.)",
                                           "The web upload folder\n\n{0}\n\nhas been created.\n\nNOTE: It is essential that after manually uploading your files you log into the Admin Module and click on \"Apply Changes\".",
                                           "Prepare for Manual Upload has been canceled.",
                                           message,
                                           "Prepare for Manual Upload",
                                           webUploadForm.ObfuscateQst,
                                           remoteAccountList);
        }
      }
      finally
      {
        _eventAggregator.GetEvent<ProjectUpdatedEvent>().Publish(this);
      }
    }

    public DelegateCommand<IInitializeProgress> FieldGenerateDataCommand { get; }

    /// <summary>
    /// Uses the same gate as manual upload: errors block, and warnings need a Yes. The cache is
    /// refreshed for the data generator just before its form opens.
    /// </summary>
    private void FieldGenerateDataExecute(IInitializeProgress initializeProgress)
    {
      try
      {
        var progressInterfaceResult = initializeProgress.StartInterfaceProgress(true, true);
        var errorList = CurrentProject.StudyVerify(progressInterfaceResult.Progress, progressInterfaceResult.CancellationToken);
        initializeProgress.EndInterfaceProgress();

        if (errorList.GetErrorCount() > 0)
        {
          _dialogService.Present("Unable to generate data due to errors in the project. Please fix the errors and try again.", "Project errors", UserInteractionOption.OK, UserInteractionIcon.Warning);
          VerifyCommand.Execute(null);
          return;
        }
        if (errorList.GetWarningCount() > 0)
        {
          if (_dialogService.Present("There are warnings in the project. Would you like to continue?", "Project warnings", UserInteractionOption.YesNo, UserInteractionIcon.Warning) == UserInteractionResult.No)
          {
            VerifyCommand.Execute(null);
            return;
          }
        }

        CurrentProject.CalvaVelManager.RefreshCache(SymbolTableType.DataGenerator);
        var dataGeneratorForm = new DataGeneratorForm();
        // The second argument, true, distinguishes this field run from the test-menu generator,
        // which calls MenuTestGenerateData(false).
        dataGeneratorForm.Initialize(CurrentProject, true);
        _dialogService.Show(dataGeneratorForm);
        // The generator settings are copied back and saved whatever the dialog returned.
        CurrentProject.DataGeneratorSettings = dataGeneratorForm.Settings;
        StudyFile studyFile = new StudyFile(LighthouseApplicationSingleton.Instance.Version);
        studyFile.Save(ProjectFilePath, CurrentProject);
      }
      catch (OperationCanceledException)
      {
        // Do nothing.
      }
      catch (IgnoredException)
      {
        // Do nothing
      }
      catch (Exception exception)
      {
        _dialogService.Present("The following error occurred while generating data: " + exception.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
      }
    }

    public DelegateCommand FieldAdminModuleCommand { get; }

    private void FieldAdminModuleExecute()
    {
      // The window starts from the stored admin module address. On OK the edited address is saved
      // and then opened.
      var linkViewModel =new AdminModuleLinkViewModel(CurrentProject.ServerSettings.AdminModuleURL);
      var linkWindow = new AdminModuleLinkWindow {DataContext = linkViewModel};

      if (_dialogService.Show(linkWindow) == true)
      {
        CurrentProject.ServerSettings.AdminModuleURL = linkViewModel.AdminModuleLink;
        StudyFile studyFile = new StudyFile(LighthouseApplicationSingleton.Instance.Version);
        studyFile.Save(ProjectFilePath, CurrentProject);
        CurrentProject.AutoOpenAdminModule(linkViewModel.AdminModuleLink);
      }
    }

    public DelegateCommand CapiInformationCommand { get; }
    private void CapiInformationExecute()
    {
      "https://vendor.example/offline-surveys".OpenUrl();
    }

    public DelegateCommand CreatePaperAndPencilInterviewsCommand { get; }

    private void CreatePaperAndPencilInterviewsExecute()
    {
      CurrentProject.CreatePaperAndPencilInterviews();
    }

    public DelegateCommand CreateAccumulatedDataTemplateFileCommand { get; }

    private void CreateAccumulatedDataTemplateFileExecute()
    {
      CurrentProject.CreateAccumulatedDataTemplateFile();
    }

    public DelegateCommand AccumulatePaperAndPencilDataCommand { get; }
    private void AccumulatePaperAndPencilDataExecute()
    {
      CurrentProject.ShowDataManager(3);
    }

    public DelegateCommand FieldDownloadDataCommand { get; }
    private void FieldDownloadDataExecute()
    {
      CurrentProject.ShowDataManager(0);
    }

    public DelegateCommand DataManagementCommand { get; }
    private void DataManagementExecute()
    {
      CurrentProject.ShowDataManager(-1);
    }

    public DelegateCommand FiltersCommand { get; }
    private void FiltersExecute()
    {
      try
      {
        // A study with no respondent rows is rejected before cloning. The message is shown by the
        // generic catch below.
        if (CurrentProject.DataManager.RowCount == 0)
        {
          // A study with rows but a failing filter form reaches the same generic catch, so every
          // error here ends in a message box.
          throw new Exception("There is no respondent data to analyze. Please accumulate respondent data.");
        }

        ILighthouseProject clonedProject = CurrentProject.Clone();
        // The cache is refreshed on the open study, not on the clone, before the form is
        // initialised with the clone.
        CurrentProject.CalvaVelManager.RefreshCache(SymbolTableType.DataManager);

        var filtersForm = new FiltersForm();

        filtersForm.Initialize(clonedProject);

        if (_dialogService.Show(filtersForm) == true)
        {
          CurrentProject.UpdateFromClone(clonedProject);

          StudyFile studyFile = new StudyFile(LighthouseApplicationSingleton.Instance.Version);
          studyFile.Save(ProjectFilePath, CurrentProject);
        }        
      }
      catch (OperationCanceledException)
      {
      }
      catch (IgnoredException)
      {
      }
      catch (Exception exception)
      {
        _dialogService.Present(exception.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
      }
    }

    public DelegateCommand SegmentsAndWeightsCommand { get; }
    /// <summary>
    /// async void command handler. Exceptions are caught inside, and the form is disposed in the
    /// finally.
    /// </summary>
    private async void SegmentsAndWeightsExecute()
    {
      SegmentsAndWeightsForm oForm = null;
      try
      {
        // The cache is refreshed before the data check, so HasData and HasError reflect the
        // refreshed state.
        CurrentProject.CalvaVelManager.RefreshCache(SymbolTableType.DataManager);
        if (!CurrentProject.DataManager.HasData)
        {
          throw new Exception("There is no respondent data to analyze. Please accumulate respondent data.");
        }
        // A pending data manager error is shown and cleared, and the method goes on to open the
        // form.
        if (CurrentProject.DataManager.HasError)
        {
          _dialogService.Present(CurrentProject.DataManager.LastError, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
          CurrentProject.DataManager.ClearLastError();
        }

        // colOriginals keeps the unmodified segment objects that mirror the database. The form
        // edits clones, so both versions exist when the changes are applied.
        List<SegmentVariable> colOriginals = new List<SegmentVariable>();
        // The form gets a clone of the filter manager, and on OK that clone replaces the study's.
        oForm = new SegmentsAndWeightsForm(CurrentProject) {FilterManager = CurrentProject.FilterManager.Clone(), Segments = new List<SegmentVariable>(), Database = CurrentProject.DataManager};
        foreach (SegmentVariable col in CurrentProject.DataManager.SegmentVariables)
        {
          colOriginals.Add(col);
          oForm.Segments.Add((SegmentVariable)col.Clone());
        }

        if (_dialogService.Show(oForm) == true)
        {
          CurrentProject.FilterManager = oForm.FilterManager;

          StudyFile studyFile = new StudyFile(LighthouseApplicationSingleton.Instance.Version);
          // The study file is saved before the column changes, so the filter changes are kept even
          // if a column update fails later.
          studyFile.Save(ProjectFilePath, CurrentProject);

          // Segments with column_id 0 are new (not yet in the database) and are kept out of the
          // key lookup. Originals whose id is missing from the form are deleted, in reverse id
          // order.
          Dictionary<long, SegmentVariable> dctFormCols = oForm.Segments.Where(s => (long)s.ExtendedProperties["column_id"] != 0).ToDictionary(s => (long)s.ExtendedProperties["column_id"]);
          // ToDictionary throws if two original segments share a column_id. For example, originals
          // {1,2,3} and form ids {3} leave 1 and 2, which Reverse deletes as 2 then 1.
          SortedDictionary<long, SegmentVariable> oOriginals = new SortedDictionary<long, SegmentVariable>(colOriginals.ToDictionary(c => (long)c.ExtendedProperties["column_id"]));
          CurrentProject.DataManager.BeginTransaction();
          // ConfigureAwait(true) brings each continuation back to the UI thread, where the
          // error dialog and the form's disposal below must run.
          await CurrentProject.DataManager.DeleteColumnsAsync(oOriginals.Except(dctFormCols, new SegmentVariableKeyValuePairComparer()).Reverse().Select(pair => pair.Value.Name)).ConfigureAwait(true);
          CurrentProject.DataManager.CommitTransaction();
          if (CurrentProject.DataManager.HasError)
          {
            throw new Exception(CurrentProject.DataManager.LastError);
          }

          // Each segment runs in its own transaction. An existing id is updated and an id of 0 or
          // an unknown id is added. The first error stops the loop, and earlier segments stay
          // committed.
          foreach (SegmentVariable col in oForm.Segments)
          {
            CurrentProject.DataManager.BeginTransaction();
            if (oOriginals.TryGetValue((long)col.ExtendedProperties["column_id"], out SegmentVariable oSVar))
            {
              await CurrentProject.DataManager.UpdateSegmentVariableAsync(oSVar, col).ConfigureAwait(true);
            }
            else
            {
              await CurrentProject.DataManager.AddSegmentVariableAsync(col).ConfigureAwait(true);
            }

            CurrentProject.DataManager.CommitTransaction();
            if (CurrentProject.DataManager.HasError)
            {
              throw new Exception(CurrentProject.DataManager.LastError);
            }
          }
        }
      }
      catch (OperationCanceledException)
      {
      }
      catch (IgnoredException)
      {
      }
      catch (Exception exception)
      {
        _dialogService.Present(exception.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
      }
      finally
      {
        // Runs on every exit path, including cancels and the early data check.
        oForm?.Dispose();        
      }
    }

    public DelegateCommand AnalysisManagerCommand { get; }
    private void AnalysisManagerExecute()
    {
      try
      { 
        UIServices.SetBusyState();

        CurrentProject.CalvaVelManager.RefreshCache(SymbolTableType.DataManager);

        // The names are read before the data check, so the exercise list is available for the
        // limit loop below.
        var exerciseNames = CurrentProject.GetAllExerciseNames();

        if (!CurrentProject.DataManager.HasData)
        {
          _dialogService.Present("Before you can open the Analysis Manager, you must first accumulate data by using the \"Get Data\" option under the Field menu.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
          return;
        }

        // The loop stops at the first exercise that exceeds its limit. The window receives true
        // only when a limit is exceeded without the data limit itself being exceeded.
        bool bExceedsLimit = false;
        bool bDataLimitExceeded = false;

        foreach (string exerciseName in exerciseNames)
        {
          var exerciseBase = CurrentProject.GetExerciseByName(exerciseName);
          // With exercises [CBC, MaxDiff], a CBC over its limit stops the loop and MaxDiff is
          // never checked. If none is over, both flags come from the last exercise. An empty study
          // leaves both false.
          _licenseManager.CheckDataAndLimitsByExerciseType(CurrentProject, exerciseBase.ExerciseType, out bExceedsLimit, out bDataLimitExceeded);
          if (bExceedsLimit)
          {
            break;
          }
        }
        var analysisManagerWindowViewModel = new global::LighthouseStudio.Core.ViewModels.AnalysisManagerWindowViewModel(CurrentProject, bExceedsLimit && !bDataLimitExceeded);

        try
        {          
          LighthouseApplicationSingleton.Instance.BypassHelpRequested = true;
          var analysisManagerWindow = new AnalysisManagerWindow {DataContext = analysisManagerWindowViewModel};
          _dialogService.Show(analysisManagerWindow);
        }
        finally
        {
          LighthouseApplicationSingleton.Instance.BypassHelpRequested = false;
        }

        // The study is saved after the window closes, whatever happened inside it.
        StudyFile studyFile = new StudyFile(LighthouseApplicationSingleton.Instance.Version);
        studyFile.Save(ProjectFilePath, CurrentProject);
      }
      catch (OperationCanceledException)
      {
      }
      catch (IgnoredException)
      {
      }
      catch (TargetInvocationException tie)
      {
        Trace.WriteLine($@"UNHANDLED EXCEPTION: {tie}");
        // The inner exception's message is shown, since the outer exception only wraps the real
        // failure.
        _dialogService.Present("An error occurred in the analysis manager: " + tie.InnerException.Message,
          "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
      }
      catch (Exception exception)
      {
        Trace.WriteLine($@"UNHANDLED EXCEPTION: {exception}");
        _dialogService.Present("An error occurred in the analysis manager: " + exception.Message,
          "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
      }
      finally
      {
        // Also resets the flag on the early return and on the exception paths, not only after the
        // window.
        LighthouseApplicationSingleton.Instance.BypassHelpRequested = false;
      }
    }

    public DelegateCommand SimulatorCommand { get; }

    private void SimulatorExecute()
    {
      CurrentProject.ShowChoiceSimulator();
    }

    public DelegateCommand MaxDiffSimulatorCommand { get; }
    private void MaxDiffSimulatorExecute()
    {
      CurrentProject.ShowMaxDiffSimulator();
    }

    public DelegateCommand OnlineSimulatorCommand { get; }

    private void OnlineSimulatorExecute()
    {
      "http://app.vendor.example".OpenUrl();
    }

    public DelegateCommand HelpPdfCommand { get; set; }

    private void HelpPdfExecute()
    {
      // Opens "<application folder>\HelpReadme\LighthouseStudioManual.pdf" with the file's default
      // program.
      Path.Combine(LighthouseApplicationSingleton.Instance.GetApplicationFolder(),"HelpReadme", "LighthouseStudioManual.pdf").OpenFile();
    }
    
    public DelegateCommand WhatsNewCommand { get; set; }

    private void WhatsNewExecute()
    {
      ShowWhatsNewWindow();
    }

    /// <summary>
    /// Shared by the menu command and the "Show" action of the what's-new banner.
    /// </summary>
    private void ShowWhatsNewWindow()
    {
      var whatsNewViewModel = new WhatsNewViewModel();
      var whatsNewWindow = new WhatsNewWindow {DataContext =  whatsNewViewModel};
      _dialogService.Show(whatsNewWindow);
    }

    public DelegateCommand CheckForNewerVersionCommand { get; set; }

    private void CheckForNewerVersionExecute()
    {
      CheckForNewerVersion(showDialog: true);
    }

    private void CheckForNewerVersion(bool showDialog)
    {
      ApiResponse<VersionCheckResponse> response;

      // The settings window (BRASATEC.Desktop.Wpf.Lighthouse.Application's) stores Disable, OncePerInstall or OncePerWindowsSession (BRASATEC's
      // unused twin: CheckPopup or CheckBar); any choice but Disable checks at start (the once
      // choices only as their names say), and only CheckPopup shows the window. When the key is
      // missing, Disable is used. A manual check (showDialog) runs even when automatic checks are
      // disabled.
      VersionCheckOptions setting = _applicationSettings.GetSetting("Application_Settings.AutoCheckForUpdates", VersionCheckOptions.Disable);
      // Once per install: not again for the version last checked; once per Windows session: not
      // again since the machine last started.
      if (!showDialog && setting == VersionCheckOptions.OncePerInstall)
      {
        // For example, if the stored version equals the running one, this returns before any
        // network call. Otherwise the version is recorded now, before the check, so a failed check
        // still counts as done.
        var installed = LighthouseApplicationSingleton.Instance.Version.ToString();
        if (_applicationSettings.GetSetting("Application_Settings.UpdateCheckedVersion", "") == installed)
          return;
        _applicationSettings.Load();
        _applicationSettings.SetSetting("Application_Settings.UpdateCheckedVersion", installed);
        _applicationSettings.Save();
      }
      else if (!showDialog && setting == VersionCheckOptions.OncePerWindowsSession)
      {
        // TickCount is an int of milliseconds that turns negative after about 24.9 days; the
        // unchecked uint cast reads it as 0 to about 49.7 days of uptime. For an uptime of two
        // hours, machineStarted is now minus two hours.
        var machineStarted = DateTime.UtcNow.AddMilliseconds(-unchecked((uint)Environment.TickCount)).Ticks;
        // For example, a stored check one hour ago is later than a machine start two hours ago, so
        // nothing is checked again in this session.
        if (_applicationSettings.GetSetting("Application_Settings.UpdateCheckedAt", 0L) > machineStarted)
          return;
        _applicationSettings.Load();
        _applicationSettings.SetSetting("Application_Settings.UpdateCheckedAt", DateTime.UtcNow.Ticks);
        _applicationSettings.Save();
      }
      if (showDialog || setting != VersionCheckOptions.Disable)
      {
        // The service address comes from the application configuration's appSettings, and a new
        // HttpClient is made for each check.
        var baseUrl = System.Configuration.ConfigurationManager.AppSettings["VersionCheckerBaseUrl"];
        VersionCheckerClient client = new VersionCheckerClient(new HttpClient { BaseAddress = new Uri(baseUrl) });

        var version = LighthouseApplicationSingleton.Instance.Version;
        // Blocks the calling thread until the HTTP check completes; at startup this runs on the UI
        // thread before the banners are requested.
        response = client.CheckForUpdateAsync("LIGHTHOUSE", version).GetAwaiter().GetResult();

        // A failed request is reported only for a manual check. The automatic start-up check stays
        // silent.
        if (response.Successful == false)
        {
          if (showDialog)
          {
            string message = "The update check could not retrieve any update information. You may not be connected to the Internet.";
            if (!string.IsNullOrEmpty(response.Message))
            {
              message += "\nMore info:\n" + response.Message.Replace("LIGHTHOUSE", "Lighthouse Studio");
            }

            _dialogService.Present(message, "Update Check", UserInteractionOption.OK, UserInteractionIcon.Warning);
          }
        }
        else
        {
          if (response.Model == null || response.Model.Update == null)
          {
            // A build whose version has a suffix stays silent when no update information is
            // returned during the automatic check; a build with no suffix, or a check the user
            // asked for, shows the message.
            if (string.IsNullOrEmpty(version.GetSuffix()) || showDialog)
            {
              string message = "We didn't find any update information.";
              if (!string.IsNullOrEmpty(response.Message))
              {
                message += "\nMore info:\n" + response.Message.Replace("LIGHTHOUSE", "Lighthouse Studio");
              }

              _dialogService.Present(message, "Update Check", UserInteractionOption.OK, UserInteractionIcon.Warning);
            }
          }
          else if (response.Model.Latest.Version > version || response.Model.Update.Version > version)
          {
            // A manual check and CheckPopup show the update window; CheckBar shows a banner.
            if (showDialog || setting == VersionCheckOptions.CheckPopup)
            {
              // Offer user option to upgrade or go to history page for more information. The
              // window's own check option (new versions, updates only, none) is none of the
              // choices the settings store, so it is hidden and not saved.
              VersionUpdateForm form = new VersionUpdateForm { ShowStartupOption = false };
              // The window gets the full response model, with Latest as its option, and the third
              // argument is false.
              form.Initialize(response.Model, VersionCheckOptions.Latest, false);
              _dialogService.Show(form);
            }
            else
            {
              // The banner is not published directly; it is queued as a handler for the banner
              // request that MainViewLoadedExecute publishes after this call, so it appears
              // together with the other startup banners.
              _eventAggregator?.GetEvent<RequestNotificationBannersEvent>().Subscribe(()=> 
              {
                var notification = new NotificationBannerInfo
                {
                  ID = "VersionUpdate",
                  MainMessage = $"Version {response.Model.Latest.Version} now available",
                  Type = NotificationBannerType.Information,
                  ShowMoreInfo = true,
                  MoreInfoTooltip =
                    "Click 'Learn More' to read the version history online, or 'Disable Updates' to stop further checks. They can be re-enabled under File | Preferences.",
                  Options = new[]
                  { 
                    new NotificationBannerAction { IsCallToAction = true, Text = "Learn More" },
                    new NotificationBannerAction { IsCallToAction = true, Text = "Disable Updates" }
                  }
                };

                _eventAggregator?.GetEvent<PublishNotificationBannerEvent>().Publish(notification);
              });

              // This handler and the one above capture the response, so "Learn More" opens the
              // history link of this particular check. Each call with showDialog false adds both
              // subscriptions again.
              _eventAggregator.GetEvent<NotificationBannerActionEvent>().Subscribe((parameters) =>
              {
                if (parameters.ID == "VersionUpdate")
                {
                  if (parameters.Action == "Learn More")
                  {
                    // The history link is the one from this check's response, captured by the
                    // closure.
                    Process.Start(response.Model.HistoryLink);
                  }
                  else if (parameters.Action == "Disable Updates")
                  {
                    _applicationSettings.Load();
                    // Stored as the int value of Disable. The read above gets it back with
                    // GetSetting and an enum default.
                    _applicationSettings.SetSetting("Application_Settings.AutoCheckForUpdates", (int)VersionCheckOptions.Disable);
                    _applicationSettings.Save();
                  }
                }
              });

            }
          }
          else if(showDialog)
          {
            // Shown only for a manual check. At start-up an up-to-date version produces no
            // message.
            _dialogService.Present($"Your software is up to date.", "Update Check", UserInteractionOption.OK, UserInteractionIcon.Warning);
          }
        }
      }
    }

    public DelegateCommand GettingStartedTourCommand { get; set; }

    private void GettingStartedTourExecute()
    {
      // Each tutorial command opens a single help topic page by its file name.
      HelpProvider.ShowHelpTopic("getting-started-lighthouse-studio.htm");
    }

    public DelegateCommand TutorialAcaCommand { get; }

    private void TutorialAcaExecute()
    {
      HelpProvider.ShowHelpTopic("aca-tutorial.htm");
    }

    public DelegateCommand TutorialAcbcCommand { get; }

    private void TutorialAcbcExecute()
    {
      HelpProvider.ShowHelpTopic("acbc-tutorial-beaches.htm");
    }

    public DelegateCommand TutorialCbcCommand { get; }

    private void TutorialCbcExecute()
    {
      HelpProvider.ShowHelpTopic("cbc-tutorial.htm");
    }

    public DelegateCommand TutorialCvaCommand { get; }

    private void TutorialCvaExecute()
    {
      HelpProvider.ShowHelpTopic("cva-tutorial.htm");
    }

    public DelegateCommand TutorialMaxDiffCommand { get; }
    private void TutorialMaxDiffExecute()
    {
      HelpProvider.ShowHelpTopic("maxdiff-tutorial.htm");
    }

    public DelegateCommand SampleGeneralCommand { get; }
    private void SampleGeneralExecute()
    {
      OpenProject(Path.Combine(_userSamplesFolder, "General Interviewing", "general.brasatec"));
    }

    public DelegateCommand SampleAcaCommand { get; }
    private void SampleAcaExecute()
    {
      OpenProject(Path.Combine(_userSamplesFolder, "ACA", "aca.brasatec"));
    }

    public DelegateCommand SampleAcbcCommand { get; }
    private void SampleAcbcExecute()
    {
      OpenProject(Path.Combine(_userSamplesFolder, "ACBC", "acbc.brasatec"));
    }

    public DelegateCommand SampleCbcCommand { get; }
    private void SampleCbcExecute()
    {
      OpenProject(Path.Combine(_userSamplesFolder, "CBC", "cbc.brasatec"));
    }

    public DelegateCommand SampleCvaCommand { get; }
    private void SampleCvaExecute()
    {
      OpenProject(Path.Combine(_userSamplesFolder, "CVA", "cva.brasatec"));
    }

    public DelegateCommand SampleMaxDiffCommand { get; }
    private void SampleMaxDiffExecute()
    {
      OpenProject(Path.Combine(_userSamplesFolder, "MaxDiff", "mxd.brasatec"));
    }

    public DelegateCommand SampleKdaCommand { get; }
    private void SampleKdaExecute()
    {
      OpenProject(Path.Combine(_userSamplesFolder, "KDA", "kda.brasatec"));
    }

    public DelegateCommand ResetSampleSurveysCommand { get; set; }

    private void ResetSampleSurveysExecute()
    {
      string msg = $"Are you sure you want to reset all sample studies?  Any changes made to the sample studies will be lost.";
      // Any answer other than an explicit No continues. The study is closed first so that no
      // sample files are held open while the folder is deleted.
      if (_dialogService.Present(msg, "Lighthouse Studio", UserInteractionOption.YesNo) == UserInteractionResult.No)
      {
        return;
      }

      // The last project path is kept, so a sample that was open is reopened at the next start
      // once it has been restored.
      CloseProject(false);

      try
      {
        // A failed delete is turned into an exception, so the samples are not copied over a partly
        // deleted folder.
        if (!PathHelpers.TryDeleteDirectory(_userSamplesFolder, true))
        {
          throw new Exception($"Directory '{_userSamplesFolder}' could not be deleted.");
        }

        // The samples folder was just deleted, so the copy restores every file from the installed
        // samples.
        CopySamplesToUserDocumentsFolder();
      }
      catch (Exception e)
      {
        string message = "Sample studies could not be reset: " + e.Message;
        _dialogService.Present(message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
      }
    }

    public DelegateCommand AcademicUseRestrictionCommand { get; set; }

    private void AcademicUseRestrictionExecute()
    {
      // Shows a fixed explanation of the academic licence terms.
      _dialogService.Present("Use of this software and service is restricted to non-commercial academic use (school-sponsored field study programs are allowed). Students using this software/service must be enrolled in the accredited academic institution to which the software/service is licensed at the time of use.  Faculty of the licensed institution may use the software/service for non-commercial academic research projects subject to the license limitations.",
        "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
    }

    public DelegateCommand AboutLighthouseCommand { get; }
    
    private void AboutLighthouseExecute()
    {
      var aboutWindow = new AboutWindow();
      _dialogService.Show(aboutWindow);
    }

    /// <summary>
    /// Shared by the demo information message and the contact command.
    /// </summary>
    static readonly string _contactUsMessage =
      "Contact Valletec Software to purchase a subscription:\n\n\t+1 555 0100\n\tsupport@vendor.example";

    public DelegateCommand ShowDemoInformationCommand { get; set; }
    private void ShowDemoInformationExecute()
    {     
      // The demo respondent limit is written into the message as the fixed value 10.
      string message = string.Format("The demo version of Lighthouse Studio has all of the features of the full version but has the following limitations:\n\n• A maximum of {0} respondent data records are allowed.\n\n• Respondents will see a 'Demo Version' message in the survey header and footer.\n\n• MaxDiff and CBC designs are limited.\n\n{1}", 10, _contactUsMessage);

      _dialogService.Present(message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
    }

    public DelegateCommand ShowContactUsCommand { get; set; }

    private void ShowContactUsExecute()
    {
      _dialogService.Present(_contactUsMessage, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
    }

    public DelegateCommand<IMainView> MainViewLoadedCommand { get; set; }

    /// <summary>
    /// async void handler for the view's loaded command. Start-up steps run in order; failures in
    /// the first group are reported and start-up goes on, while a failure in the licensing group
    /// exits the application.
    /// </summary>
    private async void MainViewLoadedExecute(IMainView mainView)
    {
      // Runs only once even if the view raises Loaded again, so the subscriptions below are never
      // added twice.
      if (!_mainViewLoaded)
      {
        _mainViewLoaded = true;
        // The pipe server starts once here and is stopped in ExitExecute.
        _mcpPipeServer.Start();

        InitializationBusy = true;
        InitializationProgress = "Initializing...";

        // Each save-as opens the copied study through OpenProject.
        _eventAggregator.GetEvent<ProjectSaveAsEvent>().Subscribe(newStudyName => OpenProject(newStudyName));
        // A second ProjectClosedEvent handler, next to the constructor's. It saves the window
        // layout through the captured view while a study is still current, and refreshes the
        // status bar.
        _eventAggregator.GetEvent<ProjectClosedEvent>().Subscribe(_ =>
        {
          UpdateStatusBar();
          if (CurrentProject != null)
          {
            mainView.SaveLayout(_applicationSettings);
          }
        });

        try
        {
          // Started before anything that can open a syntax editor. ExitExecute stops it.
          ActiproSoftware.SyntaxEditor.SemanticParserService.Start();

          InstallProbeCheck();

          // Runs before the Load below, so a settings file just copied from the legacy location is
          // the one read.
          ZaldeViaToLighthouse();

          _applicationSettings.Load();
          ActiproLicenseProvider.AddHintAssemblyName(System.Windows.Forms.Application.ProductName);

          UpdateRecentlyUsed();
          // Runs on every start, but only files and folders missing from the user's sample copy
          // are added.
          CopySamplesToUserDocumentsFolder();
        }
        catch (Exception exception)
        {
          Trace.WriteLine($"Exception that was not handled... -- {exception}");
          _dialogService.Present(exception.Message + " - Error " + exception.GetType().FullName, "Application Load Error", UserInteractionOption.OK, UserInteractionIcon.Error);
        }

        try
        {
          InitializationProgress = "Updating licenses...";
          // These licensing handlers are subscribed before sign-in is requested, so the first
          // sign-in result is not missed.
          _licenseManager.Events.GetEvent<LicensingErrorEvent>().Subscribe(HandleLicensingError);
          _licenseManager.Events.GetEvent<UserSignedInEvent>().Subscribe(OnUserSignedIn);
          _licenseManager.UserSigningOut += OnUserSigningOut;
          _licenseManager.Events.GetEvent<UserSignedOutEvent>().Subscribe(OnUserSignedOut);
          // Closing the sign-in window while still signed out shuts the application down.
          _licenseManager.Events.GetEvent<SignInWindowClosedEvent>().Subscribe(() =>
          {
            if (!_licenseManager.IsUserSignedIn)
            {
              ExitCommand.Execute();
            }
          });

          // Refreshes the status bar whenever the licensing mode changes.
          _eventAggregator.GetEvent<LicensingModeChanged>().Subscribe(UpdateStatus);

          // The initial study is opened only once licences are known: directly when already signed
          // in, otherwise through OnUserSignedIn after sign-in.
          if (!_licenseManager.IsUserSignedIn)
          {
            await RequestSignInAsync();
          }
          else
          {
            await UpdateLicensesAndOpenInitialStudy();
          }
        }
        catch (Exception exception)
        {
          System.Diagnostics.Trace.WriteLine($"{DateTime.Now} Main form failed to load: {exception}.");
          _dialogService.Present(exception.Message, "Application Load Error", UserInteractionOption.OK, UserInteractionIcon.Error);
          ExitCommand.Execute();
        }

        // Do this after everything else.
        _applicationSettings.Load();

        // Re-applies the current study, which may be null, so verification, the status bar and the
        // Initialized flag match the state reached by this point.
        SetCurrentStudy(CurrentProject);
        UpdateMenuItemVisibility();
        
        //telemetry
        _telemetry.ProductId = "LHS";
        // Telemetry is on only for an explicit Yes. NotSet and No both leave it off.
        _telemetry.Enabled = _applicationSettings.GetSetting<AllowTelemetryOption>("Application_Settings.TelemetryEnabled", AllowTelemetryOption.NotSet) == AllowTelemetryOption.Yes;
        _eventAggregator?.GetEvent<TelemetryChangedEvent>().Subscribe(( option ) => {

          if (option == AllowTelemetryOption.Yes)
            _telemetry.Enabled = true;
          else
            _telemetry.Enabled = false;
        });

        _eventAggregator?.GetEvent<RequestNotificationBannersEvent>().Subscribe(() =>
        {
          // The telemetry banner is requested only while the user has never answered. Share or
          // Don't Share stores an answer through TelemetryNotificationAction.
          if (_applicationSettings.GetSetting<AllowTelemetryOption>("Application_Settings.TelemetryEnabled", AllowTelemetryOption.NotSet) == AllowTelemetryOption.NotSet)
          {
            var notification = new NotificationBannerInfo
            {
              ID = "TelemetryInfo",
              MainMessage = "Help Valletec Software improve our products by sharing usage data.",
              AdditionalInfo = "We will not collect project information or data.",
              Type = NotificationBannerType.Splash,
              ShowMoreInfo = true,
              MoreInfoTooltip = "Click here to view more information online",
              Options = new[]
            {
                new NotificationBannerAction{ IsCallToAction = true, Text = "Share"},
                new NotificationBannerAction{IsCallToAction = false, Text="Don't Share"}
            }
            };
            _eventAggregator?.GetEvent<PublishNotificationBannerEvent>().Publish(notification);
          }

        });

        _eventAggregator?.GetEvent<RequestNotificationBannersEvent>().Subscribe(() =>
        {
          var version = LighthouseApplicationSingleton.Instance.Version;
          // The version is formatted with underscores to build a settings key for each version.
          var versionKey = version.FormatAsString('_');
          if (_applicationSettings.GetSetting<bool>($"Dialogs.ShowWhatsNew{versionKey}", true))
          {
            var notification = new NotificationBannerInfo
            {
              ID = "ShowWhatsNew",
              MainMessage = $"What's new in version {LighthouseApplicationSingleton.Instance.Version.FormatAsString('.')}?",
              Type = NotificationBannerType.Splash,
              ShowMoreInfo = false,
              Options = new[]{new NotificationBannerAction{ IsCallToAction = true, Text = "Show" } }
            };
            _eventAggregator?.GetEvent<PublishNotificationBannerEvent>().Publish(notification);

            // The per-version flag is cleared as soon as the banner is queued, so it shows once
            // for each version even if the user ignores it. Example key: version 9.1.0 with "_"
            // gives "Dialogs.ShowWhatsNew9_1_0".
            _applicationSettings.Load();
            _applicationSettings.SetSetting($"Dialogs.ShowWhatsNew{versionKey}", false);
            _applicationSettings.Save();
          }
        });

        _eventAggregator.GetEvent<NotificationBannerActionEvent>().Subscribe((parameters) =>
        {
          // Only the "Show" action of the what's-new banner opens the window.
          if (parameters.ID == "ShowWhatsNew" && parameters.Action == "Show")
          {
            ShowWhatsNewWindow();
          }
        });

        _eventAggregator?.GetEvent<RequestNotificationBannersEvent>().Subscribe(() =>
        {
          // The tour banner appears until Dialogs.TipIntro is stored as false, which any action on
          // the banner does.
          if (_applicationSettings.GetSetting("Dialogs.TipIntro", true))
          {
            var notification = new NotificationBannerInfo
            {
              ID = "GettingStartedTour",
              MainMessage = "Take the Lighthouse Studio 'Getting Started' Tour",
              Type = NotificationBannerType.Splash,
              ShowMoreInfo = false,
              Options = new[]
              {
                new NotificationBannerAction { IsCallToAction = true, Text = "Begin"},
                new NotificationBannerAction{ IsCallToAction = true, Text = "Never Show Again" }
              }
            };

            _eventAggregator?.GetEvent<PublishNotificationBannerEvent>().Publish(notification);

          }
        });

        _eventAggregator.GetEvent<NotificationBannerActionEvent>().Subscribe((parameters) =>
        {
          if (parameters.ID == "GettingStartedTour")
          {
            if (parameters.Action == "Begin")
            {
              HelpProvider.ShowHelpTopic("getting-started-lighthouse-studio");
            }

            // Any action on the tour banner, not just "Never Show Again", turns the tip off for
            // good.
            _applicationSettings.Load();
            _applicationSettings.SetSetting("Dialogs.TipIntro", false);
            _applicationSettings.Save();
          }
        });

        // Runs the automatic check. Depending on the stored option, it may show a window or
        // subscribe a banner handler before the banners are requested below.
        CheckForNewerVersion(showDialog: false);

        // All RequestNotificationBannersEvent handlers must be subscribed before this publish,
        // including the version-update one that CheckForNewerVersion adds just above; a handler
        // subscribed later never sees this request.
        _eventAggregator?.GetEvent<RequestNotificationBannersEvent>().Publish();

        // Publishing ProjectUpdatedEvent refreshes the menus and, when a study is open, its cache
        // and verification.
        _eventAggregator?.GetEvent<ProjectUpdatedEvent>().Publish(this);

        // The layout is restored last, after the initial study and the banners.
        mainView.LoadLayout(_applicationSettings);
      }
    }

    /// <summary>
    /// Licences are updated before the initial study is opened, so the licensing mode and limits
    /// are current when it loads.
    /// </summary>
    private async Task UpdateLicensesAndOpenInitialStudy()
    {
      UIServices.SetBusyState();

      // Licences are refreshed from the licence manager before the initial project is chosen.
      await _licenseManager.UpdateLicensesAsync();

      var projectToOpen = GetInitialLoadProject();
      Trace.WriteLine($"{DateTime.Now} Initial project to open: {projectToOpen}.");
      // An empty result means no command-line path and no stored project, so start-up ends with no
      // study open.
      if (!string.IsNullOrEmpty(projectToOpen))
      {
        InitializationProgress = "Loading initial project...";
        OpenProject(projectToOpen);
      }

      InitializationProgress = "Lighthouse will now open...";
      // Clearing this ends the start-up busy display.
      InitializationBusy = false;
    }

    public DelegateCommand<string> OpenExerciseCommand { private set; get; }
    /// <summary>
    /// Opens the settings window that matches the exercise's type. The study is saved and
    /// re-verified only when that window returns an explicit true.
    /// </summary>
    private void OpenExerciseExecute(string exerciseName)
    {
      try
      {
        IExercise exercise = CurrentProject.GetExerciseByName(exerciseName);
        bool ret;

        switch (exercise.ExerciseType)
        {
          case ExerciseType.Aca:
            ret = CurrentProject.ShowAcaSettingsWindow(exercise.ExerciseId).GetValueOrDefault();
            break;

          case ExerciseType.Acbc:
            ret = CurrentProject.ShowAcbcSettingsWindow(exercise.ExerciseId).GetValueOrDefault();
            break;

          case ExerciseType.Cbc:
            ret = CurrentProject.ShowCbcSettingsWindow(exercise.ExerciseId).GetValueOrDefault();
            break;

          case ExerciseType.Cva:
            ret = CurrentProject.ShowCvaSettingsWindow(exercise.ExerciseId).GetValueOrDefault();
            break;

          case ExerciseType.MaxDiff:
            ret = CurrentProject.ShowMaxDiffSettingsWindow(exercise.ExerciseId).GetValueOrDefault();
            break;

          default:
            throw new ArgumentOutOfRangeException();
        }

        if (ret)
        {
          StudyFile studyFile = new StudyFile(LighthouseApplicationSingleton.Instance.Version);
          studyFile.Save(ProjectFilePath, CurrentProject);
          _eventAggregator.GetEvent<ProjectUpdatedEvent>().Publish(this);
        }
      }
      catch (OperationCanceledException)
      {
      }
      catch (IgnoredException)
      {
      }
      finally
      {
        // Runs even after a cancel. The switch throws for exercise types other than ACA, ACBC,
        // CBC, CVA and MaxDiff; that exception is not caught here.
        CurrentProject.CalvaVelManager.RefreshCache(default(SymbolTableType));
      }
    }

    public string BuildMessage
    {
      get => _buildMessage;
      set => SetProperty(ref _buildMessage, value);
    }

    public bool InitializationBusy
    {
      get => _initializationBusy;
      set => SetProperty(ref _initializationBusy, value);
    }

    public string InitializationProgress
    {
      get => _initializationProgress;
      set => SetProperty(ref _initializationProgress, value);
    }

    /// <summary>
    /// Set only by SetCurrentStudy and the ProjectClosedEvent handler.
    /// </summary>
    public bool Initialized
    {
      get => _initialized;
      set => SetProperty(ref _initialized, value);
    }

    public bool IsDemoUser
    {
      get => _isDemoUser;
      set => SetProperty(ref _isDemoUser, value);
    }

    public bool IsAcademicUser
    {
      get => _isAcademicUser;
      set => SetProperty(ref _isAcademicUser, value);
    }

    public bool IsAcademicLabUser
    {
      get => _isAcademicLabUser;
      set => SetProperty(ref _isAcademicLabUser, value);
    }

    public bool HasPaperAndPencil
    {
      get => _hasPaperAndPencil;
      set => SetProperty(ref _hasPaperAndPencil, value);
    }

    public bool HasMaxDiff
    {
      get => _hasMaxDiff;
      set => SetProperty(ref _hasMaxDiff, value);
    }

    public bool HasConjoint
    {
      get => _hasConjoint;
      set => SetProperty(ref _hasConjoint, value);
    }

    public NotificationBannersViewModel NotificationBanners { get; }

    public string LastErrorCheck
    {
      get {
        return _lastErrorCheck;
      }
      set
      {
        SetProperty(ref _lastErrorCheck, value);
      }
    }

    public bool IsActiveProgress
    {
      get => _isActiveProgress;
      set
      {
        SetProperty(ref _isActiveProgress, value);
      }
    }

    public bool IsIndeterminate
    {
      get => _isIndeterminate;
      set
      {
        SetProperty(ref _isIndeterminate, value);
      }
    }

    public bool IsCancelEnabled
    {
      get => _isCancelEnabled;
      set
      {
        SetProperty(ref _isCancelEnabled, value);
      }
    }

    public double ProgressValue
    {
      get => _progressValue;
      set
      {
        SetProperty(ref _progressValue, value);
      }
    }

    public string ProgressStatus
    {
      get => _progressStatus;
      set
      {
        SetProperty(ref _progressStatus, value);
      }
    }

    /// <summary>
    /// When no operation has started yet, this returns a default token that can never be cancelled.
    /// </summary>
    public CancellationToken CancellationToken => _cancellationTokenSource?.Token ?? new CancellationToken();

    public DelegateCommand CancelCommand { get; }
    /// <summary>
    /// Cancels only the source created by the latest StartInterfaceProgress. Before the first
    /// start, it does nothing.
    /// </summary>
    void CancelExecute()
    {
      _cancellationTokenSource?.Cancel();
    }

    /// <summary>
    /// The private setter raises no change notification. SetCurrentStudy assigns it and raises
    /// PropertyChanged for it.
    /// </summary>
    public Study CurrentProject { get; private set; }

    /// <summary>
    /// Bound to the status bar. The save calls in the commands use this value as the study file
    /// path.
    /// </summary>
    public string ProjectFilePath
    {
      get => _projectPath;
      set
      {
        SetProperty(ref _projectPath, value);
      }
    }

    public string QuestionnaireSummary
    {
      get
      {
        if (CurrentProject == null)
        {
          return null;
        }

        // A count of -1 means the licence size was exceeded. With an unlimited licence the plain
        // count is shown instead. A count of 0 gives an empty summary.
        int ciwDataCount = CurrentProject.QuestionManager.GetCiwFieldCount(CurrentProject);
        int limit = _licenseManager.GetLicenseLimit(ProductCode.Ciw, LicenseComponent.General);
        if (LicensingExtensions.IsCiwUnlimited(_licenseManager))
        {
          return $"Using {ciwDataCount} data fields";
        }
        else if (ciwDataCount == -1)
        {
          return $"General Interviewing license size ({limit}) exceeded";
        }
        else if (ciwDataCount > 0)
        {
          // For example, 30 fields with a limit of 50 gives "Using 30/50 data fields".
          return $"Using {ciwDataCount}/{limit} data fields";
        }
        return String.Empty;
      }
    }


    public string ListsSummary
    {
      get
      {
        if (CurrentProject == null)
        {
          return null;
        }

        // For example, three lists give "3 lists", and none gives the fixed "No lists currently
        // defined" text.
        if (CurrentProject.ListManager.Count == 0)
        {
          return "No lists currently defined";
        }
        else
        {
          return $"{CurrentProject.ListManager.Count} lists";
        }
      }
    }

    /// <summary>
    /// Null when no study is open. It is recomputed on every read.
    /// </summary>
    public IEnumerable<string> ExerciseNames => CurrentProject?.GetAllExerciseNames();

    public IEnumerable<ExerciseInfo> ExerciseInfos
    {
      get
      {
        // The names are enumerated once into an array, so the loop below and its length agree.
        var exerciseNames = CurrentProject?.GetAllExerciseNames().ToArray();
        if (exerciseNames != null && exerciseNames.Any())
        {
          ExerciseInfo[] exerciseInfos = new ExerciseInfo[exerciseNames.Length];
          for (int i = 0; i < exerciseNames.Length; i++)
          {
            exerciseInfos[i] = new ExerciseInfo {Name = exerciseNames[i]};
            IExercise exercise = CurrentProject.GetExerciseByName(exerciseNames[i]);
            // An exercise type outside the five listed throws here, before the try, so it is not
            // swallowed by the empty catch.
            exerciseInfos[i].Type = exercise.ExerciseType switch
            {
                ExerciseType.Aca => "ACA",
                ExerciseType.Acbc => "ACBC",
                ExerciseType.Cbc => "CBC",
                ExerciseType.Cva => "CVA",
                ExerciseType.MaxDiff => "MaxDiff",
                _ => throw new NotImplementedException()
            };

            try
            {
              if (exercise is MaxDiffExercise)
              {
                // A missing list or an attribute error is swallowed by the catch, which leaves
                // Summary null for that exercise.
                var itemList = CurrentProject.ListManager.GetParentListByNameOrDefault(((MaxDiffExercise)exercise).ListName);
                exerciseInfos[i].Summary = $"{itemList.Count} items";
              }
              else
              {
                // For example, three attributes with 4, 3 and 2 levels give "3 attributes (9 total
                // levels)".
                exerciseInfos[i].Summary = $"{exercise.AttributeCount} attributes ({exercise.AttributeInfo.Sum(x => x.Count)} total levels)";
              }
            }
            catch
            {
            }
          }
          return exerciseInfos;
        }
        // Returns an empty array rather than null when no study is open or it has no exercises.
        return Array.Empty<ExerciseInfo>();
      }
    }

    /// <summary>
    /// A plain row object for the exercise list binding. Summary stays null when building it
    /// failed.
    /// </summary>
    public class ExerciseInfo
    {
      public string Name { get; set; }
      public string Type { get; set; }
      public string Summary { get; set; }
    }

    public ObservableCollection<RecentStudyViewModel> RecentlyUsedList
    {
      get => _recentlyUsedList;
      set => SetProperty(ref _recentlyUsedList, value);
    }

    public void UpdateRecentlyUsed()
    {
      // Entries are numbered from 1 in the order the menu returns them.
      RecentlyUsedList = new ObservableCollection<RecentStudyViewModel>(_recentlyUsedMenu.GetRecentlyUsed().Select((f, i) => new RecentStudyViewModel(f, i + 1)));
    }

    /// <summary>
    /// Progress&lt;T&gt; posts its callback to the synchronization context current when it is
    /// constructed, so updates arrive on the thread that called this method, normally the UI
    /// thread.
    /// </summary>
    public ProgressInterfaceResult StartInterfaceProgress(bool enableCancel, bool isDeterminate)
    {
      IsActiveProgress = true;
      IsCancelEnabled = enableCancel;
      IsIndeterminate = !isDeterminate;

      // Each start replaces the token source, so CancelCommand cancels only the most recent
      // operation.
      _cancellationTokenSource = new CancellationTokenSource();

      return new ProgressInterfaceResult
      {
        Progress = new Progress<ProgressUpdate>(progressUpdate =>
        {
          // Raised again on every update so the bar's visibility binding is read again even though
          // the value has not changed.
          RaisePropertyChanged(nameof(IsActiveProgress));

          ProgressValue = progressUpdate.Value;
          ProgressStatus = progressUpdate.Status;
        }),
        CancellationToken = _cancellationTokenSource.Token
      };
    }

    public void EndInterfaceProgress()
    {
      // Reset to indeterminate so the next start that does not set a value shows a busy bar rather
      // than a stale percentage.
      IsActiveProgress = false;
      IsIndeterminate = true;
    }

    /// <summary>
    /// A parameterless wrapper, so it can be subscribed to LicensingModeChanged directly.
    /// </summary>
    private void UpdateStatus()
    {
      UpdateStatusBar(CurrentProject);
    }

    /// <summary>
    /// Called with no argument, or with a study that has no path, it blanks the status bar path.
    /// </summary>
    private void UpdateStatusBar(ILighthouseProject lighthouseProject = null)
    {
      if (lighthouseProject == null || string.IsNullOrEmpty(lighthouseProject.ProjectFilePath))
      {
        ProjectFilePath = string.Empty;
      }
      else
      {
        ProjectFilePath = lighthouseProject.ProjectFilePath;
      }
    }

    private void UpdateMenuItemVisibility()
    {
      // General Menu
      IsAcademicUser = _licenseManager.CurrentLicensingMode.IsOneOf(LicensingMode.AcademicResearch, LicensingMode.AcademicLab);
      IsAcademicLabUser = _licenseManager.CurrentLicensingMode == LicensingMode.AcademicLab;
      IsDemoUser = _licenseManager.CurrentLicensingMode == LicensingMode.Demo;

      //Field Menu
      HasPaperAndPencil = (CurrentProject?.CbcManager?.Count+ CurrentProject?.MaxDiffManager?.Count+CurrentProject?.CvaManager?.Count ?? 0) > 0;

      //Tabulation Menu
      HasMaxDiff = CurrentProject?.MaxDiffManager?.Count > 0;
      HasConjoint = (CurrentProject?.CbcManager?.Count + CurrentProject?.AcbcManager?.Count + CurrentProject?.CvaManager?.Count + CurrentProject?.AcaManager?.Count ?? 0) > 0;

      // These computed properties have no setter that raises a change, so they are raised here for
      // every menu refresh.
      RaisePropertyChanged(nameof(ExerciseNames));
      RaisePropertyChanged(nameof(ExerciseInfos));
      RaisePropertyChanged(nameof(QuestionnaireSummary));
      RaisePropertyChanged(nameof(ListsSummary));
    }

    /// <summary>
    /// The Initialized setter is skipped when already true, so opening another study raises no
    /// change notification for it.
    /// </summary>
    private void SetCurrentStudy(Study study)
    {
      CurrentProject = study;
      // The pipe server is told about every change, including null when the study closes.
      _mcpPipeServer.SetCurrentProject(study);

      // The study opened or created is the program's study for the older forms, registered with the
      // event manager, as StudyHelpers.CreateGlobalStudyAsync does; CloseCurrentProject clears it.
      if (study != null && study != GlobalVariablesSingleton.Study)
      {
        GlobalVariablesSingleton.Study = study;
        study.Register();
      }

      if (CurrentProject == null)
      {
        Initialized = false;
      }
      else
      {
        if (!Initialized)
        {
          Initialized = true;
        }
      }

      // Every study change re-verifies, and a null study yields an empty error list.
      VerifyCommand.Execute(null);

      if (CurrentProject != null)
      {
        UpdateStatusBar(CurrentProject);
      }
      else
      {
        UpdateStatusBar();
      }

      // Raised last, so ExploreProjectFolderCommand and other bindings see the final state.
      RaisePropertyChanged(nameof(CurrentProject));
    }

    /// <summary>
    /// Warns when the system folder is missing but still returns its path, so the caller carries on
    /// and finds no file there.
    /// </summary>
    string GetSpecialFolder(Environment.SpecialFolder specialFolder)
    {
      string folderPath = Environment.GetFolderPath(specialFolder);

      if (!Directory.Exists(folderPath))
      {
        _dialogService.Present("The following system folder does not exist:\n\n" +
                               folderPath + "\n\n", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
      }
      return folderPath;
    }

    void ZaldeViaToLighthouse()
    {
      var lighthouseStudioPath = LighthouseApplicationSingleton.Instance.GetUserApplicationDataFolder(false);
      // Legacy settings are copied only when no Lighthouse file exists yet, so an existing file is
      // never overwritten.
      Directory.CreateDirectory(lighthouseStudioPath);

      // The legacy data settings are copied once, only while the new file does not exist yet.
      string lighthouseSettingsFilePath = Path.Combine(lighthouseStudioPath, "LighthouseStudio_Data.settings");
      if (!new FileInfo(lighthouseSettingsFilePath).Exists)
      {
        string additionalRootFolder = GetSpecialFolder(Environment.SpecialFolder.ApplicationData);
        var legacySettingsFilePath = Path.Combine(additionalRootFolder, "Valletec Software, Inc\\BRASATEC Web\\ZaldeVia_Data.settings");
        if (new FileInfo(legacySettingsFilePath).Exists)
        {
          File.Copy(legacySettingsFilePath, lighthouseSettingsFilePath);
        }
      }

      // The old keys below are migrated only on the start that copies the legacy forms file, so
      // they are converted at most once.
      string lighthouseFormsFilePath = Path.Combine(lighthouseStudioPath, "LighthouseStudio_Forms.settings");
      if (!new FileInfo(lighthouseFormsFilePath).Exists)
      {
        string additionalRootFolder = GetSpecialFolder(Environment.SpecialFolder.ApplicationData);
        var legacySettingsFilePath = Path.Combine(additionalRootFolder, "Valletec Software, Inc\\BRASATEC Web\\ZaldeVia_Forms.settings");
        if (new FileInfo(legacySettingsFilePath).Exists)
        {
          InitializationProgress = "Converting form settings file...";
          File.Copy(legacySettingsFilePath, lighthouseFormsFilePath);

          // The old keys are copied to the Application_Settings names and then the whole legacy
          // group is removed; the defaults given apply only if a key exists without a value.
          _applicationSettings.Load();
          if (_applicationSettings.SettingExists("BRASATEC_Web_Settings.LocalWebPortNumber"))
          {
            var portNumberProperty = _applicationSettings.GetSetting(("BRASATEC_Web_Settings.LocalWebPortNumber"),
              47041);
            _applicationSettings.SetSetting("Application_Settings.LocalWebPortNumber", portNumberProperty);
          }
          if (_applicationSettings.SettingExists("BRASATEC_Web_Settings.LookForRandomPortNumber"))
          {
            var lookForRandomPortNumberProperty = _applicationSettings.GetSetting(("BRASATEC_Web_Settings.LookForRandomPortNumber"),
              true);
            _applicationSettings.SetSetting("Application_Settings.LookForRandomPortNumber", lookForRandomPortNumberProperty);
          }
          if (_applicationSettings.SettingExists("BRASATEC_Web_Settings.AutoCheckForUpdates"))
          {
            var checkForUpdateSettingProperty = _applicationSettings.GetSetting(("BRASATEC_Web_Settings.AutoCheckForUpdates"),
              0);
            _applicationSettings.SetSetting("Application_Settings.AutoCheckForUpdates", checkForUpdateSettingProperty);
          }
          // Removes the whole legacy group after its three values have been carried over.
          _applicationSettings.RemoveSetting("BRASATEC_Web_Settings");
          _applicationSettings.Save();
        }
      }
    }

    void InstallProbeCheck()
    {
      InitializationProgress = "Checking for required libraries...";
      // Checks that the required native libraries are present, with a progress text shown while it
      // runs.
      global::LighthouseStudio.Core.InteropVerifyService.Verify();
    }

    void CopySamplesToUserDocumentsFolder()
    {
      InitializationProgress = "Copying samples...";
      var samplesMasterSource = Path.Combine(LighthouseApplicationSingleton.Instance.GetApplicationFolder(), "Samples");

      try
      {
        Trace.WriteLine("Samples SourceFolder: " + samplesMasterSource);
        Trace.WriteLine("Samples Dest Folder: " + _userSamplesFolder);
        // The user folder is created first, so the top-level call below never takes the whole-copy
        // branch. Only missing subfolders are copied whole.
        Directory.CreateDirectory(_userSamplesFolder);
        if (Directory.Exists(samplesMasterSource))
        {
          SelectivelyUpdateSamplesFolder(samplesMasterSource, _userSamplesFolder);
        }
        else
        {
          // A missing installed samples folder is reported, and the user's copy is left as it is.
          _dialogService.Present($"Unable to locate source files for the Sample studies.  Expected them to be in '{samplesMasterSource}'. Please email support@vendor.example for assistance.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
        }
      }
      catch (Exception e)
      {
        _dialogService.Present($"Lighthouse Studio was not able to find or copy the sample studies to the folder '{_userSamplesFolder}'. The sample studies on the Help menu may not be available. Please email support@vendor.example for assistance.\n\nError: {e.Message}\nSource Folder: {samplesMasterSource}", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
      }
    }

    // Samples need to be selectively updated, in case new samples were installed after the user had chosen to copy the samples for the first time.
    void SelectivelyUpdateSamplesFolder(string samplesMasterSource, string userSamplesFolder)
    {
      //if directory doesn't exist, create it.
      if (!Directory.Exists(userSamplesFolder))
      {
        // A folder missing in the user copy is copied whole, and nothing is merged into it.
        PathHelpers.CopyFolder(samplesMasterSource, userSamplesFolder, true);
        // The copy is recursive through PathHelpers, so no further merging is needed for this
        // folder.
        return;
      }

      //get files just in this folder and only update if they don't exist
      var samplesFilesInfo = new DirectoryInfo(samplesMasterSource).GetFiles();
      foreach (var samplesFilesInfoSource in samplesFilesInfo)
      {
        var sampleFilesCurrent = new FileInfo(Path.Combine(userSamplesFolder, samplesFilesInfoSource.Name));
        if (!sampleFilesCurrent.Exists)
        {
          // Only missing files are copied: a deleted sample file comes back, while a sample the
          // user edited keeps the user's version.
          samplesFilesInfoSource.CopyTo(sampleFilesCurrent.FullName, true);
        }
      }

      //recursively call the folders below looking for entries found only in the masterSamplesSource
      var samplesFoldersInfo = new DirectoryInfo(samplesMasterSource).GetDirectories();
      foreach (var samplesFolderInfo in samplesFoldersInfo)
      {
        // Each installed subfolder is merged into the matching user subfolder, recursing to any
        // depth.
        SelectivelyUpdateSamplesFolder(samplesFolderInfo.FullName,
          Path.Combine(userSamplesFolder, samplesFolderInfo.Name));
      }
    }


    private void SaveLastProjectInfo(string pathFilePath)
    {
      _applicationSettings.Load();

      // Null is stored as an empty string, which GetInitialLoadProject treats as "no last
      // project".
      _applicationSettings.SetSetting(LastUsedProjectFilePathKey, pathFilePath ?? String.Empty);
      _applicationSettings.Save();
    }

    /// <summary>
    /// The four message arguments are format strings with "{0}" for the folder. The method returns
    /// true only after the success message, and false on decline, cancel or error.
    /// </summary>
    private async Task<bool> CreateWebUploadFolderAsync(
      string strFolder,
      string strOverwrite, string strSuccess, string strCancel, string strError,
      string strTitle,
      bool obfuscateQst,
      SelfHostedSurveyConnectionInfoList remoteAccountList)
    {
      try
      {
        if (Directory.Exists(strFolder))
        {
          if (_dialogService.Present(string.Format(strOverwrite, strFolder), strTitle,
                UserInteractionOption.YesNo,
                UserInteractionIcon.Question) == UserInteractionResult.Yes)
          {
            // Overwrite empties the existing folder; declining aborts with the cancel message and
            // returns false.
            PathHelpers.EmptyFolderContents(strFolder);
          }
          else
          {
            _dialogService.Present(strCancel, strTitle, UserInteractionOption.OK, UserInteractionIcon.Error);
            return false;
          }
        }

        // The window's Progress and CancellationToken are handed to the background build and are
        // hidden in the finally even when the build fails.
        var progressWindow = new ProgressWindow { Title = @"Building Web Upload Folder" };

        try
        {
          var serverSettings = CurrentProject.ServerSettings;
          var oAccount = remoteAccountList.Find(m =>
            m.Name == serverSettings.SelfHostSelectedAccount);
          // Task.Run moves the folder build off the UI thread. The await returns to the UI thread
          // for the dialogs that follow.
          await Task.Run(() => CurrentProject.PrepareSurveyUploadFolder(
            strFolder,
            UploadType.RemoteWeb,
            oAccount,
            obfuscateQst,
            progressWindow.Progress,
            progressWindow.CancellationToken));

          // The recovery backup is made only after the upload folder has been built successfully.
          CurrentProject.CreateRecoveryBackup();
          // The encrypted copy is read from <folder>\<label>.brasatec and written to
          // admin\<label>_brasatec.cgi inside the upload folder.
          EncryptionHelpers.EncryptFile(Path.Combine(CurrentProject.GetProjectFolder(false), CurrentProject.GetProjectLabel() + ".brasatec"), Path.Combine(strFolder, @"admin", $"{CurrentProject.GetProjectLabel()}_brasatec.cgi"));

          _dialogService.Present(string.Format(strSuccess, strFolder), strTitle, UserInteractionOption.OK, UserInteractionIcon.Information);
          return true;
        }
        finally
        {
          progressWindow?.Hide();
        }
      }
      catch (OperationCanceledException)
      {
        // no message
      }
      catch (IgnoredException)
      {
        // do nothing
      }
      catch (Exception exception)
      {
        // The folder and the exception message together fill the single "{0}" of the error
        // template.
        _dialogService.Present(string.Format(strError, strFolder + "\n\n" + exception.Message), strTitle, UserInteractionOption.OK, UserInteractionIcon.Error);
      }

      return false;
    }

    private string GetInitialLoadProject()
    {
      string projectToOpen = String.Empty;

      // Arguments are read directly from the process command line, not passed in.
      string[] args = Environment.GetCommandLineArgs();
      bool loadPath = false;
      // args[0] is the executable. After "/p", the words up to the next switch are joined with
      // spaces, so "/p C:\My Study\a.brasatec" split into two arguments gives back "C:\My
      // Study\a.brasatec". A later "/p" starts the path again.
      for (int i = 1; i < args.Length; i++)
      {
        string argument = args[i];

        // Any argument starting with "/" ends the path being collected. For example, "/p
        // a.brasatec /x y" gives "a.brasatec", and "y" is ignored.
        if (argument.StartsWith("/"))
        {
          if (loadPath)
          {
            loadPath = false;
          }

          // The switch is matched case-insensitively, so "/P" also works.
          if (argument.ToLowerInvariant() == "/p")
          {
            loadPath = true;
            projectToOpen = string.Empty;
          }
        }
        else if (loadPath)
        {
          if (!string.IsNullOrEmpty(projectToOpen))
          {
            projectToOpen += " ";
          }
          projectToOpen += argument;
        }
      }

      // The command-line path wins. Otherwise the last project setting is used, and after that the
      // older StudyPath plus StudyName plus ".brasatec".
      if (!string.IsNullOrEmpty(projectToOpen))
      {
        return projectToOpen;
      }

      //open the last project opened.
      projectToOpen = _applicationSettings.GetSetting(LastUsedProjectFilePathKey, String.Empty);
      if (!String.IsNullOrEmpty(projectToOpen))
        return projectToOpen;

      //else, open the last used project path/name.
      projectToOpen = _applicationSettings.GetSetting("Last_Settings.StudyPath", string.Empty);
      if (!string.IsNullOrEmpty(projectToOpen))
      {
        var studyName = _applicationSettings.GetSetting("Last_Settings.StudyName", string.Empty);
        // For example, StudyPath "C:\S" and StudyName "cbc" give "C:\S\cbc.brasatec".
        return Path.Combine(projectToOpen, studyName + ".brasatec");
      }

      return string.Empty;
    }
  }
}
