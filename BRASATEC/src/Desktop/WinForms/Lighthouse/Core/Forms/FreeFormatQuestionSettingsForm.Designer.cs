using System.ComponentModel;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

#pragma warning disable 1591

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    public partial class FreeFormatQuestionSettingsForm : Form
    {
        private IContainer components;
        private Button _helpButton;
        private Button _editQuestionHtmlButton;
        private Button _addVariableButton;
        private Button _editVariablesButton;
        private Button _deleteVariablesButton;
        private Button _duplicateVariablesButton;
        private Button _moveVariablesDownButton;
        private Button _moveVariablesUpButton;
        private Button _advancedButton;
        private Button _previewButton;
        private Button _cancelButton;
        private Button _okButton;
        private Button _renameButton;
        private SyntaxEditor _questionHtmlSyntaxEditor;
        private Label _questionHtmlNoteLabel;
        private Label _variableNamesLabel;
        private SkipEditorView _skipEditorView;
        private TableLayoutPanel _mainTableLayoutPanel;
        private TableLayoutPanel _questionTextTableLayoutPanel;
        private TabPage _questionTextTabPage;
        private SplitContainer _variablesSplitContainer;
        private TabPage _variablesTabPage;
        private BRASATEC.Desktop.WinForms.Core.GroupBox _questionHtmlGroupBox;
        private TabPage _skipLogicTabPage;
        private TabControl _tabs;
        private ToolTip _toolTip;
        private TableLayoutPanel _questionHtmlTableLayoutPanel;
        private TableLayoutPanel _variablesTableLayoutPanel;
        private ListView _variablesListView;
        private ColumnHeader _variableNamesColumnHeader;
        private ColumnHeader _variableTypeColumnHeader;
        private FlowLayoutPanel _variablesFlowLayoutPanel;

        private FormattedTextEditorControl _header1FormattedTextEditorControl;
        private FormattedTextEditorControl _header2FormattedTextEditorControl;
        private FormattedTextEditorControl _footerFormattedTextEditorControl;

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
            this.components = new System.ComponentModel.Container();
            ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._helpButton = new System.Windows.Forms.Button();
            this._editQuestionHtmlButton = new System.Windows.Forms.Button();
            this._moveVariablesDownButton = new System.Windows.Forms.Button();
            this._moveVariablesUpButton = new System.Windows.Forms.Button();
            this._advancedButton = new System.Windows.Forms.Button();
            this._previewButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._okButton = new System.Windows.Forms.Button();
            this._renameButton = new System.Windows.Forms.Button();
            this._tabs = new System.Windows.Forms.TabControl();
            this._questionTextTabPage = new System.Windows.Forms.TabPage();
            this._questionTextTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._header1FormattedTextEditorControl = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl();
            this._footerFormattedTextEditorControl = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl();
            this._header2FormattedTextEditorControl = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl();
            this._variablesTabPage = new System.Windows.Forms.TabPage();
            this._variablesSplitContainer = new System.Windows.Forms.SplitContainer();
            this._variablesTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._variableNamesLabel = new System.Windows.Forms.Label();
            this._variablesListView = new System.Windows.Forms.ListView();
            this._variableNamesColumnHeader = new System.Windows.Forms.ColumnHeader();
            this._variableTypeColumnHeader = new System.Windows.Forms.ColumnHeader();
            this._variablesFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._addVariableButton = new System.Windows.Forms.Button();
            this._duplicateVariablesButton = new System.Windows.Forms.Button();
            this._editVariablesButton = new System.Windows.Forms.Button();
            this._deleteVariablesButton = new System.Windows.Forms.Button();
            this._questionHtmlGroupBox = new BRASATEC.Desktop.WinForms.Core.GroupBox();
            this._questionHtmlTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._questionHtmlNoteLabel = new System.Windows.Forms.Label();
            this._questionHtmlSyntaxEditor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this._skipLogicTabPage = new System.Windows.Forms.TabPage();
            this._skipEditorView = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.SkipEditorView();
            this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._tabs.SuspendLayout();
            this._questionTextTabPage.SuspendLayout();
            this._questionTextTableLayoutPanel.SuspendLayout();
            this._variablesTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._variablesSplitContainer)).BeginInit();
            this._variablesSplitContainer.Panel1.SuspendLayout();
            this._variablesSplitContainer.Panel2.SuspendLayout();
            this._variablesSplitContainer.SuspendLayout();
            this._variablesTableLayoutPanel.SuspendLayout();
            this._variablesFlowLayoutPanel.SuspendLayout();
            this._questionHtmlGroupBox.SuspendLayout();
            this._questionHtmlTableLayoutPanel.SuspendLayout();
            this._skipLogicTabPage.SuspendLayout();
            this._mainTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _helpButton
            // 
            this._helpButton.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_16;
            this._helpButton.Location = new System.Drawing.Point(3, 546);
            this._helpButton.Name = "_helpButton";
            this._helpButton.Size = new System.Drawing.Size(25, 25);
            this._helpButton.TabIndex = 1;
            this._toolTip.SetToolTip(this._helpButton, "Help");
            this._helpButton.UseVisualStyleBackColor = true;
            this._helpButton.Click += new System.EventHandler(this.HelpButton_Click);
            // 
            // _editQuestionHtmlButton
            // 
            this._editQuestionHtmlButton.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            this._editQuestionHtmlButton.Location = new System.Drawing.Point(718, 16);
            this._editQuestionHtmlButton.Name = "_editQuestionHtmlButton";
            this._editQuestionHtmlButton.Size = new System.Drawing.Size(33, 33);
            this._editQuestionHtmlButton.TabIndex = 8;
            this._toolTip.SetToolTip(this._editQuestionHtmlButton, "Edit Text");
            this._editQuestionHtmlButton.UseVisualStyleBackColor = true;
            this._editQuestionHtmlButton.Click += new System.EventHandler(this.EditQuestionHtml_Click);
            // 
            // _moveVariablesDownButton
            // 
            this._moveVariablesDownButton.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_down_24;
            this._moveVariablesDownButton.Location = new System.Drawing.Point(3, 173);
            this._moveVariablesDownButton.Name = "_moveVariablesDownButton";
            this._moveVariablesDownButton.Size = new System.Drawing.Size(33, 33);
            this._moveVariablesDownButton.TabIndex = 2;
            this._toolTip.SetToolTip(this._moveVariablesDownButton, "Change question order by moving highlighted question down.");
            this._moveVariablesDownButton.UseVisualStyleBackColor = true;
            this._moveVariablesDownButton.Click += new System.EventHandler(this.MoveVariablesDownButton_Click);
            // 
            // _moveVariablesUpButton
            // 
            this._moveVariablesUpButton.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_up_24;
            this._moveVariablesUpButton.Location = new System.Drawing.Point(3, 134);
            this._moveVariablesUpButton.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this._moveVariablesUpButton.Name = "_moveVariablesUpButton";
            this._moveVariablesUpButton.Size = new System.Drawing.Size(33, 33);
            this._moveVariablesUpButton.TabIndex = 1;
            this._toolTip.SetToolTip(this._moveVariablesUpButton, "Change question order by moving highlighted question up.");
            this._moveVariablesUpButton.UseVisualStyleBackColor = true;
            this._moveVariablesUpButton.Click += new System.EventHandler(this.MoveVariablesUpButton_Click);
            // 
            // _advancedButton
            // 
            this._advancedButton.Location = new System.Drawing.Point(136, 546);
            this._advancedButton.Name = "_advancedButton";
            this._advancedButton.Size = new System.Drawing.Size(89, 25);
            this._advancedButton.TabIndex = 3;
            this._advancedButton.Text = "&Advanced...";
            this._advancedButton.UseVisualStyleBackColor = true;
            this._advancedButton.Click += new System.EventHandler(this.AdvancedButton_Click);
            // 
            // _previewButton
            // 
            this._previewButton.Location = new System.Drawing.Point(478, 546);
            this._previewButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this._previewButton.Name = "_previewButton";
            this._previewButton.Size = new System.Drawing.Size(89, 25);
            this._previewButton.TabIndex = 4;
            this._previewButton.Text = "&Preview...";
            this._previewButton.UseVisualStyleBackColor = true;
            this._previewButton.Click += new System.EventHandler(this.PreviewButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(675, 546);
            this._cancelButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(89, 25);
            this._cancelButton.TabIndex = 6;
            this._cancelButton.Text = "&Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // _okButton
            // 
            this._okButton.Location = new System.Drawing.Point(580, 546);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(89, 25);
            this._okButton.TabIndex = 5;
            this._okButton.Text = "&OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // _renameButton
            // 
            this._renameButton.Location = new System.Drawing.Point(41, 546);
            this._renameButton.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this._renameButton.Name = "_renameButton";
            this._renameButton.Size = new System.Drawing.Size(89, 25);
            this._renameButton.TabIndex = 2;
            this._renameButton.Text = "&Rename...";
            this._renameButton.UseVisualStyleBackColor = true;
            this._renameButton.Click += new System.EventHandler(this.RenameButton_Click);
            // 
            // _tabs
            // 
            this._mainTableLayoutPanel.SetColumnSpan(this._tabs, 7);
            this._tabs.Controls.Add(this._questionTextTabPage);
            this._tabs.Controls.Add(this._variablesTabPage);
            this._tabs.Controls.Add(this._skipLogicTabPage);
            this._tabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tabs.Location = new System.Drawing.Point(3, 3);
            this._tabs.Name = "_tabs";
            this._tabs.SelectedIndex = 0;
            this._tabs.Size = new System.Drawing.Size(768, 537);
            this._tabs.TabIndex = 0;
            // 
            // _questionTextTabPage
            // 
            this._questionTextTabPage.Controls.Add(this._questionTextTableLayoutPanel);
            this._questionTextTabPage.Location = new System.Drawing.Point(4, 22);
            this._questionTextTabPage.Name = "_questionTextTabPage";
            this._questionTextTabPage.Size = new System.Drawing.Size(760, 511);
            this._questionTextTabPage.TabIndex = 0;
            this._questionTextTabPage.Text = "Question Text";
            // 
            // _questionTextTableLayoutPanel
            // 
            this._questionTextTableLayoutPanel.ColumnCount = 1;
            this._questionTextTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._questionTextTableLayoutPanel.Controls.Add(this._header1FormattedTextEditorControl, 0, 0);
            this._questionTextTableLayoutPanel.Controls.Add(this._footerFormattedTextEditorControl, 0, 2);
            this._questionTextTableLayoutPanel.Controls.Add(this._header2FormattedTextEditorControl, 0, 1);
            this._questionTextTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._questionTextTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._questionTextTableLayoutPanel.Name = "_questionTextTableLayoutPanel";
            this._questionTextTableLayoutPanel.RowCount = 3;
            this._questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this._questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this._questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this._questionTextTableLayoutPanel.Size = new System.Drawing.Size(760, 511);
            this._questionTextTableLayoutPanel.TabIndex = 0;
            // 
            // _header1FormattedTextEditorControl
            // 
            this._header1FormattedTextEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._header1FormattedTextEditorControl.Label = "Header 1";
            this._header1FormattedTextEditorControl.Location = new System.Drawing.Point(3, 3);
            this._header1FormattedTextEditorControl.Name = "_header1FormattedTextEditorControl";
            this._header1FormattedTextEditorControl.Size = new System.Drawing.Size(754, 164);
            this._header1FormattedTextEditorControl.TabIndex = 0;
            // 
            // _footerFormattedTextEditorControl
            // 
            this._footerFormattedTextEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._footerFormattedTextEditorControl.Label = "Footer";
            this._footerFormattedTextEditorControl.Location = new System.Drawing.Point(3, 343);
            this._footerFormattedTextEditorControl.Name = "_footerFormattedTextEditorControl";
            this._footerFormattedTextEditorControl.Size = new System.Drawing.Size(754, 165);
            this._footerFormattedTextEditorControl.TabIndex = 2;
            // 
            // _header2FormattedTextEditorControl
            // 
            this._header2FormattedTextEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._header2FormattedTextEditorControl.Label = "Header 2";
            this._header2FormattedTextEditorControl.Location = new System.Drawing.Point(3, 173);
            this._header2FormattedTextEditorControl.Name = "_header2FormattedTextEditorControl";
            this._header2FormattedTextEditorControl.Size = new System.Drawing.Size(754, 164);
            this._header2FormattedTextEditorControl.TabIndex = 1;
            // 
            // _variablesTabPage
            // 
            this._variablesTabPage.Controls.Add(this._variablesSplitContainer);
            this._variablesTabPage.Location = new System.Drawing.Point(4, 22);
            this._variablesTabPage.Name = "_variablesTabPage";
            this._variablesTabPage.Size = new System.Drawing.Size(760, 511);
            this._variablesTabPage.TabIndex = 1;
            this._variablesTabPage.Text = "Variables / Question HTML";
            // 
            // _variablesSplitContainer
            // 
            this._variablesSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._variablesSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this._variablesSplitContainer.Location = new System.Drawing.Point(0, 0);
            this._variablesSplitContainer.Name = "_variablesSplitContainer";
            this._variablesSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // _variablesSplitContainer.Panel1
            // 
            this._variablesSplitContainer.Panel1.Controls.Add(this._variablesTableLayoutPanel);
            this._variablesSplitContainer.Panel1MinSize = 230;
            // 
            // _variablesSplitContainer.Panel2
            // 
            this._variablesSplitContainer.Panel2.Controls.Add(this._questionHtmlGroupBox);
            this._variablesSplitContainer.Size = new System.Drawing.Size(760, 511);
            this._variablesSplitContainer.SplitterDistance = 230;
            this._variablesSplitContainer.TabIndex = 0;
            // 
            // _variablesTableLayoutPanel
            // 
            this._variablesTableLayoutPanel.ColumnCount = 2;
            this._variablesTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._variablesTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._variablesTableLayoutPanel.Controls.Add(this._variableNamesLabel, 0, 0);
            this._variablesTableLayoutPanel.Controls.Add(this._variablesListView, 0, 1);
            this._variablesTableLayoutPanel.Controls.Add(this._variablesFlowLayoutPanel, 1, 1);
            this._variablesTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._variablesTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._variablesTableLayoutPanel.Name = "_variablesTableLayoutPanel";
            this._variablesTableLayoutPanel.RowCount = 2;
            this._variablesTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._variablesTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._variablesTableLayoutPanel.Size = new System.Drawing.Size(760, 230);
            this._variablesTableLayoutPanel.TabIndex = 0;

            // 
            // _variableNamesLabel
            // 
            this._variableNamesLabel.AutoSize = true;
            this._variableNamesLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._variableNamesLabel.Location = new System.Drawing.Point(3, 0);
            this._variableNamesLabel.Name = "_variableNamesLabel";
            this._variableNamesLabel.Size = new System.Drawing.Size(653, 13);
            this._variableNamesLabel.TabIndex = 0;
            this._variableNamesLabel.Text = "Variables";
            // 
            // _variablesListView
            // 
            this._variablesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this._variableNamesColumnHeader, this._variableTypeColumnHeader});
            this._variablesListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._variablesListView.HideSelection = false;
            this._variablesListView.Location = new System.Drawing.Point(3, 16);
            this._variablesListView.Name = "_variablesListView";
            this._variablesListView.Size = new System.Drawing.Size(653, 211);
            this._variablesListView.TabIndex = 1;
            this._variablesListView.UseCompatibleStateImageBehavior = false;
            this._variablesListView.View = System.Windows.Forms.View.Details;
            this._variablesListView.DoubleClick += new System.EventHandler(this.VariablesListView_DoubleClick);
            this._variablesListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.VariablesListView_KeyDown);
            this._variablesListView.SelectedIndexChanged += new System.EventHandler(this.VariablesListView_SelectionIndexChanged);
            // 
            // _variableNamesColumnHeader
            // 
            this._variableNamesColumnHeader.Text = "Name";
            this._variableNamesColumnHeader.Width = 250;
            // 
            // _variableTypeColumnHeader
            // 
            this._variableTypeColumnHeader.Text = "Type";
            this._variableTypeColumnHeader.Width = 100;
            // 
            // _variablesFlowLayoutPanel
            // 
            this._variablesFlowLayoutPanel.AutoSize = true;
            this._variablesFlowLayoutPanel.Controls.Add(this._addVariableButton);
            this._variablesFlowLayoutPanel.Controls.Add(this._duplicateVariablesButton);
            this._variablesFlowLayoutPanel.Controls.Add(this._editVariablesButton);
            this._variablesFlowLayoutPanel.Controls.Add(this._deleteVariablesButton);
            this._variablesFlowLayoutPanel.Controls.Add(this._moveVariablesUpButton);
            this._variablesFlowLayoutPanel.Controls.Add(this._moveVariablesDownButton);
            this._variablesFlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._variablesFlowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this._variablesFlowLayoutPanel.Location = new System.Drawing.Point(662, 16);
            this._variablesFlowLayoutPanel.Name = "_variablesFlowLayoutPanel";
            this._variablesFlowLayoutPanel.Size = new System.Drawing.Size(95, 211);
            this._variablesFlowLayoutPanel.TabIndex = 2;
            // 
            // _addVariableButton
            // 
            this._addVariableButton.Location = new System.Drawing.Point(3, 3);
            this._addVariableButton.Name = "_addVariableButton";
            this._addVariableButton.Size = new System.Drawing.Size(89, 25);
            this._addVariableButton.TabIndex = 3;
            this._addVariableButton.Text = "Add...";
            this._addVariableButton.UseVisualStyleBackColor = true;
            this._addVariableButton.Click += new System.EventHandler(this.AddVariableButton_Click);
            // 
            // _duplicateVariablesButton
            // 
            this._duplicateVariablesButton.Location = new System.Drawing.Point(3, 34);
            this._duplicateVariablesButton.Name = "_duplicateVariablesButton";
            this._duplicateVariablesButton.Size = new System.Drawing.Size(89, 25);
            this._duplicateVariablesButton.TabIndex = 4;
            this._duplicateVariablesButton.Text = "Duplicate";
            this._duplicateVariablesButton.UseVisualStyleBackColor = true;
            this._duplicateVariablesButton.Click += new System.EventHandler(this.DuplicateVariableButton_Click);
            // 
            // _editVariablesButton
            // 
            this._editVariablesButton.Location = new System.Drawing.Point(3, 65);
            this._editVariablesButton.Name = "_editVariablesButton";
            this._editVariablesButton.Size = new System.Drawing.Size(89, 25);
            this._editVariablesButton.TabIndex = 5;
            this._editVariablesButton.Text = "Edit...";
            this._editVariablesButton.UseVisualStyleBackColor = true;
            this._editVariablesButton.Click += new System.EventHandler(this.EditVariableButton_Click);
            // 
            // _deleteVariablesButton
            // 
            this._deleteVariablesButton.Location = new System.Drawing.Point(3, 96);
            this._deleteVariablesButton.Name = "_deleteVariablesButton";
            this._deleteVariablesButton.Size = new System.Drawing.Size(89, 25);
            this._deleteVariablesButton.TabIndex = 6;
            this._deleteVariablesButton.Text = "Delete";
            this._deleteVariablesButton.UseVisualStyleBackColor = true;
            this._deleteVariablesButton.Click += new System.EventHandler(this.DeleteVariablesButton_Click);
            // 
            // _questionHtmlGroupBox
            // 
            this._questionHtmlGroupBox.Controls.Add(this._questionHtmlTableLayoutPanel);
            this._questionHtmlGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._questionHtmlGroupBox.Location = new System.Drawing.Point(0, 0);
            this._questionHtmlGroupBox.Name = "_questionHtmlGroupBox";
            this._questionHtmlGroupBox.Size = new System.Drawing.Size(760, 277);
            this._questionHtmlGroupBox.TabIndex = 0;
            this._questionHtmlGroupBox.TabStop = false;
            this._questionHtmlGroupBox.Text = "Question HTML";
            // 
            // _questionHtmlTableLayoutPanel
            // 
            this._questionHtmlTableLayoutPanel.ColumnCount = 2;
            this._questionHtmlTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._questionHtmlTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._questionHtmlTableLayoutPanel.Controls.Add(this._questionHtmlNoteLabel, 0, 0);
            this._questionHtmlTableLayoutPanel.Controls.Add(this._editQuestionHtmlButton, 1, 1);
            this._questionHtmlTableLayoutPanel.Controls.Add(this._questionHtmlSyntaxEditor, 0, 1);
            this._questionHtmlTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._questionHtmlTableLayoutPanel.Location = new System.Drawing.Point(3, 16);
            this._questionHtmlTableLayoutPanel.Name = "_questionHtmlTableLayoutPanel";
            this._questionHtmlTableLayoutPanel.RowCount = 2;
            this._questionHtmlTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._questionHtmlTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._questionHtmlTableLayoutPanel.Size = new System.Drawing.Size(754, 258);
            this._questionHtmlTableLayoutPanel.TabIndex = 0;
            // 
            // _questionHtmlNoteLabel
            // 
            this._questionHtmlNoteLabel.AutoSize = true;
            this._questionHtmlTableLayoutPanel.SetColumnSpan(this._questionHtmlNoteLabel, 2);
            this._questionHtmlNoteLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._questionHtmlNoteLabel.Location = new System.Drawing.Point(3, 0);
            this._questionHtmlNoteLabel.Name = "_questionHtmlNoteLabel";
            this._questionHtmlNoteLabel.Size = new System.Drawing.Size(748, 13);
            this._questionHtmlNoteLabel.TabIndex = 0;
            this._questionHtmlNoteLabel.Text = "Note: Please test this question carefully to ensure that it functions properly and" +
    " that the data are being saved correctly.";
            // 
            // _questionHtmlSyntaxEditor
            // 
            this._questionHtmlSyntaxEditor.BracketHighlightingInclusive = true;
            this._questionHtmlSyntaxEditor.BracketHighlightingVisible = true;
            this._questionHtmlSyntaxEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this._questionHtmlSyntaxEditor.Document = document1;
            this._questionHtmlSyntaxEditor.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._questionHtmlSyntaxEditor.HideSelection = true;
            this._questionHtmlSyntaxEditor.IndicatorMarginVisible = false;
            this._questionHtmlSyntaxEditor.Location = new System.Drawing.Point(3, 16);
            this._questionHtmlSyntaxEditor.Name = "_questionHtmlSyntaxEditor";
            this._questionHtmlSyntaxEditor.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.Both;
            this._questionHtmlSyntaxEditor.SelectionMarginWidth = 5;
            this._questionHtmlSyntaxEditor.Size = new System.Drawing.Size(709, 239);
            this._questionHtmlSyntaxEditor.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this._questionHtmlSyntaxEditor.TabIndex = 1;
            this._questionHtmlSyntaxEditor.WordWrap = ActiproSoftware.SyntaxEditor.WordWrapType.Word;
            // 
            // _skipLogicTabPage
            // 
            this._skipLogicTabPage.Controls.Add(this._skipEditorView);
            this._skipLogicTabPage.Location = new System.Drawing.Point(4, 22);
            this._skipLogicTabPage.Name = "_skipLogicTabPage";
            this._skipLogicTabPage.Size = new System.Drawing.Size(760, 511);
            this._skipLogicTabPage.TabIndex = 2;
            this._skipLogicTabPage.Text = "Skip Logic";
            // 
            // _skipEditorView
            // 
            this._skipEditorView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._skipEditorView.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._skipEditorView.Location = new System.Drawing.Point(0, 0);
            this._skipEditorView.Name = "_skipEditorView";
            this._skipEditorView.Size = new System.Drawing.Size(760, 511);
            this._skipEditorView.TabIndex = 0;
            // 
            // _mainTableLayoutPanel
            // 
            this._mainTableLayoutPanel.ColumnCount = 7;
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.Controls.Add(this._tabs, 0, 0);
            this._mainTableLayoutPanel.Controls.Add(this._previewButton, 4, 1);
            this._mainTableLayoutPanel.Controls.Add(this._advancedButton, 2, 1);
            this._mainTableLayoutPanel.Controls.Add(this._okButton, 5, 1);
            this._mainTableLayoutPanel.Controls.Add(this._cancelButton, 6, 1);
            this._mainTableLayoutPanel.Controls.Add(this._helpButton, 0, 1);
            this._mainTableLayoutPanel.Controls.Add(this._renameButton, 1, 1);
            this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.RowCount = 2;
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.Size = new System.Drawing.Size(774, 574);
            this._mainTableLayoutPanel.TabIndex = 0;
            // 
            // FreeFormatQuestionSettingsForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(784, 584);
            this.ControlBox = false;
            this.Controls.Add(this._mainTableLayoutPanel);
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "FreeFormatQuestionSettingsForm";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Free Format Question";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FreeFormatQuestionSettingsForm_HelpRequested);
            this._tabs.ResumeLayout(false);
            this._questionTextTabPage.ResumeLayout(false);
            this._questionTextTableLayoutPanel.ResumeLayout(false);
            this._variablesTabPage.ResumeLayout(false);
            this._variablesSplitContainer.Panel1.ResumeLayout(false);
            this._variablesSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._variablesSplitContainer)).EndInit();
            this._variablesSplitContainer.ResumeLayout(false);
            this._variablesTableLayoutPanel.ResumeLayout(false);
            this._variablesTableLayoutPanel.PerformLayout();
            this._variablesFlowLayoutPanel.ResumeLayout(false);
            this._questionHtmlGroupBox.ResumeLayout(false);
            this._questionHtmlTableLayoutPanel.ResumeLayout(false);
            this._questionHtmlTableLayoutPanel.PerformLayout();
            this._skipLogicTabPage.ResumeLayout(false);
            this._mainTableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
