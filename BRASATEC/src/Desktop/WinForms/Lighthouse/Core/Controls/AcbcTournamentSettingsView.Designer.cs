using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

partial class AcbcTournamentSettingsView
{
    ///<summary> 
    ///Required designer variable.
    ///</summary>
    private System.ComponentModel.IContainer components = null;

    ///<summary> 
    ///Clean up any resources being used.
    ///</summary>
    ///<param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support. Do not edit the contents of this method with the code editor!
    /// </summary>
    private void InitializeComponent()
    {
        groupAttributeLabelsDisplay = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
        ctlAttLabels = new MiniFormattedTextEditorControl();
        ctlAttColWidth = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
        lblAttColWidth = new System.Windows.Forms.Label();
        cboShowAttributeColumn = new System.Windows.Forms.ComboBox();
        lblShowAttributeColumn = new System.Windows.Forms.Label();
        groupLevelDisplay = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
        ctlLevLabels = new MiniFormattedTextEditorControl();
        groupQuestionFormat = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
        cboShowAltColors = new System.Windows.Forms.ComboBox();
        lblShowAltColors = new System.Windows.Forms.Label();
        ctlCommonLevelTextColor = new ColorPickerView();
        ctlCommonLevelBgColor = new ColorPickerView();
        txtConceptBorder = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
        lblConceptBorder = new System.Windows.Forms.Label();
        cboTaskAlign = new System.Windows.Forms.ComboBox();
        lblTaskAlign = new System.Windows.Forms.Label();
        txtCellBorder = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
        lblCellBorder = new System.Windows.Forms.Label();
        txtCellPadding = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
        lblCellPadding = new System.Windows.Forms.Label();
        txtTaskWidth = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
        lblTaskWidth = new System.Windows.Forms.Label();
        txtQuestionWidth = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
        lblQuestionWidth = new System.Windows.Forms.Label();
        groupAttributeLabelsDisplay.SuspendLayout();
        groupLevelDisplay.SuspendLayout();
        groupQuestionFormat.SuspendLayout();
        SuspendLayout();
        // 
        // groupAttributeLabelsDisplay
        // 
        groupAttributeLabelsDisplay.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        groupAttributeLabelsDisplay.BackColor = System.Drawing.SystemColors.Control;
        groupAttributeLabelsDisplay.Controls.Add(ctlAttLabels);
        groupAttributeLabelsDisplay.Controls.Add(ctlAttColWidth);
        groupAttributeLabelsDisplay.Controls.Add(lblAttColWidth);
        groupAttributeLabelsDisplay.Controls.Add(cboShowAttributeColumn);
        groupAttributeLabelsDisplay.Controls.Add(lblShowAttributeColumn);
        groupAttributeLabelsDisplay.Location = new System.Drawing.Point(0, 189);
        groupAttributeLabelsDisplay.Name = "groupAttributeLabelsDisplay";
        groupAttributeLabelsDisplay.Size = new System.Drawing.Size(761, 110);
        groupAttributeLabelsDisplay.TabIndex = 1;
        groupAttributeLabelsDisplay.TabStop = false;
        groupAttributeLabelsDisplay.Text = "Attribute Labels Display";
        groupAttributeLabelsDisplay.SizeChanged += groupAttributeLabelsDisplay_SizeChanged;
        // 
        // ctlAttLabels
        // 
        ctlAttLabels.Label = "Format";
        ctlAttLabels.Location = new System.Drawing.Point(159, 76);
        ctlAttLabels.Name = "ctlAttLabels";
        ctlAttLabels.Size = new System.Drawing.Size(133, 25);
        ctlAttLabels.TabIndex = 2;
        ctlAttLabels.UseSmallImage = true;
        // 
        // ctlAttColWidth
        // 
        ctlAttColWidth.Location = new System.Drawing.Point(248, 50);
        ctlAttColWidth.MaxLength = 3;
        ctlAttColWidth.Name = "ctlAttColWidth";
        ctlAttColWidth.Size = new System.Drawing.Size(33, 20);
        ctlAttColWidth.TabIndex = 1;
        ctlAttColWidth.Text = "0";
        // 
        // lblAttColWidth
        // 
        lblAttColWidth.BackColor = System.Drawing.SystemColors.Control;
        lblAttColWidth.Cursor = System.Windows.Forms.Cursors.Default;
        lblAttColWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        lblAttColWidth.ForeColor = System.Drawing.SystemColors.ControlText;
        lblAttColWidth.Location = new System.Drawing.Point(3, 53);
        lblAttColWidth.Name = "lblAttColWidth";
        lblAttColWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
        lblAttColWidth.Size = new System.Drawing.Size(243, 20);
        lblAttColWidth.TabIndex = 2;
        lblAttColWidth.Text = "Attribute Labels Column Width (%)";
        lblAttColWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
        // 
        // cboShowAttributeColumn
        // 
        cboShowAttributeColumn.BackColor = System.Drawing.SystemColors.Window;
        cboShowAttributeColumn.Cursor = System.Windows.Forms.Cursors.Default;
        cboShowAttributeColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        cboShowAttributeColumn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        cboShowAttributeColumn.ForeColor = System.Drawing.SystemColors.WindowText;
        cboShowAttributeColumn.Location = new System.Drawing.Point(248, 23);
        cboShowAttributeColumn.Name = "cboShowAttributeColumn";
        cboShowAttributeColumn.RightToLeft = System.Windows.Forms.RightToLeft.No;
        cboShowAttributeColumn.Size = new System.Drawing.Size(108, 21);
        cboShowAttributeColumn.TabIndex = 0;
        // 
        // lblShowAttributeColumn
        // 
        lblShowAttributeColumn.BackColor = System.Drawing.SystemColors.Control;
        lblShowAttributeColumn.Cursor = System.Windows.Forms.Cursors.Default;
        lblShowAttributeColumn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        lblShowAttributeColumn.ForeColor = System.Drawing.SystemColors.ControlText;
        lblShowAttributeColumn.Location = new System.Drawing.Point(31, 26);
        lblShowAttributeColumn.Name = "lblShowAttributeColumn";
        lblShowAttributeColumn.RightToLeft = System.Windows.Forms.RightToLeft.No;
        lblShowAttributeColumn.Size = new System.Drawing.Size(215, 18);
        lblShowAttributeColumn.TabIndex = 0;
        lblShowAttributeColumn.Text = "Show Attribute Labels";
        lblShowAttributeColumn.TextAlign = System.Drawing.ContentAlignment.TopRight;
        // 
        // groupLevelDisplay
        // 
        groupLevelDisplay.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        groupLevelDisplay.BackColor = System.Drawing.SystemColors.Control;
        groupLevelDisplay.Controls.Add(ctlLevLabels);
        groupLevelDisplay.Location = new System.Drawing.Point(0, 305);
        groupLevelDisplay.Name = "groupLevelDisplay";
        groupLevelDisplay.Size = new System.Drawing.Size(761, 67);
        groupLevelDisplay.TabIndex = 2;
        groupLevelDisplay.TabStop = false;
        groupLevelDisplay.Text = "Level Display";
        // 
        // ctlLevLabels
        // 
        ctlLevLabels.Label = "Format";
        ctlLevLabels.Location = new System.Drawing.Point(159, 23);
        ctlLevLabels.Name = "ctlLevLabels";
        ctlLevLabels.Size = new System.Drawing.Size(133, 25);
        ctlLevLabels.TabIndex = 0;
        ctlLevLabels.UseSmallImage = true;
        // 
        // groupQuestionFormat
        // 
        groupQuestionFormat.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        groupQuestionFormat.BackColor = System.Drawing.SystemColors.Control;
        groupQuestionFormat.Controls.Add(cboShowAltColors);
        groupQuestionFormat.Controls.Add(lblShowAltColors);
        groupQuestionFormat.Controls.Add(ctlCommonLevelTextColor);
        groupQuestionFormat.Controls.Add(ctlCommonLevelBgColor);
        groupQuestionFormat.Controls.Add(txtConceptBorder);
        groupQuestionFormat.Controls.Add(lblConceptBorder);
        groupQuestionFormat.Controls.Add(cboTaskAlign);
        groupQuestionFormat.Controls.Add(lblTaskAlign);
        groupQuestionFormat.Controls.Add(txtCellBorder);
        groupQuestionFormat.Controls.Add(lblCellBorder);
        groupQuestionFormat.Controls.Add(txtCellPadding);
        groupQuestionFormat.Controls.Add(lblCellPadding);
        groupQuestionFormat.Controls.Add(txtTaskWidth);
        groupQuestionFormat.Controls.Add(lblTaskWidth);
        groupQuestionFormat.Controls.Add(txtQuestionWidth);
        groupQuestionFormat.Controls.Add(lblQuestionWidth);
        groupQuestionFormat.Location = new System.Drawing.Point(0, 0);
        groupQuestionFormat.Name = "groupQuestionFormat";
        groupQuestionFormat.Size = new System.Drawing.Size(761, 183);
        groupQuestionFormat.TabIndex = 0;
        groupQuestionFormat.TabStop = false;
        groupQuestionFormat.Text = "Question Format";
        groupQuestionFormat.SizeChanged += groupQuestionFormat_SizeChanged;
        // 
        // cboShowAltColors
        // 
        cboShowAltColors.BackColor = System.Drawing.SystemColors.Window;
        cboShowAltColors.Cursor = System.Windows.Forms.Cursors.Default;
        cboShowAltColors.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        cboShowAltColors.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        cboShowAltColors.ForeColor = System.Drawing.SystemColors.WindowText;
        cboShowAltColors.Location = new System.Drawing.Point(597, 25);
        cboShowAltColors.Name = "cboShowAltColors";
        cboShowAltColors.RightToLeft = System.Windows.Forms.RightToLeft.No;
        cboShowAltColors.Size = new System.Drawing.Size(108, 21);
        cboShowAltColors.TabIndex = 6;
        // 
        // lblShowAltColors
        // 
        lblShowAltColors.BackColor = System.Drawing.SystemColors.Control;
        lblShowAltColors.Cursor = System.Windows.Forms.Cursors.Default;
        lblShowAltColors.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        lblShowAltColors.ForeColor = System.Drawing.SystemColors.ControlText;
        lblShowAltColors.Location = new System.Drawing.Point(362, 28);
        lblShowAltColors.Name = "lblShowAltColors";
        lblShowAltColors.RightToLeft = System.Windows.Forms.RightToLeft.No;
        lblShowAltColors.Size = new System.Drawing.Size(229, 18);
        lblShowAltColors.TabIndex = 12;
        lblShowAltColors.Text = "Show Alternating Colors";
        lblShowAltColors.TextAlign = System.Drawing.ContentAlignment.TopRight;
        // 
        // ctlCommonLevelTextColor
        // 
        ctlCommonLevelTextColor.AutoSize = true;
        ctlCommonLevelTextColor.Caption = "Common Level Text Color";
        ctlCommonLevelTextColor.Color = "";
        ctlCommonLevelTextColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        ctlCommonLevelTextColor.Location = new System.Drawing.Point(375, 86);
        ctlCommonLevelTextColor.Name = "ctlCommonLevelTextColor";
        ctlCommonLevelTextColor.Size = new System.Drawing.Size(279, 29);
        ctlCommonLevelTextColor.TabIndex = 8;
        // 
        // ctlCommonLevelBgColor
        // 
        ctlCommonLevelBgColor.AutoSize = true;
        ctlCommonLevelBgColor.Caption = "Common Level Background Color";
        ctlCommonLevelBgColor.Color = "";
        ctlCommonLevelBgColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        ctlCommonLevelBgColor.Location = new System.Drawing.Point(362, 54);
        ctlCommonLevelBgColor.Name = "ctlCommonLevelBgColor";
        ctlCommonLevelBgColor.Size = new System.Drawing.Size(292, 29);
        ctlCommonLevelBgColor.TabIndex = 7;
        // 
        // txtConceptBorder
        // 
        txtConceptBorder.Location = new System.Drawing.Point(248, 159);
        txtConceptBorder.MaxLength = 4;
        txtConceptBorder.Name = "txtConceptBorder";
        txtConceptBorder.Size = new System.Drawing.Size(33, 20);
        txtConceptBorder.TabIndex = 5;
        txtConceptBorder.Text = "0";
        // 
        // lblConceptBorder
        // 
        lblConceptBorder.BackColor = System.Drawing.SystemColors.Control;
        lblConceptBorder.Cursor = System.Windows.Forms.Cursors.Default;
        lblConceptBorder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        lblConceptBorder.ForeColor = System.Drawing.SystemColors.ControlText;
        lblConceptBorder.Location = new System.Drawing.Point(25, 160);
        lblConceptBorder.Name = "lblConceptBorder";
        lblConceptBorder.RightToLeft = System.Windows.Forms.RightToLeft.No;
        lblConceptBorder.Size = new System.Drawing.Size(219, 17);
        lblConceptBorder.TabIndex = 10;
        lblConceptBorder.Text = "Concept Border (pixels)";
        lblConceptBorder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // cboTaskAlign
        // 
        cboTaskAlign.BackColor = System.Drawing.SystemColors.Window;
        cboTaskAlign.Cursor = System.Windows.Forms.Cursors.Default;
        cboTaskAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        cboTaskAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        cboTaskAlign.ForeColor = System.Drawing.SystemColors.WindowText;
        cboTaskAlign.Location = new System.Drawing.Point(248, 80);
        cboTaskAlign.Name = "cboTaskAlign";
        cboTaskAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
        cboTaskAlign.Size = new System.Drawing.Size(108, 21);
        cboTaskAlign.TabIndex = 2;
        // 
        // lblTaskAlign
        // 
        lblTaskAlign.BackColor = System.Drawing.SystemColors.Control;
        lblTaskAlign.Cursor = System.Windows.Forms.Cursors.Default;
        lblTaskAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        lblTaskAlign.ForeColor = System.Drawing.SystemColors.ControlText;
        lblTaskAlign.Location = new System.Drawing.Point(28, 80);
        lblTaskAlign.Name = "lblTaskAlign";
        lblTaskAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
        lblTaskAlign.Size = new System.Drawing.Size(216, 18);
        lblTaskAlign.TabIndex = 4;
        lblTaskAlign.Text = "Task Alignment";
        lblTaskAlign.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // txtCellBorder
        // 
        txtCellBorder.Location = new System.Drawing.Point(248, 133);
        txtCellBorder.MaxLength = 4;
        txtCellBorder.Name = "txtCellBorder";
        txtCellBorder.Size = new System.Drawing.Size(33, 20);
        txtCellBorder.TabIndex = 4;
        txtCellBorder.Text = "0";
        // 
        // lblCellBorder
        // 
        lblCellBorder.BackColor = System.Drawing.SystemColors.Control;
        lblCellBorder.Cursor = System.Windows.Forms.Cursors.Default;
        lblCellBorder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        lblCellBorder.ForeColor = System.Drawing.SystemColors.ControlText;
        lblCellBorder.Location = new System.Drawing.Point(25, 134);
        lblCellBorder.Name = "lblCellBorder";
        lblCellBorder.RightToLeft = System.Windows.Forms.RightToLeft.No;
        lblCellBorder.Size = new System.Drawing.Size(219, 17);
        lblCellBorder.TabIndex = 8;
        lblCellBorder.Text = "Level Border (pixels)";
        lblCellBorder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // txtCellPadding
        // 
        txtCellPadding.Location = new System.Drawing.Point(248, 107);
        txtCellPadding.MaxLength = 4;
        txtCellPadding.Name = "txtCellPadding";
        txtCellPadding.Size = new System.Drawing.Size(33, 20);
        txtCellPadding.TabIndex = 3;
        txtCellPadding.Text = "0";
        // 
        // lblCellPadding
        // 
        lblCellPadding.BackColor = System.Drawing.SystemColors.Control;
        lblCellPadding.Cursor = System.Windows.Forms.Cursors.Default;
        lblCellPadding.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        lblCellPadding.ForeColor = System.Drawing.SystemColors.ControlText;
        lblCellPadding.Location = new System.Drawing.Point(15, 108);
        lblCellPadding.Name = "lblCellPadding";
        lblCellPadding.RightToLeft = System.Windows.Forms.RightToLeft.No;
        lblCellPadding.Size = new System.Drawing.Size(229, 17);
        lblCellPadding.TabIndex = 6;
        lblCellPadding.Text = "Cell Padding (pixels)";
        lblCellPadding.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // txtTaskWidth
        // 
        txtTaskWidth.Location = new System.Drawing.Point(248, 54);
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
        lblTaskWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        lblTaskWidth.ForeColor = System.Drawing.SystemColors.ControlText;
        lblTaskWidth.Location = new System.Drawing.Point(25, 50);
        lblTaskWidth.Name = "lblTaskWidth";
        lblTaskWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
        lblTaskWidth.Size = new System.Drawing.Size(219, 26);
        lblTaskWidth.TabIndex = 2;
        lblTaskWidth.Text = "Task Width (pixels)";
        lblTaskWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // txtQuestionWidth
        // 
        txtQuestionWidth.Location = new System.Drawing.Point(248, 28);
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
        lblQuestionWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        lblQuestionWidth.ForeColor = System.Drawing.SystemColors.ControlText;
        lblQuestionWidth.Location = new System.Drawing.Point(22, 28);
        lblQuestionWidth.Name = "lblQuestionWidth";
        lblQuestionWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
        lblQuestionWidth.Size = new System.Drawing.Size(222, 18);
        lblQuestionWidth.TabIndex = 0;
        lblQuestionWidth.Text = "Question Width (pixels)";
        lblQuestionWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // AcbcTournamentSettingsView
        // 
        AutoScroll = true;
        Controls.Add(groupQuestionFormat);
        Controls.Add(groupAttributeLabelsDisplay);
        Controls.Add(groupLevelDisplay);
        Name = "AcbcTournamentSettings";
        Size = new System.Drawing.Size(761, 384);
        groupAttributeLabelsDisplay.ResumeLayout(false);
        groupAttributeLabelsDisplay.PerformLayout();
        groupLevelDisplay.ResumeLayout(false);
        groupQuestionFormat.ResumeLayout(false);
        groupQuestionFormat.PerformLayout();
        ResumeLayout(false);

    }

