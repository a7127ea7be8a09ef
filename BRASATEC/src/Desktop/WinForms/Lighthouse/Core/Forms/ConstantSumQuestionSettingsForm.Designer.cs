namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
	partial class ConstantSumQuestionSettingsForm
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip _toolTip;
		private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.QuestionListUserControl _responseOptionsQuestionListUserControl;
		private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.SkipEditorView ctrlSkipLogic;
		private System.Windows.Forms.TabPage _questionTextTabPage;
		private System.Windows.Forms.TabPage _responseOptionsTabPage;
		private System.Windows.Forms.TabPage _settingsTabPage;
		private System.Windows.Forms.TabPage _skipLogicTabPage;
		private System.Windows.Forms.TabControl _tabControl;
		private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl _footerFormattedTextEditorControl;
		private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl _header2FormattedTextEditorControl;
		private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl _header1FormattedTextEditorControl;
		private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl _questionFormattedTextEditorControl;
		private System.Windows.Forms.GroupBox _responseOptionFormatGroupBox;
		private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.MiniFormattedTextEditorControl _responseOptionFormatMiniFormattedTextEditorControl;
		private System.Windows.Forms.GroupBox _randomizeResponseOptionsGroupBox;
		private System.Windows.Forms.CheckBox _randomizeResponseOptionsCheckBox;
		private System.Windows.Forms.Label _randomizationNoteLabel;
		private System.Windows.Forms.Label _randomizationHelpLabel;
		private System.Windows.Forms.GroupBox _questionWidthGroupBox;
		private BRASATEC.Desktop.WinForms.Core.NumericTextBox ctlQuestWidth;
		private System.Windows.Forms.Label lblQuestWidth;
		private System.Windows.Forms.GroupBox _constantSumSettingsGroupBox;
		private BRASATEC.Desktop.WinForms.Core.NumericTextBox txtNumColumns;
		private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox txtTotal;
		private ActiproSoftware.SyntaxEditor.SyntaxEditor txtTotalLabel;
		private System.Windows.Forms.TextBox txtNumRespOpts;
		private System.Windows.Forms.CheckBox chkRequireResponse;
		private System.Windows.Forms.CheckBox chkIncludeTotal;
		private System.Windows.Forms.Button cmdEditTotalLabel;
		private System.Windows.Forms.CheckBox chkAllowDecimals;
		private System.Windows.Forms.CheckBox chkRequireSubResponse;
		private System.Windows.Forms.Label lblNumRespOpts;
		private System.Windows.Forms.Label lblNumColumns;
		private System.Windows.Forms.Label lblTotal;
		private System.Windows.Forms.PictureBox imgRequireQuestionTip;
		private System.Windows.Forms.PictureBox imgRequireNumericTip;
		private System.Windows.Forms.Button _advancedButton;
		private System.Windows.Forms.Button _previewButton;
		private System.Windows.Forms.Button _cancelButton;
		private System.Windows.Forms.Button _okButton;
		private System.Windows.Forms.Button _renameButton;
		private System.Windows.Forms.Label lblTotalLabel;
		private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;
		private System.Windows.Forms.TableLayoutPanel _questionTextTableLayoutPanel;
		private System.Windows.Forms.TableLayoutPanel _responseOptionTableLayoutPanel;
		private System.Windows.Forms.TableLayoutPanel _responseOptionsTableLayoutPanel;
		private System.Windows.Forms.TableLayoutPanel _settingsTableLayoutPanel;
		private System.Windows.Forms.GroupBox _constantSumErrorRangeGroupBox;
		private System.Windows.Forms.TableLayoutPanel _constantSumErrorRangeTableLayoutPanel;
		private System.Windows.Forms.Label _constantSumErrorRangeInstructionsLabel;
		private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox _constantSumErrorRangeOverScriptTextBox;
		private System.Windows.Forms.Label _constantSumErrorRangeUnderLabel;
		private System.Windows.Forms.Label _constantSumErrorRangeOverLabel;
		private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox _constantSumErrorRangeUnderScriptTextBox;
		private System.Windows.Forms.GroupBox _constantSumInputBoxWidthGroupBox;
		private System.Windows.Forms.TableLayoutPanel _constantSumInputBoxWidthTableLayoutPanel;
		private System.Windows.Forms.Label _constantSumInputBoxWidthInstructionsLabel;
		private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox _constantSumInputBoxWidthScriptTextBox;
		private System.Windows.Forms.Label _constantSumInputBoxWidthLabel;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConstantSumQuestionSettingsForm));
			ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
			this._toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.cmdEditTotalLabel = new System.Windows.Forms.Button();
			this._responseOptionsQuestionListUserControl = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.QuestionListUserControl();
			this._advancedButton = new System.Windows.Forms.Button();
			this._previewButton = new System.Windows.Forms.Button();
			this._cancelButton = new System.Windows.Forms.Button();
			this._okButton = new System.Windows.Forms.Button();
			this._renameButton = new System.Windows.Forms.Button();
			this.ctrlSkipLogic = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.SkipEditorView();
			this._tabControl = new System.Windows.Forms.TabControl();
			this._questionTextTabPage = new System.Windows.Forms.TabPage();
			this._questionTextTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._header1FormattedTextEditorControl = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl();
			this._footerFormattedTextEditorControl = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl();
			this._header2FormattedTextEditorControl = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl();
			this._questionFormattedTextEditorControl = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl();
			this._responseOptionsTabPage = new System.Windows.Forms.TabPage();
			this._responseOptionsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._randomizeResponseOptionsGroupBox = new System.Windows.Forms.GroupBox();
			this._responseOptionTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._randomizationNoteLabel = new System.Windows.Forms.Label();
			this._randomizeResponseOptionsCheckBox = new System.Windows.Forms.CheckBox();
			this._randomizationHelpLabel = new System.Windows.Forms.Label();
			this._responseOptionFormatGroupBox = new System.Windows.Forms.GroupBox();
			this._responseOptionFormatMiniFormattedTextEditorControl = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.MiniFormattedTextEditorControl();
			this._settingsTabPage = new System.Windows.Forms.TabPage();
			this._settingsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._constantSumInputBoxWidthGroupBox = new System.Windows.Forms.GroupBox();
			this._constantSumInputBoxWidthTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._constantSumInputBoxWidthInstructionsLabel = new System.Windows.Forms.Label();
			this._constantSumInputBoxWidthScriptTextBox = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
			this._constantSumInputBoxWidthLabel = new System.Windows.Forms.Label();
			this._constantSumErrorRangeGroupBox = new System.Windows.Forms.GroupBox();
			this._constantSumErrorRangeTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._constantSumErrorRangeInstructionsLabel = new System.Windows.Forms.Label();
			this._constantSumErrorRangeOverScriptTextBox = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
			this._constantSumErrorRangeUnderLabel = new System.Windows.Forms.Label();
			this._constantSumErrorRangeOverLabel = new System.Windows.Forms.Label();
			this._constantSumErrorRangeUnderScriptTextBox = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
			this._constantSumSettingsGroupBox = new System.Windows.Forms.GroupBox();
			this.txtNumColumns = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
			this.txtTotal = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
			this.txtTotalLabel = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			this.txtNumRespOpts = new System.Windows.Forms.TextBox();
			this.chkIncludeTotal = new System.Windows.Forms.CheckBox();
			this.chkAllowDecimals = new System.Windows.Forms.CheckBox();
			this.lblNumRespOpts = new System.Windows.Forms.Label();
			this.lblNumColumns = new System.Windows.Forms.Label();
			this.lblTotal = new System.Windows.Forms.Label();
			this.imgRequireQuestionTip = new System.Windows.Forms.PictureBox();
			this.lblTotalLabel = new System.Windows.Forms.Label();
			this.imgRequireNumericTip = new System.Windows.Forms.PictureBox();
			this.chkRequireResponse = new System.Windows.Forms.CheckBox();
			this.chkRequireSubResponse = new System.Windows.Forms.CheckBox();
			this._questionWidthGroupBox = new System.Windows.Forms.GroupBox();
			this.ctlQuestWidth = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
			this.lblQuestWidth = new System.Windows.Forms.Label();
			this._skipLogicTabPage = new System.Windows.Forms.TabPage();
			this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._tabControl.SuspendLayout();
			this._questionTextTabPage.SuspendLayout();
			this._questionTextTableLayoutPanel.SuspendLayout();
			this._responseOptionsTabPage.SuspendLayout();
			this._responseOptionsTableLayoutPanel.SuspendLayout();
			this._randomizeResponseOptionsGroupBox.SuspendLayout();
			this._responseOptionTableLayoutPanel.SuspendLayout();
			this._responseOptionFormatGroupBox.SuspendLayout();
			this._settingsTabPage.SuspendLayout();
			this._settingsTableLayoutPanel.SuspendLayout();
			this._constantSumInputBoxWidthGroupBox.SuspendLayout();
			this._constantSumInputBoxWidthTableLayoutPanel.SuspendLayout();
			this._constantSumErrorRangeGroupBox.SuspendLayout();
			this._constantSumErrorRangeTableLayoutPanel.SuspendLayout();
			this._constantSumSettingsGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.imgRequireQuestionTip)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imgRequireNumericTip)).BeginInit();
			this._questionWidthGroupBox.SuspendLayout();
			this._skipLogicTabPage.SuspendLayout();
			this._mainTableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmdEditTotalLabel
			// 
			this.cmdEditTotalLabel.Enabled = false;
			this.cmdEditTotalLabel.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_16;
			this.cmdEditTotalLabel.Location = new System.Drawing.Point(451, 121);
			this.cmdEditTotalLabel.Name = "cmdEditTotalLabel";
			this.cmdEditTotalLabel.Size = new System.Drawing.Size(25, 25);
			this.cmdEditTotalLabel.TabIndex = 12;
			this._toolTip.SetToolTip(this.cmdEditTotalLabel, "Edit Text");
			this.cmdEditTotalLabel.UseVisualStyleBackColor = true;
			this.cmdEditTotalLabel.Click += new System.EventHandler(this.EditTotalLabel_Click);
			// 
			// _responseOptionsQuestionListUserControl
			// 
			this._responseOptionsQuestionListUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this._responseOptionsQuestionListUserControl.Location = new System.Drawing.Point(3, 3);
			this._responseOptionsQuestionListUserControl.Name = "_responseOptionsQuestionListUserControl";
			this._responseOptionsTableLayoutPanel.SetRowSpan(this._responseOptionsQuestionListUserControl, 4);
			this._responseOptionsQuestionListUserControl.Size = new System.Drawing.Size(1, 68);
			this._responseOptionsQuestionListUserControl.TabIndex = 0;
			this._responseOptionsQuestionListUserControl.ListChanged += new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.QuestionListUserControl.ListChangedHandler(this.RespOptsList_ListChange);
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
			// ctrlSkipLogic
			// 
			this.ctrlSkipLogic.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctrlSkipLogic.Location = new System.Drawing.Point(0, 0);
			this.ctrlSkipLogic.Name = "ctrlSkipLogic";
			this.ctrlSkipLogic.Size = new System.Drawing.Size(192, 74);
			this.ctrlSkipLogic.TabIndex = 0;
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
			this._questionTextTabPage.Size = new System.Drawing.Size(760, 511);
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
			this._questionTextTableLayoutPanel.Size = new System.Drawing.Size(760, 511);
			this._questionTextTableLayoutPanel.TabIndex = 4;
			// 
			// _header1FormattedTextEditorControl
			// 
			this._header1FormattedTextEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this._header1FormattedTextEditorControl.Label = "Header 1";
			this._header1FormattedTextEditorControl.Location = new System.Drawing.Point(3, 3);
			this._header1FormattedTextEditorControl.Name = "_header1FormattedTextEditorControl";
			this._header1FormattedTextEditorControl.Size = new System.Drawing.Size(754, 121);
			this._header1FormattedTextEditorControl.TabIndex = 0;
			// 
			// _footerFormattedTextEditorControl
			// 
			this._footerFormattedTextEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this._footerFormattedTextEditorControl.Label = "Footer";
			this._footerFormattedTextEditorControl.Location = new System.Drawing.Point(3, 384);
			this._footerFormattedTextEditorControl.Name = "_footerFormattedTextEditorControl";
			this._footerFormattedTextEditorControl.Size = new System.Drawing.Size(754, 124);
			this._footerFormattedTextEditorControl.TabIndex = 3;
			// 
			// _header2FormattedTextEditorControl
			// 
			this._header2FormattedTextEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this._header2FormattedTextEditorControl.Label = "Header 2";
			this._header2FormattedTextEditorControl.Location = new System.Drawing.Point(3, 130);
			this._header2FormattedTextEditorControl.Name = "_header2FormattedTextEditorControl";
			this._header2FormattedTextEditorControl.Size = new System.Drawing.Size(754, 121);
			this._header2FormattedTextEditorControl.TabIndex = 1;
			// 
			// _questionFormattedTextEditorControl
			// 
			this._questionFormattedTextEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this._questionFormattedTextEditorControl.Label = "Question";
			this._questionFormattedTextEditorControl.Location = new System.Drawing.Point(3, 257);
			this._questionFormattedTextEditorControl.Name = "_questionFormattedTextEditorControl";
			this._questionFormattedTextEditorControl.Size = new System.Drawing.Size(754, 121);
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
			this._responseOptionsTableLayoutPanel.Controls.Add(this._responseOptionsQuestionListUserControl, 0, 0);
			this._responseOptionsTableLayoutPanel.Controls.Add(this._randomizeResponseOptionsGroupBox, 1, 2);
			this._responseOptionsTableLayoutPanel.Controls.Add(this._responseOptionFormatGroupBox, 1, 1);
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
			// _randomizeResponseOptionsGroupBox
			// 
			this._randomizeResponseOptionsGroupBox.Controls.Add(this._responseOptionTableLayoutPanel);
			this._randomizeResponseOptionsGroupBox.Location = new System.Drawing.Point(-111, 150);
			this._randomizeResponseOptionsGroupBox.Name = "_randomizeResponseOptionsGroupBox";
			this._randomizeResponseOptionsGroupBox.Padding = new System.Windows.Forms.Padding(10, 3, 3, 3);
			this._randomizeResponseOptionsGroupBox.Size = new System.Drawing.Size(300, 150);
			this._randomizeResponseOptionsGroupBox.TabIndex = 2;
			this._randomizeResponseOptionsGroupBox.TabStop = false;
			this._randomizeResponseOptionsGroupBox.Text = "Response Option Randomization (This Question Only)";
			// 
			// _responseOptionTableLayoutPanel
			// 
			this._responseOptionTableLayoutPanel.ColumnCount = 1;
			this._responseOptionTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._responseOptionTableLayoutPanel.Controls.Add(this._randomizationNoteLabel, 0, 2);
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
			this._responseOptionTableLayoutPanel.TabIndex = 11;
			// 
			// _randomizationNoteLabel
			// 
			this._randomizationNoteLabel.AutoSize = true;
			this._randomizationNoteLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._randomizationNoteLabel.Location = new System.Drawing.Point(3, 62);
			this._randomizationNoteLabel.Name = "_randomizationNoteLabel";
			this._randomizationNoteLabel.Size = new System.Drawing.Size(281, 69);
			this._randomizationNoteLabel.TabIndex = 1;
			this._randomizationNoteLabel.Text = "NOTE: \"Respondent Specify\" and \"Exclusive\" response options at the bottom of the list will not be randomized.";
			// 
			// _randomizeResponseOptionsCheckBox
			// 
			this._randomizeResponseOptionsCheckBox.AutoSize = true;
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
			this._randomizationHelpLabel.Text = "Randomization does not apply to constructed lists. To randomize a constructed list, include a Randomize( ) function in the constructed list instructions.";
			// 
			// _responseOptionFormatGroupBox
			// 
			this._responseOptionFormatGroupBox.Controls.Add(this._responseOptionFormatMiniFormattedTextEditorControl);
			this._responseOptionFormatGroupBox.Location = new System.Drawing.Point(-111, 84);
			this._responseOptionFormatGroupBox.Name = "_responseOptionFormatGroupBox";
			this._responseOptionFormatGroupBox.Size = new System.Drawing.Size(300, 60);
			this._responseOptionFormatGroupBox.TabIndex = 1;
			this._responseOptionFormatGroupBox.TabStop = false;
			this._responseOptionFormatGroupBox.Text = "Response Option Format";
			// 
			// _responseOptionFormatMiniFormattedTextEditorControl
			// 
			this._responseOptionFormatMiniFormattedTextEditorControl.AutoSize = true;
			this._responseOptionFormatMiniFormattedTextEditorControl.Location = new System.Drawing.Point(13, 19);
			this._responseOptionFormatMiniFormattedTextEditorControl.Name = "_responseOptionFormatMiniFormattedTextEditorControl";
			this._responseOptionFormatMiniFormattedTextEditorControl.ShowLabel = false;
			this._responseOptionFormatMiniFormattedTextEditorControl.Size = new System.Drawing.Size(33, 33);
			this._responseOptionFormatMiniFormattedTextEditorControl.TabIndex = 0;
			// 
			// _settingsTabPage
			// 
			this._settingsTabPage.Controls.Add(this._settingsTableLayoutPanel);
			this._settingsTabPage.Location = new System.Drawing.Point(4, 22);
			this._settingsTabPage.Name = "_settingsTabPage";
			this._settingsTabPage.Size = new System.Drawing.Size(760, 488);
			this._settingsTabPage.TabIndex = 2;
			this._settingsTabPage.Text = "Settings";
			// 
			// _settingsTableLayoutPanel
			// 
			this._settingsTableLayoutPanel.AutoScroll = true;
			this._settingsTableLayoutPanel.ColumnCount = 1;
			this._settingsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._settingsTableLayoutPanel.Controls.Add(this._constantSumInputBoxWidthGroupBox, 0, 3);
			this._settingsTableLayoutPanel.Controls.Add(this._constantSumErrorRangeGroupBox, 0, 2);
			this._settingsTableLayoutPanel.Controls.Add(this._constantSumSettingsGroupBox, 0, 0);
			this._settingsTableLayoutPanel.Controls.Add(this._questionWidthGroupBox, 0, 1);
			this._settingsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._settingsTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this._settingsTableLayoutPanel.Name = "_settingsTableLayoutPanel";
			this._settingsTableLayoutPanel.RowCount = 5;
			this._settingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._settingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._settingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._settingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._settingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._settingsTableLayoutPanel.Size = new System.Drawing.Size(760, 488);
			this._settingsTableLayoutPanel.TabIndex = 0;
			// 
			// _constantSumInputBoxWidthGroupBox
			// 
			this._constantSumInputBoxWidthGroupBox.Controls.Add(this._constantSumInputBoxWidthTableLayoutPanel);
			this._constantSumInputBoxWidthGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._constantSumInputBoxWidthGroupBox.Location = new System.Drawing.Point(3, 407);
			this._constantSumInputBoxWidthGroupBox.Name = "_constantSumInputBoxWidthGroupBox";
			this._constantSumInputBoxWidthGroupBox.Padding = new System.Windows.Forms.Padding(5, 3, 3, 3);
			this._constantSumInputBoxWidthGroupBox.Size = new System.Drawing.Size(754, 90);
			this._constantSumInputBoxWidthGroupBox.TabIndex = 3;
			this._constantSumInputBoxWidthGroupBox.TabStop = false;
			this._constantSumInputBoxWidthGroupBox.Text = "Input Box Width (optional)";
			// 
			// _constantSumInputBoxWidthTableLayoutPanel
			// 
			this._constantSumInputBoxWidthTableLayoutPanel.AutoSize = true;
			this._constantSumInputBoxWidthTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._constantSumInputBoxWidthTableLayoutPanel.ColumnCount = 2;
			this._constantSumInputBoxWidthTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._constantSumInputBoxWidthTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._constantSumInputBoxWidthTableLayoutPanel.Controls.Add(this._constantSumInputBoxWidthInstructionsLabel, 0, 0);
			this._constantSumInputBoxWidthTableLayoutPanel.Controls.Add(this._constantSumInputBoxWidthScriptTextBox, 1, 1);
			this._constantSumInputBoxWidthTableLayoutPanel.Controls.Add(this._constantSumInputBoxWidthLabel, 0, 1);
			this._constantSumInputBoxWidthTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._constantSumInputBoxWidthTableLayoutPanel.Location = new System.Drawing.Point(5, 16);
			this._constantSumInputBoxWidthTableLayoutPanel.Name = "_constantSumInputBoxWidthTableLayoutPanel";
			this._constantSumInputBoxWidthTableLayoutPanel.RowCount = 3;
			this._constantSumInputBoxWidthTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._constantSumInputBoxWidthTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._constantSumInputBoxWidthTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._constantSumInputBoxWidthTableLayoutPanel.Size = new System.Drawing.Size(746, 71);
			this._constantSumInputBoxWidthTableLayoutPanel.TabIndex = 0;
			// 
			// _constantSumInputBoxWidthInstructionsLabel
			// 
			this._constantSumInputBoxWidthInstructionsLabel.AutoSize = true;
			this._constantSumInputBoxWidthTableLayoutPanel.SetColumnSpan(this._constantSumInputBoxWidthInstructionsLabel, 2);
			this._constantSumInputBoxWidthInstructionsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._constantSumInputBoxWidthInstructionsLabel.Location = new System.Drawing.Point(3, 0);
			this._constantSumInputBoxWidthInstructionsLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 10);
			this._constantSumInputBoxWidthInstructionsLabel.Name = "_constantSumInputBoxWidthInstructionsLabel";
			this._constantSumInputBoxWidthInstructionsLabel.Size = new System.Drawing.Size(740, 26);
			this._constantSumInputBoxWidthInstructionsLabel.TabIndex = 0;
			this._constantSumInputBoxWidthInstructionsLabel.Text = resources.GetString("_constantSumInputBoxWidthInstructionsLabel.Text");
			// 
			// _constantSumInputBoxWidthScriptTextBox
			// 
			this._constantSumInputBoxWidthScriptTextBox.AllowDecimal = false;
			this._constantSumInputBoxWidthScriptTextBox.AllowEmpty = false;
			this._constantSumInputBoxWidthScriptTextBox.AllowNegative = true;
			this._constantSumInputBoxWidthScriptTextBox.HtmlToolbar = false;
			this._constantSumInputBoxWidthScriptTextBox.Location = new System.Drawing.Point(168, 39);
			this._constantSumInputBoxWidthScriptTextBox.Name = "_constantSumInputBoxWidthScriptTextBox";
			this._constantSumInputBoxWidthScriptTextBox.Numeric = false;
			this._constantSumInputBoxWidthScriptTextBox.Size = new System.Drawing.Size(145, 22);
			this._constantSumInputBoxWidthScriptTextBox.TabIndex = 2;
			// 
			// _constantSumInputBoxWidthLabel
			// 
			this._constantSumInputBoxWidthLabel.AutoSize = true;
			this._constantSumInputBoxWidthLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._constantSumInputBoxWidthLabel.Location = new System.Drawing.Point(20, 36);
			this._constantSumInputBoxWidthLabel.Margin = new System.Windows.Forms.Padding(20, 0, 3, 0);
			this._constantSumInputBoxWidthLabel.Name = "_constantSumInputBoxWidthLabel";
			this._constantSumInputBoxWidthLabel.Size = new System.Drawing.Size(142, 28);
			this._constantSumInputBoxWidthLabel.TabIndex = 1;
			this._constantSumInputBoxWidthLabel.Text = "Input Box Width (characters)";
			this._constantSumInputBoxWidthLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _constantSumErrorRangeGroupBox
			// 
			this._constantSumErrorRangeGroupBox.Controls.Add(this._constantSumErrorRangeTableLayoutPanel);
			this._constantSumErrorRangeGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._constantSumErrorRangeGroupBox.Location = new System.Drawing.Point(3, 236);
			this._constantSumErrorRangeGroupBox.MinimumSize = new System.Drawing.Size(0, 140);
			this._constantSumErrorRangeGroupBox.Name = "_constantSumErrorRangeGroupBox";
			this._constantSumErrorRangeGroupBox.Padding = new System.Windows.Forms.Padding(5, 3, 3, 3);
			this._constantSumErrorRangeGroupBox.Size = new System.Drawing.Size(754, 165);
			this._constantSumErrorRangeGroupBox.TabIndex = 2;
			this._constantSumErrorRangeGroupBox.TabStop = false;
			this._constantSumErrorRangeGroupBox.Text = "Allowable Input Range";
			// 
			// _constantSumErrorRangeTableLayoutPanel
			// 
			this._constantSumErrorRangeTableLayoutPanel.ColumnCount = 3;
			this._constantSumErrorRangeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._constantSumErrorRangeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._constantSumErrorRangeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._constantSumErrorRangeTableLayoutPanel.Controls.Add(this._constantSumErrorRangeInstructionsLabel, 0, 0);
			this._constantSumErrorRangeTableLayoutPanel.Controls.Add(this._constantSumErrorRangeOverScriptTextBox, 1, 2);
			this._constantSumErrorRangeTableLayoutPanel.Controls.Add(this._constantSumErrorRangeUnderLabel, 0, 1);
			this._constantSumErrorRangeTableLayoutPanel.Controls.Add(this._constantSumErrorRangeOverLabel, 0, 2);
			this._constantSumErrorRangeTableLayoutPanel.Controls.Add(this._constantSumErrorRangeUnderScriptTextBox, 1, 1);
			this._constantSumErrorRangeTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._constantSumErrorRangeTableLayoutPanel.Location = new System.Drawing.Point(5, 16);
			this._constantSumErrorRangeTableLayoutPanel.Name = "_constantSumErrorRangeTableLayoutPanel";
			this._constantSumErrorRangeTableLayoutPanel.RowCount = 4;
			this._constantSumErrorRangeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._constantSumErrorRangeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._constantSumErrorRangeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._constantSumErrorRangeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._constantSumErrorRangeTableLayoutPanel.Size = new System.Drawing.Size(746, 146);
			this._constantSumErrorRangeTableLayoutPanel.TabIndex = 0;
			// 
			// _constantSumErrorRangeInstructionsLabel
			// 
			this._constantSumErrorRangeInstructionsLabel.AutoSize = true;
			this._constantSumErrorRangeTableLayoutPanel.SetColumnSpan(this._constantSumErrorRangeInstructionsLabel, 3);
			this._constantSumErrorRangeInstructionsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._constantSumErrorRangeInstructionsLabel.Location = new System.Drawing.Point(3, 0);
			this._constantSumErrorRangeInstructionsLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 10);
			this._constantSumErrorRangeInstructionsLabel.Name = "_constantSumErrorRangeInstructionsLabel";
			this._constantSumErrorRangeInstructionsLabel.Size = new System.Drawing.Size(740, 78);
			this._constantSumErrorRangeInstructionsLabel.TabIndex = 0;
			this._constantSumErrorRangeInstructionsLabel.Text = resources.GetString("_constantSumErrorRangeInstructionsLabel.Text");
			// 
			// _constantSumErrorRangeOverScriptTextBox
			// 
			this._constantSumErrorRangeOverScriptTextBox.AllowDecimal = false;
			this._constantSumErrorRangeOverScriptTextBox.AllowEmpty = false;
			this._constantSumErrorRangeOverScriptTextBox.AllowNegative = true;
			this._constantSumErrorRangeOverScriptTextBox.HtmlToolbar = false;
			this._constantSumErrorRangeOverScriptTextBox.Location = new System.Drawing.Point(223, 119);
			this._constantSumErrorRangeOverScriptTextBox.Name = "_constantSumErrorRangeOverScriptTextBox";
			this._constantSumErrorRangeOverScriptTextBox.Numeric = false;
			this._constantSumErrorRangeOverScriptTextBox.Size = new System.Drawing.Size(145, 22);
			this._constantSumErrorRangeOverScriptTextBox.TabIndex = 4;
			// 
			// _constantSumErrorRangeUnderLabel
			// 
			this._constantSumErrorRangeUnderLabel.AutoSize = true;
			this._constantSumErrorRangeUnderLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._constantSumErrorRangeUnderLabel.Location = new System.Drawing.Point(20, 88);
			this._constantSumErrorRangeUnderLabel.Margin = new System.Windows.Forms.Padding(20, 0, 3, 0);
			this._constantSumErrorRangeUnderLabel.Name = "_constantSumErrorRangeUnderLabel";
			this._constantSumErrorRangeUnderLabel.Size = new System.Drawing.Size(197, 28);
			this._constantSumErrorRangeUnderLabel.TabIndex = 1;
			this._constantSumErrorRangeUnderLabel.Text = "Amount below the Total value allowable";
			this._constantSumErrorRangeUnderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _constantSumErrorRangeOverLabel
			// 
			this._constantSumErrorRangeOverLabel.AutoSize = true;
			this._constantSumErrorRangeOverLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._constantSumErrorRangeOverLabel.Location = new System.Drawing.Point(20, 116);
			this._constantSumErrorRangeOverLabel.Margin = new System.Windows.Forms.Padding(20, 0, 3, 0);
			this._constantSumErrorRangeOverLabel.Name = "_constantSumErrorRangeOverLabel";
			this._constantSumErrorRangeOverLabel.Size = new System.Drawing.Size(197, 28);
			this._constantSumErrorRangeOverLabel.TabIndex = 3;
			this._constantSumErrorRangeOverLabel.Text = "Amount above the Total value allowable";
			this._constantSumErrorRangeOverLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _constantSumErrorRangeUnderScriptTextBox
			// 
			this._constantSumErrorRangeUnderScriptTextBox.AllowDecimal = false;
			this._constantSumErrorRangeUnderScriptTextBox.AllowEmpty = false;
			this._constantSumErrorRangeUnderScriptTextBox.AllowNegative = true;
			this._constantSumErrorRangeUnderScriptTextBox.HtmlToolbar = false;
			this._constantSumErrorRangeUnderScriptTextBox.Location = new System.Drawing.Point(223, 91);
			this._constantSumErrorRangeUnderScriptTextBox.Name = "_constantSumErrorRangeUnderScriptTextBox";
			this._constantSumErrorRangeUnderScriptTextBox.Numeric = false;
			this._constantSumErrorRangeUnderScriptTextBox.Size = new System.Drawing.Size(145, 22);
			this._constantSumErrorRangeUnderScriptTextBox.TabIndex = 2;
			// 
			// _constantSumSettingsGroupBox
			// 
			this._constantSumSettingsGroupBox.Controls.Add(this.txtNumColumns);
			this._constantSumSettingsGroupBox.Controls.Add(this.txtTotal);
			this._constantSumSettingsGroupBox.Controls.Add(this.txtTotalLabel);
			this._constantSumSettingsGroupBox.Controls.Add(this.txtNumRespOpts);
			this._constantSumSettingsGroupBox.Controls.Add(this.chkIncludeTotal);
			this._constantSumSettingsGroupBox.Controls.Add(this.cmdEditTotalLabel);
			this._constantSumSettingsGroupBox.Controls.Add(this.chkAllowDecimals);
			this._constantSumSettingsGroupBox.Controls.Add(this.lblNumRespOpts);
			this._constantSumSettingsGroupBox.Controls.Add(this.lblNumColumns);
			this._constantSumSettingsGroupBox.Controls.Add(this.lblTotal);
			this._constantSumSettingsGroupBox.Controls.Add(this.imgRequireQuestionTip);
			this._constantSumSettingsGroupBox.Controls.Add(this.lblTotalLabel);
			this._constantSumSettingsGroupBox.Controls.Add(this.imgRequireNumericTip);
			this._constantSumSettingsGroupBox.Controls.Add(this.chkRequireResponse);
			this._constantSumSettingsGroupBox.Controls.Add(this.chkRequireSubResponse);
			this._constantSumSettingsGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._constantSumSettingsGroupBox.Location = new System.Drawing.Point(3, 3);
			this._constantSumSettingsGroupBox.Name = "_constantSumSettingsGroupBox";
			this._constantSumSettingsGroupBox.Size = new System.Drawing.Size(754, 161);
			this._constantSumSettingsGroupBox.TabIndex = 0;
			this._constantSumSettingsGroupBox.TabStop = false;
			this._constantSumSettingsGroupBox.Text = "Constant Sum Settings";
			// 
			// txtNumColumns
			// 
			this.txtNumColumns.Location = new System.Drawing.Point(136, 127);
			this.txtNumColumns.MaxLength = 2;
			this.txtNumColumns.Name = "txtNumColumns";
			this.txtNumColumns.Size = new System.Drawing.Size(33, 20);
			this.txtNumColumns.TabIndex = 6;
			this.txtNumColumns.Text = "0";
			this.txtNumColumns.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtTotal
			// 
			this.txtTotal.AllowDecimal = false;
			this.txtTotal.AllowEmpty = false;
			this.txtTotal.AllowNegative = true;
			this.txtTotal.HtmlToolbar = false;
			this.txtTotal.Location = new System.Drawing.Point(56, 20);
			this.txtTotal.Name = "txtTotal";
			this.txtTotal.Numeric = false;
			this.txtTotal.Size = new System.Drawing.Size(185, 22);
			this.txtTotal.TabIndex = 1;
			// 
			// txtTotalLabel
			// 
			this.txtTotalLabel.AcceptsTab = false;
			this.txtTotalLabel.BracketHighlightingInclusive = true;
			this.txtTotalLabel.BracketHighlightingVisible = true;
			document1.Multiline = false;
			this.txtTotalLabel.Document = document1;
			this.txtTotalLabel.HideSelection = true;
			this.txtTotalLabel.IndicatorMarginVisible = false;
			this.txtTotalLabel.Location = new System.Drawing.Point(355, 124);
			this.txtTotalLabel.Name = "txtTotalLabel";
			this.txtTotalLabel.ScrollBarType = (ActiproSoftware.SyntaxEditor.ScrollBarType)6;
			this.txtTotalLabel.SelectionMarginWidth = 5;
			this.txtTotalLabel.Size = new System.Drawing.Size(89, 22);
			this.txtTotalLabel.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
			this.txtTotalLabel.TabIndex = 11;
			// 
			// txtNumRespOpts
			// 
			this.txtNumRespOpts.AcceptsReturn = true;
			this.txtNumRespOpts.Enabled = false;
			this.txtNumRespOpts.Location = new System.Drawing.Point(136, 95);
			this.txtNumRespOpts.MaxLength = 0;
			this.txtNumRespOpts.Name = "txtNumRespOpts";
			this.txtNumRespOpts.Size = new System.Drawing.Size(33, 20);
			this.txtNumRespOpts.TabIndex = 4;
			// 
			// chkIncludeTotal
			// 
			this.chkIncludeTotal.Location = new System.Drawing.Point(272, 104);
			this.chkIncludeTotal.Name = "chkIncludeTotal";
			this.chkIncludeTotal.Size = new System.Drawing.Size(173, 17);
			this.chkIncludeTotal.TabIndex = 9;
			this.chkIncludeTotal.Text = "Include a \"Total\" at the Bottom";
			this.chkIncludeTotal.UseVisualStyleBackColor = true;
			this.chkIncludeTotal.CheckStateChanged += new System.EventHandler(this.IncludeTotalCheckBox_CheckStateChanged);
			// 
			// chkAllowDecimals
			// 
			this.chkAllowDecimals.Location = new System.Drawing.Point(56, 64);
			this.chkAllowDecimals.Name = "chkAllowDecimals";
			this.chkAllowDecimals.Size = new System.Drawing.Size(97, 17);
			this.chkAllowDecimals.TabIndex = 2;
			this.chkAllowDecimals.Text = "Allow Decimals";
			this.chkAllowDecimals.UseVisualStyleBackColor = true;
			// 
			// lblNumRespOpts
			// 
			this.lblNumRespOpts.Location = new System.Drawing.Point(11, 96);
			this.lblNumRespOpts.Name = "lblNumRespOpts";
			this.lblNumRespOpts.Size = new System.Drawing.Size(118, 17);
			this.lblNumRespOpts.TabIndex = 3;
			this.lblNumRespOpts.Text = "# Response Options";
			this.lblNumRespOpts.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblNumColumns
			// 
			this.lblNumColumns.Location = new System.Drawing.Point(14, 128);
			this.lblNumColumns.Name = "lblNumColumns";
			this.lblNumColumns.Size = new System.Drawing.Size(115, 17);
			this.lblNumColumns.TabIndex = 5;
			this.lblNumColumns.Text = "Number of Columns";
			this.lblNumColumns.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblTotal
			// 
			this.lblTotal.Location = new System.Drawing.Point(16, 24);
			this.lblTotal.Name = "lblTotal";
			this.lblTotal.Size = new System.Drawing.Size(33, 17);
			this.lblTotal.TabIndex = 0;
			this.lblTotal.Text = "Total";
			this.lblTotal.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// imgRequireQuestionTip
			// 
			this.imgRequireQuestionTip.Cursor = System.Windows.Forms.Cursors.Default;
			this.imgRequireQuestionTip.Image = global::LighthouseStudio.Core.Properties.Resources.info_16;
			this.imgRequireQuestionTip.Location = new System.Drawing.Point(441, 24);
			this.imgRequireQuestionTip.Name = "imgRequireQuestionTip";
			this.imgRequireQuestionTip.Size = new System.Drawing.Size(16, 16);
			this.imgRequireQuestionTip.TabIndex = 29;
			this.imgRequireQuestionTip.TabStop = false;
			this.imgRequireQuestionTip.Click += new System.EventHandler(this.RequireQuestionTip_Click);
			// 
			// lblTotalLabel
			// 
			this.lblTotalLabel.Enabled = false;
			this.lblTotalLabel.Location = new System.Drawing.Point(275, 127);
			this.lblTotalLabel.Name = "lblTotalLabel";
			this.lblTotalLabel.Size = new System.Drawing.Size(76, 17);
			this.lblTotalLabel.TabIndex = 10;
			this.lblTotalLabel.Text = "Total Label";
			this.lblTotalLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// imgRequireNumericTip
			// 
			this.imgRequireNumericTip.Image = global::LighthouseStudio.Core.Properties.Resources.info_16;
			this.imgRequireNumericTip.Location = new System.Drawing.Point(518, 64);
			this.imgRequireNumericTip.Name = "imgRequireNumericTip";
			this.imgRequireNumericTip.Size = new System.Drawing.Size(16, 16);
			this.imgRequireNumericTip.TabIndex = 30;
			this.imgRequireNumericTip.TabStop = false;
			this.imgRequireNumericTip.Click += new System.EventHandler(this.RequireNumericTip_Click);
			// 
			// chkRequireResponse
			// 
			this.chkRequireResponse.Location = new System.Drawing.Point(272, 24);
			this.chkRequireResponse.Name = "chkRequireResponse";
			this.chkRequireResponse.Size = new System.Drawing.Size(172, 17);
			this.chkRequireResponse.TabIndex = 7;
			this.chkRequireResponse.Text = "Require Response to Question";
			this.chkRequireResponse.UseVisualStyleBackColor = true;
			// 
			// chkRequireSubResponse
			// 
			this.chkRequireSubResponse.Location = new System.Drawing.Point(272, 64);
			this.chkRequireSubResponse.Name = "chkRequireSubResponse";
			this.chkRequireSubResponse.Size = new System.Drawing.Size(257, 17);
			this.chkRequireSubResponse.TabIndex = 8;
			this.chkRequireSubResponse.Text = "Require Response to each Individual Input Box";
			this.chkRequireSubResponse.UseVisualStyleBackColor = true;
			// 
			// _questionWidthGroupBox
			// 
			this._questionWidthGroupBox.Controls.Add(this.ctlQuestWidth);
			this._questionWidthGroupBox.Controls.Add(this.lblQuestWidth);
			this._questionWidthGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._questionWidthGroupBox.Location = new System.Drawing.Point(3, 170);
			this._questionWidthGroupBox.Name = "_questionWidthGroupBox";
			this._questionWidthGroupBox.Size = new System.Drawing.Size(754, 60);
			this._questionWidthGroupBox.TabIndex = 1;
			this._questionWidthGroupBox.TabStop = false;
			this._questionWidthGroupBox.Text = "Question Width";
			// 
			// ctlQuestWidth
			// 
			this.ctlQuestWidth.Location = new System.Drawing.Point(136, 26);
			this.ctlQuestWidth.MaxLength = 4;
			this.ctlQuestWidth.Name = "ctlQuestWidth";
			this.ctlQuestWidth.Size = new System.Drawing.Size(41, 20);
			this.ctlQuestWidth.TabIndex = 1;
			this.ctlQuestWidth.Text = "0";
			this.ctlQuestWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lblQuestWidth
			// 
			this.lblQuestWidth.Location = new System.Drawing.Point(8, 28);
			this.lblQuestWidth.Name = "lblQuestWidth";
			this.lblQuestWidth.Size = new System.Drawing.Size(121, 17);
			this.lblQuestWidth.TabIndex = 0;
			this.lblQuestWidth.Text = "Question Width (pixels)";
			this.lblQuestWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// _skipLogicTabPage
			// 
			this._skipLogicTabPage.Controls.Add(this.ctrlSkipLogic);
			this._skipLogicTabPage.Location = new System.Drawing.Point(4, 22);
			this._skipLogicTabPage.Name = "_skipLogicTabPage";
			this._skipLogicTabPage.Size = new System.Drawing.Size(192, 74);
			this._skipLogicTabPage.TabIndex = 3;
			this._skipLogicTabPage.Text = "Skip Logic";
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
			// ConstantSumQuestionSettingsForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(784, 561);
			this.ControlBox = false;
			this.Controls.Add(this._mainTableLayoutPanel);
			this.MinimumSize = new System.Drawing.Size(800, 600);
			this.Name = "ConstantSumQuestionSettingsForm";
			this.Padding = new System.Windows.Forms.Padding(5);
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Constant Sum Question";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ConstantSumQuestionSettingsForm_HelpRequested);
			this._tabControl.ResumeLayout(false);
			this._questionTextTabPage.ResumeLayout(false);
			this._questionTextTableLayoutPanel.ResumeLayout(false);
			this._responseOptionsTabPage.ResumeLayout(false);
			this._responseOptionsTableLayoutPanel.ResumeLayout(false);
			this._randomizeResponseOptionsGroupBox.ResumeLayout(false);
			this._responseOptionTableLayoutPanel.ResumeLayout(false);
			this._responseOptionTableLayoutPanel.PerformLayout();
			this._responseOptionFormatGroupBox.ResumeLayout(false);
			this._responseOptionFormatGroupBox.PerformLayout();
			this._settingsTabPage.ResumeLayout(false);
			this._settingsTableLayoutPanel.ResumeLayout(false);
			this._constantSumInputBoxWidthGroupBox.ResumeLayout(false);
			this._constantSumInputBoxWidthGroupBox.PerformLayout();
			this._constantSumInputBoxWidthTableLayoutPanel.ResumeLayout(false);
			this._constantSumInputBoxWidthTableLayoutPanel.PerformLayout();
			this._constantSumErrorRangeGroupBox.ResumeLayout(false);
			this._constantSumErrorRangeTableLayoutPanel.ResumeLayout(false);
			this._constantSumErrorRangeTableLayoutPanel.PerformLayout();
			this._constantSumSettingsGroupBox.ResumeLayout(false);
			this._constantSumSettingsGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.imgRequireQuestionTip)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imgRequireNumericTip)).EndInit();
			this._questionWidthGroupBox.ResumeLayout(false);
			this._questionWidthGroupBox.PerformLayout();
			this._skipLogicTabPage.ResumeLayout(false);
			this._mainTableLayoutPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
