namespace BRASATEC.ZaldeVia.Controls
{
    partial class AcbcTournamentSettings
    {
        /// <summary> Required designer variable. </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code
        /// <summary> Required method for Designer support - do not modify the contents of this method with the code editor. </summary>
        private void InitializeComponent()
        {
            this.groupAttributeLabelsDisplay = new BRASATEC.Forms.Controls.GroupPanel();
            this.ctlAttLabels = new BRASATEC.ZaldeVia.Controls.FormatEditorSmall();
            this.ctlAttColWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblAttColWidth = new System.Windows.Forms.Label();
            this.cboShowAttributeColumn = new System.Windows.Forms.ComboBox();
            this.lblShowAttributeColumn = new System.Windows.Forms.Label();
            this.groupLevelDisplay = new BRASATEC.Forms.Controls.GroupPanel();
            this.ctlLevLabels = new BRASATEC.ZaldeVia.Controls.FormatEditorSmall();
            this.groupQuestionFormat = new BRASATEC.Forms.Controls.GroupPanel();
            this.cboShowAltColors = new System.Windows.Forms.ComboBox();
            this.lblShowAltColors = new System.Windows.Forms.Label();
            this.ctlCommonLevelTextColor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPicker();
            this.ctlCommonLevelBgColor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPicker();
            this.txtConceptBorder = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblConceptBorder = new System.Windows.Forms.Label();
            this.cboTaskAlign = new System.Windows.Forms.ComboBox();
            this.lblTaskAlign = new System.Windows.Forms.Label();
            this.txtCellBorder = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblCellBorder = new System.Windows.Forms.Label();
            this.txtCellPadding = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblCellPadding = new System.Windows.Forms.Label();
            this.txtTaskWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblTaskWidth = new System.Windows.Forms.Label();
            this.txtQuestionWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblQuestionWidth = new System.Windows.Forms.Label();
            this.groupAttributeLabelsDisplay.SuspendLayout();
            this.groupLevelDisplay.SuspendLayout();
            this.groupQuestionFormat.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupAttributeLabelsDisplay
            // 
            this.groupAttributeLabelsDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupAttributeLabelsDisplay.BackColor = System.Drawing.SystemColors.Control;
            this.groupAttributeLabelsDisplay.Controls.Add(this.ctlAttLabels);
            this.groupAttributeLabelsDisplay.Controls.Add(this.ctlAttColWidth);
            this.groupAttributeLabelsDisplay.Controls.Add(this.lblAttColWidth);
            this.groupAttributeLabelsDisplay.Controls.Add(this.cboShowAttributeColumn);
            this.groupAttributeLabelsDisplay.Controls.Add(this.lblShowAttributeColumn);
            this.groupAttributeLabelsDisplay.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupAttributeLabelsDisplay.Location = new System.Drawing.Point(0, 189);
            this.groupAttributeLabelsDisplay.Name = "groupAttributeLabelsDisplay";
            this.groupAttributeLabelsDisplay.Size = new System.Drawing.Size(761, 110);
            this.groupAttributeLabelsDisplay.StartColor = System.Drawing.SystemColors.Control;
            this.groupAttributeLabelsDisplay.TabIndex = 1;
            this.groupAttributeLabelsDisplay.TabStop = false;
            this.groupAttributeLabelsDisplay.Text = "Attribute Labels Display";
            this.groupAttributeLabelsDisplay.SizeChanged += new System.EventHandler(this.groupAttributeLabelsDisplay_SizeChanged);
            // 
            // ctlAttLabels
            // 
            this.ctlAttLabels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlAttLabels.FormattedText = null;
            this.ctlAttLabels.Label = "Format";
            this.ctlAttLabels.Location = new System.Drawing.Point(159, 76);
            this.ctlAttLabels.Name = "ctlAttLabels";
            this.ctlAttLabels.Size = new System.Drawing.Size(133, 25);
            this.ctlAttLabels.TabIndex = 2;
            // 
            // ctlAttColWidth
            // 
            this.ctlAttColWidth.Location = new System.Drawing.Point(248, 50);
            this.ctlAttColWidth.MaxLength = 3;
            this.ctlAttColWidth.Name = "ctlAttColWidth";
            this.ctlAttColWidth.Size = new System.Drawing.Size(33, 20);
            this.ctlAttColWidth.TabIndex = 1;
            this.ctlAttColWidth.Text = "0";
            // 
            // lblAttColWidth
            // 
            this.lblAttColWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblAttColWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblAttColWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAttColWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAttColWidth.Location = new System.Drawing.Point(3, 53);
            this.lblAttColWidth.Name = "lblAttColWidth";
            this.lblAttColWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblAttColWidth.Size = new System.Drawing.Size(243, 20);
            this.lblAttColWidth.TabIndex = 2;
            this.lblAttColWidth.Text = "Attribute Labels Column Width (%)";
            this.lblAttColWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cboShowAttributeColumn
            // 
            this.cboShowAttributeColumn.BackColor = System.Drawing.SystemColors.Window;
            this.cboShowAttributeColumn.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboShowAttributeColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboShowAttributeColumn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboShowAttributeColumn.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboShowAttributeColumn.Location = new System.Drawing.Point(248, 23);
            this.cboShowAttributeColumn.Name = "cboShowAttributeColumn";
            this.cboShowAttributeColumn.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboShowAttributeColumn.Size = new System.Drawing.Size(108, 21);
            this.cboShowAttributeColumn.TabIndex = 0;
            // 
            // lblShowAttributeColumn
            // 
            this.lblShowAttributeColumn.BackColor = System.Drawing.SystemColors.Control;
            this.lblShowAttributeColumn.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblShowAttributeColumn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblShowAttributeColumn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblShowAttributeColumn.Location = new System.Drawing.Point(31, 26);
            this.lblShowAttributeColumn.Name = "lblShowAttributeColumn";
            this.lblShowAttributeColumn.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblShowAttributeColumn.Size = new System.Drawing.Size(215, 18);
            this.lblShowAttributeColumn.TabIndex = 0;
            this.lblShowAttributeColumn.Text = "Show Attribute Labels";
            this.lblShowAttributeColumn.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // groupLevelDisplay
            // 
            this.groupLevelDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupLevelDisplay.BackColor = System.Drawing.SystemColors.Control;
            this.groupLevelDisplay.Controls.Add(this.ctlLevLabels);
            this.groupLevelDisplay.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupLevelDisplay.Location = new System.Drawing.Point(0, 305);
            this.groupLevelDisplay.Name = "groupLevelDisplay";
            this.groupLevelDisplay.Size = new System.Drawing.Size(761, 67);
            this.groupLevelDisplay.StartColor = System.Drawing.SystemColors.Control;
            this.groupLevelDisplay.TabIndex = 2;
            this.groupLevelDisplay.TabStop = false;
            this.groupLevelDisplay.Text = "Level Display";
            // 
            // ctlLevLabels
            // 
            this.ctlLevLabels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlLevLabels.FormattedText = null;
            this.ctlLevLabels.Label = "Format";
            this.ctlLevLabels.Location = new System.Drawing.Point(159, 23);
            this.ctlLevLabels.Name = "ctlLevLabels";
            this.ctlLevLabels.Size = new System.Drawing.Size(133, 25);
            this.ctlLevLabels.TabIndex = 0;
            // 
            // groupQuestionFormat
            // 
            this.groupQuestionFormat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupQuestionFormat.BackColor = System.Drawing.SystemColors.Control;
            this.groupQuestionFormat.Controls.Add(this.cboShowAltColors);
            this.groupQuestionFormat.Controls.Add(this.lblShowAltColors);
            this.groupQuestionFormat.Controls.Add(this.ctlCommonLevelTextColor);
            this.groupQuestionFormat.Controls.Add(this.ctlCommonLevelBgColor);
            this.groupQuestionFormat.Controls.Add(this.txtConceptBorder);
            this.groupQuestionFormat.Controls.Add(this.lblConceptBorder);
            this.groupQuestionFormat.Controls.Add(this.cboTaskAlign);
            this.groupQuestionFormat.Controls.Add(this.lblTaskAlign);
            this.groupQuestionFormat.Controls.Add(this.txtCellBorder);
            this.groupQuestionFormat.Controls.Add(this.lblCellBorder);
            this.groupQuestionFormat.Controls.Add(this.txtCellPadding);
            this.groupQuestionFormat.Controls.Add(this.lblCellPadding);
            this.groupQuestionFormat.Controls.Add(this.txtTaskWidth);
            this.groupQuestionFormat.Controls.Add(this.lblTaskWidth);
            this.groupQuestionFormat.Controls.Add(this.txtQuestionWidth);
            this.groupQuestionFormat.Controls.Add(this.lblQuestionWidth);
            this.groupQuestionFormat.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupQuestionFormat.Location = new System.Drawing.Point(0, 0);
            this.groupQuestionFormat.Name = "groupQuestionFormat";
            this.groupQuestionFormat.Size = new System.Drawing.Size(761, 183);
            this.groupQuestionFormat.StartColor = System.Drawing.SystemColors.Control;
            this.groupQuestionFormat.TabIndex = 0;
            this.groupQuestionFormat.TabStop = false;
            this.groupQuestionFormat.Text = "Question Format";
            this.groupQuestionFormat.SizeChanged += new System.EventHandler(this.groupQuestionFormat_SizeChanged);
            // 
            // cboShowAltColors
            // 
            this.cboShowAltColors.BackColor = System.Drawing.SystemColors.Window;
            this.cboShowAltColors.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboShowAltColors.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboShowAltColors.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboShowAltColors.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboShowAltColors.Location = new System.Drawing.Point(597, 25);
            this.cboShowAltColors.Name = "cboShowAltColors";
            this.cboShowAltColors.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboShowAltColors.Size = new System.Drawing.Size(108, 21);
            this.cboShowAltColors.TabIndex = 6;
            // 
            // lblShowAltColors
            // 
            this.lblShowAltColors.BackColor = System.Drawing.SystemColors.Control;
            this.lblShowAltColors.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblShowAltColors.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblShowAltColors.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblShowAltColors.Location = new System.Drawing.Point(362, 28);
            this.lblShowAltColors.Name = "lblShowAltColors";
            this.lblShowAltColors.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblShowAltColors.Size = new System.Drawing.Size(229, 18);
            this.lblShowAltColors.TabIndex = 12;
            this.lblShowAltColors.Text = "Show Alternating Colors";
            this.lblShowAltColors.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ctlCommonLevelTextColor
            // 
            this.ctlCommonLevelTextColor.AutoSize = true;
            this.ctlCommonLevelTextColor.Caption = "Common Level Text Color";
            this.ctlCommonLevelTextColor.Color = "";
            this.ctlCommonLevelTextColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlCommonLevelTextColor.Location = new System.Drawing.Point(375, 86);
            this.ctlCommonLevelTextColor.Name = "ctlCommonLevelTextColor";
            this.ctlCommonLevelTextColor.Size = new System.Drawing.Size(279, 29);
            this.ctlCommonLevelTextColor.TabIndex = 8;
            // 
            // ctlCommonLevelBgColor
            // 
            this.ctlCommonLevelBgColor.AutoSize = true;
            this.ctlCommonLevelBgColor.Caption = "Common Level Background Color";
            this.ctlCommonLevelBgColor.Color = "";
            this.ctlCommonLevelBgColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlCommonLevelBgColor.Location = new System.Drawing.Point(362, 54);
            this.ctlCommonLevelBgColor.Name = "ctlCommonLevelBgColor";
            this.ctlCommonLevelBgColor.Size = new System.Drawing.Size(292, 29);
            this.ctlCommonLevelBgColor.TabIndex = 7;
            // 
            // txtConceptBorder
            // 
            this.txtConceptBorder.Location = new System.Drawing.Point(248, 159);
            this.txtConceptBorder.MaxLength = 4;
            this.txtConceptBorder.Name = "txtConceptBorder";
            this.txtConceptBorder.Size = new System.Drawing.Size(33, 20);
            this.txtConceptBorder.TabIndex = 5;
            this.txtConceptBorder.Text = "0";
            // 
            // lblConceptBorder
            // 
            this.lblConceptBorder.BackColor = System.Drawing.SystemColors.Control;
            this.lblConceptBorder.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblConceptBorder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConceptBorder.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblConceptBorder.Location = new System.Drawing.Point(25, 160);
            this.lblConceptBorder.Name = "lblConceptBorder";
            this.lblConceptBorder.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblConceptBorder.Size = new System.Drawing.Size(219, 17);
            this.lblConceptBorder.TabIndex = 10;
            this.lblConceptBorder.Text = "Concept Border (pixels)";
            this.lblConceptBorder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboTaskAlign
            // 
            this.cboTaskAlign.BackColor = System.Drawing.SystemColors.Window;
            this.cboTaskAlign.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboTaskAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTaskAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboTaskAlign.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboTaskAlign.Location = new System.Drawing.Point(248, 80);
            this.cboTaskAlign.Name = "cboTaskAlign";
            this.cboTaskAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboTaskAlign.Size = new System.Drawing.Size(108, 21);
            this.cboTaskAlign.TabIndex = 2;
            // 
            // lblTaskAlign
            // 
            this.lblTaskAlign.BackColor = System.Drawing.SystemColors.Control;
            this.lblTaskAlign.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTaskAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTaskAlign.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTaskAlign.Location = new System.Drawing.Point(28, 80);
            this.lblTaskAlign.Name = "lblTaskAlign";
            this.lblTaskAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTaskAlign.Size = new System.Drawing.Size(216, 18);
            this.lblTaskAlign.TabIndex = 4;
            this.lblTaskAlign.Text = "Task Alignment";
            this.lblTaskAlign.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCellBorder
            // 
            this.txtCellBorder.Location = new System.Drawing.Point(248, 133);
            this.txtCellBorder.MaxLength = 4;
            this.txtCellBorder.Name = "txtCellBorder";
            this.txtCellBorder.Size = new System.Drawing.Size(33, 20);
            this.txtCellBorder.TabIndex = 4;
            this.txtCellBorder.Text = "0";
            // 
            // lblCellBorder
            // 
            this.lblCellBorder.BackColor = System.Drawing.SystemColors.Control;
            this.lblCellBorder.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCellBorder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCellBorder.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCellBorder.Location = new System.Drawing.Point(25, 134);
            this.lblCellBorder.Name = "lblCellBorder";
            this.lblCellBorder.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCellBorder.Size = new System.Drawing.Size(219, 17);
            this.lblCellBorder.TabIndex = 8;
            this.lblCellBorder.Text = "Level Border (pixels)";
            this.lblCellBorder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCellPadding
            // 
            this.txtCellPadding.Location = new System.Drawing.Point(248, 107);
            this.txtCellPadding.MaxLength = 4;
            this.txtCellPadding.Name = "txtCellPadding";
            this.txtCellPadding.Size = new System.Drawing.Size(33, 20);
            this.txtCellPadding.TabIndex = 3;
            this.txtCellPadding.Text = "0";
            // 
            // lblCellPadding
            // 
            this.lblCellPadding.BackColor = System.Drawing.SystemColors.Control;
            this.lblCellPadding.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCellPadding.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCellPadding.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCellPadding.Location = new System.Drawing.Point(15, 108);
            this.lblCellPadding.Name = "lblCellPadding";
            this.lblCellPadding.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCellPadding.Size = new System.Drawing.Size(229, 17);
            this.lblCellPadding.TabIndex = 6;
            this.lblCellPadding.Text = "Cell Padding (pixels)";
            this.lblCellPadding.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTaskWidth
            // 
            this.txtTaskWidth.Location = new System.Drawing.Point(248, 54);
            this.txtTaskWidth.MaxLength = 4;
            this.txtTaskWidth.Name = "txtTaskWidth";
            this.txtTaskWidth.Size = new System.Drawing.Size(33, 20);
            this.txtTaskWidth.TabIndex = 1;
            this.txtTaskWidth.Text = "0";
            // 
            // lblTaskWidth
            // 
            this.lblTaskWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblTaskWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTaskWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTaskWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTaskWidth.Location = new System.Drawing.Point(25, 50);
            this.lblTaskWidth.Name = "lblTaskWidth";
            this.lblTaskWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTaskWidth.Size = new System.Drawing.Size(219, 26);
            this.lblTaskWidth.TabIndex = 2;
            this.lblTaskWidth.Text = "Task Width (pixels)";
            this.lblTaskWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtQuestionWidth
            // 
            this.txtQuestionWidth.Location = new System.Drawing.Point(248, 28);
            this.txtQuestionWidth.MaxLength = 4;
            this.txtQuestionWidth.Name = "txtQuestionWidth";
            this.txtQuestionWidth.Size = new System.Drawing.Size(33, 20);
            this.txtQuestionWidth.TabIndex = 0;
            this.txtQuestionWidth.Text = "0";
            // 
            // lblQuestionWidth
            // 
            this.lblQuestionWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblQuestionWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblQuestionWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblQuestionWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblQuestionWidth.Location = new System.Drawing.Point(22, 28);
            this.lblQuestionWidth.Name = "lblQuestionWidth";
            this.lblQuestionWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblQuestionWidth.Size = new System.Drawing.Size(222, 18);
            this.lblQuestionWidth.TabIndex = 0;
            this.lblQuestionWidth.Text = "Question Width (pixels)";
            this.lblQuestionWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // AcbcTournamentSettings
            // 
            this.AutoScroll = true;
            this.Controls.Add(this.groupQuestionFormat);
            this.Controls.Add(this.groupAttributeLabelsDisplay);
            this.Controls.Add(this.groupLevelDisplay);
            this.Name = "AcbcTournamentSettings";
            this.Size = new System.Drawing.Size(761, 384);
            this.groupAttributeLabelsDisplay.ResumeLayout(false);
            this.groupAttributeLabelsDisplay.PerformLayout();
            this.groupLevelDisplay.ResumeLayout(false);
            this.groupQuestionFormat.ResumeLayout(false);
            this.groupQuestionFormat.PerformLayout();
            this.ResumeLayout(false);

        }

