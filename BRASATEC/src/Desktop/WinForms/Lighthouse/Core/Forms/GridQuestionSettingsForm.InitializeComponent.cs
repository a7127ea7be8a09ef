/*
 * Builds the grid question settings dialog: a six-tab control (question text, grid text, format,
 * rows, columns, skip logic) above a row of rename, advanced, preview, OK and cancel buttons,
 * arranged in nested table and flow layout panels. InitializeComponent suspends layout on every
 * container while it creates, sizes and wires the controls, then resumes it at the end.
 * UISettingChanged relays a control's change notice through the private SettingChanged event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using Infragistics.Documents.Excel;
using Newtonsoft.Json.Linq;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.Shared.Serialization.Dictionary;
using BRASATEC.Shared.UniqueLabelManager;
using BRASATEC.ZaldeVia.Interfaces;
using GroupBox = System.Windows.Forms.GroupBox;
using NumericTextBox = BRASATEC.Desktop.WinForms.Core.NumericTextBox;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

/// <summary>
/// Allows creation/editing of a new Grid Question.
/// Grid questions have different columns available.
/// </summary>
public partial class GridQuestionSettingsForm : Form, IPreviewableForm, IPredefinedListCtrlExtender
{
#region Private Methods

    #region UI Events

    /// <summary>
    /// Marks the project as changed.
    /// </summary>
    private void UISettingChanged(object sender, EventArgs e)
    {
        // The event field is null when nothing has subscribed, so raising it without this check
        // would throw a NullReferenceException.
        if (SettingChanged != null)
        {
            // The original sender and arguments are passed through unchanged, so subscribers can
            // tell which control reported the change.
            SettingChanged(sender, e);
        }
    }

    #endregion UI Events

    #region Private Events

    /// <summary>
    /// Fires when a setting is changed on the form
    /// </summary>
    private event EventHandler SettingChanged;

    #endregion Private Events

    #region Private Properties and Variables

    /// <summary>
    /// Gets or sets a value indicating whether the profram is in debug.
    /// </summary>
    private bool _debug;

    /// <summary>
    /// Gets or sets the names of all the questions in the project.
    /// </summary>
    private IEnumerable<string> _questionNames;

    #endregion Private Properties and Variables

    #endregion Private Methods

    /// <summary>
    /// Creates and lays out the controls of the form.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        var resources = new ComponentResourceManager(typeof(GridQuestionSettingsForm));
        var totalsRowLabelDocument = new ActiproSoftware.SyntaxEditor.Document();
        var totalsColumnLabelDocument = new ActiproSoftware.SyntaxEditor.Document();
        _toolTip = new ToolTip(components);
        _editTotalRowLabelButton = new Button();
        _editTotalsColumnLabelButton = new Button();
        _advancedButton = new Button();
        _questionFormatGroupBox = new GroupBox();
        _questionFormatTableLayoutPanel = new TableLayoutPanel();
        _questionWidthLabel = new Label();
        _mobileAdaptationPictureBox = new PictureBox();
        _questionWidthNumericTextBox = new NumericTextBox();
        _bodyWidthLabel = new Label();
        _alternatingColor2ColorPickerView = new ColorPickerView();
        _alternatingColorDirectionComboBox = new ComboBox();
        _alternatingColor1ColorPickerView = new ColorPickerView();
        _bodyWidthNumericTextBox = new NumericTextBox();
        _cellPaddingNumericTextBox = new NumericTextBox();
        _labelsColumnWidthNumericTextBox = new NumericTextBox();
        _alternatingColorDirectionLabel = new Label();
        _bodyAlignComboBox = new ComboBox();
        _bodyBorderLabel = new Label();
        _bodyBorderNumericTextBox = new NumericTextBox();
        _cellPaddingLabel = new Label();
        _bodyAlignLabel = new Label();
        _labelsColumnWidthLabel = new Label();
        _mobileAdaptationCheckBox = new CheckBox();
        _mobileAdaptationLabel = new Label();
        _questionDirectionGroupBox = new GroupBox();
        _questionDirectionTableLayoutPanel = new TableLayoutPanel();
        _questionDirectionLabel = new Label();
        _questionDirectionComboBox = new ComboBox();
        _rowDirectionPictureBox = new PictureBox();
        _columnDirectionPictureBox = new PictureBox();
        _totalsRowGroupBox = new GroupBox();
        _totalsRowTableLayoutPanel = new TableLayoutPanel();
        _totalsRowCheckBox = new CheckBox();
        _totalsRowLabelSyntaxEditor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
        _totalsRowLabel = new Label();
        _rowLabelsFormatGroupBox = new GroupBox();
        _rowLabelsTableLayoutPanel = new TableLayoutPanel();
        _showRowLabelsCheckBox = new CheckBox();
        _repeatRowLabelsSuffixLabel = new Label();
        _rowRepeatFrequencyNumericUpDown = new NumericUpDown();
        _repeatRowLabelsCheckBox = new CheckBox();
        _rowLabelsPositionComboBox = new ComboBox();
        _rowLabelFormatMiniFormattedTextEditorControl = new MiniFormattedTextEditorControl();
        _rowLabelsPositionSuffixLabel = new Label();
        _useAltColorForRowBGCheckBox = new CheckBox();
        _rowLabelVerticalAlignComboBox = new ComboBox();
        _rowLabelsPositionLabel = new Label();
        _rowLabelVerticalAlignLabel = new Label();
        _randomizeRowsGroupBox = new GroupBox();
        _randomizeRowsTableLayoutPanel = new TableLayoutPanel();
        _randomizeRowsNoteLabel = new Label();
        _randomizeRowsCheckBox = new CheckBox();
        _randomizeRowsHelpLabel = new Label();
        _rowInfoGroupBox = new GroupBox();
        _rowInfoTableLayoutPanel = new TableLayoutPanel();
        _rowInfoTypeLabel = new Label();
        _rowInfoErrorNameLabel = new Label();
        _rowInfoRequiredLabel = new Label();
        _totalsColumnGroupBox = new GroupBox();
        _totalsColumnTableLayoutPanel = new TableLayoutPanel();
        _totalsColumnLabelSyntaxEditor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
        _totalColumnsCheckBox = new CheckBox();
        _totalsColumnLabel = new Label();
        _columnLabelsGroupBox = new GroupBox();
        _columnLabelsTableLayoutPanel = new TableLayoutPanel();
        _columnRepeatFrequencyNumericUpDown = new NumericUpDown();
        _repeatColumnLabelsSuffixLabel = new Label();
        _repeatColumnLabelsCheckBox = new CheckBox();
        _columnLabelsPositionComboBox = new ComboBox();
        _columnLabelsPositionSuffixLabel = new Label();
        _columnLabelVAlignComboBox = new ComboBox();
        _showColumnLabelsCheckBox = new CheckBox();
        _columnLabelsPositionLabel = new Label();
        _columnLabelVAlignLabel = new Label();
        _columnLabelFormatMiniFormattedTextEditorControl = new MiniFormattedTextEditorControl();
        _useAltColorForColBGCheckBox = new CheckBox();
        _randomizeColumnsGroupBox = new GroupBox();
        _randomizeColumnsTableLayoutPanel = new TableLayoutPanel();
        _randomizeColumnsNoteLabel = new Label();
        _randomizeColumnsCheckBox = new CheckBox();
        _randomizeColumnsHelpLabel = new Label();
        _columnInfoGroupBox = new GroupBox();
        _columnQuestionInfoTableLayoutPanel = new TableLayoutPanel();
        _columnInfoTypeLabel = new Label();
        _columnInfoErrorNameLabel = new Label();
        _columnInfoRequiredLabel = new Label();
        _previewButton = new Button();
        _cancelButton = new Button();
        _okButton = new Button();
        _renameButton = new Button();
        _tabControl = new TabControl();
        _questionTextTabPage = new TabPage();
        _questionTextTableLayoutPanel = new TableLayoutPanel();
        _header1FormattedTextEditorControl = new FormattedTextEditorControl();
        _footerFormattedTextEditorControl = new FormattedTextEditorControl();
        _header2FormattedTextEditorControl = new FormattedTextEditorControl();
        _gridTextTabPage = new TabPage();
        _gridTextTableLayoutPanel = new TableLayoutPanel();
        _gridHeaderFormattedTextEditorControl = new FormattedTextEditorControl();
        _cornerLabelFormattedTextEditorControl = new FormattedTextEditorControl();
        _gridFooterFormattedTextEditorControl = new FormattedTextEditorControl();
        _formatTabPage = new TabPage();
        _formatTableLayoutPanel = new TableLayoutPanel();
        _rowsTabPage = new TabPage();
        _rowsTableLayoutPanel = new TableLayoutPanel();
        _rowsQuestionListUserControl = new QuestionListUserControl();
        _columnsTabPage = new TabPage();
        _columnQuestionListUserControl = new QuestionListUserControl();
        _skipLogicTabPage = new TabPage();
        _skipEditorView = new SkipEditorView();
        _mainTableLayoutPanel = new TableLayoutPanel();
        _columnsFlowLayoutPanel = new FlowLayoutPanel();
        _columnsTableLayoutPanel = new TableLayoutPanel();
        _rowsFlowLayoutPanel = new FlowLayoutPanel();
        _questionFormatGroupBox.SuspendLayout();
        _questionFormatTableLayoutPanel.SuspendLayout();
        ((ISupportInitialize)_mobileAdaptationPictureBox).BeginInit();
        _questionDirectionGroupBox.SuspendLayout();
        _questionDirectionTableLayoutPanel.SuspendLayout();
        ((ISupportInitialize)_rowDirectionPictureBox).BeginInit();
        ((ISupportInitialize)_columnDirectionPictureBox).BeginInit();
        _totalsRowGroupBox.SuspendLayout();
        _totalsRowTableLayoutPanel.SuspendLayout();
        _rowLabelsFormatGroupBox.SuspendLayout();
        _rowLabelsTableLayoutPanel.SuspendLayout();
        ((ISupportInitialize)_rowRepeatFrequencyNumericUpDown).BeginInit();
        _randomizeRowsGroupBox.SuspendLayout();
        _randomizeRowsTableLayoutPanel.SuspendLayout();
        _rowInfoGroupBox.SuspendLayout();
        _rowInfoTableLayoutPanel.SuspendLayout();
        _totalsColumnGroupBox.SuspendLayout();
        _totalsColumnTableLayoutPanel.SuspendLayout();
        _columnLabelsGroupBox.SuspendLayout();
        _columnLabelsTableLayoutPanel.SuspendLayout();
        ((ISupportInitialize)_columnRepeatFrequencyNumericUpDown).BeginInit();
        _randomizeColumnsGroupBox.SuspendLayout();
        _randomizeColumnsTableLayoutPanel.SuspendLayout();
        _columnInfoGroupBox.SuspendLayout();
        _columnQuestionInfoTableLayoutPanel.SuspendLayout();
        _tabControl.SuspendLayout();
        _questionTextTabPage.SuspendLayout();
        _questionTextTableLayoutPanel.SuspendLayout();
        _gridTextTabPage.SuspendLayout();
        _gridTextTableLayoutPanel.SuspendLayout();
        _formatTabPage.SuspendLayout();
        _formatTableLayoutPanel.SuspendLayout();
        _rowsTabPage.SuspendLayout();
        _rowsTableLayoutPanel.SuspendLayout();
        _columnsTabPage.SuspendLayout();
        _skipLogicTabPage.SuspendLayout();
        _mainTableLayoutPanel.SuspendLayout();
        _columnsFlowLayoutPanel.SuspendLayout();
        _columnsTableLayoutPanel.SuspendLayout();
        _rowsFlowLayoutPanel.SuspendLayout();
        this.SuspendLayout();
        //
        // _editTotalRowLabelButton
        //
        _editTotalRowLabelButton.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_16;
        _editTotalRowLabelButton.Location = new Point(302, 39);
        _editTotalRowLabelButton.Name = "_editTotalRowLabelButton";
        _editTotalRowLabelButton.Size = new Size(22, 22);
        _editTotalRowLabelButton.TabIndex = 3;
        _toolTip.SetToolTip(_editTotalRowLabelButton, "Edit Text");
        _editTotalRowLabelButton.UseVisualStyleBackColor = true;
        _editTotalRowLabelButton.Click += new EventHandler(EditTotalsRowLabelButton_Click);
        //
        // _editTotalsColumnLabelButton
        //
        _editTotalsColumnLabelButton.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_16;
        _editTotalsColumnLabelButton.Location = new Point(302, 39);
        _editTotalsColumnLabelButton.Name = "_editTotalsColumnLabelButton";
        _editTotalsColumnLabelButton.Size = new Size(22, 22);
        _editTotalsColumnLabelButton.TabIndex = 3;
        _toolTip.SetToolTip(_editTotalsColumnLabelButton, "Edit Text");
        _editTotalsColumnLabelButton.UseVisualStyleBackColor = true;
        _editTotalsColumnLabelButton.Click += new EventHandler(EditTotalsColumnLabelButton_Click);
        //
        // _advancedButton
        //
        _advancedButton.Location = new Point(98, 523);
        _advancedButton.Name = "_advancedButton";
        _advancedButton.Size = new Size(89, 25);
        _advancedButton.TabIndex = 2;
        _advancedButton.Text = "&Advanced...";
        _advancedButton.UseVisualStyleBackColor = true;
        _advancedButton.Click += new EventHandler(AdvancedButton_Click);
        //
        // _questionFormatGroupBox
        //
        _questionFormatGroupBox.AutoSize = true;
        _questionFormatGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _questionFormatGroupBox.Controls.Add(_questionFormatTableLayoutPanel);
        _questionFormatGroupBox.Dock = DockStyle.Fill;
        _questionFormatGroupBox.Location = new Point(3, 3);
        _questionFormatGroupBox.Name = "_questionFormatGroupBox";
        _questionFormatGroupBox.Padding = new Padding(5, 3, 3, 3);
        _questionFormatGroupBox.Size = new Size(1548, 309);
        _questionFormatGroupBox.TabIndex = 0;
        _questionFormatGroupBox.TabStop = false;
        _questionFormatGroupBox.Text = "Question Format";
        //
        // _questionFormatTableLayoutPanel
        //
        _questionFormatTableLayoutPanel.AutoSize = true;
        _questionFormatTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _questionFormatTableLayoutPanel.ColumnCount = 4;
        _questionFormatTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _questionFormatTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _questionFormatTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _questionFormatTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _questionFormatTableLayoutPanel.Controls.Add(_questionWidthLabel, 0, 0);
        _questionFormatTableLayoutPanel.Controls.Add(_mobileAdaptationPictureBox, 2, 9);
        _questionFormatTableLayoutPanel.Controls.Add(_questionWidthNumericTextBox, 1, 0);
        _questionFormatTableLayoutPanel.Controls.Add(_bodyWidthLabel, 0, 1);
        _questionFormatTableLayoutPanel.Controls.Add(_alternatingColor2ColorPickerView, 0, 8);
        _questionFormatTableLayoutPanel.Controls.Add(_alternatingColorDirectionComboBox, 1, 6);
        _questionFormatTableLayoutPanel.Controls.Add(_alternatingColor1ColorPickerView, 0, 7);
        _questionFormatTableLayoutPanel.Controls.Add(_bodyWidthNumericTextBox, 1, 1);
        _questionFormatTableLayoutPanel.Controls.Add(_cellPaddingNumericTextBox, 1, 5);
        _questionFormatTableLayoutPanel.Controls.Add(_labelsColumnWidthNumericTextBox, 1, 4);
        _questionFormatTableLayoutPanel.Controls.Add(_alternatingColorDirectionLabel, 0, 6);
        _questionFormatTableLayoutPanel.Controls.Add(_bodyAlignComboBox, 1, 3);
        _questionFormatTableLayoutPanel.Controls.Add(_bodyBorderLabel, 0, 2);
        _questionFormatTableLayoutPanel.Controls.Add(_bodyBorderNumericTextBox, 1, 2);
        _questionFormatTableLayoutPanel.Controls.Add(_cellPaddingLabel, 0, 5);
        _questionFormatTableLayoutPanel.Controls.Add(_bodyAlignLabel, 0, 3);
        _questionFormatTableLayoutPanel.Controls.Add(_labelsColumnWidthLabel, 0, 4);
        _questionFormatTableLayoutPanel.Controls.Add(_mobileAdaptationCheckBox, 1, 9);
        _questionFormatTableLayoutPanel.Controls.Add(_mobileAdaptationLabel, 0, 9);
        _questionFormatTableLayoutPanel.Dock = DockStyle.Fill;
        _questionFormatTableLayoutPanel.Location = new Point(5, 16);
        _questionFormatTableLayoutPanel.Name = "_questionFormatTableLayoutPanel";
        _questionFormatTableLayoutPanel.RowCount = 10;
        _questionFormatTableLayoutPanel.RowStyles.Add(new RowStyle());
        _questionFormatTableLayoutPanel.RowStyles.Add(new RowStyle());
        _questionFormatTableLayoutPanel.RowStyles.Add(new RowStyle());
        _questionFormatTableLayoutPanel.RowStyles.Add(new RowStyle());
        _questionFormatTableLayoutPanel.RowStyles.Add(new RowStyle());
        _questionFormatTableLayoutPanel.RowStyles.Add(new RowStyle());
        _questionFormatTableLayoutPanel.RowStyles.Add(new RowStyle());
        _questionFormatTableLayoutPanel.RowStyles.Add(new RowStyle());
        _questionFormatTableLayoutPanel.RowStyles.Add(new RowStyle());
        _questionFormatTableLayoutPanel.RowStyles.Add(new RowStyle());
        _questionFormatTableLayoutPanel.Size = new Size(1540, 290);
        _questionFormatTableLayoutPanel.TabIndex = 15;
        //
        // _questionWidthLabel
        //
        _questionWidthLabel.Dock = DockStyle.Fill;
        _questionWidthLabel.Location = new Point(3, 0);
        _questionWidthLabel.Name = "_questionWidthLabel";
        _questionWidthLabel.Size = new Size(177, 26);
        _questionWidthLabel.TabIndex = 0;
        _questionWidthLabel.Text = "Question Width (pixels)";
        _questionWidthLabel.TextAlign = ContentAlignment.MiddleRight;
        //
        // _mobileAdaptationPictureBox
        //
        _mobileAdaptationPictureBox.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_24;
        _mobileAdaptationPictureBox.Location = new Point(207, 263);
        _mobileAdaptationPictureBox.Name = "_mobileAdaptationPictureBox";
        _mobileAdaptationPictureBox.Size = new Size(24, 24);
        _mobileAdaptationPictureBox.TabIndex = 14;
        _mobileAdaptationPictureBox.TabStop = false;
        _mobileAdaptationPictureBox.Click += new EventHandler(MobileAdaptationPictureBox_Click);
        //
        // _questionWidthNumericTextBox
        //
        _questionFormatTableLayoutPanel.SetColumnSpan(_questionWidthNumericTextBox, 2);
        _questionWidthNumericTextBox.Location = new Point(186, 3);
        _questionWidthNumericTextBox.MaxLength = 4;
        _questionWidthNumericTextBox.Name = "_questionWidthNumericTextBox";
        _questionWidthNumericTextBox.Size = new Size(40, 20);
        _questionWidthNumericTextBox.TabIndex = 0;
        _questionWidthNumericTextBox.Text = "0";
        _questionWidthNumericTextBox.TextAlign = HorizontalAlignment.Right;
        //
        // _bodyWidthLabel
        //
        _bodyWidthLabel.Dock = DockStyle.Fill;
        _bodyWidthLabel.Location = new Point(3, 26);
        _bodyWidthLabel.Name = "_bodyWidthLabel";
        _bodyWidthLabel.Size = new Size(177, 26);
        _bodyWidthLabel.TabIndex = 2;
        _bodyWidthLabel.Text = "Body Width (pixels)";
        _bodyWidthLabel.TextAlign = ContentAlignment.MiddleRight;
        //
        // _alternatingColor2ColorPickerView
        //
        _alternatingColor2ColorPickerView.AutoSize = true;
        _alternatingColor2ColorPickerView.Caption = "Alternating Color #2";
        _alternatingColor2ColorPickerView.Color = "";
        _questionFormatTableLayoutPanel.SetColumnSpan(_alternatingColor2ColorPickerView, 3);
        _alternatingColor2ColorPickerView.Dock = DockStyle.Fill;
        _alternatingColor2ColorPickerView.Location = new Point(3, 231);
        _alternatingColor2ColorPickerView.Margin = new Padding(3, 3, 32, 3);
        _alternatingColor2ColorPickerView.MaximumSize = new Size(800, 26);
        _alternatingColor2ColorPickerView.MinimumSize = new Size(100, 26);
        _alternatingColor2ColorPickerView.Name = "_alternatingColor2ColorPickerView";
        _alternatingColor2ColorPickerView.Size = new Size(234, 26);
        _alternatingColor2ColorPickerView.TabIndex = 8;
        //
        // _alternatingColorDirectionComboBox
        //
        _questionFormatTableLayoutPanel.SetColumnSpan(_alternatingColorDirectionComboBox, 2);
        _alternatingColorDirectionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        _alternatingColorDirectionComboBox.Items.AddRange(new object[] { "Rows", "Columns" });
        _alternatingColorDirectionComboBox.Location = new Point(186, 172);
        _alternatingColorDirectionComboBox.Margin = new Padding(3, 15, 3, 3);
        _alternatingColorDirectionComboBox.Name = "_alternatingColorDirectionComboBox";
        _alternatingColorDirectionComboBox.Size = new Size(80, 21);
        _alternatingColorDirectionComboBox.TabIndex = 6;
        //
        // _alternatingColor1ColorPickerView
        //
        _alternatingColor1ColorPickerView.AutoSize = true;
        _alternatingColor1ColorPickerView.Caption = "Alternating Color #1";
        _alternatingColor1ColorPickerView.Color = "";
        _questionFormatTableLayoutPanel.SetColumnSpan(_alternatingColor1ColorPickerView, 3);
        _alternatingColor1ColorPickerView.Dock = DockStyle.Fill;
        _alternatingColor1ColorPickerView.Location = new Point(3, 199);
        _alternatingColor1ColorPickerView.Margin = new Padding(3, 3, 32, 3);
        _alternatingColor1ColorPickerView.MaximumSize = new Size(800, 26);
        _alternatingColor1ColorPickerView.MinimumSize = new Size(100, 26);
        _alternatingColor1ColorPickerView.Name = "_alternatingColor1ColorPickerView";
        _alternatingColor1ColorPickerView.Size = new Size(234, 26);
        _alternatingColor1ColorPickerView.TabIndex = 7;
        //
        // _bodyWidthNumericTextBox
        //
        _questionFormatTableLayoutPanel.SetColumnSpan(_bodyWidthNumericTextBox, 2);
        _bodyWidthNumericTextBox.Location = new Point(186, 29);
        _bodyWidthNumericTextBox.MaxLength = 4;
        _bodyWidthNumericTextBox.Name = "_bodyWidthNumericTextBox";
        _bodyWidthNumericTextBox.Size = new Size(40, 20);
        _bodyWidthNumericTextBox.TabIndex = 1;
        _bodyWidthNumericTextBox.Text = "0";
        _bodyWidthNumericTextBox.TextAlign = HorizontalAlignment.Right;
        //
        // _cellPaddingNumericTextBox
        //
        _questionFormatTableLayoutPanel.SetColumnSpan(_cellPaddingNumericTextBox, 2);
        _cellPaddingNumericTextBox.Location = new Point(186, 134);
        _cellPaddingNumericTextBox.MaxLength = 4;
        _cellPaddingNumericTextBox.Name = "_cellPaddingNumericTextBox";
        _cellPaddingNumericTextBox.Size = new Size(40, 20);
        _cellPaddingNumericTextBox.TabIndex = 5;
        _cellPaddingNumericTextBox.Text = "0";
        _cellPaddingNumericTextBox.TextAlign = HorizontalAlignment.Right;
        //
        // _labelsColumnWidthNumericTextBox
        //
        _questionFormatTableLayoutPanel.SetColumnSpan(_labelsColumnWidthNumericTextBox, 2);
        _labelsColumnWidthNumericTextBox.Location = new Point(186, 108);
        _labelsColumnWidthNumericTextBox.MaxLength = 3;
        _labelsColumnWidthNumericTextBox.Name = "_labelsColumnWidthNumericTextBox";
        _labelsColumnWidthNumericTextBox.Size = new Size(40, 20);
        _labelsColumnWidthNumericTextBox.TabIndex = 4;
        _labelsColumnWidthNumericTextBox.Text = "0";
        _labelsColumnWidthNumericTextBox.TextAlign = HorizontalAlignment.Right;
        //
        // _alternatingColorDirectionLabel
        //
        _alternatingColorDirectionLabel.AutoSize = true;
        _alternatingColorDirectionLabel.Dock = DockStyle.Fill;
        _alternatingColorDirectionLabel.Location = new Point(3, 172);
        _alternatingColorDirectionLabel.Margin = new Padding(3, 15, 3, 0);
        _alternatingColorDirectionLabel.Name = "_alternatingColorDirectionLabel";
        _alternatingColorDirectionLabel.Size = new Size(177, 24);
        _alternatingColorDirectionLabel.TabIndex = 12;
        _alternatingColorDirectionLabel.Text = "Alternating Color Direction";
        _alternatingColorDirectionLabel.TextAlign = ContentAlignment.MiddleRight;
        //
        // _bodyAlignComboBox
        //
        _questionFormatTableLayoutPanel.SetColumnSpan(_bodyAlignComboBox, 2);
        _bodyAlignComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        _bodyAlignComboBox.Items.AddRange(new object[] { "", "Left", "Center", "Right" });
        _bodyAlignComboBox.Location = new Point(186, 81);
        _bodyAlignComboBox.Name = "_bodyAlignComboBox";
        _bodyAlignComboBox.Size = new Size(80, 21);
        _bodyAlignComboBox.TabIndex = 3;
        //
        // _bodyBorderLabel
        //
        _bodyBorderLabel.Dock = DockStyle.Fill;
        _bodyBorderLabel.Location = new Point(3, 52);
        _bodyBorderLabel.Name = "_bodyBorderLabel";
        _bodyBorderLabel.Size = new Size(177, 26);
        _bodyBorderLabel.TabIndex = 4;
        _bodyBorderLabel.Text = "Body Border (pixels)";
        _bodyBorderLabel.TextAlign = ContentAlignment.MiddleRight;
        //
        // _bodyBorderNumericTextBox
        //
        _questionFormatTableLayoutPanel.SetColumnSpan(_bodyBorderNumericTextBox, 2);
        _bodyBorderNumericTextBox.Location = new Point(186, 55);
        _bodyBorderNumericTextBox.MaxLength = 4;
        _bodyBorderNumericTextBox.Name = "_bodyBorderNumericTextBox";
        _bodyBorderNumericTextBox.Size = new Size(40, 20);
        _bodyBorderNumericTextBox.TabIndex = 2;
        _bodyBorderNumericTextBox.Text = "0";
        _bodyBorderNumericTextBox.TextAlign = HorizontalAlignment.Right;
        //
        // _cellPaddingLabel
        //
        _cellPaddingLabel.Dock = DockStyle.Fill;
        _cellPaddingLabel.Location = new Point(3, 131);
        _cellPaddingLabel.Name = "_cellPaddingLabel";
        _cellPaddingLabel.Size = new Size(177, 26);
        _cellPaddingLabel.TabIndex = 10;
        _cellPaddingLabel.Text = "Cell Padding (pixels)";
        _cellPaddingLabel.TextAlign = ContentAlignment.MiddleRight;
        //
        // _bodyAlignLabel
        //
        _bodyAlignLabel.Dock = DockStyle.Fill;
        _bodyAlignLabel.Location = new Point(3, 78);
        _bodyAlignLabel.Name = "_bodyAlignLabel";
        _bodyAlignLabel.Size = new Size(177, 27);
        _bodyAlignLabel.TabIndex = 6;
        _bodyAlignLabel.Text = "Body Alignment";
        _bodyAlignLabel.TextAlign = ContentAlignment.MiddleRight;
        //
        // _labelsColumnWidthLabel
        //
        _labelsColumnWidthLabel.Dock = DockStyle.Fill;
        _labelsColumnWidthLabel.Location = new Point(3, 105);
        _labelsColumnWidthLabel.Name = "_labelsColumnWidthLabel";
        _labelsColumnWidthLabel.Size = new Size(177, 26);
        _labelsColumnWidthLabel.TabIndex = 8;
        _labelsColumnWidthLabel.Text = "Width of Labels Column (%)";
        _labelsColumnWidthLabel.TextAlign = ContentAlignment.MiddleRight;
        //
        // _mobileAdaptationCheckBox
        //
        _mobileAdaptationCheckBox.AutoSize = true;
        _mobileAdaptationCheckBox.Dock = DockStyle.Fill;
        _mobileAdaptationCheckBox.Location = new Point(186, 263);
        _mobileAdaptationCheckBox.Name = "_mobileAdaptationCheckBox";
        _mobileAdaptationCheckBox.Size = new Size(15, 24);
        _mobileAdaptationCheckBox.TabIndex = 13;
        _mobileAdaptationCheckBox.UseVisualStyleBackColor = true;
        //
        // _mobileAdaptationLabel
        //
        _mobileAdaptationLabel.AutoSize = true;
        _mobileAdaptationLabel.Dock = DockStyle.Fill;
        _mobileAdaptationLabel.Location = new Point(3, 260);
        _mobileAdaptationLabel.Name = "_mobileAdaptationLabel";
        _mobileAdaptationLabel.Size = new Size(177, 30);
        _mobileAdaptationLabel.TabIndex = 14;
        _mobileAdaptationLabel.Text = "Mobile adaptation text";
        _mobileAdaptationLabel.TextAlign = ContentAlignment.MiddleRight;
        //
        // _questionDirectionGroupBox
        //
        _questionDirectionGroupBox.AutoSize = true;
        _questionDirectionGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _questionDirectionGroupBox.Controls.Add(_questionDirectionTableLayoutPanel);
        _questionDirectionGroupBox.Dock = DockStyle.Fill;
        _questionDirectionGroupBox.Location = new Point(3, 318);
        _questionDirectionGroupBox.Name = "_questionDirectionGroupBox";
        _questionDirectionGroupBox.Padding = new Padding(5, 3, 3, 3);
        _questionDirectionGroupBox.Size = new Size(1548, 228);
        _questionDirectionGroupBox.TabIndex = 1;
        _questionDirectionGroupBox.TabStop = false;
        _questionDirectionGroupBox.Text = "Question Direction";
        //
        // _questionDirectionTableLayoutPanel
        //
        _questionDirectionTableLayoutPanel.AutoSize = true;
        _questionDirectionTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _questionDirectionTableLayoutPanel.ColumnCount = 3;
        _questionDirectionTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _questionDirectionTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _questionDirectionTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _questionDirectionTableLayoutPanel.Controls.Add(_questionDirectionLabel, 0, 0);
        _questionDirectionTableLayoutPanel.Controls.Add(_questionDirectionComboBox, 1, 0);
        _questionDirectionTableLayoutPanel.Controls.Add(_rowDirectionPictureBox, 0, 1);
        _questionDirectionTableLayoutPanel.Controls.Add(_columnDirectionPictureBox, 0, 2);
        _questionDirectionTableLayoutPanel.Dock = DockStyle.Fill;
        _questionDirectionTableLayoutPanel.Location = new Point(5, 16);
        _questionDirectionTableLayoutPanel.Name = "_questionDirectionTableLayoutPanel";
        _questionDirectionTableLayoutPanel.RowCount = 3;
        _questionDirectionTableLayoutPanel.RowStyles.Add(new RowStyle());
        _questionDirectionTableLayoutPanel.RowStyles.Add(new RowStyle());
        _questionDirectionTableLayoutPanel.RowStyles.Add(new RowStyle());
        _questionDirectionTableLayoutPanel.Size = new Size(1540, 209);
        _questionDirectionTableLayoutPanel.TabIndex = 0;
        //
        // _questionDirectionLabel
        //
        _questionDirectionLabel.AutoSize = true;
        _questionDirectionLabel.Dock = DockStyle.Fill;
        _questionDirectionLabel.Location = new Point(3, 0);
        _questionDirectionLabel.Name = "_questionDirectionLabel";
        _questionDirectionLabel.Size = new Size(94, 27);
        _questionDirectionLabel.TabIndex = 0;
        _questionDirectionLabel.Text = "Question Direction";
        _questionDirectionLabel.TextAlign = ContentAlignment.MiddleRight;
        //
        // _questionDirectionComboBox
        //
        _questionDirectionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        _questionDirectionComboBox.Items.AddRange(new object[] { "Rows", "Columns" });
        _questionDirectionComboBox.Location = new Point(103, 3);
        _questionDirectionComboBox.Name = "_questionDirectionComboBox";
        _questionDirectionComboBox.Size = new Size(80, 21);
        _questionDirectionComboBox.TabIndex = 0;
        _questionDirectionComboBox.SelectedIndexChanged += new EventHandler(QuestionDirectionComboBox_SelectedIndexChanged);
        //
        // _rowDirectionPictureBox
        //
        _questionDirectionTableLayoutPanel.SetColumnSpan(_rowDirectionPictureBox, 2);
        _rowDirectionPictureBox.Dock = DockStyle.Fill;
        _rowDirectionPictureBox.Image = (System.Drawing.Image)resources.GetObject("_rowDirectionPictureBox.Image");
        _rowDirectionPictureBox.Location = new Point(20, 30);
        _rowDirectionPictureBox.Margin = new Padding(20, 3, 3, 3);
        _rowDirectionPictureBox.Name = "_rowDirectionPictureBox";
        _rowDirectionPictureBox.Size = new Size(269, 85);
        _rowDirectionPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
        _rowDirectionPictureBox.TabIndex = 30;
        _rowDirectionPictureBox.TabStop = false;
        _rowDirectionPictureBox.Visible = false;
        //
        // _columnDirectionPictureBox
        //
        _questionDirectionTableLayoutPanel.SetColumnSpan(_columnDirectionPictureBox, 2);
        _columnDirectionPictureBox.Dock = DockStyle.Fill;
        _columnDirectionPictureBox.Image = (System.Drawing.Image)resources.GetObject("_columnDirectionPictureBox.Image");
        _columnDirectionPictureBox.Location = new Point(20, 121);
        _columnDirectionPictureBox.Margin = new Padding(20, 3, 3, 3);
        _columnDirectionPictureBox.Name = "_columnDirectionPictureBox";
        _columnDirectionPictureBox.Size = new Size(269, 85);
        _columnDirectionPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
        _columnDirectionPictureBox.TabIndex = 29;
        _columnDirectionPictureBox.TabStop = false;
        _columnDirectionPictureBox.Visible = false;
        //
        // _totalsRowGroupBox
        //
        _totalsRowGroupBox.Controls.Add(_totalsRowTableLayoutPanel);
        _totalsRowGroupBox.Location = new Point(3, 91);
        _totalsRowGroupBox.Name = "_totalsRowGroupBox";
        _totalsRowGroupBox.Padding = new Padding(5, 3, 3, 3);
        _totalsRowGroupBox.Size = new Size(335, 87);
        _totalsRowGroupBox.TabIndex = 2;
        _totalsRowGroupBox.TabStop = false;
        _totalsRowGroupBox.Text = "Totals Row";
        //
        // _totalsRowTableLayoutPanel
        //
        _totalsRowTableLayoutPanel.AutoSize = true;
        _totalsRowTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _totalsRowTableLayoutPanel.ColumnCount = 3;
        _totalsRowTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
        _totalsRowTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _totalsRowTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _totalsRowTableLayoutPanel.Controls.Add(_totalsRowCheckBox, 0, 0);
        _totalsRowTableLayoutPanel.Controls.Add(_editTotalRowLabelButton, 2, 2);
        _totalsRowTableLayoutPanel.Controls.Add(_totalsRowLabelSyntaxEditor, 1, 2);
        _totalsRowTableLayoutPanel.Controls.Add(_totalsRowLabel, 1, 1);
        _totalsRowTableLayoutPanel.Dock = DockStyle.Fill;
        _totalsRowTableLayoutPanel.Location = new Point(5, 16);
        _totalsRowTableLayoutPanel.Name = "_totalsRowTableLayoutPanel";
        _totalsRowTableLayoutPanel.RowCount = 3;
        _totalsRowTableLayoutPanel.RowStyles.Add(new RowStyle());
        _totalsRowTableLayoutPanel.RowStyles.Add(new RowStyle());
        _totalsRowTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        _totalsRowTableLayoutPanel.Size = new Size(327, 68);
        _totalsRowTableLayoutPanel.TabIndex = 0;
        //
        // _totalsRowCheckBox
        //
        _totalsRowCheckBox.AutoSize = true;
        _totalsRowTableLayoutPanel.SetColumnSpan(_totalsRowCheckBox, 3);
        _totalsRowCheckBox.Dock = DockStyle.Fill;
        _totalsRowCheckBox.Location = new Point(3, 3);
        _totalsRowCheckBox.Name = "_totalsRowCheckBox";
        _totalsRowCheckBox.Size = new Size(321, 17);
        _totalsRowCheckBox.TabIndex = 0;
        _totalsRowCheckBox.Text = "Include a \"Totals\" Row at the bottom of the grid";
        _totalsRowCheckBox.UseVisualStyleBackColor = true;
        _totalsRowCheckBox.CheckStateChanged += new EventHandler(TotalsRowCheckBox_CheckStateChanged);
        //
        // _totalsRowLabelSyntaxEditor
        //
        _totalsRowLabelSyntaxEditor.AcceptsTab = false;
        _totalsRowLabelSyntaxEditor.BracketHighlightingInclusive = true;
        _totalsRowLabelSyntaxEditor.BracketHighlightingVisible = true;
        _totalsRowLabelSyntaxEditor.Dock = DockStyle.Fill;
        totalsRowLabelDocument.Multiline = false;
        _totalsRowLabelSyntaxEditor.Document = totalsRowLabelDocument;
        _totalsRowLabelSyntaxEditor.HideSelection = true;
        _totalsRowLabelSyntaxEditor.IndicatorMarginVisible = false;
        _totalsRowLabelSyntaxEditor.Location = new Point(23, 39);
        _totalsRowLabelSyntaxEditor.Name = "_totalsRowLabelSyntaxEditor";
        _totalsRowLabelSyntaxEditor.ScrollBarType = (ActiproSoftware.SyntaxEditor.ScrollBarType)6;
        _totalsRowLabelSyntaxEditor.SelectionMarginWidth = 5;
        _totalsRowLabelSyntaxEditor.Size = new Size(273, 22);
        _totalsRowLabelSyntaxEditor.SplitType = (ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType)0;
        _totalsRowLabelSyntaxEditor.TabIndex = 2;
        //
        // _totalsRowLabel
        //
        _totalsRowLabel.AutoSize = true;
        _totalsRowLabel.Dock = DockStyle.Fill;
        _totalsRowLabel.Location = new Point(23, 23);
        _totalsRowLabel.Name = "_totalsRowLabel";
        _totalsRowLabel.Size = new Size(273, 13);
        _totalsRowLabel.TabIndex = 1;
        _totalsRowLabel.Text = "\"Totals\" Row Label";
        //
        // _rowLabelsFormatGroupBox
        //
        _rowLabelsFormatGroupBox.Controls.Add(_rowLabelsTableLayoutPanel);
        _rowLabelsFormatGroupBox.Location = new Point(3, 270);
        _rowLabelsFormatGroupBox.MinimumSize = new Size(0, 190);
        _rowLabelsFormatGroupBox.Name = "_rowLabelsFormatGroupBox";
        _rowLabelsFormatGroupBox.Padding = new Padding(5, 3, 3, 3);
        _rowLabelsFormatGroupBox.Size = new Size(334, 197);
        _rowLabelsFormatGroupBox.TabIndex = 4;
        _rowLabelsFormatGroupBox.TabStop = false;
        _rowLabelsFormatGroupBox.Text = "Row Labels";
        //
        // _rowLabelsTableLayoutPanel
        //
        _rowLabelsTableLayoutPanel.ColumnCount = 4;
        _rowLabelsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
        _rowLabelsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _rowLabelsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _rowLabelsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _rowLabelsTableLayoutPanel.Controls.Add(_showRowLabelsCheckBox, 0, 0);
        _rowLabelsTableLayoutPanel.Controls.Add(_repeatRowLabelsSuffixLabel, 3, 5);
        _rowLabelsTableLayoutPanel.Controls.Add(_rowRepeatFrequencyNumericUpDown, 2, 5);
        _rowLabelsTableLayoutPanel.Controls.Add(_repeatRowLabelsCheckBox, 1, 5);
        _rowLabelsTableLayoutPanel.Controls.Add(_rowLabelsPositionComboBox, 2, 4);
        _rowLabelsTableLayoutPanel.Controls.Add(_rowLabelFormatMiniFormattedTextEditorControl, 1, 1);
        _rowLabelsTableLayoutPanel.Controls.Add(_rowLabelsPositionSuffixLabel, 3, 4);
        _rowLabelsTableLayoutPanel.Controls.Add(_useAltColorForRowBGCheckBox, 1, 2);
        _rowLabelsTableLayoutPanel.Controls.Add(_rowLabelVerticalAlignComboBox, 2, 3);
        _rowLabelsTableLayoutPanel.Controls.Add(_rowLabelsPositionLabel, 1, 4);
        _rowLabelsTableLayoutPanel.Controls.Add(_rowLabelVerticalAlignLabel, 1, 3);
        _rowLabelsTableLayoutPanel.Dock = DockStyle.Fill;
        _rowLabelsTableLayoutPanel.Location = new Point(5, 16);
        _rowLabelsTableLayoutPanel.Name = "_rowLabelsTableLayoutPanel";
        _rowLabelsTableLayoutPanel.RowCount = 7;
        _rowLabelsTableLayoutPanel.RowStyles.Add(new RowStyle());
        _rowLabelsTableLayoutPanel.RowStyles.Add(new RowStyle());
        _rowLabelsTableLayoutPanel.RowStyles.Add(new RowStyle());
        _rowLabelsTableLayoutPanel.RowStyles.Add(new RowStyle());
        _rowLabelsTableLayoutPanel.RowStyles.Add(new RowStyle());
        _rowLabelsTableLayoutPanel.RowStyles.Add(new RowStyle());
        _rowLabelsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        _rowLabelsTableLayoutPanel.Size = new Size(326, 178);
        _rowLabelsTableLayoutPanel.TabIndex = 11;
        //
        // _showRowLabelsCheckBox
        //
        _showRowLabelsCheckBox.AutoSize = true;
        _rowLabelsTableLayoutPanel.SetColumnSpan(_showRowLabelsCheckBox, 4);
        _showRowLabelsCheckBox.Dock = DockStyle.Fill;
        _showRowLabelsCheckBox.Location = new Point(3, 3);
        _showRowLabelsCheckBox.Name = "_showRowLabelsCheckBox";
        _showRowLabelsCheckBox.Size = new Size(320, 17);
        _showRowLabelsCheckBox.TabIndex = 0;
        _showRowLabelsCheckBox.Text = "Show Row Labels";
        _showRowLabelsCheckBox.UseVisualStyleBackColor = true;
        _showRowLabelsCheckBox.CheckStateChanged += new EventHandler(ShowRowLabelsCheckBox_CheckStateChanged);
        //
        // _repeatRowLabelsSuffixLabel
        //
        _repeatRowLabelsSuffixLabel.AutoSize = true;
        _repeatRowLabelsSuffixLabel.Dock = DockStyle.Fill;
        _repeatRowLabelsSuffixLabel.Location = new Point(250, 139);
        _repeatRowLabelsSuffixLabel.Name = "_repeatRowLabelsSuffixLabel";
        _repeatRowLabelsSuffixLabel.Size = new Size(73, 26);
        _repeatRowLabelsSuffixLabel.TabIndex = 10;
        _repeatRowLabelsSuffixLabel.Text = "Columns";
        _repeatRowLabelsSuffixLabel.TextAlign = ContentAlignment.MiddleLeft;
        //
        // _rowRepeatFrequencyNumericUpDown
        //
        _rowRepeatFrequencyNumericUpDown.Location = new Point(179, 142);
        _rowRepeatFrequencyNumericUpDown.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
        _rowRepeatFrequencyNumericUpDown.Name = "_rowRepeatFrequencyNumericUpDown";
        _rowRepeatFrequencyNumericUpDown.Size = new Size(49, 20);
        _rowRepeatFrequencyNumericUpDown.TabIndex = 9;
        //
        // _repeatRowLabelsCheckBox
        //
        _repeatRowLabelsCheckBox.AutoSize = true;
        _repeatRowLabelsCheckBox.Dock = DockStyle.Fill;
        _repeatRowLabelsCheckBox.Location = new Point(23, 142);
        _repeatRowLabelsCheckBox.Name = "_repeatRowLabelsCheckBox";
        _repeatRowLabelsCheckBox.Size = new Size(150, 20);
        _repeatRowLabelsCheckBox.TabIndex = 8;
        _repeatRowLabelsCheckBox.Text = "Repeat Row Labels Every";
        _repeatRowLabelsCheckBox.UseVisualStyleBackColor = true;
        _repeatRowLabelsCheckBox.CheckStateChanged += new EventHandler(RepeatRowLabelsCheckBox_CheckStateChanged);
        //
        // _rowLabelsPositionComboBox
        //
        _rowLabelsPositionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        _rowLabelsPositionComboBox.Items.AddRange(new object[] { "Left", "Right" });
        _rowLabelsPositionComboBox.Location = new Point(179, 115);
        _rowLabelsPositionComboBox.Name = "_rowLabelsPositionComboBox";
        _rowLabelsPositionComboBox.Size = new Size(65, 21);
        _rowLabelsPositionComboBox.TabIndex = 6;
        _rowLabelsPositionComboBox.SelectedIndexChanged += new EventHandler(RowLabelPositionComboBox_SelectedIndexChanged);
        //
        // _rowLabelFormatMiniFormattedTextEditorControl
        //
        _rowLabelFormatMiniFormattedTextEditorControl.Location = new Point(23, 26);
        _rowLabelFormatMiniFormattedTextEditorControl.Name = "_rowLabelFormatMiniFormattedTextEditorControl";
        _rowLabelFormatMiniFormattedTextEditorControl.ShowLabel = false;
        _rowLabelFormatMiniFormattedTextEditorControl.Size = new Size(33, 33);
        _rowLabelFormatMiniFormattedTextEditorControl.TabIndex = 1;
        //
        // _rowLabelsPositionSuffixLabel
        //
        _rowLabelsPositionSuffixLabel.Dock = DockStyle.Fill;
        _rowLabelsPositionSuffixLabel.Location = new Point(250, 112);
        _rowLabelsPositionSuffixLabel.Name = "_rowLabelsPositionSuffixLabel";
        _rowLabelsPositionSuffixLabel.Size = new Size(73, 27);
        _rowLabelsPositionSuffixLabel.TabIndex = 7;
        _rowLabelsPositionSuffixLabel.Text = "of the grid";
        _rowLabelsPositionSuffixLabel.TextAlign = ContentAlignment.MiddleLeft;
        //
        // _useAltColorForRowBGCheckBox
        //
        _useAltColorForRowBGCheckBox.AutoSize = true;
        _rowLabelsTableLayoutPanel.SetColumnSpan(_useAltColorForRowBGCheckBox, 3);
        _useAltColorForRowBGCheckBox.Dock = DockStyle.Fill;
        _useAltColorForRowBGCheckBox.Location = new Point(23, 65);
        _useAltColorForRowBGCheckBox.Name = "_useAltColorForRowBGCheckBox";
        _useAltColorForRowBGCheckBox.Size = new Size(300, 17);
        _useAltColorForRowBGCheckBox.TabIndex = 2;
        _useAltColorForRowBGCheckBox.Text = "Use Alternating Color for Row Label Background Color";
        _useAltColorForRowBGCheckBox.UseVisualStyleBackColor = true;
        //
        // _rowLabelVerticalAlignComboBox
        //
        _rowLabelVerticalAlignComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        _rowLabelVerticalAlignComboBox.Items.AddRange(new object[] { "", "Top", "Middle", "Bottom" });
        _rowLabelVerticalAlignComboBox.Location = new Point(179, 88);
        _rowLabelVerticalAlignComboBox.Name = "_rowLabelVerticalAlignComboBox";
        _rowLabelVerticalAlignComboBox.Size = new Size(65, 21);
        _rowLabelVerticalAlignComboBox.TabIndex = 4;
        //
        // _rowLabelsPositionLabel
        //
        _rowLabelsPositionLabel.Dock = DockStyle.Fill;
        _rowLabelsPositionLabel.Location = new Point(23, 112);
        _rowLabelsPositionLabel.Name = "_rowLabelsPositionLabel";
        _rowLabelsPositionLabel.Size = new Size(150, 27);
        _rowLabelsPositionLabel.TabIndex = 5;
        _rowLabelsPositionLabel.Text = "Position Row Labels on the";
        _rowLabelsPositionLabel.TextAlign = ContentAlignment.MiddleRight;
        //
        // _rowLabelVerticalAlignLabel
        //
        _rowLabelVerticalAlignLabel.Dock = DockStyle.Fill;
        _rowLabelVerticalAlignLabel.Location = new Point(23, 85);
        _rowLabelVerticalAlignLabel.Name = "_rowLabelVerticalAlignLabel";
        _rowLabelVerticalAlignLabel.Size = new Size(150, 27);
        _rowLabelVerticalAlignLabel.TabIndex = 3;
        _rowLabelVerticalAlignLabel.Text = "Vertical Alignment";
        _rowLabelVerticalAlignLabel.TextAlign = ContentAlignment.MiddleRight;
        //
        // _randomizeRowsGroupBox
        //
        _randomizeRowsGroupBox.Controls.Add(_randomizeRowsTableLayoutPanel);
        _randomizeRowsGroupBox.Location = new Point(3, 184);
        _randomizeRowsGroupBox.MinimumSize = new Size(0, 80);
        _randomizeRowsGroupBox.Name = "_randomizeRowsGroupBox";
        _randomizeRowsGroupBox.Padding = new Padding(5, 3, 3, 3);
        _randomizeRowsGroupBox.Size = new Size(334, 80);
        _randomizeRowsGroupBox.TabIndex = 3;
        _randomizeRowsGroupBox.TabStop = false;
        _randomizeRowsGroupBox.Text = "Randomize Rows";
        //
        // _randomizeRowsTableLayoutPanel
        //
        _randomizeRowsTableLayoutPanel.AutoSize = true;
        _randomizeRowsTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _randomizeRowsTableLayoutPanel.ColumnCount = 2;
        _randomizeRowsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
        _randomizeRowsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _randomizeRowsTableLayoutPanel.Controls.Add(_randomizeRowsNoteLabel, 1, 2);
        _randomizeRowsTableLayoutPanel.Controls.Add(_randomizeRowsCheckBox, 0, 1);
        _randomizeRowsTableLayoutPanel.Controls.Add(_randomizeRowsHelpLabel, 0, 0);
        _randomizeRowsTableLayoutPanel.Dock = DockStyle.Fill;
        _randomizeRowsTableLayoutPanel.Location = new Point(5, 16);
        _randomizeRowsTableLayoutPanel.Name = "_randomizeRowsTableLayoutPanel";
        _randomizeRowsTableLayoutPanel.RowCount = 3;
        _randomizeRowsTableLayoutPanel.RowStyles.Add(new RowStyle());
        _randomizeRowsTableLayoutPanel.RowStyles.Add(new RowStyle());
        _randomizeRowsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        _randomizeRowsTableLayoutPanel.Size = new Size(326, 61);
        _randomizeRowsTableLayoutPanel.TabIndex = 44;
        //
        // _randomizeRowsNoteLabel
        //
        _randomizeRowsNoteLabel.Dock = DockStyle.Fill;
        _randomizeRowsNoteLabel.Location = new Point(23, 49);
        _randomizeRowsNoteLabel.Name = "_randomizeRowsNoteLabel";
        _randomizeRowsNoteLabel.Size = new Size(300, 12);
        _randomizeRowsNoteLabel.TabIndex = 1;
        _randomizeRowsNoteLabel.Text = "NOTE: \"Respondent Specify\" and \"Exclusive\" response options at the bottom of the list will not be randomized.";
        //
        // _randomizeRowsCheckBox
        //
        _randomizeRowsCheckBox.AutoSize = true;
        _randomizeRowsTableLayoutPanel.SetColumnSpan(_randomizeRowsCheckBox, 2);
        _randomizeRowsCheckBox.Dock = DockStyle.Fill;
        _randomizeRowsCheckBox.Location = new Point(3, 29);
        _randomizeRowsCheckBox.Name = "_randomizeRowsCheckBox";
        _randomizeRowsCheckBox.Size = new Size(320, 17);
        _randomizeRowsCheckBox.TabIndex = 0;
        _randomizeRowsCheckBox.Text = "Randomize Rows";
        _randomizeRowsCheckBox.UseVisualStyleBackColor = true;
        //
        // _randomizeRowsHelpLabel
        //
        _randomizeRowsHelpLabel.AutoSize = true;
        _randomizeRowsTableLayoutPanel.SetColumnSpan(_randomizeRowsHelpLabel, 2);
        _randomizeRowsHelpLabel.Dock = DockStyle.Fill;
        _randomizeRowsHelpLabel.Location = new Point(3, 0);
        _randomizeRowsHelpLabel.Name = "_randomizeRowsHelpLabel";
        _randomizeRowsHelpLabel.Size = new Size(320, 26);
        _randomizeRowsHelpLabel.TabIndex = 0;
        _randomizeRowsHelpLabel.Text = "To randomize a constructed list, include a Randomize( ) function in the constructed list instructions.";
        //
        // _rowInfoGroupBox
        //
        _rowInfoGroupBox.Controls.Add(_rowInfoTableLayoutPanel);
        _rowInfoGroupBox.Location = new Point(3, 3);
        _rowInfoGroupBox.Name = "_rowInfoGroupBox";
        _rowInfoGroupBox.Padding = new Padding(5, 3, 3, 3);
        _rowInfoGroupBox.Size = new Size(335, 82);
        _rowInfoGroupBox.TabIndex = 1;
        _rowInfoGroupBox.TabStop = false;
        _rowInfoGroupBox.Text = "Row Question Info";
        //
        // _rowInfoTableLayoutPanel
        //
        _rowInfoTableLayoutPanel.AutoSize = true;
        _rowInfoTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _rowInfoTableLayoutPanel.ColumnCount = 1;
        _rowInfoTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _rowInfoTableLayoutPanel.Controls.Add(_rowInfoTypeLabel, 0, 0);
        _rowInfoTableLayoutPanel.Controls.Add(_rowInfoErrorNameLabel, 0, 2);
        _rowInfoTableLayoutPanel.Controls.Add(_rowInfoRequiredLabel, 0, 1);
        _rowInfoTableLayoutPanel.Dock = DockStyle.Fill;
        _rowInfoTableLayoutPanel.Location = new Point(5, 16);
        _rowInfoTableLayoutPanel.Name = "_rowInfoTableLayoutPanel";
        _rowInfoTableLayoutPanel.RowCount = 3;
        _rowInfoTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
        _rowInfoTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
        _rowInfoTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
        _rowInfoTableLayoutPanel.Size = new Size(327, 63);
        _rowInfoTableLayoutPanel.TabIndex = 3;
        //
        // _rowInfoTypeLabel
        //
        _rowInfoTypeLabel.AutoSize = true;
        _rowInfoTypeLabel.Dock = DockStyle.Fill;
        _rowInfoTypeLabel.Location = new Point(3, 0);
        _rowInfoTypeLabel.Name = "_rowInfoTypeLabel";
        _rowInfoTypeLabel.Padding = new Padding(0, 3, 0, 3);
        _rowInfoTypeLabel.Size = new Size(321, 21);
        _rowInfoTypeLabel.TabIndex = 0;
        _rowInfoTypeLabel.Text = "Type:";
        _rowInfoTypeLabel.TextAlign = ContentAlignment.MiddleLeft;
        //
        // _rowInfoErrorNameLabel
        //
        _rowInfoErrorNameLabel.AutoSize = true;
        _rowInfoErrorNameLabel.Dock = DockStyle.Fill;
        _rowInfoErrorNameLabel.Location = new Point(3, 42);
        _rowInfoErrorNameLabel.Name = "_rowInfoErrorNameLabel";
        _rowInfoErrorNameLabel.Padding = new Padding(0, 3, 0, 3);
        _rowInfoErrorNameLabel.Size = new Size(321, 21);
        _rowInfoErrorNameLabel.TabIndex = 2;
        _rowInfoErrorNameLabel.Text = "Error Name:";
        _rowInfoErrorNameLabel.TextAlign = ContentAlignment.MiddleLeft;
        //
        // _rowInfoRequiredLabel
        //
        _rowInfoRequiredLabel.AutoSize = true;
        _rowInfoRequiredLabel.Dock = DockStyle.Fill;
        _rowInfoRequiredLabel.Location = new Point(3, 21);
        _rowInfoRequiredLabel.Name = "_rowInfoRequiredLabel";
        _rowInfoRequiredLabel.Padding = new Padding(0, 3, 0, 3);
        _rowInfoRequiredLabel.Size = new Size(321, 21);
        _rowInfoRequiredLabel.TabIndex = 1;
        _rowInfoRequiredLabel.Text = "Required:";
        _rowInfoRequiredLabel.TextAlign = ContentAlignment.MiddleLeft;
        //
        // _totalsColumnGroupBox
        //
        _totalsColumnGroupBox.Controls.Add(_totalsColumnTableLayoutPanel);
        _totalsColumnGroupBox.Location = new Point(3, 91);
        _totalsColumnGroupBox.Name = "_totalsColumnGroupBox";
        _totalsColumnGroupBox.Padding = new Padding(5, 3, 3, 3);
        _totalsColumnGroupBox.Size = new Size(335, 87);
        _totalsColumnGroupBox.TabIndex = 2;
        _totalsColumnGroupBox.TabStop = false;
        _totalsColumnGroupBox.Text = "Totals Column";
        //
        // _totalsColumnTableLayoutPanel
        //
        _totalsColumnTableLayoutPanel.AutoSize = true;
        _totalsColumnTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _totalsColumnTableLayoutPanel.ColumnCount = 3;
        _totalsColumnTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
        _totalsColumnTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _totalsColumnTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _totalsColumnTableLayoutPanel.Controls.Add(_editTotalsColumnLabelButton, 2, 2);
        _totalsColumnTableLayoutPanel.Controls.Add(_totalsColumnLabelSyntaxEditor, 1, 2);
        _totalsColumnTableLayoutPanel.Controls.Add(_totalColumnsCheckBox, 0, 0);
        _totalsColumnTableLayoutPanel.Controls.Add(_totalsColumnLabel, 1, 1);
        _totalsColumnTableLayoutPanel.Dock = DockStyle.Fill;
        _totalsColumnTableLayoutPanel.Location = new Point(5, 16);
        _totalsColumnTableLayoutPanel.Name = "_totalsColumnTableLayoutPanel";
        _totalsColumnTableLayoutPanel.RowCount = 3;
        _totalsColumnTableLayoutPanel.RowStyles.Add(new RowStyle());
        _totalsColumnTableLayoutPanel.RowStyles.Add(new RowStyle());
        _totalsColumnTableLayoutPanel.RowStyles.Add(new RowStyle());
        _totalsColumnTableLayoutPanel.Size = new Size(327, 68);
        _totalsColumnTableLayoutPanel.TabIndex = 4;
        //
        // _totalsColumnLabelSyntaxEditor
        //
        _totalsColumnLabelSyntaxEditor.AcceptsTab = false;
        _totalsColumnLabelSyntaxEditor.BracketHighlightingInclusive = true;
        _totalsColumnLabelSyntaxEditor.BracketHighlightingVisible = true;
        _totalsColumnLabelSyntaxEditor.Dock = DockStyle.Fill;
        totalsColumnLabelDocument.Multiline = false;
        _totalsColumnLabelSyntaxEditor.Document = totalsColumnLabelDocument;
        _totalsColumnLabelSyntaxEditor.HideSelection = true;
        _totalsColumnLabelSyntaxEditor.IndicatorMarginVisible = false;
        _totalsColumnLabelSyntaxEditor.Location = new Point(23, 39);
        _totalsColumnLabelSyntaxEditor.Name = "_totalsColumnLabelSyntaxEditor";
        _totalsColumnLabelSyntaxEditor.ScrollBarType = (ActiproSoftware.SyntaxEditor.ScrollBarType)6;
        _totalsColumnLabelSyntaxEditor.SelectionMarginWidth = 5;
        _totalsColumnLabelSyntaxEditor.Size = new Size(273, 22);
        _totalsColumnLabelSyntaxEditor.SplitType = (ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType)0;
        _totalsColumnLabelSyntaxEditor.TabIndex = 2;
        //
        // _totalColumnsCheckBox
        //
        _totalColumnsCheckBox.AutoSize = true;
        _totalsColumnTableLayoutPanel.SetColumnSpan(_totalColumnsCheckBox, 3);
        _totalColumnsCheckBox.Dock = DockStyle.Fill;
        _totalColumnsCheckBox.Location = new Point(3, 3);
        _totalColumnsCheckBox.Name = "_totalColumnsCheckBox";
        _totalColumnsCheckBox.Size = new Size(321, 17);
        _totalColumnsCheckBox.TabIndex = 0;
        _totalColumnsCheckBox.Text = "Include a \"Totals\" Column at the Right of the Grid";
        _totalColumnsCheckBox.UseVisualStyleBackColor = true;
        _totalColumnsCheckBox.CheckStateChanged += new EventHandler(TotalsColumn_CheckStateChanged);
        //
        // _totalsColumnLabel
        //
        _totalsColumnLabel.AutoSize = true;
        _totalsColumnLabel.Dock = DockStyle.Fill;
        _totalsColumnLabel.Location = new Point(23, 23);
        _totalsColumnLabel.Name = "_totalsColumnLabel";
        _totalsColumnLabel.Size = new Size(273, 13);
        _totalsColumnLabel.TabIndex = 1;
        _totalsColumnLabel.Text = "\"Totals\" Column Label";
        //
        // _columnLabelsGroupBox
        //
        _columnLabelsGroupBox.Controls.Add(_columnLabelsTableLayoutPanel);
        _columnLabelsGroupBox.Location = new Point(3, 270);
        _columnLabelsGroupBox.MinimumSize = new Size(0, 190);
        _columnLabelsGroupBox.Name = "_columnLabelsGroupBox";
        _columnLabelsGroupBox.Padding = new Padding(5, 3, 3, 3);
        _columnLabelsGroupBox.Size = new Size(334, 190);
        _columnLabelsGroupBox.TabIndex = 4;
        _columnLabelsGroupBox.TabStop = false;
        _columnLabelsGroupBox.Text = "Column Labels";
        //
        // _columnLabelsTableLayoutPanel
        //
        _columnLabelsTableLayoutPanel.AutoSize = true;
        _columnLabelsTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _columnLabelsTableLayoutPanel.ColumnCount = 4;
        _columnLabelsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
        _columnLabelsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _columnLabelsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _columnLabelsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _columnLabelsTableLayoutPanel.Controls.Add(_columnRepeatFrequencyNumericUpDown, 2, 5);
        _columnLabelsTableLayoutPanel.Controls.Add(_repeatColumnLabelsSuffixLabel, 3, 5);
        _columnLabelsTableLayoutPanel.Controls.Add(_repeatColumnLabelsCheckBox, 1, 5);
        _columnLabelsTableLayoutPanel.Controls.Add(_columnLabelsPositionComboBox, 2, 4);
        _columnLabelsTableLayoutPanel.Controls.Add(_columnLabelsPositionSuffixLabel, 3, 4);
        _columnLabelsTableLayoutPanel.Controls.Add(_columnLabelVAlignComboBox, 2, 3);
        _columnLabelsTableLayoutPanel.Controls.Add(_showColumnLabelsCheckBox, 0, 0);
        _columnLabelsTableLayoutPanel.Controls.Add(_columnLabelsPositionLabel, 1, 4);
        _columnLabelsTableLayoutPanel.Controls.Add(_columnLabelVAlignLabel, 1, 3);
        _columnLabelsTableLayoutPanel.Controls.Add(_columnLabelFormatMiniFormattedTextEditorControl, 1, 1);
        _columnLabelsTableLayoutPanel.Controls.Add(_useAltColorForColBGCheckBox, 1, 2);
        _columnLabelsTableLayoutPanel.Dock = DockStyle.Fill;
        _columnLabelsTableLayoutPanel.Location = new Point(5, 16);
        _columnLabelsTableLayoutPanel.Name = "_columnLabelsTableLayoutPanel";
        _columnLabelsTableLayoutPanel.RowCount = 7;
        _columnLabelsTableLayoutPanel.RowStyles.Add(new RowStyle());
        _columnLabelsTableLayoutPanel.RowStyles.Add(new RowStyle());
        _columnLabelsTableLayoutPanel.RowStyles.Add(new RowStyle());
        _columnLabelsTableLayoutPanel.RowStyles.Add(new RowStyle());
        _columnLabelsTableLayoutPanel.RowStyles.Add(new RowStyle());
        _columnLabelsTableLayoutPanel.RowStyles.Add(new RowStyle());
        _columnLabelsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        _columnLabelsTableLayoutPanel.Size = new Size(326, 171);
        _columnLabelsTableLayoutPanel.TabIndex = 12;
        //
        // _columnRepeatFrequencyNumericUpDown
        //
        _columnRepeatFrequencyNumericUpDown.Location = new Point(192, 142);
        _columnRepeatFrequencyNumericUpDown.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
        _columnRepeatFrequencyNumericUpDown.Name = "_columnRepeatFrequencyNumericUpDown";
        _columnRepeatFrequencyNumericUpDown.Size = new Size(49, 20);
        _columnRepeatFrequencyNumericUpDown.TabIndex = 9;
        //
        // _repeatColumnLabelsSuffixLabel
        //
        _repeatColumnLabelsSuffixLabel.AutoSize = true;
        _repeatColumnLabelsSuffixLabel.Dock = DockStyle.Fill;
        _repeatColumnLabelsSuffixLabel.Location = new Point(263, 139);
        _repeatColumnLabelsSuffixLabel.Name = "_repeatColumnLabelsSuffixLabel";
        _repeatColumnLabelsSuffixLabel.Size = new Size(60, 26);
        _repeatColumnLabelsSuffixLabel.TabIndex = 10;
        _repeatColumnLabelsSuffixLabel.Text = "Rows";
        _repeatColumnLabelsSuffixLabel.TextAlign = ContentAlignment.MiddleLeft;
        //
        // _repeatColumnLabelsCheckBox
        //
        _repeatColumnLabelsCheckBox.AutoSize = true;
        _repeatColumnLabelsCheckBox.Dock = DockStyle.Fill;
        _repeatColumnLabelsCheckBox.Location = new Point(23, 142);
        _repeatColumnLabelsCheckBox.Name = "_repeatColumnLabelsCheckBox";
        _repeatColumnLabelsCheckBox.Size = new Size(163, 20);
        _repeatColumnLabelsCheckBox.TabIndex = 8;
        _repeatColumnLabelsCheckBox.Text = "Repeat Column Labels Every";
        _repeatColumnLabelsCheckBox.UseVisualStyleBackColor = true;
        _repeatColumnLabelsCheckBox.CheckStateChanged += new EventHandler(RepeatColumnLabelsCheckBox_CheckStateChanged);
        //
        // _columnLabelsPositionComboBox
        //
        _columnLabelsPositionComboBox.ForeColor = SystemColors.WindowText;
        _columnLabelsPositionComboBox.Items.AddRange(new object[] { "Top", "Bottom" });
        _columnLabelsPositionComboBox.Location = new Point(192, 115);
        _columnLabelsPositionComboBox.Name = "_columnLabelsPositionComboBox";
        _columnLabelsPositionComboBox.Size = new Size(65, 21);
        _columnLabelsPositionComboBox.TabIndex = 6;
        _columnLabelsPositionComboBox.SelectedIndexChanged += new EventHandler(ColumnLabelPositionComboBox_SelectedIndexChanged);
        //
        // _columnLabelsPositionSuffixLabel
        //
        _columnLabelsPositionSuffixLabel.Dock = DockStyle.Fill;
        _columnLabelsPositionSuffixLabel.Location = new Point(263, 112);
        _columnLabelsPositionSuffixLabel.Name = "_columnLabelsPositionSuffixLabel";
        _columnLabelsPositionSuffixLabel.Size = new Size(60, 27);
        _columnLabelsPositionSuffixLabel.TabIndex = 7;
        _columnLabelsPositionSuffixLabel.Text = "of the grid";
        _columnLabelsPositionSuffixLabel.TextAlign = ContentAlignment.MiddleLeft;
        //
        // _columnLabelVAlignComboBox
        //
        _columnLabelVAlignComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        _columnLabelVAlignComboBox.Items.AddRange(new object[] { "", "Top", "Middle", "Bottom" });
        _columnLabelVAlignComboBox.Location = new Point(192, 88);
        _columnLabelVAlignComboBox.Name = "_columnLabelVAlignComboBox";
        _columnLabelVAlignComboBox.Size = new Size(65, 21);
        _columnLabelVAlignComboBox.TabIndex = 4;
        //
        // _showColumnLabelsCheckBox
        //
        _showColumnLabelsCheckBox.AutoSize = true;
        _columnLabelsTableLayoutPanel.SetColumnSpan(_showColumnLabelsCheckBox, 4);
        _showColumnLabelsCheckBox.Dock = DockStyle.Fill;
        _showColumnLabelsCheckBox.Location = new Point(3, 3);
        _showColumnLabelsCheckBox.Name = "_showColumnLabelsCheckBox";
        _showColumnLabelsCheckBox.Size = new Size(320, 17);
        _showColumnLabelsCheckBox.TabIndex = 0;
        _showColumnLabelsCheckBox.Text = "Show Column Labels";
        _showColumnLabelsCheckBox.UseVisualStyleBackColor = true;
        _showColumnLabelsCheckBox.CheckStateChanged += new EventHandler(ShowColumnLabelsCheckBox_CheckStateChanged);
        //
        // _columnLabelsPositionLabel
        //
        _columnLabelsPositionLabel.Dock = DockStyle.Fill;
        _columnLabelsPositionLabel.Location = new Point(23, 112);
        _columnLabelsPositionLabel.Name = "_columnLabelsPositionLabel";
        _columnLabelsPositionLabel.Size = new Size(163, 27);
        _columnLabelsPositionLabel.TabIndex = 5;
        _columnLabelsPositionLabel.Text = "Position Column Labels on the";
        _columnLabelsPositionLabel.TextAlign = ContentAlignment.MiddleRight;
        //
        // _columnLabelVAlignLabel
        //
        _columnLabelVAlignLabel.Dock = DockStyle.Fill;
        _columnLabelVAlignLabel.Location = new Point(23, 85);
        _columnLabelVAlignLabel.Name = "_columnLabelVAlignLabel";
        _columnLabelVAlignLabel.Size = new Size(163, 27);
        _columnLabelVAlignLabel.TabIndex = 3;
        _columnLabelVAlignLabel.Text = "Vertical Alignment";
        _columnLabelVAlignLabel.TextAlign = ContentAlignment.MiddleRight;
        //
        // _columnLabelFormatMiniFormattedTextEditorControl
        //
        _columnLabelFormatMiniFormattedTextEditorControl.Location = new Point(23, 26);
        _columnLabelFormatMiniFormattedTextEditorControl.Name = "_columnLabelFormatMiniFormattedTextEditorControl";
        _columnLabelFormatMiniFormattedTextEditorControl.ShowLabel = false;
        _columnLabelFormatMiniFormattedTextEditorControl.Size = new Size(33, 33);
        _columnLabelFormatMiniFormattedTextEditorControl.TabIndex = 1;
        //
        // _useAltColorForColBGCheckBox
        //
        _useAltColorForColBGCheckBox.AutoSize = true;
        _columnLabelsTableLayoutPanel.SetColumnSpan(_useAltColorForColBGCheckBox, 3);
        _useAltColorForColBGCheckBox.Dock = DockStyle.Fill;
        _useAltColorForColBGCheckBox.Location = new Point(23, 65);
        _useAltColorForColBGCheckBox.Name = "_useAltColorForColBGCheckBox";
        _useAltColorForColBGCheckBox.Size = new Size(300, 17);
        _useAltColorForColBGCheckBox.TabIndex = 2;
        _useAltColorForColBGCheckBox.Text = "Use Alternating Color for Column Label Background Color";
        _useAltColorForColBGCheckBox.UseVisualStyleBackColor = true;
        //
        // _randomizeColumnsGroupBox
        //
        _randomizeColumnsGroupBox.Controls.Add(_randomizeColumnsTableLayoutPanel);
        _randomizeColumnsGroupBox.Location = new Point(3, 184);
        _randomizeColumnsGroupBox.MinimumSize = new Size(0, 80);
        _randomizeColumnsGroupBox.Name = "_randomizeColumnsGroupBox";
        _randomizeColumnsGroupBox.Padding = new Padding(5, 3, 3, 3);
        _randomizeColumnsGroupBox.Size = new Size(335, 80);
        _randomizeColumnsGroupBox.TabIndex = 3;
        _randomizeColumnsGroupBox.TabStop = false;
        _randomizeColumnsGroupBox.Text = "Randomize Columns";
        //
        // _randomizeColumnsTableLayoutPanel
        //
        _randomizeColumnsTableLayoutPanel.AutoSize = true;
        _randomizeColumnsTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _randomizeColumnsTableLayoutPanel.ColumnCount = 2;
        _randomizeColumnsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
        _randomizeColumnsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _randomizeColumnsTableLayoutPanel.Controls.Add(_randomizeColumnsNoteLabel, 1, 2);
        _randomizeColumnsTableLayoutPanel.Controls.Add(_randomizeColumnsCheckBox, 0, 1);
        _randomizeColumnsTableLayoutPanel.Controls.Add(_randomizeColumnsHelpLabel, 0, 0);
        _randomizeColumnsTableLayoutPanel.Dock = DockStyle.Fill;
        _randomizeColumnsTableLayoutPanel.Location = new Point(5, 16);
        _randomizeColumnsTableLayoutPanel.Name = "_randomizeColumnsTableLayoutPanel";
        _randomizeColumnsTableLayoutPanel.RowCount = 3;
        _randomizeColumnsTableLayoutPanel.RowStyles.Add(new RowStyle());
        _randomizeColumnsTableLayoutPanel.RowStyles.Add(new RowStyle());
        _randomizeColumnsTableLayoutPanel.RowStyles.Add(new RowStyle());
        _randomizeColumnsTableLayoutPanel.Size = new Size(327, 61);
        _randomizeColumnsTableLayoutPanel.TabIndex = 75;
        //
        // _randomizeColumnsNoteLabel
        //
        _randomizeColumnsNoteLabel.AutoSize = true;
        _randomizeColumnsNoteLabel.Dock = DockStyle.Fill;
        _randomizeColumnsNoteLabel.Location = new Point(23, 49);
        _randomizeColumnsNoteLabel.Name = "_randomizeColumnsNoteLabel";
        _randomizeColumnsNoteLabel.Size = new Size(301, 26);
        _randomizeColumnsNoteLabel.TabIndex = 1;
        _randomizeColumnsNoteLabel.Text = "NOTE: \"Respondent Specify\" and \"Exclusive\" response options at the bottom of the list will not be randomized.";
        //
        // _randomizeColumnsCheckBox
        //
        _randomizeColumnsTableLayoutPanel.SetColumnSpan(_randomizeColumnsCheckBox, 2);
        _randomizeColumnsCheckBox.Dock = DockStyle.Fill;
        _randomizeColumnsCheckBox.Location = new Point(3, 29);
        _randomizeColumnsCheckBox.Name = "_randomizeColumnsCheckBox";
        _randomizeColumnsCheckBox.Size = new Size(321, 17);
        _randomizeColumnsCheckBox.TabIndex = 0;
        _randomizeColumnsCheckBox.Text = "Randomize Columns";
        _randomizeColumnsCheckBox.UseVisualStyleBackColor = true;
        //
        // _randomizeColumnsHelpLabel
        //
        _randomizeColumnsHelpLabel.AutoSize = true;
        _randomizeColumnsTableLayoutPanel.SetColumnSpan(_randomizeColumnsHelpLabel, 2);
        _randomizeColumnsHelpLabel.Dock = DockStyle.Fill;
        _randomizeColumnsHelpLabel.Location = new Point(3, 0);
        _randomizeColumnsHelpLabel.Name = "_randomizeColumnsHelpLabel";
        _randomizeColumnsHelpLabel.Size = new Size(321, 26);
        _randomizeColumnsHelpLabel.TabIndex = 74;
        _randomizeColumnsHelpLabel.Text = "To randomize a constructed list, include a Randomize( ) function in the constructed list instructions.";
        //
        // _columnInfoGroupBox
        //
        _columnInfoGroupBox.Controls.Add(_columnQuestionInfoTableLayoutPanel);
        _columnInfoGroupBox.Location = new Point(3, 3);
        _columnInfoGroupBox.Name = "_columnQuestionInfoGroupBox";
        _columnInfoGroupBox.Padding = new Padding(5, 3, 3, 3);
        _columnInfoGroupBox.Size = new Size(335, 82);
        _columnInfoGroupBox.TabIndex = 1;
        _columnInfoGroupBox.TabStop = false;
        _columnInfoGroupBox.Text = "Column Question Info";
        //
        // _columnQuestionInfoTableLayoutPanel
        //
        _columnQuestionInfoTableLayoutPanel.AutoSize = true;
        _columnQuestionInfoTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _columnQuestionInfoTableLayoutPanel.ColumnCount = 1;
        _columnQuestionInfoTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _columnQuestionInfoTableLayoutPanel.Controls.Add(_columnInfoTypeLabel, 0, 0);
        _columnQuestionInfoTableLayoutPanel.Controls.Add(_columnInfoErrorNameLabel, 0, 2);
        _columnQuestionInfoTableLayoutPanel.Controls.Add(_columnInfoRequiredLabel, 0, 1);
        _columnQuestionInfoTableLayoutPanel.Dock = DockStyle.Fill;
        _columnQuestionInfoTableLayoutPanel.Location = new Point(5, 16);
        _columnQuestionInfoTableLayoutPanel.Name = "_columnQuestionInfoTableLayoutPanel";
        _columnQuestionInfoTableLayoutPanel.RowCount = 3;
        _columnQuestionInfoTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
        _columnQuestionInfoTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
        _columnQuestionInfoTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
        _columnQuestionInfoTableLayoutPanel.Size = new Size(327, 63);
        _columnQuestionInfoTableLayoutPanel.TabIndex = 3;
        //
        // _columnInfoTypeLabel
        //
        _columnInfoTypeLabel.AutoSize = true;
        _columnInfoTypeLabel.Dock = DockStyle.Fill;
        _columnInfoTypeLabel.Location = new Point(3, 0);
        _columnInfoTypeLabel.Name = "_columnInfoTypeLabel";
        _columnInfoTypeLabel.Padding = new Padding(0, 3, 0, 3);
        _columnInfoTypeLabel.Size = new Size(321, 21);
        _columnInfoTypeLabel.TabIndex = 0;
        _columnInfoTypeLabel.Text = "Type:";
        _columnInfoTypeLabel.TextAlign = ContentAlignment.MiddleLeft;
        //
        // _columnInfoErrorNameLabel
        //
        _columnInfoErrorNameLabel.Dock = DockStyle.Fill;
        _columnInfoErrorNameLabel.Location = new Point(3, 42);
        _columnInfoErrorNameLabel.Name = "_columnInfoErrorNameLabel";
        _columnInfoErrorNameLabel.Padding = new Padding(0, 3, 0, 3);
        _columnInfoErrorNameLabel.Size = new Size(321, 21);
        _columnInfoErrorNameLabel.TabIndex = 2;
        _columnInfoErrorNameLabel.Text = "Error Name:";
        _columnInfoErrorNameLabel.TextAlign = ContentAlignment.MiddleLeft;
        //
        // _columnInfoRequiredLabel
        //
        _columnInfoRequiredLabel.Dock = DockStyle.Fill;
        _columnInfoRequiredLabel.Location = new Point(3, 21);
        _columnInfoRequiredLabel.Name = "_columnInfoRequiredLabel";
        _columnInfoRequiredLabel.Padding = new Padding(0, 3, 0, 3);
        _columnInfoRequiredLabel.Size = new Size(321, 21);
        _columnInfoRequiredLabel.TabIndex = 1;
        _columnInfoRequiredLabel.Text = "Required:";
        _columnInfoRequiredLabel.TextAlign = ContentAlignment.MiddleLeft;
        //
        // _previewButton
        //
        _previewButton.Location = new Point(478, 523);
        _previewButton.Margin = new Padding(3, 3, 10, 3);
        _previewButton.Name = "_previewButton";
        _previewButton.Size = new Size(89, 25);
        _previewButton.TabIndex = 3;
        _previewButton.Text = "&Preview...";
        _previewButton.UseVisualStyleBackColor = true;
        _previewButton.Click += new EventHandler(PreviewButton_Click);
        //
        // _cancelButton
        //
        _cancelButton.DialogResult = DialogResult.Cancel;
        _cancelButton.Location = new Point(675, 523);
        _cancelButton.Margin = new Padding(3, 3, 10, 3);
        _cancelButton.Name = "_cancelButton";
        _cancelButton.Size = new Size(89, 25);
        _cancelButton.TabIndex = 5;
        _cancelButton.Text = "&Cancel";
        _cancelButton.UseVisualStyleBackColor = true;
        _cancelButton.Click += new EventHandler(CancelButton_Click);
        //
        // _okButton
        //
        _okButton.Location = new Point(580, 523);
        _okButton.Name = "_okButton";
        _okButton.Size = new Size(89, 25);
        _okButton.TabIndex = 4;
        _okButton.Text = "&OK";
        _okButton.UseVisualStyleBackColor = true;
        _okButton.Click += new EventHandler(OkButton_Click);
        //
        // _renameButton
        //
        _renameButton.Location = new Point(3, 523);
        _renameButton.Name = "_renameButton";
        _renameButton.Size = new Size(89, 25);
        _renameButton.TabIndex = 1;
        _renameButton.Text = "&Rename...";
        _renameButton.UseVisualStyleBackColor = true;
        _renameButton.Click += new EventHandler(RenameButton_Click);
        //
        // _tabControl
        //
        _mainTableLayoutPanel.SetColumnSpan(_tabControl, 6);
        _tabControl.Controls.Add(_questionTextTabPage);
        _tabControl.Controls.Add(_gridTextTabPage);
        _tabControl.Controls.Add(_formatTabPage);
        _tabControl.Controls.Add(_rowsTabPage);
        _tabControl.Controls.Add(_columnsTabPage);
        _tabControl.Controls.Add(_skipLogicTabPage);
        _tabControl.Dock = DockStyle.Fill;
        _tabControl.Location = new Point(3, 3);
        _tabControl.Name = "_tabControl";
        _tabControl.SelectedIndex = 0;
        _tabControl.Size = new Size(768, 514);
        _tabControl.TabIndex = 0;
        _tabControl.SelectedIndexChanged += new EventHandler(TabControl_SelectedIndexChanged);
        //
        // _questionTextTabPage
        //
        _questionTextTabPage.Controls.Add(_questionTextTableLayoutPanel);
        _questionTextTabPage.Location = new Point(4, 22);
        _questionTextTabPage.Name = "_questionTextTabPage";
        _questionTextTabPage.Size = new Size(760, 511);
        _questionTextTabPage.TabIndex = 0;
        _questionTextTabPage.Text = "Question Text";
        //
        // _questionTextTableLayoutPanel
        //
        _questionTextTableLayoutPanel.ColumnCount = 1;
        _questionTextTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _questionTextTableLayoutPanel.Controls.Add(_header1FormattedTextEditorControl, 0, 0);
        _questionTextTableLayoutPanel.Controls.Add(_footerFormattedTextEditorControl, 0, 2);
        _questionTextTableLayoutPanel.Controls.Add(_header2FormattedTextEditorControl, 0, 1);
        _questionTextTableLayoutPanel.Dock = DockStyle.Fill;
        _questionTextTableLayoutPanel.Location = new Point(0, 0);
        _questionTextTableLayoutPanel.Name = "_questionTextTableLayoutPanel";
        _questionTextTableLayoutPanel.RowCount = 3;
        _questionTextTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
        _questionTextTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
        _questionTextTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
        _questionTextTableLayoutPanel.Size = new Size(760, 511);
        _questionTextTableLayoutPanel.TabIndex = 0;
        //
        // _header1FormattedTextEditorControl
        //
        _header1FormattedTextEditorControl.Dock = DockStyle.Fill;
        _header1FormattedTextEditorControl.Label = "Header 1";
        _header1FormattedTextEditorControl.Location = new Point(3, 3);
        _header1FormattedTextEditorControl.Name = "_header1FormattedTextEditorControl";
        _header1FormattedTextEditorControl.Size = new Size(754, 164);
        _header1FormattedTextEditorControl.TabIndex = 0;
        //
        // _footerFormattedTextEditorControl
        //
        _footerFormattedTextEditorControl.Dock = DockStyle.Fill;
        _footerFormattedTextEditorControl.Label = "Footer";
        _footerFormattedTextEditorControl.Location = new Point(3, 343);
        _footerFormattedTextEditorControl.Name = "_footerFormattedTextEditorControl";
        _footerFormattedTextEditorControl.Size = new Size(754, 165);
        _footerFormattedTextEditorControl.TabIndex = 2;
        //
        // _header2FormattedTextEditorControl
        //
        _header2FormattedTextEditorControl.Dock = DockStyle.Fill;
        _header2FormattedTextEditorControl.Label = "Header 2";
        _header2FormattedTextEditorControl.Location = new Point(3, 173);
        _header2FormattedTextEditorControl.Name = "_header2FormattedTextEditorControl";
        _header2FormattedTextEditorControl.Size = new Size(754, 164);
        _header2FormattedTextEditorControl.TabIndex = 1;
        //
        // _gridTextTabPage
        //
        _gridTextTabPage.Controls.Add(_gridTextTableLayoutPanel);
        _gridTextTabPage.Location = new Point(4, 22);
        _gridTextTabPage.Name = "_gridTextTabPage";
        _gridTextTabPage.Size = new Size(192, 74);
        _gridTextTabPage.TabIndex = 1;
        _gridTextTabPage.Text = "Grid Text";
        //
        // _gridTextTableLayoutPanel
        //
        _gridTextTableLayoutPanel.ColumnCount = 1;
        _gridTextTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _gridTextTableLayoutPanel.Controls.Add(_gridHeaderFormattedTextEditorControl, 0, 0);
        _gridTextTableLayoutPanel.Controls.Add(_cornerLabelFormattedTextEditorControl, 0, 2);
        _gridTextTableLayoutPanel.Controls.Add(_gridFooterFormattedTextEditorControl, 0, 1);
        _gridTextTableLayoutPanel.Dock = DockStyle.Fill;
        _gridTextTableLayoutPanel.Location = new Point(0, 0);
        _gridTextTableLayoutPanel.Name = "_gridTextTableLayoutPanel";
        _gridTextTableLayoutPanel.RowCount = 3;
        _gridTextTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
        _gridTextTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
        _gridTextTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
        _gridTextTableLayoutPanel.Size = new Size(192, 74);
        _gridTextTableLayoutPanel.TabIndex = 0;
        //
        // _gridHeaderFormattedTextEditorControl
        //
        _gridHeaderFormattedTextEditorControl.Dock = DockStyle.Fill;
        _gridHeaderFormattedTextEditorControl.Label = "Grid Header";
        _gridHeaderFormattedTextEditorControl.Location = new Point(3, 3);
        _gridHeaderFormattedTextEditorControl.Name = "_gridHeaderFormattedTextEditorControl";
        _gridHeaderFormattedTextEditorControl.Size = new Size(186, 18);
        _gridHeaderFormattedTextEditorControl.TabIndex = 0;
        //
        // _cornerLabelFormattedTextEditorControl
        //
        _cornerLabelFormattedTextEditorControl.Dock = DockStyle.Fill;
        _cornerLabelFormattedTextEditorControl.Label = "Corner Label";
        _cornerLabelFormattedTextEditorControl.Location = new Point(3, 51);
        _cornerLabelFormattedTextEditorControl.Name = "_cornerLabelFormattedTextEditorControl";
        _cornerLabelFormattedTextEditorControl.Size = new Size(186, 20);
        _cornerLabelFormattedTextEditorControl.TabIndex = 2;
        //
        // _gridFooterFormattedTextEditorControl
        //
        _gridFooterFormattedTextEditorControl.Dock = DockStyle.Fill;
        _gridFooterFormattedTextEditorControl.Label = "Grid Footer";
        _gridFooterFormattedTextEditorControl.Location = new Point(3, 27);
        _gridFooterFormattedTextEditorControl.Name = "_gridFooterFormattedTextEditorControl";
        _gridFooterFormattedTextEditorControl.Size = new Size(186, 18);
        _gridFooterFormattedTextEditorControl.TabIndex = 1;
        //
        // _formatTabPage
        //
        _formatTabPage.Controls.Add(_formatTableLayoutPanel);
        _formatTabPage.Location = new Point(4, 22);
        _formatTabPage.Name = "_formatTabPage";
        _formatTabPage.Size = new Size(1554, 488);
        _formatTabPage.TabIndex = 2;
        _formatTabPage.Text = "Format";
        //
        // _formatTableLayoutPanel
        //
        _formatTableLayoutPanel.AutoScroll = true;
        _formatTableLayoutPanel.ColumnCount = 1;
        _formatTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _formatTableLayoutPanel.Controls.Add(_questionFormatGroupBox, 0, 0);
        _formatTableLayoutPanel.Controls.Add(_questionDirectionGroupBox, 0, 1);
        _formatTableLayoutPanel.Dock = DockStyle.Fill;
        _formatTableLayoutPanel.Location = new Point(0, 0);
        _formatTableLayoutPanel.Name = "_formatTableLayoutPanel";
        _formatTableLayoutPanel.RowCount = 3;
        _formatTableLayoutPanel.RowStyles.Add(new RowStyle());
        _formatTableLayoutPanel.RowStyles.Add(new RowStyle());
        _formatTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        _formatTableLayoutPanel.Size = new Size(1554, 488);
        _formatTableLayoutPanel.TabIndex = 0;
        //
        // _rowsTabPage
        //
        _rowsTabPage.Controls.Add(_rowsTableLayoutPanel);
        _rowsTabPage.Location = new Point(4, 22);
        _rowsTabPage.Name = "_rowsTabPage";
        _rowsTabPage.Size = new Size(760, 488);
        _rowsTabPage.TabIndex = 3;
        _rowsTabPage.Text = "Rows";
        //
        // _rowsTableLayoutPanel
        //
        _rowsTableLayoutPanel.ColumnCount = 3;
        _rowsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _rowsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _rowsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _rowsTableLayoutPanel.Controls.Add(_rowsQuestionListUserControl, 0, 0);
        _rowsTableLayoutPanel.Controls.Add(_rowsFlowLayoutPanel, 1, 0);
        _rowsTableLayoutPanel.Dock = DockStyle.Fill;
        _rowsTableLayoutPanel.Location = new Point(0, 0);
        _rowsTableLayoutPanel.Name = "_rowsTableLayoutPanel";
        _rowsTableLayoutPanel.RowCount = 1;
        _rowsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        _rowsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
        _rowsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
        _rowsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
        _rowsTableLayoutPanel.Size = new Size(760, 488);
        _rowsTableLayoutPanel.TabIndex = 0;
        //
        // _rowsQuestionListUserControl
        //
        _rowsQuestionListUserControl.Dock = DockStyle.Fill;
        _rowsQuestionListUserControl.Location = new Point(3, 3);
        _rowsQuestionListUserControl.Name = "_rowsQuestionListUserControl";
        _rowsQuestionListUserControl.Size = new Size(409, 482);
        _rowsQuestionListUserControl.TabIndex = 0;
        _rowsQuestionListUserControl.SelectedIndicesChanged += new SelectedIndicesChangedHandler(RowQuestionListUserControl_ListItemClick);
        _rowsQuestionListUserControl.ListChanged += new QuestionListUserControl.ListChangedHandler(RowQuestionListUserControl_ListChange);
        //
        // _columnsTabPage
        //
        _columnsTabPage.Controls.Add(_columnsTableLayoutPanel);
        _columnsTabPage.Location = new Point(4, 22);
        _columnsTabPage.Name = "_columnsTabPage";
        _columnsTabPage.Size = new Size(1554, 488);
        _columnsTabPage.TabIndex = 4;
        _columnsTabPage.Text = "Columns";
        //
        // _columnQuestionListUserControl
        //
        _columnQuestionListUserControl.Dock = DockStyle.Fill;
        _columnQuestionListUserControl.Location = new Point(3, 3);
        _columnQuestionListUserControl.Name = "_columnQuestionListUserControl";
        _columnQuestionListUserControl.Size = new Size(409, 482);
        _columnQuestionListUserControl.TabIndex = 0;
        _columnQuestionListUserControl.SelectedIndicesChanged += new SelectedIndicesChangedHandler(ColumnQuestionListUserControl_ListItemClick);
        _columnQuestionListUserControl.ListChanged += new QuestionListUserControl.ListChangedHandler(ColumnQuestionListUserControl_ListChange);
        //
        // _skipLogicTabPage
        //
        _skipLogicTabPage.Controls.Add(_skipEditorView);
        _skipLogicTabPage.Location = new Point(4, 22);
        _skipLogicTabPage.Name = "_skipLogicTabPage";
        _skipLogicTabPage.Size = new Size(192, 74);
        _skipLogicTabPage.TabIndex = 5;
        _skipLogicTabPage.Text = "Skip Logic";
        //
        // _skipEditorView
        //
        _skipEditorView.Dock = DockStyle.Fill;
        _skipEditorView.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        _skipEditorView.Location = new Point(0, 0);
        _skipEditorView.Name = "_skipEditorView";
        _skipEditorView.Size = new Size(192, 74);
        _skipEditorView.TabIndex = 0;
        //
        // _mainTableLayoutPanel
        //
        _mainTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
        _mainTableLayoutPanel.ColumnCount = 6;
        _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _mainTableLayoutPanel.Controls.Add(_renameButton, 0, 1);
        _mainTableLayoutPanel.Controls.Add(_tabControl, 0, 0);
        _mainTableLayoutPanel.Controls.Add(_cancelButton, 5, 1);
        _mainTableLayoutPanel.Controls.Add(_previewButton, 3, 1);
        _mainTableLayoutPanel.Controls.Add(_okButton, 4, 1);
        _mainTableLayoutPanel.Controls.Add(_advancedButton, 1, 1);
        _mainTableLayoutPanel.Dock = DockStyle.Fill;
        _mainTableLayoutPanel.Location = new Point(5, 5);
        _mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
        _mainTableLayoutPanel.RowCount = 2;
        _mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        _mainTableLayoutPanel.RowStyles.Add(new RowStyle());
        _mainTableLayoutPanel.Size = new Size(774, 551);
        _mainTableLayoutPanel.TabIndex = 0;
        //
        // _columnsFlowLayoutPanel
        //
        _columnsFlowLayoutPanel.AutoSize = true;
        _columnsFlowLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _columnsFlowLayoutPanel.Controls.Add(_columnInfoGroupBox);
        _columnsFlowLayoutPanel.Controls.Add(_totalsColumnGroupBox);
        _columnsFlowLayoutPanel.Controls.Add(_randomizeColumnsGroupBox);
        _columnsFlowLayoutPanel.Controls.Add(_columnLabelsGroupBox);
        _columnsFlowLayoutPanel.Dock = DockStyle.Fill;
        _columnsFlowLayoutPanel.FlowDirection = FlowDirection.TopDown;
        _columnsFlowLayoutPanel.Location = new Point(418, 3);
        _columnsFlowLayoutPanel.Name = "_columnsFlowLayoutPanel";
        _columnsFlowLayoutPanel.Size = new Size(341, 482);
        _columnsFlowLayoutPanel.TabIndex = 5;
        //
        // _columnsTableLayoutPanel
        //
        _columnsTableLayoutPanel.ColumnCount = 3;
        _columnsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _columnsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _columnsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _columnsTableLayoutPanel.Controls.Add(_columnQuestionListUserControl, 0, 0);
        _columnsTableLayoutPanel.Controls.Add(_columnsFlowLayoutPanel, 1, 0);
        _columnsTableLayoutPanel.Dock = DockStyle.Fill;
        _columnsTableLayoutPanel.Location = new Point(0, 0);
        _columnsTableLayoutPanel.Name = "_columnsTableLayoutPanel";
        _columnsTableLayoutPanel.RowCount = 1;
        _columnsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        _columnsTableLayoutPanel.Size = new Size(1554, 488);
        _columnsTableLayoutPanel.TabIndex = 0;
        //
        // _rowsFlowLayoutPanel
        //
        _rowsFlowLayoutPanel.AutoSize = true;
        _rowsFlowLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _rowsFlowLayoutPanel.Controls.Add(_rowInfoGroupBox);
        _rowsFlowLayoutPanel.Controls.Add(_totalsRowGroupBox);
        _rowsFlowLayoutPanel.Controls.Add(_randomizeRowsGroupBox);
        _rowsFlowLayoutPanel.Controls.Add(_rowLabelsFormatGroupBox);
        _rowsFlowLayoutPanel.Dock = DockStyle.Fill;
        _rowsFlowLayoutPanel.FlowDirection = FlowDirection.TopDown;
        _rowsFlowLayoutPanel.Location = new Point(418, 3);
        _rowsFlowLayoutPanel.Name = "_rowsFlowLayoutPanel";
        _rowsFlowLayoutPanel.Size = new Size(341, 482);
        _rowsFlowLayoutPanel.TabIndex = 5;
        //
        // GridQuestionSettingsForm
        //
        this.AutoScaleMode = AutoScaleMode.Inherit;
        this.ClientSize = new Size(784, 561);
        this.ControlBox = false;
        this.Controls.Add(_mainTableLayoutPanel);
        this.MinimumSize = new Size(800, 600);
        this.Name = "GridQuestionSettingsForm";
        this.Padding = new Padding(5);
        this.ShowInTaskbar = false;
        this.SizeGripStyle = SizeGripStyle.Show;
        this.StartPosition = FormStartPosition.CenterParent;
        this.Text = "Grid Question";
        this.HelpRequested += new HelpEventHandler(GridQuestionSettingsForm_HelpRequested);
        _questionFormatGroupBox.ResumeLayout(false);
        _questionFormatGroupBox.PerformLayout();
        _questionFormatTableLayoutPanel.ResumeLayout(false);
        _questionFormatTableLayoutPanel.PerformLayout();
        ((ISupportInitialize)_mobileAdaptationPictureBox).EndInit();
        _questionDirectionGroupBox.ResumeLayout(false);
        _questionDirectionGroupBox.PerformLayout();
        _questionDirectionTableLayoutPanel.ResumeLayout(false);
        _questionDirectionTableLayoutPanel.PerformLayout();
        ((ISupportInitialize)_rowDirectionPictureBox).EndInit();
        ((ISupportInitialize)_columnDirectionPictureBox).EndInit();
        _totalsRowGroupBox.ResumeLayout(false);
        _totalsRowGroupBox.PerformLayout();
        _totalsRowTableLayoutPanel.ResumeLayout(false);
        _totalsRowTableLayoutPanel.PerformLayout();
        _rowLabelsFormatGroupBox.ResumeLayout(false);
        _rowLabelsTableLayoutPanel.ResumeLayout(false);
        _rowLabelsTableLayoutPanel.PerformLayout();
        ((ISupportInitialize)_rowRepeatFrequencyNumericUpDown).EndInit();
        _randomizeRowsGroupBox.ResumeLayout(false);
        _randomizeRowsGroupBox.PerformLayout();
        _randomizeRowsTableLayoutPanel.ResumeLayout(false);
        _randomizeRowsTableLayoutPanel.PerformLayout();
        _rowInfoGroupBox.ResumeLayout(false);
        _rowInfoGroupBox.PerformLayout();
        _rowInfoTableLayoutPanel.ResumeLayout(false);
        _rowInfoTableLayoutPanel.PerformLayout();
        _totalsColumnGroupBox.ResumeLayout(false);
        _totalsColumnGroupBox.PerformLayout();
        _totalsColumnTableLayoutPanel.ResumeLayout(false);
        _totalsColumnTableLayoutPanel.PerformLayout();
        _columnLabelsGroupBox.ResumeLayout(false);
        _columnLabelsGroupBox.PerformLayout();
        _columnLabelsTableLayoutPanel.ResumeLayout(false);
        _columnLabelsTableLayoutPanel.PerformLayout();
        ((ISupportInitialize)_columnRepeatFrequencyNumericUpDown).EndInit();
        _randomizeColumnsGroupBox.ResumeLayout(false);
        _randomizeColumnsGroupBox.PerformLayout();
        _randomizeColumnsTableLayoutPanel.ResumeLayout(false);
        _randomizeColumnsTableLayoutPanel.PerformLayout();
        _columnInfoGroupBox.ResumeLayout(false);
        _columnInfoGroupBox.PerformLayout();
        _columnQuestionInfoTableLayoutPanel.ResumeLayout(false);
        _columnQuestionInfoTableLayoutPanel.PerformLayout();
        _tabControl.ResumeLayout(false);
        _questionTextTabPage.ResumeLayout(false);
        _questionTextTableLayoutPanel.ResumeLayout(false);
        _gridTextTabPage.ResumeLayout(false);
        _gridTextTableLayoutPanel.ResumeLayout(false);
        _formatTabPage.ResumeLayout(false);
        _formatTableLayoutPanel.ResumeLayout(false);
        _formatTableLayoutPanel.PerformLayout();
        _rowsTabPage.ResumeLayout(false);
        _rowsTableLayoutPanel.ResumeLayout(false);
        _rowsTableLayoutPanel.PerformLayout();
        _columnsTabPage.ResumeLayout(false);
        _skipLogicTabPage.ResumeLayout(false);
        _mainTableLayoutPanel.ResumeLayout(false);
        _columnsFlowLayoutPanel.ResumeLayout(false);
        _columnsTableLayoutPanel.ResumeLayout(false);
        _columnsTableLayoutPanel.PerformLayout();
        _rowsFlowLayoutPanel.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}
