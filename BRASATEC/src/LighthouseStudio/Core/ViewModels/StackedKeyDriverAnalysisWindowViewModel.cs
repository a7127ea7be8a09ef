/*
 * Backs a WPF dialog for editing a stacked key driver analysis run: the public constructor copies
 * a KeyDriverAnalysisModel into bindable properties, and SaveToAnalysisModel writes them back. The
 * dependent-to-independent variable models live in a DataTable with one column per dependent
 * variable and that variable's independents down the rows. Every model edit (adding one, importing
 * from another run or the clipboard, deleting) converts the table to a dictionary, changes it and
 * builds a fresh table. Setters, grid row edits and the filter, weight and segment child view
 * models call SetDirty, which also re-runs the OK command's validation. That validation fills
 * ErrorText and keeps OK disabled until the bootstrap settings, seed, label and variable roles are
 * consistent.
 */
using BRASATEC.Analysis.Mathematics;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.WPF.Views;
using BRASATEC.Shared.SpecializedCollections;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Media;
using System.Windows;
using Prism.Commands;
using Prism.Mvvm;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
	internal class StackedKeyDriverAnalysisWindowViewModel : BindableBase, ISupportDirtyEvents
	{
		private readonly ILighthouseProject _lighthouseProject;
		/// <summary>
		/// Lazy query over the project's non-system column names, built in the constructor and
		/// re-enumerated each time it is read.
		/// </summary>
		private readonly IEnumerable<string> _allVariables;
		/// <summary>
		/// Lazy query of the names of other key driver and stacked key driver runs, excluding the
		/// run being edited.
		/// </summary>
		private readonly System.Collections.Generic.IEnumerable<string> _otherKdaRuns;

		private System.Data.DataTable _variableModels;
		private string _dependentVariableReportLabel;
		/// <summary>
		/// Index into AvailableLists; 0 is the built-in "default labels" entry, not a project list.
		/// </summary>
		private int _selectedIndependentVariableReportLabelsList;
		private bool _hasMissingValue;
		private string _missingValue;
		private bool _runIndividualModelsInStack;
		private bool _useBootstrapSampling;
		/// <summary>
		/// Bootstrap count and seed are kept as text so that invalid input can stay in the box and
		/// be reported by CloseWindowOkCanExecute.
		/// </summary>
		private string _bootstrapSampleCount;
		private string _bootstrapRandomSeed;
		private string _selectedConfidenceInterval;
		private bool _reportCorrelations;
		private bool _reportEigens;

		private string _errorText;

		/// <summary>
		/// Wires the commands shared by all instances. OK observes IsDirty as well, so any change
		/// that goes through SetDirty re-runs validation, including changes to the label, weight
		/// and segments that are not observed directly.
		/// </summary>
		private StackedKeyDriverAnalysisWindowViewModel()
		{
			this.AddDependentVariableCommand = new DelegateCommand(this.AddDependentVariableExecute);
			this.AddFromRunCommand = new DelegateCommand(this.AddFromRunExecute, this.AddFromRunCanExecute);
			this.AddFromClipboardCommand = new DelegateCommand(this.AddFromClipboardExecute);
			this.DeleteDependentVariableCommand = new DelegateCommand<string>(this.DeleteDependentVariableExecute, this.DeleteDependentVariableCanExecute);
			this.RestoreDefaultsCommand = new DelegateCommand(this.RestoreDefaultsExecute);
			this.CloseWindowOkCommand = new DelegateCommand(this.CloseWindowOkExecute, this.CloseWindowOkCanExecute);
			this.CloseWindowOkCommand.ObservesProperty(() => this.UseBootstrapSampling);
			this.CloseWindowOkCommand.ObservesProperty(() => this.BootstrapSampleCount);
			this.CloseWindowOkCommand.ObservesProperty(() => this.BootstrapRandomSeed);
			this.CloseWindowOkCommand.ObservesProperty(() => this.ReportCorrelations);
			this.CloseWindowOkCommand.ObservesProperty(() => this.ReportEigens);
			this.CloseWindowOkCommand.ObservesProperty(() => this.IsDirty);
			this.CloseWindowCancelCommand = new DelegateCommand(this.CloseWindowCancelExecute);
			this.HelpContextId = "AnalysisManager-Key-Driver-Analysis";
		}

		public StackedKeyDriverAnalysisWindowViewModel(KeyDriverAnalysisModel keyDriverAnalysisModel, ILighthouseProject lighthouseProject)
			: this()
		{
			this._lighthouseProject = lighthouseProject;

			// Except also removes duplicate names. Because the query is deferred, ReadAnalysisRuns
			// is called once here, but its result is filtered again on every enumeration, such as
			// each AddFromRunCanExecute call.
			this._otherKdaRuns = this._lighthouseProject.DataManager.ReadAnalysisRuns().Where(x => x.AnalysisType.IsOneOf(AnalysisType.KeyDriverAnalysis, AnalysisType.StackedKeyDriverAnalysis)).Select(x => x.Name).Except(new[] { keyDriverAnalysisModel.Name });
			this._allVariables = lighthouseProject.DataManager.Columns.Where(x => !x.IsSystemVariable(true)).Select(x => x.ColumnName);

			// Example: {Y1:[A,B], Y2:[C]} gives columns Y1 and Y2 and two rows: row 0 holds A and
			// C, and row 1 holds B and an empty cell under Y2.
			this.VariableModels = DictionaryToDataTable(keyDriverAnalysisModel.DependentToIndependentVariables);

			this.DependentVariableReportLabel = keyDriverAnalysisModel.DependentVariableReportLabel;
			// Entry 0 is the default-label option; project lists follow it, so list indices are
			// offset by one from ListManager order.
			var availableLists = new List<KdaVariableListInfo>
			{
				new KdaVariableListInfo
				{
					ShowIcon  = false,
					ListName = "Use default labels (IV1, IV2, etc.)"
				}
			};

			availableLists.AddRange(lighthouseProject.ListManager.Select(x => new KdaVariableListInfo { ListType = x.ListType, ListName = x.Name }));
			this.AvailableLists = availableLists;

			if (!string.IsNullOrEmpty(keyDriverAnalysisModel.IndependentVariableReportLabelsList))
				this.SelectedIndependentVariableReportLabelsList = this.AvailableLists.IndexOf(x => x.ListName == keyDriverAnalysisModel.IndependentVariableReportLabelsList);
			else
				this.SelectedIndependentVariableReportLabelsList = 0;

			this.HasMissingValue = keyDriverAnalysisModel.HasMissingValue;
			this.MissingValue = String.IsNullOrWhiteSpace(keyDriverAnalysisModel.MissingValue) ? String.Empty : keyDriverAnalysisModel.MissingValue;

			this.FiltersVM = new RespondentFilterSelectionViewModel(lighthouseProject.FilterManager, keyDriverAnalysisModel.Filters);
			// Only dirty notifications from a child are forwarded; a child going clean does not
			// clear this dialog's state.
			this.FiltersVM.DirtyChanged += (object o, DirtyEventArgs args) => { if (args.IsDirty) { this.SetDirty(); } };

			// The weight and segment children receive the variables already placed in the models.
			this.WeightsVM = new RespondentWeightSelectionViewModel(lighthouseProject, keyDriverAnalysisModel.WeightVariable, this.GetUsedVariables());
			this.WeightsVM.DirtyChanged += (object o, DirtyEventArgs args) => { if (args.IsDirty) { this.SetDirty(); } };

			this.SegmentsVM = new RespondentSegmentSelectionViewModel(lighthouseProject, keyDriverAnalysisModel.SegmentVariables, this.GetUsedVariables());
			this.SegmentsVM.DirtyChanged += (object o, DirtyEventArgs args) => { if (args.IsDirty) { this.SetDirty(); } };

			this.RunIndividualModelsInStack = keyDriverAnalysisModel.RunIndividualModelsInStack;

			this.UseBootstrapSampling = keyDriverAnalysisModel.UseBootstrapSampling;
			this.BootstrapSampleCount = keyDriverAnalysisModel.BootstrapSampleCount.ToString();
			this.BootstrapRandomSeed = keyDriverAnalysisModel.BootstrapRandomSeed.ToString();
			this.SelectedConfidenceInterval = keyDriverAnalysisModel.BootstrapConfidenceInterval.ToDescription();
			this.ReportCorrelations = keyDriverAnalysisModel.ReportCorrelations;
			this.ReportEigens = keyDriverAnalysisModel.ReportEigens;

			// The setters above each called SetDirty while loading, so the flag is reset here
			// without raising DirtyChanged or PropertyChanged.
			this.IsDirty = false;
		}

		/// <summary>
		/// All non-system variables minus the current dependent columns, read from the table at the
		/// time of enumeration.
		/// </summary>
		public IEnumerable<string> GetPossibleIndependentVariables()
		{
			return this._allVariables.Except(this.GetDependentVariables());
		}

		/// <summary>
		/// The round trip pads every model to the table's row count: a blank cell comes back from
		/// DataTableToDictionary as an empty string, so the rebuilt table holds "" where it had an
		/// empty cell. The new table instance also raises PropertyChanged for VariableModels.
		/// </summary>
		public void RefreshVariableModels(bool setDirty)
		{
			ValueListDictionary<string, string> oldModel = this.DataTableToDictionary();

			this.VariableModels = DictionaryToDataTable(oldModel);

			if (setDirty)
			{
				SetDirty();
			}
		}

		public void SaveToAnalysisModel(KeyDriverAnalysisModel keyDriverAnalysisModel)
		{
			keyDriverAnalysisModel.DependentToIndependentVariables = this.DataTableToDictionary();
			keyDriverAnalysisModel.DependentVariableReportLabel = this.DependentVariableReportLabel;
			// Index 0, the default-labels entry, is stored as an empty string rather than its
			// display text.
			keyDriverAnalysisModel.IndependentVariableReportLabelsList = this.SelectedIndependentVariableReportLabelsList > 0 ? this.AvailableLists.ElementAt(this.SelectedIndependentVariableReportLabelsList).ListName : string.Empty;
			keyDriverAnalysisModel.HasMissingValue = this.HasMissingValue;
			keyDriverAnalysisModel.MissingValue = String.IsNullOrWhiteSpace(this.MissingValue) ? String.Empty : this.MissingValue;
			keyDriverAnalysisModel.Filters = this.FiltersVM.GetSelectedFilters().ToArray();
			keyDriverAnalysisModel.WeightVariable = this.WeightsVM.GetWeightVariable();
			keyDriverAnalysisModel.SegmentVariables = this.SegmentsVM.GetSelectedSegments().ToArray();
			keyDriverAnalysisModel.RunIndividualModelsInStack = this.RunIndividualModelsInStack;
			keyDriverAnalysisModel.UseBootstrapSampling = this.UseBootstrapSampling;
			// Convert.ToInt32 throws on text that is not an integer. A sample count that does not
			// parse keeps the stored value.
			if (int.TryParse(this.BootstrapSampleCount, out int bootstrapSampleCount))
				keyDriverAnalysisModel.BootstrapSampleCount = bootstrapSampleCount;
			// Converted without a fallback; OK is enabled only when this text is an integer from 0
			// to 10000, whether or not bootstrapping is on.
			keyDriverAnalysisModel.BootstrapRandomSeed = Convert.ToInt32(this.BootstrapRandomSeed);
			// SelectedConfidenceInterval holds an enum description string, as produced by
			// AvailableConfidenceIntervals, and is mapped back to the enum here.
			keyDriverAnalysisModel.BootstrapConfidenceInterval = this.SelectedConfidenceInterval.FromDescription<ConfidenceIntervalPercentage>();
			keyDriverAnalysisModel.ReportCorrelations = this.ReportCorrelations;
			keyDriverAnalysisModel.ReportEigens = this.ReportEigens;
		}
		public string HelpContextId { get; set; }

		#region Models
		public DelegateCommand AddDependentVariableCommand { get; }
		public void AddDependentVariableExecute()
		{
			// Variables already used as dependents or independents are passed to the add dialog.
			var vm = new AddVariableModelWindowViewModel(_lighthouseProject, GetUsedVariables());
			var dlg = new AddVariableModelWindow { DataContext = vm };

			if (LighthouseApplicationSingleton.Instance.DialogService.Show(dlg, true).GetValueOrDefault())
			{
				ValueListDictionary<string, string> oldModel = this.DataTableToDictionary();

				// Single throws unless the dialog returns exactly one dependent variable.
				string dependentVariable = vm.GetDependentVariables().Single();
				IEnumerable<string> independentVariables = vm.GetIndependentVariables();

				// Unlike the run and clipboard imports, this overwrites an existing model with the
				// same dependent variable. A null independent list is stored as an empty list.
				oldModel[dependentVariable] = (independentVariables != null ? independentVariables.ToList() : null) ?? new List<string>();

				this.VariableModels = DictionaryToDataTable(oldModel);

				SetDirty();
			}
		}

		public DelegateCommand AddFromRunCommand { get; }
		public bool AddFromRunCanExecute()
		{
			// Any enumerates the lazy run query, so the button reflects the project's runs at the
			// time the command is queried.
			return this._otherKdaRuns?.Any() == true;
		}
		public void AddFromRunExecute()
		{
			string title = "Add Model From Run";
			string message = "Select a run to add model from";
			string emptyListMessage = "Please select a run";

			var vm = new SelectItemFromListWindowViewModel(title, message, this._otherKdaRuns, emptyListMessage);
			var dlg = new SelectItemFromListWindow { DataContext = vm };

			if (LighthouseApplicationSingleton.Instance.DialogService.Show(dlg, true).GetValueOrDefault())
			{
				string selectedRun = vm.SelectedItem;
				// A missing run or a run of another model type both take the else branch below.
				if (this._lighthouseProject.DataManager.ReadRunByName(selectedRun) is KeyDriverAnalysisModel analysisModel)
				{
					if (!(analysisModel.DependentToIndependentVariables?.Any() ?? false))
					{
						LighthouseApplicationSingleton.Instance.DialogService.Present("The selected analysis run does not have any models. No model will be added.", "Select a Key Driver Analysis run", UserInteractionOption.OK, UserInteractionIcon.None);
					}
					else
					{
						ValueListDictionary<string, string> oldModel = this.DataTableToDictionary();

						var duplicatedKeys = new List<string>();

						// Models whose dependent variable is already present are collected and
						// reported, not overwritten; the rest are added.
						foreach (KeyValuePair<string, List<string>> kvp in analysisModel.DependentToIndependentVariables)
						{
							if (oldModel.ContainsKey(kvp.Key))
								duplicatedKeys.Add(kvp.Key);

							else
								oldModel[kvp.Key] = kvp.Value;
						}

						if (duplicatedKeys.Any())
							LighthouseApplicationSingleton.Instance.DialogService.Present($"The following dependent varible models were skipped because the dependent variable is already defined:\n{String.Join("\n", duplicatedKeys.ToArray())}", "Select a Key Driver Analysis run", UserInteractionOption.OK, UserInteractionIcon.None);

						this.VariableModels = DictionaryToDataTable(oldModel);

						SetDirty();
					}
				}
				else
				{
					LighthouseApplicationSingleton.Instance.DialogService.Present("The selected analysis run is not a Key Driver Analysis run", "Select a Key Driver Analysis run", UserInteractionOption.OK, UserInteractionIcon.None);
				}
			}
		}

		public DelegateCommand AddFromClipboardCommand { get; }
		public void AddFromClipboardExecute()
		{
			// Each array is one model: element 0 is the dependent variable and the remaining
			// elements are its independents.
			void AddModels(IList<string[]> newModels)
			{
				ValueListDictionary<string, string> oldModel = this.DataTableToDictionary();

				var duplicatedKeys = new List<string>();

				foreach (string[] newModel in newModels)
				{
					if (oldModel.ContainsKey(newModel[0]))
						duplicatedKeys.Add(newModel[0]);

					else
						oldModel[newModel[0]] = newModel.Skip(1).ToList();
				}

				if (duplicatedKeys.Any())
					LighthouseApplicationSingleton.Instance.DialogService.Present($"The following dependent varible models were skipped because the dependent variable is already defined:\n{String.Join("\n", duplicatedKeys.ToArray())}", "Select a Key Driver Analysis run", UserInteractionOption.OK, UserInteractionIcon.None);

				this.VariableModels = DictionaryToDataTable(oldModel);

				SetDirty();
			}

			try
			{
				if (Clipboard.ContainsData(DataFormats.Text))
				{
					// Trimming drops a trailing line break, so a copied block does not end in an
					// extra empty line.
					string clipboardText = Clipboard.GetText().Trim();
					var newModels = new List<string[]>();

					string[] clipboardLines = clipboardText.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);

					foreach (string clipboardLine in clipboardLines)
					{
						string[] newModel = clipboardLine.Split('\t');

						// Every cell must name a project variable, ignoring case; one mismatch
						// throws before AddModels runs, so nothing is added. The stored text keeps
						// the clipboard's casing.
						for (int iColumn = 0; iColumn < newModel.Length; ++iColumn)
						{
							if (!this._allVariables.Contains(newModel[iColumn], StringComparer.InvariantCultureIgnoreCase))
								throw new Exception($"The text '{newModel[iColumn]}' does not match a variable.");
						}

						newModels.Add(newModel);
					}

					// The parsed lines are passed through Transpose before AddModels reads each
					// resulting array as a dependent variable followed by its independents.
					AddModels(newModels.ToArray().Transpose());
				}
				else
					SystemSounds.Beep.Play();
			}
			catch (Exception exc)
			{
				// Catches both the variable-mismatch exception above and any clipboard or parsing
				// failure, and shows its message.
				LighthouseApplicationSingleton.Instance.DialogService.Present($"There was a problem adding models from the clipboard: {exc.Message}", "Add from clipboard", UserInteractionOption.OK, UserInteractionIcon.None);
			}
		}

		public DelegateCommand<string> DeleteDependentVariableCommand { get; }
		/// <summary>
		/// Enabled only when the parameter names a current dependent column.
		/// </summary>
		public bool DeleteDependentVariableCanExecute(string dependentVariable)
		{
			return this.GetDependentVariables().Contains(dependentVariable);
		}
		public void DeleteDependentVariableExecute(string dependentVariable)
		{
			if (LighthouseApplicationSingleton.Instance.DialogService.Present("Are you sure you want to remove this dependent variable? This cannot be undone.", "Remove Dependent Variable", UserInteractionOption.YesNo, UserInteractionIcon.Warning) == UserInteractionResult.Yes)
			{
				ValueListDictionary<string, string> oldModel = this.DataTableToDictionary();

				// Removing a name that is not a key leaves the dictionary unchanged.
				oldModel.Remove(dependentVariable);

				this.VariableModels = DictionaryToDataTable(oldModel);

				SetDirty();
			}
		}

		/// <summary>
		/// The table is replaced rather than changed in place after each model edit; the private
		/// setter raises PropertyChanged so the grid rebinds.
		/// </summary>
		public DataTable VariableModels { get => _variableModels; private set => SetProperty(ref _variableModels, value); }
		#endregion

		#region Other Variables
		public string DependentVariableReportLabel
		{
			get => this._dependentVariableReportLabel;
			set { if (SetProperty(ref this._dependentVariableReportLabel, value)) { this.SetDirty(); } }
		}

		public IEnumerable<KdaVariableListInfo> AvailableLists { get; private set; }

		public int SelectedIndependentVariableReportLabelsList
		{
			get => this._selectedIndependentVariableReportLabelsList;
			set { if (SetProperty(ref this._selectedIndependentVariableReportLabelsList, value)) { this.SetDirty(); } }
		}

		public bool HasMissingValue
		{
			get => this._hasMissingValue;
			set { if (SetProperty(ref _hasMissingValue, value)) { this.SetDirty(); } }
		}

		public string MissingValue
		{
			get => this._missingValue;
			set { if (SetProperty(ref _missingValue, value)) { this.SetDirty(); } }
		}

		public RespondentFilterSelectionViewModel FiltersVM { get; }
		public RespondentWeightSelectionViewModel WeightsVM { get; }
		public RespondentSegmentSelectionViewModel SegmentsVM { get; }

		public bool RunIndividualModelsInStack
		{
			get => this._runIndividualModelsInStack;
			set { if (SetProperty(ref this._runIndividualModelsInStack, value)) { this.SetDirty(); } }
		}

		public bool UseBootstrapSampling
		{
			get => this._useBootstrapSampling;
			set { if (SetProperty(ref this._useBootstrapSampling, value)) { this.SetDirty(); } }
		}

		public string BootstrapSampleCount
		{
			get => this._bootstrapSampleCount;
			set { if (SetProperty(ref this._bootstrapSampleCount, value)) { this.SetDirty(); } }
		}

		public string BootstrapRandomSeed
		{
			get => this._bootstrapRandomSeed;
			set { if (SetProperty(ref this._bootstrapRandomSeed, value)) { this.SetDirty(); } }
		}

		/// <summary>
		/// Descriptions of every ConfidenceIntervalPercentage value; the selection is stored as one
		/// of these strings.
		/// </summary>
		public IEnumerable<string> AvailableConfidenceIntervals => EnumerationExtensions.GetValues<ConfidenceIntervalPercentage>().Select(x => x.ToDescription());

		public string SelectedConfidenceInterval
		{
			get => this._selectedConfidenceInterval;
			set { if (SetProperty(ref this._selectedConfidenceInterval, value)) { this.SetDirty(); } }
		}

		public bool ReportCorrelations
		{
			get => this._reportCorrelations;
			set { if (SetProperty(ref this._reportCorrelations, value)) { this.SetDirty(); } }
		}

		public bool ReportEigens
		{
			get => this._reportEigens;
			set { if (SetProperty(ref this._reportEigens, value)) { this.SetDirty(); } }
		}

		public DelegateCommand RestoreDefaultsCommand { get; }
		/// <summary>
		/// Resets only the six run settings below; models, labels, missing value, filters, weight,
		/// segments and confidence interval are left as they are. Each setter marks the dialog
		/// dirty only if its value actually changes.
		/// </summary>
		private void RestoreDefaultsExecute()
		{
			try
			{
				if (LighthouseApplicationSingleton.Instance.DialogService.Present("This will restore the default settings. Do you want to continue?", "Restore Defaults", UserInteractionOption.YesNo, UserInteractionIcon.Warning) == UserInteractionResult.No)
					return;

				this.RunIndividualModelsInStack = true;
				this.UseBootstrapSampling = false;
				this.BootstrapSampleCount = 300.ToString();
				this.BootstrapRandomSeed = 1.ToString();
				this.ReportCorrelations = true;
				this.ReportEigens = false;
			}
			catch (Exception exc)
			{
				LighthouseApplicationSingleton.Instance.DialogService.Present(exc.Message, "Error", UserInteractionOption.OK, UserInteractionIcon.Error);
			}
		}
		#endregion

		public string ErrorText { get => this._errorText; set => SetProperty(ref _errorText, value); }

		public DelegateCommand CloseWindowOkCommand { get; }
		/// <summary>
		/// Rebuilds ErrorText from scratch on each evaluation, so the messages shown always match
		/// the latest check; OK is enabled only if no message was added.
		/// </summary>
		private bool CloseWindowOkCanExecute()
		{
			void AddToErrorText(string newText)
			{
				if (!String.IsNullOrEmpty(this.ErrorText))
				{
					this.ErrorText += "\n";
				}

				this.ErrorText += newText;
			}

			this.ErrorText = String.Empty;

			if (this.UseBootstrapSampling)
			{
				// Example: "29" passes the integer test but fails the range check below, and "abc"
				// fails here, so both produce the same message.
				if (String.IsNullOrWhiteSpace(this.BootstrapSampleCount) || !this.BootstrapSampleCount.IsIntegerGreaterThanZero())
				{
					AddToErrorText("'Number of bootstrap samples' must be an integer between 30 and 1000000.");
				}
				else
				{
					int bootstrapSampleCount = Convert.ToInt32(this.BootstrapSampleCount);

					if (bootstrapSampleCount < 30 || bootstrapSampleCount > 1000000)
						AddToErrorText("'Number of bootstrap samples' must be an integer between 30 and 1000000.");
				}
			}

			// The seed is validated even when bootstrap sampling is off.
			if (String.IsNullOrWhiteSpace(this.BootstrapRandomSeed) || !this.BootstrapRandomSeed.IsInteger())
			{
				AddToErrorText("'Random seed' must be an integer between 0 and 10000.");
			}
			else
			{
				int bootstrapRandomSeed = Convert.ToInt32(this.BootstrapRandomSeed);

				if (bootstrapRandomSeed < 0 || bootstrapRandomSeed > 10000)
					AddToErrorText("'Random seed' must be an integer between 0 and 10000.");
			}

			// Holds dependent column names plus every string cell, including empty padding
			// strings.
			IEnumerable<string> usedVariables = this.GetUsedVariables();

			// A checked segment may not also appear anywhere in the models.
			foreach (string selectedSegmentVariable in this.SegmentsVM.Segments.Where(x => x.IsChecked).Select(x => x.Label))
			{
				if (usedVariables.Contains(selectedSegmentVariable))
				{
					AddToErrorText($"'{selectedSegmentVariable}' is used as both a Segment and a Variable. It can only be one of those two things.");
				}
			}

			// The selected weight variable may not also appear anywhere in the models.
			if (usedVariables.Contains(this.WeightsVM.SelectedWeightVariable))
			{
				AddToErrorText($"'{this.WeightsVM.SelectedWeightVariable}' is used as both a Weight and a Variable. It can only be one of those two things.");
			}

			// A checked segment may not also be the selected weight variable.
			foreach (string selectedSegmentVariable in this.SegmentsVM.Segments.Where(x => x.IsChecked).Select(x => x.Label))
			{
				if (this.WeightsVM.SelectedWeightVariable == selectedSegmentVariable)
				{
					AddToErrorText($"'{this.WeightsVM.SelectedWeightVariable}' is used as both a Weight and a Segment. It can only be one of those two things.");
				}
			}

			if (string.IsNullOrWhiteSpace(this.DependentVariableReportLabel))
				AddToErrorText("'Dependent Variable Label' is required.");

			return String.IsNullOrEmpty(this.ErrorText);
		}
		private void CloseWindowOkExecute()
		{
			// DialogResult is set before Close, so the caller's Show call returns true; the Cancel
			// command below returns false.
			LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
			LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
		}

		public DelegateCommand CloseWindowCancelCommand { get; }
		private void CloseWindowCancelExecute()
		{
			LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
			LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
		}

		#region Dirty-ability
		public event DirtyEventHandler DirtyChanged;
		public bool IsDirty { get; private set; }
		/// <summary>
		/// Always raises DirtyChanged with Dirty, even if already dirty. IsDirty is not set through
		/// SetProperty, so the explicit PropertyChanged is what makes CloseWindowOkCommand, which
		/// observes IsDirty, re-run its validation.
		/// </summary>
		public void SetDirty()
		{
			this.IsDirty = true;
			this.DirtyChanged?.Invoke(this, this.IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);

			this.RaisePropertyChanged(nameof(this.IsDirty));
		}

		/// <summary>
		/// Mirrors SetDirty but always reports NotDirty.
		/// </summary>
		public void ClearDirty()
		{
			this.IsDirty = false;
			this.DirtyChanged?.Invoke(this, this.IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);

			this.RaisePropertyChanged(nameof(this.IsDirty));
		}
		#endregion

		#region Helpers
		/// <summary>
		/// Builds one list per column keyed by Caption, with one entry per row. Non-string cells
		/// become empty strings, so with two rows a Y2 column holding only C gives [C, ""].
		/// </summary>
		private ValueListDictionary<string, string> DataTableToDictionary()
		{
			var output = new ValueListDictionary<string, string>();

			foreach (DataColumn column in this.VariableModels.Columns)
			{
				var values = new List<string>();

				foreach (object itemRow in this.VariableModels.Rows)
				{
					if (itemRow is DataRow row && row[column] is string value)
						values.Add(value);
					else
						values.Add(string.Empty);
				}

				output[column.Caption] = values;
			}

			return output;
		}

		/// <summary>
		/// Null or empty input gives a table with no columns and no rows.
		/// </summary>
		private DataTable DictionaryToDataTable(ValueListDictionary<string, string> models)
		{
			var result = new DataTable();

			if (models != null && models.Any())
			{
				string[] dependents = models.Keys.ToArray();

				foreach (string dependent in dependents)
				{
					result.Columns.Add(new DataColumn { ColumnName = dependent, Caption = dependent });
				}

				// The row count is the longest independent list; shorter columns leave their
				// remaining cells empty.
				int maxIndependents = models.Values.Select(x => x.Count).Max();

				for (int iRow = 0; iRow < maxIndependents; ++iRow)
				{
					result.Rows.Add(result.NewRow());
				}

				for (int iDependent = 0; iDependent < dependents.Length; ++iDependent)
				{
					IList<string> independents = models[dependents[iDependent]];

					for (int iIndependent = 0; iIndependent < independents.Count; ++iIndependent)
					{
						result.Rows[iIndependent][iDependent] = independents[iIndependent];
					}
				}
			}

			// Attached after the table is filled, so building it does not mark the dialog dirty,
			// while later cell edits in the grid do.
			result.RowChanged += (sender, e) => { this.SetDirty(); };
			return result;
		}

		/// <summary>
		/// Lazy: reflects the table's columns at the time of enumeration.
		/// </summary>
		private IEnumerable<string> GetDependentVariables()
		{
			foreach (DataColumn column in this.VariableModels.Columns)
			{
				yield return column.Caption;
			}
		}

		/// <summary>
		/// Yields each dependent name followed by that column's string cells, including empty
		/// strings; empty cells are skipped.
		/// </summary>
		private IEnumerable<string> GetUsedVariables()
		{
			foreach (DataColumn column in this.VariableModels.Columns)
			{
				yield return column.Caption;

				foreach (object itemRow in this.VariableModels.Rows)
				{
					if (itemRow is DataRow row && row[column] is string value)
					{
						yield return value;
					}
				}
			}
		}
		#endregion
	}
}
