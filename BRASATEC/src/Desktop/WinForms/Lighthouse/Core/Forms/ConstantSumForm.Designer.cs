namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
	partial class ConstantSumForm
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip ToolTipMain;
		private BRASATEC.ZaldeVia.Controls.QuestionListManager ctrlRespOptsList;
		private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.SkipEditorView ctrlSkipLogic;
		private System.Windows.Forms.TabPage _tabSettings_Tab1;
		private System.Windows.Forms.TabPage _tabSettings_Tab2;
		private System.Windows.Forms.TabPage _tabSettings_Tab3;
		private System.Windows.Forms.TabPage _tabSettings_Tab4;
		private System.Windows.Forms.TabControl tabSettings;
		private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditor ctrlFooter;
		private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditor ctrlHeader2;
		private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditor ctrlHeader1;
		private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditor ctrlQuestion;
		private System.Windows.Forms.GroupBox fraRespOptFormat;
		private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.TextFormatEditor ctlRespOptFormat;
		private System.Windows.Forms.GroupBox fraRandomizeRespOpts;
		private System.Windows.Forms.PictureBox picRandomizeRespOpts;
		private System.Windows.Forms.CheckBox chkRandomizeRespOpts;
		private System.Windows.Forms.Label lblNoteExclusiveRespSpecifyNotRand;
		private System.Windows.Forms.Label lblRandomizationHelp;
		private System.Windows.Forms.GroupBox fraQuestWidth;
		private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox ctlQuestWidth;
		private System.Windows.Forms.Label lblQuestWidth;
		private System.Windows.Forms.GroupBox fraGeneralSettings;
		private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox txtNumColumns;
		private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox txtTotal;
		private ActiproSoftware.SyntaxEditor.SyntaxEditor txtTotalLabel;
		private System.Windows.Forms.TextBox txtNumRespOpts;
		private System.Windows.Forms.CheckBox chkRequireResponse;
		private System.Windows.Forms.CheckBox chkIncludeTotal;
		private System.Windows.Forms.Button cmdEditTotalLabel;
		private System.Windows.Forms.CheckBox chkAllowDecimals;
		private System.Windows.Forms.CheckBox chkRequireSubResponse;
		private System.Windows.Forms.Label lblNumRespOpts;
		private System.Windows.Forms.Label lblNumColumns;
		private System.Windows.Forms.Label lblTotal;
		private System.Windows.Forms.PictureBox imgRequireQuestionTip;
		private System.Windows.Forms.PictureBox imgRequireNumericTip;
		private System.Windows.Forms.Button cmdAdvanced;
		private System.Windows.Forms.Button cmdPreview;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdRename;
		private System.Windows.Forms.Label lblTotalLabel;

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
			this.components = new System.ComponentModel.Container();
			ActiproSoftware.SyntaxEditor.Document totalLabelDocument = new ActiproSoftware.SyntaxEditor.Document();
			this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
			this.cmdEditTotalLabel = new System.Windows.Forms.Button();
			this.ctrlRespOptsList = new BRASATEC.ZaldeVia.Controls.QuestionListManager();
			this.cmdAdvanced = new System.Windows.Forms.Button();
			this.cmdPreview = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdRename = new System.Windows.Forms.Button();
			this.ctrlSkipLogic = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.SkipEditorView();
			this.tabSettings = new System.Windows.Forms.TabControl();
			this._tabSettings_Tab1 = new System.Windows.Forms.TabPage();
			this.ctrlFooter = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditor();
			this.ctrlHeader2 = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditor();
			this.ctrlHeader1 = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditor();
			this.ctrlQuestion = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditor();
			this._tabSettings_Tab2 = new System.Windows.Forms.TabPage();
			this.fraRespOptFormat = new System.Windows.Forms.GroupBox();
			this.ctlRespOptFormat = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.TextFormatEditor();
			this.fraRandomizeRespOpts = new System.Windows.Forms.GroupBox();
			this.picRandomizeRespOpts = new System.Windows.Forms.PictureBox();
			this.chkRandomizeRespOpts = new System.Windows.Forms.CheckBox();
			this.lblNoteExclusiveRespSpecifyNotRand = new System.Windows.Forms.Label();
			this.lblRandomizationHelp = new System.Windows.Forms.Label();
			this._tabSettings_Tab3 = new System.Windows.Forms.TabPage();
			this.fraQuestWidth = new System.Windows.Forms.GroupBox();
			this.ctlQuestWidth = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox();
			this.lblQuestWidth = new System.Windows.Forms.Label();
			this.fraGeneralSettings = new System.Windows.Forms.GroupBox();
			this.txtNumColumns = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox();
			this.txtTotal = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
			this.txtTotalLabel = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			this.txtNumRespOpts = new System.Windows.Forms.TextBox();
			this.chkRequireResponse = new System.Windows.Forms.CheckBox();
			this.chkIncludeTotal = new System.Windows.Forms.CheckBox();
			this.chkAllowDecimals = new System.Windows.Forms.CheckBox();
			this.chkRequireSubResponse = new System.Windows.Forms.CheckBox();
			this.lblNumRespOpts = new System.Windows.Forms.Label();
			this.lblNumColumns = new System.Windows.Forms.Label();
			this.lblTotal = new System.Windows.Forms.Label();
			this.imgRequireQuestionTip = new System.Windows.Forms.PictureBox();
			this.lblTotalLabel = new System.Windows.Forms.Label();
			this.imgRequireNumericTip = new System.Windows.Forms.PictureBox();
			this._tabSettings_Tab4 = new System.Windows.Forms.TabPage();
			this.tabSettings.SuspendLayout();
			this._tabSettings_Tab1.SuspendLayout();
			this._tabSettings_Tab2.SuspendLayout();
			this.fraRespOptFormat.SuspendLayout();
			this.fraRandomizeRespOpts.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picRandomizeRespOpts)).BeginInit();
			this.picRandomizeRespOpts.SuspendLayout();
			this._tabSettings_Tab3.SuspendLayout();
			this.fraQuestWidth.SuspendLayout();
			this.fraGeneralSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.imgRequireQuestionTip)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imgRequireNumericTip)).BeginInit();
			this._tabSettings_Tab4.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmdEditTotalLabel
			// 
			this.cmdEditTotalLabel.BackColor = System.Drawing.SystemColors.Control;
			this.cmdEditTotalLabel.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdEditTotalLabel.Enabled = false;
			this.cmdEditTotalLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdEditTotalLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdEditTotalLabel.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_16;
			this.cmdEditTotalLabel.Location = new System.Drawing.Point(451, 121);
			this.cmdEditTotalLabel.Name = "cmdEditTotalLabel";
			this.cmdEditTotalLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdEditTotalLabel.Size = new System.Drawing.Size(25, 25);
			this.cmdEditTotalLabel.TabIndex = 12;
			this.cmdEditTotalLabel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.ToolTipMain.SetToolTip(this.cmdEditTotalLabel, "Edit Text");
			this.cmdEditTotalLabel.UseVisualStyleBackColor = true;
			this.cmdEditTotalLabel.Click += new System.EventHandler(this.cmdEditTotalLabel_Click);
			// 
			// ctrlRespOptsList
			// 
			this.ctrlRespOptsList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ctrlRespOptsList.HelpContextId = null;
			this.ctrlRespOptsList.Location = new System.Drawing.Point(3, 3);
			this.ctrlRespOptsList.Name = "ctrlRespOptsList";
			this.ctrlRespOptsList.Size = new System.Drawing.Size(409, 481);
			this.ctrlRespOptsList.TabIndex = 0;
			this.ctrlRespOptsList.ListChange += new BRASATEC.ZaldeVia.Controls.QuestionListManager.ListChangeHandler(this.ctrlRespOptsList_ListChange);
			// 
			// cmdAdvanced
			// 
			this.cmdAdvanced.BackColor = System.Drawing.SystemColors.Control;
			this.cmdAdvanced.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdAdvanced.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdAdvanced.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdAdvanced.Location = new System.Drawing.Point(112, 544);
			this.cmdAdvanced.Name = "cmdAdvanced";
			this.cmdAdvanced.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdAdvanced.Size = new System.Drawing.Size(89, 25);
			this.cmdAdvanced.TabIndex = 2;
			this.cmdAdvanced.Text = "&Advanced...";
			this.cmdAdvanced.UseVisualStyleBackColor = true;
			this.cmdAdvanced.Click += new System.EventHandler(this.cmdAdvanced_Click);
			// 
			// cmdPreview
			// 
			this.cmdPreview.BackColor = System.Drawing.SystemColors.Control;
			this.cmdPreview.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdPreview.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdPreview.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdPreview.Location = new System.Drawing.Point(488, 544);
			this.cmdPreview.Name = "cmdPreview";
			this.cmdPreview.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdPreview.Size = new System.Drawing.Size(89, 25);
			this.cmdPreview.TabIndex = 3;
			this.cmdPreview.Text = "&Preview";
			this.cmdPreview.UseVisualStyleBackColor = true;
			this.cmdPreview.Click += new System.EventHandler(this.cmdPreview_Click);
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
			this.cmdCancel.TabIndex = 5;
			this.cmdCancel.Text = "&Cancel";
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
			this.cmdOK.TabIndex = 4;
			this.cmdOK.Text = "&OK";
			this.cmdOK.UseVisualStyleBackColor = true;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// cmdRename
			// 
			this.cmdRename.BackColor = System.Drawing.SystemColors.Control;
			this.cmdRename.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdRename.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdRename.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdRename.Location = new System.Drawing.Point(8, 544);
			this.cmdRename.Name = "cmdRename";
			this.cmdRename.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdRename.Size = new System.Drawing.Size(89, 25);
			this.cmdRename.TabIndex = 1;
			this.cmdRename.Text = "&Rename";
			this.cmdRename.UseVisualStyleBackColor = true;
			this.cmdRename.Click += new System.EventHandler(this.cmdRename_Click);
			// 
			// ctrlSkipLogic
			// 
			this.ctrlSkipLogic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ctrlSkipLogic.Location = new System.Drawing.Point(3, 3);
			this.ctrlSkipLogic.Name = "ctrlSkipLogic";
			this.ctrlSkipLogic.Size = new System.Drawing.Size(761, 489);
			this.ctrlSkipLogic.TabIndex = 0;
			// 
			// tabSettings
			// 
			this.tabSettings.Controls.Add(this._tabSettings_Tab1);
			this.tabSettings.Controls.Add(this._tabSettings_Tab2);
			this.tabSettings.Controls.Add(this._tabSettings_Tab3);
			this.tabSettings.Controls.Add(this._tabSettings_Tab4);
			this.tabSettings.Location = new System.Drawing.Point(8, 8);
			this.tabSettings.Name = "tabSettings";
			this.tabSettings.SelectedIndex = 0;
			this.tabSettings.Size = new System.Drawing.Size(777, 529);
			this.tabSettings.TabIndex = 0;
			this.tabSettings.SelectedIndexChanged += new System.EventHandler(this.tabSettings_SelectedIndexChanged);
			// 
			// _tabSettings_Tab1
			// 
			this._tabSettings_Tab1.Controls.Add(this.ctrlFooter);
			this._tabSettings_Tab1.Controls.Add(this.ctrlHeader2);
			this._tabSettings_Tab1.Controls.Add(this.ctrlHeader1);
			this._tabSettings_Tab1.Controls.Add(this.ctrlQuestion);
			this._tabSettings_Tab1.Location = new System.Drawing.Point(4, 22);
			this._tabSettings_Tab1.Name = "_tabSettings_Tab1";
			this._tabSettings_Tab1.Size = new System.Drawing.Size(769, 503);
			this._tabSettings_Tab1.TabIndex = 0;
			this._tabSettings_Tab1.Text = "Question Text";
			// 
			// ctrlFooter
			// 
			this.ctrlFooter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ctrlFooter.Label = "Footer";
			this.ctrlFooter.Location = new System.Drawing.Point(4, 379);
			this.ctrlFooter.Name = "ctrlFooter";
			this.ctrlFooter.PreviewableForm = null;
			this.ctrlFooter.SaveValFunc = null;
			this.ctrlFooter.Size = new System.Drawing.Size(760, 105);
			this.ctrlFooter.TabIndex = 3;
			// 
			// ctrlHeader2
			// 
			this.ctrlHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ctrlHeader2.Label = "Header 2";
			this.ctrlHeader2.Location = new System.Drawing.Point(4, 139);
			this.ctrlHeader2.Name = "ctrlHeader2";
			this.ctrlHeader2.PreviewableForm = null;
			this.ctrlHeader2.SaveValFunc = null;
			this.ctrlHeader2.Size = new System.Drawing.Size(760, 105);
			this.ctrlHeader2.TabIndex = 1;
			// 
			// ctrlHeader1
			// 
			this.ctrlHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ctrlHeader1.Label = "Header 1";
			this.ctrlHeader1.Location = new System.Drawing.Point(4, 19);
			this.ctrlHeader1.Name = "ctrlHeader1";
			this.ctrlHeader1.PreviewableForm = null;
			this.ctrlHeader1.SaveValFunc = null;
			this.ctrlHeader1.Size = new System.Drawing.Size(760, 105);
			this.ctrlHeader1.TabIndex = 0;
			// 
			// ctrlQuestion
			// 
			this.ctrlQuestion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ctrlQuestion.Label = "Question";
			this.ctrlQuestion.Location = new System.Drawing.Point(4, 259);
			this.ctrlQuestion.Name = "ctrlQuestion";
			this.ctrlQuestion.PreviewableForm = null;
			this.ctrlQuestion.SaveValFunc = null;
			this.ctrlQuestion.Size = new System.Drawing.Size(760, 105);
			this.ctrlQuestion.TabIndex = 2;
			// 
			// _tabSettings_Tab2
			// 
			this._tabSettings_Tab2.Controls.Add(this.ctrlRespOptsList);
			this._tabSettings_Tab2.Controls.Add(this.fraRespOptFormat);
			this._tabSettings_Tab2.Controls.Add(this.fraRandomizeRespOpts);
			this._tabSettings_Tab2.Location = new System.Drawing.Point(4, 22);
			this._tabSettings_Tab2.Name = "_tabSettings_Tab2";
			this._tabSettings_Tab2.Size = new System.Drawing.Size(769, 503);
			this._tabSettings_Tab2.TabIndex = 1;
			this._tabSettings_Tab2.Text = "Response Options";
			// 
			// fraRespOptFormat
			// 
			this.fraRespOptFormat.Controls.Add(this.ctlRespOptFormat);
			this.fraRespOptFormat.Location = new System.Drawing.Point(429, 116);
			this.fraRespOptFormat.Name = "fraRespOptFormat";
			this.fraRespOptFormat.Size = new System.Drawing.Size(337, 73);
			this.fraRespOptFormat.TabIndex = 1;
			this.fraRespOptFormat.TabStop = false;
			this.fraRespOptFormat.Text = "Response Option Format";
			// 
			// ctlRespOptFormat
			// 
			this.ctlRespOptFormat.AutoSize = true;
			this.ctlRespOptFormat.Location = new System.Drawing.Point(24, 24);
			this.ctlRespOptFormat.Name = "ctlRespOptFormat";
			this.ctlRespOptFormat.ShowLabel = false;
			this.ctlRespOptFormat.Size = new System.Drawing.Size(33, 33);
			this.ctlRespOptFormat.TabIndex = 0;
			// 
			// fraRandomizeRespOpts
			// 
			this.fraRandomizeRespOpts.Controls.Add(this.picRandomizeRespOpts);
			this.fraRandomizeRespOpts.Controls.Add(this.lblRandomizationHelp);
			this.fraRandomizeRespOpts.Location = new System.Drawing.Point(429, 196);
			this.fraRandomizeRespOpts.Name = "fraRandomizeRespOpts";
			this.fraRandomizeRespOpts.Size = new System.Drawing.Size(337, 185);
			this.fraRandomizeRespOpts.TabIndex = 2;
			this.fraRandomizeRespOpts.TabStop = false;
			this.fraRandomizeRespOpts.Text = "Response Option Randomization (This Question Only)";
			// 
			// picRandomizeRespOpts
			// 
			this.picRandomizeRespOpts.BackColor = System.Drawing.SystemColors.Control;
			this.picRandomizeRespOpts.Controls.Add(this.chkRandomizeRespOpts);
			this.picRandomizeRespOpts.Controls.Add(this.lblNoteExclusiveRespSpecifyNotRand);
			this.picRandomizeRespOpts.Cursor = System.Windows.Forms.Cursors.Default;
			this.picRandomizeRespOpts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.picRandomizeRespOpts.Location = new System.Drawing.Point(16, 24);
			this.picRandomizeRespOpts.Name = "picRandomizeRespOpts";
			this.picRandomizeRespOpts.Size = new System.Drawing.Size(305, 145);
			this.picRandomizeRespOpts.TabIndex = 10;
			this.picRandomizeRespOpts.TabStop = false;
			// 
			// chkRandomizeRespOpts
			// 
			this.chkRandomizeRespOpts.BackColor = System.Drawing.SystemColors.Control;
			this.chkRandomizeRespOpts.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkRandomizeRespOpts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkRandomizeRespOpts.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkRandomizeRespOpts.Location = new System.Drawing.Point(32, 16);
			this.chkRandomizeRespOpts.Name = "chkRandomizeRespOpts";
			this.chkRandomizeRespOpts.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkRandomizeRespOpts.Size = new System.Drawing.Size(225, 17);
			this.chkRandomizeRespOpts.TabIndex = 0;
			this.chkRandomizeRespOpts.Text = "Randomize Response Options";
			this.chkRandomizeRespOpts.UseVisualStyleBackColor = true;
			// 
			// lblNoteExclusiveRespSpecifyNotRand
			// 
			this.lblNoteExclusiveRespSpecifyNotRand.BackColor = System.Drawing.SystemColors.Control;
			this.lblNoteExclusiveRespSpecifyNotRand.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblNoteExclusiveRespSpecifyNotRand.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblNoteExclusiveRespSpecifyNotRand.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblNoteExclusiveRespSpecifyNotRand.Location = new System.Drawing.Point(32, 56);
			this.lblNoteExclusiveRespSpecifyNotRand.Name = "lblNoteExclusiveRespSpecifyNotRand";
			this.lblNoteExclusiveRespSpecifyNotRand.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblNoteExclusiveRespSpecifyNotRand.Size = new System.Drawing.Size(249, 41);
			this.lblNoteExclusiveRespSpecifyNotRand.TabIndex = 1;
			this.lblNoteExclusiveRespSpecifyNotRand.Text = "NOTE: \"Respondent Specify\" and \"Exclusive\" response options at the bottom of the list will not be randomized.";
			// 
			// lblRandomizationHelp
			// 
			this.lblRandomizationHelp.BackColor = System.Drawing.SystemColors.Control;
			this.lblRandomizationHelp.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblRandomizationHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblRandomizationHelp.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblRandomizationHelp.Location = new System.Drawing.Point(16, 32);
			this.lblRandomizationHelp.Name = "lblRandomizationHelp";
			this.lblRandomizationHelp.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblRandomizationHelp.Size = new System.Drawing.Size(305, 137);
			this.lblRandomizationHelp.TabIndex = 0;
			this.lblRandomizationHelp.Text = "Randomization Helper Notes...";
			// 
			// _tabSettings_Tab3
			// 
			this._tabSettings_Tab3.Controls.Add(this.fraQuestWidth);
			this._tabSettings_Tab3.Controls.Add(this.fraGeneralSettings);
			this._tabSettings_Tab3.Location = new System.Drawing.Point(4, 22);
			this._tabSettings_Tab3.Name = "_tabSettings_Tab3";
			this._tabSettings_Tab3.Size = new System.Drawing.Size(769, 503);
			this._tabSettings_Tab3.TabIndex = 2;
			this._tabSettings_Tab3.Text = "Settings";
			// 
			// fraQuestWidth
			// 
			this.fraQuestWidth.Controls.Add(this.ctlQuestWidth);
			this.fraQuestWidth.Controls.Add(this.lblQuestWidth);
			this.fraQuestWidth.Location = new System.Drawing.Point(4, 171);
			this.fraQuestWidth.Name = "fraQuestWidth";
			this.fraQuestWidth.Size = new System.Drawing.Size(257, 65);
			this.fraQuestWidth.TabIndex = 1;
			this.fraQuestWidth.TabStop = false;
			this.fraQuestWidth.Text = "Question Width";
			// 
			// ctlQuestWidth
			// 
			this.ctlQuestWidth.Location = new System.Drawing.Point(136, 26);
			this.ctlQuestWidth.MaxLength = 4;
			this.ctlQuestWidth.Name = "ctlQuestWidth";
			this.ctlQuestWidth.Size = new System.Drawing.Size(41, 20);
			this.ctlQuestWidth.TabIndex = 1;
			this.ctlQuestWidth.Text = "0";
			// 
			// lblQuestWidth
			// 
			this.lblQuestWidth.BackColor = System.Drawing.SystemColors.Control;
			this.lblQuestWidth.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblQuestWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblQuestWidth.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblQuestWidth.Location = new System.Drawing.Point(8, 28);
			this.lblQuestWidth.Name = "lblQuestWidth";
			this.lblQuestWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblQuestWidth.Size = new System.Drawing.Size(121, 17);
			this.lblQuestWidth.TabIndex = 0;
			this.lblQuestWidth.Text = "Question Width (pixels)";
			this.lblQuestWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// fraGeneralSettings
			// 
			this.fraGeneralSettings.Controls.Add(this.txtNumColumns);
			this.fraGeneralSettings.Controls.Add(this.txtTotal);
			this.fraGeneralSettings.Controls.Add(this.txtTotalLabel);
			this.fraGeneralSettings.Controls.Add(this.txtNumRespOpts);
			this.fraGeneralSettings.Controls.Add(this.chkIncludeTotal);
			this.fraGeneralSettings.Controls.Add(this.cmdEditTotalLabel);
			this.fraGeneralSettings.Controls.Add(this.chkAllowDecimals);
			this.fraGeneralSettings.Controls.Add(this.lblNumRespOpts);
			this.fraGeneralSettings.Controls.Add(this.lblNumColumns);
			this.fraGeneralSettings.Controls.Add(this.lblTotal);
			this.fraGeneralSettings.Controls.Add(this.imgRequireQuestionTip);
			this.fraGeneralSettings.Controls.Add(this.lblTotalLabel);
			this.fraGeneralSettings.Controls.Add(this.imgRequireNumericTip);
			this.fraGeneralSettings.Controls.Add(this.chkRequireResponse);
			this.fraGeneralSettings.Controls.Add(this.chkRequireSubResponse);
			this.fraGeneralSettings.Location = new System.Drawing.Point(4, 3);
			this.fraGeneralSettings.Name = "fraGeneralSettings";
			this.fraGeneralSettings.Size = new System.Drawing.Size(561, 161);
			this.fraGeneralSettings.TabIndex = 0;
			this.fraGeneralSettings.TabStop = false;
			this.fraGeneralSettings.Text = "Constant Sum Settings";
			// 
			// txtNumColumns
			// 
			this.txtNumColumns.Location = new System.Drawing.Point(136, 127);
			this.txtNumColumns.MaxLength = 2;
			this.txtNumColumns.Name = "txtNumColumns";
			this.txtNumColumns.Size = new System.Drawing.Size(33, 20);
			this.txtNumColumns.TabIndex = 6;
			this.txtNumColumns.Text = "0";
			// 
			// txtTotal
			// 
			this.txtTotal.AllowDecimal = false;
			this.txtTotal.AllowEmpty = false;
			this.txtTotal.AllowNegative = true;
			this.txtTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtTotal.HtmlToolbar = false;
			this.txtTotal.Location = new System.Drawing.Point(56, 20);
			this.txtTotal.Name = "txtTotal";
			this.txtTotal.Numeric = false;
			this.txtTotal.Size = new System.Drawing.Size(185, 25);
			this.txtTotal.TabIndex = 1;
			// 
			// txtTotalLabel
			// 
			this.txtTotalLabel.AcceptsTab = false;
			this.txtTotalLabel.BracketHighlightingInclusive = true;
			this.txtTotalLabel.BracketHighlightingVisible = true;
			totalLabelDocument.Multiline = false;
			this.txtTotalLabel.Document = totalLabelDocument;
			this.txtTotalLabel.HideSelection = true;
			this.txtTotalLabel.IndicatorMarginVisible = false;
			this.txtTotalLabel.Location = new System.Drawing.Point(355, 124);
			this.txtTotalLabel.Name = "txtTotalLabel";
			this.txtTotalLabel.ScrollBarType = (ActiproSoftware.SyntaxEditor.ScrollBarType)6;
			this.txtTotalLabel.SelectionMarginWidth = 5;
			this.txtTotalLabel.Size = new System.Drawing.Size(89, 22);
			this.txtTotalLabel.SplitType = (ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType)0;
			this.txtTotalLabel.TabIndex = 11;
			// 
			// txtNumRespOpts
			// 
			this.txtNumRespOpts.AcceptsReturn = true;
			this.txtNumRespOpts.BackColor = System.Drawing.SystemColors.Menu;
			this.txtNumRespOpts.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtNumRespOpts.Enabled = false;
			this.txtNumRespOpts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtNumRespOpts.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtNumRespOpts.Location = new System.Drawing.Point(136, 95);
			this.txtNumRespOpts.MaxLength = 0;
			this.txtNumRespOpts.Name = "txtNumRespOpts";
			this.txtNumRespOpts.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtNumRespOpts.Size = new System.Drawing.Size(33, 20);
			this.txtNumRespOpts.TabIndex = 4;
			// 
			// chkRequireResponse
			// 
			this.chkRequireResponse.BackColor = System.Drawing.SystemColors.Control;
			this.chkRequireResponse.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkRequireResponse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkRequireResponse.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkRequireResponse.Location = new System.Drawing.Point(272, 24);
			this.chkRequireResponse.Name = "chkRequireResponse";
			this.chkRequireResponse.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkRequireResponse.Size = new System.Drawing.Size(172, 17);
			this.chkRequireResponse.TabIndex = 7;
			this.chkRequireResponse.Text = "Require Response to Question";
			this.chkRequireResponse.UseVisualStyleBackColor = true;
			// 
			// chkIncludeTotal
			// 
			this.chkIncludeTotal.BackColor = System.Drawing.SystemColors.Control;
			this.chkIncludeTotal.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkIncludeTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkIncludeTotal.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkIncludeTotal.Location = new System.Drawing.Point(272, 104);
			this.chkIncludeTotal.Name = "chkIncludeTotal";
			this.chkIncludeTotal.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkIncludeTotal.Size = new System.Drawing.Size(173, 17);
			this.chkIncludeTotal.TabIndex = 9;
			this.chkIncludeTotal.Text = "Include a \"Total\" at the Bottom";
			this.chkIncludeTotal.UseVisualStyleBackColor = true;
			this.chkIncludeTotal.CheckStateChanged += new System.EventHandler(this.chkIncludeTotal_CheckStateChanged);
			// 
			// chkAllowDecimals
			// 
			this.chkAllowDecimals.BackColor = System.Drawing.SystemColors.Control;
			this.chkAllowDecimals.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkAllowDecimals.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkAllowDecimals.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkAllowDecimals.Location = new System.Drawing.Point(56, 64);
			this.chkAllowDecimals.Name = "chkAllowDecimals";
			this.chkAllowDecimals.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkAllowDecimals.Size = new System.Drawing.Size(97, 17);
			this.chkAllowDecimals.TabIndex = 2;
			this.chkAllowDecimals.Text = "Allow Decimals";
			this.chkAllowDecimals.UseVisualStyleBackColor = true;
			// 
			// chkRequireSubResponse
			// 
			this.chkRequireSubResponse.BackColor = System.Drawing.SystemColors.Control;
			this.chkRequireSubResponse.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkRequireSubResponse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkRequireSubResponse.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkRequireSubResponse.Location = new System.Drawing.Point(272, 64);
			this.chkRequireSubResponse.Name = "chkRequireSubResponse";
			this.chkRequireSubResponse.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkRequireSubResponse.Size = new System.Drawing.Size(257, 17);
			this.chkRequireSubResponse.TabIndex = 8;
			this.chkRequireSubResponse.Text = "Require Response to each Individual Input Box";
			this.chkRequireSubResponse.UseVisualStyleBackColor = true;
			// 
			// lblNumRespOpts
			// 
			this.lblNumRespOpts.BackColor = System.Drawing.SystemColors.Control;
			this.lblNumRespOpts.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblNumRespOpts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblNumRespOpts.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblNumRespOpts.Location = new System.Drawing.Point(11, 96);
			this.lblNumRespOpts.Name = "lblNumRespOpts";
			this.lblNumRespOpts.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblNumRespOpts.Size = new System.Drawing.Size(118, 17);
			this.lblNumRespOpts.TabIndex = 3;
			this.lblNumRespOpts.Text = "# Response Options";
			this.lblNumRespOpts.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblNumColumns
			// 
			this.lblNumColumns.BackColor = System.Drawing.SystemColors.Control;
			this.lblNumColumns.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblNumColumns.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblNumColumns.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblNumColumns.Location = new System.Drawing.Point(14, 128);
			this.lblNumColumns.Name = "lblNumColumns";
			this.lblNumColumns.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblNumColumns.Size = new System.Drawing.Size(115, 17);
			this.lblNumColumns.TabIndex = 5;
			this.lblNumColumns.Text = "Number of Columns";
			this.lblNumColumns.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblTotal
			// 
			this.lblTotal.BackColor = System.Drawing.SystemColors.Control;
			this.lblTotal.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTotal.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblTotal.Location = new System.Drawing.Point(16, 24);
			this.lblTotal.Name = "lblTotal";
			this.lblTotal.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblTotal.Size = new System.Drawing.Size(33, 17);
			this.lblTotal.TabIndex = 0;
			this.lblTotal.Text = "Total";
			this.lblTotal.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// imgRequireQuestionTip
			// 
			this.imgRequireQuestionTip.Cursor = System.Windows.Forms.Cursors.Default;
			this.imgRequireQuestionTip.Image = global::LighthouseStudio.Core.Properties.Resources.info_16;
			this.imgRequireQuestionTip.Location = new System.Drawing.Point(441, 24);
			this.imgRequireQuestionTip.Name = "imgRequireQuestionTip";
			this.imgRequireQuestionTip.Size = new System.Drawing.Size(16, 16);
			this.imgRequireQuestionTip.TabIndex = 29;
			this.imgRequireQuestionTip.TabStop = false;
			this.imgRequireQuestionTip.Click += new System.EventHandler(this.imgRequireQuestionTip_Click);
			// 
			// lblTotalLabel
			// 
			this.lblTotalLabel.BackColor = System.Drawing.SystemColors.Control;
			this.lblTotalLabel.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblTotalLabel.Enabled = false;
			this.lblTotalLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTotalLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblTotalLabel.Location = new System.Drawing.Point(275, 127);
			this.lblTotalLabel.Name = "lblTotalLabel";
			this.lblTotalLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblTotalLabel.Size = new System.Drawing.Size(76, 17);
			this.lblTotalLabel.TabIndex = 10;
			this.lblTotalLabel.Text = "Total Label";
			this.lblTotalLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// imgRequireNumericTip
			// 
			this.imgRequireNumericTip.Cursor = System.Windows.Forms.Cursors.Default;
			this.imgRequireNumericTip.Image = global::LighthouseStudio.Core.Properties.Resources.info_16;
			this.imgRequireNumericTip.Location = new System.Drawing.Point(518, 64);
			this.imgRequireNumericTip.Name = "imgRequireNumericTip";
			this.imgRequireNumericTip.Size = new System.Drawing.Size(16, 16);
			this.imgRequireNumericTip.TabIndex = 30;
			this.imgRequireNumericTip.TabStop = false;
			this.imgRequireNumericTip.Click += new System.EventHandler(this.imgRequireNumericTip_Click);
			// 
			// _tabSettings_Tab4
			// 
			this._tabSettings_Tab4.Controls.Add(this.ctrlSkipLogic);
			this._tabSettings_Tab4.Location = new System.Drawing.Point(4, 22);
			this._tabSettings_Tab4.Name = "_tabSettings_Tab4";
			this._tabSettings_Tab4.Size = new System.Drawing.Size(769, 503);
			this._tabSettings_Tab4.TabIndex = 3;
			this._tabSettings_Tab4.Text = "Skip Logic";
			// 
			// ConstantSumForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(795, 575);
			this.ControlBox = false;
			this.Controls.Add(this.cmdAdvanced);
			this.Controls.Add(this.cmdPreview);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.cmdRename);
			this.Controls.Add(this.tabSettings);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "ConstantSumForm";
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Constant Sum Question";
			this.Load += new System.EventHandler(this.frmCONSTSUMForm_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmCONSTSUMForm_HelpRequested);
			this.tabSettings.ResumeLayout(false);
			this._tabSettings_Tab1.ResumeLayout(false);
			this._tabSettings_Tab2.ResumeLayout(false);
			this.fraRespOptFormat.ResumeLayout(false);
			this.fraRespOptFormat.PerformLayout();
			this.fraRandomizeRespOpts.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picRandomizeRespOpts)).EndInit();
			this.picRandomizeRespOpts.ResumeLayout(false);
			this._tabSettings_Tab3.ResumeLayout(false);
			this.fraQuestWidth.ResumeLayout(false);
			this.fraQuestWidth.PerformLayout();
			this.fraGeneralSettings.ResumeLayout(false);
			this.fraGeneralSettings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.imgRequireQuestionTip)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imgRequireNumericTip)).EndInit();
			this._tabSettings_Tab4.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
