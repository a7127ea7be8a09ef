/*
 * Backs a dialog that gathers options for a PowerPoint report. The constructor turns the given
 * scenario map into selectable items and splits the demographic variables into weight options
 * (numeric ones, after a leading "None") and segment options (categorical ones, with their
 * categories as children). The indexer validates through IDataErrorInfo, and Error feeds the Save
 * command's CanExecute, which is re-checked when an include flag or a scenario item changes. After
 * the dialog closes with a true result, ToSettings flattens the choices into string pairs.
 */
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Analysis.Segmentation;
using BRASATEC.Analysis.Simulation.MaxDiff.Core;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Demographics.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Data.Segmentation;
using BRASATEC.Desktop.Wpf.ReportGrid;
using BRASATEC.Desktop.Wpf.Simulation.Core;
using BRASATEC.Shared.OperationResult;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace BRASATEC.Desktop.Wpf.Simulation.MaxDiff
{
	internal class PowerPointReportSettingsWindowViewModel : BindableBase, IDataErrorInfo
	{
		private ObservableCollection<SelectionItem> _selectedScenarios = new ObservableCollection<SelectionItem>();
		private bool _includeItemSummary = true;
		private bool _includeUtilities;
		private ObservableCollection<SegmentVariableViewModel> _segmentOptions = new ObservableCollection<SegmentVariableViewModel>();
		private ObservableCollection<CheckBoxOption> _weightOptions = new ObservableCollection<CheckBoxOption>();
		private bool _includeScenarioSlides = true;
		private bool _includeScenarioGraphs = true;
		private int _maxTurfPortfolios = 5;
		private int _precision = 1;

		private PowerPointReportSettingsWindowViewModel()
		{
			// Save stays disabled while Error reports a message; observing the four include flags
			// makes Prism re-query CanExecute whenever one changes, so unchecking the last slide
			// type disables Save at once.
			this.CloseWindowSaveCommand = new DelegateCommand<Window>(this.CloseWindowSaveExecute, (window) => string.IsNullOrEmpty(this.Error))
				.ObservesProperty(() => this.IncludeItemSummary)
				.ObservesProperty(() => this.IncludeUtilities)
				.ObservesProperty(() => this.IncludeScenarioSlides)
				.ObservesProperty(() => this.IncludeScenarioGraphs);
			this.CloseWindowCancelCommand = new DelegateCommand<Window>(this.CloseWindowCancelExecute);
		}

		public PowerPointReportSettingsWindowViewModel(IDemographicProvider demographicProvider, Dictionary<string, (bool IsChecked, bool HasExcludedIds, bool IsValid)> selectedScenarios) : this()
		{
			foreach (var kvp in selectedScenarios)
			{
				var item = new SelectionItem(kvp.Key, kvp.Value.IsChecked, kvp.Value.HasExcludedIds, kvp.Value.IsValid);
				// The command does not observe scenario items, so each item's change notifications
				// re-query CanExecute; checking the only valid scenario, for example, enables
				// Save.
				item.PropertyChanged += (s, e) => this.CloseWindowSaveCommand.RaiseCanExecuteChanged();
				_selectedScenarios.Add(item);
			}


			this.SegmentOptions = new ObservableCollection<SegmentVariableViewModel>();
			this.WeightOptions = new ObservableCollection<CheckBoxOption>();

			// With a null provider or no variables both option lists stay empty, and no "None"
			// weight entry is added.
			if (demographicProvider?.DemographicVariables?.Any() == true)
			{
				// "None" starts checked, so ToSettings lists it among the weights unless the user
				// unchecks it.
				this.WeightOptions.Add(new CheckBoxOption("None", true));

				foreach (var demogVar in demographicProvider.DemographicVariables)
				{
					// Variables of any other type appear in neither list.
					if (demogVar.VariableType == VariableType.Numeric)
					{
						this.WeightOptions.Add(new CheckBoxOption(demogVar.Label, false));
					}
					else if (demogVar.VariableType == VariableType.Categorical)
					{
						var segmentvm = new SegmentVariableViewModel(null, demogVar.Label, false);
						foreach (var sub in demogVar.Categories.Select(v => new SegmentVariableViewModel(segmentvm, v.Label, false)))
						{
							segmentvm.SubCategories.Add(sub);
						}
						this.SegmentOptions.Add(segmentvm);
					}
				}
			}
		}


		public ObservableCollection<SelectionItem> SelectedScenarios
		{
			get => _selectedScenarios;
			private set => SetProperty(ref _selectedScenarios, value);
		}

		public bool IncludeItemSummary
		{
			get => _includeItemSummary;
			set => SetProperty(ref _includeItemSummary, value);
		}

		public bool IncludeUtilities
		{
			get => _includeUtilities;
			set => SetProperty(ref _includeUtilities, value);
		}

		public ObservableCollection<SegmentVariableViewModel> SegmentOptions
		{
			get => _segmentOptions;
			private set => SetProperty(ref _segmentOptions, value);
		}

		public ObservableCollection<CheckBoxOption> WeightOptions
		{
			get => _weightOptions;
			private set => SetProperty(ref _weightOptions, value);
		}

		public bool IncludeScenarioSlides
		{
			get => _includeScenarioSlides;
			set => SetProperty(ref _includeScenarioSlides, value);
		}

		public bool IncludeScenarioGraphs
		{
			get => _includeScenarioGraphs;
			set => SetProperty(ref _includeScenarioGraphs, value);
		}

		public int MaxTurfPortfolios
		{
			get => _maxTurfPortfolios;
			set => SetProperty(ref _maxTurfPortfolios, value);
		}

		public int Precision
		{
			get => _precision;
			set => SetProperty(ref _precision, value);
		}

		/// <summary>
		/// Booleans use the invariant culture and serialize as "True" or "False". Only top-level
		/// segment variables whose IsChecked is exactly true are kept, by Name, so subcategory
		/// choices are not written; weights are written by Label.
		/// </summary>
		public IDictionary<string, string> ToSettings()
		{
			return new Dictionary<string, string>()
			{
				{ "IncludeItemSummary", this.IncludeItemSummary.ToString(CultureInfo.InvariantCulture) },
				{ "IncludeUtilities", this.IncludeUtilities.ToString(CultureInfo.InvariantCulture) },
				{ "SegmentOptions", BRASATEC.Shared.Serialization.Dictionary.SerializationSettingHelpers.Serialize(this.SegmentOptions.Where(x => x.IsChecked == true).Select(x => x.Name)) },
				{ "WeightOptions", BRASATEC.Shared.Serialization.Dictionary.SerializationSettingHelpers.Serialize(this.WeightOptions.Where(x => x.IsChecked).Select(x => x.Label)) },
				{ "IncludeScenarioSlides", this.IncludeScenarioSlides.ToString(CultureInfo.InvariantCulture) },
				{ "IncludeScenarioGraphs", this.IncludeScenarioGraphs.ToString(CultureInfo.InvariantCulture) },
				{ "MaxTurfPortfolios", this.MaxTurfPortfolios.ToString() },
				{ "Precision", this.Precision.ToString() }
			};
		}


		/// <summary>
		/// Scenarios are checked only when asked about SelectedScenarios, while the slide-type rule
		/// applies to every property name, so the scenario message wins when both fail. Example:
		/// all four include flags false with one checked, valid scenario gives the slide-type
		/// message; no scenario both checked and valid gives the scenario message whatever the
		/// flags.
		/// </summary>
		public string this[string propertyName]
		{
			get
			{
				if (propertyName == nameof(this.SelectedScenarios))
				{
					if (!this.SelectedScenarios.Any(x => x.IsChecked && x.IsValid))
					{
						return "At least one valid scenario must be selected.";
					}
				}

				int count = 0;
				if (this.IncludeItemSummary)
				{
					count++;
				}
				if (this.IncludeUtilities)
				{
					count++;
				}
				if (this.IncludeScenarioSlides)
				{
					count++;
				}
				if (this.IncludeScenarioGraphs)
				{
					count++;
				}
				if (count == 0)
				{
					return "At least one type of slide must be included.";
				}
				return null;
			}
		}

		/// <summary>
		/// Asking about SelectedScenarios runs both checks, so Error is null only when the whole
		/// dialog is valid.
		/// </summary>
		public string Error => this[nameof(this.SelectedScenarios)];

		public DelegateCommand<Window> CloseWindowSaveCommand { get; }

		[ExcludeFromCodeCoverage]
		private void CloseWindowSaveExecute(Window window)
		{
			if (window != null)
			{
				// A true DialogResult tells the caller of ShowDialog that the settings were
				// accepted; a null window leaves nothing to close.
				window.DialogResult = true;
				window.Close();
			}
		}

		public DelegateCommand<Window> CloseWindowCancelCommand { get; }

		[ExcludeFromCodeCoverage]
		private void CloseWindowCancelExecute(Window window)
		{
			if (window != null)
			{
				window.DialogResult = false;
				window.Close();
			}
		}
	}
}
