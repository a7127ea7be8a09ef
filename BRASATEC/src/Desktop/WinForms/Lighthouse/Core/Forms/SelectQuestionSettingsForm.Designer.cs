using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    [SuppressMessage("ReSharper", "ArrangeObjectCreationWhenTypeEvident")]
    [SuppressMessage("ReSharper", "ConvertPropertyToExpressionBody")]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [SuppressMessage("ReSharper", "RedundantNameQualifier")]
    [SuppressMessage("ReSharper", "SuggestVarOrType_BuiltInTypes")]
    [SuppressMessage("ReSharper", "SuggestVarOrType_Elsewhere")]
    [SuppressMessage("ReSharper", "SuggestVarOrType_SimpleTypes")]
    [SuppressMessage("ReSharper", "UseObjectOrCollectionInitializer")]
    [SuppressMessage("ReSharper", "UseStringInterpolation")]
    partial class SelectQuestionSettingsForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button _advancedButton;
        private System.Windows.Forms.Button _previewButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _renameButton;
        private Controls.FormattedTextEditorControl _footerFormattedTextEditorControl;
        private Controls.FormattedTextEditorControl _questionFormattedTextEditorControl;
        private Controls.FormattedTextEditorControl _header2FormattedTextEditorControl;
        private Controls.FormattedTextEditorControl _header1FormattedTextEditorControl;
        private Controls.MiniFormattedTextEditorControl _optionFormatMiniFormattedTextEditorControl;
        private System.Windows.Forms.GroupBox _optionFormatGroupBox;
        private Controls.QuestionListUserControl _responseOptionsQuestionListUserControl;
        private System.Windows.Forms.CheckBox _randomizeResponseOptionsCheckBox;
        private System.Windows.Forms.Label _noteExclusiveRespSpecifyNotRandLabel;
        private System.Windows.Forms.Label _randomizationHelpLabel;
        private System.Windows.Forms.GroupBox _randomizationGroupBox;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox _questionWidthNumericTextBox;
        private System.Windows.Forms.GroupBox _questionWidthGroupBox;
        private System.Windows.Forms.CheckBox _singleDropdownRequiredCheckBox;
        private System.Windows.Forms.TextBox _singleDropdownResponseCountTextBox;
        private System.Windows.Forms.Label _singleDropdownDefaultTextLabel;
        private System.Windows.Forms.Label _singleDropdownResponseCountLabel;
        private System.Windows.Forms.GroupBox _singleDropdownSettingsGroupBox;
        private Controls.ScriptTextBox _maximumChecksScriptTextBox;
        private Controls.ScriptTextBox _minimumChecksScriptTextBox;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox _multiResponseColumnCountNumericTextBox;
        private System.Windows.Forms.TextBox _multiResponseCountTextBox;
        private System.Windows.Forms.Label _multiResponseColumnCountLabel;
        private System.Windows.Forms.Label _multiResponseCountLabel;
        private System.Windows.Forms.GroupBox _multiSelectSettingsGroupBox;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox _singleResponseColumnCountNumericTextBox;
        private System.Windows.Forms.TextBox _singleResponseCountTextBox;
        private System.Windows.Forms.Label _singleResponseColumnCountLabel;
        private System.Windows.Forms.Label _singleResponseCountLabel;
        private System.Windows.Forms.GroupBox _singleResponseSettingsGroupBox;
        private System.Windows.Forms.RadioButton _singleDropdownRadioButton;
        private System.Windows.Forms.RadioButton _multiSelectRadioButton;
        private System.Windows.Forms.RadioButton _singleResponseRadioButton;
        private System.Windows.Forms.GroupBox _formatGroupBox;
        private Controls.SkipEditorView _skipEditorView;
        private System.Windows.Forms.TabPage _questionTextTabPage;
        private System.Windows.Forms.TabPage _responseOptionsTabPage;
        private System.Windows.Forms.TabPage _settingsTabPage;
        private System.Windows.Forms.TabPage _skipLogicTabPage;
        private System.Windows.Forms.TabControl _tabControl;
        private System.Windows.Forms.CheckBox _requireSingleResponseCheckBox;
        private System.Windows.Forms.Label _questionWidthLabel;
        private System.Windows.Forms.RadioButton _checkRangeCheckBox;
        private System.Windows.Forms.RadioButton _allowAnyNumberCheckBox;
        private System.Windows.Forms.Label _maximumChecksLabel;
        private System.Windows.Forms.Label _minimumChecksLabel;
        private ActiproSoftware.SyntaxEditor.SyntaxEditor _singleDropdownDefaultTextSyntaxEditor;
        private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _questionTextTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _responseOptionsTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _responseOptionTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _settingsTableLayoutPanel;
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent()
        {
            ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
            this._advancedButton = new System.Windows.Forms.Button();
            this._previewButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._okButton = new System.Windows.Forms.Button();
            this._renameButton = new System.Windows.Forms.Button();
            this._responseOptionsQuestionListUserControl = new Controls.QuestionListUserControl();
            this._randomizationGroupBox = new System.Windows.Forms.GroupBox();
            this._responseOptionTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._noteExclusiveRespSpecifyNotRandLabel = new System.Windows.Forms.Label();
            this._randomizeResponseOptionsCheckBox = new System.Windows.Forms.CheckBox();
            this._randomizationHelpLabel = new System.Windows.Forms.Label();
            this._optionFormatGroupBox = new System.Windows.Forms.GroupBox();
            this._optionFormatMiniFormattedTextEditorControl = new Controls.MiniFormattedTextEditorControl();
            this._formatGroupBox = new System.Windows.Forms.GroupBox();
            this._singleDropdownRadioButton = new System.Windows.Forms.RadioButton();
            this._multiSelectRadioButton = new System.Windows.Forms.RadioButton();
            this._singleResponseRadioButton = new System.Windows.Forms.RadioButton();
            this._questionWidthGroupBox = new System.Windows.Forms.GroupBox();
            this._questionWidthNumericTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this._questionWidthLabel = new System.Windows.Forms.Label();
            this._singleDropdownSettingsGroupBox = new System.Windows.Forms.GroupBox();
            this._singleDropdownDefaultTextSyntaxEditor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this._singleDropdownRequiredCheckBox = new System.Windows.Forms.CheckBox();
            this._singleDropdownResponseCountTextBox = new System.Windows.Forms.TextBox();
            this._singleDropdownDefaultTextLabel = new System.Windows.Forms.Label();
            this._singleDropdownResponseCountLabel = new System.Windows.Forms.Label();
            this._singleResponseSettingsGroupBox = new System.Windows.Forms.GroupBox();
            this._singleResponseColumnCountNumericTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this._singleResponseCountTextBox = new System.Windows.Forms.TextBox();
            this._requireSingleResponseCheckBox = new System.Windows.Forms.CheckBox();
            this._singleResponseColumnCountLabel = new System.Windows.Forms.Label();
            this._singleResponseCountLabel = new System.Windows.Forms.Label();
            this._multiSelectSettingsGroupBox = new System.Windows.Forms.GroupBox();
            this._maximumChecksScriptTextBox = new Controls.ScriptTextBox();
            this._minimumChecksScriptTextBox = new Controls.ScriptTextBox();
            this._multiResponseColumnCountNumericTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this._checkRangeCheckBox = new System.Windows.Forms.RadioButton();
            this._allowAnyNumberCheckBox = new System.Windows.Forms.RadioButton();
            this._multiResponseCountTextBox = new System.Windows.Forms.TextBox();
            this._maximumChecksLabel = new System.Windows.Forms.Label();
            this._minimumChecksLabel = new System.Windows.Forms.Label();
            this._multiResponseColumnCountLabel = new System.Windows.Forms.Label();
            this._multiResponseCountLabel = new System.Windows.Forms.Label();
            this._tabControl = new System.Windows.Forms.TabControl();
            this._questionTextTabPage = new System.Windows.Forms.TabPage();
            this._questionTextTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._header1FormattedTextEditorControl = new Controls.FormattedTextEditorControl();
            this._footerFormattedTextEditorControl = new Controls.FormattedTextEditorControl();
            this._header2FormattedTextEditorControl = new Controls.FormattedTextEditorControl();
            this._questionFormattedTextEditorControl = new Controls.FormattedTextEditorControl();
            this._responseOptionsTabPage = new System.Windows.Forms.TabPage();
            this._responseOptionsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._settingsTabPage = new System.Windows.Forms.TabPage();
            this._settingsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._skipLogicTabPage = new System.Windows.Forms.TabPage();
            this._skipEditorView = new Controls.SkipEditorView();
            this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._randomizationGroupBox.SuspendLayout();
            this._responseOptionTableLayoutPanel.SuspendLayout();
            this._optionFormatGroupBox.SuspendLayout();
            this._formatGroupBox.SuspendLayout();
            this._questionWidthGroupBox.SuspendLayout();
            this._singleDropdownSettingsGroupBox.SuspendLayout();
            this._singleResponseSettingsGroupBox.SuspendLayout();
            this._multiSelectSettingsGroupBox.SuspendLayout();
            this._tabControl.SuspendLayout();
            this._questionTextTabPage.SuspendLayout();
            this._questionTextTableLayoutPanel.SuspendLayout();
            this._responseOptionsTabPage.SuspendLayout();
            this._responseOptionsTableLayoutPanel.SuspendLayout();
            this._settingsTabPage.SuspendLayout();
            this._settingsTableLayoutPanel.SuspendLayout();
            this._skipLogicTabPage.SuspendLayout();
            this._mainTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _advancedButton
            // 
            this._advancedButton.Location = new System.Drawing.Point(98, 523);
            this._advancedButton.Name = "_advancedButton";
            this._advancedButton.Size = new System.Drawing.Size(89, 25);
            this._advancedButton.TabIndex = 2;
            this._advancedButton.Text = "&Advanced...";
            this._advancedButton.UseVisualStyleBackColor = true;
            this._advancedButton.Click += new System.EventHandler(this.AdvancedButton_Click);
            // 
            // _previewButton
            // 
            this._previewButton.Location = new System.Drawing.Point(478, 523);
            this._previewButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this._previewButton.Name = "_previewButton";
            this._previewButton.Size = new System.Drawing.Size(89, 25);
            this._previewButton.TabIndex = 3;
            this._previewButton.Text = "&Preview...";
            this._previewButton.UseVisualStyleBackColor = true;
            this._previewButton.Click += new System.EventHandler(this.PreviewButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(675, 523);
            this._cancelButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(89, 25);
            this._cancelButton.TabIndex = 5;
            this._cancelButton.Text = "&Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // _okButton
            // 
            this._okButton.Location = new System.Drawing.Point(580, 523);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(89, 25);
            this._okButton.TabIndex = 4;
            this._okButton.Text = "&OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // _renameButton
            // 
            this._renameButton.Location = new System.Drawing.Point(3, 523);
            this._renameButton.Name = "_renameButton";
            this._renameButton.Size = new System.Drawing.Size(89, 25);
            this._renameButton.TabIndex = 1;
            this._renameButton.Text = "&Rename...";
            this._renameButton.UseVisualStyleBackColor = true;
            this._renameButton.Click += new System.EventHandler(this.RenameButton_Click);
            // 
            // _responseOptionsQuestionListUserControl
            // 
            this._responseOptionsQuestionListUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._responseOptionsQuestionListUserControl.Location = new System.Drawing.Point(3, 3);
            this._responseOptionsQuestionListUserControl.Name = "_responseOptionsQuestionListUserControl";
            this._responseOptionsTableLayoutPanel.SetRowSpan(this._responseOptionsQuestionListUserControl, 4);
            this._responseOptionsQuestionListUserControl.Size = new System.Drawing.Size(1, 68);
            this._responseOptionsQuestionListUserControl.TabIndex = 0;
            this._responseOptionsQuestionListUserControl.ListChanged += new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.QuestionListUserControl.ListChangedHandler(this.ResponseOptionsQuestionListUserControl_ListChange);
            // 
            // _randomizationGroupBox
            // 
            this._randomizationGroupBox.Controls.Add(this._responseOptionTableLayoutPanel);
            this._randomizationGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._randomizationGroupBox.Location = new System.Drawing.Point(-111, 150);
            this._randomizationGroupBox.Name = "_randomizationGroupBox";
            this._randomizationGroupBox.Padding = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this._randomizationGroupBox.Size = new System.Drawing.Size(300, 150);
            this._randomizationGroupBox.TabIndex = 2;
            this._randomizationGroupBox.TabStop = false;
            this._randomizationGroupBox.Text = "Response Option Randomization (This Question Only)";
            // 
            // _responseOptionTableLayoutPanel
            // 
            this._responseOptionTableLayoutPanel.ColumnCount = 1;
            this._responseOptionTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._responseOptionTableLayoutPanel.Controls.Add(this._noteExclusiveRespSpecifyNotRandLabel, 0, 2);
            this._responseOptionTableLayoutPanel.Controls.Add(this._randomizeResponseOptionsCheckBox, 0, 1);
            this._responseOptionTableLayoutPanel.Controls.Add(this._randomizationHelpLabel, 0, 0);
            this._responseOptionTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._responseOptionTableLayoutPanel.Location = new System.Drawing.Point(10, 16);
            this._responseOptionTableLayoutPanel.Name = "_responseOptionTableLayoutPanel";
            this._responseOptionTableLayoutPanel.RowCount = 3;
            this._responseOptionTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._responseOptionTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._responseOptionTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._responseOptionTableLayoutPanel.Size = new System.Drawing.Size(287, 131);
            this._responseOptionTableLayoutPanel.TabIndex = 0;
            // 
            // _noteExclusiveRespSpecifyNotRandLabel
            // 
            this._noteExclusiveRespSpecifyNotRandLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._noteExclusiveRespSpecifyNotRandLabel.Location = new System.Drawing.Point(3, 62);
            this._noteExclusiveRespSpecifyNotRandLabel.Name = "_noteExclusiveRespSpecifyNotRandLabel";
            this._noteExclusiveRespSpecifyNotRandLabel.Size = new System.Drawing.Size(281, 69);
            this._noteExclusiveRespSpecifyNotRandLabel.TabIndex = 1;
            this._noteExclusiveRespSpecifyNotRandLabel.Text = "NOTE: \"Respondent Specify\" and \"Exclusive\" response options at the bottom of the " +
    "list will not be randomized.";
            // 
            // _randomizeResponseOptionsCheckBox
            // 
            this._randomizeResponseOptionsCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._randomizeResponseOptionsCheckBox.Location = new System.Drawing.Point(3, 42);
            this._randomizeResponseOptionsCheckBox.Name = "_randomizeResponseOptionsCheckBox";
            this._randomizeResponseOptionsCheckBox.Size = new System.Drawing.Size(281, 17);
            this._randomizeResponseOptionsCheckBox.TabIndex = 0;
            this._randomizeResponseOptionsCheckBox.Text = "Randomize Response Options";
            this._randomizeResponseOptionsCheckBox.UseVisualStyleBackColor = true;
            // 
            // _randomizationHelpLabel
            // 
            this._randomizationHelpLabel.AutoSize = true;
            this._randomizationHelpLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._randomizationHelpLabel.Location = new System.Drawing.Point(3, 0);
            this._randomizationHelpLabel.Name = "_randomizationHelpLabel";
            this._randomizationHelpLabel.Size = new System.Drawing.Size(281, 39);
            this._randomizationHelpLabel.TabIndex = 0;
            this._randomizationHelpLabel.Text = "Randomization does not apply to constructed lists. To randomize a constructed lis" +
    "t, include a Randomize( ) function in the constructed list instructions.";
            // 
            // _optionFormatGroupBox
            // 
            this._optionFormatGroupBox.Controls.Add(this._optionFormatMiniFormattedTextEditorControl);
            this._optionFormatGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._optionFormatGroupBox.Location = new System.Drawing.Point(-111, 84);
            this._optionFormatGroupBox.Name = "_optionFormatGroupBox";
            this._optionFormatGroupBox.Size = new System.Drawing.Size(300, 60);
            this._optionFormatGroupBox.TabIndex = 1;
            this._optionFormatGroupBox.TabStop = false;
            this._optionFormatGroupBox.Text = "Response Option Format";
            // 
            // _optionFormatMiniFormattedTextEditorControl
            // 
            this._optionFormatMiniFormattedTextEditorControl.AutoSize = true;
            this._optionFormatMiniFormattedTextEditorControl.Location = new System.Drawing.Point(13, 19);
            this._optionFormatMiniFormattedTextEditorControl.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this._optionFormatMiniFormattedTextEditorControl.Name = "_optionFormatMiniFormattedTextEditorControl";
            this._optionFormatMiniFormattedTextEditorControl.ShowLabel = false;
            this._optionFormatMiniFormattedTextEditorControl.Size = new System.Drawing.Size(33, 33);
            this._optionFormatMiniFormattedTextEditorControl.TabIndex = 0;
            // 
            // _formatGroupBox
            // 
            this._formatGroupBox.AutoSize = true;
            this._formatGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._formatGroupBox.Controls.Add(this._singleDropdownRadioButton);
            this._formatGroupBox.Controls.Add(this._multiSelectRadioButton);
            this._formatGroupBox.Controls.Add(this._singleResponseRadioButton);
            this._formatGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._formatGroupBox.Location = new System.Drawing.Point(3, 3);
            this._formatGroupBox.Name = "_formatGroupBox";
            this._formatGroupBox.Size = new System.Drawing.Size(186, 101);
            this._formatGroupBox.TabIndex = 0;
            this._formatGroupBox.TabStop = false;
            this._formatGroupBox.Text = "Select Format";
            // 
            // _singleDropdownRadioButton
            // 
            this._singleDropdownRadioButton.AutoSize = true;
            this._singleDropdownRadioButton.Location = new System.Drawing.Point(13, 65);
            this._singleDropdownRadioButton.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this._singleDropdownRadioButton.Name = "_singleDropdownRadioButton";
            this._singleDropdownRadioButton.Size = new System.Drawing.Size(156, 17);
            this._singleDropdownRadioButton.TabIndex = 2;
            this._singleDropdownRadioButton.TabStop = true;
            this._singleDropdownRadioButton.Text = "Dropdown (single response)";
            this._singleDropdownRadioButton.UseVisualStyleBackColor = true;
            this._singleDropdownRadioButton.CheckedChanged += new System.EventHandler(this.SingleDropdownRadioButton_CheckedChanged);
            // 
            // _multiSelectRadioButton
            // 
            this._multiSelectRadioButton.AutoSize = true;
            this._multiSelectRadioButton.Location = new System.Drawing.Point(13, 42);
            this._multiSelectRadioButton.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this._multiSelectRadioButton.Name = "_multiSelectRadioButton";
            this._multiSelectRadioButton.Size = new System.Drawing.Size(167, 17);
            this._multiSelectRadioButton.TabIndex = 1;
            this._multiSelectRadioButton.TabStop = true;
            this._multiSelectRadioButton.Text = "Check Box (multiple response)";
            this._multiSelectRadioButton.UseVisualStyleBackColor = true;
            this._multiSelectRadioButton.CheckedChanged += new System.EventHandler(this.MultiSelectRadioButton_CheckedChanged);
            // 
            // _singleResponseRadioButton
            // 
            this._singleResponseRadioButton.AutoSize = true;
            this._singleResponseRadioButton.Location = new System.Drawing.Point(13, 19);
            this._singleResponseRadioButton.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this._singleResponseRadioButton.Name = "_singleResponseRadioButton";
            this._singleResponseRadioButton.Size = new System.Drawing.Size(169, 17);
            this._singleResponseRadioButton.TabIndex = 0;
            this._singleResponseRadioButton.TabStop = true;
            this._singleResponseRadioButton.Text = "Radio Button (single response)";
            this._singleResponseRadioButton.UseVisualStyleBackColor = true;
            this._singleResponseRadioButton.CheckedChanged += new System.EventHandler(this.SingleResponseRadioButton_CheckedChanged);
            // 
            // _questionWidthGroupBox
            // 
            this._questionWidthGroupBox.AutoSize = true;
            this._questionWidthGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._questionWidthGroupBox.Controls.Add(this._questionWidthNumericTextBox);
            this._questionWidthGroupBox.Controls.Add(this._questionWidthLabel);
            this._questionWidthGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._questionWidthGroupBox.Location = new System.Drawing.Point(3, 553);
            this._questionWidthGroupBox.Name = "_questionWidthGroupBox";
            this._questionWidthGroupBox.Size = new System.Drawing.Size(186, 58);
            this._questionWidthGroupBox.TabIndex = 4;
            this._questionWidthGroupBox.TabStop = false;
            this._questionWidthGroupBox.Text = "Question Width";
            // 
            // _questionWidthNumericTextBox
            // 
            this._questionWidthNumericTextBox.Location = new System.Drawing.Point(134, 19);
            this._questionWidthNumericTextBox.MaxLength = 4;
            this._questionWidthNumericTextBox.Name = "_questionWidthNumericTextBox";
            this._questionWidthNumericTextBox.Size = new System.Drawing.Size(40, 20);
            this._questionWidthNumericTextBox.TabIndex = 1;
            this._questionWidthNumericTextBox.Text = "0";
            this._questionWidthNumericTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _questionWidthLabel
            // 
            this._questionWidthLabel.AutoSize = true;
            this._questionWidthLabel.Location = new System.Drawing.Point(13, 22);
            this._questionWidthLabel.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            this._questionWidthLabel.Name = "_questionWidthLabel";
            this._questionWidthLabel.Size = new System.Drawing.Size(115, 13);
            this._questionWidthLabel.TabIndex = 0;
            this._questionWidthLabel.Text = "Question Width (pixels)";
            // 
            // _singleDropdownSettingsGroupBox
            // 
            this._singleDropdownSettingsGroupBox.AutoSize = true;
            this._singleDropdownSettingsGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._singleDropdownSettingsGroupBox.Controls.Add(this._singleDropdownDefaultTextSyntaxEditor);
            this._singleDropdownSettingsGroupBox.Controls.Add(this._singleDropdownRequiredCheckBox);
            this._singleDropdownSettingsGroupBox.Controls.Add(this._singleDropdownResponseCountTextBox);
            this._singleDropdownSettingsGroupBox.Controls.Add(this._singleDropdownDefaultTextLabel);
            this._singleDropdownSettingsGroupBox.Controls.Add(this._singleDropdownResponseCountLabel);
            this._singleDropdownSettingsGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._singleDropdownSettingsGroupBox.Location = new System.Drawing.Point(3, 427);
            this._singleDropdownSettingsGroupBox.Name = "_singleDropdownSettingsGroupBox";
            this._singleDropdownSettingsGroupBox.Size = new System.Drawing.Size(186, 120);
            this._singleDropdownSettingsGroupBox.TabIndex = 3;
            this._singleDropdownSettingsGroupBox.TabStop = false;
            this._singleDropdownSettingsGroupBox.Text = "Dropdown Settings";
            // 
            // _singleDropdownDefaultTextSyntaxEditor
            // 
            this._singleDropdownDefaultTextSyntaxEditor.AcceptsTab = false;
            this._singleDropdownDefaultTextSyntaxEditor.BracketHighlightingInclusive = true;
            this._singleDropdownDefaultTextSyntaxEditor.BracketHighlightingVisible = true;
            document1.Multiline = false;
            this._singleDropdownDefaultTextSyntaxEditor.Document = document1;
            this._singleDropdownDefaultTextSyntaxEditor.HideSelection = true;
            this._singleDropdownDefaultTextSyntaxEditor.IndicatorMarginVisible = false;
            this._singleDropdownDefaultTextSyntaxEditor.Location = new System.Drawing.Point(240, 79);
            this._singleDropdownDefaultTextSyntaxEditor.Name = "_singleDropdownDefaultTextSyntaxEditor";
            this._singleDropdownDefaultTextSyntaxEditor.ScrollBarType = (ActiproSoftware.SyntaxEditor.ScrollBarType)6;
            this._singleDropdownDefaultTextSyntaxEditor.SelectionMarginWidth = 5;
            this._singleDropdownDefaultTextSyntaxEditor.Size = new System.Drawing.Size(313, 22);
            this._singleDropdownDefaultTextSyntaxEditor.SplitType = (ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType)0;
            this._singleDropdownDefaultTextSyntaxEditor.TabIndex = 4;
            // 
            // _singleDropdownRequiredCheckBox
            // 
            this._singleDropdownRequiredCheckBox.AutoSize = true;
            this._singleDropdownRequiredCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._singleDropdownRequiredCheckBox.Location = new System.Drawing.Point(141, 52);
            this._singleDropdownRequiredCheckBox.Name = "_singleDropdownRequiredCheckBox";
            this._singleDropdownRequiredCheckBox.Size = new System.Drawing.Size(114, 17);
            this._singleDropdownRequiredCheckBox.TabIndex = 2;
            this._singleDropdownRequiredCheckBox.Text = "Require Response";
            this._singleDropdownRequiredCheckBox.UseVisualStyleBackColor = true;
            // 
            // _singleDropdownResponseCountTextBox
            // 
            this._singleDropdownResponseCountTextBox.AcceptsReturn = true;
            this._singleDropdownResponseCountTextBox.Enabled = false;
            this._singleDropdownResponseCountTextBox.Location = new System.Drawing.Point(240, 20);
            this._singleDropdownResponseCountTextBox.MaxLength = 0;
            this._singleDropdownResponseCountTextBox.Name = "_singleDropdownResponseCountTextBox";
            this._singleDropdownResponseCountTextBox.Size = new System.Drawing.Size(40, 20);
            this._singleDropdownResponseCountTextBox.TabIndex = 1;
            // 
            // _singleDropdownDefaultTextLabel
            // 
            this._singleDropdownDefaultTextLabel.AutoSize = true;
            this._singleDropdownDefaultTextLabel.Location = new System.Drawing.Point(169, 83);
            this._singleDropdownDefaultTextLabel.Name = "_singleDropdownDefaultTextLabel";
            this._singleDropdownDefaultTextLabel.Size = new System.Drawing.Size(65, 13);
            this._singleDropdownDefaultTextLabel.TabIndex = 3;
            this._singleDropdownDefaultTextLabel.Text = "Default Text";
            // 
            // _singleDropdownResponseCountLabel
            // 
            this._singleDropdownResponseCountLabel.AutoSize = true;
            this._singleDropdownResponseCountLabel.Location = new System.Drawing.Point(88, 23);
            this._singleDropdownResponseCountLabel.Name = "_singleDropdownResponseCountLabel";
            this._singleDropdownResponseCountLabel.Size = new System.Drawing.Size(146, 13);
            this._singleDropdownResponseCountLabel.TabIndex = 0;
            this._singleDropdownResponseCountLabel.Text = "Number of Response Options";
            // 
            // _singleResponseSettingsGroupBox
            // 
            this._singleResponseSettingsGroupBox.AutoSize = true;
            this._singleResponseSettingsGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._singleResponseSettingsGroupBox.Controls.Add(this._singleResponseColumnCountNumericTextBox);
            this._singleResponseSettingsGroupBox.Controls.Add(this._singleResponseCountTextBox);
            this._singleResponseSettingsGroupBox.Controls.Add(this._requireSingleResponseCheckBox);
            this._singleResponseSettingsGroupBox.Controls.Add(this._singleResponseColumnCountLabel);
            this._singleResponseSettingsGroupBox.Controls.Add(this._singleResponseCountLabel);
            this._singleResponseSettingsGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._singleResponseSettingsGroupBox.Location = new System.Drawing.Point(3, 110);
            this._singleResponseSettingsGroupBox.Name = "_singleResponseSettingsGroupBox";
            this._singleResponseSettingsGroupBox.Size = new System.Drawing.Size(186, 115);
            this._singleResponseSettingsGroupBox.TabIndex = 1;
            this._singleResponseSettingsGroupBox.TabStop = false;
            this._singleResponseSettingsGroupBox.Text = "Radio Button Settings";
            // 
            // _singleResponseColumnCountNumericTextBox
            // 
            this._singleResponseColumnCountNumericTextBox.Location = new System.Drawing.Point(240, 46);
            this._singleResponseColumnCountNumericTextBox.MaxLength = 2;
            this._singleResponseColumnCountNumericTextBox.Name = "_singleResponseColumnCountNumericTextBox";
            this._singleResponseColumnCountNumericTextBox.Size = new System.Drawing.Size(40, 20);
            this._singleResponseColumnCountNumericTextBox.TabIndex = 3;
            this._singleResponseColumnCountNumericTextBox.Text = "0";
            this._singleResponseColumnCountNumericTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _singleResponseCountTextBox
            // 
            this._singleResponseCountTextBox.AcceptsReturn = true;
            this._singleResponseCountTextBox.Enabled = false;
            this._singleResponseCountTextBox.Location = new System.Drawing.Point(240, 20);
            this._singleResponseCountTextBox.MaxLength = 0;
            this._singleResponseCountTextBox.Name = "_singleResponseCountTextBox";
            this._singleResponseCountTextBox.Size = new System.Drawing.Size(40, 20);
            this._singleResponseCountTextBox.TabIndex = 1;
            // 
            // _requireSingleResponseCheckBox
            // 
            this._requireSingleResponseCheckBox.AutoSize = true;
            this._requireSingleResponseCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._requireSingleResponseCheckBox.Location = new System.Drawing.Point(141, 79);
            this._requireSingleResponseCheckBox.Name = "_requireSingleResponseCheckBox";
            this._requireSingleResponseCheckBox.Size = new System.Drawing.Size(114, 17);
            this._requireSingleResponseCheckBox.TabIndex = 4;
            this._requireSingleResponseCheckBox.Text = "Require Response";
            this._requireSingleResponseCheckBox.UseVisualStyleBackColor = true;
            // 
            // _singleResponseColumnCountLabel
            // 
            this._singleResponseColumnCountLabel.AutoSize = true;
            this._singleResponseColumnCountLabel.Location = new System.Drawing.Point(135, 49);
            this._singleResponseColumnCountLabel.Name = "_singleResponseColumnCountLabel";
            this._singleResponseColumnCountLabel.Size = new System.Drawing.Size(99, 13);
            this._singleResponseColumnCountLabel.TabIndex = 2;
            this._singleResponseColumnCountLabel.Text = "Number of Columns";
            // 
            // _singleResponseCountLabel
            // 
            this._singleResponseCountLabel.AutoSize = true;
            this._singleResponseCountLabel.Location = new System.Drawing.Point(88, 23);
            this._singleResponseCountLabel.Name = "_singleResponseCountLabel";
            this._singleResponseCountLabel.Size = new System.Drawing.Size(146, 13);
            this._singleResponseCountLabel.TabIndex = 0;
            this._singleResponseCountLabel.Text = "Number of Response Options";
            // 
            // _multiSelectSettingsGroupBox
            // 
            this._multiSelectSettingsGroupBox.AutoSize = true;
            this._multiSelectSettingsGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._multiSelectSettingsGroupBox.Controls.Add(this._maximumChecksScriptTextBox);
            this._multiSelectSettingsGroupBox.Controls.Add(this._minimumChecksScriptTextBox);
            this._multiSelectSettingsGroupBox.Controls.Add(this._multiResponseColumnCountNumericTextBox);
            this._multiSelectSettingsGroupBox.Controls.Add(this._checkRangeCheckBox);
            this._multiSelectSettingsGroupBox.Controls.Add(this._allowAnyNumberCheckBox);
            this._multiSelectSettingsGroupBox.Controls.Add(this._multiResponseCountTextBox);
            this._multiSelectSettingsGroupBox.Controls.Add(this._maximumChecksLabel);
            this._multiSelectSettingsGroupBox.Controls.Add(this._minimumChecksLabel);
            this._multiSelectSettingsGroupBox.Controls.Add(this._multiResponseColumnCountLabel);
            this._multiSelectSettingsGroupBox.Controls.Add(this._multiResponseCountLabel);
            this._multiSelectSettingsGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._multiSelectSettingsGroupBox.Location = new System.Drawing.Point(3, 231);
            this._multiSelectSettingsGroupBox.Name = "_multiSelectSettingsGroupBox";
            this._multiSelectSettingsGroupBox.Size = new System.Drawing.Size(186, 190);
            this._multiSelectSettingsGroupBox.TabIndex = 2;
            this._multiSelectSettingsGroupBox.TabStop = false;
            this._multiSelectSettingsGroupBox.Text = "Check Box Settings";
            // 
            // _maximumChecksScriptTextBox
            // 
            this._maximumChecksScriptTextBox.AllowDecimal = false;
            this._maximumChecksScriptTextBox.AllowEmpty = false;
            this._maximumChecksScriptTextBox.AllowNegative = true;
            this._maximumChecksScriptTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._maximumChecksScriptTextBox.HtmlToolbar = false;
            this._maximumChecksScriptTextBox.Location = new System.Drawing.Point(125, 152);
            this._maximumChecksScriptTextBox.Margin = new System.Windows.Forms.Padding(0);
            this._maximumChecksScriptTextBox.Name = "_maximumChecksScriptTextBox";
            this._maximumChecksScriptTextBox.Numeric = false;
            this._maximumChecksScriptTextBox.Size = new System.Drawing.Size(97, 22);
            this._maximumChecksScriptTextBox.TabIndex = 9;
            // 
            // _minimumChecksScriptTextBox
            // 
            this._minimumChecksScriptTextBox.AllowDecimal = false;
            this._minimumChecksScriptTextBox.AllowEmpty = false;
            this._minimumChecksScriptTextBox.AllowNegative = true;
            this._minimumChecksScriptTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._minimumChecksScriptTextBox.HtmlToolbar = false;
            this._minimumChecksScriptTextBox.Location = new System.Drawing.Point(125, 123);
            this._minimumChecksScriptTextBox.Margin = new System.Windows.Forms.Padding(0);
            this._minimumChecksScriptTextBox.Name = "_minimumChecksScriptTextBox";
            this._minimumChecksScriptTextBox.Numeric = false;
            this._minimumChecksScriptTextBox.Size = new System.Drawing.Size(97, 22);
            this._minimumChecksScriptTextBox.TabIndex = 7;
            // 
            // _multiResponseColumnCountNumericTextBox
            // 
            this._multiResponseColumnCountNumericTextBox.Location = new System.Drawing.Point(240, 46);
            this._multiResponseColumnCountNumericTextBox.MaxLength = 2;
            this._multiResponseColumnCountNumericTextBox.Name = "_multiResponseColumnCountNumericTextBox";
            this._multiResponseColumnCountNumericTextBox.Size = new System.Drawing.Size(40, 20);
            this._multiResponseColumnCountNumericTextBox.TabIndex = 3;
            this._multiResponseColumnCountNumericTextBox.Text = "0";
            this._multiResponseColumnCountNumericTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _checkRangeCheckBox
            // 
            this._checkRangeCheckBox.AutoSize = true;
            this._checkRangeCheckBox.Location = new System.Drawing.Point(13, 103);
            this._checkRangeCheckBox.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this._checkRangeCheckBox.Name = "_checkRangeCheckBox";
            this._checkRangeCheckBox.Size = new System.Drawing.Size(445, 17);
            this._checkRangeCheckBox.TabIndex = 5;
            this._checkRangeCheckBox.TabStop = true;
            this._checkRangeCheckBox.Text = "Force Respondent to check a certain number of check boxes (within the specified r" +
    "ange)";
            this._checkRangeCheckBox.UseVisualStyleBackColor = true;
            this._checkRangeCheckBox.CheckedChanged += new System.EventHandler(this.CheckRangeCheckBox_CheckedChanged);
            // 
            // _allowAnyNumberCheckBox
            // 
            this._allowAnyNumberCheckBox.AutoSize = true;
            this._allowAnyNumberCheckBox.Location = new System.Drawing.Point(13, 80);
            this._allowAnyNumberCheckBox.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this._allowAnyNumberCheckBox.Name = "_allowAnyNumberCheckBox";
            this._allowAnyNumberCheckBox.Size = new System.Drawing.Size(414, 17);
            this._allowAnyNumberCheckBox.TabIndex = 4;
            this._allowAnyNumberCheckBox.TabStop = true;
            this._allowAnyNumberCheckBox.Text = "Allow Respondents to check any number of check boxes (from none to all of them)";
            this._allowAnyNumberCheckBox.UseVisualStyleBackColor = true;
            this._allowAnyNumberCheckBox.CheckedChanged += new System.EventHandler(this.AllowAnyNumberCheckBox_CheckedChanged);
            // 
            // _multiResponseCountTextBox
            // 
            this._multiResponseCountTextBox.AcceptsReturn = true;
            this._multiResponseCountTextBox.Enabled = false;
            this._multiResponseCountTextBox.Location = new System.Drawing.Point(240, 20);
            this._multiResponseCountTextBox.MaxLength = 0;
            this._multiResponseCountTextBox.Name = "_multiResponseCountTextBox";
            this._multiResponseCountTextBox.Size = new System.Drawing.Size(40, 20);
            this._multiResponseCountTextBox.TabIndex = 1;
            // 
            // _maximumChecksLabel
            // 
            this._maximumChecksLabel.AutoSize = true;
            this._maximumChecksLabel.Location = new System.Drawing.Point(32, 156);
            this._maximumChecksLabel.Name = "_maximumChecksLabel";
            this._maximumChecksLabel.Size = new System.Drawing.Size(90, 13);
            this._maximumChecksLabel.TabIndex = 8;
            this._maximumChecksLabel.Text = "Maximum Checks";
            // 
            // _minimumChecksLabel
            // 
            this._minimumChecksLabel.AutoSize = true;
            this._minimumChecksLabel.Location = new System.Drawing.Point(35, 127);
            this._minimumChecksLabel.Name = "_minimumChecksLabel";
            this._minimumChecksLabel.Size = new System.Drawing.Size(87, 13);
            this._minimumChecksLabel.TabIndex = 6;
            this._minimumChecksLabel.Text = "Minimum Checks";
            // 
            // _multiResponseColumnCountLabel
            // 
            this._multiResponseColumnCountLabel.AutoSize = true;
            this._multiResponseColumnCountLabel.Location = new System.Drawing.Point(135, 49);
            this._multiResponseColumnCountLabel.Name = "_multiResponseColumnCountLabel";
            this._multiResponseColumnCountLabel.Size = new System.Drawing.Size(99, 13);
            this._multiResponseColumnCountLabel.TabIndex = 2;
            this._multiResponseColumnCountLabel.Text = "Number of Columns";
            // 
            // _multiResponseCountLabel
            // 
            this._multiResponseCountLabel.AutoSize = true;
            this._multiResponseCountLabel.Location = new System.Drawing.Point(88, 23);
            this._multiResponseCountLabel.Name = "_multiResponseCountLabel";
            this._multiResponseCountLabel.Size = new System.Drawing.Size(146, 13);
            this._multiResponseCountLabel.TabIndex = 0;
            this._multiResponseCountLabel.Text = "Number of Response Options";
            // 
            // _tabControl
            // 
            this._mainTableLayoutPanel.SetColumnSpan(this._tabControl, 6);
            this._tabControl.Controls.Add(this._questionTextTabPage);
            this._tabControl.Controls.Add(this._responseOptionsTabPage);
            this._tabControl.Controls.Add(this._settingsTabPage);
            this._tabControl.Controls.Add(this._skipLogicTabPage);
            this._tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tabControl.Location = new System.Drawing.Point(3, 3);
            this._tabControl.Name = "_tabControl";
            this._tabControl.SelectedIndex = 0;
            this._tabControl.Size = new System.Drawing.Size(768, 514);
            this._tabControl.TabIndex = 0;
            this._tabControl.SelectedIndexChanged += new System.EventHandler(this.TabControl_SelectedIndexChanged);
            // 
            // _questionTextTabPage
            // 
            this._questionTextTabPage.Controls.Add(this._questionTextTableLayoutPanel);
            this._questionTextTabPage.Location = new System.Drawing.Point(4, 22);
            this._questionTextTabPage.Name = "_questionTextTabPage";
            this._questionTextTabPage.Size = new System.Drawing.Size(760, 488);
            this._questionTextTabPage.TabIndex = 0;
            this._questionTextTabPage.Text = "Question Text";
            // 
            // _questionTextTableLayoutPanel
            // 
            this._questionTextTableLayoutPanel.ColumnCount = 1;
            this._questionTextTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._questionTextTableLayoutPanel.Controls.Add(this._header1FormattedTextEditorControl, 0, 0);
            this._questionTextTableLayoutPanel.Controls.Add(this._footerFormattedTextEditorControl, 0, 3);
            this._questionTextTableLayoutPanel.Controls.Add(this._header2FormattedTextEditorControl, 0, 1);
            this._questionTextTableLayoutPanel.Controls.Add(this._questionFormattedTextEditorControl, 0, 2);
            this._questionTextTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._questionTextTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._questionTextTableLayoutPanel.Name = "_questionTextTableLayoutPanel";
            this._questionTextTableLayoutPanel.RowCount = 4;
            this._questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this._questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this._questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this._questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this._questionTextTableLayoutPanel.Size = new System.Drawing.Size(760, 488);
            this._questionTextTableLayoutPanel.TabIndex = 0;
            // 
            // _header1FormattedTextEditorControl
            // 
            this._header1FormattedTextEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._header1FormattedTextEditorControl.Label = "Header 1";
            this._header1FormattedTextEditorControl.Location = new System.Drawing.Point(3, 3);
            this._header1FormattedTextEditorControl.Name = "_header1FormattedTextEditorControl";
            this._header1FormattedTextEditorControl.Size = new System.Drawing.Size(754, 116);
            this._header1FormattedTextEditorControl.TabIndex = 0;
            // 
            // _footerFormattedTextEditorControl
            // 
            this._footerFormattedTextEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._footerFormattedTextEditorControl.Label = "Footer";
            this._footerFormattedTextEditorControl.Location = new System.Drawing.Point(3, 369);
            this._footerFormattedTextEditorControl.Name = "_footerFormattedTextEditorControl";
            this._footerFormattedTextEditorControl.Size = new System.Drawing.Size(754, 116);
            this._footerFormattedTextEditorControl.TabIndex = 3;
            // 
            // _header2FormattedTextEditorControl
            // 
            this._header2FormattedTextEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._header2FormattedTextEditorControl.Label = "Header 2";
            this._header2FormattedTextEditorControl.Location = new System.Drawing.Point(3, 125);
            this._header2FormattedTextEditorControl.Name = "_header2FormattedTextEditorControl";
            this._header2FormattedTextEditorControl.Size = new System.Drawing.Size(754, 116);
            this._header2FormattedTextEditorControl.TabIndex = 1;
            // 
            // _questionFormattedTextEditorControl
            // 
            this._questionFormattedTextEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._questionFormattedTextEditorControl.Label = "Question";
            this._questionFormattedTextEditorControl.Location = new System.Drawing.Point(3, 247);
            this._questionFormattedTextEditorControl.Name = "_questionFormattedTextEditorControl";
            this._questionFormattedTextEditorControl.Size = new System.Drawing.Size(754, 116);
            this._questionFormattedTextEditorControl.TabIndex = 2;
            // 
            // _responseOptionsTabPage
            // 
            this._responseOptionsTabPage.Controls.Add(this._responseOptionsTableLayoutPanel);
            this._responseOptionsTabPage.Location = new System.Drawing.Point(4, 22);
            this._responseOptionsTabPage.Name = "_responseOptionsTabPage";
            this._responseOptionsTabPage.Size = new System.Drawing.Size(192, 74);
            this._responseOptionsTabPage.TabIndex = 1;
            this._responseOptionsTabPage.Text = "Response Options";
            // 
            // _responseOptionsTableLayoutPanel
            // 
            this._responseOptionsTableLayoutPanel.ColumnCount = 2;
            this._responseOptionsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._responseOptionsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._responseOptionsTableLayoutPanel.Controls.Add(this._randomizationGroupBox, 1, 2);
            this._responseOptionsTableLayoutPanel.Controls.Add(this._responseOptionsQuestionListUserControl, 0, 0);
            this._responseOptionsTableLayoutPanel.Controls.Add(this._optionFormatGroupBox, 1, 1);
            this._responseOptionsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._responseOptionsTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._responseOptionsTableLayoutPanel.Name = "_responseOptionsTableLayoutPanel";
            this._responseOptionsTableLayoutPanel.RowCount = 4;
            this._responseOptionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 81F));
            this._responseOptionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._responseOptionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._responseOptionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._responseOptionsTableLayoutPanel.Size = new System.Drawing.Size(192, 74);
            this._responseOptionsTableLayoutPanel.TabIndex = 0;
            // 
            // _settingsTabPage
            // 
            this._settingsTabPage.Controls.Add(this._settingsTableLayoutPanel);
            this._settingsTabPage.Location = new System.Drawing.Point(4, 22);
            this._settingsTabPage.Name = "_settingsTabPage";
            this._settingsTabPage.Size = new System.Drawing.Size(192, 74);
            this._settingsTabPage.TabIndex = 2;
            this._settingsTabPage.Text = "Settings";
            // 
            // _settingsTableLayoutPanel
            // 
            this._settingsTableLayoutPanel.AutoScroll = true;
            this._settingsTableLayoutPanel.ColumnCount = 1;
            this._settingsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._settingsTableLayoutPanel.Controls.Add(this._formatGroupBox, 0, 0);
            this._settingsTableLayoutPanel.Controls.Add(this._questionWidthGroupBox, 0, 4);
            this._settingsTableLayoutPanel.Controls.Add(this._multiSelectSettingsGroupBox, 0, 2);
            this._settingsTableLayoutPanel.Controls.Add(this._singleDropdownSettingsGroupBox, 0, 3);
            this._settingsTableLayoutPanel.Controls.Add(this._singleResponseSettingsGroupBox, 0, 1);
            this._settingsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._settingsTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._settingsTableLayoutPanel.Name = "_settingsTableLayoutPanel";
            this._settingsTableLayoutPanel.RowCount = 6;
            this._settingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._settingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._settingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._settingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._settingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._settingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._settingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._settingsTableLayoutPanel.Size = new System.Drawing.Size(192, 74);
            this._settingsTableLayoutPanel.TabIndex = 0;
            // 
            // _skipLogicTabPage
            // 
            this._skipLogicTabPage.Controls.Add(this._skipEditorView);
            this._skipLogicTabPage.Location = new System.Drawing.Point(4, 22);
            this._skipLogicTabPage.Name = "_skipLogicTabPage";
            this._skipLogicTabPage.Size = new System.Drawing.Size(192, 74);
            this._skipLogicTabPage.TabIndex = 3;
            this._skipLogicTabPage.Text = "Skip Logic";
            // 
            // _skipEditorView
            // 
            this._skipEditorView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._skipEditorView.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._skipEditorView.Location = new System.Drawing.Point(0, 0);
            this._skipEditorView.Name = "_skipEditorView";
            this._skipEditorView.Size = new System.Drawing.Size(192, 74);
            this._skipEditorView.TabIndex = 0;
            // 
            // _mainTableLayoutPanel
            // 
            this._mainTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this._mainTableLayoutPanel.ColumnCount = 6;
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.Controls.Add(this._renameButton, 0, 1);
            this._mainTableLayoutPanel.Controls.Add(this._tabControl, 0, 0);
            this._mainTableLayoutPanel.Controls.Add(this._cancelButton, 5, 1);
            this._mainTableLayoutPanel.Controls.Add(this._previewButton, 3, 1);
            this._mainTableLayoutPanel.Controls.Add(this._okButton, 4, 1);
            this._mainTableLayoutPanel.Controls.Add(this._advancedButton, 1, 1);
            this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.RowCount = 2;
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.Size = new System.Drawing.Size(774, 551);
            this._mainTableLayoutPanel.TabIndex = 0;
            // 
            // SelectQuestionSettingsForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.ControlBox = false;
            this.Controls.Add(this._mainTableLayoutPanel);
            this.MinimumSize = new System.Drawing.Size(850, 650);
            this.Name = "SelectQuestionSettingsForm";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Question";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.SelectQuestionSettingsForm_HelpRequested);
            this._randomizationGroupBox.ResumeLayout(false);
            this._responseOptionTableLayoutPanel.ResumeLayout(false);
            this._responseOptionTableLayoutPanel.PerformLayout();
            this._optionFormatGroupBox.ResumeLayout(false);
            this._optionFormatGroupBox.PerformLayout();
            this._formatGroupBox.ResumeLayout(false);
            this._formatGroupBox.PerformLayout();
            this._questionWidthGroupBox.ResumeLayout(false);
            this._questionWidthGroupBox.PerformLayout();
            this._singleDropdownSettingsGroupBox.ResumeLayout(false);
            this._singleDropdownSettingsGroupBox.PerformLayout();
            this._singleResponseSettingsGroupBox.ResumeLayout(false);
            this._singleResponseSettingsGroupBox.PerformLayout();
            this._multiSelectSettingsGroupBox.ResumeLayout(false);
            this._multiSelectSettingsGroupBox.PerformLayout();
            this._tabControl.ResumeLayout(false);
            this._questionTextTabPage.ResumeLayout(false);
            this._questionTextTableLayoutPanel.ResumeLayout(false);
            this._responseOptionsTabPage.ResumeLayout(false);
            this._responseOptionsTableLayoutPanel.ResumeLayout(false);
            this._settingsTabPage.ResumeLayout(false);
            this._settingsTableLayoutPanel.ResumeLayout(false);
            this._settingsTableLayoutPanel.PerformLayout();
            this._skipLogicTabPage.ResumeLayout(false);
            this._mainTableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
