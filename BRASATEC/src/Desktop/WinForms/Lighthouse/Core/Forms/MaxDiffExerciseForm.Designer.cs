using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;


using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.LighthouseStudio.Interfaces;
using GroupBox = BRASATEC.Desktop.WinForms.Core.GroupBox;


namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// A form that lets the user edit the settings for a MaxDiff Exercise.
    /// </summary>
    public partial class MaxDiffExerciseForm : Form, IPreviewableForm
    {
        #region Designer generated code

        /// <summary>
        /// Builds every control with layout suspended until the end. All eleven question-style
        /// preview images share one location and size, so they sit stacked on top of each other.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new ComponentResourceManager(typeof(MaxDiffExerciseForm));
            _toolTip = new ToolTip(components);
            _advancedButton = new Button();
            _renameButton = new Button();
            _itemFormatGroupBox = new GroupBox();
            _itemFormatMiniFormattedTextEditorControl = new Controls.MiniFormattedTextEditorControl();
            _questionColorsGroupBox = new GroupBox();
            _bestBGColorPickerView = new Controls.ColorPickerView();
            _worstBgColorPickerView = new Controls.ColorPickerView();
            _altColor1ColorPickerView = new Controls.ColorPickerView();
            _altColor2ColorPickerView = new Controls.ColorPickerView();
            _questionFormatGroupBox = new GroupBox();
            _questionFormatTableLayoutPanel = new TableLayoutPanel();
            _questionWidthLabel = new Label();
            _taskAlignComboBox = new ComboBox();
            _questionWidthNumericTextBox = new NumericTextBox();
            _taskAlignLabel = new Label();
            _cellPaddingNumericTextBox = new NumericTextBox();
            _itemsColWidthNumericTextBox = new NumericTextBox();
            _cellPaddingLabel = new Label();
            _taskWidthLabel = new Label();
            _taskBorderNumericTextBox = new NumericTextBox();
            _taskWidthNumericTextBox = new NumericTextBox();
            _itemsColWidthLabel = new Label();
            _taskBorderLabel = new Label();
            _questionStyleGroupBox = new GroupBox();
            _picMaxDiffBestAndWorstStyle_0 = new PictureBox();
            _picMaxDiffBestAndWorstStyle_7 = new PictureBox();
            _picMaxDiffBestAndWorstStyle_6 = new PictureBox();
            _picMaxDiffBestAndWorstStyle_5 = new PictureBox();
            _picMaxDiffBestAndWorstStyle_4 = new PictureBox();
            _picMaxDiffBestAndWorstStyle_3 = new PictureBox();
            _picMaxDiffBestAndWorstStyle_2 = new PictureBox();
            _picMaxDiffBestAndWorstStyle_1 = new PictureBox();
            _picMaxDiffBestOnlyStyle_2 = new PictureBox();
            _picMaxDiffBestOnlyStyle_1 = new PictureBox();
            _picMaxDiffBestOnlyStyle_0 = new PictureBox();
            _askBestOnlyRadioButton = new RadioButton();
            _askBestAndWorstRadioButton = new RadioButton();
            _questionStyleComboBox = new ComboBox();
            _designHelpGroupBox = new GroupBox();
            lblDesignHelp = new Label();
            lnkItemOrderHelp = new LinkLabel();
            panelDynamicDefaultHelpPanel = new Panel();
            lnkDynamicDefaultHelp = new LinkLabel();
            lblDynamicDefaultHelpCapiWarning = new Label();
            picDynamicDefaultHelpCapiWarning = new PictureBox();
            lblDynamicDefaultHelpHostingWarning = new Label();
            picDynamicDefaultHelpHostingWarning = new PictureBox();
            _importDesignGroupBox = new GroupBox();
            Line4 = new Label();
            Line2 = new Label();
            cmdExportDesign = new Button();
            cmdImportDesign = new Button();
            Line3 = new Label();
            Line1 = new Label();
            lblImportExportHelp = new Label();
            lblImportNote = new Label();
            _designSettingsGroupBox = new GroupBox();
            predefinedOrConstructedMultiPanel = new MultiPanel();
            predefinedPanel = new MultiPanelPage();
            lblPredefinedNumItems = new Label();
            ctlPredefinedNumItems = new NumericTextBox();
            lblPredefinedNumItemsPerSet = new Label();
            ctlPredefinedNumItemsPerSet = new NumericTextBox();
            lblPredefinedNumSetsPerResp = new Label();
            ctlPredefinedNumSetsPerRespondent = new NumericTextBox();
            cmdPredefinedShowAdvanced = new Button();
            predefinedAdvancedPanel = new Panel();
            lblPredefinedNumVersions = new Label();
            ctlPredefinedNumVersions = new NumericTextBox();
            lblPredefinedNumIterations = new Label();
            ctlPredefinedNumIterations = new NumericTextBox();
            lblPredefinedDesignSeed = new Label();
            ctlPredefinedDesignSeed = new NumericTextBox();
            chkPredefinedAllowLackingConnectivity = new CheckBox();
            cmdPredefinedProhibitions = new Button();
            lblPredefinedProhibitions = new Label();
            constructedPanel = new MultiPanelPage();
            lblConstructedDesignGenerated = new Label();
            cboConstructedDesignGenerated = new ComboBox();
            constructedMultiPanel = new MultiPanel();
            pregeneratedPanel = new MultiPanelPage();
            lblPregeneratedNumItems = new Label();
            ctlPregeneratedNumItems = new NumericTextBox();
            lblPregeneratedItemsPerSet = new Label();
            ctlPregeneratedItemsPerSet = new NumericTextBox();
            lblPregeneratedSetsPerRespondent = new Label();
            ctlPregeneratedSetsPerRespondent = new NumericTextBox();
            cmdPregeneratedShowAdvanced = new Button();
            pregeneratedAdvancedPanel = new Panel();
            lblPregeneratedVersions = new Label();
            ctlPregeneratedVersions = new NumericTextBox();
            lblPregeneratedIterations = new Label();
            ctlPregeneratedIterations = new NumericTextBox();
            lblPregeneratedDesignSeed = new Label();
            ctlPregeneratedDesignSeed = new NumericTextBox();
            chkPregeneratedAllowLackingConnectivity = new CheckBox();
            onTheFlyPanel = new MultiPanelPage();
            lblOnTheFlyItemsPerSet = new Label();
            ctlOnTheFlyItemsPerSet = new NumericTextBox();
            lblOnTheFlySetsPerRespondent = new Label();
            ctlOnTheFlySetsPerRespondent = new NumericTextBox();
            cmdOnTheFlyShowAdvanced = new Button();
            onTheFlyAdvancedPanel = new Panel();
            lblOnTheFlyItemOrder = new Label();
            cboOnTheFlyItemOrder = new ComboBox();
            lblOnTheFlyMaxAppearances = new Label();
            ctlOnTheFlyMaxAppearances = new NumericTextBox();
            chkOnTheFlyAllowLackingConnectivity = new CheckBox();
            cmdOnTheFlyProhibitions = new Button();
            lblOnTheFlyProhibitions = new Label();
            _skipLogicLabel = new Label();
            _cancelButton = new Button();
            _okButton = new Button();
            _previewButton = new Button();
            _tabControl = new TabControl();
            _questionTextTabPage = new TabPage();
            _questionTextTableLayoutPanel = new TableLayoutPanel();
            _header1FormattedTextEditorControl = new Controls.FormattedTextEditorControl();
            _footerFormattedTextEditorControl = new Controls.FormattedTextEditorControl();
            _header2FormattedTextEditorControl = new Controls.FormattedTextEditorControl();
            _labelTextTabPage = new TabPage();
            _labelTextTableLayoutPanel = new TableLayoutPanel();
            _bestLabelFormattedTextEditorControl = new Controls.FormattedTextEditorControl();
            _itemsHeaderLabelFormattedTextEditorControl = new Controls.FormattedTextEditorControl();
            _worstLabelFormattedTextEditorControl = new Controls.FormattedTextEditorControl();
            _itemsTabPage = new TabPage();
            _itemsTableLayoutPanel = new TableLayoutPanel();
            _itemsQuestionListUserControl = new Controls.QuestionListUserControl();
            _formatTabPage = new TabPage();
            _formatTableLayoutPanel = new TableLayoutPanel();
            _directBinaryAnchoringGroupBox = new GroupBox();
            _directBinaryAnchoringTableLayoutPanel = new TableLayoutPanel();
            _directBinaryAnchoringLabel = new Label();
            _helpAnchoredScalingLinkLabel = new LinkLabel();
            _dualResponseAnchoringGroupBox = new GroupBox();
            _dualResponseAnchoringSettingsButton = new Button();
            _useDualResponseAnchoringCheckBox = new CheckBox();
            _designTabPage = new TabPage();
            _designTableLayoutPanel = new TableLayoutPanel();
            cmdTestDesign = new Button();
            cmdGenerateDesign = new Button();
            _skipLogicTabPage = new TabPage();
            _noteLabel = new Label();
            _mainTableLayoutPanel = new TableLayoutPanel();
            _itemFormatGroupBox.SuspendLayout();
            _questionColorsGroupBox.SuspendLayout();
            _questionFormatGroupBox.SuspendLayout();
            _questionFormatTableLayoutPanel.SuspendLayout();
            _questionStyleGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_0).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_7).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_6).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_5).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_4).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestOnlyStyle_2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestOnlyStyle_1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestOnlyStyle_0).BeginInit();
            _designHelpGroupBox.SuspendLayout();
            panelDynamicDefaultHelpPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)picDynamicDefaultHelpCapiWarning).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picDynamicDefaultHelpHostingWarning).BeginInit();
            _importDesignGroupBox.SuspendLayout();
            _designSettingsGroupBox.SuspendLayout();
            predefinedOrConstructedMultiPanel.SuspendLayout();
            predefinedPanel.SuspendLayout();
            predefinedAdvancedPanel.SuspendLayout();
            constructedPanel.SuspendLayout();
            constructedMultiPanel.SuspendLayout();
            pregeneratedPanel.SuspendLayout();
            pregeneratedAdvancedPanel.SuspendLayout();
            onTheFlyPanel.SuspendLayout();
            onTheFlyAdvancedPanel.SuspendLayout();
            _tabControl.SuspendLayout();
            _questionTextTabPage.SuspendLayout();
            _questionTextTableLayoutPanel.SuspendLayout();
            _labelTextTabPage.SuspendLayout();
            _labelTextTableLayoutPanel.SuspendLayout();
            _itemsTabPage.SuspendLayout();
            _itemsTableLayoutPanel.SuspendLayout();
            _formatTabPage.SuspendLayout();
            _formatTableLayoutPanel.SuspendLayout();
            _directBinaryAnchoringGroupBox.SuspendLayout();
            _directBinaryAnchoringTableLayoutPanel.SuspendLayout();
            _dualResponseAnchoringGroupBox.SuspendLayout();
            _designTabPage.SuspendLayout();
            _designTableLayoutPanel.SuspendLayout();
            _skipLogicTabPage.SuspendLayout();
            _mainTableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _advancedButton
            // 
            _advancedButton.Location = new System.Drawing.Point(98, 523);
            _advancedButton.Name = "_advancedButton";
            _advancedButton.Size = new System.Drawing.Size(89, 25);
            _advancedButton.TabIndex = 2;
            _advancedButton.Text = "&Advanced...";
            _advancedButton.UseVisualStyleBackColor = true;
            _advancedButton.Click += cmdAdvanced_Click;
            // 
            // _renameButton
            // 
            _renameButton.Location = new System.Drawing.Point(3, 523);
            _renameButton.Name = "_renameButton";
            _renameButton.Size = new System.Drawing.Size(89, 25);
            _renameButton.TabIndex = 1;
            _renameButton.Text = "&Rename...";
            _renameButton.UseVisualStyleBackColor = true;
            _renameButton.Click += RenameButton_Click;
            // 
            // _itemFormatGroupBox
            // 
            _itemFormatGroupBox.Controls.Add(_itemFormatMiniFormattedTextEditorControl);
            _itemFormatGroupBox.Location = new System.Drawing.Point(407, 153);
            _itemFormatGroupBox.Name = "_itemFormatGroupBox";
            _itemFormatGroupBox.Size = new System.Drawing.Size(350, 75);
            _itemFormatGroupBox.TabIndex = 1;
            _itemFormatGroupBox.TabStop = false;
            _itemFormatGroupBox.Text = "Item Format";
            // 
            // _itemFormatMiniFormattedTextEditorControl
            // 
            _itemFormatMiniFormattedTextEditorControl.AutoSize = true;
            _itemFormatMiniFormattedTextEditorControl.Location = new System.Drawing.Point(24, 24);
            _itemFormatMiniFormattedTextEditorControl.Name = "_itemFormatMiniFormattedTextEditorControl";
            _itemFormatMiniFormattedTextEditorControl.ShowLabel = false;
            _itemFormatMiniFormattedTextEditorControl.Size = new System.Drawing.Size(33, 33);
            _itemFormatMiniFormattedTextEditorControl.TabIndex = 0;
            // 
            // _questionColorsGroupBox
            // 
            _questionColorsGroupBox.AutoSize = true;
            _questionColorsGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _questionColorsGroupBox.Controls.Add(_bestBGColorPickerView);
            _questionColorsGroupBox.Controls.Add(_worstBgColorPickerView);
            _questionColorsGroupBox.Controls.Add(_altColor1ColorPickerView);
            _questionColorsGroupBox.Controls.Add(_altColor2ColorPickerView);
            _questionColorsGroupBox.Dock = DockStyle.Fill;
            _questionColorsGroupBox.Location = new System.Drawing.Point(383, 212);
            _questionColorsGroupBox.Name = "_questionColorsGroupBox";
            _questionColorsGroupBox.Size = new System.Drawing.Size(374, 189);
            _questionColorsGroupBox.TabIndex = 2;
            _questionColorsGroupBox.TabStop = false;
            _questionColorsGroupBox.Text = "Question Colors";
            // 
            // _bestBGColorPickerView
            // 
            _bestBGColorPickerView.AutoSize = true;
            _bestBGColorPickerView.Caption = "Best Background Color";
            _bestBGColorPickerView.Color = "";
            _bestBGColorPickerView.Location = new System.Drawing.Point(6, 19);
            _bestBGColorPickerView.MaximumSize = new System.Drawing.Size(800, 26);
            _bestBGColorPickerView.MinimumSize = new System.Drawing.Size(100, 26);
            _bestBGColorPickerView.Name = "_bestBGColorPickerView";
            _bestBGColorPickerView.Size = new System.Drawing.Size(243, 26);
            _bestBGColorPickerView.TabIndex = 0;
            // 
            // _worstBgColorPickerView
            // 
            _worstBgColorPickerView.AutoSize = true;
            _worstBgColorPickerView.Caption = "Worst Background Color";
            _worstBgColorPickerView.Color = "";
            _worstBgColorPickerView.Location = new System.Drawing.Point(6, 51);
            _worstBgColorPickerView.MaximumSize = new System.Drawing.Size(800, 26);
            _worstBgColorPickerView.MinimumSize = new System.Drawing.Size(100, 26);
            _worstBgColorPickerView.Name = "_worstBgColorPickerView";
            _worstBgColorPickerView.Size = new System.Drawing.Size(243, 26);
            _worstBgColorPickerView.TabIndex = 1;
            // 
            // _altColor1ColorPickerView
            // 
            _altColor1ColorPickerView.AutoSize = true;
            _altColor1ColorPickerView.Caption = "Alternating Color #1";
            _altColor1ColorPickerView.Color = "";
            _altColor1ColorPickerView.Location = new System.Drawing.Point(6, 83);
            _altColor1ColorPickerView.MaximumSize = new System.Drawing.Size(800, 26);
            _altColor1ColorPickerView.MinimumSize = new System.Drawing.Size(100, 26);
            _altColor1ColorPickerView.Name = "_altColor1ColorPickerView";
            _altColor1ColorPickerView.Size = new System.Drawing.Size(243, 26);
            _altColor1ColorPickerView.TabIndex = 2;
            // 
            // _altColor2ColorPickerView
            // 
            _altColor2ColorPickerView.AutoSize = true;
            _altColor2ColorPickerView.Caption = "Alternating Color #2";
            _altColor2ColorPickerView.Color = "";
            _altColor2ColorPickerView.Location = new System.Drawing.Point(6, 115);
            _altColor2ColorPickerView.MaximumSize = new System.Drawing.Size(800, 26);
            _altColor2ColorPickerView.MinimumSize = new System.Drawing.Size(100, 26);
            _altColor2ColorPickerView.Name = "_altColor2ColorPickerView";
            _altColor2ColorPickerView.Size = new System.Drawing.Size(243, 26);
            _altColor2ColorPickerView.TabIndex = 3;
            // 
            // _questionFormatGroupBox
            // 
            _questionFormatGroupBox.AutoSize = true;
            _questionFormatGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _questionFormatGroupBox.Controls.Add(_questionFormatTableLayoutPanel);
            _questionFormatGroupBox.Dock = DockStyle.Fill;
            _questionFormatGroupBox.Location = new System.Drawing.Point(3, 212);
            _questionFormatGroupBox.Name = "_questionFormatGroupBox";
            _questionFormatGroupBox.Size = new System.Drawing.Size(374, 189);
            _questionFormatGroupBox.TabIndex = 1;
            _questionFormatGroupBox.TabStop = false;
            _questionFormatGroupBox.Text = "Question Format";
            // 
            // _questionFormatTableLayoutPanel
            // 
            _questionFormatTableLayoutPanel.AutoSize = true;
            _questionFormatTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _questionFormatTableLayoutPanel.ColumnCount = 3;
            _questionFormatTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200F));
            _questionFormatTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _questionFormatTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _questionFormatTableLayoutPanel.Controls.Add(_questionWidthLabel, 0, 0);
            _questionFormatTableLayoutPanel.Controls.Add(_taskAlignComboBox, 1, 5);
            _questionFormatTableLayoutPanel.Controls.Add(_questionWidthNumericTextBox, 1, 0);
            _questionFormatTableLayoutPanel.Controls.Add(_taskAlignLabel, 0, 5);
            _questionFormatTableLayoutPanel.Controls.Add(_cellPaddingNumericTextBox, 1, 4);
            _questionFormatTableLayoutPanel.Controls.Add(_itemsColWidthNumericTextBox, 1, 3);
            _questionFormatTableLayoutPanel.Controls.Add(_cellPaddingLabel, 0, 4);
            _questionFormatTableLayoutPanel.Controls.Add(_taskWidthLabel, 0, 1);
            _questionFormatTableLayoutPanel.Controls.Add(_taskBorderNumericTextBox, 1, 2);
            _questionFormatTableLayoutPanel.Controls.Add(_taskWidthNumericTextBox, 1, 1);
            _questionFormatTableLayoutPanel.Controls.Add(_itemsColWidthLabel, 0, 3);
            _questionFormatTableLayoutPanel.Controls.Add(_taskBorderLabel, 0, 2);
            _questionFormatTableLayoutPanel.Dock = DockStyle.Fill;
            _questionFormatTableLayoutPanel.Location = new System.Drawing.Point(3, 16);
            _questionFormatTableLayoutPanel.Name = "_questionFormatTableLayoutPanel";
            _questionFormatTableLayoutPanel.RowCount = 6;
            _questionFormatTableLayoutPanel.RowStyles.Add(new RowStyle());
            _questionFormatTableLayoutPanel.RowStyles.Add(new RowStyle());
            _questionFormatTableLayoutPanel.RowStyles.Add(new RowStyle());
            _questionFormatTableLayoutPanel.RowStyles.Add(new RowStyle());
            _questionFormatTableLayoutPanel.RowStyles.Add(new RowStyle());
            _questionFormatTableLayoutPanel.RowStyles.Add(new RowStyle());
            _questionFormatTableLayoutPanel.Size = new System.Drawing.Size(368, 170);
            _questionFormatTableLayoutPanel.TabIndex = 0;
            // 
            // _questionWidthLabel
            // 
            _questionWidthLabel.Dock = DockStyle.Fill;
            _questionWidthLabel.Location = new System.Drawing.Point(3, 0);
            _questionWidthLabel.Name = "_questionWidthLabel";
            _questionWidthLabel.Size = new System.Drawing.Size(194, 28);
            _questionWidthLabel.TabIndex = 0;
            _questionWidthLabel.Text = "Question Width (pixels)";
            _questionWidthLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _taskAlignComboBox
            // 
            _taskAlignComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _taskAlignComboBox.Items.AddRange(["", "Left", "Center", "Right"]);
            _taskAlignComboBox.Location = new System.Drawing.Point(203, 143);
            _taskAlignComboBox.Name = "_taskAlignComboBox";
            _taskAlignComboBox.Size = new System.Drawing.Size(65, 21);
            _taskAlignComboBox.TabIndex = 5;
            // 
            // _questionWidthNumericTextBox
            // 
            _questionWidthNumericTextBox.Location = new System.Drawing.Point(203, 3);
            _questionWidthNumericTextBox.MaxLength = 4;
            _questionWidthNumericTextBox.Name = "_questionWidthNumericTextBox";
            _questionWidthNumericTextBox.Size = new System.Drawing.Size(50, 20);
            _questionWidthNumericTextBox.TabIndex = 0;
            _questionWidthNumericTextBox.Text = "0";
            _questionWidthNumericTextBox.TextAlign = HorizontalAlignment.Right;
            // 
            // _taskAlignLabel
            // 
            _taskAlignLabel.Dock = DockStyle.Fill;
            _taskAlignLabel.Location = new System.Drawing.Point(3, 140);
            _taskAlignLabel.Name = "_taskAlignLabel";
            _taskAlignLabel.Size = new System.Drawing.Size(194, 30);
            _taskAlignLabel.TabIndex = 10;
            _taskAlignLabel.Text = "Task Alignment";
            _taskAlignLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _cellPaddingNumericTextBox
            // 
            _cellPaddingNumericTextBox.Location = new System.Drawing.Point(203, 115);
            _cellPaddingNumericTextBox.MaxLength = 4;
            _cellPaddingNumericTextBox.Name = "_cellPaddingNumericTextBox";
            _cellPaddingNumericTextBox.Size = new System.Drawing.Size(50, 20);
            _cellPaddingNumericTextBox.TabIndex = 4;
            _cellPaddingNumericTextBox.Text = "0";
            _cellPaddingNumericTextBox.TextAlign = HorizontalAlignment.Right;
            // 
            // _itemsColWidthNumericTextBox
            // 
            _itemsColWidthNumericTextBox.Location = new System.Drawing.Point(203, 87);
            _itemsColWidthNumericTextBox.MaxLength = 3;
            _itemsColWidthNumericTextBox.Name = "_itemsColWidthNumericTextBox";
            _itemsColWidthNumericTextBox.Size = new System.Drawing.Size(50, 20);
            _itemsColWidthNumericTextBox.TabIndex = 3;
            _itemsColWidthNumericTextBox.Text = "0";
            _itemsColWidthNumericTextBox.TextAlign = HorizontalAlignment.Right;
            // 
            // _cellPaddingLabel
            // 
            _cellPaddingLabel.Dock = DockStyle.Fill;
            _cellPaddingLabel.Location = new System.Drawing.Point(3, 112);
            _cellPaddingLabel.Name = "_cellPaddingLabel";
            _cellPaddingLabel.Size = new System.Drawing.Size(194, 28);
            _cellPaddingLabel.TabIndex = 8;
            _cellPaddingLabel.Text = "Cell Padding (pixels)";
            _cellPaddingLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _taskWidthLabel
            // 
            _taskWidthLabel.Dock = DockStyle.Fill;
            _taskWidthLabel.Location = new System.Drawing.Point(3, 28);
            _taskWidthLabel.Name = "_taskWidthLabel";
            _taskWidthLabel.Size = new System.Drawing.Size(194, 28);
            _taskWidthLabel.TabIndex = 2;
            _taskWidthLabel.Text = "Task Width (pixels)";
            _taskWidthLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _taskBorderNumericTextBox
            // 
            _taskBorderNumericTextBox.Location = new System.Drawing.Point(203, 59);
            _taskBorderNumericTextBox.MaxLength = 4;
            _taskBorderNumericTextBox.Name = "_taskBorderNumericTextBox";
            _taskBorderNumericTextBox.Size = new System.Drawing.Size(50, 20);
            _taskBorderNumericTextBox.TabIndex = 2;
            _taskBorderNumericTextBox.Text = "0";
            _taskBorderNumericTextBox.TextAlign = HorizontalAlignment.Right;
            // 
            // _taskWidthNumericTextBox
            // 
            _taskWidthNumericTextBox.Location = new System.Drawing.Point(203, 31);
            _taskWidthNumericTextBox.MaxLength = 4;
            _taskWidthNumericTextBox.Name = "_taskWidthNumericTextBox";
            _taskWidthNumericTextBox.Size = new System.Drawing.Size(50, 20);
            _taskWidthNumericTextBox.TabIndex = 1;
            _taskWidthNumericTextBox.Text = "0";
            _taskWidthNumericTextBox.TextAlign = HorizontalAlignment.Right;
            // 
            // _itemsColWidthLabel
            // 
            _itemsColWidthLabel.Dock = DockStyle.Fill;
            _itemsColWidthLabel.Location = new System.Drawing.Point(3, 84);
            _itemsColWidthLabel.Name = "_itemsColWidthLabel";
            _itemsColWidthLabel.Size = new System.Drawing.Size(194, 28);
            _itemsColWidthLabel.TabIndex = 6;
            _itemsColWidthLabel.Text = "Width of Items Column (%)";
            _itemsColWidthLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _taskBorderLabel
            // 
            _taskBorderLabel.Dock = DockStyle.Fill;
            _taskBorderLabel.Location = new System.Drawing.Point(3, 56);
            _taskBorderLabel.Name = "_taskBorderLabel";
            _taskBorderLabel.Size = new System.Drawing.Size(194, 28);
            _taskBorderLabel.TabIndex = 4;
            _taskBorderLabel.Text = "Task Border (pixels)";
            _taskBorderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _questionStyleGroupBox
            // 
            _questionStyleGroupBox.AutoSize = true;
            _questionStyleGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _formatTableLayoutPanel.SetColumnSpan(_questionStyleGroupBox, 2);
            _questionStyleGroupBox.Controls.Add(_picMaxDiffBestAndWorstStyle_0);
            _questionStyleGroupBox.Controls.Add(_picMaxDiffBestAndWorstStyle_7);
            _questionStyleGroupBox.Controls.Add(_picMaxDiffBestAndWorstStyle_6);
            _questionStyleGroupBox.Controls.Add(_picMaxDiffBestAndWorstStyle_5);
            _questionStyleGroupBox.Controls.Add(_picMaxDiffBestAndWorstStyle_4);
            _questionStyleGroupBox.Controls.Add(_picMaxDiffBestAndWorstStyle_3);
            _questionStyleGroupBox.Controls.Add(_picMaxDiffBestAndWorstStyle_2);
            _questionStyleGroupBox.Controls.Add(_picMaxDiffBestAndWorstStyle_1);
            _questionStyleGroupBox.Controls.Add(_picMaxDiffBestOnlyStyle_2);
            _questionStyleGroupBox.Controls.Add(_picMaxDiffBestOnlyStyle_1);
            _questionStyleGroupBox.Controls.Add(_picMaxDiffBestOnlyStyle_0);
            _questionStyleGroupBox.Controls.Add(_askBestOnlyRadioButton);
            _questionStyleGroupBox.Controls.Add(_askBestAndWorstRadioButton);
            _questionStyleGroupBox.Controls.Add(_questionStyleComboBox);
            _questionStyleGroupBox.Dock = DockStyle.Fill;
            _questionStyleGroupBox.Location = new System.Drawing.Point(3, 3);
            _questionStyleGroupBox.Name = "_questionStyleGroupBox";
            _questionStyleGroupBox.Size = new System.Drawing.Size(754, 203);
            _questionStyleGroupBox.TabIndex = 0;
            _questionStyleGroupBox.TabStop = false;
            _questionStyleGroupBox.Text = "Question Style";
            // 
            // _picMaxDiffBestAndWorstStyle_0
            // 
            _picMaxDiffBestAndWorstStyle_0.Image = (System.Drawing.Image)resources.GetObject("_picMaxDiffBestAndWorstStyle_0.Image");
            _picMaxDiffBestAndWorstStyle_0.Location = new System.Drawing.Point(208, 24);
            _picMaxDiffBestAndWorstStyle_0.Name = "_picMaxDiffBestAndWorstStyle_0";
            _picMaxDiffBestAndWorstStyle_0.Size = new System.Drawing.Size(536, 160);
            _picMaxDiffBestAndWorstStyle_0.SizeMode = PictureBoxSizeMode.AutoSize;
            _picMaxDiffBestAndWorstStyle_0.TabIndex = 46;
            _picMaxDiffBestAndWorstStyle_0.TabStop = false;
            // 
            // _picMaxDiffBestAndWorstStyle_7
            // 
            _picMaxDiffBestAndWorstStyle_7.Image = (System.Drawing.Image)resources.GetObject("_picMaxDiffBestAndWorstStyle_7.Image");
            _picMaxDiffBestAndWorstStyle_7.Location = new System.Drawing.Point(208, 24);
            _picMaxDiffBestAndWorstStyle_7.Name = "_picMaxDiffBestAndWorstStyle_7";
            _picMaxDiffBestAndWorstStyle_7.Size = new System.Drawing.Size(536, 160);
            _picMaxDiffBestAndWorstStyle_7.SizeMode = PictureBoxSizeMode.AutoSize;
            _picMaxDiffBestAndWorstStyle_7.TabIndex = 56;
            _picMaxDiffBestAndWorstStyle_7.TabStop = false;
            // 
            // _picMaxDiffBestAndWorstStyle_6
            // 
            _picMaxDiffBestAndWorstStyle_6.Image = (System.Drawing.Image)resources.GetObject("_picMaxDiffBestAndWorstStyle_6.Image");
            _picMaxDiffBestAndWorstStyle_6.Location = new System.Drawing.Point(208, 24);
            _picMaxDiffBestAndWorstStyle_6.Name = "_picMaxDiffBestAndWorstStyle_6";
            _picMaxDiffBestAndWorstStyle_6.Size = new System.Drawing.Size(536, 160);
            _picMaxDiffBestAndWorstStyle_6.SizeMode = PictureBoxSizeMode.AutoSize;
            _picMaxDiffBestAndWorstStyle_6.TabIndex = 55;
            _picMaxDiffBestAndWorstStyle_6.TabStop = false;
            // 
            // _picMaxDiffBestAndWorstStyle_5
            // 
            _picMaxDiffBestAndWorstStyle_5.Image = (System.Drawing.Image)resources.GetObject("_picMaxDiffBestAndWorstStyle_5.Image");
            _picMaxDiffBestAndWorstStyle_5.Location = new System.Drawing.Point(208, 24);
            _picMaxDiffBestAndWorstStyle_5.Name = "_picMaxDiffBestAndWorstStyle_5";
            _picMaxDiffBestAndWorstStyle_5.Size = new System.Drawing.Size(536, 160);
            _picMaxDiffBestAndWorstStyle_5.SizeMode = PictureBoxSizeMode.AutoSize;
            _picMaxDiffBestAndWorstStyle_5.TabIndex = 54;
            _picMaxDiffBestAndWorstStyle_5.TabStop = false;
            // 
            // _picMaxDiffBestAndWorstStyle_4
            // 
            _picMaxDiffBestAndWorstStyle_4.Image = (System.Drawing.Image)resources.GetObject("_picMaxDiffBestAndWorstStyle_4.Image");
            _picMaxDiffBestAndWorstStyle_4.Location = new System.Drawing.Point(208, 24);
            _picMaxDiffBestAndWorstStyle_4.Name = "_picMaxDiffBestAndWorstStyle_4";
            _picMaxDiffBestAndWorstStyle_4.Size = new System.Drawing.Size(536, 160);
            _picMaxDiffBestAndWorstStyle_4.SizeMode = PictureBoxSizeMode.AutoSize;
            _picMaxDiffBestAndWorstStyle_4.TabIndex = 50;
            _picMaxDiffBestAndWorstStyle_4.TabStop = false;
            // 
            // _picMaxDiffBestAndWorstStyle_3
            // 
            _picMaxDiffBestAndWorstStyle_3.Image = (System.Drawing.Image)resources.GetObject("_picMaxDiffBestAndWorstStyle_3.Image");
            _picMaxDiffBestAndWorstStyle_3.Location = new System.Drawing.Point(208, 24);
            _picMaxDiffBestAndWorstStyle_3.Name = "_picMaxDiffBestAndWorstStyle_3";
            _picMaxDiffBestAndWorstStyle_3.Size = new System.Drawing.Size(536, 160);
            _picMaxDiffBestAndWorstStyle_3.SizeMode = PictureBoxSizeMode.AutoSize;
            _picMaxDiffBestAndWorstStyle_3.TabIndex = 49;
            _picMaxDiffBestAndWorstStyle_3.TabStop = false;
            // 
            // _picMaxDiffBestAndWorstStyle_2
            // 
            _picMaxDiffBestAndWorstStyle_2.Image = (System.Drawing.Image)resources.GetObject("_picMaxDiffBestAndWorstStyle_2.Image");
            _picMaxDiffBestAndWorstStyle_2.Location = new System.Drawing.Point(208, 24);
            _picMaxDiffBestAndWorstStyle_2.Name = "_picMaxDiffBestAndWorstStyle_2";
            _picMaxDiffBestAndWorstStyle_2.Size = new System.Drawing.Size(536, 160);
            _picMaxDiffBestAndWorstStyle_2.SizeMode = PictureBoxSizeMode.AutoSize;
            _picMaxDiffBestAndWorstStyle_2.TabIndex = 48;
            _picMaxDiffBestAndWorstStyle_2.TabStop = false;
            // 
            // _picMaxDiffBestAndWorstStyle_1
            // 
            _picMaxDiffBestAndWorstStyle_1.Image = (System.Drawing.Image)resources.GetObject("_picMaxDiffBestAndWorstStyle_1.Image");
            _picMaxDiffBestAndWorstStyle_1.Location = new System.Drawing.Point(208, 24);
            _picMaxDiffBestAndWorstStyle_1.Name = "_picMaxDiffBestAndWorstStyle_1";
            _picMaxDiffBestAndWorstStyle_1.Size = new System.Drawing.Size(536, 160);
            _picMaxDiffBestAndWorstStyle_1.SizeMode = PictureBoxSizeMode.AutoSize;
            _picMaxDiffBestAndWorstStyle_1.TabIndex = 47;
            _picMaxDiffBestAndWorstStyle_1.TabStop = false;
            // 
            // _picMaxDiffBestOnlyStyle_2
            // 
            _picMaxDiffBestOnlyStyle_2.Image = (System.Drawing.Image)resources.GetObject("_picMaxDiffBestOnlyStyle_2.Image");
            _picMaxDiffBestOnlyStyle_2.Location = new System.Drawing.Point(208, 24);
            _picMaxDiffBestOnlyStyle_2.Name = "_picMaxDiffBestOnlyStyle_2";
            _picMaxDiffBestOnlyStyle_2.Size = new System.Drawing.Size(536, 160);
            _picMaxDiffBestOnlyStyle_2.SizeMode = PictureBoxSizeMode.AutoSize;
            _picMaxDiffBestOnlyStyle_2.TabIndex = 53;
            _picMaxDiffBestOnlyStyle_2.TabStop = false;
            // 
            // _picMaxDiffBestOnlyStyle_1
            // 
            _picMaxDiffBestOnlyStyle_1.Image = (System.Drawing.Image)resources.GetObject("_picMaxDiffBestOnlyStyle_1.Image");
            _picMaxDiffBestOnlyStyle_1.Location = new System.Drawing.Point(208, 24);
            _picMaxDiffBestOnlyStyle_1.Name = "_picMaxDiffBestOnlyStyle_1";
            _picMaxDiffBestOnlyStyle_1.Size = new System.Drawing.Size(536, 160);
            _picMaxDiffBestOnlyStyle_1.SizeMode = PictureBoxSizeMode.AutoSize;
            _picMaxDiffBestOnlyStyle_1.TabIndex = 52;
            _picMaxDiffBestOnlyStyle_1.TabStop = false;
            // 
            // _picMaxDiffBestOnlyStyle_0
            // 
            _picMaxDiffBestOnlyStyle_0.Image = (System.Drawing.Image)resources.GetObject("_picMaxDiffBestOnlyStyle_0.Image");
            _picMaxDiffBestOnlyStyle_0.Location = new System.Drawing.Point(208, 24);
            _picMaxDiffBestOnlyStyle_0.Name = "_picMaxDiffBestOnlyStyle_0";
            _picMaxDiffBestOnlyStyle_0.Size = new System.Drawing.Size(536, 160);
            _picMaxDiffBestOnlyStyle_0.SizeMode = PictureBoxSizeMode.AutoSize;
            _picMaxDiffBestOnlyStyle_0.TabIndex = 51;
            _picMaxDiffBestOnlyStyle_0.TabStop = false;
            // 
            // _askBestOnlyRadioButton
            // 
            _askBestOnlyRadioButton.AutoSize = true;
            _askBestOnlyRadioButton.Location = new System.Drawing.Point(13, 47);
            _askBestOnlyRadioButton.Margin = new Padding(10, 3, 3, 3);
            _askBestOnlyRadioButton.Name = "_askBestOnlyRadioButton";
            _askBestOnlyRadioButton.Size = new System.Drawing.Size(101, 17);
            _askBestOnlyRadioButton.TabIndex = 1;
            _askBestOnlyRadioButton.TabStop = true;
            _askBestOnlyRadioButton.Text = "Ask \"Best\" Only";
            _askBestOnlyRadioButton.UseVisualStyleBackColor = true;
            _askBestOnlyRadioButton.CheckedChanged += optAskBestOnly_CheckedChanged;
            // 
            // _askBestAndWorstRadioButton
            // 
            _askBestAndWorstRadioButton.AutoSize = true;
            _askBestAndWorstRadioButton.Checked = true;
            _askBestAndWorstRadioButton.Location = new System.Drawing.Point(13, 24);
            _askBestAndWorstRadioButton.Margin = new Padding(10, 3, 3, 3);
            _askBestAndWorstRadioButton.Name = "_askBestAndWorstRadioButton";
            _askBestAndWorstRadioButton.Size = new System.Drawing.Size(139, 17);
            _askBestAndWorstRadioButton.TabIndex = 0;
            _askBestAndWorstRadioButton.TabStop = true;
            _askBestAndWorstRadioButton.Text = "Ask \"Best\" and \"Worst\"";
            _askBestAndWorstRadioButton.UseVisualStyleBackColor = true;
            _askBestAndWorstRadioButton.CheckedChanged += optAskBestAndWorst_CheckedChanged;
            // 
            // _questionStyleComboBox
            // 
            _questionStyleComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _questionStyleComboBox.Location = new System.Drawing.Point(13, 79);
            _questionStyleComboBox.Margin = new Padding(10, 3, 3, 3);
            _questionStyleComboBox.Name = "_questionStyleComboBox";
            _questionStyleComboBox.Size = new System.Drawing.Size(150, 21);
            _questionStyleComboBox.TabIndex = 2;
            _questionStyleComboBox.SelectedIndexChanged += cboQuestionStyle_SelectedIndexChanged;
            // 
            // _designHelpGroupBox
            // 
            _designHelpGroupBox.AutoSize = true;
            _designHelpGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _designHelpGroupBox.Controls.Add(lblDesignHelp);
            _designHelpGroupBox.Controls.Add(lnkItemOrderHelp);
            _designHelpGroupBox.Controls.Add(panelDynamicDefaultHelpPanel);
            _designHelpGroupBox.Dock = DockStyle.Fill;
            _designHelpGroupBox.Location = new System.Drawing.Point(411, 3);
            _designHelpGroupBox.Name = "_designHelpGroupBox";
            _designHelpGroupBox.Size = new System.Drawing.Size(355, 209);
            _designHelpGroupBox.TabIndex = 3;
            _designHelpGroupBox.TabStop = false;
            _designHelpGroupBox.Text = "Design Settings Help";
            // 
            // lblDesignHelp
            // 
            lblDesignHelp.Location = new System.Drawing.Point(16, 16);
            lblDesignHelp.Name = "lblDesignHelp";
            lblDesignHelp.Size = new System.Drawing.Size(313, 195);
            lblDesignHelp.TabIndex = 0;
            lblDesignHelp.TabStop = true;
            lblDesignHelp.Text = DefaultHelpText;
            // 
            // lnkItemOrderHelp
            // 
            lnkItemOrderHelp.LinkArea = new LinkArea(427, 11);
            lnkItemOrderHelp.Location = new System.Drawing.Point(16, 16);
            lnkItemOrderHelp.Name = "lnkItemOrderHelp";
            lnkItemOrderHelp.Size = new System.Drawing.Size(313, 195);
            lnkItemOrderHelp.TabIndex = 0;
            lnkItemOrderHelp.Text = resources.GetString("lnkItemOrderHelp.Text");
            lnkItemOrderHelp.UseCompatibleTextRendering = true;
            // 
            // panelDynamicDefaultHelpPanel
            // 
            panelDynamicDefaultHelpPanel.Controls.Add(lnkDynamicDefaultHelp);
            panelDynamicDefaultHelpPanel.Controls.Add(lblDynamicDefaultHelpCapiWarning);
            panelDynamicDefaultHelpPanel.Controls.Add(picDynamicDefaultHelpCapiWarning);
            panelDynamicDefaultHelpPanel.Controls.Add(lblDynamicDefaultHelpHostingWarning);
            panelDynamicDefaultHelpPanel.Controls.Add(picDynamicDefaultHelpHostingWarning);
            panelDynamicDefaultHelpPanel.Location = new System.Drawing.Point(16, 16);
            panelDynamicDefaultHelpPanel.Name = "panelDynamicDefaultHelpPanel";
            panelDynamicDefaultHelpPanel.Size = new System.Drawing.Size(313, 195);
            panelDynamicDefaultHelpPanel.TabIndex = 1;
            // 
            // lnkDynamicDefaultHelp
            // 
            lnkDynamicDefaultHelp.LinkArea = new LinkArea(98, 11);
            lnkDynamicDefaultHelp.Location = new System.Drawing.Point(0, 16);
            lnkDynamicDefaultHelp.Name = "lnkDynamicDefaultHelp";
            lnkDynamicDefaultHelp.Size = new System.Drawing.Size(313, 32);
            lnkDynamicDefaultHelp.TabIndex = 0;
            lnkDynamicDefaultHelp.TabStop = true;
            lnkDynamicDefaultHelp.Text = "When using variable-length lists, each respondent may see a different number of questions (sets). Learn more.";
            lnkDynamicDefaultHelp.UseCompatibleTextRendering = true;
            // 
            // lblDynamicDefaultHelpCapiWarning
            // 
            lblDynamicDefaultHelpCapiWarning.Location = new System.Drawing.Point(32, 50);
            lblDynamicDefaultHelpCapiWarning.Name = "lblDynamicDefaultHelpCapiWarning";
            lblDynamicDefaultHelpCapiWarning.Size = new System.Drawing.Size(281, 34);
            lblDynamicDefaultHelpCapiWarning.TabIndex = 0;
            lblDynamicDefaultHelpCapiWarning.TabStop = true;
            lblDynamicDefaultHelpCapiWarning.Text = "MaxDiff exercises using on-the-fly designs are not supported if using Offline Surveys.";
            // 
            // picDynamicDefaultHelpCapiWarning
            // 
            picDynamicDefaultHelpCapiWarning.Image = global::LighthouseStudio.Core.Properties.Resources.warning_48;
            picDynamicDefaultHelpCapiWarning.Location = new System.Drawing.Point(0, 50);
            picDynamicDefaultHelpCapiWarning.Name = "picDynamicDefaultHelpCapiWarning";
            picDynamicDefaultHelpCapiWarning.Size = new System.Drawing.Size(16, 16);
            picDynamicDefaultHelpCapiWarning.SizeMode = PictureBoxSizeMode.StretchImage;
            picDynamicDefaultHelpCapiWarning.TabIndex = 1;
            picDynamicDefaultHelpCapiWarning.TabStop = false;
            // 
            // lblDynamicDefaultHelpHostingWarning
            // 
            lblDynamicDefaultHelpHostingWarning.Location = new System.Drawing.Point(32, 84);
            lblDynamicDefaultHelpHostingWarning.Name = "lblDynamicDefaultHelpHostingWarning";
            lblDynamicDefaultHelpHostingWarning.Size = new System.Drawing.Size(281, 68);
            lblDynamicDefaultHelpHostingWarning.TabIndex = 0;
            lblDynamicDefaultHelpHostingWarning.TabStop = true;
            lblDynamicDefaultHelpHostingWarning.Text = "MaxDiff exercises using on-the-fly designs are only supported if using Valletec Software's hosting service. Please email support@survey-hosting.example if you are hosting on your own.";
            // 
            // picDynamicDefaultHelpHostingWarning
            // 
            picDynamicDefaultHelpHostingWarning.Image = global::LighthouseStudio.Core.Properties.Resources.warning_48;
            picDynamicDefaultHelpHostingWarning.Location = new System.Drawing.Point(0, 84);
            picDynamicDefaultHelpHostingWarning.Name = "picDynamicDefaultHelpHostingWarning";
            picDynamicDefaultHelpHostingWarning.Size = new System.Drawing.Size(16, 16);
            picDynamicDefaultHelpHostingWarning.SizeMode = PictureBoxSizeMode.StretchImage;
            picDynamicDefaultHelpHostingWarning.TabIndex = 2;
            picDynamicDefaultHelpHostingWarning.TabStop = false;
            // 
            // _importDesignGroupBox
            // 
            _importDesignGroupBox.Controls.Add(Line4);
            _importDesignGroupBox.Controls.Add(Line2);
            _importDesignGroupBox.Controls.Add(cmdExportDesign);
            _importDesignGroupBox.Controls.Add(cmdImportDesign);
            _importDesignGroupBox.Controls.Add(Line3);
            _importDesignGroupBox.Controls.Add(Line1);
            _importDesignGroupBox.Controls.Add(lblImportExportHelp);
            _importDesignGroupBox.Controls.Add(lblImportNote);
            _importDesignGroupBox.Dock = DockStyle.Fill;
            _importDesignGroupBox.Location = new System.Drawing.Point(411, 218);
            _importDesignGroupBox.Name = "_importDesignGroupBox";
            _importDesignGroupBox.Size = new System.Drawing.Size(355, 236);
            _importDesignGroupBox.TabIndex = 2;
            _importDesignGroupBox.TabStop = false;
            _importDesignGroupBox.Text = "Import / Export Design";
            // 
            // Line4
            // 
            Line4.BackColor = System.Drawing.SystemColors.ControlLight;
            Line4.Enabled = false;
            Line4.Location = new System.Drawing.Point(24, 156);
            Line4.Name = "Line4";
            Line4.Size = new System.Drawing.Size(288, 1);
            Line4.TabIndex = 6;
            // 
            // Line2
            // 
            Line2.BackColor = System.Drawing.SystemColors.ControlLight;
            Line2.Enabled = false;
            Line2.Location = new System.Drawing.Point(24, 100);
            Line2.Name = "Line2";
            Line2.Size = new System.Drawing.Size(288, 1);
            Line2.TabIndex = 3;
            // 
            // cmdExportDesign
            // 
            cmdExportDesign.Location = new System.Drawing.Point(112, 115);
            cmdExportDesign.Name = "cmdExportDesign";
            cmdExportDesign.Size = new System.Drawing.Size(113, 25);
            cmdExportDesign.TabIndex = 3;
            cmdExportDesign.Text = "Export Design...";
            cmdExportDesign.UseVisualStyleBackColor = true;
            cmdExportDesign.Click += ExportDesignButton_Click;
            // 
            // cmdImportDesign
            // 
            cmdImportDesign.Location = new System.Drawing.Point(112, 24);
            cmdImportDesign.Name = "cmdImportDesign";
            cmdImportDesign.Size = new System.Drawing.Size(113, 25);
            cmdImportDesign.TabIndex = 0;
            cmdImportDesign.Text = "Import Design...";
            cmdImportDesign.UseVisualStyleBackColor = true;
            cmdImportDesign.Click += ImportDesignButton_Click;
            // 
            // Line3
            // 
            Line3.BackColor = System.Drawing.SystemColors.ControlDark;
            Line3.Enabled = false;
            Line3.Location = new System.Drawing.Point(24, 155);
            Line3.Name = "Line3";
            Line3.Size = new System.Drawing.Size(288, 1);
            Line3.TabIndex = 7;
            // 
            // Line1
            // 
            Line1.BackColor = System.Drawing.SystemColors.ControlDark;
            Line1.Enabled = false;
            Line1.Location = new System.Drawing.Point(24, 99);
            Line1.Name = "Line1";
            Line1.Size = new System.Drawing.Size(288, 1);
            Line1.TabIndex = 4;
            // 
            // lblImportExportHelp
            // 
            lblImportExportHelp.Location = new System.Drawing.Point(24, 171);
            lblImportExportHelp.Name = "lblImportExportHelp";
            lblImportExportHelp.Size = new System.Drawing.Size(305, 33);
            lblImportExportHelp.TabIndex = 8;
            lblImportExportHelp.Text = "Press F1 on the keyboard for information about the import / export file layout.";
            // 
            // lblImportNote
            // 
            lblImportNote.Location = new System.Drawing.Point(24, 59);
            lblImportNote.Name = "lblImportNote";
            lblImportNote.Size = new System.Drawing.Size(305, 33);
            lblImportNote.TabIndex = 2;
            lblImportNote.Text = "Note: Most users will not import a design, but will use those generated by the MaxDiff designer.";
            // 
            // _designSettingsGroupBox
            // 
            _designTableLayoutPanel.SetColumnSpan(_designSettingsGroupBox, 2);
            _designSettingsGroupBox.Controls.Add(predefinedOrConstructedMultiPanel);
            _designSettingsGroupBox.Dock = DockStyle.Fill;
            _designSettingsGroupBox.Location = new System.Drawing.Point(3, 3);
            _designSettingsGroupBox.Name = "_designSettingsGroupBox";
            _designTableLayoutPanel.SetRowSpan(_designSettingsGroupBox, 2);
            _designSettingsGroupBox.Size = new System.Drawing.Size(402, 451);
            _designSettingsGroupBox.TabIndex = 0;
            _designSettingsGroupBox.TabStop = false;
            _designSettingsGroupBox.Text = "Design Settings";
            // 
            // predefinedOrConstructedMultiPanel
            // 
            predefinedOrConstructedMultiPanel.Controls.Add(predefinedPanel);
            predefinedOrConstructedMultiPanel.Controls.Add(constructedPanel);
            predefinedOrConstructedMultiPanel.Location = new System.Drawing.Point(5, 16);
            predefinedOrConstructedMultiPanel.Name = "predefinedOrConstructedMultiPanel";
            predefinedOrConstructedMultiPanel.SelectedPage = predefinedPanel;
            predefinedOrConstructedMultiPanel.Size = new System.Drawing.Size(391, 430);
            predefinedOrConstructedMultiPanel.TabIndex = 0;
            // 
            // predefinedPanel
            // 
            predefinedPanel.Controls.Add(lblPredefinedNumItems);
            predefinedPanel.Controls.Add(ctlPredefinedNumItems);
            predefinedPanel.Controls.Add(lblPredefinedNumItemsPerSet);
            predefinedPanel.Controls.Add(ctlPredefinedNumItemsPerSet);
            predefinedPanel.Controls.Add(lblPredefinedNumSetsPerResp);
            predefinedPanel.Controls.Add(ctlPredefinedNumSetsPerRespondent);
            predefinedPanel.Controls.Add(cmdPredefinedShowAdvanced);
            predefinedPanel.Controls.Add(predefinedAdvancedPanel);
            predefinedPanel.Dock = DockStyle.Fill;
            predefinedPanel.Location = new System.Drawing.Point(0, 0);
            predefinedPanel.Name = "predefinedPanel";
            predefinedPanel.Size = new System.Drawing.Size(391, 430);
            predefinedPanel.TabIndex = 0;
            predefinedPanel.Text = "";
            // 
            // lblPredefinedNumItems
            // 
            lblPredefinedNumItems.Location = new System.Drawing.Point(-2, 4);
            lblPredefinedNumItems.Name = "lblPredefinedNumItems";
            lblPredefinedNumItems.Size = new System.Drawing.Size(203, 17);
            lblPredefinedNumItems.TabIndex = 0;
            lblPredefinedNumItems.Text = "Items";
            // 
            // ctlPredefinedNumItems
            // 
            ctlPredefinedNumItems.Enabled = false;
            ctlPredefinedNumItems.Location = new System.Drawing.Point(207, 3);
            ctlPredefinedNumItems.MaxLength = 3;
            ctlPredefinedNumItems.Name = "ctlPredefinedNumItems";
            ctlPredefinedNumItems.Size = new System.Drawing.Size(49, 20);
            ctlPredefinedNumItems.TabIndex = 0;
            ctlPredefinedNumItems.Text = "0";
            ctlPredefinedNumItems.TextAlign = HorizontalAlignment.Right;
            ctlPredefinedNumItems.Enter += ctlNumItems_Enter;
            ctlPredefinedNumItems.Leave += ShowDefaultHelp;
            // 
            // lblPredefinedNumItemsPerSet
            // 
            lblPredefinedNumItemsPerSet.Location = new System.Drawing.Point(-2, 30);
            lblPredefinedNumItemsPerSet.Name = "lblPredefinedNumItemsPerSet";
            lblPredefinedNumItemsPerSet.Size = new System.Drawing.Size(203, 17);
            lblPredefinedNumItemsPerSet.TabIndex = 2;
            lblPredefinedNumItemsPerSet.Text = "Items per Question (Set)";
            // 
            // ctlPredefinedNumItemsPerSet
            // 
            ctlPredefinedNumItemsPerSet.Location = new System.Drawing.Point(207, 29);
            ctlPredefinedNumItemsPerSet.MaxLength = 3;
            ctlPredefinedNumItemsPerSet.Name = "ctlPredefinedNumItemsPerSet";
            ctlPredefinedNumItemsPerSet.Size = new System.Drawing.Size(49, 20);
            ctlPredefinedNumItemsPerSet.TabIndex = 1;
            ctlPredefinedNumItemsPerSet.Text = "0";
            ctlPredefinedNumItemsPerSet.TextAlign = HorizontalAlignment.Right;
            ctlPredefinedNumItemsPerSet.TextChanged += ctlItemsPerSet_TextChanged;
            ctlPredefinedNumItemsPerSet.Enter += ShowItemsPerSetHelp;
            ctlPredefinedNumItemsPerSet.Leave += ShowDefaultHelp;
            // 
            // lblPredefinedNumSetsPerResp
            // 
            lblPredefinedNumSetsPerResp.Location = new System.Drawing.Point(0, 56);
            lblPredefinedNumSetsPerResp.Name = "lblPredefinedNumSetsPerResp";
            lblPredefinedNumSetsPerResp.Size = new System.Drawing.Size(201, 17);
            lblPredefinedNumSetsPerResp.TabIndex = 4;
            lblPredefinedNumSetsPerResp.Text = "Questions (Sets) per Respondent";
            // 
            // ctlPredefinedNumSetsPerRespondent
            // 
            ctlPredefinedNumSetsPerRespondent.Location = new System.Drawing.Point(207, 55);
            ctlPredefinedNumSetsPerRespondent.MaxLength = 3;
            ctlPredefinedNumSetsPerRespondent.Name = "ctlPredefinedNumSetsPerRespondent";
            ctlPredefinedNumSetsPerRespondent.Size = new System.Drawing.Size(49, 20);
            ctlPredefinedNumSetsPerRespondent.TabIndex = 2;
            ctlPredefinedNumSetsPerRespondent.Text = "0";
            ctlPredefinedNumSetsPerRespondent.TextAlign = HorizontalAlignment.Right;
            ctlPredefinedNumSetsPerRespondent.Enter += ShowSetsPerRespondentHelp;
            ctlPredefinedNumSetsPerRespondent.Leave += ShowDefaultHelp;
            // 
            // cmdPredefinedShowAdvanced
            // 
            cmdPredefinedShowAdvanced.Location = new System.Drawing.Point(130, 90);
            cmdPredefinedShowAdvanced.Name = "cmdPredefinedShowAdvanced";
            cmdPredefinedShowAdvanced.Size = new System.Drawing.Size(137, 25);
            cmdPredefinedShowAdvanced.TabIndex = 3;
            cmdPredefinedShowAdvanced.Text = "Show Advanced Settings";
            cmdPredefinedShowAdvanced.UseVisualStyleBackColor = true;
            cmdPredefinedShowAdvanced.Click += cmdShowAdvanced_Click;
            // 
            // predefinedAdvancedPanel
            // 
            predefinedAdvancedPanel.Controls.Add(lblPredefinedNumVersions);
            predefinedAdvancedPanel.Controls.Add(ctlPredefinedNumVersions);
            predefinedAdvancedPanel.Controls.Add(lblPredefinedNumIterations);
            predefinedAdvancedPanel.Controls.Add(ctlPredefinedNumIterations);
            predefinedAdvancedPanel.Controls.Add(lblPredefinedDesignSeed);
            predefinedAdvancedPanel.Controls.Add(ctlPredefinedDesignSeed);
            predefinedAdvancedPanel.Controls.Add(chkPredefinedAllowLackingConnectivity);
            predefinedAdvancedPanel.Controls.Add(cmdPredefinedProhibitions);
            predefinedAdvancedPanel.Controls.Add(lblPredefinedProhibitions);
            predefinedAdvancedPanel.Location = new System.Drawing.Point(0, 135);
            predefinedAdvancedPanel.Name = "predefinedAdvancedPanel";
            predefinedAdvancedPanel.Size = new System.Drawing.Size(391, 250);
            predefinedAdvancedPanel.TabIndex = 5;
            // 
            // lblPredefinedNumVersions
            // 
            lblPredefinedNumVersions.Location = new System.Drawing.Point(3, 1);
            lblPredefinedNumVersions.Name = "lblPredefinedNumVersions";
            lblPredefinedNumVersions.Size = new System.Drawing.Size(198, 17);
            lblPredefinedNumVersions.TabIndex = 7;
            lblPredefinedNumVersions.Text = "Versions";
            // 
            // ctlPredefinedNumVersions
            // 
            ctlPredefinedNumVersions.Location = new System.Drawing.Point(207, 0);
            ctlPredefinedNumVersions.MaxLength = 3;
            ctlPredefinedNumVersions.Name = "ctlPredefinedNumVersions";
            ctlPredefinedNumVersions.Size = new System.Drawing.Size(49, 20);
            ctlPredefinedNumVersions.TabIndex = 4;
            ctlPredefinedNumVersions.Text = "0";
            ctlPredefinedNumVersions.TextAlign = HorizontalAlignment.Right;
            ctlPredefinedNumVersions.Enter += ShowVersionsHelp;
            ctlPredefinedNumVersions.Leave += ShowDefaultHelp;
            // 
            // lblPredefinedNumIterations
            // 
            lblPredefinedNumIterations.Location = new System.Drawing.Point(3, 26);
            lblPredefinedNumIterations.Name = "lblPredefinedNumIterations";
            lblPredefinedNumIterations.Size = new System.Drawing.Size(198, 17);
            lblPredefinedNumIterations.TabIndex = 9;
            lblPredefinedNumIterations.Text = "Iterations";
            // 
            // ctlPredefinedNumIterations
            // 
            ctlPredefinedNumIterations.Location = new System.Drawing.Point(207, 25);
            ctlPredefinedNumIterations.MaxLength = 6;
            ctlPredefinedNumIterations.Name = "ctlPredefinedNumIterations";
            ctlPredefinedNumIterations.Size = new System.Drawing.Size(49, 20);
            ctlPredefinedNumIterations.TabIndex = 5;
            ctlPredefinedNumIterations.Text = "0";
            ctlPredefinedNumIterations.TextAlign = HorizontalAlignment.Right;
            ctlPredefinedNumIterations.Enter += ShowIterationsHelp;
            ctlPredefinedNumIterations.Leave += ShowDefaultHelp;
            // 
            // lblPredefinedDesignSeed
            // 
            lblPredefinedDesignSeed.Location = new System.Drawing.Point(3, 52);
            lblPredefinedDesignSeed.Name = "lblPredefinedDesignSeed";
            lblPredefinedDesignSeed.Size = new System.Drawing.Size(198, 17);
            lblPredefinedDesignSeed.TabIndex = 11;
            lblPredefinedDesignSeed.Text = "Design Seed";
            // 
            // ctlPredefinedDesignSeed
            // 
            ctlPredefinedDesignSeed.Location = new System.Drawing.Point(207, 51);
            ctlPredefinedDesignSeed.MaxLength = 9;
            ctlPredefinedDesignSeed.Name = "ctlPredefinedDesignSeed";
            ctlPredefinedDesignSeed.Size = new System.Drawing.Size(49, 20);
            ctlPredefinedDesignSeed.TabIndex = 6;
            ctlPredefinedDesignSeed.Text = "0";
            ctlPredefinedDesignSeed.TextAlign = HorizontalAlignment.Right;
            ctlPredefinedDesignSeed.Enter += ShowSeedHelp;
            ctlPredefinedDesignSeed.Leave += ShowDefaultHelp;
            // 
            // chkPredefinedAllowLackingConnectivity
            // 
            chkPredefinedAllowLackingConnectivity.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            chkPredefinedAllowLackingConnectivity.Location = new System.Drawing.Point(16, 72);
            chkPredefinedAllowLackingConnectivity.Name = "chkPredefinedAllowLackingConnectivity";
            chkPredefinedAllowLackingConnectivity.Size = new System.Drawing.Size(206, 43);
            chkPredefinedAllowLackingConnectivity.TabIndex = 8;
            chkPredefinedAllowLackingConnectivity.Text = "Allow Individual Designs \r\nLacking Connectivity";
            chkPredefinedAllowLackingConnectivity.UseVisualStyleBackColor = true;
            chkPredefinedAllowLackingConnectivity.Enter += ShowConnectivityHelp;
            chkPredefinedAllowLackingConnectivity.Leave += ShowDefaultHelp;
            // 
            // cmdPredefinedProhibitions
            // 
            cmdPredefinedProhibitions.Location = new System.Drawing.Point(143, 124);
            cmdPredefinedProhibitions.Name = "cmdPredefinedProhibitions";
            cmdPredefinedProhibitions.Size = new System.Drawing.Size(113, 25);
            cmdPredefinedProhibitions.TabIndex = 9;
            cmdPredefinedProhibitions.Text = "Prohibitions...";
            cmdPredefinedProhibitions.UseVisualStyleBackColor = true;
            cmdPredefinedProhibitions.Click += cmdProhibitions_Click;
            // 
            // lblPredefinedProhibitions
            // 
            lblPredefinedProhibitions.Location = new System.Drawing.Point(110, 156);
            lblPredefinedProhibitions.Name = "lblPredefinedProhibitions";
            lblPredefinedProhibitions.Size = new System.Drawing.Size(185, 17);
            lblPredefinedProhibitions.TabIndex = 16;
            lblPredefinedProhibitions.Text = "There are no prohibitions.";
            // 
            // constructedPanel
            // 
            constructedPanel.Controls.Add(lblConstructedDesignGenerated);
            constructedPanel.Controls.Add(cboConstructedDesignGenerated);
            constructedPanel.Controls.Add(constructedMultiPanel);
            constructedPanel.Dock = DockStyle.Fill;
            constructedPanel.Location = new System.Drawing.Point(0, 0);
            constructedPanel.Name = "constructedPanel";
            constructedPanel.Size = new System.Drawing.Size(391, 430);
            constructedPanel.TabIndex = 1;
            constructedPanel.Text = "";
            // 
            // lblConstructedDesignGenerated
            // 
            lblConstructedDesignGenerated.Location = new System.Drawing.Point(3, 9);
            lblConstructedDesignGenerated.Name = "lblConstructedDesignGenerated";
            lblConstructedDesignGenerated.Size = new System.Drawing.Size(197, 20);
            lblConstructedDesignGenerated.TabIndex = 8;
            lblConstructedDesignGenerated.Text = "Design Generated";
            // 
            // cboConstructedDesignGenerated
            // 
            cboConstructedDesignGenerated.DropDownStyle = ComboBoxStyle.DropDownList;
            cboConstructedDesignGenerated.Items.AddRange(["Pre-Generated", "On-The-Fly"]);
            cboConstructedDesignGenerated.Location = new System.Drawing.Point(206, 10);
            cboConstructedDesignGenerated.Name = "cboConstructedDesignGenerated";
            cboConstructedDesignGenerated.Size = new System.Drawing.Size(100, 21);
            cboConstructedDesignGenerated.TabIndex = 9;
            cboConstructedDesignGenerated.SelectedIndexChanged += cboConstructedDesignGenerated_SelectedIndexChanged;
            cboConstructedDesignGenerated.Enter += ShowDesignGeneratedHelp;
            cboConstructedDesignGenerated.Leave += ShowDefaultHelp;
            // 
            // constructedMultiPanel
            // 
            constructedMultiPanel.Controls.Add(pregeneratedPanel);
            constructedMultiPanel.Controls.Add(onTheFlyPanel);
            constructedMultiPanel.Location = new System.Drawing.Point(5, 35);
            constructedMultiPanel.Name = "constructedMultiPanel";
            constructedMultiPanel.SelectedPage = onTheFlyPanel;
            constructedMultiPanel.Size = new System.Drawing.Size(386, 404);
            constructedMultiPanel.TabIndex = 10;
            // 
            // pregeneratedPanel
            // 
            pregeneratedPanel.Controls.Add(lblPregeneratedNumItems);
            pregeneratedPanel.Controls.Add(ctlPregeneratedNumItems);
            pregeneratedPanel.Controls.Add(lblPregeneratedItemsPerSet);
            pregeneratedPanel.Controls.Add(ctlPregeneratedItemsPerSet);
            pregeneratedPanel.Controls.Add(lblPregeneratedSetsPerRespondent);
            pregeneratedPanel.Controls.Add(ctlPregeneratedSetsPerRespondent);
            pregeneratedPanel.Controls.Add(cmdPregeneratedShowAdvanced);
            pregeneratedPanel.Controls.Add(pregeneratedAdvancedPanel);
            pregeneratedPanel.Dock = DockStyle.Fill;
            pregeneratedPanel.Location = new System.Drawing.Point(0, 0);
            pregeneratedPanel.Name = "pregeneratedPanel";
            pregeneratedPanel.Size = new System.Drawing.Size(386, 404);
            pregeneratedPanel.TabIndex = 10;
            pregeneratedPanel.Text = "";
            // 
            // lblPregeneratedNumItems
            // 
            lblPregeneratedNumItems.Location = new System.Drawing.Point(1, 2);
            lblPregeneratedNumItems.Name = "lblPregeneratedNumItems";
            lblPregeneratedNumItems.Size = new System.Drawing.Size(194, 20);
            lblPregeneratedNumItems.TabIndex = 0;
            lblPregeneratedNumItems.Text = "Items";
            // 
            // ctlPregeneratedNumItems
            // 
            ctlPregeneratedNumItems.Enabled = false;
            ctlPregeneratedNumItems.Location = new System.Drawing.Point(201, 3);
            ctlPregeneratedNumItems.MaxLength = 3;
            ctlPregeneratedNumItems.Name = "ctlPregeneratedNumItems";
            ctlPregeneratedNumItems.Size = new System.Drawing.Size(49, 20);
            ctlPregeneratedNumItems.TabIndex = 1;
            ctlPregeneratedNumItems.Text = "0";
            ctlPregeneratedNumItems.TextAlign = HorizontalAlignment.Right;
            // 
            // lblPregeneratedItemsPerSet
            // 
            lblPregeneratedItemsPerSet.Location = new System.Drawing.Point(1, 28);
            lblPregeneratedItemsPerSet.Name = "lblPregeneratedItemsPerSet";
            lblPregeneratedItemsPerSet.Size = new System.Drawing.Size(194, 20);
            lblPregeneratedItemsPerSet.TabIndex = 2;
            lblPregeneratedItemsPerSet.Text = "Items per Question (Set)";
            // 
            // ctlPregeneratedItemsPerSet
            // 
            ctlPregeneratedItemsPerSet.Location = new System.Drawing.Point(201, 29);
            ctlPregeneratedItemsPerSet.MaxLength = 3;
            ctlPregeneratedItemsPerSet.Name = "ctlPregeneratedItemsPerSet";
            ctlPregeneratedItemsPerSet.Size = new System.Drawing.Size(49, 20);
            ctlPregeneratedItemsPerSet.TabIndex = 3;
            ctlPregeneratedItemsPerSet.Text = "0";
            ctlPregeneratedItemsPerSet.TextAlign = HorizontalAlignment.Right;
            ctlPregeneratedItemsPerSet.TextChanged += ctlItemsPerSet_TextChanged;
            ctlPregeneratedItemsPerSet.Enter += ShowItemsPerSetHelp;
            ctlPregeneratedItemsPerSet.Leave += ShowDefaultHelp;
            // 
            // lblPregeneratedSetsPerRespondent
            // 
            lblPregeneratedSetsPerRespondent.Location = new System.Drawing.Point(1, 54);
            lblPregeneratedSetsPerRespondent.Name = "lblPregeneratedSetsPerRespondent";
            lblPregeneratedSetsPerRespondent.Size = new System.Drawing.Size(194, 20);
            lblPregeneratedSetsPerRespondent.TabIndex = 2;
            lblPregeneratedSetsPerRespondent.Text = "Questions (Sets) per Respondent";
            // 
            // ctlPregeneratedSetsPerRespondent
            // 
            ctlPregeneratedSetsPerRespondent.Location = new System.Drawing.Point(201, 55);
            ctlPregeneratedSetsPerRespondent.MaxLength = 3;
            ctlPregeneratedSetsPerRespondent.Name = "ctlPregeneratedSetsPerRespondent";
            ctlPregeneratedSetsPerRespondent.Size = new System.Drawing.Size(49, 20);
            ctlPregeneratedSetsPerRespondent.TabIndex = 3;
            ctlPregeneratedSetsPerRespondent.Text = "0";
            ctlPregeneratedSetsPerRespondent.TextAlign = HorizontalAlignment.Right;
            ctlPregeneratedSetsPerRespondent.Enter += ShowSetsPerRespondentHelp;
            ctlPregeneratedSetsPerRespondent.Leave += ShowDefaultHelp;
            // 
            // cmdPregeneratedShowAdvanced
            // 
            cmdPregeneratedShowAdvanced.Location = new System.Drawing.Point(113, 81);
            cmdPregeneratedShowAdvanced.Name = "cmdPregeneratedShowAdvanced";
            cmdPregeneratedShowAdvanced.Size = new System.Drawing.Size(137, 25);
            cmdPregeneratedShowAdvanced.TabIndex = 3;
            cmdPregeneratedShowAdvanced.Text = "Show Advanced Settings";
            cmdPregeneratedShowAdvanced.UseVisualStyleBackColor = true;
            cmdPregeneratedShowAdvanced.Click += cmdShowAdvanced_Click;
            // 
            // pregeneratedAdvancedPanel
            // 
            pregeneratedAdvancedPanel.Controls.Add(lblPregeneratedVersions);
            pregeneratedAdvancedPanel.Controls.Add(ctlPregeneratedVersions);
            pregeneratedAdvancedPanel.Controls.Add(lblPregeneratedIterations);
            pregeneratedAdvancedPanel.Controls.Add(ctlPregeneratedIterations);
            pregeneratedAdvancedPanel.Controls.Add(lblPregeneratedDesignSeed);
            pregeneratedAdvancedPanel.Controls.Add(ctlPregeneratedDesignSeed);
            pregeneratedAdvancedPanel.Controls.Add(chkPregeneratedAllowLackingConnectivity);
            pregeneratedAdvancedPanel.Location = new System.Drawing.Point(0, 112);
            pregeneratedAdvancedPanel.Name = "pregeneratedAdvancedPanel";
            pregeneratedAdvancedPanel.Size = new System.Drawing.Size(365, 198);
            pregeneratedAdvancedPanel.TabIndex = 4;
            // 
            // lblPregeneratedVersions
            // 
            lblPregeneratedVersions.Location = new System.Drawing.Point(12, 11);
            lblPregeneratedVersions.Name = "lblPregeneratedVersions";
            lblPregeneratedVersions.Size = new System.Drawing.Size(183, 20);
            lblPregeneratedVersions.TabIndex = 0;
            lblPregeneratedVersions.Text = "Versions";
            // 
            // ctlPregeneratedVersions
            // 
            ctlPregeneratedVersions.Location = new System.Drawing.Point(201, 12);
            ctlPregeneratedVersions.MaxLength = 3;
            ctlPregeneratedVersions.Name = "ctlPregeneratedVersions";
            ctlPregeneratedVersions.Size = new System.Drawing.Size(49, 20);
            ctlPregeneratedVersions.TabIndex = 1;
            ctlPregeneratedVersions.Text = "0";
            ctlPregeneratedVersions.TextAlign = HorizontalAlignment.Right;
            ctlPregeneratedVersions.Enter += ShowVersionsHelp;
            ctlPregeneratedVersions.Leave += ShowDefaultHelp;
            // 
            // lblPregeneratedIterations
            // 
            lblPregeneratedIterations.Location = new System.Drawing.Point(12, 37);
            lblPregeneratedIterations.Name = "lblPregeneratedIterations";
            lblPregeneratedIterations.Size = new System.Drawing.Size(183, 20);
            lblPregeneratedIterations.TabIndex = 2;
            lblPregeneratedIterations.Text = "Iterations";
            // 
            // ctlPregeneratedIterations
            // 
            ctlPregeneratedIterations.Location = new System.Drawing.Point(201, 38);
            ctlPregeneratedIterations.MaxLength = 6;
            ctlPregeneratedIterations.Name = "ctlPregeneratedIterations";
            ctlPregeneratedIterations.Size = new System.Drawing.Size(49, 20);
            ctlPregeneratedIterations.TabIndex = 3;
            ctlPregeneratedIterations.Text = "0";
            ctlPregeneratedIterations.TextAlign = HorizontalAlignment.Right;
            ctlPregeneratedIterations.Enter += ShowIterationsHelp;
            ctlPregeneratedIterations.Leave += ShowDefaultHelp;
            // 
            // lblPregeneratedDesignSeed
            // 
            lblPregeneratedDesignSeed.Location = new System.Drawing.Point(12, 63);
            lblPregeneratedDesignSeed.Name = "lblPregeneratedDesignSeed";
            lblPregeneratedDesignSeed.Size = new System.Drawing.Size(183, 20);
            lblPregeneratedDesignSeed.TabIndex = 4;
            lblPregeneratedDesignSeed.Text = "Design Seed";
            // 
            // ctlPregeneratedDesignSeed
            // 
            ctlPregeneratedDesignSeed.Location = new System.Drawing.Point(201, 64);
            ctlPregeneratedDesignSeed.MaxLength = 3;
            ctlPregeneratedDesignSeed.Name = "ctlPregeneratedDesignSeed";
            ctlPregeneratedDesignSeed.Size = new System.Drawing.Size(49, 20);
            ctlPregeneratedDesignSeed.TabIndex = 5;
            ctlPregeneratedDesignSeed.Text = "0";
            ctlPregeneratedDesignSeed.TextAlign = HorizontalAlignment.Right;
            ctlPregeneratedDesignSeed.Enter += ShowSeedHelp;
            ctlPregeneratedDesignSeed.Leave += ShowDefaultHelp;
            // 
            // chkPregeneratedAllowLackingConnectivity
            // 
            chkPregeneratedAllowLackingConnectivity.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            chkPregeneratedAllowLackingConnectivity.Location = new System.Drawing.Point(55, 90);
            chkPregeneratedAllowLackingConnectivity.Name = "chkPregeneratedAllowLackingConnectivity";
            chkPregeneratedAllowLackingConnectivity.Size = new System.Drawing.Size(160, 50);
            chkPregeneratedAllowLackingConnectivity.TabIndex = 8;
            chkPregeneratedAllowLackingConnectivity.Text = "Allow Individual Designs\r\nLacking Connectivity";
            chkPregeneratedAllowLackingConnectivity.UseVisualStyleBackColor = true;
            chkPregeneratedAllowLackingConnectivity.Enter += ShowConnectivityHelp;
            chkPregeneratedAllowLackingConnectivity.Leave += ShowDefaultHelp;
            // 
            // onTheFlyPanel
            // 
            onTheFlyPanel.Controls.Add(lblOnTheFlyItemsPerSet);
            onTheFlyPanel.Controls.Add(ctlOnTheFlyItemsPerSet);
            onTheFlyPanel.Controls.Add(lblOnTheFlySetsPerRespondent);
            onTheFlyPanel.Controls.Add(ctlOnTheFlySetsPerRespondent);
            onTheFlyPanel.Controls.Add(cmdOnTheFlyShowAdvanced);
            onTheFlyPanel.Controls.Add(onTheFlyAdvancedPanel);
            onTheFlyPanel.Dock = DockStyle.Fill;
            onTheFlyPanel.Location = new System.Drawing.Point(0, 0);
            onTheFlyPanel.Name = "onTheFlyPanel";
            onTheFlyPanel.Size = new System.Drawing.Size(386, 404);
            onTheFlyPanel.TabIndex = 10;
            onTheFlyPanel.Text = "";
            // 
            // lblOnTheFlyItemsPerSet
            // 
            lblOnTheFlyItemsPerSet.Location = new System.Drawing.Point(-2, 2);
            lblOnTheFlyItemsPerSet.Name = "lblOnTheFlyItemsPerSet";
            lblOnTheFlyItemsPerSet.Size = new System.Drawing.Size(197, 20);
            lblOnTheFlyItemsPerSet.TabIndex = 2;
            lblOnTheFlyItemsPerSet.Text = "Items per Question (Set)";
            // 
            // ctlOnTheFlyItemsPerSet
            // 
            ctlOnTheFlyItemsPerSet.Location = new System.Drawing.Point(201, 3);
            ctlOnTheFlyItemsPerSet.MaxLength = 3;
            ctlOnTheFlyItemsPerSet.Name = "ctlOnTheFlyItemsPerSet";
            ctlOnTheFlyItemsPerSet.Size = new System.Drawing.Size(49, 20);
            ctlOnTheFlyItemsPerSet.TabIndex = 3;
            ctlOnTheFlyItemsPerSet.Text = "0";
            ctlOnTheFlyItemsPerSet.TextAlign = HorizontalAlignment.Right;
            ctlOnTheFlyItemsPerSet.TextChanged += ctlItemsPerSet_TextChanged;
            ctlOnTheFlyItemsPerSet.Enter += ShowItemsPerSetHelp;
            ctlOnTheFlyItemsPerSet.Leave += ShowDefaultHelp;
            // 
            // lblOnTheFlySetsPerRespondent
            // 
            lblOnTheFlySetsPerRespondent.Location = new System.Drawing.Point(-2, 28);
            lblOnTheFlySetsPerRespondent.Name = "lblOnTheFlySetsPerRespondent";
            lblOnTheFlySetsPerRespondent.Size = new System.Drawing.Size(197, 20);
            lblOnTheFlySetsPerRespondent.TabIndex = 2;
            lblOnTheFlySetsPerRespondent.Text = "Max Questions (Sets) per Respondent";
            // 
            // ctlOnTheFlySetsPerRespondent
            // 
            ctlOnTheFlySetsPerRespondent.Location = new System.Drawing.Point(201, 29);
            ctlOnTheFlySetsPerRespondent.MaxLength = 3;
            ctlOnTheFlySetsPerRespondent.Name = "ctlOnTheFlySetsPerRespondent";
            ctlOnTheFlySetsPerRespondent.Size = new System.Drawing.Size(49, 20);
            ctlOnTheFlySetsPerRespondent.TabIndex = 3;
            ctlOnTheFlySetsPerRespondent.Text = "0";
            ctlOnTheFlySetsPerRespondent.TextAlign = HorizontalAlignment.Right;
            ctlOnTheFlySetsPerRespondent.Enter += ShowMaxSetsPerRespondentHelp;
            ctlOnTheFlySetsPerRespondent.Leave += ShowDefaultHelp;
            // 
            // cmdOnTheFlyShowAdvanced
            // 
            cmdOnTheFlyShowAdvanced.Location = new System.Drawing.Point(113, 55);
            cmdOnTheFlyShowAdvanced.Name = "cmdOnTheFlyShowAdvanced";
            cmdOnTheFlyShowAdvanced.Size = new System.Drawing.Size(137, 25);
            cmdOnTheFlyShowAdvanced.TabIndex = 3;
            cmdOnTheFlyShowAdvanced.Text = "Show Advanced Settings";
            cmdOnTheFlyShowAdvanced.UseVisualStyleBackColor = true;
            cmdOnTheFlyShowAdvanced.Click += cmdShowAdvanced_Click;
            // 
            // onTheFlyAdvancedPanel
            // 
            onTheFlyAdvancedPanel.Controls.Add(lblOnTheFlyItemOrder);
            onTheFlyAdvancedPanel.Controls.Add(cboOnTheFlyItemOrder);
            onTheFlyAdvancedPanel.Controls.Add(lblOnTheFlyMaxAppearances);
            onTheFlyAdvancedPanel.Controls.Add(ctlOnTheFlyMaxAppearances);
            onTheFlyAdvancedPanel.Controls.Add(chkOnTheFlyAllowLackingConnectivity);
            onTheFlyAdvancedPanel.Controls.Add(cmdOnTheFlyProhibitions);
            onTheFlyAdvancedPanel.Controls.Add(lblOnTheFlyProhibitions);
            onTheFlyAdvancedPanel.Location = new System.Drawing.Point(0, 90);
            onTheFlyAdvancedPanel.Name = "onTheFlyAdvancedPanel";
            onTheFlyAdvancedPanel.Size = new System.Drawing.Size(365, 224);
            onTheFlyAdvancedPanel.TabIndex = 4;
            // 
            // lblOnTheFlyItemOrder
            // 
            lblOnTheFlyItemOrder.Location = new System.Drawing.Point(8, 85);
            lblOnTheFlyItemOrder.Name = "lblOnTheFlyItemOrder";
            lblOnTheFlyItemOrder.Size = new System.Drawing.Size(187, 20);
            lblOnTheFlyItemOrder.TabIndex = 17;
            lblOnTheFlyItemOrder.Text = "Order of Items in Question (Set)";
            // 
            // cboOnTheFlyItemOrder
            // 
            cboOnTheFlyItemOrder.DropDownStyle = ComboBoxStyle.DropDownList;
            cboOnTheFlyItemOrder.Items.AddRange(["Random (recommended)", "List order"]);
            cboOnTheFlyItemOrder.Location = new System.Drawing.Point(201, 86);
            cboOnTheFlyItemOrder.Name = "cboOnTheFlyItemOrder";
            cboOnTheFlyItemOrder.Size = new System.Drawing.Size(161, 21);
            cboOnTheFlyItemOrder.TabIndex = 18;
            cboOnTheFlyItemOrder.Enter += ShowItemOrderHelp;
            cboOnTheFlyItemOrder.Leave += ShowDefaultHelp;
            // 
            // lblOnTheFlyMaxAppearances
            // 
            lblOnTheFlyMaxAppearances.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            lblOnTheFlyMaxAppearances.Location = new System.Drawing.Point(5, 3);
            lblOnTheFlyMaxAppearances.Name = "lblOnTheFlyMaxAppearances";
            lblOnTheFlyMaxAppearances.Size = new System.Drawing.Size(190, 20);
            lblOnTheFlyMaxAppearances.TabIndex = 0;
            lblOnTheFlyMaxAppearances.Text = "Max Times Each Item Appears";
            // 
            // ctlOnTheFlyMaxAppearances
            // 
            ctlOnTheFlyMaxAppearances.Location = new System.Drawing.Point(201, 4);
            ctlOnTheFlyMaxAppearances.MaxLength = 3;
            ctlOnTheFlyMaxAppearances.Name = "ctlOnTheFlyMaxAppearances";
            ctlOnTheFlyMaxAppearances.Size = new System.Drawing.Size(49, 20);
            ctlOnTheFlyMaxAppearances.TabIndex = 1;
            ctlOnTheFlyMaxAppearances.Text = "0";
            ctlOnTheFlyMaxAppearances.TextAlign = HorizontalAlignment.Right;
            ctlOnTheFlyMaxAppearances.Enter += ShowMaxAppearancesHelp;
            ctlOnTheFlyMaxAppearances.Leave += ShowDefaultHelp;
            // 
            // chkOnTheFlyAllowLackingConnectivity
            // 
            chkOnTheFlyAllowLackingConnectivity.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            chkOnTheFlyAllowLackingConnectivity.Location = new System.Drawing.Point(7, 30);
            chkOnTheFlyAllowLackingConnectivity.Name = "chkOnTheFlyAllowLackingConnectivity";
            chkOnTheFlyAllowLackingConnectivity.Size = new System.Drawing.Size(210, 50);
            chkOnTheFlyAllowLackingConnectivity.TabIndex = 8;
            chkOnTheFlyAllowLackingConnectivity.Text = "Allow Individual Designs\r\nLacking Connectivity";
            chkOnTheFlyAllowLackingConnectivity.UseVisualStyleBackColor = true;
            chkOnTheFlyAllowLackingConnectivity.Enter += ShowConnectivityHelp;
            chkOnTheFlyAllowLackingConnectivity.Leave += ShowDefaultHelp;
            // 
            // cmdOnTheFlyProhibitions
            // 
            cmdOnTheFlyProhibitions.Location = new System.Drawing.Point(123, 128);
            cmdOnTheFlyProhibitions.Name = "cmdOnTheFlyProhibitions";
            cmdOnTheFlyProhibitions.Size = new System.Drawing.Size(113, 25);
            cmdOnTheFlyProhibitions.TabIndex = 9;
            cmdOnTheFlyProhibitions.Text = "Prohibitions...";
            cmdOnTheFlyProhibitions.UseVisualStyleBackColor = true;
            cmdOnTheFlyProhibitions.Click += cmdProhibitions_Click;
            // 
            // lblOnTheFlyProhibitions
            // 
            lblOnTheFlyProhibitions.Location = new System.Drawing.Point(91, 169);
            lblOnTheFlyProhibitions.Name = "lblOnTheFlyProhibitions";
            lblOnTheFlyProhibitions.Size = new System.Drawing.Size(185, 17);
            lblOnTheFlyProhibitions.TabIndex = 16;
            lblOnTheFlyProhibitions.Text = "There are no prohibitions.";
            // 
            // _skipLogicLabel
            // 
            _skipLogicLabel.Dock = DockStyle.Fill;
            _skipLogicLabel.Location = new System.Drawing.Point(0, 0);
            _skipLogicLabel.Name = "_skipLogicLabel";
            _skipLogicLabel.Padding = new Padding(10);
            _skipLogicLabel.Size = new System.Drawing.Size(760, 488);
            _skipLogicLabel.TabIndex = 0;
            _skipLogicLabel.Text = "MaxDiff questions cannot be skipped from or skipped to directly.  However, you may create an empty Text question next to a MaxDiff question and skip using the Text question.";
            // 
            // _cancelButton
            // 
            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Location = new System.Drawing.Point(675, 523);
            _cancelButton.Margin = new Padding(3, 3, 10, 3);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new System.Drawing.Size(89, 25);
            _cancelButton.TabIndex = 6;
            _cancelButton.Text = "&Cancel";
            _cancelButton.UseVisualStyleBackColor = true;
            // 
            // _okButton
            // 
            _okButton.Location = new System.Drawing.Point(580, 523);
            _okButton.Name = "_okButton";
            _okButton.Size = new System.Drawing.Size(89, 25);
            _okButton.TabIndex = 5;
            _okButton.Text = "&OK";
            _okButton.UseVisualStyleBackColor = true;
            _okButton.Click += cmdOK_Click;
            // 
            // _previewButton
            // 
            _previewButton.Location = new System.Drawing.Point(478, 523);
            _previewButton.Margin = new Padding(3, 3, 10, 3);
            _previewButton.Name = "_previewButton";
            _previewButton.Size = new System.Drawing.Size(89, 25);
            _previewButton.TabIndex = 4;
            _previewButton.Text = "&Preview...";
            _previewButton.UseVisualStyleBackColor = true;
            _previewButton.Click += cmdPreview_Click;
            // 
            // _tabControl
            // 
            _mainTableLayoutPanel.SetColumnSpan(_tabControl, 6);
            _tabControl.Controls.Add(_questionTextTabPage);
            _tabControl.Controls.Add(_labelTextTabPage);
            _tabControl.Controls.Add(_itemsTabPage);
            _tabControl.Controls.Add(_formatTabPage);
            _tabControl.Controls.Add(_designTabPage);
            _tabControl.Controls.Add(_skipLogicTabPage);
            _tabControl.Dock = DockStyle.Fill;
            _tabControl.Location = new System.Drawing.Point(3, 3);
            _tabControl.Name = "_tabControl";
            _tabControl.SelectedIndex = 0;
            _tabControl.Size = new System.Drawing.Size(768, 514);
            _tabControl.TabIndex = 0;
            _tabControl.SelectedIndexChanged += tabSettings_SelectedIndexChanged;
            // 
            // _questionTextTabPage
            // 
            _questionTextTabPage.Controls.Add(_questionTextTableLayoutPanel);
            _questionTextTabPage.Location = new System.Drawing.Point(4, 22);
            _questionTextTabPage.Name = "_questionTextTabPage";
            _questionTextTabPage.Size = new System.Drawing.Size(760, 488);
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
            _questionTextTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            _questionTextTableLayoutPanel.Name = "_questionTextTableLayoutPanel";
            _questionTextTableLayoutPanel.RowCount = 3;
            _questionTextTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            _questionTextTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            _questionTextTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            _questionTextTableLayoutPanel.Size = new System.Drawing.Size(760, 488);
            _questionTextTableLayoutPanel.TabIndex = 0;
            // 
            // _header1FormattedTextEditorControl
            // 
            _header1FormattedTextEditorControl.Dock = DockStyle.Fill;
            _header1FormattedTextEditorControl.Label = "Header 1";
            _header1FormattedTextEditorControl.Location = new System.Drawing.Point(3, 3);
            _header1FormattedTextEditorControl.Name = "_header1FormattedTextEditorControl";
            _header1FormattedTextEditorControl.Size = new System.Drawing.Size(754, 156);
            _header1FormattedTextEditorControl.TabIndex = 0;
            // 
            // _footerFormattedTextEditorControl
            // 
            _footerFormattedTextEditorControl.Dock = DockStyle.Fill;
            _footerFormattedTextEditorControl.Label = "Footer";
            _footerFormattedTextEditorControl.Location = new System.Drawing.Point(3, 327);
            _footerFormattedTextEditorControl.Name = "_footerFormattedTextEditorControl";
            _footerFormattedTextEditorControl.Size = new System.Drawing.Size(754, 158);
            _footerFormattedTextEditorControl.TabIndex = 2;
            // 
            // _header2FormattedTextEditorControl
            // 
            _header2FormattedTextEditorControl.Dock = DockStyle.Fill;
            _header2FormattedTextEditorControl.Label = "Header 2";
            _header2FormattedTextEditorControl.Location = new System.Drawing.Point(3, 165);
            _header2FormattedTextEditorControl.Name = "_header2FormattedTextEditorControl";
            _header2FormattedTextEditorControl.Size = new System.Drawing.Size(754, 156);
            _header2FormattedTextEditorControl.TabIndex = 1;
            // 
            // _labelTextTabPage
            // 
            _labelTextTabPage.Controls.Add(_labelTextTableLayoutPanel);
            _labelTextTabPage.Location = new System.Drawing.Point(4, 22);
            _labelTextTabPage.Name = "_labelTextTabPage";
            _labelTextTabPage.Size = new System.Drawing.Size(760, 488);
            _labelTextTabPage.TabIndex = 1;
            _labelTextTabPage.Text = "Label Text";
            // 
            // _labelTextTableLayoutPanel
            // 
            _labelTextTableLayoutPanel.ColumnCount = 1;
            _labelTextTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _labelTextTableLayoutPanel.Controls.Add(_bestLabelFormattedTextEditorControl, 0, 0);
            _labelTextTableLayoutPanel.Controls.Add(_itemsHeaderLabelFormattedTextEditorControl, 0, 2);
            _labelTextTableLayoutPanel.Controls.Add(_worstLabelFormattedTextEditorControl, 0, 1);
            _labelTextTableLayoutPanel.Dock = DockStyle.Fill;
            _labelTextTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            _labelTextTableLayoutPanel.Name = "_labelTextTableLayoutPanel";
            _labelTextTableLayoutPanel.RowCount = 3;
            _labelTextTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            _labelTextTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            _labelTextTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            _labelTextTableLayoutPanel.Size = new System.Drawing.Size(760, 488);
            _labelTextTableLayoutPanel.TabIndex = 0;
            // 
            // _bestLabelFormattedTextEditorControl
            // 
            _bestLabelFormattedTextEditorControl.Dock = DockStyle.Fill;
            _bestLabelFormattedTextEditorControl.Label = "Best Label";
            _bestLabelFormattedTextEditorControl.Location = new System.Drawing.Point(3, 3);
            _bestLabelFormattedTextEditorControl.Name = "_bestLabelFormattedTextEditorControl";
            _bestLabelFormattedTextEditorControl.Size = new System.Drawing.Size(754, 156);
            _bestLabelFormattedTextEditorControl.TabIndex = 0;
            // 
            // _itemsHeaderLabelFormattedTextEditorControl
            // 
            _itemsHeaderLabelFormattedTextEditorControl.Dock = DockStyle.Fill;
            _itemsHeaderLabelFormattedTextEditorControl.Label = "Items Header Label";
            _itemsHeaderLabelFormattedTextEditorControl.Location = new System.Drawing.Point(3, 327);
            _itemsHeaderLabelFormattedTextEditorControl.Name = "_itemsHeaderLabelFormattedTextEditorControl";
            _itemsHeaderLabelFormattedTextEditorControl.Size = new System.Drawing.Size(754, 158);
            _itemsHeaderLabelFormattedTextEditorControl.TabIndex = 2;
            // 
            // _worstLabelFormattedTextEditorControl
            // 
            _worstLabelFormattedTextEditorControl.Dock = DockStyle.Fill;
            _worstLabelFormattedTextEditorControl.Label = "Worst Label";
            _worstLabelFormattedTextEditorControl.Location = new System.Drawing.Point(3, 165);
            _worstLabelFormattedTextEditorControl.Name = "_worstLabelFormattedTextEditorControl";
            _worstLabelFormattedTextEditorControl.Size = new System.Drawing.Size(754, 156);
            _worstLabelFormattedTextEditorControl.TabIndex = 1;
            // 
            // _itemsTabPage
            // 
            _itemsTabPage.Controls.Add(_itemsTableLayoutPanel);
            _itemsTabPage.Location = new System.Drawing.Point(4, 22);
            _itemsTabPage.Name = "_itemsTabPage";
            _itemsTabPage.Size = new System.Drawing.Size(760, 488);
            _itemsTabPage.TabIndex = 2;
            _itemsTabPage.Text = "Items";
            // 
            // _itemsTableLayoutPanel
            // 
            _itemsTableLayoutPanel.ColumnCount = 2;
            _itemsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _itemsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _itemsTableLayoutPanel.Controls.Add(_itemFormatGroupBox, 1, 1);
            _itemsTableLayoutPanel.Controls.Add(_itemsQuestionListUserControl, 0, 0);
            _itemsTableLayoutPanel.Dock = DockStyle.Fill;
            _itemsTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            _itemsTableLayoutPanel.Name = "_itemsTableLayoutPanel";
            _itemsTableLayoutPanel.RowCount = 2;
            _itemsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 150F));
            _itemsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _itemsTableLayoutPanel.Size = new System.Drawing.Size(760, 488);
            _itemsTableLayoutPanel.TabIndex = 0;
            // 
            // _itemsQuestionListUserControl
            // 
            _itemsQuestionListUserControl.Dock = DockStyle.Fill;
            _itemsQuestionListUserControl.Location = new System.Drawing.Point(3, 3);
            _itemsQuestionListUserControl.Name = "_itemsQuestionListUserControl";
            _itemsTableLayoutPanel.SetRowSpan(_itemsQuestionListUserControl, 2);
            _itemsQuestionListUserControl.Size = new System.Drawing.Size(398, 482);
            _itemsQuestionListUserControl.TabIndex = 0;
            _itemsQuestionListUserControl.QueryListChange += ctlItemsList_QueryListChange;
            _itemsQuestionListUserControl.ListChanged += ctlItemsList_ListChange;
            // 
            // _formatTabPage
            // 
            _formatTabPage.Controls.Add(_formatTableLayoutPanel);
            _formatTabPage.Location = new System.Drawing.Point(4, 22);
            _formatTabPage.Name = "_formatTabPage";
            _formatTabPage.Size = new System.Drawing.Size(760, 488);
            _formatTabPage.TabIndex = 3;
            _formatTabPage.Text = "Format";
            // 
            // _formatTableLayoutPanel
            // 
            _formatTableLayoutPanel.AutoScroll = true;
            _formatTableLayoutPanel.AutoSize = true;
            _formatTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _formatTableLayoutPanel.ColumnCount = 2;
            _formatTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            _formatTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            _formatTableLayoutPanel.Controls.Add(_directBinaryAnchoringGroupBox, 2, 2);
            _formatTableLayoutPanel.Controls.Add(_questionStyleGroupBox, 0, 0);
            _formatTableLayoutPanel.Controls.Add(_questionColorsGroupBox, 1, 1);
            _formatTableLayoutPanel.Controls.Add(_questionFormatGroupBox, 0, 1);
            _formatTableLayoutPanel.Controls.Add(_dualResponseAnchoringGroupBox, 0, 2);
            _formatTableLayoutPanel.Dock = DockStyle.Fill;
            _formatTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            _formatTableLayoutPanel.Name = "_formatTableLayoutPanel";
            _formatTableLayoutPanel.RowCount = 3;
            _formatTableLayoutPanel.RowStyles.Add(new RowStyle());
            _formatTableLayoutPanel.RowStyles.Add(new RowStyle());
            _formatTableLayoutPanel.RowStyles.Add(new RowStyle());
            _formatTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            _formatTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            _formatTableLayoutPanel.Size = new System.Drawing.Size(760, 488);
            _formatTableLayoutPanel.TabIndex = 15;
            // 
            // _directBinaryAnchoringGroupBox
            // 
            _directBinaryAnchoringGroupBox.AutoSize = true;
            _directBinaryAnchoringGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _directBinaryAnchoringGroupBox.Controls.Add(_directBinaryAnchoringTableLayoutPanel);
            _directBinaryAnchoringGroupBox.Dock = DockStyle.Left;
            _directBinaryAnchoringGroupBox.Location = new System.Drawing.Point(383, 407);
            _directBinaryAnchoringGroupBox.MinimumSize = new System.Drawing.Size(0, 75);
            _directBinaryAnchoringGroupBox.Name = "_directBinaryAnchoringGroupBox";
            _directBinaryAnchoringGroupBox.Size = new System.Drawing.Size(374, 78);
            _directBinaryAnchoringGroupBox.TabIndex = 14;
            _directBinaryAnchoringGroupBox.TabStop = false;
            _directBinaryAnchoringGroupBox.Text = "Anchored Scaling (Direct Binary Approach)";
            // 
            // _directBinaryAnchoringTableLayoutPanel
            // 
            _directBinaryAnchoringTableLayoutPanel.AutoSize = true;
            _directBinaryAnchoringTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _directBinaryAnchoringTableLayoutPanel.ColumnCount = 1;
            _directBinaryAnchoringTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _directBinaryAnchoringTableLayoutPanel.Controls.Add(_directBinaryAnchoringLabel, 0, 0);
            _directBinaryAnchoringTableLayoutPanel.Controls.Add(_helpAnchoredScalingLinkLabel, 0, 1);
            _directBinaryAnchoringTableLayoutPanel.Dock = DockStyle.Fill;
            _directBinaryAnchoringTableLayoutPanel.Location = new System.Drawing.Point(3, 16);
            _directBinaryAnchoringTableLayoutPanel.Name = "_directBinaryAnchoringTableLayoutPanel";
            _directBinaryAnchoringTableLayoutPanel.RowCount = 2;
            _directBinaryAnchoringTableLayoutPanel.RowStyles.Add(new RowStyle());
            _directBinaryAnchoringTableLayoutPanel.RowStyles.Add(new RowStyle());
            _directBinaryAnchoringTableLayoutPanel.Size = new System.Drawing.Size(368, 59);
            _directBinaryAnchoringTableLayoutPanel.TabIndex = 2;
            // 
            // _directBinaryAnchoringLabel
            // 
            _directBinaryAnchoringLabel.AutoSize = true;
            _directBinaryAnchoringLabel.Dock = DockStyle.Fill;
            _directBinaryAnchoringLabel.Location = new System.Drawing.Point(3, 0);
            _directBinaryAnchoringLabel.Margin = new Padding(3, 0, 3, 3);
            _directBinaryAnchoringLabel.Name = "_directBinaryAnchoringLabel";
            _directBinaryAnchoringLabel.Size = new System.Drawing.Size(362, 39);
            _directBinaryAnchoringLabel.TabIndex = 0;
            _directBinaryAnchoringLabel.Text = "To use the Direct Binary Approach, add general-interviewing questions using the format you desire (grid, ranking, select, etc.). These questions are then incorporated during utility estimation.";
            // 
            // _helpAnchoredScalingLinkLabel
            // 
            _helpAnchoredScalingLinkLabel.AutoSize = true;
            _helpAnchoredScalingLinkLabel.Dock = DockStyle.Fill;
            _helpAnchoredScalingLinkLabel.Location = new System.Drawing.Point(3, 42);
            _helpAnchoredScalingLinkLabel.Name = "_helpAnchoredScalingLinkLabel";
            _helpAnchoredScalingLinkLabel.Size = new System.Drawing.Size(362, 17);
            _helpAnchoredScalingLinkLabel.TabIndex = 1;
            _helpAnchoredScalingLinkLabel.TabStop = true;
            _helpAnchoredScalingLinkLabel.Text = "More Info...";
            _helpAnchoredScalingLinkLabel.Click += lnkHelpAnchoredScaling_LinkClicked;
            // 
            // _dualResponseAnchoringGroupBox
            // 
            _dualResponseAnchoringGroupBox.AutoSize = true;
            _dualResponseAnchoringGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _dualResponseAnchoringGroupBox.Controls.Add(_dualResponseAnchoringSettingsButton);
            _dualResponseAnchoringGroupBox.Controls.Add(_useDualResponseAnchoringCheckBox);
            _dualResponseAnchoringGroupBox.Dock = DockStyle.Fill;
            _dualResponseAnchoringGroupBox.Location = new System.Drawing.Point(3, 407);
            _dualResponseAnchoringGroupBox.Name = "_dualResponseAnchoringGroupBox";
            _dualResponseAnchoringGroupBox.Size = new System.Drawing.Size(374, 78);
            _dualResponseAnchoringGroupBox.TabIndex = 3;
            _dualResponseAnchoringGroupBox.TabStop = false;
            _dualResponseAnchoringGroupBox.Text = "Anchored Scaling (Dual-Response Indirect Method)";
            // 
            // _dualResponseAnchoringSettingsButton
            // 
            _dualResponseAnchoringSettingsButton.Location = new System.Drawing.Point(185, 19);
            _dualResponseAnchoringSettingsButton.Name = "_dualResponseAnchoringSettingsButton";
            _dualResponseAnchoringSettingsButton.Size = new System.Drawing.Size(75, 23);
            _dualResponseAnchoringSettingsButton.TabIndex = 13;
            _dualResponseAnchoringSettingsButton.Text = "Settings...";
            _dualResponseAnchoringSettingsButton.UseVisualStyleBackColor = true;
            _dualResponseAnchoringSettingsButton.Click += cmdIndirectSettings_Click;
            // 
            // _useDualResponseAnchoringCheckBox
            // 
            _useDualResponseAnchoringCheckBox.Location = new System.Drawing.Point(13, 23);
            _useDualResponseAnchoringCheckBox.Margin = new Padding(10, 3, 3, 3);
            _useDualResponseAnchoringCheckBox.Name = "_useDualResponseAnchoringCheckBox";
            _useDualResponseAnchoringCheckBox.Size = new System.Drawing.Size(208, 20);
            _useDualResponseAnchoringCheckBox.TabIndex = 12;
            _useDualResponseAnchoringCheckBox.Text = "Add Dual-Response Question";
            _useDualResponseAnchoringCheckBox.UseVisualStyleBackColor = true;
            _useDualResponseAnchoringCheckBox.Click += chkUseIndirect_Click;
            // 
            // _designTabPage
            // 
            _designTabPage.Controls.Add(_designTableLayoutPanel);
            _designTabPage.Location = new System.Drawing.Point(4, 22);
            _designTabPage.Name = "_designTabPage";
            _designTabPage.Size = new System.Drawing.Size(760, 488);
            _designTabPage.TabIndex = 4;
            _designTabPage.Text = "Design";
            // 
            // _designTableLayoutPanel
            // 
            _designTableLayoutPanel.ColumnCount = 4;
            _designTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _designTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _designTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _designTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _designTableLayoutPanel.Controls.Add(cmdTestDesign, 1, 2);
            _designTableLayoutPanel.Controls.Add(cmdGenerateDesign, 0, 2);
            _designTableLayoutPanel.Controls.Add(_designSettingsGroupBox, 0, 0);
            _designTableLayoutPanel.Controls.Add(_importDesignGroupBox, 2, 1);
            _designTableLayoutPanel.Controls.Add(_designHelpGroupBox, 2, 0);
            _designTableLayoutPanel.Dock = DockStyle.Fill;
            _designTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            _designTableLayoutPanel.Name = "_designTableLayoutPanel";
            _designTableLayoutPanel.RowCount = 3;
            _designTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _designTableLayoutPanel.RowStyles.Add(new RowStyle());
            _designTableLayoutPanel.RowStyles.Add(new RowStyle());
            _designTableLayoutPanel.Size = new System.Drawing.Size(760, 488);
            _designTableLayoutPanel.TabIndex = 5;
            // 
            // cmdTestDesign
            // 
            cmdTestDesign.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            cmdTestDesign.Location = new System.Drawing.Point(122, 460);
            cmdTestDesign.Name = "cmdTestDesign";
            cmdTestDesign.Size = new System.Drawing.Size(113, 25);
            cmdTestDesign.TabIndex = 1;
            cmdTestDesign.Text = "Test Design...";
            cmdTestDesign.UseVisualStyleBackColor = true;
            cmdTestDesign.Click += cmdTestDesign_Click;
            // 
            // cmdGenerateDesign
            // 
            cmdGenerateDesign.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            cmdGenerateDesign.Location = new System.Drawing.Point(3, 460);
            cmdGenerateDesign.Name = "cmdGenerateDesign";
            cmdGenerateDesign.Size = new System.Drawing.Size(113, 25);
            cmdGenerateDesign.TabIndex = 0;
            cmdGenerateDesign.Text = "Generate Design...";
            cmdGenerateDesign.UseVisualStyleBackColor = true;
            cmdGenerateDesign.Click += GenerateDesignButton_Click;
            // 
            // _skipLogicTabPage
            // 
            _skipLogicTabPage.Controls.Add(_skipLogicLabel);
            _skipLogicTabPage.Location = new System.Drawing.Point(4, 22);
            _skipLogicTabPage.Name = "_skipLogicTabPage";
            _skipLogicTabPage.Size = new System.Drawing.Size(760, 488);
            _skipLogicTabPage.TabIndex = 5;
            _skipLogicTabPage.Text = "Skip Logic";
            // 
            // _noteLabel
            // 
            _noteLabel.Dock = DockStyle.Fill;
            _noteLabel.Location = new System.Drawing.Point(193, 520);
            _noteLabel.Name = "_noteLabel";
            _noteLabel.Size = new System.Drawing.Size(279, 31);
            _noteLabel.TabIndex = 3;
            _noteLabel.Text = "Note: All MaxDiff questions in this exercise use this format.";
            _noteLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
            _mainTableLayoutPanel.Controls.Add(_advancedButton, 1, 1);
            _mainTableLayoutPanel.Controls.Add(_okButton, 4, 1);
            _mainTableLayoutPanel.Controls.Add(_noteLabel, 2, 1);
            _mainTableLayoutPanel.Controls.Add(_previewButton, 3, 1);
            _mainTableLayoutPanel.Dock = DockStyle.Fill;
            _mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
            _mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            _mainTableLayoutPanel.RowCount = 2;
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            _mainTableLayoutPanel.Size = new System.Drawing.Size(774, 551);
            _mainTableLayoutPanel.TabIndex = 0;
            // 
            // MaxDiffExerciseForm
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            BackColor = System.Drawing.SystemColors.Control;
            ClientSize = new System.Drawing.Size(784, 561);
            ControlBox = false;
            Controls.Add(_mainTableLayoutPanel);
            MinimumSize = new System.Drawing.Size(800, 600);
            Name = "MaxDiffExerciseForm";
            Padding = new Padding(5);
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Show;
            StartPosition = FormStartPosition.CenterParent;
            Text = "MaxDiff Exercise Settings";
            Load += MaxDiffExerciseForm_Load;
            HelpRequested += MaxDiffExerciseForm_HelpRequested;
            _itemFormatGroupBox.ResumeLayout(false);
            _itemFormatGroupBox.PerformLayout();
            _questionColorsGroupBox.ResumeLayout(false);
            _questionColorsGroupBox.PerformLayout();
            _questionFormatGroupBox.ResumeLayout(false);
            _questionFormatGroupBox.PerformLayout();
            _questionFormatTableLayoutPanel.ResumeLayout(false);
            _questionFormatTableLayoutPanel.PerformLayout();
            _questionStyleGroupBox.ResumeLayout(false);
            _questionStyleGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_0).EndInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_7).EndInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_6).EndInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_5).EndInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_4).EndInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_3).EndInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_2).EndInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_1).EndInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestOnlyStyle_2).EndInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestOnlyStyle_1).EndInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestOnlyStyle_0).EndInit();
            _designHelpGroupBox.ResumeLayout(false);
            panelDynamicDefaultHelpPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)picDynamicDefaultHelpCapiWarning).EndInit();
            ((System.ComponentModel.ISupportInitialize)picDynamicDefaultHelpHostingWarning).EndInit();
            _importDesignGroupBox.ResumeLayout(false);
            _designSettingsGroupBox.ResumeLayout(false);
            predefinedOrConstructedMultiPanel.ResumeLayout(false);
            predefinedPanel.ResumeLayout(false);
            predefinedPanel.PerformLayout();
            predefinedAdvancedPanel.ResumeLayout(false);
            predefinedAdvancedPanel.PerformLayout();
            constructedPanel.ResumeLayout(false);
            constructedMultiPanel.ResumeLayout(false);
            pregeneratedPanel.ResumeLayout(false);
            pregeneratedPanel.PerformLayout();
            pregeneratedAdvancedPanel.ResumeLayout(false);
            pregeneratedAdvancedPanel.PerformLayout();
            onTheFlyPanel.ResumeLayout(false);
            onTheFlyPanel.PerformLayout();
            onTheFlyAdvancedPanel.ResumeLayout(false);
            onTheFlyAdvancedPanel.PerformLayout();
            _tabControl.ResumeLayout(false);
            _questionTextTabPage.ResumeLayout(false);
            _questionTextTableLayoutPanel.ResumeLayout(false);
            _labelTextTabPage.ResumeLayout(false);
            _labelTextTableLayoutPanel.ResumeLayout(false);
            _itemsTabPage.ResumeLayout(false);
            _itemsTableLayoutPanel.ResumeLayout(false);
            _formatTabPage.ResumeLayout(false);
            _formatTabPage.PerformLayout();
            _formatTableLayoutPanel.ResumeLayout(false);
            _formatTableLayoutPanel.PerformLayout();
            _directBinaryAnchoringGroupBox.ResumeLayout(false);
            _directBinaryAnchoringGroupBox.PerformLayout();
            _directBinaryAnchoringTableLayoutPanel.ResumeLayout(false);
            _directBinaryAnchoringTableLayoutPanel.PerformLayout();
            _dualResponseAnchoringGroupBox.ResumeLayout(false);
            _designTabPage.ResumeLayout(false);
            _designTableLayoutPanel.ResumeLayout(false);
            _designTableLayoutPanel.PerformLayout();
            _skipLogicTabPage.ResumeLayout(false);
            _mainTableLayoutPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
