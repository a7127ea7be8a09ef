/*
 * Builds the settings dialog for one ACBC analysis by adding a navigation-tree node and a matching
 * multipanel page for each settings section that the analysis type uses. Each section view is
 * filled from the working analysis model, and its node gets delegates that show a status text,
 * check input, restore defaults and write values back. ConfigureSettingsForm must run first,
 * because it sets the shared fields (project, exercise, model, data columns and data info) that
 * every Add*Node helper reads. A clone of the model taken at the start lets IsDirty compare the
 * working model against its starting state.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    using BRASATEC.Desktop.Application.Abstractions;
    using BRASATEC.Desktop.Data;
    using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
    using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
    using BRASATEC.Desktop.WinForms.Core;
    using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
    using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
    using BRASATEC.Extensions.Core;
    using BRASATEC.ZaldeVia.Interfaces;

    /// <summary>
    ///     Provides settings configuration for ACBC analyses.
    /// </summary>
    public class AcbcAnalysisSettingsFormConfiguration : IAnalysisSettingsFormConfiguration
    {
        #region Other fields

        /// <summary>
        ///     The Lighthouse Project.
        /// </summary>
        private ILighthouseProject _lighthouseProject;

        /// <summary>
        ///     The exercise.
        /// </summary>
        private AcbcExercise _exercise;

        /// <summary>
        ///     The analysis model.
        /// </summary>
        private AcbcExerciseAnalysisModel _analysisModel;

        /// <summary>
        ///     The original analysis model, used to determine isDirty.
        /// </summary>
        private AcbcExerciseAnalysisModel _originalAnalysisModel;

        /// <summary>
        ///     Navigation tree view control.
        /// </summary>
        private NavigationTreeView _navigationTreeView;

        /// <summary>
        ///     Multipanel with settings form pages.
        /// </summary>
        private MultiPanel _multiPanel;

        /// <summary>
        ///     The respondent numbering method selector control.
        /// </summary>
        private RespondentNumberingView _respondentNumberingMethodView;

        /// <summary>
        ///     The respondent filter control.
        /// </summary>
        private RespondentFilterView _respondentFilterView;

        /// <summary>
        ///     The sections to include control.
        /// </summary>
        private AcbcSectionsToIncludeView _sectionsToIncludeView;

        /// <summary>
        ///     The constructed list coding control.
        /// </summary>
        private AcbcCountsMissingLevelsCodingView _constructedListsCodingView;

        /// <summary>
        ///     The attribute info control.
        /// </summary>
        private AcbcAttributeModelView _attributeInfoView;

        /// <summary>
        ///     The task filter control.
        /// </summary>
        private AcbcTaskFilterView _taskFilterView;

        /// <summary>
        ///     The HB settings control.
        /// </summary>
        private AcbcHbSettingsView _hbSettingsView;

        /// <summary>
        ///     The monotone regression settings control.
        /// </summary>
        private AcbcMonotoneRegressionSettingsView _monoRegSettingsView;

        /// <summary>
        ///     The HB covariates settings control.
        /// </summary>
        private HbCovariatesSettingsView _hbCovariatesSettingsView;

        /// <summary>
        /// Search settings control
        /// </summary>
        private InteractionSearchSettingsView _interactionSearchSettingsView;

        /// <summary>
        /// None threshold settings
        /// </summary>
        private AcbcNoneThresholdSettingsView _noneThresholdSettingsView;

        /// <summary>
        /// Helps with HB covariates.
        /// </summary>
        private HBCovariateHelper _hbCovariateHelper;

        /// <summary>
        /// The data columns.
        /// </summary>
        private List<DataColumn> _dataColumns;

        /// <summary>
        /// Data info dictionary values.
        /// </summary>
        private Dictionary<string, DataInfo> _dataInfoDictionary;

        #endregion Other fields

        /// <summary>
        ///     Configures ACBC analysis settings view.
        /// </summary>
        /// <param name="lighthouseProject">The project.</param>
        /// <param name="analysisSettingsForm">The host.</param>
        /// <param name="analysisModel">The analysis model.</param>
        /// <param name="exercise">The exercise.</param>
        /// <param name="navigationTreeView">The navigation tree view.</param>
        /// <param name="multiPanel">The multipanel.</param>
        public void ConfigureSettingsForm(
            ILighthouseProject lighthouseProject,
            AnalysisSettingsForm analysisSettingsForm,
            IConjointAnalysisModel analysisModel,
            IExercise exercise,
            NavigationTreeView navigationTreeView,
            MultiPanel multiPanel)
        {
            // Every Add*Node helper below reads these fields, so they must all be assigned before
            // any node is built.
            _lighthouseProject = lighthouseProject;
            _exercise = (AcbcExercise) exercise;
            _analysisModel = (AcbcExerciseAnalysisModel) analysisModel;
            // The clone is taken before any view or node can change the model, so it holds the
            // baseline that IsDirty compares against.
            _originalAnalysisModel = ((AcbcExerciseAnalysisModel) analysisModel).Clone();
            _navigationTreeView = navigationTreeView;
            _multiPanel = multiPanel;
            // The helper is bound to the current alpha-matrix info; the Advanced node's Reset
            // replaces it after restoring population-model defaults.
            _hbCovariateHelper = new HBCovariateHelper(_analysisModel.HbSettings.PopulationModelSettings.AlphaMatrixInfo, _lighthouseProject);

            // Any exception from here on, including NotSupportedException for an unknown analysis
            // type, is shown in a dialog, and the tree keeps whatever nodes were added before the
            // failure.
            try
            {
                // A synthetic sequential-number column is put ahead of the project's schema
                // columns, so it appears in the column list used for respondent numbering and HB
                // covariates.
                var custom = new DataColumn("sys_SequentialRespNum", typeof(long));
                // Cast<DataColumn> turns the untyped schema column collection into a typed
                // sequence; ToList takes a snapshot that later nodes reuse.
                _dataColumns = new[] { custom }.Concat(_lighthouseProject.DataManager.Schema.Columns.Cast<DataColumn>()).ToList();

                // Only for HB analyses.
                if ((_analysisModel.AnalysisType == AnalysisType.AcbcHb) || (_analysisModel.AnalysisType == AnalysisType.AcbcMonotoneRegression))
                {
                    // For every other analysis type this field stays null, so the Attribute Coding
                    // node for interaction search receives a null dictionary.
                    _dataInfoDictionary = _lighthouseProject.DataManager.GetDataInfo(null, _dataColumns);
                }

                // The switch sets the title and also validates the type: an unsupported type
                // throws here, before any node is added.
                analysisSettingsForm.Text = _analysisModel.AnalysisType switch
                {
                    AnalysisType.AcbcCounts => "ACBC Counts Settings",
                    AnalysisType.AcbcHb => "ACBC/HB Settings",
                    AnalysisType.AcbcMonotoneRegression => "ACBC Monotone Regression Settings",
                    AnalysisType.AcbcInteractionSearch => "ACBC Interaction Search Tool Settings",
                    AnalysisType.AcbcNoneThreshold => "ACBC None Threshold Settings",
                    _ => throw new NotSupportedException()
                };

                // Include the numbering method for everything except none threshold.
                if (_analysisModel.AnalysisType != AnalysisType.AcbcNoneThreshold)
                {
                    // Node order in the tree follows call order; for example, ACBC Counts gives
                    // Respondent Id, Respondent Filter, Sections to Include, Constructed Lists.
                    AddRespondentNumberingNode();
                }

                // Respondent filter is shared across all models.
                AddRespondentFilterNode();

                // Counts.
                if (_analysisModel.AnalysisType == AnalysisType.AcbcCounts)
                {
                    // Both Counts pages share _analysisModel.CountsSettings: the first writes its
                    // flags into it on Save, and the second replaces it with the object its view
                    // returns.
                    AddCountsSectionsToIncludeNode();
                    AddCountsConstructedListMissingsNode();
                }

                // Attribute coding and task filtering apply to the three estimation-style types;
                // Counts and None Threshold skip them.
                if (_analysisModel.AnalysisType.IsOneOf(
                    AnalysisType.AcbcHb,
                    AnalysisType.AcbcInteractionSearch,
                    AnalysisType.AcbcMonotoneRegression))
                {
                    // Attribute coding panel.
                    AddAttributeModelNode();

                    // Task filter panel.
                    AddTaskFilterNode();
                }

                // HB additional nodes.
                if (_analysisModel.AnalysisType == AnalysisType.AcbcHb)
                {
                    // For ACBC/HB the full order is Respondent Id, Respondent Filter, Attribute
                    // Coding, Task Filter, Estimation Settings, Advanced, Advanced Output Options.
                    AddHbSettingsNode();

                    // Add HB advanced settings.
                    AddHbAdvancedSettingsNode();
                }

                // Interaction Search.
                if (_analysisModel.AnalysisType == AnalysisType.AcbcInteractionSearch)
                {
                    // This adds the page that holds the confidence interval and the optional .hbu
                    // file.
                    AddInteractionSearchSettingsNode();
                }

                if (_analysisModel.AnalysisType == AnalysisType.AcbcMonotoneRegression)
                {
                    // Monotone regression gets its own Estimation Settings page, separate from the
                    // HB one.
                    AddMonoRegSettingsNode();
                }

                if (_analysisModel.AnalysisType == AnalysisType.AcbcNoneThreshold)
                {
                    // None Threshold has no Respondent Id node, so its tree starts with Respondent
                    // Filter.
                    AddNoneThresholdSettingsNode();
                }

                // This is called for every type, but it adds a node only for ACBC/HB.
                AddAdditionalOutputOptionsNode();

                // Select the root node.
                _navigationTreeView.SelectedNode = _navigationTreeView.Nodes[0];

                // Force the refresh; for the root node, this will set the initial help topic.
                if (_navigationTreeView.VerifySelectedNode())
                {
                    // Each node's NavigationUpdate is also invoked once when the node is built;
                    // invoking it again for the selected first node refreshes that node's status
                    // and help after selection.
                    _navigationTreeView.SelectedNavigationNode?.NavigationUpdate?.Invoke(_navigationTreeView.SelectedNavigationNode);
                }
            }
            catch (Exception ex)
            {
                // The error text is shown in a modal dialog with an OK button and an error icon.
                LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        /// <summary>
        /// The isDirty flag.
        /// </summary>
        public bool IsDirty
        {
            // Save delegates write into _analysisModel, so this reports a change only after Equals
            // finds a difference from the start-time clone; edits still sitting in the views do
            // not count.
            get => !_analysisModel.Equals(_originalAnalysisModel);
        }

        /// <summary>
        /// Gets the help ID
        /// </summary>
        private string GetHelpId()
        {
            // These IDs are used by the pages that call GetHelpId; several pages pass fixed IDs of
            // their own instead.
            return _analysisModel.AnalysisType switch
            {
                AnalysisType.AcbcCounts => "acbc-counting-analysis",
                AnalysisType.AcbcMonotoneRegression => "acbc-mono-reg-settings",
                AnalysisType.AcbcInteractionSearch => "acbc-interaction-search-tool",
                AnalysisType.AcbcHb => "acbc-hb-estimation",
                AnalysisType.AcbcNoneThreshold => "acbc-purchase-likelihood",
                _ => throw new NotSupportedException()
            };
        }

        /// <summary>
        ///     Shows the results of the error queries and determines whether the settings are valid.
        /// </summary>
        /// <param name="queries">Error queries for the verifier.</param>
        private bool VerifyErrorQueries(ISupportErrorQueries queries)
        {
            // Passing null asks the settings object for all of its error results at once, which
            // are then shown by severity.
            var errors = queries.QueryErrors(null).ToList();

            // Only the first hard error is shown, and it blocks verification; missing or invalid
            // inputs are handled below as warnings.
            var errorIndex = errors.FindIndex(e => e.Type == ErrorQueryResultType.Error);

            if (errorIndex != -1)
            {
                _ = LighthouseApplicationSingleton.Instance.DialogService.Present(errors[errorIndex].Message);
                // Returning false tells the navigation tree that this node did not pass
                // verification.
                return false;
            }

            // Aggregate with an empty seed puts "\r\n" before each message, so two messages "A"
            // and "B" become "\r\nA\r\nB", starting with a blank line.
            var message = errors.Where(e => e.Type == ErrorQueryResultType.MissingInput).Select(e => e.Message).Aggregate("", (s, s1) => s + "\r\n" + s1);
            
            // Show missing inputs first if there are any.
            if (message != "")
            {
                _ = LighthouseApplicationSingleton.Instance.DialogService.Present(message);
            }

            // Invalid-input messages go in a second dialog after any missing-input dialog, and
            // neither changes the result.
            message = errors.Where(e => e.Type == ErrorQueryResultType.InvalidInput).Select(e => e.Message).Aggregate("", (s, s1) => s + "\r\n" + s1);

            if (message != "")
            {
                _ = LighthouseApplicationSingleton.Instance.DialogService.Present(message);
            }

            // Missing and invalid inputs are only reported, so verification still passes when no
            // hard Error result exists.
            return true;
        }

        /// <summary>
        ///     Adds the respondent numbering to the tree.
        /// </summary>
        private void AddRespondentNumberingNode()
        {
            // The view is filled entirely through property setters from the model's current
            // numbering method and variable.
            _respondentNumberingMethodView = new RespondentNumberingView
            {
                Dock = System.Windows.Forms.DockStyle.Fill,
                NumberingMethod = _analysisModel.RespondentNumberingMethod,
                OtherNumberingVariables = _dataColumns.Where(x => !x.ColumnName.IsOneOf("sys_RespNum", "sys_SequentialRespNum")).Select(x => x.ColumnName),
                SelectedOtherNumberingVariable = _analysisModel.RespondentNumberingVariable
            };

            var page = new MultiPanelPage
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };

            page.Controls.Add(_respondentNumberingMethodView);
            _multiPanel.Controls.Add(page);

            // The node's title and page key are the same text, and the help ID depends on the
            // analysis type.
            var node = _navigationTreeView.AddNode("Respondent Id", "Respondent Id", GetHelpId(), page);


            // The status shows the variable the view resolves for its current method, rather than
            // a Modified/Default flag.
            node.NavigationUpdate = treeNode => { node.Status = _respondentNumberingMethodView.GetNumberingVariable(); };
            node.Verify = () =>
            {
                // The Other method is valid only when a column is also chosen; Internal and the
                // other methods need no selection.
                if (_respondentNumberingMethodView.NumberingMethod == RespondentNumberingMethod.Other && string.IsNullOrEmpty(_respondentNumberingMethodView.SelectedOtherNumberingVariable))
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Please select a respondent numbering variable.");
                    return false;
                }

                return true;
            };
            // Reset changes only the method; a previously chosen other variable stays selected in
            // the view.
            node.Reset = () => _respondentNumberingMethodView.NumberingMethod = RespondentNumberingMethod.Internal;
            node.Save = () =>
            {
                _analysisModel.RespondentNumberingMethod = _respondentNumberingMethodView.NumberingMethod;
                // The model stores the resolved variable from GetNumberingVariable, not the raw
                // dropdown selection.
                _analysisModel.RespondentNumberingVariable = _respondentNumberingMethodView.GetNumberingVariable();
            };
            // Invoking NavigationUpdate once here gives the node its status before the user visits
            // it; the same last step ends every Add*Node helper.
            node.NavigationUpdate?.Invoke(node);
        }

        /// <summary>
        ///     Adds the respondent filter.
        /// </summary>
        private void AddRespondentFilterNode()
        {
            _respondentFilterView = new RespondentFilterView
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };

            // The view is given the project and the model's current filter list; the true flag
            // goes to the view's own Initialize.
            _respondentFilterView.Initialize(_lighthouseProject, _analysisModel.RespondentFilters, true);

            var page = new MultiPanelPage
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };

            page.Controls.Add(_respondentFilterView);
            _multiPanel.Controls.Add(page);

            var node = _navigationTreeView.AddNode("Respondent Filter", "Respondent Filter", GetHelpId(), page);

            node.NavigationUpdate = treeNode =>
            {
                // The status depends only on whether the view currently holds at least one filter.
                node.Status = _respondentFilterView.RespondentFilters.Count > 0 ? "Filtered" : "Include All Respondents";
            };

            node.Save = () =>
            {
                // The view must commit its own edits before its RespondentFilters list is read.
                _respondentFilterView.Save();
                // ToList puts a new list in the model instead of the view's own collection.
                _analysisModel.RespondentFilters = _respondentFilterView.RespondentFilters.ToList();
            };

            // Reset re-initializes the view with an empty filter set; the model keeps its filters
            // until Save runs.
            node.Reset = () => _respondentFilterView.Initialize(_lighthouseProject, new string[] { }, true);
            node.NavigationUpdate?.Invoke(node);
        }

        /// <summary>
        ///     Adds the sections to include.
        /// </summary>
        private void AddCountsSectionsToIncludeNode()
        {
            // The view reads its starting state from the shared CountsSettings passed to its
            // constructor.
            _sectionsToIncludeView = new AcbcSectionsToIncludeView(_analysisModel.CountsSettings)
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };

            var page = new MultiPanelPage();

            page.Controls.Add(_sectionsToIncludeView);
            _multiPanel.Controls.Add(page);

            var node = _navigationTreeView.AddNode("Sections to Include", "Sections to Include", GetHelpId(), page);

            node.NavigationUpdate = treeNode => { node.Status = _sectionsToIncludeView.GetStatus(); };
            node.Save = () =>
            {
                // The view commits its edits first; then its four include flags are copied into
                // the shared CountsSettings object.
                _sectionsToIncludeView.Save();
                _analysisModel.CountsSettings.IncludeByo = _sectionsToIncludeView.IncludeBYO;
                _analysisModel.CountsSettings.IncludeMustHaveAndUnacceptables = _sectionsToIncludeView.IncludeMhUnacc;
                _analysisModel.CountsSettings.IncludeScreeners = _sectionsToIncludeView.IncludeScreeners;
                _analysisModel.CountsSettings.IncludeTournament = _sectionsToIncludeView.IncludeTournament;
            };
            // Reset is assigned as a method group, so defaults are restored entirely inside the
            // view.
            node.Reset = _sectionsToIncludeView.Reset;
            node.NavigationUpdate?.Invoke(node);
        }

        /// <summary>
        ///     Adds the constructed lists.
        /// </summary>
        private void AddCountsConstructedListMissingsNode()
        {
            _constructedListsCodingView = new AcbcCountsMissingLevelsCodingView
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };

            // This view is also filled from CountsSettings, the same object the Sections to
            // Include node writes into.
            _constructedListsCodingView.Initialize(_analysisModel.CountsSettings);

            var page = new MultiPanelPage();

            page.Controls.Add(_constructedListsCodingView);
            _multiPanel.Controls.Add(page);

            var node = _navigationTreeView.AddNode("Constructed Lists", "Constructed Lists", GetHelpId(), page);

            node.NavigationUpdate = treeNode => { node.Status = node.Status = _constructedListsCodingView.GetStatus(); };
            // The view's Save takes the current CountsSettings and returns the object that becomes
            // the model's settings.
            node.Save = () => { _analysisModel.CountsSettings = _constructedListsCodingView.Save(_analysisModel.CountsSettings); };
            node.Reset = _constructedListsCodingView.Reset;
            node.NavigationUpdate?.Invoke(node);
        }

        /// <summary>
        ///     Adds the attribute coding.
        /// </summary>
        private void AddAttributeModelNode()
        {
            _attributeInfoView = new AcbcAttributeModelView
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };

            // The view gets the exercise, the working model, the data info (null unless HB or
            // monotone regression) and the project.
            _attributeInfoView.Initialize(_exercise, _analysisModel, _dataInfoDictionary, _lighthouseProject);

            var page = new MultiPanelPage();

            page.Controls.Add(_attributeInfoView);
            _multiPanel.Controls.Add(page);

            // This node uses a fixed help ID, so its help does not change with the analysis type.
            var node = _navigationTreeView.AddNode("Attribute Coding", "Attribute Coding", "acbc-hb-attributes-tab", page);

            // Status is a simple flag driven by the view's own IsModified check.
            node.NavigationUpdate = treeNode => { node.Status = _attributeInfoView.IsModified() ? "Modified" : "Default"; };
            node.Verify = _attributeInfoView.Verify;
            node.Save = () =>
            {
                // The view returns a model object, but only its attribute list manager is copied;
                // its other properties are ignored.
                var tmpAcbcModel = _attributeInfoView.Save();
                _analysisModel.AnalysisAttributeListManager = tmpAcbcModel.AnalysisAttributeListManager;
            };
            node.Reset = _attributeInfoView.Reset;
            node.NavigationUpdate?.Invoke(node);
        }

        /// <summary>
        ///     Adds the task filter.
        /// </summary>
        private void AddTaskFilterNode()
        {
            // Unlike most views here, this one reads exercise, model and project through its
            // constructor.
            _taskFilterView = new AcbcTaskFilterView(_exercise, _analysisModel, _lighthouseProject)
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };

            var page = new MultiPanelPage();

            page.Controls.Add(_taskFilterView);
            _multiPanel.Controls.Add(page);

            var node = _navigationTreeView.AddNode("Task Filter", "Task Filter", "acbc-hb-task-filter-tab", page);

            node.NavigationUpdate = treeNode => { node.Status = _taskFilterView.IsModified() ? "Modified" : "Default"; };
            node.Verify = () =>
            {
                // A failed view check means no task type is left included, and the user is told
                // so.
                if (!_taskFilterView.Verify())
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("At least one task must be included.");
                    return false;
                }

                return true;
            };
            node.Save = () =>
            {
                _taskFilterView.Save();
                // The four values copied here also exist on CountsSettings, but this node writes
                // the model-level properties.
                _analysisModel.AttributesExcludedFromByo = _taskFilterView.ByoExcludedAtts;
                _analysisModel.IncludeByo = _taskFilterView.IncludeByo;
                _analysisModel.IncludeScreener = _taskFilterView.IncludeScreener;
                _analysisModel.IncludeTournament = _taskFilterView.IncludeTournament;
            };
            node.Reset = _taskFilterView.Reset;
            node.NavigationUpdate?.Invoke(node);
        }

        /// <summary>
        ///     Adds HB settings.
        /// </summary>
        private void AddHbSettingsNode()
        {
            _hbSettingsView = new AcbcHbSettingsView
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };

            // The view works on the model's HbSettings object, the same object that Verify queries
            // below.
            _hbSettingsView.Initialize(_analysisModel.HbSettings, _analysisModel);

            var page = new MultiPanelPage();

            page.Controls.Add(_hbSettingsView);
            _multiPanel.Controls.Add(page);

            var node = _navigationTreeView.AddNode("Estimation Settings", "Estimation Settings", "acbc-hb-estimation-settings", page);

            node.NavigationUpdate = treeNode => { node.Status = _hbSettingsView.IsModified() ? "Modified" : "Default"; };
            // No Save delegate is assigned; verification runs error queries against
            // _analysisModel.HbSettings.
            node.Verify = () => VerifyErrorQueries(_analysisModel.HbSettings);
            node.Reset = _hbSettingsView.Reset;
            node.NavigationUpdate?.Invoke(node);
        }

        /// <summary>
        ///     Adds the HB advanced settings.
        /// </summary>
        private void AddHbAdvancedSettingsNode()
        {
            _hbCovariatesSettingsView = new HbCovariatesSettingsView
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };

            // With no covariates defined yet, the helper fills them from the data columns before
            // the view is initialized, so the page opens with candidates.
            if (_analysisModel.HbSettings.PopulationModelSettings.AlphaMatrixInfo.XmlCovariates.Length == 0)
            {
                _hbCovariateHelper.RefreshCovariates(_dataColumns, _dataInfoDictionary);
            }

            // The callback reads the _hbCovariateHelper field each time it runs, so after Reset
            // replaces the helper it uses the new one.
            _hbCovariatesSettingsView.Initialize(_analysisModel.HbSettings, () => { _hbCovariateHelper.RefreshCovariates(_dataColumns, _dataInfoDictionary); });
            // A section opens only when its feature is active; for example, the covariates section
            // is expanded only when the alpha matrix type is Covariates.
            _hbCovariatesSettingsView.CovariatesClosed = _analysisModel.HbSettings.PopulationModelSettings.AlphaMatrixInfo.XmlType == Desktop.Data.AlphaMatrixInfo.AlphaMatrixType.Covariates ? false : true;
            _hbCovariatesSettingsView.PriorAlphaClosed = _analysisModel.HbSettings.PopulationModelSettings.AlphaMatrixInfo.XmlType == Desktop.Data.AlphaMatrixInfo.AlphaMatrixType.CustomPrior ? false : true;
            // The prior covariance section follows its Enabled flag: it is open when enabled and
            // closed otherwise.
            _hbCovariatesSettingsView.PriorCovMatrixClosed = _analysisModel.HbSettings.PopulationModelSettings.PriorCovarianceMatrixInfo.Enabled ? false : true;

            var page = new MultiPanelPage();

            page.Controls.Add(_hbCovariatesSettingsView);
            _multiPanel.Controls.Add(page);

            // Like Attribute Coding and Task Filter, this node has its own fixed help ID.
            var node = _navigationTreeView.AddNode("Advanced", "Advanced", "cbc-hb-advanced-settings", page);

            node.NavigationUpdate = treeNode => { node.Status = _hbCovariatesSettingsView.IsModified() ? "Modified" : "Default"; };
            // Only the population-model part of the HB settings is checked for this page.
            node.Verify = () => VerifyErrorQueries(_analysisModel.HbSettings.PopulationModelSettings);
            // Unlike the other Reset delegates, this one changes the model itself straight away,
            // so IsDirty can report a change before any Save runs.
            node.Reset = () =>
            {
                _analysisModel.HbSettings.PopulationModelSettings.ResetDefaults();
                // The helper is recreated after ResetDefaults, so it is bound to the alpha-matrix
                // info as it stands after the reset.
                _hbCovariateHelper = new HBCovariateHelper(_analysisModel.HbSettings.PopulationModelSettings.AlphaMatrixInfo, _lighthouseProject);
                _analysisModel.HbSettings.PopulationModelSettings.PriorCovarianceMatrixInfo.Enabled = false;
                // The view is re-initialized with the reset settings, and its refresh callback
                // again reads the helper field.
                _hbCovariatesSettingsView.Initialize(_analysisModel.HbSettings, () =>
                {
                    _hbCovariateHelper.RefreshCovariates(_dataColumns, _dataInfoDictionary);
                });

                // This repeats the start-up rule: an empty covariate list is filled again from the
                // data columns.
                if (_analysisModel.HbSettings.PopulationModelSettings.AlphaMatrixInfo.XmlCovariates.Length == 0)
                {
                    _hbCovariateHelper.RefreshCovariates(_dataColumns, _dataInfoDictionary);
                }

                // The view redraws after its settings object and covariates have changed.
                _hbCovariatesSettingsView.RefreshDisplay();
            };
            node.NavigationUpdate?.Invoke(node);
        }


        /// <summary>
        ///     Adds interaction search settings.
        /// </summary>
        private void AddInteractionSearchSettingsNode()
        {
            // The view's starting values come straight from the model's interaction-search
            // properties.
            _interactionSearchSettingsView = new InteractionSearchSettingsView
            {
                Dock = System.Windows.Forms.DockStyle.Fill,
                HbuFile = _analysisModel.InteractionSearchHbuFile,
                ConfidenceInterval = _analysisModel.InteractionSearchConfidenceInterval
            };

            var page = new MultiPanelPage
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };

            page.Controls.Add(_interactionSearchSettingsView);
            _multiPanel.Controls.Add(page);

            var node = _navigationTreeView.AddNode("Search Settings", "Search Settings", GetHelpId(), page);

            // Default means exactly the Reset values, a .05 interval and no file; for example, an
            // interval of .10, or any file name, shows Modified.
            node.NavigationUpdate = treeNode => { node.Status = _interactionSearchSettingsView.ConfidenceInterval == .05 && string.IsNullOrEmpty(_interactionSearchSettingsView.HbuFile) ? "Default" : "Modified"; };
            node.Verify = () =>
            {
                // An empty file name is accepted, so only a given file is checked.
                if (!string.IsNullOrEmpty(_interactionSearchSettingsView.HbuFile))
                {
                    try
                    {
                        // Only the extension is compared, ignoring case: "utils.HBU" passes and
                        // "utils.csv" fails; the check is not about whether the file exists.
                        if (System.IO.Path.GetExtension(_interactionSearchSettingsView.HbuFile).ToLower() != ".hbu")
                        {
                            throw new Exception("Only .hbu files are allowed for individual-level utility files.");
                        }
                    }
                    catch (Exception e)
                    {
                        // Any exception in the try block, including the one thrown above, is shown
                        // as a message and fails verification.
                        LighthouseApplicationSingleton.Instance.DialogService.Present(e.Message);
                        return false;
                    }
                }

                return true;
            };
            node.Save = () =>
            {
                _analysisModel.InteractionSearchConfidenceInterval = _interactionSearchSettingsView.ConfidenceInterval;
                _analysisModel.InteractionSearchHbuFile = _interactionSearchSettingsView.HbuFile;
            };
            node.Reset = () =>
            {
                // These values are the same ones the status check treats as Default.
                _interactionSearchSettingsView.ConfidenceInterval = .05;
                _interactionSearchSettingsView.HbuFile = "";
            };
            node.NavigationUpdate?.Invoke(node);
        }

        /// <summary>
        ///     Adds monotone regression settings.
        /// </summary>
        private void AddMonoRegSettingsNode()
        {
            // The view is built from the model's current monotone regression settings, and its
            // Save returns a replacement object.
            _monoRegSettingsView = new AcbcMonotoneRegressionSettingsView(_analysisModel.MonotoneRegressionSettings)
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };

            var page = new MultiPanelPage();

            page.Controls.Add(_monoRegSettingsView);
            _multiPanel.Controls.Add(page);

            var node = _navigationTreeView.AddNode("Estimation Settings", "Estimation Settings", "acbc-mono-reg-settings", page);

            node.NavigationUpdate = treeNode => { node.Status = _monoRegSettingsView.IsModified() ? "Modified" : "Default"; };
            node.Verify = _monoRegSettingsView.Verify;
            // The model's settings are replaced wholesale by the object the view returns.
            node.Save = () => _analysisModel.MonotoneRegressionSettings = _monoRegSettingsView.Save();
            node.Reset = _monoRegSettingsView.Reset;
            node.NavigationUpdate?.Invoke(node);
        }

        /// <summary>
        /// Adds none threshold settings.
        /// </summary>
        private void AddNoneThresholdSettingsNode()
        {
            _noneThresholdSettingsView = new AcbcNoneThresholdSettingsView
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };

            // Besides the exercise and the model, the view gets the stored runs read for this
            // exercise by its name.
            _noneThresholdSettingsView.Initialize(_exercise, _analysisModel, _lighthouseProject.DataManager.ReadRunsForExercise(_exercise.Name));

            var page = new MultiPanelPage
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };

            page.Controls.Add(_noneThresholdSettingsView);
            _multiPanel.Controls.Add(page);

            var node = _navigationTreeView.AddNode("Settings", "Settings", GetHelpId(), page);

            node.NavigationUpdate = treeNode => { node.Status = _noneThresholdSettingsView.IsModified() ? "Modified" : "Default"; };
            node.Verify = _noneThresholdSettingsView.Verify;
            // Save, Verify and Reset all belong to the view; any model change comes only through
            // the view, which was given _analysisModel.
            node.Save = _noneThresholdSettingsView.Save;
            node.Reset = _noneThresholdSettingsView.Reset;
            node.NavigationUpdate?.Invoke(node);
        }

        /// <summary>
        ///     Adds additional output options.
        /// </summary>
        private void AddAdditionalOutputOptionsNode()
        {
            // ACBC/HB is the only analysis type with hbu/hbc files.
            var additionalOutputFiles = (_analysisModel.AnalysisType == AnalysisType.AcbcHb) ? (ISupportAdditionalOutputFiles) _analysisModel.HbSettings : null;

            // Only ACBC/HB gets a non-null value, so only that type shows this node.
            if (additionalOutputFiles != null)
            {
                // Add the model as a child node 
                var additionalFilesViewPanelPage = new AdditionalFilesViewPanelPage
                {
                    Dock = System.Windows.Forms.DockStyle.Fill
                };

                additionalFilesViewPanelPage.Initialize(additionalOutputFiles);
                // This view is itself a panel page, so it is added to the multipanel directly,
                // without a wrapping MultiPanelPage.
                _multiPanel.Controls.Add(additionalFilesViewPanelPage);

                // The node is keyed to the page object, and its help ID depends on the analysis
                // type.
                var node = _navigationTreeView.AddNode("Advanced Output Options", "Advanced Output Options", GetHelpId(), additionalFilesViewPanelPage);

                node.NavigationUpdate = treeNode =>
                {
                    // The status counts selected output files, using the treeNode argument rather
                    // than the captured node.
                    var selectedCount = additionalFilesViewPanelPage.GetSelectedOptionCount();
                    var ext = selectedCount == 1 ? "" : "s";
                    // For example, 0 selected shows "Default", 1 shows "1 file" and 3 shows "3
                    // files".
                    treeNode.Status = selectedCount == 0 ? "Default" : $"{selectedCount} file{ext}";
                };

                // Save writes the selected files back through the HB settings' additional-output
                // interface.
                node.Save = () => additionalFilesViewPanelPage.Save(additionalOutputFiles);
                // Reset clears the page's selections; the HB settings change only when Save runs.
                node.Reset = additionalFilesViewPanelPage.ResetOptions;
                node.NavigationUpdate?.Invoke(node);
            }
        }
    }
}
