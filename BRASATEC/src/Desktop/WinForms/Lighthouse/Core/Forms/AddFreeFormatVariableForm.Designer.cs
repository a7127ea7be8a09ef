namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    partial class AddFreeFormatVariableForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip tipMain;
        private System.Windows.Forms.CheckBox ckTextAreaRequireResponse;
        private System.Windows.Forms.Label lblTextAreaMinChars;
        private System.Windows.Forms.Label lblTextAreaMaxChars;
        private System.Windows.Forms.GroupBox groupTextArea;
        private ActiproSoftware.SyntaxEditor.SyntaxEditor txtErrName;
        private BRASATEC.Desktop.WinForms.Core.FixedPrefixRichTextBox txtVariableName;
        private System.Windows.Forms.ComboBox cbType;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.Label lblErrName;
        private System.Windows.Forms.CheckBox ckRequireCombo;
        private System.Windows.Forms.Label lblDefResponseDef;
        private System.Windows.Forms.GroupBox groupSelect;
        private System.Windows.Forms.CheckBox ckTextRequireResponse;
        private System.Windows.Forms.GroupBox groupText;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox txtMaxChecks;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox txtMinChecks;
        private System.Windows.Forms.RadioButton rdCheckRange;
        private System.Windows.Forms.RadioButton rdCheckNoRange;
        private System.Windows.Forms.Label lblMinChecks;
        private System.Windows.Forms.Label lblMaxChecks;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Button btOK;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox txtNumericMax;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox txtNumericMin;
        private System.Windows.Forms.CheckBox ckNumRequireResponse;
        private System.Windows.Forms.CheckBox ckAllowDecimal;
        private System.Windows.Forms.Label lblNumericMax;
        private System.Windows.Forms.Label lblNumericMin;
        private System.Windows.Forms.GroupBox groupNumeric;
        private System.Windows.Forms.GroupBox groupCheckbox;
        private BRASATEC.Desktop.WinForms.Core.MultiPanel multiPanel1;
        private BRASATEC.Desktop.WinForms.Core.MultiPanelPage panelCheckboxSettings;
        private BRASATEC.Desktop.WinForms.Core.MultiPanelPage panelSelectSettings;
        private BRASATEC.Desktop.WinForms.Core.MultiPanelPage panelNumericTextSettings;
        private BRASATEC.Desktop.WinForms.Core.MultiPanelPage panelTextboxSettings;
        private BRASATEC.Desktop.WinForms.Core.MultiPanelPage panelTextAreaSettings;
        private System.Windows.Forms.Label lblTextMaxChars;
        private System.Windows.Forms.Label lblTextMinChars;
        private System.Windows.Forms.Label lblNumCheckboxes;
        private System.Windows.Forms.TextBox txtNumCheckboxes;
        private BRASATEC.Desktop.WinForms.Core.MultiPanelPage panelHiddenSettings;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox txtNumericNA;
        private System.Windows.Forms.Label lblNumericNA;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox txtTextMinChars;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox txtTextMaxChars;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox txtTextAreaMaxChars;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox txtTextAreaMinChars;
        private BRASATEC.Desktop.WinForms.Core.MultiPanelPage panelRadioSettings;
        private System.Windows.Forms.GroupBox groupRadio;
        private System.Windows.Forms.ComboBox cboRadioDataType;
        private System.Windows.Forms.CheckBox ckRadioRequireResponse;
        private System.Windows.Forms.ComboBox cboComboDataType;
        private System.Windows.Forms.GroupBox groupHidden;
        private System.Windows.Forms.ComboBox cboHiddenDataType;
        private System.Windows.Forms.Label lblDataTypeRadio;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;

        protected override void Dispose(bool Disposing)
        {
            if (Disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(Disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddFreeFormatVariableForm));
            this.tipMain = new System.Windows.Forms.ToolTip(this.components);
            this.txtErrName = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.cbType = new System.Windows.Forms.ComboBox();
            this.lblName = new System.Windows.Forms.Label();
            this.lblType = new System.Windows.Forms.Label();
            this.lblErrName = new System.Windows.Forms.Label();
            this.btCancel = new System.Windows.Forms.Button();
            this.btOK = new System.Windows.Forms.Button();
            this.multiPanel1 = new BRASATEC.Desktop.WinForms.Core.MultiPanel();
            this.panelRadioSettings = new BRASATEC.Desktop.WinForms.Core.MultiPanelPage();
            this.groupRadio = new System.Windows.Forms.GroupBox();
            this.lblDataTypeRadio = new System.Windows.Forms.Label();
            this.cboRadioDataType = new System.Windows.Forms.ComboBox();
            this.ckRadioRequireResponse = new System.Windows.Forms.CheckBox();
            this.panelCheckboxSettings = new BRASATEC.Desktop.WinForms.Core.MultiPanelPage();
            this.groupCheckbox = new System.Windows.Forms.GroupBox();
            this.lblNumCheckboxes = new System.Windows.Forms.Label();
            this.txtNumCheckboxes = new System.Windows.Forms.TextBox();
            this.txtMaxChecks = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
            this.txtMinChecks = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
            this.rdCheckRange = new System.Windows.Forms.RadioButton();
            this.rdCheckNoRange = new System.Windows.Forms.RadioButton();
            this.lblMaxChecks = new System.Windows.Forms.Label();
            this.lblMinChecks = new System.Windows.Forms.Label();
            this.panelSelectSettings = new BRASATEC.Desktop.WinForms.Core.MultiPanelPage();
            this.groupSelect = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cboComboDataType = new System.Windows.Forms.ComboBox();
            this.ckRequireCombo = new System.Windows.Forms.CheckBox();
            this.lblDefResponseDef = new System.Windows.Forms.Label();
            this.panelNumericTextSettings = new BRASATEC.Desktop.WinForms.Core.MultiPanelPage();
            this.groupNumeric = new System.Windows.Forms.GroupBox();
            this.txtNumericNA = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
            this.lblNumericNA = new System.Windows.Forms.Label();
            this.txtNumericMax = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
            this.txtNumericMin = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
            this.ckNumRequireResponse = new System.Windows.Forms.CheckBox();
            this.ckAllowDecimal = new System.Windows.Forms.CheckBox();
            this.lblNumericMax = new System.Windows.Forms.Label();
            this.lblNumericMin = new System.Windows.Forms.Label();
            this.panelTextboxSettings = new BRASATEC.Desktop.WinForms.Core.MultiPanelPage();
            this.groupText = new System.Windows.Forms.GroupBox();
            this.txtTextMaxChars = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
            this.txtTextMinChars = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
            this.lblTextMaxChars = new System.Windows.Forms.Label();
            this.lblTextMinChars = new System.Windows.Forms.Label();
            this.ckTextRequireResponse = new System.Windows.Forms.CheckBox();
            this.panelTextAreaSettings = new BRASATEC.Desktop.WinForms.Core.MultiPanelPage();
            this.groupTextArea = new System.Windows.Forms.GroupBox();
            this.txtTextAreaMaxChars = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
            this.txtTextAreaMinChars = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
            this.ckTextAreaRequireResponse = new System.Windows.Forms.CheckBox();
            this.lblTextAreaMinChars = new System.Windows.Forms.Label();
            this.lblTextAreaMaxChars = new System.Windows.Forms.Label();
            this.panelHiddenSettings = new BRASATEC.Desktop.WinForms.Core.MultiPanelPage();
            this.groupHidden = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cboHiddenDataType = new System.Windows.Forms.ComboBox();
            this.txtVariableName = new BRASATEC.Desktop.WinForms.Core.FixedPrefixRichTextBox();
            this.multiPanel1.SuspendLayout();
            this.panelRadioSettings.SuspendLayout();
            this.groupRadio.SuspendLayout();
            this.panelCheckboxSettings.SuspendLayout();
            this.groupCheckbox.SuspendLayout();
            this.panelSelectSettings.SuspendLayout();
            this.groupSelect.SuspendLayout();
            this.panelNumericTextSettings.SuspendLayout();
            this.groupNumeric.SuspendLayout();
            this.panelTextboxSettings.SuspendLayout();
            this.groupText.SuspendLayout();
            this.panelTextAreaSettings.SuspendLayout();
            this.groupTextArea.SuspendLayout();
            this.panelHiddenSettings.SuspendLayout();
            this.groupHidden.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtErrName
            // 
            this.txtErrName.AcceptsTab = false;
            this.txtErrName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtErrName.BracketHighlightingInclusive = true;
            this.txtErrName.BracketHighlightingVisible = true;
            document1.Multiline = false;
            this.txtErrName.Document = document1;
            this.txtErrName.IndicatorMarginVisible = false;
            this.txtErrName.Location = new System.Drawing.Point(12, 122);
            this.txtErrName.Name = "txtErrName";
            this.txtErrName.ScrollBarType = ((ActiproSoftware.SyntaxEditor.ScrollBarType)(6));
            this.txtErrName.SelectionMarginWidth = 5;
            this.txtErrName.Size = new System.Drawing.Size(470, 22);
            this.txtErrName.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this.txtErrName.TabIndex = 5;
            // 
            // cbType
            // 
            this.cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbType.Items.AddRange(new object[] {
            "radio",
            "checkbox",
            "select (Dropdown)",
            "text (Numeric)",
            "text (Text Box)",
            "textarea",
            "hidden"});
            this.cbType.Location = new System.Drawing.Point(12, 25);
            this.cbType.Name = "cbType";
            this.cbType.Size = new System.Drawing.Size(169, 21);
            this.cbType.TabIndex = 1;
            this.cbType.SelectedIndexChanged += new System.EventHandler(this.cbType_SelectedIndexChanged);
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(12, 60);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(76, 13);
            this.lblName.TabIndex = 2;
            this.lblName.Text = "Variable Name";
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.Location = new System.Drawing.Point(12, 9);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(72, 13);
            this.lblType.TabIndex = 0;
            this.lblType.Text = "Variable Type";
            // 
            // lblErrName
            // 
            this.lblErrName.AutoSize = true;
            this.lblErrName.Location = new System.Drawing.Point(12, 106);
            this.lblErrName.Name = "lblErrName";
            this.lblErrName.Size = new System.Drawing.Size(53, 13);
            this.lblErrName.TabIndex = 4;
            this.lblErrName.Text = "Error Text";
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(393, 335);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(89, 25);
            this.btCancel.TabIndex = 8;
            this.btCancel.Text = "&Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btOK
            // 
            this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btOK.Location = new System.Drawing.Point(298, 335);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(89, 25);
            this.btOK.TabIndex = 7;
            this.btOK.Text = "&OK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // multiPanel1
            // 
            this.multiPanel1.Controls.Add(this.panelRadioSettings);
            this.multiPanel1.Controls.Add(this.panelCheckboxSettings);
            this.multiPanel1.Controls.Add(this.panelSelectSettings);
            this.multiPanel1.Controls.Add(this.panelNumericTextSettings);
            this.multiPanel1.Controls.Add(this.panelTextboxSettings);
            this.multiPanel1.Controls.Add(this.panelTextAreaSettings);
            this.multiPanel1.Controls.Add(this.panelHiddenSettings);
            this.multiPanel1.Location = new System.Drawing.Point(12, 162);
            this.multiPanel1.Name = "multiPanel1";
            this.multiPanel1.SelectedPage = this.panelHiddenSettings;
            this.multiPanel1.Size = new System.Drawing.Size(470, 167);
            this.multiPanel1.TabIndex = 6;
            // 
            // panelRadioSettings
            // 
            this.panelRadioSettings.Controls.Add(this.groupRadio);
            this.panelRadioSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRadioSettings.Location = new System.Drawing.Point(0, 0);
            this.panelRadioSettings.Name = "panelRadioSettings";
            this.panelRadioSettings.Size = new System.Drawing.Size(470, 167);
            this.panelRadioSettings.TabIndex = 0;
            this.panelRadioSettings.Text = "multiPanelPage1";
            // 
            // groupRadio
            // 
            this.groupRadio.Controls.Add(this.lblDataTypeRadio);
            this.groupRadio.Controls.Add(this.cboRadioDataType);
            this.groupRadio.Controls.Add(this.ckRadioRequireResponse);
            this.groupRadio.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupRadio.Location = new System.Drawing.Point(0, 0);
            this.groupRadio.Name = "groupRadio";
            this.groupRadio.Size = new System.Drawing.Size(470, 167);
            this.groupRadio.TabIndex = 0;
            this.groupRadio.TabStop = false;
            this.groupRadio.Text = "RADIO Parameters";
            // 
            // lblDataTypeRadio
            // 
            this.lblDataTypeRadio.Location = new System.Drawing.Point(12, 40);
            this.lblDataTypeRadio.Name = "lblDataTypeRadio";
            this.lblDataTypeRadio.Size = new System.Drawing.Size(172, 23);
            this.lblDataTypeRadio.TabIndex = 2;
            this.lblDataTypeRadio.Text = "Data Type";
            this.lblDataTypeRadio.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cboRadioDataType
            // 
            this.cboRadioDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRadioDataType.FormattingEnabled = true;
            this.cboRadioDataType.Items.AddRange(new object[] {
            "Whole Number",
            "Decimal Number",
            "Text"});
            this.cboRadioDataType.Location = new System.Drawing.Point(30, 66);
            this.cboRadioDataType.Name = "cboRadioDataType";
            this.cboRadioDataType.Size = new System.Drawing.Size(154, 21);
            this.cboRadioDataType.TabIndex = 1;
            // 
            // ckRadioRequireResponse
            // 
            this.ckRadioRequireResponse.AutoSize = true;
            this.ckRadioRequireResponse.Location = new System.Drawing.Point(15, 20);
            this.ckRadioRequireResponse.Name = "ckRadioRequireResponse";
            this.ckRadioRequireResponse.Size = new System.Drawing.Size(109, 17);
            this.ckRadioRequireResponse.TabIndex = 0;
            this.ckRadioRequireResponse.Text = "Require response";
            this.ckRadioRequireResponse.UseVisualStyleBackColor = true;
            // 
            // panelCheckboxSettings
            // 
            this.panelCheckboxSettings.Controls.Add(this.groupCheckbox);
            this.panelCheckboxSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCheckboxSettings.Location = new System.Drawing.Point(0, 0);
            this.panelCheckboxSettings.Name = "panelCheckboxSettings";
            this.panelCheckboxSettings.Size = new System.Drawing.Size(470, 167);
            this.panelCheckboxSettings.TabIndex = 1;
            this.panelCheckboxSettings.Text = "multiPanelPage1";
            // 
            // groupCheckbox
            // 
            this.groupCheckbox.Controls.Add(this.lblNumCheckboxes);
            this.groupCheckbox.Controls.Add(this.txtNumCheckboxes);
            this.groupCheckbox.Controls.Add(this.txtMaxChecks);
            this.groupCheckbox.Controls.Add(this.txtMinChecks);
            this.groupCheckbox.Controls.Add(this.rdCheckRange);
            this.groupCheckbox.Controls.Add(this.rdCheckNoRange);
            this.groupCheckbox.Controls.Add(this.lblMaxChecks);
            this.groupCheckbox.Controls.Add(this.lblMinChecks);
            this.groupCheckbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupCheckbox.Location = new System.Drawing.Point(0, 0);
            this.groupCheckbox.Name = "groupCheckbox";
            this.groupCheckbox.Size = new System.Drawing.Size(470, 167);
            this.groupCheckbox.TabIndex = 0;
            this.groupCheckbox.TabStop = false;
            this.groupCheckbox.Text = "CHECKBOX Parameters";
            // 
            // lblNumCheckboxes
            // 
            this.lblNumCheckboxes.AutoSize = true;
            this.lblNumCheckboxes.Location = new System.Drawing.Point(12, 23);
            this.lblNumCheckboxes.Name = "lblNumCheckboxes";
            this.lblNumCheckboxes.Size = new System.Drawing.Size(139, 13);
            this.lblNumCheckboxes.TabIndex = 0;
            this.lblNumCheckboxes.Text = "Number of response options";
            // 
            // txtNumCheckboxes
            // 
            this.txtNumCheckboxes.Location = new System.Drawing.Point(157, 20);
            this.txtNumCheckboxes.Name = "txtNumCheckboxes";
            this.txtNumCheckboxes.Size = new System.Drawing.Size(50, 20);
            this.txtNumCheckboxes.TabIndex = 1;
            // 
            // txtMaxChecks
            // 
            this.txtMaxChecks.AllowDecimal = false;
            this.txtMaxChecks.AllowEmpty = false;
            this.txtMaxChecks.AllowNegative = true;
            this.txtMaxChecks.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaxChecks.HtmlToolbar = false;
            this.txtMaxChecks.Location = new System.Drawing.Point(255, 92);
            this.txtMaxChecks.Name = "txtMaxChecks";
            this.txtMaxChecks.Numeric = false;
            this.txtMaxChecks.Size = new System.Drawing.Size(65, 25);
            this.txtMaxChecks.TabIndex = 7;
            // 
            // txtMinChecks
            // 
            this.txtMinChecks.AllowDecimal = false;
            this.txtMinChecks.AllowEmpty = false;
            this.txtMinChecks.AllowNegative = true;
            this.txtMinChecks.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMinChecks.HtmlToolbar = false;
            this.txtMinChecks.Location = new System.Drawing.Point(103, 92);
            this.txtMinChecks.Name = "txtMinChecks";
            this.txtMinChecks.Numeric = false;
            this.txtMinChecks.Size = new System.Drawing.Size(65, 25);
            this.txtMinChecks.TabIndex = 5;
            // 
            // rdCheckRange
            // 
            this.rdCheckRange.AutoSize = true;
            this.rdCheckRange.Location = new System.Drawing.Point(15, 69);
            this.rdCheckRange.Name = "rdCheckRange";
            this.rdCheckRange.Size = new System.Drawing.Size(442, 17);
            this.rdCheckRange.TabIndex = 3;
            this.rdCheckRange.TabStop = true;
            this.rdCheckRange.Text = "Force Respondent to check a certain number of checkboxes (within the specified range)";
            this.rdCheckRange.UseVisualStyleBackColor = true;
            this.rdCheckRange.CheckedChanged += new System.EventHandler(this.rdCheckRange_CheckedChanged);
            // 
            // rdCheckNoRange
            // 
            this.rdCheckNoRange.AutoSize = true;
            this.rdCheckNoRange.Location = new System.Drawing.Point(15, 46);
            this.rdCheckNoRange.Name = "rdCheckNoRange";
            this.rdCheckNoRange.Size = new System.Drawing.Size(406, 17);
            this.rdCheckNoRange.TabIndex = 2;
            this.rdCheckNoRange.TabStop = true;
            this.rdCheckNoRange.Text = "Allow Respondent to check any number of checkboxes (from none to all of them)";
            this.rdCheckNoRange.UseVisualStyleBackColor = true;
            this.rdCheckNoRange.CheckedChanged += new System.EventHandler(this.rdCheckRange_CheckedChanged);
            // 
            // lblMaxChecks
            // 
            this.lblMaxChecks.AutoSize = true;
            this.lblMaxChecks.Location = new System.Drawing.Point(183, 98);
            this.lblMaxChecks.Name = "lblMaxChecks";
            this.lblMaxChecks.Size = new System.Drawing.Size(66, 13);
            this.lblMaxChecks.TabIndex = 6;
            this.lblMaxChecks.Text = "Max Checks";
            this.lblMaxChecks.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblMinChecks
            // 
            this.lblMinChecks.AutoSize = true;
            this.lblMinChecks.Location = new System.Drawing.Point(35, 98);
            this.lblMinChecks.Name = "lblMinChecks";
            this.lblMinChecks.Size = new System.Drawing.Size(63, 13);
            this.lblMinChecks.TabIndex = 4;
            this.lblMinChecks.Text = "Min Checks";
            this.lblMinChecks.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // panelSelectSettings
            // 
            this.panelSelectSettings.Controls.Add(this.groupSelect);
            this.panelSelectSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSelectSettings.Location = new System.Drawing.Point(0, 0);
            this.panelSelectSettings.Name = "panelSelectSettings";
            this.panelSelectSettings.Size = new System.Drawing.Size(470, 167);
            this.panelSelectSettings.TabIndex = 2;
            this.panelSelectSettings.Text = "multiPanelPage1";
            // 
            // groupSelect
            // 
            this.groupSelect.Controls.Add(this.label1);
            this.groupSelect.Controls.Add(this.cboComboDataType);
            this.groupSelect.Controls.Add(this.ckRequireCombo);
            this.groupSelect.Controls.Add(this.lblDefResponseDef);
            this.groupSelect.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupSelect.Location = new System.Drawing.Point(0, 0);
            this.groupSelect.Name = "groupSelect";
            this.groupSelect.Size = new System.Drawing.Size(470, 167);
            this.groupSelect.TabIndex = 0;
            this.groupSelect.TabStop = false;
            this.groupSelect.Text = "SELECT Parameters";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 128);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(82, 23);
            this.label1.TabIndex = 3;
            this.label1.Text = "Data Type";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cboComboDataType
            // 
            this.cboComboDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboComboDataType.FormattingEnabled = true;
            this.cboComboDataType.Items.AddRange(new object[] {
            "Whole Number",
            "Decimal Number",
            "Text"});
            this.cboComboDataType.Location = new System.Drawing.Point(100, 130);
            this.cboComboDataType.Name = "cboComboDataType";
            this.cboComboDataType.Size = new System.Drawing.Size(154, 21);
            this.cboComboDataType.TabIndex = 2;
            // 
            // ckRequireCombo
            // 
            this.ckRequireCombo.AutoSize = true;
            this.ckRequireCombo.Location = new System.Drawing.Point(15, 20);
            this.ckRequireCombo.Name = "ckRequireCombo";
            this.ckRequireCombo.Size = new System.Drawing.Size(109, 17);
            this.ckRequireCombo.TabIndex = 0;
            this.ckRequireCombo.Text = "Require response";
            this.ckRequireCombo.UseVisualStyleBackColor = true;
            // 
            // lblDefResponseDef
            // 
            this.lblDefResponseDef.Location = new System.Drawing.Point(34, 40);
            this.lblDefResponseDef.Name = "lblDefResponseDef";
            this.lblDefResponseDef.Size = new System.Drawing.Size(417, 81);
            this.lblDefResponseDef.TabIndex = 1;
            this.lblDefResponseDef.Text = resources.GetString("lblDefResponseDef.Text");
            // 
            // panelNumericTextSettings
            // 
            this.panelNumericTextSettings.Controls.Add(this.groupNumeric);
            this.panelNumericTextSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelNumericTextSettings.Location = new System.Drawing.Point(0, 0);
            this.panelNumericTextSettings.Name = "panelNumericTextSettings";
            this.panelNumericTextSettings.Size = new System.Drawing.Size(470, 167);
            this.panelNumericTextSettings.TabIndex = 3;
            this.panelNumericTextSettings.Text = "multiPanelPage1";
            // 
            // groupNumeric
            // 
            this.groupNumeric.Controls.Add(this.txtNumericNA);
            this.groupNumeric.Controls.Add(this.lblNumericNA);
            this.groupNumeric.Controls.Add(this.txtNumericMax);
            this.groupNumeric.Controls.Add(this.txtNumericMin);
            this.groupNumeric.Controls.Add(this.ckNumRequireResponse);
            this.groupNumeric.Controls.Add(this.ckAllowDecimal);
            this.groupNumeric.Controls.Add(this.lblNumericMax);
            this.groupNumeric.Controls.Add(this.lblNumericMin);
            this.groupNumeric.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupNumeric.Location = new System.Drawing.Point(0, 0);
            this.groupNumeric.Name = "groupNumeric";
            this.groupNumeric.Size = new System.Drawing.Size(470, 167);
            this.groupNumeric.TabIndex = 0;
            this.groupNumeric.TabStop = false;
            this.groupNumeric.Text = "TEXT (Numeric) Parameters";
            // 
            // txtNumericNA
            // 
            this.txtNumericNA.AllowDecimal = false;
            this.txtNumericNA.AllowEmpty = false;
            this.txtNumericNA.AllowNegative = true;
            this.txtNumericNA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNumericNA.HtmlToolbar = false;
            this.txtNumericNA.Location = new System.Drawing.Point(96, 128);
            this.txtNumericNA.Name = "txtNumericNA";
            this.txtNumericNA.Numeric = false;
            this.txtNumericNA.Size = new System.Drawing.Size(193, 25);
            this.txtNumericNA.TabIndex = 7;
            // 
            // lblNumericNA
            // 
            this.lblNumericNA.AutoSize = true;
            this.lblNumericNA.Location = new System.Drawing.Point(33, 134);
            this.lblNumericNA.Name = "lblNumericNA";
            this.lblNumericNA.Size = new System.Drawing.Size(57, 13);
            this.lblNumericNA.TabIndex = 6;
            this.lblNumericNA.Text = "N/A Value";
            // 
            // txtNumericMax
            // 
            this.txtNumericMax.AllowDecimal = false;
            this.txtNumericMax.AllowEmpty = false;
            this.txtNumericMax.AllowNegative = true;
            this.txtNumericMax.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNumericMax.HtmlToolbar = false;
            this.txtNumericMax.Location = new System.Drawing.Point(96, 97);
            this.txtNumericMax.Name = "txtNumericMax";
            this.txtNumericMax.Numeric = false;
            this.txtNumericMax.Size = new System.Drawing.Size(193, 25);
            this.txtNumericMax.TabIndex = 5;
            // 
            // txtNumericMin
            // 
            this.txtNumericMin.AllowDecimal = false;
            this.txtNumericMin.AllowEmpty = false;
            this.txtNumericMin.AllowNegative = true;
            this.txtNumericMin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNumericMin.HtmlToolbar = false;
            this.txtNumericMin.Location = new System.Drawing.Point(96, 66);
            this.txtNumericMin.Name = "txtNumericMin";
            this.txtNumericMin.Numeric = false;
            this.txtNumericMin.Size = new System.Drawing.Size(193, 25);
            this.txtNumericMin.TabIndex = 3;
            // 
            // ckNumRequireResponse
            // 
            this.ckNumRequireResponse.AutoSize = true;
            this.ckNumRequireResponse.Location = new System.Drawing.Point(15, 20);
            this.ckNumRequireResponse.Name = "ckNumRequireResponse";
            this.ckNumRequireResponse.Size = new System.Drawing.Size(109, 17);
            this.ckNumRequireResponse.TabIndex = 0;
            this.ckNumRequireResponse.Text = "Require response";
            this.ckNumRequireResponse.UseVisualStyleBackColor = true;
            // 
            // ckAllowDecimal
            // 
            this.ckAllowDecimal.AutoSize = true;
            this.ckAllowDecimal.Location = new System.Drawing.Point(15, 43);
            this.ckAllowDecimal.Name = "ckAllowDecimal";
            this.ckAllowDecimal.Size = new System.Drawing.Size(132, 17);
            this.ckAllowDecimal.TabIndex = 1;
            this.ckAllowDecimal.Text = "Allow decimal answers";
            this.ckAllowDecimal.UseVisualStyleBackColor = true;
            // 
            // lblNumericMax
            // 
            this.lblNumericMax.AutoSize = true;
            this.lblNumericMax.Location = new System.Drawing.Point(9, 103);
            this.lblNumericMax.Name = "lblNumericMax";
            this.lblNumericMax.Size = new System.Drawing.Size(81, 13);
            this.lblNumericMax.TabIndex = 4;
            this.lblNumericMax.Text = "Maximum Value";
            // 
            // lblNumericMin
            // 
            this.lblNumericMin.AutoSize = true;
            this.lblNumericMin.Location = new System.Drawing.Point(12, 72);
            this.lblNumericMin.Name = "lblNumericMin";
            this.lblNumericMin.Size = new System.Drawing.Size(78, 13);
            this.lblNumericMin.TabIndex = 2;
            this.lblNumericMin.Text = "Minimum Value";
            // 
            // panelTextboxSettings
            // 
            this.panelTextboxSettings.Controls.Add(this.groupText);
            this.panelTextboxSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTextboxSettings.Location = new System.Drawing.Point(0, 0);
            this.panelTextboxSettings.Name = "panelTextboxSettings";
            this.panelTextboxSettings.Size = new System.Drawing.Size(470, 167);
            this.panelTextboxSettings.TabIndex = 4;
            this.panelTextboxSettings.Text = "multiPanelPage1";
            // 
            // groupText
            // 
            this.groupText.Controls.Add(this.txtTextMaxChars);
            this.groupText.Controls.Add(this.txtTextMinChars);
            this.groupText.Controls.Add(this.lblTextMaxChars);
            this.groupText.Controls.Add(this.lblTextMinChars);
            this.groupText.Controls.Add(this.ckTextRequireResponse);
            this.groupText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupText.Location = new System.Drawing.Point(0, 0);
            this.groupText.Name = "groupText";
            this.groupText.Size = new System.Drawing.Size(470, 167);
            this.groupText.TabIndex = 0;
            this.groupText.TabStop = false;
            this.groupText.Text = "TEXT (Text Box) Parameters";
            // 
            // txtTextMaxChars
            // 
            this.txtTextMaxChars.AllowDecimal = false;
            this.txtTextMaxChars.AllowEmpty = false;
            this.txtTextMaxChars.AllowNegative = true;
            this.txtTextMaxChars.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTextMaxChars.HtmlToolbar = false;
            this.txtTextMaxChars.Location = new System.Drawing.Point(125, 73);
            this.txtTextMaxChars.Name = "txtTextMaxChars";
            this.txtTextMaxChars.Numeric = false;
            this.txtTextMaxChars.Size = new System.Drawing.Size(193, 25);
            this.txtTextMaxChars.TabIndex = 4;
            // 
            // txtTextMinChars
            // 
            this.txtTextMinChars.AllowDecimal = false;
            this.txtTextMinChars.AllowEmpty = false;
            this.txtTextMinChars.AllowNegative = true;
            this.txtTextMinChars.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTextMinChars.HtmlToolbar = false;
            this.txtTextMinChars.Location = new System.Drawing.Point(125, 42);
            this.txtTextMinChars.Name = "txtTextMinChars";
            this.txtTextMinChars.Numeric = false;
            this.txtTextMinChars.Size = new System.Drawing.Size(193, 25);
            this.txtTextMinChars.TabIndex = 2;
            // 
            // lblTextMaxChars
            // 
            this.lblTextMaxChars.AutoSize = true;
            this.lblTextMaxChars.Location = new System.Drawing.Point(12, 79);
            this.lblTextMaxChars.Name = "lblTextMaxChars";
            this.lblTextMaxChars.Size = new System.Drawing.Size(104, 13);
            this.lblTextMaxChars.TabIndex = 3;
            this.lblTextMaxChars.Text = "Maximum characters";
            // 
            // lblTextMinChars
            // 
            this.lblTextMinChars.AutoSize = true;
            this.lblTextMinChars.Location = new System.Drawing.Point(12, 48);
            this.lblTextMinChars.Name = "lblTextMinChars";
            this.lblTextMinChars.Size = new System.Drawing.Size(101, 13);
            this.lblTextMinChars.TabIndex = 1;
            this.lblTextMinChars.Text = "Minimum characters";
            // 
            // ckTextRequireResponse
            // 
            this.ckTextRequireResponse.AutoSize = true;
            this.ckTextRequireResponse.Location = new System.Drawing.Point(15, 20);
            this.ckTextRequireResponse.Name = "ckTextRequireResponse";
            this.ckTextRequireResponse.Size = new System.Drawing.Size(109, 17);
            this.ckTextRequireResponse.TabIndex = 0;
            this.ckTextRequireResponse.Text = "Require response";
            this.ckTextRequireResponse.UseVisualStyleBackColor = true;
            this.ckTextRequireResponse.CheckedChanged += new System.EventHandler(this.ckTextRequireResponse_CheckedChanged);
            // 
            // panelTextAreaSettings
            // 
            this.panelTextAreaSettings.Controls.Add(this.groupTextArea);
            this.panelTextAreaSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTextAreaSettings.Location = new System.Drawing.Point(0, 0);
            this.panelTextAreaSettings.Name = "panelTextAreaSettings";
            this.panelTextAreaSettings.Size = new System.Drawing.Size(470, 167);
            this.panelTextAreaSettings.TabIndex = 5;
            this.panelTextAreaSettings.Text = "multiPanelPage1";
            // 
            // groupTextArea
            // 
            this.groupTextArea.Controls.Add(this.txtTextAreaMaxChars);
            this.groupTextArea.Controls.Add(this.txtTextAreaMinChars);
            this.groupTextArea.Controls.Add(this.ckTextAreaRequireResponse);
            this.groupTextArea.Controls.Add(this.lblTextAreaMinChars);
            this.groupTextArea.Controls.Add(this.lblTextAreaMaxChars);
            this.groupTextArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupTextArea.Location = new System.Drawing.Point(0, 0);
            this.groupTextArea.Name = "groupTextArea";
            this.groupTextArea.Size = new System.Drawing.Size(470, 167);
            this.groupTextArea.TabIndex = 0;
            this.groupTextArea.TabStop = false;
            this.groupTextArea.Text = "TEXTAREA Parameters";
            // 
            // txtTextAreaMaxChars
            // 
            this.txtTextAreaMaxChars.AllowDecimal = false;
            this.txtTextAreaMaxChars.AllowEmpty = false;
            this.txtTextAreaMaxChars.AllowNegative = true;
            this.txtTextAreaMaxChars.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTextAreaMaxChars.HtmlToolbar = false;
            this.txtTextAreaMaxChars.Location = new System.Drawing.Point(125, 76);
            this.txtTextAreaMaxChars.Name = "txtTextAreaMaxChars";
            this.txtTextAreaMaxChars.Numeric = false;
            this.txtTextAreaMaxChars.Size = new System.Drawing.Size(193, 25);
            this.txtTextAreaMaxChars.TabIndex = 4;
            // 
            // txtTextAreaMinChars
            // 
            this.txtTextAreaMinChars.AllowDecimal = false;
            this.txtTextAreaMinChars.AllowEmpty = false;
            this.txtTextAreaMinChars.AllowNegative = true;
            this.txtTextAreaMinChars.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTextAreaMinChars.HtmlToolbar = false;
            this.txtTextAreaMinChars.Location = new System.Drawing.Point(125, 43);
            this.txtTextAreaMinChars.Name = "txtTextAreaMinChars";
            this.txtTextAreaMinChars.Numeric = false;
            this.txtTextAreaMinChars.Size = new System.Drawing.Size(193, 25);
            this.txtTextAreaMinChars.TabIndex = 2;
            // 
            // ckTextAreaRequireResponse
            // 
            this.ckTextAreaRequireResponse.AutoSize = true;
            this.ckTextAreaRequireResponse.Location = new System.Drawing.Point(15, 20);
            this.ckTextAreaRequireResponse.Name = "ckTextAreaRequireResponse";
            this.ckTextAreaRequireResponse.Size = new System.Drawing.Size(109, 17);
            this.ckTextAreaRequireResponse.TabIndex = 0;
            this.ckTextAreaRequireResponse.Text = "Require response";
            this.ckTextAreaRequireResponse.UseVisualStyleBackColor = true;
            this.ckTextAreaRequireResponse.CheckedChanged += new System.EventHandler(this.ckTextAreaRequireResponse_CheckedChanged);
            // 
            // lblTextAreaMinChars
            // 
            this.lblTextAreaMinChars.AutoSize = true;
            this.lblTextAreaMinChars.Location = new System.Drawing.Point(12, 49);
            this.lblTextAreaMinChars.Name = "lblTextAreaMinChars";
            this.lblTextAreaMinChars.Size = new System.Drawing.Size(102, 13);
            this.lblTextAreaMinChars.TabIndex = 1;
            this.lblTextAreaMinChars.Text = "Minimum Characters";
            this.lblTextAreaMinChars.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblTextAreaMaxChars
            // 
            this.lblTextAreaMaxChars.AutoSize = true;
            this.lblTextAreaMaxChars.Location = new System.Drawing.Point(12, 82);
            this.lblTextAreaMaxChars.Name = "lblTextAreaMaxChars";
            this.lblTextAreaMaxChars.Size = new System.Drawing.Size(105, 13);
            this.lblTextAreaMaxChars.TabIndex = 3;
            this.lblTextAreaMaxChars.Text = "Maximum Characters";
            this.lblTextAreaMaxChars.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // panelHiddenSettings
            // 
            this.panelHiddenSettings.Controls.Add(this.groupHidden);
            this.panelHiddenSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelHiddenSettings.Location = new System.Drawing.Point(0, 0);
            this.panelHiddenSettings.Name = "panelHiddenSettings";
            this.panelHiddenSettings.Size = new System.Drawing.Size(470, 167);
            this.panelHiddenSettings.TabIndex = 6;
            this.panelHiddenSettings.Text = "";
            // 
            // groupHidden
            // 
            this.groupHidden.Controls.Add(this.label2);
            this.groupHidden.Controls.Add(this.cboHiddenDataType);
            this.groupHidden.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupHidden.Location = new System.Drawing.Point(0, 0);
            this.groupHidden.Name = "groupHidden";
            this.groupHidden.Size = new System.Drawing.Size(470, 167);
            this.groupHidden.TabIndex = 0;
            this.groupHidden.TabStop = false;
            this.groupHidden.Text = "HIDDEN Parameters";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(172, 23);
            this.label2.TabIndex = 4;
            this.label2.Text = "Data Type";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cboHiddenDataType
            // 
            this.cboHiddenDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboHiddenDataType.FormattingEnabled = true;
            this.cboHiddenDataType.Items.AddRange(new object[] {
            "Whole Number",
            "Decimal Number",
            "Text"});
            this.cboHiddenDataType.Location = new System.Drawing.Point(26, 51);
            this.cboHiddenDataType.Name = "cboHiddenDataType";
            this.cboHiddenDataType.Size = new System.Drawing.Size(154, 21);
            this.cboHiddenDataType.TabIndex = 3;
            // 
            // txtVariableName
            // 
            this.txtVariableName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtVariableName.Location = new System.Drawing.Point(12, 76);
            this.txtVariableName.Multiline = false;
            this.txtVariableName.Name = "txtVariableName";
            this.txtVariableName.Prefix = "Prefix_";
            this.txtVariableName.PrefixColor = System.Drawing.SystemColors.GrayText;
            this.txtVariableName.Size = new System.Drawing.Size(470, 19);
            this.txtVariableName.TabIndex = 3;
            this.txtVariableName.Text = "";
            // 
            // AddFreeFormatVariableForm
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(494, 372);
            this.ControlBox = false;
            this.Controls.Add(this.multiPanel1);
            this.Controls.Add(this.txtErrName);
            this.Controls.Add(this.lblErrName);
            this.Controls.Add(this.txtVariableName);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.cbType);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.btOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "AddFreeFormatVariableForm";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Free Format Variable";
            this.Load += new System.EventHandler(this.AddFreeFormatVariableForm_Load);
            this.multiPanel1.ResumeLayout(false);
            this.panelRadioSettings.ResumeLayout(false);
            this.groupRadio.ResumeLayout(false);
            this.groupRadio.PerformLayout();
            this.panelCheckboxSettings.ResumeLayout(false);
            this.groupCheckbox.ResumeLayout(false);
            this.groupCheckbox.PerformLayout();
            this.panelSelectSettings.ResumeLayout(false);
            this.groupSelect.ResumeLayout(false);
            this.groupSelect.PerformLayout();
            this.panelNumericTextSettings.ResumeLayout(false);
            this.groupNumeric.ResumeLayout(false);
            this.groupNumeric.PerformLayout();
            this.panelTextboxSettings.ResumeLayout(false);
            this.groupText.ResumeLayout(false);
            this.groupText.PerformLayout();
            this.panelTextAreaSettings.ResumeLayout(false);
            this.groupTextArea.ResumeLayout(false);
            this.groupTextArea.PerformLayout();
            this.panelHiddenSettings.ResumeLayout(false);
            this.groupHidden.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
