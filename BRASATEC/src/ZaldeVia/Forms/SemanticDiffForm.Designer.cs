namespace BRASATEC.ZaldeVia.Forms
{
    partial class SemanticDiffForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
            this.tabSettings = new System.Windows.Forms.TabControl();
            this._tabSettings_Tab1 = new System.Windows.Forms.TabPage();
            this.ctlFooter = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.ctlHeader2 = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.ctlHeader1 = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this._tabSettings_Tab2 = new System.Windows.Forms.TabPage();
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
            this.ctlRightSideScalePointValue = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.ctlLeftSideScalePointValue = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.lblRightSideScalePointValue = new System.Windows.Forms.Label();
            this.lblLeftSideScalePointValue = new System.Windows.Forms.Label();
            this.optCustomScalePointValues = new System.Windows.Forms.RadioButton();
            this.optListAsScalePointValues = new System.Windows.Forms.RadioButton();
            this.fraAnchorText = new System.Windows.Forms.GroupBox();
            this.chkDisplayAnchorText = new System.Windows.Forms.CheckBox();
            this.ctlAnchorTextFormat = new BRASATEC.ZaldeVia.Controls.FormatEditorSmall();
            this.lblAnchorText = new System.Windows.Forms.Label();
            this.cmdAnchorText = new System.Windows.Forms.Button();
            this.fraRightSideList = new System.Windows.Forms.GroupBox();
            this.ctlRightSideListFormat = new BRASATEC.ZaldeVia.Controls.FormatEditorSmall();
            this.lblRightSideList = new System.Windows.Forms.Label();
            this.cmdRightSideList = new System.Windows.Forms.Button();
            this.fraLeftSideList = new System.Windows.Forms.GroupBox();
            this.ctlLeftSideListFormat = new BRASATEC.ZaldeVia.Controls.FormatEditorSmall();
            this.lblLeftSideList = new System.Windows.Forms.Label();
            this.cmdLeftSideList = new System.Windows.Forms.Button();
            this._tabSettings_Tab3 = new System.Windows.Forms.TabPage();
            this.fraQuestFormat = new System.Windows.Forms.GroupBox();
            this.optRadio = new System.Windows.Forms.RadioButton();
            this.lblResponseFormat = new System.Windows.Forms.Label();
            this.optSlider = new System.Windows.Forms.RadioButton();
            this.ctlQuestionWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlCellBorder = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlLeftRightColWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlCellPadding = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlAltColor2 = new BRASATEC.ZaldeVia.Controls.ColorPicker();
            this.ctlAltColor1 = new BRASATEC.ZaldeVia.Controls.ColorPicker();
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
            this.ctlSliderHandleColor = new BRASATEC.ZaldeVia.Controls.ColorPicker();
            this.ctlCustomSliderHandleStartPosition = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.lblSliderHandleStartPosition = new System.Windows.Forms.Label();
            this.ctlSliderBarColor = new BRASATEC.ZaldeVia.Controls.ColorPicker();
            this._tabSettings_Tab4 = new System.Windows.Forms.TabPage();
            this.ctrlSkipLogic = new BRASATEC.ZaldeVia.Controls.SkipEditor();
            this.cmdAdvanced = new System.Windows.Forms.Button();
            this.cmdPreview = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdRename = new System.Windows.Forms.Button();
            this.tabSettings.SuspendLayout();
            this._tabSettings_Tab1.SuspendLayout();
            this._tabSettings_Tab2.SuspendLayout();
            this.fraColumnRandomization.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgRandCols)).BeginInit();
            this.fraRowRandomization.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgRandRows)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgRowRandTip)).BeginInit();
            this.fraScalePointValues.SuspendLayout();
            this.fraAnchorText.SuspendLayout();
            this.fraRightSideList.SuspendLayout();
            this.fraLeftSideList.SuspendLayout();
            this._tabSettings_Tab3.SuspendLayout();
            this.fraQuestFormat.SuspendLayout();
            this.fraSliderSettings.SuspendLayout();
            this._tabSettings_Tab4.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabSettings
            // 
            this.tabSettings.Controls.Add(this._tabSettings_Tab1);
            this.tabSettings.Controls.Add(this._tabSettings_Tab2);
            this.tabSettings.Controls.Add(this._tabSettings_Tab3);
            this.tabSettings.Controls.Add(this._tabSettings_Tab4);
            this.tabSettings.Location = new System.Drawing.Point(8, 6);
            this.tabSettings.Margin = new System.Windows.Forms.Padding(2);
            this.tabSettings.Name = "tabSettings";
            this.tabSettings.SelectedIndex = 0;
            this.tabSettings.Size = new System.Drawing.Size(777, 529);
            this.tabSettings.TabIndex = 0;
            this.tabSettings.SelectedIndexChanged += new System.EventHandler(this.tabSettings_SelectedIndexChanged);
            // 
            // _tabSettings_Tab1
            // 
            this._tabSettings_Tab1.Controls.Add(this.ctlFooter);
            this._tabSettings_Tab1.Controls.Add(this.ctlHeader2);
            this._tabSettings_Tab1.Controls.Add(this.ctlHeader1);
            this._tabSettings_Tab1.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab1.Margin = new System.Windows.Forms.Padding(2);
            this._tabSettings_Tab1.Name = "_tabSettings_Tab1";
            this._tabSettings_Tab1.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab1.TabIndex = 0;
            this._tabSettings_Tab1.Text = "Question Text";
            // 
            // ctlFooter
            // 
            this.ctlFooter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlFooter.Label = "Footer";
            this.ctlFooter.Location = new System.Drawing.Point(12, 331);
            this.ctlFooter.Margin = new System.Windows.Forms.Padding(2);
            this.ctlFooter.Name = "ctlFooter";
            this.ctlFooter.PreviewableForm = null;
            this.ctlFooter.SaveValFunc = null;
            this.ctlFooter.Size = new System.Drawing.Size(736, 137);
            this.ctlFooter.TabIndex = 3;
            // 
            // ctlHeader2
            // 
            this.ctlHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlHeader2.Label = "Header 2";
            this.ctlHeader2.Location = new System.Drawing.Point(11, 167);
            this.ctlHeader2.Margin = new System.Windows.Forms.Padding(2);
            this.ctlHeader2.Name = "ctlHeader2";
            this.ctlHeader2.PreviewableForm = null;
            this.ctlHeader2.SaveValFunc = null;
            this.ctlHeader2.Size = new System.Drawing.Size(736, 154);
            this.ctlHeader2.TabIndex = 1;
            // 
            // ctlHeader1
            // 
            this.ctlHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlHeader1.Label = "Header 1";
            this.ctlHeader1.Location = new System.Drawing.Point(11, 15);
            this.ctlHeader1.Margin = new System.Windows.Forms.Padding(2);
            this.ctlHeader1.Name = "ctlHeader1";
            this.ctlHeader1.PreviewableForm = null;
            this.ctlHeader1.SaveValFunc = null;
            this.ctlHeader1.Size = new System.Drawing.Size(736, 141);
            this.ctlHeader1.TabIndex = 0;
            // 
            // _tabSettings_Tab2
            // 
            this._tabSettings_Tab2.Controls.Add(this.chkRequireResponse);
            this._tabSettings_Tab2.Controls.Add(this.fraColumnRandomization);
            this._tabSettings_Tab2.Controls.Add(this.fraRowRandomization);
            this._tabSettings_Tab2.Controls.Add(this.fraScalePointValues);
            this._tabSettings_Tab2.Controls.Add(this.fraAnchorText);
            this._tabSettings_Tab2.Controls.Add(this.fraRightSideList);
            this._tabSettings_Tab2.Controls.Add(this.fraLeftSideList);
            this._tabSettings_Tab2.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab2.Margin = new System.Windows.Forms.Padding(2);
            this._tabSettings_Tab2.Name = "_tabSettings_Tab2";
            this._tabSettings_Tab2.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab2.TabIndex = 1;
            this._tabSettings_Tab2.Text = "Response Options";
            // 
            // chkRequireResponse
            // 
            this.chkRequireResponse.AutoSize = true;
            this.chkRequireResponse.BackColor = System.Drawing.SystemColors.Control;
            this.chkRequireResponse.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkRequireResponse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkRequireResponse.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkRequireResponse.Location = new System.Drawing.Point(18, 371);
            this.chkRequireResponse.Margin = new System.Windows.Forms.Padding(2);
            this.chkRequireResponse.Name = "chkRequireResponse";
            this.chkRequireResponse.RightToLeft = System.Windows.Forms.RightToLeft.No;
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
            this.fraColumnRandomization.Margin = new System.Windows.Forms.Padding(2);
            this.fraColumnRandomization.Name = "fraColumnRandomization";
            this.fraColumnRandomization.Padding = new System.Windows.Forms.Padding(2);
            this.fraColumnRandomization.Size = new System.Drawing.Size(306, 270);
            this.fraColumnRandomization.TabIndex = 6;
            this.fraColumnRandomization.TabStop = false;
            this.fraColumnRandomization.Text = "Column Randomization (Left/Right Display)";
            // 
            // imgRandCols
            // 
            this.imgRandCols.Location = new System.Drawing.Point(26, 137);
            this.imgRandCols.Margin = new System.Windows.Forms.Padding(2);
            this.imgRandCols.Name = "imgRandCols";
            this.imgRandCols.Size = new System.Drawing.Size(187, 91);
            this.imgRandCols.TabIndex = 3;
            this.imgRandCols.TabStop = false;
            // 
            // optColumnRandomizationListItems
            // 
            this.optColumnRandomizationListItems.AutoSize = true;
            this.optColumnRandomizationListItems.BackColor = System.Drawing.SystemColors.Control;
            this.optColumnRandomizationListItems.Cursor = System.Windows.Forms.Cursors.Default;
            this.optColumnRandomizationListItems.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optColumnRandomizationListItems.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optColumnRandomizationListItems.Location = new System.Drawing.Point(26, 103);
            this.optColumnRandomizationListItems.Margin = new System.Windows.Forms.Padding(2);
            this.optColumnRandomizationListItems.Name = "optColumnRandomizationListItems";
            this.optColumnRandomizationListItems.RightToLeft = System.Windows.Forms.RightToLeft.No;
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
            this.optColumnRandomizationLists.BackColor = System.Drawing.SystemColors.Control;
            this.optColumnRandomizationLists.Cursor = System.Windows.Forms.Cursors.Default;
            this.optColumnRandomizationLists.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optColumnRandomizationLists.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optColumnRandomizationLists.Location = new System.Drawing.Point(26, 67);
            this.optColumnRandomizationLists.Margin = new System.Windows.Forms.Padding(2);
            this.optColumnRandomizationLists.Name = "optColumnRandomizationLists";
            this.optColumnRandomizationLists.RightToLeft = System.Windows.Forms.RightToLeft.No;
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
            this.optColumnRandomizationNone.BackColor = System.Drawing.SystemColors.Control;
            this.optColumnRandomizationNone.Cursor = System.Windows.Forms.Cursors.Default;
            this.optColumnRandomizationNone.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optColumnRandomizationNone.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optColumnRandomizationNone.Location = new System.Drawing.Point(26, 36);
            this.optColumnRandomizationNone.Margin = new System.Windows.Forms.Padding(2);
            this.optColumnRandomizationNone.Name = "optColumnRandomizationNone";
            this.optColumnRandomizationNone.RightToLeft = System.Windows.Forms.RightToLeft.No;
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
            this.fraRowRandomization.Margin = new System.Windows.Forms.Padding(2);
            this.fraRowRandomization.Name = "fraRowRandomization";
            this.fraRowRandomization.Padding = new System.Windows.Forms.Padding(2);
            this.fraRowRandomization.Size = new System.Drawing.Size(306, 195);
            this.fraRowRandomization.TabIndex = 5;
            this.fraRowRandomization.TabStop = false;
            this.fraRowRandomization.Text = "Row Randomization";
            // 
            // imgRandRows
            // 
            this.imgRandRows.Location = new System.Drawing.Point(25, 68);
            this.imgRandRows.Margin = new System.Windows.Forms.Padding(2);
            this.imgRandRows.Name = "imgRandRows";
            this.imgRandRows.Size = new System.Drawing.Size(161, 106);
            this.imgRandRows.TabIndex = 40;
            this.imgRandRows.TabStop = false;
            // 
            // chkRandomizeListItemOrder
            // 
            this.chkRandomizeListItemOrder.AutoSize = true;
            this.chkRandomizeListItemOrder.BackColor = System.Drawing.SystemColors.Control;
            this.chkRandomizeListItemOrder.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkRandomizeListItemOrder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkRandomizeListItemOrder.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkRandomizeListItemOrder.Location = new System.Drawing.Point(14, 26);
            this.chkRandomizeListItemOrder.Margin = new System.Windows.Forms.Padding(2);
            this.chkRandomizeListItemOrder.Name = "chkRandomizeListItemOrder";
            this.chkRandomizeListItemOrder.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkRandomizeListItemOrder.Size = new System.Drawing.Size(104, 17);
            this.chkRandomizeListItemOrder.TabIndex = 39;
            this.chkRandomizeListItemOrder.Text = "Randomize rows";
            this.chkRandomizeListItemOrder.UseVisualStyleBackColor = true;
            this.chkRandomizeListItemOrder.CheckedChanged += new System.EventHandler(this.chkRandomizeListItemOrder_CheckedChanged);
            // 
            // imgRowRandTip
            // 
            this.imgRowRandTip.Cursor = System.Windows.Forms.Cursors.Default;
            this.imgRowRandTip.Image = global::LighthouseStudio.Core.Properties.Resources.light_on_32_lg;
            this.imgRowRandTip.Location = new System.Drawing.Point(206, 68);
            this.imgRowRandTip.Margin = new System.Windows.Forms.Padding(2);
            this.imgRowRandTip.Name = "imgRowRandTip";
            this.imgRowRandTip.Size = new System.Drawing.Size(33, 40);
            this.imgRowRandTip.TabIndex = 38;
            this.imgRowRandTip.TabStop = false;
            this.imgRowRandTip.Click += new System.EventHandler(this.imgRowRandTip_Click);
            // 
            // lblRandomizationHelp
            // 
            this.lblRandomizationHelp.BackColor = System.Drawing.SystemColors.Control;
            this.lblRandomizationHelp.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblRandomizationHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRandomizationHelp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRandomizationHelp.Location = new System.Drawing.Point(11, 30);
            this.lblRandomizationHelp.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblRandomizationHelp.Name = "lblRandomizationHelp";
            this.lblRandomizationHelp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblRandomizationHelp.Size = new System.Drawing.Size(281, 48);
            this.lblRandomizationHelp.TabIndex = 0;
            this.lblRandomizationHelp.Text = "To randomize a constructed list, include a Randomize( ) function in the constructed list instructions.";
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
            this.fraScalePointValues.Margin = new System.Windows.Forms.Padding(2);
            this.fraScalePointValues.Name = "fraScalePointValues";
            this.fraScalePointValues.Padding = new System.Windows.Forms.Padding(2);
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
            this.ctlRightSideScalePointValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlRightSideScalePointValue.HtmlToolbar = false;
            this.ctlRightSideScalePointValue.Location = new System.Drawing.Point(125, 101);
            this.ctlRightSideScalePointValue.Margin = new System.Windows.Forms.Padding(2);
            this.ctlRightSideScalePointValue.Name = "ctlRightSideScalePointValue";
            this.ctlRightSideScalePointValue.Numeric = false;
            this.ctlRightSideScalePointValue.Size = new System.Drawing.Size(143, 28);
            this.ctlRightSideScalePointValue.TabIndex = 5;
            // 
            // ctlLeftSideScalePointValue
            // 
            this.ctlLeftSideScalePointValue.AllowDecimal = false;
            this.ctlLeftSideScalePointValue.AllowEmpty = false;
            this.ctlLeftSideScalePointValue.AllowNegative = true;
            this.ctlLeftSideScalePointValue.AutoSize = true;
            this.ctlLeftSideScalePointValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlLeftSideScalePointValue.HtmlToolbar = false;
            this.ctlLeftSideScalePointValue.Location = new System.Drawing.Point(125, 63);
            this.ctlLeftSideScalePointValue.Margin = new System.Windows.Forms.Padding(2);
            this.ctlLeftSideScalePointValue.Name = "ctlLeftSideScalePointValue";
            this.ctlLeftSideScalePointValue.Numeric = false;
            this.ctlLeftSideScalePointValue.Size = new System.Drawing.Size(143, 28);
            this.ctlLeftSideScalePointValue.TabIndex = 3;
            // 
            // lblRightSideScalePointValue
            // 
            this.lblRightSideScalePointValue.Location = new System.Drawing.Point(18, 108);
            this.lblRightSideScalePointValue.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblRightSideScalePointValue.Name = "lblRightSideScalePointValue";
            this.lblRightSideScalePointValue.Size = new System.Drawing.Size(102, 14);
            this.lblRightSideScalePointValue.TabIndex = 4;
            this.lblRightSideScalePointValue.Text = "Right-Side Value";
            this.lblRightSideScalePointValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblLeftSideScalePointValue
            // 
            this.lblLeftSideScalePointValue.Location = new System.Drawing.Point(20, 69);
            this.lblLeftSideScalePointValue.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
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
            this.optCustomScalePointValues.Margin = new System.Windows.Forms.Padding(2);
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
            this.optListAsScalePointValues.Margin = new System.Windows.Forms.Padding(2);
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
            this.fraAnchorText.Margin = new System.Windows.Forms.Padding(2);
            this.fraAnchorText.Name = "fraAnchorText";
            this.fraAnchorText.Padding = new System.Windows.Forms.Padding(2);
            this.fraAnchorText.Size = new System.Drawing.Size(443, 107);
            this.fraAnchorText.TabIndex = 2;
            this.fraAnchorText.TabStop = false;
            this.fraAnchorText.Text = "Scale Anchor Text";
            // 
            // chkDisplayAnchorText
            // 
            this.chkDisplayAnchorText.AutoSize = true;
            this.chkDisplayAnchorText.Location = new System.Drawing.Point(39, 23);
            this.chkDisplayAnchorText.Margin = new System.Windows.Forms.Padding(2);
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
            this.ctlAnchorTextFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlAnchorTextFormat.FormattedText = null;
            this.ctlAnchorTextFormat.Label = "";
            this.ctlAnchorTextFormat.Location = new System.Drawing.Point(158, 44);
            this.ctlAnchorTextFormat.Margin = new System.Windows.Forms.Padding(2);
            this.ctlAnchorTextFormat.Name = "ctlAnchorTextFormat";
            this.ctlAnchorTextFormat.ShowLabel = false;
            this.ctlAnchorTextFormat.Size = new System.Drawing.Size(28, 28);
            this.ctlAnchorTextFormat.TabIndex = 2;
            // 
            // lblAnchorText
            // 
            this.lblAnchorText.AutoSize = true;
            this.lblAnchorText.Location = new System.Drawing.Point(45, 80);
            this.lblAnchorText.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblAnchorText.Name = "lblAnchorText";
            this.lblAnchorText.Size = new System.Drawing.Size(79, 13);
            this.lblAnchorText.TabIndex = 3;
            this.lblAnchorText.Text = "<not specified>";
            // 
            // cmdAnchorText
            // 
            this.cmdAnchorText.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAnchorText.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdAnchorText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdAnchorText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAnchorText.Location = new System.Drawing.Point(32, 44);
            this.cmdAnchorText.Margin = new System.Windows.Forms.Padding(2);
            this.cmdAnchorText.Name = "cmdAnchorText";
            this.cmdAnchorText.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdAnchorText.Size = new System.Drawing.Size(109, 25);
            this.cmdAnchorText.TabIndex = 1;
            this.cmdAnchorText.Text = "Specify List...";
            this.cmdAnchorText.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdAnchorText.UseVisualStyleBackColor = true;
            this.cmdAnchorText.Click += new System.EventHandler(this.cmdAnchorText_Click);
            // 
            // fraRightSideList
            // 
            this.fraRightSideList.Controls.Add(this.ctlRightSideListFormat);
            this.fraRightSideList.Controls.Add(this.lblRightSideList);
            this.fraRightSideList.Controls.Add(this.cmdRightSideList);
            this.fraRightSideList.Location = new System.Drawing.Point(226, 3);
            this.fraRightSideList.Margin = new System.Windows.Forms.Padding(2);
            this.fraRightSideList.Name = "fraRightSideList";
            this.fraRightSideList.Padding = new System.Windows.Forms.Padding(2);
            this.fraRightSideList.Size = new System.Drawing.Size(220, 85);
            this.fraRightSideList.TabIndex = 1;
            this.fraRightSideList.TabStop = false;
            this.fraRightSideList.Text = "Right-Side List";
            // 
            // ctlRightSideListFormat
            // 
            this.ctlRightSideListFormat.AutoSize = true;
            this.ctlRightSideListFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlRightSideListFormat.FormattedText = null;
            this.ctlRightSideListFormat.Label = "";
            this.ctlRightSideListFormat.Location = new System.Drawing.Point(160, 24);
            this.ctlRightSideListFormat.Margin = new System.Windows.Forms.Padding(2);
            this.ctlRightSideListFormat.Name = "ctlRightSideListFormat";
            this.ctlRightSideListFormat.ShowLabel = false;
            this.ctlRightSideListFormat.Size = new System.Drawing.Size(28, 28);
            this.ctlRightSideListFormat.TabIndex = 1;
            // 
            // lblRightSideList
            // 
            this.lblRightSideList.AutoSize = true;
            this.lblRightSideList.Location = new System.Drawing.Point(48, 58);
            this.lblRightSideList.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblRightSideList.Name = "lblRightSideList";
            this.lblRightSideList.Size = new System.Drawing.Size(79, 13);
            this.lblRightSideList.TabIndex = 2;
            this.lblRightSideList.Text = "<not specified>";
            // 
            // cmdRightSideList
            // 
            this.cmdRightSideList.BackColor = System.Drawing.SystemColors.Control;
            this.cmdRightSideList.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdRightSideList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdRightSideList.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdRightSideList.Location = new System.Drawing.Point(32, 24);
            this.cmdRightSideList.Margin = new System.Windows.Forms.Padding(2);
            this.cmdRightSideList.Name = "cmdRightSideList";
            this.cmdRightSideList.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdRightSideList.Size = new System.Drawing.Size(109, 25);
            this.cmdRightSideList.TabIndex = 0;
            this.cmdRightSideList.Text = "Specify List...";
            this.cmdRightSideList.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdRightSideList.UseVisualStyleBackColor = true;
            this.cmdRightSideList.Click += new System.EventHandler(this.cmdRightSideList_Click);
            // 
            // fraLeftSideList
            // 
            this.fraLeftSideList.Controls.Add(this.ctlLeftSideListFormat);
            this.fraLeftSideList.Controls.Add(this.lblLeftSideList);
            this.fraLeftSideList.Controls.Add(this.cmdLeftSideList);
            this.fraLeftSideList.Location = new System.Drawing.Point(3, 3);
            this.fraLeftSideList.Margin = new System.Windows.Forms.Padding(2);
            this.fraLeftSideList.Name = "fraLeftSideList";
            this.fraLeftSideList.Padding = new System.Windows.Forms.Padding(2);
            this.fraLeftSideList.Size = new System.Drawing.Size(219, 85);
            this.fraLeftSideList.TabIndex = 0;
            this.fraLeftSideList.TabStop = false;
            this.fraLeftSideList.Text = "Left-Side List";
            // 
            // ctlLeftSideListFormat
            // 
            this.ctlLeftSideListFormat.AutoSize = true;
            this.ctlLeftSideListFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlLeftSideListFormat.FormattedText = null;
            this.ctlLeftSideListFormat.Label = "";
            this.ctlLeftSideListFormat.Location = new System.Drawing.Point(158, 22);
            this.ctlLeftSideListFormat.Margin = new System.Windows.Forms.Padding(2);
            this.ctlLeftSideListFormat.Name = "ctlLeftSideListFormat";
            this.ctlLeftSideListFormat.ShowLabel = false;
            this.ctlLeftSideListFormat.Size = new System.Drawing.Size(28, 28);
            this.ctlLeftSideListFormat.TabIndex = 1;
            // 
            // lblLeftSideList
            // 
            this.lblLeftSideList.AutoSize = true;
            this.lblLeftSideList.Location = new System.Drawing.Point(45, 58);
            this.lblLeftSideList.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblLeftSideList.Name = "lblLeftSideList";
            this.lblLeftSideList.Size = new System.Drawing.Size(79, 13);
            this.lblLeftSideList.TabIndex = 2;
            this.lblLeftSideList.Text = "<not specified>";
            // 
            // cmdLeftSideList
            // 
            this.cmdLeftSideList.BackColor = System.Drawing.SystemColors.Control;
            this.cmdLeftSideList.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdLeftSideList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdLeftSideList.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdLeftSideList.Location = new System.Drawing.Point(32, 22);
            this.cmdLeftSideList.Margin = new System.Windows.Forms.Padding(2);
            this.cmdLeftSideList.Name = "cmdLeftSideList";
            this.cmdLeftSideList.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdLeftSideList.Size = new System.Drawing.Size(109, 25);
            this.cmdLeftSideList.TabIndex = 0;
            this.cmdLeftSideList.Text = "Specify List...";
            this.cmdLeftSideList.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdLeftSideList.UseVisualStyleBackColor = true;
            this.cmdLeftSideList.Click += new System.EventHandler(this.cmdLeftSideList_Click);
            // 
            // _tabSettings_Tab3
            // 
            this._tabSettings_Tab3.Controls.Add(this.fraQuestFormat);
            this._tabSettings_Tab3.Controls.Add(this.fraSliderSettings);
            this._tabSettings_Tab3.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab3.Margin = new System.Windows.Forms.Padding(2);
            this._tabSettings_Tab3.Name = "_tabSettings_Tab3";
            this._tabSettings_Tab3.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab3.TabIndex = 2;
            this._tabSettings_Tab3.Text = "Format";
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
            this.fraQuestFormat.Margin = new System.Windows.Forms.Padding(2);
            this.fraQuestFormat.Name = "fraQuestFormat";
            this.fraQuestFormat.Padding = new System.Windows.Forms.Padding(2);
            this.fraQuestFormat.Size = new System.Drawing.Size(562, 268);
            this.fraQuestFormat.TabIndex = 0;
            this.fraQuestFormat.TabStop = false;
            this.fraQuestFormat.Text = "Question Format";
            // 
            // optRadio
            // 
            this.optRadio.AutoSize = true;
            this.optRadio.BackColor = System.Drawing.SystemColors.Control;
            this.optRadio.Cursor = System.Windows.Forms.Cursors.Default;
            this.optRadio.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optRadio.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optRadio.Location = new System.Drawing.Point(275, 237);
            this.optRadio.Margin = new System.Windows.Forms.Padding(2);
            this.optRadio.Name = "optRadio";
            this.optRadio.RightToLeft = System.Windows.Forms.RightToLeft.No;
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
            this.optSlider.BackColor = System.Drawing.SystemColors.Control;
            this.optSlider.Cursor = System.Windows.Forms.Cursors.Default;
            this.optSlider.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optSlider.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optSlider.Location = new System.Drawing.Point(275, 209);
            this.optSlider.Margin = new System.Windows.Forms.Padding(2);
            this.optSlider.Name = "optSlider";
            this.optSlider.RightToLeft = System.Windows.Forms.RightToLeft.No;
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
            this.ctlQuestionWidth.Margin = new System.Windows.Forms.Padding(2);
            this.ctlQuestionWidth.MaxLength = 4;
            this.ctlQuestionWidth.Name = "ctlQuestionWidth";
            this.ctlQuestionWidth.Size = new System.Drawing.Size(34, 20);
            this.ctlQuestionWidth.TabIndex = 1;
            this.ctlQuestionWidth.Text = "0";
            // 
            // ctlCellBorder
            // 
            this.ctlCellBorder.Location = new System.Drawing.Point(275, 67);
            this.ctlCellBorder.Margin = new System.Windows.Forms.Padding(2);
            this.ctlCellBorder.MaxLength = 4;
            this.ctlCellBorder.Name = "ctlCellBorder";
            this.ctlCellBorder.Size = new System.Drawing.Size(34, 20);
            this.ctlCellBorder.TabIndex = 5;
            this.ctlCellBorder.Text = "0";
            // 
            // ctlLeftRightColWidth
            // 
            this.ctlLeftRightColWidth.Location = new System.Drawing.Point(275, 41);
            this.ctlLeftRightColWidth.Margin = new System.Windows.Forms.Padding(2);
            this.ctlLeftRightColWidth.MaxLength = 3;
            this.ctlLeftRightColWidth.Name = "ctlLeftRightColWidth";
            this.ctlLeftRightColWidth.Size = new System.Drawing.Size(34, 20);
            this.ctlLeftRightColWidth.TabIndex = 3;
            this.ctlLeftRightColWidth.Text = "0";
            // 
            // ctlCellPadding
            // 
            this.ctlCellPadding.Location = new System.Drawing.Point(275, 94);
            this.ctlCellPadding.Margin = new System.Windows.Forms.Padding(2);
            this.ctlCellPadding.MaxLength = 4;
            this.ctlCellPadding.Name = "ctlCellPadding";
            this.ctlCellPadding.Size = new System.Drawing.Size(34, 20);
            this.ctlCellPadding.TabIndex = 7;
            this.ctlCellPadding.Text = "0";
            // 
            // ctlAltColor2
            // 
            this.ctlAltColor2.AutoSize = true;
            this.ctlAltColor2.Caption = "Alternating Color #2";
            this.ctlAltColor2.Color = "";
            this.ctlAltColor2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlAltColor2.Location = new System.Drawing.Point(137, 166);
            this.ctlAltColor2.Margin = new System.Windows.Forms.Padding(2);
            this.ctlAltColor2.Name = "ctlAltColor2";
            this.ctlAltColor2.Size = new System.Drawing.Size(194, 29);
            this.ctlAltColor2.TabIndex = 9;
            // 
            // ctlAltColor1
            // 
            this.ctlAltColor1.AutoSize = true;
            this.ctlAltColor1.Caption = "Alternating Color #1";
            this.ctlAltColor1.Color = "";
            this.ctlAltColor1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlAltColor1.Location = new System.Drawing.Point(137, 128);
            this.ctlAltColor1.Margin = new System.Windows.Forms.Padding(2);
            this.ctlAltColor1.Name = "ctlAltColor1";
            this.ctlAltColor1.Size = new System.Drawing.Size(194, 29);
            this.ctlAltColor1.TabIndex = 8;
            // 
            // lblQuestionWidth
            // 
            this.lblQuestionWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblQuestionWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblQuestionWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblQuestionWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblQuestionWidth.Location = new System.Drawing.Point(27, 17);
            this.lblQuestionWidth.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblQuestionWidth.Name = "lblQuestionWidth";
            this.lblQuestionWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblQuestionWidth.Size = new System.Drawing.Size(246, 20);
            this.lblQuestionWidth.TabIndex = 0;
            this.lblQuestionWidth.Text = "Question Width (pixels)";
            this.lblQuestionWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblCellBorder
            // 
            this.lblCellBorder.BackColor = System.Drawing.SystemColors.Control;
            this.lblCellBorder.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCellBorder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCellBorder.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCellBorder.Location = new System.Drawing.Point(124, 67);
            this.lblCellBorder.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblCellBorder.Name = "lblCellBorder";
            this.lblCellBorder.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCellBorder.Size = new System.Drawing.Size(150, 20);
            this.lblCellBorder.TabIndex = 4;
            this.lblCellBorder.Text = "Cell Border (pixels)";
            this.lblCellBorder.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblCellPadding
            // 
            this.lblCellPadding.BackColor = System.Drawing.SystemColors.Control;
            this.lblCellPadding.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCellPadding.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCellPadding.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCellPadding.Location = new System.Drawing.Point(124, 94);
            this.lblCellPadding.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblCellPadding.Name = "lblCellPadding";
            this.lblCellPadding.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCellPadding.Size = new System.Drawing.Size(150, 20);
            this.lblCellPadding.TabIndex = 6;
            this.lblCellPadding.Text = "Cell Padding (pixels)";
            this.lblCellPadding.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblLeftRightColWidth
            // 
            this.lblLeftRightColWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblLeftRightColWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblLeftRightColWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLeftRightColWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLeftRightColWidth.Location = new System.Drawing.Point(24, 41);
            this.lblLeftRightColWidth.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblLeftRightColWidth.Name = "lblLeftRightColWidth";
            this.lblLeftRightColWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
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
            this.fraSliderSettings.Margin = new System.Windows.Forms.Padding(2);
            this.fraSliderSettings.Name = "fraSliderSettings";
            this.fraSliderSettings.Padding = new System.Windows.Forms.Padding(2);
            this.fraSliderSettings.Size = new System.Drawing.Size(562, 228);
            this.fraSliderSettings.TabIndex = 1;
            this.fraSliderSettings.TabStop = false;
            this.fraSliderSettings.Text = "Slider Settings";
            // 
            // cmdEditSliderHandleGraphic
            // 
            this.cmdEditSliderHandleGraphic.BackColor = System.Drawing.SystemColors.Control;
            this.cmdEditSliderHandleGraphic.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdEditSliderHandleGraphic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdEditSliderHandleGraphic.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdEditSliderHandleGraphic.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_16;
            this.cmdEditSliderHandleGraphic.Location = new System.Drawing.Point(477, 132);
            this.cmdEditSliderHandleGraphic.Margin = new System.Windows.Forms.Padding(2);
            this.cmdEditSliderHandleGraphic.Name = "cmdEditSliderHandleGraphic";
            this.cmdEditSliderHandleGraphic.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdEditSliderHandleGraphic.Size = new System.Drawing.Size(27, 27);
            this.cmdEditSliderHandleGraphic.TabIndex = 10;
            this.cmdEditSliderHandleGraphic.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdEditSliderHandleGraphic.UseVisualStyleBackColor = true;
            this.cmdEditSliderHandleGraphic.Click += new System.EventHandler(this.cmdEditSliderHandleGraphic_Click);
            // 
            // cmdSliderHandleGraphic
            // 
            this.cmdSliderHandleGraphic.BackColor = System.Drawing.SystemColors.Control;
            this.cmdSliderHandleGraphic.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdSliderHandleGraphic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdSliderHandleGraphic.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdSliderHandleGraphic.Image = global::LighthouseStudio.Core.Properties.Resources.camera_16;
            this.cmdSliderHandleGraphic.Location = new System.Drawing.Point(446, 132);
            this.cmdSliderHandleGraphic.Margin = new System.Windows.Forms.Padding(2);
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
            this.txtSliderHandleGraphic.Margin = new System.Windows.Forms.Padding(2);
            this.txtSliderHandleGraphic.Name = "txtSliderHandleGraphic";
            this.txtSliderHandleGraphic.ScrollBarType = (ActiproSoftware.SyntaxEditor.ScrollBarType)6;
            this.txtSliderHandleGraphic.SelectionMarginWidth = 5;
            this.txtSliderHandleGraphic.Size = new System.Drawing.Size(165, 22);
            this.txtSliderHandleGraphic.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this.txtSliderHandleGraphic.TabIndex = 8;
            // 
            // lblSliderHandleGraphic
            // 
            this.lblSliderHandleGraphic.BackColor = System.Drawing.SystemColors.Control;
            this.lblSliderHandleGraphic.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblSliderHandleGraphic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSliderHandleGraphic.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSliderHandleGraphic.Location = new System.Drawing.Point(95, 137);
            this.lblSliderHandleGraphic.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblSliderHandleGraphic.Name = "lblSliderHandleGraphic";
            this.lblSliderHandleGraphic.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblSliderHandleGraphic.Size = new System.Drawing.Size(175, 20);
            this.lblSliderHandleGraphic.TabIndex = 7;
            this.lblSliderHandleGraphic.Text = "Handle Graphic";
            this.lblSliderHandleGraphic.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboSliderHandleStartPosition
            // 
            this.cboSliderHandleStartPosition.BackColor = System.Drawing.SystemColors.Window;
            this.cboSliderHandleStartPosition.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboSliderHandleStartPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSliderHandleStartPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboSliderHandleStartPosition.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboSliderHandleStartPosition.Location = new System.Drawing.Point(275, 19);
            this.cboSliderHandleStartPosition.Margin = new System.Windows.Forms.Padding(2);
            this.cboSliderHandleStartPosition.Name = "cboSliderHandleStartPosition";
            this.cboSliderHandleStartPosition.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboSliderHandleStartPosition.Size = new System.Drawing.Size(127, 21);
            this.cboSliderHandleStartPosition.TabIndex = 1;
            this.cboSliderHandleStartPosition.SelectedIndexChanged += new System.EventHandler(this.cboSliderHandleStartPosition_SelectedIndexChanged);
            // 
            // ctlSliderHandleColor
            // 
            this.ctlSliderHandleColor.AutoSize = true;
            this.ctlSliderHandleColor.Caption = "Handle Color";
            this.ctlSliderHandleColor.Color = "";
            this.ctlSliderHandleColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlSliderHandleColor.Location = new System.Drawing.Point(98, 53);
            this.ctlSliderHandleColor.Margin = new System.Windows.Forms.Padding(2);
            this.ctlSliderHandleColor.Name = "ctlSliderHandleColor";
            this.ctlSliderHandleColor.Size = new System.Drawing.Size(233, 36);
            this.ctlSliderHandleColor.TabIndex = 3;
            // 
            // ctlCustomSliderHandleStartPosition
            // 
            this.ctlCustomSliderHandleStartPosition.AllowDecimal = false;
            this.ctlCustomSliderHandleStartPosition.AllowEmpty = false;
            this.ctlCustomSliderHandleStartPosition.AllowNegative = true;
            this.ctlCustomSliderHandleStartPosition.AutoSize = true;
            this.ctlCustomSliderHandleStartPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlCustomSliderHandleStartPosition.HtmlToolbar = false;
            this.ctlCustomSliderHandleStartPosition.Location = new System.Drawing.Point(416, 16);
            this.ctlCustomSliderHandleStartPosition.Margin = new System.Windows.Forms.Padding(2);
            this.ctlCustomSliderHandleStartPosition.Name = "ctlCustomSliderHandleStartPosition";
            this.ctlCustomSliderHandleStartPosition.Numeric = false;
            this.ctlCustomSliderHandleStartPosition.Size = new System.Drawing.Size(143, 31);
            this.ctlCustomSliderHandleStartPosition.TabIndex = 2;
            // 
            // lblSliderHandleStartPosition
            // 
            this.lblSliderHandleStartPosition.BackColor = System.Drawing.SystemColors.Control;
            this.lblSliderHandleStartPosition.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblSliderHandleStartPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSliderHandleStartPosition.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSliderHandleStartPosition.Location = new System.Drawing.Point(92, 19);
            this.lblSliderHandleStartPosition.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblSliderHandleStartPosition.Name = "lblSliderHandleStartPosition";
            this.lblSliderHandleStartPosition.RightToLeft = System.Windows.Forms.RightToLeft.No;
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
            this.ctlSliderBarColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlSliderBarColor.Location = new System.Drawing.Point(95, 93);
            this.ctlSliderBarColor.Margin = new System.Windows.Forms.Padding(2);
            this.ctlSliderBarColor.Name = "ctlSliderBarColor";
            this.ctlSliderBarColor.Size = new System.Drawing.Size(236, 29);
            this.ctlSliderBarColor.TabIndex = 4;
            // 
            // _tabSettings_Tab4
            // 
            this._tabSettings_Tab4.Controls.Add(this.ctrlSkipLogic);
            this._tabSettings_Tab4.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab4.Margin = new System.Windows.Forms.Padding(2);
            this._tabSettings_Tab4.Name = "_tabSettings_Tab4";
            this._tabSettings_Tab4.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab4.TabIndex = 3;
            this._tabSettings_Tab4.Text = "Skip Logic";
            // 
            // ctrlSkipLogic
            // 
            this.ctrlSkipLogic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlSkipLogic.HelpContextId = null;
            this.ctrlSkipLogic.Location = new System.Drawing.Point(6, 2);
            this.ctrlSkipLogic.Margin = new System.Windows.Forms.Padding(2);
            this.ctrlSkipLogic.Name = "ctrlSkipLogic";
            this.ctrlSkipLogic.Size = new System.Drawing.Size(761, 499);
            this.ctrlSkipLogic.TabIndex = 0;
            this.ctrlSkipLogic.QueryVerify += new BRASATEC.ZaldeVia.Controls.SkipEditor.QueryVerifyHandler(this.ctrlSkipLogic_QueryVerify);
            // 
            // cmdAdvanced
            // 
            this.cmdAdvanced.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAdvanced.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdAdvanced.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdAdvanced.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAdvanced.Location = new System.Drawing.Point(104, 544);
            this.cmdAdvanced.Name = "cmdAdvanced";
            this.cmdAdvanced.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdAdvanced.Size = new System.Drawing.Size(89, 25);
            this.cmdAdvanced.TabIndex = 2;
            this.cmdAdvanced.Text = "&Advanced...";
            this.cmdAdvanced.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdAdvanced.UseVisualStyleBackColor = true;
            this.cmdAdvanced.Click += new System.EventHandler(this.cmdAdvanced_Click);
            // 
            // cmdPreview
            // 
            this.cmdPreview.BackColor = System.Drawing.SystemColors.Control;
            this.cmdPreview.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdPreview.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdPreview.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdPreview.Location = new System.Drawing.Point(488, 544);
            this.cmdPreview.Name = "cmdPreview";
            this.cmdPreview.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdPreview.Size = new System.Drawing.Size(89, 25);
            this.cmdPreview.TabIndex = 3;
            this.cmdPreview.Text = "&Preview";
            this.cmdPreview.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdPreview.UseVisualStyleBackColor = true;
            this.cmdPreview.Click += new System.EventHandler(this.cmdPreview_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCancel.Location = new System.Drawing.Point(696, 544);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 5;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOK.Location = new System.Drawing.Point(592, 544);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOK.Size = new System.Drawing.Size(89, 25);
            this.cmdOK.TabIndex = 4;
            this.cmdOK.Text = "&OK";
            this.cmdOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdRename
            // 
            this.cmdRename.BackColor = System.Drawing.SystemColors.Control;
            this.cmdRename.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdRename.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdRename.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdRename.Location = new System.Drawing.Point(8, 544);
            this.cmdRename.Name = "cmdRename";
            this.cmdRename.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdRename.Size = new System.Drawing.Size(89, 25);
            this.cmdRename.TabIndex = 1;
            this.cmdRename.Text = "&Rename";
            this.cmdRename.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdRename.UseVisualStyleBackColor = true;
            this.cmdRename.Click += new System.EventHandler(this.cmdRename_Click);
            // 
            // SemanticDiffForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(794, 575);
            this.ControlBox = false;
            this.Controls.Add(this.cmdAdvanced);
            this.Controls.Add(this.cmdPreview);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdRename);
            this.Controls.Add(this.tabSettings);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "SemanticDiffForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Semantic Differential Question";
            this.Load += new System.EventHandler(this.dlgSemanticDiff_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.dlgSemanticDiff_HelpRequested);
            this.tabSettings.ResumeLayout(false);
            this._tabSettings_Tab1.ResumeLayout(false);
            this._tabSettings_Tab2.ResumeLayout(false);
            this._tabSettings_Tab2.PerformLayout();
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
            this._tabSettings_Tab3.ResumeLayout(false);
            this.fraQuestFormat.ResumeLayout(false);
            this.fraQuestFormat.PerformLayout();
            this.fraSliderSettings.ResumeLayout(false);
            this.fraSliderSettings.PerformLayout();
            this._tabSettings_Tab4.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabSettings;
        private System.Windows.Forms.TabPage _tabSettings_Tab1;
        private System.Windows.Forms.TabPage _tabSettings_Tab2;
        private System.Windows.Forms.TabPage _tabSettings_Tab3;
        private System.Windows.Forms.TabPage _tabSettings_Tab4;
        private BRASATEC.ZaldeVia.Controls.SkipEditor ctrlSkipLogic;
        private System.Windows.Forms.Button cmdAdvanced;
        private System.Windows.Forms.Button cmdPreview;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdRename;
        private BRASATEC.ZaldeVia.Controls.FormattedTextEditor ctlFooter;
        private BRASATEC.ZaldeVia.Controls.FormattedTextEditor ctlHeader2;
        private BRASATEC.ZaldeVia.Controls.FormattedTextEditor ctlHeader1;
        private System.Windows.Forms.GroupBox fraLeftSideList;
        private BRASATEC.ZaldeVia.Controls.FormatEditorSmall ctlLeftSideListFormat;
        private System.Windows.Forms.Label lblLeftSideList;
        private System.Windows.Forms.Button cmdLeftSideList;
        private System.Windows.Forms.GroupBox fraScalePointValues;
        private BRASATEC.ZaldeVia.Controls.ScriptTextBox ctlRightSideScalePointValue;
        private BRASATEC.ZaldeVia.Controls.ScriptTextBox ctlLeftSideScalePointValue;
        private System.Windows.Forms.Label lblRightSideScalePointValue;
        private System.Windows.Forms.Label lblLeftSideScalePointValue;
        private System.Windows.Forms.RadioButton optCustomScalePointValues;
        private System.Windows.Forms.RadioButton optListAsScalePointValues;
        private System.Windows.Forms.GroupBox fraAnchorText;
        private System.Windows.Forms.CheckBox chkDisplayAnchorText;
        private BRASATEC.ZaldeVia.Controls.FormatEditorSmall ctlAnchorTextFormat;
        private System.Windows.Forms.Label lblAnchorText;
        private System.Windows.Forms.Button cmdAnchorText;
        private System.Windows.Forms.GroupBox fraRightSideList;
        private BRASATEC.ZaldeVia.Controls.FormatEditorSmall ctlRightSideListFormat;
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
        private BRASATEC.ZaldeVia.Components.NumericTextBox ctlQuestionWidth;
        private BRASATEC.ZaldeVia.Components.NumericTextBox ctlCellBorder;
        private BRASATEC.ZaldeVia.Components.NumericTextBox ctlLeftRightColWidth;
        private BRASATEC.ZaldeVia.Components.NumericTextBox ctlCellPadding;
        private BRASATEC.ZaldeVia.Controls.ColorPicker ctlAltColor2;
        private BRASATEC.ZaldeVia.Controls.ColorPicker ctlAltColor1;
        private System.Windows.Forms.Label lblQuestionWidth;
        private System.Windows.Forms.Label lblCellBorder;
        private System.Windows.Forms.Label lblCellPadding;
        private System.Windows.Forms.Label lblLeftRightColWidth;
        private System.Windows.Forms.GroupBox fraSliderSettings;
        private BRASATEC.ZaldeVia.Controls.ColorPicker ctlSliderBarColor;
        private System.Windows.Forms.Button cmdEditSliderHandleGraphic;
        private System.Windows.Forms.Button cmdSliderHandleGraphic;
        private System.Windows.Forms.Label lblSliderHandleGraphic;
        private System.Windows.Forms.ComboBox cboSliderHandleStartPosition;
        private BRASATEC.ZaldeVia.Controls.ColorPicker ctlSliderHandleColor;
        private System.Windows.Forms.Label lblSliderHandleStartPosition;
        private System.Windows.Forms.PictureBox imgRowRandTip;
        private System.Windows.Forms.CheckBox chkRandomizeListItemOrder;
        private System.Windows.Forms.PictureBox imgRandRows;
        private System.Windows.Forms.PictureBox imgRandCols;
        private ActiproSoftware.SyntaxEditor.SyntaxEditor txtSliderHandleGraphic;
        private BRASATEC.ZaldeVia.Controls.ScriptTextBox ctlCustomSliderHandleStartPosition;
        private System.Windows.Forms.Label lblResponseFormat;
    }
}
