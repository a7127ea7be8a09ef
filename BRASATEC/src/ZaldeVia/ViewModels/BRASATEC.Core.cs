/*
 * Drives a window that manages analysis runs: it holds an observable list of run view models and a
 * selected run, and exposes commands to create, duplicate, delete, compute, configure and export
 * runs. Every change to a run is written through the shared active respondents data table, and
 * exercise data comes from the global study singleton. Computing resolves the exercise manager
 * from the selected run's exercise type, checks the licence, builds an analyzer for the requested
 * analysis type, then stores the returned date and any Excel report on the selected run. Most
 * handlers read SelectedUtilityRun without a null check, so they expect a run to be selected.
 * Handlers that change what a run offers end with RefreshMenuAvailability, which re-raises the
 * derived flags so bound menus re-evaluate. The progress-meter members do nothing, and those that
 * must answer return false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shell;
using System.Windows.Threading;
using Infragistics.Documents.Excel;
using ZalmeRex.Core;
using Shared.FormSettings;
using Shared.Utils;
using Simulation.Conjoint.Interfaces;
using Simulation.Conjoint.Settings;
using Simulator.SimulationOutputFunctions;
using Simulator.Utilities;
using BRASATEC.Application;
using BRASATEC.Overlay;
using BRASATEC.Secured.Licensing.LicenserClient;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Converters;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Forms;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.UtilityClasses;
using BRASATEC.ZaldeVia.WPF.Windows;
using AldeTix.Secured.Global.License;
using BRASATECReports;
using ZaldeVia.Interfaces;
using WPF.Core;

namespace BRASATEC.ZaldeVia.ViewModels
{
    /// <summary>
    /// View model for the analysis-run manager window; it also serves as the reporter and progress
    /// meter handed to each analyzer it runs.
    /// </summary>
    public class UtilityRunManagerViewModel : ValletecMemoryViewModel, IReporter, IReportProgress, IProgressMeter,
        IDisposable
    {
        /// <summary>
        /// Recreated by each command that needs a unique label and loaded with the current run
        /// names so Uniqueify can avoid them; nothing in it is carried from one command to the
        /// next.
        /// </summary>
        private UniqueLabelManager m_oUniqueLabelManager;
        /// <summary>
        /// Passed on to every run view model, analyzer and settings form created here.
        /// </summary>
        private readonly IDialogService _dialogService;
        /// <summary>
        /// Passed on with the dialog service, and also read directly for its demo flag when writing
        /// .hbu files.
        /// </summary>
        private readonly ILicenseManager _licenseManager;
        private string _windowTitle;
        private string _errorText;
        /// <summary>
        /// Bound list of runs; removing an item from it triggers the delete command through the
        /// handler set in the constructor.
        /// </summary>
        private ObservableCollection<UtilityRunViewModel> _utilityRuns;
        private UtilityRunViewModel _selectedUtilityRun;

        /// <summary>
        /// bIsDemo only changes the window title; the constructor wires the commands and builds one
        /// exercise view model per study exercise, which later serve as templates that new runs
        /// clone.
        /// </summary>
        public UtilityRunManagerViewModel(bool bIsDemo, IDialogService dialogService, IFormsSettings formsSettings,
            IFormSettingsHelpers formSettingsHelpers, ILicenseManager licenseManager) : base(formsSettings,
            formSettingsHelpers, dialogService)
        {
            _dialogService = dialogService;
            _licenseManager = licenseManager;

            WindowTitle = "Analysis Manager" + (bIsDemo ? " - Demo" : "");
            UtilityRuns = new ObservableCollection<UtilityRunViewModel>();
            // Only Remove actions react, so adding runs here never triggers deletion; the handler
            // reads DeleteUtilityRunCommand when it fires, which is why assigning that command
            // further down still works.
            UtilityRuns.CollectionChanged += delegate(object sender, NotifyCollectionChangedEventArgs args)
            {
                if (args.Action == NotifyCollectionChangedAction.Remove)
                {
                    // Executed with a null parameter, so DeleteUtilityRun skips its tab-closing
                    // branch and only clears the selection when the list is empty, then refreshes
                    // bindings.
                    DeleteUtilityRunCommand.Execute(null);
                }
            };

            SaveReportCommand = new BasicCommand(SaveReport);
            OpenOutputFolderCommand = new BasicCommand(OpenOutputFolder);
            ExportUtilitiesCommand = new BasicCommand(ExportUtilities);
            ExportMaxDiffScoresCommand = new BasicCommand(ExportMaxDiffScores);
            OpenExportSettingsCommand = new BasicCommand(OpenExportSettings);
            OpenScoresExportSettingsCommand = new BasicCommand(OpenScoresExportSettings);
            NewAnalysisRunCommand = new BasicCommand(NewAnalysisRun);
            DuplicateAnalysisRunCommand = new BasicCommand(DuplicateAnalysisRun);
            DeleteUtilityRunCommand = new BasicCommand(DeleteUtilityRun);
            // The close action itself is empty; the gate is CanCloseWindow, which also sets
            // ErrorText as a side effect of each check.
            CloseWindowCommand = new BasicCommand(CloseWindow, CanCloseWindow);
            // Enabled only while a run is selected; it only sets IsNotEditingLabel to false on
            // that run.
            RenameAnalysisRunCommand = new BasicCommand(a => { SelectedUtilityRun.IsNotEditingLabel = false; },
                a => SelectedUtilityRun != null);
            // The parameter must be an AnalysisTypeWithWindow, because Run casts it without a
            // check.
            CallAnalysisCallbackCommand = new BasicCommand(Run, a => SelectedUtilityRun != null);
            // Always enabled, but OpenAnalysisSettings still dereferences SelectedUtilityRun, so
            // the bound control is expected to offer it only when a run is selected.
            OpenAnalysisSettingsActionCommand = new BasicCommand(OpenAnalysisSettings, o => true);

            var exerciseNames = GlobalVariablesSingleton.Study.GetExerciseNames(true);


            ExercisesDictionary = new Dictionary<string, ExerciseAnaViewModel>();
            foreach (var s in exerciseNames)
            {
                // Each entry wraps a fresh exercise-ana object from the study exercise of that
                // name; NewAnalysisRun clones these entries instead of using them directly.
                var vm = new ExerciseAnaViewModel(
                    GlobalVariablesSingleton.Study.GetExerciseByName(s).CreateExerciseAna(), s, _dialogService,
                    _licenseManager);
                ExercisesDictionary.Add(s, vm);
            }

            if (UtilityRuns.Count > 0)
            {
                SelectedUtilityRun = UtilityRuns[0];
            }
        }

        public BasicCommand CloseWindowCommand { get; set; }
        public BasicCommand DeleteUtilityRunCommand { get; set; }
        public BasicCommand SaveReportCommand { get; set; }
        public BasicCommand OpenOutputFolderCommand { get; set; }
        public BasicCommand OpenExportSettingsCommand { get; set; }
        public BasicCommand OpenScoresExportSettingsCommand { get; set; }
        public BasicCommand ExportUtilitiesCommand { get; set; }
        public BasicCommand ExportMaxDiffScoresCommand { get; set; }
        public BasicCommand NewAnalysisRunCommand { get; set; }
        public BasicCommand DuplicateAnalysisRunCommand { get; set; }
        public BasicCommand CallAnalysisCallbackCommand { get; set; }
        public BasicCommand OpenAnalysisSettingsActionCommand { get; set; }
        public BasicCommand RenameAnalysisRunCommand { get; set; }

        public string WindowTitle
        {
            get => _windowTitle;
            set
            {
                _windowTitle = value;
                RaisePropertyChanged("WindowTitle");
            }
        }

        public string ErrorText
        {
            get => _errorText;
            set
            {
                _errorText = value;
                RaisePropertyChanged("ErrorText");
            }
        }

        /// <summary>
        /// True only when a run is selected and its exercise-ana reports that the selected analysis
        /// type writes output files; RefreshMenuAvailability re-raises it.
        /// </summary>
        public bool ShowOutputFolder => SelectedUtilityRun != null &&
                                        SelectedUtilityRun.Exercise.ExerciseAna.WritesAnyOutputFiles(SelectedUtilityRun
                                            .Exercise.SelectedAnalysisOption.AnalysisType);

        public Dictionary<string, ExerciseAnaViewModel> ExercisesDictionary { get; set; }

        /// <summary>
        /// Built anew on every read in dictionary key order; an exercise with no respondent data is
        /// shown as, e.g., "CBC1 (no data)" with IsEnabled false, and NewAnalysisRun relies on that
        /// exact suffix to pick a default.
        /// </summary>
        public List<ComboBoxOptionViewModel> ExerciseNames
        {
            get
            {
                var strings = ExercisesDictionary.Keys.ToList();
                var result = new List<ComboBoxOptionViewModel>();
                for (var i = 0; i < strings.Count; i++)
                {
                    var s = strings[i];
                    var hasOption = RespondentsDataTable.ActiveRespondentsDataTable.HasDataForExercise(s);
                    if (!hasOption)
                    {
                        s = s + " (no data)";
                    }

                    result.Add(new ComboBoxOptionViewModel {IsEnabled = hasOption, Name = s});
                }

                return result;
            }
        }

        public override string MemoryKey => "UtilityRunManagerViewModel";

        public override WindowSaveMode SaveMode => WindowSaveMode.ALL;

        /// <summary>
        /// Needs both a non-empty run list and a selection, so an empty list or a null selection
        /// both give false.
        /// </summary>
        public bool HasAnalysisRuns => UtilityRuns != null && UtilityRuns.Count > 0 && SelectedUtilityRun != null;

        /// <summary>
        /// False when no run is selected; HasConjointResults below follows the same rule.
        /// </summary>
        public bool HasMaxDiffResults => SelectedUtilityRun?.HasMaxDiffExcelReport ?? false;

        public bool HasConjointResults => SelectedUtilityRun?.HasConjointExcelReport ?? false;

        public ObservableCollection<UtilityRunViewModel> UtilityRuns
        {
            get => _utilityRuns;
            set
            {
                _utilityRuns = value;
                RaisePropertyChanged("UtilityRuns");
            }
        }

        /// <summary>
        /// Always raises the change and refreshes the menu flags, but calls RefreshResults only
        /// when a different instance is assigned; reassigning the same run, as the duplicate branch
        /// of OpenSettingsClick does, skips the reload.
        /// </summary>
        public UtilityRunViewModel SelectedUtilityRun
        {
            get => _selectedUtilityRun;
            set
            {
                // Reference comparison, so two distinct run objects with equal content still count
                // as a new selection.
                var neww = !ReferenceEquals(_selectedUtilityRun, value);
                _selectedUtilityRun = value;
                RaisePropertyChanged("SelectedUtilityRun");
                if (neww)
                {
                    _selectedUtilityRun?.RefreshResults();
                }

                RefreshMenuAvailability();
            }
        }

        /// <summary>
        /// Unpacks the command parameter and runs the computation; because ComputeClick handles its
        /// own errors, results and menu flags are refreshed after success, failure or a licence
        /// refusal alike.
        /// </summary>
        private void Run(object parameter)
        {
            var p = (AnalysisTypeWithWindow) parameter;
            ComputeClick(p.AnaType, SelectedUtilityRun.Exercise, p.Window);
            SelectedUtilityRun?.RefreshResults();
            RefreshMenuAvailability();
        }

        /// <summary>
        /// exerciseVM is the selected run's exercise view model; the date is cleared first, so a
        /// run that fails or is refused keeps a null Date and the export file names that read
        /// Date.Value cannot be built for it.
        /// </summary>
        private void ComputeClick(AnalysisSettingsEnum anaType, ExerciseAnaViewModel exerciseVM, Window window)
        {
            SelectedUtilityRun.Date = null;
            var lecensed = false;
            var reason = "";
            try
            {
                // While this is true CanCloseWindow refuses to close; the finally block below
                // resets it on every exit path, early return included.
                SelectedUtilityRun.IsAnalyzing = true;
                // The domain exercise is looked up by name in the manager chosen from the selected
                // run's exercise type.
                var exercise = GetExerciseManager().ExerciseByName(exerciseVM.ExerciseName);
                var exerciseAna = exerciseVM.ExerciseAna;

                // A true result shows the warning with the exercise type and analysis name and
                // stops; when it returns false but sets the ref flag, the reason text is thrown
                // below and shown by the generic error handler.
                if (exercise.IsLicenseExceeded(ref lecensed, ref reason))
                {
                    System.Windows.MessageBox.Show(window,
                        string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_LICENSE_EXCEEDED,
                            $"{exerciseVM.ExerciseType.ToDescription()}/{exerciseVM.SelectedAnalysisOption.AnalysisNameVM.Name}"),
                        "Lighthouse Studio", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                if (lecensed)
                {
                    throw new Exception(reason);
                }

                // An analysis type with no analyzer throws ArgumentOutOfRangeException here, which
                // the generic catch reports.
                var analyzer = GetAnalyzerFromAnaType(anaType);
                // The view model passes itself as the reporter and progress meter, and the run
                // name tells the analyzer which stored run to work on; the returned value becomes
                // the run's Date.
                var date = analyzer.ComputeClicked(exercise, exerciseAna, SelectedUtilityRun.RunName, this, window);

                SelectedUtilityRun.Date = date;
                // After success the stored reason for needing a refresh is cleared, the
                // None-parameter flag is read back from the data table, and the run is persisted.
                SelectedUtilityRun.ReasonNeedsRefresh = null;
                SelectedUtilityRun.CompletedRunContainedNoneParameter =
                    RespondentsDataTable.ActiveRespondentsDataTable.HasNoneOption(SelectedUtilityRun.RunName);
                RespondentsDataTable.ActiveRespondentsDataTable.UpdateUtilityRun(SelectedUtilityRun);

                // When the data table holds a report for this run name, its bytes are loaded into
                // a workbook on the run and the run's spreadsheet-loaded command is executed,
                // presumably so the view can show it.
                if (RespondentsDataTable.ActiveRespondentsDataTable.HasReport(SelectedUtilityRun.RunName))
                {
                    var stream =
                        new MemoryStream(
                            RespondentsDataTable.ActiveRespondentsDataTable.GetExcelReport(SelectedUtilityRun.RunName));
                    SelectedUtilityRun.ResultsWorkbook = Workbook.Load(stream);
                    SelectedUtilityRun.SpreadsheetLoadedCommand.Execute(null);
                }
            }
            catch (IgnoredException)
            {
            }
            catch (Exception e)
            {
                // Picks the word for the error message: estimation types give "estimation", counts
                // reports "computation" and the ACBC interaction search "search"; e.g. a CBC_HB
                // failure reads "The following error occurred during estimation:" followed by the
                // exception message.
                var action = "";
                switch (anaType)
                {
                    case AnalysisSettingsEnum.MAXDIFF_HB:
                    case AnalysisSettingsEnum.ACA_HB:
                    case AnalysisSettingsEnum.ACA_OLS:
                    case AnalysisSettingsEnum.ACBC_HB:
                    case AnalysisSettingsEnum.ACBC_MONOREG:
                    case AnalysisSettingsEnum.ACBC_NONE_THRESHOLD:
                    case AnalysisSettingsEnum.CVA_HB:
                    case AnalysisSettingsEnum.CVA_OLS:
                    case AnalysisSettingsEnum.CVA_MONOREG:
                    case AnalysisSettingsEnum.CBC_LOGIT:
                    case AnalysisSettingsEnum.CBC_LATENTCLASS:
                    case AnalysisSettingsEnum.CBC_HB:
                    case AnalysisSettingsEnum.MAXDIFF_LOGIT:
                    case AnalysisSettingsEnum.MAXDIFF_LATENTCLASS:
                        action = "estimation";
                        break;
                    case AnalysisSettingsEnum.MAXDIFF_COUNTS:
                    case AnalysisSettingsEnum.ACBC_COUNTS_REPORT:
                    case AnalysisSettingsEnum.CBC_COUNTS:
                        action = "computation";
                        break;
                    case AnalysisSettingsEnum.ACBC_INTERACTION_SEARCH:
                        action = "search";
                        break;
                }

                System.Windows.MessageBox.Show(window,
                    "The following error occurred during " + action + ":\n\n" + e.Message, "Lighthouse Studio",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            finally
            {
                // Runs after the IgnoredException path too, which is swallowed with no message and
                // leaves Date null.
                SelectedUtilityRun.IsAnalyzing = false;
            }
        }

        /// <summary>
        /// The parameter must be an AnalysisTypeWithWindow; the selected run's results are reloaded
        /// whatever the dialog ended with.
        /// </summary>
        private void OpenAnalysisSettings(object parameter)
        {
            var p = (AnalysisTypeWithWindow) parameter;
            OpenSettingsClick(p.AnaType, p.Window);
            SelectedUtilityRun.RefreshResults();
        }

        /// <summary>
        /// Around the modal settings form the study's NameManager is unregistered and a clone
        /// registered, so edits go to the clone; after a DELETE_RESULTS or duplicate result the
        /// study takes whatever listener the event manager returns for "NameManager", while cancel,
        /// a default action or an exception re-registers the original.
        /// </summary>
        private void OpenSettingsClick(AnalysisSettingsEnum anaType, Window w)
        {
            var exercise = GetExerciseManager().ExerciseByName(SelectedUtilityRun.Exercise.ExerciseName);
            GlobalVariablesSingleton.Study.NameManager.Unregister();
            GlobalVariablesSingleton.Study.NameManager.Clone().Register();
            IAnalysisSettingsUI actualDialog = null;
            try
            {
                actualDialog = FactorySettingsDialog(anaType);
                // Only ACA and ACBC exercises are assigned; for any other exercise type both casts
                // give null and the form receives a null Exercise.
                actualDialog.Exercise = exercise as AcaExercise ?? (IExercise) (exercise as AcbcExercise);
                // The form edits a clone of the run's exercise-ana and of the study filter
                // manager, so cancelling leaves the run and the study filters untouched.
                actualDialog.ExerciseAna = (IExerciseAna) SelectedUtilityRun.Exercise.ExerciseAna.Clone();
                actualDialog.FilterManager = GlobalVariablesSingleton.Study.FilterManager.Clone();
                // Lets the form replace the exercise-ana of another run found by name; a name not
                // in the list shows a message and changes nothing.
                actualDialog.RefreshAnalysisRun = (runName, newVM) =>
                {
                    var existingRun = UtilityRuns.IndexOf(v => v.RunName == runName);
                    if (existingRun == -1)
                    {
                        System.Windows.MessageBox.Show("Could not refresh analysis run '" + runName + "'.");
                        return;
                    }

                    UtilityRuns[existingRun].Exercise.ExerciseAna = newVM.Exercise.ExerciseAna;
                    RaisePropertyChanged("UtilityRuns");
                };

                // Shown modally, owned by the Win32 handle of the calling window.
                actualDialog.ShowDialog(w.GetWin32Window());

                // The accepted settings replace the selected run's exercise-ana in place, and that
                // run's stored simulations, utilities and output files are deleted under a wait
                // cursor.
                if (actualDialog.SaveAction == AnalysisSettingsSaveAction.DELETE_RESULTS)
                {
                    SelectedUtilityRun.Exercise.ExerciseAna = actualDialog.ExerciseAna;
                    try
                    {
                        Mouse.OverrideCursor = Cursors.Wait;
                        UpdateSelectedRunAndDeleteOldResults();
                    }
                    finally
                    {
                        // Reset in finally so the wait cursor never stays on when the delete
                        // fails.
                        Mouse.OverrideCursor = null;
                    }

                    SelectedUtilityRun.RefreshResults();
                    GlobalVariablesSingleton.Study.NameManager =
                        (NameManager) GlobalVariablesSingleton.EventManager.GetListener("NameManager");
                }
                else if (actualDialog.SaveAction ==
                         AnalysisSettingsSaveAction.DUPLICATE_USE_NEW_SETTINGS)
                {
                    // The duplicate is cloned and selected before the new settings are assigned.
                    // The duplicate then takes the new settings, while the original run keeps its
                    // settings and results. The " Modified" label is made unique against the
                    // existing run names.
                    m_oUniqueLabelManager = new UniqueLabelManager();
                    m_oUniqueLabelManager.AddRange(UtilityRuns.Select(v => v.RunName), true);
                    var newRun = SelectedUtilityRun.Clone(
                        m_oUniqueLabelManager.Uniqueify(SelectedUtilityRun.RunName + " Modified", true));

                    // The duplicate is added to the list and to the data table before it is
                    // selected, so UpdateSelectedRunAndDeleteOldResults works on a stored run.
                    UtilityRuns.Add(newRun);
                    RespondentsDataTable.ActiveRespondentsDataTable.AddUtilityRun(newRun);
                    SelectedUtilityRun = newRun;
                    // Only the duplicate takes the form's exercise-ana; clearing its old results
                    // below does not touch the original run.
                    SelectedUtilityRun.Exercise.ExerciseAna = actualDialog.ExerciseAna;

                    try
                    {
                        Mouse.OverrideCursor = Cursors.Wait;
                        UpdateSelectedRunAndDeleteOldResults();
                    }
                    finally
                    {
                        Mouse.OverrideCursor = null;
                    }

                    // Same instance as already selected, so this only re-raises notifications and
                    // menu flags without calling RefreshResults.
                    SelectedUtilityRun = newRun;
                    GlobalVariablesSingleton.Study.NameManager =
                        (NameManager) GlobalVariablesSingleton.EventManager.GetListener("NameManager");
                }
                else if (actualDialog.SaveAction ==
                         AnalysisSettingsSaveAction.CANCEL ||
                         actualDialog.SaveAction == default(AnalysisSettingsSaveAction))
                {
                    // Removes the clone registered before the form was shown and puts the study's
                    // original NameManager back.
                    GlobalVariablesSingleton.EventManager.GetListener("NameManager").Unregister();
                    GlobalVariablesSingleton.Study.NameManager.Register();
                }
            }
            catch (Exception e)
            {
                // Errors from building or showing the form are reported in a Windows Forms message
                // box, and the original NameManager registration is restored as in the cancel
                // branch.
                System.Windows.Forms.MessageBox.Show(e.Message, "Lighthouse Studio",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                GlobalVariablesSingleton.EventManager.GetListener("NameManager").Unregister();
                GlobalVariablesSingleton.Study.NameManager.Register();
            }
            finally
            {
                (actualDialog as IDisposable)?.Dispose();
            }
        }

        /// <summary>
        /// Persists the selected run first, then removes its stored simulations (with the dialog
        /// service passed in), utilities and output files, each keyed by the run name.
        /// </summary>
        private void UpdateSelectedRunAndDeleteOldResults()
        {
            RespondentsDataTable.ActiveRespondentsDataTable.UpdateUtilityRun(SelectedUtilityRun);
            RespondentsDataTable.ActiveRespondentsDataTable.DeleteSimulationsForRun(SelectedUtilityRun.Exercise.ExerciseName,
                SelectedUtilityRun.RunName, _dialogService);
            RespondentsDataTable.ActiveRespondentsDataTable.DeleteUtilities(SelectedUtilityRun.RunName);
            RespondentsDataTable.ActiveRespondentsDataTable.DeleteOutputFiles(SelectedUtilityRun.RunName);
        }

        /// <summary>
        /// Needs a selected run with a Date and a loaded ResultsWorkbook; the default file name
        /// combines exercise, analysis name and the run's date.
        /// </summary>
        private void SaveReport(object obj)
        {
            var dlg = new Microsoft.Win32.SaveFileDialog
            {
                Title = "Save Excel Report",
                DefaultExt = ".xlsx",
                Filter = "Excel 2007 and later Workbook (*.xlsx)|*.xlsx|Excel 97-2003 Workbook (*.xls)|*.xls",
                FileName = "Excel Report - " + SelectedUtilityRun.Exercise.ExerciseName + " - " +
                           SelectedUtilityRun.Exercise.SelectedAnalysisOption.AnalysisNameVM.Name +
                           " - " +
                           SelectedUtilityRun.Date.Value.ToString("yyyy-MMM-dd - h_mm tt") + ".xlsx"
            };

            if (dlg.ShowDialog() == true)
            {
                var pathName = dlg.FileName;
                var format = WorkbookFormat.Excel2007;
                // The format follows the chosen extension: "Report.XLS" lowercases to ".xls" and
                // saves as Excel 97-2003, while ".xlsx" does not end with ".xls" and stays Excel
                // 2007.
                if (pathName.ToLower().EndsWith(".xls"))
                {
                    format = WorkbookFormat.Excel97To2003;
                }

                SelectedUtilityRun.ResultsWorkbook.SetCurrentFormat(format);
                try
                {
                    SelectedUtilityRun.ResultsWorkbook.Save(pathName);
                }
                catch (Exception e)
                {
                    // Save failures are shown and not rethrown, so the command never fails
                    // outward.
                    System.Windows.MessageBox.Show("Unable to save Summary Report: \n\n" + e.Message);
                }
            }
        }

        private void OpenOutputFolder(object obj)
        {
            // The folder is Study.Path\Analysis Runs\<run name>.
            var pathName = Alphaleonis.Win32.Filesystem.Path.Combine(GlobalVariablesSingleton.Study.Path, "Analysis Runs",
                SelectedUtilityRun.RunName);
            // A non-empty result string means the shell could not open the folder, and that text
            // is shown with the path.
            var result = SystemHelpers.ShellExecute("explore", pathName, ProcessWindowStyle.Normal, "", "");
            if (!string.IsNullOrEmpty(result))
            {
                System.Windows.MessageBox.Show("Unable to open folder: \n\n" + pathName +
                                               " \n\nfor the following reason:\n\n" + result);
            }
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure sets ErrorText and returns false:
        /// duplicates, blanks, names over 100 characters, then runs still analyzing. E.g. runs "A"
        /// and "A" give 1 distinct name against 2, so the uniqueness message wins; two blank names
        /// also trip the uniqueness check first.
        /// </summary>
        private bool CanCloseWindow(object obj)
        {
            ErrorText = "";

            if (UtilityRuns.Select(v => v.RunName).Distinct().Count() !=
                UtilityRuns.Select(v => v.RunName).Count())
            {
                ErrorText = "Analysis run labels must be unique.";
                return false;
            }

            if (UtilityRuns.Any(v => string.IsNullOrEmpty(v.RunName)))
            {
                ErrorText = "Analysis run labels cannot be blank.";
                return false;
            }

            // Null names cannot reach this Length read, because the blank check above has already
            // returned false for them.
            if (UtilityRuns.Any(v => v.RunName.Length > 100))
            {
                ErrorText = "Analysis run labels must be 100 characters or less.";
                return false;
            }

            if (UtilityRuns.Any(v => v.IsAnalyzing))
            {
                ErrorText = "Wait for all analysis runs to complete.";
                return false;
            }

            return true;
        }

        private void CloseWindow(object obj)
        {
        }

        /// <summary>
        /// The parameter is an exercise name; with null, the first exercise without the " (no
        /// data)" suffix is used, and First throws InvalidOperationException when every exercise
        /// lacks data.
        /// </summary>
        private void NewAnalysisRun(object parameter)
        {
            var name = (string) parameter;
            if (name == null)
            {
                name = ExerciseNames.First(v => v.Name.IndexOf(" (no data)") == -1).Name;
            }

            var exerciseName = name;
            m_oUniqueLabelManager = new UniqueLabelManager();
            m_oUniqueLabelManager.AddRange(UtilityRuns.Select(v => v.RunName), true);
            // The run gets a clone of the template exercise view model and the label "Analysis run
            // 1", made unique against existing run names.
            var run = new UtilityRunViewModel(_dialogService, _licenseManager,
                m_oUniqueLabelManager.Uniqueify("Analysis run 1", true), ExercisesDictionary[exerciseName].Clone());
            UtilityRuns.Add(run);
            // The first analysis option is selected, so each exercise is expected to offer at
            // least one.
            run.Exercise.SelectedAnalysisOption = run.Exercise.AnalysisOptions[0];
            // Re-evaluating CanExecute reruns CanCloseWindow, which updates ErrorText as labels
            // are edited or runs start and stop analyzing.
            run.RunNameChanged += (a, b) => { CloseWindowCommand.CanExecute(null); };
            run.IsAnalyzingChanged += (a, b) => { CloseWindowCommand.CanExecute(null); };
            // Whenever the run reloads its results, the manager's menu flags are raised again.
            run.RefreshResultsHandler = () => { RefreshMenuAvailability(); };

            // The filtered respondent count is copied from the exercise-ana at creation time.
            run.RespondentCountMatchingFilter = run.Exercise.ExerciseAna.RespondentCountMatchingFilter;
            // Stored in the data table before it is selected, so the RefreshResults triggered by
            // the selection reads a stored run.
            RespondentsDataTable.ActiveRespondentsDataTable.AddUtilityRun(run);

            SelectedUtilityRun = run;
        }
        
        /// <summary>
        /// Clones the selected run under a label made unique from its own name, stores it, and
        /// selects it; the last list item is the clone just added.
        /// </summary>
        private void DuplicateAnalysisRun(object parameter)
        {
            m_oUniqueLabelManager = new UniqueLabelManager();
            m_oUniqueLabelManager.AddRange(UtilityRuns.Select(v => v.RunName), true);
            var newRun = SelectedUtilityRun.Clone(
                m_oUniqueLabelManager.Uniqueify(SelectedUtilityRun.RunName, true));
            UtilityRuns.Add(newRun);
            RespondentsDataTable.ActiveRespondentsDataTable.AddUtilityRun(newRun);
            SelectedUtilityRun = UtilityRuns[UtilityRuns.Count - 1];
        }

        /// <summary>
        /// When the parameter carries a dock manager and tab name, the first visible pane whose
        /// header text equals that name is activated and the dock manager's close-active-document
        /// command is run; a null parameter, as from the list's Remove handler, skips that part.
        /// </summary>
        private void DeleteUtilityRun(object parameter)
        {
            if (parameter is DockManagerSelectedTabNameInfo p)
            {
                // The panes are copied to a list before the loop, so activating a pane cannot
                // disturb the enumeration.
                foreach (var pane in p.DockManager.GetPanes(Infragistics.Windows.DockManager.PaneNavigationOrder
                    .VisibleOrder)
                    .ToList())
                {
                    if (pane.Header.ToString() == p.TabName)
                    {
                        pane.Activate();
                        break;
                    }
                }

                Infragistics.Windows.DockManager.DockManagerCommands.CloseActiveDocument.Execute(null, p.DockManager);
            }

            // Clears the selection once no runs remain, so the flags raised by RefreshRuns turn
            // false.
            if (UtilityRuns.Count == 0)
            {
                SelectedUtilityRun = null;
            }

            RefreshRuns();
        }

        /// <summary>
        /// Exports the selected run's utilities to the format picked by extension; any failure,
        /// including a run with no Date or an unsupported extension, is caught and shown as one
        /// message.
        /// </summary>
        private void ExportUtilities(object parameter)
        {
            try
            {
                var filter = GetUtilitiesFilter();

                var dlg = new Microsoft.Win32.SaveFileDialog
                {
                    Title = "Save Utilities",
                    DefaultExt = ".csv",
                    Filter = filter,
                    FileName = "Utilities - " + SelectedUtilityRun.Exercise.ExerciseName + " - " +
                               SelectedUtilityRun.RunName + " - " +
                               SelectedUtilityRun.Exercise.SelectedAnalysisOption.AnalysisNameVM.Name +
                               " - " +
                               SelectedUtilityRun.Date.Value.ToString("yyyy-MMM-dd - h_mm tt") +
                               " - " +
                               SelectedUtilityRun.PreferredUtilityRescalingMethod.Name +
                               ".csv"
                };

                if (dlg.ShowDialog() == true)
                {
                    var filename = dlg.FileName;

                    // GetExtension results are lowercased, so ".CSV" counts as CSV; a null
                    // extension falls to the default and throws.
                    switch (Alphaleonis.Win32.Filesystem.Path.GetExtension(filename)?.ToLower())
                    {
                        case ".csv":
                            UtilityWriters.WriteUtilitiesToCSV(_licenseManager, filename, SelectedUtilityRun);
                            break;
                        case ".hbu":
                            // E.g. "Utilities - ... - Zero-Centered Differences.hbu" is saved as
                            // "Utilities - ... - Raw.hbu".
                            filename = filename.Replace("Zero-Centered Differences", "Raw");
                            // The .hbu writer takes only the licence manager's demo flag, while
                            // the CSV writer takes the whole licence manager.
                            UtilityWriters.WriteUtilitiesToHbu(filename, SelectedUtilityRun, _licenseManager.IsDemo);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    System.Windows.MessageBox.Show("Utilities exported successfully.", "Lighthouse Studio");
                }
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show("Unable to export utilities.  \n\nError: " + e.Message,
                    "Lighthouse Studio");
            }
        }


        private void ExportMaxDiffScores(object parameter)
        {
            try
            {
                var dlg = new Microsoft.Win32.SaveFileDialog
                {
                    Title = "Save Scores",
                    DefaultExt = ".csv",
                    Filter = "Comma-separated values (*.csv)|*.csv"
                };
                // The cast throws for runs whose exercise-ana is not a MaxDiff one, which the
                // catch below reports.
                var ana = (CMaxDiffExerciseAna) SelectedUtilityRun.Exercise.ExerciseAna;
                // Scores count as anchored when direct or indirect anchoring is used; that choice
                // selects which preferred rescaling method names the file.
                var anchored = ana.UseDirectLogicInAnalysis || ana.UseIndirectInAnalysis;
                dlg.FileName = "Scores - " + SelectedUtilityRun.Exercise.ExerciseName + " - " +
                               SelectedUtilityRun.RunName + " - " +
                               SelectedUtilityRun.Exercise.SelectedAnalysisOption.AnalysisNameVM.Name +
                               " - " +
                               SelectedUtilityRun.Date.Value.ToString("yyyy-MMM-dd - h_mm tt") +
                               " - " + (anchored
                                   ? SelectedUtilityRun.PreferredMaxDiffAnchoredScoresRescalingMethod.ToDescription()
                                   : SelectedUtilityRun.PreferredMaxDiffNotAnchoredScoresRescalingMethod
                                       .ToDescription()) +
                               ".csv";

                if (dlg.ShowDialog() == true)
                {
                    UtilityWriters.WriteMaxDiffScoresToCSV(dlg.FileName, SelectedUtilityRun, _licenseManager);
                    System.Windows.MessageBox.Show("Scores exported successfully.", "Lighthouse Studio");
                }
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show("Unable to export scores.  \n\nError: " + e.Message,
                    "Lighthouse Studio");
            }
        }

        /// <summary>
        /// The filter order makes CSV index 1 and .hbu index 2 in the save dialog.
        /// </summary>
        private string GetUtilitiesFilter()
        {
            const string baseLevelFilter =
                "Comma-separated values (*.csv)|*.csv|Legacy conjoint file (*.hbu)|*.hbu";

            return baseLevelFilter;
        }


        /// <summary>
        /// The parameter must be the owner window; the form is pre-filled from the values stored
        /// for the selected run.
        /// </summary>
        private void OpenExportSettings(object parameter)
        {
            var w = (Window) parameter;
            var vm = new UtilityExportSettingsViewModel();
            // SingleOrDefault leaves the selection null when no listed method matches the stored
            // value, and throws if several match.
            vm.SelectedRescalingMethod = vm.RescalingMethods.SingleOrDefault(v =>
                v.Value == RespondentsDataTable.ActiveRespondentsDataTable.GetPreferredUtilityRescalingMethod(
                    SelectedUtilityRun.RunName));
            vm.IncludeImportances =
                RespondentsDataTable.ActiveRespondentsDataTable.GetIncludeImportances(SelectedUtilityRun.RunName);

            var dlg = new UtilityExportOptionsWindow
            {
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                ShowInTaskbar = false,
                Owner = w,
                DataContext = vm
            };
            // The dialog result is not checked, so whatever the view model holds after it closes
            // is copied to the run and stored in the data table.
            dlg.ShowDialog();
            SelectedUtilityRun.PreferredUtilityRescalingMethod = vm.SelectedRescalingMethod;
            RespondentsDataTable.ActiveRespondentsDataTable.UpdatePreferredUtilityRescalingMethod(
                SelectedUtilityRun.RunName, vm.SelectedRescalingMethod);
            RespondentsDataTable.ActiveRespondentsDataTable.UpdateIncludeImportances(SelectedUtilityRun.RunName,
                vm.IncludeImportances);
        }

        /// <summary>
        /// Same pattern as OpenExportSettings for MaxDiff scores; both anchored and non-anchored
        /// methods are edited and stored whatever the dialog result.
        /// </summary>
        private void OpenScoresExportSettings(object parameter)
        {
            var w = (Window) parameter;
            var vm = new MaxDiffScoresExportSettingsViewModel();
            vm.SelectedAnchoredRescalingMethod =
                RespondentsDataTable.ActiveRespondentsDataTable.GetPreferredMaxDiffAnchoredScoresRescalingMethod(
                    SelectedUtilityRun.RunName);
            vm.SelectedNotAnchoredRescalingMethod =
                RespondentsDataTable.ActiveRespondentsDataTable.GetPreferredMaxDiffNotAnchoredScoresRescalingMethod(
                    SelectedUtilityRun.RunName);
            // Throws for non-MaxDiff runs; unlike the export command, nothing here catches it.
            var ana = (CMaxDiffExerciseAna) SelectedUtilityRun.Exercise.ExerciseAna;
            vm.IsAnchored = ana.UseDirectLogicInAnalysis || ana.UseIndirectInAnalysis;

            var dlg = new MaxDiffScoresExportOptionsWindow
            {
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                ShowInTaskbar = false,
                Owner = w,
                DataContext = vm
            };
            dlg.ShowDialog();
            SelectedUtilityRun.PreferredMaxDiffAnchoredScoresRescalingMethod = vm.SelectedAnchoredRescalingMethod;
            SelectedUtilityRun.PreferredMaxDiffNotAnchoredScoresRescalingMethod = vm.SelectedNotAnchoredRescalingMethod;
            RespondentsDataTable.ActiveRespondentsDataTable.UpdatePreferredMaxDiffAnchoredScoresRescalingMethod(
                SelectedUtilityRun.RunName, vm.SelectedAnchoredRescalingMethod);
            RespondentsDataTable.ActiveRespondentsDataTable.UpdatePreferredMaxDiffNotAnchoredScoresRescalingMethod(
                SelectedUtilityRun.RunName, vm.SelectedNotAnchoredRescalingMethod);
        }

        /// <summary>
        /// Builds a run manager from the runs stored for one exercise, leaving out runs whose
        /// selected analysis produces no utilities.
        /// </summary>
        public UtilityRunManager GetRunManagerByExerciseName(string exName, bool bIsDemo)
        {
            var manager = new UtilityRunManager();
            var runList = RespondentsDataTable.ActiveRespondentsDataTable.GetUtilityRunsByExerciseName(exName, false);
            // Iterates a snapshot of the stored runs.
            foreach (var run in runList.ToList())
            {
                if (!run.Exercise.ExerciseAna.GeneratesUtilities(run.Exercise.SelectedAnalysisOption))
                {
                    continue;
                }

                UtilityDataProvider dp;
                // Latent class runs give one provider per group count from MinGroups to MaxGroups
                // inclusive; e.g. 2 to 5 adds four providers with 2, 3, 4 and 5, and MinGroups
                // above MaxGroups adds none.
                if (run.Exercise.SelectedAnalysisOption == AnalysisSettingsEnum.CBC_LATENTCLASS)
                {
                    var ana = (CCbcExerciseAna) run.Exercise.ExerciseAna;
                    int min = ana.LatentClassSettings.MinGroups;
                    int max = ana.LatentClassSettings.MaxGroups;
                    for (var i = min; i <= max; i++)
                    {
                        dp = new UtilityDataProvider(run, bIsDemo, true, i);
                        manager.Add(dp);
                    }
                }
                else
                {
                    // Every other utility-producing run gives a single provider with group count
                    // -1.
                    dp = new UtilityDataProvider(run, bIsDemo, true, -1);
                    manager.Add(dp);
                }
            }

            return manager;
        }

        /// <summary>
        /// Maps each analysis type to a new analyzer sharing the dialog service and licence
        /// manager; both interaction-search types use InteractionSearchTool, and any other value
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        private Analyzer GetAnalyzerFromAnaType(AnalysisSettingsEnum anaType)
        {
            Analyzer analyzer = null;
            switch (anaType)
            {
                case AnalysisSettingsEnum.MAXDIFF_HB:
                    analyzer = new MaxDiffScoresHb(_dialogService, _licenseManager);
                    break;
                case AnalysisSettingsEnum.MAXDIFF_COUNTS:
                    analyzer = new MaxDiffCounts(_dialogService, _licenseManager);
                    break;
                case AnalysisSettingsEnum.ACA_HB:
                    analyzer = new AcaHb(_dialogService, _licenseManager);
                    break;
                case AnalysisSettingsEnum.ACA_OLS:
                    analyzer = new AcaOls(_dialogService, _licenseManager);
                    break;
                case AnalysisSettingsEnum.ACBC_HB:
                    analyzer = new AcbcHb(_dialogService, _licenseManager);
                    break;
                case AnalysisSettingsEnum.ACBC_MONOREG:
                    analyzer = new AcbcMonoReg(_dialogService, _licenseManager);
                    break;
                case AnalysisSettingsEnum.ACBC_NONE_THRESHOLD:
                    analyzer = new AcbcNoneThreshold(_dialogService, _licenseManager);
                    break;
                case AnalysisSettingsEnum.ACBC_COUNTS_REPORT:
                    analyzer = new AcbcCountsReport(_dialogService, _licenseManager);
                    break;
                case AnalysisSettingsEnum.CVA_HB:
                    analyzer = new CvaHb(_dialogService, _licenseManager);
                    break;
                case AnalysisSettingsEnum.CVA_OLS:
                    analyzer = new CvaOls(_dialogService, _licenseManager);
                    break;
                case AnalysisSettingsEnum.CVA_MONOREG:
                    analyzer = new CvaMonoReg(_dialogService, _licenseManager);
                    break;
                case AnalysisSettingsEnum.CBC_COUNTS:
                    analyzer = new CbcCounts(_dialogService, _licenseManager);
                    break;
                case AnalysisSettingsEnum.CBC_LOGIT:
                    analyzer = new CbcLogit(_dialogService, _licenseManager);
                    break;
                case AnalysisSettingsEnum.CBC_LATENTCLASS:
                    analyzer = new CbcLatentClass(_dialogService, _licenseManager);
                    break;
                case AnalysisSettingsEnum.CBC_HB:
                    analyzer = new CbcHb(_dialogService, _licenseManager);
                    break;
                case AnalysisSettingsEnum.MAXDIFF_LOGIT:
                    analyzer = new MaxDiffScoresLogit(_dialogService, _licenseManager);
                    break;
                case AnalysisSettingsEnum.MAXDIFF_LATENTCLASS:
                    analyzer = new MaxDiffLatentClass(_dialogService, _licenseManager);
                    break;
                case AnalysisSettingsEnum.ACBC_INTERACTION_SEARCH:
                    analyzer = new InteractionSearchTool(_dialogService, _licenseManager);
                    break;
                case AnalysisSettingsEnum.CBC_INTERACTION_SEARCH:
                    analyzer = new InteractionSearchTool(_dialogService, _licenseManager);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(anaType));
            }

            return analyzer;
        }

        /// <summary>
        /// Chooses the study's exercise manager from the selected run's exercise type; an unlisted
        /// type throws ArgumentOutOfRangeException.
        /// </summary>
        private IExerciseManager GetExerciseManager()
        {
            switch (SelectedUtilityRun.Exercise.ExerciseType)
            {
                case ExerciseType.MXD:
                    return GlobalVariablesSingleton.Study.MaxDiffManager;
                case ExerciseType.ACA:
                    return GlobalVariablesSingleton.Study.AcaManager;
                case ExerciseType.CVA:
                    return GlobalVariablesSingleton.Study.CvaManager;
                case ExerciseType.ACBC:
                    return GlobalVariablesSingleton.Study.AcbcManager;
                case ExerciseType.CBC:
                    return GlobalVariablesSingleton.Study.CbcManager;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Every listed type gets the same settings form, built with the selected run's report flag
        /// and name; a type not listed returns null.
        /// </summary>
        private IAnalysisSettingsUI FactorySettingsDialog(AnalysisSettingsEnum anaType)
        {
            IAnalysisSettingsUI result = null;
            switch (anaType)
            {
                case AnalysisSettingsEnum.MAXDIFF_HB:
                case AnalysisSettingsEnum.MAXDIFF_COUNTS:
                case AnalysisSettingsEnum.ACA_HB:
                case AnalysisSettingsEnum.ACA_OLS:
                case AnalysisSettingsEnum.ACBC_HB:
                case AnalysisSettingsEnum.ACBC_MONOREG:
                case AnalysisSettingsEnum.ACBC_NONE_THRESHOLD:
                case AnalysisSettingsEnum.ACBC_COUNTS_REPORT:
                case AnalysisSettingsEnum.CVA_HB:
                case AnalysisSettingsEnum.CVA_OLS:
                case AnalysisSettingsEnum.CVA_MONOREG:
                case AnalysisSettingsEnum.CBC_COUNTS:
                case AnalysisSettingsEnum.CBC_LOGIT:
                case AnalysisSettingsEnum.CBC_LATENTCLASS:
                case AnalysisSettingsEnum.CBC_HB:
                case AnalysisSettingsEnum.MAXDIFF_LOGIT:
                case AnalysisSettingsEnum.MAXDIFF_LATENTCLASS:
                case AnalysisSettingsEnum.ACBC_INTERACTION_SEARCH:
                case AnalysisSettingsEnum.CBC_INTERACTION_SEARCH:
                    result = new AnalysisSettingsForm(_dialogService, _licenseManager, anaType,
                        SelectedUtilityRun.HasExcelReport,
                        SelectedUtilityRun.RunName);
                    break;
            }

            return result;
        }

        #region Progress meter

        public bool Failed { get; set; }

        /// <summary>
        /// These progress members are reached because ComputeClick hands this view model to each
        /// analyzer; each call is accepted and has no effect.
        /// </summary>
        public void SendTitleMessage(string strTitle)
        {
            return;
        }

        public void SendMessage(string strMsg)
        {
            return;
        }

        public void SendProgress(int iProgress)
        {
            return;
        }

        public void Begin()
        {
            return;
        }

        public void End()
        {
            return;
        }

        public void EnableVisualProgress(bool bEnable)
        {
            return;
        }

        /// <summary>
        /// Returns false, so a caller is told cancelling could not be enabled.
        /// </summary>
        public bool EnableCancel(bool bEnable)
        {
            return false;
        }

        public void SetParameters(int iMin, int iMax, int iIncrement = 1)
        {
            return;
        }

        public void SetPosition(int iPosition, string strMsg = "")
        {
            return;
        }

        public void IncrementPosition(string strMsg = "")
        {
            return;
        }

        /// <summary>
        /// Always false, so no analysis is cancelled through this object.
        /// </summary>
        public bool CheckForCancel()
        {
            return false;
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Only drops references to runs, exercises, texts and commands; none of the objects it
        /// held are disposed here.
        /// </summary>
        public void Dispose()
        {
            _selectedUtilityRun = null;
            _utilityRuns = null;
            ExercisesDictionary = null;
            _errorText = null;
            _windowTitle = null;
            m_oUniqueLabelManager = null;
            SaveReportCommand = null;
            OpenOutputFolderCommand = null;
            ExportUtilitiesCommand = null;
            ExportMaxDiffScoresCommand = null;
            OpenExportSettingsCommand = null;
            OpenScoresExportSettingsCommand = null;
            NewAnalysisRunCommand = null;
            DuplicateAnalysisRunCommand = null;
            DeleteUtilityRunCommand = null;
            CloseWindowCommand = null;
            RenameAnalysisRunCommand = null;
            CallAnalysisCallbackCommand = null;
            OpenAnalysisSettingsActionCommand = null;
        }

        #endregion

        #region Refresh methods

        /// <summary>
        /// Raises the title notification again without changing the title.
        /// </summary>
        public void RefreshWindowTitle()
        {
            RaisePropertyChanged("WindowTitle");
        }

        /// <summary>
        /// Raises the list notification, then the menu flags and the selection notification, and
        /// lastly reloads the selected run's results when one exists.
        /// </summary>
        public void RefreshRuns()
        {
            RaisePropertyChanged("UtilityRuns");
            RefreshMenuAvailability();
            RaisePropertyChanged("SelectedUtilityRun");
            SelectedUtilityRun?.RefreshResults();
        }

        /// <summary>
        /// Re-raises the four derived flags; each is computed on read, so this is what makes bound
        /// menus pick up a new selection or new results.
        /// </summary>
        private void RefreshMenuAvailability()
        {
            RaisePropertyChanged("HasAnalysisRuns");
            RaisePropertyChanged("HasMaxDiffResults");
            RaisePropertyChanged("HasConjointResults");
            RaisePropertyChanged("ShowOutputFolder");
        }

        #endregion
    }
}
