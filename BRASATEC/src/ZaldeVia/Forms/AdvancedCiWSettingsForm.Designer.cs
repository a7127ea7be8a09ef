namespace BRASATEC.ZaldeVia.Forms
{
    partial class AdvancedCiWSettingsForm
    {
        private System.Windows.Forms.Button cmdHelp;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.TabControl tabSettings;
        private System.Windows.Forms.TabPage Tab1;
        private System.Windows.Forms.GroupBox fraErrorString;
        private System.Windows.Forms.Label lblErrorString;
        private System.Windows.Forms.PictureBox imgErrorStringTip;
        private System.Windows.Forms.TabPage Tab2;
        private System.Windows.Forms.GroupBox fraConstSumInputBoxWidth;
        private BRASATEC.ZaldeVia.Controls.ScriptTextBox txtConstSumInputBoxWidth;
        private System.Windows.Forms.Label lblConstSumInputBoxWidthUnits;
        private System.Windows.Forms.Label lblConstSumInputBoxWidthInstructions;
        private System.Windows.Forms.Label lblConstSumInputBoxWidth;
        private System.Windows.Forms.GroupBox fraErrorRange;
        private BRASATEC.ZaldeVia.Controls.ScriptTextBox txtErrorRangeOver;
        private BRASATEC.ZaldeVia.Controls.ScriptTextBox txtErrorRangeUnder;
        private System.Windows.Forms.Label _lblErrorRangeInstructions_0;
        private System.Windows.Forms.Label lblErrorRangeUnder;
        private System.Windows.Forms.Label lblErrorRangeOver;
        private System.Windows.Forms.Label _lblErrorRangeInstructions_1;
        private System.Windows.Forms.TabPage Tab3;
        private System.Windows.Forms.GroupBox fraNumInputBoxWidth;
        private BRASATEC.ZaldeVia.Controls.ScriptTextBox txtNumInputBoxWidth;
        private System.Windows.Forms.Label lblNumInputBoxWidth;
        private System.Windows.Forms.Label lblNumInputBoxWidthInstructions;
        private System.Windows.Forms.Label lblNumInputBoxWidthUnits;
        private System.Windows.Forms.TabPage Tab4;
        private System.Windows.Forms.GroupBox fraHtmlHead;
        private System.Windows.Forms.Button cmdEditHtmlHead;
        private System.Windows.Forms.Label lblHtmlHeadInstructions;
        private System.Windows.Forms.TabPage Tab5;
        private System.Windows.Forms.GroupBox fraJavaScript;
        private System.Windows.Forms.ComboBox cboJScriptShellCallOrder;
        private System.Windows.Forms.GroupBox fraJavaScriptCode;
        private System.Windows.Forms.Button cmdEditJavaScript;
        private System.Windows.Forms.Label lblJScriptLine2;
        private System.Windows.Forms.Label lblJScriptLine1;
        private System.Windows.Forms.Label lblJScriptLine3;
        private System.Windows.Forms.CheckBox chkCallJavaScript;
        private System.Windows.Forms.Label lblCallJavaScript;
        private System.Windows.Forms.Label lblJavaScriptNote;
        private ActiproSoftware.SyntaxEditor.SyntaxEditor txtErrorString;
        private ActiproSoftware.SyntaxEditor.SyntaxEditor txtHtmlHead;
        private ActiproSoftware.SyntaxEditor.SyntaxEditor txtJavaScript;

        private System.Windows.Forms.Label[] lblErrorRangeInstructions = new System.Windows.Forms.Label[2];

        private void InitializelblErrorRangeInstructions()
        {
            lblErrorRangeInstructions[0] = _lblErrorRangeInstructions_0;
            lblErrorRangeInstructions[1] = _lblErrorRangeInstructions_1;
        }

        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedCiWSettingsForm));
            ActiproSoftware.SyntaxEditor.Document document2 = new ActiproSoftware.SyntaxEditor.Document();
            ActiproSoftware.SyntaxEditor.Document document3 = new ActiproSoftware.SyntaxEditor.Document();
            this.cmdHelp = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.tabSettings = new System.Windows.Forms.TabControl();
            this.Tab1 = new System.Windows.Forms.TabPage();
            this.fraErrorString = new System.Windows.Forms.GroupBox();
            this.txtErrorString = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.lblErrorString = new System.Windows.Forms.Label();
            this.imgErrorStringTip = new System.Windows.Forms.PictureBox();
            this.Tab2 = new System.Windows.Forms.TabPage();
            this.fraConstSumInputBoxWidth = new System.Windows.Forms.GroupBox();
            this.txtConstSumInputBoxWidth = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.lblConstSumInputBoxWidthUnits = new System.Windows.Forms.Label();
            this.lblConstSumInputBoxWidthInstructions = new System.Windows.Forms.Label();
            this.lblConstSumInputBoxWidth = new System.Windows.Forms.Label();
            this.fraErrorRange = new System.Windows.Forms.GroupBox();
            this.txtErrorRangeOver = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.txtErrorRangeUnder = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this._lblErrorRangeInstructions_0 = new System.Windows.Forms.Label();
            this.lblErrorRangeUnder = new System.Windows.Forms.Label();
            this.lblErrorRangeOver = new System.Windows.Forms.Label();
            this._lblErrorRangeInstructions_1 = new System.Windows.Forms.Label();
            this.Tab3 = new System.Windows.Forms.TabPage();
            this.fraNumInputBoxWidth = new System.Windows.Forms.GroupBox();
            this.txtNumInputBoxWidth = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.lblNumInputBoxWidth = new System.Windows.Forms.Label();
            this.lblNumInputBoxWidthInstructions = new System.Windows.Forms.Label();
            this.lblNumInputBoxWidthUnits = new System.Windows.Forms.Label();
            this.Tab4 = new System.Windows.Forms.TabPage();
            this.fraHtmlHead = new System.Windows.Forms.GroupBox();
            this.txtHtmlHead = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.cmdEditHtmlHead = new System.Windows.Forms.Button();
            this.lblHtmlHeadInstructions = new System.Windows.Forms.Label();
            this.Tab5 = new System.Windows.Forms.TabPage();
            this.fraJavaScript = new System.Windows.Forms.GroupBox();
            this.cboJScriptShellCallOrder = new System.Windows.Forms.ComboBox();
            this.fraJavaScriptCode = new System.Windows.Forms.GroupBox();
            this.txtJavaScript = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.cmdEditJavaScript = new System.Windows.Forms.Button();
            this.lblJScriptLine2 = new System.Windows.Forms.Label();
            this.lblJScriptLine1 = new System.Windows.Forms.Label();
            this.lblJScriptLine3 = new System.Windows.Forms.Label();
            this.chkCallJavaScript = new System.Windows.Forms.CheckBox();
            this.lblCallJavaScript = new System.Windows.Forms.Label();
            this.lblJavaScriptNote = new System.Windows.Forms.Label();
            this.tabSettings.SuspendLayout();
            this.Tab1.SuspendLayout();
            this.fraErrorString.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgErrorStringTip)).BeginInit();
            this.Tab2.SuspendLayout();
            this.fraConstSumInputBoxWidth.SuspendLayout();
            this.fraErrorRange.SuspendLayout();
            this.Tab3.SuspendLayout();
            this.fraNumInputBoxWidth.SuspendLayout();
            this.Tab4.SuspendLayout();
            this.fraHtmlHead.SuspendLayout();
            this.Tab5.SuspendLayout();
            this.fraJavaScript.SuspendLayout();
            this.fraJavaScriptCode.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdHelp
            // 
            this.cmdHelp.BackColor = System.Drawing.SystemColors.Control;
            this.cmdHelp.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdHelp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdHelp.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_16;
            this.cmdHelp.Location = new System.Drawing.Point(8, 544);
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdHelp.Size = new System.Drawing.Size(25, 25);
            this.cmdHelp.TabIndex = 1;
            this.cmdHelp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdHelp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdHelp.UseVisualStyleBackColor = true;
            this.cmdHelp.Click += new System.EventHandler(this.cmdHelp_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCancel.Location = new System.Drawing.Point(696, 544);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 3;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOK.Location = new System.Drawing.Point(592, 544);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOK.Size = new System.Drawing.Size(89, 25);
            this.cmdOK.TabIndex = 2;
            this.cmdOK.Text = "OK";
            this.cmdOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // tabSettings
            // 
            this.tabSettings.Controls.Add(this.Tab1);
            this.tabSettings.Controls.Add(this.Tab2);
            this.tabSettings.Controls.Add(this.Tab3);
            this.tabSettings.Controls.Add(this.Tab4);
            this.tabSettings.Controls.Add(this.Tab5);
            this.tabSettings.Location = new System.Drawing.Point(8, 8);
            this.tabSettings.Name = "tabSettings";
            this.tabSettings.SelectedIndex = 0;
            this.tabSettings.Size = new System.Drawing.Size(777, 529);
            this.tabSettings.TabIndex = 0;
            this.tabSettings.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabSettings_Selected);
            // 
            // Tab1
            // 
            this.Tab1.Controls.Add(this.fraErrorString);
            this.Tab1.Location = new System.Drawing.Point(4, 22);
            this.Tab1.Name = "Tab1";
            this.Tab1.Size = new System.Drawing.Size(769, 503);
            this.Tab1.TabIndex = 0;
            this.Tab1.Text = "Error Message Settings";
            // 
            // fraErrorString
            // 
            this.fraErrorString.Controls.Add(this.txtErrorString);
            this.fraErrorString.Controls.Add(this.lblErrorString);
            this.fraErrorString.Controls.Add(this.imgErrorStringTip);
            this.fraErrorString.Location = new System.Drawing.Point(3, 3);
            this.fraErrorString.Name = "fraErrorString";
            this.fraErrorString.Size = new System.Drawing.Size(753, 73);
            this.fraErrorString.TabIndex = 0;
            this.fraErrorString.TabStop = false;
            this.fraErrorString.Text = "Error Message Settings";
            // 
            // txtErrorString
            // 
            this.txtErrorString.AcceptsTab = false;
            this.txtErrorString.BracketHighlightingInclusive = true;
            this.txtErrorString.BracketHighlightingVisible = true;
            document1.Multiline = false;
            this.txtErrorString.Document = document1;
            this.txtErrorString.HideSelection = true;
            this.txtErrorString.IndicatorMarginVisible = false;
            this.txtErrorString.Location = new System.Drawing.Point(79, 27);
            this.txtErrorString.Name = "txtErrorString";
            this.txtErrorString.ScrollBarType = (ActiproSoftware.SyntaxEditor.ScrollBarType)6;
            this.txtErrorString.SelectionMarginWidth = 5;
            this.txtErrorString.Size = new System.Drawing.Size(631, 22);
            this.txtErrorString.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this.txtErrorString.TabIndex = 1;
            // 
            // lblErrorString
            // 
            this.lblErrorString.BackColor = System.Drawing.SystemColors.Control;
            this.lblErrorString.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblErrorString.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblErrorString.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblErrorString.Location = new System.Drawing.Point(6, 30);
            this.lblErrorString.Name = "lblErrorString";
            this.lblErrorString.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblErrorString.Size = new System.Drawing.Size(71, 17);
            this.lblErrorString.TabIndex = 0;
            this.lblErrorString.Text = "Error Text";
            this.lblErrorString.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // imgErrorStringTip
            // 
            this.imgErrorStringTip.Cursor = System.Windows.Forms.Cursors.Default;
            this.imgErrorStringTip.Image = global::LighthouseStudio.Core.Properties.Resources.info_24;
            this.imgErrorStringTip.Location = new System.Drawing.Point(719, 25);
            this.imgErrorStringTip.Name = "imgErrorStringTip";
            this.imgErrorStringTip.Size = new System.Drawing.Size(28, 28);
            this.imgErrorStringTip.TabIndex = 5;
            this.imgErrorStringTip.TabStop = false;
            this.imgErrorStringTip.Click += new System.EventHandler(this.imgErrorStringTip_Click);
            // 
            // Tab2
            // 
            this.Tab2.Controls.Add(this.fraConstSumInputBoxWidth);
            this.Tab2.Controls.Add(this.fraErrorRange);
            this.Tab2.Location = new System.Drawing.Point(4, 22);
            this.Tab2.Name = "Tab2";
            this.Tab2.Size = new System.Drawing.Size(769, 503);
            this.Tab2.TabIndex = 1;
            this.Tab2.Text = "Constant Sum Settings";
            // 
            // fraConstSumInputBoxWidth
            // 
            this.fraConstSumInputBoxWidth.Controls.Add(this.txtConstSumInputBoxWidth);
            this.fraConstSumInputBoxWidth.Controls.Add(this.lblConstSumInputBoxWidthUnits);
            this.fraConstSumInputBoxWidth.Controls.Add(this.lblConstSumInputBoxWidthInstructions);
            this.fraConstSumInputBoxWidth.Controls.Add(this.lblConstSumInputBoxWidth);
            this.fraConstSumInputBoxWidth.Location = new System.Drawing.Point(386, 3);
            this.fraConstSumInputBoxWidth.Name = "fraConstSumInputBoxWidth";
            this.fraConstSumInputBoxWidth.Size = new System.Drawing.Size(369, 129);
            this.fraConstSumInputBoxWidth.TabIndex = 1;
            this.fraConstSumInputBoxWidth.TabStop = false;
            this.fraConstSumInputBoxWidth.Text = "Input Box Width (optional)";
            // 
            // txtConstSumInputBoxWidth
            // 
            this.txtConstSumInputBoxWidth.AllowDecimal = false;
            this.txtConstSumInputBoxWidth.AllowEmpty = false;
            this.txtConstSumInputBoxWidth.AllowNegative = true;
            this.txtConstSumInputBoxWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtConstSumInputBoxWidth.HtmlToolbar = false;
            this.txtConstSumInputBoxWidth.Location = new System.Drawing.Point(153, 84);
            this.txtConstSumInputBoxWidth.Name = "txtConstSumInputBoxWidth";
            this.txtConstSumInputBoxWidth.Numeric = false;
            this.txtConstSumInputBoxWidth.Size = new System.Drawing.Size(105, 25);
            this.txtConstSumInputBoxWidth.TabIndex = 2;
            // 
            // lblConstSumInputBoxWidthUnits
            // 
            this.lblConstSumInputBoxWidthUnits.BackColor = System.Drawing.SystemColors.Control;
            this.lblConstSumInputBoxWidthUnits.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblConstSumInputBoxWidthUnits.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConstSumInputBoxWidthUnits.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblConstSumInputBoxWidthUnits.Location = new System.Drawing.Point(265, 90);
            this.lblConstSumInputBoxWidthUnits.Name = "lblConstSumInputBoxWidthUnits";
            this.lblConstSumInputBoxWidthUnits.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblConstSumInputBoxWidthUnits.Size = new System.Drawing.Size(72, 17);
            this.lblConstSumInputBoxWidthUnits.TabIndex = 3;
            this.lblConstSumInputBoxWidthUnits.Text = "(characters)";
            // 
            // lblConstSumInputBoxWidthInstructions
            // 
            this.lblConstSumInputBoxWidthInstructions.BackColor = System.Drawing.SystemColors.Control;
            this.lblConstSumInputBoxWidthInstructions.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblConstSumInputBoxWidthInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConstSumInputBoxWidthInstructions.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblConstSumInputBoxWidthInstructions.Location = new System.Drawing.Point(16, 24);
            this.lblConstSumInputBoxWidthInstructions.Name = "lblConstSumInputBoxWidthInstructions";
            this.lblConstSumInputBoxWidthInstructions.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblConstSumInputBoxWidthInstructions.Size = new System.Drawing.Size(337, 57);
            this.lblConstSumInputBoxWidthInstructions.TabIndex = 0;
            this.lblConstSumInputBoxWidthInstructions.Text = resources.GetString("lblConstSumInputBoxWidthInstructions.Text");
            // 
            // lblConstSumInputBoxWidth
            // 
            this.lblConstSumInputBoxWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblConstSumInputBoxWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblConstSumInputBoxWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConstSumInputBoxWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblConstSumInputBoxWidth.Location = new System.Drawing.Point(42, 90);
            this.lblConstSumInputBoxWidth.Name = "lblConstSumInputBoxWidth";
            this.lblConstSumInputBoxWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblConstSumInputBoxWidth.Size = new System.Drawing.Size(105, 17);
            this.lblConstSumInputBoxWidth.TabIndex = 1;
            this.lblConstSumInputBoxWidth.Text = "Input Box Width";
            this.lblConstSumInputBoxWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // fraErrorRange
            // 
            this.fraErrorRange.Controls.Add(this.txtErrorRangeOver);
            this.fraErrorRange.Controls.Add(this.txtErrorRangeUnder);
            this.fraErrorRange.Controls.Add(this._lblErrorRangeInstructions_0);
            this.fraErrorRange.Controls.Add(this.lblErrorRangeUnder);
            this.fraErrorRange.Controls.Add(this.lblErrorRangeOver);
            this.fraErrorRange.Controls.Add(this._lblErrorRangeInstructions_1);
            this.fraErrorRange.Location = new System.Drawing.Point(3, 3);
            this.fraErrorRange.Name = "fraErrorRange";
            this.fraErrorRange.Size = new System.Drawing.Size(377, 225);
            this.fraErrorRange.TabIndex = 0;
            this.fraErrorRange.TabStop = false;
            this.fraErrorRange.Text = "Allowable Input Range";
            // 
            // txtErrorRangeOver
            // 
            this.txtErrorRangeOver.AllowDecimal = false;
            this.txtErrorRangeOver.AllowEmpty = false;
            this.txtErrorRangeOver.AllowNegative = true;
            this.txtErrorRangeOver.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtErrorRangeOver.HtmlToolbar = false;
            this.txtErrorRangeOver.Location = new System.Drawing.Point(216, 188);
            this.txtErrorRangeOver.Name = "txtErrorRangeOver";
            this.txtErrorRangeOver.Numeric = false;
            this.txtErrorRangeOver.Size = new System.Drawing.Size(145, 25);
            this.txtErrorRangeOver.TabIndex = 5;
            // 
            // txtErrorRangeUnder
            // 
            this.txtErrorRangeUnder.AllowDecimal = false;
            this.txtErrorRangeUnder.AllowEmpty = false;
            this.txtErrorRangeUnder.AllowNegative = true;
            this.txtErrorRangeUnder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtErrorRangeUnder.HtmlToolbar = false;
            this.txtErrorRangeUnder.Location = new System.Drawing.Point(216, 156);
            this.txtErrorRangeUnder.Name = "txtErrorRangeUnder";
            this.txtErrorRangeUnder.Numeric = false;
            this.txtErrorRangeUnder.Size = new System.Drawing.Size(145, 25);
            this.txtErrorRangeUnder.TabIndex = 3;
            // 
            // _lblErrorRangeInstructions_0
            // 
            this._lblErrorRangeInstructions_0.BackColor = System.Drawing.SystemColors.Control;
            this._lblErrorRangeInstructions_0.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblErrorRangeInstructions_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblErrorRangeInstructions_0.ForeColor = System.Drawing.SystemColors.ControlText;
            this._lblErrorRangeInstructions_0.Location = new System.Drawing.Point(16, 24);
            this._lblErrorRangeInstructions_0.Name = "_lblErrorRangeInstructions_0";
            this._lblErrorRangeInstructions_0.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._lblErrorRangeInstructions_0.Size = new System.Drawing.Size(345, 41);
            this._lblErrorRangeInstructions_0.TabIndex = 0;
            this._lblErrorRangeInstructions_0.Text = "If you would like to allow your respondents to enter values that add up to a value close to the Total value of the Constant Sum question but not the exact value you may specify the range below.";
            // 
            // lblErrorRangeUnder
            // 
            this.lblErrorRangeUnder.BackColor = System.Drawing.SystemColors.Control;
            this.lblErrorRangeUnder.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblErrorRangeUnder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblErrorRangeUnder.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblErrorRangeUnder.Location = new System.Drawing.Point(16, 162);
            this.lblErrorRangeUnder.Name = "lblErrorRangeUnder";
            this.lblErrorRangeUnder.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblErrorRangeUnder.Size = new System.Drawing.Size(193, 17);
            this.lblErrorRangeUnder.TabIndex = 2;
            this.lblErrorRangeUnder.Text = "Amount below the Total value allowable";
            this.lblErrorRangeUnder.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblErrorRangeOver
            // 
            this.lblErrorRangeOver.BackColor = System.Drawing.SystemColors.Control;
            this.lblErrorRangeOver.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblErrorRangeOver.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblErrorRangeOver.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblErrorRangeOver.Location = new System.Drawing.Point(16, 194);
            this.lblErrorRangeOver.Name = "lblErrorRangeOver";
            this.lblErrorRangeOver.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblErrorRangeOver.Size = new System.Drawing.Size(193, 17);
            this.lblErrorRangeOver.TabIndex = 4;
            this.lblErrorRangeOver.Text = "Amount above the Total value allowable";
            this.lblErrorRangeOver.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // _lblErrorRangeInstructions_1
            // 
            this._lblErrorRangeInstructions_1.BackColor = System.Drawing.SystemColors.Control;
            this._lblErrorRangeInstructions_1.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblErrorRangeInstructions_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblErrorRangeInstructions_1.ForeColor = System.Drawing.SystemColors.ControlText;
            this._lblErrorRangeInstructions_1.Location = new System.Drawing.Point(16, 72);
            this._lblErrorRangeInstructions_1.Name = "_lblErrorRangeInstructions_1";
            this._lblErrorRangeInstructions_1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._lblErrorRangeInstructions_1.Size = new System.Drawing.Size(345, 81);
            this._lblErrorRangeInstructions_1.TabIndex = 1;
            this._lblErrorRangeInstructions_1.Text = resources.GetString("_lblErrorRangeInstructions_1.Text");
            // 
            // Tab3
            // 
            this.Tab3.Controls.Add(this.fraNumInputBoxWidth);
            this.Tab3.Location = new System.Drawing.Point(4, 22);
            this.Tab3.Name = "Tab3";
            this.Tab3.Size = new System.Drawing.Size(769, 503);
            this.Tab3.TabIndex = 2;
            this.Tab3.Text = "Numeric Settings";
            // 
            // fraNumInputBoxWidth
            // 
            this.fraNumInputBoxWidth.Controls.Add(this.txtNumInputBoxWidth);
            this.fraNumInputBoxWidth.Controls.Add(this.lblNumInputBoxWidth);
            this.fraNumInputBoxWidth.Controls.Add(this.lblNumInputBoxWidthInstructions);
            this.fraNumInputBoxWidth.Controls.Add(this.lblNumInputBoxWidthUnits);
            this.fraNumInputBoxWidth.Location = new System.Drawing.Point(3, 3);
            this.fraNumInputBoxWidth.Name = "fraNumInputBoxWidth";
            this.fraNumInputBoxWidth.Size = new System.Drawing.Size(369, 129);
            this.fraNumInputBoxWidth.TabIndex = 0;
            this.fraNumInputBoxWidth.TabStop = false;
            this.fraNumInputBoxWidth.Text = "Input Box Width (optional)";
            // 
            // txtNumInputBoxWidth
            // 
            this.txtNumInputBoxWidth.AllowDecimal = false;
            this.txtNumInputBoxWidth.AllowEmpty = false;
            this.txtNumInputBoxWidth.AllowNegative = true;
            this.txtNumInputBoxWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNumInputBoxWidth.HtmlToolbar = false;
            this.txtNumInputBoxWidth.Location = new System.Drawing.Point(140, 91);
            this.txtNumInputBoxWidth.Name = "txtNumInputBoxWidth";
            this.txtNumInputBoxWidth.Numeric = false;
            this.txtNumInputBoxWidth.Size = new System.Drawing.Size(105, 25);
            this.txtNumInputBoxWidth.TabIndex = 2;
            // 
            // lblNumInputBoxWidth
            // 
            this.lblNumInputBoxWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblNumInputBoxWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblNumInputBoxWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNumInputBoxWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblNumInputBoxWidth.Location = new System.Drawing.Point(28, 97);
            this.lblNumInputBoxWidth.Name = "lblNumInputBoxWidth";
            this.lblNumInputBoxWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblNumInputBoxWidth.Size = new System.Drawing.Size(105, 17);
            this.lblNumInputBoxWidth.TabIndex = 1;
            this.lblNumInputBoxWidth.Text = "Input Box Width";
            this.lblNumInputBoxWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblNumInputBoxWidthInstructions
            // 
            this.lblNumInputBoxWidthInstructions.BackColor = System.Drawing.SystemColors.Control;
            this.lblNumInputBoxWidthInstructions.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblNumInputBoxWidthInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNumInputBoxWidthInstructions.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblNumInputBoxWidthInstructions.Location = new System.Drawing.Point(16, 24);
            this.lblNumInputBoxWidthInstructions.Name = "lblNumInputBoxWidthInstructions";
            this.lblNumInputBoxWidthInstructions.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblNumInputBoxWidthInstructions.Size = new System.Drawing.Size(337, 57);
            this.lblNumInputBoxWidthInstructions.TabIndex = 0;
            this.lblNumInputBoxWidthInstructions.Text = resources.GetString("lblNumInputBoxWidthInstructions.Text");
            // 
            // lblNumInputBoxWidthUnits
            // 
            this.lblNumInputBoxWidthUnits.BackColor = System.Drawing.SystemColors.Control;
            this.lblNumInputBoxWidthUnits.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblNumInputBoxWidthUnits.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNumInputBoxWidthUnits.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblNumInputBoxWidthUnits.Location = new System.Drawing.Point(252, 97);
            this.lblNumInputBoxWidthUnits.Name = "lblNumInputBoxWidthUnits";
            this.lblNumInputBoxWidthUnits.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblNumInputBoxWidthUnits.Size = new System.Drawing.Size(77, 17);
            this.lblNumInputBoxWidthUnits.TabIndex = 3;
            this.lblNumInputBoxWidthUnits.Text = "(characters)";
            // 
            // Tab4
            // 
            this.Tab4.Controls.Add(this.fraHtmlHead);
            this.Tab4.Location = new System.Drawing.Point(4, 22);
            this.Tab4.Name = "Tab4";
            this.Tab4.Size = new System.Drawing.Size(769, 503);
            this.Tab4.TabIndex = 3;
            this.Tab4.Text = "HTML <head> Tag";
            // 
            // fraHtmlHead
            // 
            this.fraHtmlHead.Controls.Add(this.txtHtmlHead);
            this.fraHtmlHead.Controls.Add(this.cmdEditHtmlHead);
            this.fraHtmlHead.Controls.Add(this.lblHtmlHeadInstructions);
            this.fraHtmlHead.Location = new System.Drawing.Point(3, 3);
            this.fraHtmlHead.Name = "fraHtmlHead";
            this.fraHtmlHead.Size = new System.Drawing.Size(761, 481);
            this.fraHtmlHead.TabIndex = 0;
            this.fraHtmlHead.TabStop = false;
            this.fraHtmlHead.Text = "HTML <head> Tag";
            // 
            // txtHtmlHead
            // 
            this.txtHtmlHead.BracketHighlightingInclusive = true;
            this.txtHtmlHead.BracketHighlightingVisible = true;
            this.txtHtmlHead.Document = document2;
            this.txtHtmlHead.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtHtmlHead.HideSelection = true;
            this.txtHtmlHead.IndicatorMarginVisible = false;
            this.txtHtmlHead.Location = new System.Drawing.Point(16, 48);
            this.txtHtmlHead.Name = "txtHtmlHead";
            this.txtHtmlHead.ScrollBarType = (ActiproSoftware.SyntaxEditor.ScrollBarType)0;
            this.txtHtmlHead.SelectionMarginWidth = 5;
            this.txtHtmlHead.Size = new System.Drawing.Size(697, 421);
            this.txtHtmlHead.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this.txtHtmlHead.TabIndex = 1;
            this.txtHtmlHead.WordWrap = (ActiproSoftware.SyntaxEditor.WordWrapType)3;
            // 
            // cmdEditHtmlHead
            // 
            this.cmdEditHtmlHead.BackColor = System.Drawing.SystemColors.Control;
            this.cmdEditHtmlHead.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdEditHtmlHead.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdEditHtmlHead.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdEditHtmlHead.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            this.cmdEditHtmlHead.Location = new System.Drawing.Point(720, 246);
            this.cmdEditHtmlHead.Name = "cmdEditHtmlHead";
            this.cmdEditHtmlHead.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdEditHtmlHead.Size = new System.Drawing.Size(33, 33);
            this.cmdEditHtmlHead.TabIndex = 2;
            this.cmdEditHtmlHead.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdEditHtmlHead.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdEditHtmlHead.UseVisualStyleBackColor = true;
            this.cmdEditHtmlHead.Click += new System.EventHandler(this.cmdEditHtmlHead_Click);
            // 
            // lblHtmlHeadInstructions
            // 
            this.lblHtmlHeadInstructions.BackColor = System.Drawing.SystemColors.Control;
            this.lblHtmlHeadInstructions.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblHtmlHeadInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHtmlHeadInstructions.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblHtmlHeadInstructions.Location = new System.Drawing.Point(16, 16);
            this.lblHtmlHeadInstructions.Name = "lblHtmlHeadInstructions";
            this.lblHtmlHeadInstructions.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblHtmlHeadInstructions.Size = new System.Drawing.Size(697, 33);
            this.lblHtmlHeadInstructions.TabIndex = 0;
            this.lblHtmlHeadInstructions.Text = resources.GetString("lblHtmlHeadInstructions.Text");
            // 
            // Tab5
            // 
            this.Tab5.Controls.Add(this.fraJavaScript);
            this.Tab5.Location = new System.Drawing.Point(4, 22);
            this.Tab5.Name = "Tab5";
            this.Tab5.Size = new System.Drawing.Size(769, 503);
            this.Tab5.TabIndex = 4;
            this.Tab5.Text = "Custom JavaScript Verification";
            // 
            // fraJavaScript
            // 
            this.fraJavaScript.Controls.Add(this.cboJScriptShellCallOrder);
            this.fraJavaScript.Controls.Add(this.fraJavaScriptCode);
            this.fraJavaScript.Controls.Add(this.chkCallJavaScript);
            this.fraJavaScript.Controls.Add(this.lblCallJavaScript);
            this.fraJavaScript.Controls.Add(this.lblJavaScriptNote);
            this.fraJavaScript.Location = new System.Drawing.Point(3, 3);
            this.fraJavaScript.Name = "fraJavaScript";
            this.fraJavaScript.Size = new System.Drawing.Size(761, 481);
            this.fraJavaScript.TabIndex = 0;
            this.fraJavaScript.TabStop = false;
            this.fraJavaScript.Text = "Custom JavaScript Verification";
            // 
            // cboJScriptShellCallOrder
            // 
            this.cboJScriptShellCallOrder.BackColor = System.Drawing.SystemColors.Window;
            this.cboJScriptShellCallOrder.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboJScriptShellCallOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboJScriptShellCallOrder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboJScriptShellCallOrder.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboJScriptShellCallOrder.Items.AddRange(new object[] {
            "after",
            "before"});
            this.cboJScriptShellCallOrder.Location = new System.Drawing.Point(205, 27);
            this.cboJScriptShellCallOrder.Name = "cboJScriptShellCallOrder";
            this.cboJScriptShellCallOrder.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboJScriptShellCallOrder.Size = new System.Drawing.Size(65, 21);
            this.cboJScriptShellCallOrder.TabIndex = 1;
            // 
            // fraJavaScriptCode
            // 
            this.fraJavaScriptCode.Controls.Add(this.txtJavaScript);
            this.fraJavaScriptCode.Controls.Add(this.cmdEditJavaScript);
            this.fraJavaScriptCode.Controls.Add(this.lblJScriptLine2);
            this.fraJavaScriptCode.Controls.Add(this.lblJScriptLine1);
            this.fraJavaScriptCode.Controls.Add(this.lblJScriptLine3);
            this.fraJavaScriptCode.Location = new System.Drawing.Point(40, 48);
            this.fraJavaScriptCode.Name = "fraJavaScriptCode";
            this.fraJavaScriptCode.Size = new System.Drawing.Size(713, 385);
            this.fraJavaScriptCode.TabIndex = 3;
            this.fraJavaScriptCode.TabStop = false;
            // 
            // txtJavaScript
            // 
            this.txtJavaScript.BracketHighlightingInclusive = true;
            this.txtJavaScript.BracketHighlightingVisible = true;
            this.txtJavaScript.Document = document3;
            this.txtJavaScript.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtJavaScript.HideSelection = true;
            this.txtJavaScript.IndicatorMarginVisible = false;
            this.txtJavaScript.Location = new System.Drawing.Point(16, 68);
            this.txtJavaScript.Name = "txtJavaScript";
            this.txtJavaScript.ScrollBarType = (ActiproSoftware.SyntaxEditor.ScrollBarType)0;
            this.txtJavaScript.SelectionMarginWidth = 5;
            this.txtJavaScript.Size = new System.Drawing.Size(649, 308);
            this.txtJavaScript.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this.txtJavaScript.TabIndex = 3;
            this.txtJavaScript.WordWrap = (ActiproSoftware.SyntaxEditor.WordWrapType)3;
            // 
            // cmdEditJavaScript
            // 
            this.cmdEditJavaScript.BackColor = System.Drawing.SystemColors.Control;
            this.cmdEditJavaScript.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdEditJavaScript.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdEditJavaScript.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdEditJavaScript.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            this.cmdEditJavaScript.Location = new System.Drawing.Point(672, 178);
            this.cmdEditJavaScript.Name = "cmdEditJavaScript";
            this.cmdEditJavaScript.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdEditJavaScript.Size = new System.Drawing.Size(33, 33);
            this.cmdEditJavaScript.TabIndex = 4;
            this.cmdEditJavaScript.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdEditJavaScript.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdEditJavaScript.UseVisualStyleBackColor = true;
            this.cmdEditJavaScript.Click += new System.EventHandler(this.cmdEditJavaScript_Click);
            // 
            // lblJScriptLine2
            // 
            this.lblJScriptLine2.BackColor = System.Drawing.SystemColors.Control;
            this.lblJScriptLine2.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblJScriptLine2.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblJScriptLine2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblJScriptLine2.Location = new System.Drawing.Point(16, 32);
            this.lblJScriptLine2.Name = "lblJScriptLine2";
            this.lblJScriptLine2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblJScriptLine2.Size = new System.Drawing.Size(633, 17);
            this.lblJScriptLine2.TabIndex = 1;
            this.lblJScriptLine2.Text = "// Set this variable to your error message.  Leave it blank to indicate no error.";
            // 
            // lblJScriptLine1
            // 
            this.lblJScriptLine1.BackColor = System.Drawing.SystemColors.Control;
            this.lblJScriptLine1.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblJScriptLine1.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblJScriptLine1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblJScriptLine1.Location = new System.Drawing.Point(16, 16);
            this.lblJScriptLine1.Name = "lblJScriptLine1";
            this.lblJScriptLine1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblJScriptLine1.Size = new System.Drawing.Size(649, 17);
            this.lblJScriptLine1.TabIndex = 0;
            this.lblJScriptLine1.Text = "// This code will be called when the respondent clicks the \"Submit\" button.";
            // 
            // lblJScriptLine3
            // 
            this.lblJScriptLine3.BackColor = System.Drawing.SystemColors.Control;
            this.lblJScriptLine3.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblJScriptLine3.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblJScriptLine3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblJScriptLine3.Location = new System.Drawing.Point(16, 48);
            this.lblJScriptLine3.Name = "lblJScriptLine3";
            this.lblJScriptLine3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblJScriptLine3.Size = new System.Drawing.Size(369, 17);
            this.lblJScriptLine3.TabIndex = 2;
            this.lblJScriptLine3.Text = "var strErrorMessage = \"\"; ";
            // 
            // chkCallJavaScript
            // 
            this.chkCallJavaScript.BackColor = System.Drawing.SystemColors.Control;
            this.chkCallJavaScript.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkCallJavaScript.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkCallJavaScript.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkCallJavaScript.Location = new System.Drawing.Point(16, 29);
            this.chkCallJavaScript.Name = "chkCallJavaScript";
            this.chkCallJavaScript.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkCallJavaScript.Size = new System.Drawing.Size(192, 18);
            this.chkCallJavaScript.TabIndex = 0;
            this.chkCallJavaScript.Text = "Call custom JavaScript verification";
            this.chkCallJavaScript.UseVisualStyleBackColor = true;
            this.chkCallJavaScript.CheckedChanged += new System.EventHandler(this.chkCallJavaScript_CheckedChanged);
            // 
            // lblCallJavaScript
            // 
            this.lblCallJavaScript.BackColor = System.Drawing.SystemColors.Control;
            this.lblCallJavaScript.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCallJavaScript.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCallJavaScript.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCallJavaScript.Location = new System.Drawing.Point(276, 30);
            this.lblCallJavaScript.Name = "lblCallJavaScript";
            this.lblCallJavaScript.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCallJavaScript.Size = new System.Drawing.Size(177, 17);
            this.lblCallJavaScript.TabIndex = 2;
            this.lblCallJavaScript.Text = "the system JavaScript verification.";
            // 
            // lblJavaScriptNote
            // 
            this.lblJavaScriptNote.BackColor = System.Drawing.SystemColors.Control;
            this.lblJavaScriptNote.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblJavaScriptNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblJavaScriptNote.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblJavaScriptNote.Location = new System.Drawing.Point(37, 440);
            this.lblJavaScriptNote.Name = "lblJavaScriptNote";
            this.lblJavaScriptNote.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblJavaScriptNote.Size = new System.Drawing.Size(713, 33);
            this.lblJavaScriptNote.TabIndex = 4;
            this.lblJavaScriptNote.Text = resources.GetString("lblJavaScriptNote.Text");
            // 
            // AdvancedCiWSettingsForm
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(794, 575);
            this.ControlBox = false;
            this.Controls.Add(this.cmdHelp);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.tabSettings);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "AdvancedCiWSettingsForm";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Advanced Settings";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmAdvancedCiWSettings_FormClosed);
            this.Load += new System.EventHandler(this.frmAdvancedCiWSettings_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmAdvancedCiWSettings_HelpRequested);
            this.tabSettings.ResumeLayout(false);
            this.Tab1.ResumeLayout(false);
            this.fraErrorString.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imgErrorStringTip)).EndInit();
            this.Tab2.ResumeLayout(false);
            this.fraConstSumInputBoxWidth.ResumeLayout(false);
            this.fraErrorRange.ResumeLayout(false);
            this.Tab3.ResumeLayout(false);
            this.fraNumInputBoxWidth.ResumeLayout(false);
            this.Tab4.ResumeLayout(false);
            this.fraHtmlHead.ResumeLayout(false);
            this.Tab5.ResumeLayout(false);
            this.fraJavaScript.ResumeLayout(false);
            this.fraJavaScriptCode.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
