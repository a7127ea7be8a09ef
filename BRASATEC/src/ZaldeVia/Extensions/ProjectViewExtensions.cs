/*
 * Extension methods on ILighthouseProject that open the project's modal tools through the
 * application singleton's dialog service: list, data, survey and question-library managers, survey
 * access and settings, spell checker, and the Choice and MaxDiff simulators. Most follow one
 * pattern. They build a form or window with its view model, set BypassHelpRequested before showing
 * it, and then save the project with StudyFile or publish ProjectUpdatedEvent. A finally block
 * clears BypassHelpRequested and, in several methods, refreshes the CalvaVelManager cache.
 * OperationCanceledException and IgnoredException are swallowed silently, while most methods show
 * other errors in a message box.
 */
namespace BRASATEC.ZaldeVia.Extensions;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;

using global::LighthouseStudio.Core.Abstractions;
using global::LighthouseStudio.Core.WPF.Views.SurveySettings;
using ExerciseType = global::LighthouseStudio.Core.Abstractions.ExerciseType;

using Prism.Events;
using Prism.Regions;

using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.AI;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.Core;
using BRASATEC.Desktop.Wpf.Lighthouse.Core.Views;
using BRASATEC.Desktop.Wpf.Simulation.MaxDiff;
using BRASATEC.Desktop.Wpf.Simulator.App;
using BRASATEC.Desktop.Wpf.Utilities.MaxDiff;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.ViewModels;
using BRASATEC.LighthouseStudio.Core.ViewModels.SurveySettings;
using BRASATEC.LighthouseStudio.Core.WPF.Views;
using BRASATEC.LighthouseStudio.ViewModels.Question_Library;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.ChoiceSimulator;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.WPF.Windows;

public static class ProjectViewExtensions
{
    /// <summary>
    /// Returns the dialog service's result unchanged; there is no try block, so exceptions from
    /// Initialize or Show reach the caller.
    /// </summary>
    public static bool? ShowListManager(this ILighthouseProject project)
    {
        var listManagerForm = new ListManagerForm();
        listManagerForm.Initialize(project);
        return LighthouseApplicationSingleton.Instance.DialogService.Show(listManagerForm);
    }

    /// <summary>
    /// accumulateMethod goes straight to DataManagementForm.Initialize. The project file is saved
    /// after the dialog closes whatever its result, since the value returned by Show is ignored.
    /// </summary>
    public static void ShowDataManager(this ILighthouseProject project, int accumulateMethod)
    {
        // Both locals are assigned by the local function called below, which lets the compiler
        // treat them as definitely assigned before Initialize uses them.
        List<UploadSymbol> uploadSymbols;
        Dictionary<string, DataInfo> dataInfos;

        try
        {
            // The project's filter manager is handed to the data manager before the dialog and
            // copied back afterwards, so filter edits made through DataManager become the
            // project's.
            project.DataManager.FilterManager = project.FilterManager;
            GetDataAndUploadSymbolsAndDataInfos();
            
            var internalDataManagementForm = new DataManagementForm();
            internalDataManagementForm.Initialize(project, uploadSymbols, dataInfos, accumulateMethod);

            LighthouseApplicationSingleton.Instance.DialogService.Show(internalDataManagementForm);
            // Reached only if Show returns normally; on an exception the project keeps its earlier
            // FilterManager reference.
            project.FilterManager = project.DataManager.FilterManager;

            var studyFileService = new StudyFile(LighthouseApplicationSingleton.Instance.Version);
            studyFileService.Save(project.ProjectFilePath, project);
        }
        catch (Exception ex) when (ex is OperationCanceledException or IgnoredException)
        {
        }
        catch (Exception ex)
        {
            Trace.WriteLine($"{DateTime.Now} - unable to open data management {ex}");
            // For an AggregateException only the first inner exception's message is shown; the
            // full exception text goes to the trace.
            LighthouseApplicationSingleton.Instance.DialogService.Present($"Error occurred trying to open the data management area:\n\n{(ex is AggregateException aggregateException ? aggregateException.InnerExceptions[0].Message : ex.Message)}", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Stop);
        }
        finally
        {
            // Runs on success, cancellation and error alike, so the DataManager symbol table is
            // always refreshed.
            project.CalvaVelManager.RefreshCache(SymbolTableType.DataManager);
        }

        // Progress is reported with Double.NaN and a status text. A data manager already in error
        // throws a plain Exception carrying LastError, which the general handler above presents to
        // the user.
        void GetDataAndUploadSymbolsAndDataInfos()
        {
            TextProgressForm cancelingProgressForm = new();
            cancelingProgressForm.Report(Double.NaN, "Preparing database");
            if (project.DataManager.HasError)
            {
                throw new Exception(project.DataManager.LastError);
            }

            cancelingProgressForm.Report(Double.NaN, "Collecting symbol information");
            var exportSymbolManager = new ExportSymbolManager(project);

            // The progress form's cancellation token is passed in; an OperationCanceledException
            // raised here is swallowed by the outer filter without a message.
            uploadSymbols = exportSymbolManager.LoadUploadSymbols(SymbolUsageContext.Export, cancelingProgressForm, cancelingProgressForm.CancellationToken);

            // Builds the per-symbol data info keyed by string from the upload symbols just loaded.
            dataInfos = project.DataManager.GetDataInfo(uploadSymbols);
        }
    }

