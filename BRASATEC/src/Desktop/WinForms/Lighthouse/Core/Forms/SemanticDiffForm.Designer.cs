using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    partial class SemanticDiffForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
            tabSettings = new System.Windows.Forms.TabControl();
            _tabSettings_Tab1 = new System.Windows.Forms.TabPage();
            ctlFooter = new FormattedTextEditor();
            ctlHeader2 = new FormattedTextEditor();
            ctlHeader1 = new FormattedTextEditor();
            _tabSettings_Tab2 = new System.Windows.Forms.TabPage();
            chkRequireResponse = new System.Windows.Forms.CheckBox();
            fraColumnRandomization = new System.Windows.Forms.GroupBox();
            imgRandCols = new System.Windows.Forms.PictureBox();
            optColumnRandomizationListItems = new System.Windows.Forms.RadioButton();
            optColumnRandomizationLists = new System.Windows.Forms.RadioButton();
            optColumnRandomizationNone = new System.Windows.Forms.RadioButton();
            fraRowRandomization = new System.Windows.Forms.GroupBox();
            imgRandRows = new System.Windows.Forms.PictureBox();
            chkRandomizeListItemOrder = new System.Windows.Forms.CheckBox();
            imgRowRandTip = new System.Windows.Forms.PictureBox();
            lblRandomizationHelp = new System.Windows.Forms.Label();
            fraScalePointValues = new System.Windows.Forms.GroupBox();
            ctlRightSideScalePointValue = new ScriptTextBox();
            ctlLeftSideScalePointValue = new ScriptTextBox();
            lblRightSideScalePointValue = new System.Windows.Forms.Label();
            lblLeftSideScalePointValue = new System.Windows.Forms.Label();
            optCustomScalePointValues = new System.Windows.Forms.RadioButton();
            optListAsScalePointValues = new System.Windows.Forms.RadioButton();
            fraAnchorText = new System.Windows.Forms.GroupBox();
            chkDisplayAnchorText = new System.Windows.Forms.CheckBox();
            ctlAnchorTextFormat = new FormatEditorSmall();
            lblAnchorText = new System.Windows.Forms.Label();
            cmdAnchorText = new System.Windows.Forms.Button();
            fraRightSideList = new System.Windows.Forms.GroupBox();
            ctlRightSideListFormat = new FormatEditorSmall();
            lblRightSideList = new System.Windows.Forms.Label();
            cmdRightSideList = new System.Windows.Forms.Button();
            fraLeftSideList = new System.Windows.Forms.GroupBox();
            ctlLeftSideListFormat = new FormatEditorSmall();
            lblLeftSideList = new System.Windows.Forms.Label();
            cmdLeftSideList = new System.Windows.Forms.Button();
            _tabSettings_Tab3 = new System.Windows.Forms.TabPage();
            fraQuestFormat = new System.Windows.Forms.GroupBox();
            optRadio = new System.Windows.Forms.RadioButton();
            lblResponseFormat = new System.Windows.Forms.Label();
            optSlider = new System.Windows.Forms.RadioButton();
            ctlQuestionWidth = new NumericTextBox();
            ctlCellBorder = new NumericTextBox();
            ctlLeftRightColWidth = new NumericTextBox();
            ctlCellPadding = new NumericTextBox();
            ctlAltColor2 = new ColorPicker();
            ctlAltColor1 = new ColorPicker();
            lblQuestionWidth = new System.Windows.Forms.Label();
            lblCellBorder = new System.Windows.Forms.Label();
            lblCellPadding = new System.Windows.Forms.Label();
            lblLeftRightColWidth = new System.Windows.Forms.Label();
            fraSliderSettings = new System.Windows.Forms.GroupBox();
            cmdEditSliderHandleGraphic = new System.Windows.Forms.Button();
            cmdSliderHandleGraphic = new System.Windows.Forms.Button();
            txtSliderHandleGraphic = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            lblSliderHandleGraphic = new System.Windows.Forms.Label();
            cboSliderHandleStartPosition = new System.Windows.Forms.ComboBox();
            ctlSliderHandleColor = new ColorPicker();
            ctlCustomSliderHandleStartPosition = new ScriptTextBox();
            lblSliderHandleStartPosition = new System.Windows.Forms.Label();
            ctlSliderBarColor = new ColorPicker();
            _tabSettings_Tab4 = new System.Windows.Forms.TabPage();
            ctrlSkipLogic = new SkipEditorView();
            cmdAdvanced = new System.Windows.Forms.Button();
            cmdPreview = new System.Windows.Forms.Button();
            cmdCancel = new System.Windows.Forms.Button();
            cmdOK = new System.Windows.Forms.Button();
            cmdRename = new System.Windows.Forms.Button();
            tabSettings.SuspendLayout();
            _tabSettings_Tab1.SuspendLayout();
            _tabSettings_Tab2.SuspendLayout();
            fraColumnRandomization.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)imgRandCols).BeginInit();
            fraRowRandomization.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)imgRandRows).BeginInit();
            ((System.ComponentModel.ISupportInitialize)imgRowRandTip).BeginInit();
            fraScalePointValues.SuspendLayout();
            fraAnchorText.SuspendLayout();
            fraRightSideList.SuspendLayout();
            fraLeftSideList.SuspendLayout();
            _tabSettings_Tab3.SuspendLayout();
            fraQuestFormat.SuspendLayout();
            fraSliderSettings.SuspendLayout();
            _tabSettings_Tab4.SuspendLayout();
            SuspendLayout();
            // 
            // tabSettings
            // 
            tabSettings.Controls.Add(_tabSettings_Tab1);
            tabSettings.Controls.Add(_tabSettings_Tab2);
            tabSettings.Controls.Add(_tabSettings_Tab3);
            tabSettings.Controls.Add(_tabSettings_Tab4);
            tabSettings.Location = new System.Drawing.Point(8, 6);
            tabSettings.Margin = new System.Windows.Forms.Padding(2);
            tabSettings.Name = "tabSettings";
            tabSettings.SelectedIndex = 0;
            tabSettings.Size = new System.Drawing.Size(777, 529);
            tabSettings.TabIndex = 0;
            tabSettings.SelectedIndexChanged += tabSettings_SelectedIndexChanged;
            // 
            // _tabSettings_Tab1
            // 
            _tabSettings_Tab1.Controls.Add(ctlFooter);
            _tabSettings_Tab1.Controls.Add(ctlHeader2);
            _tabSettings_Tab1.Controls.Add(ctlHeader1);
            _tabSettings_Tab1.Location = new System.Drawing.Point(4, 22);
            _tabSettings_Tab1.Margin = new System.Windows.Forms.Padding(2);
            _tabSettings_Tab1.Name = "_tabSettings_Tab1";
            _tabSettings_Tab1.Size = new System.Drawing.Size(769, 503);
            _tabSettings_Tab1.TabIndex = 0;
            _tabSettings_Tab1.Text = "Question Text";
            // 
            // ctlFooter
            // 
            ctlFooter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlFooter.Label = "Footer";
            ctlFooter.Location = new System.Drawing.Point(12, 331);
            ctlFooter.Margin = new System.Windows.Forms.Padding(2);
            ctlFooter.Name = "ctlFooter";
            ctlFooter.PreviewableForm = null;
            ctlFooter.SaveValFunc = null;
            ctlFooter.Size = new System.Drawing.Size(736, 137);
            ctlFooter.TabIndex = 3;
            // 
            // ctlHeader2
            // 
            ctlHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlHeader2.Label = "Header 2";
            ctlHeader2.Location = new System.Drawing.Point(11, 167);
            ctlHeader2.Margin = new System.Windows.Forms.Padding(2);
            ctlHeader2.Name = "ctlHeader2";
            ctlHeader2.PreviewableForm = null;
            ctlHeader2.SaveValFunc = null;
            ctlHeader2.Size = new System.Drawing.Size(736, 154);
            ctlHeader2.TabIndex = 1;
            // 
            // ctlHeader1
            // 
            ctlHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlHeader1.Label = "Header 1";
            ctlHeader1.Location = new System.Drawing.Point(11, 15);
            ctlHeader1.Margin = new System.Windows.Forms.Padding(2);
            ctlHeader1.Name = "ctlHeader1";
            ctlHeader1.PreviewableForm = null;
            ctlHeader1.SaveValFunc = null;
            ctlHeader1.Size = new System.Drawing.Size(736, 141);
            ctlHeader1.TabIndex = 0;
            // 
            // _tabSettings_Tab2
            // 
            _tabSettings_Tab2.Controls.Add(chkRequireResponse);
            _tabSettings_Tab2.Controls.Add(fraColumnRandomization);
            _tabSettings_Tab2.Controls.Add(fraRowRandomization);
            _tabSettings_Tab2.Controls.Add(fraScalePointValues);
            _tabSettings_Tab2.Controls.Add(fraAnchorText);
            _tabSettings_Tab2.Controls.Add(fraRightSideList);
            _tabSettings_Tab2.Controls.Add(fraLeftSideList);
            _tabSettings_Tab2.Location = new System.Drawing.Point(4, 22);
            _tabSettings_Tab2.Margin = new System.Windows.Forms.Padding(2);
            _tabSettings_Tab2.Name = "_tabSettings_Tab2";
            _tabSettings_Tab2.Size = new System.Drawing.Size(769, 503);
            _tabSettings_Tab2.TabIndex = 1;
            _tabSettings_Tab2.Text = "Response Options";
            // 
            // chkRequireResponse
            // 
            chkRequireResponse.AutoSize = true;
            chkRequireResponse.BackColor = System.Drawing.SystemColors.Control;
            chkRequireResponse.Cursor = System.Windows.Forms.Cursors.Default;
            chkRequireResponse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            chkRequireResponse.ForeColor = System.Drawing.SystemColors.ControlText;
            chkRequireResponse.Location = new System.Drawing.Point(18, 371);
            chkRequireResponse.Margin = new System.Windows.Forms.Padding(2);
            chkRequireResponse.Name = "chkRequireResponse";
            chkRequireResponse.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkRequireResponse.Size = new System.Drawing.Size(168, 17);
            chkRequireResponse.TabIndex = 4;
            chkRequireResponse.Text = "Require response to each row";
            chkRequireResponse.UseVisualStyleBackColor = true;
            // 
            // fraColumnRandomization
            // 
            fraColumnRandomization.Controls.Add(imgRandCols);
            fraColumnRandomization.Controls.Add(optColumnRandomizationListItems);
            fraColumnRandomization.Controls.Add(optColumnRandomizationLists);
            fraColumnRandomization.Controls.Add(optColumnRandomizationNone);
            fraColumnRandomization.Location = new System.Drawing.Point(450, 203);
            fraColumnRandomization.Margin = new System.Windows.Forms.Padding(2);
            fraColumnRandomization.Name = "fraColumnRandomization";
            fraColumnRandomization.Padding = new System.Windows.Forms.Padding(2);
            fraColumnRandomization.Size = new System.Drawing.Size(306, 270);
            fraColumnRandomization.TabIndex = 6;
            fraColumnRandomization.TabStop = false;
            fraColumnRandomization.Text = "Column Randomization (Left/Right Display)";
            // 
            // imgRandCols
            // 
            imgRandCols.Location = new System.Drawing.Point(26, 137);
            imgRandCols.Margin = new System.Windows.Forms.Padding(2);
            imgRandCols.Name = "imgRandCols";
            imgRandCols.Size = new System.Drawing.Size(187, 91);
            imgRandCols.TabIndex = 3;
            imgRandCols.TabStop = false;
            // 
            // optColumnRandomizationListItems
            // 
            optColumnRandomizationListItems.AutoSize = true;
            optColumnRandomizationListItems.BackColor = System.Drawing.SystemColors.Control;
            optColumnRandomizationListItems.Cursor = System.Windows.Forms.Cursors.Default;
            optColumnRandomizationListItems.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            optColumnRandomizationListItems.ForeColor = System.Drawing.SystemColors.ControlText;
            optColumnRandomizationListItems.Location = new System.Drawing.Point(26, 103);
            optColumnRandomizationListItems.Margin = new System.Windows.Forms.Padding(2);
            optColumnRandomizationListItems.Name = "optColumnRandomizationListItems";
            optColumnRandomizationListItems.RightToLeft = System.Windows.Forms.RightToLeft.No;
            optColumnRandomizationListItems.Size = new System.Drawing.Size(179, 17);
            optColumnRandomizationListItems.TabIndex = 2;
            optColumnRandomizationListItems.TabStop = true;
            optColumnRandomizationListItems.Text = "Randomly switch individual items";
            optColumnRandomizationListItems.UseVisualStyleBackColor = true;
            optColumnRandomizationListItems.CheckedChanged += optColumnRandomizationListItems_CheckedChanged;
            // 
            // optColumnRandomizationLists
            // 
            optColumnRandomizationLists.AutoSize = true;
            optColumnRandomizationLists.BackColor = System.Drawing.SystemColors.Control;
            optColumnRandomizationLists.Cursor = System.Windows.Forms.Cursors.Default;
            optColumnRandomizationLists.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            optColumnRandomizationLists.ForeColor = System.Drawing.SystemColors.ControlText;
            optColumnRandomizationLists.Location = new System.Drawing.Point(26, 67);
            optColumnRandomizationLists.Margin = new System.Windows.Forms.Padding(2);
            optColumnRandomizationLists.Name = "optColumnRandomizationLists";
            optColumnRandomizationLists.RightToLeft = System.Windows.Forms.RightToLeft.No;
            optColumnRandomizationLists.Size = new System.Drawing.Size(147, 17);
            optColumnRandomizationLists.TabIndex = 1;
            optColumnRandomizationLists.TabStop = true;
            optColumnRandomizationLists.Text = "Randomly switch columns";
            optColumnRandomizationLists.UseVisualStyleBackColor = true;
            optColumnRandomizationLists.CheckedChanged += optColumnRandomizationLists_CheckedChanged;
            // 
            // optColumnRandomizationNone
            // 
            optColumnRandomizationNone.AutoSize = true;
            optColumnRandomizationNone.BackColor = System.Drawing.SystemColors.Control;
            optColumnRandomizationNone.Cursor = System.Windows.Forms.Cursors.Default;
            optColumnRandomizationNone.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            optColumnRandomizationNone.ForeColor = System.Drawing.SystemColors.ControlText;
            optColumnRandomizationNone.Location = new System.Drawing.Point(26, 36);
            optColumnRandomizationNone.Margin = new System.Windows.Forms.Padding(2);
            optColumnRandomizationNone.Name = "optColumnRandomizationNone";
            optColumnRandomizationNone.RightToLeft = System.Windows.Forms.RightToLeft.No;
            optColumnRandomizationNone.Size = new System.Drawing.Size(51, 17);
            optColumnRandomizationNone.TabIndex = 0;
            optColumnRandomizationNone.TabStop = true;
            optColumnRandomizationNone.Text = "None";
            optColumnRandomizationNone.UseVisualStyleBackColor = true;
            optColumnRandomizationNone.CheckedChanged += optColumnRandomizationNone_CheckedChanged;
            // 
            // fraRowRandomization
            // 
            fraRowRandomization.Controls.Add(imgRandRows);
            fraRowRandomization.Controls.Add(chkRandomizeListItemOrder);
            fraRowRandomization.Controls.Add(imgRowRandTip);
            fraRowRandomization.Controls.Add(lblRandomizationHelp);
            fraRowRandomization.Location = new System.Drawing.Point(450, 3);
            fraRowRandomization.Margin = new System.Windows.Forms.Padding(2);
            fraRowRandomization.Name = "fraRowRandomization";
            fraRowRandomization.Padding = new System.Windows.Forms.Padding(2);
            fraRowRandomization.Size = new System.Drawing.Size(306, 195);
            fraRowRandomization.TabIndex = 5;
            fraRowRandomization.TabStop = false;
            fraRowRandomization.Text = "Row Randomization";
            // 
            // imgRandRows
            // 
            imgRandRows.Location = new System.Drawing.Point(25, 68);
            imgRandRows.Margin = new System.Windows.Forms.Padding(2);
            imgRandRows.Name = "imgRandRows";
            imgRandRows.Size = new System.Drawing.Size(161, 106);
            imgRandRows.TabIndex = 40;
            imgRandRows.TabStop = false;
            // 
            // chkRandomizeListItemOrder
            // 
            chkRandomizeListItemOrder.AutoSize = true;
            chkRandomizeListItemOrder.BackColor = System.Drawing.SystemColors.Control;
            chkRandomizeListItemOrder.Cursor = System.Windows.Forms.Cursors.Default;
            chkRandomizeListItemOrder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            chkRandomizeListItemOrder.ForeColor = System.Drawing.SystemColors.ControlText;
            chkRandomizeListItemOrder.Location = new System.Drawing.Point(14, 26);
            chkRandomizeListItemOrder.Margin = new System.Windows.Forms.Padding(2);
            chkRandomizeListItemOrder.Name = "chkRandomizeListItemOrder";
            chkRandomizeListItemOrder.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkRandomizeListItemOrder.Size = new System.Drawing.Size(104, 17);
            chkRandomizeListItemOrder.TabIndex = 39;
            chkRandomizeListItemOrder.Text = "Randomize rows";
            chkRandomizeListItemOrder.UseVisualStyleBackColor = true;
            chkRandomizeListItemOrder.CheckedChanged += chkRandomizeListItemOrder_CheckedChanged;
            // 
            // imgRowRandTip
            // 
            imgRowRandTip.Cursor = System.Windows.Forms.Cursors.Default;
            imgRowRandTip.Image = global::LighthouseStudio.Core.Properties.Resources.info_32;
            imgRowRandTip.Location = new System.Drawing.Point(206, 68);
            imgRowRandTip.Margin = new System.Windows.Forms.Padding(2);
            imgRowRandTip.Name = "imgRowRandTip";
            imgRowRandTip.Size = new System.Drawing.Size(32, 32);
            imgRowRandTip.TabIndex = 38;
            imgRowRandTip.TabStop = false;
            imgRowRandTip.Click += imgRowRandTip_Click;
            // 
            // lblRandomizationHelp
            // 
            lblRandomizationHelp.BackColor = System.Drawing.SystemColors.Control;
            lblRandomizationHelp.Cursor = System.Windows.Forms.Cursors.Default;
            lblRandomizationHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblRandomizationHelp.ForeColor = System.Drawing.SystemColors.ControlText;
            lblRandomizationHelp.Location = new System.Drawing.Point(11, 30);
            lblRandomizationHelp.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblRandomizationHelp.Name = "lblRandomizationHelp";
            lblRandomizationHelp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblRandomizationHelp.Size = new System.Drawing.Size(281, 48);
            lblRandomizationHelp.TabIndex = 0;
            lblRandomizationHelp.Text = "To randomize a constructed list, include a Randomize( ) function in the constructed list instructions.";
            // 
            // fraScalePointValues
            // 
            fraScalePointValues.Controls.Add(ctlRightSideScalePointValue);
            fraScalePointValues.Controls.Add(ctlLeftSideScalePointValue);
            fraScalePointValues.Controls.Add(lblRightSideScalePointValue);
            fraScalePointValues.Controls.Add(lblLeftSideScalePointValue);
            fraScalePointValues.Controls.Add(optCustomScalePointValues);
            fraScalePointValues.Controls.Add(optListAsScalePointValues);
            fraScalePointValues.Location = new System.Drawing.Point(3, 203);
            fraScalePointValues.Margin = new System.Windows.Forms.Padding(2);
            fraScalePointValues.Name = "fraScalePointValues";
            fraScalePointValues.Padding = new System.Windows.Forms.Padding(2);
            fraScalePointValues.Size = new System.Drawing.Size(443, 151);
            fraScalePointValues.TabIndex = 3;
            fraScalePointValues.TabStop = false;
            fraScalePointValues.Text = "Saved Values";
            // 
            // ctlRightSideScalePointValue
            // 
            ctlRightSideScalePointValue.AllowDecimal = false;
            ctlRightSideScalePointValue.AllowEmpty = false;
            ctlRightSideScalePointValue.AllowNegative = true;
            ctlRightSideScalePointValue.AutoSize = true;
            ctlRightSideScalePointValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlRightSideScalePointValue.HtmlToolbar = false;
            ctlRightSideScalePointValue.Location = new System.Drawing.Point(125, 101);
            ctlRightSideScalePointValue.Margin = new System.Windows.Forms.Padding(2);
            ctlRightSideScalePointValue.Name = "ctlRightSideScalePointValue";
            ctlRightSideScalePointValue.Numeric = false;
            ctlRightSideScalePointValue.Size = new System.Drawing.Size(143, 28);
            ctlRightSideScalePointValue.TabIndex = 5;
            // 
            // ctlLeftSideScalePointValue
            // 
            ctlLeftSideScalePointValue.AllowDecimal = false;
            ctlLeftSideScalePointValue.AllowEmpty = false;
            ctlLeftSideScalePointValue.AllowNegative = true;
            ctlLeftSideScalePointValue.AutoSize = true;
            ctlLeftSideScalePointValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlLeftSideScalePointValue.HtmlToolbar = false;
            ctlLeftSideScalePointValue.Location = new System.Drawing.Point(125, 63);
            ctlLeftSideScalePointValue.Margin = new System.Windows.Forms.Padding(2);
            ctlLeftSideScalePointValue.Name = "ctlLeftSideScalePointValue";
            ctlLeftSideScalePointValue.Numeric = false;
            ctlLeftSideScalePointValue.Size = new System.Drawing.Size(143, 28);
            ctlLeftSideScalePointValue.TabIndex = 3;
            // 
            // lblRightSideScalePointValue
            // 
            lblRightSideScalePointValue.Location = new System.Drawing.Point(18, 108);
            lblRightSideScalePointValue.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblRightSideScalePointValue.Name = "lblRightSideScalePointValue";
            lblRightSideScalePointValue.Size = new System.Drawing.Size(102, 14);
            lblRightSideScalePointValue.TabIndex = 4;
            lblRightSideScalePointValue.Text = "Right-Side Value";
            lblRightSideScalePointValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblLeftSideScalePointValue
            // 
            lblLeftSideScalePointValue.Location = new System.Drawing.Point(20, 69);
            lblLeftSideScalePointValue.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblLeftSideScalePointValue.Name = "lblLeftSideScalePointValue";
            lblLeftSideScalePointValue.Size = new System.Drawing.Size(100, 14);
            lblLeftSideScalePointValue.TabIndex = 2;
            lblLeftSideScalePointValue.Text = "Left-Side Value";
            lblLeftSideScalePointValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // optCustomScalePointValues
            // 
            optCustomScalePointValues.AutoSize = true;
            optCustomScalePointValues.Location = new System.Drawing.Point(14, 40);
            optCustomScalePointValues.Margin = new System.Windows.Forms.Padding(2);
            optCustomScalePointValues.Name = "optCustomScalePointValues";
            optCustomScalePointValues.Size = new System.Drawing.Size(129, 17);
            optCustomScalePointValues.TabIndex = 1;
            optCustomScalePointValues.TabStop = true;
            optCustomScalePointValues.Text = "Custom Saved Values";
            optCustomScalePointValues.UseVisualStyleBackColor = true;
            optCustomScalePointValues.CheckedChanged += optCustomScalePointValues_CheckedChanged;
            // 
            // optListAsScalePointValues
            // 
            optListAsScalePointValues.AutoSize = true;
            optListAsScalePointValues.Location = new System.Drawing.Point(14, 16);
            optListAsScalePointValues.Margin = new System.Windows.Forms.Padding(2);
            optListAsScalePointValues.Name = "optListAsScalePointValues";
            optListAsScalePointValues.Size = new System.Drawing.Size(272, 17);
            optListAsScalePointValues.TabIndex = 0;
            optListAsScalePointValues.TabStop = true;
            optListAsScalePointValues.Text = "Use Scale Anchor Text List Values as Saved Values";
            optListAsScalePointValues.UseVisualStyleBackColor = true;
            // 
            // fraAnchorText
            // 
            fraAnchorText.Controls.Add(chkDisplayAnchorText);
            fraAnchorText.Controls.Add(ctlAnchorTextFormat);
            fraAnchorText.Controls.Add(lblAnchorText);
            fraAnchorText.Controls.Add(cmdAnchorText);
            fraAnchorText.Location = new System.Drawing.Point(3, 91);
            fraAnchorText.Margin = new System.Windows.Forms.Padding(2);
            fraAnchorText.Name = "fraAnchorText";
            fraAnchorText.Padding = new System.Windows.Forms.Padding(2);
            fraAnchorText.Size = new System.Drawing.Size(443, 107);
            fraAnchorText.TabIndex = 2;
            fraAnchorText.TabStop = false;
            fraAnchorText.Text = "Scale Anchor Text";
            // 
            // chkDisplayAnchorText
            // 
            chkDisplayAnchorText.AutoSize = true;
            chkDisplayAnchorText.Location = new System.Drawing.Point(39, 23);
            chkDisplayAnchorText.Margin = new System.Windows.Forms.Padding(2);
            chkDisplayAnchorText.Name = "chkDisplayAnchorText";
            chkDisplayAnchorText.Size = new System.Drawing.Size(151, 17);
            chkDisplayAnchorText.TabIndex = 0;
            chkDisplayAnchorText.Text = "Display Scale Anchor Text";
            chkDisplayAnchorText.UseVisualStyleBackColor = true;
            chkDisplayAnchorText.CheckedChanged += chkDisplayAnchorText_CheckedChanged;
            // 
            // ctlAnchorTextFormat
            // 
            ctlAnchorTextFormat.AutoSize = true;
            ctlAnchorTextFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlAnchorTextFormat.FormattedText = null;
            ctlAnchorTextFormat.Label = "";
            ctlAnchorTextFormat.Location = new System.Drawing.Point(158, 44);
            ctlAnchorTextFormat.Margin = new System.Windows.Forms.Padding(2);
            ctlAnchorTextFormat.Name = "ctlAnchorTextFormat";
            ctlAnchorTextFormat.ShowLabel = false;
            ctlAnchorTextFormat.Size = new System.Drawing.Size(28, 28);
            ctlAnchorTextFormat.TabIndex = 2;
            // 
            // lblAnchorText
            // 
            lblAnchorText.AutoSize = true;
            lblAnchorText.Location = new System.Drawing.Point(45, 80);
            lblAnchorText.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblAnchorText.Name = "lblAnchorText";
            lblAnchorText.Size = new System.Drawing.Size(79, 13);
            lblAnchorText.TabIndex = 3;
            lblAnchorText.Text = "<not specified>";
            // 
            // cmdAnchorText
            // 
            cmdAnchorText.BackColor = System.Drawing.SystemColors.Control;
            cmdAnchorText.Cursor = System.Windows.Forms.Cursors.Default;
            cmdAnchorText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdAnchorText.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdAnchorText.Location = new System.Drawing.Point(32, 44);
            cmdAnchorText.Margin = new System.Windows.Forms.Padding(2);
            cmdAnchorText.Name = "cmdAnchorText";
            cmdAnchorText.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdAnchorText.Size = new System.Drawing.Size(109, 25);
            cmdAnchorText.TabIndex = 1;
            cmdAnchorText.Text = "Specify List...";
            cmdAnchorText.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            cmdAnchorText.UseVisualStyleBackColor = true;
            cmdAnchorText.Click += cmdAnchorText_Click;
            // 
            // fraRightSideList
            // 
            fraRightSideList.Controls.Add(ctlRightSideListFormat);
            fraRightSideList.Controls.Add(lblRightSideList);
            fraRightSideList.Controls.Add(cmdRightSideList);
            fraRightSideList.Location = new System.Drawing.Point(226, 3);
            fraRightSideList.Margin = new System.Windows.Forms.Padding(2);
            fraRightSideList.Name = "fraRightSideList";
            fraRightSideList.Padding = new System.Windows.Forms.Padding(2);
            fraRightSideList.Size = new System.Drawing.Size(220, 85);
            fraRightSideList.TabIndex = 1;
            fraRightSideList.TabStop = false;
            fraRightSideList.Text = "Right-Side List";
            // 
            // ctlRightSideListFormat
            // 
            ctlRightSideListFormat.AutoSize = true;
            ctlRightSideListFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlRightSideListFormat.FormattedText = null;
            ctlRightSideListFormat.Label = "";
            ctlRightSideListFormat.Location = new System.Drawing.Point(160, 24);
            ctlRightSideListFormat.Margin = new System.Windows.Forms.Padding(2);
            ctlRightSideListFormat.Name = "ctlRightSideListFormat";
            ctlRightSideListFormat.ShowLabel = false;
            ctlRightSideListFormat.Size = new System.Drawing.Size(28, 28);
            ctlRightSideListFormat.TabIndex = 1;
            // 
            // lblRightSideList
            // 
            lblRightSideList.AutoSize = true;
            lblRightSideList.Location = new System.Drawing.Point(48, 58);
            lblRightSideList.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblRightSideList.Name = "lblRightSideList";
            lblRightSideList.Size = new System.Drawing.Size(79, 13);
            lblRightSideList.TabIndex = 2;
            lblRightSideList.Text = "<not specified>";
            // 
            // cmdRightSideList
            // 
            cmdRightSideList.BackColor = System.Drawing.SystemColors.Control;
            cmdRightSideList.Cursor = System.Windows.Forms.Cursors.Default;
            cmdRightSideList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdRightSideList.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdRightSideList.Location = new System.Drawing.Point(32, 24);
            cmdRightSideList.Margin = new System.Windows.Forms.Padding(2);
            cmdRightSideList.Name = "cmdRightSideList";
            cmdRightSideList.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdRightSideList.Size = new System.Drawing.Size(109, 25);
            cmdRightSideList.TabIndex = 0;
            cmdRightSideList.Text = "Specify List...";
            cmdRightSideList.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            cmdRightSideList.UseVisualStyleBackColor = true;
            cmdRightSideList.Click += cmdRightSideList_Click;
            // 
            // fraLeftSideList
            // 
            fraLeftSideList.Controls.Add(ctlLeftSideListFormat);
            fraLeftSideList.Controls.Add(lblLeftSideList);
            fraLeftSideList.Controls.Add(cmdLeftSideList);
            fraLeftSideList.Location = new System.Drawing.Point(3, 3);
            fraLeftSideList.Margin = new System.Windows.Forms.Padding(2);
            fraLeftSideList.Name = "fraLeftSideList";
            fraLeftSideList.Padding = new System.Windows.Forms.Padding(2);
            fraLeftSideList.Size = new System.Drawing.Size(219, 85);
            fraLeftSideList.TabIndex = 0;
            fraLeftSideList.TabStop = false;
            fraLeftSideList.Text = "Left-Side List";
            // 
            // ctlLeftSideListFormat
            // 
            ctlLeftSideListFormat.AutoSize = true;
            ctlLeftSideListFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlLeftSideListFormat.FormattedText = null;
            ctlLeftSideListFormat.Label = "";
            ctlLeftSideListFormat.Location = new System.Drawing.Point(158, 22);
            ctlLeftSideListFormat.Margin = new System.Windows.Forms.Padding(2);
            ctlLeftSideListFormat.Name = "ctlLeftSideListFormat";
            ctlLeftSideListFormat.ShowLabel = false;
            ctlLeftSideListFormat.Size = new System.Drawing.Size(28, 28);
            ctlLeftSideListFormat.TabIndex = 1;
            // 
            // lblLeftSideList
            // 
            lblLeftSideList.AutoSize = true;
            lblLeftSideList.Location = new System.Drawing.Point(45, 58);
            lblLeftSideList.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblLeftSideList.Name = "lblLeftSideList";
            lblLeftSideList.Size = new System.Drawing.Size(79, 13);
            lblLeftSideList.TabIndex = 2;
            lblLeftSideList.Text = "<not specified>";
            // 
            // cmdLeftSideList
            // 
            cmdLeftSideList.BackColor = System.Drawing.SystemColors.Control;
            cmdLeftSideList.Cursor = System.Windows.Forms.Cursors.Default;
            cmdLeftSideList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdLeftSideList.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdLeftSideList.Location = new System.Drawing.Point(32, 22);
            cmdLeftSideList.Margin = new System.Windows.Forms.Padding(2);
            cmdLeftSideList.Name = "cmdLeftSideList";
            cmdLeftSideList.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdLeftSideList.Size = new System.Drawing.Size(109, 25);
            cmdLeftSideList.TabIndex = 0;
            cmdLeftSideList.Text = "Specify List...";
            cmdLeftSideList.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            cmdLeftSideList.UseVisualStyleBackColor = true;
            cmdLeftSideList.Click += cmdLeftSideList_Click;
            // 
            // _tabSettings_Tab3
            // 
            _tabSettings_Tab3.Controls.Add(fraQuestFormat);
            _tabSettings_Tab3.Controls.Add(fraSliderSettings);
            _tabSettings_Tab3.Location = new System.Drawing.Point(4, 22);
            _tabSettings_Tab3.Margin = new System.Windows.Forms.Padding(2);
            _tabSettings_Tab3.Name = "_tabSettings_Tab3";
            _tabSettings_Tab3.Size = new System.Drawing.Size(769, 503);
            _tabSettings_Tab3.TabIndex = 2;
            _tabSettings_Tab3.Text = "Format";
            // 
            // fraQuestFormat
            // 
            fraQuestFormat.Controls.Add(optRadio);
            fraQuestFormat.Controls.Add(lblResponseFormat);
            fraQuestFormat.Controls.Add(optSlider);
            fraQuestFormat.Controls.Add(ctlQuestionWidth);
            fraQuestFormat.Controls.Add(ctlCellBorder);
            fraQuestFormat.Controls.Add(ctlLeftRightColWidth);
            fraQuestFormat.Controls.Add(ctlCellPadding);
            fraQuestFormat.Controls.Add(ctlAltColor2);
            fraQuestFormat.Controls.Add(ctlAltColor1);
            fraQuestFormat.Controls.Add(lblQuestionWidth);
            fraQuestFormat.Controls.Add(lblCellBorder);
            fraQuestFormat.Controls.Add(lblCellPadding);
            fraQuestFormat.Controls.Add(lblLeftRightColWidth);
            fraQuestFormat.Location = new System.Drawing.Point(2, 2);
            fraQuestFormat.Margin = new System.Windows.Forms.Padding(2);
            fraQuestFormat.Name = "fraQuestFormat";
            fraQuestFormat.Padding = new System.Windows.Forms.Padding(2);
            fraQuestFormat.Size = new System.Drawing.Size(562, 268);
            fraQuestFormat.TabIndex = 0;
            fraQuestFormat.TabStop = false;
            fraQuestFormat.Text = "Question Format";
            // 
            // optRadio
            // 
            optRadio.AutoSize = true;
            optRadio.BackColor = System.Drawing.SystemColors.Control;
            optRadio.Cursor = System.Windows.Forms.Cursors.Default;
            optRadio.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            optRadio.ForeColor = System.Drawing.SystemColors.ControlText;
            optRadio.Location = new System.Drawing.Point(275, 237);
            optRadio.Margin = new System.Windows.Forms.Padding(2);
            optRadio.Name = "optRadio";
            optRadio.RightToLeft = System.Windows.Forms.RightToLeft.No;
            optRadio.Size = new System.Drawing.Size(92, 17);
            optRadio.TabIndex = 12;
            optRadio.TabStop = true;
            optRadio.Text = "Radio Buttons";
            optRadio.UseVisualStyleBackColor = true;
            // 
            // lblResponseFormat
            // 
            lblResponseFormat.Location = new System.Drawing.Point(165, 206);
            lblResponseFormat.Name = "lblResponseFormat";
            lblResponseFormat.Size = new System.Drawing.Size(100, 23);
            lblResponseFormat.TabIndex = 10;
            lblResponseFormat.Text = "Response Format";
            lblResponseFormat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // optSlider
            // 
            optSlider.AutoSize = true;
            optSlider.BackColor = System.Drawing.SystemColors.Control;
            optSlider.Cursor = System.Windows.Forms.Cursors.Default;
            optSlider.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            optSlider.ForeColor = System.Drawing.SystemColors.ControlText;
            optSlider.Location = new System.Drawing.Point(275, 209);
            optSlider.Margin = new System.Windows.Forms.Padding(2);
            optSlider.Name = "optSlider";
            optSlider.RightToLeft = System.Windows.Forms.RightToLeft.No;
            optSlider.Size = new System.Drawing.Size(51, 17);
            optSlider.TabIndex = 11;
            optSlider.TabStop = true;
            optSlider.Text = "Slider";
            optSlider.UseVisualStyleBackColor = true;
            optSlider.CheckedChanged += optSlider_CheckedChanged;
            // 
            // ctlQuestionWidth
            // 
            ctlQuestionWidth.Location = new System.Drawing.Point(275, 17);
            ctlQuestionWidth.Margin = new System.Windows.Forms.Padding(2);
            ctlQuestionWidth.MaxLength = 4;
            ctlQuestionWidth.Name = "ctlQuestionWidth";
            ctlQuestionWidth.Size = new System.Drawing.Size(34, 20);
            ctlQuestionWidth.TabIndex = 1;
            ctlQuestionWidth.Text = "0";
            // 
            // ctlCellBorder
            // 
            ctlCellBorder.Location = new System.Drawing.Point(275, 67);
            ctlCellBorder.Margin = new System.Windows.Forms.Padding(2);
            ctlCellBorder.MaxLength = 4;
            ctlCellBorder.Name = "ctlCellBorder";
            ctlCellBorder.Size = new System.Drawing.Size(34, 20);
            ctlCellBorder.TabIndex = 5;
            ctlCellBorder.Text = "0";
            // 
            // ctlLeftRightColWidth
            // 
            ctlLeftRightColWidth.Location = new System.Drawing.Point(275, 41);
            ctlLeftRightColWidth.Margin = new System.Windows.Forms.Padding(2);
            ctlLeftRightColWidth.MaxLength = 3;
            ctlLeftRightColWidth.Name = "ctlLeftRightColWidth";
            ctlLeftRightColWidth.Size = new System.Drawing.Size(34, 20);
            ctlLeftRightColWidth.TabIndex = 3;
            ctlLeftRightColWidth.Text = "0";
            // 
            // ctlCellPadding
            // 
            ctlCellPadding.Location = new System.Drawing.Point(275, 94);
            ctlCellPadding.Margin = new System.Windows.Forms.Padding(2);
            ctlCellPadding.MaxLength = 4;
            ctlCellPadding.Name = "ctlCellPadding";
            ctlCellPadding.Size = new System.Drawing.Size(34, 20);
            ctlCellPadding.TabIndex = 7;
            ctlCellPadding.Text = "0";
            // 
            // ctlAltColor2
            // 
            ctlAltColor2.AutoSize = true;
            ctlAltColor2.Caption = "Alternating Color #2";
            ctlAltColor2.Color = "";
            ctlAltColor2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlAltColor2.Location = new System.Drawing.Point(137, 166);
            ctlAltColor2.Margin = new System.Windows.Forms.Padding(2);
            ctlAltColor2.Name = "ctlAltColor2";
            ctlAltColor2.Size = new System.Drawing.Size(194, 32);
            ctlAltColor2.TabIndex = 9;
            // 
            // ctlAltColor1
            // 
            ctlAltColor1.AutoSize = true;
            ctlAltColor1.Caption = "Alternating Color #1";
            ctlAltColor1.Color = "";
            ctlAltColor1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlAltColor1.Location = new System.Drawing.Point(137, 128);
            ctlAltColor1.Margin = new System.Windows.Forms.Padding(2);
            ctlAltColor1.Name = "ctlAltColor1";
            ctlAltColor1.Size = new System.Drawing.Size(194, 32);
            ctlAltColor1.TabIndex = 8;
            // 
            // lblQuestionWidth
            // 
            lblQuestionWidth.BackColor = System.Drawing.SystemColors.Control;
            lblQuestionWidth.Cursor = System.Windows.Forms.Cursors.Default;
            lblQuestionWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblQuestionWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            lblQuestionWidth.Location = new System.Drawing.Point(27, 17);
            lblQuestionWidth.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblQuestionWidth.Name = "lblQuestionWidth";
            lblQuestionWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblQuestionWidth.Size = new System.Drawing.Size(246, 20);
            lblQuestionWidth.TabIndex = 0;
            lblQuestionWidth.Text = "Question Width (pixels)";
            lblQuestionWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblCellBorder
            // 
            lblCellBorder.BackColor = System.Drawing.SystemColors.Control;
            lblCellBorder.Cursor = System.Windows.Forms.Cursors.Default;
            lblCellBorder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblCellBorder.ForeColor = System.Drawing.SystemColors.ControlText;
            lblCellBorder.Location = new System.Drawing.Point(124, 67);
            lblCellBorder.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblCellBorder.Name = "lblCellBorder";
            lblCellBorder.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblCellBorder.Size = new System.Drawing.Size(150, 20);
            lblCellBorder.TabIndex = 4;
            lblCellBorder.Text = "Cell Border (pixels)";
            lblCellBorder.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblCellPadding
            // 
            lblCellPadding.BackColor = System.Drawing.SystemColors.Control;
            lblCellPadding.Cursor = System.Windows.Forms.Cursors.Default;
            lblCellPadding.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblCellPadding.ForeColor = System.Drawing.SystemColors.ControlText;
            lblCellPadding.Location = new System.Drawing.Point(124, 94);
            lblCellPadding.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblCellPadding.Name = "lblCellPadding";
            lblCellPadding.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblCellPadding.Size = new System.Drawing.Size(150, 20);
            lblCellPadding.TabIndex = 6;
            lblCellPadding.Text = "Cell Padding (pixels)";
            lblCellPadding.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblLeftRightColWidth
            // 
            lblLeftRightColWidth.BackColor = System.Drawing.SystemColors.Control;
            lblLeftRightColWidth.Cursor = System.Windows.Forms.Cursors.Default;
            lblLeftRightColWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblLeftRightColWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            lblLeftRightColWidth.Location = new System.Drawing.Point(24, 41);
            lblLeftRightColWidth.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblLeftRightColWidth.Name = "lblLeftRightColWidth";
            lblLeftRightColWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblLeftRightColWidth.Size = new System.Drawing.Size(250, 20);
            lblLeftRightColWidth.TabIndex = 2;
            lblLeftRightColWidth.Text = "Width of Left and Right Columns (%)";
            lblLeftRightColWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // fraSliderSettings
            // 
            fraSliderSettings.Controls.Add(cmdEditSliderHandleGraphic);
            fraSliderSettings.Controls.Add(cmdSliderHandleGraphic);
            fraSliderSettings.Controls.Add(txtSliderHandleGraphic);
            fraSliderSettings.Controls.Add(lblSliderHandleGraphic);
            fraSliderSettings.Controls.Add(cboSliderHandleStartPosition);
            fraSliderSettings.Controls.Add(ctlSliderHandleColor);
            fraSliderSettings.Controls.Add(ctlCustomSliderHandleStartPosition);
            fraSliderSettings.Controls.Add(lblSliderHandleStartPosition);
            fraSliderSettings.Controls.Add(ctlSliderBarColor);
            fraSliderSettings.Location = new System.Drawing.Point(2, 273);
            fraSliderSettings.Margin = new System.Windows.Forms.Padding(2);
            fraSliderSettings.Name = "fraSliderSettings";
            fraSliderSettings.Padding = new System.Windows.Forms.Padding(2);
            fraSliderSettings.Size = new System.Drawing.Size(562, 228);
            fraSliderSettings.TabIndex = 1;
            fraSliderSettings.TabStop = false;
            fraSliderSettings.Text = "Slider Settings";
            // 
            // cmdEditSliderHandleGraphic
            // 
            cmdEditSliderHandleGraphic.BackColor = System.Drawing.SystemColors.Control;
            cmdEditSliderHandleGraphic.Cursor = System.Windows.Forms.Cursors.Default;
            cmdEditSliderHandleGraphic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdEditSliderHandleGraphic.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdEditSliderHandleGraphic.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_16;
            cmdEditSliderHandleGraphic.Location = new System.Drawing.Point(477, 132);
            cmdEditSliderHandleGraphic.Margin = new System.Windows.Forms.Padding(2);
            cmdEditSliderHandleGraphic.Name = "cmdEditSliderHandleGraphic";
            cmdEditSliderHandleGraphic.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdEditSliderHandleGraphic.Size = new System.Drawing.Size(27, 27);
            cmdEditSliderHandleGraphic.TabIndex = 10;
            cmdEditSliderHandleGraphic.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            cmdEditSliderHandleGraphic.UseVisualStyleBackColor = true;
            cmdEditSliderHandleGraphic.Click += cmdEditSliderHandleGraphic_Click;
            // 
            // cmdSliderHandleGraphic
            // 
            cmdSliderHandleGraphic.BackColor = System.Drawing.SystemColors.Control;
            cmdSliderHandleGraphic.Cursor = System.Windows.Forms.Cursors.Default;
            cmdSliderHandleGraphic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdSliderHandleGraphic.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdSliderHandleGraphic.Image = global::LighthouseStudio.Core.Properties.Resources.camera_16;
            cmdSliderHandleGraphic.Location = new System.Drawing.Point(446, 132);
            cmdSliderHandleGraphic.Margin = new System.Windows.Forms.Padding(2);
            cmdSliderHandleGraphic.Name = "cmdSliderHandleGraphic";
            cmdSliderHandleGraphic.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdSliderHandleGraphic.Size = new System.Drawing.Size(27, 27);
            cmdSliderHandleGraphic.TabIndex = 9;
            cmdSliderHandleGraphic.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            cmdSliderHandleGraphic.UseVisualStyleBackColor = true;
            cmdSliderHandleGraphic.Click += cmdSliderHandleGraphic_Click;
            // 
            // txtSliderHandleGraphic
            // 
            txtSliderHandleGraphic.AcceptsTab = false;
            txtSliderHandleGraphic.BracketHighlightingInclusive = true;
            txtSliderHandleGraphic.BracketHighlightingVisible = true;
            document1.Multiline = false;
            txtSliderHandleGraphic.Document = document1;
            txtSliderHandleGraphic.HideSelection = true;
            txtSliderHandleGraphic.IndicatorMarginVisible = false;
            txtSliderHandleGraphic.Location = new System.Drawing.Point(275, 135);
            txtSliderHandleGraphic.Margin = new System.Windows.Forms.Padding(2);
            txtSliderHandleGraphic.Name = "txtSliderHandleGraphic";
            txtSliderHandleGraphic.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.Horizontal;
            txtSliderHandleGraphic.SelectionMarginWidth = 5;
            txtSliderHandleGraphic.Size = new System.Drawing.Size(165, 22);
            txtSliderHandleGraphic.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            txtSliderHandleGraphic.TabIndex = 8;
            // 
            // lblSliderHandleGraphic
            // 
            lblSliderHandleGraphic.BackColor = System.Drawing.SystemColors.Control;
            lblSliderHandleGraphic.Cursor = System.Windows.Forms.Cursors.Default;
            lblSliderHandleGraphic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblSliderHandleGraphic.ForeColor = System.Drawing.SystemColors.ControlText;
            lblSliderHandleGraphic.Location = new System.Drawing.Point(95, 137);
            lblSliderHandleGraphic.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblSliderHandleGraphic.Name = "lblSliderHandleGraphic";
            lblSliderHandleGraphic.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblSliderHandleGraphic.Size = new System.Drawing.Size(175, 20);
            lblSliderHandleGraphic.TabIndex = 7;
            lblSliderHandleGraphic.Text = "Handle Graphic";
            lblSliderHandleGraphic.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboSliderHandleStartPosition
            // 
            cboSliderHandleStartPosition.BackColor = System.Drawing.SystemColors.Window;
            cboSliderHandleStartPosition.Cursor = System.Windows.Forms.Cursors.Default;
            cboSliderHandleStartPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboSliderHandleStartPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cboSliderHandleStartPosition.ForeColor = System.Drawing.SystemColors.WindowText;
            cboSliderHandleStartPosition.Location = new System.Drawing.Point(275, 19);
            cboSliderHandleStartPosition.Margin = new System.Windows.Forms.Padding(2);
            cboSliderHandleStartPosition.Name = "cboSliderHandleStartPosition";
            cboSliderHandleStartPosition.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cboSliderHandleStartPosition.Size = new System.Drawing.Size(127, 21);
            cboSliderHandleStartPosition.TabIndex = 1;
            cboSliderHandleStartPosition.SelectedIndexChanged += cboSliderHandleStartPosition_SelectedIndexChanged;
            // 
            // ctlSliderHandleColor
            // 
            ctlSliderHandleColor.AutoSize = true;
            ctlSliderHandleColor.Caption = "Handle Color";
            ctlSliderHandleColor.Color = "";
            ctlSliderHandleColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlSliderHandleColor.Location = new System.Drawing.Point(98, 53);
            ctlSliderHandleColor.Margin = new System.Windows.Forms.Padding(2);
            ctlSliderHandleColor.Name = "ctlSliderHandleColor";
            ctlSliderHandleColor.Size = new System.Drawing.Size(233, 36);
            ctlSliderHandleColor.TabIndex = 3;
            // 
            // ctlCustomSliderHandleStartPosition
            // 
            ctlCustomSliderHandleStartPosition.AllowDecimal = false;
            ctlCustomSliderHandleStartPosition.AllowEmpty = false;
            ctlCustomSliderHandleStartPosition.AllowNegative = true;
            ctlCustomSliderHandleStartPosition.AutoSize = true;
            ctlCustomSliderHandleStartPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlCustomSliderHandleStartPosition.HtmlToolbar = false;
            ctlCustomSliderHandleStartPosition.Location = new System.Drawing.Point(416, 16);
            ctlCustomSliderHandleStartPosition.Margin = new System.Windows.Forms.Padding(2);
            ctlCustomSliderHandleStartPosition.Name = "ctlCustomSliderHandleStartPosition";
            ctlCustomSliderHandleStartPosition.Numeric = false;
            ctlCustomSliderHandleStartPosition.Size = new System.Drawing.Size(143, 31);
            ctlCustomSliderHandleStartPosition.TabIndex = 2;
            // 
            // lblSliderHandleStartPosition
            // 
            lblSliderHandleStartPosition.BackColor = System.Drawing.SystemColors.Control;
            lblSliderHandleStartPosition.Cursor = System.Windows.Forms.Cursors.Default;
            lblSliderHandleStartPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblSliderHandleStartPosition.ForeColor = System.Drawing.SystemColors.ControlText;
            lblSliderHandleStartPosition.Location = new System.Drawing.Point(92, 19);
            lblSliderHandleStartPosition.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblSliderHandleStartPosition.Name = "lblSliderHandleStartPosition";
            lblSliderHandleStartPosition.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblSliderHandleStartPosition.Size = new System.Drawing.Size(179, 21);
            lblSliderHandleStartPosition.TabIndex = 0;
            lblSliderHandleStartPosition.Text = "Handle Start Position";
            lblSliderHandleStartPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlSliderBarColor
            // 
            ctlSliderBarColor.AutoSize = true;
            ctlSliderBarColor.Caption = "Bar Color";
            ctlSliderBarColor.Color = "";
            ctlSliderBarColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlSliderBarColor.Location = new System.Drawing.Point(95, 93);
            ctlSliderBarColor.Margin = new System.Windows.Forms.Padding(2);
            ctlSliderBarColor.Name = "ctlSliderBarColor";
            ctlSliderBarColor.Size = new System.Drawing.Size(236, 32);
            ctlSliderBarColor.TabIndex = 4;
            // 
            // _tabSettings_Tab4
            // 
            _tabSettings_Tab4.Controls.Add(ctrlSkipLogic);
            _tabSettings_Tab4.Location = new System.Drawing.Point(4, 22);
            _tabSettings_Tab4.Margin = new System.Windows.Forms.Padding(2);
            _tabSettings_Tab4.Name = "_tabSettings_Tab4";
            _tabSettings_Tab4.Size = new System.Drawing.Size(769, 503);
            _tabSettings_Tab4.TabIndex = 3;
            _tabSettings_Tab4.Text = "Skip Logic";
            // 
            // ctrlSkipLogic
            // 
            ctrlSkipLogic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctrlSkipLogic.Location = new System.Drawing.Point(6, 2);
            ctrlSkipLogic.Margin = new System.Windows.Forms.Padding(2);
            ctrlSkipLogic.Name = "ctrlSkipLogic";
            ctrlSkipLogic.Size = new System.Drawing.Size(761, 499);
            ctrlSkipLogic.TabIndex = 0;
            // 
            // cmdAdvanced
            // 
            cmdAdvanced.BackColor = System.Drawing.SystemColors.Control;
            cmdAdvanced.Cursor = System.Windows.Forms.Cursors.Default;
            cmdAdvanced.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdAdvanced.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdAdvanced.Location = new System.Drawing.Point(104, 544);
            cmdAdvanced.Name = "cmdAdvanced";
            cmdAdvanced.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdAdvanced.Size = new System.Drawing.Size(89, 25);
            cmdAdvanced.TabIndex = 2;
            cmdAdvanced.Text = "&Advanced...";
            cmdAdvanced.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            cmdAdvanced.UseVisualStyleBackColor = true;
            cmdAdvanced.Click += cmdAdvanced_Click;
            // 
            // cmdPreview
            // 
            cmdPreview.BackColor = System.Drawing.SystemColors.Control;
            cmdPreview.Cursor = System.Windows.Forms.Cursors.Default;
            cmdPreview.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdPreview.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdPreview.Location = new System.Drawing.Point(488, 544);
            cmdPreview.Name = "cmdPreview";
            cmdPreview.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdPreview.Size = new System.Drawing.Size(89, 25);
            cmdPreview.TabIndex = 3;
            cmdPreview.Text = "&Preview";
            cmdPreview.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            cmdPreview.UseVisualStyleBackColor = true;
            cmdPreview.Click += cmdPreview_Click;
            // 
            // cmdCancel
            // 
            cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdCancel.Location = new System.Drawing.Point(696, 544);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdCancel.Size = new System.Drawing.Size(89, 25);
            cmdCancel.TabIndex = 5;
            cmdCancel.Text = "&Cancel";
            cmdCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            cmdCancel.UseVisualStyleBackColor = true;
            cmdCancel.Click += cmdCancel_Click;
            // 
            // cmdOK
            // 
            cmdOK.BackColor = System.Drawing.SystemColors.Control;
            cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
            cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdOK.Location = new System.Drawing.Point(592, 544);
            cmdOK.Name = "cmdOK";
            cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdOK.Size = new System.Drawing.Size(89, 25);
            cmdOK.TabIndex = 4;
            cmdOK.Text = "&OK";
            cmdOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            cmdOK.UseVisualStyleBackColor = true;
            cmdOK.Click += cmdOK_Click;
            // 
            // cmdRename
            // 
            cmdRename.BackColor = System.Drawing.SystemColors.Control;
            cmdRename.Cursor = System.Windows.Forms.Cursors.Default;
            cmdRename.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdRename.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdRename.Location = new System.Drawing.Point(8, 544);
            cmdRename.Name = "cmdRename";
            cmdRename.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdRename.Size = new System.Drawing.Size(89, 25);
            cmdRename.TabIndex = 1;
            cmdRename.Text = "&Rename";
            cmdRename.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            cmdRename.UseVisualStyleBackColor = true;
            cmdRename.Click += cmdRename_Click;
            // 
            // SemanticDiffForm
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            ClientSize = new System.Drawing.Size(794, 575);
            ControlBox = false;
            Controls.Add(cmdAdvanced);
            Controls.Add(cmdPreview);
            Controls.Add(cmdCancel);
            Controls.Add(cmdOK);
            Controls.Add(cmdRename);
            Controls.Add(tabSettings);
            Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Margin = new System.Windows.Forms.Padding(2);
            Name = "SemanticDiffForm";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Semantic Differential Question";
            Load += dlgSemanticDiff_Load;
            HelpRequested += dlgSemanticDiff_HelpRequested;
            tabSettings.ResumeLayout(false);
            _tabSettings_Tab1.ResumeLayout(false);
            _tabSettings_Tab2.ResumeLayout(false);
            _tabSettings_Tab2.PerformLayout();
            fraColumnRandomization.ResumeLayout(false);
            fraColumnRandomization.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)imgRandCols).EndInit();
            fraRowRandomization.ResumeLayout(false);
            fraRowRandomization.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)imgRandRows).EndInit();
            ((System.ComponentModel.ISupportInitialize)imgRowRandTip).EndInit();
            fraScalePointValues.ResumeLayout(false);
            fraScalePointValues.PerformLayout();
            fraAnchorText.ResumeLayout(false);
            fraAnchorText.PerformLayout();
            fraRightSideList.ResumeLayout(false);
            fraRightSideList.PerformLayout();
            fraLeftSideList.ResumeLayout(false);
            fraLeftSideList.PerformLayout();
            _tabSettings_Tab3.ResumeLayout(false);
            fraQuestFormat.ResumeLayout(false);
            fraQuestFormat.PerformLayout();
            fraSliderSettings.ResumeLayout(false);
            fraSliderSettings.PerformLayout();
            _tabSettings_Tab4.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TabControl tabSettings;
        private System.Windows.Forms.TabPage _tabSettings_Tab1;
        private System.Windows.Forms.TabPage _tabSettings_Tab2;
        private System.Windows.Forms.TabPage _tabSettings_Tab3;
        private System.Windows.Forms.TabPage _tabSettings_Tab4;
        private SkipEditorView ctrlSkipLogic;
        private System.Windows.Forms.Button cmdAdvanced;
        private System.Windows.Forms.Button cmdPreview;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdRename;
        private FormattedTextEditor ctlFooter;
        private FormattedTextEditor ctlHeader2;
        private FormattedTextEditor ctlHeader1;
        private System.Windows.Forms.GroupBox fraLeftSideList;
        private FormatEditorSmall ctlLeftSideListFormat;
        private System.Windows.Forms.Label lblLeftSideList;
        private System.Windows.Forms.Button cmdLeftSideList;
        private System.Windows.Forms.GroupBox fraScalePointValues;
        private ScriptTextBox ctlRightSideScalePointValue;
        private ScriptTextBox ctlLeftSideScalePointValue;
        private System.Windows.Forms.Label lblRightSideScalePointValue;
        private System.Windows.Forms.Label lblLeftSideScalePointValue;
        private System.Windows.Forms.RadioButton optCustomScalePointValues;
        private System.Windows.Forms.RadioButton optListAsScalePointValues;
        private System.Windows.Forms.GroupBox fraAnchorText;
        private System.Windows.Forms.CheckBox chkDisplayAnchorText;
        private FormatEditorSmall ctlAnchorTextFormat;
        private System.Windows.Forms.Label lblAnchorText;
        private System.Windows.Forms.Button cmdAnchorText;
        private System.Windows.Forms.GroupBox fraRightSideList;
        private FormatEditorSmall ctlRightSideListFormat;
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
        private NumericTextBox ctlQuestionWidth;
        private NumericTextBox ctlCellBorder;
        private NumericTextBox ctlLeftRightColWidth;
        private NumericTextBox ctlCellPadding;
        private ColorPicker ctlAltColor2;
        private ColorPicker ctlAltColor1;
        private System.Windows.Forms.Label lblQuestionWidth;
        private System.Windows.Forms.Label lblCellBorder;
        private System.Windows.Forms.Label lblCellPadding;
        private System.Windows.Forms.Label lblLeftRightColWidth;
        private System.Windows.Forms.GroupBox fraSliderSettings;
        private ColorPicker ctlSliderBarColor;
        private System.Windows.Forms.Button cmdEditSliderHandleGraphic;
        private System.Windows.Forms.Button cmdSliderHandleGraphic;
        private System.Windows.Forms.Label lblSliderHandleGraphic;
        private System.Windows.Forms.ComboBox cboSliderHandleStartPosition;
        private ColorPicker ctlSliderHandleColor;
        private System.Windows.Forms.Label lblSliderHandleStartPosition;
        private System.Windows.Forms.PictureBox imgRowRandTip;
        private System.Windows.Forms.CheckBox chkRandomizeListItemOrder;
        private System.Windows.Forms.PictureBox imgRandRows;
        private System.Windows.Forms.PictureBox imgRandCols;
        private ActiproSoftware.SyntaxEditor.SyntaxEditor txtSliderHandleGraphic;
        private ScriptTextBox ctlCustomSliderHandleStartPosition;
        private System.Windows.Forms.Label lblResponseFormat;
    }
}
