/*
 * Builds the MaxDiff analysis settings dialog by adding a panel page and a navigation-tree node
 * for each settings area that the model's analysis type uses. Each node carries delegates the tree
 * calls later: NavigationUpdate sets its status text, Verify can block with a dialog, Reset
 * restores defaults, Save writes view state back into the model object that was passed in. Most
 * views are filled from the model as they are built, but the Weights and Advanced views wait for
 * their first click. ConfigureSettingsForm must run first, because it loads the column list, data
 * info and task count that the node builders and click handlers read. A clone taken before any
 * node exists is what IsDirty compares against.
 */
using LighthouseStudio.Core;
using LighthouseStudio.Core.Extensions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Data.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Xml.Serialization;
using System.Xml.XPath;
using RespondentFilterView = BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.RespondentFilterView;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Holds the state that ConfigureSettingsForm sets up and that the node delegates read or
    /// change each time the navigation tree invokes them.
    /// </summary>
    public class MaxDiffAnalysisSettingsFormConfiguration : IAnalysisSettingsFormConfiguration
    {
        private ILighthouseProject _lighthouseProject;
        private MaxDiffExercise _exercise;
        private MaxDiffExerciseAnalysisModel _analysisModel;
        /// <summary>
        /// Copy of the model taken before any node exists. Save delegates write into
        /// _analysisModel, so comparing the two shows whether anything has changed.
        /// </summary>
        private MaxDiffExerciseAnalysisModel _originalAnalysisModel;
        private NavigationTreeView _navigationTreeView;
        private MultiPanel _multiPanel;
        private HBCovariateHelper _hbCovariateHelper;
        /// <summary>
        /// The project's schema columns with a synthetic long column, sys_SequentialRespNum, placed
        /// first. With it in the list, the Sequential numbering method can be looked up by name
        /// like a real column.
        /// </summary>
        private List<DataColumn> _dataColumns;
        /// <summary>
        /// Data info keyed by column name. The weight click handler and the missing-item builder
        /// look columns up here by ColumnName.
        /// </summary>
        private Dictionary<string, DataInfo> _dataInfoDictionary;
        /// <summary>
        /// Number of questions whose names start with the exercise name plus "_". It is passed to
        /// GetIncludedTasks and SetIncludedTasks so included sets map onto that range.
        /// </summary>
        private int _taskCount;
        /// <summary>
        /// Set after the first click builds the Weights view. Until then Save does nothing and
        /// Verify passes, so the model's weight variable stays as loaded.
        /// </summary>
        private bool _weightControlInitialized;
        /// <summary>
        /// Set after the first click builds the Advanced view, so later clicks don't initialize it
        /// or attach AlphaMatrixTypeChanged again.
        /// </summary>
        private bool _hbAdvancedSettingsInitialized;

        /// <summary>
        /// A view field stays null when its node is not added for the analysis type. The weight
        /// click handler checks _respondentNumberingMethodView for null because only HB and Latent
        /// Class get a numbering node.
        /// </summary>
        private RespondentNumberingView _respondentNumberingMethodView;
        private RespondentFilterView _respondentFilterView;
        private RespondentWeightingView _respondentWeightingView;
        private MaxDiffIncludedSetsView _setsToIncludeView;
        private MaxDiffConstraintsView _constraintsView;
        private MaxDiffAnchoredScalingSettingsView _anchoredScalingView;
        private MaxDiffMissingItemView _missingItemView;
        private MaxDiffHbSettingsView _hbSettingsView;
        private MiniAlphaMatrixView _hbAdvancedSettingsView;
        private MaxDiffLogitSettingsView _logitSettingsView;
        private MaxDiffLatentClassSettingsView _latentClassSettingsView;

        /// <summary>
        /// The casts and the HBCovariateHelper constructor run before the try. A failure there,
        /// such as a non-MaxDiff model, reaches the caller instead of the error dialog.
        /// </summary>
        public void ConfigureSettingsForm(ILighthouseProject lighthouseProject,
                                          AnalysisSettingsForm analysisSettingsForm,
                                          IConjointAnalysisModel analysisModel,
                                          IExercise exercise,
                                          NavigationTreeView navigationTreeView,
                                          MultiPanel multiPanel)
        {
            _lighthouseProject = lighthouseProject;
            _exercise = (MaxDiffExercise)exercise;
            _analysisModel = (MaxDiffExerciseAnalysisModel)analysisModel;
            // The clone must be taken before any node exists, because some Reset delegates write
            // into _analysisModel directly.
            _originalAnalysisModel = ((MaxDiffExerciseAnalysisModel)analysisModel).Clone();
            _navigationTreeView = navigationTreeView;
            _multiPanel = multiPanel;
            _hbCovariateHelper = new HBCovariateHelper(_analysisModel.HbSettings.PopulationModelSettings.AlphaMatrixInfo, _lighthouseProject);

            try
            {
                // Prepending the synthetic column makes it index 0, so _dataColumns always has at
                // least one entry even for an empty schema.
                _dataColumns = new[] { new DataColumn("sys_SequentialRespNum", typeof(long)) }.Concat(_lighthouseProject.DataManager.Schema.Columns.Cast<DataColumn>()).ToList();
                _dataInfoDictionary = _lighthouseProject.DataManager.GetDataInfo(null, _dataColumns);
                _taskCount = _lighthouseProject.QuestionManager.CountQuestionsWithPrefix(_exercise.Name + "_");

                // An analysis type outside these four throws. The catch below shows the message,
                // no nodes get added, and selecting Nodes[0] is never reached.
                analysisSettingsForm.Text = _analysisModel.AnalysisType switch
                {
                    AnalysisType.MaxDiffHb        => "MaxDiff HB Settings",
                    AnalysisType.MaxDiffCounts    => "MaxDiff Counts Settings",
                    AnalysisType.MaxDiffLogit     => "MaxDiff Logit Settings",
                    AnalysisType.MaxDiffLatentClass => "MaxDiff Latent Class Settings",
                    _ => throw new NotSupportedException()
                };

                // Node builders by type. HB gets Respondent Id, Filter, Sets, Anchored Scaling,
                // Missing Items, Settings, Advanced, Constraints. Counts gets Filter, Weights,
                // Sets. Logit gets Filter, Weights, Sets, Anchored Scaling, Missing Items,
                // Settings, Constraints. Latent Class gets Respondent Id, Filter, Weights, Sets,
                // Anchored Scaling, Missing Items, Settings, Constraints. Missing Items and
                // Constraints can still skip themselves.
                if (_analysisModel.AnalysisType.IsOneOf(AnalysisType.MaxDiffHb, AnalysisType.MaxDiffLatentClass))
                {
                    AddRespondentNumberingNode();
                }

                // This condition covers every type that passed the title switch, so the filter
                // node is always added.
                if (_analysisModel.AnalysisType.IsOneOf(AnalysisType.MaxDiffCounts, AnalysisType.MaxDiffHb, AnalysisType.MaxDiffLatentClass, AnalysisType.MaxDiffLogit))
                {
                    AddRespondentFilterNode();
                }

                if (_analysisModel.AnalysisType.IsOneOf(AnalysisType.MaxDiffCounts, AnalysisType.MaxDiffLatentClass, AnalysisType.MaxDiffLogit))
                {
                    AddRespondentWeightingNode();
                }

                if (_analysisModel.AnalysisType.IsOneOf(AnalysisType.MaxDiffCounts, AnalysisType.MaxDiffHb, AnalysisType.MaxDiffLatentClass, AnalysisType.MaxDiffLogit))
                {
                    AddSetsToIncludeNode();
                }

                if (_analysisModel.AnalysisType.IsOneOf(AnalysisType.MaxDiffHb, AnalysisType.MaxDiffLatentClass, AnalysisType.MaxDiffLogit))
                {
                    AddAnchoredScalingNode();
                    AddMissingItemsNode();
                }

                // No default branch, so Counts gets no Settings node.
                switch (_analysisModel.AnalysisType)
                {
                    case AnalysisType.MaxDiffHb:
                        AddHbSettingsNode();
                        AddHbAdvancedSettingsNode();
                        break;
                    case AnalysisType.MaxDiffLatentClass:
                        AddLatentClassSettingsNode();
                        break;
                    case AnalysisType.MaxDiffLogit:
                        AddLogitSettingsNode();
                        break;
                }

                if (_analysisModel.AnalysisType.IsOneOf(AnalysisType.MaxDiffHb, AnalysisType.MaxDiffLatentClass, AnalysisType.MaxDiffLogit))
                {
                    AddConstraintsNode();
                }

                // Nodes[0] exists because the filter node is always added. If VerifySelectedNode
                // returns true, the selected node's status is refreshed once more.
                _navigationTreeView.SelectedNode = _navigationTreeView.Nodes[0];
                if (_navigationTreeView.VerifySelectedNode())
                {
                    _navigationTreeView.SelectedNavigationNode?.NavigationUpdate?.Invoke(_navigationTreeView.SelectedNavigationNode);
                }
            }
            catch (Exception ex)
            {
                // An exception here leaves the tree with whatever nodes were added before it. The
                // message is shown as an error instead of being rethrown.
                LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Lighthouse Studio", icon: UserInteractionIcon.Error);
            }
        }

        /// <summary>
        /// Uses the model's own Equals against the clone. The model changes through Save delegates
        /// and through the Reset delegates that write into it, such as HB Settings and Latent Class
        /// Settings.
        /// </summary>
        public bool IsDirty => !_analysisModel.Equals(_originalAnalysisModel);

        /// <summary>
        /// Anchored Scaling, Missing Items and the type-specific Settings and Advanced nodes pass
        /// literal help ids instead of calling this.
        /// </summary>
        private string GetHelpId()
        {
            return _analysisModel.AnalysisType switch
            {
                AnalysisType.MaxDiffHb => "maxdiff-individual-level-score-estimation",
                AnalysisType.MaxDiffCounts => "maxdiff-counting-analysis",
                AnalysisType.MaxDiffLogit => "maxdiff-logit-settings",
                AnalysisType.MaxDiffLatentClass => "maxdiff-latent-class-settings",
                _ => throw new NotSupportedException()
            };
        }

        /// <summary>
        /// The "other" variable list leaves out sys_RespNum and sys_SequentialRespNum, because the
        /// Internal and Sequential methods already map to them, as the weight click handler's
        /// switch shows.
        /// </summary>
        private void AddRespondentNumberingNode()
        {
            _respondentNumberingMethodView = new RespondentNumberingView
            {
                Dock = DockStyle.Fill,
                NumberingMethod = _analysisModel.RespondentNumberingMethod,
                OtherNumberingVariables = _dataColumns.Where(x => !x.ColumnName.IsOneOf("sys_RespNum", "sys_SequentialRespNum")).Select(x => x.ColumnName),
                SelectedOtherNumberingVariable = _analysisModel.RespondentNumberingVariable
            };

            MultiPanelPage multiPanelPage = new()
            {
                Dock = DockStyle.Fill
            };
            multiPanelPage.Controls.Add(_respondentNumberingMethodView);
            _multiPanel.Controls.Add(multiPanelPage);

            NavigationTreeNode navigationTreeNode = _navigationTreeView.AddNode("Respondent Id", "Respondent Id", GetHelpId(), multiPanelPage);

            // The status shows the resolved variable name from GetNumberingVariable, not the
            // method name.
            navigationTreeNode.NavigationUpdate = _ =>
            {
                navigationTreeNode.Status = _respondentNumberingMethodView.GetNumberingVariable();
            };

            // Blocks only the case of Other with no variable chosen. Internal and Sequential
            // always pass.
            navigationTreeNode.Verify = () =>
            {
                if (_respondentNumberingMethodView.NumberingMethod == RespondentNumberingMethod.Other && string.IsNullOrEmpty(_respondentNumberingMethodView.SelectedOtherNumberingVariable))
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Please select a respondent numbering variable.", "Lighthouse Studio", icon: UserInteractionIcon.Warning);
                    return false;
                }

                return true;
            };

            // Only the method returns to Internal. SelectedOtherNumberingVariable keeps its value,
            // so choosing Other again brings back the earlier choice.
            navigationTreeNode.Reset = () =>
            {
                _respondentNumberingMethodView.NumberingMethod = RespondentNumberingMethod.Internal;
            };

            // Stores both the method and its resolved variable name. The weight click handler
            // reads the view, not the model, when this node exists, so it follows an unsaved
            // numbering choice too.
            navigationTreeNode.Save = () =>
            {
                _analysisModel.RespondentNumberingMethod = _respondentNumberingMethodView.NumberingMethod;
                _analysisModel.RespondentNumberingVariable = _respondentNumberingMethodView.GetNumberingVariable();
            };

            // Run once at build time so the status text is there before the user visits the node.
            // The other builders end the same way.
            navigationTreeNode.NavigationUpdate?.Invoke(navigationTreeNode);
        }

        private void AddRespondentFilterNode()
        {
            _respondentFilterView = new RespondentFilterView
            {
                Dock = DockStyle.Fill
            };
            // The view starts from the model's saved filters. Reset calls the same Initialize with
            // an empty array.
            _respondentFilterView.Initialize(_lighthouseProject, _analysisModel.RespondentFilters, true);

            MultiPanelPage multiPanelPage = new()
            {
                Dock = DockStyle.Fill
            };
            multiPanelPage.Controls.Add(_respondentFilterView);
            _multiPanel.Controls.Add(multiPanelPage);

            NavigationTreeNode navigationTreeNode = _navigationTreeView.AddNode("Respondent Filter", "Respondent Filter", GetHelpId(), multiPanelPage);

            navigationTreeNode.NavigationUpdate = _ =>
            {
                navigationTreeNode.Status = _respondentFilterView.RespondentFilters.Count > 0 ? "Filtered" : "Include All Respondents";
            };

            // The view's Save runs before RespondentFilters is read. ToList gives the model its
            // own list rather than the view's collection.
            navigationTreeNode.Save = () =>
            {
                _respondentFilterView.Save();
                _analysisModel.RespondentFilters = _respondentFilterView.RespondentFilters.ToList();
            };

            navigationTreeNode.Reset = () =>
            {
                _respondentFilterView.Initialize(_lighthouseProject, Array.Empty<string>(), true);
            };

            navigationTreeNode.NavigationUpdate?.Invoke(navigationTreeNode);
        }

        /// <summary>
        /// The view is created but not initialized here. Initialize needs the ID and weight
        /// columns, and runs on the first click.
        /// </summary>
        private void AddRespondentWeightingNode()
        {
            _respondentWeightingView = new RespondentWeightingView
            {
                Dock = DockStyle.Fill
            };

            // This page and the Sets, Latent Class and Logit pages are created without the Dock
            // setting the other pages get.
            MultiPanelPage multiPanelPage = new();
            multiPanelPage.Controls.Add(_respondentWeightingView);
            _multiPanel.Controls.Add(multiPanelPage);

            NavigationTreeNode navigationTreeNode = _navigationTreeView.AddNode("Weights", "Weights", GetHelpId(), multiPanelPage);
            // Before the first click the status comes from the model, afterwards from the view.
            // For example, a model weight of "wt" shows "wt" until clicked; clearing WeightField
            // after the click shows "Equal".
            navigationTreeNode.NavigationUpdate = node =>
            {
                node.Status =
                    _weightControlInitialized
                        ? ((_respondentWeightingView.WeightField == null) ? "Equal" : _respondentWeightingView.WeightField.ColumnName)
                        : (string.IsNullOrEmpty(_analysisModel.RespondentWeightVariable) ? "Equal" : _analysisModel.RespondentWeightVariable);
            };

            // On the first click only, finds the DataColumn of the current weight variable and of
            // the respondent ID variable, then initializes the view with both.
            navigationTreeNode.Clicked = node =>
            {
                if (!_weightControlInitialized)
                {
                    DataColumn dbInfo = null;
                    DataColumn pickedDataColumn = null;
                    if (_dataColumns.Count > 0)
                    {
                        // ContainsKey throws on a null key, so an empty string, not null, means
                        // equal weights here, as Save and Reset store it.
                        if (_dataInfoDictionary.ContainsKey(_analysisModel.RespondentWeightVariable))
                        {
                            dbInfo = _dataInfoDictionary[_analysisModel.RespondentWeightVariable].DBInfo;
                        }

                        // Maps the saved numbering method to its column name. Other uses the
                        // stored variable, and an unknown method throws.
                        string selectedNumberingVariable =
                            _analysisModel.RespondentNumberingMethod switch
                            {
                                RespondentNumberingMethod.Internal => "sys_RespNum",
                                RespondentNumberingMethod.Sequential => "sys_SequentialRespNum",
                                RespondentNumberingMethod.Other => _analysisModel.RespondentNumberingVariable,
                                _ => throw new NotSupportedException()
                            };
                        // Only Latent Class has both a numbering node and a weights node, so this
                        // override applies only there.
                        if (_respondentNumberingMethodView != null)
                        {
                            selectedNumberingVariable = _respondentNumberingMethodView.GetNumberingVariable();
                        }

                        // If the ID variable has no data-info entry, pickedDataColumn stays null
                        // and the view is initialized without one.
                        if (_dataInfoDictionary.ContainsKey(selectedNumberingVariable))
                        {
                            pickedDataColumn = _dataInfoDictionary[selectedNumberingVariable].DBInfo;
                        }
                    }

                    // The flag is set only after Initialize returns, so if Initialize throws, the
                    // next click tries again.
                    _respondentWeightingView.Initialize(_lighthouseProject, pickedDataColumn, dbInfo, _dataColumns, _dataInfoDictionary);
                    _weightControlInitialized = true;
                }
            };

            // The weight check is skipped until the view has been opened, so an untouched Weights
            // node never blocks.
            navigationTreeNode.Verify += () => !_weightControlInitialized || _respondentWeightingView.Verify();

            // Does nothing before the first click, so the model keeps the weight variable it had.
            navigationTreeNode.Save = () =>
            {
                if (!_weightControlInitialized)
                {
                    return;
                }

                // An empty string, not null, stores equal weights.
                _analysisModel.RespondentWeightVariable = _respondentWeightingView.WeightField == null ? "" : _respondentWeightingView.WeightField.ColumnName;
                // A segment variable from the view is added as new or replaces the project's one
                // of the same name. The DataManager transaction is begun before the change and
                // committed after it.
                SegmentVariable segmentVariable = _respondentWeightingView.SegmentVariable;

                if (segmentVariable != null)
                {
#pragma warning disable CS0618
                    FilterList filterManager = _lighthouseProject.FilterManager;
#pragma warning restore CS0618
                    List<SegmentVariable> segmentVariables = _lighthouseProject.DataManager.SegmentVariables.ToList();
                    bool isNewSegmentVariable = true;
                    SegmentVariable existingSegmentVariable = segmentVariables.Find(s => s.Name == segmentVariable.Name);
                    if (existingSegmentVariable != null)
                    {
                        isNewSegmentVariable = false;
                    }

                    _lighthouseProject.DataManager.BeginTransaction();
                    if (isNewSegmentVariable)
                    {
                        string addError = "";
                        string uniqueFilterName = "";
                        RespondentWeightingView.ComboBoxDataColumn chosenCategory = _respondentWeightingView.ChosenCategory;
                        IList<ValueLabel> valueLabels = chosenCategory.ValueLabels;
                        // For each category j, reserves a unique filter name, which can differ
                        // from the category key, and renames the category to it. It then adds a
                        // filter of the form column = value, labelled from valueLabels[j].
                        // Categories and value labels must line up by index. For example, category
                        // 0 on column Q1 with value label 1 gives the expression "Q1 = 1".
                        for (int j = 0; j < segmentVariable.Categories.Count; j++)
                        {
                            _lighthouseProject.NameManager.AddUnique(segmentVariable.Categories[j].Key, NameType.Filter, out addError, out uniqueFilterName, true);
                            segmentVariable.Categories[j] = new KeyValuePair<string, ValueType>(uniqueFilterName, segmentVariable.Categories[j].Value);
                            filterManager.Add(new Filter(uniqueFilterName, $"{chosenCategory.Column.ColumnName} = {valueLabels[j].Value}", valueLabels[j].Label));
                        }

                        // GetAwaiter().GetResult() blocks the UI thread until the add completes
                        // and rethrows its exception directly, not wrapped.
                        _lighthouseProject.DataManager.AddSegmentVariableAsync(segmentVariable, null).GetAwaiter().GetResult();
                    }
                    else
                    {
                        _lighthouseProject.DataManager.UpdateSegmentVariableAsync(existingSegmentVariable, segmentVariable, null).GetAwaiter().GetResult();
                    }

                    _lighthouseProject.DataManager.CommitTransaction();
                    // Errors arrive as HasError and LastError after the commit, not as exceptions.
                    // The dialog shows them, and Save still returns normally.
                    if (_lighthouseProject.DataManager.HasError)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present(_lighthouseProject.DataManager.LastError, "Lighthouse Studio", icon: UserInteractionIcon.Error);
                    }
                }
            };

            navigationTreeNode.Reset = () =>
            {
                // After the view is built, Reset clears only its WeightField, and Save later turns
                // that into an empty weight variable.
                if (_weightControlInitialized)
                {
                    _respondentWeightingView.WeightField = null;
                }
                else
                {
                    // With the view not yet built, Reset clears the model value directly, to the
                    // empty string that Save stores for equal weights. The status shows it as
                    // "Equal".
                    _analysisModel.RespondentWeightVariable = "";
                }
            };

            navigationTreeNode.NavigationUpdate?.Invoke(navigationTreeNode);
        }

        private void AddSetsToIncludeNode()
        {
            _setsToIncludeView = new MaxDiffIncludedSetsView
            {
                Dock = DockStyle.Fill
            };

            // This gives the same count as _taskCount. Task names are numbered from 1, so exercise
            // "MXD" with 3 matching questions lists MXD_1, MXD_2 and MXD_3.
            int exerciseCount = _lighthouseProject.QuestionManager.CountQuestionsWithPrefix(_exercise.Name + "_");
            List<string> taskNames = new();

            for (int i = 0; i < exerciseCount; i++)
            {
                taskNames.Add(string.Format("{0}_{1}", _exercise.Name, i + 1));
            }

            _setsToIncludeView.Initialize(taskNames, _analysisModel.GetIncludedTasks(_taskCount));

            MultiPanelPage multiPanelPage = new();
            multiPanelPage.Controls.Add(_setsToIncludeView);
            _multiPanel.Controls.Add(multiPanelPage);

            NavigationTreeNode navigationTreeNode = _navigationTreeView.AddNode("Sets to Include", "Sets to Include", GetHelpId(), multiPanelPage);

            navigationTreeNode.NavigationUpdate = node =>
            {
                int numQuestions = _exercise.GetNumQuestions();
                IEnumerable<int> includedSets = _setsToIncludeView.GetIncludedTasks();
                // Compares the checked count with GetNumQuestions, not with _taskCount. With 12
                // questions, 12 checked shows "All Sets Included", 5 shows "Some Sets Included"
                // and 0 shows "No Sets Included".
                node.Status = includedSets.Count() == numQuestions ? "All Sets Included" : includedSets.Any() ? "Some Sets Included" : "No Sets Included";
            };

            navigationTreeNode.Verify = () =>
            {
                if (!_setsToIncludeView.GetIncludedTasks().Any())
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("At least one set must be checked to proceed with analysis.", "Lighthouse Studio", icon: UserInteractionIcon.Warning);
                    return false;
                }

                return true;
            };

            navigationTreeNode.Save = () =>
            {
                // Indices are sorted ascending before being handed to the model.
                _analysisModel.SetIncludedTasks(_taskCount, _setsToIncludeView.GetIncludedTasks().OrderBy(x => x));
            };

            navigationTreeNode.Reset = () => _setsToIncludeView.Reset();
            navigationTreeNode.NavigationUpdate?.Invoke(navigationTreeNode);
        }

        private void AddAnchoredScalingNode()
        {
            _anchoredScalingView = new MaxDiffAnchoredScalingSettingsView
            {
                Dock = DockStyle.Fill
            };

            PredefinedList parentList = _exercise.GetParentList(_lighthouseProject.ListManager);
            // Labels come from the exercise's parent list. Indirect scaling is offered only when
            // the exercise uses it, and it starts checked only when both the exercise and the
            // model enable it.
            _anchoredScalingView.Initialize(parentList.Select(x => x.GetInternalLabelOrDisplayText()).ToList(),
                _exercise.UseIndirectScaling,
                _exercise.UseIndirectScaling && _analysisModel.UseIndirectInAnalysis,
                _analysisModel.UseDirectLogicInAnalysis,
                _analysisModel.DirectLogic,
                _lighthouseProject);

            MultiPanelPage multiPanelPage = new()
            {
                Dock = DockStyle.Fill
            };
            multiPanelPage.Controls.Add(_anchoredScalingView);
            _multiPanel.Controls.Add(multiPanelPage);

            NavigationTreeNode navigationTreeNode = _navigationTreeView.AddNode("Anchored Scaling", "Anchored Scaling", "anchored-maxdiff", multiPanelPage);

            navigationTreeNode.NavigationUpdate = node =>
            {
                // One status for each of the four combinations of the direct and indirect flags.
                node.Status = _anchoredScalingView.DirectSelected && _anchoredScalingView.IndirectSelected ? "Using Indirect and Direct" : _anchoredScalingView.DirectSelected ? "Using Direct" : _anchoredScalingView.IndirectSelected ? "Using Indirect" : "None";
            };

            navigationTreeNode.Verify = () =>
            {
                // Direct scaling with every logic entry equal to "" is rejected. All returns true
                // for an empty list, so direct with no logic entries is rejected too. A
                // whitespace-only entry passes.
                if (_anchoredScalingView.DirectSelected && _anchoredScalingView.Logic.All(v => v == ""))
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Warning: No threshold logic has been specified.  An anchor cannot be established unless MaxDiff items are above or below a defined threshold of utility for respondents.  For example, if answering a 4 or 5 on a 5-point scale from a question named Q5 means that Item8 exceeds the anchor threshold, then the logic Q5>3 should be supplied in the grid for Item8.", "Lighthouse Studio", icon: UserInteractionIcon.Warning);
                    return false;
                }

                return true;
            };

            navigationTreeNode.Save = () =>
            {
                _analysisModel.UseDirectLogicInAnalysis = _anchoredScalingView.DirectSelected;
                _analysisModel.UseIndirectInAnalysis = _anchoredScalingView.IndirectSelected;
                _analysisModel.DirectLogic = _anchoredScalingView.Logic;
            };

            // Indirect returns to the exercise's setting and direct is switched off.
            // UpdateDirectView then runs so the direct part of the view reflects the change.
            navigationTreeNode.Reset = () =>
            {
                _anchoredScalingView.IndirectSelected = _exercise.UseIndirectScaling;
                _anchoredScalingView.DirectSelected = false;
                _anchoredScalingView.UpdateDirectView();
            };

            navigationTreeNode.NavigationUpdate?.Invoke(navigationTreeNode);
        }

        private void AddMissingItemsNode()
        {
            // Missing-item treatment is offered only for constructed lists, so not for a
            // predefined list nor for a list that no longer exists.
            if (_lighthouseProject.ListManager.FirstOrDefault(x => x.Name == _exercise.ListName)?.ListType != QListType.Constructed)
            {
                // Returning here leaves _missingItemView null and adds no node.
                return;
            }

            _missingItemView = new MaxDiffMissingItemView
            {
                Dock = DockStyle.Fill
            };

            // Item names are the labels of the exercise's first attribute.
            List<string> itemNames = _exercise.AttributeInfo[0].Select(a => a.Label).ToList();
            IEnumerable<string> exerciseNames = _lighthouseProject.GetAllExerciseNames(true);
            List<string> allowedColumns = new List<string>();

            foreach (DataColumn column in _dataColumns)
            {
                // System and exercise variables are excluded, and only Integer or Numeric columns
                // can be offered as missing-item sources.
                if (DataExtensions.IsSystemOrExerciseVariable(column.ColumnName, exerciseNames, true))
                {
                    continue;
                }
                
                // Columns with no data-info entry are skipped as well as system and exercise ones.
                if (_dataInfoDictionary.TryGetValue(column.ColumnName, out DataInfo dataInfo))
                {
                    switch (dataInfo.DataType)
                    {
                        case LegacyDataType.Integer:
                        case LegacyDataType.Numeric:
                            allowedColumns.Add(column.ColumnName);
                            break;
                    }
                }
            }

            // A model with no missing-item settings starts the view from a new default instance.
            _missingItemView.Initialize(itemNames, _analysisModel.MissingItemSettings ?? new MaxDiffMissingItemSettings(), allowedColumns);

            MultiPanelPage multiPanelPage = new()
            {
                Dock = DockStyle.Fill
            };
            multiPanelPage.Controls.Add(_missingItemView);
            _multiPanel.Controls.Add(multiPanelPage);

            NavigationTreeNode navigationTreeNode = _navigationTreeView.AddNode("Missing Item Treatment", "Missing Item Treatment", "maxdiff-anchored-scaling-settings", multiPanelPage);

            navigationTreeNode.NavigationUpdate = _ =>
            {
                navigationTreeNode.Status = _missingItemView.GetStatus();
            };

            navigationTreeNode.Verify = () =>
            {
                // An empty or null message means the settings are valid. Any other text is shown
                // as an error and blocks.
                string message = _missingItemView.VerifySettings();
                if (!string.IsNullOrEmpty(message))
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio", icon: UserInteractionIcon.Error);
                    return false;
                }
                return true;
            };

            navigationTreeNode.Save = () =>
            {
                // The model receives the settings object returned by the view.
                MaxDiffMissingItemSettings settings = _missingItemView.GetSettings();
                _analysisModel.MissingItemSettings = settings;
            };

            // Bound to the view's method directly, so Reset leaves the model untouched until Save.
            navigationTreeNode.Reset = _missingItemView.ResetSettings;

            navigationTreeNode.NavigationUpdate?.Invoke(navigationTreeNode);
        }

        private void AddHbSettingsNode()
        {
            _hbSettingsView = new MaxDiffHbSettingsView
            {
                Dock = DockStyle.Fill
            };

            // The view reads from the whole model and exercise. Save later hands it the model to
            // write back into.
            _hbSettingsView.Initialize(_analysisModel, _exercise);

            MultiPanelPage multiPanelPage = new()
            {
                Dock = DockStyle.Fill
            };
            multiPanelPage.Controls.Add(_hbSettingsView);
            _multiPanel.Controls.Add(multiPanelPage);

            NavigationTreeNode navigationTreeNode = _navigationTreeView.AddNode("Settings", "Settings", "maxdiff-individual-level-score-estimation", multiPanelPage);

            navigationTreeNode.NavigationUpdate = _ =>
            {
                // Read from the model, not the view, so the status changes only after Save or
                // Reset touch the model. "Default" requires both the estimation and the advanced
                // checks to pass.
                bool isDefault = _analysisModel.HbSettings.IsEstimationDefault() && _analysisModel.HbSettings.IsAdvancedDefault();
                navigationTreeNode.Status = isDefault ? "Default" : "Modified";
            };

            navigationTreeNode.Verify = () =>
            {
                string message = "";
                if (!_hbSettingsView.Verify(ref message))
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio", icon: UserInteractionIcon.Error);
                    return false;
                }
                return true;
            };

            navigationTreeNode.Save = () => _hbSettingsView.Save(_analysisModel);

            navigationTreeNode.Reset = () =>
            {
                // Writes the estimation defaults into the model immediately, without waiting for
                // Save, then refills the view from the model. The advanced half of HbSettings is
                // not reset here.
                _analysisModel.HbSettings.ResetEstimationToDefault();
                _hbSettingsView.Initialize(_analysisModel, _exercise);
            };

            navigationTreeNode.NavigationUpdate?.Invoke(navigationTreeNode);
        }

        /// <summary>
        /// This node has no Save delegate. The view is given the model's AlphaMatrixInfo object at
        /// first click, and the status and type handler both read that object.
        /// </summary>
        private void AddHbAdvancedSettingsNode()
        {
            _hbAdvancedSettingsView = new MiniAlphaMatrixView
            {
                Dock = DockStyle.Fill
            };

            MultiPanelPage multiPanelPage = new()
            {
                Dock = DockStyle.Fill
            };
            multiPanelPage.Controls.Add(_hbAdvancedSettingsView);

            _multiPanel.Controls.Add(multiPanelPage);

            NavigationTreeNode navigationTreeNode = _navigationTreeView.AddNode("Advanced", "Advanced", "maxdiff-individual-level-score-estimation", multiPanelPage);

            navigationTreeNode.NavigationUpdate = node =>
            {
                // "Using Covariates" needs the Covariates type and at least one covariate with
                // Include set. The Covariates type with none included shows "Not Using
                // Covariates".
                node.Status = _analysisModel.HbSettings.PopulationModelSettings.AlphaMatrixInfo.XmlType == Desktop.Data.AlphaMatrixInfo.AlphaMatrixType.Covariates && _analysisModel.HbSettings.PopulationModelSettings.AlphaMatrixInfo.XmlCovariates.Any(x => x.Include) ? "Using Covariates" : "Not Using Covariates";
            };

            navigationTreeNode.Clicked = node =>
            {
                if (!_hbAdvancedSettingsInitialized)
                {
                    // Covariates are built from the data only when none exist yet, so stored
                    // covariates are kept. The callback passed to Initialize lets the view rebuild
                    // them on request.
                    if (_analysisModel.HbSettings.PopulationModelSettings.AlphaMatrixInfo.XmlCovariates.Length == 0)
                    {
                        _hbCovariateHelper.RefreshCovariates(_dataColumns, _dataInfoDictionary);
                    }

                    _hbAdvancedSettingsView.Initialize(_analysisModel.HbSettings.PopulationModelSettings.AlphaMatrixInfo, () => _hbCovariateHelper.RefreshCovariates(_dataColumns, _dataInfoDictionary));

                    _hbAdvancedSettingsView.AllowCovariateColumnSorting = false;
                    node.HelpContextId = "maxdiff-individual-level-score-estimation";

                    // Opens the covariates section only for the Covariates type and closes it for
                    // Default and CustomPrior. Other types leave it as it was.
                    _hbAdvancedSettingsView.AlphaMatrixTypeChanged += (sender, args) =>
                    {
                        switch (_analysisModel.HbSettings.PopulationModelSettings.AlphaMatrixInfo.XmlType)
                        {
                            case Desktop.Data.AlphaMatrixInfo.AlphaMatrixType.CustomPrior:
                                _hbAdvancedSettingsView.CovariatesClosed = true;
                                break;
                            case Desktop.Data.AlphaMatrixInfo.AlphaMatrixType.Default:
                                _hbAdvancedSettingsView.CovariatesClosed = true;
                                break;
                            case Desktop.Data.AlphaMatrixInfo.AlphaMatrixType.Covariates:
                                _hbAdvancedSettingsView.CovariatesClosed = false;
                                break;
                        }
                    };

                    // Category, label and type editing are all turned off before the first
                    // display. The initialized flag is set last, after RefreshDisplay.
                    _hbAdvancedSettingsView.EnableCovariatesCategoryEditing = false;
                    _hbAdvancedSettingsView.EnableCovariatesLabelEditing = false;
                    _hbAdvancedSettingsView.EnableCovariatesTypeEditing = false;
                    _hbAdvancedSettingsView.RefreshDisplay();
                    _hbAdvancedSettingsInitialized = true;
                }
            };

            // Restores the Default alpha-matrix type.
            navigationTreeNode.Reset = () => _hbAdvancedSettingsView.RestoreDefaults(Desktop.Data.AlphaMatrixInfo.AlphaMatrixType.Default);
            navigationTreeNode.NavigationUpdate?.Invoke(navigationTreeNode);
        }

        private void AddLatentClassSettingsNode()
        {
            _latentClassSettingsView = new MaxDiffLatentClassSettingsView
            {
                Dock = DockStyle.Fill
            };

            // The view gets the model's LatentClassSettings object. This node has no Save
            // delegate, and its status reads that same object.
            _latentClassSettingsView.Initialize(_analysisModel.LatentClassSettings, _exercise);

            MultiPanelPage multiPanelPage = new MultiPanelPage();
            multiPanelPage.Controls.Add(_latentClassSettingsView);
            _multiPanel.Controls.Add(multiPanelPage);

            NavigationTreeNode navigationTreeNode = _navigationTreeView.AddNode("Settings", "Settings", "maxdiff-latent-class-settings", multiPanelPage);

            navigationTreeNode.NavigationUpdate = _ =>
            {
                navigationTreeNode.Status = _analysisModel.LatentClassSettings.IsDefault() ? "Default" : "Modified";
            };

            navigationTreeNode.Verify = () =>
            {
                string message = _latentClassSettingsView.Verify();
                if (!string.IsNullOrEmpty(message))
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio", icon: UserInteractionIcon.Error);
                    return false;
                }

                return true;
            };

            // Resets both the view and the model's settings immediately, so the model changes at
            // Reset time.
            navigationTreeNode.Reset = () =>
            {
                _latentClassSettingsView.RestoreDefaults();
                _analysisModel.LatentClassSettings.ResetToDefault();
            };

            navigationTreeNode.NavigationUpdate?.Invoke(navigationTreeNode);
        }

        private void AddLogitSettingsNode()
        {
            _logitSettingsView = new MaxDiffLogitSettingsView
            {
                Dock = DockStyle.Fill
            };

            // The covariance-matrix and recreate-on-the-fly flags are passed alongside the logit
            // settings, and Save writes all of them back.
            _logitSettingsView.Initialize(_analysisModel.LogitSettings, _exercise, _analysisModel.ShowCovarianceMatrix, _analysisModel.RecreateOnTheFly);

            MultiPanelPage multiPanelPage = new MultiPanelPage();
            multiPanelPage.Controls.Add(_logitSettingsView);
            _multiPanel.Controls.Add(multiPanelPage);

            NavigationTreeNode navigationTreeNode = _navigationTreeView.AddNode("Settings", "Settings", "maxdiff-logit-settings", multiPanelPage);

            navigationTreeNode.NavigationUpdate = node =>
            {
                // Builds a fresh MaxDiffLatentClassSettings holding the view's current values and
                // asks it whether they match its defaults. If they do and both flags are off, the
                // status is "Default".
                MaxDiffLatentClassSettings defaultSettings = new MaxDiffLatentClassSettings();
                defaultSettings.MaxIterations.Value = _logitSettingsView.MaxIterations;
                defaultSettings.ConvergenceLimit.Value = _logitSettingsView.ConvergenceLimit;
                defaultSettings.IncludedResponses = _logitSettingsView.IncludedResponses;
                node.Status = defaultSettings.IsDefault() && !_logitSettingsView.ShowCovarianceMatrix && !_logitSettingsView.RecreateOnTheFly ? "Default" : "Modified";
            };

            navigationTreeNode.Verify = () =>
            {
                string message = "";
                if (!_logitSettingsView.Verify(ref message))
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio", icon: UserInteractionIcon.Error);
                    return false;
                }
                return true;
            };

            navigationTreeNode.Save = () =>
            {
                _analysisModel.LogitSettings.MaxIterations.Value = _logitSettingsView.MaxIterations;
                _analysisModel.LogitSettings.ConvergenceLimit.Value = _logitSettingsView.ConvergenceLimit;
                _analysisModel.LogitSettings.IncludedResponses = _logitSettingsView.IncludedResponses;
                _analysisModel.ShowCovarianceMatrix = _logitSettingsView.ShowCovarianceMatrix;
                _analysisModel.RecreateOnTheFly = _logitSettingsView.RecreateOnTheFly;
            };

            navigationTreeNode.Reset = () =>
            {
                // Refills the view from a fresh default settings object with both flags off. The
                // model is untouched until Save.
                _logitSettingsView.Initialize(new MaxDiffLatentClassSettings(), _exercise, false, false);
            };

            navigationTreeNode.NavigationUpdate?.Invoke(navigationTreeNode);
        }

        private void AddConstraintsNode()
        {
            // Runs while the form is being configured, so a missing parent list shows this warning
            // during setup and no Constraints node is added.
            PredefinedList parentList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(_exercise.ListName);

            if (parentList == null)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("This exercise does not have a valid list (or parent list) associated with it at this time. Please associate a valid list with this exercise and then try to edit constraints again.", "Lighthouse Studio", icon: UserInteractionIcon.Warning);
                return;
            }

            _constraintsView = new MaxDiffConstraintsView
            {
                Dock = DockStyle.Fill
            };

            // The view gets a clone of the constraints, so its edits reach the model only through
            // Save. Scale constraints take effect only for Latent Class.
            _constraintsView.Initialize(parentList, _analysisModel.Constraints.Clone(),
                _analysisModel.AnalysisType == AnalysisType.MaxDiffLatentClass, _analysisModel.LatentClassSettings.UseScaleConstraints);

            MultiPanelPage multiPanelPage = new()
            {
                Dock = DockStyle.Fill
            };
            multiPanelPage.Controls.Add(_constraintsView);
            _multiPanel.Controls.Add(multiPanelPage);

            NavigationTreeNode navigationTreeNode = _navigationTreeView.AddNode("Constraints", "Constraints", GetHelpId(), multiPanelPage);

            navigationTreeNode.NavigationUpdate = _ =>
            {
                // "Modified" when any constraint exists or scale constraints are on.
                navigationTreeNode.Status = _constraintsView.Constraints.Count > 0 || _constraintsView.UseScaleConstraints ? "Modified" : "Default";
            };

            navigationTreeNode.Save = () =>
            {
                // The model takes the view's constraints collection. Scale constraints are written
                // only for Latent Class, the only type whose view was told to use them.
                _analysisModel.Constraints = _constraintsView.Constraints;
                if (_analysisModel.AnalysisType == AnalysisType.MaxDiffLatentClass)
                {
                    _analysisModel.LatentClassSettings.UseScaleConstraints.Value = _constraintsView.UseScaleConstraints;
                }
            };

            navigationTreeNode.Reset = () => _constraintsView.Reset();
            navigationTreeNode.NavigationUpdate?.Invoke(navigationTreeNode);
        }
    }
}
