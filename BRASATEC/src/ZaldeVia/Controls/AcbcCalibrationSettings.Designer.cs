namespace BRASATEC.ZaldeVia.Controls
{
    partial class AcbcCalibrationSettings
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
            this.groupAttributeLabelsDisplay = new BRASATEC.Forms.Controls.GroupPanel();
            this.ctlAttLabels = new FormatEditorSmall();
            this.ctlAttColWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblAttColWidth = new System.Windows.Forms.Label();
            this.cboShowAttributeColumn = new System.Windows.Forms.ComboBox();
            this.lblShowAttributeColumn = new System.Windows.Forms.Label();
            this.groupLevelDisplay = new BRASATEC.Forms.Controls.GroupPanel();
            this.ctlLevLabels = new FormatEditorSmall();
            this.groupQuestionFormat = new BRASATEC.Forms.Controls.GroupPanel();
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
            this.groupConceptText = new BRASATEC.Forms.Controls.GroupPanel();
            this.lblBestConceptText = new System.Windows.Forms.Label();
            this.ctlBestConceptText = new ScriptTextBox();
            this.ctlByoConceptText = new ScriptTextBox();
            this.lblByoConceptText = new System.Windows.Forms.Label();
            this.groupScaleSettings = new BRASATEC.Forms.Controls.GroupPanel();
            this.ctlComboDefaultText = new ScriptTextBox();
            this.lblComboDefaultText = new System.Windows.Forms.Label();
            this.ctlScaleTextFormatting = new FormatEditorSmall();
            this.cboScaleDisplayDirection = new System.Windows.Forms.ComboBox();
            this.lblScaleDisplayDirection = new System.Windows.Forms.Label();
            this.cboScaleType = new System.Windows.Forms.ComboBox();
            this.lblScaleType = new System.Windows.Forms.Label();
            this.cmdScale = new System.Windows.Forms.Button();
            this.groupAttributeLabelsDisplay.SuspendLayout();
            this.groupLevelDisplay.SuspendLayout();
            this.groupQuestionFormat.SuspendLayout();
            this.groupConceptText.SuspendLayout();
            this.groupScaleSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupAttributeLabelsDisplay
            // 
            this.groupAttributeLabelsDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupAttributeLabelsDisplay.BackColor = System.Drawing.SystemColors.Control;
            this.groupAttributeLabelsDisplay.Controls.Add(this.ctlAttLabels);
            this.groupAttributeLabelsDisplay.Controls.Add(this.ctlAttColWidth);
            this.groupAttributeLabelsDisplay.Controls.Add(this.lblAttColWidth);
            this.groupAttributeLabelsDisplay.Controls.Add(this.cboShowAttributeColumn);
            this.groupAttributeLabelsDisplay.Controls.Add(this.lblShowAttributeColumn);
            this.groupAttributeLabelsDisplay.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupAttributeLabelsDisplay.Location = new System.Drawing.Point(0, 211);
            this.groupAttributeLabelsDisplay.Name = "groupAttributeLabelsDisplay";
            this.groupAttributeLabelsDisplay.Size = new System.Drawing.Size(761, 110);
            this.groupAttributeLabelsDisplay.StartColor = System.Drawing.SystemColors.Control;
            this.groupAttributeLabelsDisplay.TabIndex = 2;
            this.groupAttributeLabelsDisplay.TabStop = false;
            this.groupAttributeLabelsDisplay.Text = "Attribute Labels Display";
            this.groupAttributeLabelsDisplay.SizeChanged += new System.EventHandler(this.groupAttributeLabelsDisplay_SizeChanged);
            // 
            // ctlAttLabels
            // 
            this.ctlAttLabels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlAttLabels.FormattedText = null;
            this.ctlAttLabels.Label = "Format";
            this.ctlAttLabels.Location = new System.Drawing.Point(155, 76);
            this.ctlAttLabels.Name = "ctlAttLabels";
            this.ctlAttLabels.Size = new System.Drawing.Size(133, 25);
            this.ctlAttLabels.TabIndex = 2;
            // 
            // ctlAttColWidth
            // 
            this.ctlAttColWidth.Location = new System.Drawing.Point(244, 50);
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
            this.lblAttColWidth.Location = new System.Drawing.Point(3, 46);
            this.lblAttColWidth.Name = "lblAttColWidth";
            this.lblAttColWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblAttColWidth.Size = new System.Drawing.Size(239, 27);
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
            this.cboShowAttributeColumn.Location = new System.Drawing.Point(244, 23);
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
            this.lblShowAttributeColumn.Location = new System.Drawing.Point(24, 19);
            this.lblShowAttributeColumn.Name = "lblShowAttributeColumn";
            this.lblShowAttributeColumn.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblShowAttributeColumn.Size = new System.Drawing.Size(218, 27);
            this.lblShowAttributeColumn.TabIndex = 0;
            this.lblShowAttributeColumn.Text = "Show Attribute Labels";
            this.lblShowAttributeColumn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupLevelDisplay
            // 
            this.groupLevelDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupLevelDisplay.BackColor = System.Drawing.SystemColors.Control;
            this.groupLevelDisplay.Controls.Add(this.ctlLevLabels);
            this.groupLevelDisplay.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupLevelDisplay.Location = new System.Drawing.Point(0, 327);
            this.groupLevelDisplay.Name = "groupLevelDisplay";
            this.groupLevelDisplay.Size = new System.Drawing.Size(761, 57);
            this.groupLevelDisplay.StartColor = System.Drawing.SystemColors.Control;
            this.groupLevelDisplay.TabIndex = 3;
            this.groupLevelDisplay.TabStop = false;
            this.groupLevelDisplay.Text = "Level Display";
            this.groupLevelDisplay.SizeChanged += new System.EventHandler(this.groupLevelDisplay_SizeChanged);
            // 
            // ctlLevLabels
            // 
            this.ctlLevLabels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlLevLabels.FormattedText = null;
            this.ctlLevLabels.Label = "Format";
            this.ctlLevLabels.Location = new System.Drawing.Point(155, 23);
            this.ctlLevLabels.Name = "ctlLevLabels";
            this.ctlLevLabels.Size = new System.Drawing.Size(133, 25);
            this.ctlLevLabels.TabIndex = 0;
            // 
            // groupQuestionFormat
            // 
            this.groupQuestionFormat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupQuestionFormat.BackColor = System.Drawing.SystemColors.Control;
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
            this.groupQuestionFormat.Size = new System.Drawing.Size(761, 108);
            this.groupQuestionFormat.StartColor = System.Drawing.SystemColors.Control;
            this.groupQuestionFormat.TabIndex = 0;
            this.groupQuestionFormat.TabStop = false;
            this.groupQuestionFormat.Text = "Question Format";
            this.groupQuestionFormat.SizeChanged += new System.EventHandler(this.groupQuestionFormat_SizeChanged);
            // 
            // txtConceptBorder
            // 
            this.txtConceptBorder.Location = new System.Drawing.Point(548, 78);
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
            this.lblConceptBorder.Location = new System.Drawing.Point(394, 74);
            this.lblConceptBorder.Name = "lblConceptBorder";
            this.lblConceptBorder.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblConceptBorder.Size = new System.Drawing.Size(150, 27);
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
            this.cboTaskAlign.Location = new System.Drawing.Point(244, 77);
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
            this.lblTaskAlign.Location = new System.Drawing.Point(92, 72);
            this.lblTaskAlign.Name = "lblTaskAlign";
            this.lblTaskAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTaskAlign.Size = new System.Drawing.Size(150, 28);
            this.lblTaskAlign.TabIndex = 4;
            this.lblTaskAlign.Text = "Task Alignment";
            this.lblTaskAlign.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCellBorder
            // 
            this.txtCellBorder.Location = new System.Drawing.Point(548, 52);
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
            this.lblCellBorder.Location = new System.Drawing.Point(394, 53);
            this.lblCellBorder.Name = "lblCellBorder";
            this.lblCellBorder.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCellBorder.Size = new System.Drawing.Size(150, 17);
            this.lblCellBorder.TabIndex = 8;
            this.lblCellBorder.Text = "Level Border (pixels)";
            this.lblCellBorder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCellPadding
            // 
            this.txtCellPadding.Location = new System.Drawing.Point(548, 26);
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
            this.lblCellPadding.Location = new System.Drawing.Point(394, 22);
            this.lblCellPadding.Name = "lblCellPadding";
            this.lblCellPadding.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCellPadding.Size = new System.Drawing.Size(150, 26);
            this.lblCellPadding.TabIndex = 6;
            this.lblCellPadding.Text = "Cell Padding (pixels)";
            this.lblCellPadding.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTaskWidth
            // 
            this.txtTaskWidth.Location = new System.Drawing.Point(244, 51);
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
            this.lblTaskWidth.Location = new System.Drawing.Point(92, 51);
            this.lblTaskWidth.Name = "lblTaskWidth";
            this.lblTaskWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTaskWidth.Size = new System.Drawing.Size(150, 21);
            this.lblTaskWidth.TabIndex = 2;
            this.lblTaskWidth.Text = "Task Width (pixels)";
            this.lblTaskWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtQuestionWidth
            // 
            this.txtQuestionWidth.Location = new System.Drawing.Point(244, 25);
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
            this.lblQuestionWidth.Location = new System.Drawing.Point(92, 22);
            this.lblQuestionWidth.Name = "lblQuestionWidth";
            this.lblQuestionWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblQuestionWidth.Size = new System.Drawing.Size(150, 26);
            this.lblQuestionWidth.TabIndex = 0;
            this.lblQuestionWidth.Text = "Question Width (pixels)";
            this.lblQuestionWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupConceptText
            // 
            this.groupConceptText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupConceptText.BackColor = System.Drawing.SystemColors.Control;
            this.groupConceptText.Controls.Add(this.lblBestConceptText);
            this.groupConceptText.Controls.Add(this.ctlBestConceptText);
            this.groupConceptText.Controls.Add(this.ctlByoConceptText);
            this.groupConceptText.Controls.Add(this.lblByoConceptText);
            this.groupConceptText.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupConceptText.Location = new System.Drawing.Point(0, 114);
            this.groupConceptText.Name = "groupConceptText";
            this.groupConceptText.Size = new System.Drawing.Size(761, 91);
            this.groupConceptText.StartColor = System.Drawing.SystemColors.Control;
            this.groupConceptText.TabIndex = 1;
            this.groupConceptText.TabStop = false;
            this.groupConceptText.Text = "Concept Text";
            this.groupConceptText.SizeChanged += new System.EventHandler(this.groupConceptText_SizeChanged);
            // 
            // lblBestConceptText
            // 
            this.lblBestConceptText.BackColor = System.Drawing.SystemColors.Control;
            this.lblBestConceptText.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblBestConceptText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBestConceptText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblBestConceptText.Location = new System.Drawing.Point(107, 61);
            this.lblBestConceptText.Name = "lblBestConceptText";
            this.lblBestConceptText.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblBestConceptText.Size = new System.Drawing.Size(131, 17);
            this.lblBestConceptText.TabIndex = 2;
            this.lblBestConceptText.Text = "Best Concept Text";
            this.lblBestConceptText.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ctlBestConceptText
            // 
            this.ctlBestConceptText.AllowDecimal = false;
            this.ctlBestConceptText.AllowEmpty = false;
            this.ctlBestConceptText.AllowNegative = true;
            this.ctlBestConceptText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlBestConceptText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlBestConceptText.HtmlToolbar = true;
            this.ctlBestConceptText.Location = new System.Drawing.Point(244, 54);
            this.ctlBestConceptText.Name = "ctlBestConceptText";
            this.ctlBestConceptText.Numeric = false;
            this.ctlBestConceptText.Size = new System.Drawing.Size(432, 25);
            this.ctlBestConceptText.TabIndex = 1;
            // 
            // ctlByoConceptText
            // 
            this.ctlByoConceptText.AllowDecimal = false;
            this.ctlByoConceptText.AllowEmpty = false;
            this.ctlByoConceptText.AllowNegative = true;
            this.ctlByoConceptText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlByoConceptText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlByoConceptText.HtmlToolbar = true;
            this.ctlByoConceptText.Location = new System.Drawing.Point(244, 23);
            this.ctlByoConceptText.Name = "ctlByoConceptText";
            this.ctlByoConceptText.Numeric = false;
            this.ctlByoConceptText.Size = new System.Drawing.Size(432, 25);
            this.ctlByoConceptText.TabIndex = 0;
            // 
            // lblByoConceptText
            // 
            this.lblByoConceptText.BackColor = System.Drawing.SystemColors.Control;
            this.lblByoConceptText.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblByoConceptText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblByoConceptText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblByoConceptText.Location = new System.Drawing.Point(107, 30);
            this.lblByoConceptText.Name = "lblByoConceptText";
            this.lblByoConceptText.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblByoConceptText.Size = new System.Drawing.Size(131, 17);
            this.lblByoConceptText.TabIndex = 0;
            this.lblByoConceptText.Text = "BYO Concept Text";
            this.lblByoConceptText.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // groupScaleSettings
            // 
            this.groupScaleSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupScaleSettings.BackColor = System.Drawing.SystemColors.Control;
            this.groupScaleSettings.Controls.Add(this.ctlComboDefaultText);
            this.groupScaleSettings.Controls.Add(this.lblComboDefaultText);
            this.groupScaleSettings.Controls.Add(this.ctlScaleTextFormatting);
            this.groupScaleSettings.Controls.Add(this.cboScaleDisplayDirection);
            this.groupScaleSettings.Controls.Add(this.lblScaleDisplayDirection);
            this.groupScaleSettings.Controls.Add(this.cboScaleType);
            this.groupScaleSettings.Controls.Add(this.lblScaleType);
            this.groupScaleSettings.Controls.Add(this.cmdScale);
            this.groupScaleSettings.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupScaleSettings.Location = new System.Drawing.Point(0, 390);
            this.groupScaleSettings.Name = "groupScaleSettings";
            this.groupScaleSettings.Size = new System.Drawing.Size(761, 142);
            this.groupScaleSettings.StartColor = System.Drawing.SystemColors.Control;
            this.groupScaleSettings.TabIndex = 4;
            this.groupScaleSettings.TabStop = false;
            this.groupScaleSettings.Text = "Scale Settings";
            // 
            // ctlComboDefaultText
            // 
            this.ctlComboDefaultText.AllowDecimal = false;
            this.ctlComboDefaultText.AllowEmpty = false;
            this.ctlComboDefaultText.AllowNegative = true;
            this.ctlComboDefaultText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlComboDefaultText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlComboDefaultText.HtmlToolbar = false;
            this.ctlComboDefaultText.Location = new System.Drawing.Point(173, 107);
            this.ctlComboDefaultText.Name = "ctlComboDefaultText";
            this.ctlComboDefaultText.Numeric = false;
            this.ctlComboDefaultText.Size = new System.Drawing.Size(506, 25);
            this.ctlComboDefaultText.TabIndex = 3;
            // 
            // lblComboDefaultText
            // 
            this.lblComboDefaultText.BackColor = System.Drawing.SystemColors.Control;
            this.lblComboDefaultText.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblComboDefaultText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblComboDefaultText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComboDefaultText.Location = new System.Drawing.Point(40, 107);
            this.lblComboDefaultText.Name = "lblComboDefaultText";
            this.lblComboDefaultText.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblComboDefaultText.Size = new System.Drawing.Size(131, 29);
            this.lblComboDefaultText.TabIndex = 5;
            this.lblComboDefaultText.Text = "Default Text";
            this.lblComboDefaultText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlScaleTextFormatting
            // 
            this.ctlScaleTextFormatting.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlScaleTextFormatting.FormattedText = null;
            this.ctlScaleTextFormatting.Label = "Format";
            this.ctlScaleTextFormatting.Location = new System.Drawing.Point(84, 107);
            this.ctlScaleTextFormatting.Name = "ctlScaleTextFormatting";
            this.ctlScaleTextFormatting.Size = new System.Drawing.Size(133, 25);
            this.ctlScaleTextFormatting.TabIndex = 6;
            // 
            // cboScaleDisplayDirection
            // 
            this.cboScaleDisplayDirection.BackColor = System.Drawing.SystemColors.Window;
            this.cboScaleDisplayDirection.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboScaleDisplayDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboScaleDisplayDirection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboScaleDisplayDirection.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboScaleDisplayDirection.Location = new System.Drawing.Point(173, 53);
            this.cboScaleDisplayDirection.Name = "cboScaleDisplayDirection";
            this.cboScaleDisplayDirection.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboScaleDisplayDirection.Size = new System.Drawing.Size(189, 21);
            this.cboScaleDisplayDirection.TabIndex = 1;
            // 
            // lblScaleDisplayDirection
            // 
            this.lblScaleDisplayDirection.BackColor = System.Drawing.SystemColors.Control;
            this.lblScaleDisplayDirection.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblScaleDisplayDirection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblScaleDisplayDirection.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblScaleDisplayDirection.Location = new System.Drawing.Point(40, 50);
            this.lblScaleDisplayDirection.Name = "lblScaleDisplayDirection";
            this.lblScaleDisplayDirection.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblScaleDisplayDirection.Size = new System.Drawing.Size(131, 24);
            this.lblScaleDisplayDirection.TabIndex = 1;
            this.lblScaleDisplayDirection.Text = "Display Direction";
            this.lblScaleDisplayDirection.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboScaleType
            // 
            this.cboScaleType.BackColor = System.Drawing.SystemColors.Window;
            this.cboScaleType.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboScaleType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboScaleType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboScaleType.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboScaleType.Location = new System.Drawing.Point(173, 80);
            this.cboScaleType.Name = "cboScaleType";
            this.cboScaleType.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboScaleType.Size = new System.Drawing.Size(108, 21);
            this.cboScaleType.TabIndex = 2;
            this.cboScaleType.SelectedIndexChanged += new System.EventHandler(this.cboScaleType_SelectedIndexChanged);
            // 
            // lblScaleType
            // 
            this.lblScaleType.BackColor = System.Drawing.SystemColors.Control;
            this.lblScaleType.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblScaleType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblScaleType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblScaleType.Location = new System.Drawing.Point(40, 79);
            this.lblScaleType.Name = "lblScaleType";
            this.lblScaleType.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblScaleType.Size = new System.Drawing.Size(131, 21);
            this.lblScaleType.TabIndex = 3;
            this.lblScaleType.Text = "Input Type";
            this.lblScaleType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmdScale
            // 
            this.cmdScale.Location = new System.Drawing.Point(173, 24);
            this.cmdScale.Name = "cmdScale";
            this.cmdScale.Size = new System.Drawing.Size(75, 23);
            this.cmdScale.TabIndex = 0;
            this.cmdScale.Text = "Scale...";
            this.cmdScale.UseVisualStyleBackColor = true;
            this.cmdScale.Click += new System.EventHandler(this.cmdScale_Click);
            // 
            // AcbcCalibrationSettings
            // 
            this.AutoScroll = true;
            this.Controls.Add(this.groupQuestionFormat);
            this.Controls.Add(this.groupConceptText);
            this.Controls.Add(this.groupAttributeLabelsDisplay);
            this.Controls.Add(this.groupLevelDisplay);
            this.Controls.Add(this.groupScaleSettings);
            this.Name = "AcbcCalibrationSettings";
            this.Size = new System.Drawing.Size(761, 539);
            this.groupAttributeLabelsDisplay.ResumeLayout(false);
            this.groupAttributeLabelsDisplay.PerformLayout();
            this.groupLevelDisplay.ResumeLayout(false);
            this.groupQuestionFormat.ResumeLayout(false);
            this.groupQuestionFormat.PerformLayout();
            this.groupConceptText.ResumeLayout(false);
            this.groupScaleSettings.ResumeLayout(false);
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
        internal BRASATEC.Forms.Controls.GroupPanel groupConceptText;
        internal System.Windows.Forms.Label lblBestConceptText;
        internal ScriptTextBox ctlBestConceptText;
        internal ScriptTextBox ctlByoConceptText;
        internal System.Windows.Forms.Label lblByoConceptText;
        internal BRASATEC.Forms.Controls.GroupPanel groupScaleSettings;
        internal System.Windows.Forms.ComboBox cboScaleType;
        internal System.Windows.Forms.Label lblScaleType;
        private System.Windows.Forms.Button cmdScale;
        internal System.Windows.Forms.ComboBox cboScaleDisplayDirection;
        internal System.Windows.Forms.Label lblScaleDisplayDirection;
        internal FormatEditorSmall ctlScaleTextFormatting;
        internal System.Windows.Forms.Label lblComboDefaultText;
        internal ScriptTextBox ctlComboDefaultText;
    }
}
