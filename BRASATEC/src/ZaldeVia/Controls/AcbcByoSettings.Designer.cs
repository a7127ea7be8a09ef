namespace BRASATEC.ZaldeVia.Controls
{
    public class AcbcByoSettings : System.Windows.Forms.UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        internal BRASATEC.Forms.Controls.GroupPanel groupRightPanel;
        internal BRASATEC.ZaldeVia.Components.NumericTextBox ctlRightPanelWidth;
        internal System.Windows.Forms.Label lblRightPanelWidth;
        internal System.Windows.Forms.ComboBox cboRightPanelVerticalPosition;
        internal System.Windows.Forms.Label lblRightPanelVerticalPosition;
        internal System.Windows.Forms.ComboBox cboRightPanelHorizontalPosition;
        internal System.Windows.Forms.Label lblRightPanelHorizontalPosition;
        internal BRASATEC.Forms.Controls.GroupPanel groupLeftPanel;
        internal BRASATEC.ZaldeVia.Components.NumericTextBox ctlLeftPanelWidth;
        internal System.Windows.Forms.Label lblLeftPanelWidth;
        internal System.Windows.Forms.ComboBox cboLeftPanelVerticalPosition;
        internal System.Windows.Forms.Label lblLeftPanelVerticalPosition;
        internal System.Windows.Forms.ComboBox cboLeftPanelHorizontalPosition;
        internal System.Windows.Forms.Label lblLeftPanelHorizontalPosition;
        internal BRASATEC.Forms.Controls.GroupPanel groupTopPanel;
        internal System.Windows.Forms.ComboBox cboTopPanelHorizontalPosition;
        internal System.Windows.Forms.Label lblTopPanelHorizontalPosition;
        internal BRASATEC.Forms.Controls.GroupPanel groupBottomPanel;
        internal System.Windows.Forms.ComboBox cboBottomPanelHorizontalPosition;
        internal System.Windows.Forms.Label lblBottomPanelHorizontalPosition;
        internal BRASATEC.Forms.Controls.GroupPanel groupQuestionFormat;
        internal System.Windows.Forms.ComboBox cboLayout;
        internal System.Windows.Forms.Label lblLayout;
        internal System.Windows.Forms.ComboBox cboTaskAlign;
        internal System.Windows.Forms.Label lblTaskAlign;
        internal BRASATEC.ZaldeVia.Components.NumericTextBox txtConceptBorder;
        internal System.Windows.Forms.Label lblConceptBorder;
        internal BRASATEC.ZaldeVia.Components.NumericTextBox txtCellBorder;
        internal System.Windows.Forms.Label lblCellBorder;
        internal BRASATEC.ZaldeVia.Components.NumericTextBox txtCellPadding;
        internal System.Windows.Forms.Label lblCellPadding;
        internal BRASATEC.ZaldeVia.Components.NumericTextBox txtTaskWidth;
        internal System.Windows.Forms.Label lblTaskWidth;
        internal BRASATEC.ZaldeVia.Components.NumericTextBox txtQuestionWidth;
        internal System.Windows.Forms.Label lblQuestionWidth;
        internal ColorPicker ctlHeaderRowBackColor;
        internal ColorPicker ctlProhibErrorColor;
        internal BRASATEC.Forms.Controls.GroupPanel groupAttributeLabelsDisplay;
        internal System.Windows.Forms.Label lblShowAttributeColumn;
        internal System.Windows.Forms.ComboBox cboShowAttributeColumn;
        internal System.Windows.Forms.Label lblAttColLabelAlign;
        internal System.Windows.Forms.ComboBox cboAttColLabelAlign;
        internal BRASATEC.ZaldeVia.Components.NumericTextBox ctlAttColWidth;
        internal System.Windows.Forms.Label lblAttColWidth;
        internal ScriptTextBox ctlRightPanelText;
        internal System.Windows.Forms.Label label6;
        internal ScriptTextBox ctlLeftPanelText;
        internal System.Windows.Forms.Label label5;
        internal ScriptTextBox ctlTopPanelText;
        internal System.Windows.Forms.Label lblTopPanel;
        internal ScriptTextBox ctlBottomPanelText;
        internal System.Windows.Forms.Label label4;
        internal ScriptTextBox ctlAttColLabel;
        internal System.Windows.Forms.Label lblAttColLabel;
        internal BRASATEC.Forms.Controls.GroupPanel groupLevelDisplay;
        internal System.Windows.Forms.Label lblLevColLabelAlign;
        internal ScriptTextBox ctlLevColLabel;
        internal System.Windows.Forms.Label lblLevColLabel;
        internal System.Windows.Forms.ComboBox cboLevColLabelAlign;
        internal ScriptTextBox ctlLevDefaultText;
        internal System.Windows.Forms.Label lblLevDefaultText;
        internal FormatEditorSmall ctlAttLabels;
        internal FormatEditorSmall ctlLevLabels;
        internal BRASATEC.Forms.Controls.GroupPanel groupPriceDisplay;
        internal ScriptTextBox ctlTotalLabel;
        internal System.Windows.Forms.Label lblTotalLabel;
        internal ScriptTextBox ctlNeutralPrice;
        internal System.Windows.Forms.Label lblNeutralPrice;
        internal ScriptTextBox ctlNegativePrice;
        internal System.Windows.Forms.Label lblNegativePrice;
        internal ScriptTextBox ctlPositivePrice;
        internal System.Windows.Forms.Label lblPositivePrice;
        internal ScriptTextBox ctlPriceColLabel;
        internal System.Windows.Forms.Label lblPriceColLabel;
        internal System.Windows.Forms.ComboBox cboPriceColLabelAlign;
        internal System.Windows.Forms.Label lblPriceColLabelAlign;
        internal ColorPicker ctlPriceAdjustmentWarningColor;
        internal ColorPicker ctlTotalRowBackColor;
        internal ScriptTextBox ctlPriceBoxWidth;
        internal System.Windows.Forms.Label lblPriceBoxWidth;

        public AcbcByoSettings()
        {
            InitializeComponent();
        }

        private void groupQuestionFormat_SizeChanged(object sender, System.EventArgs e)
        {
            this.groupAttributeLabelsDisplay.Top = this.groupQuestionFormat.Bottom + this.groupQuestionFormat.Margin.Bottom;
            this.groupAttributeLabelsDisplay_SizeChanged(sender, e);
        }

        private void groupAttributeLabelsDisplay_SizeChanged(object sender, System.EventArgs e)
        {
            this.groupLevelDisplay.Top = this.groupAttributeLabelsDisplay.Bottom + this.groupAttributeLabelsDisplay.Margin.Bottom;
            this.groupLevelDisplay_SizeChanged(sender, e);
        }

        private void groupLevelDisplay_SizeChanged(object sender, System.EventArgs e)
        {
            this.groupPriceDisplay.Top = this.groupLevelDisplay.Bottom + this.groupLevelDisplay.Margin.Bottom;
            this.groupPriceDisplay_SizeChanged(sender, e);
        }

        private void groupPriceDisplay_SizeChanged(object sender, System.EventArgs e)
        {
            this.groupTopPanel.Top = this.groupPriceDisplay.Bottom + this.groupPriceDisplay.Margin.Bottom;
            this.groupTopPanel_SizeChanged(sender, e);
        }

        private void groupTopPanel_SizeChanged(object sender, System.EventArgs e)
        {
            this.groupBottomPanel.Top = this.groupTopPanel.Bottom + this.groupTopPanel.Margin.Bottom;
            this.groupBottomPanel_SizeChanged(sender, e);
        }

        private void groupBottomPanel_SizeChanged(object sender, System.EventArgs e)
        {
            this.groupLeftPanel.Top = this.groupBottomPanel.Bottom + this.groupBottomPanel.Margin.Bottom;
            this.groupLeftPanel_SizeChanged(sender, e);
        }

        private void groupLeftPanel_SizeChanged(object sender, System.EventArgs e)
        {
            this.groupRightPanel.Top = this.groupLeftPanel.Bottom + this.groupLeftPanel.Margin.Bottom;
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupRightPanel = new BRASATEC.Forms.Controls.GroupPanel();
            this.ctlRightPanelText = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.ctlRightPanelWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblRightPanelWidth = new System.Windows.Forms.Label();
            this.cboRightPanelVerticalPosition = new System.Windows.Forms.ComboBox();
            this.lblRightPanelVerticalPosition = new System.Windows.Forms.Label();
            this.cboRightPanelHorizontalPosition = new System.Windows.Forms.ComboBox();
            this.lblRightPanelHorizontalPosition = new System.Windows.Forms.Label();
            this.groupLeftPanel = new BRASATEC.Forms.Controls.GroupPanel();
            this.ctlLeftPanelText = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.ctlLeftPanelWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblLeftPanelWidth = new System.Windows.Forms.Label();
            this.cboLeftPanelVerticalPosition = new System.Windows.Forms.ComboBox();
            this.lblLeftPanelVerticalPosition = new System.Windows.Forms.Label();
            this.cboLeftPanelHorizontalPosition = new System.Windows.Forms.ComboBox();
            this.lblLeftPanelHorizontalPosition = new System.Windows.Forms.Label();
            this.groupTopPanel = new BRASATEC.Forms.Controls.GroupPanel();
            this.ctlTopPanelText = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.lblTopPanel = new System.Windows.Forms.Label();
            this.cboTopPanelHorizontalPosition = new System.Windows.Forms.ComboBox();
            this.lblTopPanelHorizontalPosition = new System.Windows.Forms.Label();
            this.groupBottomPanel = new BRASATEC.Forms.Controls.GroupPanel();
            this.ctlBottomPanelText = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cboBottomPanelHorizontalPosition = new System.Windows.Forms.ComboBox();
            this.lblBottomPanelHorizontalPosition = new System.Windows.Forms.Label();
            this.groupQuestionFormat = new BRASATEC.Forms.Controls.GroupPanel();
            this.ctlProhibErrorColor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPicker();
            this.ctlHeaderRowBackColor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPicker();
            this.txtConceptBorder = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblConceptBorder = new System.Windows.Forms.Label();
            this.cboTaskAlign = new System.Windows.Forms.ComboBox();
            this.lblTaskAlign = new System.Windows.Forms.Label();
            this.cboLayout = new System.Windows.Forms.ComboBox();
            this.lblLayout = new System.Windows.Forms.Label();
            this.txtCellBorder = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblCellBorder = new System.Windows.Forms.Label();
            this.txtCellPadding = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblCellPadding = new System.Windows.Forms.Label();
            this.txtTaskWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblTaskWidth = new System.Windows.Forms.Label();
            this.txtQuestionWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblQuestionWidth = new System.Windows.Forms.Label();
            this.groupAttributeLabelsDisplay = new BRASATEC.Forms.Controls.GroupPanel();
            this.ctlAttLabels = new BRASATEC.ZaldeVia.Controls.FormatEditorSmall();
            this.ctlAttColLabel = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.lblAttColLabel = new System.Windows.Forms.Label();
            this.ctlAttColWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblAttColWidth = new System.Windows.Forms.Label();
            this.cboShowAttributeColumn = new System.Windows.Forms.ComboBox();
            this.lblShowAttributeColumn = new System.Windows.Forms.Label();
            this.cboAttColLabelAlign = new System.Windows.Forms.ComboBox();
            this.lblAttColLabelAlign = new System.Windows.Forms.Label();
            this.groupLevelDisplay = new BRASATEC.Forms.Controls.GroupPanel();
            this.ctlLevLabels = new BRASATEC.ZaldeVia.Controls.FormatEditorSmall();
            this.ctlLevDefaultText = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.lblLevDefaultText = new System.Windows.Forms.Label();
            this.ctlLevColLabel = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.lblLevColLabel = new System.Windows.Forms.Label();
            this.cboLevColLabelAlign = new System.Windows.Forms.ComboBox();
            this.lblLevColLabelAlign = new System.Windows.Forms.Label();
            this.groupPriceDisplay = new BRASATEC.Forms.Controls.GroupPanel();
            this.ctlPriceBoxWidth = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.ctlPriceAdjustmentWarningColor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPicker();
            this.ctlTotalRowBackColor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPicker();
            this.lblPriceBoxWidth = new System.Windows.Forms.Label();
            this.ctlTotalLabel = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.lblTotalLabel = new System.Windows.Forms.Label();
            this.ctlNeutralPrice = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.lblNeutralPrice = new System.Windows.Forms.Label();
            this.ctlNegativePrice = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.lblNegativePrice = new System.Windows.Forms.Label();
            this.ctlPositivePrice = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.lblPositivePrice = new System.Windows.Forms.Label();
            this.ctlPriceColLabel = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.lblPriceColLabel = new System.Windows.Forms.Label();
            this.cboPriceColLabelAlign = new System.Windows.Forms.ComboBox();
            this.lblPriceColLabelAlign = new System.Windows.Forms.Label();
            this.groupRightPanel.SuspendLayout();
            this.groupLeftPanel.SuspendLayout();
            this.groupTopPanel.SuspendLayout();
            this.groupBottomPanel.SuspendLayout();
            this.groupQuestionFormat.SuspendLayout();
            this.groupAttributeLabelsDisplay.SuspendLayout();
            this.groupLevelDisplay.SuspendLayout();
            this.groupPriceDisplay.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupRightPanel
            // 
            this.groupRightPanel.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.groupRightPanel.BackColor = System.Drawing.SystemColors.Control;
            this.groupRightPanel.Controls.Add(this.ctlRightPanelText);
            this.groupRightPanel.Controls.Add(this.label6);
            this.groupRightPanel.Controls.Add(this.ctlRightPanelWidth);
            this.groupRightPanel.Controls.Add(this.lblRightPanelWidth);
            this.groupRightPanel.Controls.Add(this.cboRightPanelVerticalPosition);
            this.groupRightPanel.Controls.Add(this.lblRightPanelVerticalPosition);
            this.groupRightPanel.Controls.Add(this.cboRightPanelHorizontalPosition);
            this.groupRightPanel.Controls.Add(this.lblRightPanelHorizontalPosition);
            this.groupRightPanel.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupRightPanel.Location = new System.Drawing.Point(0, 1144);
            this.groupRightPanel.Name = "groupRightPanel";
            this.groupRightPanel.Size = new System.Drawing.Size(837, 138);
            this.groupRightPanel.StartColor = System.Drawing.SystemColors.Control;
            this.groupRightPanel.TabIndex = 7;
            this.groupRightPanel.TabStop = false;
            this.groupRightPanel.Text = "Right Panel";
            // 
            // ctlRightPanelText
            // 
            this.ctlRightPanelText.AllowDecimal = false;
            this.ctlRightPanelText.AllowEmpty = false;
            this.ctlRightPanelText.AllowNegative = true;
            this.ctlRightPanelText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlRightPanelText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlRightPanelText.HtmlToolbar = true;
            this.ctlRightPanelText.Location = new System.Drawing.Point(261, 23);
            this.ctlRightPanelText.Name = "ctlRightPanelText";
            this.ctlRightPanelText.Numeric = false;
            this.ctlRightPanelText.Size = new System.Drawing.Size(506, 25);
            this.ctlRightPanelText.TabIndex = 0;
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.SystemColors.Control;
            this.label6.Cursor = System.Windows.Forms.Cursors.Default;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label6.Location = new System.Drawing.Point(162, 29);
            this.label6.Name = "label6";
            this.label6.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.label6.Size = new System.Drawing.Size(97, 17);
            this.label6.TabIndex = 0;
            this.label6.Text = "Right Panel Text";
            this.label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ctlRightPanelWidth
            // 
            this.ctlRightPanelWidth.Location = new System.Drawing.Point(261, 108);
            this.ctlRightPanelWidth.MaxLength = 4;
            this.ctlRightPanelWidth.Name = "ctlRightPanelWidth";
            this.ctlRightPanelWidth.Size = new System.Drawing.Size(33, 20);
            this.ctlRightPanelWidth.TabIndex = 3;
            this.ctlRightPanelWidth.Text = "0";
            // 
            // lblRightPanelWidth
            // 
            this.lblRightPanelWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblRightPanelWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblRightPanelWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRightPanelWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRightPanelWidth.Location = new System.Drawing.Point(84, 104);
            this.lblRightPanelWidth.Name = "lblRightPanelWidth";
            this.lblRightPanelWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblRightPanelWidth.Size = new System.Drawing.Size(175, 27);
            this.lblRightPanelWidth.TabIndex = 6;
            this.lblRightPanelWidth.Text = "Width (pixels)";
            this.lblRightPanelWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboRightPanelVerticalPosition
            // 
            this.cboRightPanelVerticalPosition.BackColor = System.Drawing.SystemColors.Window;
            this.cboRightPanelVerticalPosition.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboRightPanelVerticalPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRightPanelVerticalPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboRightPanelVerticalPosition.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboRightPanelVerticalPosition.Location = new System.Drawing.Point(261, 81);
            this.cboRightPanelVerticalPosition.Name = "cboRightPanelVerticalPosition";
            this.cboRightPanelVerticalPosition.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboRightPanelVerticalPosition.Size = new System.Drawing.Size(108, 21);
            this.cboRightPanelVerticalPosition.TabIndex = 2;
            // 
            // lblRightPanelVerticalPosition
            // 
            this.lblRightPanelVerticalPosition.BackColor = System.Drawing.SystemColors.Control;
            this.lblRightPanelVerticalPosition.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblRightPanelVerticalPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRightPanelVerticalPosition.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRightPanelVerticalPosition.Location = new System.Drawing.Point(87, 77);
            this.lblRightPanelVerticalPosition.Name = "lblRightPanelVerticalPosition";
            this.lblRightPanelVerticalPosition.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblRightPanelVerticalPosition.Size = new System.Drawing.Size(172, 27);
            this.lblRightPanelVerticalPosition.TabIndex = 4;
            this.lblRightPanelVerticalPosition.Text = "Vertical Position";
            this.lblRightPanelVerticalPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboRightPanelHorizontalPosition
            // 
            this.cboRightPanelHorizontalPosition.BackColor = System.Drawing.SystemColors.Window;
            this.cboRightPanelHorizontalPosition.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboRightPanelHorizontalPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRightPanelHorizontalPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboRightPanelHorizontalPosition.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboRightPanelHorizontalPosition.Location = new System.Drawing.Point(261, 54);
            this.cboRightPanelHorizontalPosition.Name = "cboRightPanelHorizontalPosition";
            this.cboRightPanelHorizontalPosition.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboRightPanelHorizontalPosition.Size = new System.Drawing.Size(108, 21);
            this.cboRightPanelHorizontalPosition.TabIndex = 1;
            // 
            // lblRightPanelHorizontalPosition
            // 
            this.lblRightPanelHorizontalPosition.BackColor = System.Drawing.SystemColors.Control;
            this.lblRightPanelHorizontalPosition.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblRightPanelHorizontalPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRightPanelHorizontalPosition.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRightPanelHorizontalPosition.Location = new System.Drawing.Point(90, 50);
            this.lblRightPanelHorizontalPosition.Name = "lblRightPanelHorizontalPosition";
            this.lblRightPanelHorizontalPosition.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblRightPanelHorizontalPosition.Size = new System.Drawing.Size(169, 27);
            this.lblRightPanelHorizontalPosition.TabIndex = 2;
            this.lblRightPanelHorizontalPosition.Text = "Horizontal Position";
            this.lblRightPanelHorizontalPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupLeftPanel
            // 
            this.groupLeftPanel.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.groupLeftPanel.BackColor = System.Drawing.SystemColors.Control;
            this.groupLeftPanel.Controls.Add(this.ctlLeftPanelText);
            this.groupLeftPanel.Controls.Add(this.label5);
            this.groupLeftPanel.Controls.Add(this.ctlLeftPanelWidth);
            this.groupLeftPanel.Controls.Add(this.lblLeftPanelWidth);
            this.groupLeftPanel.Controls.Add(this.cboLeftPanelVerticalPosition);
            this.groupLeftPanel.Controls.Add(this.lblLeftPanelVerticalPosition);
            this.groupLeftPanel.Controls.Add(this.cboLeftPanelHorizontalPosition);
            this.groupLeftPanel.Controls.Add(this.lblLeftPanelHorizontalPosition);
            this.groupLeftPanel.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupLeftPanel.Location = new System.Drawing.Point(0, 1004);
            this.groupLeftPanel.Name = "groupLeftPanel";
            this.groupLeftPanel.Size = new System.Drawing.Size(833, 134);
            this.groupLeftPanel.StartColor = System.Drawing.SystemColors.Control;
            this.groupLeftPanel.TabIndex = 6;
            this.groupLeftPanel.TabStop = false;
            this.groupLeftPanel.Text = "Left Panel";
            this.groupLeftPanel.SizeChanged += new System.EventHandler(this.groupLeftPanel_SizeChanged);
            // 
            // ctlLeftPanelText
            // 
            this.ctlLeftPanelText.AllowDecimal = false;
            this.ctlLeftPanelText.AllowEmpty = false;
            this.ctlLeftPanelText.AllowNegative = true;
            this.ctlLeftPanelText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlLeftPanelText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlLeftPanelText.HtmlToolbar = true;
            this.ctlLeftPanelText.Location = new System.Drawing.Point(261, 23);
            this.ctlLeftPanelText.Name = "ctlLeftPanelText";
            this.ctlLeftPanelText.Numeric = false;
            this.ctlLeftPanelText.Size = new System.Drawing.Size(506, 25);
            this.ctlLeftPanelText.TabIndex = 0;
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.SystemColors.Control;
            this.label5.Cursor = System.Windows.Forms.Cursors.Default;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label5.Location = new System.Drawing.Point(162, 29);
            this.label5.Name = "label5";
            this.label5.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.label5.Size = new System.Drawing.Size(97, 17);
            this.label5.TabIndex = 0;
            this.label5.Text = "Left Panel Text";
            this.label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ctlLeftPanelWidth
            // 
            this.ctlLeftPanelWidth.Location = new System.Drawing.Point(261, 108);
            this.ctlLeftPanelWidth.MaxLength = 4;
            this.ctlLeftPanelWidth.Name = "ctlLeftPanelWidth";
            this.ctlLeftPanelWidth.Size = new System.Drawing.Size(33, 20);
            this.ctlLeftPanelWidth.TabIndex = 3;
            this.ctlLeftPanelWidth.Text = "0";
            // 
            // lblLeftPanelWidth
            // 
            this.lblLeftPanelWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblLeftPanelWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblLeftPanelWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLeftPanelWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLeftPanelWidth.Location = new System.Drawing.Point(87, 107);
            this.lblLeftPanelWidth.Name = "lblLeftPanelWidth";
            this.lblLeftPanelWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblLeftPanelWidth.Size = new System.Drawing.Size(172, 21);
            this.lblLeftPanelWidth.TabIndex = 6;
            this.lblLeftPanelWidth.Text = "Width (pixels)";
            this.lblLeftPanelWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboLeftPanelVerticalPosition
            // 
            this.cboLeftPanelVerticalPosition.BackColor = System.Drawing.SystemColors.Window;
            this.cboLeftPanelVerticalPosition.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboLeftPanelVerticalPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLeftPanelVerticalPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboLeftPanelVerticalPosition.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboLeftPanelVerticalPosition.Location = new System.Drawing.Point(261, 81);
            this.cboLeftPanelVerticalPosition.Name = "cboLeftPanelVerticalPosition";
            this.cboLeftPanelVerticalPosition.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboLeftPanelVerticalPosition.Size = new System.Drawing.Size(108, 21);
            this.cboLeftPanelVerticalPosition.TabIndex = 2;
            // 
            // lblLeftPanelVerticalPosition
            // 
            this.lblLeftPanelVerticalPosition.BackColor = System.Drawing.SystemColors.Control;
            this.lblLeftPanelVerticalPosition.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblLeftPanelVerticalPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLeftPanelVerticalPosition.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLeftPanelVerticalPosition.Location = new System.Drawing.Point(84, 78);
            this.lblLeftPanelVerticalPosition.Name = "lblLeftPanelVerticalPosition";
            this.lblLeftPanelVerticalPosition.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblLeftPanelVerticalPosition.Size = new System.Drawing.Size(175, 25);
            this.lblLeftPanelVerticalPosition.TabIndex = 4;
            this.lblLeftPanelVerticalPosition.Text = "Vertical Position";
            this.lblLeftPanelVerticalPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboLeftPanelHorizontalPosition
            // 
            this.cboLeftPanelHorizontalPosition.BackColor = System.Drawing.SystemColors.Window;
            this.cboLeftPanelHorizontalPosition.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboLeftPanelHorizontalPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLeftPanelHorizontalPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboLeftPanelHorizontalPosition.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboLeftPanelHorizontalPosition.Location = new System.Drawing.Point(261, 54);
            this.cboLeftPanelHorizontalPosition.Name = "cboLeftPanelHorizontalPosition";
            this.cboLeftPanelHorizontalPosition.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboLeftPanelHorizontalPosition.Size = new System.Drawing.Size(108, 21);
            this.cboLeftPanelHorizontalPosition.TabIndex = 1;
            // 
            // lblLeftPanelHorizontalPosition
            // 
            this.lblLeftPanelHorizontalPosition.BackColor = System.Drawing.SystemColors.Control;
            this.lblLeftPanelHorizontalPosition.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblLeftPanelHorizontalPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLeftPanelHorizontalPosition.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLeftPanelHorizontalPosition.Location = new System.Drawing.Point(84, 50);
            this.lblLeftPanelHorizontalPosition.Name = "lblLeftPanelHorizontalPosition";
            this.lblLeftPanelHorizontalPosition.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblLeftPanelHorizontalPosition.Size = new System.Drawing.Size(175, 27);
            this.lblLeftPanelHorizontalPosition.TabIndex = 2;
            this.lblLeftPanelHorizontalPosition.Text = "Horizontal Position";
            this.lblLeftPanelHorizontalPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupTopPanel
            // 
            this.groupTopPanel.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.groupTopPanel.BackColor = System.Drawing.SystemColors.Control;
            this.groupTopPanel.Controls.Add(this.ctlTopPanelText);
            this.groupTopPanel.Controls.Add(this.lblTopPanel);
            this.groupTopPanel.Controls.Add(this.cboTopPanelHorizontalPosition);
            this.groupTopPanel.Controls.Add(this.lblTopPanelHorizontalPosition);
            this.groupTopPanel.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupTopPanel.Location = new System.Drawing.Point(0, 808);
            this.groupTopPanel.Name = "groupTopPanel";
            this.groupTopPanel.Size = new System.Drawing.Size(837, 92);
            this.groupTopPanel.StartColor = System.Drawing.SystemColors.Control;
            this.groupTopPanel.TabIndex = 4;
            this.groupTopPanel.TabStop = false;
            this.groupTopPanel.Text = "Top Panel";
            this.groupTopPanel.SizeChanged += new System.EventHandler(this.groupTopPanel_SizeChanged);
            // 
            // ctlTopPanelText
            // 
            this.ctlTopPanelText.AllowDecimal = false;
            this.ctlTopPanelText.AllowEmpty = false;
            this.ctlTopPanelText.AllowNegative = true;
            this.ctlTopPanelText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlTopPanelText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlTopPanelText.HtmlToolbar = true;
            this.ctlTopPanelText.Location = new System.Drawing.Point(261, 23);
            this.ctlTopPanelText.Name = "ctlTopPanelText";
            this.ctlTopPanelText.Numeric = false;
            this.ctlTopPanelText.Size = new System.Drawing.Size(506, 25);
            this.ctlTopPanelText.TabIndex = 0;
            // 
            // lblTopPanel
            // 
            this.lblTopPanel.BackColor = System.Drawing.SystemColors.Control;
            this.lblTopPanel.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTopPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTopPanel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTopPanel.Location = new System.Drawing.Point(162, 29);
            this.lblTopPanel.Name = "lblTopPanel";
            this.lblTopPanel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTopPanel.Size = new System.Drawing.Size(97, 17);
            this.lblTopPanel.TabIndex = 0;
            this.lblTopPanel.Text = "Top Panel Text";
            this.lblTopPanel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cboTopPanelHorizontalPosition
            // 
            this.cboTopPanelHorizontalPosition.BackColor = System.Drawing.SystemColors.Window;
            this.cboTopPanelHorizontalPosition.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboTopPanelHorizontalPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTopPanelHorizontalPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboTopPanelHorizontalPosition.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboTopPanelHorizontalPosition.Location = new System.Drawing.Point(261, 54);
            this.cboTopPanelHorizontalPosition.Name = "cboTopPanelHorizontalPosition";
            this.cboTopPanelHorizontalPosition.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboTopPanelHorizontalPosition.Size = new System.Drawing.Size(108, 21);
            this.cboTopPanelHorizontalPosition.TabIndex = 1;
            // 
            // lblTopPanelHorizontalPosition
            // 
            this.lblTopPanelHorizontalPosition.BackColor = System.Drawing.SystemColors.Control;
            this.lblTopPanelHorizontalPosition.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTopPanelHorizontalPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTopPanelHorizontalPosition.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTopPanelHorizontalPosition.Location = new System.Drawing.Point(81, 46);
            this.lblTopPanelHorizontalPosition.Name = "lblTopPanelHorizontalPosition";
            this.lblTopPanelHorizontalPosition.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTopPanelHorizontalPosition.Size = new System.Drawing.Size(178, 35);
            this.lblTopPanelHorizontalPosition.TabIndex = 2;
            this.lblTopPanelHorizontalPosition.Text = "Horizontal Position";
            this.lblTopPanelHorizontalPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBottomPanel
            // 
            this.groupBottomPanel.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.groupBottomPanel.BackColor = System.Drawing.SystemColors.Control;
            this.groupBottomPanel.Controls.Add(this.ctlBottomPanelText);
            this.groupBottomPanel.Controls.Add(this.label4);
            this.groupBottomPanel.Controls.Add(this.cboBottomPanelHorizontalPosition);
            this.groupBottomPanel.Controls.Add(this.lblBottomPanelHorizontalPosition);
            this.groupBottomPanel.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupBottomPanel.Location = new System.Drawing.Point(0, 906);
            this.groupBottomPanel.Name = "groupBottomPanel";
            this.groupBottomPanel.Size = new System.Drawing.Size(837, 92);
            this.groupBottomPanel.StartColor = System.Drawing.SystemColors.Control;
            this.groupBottomPanel.TabIndex = 5;
            this.groupBottomPanel.TabStop = false;
            this.groupBottomPanel.Text = "Bottom Panel";
            this.groupBottomPanel.SizeChanged += new System.EventHandler(this.groupBottomPanel_SizeChanged);
            // 
            // ctlBottomPanelText
            // 
            this.ctlBottomPanelText.AllowDecimal = false;
            this.ctlBottomPanelText.AllowEmpty = false;
            this.ctlBottomPanelText.AllowNegative = true;
            this.ctlBottomPanelText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlBottomPanelText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlBottomPanelText.HtmlToolbar = true;
            this.ctlBottomPanelText.Location = new System.Drawing.Point(261, 23);
            this.ctlBottomPanelText.Name = "ctlBottomPanelText";
            this.ctlBottomPanelText.Numeric = false;
            this.ctlBottomPanelText.Size = new System.Drawing.Size(506, 25);
            this.ctlBottomPanelText.TabIndex = 0;
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.SystemColors.Control;
            this.label4.Cursor = System.Windows.Forms.Cursors.Default;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label4.Location = new System.Drawing.Point(162, 29);
            this.label4.Name = "label4";
            this.label4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.label4.Size = new System.Drawing.Size(97, 17);
            this.label4.TabIndex = 0;
            this.label4.Text = "Bottom Panel Text";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cboBottomPanelHorizontalPosition
            // 
            this.cboBottomPanelHorizontalPosition.BackColor = System.Drawing.SystemColors.Window;
            this.cboBottomPanelHorizontalPosition.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboBottomPanelHorizontalPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBottomPanelHorizontalPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboBottomPanelHorizontalPosition.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboBottomPanelHorizontalPosition.Location = new System.Drawing.Point(261, 54);
            this.cboBottomPanelHorizontalPosition.Name = "cboBottomPanelHorizontalPosition";
            this.cboBottomPanelHorizontalPosition.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboBottomPanelHorizontalPosition.Size = new System.Drawing.Size(108, 21);
            this.cboBottomPanelHorizontalPosition.TabIndex = 1;
            // 
            // lblBottomPanelHorizontalPosition
            // 
            this.lblBottomPanelHorizontalPosition.BackColor = System.Drawing.SystemColors.Control;
            this.lblBottomPanelHorizontalPosition.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblBottomPanelHorizontalPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBottomPanelHorizontalPosition.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblBottomPanelHorizontalPosition.Location = new System.Drawing.Point(87, 46);
            this.lblBottomPanelHorizontalPosition.Name = "lblBottomPanelHorizontalPosition";
            this.lblBottomPanelHorizontalPosition.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblBottomPanelHorizontalPosition.Size = new System.Drawing.Size(172, 34);
            this.lblBottomPanelHorizontalPosition.TabIndex = 2;
            this.lblBottomPanelHorizontalPosition.Text = "Horizontal Position";
            this.lblBottomPanelHorizontalPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupQuestionFormat
            // 
            this.groupQuestionFormat.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.groupQuestionFormat.BackColor = System.Drawing.SystemColors.Control;
            this.groupQuestionFormat.Controls.Add(this.ctlProhibErrorColor);
            this.groupQuestionFormat.Controls.Add(this.ctlHeaderRowBackColor);
            this.groupQuestionFormat.Controls.Add(this.txtConceptBorder);
            this.groupQuestionFormat.Controls.Add(this.lblConceptBorder);
            this.groupQuestionFormat.Controls.Add(this.cboTaskAlign);
            this.groupQuestionFormat.Controls.Add(this.lblTaskAlign);
            this.groupQuestionFormat.Controls.Add(this.cboLayout);
            this.groupQuestionFormat.Controls.Add(this.lblLayout);
            this.groupQuestionFormat.Controls.Add(this.txtCellBorder);
            this.groupQuestionFormat.Controls.Add(this.lblCellBorder);
            this.groupQuestionFormat.Controls.Add(this.txtCellPadding);
            this.groupQuestionFormat.Controls.Add(this.lblCellPadding);
            this.groupQuestionFormat.Controls.Add(this.txtTaskWidth);
            this.groupQuestionFormat.Controls.Add(this.lblTaskWidth);
            this.groupQuestionFormat.Controls.Add(this.txtQuestionWidth);
            this.groupQuestionFormat.Controls.Add(this.lblQuestionWidth);
            this.groupQuestionFormat.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupQuestionFormat.Location = new System.Drawing.Point(0, 1);
            this.groupQuestionFormat.Name = "groupQuestionFormat";
            this.groupQuestionFormat.Size = new System.Drawing.Size(837, 175);
            this.groupQuestionFormat.StartColor = System.Drawing.SystemColors.Control;
            this.groupQuestionFormat.TabIndex = 0;
            this.groupQuestionFormat.TabStop = false;
            this.groupQuestionFormat.Text = "Question Format";
            this.groupQuestionFormat.SizeChanged += new System.EventHandler(this.groupQuestionFormat_SizeChanged);
            // 
            // ctlProhibErrorColor
            // 
            this.ctlProhibErrorColor.AutoSize = true;
            this.ctlProhibErrorColor.Caption = "Prohibition Error Color";
            this.ctlProhibErrorColor.Color = "";
            this.ctlProhibErrorColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlProhibErrorColor.Location = new System.Drawing.Point(297, 136);
            this.ctlProhibErrorColor.Name = "ctlProhibErrorColor";
            this.ctlProhibErrorColor.Size = new System.Drawing.Size(307, 29);
            this.ctlProhibErrorColor.TabIndex = 8;
            // 
            // ctlHeaderRowBackColor
            // 
            this.ctlHeaderRowBackColor.AutoSize = true;
            this.ctlHeaderRowBackColor.Caption = "Header Row Background Color";
            this.ctlHeaderRowBackColor.Color = "";
            this.ctlHeaderRowBackColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlHeaderRowBackColor.Location = new System.Drawing.Point(333, 104);
            this.ctlHeaderRowBackColor.Name = "ctlHeaderRowBackColor";
            this.ctlHeaderRowBackColor.Size = new System.Drawing.Size(271, 29);
            this.ctlHeaderRowBackColor.TabIndex = 7;
            // 
            // txtConceptBorder
            // 
            this.txtConceptBorder.Location = new System.Drawing.Point(548, 78);
            this.txtConceptBorder.MaxLength = 4;
            this.txtConceptBorder.Name = "txtConceptBorder";
            this.txtConceptBorder.Size = new System.Drawing.Size(33, 20);
            this.txtConceptBorder.TabIndex = 6;
            this.txtConceptBorder.Text = "0";
            // 
            // lblConceptBorder
            // 
            this.lblConceptBorder.BackColor = System.Drawing.SystemColors.Control;
            this.lblConceptBorder.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblConceptBorder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConceptBorder.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblConceptBorder.Location = new System.Drawing.Point(394, 76);
            this.lblConceptBorder.Name = "lblConceptBorder";
            this.lblConceptBorder.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblConceptBorder.Size = new System.Drawing.Size(150, 22);
            this.lblConceptBorder.TabIndex = 12;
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
            this.cboTaskAlign.Location = new System.Drawing.Point(219, 105);
            this.cboTaskAlign.Name = "cboTaskAlign";
            this.cboTaskAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboTaskAlign.Size = new System.Drawing.Size(108, 21);
            this.cboTaskAlign.TabIndex = 3;
            // 
            // lblTaskAlign
            // 
            this.lblTaskAlign.BackColor = System.Drawing.SystemColors.Control;
            this.lblTaskAlign.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTaskAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTaskAlign.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTaskAlign.Location = new System.Drawing.Point(9, 103);
            this.lblTaskAlign.Name = "lblTaskAlign";
            this.lblTaskAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTaskAlign.Size = new System.Drawing.Size(208, 23);
            this.lblTaskAlign.TabIndex = 6;
            this.lblTaskAlign.Text = "Task Alignment";
            this.lblTaskAlign.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboLayout
            // 
            this.cboLayout.BackColor = System.Drawing.SystemColors.Window;
            this.cboLayout.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboLayout.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLayout.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboLayout.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboLayout.Location = new System.Drawing.Point(219, 26);
            this.cboLayout.Name = "cboLayout";
            this.cboLayout.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboLayout.Size = new System.Drawing.Size(108, 21);
            this.cboLayout.TabIndex = 0;
            // 
            // lblLayout
            // 
            this.lblLayout.BackColor = System.Drawing.SystemColors.Control;
            this.lblLayout.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblLayout.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLayout.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLayout.Location = new System.Drawing.Point(9, 20);
            this.lblLayout.Name = "lblLayout";
            this.lblLayout.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblLayout.Size = new System.Drawing.Size(208, 30);
            this.lblLayout.TabIndex = 0;
            this.lblLayout.Text = "BYO Layout";
            this.lblLayout.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCellBorder
            // 
            this.txtCellBorder.Location = new System.Drawing.Point(548, 52);
            this.txtCellBorder.MaxLength = 4;
            this.txtCellBorder.Name = "txtCellBorder";
            this.txtCellBorder.Size = new System.Drawing.Size(33, 20);
            this.txtCellBorder.TabIndex = 5;
            this.txtCellBorder.Text = "0";
            // 
            // lblCellBorder
            // 
            this.lblCellBorder.BackColor = System.Drawing.SystemColors.Control;
            this.lblCellBorder.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCellBorder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCellBorder.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCellBorder.Location = new System.Drawing.Point(394, 50);
            this.lblCellBorder.Name = "lblCellBorder";
            this.lblCellBorder.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCellBorder.Size = new System.Drawing.Size(150, 23);
            this.lblCellBorder.TabIndex = 10;
            this.lblCellBorder.Text = "Level Border (pixels)";
            this.lblCellBorder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCellPadding
            // 
            this.txtCellPadding.Location = new System.Drawing.Point(548, 26);
            this.txtCellPadding.MaxLength = 4;
            this.txtCellPadding.Name = "txtCellPadding";
            this.txtCellPadding.Size = new System.Drawing.Size(33, 20);
            this.txtCellPadding.TabIndex = 4;
            this.txtCellPadding.Text = "0";
            // 
            // lblCellPadding
            // 
            this.lblCellPadding.BackColor = System.Drawing.SystemColors.Control;
            this.lblCellPadding.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCellPadding.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCellPadding.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCellPadding.Location = new System.Drawing.Point(394, 24);
            this.lblCellPadding.Name = "lblCellPadding";
            this.lblCellPadding.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCellPadding.Size = new System.Drawing.Size(150, 22);
            this.lblCellPadding.TabIndex = 8;
            this.lblCellPadding.Text = "Cell Padding (pixels)";
            this.lblCellPadding.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTaskWidth
            // 
            this.txtTaskWidth.Location = new System.Drawing.Point(219, 79);
            this.txtTaskWidth.MaxLength = 4;
            this.txtTaskWidth.Name = "txtTaskWidth";
            this.txtTaskWidth.Size = new System.Drawing.Size(33, 20);
            this.txtTaskWidth.TabIndex = 2;
            this.txtTaskWidth.Text = "0";
            // 
            // lblTaskWidth
            // 
            this.lblTaskWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblTaskWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTaskWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTaskWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTaskWidth.Location = new System.Drawing.Point(9, 72);
            this.lblTaskWidth.Name = "lblTaskWidth";
            this.lblTaskWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTaskWidth.Size = new System.Drawing.Size(208, 31);
            this.lblTaskWidth.TabIndex = 4;
            this.lblTaskWidth.Text = "Task Width (pixels)";
            this.lblTaskWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtQuestionWidth
            // 
            this.txtQuestionWidth.Location = new System.Drawing.Point(219, 53);
            this.txtQuestionWidth.MaxLength = 4;
            this.txtQuestionWidth.Name = "txtQuestionWidth";
            this.txtQuestionWidth.Size = new System.Drawing.Size(33, 20);
            this.txtQuestionWidth.TabIndex = 1;
            this.txtQuestionWidth.Text = "0";
            // 
            // lblQuestionWidth
            // 
            this.lblQuestionWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblQuestionWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblQuestionWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblQuestionWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblQuestionWidth.Location = new System.Drawing.Point(9, 45);
            this.lblQuestionWidth.Name = "lblQuestionWidth";
            this.lblQuestionWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblQuestionWidth.Size = new System.Drawing.Size(208, 32);
            this.lblQuestionWidth.TabIndex = 2;
            this.lblQuestionWidth.Text = "Question Width (pixels)";
            this.lblQuestionWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupAttributeLabelsDisplay
            // 
            this.groupAttributeLabelsDisplay.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.groupAttributeLabelsDisplay.BackColor = System.Drawing.SystemColors.Control;
            this.groupAttributeLabelsDisplay.Controls.Add(this.ctlAttLabels);
            this.groupAttributeLabelsDisplay.Controls.Add(this.ctlAttColLabel);
            this.groupAttributeLabelsDisplay.Controls.Add(this.lblAttColLabel);
            this.groupAttributeLabelsDisplay.Controls.Add(this.ctlAttColWidth);
            this.groupAttributeLabelsDisplay.Controls.Add(this.lblAttColWidth);
            this.groupAttributeLabelsDisplay.Controls.Add(this.cboShowAttributeColumn);
            this.groupAttributeLabelsDisplay.Controls.Add(this.lblShowAttributeColumn);
            this.groupAttributeLabelsDisplay.Controls.Add(this.cboAttColLabelAlign);
            this.groupAttributeLabelsDisplay.Controls.Add(this.lblAttColLabelAlign);
            this.groupAttributeLabelsDisplay.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupAttributeLabelsDisplay.Location = new System.Drawing.Point(0, 181);
            this.groupAttributeLabelsDisplay.Name = "groupAttributeLabelsDisplay";
            this.groupAttributeLabelsDisplay.Size = new System.Drawing.Size(837, 160);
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
            this.ctlAttLabels.Location = new System.Drawing.Point(172, 135);
            this.ctlAttLabels.Name = "ctlAttLabels";
            this.ctlAttLabels.Size = new System.Drawing.Size(137, 25);
            this.ctlAttLabels.TabIndex = 4;
            // 
            // ctlAttColLabel
            // 
            this.ctlAttColLabel.AllowDecimal = false;
            this.ctlAttColLabel.AllowEmpty = false;
            this.ctlAttColLabel.AllowNegative = true;
            this.ctlAttColLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlAttColLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlAttColLabel.HtmlToolbar = true;
            this.ctlAttColLabel.Location = new System.Drawing.Point(261, 50);
            this.ctlAttColLabel.Name = "ctlAttColLabel";
            this.ctlAttColLabel.Numeric = false;
            this.ctlAttColLabel.Size = new System.Drawing.Size(506, 25);
            this.ctlAttColLabel.TabIndex = 1;
            // 
            // lblAttColLabel
            // 
            this.lblAttColLabel.BackColor = System.Drawing.SystemColors.Control;
            this.lblAttColLabel.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblAttColLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAttColLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAttColLabel.Location = new System.Drawing.Point(6, 56);
            this.lblAttColLabel.Name = "lblAttColLabel";
            this.lblAttColLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblAttColLabel.Size = new System.Drawing.Size(253, 17);
            this.lblAttColLabel.TabIndex = 2;
            this.lblAttColLabel.Text = "Attribute Header Label";
            this.lblAttColLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ctlAttColWidth
            // 
            this.ctlAttColWidth.Location = new System.Drawing.Point(261, 109);
            this.ctlAttColWidth.MaxLength = 3;
            this.ctlAttColWidth.Name = "ctlAttColWidth";
            this.ctlAttColWidth.Size = new System.Drawing.Size(33, 20);
            this.ctlAttColWidth.TabIndex = 3;
            this.ctlAttColWidth.Text = "0";
            // 
            // lblAttColWidth
            // 
            this.lblAttColWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblAttColWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblAttColWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAttColWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAttColWidth.Location = new System.Drawing.Point(3, 99);
            this.lblAttColWidth.Name = "lblAttColWidth";
            this.lblAttColWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblAttColWidth.Size = new System.Drawing.Size(256, 38);
            this.lblAttColWidth.TabIndex = 6;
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
            this.cboShowAttributeColumn.Location = new System.Drawing.Point(261, 23);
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
            this.lblShowAttributeColumn.Location = new System.Drawing.Point(6, 20);
            this.lblShowAttributeColumn.Name = "lblShowAttributeColumn";
            this.lblShowAttributeColumn.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblShowAttributeColumn.Size = new System.Drawing.Size(253, 25);
            this.lblShowAttributeColumn.TabIndex = 0;
            this.lblShowAttributeColumn.Text = "Show Attribute Labels";
            this.lblShowAttributeColumn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboAttColLabelAlign
            // 
            this.cboAttColLabelAlign.BackColor = System.Drawing.SystemColors.Window;
            this.cboAttColLabelAlign.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboAttColLabelAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAttColLabelAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboAttColLabelAlign.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboAttColLabelAlign.Location = new System.Drawing.Point(261, 81);
            this.cboAttColLabelAlign.Name = "cboAttColLabelAlign";
            this.cboAttColLabelAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboAttColLabelAlign.Size = new System.Drawing.Size(108, 21);
            this.cboAttColLabelAlign.TabIndex = 2;
            // 
            // lblAttColLabelAlign
            // 
            this.lblAttColLabelAlign.BackColor = System.Drawing.SystemColors.Control;
            this.lblAttColLabelAlign.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblAttColLabelAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAttColLabelAlign.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAttColLabelAlign.Location = new System.Drawing.Point(6, 78);
            this.lblAttColLabelAlign.Name = "lblAttColLabelAlign";
            this.lblAttColLabelAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblAttColLabelAlign.Size = new System.Drawing.Size(253, 24);
            this.lblAttColLabelAlign.TabIndex = 4;
            this.lblAttColLabelAlign.Text = "Attribute Header Justify";
            this.lblAttColLabelAlign.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupLevelDisplay
            // 
            this.groupLevelDisplay.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.groupLevelDisplay.BackColor = System.Drawing.SystemColors.Control;
            this.groupLevelDisplay.Controls.Add(this.ctlLevLabels);
            this.groupLevelDisplay.Controls.Add(this.ctlLevDefaultText);
            this.groupLevelDisplay.Controls.Add(this.lblLevDefaultText);
            this.groupLevelDisplay.Controls.Add(this.ctlLevColLabel);
            this.groupLevelDisplay.Controls.Add(this.lblLevColLabel);
            this.groupLevelDisplay.Controls.Add(this.cboLevColLabelAlign);
            this.groupLevelDisplay.Controls.Add(this.lblLevColLabelAlign);
            this.groupLevelDisplay.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupLevelDisplay.Location = new System.Drawing.Point(0, 347);
            this.groupLevelDisplay.Name = "groupLevelDisplay";
            this.groupLevelDisplay.Size = new System.Drawing.Size(837, 147);
            this.groupLevelDisplay.StartColor = System.Drawing.SystemColors.Control;
            this.groupLevelDisplay.TabIndex = 2;
            this.groupLevelDisplay.TabStop = false;
            this.groupLevelDisplay.Text = "Level Display";
            this.groupLevelDisplay.SizeChanged += new System.EventHandler(this.groupLevelDisplay_SizeChanged);
            // 
            // ctlLevLabels
            // 
            this.ctlLevLabels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlLevLabels.FormattedText = null;
            this.ctlLevLabels.Label = "Format";
            this.ctlLevLabels.Location = new System.Drawing.Point(172, 112);
            this.ctlLevLabels.Name = "ctlLevLabels";
            this.ctlLevLabels.Size = new System.Drawing.Size(133, 25);
            this.ctlLevLabels.TabIndex = 3;
            // 
            // ctlLevDefaultText
            // 
            this.ctlLevDefaultText.AllowDecimal = false;
            this.ctlLevDefaultText.AllowEmpty = false;
            this.ctlLevDefaultText.AllowNegative = true;
            this.ctlLevDefaultText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlLevDefaultText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlLevDefaultText.HtmlToolbar = true;
            this.ctlLevDefaultText.Location = new System.Drawing.Point(261, 81);
            this.ctlLevDefaultText.Name = "ctlLevDefaultText";
            this.ctlLevDefaultText.Numeric = false;
            this.ctlLevDefaultText.Size = new System.Drawing.Size(506, 25);
            this.ctlLevDefaultText.TabIndex = 2;
            // 
            // lblLevDefaultText
            // 
            this.lblLevDefaultText.BackColor = System.Drawing.SystemColors.Control;
            this.lblLevDefaultText.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblLevDefaultText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLevDefaultText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLevDefaultText.Location = new System.Drawing.Point(9, 87);
            this.lblLevDefaultText.Name = "lblLevDefaultText";
            this.lblLevDefaultText.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblLevDefaultText.Size = new System.Drawing.Size(250, 17);
            this.lblLevDefaultText.TabIndex = 4;
            this.lblLevDefaultText.Text = "Option Default Text";
            this.lblLevDefaultText.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ctlLevColLabel
            // 
            this.ctlLevColLabel.AllowDecimal = false;
            this.ctlLevColLabel.AllowEmpty = false;
            this.ctlLevColLabel.AllowNegative = true;
            this.ctlLevColLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlLevColLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlLevColLabel.HtmlToolbar = true;
            this.ctlLevColLabel.Location = new System.Drawing.Point(261, 23);
            this.ctlLevColLabel.Name = "ctlLevColLabel";
            this.ctlLevColLabel.Numeric = false;
            this.ctlLevColLabel.Size = new System.Drawing.Size(506, 25);
            this.ctlLevColLabel.TabIndex = 0;
            // 
            // lblLevColLabel
            // 
            this.lblLevColLabel.BackColor = System.Drawing.SystemColors.Control;
            this.lblLevColLabel.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblLevColLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLevColLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLevColLabel.Location = new System.Drawing.Point(12, 29);
            this.lblLevColLabel.Name = "lblLevColLabel";
            this.lblLevColLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblLevColLabel.Size = new System.Drawing.Size(247, 17);
            this.lblLevColLabel.TabIndex = 0;
            this.lblLevColLabel.Text = "Level Header Label";
            this.lblLevColLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cboLevColLabelAlign
            // 
            this.cboLevColLabelAlign.BackColor = System.Drawing.SystemColors.Window;
            this.cboLevColLabelAlign.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboLevColLabelAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLevColLabelAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboLevColLabelAlign.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboLevColLabelAlign.Location = new System.Drawing.Point(261, 54);
            this.cboLevColLabelAlign.Name = "cboLevColLabelAlign";
            this.cboLevColLabelAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboLevColLabelAlign.Size = new System.Drawing.Size(108, 21);
            this.cboLevColLabelAlign.TabIndex = 1;
            // 
            // lblLevColLabelAlign
            // 
            this.lblLevColLabelAlign.BackColor = System.Drawing.SystemColors.Control;
            this.lblLevColLabelAlign.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblLevColLabelAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLevColLabelAlign.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLevColLabelAlign.Location = new System.Drawing.Point(12, 48);
            this.lblLevColLabelAlign.Name = "lblLevColLabelAlign";
            this.lblLevColLabelAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblLevColLabelAlign.Size = new System.Drawing.Size(247, 30);
            this.lblLevColLabelAlign.TabIndex = 2;
            this.lblLevColLabelAlign.Text = "Level Header Justify";
            this.lblLevColLabelAlign.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupPriceDisplay
            // 
            this.groupPriceDisplay.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.groupPriceDisplay.BackColor = System.Drawing.SystemColors.Control;
            this.groupPriceDisplay.Controls.Add(this.ctlPriceBoxWidth);
            this.groupPriceDisplay.Controls.Add(this.ctlPriceAdjustmentWarningColor);
            this.groupPriceDisplay.Controls.Add(this.ctlTotalRowBackColor);
            this.groupPriceDisplay.Controls.Add(this.lblPriceBoxWidth);
            this.groupPriceDisplay.Controls.Add(this.ctlTotalLabel);
            this.groupPriceDisplay.Controls.Add(this.lblTotalLabel);
            this.groupPriceDisplay.Controls.Add(this.ctlNeutralPrice);
            this.groupPriceDisplay.Controls.Add(this.lblNeutralPrice);
            this.groupPriceDisplay.Controls.Add(this.ctlNegativePrice);
            this.groupPriceDisplay.Controls.Add(this.lblNegativePrice);
            this.groupPriceDisplay.Controls.Add(this.ctlPositivePrice);
            this.groupPriceDisplay.Controls.Add(this.lblPositivePrice);
            this.groupPriceDisplay.Controls.Add(this.ctlPriceColLabel);
            this.groupPriceDisplay.Controls.Add(this.lblPriceColLabel);
            this.groupPriceDisplay.Controls.Add(this.cboPriceColLabelAlign);
            this.groupPriceDisplay.Controls.Add(this.lblPriceColLabelAlign);
            this.groupPriceDisplay.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupPriceDisplay.Location = new System.Drawing.Point(0, 500);
            this.groupPriceDisplay.Name = "groupPriceDisplay";
            this.groupPriceDisplay.Size = new System.Drawing.Size(837, 302);
            this.groupPriceDisplay.StartColor = System.Drawing.SystemColors.Control;
            this.groupPriceDisplay.TabIndex = 3;
            this.groupPriceDisplay.TabStop = false;
            this.groupPriceDisplay.Text = "Price Display";
            this.groupPriceDisplay.SizeChanged += new System.EventHandler(this.groupPriceDisplay_SizeChanged);
            // 
            // ctlPriceBoxWidth
            // 
            this.ctlPriceBoxWidth.AllowDecimal = false;
            this.ctlPriceBoxWidth.AllowEmpty = false;
            this.ctlPriceBoxWidth.AllowNegative = true;
            this.ctlPriceBoxWidth.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlPriceBoxWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlPriceBoxWidth.HtmlToolbar = false;
            this.ctlPriceBoxWidth.Location = new System.Drawing.Point(261, 205);
            this.ctlPriceBoxWidth.Name = "ctlPriceBoxWidth";
            this.ctlPriceBoxWidth.Numeric = false;
            this.ctlPriceBoxWidth.Size = new System.Drawing.Size(506, 25);
            this.ctlPriceBoxWidth.TabIndex = 6;
            // 
            // ctlPriceAdjustmentWarningColor
            // 
            this.ctlPriceAdjustmentWarningColor.AutoSize = true;
            this.ctlPriceAdjustmentWarningColor.Caption = "Price Adjustment Warning Color";
            this.ctlPriceAdjustmentWarningColor.Color = "";
            this.ctlPriceAdjustmentWarningColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlPriceAdjustmentWarningColor.Location = new System.Drawing.Point(12, 268);
            this.ctlPriceAdjustmentWarningColor.Name = "ctlPriceAdjustmentWarningColor";
            this.ctlPriceAdjustmentWarningColor.Size = new System.Drawing.Size(304, 29);
            this.ctlPriceAdjustmentWarningColor.TabIndex = 8;
            // 
            // ctlTotalRowBackColor
            // 
            this.ctlTotalRowBackColor.AutoSize = true;
            this.ctlTotalRowBackColor.Caption = "Total Row Background Color";
            this.ctlTotalRowBackColor.Color = "";
            this.ctlTotalRowBackColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlTotalRowBackColor.Location = new System.Drawing.Point(12, 236);
            this.ctlTotalRowBackColor.Name = "ctlTotalRowBackColor";
            this.ctlTotalRowBackColor.Size = new System.Drawing.Size(304, 29);
            this.ctlTotalRowBackColor.TabIndex = 7;
            // 
            // lblPriceBoxWidth
            // 
            this.lblPriceBoxWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblPriceBoxWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblPriceBoxWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPriceBoxWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPriceBoxWidth.Location = new System.Drawing.Point(12, 207);
            this.lblPriceBoxWidth.Name = "lblPriceBoxWidth";
            this.lblPriceBoxWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblPriceBoxWidth.Size = new System.Drawing.Size(247, 23);
            this.lblPriceBoxWidth.TabIndex = 12;
            this.lblPriceBoxWidth.Text = "Price Box Width (pixels)";
            this.lblPriceBoxWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlTotalLabel
            // 
            this.ctlTotalLabel.AllowDecimal = false;
            this.ctlTotalLabel.AllowEmpty = false;
            this.ctlTotalLabel.AllowNegative = true;
            this.ctlTotalLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlTotalLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlTotalLabel.HtmlToolbar = true;
            this.ctlTotalLabel.Location = new System.Drawing.Point(261, 174);
            this.ctlTotalLabel.Name = "ctlTotalLabel";
            this.ctlTotalLabel.Numeric = false;
            this.ctlTotalLabel.Size = new System.Drawing.Size(506, 25);
            this.ctlTotalLabel.TabIndex = 5;
            // 
            // lblTotalLabel
            // 
            this.lblTotalLabel.BackColor = System.Drawing.SystemColors.Control;
            this.lblTotalLabel.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTotalLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTotalLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTotalLabel.Location = new System.Drawing.Point(53, 180);
            this.lblTotalLabel.Name = "lblTotalLabel";
            this.lblTotalLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTotalLabel.Size = new System.Drawing.Size(206, 17);
            this.lblTotalLabel.TabIndex = 10;
            this.lblTotalLabel.Text = "Total Label";
            this.lblTotalLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ctlNeutralPrice
            // 
            this.ctlNeutralPrice.AllowDecimal = false;
            this.ctlNeutralPrice.AllowEmpty = false;
            this.ctlNeutralPrice.AllowNegative = true;
            this.ctlNeutralPrice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlNeutralPrice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlNeutralPrice.HtmlToolbar = true;
            this.ctlNeutralPrice.Location = new System.Drawing.Point(261, 143);
            this.ctlNeutralPrice.Name = "ctlNeutralPrice";
            this.ctlNeutralPrice.Numeric = false;
            this.ctlNeutralPrice.Size = new System.Drawing.Size(506, 25);
            this.ctlNeutralPrice.TabIndex = 4;
            // 
            // lblNeutralPrice
            // 
            this.lblNeutralPrice.BackColor = System.Drawing.SystemColors.Control;
            this.lblNeutralPrice.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblNeutralPrice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNeutralPrice.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblNeutralPrice.Location = new System.Drawing.Point(19, 149);
            this.lblNeutralPrice.Name = "lblNeutralPrice";
            this.lblNeutralPrice.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblNeutralPrice.Size = new System.Drawing.Size(240, 17);
            this.lblNeutralPrice.TabIndex = 8;
            this.lblNeutralPrice.Text = "\"No Price Change\" Label";
            this.lblNeutralPrice.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ctlNegativePrice
            // 
            this.ctlNegativePrice.AllowDecimal = false;
            this.ctlNegativePrice.AllowEmpty = false;
            this.ctlNegativePrice.AllowNegative = true;
            this.ctlNegativePrice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlNegativePrice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlNegativePrice.HtmlToolbar = true;
            this.ctlNegativePrice.Location = new System.Drawing.Point(261, 112);
            this.ctlNegativePrice.Name = "ctlNegativePrice";
            this.ctlNegativePrice.Numeric = false;
            this.ctlNegativePrice.Size = new System.Drawing.Size(506, 25);
            this.ctlNegativePrice.TabIndex = 3;
            // 
            // lblNegativePrice
            // 
            this.lblNegativePrice.BackColor = System.Drawing.SystemColors.Control;
            this.lblNegativePrice.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblNegativePrice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNegativePrice.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblNegativePrice.Location = new System.Drawing.Point(15, 118);
            this.lblNegativePrice.Name = "lblNegativePrice";
            this.lblNegativePrice.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblNegativePrice.Size = new System.Drawing.Size(244, 17);
            this.lblNegativePrice.TabIndex = 6;
            this.lblNegativePrice.Text = "Negative Price Label";
            this.lblNegativePrice.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ctlPositivePrice
            // 
            this.ctlPositivePrice.AllowDecimal = false;
            this.ctlPositivePrice.AllowEmpty = false;
            this.ctlPositivePrice.AllowNegative = true;
            this.ctlPositivePrice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlPositivePrice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlPositivePrice.HtmlToolbar = true;
            this.ctlPositivePrice.Location = new System.Drawing.Point(261, 81);
            this.ctlPositivePrice.Name = "ctlPositivePrice";
            this.ctlPositivePrice.Numeric = false;
            this.ctlPositivePrice.Size = new System.Drawing.Size(506, 25);
            this.ctlPositivePrice.TabIndex = 2;
            // 
            // lblPositivePrice
            // 
            this.lblPositivePrice.BackColor = System.Drawing.SystemColors.Control;
            this.lblPositivePrice.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblPositivePrice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPositivePrice.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPositivePrice.Location = new System.Drawing.Point(9, 87);
            this.lblPositivePrice.Name = "lblPositivePrice";
            this.lblPositivePrice.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblPositivePrice.Size = new System.Drawing.Size(250, 17);
            this.lblPositivePrice.TabIndex = 4;
            this.lblPositivePrice.Text = "Positive Price Label";
            this.lblPositivePrice.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ctlPriceColLabel
            // 
            this.ctlPriceColLabel.AllowDecimal = false;
            this.ctlPriceColLabel.AllowEmpty = false;
            this.ctlPriceColLabel.AllowNegative = true;
            this.ctlPriceColLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlPriceColLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlPriceColLabel.HtmlToolbar = true;
            this.ctlPriceColLabel.Location = new System.Drawing.Point(261, 23);
            this.ctlPriceColLabel.Name = "ctlPriceColLabel";
            this.ctlPriceColLabel.Numeric = false;
            this.ctlPriceColLabel.Size = new System.Drawing.Size(506, 25);
            this.ctlPriceColLabel.TabIndex = 0;
            // 
            // lblPriceColLabel
            // 
            this.lblPriceColLabel.BackColor = System.Drawing.SystemColors.Control;
            this.lblPriceColLabel.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblPriceColLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPriceColLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPriceColLabel.Location = new System.Drawing.Point(12, 29);
            this.lblPriceColLabel.Name = "lblPriceColLabel";
            this.lblPriceColLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblPriceColLabel.Size = new System.Drawing.Size(247, 17);
            this.lblPriceColLabel.TabIndex = 0;
            this.lblPriceColLabel.Text = "Price Header Label";
            this.lblPriceColLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cboPriceColLabelAlign
            // 
            this.cboPriceColLabelAlign.BackColor = System.Drawing.SystemColors.Window;
            this.cboPriceColLabelAlign.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboPriceColLabelAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPriceColLabelAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboPriceColLabelAlign.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboPriceColLabelAlign.Location = new System.Drawing.Point(261, 54);
            this.cboPriceColLabelAlign.Name = "cboPriceColLabelAlign";
            this.cboPriceColLabelAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboPriceColLabelAlign.Size = new System.Drawing.Size(108, 21);
            this.cboPriceColLabelAlign.TabIndex = 1;
            // 
            // lblPriceColLabelAlign
            // 
            this.lblPriceColLabelAlign.BackColor = System.Drawing.SystemColors.Control;
            this.lblPriceColLabelAlign.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblPriceColLabelAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPriceColLabelAlign.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPriceColLabelAlign.Location = new System.Drawing.Point(12, 51);
            this.lblPriceColLabelAlign.Name = "lblPriceColLabelAlign";
            this.lblPriceColLabelAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblPriceColLabelAlign.Size = new System.Drawing.Size(247, 24);
            this.lblPriceColLabelAlign.TabIndex = 2;
            this.lblPriceColLabelAlign.Text = "Price Header Justify";
            this.lblPriceColLabelAlign.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // AcbcByoSettings
            // 
            this.AutoScroll = true;
            this.Controls.Add(this.groupQuestionFormat);
            this.Controls.Add(this.groupAttributeLabelsDisplay);
            this.Controls.Add(this.groupLevelDisplay);
            this.Controls.Add(this.groupPriceDisplay);
            this.Controls.Add(this.groupTopPanel);
            this.Controls.Add(this.groupBottomPanel);
            this.Controls.Add(this.groupLeftPanel);
            this.Controls.Add(this.groupRightPanel);
            this.Name = "AcbcByoSettings";
            this.Size = new System.Drawing.Size(837, 1296);
            this.groupRightPanel.ResumeLayout(false);
            this.groupRightPanel.PerformLayout();
            this.groupLeftPanel.ResumeLayout(false);
            this.groupLeftPanel.PerformLayout();
            this.groupTopPanel.ResumeLayout(false);
            this.groupBottomPanel.ResumeLayout(false);
            this.groupQuestionFormat.ResumeLayout(false);
            this.groupQuestionFormat.PerformLayout();
            this.groupAttributeLabelsDisplay.ResumeLayout(false);
            this.groupAttributeLabelsDisplay.PerformLayout();
            this.groupLevelDisplay.ResumeLayout(false);
            this.groupPriceDisplay.ResumeLayout(false);
            this.groupPriceDisplay.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
