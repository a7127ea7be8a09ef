/*
 * Edits one open-end question in a modal dialog. Initialize copies the question's texts, sizes,
 * character limits and skip logic into three tabs. The OK, Preview and skip editor paths each run
 * Verify and then Save, which copies the fields back into the same Question object. Verify stops
 * at the first invalid value and shows its tab, so Save only runs on values that passed. Rename
 * and Advanced change the question at once, outside Verify and Save. The project passed to
 * Initialize is shared by the text editors, the skip editor, rename, the advanced dialog and the
 * preview, so Initialize must run before the form is shown.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;


using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.ZaldeVia;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Classes;
using GroupBox = BRASATEC.Desktop.WinForms.Core.GroupBox;
using NumericTextBox = BRASATEC.Desktop.WinForms.Core.NumericTextBox;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// A WinForms dialog that also implements the previewable-form interface. Its edits live in the
    /// controls until Save or an editor callback writes them into Question.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class OpenEndResponseQuestionSettingsForm : Form, BRASATEC.LighthouseStudio.Interfaces.IPreviewableForm
    {
        /// <summary>
        /// Null until Initialize runs; every handler that reads it assumes Initialize has already
        /// been called.
        /// </summary>
        private Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject _lighthouseProject;

        private IContainer components;
        private Button _advancedButton;
        private Button _renameButton;
        private Button _okButton;
        private Button _cancelButton;
        private Button _previewButton;
        private TabPage _questionTextTabPage;
        private TabPage _settingsTabPage;
        private TabPage _skipLogicTabPage;
        private TabControl _tabControl;
        private FormattedTextEditorControl _footerFormattedTextEditorControl;
        private FormattedTextEditorControl _questionFormattedTextEditorControl;
        private FormattedTextEditorControl _header2FormattedTextEditorControl;
        private FormattedTextEditorControl _header1FormattedTextEditorControl;
        private GroupBox _formatGroupBox;
        private NumericTextBox ctlQuestWidth;
        private Label lblQuestWidth;
        private GroupBox _responseSettingsGroupBox;
        private CheckBox chkMultiLine;
        private CheckBox chkRequired;
        private NumericTextBox ctlMaxChars;
        private NumericTextBox ctlMinChars;
        private Label lblMaxChars;
        private Label lblMinChars;
        private SkipEditorView _skipEditorView;
        private NumericTextBox ctlWidth;
        private NumericTextBox ctlHeight;
        private Label lblHeight;
        private Label lblWidth;
        private TableLayoutPanel _mainTableLayoutPanel;
        private TableLayoutPanel _questionTextTableLayoutPanel;
        private TableLayoutPanel _settingsTableLayoutPanel;

        /// <summary>
        /// Only builds the controls. Question stays null and the numeric boxes hold the designer
        /// text "0" until Initialize is called.
        /// </summary>
        public OpenEndResponseQuestionSettingsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be called once before the dialog is shown. Each Checked value is set before its
        /// handler is called by hand, so the enabled states follow the loaded question and not the
        /// designer defaults.
        /// </summary>
        public void Initialize(OpenEndQuestion openEndQuestion, Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;

            Question = openEndQuestion;

            Text = "Open-end Question - " + Question.Name;

            // Each editor writes edits straight back into the matching text object of the question
            // through this callback, in addition to Save copying FormattedText on OK.
            _header1FormattedTextEditorControl.Initialize(Question.Header1Text, _lighthouseProject, this, newValue => Question.Header1Text.Text = newValue);
            _header2FormattedTextEditorControl.Initialize(Question.Header2Text, _lighthouseProject, this, newValue => Question.Header2Text.Text = newValue);
            _questionFormattedTextEditorControl.Initialize(Question.QuestionText, _lighthouseProject, this, newValue => Question.QuestionText.Text = newValue);
            _footerFormattedTextEditorControl.Initialize(Question.FooterText, _lighthouseProject, this, newValue => Question.FooterText.Text = newValue);

            // Question width, height and width may be left empty; minimum and maximum character
            // counts may not.
            ctlQuestWidth.AllowEmpty = true;

            // QuestWidth, Height and Width are kept as text, so an empty box is stored back as an
            // empty string and not as a number.
            ctlQuestWidth.Text = Question.QuestWidth;
            chkRequired.Checked = Question.Required;

            // Called by hand because setting Checked above only raises CheckStateChanged when the
            // value differs from the designer default, so the enabled state of the minimum field
            // would otherwise stay stale.
            RequiredCheckBox_CheckStateChanged(chkRequired, new EventArgs());

            ctlMinChars.AllowEmpty = false;
            // The integer counts are shown through ToString, so a question with MaxChars 500 loads
            // as "500".
            ctlMinChars.Text = Question.MinChars.ToString();

            ctlMaxChars.AllowEmpty = false;
            ctlMaxChars.Text = Question.MaxChars.ToString();

            chkMultiLine.Checked = Question.MultiLine;

            // Same reason as the Required call: the height field's enabled state must match the
            // loaded MultiLine value even when no change event fired.
            MultiLineCheckBox_CheckStateChanged(chkMultiLine, new EventArgs());

            ctlHeight.AllowEmpty = true;

            ctlHeight.Text = Question.Height;

            ctlWidth.AllowEmpty = true;

            ctlWidth.Text = Question.Width;

            // The skip editor gets the question name, the project, the question's skip list and a
            // callback. The callback returns true only after Verify passes and Save has copied the
            // form into Question; otherwise it returns false and nothing is saved. Task.FromResult
            // only wraps the bool for the async signature.
            _skipEditorView.Initialize(
                Question.Name,
                _lighthouseProject,
                Question.Skips,
                async () =>
                {
                    if (Verify())
                    {
                        Save();
                        return await System.Threading.Tasks.Task.FromResult(true);
                    }

                    return await System.Threading.Tasks.Task.FromResult(false);
                });
        }

        /// <summary>
        /// Set only by Initialize. Save and the Rename and Advanced handlers change this object in
        /// place, and ShowPreview works on a clone of it.
        /// </summary>
        public OpenEndQuestion Question { get; private set; }

        /// <summary>
        /// Checks in a fixed order and returns at the first failure: maximum, then minimum, then
        /// height, then skip logic. The width boxes are not checked, so empty or zero widths pass.
        /// </summary>
        public bool Verify()
        {
            // The maximum must lie between 1 and 10000; on failure the settings tab is shown and
            // the field focused so the author sees which value was rejected.
            var result = ctlMaxChars.VerifyBetween(lblMaxChars.Text, 1, 10000);

            if (!result)
            {
                _tabControl.SelectedTab = _settingsTabPage;

                ctlMaxChars.Focus();

                return false;
            }

            if (chkRequired.Checked)
            {
                // The minimum is only checked when a response is required, and its upper bound is
                // the current maximum, so the maximum must be verified first. With a maximum of
                // 500 the minimum must lie between 1 and 500.
                result = ctlMinChars.VerifyBetween(lblMinChars.Text, 1, (double)ctlMaxChars.Value);

                if (!result)
                {
                    _tabControl.SelectedTab = _settingsTabPage;
                    ctlMinChars.Focus();
                    return false;
                }
            }

            if (chkMultiLine.Checked)
            {
                // Height is only checked for multi-line boxes; when the box is single-line a zero
                // or empty height is accepted and saved as is.
                result = ctlHeight.VerifyGreaterThanOrEqual(lblHeight.Text, 1);

                if (!result)
                {
                    _tabControl.SelectedTab = _settingsTabPage;
                    ctlHeight.Focus();
                    return false;
                }
            }

            // Skip logic is checked last, so a bad character limit is reported before any skip
            // error.
            result = _skipEditorView.Verify();

            if (!result)
            {
                _tabControl.SelectedTab = _skipLogicTabPage;
                return result;
            }

            return result;
        }

        public void Save()
        {
            // Copies every field back to the question without re-verifying, so callers must call
            // Verify first, as OK, Preview and the skip editor callback do.
            Question.Header1Text = _header1FormattedTextEditorControl.FormattedText;
            Question.Header2Text = _header2FormattedTextEditorControl.FormattedText;
            Question.QuestionText = _questionFormattedTextEditorControl.FormattedText;
            Question.FooterText = _footerFormattedTextEditorControl.FormattedText;

            Question.QuestWidth = ctlQuestWidth.Text;
            Question.Required = chkRequired.Checked;
            Question.MaxChars = Convert.ToInt32(ctlMaxChars.Value);
            // The minimum is written even when Require Response is unchecked, so the value in the
            // disabled, unverified field is still stored.
            Question.MinChars = Convert.ToInt32(ctlMinChars.Value);
            Question.MultiLine = chkMultiLine.Checked;
            // The height text is saved whether or not Multiple Lines is checked.
            Question.Height = ctlHeight.Text;
            Question.Width = ctlWidth.Text;
        }

        /// <summary>
        /// Only cancellation and the ignored-exception type are swallowed here. Any other exception
        /// goes to the caller; for the Preview button, that is the catch that shows an error
        /// message.
        /// </summary>
        public void ShowPreview()
        {
            try
            {
                // The preview runs on a copy of the project holding only a clone of this question,
                // so it is shown at index 0 and the real project is not altered.
                var project = _lighthouseProject.GetCloneWithEmptyQuestionList();
                project.QuestionManager.Add(this.Question.Clone());
                project.ShowPreview(PreviewType.Question, 0, false);
            }
            catch (OperationCanceledException)
            {
                // User canceled preview - do nothing.
            }
            catch (Desktop.Application.Abstractions.IgnoredException)
            {
                // Ignore error and don't show preview.
            }
        }

        #region Events

        /// <summary>
        /// Wired to HelpRequested in InitializeComponent, so it runs for F1 anywhere in the dialog.
        /// </summary>
        private void OpenEndResponseQuestionSettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            var helpKeyword = "open-end-questions";

            // F1 opens the skip logic topic from the Skip Logic tab and the general topic from any
            // other tab.
            if (_tabControl.SelectedTab == _skipLogicTabPage)
            {
                helpKeyword = "skip-logic";
            }

            Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(helpKeyword);

            // Marking the event handled keeps the default help handling from running as well.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Enables the height box and its label only for multi-line boxes, which matches Verify
        /// checking height only in that case.
        /// </summary>
        private void MultiLineCheckBox_CheckStateChanged(object sender, EventArgs e)
        {
            ctlHeight.Enabled = chkMultiLine.Checked;
            lblHeight.Enabled = chkMultiLine.Checked;
        }

        /// <summary>
        /// Enables the minimum field and its label only when a response is required, which matches
        /// Verify checking the minimum only in that case.
        /// </summary>
        private void RequiredCheckBox_CheckStateChanged(object sender, EventArgs e)
        {
            ctlMinChars.Enabled = chkRequired.Checked;
            lblMinChars.Enabled = chkRequired.Checked;
        }

        private void RenameButton_Click(object sender, EventArgs e)
        {
            Question.RenameQuestion(_lighthouseProject);

            // The title and the skip editor both show the question name and must be refreshed
            // after a rename.
            Text = "Open-end Question - " + Question.Name;

            _skipEditorView.RenameQuestion(Question.Name);
        }

        private void AdvancedButton_Click(object sender, EventArgs e)
        {
            var form = new AdvancedQuestionnaireSettingsForm();

            // The dialog starts from the question's current error text, HTML head and JavaScript
            // settings. Accepting it unchanged therefore writes the same values back.
            form.Initialize(_lighthouseProject, true, true, true, Question.ErrorString, Question.HtmlHead, Question.CallJavaScript, Question.JavaScriptCallOrder, Question.JavaScript);

            var result = Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService.Show(form, true);

            // Advanced settings change the question only when the dialog returns true; a false or
            // null result keeps the earlier values.
            if (result == true)
            {
                Question.ErrorString = form.ErrorText;
                Question.HtmlHead = form.HtmlHead;
                Question.CallJavaScript = form.CallJavaScript;
                Question.JavaScriptCallOrder = form.JavaScriptCallOrder;
                Question.JavaScript = form.JavaScript;
            }
        }

        private void PreviewButton_Click(object sender, EventArgs e)
        {
            // Any exception from Verify, Save or the preview is shown as an error message with its
            // text, and the dialog stays open.
            try
            {
                // Preview saves verified values into the question even if the dialog is cancelled
                // later.
                if (Verify())
                {
                    Save();
                    ShowPreview();
                }
            }
            catch (Exception ex)
            {
                ((Desktop.Application.Abstractions.IUserInteraction)Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService).Present("The following preview error occurred: " + ex.Message, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.Error, null);
            }
        }

        /// <summary>
        /// A failed Verify leaves the dialog open with the failing tab selected, and nothing is
        /// saved.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            if (Verify())
            {
                Save();

                // Setting DialogResult to OK tells the caller the question was saved before Close
                // ends the dialog.
                DialogResult = DialogResult.OK;

                Close();
            }
        }

        /// <summary>
        /// Only sets DialogResult. Text already written by the editor callbacks, a Preview save, a
        /// rename or an advanced change stays in Question.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e) => DialogResult = DialogResult.Cancel;

        #endregion

        /// <summary>
        /// Disposes the designer component container when called from Dispose; the base call then
        /// disposes the form and its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout. A six-column table puts the tab control across the first row
        /// and the buttons in the second, where the stretching third column pushes Preview, OK and
        /// Cancel to the right. ControlBox is off, so the title bar has no close button and the
        /// dialog is left through OK or Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            _advancedButton = new Button();
            _renameButton = new Button();
            _okButton = new Button();
            _cancelButton = new Button();
            _previewButton = new Button();
            _tabControl = new TabControl();
            _questionTextTabPage = new TabPage();
            _footerFormattedTextEditorControl = new FormattedTextEditorControl();
            _questionFormattedTextEditorControl = new FormattedTextEditorControl();
            _header2FormattedTextEditorControl = new FormattedTextEditorControl();
            _header1FormattedTextEditorControl = new FormattedTextEditorControl();
            _settingsTabPage = new TabPage();
            _formatGroupBox = new GroupBox();
            ctlWidth = new NumericTextBox();
            ctlHeight = new NumericTextBox();
            lblHeight = new Label();
            lblWidth = new Label();
            ctlQuestWidth = new NumericTextBox();
            lblQuestWidth = new Label();
            _responseSettingsGroupBox = new GroupBox();
            chkMultiLine = new CheckBox();
            chkRequired = new CheckBox();
            ctlMaxChars = new NumericTextBox();
            ctlMinChars = new NumericTextBox();
            lblMaxChars = new Label();
            lblMinChars = new Label();
            _skipLogicTabPage = new TabPage();
            _skipEditorView = new SkipEditorView();
            _mainTableLayoutPanel = new TableLayoutPanel();
            _questionTextTableLayoutPanel = new TableLayoutPanel();
            _settingsTableLayoutPanel = new TableLayoutPanel();
            _tabControl.SuspendLayout();
            _questionTextTabPage.SuspendLayout();
            _settingsTabPage.SuspendLayout();
            _formatGroupBox.SuspendLayout();
            _responseSettingsGroupBox.SuspendLayout();
            _skipLogicTabPage.SuspendLayout();
            _mainTableLayoutPanel.SuspendLayout();
            _questionTextTableLayoutPanel.SuspendLayout();
            _settingsTableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _advancedButton
            // 
            _advancedButton.Location = new Point(98, 523);
            _advancedButton.Name = "_advancedButton";
            _advancedButton.Size = new Size(89, 25);
            _advancedButton.TabIndex = 2;
            _advancedButton.Text = "&Advanced...";
            _advancedButton.UseVisualStyleBackColor = true;
            _advancedButton.Click += new EventHandler(AdvancedButton_Click);
            // 
            // _renameButton
            // 
            _renameButton.Location = new Point(3, 523);
            _renameButton.Name = "_renameButton";
            _renameButton.Size = new Size(89, 25);
            _renameButton.TabIndex = 1;
            _renameButton.Text = "&Rename...";
            _renameButton.UseVisualStyleBackColor = true;
            _renameButton.Click += new EventHandler(RenameButton_Click);
            // 
            // _okButton
            // 
            _okButton.Location = new Point(580, 523);
            _okButton.Name = "_okButton";
            _okButton.Size = new Size(89, 25);
            _okButton.TabIndex = 4;
            _okButton.Text = "&OK";
            _okButton.UseVisualStyleBackColor = true;
            _okButton.Click += new EventHandler(OkButton_Click);
            // 
            // _cancelButton
            // 
            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Location = new Point(675, 523);
            _cancelButton.Margin = new Padding(3, 3, 10, 3);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new Size(89, 25);
            _cancelButton.TabIndex = 5;
            _cancelButton.Text = "&Cancel";
            _cancelButton.UseVisualStyleBackColor = true;
            _cancelButton.Click += new EventHandler(CancelButton_Click);
            // 
            // _previewButton
            // 
            _previewButton.Location = new Point(478, 523);
            _previewButton.Margin = new Padding(3, 3, 10, 3);
            _previewButton.Name = "_previewButton";
            _previewButton.Size = new Size(89, 25);
            _previewButton.TabIndex = 3;
            _previewButton.Text = "&Preview...";
            _previewButton.UseVisualStyleBackColor = true;
            _previewButton.Click += new EventHandler(PreviewButton_Click);
            // 
            // _tabControl
            // 
            _mainTableLayoutPanel.SetColumnSpan(_tabControl, 6);
            _tabControl.Controls.Add(_questionTextTabPage);
            _tabControl.Controls.Add(_settingsTabPage);
            _tabControl.Controls.Add(_skipLogicTabPage);
            _tabControl.Dock = DockStyle.Fill;
            _tabControl.Location = new Point(3, 3);
            _tabControl.Name = "_tabControl";
            _tabControl.SelectedIndex = 0;
            _tabControl.Size = new Size(768, 514);
            _tabControl.TabIndex = 0;
            // 
            // _questionTextTabPage
            // 
            _questionTextTabPage.Controls.Add(_questionTextTableLayoutPanel);
            _questionTextTabPage.Location = new Point(4, 22);
            _questionTextTabPage.Name = "_questionTextTabPage";
            _questionTextTabPage.Size = new Size(760, 488);
            _questionTextTabPage.TabIndex = 0;
            _questionTextTabPage.Text = "Question Text";
            // 
            // _footerFormattedTextEditorControl
            // 
            _footerFormattedTextEditorControl.Dock = DockStyle.Fill;
            _footerFormattedTextEditorControl.Label = "Footer";
            _footerFormattedTextEditorControl.Location = new Point(3, 369);
            _footerFormattedTextEditorControl.Name = "_footerFormattedTextEditorControl";
            _footerFormattedTextEditorControl.Size = new Size(754, 116);
            _footerFormattedTextEditorControl.TabIndex = 3;
            // 
            // _questionFormattedTextEditorControl
            // 
            _questionFormattedTextEditorControl.Dock = DockStyle.Fill;
            _questionFormattedTextEditorControl.Label = "Question";
            _questionFormattedTextEditorControl.Location = new Point(3, 247);
            _questionFormattedTextEditorControl.Name = "_questionFormattedTextEditorControl";
            _questionFormattedTextEditorControl.Size = new Size(754, 116);
            _questionFormattedTextEditorControl.TabIndex = 2;
            // 
            // _header2FormattedTextEditorControl
            // 
            _header2FormattedTextEditorControl.Dock = DockStyle.Fill;
            _header2FormattedTextEditorControl.Label = "Header 2";
            _header2FormattedTextEditorControl.Location = new Point(3, 125);
            _header2FormattedTextEditorControl.Name = "_header2FormattedTextEditorControl";
            _header2FormattedTextEditorControl.Size = new Size(754, 116);
            _header2FormattedTextEditorControl.TabIndex = 1;
            // 
            // _header1FormattedTextEditorControl
            // 
            _header1FormattedTextEditorControl.Dock = DockStyle.Fill;
            _header1FormattedTextEditorControl.Label = "Header 1";
            _header1FormattedTextEditorControl.Location = new Point(3, 3);
            _header1FormattedTextEditorControl.Name = "_header1FormattedTextEditorControl";
            _header1FormattedTextEditorControl.Size = new Size(754, 116);
            _header1FormattedTextEditorControl.TabIndex = 0;
            // 
            // _settingsTabPage
            // 
            _settingsTabPage.Controls.Add(_settingsTableLayoutPanel);
            _settingsTabPage.Location = new Point(4, 22);
            _settingsTabPage.Name = "_settingsTabPage";
            _settingsTabPage.Size = new Size(760, 488);
            _settingsTabPage.TabIndex = 1;
            _settingsTabPage.Text = "Settings";
            // 
            // _formatGroupBox
            // 
            _formatGroupBox.Controls.Add(ctlWidth);
            _formatGroupBox.Controls.Add(ctlHeight);
            _formatGroupBox.Controls.Add(lblHeight);
            _formatGroupBox.Controls.Add(lblWidth);
            _formatGroupBox.Controls.Add(ctlQuestWidth);
            _formatGroupBox.Controls.Add(lblQuestWidth);
            _formatGroupBox.Dock = DockStyle.Fill;
            _formatGroupBox.Location = new Point(3, 141);
            _formatGroupBox.Name = "_formatGroupBox";
            _formatGroupBox.Size = new Size(754, 124);
            _formatGroupBox.TabIndex = 0;
            _formatGroupBox.TabStop = false;
            _formatGroupBox.Text = "Format";
            // 
            // ctlWidth
            // 
            ctlWidth.Location = new Point(200, 49);
            ctlWidth.MaxLength = 4;
            ctlWidth.Name = "ctlWidth";
            ctlWidth.Size = new Size(41, 20);
            ctlWidth.TabIndex = 11;
            ctlWidth.Text = "0";
            ctlWidth.TextAlign = HorizontalAlignment.Right;
            // 
            // ctlHeight
            // 
            ctlHeight.Location = new Point(200, 73);
            ctlHeight.MaxLength = 4;
            ctlHeight.Name = "ctlHeight";
            ctlHeight.Size = new Size(41, 20);
            ctlHeight.TabIndex = 13;
            ctlHeight.Text = "0";
            ctlHeight.TextAlign = HorizontalAlignment.Right;
            // 
            // lblHeight
            // 
            lblHeight.Location = new Point(77, 74);
            lblHeight.Name = "lblHeight";
            lblHeight.Size = new Size(118, 17);
            lblHeight.TabIndex = 12;
            lblHeight.Text = "Text Box Height (pixels)";
            lblHeight.TextAlign = ContentAlignment.TopRight;
            // 
            // lblWidth
            // 
            lblWidth.Location = new Point(74, 49);
            lblWidth.Name = "lblWidth";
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
            ctlQuestWidth.TextAlign = HorizontalAlignment.Right;
            // 
            // lblQuestWidth
            // 
            lblQuestWidth.Location = new Point(70, 26);
            lblQuestWidth.Name = "lblQuestWidth";
            lblQuestWidth.Size = new Size(125, 17);
            lblQuestWidth.TabIndex = 0;
            lblQuestWidth.Text = "Question Width (pixels)";
            lblQuestWidth.TextAlign = ContentAlignment.TopRight;
            // 
            // _responseSettingsGroupBox
            // 
            _responseSettingsGroupBox.Controls.Add(chkMultiLine);
            _responseSettingsGroupBox.Controls.Add(chkRequired);
            _responseSettingsGroupBox.Controls.Add(ctlMaxChars);
            _responseSettingsGroupBox.Controls.Add(ctlMinChars);
            _responseSettingsGroupBox.Controls.Add(lblMaxChars);
            _responseSettingsGroupBox.Controls.Add(lblMinChars);
            _responseSettingsGroupBox.Dock = DockStyle.Fill;
            _responseSettingsGroupBox.Location = new Point(3, 3);
            _responseSettingsGroupBox.Name = "_responseSettingsGroupBox";
            _responseSettingsGroupBox.Size = new Size(754, 132);
            _responseSettingsGroupBox.TabIndex = 1;
            _responseSettingsGroupBox.TabStop = false;
            _responseSettingsGroupBox.Text = "Responses";
            // 
            // chkMultiLine
            // 
            chkMultiLine.Location = new Point(96, 48);
            chkMultiLine.Name = "chkMultiLine";
            chkMultiLine.Size = new Size(136, 17);
            chkMultiLine.TabIndex = 1;
            chkMultiLine.Text = "Multiple Lines";
            chkMultiLine.UseVisualStyleBackColor = true;
            chkMultiLine.CheckStateChanged += new EventHandler(MultiLineCheckBox_CheckStateChanged);
            // 
            // chkRequired
            // 
            chkRequired.Location = new Point(96, 24);
            chkRequired.Name = "chkRequired";
            chkRequired.Size = new Size(136, 17);
            chkRequired.TabIndex = 0;
            chkRequired.Text = "Require Response";
            chkRequired.UseVisualStyleBackColor = true;
            chkRequired.CheckStateChanged += new EventHandler(RequiredCheckBox_CheckStateChanged);
            // 
            // ctlMaxChars
            // 
            ctlMaxChars.Location = new Point(200, 72);
            ctlMaxChars.MaxLength = 4;
            ctlMaxChars.Name = "ctlMaxChars";
            ctlMaxChars.Size = new Size(41, 20);
            ctlMaxChars.TabIndex = 3;
            ctlMaxChars.Text = "0";
            ctlMaxChars.TextAlign = HorizontalAlignment.Right;
            // 
            // ctlMinChars
            // 
            ctlMinChars.Location = new Point(200, 96);
            ctlMinChars.MaxLength = 4;
            ctlMinChars.Name = "ctlMinChars";
            ctlMinChars.Size = new Size(41, 20);
            ctlMinChars.TabIndex = 5;
            ctlMinChars.Text = "0";
            ctlMinChars.TextAlign = HorizontalAlignment.Right;
            // 
            // lblMaxChars
            // 
            lblMaxChars.Location = new Point(27, 75);
            lblMaxChars.Name = "lblMaxChars";
            lblMaxChars.Size = new Size(169, 17);
            lblMaxChars.TabIndex = 2;
            lblMaxChars.Text = "Maximum Number of Characters";
            lblMaxChars.TextAlign = ContentAlignment.TopRight;
            // 
            // lblMinChars
            // 
            lblMinChars.Location = new Point(27, 99);
            lblMinChars.Name = "lblMinChars";
            lblMinChars.Size = new Size(169, 17);
            lblMinChars.TabIndex = 4;
            lblMinChars.Text = "Minimum Number of Characters";
            lblMinChars.TextAlign = ContentAlignment.TopRight;
            // 
            // _skipLogicTabPage
            // 
            _skipLogicTabPage.Controls.Add(_skipEditorView);
            _skipLogicTabPage.Location = new Point(4, 22);
            _skipLogicTabPage.Name = "_skipLogicTabPage";
            _skipLogicTabPage.Size = new Size(1771, 502);
            _skipLogicTabPage.TabIndex = 2;
            _skipLogicTabPage.Text = "Skip Logic";
            // 
            // _skipEditorView
            // 
            _skipEditorView.Dock = DockStyle.Fill;
            _skipEditorView.Location = new Point(0, 0);
            _skipEditorView.Name = "_skipEditorView";
            _skipEditorView.Size = new Size(1771, 502);
            _skipEditorView.TabIndex = 0;
            // 
            // _mainTableLayoutPanel
            // 
            _mainTableLayoutPanel.BackColor = Color.Transparent;
            _mainTableLayoutPanel.ColumnCount = 6;
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _mainTableLayoutPanel.Controls.Add(_renameButton, 0, 1);
            _mainTableLayoutPanel.Controls.Add(_tabControl, 0, 0);
            _mainTableLayoutPanel.Controls.Add(_cancelButton, 5, 1);
            _mainTableLayoutPanel.Controls.Add(_okButton, 4, 1);
            _mainTableLayoutPanel.Controls.Add(_advancedButton, 1, 1);
            _mainTableLayoutPanel.Controls.Add(_previewButton, 3, 1);
            _mainTableLayoutPanel.Dock = DockStyle.Fill;
            _mainTableLayoutPanel.Location = new Point(5, 5);
            _mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            _mainTableLayoutPanel.RowCount = 2;
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            _mainTableLayoutPanel.Size = new Size(774, 551);
            _mainTableLayoutPanel.TabIndex = 0;
            // 
            // _questionTextTableLayoutPanel
            // 
            _questionTextTableLayoutPanel.ColumnCount = 1;
            _questionTextTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _questionTextTableLayoutPanel.Controls.Add(_header1FormattedTextEditorControl, 0, 0);
            _questionTextTableLayoutPanel.Controls.Add(_footerFormattedTextEditorControl, 0, 3);
            _questionTextTableLayoutPanel.Controls.Add(_header2FormattedTextEditorControl, 0, 1);
            _questionTextTableLayoutPanel.Controls.Add(_questionFormattedTextEditorControl, 0, 2);
            _questionTextTableLayoutPanel.Dock = DockStyle.Fill;
            _questionTextTableLayoutPanel.Location = new Point(0, 0);
            _questionTextTableLayoutPanel.Name = "_questionTextTableLayoutPanel";
            _questionTextTableLayoutPanel.RowCount = 4;
            _questionTextTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            _questionTextTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            _questionTextTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            _questionTextTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            _questionTextTableLayoutPanel.Size = new Size(760, 488);
            _questionTextTableLayoutPanel.TabIndex = 0;
            // 
            // _settingsTableLayoutPanel
            // 
            _settingsTableLayoutPanel.ColumnCount = 1;
            _settingsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _settingsTableLayoutPanel.Controls.Add(_responseSettingsGroupBox, 0, 0);
            _settingsTableLayoutPanel.Controls.Add(_formatGroupBox, 0, 1);
            _settingsTableLayoutPanel.Dock = DockStyle.Fill;
            _settingsTableLayoutPanel.Location = new Point(0, 0);
            _settingsTableLayoutPanel.Name = "_settingsTableLayoutPanel";
            _settingsTableLayoutPanel.RowCount = 3;
            _settingsTableLayoutPanel.RowStyles.Add(new RowStyle());
            _settingsTableLayoutPanel.RowStyles.Add(new RowStyle());
            _settingsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _settingsTableLayoutPanel.Size = new Size(760, 488);
            _settingsTableLayoutPanel.TabIndex = 0;
            // 
            // OpenEndResponseQuestionSettingsForm
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            ClientSize = new Size(784, 561);
            ControlBox = false;
            Controls.Add(_mainTableLayoutPanel);
            MinimumSize = new Size(800, 600);
            Name = "OpenEndResponseQuestionSettingsForm";
            Padding = new Padding(5);
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Show;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Open-end Question";
            HelpRequested += new HelpEventHandler(OpenEndResponseQuestionSettingsForm_HelpRequested);
            _tabControl.ResumeLayout(false);
            _questionTextTabPage.ResumeLayout(false);
            _settingsTabPage.ResumeLayout(false);
            _formatGroupBox.ResumeLayout(false);
            _formatGroupBox.PerformLayout();
            _responseSettingsGroupBox.ResumeLayout(false);
            _responseSettingsGroupBox.PerformLayout();
            _skipLogicTabPage.ResumeLayout(false);
            _mainTableLayoutPanel.ResumeLayout(false);
            _questionTextTableLayoutPanel.ResumeLayout(false);
            _settingsTableLayoutPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