    /// <summary>
    /// There is no general catch, so errors other than cancellation propagate, but only after the
    /// finally block has refreshed the cache and published ProjectUpdatedEvent.
    /// </summary>
    public static void ShowSurveyManager(this ILighthouseProject project)
    {
        try
        {
            var dialog = new WriteQuestionnaireForm();
            dialog.Initialize(project);

            LighthouseApplicationSingleton.Instance.DialogService.Show(dialog);
        }
        catch (Exception ex) when (ex is OperationCanceledException or IgnoredException)
        {
        }
        finally
        {
            project.CalvaVelManager.RefreshCache(default(SymbolTableType));
            // The event payload is the method name, and it is published even when the dialog was
            // cancelled.
            LighthouseApplicationSingleton.Instance.EventAggregator.GetEvent<ProjectUpdatedEvent>().Publish(nameof(ShowSurveyManager));
        }
    }

    public static void ShowQuestionLibraryWindow(this ILighthouseProject project)
    {
        try
        {
            // The view model receives the local test server's port number along with the project.
            var viewModel = new MyLibraryManagerViewModel(project, LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber);

            var dialog = new LibraryWindow
            {
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                DataContext = viewModel
            };

            LighthouseApplicationSingleton.Instance.BypassHelpRequested = true;
            LighthouseApplicationSingleton.Instance.DialogService.Show(dialog);
        }
        catch (Exception ex) when (ex is OperationCanceledException or IgnoredException)
        {
        }
        catch (Exception ex)
        {
            LighthouseApplicationSingleton.Instance.DialogService.Present("The following error occurred while trying to add questions to Library: " + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Stop);
        }
        finally
        {
            project.CalvaVelManager.RefreshCache(default(SymbolTableType));
            LighthouseApplicationSingleton.Instance.BypassHelpRequested = false;
        }
    }

    /// <summary>
    /// The password file path is the project folder plus the label and "_pwds.csv"; for example,
    /// folder X and label Study1 give X\Study1_pwds.csv.
    /// </summary>
    public static bool ShowSurveyAccessWindow(this ILighthouseProject project)
    {
        var successfulChange = false;

        try
        {
            var path = project.GetProjectFolder() + @"\" + project.GetProjectLabel() + "_pwds.csv";
            var viewModel = new SurveyAccessSettingsViewModel(project, path);

            var surveyAccessDialog = new SurveyAccessSettingsWindow
            {
                DataContext = viewModel
            };

            LighthouseApplicationSingleton.Instance.BypassHelpRequested = true;
            // GetValueOrDefault maps a null result to false, so only an explicit true writes the
            // settings and saves the file.
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(surveyAccessDialog).GetValueOrDefault())
            {
                viewModel.SaveToProject(project);


                var studyFileService = new StudyFile(LighthouseApplicationSingleton.Instance.Version);
                studyFileService.Save(project.ProjectFilePath, project);
            }

            LighthouseApplicationSingleton.Instance.EventAggregator.GetEvent<ProjectUpdatedEvent>().Publish(nameof(ShowSurveyAccessWindow));
            // Set whenever the dialog closes without an exception, so the return value is true
            // after a cancelled dialog as well.
            successfulChange = true;
        }
        catch (Exception ex) when (ex is OperationCanceledException or IgnoredException)
        {
        }
        finally
        {
            project.CalvaVelManager.RefreshCache(default(SymbolTableType));
            LighthouseApplicationSingleton.Instance.BypassHelpRequested = false;
        }

