using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System;
namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    public class AcbcUnacceptableSettings : UserControl
    {
        private IContainer components;

        public AcbcUnacceptableSettings()
        {
            InitializeComponent();
        }

        public void Initialize(IDialogService dialogService)
        {
            ctlNoneOfTheAbove.Initialize(BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton.Study);
            ctlLabelSeparator.Initialize(BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton.Study);
            ctlRulesExistLabel.Initialize(BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton.Study);
            ctlNoRulesExistLabel.Initialize(BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton.Study);
            ctlSidePanel.Initialize(BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton.Study);
            ctlOptionDisplay.Initialize(dialogService, null);
        }

        private void groupQuestionFormat_SizeChanged(object sender, EventArgs e)
        {
            groupSidePanel.Top = groupQuestionFormat.Bottom + groupQuestionFormat.Margin.Bottom;
            groupSidePanel_SizeChanged(sender, e);
        }

        private void groupSidePanel_SizeChanged(object sender, EventArgs e)
        {
            groupQuestionBody.Top = groupSidePanel.Bottom + groupSidePanel.Margin.Bottom;
            groupQuestionBody_SizeChanged(sender, e);
        }

        private void groupQuestionBody_SizeChanged(object sender, EventArgs e)
        {
            groupAttributeLevelSettings.Top = groupQuestionBody.Bottom + groupQuestionBody.Margin.Bottom;
            groupAttributeLevelSettings_SizeChanged(sender, e);
        }

        private void groupAttributeLevelSettings_SizeChanged(object sender, EventArgs e)
        {
            groupAttributeLevelDisplay.Top = groupAttributeLevelSettings.Bottom + groupAttributeLevelSettings.Margin.Bottom;
        }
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
            this.groupAttributeLevelDisplay = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this.ctlOptionDisplay = new BRASATEC.ZaldeVia.Controls.FormatEditorSmall();
            this.groupAttributeLevelSettings = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this.ctlNoneOfTheAbove = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
            this.lblNoneOfTheAbove = new System.Windows.Forms.Label();
            this.ctlLabelSeparator = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
            this.lblLabelSeparator = new System.Windows.Forms.Label();
            this.cboShowAttributeLabels = new System.Windows.Forms.ComboBox();
            this.lblShowAttributeLabels = new System.Windows.Forms.Label();
            this.groupQuestionBody = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this.lblRulesExistLabel = new System.Windows.Forms.Label();
            this.ctlRulesExistLabel = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
            this.ctlBodyText = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditor();
            this.ctlNoRulesExistLabel = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
            this.lblNoRulesExistLabel = new System.Windows.Forms.Label();
            this.groupSidePanel = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this.ctlSidePanel = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
            this.lblSidePanel = new System.Windows.Forms.Label();
            this.cboSidePanelPosition = new System.Windows.Forms.ComboBox();
            this.lblSidePanelPosition = new System.Windows.Forms.Label();
            this.groupQuestionFormat = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this.cboTaskAlign = new System.Windows.Forms.ComboBox();
            this.lblTaskAlign = new System.Windows.Forms.Label();
            this.txtTaskWidth = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox();
            this.lblTaskWidth = new System.Windows.Forms.Label();
            this.txtQuestionWidth = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox();
            this.lblQuestionWidth = new System.Windows.Forms.Label();
            this.groupAttributeLevelDisplay.SuspendLayout();
            this.groupAttributeLevelSettings.SuspendLayout();
            this.groupQuestionBody.SuspendLayout();
            this.groupSidePanel.SuspendLayout();
            this.groupQuestionFormat.SuspendLayout();
            this.SuspendLayout();
            //
            //groupAttributeLevelDisplay
            //
            this.groupAttributeLevelDisplay.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.groupAttributeLevelDisplay.BackColor = System.Drawing.SystemColors.Control;
            this.groupAttributeLevelDisplay.Controls.Add(this.ctlOptionDisplay);
            this.groupAttributeLevelDisplay.Location = new System.Drawing.Point(0, 492);
            this.groupAttributeLevelDisplay.Name = "groupAttributeLevelDisplay";
            this.groupAttributeLevelDisplay.Size = new System.Drawing.Size(761, 61);
            this.groupAttributeLevelDisplay.TabIndex = 4;
            this.groupAttributeLevelDisplay.TabStop = false;
            this.groupAttributeLevelDisplay.Text = "Attribute Level Display";
            //
            //ctlOptionDisplay
            //
            this.ctlOptionDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            this.ctlOptionDisplay.FormattedText = null;
            this.ctlOptionDisplay.Label = "Format";
            this.ctlOptionDisplay.Location = new System.Drawing.Point(136, 23);
            this.ctlOptionDisplay.Name = "ctlOptionDisplay";
            this.ctlOptionDisplay.Size = new System.Drawing.Size(133, 25);
            this.ctlOptionDisplay.TabIndex = 0;
            //
            //groupAttributeLevelSettings
            //
            this.groupAttributeLevelSettings.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.groupAttributeLevelSettings.BackColor = System.Drawing.SystemColors.Control;
            this.groupAttributeLevelSettings.Controls.Add(this.ctlNoneOfTheAbove);
            this.groupAttributeLevelSettings.Controls.Add(this.lblNoneOfTheAbove);
            this.groupAttributeLevelSettings.Controls.Add(this.ctlLabelSeparator);
            this.groupAttributeLevelSettings.Controls.Add(this.lblLabelSeparator);
            this.groupAttributeLevelSettings.Controls.Add(this.cboShowAttributeLabels);
            this.groupAttributeLevelSettings.Controls.Add(this.lblShowAttributeLabels);
            this.groupAttributeLevelSettings.Location = new System.Drawing.Point(0, 370);
            this.groupAttributeLevelSettings.Name = "groupAttributeLevelSettings";
            this.groupAttributeLevelSettings.Size = new System.Drawing.Size(761, 116);
            this.groupAttributeLevelSettings.TabIndex = 3;
            this.groupAttributeLevelSettings.TabStop = false;
            this.groupAttributeLevelSettings.Text = "Attribute Level Settings";
            this.groupAttributeLevelSettings.SizeChanged += new System.EventHandler(this.groupAttributeLevelSettings_SizeChanged);
            //
            //ctlNoneOfTheAbove
            //
            this.ctlNoneOfTheAbove.AllowDecimal = false;
            this.ctlNoneOfTheAbove.AllowEmpty = false;
            this.ctlNoneOfTheAbove.AllowNegative = true;
            this.ctlNoneOfTheAbove.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ctlNoneOfTheAbove.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            this.ctlNoneOfTheAbove.HtmlToolbar = true;
            this.ctlNoneOfTheAbove.Location = new System.Drawing.Point(227, 81);
            this.ctlNoneOfTheAbove.Name = "ctlNoneOfTheAbove";
            this.ctlNoneOfTheAbove.Numeric = false;
            this.ctlNoneOfTheAbove.Size = new System.Drawing.Size(452, 25);
            this.ctlNoneOfTheAbove.TabIndex = 2;
            //
            //lblNoneOfTheAbove
            //
            this.lblNoneOfTheAbove.BackColor = System.Drawing.SystemColors.Control;
            this.lblNoneOfTheAbove.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblNoneOfTheAbove.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            this.lblNoneOfTheAbove.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblNoneOfTheAbove.Location = new System.Drawing.Point(9, 87);
            this.lblNoneOfTheAbove.Name = "lblNoneOfTheAbove";
            this.lblNoneOfTheAbove.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblNoneOfTheAbove.Size = new System.Drawing.Size(212, 17);
            this.lblNoneOfTheAbove.TabIndex = 4;
            this.lblNoneOfTheAbove.Text = "None of the Above Label";
            this.lblNoneOfTheAbove.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            //ctlLabelSeparator
            //
            this.ctlLabelSeparator.AllowDecimal = false;
            this.ctlLabelSeparator.AllowEmpty = false;
            this.ctlLabelSeparator.AllowNegative = true;
            this.ctlLabelSeparator.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ctlLabelSeparator.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            this.ctlLabelSeparator.HtmlToolbar = true;
            this.ctlLabelSeparator.Location = new System.Drawing.Point(227, 50);
            this.ctlLabelSeparator.Name = "ctlLabelSeparator";
            this.ctlLabelSeparator.Numeric = false;
            this.ctlLabelSeparator.Size = new System.Drawing.Size(452, 25);
            this.ctlLabelSeparator.TabIndex = 1;
            //
            //lblLabelSeparator
            //
            this.lblLabelSeparator.BackColor = System.Drawing.SystemColors.Control;
            this.lblLabelSeparator.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblLabelSeparator.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            this.lblLabelSeparator.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLabelSeparator.Location = new System.Drawing.Point(90, 56);
            this.lblLabelSeparator.Name = "lblLabelSeparator";
            this.lblLabelSeparator.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblLabelSeparator.Size = new System.Drawing.Size(131, 17);
            this.lblLabelSeparator.TabIndex = 2;
            this.lblLabelSeparator.Text = "Label Separator";
            this.lblLabelSeparator.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            //cboShowAttributeLabels
            //
            this.cboShowAttributeLabels.BackColor = System.Drawing.SystemColors.Window;
            this.cboShowAttributeLabels.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboShowAttributeLabels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboShowAttributeLabels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            this.cboShowAttributeLabels.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboShowAttributeLabels.Location = new System.Drawing.Point(227, 23);
            this.cboShowAttributeLabels.Name = "cboShowAttributeLabels";
            this.cboShowAttributeLabels.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboShowAttributeLabels.Size = new System.Drawing.Size(108, 21);
            this.cboShowAttributeLabels.TabIndex = 0;
            //
            //lblShowAttributeLabels
            //
            this.lblShowAttributeLabels.BackColor = System.Drawing.SystemColors.Control;
            this.lblShowAttributeLabels.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblShowAttributeLabels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            this.lblShowAttributeLabels.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblShowAttributeLabels.Location = new System.Drawing.Point(6, 17);
            this.lblShowAttributeLabels.Name = "lblShowAttributeLabels";
            this.lblShowAttributeLabels.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblShowAttributeLabels.Size = new System.Drawing.Size(215, 30);
            this.lblShowAttributeLabels.TabIndex = 0;
            this.lblShowAttributeLabels.Text = "Show Attribute Labels";
            this.lblShowAttributeLabels.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            //groupQuestionBody
            //
            this.groupQuestionBody.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.groupQuestionBody.BackColor = System.Drawing.SystemColors.Control;
            this.groupQuestionBody.Controls.Add(this.lblRulesExistLabel);
            this.groupQuestionBody.Controls.Add(this.ctlRulesExistLabel);
            this.groupQuestionBody.Controls.Add(this.ctlBodyText);
            this.groupQuestionBody.Controls.Add(this.ctlNoRulesExistLabel);
            this.groupQuestionBody.Controls.Add(this.lblNoRulesExistLabel);
            this.groupQuestionBody.Location = new System.Drawing.Point(0, 196);
            this.groupQuestionBody.Name = "groupQuestionBody";
            this.groupQuestionBody.Size = new System.Drawing.Size(761, 168);
            this.groupQuestionBody.TabIndex = 2;
            this.groupQuestionBody.TabStop = false;
            this.groupQuestionBody.Text = "Question Body";
            this.groupQuestionBody.SizeChanged += new System.EventHandler(this.groupQuestionBody_SizeChanged);
            //
            //lblRulesExistLabel
            //
            this.lblRulesExistLabel.BackColor = System.Drawing.SystemColors.Control;
            this.lblRulesExistLabel.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblRulesExistLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            this.lblRulesExistLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRulesExistLabel.Location = new System.Drawing.Point(23, 146);
            this.lblRulesExistLabel.Name = "lblRulesExistLabel";
            this.lblRulesExistLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblRulesExistLabel.Size = new System.Drawing.Size(198, 17);
            this.lblRulesExistLabel.TabIndex = 3;
            this.lblRulesExistLabel.Text = "Rules Exist Label";
            this.lblRulesExistLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            //ctlRulesExistLabel
            //
            this.ctlRulesExistLabel.AllowDecimal = false;
            this.ctlRulesExistLabel.AllowEmpty = false;
            this.ctlRulesExistLabel.AllowNegative = true;
            this.ctlRulesExistLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ctlRulesExistLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            this.ctlRulesExistLabel.HtmlToolbar = true;
            this.ctlRulesExistLabel.Location = new System.Drawing.Point(227, 140);
            this.ctlRulesExistLabel.Name = "ctlRulesExistLabel";
            this.ctlRulesExistLabel.Numeric = false;
            this.ctlRulesExistLabel.Size = new System.Drawing.Size(452, 25);
            this.ctlRulesExistLabel.TabIndex = 2;
            //
            //ctlBodyText
            //
            this.ctlBodyText.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ctlBodyText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            this.ctlBodyText.Label = "Body Text";
            this.ctlBodyText.Location = new System.Drawing.Point(100, 14);
            this.ctlBodyText.Name = "ctlBodyText";
            this.ctlBodyText.PreviewableForm = null;
            this.ctlBodyText.SaveValFunc = null;
            this.ctlBodyText.Size = new System.Drawing.Size(592, 92);
            this.ctlBodyText.TabIndex = 0;
            //
            //ctlNoRulesExistLabel
            //
            this.ctlNoRulesExistLabel.AllowDecimal = false;
            this.ctlNoRulesExistLabel.AllowEmpty = false;
            this.ctlNoRulesExistLabel.AllowNegative = true;
            this.ctlNoRulesExistLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ctlNoRulesExistLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            this.ctlNoRulesExistLabel.HtmlToolbar = true;
            this.ctlNoRulesExistLabel.Location = new System.Drawing.Point(227, 109);
            this.ctlNoRulesExistLabel.Name = "ctlNoRulesExistLabel";
            this.ctlNoRulesExistLabel.Numeric = false;
            this.ctlNoRulesExistLabel.Size = new System.Drawing.Size(452, 25);
            this.ctlNoRulesExistLabel.TabIndex = 1;
            //
            //lblNoRulesExistLabel
            //
            this.lblNoRulesExistLabel.BackColor = System.Drawing.SystemColors.Control;
            this.lblNoRulesExistLabel.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblNoRulesExistLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            this.lblNoRulesExistLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblNoRulesExistLabel.Location = new System.Drawing.Point(6, 114);
            this.lblNoRulesExistLabel.Name = "lblNoRulesExistLabel";
            this.lblNoRulesExistLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblNoRulesExistLabel.Size = new System.Drawing.Size(215, 17);
            this.lblNoRulesExistLabel.TabIndex = 1;
            this.lblNoRulesExistLabel.Text = "No Rules Exist Label";
            this.lblNoRulesExistLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            //groupSidePanel
            //
            this.groupSidePanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.groupSidePanel.BackColor = System.Drawing.SystemColors.Control;
            this.groupSidePanel.Controls.Add(this.ctlSidePanel);
            this.groupSidePanel.Controls.Add(this.lblSidePanel);
            this.groupSidePanel.Controls.Add(this.cboSidePanelPosition);
            this.groupSidePanel.Controls.Add(this.lblSidePanelPosition);
            this.groupSidePanel.Location = new System.Drawing.Point(0, 110);
            this.groupSidePanel.Name = "groupSidePanel";
            this.groupSidePanel.Size = new System.Drawing.Size(761, 80);
            this.groupSidePanel.TabIndex = 1;
            this.groupSidePanel.TabStop = false;
            this.groupSidePanel.Text = "Side Panel (for displaying optional graphic)";
            this.groupSidePanel.SizeChanged += new System.EventHandler(this.groupSidePanel_SizeChanged);
            //
            //ctlSidePanel
            //
            this.ctlSidePanel.AllowDecimal = false;
            this.ctlSidePanel.AllowEmpty = false;
            this.ctlSidePanel.AllowNegative = true;
            this.ctlSidePanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ctlSidePanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            this.ctlSidePanel.HtmlToolbar = true;
            this.ctlSidePanel.Location = new System.Drawing.Point(227, 23);
            this.ctlSidePanel.Name = "ctlSidePanel";
            this.ctlSidePanel.Numeric = false;
            this.ctlSidePanel.Size = new System.Drawing.Size(438, 25);
            this.ctlSidePanel.TabIndex = 0;
            //
            //lblSidePanel
            //
            this.lblSidePanel.BackColor = System.Drawing.SystemColors.Control;
            this.lblSidePanel.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblSidePanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            this.lblSidePanel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSidePanel.Location = new System.Drawing.Point(6, 29);
            this.lblSidePanel.Name = "lblSidePanel";
            this.lblSidePanel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblSidePanel.Size = new System.Drawing.Size(217, 17);
            this.lblSidePanel.TabIndex = 0;
            this.lblSidePanel.Text = "Side Panel Text";
            this.lblSidePanel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            //cboSidePanelPosition
            //
            this.cboSidePanelPosition.BackColor = System.Drawing.SystemColors.Window;
            this.cboSidePanelPosition.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboSidePanelPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSidePanelPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            this.cboSidePanelPosition.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboSidePanelPosition.Location = new System.Drawing.Point(227, 54);
            this.cboSidePanelPosition.Name = "cboSidePanelPosition";
            this.cboSidePanelPosition.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboSidePanelPosition.Size = new System.Drawing.Size(108, 21);
            this.cboSidePanelPosition.TabIndex = 1;
            //
            //lblSidePanelPosition
            //
            this.lblSidePanelPosition.BackColor = System.Drawing.SystemColors.Control;
            this.lblSidePanelPosition.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblSidePanelPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            this.lblSidePanelPosition.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSidePanelPosition.Location = new System.Drawing.Point(-11, 54);
            this.lblSidePanelPosition.Name = "lblSidePanelPosition";
            this.lblSidePanelPosition.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblSidePanelPosition.Size = new System.Drawing.Size(234, 18);
            this.lblSidePanelPosition.TabIndex = 2;
            this.lblSidePanelPosition.Text = "Side Panel Position";
            this.lblSidePanelPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            //groupQuestionFormat
            //
            this.groupQuestionFormat.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.groupQuestionFormat.BackColor = System.Drawing.SystemColors.Control;
            this.groupQuestionFormat.Controls.Add(this.cboTaskAlign);
            this.groupQuestionFormat.Controls.Add(this.lblTaskAlign);
            this.groupQuestionFormat.Controls.Add(this.txtTaskWidth);
            this.groupQuestionFormat.Controls.Add(this.lblTaskWidth);
            this.groupQuestionFormat.Controls.Add(this.txtQuestionWidth);
            this.groupQuestionFormat.Controls.Add(this.lblQuestionWidth);
            this.groupQuestionFormat.Location = new System.Drawing.Point(0, 0);
            this.groupQuestionFormat.Name = "groupQuestionFormat";
            this.groupQuestionFormat.Size = new System.Drawing.Size(761, 104);
            this.groupQuestionFormat.TabIndex = 0;
            this.groupQuestionFormat.TabStop = false;
            this.groupQuestionFormat.Text = "Question Format";
            this.groupQuestionFormat.SizeChanged += new System.EventHandler(this.groupQuestionFormat_SizeChanged);
            //
            //cboTaskAlign
            //
            this.cboTaskAlign.BackColor = System.Drawing.SystemColors.Window;
            this.cboTaskAlign.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboTaskAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTaskAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            this.cboTaskAlign.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboTaskAlign.Location = new System.Drawing.Point(227, 71);
            this.cboTaskAlign.Name = "cboTaskAlign";
            this.cboTaskAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboTaskAlign.Size = new System.Drawing.Size(108, 21);
            this.cboTaskAlign.TabIndex = 2;
            //
            //lblTaskAlign
            //
            this.lblTaskAlign.BackColor = System.Drawing.SystemColors.Control;
            this.lblTaskAlign.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTaskAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            this.lblTaskAlign.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTaskAlign.Location = new System.Drawing.Point(9, 71);
            this.lblTaskAlign.Name = "lblTaskAlign";
            this.lblTaskAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTaskAlign.Size = new System.Drawing.Size(214, 18);
            this.lblTaskAlign.TabIndex = 4;
            this.lblTaskAlign.Text = "Task Alignment";
            this.lblTaskAlign.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            //txtTaskWidth
            //
            this.txtTaskWidth.Location = new System.Drawing.Point(227, 45);
            this.txtTaskWidth.MaxLength = 4;
            this.txtTaskWidth.Name = "txtTaskWidth";
            this.txtTaskWidth.Size = new System.Drawing.Size(33, 20);
            this.txtTaskWidth.TabIndex = 1;
            this.txtTaskWidth.Text = "0";
            //
            //lblTaskWidth
            //
            this.lblTaskWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblTaskWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTaskWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            this.lblTaskWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTaskWidth.Location = new System.Drawing.Point(12, 41);
            this.lblTaskWidth.Name = "lblTaskWidth";
            this.lblTaskWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTaskWidth.Size = new System.Drawing.Size(211, 26);
            this.lblTaskWidth.TabIndex = 2;
            this.lblTaskWidth.Text = "Task Width (pixels)";
            this.lblTaskWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            //txtQuestionWidth
            //
            this.txtQuestionWidth.Location = new System.Drawing.Point(227, 19);
            this.txtQuestionWidth.MaxLength = 4;
            this.txtQuestionWidth.Name = "txtQuestionWidth";
            this.txtQuestionWidth.Size = new System.Drawing.Size(33, 20);
            this.txtQuestionWidth.TabIndex = 0;
            this.txtQuestionWidth.Text = "0";
            //
            //lblQuestionWidth
            //
            this.lblQuestionWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblQuestionWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblQuestionWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            this.lblQuestionWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblQuestionWidth.Location = new System.Drawing.Point(9, 15);
            this.lblQuestionWidth.Name = "lblQuestionWidth";
            this.lblQuestionWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblQuestionWidth.Size = new System.Drawing.Size(214, 26);
            this.lblQuestionWidth.TabIndex = 0;
            this.lblQuestionWidth.Text = "Question Width (pixels)";
            this.lblQuestionWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            //AcbcUnacceptableSettings
            //
            this.AutoScroll = true;
            this.Controls.Add(this.groupQuestionFormat);
            this.Controls.Add(this.groupSidePanel);
            this.Controls.Add(this.groupQuestionBody);
            this.Controls.Add(this.groupAttributeLevelSettings);
            this.Controls.Add(this.groupAttributeLevelDisplay);
            this.Name = "AcbcUnacceptableSettings";
            this.Size = new System.Drawing.Size(761, 572);
            this.groupAttributeLevelDisplay.ResumeLayout(false);
            this.groupAttributeLevelSettings.ResumeLayout(false);
            this.groupQuestionBody.ResumeLayout(false);
            this.groupSidePanel.ResumeLayout(false);
            this.groupQuestionFormat.ResumeLayout(false);
            this.groupQuestionFormat.PerformLayout();
            this.ResumeLayout(false);
        }

        internal GroupPanel groupAttributeLevelDisplay;
        internal FormatEditorSmall ctlOptionDisplay;
        internal GroupPanel groupAttributeLevelSettings;
        internal ScriptTextBox ctlNoneOfTheAbove;
        internal Label lblNoneOfTheAbove;
        internal ScriptTextBox ctlLabelSeparator;
        internal Label lblLabelSeparator;
        internal ComboBox cboShowAttributeLabels;
        internal Label lblShowAttributeLabels;
        internal GroupPanel groupQuestionBody;
        internal Label lblRulesExistLabel;
        internal ScriptTextBox ctlRulesExistLabel;
        internal FormattedTextEditor ctlBodyText;
        internal ScriptTextBox ctlNoRulesExistLabel;
        internal Label lblNoRulesExistLabel;
        internal GroupPanel groupSidePanel;
        internal ScriptTextBox ctlSidePanel;
        internal Label lblSidePanel;
        internal ComboBox cboSidePanelPosition;
        internal Label lblSidePanelPosition;
        internal GroupPanel groupQuestionFormat;
        internal ComboBox cboTaskAlign;
        internal Label lblTaskAlign;
        internal NumericTextBox txtTaskWidth;
        internal Label lblTaskWidth;
        internal NumericTextBox txtQuestionWidth;
        internal Label lblQuestionWidth;
    }

}
