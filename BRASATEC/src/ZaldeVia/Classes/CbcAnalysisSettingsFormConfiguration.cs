/*
 * Builds the navigation pages of the CBC analysis settings dialog for one analysis model, and the
 * model's analysis type decides which pages appear. ConfigureSettingsForm stores the project,
 * exercise and model, clones the model so IsDirty can compare against the starting state, and then
 * adds pages in a fixed order. Each page is a view placed on a MultiPanelPage plus a navigation
 * node that carries NavigationUpdate (status text), Verify, Save and Reset callbacks. Some views
 * are initialized with the model's own settings objects and have no Save callback, while others
 * keep values in the view until Save copies them into _analysisModel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Data.Cbc;
using BRASATEC.Desktop.WinForms.Data.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using AttributeModel = BRASATEC.Data.Conjoint.Attributes.Core.AttributeModel;
using RespondentFilterView = BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.RespondentFilterView;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Settings-form configuration for the CBC analysis types (counts, logit, latent class, HB and
    /// interaction search). One instance configures one dialog, and its fields hold the views so
    /// the node callbacks can read them later.
    /// </summary>
    internal class CbcAnalysisSettingsFormConfiguration : IAnalysisSettingsFormConfiguration
    {
        /// <summary>
        /// Source of the data manager, filter, name, question and CBC managers used while building
        /// and saving pages.
        /// </summary>
        private ILighthouseProject _lighthouseProject;
        /// <summary>
        /// Exercise being analysed; its name selects the task questions and its ResponseType
        /// enables best-worst and task-weight options.
        /// </summary>
        private CbcExercise _exercise;
        /// <summary>
        /// Model edited by the pages, either directly or through the Save callbacks.
        /// </summary>
        private CbcExerciseAnalysisModel _analysisModel;
        /// <summary>
        /// Snapshot taken in ConfigureSettingsForm before any page is built; IsDirty compares the
        /// edited model against it.
        /// </summary>
        private CbcExerciseAnalysisModel _originalAnalysisModel;

        /// <summary>
        /// Tree that each Add*Node method appends one node to; the node order follows the call
        /// order in ConfigureSettingsForm.
        /// </summary>
        private NavigationTreeView _navigationTreeView;
        /// <summary>
        /// Container that receives one page per node; AddNode links the node to its page.
        /// </summary>
        private MultiPanel _multiPanel;

        private RespondentNumberingView _respondentNumberingMethodView;
        private RespondentFilterView _respondentFilterView;
        private RespondentWeightingView _respondentWeightingView;
        private AttributeModelView _attributeModelView;
        private ListView _taskFilterView;
        /// <summary>
        /// Top checkbox on the Constraints page; the constraint view is enabled only while it is
        /// checked.
        /// </summary>
        private CheckBox _useConstraints;
        /// <summary>
        /// Created for every type that has a Constraints page, but added to the page, shown in the
        /// status and saved only for latent class.
        /// </summary>
        private CheckBox _useScaleConstraints;
        private ConstraintView _constraintView;
        private CbcCountsSettingsView _countsSettingsView;
        private CbcCountsAdvancedSettingsView _countsAdvancedSettingsView;
        private CbcLogitSettingsView _logitSettingsView;
        private CbcLatentClassSettingsView _latentClassSettingsView;
        private CbcLatentClassAdvancedSettingsView _latentClassAdvancedSettingsView;
        private CbcHbSettingsView _hbEstimationSettingsView;
        private HbCovariatesSettingsView _hbCovariatesSettingsView;
        /// <summary>
        /// Helper built from the HB population model's AlphaMatrixInfo; the HB Reset callbacks
        /// replace it so it keeps pointing at the model's current AlphaMatrixInfo object.
        /// </summary>
        private HBCovariateHelper _hbCovariateHelper;
        private InteractionSearchSettingsView _interactionSearchSettingsView;

        /// <summary>
        /// Columns offered to the respondent-id, weighting, counts and covariate views: a synthetic
        /// sys_SequentialRespNum long column followed by every column of the project's data schema.
        /// </summary>
        private List<DataColumn> _dataColumns;
        /// <summary>
        /// Per-variable data information returned by the data manager for _dataColumns; the
        /// weighting page looks up saved variable names in it.
        /// </summary>
        private Dictionary<string, DataInfo> _dataInfoDictionary;

        /// <summary>
        /// Entry point called once per dialog. The order matters: the clone for IsDirty is taken
        /// first, the data columns are loaded before any page needs them, and the first node is
        /// selected only after all pages exist.
        /// </summary>
        public void ConfigureSettingsForm(ILighthouseProject lighthouseProject, AnalysisSettingsForm analysisSettingsForm,
            IConjointAnalysisModel analysisModel, IExercise exercise, NavigationTreeView navigationTreeView,
            MultiPanel multiPanel)
        {
            _lighthouseProject = lighthouseProject;
            _exercise = (CbcExercise)exercise;
            _analysisModel = (CbcExerciseAnalysisModel)analysisModel;
            // Cloned before any page is built, so later edits to _analysisModel show up as
            // differences in IsDirty.
            _originalAnalysisModel = _analysisModel.Clone();

            _navigationTreeView = navigationTreeView;
            _multiPanel = multiPanel;

            // Created before the try block, so HB pages can use it; it is built for every analysis
            // type even though only the HB Advanced page reads it.
            _hbCovariateHelper = new HBCovariateHelper(_analysisModel.HbSettings.PopulationModelSettings.AlphaMatrixInfo,
                _lighthouseProject);

            try
            {
                // The synthetic sequential-number column is prepended, so it is the first entry in
                // every list built from _dataColumns.
                _dataColumns = new[] { new DataColumn("sys_SequentialRespNum", typeof(long)) }
                    .Concat(_lighthouseProject.DataManager.Schema.Columns.Cast<DataColumn>()).ToList();
                // Loaded once here and shared by the weighting, counts advanced and HB covariate
                // pages.
                _dataInfoDictionary = _lighthouseProject.DataManager.GetDataInfo(null, _dataColumns);

                // Sets the dialog title from the analysis type. Any other type throws
                // NotSupportedException, which the catch below shows as an error dialog, and then
                // no pages are built.
                analysisSettingsForm.Text = _analysisModel.AnalysisType switch
                {
                    AnalysisType.CbcCounts => "CBC Counts Settings",
                    AnalysisType.CbcLogit => "CBC Logit Settings",
                    AnalysisType.CbcLatentClass => "CBC Latent Class Settings",
                    AnalysisType.CbcHb => "CBC/HB Settings",
                    AnalysisType.CbcInteractionSearch => "CBC Interaction Search Settings",
                    _ => throw new NotSupportedException("Unsupported analysis type")
                };

                // Page sets by type, traced through the conditions below: Counts gets Filter,
                // Weights, Tasks, Banners and Advanced. Logit gets Filter, Weights, Tasks,
                // Attribute Coding, Constraints and Advanced. Latent class gets Respondent Id,
                // Filter, Weights, Tasks, Attribute Coding, Constraints, Estimation, Advanced and
                // Advanced Output Options. HB gets Respondent Id, Filter, Tasks, Attribute Coding,
                // Constraints, Estimation, Advanced and Advanced Output Options. Interaction
                // search gets Filter, Tasks, Attribute Coding and Search Settings.
                if (_analysisModel.AnalysisType.IsOneOf(AnalysisType.CbcHb, AnalysisType.CbcLatentClass))
                {
                    AddRespondentNumberingNode();
                }

                AddRespondentFilterNode();

                if (_analysisModel.AnalysisType.IsOneOf(AnalysisType.CbcCounts, AnalysisType.CbcLatentClass,
                        AnalysisType.CbcLogit))
                {
                    AddRespondentWeightingNode();
                }

                AddTaskFilterNode();

                if (_analysisModel.AnalysisType.IsOneOf(AnalysisType.CbcHb, AnalysisType.CbcLatentClass,
                        AnalysisType.CbcLogit, AnalysisType.CbcInteractionSearch))
                {
                    // Must run before AddConstraintsNode, because the Constraints page is
                    // initialized with the attribute model whose coding methods this page may fill
                    // in.
                    AddAttributeModelNode();
                }

                if (_analysisModel.AnalysisType.IsOneOf(AnalysisType.CbcHb, AnalysisType.CbcLatentClass,
                        AnalysisType.CbcLogit))
                {
                    // Adds the node that the Attribute Coding Verify callback looks up by the key
                    // "Constraints". Interaction search has no such node, and that callback skips
                    // the lookup for that type.
                    AddConstraintsNode();
                }

                if (_analysisModel.AnalysisType == AnalysisType.CbcCounts)
                {
                    AddCountsSettingsNode();
                    AddCountsAdvancedSettingsNode();
                }

                if (_analysisModel.AnalysisType == AnalysisType.CbcHb)
                {
                    AddHbSettingsNode();
                    AddHbAdvancedSettingsNode();
                }

                if (_analysisModel.AnalysisType == AnalysisType.CbcInteractionSearch)
                {
                    AddInteractionSearchSettingsNode();
                }

                if (_analysisModel.AnalysisType == AnalysisType.CbcLatentClass)
                {
                    AddLatentClassSettingsNode();
                    AddLatentClassAdvancedSettingsNode();
                }

                if (_analysisModel.AnalysisType == AnalysisType.CbcLogit)
                {
                    AddLogitSettingsNode();
                }
                // Adds a page only for latent class and HB, because only their settings implement
                // ISupportAdditionalOutputFiles.
                AddAdditionalOutputOptionsNode();

                // Nodes[0] is the Respondent Id node for HB and latent class and the Respondent
                // Filter node for every other type.
                _navigationTreeView.SelectedNode = _navigationTreeView.Nodes[0];
                // The status of the first node is refreshed again only when VerifySelectedNode
                // returns true.
                if (_navigationTreeView.VerifySelectedNode())
                {
                    _navigationTreeView.SelectedNavigationNode?.NavigationUpdate?.Invoke(
                        _navigationTreeView.SelectedNavigationNode);
                }
            }
            catch (Exception e)
            {
                // Any exception during setup, including an unsupported analysis type, is reported
                // with its message and an error icon, and the method returns normally.
                LighthouseApplicationSingleton.Instance.DialogService.Present(e.Message, "Lighthouse Studio",
                    UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        /// <summary>
        /// Uses the model's Equals against the snapshot. Values held only in views, such as the
        /// respondent filter, tasks or search settings, count only after their node's Save has
        /// copied them into the model.
        /// </summary>
        public bool IsDirty => !_analysisModel.Equals(_originalAnalysisModel);

        /// <summary>
        /// Help id for nodes that are not tied to one type-specific page; an unlisted analysis type
        /// gives an empty string. The type-specific pages further down pass fixed ids instead.
        /// </summary>
        private string GetHelpId()
        {
            return _analysisModel.AnalysisType switch
            {
                AnalysisType.CbcCounts => "cbc-counts-settings",
                AnalysisType.CbcLogit => "cbc-logit-settings",
                AnalysisType.CbcLatentClass => "cbc-latent-class-settings",
                AnalysisType.CbcHb => "cbc-hb-estimation-settings",
                AnalysisType.CbcInteractionSearch => "acbc-interaction-search-tool",
                _ => string.Empty
            };
        }

        /// <summary>
        /// Runs the object's own error queries, passing the optional dependencies through, and
        /// returns whether the page may be left, as decided by ReportAnyErrors.
        /// </summary>
        private bool VerifyErrorQueries(ISupportErrorQueries queries,
            IDictionary<string, object> dependencies = null)
        {
            var errors = queries.QueryErrors(dependencies);
            return ReportAnyErrors(errors);
        }

        /// <summary>
        /// Shows only the first Error result and returns false. With no errors, all warnings are
        /// shown in one dialog, then all info messages in a second one, both with the warning icon,
        /// and the method returns true. Example: [Warning A, Info B, Warning C] gives one dialog
        /// with A and C and a second with B. The sequence is enumerated several times, so a lazy
        /// input is evaluated once per pass.
        /// </summary>
        private bool ReportAnyErrors(IEnumerable<ErrorQueryResult> errors)
        {
            var error = errors.FirstOrDefault(e => e.Type == ErrorQueryResultType.Error);
            if (error != null)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(error.Message, "Lighthouse Studio",
                    UserInteractionOption.OK, UserInteractionIcon.Warning);
                return false;
            }

            // The Aggregate seed is "", so each message is preceded by CRLF: A and C give
            // "\r\nA\r\nC". No warnings leave "", and then no dialog is shown.
            var warnings = errors.Where(e => e.Type == ErrorQueryResultType.Warning).Select(e => e.Message)
                .Aggregate("", (s, s1) => s + "\r\n" + s1);
            if (warnings != "")
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(warnings, "Lighthouse Studio",
                    UserInteractionOption.OK, UserInteractionIcon.Warning);
            }

            warnings = errors.Where(e => e.Type == ErrorQueryResultType.Info).Select(e => e.Message)
                .Aggregate("", (s, s1) => s + "\r\n" + s1);
            if (warnings != "")
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(warnings, "Lighthouse Studio",
                    UserInteractionOption.OK, UserInteractionIcon.Warning);
            }

            return true;
        }

        /// <summary>
        /// Respondent Id page for HB and latent class. The view keeps its values until Save writes
        /// the method and variable into the model.
        /// </summary>
        private void AddRespondentNumberingNode()
        {
            _respondentNumberingMethodView = new RespondentNumberingView
            {
                Dock = DockStyle.Fill,
                NumberingMethod = _analysisModel.RespondentNumberingMethod,
                OtherNumberingVariables =
                    _dataColumns.Where(x => !x.ColumnName.IsOneOf("sys_RespNum", "sys_SequentialRespNum")).Select(x => x.ColumnName),
                SelectedOtherNumberingVariable = _analysisModel.RespondentNumberingVariable
            };

            var multiPanelPage = new MultiPanelPage { Dock = DockStyle.Fill };
            multiPanelPage.Controls.Add(_respondentNumberingMethodView);
            _multiPanel.Controls.Add(multiPanelPage);

            var node = _navigationTreeView.AddNode("Respondent Id", "Respondent Id", GetHelpId(), multiPanelPage);
            // The status shows the variable that the current numbering choice resolves to.
            node.NavigationUpdate = _ => { node.Status = _respondentNumberingMethodView.GetNumberingVariable(); };

            // The Other method is accepted only when a variable is selected; the dialog explains
            // why the page cannot be left.
            node.Verify = () =>
            {
                if (_respondentNumberingMethodView.NumberingMethod == RespondentNumberingMethod.Other &&
                    string.IsNullOrEmpty(_respondentNumberingMethodView.SelectedOtherNumberingVariable))
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        "Please select a respondent numbering variable.", "Lighthouse Studio",
                        UserInteractionOption.OK, UserInteractionIcon.Warning);
                    return false;
                }

                return true;
            };
            // Resets only the view to Internal numbering; the model keeps its old values until
            // Save runs.
            node.Reset = () => { _respondentNumberingMethodView.NumberingMethod = RespondentNumberingMethod.Internal; };
            node.Save = () =>
            {
                _analysisModel.RespondentNumberingMethod = _respondentNumberingMethodView.NumberingMethod;
                _analysisModel.RespondentNumberingVariable = _respondentNumberingMethodView.GetNumberingVariable();
            };

            // Called right away so the node shows a status before the user visits the page; every
            // Add*Node method ends this way.
            node.NavigationUpdate?.Invoke(node);
        }

        /// <summary>
        /// Respondent Filter page, built for every analysis type. The view starts from the model's
        /// filters and copies them back only on Save.
        /// </summary>
        private void AddRespondentFilterNode()
        {
            _respondentFilterView = new RespondentFilterView { Dock = DockStyle.Fill };
            _respondentFilterView.Initialize(_lighthouseProject, _analysisModel.RespondentFilters, true);

            var multiPanelPage = new MultiPanelPage { Dock = DockStyle.Fill };
            multiPanelPage.Controls.Add(_respondentFilterView);
            _multiPanel.Controls.Add(multiPanelPage);

            var node = _navigationTreeView.AddNode("Respondent Filter", "Respondent Filter", GetHelpId(), multiPanelPage);
            node.NavigationUpdate = _ =>
            {
                // Any filter, however many, gives "Filtered"; an empty list means every respondent
                // is included.
                node.Status = _respondentFilterView.RespondentFilters.Count > 0 ? "Filtered" : "Include All Respondents";
            };
            node.Save = () =>
            {
                // The view's own Save runs first, so RespondentFilters reflects the latest edits
                // before it is copied into the model.
                _respondentFilterView.Save();
                _analysisModel.RespondentFilters = _respondentFilterView.RespondentFilters.ToList();
            };
            // Reinitializes the view with no filters; the model keeps its filters until Save.
            node.Reset = () => { _respondentFilterView.Initialize(_lighthouseProject, Array.Empty<string>(), true); };

            node.NavigationUpdate?.Invoke(node);
        }

        /// <summary>
        /// Weights page for counts, logit and latent class. Besides the weight variable, Save can
        /// create or update a project segment variable and filters for the weighting categories.
        /// </summary>
        private void AddRespondentWeightingNode()
        {
            DataColumn weightColumn = null;
            DataColumn respNumColumn = null;
            if (_dataColumns.Count > 0)
            {
                // A saved weight or numbering variable whose name is not in the data info leaves
                // that column null, which the view receives as no selection.
                if (_dataInfoDictionary.ContainsKey(_analysisModel.RespondentWeightVariable))
                {
                    weightColumn = _dataInfoDictionary[_analysisModel.RespondentWeightVariable].DBInfo;
                }

                if (_dataInfoDictionary.ContainsKey(_analysisModel.RespondentNumberingVariable))
                {
                    respNumColumn = _dataInfoDictionary[_analysisModel.RespondentNumberingVariable].DBInfo;
                }
            }

            _respondentWeightingView = new RespondentWeightingView { Dock = DockStyle.Fill };
            _respondentWeightingView.Initialize(_lighthouseProject, respNumColumn, weightColumn, _dataColumns,
                _dataInfoDictionary);

            var multiPanelPage = new MultiPanelPage();
            multiPanelPage.Controls.Add(_respondentWeightingView);
            _multiPanel.Controls.Add(multiPanelPage);

            var node = _navigationTreeView.AddNode("Weights", "Weights", GetHelpId(), multiPanelPage);
            node.NavigationUpdate = _ =>
            {
                // No weight field means respondents are weighted equally; otherwise the status
                // shows the weight column's name.
                node.Status = _respondentWeightingView.WeightField == null
                    ? "Equal"
                    : _respondentWeightingView.WeightField.ColumnName;
            };
            // Validation is delegated entirely to the view.
            node.Verify = _respondentWeightingView.Verify;
            node.Save = () =>
            {
                // An empty string is stored when no weight field is chosen, matching the "Equal"
                // status.
                _analysisModel.RespondentWeightVariable = _respondentWeightingView.WeightField == null
                    ? ""
                    : _respondentWeightingView.WeightField.ColumnName;

                // A segment variable is present only when the view produced one; without it Save
                // stores just the weight variable name.
                var weightingSegmentVariable = _respondentWeightingView.SegmentVariable;
                if (weightingSegmentVariable != null)
                {
                    var filterManager = _lighthouseProject.FilterManager;
                    var currentSegments = _lighthouseProject.DataManager.SegmentVariables.ToList();
                    var addNewSegment = true;
                    // Segments are matched by name; a match is updated in place, and no match
                    // creates a new segment with its own filters.
                    var segment = currentSegments.Find(s => s.Name == weightingSegmentVariable.Name);
                    if (segment != null)
                    {
                        addNewSegment = false;
                    }

                    // The segment and filter changes run between BeginTransaction and
                    // CommitTransaction on the data manager.
                    _lighthouseProject.DataManager.BeginTransaction();
                    if (addNewSegment)
                    {
                        string filterName;
                        var chosenCategory = _respondentWeightingView.ChosenCategory;
                        var categories = chosenCategory.ValueLabels;

                        // For each category of the segment, a unique filter name is reserved from
                        // the category key, the category is renamed to that name, and a filter
                        // "column = value" labelled with the matching chosen-category label is
                        // added. Example: category 0 paired with value 2 on column c gives the
                        // filter expression "c = 2". Categories and ValueLabels are paired by
                        // index, so both lists need the same order and at least as many labels as
                        // categories.
                        for (var i = 0; i < weightingSegmentVariable.Categories.Count; i++)
                        {
                            _lighthouseProject.NameManager.AddUnique(weightingSegmentVariable.Categories[i].Key,
                                NameType.Filter, out _, out filterName, true);
                            weightingSegmentVariable.Categories[i] =
                                new KeyValuePair<string, ValueType>(filterName,
                                    weightingSegmentVariable.Categories[i].Value);
                            filterManager.Add(new Filter(filterName,
                                $"{chosenCategory.Column.ColumnName} = {categories[i].Value}",
                                categories[i].Label));
                        }

                        // The async call is blocked on with GetAwaiter().GetResult(), so Save
                        // returns only after the segment is added.
                        _lighthouseProject.DataManager.AddSegmentVariableAsync(weightingSegmentVariable, null).GetAwaiter().GetResult();
                    }
                    else
                    {
                        _lighthouseProject.DataManager.UpdateSegmentVariableAsync(segment, weightingSegmentVariable, null).GetAwaiter().GetResult();
                    }

                    // Committed before the error check, so a data manager error is reported only
                    // after the commit, and Save then returns without stopping the dialog.
                    _lighthouseProject.DataManager.CommitTransaction();

                    if (_lighthouseProject.DataManager.HasError)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present(
                            _lighthouseProject.DataManager.LastError, "Lighthouse Studio",
                            UserInteractionOption.OK,
                            UserInteractionIcon.Error);
                    }
                }
            };
            // Clears only the view's weight field; segment and filter changes already saved to the
            // project remain.
            node.Reset = () => { _respondentWeightingView.WeightField = null; };

            node.NavigationUpdate?.Invoke(node);
        }

        /// <summary>
        /// Tasks page, built for every analysis type. A checked item means the task is included;
        /// the model stores the unchecked names in TasksNotIncluded.
        /// </summary>
        private void AddTaskFilterNode()
        {
            _taskFilterView = new ListView { CheckBoxes = true };
            _taskFilterView.Columns.AddRange([new ColumnHeader { Text = "CBC Tasks", Width = 480 }]);
            _taskFilterView.Dock = DockStyle.Fill;
            _taskFilterView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            _taskFilterView.HideSelection = false;
            _taskFilterView.Location = new Point(0, 0);
            _taskFilterView.Name = "lvTaskFilter";
            _taskFilterView.Size = new Size(514, 480);
            _taskFilterView.TabIndex = 0;
            _taskFilterView.UseCompatibleStateImageBehavior = false;
            _taskFilterView.View = View.Details;

            // Exclusions are matched case-insensitively, so a stored name that differs only in
            // case still unchecks its task.
            var selectedTasks =
                new HashSet<string>(_analysisModel.TasksNotIncluded, StringComparer.OrdinalIgnoreCase);

            // Lists CBC questions whose name starts with the exercise name plus "_", in
            // QuestionManager order, and checks every one that is not excluded.
            _taskFilterView.Items.AddRange(_lighthouseProject.QuestionManager.Where(q =>
                    q.QuestionType.IsCbc() && q.Name.StartsWith(_exercise.Name + "_")).Select(q =>
                    new ListViewItem
                        { Name = q.Name, Text = q.Name, Checked = !selectedTasks.Contains(q.Name) })
                .ToArray());

            var multiPanelPage = new MultiPanelPage();
            multiPanelPage.Controls.Add(_taskFilterView);
            _multiPanel.Controls.Add(multiPanelPage);

            var node = _navigationTreeView.AddNode("Tasks", "Tasks", GetHelpId(), multiPanelPage);
            // Counts checked tasks by the "_Random" or "_Fixed" marker in their text. "All"
            // appears only when every listed item is checked and carries a marker. Example: 10
            // random and 2 fixed tasks with 8 random and both fixed checked gives "8 Random - 2
            // Fixed". A checked item with neither marker is not counted, so if only such items are
            // checked the status is "None".
            node.NavigationUpdate = n =>
            {
                var countRandom = 0;
                var countFixed = 0;
                foreach (var item in _taskFilterView.Items.Cast<ListViewItem>())
                {
                    if (item.Checked)
                    {
                        if (item.Text.Contains("_Random"))
                        {
                            countRandom++;
                        }
                        else if (item.Text.Contains("_Fixed"))
                        {
                            countFixed++;
                        }
                    }
                }

                if (countFixed + countRandom == _taskFilterView.Items.Count)
                {
                    n.Status = "All";
                    return;
                }

                if (countRandom == 0 && countFixed == 0)
                {
                    n.Status = "None";
                    return;
                }

                n.Status = "";
                var delimiter = "";
                if (countRandom > 0)
                {
                    n.Status = n.Status + countRandom + " Random";
                    delimiter = " - ";
                }

                if (countFixed > 0)
                {
                    n.Status = n.Status + delimiter + countFixed + " Fixed";
                }
            };
            // At least one checked task is required, whatever the marker.
            node.Verify = () =>
            {
                if (_taskFilterView.CheckedItems.Count == 0)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("At least one task must be included.",
                        "Lighthouse Studio",
                        UserInteractionOption.OK, UserInteractionIcon.Warning);
                    return false;
                }

                return true;
            };
            node.Save = () =>
            {
                // Stores the names of unchecked items, the inverse of the check state built above.
                _analysisModel.TasksNotIncluded = _taskFilterView.Items.Cast<ListViewItem>().Where(l => !l.Checked)
                    .Select(l => l.Name).ToList();
            };
            // Reset checks only tasks whose text contains "_Random", so fixed tasks become
            // excluded.
            node.Reset = () =>
            {
                foreach (var item in _taskFilterView.Items.Cast<ListViewItem>())
                {
                    item.Checked = item.Text.Contains("_Random");
                }
            };

            node.NavigationUpdate?.Invoke(node);
        }

        /// <summary>
        /// Attribute Coding page for every type except counts. The view works on the model's
        /// AttributeModel, and the node has no Save callback.
        /// </summary>
        private void AddAttributeModelNode()
        {
            _attributeModelView = new AttributeModelView { Dock = DockStyle.Fill };

            // When no coding methods are stored, each attribute index gets PartWorth. This writes
            // into the model after the IsDirty snapshot was taken.
            if (!_analysisModel.AttributeModel.AttributeCodingMethods.Any())
            {
                for (var i = 0; i < _analysisModel.AttributeModel.Count; i++)
                {
                    _analysisModel.AttributeModel.AttributeCodingMethods[i] = AttributeCodingMethod.PartWorth;
                }
            }

            // Only PartWorth, Linear and Excluded are offered in the view; the two null arguments
            // leave those options unset.
            _attributeModelView.Initialize(_analysisModel.AttributeModel, new[]
                {
                    AttributeCodingMethod.PartWorth,
                    AttributeCodingMethod.Linear,
                    AttributeCodingMethod.Excluded
                }, []
                , null,
                null);
            _attributeModelView.AllowAttributeLabelEditing = false;
            _attributeModelView.AllowLevelLabelEditing = false;
            _attributeModelView.ShowRankOrders = false;
            // Interactions are hidden for interaction search, and the status then always reads
            // "Main-Effects".
            _attributeModelView.ShowInteractions = _analysisModel.AnalysisType != AnalysisType.CbcInteractionSearch;


            var multiPanelPage = new MultiPanelPage();
            multiPanelPage.Controls.Add(_attributeModelView);
            _multiPanel.Controls.Add(multiPanelPage);

            var node = _navigationTreeView.AddNode("Attribute Coding", "Attribute Coding", GetHelpId(), multiPanelPage);
            node.NavigationUpdate = n =>
            {
                var am = _analysisModel.AttributeModel;
                // The status is "Custom" when any attribute is not part-worth or any rank order is
                // not None, with the interaction summary added, for example "Custom, 2
                // Interactions".
                node.Status = am.AttributeCodingMethods.Any(a => a.Value != AttributeCodingMethod.PartWorth) ||
                              am.Any(a => a.RankOrder != AttributeRankOrder.None)
                    ? "Custom"
                    : "Part-Worth";

                // Example: two interactions with interactions shown give "Part-Worth, 2
                // Interactions"; one gives "1 Interaction".
                n.Status += ", " + ((am.Interactions.Count == 0) || !_attributeModelView.ShowInteractions
                    ? "Main-Effects"
                    : am.Interactions.Count + " Interaction" + (am.Interactions.Count > 1 ? "s" : ""));
            };

            // Gathers every problem into one list before reporting, so all warnings appear
            // together, but only the first error is shown and it blocks leaving the page.
            node.Verify = () =>
            {
                var errors = new ErrorQueryResultList();

                if (_analysisModel.AttributeModel.Count > 0)
                {
                    for (var i = 0; i < _analysisModel.AttributeModel.Count; i++)
                    {
                        var attribute = _analysisModel.AttributeModel[i];
                        // The methods in the empty case group need no checks here; Excluded,
                        // UserSpecified, Piecewise and LogLinear attributes pass as they are.
                        switch (_analysisModel.AttributeModel.AttributeCodingMethods[i])
                        {
                            case AttributeCodingMethod.Excluded:
                            case AttributeCodingMethod.UserSpecified:
                            case AttributeCodingMethod.Piecewise:
                            case AttributeCodingMethod.LogLinear:
                                break;
                            case AttributeCodingMethod.PartWorth:
                            {
                                // Part-worth coding needs at least two levels and no blank level
                                // label; the inner loop reports only the first blank label it
                                // finds and then stops.
                                if (attribute.Count < 2)
                                {
                                    errors.Add(ErrorQueryResultType.Error,
                                        "Error: '" + attribute.Label +
                                        "' [Part Worth] requires at least two levels to be defined.");
                                }

                                for (var j = 0; j < attribute.Count; ++j)
                                {
                                    if (!string.IsNullOrEmpty(attribute[j].Label))
                                    {
                                        continue;
                                    }

                                    errors.Add(ErrorQueryResultType.Error,
                                        "Error: '" + attribute.Label + "' [Part Worth], level " + attribute.Label +
                                        " has a blank level label.");
                                    break;
                                }

                                break;
                            }
                            case AttributeCodingMethod.Linear:
                            {
                                // Linear coding needs at least two levels; the level-value check
                                // runs only when that holds, so each attribute gives at most one
                                // Linear error.
                                if (attribute.Count < 2)
                                {
                                    errors.Add(ErrorQueryResultType.Error,
                                        "Error: '" + attribute.Label +
                                        "' [Linear] requires at least two levels to be defined.");
                                }
                                else
                                {
                                    if (!attribute.AreLevelValuesInitialized())
                                    {
                                        errors.Add(ErrorQueryResultType.Error,
                                            "Error: '" + attribute.Label +
                                            "' [Linear] requires the level values to be defined.");
                                    }
                                }

                                break;
                            }
                        }
                    }

                    // Runs only when at least one attribute exists; excluding every attribute is
                    // an error.
                    if (_analysisModel.AttributeModel.AttributeCodingMethods.All(a =>
                            a.Value == AttributeCodingMethod.Excluded))
                    {
                        errors.Add(ErrorQueryResultType.Error, "Error: All attributes cannot be marked as excluded.");
                    }
                }
                else
                {
                    errors.Add(ErrorQueryResultType.Error, "Error: There are no defined attributes.");
                }

                // Interaction problems are warnings only: an attribute index out of range or an
                // excluded attribute is reported, and the page can still be left.
                for (var i = 0; i < _analysisModel.AttributeModel.Interactions.Count; i++)
                {
                    var interaction = _analysisModel.AttributeModel.Interactions[i];

                    // Interaction indices are zero-based attribute positions, and the message
                    // numbers interactions from 1.
                    if (interaction.Attribute1 < 0 || interaction.Attribute1 >= _analysisModel.AttributeModel.Count ||
                        interaction.Attribute2 < 0 || interaction.Attribute2 >= _analysisModel.AttributeModel.Count)
                    {
                        errors.Add(ErrorQueryResultType.Warning,
                            $"Warning: Ignoring interaction #{i + 1} because one of the  attributes does not exist.");
                    }
                    else if (_analysisModel.AttributeModel.AttributeCodingMethods[interaction.Attribute1] ==
                             AttributeCodingMethod.Excluded)
                    {
                        errors.Add(ErrorQueryResultType.Warning,
                            $"Warning: Ignoring interaction #{i + 1} because one of the attributes is excluded.");
                    }
                    else if (_analysisModel.AttributeModel.AttributeCodingMethods[interaction.Attribute2] ==
                             AttributeCodingMethod.Excluded)
                    {
                        errors.Add(ErrorQueryResultType.Warning,
                            $"Warning: Ignoring interaction #{i + 1} because one of the attributes is excluded.");
                    }
                }

                // Display any warnings or errors in the model.
                if (!ReportAnyErrors(errors))
                {
                    return false;
                }

                // Verify the constraints.
                if (_analysisModel.AnalysisType != AnalysisType.CbcInteractionSearch && !((NavigationTreeNode)_navigationTreeView.Nodes
                        .Find("Constraints", false)[0])
                        .Verify())
                {
                    return false;
                }

                return true;
            };

            node.Reset = () =>
            {
                // Reloads the exercise by the model's ExerciseId and rebuilds the attribute
                // information from it, discarding the coding choices made on this page.
                var exercise = _lighthouseProject.CbcManager.ExerciseById(_analysisModel.ExerciseId);
                _analysisModel.InitializeAttributeInfo(exercise);
                // Reinitialized with a no-op callback where the first setup passed null; rank
                // orders are hidden again after initialization.
                _attributeModelView.Initialize(_analysisModel.AttributeModel, new[]
                    {
                        AttributeCodingMethod.PartWorth,
                        AttributeCodingMethod.Linear,
                        AttributeCodingMethod.Excluded
                    }, []
                    , (_, _) => { },
                    null);
                _attributeModelView.ShowRankOrders = false;
            };

            node.NavigationUpdate?.Invoke(node);
        }

        /// <summary>
        ///     Handles the CheckedChanged event of the chkUseConstraints control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void _useConstraints_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the view's enabled state in step with the checkbox and refreshes the
            // Constraints node status. The node has to exist when this runs, which is why the
            // handler is attached after AddNode.
            _constraintView.Enabled = _useConstraints.Checked;
            _constraintView_UpdateNodeStatus((NavigationTreeNode)_navigationTreeView.Nodes
                .Find("Constraints", false)[0]);
        }

        /// <summary>
        ///     Instantiates the constraints tab.
        /// </summary>
        private void AddConstraintsNode()
        {
            // Instantiate the constraints checkbox.
            _useConstraints = new CheckBox
            {
                Text = "Use Constraints",
                Name = "chkUseConstraints",
                Dock = DockStyle.Top
            };

            // Docked at the bottom so it sits under the constraint grid when it is added for
            // latent class.
            _useScaleConstraints = new CheckBox
            {
                Text = "Constrain groups to a common scale",
                Name = "chkUseScaleConstraints",
                Dock = DockStyle.Bottom
            };

            // The top padding leaves room for the top-docked Use Constraints checkbox, whose
            // default height is read here.
            _constraintView = new ConstraintView
            {
                Padding = new Padding(0, _useConstraints.Height + 5, 0, 0), Dock = DockStyle.Fill
            };

            // Only latent class stores a scale-constraint flag; for other types the checkbox stays
            // unchecked.
            if (_analysisModel.AnalysisType == AnalysisType.CbcLatentClass)
            {
                _useScaleConstraints.Checked = _analysisModel.LatentClassSettings.UseScaleConstraints;
            }

            // The view gets the model's own Constraints object, so Save only has to store the
            // enabled flag and the scale flag.
            _constraintView.Initialize(_analysisModel.AttributeModel, _analysisModel.Constraints);
            var multiPanelPage = new MultiPanelPage();
            multiPanelPage.Controls.Add(_useConstraints);
            multiPanelPage.Controls.Add(_constraintView);

            // Latent class constraints have both useConstraints and useScaleConstraints
            if (_analysisModel.AnalysisType == AnalysisType.CbcLatentClass)
            {
                multiPanelPage.Controls.Add(_useScaleConstraints);
            }

            _multiPanel.Controls.Add(multiPanelPage);

            // Keyed "Constraints", the key that the checkbox handler and the Attribute Coding
            // Verify callback look up.
            var node = _navigationTreeView.AddNode("Constraints", "Constraints", GetHelpId(), multiPanelPage);
            node.NavigationUpdate = _constraintView_UpdateNodeStatus;
            // Added with += unlike the other pages, so this handler is combined with any Verify
            // delegate the node already holds.
            node.Verify += _constraintView_OnVerifyNode;
            node.Save = _constraintView_OnSaveNode;
            node.Reset = _constraintView_OnResetNode;

            // Order: the handler is attached first, then the saved Enabled flag is applied, then
            // the handler is called directly. Setting Checked to its current value raises no
            // event, so the direct call makes sure the view's enabled state and the status are set
            // either way.
            _useConstraints.CheckedChanged += _useConstraints_CheckedChanged;
            _useConstraints.Checked = _analysisModel.Constraints.Enabled;
            _useConstraints_CheckedChanged(_useConstraints, EventArgs.Empty);
        }

        /// <summary>
        ///     Handles the VerifyNode event of the Constraints control.
        /// </summary>
        private bool _constraintView_OnVerifyNode()
        {
            // With constraints turned off nothing is checked and the page always passes.
            if (_useConstraints.Checked)
            {
                // See if the model has any errors or problems
                if (!VerifyErrorQueries(_analysisModel.Constraints,
                        new Dictionary<string, object> { ["AttributeTable"] = _analysisModel.AttributeModel }))
                {
                    return false;
                }

                // constraint_OnVerify shows its message and throws OperationCanceledException,
                // which ends the loop at the first incompatible constraint and makes Verify return
                // false.
                try
                {
                    // Make sure coding methods correctly match the supported constraint types
                    for (var constraintIndex = 0; constraintIndex < _analysisModel.Constraints.ConstraintCount; ++constraintIndex)
                    {
                        var constraintType = _analysisModel.Constraints.GetConstraintType(constraintIndex);
                        switch (constraintType)
                        {
                            // Level constraints need part-worth coding. An attribute index past
                            // the end of the attribute model is skipped here rather than reported.
                            case CbcConstraintType.Level:
                            {
                                _analysisModel.Constraints.GetLevelConstraint(constraintIndex, out var attributeIndex,
                                    out _, out _);
                                if (attributeIndex >= _analysisModel.AttributeModel.Count ||
                                    _analysisModel.AttributeModel.AttributeCodingMethods[attributeIndex] ==
                                    AttributeCodingMethod.PartWorth)
                                {
                                    break;
                                }

                                constraint_OnVerify(constraintIndex, attributeIndex,
                                    AttributeCodingMethod.PartWorth);
                                break;
                            }
                            // Linear-zero constraints need linear coding, with the same skip for
                            // an index past the end.
                            case CbcConstraintType.LinearZero:
                            {
                                _analysisModel.Constraints.GetLinearZeroConstraint(constraintIndex, out var attributeIndex,
                                    out _);
                                if (attributeIndex >= _analysisModel.AttributeModel.Count
                                    || _analysisModel.AttributeModel.AttributeCodingMethods[attributeIndex] ==
                                    AttributeCodingMethod.Linear)
                                {
                                    break;
                                }

                                constraint_OnVerify(constraintIndex, attributeIndex, AttributeCodingMethod.Linear);
                                break;
                            }
                            // Two-linears constraints need both attributes coded linear; the test
                            // attribute is checked before the base attribute, so only the first
                            // mismatch is reported.
                            case CbcConstraintType.TwoLinears:
                            {
                                _analysisModel.Constraints.GetTwoLinearsConstraint(constraintIndex,
                                    out var attributeIndexTest,
                                    out _, out var attributeIndexBase);
                                if (attributeIndexTest < _analysisModel.AttributeModel.Count
                                    && _analysisModel.AttributeModel.AttributeCodingMethods[attributeIndexTest] !=
                                    AttributeCodingMethod.Linear)
                                {
                                    constraint_OnVerify(constraintIndex, attributeIndexTest,
                                        AttributeCodingMethod.Linear);
                                }

                                if (attributeIndexBase < _analysisModel.AttributeModel.Count
                                    && _analysisModel.AttributeModel.AttributeCodingMethods[attributeIndexBase] !=
                                    AttributeCodingMethod.Linear)
                                {
                                    constraint_OnVerify(constraintIndex, attributeIndexBase,
                                        AttributeCodingMethod.Linear);
                                }

                                break;
                            }
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Names the constraint by 1-based number. Example: a level constraint at index 2 on an
        /// attribute coded Linear gives "Constraint 3 is not compatible…", followed by the
        /// part-worth description. It always throws, so it never returns normally.
        /// </summary>
        private void constraint_OnVerify(int constraintIndex, int attributeIndex,
            AttributeCodingMethod attributeCodingMethod)
        {
            var attributeLabel = _analysisModel.AttributeModel[attributeIndex].Label;
            LighthouseApplicationSingleton.Instance.DialogService.Present(
                $"Constraint {constraintIndex + 1} is not compatible with the coding method for '{attributeLabel}'. The coding method is expected to be {attributeCodingMethod.ToDescription()}.",
                "Lighthouse Studio",
                UserInteractionOption.OK, UserInteractionIcon.Warning);
            throw new OperationCanceledException();
        }

        private void _constraintView_UpdateNodeStatus(NavigationTreeNode node)
        {
            // && binds tighter than ||: "Modified" when latent class has scale constraints
            // checked, or when constraints are checked and at least one is defined. Checked
            // constraints with an empty list still read "Default".
            node.Status = _analysisModel.AnalysisType == AnalysisType.CbcLatentClass && _useScaleConstraints.Checked ||
                          _useConstraints.Checked && _analysisModel.Constraints.ConstraintCount > 0
                ? "Modified"
                : "Default";
        }

        private void _constraintView_OnSaveNode()
        {
            // Only the flags are saved here; the constraint definitions are already in
            // _analysisModel.Constraints, which the view was given.
            _analysisModel.Constraints.Enabled = _useConstraints.Checked;
            if (_analysisModel.AnalysisType == AnalysisType.CbcLatentClass)
            {
                // For latent class the scale flag is written through the setting's Value property.
                _analysisModel.LatentClassSettings.UseScaleConstraints.Value = _useScaleConstraints.Checked;
            }
        }

        private void _constraintView_OnResetNode()
        {
            // Reinitializes the view from the model's current constraints, so the defined
            // constraints are kept. Only the checkboxes return to unchecked, and unchecking Use
            // Constraints raises the handler that disables the view.
            _constraintView.Initialize(_analysisModel.AttributeModel, _analysisModel.Constraints);
            if (_analysisModel.AnalysisType == AnalysisType.CbcLatentClass)
            {
                _useScaleConstraints.Checked = false;
            }

            _useConstraints.Checked = false;
        }

        /// <summary>
        /// Banners page for counts. The view works on the model's CountsSettings, so the node has
        /// no Save callback and the status reads the model directly.
        /// </summary>
        private void AddCountsSettingsNode()
        {
            _countsSettingsView = new CbcCountsSettingsView { Dock = DockStyle.Fill };
            _countsSettingsView.Initialize(_analysisModel.CountsSettings);
            // The best-worst options are offered only for best-worst exercises.
            _countsSettingsView.BestWorstEnabled =
                _exercise.ResponseType == CbcChoiceTaskResponseType.BestWorst;

            var multiPanelPage = new MultiPanelPage();
            multiPanelPage.Controls.Add(_countsSettingsView);
            _multiPanel.Controls.Add(multiPanelPage);

            var node = _navigationTreeView.AddNode("Banners", "Banners", "cbc-counts-settings", multiPanelPage);
            node.NavigationUpdate = treeNode =>
            {
                // Default banners mean main effects and two-way levels are set and three-way is
                // not, and for best-worst exercises the Minmax task type is kept.
                if (!_analysisModel.CountsSettings.LevelsOfAnalysis.Contains((int)CbcCountsAnalyzer.ReportType.MAIN_EFFECTS) ||
                    !_analysisModel.CountsSettings.LevelsOfAnalysis.Contains((int)CbcCountsAnalyzer.ReportType.TWO_WAY) ||
                    _analysisModel.CountsSettings.LevelsOfAnalysis.Contains((int)CbcCountsAnalyzer.ReportType.THREE_WAY) ||
                    _exercise.ResponseType == CbcChoiceTaskResponseType.BestWorst &&
                    _analysisModel.CountsSettings.BestWorstTaskType != CbcBestWorstBuildOptions.BestAndWorst)
                {
                    treeNode.Status = "Modified";
                }
                else
                {
                    treeNode.Status = "Default";
                }
            };
            // Restores levels of analysis 1 and 2 and precision 3, and for best-worst exercises
            // the best-and-worst task type, then reinitializes the view from the reset settings.
            node.Reset = () =>
            {
                _analysisModel.CountsSettings.LevelsOfAnalysis.Clear();
                _analysisModel.CountsSettings.LevelsOfAnalysis.Add(1);
                _analysisModel.CountsSettings.LevelsOfAnalysis.Add(2);
                _analysisModel.CountsSettings.Precision = 3;
                if (_exercise.ResponseType == CbcChoiceTaskResponseType.BestWorst)
                {
                    _analysisModel.CountsSettings.BestWorstTaskType = CbcBestWorstBuildOptions.BestAndWorst;
                }

                _countsSettingsView.Initialize(_analysisModel.CountsSettings);
            };

            node.NavigationUpdate?.Invoke(node);
        }

        /// <summary>
        /// Advanced counts page, sharing the CountsSettings object with the Banners page.
        /// </summary>
        private void AddCountsAdvancedSettingsNode()
        {
            _countsAdvancedSettingsView = new CbcCountsAdvancedSettingsView { Dock = DockStyle.Fill };
            _countsAdvancedSettingsView.Initialize(_analysisModel.CountsSettings, _lighthouseProject,
                _dataInfoDictionary);

            var multiPanelPage = new MultiPanelPage();
            multiPanelPage.Controls.Add(_countsAdvancedSettingsView);
            _multiPanel.Controls.Add(multiPanelPage);

            var node = _navigationTreeView.AddNode("Advanced", "Advanced", "cbc-counts-settings", multiPanelPage);
            node.NavigationUpdate = treeNode =>
            {
                // Example: 0 banners give "No Banners", 1 gives "1 Banner" and 3 give "3 Banners".
                treeNode.Status = _analysisModel.CountsSettings.Banners.Count switch
                {
                    0 => "No Banners",
                    1 => "1 Banner",
                    _ => _analysisModel.CountsSettings.Banners.Count + " Banners"
                };
            };
            node.Verify = () =>
            {
                // The levels of analysis are chosen on the Banners page but checked when this
                // Advanced page is verified.
                if (_analysisModel.CountsSettings.LevelsOfAnalysis.Count() == 0)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        "Please select at least one level of analysis.", "Lighthouse Studio",
                        UserInteractionOption.OK, UserInteractionIcon.Warning);
                    return false;
                }

                return true;
            };
            node.Reset = () =>
            {
                // Clears only the banners; levels of analysis and precision are reset from the
                // Banners page.
                _analysisModel.CountsSettings.Banners.Clear();
                _countsAdvancedSettingsView.Initialize(_analysisModel.CountsSettings, _lighthouseProject,
                    _dataInfoDictionary);
            };

            node.NavigationUpdate?.Invoke(node);
        }

        /// <summary>
        /// HB estimation page. The view works on the model's HbSettings, and validation uses the
        /// settings' own error queries.
        /// </summary>
        private void AddHbSettingsNode()
        {
            _hbEstimationSettingsView = new CbcHbSettingsView { Dock = DockStyle.Fill, AutoScroll = true };
            _hbEstimationSettingsView.Initialize(_analysisModel.HbSettings);
            _hbEstimationSettingsView.BestWorstEnabled =
                _exercise.ResponseType == CbcChoiceTaskResponseType.BestWorst;
            // Task weights are offered only for per-concept response exercises.
            _hbEstimationSettingsView.TaskWeightEnabled =
                _exercise.ResponseType == CbcChoiceTaskResponseType.PerConcept;

            var multiPanelPage = new MultiPanelPage();
            multiPanelPage.Controls.Add(_hbEstimationSettingsView);
            _multiPanel.Controls.Add(multiPanelPage);

            var node = _navigationTreeView.AddNode("Estimation Settings", "Estimation Settings",
                "cbc-hb-estimation-settings", multiPanelPage);
            node.NavigationUpdate = _ =>
            {
                node.Status = _analysisModel.HbSettings.IsEstimationDefault() ? "Default" : "Modified";
            };
            node.Verify = () => VerifyErrorQueries(_analysisModel.HbSettings);
            node.Reset = () =>
            {
                _analysisModel.HbSettings.ResetEstimationToDefault();
                // Recreated after the reset so the helper uses the AlphaMatrixInfo that is current
                // after ResetEstimationToDefault.
                _hbCovariateHelper =
                    new HBCovariateHelper(_analysisModel.HbSettings.PopulationModelSettings.AlphaMatrixInfo,
                        _lighthouseProject);
                _hbEstimationSettingsView.Initialize(_analysisModel.HbSettings);
            };

            node.NavigationUpdate?.Invoke(node);
        }

        /// <summary>
        /// HB Advanced page for covariates, the prior alpha and the prior covariance matrix; the
        /// view can call back to refresh the covariate list from the project data.
        /// </summary>
        private void AddHbAdvancedSettingsNode()
        {
            _hbCovariatesSettingsView = new HbCovariatesSettingsView { Dock = DockStyle.Fill };
            _hbCovariatesSettingsView.Initialize(_analysisModel.HbSettings,
                () => _hbCovariateHelper.RefreshCovariates(_dataColumns, _dataInfoDictionary));

            // Each section starts closed unless the saved alpha matrix type or the prior
            // covariance flag says it is in use.
            _hbCovariatesSettingsView.CovariatesClosed = _analysisModel.HbSettings.PopulationModelSettings
                .AlphaMatrixInfo.XmlType != Desktop.Data.AlphaMatrixInfo.AlphaMatrixType.Covariates;
            _hbCovariatesSettingsView.PriorAlphaClosed = _analysisModel.HbSettings.PopulationModelSettings
                .AlphaMatrixInfo.XmlType != Desktop.Data.AlphaMatrixInfo.AlphaMatrixType.CustomPrior;
            _hbCovariatesSettingsView.PriorCovMatrixClosed =
                !_analysisModel.HbSettings.PopulationModelSettings.PriorCovarianceMatrixInfo.Enabled;

            // When the alpha matrix lists no covariates, they are refreshed once from the data
            // columns as the page is built.
            if (_analysisModel.HbSettings.PopulationModelSettings.AlphaMatrixInfo.XmlCovariates.Length == 0)
            {
                _hbCovariateHelper.RefreshCovariates(_dataColumns, _dataInfoDictionary);
            }

            var multiPanelPage = new MultiPanelPage();
            multiPanelPage.Controls.Add(_hbCovariatesSettingsView);
            _multiPanel.Controls.Add(multiPanelPage);

            var node = _navigationTreeView.AddNode("Advanced", "Advanced", "cbc-hb-advanced-settings",
                multiPanelPage);
            node.NavigationUpdate = _ =>
            {
                node.Status = _hbCovariatesSettingsView.IsModified() ? "Modified" : "Default";
            };
            node.Verify = () => VerifyErrorQueries(_analysisModel.HbSettings.PopulationModelSettings);
            // Order: defaults are restored, a helper is built for the new AlphaMatrixInfo, the
            // prior covariance matrix is disabled, the view is reinitialized, covariates are
            // refreshed if none remain, and only then is the display redrawn.
            node.Reset = () =>
            {
                _analysisModel.HbSettings.PopulationModelSettings.ResetDefaults();
                _hbCovariateHelper =
                    new HBCovariateHelper(_analysisModel.HbSettings.PopulationModelSettings.AlphaMatrixInfo,
                        _lighthouseProject);
                _analysisModel.HbSettings.PopulationModelSettings.PriorCovarianceMatrixInfo.Enabled = false;
                _hbCovariatesSettingsView.Initialize(_analysisModel.HbSettings,
                    () => _hbCovariateHelper.RefreshCovariates(_dataColumns, _dataInfoDictionary));

                if (_analysisModel.HbSettings.PopulationModelSettings.AlphaMatrixInfo.XmlCovariates.Length == 0)
                {
                    _hbCovariateHelper.RefreshCovariates(_dataColumns, _dataInfoDictionary);
                }

                _hbCovariatesSettingsView.RefreshDisplay();
            };
            node.NavigationUpdate?.Invoke(node);
        }

        /// <summary>
        /// Search Settings page for interaction search. The view holds the confidence interval and
        /// the .hbu file path until Save copies them into the model.
        /// </summary>
        private void AddInteractionSearchSettingsNode()
        {
            _interactionSearchSettingsView = new InteractionSearchSettingsView
            {
                HbuFile = _analysisModel.InteractionSearchHbuFile,
                ConfidenceInterval = _analysisModel.InteractionSearchConfidenceInterval,
                Dock = DockStyle.Fill
            };

            var multiPanelPage = new MultiPanelPage { Dock = DockStyle.Fill };
            multiPanelPage.Controls.Add(_interactionSearchSettingsView);
            _multiPanel.Controls.Add(multiPanelPage);

            var node = _navigationTreeView.AddNode("Search Settings", "Search Settings", GetHelpId(),
                multiPanelPage);
            node.NavigationUpdate = _ =>
            {
                // "Default" means exactly 0.05, compared as a double, and no .hbu file.
                node.Status = _interactionSearchSettingsView.ConfidenceInterval == 0.05 &&
                              string.IsNullOrEmpty(_interactionSearchSettingsView.HbuFile)
                    ? "Default"
                    : "Modified";
            };
            // An empty path passes. Otherwise only the ".hbu" extension is accepted, compared
            // after ToLower so ".HBU" also passes. Any exception in the check has its message
            // shown, and the page stays open.
            node.Verify += () =>
            {
                if (!string.IsNullOrEmpty(_interactionSearchSettingsView.HbuFile))
                {
                    try
                    {
                        if (Path.GetExtension(_interactionSearchSettingsView.HbuFile).ToLower() != ".hbu")
                        {
                            throw new Exception(
                                "Only .hbu files are allowed for individual-level utility files.");
                        }
                    }
                    catch (Exception ex)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Lighthouse Studio",
                            UserInteractionOption.OK, UserInteractionIcon.Warning);
                        return false;
                    }
                }

                return true;
            };
            // Resets the view only; the model changes on Save.
            node.Reset = () =>
            {
                _interactionSearchSettingsView.ConfidenceInterval = 0.05;
                _interactionSearchSettingsView.HbuFile = string.Empty;
            };
            node.Save = () =>
            {
                _analysisModel.InteractionSearchConfidenceInterval = _interactionSearchSettingsView.ConfidenceInterval;
                _analysisModel.InteractionSearchHbuFile = _interactionSearchSettingsView.HbuFile;
            };
            node.NavigationUpdate?.Invoke(node);
        }


        /// <summary>
        /// Latent class estimation page. The view works on the model's LatentClassSettings, and
        /// validation uses the settings' error queries.
        /// </summary>
        private void AddLatentClassSettingsNode()
        {
            _latentClassSettingsView = new CbcLatentClassSettingsView { Dock = DockStyle.Fill };
            _latentClassSettingsView.Initialize(_analysisModel.LatentClassSettings);

            var multiPanelPage = new MultiPanelPage();
            multiPanelPage.Controls.Add(_latentClassSettingsView);
            _multiPanel.Controls.Add(multiPanelPage);

            var node = _navigationTreeView.AddNode("Estimation Settings", "Estimation Settings",
                "cbc-latent-class-settings", multiPanelPage);
            node.NavigationUpdate = _ =>
            {
                node.Status = _analysisModel.LatentClassSettings.IsDefault() ? "Default" : "Modified";
            };
            node.Verify = () => VerifyErrorQueries(_analysisModel.LatentClassSettings);
            // Resets the estimation values in the model first, then reinitializes the view so it
            // shows them.
            node.Reset = () =>
            {
                _analysisModel.LatentClassSettings.ResetToDefault();
                _latentClassSettingsView.Initialize(_analysisModel.LatentClassSettings);
            };

            node.NavigationUpdate?.Invoke(node);
        }

        /// <summary>
        /// Latent class Advanced page. It shares the LatentClassSettings object with the estimation
        /// page, and its status looks only at the advanced values.
        /// </summary>
        private void AddLatentClassAdvancedSettingsNode()
        {
            _latentClassAdvancedSettingsView = new CbcLatentClassAdvancedSettingsView { Dock = DockStyle.Fill };
            _latentClassAdvancedSettingsView.Initialize(_analysisModel.LatentClassSettings);
            _latentClassAdvancedSettingsView.BestWorstEnabled =
                _exercise.ResponseType == CbcChoiceTaskResponseType.BestWorst;
            _latentClassAdvancedSettingsView.TaskWeightEnabled =
                _exercise.ResponseType == CbcChoiceTaskResponseType.PerConcept;

            var multiPanelPage = new MultiPanelPage();
            multiPanelPage.Controls.Add(_latentClassAdvancedSettingsView);
            _multiPanel.Controls.Add(multiPanelPage);

            var node = _navigationTreeView.AddNode("Advanced", "Advanced", "cbc-latent-class-settings",
                multiPanelPage);
            node.NavigationUpdate = _ =>
            {
                node.Status = _analysisModel.LatentClassSettings.IsAdvancedDefault() ? "Default" : "Modified";
            };
            // Verifies the whole LatentClassSettings object, the same call the estimation page
            // makes, so a problem can block either page.
            node.Verify = () => VerifyErrorQueries(_analysisModel.LatentClassSettings);
            node.Reset = () =>
            {
                // Resets only the advanced values and leaves the estimation values on the other
                // page unchanged.
                _analysisModel.LatentClassSettings.ResetAdvancedToDefault();

                _latentClassAdvancedSettingsView.Initialize(_analysisModel.LatentClassSettings);
            };

            node.NavigationUpdate?.Invoke(node);
        }

        /// <summary>
        /// Logit Advanced page. The view is anchored with a minimum size rather than docked to
        /// fill, and the best-worst flag is passed to Initialize.
        /// </summary>
        private void AddLogitSettingsNode()
        {
            _logitSettingsView = new CbcLogitSettingsView
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Left, MinimumSize = new Size(200, 500)
            };
            _logitSettingsView.Initialize(_analysisModel.LogitSettings,
                _exercise.ResponseType == CbcChoiceTaskResponseType.BestWorst);
            _logitSettingsView.Refresh();

            var multiPanelPage = new MultiPanelPage();
            multiPanelPage.Controls.Add(_logitSettingsView);
            _multiPanel.Controls.Add(multiPanelPage);

            var node = _navigationTreeView.AddNode("Advanced", "Advanced", "cbc-logit-settings", multiPanelPage);
            node.NavigationUpdate = _ => { node.Status = _analysisModel.LogitSettings.IsDefault() ? "Default" : "Modified"; };
            node.Verify = () => VerifyErrorQueries(_analysisModel.LogitSettings);
            node.Reset = () =>
            {
                // Reset assigns a new CbcLatentClassSettings object to LogitSettings, so the view
                // has to be reinitialized with that new object instead of the old one.
                _analysisModel.LogitSettings = new CbcLatentClassSettings();
                _logitSettingsView.Initialize(_analysisModel.LogitSettings,
                    _exercise.ResponseType == CbcChoiceTaskResponseType.BestWorst);
            };

            node.NavigationUpdate?.Invoke(node);
        }
        /// <summary>
        /// Advanced Output Options page, built only when the settings for the analysis type
        /// implement ISupportAdditionalOutputFiles (latent class or HB).
        /// </summary>
        private void AddAdditionalOutputOptionsNode()
        {
            ISupportAdditionalOutputFiles additionalOutputFiles = _analysisModel.AnalysisType switch
            {
                AnalysisType.CbcLatentClass => _analysisModel.LatentClassSettings,
                AnalysisType.CbcHb => _analysisModel.HbSettings,
                _ => null
            };

            if (additionalOutputFiles is not null)
            {
                // The view is itself the MultiPanelPage, so it goes straight into the multi-panel
                // without a wrapper page.
                var additionalFilesView = new AdditionalFilesViewPanelPage { Dock = DockStyle.Fill };
                additionalFilesView.Initialize(additionalOutputFiles);
                _multiPanel.Controls.Add(additionalFilesView);

                var node = _navigationTreeView.AddNode("Advanced Output Options", "Advanced Output Options", GetHelpId(),
                    additionalFilesView);
                node.NavigationUpdate = treeNode =>
                {
                    // Example: 0 selected options give "Default", 1 gives "1 file" and 3 give "3
                    // files".
                    int fileCount = additionalFilesView.GetSelectedOptionCount();
                    string plural = fileCount == 1 ? "" : "s";
                    treeNode.Status = fileCount == 0 ? "Default" : $"{fileCount} file{plural}";
                };

                // Save writes the selected options into the same settings object the view was
                // initialized with.
                node.Save = () => additionalFilesView.Save(additionalOutputFiles);
                node.Reset = () => additionalFilesView.ResetOptions();
                node.NavigationUpdate?.Invoke(node);
            }
        }
    }
}
