using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using global::LighthouseStudio.Core.Forms.MaxDiff;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

/// <summary>
/// MaxDiff export settings: the anchored scaling view, and for a constructed item list the
/// missing item treatment view, each on its own tab.
/// </summary>
public class MaxDiffDataExportSettingsForm : Form
{
    private readonly MaxDiffDataExportSettingsViewModel _viewModel;
    private readonly MaxDiffAnchoredScalingSettingsView _anchoredScalingView;
    private readonly MaxDiffMissingItemView _missingItemView;

    public MaxDiffDataExportSettingsForm(List<string> itemLabels, bool isConstructedList, List<string> numericVariables, ILighthouseProject lighthouseProject, MaxDiffDataExportSettingsViewModel viewModel)
    {
        _viewModel = viewModel;

        Text = "MaxDiff Export Settings";
        Width = 700;
        Height = 500;
        StartPosition = FormStartPosition.CenterParent;
        ShowInTaskbar = false;

        var tabControl = new TabControl { Dock = DockStyle.Fill };

        _anchoredScalingView = new MaxDiffAnchoredScalingSettingsView { Dock = DockStyle.Fill };
        // Indirect use is passed as on only while indirect is enabled, so a leftover
        // UseIndirectInAnalysis flag cannot turn it on.
        _anchoredScalingView.Initialize(itemLabels, viewModel.IndirectEnabled, viewModel.IndirectEnabled && viewModel.UseIndirectInAnalysis, viewModel.UseDirectLogicInAnalysis, viewModel.DirectLogic, lighthouseProject);
        var anchoredScalingPage = new TabPage("Anchored Scaling");
        anchoredScalingPage.Controls.Add(_anchoredScalingView);
        tabControl.TabPages.Add(anchoredScalingPage);

        // Missing-item treatment is offered for constructed lists only.
        if (isConstructedList)
        {
            _missingItemView = new MaxDiffMissingItemView { Dock = DockStyle.Fill };
            // Null missing-item settings fall back to a new default object, so the view always has
            // settings to edit.
            _missingItemView.Initialize(itemLabels, viewModel.MissingItemSettings ?? new ZaldeVia.Classes.MaxDiffMissingItemSettings(), numericVariables);
            var missingItemPage = new TabPage("Missing Item Treatment");
            missingItemPage.Controls.Add(_missingItemView);
            tabControl.TabPages.Add(missingItemPage);
        }

        var okButton = new Button { Text = "OK", Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
        okButton.Click += OkButton_Click;
        // Cancel closes through its DialogResult. OK has none, so OkButton_Click decides whether
        // the form closes.
        var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
        var buttonPanel = new Panel { Dock = DockStyle.Bottom, Height = 40 };
        // Offsets come from the panel's width before docking sizes it. The right anchors keep that
        // distance from the right edge once docking widens it.
        okButton.Location = new System.Drawing.Point(buttonPanel.Width - 170, 8);
        cancelButton.Location = new System.Drawing.Point(buttonPanel.Width - 85, 8);
        buttonPanel.Controls.Add(okButton);
        buttonPanel.Controls.Add(cancelButton);

        // Docking works back from the last added control. The bottom panel therefore takes its
        // strip before the tab control fills the rest.
        Controls.Add(tabControl);
        Controls.Add(buttonPanel);
        AcceptButton = okButton;
        CancelButton = cancelButton;
    }

    /// <summary>
    /// The settings as the views hold them; read after the form closes with OK.
    /// </summary>
    public MaxDiffDataExportSettingsViewModel GetExportSettings()
    {
        // This writes into the view model passed to the constructor and returns that same
        // instance.
        _viewModel.UseIndirectInAnalysis = _anchoredScalingView.IndirectSelected;
        _viewModel.UseDirectLogicInAnalysis = _anchoredScalingView.DirectSelected;
        _viewModel.DirectLogic = _anchoredScalingView.Logic;
        // Without the view, any existing MissingItemSettings, even null, is kept.
        if (_missingItemView != null)
        {
            _viewModel.MissingItemSettings = _missingItemView.GetSettings();
        }
        return _viewModel;
    }

    private void OkButton_Click(object sender, EventArgs e)
    {
        // Same checks as the analysis settings pages of these views: the form stays open until they pass.
        if (_anchoredScalingView.DirectSelected && _anchoredScalingView.Logic.All(v => v == ""))
        {
            // All() is true for an empty Logic too, so the warning also shows then.
            LighthouseApplicationSingleton.Instance.DialogService.Present("Warning: No threshold logic has been specified.  An anchor cannot be established unless MaxDiff items are above or below a defined threshold of utility for respondents.  For example, if answering a 4 or 5 on a 5-point scale from a question named Q5 means that Item8 exceeds the anchor threshold, then the logic Q5>3 should be supplied in the grid for Item8.", "Lighthouse Studio", icon: UserInteractionIcon.Warning);
            return;
        }

        // A null message, when there is no missing-item view, counts as passing.
        string message = _missingItemView?.VerifySettings();
        if (!string.IsNullOrEmpty(message))
        {
            LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio", icon: UserInteractionIcon.Error);
            return;
        }

        DialogResult = DialogResult.OK;
    }
}
