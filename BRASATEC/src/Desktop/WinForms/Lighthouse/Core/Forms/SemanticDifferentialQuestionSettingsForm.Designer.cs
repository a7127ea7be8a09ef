namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    partial class SemanticDifferentialQuestionSettingsForm
    {
        private System.ComponentModel.IContainer components = null;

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
            this._tabControl = new System.Windows.Forms.TabControl();
            this._questionTextTabPage = new System.Windows.Forms.TabPage();
            this._questionTextTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._header1FormattedTextEditorControl = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl();
            this._footerFormattedTextEditorControl = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl();
            this._header2FormattedTextEditorControl = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl();
            this._responseOptionsTabPage = new System.Windows.Forms.TabPage();
            this.chkRequireResponse = new System.Windows.Forms.CheckBox();
            this.fraColumnRandomization = new System.Windows.Forms.GroupBox();
            this.imgRandCols = new System.Windows.Forms.PictureBox();
            this.optColumnRandomizationListItems = new System.Windows.Forms.RadioButton();
            this.optColumnRandomizationLists = new System.Windows.Forms.RadioButton();
            this.optColumnRandomizationNone = new System.Windows.Forms.RadioButton();
            this.fraRowRandomization = new System.Windows.Forms.GroupBox();
            this.imgRandRows = new System.Windows.Forms.PictureBox();
            this.chkRandomizeListItemOrder = new System.Windows.Forms.CheckBox();
            this.imgRowRandTip = new System.Windows.Forms.PictureBox();
            this.lblRandomizationHelp = new System.Windows.Forms.Label();
            this.fraScalePointValues = new System.Windows.Forms.GroupBox();
            this.ctlRightSideScalePointValue = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
            this.ctlLeftSideScalePointValue = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
            this.lblRightSideScalePointValue = new System.Windows.Forms.Label();
            this.lblLeftSideScalePointValue = new System.Windows.Forms.Label();
            this.optCustomScalePointValues = new System.Windows.Forms.RadioButton();
            this.optListAsScalePointValues = new System.Windows.Forms.RadioButton();
            this.fraAnchorText = new System.Windows.Forms.GroupBox();
            this.chkDisplayAnchorText = new System.Windows.Forms.CheckBox();
            this.ctlAnchorTextFormat = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.MiniFormattedTextEditorControl();
            this.lblAnchorText = new System.Windows.Forms.Label();
            this.cmdAnchorText = new System.Windows.Forms.Button();
            this.fraRightSideList = new System.Windows.Forms.GroupBox();
            this.ctlRightSideListFormat = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.MiniFormattedTextEditorControl();
            this.lblRightSideList = new System.Windows.Forms.Label();
            this.cmdRightSideList = new System.Windows.Forms.Button();
            this.fraLeftSideList = new System.Windows.Forms.GroupBox();
            this.ctlLeftSideListFormat = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.MiniFormattedTextEditorControl();
            this.lblLeftSideList = new System.Windows.Forms.Label();
            this.cmdLeftSideList = new System.Windows.Forms.Button();
            this._formatTabPage = new System.Windows.Forms.TabPage();
            this.fraQuestFormat = new System.Windows.Forms.GroupBox();
            this.optRadio = new System.Windows.Forms.RadioButton();
            this.lblResponseFormat = new System.Windows.Forms.Label();
            this.optSlider = new System.Windows.Forms.RadioButton();
            this.ctlQuestionWidth = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this.ctlCellBorder = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this.ctlLeftRightColWidth = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this.ctlCellPadding = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this.ctlAltColor2 = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView();
            this.ctlAltColor1 = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView();
            this.lblQuestionWidth = new System.Windows.Forms.Label();
            this.lblCellBorder = new System.Windows.Forms.Label();
            this.lblCellPadding = new System.Windows.Forms.Label();
            this.lblLeftRightColWidth = new System.Windows.Forms.Label();
            this.fraSliderSettings = new System.Windows.Forms.GroupBox();
            this.cmdEditSliderHandleGraphic = new System.Windows.Forms.Button();
            this.cmdSliderHandleGraphic = new System.Windows.Forms.Button();
            this.txtSliderHandleGraphic = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.lblSliderHandleGraphic = new System.Windows.Forms.Label();
            this.cboSliderHandleStartPosition = new System.Windows.Forms.ComboBox();
            this.ctlSliderHandleColor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView();
            this.ctlCustomSliderHandleStartPosition = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
            this.lblSliderHandleStartPosition = new System.Windows.Forms.Label();
            this.ctlSliderBarColor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView();
            this._skipLogicTabPage = new System.Windows.Forms.TabPage();
            this._skipEditorView = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.SkipEditorView();
            this._advancedButton = new System.Windows.Forms.Button();
            this._previewButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._okButton = new System.Windows.Forms.Button();
            this._renameButton = new System.Windows.Forms.Button();
            this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._tabControl.SuspendLayout();
            this._questionTextTabPage.SuspendLayout();
            this._questionTextTableLayoutPanel.SuspendLayout();
            this._responseOptionsTabPage.SuspendLayout();
            this.fraColumnRandomization.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgRandCols)).BeginInit();
            this.fraRowRandomization.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgRandRows)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgRowRandTip)).BeginInit();
            this.fraScalePointValues.SuspendLayout();
            this.fraAnchorText.SuspendLayout();
            this.fraRightSideList.SuspendLayout();
            this.fraLeftSideList.SuspendLayout();
            this._formatTabPage.SuspendLayout();
            this.fraQuestFormat.SuspendLayout();
            this.fraSliderSettings.SuspendLayout();
            this._skipLogicTabPage.SuspendLayout();
            this._mainTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tabControl
            // 
            this._mainTableLayoutPanel.SetColumnSpan(this._tabControl, 6);
            this._tabControl.Controls.Add(this._questionTextTabPage);
            this._tabControl.Controls.Add(this._responseOptionsTabPage);
            this._tabControl.Controls.Add(this._formatTabPage);
            this._tabControl.Controls.Add(this._skipLogicTabPage);
            this._tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tabControl.Location = new System.Drawing.Point(3, 3);
            this._tabControl.Name = "_tabControl";
            this._tabControl.SelectedIndex = 0;
            this._tabControl.Size = new System.Drawing.Size(768, 514);
            this._tabControl.TabIndex = 0;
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
            this._questionTextTableLayoutPanel.Controls.Add(this._footerFormattedTextEditorControl, 0, 2);
            this._questionTextTableLayoutPanel.Controls.Add(this._header2FormattedTextEditorControl, 0, 1);
            this._questionTextTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._questionTextTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._questionTextTableLayoutPanel.Name = "_questionTextTableLayoutPanel";
            this._questionTextTableLayoutPanel.RowCount = 3;
            this._questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this._questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this._questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this._questionTextTableLayoutPanel.Size = new System.Drawing.Size(760, 488);
            this._questionTextTableLayoutPanel.TabIndex = 0;
            // 
            // _header1FormattedTextEditorControl
            // 
            this._header1FormattedTextEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._header1FormattedTextEditorControl.Label = "Header 1";
            this._header1FormattedTextEditorControl.Location = new System.Drawing.Point(3, 3);
            this._header1FormattedTextEditorControl.Name = "_header1FormattedTextEditorControl";
            this._header1FormattedTextEditorControl.Size = new System.Drawing.Size(754, 156);
            this._header1FormattedTextEditorControl.TabIndex = 0;
            // 
            // _footerFormattedTextEditorControl
            // 
            this._footerFormattedTextEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._footerFormattedTextEditorControl.Label = "Footer";
            this._footerFormattedTextEditorControl.Location = new System.Drawing.Point(3, 327);
            this._footerFormattedTextEditorControl.Name = "_footerFormattedTextEditorControl";
            this._footerFormattedTextEditorControl.Size = new System.Drawing.Size(754, 158);
            this._footerFormattedTextEditorControl.TabIndex = 3;
            // 
            // _header2FormattedTextEditorControl
            // 
            this._header2FormattedTextEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._header2FormattedTextEditorControl.Label = "Header 2";
            this._header2FormattedTextEditorControl.Location = new System.Drawing.Point(3, 165);
            this._header2FormattedTextEditorControl.Name = "_header2FormattedTextEditorControl";
            this._header2FormattedTextEditorControl.Size = new System.Drawing.Size(754, 156);
            this._header2FormattedTextEditorControl.TabIndex = 1;
            // 
            // _responseOptionsTabPage
            // 
            this._responseOptionsTabPage.Controls.Add(this.chkRequireResponse);
            this._responseOptionsTabPage.Controls.Add(this.fraColumnRandomization);
            this._responseOptionsTabPage.Controls.Add(this.fraRowRandomization);
            this._responseOptionsTabPage.Controls.Add(this.fraScalePointValues);
            this._responseOptionsTabPage.Controls.Add(this.fraAnchorText);
            this._responseOptionsTabPage.Controls.Add(this.fraRightSideList);
            this._responseOptionsTabPage.Controls.Add(this.fraLeftSideList);
            this._responseOptionsTabPage.Location = new System.Drawing.Point(4, 22);
            this._responseOptionsTabPage.Name = "_responseOptionsTabPage";
            this._responseOptionsTabPage.Size = new System.Drawing.Size(760, 488);
            this._responseOptionsTabPage.TabIndex = 1;
            this._responseOptionsTabPage.Text = "Response Options";
            // 
            // chkRequireResponse
            // 
            this.chkRequireResponse.AutoSize = true;
            this.chkRequireResponse.Location = new System.Drawing.Point(18, 371);
            this.chkRequireResponse.Name = "chkRequireResponse";
            this.chkRequireResponse.Size = new System.Drawing.Size(168, 17);
            this.chkRequireResponse.TabIndex = 4;
            this.chkRequireResponse.Text = "Require response to each row";
            this.chkRequireResponse.UseVisualStyleBackColor = true;
            // 
            // fraColumnRandomization
            // 
            this.fraColumnRandomization.Controls.Add(this.imgRandCols);
            this.fraColumnRandomization.Controls.Add(this.optColumnRandomizationListItems);
            this.fraColumnRandomization.Controls.Add(this.optColumnRandomizationLists);
            this.fraColumnRandomization.Controls.Add(this.optColumnRandomizationNone);
            this.fraColumnRandomization.Location = new System.Drawing.Point(450, 203);
            this.fraColumnRandomization.Name = "fraColumnRandomization";
            this.fraColumnRandomization.Size = new System.Drawing.Size(306, 270);
            this.fraColumnRandomization.TabIndex = 6;
            this.fraColumnRandomization.TabStop = false;
            this.fraColumnRandomization.Text = "Column Randomization (Left/Right Display)";
            // 
            // imgRandCols
            // 
            this.imgRandCols.Location = new System.Drawing.Point(26, 137);
            this.imgRandCols.Name = "imgRandCols";
            this.imgRandCols.Size = new System.Drawing.Size(187, 91);
            this.imgRandCols.TabIndex = 3;
            this.imgRandCols.TabStop = false;
            // 
            // optColumnRandomizationListItems
            // 
            this.optColumnRandomizationListItems.AutoSize = true;
            this.optColumnRandomizationListItems.Location = new System.Drawing.Point(26, 103);
            this.optColumnRandomizationListItems.Name = "optColumnRandomizationListItems";
            this.optColumnRandomizationListItems.Size = new System.Drawing.Size(179, 17);
            this.optColumnRandomizationListItems.TabIndex = 2;
            this.optColumnRandomizationListItems.TabStop = true;
            this.optColumnRandomizationListItems.Text = "Randomly switch individual items";
            this.optColumnRandomizationListItems.UseVisualStyleBackColor = true;
            this.optColumnRandomizationListItems.CheckedChanged += new System.EventHandler(this.optColumnRandomizationListItems_CheckedChanged);
            // 
            // optColumnRandomizationLists
            // 
            this.optColumnRandomizationLists.AutoSize = true;
            this.optColumnRandomizationLists.Location = new System.Drawing.Point(26, 67);
            this.optColumnRandomizationLists.Name = "optColumnRandomizationLists";
            this.optColumnRandomizationLists.Size = new System.Drawing.Size(147, 17);
            this.optColumnRandomizationLists.TabIndex = 1;
            this.optColumnRandomizationLists.TabStop = true;
            this.optColumnRandomizationLists.Text = "Randomly switch columns";
            this.optColumnRandomizationLists.UseVisualStyleBackColor = true;
            this.optColumnRandomizationLists.CheckedChanged += new System.EventHandler(this.optColumnRandomizationLists_CheckedChanged);
            // 
            // optColumnRandomizationNone
            // 
            this.optColumnRandomizationNone.AutoSize = true;
            this.optColumnRandomizationNone.Location = new System.Drawing.Point(26, 36);
            this.optColumnRandomizationNone.Name = "optColumnRandomizationNone";
            this.optColumnRandomizationNone.Size = new System.Drawing.Size(51, 17);
            this.optColumnRandomizationNone.TabIndex = 0;
            this.optColumnRandomizationNone.TabStop = true;
            this.optColumnRandomizationNone.Text = "None";
            this.optColumnRandomizationNone.UseVisualStyleBackColor = true;
            this.optColumnRandomizationNone.CheckedChanged += new System.EventHandler(this.optColumnRandomizationNone_CheckedChanged);
            // 
            // fraRowRandomization
            // 
            this.fraRowRandomization.Controls.Add(this.imgRandRows);
            this.fraRowRandomization.Controls.Add(this.chkRandomizeListItemOrder);
            this.fraRowRandomization.Controls.Add(this.imgRowRandTip);
            this.fraRowRandomization.Controls.Add(this.lblRandomizationHelp);
            this.fraRowRandomization.Location = new System.Drawing.Point(450, 3);
            this.fraRowRandomization.Name = "fraRowRandomization";
            this.fraRowRandomization.Size = new System.Drawing.Size(306, 195);
            this.fraRowRandomization.TabIndex = 5;
            this.fraRowRandomization.TabStop = false;
            this.fraRowRandomization.Text = "Row Randomization";
            // 
            // imgRandRows
            // 
            this.imgRandRows.Location = new System.Drawing.Point(25, 68);
            this.imgRandRows.Name = "imgRandRows";
            this.imgRandRows.Size = new System.Drawing.Size(161, 106);
            this.imgRandRows.TabIndex = 40;
            this.imgRandRows.TabStop = false;
            // 
            // chkRandomizeListItemOrder
            // 
            this.chkRandomizeListItemOrder.AutoSize = true;
            this.chkRandomizeListItemOrder.Location = new System.Drawing.Point(14, 26);
            this.chkRandomizeListItemOrder.Name = "chkRandomizeListItemOrder";
            this.chkRandomizeListItemOrder.Size = new System.Drawing.Size(104, 17);
            this.chkRandomizeListItemOrder.TabIndex = 39;
            this.chkRandomizeListItemOrder.Text = "Randomize rows";
            this.chkRandomizeListItemOrder.UseVisualStyleBackColor = true;
            this.chkRandomizeListItemOrder.CheckedChanged += new System.EventHandler(this.chkRandomizeListItemOrder_CheckedChanged);
            // 
            // imgRowRandTip
            // 
            this.imgRowRandTip.Image = global::LighthouseStudio.Core.Properties.Resources.info_32;
            this.imgRowRandTip.Location = new System.Drawing.Point(206, 68);
            this.imgRowRandTip.Name = "imgRowRandTip";
            this.imgRowRandTip.Size = new System.Drawing.Size(32, 32);
            this.imgRowRandTip.TabIndex = 38;
            this.imgRowRandTip.TabStop = false;
            this.imgRowRandTip.Click += new System.EventHandler(this.imgRowRandTip_Click);
            // 
            // lblRandomizationHelp
            // 
            this.lblRandomizationHelp.Location = new System.Drawing.Point(11, 30);
            this.lblRandomizationHelp.Name = "lblRandomizationHelp";
            this.lblRandomizationHelp.Size = new System.Drawing.Size(281, 48);
            this.lblRandomizationHelp.TabIndex = 0;
            this.lblRandomizationHelp.Text = "To randomize a constructed list, include a Randomize( ) function in the constructe" +
    "d list instructions.";
            // 
            // fraScalePointValues
            // 
            this.fraScalePointValues.Controls.Add(this.ctlRightSideScalePointValue);
            this.fraScalePointValues.Controls.Add(this.ctlLeftSideScalePointValue);
            this.fraScalePointValues.Controls.Add(this.lblRightSideScalePointValue);
            this.fraScalePointValues.Controls.Add(this.lblLeftSideScalePointValue);
            this.fraScalePointValues.Controls.Add(this.optCustomScalePointValues);
            this.fraScalePointValues.Controls.Add(this.optListAsScalePointValues);
            this.fraScalePointValues.Location = new System.Drawing.Point(3, 203);
            this.fraScalePointValues.Name = "fraScalePointValues";
            this.fraScalePointValues.Size = new System.Drawing.Size(443, 151);
            this.fraScalePointValues.TabIndex = 3;
            this.fraScalePointValues.TabStop = false;
            this.fraScalePointValues.Text = "Saved Values";
            // 
            // ctlRightSideScalePointValue
            // 
            this.ctlRightSideScalePointValue.AllowDecimal = false;
            this.ctlRightSideScalePointValue.AllowEmpty = false;
            this.ctlRightSideScalePointValue.AllowNegative = true;
            this.ctlRightSideScalePointValue.AutoSize = true;
            this.ctlRightSideScalePointValue.HtmlToolbar = false;
            this.ctlRightSideScalePointValue.Location = new System.Drawing.Point(125, 101);
            this.ctlRightSideScalePointValue.Name = "ctlRightSideScalePointValue";
            this.ctlRightSideScalePointValue.Numeric = false;
            this.ctlRightSideScalePointValue.Size = new System.Drawing.Size(143, 22);
            this.ctlRightSideScalePointValue.TabIndex = 5;
            // 
            // ctlLeftSideScalePointValue
            // 
            this.ctlLeftSideScalePointValue.AllowDecimal = false;
            this.ctlLeftSideScalePointValue.AllowEmpty = false;
            this.ctlLeftSideScalePointValue.AllowNegative = true;
            this.ctlLeftSideScalePointValue.AutoSize = true;
            this.ctlLeftSideScalePointValue.HtmlToolbar = false;
            this.ctlLeftSideScalePointValue.Location = new System.Drawing.Point(125, 63);
            this.ctlLeftSideScalePointValue.Name = "ctlLeftSideScalePointValue";
            this.ctlLeftSideScalePointValue.Numeric = false;
            this.ctlLeftSideScalePointValue.Size = new System.Drawing.Size(143, 22);
            this.ctlLeftSideScalePointValue.TabIndex = 3;
            // 
            // lblRightSideScalePointValue
            // 
            this.lblRightSideScalePointValue.Location = new System.Drawing.Point(18, 108);
            this.lblRightSideScalePointValue.Name = "lblRightSideScalePointValue";
            this.lblRightSideScalePointValue.Size = new System.Drawing.Size(102, 14);
            this.lblRightSideScalePointValue.TabIndex = 4;
            this.lblRightSideScalePointValue.Text = "Right-Side Value";
            this.lblRightSideScalePointValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblLeftSideScalePointValue
            // 
            this.lblLeftSideScalePointValue.Location = new System.Drawing.Point(20, 69);
            this.lblLeftSideScalePointValue.Name = "lblLeftSideScalePointValue";
            this.lblLeftSideScalePointValue.Size = new System.Drawing.Size(100, 14);
            this.lblLeftSideScalePointValue.TabIndex = 2;
            this.lblLeftSideScalePointValue.Text = "Left-Side Value";
            this.lblLeftSideScalePointValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // optCustomScalePointValues
            // 
            this.optCustomScalePointValues.AutoSize = true;
            this.optCustomScalePointValues.Location = new System.Drawing.Point(14, 40);
            this.optCustomScalePointValues.Name = "optCustomScalePointValues";
            this.optCustomScalePointValues.Size = new System.Drawing.Size(129, 17);
            this.optCustomScalePointValues.TabIndex = 1;
            this.optCustomScalePointValues.TabStop = true;
            this.optCustomScalePointValues.Text = "Custom Saved Values";
            this.optCustomScalePointValues.UseVisualStyleBackColor = true;
            this.optCustomScalePointValues.CheckedChanged += new System.EventHandler(this.optCustomScalePointValues_CheckedChanged);
            // 
            // optListAsScalePointValues
            // 
            this.optListAsScalePointValues.AutoSize = true;
            this.optListAsScalePointValues.Location = new System.Drawing.Point(14, 16);
            this.optListAsScalePointValues.Name = "optListAsScalePointValues";
            this.optListAsScalePointValues.Size = new System.Drawing.Size(272, 17);
            this.optListAsScalePointValues.TabIndex = 0;
            this.optListAsScalePointValues.TabStop = true;
            this.optListAsScalePointValues.Text = "Use Scale Anchor Text List Values as Saved Values";
            this.optListAsScalePointValues.UseVisualStyleBackColor = true;
            // 
            // fraAnchorText
            // 
            this.fraAnchorText.Controls.Add(this.chkDisplayAnchorText);
            this.fraAnchorText.Controls.Add(this.ctlAnchorTextFormat);
            this.fraAnchorText.Controls.Add(this.lblAnchorText);
            this.fraAnchorText.Controls.Add(this.cmdAnchorText);
            this.fraAnchorText.Location = new System.Drawing.Point(3, 91);
            this.fraAnchorText.Name = "fraAnchorText";
            this.fraAnchorText.Size = new System.Drawing.Size(443, 107);
            this.fraAnchorText.TabIndex = 2;
            this.fraAnchorText.TabStop = false;
            this.fraAnchorText.Text = "Scale Anchor Text";
            // 
            // chkDisplayAnchorText
            // 
            this.chkDisplayAnchorText.AutoSize = true;
            this.chkDisplayAnchorText.Location = new System.Drawing.Point(39, 23);
            this.chkDisplayAnchorText.Name = "chkDisplayAnchorText";
            this.chkDisplayAnchorText.Size = new System.Drawing.Size(151, 17);
            this.chkDisplayAnchorText.TabIndex = 0;
            this.chkDisplayAnchorText.Text = "Display Scale Anchor Text";
            this.chkDisplayAnchorText.UseVisualStyleBackColor = true;
            this.chkDisplayAnchorText.CheckedChanged += new System.EventHandler(this.chkDisplayAnchorText_CheckedChanged);
            // 
            // ctlAnchorTextFormat
            // 
            this.ctlAnchorTextFormat.AutoSize = true;
            this.ctlAnchorTextFormat.Label = "";
            this.ctlAnchorTextFormat.Location = new System.Drawing.Point(158, 44);
            this.ctlAnchorTextFormat.Name = "ctlAnchorTextFormat";
            this.ctlAnchorTextFormat.ShowLabel = false;
            this.ctlAnchorTextFormat.Size = new System.Drawing.Size(28, 28);
            this.ctlAnchorTextFormat.TabIndex = 2;
            // 
            // lblAnchorText
            // 
            this.lblAnchorText.AutoSize = true;
            this.lblAnchorText.Location = new System.Drawing.Point(45, 80);
            this.lblAnchorText.Name = "lblAnchorText";
            this.lblAnchorText.Size = new System.Drawing.Size(79, 13);
            this.lblAnchorText.TabIndex = 3;
            this.lblAnchorText.Text = "<not specified>";
            // 
            // cmdAnchorText
            // 
            this.cmdAnchorText.Location = new System.Drawing.Point(32, 44);
            this.cmdAnchorText.Name = "cmdAnchorText";
            this.cmdAnchorText.Size = new System.Drawing.Size(109, 25);
            this.cmdAnchorText.TabIndex = 1;
            this.cmdAnchorText.Text = "Specify List...";
            this.cmdAnchorText.UseVisualStyleBackColor = true;
            this.cmdAnchorText.Click += new System.EventHandler(this.cmdAnchorText_Click);
            // 
            // fraRightSideList
            // 
            this.fraRightSideList.Controls.Add(this.ctlRightSideListFormat);
            this.fraRightSideList.Controls.Add(this.lblRightSideList);
            this.fraRightSideList.Controls.Add(this.cmdRightSideList);
            this.fraRightSideList.Location = new System.Drawing.Point(226, 3);
            this.fraRightSideList.Name = "fraRightSideList";
            this.fraRightSideList.Size = new System.Drawing.Size(220, 85);
            this.fraRightSideList.TabIndex = 1;
            this.fraRightSideList.TabStop = false;
            this.fraRightSideList.Text = "Right-Side List";
            // 
            // ctlRightSideListFormat
            // 
            this.ctlRightSideListFormat.AutoSize = true;
            this.ctlRightSideListFormat.Label = "";
            this.ctlRightSideListFormat.Location = new System.Drawing.Point(160, 24);
            this.ctlRightSideListFormat.Name = "ctlRightSideListFormat";
            this.ctlRightSideListFormat.ShowLabel = false;
            this.ctlRightSideListFormat.Size = new System.Drawing.Size(28, 28);
            this.ctlRightSideListFormat.TabIndex = 1;
            // 
            // lblRightSideList
            // 
            this.lblRightSideList.AutoSize = true;
            this.lblRightSideList.Location = new System.Drawing.Point(48, 58);
            this.lblRightSideList.Name = "lblRightSideList";
            this.lblRightSideList.Size = new System.Drawing.Size(79, 13);
            this.lblRightSideList.TabIndex = 2;
            this.lblRightSideList.Text = "<not specified>";
            // 
            // cmdRightSideList
            // 
            this.cmdRightSideList.Location = new System.Drawing.Point(32, 24);
            this.cmdRightSideList.Name = "cmdRightSideList";
            this.cmdRightSideList.Size = new System.Drawing.Size(109, 25);
            this.cmdRightSideList.TabIndex = 0;
            this.cmdRightSideList.Text = "Specify List...";
            this.cmdRightSideList.UseVisualStyleBackColor = true;
            this.cmdRightSideList.Click += new System.EventHandler(this.cmdRightSideList_Click);
            // 
            // fraLeftSideList
            // 
            this.fraLeftSideList.Controls.Add(this.ctlLeftSideListFormat);
            this.fraLeftSideList.Controls.Add(this.lblLeftSideList);
            this.fraLeftSideList.Controls.Add(this.cmdLeftSideList);
            this.fraLeftSideList.Location = new System.Drawing.Point(3, 3);
            this.fraLeftSideList.Name = "fraLeftSideList";
            this.fraLeftSideList.Size = new System.Drawing.Size(219, 85);
            this.fraLeftSideList.TabIndex = 0;
            this.fraLeftSideList.TabStop = false;
            this.fraLeftSideList.Text = "Left-Side List";
            // 
            // ctlLeftSideListFormat
            // 
            this.ctlLeftSideListFormat.AutoSize = true;
            this.ctlLeftSideListFormat.Label = "";
            this.ctlLeftSideListFormat.Location = new System.Drawing.Point(158, 22);
            this.ctlLeftSideListFormat.Name = "ctlLeftSideListFormat";
            this.ctlLeftSideListFormat.ShowLabel = false;
            this.ctlLeftSideListFormat.Size = new System.Drawing.Size(28, 28);
            this.ctlLeftSideListFormat.TabIndex = 1;
            // 
            // lblLeftSideList
            // 
            this.lblLeftSideList.AutoSize = true;
            this.lblLeftSideList.Location = new System.Drawing.Point(45, 58);
            this.lblLeftSideList.Name = "lblLeftSideList";
            this.lblLeftSideList.Size = new System.Drawing.Size(79, 13);
            this.lblLeftSideList.TabIndex = 2;
            this.lblLeftSideList.Text = "<not specified>";
            // 
            // cmdLeftSideList
            // 
            this.cmdLeftSideList.Location = new System.Drawing.Point(32, 22);
            this.cmdLeftSideList.Name = "cmdLeftSideList";
            this.cmdLeftSideList.Size = new System.Drawing.Size(109, 25);
            this.cmdLeftSideList.TabIndex = 0;
            this.cmdLeftSideList.Text = "Specify List...";
            this.cmdLeftSideList.UseVisualStyleBackColor = true;
            this.cmdLeftSideList.Click += new System.EventHandler(this.cmdLeftSideList_Click);
            // 
            // _formatTabPage
            // 
            this._formatTabPage.Controls.Add(this.fraQuestFormat);
            this._formatTabPage.Controls.Add(this.fraSliderSettings);
            this._formatTabPage.Location = new System.Drawing.Point(4, 22);
            this._formatTabPage.Name = "_formatTabPage";
            this._formatTabPage.Size = new System.Drawing.Size(760, 488);
            this._formatTabPage.TabIndex = 2;
            this._formatTabPage.Text = "Format";
            // 
            // fraQuestFormat
            // 
            this.fraQuestFormat.Controls.Add(this.optRadio);
            this.fraQuestFormat.Controls.Add(this.lblResponseFormat);
            this.fraQuestFormat.Controls.Add(this.optSlider);
            this.fraQuestFormat.Controls.Add(this.ctlQuestionWidth);
            this.fraQuestFormat.Controls.Add(this.ctlCellBorder);
            this.fraQuestFormat.Controls.Add(this.ctlLeftRightColWidth);
            this.fraQuestFormat.Controls.Add(this.ctlCellPadding);
            this.fraQuestFormat.Controls.Add(this.ctlAltColor2);
            this.fraQuestFormat.Controls.Add(this.ctlAltColor1);
            this.fraQuestFormat.Controls.Add(this.lblQuestionWidth);
            this.fraQuestFormat.Controls.Add(this.lblCellBorder);
            this.fraQuestFormat.Controls.Add(this.lblCellPadding);
            this.fraQuestFormat.Controls.Add(this.lblLeftRightColWidth);
            this.fraQuestFormat.Location = new System.Drawing.Point(2, 2);
            this.fraQuestFormat.Name = "fraQuestFormat";
            this.fraQuestFormat.Size = new System.Drawing.Size(562, 268);
            this.fraQuestFormat.TabIndex = 0;
            this.fraQuestFormat.TabStop = false;
            this.fraQuestFormat.Text = "Question Format";
            // 
            // optRadio
            // 
            this.optRadio.AutoSize = true;
            this.optRadio.Location = new System.Drawing.Point(275, 237);
            this.optRadio.Name = "optRadio";
            this.optRadio.Size = new System.Drawing.Size(92, 17);
            this.optRadio.TabIndex = 12;
            this.optRadio.TabStop = true;
            this.optRadio.Text = "Radio Buttons";
            this.optRadio.UseVisualStyleBackColor = true;
            // 
            // lblResponseFormat
            // 
            this.lblResponseFormat.Location = new System.Drawing.Point(165, 206);
            this.lblResponseFormat.Name = "lblResponseFormat";
            this.lblResponseFormat.Size = new System.Drawing.Size(100, 23);
            this.lblResponseFormat.TabIndex = 10;
            this.lblResponseFormat.Text = "Response Format";
            this.lblResponseFormat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // optSlider
            // 
            this.optSlider.AutoSize = true;
            this.optSlider.Location = new System.Drawing.Point(275, 209);
            this.optSlider.Name = "optSlider";
            this.optSlider.Size = new System.Drawing.Size(51, 17);
            this.optSlider.TabIndex = 11;
            this.optSlider.TabStop = true;
            this.optSlider.Text = "Slider";
            this.optSlider.UseVisualStyleBackColor = true;
            this.optSlider.CheckedChanged += new System.EventHandler(this.optSlider_CheckedChanged);
            // 
            // ctlQuestionWidth
            // 
            this.ctlQuestionWidth.Location = new System.Drawing.Point(275, 17);
            this.ctlQuestionWidth.MaxLength = 4;
            this.ctlQuestionWidth.Name = "ctlQuestionWidth";
            this.ctlQuestionWidth.Size = new System.Drawing.Size(34, 20);
            this.ctlQuestionWidth.TabIndex = 1;
            this.ctlQuestionWidth.Text = "0";
            this.ctlQuestionWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // ctlCellBorder
            // 
            this.ctlCellBorder.Location = new System.Drawing.Point(275, 67);
            this.ctlCellBorder.MaxLength = 4;
            this.ctlCellBorder.Name = "ctlCellBorder";
            this.ctlCellBorder.Size = new System.Drawing.Size(34, 20);
            this.ctlCellBorder.TabIndex = 5;
            this.ctlCellBorder.Text = "0";
            this.ctlCellBorder.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // ctlLeftRightColWidth
            // 
            this.ctlLeftRightColWidth.Location = new System.Drawing.Point(275, 41);
            this.ctlLeftRightColWidth.MaxLength = 3;
            this.ctlLeftRightColWidth.Name = "ctlLeftRightColWidth";
            this.ctlLeftRightColWidth.Size = new System.Drawing.Size(34, 20);
            this.ctlLeftRightColWidth.TabIndex = 3;
            this.ctlLeftRightColWidth.Text = "0";
            this.ctlLeftRightColWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // ctlCellPadding
            // 
            this.ctlCellPadding.Location = new System.Drawing.Point(275, 94);
            this.ctlCellPadding.MaxLength = 4;
            this.ctlCellPadding.Name = "ctlCellPadding";
            this.ctlCellPadding.Size = new System.Drawing.Size(34, 20);
            this.ctlCellPadding.TabIndex = 7;
            this.ctlCellPadding.Text = "0";
            this.ctlCellPadding.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // ctlAltColor2
            // 
            this.ctlAltColor2.AutoSize = true;
            this.ctlAltColor2.Caption = "Alternating Color #2";
            this.ctlAltColor2.Color = "";
            this.ctlAltColor2.Location = new System.Drawing.Point(137, 166);
            this.ctlAltColor2.MaximumSize = new System.Drawing.Size(800, 26);
            this.ctlAltColor2.MinimumSize = new System.Drawing.Size(100, 26);
            this.ctlAltColor2.Name = "ctlAltColor2";
            this.ctlAltColor2.Size = new System.Drawing.Size(194, 26);
            this.ctlAltColor2.TabIndex = 9;
            // 
            // ctlAltColor1
            // 
            this.ctlAltColor1.AutoSize = true;
            this.ctlAltColor1.Caption = "Alternating Color #1";
            this.ctlAltColor1.Color = "";
            this.ctlAltColor1.Location = new System.Drawing.Point(137, 128);
            this.ctlAltColor1.MaximumSize = new System.Drawing.Size(800, 26);
            this.ctlAltColor1.MinimumSize = new System.Drawing.Size(100, 26);
            this.ctlAltColor1.Name = "ctlAltColor1";
            this.ctlAltColor1.Size = new System.Drawing.Size(194, 26);
            this.ctlAltColor1.TabIndex = 8;
            // 
            // lblQuestionWidth
            // 
            this.lblQuestionWidth.Location = new System.Drawing.Point(27, 17);
            this.lblQuestionWidth.Name = "lblQuestionWidth";
            this.lblQuestionWidth.Size = new System.Drawing.Size(246, 20);
            this.lblQuestionWidth.TabIndex = 0;
            this.lblQuestionWidth.Text = "Question Width (pixels)";
            this.lblQuestionWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblCellBorder
            // 
            this.lblCellBorder.Location = new System.Drawing.Point(124, 67);
            this.lblCellBorder.Name = "lblCellBorder";
            this.lblCellBorder.Size = new System.Drawing.Size(150, 20);
            this.lblCellBorder.TabIndex = 4;
            this.lblCellBorder.Text = "Cell Border (pixels)";
            this.lblCellBorder.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblCellPadding
            // 
            this.lblCellPadding.Location = new System.Drawing.Point(124, 94);
            this.lblCellPadding.Name = "lblCellPadding";
            this.lblCellPadding.Size = new System.Drawing.Size(150, 20);
            this.lblCellPadding.TabIndex = 6;
            this.lblCellPadding.Text = "Cell Padding (pixels)";
            this.lblCellPadding.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblLeftRightColWidth
            // 
            this.lblLeftRightColWidth.Location = new System.Drawing.Point(24, 41);
            this.lblLeftRightColWidth.Name = "lblLeftRightColWidth";
            this.lblLeftRightColWidth.Size = new System.Drawing.Size(250, 20);
            this.lblLeftRightColWidth.TabIndex = 2;
            this.lblLeftRightColWidth.Text = "Width of Left and Right Columns (%)";
            this.lblLeftRightColWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // fraSliderSettings
            // 
            this.fraSliderSettings.Controls.Add(this.cmdEditSliderHandleGraphic);
            this.fraSliderSettings.Controls.Add(this.cmdSliderHandleGraphic);
            this.fraSliderSettings.Controls.Add(this.txtSliderHandleGraphic);
            this.fraSliderSettings.Controls.Add(this.lblSliderHandleGraphic);
            this.fraSliderSettings.Controls.Add(this.cboSliderHandleStartPosition);
            this.fraSliderSettings.Controls.Add(this.ctlSliderHandleColor);
            this.fraSliderSettings.Controls.Add(this.ctlCustomSliderHandleStartPosition);
            this.fraSliderSettings.Controls.Add(this.lblSliderHandleStartPosition);
            this.fraSliderSettings.Controls.Add(this.ctlSliderBarColor);
            this.fraSliderSettings.Location = new System.Drawing.Point(2, 273);
            this.fraSliderSettings.Name = "fraSliderSettings";
            this.fraSliderSettings.Size = new System.Drawing.Size(562, 179);
            this.fraSliderSettings.TabIndex = 1;
            this.fraSliderSettings.TabStop = false;
            this.fraSliderSettings.Text = "Slider Settings";
            // 
            // cmdEditSliderHandleGraphic
            // 
            this.cmdEditSliderHandleGraphic.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_16;
            this.cmdEditSliderHandleGraphic.Location = new System.Drawing.Point(477, 132);
            this.cmdEditSliderHandleGraphic.Name = "cmdEditSliderHandleGraphic";
            this.cmdEditSliderHandleGraphic.Size = new System.Drawing.Size(27, 27);
            this.cmdEditSliderHandleGraphic.TabIndex = 10;
            this.cmdEditSliderHandleGraphic.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdEditSliderHandleGraphic.UseVisualStyleBackColor = true;
            this.cmdEditSliderHandleGraphic.Click += new System.EventHandler(this.cmdEditSliderHandleGraphic_Click);
            // 
            // cmdSliderHandleGraphic
            // 
            this.cmdSliderHandleGraphic.Image = global::LighthouseStudio.Core.Properties.Resources.camera_16;
            this.cmdSliderHandleGraphic.Location = new System.Drawing.Point(446, 132);
            this.cmdSliderHandleGraphic.Name = "cmdSliderHandleGraphic";
            this.cmdSliderHandleGraphic.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdSliderHandleGraphic.Size = new System.Drawing.Size(27, 27);
            this.cmdSliderHandleGraphic.TabIndex = 9;
            this.cmdSliderHandleGraphic.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdSliderHandleGraphic.UseVisualStyleBackColor = true;
            this.cmdSliderHandleGraphic.Click += new System.EventHandler(this.cmdSliderHandleGraphic_Click);
            // 
            // txtSliderHandleGraphic
            // 
            this.txtSliderHandleGraphic.AcceptsTab = false;
            this.txtSliderHandleGraphic.BracketHighlightingInclusive = true;
            this.txtSliderHandleGraphic.BracketHighlightingVisible = true;
            document1.Multiline = false;
            this.txtSliderHandleGraphic.Document = document1;
            this.txtSliderHandleGraphic.HideSelection = true;
            this.txtSliderHandleGraphic.IndicatorMarginVisible = false;
            this.txtSliderHandleGraphic.Location = new System.Drawing.Point(275, 135);
            this.txtSliderHandleGraphic.Name = "txtSliderHandleGraphic";
            this.txtSliderHandleGraphic.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.Horizontal;
            this.txtSliderHandleGraphic.SelectionMarginWidth = 5;
            this.txtSliderHandleGraphic.Size = new System.Drawing.Size(165, 22);
            this.txtSliderHandleGraphic.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this.txtSliderHandleGraphic.TabIndex = 8;
            // 
            // lblSliderHandleGraphic
            // 
            this.lblSliderHandleGraphic.Location = new System.Drawing.Point(95, 137);
            this.lblSliderHandleGraphic.Name = "lblSliderHandleGraphic";
            this.lblSliderHandleGraphic.Size = new System.Drawing.Size(175, 20);
            this.lblSliderHandleGraphic.TabIndex = 7;
            this.lblSliderHandleGraphic.Text = "Handle Graphic";
            this.lblSliderHandleGraphic.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboSliderHandleStartPosition
            // 
            this.cboSliderHandleStartPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSliderHandleStartPosition.Location = new System.Drawing.Point(275, 19);
            this.cboSliderHandleStartPosition.Name = "cboSliderHandleStartPosition";
            this.cboSliderHandleStartPosition.Size = new System.Drawing.Size(127, 21);
            this.cboSliderHandleStartPosition.TabIndex = 1;
            this.cboSliderHandleStartPosition.SelectedIndexChanged += new System.EventHandler(this.cboSliderHandleStartPosition_SelectedIndexChanged);
            // 
            // ctlSliderHandleColor
            // 
            this.ctlSliderHandleColor.AutoSize = true;
            this.ctlSliderHandleColor.Caption = "Handle Color";
            this.ctlSliderHandleColor.Color = "";
            this.ctlSliderHandleColor.Location = new System.Drawing.Point(98, 53);
            this.ctlSliderHandleColor.MaximumSize = new System.Drawing.Size(800, 26);
            this.ctlSliderHandleColor.MinimumSize = new System.Drawing.Size(100, 26);
            this.ctlSliderHandleColor.Name = "ctlSliderHandleColor";
            this.ctlSliderHandleColor.Size = new System.Drawing.Size(233, 26);
            this.ctlSliderHandleColor.TabIndex = 3;
            // 
            // ctlCustomSliderHandleStartPosition
            // 
            this.ctlCustomSliderHandleStartPosition.AllowDecimal = false;
            this.ctlCustomSliderHandleStartPosition.AllowEmpty = false;
            this.ctlCustomSliderHandleStartPosition.AllowNegative = true;
            this.ctlCustomSliderHandleStartPosition.AutoSize = true;
            this.ctlCustomSliderHandleStartPosition.HtmlToolbar = false;
            this.ctlCustomSliderHandleStartPosition.Location = new System.Drawing.Point(416, 16);
            this.ctlCustomSliderHandleStartPosition.Name = "ctlCustomSliderHandleStartPosition";
            this.ctlCustomSliderHandleStartPosition.Numeric = false;
            this.ctlCustomSliderHandleStartPosition.Size = new System.Drawing.Size(143, 22);
            this.ctlCustomSliderHandleStartPosition.TabIndex = 2;
            // 
            // lblSliderHandleStartPosition
            // 
            this.lblSliderHandleStartPosition.Location = new System.Drawing.Point(92, 19);
            this.lblSliderHandleStartPosition.Name = "lblSliderHandleStartPosition";
            this.lblSliderHandleStartPosition.Size = new System.Drawing.Size(179, 21);
            this.lblSliderHandleStartPosition.TabIndex = 0;
            this.lblSliderHandleStartPosition.Text = "Handle Start Position";
            this.lblSliderHandleStartPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlSliderBarColor
            // 
            this.ctlSliderBarColor.AutoSize = true;
            this.ctlSliderBarColor.Caption = "Bar Color";
            this.ctlSliderBarColor.Color = "";
            this.ctlSliderBarColor.Location = new System.Drawing.Point(95, 93);
            this.ctlSliderBarColor.MaximumSize = new System.Drawing.Size(800, 26);
            this.ctlSliderBarColor.MinimumSize = new System.Drawing.Size(100, 26);
            this.ctlSliderBarColor.Name = "ctlSliderBarColor";
            this.ctlSliderBarColor.Size = new System.Drawing.Size(236, 26);
            this.ctlSliderBarColor.TabIndex = 4;
            // 
            // _skipLogicTabPage
            // 
            this._skipLogicTabPage.Controls.Add(this._skipEditorView);
            this._skipLogicTabPage.Location = new System.Drawing.Point(4, 22);
            this._skipLogicTabPage.Name = "_skipLogicTabPage";
            this._skipLogicTabPage.Size = new System.Drawing.Size(760, 488);
            this._skipLogicTabPage.TabIndex = 3;
            this._skipLogicTabPage.Text = "Skip Logic";
            // 
            // _skipEditorView
            // 
            this._skipEditorView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._skipEditorView.Location = new System.Drawing.Point(0, 0);
            this._skipEditorView.Name = "_skipEditorView";
            this._skipEditorView.Size = new System.Drawing.Size(760, 488);
            this._skipEditorView.TabIndex = 0;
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
            // SemanticDifferentialQuestionSettingsForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.ControlBox = false;
            this.Controls.Add(this._mainTableLayoutPanel);
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "SemanticDifferentialQuestionSettingsForm";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Semantic Differential Question";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.SemanticDifferentialQuestionSettingsForm_HelpRequested);
            this._tabControl.ResumeLayout(false);
            this._questionTextTabPage.ResumeLayout(false);
            this._questionTextTableLayoutPanel.ResumeLayout(false);
            this._responseOptionsTabPage.ResumeLayout(false);
            this._responseOptionsTabPage.PerformLayout();
            this.fraColumnRandomization.ResumeLayout(false);
            this.fraColumnRandomization.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgRandCols)).EndInit();
            this.fraRowRandomization.ResumeLayout(false);
            this.fraRowRandomization.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgRandRows)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgRowRandTip)).EndInit();
            this.fraScalePointValues.ResumeLayout(false);
            this.fraScalePointValues.PerformLayout();
            this.fraAnchorText.ResumeLayout(false);
            this.fraAnchorText.PerformLayout();
            this.fraRightSideList.ResumeLayout(false);
            this.fraRightSideList.PerformLayout();
            this.fraLeftSideList.ResumeLayout(false);
            this.fraLeftSideList.PerformLayout();
            this._formatTabPage.ResumeLayout(false);
            this.fraQuestFormat.ResumeLayout(false);
            this.fraQuestFormat.PerformLayout();
            this.fraSliderSettings.ResumeLayout(false);
            this.fraSliderSettings.PerformLayout();
            this._skipLogicTabPage.ResumeLayout(false);
            this._mainTableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabControl _tabControl;
        private System.Windows.Forms.TabPage _questionTextTabPage;
        private System.Windows.Forms.TableLayoutPanel _questionTextTableLayoutPanel;
        private System.Windows.Forms.TabPage _responseOptionsTabPage;
        private System.Windows.Forms.TabPage _formatTabPage;
        private System.Windows.Forms.TabPage _skipLogicTabPage;
        private Controls.SkipEditorView _skipEditorView;
        private System.Windows.Forms.Button _advancedButton;
        private System.Windows.Forms.Button _previewButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _renameButton;
        private Controls.FormattedTextEditorControl _footerFormattedTextEditorControl;
        private Controls.FormattedTextEditorControl _header2FormattedTextEditorControl;
        private Controls.FormattedTextEditorControl _header1FormattedTextEditorControl;
        private System.Windows.Forms.GroupBox fraLeftSideList;
        private Controls.MiniFormattedTextEditorControl ctlLeftSideListFormat;
        private System.Windows.Forms.Label lblLeftSideList;
        private System.Windows.Forms.Button cmdLeftSideList;
        private System.Windows.Forms.GroupBox fraScalePointValues;
        private Controls.ScriptTextBox ctlRightSideScalePointValue;
        private Controls.ScriptTextBox ctlLeftSideScalePointValue;
        private System.Windows.Forms.Label lblRightSideScalePointValue;
        private System.Windows.Forms.Label lblLeftSideScalePointValue;
        private System.Windows.Forms.RadioButton optCustomScalePointValues;
        private System.Windows.Forms.RadioButton optListAsScalePointValues;
        private System.Windows.Forms.GroupBox fraAnchorText;
        private System.Windows.Forms.CheckBox chkDisplayAnchorText;
        private Controls.MiniFormattedTextEditorControl ctlAnchorTextFormat;
        private System.Windows.Forms.Label lblAnchorText;
        private System.Windows.Forms.Button cmdAnchorText;
        private System.Windows.Forms.GroupBox fraRightSideList;
        private Controls.MiniFormattedTextEditorControl ctlRightSideListFormat;
        private System.Windows.Forms.Label lblRightSideList;
        private System.Windows.Forms.Button cmdRightSideList;
        private System.Windows.Forms.GroupBox fraColumnRandomization;
        private System.Windows.Forms.RadioButton optColumnRandomizationListItems;
        private System.Windows.Forms.RadioButton optColumnRandomizationLists;
        private System.Windows.Forms.RadioButton optColumnRandomizationNone;
        private System.Windows.Forms.GroupBox fraRowRandomization;
        private System.Windows.Forms.Label lblRandomizationHelp;
        private System.Windows.Forms.CheckBox chkRequireResponse;
        private System.Windows.Forms.RadioButton optRadio;
        private System.Windows.Forms.RadioButton optSlider;
        private System.Windows.Forms.GroupBox fraQuestFormat;
        private Desktop.WinForms.Core.NumericTextBox ctlQuestionWidth;
        private Desktop.WinForms.Core.NumericTextBox ctlCellBorder;
        private Desktop.WinForms.Core.NumericTextBox ctlLeftRightColWidth;
        private Desktop.WinForms.Core.NumericTextBox ctlCellPadding;
        private Controls.ColorPickerView ctlAltColor2;
        private Controls.ColorPickerView ctlAltColor1;
        private System.Windows.Forms.Label lblQuestionWidth;
        private System.Windows.Forms.Label lblCellBorder;
        private System.Windows.Forms.Label lblCellPadding;
        private System.Windows.Forms.Label lblLeftRightColWidth;
        private System.Windows.Forms.GroupBox fraSliderSettings;
        private Controls.ColorPickerView ctlSliderBarColor;
        private System.Windows.Forms.Button cmdEditSliderHandleGraphic;
        private System.Windows.Forms.Button cmdSliderHandleGraphic;
        private System.Windows.Forms.Label lblSliderHandleGraphic;
        private System.Windows.Forms.ComboBox cboSliderHandleStartPosition;
        private Controls.ColorPickerView ctlSliderHandleColor;
        private System.Windows.Forms.Label lblSliderHandleStartPosition;
        private System.Windows.Forms.PictureBox imgRowRandTip;
        private System.Windows.Forms.CheckBox chkRandomizeListItemOrder;
        private System.Windows.Forms.PictureBox imgRandRows;
        private System.Windows.Forms.PictureBox imgRandCols;
        private ActiproSoftware.SyntaxEditor.SyntaxEditor txtSliderHandleGraphic;
        private System.Windows.Forms.Label lblResponseFormat;
        private Controls.ScriptTextBox ctlCustomSliderHandleStartPosition;
        private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;
    }
}
