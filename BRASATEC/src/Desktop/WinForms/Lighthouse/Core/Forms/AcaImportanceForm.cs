/*
 * A modal dialog edits the ACA importance template of one exercise, held in
 * Exercise.ACAImpTemplate. Initialize loads the template into the text editors, numeric boxes,
 * color pickers, the attributes view and the design settings view. Verify checks the format fields
 * and then the design view, and Save copies every value back. OK and Preview both run Verify and
 * then Save. Preview then renders a cloned project that holds only this exercise and one matching
 * question. The anchor and advanced sub-dialogs write their results into the template as soon as
 * they are confirmed, without waiting for OK.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;
using GroupBox = BRASATEC.Desktop.WinForms.Core.GroupBox;
using NumericTextBox = BRASATEC.Desktop.WinForms.Core.NumericTextBox;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

/// <summary>
/// The interface properties below are fixed values. The form passes itself to the text editors and
/// the attributes view in Initialize, which is how those controls receive it.
/// </summary>
[ExcludeFromCodeCoverage]
public class AcaImportanceForm : Form, IAttributesUIConfiguration, IProhibitionsUIConfiguration, IPreviewableForm
{
    /// <summary>
    /// This is null until Initialize runs. Preview, rename and both sub-dialogs read it.
    /// </summary>
    private ILighthouseProject _lighthouseProject;

    private IContainer components;
    private FormattedTextEditorControl _header2FormattedTextEditor;
    private FormattedTextEditorControl _header1FormattedTextEditor;
    private FormattedTextEditorControl _scaleHeaderFormattedTextEditor;
    private FormattedTextEditorControl _levelTextFormattedTextEditor;
    private FormattedTextEditorControl _footerFormattedTextEditor;
    private AttributesView _attributesView;
    private MiniFormattedTextEditorControl _anchorTextFormatEditor;
    private Button _anchorTextButton;
    private GroupBox _formatGroupBox;
    private NumericTextBox _questionWidthNumericTextBox;
    private NumericTextBox _labelWidthNumericTextBox;
    private NumericTextBox _cellPaddingNumericTextBox;
    private ColorPickerView _alternatingColor1ColorPickerView;
    private ColorPickerView _alternatingColor2ColorPickerView;
    private Label _cellPaddingLabel;
    private Label _labelWidthLabel;
    private Label _questionWidthLabel;
    private GroupBox _questionFormatGroupBox;
    private AcaExerciseSettingsView _acaExerciseSettingsView;
    private Button _renameButton;
    private Button _advancedButton;
    private Button _previewButton;
    private Button _okButton;
    private Button _cancelButton;
    private Label _skipLogicLabel;
    private TabPage _questionTextTabPage;
    private TabPage _attributesTabPage;
    private TabPage _formatTabPage;
    private TabPage _designTabPage;
    private TabPage _skipLogicTabPage;
    private TabControl _tabs;
    private Label _noteLabel;
    private TableLayoutPanel _tableLayoutPanel;
    private TableLayoutPanel _questionTextTableLayoutPanel;
    private TableLayoutPanel _formatTableLayoutPanel;

    public AcaImportanceForm()
    {
        // This only builds the controls. They hold designer defaults until Initialize is called.
        InitializeComponent();
    }

    /// <summary>
    /// This is assigned once, by Initialize. Save and both sub-dialog handlers write into its
    /// ACAImpTemplate in place rather than into a copy.
    /// </summary>
    public AcaExercise Exercise { get; private set; }

    /// <summary>
    /// This must be called after construction and before the form is shown. Every other member
    /// reads _lighthouseProject and Exercise.
    /// </summary>
    public void Initialize(ILighthouseProject lighthouseProject, AcaExercise exercise)
    {
        _lighthouseProject = lighthouseProject;
        Exercise = exercise;

        // For example, an exercise named X gets the title made of the type description, then " -
        // ", then X. RenameButton_Click rebuilds the title in the same way.
        Text = QuestionType.AcaImportance.ToDescription() + " - " + Exercise.Name;

        // Each callback writes editor changes straight into the template text. Save later replaces
        // the whole formatted-text objects as well.
        _header1FormattedTextEditor.Initialize(Exercise.ACAImpTemplate.Header1Text, _lighthouseProject, this, newValue => Exercise.ACAImpTemplate.Header1Text.Text = newValue);
        _header2FormattedTextEditor.Initialize(Exercise.ACAImpTemplate.Header2Text, _lighthouseProject, this, newValue => Exercise.ACAImpTemplate.Header2Text.Text = newValue);
        _scaleHeaderFormattedTextEditor.Initialize(Exercise.ACAImpTemplate.ScaleHeaderText, _lighthouseProject, this, newValue => Exercise.ACAImpTemplate.ScaleHeaderText.Text = newValue);
        _levelTextFormattedTextEditor.Initialize(Exercise.ACAImpTemplate.LevelText, _lighthouseProject, this, newValue => Exercise.ACAImpTemplate.LevelText.Text = newValue);
        _footerFormattedTextEditor.Initialize(Exercise.ACAImpTemplate.FooterText, _lighthouseProject, this, newValue => Exercise.ACAImpTemplate.FooterText.Text = newValue);
        // The form itself is passed in two argument positions, with null between them.
        _attributesView.Initialize(Exercise, _lighthouseProject, this, null, this);

        // Blank width and padding values are accepted by the boxes. Verify and Save pass the text
        // through unchanged.
        _questionWidthNumericTextBox.AllowEmpty = true;
        // The template keeps these widths as strings, so they go into the boxes as they are. The
        // designer limits input to 4 characters for question width, 3 for label width and 2 for
        // padding.
        _questionWidthNumericTextBox.Text = Exercise.ACAImpTemplate.QuestWidth;
        _labelWidthNumericTextBox.AllowEmpty = true;
        _labelWidthNumericTextBox.Text = Exercise.ACAImpTemplate.RowLabelWidth;
        _cellPaddingNumericTextBox.AllowEmpty = true;
        _cellPaddingNumericTextBox.Text = Exercise.ACAImpTemplate.CellPadding;
        // Each picker is initialized before its Color is set. The colors are strings, and the
        // designer default for both is "".
        _alternatingColor1ColorPickerView.Initialize();
        _alternatingColor1ColorPickerView.Color = Exercise.ACAImpTemplate.AltColor1;
        _alternatingColor2ColorPickerView.Initialize();
        _alternatingColor2ColorPickerView.Color = Exercise.ACAImpTemplate.AltColor2;

        // The anchor editor is initialized with false and then shown the template's AnchorText.
        // Save reads it back through the same property.
        _anchorTextFormatEditor.Initialize(false);
        _anchorTextFormatEditor.FormattedText = Exercise.ACAImpTemplate.AnchorText;

        // design
         _acaExerciseSettingsView.Initialize(Exercise, _lighthouseProject, false);
    }

    #region IAttributesUIConfiguration

    /// <summary>
    /// These are help topic ids handed out through IAttributesUIConfiguration. The Attributes tab's
    /// own help topic is chosen separately in AcaImportanceForm_HelpRequested.
    /// </summary>
    public string HelpIdEditAttribute =>"aca-attribute-text";
    public string HelpIdEditLevel => "aca-level-text";

    public bool AdvancedTab => false;

    #endregion

    #region IProhibitionsUIConfiguration

    public bool AllowProhibitAllLevels => false;

    public bool NullLevelsTab => false;

    /// <summary>
    /// This is the help id given for the prohibited pairs tab.
    /// </summary>
    public string ProhibitedPairsTabHelpId => "aca-prohibitions";

    public int MaxConceptsPerTask => 0;

    public bool AllowProhibitionsInvalidateDesignFile => true;

    #endregion

    /// <summary>
    /// The checks run in a fixed order. The first failure selects the tab that holds the field,
    /// focuses it and stops, so only one problem is shown at a time.
    /// </summary>
    public bool Verify()
    {
        // Each field check gets the caption of its label as the field name.
        if (!_questionWidthNumericTextBox.VerifyIsNumeric(_questionWidthLabel.Text))
        {
            _tabs.SelectedTab = _formatTabPage;
            _questionWidthNumericTextBox.Focus();
            return false;
        }

        // The label column width is a percentage, so it must lie between 0 and 100.
        if (!_labelWidthNumericTextBox.VerifyBetween(_labelWidthLabel.Text, 0, 100))
        {
            _tabs.SelectedTab = _formatTabPage;
            _labelWidthNumericTextBox.Focus();
            return false;
        }

        if (!_cellPaddingNumericTextBox.VerifyIsNumeric(_cellPaddingLabel.Text))
        {
            _tabs.SelectedTab = _formatTabPage;
            _cellPaddingNumericTextBox.Focus();
            return false;
        }

        // The design view is checked last, and only when all three format fields pass. On failure
        // the whole view receives focus, not a single field.
        if (!_acaExerciseSettingsView.Verify())
        {
            _tabs.SelectedTab = _designTabPage;
            _acaExerciseSettingsView.Focus();
            return false;
        }

        // This is reached only when all four checks pass.
        return true;
    }

    public void Save()
    {
        // This copies every field back into the template. It should only run after Verify returns
        // true, as both callers ensure.
        Exercise.ACAImpTemplate.Header1Text = _header1FormattedTextEditor.FormattedText;
        // Save assigns the editors' FormattedText objects, replacing the instances that Initialize
        // handed to the editors.
        Exercise.ACAImpTemplate.Header2Text = _header2FormattedTextEditor.FormattedText;
        Exercise.ACAImpTemplate.ScaleHeaderText = _scaleHeaderFormattedTextEditor.FormattedText;
        Exercise.ACAImpTemplate.LevelText = _levelTextFormattedTextEditor.FormattedText;
        Exercise.ACAImpTemplate.FooterText = _footerFormattedTextEditor.FormattedText;

        // Blank text is stored as blank, because the boxes allow empty values.
        Exercise.ACAImpTemplate.QuestWidth = _questionWidthNumericTextBox.Text;
        Exercise.ACAImpTemplate.RowLabelWidth = _labelWidthNumericTextBox.Text;
        Exercise.ACAImpTemplate.CellPadding = _cellPaddingNumericTextBox.Text;
        Exercise.ACAImpTemplate.AltColor1 = _alternatingColor1ColorPickerView.Color;
        Exercise.ACAImpTemplate.AltColor2 = _alternatingColor2ColorPickerView.Color;
        // Anchors and ErrorString are not copied here, because their sub-dialogs have already
        // written them.
        Exercise.ACAImpTemplate.AnchorText = _anchorTextFormatEditor.FormattedText;

        // design
        _acaExerciseSettingsView.Save();
    }

    public void ShowPreview()
    {
        try
        {
            // The clone holds only this exercise. The matching question is cloned and added below
            // so that the preview has something of this type to render.
            var clonedProject = _lighthouseProject.GetCloneWithOnlyExercise(Exercise);

            // This takes the first question whose name starts with this exercise's importance
            // prefix. A negative index means there is no such question, and the preview is
            // abandoned with a message.
            var lhQuestionIndex = _lighthouseProject.QuestionManager.GetFirstIdxWithPrefix(QuestionType.AcaImportance.GetQuestionPrefix(Exercise.Name));

            if (lhQuestionIndex < 0)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present($"The {QuestionType.AcaImportance.ToDescription()} template cannot be previewed when there are no questions of this type included in the exercise.", "Lighthouse Studio");
                return;
            }

            // The index is taken from the real project, and that project's question is cloned.
            // This way the preview project does not share the question instance with the real
            // project.
            var lhQuestion = _lighthouseProject.QuestionManager[lhQuestionIndex];
            clonedProject.QuestionManager.Add(lhQuestion.Clone());

            // This previews a question, not the whole survey.
            clonedProject.ShowPreview(PreviewType.Question);
        }
        catch (OperationCanceledException)
        {
            // user cancelled a dialog,
            // can safely continue
        }
        catch (IgnoredException)
        {
            // user chose to ignore actual exception in the previous catch,
            // can safely continue
        }
    }

    /// <summary>
    /// This runs on the form's HelpRequested event, which InitializeComponent wires up.
    /// </summary>
    private void AcaImportanceForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
        string helpTopic;

        // The cases follow the order in which the tab pages are added to _tabs in
        // InitializeComponent, so reordering, inserting or removing a tab means updating this
        // mapping. The default case returns without setting Handled, which leaves the help request
        // to the default handling.
        switch (_tabs.SelectedIndex)
        {
            case 0:
                helpTopic = "aca-importances-text";
                break;
            case 1:
                helpTopic = "cva-attributes-and-levels";
                break;
            case 2:
                helpTopic = "aca-importances-format";
                break;
            case 3:
                helpTopic = "aca-control-parameters";
                break;
            case 4:
                helpTopic = "no-skips-permitted";
                break;
            default:
                return;
        }
        // Setting Handled after the topic is shown stops the request from passing on to further
        // help handling.
        HelpProvider.ShowHelpTopic(helpTopic);
        hlpevent.Handled = true;
    }

    #region Button Events

    private void AnchorTextButton_Click(object sender, EventArgs e)
    {
        // The help id and the true flag are passed to the anchor dialog together with the project
        // and the cloned anchors.
        var form = new AnchorTextForm();
        // The sub-dialog edits a clone of the anchors, so the template keeps its anchors unless
        // that dialog returns true.
        form.Initialize(_lighthouseProject, Exercise.ACAImpTemplate.Anchors.Clone(), "aca-importances-anchor-text", true);

        // A null dialog result is treated the same as a cancel.
        if (!LighthouseApplicationSingleton.Instance.DialogService.Show(form).GetValueOrDefault())
            return;

        // This replaces the template's anchors at once, even if the main dialog is later
        // cancelled.
        Exercise.ACAImpTemplate.Anchors = form.Anchors;
    }

    private void AdvancedButton_Click(object sender, EventArgs e)
    {
        var form = new AdvancedQuestionnaireSettingsForm();
        // Only the template's ErrorString is passed in to be edited. The other arguments are fixed
        // values.
        form.Initialize(_lighthouseProject, true, false, false, Exercise.ACAImpTemplate.ErrorString, "", false);

        if (!LighthouseApplicationSingleton.Instance.DialogService.Show(form).GetValueOrDefault())
            return;

        // The template keeps its old error string unless the dialog returns true.
        Exercise.ACAImpTemplate.ErrorString = form.ErrorText;
    }

    private void RenameButton_Click(object sender, EventArgs e)
    {
        // This is a temporary question built only to run the rename for this exercise's name and
        // type.
        var question = new AcaQuestion
        {
            Name = Exercise.Name,
            QuestionType = QuestionType.AcaImportance
        };
        // The rename works on the project. Exercise.Name is read again afterwards to refresh the
        // title.
        question.RenameQuestion(_lighthouseProject);

        // The title is rebuilt from Exercise.Name after the rename call, using the same format as
        // in Initialize.
        Text = QuestionType.AcaImportance.ToDescription() + " - " + Exercise.Name;
    }

    private void PreviewButton_Click(object sender, EventArgs e)
    {
        try
        {
            // Preview runs the same checks as OK and then writes the edits into Exercise, so the
            // preview shows the current dialog values. Any exception not caught inside ShowPreview
            // is reported here.
            if (!Verify()) return;

            Save();
            ShowPreview();
        }
        catch (Exception exception)
        {
            // An exception from Verify or Save is also reported here, as well as from ShowPreview.
            // The message is the fixed prefix followed by the exception's Message.
            LighthouseApplicationSingleton.Instance.DialogService.Present("The following preview error occurred: " + exception.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
        }
    }

    private void OkButton_Click(object sender, EventArgs e)
    {
        // If a check fails, the dialog stays open on the tab and field that failed.
        if (!Verify())
        {
            return;
        }

        Save();
        // DialogResult is set before Close so the caller sees OK. The Cancel button instead gets
        // Cancel from its designer setting.
        DialogResult = DialogResult.OK;
        // If Save throws, this line is not reached and the dialog stays open.
        Close();
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
        // This does not call Save. Edits already written by the sub-dialogs and the editor
        // callbacks stay in the template.
        Close();
    }

    #endregion

    /// <summary>
    /// The components container is disposed only when it exists and disposal is explicit. The base
    /// class then disposes the child controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// This builds the layout with the designer. The five tab pages are added in the order Question
    /// Text, Attributes, Format, Design, Skip Logic, which fixes the indexes used by the help
    /// switch. The buttons and note sit in row 1 of a six-column table, and column 2 stretches.
    /// ControlBox is false, so the title bar shows no close box. The skip-logic text is loaded from
    /// the form's resources.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new ComponentResourceManager(typeof(AcaImportanceForm));
        _formatGroupBox = new GroupBox();
        _anchorTextFormatEditor = new MiniFormattedTextEditorControl();
        _anchorTextButton = new Button();
        _questionFormatGroupBox = new GroupBox();
        _questionWidthNumericTextBox = new NumericTextBox();
        _labelWidthNumericTextBox = new NumericTextBox();
        _cellPaddingNumericTextBox = new NumericTextBox();
        _alternatingColor1ColorPickerView = new ColorPickerView();
        _alternatingColor2ColorPickerView = new ColorPickerView();
        _cellPaddingLabel = new Label();
        _labelWidthLabel = new Label();
        _questionWidthLabel = new Label();
        _renameButton = new Button();
        _advancedButton = new Button();
        _previewButton = new Button();
        _okButton = new Button();
        _cancelButton = new Button();
        _skipLogicLabel = new Label();
        _tabs = new TabControl();
        _questionTextTabPage = new TabPage();
        _questionTextTableLayoutPanel = new TableLayoutPanel();
        _header1FormattedTextEditor = new FormattedTextEditorControl();
        _footerFormattedTextEditor = new FormattedTextEditorControl();
        _levelTextFormattedTextEditor = new FormattedTextEditorControl();
        _scaleHeaderFormattedTextEditor = new FormattedTextEditorControl();
        _header2FormattedTextEditor = new FormattedTextEditorControl();
        _attributesTabPage = new TabPage();
        _attributesView = new AttributesView();
        _formatTabPage = new TabPage();
        _formatTableLayoutPanel = new TableLayoutPanel();
        _designTabPage = new TabPage();
        _acaExerciseSettingsView = new AcaExerciseSettingsView();
        _skipLogicTabPage = new TabPage();
        _noteLabel = new Label();
        _tableLayoutPanel = new TableLayoutPanel();
        _formatGroupBox.SuspendLayout();
        _questionFormatGroupBox.SuspendLayout();
        _tabs.SuspendLayout();
        _questionTextTabPage.SuspendLayout();
        _questionTextTableLayoutPanel.SuspendLayout();
        _attributesTabPage.SuspendLayout();
        _formatTabPage.SuspendLayout();
        _formatTableLayoutPanel.SuspendLayout();
        _designTabPage.SuspendLayout();
        _skipLogicTabPage.SuspendLayout();
        _tableLayoutPanel.SuspendLayout();
        SuspendLayout();
        //
        // _formatGroupBox
        //
        _formatGroupBox.Controls.Add(_anchorTextFormatEditor);
        _formatGroupBox.Controls.Add(_anchorTextButton);
        _formatGroupBox.Dock = DockStyle.Fill;
        _formatGroupBox.Location = new Point(3, 154);
        _formatGroupBox.Name = "_formatGroupBox";
        _formatGroupBox.Size = new Size(186, 105);
        _formatGroupBox.TabIndex = 1;
        _formatGroupBox.TabStop = false;
        _formatGroupBox.Text = "ACA Importance Format";
        //
        // _anchorTextFormatEditor
        //
        _anchorTextFormatEditor.AutoSize = true;
        _anchorTextFormatEditor.Label = "Anchor Text";
        _anchorTextFormatEditor.Location = new Point(264, 32);
        _anchorTextFormatEditor.Name = "_anchorTextFormatEditor";
        _anchorTextFormatEditor.ShowLabel = false;
        _anchorTextFormatEditor.Size = new Size(33, 33);
        _anchorTextFormatEditor.TabIndex = 1;
        //
        // _anchorTextButton
        //
        _anchorTextButton.Location = new Point(112, 36);
        _anchorTextButton.Name = "_anchorTextButton";
        _anchorTextButton.Size = new Size(145, 25);
        _anchorTextButton.TabIndex = 0;
        _anchorTextButton.Text = "Specify Anchor Text...";
        _anchorTextButton.UseVisualStyleBackColor = true;
        _anchorTextButton.Click += AnchorTextButton_Click;
        //
        // _questionFormatGroupBox
        //
        _questionFormatGroupBox.Controls.Add(_questionWidthNumericTextBox);
        _questionFormatGroupBox.Controls.Add(_labelWidthNumericTextBox);
        _questionFormatGroupBox.Controls.Add(_cellPaddingNumericTextBox);
        _questionFormatGroupBox.Controls.Add(_alternatingColor1ColorPickerView);
        _questionFormatGroupBox.Controls.Add(_alternatingColor2ColorPickerView);
        _questionFormatGroupBox.Controls.Add(_cellPaddingLabel);
        _questionFormatGroupBox.Controls.Add(_labelWidthLabel);
        _questionFormatGroupBox.Controls.Add(_questionWidthLabel);
        _questionFormatGroupBox.Dock = DockStyle.Fill;
        _questionFormatGroupBox.Location = new Point(3, 3);
        _questionFormatGroupBox.Name = "_questionFormatGroupBox";
        _questionFormatGroupBox.Size = new Size(186, 145);
        _questionFormatGroupBox.TabIndex = 0;
        _questionFormatGroupBox.TabStop = false;
        _questionFormatGroupBox.Text = "Question Format";
        //
        // _questionWidthNumericTextBox
        //
        _questionWidthNumericTextBox.Location = new Point(264, 32);
        _questionWidthNumericTextBox.MaxLength = 4;
        _questionWidthNumericTextBox.Name = "_questionWidthNumericTextBox";
        _questionWidthNumericTextBox.Size = new Size(41, 20);
        _questionWidthNumericTextBox.TabIndex = 1;
        _questionWidthNumericTextBox.Text = "0";
        _questionWidthNumericTextBox.TextAlign = HorizontalAlignment.Right;
        //
        // _labelWidthNumericTextBox
        //
        _labelWidthNumericTextBox.Location = new Point(264, 64);
        _labelWidthNumericTextBox.MaxLength = 3;
        _labelWidthNumericTextBox.Name = "_labelWidthNumericTextBox";
        _labelWidthNumericTextBox.Size = new Size(41, 20);
        _labelWidthNumericTextBox.TabIndex = 3;
        _labelWidthNumericTextBox.Text = "0";
        _labelWidthNumericTextBox.TextAlign = HorizontalAlignment.Right;
        //
        // _cellPaddingNumericTextBox
        //
        _cellPaddingNumericTextBox.Location = new Point(264, 96);
        _cellPaddingNumericTextBox.MaxLength = 2;
        _cellPaddingNumericTextBox.Name = "_cellPaddingNumericTextBox";
        _cellPaddingNumericTextBox.Size = new Size(41, 20);
        _cellPaddingNumericTextBox.TabIndex = 5;
        _cellPaddingNumericTextBox.Text = "0";
        _cellPaddingNumericTextBox.TextAlign = HorizontalAlignment.Right;
        //
        // _alternatingColor1ColorPickerView
        //
        _alternatingColor1ColorPickerView.AutoSize = true;
        _alternatingColor1ColorPickerView.Caption = "Alternating Concept Color 1";
        _alternatingColor1ColorPickerView.Color = "";
        _alternatingColor1ColorPickerView.Location = new Point(368, 40);
        _alternatingColor1ColorPickerView.MaximumSize = new Size(800, 32);
        _alternatingColor1ColorPickerView.MinimumSize = new Size(100, 32);
        _alternatingColor1ColorPickerView.Name = "_alternatingColor1ColorPickerView";
        _alternatingColor1ColorPickerView.Size = new Size(217, 32);
        _alternatingColor1ColorPickerView.TabIndex = 6;
        //
        // _alternatingColor2ColorPickerView
        //
        _alternatingColor2ColorPickerView.AutoSize = true;
        _alternatingColor2ColorPickerView.Caption = "Alternating Concept Color 2";
        _alternatingColor2ColorPickerView.Color = "";
        _alternatingColor2ColorPickerView.Location = new Point(376, 80);
        _alternatingColor2ColorPickerView.MaximumSize = new Size(800, 32);
        _alternatingColor2ColorPickerView.MinimumSize = new Size(100, 32);
        _alternatingColor2ColorPickerView.Name = "_alternatingColor2ColorPickerView";
        _alternatingColor2ColorPickerView.Size = new Size(209, 32);
        _alternatingColor2ColorPickerView.TabIndex = 7;
        //
        // _cellPaddingLabel
        //
        _cellPaddingLabel.Location = new Point(80, 96);
        _cellPaddingLabel.Name = "_cellPaddingLabel";
        _cellPaddingLabel.Size = new Size(177, 20);
        _cellPaddingLabel.TabIndex = 4;
        _cellPaddingLabel.Text = "Cell Padding (pixels)";
        _cellPaddingLabel.TextAlign = ContentAlignment.MiddleRight;
        //
        // _labelWidthLabel
        //
        _labelWidthLabel.Location = new Point(80, 64);
        _labelWidthLabel.Name = "_labelWidthLabel";
        _labelWidthLabel.Size = new Size(177, 20);
        _labelWidthLabel.TabIndex = 2;
        _labelWidthLabel.Text = "Width of Labels Column (%)";
        _labelWidthLabel.TextAlign = ContentAlignment.MiddleRight;
        //
        // _questionWidthLabel
        //
        _questionWidthLabel.Location = new Point(104, 32);
        _questionWidthLabel.Name = "_questionWidthLabel";
        _questionWidthLabel.Size = new Size(153, 20);
        _questionWidthLabel.TabIndex = 0;
        _questionWidthLabel.Text = "Question Width (pixels)";
        _questionWidthLabel.TextAlign = ContentAlignment.MiddleRight;
        //
        // _renameButton
        //
        _renameButton.Location = new Point(3, 523);
        _renameButton.Name = "_renameButton";
        _renameButton.Size = new Size(89, 25);
        _renameButton.TabIndex = 1;
        _renameButton.Text = "&Rename...";
        _renameButton.UseVisualStyleBackColor = true;
        _renameButton.Click += RenameButton_Click;
        //
        // _advancedButton
        //
        _advancedButton.Location = new Point(98, 523);
        _advancedButton.Name = "_advancedButton";
        _advancedButton.Size = new Size(89, 25);
        _advancedButton.TabIndex = 2;
        _advancedButton.Text = "&Advanced...";
        _advancedButton.UseVisualStyleBackColor = true;
        _advancedButton.Click += AdvancedButton_Click;
        //
        // _previewButton
        //
        _previewButton.Location = new Point(478, 523);
        _previewButton.Margin = new Padding(3, 3, 10, 3);
        _previewButton.Name = "_previewButton";
        _previewButton.Size = new Size(89, 25);
        _previewButton.TabIndex = 4;
        _previewButton.Text = "&Preview...";
        _previewButton.UseVisualStyleBackColor = true;
        _previewButton.Click += PreviewButton_Click;
        //
        // _okButton
        //
        _okButton.Location = new Point(580, 523);
        _okButton.Name = "_okButton";
        _okButton.Size = new Size(89, 25);
        _okButton.TabIndex = 5;
        _okButton.Text = "&OK";
        _okButton.UseVisualStyleBackColor = true;
        _okButton.Click += OkButton_Click;
        //
        // _cancelButton
        //
        _cancelButton.DialogResult = DialogResult.Cancel;
        _cancelButton.Location = new Point(675, 523);
        _cancelButton.Margin = new Padding(3, 3, 10, 3);
        _cancelButton.Name = "_cancelButton";
        _cancelButton.Size = new Size(89, 25);
        _cancelButton.TabIndex = 6;
        _cancelButton.Text = "&Cancel";
        _cancelButton.UseVisualStyleBackColor = true;
        _cancelButton.Click += CancelButton_Click;
        //
        // _skipLogicLabel
        //
        _skipLogicLabel.Dock = DockStyle.Fill;
        _skipLogicLabel.Location = new Point(0, 0);
        _skipLogicLabel.Name = "_skipLogicLabel";
        _skipLogicLabel.Padding = new Padding(10);
        _skipLogicLabel.Size = new Size(192, 74);
        _skipLogicLabel.TabIndex = 0;
        _skipLogicLabel.Text = resources.GetString("_skipLogicLabel.Text");
        //
        // _tabs
        //
        _tableLayoutPanel.SetColumnSpan(_tabs, 6);
        _tabs.Controls.Add(_questionTextTabPage);
        _tabs.Controls.Add(_attributesTabPage);
        _tabs.Controls.Add(_formatTabPage);
        _tabs.Controls.Add(_designTabPage);
        _tabs.Controls.Add(_skipLogicTabPage);
        _tabs.Dock = DockStyle.Fill;
        _tabs.Location = new Point(3, 3);
        _tabs.Name = "_tabs";
        _tabs.SelectedIndex = 0;
        _tabs.Size = new Size(768, 514);
        _tabs.TabIndex = 0;
        //
        // _questionTextTabPage
        //
        _questionTextTabPage.Controls.Add(_questionTextTableLayoutPanel);
        _questionTextTabPage.Location = new Point(4, 22);
        _questionTextTabPage.Name = "_questionTextTabPage";
        _questionTextTabPage.Size = new Size(760, 488);
        _questionTextTabPage.TabIndex = 0;
        _questionTextTabPage.Text = "Question Text";
        //
        // _questionTextTableLayoutPanel
        //
        _questionTextTableLayoutPanel.ColumnCount = 1;
        _questionTextTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        _questionTextTableLayoutPanel.Controls.Add(_header1FormattedTextEditor, 0, 0);
        _questionTextTableLayoutPanel.Controls.Add(_footerFormattedTextEditor, 0, 4);
        _questionTextTableLayoutPanel.Controls.Add(_levelTextFormattedTextEditor, 0, 3);
        _questionTextTableLayoutPanel.Controls.Add(_scaleHeaderFormattedTextEditor, 0, 2);
        _questionTextTableLayoutPanel.Controls.Add(_header2FormattedTextEditor, 0, 1);
        _questionTextTableLayoutPanel.Dock = DockStyle.Fill;
        _questionTextTableLayoutPanel.Location = new Point(0, 0);
        _questionTextTableLayoutPanel.Name = "_questionTextTableLayoutPanel";
        _questionTextTableLayoutPanel.RowCount = 5;
        _questionTextTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 20f));
        _questionTextTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 20f));
        _questionTextTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 20f));
        _questionTextTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 20f));
        _questionTextTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 20f));
        _questionTextTableLayoutPanel.Size = new Size(760, 488);
        _questionTextTableLayoutPanel.TabIndex = 0;
        //
        // _header1FormattedTextEditor
        //
        _header1FormattedTextEditor.Dock = DockStyle.Fill;
        _header1FormattedTextEditor.Label = "Header 1";
        _header1FormattedTextEditor.Location = new Point(3, 3);
        _header1FormattedTextEditor.Name = "_header1FormattedTextEditor";
        _header1FormattedTextEditor.Size = new Size(754, 91);
        _header1FormattedTextEditor.TabIndex = 0;
        //
        // _footerFormattedTextEditor
        //
        _footerFormattedTextEditor.Dock = DockStyle.Fill;
        _footerFormattedTextEditor.Label = "Footer";
        _footerFormattedTextEditor.Location = new Point(3, 391);
        _footerFormattedTextEditor.Name = "_footerFormattedTextEditor";
        _footerFormattedTextEditor.Size = new Size(754, 94);
        _footerFormattedTextEditor.TabIndex = 4;
        //
        // _levelTextFormattedTextEditor
        //
        _levelTextFormattedTextEditor.Dock = DockStyle.Fill;
        _levelTextFormattedTextEditor.Label = "Level Text";
        _levelTextFormattedTextEditor.Location = new Point(3, 294);
        _levelTextFormattedTextEditor.Name = "_levelTextFormattedTextEditor";
        _levelTextFormattedTextEditor.Size = new Size(754, 91);
        _levelTextFormattedTextEditor.TabIndex = 3;
        //
        // _scaleHeaderFormattedTextEditor
        //
        _scaleHeaderFormattedTextEditor.Dock = DockStyle.Fill;
        _scaleHeaderFormattedTextEditor.Label = "Scale Header";
        _scaleHeaderFormattedTextEditor.Location = new Point(3, 197);
        _scaleHeaderFormattedTextEditor.Name = "_scaleHeaderFormattedTextEditor";
        _scaleHeaderFormattedTextEditor.Size = new Size(754, 91);
        _scaleHeaderFormattedTextEditor.TabIndex = 2;
        //
        // _header2FormattedTextEditor
        //
        _header2FormattedTextEditor.Dock = DockStyle.Fill;
        _header2FormattedTextEditor.Label = "Header 2";
        _header2FormattedTextEditor.Location = new Point(3, 100);
        _header2FormattedTextEditor.Name = "_header2FormattedTextEditor";
        _header2FormattedTextEditor.Size = new Size(754, 91);
        _header2FormattedTextEditor.TabIndex = 1;
        //
        // _attributesTabPage
        //
        _attributesTabPage.Controls.Add(_attributesView);
        _attributesTabPage.Location = new Point(4, 22);
        _attributesTabPage.Name = "_attributesTabPage";
        _attributesTabPage.Size = new Size(192, 74);
        _attributesTabPage.TabIndex = 1;
        _attributesTabPage.Text = "Attributes";
        //
        // _attributesView
        //
        _attributesView.Dock = DockStyle.Fill;
        _attributesView.Location = new Point(0, 0);
        _attributesView.Name = "_attributesView";
        _attributesView.Size = new Size(192, 74);
        _attributesView.TabIndex = 0;
        //
        // _formatTabPage
        //
        _formatTabPage.Controls.Add(_formatTableLayoutPanel);
        _formatTabPage.Location = new Point(4, 22);
        _formatTabPage.Name = "_formatTabPage";
        _formatTabPage.Size = new Size(192, 74);
        _formatTabPage.TabIndex = 2;
        _formatTabPage.Text = "Format";
        //
        // _formatTableLayoutPanel
        //
        _formatTableLayoutPanel.ColumnCount = 1;
        _formatTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        _formatTableLayoutPanel.Controls.Add(_formatGroupBox, 0, 1);
        _formatTableLayoutPanel.Controls.Add(_questionFormatGroupBox, 0, 0);
        _formatTableLayoutPanel.Dock = DockStyle.Fill;
        _formatTableLayoutPanel.Location = new Point(0, 0);
        _formatTableLayoutPanel.Name = "_formatTableLayoutPanel";
        _formatTableLayoutPanel.RowCount = 3;
        _formatTableLayoutPanel.RowStyles.Add(new RowStyle());
        _formatTableLayoutPanel.RowStyles.Add(new RowStyle());
        _formatTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
        _formatTableLayoutPanel.Size = new Size(192, 74);
        _formatTableLayoutPanel.TabIndex = 0;
        //
        // _designTabPage
        //
        _designTabPage.Controls.Add(_acaExerciseSettingsView);
        _designTabPage.Location = new Point(4, 22);
        _designTabPage.Name = "_designTabPage";
        _designTabPage.Size = new Size(192, 74);
        _designTabPage.TabIndex = 3;
        _designTabPage.Text = "Design";
        //
        // _acaExerciseSettingsView
        //
        _acaExerciseSettingsView.AutoScroll = true;
        _acaExerciseSettingsView.Dock = DockStyle.Fill;
        _acaExerciseSettingsView.Location = new Point(0, 0);
        _acaExerciseSettingsView.Name = "_acaExerciseSettingsView";
        _acaExerciseSettingsView.Size = new Size(192, 74);
        _acaExerciseSettingsView.TabIndex = 0;
        //
        // _skipLogicTabPage
        //
        _skipLogicTabPage.Controls.Add(_skipLogicLabel);
        _skipLogicTabPage.Location = new Point(4, 22);
        _skipLogicTabPage.Name = "_skipLogicTabPage";
        _skipLogicTabPage.Size = new Size(192, 74);
        _skipLogicTabPage.TabIndex = 4;
        _skipLogicTabPage.Text = "Skip Logic";
        //
        // _noteLabel
        //
        _noteLabel.Dock = DockStyle.Fill;
        _noteLabel.Location = new Point(193, 520);
        _noteLabel.Name = "_noteLabel";
        _noteLabel.Size = new Size(279, 31);
        _noteLabel.TabIndex = 3;
        _noteLabel.Text = "Note:  Every ACA Importance question uses this format.";
        _noteLabel.TextAlign = ContentAlignment.MiddleLeft;
        //
        // _tableLayoutPanel
        //
        _tableLayoutPanel.ColumnCount = 6;
        _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _tableLayoutPanel.Controls.Add(_tabs, 0, 0);
        _tableLayoutPanel.Controls.Add(_cancelButton, 5, 1);
        _tableLayoutPanel.Controls.Add(_okButton, 4, 1);
        _tableLayoutPanel.Controls.Add(_previewButton, 3, 1);
        _tableLayoutPanel.Controls.Add(_advancedButton, 1, 1);
        _tableLayoutPanel.Controls.Add(_renameButton, 0, 1);
        _tableLayoutPanel.Controls.Add(_noteLabel, 2, 1);
        _tableLayoutPanel.Dock = DockStyle.Fill;
        _tableLayoutPanel.Location = new Point(5, 5);
        _tableLayoutPanel.Name = "_tableLayoutPanel";
        _tableLayoutPanel.RowCount = 2;
        _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
        _tableLayoutPanel.RowStyles.Add(new RowStyle());
        _tableLayoutPanel.Size = new Size(774, 551);
        _tableLayoutPanel.TabIndex = 0;
        //
        // AcaImportanceForm
        //
        AutoScaleMode = AutoScaleMode.Inherit;
        ClientSize = new Size(784, 561);
        ControlBox = false;
        Controls.Add(_tableLayoutPanel);
        MinimumSize = new Size(800, 600);
        Name = "AcaImportanceForm";
        Padding = new Padding(5);
        ShowInTaskbar = false;
        SizeGripStyle = SizeGripStyle.Show;
        StartPosition = FormStartPosition.CenterParent;
        Text = "ACA Importance Questions";
        HelpRequested += AcaImportanceForm_HelpRequested;
        _formatGroupBox.ResumeLayout(false);
        _formatGroupBox.PerformLayout();
        _questionFormatGroupBox.ResumeLayout(false);
        _questionFormatGroupBox.PerformLayout();
        _tabs.ResumeLayout(false);
        _questionTextTabPage.ResumeLayout(false);
        _questionTextTableLayoutPanel.ResumeLayout(false);
        _attributesTabPage.ResumeLayout(false);
        _formatTabPage.ResumeLayout(false);
        _formatTableLayoutPanel.ResumeLayout(false);
        _designTabPage.ResumeLayout(false);
        _skipLogicTabPage.ResumeLayout(false);
        _tableLayoutPanel.ResumeLayout(false);
        ResumeLayout(false);
    }
}
