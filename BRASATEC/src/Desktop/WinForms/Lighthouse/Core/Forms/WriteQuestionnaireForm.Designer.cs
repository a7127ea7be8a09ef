namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    partial class WriteQuestionnaireForm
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WriteQuestionnaireForm));
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._surveySettingsButton = new System.Windows.Forms.Button();
            this._questionnaireAccessSettingsButton = new System.Windows.Forms.Button();
            this._testButton = new System.Windows.Forms.Button();
            this._verifyButton = new System.Windows.Forms.Button();
            this._helpButton = new System.Windows.Forms.Button();
            this._previewButton = new System.Windows.Forms.Button();
            this._listsButton = new System.Windows.Forms.Button();
            this._printButton = new System.Windows.Forms.Button();
            this._cutButton = new System.Windows.Forms.Button();
            this._copyButton = new System.Windows.Forms.Button();
            this._pasteButton = new System.Windows.Forms.Button();
            this._moveQuestionsUpButton = new System.Windows.Forms.Button();
            this._moveQuestionsDownButton = new System.Windows.Forms.Button();
            this._libraryButton = new System.Windows.Forms.Button();
            this._spellCheckerButton = new System.Windows.Forms.Button();
            this._findAndReplaceButton = new System.Windows.Forms.Button();
            this._orderSampleButton = new System.Windows.Forms.Button();
            this._aiPromptButton = new System.Windows.Forms.Button();
            this._previewQuestionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._previewPageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._previewFromToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._previewAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._randomizeQuestionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._randomizePagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._randomizeBlocksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._testSurveyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._testSurveyWithOptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._testAdminModuleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._testDownloadDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._testResetDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._previewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._addQuestionToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this._addQuestionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._addPageBreakToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._editQuestionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._deleteQuestionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._clipboardToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this._cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._moveQuestionToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this._moveUpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._moveDownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._addPageBreakButton = new System.Windows.Forms.Button();
            this._skipLogicButton = new System.Windows.Forms.Button();
            this._questionsListView = new System.Windows.Forms.ListView();
            this._questionsListViewNameColumnHeader = new System.Windows.Forms.ColumnHeader();
            this._questionsListViewTypeColumnHeader = new System.Windows.Forms.ColumnHeader();
            this._randomizeButton = new System.Windows.Forms.Button();
            this._closeButton = new System.Windows.Forms.Button();
            this._saveButton = new System.Windows.Forms.Button();
            this._deleteQuestionsButton = new System.Windows.Forms.Button();
            this._editQuestionButton = new System.Windows.Forms.Button();
            this._addQuestionButton = new System.Windows.Forms.Button();
            this._testContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._testGenerateDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._previewContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._randomizeContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._questionContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._libraryToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this._addToLibraryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._loopingButton = new System.Windows.Forms.Button();
            this._statusStrip = new System.Windows.Forms.StatusStrip();
            this._dataFieldsLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this._increaseLicenseSizeLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._closeFlowPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._sidebarFlowPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._renameButton = new System.Windows.Forms.Button();
            this._addToLibraryButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._topToolbarFlowPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._findContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._findReplaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._findQuestionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._testContextMenuStrip.SuspendLayout();
            this._previewContextMenuStrip.SuspendLayout();
            this._randomizeContextMenuStrip.SuspendLayout();
            this._questionContextMenuStrip.SuspendLayout();
            this._statusStrip.SuspendLayout();
            this._mainTableLayoutPanel.SuspendLayout();
            this._closeFlowPanel.SuspendLayout();
            this._sidebarFlowPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this._topToolbarFlowPanel.SuspendLayout();
            this._findContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _surveySettingsButton
            // 
            this._surveySettingsButton.Image = ((System.Drawing.Image)(resources.GetObject("_surveySettingsButton.Image")));
            this._surveySettingsButton.Location = new System.Drawing.Point(3, 3);
            this._surveySettingsButton.Name = "_surveySettingsButton";
            this._surveySettingsButton.Size = new System.Drawing.Size(33, 33);
            this._surveySettingsButton.TabIndex = 1;
            this._toolTip.SetToolTip(this._surveySettingsButton, "Survey Settings");
            this._surveySettingsButton.Click += new System.EventHandler(this.SurveySettingsButton_Click);
            // 
            // _questionnaireAccessSettingsButton
            // 
            this._questionnaireAccessSettingsButton.Image = ((System.Drawing.Image)(resources.GetObject("_questionnaireAccessSettingsButton.Image")));
            this._questionnaireAccessSettingsButton.Location = new System.Drawing.Point(81, 3);
            this._questionnaireAccessSettingsButton.Name = "_questionnaireAccessSettingsButton";
            this._questionnaireAccessSettingsButton.Size = new System.Drawing.Size(33, 33);
            this._questionnaireAccessSettingsButton.TabIndex = 3;
            this._toolTip.SetToolTip(this._questionnaireAccessSettingsButton, "Questionnaire Access");
            this._questionnaireAccessSettingsButton.Click += new System.EventHandler(this.QuestionnaireAccessSettingsButton_Click);
            // 
            // _testButton
            // 
            this._testButton.Image = ((System.Drawing.Image)(resources.GetObject("_testButton.Image")));
            this._testButton.Location = new System.Drawing.Point(315, 3);
            this._testButton.Name = "_testButton";
            this._testButton.Size = new System.Drawing.Size(33, 33);
            this._testButton.TabIndex = 9;
            this._toolTip.SetToolTip(this._testButton, "Test the Survey Locally");
            this._testButton.Click += new System.EventHandler(this.TestButton_Click);
            // 
            // _verifyButton
            // 
            this._verifyButton.Image = ((System.Drawing.Image)(resources.GetObject("_verifyButton.Image")));
            this._verifyButton.Location = new System.Drawing.Point(159, 3);
            this._verifyButton.Name = "_verifyButton";
            this._verifyButton.Size = new System.Drawing.Size(33, 33);
            this._verifyButton.TabIndex = 5;
            this._toolTip.SetToolTip(this._verifyButton, "Check for Errors in the Questionnaire");
            this._verifyButton.Click += new System.EventHandler(this.VerifyButton_Click);
            // 
            // _helpButton
            // 
            this._helpButton.Image = ((System.Drawing.Image)(resources.GetObject("_helpButton.Image")));
            this._helpButton.Location = new System.Drawing.Point(354, 3);
            this._helpButton.Name = "_helpButton";
            this._helpButton.Size = new System.Drawing.Size(33, 33);
            this._helpButton.TabIndex = 10;
            this._toolTip.SetToolTip(this._helpButton, "Help with Write Questionnaire");
            this._helpButton.Click += new System.EventHandler(this.HelpButton_Click);
            // 
            // _previewButton
            // 
            this._previewButton.Image = ((System.Drawing.Image)(resources.GetObject("_previewButton.Image")));
            this._previewButton.Location = new System.Drawing.Point(276, 3);
            this._previewButton.Name = "_previewButton";
            this._previewButton.Size = new System.Drawing.Size(33, 33);
            this._previewButton.TabIndex = 8;
            this._toolTip.SetToolTip(this._previewButton, "Preview Question, Page, or Questionnaire");
            this._previewButton.Click += new System.EventHandler(this.PreviewButton_Click);
            // 
            // _listsButton
            // 
            this._listsButton.Image = ((System.Drawing.Image)(resources.GetObject("_listsButton.Image")));
            this._listsButton.Location = new System.Drawing.Point(42, 3);
            this._listsButton.Name = "_listsButton";
            this._listsButton.Size = new System.Drawing.Size(33, 33);
            this._listsButton.TabIndex = 2;
            this._toolTip.SetToolTip(this._listsButton, "Lists");
            this._listsButton.Click += new System.EventHandler(this.ListsButton_Click);
            // 
            // _cutButton
            // 
            this._cutButton.Image = ((System.Drawing.Image)(resources.GetObject("_cutButton.Image")));
            this._cutButton.Location = new System.Drawing.Point(3, 3);
            this._cutButton.Name = "_cutButton";
            this._cutButton.Size = new System.Drawing.Size(33, 33);
            this._cutButton.TabIndex = 2;
            this._toolTip.SetToolTip(this._cutButton, "Cut the selected question(s)");
            this._cutButton.Click += new System.EventHandler(this.CutButton_Click);
            // 
            // _copyButton
            // 
            this._copyButton.Image = ((System.Drawing.Image)(resources.GetObject("_copyButton.Image")));
            this._copyButton.Location = new System.Drawing.Point(3, 42);
            this._copyButton.Name = "_copyButton";
            this._copyButton.Size = new System.Drawing.Size(33, 33);
            this._copyButton.TabIndex = 3;
            this._toolTip.SetToolTip(this._copyButton, "Copy the selected question(s)");
            this._copyButton.Click += new System.EventHandler(this.CopyButton_Click);
            // 
            // _pasteButton
            // 
            this._pasteButton.Image = ((System.Drawing.Image)(resources.GetObject("_pasteButton.Image")));
            this._pasteButton.Location = new System.Drawing.Point(3, 81);
            this._pasteButton.Name = "_pasteButton";
            this._pasteButton.Size = new System.Drawing.Size(33, 33);
            this._pasteButton.TabIndex = 4;
            this._toolTip.SetToolTip(this._pasteButton, "Paste question(s) from the clipboard");
            this._pasteButton.Click += new System.EventHandler(this.PasteButton_Click);
            // 
            // _moveQuestionsUpButton
            // 
            this._moveQuestionsUpButton.Image = ((System.Drawing.Image)(resources.GetObject("_moveQuestionsUpButton.Image")));
            this._moveQuestionsUpButton.Location = new System.Drawing.Point(42, 3);
            this._moveQuestionsUpButton.Name = "_moveQuestionsUpButton";
            this._moveQuestionsUpButton.Size = new System.Drawing.Size(33, 33);
            this._moveQuestionsUpButton.TabIndex = 5;
            this._toolTip.SetToolTip(this._moveQuestionsUpButton, "Move the selected question(s) up");
            this._moveQuestionsUpButton.Click += new System.EventHandler(this.MoveQuestionsUpButton_Click);
            // 
            // _moveQuestionsDownButton
            // 
            this._moveQuestionsDownButton.Image = ((System.Drawing.Image)(resources.GetObject("_moveQuestionsDownButton.Image")));
            this._moveQuestionsDownButton.Location = new System.Drawing.Point(42, 42);
            this._moveQuestionsDownButton.Name = "_moveQuestionsDownButton";
            this._moveQuestionsDownButton.Size = new System.Drawing.Size(33, 33);
            this._moveQuestionsDownButton.TabIndex = 6;
            this._toolTip.SetToolTip(this._moveQuestionsDownButton, "Move the selected question(s) down");
            this._moveQuestionsDownButton.Click += new System.EventHandler(this.MoveQuestionsDownButton_Click);
            // 
            // _printButton
            // 
            this._printButton.Image = ((System.Drawing.Image)(resources.GetObject("_printButton.Image")));
            this._printButton.Location = new System.Drawing.Point(42, 81);
            this._printButton.Name = "_printButton";
            this._printButton.Size = new System.Drawing.Size(33, 33);
            this._printButton.TabIndex = 7;
            this._toolTip.SetToolTip(this._printButton, "Print question list to file");
            this._printButton.Click += new System.EventHandler(this.PrintButton_Click);
            // 
            // _libraryButton
            // 
            this._libraryButton.Image = ((System.Drawing.Image)(resources.GetObject("_libraryButton.Image")));
            this._libraryButton.Location = new System.Drawing.Point(120, 3);
            this._libraryButton.Name = "_libraryButton";
            this._libraryButton.Size = new System.Drawing.Size(33, 33);
            this._libraryButton.TabIndex = 4;
            this._toolTip.SetToolTip(this._libraryButton, "Question Library");
            this._libraryButton.Click += new System.EventHandler(this.LibraryButton_Click);
            // 
            // _spellCheckerButton
            // 
            this._spellCheckerButton.Image = ((System.Drawing.Image)(resources.GetObject("_spellCheckerButton.Image")));
            this._spellCheckerButton.Location = new System.Drawing.Point(237, 3);
            this._spellCheckerButton.Name = "_spellCheckerButton";
            this._spellCheckerButton.Size = new System.Drawing.Size(33, 33);
            this._spellCheckerButton.TabIndex = 7;
            this._toolTip.SetToolTip(this._spellCheckerButton, "Spell Checker");
            this._spellCheckerButton.Click += new System.EventHandler(this.SpellCheckerButton_Click);
            // 
            // _findAndReplaceButton
            // 
            this._findAndReplaceButton.Image = ((System.Drawing.Image)(resources.GetObject("_findAndReplaceButton.Image")));
            this._findAndReplaceButton.Location = new System.Drawing.Point(198, 3);
            this._findAndReplaceButton.Name = "_findAndReplaceButton";
            this._findAndReplaceButton.Size = new System.Drawing.Size(33, 33);
            this._findAndReplaceButton.TabIndex = 6;
            this._toolTip.SetToolTip(this._findAndReplaceButton, "Find specific text or question");
            this._findAndReplaceButton.Click += new System.EventHandler(this.FindAndReplaceButton_Click);
            // 
            // _orderSampleButton
            // 
            this._orderSampleButton.Image = ((System.Drawing.Image)(resources.GetObject("_orderSampleButton.Image")));
            this._orderSampleButton.Location = new System.Drawing.Point(393, 3);
            this._orderSampleButton.Name = "_orderSampleButton";
            this._orderSampleButton.Size = new System.Drawing.Size(33, 33);
            this._orderSampleButton.TabIndex = 11;
            this._toolTip.SetToolTip(this._orderSampleButton, "Order Sample");
            this._orderSampleButton.Click += new System.EventHandler(this.OrderSampleButton_Click);
            // 
            // _previewQuestionToolStripMenuItem
            // 
            this._previewQuestionToolStripMenuItem.Name = "_previewQuestionToolStripMenuItem";
            this._previewQuestionToolStripMenuItem.Size = new System.Drawing.Size(301, 24);
            this._previewQuestionToolStripMenuItem.Text = "Preview Selected Questions";
            this._previewQuestionToolStripMenuItem.Click += new System.EventHandler(this.PreviewQuestionToolStripMenuItem_Click);
            // 
            // _previewPageToolStripMenuItem
            // 
            this._previewPageToolStripMenuItem.Name = "_previewPageToolStripMenuItem";
            this._previewPageToolStripMenuItem.Size = new System.Drawing.Size(301, 24);
            this._previewPageToolStripMenuItem.Text = "Preview Page";
            this._previewPageToolStripMenuItem.Click += new System.EventHandler(this.PreviewPageToolStripMenuItem_Click);
            // 
            // _previewFromToolStripMenuItem
            // 
            this._previewFromToolStripMenuItem.Name = "_previewFromToolStripMenuItem";
            this._previewFromToolStripMenuItem.Size = new System.Drawing.Size(301, 24);
            this._previewFromToolStripMenuItem.Text = "Preview Questionnaire from Selection";
            this._previewFromToolStripMenuItem.Click += new System.EventHandler(this.PreviewFromToolStripMenuItem_Click);
            // 
            // _previewAllToolStripMenuItem
            // 
            this._previewAllToolStripMenuItem.Name = "_previewAllToolStripMenuItem";
            this._previewAllToolStripMenuItem.Size = new System.Drawing.Size(301, 24);
            this._previewAllToolStripMenuItem.Text = "Preview Questionnaire from Page 1";
            this._previewAllToolStripMenuItem.Click += new System.EventHandler(this.PreviewAllToolStripMenuItem_Click);
            // 
            // _randomizeQuestionsToolStripMenuItem
            // 
            this._randomizeQuestionsToolStripMenuItem.Name = "_randomizeQuestionsToolStripMenuItem";
            this._randomizeQuestionsToolStripMenuItem.Size = new System.Drawing.Size(187, 24);
            this._randomizeQuestionsToolStripMenuItem.Text = "Questions on a Page";
            this._randomizeQuestionsToolStripMenuItem.Click += new System.EventHandler(this.RandomizeQuestionsToolStripMenuItem_Click);
            // 
            // _randomizePagesToolStripMenuItem
            // 
            this._randomizePagesToolStripMenuItem.Name = "_randomizePagesToolStripMenuItem";
            this._randomizePagesToolStripMenuItem.Size = new System.Drawing.Size(187, 24);
            this._randomizePagesToolStripMenuItem.Text = "Pages";
            this._randomizePagesToolStripMenuItem.Click += new System.EventHandler(this.RandomizePagesToolStripMenuItem_Click);
            // 
            // _randomizeBlocksToolStripMenuItem
            // 
            this._randomizeBlocksToolStripMenuItem.Name = "_randomizeBlocksToolStripMenuItem";
            this._randomizeBlocksToolStripMenuItem.Size = new System.Drawing.Size(187, 24);
            this._randomizeBlocksToolStripMenuItem.Text = "Blocks";
            this._randomizeBlocksToolStripMenuItem.Click += new System.EventHandler(this.RandomizeBlocksToolStripMenuItem_Click);
            // 
            // _testSurveyToolStripMenuItem
            // 
            this._testSurveyToolStripMenuItem.Name = "_testSurveyToolStripMenuItem";
            this._testSurveyToolStripMenuItem.Size = new System.Drawing.Size(233, 24);
            this._testSurveyToolStripMenuItem.Text = "&Test Survey...";
            this._testSurveyToolStripMenuItem.Click += new System.EventHandler(this.TestSurveyToolStripMenuItem_Click);
            // 
            // _testSurveyWithOptionsToolStripMenuItem
            // 
            this._testSurveyWithOptionsToolStripMenuItem.Name = "_testSurveyWithOptionsToolStripMenuItem";
            this._testSurveyWithOptionsToolStripMenuItem.Size = new System.Drawing.Size(233, 24);
            this._testSurveyWithOptionsToolStripMenuItem.Text = "Test Survey (with &Options)...";
            this._testSurveyWithOptionsToolStripMenuItem.Click += new System.EventHandler(this.TestSurveywithOptionsToolStripMenuItem_Click);
            // 
            // _testAdminModuleToolStripMenuItem
            // 
            this._testAdminModuleToolStripMenuItem.Name = "_testAdminModuleToolStripMenuItem";
            this._testAdminModuleToolStripMenuItem.Size = new System.Drawing.Size(233, 24);
            this._testAdminModuleToolStripMenuItem.Text = "&Admin Module...";
            this._testAdminModuleToolStripMenuItem.Click += new System.EventHandler(this.TestAdminModuleToolStripMenuItem_Click);
            // 
            // _testDownloadDataToolStripMenuItem
            // 
            this._testDownloadDataToolStripMenuItem.Name = "_testDownloadDataToolStripMenuItem";
            this._testDownloadDataToolStripMenuItem.Size = new System.Drawing.Size(233, 24);
            this._testDownloadDataToolStripMenuItem.Text = "&Download Data...";
            this._testDownloadDataToolStripMenuItem.Click += new System.EventHandler(this.TestDownloadDataToolStripMenuItem_Click);
            // 
            // _testResetDataToolStripMenuItem
            // 
            this._testResetDataToolStripMenuItem.Name = "_testResetDataToolStripMenuItem";
            this._testResetDataToolStripMenuItem.Size = new System.Drawing.Size(233, 24);
            this._testResetDataToolStripMenuItem.Text = "&Reset Data...";
            this._testResetDataToolStripMenuItem.Click += new System.EventHandler(this.TestResetDataToolStripMenuItem_Click);
            // 
            // _renameToolStripMenuItem
            // 
            this._renameToolStripMenuItem.Name = "_renameToolStripMenuItem";
            this._renameToolStripMenuItem.Size = new System.Drawing.Size(158, 24);
            this._renameToolStripMenuItem.Text = "Rename...";
            this._renameToolStripMenuItem.Click += new System.EventHandler(this.RenameButton_Click);
            // 
            // _previewToolStripMenuItem
            // 
            this._previewToolStripMenuItem.Name = "_previewToolStripMenuItem";
            this._previewToolStripMenuItem.Size = new System.Drawing.Size(158, 24);
            this._previewToolStripMenuItem.Text = "Preview...";
            this._previewToolStripMenuItem.Click += new System.EventHandler(this.PreviewQuestionToolStripMenuItem_Click);
            // 
            // _addQuestionToolStripSeparator
            // 
            this._addQuestionToolStripSeparator.Name = "_addQuestionToolStripSeparator";
            this._addQuestionToolStripSeparator.Size = new System.Drawing.Size(155, 6);
            // 
            // _addQuestionToolStripMenuItem
            // 
            this._addQuestionToolStripMenuItem.Name = "_addQuestionToolStripMenuItem";
            this._addQuestionToolStripMenuItem.Size = new System.Drawing.Size(158, 24);
            this._addQuestionToolStripMenuItem.Text = "Add Question...";
            this._addQuestionToolStripMenuItem.Click += new System.EventHandler(this.AddQuestionButton_Click);
            // 
            // _addPageBreakToolStripMenuItem
            // 
            this._addPageBreakToolStripMenuItem.Name = "_addPageBreakToolStripMenuItem";
            this._addPageBreakToolStripMenuItem.Size = new System.Drawing.Size(158, 24);
            this._addPageBreakToolStripMenuItem.Text = "Add Page Break";
            this._addPageBreakToolStripMenuItem.Click += new System.EventHandler(this.AddPageBreakButton_Click);
            // 
            // _editQuestionToolStripMenuItem
            // 
            this._editQuestionToolStripMenuItem.Name = "_editQuestionToolStripMenuItem";
            this._editQuestionToolStripMenuItem.Size = new System.Drawing.Size(158, 24);
            this._editQuestionToolStripMenuItem.Text = "Edit...";
            this._editQuestionToolStripMenuItem.Click += new System.EventHandler(this.EditQuestionButton_Click);
            // 
            // _deleteQuestionToolStripMenuItem
            // 
            this._deleteQuestionToolStripMenuItem.Name = "_deleteQuestionToolStripMenuItem";
            this._deleteQuestionToolStripMenuItem.Size = new System.Drawing.Size(158, 24);
            this._deleteQuestionToolStripMenuItem.Text = "Delete";
            this._deleteQuestionToolStripMenuItem.Click += new System.EventHandler(this.DeleteQuestionsButton_Click);
            // 
            // _clipboardToolStripSeparator
            // 
            this._clipboardToolStripSeparator.Name = "_clipboardToolStripSeparator";
            this._clipboardToolStripSeparator.Size = new System.Drawing.Size(155, 6);
            // 
            // _cutToolStripMenuItem
            // 
            this._cutToolStripMenuItem.Name = "_cutToolStripMenuItem";
            this._cutToolStripMenuItem.Size = new System.Drawing.Size(158, 24);
            this._cutToolStripMenuItem.Text = "Cut";
            this._cutToolStripMenuItem.Click += new System.EventHandler(this.CutButton_Click);
            // 
            // _copyToolStripMenuItem
            // 
            this._copyToolStripMenuItem.Name = "_copyToolStripMenuItem";
            this._copyToolStripMenuItem.Size = new System.Drawing.Size(158, 24);
            this._copyToolStripMenuItem.Text = "Copy";
            this._copyToolStripMenuItem.Click += new System.EventHandler(this.CopyButton_Click);
            // 
            // _pasteToolStripMenuItem
            // 
            this._pasteToolStripMenuItem.Name = "_pasteToolStripMenuItem";
            this._pasteToolStripMenuItem.Size = new System.Drawing.Size(158, 24);
            this._pasteToolStripMenuItem.Text = "Paste";
            this._pasteToolStripMenuItem.Click += new System.EventHandler(this.PasteButton_Click);
            // 
            // _moveQuestionToolStripSeparator
            // 
            this._moveQuestionToolStripSeparator.Name = "_moveQuestionToolStripSeparator";
            this._moveQuestionToolStripSeparator.Size = new System.Drawing.Size(155, 6);
            // 
            // _moveUpToolStripMenuItem
            // 
            this._moveUpToolStripMenuItem.Name = "_moveUpToolStripMenuItem";
            this._moveUpToolStripMenuItem.Size = new System.Drawing.Size(158, 24);
            this._moveUpToolStripMenuItem.Text = "Move up";
            this._moveUpToolStripMenuItem.Click += new System.EventHandler(this.MoveQuestionsUpButton_Click);
            // 
            // _moveDownToolStripMenuItem
            // 
            this._moveDownToolStripMenuItem.Name = "_moveDownToolStripMenuItem";
            this._moveDownToolStripMenuItem.Size = new System.Drawing.Size(158, 24);
            this._moveDownToolStripMenuItem.Text = "Move down";
            this._moveDownToolStripMenuItem.Click += new System.EventHandler(this.MoveQuestionsDownButton_Click);
            // 
            // _addPageBreakButton
            // 
            this._addPageBreakButton.Location = new System.Drawing.Point(3, 34);
            this._addPageBreakButton.Name = "_addPageBreakButton";
            this._addPageBreakButton.Size = new System.Drawing.Size(97, 25);
            this._addPageBreakButton.TabIndex = 1;
            this._addPageBreakButton.Text = "Add Page &Break";
            this._addPageBreakButton.Click += new System.EventHandler(this.AddPageBreakButton_Click);
            // 
            // _skipLogicButton
            // 
            this._skipLogicButton.Location = new System.Drawing.Point(3, 333);
            this._skipLogicButton.Margin = new System.Windows.Forms.Padding(3, 15, 3, 3);
            this._skipLogicButton.Name = "_skipLogicButton";
            this._skipLogicButton.Size = new System.Drawing.Size(97, 25);
            this._skipLogicButton.TabIndex = 6;
            this._skipLogicButton.Text = "S&kip Logic...";
            this._skipLogicButton.Click += new System.EventHandler(this.SkipLogicButton_Click);
            // 
            // _questionsListView
            // 
            this._questionsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._questionsListViewNameColumnHeader,
            this._questionsListViewTypeColumnHeader});
            this._questionsListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._questionsListView.FullRowSelect = true;
            this._questionsListView.HideSelection = false;
            this._questionsListView.Location = new System.Drawing.Point(3, 48);
            this._questionsListView.Name = "_questionsListView";
            this._mainTableLayoutPanel.SetRowSpan(this._questionsListView, 2);
            this._questionsListView.Size = new System.Drawing.Size(459, 515);
            this._questionsListView.TabIndex = 1;
            this._questionsListView.UseCompatibleStateImageBehavior = false;
            this._questionsListView.View = System.Windows.Forms.View.Details;
            this._questionsListView.DoubleClick += new System.EventHandler(this.QuestionsListView_DoubleClick);
            this._questionsListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.QuestionsListView_KeyDown);
            this._questionsListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.QuestionsListView_MouseUp);
            // 
            // _questionsListViewNameColumnHeader
            // 
            this._questionsListViewNameColumnHeader.Text = "Question Name";
            this._questionsListViewNameColumnHeader.Width = 167;
            // 
            // _questionsListViewTypeColumnHeader
            // 
            this._questionsListViewTypeColumnHeader.Text = "Question Type";
            this._questionsListViewTypeColumnHeader.Width = 201;
            // 
            // _randomizeButton
            // 
            this._randomizeButton.Location = new System.Drawing.Point(3, 364);
            this._randomizeButton.Name = "_randomizeButton";
            this._randomizeButton.Size = new System.Drawing.Size(97, 25);
            this._randomizeButton.TabIndex = 7;
            this._randomizeButton.Text = "&Randomize...";
            this._randomizeButton.Click += new System.EventHandler(this.RandomizeButton_Click);
            // 
            // _closeButton
            // 
            this._closeButton.Location = new System.Drawing.Point(3, 34);
            this._closeButton.Name = "_closeButton";
            this._closeButton.Size = new System.Drawing.Size(97, 25);
            this._closeButton.TabIndex = 1;
            this._closeButton.Text = "&Close";
            this._closeButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // _saveButton
            // 
            this._saveButton.Location = new System.Drawing.Point(3, 3);
            this._saveButton.Name = "_saveButton";
            this._saveButton.Size = new System.Drawing.Size(97, 25);
            this._saveButton.TabIndex = 0;
            this._saveButton.Text = "&Save";
            this._saveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // _deleteQuestionsButton
            // 
            this._deleteQuestionsButton.Location = new System.Drawing.Point(3, 96);
            this._deleteQuestionsButton.Name = "_deleteQuestionsButton";
            this._deleteQuestionsButton.Size = new System.Drawing.Size(97, 25);
            this._deleteQuestionsButton.TabIndex = 3;
            this._deleteQuestionsButton.Text = "&Delete";
            this._deleteQuestionsButton.Click += new System.EventHandler(this.DeleteQuestionsButton_Click);
            // 
            // _editQuestionButton
            // 
            this._editQuestionButton.Location = new System.Drawing.Point(3, 65);
            this._editQuestionButton.Name = "_editQuestionButton";
            this._editQuestionButton.Size = new System.Drawing.Size(97, 25);
            this._editQuestionButton.TabIndex = 2;
            this._editQuestionButton.Text = "&Edit...";
            this._editQuestionButton.Click += new System.EventHandler(this.EditQuestionButton_Click);
            // 
            // _addQuestionButton
            // 
            this._addQuestionButton.Location = new System.Drawing.Point(3, 3);
            this._addQuestionButton.Name = "_addQuestionButton";
            this._addQuestionButton.Size = new System.Drawing.Size(97, 25);
            this._addQuestionButton.TabIndex = 0;
            this._addQuestionButton.Text = "&Add...";
            this._addQuestionButton.Click += new System.EventHandler(this.AddQuestionButton_Click);
            // 
            // _testContextMenuStrip
            // 
            this._testContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._testSurveyToolStripMenuItem,
            this._testSurveyWithOptionsToolStripMenuItem,
            this._testGenerateDataToolStripMenuItem,
            this._testAdminModuleToolStripMenuItem,
            this._testDownloadDataToolStripMenuItem,
            this._testResetDataToolStripMenuItem});
            this._testContextMenuStrip.Name = "mnuTest";
            this._testContextMenuStrip.ShowImageMargin = false;
            this._testContextMenuStrip.Size = new System.Drawing.Size(234, 148);
            this._testContextMenuStrip.Text = "Test";
            // 
            // _testGenerateDataToolStripMenuItem
            // 
            this._testGenerateDataToolStripMenuItem.Name = "_testGenerateDataToolStripMenuItem";
            this._testGenerateDataToolStripMenuItem.Size = new System.Drawing.Size(233, 24);
            this._testGenerateDataToolStripMenuItem.Text = "&Generate Data...";
            this._testGenerateDataToolStripMenuItem.Click += new System.EventHandler(this.TestGenerateDataToolStripMenuItem_Click);
            // 
            // _previewContextMenuStrip
            // 
            this._previewContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._previewQuestionToolStripMenuItem,
            this._previewPageToolStripMenuItem,
            this._previewFromToolStripMenuItem,
            this._previewAllToolStripMenuItem});
            this._previewContextMenuStrip.Name = "mnuPreview";
            this._previewContextMenuStrip.ShowImageMargin = false;
            this._previewContextMenuStrip.Size = new System.Drawing.Size(302, 100);
            this._previewContextMenuStrip.Text = "Preview";
            // 
            // _randomizeContextMenuStrip
            // 
            this._randomizeContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._randomizeQuestionsToolStripMenuItem,
            this._randomizePagesToolStripMenuItem,
            this._randomizeBlocksToolStripMenuItem});
            this._randomizeContextMenuStrip.Name = "mnuRandomize";
            this._randomizeContextMenuStrip.ShowImageMargin = false;
            this._randomizeContextMenuStrip.Size = new System.Drawing.Size(188, 76);
            this._randomizeContextMenuStrip.Text = "Randomize";
            // 
            // _questionContextMenuStrip
            // 
            this._questionContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._renameToolStripMenuItem,
            this._previewToolStripMenuItem,
            this._addQuestionToolStripSeparator,
            this._addQuestionToolStripMenuItem,
            this._addPageBreakToolStripMenuItem,
            this._editQuestionToolStripMenuItem,
            this._deleteQuestionToolStripMenuItem,
            this._clipboardToolStripSeparator,
            this._cutToolStripMenuItem,
            this._copyToolStripMenuItem,
            this._pasteToolStripMenuItem,
            this._moveQuestionToolStripSeparator,
            this._moveUpToolStripMenuItem,
            this._moveDownToolStripMenuItem,
            this._libraryToolStripSeparator,
            this._addToLibraryToolStripMenuItem});
            this._questionContextMenuStrip.Name = "mnuQuestion";
            this._questionContextMenuStrip.ShowImageMargin = false;
            this._questionContextMenuStrip.Size = new System.Drawing.Size(159, 316);
            this._questionContextMenuStrip.Text = "Question";
            // 
            // _libraryToolStripSeparator
            // 
            this._libraryToolStripSeparator.Name = "_libraryToolStripSeparator";
            this._libraryToolStripSeparator.Size = new System.Drawing.Size(155, 6);
            // 
            // _addToLibraryToolStripMenuItem
            // 
            this._addToLibraryToolStripMenuItem.Name = "_addToLibraryToolStripMenuItem";
            this._addToLibraryToolStripMenuItem.Size = new System.Drawing.Size(158, 24);
            this._addToLibraryToolStripMenuItem.Text = "Add to Library";
            this._addToLibraryToolStripMenuItem.Click += new System.EventHandler(this.AddToLibraryButton_Click);
            // 
            // _loopingButton
            // 
            this._loopingButton.Location = new System.Drawing.Point(3, 395);
            this._loopingButton.Name = "_loopingButton";
            this._loopingButton.Size = new System.Drawing.Size(97, 25);
            this._loopingButton.TabIndex = 8;
            this._loopingButton.Text = "&Looping...";
            this._loopingButton.Click += new System.EventHandler(this.LoopingButton_Click);
            // 
            // _statusStrip
            // 
            this._statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._dataFieldsLabel,
            this._increaseLicenseSizeLabel});
            this._statusStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this._statusStrip.Location = new System.Drawing.Point(5, 554);
            this._statusStrip.Margin = new System.Windows.Forms.Padding(0, 5, 10, 0);
            this._statusStrip.Name = "_statusStrip";
            this._statusStrip.Size = new System.Drawing.Size(574, 26);
            this._statusStrip.SizingGrip = false;
            this._statusStrip.TabIndex = 28;
            // 
            // _dataFieldsLabel
            // 
            this._dataFieldsLabel.Name = "_dataFieldsLabel";
            this._dataFieldsLabel.Size = new System.Drawing.Size(178, 20);
            this._dataFieldsLabel.Text = "Using 257/500 data fields";
            // 
            // _increaseLicenseSizeLabel
            // 
            this._increaseLicenseSizeLabel.IsLink = true;
            this._increaseLicenseSizeLabel.Name = "_increaseLicenseSizeLabel";
            this._increaseLicenseSizeLabel.Size = new System.Drawing.Size(318, 20);
            this._increaseLicenseSizeLabel.Text = "Click for info about increasing your license size";
            this._increaseLicenseSizeLabel.Visible = false;
            this._increaseLicenseSizeLabel.Click += new System.EventHandler(this.IncreaseLicenseSizeLabel_Click);
            // 
            // _mainTableLayoutPanel
            // 
            this._mainTableLayoutPanel.ColumnCount = 2;
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.Controls.Add(this._closeFlowPanel, 1, 2);
            this._mainTableLayoutPanel.Controls.Add(this._sidebarFlowPanel, 1, 1);
            this._mainTableLayoutPanel.Controls.Add(this._topToolbarFlowPanel, 0, 0);
            this._mainTableLayoutPanel.Controls.Add(this._questionsListView, 0, 1);
            this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
            this._mainTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.RowCount = 3;
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.Size = new System.Drawing.Size(574, 566);
            this._mainTableLayoutPanel.TabIndex = 29;
            // 
            // _closeFlowPanel
            // 
            this._closeFlowPanel.AutoSize = true;
            this._closeFlowPanel.Controls.Add(this._saveButton);
            this._closeFlowPanel.Controls.Add(this._closeButton);
            this._closeFlowPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._closeFlowPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this._closeFlowPanel.Location = new System.Drawing.Point(468, 504);
            this._closeFlowPanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this._closeFlowPanel.Name = "_closeFlowPanel";
            this._closeFlowPanel.Size = new System.Drawing.Size(103, 62);
            this._closeFlowPanel.TabIndex = 30;
            // 
            // _sidebarFlowPanel
            // 
            this._sidebarFlowPanel.AutoSize = true;
            this._sidebarFlowPanel.Controls.Add(this._addQuestionButton);
            this._sidebarFlowPanel.Controls.Add(this._addPageBreakButton);
            this._sidebarFlowPanel.Controls.Add(this._editQuestionButton);
            this._sidebarFlowPanel.Controls.Add(this._deleteQuestionsButton);
            this._sidebarFlowPanel.Controls.Add(this._renameButton);
            this._sidebarFlowPanel.Controls.Add(this._addToLibraryButton);
            this._sidebarFlowPanel.Controls.Add(this.tableLayoutPanel1);
            this._sidebarFlowPanel.Controls.Add(this._skipLogicButton);
            this._sidebarFlowPanel.Controls.Add(this._randomizeButton);
            this._sidebarFlowPanel.Controls.Add(this._loopingButton);
            this._sidebarFlowPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._sidebarFlowPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this._sidebarFlowPanel.Location = new System.Drawing.Point(468, 45);
            this._sidebarFlowPanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this._sidebarFlowPanel.Name = "_sidebarFlowPanel";
            this._sidebarFlowPanel.Size = new System.Drawing.Size(103, 459);
            this._sidebarFlowPanel.TabIndex = 30;
            // 
            // _renameButton
            // 
            this._renameButton.Location = new System.Drawing.Point(3, 127);
            this._renameButton.Name = "_renameButton";
            this._renameButton.Size = new System.Drawing.Size(97, 25);
            this._renameButton.TabIndex = 4;
            this._renameButton.Text = "Re&name...";
            this._renameButton.Click += new System.EventHandler(this.RenameButton_Click);
            // 
            // _addToLibraryButton
            // 
            this._addToLibraryButton.Location = new System.Drawing.Point(3, 158);
            this._addToLibraryButton.Name = "_addToLibraryButton";
            this._addToLibraryButton.Size = new System.Drawing.Size(97, 25);
            this._addToLibraryButton.TabIndex = 5;
            this._addToLibraryButton.Text = "A&dd to Library...";
            this._addToLibraryButton.Click += new System.EventHandler(this.AddToLibraryButton_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this._printButton, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this._cutButton, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._moveQuestionsUpButton, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this._copyButton, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this._moveQuestionsDownButton, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this._pasteButton, 0, 2);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 201);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(78, 117);
            this.tableLayoutPanel1.TabIndex = 15;
            // 
            // _topToolbarFlowPanel
            // 
            this._topToolbarFlowPanel.AutoSize = true;
            this._mainTableLayoutPanel.SetColumnSpan(this._topToolbarFlowPanel, 2);
            this._topToolbarFlowPanel.Controls.Add(this._surveySettingsButton);
            this._topToolbarFlowPanel.Controls.Add(this._listsButton);
            this._topToolbarFlowPanel.Controls.Add(this._questionnaireAccessSettingsButton);
            this._topToolbarFlowPanel.Controls.Add(this._libraryButton);
            this._topToolbarFlowPanel.Controls.Add(this._verifyButton);
            this._topToolbarFlowPanel.Controls.Add(this._findAndReplaceButton);
            this._topToolbarFlowPanel.Controls.Add(this._spellCheckerButton);
            this._topToolbarFlowPanel.Controls.Add(this._previewButton);
            this._topToolbarFlowPanel.Controls.Add(this._testButton);
            this._topToolbarFlowPanel.Controls.Add(this._helpButton);
            this._topToolbarFlowPanel.Controls.Add(this._orderSampleButton);
            this._topToolbarFlowPanel.Controls.Add(this._aiPromptButton);
            this._topToolbarFlowPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._topToolbarFlowPanel.Location = new System.Drawing.Point(3, 3);
            this._topToolbarFlowPanel.Name = "_topToolbarFlowPanel";
            this._topToolbarFlowPanel.Size = new System.Drawing.Size(568, 39);
            this._topToolbarFlowPanel.TabIndex = 30;
            // 
            // _findContextMenuStrip
            // 
            this._findContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._findReplaceToolStripMenuItem,
            this._findQuestionToolStripMenuItem});
            this._findContextMenuStrip.Name = "_findContextMenuStrip";
            this._findContextMenuStrip.Size = new System.Drawing.Size(189, 52);
            // 
            // _findReplaceToolStripMenuItem
            // 
            this._findReplaceToolStripMenuItem.Name = "_findReplaceToolStripMenuItem";
            this._findReplaceToolStripMenuItem.Size = new System.Drawing.Size(188, 24);
            this._findReplaceToolStripMenuItem.Text = "Find && Replace...";
            this._findReplaceToolStripMenuItem.Click += new System.EventHandler(this.FindReplaceToolStripMenuItem_Click);
            // 
            // _findQuestionToolStripMenuItem
            // 
            this._findQuestionToolStripMenuItem.Name = "_findQuestionToolStripMenuItem";
            this._findQuestionToolStripMenuItem.Size = new System.Drawing.Size(188, 24);
            this._findQuestionToolStripMenuItem.Text = "Find Question...";
            this._findQuestionToolStripMenuItem.Click += new System.EventHandler(this.FindQuestionToolStripMenuItem_Click);
            // 
            // _aiPromptButton
            // 
            this._aiPromptButton.Location = new System.Drawing.Point(432, 3);
            this._aiPromptButton.Name = "_aiPromptButton";
            this._aiPromptButton.Size = new System.Drawing.Size(33, 33);
            this._aiPromptButton.TabIndex = 12;
            this._aiPromptButton.Text = "AI";
            this._aiPromptButton.UseVisualStyleBackColor = true;
            this._aiPromptButton.Click += new System.EventHandler(this.AiPromptButton_Click);
            // 
            // WriteQuestionnaireForm
            // 
            this.AcceptButton = this._closeButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(584, 602);
            this.ControlBox = false;
            this.Controls.Add(this._mainTableLayoutPanel);
            this.Controls.Add(this._statusStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(600, 620);
            this.Name = "WriteQuestionnaireForm";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Write Questionnaire";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WriteQuestionnaireForm_FormClosed);
            this.Load += new System.EventHandler(this.WriteQuestionnaireForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.WriteQuestionnaireForm_HelpRequested);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WriteQuestionnaireForm_KeyDown);
            this._testContextMenuStrip.ResumeLayout(false);
            this._previewContextMenuStrip.ResumeLayout(false);
            this._randomizeContextMenuStrip.ResumeLayout(false);
            this._questionContextMenuStrip.ResumeLayout(false);
            this._statusStrip.ResumeLayout(false);
            this._statusStrip.PerformLayout();
            this._mainTableLayoutPanel.ResumeLayout(false);
            this._mainTableLayoutPanel.PerformLayout();
            this._closeFlowPanel.ResumeLayout(false);
            this._sidebarFlowPanel.ResumeLayout(false);
            this._sidebarFlowPanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this._topToolbarFlowPanel.ResumeLayout(false);
            this._findContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolTip _toolTip;
        private System.Windows.Forms.ToolStripMenuItem _previewQuestionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _previewPageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _previewFromToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _previewAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _randomizeQuestionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _randomizePagesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _randomizeBlocksToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _testSurveyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _testSurveyWithOptionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _testAdminModuleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _testDownloadDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _testResetDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _renameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _previewToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator _addQuestionToolStripSeparator;
        private System.Windows.Forms.ToolStripMenuItem _addQuestionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _addPageBreakToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _editQuestionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _deleteQuestionToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator _clipboardToolStripSeparator;
        private System.Windows.Forms.ToolStripMenuItem _cutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _pasteToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator _moveQuestionToolStripSeparator;
        private System.Windows.Forms.ToolStripMenuItem _moveUpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _moveDownToolStripMenuItem;
        private System.Windows.Forms.Button _surveySettingsButton;
        private System.Windows.Forms.Button _questionnaireAccessSettingsButton;
        private System.Windows.Forms.Button _testButton;
        private System.Windows.Forms.Button _verifyButton;
        private System.Windows.Forms.Button _helpButton;
        private System.Windows.Forms.Button _listsButton;
        private System.Windows.Forms.Button _printButton;
        private System.Windows.Forms.Button _previewButton;
        private System.Windows.Forms.Button _addPageBreakButton;
        private System.Windows.Forms.Button _skipLogicButton;
        private System.Windows.Forms.Button _cutButton;
        private System.Windows.Forms.Button _copyButton;
        private System.Windows.Forms.Button _pasteButton;
        private System.Windows.Forms.ColumnHeader _questionsListViewNameColumnHeader;
        private System.Windows.Forms.ColumnHeader _questionsListViewTypeColumnHeader;
        private System.Windows.Forms.ListView _questionsListView;
        private System.Windows.Forms.Button _moveQuestionsDownButton;
        private System.Windows.Forms.Button _moveQuestionsUpButton;
        private System.Windows.Forms.Button _randomizeButton;
        private System.Windows.Forms.Button _closeButton;
        private System.Windows.Forms.Button _saveButton;
        private System.Windows.Forms.Button _deleteQuestionsButton;
        private System.Windows.Forms.Button _editQuestionButton;
        private System.Windows.Forms.Button _addQuestionButton;
        private System.Windows.Forms.ContextMenuStrip _testContextMenuStrip;
        private System.Windows.Forms.ContextMenuStrip _previewContextMenuStrip;
        private System.Windows.Forms.ContextMenuStrip _randomizeContextMenuStrip;
        private System.Windows.Forms.ContextMenuStrip _questionContextMenuStrip;
        private System.Windows.Forms.Button _loopingButton;
        private System.Windows.Forms.ToolStripMenuItem _testGenerateDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _addToLibraryToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator _libraryToolStripSeparator;
        private System.Windows.Forms.Button _libraryButton;
        private System.Windows.Forms.StatusStrip _statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel _dataFieldsLabel;
        private System.Windows.Forms.ToolStripStatusLabel _increaseLicenseSizeLabel;
        private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;
        private System.Windows.Forms.FlowLayoutPanel _closeFlowPanel;
        private System.Windows.Forms.FlowLayoutPanel _sidebarFlowPanel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel _topToolbarFlowPanel;
        private System.Windows.Forms.Button _spellCheckerButton;
        private System.Windows.Forms.Button _findAndReplaceButton;
        private System.Windows.Forms.Button _renameButton;
        private System.Windows.Forms.Button _addToLibraryButton;
        private System.Windows.Forms.ContextMenuStrip _findContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem _findReplaceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _findQuestionToolStripMenuItem;
        private System.Windows.Forms.Button _orderSampleButton;
        private System.Windows.Forms.Button _aiPromptButton;
    }
}