    internal BRASATEC.Desktop.WinForms.Core.GroupPanel groupAttributeLabelsDisplay;
    internal MiniFormattedTextEditorControl ctlAttLabels;
    internal BRASATEC.Desktop.WinForms.Core.NumericTextBox ctlAttColWidth;
    internal System.Windows.Forms.Label lblAttColWidth;
    internal System.Windows.Forms.ComboBox cboShowAttributeColumn;
    internal System.Windows.Forms.Label lblShowAttributeColumn;
    internal BRASATEC.Desktop.WinForms.Core.GroupPanel groupLevelDisplay;
    internal MiniFormattedTextEditorControl ctlLevLabels;
    internal BRASATEC.Desktop.WinForms.Core.GroupPanel groupQuestionFormat;
    internal System.Windows.Forms.ComboBox cboShowAltColors;
    internal System.Windows.Forms.Label lblShowAltColors;
    internal ColorPickerView ctlCommonLevelTextColor;
    internal ColorPickerView ctlCommonLevelBgColor;
    internal BRASATEC.Desktop.WinForms.Core.NumericTextBox txtConceptBorder;
    internal System.Windows.Forms.Label lblConceptBorder;
    internal System.Windows.Forms.ComboBox cboTaskAlign;
    internal System.Windows.Forms.Label lblTaskAlign;
    internal BRASATEC.Desktop.WinForms.Core.NumericTextBox txtCellBorder;
    internal System.Windows.Forms.Label lblCellBorder;
    internal BRASATEC.Desktop.WinForms.Core.NumericTextBox txtCellPadding;
    internal System.Windows.Forms.Label lblCellPadding;
    internal BRASATEC.Desktop.WinForms.Core.NumericTextBox txtTaskWidth;
    internal System.Windows.Forms.Label lblTaskWidth;
    internal BRASATEC.Desktop.WinForms.Core.NumericTextBox txtQuestionWidth;
    internal System.Windows.Forms.Label lblQuestionWidth;
    #endregion
}
