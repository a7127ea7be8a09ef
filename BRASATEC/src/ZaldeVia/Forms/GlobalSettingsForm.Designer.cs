using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;

using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Forms
{
	public partial class GlobalSettingsForm
	{
		#region Windows Form Designer generated code
		[DebuggerNonUserCode()]
		protected override void Dispose(bool Disposing)
		{
			if (Disposing)
			{
				if (components is object) {
					components.Dispose();
				}
			}
			base.Dispose(Disposing);
		}

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip ToolTipMain;
		private System.Windows.Forms.Button cmdHelp;
		private System.Windows.Forms.Button cmdEditText;
		private System.Windows.Forms.Label lblTimeZone;
		private System.Windows.Forms.TabPage _tabSettings_Tab2;
		private System.Windows.Forms.ComboBox cboTimeZone;
		private System.Windows.Forms.GroupBox fraDisplay;
		private BRASATEC.ZaldeVia.Controls.FormatEditorSmall ctlFontFormat;
		private System.Windows.Forms.CheckBox chkLogo;
		private System.Windows.Forms.Button cmdEditBrowserTitle;
		private System.Windows.Forms.TextBox txtFont;
		private ActiproSoftware.SyntaxEditor.SyntaxEditor txtBrowserTitle;
		private System.Windows.Forms.Label lblFontFormat;
		private System.Windows.Forms.Label lblFont;
		private System.Windows.Forms.Label lblFontNote;
		private System.Windows.Forms.Label lblBrowserTitleNote;
		private System.Windows.Forms.Label lblBrowserTitle;
		private System.Windows.Forms.GroupBox fraSelection;
		private System.Windows.Forms.CheckBox chkUseSelectionHighlight;
		private BRASATEC.ZaldeVia.Controls.ColorPicker ctlSelectionHighlightColor;
		private System.Windows.Forms.Button cmdGraphicalSelectSettings;
		private System.Windows.Forms.CheckBox chkUseGraphicalSelect;
		private System.Windows.Forms.GroupBox fraNavigationbuttons;
		private System.Windows.Forms.Button cmdNavSettings;
		private System.Windows.Forms.RadioButton optNavText;
		private System.Windows.Forms.RadioButton optNavGraphics;
		private System.Windows.Forms.ComboBox cboNavAlign;
		private System.Windows.Forms.Label _lblNavAlign_1;
		private System.Windows.Forms.Button cmdPreview;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.TabPage _tabSettings_Tab9;
		private System.Windows.Forms.GroupBox fraSaveRespInfo;
		private System.Windows.Forms.CheckBox chkSaveIpAddress;
		private System.Windows.Forms.CheckBox chkSaveUserAgent;
		private System.Windows.Forms.CheckBox chkSaveTimePerPage;
		private System.Windows.Forms.GroupBox fraAdditionalSettings;
		private System.Windows.Forms.CheckBox chkHtmlDocType;
		private BRASATEC.ZaldeVia.Controls.ScriptTextBox txtCustomDocType;
		private System.Windows.Forms.CheckBox chkRequireModernBrowsers;
		private System.Windows.Forms.GroupBox fraDecimalCharacter;
		private System.Windows.Forms.ComboBox cboDecimalComma;
		private System.Windows.Forms.Label lblNumericFormatting;
		private System.Windows.Forms.TabPage _tabSettings_Tab7;
		private System.Windows.Forms.TabPage _tabSettings_Tab6;
		private System.Windows.Forms.GroupBox fraGeneral;
		private System.Windows.Forms.CheckBox chkDisableBackButton;
		private System.Windows.Forms.GroupBox fraSimpleBrowser;
		private ActiproSoftware.SyntaxEditor.SyntaxEditor txtCloseText;
		private System.Windows.Forms.Button cmdTransitionPage;
		private System.Windows.Forms.RadioButton optWindowSize;
		private System.Windows.Forms.RadioButton optFullScreen;
		private System.Windows.Forms.CheckBox chkUseSimpleBrowser;
		private BRASATEC.ZaldeVia.Components.NumericTextBox ctlSimpleBrowserWidth;
		private BRASATEC.ZaldeVia.Components.NumericTextBox ctlSimpleBrowserHeight;
		private System.Windows.Forms.Label lblTransitionPage;
		private System.Windows.Forms.Label lblSimpleBrowserHeight;
		private System.Windows.Forms.Label lblSimpleBrowserWidth;
		private System.Windows.Forms.Label lblCloseText;
		private System.Windows.Forms.Label lblJavaScriptNote;
		private System.Windows.Forms.TabPage _tabSettings_Tab5;
		private System.Windows.Forms.GroupBox fraProgBarColors;
		private BRASATEC.ZaldeVia.Controls.ColorPicker ctlProgBarBarColor;
		private BRASATEC.ZaldeVia.Controls.ColorPicker ctlProgBarBackgroundColor;
		private BRASATEC.ZaldeVia.Controls.ColorPicker ctlProgBarBarBackgroundColor;
		private BRASATEC.ZaldeVia.Controls.ColorPicker ctlProgBarTextColor;
		private System.Windows.Forms.GroupBox fraProgBarSettings;
		private BRASATEC.ZaldeVia.Components.NumericTextBox ctlProgBarWidth;
		private System.Windows.Forms.ComboBox cboProgBarAlign;
		private System.Windows.Forms.Label lblProgBarWidth;
		private System.Windows.Forms.Label lblProgBarAlign;
		private System.Windows.Forms.Label lblProgBarEnd;
		private System.Windows.Forms.Label lblProgBarStart;
		private System.Windows.Forms.GroupBox fraProgBarInclude;
		private System.Windows.Forms.ComboBox cboProgBarPosition;
		private System.Windows.Forms.CheckBox chkShowProgBar;
		private System.Windows.Forms.Label lblProgBarIncludeNote;
		private System.Windows.Forms.TabPage _tabSettings_Tab4;
		private System.Windows.Forms.GroupBox fraHtmlHeader;
        private ActiproSoftware.SyntaxEditor.SyntaxEditor txtHtmlHead;
        private System.Windows.Forms.Label lblHtmlHeader;
		private System.Windows.Forms.GroupBox fraPageHeaderAndFooter;
		private TabPage _tabSettings_Tab3;
		private System.Windows.Forms.GroupBox fraQuestionFormat;
		private System.Windows.Forms.ComboBox cboQuestAlign;
		private BRASATEC.ZaldeVia.Controls.ColorPicker ctlQuestBackgroundColor;
		private BRASATEC.ZaldeVia.Components.NumericTextBox ctlQuestIndentWidth;
		private BRASATEC.ZaldeVia.Controls.ColorPicker ctlAltColor1;
		private BRASATEC.ZaldeVia.Controls.ColorPicker ctlAltColor2;
		private BRASATEC.ZaldeVia.Components.NumericTextBox ctlQuestWidth;
        private Label _lblQuestAlign_0;
        private System.Windows.Forms.Label lblQuestWidth;
		private System.Windows.Forms.Label lblQuestIndentWidth;
		private System.Windows.Forms.GroupBox fraPageFormat;
		private System.Windows.Forms.ComboBox cboPageAlign;
		private BRASATEC.ZaldeVia.Components.NumericTextBox ctlSpaceBetweenQuestions;
		private BRASATEC.ZaldeVia.Components.NumericTextBox ctlPageWidth;
		private BRASATEC.ZaldeVia.Components.NumericTextBox ctlPageBorder;
		private BRASATEC.ZaldeVia.Controls.ColorPicker ctlPageBackgroundColor;
		private BRASATEC.ZaldeVia.Controls.ColorPicker ctlScreenBackgroundColor;
		private System.Windows.Forms.Label lblPageAlign;
		private System.Windows.Forms.Label lblPageBorder;
		private System.Windows.Forms.Label lblPageWidth;
		private System.Windows.Forms.Label lblSpaceBetweenQuestions;
		private System.Windows.Forms.TabPage _tabSettings_Tab1;
		private BRASATEC.ZaldeVia.Controls.StylePicker ctlStylePicker;
		private System.Windows.Forms.Button cmdUseSelectedStyle;
		private System.Windows.Forms.Button cmdNoStyle;
		private System.Windows.Forms.Label lblCurrentStyleValue;
		private System.Windows.Forms.Label lblCurrentStyle;
		private System.Windows.Forms.TabControl tabSettings;
		private BRASATEC.ZaldeVia.Controls.ErrorMessageEditorControl ctlErrorMessages;
    private Label lblRespondentNumberStart;
    private Label lblMaxFieldsPerTable;
    private GroupBox fraAdvacedServerSettings;
    private CheckBox chkRemoteMetaTags;
        public BRASATEC.ZaldeVia.Controls.ScriptTextBox ctlProgBarEnd;
        public BRASATEC.ZaldeVia.Controls.ScriptTextBox ctlProgBarStart;
        private BRASATEC.ZaldeVia.Controls.FormattedTextEditor ctlPageHeader;
        private BRASATEC.ZaldeVia.Controls.FormattedTextEditor ctlPageFooter;
        private BRASATEC.ZaldeVia.Controls.FormatEditor ctlQuestHeader1;
        private BRASATEC.ZaldeVia.Controls.FormatEditor ctlQuestHeader2;
        private BRASATEC.ZaldeVia.Controls.FormatEditor ctlQuestFooter;
        private BRASATEC.ZaldeVia.Controls.FormatEditor ctlQuestQuestion;
        public BRASATEC.ZaldeVia.Controls.ScriptTextBox ctlProgBarPercentSee;
        private Label lblFooter;
        private Label lblQuestion;
        private Label lblHeader2;
        private Label lblHeader1;
        private BRASATEC.ZaldeVia.Components.NumericTextBox txtRespondentNumberStart;
        private BRASATEC.ZaldeVia.Components.NumericTextBox txtMaxFieldsPerTable;
        private GroupBox groupBox1;
        private RadioButton optProgressOnQuestionPosition;
        private Label lblProgBarPercentSee;
        private RadioButton optProgressOnQuestionsSeen;

        [DebuggerStepThrough()]
        private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GlobalSettingsForm));
            this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.cmdHelp = new System.Windows.Forms.Button();
            this.cmdEditText = new System.Windows.Forms.Button();
            this.lblTimeZone = new System.Windows.Forms.Label();
            this._tabSettings_Tab2 = new System.Windows.Forms.TabPage();
            this.cboTimeZone = new System.Windows.Forms.ComboBox();
            this.fraDisplay = new System.Windows.Forms.GroupBox();
            this.ctlFontFormat = new BRASATEC.ZaldeVia.Controls.FormatEditorSmall();
            this.chkLogo = new System.Windows.Forms.CheckBox();
            this.cmdEditBrowserTitle = new System.Windows.Forms.Button();
            this.txtFont = new System.Windows.Forms.TextBox();
            this.txtBrowserTitle = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.lblFontFormat = new System.Windows.Forms.Label();
            this.lblFont = new System.Windows.Forms.Label();
            this.lblFontNote = new System.Windows.Forms.Label();
            this.lblBrowserTitleNote = new System.Windows.Forms.Label();
            this.lblBrowserTitle = new System.Windows.Forms.Label();
            this.fraSelection = new System.Windows.Forms.GroupBox();
            this.chkUseSelectionHighlight = new System.Windows.Forms.CheckBox();
            this.ctlSelectionHighlightColor = new BRASATEC.ZaldeVia.Controls.ColorPicker();
            this.cmdGraphicalSelectSettings = new System.Windows.Forms.Button();
            this.chkUseGraphicalSelect = new System.Windows.Forms.CheckBox();
            this.fraNavigationbuttons = new System.Windows.Forms.GroupBox();
            this.cmdNavSettings = new System.Windows.Forms.Button();
            this.optNavText = new System.Windows.Forms.RadioButton();
            this.optNavGraphics = new System.Windows.Forms.RadioButton();
            this.cboNavAlign = new System.Windows.Forms.ComboBox();
            this._lblNavAlign_1 = new System.Windows.Forms.Label();
            this.cmdPreview = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this._tabSettings_Tab9 = new System.Windows.Forms.TabPage();
            this.fraAdvacedServerSettings = new System.Windows.Forms.GroupBox();
            this.txtRespondentNumberStart = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.txtMaxFieldsPerTable = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblRespondentNumberStart = new System.Windows.Forms.Label();
            this.lblMaxFieldsPerTable = new System.Windows.Forms.Label();
            this.fraSaveRespInfo = new System.Windows.Forms.GroupBox();
            this.chkSaveIpAddress = new System.Windows.Forms.CheckBox();
            this.chkSaveUserAgent = new System.Windows.Forms.CheckBox();
            this.chkSaveTimePerPage = new System.Windows.Forms.CheckBox();
            this.fraAdditionalSettings = new System.Windows.Forms.GroupBox();
            this.chkRemoteMetaTags = new System.Windows.Forms.CheckBox();
            this.txtCustomDocType = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.chkHtmlDocType = new System.Windows.Forms.CheckBox();
            this.chkRequireModernBrowsers = new System.Windows.Forms.CheckBox();
            this.fraDecimalCharacter = new System.Windows.Forms.GroupBox();
            this.cboDecimalComma = new System.Windows.Forms.ComboBox();
            this.lblNumericFormatting = new System.Windows.Forms.Label();
            this._tabSettings_Tab7 = new System.Windows.Forms.TabPage();
            this.ctlErrorMessages = new BRASATEC.ZaldeVia.Controls.ErrorMessageEditorControl();
            this._tabSettings_Tab6 = new System.Windows.Forms.TabPage();
            this.fraGeneral = new System.Windows.Forms.GroupBox();
            this.chkDisableBackButton = new System.Windows.Forms.CheckBox();
            this.fraSimpleBrowser = new System.Windows.Forms.GroupBox();
            this.txtCloseText = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.cmdTransitionPage = new System.Windows.Forms.Button();
            this.optWindowSize = new System.Windows.Forms.RadioButton();
            this.optFullScreen = new System.Windows.Forms.RadioButton();
            this.chkUseSimpleBrowser = new System.Windows.Forms.CheckBox();
            this.ctlSimpleBrowserWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlSimpleBrowserHeight = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblTransitionPage = new System.Windows.Forms.Label();
            this.lblSimpleBrowserHeight = new System.Windows.Forms.Label();
            this.lblSimpleBrowserWidth = new System.Windows.Forms.Label();
            this.lblCloseText = new System.Windows.Forms.Label();
            this.lblJavaScriptNote = new System.Windows.Forms.Label();
            this._tabSettings_Tab5 = new System.Windows.Forms.TabPage();
            this.fraProgBarColors = new System.Windows.Forms.GroupBox();
            this.ctlProgBarWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlProgBarBarColor = new BRASATEC.ZaldeVia.Controls.ColorPicker();
            this.cboProgBarAlign = new System.Windows.Forms.ComboBox();
            this.ctlProgBarBackgroundColor = new BRASATEC.ZaldeVia.Controls.ColorPicker();
            this.ctlProgBarBarBackgroundColor = new BRASATEC.ZaldeVia.Controls.ColorPicker();
            this.ctlProgBarTextColor = new BRASATEC.ZaldeVia.Controls.ColorPicker();
            this.lblProgBarWidth = new System.Windows.Forms.Label();
            this.lblProgBarAlign = new System.Windows.Forms.Label();
            this.fraProgBarSettings = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.optProgressOnQuestionPosition = new System.Windows.Forms.RadioButton();
            this.lblProgBarPercentSee = new System.Windows.Forms.Label();
            this.optProgressOnQuestionsSeen = new System.Windows.Forms.RadioButton();
            this.ctlProgBarPercentSee = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.ctlProgBarEnd = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.ctlProgBarStart = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.lblProgBarEnd = new System.Windows.Forms.Label();
            this.lblProgBarStart = new System.Windows.Forms.Label();
            this.fraProgBarInclude = new System.Windows.Forms.GroupBox();
            this.cboProgBarPosition = new System.Windows.Forms.ComboBox();
            this.chkShowProgBar = new System.Windows.Forms.CheckBox();
            this.lblProgBarIncludeNote = new System.Windows.Forms.Label();
            this._tabSettings_Tab4 = new System.Windows.Forms.TabPage();
            this.fraHtmlHeader = new System.Windows.Forms.GroupBox();
            this.txtHtmlHead = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.lblHtmlHeader = new System.Windows.Forms.Label();
            this.fraPageHeaderAndFooter = new System.Windows.Forms.GroupBox();
            this.ctlPageHeader = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.ctlPageFooter = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this._tabSettings_Tab3 = new System.Windows.Forms.TabPage();
            this.fraQuestionFormat = new System.Windows.Forms.GroupBox();
            this.lblFooter = new System.Windows.Forms.Label();
            this.lblQuestion = new System.Windows.Forms.Label();
            this.lblHeader2 = new System.Windows.Forms.Label();
            this.lblHeader1 = new System.Windows.Forms.Label();
            this.cboQuestAlign = new System.Windows.Forms.ComboBox();
            this.ctlQuestBackgroundColor = new BRASATEC.ZaldeVia.Controls.ColorPicker();
            this.ctlQuestHeader1 = new BRASATEC.ZaldeVia.Controls.FormatEditor();
            this.ctlQuestIndentWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlQuestHeader2 = new BRASATEC.ZaldeVia.Controls.FormatEditor();
            this.ctlQuestFooter = new BRASATEC.ZaldeVia.Controls.FormatEditor();
            this.ctlAltColor1 = new BRASATEC.ZaldeVia.Controls.ColorPicker();
            this.ctlAltColor2 = new BRASATEC.ZaldeVia.Controls.ColorPicker();
            this.ctlQuestWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlQuestQuestion = new BRASATEC.ZaldeVia.Controls.FormatEditor();
            this._lblQuestAlign_0 = new System.Windows.Forms.Label();
            this.lblQuestWidth = new System.Windows.Forms.Label();
            this.lblQuestIndentWidth = new System.Windows.Forms.Label();
            this.fraPageFormat = new System.Windows.Forms.GroupBox();
            this.cboPageAlign = new System.Windows.Forms.ComboBox();
            this.ctlSpaceBetweenQuestions = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlPageWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlPageBorder = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlPageBackgroundColor = new BRASATEC.ZaldeVia.Controls.ColorPicker();
            this.ctlScreenBackgroundColor = new BRASATEC.ZaldeVia.Controls.ColorPicker();
            this.lblPageAlign = new System.Windows.Forms.Label();
            this.lblPageBorder = new System.Windows.Forms.Label();
            this.lblPageWidth = new System.Windows.Forms.Label();
            this.lblSpaceBetweenQuestions = new System.Windows.Forms.Label();
            this._tabSettings_Tab1 = new System.Windows.Forms.TabPage();
            this.ctlStylePicker = new BRASATEC.ZaldeVia.Controls.StylePicker();
            this.cmdUseSelectedStyle = new System.Windows.Forms.Button();
            this.cmdNoStyle = new System.Windows.Forms.Button();
            this.lblCurrentStyleValue = new System.Windows.Forms.Label();
            this.lblCurrentStyle = new System.Windows.Forms.Label();
            this.tabSettings = new System.Windows.Forms.TabControl();
            this._tabSettings_Tab2.SuspendLayout();
            this.fraDisplay.SuspendLayout();
            this.fraSelection.SuspendLayout();
            this.fraNavigationbuttons.SuspendLayout();
            this._tabSettings_Tab9.SuspendLayout();
            this.fraAdvacedServerSettings.SuspendLayout();
            this.fraSaveRespInfo.SuspendLayout();
            this.fraAdditionalSettings.SuspendLayout();
            this.fraDecimalCharacter.SuspendLayout();
            this._tabSettings_Tab7.SuspendLayout();
            this._tabSettings_Tab6.SuspendLayout();
            this.fraGeneral.SuspendLayout();
            this.fraSimpleBrowser.SuspendLayout();
            this._tabSettings_Tab5.SuspendLayout();
            this.fraProgBarColors.SuspendLayout();
            this.fraProgBarSettings.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.fraProgBarInclude.SuspendLayout();
            this._tabSettings_Tab4.SuspendLayout();
            this.fraHtmlHeader.SuspendLayout();
            this.fraPageHeaderAndFooter.SuspendLayout();
            this._tabSettings_Tab3.SuspendLayout();
            this.fraQuestionFormat.SuspendLayout();
            this.fraPageFormat.SuspendLayout();
            this._tabSettings_Tab1.SuspendLayout();
            this.tabSettings.SuspendLayout();
            this.SuspendLayout();

            // cmdHelp
            // 
            this.cmdHelp.BackColor = System.Drawing.SystemColors.Control;
            this.cmdHelp.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdHelp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdHelp.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_16;
            this.cmdHelp.Location = new System.Drawing.Point(8, 544);
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdHelp.Size = new System.Drawing.Size(25, 25);
            this.cmdHelp.TabIndex = 1;
            this.cmdHelp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdHelp, "Help");
            this.cmdHelp.UseVisualStyleBackColor = true;
            this.cmdHelp.Click += new System.EventHandler(this.cmdHelp_Click);
            // 
            // cmdEditText
            // 
            this.cmdEditText.BackColor = System.Drawing.SystemColors.Control;
            this.cmdEditText.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdEditText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdEditText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdEditText.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            this.cmdEditText.Location = new System.Drawing.Point(712, 136);
            this.cmdEditText.Name = "cmdEditText";
            this.cmdEditText.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdEditText.Size = new System.Drawing.Size(33, 33);
            this.cmdEditText.TabIndex = 2;
            this.cmdEditText.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdEditText, "Edit Text");
            this.cmdEditText.UseVisualStyleBackColor = true;
            this.cmdEditText.Click += new System.EventHandler(this.cmdEditText_Click);
            // 
            // lblTimeZone
            // 
            this.lblTimeZone.AutoSize = true;
            this.lblTimeZone.Location = new System.Drawing.Point(346, 195);
            this.lblTimeZone.Name = "lblTimeZone";
            this.lblTimeZone.Size = new System.Drawing.Size(58, 13);
            this.lblTimeZone.TabIndex = 10;
            this.lblTimeZone.Text = "Time Zone";
            // 
            // _tabSettings_Tab2
            // 
            this._tabSettings_Tab2.Controls.Add(this.lblTimeZone);
            this._tabSettings_Tab2.Controls.Add(this.cboTimeZone);
            this._tabSettings_Tab2.Controls.Add(this.fraDisplay);
            this._tabSettings_Tab2.Controls.Add(this.fraSelection);
            this._tabSettings_Tab2.Controls.Add(this.fraNavigationbuttons);
            this._tabSettings_Tab2.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab2.Name = "_tabSettings_Tab2";
            this._tabSettings_Tab2.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab2.TabIndex = 1;
            this._tabSettings_Tab2.Text = "General Settings";
            // 
            // cboTimeZone
            // 
            this.cboTimeZone.DropDownHeight = 320;
            this.cboTimeZone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTimeZone.FormattingEnabled = true;
            this.cboTimeZone.IntegralHeight = false;
            this.cboTimeZone.Location = new System.Drawing.Point(349, 214);
            this.cboTimeZone.Name = "cboTimeZone";
            this.cboTimeZone.Size = new System.Drawing.Size(340, 21);
            this.cboTimeZone.TabIndex = 9;
            // 
            // fraDisplay
            // 
            this.fraDisplay.Controls.Add(this.ctlFontFormat);
            this.fraDisplay.Controls.Add(this.chkLogo);
            this.fraDisplay.Controls.Add(this.cmdEditBrowserTitle);
            this.fraDisplay.Controls.Add(this.txtFont);
            this.fraDisplay.Controls.Add(this.txtBrowserTitle);
            this.fraDisplay.Controls.Add(this.lblFontFormat);
            this.fraDisplay.Controls.Add(this.lblFont);
            this.fraDisplay.Controls.Add(this.lblFontNote);
            this.fraDisplay.Controls.Add(this.lblBrowserTitleNote);
            this.fraDisplay.Controls.Add(this.lblBrowserTitle);
            this.fraDisplay.Location = new System.Drawing.Point(3, 13);
            this.fraDisplay.Name = "fraDisplay";
            this.fraDisplay.Size = new System.Drawing.Size(763, 161);
            this.fraDisplay.TabIndex = 0;
            this.fraDisplay.TabStop = false;
            this.fraDisplay.Text = "Display";
            // 
            // ctlFontFormat
            // 
            this.ctlFontFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlFontFormat.FormattedText = null;
            this.ctlFontFormat.Location = new System.Drawing.Point(92, 91);
            this.ctlFontFormat.Name = "ctlFontFormat";
            this.ctlFontFormat.ShowLabel = false;
            this.ctlFontFormat.Size = new System.Drawing.Size(26, 25);
            this.ctlFontFormat.TabIndex = 8;
            // 
            // chkLogo
            // 
            this.chkLogo.AutoSize = true;
            this.chkLogo.BackColor = System.Drawing.SystemColors.Control;
            this.chkLogo.Checked = true;
            this.chkLogo.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkLogo.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkLogo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkLogo.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkLogo.Location = new System.Drawing.Point(92, 132);
            this.chkLogo.Name = "chkLogo";
            this.chkLogo.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkLogo.Size = new System.Drawing.Size(301, 17);
            this.chkLogo.TabIndex = 9;
            this.chkLogo.Text = "Display \"Powered by Valletec Software\" on the last page";
            this.chkLogo.UseVisualStyleBackColor = true;
            // 
            // cmdEditBrowserTitle
            // 
            this.cmdEditBrowserTitle.BackColor = System.Drawing.SystemColors.Control;
            this.cmdEditBrowserTitle.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdEditBrowserTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdEditBrowserTitle.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdEditBrowserTitle.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_16;
            this.cmdEditBrowserTitle.Location = new System.Drawing.Point(393, 18);
            this.cmdEditBrowserTitle.Name = "cmdEditBrowserTitle";
            this.cmdEditBrowserTitle.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdEditBrowserTitle.Size = new System.Drawing.Size(25, 25);
            this.cmdEditBrowserTitle.TabIndex = 2;
            this.cmdEditBrowserTitle.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdEditBrowserTitle.UseVisualStyleBackColor = true;
            this.cmdEditBrowserTitle.Click += new System.EventHandler(this.cmdEditBrowserTitle_Click);
            // 
            // txtFont
            // 
            this.txtFont.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtFont.Location = new System.Drawing.Point(90, 56);
            this.txtFont.Name = "txtFont";
            this.txtFont.Size = new System.Drawing.Size(297, 20);
            this.txtFont.TabIndex = 5;
            // 
            // txtBrowserTitle
            // 
            this.txtBrowserTitle.AcceptsTab = false;
            this.txtBrowserTitle.BracketHighlightingInclusive = true;
            this.txtBrowserTitle.BracketHighlightingVisible = true;
            var txtBrowserTitle_Document = new ActiproSoftware.SyntaxEditor.Document();
            txtBrowserTitle_Document.Multiline = false;
            this.txtBrowserTitle.Document = txtBrowserTitle_Document;
            this.txtBrowserTitle.HideSelection = true;
            this.txtBrowserTitle.IndicatorMarginVisible = false;
            this.txtBrowserTitle.Location = new System.Drawing.Point(90, 20);
            this.txtBrowserTitle.Name = "txtBrowserTitle";
            this.txtBrowserTitle.ScrollBarType = ((ActiproSoftware.SyntaxEditor.ScrollBarType)(6));
            this.txtBrowserTitle.SelectionMarginWidth = 5;
            this.txtBrowserTitle.Size = new System.Drawing.Size(297, 22);
            this.txtBrowserTitle.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this.txtBrowserTitle.TabIndex = 1;
            // 
            // lblFontFormat
            // 
            this.lblFontFormat.AutoSize = true;
            this.lblFontFormat.BackColor = System.Drawing.SystemColors.Control;
            this.lblFontFormat.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblFontFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFontFormat.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblFontFormat.Location = new System.Drawing.Point(8, 97);
            this.lblFontFormat.Name = "lblFontFormat";
            this.lblFontFormat.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblFontFormat.Size = new System.Drawing.Size(63, 13);
            this.lblFontFormat.TabIndex = 7;
            this.lblFontFormat.Text = "Font Format";
            this.lblFontFormat.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblFont
            // 
            this.lblFont.AutoSize = true;
            this.lblFont.BackColor = System.Drawing.SystemColors.Control;
            this.lblFont.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblFont.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFont.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblFont.Location = new System.Drawing.Point(12, 60);
            this.lblFont.Name = "lblFont";
            this.lblFont.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblFont.Size = new System.Drawing.Size(59, 13);
            this.lblFont.TabIndex = 4;
            this.lblFont.Text = "Font Name";
            this.lblFont.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblFontNote
            // 
            this.lblFontNote.AutoSize = true;
            this.lblFontNote.BackColor = System.Drawing.SystemColors.Control;
            this.lblFontNote.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblFontNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFontNote.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblFontNote.Location = new System.Drawing.Point(393, 60);
            this.lblFontNote.Name = "lblFontNote";
            this.lblFontNote.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblFontNote.Size = new System.Drawing.Size(221, 13);
            this.lblFontNote.TabIndex = 6;
            this.lblFontNote.Text = "(Multiple Fonts may be separated by commas)";
            // 
            // lblBrowserTitleNote
            // 
            this.lblBrowserTitleNote.AutoSize = true;
            this.lblBrowserTitleNote.BackColor = System.Drawing.SystemColors.Control;
            this.lblBrowserTitleNote.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblBrowserTitleNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBrowserTitleNote.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblBrowserTitleNote.Location = new System.Drawing.Point(424, 24);
            this.lblBrowserTitleNote.Name = "lblBrowserTitleNote";
            this.lblBrowserTitleNote.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblBrowserTitleNote.Size = new System.Drawing.Size(153, 13);
            this.lblBrowserTitleNote.TabIndex = 3;
            this.lblBrowserTitleNote.Text = "(Displayed in Browser Title Bar)";
            // 
            // lblBrowserTitle
            // 
            this.lblBrowserTitle.AutoSize = true;
            this.lblBrowserTitle.BackColor = System.Drawing.SystemColors.Control;
            this.lblBrowserTitle.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblBrowserTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBrowserTitle.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblBrowserTitle.Location = new System.Drawing.Point(3, 24);
            this.lblBrowserTitle.Name = "lblBrowserTitle";
            this.lblBrowserTitle.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblBrowserTitle.Size = new System.Drawing.Size(68, 13);
            this.lblBrowserTitle.TabIndex = 0;
            this.lblBrowserTitle.Text = "Browser Title";
            this.lblBrowserTitle.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // fraSelection
            // 
            this.fraSelection.Controls.Add(this.chkUseSelectionHighlight);
            this.fraSelection.Controls.Add(this.ctlSelectionHighlightColor);
            this.fraSelection.Controls.Add(this.cmdGraphicalSelectSettings);
            this.fraSelection.Controls.Add(this.chkUseGraphicalSelect);
            this.fraSelection.Location = new System.Drawing.Point(3, 333);
            this.fraSelection.Name = "fraSelection";
            this.fraSelection.Size = new System.Drawing.Size(332, 137);
            this.fraSelection.TabIndex = 2;
            this.fraSelection.TabStop = false;
            this.fraSelection.Text = "Respondent Input";
            // 
            // chkUseSelectionHighlight
            // 
            this.chkUseSelectionHighlight.AutoSize = true;
            this.chkUseSelectionHighlight.BackColor = System.Drawing.SystemColors.Control;
            this.chkUseSelectionHighlight.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkUseSelectionHighlight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkUseSelectionHighlight.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkUseSelectionHighlight.Location = new System.Drawing.Point(24, 93);
            this.chkUseSelectionHighlight.Name = "chkUseSelectionHighlight";
            this.chkUseSelectionHighlight.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkUseSelectionHighlight.Size = new System.Drawing.Size(114, 17);
            this.chkUseSelectionHighlight.TabIndex = 2;
            this.chkUseSelectionHighlight.Text = "Highlight Selection";
            this.chkUseSelectionHighlight.UseVisualStyleBackColor = true;
            this.chkUseSelectionHighlight.CheckStateChanged += new System.EventHandler(this.chkUseSelectionHighlight_CheckStateChanged);
            // 
            // ctlSelectionHighlightColor
            // 
            this.ctlSelectionHighlightColor.AutoSize = true;
            this.ctlSelectionHighlightColor.Caption = "Label1";
            this.ctlSelectionHighlightColor.Color = "";
            this.ctlSelectionHighlightColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlSelectionHighlightColor.Location = new System.Drawing.Point(158, 88);
            this.ctlSelectionHighlightColor.Name = "ctlSelectionHighlightColor";
            this.ctlSelectionHighlightColor.Size = new System.Drawing.Size(58, 29);
            this.ctlSelectionHighlightColor.TabIndex = 3;
            // 
            // cmdGraphicalSelectSettings
            // 
            this.cmdGraphicalSelectSettings.BackColor = System.Drawing.SystemColors.Control;
            this.cmdGraphicalSelectSettings.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdGraphicalSelectSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdGraphicalSelectSettings.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdGraphicalSelectSettings.Location = new System.Drawing.Point(48, 51);
            this.cmdGraphicalSelectSettings.Name = "cmdGraphicalSelectSettings";
            this.cmdGraphicalSelectSettings.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdGraphicalSelectSettings.Size = new System.Drawing.Size(97, 25);
            this.cmdGraphicalSelectSettings.TabIndex = 1;
            this.cmdGraphicalSelectSettings.Text = "Settings...";
            this.cmdGraphicalSelectSettings.UseVisualStyleBackColor = true;
            this.cmdGraphicalSelectSettings.Click += new System.EventHandler(this.cmdGraphicalSelectSettings_Click);
            // 
            // chkUseGraphicalSelect
            // 
            this.chkUseGraphicalSelect.AutoSize = true;
            this.chkUseGraphicalSelect.BackColor = System.Drawing.SystemColors.Control;
            this.chkUseGraphicalSelect.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkUseGraphicalSelect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkUseGraphicalSelect.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkUseGraphicalSelect.Location = new System.Drawing.Point(24, 28);
            this.chkUseGraphicalSelect.Name = "chkUseGraphicalSelect";
            this.chkUseGraphicalSelect.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkUseGraphicalSelect.Size = new System.Drawing.Size(258, 17);
            this.chkUseGraphicalSelect.TabIndex = 0;
            this.chkUseGraphicalSelect.Text = "Use Graphics for Radio Buttons and Checkboxes";
            this.chkUseGraphicalSelect.UseVisualStyleBackColor = true;
            this.chkUseGraphicalSelect.CheckStateChanged += new System.EventHandler(this.chkUseGraphicalSelect_CheckStateChanged);
            // 
            // fraNavigationbuttons
            // 
            this.fraNavigationbuttons.Controls.Add(this.cmdNavSettings);
            this.fraNavigationbuttons.Controls.Add(this.optNavText);
            this.fraNavigationbuttons.Controls.Add(this.optNavGraphics);
            this.fraNavigationbuttons.Controls.Add(this.cboNavAlign);
            this.fraNavigationbuttons.Controls.Add(this._lblNavAlign_1);
            this.fraNavigationbuttons.Location = new System.Drawing.Point(3, 189);
            this.fraNavigationbuttons.Name = "fraNavigationbuttons";
            this.fraNavigationbuttons.Size = new System.Drawing.Size(332, 129);
            this.fraNavigationbuttons.TabIndex = 1;
            this.fraNavigationbuttons.TabStop = false;
            this.fraNavigationbuttons.Text = "Navigation Buttons";
            // 
            // cmdNavSettings
            // 
            this.cmdNavSettings.BackColor = System.Drawing.SystemColors.Control;
            this.cmdNavSettings.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdNavSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdNavSettings.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdNavSettings.Location = new System.Drawing.Point(33, 52);
            this.cmdNavSettings.Name = "cmdNavSettings";
            this.cmdNavSettings.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdNavSettings.Size = new System.Drawing.Size(97, 25);
            this.cmdNavSettings.TabIndex = 2;
            this.cmdNavSettings.Text = "Settings...";
            this.cmdNavSettings.UseVisualStyleBackColor = true;
            this.cmdNavSettings.Click += new System.EventHandler(this.cmdNavSettings_Click);
            // 
            // optNavText
            // 
            this.optNavText.AutoSize = true;
            this.optNavText.BackColor = System.Drawing.SystemColors.Control;
            this.optNavText.Cursor = System.Windows.Forms.Cursors.Default;
            this.optNavText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optNavText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optNavText.Location = new System.Drawing.Point(11, 25);
            this.optNavText.Name = "optNavText";
            this.optNavText.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optNavText.Size = new System.Drawing.Size(61, 17);
            this.optNavText.TabIndex = 1;
            this.optNavText.TabStop = true;
            this.optNavText.Text = "Buttons";
            this.optNavText.UseVisualStyleBackColor = true;
            // 
            // optNavGraphics
            // 
            this.optNavGraphics.AutoSize = true;
            this.optNavGraphics.BackColor = System.Drawing.SystemColors.Control;
            this.optNavGraphics.Cursor = System.Windows.Forms.Cursors.Default;
            this.optNavGraphics.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optNavGraphics.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optNavGraphics.Location = new System.Drawing.Point(92, 25);
            this.optNavGraphics.Name = "optNavGraphics";
            this.optNavGraphics.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optNavGraphics.Size = new System.Drawing.Size(67, 17);
            this.optNavGraphics.TabIndex = 0;
            this.optNavGraphics.TabStop = true;
            this.optNavGraphics.Text = "Graphics";
            this.optNavGraphics.UseVisualStyleBackColor = true;
            // 
            // cboNavAlign
            // 
            this.cboNavAlign.BackColor = System.Drawing.SystemColors.Window;
            this.cboNavAlign.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboNavAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboNavAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboNavAlign.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboNavAlign.Items.AddRange(new object[] { "", "Left", "Center", "Right" });
            this.cboNavAlign.Location = new System.Drawing.Point(125, 88);
            this.cboNavAlign.Name = "cboNavAlign";
            this.cboNavAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboNavAlign.Size = new System.Drawing.Size(81, 21);
            this.cboNavAlign.TabIndex = 4;
            // 
            // _lblNavAlign_1
            // 
            this._lblNavAlign_1.AutoSize = true;
            this._lblNavAlign_1.BackColor = System.Drawing.SystemColors.Control;
            this._lblNavAlign_1.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblNavAlign_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblNavAlign_1.ForeColor = System.Drawing.SystemColors.ControlText;
            this._lblNavAlign_1.Location = new System.Drawing.Point(8, 92);
            this._lblNavAlign_1.Name = "_lblNavAlign_1";
            this._lblNavAlign_1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._lblNavAlign_1.Size = new System.Drawing.Size(96, 13);
            this._lblNavAlign_1.TabIndex = 3;
            this._lblNavAlign_1.Text = "Button Justification";
            this._lblNavAlign_1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cmdPreview
            // 
            this.cmdPreview.BackColor = System.Drawing.SystemColors.Control;
            this.cmdPreview.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdPreview.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdPreview.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdPreview.Location = new System.Drawing.Point(464, 544);
            this.cmdPreview.Name = "cmdPreview";
            this.cmdPreview.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdPreview.Size = new System.Drawing.Size(97, 25);
            this.cmdPreview.TabIndex = 2;
            this.cmdPreview.Text = " &Preview";
            this.cmdPreview.UseVisualStyleBackColor = true;
            this.cmdPreview.Click += new System.EventHandler(this.cmdPreview_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCancel.Location = new System.Drawing.Point(688, 544);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCancel.Size = new System.Drawing.Size(97, 25);
            this.cmdCancel.TabIndex = 4;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOK.Location = new System.Drawing.Point(576, 544);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOK.Size = new System.Drawing.Size(97, 25);
            this.cmdOK.TabIndex = 3;
            this.cmdOK.Text = "&OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // _tabSettings_Tab9
            // 
            this._tabSettings_Tab9.Controls.Add(this.fraAdvacedServerSettings);
            this._tabSettings_Tab9.Controls.Add(this.fraSaveRespInfo);
            this._tabSettings_Tab9.Controls.Add(this.fraAdditionalSettings);
            this._tabSettings_Tab9.Controls.Add(this.fraDecimalCharacter);
            this._tabSettings_Tab9.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab9.Name = "_tabSettings_Tab9";
            this._tabSettings_Tab9.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab9.TabIndex = 8;
            this._tabSettings_Tab9.Text = "Advanced";
            // 
            // fraAdvacedServerSettings
            // 
            this.fraAdvacedServerSettings.Controls.Add(this.txtRespondentNumberStart);
            this.fraAdvacedServerSettings.Controls.Add(this.txtMaxFieldsPerTable);
            this.fraAdvacedServerSettings.Controls.Add(this.lblRespondentNumberStart);
            this.fraAdvacedServerSettings.Controls.Add(this.lblMaxFieldsPerTable);
            this.fraAdvacedServerSettings.Location = new System.Drawing.Point(3, 319);
            this.fraAdvacedServerSettings.Name = "fraAdvacedServerSettings";
            this.fraAdvacedServerSettings.Size = new System.Drawing.Size(463, 105);
            this.fraAdvacedServerSettings.TabIndex = 3;
            this.fraAdvacedServerSettings.TabStop = false;
            this.fraAdvacedServerSettings.Text = "Advanced Server Settings";
            // 
            // txtRespondentNumberStart
            // 
            this.txtRespondentNumberStart.Location = new System.Drawing.Point(229, 39);
            this.txtRespondentNumberStart.Name = "txtRespondentNumberStart";
            this.txtRespondentNumberStart.Size = new System.Drawing.Size(100, 20);
            this.txtRespondentNumberStart.TabIndex = 1;
            // 
            // txtMaxFieldsPerTable
            // 
            this.txtMaxFieldsPerTable.AllowEmpty = true;
            this.txtMaxFieldsPerTable.Location = new System.Drawing.Point(229, 66);
            this.txtMaxFieldsPerTable.Name = "txtMaxFieldsPerTable";
            this.txtMaxFieldsPerTable.Size = new System.Drawing.Size(100, 20);
            this.txtMaxFieldsPerTable.TabIndex = 3;
            // 
            // lblRespondentNumberStart
            // 
            this.lblRespondentNumberStart.Location = new System.Drawing.Point(6, 35);
            this.lblRespondentNumberStart.Name = "lblRespondentNumberStart";
            this.lblRespondentNumberStart.Size = new System.Drawing.Size(214, 27);
            this.lblRespondentNumberStart.TabIndex = 0;
            this.lblRespondentNumberStart.Text = "Respondent Number Start";
            this.lblRespondentNumberStart.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMaxFieldsPerTable
            // 
            this.lblMaxFieldsPerTable.Location = new System.Drawing.Point(9, 60);
            this.lblMaxFieldsPerTable.Name = "lblMaxFieldsPerTable";
            this.lblMaxFieldsPerTable.Size = new System.Drawing.Size(211, 31);
            this.lblMaxFieldsPerTable.TabIndex = 2;
            this.lblMaxFieldsPerTable.Text = "Max Fields per Database Table";
            this.lblMaxFieldsPerTable.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // fraSaveRespInfo
            // 
            this.fraSaveRespInfo.Controls.Add(this.chkSaveIpAddress);
            this.fraSaveRespInfo.Controls.Add(this.chkSaveUserAgent);
            this.fraSaveRespInfo.Controls.Add(this.chkSaveTimePerPage);
            this.fraSaveRespInfo.Location = new System.Drawing.Point(3, 9);
            this.fraSaveRespInfo.Name = "fraSaveRespInfo";
            this.fraSaveRespInfo.Size = new System.Drawing.Size(463, 97);
            this.fraSaveRespInfo.TabIndex = 0;
            this.fraSaveRespInfo.TabStop = false;
            this.fraSaveRespInfo.Text = "Save Respondent Information";
            // 
            // chkSaveIpAddress
            // 
            this.chkSaveIpAddress.AutoSize = true;
            this.chkSaveIpAddress.BackColor = System.Drawing.SystemColors.Control;
            this.chkSaveIpAddress.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkSaveIpAddress.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkSaveIpAddress.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkSaveIpAddress.Location = new System.Drawing.Point(16, 46);
            this.chkSaveIpAddress.Name = "chkSaveIpAddress";
            this.chkSaveIpAddress.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkSaveIpAddress.Size = new System.Drawing.Size(166, 17);
            this.chkSaveIpAddress.TabIndex = 1;
            this.chkSaveIpAddress.Text = "Save respondent I.P. address";
            this.chkSaveIpAddress.UseVisualStyleBackColor = true;
            // 
            // chkSaveUserAgent
            // 
            this.chkSaveUserAgent.AutoSize = true;
            this.chkSaveUserAgent.BackColor = System.Drawing.SystemColors.Control;
            this.chkSaveUserAgent.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkSaveUserAgent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkSaveUserAgent.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkSaveUserAgent.Location = new System.Drawing.Point(16, 23);
            this.chkSaveUserAgent.Name = "chkSaveUserAgent";
            this.chkSaveUserAgent.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkSaveUserAgent.Size = new System.Drawing.Size(304, 17);
            this.chkSaveUserAgent.TabIndex = 0;
            this.chkSaveUserAgent.Text = "Save respondent browser and operating system information";
            this.chkSaveUserAgent.UseVisualStyleBackColor = true;
            // 
            // chkSaveTimePerPage
            // 
            this.chkSaveTimePerPage.AutoSize = true;
            this.chkSaveTimePerPage.BackColor = System.Drawing.SystemColors.Control;
            this.chkSaveTimePerPage.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkSaveTimePerPage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkSaveTimePerPage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkSaveTimePerPage.Location = new System.Drawing.Point(16, 69);
            this.chkSaveTimePerPage.Name = "chkSaveTimePerPage";
            this.chkSaveTimePerPage.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkSaveTimePerPage.Size = new System.Drawing.Size(174, 17);
            this.chkSaveTimePerPage.TabIndex = 2;
            this.chkSaveTimePerPage.Text = "Save respondent time per page";
            this.chkSaveTimePerPage.UseVisualStyleBackColor = true;
            // 
            // fraAdditionalSettings
            // 
            this.fraAdditionalSettings.Controls.Add(this.chkRemoteMetaTags);
            this.fraAdditionalSettings.Controls.Add(this.txtCustomDocType);
            this.fraAdditionalSettings.Controls.Add(this.chkHtmlDocType);
            this.fraAdditionalSettings.Controls.Add(this.chkRequireModernBrowsers);
            this.fraAdditionalSettings.Location = new System.Drawing.Point(3, 112);
            this.fraAdditionalSettings.Name = "fraAdditionalSettings";
            this.fraAdditionalSettings.Size = new System.Drawing.Size(463, 138);
            this.fraAdditionalSettings.TabIndex = 1;
            this.fraAdditionalSettings.TabStop = false;
            this.fraAdditionalSettings.Text = "Additional Settings";
            // 
            // chkRemoteMetaTags
            // 
            this.chkRemoteMetaTags.AutoSize = true;
            this.chkRemoteMetaTags.Location = new System.Drawing.Point(16, 105);
            this.chkRemoteMetaTags.Name = "chkRemoteMetaTags";
            this.chkRemoteMetaTags.Size = new System.Drawing.Size(246, 17);
            this.chkRemoteMetaTags.TabIndex = 3;
            this.chkRemoteMetaTags.Text = "Remove system meta tags from header section";
            this.chkRemoteMetaTags.UseVisualStyleBackColor = true;
            this.chkRemoteMetaTags.CheckedChanged += new System.EventHandler(this.chkRemoteMetaTags_CheckedChanged);
            // 
            // txtCustomDocType
            // 
            this.txtCustomDocType.AllowDecimal = false;
            this.txtCustomDocType.AllowEmpty = false;
            this.txtCustomDocType.AllowNegative = true;
            this.txtCustomDocType.AutoSize = true;
            this.txtCustomDocType.Enabled = false;
            this.txtCustomDocType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCustomDocType.HtmlToolbar = true;
            this.txtCustomDocType.Location = new System.Drawing.Point(36, 71);
            this.txtCustomDocType.Margin = new Padding(0);
            this.txtCustomDocType.Name = "txtCustomDocType";
            this.txtCustomDocType.Numeric = false;
            this.txtCustomDocType.Size = new System.Drawing.Size(421, 28);
            this.txtCustomDocType.TabIndex = 2;
            // 
            // chkHtmlDocType
            // 
            this.chkHtmlDocType.AutoSize = true;
            this.chkHtmlDocType.BackColor = System.Drawing.SystemColors.Control;
            this.chkHtmlDocType.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkHtmlDocType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkHtmlDocType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkHtmlDocType.Location = new System.Drawing.Point(16, 46);
            this.chkHtmlDocType.Name = "chkHtmlDocType";
            this.chkHtmlDocType.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkHtmlDocType.Size = new System.Drawing.Size(169, 17);
            this.chkHtmlDocType.TabIndex = 1;
            this.chkHtmlDocType.Text = "Use custom HTML DOCTYPE";
            this.chkHtmlDocType.UseVisualStyleBackColor = true;
            this.chkHtmlDocType.CheckedChanged += new System.EventHandler(this.chkHtmlDocType_CheckedChanged);
            // 
            // chkRequireModernBrowsers
            // 
            this.chkRequireModernBrowsers.AutoSize = true;
            this.chkRequireModernBrowsers.BackColor = System.Drawing.SystemColors.Control;
            this.chkRequireModernBrowsers.Checked = true;
            this.chkRequireModernBrowsers.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkRequireModernBrowsers.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkRequireModernBrowsers.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkRequireModernBrowsers.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkRequireModernBrowsers.Location = new System.Drawing.Point(16, 23);
            this.chkRequireModernBrowsers.Name = "chkRequireModernBrowsers";
            this.chkRequireModernBrowsers.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkRequireModernBrowsers.Size = new System.Drawing.Size(262, 17);
            this.chkRequireModernBrowsers.TabIndex = 0;
            this.chkRequireModernBrowsers.Text = "Require respondents to use modern web browsers";
            this.chkRequireModernBrowsers.UseVisualStyleBackColor = true;
            this.chkRequireModernBrowsers.CheckedChanged += new System.EventHandler(this.chkUseModernBrowsers_CheckedChanged);
            // 
            // fraDecimalCharacter
            // 
            this.fraDecimalCharacter.Controls.Add(this.cboDecimalComma);
            this.fraDecimalCharacter.Controls.Add(this.lblNumericFormatting);
            this.fraDecimalCharacter.Location = new System.Drawing.Point(3, 256);
            this.fraDecimalCharacter.Name = "fraDecimalCharacter";
            this.fraDecimalCharacter.Size = new System.Drawing.Size(463, 57);
            this.fraDecimalCharacter.TabIndex = 2;
            this.fraDecimalCharacter.TabStop = false;
            this.fraDecimalCharacter.Text = "Decimal Point Character";
            // 
            // cboDecimalComma
            // 
            this.cboDecimalComma.BackColor = System.Drawing.SystemColors.Window;
            this.cboDecimalComma.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboDecimalComma.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDecimalComma.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboDecimalComma.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboDecimalComma.Items.AddRange(new object[] { "Period", "Comma or Period" });
            this.cboDecimalComma.Location = new System.Drawing.Point(264, 23);
            this.cboDecimalComma.Name = "cboDecimalComma";
            this.cboDecimalComma.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboDecimalComma.Size = new System.Drawing.Size(113, 21);
            this.cboDecimalComma.TabIndex = 1;
            // 
            // lblNumericFormatting
            // 
            this.lblNumericFormatting.AutoSize = true;
            this.lblNumericFormatting.BackColor = System.Drawing.SystemColors.Control;
            this.lblNumericFormatting.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblNumericFormatting.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNumericFormatting.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblNumericFormatting.Location = new System.Drawing.Point(13, 26);
            this.lblNumericFormatting.Name = "lblNumericFormatting";
            this.lblNumericFormatting.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblNumericFormatting.Size = new System.Drawing.Size(228, 13);
            this.lblNumericFormatting.TabIndex = 0;
            this.lblNumericFormatting.Text = "Decimal Point Character for Numeric Questions";
            this.lblNumericFormatting.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // _tabSettings_Tab7
            // 
            this._tabSettings_Tab7.Controls.Add(this.ctlErrorMessages);
            this._tabSettings_Tab7.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab7.Name = "_tabSettings_Tab7";
            this._tabSettings_Tab7.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab7.TabIndex = 6;
            this._tabSettings_Tab7.Text = "Error Messages";
            // 
            // ctlErrorMessages
            // 
            this.ctlErrorMessages.ErrMsgManager = null;
            this.ctlErrorMessages.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlErrorMessages.Location = new System.Drawing.Point(3, 3);
            this.ctlErrorMessages.Name = "ctlErrorMessages";
            this.ctlErrorMessages.Size = new System.Drawing.Size(761, 497);
            this.ctlErrorMessages.TabIndex = 0;
            // 
            // _tabSettings_Tab6
            // 
            this._tabSettings_Tab6.Controls.Add(this.fraGeneral);
            this._tabSettings_Tab6.Controls.Add(this.fraSimpleBrowser);
            this._tabSettings_Tab6.Controls.Add(this.lblJavaScriptNote);
            this._tabSettings_Tab6.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab6.Name = "_tabSettings_Tab6";
            this._tabSettings_Tab6.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab6.TabIndex = 5;
            this._tabSettings_Tab6.Text = "Browser Settings";
            // 
            // fraGeneral
            // 
            this.fraGeneral.Controls.Add(this.chkDisableBackButton);
            this.fraGeneral.Location = new System.Drawing.Point(3, 64);
            this.fraGeneral.Name = "fraGeneral";
            this.fraGeneral.Size = new System.Drawing.Size(577, 57);
            this.fraGeneral.TabIndex = 1;
            this.fraGeneral.TabStop = false;
            this.fraGeneral.Text = "General Settings";
            // 
            // chkDisableBackButton
            // 
            this.chkDisableBackButton.AutoSize = true;
            this.chkDisableBackButton.BackColor = System.Drawing.SystemColors.Control;
            this.chkDisableBackButton.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkDisableBackButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkDisableBackButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkDisableBackButton.Location = new System.Drawing.Point(24, 24);
            this.chkDisableBackButton.Name = "chkDisableBackButton";
            this.chkDisableBackButton.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkDisableBackButton.Size = new System.Drawing.Size(164, 17);
            this.chkDisableBackButton.TabIndex = 0;
            this.chkDisableBackButton.Text = "Disable Browser Back Button";
            this.chkDisableBackButton.UseVisualStyleBackColor = true;
            // 
            // fraSimpleBrowser
            // 
            this.fraSimpleBrowser.Controls.Add(this.txtCloseText);
            this.fraSimpleBrowser.Controls.Add(this.cmdTransitionPage);
            this.fraSimpleBrowser.Controls.Add(this.optWindowSize);
            this.fraSimpleBrowser.Controls.Add(this.optFullScreen);
            this.fraSimpleBrowser.Controls.Add(this.chkUseSimpleBrowser);
            this.fraSimpleBrowser.Controls.Add(this.ctlSimpleBrowserWidth);
            this.fraSimpleBrowser.Controls.Add(this.ctlSimpleBrowserHeight);
            this.fraSimpleBrowser.Controls.Add(this.lblTransitionPage);
            this.fraSimpleBrowser.Controls.Add(this.lblSimpleBrowserHeight);
            this.fraSimpleBrowser.Controls.Add(this.lblSimpleBrowserWidth);
            this.fraSimpleBrowser.Controls.Add(this.lblCloseText);
            this.fraSimpleBrowser.Location = new System.Drawing.Point(3, 128);
            this.fraSimpleBrowser.Name = "fraSimpleBrowser";
            this.fraSimpleBrowser.Size = new System.Drawing.Size(577, 204);
            this.fraSimpleBrowser.TabIndex = 2;
            this.fraSimpleBrowser.TabStop = false;
            this.fraSimpleBrowser.Text = "Simple Browser Settings";
            // 
            // txtCloseText
            // 
            this.txtCloseText.AcceptsTab = false;
            this.txtCloseText.BracketHighlightingInclusive = true;
            this.txtCloseText.BracketHighlightingVisible = true;
            var txtCloseText_Document = new ActiproSoftware.SyntaxEditor.Document();
            txtCloseText_Document.Multiline = false;
            this.txtCloseText.Document = txtCloseText_Document;
            this.txtCloseText.HideSelection = true;
            this.txtCloseText.IndicatorMarginVisible = false;
            this.txtCloseText.Location = new System.Drawing.Point(139, 163);
            this.txtCloseText.Name = "txtCloseText";
            this.txtCloseText.ScrollBarType = ((ActiproSoftware.SyntaxEditor.ScrollBarType)(6));
            this.txtCloseText.SelectionMarginWidth = 5;
            this.txtCloseText.Size = new System.Drawing.Size(129, 22);
            this.txtCloseText.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this.txtCloseText.TabIndex = 8;
            // 
            // cmdTransitionPage
            // 
            this.cmdTransitionPage.AutoSize = true;
            this.cmdTransitionPage.BackColor = System.Drawing.SystemColors.Control;
            this.cmdTransitionPage.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdTransitionPage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdTransitionPage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdTransitionPage.Location = new System.Drawing.Point(360, 145);
            this.cmdTransitionPage.Name = "cmdTransitionPage";
            this.cmdTransitionPage.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdTransitionPage.Size = new System.Drawing.Size(185, 25);
            this.cmdTransitionPage.TabIndex = 10;
            this.cmdTransitionPage.Text = "Specify Transition Page Text...";
            this.cmdTransitionPage.UseVisualStyleBackColor = true;
            this.cmdTransitionPage.Click += new System.EventHandler(this.cmdTransitionPage_Click);
            // 
            // optWindowSize
            // 
            this.optWindowSize.AutoSize = true;
            this.optWindowSize.BackColor = System.Drawing.SystemColors.Control;
            this.optWindowSize.Cursor = System.Windows.Forms.Cursors.Default;
            this.optWindowSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optWindowSize.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optWindowSize.Location = new System.Drawing.Point(48, 53);
            this.optWindowSize.Name = "optWindowSize";
            this.optWindowSize.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optWindowSize.Size = new System.Drawing.Size(125, 17);
            this.optWindowSize.TabIndex = 1;
            this.optWindowSize.TabStop = true;
            this.optWindowSize.Text = "Specify Window Size";
            this.optWindowSize.UseVisualStyleBackColor = true;
            this.optWindowSize.CheckedChanged += new System.EventHandler(this.optWindowSize_CheckedChanged);
            // 
            // optFullScreen
            // 
            this.optFullScreen.AutoSize = true;
            this.optFullScreen.BackColor = System.Drawing.SystemColors.Control;
            this.optFullScreen.Cursor = System.Windows.Forms.Cursors.Default;
            this.optFullScreen.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optFullScreen.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optFullScreen.Location = new System.Drawing.Point(48, 136);
            this.optFullScreen.Name = "optFullScreen";
            this.optFullScreen.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optFullScreen.Size = new System.Drawing.Size(142, 17);
            this.optFullScreen.TabIndex = 6;
            this.optFullScreen.TabStop = true;
            this.optFullScreen.Text = "Use Full Screen Window";
            this.optFullScreen.UseVisualStyleBackColor = true;
            this.optFullScreen.CheckedChanged += new System.EventHandler(this.optFullScreen_CheckedChanged);
            // 
            // chkUseSimpleBrowser
            // 
            this.chkUseSimpleBrowser.AutoSize = true;
            this.chkUseSimpleBrowser.BackColor = System.Drawing.SystemColors.Control;
            this.chkUseSimpleBrowser.Checked = true;
            this.chkUseSimpleBrowser.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUseSimpleBrowser.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkUseSimpleBrowser.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkUseSimpleBrowser.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkUseSimpleBrowser.Location = new System.Drawing.Point(24, 24);
            this.chkUseSimpleBrowser.Name = "chkUseSimpleBrowser";
            this.chkUseSimpleBrowser.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkUseSimpleBrowser.Size = new System.Drawing.Size(338, 17);
            this.chkUseSimpleBrowser.TabIndex = 0;
            this.chkUseSimpleBrowser.Text = "Use Simple Browser (a JavaScript Pop-up Window) to Run Survey";
            this.chkUseSimpleBrowser.UseVisualStyleBackColor = true;
            this.chkUseSimpleBrowser.CheckStateChanged += new System.EventHandler(this.chkUseSimpleBrowser_CheckStateChanged);
            // 
            // ctlSimpleBrowserWidth
            // 
            this.ctlSimpleBrowserWidth.Location = new System.Drawing.Point(203, 78);
            this.ctlSimpleBrowserWidth.MaxLength = 4;
            this.ctlSimpleBrowserWidth.Name = "ctlSimpleBrowserWidth";
            this.ctlSimpleBrowserWidth.Size = new System.Drawing.Size(41, 20);
            this.ctlSimpleBrowserWidth.TabIndex = 3;
            // 
            // ctlSimpleBrowserHeight
            // 
            this.ctlSimpleBrowserHeight.Location = new System.Drawing.Point(203, 106);
            this.ctlSimpleBrowserHeight.MaxLength = 4;
            this.ctlSimpleBrowserHeight.Name = "ctlSimpleBrowserHeight";
            this.ctlSimpleBrowserHeight.Size = new System.Drawing.Size(41, 20);
            this.ctlSimpleBrowserHeight.TabIndex = 5;
            // 
            // lblTransitionPage
            // 
            this.lblTransitionPage.BackColor = System.Drawing.SystemColors.Control;
            this.lblTransitionPage.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTransitionPage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTransitionPage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTransitionPage.Location = new System.Drawing.Point(360, 56);
            this.lblTransitionPage.Name = "lblTransitionPage";
            this.lblTransitionPage.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTransitionPage.Size = new System.Drawing.Size(185, 86);
            this.lblTransitionPage.TabIndex = 9;
            this.lblTransitionPage.Text = "Simple Browser will insert a \"transition page\" into the study.  This page will appear after the login.html (Start) page and before page #2.";
            // 
            // lblSimpleBrowserHeight
            // 
            this.lblSimpleBrowserHeight.BackColor = System.Drawing.SystemColors.Control;
            this.lblSimpleBrowserHeight.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblSimpleBrowserHeight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSimpleBrowserHeight.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSimpleBrowserHeight.Location = new System.Drawing.Point(9, 105);
            this.lblSimpleBrowserHeight.Name = "lblSimpleBrowserHeight";
            this.lblSimpleBrowserHeight.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblSimpleBrowserHeight.Size = new System.Drawing.Size(181, 20);
            this.lblSimpleBrowserHeight.TabIndex = 4;
            this.lblSimpleBrowserHeight.Text = "Window Height (pixels)";
            this.lblSimpleBrowserHeight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSimpleBrowserWidth
            // 
            this.lblSimpleBrowserWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblSimpleBrowserWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblSimpleBrowserWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSimpleBrowserWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSimpleBrowserWidth.Location = new System.Drawing.Point(9, 78);
            this.lblSimpleBrowserWidth.Name = "lblSimpleBrowserWidth";
            this.lblSimpleBrowserWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblSimpleBrowserWidth.Size = new System.Drawing.Size(181, 20);
            this.lblSimpleBrowserWidth.TabIndex = 2;
            this.lblSimpleBrowserWidth.Text = "Window Width (pixels)";
            this.lblSimpleBrowserWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCloseText
            // 
            this.lblCloseText.BackColor = System.Drawing.SystemColors.Control;
            this.lblCloseText.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCloseText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCloseText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCloseText.Location = new System.Drawing.Point(6, 163);
            this.lblCloseText.Name = "lblCloseText";
            this.lblCloseText.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCloseText.Size = new System.Drawing.Size(127, 20);
            this.lblCloseText.TabIndex = 7;
            this.lblCloseText.Text = "Close Text:";
            this.lblCloseText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblJavaScriptNote
            // 
            this.lblJavaScriptNote.BackColor = System.Drawing.SystemColors.Control;
            this.lblJavaScriptNote.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblJavaScriptNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblJavaScriptNote.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblJavaScriptNote.Location = new System.Drawing.Point(3, 9);
            this.lblJavaScriptNote.Name = "lblJavaScriptNote";
            this.lblJavaScriptNote.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblJavaScriptNote.Size = new System.Drawing.Size(577, 52);
            this.lblJavaScriptNote.TabIndex = 0;
            this.lblJavaScriptNote.Text = "Note:  These settings require that the respondent's browser has JavaScript and that the browser supports these features.  Please test on targeted browsers.  Press F1 for more information.";
            // 
            // _tabSettings_Tab5
            // 
            this._tabSettings_Tab5.Controls.Add(this.fraProgBarColors);
            this._tabSettings_Tab5.Controls.Add(this.fraProgBarSettings);
            this._tabSettings_Tab5.Controls.Add(this.fraProgBarInclude);
            this._tabSettings_Tab5.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab5.Name = "_tabSettings_Tab5";
            this._tabSettings_Tab5.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab5.TabIndex = 4;
            this._tabSettings_Tab5.Text = "Progress Bar";
            // 
            // fraProgBarColors
            // 
            this.fraProgBarColors.Controls.Add(this.ctlProgBarWidth);
            this.fraProgBarColors.Controls.Add(this.ctlProgBarBarColor);
            this.fraProgBarColors.Controls.Add(this.cboProgBarAlign);
            this.fraProgBarColors.Controls.Add(this.ctlProgBarBackgroundColor);
            this.fraProgBarColors.Controls.Add(this.ctlProgBarBarBackgroundColor);
            this.fraProgBarColors.Controls.Add(this.ctlProgBarTextColor);
            this.fraProgBarColors.Controls.Add(this.lblProgBarWidth);
            this.fraProgBarColors.Controls.Add(this.lblProgBarAlign);
            this.fraProgBarColors.Location = new System.Drawing.Point(449, 90);
            this.fraProgBarColors.Name = "fraProgBarColors";
            this.fraProgBarColors.Size = new System.Drawing.Size(311, 241);
            this.fraProgBarColors.TabIndex = 2;
            this.fraProgBarColors.TabStop = false;
            this.fraProgBarColors.Text = "Progress Bar Format";
            // 
            // ctlProgBarWidth
            // 
            this.ctlProgBarWidth.Location = new System.Drawing.Point(199, 50);
            this.ctlProgBarWidth.MaxLength = 4;
            this.ctlProgBarWidth.Name = "ctlProgBarWidth";
            this.ctlProgBarWidth.Size = new System.Drawing.Size(41, 20);
            this.ctlProgBarWidth.TabIndex = 3;
            // 
            // ctlProgBarBarColor
            // 
            this.ctlProgBarBarColor.AutoSize = true;
            this.ctlProgBarBarColor.Caption = "Bar Color";
            this.ctlProgBarBarColor.Color = "";
            this.ctlProgBarBarColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlProgBarBarColor.Location = new System.Drawing.Point(25, 119);
            this.ctlProgBarBarColor.Name = "ctlProgBarBarColor";
            this.ctlProgBarBarColor.Size = new System.Drawing.Size(230, 29);
            this.ctlProgBarBarColor.TabIndex = 5;
            // 
            // cboProgBarAlign
            // 
            this.cboProgBarAlign.BackColor = System.Drawing.SystemColors.Window;
            this.cboProgBarAlign.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboProgBarAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboProgBarAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboProgBarAlign.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboProgBarAlign.Items.AddRange(new object[] { "", "Left", "Center", "Right" });
            this.cboProgBarAlign.Location = new System.Drawing.Point(199, 19);
            this.cboProgBarAlign.Name = "cboProgBarAlign";
            this.cboProgBarAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboProgBarAlign.Size = new System.Drawing.Size(81, 21);
            this.cboProgBarAlign.TabIndex = 1;
            // 
            // ctlProgBarBackgroundColor
            // 
            this.ctlProgBarBackgroundColor.AutoSize = true;
            this.ctlProgBarBackgroundColor.Caption = "Background Color";
            this.ctlProgBarBackgroundColor.Color = "";
            this.ctlProgBarBackgroundColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlProgBarBackgroundColor.Location = new System.Drawing.Point(25, 79);
            this.ctlProgBarBackgroundColor.Name = "ctlProgBarBackgroundColor";
            this.ctlProgBarBackgroundColor.Size = new System.Drawing.Size(230, 29);
            this.ctlProgBarBackgroundColor.TabIndex = 4;
            // 
            // ctlProgBarBarBackgroundColor
            // 
            this.ctlProgBarBarBackgroundColor.AutoSize = true;
            this.ctlProgBarBarBackgroundColor.Caption = "Bar Background Color";
            this.ctlProgBarBarBackgroundColor.Color = "";
            this.ctlProgBarBarBackgroundColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlProgBarBarBackgroundColor.Location = new System.Drawing.Point(25, 159);
            this.ctlProgBarBarBackgroundColor.Name = "ctlProgBarBarBackgroundColor";
            this.ctlProgBarBarBackgroundColor.Size = new System.Drawing.Size(230, 29);
            this.ctlProgBarBarBackgroundColor.TabIndex = 6;
            // 
            // ctlProgBarTextColor
            // 
            this.ctlProgBarTextColor.AutoSize = true;
            this.ctlProgBarTextColor.Caption = "Text Color";
            this.ctlProgBarTextColor.Color = "";
            this.ctlProgBarTextColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlProgBarTextColor.Location = new System.Drawing.Point(25, 199);
            this.ctlProgBarTextColor.Name = "ctlProgBarTextColor";
            this.ctlProgBarTextColor.Size = new System.Drawing.Size(230, 29);
            this.ctlProgBarTextColor.TabIndex = 7;
            // 
            // lblProgBarWidth
            // 
            this.lblProgBarWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblProgBarWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblProgBarWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProgBarWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblProgBarWidth.Location = new System.Drawing.Point(22, 50);
            this.lblProgBarWidth.Name = "lblProgBarWidth";
            this.lblProgBarWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblProgBarWidth.Size = new System.Drawing.Size(172, 20);
            this.lblProgBarWidth.TabIndex = 2;
            this.lblProgBarWidth.Text = "Width (pixels)";
            this.lblProgBarWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblProgBarAlign
            // 
            this.lblProgBarAlign.BackColor = System.Drawing.SystemColors.Control;
            this.lblProgBarAlign.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblProgBarAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProgBarAlign.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblProgBarAlign.Location = new System.Drawing.Point(25, 19);
            this.lblProgBarAlign.Name = "lblProgBarAlign";
            this.lblProgBarAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblProgBarAlign.Size = new System.Drawing.Size(169, 20);
            this.lblProgBarAlign.TabIndex = 0;
            this.lblProgBarAlign.Text = "Alignment";
            this.lblProgBarAlign.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // fraProgBarSettings
            // 
            this.fraProgBarSettings.Controls.Add(this.groupBox1);
            this.fraProgBarSettings.Controls.Add(this.ctlProgBarEnd);
            this.fraProgBarSettings.Controls.Add(this.ctlProgBarStart);
            this.fraProgBarSettings.Controls.Add(this.lblProgBarEnd);
            this.fraProgBarSettings.Controls.Add(this.lblProgBarStart);
            this.fraProgBarSettings.Location = new System.Drawing.Point(3, 90);
            this.fraProgBarSettings.Name = "fraProgBarSettings";
            this.fraProgBarSettings.Size = new System.Drawing.Size(440, 241);
            this.fraProgBarSettings.TabIndex = 1;
            this.fraProgBarSettings.TabStop = false;
            this.fraProgBarSettings.Text = "Progress Bar Settings";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.optProgressOnQuestionPosition);
            this.groupBox1.Controls.Add(this.lblProgBarPercentSee);
            this.groupBox1.Controls.Add(this.optProgressOnQuestionsSeen);
            this.groupBox1.Controls.Add(this.ctlProgBarPercentSee);
            this.groupBox1.Location = new System.Drawing.Point(14, 108);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(420, 120);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Progress Based Upon";
            // 
            // optProgressOnQuestionPosition
            // 
            this.optProgressOnQuestionPosition.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.optProgressOnQuestionPosition.Location = new System.Drawing.Point(6, 17);
            this.optProgressOnQuestionPosition.Name = "optProgressOnQuestionPosition";
            this.optProgressOnQuestionPosition.Size = new System.Drawing.Size(313, 24);
            this.optProgressOnQuestionPosition.TabIndex = 0;
            this.optProgressOnQuestionPosition.TabStop = true;
            this.optProgressOnQuestionPosition.Text = "Question position in the questionnaire";
            this.optProgressOnQuestionPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.optProgressOnQuestionPosition.UseVisualStyleBackColor = true;
            this.optProgressOnQuestionPosition.CheckedChanged += new System.EventHandler(this.optProgressOnQuestionPosition_CheckedChanged);
            // 
            // lblProgBarPercentSee
            // 
            this.lblProgBarPercentSee.Location = new System.Drawing.Point(56, 76);
            this.lblProgBarPercentSee.Name = "lblProgBarPercentSee";
            this.lblProgBarPercentSee.Size = new System.Drawing.Size(246, 36);
            this.lblProgBarPercentSee.TabIndex = 2;
            this.lblProgBarPercentSee.Text = "Estimated % of questions each respondent will see";
            this.lblProgBarPercentSee.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // optProgressOnQuestionsSeen
            // 
            this.optProgressOnQuestionsSeen.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.optProgressOnQuestionsSeen.Location = new System.Drawing.Point(6, 43);
            this.optProgressOnQuestionsSeen.Name = "optProgressOnQuestionsSeen";
            this.optProgressOnQuestionsSeen.Size = new System.Drawing.Size(313, 24);
            this.optProgressOnQuestionsSeen.TabIndex = 1;
            this.optProgressOnQuestionsSeen.TabStop = true;
            this.optProgressOnQuestionsSeen.Text = "Questions seen";
            this.optProgressOnQuestionsSeen.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.optProgressOnQuestionsSeen.UseVisualStyleBackColor = true;
            this.optProgressOnQuestionsSeen.CheckedChanged += new System.EventHandler(this.optProgressOnQuestionsSeen_CheckedChanged);
            // 
            // ctlProgBarPercentSee
            // 
            this.ctlProgBarPercentSee.AllowDecimal = false;
            this.ctlProgBarPercentSee.AllowEmpty = false;
            this.ctlProgBarPercentSee.AllowNegative = true;
            this.ctlProgBarPercentSee.AutoSize = true;
            this.ctlProgBarPercentSee.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlProgBarPercentSee.HtmlToolbar = false;
            this.ctlProgBarPercentSee.Location = new System.Drawing.Point(305, 70);
            this.ctlProgBarPercentSee.Margin = new Padding(0);
            this.ctlProgBarPercentSee.Name = "ctlProgBarPercentSee";
            this.ctlProgBarPercentSee.Numeric = false;
            this.ctlProgBarPercentSee.Size = new System.Drawing.Size(143, 28);
            this.ctlProgBarPercentSee.TabIndex = 3;
            // 
            // ctlProgBarEnd
            // 
            this.ctlProgBarEnd.AllowDecimal = false;
            this.ctlProgBarEnd.AllowEmpty = false;
            this.ctlProgBarEnd.AllowNegative = true;
            this.ctlProgBarEnd.AutoSize = true;
            this.ctlProgBarEnd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlProgBarEnd.HtmlToolbar = false;
            this.ctlProgBarEnd.Location = new System.Drawing.Point(265, 65);
            this.ctlProgBarEnd.Margin = new Padding(0);
            this.ctlProgBarEnd.Name = "ctlProgBarEnd";
            this.ctlProgBarEnd.Numeric = false;
            this.ctlProgBarEnd.Size = new System.Drawing.Size(143, 28);
            this.ctlProgBarEnd.TabIndex = 3;
            // 
            // ctlProgBarStart
            // 
            this.ctlProgBarStart.AllowDecimal = false;
            this.ctlProgBarStart.AllowEmpty = false;
            this.ctlProgBarStart.AllowNegative = true;
            this.ctlProgBarStart.AutoSize = true;
            this.ctlProgBarStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlProgBarStart.HtmlToolbar = false;
            this.ctlProgBarStart.Location = new System.Drawing.Point(265, 31);
            this.ctlProgBarStart.Margin = new Padding(0);
            this.ctlProgBarStart.Name = "ctlProgBarStart";
            this.ctlProgBarStart.Numeric = false;
            this.ctlProgBarStart.Size = new System.Drawing.Size(143, 28);
            this.ctlProgBarStart.TabIndex = 1;
            // 
            // lblProgBarEnd
            // 
            this.lblProgBarEnd.BackColor = System.Drawing.SystemColors.Control;
            this.lblProgBarEnd.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblProgBarEnd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProgBarEnd.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblProgBarEnd.Location = new System.Drawing.Point(35, 67);
            this.lblProgBarEnd.Name = "lblProgBarEnd";
            this.lblProgBarEnd.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblProgBarEnd.Size = new System.Drawing.Size(224, 20);
            this.lblProgBarEnd.TabIndex = 2;
            this.lblProgBarEnd.Text = "Ending Value (%)";
            this.lblProgBarEnd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblProgBarStart
            // 
            this.lblProgBarStart.BackColor = System.Drawing.SystemColors.Control;
            this.lblProgBarStart.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblProgBarStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProgBarStart.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblProgBarStart.Location = new System.Drawing.Point(35, 33);
            this.lblProgBarStart.Name = "lblProgBarStart";
            this.lblProgBarStart.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblProgBarStart.Size = new System.Drawing.Size(224, 20);
            this.lblProgBarStart.TabIndex = 0;
            this.lblProgBarStart.Text = "Beginning Value (%)";
            this.lblProgBarStart.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // fraProgBarInclude
            // 
            this.fraProgBarInclude.Controls.Add(this.cboProgBarPosition);
            this.fraProgBarInclude.Controls.Add(this.chkShowProgBar);
            this.fraProgBarInclude.Controls.Add(this.lblProgBarIncludeNote);
            this.fraProgBarInclude.Location = new System.Drawing.Point(3, 3);
            this.fraProgBarInclude.Name = "fraProgBarInclude";
            this.fraProgBarInclude.Size = new System.Drawing.Size(757, 81);
            this.fraProgBarInclude.TabIndex = 0;
            this.fraProgBarInclude.TabStop = false;
            this.fraProgBarInclude.Text = "Show Progress Bar";
            // 
            // cboProgBarPosition
            // 
            this.cboProgBarPosition.BackColor = System.Drawing.SystemColors.Window;
            this.cboProgBarPosition.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboProgBarPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboProgBarPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboProgBarPosition.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboProgBarPosition.Items.AddRange(new object[] { "Page Header", "Page Footer" });
            this.cboProgBarPosition.Location = new System.Drawing.Point(431, 19);
            this.cboProgBarPosition.Name = "cboProgBarPosition";
            this.cboProgBarPosition.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboProgBarPosition.Size = new System.Drawing.Size(154, 21);
            this.cboProgBarPosition.TabIndex = 1;
            // 
            // chkShowProgBar
            // 
            this.chkShowProgBar.AutoSize = true;
            this.chkShowProgBar.BackColor = System.Drawing.SystemColors.Control;
            this.chkShowProgBar.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkShowProgBar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkShowProgBar.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkShowProgBar.Location = new System.Drawing.Point(193, 21);
            this.chkShowProgBar.Name = "chkShowProgBar";
            this.chkShowProgBar.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkShowProgBar.Size = new System.Drawing.Size(226, 17);
            this.chkShowProgBar.TabIndex = 0;
            this.chkShowProgBar.Text = "Automatically show the Progress Bar in the";
            this.chkShowProgBar.UseVisualStyleBackColor = true;
            this.chkShowProgBar.CheckStateChanged += new System.EventHandler(this.chkShowProgBar_CheckStateChanged);
            // 
            // lblProgBarIncludeNote
            // 
            this.lblProgBarIncludeNote.BackColor = System.Drawing.SystemColors.Control;
            this.lblProgBarIncludeNote.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblProgBarIncludeNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProgBarIncludeNote.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblProgBarIncludeNote.Location = new System.Drawing.Point(6, 50);
            this.lblProgBarIncludeNote.Name = "lblProgBarIncludeNote";
            this.lblProgBarIncludeNote.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblProgBarIncludeNote.Size = new System.Drawing.Size(745, 28);
            this.lblProgBarIncludeNote.TabIndex = 2;
            this.lblProgBarIncludeNote.Text = "NOTE:  You may manually show the progress bar by using the script [%ProgressBar( )%].";
            this.lblProgBarIncludeNote.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // _tabSettings_Tab4
            // 
            this._tabSettings_Tab4.Controls.Add(this.fraHtmlHeader);
            this._tabSettings_Tab4.Controls.Add(this.fraPageHeaderAndFooter);
            this._tabSettings_Tab4.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab4.Name = "_tabSettings_Tab4";
            this._tabSettings_Tab4.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab4.TabIndex = 3;
            this._tabSettings_Tab4.Text = "Headers and Footers";
            // 
            // fraHtmlHeader
            // 
            this.fraHtmlHeader.Controls.Add(this.cmdEditText);
            this.fraHtmlHeader.Controls.Add(this.txtHtmlHead);
            this.fraHtmlHeader.Controls.Add(this.lblHtmlHeader);
            this.fraHtmlHeader.Location = new System.Drawing.Point(3, 230);
            this.fraHtmlHeader.Name = "fraHtmlHeader";
            this.fraHtmlHeader.Size = new System.Drawing.Size(761, 273);
            this.fraHtmlHeader.TabIndex = 1;
            this.fraHtmlHeader.TabStop = false;
            this.fraHtmlHeader.Text = "HTML <head> Tag";
            // 
            // txtHtmlHead
            // 
            this.txtHtmlHead.AcceptsTab = false;
            this.txtHtmlHead.BracketHighlightingInclusive = true;
            this.txtHtmlHead.BracketHighlightingVisible = true;
            var txtHtmlHead_Document = new ActiproSoftware.SyntaxEditor.Document();
            this.txtHtmlHead.Document = txtHtmlHead_Document;
            this.txtHtmlHead.HideSelection = true;
            this.txtHtmlHead.IndicatorMarginVisible = false;
            this.txtHtmlHead.Location = new System.Drawing.Point(16, 59);
            this.txtHtmlHead.Name = "txtHtmlHead";
            this.txtHtmlHead.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.None;
            this.txtHtmlHead.SelectionMarginWidth = 5;
            this.txtHtmlHead.Size = new System.Drawing.Size(689, 210);
            this.txtHtmlHead.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this.txtHtmlHead.TabIndex = 1;
            // 
            // lblHtmlHeader
            // 
            this.lblHtmlHeader.BackColor = System.Drawing.SystemColors.Control;
            this.lblHtmlHeader.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblHtmlHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHtmlHeader.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblHtmlHeader.Location = new System.Drawing.Point(16, 16);
            this.lblHtmlHeader.Name = "lblHtmlHeader";
            this.lblHtmlHeader.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblHtmlHeader.Size = new System.Drawing.Size(689, 40);
            this.lblHtmlHeader.TabIndex = 0;
            this.lblHtmlHeader.Text = resources.GetString("lblHtmlHeader.Text");
            // 
            // fraPageHeaderAndFooter
            // 
            this.fraPageHeaderAndFooter.Controls.Add(this.ctlPageHeader);
            this.fraPageHeaderAndFooter.Controls.Add(this.ctlPageFooter);
            this.fraPageHeaderAndFooter.Location = new System.Drawing.Point(3, 14);
            this.fraPageHeaderAndFooter.Name = "fraPageHeaderAndFooter";
            this.fraPageHeaderAndFooter.Size = new System.Drawing.Size(761, 209);
            this.fraPageHeaderAndFooter.TabIndex = 0;
            this.fraPageHeaderAndFooter.TabStop = false;
            this.fraPageHeaderAndFooter.Text = "Page Header and Footer";
            // 
            // ctlPageHeader
            // 
            this.ctlPageHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlPageHeader.Label = "Header";
            this.ctlPageHeader.Location = new System.Drawing.Point(3, 17);
            this.ctlPageHeader.Name = "ctlPageHeader";
            this.ctlPageHeader.PreviewableForm = null;
            this.ctlPageHeader.SaveValFunc = null;
            this.ctlPageHeader.Size = new System.Drawing.Size(752, 93);
            this.ctlPageHeader.TabIndex = 0;
            // 
            // ctlPageFooter
            // 
            this.ctlPageFooter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlPageFooter.Label = "Footer";
            this.ctlPageFooter.Location = new System.Drawing.Point(3, 112);
            this.ctlPageFooter.Name = "ctlPageFooter";
            this.ctlPageFooter.PreviewableForm = null;
            this.ctlPageFooter.SaveValFunc = null;
            this.ctlPageFooter.Size = new System.Drawing.Size(752, 94);
            this.ctlPageFooter.TabIndex = 1;
            // 
            // _tabSettings_Tab3
            // 
            this._tabSettings_Tab3.Controls.Add(this.fraQuestionFormat);
            this._tabSettings_Tab3.Controls.Add(this.fraPageFormat);
            this._tabSettings_Tab3.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab3.Name = "_tabSettings_Tab3";
            this._tabSettings_Tab3.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab3.TabIndex = 2;
            this._tabSettings_Tab3.Text = "Page Format";
            // 
            // fraQuestionFormat
            // 
            this.fraQuestionFormat.Controls.Add(this.lblFooter);
            this.fraQuestionFormat.Controls.Add(this.lblQuestion);
            this.fraQuestionFormat.Controls.Add(this.lblHeader2);
            this.fraQuestionFormat.Controls.Add(this.lblHeader1);
            this.fraQuestionFormat.Controls.Add(this.cboQuestAlign);
            this.fraQuestionFormat.Controls.Add(this.ctlQuestBackgroundColor);
            this.fraQuestionFormat.Controls.Add(this.ctlQuestHeader1);
            this.fraQuestionFormat.Controls.Add(this.ctlQuestIndentWidth);
            this.fraQuestionFormat.Controls.Add(this.ctlQuestHeader2);
            this.fraQuestionFormat.Controls.Add(this.ctlQuestFooter);
            this.fraQuestionFormat.Controls.Add(this.ctlAltColor1);
            this.fraQuestionFormat.Controls.Add(this.ctlAltColor2);
            this.fraQuestionFormat.Controls.Add(this.ctlQuestWidth);
            this.fraQuestionFormat.Controls.Add(this.ctlQuestQuestion);
            this.fraQuestionFormat.Controls.Add(this._lblQuestAlign_0);
            this.fraQuestionFormat.Controls.Add(this.lblQuestWidth);
            this.fraQuestionFormat.Controls.Add(this.lblQuestIndentWidth);
            this.fraQuestionFormat.Location = new System.Drawing.Point(363, 15);
            this.fraQuestionFormat.Name = "fraQuestionFormat";
            this.fraQuestionFormat.Size = new System.Drawing.Size(389, 390);
            this.fraQuestionFormat.TabIndex = 1;
            this.fraQuestionFormat.TabStop = false;
            this.fraQuestionFormat.Text = "Question Format";
            // 
            // lblFooter
            // 
            this.lblFooter.Location = new System.Drawing.Point(69, 150);
            this.lblFooter.Name = "lblFooter";
            this.lblFooter.Size = new System.Drawing.Size(151, 20);
            this.lblFooter.TabIndex = 16;
            this.lblFooter.Text = "Footer";
            this.lblFooter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblQuestion
            // 
            this.lblQuestion.Location = new System.Drawing.Point(68, 111);
            this.lblQuestion.Name = "lblQuestion";
            this.lblQuestion.Size = new System.Drawing.Size(151, 20);
            this.lblQuestion.TabIndex = 15;
            this.lblQuestion.Text = "Question";
            this.lblQuestion.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblHeader2
            // 
            this.lblHeader2.Location = new System.Drawing.Point(69, 72);
            this.lblHeader2.Name = "lblHeader2";
            this.lblHeader2.Size = new System.Drawing.Size(151, 20);
            this.lblHeader2.TabIndex = 14;
            this.lblHeader2.Text = "Header 2";
            this.lblHeader2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblHeader1
            // 
            this.lblHeader1.Location = new System.Drawing.Point(68, 32);
            this.lblHeader1.Name = "lblHeader1";
            this.lblHeader1.Size = new System.Drawing.Size(151, 20);
            this.lblHeader1.TabIndex = 13;
            this.lblHeader1.Text = "Header 1";
            this.lblHeader1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboQuestAlign
            // 
            this.cboQuestAlign.BackColor = System.Drawing.SystemColors.Window;
            this.cboQuestAlign.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboQuestAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboQuestAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboQuestAlign.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboQuestAlign.Items.AddRange(new object[] { "", "Left", "Center", "Right" });
            this.cboQuestAlign.Location = new System.Drawing.Point(226, 249);
            this.cboQuestAlign.Name = "cboQuestAlign";
            this.cboQuestAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboQuestAlign.Size = new System.Drawing.Size(81, 21);
            this.cboQuestAlign.TabIndex = 9;
            // 
            // ctlQuestBackgroundColor
            // 
            this.ctlQuestBackgroundColor.AutoSize = true;
            this.ctlQuestBackgroundColor.Caption = "Question Background Color";
            this.ctlQuestBackgroundColor.Color = "";
            this.ctlQuestBackgroundColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlQuestBackgroundColor.Location = new System.Drawing.Point(6, 283);
            this.ctlQuestBackgroundColor.Name = "ctlQuestBackgroundColor";
            this.ctlQuestBackgroundColor.Size = new System.Drawing.Size(277, 29);
            this.ctlQuestBackgroundColor.TabIndex = 10;
            // 
            // ctlQuestHeader1
            // 
            this.ctlQuestHeader1.AutoSize = true;
            this.ctlQuestHeader1.Label = "Header 1";
            this.ctlQuestHeader1.Location = new System.Drawing.Point(226, 25);
            this.ctlQuestHeader1.Name = "ctlQuestHeader1";
            this.ctlQuestHeader1.ShowLabel = false;
            this.ctlQuestHeader1.Size = new System.Drawing.Size(33, 33);
            this.ctlQuestHeader1.TabIndex = 0;
            // 
            // ctlQuestIndentWidth
            // 
            this.ctlQuestIndentWidth.Location = new System.Drawing.Point(226, 220);
            this.ctlQuestIndentWidth.MaxLength = 4;
            this.ctlQuestIndentWidth.Name = "ctlQuestIndentWidth";
            this.ctlQuestIndentWidth.Size = new System.Drawing.Size(41, 20);
            this.ctlQuestIndentWidth.TabIndex = 7;
            // 
            // ctlQuestHeader2
            // 
            this.ctlQuestHeader2.AutoSize = true;
            this.ctlQuestHeader2.Label = "Header 2";
            this.ctlQuestHeader2.Location = new System.Drawing.Point(226, 65);
            this.ctlQuestHeader2.Name = "ctlQuestHeader2";
            this.ctlQuestHeader2.ShowLabel = false;
            this.ctlQuestHeader2.Size = new System.Drawing.Size(33, 33);
            this.ctlQuestHeader2.TabIndex = 1;
            // 
            // ctlQuestFooter
            // 
            this.ctlQuestFooter.AutoSize = true;
            this.ctlQuestFooter.Label = "Footer";
            this.ctlQuestFooter.Location = new System.Drawing.Point(226, 144);
            this.ctlQuestFooter.Name = "ctlQuestFooter";
            this.ctlQuestFooter.ShowLabel = false;
            this.ctlQuestFooter.Size = new System.Drawing.Size(33, 33);
            this.ctlQuestFooter.TabIndex = 3;
            // 
            // ctlAltColor1
            // 
            this.ctlAltColor1.AutoSize = true;
            this.ctlAltColor1.Caption = "Alternating Color #1";
            this.ctlAltColor1.Color = "";
            this.ctlAltColor1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlAltColor1.Location = new System.Drawing.Point(9, 318);
            this.ctlAltColor1.Name = "ctlAltColor1";
            this.ctlAltColor1.Size = new System.Drawing.Size(274, 29);
            this.ctlAltColor1.TabIndex = 11;
            // 
            // ctlAltColor2
            // 
            this.ctlAltColor2.AutoSize = true;
            this.ctlAltColor2.Caption = "Alternating Color #2";
            this.ctlAltColor2.Color = "";
            this.ctlAltColor2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlAltColor2.Location = new System.Drawing.Point(12, 353);
            this.ctlAltColor2.Name = "ctlAltColor2";
            this.ctlAltColor2.Size = new System.Drawing.Size(271, 29);
            this.ctlAltColor2.TabIndex = 12;
            // 
            // ctlQuestWidth
            // 
            this.ctlQuestWidth.Location = new System.Drawing.Point(226, 190);
            this.ctlQuestWidth.MaxLength = 4;
            this.ctlQuestWidth.Name = "ctlQuestWidth";
            this.ctlQuestWidth.Size = new System.Drawing.Size(41, 20);
            this.ctlQuestWidth.TabIndex = 5;
            // 
            // ctlQuestQuestion
            // 
            this.ctlQuestQuestion.AutoSize = true;
            this.ctlQuestQuestion.Label = "Question";
            this.ctlQuestQuestion.Location = new System.Drawing.Point(226, 105);
            this.ctlQuestQuestion.Name = "ctlQuestQuestion";
            this.ctlQuestQuestion.ShowLabel = false;
            this.ctlQuestQuestion.Size = new System.Drawing.Size(33, 33);
            this.ctlQuestQuestion.TabIndex = 2;
            // 
            // _lblQuestAlign_0
            // 
            this._lblQuestAlign_0.BackColor = System.Drawing.SystemColors.Control;
            this._lblQuestAlign_0.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblQuestAlign_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblQuestAlign_0.ForeColor = System.Drawing.SystemColors.ControlText;
            this._lblQuestAlign_0.Location = new System.Drawing.Point(6, 251);
            this._lblQuestAlign_0.Name = "_lblQuestAlign_0";
            this._lblQuestAlign_0.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._lblQuestAlign_0.Size = new System.Drawing.Size(213, 17);
            this._lblQuestAlign_0.TabIndex = 8;
            this._lblQuestAlign_0.Text = "Question Justification";
            this._lblQuestAlign_0.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblQuestWidth
            // 
            this.lblQuestWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblQuestWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblQuestWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblQuestWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblQuestWidth.Location = new System.Drawing.Point(12, 191);
            this.lblQuestWidth.Name = "lblQuestWidth";
            this.lblQuestWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblQuestWidth.Size = new System.Drawing.Size(207, 17);
            this.lblQuestWidth.TabIndex = 4;
            this.lblQuestWidth.Text = "Question Width (pixels)";
            this.lblQuestWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblQuestIndentWidth
            // 
            this.lblQuestIndentWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblQuestIndentWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblQuestIndentWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblQuestIndentWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblQuestIndentWidth.Location = new System.Drawing.Point(9, 221);
            this.lblQuestIndentWidth.Name = "lblQuestIndentWidth";
            this.lblQuestIndentWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblQuestIndentWidth.Size = new System.Drawing.Size(210, 17);
            this.lblQuestIndentWidth.TabIndex = 6;
            this.lblQuestIndentWidth.Text = "Question Indent Width (pixels)";
            this.lblQuestIndentWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // fraPageFormat
            // 
            this.fraPageFormat.Controls.Add(this.cboPageAlign);
            this.fraPageFormat.Controls.Add(this.ctlSpaceBetweenQuestions);
            this.fraPageFormat.Controls.Add(this.ctlPageWidth);
            this.fraPageFormat.Controls.Add(this.ctlPageBorder);
            this.fraPageFormat.Controls.Add(this.ctlPageBackgroundColor);
            this.fraPageFormat.Controls.Add(this.ctlScreenBackgroundColor);
            this.fraPageFormat.Controls.Add(this.lblPageAlign);
            this.fraPageFormat.Controls.Add(this.lblPageBorder);
            this.fraPageFormat.Controls.Add(this.lblPageWidth);
            this.fraPageFormat.Controls.Add(this.lblSpaceBetweenQuestions);
            this.fraPageFormat.Location = new System.Drawing.Point(3, 15);
            this.fraPageFormat.Name = "fraPageFormat";
            this.fraPageFormat.Size = new System.Drawing.Size(354, 220);
            this.fraPageFormat.TabIndex = 0;
            this.fraPageFormat.TabStop = false;
            this.fraPageFormat.Text = "Page Format";
            // 
            // cboPageAlign
            // 
            this.cboPageAlign.BackColor = System.Drawing.SystemColors.Window;
            this.cboPageAlign.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboPageAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPageAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboPageAlign.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboPageAlign.Items.AddRange(new object[] { "", "Left", "Center", "Right" });
            this.cboPageAlign.Location = new System.Drawing.Point(217, 86);
            this.cboPageAlign.Name = "cboPageAlign";
            this.cboPageAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboPageAlign.Size = new System.Drawing.Size(81, 21);
            this.cboPageAlign.TabIndex = 5;
            // 
            // ctlSpaceBetweenQuestions
            // 
            this.ctlSpaceBetweenQuestions.Location = new System.Drawing.Point(217, 118);
            this.ctlSpaceBetweenQuestions.MaxLength = 4;
            this.ctlSpaceBetweenQuestions.Name = "ctlSpaceBetweenQuestions";
            this.ctlSpaceBetweenQuestions.Size = new System.Drawing.Size(41, 20);
            this.ctlSpaceBetweenQuestions.TabIndex = 7;
            // 
            // ctlPageWidth
            // 
            this.ctlPageWidth.Location = new System.Drawing.Point(217, 24);
            this.ctlPageWidth.MaxLength = 4;
            this.ctlPageWidth.Name = "ctlPageWidth";
            this.ctlPageWidth.Size = new System.Drawing.Size(41, 20);
            this.ctlPageWidth.TabIndex = 1;
            // 
            // ctlPageBorder
            // 
            this.ctlPageBorder.Location = new System.Drawing.Point(217, 55);
            this.ctlPageBorder.MaxLength = 4;
            this.ctlPageBorder.Name = "ctlPageBorder";
            this.ctlPageBorder.Size = new System.Drawing.Size(41, 20);
            this.ctlPageBorder.TabIndex = 3;
            // 
            // ctlPageBackgroundColor
            // 
            this.ctlPageBackgroundColor.AutoSize = true;
            this.ctlPageBackgroundColor.Caption = "Page Background Color";
            this.ctlPageBackgroundColor.Color = "";
            this.ctlPageBackgroundColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlPageBackgroundColor.Location = new System.Drawing.Point(6, 148);
            this.ctlPageBackgroundColor.Name = "ctlPageBackgroundColor";
            this.ctlPageBackgroundColor.Size = new System.Drawing.Size(268, 29);
            this.ctlPageBackgroundColor.TabIndex = 8;
            // 
            // ctlScreenBackgroundColor
            // 
            this.ctlScreenBackgroundColor.AutoSize = true;
            this.ctlScreenBackgroundColor.Caption = "Screen Background Color";
            this.ctlScreenBackgroundColor.Color = "";
            this.ctlScreenBackgroundColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlScreenBackgroundColor.Location = new System.Drawing.Point(6, 183);
            this.ctlScreenBackgroundColor.Name = "ctlScreenBackgroundColor";
            this.ctlScreenBackgroundColor.Size = new System.Drawing.Size(268, 29);
            this.ctlScreenBackgroundColor.TabIndex = 9;
            // 
            // lblPageAlign
            // 
            this.lblPageAlign.BackColor = System.Drawing.SystemColors.Control;
            this.lblPageAlign.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblPageAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPageAlign.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPageAlign.Location = new System.Drawing.Point(9, 88);
            this.lblPageAlign.Name = "lblPageAlign";
            this.lblPageAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblPageAlign.Size = new System.Drawing.Size(202, 17);
            this.lblPageAlign.TabIndex = 4;
            this.lblPageAlign.Text = "Page Justification";
            this.lblPageAlign.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblPageBorder
            // 
            this.lblPageBorder.BackColor = System.Drawing.SystemColors.Control;
            this.lblPageBorder.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblPageBorder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPageBorder.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPageBorder.Location = new System.Drawing.Point(6, 56);
            this.lblPageBorder.Name = "lblPageBorder";
            this.lblPageBorder.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblPageBorder.Size = new System.Drawing.Size(206, 17);
            this.lblPageBorder.TabIndex = 2;
            this.lblPageBorder.Text = "Page Border (pixels)";
            this.lblPageBorder.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblPageWidth
            // 
            this.lblPageWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblPageWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblPageWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPageWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPageWidth.Location = new System.Drawing.Point(6, 25);
            this.lblPageWidth.Name = "lblPageWidth";
            this.lblPageWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblPageWidth.Size = new System.Drawing.Size(206, 17);
            this.lblPageWidth.TabIndex = 0;
            this.lblPageWidth.Text = "Page Width (pixels)";
            this.lblPageWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblSpaceBetweenQuestions
            // 
            this.lblSpaceBetweenQuestions.BackColor = System.Drawing.SystemColors.Control;
            this.lblSpaceBetweenQuestions.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblSpaceBetweenQuestions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSpaceBetweenQuestions.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSpaceBetweenQuestions.Location = new System.Drawing.Point(6, 119);
            this.lblSpaceBetweenQuestions.Name = "lblSpaceBetweenQuestions";
            this.lblSpaceBetweenQuestions.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblSpaceBetweenQuestions.Size = new System.Drawing.Size(206, 17);
            this.lblSpaceBetweenQuestions.TabIndex = 6;
            this.lblSpaceBetweenQuestions.Text = "Space Between Questions (pixels)";
            this.lblSpaceBetweenQuestions.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // _tabSettings_Tab1
            // 
            this._tabSettings_Tab1.Controls.Add(this.ctlStylePicker);
            this._tabSettings_Tab1.Controls.Add(this.cmdUseSelectedStyle);
            this._tabSettings_Tab1.Controls.Add(this.cmdNoStyle);
            this._tabSettings_Tab1.Controls.Add(this.lblCurrentStyleValue);
            this._tabSettings_Tab1.Controls.Add(this.lblCurrentStyle);
            this._tabSettings_Tab1.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab1.Name = "_tabSettings_Tab1";
            this._tabSettings_Tab1.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab1.TabIndex = 0;
            this._tabSettings_Tab1.Text = "Style";
            // 
            // ctlStylePicker
            // 
            this.ctlStylePicker.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlStylePicker.HelpContextId = null;
            this.ctlStylePicker.Location = new System.Drawing.Point(3, 15);
            this.ctlStylePicker.Name = "ctlStylePicker";
            this.ctlStylePicker.Size = new System.Drawing.Size(761, 417);
            this.ctlStylePicker.TabIndex = 0;
            // 
            // cmdUseSelectedStyle
            // 
            this.cmdUseSelectedStyle.BackColor = System.Drawing.SystemColors.Control;
            this.cmdUseSelectedStyle.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdUseSelectedStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdUseSelectedStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdUseSelectedStyle.Location = new System.Drawing.Point(258, 475);
            this.cmdUseSelectedStyle.Name = "cmdUseSelectedStyle";
            this.cmdUseSelectedStyle.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdUseSelectedStyle.Size = new System.Drawing.Size(97, 25);
            this.cmdUseSelectedStyle.TabIndex = 3;
            this.cmdUseSelectedStyle.Text = "Use Selected";
            this.cmdUseSelectedStyle.UseVisualStyleBackColor = true;
            this.cmdUseSelectedStyle.Click += new System.EventHandler(this.cmdUseSelectedStyle_Click);
            // 
            // cmdNoStyle
            // 
            this.cmdNoStyle.BackColor = System.Drawing.SystemColors.Control;
            this.cmdNoStyle.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdNoStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdNoStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdNoStyle.Location = new System.Drawing.Point(370, 475);
            this.cmdNoStyle.Name = "cmdNoStyle";
            this.cmdNoStyle.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdNoStyle.Size = new System.Drawing.Size(97, 25);
            this.cmdNoStyle.TabIndex = 4;
            this.cmdNoStyle.Text = "No Style";
            this.cmdNoStyle.UseVisualStyleBackColor = true;
            this.cmdNoStyle.Click += new System.EventHandler(this.cmdNoStyle_Click);
            // 
            // lblCurrentStyleValue
            // 
            this.lblCurrentStyleValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCurrentStyleValue.Location = new System.Drawing.Point(82, 445);
            this.lblCurrentStyleValue.Name = "lblCurrentStyleValue";
            this.lblCurrentStyleValue.Size = new System.Drawing.Size(665, 17);
            this.lblCurrentStyleValue.TabIndex = 2;
            // 
            // lblCurrentStyle
            // 
            this.lblCurrentStyle.BackColor = System.Drawing.SystemColors.Control;
            this.lblCurrentStyle.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCurrentStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCurrentStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCurrentStyle.Location = new System.Drawing.Point(6, 445);
            this.lblCurrentStyle.Name = "lblCurrentStyle";
            this.lblCurrentStyle.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCurrentStyle.Size = new System.Drawing.Size(70, 17);
            this.lblCurrentStyle.TabIndex = 1;
            this.lblCurrentStyle.Text = "Current Style:";
            this.lblCurrentStyle.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tabSettings
            // 
            this.tabSettings.Controls.Add(this._tabSettings_Tab1);
            this.tabSettings.Controls.Add(this._tabSettings_Tab2);
            this.tabSettings.Controls.Add(this._tabSettings_Tab3);
            this.tabSettings.Controls.Add(this._tabSettings_Tab4);
            this.tabSettings.Controls.Add(this._tabSettings_Tab5);
            this.tabSettings.Controls.Add(this._tabSettings_Tab6);
            this.tabSettings.Controls.Add(this._tabSettings_Tab7);
            this.tabSettings.Controls.Add(this._tabSettings_Tab9);
            this.tabSettings.Location = new System.Drawing.Point(11, 8);
            this.tabSettings.Name = "tabSettings";
            this.tabSettings.SelectedIndex = 0;
            this.tabSettings.Size = new System.Drawing.Size(777, 529);
            this.tabSettings.TabIndex = 0;
            this.tabSettings.SelectedIndexChanged += new System.EventHandler(this.tabSettings_SelectedIndexChanged);

            // 
            // GlobalSettingsForm
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(797, 575);
            this.ControlBox = false;
            this.Controls.Add(this.cmdHelp);
            this.Controls.Add(this.cmdPreview);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.tabSettings);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)resources.GetObject("$this.Icon"));
            this.Name = "GlobalSettingsForm";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Survey Settings";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GlobalSettingsForm_FormClosing);
            this.Load += new System.EventHandler(this.GlobalSettingsForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.GlobalSettingsForm_HelpRequested);
            this._tabSettings_Tab2.ResumeLayout(false);
            this._tabSettings_Tab2.PerformLayout();
            this.fraDisplay.ResumeLayout(false);
            this.fraDisplay.PerformLayout();
            this.fraSelection.ResumeLayout(false);
            this.fraSelection.PerformLayout();
            this.fraNavigationbuttons.ResumeLayout(false);
            this.fraNavigationbuttons.PerformLayout();
            this._tabSettings_Tab9.ResumeLayout(false);
            this.fraAdvacedServerSettings.ResumeLayout(false);
            this.fraAdvacedServerSettings.PerformLayout();
            this.fraSaveRespInfo.ResumeLayout(false);
            this.fraSaveRespInfo.PerformLayout();
            this.fraAdditionalSettings.ResumeLayout(false);
            this.fraAdditionalSettings.PerformLayout();
            this.fraDecimalCharacter.ResumeLayout(false);
            this.fraDecimalCharacter.PerformLayout();
            this._tabSettings_Tab7.ResumeLayout(false);
            this._tabSettings_Tab6.ResumeLayout(false);
            this.fraGeneral.ResumeLayout(false);
            this.fraGeneral.PerformLayout();
            this.fraSimpleBrowser.ResumeLayout(false);
            this.fraSimpleBrowser.PerformLayout();
            this._tabSettings_Tab5.ResumeLayout(false);
            this.fraProgBarColors.ResumeLayout(false);
            this.fraProgBarColors.PerformLayout();
            this.fraProgBarSettings.ResumeLayout(false);
            this.fraProgBarSettings.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.fraProgBarInclude.ResumeLayout(false);
            this.fraProgBarInclude.PerformLayout();
            this._tabSettings_Tab4.ResumeLayout(false);
            this.fraHtmlHeader.ResumeLayout(false);
            this.fraPageHeaderAndFooter.ResumeLayout(false);
            this._tabSettings_Tab3.ResumeLayout(false);
            this.fraQuestionFormat.ResumeLayout(false);
            this.fraQuestionFormat.PerformLayout();
            this.fraPageFormat.ResumeLayout(false);
            this.fraPageFormat.PerformLayout();
            this._tabSettings_Tab1.ResumeLayout(false);
            this.tabSettings.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        private System.Windows.Forms.Label[] lblNavAlign = new System.Windows.Forms.Label[2];

        private System.Windows.Forms.Label[] lblQuestAlign = new System.Windows.Forms.Label[1];

        private void InitializelblQuestAlign()
        {
            lblQuestAlign[0] = _lblQuestAlign_0;
        }

        private void InitializelblNavAlign()
        {
            lblNavAlign[1] = _lblNavAlign_1;
        }

		#endregion
	}
}
