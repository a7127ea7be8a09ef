using BRASATEC.Desktop.WinForms.Core;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    partial class AcbcUnacceptableSettingsView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        internal GroupPanel groupAttributeLevelDisplay;
        internal BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.MiniFormattedTextEditorControl ctlOptionDisplay;
        internal GroupPanel groupAttributeLevelSettings;
        internal BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox ctlNoneOfTheAbove;
        internal System.Windows.Forms.Label lblNoneOfTheAbove;
        internal BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox ctlLabelSeparator;
        internal System.Windows.Forms.Label lblLabelSeparator;
        internal System.Windows.Forms.ComboBox cboShowAttributeLabels;
        internal System.Windows.Forms.Label lblShowAttributeLabels;
        internal GroupPanel groupQuestionBody;
        internal System.Windows.Forms.Label lblRulesExistLabel;
        internal BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox ctlRulesExistLabel;
        internal BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl ctlBodyText;
        internal BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox ctlNoRulesExistLabel;
        internal System.Windows.Forms.Label lblNoRulesExistLabel;
        internal GroupPanel groupSidePanel;
        internal BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox ctlSidePanel;
        internal System.Windows.Forms.Label lblSidePanel;
        internal System.Windows.Forms.ComboBox cboSidePanelPosition;
        internal System.Windows.Forms.Label lblSidePanelPosition;
        internal GroupPanel groupQuestionFormat;
        internal System.Windows.Forms.ComboBox cboTaskAlign;
        internal System.Windows.Forms.Label lblTaskAlign;
        internal BRASATEC.Desktop.WinForms.Core.NumericTextBox txtTaskWidth;
        internal System.Windows.Forms.Label lblTaskWidth;
        internal BRASATEC.Desktop.WinForms.Core.NumericTextBox txtQuestionWidth;
        internal System.Windows.Forms.Label lblQuestionWidth;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            groupAttributeLevelDisplay = new GroupPanel();
            ctlOptionDisplay = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.MiniFormattedTextEditorControl();
            groupAttributeLevelSettings = new GroupPanel();
            ctlNoneOfTheAbove = new ScriptTextBox();
            lblNoneOfTheAbove = new System.Windows.Forms.Label();
            ctlLabelSeparator = new ScriptTextBox();
            lblLabelSeparator = new System.Windows.Forms.Label();
            cboShowAttributeLabels = new System.Windows.Forms.ComboBox();
            lblShowAttributeLabels = new System.Windows.Forms.Label();
            groupQuestionBody = new GroupPanel();
            lblRulesExistLabel = new System.Windows.Forms.Label();
            ctlRulesExistLabel = new ScriptTextBox();
            ctlBodyText = new FormattedTextEditorControl();
            ctlNoRulesExistLabel = new ScriptTextBox();
            lblNoRulesExistLabel = new System.Windows.Forms.Label();
            groupSidePanel = new GroupPanel();
            ctlSidePanel = new ScriptTextBox();
            lblSidePanel = new System.Windows.Forms.Label();
            cboSidePanelPosition = new System.Windows.Forms.ComboBox();
            lblSidePanelPosition = new System.Windows.Forms.Label();
            groupQuestionFormat = new GroupPanel();
            cboTaskAlign = new System.Windows.Forms.ComboBox();
            lblTaskAlign = new System.Windows.Forms.Label();
            txtTaskWidth = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            lblTaskWidth = new System.Windows.Forms.Label();
            txtQuestionWidth = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            lblQuestionWidth = new System.Windows.Forms.Label();
            groupAttributeLevelDisplay.SuspendLayout();
            groupAttributeLevelSettings.SuspendLayout();
            groupQuestionBody.SuspendLayout();
            groupSidePanel.SuspendLayout();
            groupQuestionFormat.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupAttributeLevelDisplay
            // 
            groupAttributeLevelDisplay.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            groupAttributeLevelDisplay.BackColor = System.Drawing.SystemColors.Control;
            groupAttributeLevelDisplay.Controls.Add(ctlOptionDisplay);
            groupAttributeLevelDisplay.Location = new System.Drawing.Point(0, 492);
            groupAttributeLevelDisplay.Name = "groupAttributeLevelDisplay";
            groupAttributeLevelDisplay.Size = new System.Drawing.Size(761, 61);
            groupAttributeLevelDisplay.TabIndex = 4;
            groupAttributeLevelDisplay.TabStop = false;
            groupAttributeLevelDisplay.Text = "Attribute Level Display";
            // 
            // ctlOptionDisplay
            // 
            ctlOptionDisplay.Label = "Format";
            ctlOptionDisplay.Location = new System.Drawing.Point(136, 23);
            ctlOptionDisplay.Name = "ctlOptionDisplay";
            ctlOptionDisplay.Size = new System.Drawing.Size(133, 25);
            ctlOptionDisplay.TabIndex = 0;
            ctlOptionDisplay.UseSmallImage = true;
            // 
            // groupAttributeLevelSettings
            // 
            groupAttributeLevelSettings.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            groupAttributeLevelSettings.BackColor = System.Drawing.SystemColors.Control;
            groupAttributeLevelSettings.Controls.Add(ctlNoneOfTheAbove);
            groupAttributeLevelSettings.Controls.Add(lblNoneOfTheAbove);
            groupAttributeLevelSettings.Controls.Add(ctlLabelSeparator);
            groupAttributeLevelSettings.Controls.Add(lblLabelSeparator);
            groupAttributeLevelSettings.Controls.Add(cboShowAttributeLabels);
            groupAttributeLevelSettings.Controls.Add(lblShowAttributeLabels);
            groupAttributeLevelSettings.Location = new System.Drawing.Point(0, 370);
            groupAttributeLevelSettings.Name = "groupAttributeLevelSettings";
            groupAttributeLevelSettings.Size = new System.Drawing.Size(761, 116);
            groupAttributeLevelSettings.TabIndex = 3;
            groupAttributeLevelSettings.TabStop = false;
            groupAttributeLevelSettings.Text = "Attribute Level Settings";
            groupAttributeLevelSettings.SizeChanged += groupAttributeLevelSettings_SizeChanged;
            // 
            // ctlNoneOfTheAbove
            // 
            ctlNoneOfTheAbove.AllowDecimal = false;
            ctlNoneOfTheAbove.AllowEmpty = false;
            ctlNoneOfTheAbove.AllowNegative = true;
            ctlNoneOfTheAbove.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ctlNoneOfTheAbove.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            ctlNoneOfTheAbove.HtmlToolbar = true;
            ctlNoneOfTheAbove.Location = new System.Drawing.Point(227, 81);
            ctlNoneOfTheAbove.Name = "ctlNoneOfTheAbove";
            ctlNoneOfTheAbove.Numeric = false;
            ctlNoneOfTheAbove.Size = new System.Drawing.Size(452, 25);
            ctlNoneOfTheAbove.TabIndex = 2;
            // 
            // lblNoneOfTheAbove
            // 
            lblNoneOfTheAbove.BackColor = System.Drawing.SystemColors.Control;
            lblNoneOfTheAbove.Cursor = System.Windows.Forms.Cursors.Default;
            lblNoneOfTheAbove.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            lblNoneOfTheAbove.ForeColor = System.Drawing.SystemColors.ControlText;
            lblNoneOfTheAbove.Location = new System.Drawing.Point(9, 87);
            lblNoneOfTheAbove.Name = "lblNoneOfTheAbove";
            lblNoneOfTheAbove.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblNoneOfTheAbove.Size = new System.Drawing.Size(212, 17);
            lblNoneOfTheAbove.TabIndex = 4;
            lblNoneOfTheAbove.Text = "None of the Above Label";
            lblNoneOfTheAbove.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlLabelSeparator
            // 
            ctlLabelSeparator.AllowDecimal = false;
            ctlLabelSeparator.AllowEmpty = false;
            ctlLabelSeparator.AllowNegative = true;
            ctlLabelSeparator.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ctlLabelSeparator.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            ctlLabelSeparator.HtmlToolbar = true;
            ctlLabelSeparator.Location = new System.Drawing.Point(227, 50);
            ctlLabelSeparator.Name = "ctlLabelSeparator";
            ctlLabelSeparator.Numeric = false;
            ctlLabelSeparator.Size = new System.Drawing.Size(452, 25);
            ctlLabelSeparator.TabIndex = 1;
            // 
            // lblLabelSeparator
            // 
            lblLabelSeparator.BackColor = System.Drawing.SystemColors.Control;
            lblLabelSeparator.Cursor = System.Windows.Forms.Cursors.Default;
            lblLabelSeparator.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            lblLabelSeparator.ForeColor = System.Drawing.SystemColors.ControlText;
            lblLabelSeparator.Location = new System.Drawing.Point(90, 56);
            lblLabelSeparator.Name = "lblLabelSeparator";
            lblLabelSeparator.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblLabelSeparator.Size = new System.Drawing.Size(131, 17);
            lblLabelSeparator.TabIndex = 2;
            lblLabelSeparator.Text = "Label Separator";
            lblLabelSeparator.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboShowAttributeLabels
            // 
            cboShowAttributeLabels.BackColor = System.Drawing.SystemColors.Window;
            cboShowAttributeLabels.Cursor = System.Windows.Forms.Cursors.Default;
            cboShowAttributeLabels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboShowAttributeLabels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            cboShowAttributeLabels.ForeColor = System.Drawing.SystemColors.WindowText;
            cboShowAttributeLabels.Location = new System.Drawing.Point(227, 23);
            cboShowAttributeLabels.Name = "cboShowAttributeLabels";
            cboShowAttributeLabels.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cboShowAttributeLabels.Size = new System.Drawing.Size(108, 21);
            cboShowAttributeLabels.TabIndex = 0;
            // 
            // lblShowAttributeLabels
            // 
            lblShowAttributeLabels.BackColor = System.Drawing.SystemColors.Control;
            lblShowAttributeLabels.Cursor = System.Windows.Forms.Cursors.Default;
            lblShowAttributeLabels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            lblShowAttributeLabels.ForeColor = System.Drawing.SystemColors.ControlText;
            lblShowAttributeLabels.Location = new System.Drawing.Point(6, 17);
            lblShowAttributeLabels.Name = "lblShowAttributeLabels";
            lblShowAttributeLabels.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblShowAttributeLabels.Size = new System.Drawing.Size(215, 30);
            lblShowAttributeLabels.TabIndex = 0;
            lblShowAttributeLabels.Text = "Show Attribute Labels";
            lblShowAttributeLabels.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupQuestionBody
            // 
            groupQuestionBody.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            groupQuestionBody.BackColor = System.Drawing.SystemColors.Control;
            groupQuestionBody.Controls.Add(lblRulesExistLabel);
            groupQuestionBody.Controls.Add(ctlRulesExistLabel);
            groupQuestionBody.Controls.Add(ctlBodyText);
            groupQuestionBody.Controls.Add(ctlNoRulesExistLabel);
            groupQuestionBody.Controls.Add(lblNoRulesExistLabel);
            groupQuestionBody.Location = new System.Drawing.Point(0, 196);
            groupQuestionBody.Name = "groupQuestionBody";
            groupQuestionBody.Size = new System.Drawing.Size(761, 168);
            groupQuestionBody.TabIndex = 2;
            groupQuestionBody.TabStop = false;
            groupQuestionBody.Text = "Question Body";
            groupQuestionBody.SizeChanged += groupQuestionBody_SizeChanged;
            // 
            // lblRulesExistLabel
            // 
            lblRulesExistLabel.BackColor = System.Drawing.SystemColors.Control;
            lblRulesExistLabel.Cursor = System.Windows.Forms.Cursors.Default;
            lblRulesExistLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            lblRulesExistLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            lblRulesExistLabel.Location = new System.Drawing.Point(23, 146);
            lblRulesExistLabel.Name = "lblRulesExistLabel";
            lblRulesExistLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblRulesExistLabel.Size = new System.Drawing.Size(198, 17);
            lblRulesExistLabel.TabIndex = 3;
            lblRulesExistLabel.Text = "Rules Exist Label";
            lblRulesExistLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlRulesExistLabel
            // 
            ctlRulesExistLabel.AllowDecimal = false;
            ctlRulesExistLabel.AllowEmpty = false;
            ctlRulesExistLabel.AllowNegative = true;
            ctlRulesExistLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ctlRulesExistLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            ctlRulesExistLabel.HtmlToolbar = true;
            ctlRulesExistLabel.Location = new System.Drawing.Point(227, 140);
            ctlRulesExistLabel.Name = "ctlRulesExistLabel";
            ctlRulesExistLabel.Numeric = false;
            ctlRulesExistLabel.Size = new System.Drawing.Size(452, 25);
            ctlRulesExistLabel.TabIndex = 2;
            // 
            // ctlBodyText
            // 
            ctlBodyText.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ctlBodyText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            ctlBodyText.Label = "Body Text";
            ctlBodyText.Location = new System.Drawing.Point(100, 14);
            ctlBodyText.Name = "ctlBodyText";
            ctlBodyText.Size = new System.Drawing.Size(592, 92);
            ctlBodyText.TabIndex = 0;
            // 
            // ctlNoRulesExistLabel
            // 
            ctlNoRulesExistLabel.AllowDecimal = false;
            ctlNoRulesExistLabel.AllowEmpty = false;
            ctlNoRulesExistLabel.AllowNegative = true;
            ctlNoRulesExistLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ctlNoRulesExistLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            ctlNoRulesExistLabel.HtmlToolbar = true;
            ctlNoRulesExistLabel.Location = new System.Drawing.Point(227, 109);
            ctlNoRulesExistLabel.Name = "ctlNoRulesExistLabel";
            ctlNoRulesExistLabel.Numeric = false;
            ctlNoRulesExistLabel.Size = new System.Drawing.Size(452, 25);
            ctlNoRulesExistLabel.TabIndex = 1;
            // 
            // lblNoRulesExistLabel
            // 
            lblNoRulesExistLabel.BackColor = System.Drawing.SystemColors.Control;
            lblNoRulesExistLabel.Cursor = System.Windows.Forms.Cursors.Default;
            lblNoRulesExistLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            lblNoRulesExistLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            lblNoRulesExistLabel.Location = new System.Drawing.Point(6, 114);
            lblNoRulesExistLabel.Name = "lblNoRulesExistLabel";
            lblNoRulesExistLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblNoRulesExistLabel.Size = new System.Drawing.Size(215, 17);
            lblNoRulesExistLabel.TabIndex = 1;
            lblNoRulesExistLabel.Text = "No Rules Exist Label";
            lblNoRulesExistLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupSidePanel
            // 
            groupSidePanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            groupSidePanel.BackColor = System.Drawing.SystemColors.Control;
            groupSidePanel.Controls.Add(ctlSidePanel);
            groupSidePanel.Controls.Add(lblSidePanel);
            groupSidePanel.Controls.Add(cboSidePanelPosition);
            groupSidePanel.Controls.Add(lblSidePanelPosition);
            groupSidePanel.Location = new System.Drawing.Point(0, 110);
            groupSidePanel.Name = "groupSidePanel";
            groupSidePanel.Size = new System.Drawing.Size(761, 80);
            groupSidePanel.TabIndex = 1;
            groupSidePanel.TabStop = false;
            groupSidePanel.Text = "Side Panel (for displaying optional graphic)";
            groupSidePanel.SizeChanged += groupSidePanel_SizeChanged;
            // 
            // ctlSidePanel
            // 
            ctlSidePanel.AllowDecimal = false;
            ctlSidePanel.AllowEmpty = false;
            ctlSidePanel.AllowNegative = true;
            ctlSidePanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ctlSidePanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            ctlSidePanel.HtmlToolbar = true;
            ctlSidePanel.Location = new System.Drawing.Point(227, 23);
            ctlSidePanel.Name = "ctlSidePanel";
            ctlSidePanel.Numeric = false;
            ctlSidePanel.Size = new System.Drawing.Size(438, 25);
            ctlSidePanel.TabIndex = 0;
            // 
            // lblSidePanel
            // 
            lblSidePanel.BackColor = System.Drawing.SystemColors.Control;
            lblSidePanel.Cursor = System.Windows.Forms.Cursors.Default;
            lblSidePanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            lblSidePanel.ForeColor = System.Drawing.SystemColors.ControlText;
            lblSidePanel.Location = new System.Drawing.Point(6, 29);
            lblSidePanel.Name = "lblSidePanel";
            lblSidePanel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblSidePanel.Size = new System.Drawing.Size(217, 17);
            lblSidePanel.TabIndex = 0;
            lblSidePanel.Text = "Side Panel Text";
            lblSidePanel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboSidePanelPosition
            // 
            cboSidePanelPosition.BackColor = System.Drawing.SystemColors.Window;
            cboSidePanelPosition.Cursor = System.Windows.Forms.Cursors.Default;
            cboSidePanelPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboSidePanelPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            cboSidePanelPosition.ForeColor = System.Drawing.SystemColors.WindowText;
            cboSidePanelPosition.Location = new System.Drawing.Point(227, 54);
            cboSidePanelPosition.Name = "cboSidePanelPosition";
            cboSidePanelPosition.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cboSidePanelPosition.Size = new System.Drawing.Size(108, 21);
            cboSidePanelPosition.TabIndex = 1;
            // 
            // lblSidePanelPosition
            // 
            lblSidePanelPosition.BackColor = System.Drawing.SystemColors.Control;
            lblSidePanelPosition.Cursor = System.Windows.Forms.Cursors.Default;
            lblSidePanelPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            lblSidePanelPosition.ForeColor = System.Drawing.SystemColors.ControlText;
            lblSidePanelPosition.Location = new System.Drawing.Point(-11, 54);
            lblSidePanelPosition.Name = "lblSidePanelPosition";
            lblSidePanelPosition.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblSidePanelPosition.Size = new System.Drawing.Size(234, 18);
            lblSidePanelPosition.TabIndex = 2;
            lblSidePanelPosition.Text = "Side Panel Position";
            lblSidePanelPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupQuestionFormat
            // 
            groupQuestionFormat.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            groupQuestionFormat.BackColor = System.Drawing.SystemColors.Control;
            groupQuestionFormat.Controls.Add(cboTaskAlign);
            groupQuestionFormat.Controls.Add(lblTaskAlign);
            groupQuestionFormat.Controls.Add(txtTaskWidth);
            groupQuestionFormat.Controls.Add(lblTaskWidth);
            groupQuestionFormat.Controls.Add(txtQuestionWidth);
            groupQuestionFormat.Controls.Add(lblQuestionWidth);
            groupQuestionFormat.Location = new System.Drawing.Point(0, 0);
            groupQuestionFormat.Name = "groupQuestionFormat";
            groupQuestionFormat.Size = new System.Drawing.Size(761, 104);
            groupQuestionFormat.TabIndex = 0;
            groupQuestionFormat.TabStop = false;
            groupQuestionFormat.Text = "Question Format";
            groupQuestionFormat.SizeChanged += groupQuestionFormat_SizeChanged;
            // 
            // cboTaskAlign
            // 
            cboTaskAlign.BackColor = System.Drawing.SystemColors.Window;
            cboTaskAlign.Cursor = System.Windows.Forms.Cursors.Default;
            cboTaskAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboTaskAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            cboTaskAlign.ForeColor = System.Drawing.SystemColors.WindowText;
            cboTaskAlign.Location = new System.Drawing.Point(227, 71);
            cboTaskAlign.Name = "cboTaskAlign";
            cboTaskAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cboTaskAlign.Size = new System.Drawing.Size(108, 21);
            cboTaskAlign.TabIndex = 2;
            // 
            // lblTaskAlign
            // 
            lblTaskAlign.BackColor = System.Drawing.SystemColors.Control;
            lblTaskAlign.Cursor = System.Windows.Forms.Cursors.Default;
            lblTaskAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            lblTaskAlign.ForeColor = System.Drawing.SystemColors.ControlText;
            lblTaskAlign.Location = new System.Drawing.Point(9, 71);
            lblTaskAlign.Name = "lblTaskAlign";
            lblTaskAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblTaskAlign.Size = new System.Drawing.Size(214, 18);
            lblTaskAlign.TabIndex = 4;
            lblTaskAlign.Text = "Task Alignment";
            lblTaskAlign.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTaskWidth
            // 
            txtTaskWidth.Location = new System.Drawing.Point(227, 45);
            txtTaskWidth.MaxLength = 4;
            txtTaskWidth.Name = "txtTaskWidth";
            txtTaskWidth.Size = new System.Drawing.Size(33, 20);
            txtTaskWidth.TabIndex = 1;
            txtTaskWidth.Text = "0";
            // 
            // lblTaskWidth
            // 
            lblTaskWidth.BackColor = System.Drawing.SystemColors.Control;
            lblTaskWidth.Cursor = System.Windows.Forms.Cursors.Default;
            lblTaskWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            lblTaskWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            lblTaskWidth.Location = new System.Drawing.Point(12, 41);
            lblTaskWidth.Name = "lblTaskWidth";
            lblTaskWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblTaskWidth.Size = new System.Drawing.Size(211, 26);
            lblTaskWidth.TabIndex = 2;
            lblTaskWidth.Text = "Task Width (pixels)";
            lblTaskWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtQuestionWidth
            // 
            txtQuestionWidth.Location = new System.Drawing.Point(227, 19);
            txtQuestionWidth.MaxLength = 4;
            txtQuestionWidth.Name = "txtQuestionWidth";
            txtQuestionWidth.Size = new System.Drawing.Size(33, 20);
            txtQuestionWidth.TabIndex = 0;
            txtQuestionWidth.Text = "0";
            // 
            // lblQuestionWidth
            // 
            lblQuestionWidth.BackColor = System.Drawing.SystemColors.Control;
            lblQuestionWidth.Cursor = System.Windows.Forms.Cursors.Default;
            lblQuestionWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            lblQuestionWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            lblQuestionWidth.Location = new System.Drawing.Point(9, 15);
            lblQuestionWidth.Name = "lblQuestionWidth";
            lblQuestionWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblQuestionWidth.Size = new System.Drawing.Size(214, 26);
            lblQuestionWidth.TabIndex = 0;
            lblQuestionWidth.Text = "Question Width (pixels)";
            lblQuestionWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // AcbcUnacceptableSettingsView
            // 
            AutoScroll = true;
            Controls.Add(groupQuestionFormat);
            Controls.Add(groupSidePanel);
            Controls.Add(groupQuestionBody);
            Controls.Add(groupAttributeLevelSettings);
            Controls.Add(groupAttributeLevelDisplay);
            Name = "AcbcUnacceptableSettings";
            Size = new System.Drawing.Size(761, 572);
            groupAttributeLevelDisplay.ResumeLayout(false);
            groupAttributeLevelSettings.ResumeLayout(false);
            groupQuestionBody.ResumeLayout(false);
            groupSidePanel.ResumeLayout(false);
            groupQuestionFormat.ResumeLayout(false);
            groupQuestionFormat.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
