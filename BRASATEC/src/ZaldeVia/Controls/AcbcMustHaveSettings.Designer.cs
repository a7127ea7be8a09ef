using BRASATEC.Forms.Controls;
using BRASATEC.ZaldeVia.Components;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Controls
{
    partial class AcbcMustHaveSettings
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.groupQuestionFormat = new GroupPanel();
            this.cboTaskAlign = new ComboBox();
            this.lblTaskAlign = new Label();
            this.txtTaskWidth = new NumericTextBox();
            this.lblTaskWidth = new Label();
            this.txtQuestionWidth = new NumericTextBox();
            this.lblQuestionWidth = new Label();
            this.groupSidePanel = new GroupPanel();
            this.ctlSidePanel = new ScriptTextBox();
            this.lblSidePanel = new Label();
            this.cboSidePanelPosition = new ComboBox();
            this.lblSidePanelPosition = new Label();
            this.groupQuestionBody = new GroupPanel();
            this.lblRulesExistLabel = new Label();
            this.ctlRulesExistLabel = new ScriptTextBox();
            this.ctlBodyText = new FormattedTextEditor();
            this.ctlNoRulesExistLabel = new ScriptTextBox();
            this.lblNoRulesExistLabel = new Label();
            this.groupAttributeLevelSettings = new GroupPanel();
            this.panelAttributeLevelSettings = new Panel();
            this.cmdApplyLabelSettingsToAll = new Button();
            this.cboLeastMostLabelPosition = new ComboBox();
            this.lblLabelPosition = new Label();
            this.cboLeastMostType = new ComboBox();
            this.label2 = new Label();
            this.lblLeastMostAttributes = new Label();
            this.cboLeastMostAttributes = new ComboBox();
            this.ctlNoneOfTheAbove = new ScriptTextBox();
            this.lblNoneOfTheAbove = new Label();
            this.ctlLabelSeparator = new ScriptTextBox();
            this.lblLabelSeparator = new Label();
            this.ctlAtLeastLabel = new ScriptTextBox();
            this.lblAtLeastLabel = new Label();
            this.ctlAtMostLabel = new ScriptTextBox();
            this.lblAtMostLabel = new Label();
            this.cboShowAttributeLabels = new ComboBox();
            this.lblShowAttributeLabels = new Label();
            this.groupAttributeLevelDisplay = new GroupPanel();
            this.ctlOptionDisplay = new FormatEditorSmall();
            this.groupQuestionFormat.SuspendLayout();
            this.groupSidePanel.SuspendLayout();
            this.groupQuestionBody.SuspendLayout();
            this.groupAttributeLevelSettings.SuspendLayout();
            this.panelAttributeLevelSettings.SuspendLayout();
            this.groupAttributeLevelDisplay.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupQuestionFormat
            // 
            this.groupQuestionFormat.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupQuestionFormat.BackColor = SystemColors.Control;
            this.groupQuestionFormat.Controls.Add(this.cboTaskAlign);
            this.groupQuestionFormat.Controls.Add(this.lblTaskAlign);
            this.groupQuestionFormat.Controls.Add(this.txtTaskWidth);
            this.groupQuestionFormat.Controls.Add(this.lblTaskWidth);
            this.groupQuestionFormat.Controls.Add(this.txtQuestionWidth);
            this.groupQuestionFormat.Controls.Add(this.lblQuestionWidth);
            this.groupQuestionFormat.EndColor = SystemColors.ControlLightLight;
            this.groupQuestionFormat.Location = new Point(0, 0);
            this.groupQuestionFormat.Name = "groupQuestionFormat";
            this.groupQuestionFormat.Size = new Size(761, 104);
            this.groupQuestionFormat.StartColor = SystemColors.Control;
            this.groupQuestionFormat.TabIndex = 0;
            this.groupQuestionFormat.TabStop = false;
            this.groupQuestionFormat.Text = "Question Format";
            this.groupQuestionFormat.SizeChanged += new System.EventHandler(this.groupQuestionFormat_SizeChanged);
            // 
            // cboTaskAlign
            // 
            this.cboTaskAlign.BackColor = SystemColors.Window;
            this.cboTaskAlign.Cursor = Cursors.Default;
            this.cboTaskAlign.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboTaskAlign.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cboTaskAlign.ForeColor = SystemColors.WindowText;
            this.cboTaskAlign.Location = new Point(226, 80);
            this.cboTaskAlign.Name = "cboTaskAlign";
            this.cboTaskAlign.RightToLeft = RightToLeft.No;
            this.cboTaskAlign.Size = new Size(108, 21);
            this.cboTaskAlign.TabIndex = 5;
            // 
            // lblTaskAlign
            // 
            this.lblTaskAlign.BackColor = SystemColors.Control;
            this.lblTaskAlign.Cursor = Cursors.Default;
            this.lblTaskAlign.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblTaskAlign.ForeColor = SystemColors.ControlText;
            this.lblTaskAlign.Location = new Point(3, 76);
            this.lblTaskAlign.Name = "lblTaskAlign";
            this.lblTaskAlign.RightToLeft = RightToLeft.No;
            this.lblTaskAlign.Size = new Size(221, 26);
            this.lblTaskAlign.TabIndex = 4;
            this.lblTaskAlign.Text = "Task Alignment";
            this.lblTaskAlign.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtTaskWidth
            // 
            this.txtTaskWidth.Location = new Point(226, 54);
            this.txtTaskWidth.MaxLength = 4;
            this.txtTaskWidth.Name = "txtTaskWidth";
            this.txtTaskWidth.Size = new Size(33, 20);
            this.txtTaskWidth.TabIndex = 3;
            this.txtTaskWidth.Text = "0";
            // 
            // lblTaskWidth
            // 
            this.lblTaskWidth.BackColor = SystemColors.Control;
            this.lblTaskWidth.Cursor = Cursors.Default;
            this.lblTaskWidth.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblTaskWidth.ForeColor = SystemColors.ControlText;
            this.lblTaskWidth.Location = new Point(3, 50);
            this.lblTaskWidth.Name = "lblTaskWidth";
            this.lblTaskWidth.RightToLeft = RightToLeft.No;
            this.lblTaskWidth.Size = new Size(221, 26);
            this.lblTaskWidth.TabIndex = 2;
            this.lblTaskWidth.Text = "Task Width (pixels)";
            this.lblTaskWidth.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtQuestionWidth
            // 
            this.txtQuestionWidth.Location = new Point(226, 28);
            this.txtQuestionWidth.MaxLength = 4;
            this.txtQuestionWidth.Name = "txtQuestionWidth";
            this.txtQuestionWidth.Size = new Size(33, 20);
            this.txtQuestionWidth.TabIndex = 1;
            this.txtQuestionWidth.Text = "0";
            // 
            // lblQuestionWidth
            // 
            this.lblQuestionWidth.BackColor = SystemColors.Control;
            this.lblQuestionWidth.Cursor = Cursors.Default;
            this.lblQuestionWidth.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblQuestionWidth.ForeColor = SystemColors.ControlText;
            this.lblQuestionWidth.Location = new Point(3, 24);
            this.lblQuestionWidth.Name = "lblQuestionWidth";
            this.lblQuestionWidth.RightToLeft = RightToLeft.No;
            this.lblQuestionWidth.Size = new Size(221, 26);
            this.lblQuestionWidth.TabIndex = 0;
            this.lblQuestionWidth.Text = "Question Width (pixels)";
            this.lblQuestionWidth.TextAlign = ContentAlignment.MiddleRight;
            // 
            // groupSidePanel
            // 
            this.groupSidePanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupSidePanel.BackColor = SystemColors.Control;
            this.groupSidePanel.Controls.Add(this.ctlSidePanel);
            this.groupSidePanel.Controls.Add(this.lblSidePanel);
            this.groupSidePanel.Controls.Add(this.cboSidePanelPosition);
            this.groupSidePanel.Controls.Add(this.lblSidePanelPosition);
            this.groupSidePanel.EndColor = SystemColors.ControlLightLight;
            this.groupSidePanel.Location = new Point(0, 110);
            this.groupSidePanel.Name = "groupSidePanel";
            this.groupSidePanel.Size = new Size(761, 80);
            this.groupSidePanel.StartColor = SystemColors.Control;
            this.groupSidePanel.TabIndex = 1;
            this.groupSidePanel.TabStop = false;
            this.groupSidePanel.Text = "Side Panel (for displaying optional graphic)";
            this.groupSidePanel.SizeChanged += new System.EventHandler(this.groupSidePanel_SizeChanged);
            // 
            // ctlSidePanel
            // 
            this.ctlSidePanel.AllowDecimal = false;
            this.ctlSidePanel.AllowEmpty = false;
            this.ctlSidePanel.AllowNegative = true;
            this.ctlSidePanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ctlSidePanel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ctlSidePanel.HtmlToolbar = true;
            this.ctlSidePanel.Location = new Point(226, 25);
            this.ctlSidePanel.Name = "ctlSidePanel";
            this.ctlSidePanel.Numeric = false;
            this.ctlSidePanel.Size = new Size(506, 25);
            this.ctlSidePanel.TabIndex = 1;
            // 
            // lblSidePanel
            // 
            this.lblSidePanel.BackColor = SystemColors.Control;
            this.lblSidePanel.Cursor = Cursors.Default;
            this.lblSidePanel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblSidePanel.ForeColor = SystemColors.ControlText;
            this.lblSidePanel.Location = new Point(9, 31);
            this.lblSidePanel.Name = "lblSidePanel";
            this.lblSidePanel.RightToLeft = RightToLeft.No;
            this.lblSidePanel.Size = new Size(215, 17);
            this.lblSidePanel.TabIndex = 0;
            this.lblSidePanel.Text = "Side Panel Text";
            this.lblSidePanel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cboSidePanelPosition
            // 
            this.cboSidePanelPosition.BackColor = SystemColors.Window;
            this.cboSidePanelPosition.Cursor = Cursors.Default;
            this.cboSidePanelPosition.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboSidePanelPosition.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cboSidePanelPosition.ForeColor = SystemColors.WindowText;
            this.cboSidePanelPosition.Location = new Point(226, 56);
            this.cboSidePanelPosition.Name = "cboSidePanelPosition";
            this.cboSidePanelPosition.RightToLeft = RightToLeft.No;
            this.cboSidePanelPosition.Size = new Size(108, 21);
            this.cboSidePanelPosition.TabIndex = 3;
            // 
            // lblSidePanelPosition
            // 
            this.lblSidePanelPosition.BackColor = SystemColors.Control;
            this.lblSidePanelPosition.Cursor = Cursors.Default;
            this.lblSidePanelPosition.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblSidePanelPosition.ForeColor = SystemColors.ControlText;
            this.lblSidePanelPosition.Location = new Point(6, 54);
            this.lblSidePanelPosition.Name = "lblSidePanelPosition";
            this.lblSidePanelPosition.RightToLeft = RightToLeft.No;
            this.lblSidePanelPosition.Size = new Size(218, 23);
            this.lblSidePanelPosition.TabIndex = 2;
            this.lblSidePanelPosition.Text = "Side Panel Position";
            this.lblSidePanelPosition.TextAlign = ContentAlignment.MiddleRight;
            // 
            // groupQuestionBody
            // 
            this.groupQuestionBody.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupQuestionBody.BackColor = SystemColors.Control;
            this.groupQuestionBody.Controls.Add(this.lblRulesExistLabel);
            this.groupQuestionBody.Controls.Add(this.ctlRulesExistLabel);
            this.groupQuestionBody.Controls.Add(this.ctlBodyText);
            this.groupQuestionBody.Controls.Add(this.ctlNoRulesExistLabel);
            this.groupQuestionBody.Controls.Add(this.lblNoRulesExistLabel);
            this.groupQuestionBody.EndColor = SystemColors.ControlLightLight;
            this.groupQuestionBody.Location = new Point(0, 196);
            this.groupQuestionBody.Name = "groupQuestionBody";
            this.groupQuestionBody.Size = new Size(761, 168);
            this.groupQuestionBody.StartColor = SystemColors.Control;
            this.groupQuestionBody.TabIndex = 2;
            this.groupQuestionBody.TabStop = false;
            this.groupQuestionBody.Text = "Question Body";
            this.groupQuestionBody.SizeChanged += new System.EventHandler(this.groupQuestionBody_SizeChanged);
            // 
            // lblRulesExistLabel
            // 
            this.lblRulesExistLabel.BackColor = SystemColors.Control;
            this.lblRulesExistLabel.Cursor = Cursors.Default;
            this.lblRulesExistLabel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblRulesExistLabel.ForeColor = SystemColors.ControlText;
            this.lblRulesExistLabel.Location = new Point(93, 151);
            this.lblRulesExistLabel.Name = "lblRulesExistLabel";
            this.lblRulesExistLabel.RightToLeft = RightToLeft.No;
            this.lblRulesExistLabel.Size = new Size(131, 17);
            this.lblRulesExistLabel.TabIndex = 3;
            this.lblRulesExistLabel.Text = "Rules Exist Label";
            this.lblRulesExistLabel.TextAlign = ContentAlignment.TopRight;
            // 
            // ctlRulesExistLabel
            // 
            this.ctlRulesExistLabel.AllowDecimal = false;
            this.ctlRulesExistLabel.AllowEmpty = false;
            this.ctlRulesExistLabel.AllowNegative = true;
            this.ctlRulesExistLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ctlRulesExistLabel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ctlRulesExistLabel.HtmlToolbar = true;
            this.ctlRulesExistLabel.Location = new Point(226, 143);
            this.ctlRulesExistLabel.Name = "ctlRulesExistLabel";
            this.ctlRulesExistLabel.Numeric = false;
            this.ctlRulesExistLabel.Size = new Size(453, 25);
            this.ctlRulesExistLabel.TabIndex = 4;
            // 
            // ctlBodyText
            // 
            this.ctlBodyText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ctlBodyText.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ctlBodyText.Label = "Body Text";
            this.ctlBodyText.Location = new Point(100, 16);
            this.ctlBodyText.Name = "ctlBodyText";
            this.ctlBodyText.PreviewableForm = null;
            this.ctlBodyText.SaveValFunc = null;
            this.ctlBodyText.Size = new Size(592, 94);
            this.ctlBodyText.TabIndex = 0;
            // 
            // ctlNoRulesExistLabel
            // 
            this.ctlNoRulesExistLabel.AllowDecimal = false;
            this.ctlNoRulesExistLabel.AllowEmpty = false;
            this.ctlNoRulesExistLabel.AllowNegative = true;
            this.ctlNoRulesExistLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ctlNoRulesExistLabel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ctlNoRulesExistLabel.HtmlToolbar = true;
            this.ctlNoRulesExistLabel.Location = new Point(226, 112);
            this.ctlNoRulesExistLabel.Name = "ctlNoRulesExistLabel";
            this.ctlNoRulesExistLabel.Numeric = false;
            this.ctlNoRulesExistLabel.Size = new Size(453, 25);
            this.ctlNoRulesExistLabel.TabIndex = 2;
            // 
            // lblNoRulesExistLabel
            // 
            this.lblNoRulesExistLabel.BackColor = SystemColors.Control;
            this.lblNoRulesExistLabel.Cursor = Cursors.Default;
            this.lblNoRulesExistLabel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblNoRulesExistLabel.ForeColor = SystemColors.ControlText;
            this.lblNoRulesExistLabel.Location = new Point(93, 120);
            this.lblNoRulesExistLabel.Name = "lblNoRulesExistLabel";
            this.lblNoRulesExistLabel.RightToLeft = RightToLeft.No;
            this.lblNoRulesExistLabel.Size = new Size(131, 17);
            this.lblNoRulesExistLabel.TabIndex = 1;
            this.lblNoRulesExistLabel.Text = "No Rules Exist Label";
            this.lblNoRulesExistLabel.TextAlign = ContentAlignment.TopRight;
            // 
            // groupAttributeLevelSettings
            // 
            this.groupAttributeLevelSettings.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupAttributeLevelSettings.BackColor = SystemColors.Control;
            this.groupAttributeLevelSettings.Controls.Add(this.panelAttributeLevelSettings);
            this.groupAttributeLevelSettings.EndColor = SystemColors.ControlLightLight;
            this.groupAttributeLevelSettings.Location = new Point(0, 370);
            this.groupAttributeLevelSettings.Name = "groupAttributeLevelSettings";
            this.groupAttributeLevelSettings.Size = new Size(761, 323);
            this.groupAttributeLevelSettings.StartColor = SystemColors.Control;
            this.groupAttributeLevelSettings.TabIndex = 3;
            this.groupAttributeLevelSettings.TabStop = false;
            this.groupAttributeLevelSettings.Text = "Attribute Level Settings";
            this.groupAttributeLevelSettings.SizeChanged += new System.EventHandler(this.groupAttributeLevelSettings_SizeChanged);
            // 
            // panelAttributeLevelSettings
            // 
            this.panelAttributeLevelSettings.Controls.Add(this.cmdApplyLabelSettingsToAll);
            this.panelAttributeLevelSettings.Controls.Add(this.cboLeastMostLabelPosition);
            this.panelAttributeLevelSettings.Controls.Add(this.lblLabelPosition);
            this.panelAttributeLevelSettings.Controls.Add(this.cboLeastMostType);
            this.panelAttributeLevelSettings.Controls.Add(this.label2);
            this.panelAttributeLevelSettings.Controls.Add(this.lblLeastMostAttributes);
            this.panelAttributeLevelSettings.Controls.Add(this.cboLeastMostAttributes);
            this.panelAttributeLevelSettings.Controls.Add(this.ctlNoneOfTheAbove);
            this.panelAttributeLevelSettings.Controls.Add(this.lblNoneOfTheAbove);
            this.panelAttributeLevelSettings.Controls.Add(this.ctlLabelSeparator);
            this.panelAttributeLevelSettings.Controls.Add(this.lblLabelSeparator);
            this.panelAttributeLevelSettings.Controls.Add(this.ctlAtLeastLabel);
            this.panelAttributeLevelSettings.Controls.Add(this.lblAtLeastLabel);
            this.panelAttributeLevelSettings.Controls.Add(this.ctlAtMostLabel);
            this.panelAttributeLevelSettings.Controls.Add(this.lblAtMostLabel);
            this.panelAttributeLevelSettings.Controls.Add(this.cboShowAttributeLabels);
            this.panelAttributeLevelSettings.Controls.Add(this.lblShowAttributeLabels);
            this.panelAttributeLevelSettings.Location = new Point(0, 20);
            this.panelAttributeLevelSettings.Name = "panelAttributeLevelSettings";
            this.panelAttributeLevelSettings.Size = new Size(758, 303);
            this.panelAttributeLevelSettings.TabIndex = 17;
            // 
            // cmdApplyLabelSettingsToAll
            // 
            this.cmdApplyLabelSettingsToAll.Location = new Point(460, 159);
            this.cmdApplyLabelSettingsToAll.Name = "cmdApplyLabelSettingsToAll";
            this.cmdApplyLabelSettingsToAll.Size = new Size(243, 23);
            this.cmdApplyLabelSettingsToAll.TabIndex = 27;
            this.cmdApplyLabelSettingsToAll.Text = "Apply current labels and position to all attributes";
            this.cmdApplyLabelSettingsToAll.UseVisualStyleBackColor = true;
            this.cmdApplyLabelSettingsToAll.Click += new System.EventHandler(this.cmdApplyLabelSettingsToAll_Click);
            // 
            // cboLeastMostLabelPosition
            // 
            this.cboLeastMostLabelPosition.BackColor = SystemColors.Window;
            this.cboLeastMostLabelPosition.Cursor = Cursors.Default;
            this.cboLeastMostLabelPosition.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboLeastMostLabelPosition.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cboLeastMostLabelPosition.ForeColor = SystemColors.WindowText;
            this.cboLeastMostLabelPosition.Location = new Point(346, 161);
            this.cboLeastMostLabelPosition.Name = "cboLeastMostLabelPosition";
            this.cboLeastMostLabelPosition.RightToLeft = RightToLeft.No;
            this.cboLeastMostLabelPosition.Size = new Size(108, 21);
            this.cboLeastMostLabelPosition.TabIndex = 26;
            // 
            // lblLabelPosition
            // 
            this.lblLabelPosition.BackColor = SystemColors.Control;
            this.lblLabelPosition.Cursor = Cursors.Default;
            this.lblLabelPosition.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblLabelPosition.ForeColor = SystemColors.ControlText;
            this.lblLabelPosition.Location = new Point(205, 156);
            this.lblLabelPosition.Name = "lblLabelPosition";
            this.lblLabelPosition.RightToLeft = RightToLeft.No;
            this.lblLabelPosition.Size = new Size(136, 29);
            this.lblLabelPosition.TabIndex = 25;
            this.lblLabelPosition.Text = "Label Position";
            this.lblLabelPosition.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cboLeastMostType
            // 
            this.cboLeastMostType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboLeastMostType.FormattingEnabled = true;
            this.cboLeastMostType.Items.AddRange(new object[] {
            "All Attributes",
            "Per Attribute"});
            this.cboLeastMostType.Location = new Point(233, 26);
            this.cboLeastMostType.Name = "cboLeastMostType";
            this.cboLeastMostType.Size = new Size(227, 21);
            this.cboLeastMostType.TabIndex = 18;
            this.cboLeastMostType.SelectedValueChanged += new System.EventHandler(this.cboLeastMostType_SelectedValueChanged);
            // 
            // label2
            // 
            this.label2.Location = new Point(22, 23);
            this.label2.Name = "label2";
            this.label2.Size = new Size(205, 24);
            this.label2.TabIndex = 17;
            this.label2.Text = "At least / At most labels";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblLeastMostAttributes
            // 
            this.lblLeastMostAttributes.AutoSize = true;
            this.lblLeastMostAttributes.Location = new Point(230, 65);
            this.lblLeastMostAttributes.Name = "lblLeastMostAttributes";
            this.lblLeastMostAttributes.Size = new Size(46, 13);
            this.lblLeastMostAttributes.TabIndex = 19;
            this.lblLeastMostAttributes.Text = "Attribute";
            this.lblLeastMostAttributes.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cboLeastMostAttributes
            // 
            this.cboLeastMostAttributes.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboLeastMostAttributes.FormattingEnabled = true;
            this.cboLeastMostAttributes.Location = new Point(286, 62);
            this.cboLeastMostAttributes.Name = "cboLeastMostAttributes";
            this.cboLeastMostAttributes.Size = new Size(227, 21);
            this.cboLeastMostAttributes.TabIndex = 20;
            this.cboLeastMostAttributes.SelectedIndexChanged += new System.EventHandler(this.cboLeastMostAttributes_SelectedIndexChanged);
            // 
            // ctlNoneOfTheAbove
            // 
            this.ctlNoneOfTheAbove.AllowDecimal = false;
            this.ctlNoneOfTheAbove.AllowEmpty = false;
            this.ctlNoneOfTheAbove.AllowNegative = true;
            this.ctlNoneOfTheAbove.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ctlNoneOfTheAbove.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ctlNoneOfTheAbove.HtmlToolbar = true;
            this.ctlNoneOfTheAbove.Location = new Point(233, 254);
            this.ctlNoneOfTheAbove.Name = "ctlNoneOfTheAbove";
            this.ctlNoneOfTheAbove.Numeric = false;
            this.ctlNoneOfTheAbove.Size = new Size(506, 25);
            this.ctlNoneOfTheAbove.TabIndex = 33;
            // 
            // lblNoneOfTheAbove
            // 
            this.lblNoneOfTheAbove.BackColor = SystemColors.Control;
            this.lblNoneOfTheAbove.Cursor = Cursors.Default;
            this.lblNoneOfTheAbove.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblNoneOfTheAbove.ForeColor = SystemColors.ControlText;
            this.lblNoneOfTheAbove.Location = new Point(100, 260);
            this.lblNoneOfTheAbove.Name = "lblNoneOfTheAbove";
            this.lblNoneOfTheAbove.RightToLeft = RightToLeft.No;
            this.lblNoneOfTheAbove.Size = new Size(131, 17);
            this.lblNoneOfTheAbove.TabIndex = 32;
            this.lblNoneOfTheAbove.Text = "None of the Above Label";
            this.lblNoneOfTheAbove.TextAlign = ContentAlignment.TopRight;
            // 
            // ctlLabelSeparator
            // 
            this.ctlLabelSeparator.AllowDecimal = false;
            this.ctlLabelSeparator.AllowEmpty = false;
            this.ctlLabelSeparator.AllowNegative = true;
            this.ctlLabelSeparator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ctlLabelSeparator.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ctlLabelSeparator.HtmlToolbar = true;
            this.ctlLabelSeparator.Location = new Point(233, 223);
            this.ctlLabelSeparator.Name = "ctlLabelSeparator";
            this.ctlLabelSeparator.Numeric = false;
            this.ctlLabelSeparator.Size = new Size(506, 25);
            this.ctlLabelSeparator.TabIndex = 31;
            // 
            // lblLabelSeparator
            // 
            this.lblLabelSeparator.BackColor = SystemColors.Control;
            this.lblLabelSeparator.Cursor = Cursors.Default;
            this.lblLabelSeparator.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblLabelSeparator.ForeColor = SystemColors.ControlText;
            this.lblLabelSeparator.Location = new Point(100, 229);
            this.lblLabelSeparator.Name = "lblLabelSeparator";
            this.lblLabelSeparator.RightToLeft = RightToLeft.No;
            this.lblLabelSeparator.Size = new Size(131, 17);
            this.lblLabelSeparator.TabIndex = 30;
            this.lblLabelSeparator.Text = "Label Separator";
            this.lblLabelSeparator.TextAlign = ContentAlignment.TopRight;
            // 
            // ctlAtLeastLabel
            // 
            this.ctlAtLeastLabel.AllowDecimal = false;
            this.ctlAtLeastLabel.AllowEmpty = false;
            this.ctlAtLeastLabel.AllowNegative = true;
            this.ctlAtLeastLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ctlAtLeastLabel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ctlAtLeastLabel.HtmlToolbar = true;
            this.ctlAtLeastLabel.Location = new Point(346, 94);
            this.ctlAtLeastLabel.Name = "ctlAtLeastLabel";
            this.ctlAtLeastLabel.Numeric = false;
            this.ctlAtLeastLabel.Size = new Size(393, 25);
            this.ctlAtLeastLabel.TabIndex = 22;
            // 
            // lblAtLeastLabel
            // 
            this.lblAtLeastLabel.BackColor = SystemColors.Control;
            this.lblAtLeastLabel.Cursor = Cursors.Default;
            this.lblAtLeastLabel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblAtLeastLabel.ForeColor = SystemColors.ControlText;
            this.lblAtLeastLabel.Location = new Point(210, 100);
            this.lblAtLeastLabel.Name = "lblAtLeastLabel";
            this.lblAtLeastLabel.RightToLeft = RightToLeft.No;
            this.lblAtLeastLabel.Size = new Size(131, 17);
            this.lblAtLeastLabel.TabIndex = 21;
            this.lblAtLeastLabel.Text = "At Least Label";
            this.lblAtLeastLabel.TextAlign = ContentAlignment.TopRight;
            // 
            // ctlAtMostLabel
            // 
            this.ctlAtMostLabel.AllowDecimal = false;
            this.ctlAtMostLabel.AllowEmpty = false;
            this.ctlAtMostLabel.AllowNegative = true;
            this.ctlAtMostLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ctlAtMostLabel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ctlAtMostLabel.HtmlToolbar = true;
            this.ctlAtMostLabel.Location = new Point(346, 125);
            this.ctlAtMostLabel.Name = "ctlAtMostLabel";
            this.ctlAtMostLabel.Numeric = false;
            this.ctlAtMostLabel.Size = new Size(393, 25);
            this.ctlAtMostLabel.TabIndex = 24;
            // 
            // lblAtMostLabel
            // 
            this.lblAtMostLabel.BackColor = SystemColors.Control;
            this.lblAtMostLabel.Cursor = Cursors.Default;
            this.lblAtMostLabel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblAtMostLabel.ForeColor = SystemColors.ControlText;
            this.lblAtMostLabel.Location = new Point(210, 133);
            this.lblAtMostLabel.Name = "lblAtMostLabel";
            this.lblAtMostLabel.RightToLeft = RightToLeft.No;
            this.lblAtMostLabel.Size = new Size(131, 17);
            this.lblAtMostLabel.TabIndex = 23;
            this.lblAtMostLabel.Text = "At Most Label";
            this.lblAtMostLabel.TextAlign = ContentAlignment.TopRight;
            // 
            // cboShowAttributeLabels
            // 
            this.cboShowAttributeLabels.BackColor = SystemColors.Window;
            this.cboShowAttributeLabels.Cursor = Cursors.Default;
            this.cboShowAttributeLabels.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboShowAttributeLabels.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cboShowAttributeLabels.ForeColor = SystemColors.WindowText;
            this.cboShowAttributeLabels.Location = new Point(233, 196);
            this.cboShowAttributeLabels.Name = "cboShowAttributeLabels";
            this.cboShowAttributeLabels.RightToLeft = RightToLeft.No;
            this.cboShowAttributeLabels.Size = new Size(108, 21);
            this.cboShowAttributeLabels.TabIndex = 29;
            // 
            // lblShowAttributeLabels
            // 
            this.lblShowAttributeLabels.BackColor = SystemColors.Control;
            this.lblShowAttributeLabels.Cursor = Cursors.Default;
            this.lblShowAttributeLabels.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblShowAttributeLabels.ForeColor = SystemColors.ControlText;
            this.lblShowAttributeLabels.Location = new Point(19, 190);
            this.lblShowAttributeLabels.Name = "lblShowAttributeLabels";
            this.lblShowAttributeLabels.RightToLeft = RightToLeft.No;
            this.lblShowAttributeLabels.Size = new Size(212, 30);
            this.lblShowAttributeLabels.TabIndex = 28;
            this.lblShowAttributeLabels.Text = "Show Attribute Labels";
            this.lblShowAttributeLabels.TextAlign = ContentAlignment.MiddleRight;
            // 
            // groupAttributeLevelDisplay
            // 
            this.groupAttributeLevelDisplay.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupAttributeLevelDisplay.BackColor = SystemColors.Control;
            this.groupAttributeLevelDisplay.Controls.Add(this.ctlOptionDisplay);
            this.groupAttributeLevelDisplay.EndColor = SystemColors.ControlLightLight;
            this.groupAttributeLevelDisplay.Location = new Point(0, 699);
            this.groupAttributeLevelDisplay.Name = "groupAttributeLevelDisplay";
            this.groupAttributeLevelDisplay.Size = new Size(761, 74);
            this.groupAttributeLevelDisplay.StartColor = SystemColors.Control;
            this.groupAttributeLevelDisplay.TabIndex = 4;
            this.groupAttributeLevelDisplay.TabStop = false;
            this.groupAttributeLevelDisplay.Text = "Attribute Level Display";
            // 
            // ctlOptionDisplay
            // 
            this.ctlOptionDisplay.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ctlOptionDisplay.FormattedText = null;
            this.ctlOptionDisplay.Label = "Format";
            this.ctlOptionDisplay.Location = new Point(84, 23);
            this.ctlOptionDisplay.Name = "ctlOptionDisplay";
            this.ctlOptionDisplay.Size = new Size(133, 25);
            this.ctlOptionDisplay.TabIndex = 0;
            // 
            // AcbcMustHaveSettings
            // 
            this.AutoScroll = true;
            this.Controls.Add(this.groupQuestionFormat);
            this.Controls.Add(this.groupSidePanel);
            this.Controls.Add(this.groupQuestionBody);
            this.Controls.Add(this.groupAttributeLevelSettings);
            this.Controls.Add(this.groupAttributeLevelDisplay);
            this.Name = "AcbcMustHaveSettings";
            this.Size = new Size(761, 776);
            this.groupQuestionFormat.ResumeLayout(false);
            this.groupQuestionFormat.PerformLayout();
            this.groupSidePanel.ResumeLayout(false);
            this.groupQuestionBody.ResumeLayout(false);
            this.groupAttributeLevelSettings.ResumeLayout(false);
            this.panelAttributeLevelSettings.ResumeLayout(false);
            this.panelAttributeLevelSettings.PerformLayout();
            this.groupAttributeLevelDisplay.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        internal GroupPanel groupQuestionFormat;
        internal ComboBox cboTaskAlign;
        internal Label lblTaskAlign;
        internal NumericTextBox txtTaskWidth;
        internal Label lblTaskWidth;
        internal NumericTextBox txtQuestionWidth;
        internal Label lblQuestionWidth;
        internal GroupPanel groupSidePanel;
        internal ScriptTextBox ctlSidePanel;
        internal Label lblSidePanel;
        internal ComboBox cboSidePanelPosition;
        internal Label lblSidePanelPosition;
        internal GroupPanel groupQuestionBody;
        internal ScriptTextBox ctlNoRulesExistLabel;
        internal Label lblNoRulesExistLabel;
        internal GroupPanel groupAttributeLevelSettings;
        internal GroupPanel groupAttributeLevelDisplay;
        internal FormatEditorSmall ctlOptionDisplay;
        internal FormattedTextEditor ctlBodyText;
        internal Label lblRulesExistLabel;
        internal ScriptTextBox ctlRulesExistLabel;
        private Panel panelAttributeLevelSettings;
        private Button cmdApplyLabelSettingsToAll;
        internal ComboBox cboLeastMostLabelPosition;
        internal Label lblLabelPosition;
        internal ComboBox cboLeastMostType;
        internal Label label2;
        internal Label lblLeastMostAttributes;
        internal ComboBox cboLeastMostAttributes;
        internal ScriptTextBox ctlNoneOfTheAbove;
        internal Label lblNoneOfTheAbove;
        internal ScriptTextBox ctlLabelSeparator;
        internal Label lblLabelSeparator;
        internal ScriptTextBox ctlAtLeastLabel;
        internal Label lblAtLeastLabel;
        internal ScriptTextBox ctlAtMostLabel;
        internal Label lblAtMostLabel;
        internal ComboBox cboShowAttributeLabels;
        internal Label lblShowAttributeLabels;
    }
}
