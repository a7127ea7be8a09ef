/*
 * Builds the ACA analysis settings dialog and keeps a snapshot of the model so unsaved edits can
 * be detected. ConfigureSettingsForm must run first: it stores the project, exercise and model,
 * clones the model, and prepares the column list. It then adds one page per node to the
 * multipanel, each paired with a navigation node whose Verify, Save, Reset and NavigationUpdate
 * callbacks connect its view to the model. The two respondent nodes are always added; the
 * estimation settings and constraints nodes are added only for the HB analysis type. Any failure
 * during setup is shown in an error dialog rather than thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Classes
{
  public class AcaAnalysisSettingsFormConfiguration : IAnalysisSettingsFormConfiguration
  {
    ILighthouseProject _lighthouseProject;
    AcaExercise _exercise;
    AcaExerciseAnalysisModel _analysisModel;
    /// <summary>
    /// Clone taken before any view is created; IsDirty compares the live model against it.
    /// </summary>
    AcaExerciseAnalysisModel _originalAnalysisModel;
    NavigationTreeView _navigationTreeView;
    MultiPanel _multiPanel;

    RespondentNumberingView _respondentNumberingMethodView;
    RespondentFilterView _respondentFilterView;
    AcaHbSettingsView _acaHbSettingsView;
    AcaHbConstraintsView _acaConstraintsView;

    /// <summary>
    /// Project schema columns with a synthetic Int64 "sys_SequentialRespNum" column placed first,
    /// used as candidates for the respondent numbering variable.
    /// </summary>
    List<DataColumn> _dataColumns;

    public void ConfigureSettingsForm(
      ILighthouseProject lighthouseProject,
      AnalysisSettingsForm analysisSettingsForm,
      IConjointAnalysisModel analysisModel,
      IExercise exercise,
      NavigationTreeView navigationTreeView,
      MultiPanel multiPanel)
    {
      _lighthouseProject = lighthouseProject;
      _exercise = (AcaExercise)exercise;
      _analysisModel = (AcaExerciseAnalysisModel)analysisModel;
      _originalAnalysisModel = ((AcaExerciseAnalysisModel)analysisModel).Clone();
      _navigationTreeView = navigationTreeView;
      _multiPanel = multiPanel;

      try
      {
        _dataColumns = new[] {new DataColumn("sys_SequentialRespNum", typeof(Int64))}.Concat(_lighthouseProject.DataManager.Schema.Columns.Cast<DataColumn>()).ToList();

        // Any analysis type other than the two listed throws here, and the catch below shows it as
        // an error dialog, so the tree stays empty.
        analysisSettingsForm.Text = _analysisModel.AnalysisType switch
        {
          AnalysisType.AcaHb => "ACA/HB Settings",
          AnalysisType.AcaOls => "ACA Ordinary Least Squares Settings",
          _ => throw new NotSupportedException()
        };

        // Node order matters: the respondent numbering node is added first, so Nodes[0] below
        // selects it.
        AddRespondentNumberingNode();

        AddRespondentFilterNode();

        if (_analysisModel.AnalysisType == AnalysisType.AcaHb)
        {
          AddHbSettingsNode();
          AddHbConstraintsNode();
        }

        _navigationTreeView.SelectedNode = _navigationTreeView.Nodes[0];
        // The first node's status is refreshed only when its own Verify passes.
        if (_navigationTreeView.VerifySelectedNode())
        {
          _navigationTreeView.SelectedNavigationNode?.NavigationUpdate?.Invoke(_navigationTreeView.SelectedNavigationNode);
        }
      }
      catch (Exception e)
      {
        LighthouseApplicationSingleton.Instance.DialogService.Present(e.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error, null);
      }
    }

    /// <summary>
    /// Becomes true as soon as any node writes into _analysisModel, which the constraints node does
    /// on every navigation update, not only on Save.
    /// </summary>
    public bool IsDirty => !_analysisModel.Equals(_originalAnalysisModel);

    /// <summary>
    /// Every node shares one help topic, chosen by analysis type, and unsupported types throw as in
    /// the title switch.
    /// </summary>
    string GetHelpId() => _analysisModel.AnalysisType switch
    {
      AnalysisType.AcaHb => "aca-hb-estimation",
      AnalysisType.AcaOls => "aca-computing-utilities",
      _ => throw new NotSupportedException(),
    };

    void AddRespondentNumberingNode()
    {
      _respondentNumberingMethodView = new RespondentNumberingView
      {
        Dock = DockStyle.Fill,
        NumberingMethod = _analysisModel.RespondentNumberingMethod,
        OtherNumberingVariables = _dataColumns.Where(x => !x.ColumnName.IsOneOf("sys_RespNum", "sys_SequentialRespNum")).Select(x => x.ColumnName),
        SelectedOtherNumberingVariable = _analysisModel.RespondentNumberingVariable
      };

      var multiPanelPage = new MultiPanelPage { Dock = DockStyle.Fill };
      multiPanelPage.Controls.Add(_respondentNumberingMethodView);
      _multiPanel.Controls.Add(multiPanelPage);

      var node = _navigationTreeView.AddNode(
        "Respondent Id",
        "Respondent Id",
        GetHelpId(),
        multiPanelPage);

      node.NavigationUpdate = _ =>
      {
        node.Status = _respondentNumberingMethodView.GetNumberingVariable();
      };

      // Only the Other method needs a chosen variable; any other method passes without checks.
      node.Verify = () =>
      {
        if (
          _respondentNumberingMethodView.NumberingMethod == RespondentNumberingMethod.Other &&
          string.IsNullOrEmpty(_respondentNumberingMethodView.SelectedOtherNumberingVariable)
        )
        {
          LighthouseApplicationSingleton.Instance.DialogService.Present("Please select a respondent numbering variable.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning, null);
          return false;
        }
        return true;
      };

      // Reset switches only the method back to Internal and leaves the previously selected
      // variable in the view.
      node.Reset = () =>
      {
        _respondentNumberingMethodView.NumberingMethod = RespondentNumberingMethod.Internal;
      };

      // The stored variable comes from GetNumberingVariable, which is also the text shown as the
      // node status.
      node.Save = () =>
      {
        _analysisModel.RespondentNumberingMethod = _respondentNumberingMethodView.NumberingMethod;
        _analysisModel.RespondentNumberingVariable = _respondentNumberingMethodView.GetNumberingVariable();
      };

      // Invoked once at creation so the node shows a status before the user visits it.
      node.NavigationUpdate?.Invoke(node);
    }

    void AddRespondentFilterNode()
    {
      _respondentFilterView = new RespondentFilterView { Dock = DockStyle.Fill };
      // The final argument is passed as true here and on Reset, so both initializations match.
      _respondentFilterView.Initialize(_lighthouseProject, _analysisModel.RespondentFilters, true);
      var multiPanelPage = new MultiPanelPage { Dock = DockStyle.Fill };
      multiPanelPage.Controls.Add(_respondentFilterView);
      _multiPanel.Controls.Add(multiPanelPage);

      var node = _navigationTreeView.AddNode(
        "Respondent Filter",
        "Respondent Filter",
        GetHelpId(),
        multiPanelPage);

      node.NavigationUpdate = _ =>
      {
        // An empty filter list means every respondent is included.
        node.Status = _respondentFilterView.RespondentFilters.Count > 0 ? "Filtered" : "Include All Respondents";
      };

      node.Save = () =>
      {
        // The view saves its own edits first so that RespondentFilters reflects them before being
        // copied into the model.
        _respondentFilterView.Save();
        _analysisModel.RespondentFilters = _respondentFilterView.RespondentFilters.ToList();
      };

      node.Reset = () =>
      {
        // Reset reloads the view with no filters and leaves the model untouched until Save runs.
        _respondentFilterView.Initialize(_lighthouseProject, Array.Empty<string>(), true);
      };

      node.NavigationUpdate?.Invoke(node);
    }

    void AddHbSettingsNode()
    {
      _acaHbSettingsView = new AcaHbSettingsView { Dock = DockStyle.Fill };
      _acaHbSettingsView.Initialize(_analysisModel);
      var multiPanelPage = new MultiPanelPage { Dock = DockStyle.Fill };
      multiPanelPage.Controls.Add(_acaHbSettingsView);
      _multiPanel.Controls.Add(multiPanelPage);

      var node = _navigationTreeView.AddNode(
        "Estimation Settings",
        "Estimation Settings",
        GetHelpId(),
        multiPanelPage);

      // All validation and persistence is delegated to the view, which received the model in
      // Initialize; no status updater is assigned here.
      node.Verify = () => _acaHbSettingsView.Verify();
      node.Save = () => _acaHbSettingsView.Save();
      node.Reset = () => _acaHbSettingsView.Reset();

      node.NavigationUpdate?.Invoke(node);
    }

    void AddHbConstraintsNode()
    {
      _acaConstraintsView = new AcaHbConstraintsView { Dock = DockStyle.Fill };
      _acaConstraintsView.Initialize(
        _exercise.AttributeInfo.GetAttributeLabels().ToArray(),
        _analysisModel.HbSettings.GetConstrainedAtts(_exercise.AttManager).ToList()
      );
      var multiPanelPage = new MultiPanelPage { Dock = DockStyle.Fill };
      multiPanelPage.Controls.Add(_acaConstraintsView);
      _multiPanel.Controls.Add(multiPanelPage);

      var node = _navigationTreeView.AddNode(
        "Constraints",
        "Constraints",
        GetHelpId(),
        multiPanelPage);

      node.NavigationUpdate = _ =>
      {
        // The current view selection is written into the model before counting, so the status
        // reflects unsaved choices and also marks the form dirty.
        ApplySettings();

        string status = "";
        int numConstraints = _analysisModel.HbSettings.GetConstrainedAtts(_exercise.AttManager).Count();
        // Checked before the zero case, so an exercise with zero attributes reports "All
        // attributes constrained."; with 5 attributes, 5 constrained gives that text and 3 gives
        // "There are 3 constraints."
        if (numConstraints == _exercise.AttManager.Count)
        {
          status = "All attributes constrained.";
        }
        else if (numConstraints == 0)
        {
          status = "There are no constraints.";
        }
        else if (numConstraints == 1)
        {
          status = "There is 1 constraint.";
        }
        else
        {
          status = $"There are {numConstraints} constraints.";
        }
        node.Status = status;
      };

      node.Save = () => ApplySettings();
      node.Reset = () => _acaConstraintsView.Reset();

      node.NavigationUpdate?.Invoke(node);

      // Local helper shared by NavigationUpdate and Save; it converts the view's selection through
      // the attribute manager into the model's HB settings.
      void ApplySettings() => _analysisModel.HbSettings.SetConstrainedAtts(_acaConstraintsView.GetConstrainedAttributes().ToList(), _exercise.AttManager);
    }
  }
}
