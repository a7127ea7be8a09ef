/*
 * Backs an analysis-manager window that keeps a list of analysis runs, each holding its own clone
 * of an exercise template, and tracks which run is selected. Commands create, duplicate, rename,
 * delete, configure, run and export runs. Each command that changes a run saves it through
 * _dataManager and then re-raises the derived flags so menus and panels re-read them. Running an
 * analysis picks an Analyzer for the analysis type, hands it this object as the progress adapter,
 * and afterwards loads the stored Excel report into the run. Closing the window is refused while
 * run labels are invalid or any run is still analyzing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Prism.Commands;
using Prism.Mvvm;
using CalvaVel.Tools.PerlWriter.Visitors;
using CalvaVel.Tools.Visitors;
using BRASATEC.Desktop.ApiProvider.Perltools;
using BRASATEC.Desktop.Legacy.Progress;
using BRASATEC.Desktop.LighthouseStudio.Core.Wpf.Converters;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.UtilityClasses;
using BRASATEC.ZaldeVia.WPF.Windows;
using Workbook = Infragistics.Documents.Excel.Workbook;
using WorkbookFormat = Infragistics.Documents.Excel.WorkbookFormat;
using DockManagerCommands = Infragistics.Windows.DockManager.DockManagerCommands;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.UniqueLabelManager;
using WinApplication = System.Windows.Application;
using BRASATEC.Shared.OperationResult;

namespace BRASATEC.ZaldeVia.ViewModels
{
	/// <summary>
	/// Of the progress interfaces, only the adapter methods touch run state. The members in the
	/// IReporter, IReportProgress and IProgressMeter regions are empty or return a constant false.
	/// </summary>
	public class AnalysisManagerWindowViewModel : BindableBase, IReporter, IReportProgress, IProgress<ProgressUpdate>, IProgressMeter, IAnalysisManagerProgressAdapter, IInitializeProgress
	{
		#region INITIAL INITIALIZATION

		/// <summary>
		/// The public constructor supplies these dependencies, and this class passes them on to the
		/// analyzers, export writers and settings form it creates.
		/// </summary>
		private readonly ILicenseManager _licenseManager;
		private readonly WritePerlSymbolTable _analysisSymbolTable;
		private readonly ICalvaVelConfiguration _analysisConfiguration;
		private readonly DataManager _dataManager;
		private readonly IEventManager _eventManager;
		private readonly IPerlToolsApiProvider _perlToolsApiProvider;
		/// <summary>
		/// Used only by the settings form and by the MaxDiff logit analyzer, together with the Perl
		/// tools provider.
		/// </summary>
		private readonly int _portNumber;

		private string _windowTitle;
		/// <summary>
		/// Raises the notification without changing the value, so bindings re-read the title.
		/// </summary>
		public void RefreshWindowTitle()
		{
			this.RaisePropertyChanged(nameof(WindowTitle));
		}

		/// <summary>
		/// Raises notifications for the collection, the menu flags and the selection, then reloads
		/// the selected run's results. DeleteUtilityRun ends with this call so the view matches the
		/// collection after a tab closes.
		/// </summary>
		public void RefreshRuns()
		{
			this.RaisePropertyChanged(nameof(UtilityRuns));
			RefreshMenuAvailability();

			this.RaisePropertyChanged(nameof(SelectedUtilityRun));
			SelectedUtilityRun?.RefreshResults();
		}

		public System.Windows.Visibility AppMenuVisibility => System.Windows.Visibility.Collapsed;

		/// <summary>
		/// Builds only the commands. The public constructor chains here through this(), so every
		/// command exists before any run is created. Only Rename and Run have a can-execute
		/// predicate, and both require a selected run.
		/// </summary>
		private AnalysisManagerWindowViewModel()
		{
			SaveReportCommand = new BasicCommand(SaveReport);
			OpenOutputFolderCommand = new BasicCommand(OpenOutputFolder);
			ExportUtilitiesCommand = new BasicCommand(ExportUtilities);
			ExportMaxDiffScoresCommand = new BasicCommand(ExportMaxDiffScores);
			OpenExportSettingsCommand = new BasicCommand(OpenExportSettings);
			OpenScoresExportSettingsCommand = new BasicCommand(OpenScoresExportSettings);
			NewAnalysisRunCommand = new BasicCommand(NewAnalysisRun);
			DuplicateAnalysisRunCommand = new BasicCommand(DuplicateAnalysisRun);
			DeleteUtilityRunCommand = new BasicCommand(DeleteUtilityRun);
			// Takes the window's CancelEventArgs so ClosingWindow can veto the close by setting
			// Cancel.
			ClosingWindowCommand = new DelegateCommand<System.ComponentModel.CancelEventArgs>(ClosingWindow);

			RenameAnalysisRunCommand = new BasicCommand(RenameAnalysisRun, CanRenameAnalysisRun);
			RunAnalysisCommand = new BasicCommand(RunAnalysis, CanRunAnalysis);
			OpenAnalysisSettingsCommand = new BasicCommand(OpenAnalysisSettings, o => true);

		}
		public AnalysisManagerWindowViewModel(bool isDemo,
			IDialogService dialogService,
			ILicenseManager licenseManager,
			WritePerlSymbolTable symbolTable,
			ICalvaVelConfiguration configuration,
			DataManager dataManager,
			IEventManager eventManager,
			IPerlToolsApiProvider perlToolsApiProvider, int portNumber) : this()
		{
			DialogService = dialogService;
			_licenseManager = licenseManager;
			_analysisSymbolTable = symbolTable;
			_analysisConfiguration = configuration;
			_dataManager = dataManager;
			_eventManager = eventManager;
			_perlToolsApiProvider = perlToolsApiProvider;
			_portNumber = portNumber;

			// For example, isDemo true gives "Analysis Manager - Demo" and false gives plain
			// "Analysis Manager".
			WindowTitle = "Analysis Manager" + (isDemo ? " - Demo" : "");

			UtilityRuns = new ObservableCollection<AnalysisRunViewModel>();
			// With a null parameter, DeleteUtilityRun skips the dock-pane branch. Any removal
			// therefore only clears the selection when the collection became empty and re-raises
			// the run and menu notifications.
			UtilityRuns.CollectionChanged += (sender, args) =>
			{
				if (args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
				{
					DeleteUtilityRunCommand.Execute(null); // In order to show the HasNoAnalysisRuns text when the last tab is closed.
				}
			};

			// Builds one template view model per exercise, keyed by its name. New runs receive a
			// Clone of a template, not the template itself. Dictionary.Add throws
			// ArgumentException if the same name appears twice.
			var names = GlobalVariablesSingleton.Study.GetExerciseNames(true);
			ExercisesDictionary = new Dictionary<string, ExerciseAnaViewModel>();
			foreach (var name in names)
			{
				var ea = GlobalVariablesSingleton.Study.GetExerciseByName(name);
				var eavm = new ExerciseAnaViewModel(
					ea.CreateExerciseAna(), 
					name, DialogService, _licenseManager, _analysisSymbolTable, _analysisConfiguration, _dataManager);

				ExercisesDictionary.Add(name, eavm);
			}

			if (UtilityRuns.Count > 0) { SelectedUtilityRun = UtilityRuns[0]; }
		}


		#endregion

		#region FIELDS

		/// <summary>
		/// Holds the message from the last CanCloseWindow check. That method clears it to an empty
		/// string whenever it runs.
		/// </summary>
		private string _errorText;
		/// <summary>
		/// Replaced with a fresh instance every time a run label must be made distinct, and seeded
		/// each time with the current run names.
		/// </summary>
		private UniqueLabelManager _uniqueLabelManager;
		/// <summary>
		/// Set by ComputeClickAsync and returned by StartCustomProgress. It stays null until an
		/// analysis has started.
		/// </summary>
		private Window _analysisMangerWindow;
		private ObservableCollection<AnalysisRunViewModel> _utilityRuns;
		private AnalysisRunViewModel _selectedUtilityRun;
		/// <summary>
		/// CSV is the first filter entry and HBU the second. ExportUtilities chooses a writer from
		/// the extension of the picked path, not from the filter index.
		/// </summary>
		private readonly string _utilitiesFilter = "Comma-separated values (*.csv)|*.csv|Part Worths File (*.hbu)|*.hbu";
		#endregion


		#region PROPERTIES

		public string WindowTitle
		{
			get => _windowTitle;
			set
			{
				_windowTitle = value;
				this.RaisePropertyChanged(nameof(WindowTitle));
			}
		}

		public string ErrorText
		{
			get => _errorText;
			set
			{
				_errorText = value;
				this.RaisePropertyChanged(nameof(ErrorText));
			}
		}

		/// <summary>
		/// Reflects only the selected run and is false when nothing is selected. Other runs can
		/// still be analyzing, which CanCloseWindow checks separately across all runs.
		/// </summary>
		public bool IsAnalyzing => SelectedUtilityRun?.IsAnalyzing ?? false;

		public bool ShowOutputFolder
		{
			// True only when a run is selected and its exercise reports that the currently
			// selected analysis type writes output files.
			get { return SelectedUtilityRun != null && SelectedUtilityRun.Exercise.ExerciseAna.WritesAnyOutputFiles(SelectedUtilityRun.Exercise.SelectedAnalysisOption.AnalysisType); }
		}

		public IDialogService DialogService { get; }
		public Dictionary<string, ExerciseAnaViewModel> ExercisesDictionary { get; set; }

		/// <summary>
		/// Rebuilt on every read from the dictionary keys and current data availability. For
		/// example, a key "Ex1" without data yields the entry "Ex1 (no data)" with IsEnabled false.
		/// NewAnalysisRun relies on this suffix to find an exercise that has data.
		/// </summary>
		public List<ComboBoxOptionViewModel> ExerciseNames
		{
			get
			{
				var exerciseNames = ExercisesDictionary.Keys.ToList();
				var output = new List<ComboBoxOptionViewModel>(); 

				for (int i = 0; i < exerciseNames.Count; i++)
				{
					var name = exerciseNames[i];
					bool hasData = _dataManager.HasDataForExercise(name);
					if (!hasData) { name += " (no data)"; }

					output.Add(new ComboBoxOptionViewModel() { IsEnabled = hasData, Name = name });
				}

				return output;
			}
		}

		/// <summary>
		/// All three flags are derived values with no setter, so RefreshMenuAvailability must raise
		/// them whenever the runs or the selection change.
		/// </summary>
		public bool HasAnalysisRuns => UtilityRuns != null && UtilityRuns.Count > 0 && SelectedUtilityRun != null;
		public bool HasMaxDiffResults => SelectedUtilityRun?.HasMaxDiffExcelReport ?? false;
		public bool HasConjointResults => SelectedUtilityRun?.HasConjointExcelReport ?? false;

		public ObservableCollection<AnalysisRunViewModel> UtilityRuns { get => _utilityRuns; set { _utilityRuns = value; this.RaisePropertyChanged(nameof(UtilityRuns)); } }

		/// <summary>
		/// The setter always raises the change and refreshes the menu flags, but reloads results
		/// only when the reference actually changes. Assigning the same run again therefore skips
		/// RefreshResults.
		/// </summary>
		public AnalysisRunViewModel SelectedUtilityRun
		{
			get => _selectedUtilityRun;
			set
			{
				var hasChanged = _selectedUtilityRun != value;
				_selectedUtilityRun = value;
				this.RaisePropertyChanged(nameof(SelectedUtilityRun));
				if (hasChanged) { _selectedUtilityRun?.RefreshResults(); }
				RefreshMenuAvailability();
			}
		}
		#endregion
		#region COMMANDS

		public BasicCommand NewAnalysisRunCommand { get; set; }

		/// <summary>
		/// The parameter is an exercise name. When it is null, the first combo entry without the "
		/// (no data)" suffix is used, and such an entry's Name equals its dictionary key. If every
		/// exercise lacks data, First throws InvalidOperationException.
		/// </summary>
		private async void NewAnalysisRun(object parameter)
		{
			string exerciseName = (string)parameter ??
								  ExerciseNames.First(v => v.Name.IndexOf(" (no data)") == -1).Name;

			// The manager is seeded with every existing run name, so Uniqueify can make the
			// default label distinct from them.
			_uniqueLabelManager =
				new UniqueLabelManager(checkSnapshot: false, checkWorkingDirectory: false, workingDirectory: null);
			_uniqueLabelManager.AddRange(UtilityRuns.Select(v => v.RunName), true);

			var newVM = new AnalysisRunViewModel(
				DialogService, _licenseManager,
				_uniqueLabelManager.Uniqueify("Analysis run 1", true),
				ExercisesDictionary[exerciseName].Clone(), _analysisSymbolTable, _analysisConfiguration, _dataManager);
			// The run joins the collection before it is saved, so its tab appears at once.
			// Selection waits until saving finishes.
			UtilityRuns.Add(newVM);

			newVM.Exercise.SelectedAnalysisOption = newVM.Exercise.AnalysisOptions[0];
			// CanCloseWindow is called only for its side effect on ErrorText; its return value is
			// discarded. Label edits and analysis state changes thus update the visible error
			// message live.
			newVM.RunNameChanged += (a, b) => { CanCloseWindow(); };
			newVM.IsAnalyzingChanged += (s, e) => { CanCloseWindow(); };

			// Lets the run trigger this window's menu-flag refresh whenever it reloads its own
			// results.
			newVM.RefreshResultsHandler = RefreshMenuAvailability;

			newVM.RespondentCountMatchingFilter = newVM.Exercise.ExerciseAna.RespondentCountMatchingFilter;

			await _dataManager.AddUtilityRunAsync(newVM);

			SelectedUtilityRun = newVM;
		}

		public BasicCommand DeleteUtilityRunCommand { get; set; }

		/// <summary>
		/// Closing works on the active document, so the pane whose header matches the tab name is
		/// activated first. Only the first match is activated before the loop stops.
		/// </summary>
		private void DeleteUtilityRun(object parameter)
		{
			if (parameter is DockManagerSelectedTabNameInfo dockManagerAndContent)
			{
				foreach (var pane in dockManagerAndContent.DockManager.GetPanes(Infragistics.Windows.DockManager.PaneNavigationOrder.VisibleOrder).ToList())
				{
					if (pane.Header.ToString() == dockManagerAndContent.TabName)
					{
						pane.Activate();
						break;
					}
				}

				DockManagerCommands.CloseActiveDocument.Execute(null, dockManagerAndContent.DockManager);
			}

			// Clearing the selection makes HasAnalysisRuns and the result flags fall back to false
			// once the last run is gone.
			if (UtilityRuns.Count == 0) { SelectedUtilityRun = null; }

			RefreshRuns();

		}


		public BasicCommand DuplicateAnalysisRunCommand { get; set; }

		/// <summary>
		/// Requires a selected run. The clone keeps the original label passed through Uniqueify, so
		/// it stays distinct from all current labels.
		/// </summary>
		private async void DuplicateAnalysisRun(object parameter)
		{
			_uniqueLabelManager =
				new UniqueLabelManager(checkSnapshot: false, checkWorkingDirectory: false, workingDirectory: null);
			_uniqueLabelManager.AddRange(UtilityRuns.Select(v => v.RunName), true);

			var newVM = SelectedUtilityRun.Clone(_uniqueLabelManager.Uniqueify(SelectedUtilityRun.RunName, true));
			UtilityRuns.Add(newVM);

			await _dataManager.AddUtilityRunAsync(newVM);

			// Selects the last entry after saving completes. That is the clone unless the
			// collection changed during the await.
			SelectedUtilityRun = UtilityRuns[UtilityRuns.Count - 1];
		}


		public BasicCommand RenameAnalysisRunCommand { get; set; }

		/// <summary>
		/// Gates the command so rename is only offered while a run is selected.
		/// </summary>
		private bool CanRenameAnalysisRun(object parameter)
		{
			return SelectedUtilityRun != null;
		}

		private void RenameAnalysisRun(object parameter)
		{
			// Only switches the selected run into label-editing mode. Whether the labels are valid
			// is checked later by CanCloseWindow.
			SelectedUtilityRun.IsNotEditingLabel = false;
		}


		public BasicCommand RunAnalysisCommand { get; set; }

		/// <summary>
		/// Gates the command so an analysis can only start while a run is selected.
		/// </summary>
		private bool CanRunAnalysis(object parameter)
		{
			return SelectedUtilityRun != null;
		}

		/// <summary>
		/// The parameter must be an AnalysisTypeWithWindow, and the cast throws otherwise. Because
		/// of ConfigureAwait(false), code after the await may run on a pool thread, so the UI
		/// refresh is marshalled back through the dispatcher.
		/// </summary>
		private async void RunAnalysis(object parameter)
		{
			AnalysisTypeWithWindow pairValue = (AnalysisTypeWithWindow)parameter;
			await ComputeClickAsync(pairValue.AnaType, SelectedUtilityRun.Exercise, pairValue.Window, _analysisSymbolTable, _analysisConfiguration).ConfigureAwait(false);

			//Calling this method from the UI thread is necessary to ensure the workbook is updated.
			WinApplication.Current.Dispatcher.Invoke(() =>
			{
				SelectedUtilityRun?.RefreshResults();
				RefreshMenuAvailability();
			});
		}

		/// <summary>
		/// Stores the window for StartCustomProgress, then returns at once if no run is selected or
		/// the selected run is already analyzing, so one run never has two analyses at the same
		/// time. The run is captured so that saving, report loading and the finally block all act
		/// on the run that started.
		/// </summary>
		private async Task ComputeClickAsync(
			AnalysisSettingsEnum anaType,
			ExerciseAnaViewModel exerciseVm,
			Window window,
			WritePerlSymbolTable symbolTable,
			ICalvaVelConfiguration configuration)
		{
			_analysisMangerWindow = window;
			if (SelectedUtilityRun == null || SelectedUtilityRun.IsAnalyzing) { return; }
			var run = SelectedUtilityRun;

			try
			{
				SelectedUtilityRun.IsAnalyzing = true;
				this.RaisePropertyChanged(nameof(IsAnalyzing));

				// GetExercise picks the exercise manager from the selected run's exercise type.
				var ex = GetExercise(exerciseVm.ExerciseName);
				var exAna = exerciseVm.ExerciseAna;

				// When the license limit is exceeded, the method shows an information dialog and
				// returns without analyzing. The finally block still clears the analyzing flag.
				if (ex.IsLicenseExceeded(out var licVar))
				{
					DialogService.Present(string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_LICENSE_EXCEEDED, 
							exerciseVm.ExerciseType.ToDescription() + "/" + exerciseVm.SelectedAnalysisOption.AnalysisNameVM.Name),
						"Lighthouse Studio",
						Desktop.Application.Abstractions.UserInteractionOption.OK,
						Desktop.Application.Abstractions.UserInteractionIcon.Information);
					return;
				}

				//Perform the analysis
				var result = await GetAnalyzerFromAnaType(anaType).ComputeClickedAsync(ex, exAna, SelectedUtilityRun.RunName, this, window, symbolTable, configuration);
				// Error and Canceled results are turned into exceptions so the catch blocks decide
				// in one place whether to show a dialog or stay silent.
				if (result.Status == OperationResultStatus.Error)
				{
					throw new Exception(result.Message);
				} 
				if (result.Status == OperationResultStatus.Canceled)
				{
					throw new OperationCanceledException();
				}

				// Only a successful result stamps the run with the model's start time. Any other
				// status that gets this far clears the date.
				run.Date = result.Status == OperationResultStatus.Success ? result.Model.StartTime : (DateTime?)null;
				run.ReasonNeedsRefresh = null;
				run.CompletedRunContainedNoneParameter = _dataManager.HasNoneOption(run.RunName);

				// Because of ConfigureAwait(false), the report loading and
				// SpreadsheetLoadedCommand below may run off the UI thread. RunAnalysis then does
				// its refresh on the dispatcher.
				await _dataManager.UpdateUtilityRunAsync(run).ConfigureAwait(false);

				if (_dataManager.HasReport(run.RunName))
				{
					// The stored report bytes are wrapped in a memory stream so the workbook can
					// be loaded without a file on disk.
					var ms = new MemoryStream(_dataManager.GetExcelReport(run.RunName));
					run.ResultsWorkbook = Workbook.Load(ms);

					run.SpreadsheetLoadedCommand.Execute(null);
				}
			}
			catch (OperationCanceledException)
			{
				// Operation cancelled.
			}
			catch (IgnoredException)
			{
				// Exception was already handled elsewhere.
			}
			catch (ArgumentException)
			{
				// ArgumentOutOfRangeException derives from ArgumentException. An unknown exercise
				// type from GetExercise or an unknown analysis type from GetAnalyzerFromAnaType
				// also produces this message.
				DialogService.Present($"The selected utility run was never selected or no longer exists.  Open the analysis settings to choose a different compatible utility run, if available.",
					"Lighthouse Studio",
					Desktop.Application.Abstractions.UserInteractionOption.OK,
					Desktop.Application.Abstractions.UserInteractionIcon.Warning);
			}
			catch (Exception ex)
			{
				// Maps the analysis type to a noun used in the error text. For example, CBC_HB
				// gives "The following error occurred during estimation:". Types not listed leave
				// the word empty.
				var category = "";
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
						category = "estimation";
						break;

					case AnalysisSettingsEnum.MAXDIFF_COUNTS:
					case AnalysisSettingsEnum.ACBC_COUNTS_REPORT:
					case AnalysisSettingsEnum.CBC_COUNTS:
						category = "computation";
						break;

					case AnalysisSettingsEnum.ACBC_INTERACTION_SEARCH:
					case AnalysisSettingsEnum.CBC_INTERACTION_SEARCH:
						category = "search";
						break;
				}

				DialogService.Present($"The following error occurred during {category}:\n\n{ex.Message}",
					"Lighthouse Studio",
					Desktop.Application.Abstractions.UserInteractionOption.OK,
					Desktop.Application.Abstractions.UserInteractionIcon.Stop);
			}
			finally
			{
				// The finally block clears the flag of the run that started this analysis, even
				// if the user switched tabs while the analysis was running.
				run.IsAnalyzing = false;
				// Raised again because IsAnalyzing is derived from the selected run, and that
				// run's flag has just changed.
				this.RaisePropertyChanged(nameof(IsAnalyzing));
			}
		}

		public BasicCommand OpenAnalysisSettingsCommand { get; set; }

		/// <summary>
		/// Reloads the selected run once the settings flow finishes. After a DUPLICATE choice, that
		/// run is the new copy.
		/// </summary>
		private async void OpenAnalysisSettings(object parameter)
		{
			AnalysisTypeWithWindow pairValue = (AnalysisTypeWithWindow)parameter;
			await OpenSettingsClickAsync(pairValue.AnaType, pairValue.Window);
			SelectedUtilityRun.RefreshResults();
		}

		/// <summary>
		/// Unregisters the study's name manager and registers a clone in its place while the dialog
		/// is open. Each outcome then resolves this: DELETE_RESULTS and DUPLICATE adopt the
		/// listener registered under "NameManager" as the study's manager. CANCEL, NOT_SET and any
		/// exception unregister that listener and re-register the study's own manager.
		/// </summary>
		private async Task OpenSettingsClickAsync(AnalysisSettingsEnum anaType, Window w)
		{
			// get exercise
			var ex = GetExercise(SelectedUtilityRun.Exercise.ExerciseName);

			GlobalVariablesSingleton.Study.NameManager.Unregister();
			GlobalVariablesSingleton.Study.NameManager.Clone().Register();

			IAnalysisSettingsUI oSettingsDlg = null;

			try
			{
				oSettingsDlg = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms.AnalysisSettingsForm(
							this.DialogService,
							_licenseManager,
							anaType, 
							SelectedUtilityRun.HasExcelReport, 
							SelectedUtilityRun.RunName, 
							_analysisSymbolTable,
							_analysisConfiguration,
							_dataManager,
							_eventManager,
							_perlToolsApiProvider,
							_portNumber);

				// Exercise is set only for ACA or ACBC exercises. The as casts leave it null for
				// every other exercise type.
				IExercise acaExercise = ex as AcaExercise;
				oSettingsDlg.Exercise = acaExercise ?? ex as AcbcExercise;


				//clone exerciseAna
				oSettingsDlg.ExerciseAna = (IExerciseAna)SelectedUtilityRun.Exercise.ExerciseAna.Clone();
				oSettingsDlg.FilterManager = GlobalVariablesSingleton.Study.FilterManager.Clone();
				// Looks the run up by label and replaces only its ExerciseAna. IndexOf returns -1
				// when no run has that label, which triggers the error dialog instead.
				oSettingsDlg.RefreshAnalysisRun = (runName, newVM) =>
					{
						// Sometimes after updating, GDMain does not update the analysis window. So here we make sure that window gets updated.
						var index = UtilityRuns.IndexOf(v => v.RunName == runName);
						if (index == -1)
						{
							DialogService.Present(
								$"Could not refresh analysis run '{runName}'.",
								"Lighthouse Studio",
								Desktop.Application.Abstractions.UserInteractionOption.OK,
								Desktop.Application.Abstractions.UserInteractionIcon.Stop);
							return;
						}

						UtilityRuns[index].Exercise.ExerciseAna = newVM.Exercise.ExerciseAna;
						this.RaisePropertyChanged(nameof(UtilityRuns));
					};

				// SaveAction is read as soon as Show returns and decides which branch below runs.
				DialogService.Show(oSettingsDlg);

				// Keeps the same run but gives it the edited settings. Its old simulations,
				// utilities and output files are then deleted, since they no longer match those
				// settings.
				if (oSettingsDlg.SaveAction == AnalysisSettingsSaveAction.DELETE_RESULTS)
				{
					SelectedUtilityRun.Exercise.ExerciseAna = oSettingsDlg.ExerciseAna;

					try
					{
						System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

						// The await resumes on the UI thread, so the finally block and the
						// RefreshResults call below stay on it. That matters because the cursor
						// reset and the refresh have thread affinity.
						await UpdateSelectedRunAndDeleteOldResultsAsync();
					}
					finally
					{
						System.Windows.Input.Mouse.OverrideCursor = null;
					}
					SelectedUtilityRun.RefreshResults();

					// Discard new name manager clone and use the one from GDMAIN
					GlobalVariablesSingleton.Study.NameManager = (NameManager)_eventManager.GetListener("NameManager");
				}
				else if (oSettingsDlg.SaveAction == AnalysisSettingsSaveAction.DUPLICATE_USE_NEW_SETTINGS)
				{
					_uniqueLabelManager = new UniqueLabelManager(checkSnapshot: false, checkWorkingDirectory: false, workingDirectory: null);
					_uniqueLabelManager.AddRange(UtilityRuns.Select(v => v.RunName), true);

					// The clone is taken and selected before the settings change, so the new run
					// gets the new settings, while the original run keeps its settings and results.
					var newRun = SelectedUtilityRun.Clone(_uniqueLabelManager.Uniqueify(SelectedUtilityRun.RunName + " Modified", true));
					UtilityRuns.Add(newRun);

					await _dataManager.AddUtilityRunAsync(newRun);

					SelectedUtilityRun = newRun;
					SelectedUtilityRun.Exercise.ExerciseAna = oSettingsDlg.ExerciseAna;

					try
					{
						System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

						await UpdateSelectedRunAndDeleteOldResultsAsync();
					}
					finally
					{
						System.Windows.Input.Mouse.OverrideCursor = null;
					}
					// The run is already selected, so the setter raises notifications and
					// refreshes the menu flags but skips RefreshResults. OpenAnalysisSettings does
					// that refresh afterwards.
					SelectedUtilityRun = newRun;

					// Discard new name manager clone and use the one from GDMAIN
					GlobalVariablesSingleton.Study.NameManager = (NameManager)_eventManager.GetListener("NameManager");
				}
				else if (oSettingsDlg.SaveAction == AnalysisSettingsSaveAction.CANCEL || oSettingsDlg.SaveAction == AnalysisSettingsSaveAction.NOT_SET)
				{
					// discard cloned name manager, revert back to real name manager
					_eventManager.GetListener("NameManager").Unregister();
					GlobalVariablesSingleton.Study.NameManager.Register();
				}
			}
			catch (Exception ex2)
			{
				DialogService.Present(ex2.Message,
					"Lighthouse Studio",
					Desktop.Application.Abstractions.UserInteractionOption.OK,
					Desktop.Application.Abstractions.UserInteractionIcon.Stop);

				_eventManager.GetListener("NameManager").Unregister();
				GlobalVariablesSingleton.Study.NameManager.Register();
			}
			finally
			{
				(oSettingsDlg as IDisposable)?.Dispose();
			}
		}

		/// <summary>
		/// Reads SelectedUtilityRun again at each step, so callers must select the target run
		/// before calling. The DUPLICATE branch does this. The settings are saved first, then
		/// simulations, utilities and output files are deleted for that run's label.
		/// </summary>
		private async Task UpdateSelectedRunAndDeleteOldResultsAsync()
		{
			await _dataManager.UpdateUtilityRunAsync(SelectedUtilityRun).ConfigureAwait(false);


			await _dataManager.DeleteSimulationsForRunAsync(
							  SelectedUtilityRun.Exercise.ExerciseName,
							  SelectedUtilityRun.RunName).ConfigureAwait(false);

			await _dataManager.DeleteUtilitiesAsync(SelectedUtilityRun.RunName).ConfigureAwait(false);

			await _dataManager.DeleteOutputFilesAsync(SelectedUtilityRun.RunName).ConfigureAwait(false);
		}

		#region Save Report
		public BasicCommand SaveReportCommand { get; set; }

		/// <summary>
		/// Assumes a selected run with a loaded ResultsWorkbook. The date part of the file name
		/// appears only if the run has a completion date.
		/// </summary>
		private void SaveReport(object obj)
		{
			var dateStr = $"";
			if (SelectedUtilityRun.Date != null)
			{
				// The time uses an underscore instead of a colon because Windows file names cannot
				// contain colons.
				dateStr = $" - {SelectedUtilityRun.Date.Value:yyyy-MMM-dd - h_mm tt}";
			}

			Microsoft.Win32.SaveFileDialog saveDlg = new Microsoft.Win32.SaveFileDialog();
			saveDlg.Title = "Save Excel Report";
			saveDlg.DefaultExt = ".xlsx";
			saveDlg.Filter = "Excel 2007 and later Workbook (*.xlsx)|*.xlsx|Excel 97-2003 Workbook (*.xls)|*.xls";
			// The suggested name always ends in .xlsx. The save format is chosen later from
			// whatever extension the user actually picks.
			saveDlg.FileName = $"Excel Report - {SelectedUtilityRun.Exercise.ExerciseName} - {SelectedUtilityRun.Exercise.SelectedAnalysisOption.AnalysisNameVM.Name}{dateStr}.xlsx";
			saveDlg.InitialDirectory = GlobalVariablesSingleton.Study.StudyFolder;
			// show dialog and get filename
			if (DialogService.Show(saveDlg) == true)
			{
				var path = saveDlg.FileName;
				Workbook ExcelWorkbook = SelectedUtilityRun.ResultsWorkbook;

				//determine the save format based on the extension	
				WorkbookFormat Format = WorkbookFormat.Excel2007;
				// ".xlsx" does not end with ".xls", so only paths that really end in .xls get the
				// 97-2003 format.
				if (path.ToLower().EndsWith(".xls"))
				{
					Format = WorkbookFormat.Excel97To2003;
				}

				//set the format will save to
				ExcelWorkbook.SetCurrentFormat(Format);

				try
				{
					ExcelWorkbook.Save(path);
				}
				catch(Exception ex)
				{
					DialogService.Present($"Unable to save Summary Report: \n\n{ex.Message}",
							"Lighthouse Studio",
							Desktop.Application.Abstractions.UserInteractionOption.OK,
							Desktop.Application.Abstractions.UserInteractionIcon.Stop);
				}
			}
		}
		#endregion
		// Export Utilities
		#region Export Utilities
		public BasicCommand ExportUtilitiesCommand { get; set; }

		/// <summary>
		/// Any failure, including an unsupported extension or a missing selection, is caught and
		/// shown in one "Unable to export utilities" dialog.
		/// </summary>
		private void ExportUtilities(object parameter)
		{
			try
			{
				string dateStr = string.Empty;

				if (SelectedUtilityRun.Date != null)
				{
					dateStr = $"{SelectedUtilityRun.Date.Value:yyyy-MMM-dd - h_mm tt} - ";
				}

				Microsoft.Win32.SaveFileDialog saveDlg = new Microsoft.Win32.SaveFileDialog
				{
					Title = "Save Utilities",
					DefaultExt = ".csv",
					Filter = _utilitiesFilter,
					FileName = $"Utilities - {SelectedUtilityRun.Exercise.ExerciseName} - {SelectedUtilityRun.RunName} - {SelectedUtilityRun.Exercise.SelectedAnalysisOption.AnalysisNameVM.Name} - {dateStr}{SelectedUtilityRun.PreferredUtilityRescalingMethod.Name}.csv",
					InitialDirectory = ZaldeVia.Classes.GlobalVariablesSingleton.Study.StudyFolder
				};

				// show dialog and get filename
				if (DialogService.Show(saveDlg) == true)
				{
					var path = saveDlg.FileName;

					switch (Path.GetExtension(path)?.ToLower())
					{
						case ".csv":
							UtilityWriters.WriteUtilitiesToCSV(DialogService, _licenseManager, path, SelectedUtilityRun, _dataManager);
							break;
						case ".hbu":
							path = path.Replace("Zero-Centered Differences", "Raw"); // Mismatched display label vs. output mode, so adjust here.
							// The HBU writer also receives whether the license is in Free mode,
							// and the CSV writer receives the license manager itself.
							UtilityWriters.WriteUtilitiesToHbu(DialogService, path, SelectedUtilityRun, _licenseManager.CurrentLicensingMode == LicensingMode.Free, _dataManager);
							break;
						default:
							// A path whose extension is neither .csv nor .hbu ends here and is
							// reported by the catch below.
							throw new ArgumentOutOfRangeException();
					}

					DialogService.Present("Utilities exported successfully.",
						"Lighthouse Studio",
						Desktop.Application.Abstractions.UserInteractionOption.OK,
						Desktop.Application.Abstractions.UserInteractionIcon.Information);
				}
			}
			catch (Exception ex)
			{
				DialogService.Present($"Unable to export utilities.  \n\nError: {ex.Message}",
					"Lighthouse Studio",
					Desktop.Application.Abstractions.UserInteractionOption.OK,
					Desktop.Application.Abstractions.UserInteractionIcon.Stop);
			}
		}

		

		#endregion


		public BasicCommand OpenExportSettingsCommand { get; set; }
		/// <summary>
		/// The parameter must be the owner Window. After Show returns, the chosen values are
		/// applied to the selected run and saved through _dataManager.
		/// </summary>
		private void OpenExportSettings(object parameter)
		{
			Window win = (Window)parameter;

			UtilityExportSettingsViewModel vm = new UtilityExportSettingsViewModel();
			// Preselects the method whose Value equals the stored preference. SingleOrDefault
			// gives null when none matches and throws when more than one matches.
			vm.SelectedRescalingMethod = vm.RescalingMethods
					.SingleOrDefault(v => v.Value == _dataManager.GetPreferredUtilityRescalingMethod(SelectedUtilityRun.RunName));
			vm.IncludeImportances = _dataManager.GetIncludeImportances(SelectedUtilityRun.RunName);

			UtilityExportOptionsWindow expDlg = new UtilityExportOptionsWindow
			{
				WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner,
				ShowInTaskbar = false,
				Owner = win
			};
			expDlg.DataContext = vm;
			DialogService.Show(expDlg);

			SelectedUtilityRun.PreferredUtilityRescalingMethod = vm.SelectedRescalingMethod;
			_dataManager.UpdatePreferredUtilityRescalingMethod(
				SelectedUtilityRun.RunName, vm.SelectedRescalingMethod);
			_dataManager.UpdateIncludeImportances(
				SelectedUtilityRun.RunName, vm.IncludeImportances);
		}

		#region EXPORT SCORES
		public BasicCommand ExportMaxDiffScoresCommand { get; set; }
		/// <summary>
		/// Only for MaxDiff runs: the cast throws InvalidCastException for any other exercise, and
		/// the catch below reports it.
		/// </summary>
		private void ExportMaxDiffScores(object parameter)
		{
			try
			{
				Microsoft.Win32.SaveFileDialog expDlg = new Microsoft.Win32.SaveFileDialog()
				{
					Title = "Save Scores",
					DefaultExt = ".csv",
					Filter = "Comma-separated values (*.csv)|*.csv",
					InitialDirectory = GlobalVariablesSingleton.Study.StudyFolder
				};

				var mEx = (MaxDiffExerciseAna)SelectedUtilityRun.Exercise.ExerciseAna;
				// HB runs name the file after the anchored rescaling method, other runs after the
				// not-anchored one.
				bool isHB = mEx.UseDirectLogicInAnalysis || mEx.UseIndirectInAnalysis;
				string dateStr = string.Empty;
				if (SelectedUtilityRun.Date != null)
				{
					dateStr = $"{SelectedUtilityRun.Date.Value:yyyy-MMM-dd - h_mm tt} - ";
				}

				expDlg.FileName = $"Scores - {SelectedUtilityRun.Exercise.ExerciseName} - {SelectedUtilityRun.RunName} - {SelectedUtilityRun.Exercise.SelectedAnalysisOption.AnalysisNameVM.Name} - {dateStr}{(isHB ? SelectedUtilityRun.PreferredMaxDiffAnchoredScoresRescalingMethod.ToDescription() : SelectedUtilityRun.PreferredMaxDiffNotAnchoredScoresRescalingMethod.ToDescription())}.csv";

				// show dialog and get filename
				if (DialogService.Show(expDlg) == true)
				{
					var path = expDlg.FileName;

					var result = UtilityWriters.WriteMaxDiffScoresToCSV(DialogService, path, SelectedUtilityRun, _licenseManager, _dataManager, _eventManager);
					// An Error result is turned into an exception for the shared dialog. Only
					// Success shows the confirmation, and any other status closes silently.
					if (result.Status == OperationResultStatus.Error)
					{
						throw new Exception(result.Message);
					}
					if (result.Status == OperationResultStatus.Success)
					{
						DialogService.Present("Scores exported successfully.",
						"Lighthouse Studio",
						Desktop.Application.Abstractions.UserInteractionOption.OK,
						Desktop.Application.Abstractions.UserInteractionIcon.Information);
					}
				}
			}
			catch (Exception ex)
			{
					DialogService.Present($"An error occurred while exporting scores:\n\n{ex.Message}",
						"Lighthouse Studio",
						Desktop.Application.Abstractions.UserInteractionOption.OK,
						Desktop.Application.Abstractions.UserInteractionIcon.Stop);
			}
		}


		public BasicCommand OpenScoresExportSettingsCommand { get; set; }
		/// <summary>
		/// Same flow as OpenExportSettings, but for MaxDiff scores. The cast requires a MaxDiff
		/// run, and it sits outside any try block.
		/// </summary>
		private void OpenScoresExportSettings(object parameter)
		{
			Window win = (Window)parameter;

			var mEx = (MaxDiffExerciseAna)SelectedUtilityRun.Exercise.ExerciseAna;
			var vm = new MaxDiffScoresExportSettingsViewModel(
				isHB: mEx.UseDirectLogicInAnalysis || mEx.UseIndirectInAnalysis,
				anchoredRescalingMethod: _dataManager.GetPreferredMaxDiffAnchoredScoresRescalingMethod(SelectedUtilityRun.RunName),
				notAnchoredRescalingMethod: _dataManager.GetPreferredMaxDiffNotAnchoredScoresRescalingMethod(SelectedUtilityRun.RunName),
				exportMissingsAsBlanks: _dataManager.GetPreferredMaxDiffExportMissingsAsBlanks(SelectedUtilityRun.RunName));

			MaxDiffScoresExportOptionsWindow expDlg = new MaxDiffScoresExportOptionsWindow
			{
				WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner,
				ShowInTaskbar = false,
				Owner = win,
				DataContext = vm
			};

			DialogService.Show(expDlg);

			// The values are written both to the run and to _dataManager, so the run in memory and
			// the stored preferences agree.
			SelectedUtilityRun.PreferredMaxDiffAnchoredScoresRescalingMethod = vm.SelectedAnchoredRescalingMethod;
			SelectedUtilityRun.PreferredMaxDiffNotAnchoredScoresRescalingMethod = vm.SelectedNotAnchoredRescalingMethod;
			SelectedUtilityRun.ExportMaxDiffMissingsAsBlanks = vm.ExportMissingsAsBlanks;
			_dataManager.UpdatePreferredMaxDiffAnchoredScoresRescalingMethod(
				SelectedUtilityRun.RunName, vm.SelectedAnchoredRescalingMethod);
			_dataManager.UpdatePreferredMaxDiffNotAnchoredScoresRescalingMethod(
				SelectedUtilityRun.RunName, vm.SelectedNotAnchoredRescalingMethod);
			_dataManager.UpdatePreferredMaxDiffExportMissingsAsBlanks(
				SelectedUtilityRun.RunName, vm.ExportMissingsAsBlanks);
		}
		#endregion


		//OPEN OUTPUT FOLDER
		#region OPEN OUTPUT FOLDER
		public BasicCommand OpenOutputFolderCommand { get; set; }
		private void OpenOutputFolder(object obj)
		{
			// The folder is the study folder's "Analysis Runs" subfolder, joined with the run's
			// label.
			var path = Path.Combine(GlobalVariablesSingleton.Study.StudyFolder, "Analysis Runs", SelectedUtilityRun.RunName);
			var res = SystemHelpers.ShellExecute("explore", path);
			// ShellExecute returns an error text. A null or empty result counts as success.
			if (!string.IsNullOrEmpty(res))
			{
				DialogService.Present(
					$"Unable to open folder: \n\n{path} \n\nfor the following reason:\n\n{res}",
					"Lighthouse Studio",
					Desktop.Application.Abstractions.UserInteractionOption.OK,
					Desktop.Application.Abstractions.UserInteractionIcon.Stop);
			}
		}

		public DelegateCommand<System.ComponentModel.CancelEventArgs> ClosingWindowCommand { get; private set; }

		/// <summary>
		/// Runs the checks in order, and the first failing one sets ErrorText. For example, labels
		/// "A" and "A" give 1 distinct against 2 in total, so the uniqueness message appears. Two
		/// blank labels also trip the uniqueness check first. The blank check comes before the
		/// length check, so a null label never reaches Length.
		/// </summary>
		private bool CanCloseWindow()
		{
			ErrorText = "";

			if (UtilityRuns.Select(v => v.RunName).Distinct().Count() != UtilityRuns.Select(v => v.RunName).Count())
			{
				ErrorText = "Analysis run labels must be unique.";
				return false;
			}

			if (UtilityRuns.Any(v => string.IsNullOrEmpty(v.RunName)))
			{
				ErrorText = "Analysis run labels cannot be blank.";
				return false;
			}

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

		/// <summary>
		/// Cancelling the event keeps the window open and shows the reason stored by
		/// CanCloseWindow.
		/// </summary>
		private void ClosingWindow(System.ComponentModel.CancelEventArgs args)
		{
			if (!CanCloseWindow())
			{
				DialogService.Present(ErrorText,
						"Lighthouse Studio",
						Desktop.Application.Abstractions.UserInteractionOption.OK,
						Desktop.Application.Abstractions.UserInteractionIcon.Warning);

				args.Cancel = true;
			}
		}
		#endregion

		#endregion
		#region Implementation of IAnalysisManagerProgressAdapter


		/// <summary>
		/// The progress callbacks write to the run that was selected when progress started, even
		/// after a tab switch, and the cancellation token is taken from that run too.
		/// </summary>
		public ProgressInterfaceResult StartInterfaceProgress(bool enableCancel, bool isDeterminate)
		{
			// Sets the selected run's cancel and indeterminate flags, resets its cancel state, and
			// returns a Progress<T> bound to that run. Progress<T> posts callbacks to the
			// synchronization context it was created on. Without a selected run, the method throws
			// NullReferenceException.
			if (SelectedUtilityRun != null)
			{
				SelectedUtilityRun.IsCancelEnabled = enableCancel;
				SelectedUtilityRun.IsIndeterminate = !isDeterminate;

				SelectedUtilityRun.ResetCancel();
				var utilityRun = SelectedUtilityRun;

				return new ProgressInterfaceResult
				{
					Progress = new Progress<ProgressUpdate>(progressUpdate =>
					{
						this.RaisePropertyChanged(nameof(IsAnalyzing));
						utilityRun.ProgressValue = progressUpdate.Value;
						utilityRun.ProgressStatus = progressUpdate.Status;
					}),
					CancellationToken = SelectedUtilityRun.CancellationToken
				};
			}
			throw new NullReferenceException("Cannot start progress when the selected utility run is not set.");
		}

		/// <summary>
		/// Unlike StartInterfaceProgress, this and the two custom-progress methods act on whichever
		/// run is selected when they are called.
		/// </summary>
		public void EndInterfaceProgress()
		{
			SelectedUtilityRun.IsIndeterminate = true;
		}

		public Window StartCustomProgress()
		{
			SelectedUtilityRun.IsIndeterminate = true;
			// Returns the window recorded by ComputeClickAsync, which is null if no analysis has
			// started yet.
			return _analysisMangerWindow;
		}

		public void EndCustomProgress()
		{
			SelectedUtilityRun.IsIndeterminate = true;
		}


		#endregion

		#region Implementation of IReporter

		public bool Failed { get; set; }

		public void SendTitleMessage(string strTitle)
		{
			// Ignore
		}

		public void SendMessage(string strMsg)
		{
		}

		public void SendProgress(int iProgress)
		{
		}

		#endregion

		#region Implementation of IReportProgress

		public void Report(ProgressUpdate value)
		{
			// Ignore
		}

		#endregion

		#region Implementation of IProgressMeter

		public void Begin()
		{
		}

		public void End()
		{
		}

		public void EnableVisualProgress(bool bEnable)
		{
		}

		/// <summary>
		/// Always false. Cancellation reaches the analyzers only through the token from
		/// StartInterfaceProgress.
		/// </summary>
		public bool EnableCancel(bool bEnable)
		{
			return false;
		}

		public void SetParameters(int iMin, int iMax, int iIncrement = 1)
		{
		}

		public void SetPosition(int iPosition, string strMsg = "")
		{
		}

		public void IncrementPosition(string strMsg = "")
		{
		}

		/// <summary>
		/// Always false, so cancel requests are never reported through this interface.
		/// </summary>
		public bool CheckForCancel()
		{
			return false;
		}
		#endregion

		#region PRIVATE METHODS

		/// <summary>
		/// Creates a new analyzer on every call. Each receives the same four dependencies, and only
		/// the MaxDiff logit analyzer also gets the Perl tools provider and the port. An unknown
		/// type throws ArgumentOutOfRangeException.
		/// </summary>
		private Analyzer GetAnalyzerFromAnaType(ZaldeVia.Modules.AnalysisSettingsEnum analysisType)
		{
			switch (analysisType)
			{
				case AnalysisSettingsEnum.MAXDIFF_HB:
					return new MaxDiffHbAnalyzer(this.DialogService, _licenseManager, this._dataManager, this._eventManager);
				case AnalysisSettingsEnum.MAXDIFF_COUNTS:
					return new MaxDiffCountsAnalyzer(this.DialogService, _licenseManager, this._dataManager, this._eventManager);
				case AnalysisSettingsEnum.ACA_HB:
					return new AcaHbAnalyzer(this.DialogService, _licenseManager, this._dataManager, this._eventManager);
				case AnalysisSettingsEnum.ACA_OLS:
					return new AcaOlsAnalyzer(this.DialogService, _licenseManager, this._dataManager, this._eventManager);
				case AnalysisSettingsEnum.ACBC_HB:
					return new AcbcHbAnalyzer(this.DialogService, _licenseManager, this._dataManager, this._eventManager);
				case AnalysisSettingsEnum.ACBC_MONOREG:
					return new AcbcMonoRegAnalyzer(this.DialogService, _licenseManager, this._dataManager, this._eventManager);
				case AnalysisSettingsEnum.ACBC_NONE_THRESHOLD:
					return new AcbcNoneThreshold(this.DialogService, _licenseManager, this._dataManager, this._eventManager);
				case AnalysisSettingsEnum.ACBC_COUNTS_REPORT:
					return new AcbcCountsReport(this.DialogService, _licenseManager, this._dataManager, this._eventManager);
				case AnalysisSettingsEnum.CVA_HB:
					return new CvaHbAnalyzer(this.DialogService, _licenseManager, this._dataManager, this._eventManager);
				case AnalysisSettingsEnum.CVA_OLS:
					return new CvaOlsAnalyzer(this.DialogService, _licenseManager, this._dataManager, this._eventManager);
				case AnalysisSettingsEnum.CVA_MONOREG:
					return new CvaMonoRegAnalyzer(this.DialogService, _licenseManager, this._dataManager, this._eventManager);
				case AnalysisSettingsEnum.CBC_COUNTS:
					return new CbcCountsAnalyzer(this.DialogService, _licenseManager, this._dataManager, this._eventManager);
				case AnalysisSettingsEnum.CBC_LOGIT:
					return new CbcLogitAnalyzer(this.DialogService, _licenseManager, this._dataManager, this._eventManager);
				case AnalysisSettingsEnum.CBC_LATENTCLASS:
					return new CbcLatentClassAnalyzer(this.DialogService, _licenseManager, this._dataManager, this._eventManager);
				case AnalysisSettingsEnum.CBC_HB:
					return new CbcHbAnalyzer(this.DialogService, _licenseManager, this._dataManager, this._eventManager);
				case AnalysisSettingsEnum.MAXDIFF_LOGIT:
					return new MaxDiffLogitAnalyzer(this.DialogService, _licenseManager, this._dataManager, this._eventManager, this._perlToolsApiProvider, _portNumber);
				case AnalysisSettingsEnum.MAXDIFF_LATENTCLASS:
					return new MaxDiffLatentClassAnalyzer(this.DialogService, _licenseManager, this._dataManager, this._eventManager);
				case AnalysisSettingsEnum.ACBC_INTERACTION_SEARCH:
					return new AcbcInteractionSearchAnalyzer(this.DialogService, _licenseManager, this._dataManager, this._eventManager);
				case AnalysisSettingsEnum.CBC_INTERACTION_SEARCH:
					return new CbcInteractionSearchAnalyzer(this.DialogService, _licenseManager, this._dataManager, this._eventManager);
				default:
					throw new ArgumentOutOfRangeException(nameof(analysisType));
			}
		}

		private IExercise GetExercise(string exerciseName)
		{
			// Chooses the manager from the selected run's exercise type, not from the name. The
			// name must therefore belong to an exercise of that type, and a run must be selected.
			switch (SelectedUtilityRun.Exercise.ExerciseType)
			{
				case ExerciseType.MXD:
					return GlobalVariablesSingleton.Study.MaxDiffManager.ExerciseByName(exerciseName);
				case ExerciseType.ACA:
					return GlobalVariablesSingleton.Study.AcaManager.ExerciseByName(exerciseName);
				case ExerciseType.CVA:
					return GlobalVariablesSingleton.Study.CvaManager.ExerciseByName(exerciseName);
				case ExerciseType.ACBC:
					return GlobalVariablesSingleton.Study.AcbcManager.ExerciseByName(exerciseName);
				case ExerciseType.CBC:
					return GlobalVariablesSingleton.Study.CbcManager.ExerciseByName(exerciseName);
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// These four properties are computed from the selection and have no setters, so every
		/// change to runs or selection must raise them here.
		/// </summary>
		private void RefreshMenuAvailability()
		{
			this.RaisePropertyChanged(nameof(HasAnalysisRuns));
			this.RaisePropertyChanged(nameof(HasMaxDiffResults));
			this.RaisePropertyChanged(nameof(HasConjointResults));
			this.RaisePropertyChanged(nameof(ShowOutputFolder));
		}
		#endregion
	}
}
