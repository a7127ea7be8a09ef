/*
 * Builds the navigation tree of the MaxDiff analysis settings dialog for counts, HB, logit and
 * latent class analyses, one page per node, and keeps each page in step with the
 * MaxDiffExerciseAna being edited. Init stores the form and analysis type, clones the exercise
 * analysis as a baseline, and then calls a chain of Add…Node methods. Each of those returns early
 * unless the current analysis type needs that page; otherwise it adds a node with a panel and
 * wires its Verify, Save, Reset and NavigationUpdate callbacks, and sometimes Clicked. Every Save
 * handler writes into the shared _exerciseAna, and IsDirty compares it with the clone. Several
 * pages load data-dependent content only on their first click, tracked by the …Initialized flags,
 * and they share the lazily built column list and data info.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using LighthouseStudio.Core.Extensions;
using LighthouseStudio.Helpers.Extensions;
using BRASATEC.CbcDataStructures;
using BRASATEC.CbcDataStructures.Helpers;
using BRASATEC.DataStructures;
using BRASATEC.DataStructures.Custom;
using BRASATEC.Desktop.ApiProvider.Perltools;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.Data.Cbc.Logit.Project;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.LocalServer.Perl;
using BRASATEC.Desktop.LocalServer.Perl.CbcCore.Abstractions.PrintHtml;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Data.Core;
using BRASATEC.Desktop.WinForms.Data.Core.Helpers;
using BRASATEC.Desktop.WinForms.Helpers;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Classes;
using BRASATEC.LighthouseStudio.Forms;
using BRASATEC.LighthouseStudio.ViewModels;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Services;
using BRASATEC.ZaldeVia.ViewModels;
using CalvaVel.Tools.Core.Interfaces;
using CalvaVel.Tools.PerlWriter.Visitors;
using CalvaVel.Tools.Visitors;
using ExportSymbol = BRASATEC.CbcDataStructures.ExportSymbol;

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// Form, DialogService, DataManager, EventManager, LicenseManager and the symbol table and
	/// configuration are not declared in this class; they come from AnaFormMgr, whose constructor
	/// receives them.
	/// </summary>
	public class MaxDiffAnaFormMgr : AnaFormMgr
	{
		/// <summary>
		/// Status texts shown on the Respondent Id node for the internal and sequential numbering
		/// choices.
		/// </summary>
		private const string InternalNum = "Internal Interview Numbers";
		private const string SequentialNum = "Sequential Assigned Numbers";

        private readonly IPerlToolsApiProvider _perlToolsApiProvider;
        private readonly int _portNumber;

		/// <summary>
		/// Built on first access and then reused by the respondent numbering, weighting, missing
		/// item and HB covariate pages. Reading _dataInfo also forces _dataColumns.
		/// </summary>
		private readonly Lazy<List<DataColumn>> _dataColumns;
		private readonly Lazy<Dictionary<string, DataInfo>> _dataInfo;

		private readonly ListManager _listManager;

		private MaxDiffExercise _exercise;
		/// <summary>
		/// _exerciseAna is what every Save handler writes to. _exerciseAnaWhenOpened is the clone
		/// taken in Init, which IsDirty compares against.
		/// </summary>
		private MaxDiffExerciseAna _exerciseAna;
		private MaxDiffExerciseAna _exerciseAnaWhenOpened;
		private AnalysisSettingsEnum _analysisSettingsEnum;

		private HBCovariateHelper _hbCovariateHelper;

	    /// <summary>
	    /// Each view stays null when its node is not added for the current analysis type. The
	    /// exception is _respWeightingView, which Init creates before any node.
	    /// </summary>
	    private RespondentNumberingMethod _respNumMethodView;
		private RespondentFilterView _respFilterView;
		private RespondentWeighting _respWeightingView;
		private CheckListBoxCtrl _setsToIncludeView;
		private MaxDiffConstraintsView _constraintsView;
		private MaxDiffAnchoredScalingSettingsView _anchoredScalingView;
		private MaxDiffMissingItemView _missingItemView;
		private MaxDiffHbSettingsView _hbSettingsView;
		private MiniAlphaMatrixView _hbAdvancedSettingsView;
		private MaxDiffLogitSettingsView _logitSettingsView;
		private MaxDiffLatentClassSettingsView _latentClassSettingsView;

		/// <summary>
		/// Set on the first click of the matching node, once its view has been loaded from the
		/// data. Several handlers check these flags to decide whether to read the view or the
		/// stored settings.
		/// </summary>
		private bool _respNumControlInitialized;
		private bool _weightControlInitialized;
		private bool _hbAdvancedSettingsInitialized;

		public MaxDiffAnaFormMgr(IDialogService dialogService, ILicenseManager licenseManager,
			WritePerlSymbolTable analysisSymbolTable , ICalvaVelConfiguration analysisConfiguration,
			DataManager dataManager, IEventManager eventManager, IPerlToolsApiProvider perlToolsApiProvider,
			int portNumber)
			: base(dialogService, licenseManager, analysisSymbolTable, analysisConfiguration, dataManager, eventManager)
		{
            _perlToolsApiProvider = perlToolsApiProvider;
            _portNumber = portNumber;
			// Prepends a synthetic long column named sys_SequentialRespNum to the schema's
			// columns, so the sequential numbering choice can be looked up like any data column.
			// The schema is not read until the first .Value access.
			_dataColumns = new Lazy<List<DataColumn>>(() => new[] { new DataColumn("sys_SequentialRespNum", typeof(long)) }.Concat(dataManager.Schema.Columns.Cast<DataColumn>()).ToList());
			// Data info is derived from the same column list, synthetic column included, so
			// reading it also builds _dataColumns.
			_dataInfo = new Lazy<Dictionary<string, DataInfo>>(() => dataManager.GetDataInfo(null, _dataColumns.Value, default));
			// The list manager is fetched from the event manager by name; the explicit cast throws
			// if that listener has another type.
			_listManager = (ListManager)EventManager.GetListener("ListManager");
		}

		/// <summary>
		/// Must run before any node callback fires, because it sets Form, the analysis type and
		/// _exerciseAna, which all of them use.
		/// </summary>
		public override void Init(AnalysisSettingsForm form, AnalysisSettingsEnum analysisSettingsEnum)
		{
			Form = form;
			_analysisSettingsEnum = analysisSettingsEnum;
			_exerciseAna = (MaxDiffExerciseAna)Form.ExerciseAna;
			// The clone is the baseline for IsDirty, so it has to be taken before any page can
			// change _exerciseAna.
			_exerciseAnaWhenOpened = (MaxDiffExerciseAna) Form.ExerciseAna.Clone();
			_exercise = GlobalVariablesSingleton.Study.MaxDiffManager.ExerciseById(_exerciseAna.ExerciseId);
			// Wraps the stored HB covariate AlphaMatrixInfo; the Advanced page uses it to pull
			// covariates from the data.
			_hbCovariateHelper = new HBCovariateHelper(_exerciseAna.HBSettings.CovariatesSettings.AlphaMatrixInfo, DataManager);

			SetFormText();
			try
			{
				// Created before the nodes, so the weighting view exists even for HB, which gets
				// no Weights node.
				_respWeightingView = new RespondentWeighting(DataManager, EventManager, DialogService);
				// Each Add method checks the analysis type itself, so these calls stay
				// unconditional. Their order is the order in which nodes are added to the tree.
				AddRespondentNumberingNode();
				AddRespondentFilterNode();
				AddRespondentWeightingNode();
				AddSetsToIncludeNode();
				// AddConstraintsNode returns true only when the exercise has no usable parent
				// list. Init then stops, so none of the later pages is added and no first node is
				// selected.
				if(AddConstraintsNode())
				{
					return;
				}
				AddAnchoredScalingNode(AnalysisSymbolTable, AnalysisConfiguration);
				AddMissingItemsNode();
				AddLogitSettingsNode();
				AddLatentClassSettingsNode();
				AddHbAdvancedSettingsNode();
				AddHbSettingsNode();
				AddFileBloatOptionsNode();
				// Selects the first node and runs the same check and status refresh that a user
				// selection would, so the first page's status is current when the dialog opens.
				Form.Tree.SelectedNode = Form.Tree.Nodes[0];
				Tree_BeforeSelect(Form.Tree, new TreeViewCancelEventArgs(Form.Tree.SelectedNode, false, TreeViewAction.Unknown));
			}
			catch(Exception e)
			{
				// Any exception while building pages is shown as an error dialog instead of
				// propagating, including the ArgumentOutOfRangeException from
				// AddFileBloatOptionsNode for an unsupported type. Nodes added before the
				// exception stay in the tree.
				DialogService.Present(e.Message, "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Error, null);
			}
		}

		public override bool IsDirty(string strRunName, out bool bCompatibleAttributeTables,
			out List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>> runsAndLevelsNotCompatible)
		{
			// Delegates to the exercise analysis's own comparison with the snapshot from Init;
			// both out parameters come from that call.
			return _exerciseAna.IsDirty(_exerciseAnaWhenOpened, strRunName, out bCompatibleAttributeTables, out runsAndLevelsNotCompatible);
		}

		#region Respondent Numbering Node

		private void AddRespondentNumberingNode()
		{
			// Only HB and latent class get a Respondent Id page. For counts and logit,
			// _respNumMethodView stays null, and NumberingMethodToNumberingField handles that
			// case.
			if(!_analysisSettingsEnum.IsOneOf(AnalysisSettingsEnum.MAXDIFF_HB, AnalysisSettingsEnum.MAXDIFF_LATENTCLASS))
			{
				return;
			}

			var treeNode = Form.Tree.AddNode("Respondent Id", "Respondent Id");
			var panel = new MultiPanelPage();
			_respNumMethodView = new RespondentNumberingMethod();
			panel.Controls.Add(_respNumMethodView);
			Form.Panel.Controls.Add(panel);
			treeNode.Panel = panel;

			treeNode.Verify += VerifyRespNum;
			treeNode.Reset = ResetRespNum;
			treeNode.Save += SaveRespNum;
			treeNode.NavigationUpdate = RespNumNavUpdate;
			treeNode.Clicked = RespNumClicked;
			treeNode.PropertyBag.Add("helpid", GetHelpId());

			// Status is set from the stored settings right away, because the view is not loaded
			// until the node is clicked.
			treeNode.FireNavigationUpdate();
		}

		/// <summary>
		/// Fills the view only once, so later clicks keep whatever the user has changed.
		/// </summary>
		private void RespNumClicked(NavigationTreeNode obj)
		{
			if(!_respNumControlInitialized)
			{
				// The two system id columns are left out of the free choice list because the
				// Internal and Sequential options already stand for them.
				_respNumMethodView.OtherItems
					.AddRange(_dataColumns.Value.Where(c => c.ColumnName != "sys_RespNum" &&
					                                        c.ColumnName != "sys_SequentialRespNum")
					                            .Select(c => c.ColumnName).ToArray());

				if(!string.IsNullOrEmpty(_exerciseAna.RespNumVar))
				{
					_respNumMethodView.SelectedItem = _exerciseAna.RespNumVar;
				}

				// A stored OTHER is mapped back through the field name. A stored OTHER with
				// RespNumVar sys_SequentialRespNum therefore shows as SEQUENTIAL, while any
				// non-system column name stays OTHER.
				_respNumMethodView.NumberingMethod = _exerciseAna.RespNumbering != ERespondentNumbering.Enum.OTHER
					? _exerciseAna.RespNumbering
					: NumberingFieldToNumberingMethod(_exerciseAna.RespNumVar);

				_respNumControlInitialized = true;
			}
		}

		/// <summary>
		/// The field name is derived from the view before the enum is stored. For OTHER it is the
		/// selected column's name, which VerifyRespNum requires to exist.
		/// </summary>
		public void SaveRespNum(object obj, EventArgs args)
		{
			_exerciseAna.RespNumVar = NumberingMethodToNumberingField(_respNumMethodView.NumberingMethod);
			_exerciseAna.RespNumbering = _respNumMethodView.NumberingMethod;
		}

		private void VerifyRespNum(object sender, TreeViewCancelEventArgs e)
		{
			// Blocks leaving the page when OTHER is chosen with no column selected, since saving
			// would read SelectedItem.
			if(_respNumMethodView.NumberingMethod == ERespondentNumbering.Enum.OTHER && _respNumMethodView.SelectedIndex == -1)
			{
				DialogService.Present("Please select a respondent numbering method.", "Lighthouse Studio");
				e.Cancel = true;
			}
		}

		private void ResetRespNum()
		{
			// Changes only the view; _exerciseAna is updated when Save runs.
			_respNumMethodView.NumberingMethod = ERespondentNumbering.Enum.INTERNAL;
		}

		private void RespNumNavUpdate(NavigationTreeNode node)
		{
			var status = string.Empty;
			// Before the first click the view is empty, so the status comes from the stored
			// settings. For OTHER the stored column name is shown directly.
			if(!_respNumControlInitialized)
			{
				status = _exerciseAna.RespNumbering == ERespondentNumbering.Enum.OTHER
					? _exerciseAna.RespNumVar
					: NumberingMethodToStatus(_exerciseAna.RespNumbering);
			}
			else
			{
				status = NumberingMethodToStatus(_respNumMethodView.NumberingMethod);
			}
			node.Status = status;
		}

		/// <summary>
		/// For OTHER this reads the view's selection. Through RespNumNavUpdate it is reached with
		/// OTHER only after the view has been loaded.
		/// </summary>
		private string NumberingMethodToStatus(ERespondentNumbering.Enum respNumbering)
		{
			switch(respNumbering)
			{
				case ERespondentNumbering.Enum.INTERNAL:
					return InternalNum;
				case ERespondentNumbering.Enum.SEQUENTIAL:
					return SequentialNum;
				case ERespondentNumbering.Enum.OTHER:
					return _respNumMethodView.SelectedItem != null
						? _respNumMethodView.SelectedItem.ToString()
						: "None selected";
				case ERespondentNumbering.Enum.UNDEFINED:
					return "";
				default:
					return "";
			}
		}

		/// <summary>
		/// Any name other than the two system columns maps to OTHER, including null or empty, which
		/// also fall to the default branch.
		/// </summary>
		private ERespondentNumbering.Enum NumberingFieldToNumberingMethod(string str)
		{
			switch(str)
			{
				case "sys_RespNum":
					return ERespondentNumbering.Enum.INTERNAL;
				case "sys_SequentialRespNum":
					return ERespondentNumbering.Enum.SEQUENTIAL;
				default:
					return ERespondentNumbering.Enum.OTHER;
			}
		}

		private string NumberingMethodToNumberingField(ERespondentNumbering.Enum respNumbering)
		{
			switch(respNumbering)
			{
				case ERespondentNumbering.Enum.INTERNAL:
					return "sys_RespNum";
				case ERespondentNumbering.Enum.SEQUENTIAL:
					return "sys_SequentialRespNum";
				case ERespondentNumbering.Enum.OTHER:
					// The view is null when no Respondent Id page exists, as for counts and logit
					// when RespWeightClicked calls this. The stored column is then kept, or
					// sys_RespNum is used when none is stored.
					if(_respNumMethodView == null)
					{
						return !string.IsNullOrEmpty(_exerciseAna.RespNumVar) ? _exerciseAna.RespNumVar : "sys_RespNum";
					}
					return _respNumMethodView.SelectedItem.ToString();
				case ERespondentNumbering.Enum.UNDEFINED:
					return "";
				default:
					return "";
			}
		}

		#endregion

		#region Respondent Filter Node

		private void AddRespondentFilterNode()
		{
			// All four analysis types get a filter page.
			if(!_analysisSettingsEnum.IsOneOf(AnalysisSettingsEnum.MAXDIFF_COUNTS, AnalysisSettingsEnum.MAXDIFF_HB, AnalysisSettingsEnum.MAXDIFF_LOGIT, AnalysisSettingsEnum.MAXDIFF_LATENTCLASS))
			{
				return;
			}
			var treeNode = Form.Tree.AddNode("Respondent Filter", "Respondent Filter");
			var panel = new MultiPanelPage() {Dock = DockStyle.Fill};
			_respFilterView = new RespondentFilterView() {Dock = DockStyle.Fill};
			// The view starts from the study-wide FilterManager and the stored filter list.
			_respFilterView.Initialize(EventManager, LicenseManager, DialogService,
				GlobalVariablesSingleton.Study.FilterManager, _exerciseAna.RespFilter, AnalysisSymbolTable,
				AnalysisConfiguration, DataManager);
			panel.Controls.Add(_respFilterView);
			Form.Panel.Controls.Add(panel);
			treeNode.Panel = panel;
			treeNode.Verify += VerifyRespFilter;
			treeNode.Save += SaveRespFilter;
			treeNode.Reset = ResetRespFilter;
			treeNode.NavigationUpdate = RespFilterNavUpdate;
			treeNode.PropertyBag.Add("helpid", GetHelpId());
			treeNode.FireNavigationUpdate();
		}

		private void VerifyRespFilter(object sender, EventArgs e)
		{
			// Verify pushes the view's pending edits into its RespFilter and FilterManager, which
			// SaveRespFilter reads afterwards.
			_respFilterView.Save();
		}

		private void SaveRespFilter(object sender, EventArgs args)
		{
			_exerciseAna.RespFilter = _respFilterView.RespFilter;
			// Replaces the study-wide filter manager, so filters defined on this page become
			// visible to the whole study.
			GlobalVariablesSingleton.Study.FilterManager = _respFilterView.FilterManager;
		}

		private void ResetRespFilter()
		{
			// Clears the applied filter list in place and reloads the view with its current filter
			// manager. Filter definitions remain, but none is applied.
			_respFilterView.RespFilter.Clear();
			_respFilterView.Initialize(EventManager, LicenseManager, DialogService,
				_respFilterView.FilterManager, _respFilterView.RespFilter, AnalysisSymbolTable,
				AnalysisConfiguration, DataManager);
		}

		private void RespFilterNavUpdate(NavigationTreeNode node)
		{
			// Any applied filter shows Filtered; an empty list means every respondent is included.
			node.Status = _respFilterView.RespFilter.Count > 0 ? "Filtered" : "Include All Respondents";
		}

		#endregion

		#region Respondent Weighting Node

		private void AddRespondentWeightingNode()
		{
			// Counts, logit and latent class get a Weights page; HB does not.
			if(!_analysisSettingsEnum.IsOneOf(AnalysisSettingsEnum.MAXDIFF_COUNTS, AnalysisSettingsEnum.MAXDIFF_LOGIT, AnalysisSettingsEnum.MAXDIFF_LATENTCLASS))
			{
				return;
			}
			var treeNode = Form.Tree.AddNode("Weights", "Weights");
			var panel = new MultiPanelPage();
			// Reuses the view created in Init.
			panel.Controls.Add(_respWeightingView);
			Form.Panel.Controls.Add(panel);
			treeNode.Panel = panel;
			treeNode.Verify += VerifyWeights;
			treeNode.Save += SaveWeightsAsync;
			treeNode.Reset = ResetWeight;
			treeNode.NavigationUpdate = RespWeightNavUpdate;
			treeNode.Clicked = RespWeightClicked;
			treeNode.PropertyBag.Add("helpid", GetHelpId());
			treeNode.FireNavigationUpdate();
		}

		/// <summary>
		/// Loads the view on first click only, using the stored weight column and the column that
		/// matches the stored numbering choice.
		/// </summary>
		private void RespWeightClicked(NavigationTreeNode node)
		{
			if(!_weightControlInitialized)
			{
				//needed because we have to load stuff into this control and we initially didn't care if it was clicked
				//we can do that now
				DataColumn dbInfo = null;
				DataColumn dbRespNumberInfo = null;

				if(_dataColumns.Value.Count > 0)
				{
					// The weight column is looked up only when a name is stored and the data info
					// contains it; otherwise dbInfo stays null.
					if(!string.IsNullOrEmpty(_exerciseAna.WeightField) && _dataInfo.Value.ContainsKey(_exerciseAna.WeightField))
					{
						dbInfo = _dataInfo.Value[_exerciseAna.WeightField].DBInfo;
					}
					// Resolves the numbering field from the stored choice, e.g. SEQUENTIAL gives
					// sys_SequentialRespNum, which is then looked up like any other column.
					if(_dataInfo.Value.ContainsKey(NumberingMethodToNumberingField(_exerciseAna.RespNumbering)))
					{
						dbRespNumberInfo = _dataInfo.Value[NumberingMethodToNumberingField(_exerciseAna.RespNumbering)].DBInfo;
					}
				}
				// Either column may be null here when its lookup found nothing.
				_respWeightingView.Initialize(dbRespNumberInfo, dbInfo, _dataColumns.Value, _dataInfo.Value);
				_weightControlInitialized = true;
			}
		}

		private void RespWeightNavUpdate(NavigationTreeNode node)
		{
			string tmp;
			// After loading, the status reflects the view's unsaved selection. Before loading it
			// shows the stored name. In both cases no column shows as Equal.
			if(_weightControlInitialized)
			{
				tmp = _respWeightingView.WeightField == null ? "Equal" : _respWeightingView.WeightField.ColumnName;
			}
			else
			{
				var s = _exerciseAna.WeightField;
				tmp = string.IsNullOrEmpty(s) ? "Equal" : s;
			}

			node.Status = tmp;
		}

		private void ResetWeight()
		{
			// Before loading there is no view state to clear, so the stored field is cleared
			// directly.
			if(!_weightControlInitialized)
			{
				_exerciseAna.WeightField = null;
			}
			else
			{
				_respWeightingView.WeightField = null;
			}
		}

		private void VerifyWeights(object sender, TreeViewCancelEventArgs e)
		{
			// A page that was never opened has nothing to check and passes.
			if(!_weightControlInitialized)
			{
				return;
			}

			e.Cancel = !_respWeightingView.Verify(Form);
		}

		/// <summary>
		/// As an async void handler, this returns to the tree's save sequence at the first await
		/// that does not complete immediately; the segment variable work then finishes later.
		/// </summary>
		private async void SaveWeightsAsync(object obj, EventArgs e)
		{
			// A page that was never opened leaves the stored weight untouched.
			if(!_weightControlInitialized)
			{
				return;
			}

			// An empty string stands for equal weights.
			_exerciseAna.WeightField = _respWeightingView.WeightField == null ? "" : _respWeightingView.WeightField.ColumnName;

			var segVar = _respWeightingView.SegmentVariable;
			// Segment work runs only when the view offers a segment variable. Whether a segment
			// variable of the same name already exists decides between adding and updating.
			if(segVar != null)
			{
				var filterManager = GlobalVariablesSingleton.Study.FilterManager;
				var segmentVariables = DataManager.SegmentVariables.ToList();
				var toAdd = true;
				var found = segmentVariables.Find(s => s.Name == segVar.Name);
				if(found != null)
				{
					toAdd = false;
				}
				// The add or update runs between BeginTransaction and Commit, and HasError is
				// checked only after the commit.
				DataManager.BeginTransaction();
				if(toAdd)
				{
					var _nameManager = (NameManager)EventManager.GetListener("NameManager");
					var mangledName = string.Empty;
					var mangledText = string.Empty;
					var tmpDC = _respWeightingView.ChosenCategory;
					var valueLabels = tmpDC.ValueLabels;
					// Each category key is mangled into a filter name and the category is renamed
					// to it. A filter is then added to the study filter manager, comparing the
					// chosen column with the value label at the same index; e.g. column Q3 and
					// label value 2 give Q3 = 2. valueLabels needs at least as many entries as
					// segVar.Categories.
					for(var i = 0; i < segVar.Categories.Count; i++)
					{
						_nameManager.AddMangle(segVar.Categories[i].Key, NameType.Filter, out mangledName,
							out mangledText);
						segVar.Categories[i] = new KeyValuePair<string, ValueType>(mangledText, segVar.Categories[i].Value);
						filterManager.Filters.Add(new Filter(mangledText,
							string.Format("{0} = {1}", tmpDC.Column.ColumnName, valueLabels[i].Value), valueLabels[i].Label));
					}
					// Categories must be renamed before this call so the stored segment variable
					// matches the filters just added.
					await DataManager.AddSegmentVariableAsync(segVar);
				}
				else
				{
					//for this case we don't want to remangle since we don't have any extra context to remember 
					//what was previously mangled for this one. we did already create the filters in the filter manager 
					//when the weighting variable was mangled, and we need to dig for it now.
					await DataManager.UpdateSegmentVariableAsync(found, segVar);
				}
				DataManager.Commit();
				if(DataManager.HasError)
				{
					DialogService.Present(DataManager.LastError, "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Error, null);
				}
			}
		}

		#endregion

		#region Sets to Include Node

		private void AddSetsToIncludeNode()
		{
			// All four analysis types get a Sets to Include page.
			if(!_analysisSettingsEnum.IsOneOf(AnalysisSettingsEnum.MAXDIFF_COUNTS, AnalysisSettingsEnum.MAXDIFF_HB, AnalysisSettingsEnum.MAXDIFF_LOGIT, AnalysisSettingsEnum.MAXDIFF_LATENTCLASS))
			{
				return;
			}
			var treeNode = Form.Tree.AddNode("Sets to Include", "Sets to Include");
			var panel = new MultiPanelPage();
			_setsToIncludeView = new CheckListBoxCtrl {Dock = DockStyle.Fill};
			var questionManager = (QuestionManager)EventManager.GetListener("QuestionManager");
			// Sets are counted as questions whose names start with the exercise name plus an
			// underscore. The list is rebuilt as Name_1 to Name_cnt, e.g. exercise MXD with 3 such
			// questions gives MXD_1, MXD_2, MXD_3.
			var cnt = questionManager.GetNumQuestionsWithPrefix(_exercise.Name + @"_");
			var setNames = new List<string>();
			for(var k = 1; k <= cnt; k++)
			{
				setNames.Add(_exercise.Name + @"_" + k);
			}
			_setsToIncludeView.Items = setNames;
			// Checked entries are indexes into that list starting at 0, as ResetSetsToInclude
			// shows.
			_setsToIncludeView.CheckedItemIdxs = _exerciseAna.SetsIncluded;
			_setsToIncludeView.Instructions = "Place a check in the box next to any set to include it in analysis.";
			_setsToIncludeView.Text = "Sets to Include";
			_setsToIncludeView.Initialize();
			treeNode.Save += SaveSetsToInclude;
			treeNode.Verify += VerifySetsToInclude;
			treeNode.Reset = ResetSetsToInclude;
			treeNode.PropertyBag.Add("helpid", GetHelpId());
			treeNode.NavigationUpdate = SetsToIncludeNavUpdate;
			panel.Controls.Add(_setsToIncludeView);
			Form.Panel.Controls.Add(panel);
			treeNode.Panel = panel;
			treeNode.FireNavigationUpdate();
		}

		private void SaveSetsToInclude(object obj, EventArgs args)
		{
			_setsToIncludeView.Save();
			// Sorting keeps SetsIncluded in ascending index order, whatever order the boxes were
			// checked in.
			_setsToIncludeView.CheckedItemIdxs.Sort();
			_exerciseAna.SetsIncluded = _setsToIncludeView.CheckedItemIdxs;
		}

		private void VerifySetsToInclude(object obj, TreeViewCancelEventArgs args)
		{
			// At least one set must stay checked to leave the page.
			if(_setsToIncludeView.CheckedItemIdxs.Count == 0)
			{
				DialogService.Present(@"At least one set must be checked to proceed with analysis.", @"Lighthouse Studio");
				args.Cancel = true;
			}
		}

		private void SetsToIncludeNavUpdate(NavigationTreeNode node)
		{
			// The total comes from the MaxDiff manager, not from the question count used to build
			// the list. All Sets Included is shown only when the checked count equals that total.
			var numTotal = ((IMaxDiffManager)EventManager.GetListener("MaxDiffManager")).GetNumSetsById(_exercise.ExerciseId);
			node.Status = _setsToIncludeView.CheckedItemIdxs.Count == numTotal
				? "All Sets Included"
				: _setsToIncludeView.CheckedItemIdxs.Count == 0
					? "No Sets Included"
					: "Some Sets Included";
		}

		private void ResetSetsToInclude()
		{
			// Checks every index from 0 to total minus one, e.g. 0, 1, 2 for three sets, then
			// rebuilds the view.
			var numTotal = ((IMaxDiffManager)EventManager.GetListener("MaxDiffManager")).GetNumSetsById(_exercise.ExerciseId);
			_setsToIncludeView.CheckedItemIdxs = new List<int>();
			for(var i = 0; i < numTotal; i++)
			{
				_setsToIncludeView.CheckedItemIdxs.Add(i);
			}
			_setsToIncludeView.Initialize();
		}

		#endregion

		#region Constraints Node

		private bool AddConstraintsNode()
		{
			// HB, logit and latent class get a Constraints page.
			if(!_analysisSettingsEnum.IsOneOf(AnalysisSettingsEnum.MAXDIFF_HB, AnalysisSettingsEnum.MAXDIFF_LOGIT, AnalysisSettingsEnum.MAXDIFF_LATENTCLASS))	
			{
				return false;
			}

			// The node is added before the list check, so when no list is found it stays in the
			// tree without a panel or handlers.
			var treeNode = Form.Tree.AddNode("Constraints", "Constraints");
			var panel = new MultiPanelPage { Dock = DockStyle.Fill };
			var predefinedList = _listManager.GetParentListByNameOrDefault(_exercise.ListName);

			if(predefinedList == null)
			{
				DialogService.Present("This exercise does not have a valid list (or parent list) associated with it at " +
				                      "this time. Please associate a valid list with this exercise and then try to edit " +
				                      "constraints again.", "Lighthouse Studio");
				return true;
			}

			_constraintsView = new MaxDiffConstraintsView();
			// A clone of the stored constraints is edited, so nothing changes until Save. The
			// latent class flag makes the view offer scale constraints, seeded from the stored
			// setting.
			_constraintsView.Initialize(DialogService, predefinedList, _exerciseAna.ScoresSettings.Constraints.Clone(),
				_analysisSettingsEnum == AnalysisSettingsEnum.MAXDIFF_LATENTCLASS, (bool)_exerciseAna.LatentClassSettings.UseScaleConstraints);
			_constraintsView.Dock = DockStyle.Fill;
			panel.Controls.Add(_constraintsView);
			Form.Panel.Controls.Add(panel);
			treeNode.Verify += VerifyConstraints;
			treeNode.Save += SaveConstraints;
			treeNode.Reset = ResetConstraints;
			treeNode.NavigationUpdate = ConstraintsNavUpdate;
			treeNode.PropertyBag.Add("helpid", GetHelpId());
			treeNode.Panel = panel;
			// Replaced at once by ConstraintsNavUpdate through FireNavigationUpdate.
			treeNode.Status = "No Constraints";
			treeNode.FireNavigationUpdate();

			return false;
		}

		private void VerifyConstraints(object obj, EventArgs args)
		{
		}

		private void SaveConstraints(object obj, EventArgs args)
		{
			_exerciseAna.ScoresSettings.Constraints = _constraintsView.Constraints;
			// Scale constraints are written back only for latent class, the one type for which the
			// view was told to show them.
			if(_analysisSettingsEnum == AnalysisSettingsEnum.MAXDIFF_LATENTCLASS)
			{
				_exerciseAna.LatentClassSettings.UseScaleConstraints.Value = _constraintsView.UseScaleConstraints;
			}
		}

		private void ResetConstraints()
		{
			_constraintsView.Reset();
		}

		private void ConstraintsNavUpdate(NavigationTreeNode node)
		{
			// The page is Modified when any constraint exists or scale constraints are on.
			node.Status = (_constraintsView.Constraints.Count > 0 || _constraintsView.UseScaleConstraints) ? "Modified" : "Default";
		}

		#endregion

		#region Anchored Scaling Node

		private void AddAnchoredScalingNode(WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration)
		{
			// HB, logit and latent class get an Anchored Scaling page.
			if(!_analysisSettingsEnum.IsOneOf(AnalysisSettingsEnum.MAXDIFF_HB, AnalysisSettingsEnum.MAXDIFF_LOGIT, AnalysisSettingsEnum.MAXDIFF_LATENTCLASS))
			{
				return;
			}

			var treeNode = Form.Tree.AddNode("Anchored Scaling", "Anchored Scaling");
			// Looks the exercise up again from Form.ExerciseAna to reach its parent list; each
			// list item's friendly label or display text becomes a row of the scaling grid.
			var maxDiffExerciseAna = Form.ExerciseAna as MaxDiffExerciseAna;
			var panel = new MultiPanelPage { Dock = DockStyle.Fill };
			var maxDiffExercise = GlobalVariablesSingleton.Study.MaxDiffManager.ExerciseById(maxDiffExerciseAna.ExerciseId);
			var predefinedList = maxDiffExercise.GetParentList(GlobalVariablesSingleton.Study.ListManager);
			_anchoredScalingView = new MaxDiffAnchoredScalingSettingsView {Dock = DockStyle.Fill};
			// Indirect is preselected only when the exercise uses indirect scaling and the
			// analysis also has it on. The direct flag and logic come straight from the stored
			// settings.
			_anchoredScalingView.Initialize(predefinedList.Select(item => item.FriendlyLabelOrDisplayTextIfNone).ToList(),
				_exercise.UseIndirectScaling, _exercise.UseIndirectScaling && _exerciseAna.UseIndirectInAnalysis, _exerciseAna.UseDirectLogicInAnalysis,
				_exerciseAna.DirectLogic, symbolTable, configuration);
			// Uses a fixed help id rather than GetHelpId.
			treeNode.PropertyBag.Add("helpid", "Anchored_MaxDiff");
			treeNode.Verify += VerifyAnchoredScaling;
			treeNode.Save += SaveAnchoredScaling;
			treeNode.NavigationUpdate = AnchoredScalingNavUpdate;
			treeNode.Reset = ResetAnchoredScaling;
			panel.Controls.Add(_anchoredScalingView);
			Form.Panel.Controls.Add(panel);
			treeNode.Panel = panel;
			treeNode.FireNavigationUpdate();
		}

		private void ResetAnchoredScaling()
		{
			// Reset turns indirect on only if the exercise supports it and turns direct off.
			_anchoredScalingView.IndirectSelected = _exercise.UseIndirectScaling;
			_anchoredScalingView.DirectSelected = false;
			_anchoredScalingView.UpdateDirectView();
		}

		private void AnchoredScalingNavUpdate(NavigationTreeNode node)
		{
			// Both selected shows Using Indirect and Direct; otherwise the single selected kind is
			// shown, or None.
			node.Status = (_anchoredScalingView.DirectSelected && _anchoredScalingView.IndirectSelected) ? "Using Indirect and Direct"
				: _anchoredScalingView.DirectSelected ? "Using Direct"
				: _anchoredScalingView.IndirectSelected ? "Using Indirect" : "None";
		}

		private void SaveAnchoredScaling(object obj, EventArgs args)
		{
			_exerciseAna.UseDirectLogicInAnalysis = _anchoredScalingView.DirectSelected;
			_exerciseAna.UseIndirectInAnalysis = _anchoredScalingView.IndirectSelected;
			_exerciseAna.DirectLogic = _anchoredScalingView.Logic;
		}

		private void VerifyAnchoredScaling(object obj, TreeViewCancelEventArgs args)
		{
			if(_anchoredScalingView.DirectSelected)
			{
				// All returns true for an empty grid too, so direct scaling with no rows, or with
				// only empty cells, is rejected.
				if(_anchoredScalingView.Logic.All(v => v == ""))
				{
					DialogService.Present("Warning: No threshold logic has been specified.  An anchor cannot be established unless MaxDiff items are above or below a defined threshold of utility for respondents.  For example, if answering a 4 or 5 on a 5-point scale from a question named Q5 means that Item8 exceeds the anchor threshold, then the logic Q5>3 should be supplied in the grid for Item8.", "Lighthouse Studio");
					args.Cancel = true;
				}
			}
		}

		#endregion


		#region Missing Items Node

		private void AddMissingItemsNode()
		{
			// HB, logit and latent class get a Missing Item Treatment page, unless the exercise
			// list is a slider list.
			if(!_analysisSettingsEnum.IsOneOf(AnalysisSettingsEnum.MAXDIFF_HB, AnalysisSettingsEnum.MAXDIFF_LOGIT, AnalysisSettingsEnum.MAXDIFF_LATENTCLASS))
			{
				return;
			}

			var exerciseList = _listManager.GetListByName(_exercise.ListName);

			if(exerciseList.ListType == PredefinedList.ELIST_TYPE.SLIDER_LIST)
			{
				// Sliders have no missing items counter variable
				return;
			}

			_missingItemView = new MaxDiffMissingItemView {Dock = DockStyle.Fill};

			// Item labels come from the first attribute of the exercise.
			var itemAttributeLevels = _exercise.AttributeInfo[0].Select(a => a.Label).ToList();
			var exerciseNames = GlobalVariablesSingleton.Study.GetExerciseNames(includeCbc: true);
			// Candidate columns are those that are not system or exercise variables (CBC exercise
			// names included), that have data info, and that are single or multiple response.
			var eligibleVariables = (from DataColumn column in _dataColumns.Value
									let columnName = column.ColumnName
									where !DataFilterExtensions.IsSystemOrExerciseVariable(columnName, exerciseNames, true)
									let dataItem = _dataInfo.Value.TryGetValue(columnName, out var value) ? value : null
									where dataItem != null
									let qType = dataItem.DataType
									where qType.IsOneOf(EDataType.Enum.SingleResponse, Modules.EDataType.Enum.MultiResponse)
									select columnName).ToList();

			// Null stored settings are replaced with fresh defaults for the view only;
			// _exerciseAna receives settings when Save runs.
			_missingItemView.Initialize(DialogService, itemAttributeLevels,
				_exerciseAna.MissingItemSettings ?? new MaxDiffMissingItemSettings(), eligibleVariables);
			var panel = new MultiPanelPage() { Dock = DockStyle.Fill };
			panel.Controls.Add(_missingItemView);
			Form.Panel.Controls.Add(panel);
			var treeNode = Form.Tree.AddNode("Missing Item Treatment", "Missing Item Treatment");
			treeNode.Reset = ResetMissingItems;
			treeNode.NavigationUpdate = MissingItemsNavUpdate;
			treeNode.Save += SaveMissingItems;
			treeNode.Verify += VerifyMissingItems;
			treeNode.Panel = panel;
			treeNode.FireNavigationUpdate();
		}

		private void ResetMissingItems()
		{
			_missingItemView.ResetSettings();
		}

		private void MissingItemsNavUpdate(NavigationTreeNode node)
		{
			node.Status = _missingItemView.GetStatus();
		}

		private void SaveMissingItems(object obj, EventArgs args)
		{
			var settings = _missingItemView.GetSettings();
			_exerciseAna.MissingItemSettings = settings;
		}

		private void VerifyMissingItems(object obj, TreeViewCancelEventArgs args)
		{
			// A null or empty message means the settings are valid.
			var errorMessage = _missingItemView.VerifySettings();

			if(!string.IsNullOrEmpty(errorMessage))
			{
				DialogService.Present(errorMessage, "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Error);
				args.Cancel = true;
			}
		}

		#endregion

		#region Hb Scores Settings

		private void AddHbSettingsNode()
		{
			// Only HB gets this Settings page.
			if(_analysisSettingsEnum != AnalysisSettingsEnum.MAXDIFF_HB)
			{
				return;
			}

			var treeNode = Form.Tree.AddNode("Settings", "Settings");
			// This panel has a fixed width of 450 instead of a Dock setting.
			var panel = new MultiPanelPage { Width = 450 };
			// The view is handed the stored HBSettings object.
			_hbSettingsView = new MaxDiffHbSettingsView(DialogService) { Dock = DockStyle.Fill, HBSettings = _exerciseAna.HBSettings };
			_hbSettingsView.Initialize(_exerciseAna.ScoresSettings, _exercise);
			panel.Controls.Add(_hbSettingsView);
			treeNode.Save += SaveHbSettings;
			treeNode.Verify += VerifyHbSettings;
			treeNode.Reset = ResetHbSettings;
			treeNode.NavigationUpdate = HbSettingsNavUpdate;
			Form.Panel.Controls.Add(panel);
			treeNode.Panel = panel;
			treeNode.PropertyBag.Add("helpid", "HID_WEB_MaxDiffScores");
			treeNode.FireNavigationUpdate();
		}

		private void SaveHbSettings(object obj, EventArgs args)
		{
			// Scores settings are written into the existing stored object, while HBSettings is
			// replaced by the view's object.
			_hbSettingsView.Save(_exerciseAna.ScoresSettings);
			_exerciseAna.HBSettings = _hbSettingsView.HBSettings;
		}

		private void VerifyHbSettings(object obj, TreeViewCancelEventArgs args)
		{
			var errorMessage = "";
			if(!_hbSettingsView.Verify(ref errorMessage))
			{
				DialogService.Present(errorMessage, "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Error, null);
				args.Cancel = true;
			}
		}

		private void ResetHbSettings()
		{
			// Reset changes the stored settings themselves, not just the view, and then reloads
			// the view from them.
			_exerciseAna.ScoresSettings.RestoreDefaults();
			_exerciseAna.HBSettings.ResetEstimationToDefault();
			_hbSettingsView.Initialize(_exerciseAna.ScoresSettings, _exercise);
		}

		private void HbSettingsNavUpdate(NavigationTreeNode node)
		{
			// Status reads the stored scores settings, so unsaved view edits do not show until
			// Save or Reset.
			node.Status = _exerciseAna.ScoresSettings.IsDefaults() ? "Default" : "Modified";
		}

		#endregion

		#region Hb Scores Advanced Settings

		private void AddHbAdvancedSettingsNode()
		{
			// Only HB gets the Advanced covariate page.
			if(_analysisSettingsEnum != AnalysisSettingsEnum.MAXDIFF_HB)
			{
				return;
			}

			var treeNode = Form.Tree.AddNode("Advanced", "Advanced");
			var panel = new MultiPanelPage { Dock = DockStyle.Fill };
			_hbAdvancedSettingsView = new MiniAlphaMatrixView { Dock = DockStyle.Fill };

			panel.Controls.Add(_hbAdvancedSettingsView);
			treeNode.Save += SaveHbAdvancedSettings;
			treeNode.Verify += VerifyHbAdvancedSettings;
			treeNode.Reset = ResetHbAdvancedSettings;
			treeNode.NavigationUpdate = HbAdvancedSettingsNavUpdate;
			treeNode.Clicked = HbAdvancedSettingsClicked;
			Form.Panel.Controls.Add(panel);
			treeNode.Panel = panel;
			treeNode.FireNavigationUpdate();
		}

		/// <summary>
		/// Loads the alpha matrix view once, on the first click.
		/// </summary>
		private void HbAdvancedSettingsClicked(NavigationTreeNode node)
		{
			if(!_hbAdvancedSettingsInitialized)
			{
				// Covariates are pulled from the data up front only when none are stored yet. The
				// callback passed next lets the view refresh them again on demand.
				if(_exerciseAna.HBSettings.CovariatesSettings.AlphaMatrixInfo.XmlCovariates.Length == 0)
				{
					_hbCovariateHelper.RefreshCovariates(_dataColumns.Value, _dataInfo.Value);
				}
				_hbAdvancedSettingsView.Initialize(_exerciseAna.HBSettings.CovariatesSettings.AlphaMatrixInfo,
					() => _hbCovariateHelper.RefreshCovariates(_dataColumns.Value, _dataInfo.Value));
				_hbAdvancedSettingsView.AllowCovariateColumnSorting = false;
				// The help id is added here on the first click, not when the node is created.
				node.PropertyBag.Add("helpid", "HID_WEB_MaxDiffScores");
				// Closes the covariates panel for latent factor generator and explicit matrices
				// and opens it for carryover covariates; any other type leaves it as it is.
				_hbAdvancedSettingsView.AlphaMatrixTypeChanged += (sender, args) =>
				{
					switch(_exerciseAna.HBSettings.CovariatesSettings.AlphaMatrixInfo.XmlType)
					{
						case AlphaMatrixType.LATENT_FACTOR_GENERATOR:
							_hbAdvancedSettingsView.CovariatesClosed = true;
							break;
						case AlphaMatrixType.EXPLICIT:
							_hbAdvancedSettingsView.CovariatesClosed = true;
							break;
						case AlphaMatrixType.CARRYOVER_COVARIATES:
							_hbAdvancedSettingsView.CovariatesClosed = false;
							break;
					}
				};
				// Covariate categories, labels and types are read-only in this view.
				_hbAdvancedSettingsView.EnableCovariatesCategoryEditing = false;
				_hbAdvancedSettingsView.EnableCovariatesLabelEditing = false;
				_hbAdvancedSettingsView.EnableCovariatesTypeEditing = false;
				_hbAdvancedSettingsView.RefreshDisplay();
				_hbAdvancedSettingsInitialized = true;
			}
		}

		private void SaveHbAdvancedSettings(object obj, EventArgs args)
		{
		}

		private void VerifyHbAdvancedSettings(object obj, EventArgs args)
		{
		}

		private void ResetHbAdvancedSettings()
		{
			// Reset returns the view to the latent factor generator defaults.
			_hbAdvancedSettingsView.RestoreDefaults(AlphaMatrixType.LATENT_FACTOR_GENERATOR);
		}

		private void HbAdvancedSettingsNavUpdate(NavigationTreeNode node)
		{
			// Using Covariates needs both the carryover covariates type and at least one covariate
			// marked Include. It reads the AlphaMatrixInfo object that was handed to the view.
			node.Status = _exerciseAna.HBSettings.CovariatesSettings.AlphaMatrixInfo.XmlType == AlphaMatrixType.CARRYOVER_COVARIATES &&
				_exerciseAna.HBSettings.CovariatesSettings.AlphaMatrixInfo.XmlCovariates.Any(x => x.Include) ? "Using Covariates" : "Not Using Covariates";
		}

		#endregion

		#region Logit Settings

		private void AddLogitSettingsNode()
		{
			// Only logit gets this Settings page.
			if(_analysisSettingsEnum != AnalysisSettingsEnum.MAXDIFF_LOGIT)
			{
				return;
			}

			var treeNode = Form.Tree.AddNode("Settings", "Settings");
			var panel = new MultiPanelPage();
			_logitSettingsView = new MaxDiffLogitSettingsView(DialogService) { Dock = DockStyle.Fill };
			_logitSettingsView.Initialize(_exerciseAna.LogitSettings, _exercise);
			// The two checkboxes are fields of the view and are set and read directly, outside
			// LogitProjectSettings.
			_logitSettingsView.chkDisplayCovarianceMatrix.Checked = _exerciseAna.ShowCovarianceMatrix;
			_logitSettingsView.chkOnTheFly.Checked = _exerciseAna.RecreateOnTheFly;

			treeNode.Save += SaveLogitSettings;
			treeNode.Verify += VerifyLogitSettings;
			treeNode.Reset = ResetLogitSettings;
			treeNode.NavigationUpdate = LogitSettingsNavUpdate;
			panel.Controls.Add(_logitSettingsView);
			Form.Panel.Controls.Add(panel);
			treeNode.Panel = panel;
			treeNode.PropertyBag.Add("helpid", "MaxDiff_Logit_Settings");
			treeNode.FireNavigationUpdate();
		}

		private void SaveLogitSettings(object obj, EventArgs args)
		{
			_logitSettingsView.Save(_exerciseAna.LogitSettings);
			_exerciseAna.ShowCovarianceMatrix = _logitSettingsView.chkDisplayCovarianceMatrix.Checked;
			_exerciseAna.RecreateOnTheFly = _logitSettingsView.chkOnTheFly.Checked;
		}

		private void VerifyLogitSettings(object obj, TreeViewCancelEventArgs args)
		{
			var errorMessage = "";
			if(!_logitSettingsView.Verify(ref errorMessage))
			{
				DialogService.Present(errorMessage, "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Error, null);
				args.Cancel = true;
			}
		}

		private void ResetLogitSettings()
		{
			// Reset rebuilds the view from default settings; the stored settings change only when
			// Save runs.
			_logitSettingsView.Initialize(new LogitProjectSettings(), _exercise);
			_logitSettingsView.chkDisplayCovarianceMatrix.Checked = false;
			_logitSettingsView.chkOnTheFly.Checked = false;
		}

		private void LogitSettingsNavUpdate(NavigationTreeNode node)
		{
			// Saves the view into a throwaway settings object and compares it with the defaults.
			// Unsaved edits therefore show in the status without touching _exerciseAna.
			var maxDiffLogitSettings = new LogitProjectSettings();
			_logitSettingsView.Save(maxDiffLogitSettings);
			node.Status = maxDiffLogitSettings.IsDefault() && !_logitSettingsView.chkDisplayCovarianceMatrix.Checked && !_logitSettingsView.chkOnTheFly.Checked
				? "Default" : "Modified";
		}

		#endregion

		#region Latent Class Settings

		private void AddLatentClassSettingsNode()
		{
			// Only latent class gets this Settings page.
			if(_analysisSettingsEnum != AnalysisSettingsEnum.MAXDIFF_LATENTCLASS)
			{
				return;
			}

			var treeNode = Form.Tree.AddNode("Settings", "Settings");
			var panel = new MultiPanelPage();
			_latentClassSettingsView = new MaxDiffLatentClassSettingsView {Dock = DockStyle.Fill};
			panel.Controls.Add(_latentClassSettingsView);
			_latentClassSettingsView.Initialize(_exerciseAna.LatentClassSettings, _exercise);
			treeNode.Save += SaveLatentClassSettings;
			treeNode.Verify += VerifyLatentClassSettings;
			treeNode.Reset = ResetLatentClassSettings;
			treeNode.NavigationUpdate = LatentClassSettingsNavUpdate;
			Form.Panel.Controls.Add(panel);
			treeNode.Panel = panel;
			treeNode.PropertyBag.Add("helpid", "MaxDiff_LC_Settings");
			treeNode.FireNavigationUpdate();
		}

		private void SaveLatentClassSettings(object obj, EventArgs args)
		{
		}

		private void VerifyLatentClassSettings(object obj, TreeViewCancelEventArgs args)
		{
			// A null or empty message means the settings are valid.
			var errorMessage = _latentClassSettingsView.Verify();
			if(!string.IsNullOrEmpty(errorMessage))
			{
				DialogService.Present(errorMessage, "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Error, null);
				args.Cancel = true;
			}
		}

		private void ResetLatentClassSettings()
		{
			// Resets both the view and the stored settings.
			_latentClassSettingsView.RestoreDefaults();
			_exerciseAna.LatentClassSettings.ResetToDefault();
		}

		private void LatentClassSettingsNavUpdate(NavigationTreeNode node)
		{
			// Status reads the stored settings rather than the view.
			node.Status = _exerciseAna.LatentClassSettings.IsDefault() ? "Default" : "Modified";
		}

		#endregion

		#region File Bloat Options Node

		/// <summary>
		/// Builds the Advanced Output Options page for all four analysis types.
		/// </summary>
		private void AddFileBloatOptionsNode()
		{
			Analyzer analyzer = null;

			// A throwaway analyzer of the matching type is created only to list which report,
			// utility and misc file options exist.
			switch(_analysisSettingsEnum)
			{
				case AnalysisSettingsEnum.MAXDIFF_HB:
					analyzer = new MaxDiffHbAnalyzer(DialogService, LicenseManager, DataManager, EventManager);
					break;

				case AnalysisSettingsEnum.MAXDIFF_COUNTS:
					analyzer = new MaxDiffCountsAnalyzer(DialogService, LicenseManager, DataManager, EventManager);
					break;

				case AnalysisSettingsEnum.MAXDIFF_LOGIT:
					analyzer = new MaxDiffLogitAnalyzer(DialogService, LicenseManager, DataManager, EventManager, _perlToolsApiProvider, _portNumber);
					break;

				case AnalysisSettingsEnum.MAXDIFF_LATENTCLASS:
					analyzer = new MaxDiffLatentClassAnalyzer(DialogService, LicenseManager, DataManager, EventManager);
					break;

				default:
					// Any other analysis type throws, and Init turns that into an error dialog.
					throw new ArgumentOutOfRangeException();
			}

			// Utility options are offered only when this analysis generates utilities; otherwise
			// empty collections are used.
			var vm = new FileBloatOptionsViewModel(AnaFormMgr.GetAnalysisFileOptionsHeaderText(_analysisSettingsEnum),
				analyzer.GetAvailableReportFileOptions(),
				_exerciseAna.GeneratesUtilities(_analysisSettingsEnum) ? analyzer.GetAvailableUtilityFileOptions(false) : new ObservableCollection<UtilityFileOptions>(),
				analyzer.GetAvailableMiscFileOptions());

			var selectedReportOptions = GetSelectedReportFileOptions();
			var selectedUtilityOptions = _exerciseAna.GeneratesUtilities(_analysisSettingsEnum) ? GetSelectedUtilityFileOptions() : new ObservableCollection<UtilityFileOptions>();
			var selectedMiscOptions = GetSelectedMiscFileOptions();

			// Whether the page appears depends only on misc options: with none, no node is added
			// even if report or utility options exist.
			if(vm.MiscOptions.Count == 0)
			{
				//if there are no file bloat options, we don't want to add any nodes to the tree.
				return;
			}

			var treeNode = Form.Tree.AddNode("Advanced Output Options", "Advanced Output Options");

			// Stored selections are matched to the offered options by comparing each option's Name
			// with each stored enum value's description text.
			foreach(var option in vm.ReportOptions.Where(option => selectedReportOptions.IndexOf(v => v.ToDescription() == option.Name) != -1))
			{
				option.IsChecked = true;
			}

			foreach(var option in vm.UtilityOptions.Where(option => selectedUtilityOptions.IndexOf(v => v.ToDescription() == option.Name) != -1))
			{
				option.IsChecked = true;
			}

			foreach(var option in vm.MiscOptions.Where(option => selectedMiscOptions.IndexOf(v => v.ToDescription() == option.Name) != -1))
			{
				option.IsChecked = true;
			}

			var panel = new PanelPageFileBloatOptions(vm) { Dock = DockStyle.Fill };
			Form.Panel.Controls.Add(panel);
			treeNode.Panel = panel;
			treeNode.Verify += (sender, args) => { };
			treeNode.Reset = () => ResetFileBloatOptions(vm);
			treeNode.Save += (a, b) => SaveFileBloatOptions(vm);
			// Counts checked options of all three kinds: 0 gives Default, 1 gives 1 file, 3 gives
			// 3 files.
			treeNode.NavigationUpdate = (node) =>
			{
				var count = vm.ReportOptions.Count(v => v.IsChecked) + vm.MiscOptions.Count(v => v.IsChecked) + vm.UtilityOptions.Count(v => v.IsChecked);
				var s = count == 1 ? "" : "s";
				node.Status = count == 0 ? "Default" : $"{count} file{s}";
			};

			treeNode.PropertyBag.Add("helpid", GetHelpId());
			treeNode.FireNavigationUpdate();
		}

		private void SaveFileBloatOptions(FileBloatOptionsViewModel vm)
		{
			// Checked names are turned back into enum values through their description text,
			// reversing the matching in AddFileBloatOptionsNode.
			var reportOptions =
				new ObservableCollection<ReportFileOptions>(
					vm.ReportOptions.Where(v => v.IsChecked).Select(v => v.Name.FromDescription<ReportFileOptions>()));

			var utilitiesOptions =
				new ObservableCollection<UtilityFileOptions>(
					vm.UtilityOptions.Where(v => v.IsChecked).Select(v => v.Name.FromDescription<UtilityFileOptions>()));

			var miscOptions =
				new ObservableCollection<MiscFileOptions>(
					vm.MiscOptions.Where(v => v.IsChecked).Select(v => v.Name.FromDescription<MiscFileOptions>()));

			// Counts and logit keep these selections on the exercise analysis itself; latent class
			// and HB keep them in their own settings objects.
			switch(_analysisSettingsEnum)
			{
				case AnalysisSettingsEnum.MAXDIFF_COUNTS:
					_exerciseAna.SelectedCountsReportFileOptions = reportOptions;
					_exerciseAna.SelectedCountsUtilityFileOptions = utilitiesOptions;
					_exerciseAna.SelectedCountsMiscFileOptions = miscOptions;
					break;

				case AnalysisSettingsEnum.MAXDIFF_LOGIT:
					_exerciseAna.SelectedLogitFileWriteReportOptions = reportOptions;
					_exerciseAna.SelectedLogitFileWriteUtilityOptions = utilitiesOptions;
					_exerciseAna.SelectedLogitFileWriteMiscOptions = miscOptions;
					break;

				case AnalysisSettingsEnum.MAXDIFF_LATENTCLASS:
					_exerciseAna.LatentClassSettings.SelectedReportFileOptions = reportOptions;
					_exerciseAna.LatentClassSettings.SelectedUtilityFileOptions = utilitiesOptions;
					_exerciseAna.LatentClassSettings.SelectedMiscFileOptions = miscOptions;
					break;

				case AnalysisSettingsEnum.MAXDIFF_HB:
					_exerciseAna.HBSettings.FileWriteReportOptions = reportOptions;
					_exerciseAna.HBSettings.FileWriteUtilityOptions = utilitiesOptions;
					_exerciseAna.HBSettings.FileWriteMiscOptions = miscOptions;
					break;

				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Reset only unchecks the view's options; the stored selections change when Save runs.
		/// </summary>
		private void ResetFileBloatOptions(FileBloatOptionsViewModel vm)
		{
			foreach(var option in vm.ReportOptions)
			{
				option.IsChecked = false;
			}

			foreach(var option in vm.UtilityOptions)
			{
				option.IsChecked = false;
			}

			foreach(var option in vm.MiscOptions)
			{
				option.IsChecked = false;
			}
		}

		/// <summary>
		/// These three getters read from the same places that SaveFileBloatOptions writes to.
		/// </summary>
		private ObservableCollection<MiscFileOptions> GetSelectedMiscFileOptions()
		{
			switch(_analysisSettingsEnum)
			{
				case AnalysisSettingsEnum.MAXDIFF_COUNTS:
					return _exerciseAna.SelectedCountsMiscFileOptions;

				case AnalysisSettingsEnum.MAXDIFF_LOGIT:
					return _exerciseAna.SelectedLogitFileWriteMiscOptions;

				case AnalysisSettingsEnum.MAXDIFF_LATENTCLASS:
					return _exerciseAna.LatentClassSettings.SelectedMiscFileOptions;

				case AnalysisSettingsEnum.MAXDIFF_HB:
					return _exerciseAna.HBSettings.FileWriteMiscOptions;

				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private ObservableCollection<ReportFileOptions> GetSelectedReportFileOptions()
		{
			switch(_analysisSettingsEnum)
			{
				case AnalysisSettingsEnum.MAXDIFF_COUNTS:
					return _exerciseAna.SelectedCountsReportFileOptions;

				case AnalysisSettingsEnum.MAXDIFF_LOGIT:
					return _exerciseAna.SelectedLogitFileWriteReportOptions;

				case AnalysisSettingsEnum.MAXDIFF_LATENTCLASS:
					return _exerciseAna.LatentClassSettings.SelectedReportFileOptions;

				case AnalysisSettingsEnum.MAXDIFF_HB:
					return _exerciseAna.HBSettings.FileWriteReportOptions;

				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private ObservableCollection<UtilityFileOptions> GetSelectedUtilityFileOptions()
		{
			switch(_analysisSettingsEnum)
			{
				case AnalysisSettingsEnum.MAXDIFF_COUNTS:
					return _exerciseAna.SelectedCountsUtilityFileOptions;

				case AnalysisSettingsEnum.MAXDIFF_LOGIT:
					return _exerciseAna.SelectedLogitFileWriteUtilityOptions;

				case AnalysisSettingsEnum.MAXDIFF_LATENTCLASS:
					return _exerciseAna.LatentClassSettings.SelectedUtilityFileOptions;

				case AnalysisSettingsEnum.MAXDIFF_HB:
					return _exerciseAna.HBSettings.FileWriteUtilityOptions;

				default:
					throw new ArgumentOutOfRangeException();
			}
		}
		#endregion

		/// <summary>
		/// Any other analysis type gets an empty help id.
		/// </summary>
		private string GetHelpId()
		{
			string strId = "";
			switch(_analysisSettingsEnum)
			{
				case AnalysisSettingsEnum.MAXDIFF_HB:
					strId = "HID_WEB_MaxDiffScores";
					break;
				case AnalysisSettingsEnum.MAXDIFF_COUNTS:
					strId = "HID_WEB_MaxDiff_Counting";
					break;
				case AnalysisSettingsEnum.MAXDIFF_LOGIT:
					strId = "MaxDiff_Logit_Settings";
					break;
				case AnalysisSettingsEnum.MAXDIFF_LATENTCLASS:
					strId = "MaxDiff_LC_Settings";
					break;
			}

			return strId;
		}

		/// <summary>
		/// Any other analysis type leaves the form title unchanged.
		/// </summary>
		public void SetFormText()
		{
			switch(_analysisSettingsEnum)
			{
				case AnalysisSettingsEnum.MAXDIFF_HB:
					Form.Text = @"MaxDiff Scores / HB Analysis";
					break;
				case AnalysisSettingsEnum.MAXDIFF_COUNTS:
					Form.Text = @"MaxDiff Counts Analysis";
					break;
				case AnalysisSettingsEnum.MAXDIFF_LOGIT:
					Form.Text = @"MaxDiff Logit Analysis";
					break;
				case AnalysisSettingsEnum.MAXDIFF_LATENTCLASS:
					Form.Text = @"MaxDiff Latent Class Analysis";
					break;
			}
		}

		/// <summary>
		/// Asks the tree to verify the currently selected node. On success the node's status is
		/// refreshed; otherwise the selection change is cancelled.
		/// </summary>
		private void Tree_BeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
			if(Form.Tree.VerifySelectedNode())
			{
				Form.Tree.SelectedNavigationNode?.FireNavigationUpdate();
			}
			else
			{
				e.Cancel = true;
			}
		}
	}
}
