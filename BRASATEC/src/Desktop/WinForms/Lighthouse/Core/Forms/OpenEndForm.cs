/*
 * Edits one open-end question in a modal dialog with three tabs: question text, response settings
 * and skip logic. The caller must call Initialize with the services and the question before the
 * form loads. The Load handler then copies Question into the controls. OK, Preview and the skip
 * editor's verify callback all run Verify and then Save, which writes the controls back into
 * Question. Preview clones the current study, adds a clone of Question to it and hands the result
 * to the preview manager. The help topic shown on F1 follows the selected tab.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;


namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// Passes itself as the previewable form to each text editor in the Load handler.
    /// </summary>
    public class OpenEndForm : Form, IPreviewableForm
    {
        // Open-end tabs
        private const int m_lQuestionTextTab = 0;
        /// <summary>
        /// These indices match the order in which InitializeComponent adds the tab pages to
        /// tabSettings. Reordering the pages there would break both the help ids and the tab
        /// switching done in Verify.
        /// </summary>
        private const int m_lSettingsTab = 1;
        private const int m_lSkipLogicTab = 2;

        // Open-end tab help ids
        private const string m_strQuestionTextTabHelpId = "HID_WEB_COMPOPEN";
        /// <summary>
        /// Both tabs share the same help topic.
        /// </summary>
        private const string m_strSettingsTabHelpId = "HID_WEB_COMPOPEN";

        /// <summary>
        /// These services are all null until Initialize runs. Load, the buttons and Verify use them
        /// without null checks.
        /// </summary>
        private IPreviewManager _previewManager;
        private IDialogService _dialogService;
        private WritePerlSymbolTable _symbolTable;
        private ICalvaVelConfiguration _configuration;
        private IEventManager _eventManager;
        private DataManager _dataManager;

        /// <summary>
        /// Owns the tooltip, and Dispose releases it together with the form.
        /// </summary>
        private IContainer components;
        private ToolTip ToolTipMain;
        private Button cmdAdvanced;
        private Button cmdRename;
        private Button cmdOK;
        private Button cmdCancel;
        private Button cmdPreview;
        /// <summary>
        /// The pages are Tab1 for question text, Tab2 for settings and Tab3 for skip logic, in that
        /// index order.
        /// </summary>
        private TabPage _tabSettings_Tab1;
        private TabPage _tabSettings_Tab2;
        private TabPage _tabSettings_Tab3;
        private TabControl tabSettings;
        private FormattedTextEditor ctlFooter;
        private FormattedTextEditor ctlQuestion;
        private FormattedTextEditor ctlHeader2;
        private FormattedTextEditor ctlHeader1;
        private GroupBox fraFormat;
        /// <summary>
        /// The question width, text box width and text box height are stored as strings on
        /// Question. The minimum and maximum character counts are stored as numbers read through
        /// TextAsLong.
        /// </summary>
        private NumericTextBox ctlQuestWidth;
        private Label lblQuestWidth;
        private GroupBox fraEntrySettings;
        private CheckBox chkMultiLine;
        private CheckBox chkRequired;
        private NumericTextBox ctlMaxChars;
        private NumericTextBox ctlMinChars;
        private Label lblMaxChars;
        private Label lblMinChars;
        private SkipEditorView ctrlSkipLogic;
        private NumericTextBox ctlWidth;
        private NumericTextBox ctlHeight;
        private Label lblHeight;
        private Label lblWidth;

        /// <summary>
        /// Builds the controls only. Question stays null until Initialize is called.
        /// </summary>
        public OpenEndForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be called before the form loads. The Load handler and every button read Question
        /// and the injected services.
        /// </summary>
        public void Initialize(IPreviewManager previewManager, IDialogService dialogService,
            WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, DataManager dataManager, IEventManager eventManager, IList<string> questionNames, IList<EQuestionType.Enum> questionTypes, OpenEndQuestion openEndQuestion)
        {
            _previewManager = previewManager;
            _dialogService = dialogService;
            _symbolTable = symbolTable;
            _dataManager = dataManager;
            _configuration = configuration;
            _eventManager = eventManager;
            // Question must be set before the skip editor is initialized, because that call reads
            // its Name and Skips.
            Question = openEndQuestion;
            // Initialize here because these values should only ever be loaded once (otherwise there would be a never-ending hang)
            ctrlSkipLogic.Initialize(Question.Name, _dataManager.LighthouseProject, Question.Skips, QueryVerify);
        }

        /// <summary>
        /// Save writes into this object, and the text editor callbacks set up in Load write into it
        /// as soon as text is edited. The caller reads it after the dialog closes.
        /// </summary>
        public OpenEndQuestion Question { get; private set; }
        /// <summary>
        /// The Load handler and tab changes set this value, and the help handler reads it.
        /// </summary>
        public string HelpContextId { get; set; }


        private void chkMultiLine_CheckStateChanged(System.Object sender, System.EventArgs e)
        {
            // The height only applies to a multi-line text box.
            ctlHeight.Enabled = chkMultiLine.Checked;
            lblHeight.Enabled = chkMultiLine.Checked;
        }

        private void chkRequired_CheckStateChanged(System.Object sender, System.EventArgs e)
        {
            // A minimum length only makes sense when a response is required.
            ctlMinChars.Enabled = chkRequired.Checked;
            lblMinChars.Enabled = chkRequired.Checked;
        }
        // Advanced click
        private void cmdAdvanced_Click(System.Object sender, System.EventArgs e)
        {
            // A new advanced dialog is built on each click and seeded with the question's current
            // advanced values.
            var frmAdvanced = new AdvancedQuestionnaireSettingsForm();
            frmAdvanced.Initialize(_dataManager.LighthouseProject, true, true, true, Question.ErrorString, Question.HtmlHead, Question.CallJavaScript, Question.JavaScriptCallOrder, Question.JavaScript);
            // Values are copied back only when the advanced dialog returns true. Any other result
            // leaves Question unchanged.
            if (_dialogService.Show(frmAdvanced, true) == true) { 
                Question.ErrorString = frmAdvanced.ErrorText;
                Question.HtmlHead = frmAdvanced.HtmlHead;
                Question.CallJavaScript = frmAdvanced.CallJavaScript;
                Question.JavaScriptCallOrder = frmAdvanced.JavaScriptCallOrder;
                Question.JavaScript = frmAdvanced.JavaScript;
            }
        }

        /// <summary>
        /// Cancel does not roll Question back. Text edits already reached it through the editor
        /// callbacks, and an earlier Preview or skip-editor verify has already run Save.
        /// </summary>
        private void cmdCancel_Click(System.Object sender, System.EventArgs e)
        {
            // The designer also sets DialogResult on this button, so this assignment repeats that.
            DialogResult = DialogResult.Cancel;
        }

        private void cmdOK_Click(System.Object sender, System.EventArgs e)
        {
            // When verification fails, Verify has already switched tabs and moved focus, so the
            // dialog stays open for correction.
            if (!Verify())
                return;
            Save();
            // Setting DialogResult on a modally shown form closes it.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Uses the same Verify-then-Save order as OK, so the preview shows exactly what OK would
        /// store.
        /// </summary>
        private void cmdPreview_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (!Verify())
                    return;
                // Preview writes the form values into Question before showing it. A later Cancel
                // does not undo those values.
                Save();
                ShowPreview();
            }
            catch (Exception ex)
            {
                // Any exception from verifying, saving or building the preview ends up here and is
                // shown instead of propagating.
                _dialogService.Present("The following preview error occurred:\n\n" + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error, null);
            }
        }

        // Rename
        private async void cmdRename_Click(System.Object sender, System.EventArgs e)
        {
            // After the rename, the title and the skip editor are refreshed from Question.Name,
            // which now holds the new name.
            await StudyHelpers.RenameQuestionAsync(Question, GlobalVariablesSingleton.Study, _symbolTable, _eventManager, _dialogService);
            // The handler is async void so it can await the rename. The code after the await
            // resumes on the UI thread through the Windows Forms synchronization context, which is
            // why it may set Text.
            this.Text = "Open-end Question - " + Question.Name;
            ctrlSkipLogic.RenameQuestion(Question.Name);
        }
        /// <summary>
        /// Runs after Initialize, so Question and the services are available here.
        /// </summary>
        private void OPENENDForm_Load(System.Object sender, System.EventArgs e)
        {
            // Set the text
            this.Text = "Open-end Question - " + Question.Name;

            #region Perform Question Text initialization

            // Question text is the tab shown first, so its help id is the default.
            HelpContextId = m_strQuestionTextTabHelpId;

            // Each editor writes edits straight into the question's text object through this
            // callback.
            ctlHeader1.Initialize(Question.Header1Text, _dialogService, this, newValue => Question.Header1Text.Text = newValue);
            ctlHeader2.Initialize(Question.Header2Text, _dialogService, this, newValue => Question.Header2Text.Text = newValue);
            ctlQuestion.Initialize(Question.QuestionText, _dialogService, this, newValue => Question.QuestionText.Text = newValue);
            ctlFooter.Initialize(Question.FooterText, _dialogService, this, newValue => Question.FooterText.Text = newValue);

            #endregion

            #region Perform Settings initialization

            // Load the question width
            ctlQuestWidth.AllowEmpty = true;
            // Question width, height and width may be left blank and are kept as text. Min and max
            // chars may not be blank because Save parses them as numbers.
            ctlQuestWidth.Text = Question.QuestWidth;
            // Load the required value
            chkRequired.Checked = Question.Required;
            // Setting Checked to the value it already has raises no CheckStateChanged. The handler
            // is called directly so the min-chars enabled state always matches the loaded value.
            chkRequired_CheckStateChanged(chkRequired, new EventArgs());
            // Load the minimum number of characters
            ctlMinChars.AllowEmpty = false;
            // Min and max are numbers on Question and become text for the numeric boxes. For
            // example, a MaxChars of 500 shows as "500".
            ctlMinChars.Text = Question.MinChars.ToString();
            // Load the maximum number of charactesr
            ctlMaxChars.AllowEmpty = false;
            ctlMaxChars.Text = Question.MaxChars.ToString();
            // Load the multiline value
            chkMultiLine.Checked = Question.MultiLine;
            // Same reason as above: the height field's enabled state must follow the loaded
            // multiline value even when Checked does not change.
            chkMultiLine_CheckStateChanged(chkMultiLine, new EventArgs());
            // Load the height
            ctlHeight.AllowEmpty = true;
            // Height and width are copied as stored, so a blank value shows as an empty box, which
            // AllowEmpty permits.
            ctlHeight.Text = Question.Height;
            // Load the width
            ctlWidth.AllowEmpty = true;
            ctlWidth.Text = Question.Width;

            #endregion

            #region Perform Skip Logic initialization

            // Sets the help id for whichever tab is selected on open, since SelectedIndexChanged
            // has not fired yet.
            tabSettings_SelectedIndexChanged(tabSettings, new EventArgs());

            #endregion
        }

        /// <summary>
        /// An index outside 0 to 2, such as -1 when no tab is selected, matches no case and leaves
        /// HelpContextId unchanged.
        /// </summary>
        private void tabSettings_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            switch (tabSettings.SelectedIndex)
            {
                case m_lQuestionTextTab:
                    HelpContextId = m_strQuestionTextTabHelpId;
                    break;
                case m_lSettingsTab:
                    HelpContextId = m_strSettingsTabHelpId;
                    break;
                case m_lSkipLogicTab:
                    // The skip logic tab is the only tab with its own help topic.
                    HelpContextId = "HID_WEB_SKIPS";
                    break;
            }
        }

        /// <summary>
        /// Shows the topic for the tab recorded in HelpContextId, not for the control that has
        /// focus.
        /// </summary>
        private void OPENENDForm_HelpRequested(System.Object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);
            // Marking the event handled stops the default Windows Forms help processing after the
            // topic is shown.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Passed to the skip editor as its verify callback. It validates and saves into Question
        /// synchronously, then returns a completed task.
        /// </summary>
        private Task<bool> QueryVerify()
        {
            if (!Verify())
                return Task.FromResult(false);
            Save();
            return Task.FromResult(true);
        }

        // Save the form
        public void Save()
        {
            #region Perform Question Text save

            // These assignments replace the question's text objects with the editors' current
            // ones.
            Question.Header1Text = ctlHeader1.FormattedText;
            Question.Header2Text = ctlHeader2.FormattedText;
            Question.QuestionText = ctlQuestion.FormattedText;
            Question.FooterText = ctlFooter.FormattedText;
            // Save the question width
            Question.QuestWidth = ctlQuestWidth.Text;

            #endregion

            #region Perform Settings save

            // Save the required value
            Question.Required = chkRequired.Checked;
            // Save the maximum number of characters
            Question.MaxChars = ctlMaxChars.TextAsLong;
            // Save the minimum number of characters
            Question.MinChars = ctlMinChars.TextAsLong;
            // Save the multiline value
            Question.MultiLine = chkMultiLine.Checked;
            // Save the height
            Question.Height = ctlHeight.Text;
            // Save the width
            Question.Width = ctlWidth.Text;

            #endregion
        }

        // Show preview of the form
        public void ShowPreview()
        {
            // Only the cloning step is guarded here. Exceptions from adding the question or from
            // PreviewStudy propagate to cmdPreview_Click, which shows them. The question is cloned
            // before it is added, so the preview study does not hold the object this form edits.
            Study lStudy;
            try
            {
                // Blocks on the async clone so the preview runs on a copy of the study.
                // Cancellation or IgnoredException quietly abandons the preview.
                lStudy = GlobalVariablesSingleton.Study.GetPreviewCloneAsync(false).GetAwaiter().GetResult();
            }
            catch (OperationCanceledException)
            {
                return;
            }
            catch (IgnoredException)
            {
                return;
            }
            // We need to add our question to the study for preview
            lStudy.QuestionManager.Add((IQuestion)Question.Clone());
            // We need to preview the study, this is a little overkill, but there is unfortunately no other way
            _previewManager.PreviewStudy(lStudy, _dataManager, PreviewType.Question, _symbolTable, _configuration, 0, "");
        }

        // Verify the form
        public bool Verify()
        {
            // Verify the maximum number of characters
            if (!ctlMaxChars.VerifyBetween(_dialogService, lblMaxChars.Text, 1, 10000))
            {
                // The maximum is checked first because the minimum check below uses it as its
                // upper bound. Each failure switches to the tab that holds the bad field so the
                // focus call can reach it.
                tabSettings.SelectedIndex = m_lSettingsTab;
                // For example, a blank box or "0" fails the range of 1 to 10000, which selects the
                // Settings tab and focuses this box.
                ctlMaxChars.Focus();
                return false;
            }
            // Verify the minimum number of characters
            if (chkRequired.Checked)
            {
                // The minimum is only checked when a response is required. Its upper bound is the
                // current maximum, so with a maximum of 500 any minimum from 1 to 500 passes. When
                // not required, the minimum is disabled and skipped here, but Save still stores
                // whatever it holds.
                if (!ctlMinChars.VerifyBetween(_dialogService, lblMinChars.Text, 1, ctlMaxChars.TextAsDouble))
                {
                    // The maximum has already passed its check at this point, so TextAsDouble
                    // gives a usable upper bound. For example, with a maximum of 20 and a minimum
                    // of 25 the check fails, and focus moves to the minimum box.
                    tabSettings.SelectedIndex = m_lSettingsTab;
                    ctlMinChars.Focus();
                    return false;
                }
            }
            // Verify the height
            if (chkMultiLine.Checked)
            {
                // Height is only required (at least 1) for multi-line boxes. Width is never
                // validated.
                if (!ctlHeight.VerifyGreaterThanOrEqual(_dialogService, lblHeight.Text, 1))
                {
                    // For example, with Multiple Lines checked and a height of "0", the check
                    // fails. With Multiple Lines unchecked, any height, including blank, is
                    // accepted and saved as is.
                    tabSettings.SelectedIndex = m_lSettingsTab;
                    ctlHeight.Focus();
                    return false;
                }
            }

            // Verify the skip logic
            if (!ctrlSkipLogic.Verify())
            {
                // A skip-logic failure only switches to that tab. The skip editor is expected to
                // report its own error.
                tabSettings.SelectedIndex = m_lSkipLogicTab;
                // Skip logic is checked last, so it is reached only after every settings field has
                // passed.
                return false;
            }

            // The first failing check wins, so the user sees at most one message for each Verify
            // call.
            return true;
        }

        /// <summary>
        /// Releases the component container, which holds the tooltip, and then lets the base form
        /// dispose its child controls.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            if (Disposing && components != null)
                components.Dispose();
            base.Dispose(Disposing);
        }

        /// <summary>
        /// Creates and lays out every control and wires all event handlers: the button clicks, both
        /// CheckStateChanged handlers, the tab SelectedIndexChanged handler, and the form's Load
        /// and HelpRequested handlers. ControlBox is off, so the dialog is closed through OK or
        /// Cancel, and Cancel also carries a designer DialogResult. The numeric boxes start at "0"
        /// with a MaxLength of 4, and the Load handler overwrites those defaults from Question.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ToolTipMain = new ToolTip(components);
            cmdAdvanced = new Button();
            cmdRename = new Button();
            cmdOK = new Button();
            cmdCancel = new Button();
            cmdPreview = new Button();
            tabSettings = new TabControl();
            _tabSettings_Tab1 = new TabPage();
            ctlFooter = new FormattedTextEditor();
            ctlQuestion = new FormattedTextEditor();
            ctlHeader2 = new FormattedTextEditor();
            ctlHeader1 = new FormattedTextEditor();
            _tabSettings_Tab2 = new TabPage();
            fraFormat = new GroupBox();
            ctlWidth = new NumericTextBox();
            ctlHeight = new NumericTextBox();
            lblHeight = new Label();
            lblWidth = new Label();
            ctlQuestWidth = new NumericTextBox();
            lblQuestWidth = new Label();
            fraEntrySettings = new GroupBox();
            chkMultiLine = new CheckBox();
            chkRequired = new CheckBox();
            ctlMaxChars = new NumericTextBox();
            ctlMinChars = new NumericTextBox();
            lblMaxChars = new Label();
            lblMinChars = new Label();
            _tabSettings_Tab3 = new TabPage();
            ctrlSkipLogic = new SkipEditorView();
            tabSettings.SuspendLayout();
            _tabSettings_Tab1.SuspendLayout();
            _tabSettings_Tab2.SuspendLayout();
            fraFormat.SuspendLayout();
            fraEntrySettings.SuspendLayout();
            _tabSettings_Tab3.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdAdvanced
            // 
            cmdAdvanced.BackColor = SystemColors.Control;
            cmdAdvanced.Cursor = Cursors.Default;
            cmdAdvanced.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cmdAdvanced.ForeColor = SystemColors.ControlText;
            cmdAdvanced.Location = new Point(112, 544);
            cmdAdvanced.Name = "cmdAdvanced";
            cmdAdvanced.RightToLeft = RightToLeft.No;
            cmdAdvanced.Size = new Size(89, 25);
            cmdAdvanced.TabIndex = 2;
            cmdAdvanced.Text = "&Advanced...";
            cmdAdvanced.UseVisualStyleBackColor = true;
            cmdAdvanced.Click += cmdAdvanced_Click;
            // 
            // cmdRename
            // 
            cmdRename.BackColor = SystemColors.Control;
            cmdRename.Cursor = Cursors.Default;
            cmdRename.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cmdRename.ForeColor = SystemColors.ControlText;
            cmdRename.Location = new Point(8, 544);
            cmdRename.Name = "cmdRename";
            cmdRename.RightToLeft = RightToLeft.No;
            cmdRename.Size = new Size(89, 25);
            cmdRename.TabIndex = 1;
            cmdRename.Text = "&Rename";
            cmdRename.UseVisualStyleBackColor = true;
            cmdRename.Click += cmdRename_Click;
            // 
            // cmdOK
            // 
            cmdOK.BackColor = SystemColors.Control;
            cmdOK.Cursor = Cursors.Default;
            cmdOK.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cmdOK.ForeColor = SystemColors.ControlText;
            cmdOK.Location = new Point(592, 544);
            cmdOK.Name = "cmdOK";
            cmdOK.RightToLeft = RightToLeft.No;
            cmdOK.Size = new Size(89, 25);
            cmdOK.TabIndex = 4;
            cmdOK.Text = "&OK";
            cmdOK.UseVisualStyleBackColor = true;
            cmdOK.Click += cmdOK_Click;
            // 
            // cmdCancel
            // 
            cmdCancel.BackColor = SystemColors.Control;
            cmdCancel.Cursor = Cursors.Default;
            cmdCancel.DialogResult = DialogResult.Cancel;
            cmdCancel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cmdCancel.ForeColor = SystemColors.ControlText;
            cmdCancel.Location = new Point(696, 544);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.RightToLeft = RightToLeft.No;
            cmdCancel.Size = new Size(89, 25);
            cmdCancel.TabIndex = 5;
            cmdCancel.Text = "&Cancel";
            cmdCancel.UseVisualStyleBackColor = true;
            cmdCancel.Click += cmdCancel_Click;
            // 
            // cmdPreview
            // 
            cmdPreview.BackColor = SystemColors.Control;
            cmdPreview.Cursor = Cursors.Default;
            cmdPreview.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cmdPreview.ForeColor = SystemColors.ControlText;
            cmdPreview.Location = new Point(488, 544);
            cmdPreview.Name = "cmdPreview";
            cmdPreview.RightToLeft = RightToLeft.No;
            cmdPreview.Size = new Size(89, 25);
            cmdPreview.TabIndex = 3;
            cmdPreview.Text = "&Preview";
            cmdPreview.UseVisualStyleBackColor = true;
            cmdPreview.Click += cmdPreview_Click;
            // 
            // tabSettings
            // 
            tabSettings.Controls.Add(_tabSettings_Tab1);
            tabSettings.Controls.Add(_tabSettings_Tab2);
            tabSettings.Controls.Add(_tabSettings_Tab3);
            tabSettings.Location = new Point(8, 8);
            tabSettings.Name = "tabSettings";
            tabSettings.SelectedIndex = 0;
            tabSettings.Size = new Size(777, 529);
            tabSettings.TabIndex = 0;
            tabSettings.SelectedIndexChanged += tabSettings_SelectedIndexChanged;
            // 
            // _tabSettings_Tab1
            // 
            _tabSettings_Tab1.Controls.Add(ctlFooter);
            _tabSettings_Tab1.Controls.Add(ctlQuestion);
            _tabSettings_Tab1.Controls.Add(ctlHeader2);
            _tabSettings_Tab1.Controls.Add(ctlHeader1);
            _tabSettings_Tab1.Location = new Point(4, 22);
            _tabSettings_Tab1.Name = "_tabSettings_Tab1";
            _tabSettings_Tab1.Size = new Size(769, 503);
            _tabSettings_Tab1.TabIndex = 0;
            _tabSettings_Tab1.Text = "Question Text";
            // 
            // ctlFooter
            // 
            ctlFooter.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ctlFooter.Label = "Footer";
            ctlFooter.Location = new Point(3, 377);
            ctlFooter.Name = "ctlFooter";
            ctlFooter.PreviewableForm = null;
            ctlFooter.SaveValFunc = null;
            ctlFooter.Size = new Size(760, 105);
            ctlFooter.TabIndex = 3;
            // 
            // ctlQuestion
            // 
            ctlQuestion.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ctlQuestion.Label = "Question";
            ctlQuestion.Location = new Point(3, 257);
            ctlQuestion.Name = "ctlQuestion";
            ctlQuestion.PreviewableForm = null;
            ctlQuestion.SaveValFunc = null;
            ctlQuestion.Size = new Size(760, 105);
            ctlQuestion.TabIndex = 2;
            // 
            // ctlHeader2
            // 
            ctlHeader2.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ctlHeader2.Label = "Header 2";
            ctlHeader2.Location = new Point(3, 137);
            ctlHeader2.Name = "ctlHeader2";
            ctlHeader2.PreviewableForm = null;
            ctlHeader2.SaveValFunc = null;
            ctlHeader2.Size = new Size(760, 105);
            ctlHeader2.TabIndex = 1;
            // 
            // ctlHeader1
            // 
            ctlHeader1.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ctlHeader1.Label = "Header 1";
            ctlHeader1.Location = new Point(3, 17);
            ctlHeader1.Name = "ctlHeader1";
            ctlHeader1.PreviewableForm = null;
            ctlHeader1.SaveValFunc = null;
            ctlHeader1.Size = new Size(760, 105);
            ctlHeader1.TabIndex = 0;
            // 
            // _tabSettings_Tab2
            // 
            _tabSettings_Tab2.Controls.Add(fraFormat);
            _tabSettings_Tab2.Controls.Add(fraEntrySettings);
            _tabSettings_Tab2.Location = new Point(4, 22);
            _tabSettings_Tab2.Name = "_tabSettings_Tab2";
            _tabSettings_Tab2.Size = new Size(769, 503);
            _tabSettings_Tab2.TabIndex = 1;
            _tabSettings_Tab2.Text = "Settings";
            // 
            // fraFormat
            // 
            fraFormat.Controls.Add(ctlWidth);
            fraFormat.Controls.Add(ctlHeight);
            fraFormat.Controls.Add(lblHeight);
            fraFormat.Controls.Add(lblWidth);
            fraFormat.Controls.Add(ctlQuestWidth);
            fraFormat.Controls.Add(lblQuestWidth);
            fraFormat.Location = new Point(4, 153);
            fraFormat.Name = "fraFormat";
            fraFormat.Size = new Size(289, 124);
            fraFormat.TabIndex = 0;
            fraFormat.TabStop = false;
            fraFormat.Text = "Format";
            // 
            // ctlWidth
            // 
            ctlWidth.Location = new Point(200, 49);
            ctlWidth.MaxLength = 4;
            ctlWidth.Name = "ctlWidth";
            ctlWidth.Size = new Size(41, 20);
            ctlWidth.TabIndex = 11;
            ctlWidth.Text = "0";
            // 
            // ctlHeight
            // 
            ctlHeight.Location = new Point(200, 73);
            ctlHeight.MaxLength = 4;
            ctlHeight.Name = "ctlHeight";
            ctlHeight.Size = new Size(41, 20);
            ctlHeight.TabIndex = 13;
            ctlHeight.Text = "0";
            // 
            // lblHeight
            // 
            lblHeight.BackColor = SystemColors.Control;
            lblHeight.Cursor = Cursors.Default;
            lblHeight.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblHeight.ForeColor = SystemColors.ControlText;
            lblHeight.Location = new Point(77, 74);
            lblHeight.Name = "lblHeight";
            lblHeight.RightToLeft = RightToLeft.No;
            lblHeight.Size = new Size(118, 17);
            lblHeight.TabIndex = 12;
            lblHeight.Text = "Text Box Height (pixels)";
            lblHeight.TextAlign = ContentAlignment.TopRight;
            // 
            // lblWidth
            // 
            lblWidth.BackColor = SystemColors.Control;
            lblWidth.Cursor = Cursors.Default;
            lblWidth.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblWidth.ForeColor = SystemColors.ControlText;
            lblWidth.Location = new Point(74, 49);
            lblWidth.Name = "lblWidth";
            lblWidth.RightToLeft = RightToLeft.No;
            lblWidth.Size = new Size(121, 17);
            lblWidth.TabIndex = 10;
            lblWidth.Text = "Text Box Width (pixels)";
            lblWidth.TextAlign = ContentAlignment.TopRight;
            // 
            // ctlQuestWidth
            // 
            ctlQuestWidth.Location = new Point(200, 24);
            ctlQuestWidth.MaxLength = 4;
            ctlQuestWidth.Name = "ctlQuestWidth";
            ctlQuestWidth.Size = new Size(41, 20);
            ctlQuestWidth.TabIndex = 1;
            ctlQuestWidth.Text = "0";
            // 
            // lblQuestWidth
            // 
            lblQuestWidth.BackColor = SystemColors.Control;
            lblQuestWidth.Cursor = Cursors.Default;
            lblQuestWidth.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblQuestWidth.ForeColor = SystemColors.ControlText;
            lblQuestWidth.Location = new Point(70, 26);
            lblQuestWidth.Name = "lblQuestWidth";
            lblQuestWidth.RightToLeft = RightToLeft.No;
            lblQuestWidth.Size = new Size(125, 17);
            lblQuestWidth.TabIndex = 0;
            lblQuestWidth.Text = "Question Width (pixels)";
            lblQuestWidth.TextAlign = ContentAlignment.TopRight;
            // 
            // fraEntrySettings
            // 
            fraEntrySettings.Controls.Add(chkMultiLine);
            fraEntrySettings.Controls.Add(chkRequired);
            fraEntrySettings.Controls.Add(ctlMaxChars);
            fraEntrySettings.Controls.Add(ctlMinChars);
            fraEntrySettings.Controls.Add(lblMaxChars);
            fraEntrySettings.Controls.Add(lblMinChars);
            fraEntrySettings.Location = new Point(4, 12);
            fraEntrySettings.Name = "fraEntrySettings";
            fraEntrySettings.Size = new Size(289, 132);
            fraEntrySettings.TabIndex = 1;
            fraEntrySettings.TabStop = false;
            fraEntrySettings.Text = "Responses";
            // 
            // chkMultiLine
            // 
            chkMultiLine.BackColor = SystemColors.Control;
            chkMultiLine.Cursor = Cursors.Default;
            chkMultiLine.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            chkMultiLine.ForeColor = SystemColors.ControlText;
            chkMultiLine.Location = new Point(96, 48);
            chkMultiLine.Name = "chkMultiLine";
            chkMultiLine.RightToLeft = RightToLeft.No;
            chkMultiLine.Size = new Size(136, 17);
            chkMultiLine.TabIndex = 1;
            chkMultiLine.Text = "Multiple Lines";
            chkMultiLine.UseVisualStyleBackColor = true;
            chkMultiLine.CheckStateChanged += chkMultiLine_CheckStateChanged;
            // 
            // chkRequired
            // 
            chkRequired.BackColor = SystemColors.Control;
            chkRequired.Cursor = Cursors.Default;
            chkRequired.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            chkRequired.ForeColor = SystemColors.ControlText;
            chkRequired.Location = new Point(96, 24);
            chkRequired.Name = "chkRequired";
            chkRequired.RightToLeft = RightToLeft.No;
            chkRequired.Size = new Size(136, 17);
            chkRequired.TabIndex = 0;
            chkRequired.Text = "Require Response";
            chkRequired.UseVisualStyleBackColor = true;
            chkRequired.CheckStateChanged += chkRequired_CheckStateChanged;
            // 
            // ctlMaxChars
            // 
            ctlMaxChars.Location = new Point(200, 72);
            ctlMaxChars.MaxLength = 4;
            ctlMaxChars.Name = "ctlMaxChars";
            ctlMaxChars.Size = new Size(41, 20);
            ctlMaxChars.TabIndex = 3;
            ctlMaxChars.Text = "0";
            // 
            // ctlMinChars
            // 
            ctlMinChars.Location = new Point(200, 96);
            ctlMinChars.MaxLength = 4;
            ctlMinChars.Name = "ctlMinChars";
            ctlMinChars.Size = new Size(41, 20);
            ctlMinChars.TabIndex = 5;
            ctlMinChars.Text = "0";
            // 
            // lblMaxChars
            // 
            lblMaxChars.BackColor = SystemColors.Control;
            lblMaxChars.Cursor = Cursors.Default;
            lblMaxChars.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblMaxChars.ForeColor = SystemColors.ControlText;
            lblMaxChars.Location = new Point(27, 72);
            lblMaxChars.Name = "lblMaxChars";
            lblMaxChars.RightToLeft = RightToLeft.No;
            lblMaxChars.Size = new Size(169, 17);
            lblMaxChars.TabIndex = 2;
            lblMaxChars.Text = "Maximum Number of Characters";
            lblMaxChars.TextAlign = ContentAlignment.TopRight;
            // 
            // lblMinChars
            // 
            lblMinChars.BackColor = SystemColors.Control;
            lblMinChars.Cursor = Cursors.Default;
            lblMinChars.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblMinChars.ForeColor = SystemColors.ControlText;
            lblMinChars.Location = new Point(27, 97);
            lblMinChars.Name = "lblMinChars";
            lblMinChars.RightToLeft = RightToLeft.No;
            lblMinChars.Size = new Size(169, 17);
            lblMinChars.TabIndex = 4;
            lblMinChars.Text = "Minimum Number of Characters";
            lblMinChars.TextAlign = ContentAlignment.TopRight;
            // 
            // _tabSettings_Tab3
            // 
            _tabSettings_Tab3.Controls.Add(ctrlSkipLogic);
            _tabSettings_Tab3.Location = new Point(4, 22);
            _tabSettings_Tab3.Name = "_tabSettings_Tab3";
            _tabSettings_Tab3.Size = new Size(769, 503);
            _tabSettings_Tab3.TabIndex = 2;
            _tabSettings_Tab3.Text = "Skip Logic";
            // 
            // ctrlSkipLogic
            // 
            ctrlSkipLogic.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ctrlSkipLogic.Location = new Point(2, 3);
            ctrlSkipLogic.Name = "ctrlSkipLogic";
            ctrlSkipLogic.Size = new Size(764, 489);
            ctrlSkipLogic.TabIndex = 0;
            // 
            // OpenEndForm
            // 
            AutoScaleBaseSize = new Size(5, 13);
            this.BackColor = SystemColors.Control;
            ClientSize = new Size(791, 575);
            ControlBox = false;
            this.Controls.Add(cmdAdvanced);
            this.Controls.Add(cmdRename);
            this.Controls.Add(cmdOK);
            this.Controls.Add(cmdCancel);
            this.Controls.Add(cmdPreview);
            this.Controls.Add(tabSettings);
            this.Cursor = Cursors.Default;
            this.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "OpenEndForm";
            this.RightToLeft = RightToLeft.No;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            this.Text = "Open-end Question";
            Load += OPENENDForm_Load;
            this.HelpRequested += OPENENDForm_HelpRequested;
            tabSettings.ResumeLayout(false);
            _tabSettings_Tab1.ResumeLayout(false);
            _tabSettings_Tab2.ResumeLayout(false);
            fraFormat.ResumeLayout(false);
            fraFormat.PerformLayout();
            fraEntrySettings.ResumeLayout(false);
            fraEntrySettings.PerformLayout();
            _tabSettings_Tab3.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
