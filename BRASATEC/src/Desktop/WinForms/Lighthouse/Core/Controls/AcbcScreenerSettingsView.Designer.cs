#pragma warning disable 108

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    public partial class AcbcScreenerSettingsView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupQuestionFormat = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this.ctlRejectionLabel = new ScriptTextBox();
            this.lblRejectionLabel = new System.Windows.Forms.Label();
            this.ctlAcceptanceLabel = new ScriptTextBox();
            this.lblAcceptanceLabel = new System.Windows.Forms.Label();
            this.txtConceptBorder = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this.lblConceptBorder = new System.Windows.Forms.Label();
            this.cboTaskAlign = new System.Windows.Forms.ComboBox();
            this.lblTaskAlign = new System.Windows.Forms.Label();
            this.txtCellBorder = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this.lblCellBorder = new System.Windows.Forms.Label();
            this.txtTaskWidth = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this.lblTaskWidth = new System.Windows.Forms.Label();
            this.txtQuestionWidth = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this.lblQuestionWidth = new System.Windows.Forms.Label();
            this.groupAttributeLabelsDisplay = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this.ctlAttLabels = new MiniFormattedTextEditorControl();
            this.ctlAttColWidth = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this.lblAttColWidth = new System.Windows.Forms.Label();
            this.cboShowAttributeColumn = new System.Windows.Forms.ComboBox();
            this.lblShowAttributeColumn = new System.Windows.Forms.Label();
            this.groupLevelDisplay = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this.ctlLevLabels = new MiniFormattedTextEditorControl();
            this.groupQuestionFormat.SuspendLayout();
            this.groupAttributeLabelsDisplay.SuspendLayout();
            this.groupLevelDisplay.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupQuestionFormat
            // 
            this.groupQuestionFormat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupQuestionFormat.BackColor = System.Drawing.SystemColors.Control;
            this.groupQuestionFormat.Controls.Add(this.ctlRejectionLabel);
            this.groupQuestionFormat.Controls.Add(this.lblRejectionLabel);
            this.groupQuestionFormat.Controls.Add(this.ctlAcceptanceLabel);
            this.groupQuestionFormat.Controls.Add(this.lblAcceptanceLabel);
            this.groupQuestionFormat.Controls.Add(this.txtConceptBorder);
            this.groupQuestionFormat.Controls.Add(this.lblConceptBorder);
            this.groupQuestionFormat.Controls.Add(this.cboTaskAlign);
            this.groupQuestionFormat.Controls.Add(this.lblTaskAlign);
            this.groupQuestionFormat.Controls.Add(this.txtCellBorder);
            this.groupQuestionFormat.Controls.Add(this.lblCellBorder);
            this.groupQuestionFormat.Controls.Add(this.txtTaskWidth);
            this.groupQuestionFormat.Controls.Add(this.lblTaskWidth);
            this.groupQuestionFormat.Controls.Add(this.txtQuestionWidth);
            this.groupQuestionFormat.Controls.Add(this.lblQuestionWidth);
            this.groupQuestionFormat.Location = new System.Drawing.Point(0, 0);
            this.groupQuestionFormat.Name = "groupQuestionFormat";
            this.groupQuestionFormat.Size = new System.Drawing.Size(761, 220);
            this.groupQuestionFormat.TabIndex = 0;
            this.groupQuestionFormat.TabStop = false;
            this.groupQuestionFormat.Text = "Question Format";
            this.groupQuestionFormat.SizeChanged += new System.EventHandler(this.groupQuestionFormat_SizeChanged);
            // 
            // ctlRejectionLabel
            // 
            this.ctlRejectionLabel.AllowDecimal = false;
            this.ctlRejectionLabel.AllowEmpty = false;
            this.ctlRejectionLabel.AllowNegative = true;
            this.ctlRejectionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlRejectionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlRejectionLabel.HtmlToolbar = true;
            this.ctlRejectionLabel.Location = new System.Drawing.Point(248, 185);
            this.ctlRejectionLabel.Name = "ctlRejectionLabel";
            this.ctlRejectionLabel.Numeric = false;
            this.ctlRejectionLabel.Size = new System.Drawing.Size(452, 25);
            this.ctlRejectionLabel.TabIndex = 6;
            // 
            // lblRejectionLabel
            // 
            this.lblRejectionLabel.BackColor = System.Drawing.SystemColors.Control;
            this.lblRejectionLabel.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblRejectionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRejectionLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRejectionLabel.Location = new System.Drawing.Point(3, 185);
            this.lblRejectionLabel.Name = "lblRejectionLabel";
            this.lblRejectionLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblRejectionLabel.Size = new System.Drawing.Size(244, 29);
            this.lblRejectionLabel.TabIndex = 12;
            this.lblRejectionLabel.Text = "Concept Rejection Label";
            this.lblRejectionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlAcceptanceLabel
            // 
            this.ctlAcceptanceLabel.AllowDecimal = false;
            this.ctlAcceptanceLabel.AllowEmpty = false;
            this.ctlAcceptanceLabel.AllowNegative = true;
            this.ctlAcceptanceLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlAcceptanceLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlAcceptanceLabel.HtmlToolbar = true;
            this.ctlAcceptanceLabel.Location = new System.Drawing.Point(248, 154);
            this.ctlAcceptanceLabel.Name = "ctlAcceptanceLabel";
            this.ctlAcceptanceLabel.Numeric = false;
            this.ctlAcceptanceLabel.Size = new System.Drawing.Size(452, 25);
            this.ctlAcceptanceLabel.TabIndex = 5;
            // 
            // lblAcceptanceLabel
            // 
            this.lblAcceptanceLabel.BackColor = System.Drawing.SystemColors.Control;
            this.lblAcceptanceLabel.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblAcceptanceLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcceptanceLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAcceptanceLabel.Location = new System.Drawing.Point(6, 152);
            this.lblAcceptanceLabel.Name = "lblAcceptanceLabel";
            this.lblAcceptanceLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblAcceptanceLabel.Size = new System.Drawing.Size(241, 31);
            this.lblAcceptanceLabel.TabIndex = 10;
            this.lblAcceptanceLabel.Text = "Concept Acceptance Label";
            this.lblAcceptanceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtConceptBorder
            // 
            this.txtConceptBorder.Location = new System.Drawing.Point(248, 128);
            this.txtConceptBorder.MaxLength = 4;
            this.txtConceptBorder.Name = "txtConceptBorder";
            this.txtConceptBorder.Size = new System.Drawing.Size(33, 20);
            this.txtConceptBorder.TabIndex = 4;
            this.txtConceptBorder.Text = "0";
            // 
            // lblConceptBorder
            // 
            this.lblConceptBorder.BackColor = System.Drawing.SystemColors.Control;
            this.lblConceptBorder.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblConceptBorder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConceptBorder.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblConceptBorder.Location = new System.Drawing.Point(6, 123);
            this.lblConceptBorder.Name = "lblConceptBorder";
            this.lblConceptBorder.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblConceptBorder.Size = new System.Drawing.Size(241, 29);
            this.lblConceptBorder.TabIndex = 8;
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
            this.cboTaskAlign.Location = new System.Drawing.Point(248, 75);
            this.cboTaskAlign.Name = "cboTaskAlign";
            this.cboTaskAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboTaskAlign.Size = new System.Drawing.Size(178, 21);
            this.cboTaskAlign.TabIndex = 2;
            // 
            // lblTaskAlign
            // 
            this.lblTaskAlign.BackColor = System.Drawing.SystemColors.Control;
            this.lblTaskAlign.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTaskAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTaskAlign.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTaskAlign.Location = new System.Drawing.Point(12, 71);
            this.lblTaskAlign.Name = "lblTaskAlign";
            this.lblTaskAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTaskAlign.Size = new System.Drawing.Size(234, 27);
            this.lblTaskAlign.TabIndex = 4;
            this.lblTaskAlign.Text = "Task Alignment";
            this.lblTaskAlign.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCellBorder
            // 
            this.txtCellBorder.Location = new System.Drawing.Point(248, 102);
            this.txtCellBorder.MaxLength = 4;
            this.txtCellBorder.Name = "txtCellBorder";
            this.txtCellBorder.Size = new System.Drawing.Size(33, 20);
            this.txtCellBorder.TabIndex = 3;
            this.txtCellBorder.Text = "0";
            // 
            // lblCellBorder
            // 
            this.lblCellBorder.BackColor = System.Drawing.SystemColors.Control;
            this.lblCellBorder.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCellBorder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCellBorder.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCellBorder.Location = new System.Drawing.Point(9, 98);
            this.lblCellBorder.Name = "lblCellBorder";
            this.lblCellBorder.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCellBorder.Size = new System.Drawing.Size(238, 26);
            this.lblCellBorder.TabIndex = 6;
            this.lblCellBorder.Text = "Level Border (pixels)";
            this.lblCellBorder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTaskWidth
            // 
            this.txtTaskWidth.Location = new System.Drawing.Point(248, 49);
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
            this.lblTaskWidth.Location = new System.Drawing.Point(9, 45);
            this.lblTaskWidth.Name = "lblTaskWidth";
            this.lblTaskWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTaskWidth.Size = new System.Drawing.Size(238, 26);
            this.lblTaskWidth.TabIndex = 2;
            this.lblTaskWidth.Text = "Task Width (pixels)";
            this.lblTaskWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtQuestionWidth
            // 
            this.txtQuestionWidth.Location = new System.Drawing.Point(248, 23);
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
            this.lblQuestionWidth.Location = new System.Drawing.Point(12, 19);
            this.lblQuestionWidth.Name = "lblQuestionWidth";
            this.lblQuestionWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblQuestionWidth.Size = new System.Drawing.Size(235, 26);
            this.lblQuestionWidth.TabIndex = 0;
            this.lblQuestionWidth.Text = "Question Width (pixels)";
            this.lblQuestionWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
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
            this.groupAttributeLabelsDisplay.Location = new System.Drawing.Point(0, 226);
            this.groupAttributeLabelsDisplay.Name = "groupAttributeLabelsDisplay";
            this.groupAttributeLabelsDisplay.Size = new System.Drawing.Size(761, 110);
            this.groupAttributeLabelsDisplay.TabIndex = 1;
            this.groupAttributeLabelsDisplay.TabStop = false;
            this.groupAttributeLabelsDisplay.Text = "Attribute Labels Display";
            this.groupAttributeLabelsDisplay.SizeChanged += new System.EventHandler(this.groupAttributeLabelsDisplay_SizeChanged);
            // 
            // ctlAttLabels
            // 
            this.ctlAttLabels.Label = "Format";
            this.ctlAttLabels.Location = new System.Drawing.Point(159, 76);
            this.ctlAttLabels.Name = "ctlAttLabels";
            this.ctlAttLabels.Size = new System.Drawing.Size(133, 25);
            this.ctlAttLabels.TabIndex = 2;
            this.ctlAttLabels.UseSmallImage = true;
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
            this.lblAttColWidth.Location = new System.Drawing.Point(3, 45);
            this.lblAttColWidth.Name = "lblAttColWidth";
            this.lblAttColWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblAttColWidth.Size = new System.Drawing.Size(244, 29);
            this.lblAttColWidth.TabIndex = 2;
            this.lblAttColWidth.Text = "Attribute Labels Column Width (%)";
            this.lblAttColWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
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
            this.cboShowAttributeColumn.Size = new System.Drawing.Size(178, 21);
            this.cboShowAttributeColumn.TabIndex = 0;
            // 
            // lblShowAttributeColumn
            // 
            this.lblShowAttributeColumn.BackColor = System.Drawing.SystemColors.Control;
            this.lblShowAttributeColumn.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblShowAttributeColumn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblShowAttributeColumn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblShowAttributeColumn.Location = new System.Drawing.Point(6, 19);
            this.lblShowAttributeColumn.Name = "lblShowAttributeColumn";
            this.lblShowAttributeColumn.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblShowAttributeColumn.Size = new System.Drawing.Size(240, 27);
            this.lblShowAttributeColumn.TabIndex = 0;
            this.lblShowAttributeColumn.Text = "Show Attribute Labels";
            this.lblShowAttributeColumn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupLevelDisplay
            // 
            this.groupLevelDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupLevelDisplay.BackColor = System.Drawing.SystemColors.Control;
            this.groupLevelDisplay.Controls.Add(this.ctlLevLabels);
            this.groupLevelDisplay.Location = new System.Drawing.Point(0, 342);
            this.groupLevelDisplay.Name = "groupLevelDisplay";
            this.groupLevelDisplay.Size = new System.Drawing.Size(761, 61);
            this.groupLevelDisplay.TabIndex = 2;
            this.groupLevelDisplay.TabStop = false;
            this.groupLevelDisplay.Text = "Level Display";
            // 
            // ctlLevLabels
            // 
            this.ctlLevLabels.Label = "Format";
            this.ctlLevLabels.Location = new System.Drawing.Point(159, 23);
            this.ctlLevLabels.Name = "ctlLevLabels";
            this.ctlLevLabels.Size = new System.Drawing.Size(133, 25);
            this.ctlLevLabels.TabIndex = 0;
            this.ctlLevLabels.UseSmallImage = true;
            // 
            // AcbcScreenerSettingsView
            // 
            this.Controls.Add(this.groupQuestionFormat);
            this.Controls.Add(this.groupAttributeLabelsDisplay);
            this.Controls.Add(this.groupLevelDisplay);
            this.Name = "AcbcScreenerSettings";
            this.Size = new System.Drawing.Size(761, 418);
            this.groupQuestionFormat.ResumeLayout(false);
            this.groupQuestionFormat.PerformLayout();
            this.groupAttributeLabelsDisplay.ResumeLayout(false);
            this.groupAttributeLabelsDisplay.PerformLayout();
            this.groupLevelDisplay.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        internal BRASATEC.Desktop.WinForms.Core.GroupPanel groupQuestionFormat;
        internal BRASATEC.Desktop.WinForms.Core.NumericTextBox txtConceptBorder;
        internal System.Windows.Forms.Label lblConceptBorder;
        internal System.Windows.Forms.ComboBox cboTaskAlign;
        internal System.Windows.Forms.Label lblTaskAlign;
        internal BRASATEC.Desktop.WinForms.Core.NumericTextBox txtCellBorder;
        internal System.Windows.Forms.Label lblCellBorder;
        internal BRASATEC.Desktop.WinForms.Core.NumericTextBox txtTaskWidth;
        internal System.Windows.Forms.Label lblTaskWidth;
        internal BRASATEC.Desktop.WinForms.Core.NumericTextBox txtQuestionWidth;
        internal System.Windows.Forms.Label lblQuestionWidth;
        internal ScriptTextBox ctlRejectionLabel;
        internal System.Windows.Forms.Label lblRejectionLabel;
        internal ScriptTextBox ctlAcceptanceLabel;
        internal System.Windows.Forms.Label lblAcceptanceLabel;
        internal BRASATEC.Desktop.WinForms.Core.GroupPanel groupAttributeLabelsDisplay;
        internal MiniFormattedTextEditorControl ctlAttLabels;
        internal BRASATEC.Desktop.WinForms.Core.NumericTextBox ctlAttColWidth;
        internal System.Windows.Forms.Label lblAttColWidth;
        internal System.Windows.Forms.ComboBox cboShowAttributeColumn;
        internal System.Windows.Forms.Label lblShowAttributeColumn;
        internal BRASATEC.Desktop.WinForms.Core.GroupPanel groupLevelDisplay;
        internal MiniFormattedTextEditorControl ctlLevLabels;
    }
}
