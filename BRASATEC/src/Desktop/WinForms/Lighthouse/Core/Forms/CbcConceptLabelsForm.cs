using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using Panel = System.Windows.Forms.Panel;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

/// <summary>
/// The labels shown above the concepts of a CBC task: one label per concept, their formatting and
/// whether they repeat. Preview first hands the values shown to the exercise, then previews it.
/// </summary>
public class CbcConceptLabelsForm : Form
{
    private readonly CheckBox _repeatCheckBox;
    private readonly DataGridView _labelsGrid;

    private ILighthouseProject _lighthouseProject;
    private IPreviewableForm _previewableForm;
    private Action<bool, IEnumerable<string>, FormattedText> _applyForPreview;

    public CbcConceptLabelsForm()
    {
        Text = "Concept Labels";
        Width = 520;
        Height = 420;
        StartPosition = FormStartPosition.CenterParent;
        ShowInTaskbar = false;

        _repeatCheckBox = new CheckBox { Text = "Repeat concept labels", Dock = DockStyle.Top, Height = 30 };

        _labelsGrid = new DataGridView
        {
            Dock = DockStyle.Fill,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            MultiSelect = false
        };
        _labelsGrid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Concept", ReadOnly = true, FillWeight = 25 });
        _labelsGrid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Label", FillWeight = 75 });

        var editButton = new Button { Text = "Edit...", Width = 75, Left = 8, Top = 8 };
        editButton.Click += EditButton_Click;
        var formatButton = new Button { Text = "Format...", Width = 75, Left = 91, Top = 8 };
        formatButton.Click += FormatButton_Click;
        var previewButton = new Button { Text = "Preview", Width = 75, Left = 174, Top = 8 };
        previewButton.Click += PreviewButton_Click;
        var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Width = 75, Anchor = AnchorStyles.Right | AnchorStyles.Top };
        var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Width = 75, Anchor = AnchorStyles.Right | AnchorStyles.Top };
        var buttonPanel = new Panel { Dock = DockStyle.Bottom, Height = 40 };
        // These positions come from the panel's width before it is docked. The right anchor then
        // keeps the same gap to the right edge as the panel widens.
        okButton.Location = new System.Drawing.Point(buttonPanel.Width - 166, 8);
        cancelButton.Location = new System.Drawing.Point(buttonPanel.Width - 83, 8);
        buttonPanel.Controls.AddRange(new Control[] { editButton, formatButton, previewButton, okButton, cancelButton });

        // Docking runs from the last control added to the first. The grid is added first, so it
        // fills only the space the Bottom panel and Top check box leave.
        Controls.Add(_labelsGrid);
        Controls.Add(_repeatCheckBox);
        Controls.Add(buttonPanel);
        AcceptButton = okButton;
        CancelButton = cancelButton;
    }

    public bool RepeatConceptLabels => _repeatCheckBox.Checked;

    /// <summary>
    /// The label of each concept, in concept order.
    /// </summary>
    public IEnumerable<string> ConceptLabels =>
        _labelsGrid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells[1].Value as string ?? string.Empty).ToList();

    /// <summary>
    /// A copy of the formatting passed in, changed only by the Format dialog.
    /// </summary>
    public FormattedText ConceptLabelsFormatting { get; private set; }

    /// <summary>
    /// One row per concept; labels beyond the concept count are dropped and missing ones are blank.
    /// </summary>
    public void Initialize(ILighthouseProject lighthouseProject, bool repeatConceptLabels, FormattedText conceptLabelsFormatting,
        IList<string> conceptLabels, int conceptCount, IPreviewableForm previewableForm,
        Action<bool, IEnumerable<string>, FormattedText> applyForPreview)
    {
        _lighthouseProject = lighthouseProject;
        _previewableForm = previewableForm;
        _applyForPreview = applyForPreview;
        _repeatCheckBox.Checked = repeatConceptLabels;
        // The formatting is cloned so edits made through Format stay local until the caller reads
        // ConceptLabelsFormatting. A null argument throws here.
        ConceptLabelsFormatting = conceptLabelsFormatting.Clone();

        _labelsGrid.Rows.Clear();
        // Example: a conceptCount of 3 with labels ["A"] gives the rows "Concept 1"/"A", "Concept
        // 2"/"" and "Concept 3"/"".
        for (int i = 0; i < conceptCount; i++)
        {
            _labelsGrid.Rows.Add($"Concept {i + 1}", i < conceptLabels.Count ? conceptLabels[i] : string.Empty);
        }
    }

    private void EditButton_Click(object sender, EventArgs e)
    {
        if (_labelsGrid.CurrentRow == null)
        {
            return;
        }

        var conceptLabel = _labelsGrid.CurrentRow.Cells[1].Value as string ?? string.Empty;
        if (LighthouseApplicationSingleton.Instance.DialogService.ShowTextEditor(ref conceptLabel, LanguageSyntaxSingletons.HtmlLanguage, true, _lighthouseProject))
        {
            _labelsGrid.CurrentRow.Cells[1].Value = conceptLabel;
        }
    }

    private void FormatButton_Click(object sender, EventArgs e)
    {
        var formatting = ConceptLabelsFormatting;
        // The formatting is replaced only when the dialog reports success.
        if (LighthouseApplicationSingleton.Instance.DialogService.ShowFormattedTextStyleSettings(ref formatting))
        {
            ConceptLabelsFormatting = formatting;
        }
    }

    private void PreviewButton_Click(object sender, EventArgs e)
    {
        // This commits a cell that is still being edited, so the typed label is included in
        // ConceptLabels.
        _labelsGrid.EndEdit();
        // Either callback may be absent. With neither set, Preview does nothing.
        _applyForPreview?.Invoke(RepeatConceptLabels, ConceptLabels, ConceptLabelsFormatting);
        _previewableForm?.ShowPreview();
    }
}
