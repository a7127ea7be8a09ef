/*
 * A WinForms settings panel that stacks three group panels vertically: question format inputs
 * (widths, borders, alignment, acceptance and rejection label text), attribute label display, and
 * level display. InitializeComponent creates every child, sets fixed positions and hooks
 * SizeChanged on the first two groups. Those handlers chain, so a height change in an upper group
 * moves each group below it down or up.
 */
#region

using BRASATEC.Forms;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.Controls;

#endregion

namespace BRASATEC.ZaldeVia.Controls
{
    /// <summary>
    ///     Settings for Adaptive CBC Screener Settings.
    /// </summary>
    public class AcbcScreenerSettings : UserControl
    {
        private IContainer components;
        /// <summary>
        /// Top group of the stack; its SizeChanged handler repositions both groups below it.
        /// </summary>
        internal BRASATEC.Forms.Controls.GroupPanel groupQuestionFormat;
        /// <summary>
        /// MaxLength 4 limits these numeric boxes to four characters, such as 9999; ctlAttColWidth
        /// allows only three.
        /// </summary>
        internal BRASATEC.ZaldeVia.Components.NumericTextBox txtConceptBorder;
        internal Label lblConceptBorder;
        internal ComboBox cboTaskAlign;
        internal Label lblTaskAlign;
        internal BRASATEC.ZaldeVia.Components.NumericTextBox txtCellBorder;
        internal Label lblCellBorder;
        internal BRASATEC.ZaldeVia.Components.NumericTextBox txtTaskWidth;
        internal Label lblTaskWidth;
        internal BRASATEC.ZaldeVia.Components.NumericTextBox txtQuestionWidth;
        internal Label lblQuestionWidth;
        internal ScriptTextBox ctlRejectionLabel;
        internal Label lblRejectionLabel;
        internal ScriptTextBox ctlAcceptanceLabel;
        internal Label lblAcceptanceLabel;
        internal BRASATEC.Forms.Controls.GroupPanel groupAttributeLabelsDisplay;
        internal FormatEditorSmall ctlAttLabels;
        internal BRASATEC.ZaldeVia.Components.NumericTextBox ctlAttColWidth;
        internal Label lblAttColWidth;
        internal ComboBox cboShowAttributeColumn;
        internal Label lblShowAttributeColumn;
        /// <summary>
        /// Last group in the stack, so it has no SizeChanged handler of its own.
        /// </summary>
        internal BRASATEC.Forms.Controls.GroupPanel groupLevelDisplay;
        internal FormatEditorSmall ctlLevLabels;

        /// <summary>
        ///     Initializes a new AcbcScreenerSettings.
        /// </summary>
        public AcbcScreenerSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Restacks the groups below whenever the question format group changes size.
        /// </summary>
        private void groupQuestionFormat_SizeChanged(object sender, EventArgs e)
        {
            // The three groups stack from top to bottom, each starting one bottom margin below the
            // group above it. This keeps the later groups from overlapping when the question group
            // grows or shrinks.
            groupAttributeLabelsDisplay.Top = groupQuestionFormat.Bottom + groupQuestionFormat.Margin.Bottom;
            // Moving the attribute group also moves its bottom edge, so the level group has to
            // follow. Setting Top alone does not raise SizeChanged, so this call is what keeps the
            // third group in place.
            groupAttributeLabelsDisplay_SizeChanged(sender, e);
        }

