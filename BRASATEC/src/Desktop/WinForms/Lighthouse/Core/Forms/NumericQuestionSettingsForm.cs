/*
 * Edits one numeric question in a modal WinForms dialog with three tabs for text, settings and
 * skip logic. Initialize copies the question's fields into the controls and hands the project to
 * every editor. Verify checks the entries in a fixed order, and Save writes them back into
 * Question. OK, Preview and the skip editor's callback each run Verify and then Save. The Advanced
 * and Rename buttons change Question directly. Initialize must run before the form is shown,
 * because Question and _lighthouseProject stay null until then and every handler reads them.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// ExcludeFromCodeCoverage keeps this UI-only form out of coverage reports.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class NumericQuestionSettingsForm : Form, BRASATEC.LighthouseStudio.Interfaces.IPreviewableForm
    {
        /// <summary>
        /// Only builds the controls; the form shows designer defaults until Initialize fills them
        /// from a question.
        /// </summary>
        public NumericQuestionSettingsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set once in Initialize and shared by the text editors, the script boxes, the skip
        /// editor, the rename, the advanced dialog and the preview clone.
        /// </summary>
        private ILighthouseProject _lighthouseProject;

        /// <summary>
        /// Question is assigned before anything else because the title, the editor callbacks and
        /// the field copies below all read it.
        /// </summary>
        public void Initialize(NumericQuestion numericQuestion, ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;
            Question = numericQuestion;
            Text = "Numeric Question - " + Question.Name;

            // The three bounds boxes get the same flags except the second, which is true only for
            // txtNA.
            txtMin.Initialize(_lighthouseProject, false, false, true, false, false);
            txtMax.Initialize(_lighthouseProject, false, false, true, false, false);
            txtNA.Initialize(_lighthouseProject, false, true, true, false, false);

            // Each editor gets the question's own text object and a callback that writes edited
            // text into it. The lambda reads Question when it runs, so after Save replaces
            // Header1Text the callback writes to the new object.
            _header1FormattedTextEditorControl.Initialize(
                Question.Header1Text,
                _lighthouseProject,
                this,
                newValue => Question.Header1Text.Text = newValue
            );

            _header2FormattedTextEditorControl.Initialize(
                Question.Header2Text,
                _lighthouseProject,
                this,
                newValue => Question.Header2Text.Text = newValue
            );

            _questionFormattedTextEditorControl.Initialize(
                Question.QuestionText,
                _lighthouseProject,
                this,
                newValue => Question.QuestionText.Text = newValue
            );

            _footerFormattedTextEditorControl.Initialize(
                Question.FooterText,
                _lighthouseProject,
                this,
                newValue => Question.FooterText.Text = newValue
            );

            // Lets the question width be left blank. The Text assigned next replaces the
            // designer's default of "0".
            ctlQuestWidth.AllowEmpty = true;
            ctlQuestWidth.Text = Question.QuestWidth;
            txtMin.Text = Question.MinValue;
            txtMax.Text = Question.MaxValue;
            txtNA.Text = Question.NAValue;
            chkRequire.Checked = Question.RequireResponse;
            chkAllowDecimal.Checked = Question.AllowDecimal;

            // A position other than LEFT or RIGHT leaves the combo with no selection.
            if (Question.QuestionPosition == BRASATEC.ZaldeVia.Modules.ElementAlignment.LEFT)
            {
                cboQuestionPosition.SelectedIndex = 0;
            }
            else if (Question.QuestionPosition == BRASATEC.ZaldeVia.Modules.ElementAlignment.RIGHT)
            {
                cboQuestionPosition.SelectedIndex = 1;
            }

            // All five flags are false for the width box. AllowEmpty then overrides the designer's
            // false, which makes the width optional.
            _numericInputBoxWidthScriptTextBox.Initialize(_lighthouseProject, false, false, false, false, false);
            _numericInputBoxWidthScriptTextBox.AllowEmpty = true;
            _numericInputBoxWidthScriptTextBox.Text = Question.InputBoxWidth;

            // The skip editor calls this back when it needs the question committed first; it
            // returns false without saving if any entry fails Verify, so skip edits never see an
            // invalid question.
            _skipEditorView.Initialize(Question.Name, _lighthouseProject, Question.Skips, () =>
            {
                // Task.FromResult wraps the synchronous outcome in the task the skip editor
                // expects back.
                if (Verify())
                {
                    Save();
                    return System.Threading.Tasks.Task.FromResult(true);
                }
                return System.Threading.Tasks.Task.FromResult(false);
            });
        }

        /// <summary>
        /// NumericQuestion is a class (its properties are assigned through this property), so Save
        /// and the handlers change the caller's own instance.
        /// </summary>
        public NumericQuestion Question { get; private set; }

        public string HelpContextId { get; set; }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, switching to the tab that
        /// holds the bad entry and focusing it so the message and the field line up. Min and max
        /// must pass before they are compared, and the don't-know value is checked after them
        /// because its range test needs both.
        /// </summary>
        public bool Verify()
        {
            // The decimal rule is read from the checkbox at verify time, not at load, so toggling
            // it after typing is still honoured; with it unchecked an entry such as 2.5 is
            // rejected.
            txtMin.AllowDecimal = chkAllowDecimal.Checked;
            if (!txtMin.VerifyIsNumericOrScript(lblMin.Text))
            {
                // The tab is switched before Focus because a control on a hidden tab page cannot
                // take focus.
                _tabControl.SelectedTab = _settingsTabPage;
                txtMin.Focus();
                return false;
            }

            txtMax.AllowDecimal = chkAllowDecimal.Checked;
            if (!txtMax.VerifyIsNumericOrScript(lblMax.Text))
            {
                _tabControl.SelectedTab = _settingsTabPage;
                txtMax.Focus();
                return false;
            }

            // Either bound may be a script instead of a number, and then the order cannot be known
            // here, so the comparison is made only when both are plain numbers.
            if (txtMin.IsNumericValue() && txtMax.IsNumericValue())
            {
                // Both values are parsed only after IsNumericValue confirmed them, so these
                // conversions see plain numbers.
                var minValue = txtMin.Text.ToDouble();
                var maxValue = txtMax.Text.ToDouble();

                // Equal bounds pass: min 5 with max 5 is accepted, min 6 with max 5 is not.
                if (minValue > maxValue)
                {
                    _tabControl.SelectedTab = _settingsTabPage;
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Minimum Value must be less than or equal to the Maximum Value", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                    // Focus goes to the minimum even though either bound could be the wrong one.
                    txtMin.Focus();
                    return false;
                }
            }

            // Same verify-time decimal rule as for the bounds.
            txtNA.AllowDecimal = chkAllowDecimal.Checked;
            if (!txtNA.VerifyIsNumericOrScript(lblNA.Text))
            {
                _tabControl.SelectedTab = _settingsTabPage;
                txtNA.Focus();
                return false;
            }
            // The don't-know value must fall outside the answer range so it cannot be mistaken for
            // a real answer; with min 0 and max 100, a value of 50 fails here and 999 passes.
            if (txtMin.IsNumericValue() && txtMax.IsNumericValue() && txtNA.IsNumericValue())
            {
                // The bounds are parsed again here because minValue and maxValue were scoped to
                // the earlier block.
                if (!txtNA.VerifyNotBetween(lblNA.Text, txtMin.Text.ToDouble(), txtMax.Text.ToDouble()))
                {
                    _tabControl.SelectedTab = _settingsTabPage;
                    txtNA.Focus();
                    return false;
                }
            }

            // Width is optional (AllowEmpty is set in Initialize), but when given it must be above
            // zero.
            if (!_numericInputBoxWidthScriptTextBox.VerifyGreaterThan(_numericInputBoxWidthLabel.Text, 0))
            {
                _tabControl.SelectedTab = _settingsTabPage;
                _numericInputBoxWidthScriptTextBox.Focus();
                return false;
            }

            // Skip logic is checked last, so a settings error is shown first when both tabs have
            // problems. Only the tab is switched here, with no control focused.
            if (!_skipEditorView.Verify())
            {
                _tabControl.SelectedTab = _skipLogicTabPage;
                return false;
            }

            // Reached only when every check above passed.
            return true;
        }

        /// <summary>
        /// Copies every control back into Question; call only after Verify returns true, since
        /// nothing here checks the values again.
        /// </summary>
        public void Save()
        {
            // Values are stored as the raw text of each box, so a script entry is saved as typed.
            Question.QuestWidth = ctlQuestWidth.Text;
            Question.MinValue = txtMin.Text;
            Question.MaxValue = txtMax.Text;
            Question.NAValue = txtNA.Text;
            Question.RequireResponse = chkRequire.Checked;
            Question.AllowDecimal = chkAllowDecimal.Checked;

            // The combo list is fixed as Left, Right, so index 0 and 1 map to those alignments.
            // Any other index, including -1 when Initialize found neither alignment, leaves the
            // stored position unchanged.
            if (cboQuestionPosition.SelectedIndex == 0)
            {
                Question.QuestionPosition = ElementAlignment.LEFT;
            }
            else if (cboQuestionPosition.SelectedIndex == 1)
            {
                Question.QuestionPosition = ElementAlignment.RIGHT;
            }

            // The editors were given the question's own text objects in Initialize, and their
            // FormattedText is assigned back here as the saved value.
            Question.Header1Text = _header1FormattedTextEditorControl.FormattedText;
            Question.Header2Text = _header2FormattedTextEditorControl.FormattedText;
            Question.QuestionText = _questionFormattedTextEditorControl.FormattedText;
            Question.FooterText = _footerFormattedTextEditorControl.FormattedText;

            // Saved as text, so an empty entry, which Verify allows for this box, is stored as
            // empty.
            Question.InputBoxWidth = _numericInputBoxWidthScriptTextBox.Text;
        }

        /// <summary>
        /// The preview runs in a copy of the project with no other questions, holding a clone of
        /// this one, so showing it changes neither the project nor Question. That is why the single
        /// question sits at index 0.
        /// </summary>
        public void ShowPreview()
        {
            // Cancellation and IgnoredException end the preview quietly; other exceptions reach
            // the caller, and the Preview button reports them.
            try
            {
                var headerProject = _lighthouseProject.GetCloneWithEmptyQuestionList();
                headerProject.QuestionManager.Add(Question.Clone());
                headerProject.ShowPreview(PreviewType.Question, 0, false);
            }
            catch (OperationCanceledException)
            {
                //do nothing
            }
            catch (IgnoredException)
            {
                //do nothing
            }
        }

        #region Event Handlers

        /// <summary>
        /// F1 opens the skip-logic help page while that tab is selected and the numeric-question
        /// page otherwise; marking the event handled stops it from passing on further.
        /// </summary>
        private void NumericQuestionSettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // The default applies when the Question Text or Settings tab is selected.
            var pagename = "numeric-questions";

            if (_tabControl.SelectedTab == _skipLogicTabPage)
            {
                pagename = "skip-logic";
            }

            // Fully qualified because both System.Windows.Forms and
            // BRASATEC.Desktop.Wpf.Application are imported, and each has a HelpProvider.
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(pagename);

            hlpevent.Handled = true;
        }

        /// <summary>
        /// After a rename the title and the skip editor both show the old name until they are
        /// updated here.
        /// </summary>
        private void RenameButton_Click(object sender, EventArgs e)
        {
            // Name is read only after RenameQuestion returns, so the title and skip editor show
            // the new name.
            Question.RenameQuestion(_lighthouseProject);
            Text = "Numeric Question - " + Question.Name;
            _skipEditorView.RenameQuestion(Question.Name);
        }

        /// <summary>
        /// These settings are written to Question straight away when the advanced dialog returns
        /// true, so pressing Cancel on this form later does not undo them.
        /// </summary>
        private void AdvancedButton_Click(object sender, EventArgs e)
        {
            var dlg = new AdvancedQuestionnaireSettingsForm();
            // The dialog starts from the question's current values, so accepting it without edits
            // writes the same values back.
            dlg.Initialize(_lighthouseProject, true, true, true, Question.ErrorString, Question.HtmlHead, Question.CallJavaScript, Question.JavaScriptCallOrder, Question.JavaScript);

            // Any result other than true leaves Question untouched.
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(dlg, true) == true)
            {
                Question.CallJavaScript = dlg.CallJavaScript;
                Question.ErrorString = dlg.ErrorText;
                Question.HtmlHead = dlg.HtmlHead;
                Question.JavaScript = dlg.JavaScript;
                Question.JavaScriptCallOrder = dlg.JavaScriptCallOrder;
            }
        }

        /// <summary>
        /// Preview saves into Question first so the preview shows what is on screen; this happens
        /// even if the user later cancels the form.
        /// </summary>
        private void PreviewButton_Click(object sender, EventArgs e)
        {
            // The try also covers Verify and Save, so their exceptions are reported as preview
            // errors too.
            try
            {
                if (Verify())
                {
                    Save();
                    ShowPreview();
                }
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("The following preview error occurred: " + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
            }
        }

        /// <summary>
        /// On a failed Verify the form stays open, with the bad field's tab selected.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            if (Verify())
            {
                Save();
                // Setting DialogResult ends a modal form, and Close also closes the form when it
                // was shown modelessly.
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Cancel only sets the result, which closes a modal form; the question keeps whatever
        /// Preview, the skip editor or the advanced dialog have already saved.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        #endregion

        /// <summary>
        /// Child controls in the Controls collection are disposed by base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while the controls are built and placed and resumed at the end. The
        /// click and help handlers are attached here. In the main table, column 2 takes all spare
        /// width, which keeps Rename and Advanced on the left and Preview, OK and Cancel on the
        /// right. The designer sets AllowEmpty true only on txtNA among the bounds, so the
        /// don't-know value may be blank while min and max may not.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(NumericQuestionSettingsForm));
            _advancedButton = new System.Windows.Forms.Button();
            _renameButton = new System.Windows.Forms.Button();
            _previewButton = new System.Windows.Forms.Button();
            _cancelButton = new System.Windows.Forms.Button();
            _okButton = new System.Windows.Forms.Button();
            _skipEditorView = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.SkipEditorView();
            _tabControl = new System.Windows.Forms.TabControl();
            _questionTextTabPage = new System.Windows.Forms.TabPage();
            _questionTextTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            _header1FormattedTextEditorControl = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl();
            _footerFormattedTextEditorControl = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl();
            _header2FormattedTextEditorControl = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl();
            _questionFormattedTextEditorControl = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl();
            _settingsTabPage = new System.Windows.Forms.TabPage();
            _settingsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            _numericInputBoxWidthGroupBox = new System.Windows.Forms.GroupBox();
            _numericInputBoxWidthTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            _numericInputBoxWidthScriptTextBox = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
            _numericInputBoxWidthInstructionsLabel = new System.Windows.Forms.Label();
            _numericInputBoxWidthLabel = new System.Windows.Forms.Label();
            _numericSettingsGroupBox = new System.Windows.Forms.GroupBox();
            txtNA = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
            lblNA = new System.Windows.Forms.Label();
            txtMax = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
            txtMin = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
            chkAllowDecimal = new System.Windows.Forms.CheckBox();
            chkRequire = new System.Windows.Forms.CheckBox();
            lblMax = new System.Windows.Forms.Label();
            lblMin = new System.Windows.Forms.Label();
            _formatGroupBox = new System.Windows.Forms.GroupBox();
            cboQuestionPosition = new System.Windows.Forms.ComboBox();
            ctlQuestWidth = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            lblQuestionPositionPost = new System.Windows.Forms.Label();
            lblQuestionPositionPre = new System.Windows.Forms.Label();
            lblQuestWidth = new System.Windows.Forms.Label();
            _skipLogicTabPage = new System.Windows.Forms.TabPage();
            _mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            _tabControl.SuspendLayout();
            _questionTextTabPage.SuspendLayout();
            _questionTextTableLayoutPanel.SuspendLayout();
            _settingsTabPage.SuspendLayout();
            _settingsTableLayoutPanel.SuspendLayout();
            _numericInputBoxWidthGroupBox.SuspendLayout();
            _numericInputBoxWidthTableLayoutPanel.SuspendLayout();
            _numericSettingsGroupBox.SuspendLayout();
            _formatGroupBox.SuspendLayout();
            _skipLogicTabPage.SuspendLayout();
            _mainTableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _advancedButton
            // 
            _advancedButton.Location = new Point(98, 546);
            _advancedButton.Name = "_advancedButton";
            _advancedButton.Size = new Size(89, 25);
            _advancedButton.TabIndex = 2;
            _advancedButton.Text = "&Advanced...";
            _advancedButton.UseVisualStyleBackColor = true;
            _advancedButton.Click += AdvancedButton_Click;
            // 
            // _renameButton
            // 
            _renameButton.Location = new Point(3, 546);
            _renameButton.Name = "_renameButton";
            _renameButton.Size = new Size(89, 25);
            _renameButton.TabIndex = 1;
            _renameButton.Text = "&Rename...";
            _renameButton.UseVisualStyleBackColor = true;
            _renameButton.Click += RenameButton_Click;
            // 
            // _previewButton
            // 
            _previewButton.Location = new Point(478, 546);
            _previewButton.Margin = new Padding(3, 3, 10, 3);
            _previewButton.Name = "_previewButton";
            _previewButton.Size = new Size(89, 25);
            _previewButton.TabIndex = 3;
            _previewButton.Text = "&Preview...";
            _previewButton.UseVisualStyleBackColor = true;
            _previewButton.Click += PreviewButton_Click;
            // 
            // _cancelButton
            // 
            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Location = new Point(675, 546);
            _cancelButton.Margin = new Padding(3, 3, 10, 3);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new Size(89, 25);
            _cancelButton.TabIndex = 5;
            _cancelButton.Text = "&Cancel";
            _cancelButton.UseVisualStyleBackColor = true;
            _cancelButton.Click += CancelButton_Click;
            // 
            // _okButton
            // 
            _okButton.Location = new Point(580, 546);
            _okButton.Name = "_okButton";
            _okButton.Size = new Size(89, 25);
            _okButton.TabIndex = 4;
            _okButton.Text = "&OK";
            _okButton.UseVisualStyleBackColor = true;
            _okButton.Click += OkButton_Click;
            // 
            // _skipEditorView
            // 
            _skipEditorView.Dock = DockStyle.Fill;
            _skipEditorView.Location = new Point(0, 0);
            _skipEditorView.Name = "_skipEditorView";
            _skipEditorView.Size = new Size(760, 488);
            _skipEditorView.TabIndex = 0;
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
            _tabControl.Size = new Size(768, 537);
            _tabControl.TabIndex = 0;
            // 
            // _questionTextTabPage
            // 
            _questionTextTabPage.Controls.Add(_questionTextTableLayoutPanel);
            _questionTextTabPage.Location = new Point(4, 22);
            _questionTextTabPage.Name = "_questionTextTabPage";
            _questionTextTabPage.Size = new Size(760, 511);
            _questionTextTabPage.TabIndex = 0;
            _questionTextTabPage.Text = "Question Text";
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
            _questionTextTableLayoutPanel.Size = new Size(760, 511);
            _questionTextTableLayoutPanel.TabIndex = 0;
            // 
            // _header1FormattedTextEditorControl
            // 
            _header1FormattedTextEditorControl.Dock = DockStyle.Fill;
            _header1FormattedTextEditorControl.Label = "Header 1";
            _header1FormattedTextEditorControl.Location = new Point(3, 3);
            _header1FormattedTextEditorControl.Name = "_header1FormattedTextEditorControl";
            _header1FormattedTextEditorControl.Size = new Size(754, 121);
            _header1FormattedTextEditorControl.TabIndex = 0;
            // 
            // _footerFormattedTextEditorControl
            // 
            _footerFormattedTextEditorControl.Dock = DockStyle.Fill;
            _footerFormattedTextEditorControl.Label = "Footer";
            _footerFormattedTextEditorControl.Location = new Point(3, 384);
            _footerFormattedTextEditorControl.Name = "_footerFormattedTextEditorControl";
            _footerFormattedTextEditorControl.Size = new Size(754, 124);
            _footerFormattedTextEditorControl.TabIndex = 3;
            // 
            // _header2FormattedTextEditorControl
            // 
            _header2FormattedTextEditorControl.Dock = DockStyle.Fill;
            _header2FormattedTextEditorControl.Label = "Header 2";
            _header2FormattedTextEditorControl.Location = new Point(3, 130);
            _header2FormattedTextEditorControl.Name = "_header2FormattedTextEditorControl";
            _header2FormattedTextEditorControl.Size = new Size(754, 121);
            _header2FormattedTextEditorControl.TabIndex = 1;
            // 
            // _questionFormattedTextEditorControl
            // 
            _questionFormattedTextEditorControl.Dock = DockStyle.Fill;
            _questionFormattedTextEditorControl.Label = "Question";
            _questionFormattedTextEditorControl.Location = new Point(3, 257);
            _questionFormattedTextEditorControl.Name = "_questionFormattedTextEditorControl";
            _questionFormattedTextEditorControl.Size = new Size(754, 121);
            _questionFormattedTextEditorControl.TabIndex = 2;
            // 
            // _settingsTabPage
            // 
            _settingsTabPage.Controls.Add(_settingsTableLayoutPanel);
            _settingsTabPage.Location = new Point(4, 22);
            _settingsTabPage.Name = "_settingsTabPage";
            _settingsTabPage.Size = new Size(760, 511);
            _settingsTabPage.TabIndex = 1;
            _settingsTabPage.Text = "Settings";
            // 
            // _settingsTableLayoutPanel
            // 
            _settingsTableLayoutPanel.ColumnCount = 1;
            _settingsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _settingsTableLayoutPanel.Controls.Add(_numericInputBoxWidthGroupBox, 0, 2);
            _settingsTableLayoutPanel.Controls.Add(_numericSettingsGroupBox, 0, 0);
            _settingsTableLayoutPanel.Controls.Add(_formatGroupBox, 0, 1);
            _settingsTableLayoutPanel.Dock = DockStyle.Fill;
            _settingsTableLayoutPanel.Location = new Point(0, 0);
            _settingsTableLayoutPanel.Name = "_settingsTableLayoutPanel";
            _settingsTableLayoutPanel.RowCount = 4;
            _settingsTableLayoutPanel.RowStyles.Add(new RowStyle());
            _settingsTableLayoutPanel.RowStyles.Add(new RowStyle());
            _settingsTableLayoutPanel.RowStyles.Add(new RowStyle());
            _settingsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _settingsTableLayoutPanel.Size = new Size(760, 511);
            _settingsTableLayoutPanel.TabIndex = 2;
            // 
            // _numericInputBoxWidthGroupBox
            // 
            _numericInputBoxWidthGroupBox.Controls.Add(_numericInputBoxWidthTableLayoutPanel);
            _numericInputBoxWidthGroupBox.Dock = DockStyle.Fill;
            _numericInputBoxWidthGroupBox.Location = new Point(3, 306);
            _numericInputBoxWidthGroupBox.Name = "_numericInputBoxWidthGroupBox";
            _numericInputBoxWidthGroupBox.Padding = new Padding(5, 3, 3, 3);
            _numericInputBoxWidthGroupBox.Size = new Size(754, 80);
            _numericInputBoxWidthGroupBox.TabIndex = 2;
            _numericInputBoxWidthGroupBox.TabStop = false;
            _numericInputBoxWidthGroupBox.Text = "Input Box Width (optional)";
            // 
            // _numericInputBoxWidthTableLayoutPanel
            // 
            _numericInputBoxWidthTableLayoutPanel.ColumnCount = 2;
            _numericInputBoxWidthTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _numericInputBoxWidthTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _numericInputBoxWidthTableLayoutPanel.Controls.Add(_numericInputBoxWidthScriptTextBox, 1, 1);
            _numericInputBoxWidthTableLayoutPanel.Controls.Add(_numericInputBoxWidthInstructionsLabel, 0, 0);
            _numericInputBoxWidthTableLayoutPanel.Controls.Add(_numericInputBoxWidthLabel, 0, 1);
            _numericInputBoxWidthTableLayoutPanel.Dock = DockStyle.Fill;
            _numericInputBoxWidthTableLayoutPanel.Location = new Point(5, 16);
            _numericInputBoxWidthTableLayoutPanel.Name = "_numericInputBoxWidthTableLayoutPanel";
            _numericInputBoxWidthTableLayoutPanel.RowCount = 3;
            _numericInputBoxWidthTableLayoutPanel.RowStyles.Add(new RowStyle());
            _numericInputBoxWidthTableLayoutPanel.RowStyles.Add(new RowStyle());
            _numericInputBoxWidthTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _numericInputBoxWidthTableLayoutPanel.Size = new Size(746, 61);
            _numericInputBoxWidthTableLayoutPanel.TabIndex = 0;
            // 
            // _numericInputBoxWidthScriptTextBox
            // 
            _numericInputBoxWidthScriptTextBox.AllowDecimal = false;
            _numericInputBoxWidthScriptTextBox.AllowEmpty = false;
            _numericInputBoxWidthScriptTextBox.AllowNegative = true;
            _numericInputBoxWidthScriptTextBox.HtmlToolbar = false;
            _numericInputBoxWidthScriptTextBox.Location = new Point(168, 39);
            _numericInputBoxWidthScriptTextBox.Name = "_numericInputBoxWidthScriptTextBox";
            _numericInputBoxWidthScriptTextBox.Numeric = false;
            _numericInputBoxWidthScriptTextBox.Size = new Size(145, 22);
            _numericInputBoxWidthScriptTextBox.TabIndex = 2;
            // 
            // _numericInputBoxWidthInstructionsLabel
            // 
            _numericInputBoxWidthInstructionsLabel.AutoSize = true;
            _numericInputBoxWidthTableLayoutPanel.SetColumnSpan(_numericInputBoxWidthInstructionsLabel, 2);
            _numericInputBoxWidthInstructionsLabel.Dock = DockStyle.Fill;
            _numericInputBoxWidthInstructionsLabel.Location = new Point(3, 0);
            _numericInputBoxWidthInstructionsLabel.Margin = new Padding(3, 0, 3, 10);
            _numericInputBoxWidthInstructionsLabel.Name = "_numericInputBoxWidthInstructionsLabel";
            _numericInputBoxWidthInstructionsLabel.Size = new Size(740, 26);
            _numericInputBoxWidthInstructionsLabel.TabIndex = 0;
            _numericInputBoxWidthInstructionsLabel.Text = resources.GetString("_numericInputBoxWidthInstructionsLabel.Text");
            // 
            // _numericInputBoxWidthLabel
            // 
            _numericInputBoxWidthLabel.AutoSize = true;
            _numericInputBoxWidthLabel.Dock = DockStyle.Fill;
            _numericInputBoxWidthLabel.Location = new Point(20, 36);
            _numericInputBoxWidthLabel.Margin = new Padding(20, 0, 3, 0);
            _numericInputBoxWidthLabel.Name = "_numericInputBoxWidthLabel";
            _numericInputBoxWidthLabel.Size = new Size(142, 28);
            _numericInputBoxWidthLabel.TabIndex = 1;
            _numericInputBoxWidthLabel.Text = "Input Box Width (characters)";
            _numericInputBoxWidthLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _numericSettingsGroupBox
            // 
            _numericSettingsGroupBox.Controls.Add(txtNA);
            _numericSettingsGroupBox.Controls.Add(lblNA);
            _numericSettingsGroupBox.Controls.Add(txtMax);
            _numericSettingsGroupBox.Controls.Add(txtMin);
            _numericSettingsGroupBox.Controls.Add(chkAllowDecimal);
            _numericSettingsGroupBox.Controls.Add(chkRequire);
            _numericSettingsGroupBox.Controls.Add(lblMax);
            _numericSettingsGroupBox.Controls.Add(lblMin);
            _numericSettingsGroupBox.Dock = DockStyle.Fill;
            _numericSettingsGroupBox.Location = new Point(3, 3);
            _numericSettingsGroupBox.Name = "_numericSettingsGroupBox";
            _numericSettingsGroupBox.Size = new Size(754, 178);
            _numericSettingsGroupBox.TabIndex = 0;
            _numericSettingsGroupBox.TabStop = false;
            _numericSettingsGroupBox.Text = "Numeric Settings";
            // 
            // txtNA
            // 
            txtNA.AllowDecimal = false;
            txtNA.AllowEmpty = true;
            txtNA.AllowNegative = true;
            txtNA.HtmlToolbar = false;
            txtNA.Location = new Point(166, 134);
            txtNA.Name = "txtNA";
            txtNA.Numeric = false;
            txtNA.Size = new Size(185, 22);
            txtNA.TabIndex = 7;
            // 
            // lblNA
            // 
            lblNA.Location = new Point(6, 139);
            lblNA.Name = "lblNA";
            lblNA.Size = new Size(153, 17);
            lblNA.TabIndex = 6;
            lblNA.Text = "Don't Know / Refuse";
            lblNA.TextAlign = ContentAlignment.TopRight;
            // 
            // txtMax
            // 
            txtMax.AllowDecimal = false;
            txtMax.AllowEmpty = false;
            txtMax.AllowNegative = true;
            txtMax.HtmlToolbar = false;
            txtMax.Location = new Point(166, 103);
            txtMax.Name = "txtMax";
            txtMax.Numeric = false;
            txtMax.Size = new Size(185, 22);
            txtMax.TabIndex = 5;
            // 
            // txtMin
            // 
            txtMin.AllowDecimal = false;
            txtMin.AllowEmpty = false;
            txtMin.AllowNegative = true;
            txtMin.HtmlToolbar = false;
            txtMin.Location = new Point(166, 71);
            txtMin.Name = "txtMin";
            txtMin.Numeric = false;
            txtMin.Size = new Size(185, 22);
            txtMin.TabIndex = 3;
            // 
            // chkAllowDecimal
            // 
            chkAllowDecimal.AutoSize = true;
            chkAllowDecimal.Location = new Point(166, 47);
            chkAllowDecimal.Name = "chkAllowDecimal";
            chkAllowDecimal.Size = new Size(135, 17);
            chkAllowDecimal.TabIndex = 1;
            chkAllowDecimal.Text = "Allow Decimal Answers";
            chkAllowDecimal.UseVisualStyleBackColor = true;
            // 
            // chkRequire
            // 
            chkRequire.AutoSize = true;
            chkRequire.Location = new Point(166, 24);
            chkRequire.Name = "chkRequire";
            chkRequire.Size = new Size(114, 17);
            chkRequire.TabIndex = 0;
            chkRequire.Text = "Require Response";
            chkRequire.UseVisualStyleBackColor = true;
            // 
            // lblMax
            // 
            lblMax.Location = new Point(15, 108);
            lblMax.Name = "lblMax";
            lblMax.Size = new Size(144, 17);
            lblMax.TabIndex = 4;
            lblMax.Text = "Maximum Value";
            lblMax.TextAlign = ContentAlignment.TopRight;
            // 
            // lblMin
            // 
            lblMin.Location = new Point(12, 75);
            lblMin.Name = "lblMin";
            lblMin.Size = new Size(147, 17);
            lblMin.TabIndex = 2;
            lblMin.Text = "Minimum Value";
            lblMin.TextAlign = ContentAlignment.TopRight;
            // 
            // _formatGroupBox
            // 
            _formatGroupBox.Controls.Add(cboQuestionPosition);
            _formatGroupBox.Controls.Add(ctlQuestWidth);
            _formatGroupBox.Controls.Add(lblQuestionPositionPost);
            _formatGroupBox.Controls.Add(lblQuestionPositionPre);
            _formatGroupBox.Controls.Add(lblQuestWidth);
            _formatGroupBox.Dock = DockStyle.Fill;
            _formatGroupBox.Location = new Point(3, 187);
            _formatGroupBox.Name = "_formatGroupBox";
            _formatGroupBox.Size = new Size(754, 113);
            _formatGroupBox.TabIndex = 1;
            _formatGroupBox.TabStop = false;
            _formatGroupBox.Text = "Format";
            // 
            // cboQuestionPosition
            // 
            cboQuestionPosition.DropDownStyle = ComboBoxStyle.DropDownList;
            cboQuestionPosition.Items.AddRange(new object[] { "Left", "Right" });
            cboQuestionPosition.Location = new Point(168, 64);
            cboQuestionPosition.Name = "cboQuestionPosition";
            cboQuestionPosition.Size = new Size(81, 21);
            cboQuestionPosition.TabIndex = 3;
            // 
            // ctlQuestWidth
            // 
            ctlQuestWidth.Location = new Point(168, 31);
            ctlQuestWidth.MaxLength = 4;
            ctlQuestWidth.Name = "ctlQuestWidth";
            ctlQuestWidth.Size = new Size(41, 20);
            ctlQuestWidth.TabIndex = 1;
            ctlQuestWidth.Text = "0";
            ctlQuestWidth.TextAlign = HorizontalAlignment.Right;
            // 
            // lblQuestionPositionPost
            // 
            lblQuestionPositionPost.AutoSize = true;
            lblQuestionPositionPost.Location = new Point(256, 66);
            lblQuestionPositionPost.Name = "lblQuestionPositionPost";
            lblQuestionPositionPost.Size = new Size(62, 13);
            lblQuestionPositionPost.TabIndex = 4;
            lblQuestionPositionPost.Text = "of input box";
            // 
            // lblQuestionPositionPre
            // 
            lblQuestionPositionPre.Location = new Point(12, 66);
            lblQuestionPositionPre.Name = "lblQuestionPositionPre";
            lblQuestionPositionPre.Size = new Size(149, 17);
            lblQuestionPositionPre.TabIndex = 2;
            lblQuestionPositionPre.Text = "Position question";
            lblQuestionPositionPre.TextAlign = ContentAlignment.TopRight;
            // 
            // lblQuestWidth
            // 
            lblQuestWidth.Location = new Point(9, 33);
            lblQuestWidth.Name = "lblQuestWidth";
            lblQuestWidth.Size = new Size(153, 17);
            lblQuestWidth.TabIndex = 0;
            lblQuestWidth.Text = "Question Width (pixels)";
            lblQuestWidth.TextAlign = ContentAlignment.TopRight;
            // 
            // _skipLogicTabPage
            // 
            _skipLogicTabPage.Controls.Add(_skipEditorView);
            _skipLogicTabPage.Location = new Point(4, 22);
            _skipLogicTabPage.Name = "_skipLogicTabPage";
            _skipLogicTabPage.Size = new Size(760, 488);
            _skipLogicTabPage.TabIndex = 2;
            _skipLogicTabPage.Text = "Skip Logic";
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
            _mainTableLayoutPanel.Controls.Add(_previewButton, 3, 1);
            _mainTableLayoutPanel.Controls.Add(_okButton, 4, 1);
            _mainTableLayoutPanel.Controls.Add(_advancedButton, 1, 1);
            _mainTableLayoutPanel.Dock = DockStyle.Fill;
            _mainTableLayoutPanel.Location = new Point(5, 5);
            _mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            _mainTableLayoutPanel.RowCount = 2;
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            _mainTableLayoutPanel.Size = new Size(774, 574);
            _mainTableLayoutPanel.TabIndex = 0;
            // 
            // NumericQuestionSettingsForm
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            ClientSize = new Size(784, 584);
            ControlBox = false;
            Controls.Add(_mainTableLayoutPanel);
            MinimumSize = new Size(800, 600);
            Name = "NumericQuestionSettingsForm";
            Padding = new Padding(5);
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Show;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Numeric Question";
            HelpRequested += NumericQuestionSettingsForm_HelpRequested;
            _tabControl.ResumeLayout(false);
            _questionTextTabPage.ResumeLayout(false);
            _questionTextTableLayoutPanel.ResumeLayout(false);
            _settingsTabPage.ResumeLayout(false);
            _settingsTableLayoutPanel.ResumeLayout(false);
            _numericInputBoxWidthGroupBox.ResumeLayout(false);
            _numericInputBoxWidthTableLayoutPanel.ResumeLayout(false);
            _numericInputBoxWidthTableLayoutPanel.PerformLayout();
            _numericSettingsGroupBox.ResumeLayout(false);
            _numericSettingsGroupBox.PerformLayout();
            _formatGroupBox.ResumeLayout(false);
            _formatGroupBox.PerformLayout();
            _skipLogicTabPage.ResumeLayout(false);
            _mainTableLayoutPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Disposed in Dispose only when it is non-null.
        /// </summary>
        private IContainer components;
        private Controls.SkipEditorView _skipEditorView;
        private TabPage _questionTextTabPage;
        private TabPage _settingsTabPage;
        private TabPage _skipLogicTabPage;
        private TabControl _tabControl;
        private Controls.FormattedTextEditorControl _footerFormattedTextEditorControl;
        private Controls.FormattedTextEditorControl _questionFormattedTextEditorControl;
        private Controls.FormattedTextEditorControl _header2FormattedTextEditorControl;
        private Controls.FormattedTextEditorControl _header1FormattedTextEditorControl;
        private GroupBox _formatGroupBox;
        /// <summary>
        /// Its items are Left then Right, and Initialize and Save depend on that order for mapping
        /// indexes 0 and 1.
        /// </summary>
        private ComboBox cboQuestionPosition;
        /// <summary>
        /// MaxLength 4 limits the typed width to four characters.
        /// </summary>
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox ctlQuestWidth;
        private Label lblQuestionPositionPost;
        private Label lblQuestionPositionPre;
        private Label lblQuestWidth;
        private GroupBox _numericSettingsGroupBox;
        /// <summary>
        /// Checked in Verify against the decimal rule, and compared with the minimum when both are
        /// plain numbers.
        /// </summary>
        private Controls.ScriptTextBox txtMax;
        private Controls.ScriptTextBox txtMin;
        private Label lblMax;
        private Label lblMin;
        /// <summary>
        /// Read at verify time for all three bounds boxes and saved as the question's decimal
        /// setting.
        /// </summary>
        private CheckBox chkAllowDecimal;
        private CheckBox chkRequire;
        private Button _advancedButton;
        private Button _renameButton;
        private Button _previewButton;
        private Button _cancelButton;
        private Button _okButton;
        /// <summary>
        /// The don't-know value. When min, max and this value are all plain numbers, Verify
        /// requires it to lie outside the range they set.
        /// </summary>
        private Controls.ScriptTextBox txtNA;
        private Label lblNA;
        private TableLayoutPanel _mainTableLayoutPanel;
        private TableLayoutPanel _questionTextTableLayoutPanel;
        private TableLayoutPanel _settingsTableLayoutPanel;
        private GroupBox _numericInputBoxWidthGroupBox;
        private TableLayoutPanel _numericInputBoxWidthTableLayoutPanel;
        /// <summary>
        /// Optional width, which must be above zero when given. Verify compares it against 0 with
        /// its own label text.
        /// </summary>
        private Controls.ScriptTextBox _numericInputBoxWidthScriptTextBox;
        private Label _numericInputBoxWidthInstructionsLabel;
        private Label _numericInputBoxWidthLabel;
    }
}