        internal BRASATEC.Forms.Controls.GroupPanel groupAttributeLabelsDisplay;
        internal FormatEditorSmall ctlAttLabels;
        internal BRASATEC.ZaldeVia.Components.NumericTextBox ctlAttColWidth;
        internal System.Windows.Forms.Label lblAttColWidth;
        internal System.Windows.Forms.ComboBox cboShowAttributeColumn;
        internal System.Windows.Forms.Label lblShowAttributeColumn;
        internal BRASATEC.Forms.Controls.GroupPanel groupLevelDisplay;
        internal FormatEditorSmall ctlLevLabels;
        internal BRASATEC.Forms.Controls.GroupPanel groupQuestionFormat;
        internal System.Windows.Forms.ComboBox cboShowAltColors;
        internal System.Windows.Forms.Label lblShowAltColors;
        internal ColorPicker ctlCommonLevelTextColor;
        internal ColorPicker ctlCommonLevelBgColor;
        internal BRASATEC.ZaldeVia.Components.NumericTextBox txtConceptBorder;
        internal System.Windows.Forms.Label lblConceptBorder;
        internal System.Windows.Forms.ComboBox cboTaskAlign;
        internal System.Windows.Forms.Label lblTaskAlign;
        internal BRASATEC.ZaldeVia.Components.NumericTextBox txtCellBorder;
        internal System.Windows.Forms.Label lblCellBorder;
        internal BRASATEC.ZaldeVia.Components.NumericTextBox txtCellPadding;
        internal System.Windows.Forms.Label lblCellPadding;
        internal BRASATEC.ZaldeVia.Components.NumericTextBox txtTaskWidth;
        internal System.Windows.Forms.Label lblTaskWidth;
        internal BRASATEC.ZaldeVia.Components.NumericTextBox txtQuestionWidth;
        internal System.Windows.Forms.Label lblQuestionWidth;
        #endregion
    }
}
