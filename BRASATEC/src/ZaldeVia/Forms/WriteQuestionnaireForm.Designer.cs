namespace BRASATEC.ZaldeVia.Forms
{
	partial class WriteQuestionnaireForm
	{
		private System.ComponentModel.IContainer components;
		public System.Windows.Forms.ToolTip ToolTipMain;
		public System.Windows.Forms.ToolStripMenuItem mnuPreviewQuestion;
		public System.Windows.Forms.ToolStripMenuItem mnuPreviewPage;
		public System.Windows.Forms.ToolStripMenuItem mnuPreviewQuestionnaireFrom;
		public System.Windows.Forms.ToolStripMenuItem mnuPreviewQuestionnaire;
		public System.Windows.Forms.ToolStripMenuItem mnuRandomizeQuestions;
		public System.Windows.Forms.ToolStripMenuItem mnuRandomizePages;
		public System.Windows.Forms.ToolStripMenuItem mnuRandomizeBlocks;
		public System.Windows.Forms.ToolStripMenuItem mnuTestTestSurvey;
		public System.Windows.Forms.ToolStripMenuItem mnuTestTestSurveywithOptions;
		public System.Windows.Forms.ToolStripMenuItem mnuTestAdminModule;
		public System.Windows.Forms.ToolStripMenuItem mnuTestDownloadData;
		public System.Windows.Forms.ToolStripMenuItem mnuTestReset;
		public System.Windows.Forms.ToolStripMenuItem mnuQuestionRename;
		public System.Windows.Forms.ToolStripMenuItem mnuQuestionPreview;
		public System.Windows.Forms.ToolStripSeparator mnuQuestionAddSeparator;
		public System.Windows.Forms.ToolStripMenuItem mnuQuestionAddQuestion;
		public System.Windows.Forms.ToolStripMenuItem mnuQuestionAddPageBreak;
		public System.Windows.Forms.ToolStripMenuItem mnuQuestionEdit;
		public System.Windows.Forms.ToolStripMenuItem mnuQuestionDelete;
		public System.Windows.Forms.ToolStripSeparator mnuQuestionCutSeparator;
		public System.Windows.Forms.ToolStripMenuItem mnuQuestionCut;
		public System.Windows.Forms.ToolStripMenuItem mnuQuestionCopy;
		public System.Windows.Forms.ToolStripMenuItem mnuQuestionPaste;
		public System.Windows.Forms.ToolStripSeparator mnuQuestionMoveUpSeparator;
		public System.Windows.Forms.ToolStripMenuItem mnuQuestionMoveUp;
		public System.Windows.Forms.ToolStripMenuItem mnuQuestionMoveDown;
		public System.Windows.Forms.Button cmdSurveySettings;
		public System.Windows.Forms.Button cmdQuestionnaireAccessSettings;
		public System.Windows.Forms.Button cmdLocalTest;
		public System.Windows.Forms.Button cmdFind;
		public System.Windows.Forms.Button cmdVerify;
		public System.Windows.Forms.Button cmdHelp;
		public System.Windows.Forms.Button cmdLists;
		public System.Windows.Forms.Button cmdQuickPrint;
		public System.Windows.Forms.Button cmdPreview;
		public System.Windows.Forms.Timer tmrRefresh;
		public System.Windows.Forms.Button cmdAddPageBreak;
		public System.Windows.Forms.Button cmdSkipLogic;
		public System.Windows.Forms.Button cmdCut;
		public System.Windows.Forms.Button cmdCopy;
		public System.Windows.Forms.Button cmdPaste;
		private System.Windows.Forms.ColumnHeader _lstQuestions_ColumnHeader_1;
		private System.Windows.Forms.ColumnHeader _lstQuestions_ColumnHeader_2;
		public System.Windows.Forms.ListView lstQuestions;
		public System.Windows.Forms.Button cmdMoveQuestionDown;
		public System.Windows.Forms.Button cmdMoveQuestionUp;
		public System.Windows.Forms.Button cmdRandomize;
		public System.Windows.Forms.Button cmdClose;
		public System.Windows.Forms.Button cmdSave;
		public System.Windows.Forms.Button cmdDeleteQuestion;
		public System.Windows.Forms.Button cmdEditQuestion;
		public System.Windows.Forms.Button cmdAddQuestion;
		public System.Windows.Forms.Label lblPageCount;
		public System.Windows.Forms.Label lblQuestionCount;
		public System.Windows.Forms.ContextMenuStrip mnuTest;
		public System.Windows.Forms.ContextMenuStrip mnuPreview;
		public System.Windows.Forms.ContextMenuStrip mnuRandomize;
		public System.Windows.Forms.ContextMenuStrip mnuQuestion;
		private System.Windows.Forms.Button cmdLooping;
		private System.Windows.Forms.ToolStripMenuItem mnuTestGenerateData;
		private System.Windows.Forms.ToolStripMenuItem mnuQuestionAddToLibrary;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		public System.Windows.Forms.Button cmdLibrary;
		private System.Windows.Forms.Button cmdMore;
		public System.Windows.Forms.ContextMenuStrip mnuMore;
		public System.Windows.Forms.ToolStripMenuItem cmdRename;
		public System.Windows.Forms.ToolStripMenuItem cmdAddToLibrary;
		public System.Windows.Forms.ToolStripMenuItem cmdFindAndReplace;

		protected override void Dispose(bool Disposing)
		{
			if (Disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(Disposing);
		}

		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WriteQuestionnaireForm));
			this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
			this.cmdSurveySettings = new System.Windows.Forms.Button();
			this.cmdQuestionnaireAccessSettings = new System.Windows.Forms.Button();
			this.cmdLocalTest = new System.Windows.Forms.Button();
			this.cmdVerify = new System.Windows.Forms.Button();
			this.cmdHelp = new System.Windows.Forms.Button();
			this.cmdPreview = new System.Windows.Forms.Button();
			this.cmdLists = new System.Windows.Forms.Button();
			this.cmdQuickPrint = new System.Windows.Forms.Button();
			this.cmdCut = new System.Windows.Forms.Button();
			this.cmdCopy = new System.Windows.Forms.Button();
			this.cmdPaste = new System.Windows.Forms.Button();
			this.cmdMoveQuestionUp = new System.Windows.Forms.Button();
			this.cmdMoveQuestionDown = new System.Windows.Forms.Button();
			this.cmdFind = new System.Windows.Forms.Button();
			this.cmdLibrary = new System.Windows.Forms.Button();
			this.mnuPreviewQuestion = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPreviewPage = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPreviewQuestionnaireFrom = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPreviewQuestionnaire = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRandomizeQuestions = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRandomizePages = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRandomizeBlocks = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuTestTestSurvey = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuTestTestSurveywithOptions = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuTestAdminModule = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuTestDownloadData = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuTestReset = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuQuestionRename = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuQuestionPreview = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuQuestionAddSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.mnuQuestionAddQuestion = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuQuestionAddPageBreak = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuQuestionEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuQuestionDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuQuestionCutSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.mnuQuestionCut = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuQuestionCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuQuestionPaste = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuQuestionMoveUpSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.mnuQuestionMoveUp = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuQuestionMoveDown = new System.Windows.Forms.ToolStripMenuItem();
			this.tmrRefresh = new System.Windows.Forms.Timer(this.components);
			this.cmdAddPageBreak = new System.Windows.Forms.Button();
			this.cmdSkipLogic = new System.Windows.Forms.Button();
			this.lstQuestions = new System.Windows.Forms.ListView();
			this._lstQuestions_ColumnHeader_1 = new System.Windows.Forms.ColumnHeader();
			this._lstQuestions_ColumnHeader_2 = new System.Windows.Forms.ColumnHeader();
			this.cmdRandomize = new System.Windows.Forms.Button();
			this.cmdClose = new System.Windows.Forms.Button();
			this.cmdSave = new System.Windows.Forms.Button();
			this.cmdDeleteQuestion = new System.Windows.Forms.Button();
			this.cmdEditQuestion = new System.Windows.Forms.Button();
			this.cmdAddQuestion = new System.Windows.Forms.Button();
			this.lblPageCount = new System.Windows.Forms.Label();
			this.lblQuestionCount = new System.Windows.Forms.Label();
			this.mnuTest = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuTestGenerateData = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPreview = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuRandomize = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuQuestion = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuQuestionAddToLibrary = new System.Windows.Forms.ToolStripMenuItem();
			this.cmdLooping = new System.Windows.Forms.Button();
			this.cmdMore = new System.Windows.Forms.Button();
			this.mnuMore = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.cmdRename = new System.Windows.Forms.ToolStripMenuItem();
			this.cmdAddToLibrary = new System.Windows.Forms.ToolStripMenuItem();
			this.cmdFindAndReplace = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuTest.SuspendLayout();
			this.mnuPreview.SuspendLayout();
			this.mnuRandomize.SuspendLayout();
			this.mnuQuestion.SuspendLayout();
			this.mnuMore.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmdSurveySettings
			// 
			this.cmdSurveySettings.BackColor = System.Drawing.SystemColors.Control;
			this.cmdSurveySettings.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdSurveySettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdSurveySettings.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdSurveySettings.Image = global::LighthouseStudio.Core.Properties.Resources.gear_24;
			this.cmdSurveySettings.Location = new System.Drawing.Point(47, 12);
			this.cmdSurveySettings.Name = "cmdSurveySettings";
			this.cmdSurveySettings.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdSurveySettings.Size = new System.Drawing.Size(33, 33);
			this.cmdSurveySettings.TabIndex = 1;
			this.cmdSurveySettings.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.cmdSurveySettings.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.ToolTipMain.SetToolTip(this.cmdSurveySettings, "Survey Settings");
			this.cmdSurveySettings.UseVisualStyleBackColor = true;
			this.cmdSurveySettings.Click += new System.EventHandler(this.cmdSurveySettings_Click);
			// 
			// cmdQuestionnaireAccessSettings
			// 
			this.cmdQuestionnaireAccessSettings.BackColor = System.Drawing.SystemColors.Control;
			this.cmdQuestionnaireAccessSettings.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdQuestionnaireAccessSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdQuestionnaireAccessSettings.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdQuestionnaireAccessSettings.Image = global::LighthouseStudio.Core.Properties.Resources.key_24;
			this.cmdQuestionnaireAccessSettings.Location = new System.Drawing.Point(125, 12);
			this.cmdQuestionnaireAccessSettings.Name = "cmdQuestionnaireAccessSettings";
			this.cmdQuestionnaireAccessSettings.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdQuestionnaireAccessSettings.Size = new System.Drawing.Size(33, 33);
			this.cmdQuestionnaireAccessSettings.TabIndex = 3;
			this.cmdQuestionnaireAccessSettings.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.cmdQuestionnaireAccessSettings.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.ToolTipMain.SetToolTip(this.cmdQuestionnaireAccessSettings, "Questionnaire Access and Passwords");
			this.cmdQuestionnaireAccessSettings.UseVisualStyleBackColor = true;
			this.cmdQuestionnaireAccessSettings.Click += new System.EventHandler(this.cmdQuestionnaireAccessSettings_Click);
			// 
			// cmdLocalTest
			// 
			this.cmdLocalTest.BackColor = System.Drawing.SystemColors.Control;
			this.cmdLocalTest.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdLocalTest.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdLocalTest.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdLocalTest.Image = global::LighthouseStudio.Core.Properties.Resources.test_24;
			this.cmdLocalTest.Location = new System.Drawing.Point(282, 12);
			this.cmdLocalTest.Name = "cmdLocalTest";
			this.cmdLocalTest.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdLocalTest.Size = new System.Drawing.Size(33, 33);
			this.cmdLocalTest.TabIndex = 7;
			this.cmdLocalTest.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.cmdLocalTest.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.ToolTipMain.SetToolTip(this.cmdLocalTest, "Test the Survey Locally");
			this.cmdLocalTest.UseVisualStyleBackColor = true;
			this.cmdLocalTest.Click += new System.EventHandler(this.cmdLocalTest_Click);
			// 
			// cmdVerify
			// 
			this.cmdVerify.BackColor = System.Drawing.SystemColors.Control;
			this.cmdVerify.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdVerify.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdVerify.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdVerify.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_ok_red_24;
			this.cmdVerify.Location = new System.Drawing.Point(204, 12);
			this.cmdVerify.Name = "cmdVerify";
			this.cmdVerify.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdVerify.Size = new System.Drawing.Size(33, 33);
			this.cmdVerify.TabIndex = 5;
			this.cmdVerify.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.cmdVerify.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.ToolTipMain.SetToolTip(this.cmdVerify, "Check for Errors in the Questionnaire");
			this.cmdVerify.UseVisualStyleBackColor = true;
			this.cmdVerify.Click += new System.EventHandler(this.cmdVerify_Click);
			// 
			// cmdHelp
			// 
			this.cmdHelp.BackColor = System.Drawing.SystemColors.Control;
			this.cmdHelp.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdHelp.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdHelp.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_24;
			this.cmdHelp.Location = new System.Drawing.Point(321, 12);
			this.cmdHelp.Name = "cmdHelp";
			this.cmdHelp.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdHelp.Size = new System.Drawing.Size(33, 33);
			this.cmdHelp.TabIndex = 8;
			this.cmdHelp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.cmdHelp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.ToolTipMain.SetToolTip(this.cmdHelp, "Help with Write Questionnaire");
			this.cmdHelp.UseVisualStyleBackColor = true;
			this.cmdHelp.Click += new System.EventHandler(this.cmdHelp_Click);
			// 
			// cmdPreview
			// 
			this.cmdPreview.BackColor = System.Drawing.SystemColors.Control;
			this.cmdPreview.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdPreview.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdPreview.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdPreview.Image = global::LighthouseStudio.Core.Properties.Resources.find_24;
			this.cmdPreview.Location = new System.Drawing.Point(243, 12);
			this.cmdPreview.Name = "cmdPreview";
			this.cmdPreview.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdPreview.Size = new System.Drawing.Size(33, 33);
			this.cmdPreview.TabIndex = 6;
			this.cmdPreview.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.cmdPreview.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.ToolTipMain.SetToolTip(this.cmdPreview, "Preview Question, Page, or Questionnaire");
			this.cmdPreview.UseVisualStyleBackColor = true;
			this.cmdPreview.Click += new System.EventHandler(this.cmdPreview_Click);
			// 
			// cmdLists
			// 
			this.cmdLists.BackColor = System.Drawing.SystemColors.Control;
			this.cmdLists.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdLists.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdLists.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdLists.Image = global::LighthouseStudio.Core.Properties.Resources.list_24;
			this.cmdLists.Location = new System.Drawing.Point(86, 12);
			this.cmdLists.Name = "cmdLists";
			this.cmdLists.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdLists.Size = new System.Drawing.Size(33, 33);
			this.cmdLists.TabIndex = 2;
			this.cmdLists.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.cmdLists.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.ToolTipMain.SetToolTip(this.cmdLists, "Lists");
			this.cmdLists.UseVisualStyleBackColor = true;
			this.cmdLists.Click += new System.EventHandler(this.cmdLists_Click);
			// 
			// cmdQuickPrint
			// 
			this.cmdQuickPrint.BackColor = System.Drawing.SystemColors.Control;
			this.cmdQuickPrint.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdQuickPrint.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdQuickPrint.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdQuickPrint.Image = global::LighthouseStudio.Core.Properties.Resources.printer_24;
			this.cmdQuickPrint.Location = new System.Drawing.Point(8, 12);
			this.cmdQuickPrint.Name = "cmdQuickPrint";
			this.cmdQuickPrint.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdQuickPrint.Size = new System.Drawing.Size(33, 33);
			this.cmdQuickPrint.TabIndex = 0;
			this.cmdQuickPrint.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.cmdQuickPrint.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.ToolTipMain.SetToolTip(this.cmdQuickPrint, "Print question list to file");
			this.cmdQuickPrint.UseVisualStyleBackColor = true;
			this.cmdQuickPrint.Click += new System.EventHandler(this.cmdQuickPrint_Click);
			// 
			// cmdCut
			// 
			this.cmdCut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdCut.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCut.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdCut.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdCut.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCut.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_24;
			this.cmdCut.Location = new System.Drawing.Point(424, 245);
			this.cmdCut.Name = "cmdCut";
			this.cmdCut.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdCut.Size = new System.Drawing.Size(33, 33);
			this.cmdCut.TabIndex = 15;
			this.cmdCut.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.cmdCut.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.ToolTipMain.SetToolTip(this.cmdCut, "Cut the selected question(s)");
			this.cmdCut.UseVisualStyleBackColor = true;
			this.cmdCut.Click += new System.EventHandler(this.cmdCut_Click);
			// 
			// cmdCopy
			// 
			this.cmdCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdCopy.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCopy.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdCopy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdCopy.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCopy.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_24;
			this.cmdCopy.Location = new System.Drawing.Point(424, 284);
			this.cmdCopy.Name = "cmdCopy";
			this.cmdCopy.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdCopy.Size = new System.Drawing.Size(33, 33);
			this.cmdCopy.TabIndex = 17;
			this.cmdCopy.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.cmdCopy.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.ToolTipMain.SetToolTip(this.cmdCopy, "Copy the selected question(s)");
			this.cmdCopy.UseVisualStyleBackColor = true;
			this.cmdCopy.Click += new System.EventHandler(this.cmdCopy_Click);
			// 
			// cmdPaste
			// 
			this.cmdPaste.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdPaste.BackColor = System.Drawing.SystemColors.Control;
			this.cmdPaste.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdPaste.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdPaste.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdPaste.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_24;
			this.cmdPaste.Location = new System.Drawing.Point(424, 323);
			this.cmdPaste.Name = "cmdPaste";
			this.cmdPaste.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdPaste.Size = new System.Drawing.Size(33, 33);
			this.cmdPaste.TabIndex = 19;
			this.cmdPaste.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.cmdPaste.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.ToolTipMain.SetToolTip(this.cmdPaste, "Paste question(s) from the clipboard");
			this.cmdPaste.UseVisualStyleBackColor = true;
			this.cmdPaste.Click += new System.EventHandler(this.cmdPaste_Click);
			// 
			// cmdMoveQuestionUp
			// 
			this.cmdMoveQuestionUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdMoveQuestionUp.BackColor = System.Drawing.SystemColors.Control;
			this.cmdMoveQuestionUp.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdMoveQuestionUp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdMoveQuestionUp.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdMoveQuestionUp.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_up_24;
			this.cmdMoveQuestionUp.Location = new System.Drawing.Point(463, 245);
			this.cmdMoveQuestionUp.Name = "cmdMoveQuestionUp";
			this.cmdMoveQuestionUp.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdMoveQuestionUp.Size = new System.Drawing.Size(33, 33);
			this.cmdMoveQuestionUp.TabIndex = 16;
			this.cmdMoveQuestionUp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.cmdMoveQuestionUp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.ToolTipMain.SetToolTip(this.cmdMoveQuestionUp, "Move the selected question(s) up");
			this.cmdMoveQuestionUp.UseVisualStyleBackColor = true;
			this.cmdMoveQuestionUp.Click += new System.EventHandler(this.cmdMoveQuestionUp_Click);
			// 
			// cmdMoveQuestionDown
			// 
			this.cmdMoveQuestionDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdMoveQuestionDown.BackColor = System.Drawing.SystemColors.Control;
			this.cmdMoveQuestionDown.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdMoveQuestionDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdMoveQuestionDown.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdMoveQuestionDown.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_down_24;
			this.cmdMoveQuestionDown.Location = new System.Drawing.Point(463, 284);
			this.cmdMoveQuestionDown.Name = "cmdMoveQuestionDown";
			this.cmdMoveQuestionDown.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdMoveQuestionDown.Size = new System.Drawing.Size(33, 33);
			this.cmdMoveQuestionDown.TabIndex = 18;
			this.cmdMoveQuestionDown.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.cmdMoveQuestionDown.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.ToolTipMain.SetToolTip(this.cmdMoveQuestionDown, "Move the selected question(s) down");
			this.cmdMoveQuestionDown.UseVisualStyleBackColor = true;
			this.cmdMoveQuestionDown.Click += new System.EventHandler(this.cmdMoveQuestionDown_Click);
			// 
			// cmdFind
			// 
			this.cmdFind.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdFind.BackColor = System.Drawing.SystemColors.Control;
			this.cmdFind.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdFind.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdFind.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdFind.Image = global::LighthouseStudio.Core.Properties.Resources.search_24;
			this.cmdFind.Location = new System.Drawing.Point(463, 323);
			this.cmdFind.Name = "cmdFind";
			this.cmdFind.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdFind.Size = new System.Drawing.Size(33, 33);
			this.cmdFind.TabIndex = 20;
			this.cmdFind.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.cmdFind.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.ToolTipMain.SetToolTip(this.cmdFind, "Find Question");
			this.cmdFind.UseVisualStyleBackColor = true;
			this.cmdFind.Click += new System.EventHandler(this.cmdFind_Click);
			// 
			// cmdLibrary
			// 
			this.cmdLibrary.BackColor = System.Drawing.SystemColors.Control;
			this.cmdLibrary.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdLibrary.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdLibrary.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdLibrary.Image = global::LighthouseStudio.Core.Properties.Resources.book_24;
			this.cmdLibrary.Location = new System.Drawing.Point(165, 12);
			this.cmdLibrary.Name = "cmdLibrary";
			this.cmdLibrary.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdLibrary.Size = new System.Drawing.Size(33, 33);
			this.cmdLibrary.TabIndex = 4;
			this.cmdLibrary.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.cmdLibrary.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.ToolTipMain.SetToolTip(this.cmdLibrary, "Question Library");
			this.cmdLibrary.UseVisualStyleBackColor = true;
			this.cmdLibrary.Click += new System.EventHandler(this.cmdLibrary_Click);
			// 
			// mnuPreviewQuestion
			// 
			this.mnuPreviewQuestion.Name = "mnuPreviewQuestion";
			this.mnuPreviewQuestion.Size = new System.Drawing.Size(247, 22);
			this.mnuPreviewQuestion.Text = "Preview Selected Questions";
			this.mnuPreviewQuestion.Click += new System.EventHandler(this.mnuPreviewQuestion_Click);
			// 
			// mnuPreviewPage
			// 
			this.mnuPreviewPage.Name = "mnuPreviewPage";
			this.mnuPreviewPage.Size = new System.Drawing.Size(247, 22);
			this.mnuPreviewPage.Text = "Preview Page";
			this.mnuPreviewPage.Click += new System.EventHandler(this.mnuPreviewPage_Click);
			// 
			// mnuPreviewQuestionnaireFrom
			// 
			this.mnuPreviewQuestionnaireFrom.Name = "mnuPreviewQuestionnaireFrom";
			this.mnuPreviewQuestionnaireFrom.Size = new System.Drawing.Size(247, 22);
			this.mnuPreviewQuestionnaireFrom.Text = "Preview Questionnaire from Selection";
			this.mnuPreviewQuestionnaireFrom.Click += new System.EventHandler(this.mnuPreviewQuestionnaireFrom_Click);
			// 
			// mnuPreviewQuestionnaire
			// 
			this.mnuPreviewQuestionnaire.Name = "mnuPreviewQuestionnaire";
			this.mnuPreviewQuestionnaire.Size = new System.Drawing.Size(247, 22);
			this.mnuPreviewQuestionnaire.Text = "Preview Questionnaire from Page 1";
			this.mnuPreviewQuestionnaire.Click += new System.EventHandler(this.mnuPreviewQuestionnaire_Click);
			// 
			// mnuRandomizeQuestions
			// 
			this.mnuRandomizeQuestions.Name = "mnuRandomizeQuestions";
			this.mnuRandomizeQuestions.Size = new System.Drawing.Size(157, 22);
			this.mnuRandomizeQuestions.Text = "Questions on a Page";
			this.mnuRandomizeQuestions.Click += new System.EventHandler(this.mnuRandomizeQuestions_Click);
			// 
			// mnuRandomizePages
			// 
			this.mnuRandomizePages.Name = "mnuRandomizePages";
			this.mnuRandomizePages.Size = new System.Drawing.Size(157, 22);
			this.mnuRandomizePages.Text = "Pages";
			this.mnuRandomizePages.Click += new System.EventHandler(this.mnuRandomizePages_Click);
			// 
			// mnuRandomizeBlocks
			// 
			this.mnuRandomizeBlocks.Name = "mnuRandomizeBlocks";
			this.mnuRandomizeBlocks.Size = new System.Drawing.Size(157, 22);
			this.mnuRandomizeBlocks.Text = "Blocks";
			this.mnuRandomizeBlocks.Click += new System.EventHandler(this.mnuRandomizeBlocks_Click);
			// 
			// mnuTestTestSurvey
			// 
			this.mnuTestTestSurvey.Name = "mnuTestTestSurvey";
			this.mnuTestTestSurvey.Size = new System.Drawing.Size(188, 22);
			this.mnuTestTestSurvey.Text = "&Test Survey";
			this.mnuTestTestSurvey.Click += new System.EventHandler(this.mnuTestTestSurvey_Click);
			// 
			// mnuTestTestSurveywithOptions
			// 
			this.mnuTestTestSurveywithOptions.Name = "mnuTestTestSurveywithOptions";
			this.mnuTestTestSurveywithOptions.Size = new System.Drawing.Size(188, 22);
			this.mnuTestTestSurveywithOptions.Text = "Test Survey with &Options...";
			this.mnuTestTestSurveywithOptions.Click += new System.EventHandler(this.mnuTestTestSurveywithOptions_Click);
			// 
			// mnuTestAdminModule
			// 
			this.mnuTestAdminModule.Name = "mnuTestAdminModule";
			this.mnuTestAdminModule.Size = new System.Drawing.Size(188, 22);
			this.mnuTestAdminModule.Text = "&Admin Module";
			this.mnuTestAdminModule.Click += new System.EventHandler(this.mnuTestAdminModule_Click);
			// 
			// mnuTestDownloadData
			// 
			this.mnuTestDownloadData.Name = "mnuTestDownloadData";
			this.mnuTestDownloadData.Size = new System.Drawing.Size(188, 22);
			this.mnuTestDownloadData.Text = "&Download  Data";
			this.mnuTestDownloadData.Click += new System.EventHandler(this.mnuTestDownloadData_Click);
			// 
			// mnuTestReset
			// 
			this.mnuTestReset.Name = "mnuTestReset";
			this.mnuTestReset.Size = new System.Drawing.Size(188, 22);
			this.mnuTestReset.Text = "&Reset Data...";
			this.mnuTestReset.Click += new System.EventHandler(this.mnuTestReset_Click);
			// 
			// mnuQuestionRename
			// 
			this.mnuQuestionRename.Name = "mnuQuestionRename";
			this.mnuQuestionRename.Size = new System.Drawing.Size(132, 22);
			this.mnuQuestionRename.Text = "Rename...";
			this.mnuQuestionRename.Click += new System.EventHandler(this.mnuQuestionRename_Click);
			// 
			// mnuQuestionPreview
			// 
			this.mnuQuestionPreview.Name = "mnuQuestionPreview";
			this.mnuQuestionPreview.Size = new System.Drawing.Size(132, 22);
			this.mnuQuestionPreview.Text = "Preview...";
			this.mnuQuestionPreview.Click += new System.EventHandler(this.mnuQuestionPreview_Click);
			// 
			// mnuQuestionAddSeparator
			// 
			this.mnuQuestionAddSeparator.Name = "mnuQuestionAddSeparator";
			this.mnuQuestionAddSeparator.Size = new System.Drawing.Size(129, 6);
			// 
			// mnuQuestionAddQuestion
			// 
			this.mnuQuestionAddQuestion.Name = "mnuQuestionAddQuestion";
			this.mnuQuestionAddQuestion.Size = new System.Drawing.Size(132, 22);
			this.mnuQuestionAddQuestion.Text = "Add Question...";
			this.mnuQuestionAddQuestion.Click += new System.EventHandler(this.mnuQuestionAddQuestion_Click);
			// 
			// mnuQuestionAddPageBreak
			// 
			this.mnuQuestionAddPageBreak.Name = "mnuQuestionAddPageBreak";
			this.mnuQuestionAddPageBreak.Size = new System.Drawing.Size(132, 22);
			this.mnuQuestionAddPageBreak.Text = "Add Page Break";
			this.mnuQuestionAddPageBreak.Click += new System.EventHandler(this.mnuQuestionAddPageBreak_Click);
			// 
			// mnuQuestionEdit
			// 
			this.mnuQuestionEdit.Name = "mnuQuestionEdit";
			this.mnuQuestionEdit.Size = new System.Drawing.Size(132, 22);
			this.mnuQuestionEdit.Text = "Edit...";
			this.mnuQuestionEdit.Click += new System.EventHandler(this.mnuQuestionEdit_Click);
			// 
			// mnuQuestionDelete
			// 
			this.mnuQuestionDelete.Name = "mnuQuestionDelete";
			this.mnuQuestionDelete.Size = new System.Drawing.Size(132, 22);
			this.mnuQuestionDelete.Text = "Delete";
			this.mnuQuestionDelete.Click += new System.EventHandler(this.mnuQuestionDelete_Click);
			// 
			// mnuQuestionCutSeparator
			// 
			this.mnuQuestionCutSeparator.Name = "mnuQuestionCutSeparator";
			this.mnuQuestionCutSeparator.Size = new System.Drawing.Size(129, 6);
			// 
			// mnuQuestionCut
			// 
			this.mnuQuestionCut.Name = "mnuQuestionCut";
			this.mnuQuestionCut.Size = new System.Drawing.Size(132, 22);
			this.mnuQuestionCut.Text = "Cut";
			this.mnuQuestionCut.Click += new System.EventHandler(this.mnuQuestionCut_Click);
			// 
			// mnuQuestionCopy
			// 
			this.mnuQuestionCopy.Name = "mnuQuestionCopy";
			this.mnuQuestionCopy.Size = new System.Drawing.Size(132, 22);
			this.mnuQuestionCopy.Text = "Copy";
			this.mnuQuestionCopy.Click += new System.EventHandler(this.mnuQuestionCopy_Click);
			// 
			// mnuQuestionPaste
			// 
			this.mnuQuestionPaste.Name = "mnuQuestionPaste";
			this.mnuQuestionPaste.Size = new System.Drawing.Size(132, 22);
			this.mnuQuestionPaste.Text = "Paste";
			this.mnuQuestionPaste.Click += new System.EventHandler(this.mnuQuestionPaste_Click);
			// 
			// mnuQuestionMoveUpSeparator
			// 
			this.mnuQuestionMoveUpSeparator.Name = "mnuQuestionMoveUpSeparator";
			this.mnuQuestionMoveUpSeparator.Size = new System.Drawing.Size(129, 6);
			// 
			// mnuQuestionMoveUp
			// 
			this.mnuQuestionMoveUp.Name = "mnuQuestionMoveUp";
			this.mnuQuestionMoveUp.Size = new System.Drawing.Size(132, 22);
			this.mnuQuestionMoveUp.Text = "Move up";
			this.mnuQuestionMoveUp.Click += new System.EventHandler(this.mnuQuestionMoveUp_Click);
			// 
			// mnuQuestionMoveDown
			// 
			this.mnuQuestionMoveDown.Name = "mnuQuestionMoveDown";
			this.mnuQuestionMoveDown.Size = new System.Drawing.Size(132, 22);
			this.mnuQuestionMoveDown.Text = "Move down";
			this.mnuQuestionMoveDown.Click += new System.EventHandler(this.mnuQuestionMoveDown_Click);
			// 
			// tmrRefresh
			// 
			this.tmrRefresh.Enabled = true;
			this.tmrRefresh.Interval = 500;
			this.tmrRefresh.Tick += new System.EventHandler(this.tmrRefresh_Tick);
			// 
			// cmdAddPageBreak
			// 
			this.cmdAddPageBreak.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdAddPageBreak.BackColor = System.Drawing.SystemColors.Control;
			this.cmdAddPageBreak.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdAddPageBreak.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdAddPageBreak.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdAddPageBreak.Location = new System.Drawing.Point(424, 82);
			this.cmdAddPageBreak.Name = "cmdAddPageBreak";
			this.cmdAddPageBreak.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdAddPageBreak.Size = new System.Drawing.Size(97, 25);
			this.cmdAddPageBreak.TabIndex = 11;
			this.cmdAddPageBreak.Text = "Add Page &Break";
			this.cmdAddPageBreak.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdAddPageBreak.UseVisualStyleBackColor = true;
			this.cmdAddPageBreak.Click += new System.EventHandler(this.cmdAddPageBreak_Click);
			// 
			// cmdSkipLogic
			// 
			this.cmdSkipLogic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdSkipLogic.BackColor = System.Drawing.SystemColors.Control;
			this.cmdSkipLogic.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdSkipLogic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdSkipLogic.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdSkipLogic.Location = new System.Drawing.Point(424, 382);
			this.cmdSkipLogic.Name = "cmdSkipLogic";
			this.cmdSkipLogic.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdSkipLogic.Size = new System.Drawing.Size(97, 25);
			this.cmdSkipLogic.TabIndex = 21;
			this.cmdSkipLogic.Text = "S&kip Logic...";
			this.cmdSkipLogic.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdSkipLogic.UseVisualStyleBackColor = true;
			this.cmdSkipLogic.Click += new System.EventHandler(this.cmdSkipLogic_Click);
			// 
			// lstQuestions
			// 
			this.lstQuestions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lstQuestions.BackColor = System.Drawing.SystemColors.Window;
			this.lstQuestions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this._lstQuestions_ColumnHeader_1,
			this._lstQuestions_ColumnHeader_2});
			this.lstQuestions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lstQuestions.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lstQuestions.FullRowSelect = true;
			this.lstQuestions.HideSelection = false;
			this.lstQuestions.Location = new System.Drawing.Point(8, 51);
			this.lstQuestions.Name = "lstQuestions";
			this.lstQuestions.Size = new System.Drawing.Size(401, 474);
			this.lstQuestions.TabIndex = 9;
			this.lstQuestions.UseCompatibleStateImageBehavior = false;
			this.lstQuestions.View = System.Windows.Forms.View.Details;
			this.lstQuestions.DoubleClick += new System.EventHandler(this.lstQuestions_DoubleClick);
			this.lstQuestions.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstQuestions_KeyDown);
			this.lstQuestions.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lstQuestions_MouseUp);
			// 
			// _lstQuestions_ColumnHeader_1
			// 
			this._lstQuestions_ColumnHeader_1.Text = "Question Name";
			this._lstQuestions_ColumnHeader_1.Width = 167;
			// 
			// _lstQuestions_ColumnHeader_2
			// 
			this._lstQuestions_ColumnHeader_2.Text = "Question Type";
			this._lstQuestions_ColumnHeader_2.Width = 201;
			// 
			// cmdRandomize
			// 
			this.cmdRandomize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdRandomize.BackColor = System.Drawing.SystemColors.Control;
			this.cmdRandomize.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdRandomize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdRandomize.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdRandomize.Location = new System.Drawing.Point(424, 413);
			this.cmdRandomize.Name = "cmdRandomize";
			this.cmdRandomize.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdRandomize.Size = new System.Drawing.Size(97, 25);
			this.cmdRandomize.TabIndex = 22;
			this.cmdRandomize.Text = "&Randomize...";
			this.cmdRandomize.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdRandomize.UseVisualStyleBackColor = true;
			this.cmdRandomize.Click += new System.EventHandler(this.cmdRandomize_Click);
			// 
			// cmdClose
			// 
			this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdClose.BackColor = System.Drawing.SystemColors.Control;
			this.cmdClose.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdClose.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdClose.Location = new System.Drawing.Point(424, 567);
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdClose.Size = new System.Drawing.Size(97, 25);
			this.cmdClose.TabIndex = 25;
			this.cmdClose.Text = "&Close";
			this.cmdClose.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdClose.UseVisualStyleBackColor = true;
			this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
			// 
			// cmdSave
			// 
			this.cmdSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdSave.BackColor = System.Drawing.SystemColors.Control;
			this.cmdSave.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdSave.Enabled = false;
			this.cmdSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdSave.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdSave.Location = new System.Drawing.Point(424, 535);
			this.cmdSave.Name = "cmdSave";
			this.cmdSave.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdSave.Size = new System.Drawing.Size(97, 25);
			this.cmdSave.TabIndex = 24;
			this.cmdSave.Text = "&Save";
			this.cmdSave.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdSave.UseVisualStyleBackColor = true;
			this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
			// 
			// cmdDeleteQuestion
			// 
			this.cmdDeleteQuestion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdDeleteQuestion.BackColor = System.Drawing.SystemColors.Control;
			this.cmdDeleteQuestion.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdDeleteQuestion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdDeleteQuestion.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdDeleteQuestion.Location = new System.Drawing.Point(424, 144);
			this.cmdDeleteQuestion.Name = "cmdDeleteQuestion";
			this.cmdDeleteQuestion.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdDeleteQuestion.Size = new System.Drawing.Size(97, 25);
			this.cmdDeleteQuestion.TabIndex = 13;
			this.cmdDeleteQuestion.Text = "&Delete";
			this.cmdDeleteQuestion.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdDeleteQuestion.UseVisualStyleBackColor = true;
			this.cmdDeleteQuestion.Click += new System.EventHandler(this.cmdDeleteQuestion_Click);
			// 
			// cmdEditQuestion
			// 
			this.cmdEditQuestion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdEditQuestion.BackColor = System.Drawing.SystemColors.Control;
			this.cmdEditQuestion.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdEditQuestion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdEditQuestion.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdEditQuestion.Location = new System.Drawing.Point(424, 113);
			this.cmdEditQuestion.Name = "cmdEditQuestion";
			this.cmdEditQuestion.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdEditQuestion.Size = new System.Drawing.Size(97, 25);
			this.cmdEditQuestion.TabIndex = 12;
			this.cmdEditQuestion.Text = "&Edit...";
			this.cmdEditQuestion.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdEditQuestion.UseVisualStyleBackColor = true;
			this.cmdEditQuestion.Click += new System.EventHandler(this.cmdEditQuestion_Click);
			// 
			// cmdAddQuestion
			// 
			this.cmdAddQuestion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdAddQuestion.BackColor = System.Drawing.SystemColors.Control;
			this.cmdAddQuestion.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdAddQuestion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdAddQuestion.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdAddQuestion.Location = new System.Drawing.Point(424, 51);
			this.cmdAddQuestion.Name = "cmdAddQuestion";
			this.cmdAddQuestion.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdAddQuestion.Size = new System.Drawing.Size(97, 25);
			this.cmdAddQuestion.TabIndex = 10;
			this.cmdAddQuestion.Text = "&Add...";
			this.cmdAddQuestion.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdAddQuestion.UseVisualStyleBackColor = true;
			this.cmdAddQuestion.Click += new System.EventHandler(this.cmdAddQuestion_Click);
			// 
			// lblPageCount
			// 
			this.lblPageCount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lblPageCount.BackColor = System.Drawing.SystemColors.Control;
			this.lblPageCount.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblPageCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblPageCount.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblPageCount.Location = new System.Drawing.Point(8, 541);
			this.lblPageCount.Name = "lblPageCount";
			this.lblPageCount.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblPageCount.Size = new System.Drawing.Size(401, 13);
			this.lblPageCount.TabIndex = 27;
			this.lblPageCount.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lblQuestionCount
			// 
			this.lblQuestionCount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lblQuestionCount.BackColor = System.Drawing.SystemColors.Control;
			this.lblQuestionCount.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblQuestionCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblQuestionCount.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblQuestionCount.Location = new System.Drawing.Point(5, 573);
			this.lblQuestionCount.Name = "lblQuestionCount";
			this.lblQuestionCount.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblQuestionCount.Size = new System.Drawing.Size(404, 13);
			this.lblQuestionCount.TabIndex = 26;
			this.lblQuestionCount.Text = "Data Fields: 257/500";
			this.lblQuestionCount.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// mnuTest
			// 
			this.mnuTest.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuTestTestSurvey,
			this.mnuTestTestSurveywithOptions,
			this.mnuTestGenerateData,
			this.mnuTestAdminModule,
			this.mnuTestDownloadData,
			this.mnuTestReset});
			this.mnuTest.Name = "mnuTest";
			this.mnuTest.ShowImageMargin = false;
			this.mnuTest.Size = new System.Drawing.Size(189, 136);
			this.mnuTest.Text = "Test";
			// 
			// mnuTestGenerateData
			// 
			this.mnuTestGenerateData.Name = "mnuTestGenerateData";
			this.mnuTestGenerateData.Size = new System.Drawing.Size(188, 22);
			this.mnuTestGenerateData.Text = "&Generate Data...";
			this.mnuTestGenerateData.Click += new System.EventHandler(this.mnuTestGenerateData_Click);
			// 
			// mnuPreview
			// 
			this.mnuPreview.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuPreviewQuestion,
			this.mnuPreviewPage,
			this.mnuPreviewQuestionnaireFrom,
			this.mnuPreviewQuestionnaire});
			this.mnuPreview.Name = "mnuPreview";
			this.mnuPreview.ShowImageMargin = false;
			this.mnuPreview.Size = new System.Drawing.Size(248, 92);
			this.mnuPreview.Text = "Preview";
			// 
			// mnuRandomize
			// 
			this.mnuRandomize.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuRandomizeQuestions,
			this.mnuRandomizePages,
			this.mnuRandomizeBlocks});
			this.mnuRandomize.Name = "mnuRandomize";
			this.mnuRandomize.ShowImageMargin = false;
			this.mnuRandomize.Size = new System.Drawing.Size(158, 70);
			this.mnuRandomize.Text = "Randomize";
			// 
			// mnuQuestion
			// 
			this.mnuQuestion.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuQuestionRename,
			this.mnuQuestionPreview,
			this.mnuQuestionAddSeparator,
			this.mnuQuestionAddQuestion,
			this.mnuQuestionAddPageBreak,
			this.mnuQuestionEdit,
			this.mnuQuestionDelete,
			this.mnuQuestionCutSeparator,
			this.mnuQuestionCut,
			this.mnuQuestionCopy,
			this.mnuQuestionPaste,
			this.mnuQuestionMoveUpSeparator,
			this.mnuQuestionMoveUp,
			this.mnuQuestionMoveDown,
			this.toolStripSeparator1,
			this.mnuQuestionAddToLibrary});
			this.mnuQuestion.Name = "mnuQuestion";
			this.mnuQuestion.ShowImageMargin = false;
			this.mnuQuestion.Size = new System.Drawing.Size(133, 292);
			this.mnuQuestion.Text = "Question";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(129, 6);
			// 
			// mnuQuestionAddToLibrary
			// 
			this.mnuQuestionAddToLibrary.Name = "mnuQuestionAddToLibrary";
			this.mnuQuestionAddToLibrary.Size = new System.Drawing.Size(132, 22);
			this.mnuQuestionAddToLibrary.Text = "Add to Library";
			this.mnuQuestionAddToLibrary.Click += new System.EventHandler(this.mnuQuestionAddToLibrary_Click);
			// 
			// cmdLooping
			// 
			this.cmdLooping.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdLooping.BackColor = System.Drawing.SystemColors.Control;
			this.cmdLooping.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdLooping.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdLooping.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdLooping.Location = new System.Drawing.Point(424, 444);
			this.cmdLooping.Name = "cmdLooping";
			this.cmdLooping.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdLooping.Size = new System.Drawing.Size(97, 25);
			this.cmdLooping.TabIndex = 23;
			this.cmdLooping.Text = "&Looping...";
			this.cmdLooping.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdLooping.UseVisualStyleBackColor = true;
			this.cmdLooping.Click += new System.EventHandler(this.cmdLooping_Click);
			// 
			// cmdMore
			// 
			this.cmdMore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdMore.BackColor = System.Drawing.SystemColors.Control;
			this.cmdMore.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdMore.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdMore.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdMore.Location = new System.Drawing.Point(424, 194);
			this.cmdMore.Name = "cmdMore";
			this.cmdMore.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdMore.Size = new System.Drawing.Size(97, 25);
			this.cmdMore.TabIndex = 14;
			this.cmdMore.Text = "&More...";
			this.cmdMore.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdMore.UseVisualStyleBackColor = true;
			this.cmdMore.Click += new System.EventHandler(this.cmdMore_Click);
			// 
			// mnuMore
			// 
			this.mnuMore.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.cmdRename,
			this.cmdAddToLibrary,
			this.cmdFindAndReplace});
			this.mnuMore.Name = "mnuRandomize";
			this.mnuMore.ShowImageMargin = false;
			this.mnuMore.Size = new System.Drawing.Size(125, 48);
			this.mnuMore.Text = "More";
			// 
			// cmdRename
			// 
			this.cmdRename.Name = "cmdRename";
			this.cmdRename.Size = new System.Drawing.Size(124, 22);
			this.cmdRename.Text = "Rename";
			this.cmdRename.Click += new System.EventHandler(this.mnuQuestionRename_Click);
			// 
			// cmdAddToLibrary
			// 
			this.cmdAddToLibrary.Name = "cmdAddToLibrary";
			this.cmdAddToLibrary.Size = new System.Drawing.Size(124, 22);
			this.cmdAddToLibrary.Text = "Add to Library";
			this.cmdAddToLibrary.Click += new System.EventHandler(this.mnuQuestionAddToLibrary_Click);
			// 
			// cmdFindAndReplace
			// 
			this.cmdFindAndReplace.Name = "cmdFindAndReplace";
			this.cmdFindAndReplace.Size = new System.Drawing.Size(124, 22);
			this.cmdFindAndReplace.Text = "Find and Replace";
			this.cmdFindAndReplace.Click += new System.EventHandler(this.mnuFindAndReplace_Click);
			// 
			// WriteQuestionnaireForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(537, 627);
			this.ControlBox = false;
			this.Controls.Add(this.cmdMore);
			this.Controls.Add(this.cmdLibrary);
			this.Controls.Add(this.cmdLooping);
			this.Controls.Add(this.cmdSurveySettings);
			this.Controls.Add(this.cmdQuestionnaireAccessSettings);
			this.Controls.Add(this.cmdLocalTest);
			this.Controls.Add(this.cmdVerify);
			this.Controls.Add(this.cmdHelp);
			this.Controls.Add(this.cmdPreview);
			this.Controls.Add(this.cmdAddPageBreak);
			this.Controls.Add(this.cmdLists);
			this.Controls.Add(this.cmdSkipLogic);
			this.Controls.Add(this.cmdQuickPrint);
			this.Controls.Add(this.lstQuestions);
			this.Controls.Add(this.lblPageCount);
			this.Controls.Add(this.lblQuestionCount);
			this.Controls.Add(this.cmdRandomize);
			this.Controls.Add(this.cmdAddQuestion);
			this.Controls.Add(this.cmdEditQuestion);
			this.Controls.Add(this.cmdDeleteQuestion);
			this.Controls.Add(this.cmdCut);
			this.Controls.Add(this.cmdCopy);
			this.Controls.Add(this.cmdClose);
			this.Controls.Add(this.cmdSave);
			this.Controls.Add(this.cmdPaste);
			this.Controls.Add(this.cmdMoveQuestionUp);
			this.Controls.Add(this.cmdMoveQuestionDown);
			this.Controls.Add(this.cmdFind);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MinimumSize = new System.Drawing.Size(553, 643);
			this.Name = "WriteQuestionnaireForm";
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Write Questionnaire";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmWriteQuest_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmWriteQuest_FormClosed);
			this.Load += new System.EventHandler(this.frmWriteQuest_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmWriteQuest_HelpRequested);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmWriteQuest_KeyDown);
			this.mnuTest.ResumeLayout(false);
			this.mnuPreview.ResumeLayout(false);
			this.mnuRandomize.ResumeLayout(false);
			this.mnuQuestion.ResumeLayout(false);
			this.mnuMore.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
