/*
 * Builds the pages of the CBC analysis settings form as nodes in its navigation tree, picking the
 * pages that fit the analysis type passed to Init. Init keeps a reference to the form's
 * ExerciseAna and takes a clone of it as the baseline for IsDirty, then adds the nodes in a fixed
 * order. Each node gets a panel and handlers for Verify, Reset and NavigationUpdate, and most also
 * get a Save handler. Pages either edit ExerciseAna directly or copy control values into it when
 * Save runs. Each NavigationUpdate writes a short status such as "Default" or "Modified" to its
 * node. Verification results go through ReportAnyErrors or DialogService, and a failed check
 * cancels the tree selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using JetBrains.Annotations;
using Prism.Events;
using CalvaVel.Initialization;
using CalvaVel.Symbols;
using CalvaVel.Tools.PerlWriter.Visitors;
using CalvaVel.Tools.Symbols;
using CalvaVel.Tools.Visitors;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Analysis.Cbc.Project;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.Data.Cbc.ConstraintInfo;
using BRASATEC.Desktop.Data.Cbc.Logit.Project;
using BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Data.Cbc;
using BRASATEC.Desktop.WinForms.Data.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Desktop.WinForms.Analysis.Cbc;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Adapters;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Classes;
using BRASATEC.LocalServer.Perl;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Modules.Conjoint;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.Windows.Design.AltSpecRules;
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;
using BRASATEC.Desktop.Legacy.Progress.Adapters;

#pragma warning disable 612

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// Adds the CBC pages on top of AnaFormMgr. Form, DialogService, DataManager, EventManager and
	/// the other services used below come from the base class.
	/// </summary>
	public class CbcAnaFormMgr : AnaFormMgr
	{
		/// <summary>
		/// All services go to the base constructor. Only the run name is kept here, and
		/// VerifyLogitSettings is the one place that reads it.
		/// </summary>
		public CbcAnaFormMgr
		(IDialogService dialogService, ILicenseManager licenseManager, WritePerlSymbolTable analysisSymbolTable,
			ICalvaVelConfiguration analysisConfiguration, BRASATEC.ZaldeVia.Data.DataManager dataManager,
			IEventManager eventManager,
			string runName)
			: base(dialogService, licenseManager, analysisSymbolTable, analysisConfiguration, dataManager, eventManager)
		{
			_runName = runName;
		}

		/// <summary>
		/// The design exercise, found by id in the study's CbcManager. Its Name limits which
		/// questions appear on the Tasks page, and its ResponseType turns the best/worst and
		/// constant-sum options on or off in the settings controls.
		/// </summary>
		private CbcExercise Exercise { get; set; }

		/// <summary>
		/// The settings being edited. This is the form's own ExerciseAna object cast to the CBC
		/// type, so every change made here is made to the form's object.
		/// </summary>
		private CbcExerciseAna ExerciseAna { get; set; }

		/// <summary>
		/// Set once in Init and not changed afterwards in this class. IsDirty compares ExerciseAna
		/// with this baseline.
		/// </summary>
		private CbcExerciseAna ExerciseAnaWhenOpened { get; set; }

		/// <summary>
		/// Set in Init before anything else reads it. It decides which nodes are added, where the
		/// output-file options are stored, the help id and the form title.
		/// </summary>
		private Modules.AnalysisSettingsEnum m_enumSettings;

		/// <summary>
		/// Only the two MaxDiff types get a Respondent Id page. For the CBC types the stored
		/// NumberingField is still read by the Weights page, but no page is offered to change it.
		/// </summary>
		private bool EnableRespondentId =>
			m_enumSettings == Modules.AnalysisSettingsEnum.MAXDIFF_LOGIT
			|| m_enumSettings == Modules.AnalysisSettingsEnum.MAXDIFF_LATENTCLASS;

		/// <summary>
		/// Interaction search also gets the attribute page, but AddAttributeInfoNode hides
		/// interactions for it.
		/// </summary>
		private bool EnableAttributes =>
			m_enumSettings == Modules.AnalysisSettingsEnum.CBC_LOGIT
			|| m_enumSettings == Modules.AnalysisSettingsEnum.CBC_LATENTCLASS
			|| m_enumSettings == Modules.AnalysisSettingsEnum.CBC_HB
			|| m_enumSettings == Modules.AnalysisSettingsEnum.CBC_INTERACTION_SEARCH;

		/// <summary>
		/// m_oUseConstraints and m_oConstraintView are created only for these three types. For this
		/// reason VerifyAttInfo skips VerifyConstraints for interaction search, which also shows
		/// the attribute page.
		/// </summary>
		private bool EnableConstraints =>
			m_enumSettings == Modules.AnalysisSettingsEnum.CBC_LOGIT
			|| m_enumSettings == Modules.AnalysisSettingsEnum.CBC_LATENTCLASS
			|| m_enumSettings == Modules.AnalysisSettingsEnum.CBC_HB;

		/// <summary>
		/// Logit and interaction search have no Weights page. Init still builds the weighting
		/// control for every type.
		/// </summary>
		private bool EnableWeights =>
			m_enumSettings == Modules.AnalysisSettingsEnum.CBC_COUNTS
			|| m_enumSettings == Modules.AnalysisSettingsEnum.CBC_LATENTCLASS
			|| m_enumSettings == Modules.AnalysisSettingsEnum.CBC_HB;

		/// <summary>
		/// Created in Init before any node is added. It is placed on a page and initialized only
		/// when EnableWeights holds.
		/// </summary>
		private RespondentWeighting m_oWeightingCtrl;
		/// <summary>
		/// Backs the Banners node. m_oCountsSettings backs the counts Advanced node.
		/// </summary>
		private CbcCountsAdvancedSettingsControl m_oCountsAdvanced;
		private CbcCountsSettingsControl m_oCountsSettings;
		/// <summary>
		/// One checkbox item per task of the exercise. A checked item is included in the analysis,
		/// and an unchecked one is saved to TasksNotIncluded.
		/// </summary>
		private System.Windows.Forms.ListView m_olvTaskFilter;
		private RespondentNumberingMethod m_oRespNumMethod;
		private RespondentFilterView m_oRespFilterCtrl;
		private AttributeModelView m_oAttView;
		/// <summary>
		/// Exists only when the Constraints node was added. The check-changed handler, the save
		/// handler, the verify handler and the status handler all read it without a null check.
		/// </summary>
		private System.Windows.Forms.CheckBox m_oUseConstraints;
		/// <summary>
		/// Created only for latent class, so every use below is guarded by a latent-class test.
		/// </summary>
		private System.Windows.Forms.CheckBox m_oUseScaleConstraints;
		private ConstraintView m_oConstraintView;
		private LogitSettingsView m_oLogitSettingsView;
		private LatentClassSettings m_oLClassSettings;
		private LatentClassAdvancedSettings m_oLClassAdvSettings;
		private HbEstimationSettingsControl m_oHBEstimationSettings;
		private HbCovariatesSettingsControl m_oHBAdvancedSettings;
		private IstSettingsControl m_oISTSettings;
		/// <summary>
		/// Built from a specific AlphaMatrixInfo object. Both HB reset handlers rebuild it after
		/// resetting, so it does not keep working on an object the reset replaced.
		/// </summary>
		private HBCovariateHelper m_oHbCovariateHelper;
		/// <summary>
		/// Schema columns with the synthetic sequential-number column prepended. The numbering,
		/// weights, HB covariate and counts pages all share this list.
		/// </summary>
		private List<DataColumn> m_oDataColumns;
		/// <summary>
		/// Data info for m_oDataColumns keyed by column name, built once in Init. The Weights page
		/// looks up the stored weight and numbering fields here.
		/// </summary>
		private Dictionary<string, DataInfo> m_oDataInfo;
		private readonly string _runName;

		/// <summary>
		/// Text used in the Respondent Id status. What is stored is the sys_ column name instead,
		/// as NumberingMethodToNumberingField shows.
		/// </summary>
		private const string strInternalNum = "Internal Interview Numbers";
		private const string strSequentialNum = "Sequential Assigned Numbers";

		public override void Init(AnalysisSettingsForm oForm, Modules.AnalysisSettingsEnum enumSettings)
		{
			// Form and m_enumSettings must be set first, because SetFormText, every Add...Node
			// method and GetHelpId read them.
			Form = oForm;
			m_enumSettings = enumSettings;
			// The design exercise is found through the exercise id stored on the analysis
			// settings.
			Exercise = GlobalVariablesSingleton.Study.CbcManager.ExerciseById(Form.ExerciseAna.ExerciseId);
			ExerciseAna = (CbcExerciseAna) Form.ExerciseAna;
			// This snapshot is taken before any page can change ExerciseAna, and IsDirty compares
			// against it. Init must run before IsDirty.
			ExerciseAnaWhenOpened = (CbcExerciseAna) Form.ExerciseAna.Clone();
			// The helper is created before the nodes because the HB page may refresh covariates
			// through it while it is being built.
			m_oHbCovariateHelper = new HBCovariateHelper(ExerciseAna.HBSettings.CovariatesSettings.AlphaMatrixInfo,
				DataManager);

			SetFormText();
			try
			{
				// The synthetic sequential-number column is placed first so it can be picked as a
				// numbering field and looked up in m_oDataInfo, even though it is not in the
				// schema.
				var dataColumns = new[] {
					new DataColumn("sys_SequentialRespNum", typeof(long))
					}
					.Concat(DataManager.Schema.Columns.Cast<DataColumn>());
				// The list is materialized once, so the Concat is not run again by each page that
				// reads it.
				m_oDataColumns = dataColumns.ToList();
				m_oDataInfo = DataManager.GetDataInfo(null, m_oDataColumns);
				// The control is created here for every type, but AddRespondentWeightingNode adds
				// it to a page only when weights apply.
				m_oWeightingCtrl = new RespondentWeighting(DataManager, EventManager, DialogService)
				{
					Dock = DockStyle.Fill,
				};

				// The nodes are added in this order, and each method returns early when its page
				// does not apply to the current type. The output-options node is added last.
				AddRespondentNumberingNode();
				AddRespondentFilterNode(AnalysisSymbolTable, AnalysisConfiguration);
				AddRespondentWeightingNode();
				AddTaskFilterNode();
				AddAttributeInfoNode();
				AddConstraintsCBCNode();
				AddISTSettingsNode();
				AddLogitSettingsNode();
				AddLClassSettingsNode();
				AddHBSettingsNode();
				AddCountsSettingsNode();
				AddFileBloatOptionsNode();

				// Select the first node, then run the before-select logic by hand. Setting
				// SelectedNode in code does not fire this manager's Tree_BeforeSelect, so the
				// first page's status would not otherwise be refreshed.
				Form.Tree.SelectedNode = Form.Tree.Nodes[0];
				// The first node must be selected before this call, because the handler verifies
				// and refreshes Form.Tree's selected node.
				Tree_BeforeSelect(Form.Tree, new TreeViewCancelEventArgs(Form.Tree.SelectedNode, false, TreeViewAction.Unknown));
			}
			catch (Exception ex)
			{
				// Any exception while the pages are built is shown as one error dialog. This
				// includes the ArgumentOutOfRangeException thrown for a type that has no analyzer.
				// Nodes added before the exception stay in the tree, and the first-node selection
				// above does not run.
				DialogService.Present(ex.Message, "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Error);
			}
		}

		public override bool IsDirty(
			string strRunName,
			out bool bCompatibleAttributeTables,
			out List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>> runsAndLevelsNotCompatible)
		{
			// The out parameters are filled by ExerciseAna.IsDirty and returned without change.
			// The snapshot from Init is the baseline.
			return ExerciseAna.IsDirty(ExerciseAnaWhenOpened,
				strRunName,
				out bCompatibleAttributeTables,
				out runsAndLevelsNotCompatible);
		}

		/// <summary>
		/// Adds/Initializes the advanced options for the selected analysis type
		/// </summary>
		private void AddFileBloatOptionsNode()
		{
			// get the correct analyzer for the analysis type
			Analyzer analyzer = null;
			// Only the five CBC types have an analyzer. Any other type, such as MaxDiff, throws
			// here, and the exception reaches Init's catch.
			switch(m_enumSettings)
			{
				case Modules.AnalysisSettingsEnum.CBC_COUNTS:
					analyzer = new CbcCountsAnalyzer(DialogService, LicenseManager, DataManager, this.EventManager);
					break;
				case Modules.AnalysisSettingsEnum.CBC_LOGIT:
					analyzer = new CbcLogitAnalyzer(DialogService, LicenseManager, DataManager, this.EventManager);
					break;
				case Modules.AnalysisSettingsEnum.CBC_LATENTCLASS:
					analyzer = new CbcLatentClassAnalyzer(DialogService, LicenseManager, DataManager, this.EventManager);
					break;
				case Modules.AnalysisSettingsEnum.CBC_HB:
					analyzer = new CbcHbAnalyzer(DialogService, LicenseManager, DataManager, this.EventManager);
					break;
				case Modules.AnalysisSettingsEnum.CBC_INTERACTION_SEARCH:
					analyzer = new CbcInteractionSearchAnalyzer(DialogService, LicenseManager, DataManager, this.EventManager);
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			// setup the view model
			var vm = new FileBloatOptionsViewModel(
				AnaFormMgr.GetAnalysisFileOptionsHeaderText(m_enumSettings),
				analyzer.GetAvailableReportFileOptions(),
				(ExerciseAna.GeneratesUtilities(m_enumSettings)) ? analyzer.GetAvailableUtilityFileOptions(isIndividualLevel: true) : new ObservableCollection<UtilityFileOptions>(),
				analyzer.GetAvailableMiscFileOptions());

			// get the selected analysis options
			var selectedReportOptions = GetSelectedReportFileOptions();
			// Utility options are read only when this type generates utilities. Otherwise both the
			// offered and the selected lists are empty, so no utility item can be checked or
			// saved.
			var selectedUtilityOptions = (ExerciseAna.GeneratesUtilities(m_enumSettings)) ? GetSelectedUtilityFileOptions() : new ObservableCollection<UtilityFileOptions>();
			var selectedMiscOptions = GetSelectedMiscFileOptions();

			// without misc file options the node is not added
			if (vm.MiscOptions.Count == 0)
			{
				// Returning here happens after the analyzer and the selections have been built,
				// but before any node, panel or handler exists for the output options.
				return;
			}

			// create the advanced options node
			var advancedOptionsTreeNode = Form.Tree.AddNode("Advanced Output Options", "Advanced Output Options");

			// check the selected report options
			foreach (var selectedOptions in selectedReportOptions)
			{
				// Options are matched by their description text, and SaveFileBloatOptions converts
				// them back with FromDescription. The view model's option names must therefore
				// equal the enum descriptions exactly, or saved selections silently stop showing
				// as checked.
				var reportOptionViewModel = vm.ReportOptions.FirstOrDefault(option => option.Name == selectedOptions.ToDescription());
				if (reportOptionViewModel != null)
				{
					reportOptionViewModel.IsChecked = true;
				}
			}

			// check the selected utility options
			foreach (var selectedOptions in selectedUtilityOptions)
			{
				// Matched by description, the same way as report options. A stored option that is
				// no longer offered matches nothing, so it is not shown, and the next Save drops
				// it because Save rebuilds the lists from the view model only.
				var utilityOptionViewModel = vm.UtilityOptions.FirstOrDefault(option => option.Name == selectedOptions.ToDescription());
				if (utilityOptionViewModel != null)
				{
					utilityOptionViewModel.IsChecked = true;
				}
			}

			// check the selected misc options
			foreach (var selectedOptions in selectedMiscOptions)
			{
				var miscOptionViewModel = vm.MiscOptions.FirstOrDefault(option => option.Name == selectedOptions.ToDescription());
				if (miscOptionViewModel != null)
				{
					miscOptionViewModel.IsChecked = true;
				}
			}

			// create the panel and add it to the form panel
			var panel = new PanelPageFileBloatOptions(vm) { Dock = DockStyle.Fill };
			// The panel is added to the shared form panel. The node refers to it so the tree can
			// show it when the node is selected.
			Form.Panel.Controls.Add(panel);
			advancedOptionsTreeNode.Panel = panel;

			// An empty Verify means this page never blocks navigation.
			advancedOptionsTreeNode.Verify += (sender, args) => { };
			// Reset only unchecks the view model. ExerciseAna is changed only when
			// SaveFileBloatOptions runs on Save.
			advancedOptionsTreeNode.Reset = () => ResetFileBloatOptions(vm);
			advancedOptionsTreeNode.Save += (a, b) => SaveFileBloatOptions(vm);
			advancedOptionsTreeNode.NavigationUpdate = (treeNode) =>
			{
				var fileCount = vm.ReportOptions.Count(v => v.IsChecked) +
				                vm.MiscOptions.Count(v => v.IsChecked) +
				                vm.UtilityOptions.Count(v => v.IsChecked);

				// Gives "1 file" but "2 files"; when nothing is checked the status reads
				// "Default".
				var suffix = fileCount == 1 ? "" : "s";

				treeNode.Status = fileCount == 0 ? "Default" : $"{fileCount} file{suffix}";
			};

			// The help id depends on the analysis type, not on this page.
			advancedOptionsTreeNode.PropertyBag.Add("helpid", GetHelpId());
			advancedOptionsTreeNode.FireNavigationUpdate();
		}

		/// <summary>
		/// Each checked item is turned back into its enum value through its description, and the
		/// three stored collections for the current type are replaced with new ones. The switch
		/// must name the same properties as the three GetSelected...FileOptions methods, or saved
		/// choices would not show up when the page is built again.
		/// </summary>
		private void SaveFileBloatOptions(FileBloatOptionsViewModel vm)
		{
			var reportOptions =
				new ObservableCollection<ReportFileOptions>(vm.ReportOptions.Where(v => v.IsChecked)
					.Select(v => EnumerationExtensions.FromDescription<ReportFileOptions>(v.Name)));
			var utilityOptions =
				new ObservableCollection<UtilityFileOptions>(vm.UtilityOptions.Where(v => v.IsChecked)
					.Select(v => EnumerationExtensions.FromDescription<UtilityFileOptions>(v.Name)));
			var miscOptions =
				new ObservableCollection<MiscFileOptions>(vm.MiscOptions.Where(v => v.IsChecked)
					.Select(v => EnumerationExtensions.FromDescription<MiscFileOptions>(v.Name)));

			switch (m_enumSettings)
			{
				case Modules.AnalysisSettingsEnum.CBC_COUNTS:
					ExerciseAna.CountsReportSettings.SelectedReportFileOptions = reportOptions;
					ExerciseAna.CountsReportSettings.SelectedUtilityFileOptions = utilityOptions;
					ExerciseAna.CountsReportSettings.SelectedMiscFileOptions = miscOptions;
					break;
				case Modules.AnalysisSettingsEnum.CBC_LOGIT:
					ExerciseAna.LogitSelectedFileWriteReportOptions = reportOptions;
					ExerciseAna.LogitSelectedFileWriteUtilityOptions = utilityOptions;
					ExerciseAna.LogitSelectedFileWriteMiscOptions = miscOptions;
					break;
				case Modules.AnalysisSettingsEnum.CBC_LATENTCLASS:
					ExerciseAna.LatentClassSettings.SelectedReportFileOptions = reportOptions;
					ExerciseAna.LatentClassSettings.SelectedUtilityFileOptions = utilityOptions;
					ExerciseAna.LatentClassSettings.SelectedMiscFileOptions = miscOptions;
					break;
				case Modules.AnalysisSettingsEnum.CBC_HB:
					ExerciseAna.HBSettings.FileWriteReportOptions = reportOptions;
					ExerciseAna.HBSettings.FileWriteUtilityOptions = utilityOptions;
					ExerciseAna.HBSettings.FileWriteMiscOptions = miscOptions;
					break;
				case Modules.AnalysisSettingsEnum.CBC_INTERACTION_SEARCH:
					ExerciseAna.ISTSelectedFileWriteReportOptions = reportOptions;
					ExerciseAna.ISTSelectedFileWriteUtilityOptions = utilityOptions;
					ExerciseAna.ISTSelectedFileWriteMiscOptions = miscOptions;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Unchecking every item gives a file count of 0, so the status shows "Default" again.
		/// </summary>
		private void ResetFileBloatOptions(FileBloatOptionsViewModel vm)
		{
			foreach (var option in vm.ReportOptions)
				option.IsChecked = false;
			foreach (var option in vm.UtilityOptions)
				option.IsChecked = false;
			foreach (var option in vm.MiscOptions)
				option.IsChecked = false;
		}

		/// <summary>
		/// Each getter maps the analysis type to where its options live. Counts and latent class
		/// keep them in nested settings, logit and interaction search keep them on ExerciseAna
		/// itself, and HB keeps them in HBSettings. Any other type throws.
		/// </summary>
		private ObservableCollection<MiscFileOptions> GetSelectedMiscFileOptions()
		{
			switch (m_enumSettings)
			{
				case Modules.AnalysisSettingsEnum.CBC_COUNTS:
					return ExerciseAna.CountsReportSettings.SelectedMiscFileOptions;
				case Modules.AnalysisSettingsEnum.CBC_LOGIT:
					return ExerciseAna.LogitSelectedFileWriteMiscOptions;
				case Modules.AnalysisSettingsEnum.CBC_LATENTCLASS:
					return ExerciseAna.LatentClassSettings.SelectedMiscFileOptions;
				case Modules.AnalysisSettingsEnum.CBC_HB:
					return ExerciseAna.HBSettings.FileWriteMiscOptions;
				case Modules.AnalysisSettingsEnum.CBC_INTERACTION_SEARCH:
					return ExerciseAna.ISTSelectedFileWriteMiscOptions;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private ObservableCollection<ReportFileOptions> GetSelectedReportFileOptions()
		{
			switch (m_enumSettings)
			{
				case Modules.AnalysisSettingsEnum.CBC_COUNTS:
					return ExerciseAna.CountsReportSettings.SelectedReportFileOptions;
				case Modules.AnalysisSettingsEnum.CBC_LOGIT:
					return ExerciseAna.LogitSelectedFileWriteReportOptions;
				case Modules.AnalysisSettingsEnum.CBC_LATENTCLASS:
					return ExerciseAna.LatentClassSettings.SelectedReportFileOptions;
				case Modules.AnalysisSettingsEnum.CBC_HB:
					return ExerciseAna.HBSettings.FileWriteReportOptions;
				case Modules.AnalysisSettingsEnum.CBC_INTERACTION_SEARCH:
					return ExerciseAna.ISTSelectedFileWriteReportOptions;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private ObservableCollection<UtilityFileOptions> GetSelectedUtilityFileOptions()
		{
			switch (m_enumSettings)
			{
				case Modules.AnalysisSettingsEnum.CBC_COUNTS:
					return ExerciseAna.CountsReportSettings.SelectedUtilityFileOptions;
				case Modules.AnalysisSettingsEnum.CBC_LOGIT:
					return ExerciseAna.LogitSelectedFileWriteUtilityOptions;
				case Modules.AnalysisSettingsEnum.CBC_LATENTCLASS:
					return ExerciseAna.LatentClassSettings.SelectedUtilityFileOptions;
				case Modules.AnalysisSettingsEnum.CBC_HB:
					return ExerciseAna.HBSettings.FileWriteUtilityOptions;
				case Modules.AnalysisSettingsEnum.CBC_INTERACTION_SEARCH:
					return ExerciseAna.ISTSelectedFileWriteUtilityOptions;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private void AddISTSettingsNode()
		{
			// Only interaction search gets this page.
			if (m_enumSettings != Modules.AnalysisSettingsEnum.CBC_INTERACTION_SEARCH)
				return;

			var oNode = Form.Tree.AddNode("Search Settings", "Search Settings");
			MultiPanelPage oPage = new MultiPanelPage { Dock = DockStyle.Fill };
			// The control starts from the stored values, and SaveIST copies the same two values
			// back.
			m_oISTSettings = new IstSettingsControl
			{
				HbuFile = ExerciseAna.HbuFile,
				ConfidenceInterval = ExerciseAna.ConfidenceInterval,
				Dock = DockStyle.Fill
			};
			oPage.Controls.Add(m_oISTSettings);
			Form.Panel.Controls.Add(oPage);
			oNode.Panel = oPage;

			oNode.Verify += VerifyIST;
			oNode.Reset = ResetIST;
			oNode.Save += SaveIST;
			oNode.NavigationUpdate = ISTNavUpdate;

			oNode.PropertyBag.Add("helpid", GetHelpId());
			oNode.FireNavigationUpdate();
		}

		/// <summary>
		/// Copies the two control values into ExerciseAna without further checks. VerifyIST has
		/// already warned about a wrong extension by this point.
		/// </summary>
		public void SaveIST(object obj, EventArgs args)
		{
			ExerciseAna.ConfidenceInterval = m_oISTSettings.ConfidenceInterval;
			ExerciseAna.HbuFile = m_oISTSettings.HbuFile;
		}

		private void VerifyIST(object sender, TreeViewCancelEventArgs e)
		{
			// Only a non-empty path is checked. A wrong extension shows a warning but does not
			// cancel, so the user may still leave the page.
			if (m_oISTSettings.HbuFile != "")
			{
				try
				{
					// Any exception while reading the extension is caught below and shown as an
					// error, so it does not leave the handler.
					var sExt = System.IO.Path.GetExtension(m_oISTSettings.HbuFile);
					// Example: "run.HBU" gives ".HBU", which lowers to ".hbu" and passes.
					// "run.csv" gets the warning, and navigation still goes on.
					if (sExt.ToLower() != ".hbu")
					{
						DialogService.Present("Only .hbu files are allowed for individual-level utility files.", "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Warning);
					}
				}
				catch (Exception ex)
				{
					DialogService.Present(ex.Message, "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Error);
				}
			}
		}

		private void ResetIST()
		{
			// Reset changes only the control. ExerciseAna keeps its values until SaveIST runs.
			m_oISTSettings.ConfidenceInterval = 0.05;
			m_oISTSettings.HbuFile = "";
		}

		private void ISTNavUpdate(NavigationTreeNode node)
		{
			// The defaults here must match ResetIST, which sets 0.05 and "", or a reset page would
			// still read "Modified". The comparison uses exact double equality.
			node.Status = (m_oISTSettings.ConfidenceInterval == 0.05) &&
								(m_oISTSettings.HbuFile == "") ?
				   "Default" :
				   "Modified";
		}

		private void AddRespondentNumberingNode()
		{
			// Only the MaxDiff types continue past this point.
			if (!EnableRespondentId)
				return;

			var oNode = Form.Tree.AddNode("Respondent Id", "Respondent Id");
			MultiPanelPage oPage = new MultiPanelPage();
			// The method is set from the stored field, the other-column list is filled, and then
			// the stored field is selected. A null selection is later treated as a stored column
			// that could not be found.
			m_oRespNumMethod = new RespondentNumberingMethod();

			// Set the Numbering Method
			m_oRespNumMethod.NumberingMethod = NumberingFieldToNumberingMethod(ExerciseAna.NumberingField);

			// Put the rest of the columns into the combo box
			var items = m_oRespNumMethod.OtherItems;
			// The two system columns are already offered as the Internal and Sequential choices,
			// so they are left out of the "other" list.
			items.AddRange(m_oDataColumns.Where(c => (c.ColumnName != "sys_RespNum") &&
																(c.ColumnName != "sys_SequentialRespNum")).Select(c => c.ColumnName).ToArray());

			// Set the current Selected Numbering Method
			m_oRespNumMethod.SelectedItem = ExerciseAna.NumberingField;

			oPage.Controls.Add(m_oRespNumMethod);
			Form.Panel.Controls.Add(oPage);
			oNode.Panel = oPage;

			// Verify blocks navigation only for the OTHER method when no column is chosen.
			oNode.Verify += VerifyRespNum;
			oNode.Reset = ResetRespNum;
			oNode.Save += SaveRespNum;
			oNode.NavigationUpdate = RespNumNavUpdate;

			oNode.PropertyBag.Add("helpid", GetHelpId());
			oNode.FireNavigationUpdate();
		}

		/// <summary>
		/// Converts the control's method back to a stored field name. For OTHER this is the chosen
		/// column name.
		/// </summary>
		public void SaveRespNum(object obj, EventArgs args)
		{
			// Pass true so the database column name is stored and not the display text. For
			// example, INTERNAL is stored as "sys_RespNum" and shown as "Internal Interview
			// Numbers".
			ExerciseAna.NumberingField = NumberingMethodToNumberingField(m_oRespNumMethod.NumberingMethod, true);
		}

		/// <summary>
		/// INTERNAL and SEQUENTIAL need no column, so they always pass. OTHER with SelectedIndex -1
		/// cancels navigation.
		/// </summary>
		private void VerifyRespNum(object sender, TreeViewCancelEventArgs e)
		{
			if (m_oRespNumMethod.NumberingMethod == Modules.ERespondentNumbering.Enum.OTHER &&
				m_oRespNumMethod.SelectedIndex == -1)
			{
				DialogService.Present("Please select a respondent numbering method.", "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Warning);
				e.Cancel = true;
			}
		}

		private void ResetRespNum()
		{
			// Only the control changes. ExerciseAna.NumberingField is updated when SaveRespNum
			// runs.
			m_oRespNumMethod.NumberingMethod = Modules.ERespondentNumbering.Enum.INTERNAL;
		}

		private void RespNumNavUpdate(NavigationTreeNode node)
		{
			// Without the DB flag the status is the display text. For example, SEQUENTIAL shows
			// "Sequential Assigned Numbers", and OTHER shows the chosen column name.
			node.Status = NumberingMethodToNumberingField(m_oRespNumMethod.NumberingMethod);
		}

		/// <summary>
		/// The two sys_ names map to INTERNAL and SEQUENTIAL. Any other string, including "" or
		/// null, maps to OTHER, which then depends on the control's selection.
		/// </summary>
		private Modules.ERespondentNumbering.Enum NumberingFieldToNumberingMethod(string str)
		{
			switch (str)
			{
				case "sys_RespNum":
					return Modules.ERespondentNumbering.Enum.INTERNAL;
				case "sys_SequentialRespNum":
					return Modules.ERespondentNumbering.Enum.SEQUENTIAL;
				default:
					return Modules.ERespondentNumbering.Enum.OTHER;
			}
		}

		/// <summary>
		/// This is the inverse of NumberingFieldToNumberingMethod. For OTHER the selected column
		/// name is returned whatever getDBValue is. UNDEFINED and unknown values give "".
		/// </summary>
		private string NumberingMethodToNumberingField(Modules.ERespondentNumbering.Enum eEnum, bool getDBValue = false)
		{
			switch (eEnum)
			{
				case Modules.ERespondentNumbering.Enum.INTERNAL:

					if (getDBValue)
						return "sys_RespNum";
					return strInternalNum;

				case Modules.ERespondentNumbering.Enum.SEQUENTIAL:

					if (getDBValue)
						return "sys_SequentialRespNum";
					return strSequentialNum;

				case Modules.ERespondentNumbering.Enum.OTHER:

					// A null selection means the saved column was not found among the current data
					// columns. This branch resets the control and shows a dialog, so even
					// RespNumNavUpdate can pop up a warning and change the selection.
					if (m_oRespNumMethod.SelectedItem == null)
					{
						DialogService.Present("Previous respondent numbering column not found. Resetting respondent numbering to Internal Interview Numbers.", "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Warning);
						ResetRespNum();
						// After the user is warned, control falls through to the INTERNAL branch.
						// The reset has already switched the control to INTERNAL, so the returned
						// field matches what the control now shows.
						goto case Modules.ERespondentNumbering.Enum.INTERNAL;
					}

					return m_oRespNumMethod.SelectedItem.ToString();

				case Modules.ERespondentNumbering.Enum.UNDEFINED:
				default:
					return "";
			}
		}

		private void AddRespondentFilterNode(WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration)
		{
			// Added for every analysis type.
			var oNode = Form.Tree.AddNode("Respondent Filter", "Respondent Filter");
			MultiPanelPage oPage = new MultiPanelPage { Dock = DockStyle.Fill };
			m_oRespFilterCtrl = new RespondentFilterView
			{
				Dock = DockStyle.Fill,
			};
			// The control works with the study's FilterManager and the exercise's filter list.
			// SaveRespFilter later writes the control's versions of both back.
			m_oRespFilterCtrl.Initialize(EventManager, LicenseManager, DialogService, GlobalVariablesSingleton.Study.FilterManager,
				ExerciseAna.Filters, symbolTable, configuration, DataManager);
			oPage.Controls.Add(m_oRespFilterCtrl);
			Form.Panel.Controls.Add(oPage);
			oNode.Panel = oPage;

			oNode.Verify += VerifyRespFilter;
			oNode.Save += SaveRespFilter;
			oNode.Reset = ResetRespFilter;
			oNode.NavigationUpdate = RespFilterNavUpdate;

			oNode.PropertyBag.Add("helpid", GetHelpId());
			oNode.FireNavigationUpdate();
		}

		/// <summary>
		/// This verify step calls the control's Save and never sets Cancel, so this page never
		/// blocks navigation.
		/// </summary>
		private void VerifyRespFilter(object sender, EventArgs e)
		{
			m_oRespFilterCtrl.Save();
		}

		private void SaveRespFilter(object sender, EventArgs args)
		{
			// Both the exercise's filter list and the study-wide FilterManager are replaced by the
			// control's objects.
			ExerciseAna.Filters = m_oRespFilterCtrl.RespFilter;
		    GlobalVariablesSingleton.Study.FilterManager = m_oRespFilterCtrl.FilterManager;
		}

		private void ResetRespFilter()
		{
			// The control's list is cleared, then the control is re-initialized with its own
			// FilterManager and that cleared list.
			m_oRespFilterCtrl.RespFilter.Clear();
			m_oRespFilterCtrl.Initialize(EventManager, LicenseManager, DialogService, m_oRespFilterCtrl.FilterManager,
				m_oRespFilterCtrl.RespFilter, AnalysisSymbolTable, AnalysisConfiguration, DataManager);
		}

		private void RespFilterNavUpdate(NavigationTreeNode node)
		{
			// Any filter entry gives "Filtered". An empty list gives "Include All Respondents".
			node.Status = m_oRespFilterCtrl.RespFilter.Count > 0 ? "Filtered" : "Include All Respondents";
		}

		private void AddRespondentWeightingNode()
		{
			if (!EnableWeights)
				return;

			var oNode = Form.Tree.AddNode("Weights", "Weights");

			MultiPanelPage oPage = new MultiPanelPage();
			oPage.Controls.Add(m_oWeightingCtrl);
			Form.Panel.Controls.Add(oPage);
			oNode.Panel = oPage;

			oNode.Verify += VerifyWeights;
			oNode.Save += SaveWeightsAsync;
			oNode.Reset = ResetWeight;
			oNode.NavigationUpdate = RespWeightNavUpdate;

			oNode.PropertyBag.Add("helpid", GetHelpId());

			// Both columns stay null when a stored field has no entry in the data info. Initialize
			// then receives null for that column.
			DataColumn oDataColWeight = null;
			DataColumn oDataColNum = null;

			if (m_oDataColumns.Count > 0)
			{
				// A saved field that is missing from the data info is passed on as null rather
				// than causing an error.
				if (m_oDataInfo.ContainsKey(ExerciseAna.WeightField))
				{
					oDataColWeight = m_oDataInfo[ExerciseAna.WeightField].DBInfo;
				}
				if (m_oDataInfo.ContainsKey(ExerciseAna.NumberingField))
				{
					oDataColNum = m_oDataInfo[ExerciseAna.NumberingField].DBInfo;
				}
			}
			m_oWeightingCtrl.Initialize(oDataColNum, oDataColWeight, m_oDataColumns, m_oDataInfo);

			oNode.FireNavigationUpdate();
		}

		private void RespWeightNavUpdate(NavigationTreeNode node)
		{
			// No weight column means equal weights. Otherwise the status shows the column name.
			node.Status = m_oWeightingCtrl.WeightField == null ? "Equal" : m_oWeightingCtrl.WeightField.ColumnName;
		}

		private void ResetWeight()
		{
			m_oWeightingCtrl.WeightField = null;
		}

		private void VerifyWeights(object sender, TreeViewCancelEventArgs e)
		{
			// The control checks its own state against the form. A false result keeps the user on
			// the page.
			e.Cancel = !m_oWeightingCtrl.Verify(Form);
		}

		/// <summary>
		/// Stores the weight column name, or "" for equal weights. It then adds or updates the
		/// segment variable chosen on the page, if there is one. A variable with the same Name
		/// already in DataManager is updated. Otherwise its categories get new filter names and
		/// matching filters are added to the study FilterManager before the variable is added.
		/// </summary>
		private async void SaveWeightsAsync(object obj, EventArgs e)
		{
			ExerciseAna.WeightField = m_oWeightingCtrl.WeightField == null ? "" : m_oWeightingCtrl.WeightField.ColumnName;

			// Handle Segment Variables
			BRASATEC.ZaldeVia.Classes.SegmentVariable oVar = m_oWeightingCtrl.SegmentVariable;

			if (oVar != null)
			{
				FilterManager oFilterManager = GlobalVariablesSingleton.Study.FilterManager;
				var segmentVariables = DataManager.SegmentVariables.ToList();
				var iAdd = true;

				// Segment variables are matched by Name only.
				var oExisting = segmentVariables.Find(s => s.Name == oVar.Name);
				if (oExisting != null)
					iAdd = false;

				// The transaction is committed even when the add or update fails; failures surface
				// through HasError after Commit. This async void handler returns to the caller at
				// the first await, so Save completes before the commit runs.
				DataManager.BeginTransaction();

				if (iAdd)
				{
					// The NameManager is taken from the event manager's listener registry by name
					// and cast to its type.
					var oNameMgr = (NameManager) EventManager.GetListener("NameManager");

					// We need to add the quests off the weight quest.
					// We need to make sure that the value label set we end up with
					// corresponds to each category in the new variable
					string strWeightSegmentVar = "";
					string strWeightCategory = "";

					var oChosenCategory = m_oWeightingCtrl.ChosenCategory;
					var valueLabels = oChosenCategory.ValueLabels;
					{
						// Each category index j is paired with valueLabels[j] by position, so the
						// chosen category must have at least as many value labels as the variable
						// has categories.
						for (int j = 0; j < oVar.Categories.Count; j++)
						{
							// Each category key is replaced by its mangled filter name, and a
							// matching filter is registered. The filter expression compares the
							// chosen column to the label's value.
							oNameMgr.AddMangle(oVar.Categories[j].Key, NameType.Filter, out strWeightSegmentVar, out strWeightCategory);
							// The category keeps its value but now uses the mangled name as its
							// key, which is also the new filter's name.
							oVar.Categories[j] =
								new KeyValuePair<string, ValueType>(strWeightCategory, oVar.Categories[j].Value);
							oFilterManager.Filters.Add(
								new Filter(strWeightCategory,
									$"{oChosenCategory.Column.ColumnName} = {valueLabels[j].Value}",
									valueLabels[j].Label));
						}
					}

					// The variable is added only after every category has been renamed and its
					// filter registered.
					await DataManager.AddSegmentVariableAsync(oVar);
				}
				else
				{
					await DataManager.UpdateSegmentVariableAsync(oExisting, oVar);
				}

				DataManager.Commit();

				// Errors from the add or update are read only after Commit, through DataManager's
				// HasError and LastError.
				if (DataManager.HasError)
				{
					DialogService.Present(DataManager.LastError, "Lighthouse Studio", UserInteractionOption.Ok,
						UserInteractionIcon.Error);
				}
			}
		}

		private void AddTaskFilterNode()
		{
			// Added for every analysis type.
			var oNode = Form.Tree.AddNode("Tasks", "Tasks");
			MultiPanelPage oPage = new MultiPanelPage();
			m_olvTaskFilter = new System.Windows.Forms.ListView()
			{
				CheckBoxes = true,
			};
			m_olvTaskFilter.Columns.AddRange(new[]
			{
				new System.Windows.Forms.ColumnHeader() { Text = "CBC Tasks", Width = 480},
			});
			m_olvTaskFilter.Dock = System.Windows.Forms.DockStyle.Fill;
			m_olvTaskFilter.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			m_olvTaskFilter.HideSelection = false;
			m_olvTaskFilter.Location = new System.Drawing.Point(0, 0);
			m_olvTaskFilter.Name = "lvTaskFilter";
			m_olvTaskFilter.Size = new System.Drawing.Size(514, 480);
			m_olvTaskFilter.TabIndex = 0;
			m_olvTaskFilter.UseCompatibleStateImageBehavior = false;
			m_olvTaskFilter.View = System.Windows.Forms.View.Details;
			oPage.Controls.Add(m_olvTaskFilter);

			oNode.Verify += VerifyTaskFilter;
			oNode.Save += SaveTaskFilter;
			Form.Panel.Controls.Add(oPage);
			oNode.Panel = oPage;

			oNode.Reset = ResetTaskFilter;
			oNode.NavigationUpdate = TaskFilterNavUpdate;

			oNode.PropertyBag.Add("helpid", GetHelpId());

			var qmgr = GlobalVariablesSingleton.Study.QuestionManager;
			// The list holds the excluded tasks and the comparison ignores case. Tasks not in the
			// list start checked, so an empty list includes every task.
			var hsetSelected = new HashSet<string>(ExerciseAna.TasksNotIncluded, StringComparer.OrdinalIgnoreCase);
			// Only CBC questions whose name starts with the exercise name and an underscore are
			// listed. For an exercise named E, "E_Random1" is listed but "E2_Random1" is not.
			m_olvTaskFilter.Items.AddRange(
				qmgr.Where(q => CbcManager.IsCBC(q.QuestionType) && q.Name.StartsWith($"{Exercise.Name}_")).Select(q =>
					new System.Windows.Forms.ListViewItem
					{
						Name = q.Name,
						Text = q.Name,
						Checked = !hsetSelected.Contains(q.Name),
					}).ToArray());

			oNode.FireNavigationUpdate();
		}

		private void SaveTaskFilter(object obj, EventArgs args)
		{
			// Unchecked items are saved by Name, which is the question name set when the list was
			// filled. The excluded list is replaced, not merged.
			ExerciseAna.TasksNotIncluded = m_olvTaskFilter.Items.Cast<System.Windows.Forms.ListViewItem>().Where(l => l.Checked == false)
				.Select(l => l.Name).ToList();
		}

		private void TaskFilterNavUpdate(NavigationTreeNode node)
		{
			// Only checked tasks are counted, split by whether their text contains "_Random" or
			// "_Fixed".
			var iRandom = 0;
			var iFixed = 0;
			foreach (System.Windows.Forms.ListViewItem oItem in m_olvTaskFilter.Items)
			{
				if (oItem.Checked)
				{
					if (oItem.Text.Contains("_Random"))
					{
						iRandom++;
					}
					else if (oItem.Text.Contains("_Fixed"))
					{
						iFixed++;
					}
				}
			}

			// Tasks whose text has neither "_Random" nor "_Fixed" are not counted. If any such
			// task exists the status never reads "All", and if only such tasks are checked it
			// reads "None", even though tasks are included.
			if ((iRandom + iFixed) == m_olvTaskFilter.Items.Count)
			{
				node.Status = "All";
				return;
			}
			if ((iRandom == 0) && (iFixed == 0))
			{
				node.Status = "None";
				return;
			}
			node.Status = "";
			string sSeparator = "";
			if (iRandom > 0)
			{
				// Example: 8 random and 2 fixed tasks checked out of more gives "8 Random - 2
				// Fixed".
				node.Status += iRandom.ToString() + " Random";
				sSeparator = " - ";
			}
			if (iFixed > 0)
			{
				node.Status += sSeparator + iFixed.ToString() + " Fixed";
			}
		}

		private void ResetTaskFilter()
		{
			foreach (System.Windows.Forms.ListViewItem oItem in m_olvTaskFilter.Items)
			{
				// On reset only the random tasks stay included; fixed tasks are unchecked.
				oItem.Checked = oItem.Text.Contains("_Random");
			}
		}

		private void VerifyTaskFilter(object sender, TreeViewCancelEventArgs e)
		{
			// CheckedItems counts every checked task, including tasks whose text has neither
			// "_Random" nor "_Fixed".
			if (m_olvTaskFilter.CheckedItems.Count == 0)
			{
				DialogService.Present("At least one task must be included.", "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Warning);
				e.Cancel = true;
			}
		}

		private void AddAttributeInfoNode()
		{
			// Counts and the MaxDiff types get no attribute page.
			if (!EnableAttributes)
				return;

			var oNode = Form.Tree.AddNode("Attribute Coding", "Attribute Coding");
			MultiPanelPage oPage = new MultiPanelPage();

			m_oAttView = new AttributeModelView { Dock = DockStyle.Fill };

			// When no coding methods are stored, every attribute defaults to part-worth before the
			// view shows the model.
			if (!ExerciseAna.AttributeModel.AttributeCodingMethods.Any())
			{
				// Example: with three attributes, entries 0, 1 and 2 are each set to PartWorth.
				for (int iAttr = 0; iAttr < ExerciseAna.AttributeModel.Count; iAttr++)
				{
					ExerciseAna.AttributeModel.AttributeCodingMethods[iAttr] = AttributeCodingMethod.PartWorth;
				}
			}

			// Only part-worth, linear and excluded are offered as coding methods.
			m_oAttView.Initialize(ExerciseAna.AttributeModel,
				new[] { AttributeCodingMethod.PartWorth, AttributeCodingMethod.Linear, AttributeCodingMethod.Excluded },
				new List<ToolStripItem>(), null, null);
			m_oAttView.AllowAttributeLabelEditing = false;
			m_oAttView.AllowLevelLabelEditing = false;
			m_oAttView.ShowRankOrders = false;

			// With interactions hidden, AttInfoNavUpdate reports "Main-Effects" for interaction
			// search even when interactions are stored.
			m_oAttView.ShowInteractions = !(m_enumSettings == Modules.AnalysisSettingsEnum.CBC_INTERACTION_SEARCH);
			oPage.Controls.Add(m_oAttView);
			Form.Panel.Controls.Add(oPage);
			oNode.Panel = oPage;
			oNode.Verify += VerifyAttInfo;
			oNode.Save += SaveAttInfo;
			oNode.Reset = ResetAttInfo;
			oNode.NavigationUpdate = AttInfoNavUpdate;

			oNode.PropertyBag.Add("helpid", GetHelpId());
			oNode.FireNavigationUpdate();
		}

		private void SaveAttInfo(object obj, EventArgs args)
		{
		}

		private void AttInfoNavUpdate(NavigationTreeNode node)
		{
			// Example: all part-worth, all ascending and two interactions give "Part-Worth, 2
			// Interactions". One linear attribute with no interactions gives "Custom,
			// Main-Effects".
			var oModel = ExerciseAna.AttributeModel;

			node.Status =
				oModel.AttributeCodingMethods.Any(a => a.Value != AttributeCodingMethod.PartWorth) ||
				oModel.Any(a => a.RankOrder != AttributeRankOrder.Ascending)
					? "Custom"
					: "Part-Worth";

			node.Status += ", " + (oModel.Interactions.Count == 0 || !m_oAttView.ShowInteractions ? "Main-Effects" : oModel.Interactions.Count + " Interaction" + (oModel.Interactions.Count > 1 ? "s" : ""));
		}

		private void ResetAttInfo()
		{
			// Attribute info is rebuilt from the design exercise, found through the CbcManager
			// listener. The view is then reloaded on the model that results.
			var oManager = (CbcManager) EventManager.GetListener("CbcManager");
			var oExercise = oManager.ExerciseById(ExerciseAna.ExerciseId);

			ExerciseAna.InitializeAttributeInfo(oExercise);
			m_oAttView.Initialize(ExerciseAna.AttributeModel,
				new[] { AttributeCodingMethod.PartWorth, AttributeCodingMethod.Linear, AttributeCodingMethod.Excluded },
				new List<ToolStripItem>(), (o, e) => { }, null);
			// Rank orders are hidden again after the reload, matching AddAttributeInfoNode.
			m_oAttView.ShowRankOrders = false;
		}

		private void VerifyAttInfo(object sender, TreeViewCancelEventArgs e)
		{
			// Every problem is collected before anything is reported, so several attributes can
			// fail at once. ReportAnyErrors shows only the first Error.
			var queryErrors = new ErrorQueryList();

			if (ExerciseAna.AttributeModel.Count > 0)
			{
				for (int iAttr = 0; iAttr < ExerciseAna.AttributeModel.Count; iAttr++)
				{
					var oAttribute = ExerciseAna.AttributeModel[iAttr];
					var eCodingMethod = ExerciseAna.AttributeModel.AttributeCodingMethods[iAttr];

					// Coding methods other than part-worth and linear need no level checks here.
					switch (eCodingMethod)
					{
						case AttributeCodingMethod.Categorical:
						case AttributeCodingMethod.AngleOnly:
						case AttributeCodingMethod.Dummy:
						case AttributeCodingMethod.Excluded:
							break;
						case AttributeCodingMethod.PartWorth:
							if (oAttribute.Count < 2)
							{
								queryErrors.Add(ErrorQueryType.Error, "Error: '" + oAttribute.Label + "' [Part Worth] requires at least two levels to be defined.");
							}
							for (int iLevel = 0; iLevel < oAttribute.Count; iLevel++)
							{
								if (string.IsNullOrEmpty(oAttribute[iLevel].Label))
								{
									queryErrors.Add(ErrorQueryType.Error, "Error: '" + oAttribute.Label + "' [Part Worth], level " + (iLevel + 1) + " has a blank level label.");
									// Only the first blank label per attribute is reported.
									break;
								}
							}
							break;
						case AttributeCodingMethod.Linear:
							// Level values are checked only when there are at least two levels, so
							// a linear attribute gets at most one of these two errors.
							if (oAttribute.Count < 2)
							{
								queryErrors.Add(ErrorQueryType.Error, "Error: '" + oAttribute.Label + "' [Linear] requires at least two levels to be defined.");
							}
							else if (!oAttribute.AreLevelValuesInitialized())
							{
								queryErrors.Add(ErrorQueryType.Error, "Error: '" + oAttribute.Label + "' [Linear] requires the level values to be defined.");
							}
							break;
					}
				}

				// This check is reached only when at least one attribute exists, so an empty model
				// is reported by the else branch instead.
				if (ExerciseAna.AttributeModel.AttributeCodingMethods.All(a => a.Value == AttributeCodingMethod.Excluded))
				{
					queryErrors.Add(ErrorQueryType.Error, "Error: All attributes cannot be marked as excluded.");
				}
			}
			else
			{
				queryErrors.Add(ErrorQueryType.Error, "Error: There are no defined attributes.");
			}
			// Interactions are checked even when the model is empty. With no attributes, every
			// interaction gets the missing-attribute warning.
			for (int iInteraction = 0; iInteraction < ExerciseAna.AttributeModel.Interactions.Count; iInteraction++)
			{
				var oInteraction = ExerciseAna.AttributeModel.Interactions[iInteraction];
				// Example: with three attributes the valid indexes are 0 to 2, so an interaction
				// on attributes 1 and 3 is warned about and ignored.
				if (oInteraction.Attribute1 < 0 || (oInteraction.Attribute1 >= ExerciseAna.AttributeModel.Count) ||
					oInteraction.Attribute2 < 0 || (oInteraction.Attribute2 >= ExerciseAna.AttributeModel.Count))
				{
					queryErrors.Add(ErrorQueryType.Warning, $"Warning: Ignoring interaction #{iInteraction + 1} because one of the  attributes does not exist.");
				}
				else if ((ExerciseAna.AttributeModel.AttributeCodingMethods[oInteraction.Attribute1] == AttributeCodingMethod.Excluded))
				{
					queryErrors.Add(ErrorQueryType.Warning, $"Warning: Ignoring interaction #{iInteraction + 1} because one of the attributes is excluded.");
				}
				else if ((ExerciseAna.AttributeModel.AttributeCodingMethods[oInteraction.Attribute2] == AttributeCodingMethod.Excluded))
				{
					queryErrors.Add(ErrorQueryType.Warning, $"Warning: Ignoring interaction #{iInteraction + 1} because one of the attributes is excluded.");
				}
			}
			// The attribute errors are reported before the constraints are checked. Only an Error
			// entry cancels the navigation; warnings are shown and the user may still proceed.
			e.Cancel = !ReportAnyErrors(queryErrors);

			if (m_enumSettings != Modules.AnalysisSettingsEnum.CBC_INTERACTION_SEARCH)
			{
				// Coding-method changes can make existing constraints invalid, so the constraints
				// are checked again here. VerifyConstraints can set Cancel back to true but never
				// clears it, so a failure found above is kept.
				VerifyConstraints(sender, e);
			}
		}

		private void AddConstraintsCBCNode()
		{
			if (!EnableConstraints)
				return;

			// Added only for logit, latent class and HB.
			var oNode = Form.Tree.AddNode("Constraints", "Constraints");
			MultiPanelPage oPage = new MultiPanelPage();
			m_oUseConstraints = new System.Windows.Forms.CheckBox
			{
				Text = "Use Constraints",
				Name = "chkUseConstraints",
				Dock = DockStyle.Top,
			};
			m_oUseConstraints.CheckedChanged += chkNoConstraints_CheckedChanged;
			oPage.Controls.Add(m_oUseConstraints);

			// The top padding is the checkbox height plus 5, so the view's content starts below
			// the checkbox docked at the top.
			m_oConstraintView = new ConstraintView
			{
				Padding = new Padding(0, m_oUseConstraints.Height + 5, 0, 0),
				Dock = DockStyle.Fill,
			};
			oPage.Controls.Add(m_oConstraintView);
			if (m_enumSettings == Modules.AnalysisSettingsEnum.CBC_LATENTCLASS)
			{
				m_oUseScaleConstraints = new System.Windows.Forms.CheckBox
				{
					Text = "Constrain groups to a common scale",
					Name = "chkUseScaleConstraints",
					Dock = DockStyle.Bottom,
				};
				oPage.Controls.Add(m_oUseScaleConstraints);
			}

			Form.Panel.Controls.Add(oPage);
			oNode.Panel = oPage;

			oNode.Verify += VerifyConstraints;
			oNode.Save += SaveConstraints;
			oNode.Reset = ResetConstraints;
			oNode.NavigationUpdate = ConstraintsNavUpdate;

			oNode.PropertyBag.Add("helpid", GetHelpId());

			// Setting Checked here can raise CheckedChanged. The view and the Constraints node
			// already exist at this point, so the handler can run safely.
			m_oUseConstraints.Checked = ExerciseAna.Constraints.Enabled;
			// The scale-constraint box is set before the constraint view is initialized, so the
			// load itself does not count as a change. The cast assumes UseScaleConstraints
			// converts to bool and holds a value.
			if (m_enumSettings == Modules.AnalysisSettingsEnum.CBC_LATENTCLASS)
			{
				// Ensure that this above Initialize so it doesn't set the IsModified flag.
				m_oUseScaleConstraints.Checked = (bool) ExerciseAna.LatentClassSettings.UseScaleConstraints;
			}
			m_oConstraintView.Initialize(ExerciseAna.AttributeModel, ExerciseAna.Constraints);
			// The handler is called directly because setting Checked to the value it already has
			// raises no CheckedChanged. This keeps the view's enabled state and the node status in
			// step with the loaded value.
			chkNoConstraints_CheckedChanged(m_oUseConstraints, EventArgs.Empty);
		}

		private void chkNoConstraints_CheckedChanged(object sender, EventArgs e)
		{
			// The view is enabled only while constraints are on. The node status is then refreshed
			// from the same checkbox.
			m_oConstraintView.Enabled = m_oUseConstraints.Checked;
			// The lookup indexes the first match without a check, so this handler must only run
			// after the node named "Constraints" has been added to the top level of the tree.
			ConstraintsNavUpdate((NavigationTreeNode) Form.Tree.Nodes.Find("Constraints", false)[0]);
		}

		private void SaveConstraints(object obj, EventArgs args)
		{
			// Only the enabled flag and, for latent class, the scale flag are copied here. The
			// constraint list is not copied.
			ExerciseAna.Constraints.Enabled = m_oUseConstraints.Checked;
			if (m_enumSettings == Modules.AnalysisSettingsEnum.CBC_LATENTCLASS)
				ExerciseAna.LatentClassSettings.UseScaleConstraints.Value = m_oUseScaleConstraints.Checked;
		}

		private void ConstraintsNavUpdate(NavigationTreeNode node)
		{
			// The && operators bind tighter than ||. The status is "Modified" if the latent-class
			// scale box is checked, or if constraints are enabled and at least one exists.
			node.Status = m_enumSettings == Modules.AnalysisSettingsEnum.CBC_LATENTCLASS && m_oUseScaleConstraints.Checked ||
						  m_oUseConstraints.Checked && ExerciseAna.Constraints.ConstraintCount > 0
				   ? "Modified"
				   : "Default";
		}

		private void ResetConstraints()
		{
			// The view is reloaded from the stored model and constraints.
			m_oConstraintView.Initialize(ExerciseAna.AttributeModel, ExerciseAna.Constraints);
			if (m_enumSettings == Modules.AnalysisSettingsEnum.CBC_LATENTCLASS)
				m_oUseScaleConstraints.Checked = false;
			// Constraints are turned off by the reset. The stored constraint list is only re-shown
			// in the view and is not cleared here.
			m_oUseConstraints.Checked = false;
		}

		/// <summary>
		/// Does nothing when constraints are off. Otherwise the constraints' own error queries must
		/// pass first. Then each constraint is checked against its attribute's coding method: level
		/// constraints need part-worth, and linear and two-attribute constraints need linear.
		/// Cancel is only ever set to true here.
		/// </summary>
		private void VerifyConstraints(object sender, TreeViewCancelEventArgs e)
		{
			if (m_oUseConstraints.Checked)
			{
				var oAttributeTable = ExerciseAna.AttributeModel;
				if (VerifyErrorQueries(ExerciseAna.Constraints, oAttributeTable))
				{
					for (int iConstraint = 0; iConstraint < ExerciseAna.Constraints.ConstraintCount; iConstraint++)
					{
						var iAttr = 0;
						var iLevel = 0;
						var iLevel2 = 0;
						CbcConstraintComparator eCompare = 0;
						var bBadCodingMethod = false;
						var strCodingMethod = "";

						switch (ExerciseAna.Constraints.GetConstraintType(iConstraint))
						{
							case CbcConstraintType.Level:
								ExerciseAna.Constraints.GetLevelConstraint(iConstraint, out iAttr, out iLevel, out iLevel2);
								// Constraints that point past the current attributes are skipped
								// rather than reported.
								if (iAttr >= oAttributeTable.Count)
								{
									// Example: a level constraint on attribute index 4 while the
									// model has four attributes is skipped without a message.
									continue;
								}
								if (ExerciseAna.AttributeModel.AttributeCodingMethods[iAttr] != AttributeCodingMethod.PartWorth)
								{
									bBadCodingMethod = true;
								}
								strCodingMethod = "Part-Worth";
								break;
							case CbcConstraintType.Linear:
								ExerciseAna.Constraints.GetLinearZeroConstraint(iConstraint, out iAttr, out eCompare);
								if (iAttr >= oAttributeTable.Count)
								{
									continue;
								}
								if (ExerciseAna.AttributeModel.AttributeCodingMethods[iAttr] != AttributeCodingMethod.Linear)
								{
									bBadCodingMethod = true;
								}
								strCodingMethod = "Linear";
								break;
							case CbcConstraintType.TwoAttributes:
								// A two-attribute constraint can warn about both of its attributes
								// before the check stops. An out-of-range attribute is skipped
								// without a message.
								ExerciseAna.Constraints.GetTwoLinearsConstraint(iConstraint, out var iAttr1, out eCompare, out var iAttr2);
								if ((iAttr1 < oAttributeTable.Count) &&
									ExerciseAna.AttributeModel.AttributeCodingMethods[iAttr1] != AttributeCodingMethod.Linear)
								{
									// The constraint number shown is one-based, and the attribute
									// is shown by its zero-based index.
									DialogService.Present(string.Format("Constraint {0} is not compatible with attribute {1}'s current coding method. Expected attribute {1}'s coding method to be {2}.",
										iConstraint + 1, iAttr1, "Linear"), "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Warning);
									e.Cancel = true;
								}
								if ((iAttr2 < oAttributeTable.Count) &&
									ExerciseAna.AttributeModel.AttributeCodingMethods[iAttr2] != AttributeCodingMethod.Linear)
								{
									DialogService.Present(string.Format("Constraint {0} is not compatible with attribute {1}'s current coding method. Expected attribute {1}'s coding method to be {2}.",
										iConstraint + 1, iAttr2, "Linear"), "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Warning);
									e.Cancel = true;
								}
								break;
						}

						if (bBadCodingMethod)
						{
							DialogService.Present(string.Format("Constraint {0} is not compatible with attribute {1}'s current coding method. Expected attribute {1}'s coding method to be {2}.",
								iConstraint + 1, iAttr, strCodingMethod), "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Warning);
							e.Cancel = true;
						}

						if (e.Cancel)
						{
							// The check stops at the first failing constraint, so the user sees
							// one problem at a time.
							return;
						}
					}
				}
				else
				{
					// A failed error query from the constraints blocks navigation before any
					// per-constraint check runs.
					e.Cancel = true;
				}
			}
		}

		private void AddLogitSettingsNode()
		{
			// Only logit gets this Advanced page.
			if (m_enumSettings == Modules.AnalysisSettingsEnum.CBC_LOGIT)
			{
				var oNode = Form.Tree.AddNode("Advanced", "Advanced");
				MultiPanelPage oPage = new MultiPanelPage();
				m_oLogitSettingsView = new LogitSettingsView
				{
					Anchor = AnchorStyles.Top | AnchorStyles.Left,
					MinimumSize = new Size(200, 500)
				};
				m_oLogitSettingsView.Refresh(); //update sizes
				oPage.Controls.Add(m_oLogitSettingsView);
				Form.Panel.Controls.Add(oPage);
				oNode.Panel = oPage;
				oNode.Verify += VerifyLogitSettings;
				oNode.Save += SaveLogitSettings;
				oNode.Reset = ResetLogitSettings;
				oNode.NavigationUpdate = LogitSettingsNavUpdate;

				// The help id is fixed here, and it equals what GetHelpId returns for logit.
				oNode.PropertyBag.Add("helpid", "cbc_logit_settings");

				m_oLogitSettingsView.Initialize(ExerciseAna.LogitSettings);
				// The best/worst options are enabled only for best/worst exercises.
				m_oLogitSettingsView.BestWorstEnabled =
					Exercise.ResponseType == Modules.ECbcResponseType.Enum.BEST_WORST;
				oNode.FireNavigationUpdate();
			}
		}

		private void SaveLogitSettings(object obj, EventArgs args)
		{
		}

		private void LogitSettingsNavUpdate(NavigationTreeNode node)
		{
			node.Status = ExerciseAna.LogitSettings.IsDefault() ? "Default" : "Modified";
		}

		private void ResetLogitSettings()
		{
			// Reset replaces the settings with a new default object and points the view at that
			// object.
			ExerciseAna.LogitSettings = new LogitProjectSettings();
			m_oLogitSettingsView.Initialize(ExerciseAna.LogitSettings);
		}

		private void VerifyLogitSettings(object sender, TreeViewCancelEventArgs e)
		{
			// The run name is passed to the logit settings' error queries as their only
			// dependency.
			e.Cancel = !VerifyErrorQueries(ExerciseAna.LogitSettings, _runName);
		}

		private void AddLClassSettingsNode()
		{
			// Latent class gets two nodes, Estimation Settings and Advanced. Neither has a Save
			// handler, and both use the same verify handler over the whole LatentClassSettings.
			if (m_enumSettings == Modules.AnalysisSettingsEnum.CBC_LATENTCLASS)
			{
				var oNode = Form.Tree.AddNode("Estimation Settings", "Estimation Settings");
				MultiPanelPage oPage = new MultiPanelPage();
				m_oLClassSettings = new LatentClassSettings()
				{
					Dock = DockStyle.Fill,
				};
				oPage.Controls.Add(m_oLClassSettings);
				Form.Panel.Controls.Add(oPage);
				oNode.Panel = oPage;

				oNode.Verify += VerifyLatentClassSettings;
				oNode.Reset = ResetLatentClassSettings;
				oNode.NavigationUpdate = LatentClassSettingsNavUpdate;

				oNode.PropertyBag.Add("helpid", "cbc_latent_class_settings");

				m_oLClassSettings.Initialize(ExerciseAna.LatentClassSettings);

				oNode.FireNavigationUpdate();

				// Advanced Latent Class Settings
				oNode = Form.Tree.AddNode("Advanced", "Advanced");
				// The second node reuses the oNode and oPage variables. The first node keeps its
				// own handlers.
				oPage = new MultiPanelPage();
				m_oLClassAdvSettings = new LatentClassAdvancedSettings()
				{
					Dock = DockStyle.Fill,
				};
				oPage.Controls.Add(m_oLClassAdvSettings);
				Form.Panel.Controls.Add(oPage);
				oNode.Panel = oPage;

				oNode.Verify += VerifyLatentClassSettings;
				oNode.Reset = ResetLClassAdvancedSettings;
				oNode.NavigationUpdate = LatentClassAdvancedNavUpdate;

				oNode.PropertyBag.Add("helpid", "cbc_latent_class_settings");

				m_oLClassAdvSettings.Initialize(ExerciseAna.LatentClassSettings);
				m_oLClassAdvSettings.BestWorstEnabled =
					Exercise.ResponseType == Modules.ECbcResponseType.Enum.BEST_WORST;
				// Task weights are enabled only for constant-sum exercises.
				m_oLClassAdvSettings.TaskWeightEnabled =
					Exercise.ResponseType == Modules.ECbcResponseType.Enum.CONSTANT_SUM;

				oNode.FireNavigationUpdate();
			}
		}

		private void ResetLClassAdvancedSettings()
		{
			// The advanced reset restores only the advanced part of the settings.
			// ResetLatentClassSettings restores the rest.
			ExerciseAna.LatentClassSettings.ResetAdvancedToDefault();
			m_oLClassAdvSettings.Initialize(ExerciseAna.LatentClassSettings);
		}

		private void LatentClassSettingsNavUpdate(NavigationTreeNode node)
		{
			node.Status = ExerciseAna.LatentClassSettings.IsDefault() ? "Default" : "Modified";
		}

		private void LatentClassAdvancedNavUpdate(NavigationTreeNode node)
		{
			node.Status = ExerciseAna.LatentClassSettings.IsAdvancedDefault() ? "Default" : "Modified";
		}

		private void ResetLatentClassSettings()
		{
			ExerciseAna.LatentClassSettings.ResetToDefault();
			m_oLClassSettings.Initialize(ExerciseAna.LatentClassSettings);
		}

		private void VerifyLatentClassSettings(object sender, TreeViewCancelEventArgs e)
		{
			e.Cancel = !VerifyErrorQueries(ExerciseAna.LatentClassSettings);
		}

		private void AddHBSettingsNode()
		{
			if (m_enumSettings != Modules.AnalysisSettingsEnum.CBC_HB)
				return;

			// HB gets two nodes, Estimation Settings and the covariates Advanced page.
			var oNode = Form.Tree.AddNode("Estimation Settings", "Estimation Settings");
			MultiPanelPage oPage = new MultiPanelPage();
			m_oHBEstimationSettings = new HbEstimationSettingsControl()
			{
				Dock = DockStyle.Fill,
				AutoScroll = true,
			};
			oPage.Controls.Add(m_oHBEstimationSettings);
			Form.Panel.Controls.Add(oPage);
			oNode.Panel = oPage;

			oNode.Verify += VerifyHbEstimationSettings;
			oNode.Save += SaveHbEstimationSettings;
			oNode.Reset = ResetHbEstimationSettings;

			oNode.NavigationUpdate = HbEstimationSettingsNavUpdate;
			oNode.PropertyBag.Add("helpid", "cbc_hb_estimation_settings");

			// Covariates are read from the data only when none are stored yet, so settings that
			// were saved earlier are kept.
			if (ExerciseAna.HBSettings.CovariatesSettings.AlphaMatrixInfo.XmlCovariates.Length == 0)
			{
				// Covariates are filled from the shared column list and data info built in Init.
				m_oHbCovariateHelper.RefreshCovariates(m_oDataColumns, m_oDataInfo);
			}

			m_oHBEstimationSettings.Initialize(ExerciseAna.HBSettings);
			m_oHBEstimationSettings.BestWorstEnabled =
				Exercise.ResponseType == Modules.ECbcResponseType.Enum.BEST_WORST;
			// Task weights are enabled only for constant-sum exercises.
			m_oHBEstimationSettings.TaskWeightEnabled =
				Exercise.ResponseType == Modules.ECbcResponseType.Enum.CONSTANT_SUM;
			oNode.FireNavigationUpdate();

			// Advanced HB Covariates Settings
			oNode = Form.Tree.AddNode("Advanced", "Advanced");
			oPage = new MultiPanelPage();
			m_oHBAdvancedSettings = new HbCovariatesSettingsControl()
			{
				Dock = DockStyle.Fill,
			};
			oPage.Controls.Add(m_oHBAdvancedSettings);
			Form.Panel.Controls.Add(oPage);
			oNode.Panel = oPage;

			oNode.Verify += VerifyHbAdvancedSettings;
			oNode.Save += SaveHbAdvancedSettings;
			oNode.Reset = ResetHbAdvancedSettings;

			oNode.NavigationUpdate = HbAdvancedSettingsNavUpdate;
			oNode.PropertyBag.Add("helpid", "cbc_hb_advanced_settings");

			// The refresh callback runs the helper on the same columns and data info that Init
			// built.
			m_oHBAdvancedSettings.Initialize(ExerciseAna.HBSettings, Modules.AnalysisSettingsEnum.CBC_HB,
				() => m_oHbCovariateHelper.RefreshCovariates(m_oDataColumns, m_oDataInfo));

			// Each covariate section starts closed unless the stored alpha matrix type is the one
			// it edits. The prior covariance section is open only when a custom matrix is in use.
			m_oHBAdvancedSettings.CovariatesClosed =
				!(ExerciseAna.HBSettings.CovariatesSettings.AlphaMatrixInfo.XmlType ==
				  AlphaMatrixType.XmlCovariatesOnly);
			m_oHBAdvancedSettings.PriorAlphaClosed =
				!(ExerciseAna.HBSettings.CovariatesSettings.AlphaMatrixInfo.XmlType ==
				  AlphaMatrixType.XmlPriorAlphaOnly);
			m_oHBAdvancedSettings.PriorCovMatrixClosed =
				!(bool) ExerciseAna.HBSettings.UseCustomPriorCovarianceMatrix;
			oNode.FireNavigationUpdate();
		}

		private void SaveHbAdvancedSettings(object obj, EventArgs args)
		{
		}

		private void SaveHbEstimationSettings(object obj, EventArgs args)
		{
		}

		private void HbEstimationSettingsNavUpdate(NavigationTreeNode node)
		{
			node.Status = ExerciseAna.HBSettings.IsEstimationDefault() ?
				"Default" :
				"Modified";
		}

		private void HbAdvancedSettingsNavUpdate(NavigationTreeNode node)
		{
			// Unlike the estimation page, this status comes from the control and not from
			// HBSettings.
			node.Status = m_oHBAdvancedSettings.IsModified() ? "Modified" : "Default";
		}

		private void ResetHbEstimationSettings()
		{
			ExerciseAna.HBSettings.ResetEstimationToDefault();
			// The helper keeps a reference to AlphaMatrixInfo, so it is rebuilt after a reset in
			// case the reset replaced that object. The Advanced page's refresh callback reads the
			// field at call time and so always uses the newest helper.
			m_oHbCovariateHelper =
				new HBCovariateHelper(ExerciseAna.HBSettings.CovariatesSettings.AlphaMatrixInfo, DataManager);
			m_oHBEstimationSettings.Initialize(ExerciseAna.HBSettings);
		}

		private void ResetHbAdvancedSettings()
		{
			// The order matters. Covariate settings are reset first, then the helper is rebuilt on
			// the resulting AlphaMatrixInfo and the page is reinitialized. Covariates are read
			// from the data only if the reset left none.
			ExerciseAna.HBSettings.CovariatesSettings.Reset();
			m_oHbCovariateHelper =
				new HBCovariateHelper(ExerciseAna.HBSettings.CovariatesSettings.AlphaMatrixInfo, DataManager);
			ExerciseAna.HBSettings.UseCustomPriorCovarianceMatrix.Value = false;
			m_oHBAdvancedSettings.Initialize(ExerciseAna.HBSettings, Modules.AnalysisSettingsEnum.CBC_HB,
				() => m_oHbCovariateHelper.RefreshCovariates(m_oDataColumns, m_oDataInfo));
			if (ExerciseAna.HBSettings.CovariatesSettings.AlphaMatrixInfo.XmlCovariates.Length == 0)
			{
				m_oHbCovariateHelper.RefreshCovariates(m_oDataColumns, m_oDataInfo);
			}

			// The display is refreshed last so it shows any covariates just read.
			m_oHBAdvancedSettings.RefreshDisplay();
		}

		private void VerifyHbEstimationSettings(object sender, TreeViewCancelEventArgs e)
		{
			// The estimation page checks the whole HBSettings. The Advanced page checks only its
			// covariate settings.
			e.Cancel = !VerifyErrorQueries(ExerciseAna.HBSettings);
		}

		private void VerifyHbAdvancedSettings(object sender, TreeViewCancelEventArgs e)
		{
			e.Cancel = !VerifyErrorQueries(ExerciseAna.HBSettings.CovariatesSettings);
		}

		private void AddCountsSettingsNode()
		{
			// Only counts gets these two pages.
			if (m_enumSettings != Modules.AnalysisSettingsEnum.CBC_COUNTS)
				return;

			var oNode = Form.Tree.AddNode("Banners", "Banners");
			MultiPanelPage oPage = new MultiPanelPage();
			m_oCountsAdvanced = new CbcCountsAdvancedSettingsControl
			{
				Dock = DockStyle.Fill
			};

			// The banner page uses the shared data info, so banners can refer to any column,
			// including the synthetic one.
			m_oCountsAdvanced.Initialize(ExerciseAna.CountsReportSettings, m_oDataInfo);
			oPage.Controls.Add(m_oCountsAdvanced);
			Form.Panel.Controls.Add(oPage);
			oNode.Panel = oPage;

			// The Banners page never blocks navigation.
			oNode.Verify += (sender, args) => {};
			oNode.Reset = ResetCountsAdvSettings;
			oNode.NavigationUpdate = CountsSettingsAdvNavUpdate;

			oNode.PropertyBag.Add("helpid", "cbc_counts_settings");

			oNode.FireNavigationUpdate();

			// advanced node
			oNode = Form.Tree.AddNode("Advanced", "Advanced");
			oPage = new MultiPanelPage();
			m_oCountsSettings = new CbcCountsSettingsControl
			{
				Dock = DockStyle.Fill
			};
			m_oCountsSettings.Initialize(ExerciseAna.CountsReportSettings);
			m_oCountsSettings.BestWorstEnabled =
				Exercise.ResponseType == Modules.ECbcResponseType.Enum.BEST_WORST;
			oPage.Controls.Add(m_oCountsSettings);
			Form.Panel.Controls.Add(oPage);
			oNode.Panel = oPage;

			oNode.Verify += VerifyCountsAdvSettings;
			oNode.Reset = ResetCountsSettings;
			oNode.NavigationUpdate = CountsSettingsNavUpdate;

			oNode.PropertyBag.Add("helpid", "cbc_counts_settings");

			oNode.FireNavigationUpdate();
		}

		private void CountsSettingsNavUpdate(NavigationTreeNode node)
		{
			// The default is exactly levels 1 and 2 without level 3, plus Best-and-Worst for
			// best/worst exercises. This must stay in step with ResetCountsSettings.
			if (!ExerciseAna.CountsReportSettings.LevelsOfAnalysis.Exists(v => v == 1) ||
				!ExerciseAna.CountsReportSettings.LevelsOfAnalysis.Exists(v => v == 2) ||
				ExerciseAna.CountsReportSettings.LevelsOfAnalysis.Exists(v => v == 3) ||
				Exercise.ResponseType == Modules.ECbcResponseType.Enum.BEST_WORST &&
				ExerciseAna.CountsReportSettings.BestWorstTaskType != CbcBestWorstBuildOptions.BestAndWorst)
			{
				node.Status = "Modified";
				return;
			}
			node.Status = "Default";
		}

		private void CountsSettingsAdvNavUpdate(NavigationTreeNode node)
		{
			// Example: zero banners give "No Banners", one gives "1 Banner", and three give "3
			// Banners".
			switch (ExerciseAna.CountsReportSettings.Banners.Count)
			{
				case 0:
					node.Status = "No Banners";
					break;
				case 1:
					node.Status = "1 Banner";
					break;
				default:
					node.Status = ExerciseAna.CountsReportSettings.Banners.Count + " Banners";
					break;
			}
		}

		private void ResetCountsAdvSettings()
		{
			// Only the banners are cleared. Levels, precision and the best/worst setting belong to
			// the other counts page.
			ExerciseAna.CountsReportSettings.Banners.Clear();
			m_oCountsAdvanced.Initialize(ExerciseAna.CountsReportSettings, m_oDataInfo);
		}

		private void ResetCountsSettings()
		{
			// Example: after reset the levels are [1, 2], precision is 3, and best/worst exercises
			// use Best-and-Worst, which CountsSettingsNavUpdate reports as "Default".
			ExerciseAna.CountsReportSettings.LevelsOfAnalysis.Clear();
			ExerciseAna.CountsReportSettings.LevelsOfAnalysis.Add(1);
			ExerciseAna.CountsReportSettings.LevelsOfAnalysis.Add(2);
			// Precision is reset but not checked in CountsSettingsNavUpdate, so a changed
			// precision alone still shows "Default".
			ExerciseAna.CountsReportSettings.Precision = 3;

			if (Exercise.ResponseType == Modules.ECbcResponseType.Enum.BEST_WORST)
			{
				ExerciseAna.CountsReportSettings.BestWorstTaskType = CbcBestWorstBuildOptions.BestAndWorst;
			}

			m_oCountsSettings.Initialize(ExerciseAna.CountsReportSettings);
		}

		private void VerifyCountsAdvSettings(object sender, TreeViewCancelEventArgs e)
		{
			// The check reads ExerciseAna directly, so it sees whatever the settings control has
			// written there.
			if (ExerciseAna.CountsReportSettings.LevelsOfAnalysis.Count == 0)
			{
				DialogService.Present("Please select at least one level of analysis.", "Lighthouse Studio",
					UserInteractionOption.Ok, UserInteractionIcon.Warning);
				e.Cancel = true;
			}
		}

		[NotNull]
		private string GetHelpId()
		{
			var helpId = "";
			// An unlisted analysis type yields "", which keeps the NotNull promise.
			switch (m_enumSettings)
			{
				case Modules.AnalysisSettingsEnum.CBC_COUNTS:
					helpId = "cbc_counts_settings";
					break;

				case Modules.AnalysisSettingsEnum.CBC_LOGIT:
					helpId = "cbc_logit_settings";
					break;

				case Modules.AnalysisSettingsEnum.CBC_LATENTCLASS:
					helpId = "cbc_latent_class_settings";
					break;

				case Modules.AnalysisSettingsEnum.CBC_HB:
					helpId = "cbc_hb_estimation_settings";
					break;
				case Modules.AnalysisSettingsEnum.CBC_INTERACTION_SEARCH:
					helpId = "Interaction_Search_Tool";
					break;
				default:
					break;
			}
			return helpId;
		}

		public void SetFormText()
		{
			// MaxDiff and ACBC interaction-search types leave the form title unchanged.
			switch (m_enumSettings)
			{
				case Modules.AnalysisSettingsEnum.CBC_COUNTS:
					Form.Text = "CBC Counts Settings";
					break;

				case Modules.AnalysisSettingsEnum.CBC_LOGIT:
					Form.Text = "CBC Logit Settings";
					break;

				case Modules.AnalysisSettingsEnum.CBC_LATENTCLASS:
					Form.Text = "CBC Latent Class Settings";
					break;

				case Modules.AnalysisSettingsEnum.CBC_HB:
					Form.Text = "CBC/HB Settings";
					break;
				case Modules.AnalysisSettingsEnum.CBC_INTERACTION_SEARCH:
					Form.Text = "CBC Interaction Search Settings";
					break;

				case Modules.AnalysisSettingsEnum.MAXDIFF_LOGIT:
				case Modules.AnalysisSettingsEnum.MAXDIFF_LATENTCLASS:
				case Modules.AnalysisSettingsEnum.ACBC_INTERACTION_SEARCH:
				default:
					break;
			}
		}

		/// <summary>
		/// Returns false and shows only the first Error when one exists. Otherwise warnings and
		/// information notes are each shown in one joined dialog, and the method returns true.
		/// </summary>
		bool VerifyErrorQueries(ISupportErrorQueries queries, params object[] dependencies)
		{
			// The dependencies are passed to QueryErrors as given. For example, the logit page
			// passes the run name.
			return ReportAnyErrors(queries.QueryErrors(dependencies));
		}

		bool ReportAnyErrors(IEnumerable<ErrorQueryInfo> errors)
		{
			// The sequence is enumerated up to three times, so a lazy source would be queried
			// again on each pass.
			var firstError = errors.FirstOrDefault(e => e.Type == ErrorQueryType.Error);
			if (firstError != null)
			{
				// An Error is shown with the warning icon. When an Error exists, no warnings or
				// information notes are shown.
				DialogService.Present(firstError.Message, "Lighthouse Studio", UserInteractionOption.Ok,
					UserInteractionIcon.Warning);
				return false;
			}

			// The fold starts from "", so the joined text begins with a line break. Example:
			// warnings "a" and "b" give "\r\na\r\nb".
			var errorList = errors.Where(e => e.Type == ErrorQueryType.Warning).Select(e => e.Message)
				.Aggregate("", (s, s1) => s + "\r\n" + s1);
			if (errorList != "")
			{
				DialogService.Present(errorList, "Lighthouse Studio", UserInteractionOption.Ok,
					UserInteractionIcon.Warning);
			}

			// Information notes are joined the same way and shown in a separate dialog after the
			// warnings, also with the warning icon.
			errorList = errors.Where(e => e.Type == ErrorQueryType.Information).Select(e => e.Message)
				.Aggregate("", (s, s1) => s + "\r\n" + s1);
			if (errorList != "")
			{
				DialogService.Present(errorList, "Lighthouse Studio", UserInteractionOption.Ok,
					UserInteractionIcon.Warning);
			}
			return true;
		}

		/// <summary>
		/// Init calls this handler directly to refresh the first page.
		/// </summary>
		private void Tree_BeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
			// If the current page fails verification, the selection change is cancelled and the
			// user stays on the page.
			if (Form.Tree.VerifySelectedNode())
			{
				if (Form.Tree.SelectedNavigationNode != null)
				{
					// After the page passes verification, the status of the page being left is
					// refreshed before the selection changes.
					Form.Tree.SelectedNavigationNode.FireNavigationUpdate();
				}
			}
			else
			{
				e.Cancel = true;
			}
		}
	}
}
#pragma warning restore 612
