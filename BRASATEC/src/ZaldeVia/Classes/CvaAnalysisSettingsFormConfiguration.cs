/*
 * Builds the navigation tree and panel pages of an analysis settings form for a CVA exercise and
 * links each page to the analysis model being edited. ConfigureSettingsForm stores the project,
 * exercise, model and a clone of the model. It then adds the numbering, filter, task, estimation
 * (only for CvaHb), constraints and scale nodes in that order and selects the first node. Each
 * node carries delegates: NavigationUpdate writes its status text, Verify blocks leaving the page
 * with an alert dialog, Save copies the control's values into the shared _analysisModel, and Reset
 * restores defaults in the control. IsDirty compares the edited model against the clone taken at
 * configure time.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.ViewModels;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Must be configured through ConfigureSettingsForm before IsDirty is read, because every field
    /// is null until then.
    /// </summary>
    public class CvaAnalysisSettingsFormConfiguration : IAnalysisSettingsFormConfiguration
    {
        private Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject _lighthouseProject;
        private CvaExercise _exercise;
        private CvaExerciseAnalysisModel _analysisModel;
        /// <summary>
        /// Baseline snapshot for IsDirty; Save delegates write only to _analysisModel, so this copy
        /// stays as it was when the form opened.
        /// </summary>
        private CvaExerciseAnalysisModel _originalAnalysisModel;
        private NavigationTreeView _navigationTreeView;
        private MultiPanel _multiPanel;

        /// <summary>
        /// Candidate respondent numbering columns: a synthetic sys_SequentialRespNum column first,
        /// followed by every column in the project data schema.
        /// </summary>
        private List<DataColumn> _dataColumns;

        private RespondentNumberingView _respondentNumberingMethodView;
        private RespondentFilterView _respondentFilterView;
        private CvaTaskFilterUserControl _cvaTaskFilterUserControl;
        private CvaConstraintsUserControl _cvaConstraintsUserControl;
        private CvaScaleSettingsUserControl _cvaScaleSettingsUserControl;

        /// <summary>
        /// The casts and the clone run before the try block, so an exercise or model that is not a
        /// CVA type throws to the caller instead of showing the error dialog.
        /// </summary>
        public void ConfigureSettingsForm(
            Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject lighthouseProject,
            AnalysisSettingsForm analysisSettingsForm, 
            IConjointAnalysisModel analysisModel, 
            IExercise exercise, 
            NavigationTreeView navigationTreeView, 
            MultiPanel multiPanel
        )
        {
            _lighthouseProject = lighthouseProject;
            _exercise = (CvaExercise)exercise;
            _analysisModel = (CvaExerciseAnalysisModel)analysisModel;
            // Cloned before any node is built, so the baseline holds the model's state before any
            // Save delegate has run.
            _originalAnalysisModel = ((CvaExerciseAnalysisModel)analysisModel).Clone();
            _navigationTreeView = navigationTreeView;
            _multiPanel = multiPanel;

            try
            {
                // The synthetic column is typed long and placed ahead of the schema columns, so it
                // is the first entry in the list.
                _dataColumns = new List<DataColumn>()
                {
                    new DataColumn("sys_SequentialRespNum", typeof(long))
                }.Concat(_lighthouseProject.DataManager.Schema.Columns.Cast<DataColumn>()).ToList();

                // An analysis type other than the three CVA types throws NotSupportedException,
                // which the catch below turns into an error dialog, and no nodes are added.
                analysisSettingsForm.Text = _analysisModel.AnalysisType switch
                {
                    AnalysisType.CvaHb => "CVA/HB Settings",
                    AnalysisType.CvaMonotoneRegression => "CVA Monotone Regression Settings",
                    AnalysisType.CvaOls => "CVA Ordinary Least Squares Settings",
                    _ => throw new NotSupportedException()
                };

                AddRespondentNumberingNode();
                AddRespondentFilterNode();
                AddTaskFilterNode();
                // The estimation settings node exists only for HB, between the task filter and
                // constraints nodes; the other CVA types get five nodes.
                if (_analysisModel.AnalysisType == AnalysisType.CvaHb)
                {
                    AddHbSettingsNode();
                }
                AddConstraintsNode();
                AddScaleNode();

                // Selects the first node added and runs its NavigationUpdate only if
                // VerifySelectedNode returns true.
                _navigationTreeView.SelectedNode = _navigationTreeView.Nodes[0];
                if (_navigationTreeView.VerifySelectedNode())
                {
                    _navigationTreeView.SelectedNavigationNode?.NavigationUpdate?.Invoke(_navigationTreeView.SelectedNavigationNode);
                }
            }
            catch (Exception ex)
            {
                // Any exception from building columns, the title or the nodes is shown here, and
                // the nodes added before the failure stay in the form.
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    ex.Message, 
                    "Lighthouse Studio", 
                    UserInteractionOption.OK, 
                    UserInteractionIcon.Error);
            }
        }

        /// <summary>
        /// True when Equals reports that the edited model differs from the clone, typically after a
        /// Save delegate has changed a value.
        /// </summary>
        public bool IsDirty =>
            !_analysisModel.Equals(_originalAnalysisModel);

        /// <summary>
        /// Help id shared by the numbering, filter, constraints and scale nodes; the task filter
        /// and estimation nodes pass fixed ids instead. It throws for the same unsupported types as
        /// the title switch.
        /// </summary>
        private string GetHelpId() =>
            _analysisModel.AnalysisType switch
            {
                AnalysisType.CvaHb => "running-cva-hb",
                AnalysisType.CvaMonotoneRegression => "cva-monotone-regression",
                AnalysisType.CvaOls => "cva-ordinary-least-squares",
                _ => throw new NotSupportedException()
            };

        private void AddRespondentNumberingNode()
        {
            _respondentNumberingMethodView = new RespondentNumberingView
            {
                Dock = System.Windows.Forms.DockStyle.Fill,
                NumberingMethod = _analysisModel.RespondentNumberingMethod,
                OtherNumberingVariables = _dataColumns.Where(x => !x.ColumnName.IsOneOf("sys_RespNum", "sys_SequentialRespNum")).Select(x => x.ColumnName),
                SelectedOtherNumberingVariable = _analysisModel.RespondentNumberingVariable
            };

            var respondentNumberingPanelPage = new MultiPanelPage
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };
            respondentNumberingPanelPage.Controls.Add(_respondentNumberingMethodView);

            _multiPanel.Controls.Add(respondentNumberingPanelPage);

            var node = _navigationTreeView.AddNode("Respondent Id", "Respondent Id", GetHelpId(), respondentNumberingPanelPage);

            // Status shows whatever variable name GetNumberingVariable reports for the current
            // view state.
            node.NavigationUpdate = (_) =>
            {
                node.Status = _respondentNumberingMethodView.GetNumberingVariable();
            };
            // Blocks navigation only when the Other method is chosen with no variable; every other
            // method passes without a variable.
            node.Verify = () =>
            {
                // Check if they selected a variable to be used.
                if (_respondentNumberingMethodView.NumberingMethod == RespondentNumberingMethod.Other && string.IsNullOrEmpty(_respondentNumberingMethodView.SelectedOtherNumberingVariable))
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        "Please select a respondent numbering variable.",
                        "Lighthouse Studio",
                        UserInteractionOption.OK,
                        UserInteractionIcon.Alert
                    );

                    return false;
                }

                return true;
            };
            // Reset sets only the method back to Internal and leaves
            // SelectedOtherNumberingVariable untouched.
            node.Reset = () =>
            {
                _respondentNumberingMethodView.NumberingMethod = RespondentNumberingMethod.Internal;
            };
            node.Save = () =>
            {
                _analysisModel.RespondentNumberingMethod = _respondentNumberingMethodView.NumberingMethod;
                // Stores GetNumberingVariable's result, the same value shown as status, rather
                // than SelectedOtherNumberingVariable directly.
                _analysisModel.RespondentNumberingVariable = _respondentNumberingMethodView.GetNumberingVariable();
            };
            // Run once at construction so the tree shows a status before the user opens the page;
            // every node-building method ends this way.
            node.NavigationUpdate?.Invoke(node);
        }

        private void AddRespondentFilterNode()
        {
            _respondentFilterView = new RespondentFilterView
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };
            // The view is loaded with the model's current filters; this node gets no Verify
            // delegate, so any filter set, including none, is accepted.
            _respondentFilterView.Initialize(_lighthouseProject, _analysisModel.RespondentFilters, true);

            var respondentFilterPanelPage = new MultiPanelPage
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };
            respondentFilterPanelPage.Controls.Add(_respondentFilterView);

            _multiPanel.Controls.Add(respondentFilterPanelPage);

            var node = _navigationTreeView.AddNode("Respondent Filter", "Respondent Filter", GetHelpId(), respondentFilterPanelPage);
            
            node.NavigationUpdate = (_) =>
            {
                // Any filter at all gives "Filtered"; an empty list means every respondent is
                // used.
                node.Status = _respondentFilterView.RespondentFilters.Count > 0 ? "Filtered" : "Include All Respondents";
            };

            node.Save = () =>
            {
                // The view's own Save runs first so that RespondentFilters reflects the user's
                // edits before they are copied; ToList gives the model a separate list.
                _respondentFilterView.Save();
                _analysisModel.RespondentFilters = _respondentFilterView.RespondentFilters.ToList();
            };
            node.Reset = () =>
            {
                // Reset reloads the view with an empty filter list instead of the model's filters.
                _respondentFilterView.Initialize(_lighthouseProject, Array.Empty<string>(), true);
            };
            node.NavigationUpdate?.Invoke(node);
        }

        private void AddTaskFilterNode()
        {
            _cvaTaskFilterUserControl = new CvaTaskFilterUserControl
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };

            // One label per task, using the exercise name and a 1-based number: an exercise named
            // Cars with TaskCount 3 gives Cars_1, Cars_2 and Cars_3.
            var tasks = new List<string>();
            for (int i = 0; i < _exercise.DesignParams.TaskCount; i++)
            {
                tasks.Add($"{_exercise.Name}_{i + 1}");
            }

            _cvaTaskFilterUserControl.Initialize(
                tasks,
                _analysisModel.GetTasksIncluded(_exercise.DesignParams.TaskCount)
            );

            var taskFilterPanelPage = new MultiPanelPage();

            taskFilterPanelPage.Controls.Add(_cvaTaskFilterUserControl);

            _multiPanel.Controls.Add(taskFilterPanelPage);

            var taskFilterNode = _navigationTreeView.AddNode("Task Filter", "Task Filter", "acbc-hb-task-filter-tab", taskFilterPanelPage);
            // Counts are compared with the label list: with 5 tasks and 3 checked the status is "3
            // included", and with all 5 checked it is "All Included".
            taskFilterNode.NavigationUpdate = node =>
            {
                var include = _cvaTaskFilterUserControl.GetIncludedTasks();

                node.Status = include.Count() == tasks.Count ? "All Included" : $"{include.Count()} included";
            };
            taskFilterNode.Verify = () =>
            {
                // At least one task must stay included, otherwise the alert is shown and
                // navigation is refused.
                if (!_cvaTaskFilterUserControl.GetIncludedTasks().Any())
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        "At least one task must be included.",
                        "Lighthouse Studio",
                        UserInteractionOption.OK,
                        UserInteractionIcon.Alert
                    );

                    return false;
                }
                return true;
            };
            // The model stores exclusions, so Save inverts the selection into zero-based indices:
            // with 5 tasks and tasks 0 and 2 included, TasksNotIncluded becomes [1, 3, 4].
            taskFilterNode.Save = () =>
            {
                var includedTasks = _cvaTaskFilterUserControl.GetIncludedTasks();
                var tasksNotIncluded = new List<int>();

                for (int i = 0; i < tasks.Count; i++)
                {
                    if (!includedTasks.Contains(i))
                    {
                        tasksNotIncluded.Add(i);
                    }
                }

                _analysisModel.TasksNotIncluded = tasksNotIncluded;
            };
            taskFilterNode.Reset = _cvaTaskFilterUserControl.Reset;
            taskFilterNode.NavigationUpdate?.Invoke(taskFilterNode);
        }

        private void AddHbSettingsNode()
        {
            // The view model edits text, so each numeric HB setting is turned into a string here;
            // the prior variance uses NoScientificNotation so a small value is not shown in
            // exponent form.
            var viewModel = new CvaHbSettingsViewModel()
            {
                NumberOfBurnIterations = _analysisModel.HbSettings.BurnInIterations.ToString(),
                NumberOfDraws = _analysisModel.HbSettings.SavedDraws.ToString(),
                PriorDegreesOfFreedom = _analysisModel.HbSettings.PopulationModelSettings.PriorDegreesOfFreedom.Value.ToString(),
                PriorVariance = _analysisModel.HbSettings.PopulationModelSettings.PriorVariance.Value.NoScientificNotation(),
                RandomStartingSeed = _analysisModel.HbSettings.RandomSeed.ToString()
            };

            var cvaHbSettingsViewPanelPage = new global::BRASATEC.Desktop.WinForms.Lighthouse.Core.Dialogs.ModelSimulator.CvaHbSettingsViewPanelPage(viewModel);

            _multiPanel.Controls.Add(cvaHbSettingsViewPanelPage);

            var cvaHbSettingsNode = _navigationTreeView.AddNode(
                "Estimation Settings", 
                "Estimation Settings", 
                "acbc-hb-estimation-settings", 
                cvaHbSettingsViewPanelPage
            );
            cvaHbSettingsNode.NavigationUpdate = (_) =>
            {
                // Status reflects the view model's own IsModified check, not a comparison with the
                // saved model.
                cvaHbSettingsNode.Status = viewModel.IsModified() ? "Modified" : "Default";
            };
            cvaHbSettingsNode.Verify = () =>
            {
                // CanSave decides whether the edited text values are acceptable; if not, the alert
                // is shown and the user stays on the page.
                if (!viewModel.CanSave())
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        "Unable to save current settings.  Fix the errors to continue.",
                        "Lighthouse Studio",
                        UserInteractionOption.OK,
                        UserInteractionIcon.Alert
                    );

                    return false;
                }
                return true;
            };
            cvaHbSettingsNode.Save = () =>
            {
                // Save reads the typed Backer values rather than the string properties, writing
                // each into the model's HB settings in place.
                _analysisModel.HbSettings.BurnInIterations = viewModel.NumberOfBurnIterationsBacker.Value;
                _analysisModel.HbSettings.SavedDraws = viewModel.NumberOfDrawsBacker.Value;
                _analysisModel.HbSettings.PopulationModelSettings.PriorDegreesOfFreedom.Value = viewModel.PriorDegreesOfFreedomBacker.Value;
                _analysisModel.HbSettings.PopulationModelSettings.PriorVariance.Value = viewModel.PriorVarianceBacker.Value;
                _analysisModel.HbSettings.RandomSeed = viewModel.RandomStartingSeedBacker.Value;
            };
            // Reset is handled by the view model; the model is changed only when Save runs.
            cvaHbSettingsNode.Reset = viewModel.ResetSettings;
            cvaHbSettingsNode.NavigationUpdate?.Invoke(cvaHbSettingsNode);
        }

        private void AddConstraintsNode()
        {
            _cvaConstraintsUserControl = new CvaConstraintsUserControl
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };

            // The control receives Constraints.Clone() rather than the model's own constraints
            // object; the model is reassigned from the control only in Save.
            _cvaConstraintsUserControl.Initialize(
                _exercise.AttManager,
                _analysisModel.UseConstraintsInHb,
                _analysisModel.ConstraintsFromStudy,
                _analysisModel.Constraints.Clone()
            );

            var constraintsPanelPage = new MultiPanelPage
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };

            constraintsPanelPage.Controls.Add(_cvaConstraintsUserControl);
            _multiPanel.Controls.Add(constraintsPanelPage);

            var node = _navigationTreeView.AddNode("Constraints", "Constraints", GetHelpId(), constraintsPanelPage);
            node.NavigationUpdate = (node) =>
            {
                node.Status = _cvaConstraintsUserControl.GetStatus();
            };
            node.Save = () =>
            {
                // The control's UseRankOrdersAsConstraints flag is saved as ConstraintsFromStudy,
                // and its Constraints replace the model's.
                _analysisModel.ConstraintsFromStudy = _cvaConstraintsUserControl.UseRankOrdersAsConstraints;
                _analysisModel.Constraints = _cvaConstraintsUserControl.Constraints;
                _analysisModel.UseConstraintsInHb = _cvaConstraintsUserControl.UseConstraints;
            };
            // No Verify delegate is set, so any constraint state is accepted when leaving the
            // page.
            node.Reset = _cvaConstraintsUserControl.Reset;
            node.NavigationUpdate?.Invoke(node);
        }

        private void AddScaleNode()
        {
            _cvaScaleSettingsUserControl = new CvaScaleSettingsUserControl { Dock = System.Windows.Forms.DockStyle.Fill };

            // The control is handed the exercise and the live model itself, and its own Verify,
            // Save and Reset methods become the node's delegates without any mapping in this
            // class.
            _cvaScaleSettingsUserControl.Initialize(_exercise, _analysisModel);

            MultiPanelPage scalePanelPage = new MultiPanelPage { Dock = System.Windows.Forms.DockStyle.Fill };
            scalePanelPage.Controls.Add(_cvaScaleSettingsUserControl);
            _multiPanel.Controls.Add(scalePanelPage);

            var node = _navigationTreeView.AddNode("Scale", "Scale", GetHelpId(), scalePanelPage);
            node.NavigationUpdate = (_) =>
            {
                node.Status = _cvaScaleSettingsUserControl.GetStatus();
            };
            node.Verify = _cvaScaleSettingsUserControl.Verify;
            node.Save = _cvaScaleSettingsUserControl.Save;
            node.Reset = _cvaScaleSettingsUserControl.Reset;
            node.NavigationUpdate?.Invoke(node);
        }
    }
}