        return successfulChange;
    }

    /// <summary>
    /// The window edits a clone of the project. Only a true result saves the view model and copies
    /// the clone back, so any other result leaves the project untouched. On error the user sees a
    /// message and the method returns false, not null.
    /// </summary>
    public static bool? ShowSurveySettingsWindow(this ILighthouseProject project)
    {
        UIServices.SetBusyState();
        var clone = project.Clone();
        using var viewModel = new SurveySettingsWindowViewModel(clone);

        try
        {
            var configWindow = new SurveySettingsWindow
            {
                DataContext = viewModel,
            };

            LighthouseApplicationSingleton.Instance.BypassHelpRequested = true;
            var dialogResult = LighthouseApplicationSingleton.Instance.DialogService.Show(configWindow);
            if (dialogResult == true)
            {
                // Save writes into the clone first, and UpdateFromClone then copies the clone into
                // the live project; reversing the order would copy unsaved state.
                viewModel.Save();

                project.UpdateFromClone(clone);
            }

            return dialogResult;
        }
        catch (Exception ex)
        {
            LighthouseApplicationSingleton.Instance.DialogService.Present("The following error occurred: " + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Stop);
            return false;
        }
        finally
        {
            viewModel.Dispose();

            LighthouseApplicationSingleton.Instance.BypassHelpRequested = false;
        }
    }

    public static void ShowSpellChecker(this ILighthouseProject project)
    {
        try
        {
            var successfulChange = false;

            var dialog = new SpellCheckerWindowViewModel(LighthouseApplicationSingleton.Instance.ApplicationSettings, project);
            // When the view model finds no spelling issues, only the completion message is shown:
            // no window, telemetry, save or ProjectUpdatedEvent.
            if (dialog.HasAnySpellingIssues)
            {
                var window = new SpellCheckerWindow
                {
                    DataContext = dialog
                };

                LighthouseApplicationSingleton.Instance.BypassHelpRequested = true;
                if (LighthouseApplicationSingleton.Instance.DialogService.Show(window).GetValueOrDefault())
                {
                    successfulChange = true;

                    var studyFileService = new StudyFile(LighthouseApplicationSingleton.Instance.Version);
                    studyFileService.Save(project.ProjectFilePath, project);
                }

                // The bool is interpolated, so the property value is the string "True" or "False".
                IDictionary<string, string> telemetryProperties = new Dictionary<string, string>
                {
                    { "FinishedSpellCheck", $"{successfulChange}" },
                };

                LighthouseApplicationSingleton.Instance.Telemetry.TrackEvent("RunSpellCheck", telemetryProperties, null);

                LighthouseApplicationSingleton.Instance.EventAggregator.GetEvent<ProjectUpdatedEvent>().Publish(nameof(ShowSpellChecker));
            }
            else
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("The spell check is complete.", "Spell Checker", UserInteractionOption.OK, UserInteractionIcon.Information);
            }
        }
        catch (Exception ex) when (ex is OperationCanceledException or IgnoredException)
        {
        }
        catch (Exception ex)
        {
            LighthouseApplicationSingleton.Instance.DialogService.Present("A problem occurred launching the Spell Checker: " + ex.Message, "Spell Checker", UserInteractionOption.OK, UserInteractionIcon.Information);
        }
        finally
        {
            project.CalvaVelManager.RefreshCache(default(SymbolTableType));
            LighthouseApplicationSingleton.Instance.BypassHelpRequested = false;
        }
    }

    /// <summary>
    /// Two guards run before anything is built: at least one exercise must exist, and at least one
    /// non-MaxDiff run must have utilities. Each guard shows its own message and returns.
    /// </summary>
    public static void ShowChoiceSimulator(this ILighthouseProject project)
    {
        try
        {
            UIServices.SetBusyState();

            project.DataManager.RefreshSegments();

            var exerciseNames = project.GetAllExerciseNames();
            if (!exerciseNames.Any())
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Before you can open the Choice Simulator you must first create a conjoint analysis exercise (ACA, ACBC, CBC, CVA).", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                return;
            }

            // The Where filter is lazy, so the runs are filtered again on each Any call and in the
            // loop below.
            var filteredRecords = project.DataManager.GetConjointRunsWithUtilities().Where(x => x.ExerciseType != ExerciseType.MaxDiff);
            if (filteredRecords == null || !filteredRecords.Any())
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Before you can open the Choice Simulator you must first collect and then download conjoint analysis data (ACA, ACBC, CBC, CVA) and estimate utilities in the Analysis Manager.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                return;
            }

            var showDemographicWarning = false;
            var showMaxSampleWarning = false;

            // Builds the respondent data table with internal numbering keyed on "sys_RespNum",
            // passing empty collections for the three list arguments.
            var dataTable = AnalysisHelpers.GetDataTable(null, RespondentNumberingMethod.Internal, "sys_RespNum", [], [], [], project, null);

            var choiceSimulatorProject = project.DataManager.GetChoiceSimulatorProject();
            choiceSimulatorProject.PopulateData(dataTable, project, LighthouseApplicationSingleton.Instance.LicenseManager, filteredRecords);

            // Each license check overwrites both out flags, so their final values come from the
            // last exercise in exerciseNames that has runs; if none has, both stay false.
            foreach (var exerciseName in exerciseNames)
            {
                var conjointExercise = project.GetExerciseByName(exerciseName);

                var conjointExerciseRuns = filteredRecords.Where(x => x.ExerciseId == conjointExercise.ExerciseId);
                if (conjointExerciseRuns != null && conjointExerciseRuns.Any())
                {
                    LighthouseApplicationSingleton.Instance.LicenseManager.CheckDataAndLimitsByExerciseType(project, conjointExercise.ExerciseType, out showDemographicWarning, out showMaxSampleWarning);
                }
            }

            LighthouseApplicationSingleton.Instance.BypassHelpRequested = true;
            // Either flag appends " - Demo" to the title; for example, label Study1 with a sample
            // warning gives "Choice Simulator - Study1 - Demo".
            LighthouseConnector.Connect(LighthouseApplicationSingleton.Instance.LicenseManager, false, $@"Choice Simulator - {choiceSimulatorProject.ProjectLabel}{(showMaxSampleWarning || showDemographicWarning ? " - Demo" : "")}", choiceSimulatorProject, GlobalMethods.GetSimulatorApplicationSettings(), new SimulatorConfiguration(),
                LighthouseApplicationSingleton.Instance.Telemetry, LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow);

            // The populated project is written back to the data manager once Connect returns, with
            // no check of how the simulator was closed.
            project.DataManager.SetChoiceSimulatorProject(choiceSimulatorProject);
        }
        catch (Exception ex) when (ex is OperationCanceledException or IgnoredException)
        {
        }
        catch (Exception ex)
        {
            Trace.WriteLine($"Exception occurred during simulator: {ex}");
            LighthouseApplicationSingleton.Instance.DialogService.Present("An error occurred in the Choice Simulator: " + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Stop);
        }
        finally
        {
            LighthouseApplicationSingleton.Instance.BypassHelpRequested = false;
        }
    }

    /// <summary>
    /// Follows the same guards as the Choice Simulator but keeps only MaxDiff runs. The simulation
    /// project is stored back on the data manager only when the window returns true.
    /// </summary>
    public static void ShowMaxDiffSimulator(this ILighthouseProject project)
    {
        try
        {
            UIServices.SetBusyState();

            project.DataManager.RefreshSegments();

            if (!project.MaxDiffManager.Any())
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Before you can open the MaxDiff Simulator you must first create a MaxDiff analysis exercise.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                return;
            }

            var filteredRecords = project.DataManager.GetConjointRunsWithUtilities().Where(x => x.ExerciseType == ExerciseType.MaxDiff);
            if (filteredRecords == null || !filteredRecords.Any())
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Before you can open the MaxDiff Simulator you must first collect and then download MaxDiff analysis data and estimate utilities in the Analysis Manager.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                return;
            }

            var maxDiffSimulationProject = project.DataManager.GetMaxDiffSimulationProject();

            maxDiffSimulationProject.PopulateData(project, filteredRecords);

            LighthouseApplicationSingleton.Instance.BypassHelpRequested = true;

            // The same simulation project object is passed for both of the first two constructor
            // arguments.
            var viewModel = new MaxDiffSimulatorWindowViewModel(maxDiffSimulationProject, maxDiffSimulationProject, LighthouseApplicationSingleton.Instance.EventAggregator, LighthouseApplicationSingleton.Instance.Telemetry);

            var maxDiffSimulatorWindow = new MaxDiffSimulatorWindow { DataContext = viewModel };
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(maxDiffSimulatorWindow).GetValueOrDefault())
            {
                project.DataManager.SetMaxDiffSimulationProject(maxDiffSimulationProject);
            }
        }
        catch (Exception ex) when (ex is OperationCanceledException or IgnoredException)
        {
        }
        catch (Exception ex)
        {
            Trace.WriteLine($"Exception occurred during simulator: {ex}");
            LighthouseApplicationSingleton.Instance.DialogService.Present("An error occurred in the MaxDiff Simulator: " + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Stop);
        }
        finally
        {
            LighthouseApplicationSingleton.Instance.BypassHelpRequested = false;
        }
    }
}