        /// <summary>
        /// Runs when the attribute group itself resizes, and is also called from the question
        /// group's handler.
        /// </summary>
        private void groupAttributeLabelsDisplay_SizeChanged(object sender, EventArgs e)
        {
            // With Top 226 and height 110 the attribute group's bottom is 336, so the level group
            // moves to 336 plus that group's bottom margin.
            groupLevelDisplay.Top = groupAttributeLabelsDisplay.Bottom + groupAttributeLabelsDisplay.Margin.Bottom;
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is never assigned in InitializeComponent, so it can stay
            // null here. The check guards against that.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each SizeChanged handler is attached after its group's Size is set, so the fixed
        /// Locations 0, 226 and 342 hold until a group first resizes; the Right anchor means width
        /// changes from the parent also fire the handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupQuestionFormat = new BRASATEC.Forms.Controls.GroupPanel();
            this.ctlRejectionLabel = new ScriptTextBox();
            this.lblRejectionLabel = new Label();
            this.ctlAcceptanceLabel = new ScriptTextBox();
            this.lblAcceptanceLabel = new Label();
            this.txtConceptBorder = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblConceptBorder = new Label();
            this.cboTaskAlign = new ComboBox();
            this.lblTaskAlign = new Label();
            this.txtCellBorder = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblCellBorder = new Label();
            this.txtTaskWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblTaskWidth = new Label();
            this.txtQuestionWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblQuestionWidth = new Label();
            this.groupAttributeLabelsDisplay = new BRASATEC.Forms.Controls.GroupPanel();
            this.ctlAttLabels = new FormatEditorSmall();
            this.ctlAttColWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblAttColWidth = new Label();
            this.cboShowAttributeColumn = new ComboBox();
            this.lblShowAttributeColumn = new Label();
            this.groupLevelDisplay = new BRASATEC.Forms.Controls.GroupPanel();
            this.ctlLevLabels = new FormatEditorSmall();
            this.groupQuestionFormat.SuspendLayout();
            this.groupAttributeLabelsDisplay.SuspendLayout();
            this.groupLevelDisplay.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupQuestionFormat
            // 
            this.groupQuestionFormat.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupQuestionFormat.BackColor = SystemColors.Control;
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
            this.groupQuestionFormat.EndColor = SystemColors.ControlLightLight;
            this.groupQuestionFormat.Location = new Point(0, 0);
            this.groupQuestionFormat.Name = "groupQuestionFormat";
            this.groupQuestionFormat.Size = new Size(761, 220);
            this.groupQuestionFormat.StartColor = SystemColors.Control;
            this.groupQuestionFormat.TabIndex = 0;
            this.groupQuestionFormat.TabStop = false;
            this.groupQuestionFormat.Text = "Question Format";
            this.groupQuestionFormat.SizeChanged += new EventHandler(this.groupQuestionFormat_SizeChanged);
            // 
            // ctlRejectionLabel
            // 
            this.ctlRejectionLabel.AllowDecimal = false;
            this.ctlRejectionLabel.AllowEmpty = false;
            this.ctlRejectionLabel.AllowNegative = true;
            this.ctlRejectionLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ctlRejectionLabel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ctlRejectionLabel.HtmlToolbar = true;
            this.ctlRejectionLabel.Location = new Point(248, 185);
            this.ctlRejectionLabel.Name = "ctlRejectionLabel";
            this.ctlRejectionLabel.Numeric = false;
            this.ctlRejectionLabel.Size = new Size(452, 25);
            this.ctlRejectionLabel.TabIndex = 6;
            // 
            // lblRejectionLabel
            // 
            this.lblRejectionLabel.BackColor = SystemColors.Control;
            this.lblRejectionLabel.Cursor = Cursors.Default;
            this.lblRejectionLabel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblRejectionLabel.ForeColor = SystemColors.ControlText;
            this.lblRejectionLabel.Location = new Point(3, 185);
            this.lblRejectionLabel.Name = "lblRejectionLabel";
            this.lblRejectionLabel.RightToLeft = RightToLeft.No;
            this.lblRejectionLabel.Size = new Size(244, 29);
            this.lblRejectionLabel.TabIndex = 12;
            this.lblRejectionLabel.Text = "Concept Rejection Label";
            this.lblRejectionLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // ctlAcceptanceLabel
            // 
            this.ctlAcceptanceLabel.AllowDecimal = false;
            this.ctlAcceptanceLabel.AllowEmpty = false;
            this.ctlAcceptanceLabel.AllowNegative = true;
            this.ctlAcceptanceLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ctlAcceptanceLabel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ctlAcceptanceLabel.HtmlToolbar = true;
            this.ctlAcceptanceLabel.Location = new Point(248, 154);
            this.ctlAcceptanceLabel.Name = "ctlAcceptanceLabel";
            this.ctlAcceptanceLabel.Numeric = false;
            this.ctlAcceptanceLabel.Size = new Size(452, 25);
            this.ctlAcceptanceLabel.TabIndex = 5;
            // 
            // lblAcceptanceLabel
            // 
            this.lblAcceptanceLabel.BackColor = SystemColors.Control;
            this.lblAcceptanceLabel.Cursor = Cursors.Default;
            this.lblAcceptanceLabel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblAcceptanceLabel.ForeColor = SystemColors.ControlText;
            this.lblAcceptanceLabel.Location = new Point(6, 152);
            this.lblAcceptanceLabel.Name = "lblAcceptanceLabel";
            this.lblAcceptanceLabel.RightToLeft = RightToLeft.No;
            this.lblAcceptanceLabel.Size = new Size(241, 31);
            this.lblAcceptanceLabel.TabIndex = 10;
            this.lblAcceptanceLabel.Text = "Concept Acceptance Label";
            this.lblAcceptanceLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtConceptBorder
            // 
            this.txtConceptBorder.Location = new Point(248, 128);
            this.txtConceptBorder.MaxLength = 4;
            this.txtConceptBorder.Name = "txtConceptBorder";
            this.txtConceptBorder.Size = new Size(33, 20);
            this.txtConceptBorder.TabIndex = 4;
            this.txtConceptBorder.Text = "0";
            // 
            // lblConceptBorder
            // 
            this.lblConceptBorder.BackColor = SystemColors.Control;
            this.lblConceptBorder.Cursor = Cursors.Default;
            this.lblConceptBorder.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblConceptBorder.ForeColor = SystemColors.ControlText;
            this.lblConceptBorder.Location = new Point(6, 123);
            this.lblConceptBorder.Name = "lblConceptBorder";
            this.lblConceptBorder.RightToLeft = RightToLeft.No;
            this.lblConceptBorder.Size = new Size(241, 29);
            this.lblConceptBorder.TabIndex = 8;
            this.lblConceptBorder.Text = "Concept Border (pixels)";
            this.lblConceptBorder.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cboTaskAlign
            // 
            this.cboTaskAlign.BackColor = SystemColors.Window;
            this.cboTaskAlign.Cursor = Cursors.Default;
            this.cboTaskAlign.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboTaskAlign.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cboTaskAlign.ForeColor = SystemColors.WindowText;
            this.cboTaskAlign.Location = new Point(248, 75);
            this.cboTaskAlign.Name = "cboTaskAlign";
            this.cboTaskAlign.RightToLeft = RightToLeft.No;
            this.cboTaskAlign.Size = new Size(178, 21);
            this.cboTaskAlign.TabIndex = 2;
            // 
            // lblTaskAlign
            // 
            this.lblTaskAlign.BackColor = SystemColors.Control;
            this.lblTaskAlign.Cursor = Cursors.Default;
            this.lblTaskAlign.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblTaskAlign.ForeColor = SystemColors.ControlText;
            this.lblTaskAlign.Location = new Point(12, 71);
            this.lblTaskAlign.Name = "lblTaskAlign";
            this.lblTaskAlign.RightToLeft = RightToLeft.No;
            this.lblTaskAlign.Size = new Size(234, 27);
            this.lblTaskAlign.TabIndex = 4;
            this.lblTaskAlign.Text = "Task Alignment";
            this.lblTaskAlign.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtCellBorder
            // 
            this.txtCellBorder.Location = new Point(248, 102);
            this.txtCellBorder.MaxLength = 4;
            this.txtCellBorder.Name = "txtCellBorder";
            this.txtCellBorder.Size = new Size(33, 20);
            this.txtCellBorder.TabIndex = 3;
            this.txtCellBorder.Text = "0";
            // 
            // lblCellBorder
            // 
            this.lblCellBorder.BackColor = SystemColors.Control;
            this.lblCellBorder.Cursor = Cursors.Default;
            this.lblCellBorder.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblCellBorder.ForeColor = SystemColors.ControlText;
            this.lblCellBorder.Location = new Point(9, 98);
            this.lblCellBorder.Name = "lblCellBorder";
            this.lblCellBorder.RightToLeft = RightToLeft.No;
            this.lblCellBorder.Size = new Size(238, 26);
            this.lblCellBorder.TabIndex = 6;
            this.lblCellBorder.Text = "Level Border (pixels)";
            this.lblCellBorder.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtTaskWidth
            // 
            this.txtTaskWidth.Location = new Point(248, 49);
            this.txtTaskWidth.MaxLength = 4;
            this.txtTaskWidth.Name = "txtTaskWidth";
            this.txtTaskWidth.Size = new Size(33, 20);
            this.txtTaskWidth.TabIndex = 1;
            this.txtTaskWidth.Text = "0";
            // 
            // lblTaskWidth
            // 
            this.lblTaskWidth.BackColor = SystemColors.Control;
            this.lblTaskWidth.Cursor = Cursors.Default;
            this.lblTaskWidth.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblTaskWidth.ForeColor = SystemColors.ControlText;
            this.lblTaskWidth.Location = new Point(9, 45);
            this.lblTaskWidth.Name = "lblTaskWidth";
            this.lblTaskWidth.RightToLeft = RightToLeft.No;
            this.lblTaskWidth.Size = new Size(238, 26);
            this.lblTaskWidth.TabIndex = 2;
            this.lblTaskWidth.Text = "Task Width (pixels)";
            this.lblTaskWidth.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtQuestionWidth
            // 
            this.txtQuestionWidth.Location = new Point(248, 23);
            this.txtQuestionWidth.MaxLength = 4;
            this.txtQuestionWidth.Name = "txtQuestionWidth";
            this.txtQuestionWidth.Size = new Size(33, 20);
            this.txtQuestionWidth.TabIndex = 0;
            this.txtQuestionWidth.Text = "0";
            // 
            // lblQuestionWidth
            // 
            this.lblQuestionWidth.BackColor = SystemColors.Control;
            this.lblQuestionWidth.Cursor = Cursors.Default;
            this.lblQuestionWidth.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblQuestionWidth.ForeColor = SystemColors.ControlText;
            this.lblQuestionWidth.Location = new Point(12, 19);
            this.lblQuestionWidth.Name = "lblQuestionWidth";
            this.lblQuestionWidth.RightToLeft = RightToLeft.No;
            this.lblQuestionWidth.Size = new Size(235, 26);
            this.lblQuestionWidth.TabIndex = 0;
            this.lblQuestionWidth.Text = "Question Width (pixels)";
            this.lblQuestionWidth.TextAlign = ContentAlignment.MiddleRight;
            // 
            // groupAttributeLabelsDisplay
            // 
            this.groupAttributeLabelsDisplay.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupAttributeLabelsDisplay.BackColor = SystemColors.Control;
            this.groupAttributeLabelsDisplay.Controls.Add(this.ctlAttLabels);
            this.groupAttributeLabelsDisplay.Controls.Add(this.ctlAttColWidth);
            this.groupAttributeLabelsDisplay.Controls.Add(this.lblAttColWidth);
            this.groupAttributeLabelsDisplay.Controls.Add(this.cboShowAttributeColumn);
            this.groupAttributeLabelsDisplay.Controls.Add(this.lblShowAttributeColumn);
            this.groupAttributeLabelsDisplay.EndColor = SystemColors.ControlLightLight;
            this.groupAttributeLabelsDisplay.Location = new Point(0, 226);
            this.groupAttributeLabelsDisplay.Name = "groupAttributeLabelsDisplay";
            this.groupAttributeLabelsDisplay.Size = new Size(761, 110);
            this.groupAttributeLabelsDisplay.StartColor = SystemColors.Control;
            this.groupAttributeLabelsDisplay.TabIndex = 1;
            this.groupAttributeLabelsDisplay.TabStop = false;
            this.groupAttributeLabelsDisplay.Text = "Attribute Labels Display";
            this.groupAttributeLabelsDisplay.SizeChanged += new EventHandler(this.groupAttributeLabelsDisplay_SizeChanged);
            // 
            // ctlAttLabels
            // 
            this.ctlAttLabels.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ctlAttLabels.FormattedText = null;
            this.ctlAttLabels.Label = "Format";
            this.ctlAttLabels.Location = new Point(159, 76);
            this.ctlAttLabels.Name = "ctlAttLabels";
            this.ctlAttLabels.Size = new Size(133, 25);
            this.ctlAttLabels.TabIndex = 2;
            // 
            // ctlAttColWidth
            // 
            this.ctlAttColWidth.Location = new Point(248, 50);
            this.ctlAttColWidth.MaxLength = 3;
            this.ctlAttColWidth.Name = "ctlAttColWidth";
            this.ctlAttColWidth.Size = new Size(33, 20);
            this.ctlAttColWidth.TabIndex = 1;
            this.ctlAttColWidth.Text = "0";
            // 
            // lblAttColWidth
            // 
            this.lblAttColWidth.BackColor = SystemColors.Control;
            this.lblAttColWidth.Cursor = Cursors.Default;
            this.lblAttColWidth.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblAttColWidth.ForeColor = SystemColors.ControlText;
            this.lblAttColWidth.Location = new Point(3, 45);
            this.lblAttColWidth.Name = "lblAttColWidth";
            this.lblAttColWidth.RightToLeft = RightToLeft.No;
            this.lblAttColWidth.Size = new Size(244, 29);
            this.lblAttColWidth.TabIndex = 2;
            this.lblAttColWidth.Text = "Attribute Labels Column Width (%)";
            this.lblAttColWidth.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cboShowAttributeColumn
            // 
            this.cboShowAttributeColumn.BackColor = SystemColors.Window;
            this.cboShowAttributeColumn.Cursor = Cursors.Default;
            this.cboShowAttributeColumn.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboShowAttributeColumn.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cboShowAttributeColumn.ForeColor = SystemColors.WindowText;
            this.cboShowAttributeColumn.Location = new Point(248, 23);
            this.cboShowAttributeColumn.Name = "cboShowAttributeColumn";
            this.cboShowAttributeColumn.RightToLeft = RightToLeft.No;
            this.cboShowAttributeColumn.Size = new Size(178, 21);
            this.cboShowAttributeColumn.TabIndex = 0;
            // 
            // lblShowAttributeColumn
            // 
            this.lblShowAttributeColumn.BackColor = SystemColors.Control;
            this.lblShowAttributeColumn.Cursor = Cursors.Default;
            this.lblShowAttributeColumn.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblShowAttributeColumn.ForeColor = SystemColors.ControlText;
            this.lblShowAttributeColumn.Location = new Point(6, 19);
            this.lblShowAttributeColumn.Name = "lblShowAttributeColumn";
            this.lblShowAttributeColumn.RightToLeft = RightToLeft.No;
            this.lblShowAttributeColumn.Size = new Size(240, 27);
            this.lblShowAttributeColumn.TabIndex = 0;
            this.lblShowAttributeColumn.Text = "Show Attribute Labels";
            this.lblShowAttributeColumn.TextAlign = ContentAlignment.MiddleRight;
            // 
            // groupLevelDisplay
            // 
            this.groupLevelDisplay.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupLevelDisplay.BackColor = SystemColors.Control;
            this.groupLevelDisplay.Controls.Add(this.ctlLevLabels);
            this.groupLevelDisplay.EndColor = SystemColors.ControlLightLight;
            this.groupLevelDisplay.Location = new Point(0, 342);
            this.groupLevelDisplay.Name = "groupLevelDisplay";
            this.groupLevelDisplay.Size = new Size(761, 61);
            this.groupLevelDisplay.StartColor = SystemColors.Control;
            this.groupLevelDisplay.TabIndex = 2;
            this.groupLevelDisplay.TabStop = false;
            this.groupLevelDisplay.Text = "Level Display";
            // 
            // ctlLevLabels
            // 
            this.ctlLevLabels.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ctlLevLabels.FormattedText = null;
            this.ctlLevLabels.Label = "Format";
            this.ctlLevLabels.Location = new Point(159, 23);
            this.ctlLevLabels.Name = "ctlLevLabels";
            this.ctlLevLabels.Size = new Size(133, 25);
            this.ctlLevLabels.TabIndex = 0;
            // 
            // AcbcScreenerSettings
            // 
            this.Controls.Add(this.groupQuestionFormat);
            this.Controls.Add(this.groupAttributeLabelsDisplay);
            this.Controls.Add(this.groupLevelDisplay);
            this.Name = "AcbcScreenerSettings";
            this.Size = new Size(761, 418);
            this.groupQuestionFormat.ResumeLayout(false);
            this.groupQuestionFormat.PerformLayout();
            this.groupAttributeLabelsDisplay.ResumeLayout(false);
            this.groupAttributeLabelsDisplay.PerformLayout();
            this.groupLevelDisplay.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
