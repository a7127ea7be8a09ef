/*
 * Edits one ranking question in a tabbed dialog. Initialize binds a RankingQuestion and its
 * project, and the Load handler copies the question's fields into the controls. Checking a format
 * radio button fires its CheckedChanged handler, which swaps the graphic page, the settings page
 * and the visible label rows. OK, Preview and the skip editor's callback each run Verify and then
 * Save. Verify stops at the first broken rule and jumps to that tab, and Save writes the control
 * values back into the same question object. The Advanced and Format Settings buttons pass further
 * properties through sub-dialogs, which write into Question only when they return true.
 */
using System;
using ActiproSoftware.SyntaxEditor;
using Newtonsoft.Json.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using NumericTextBox = BRASATEC.Desktop.WinForms.Core.NumericTextBox;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// No copy of the question is kept. Save, the sub-dialogs and the editor callbacks all write
    /// into the RankingQuestion passed to Initialize, so a caller holding that object sees the
    /// changes as soon as they are made.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class RankingForm : System.Windows.Forms.Form, IPreviewableForm
    {
        /// <summary>
        /// These indices must match the order in which the tab pages are added to _tabControl.
        /// Verify uses them to jump to the failing tab, and tabSettings_SelectedIndexChanged uses
        /// them to pick the help topic.
        /// </summary>
        private const int m_lQuestionTextTab = 0;
        /// <summary>
        /// The Response Options tab. Verify switches to it when the list control rejects its
        /// contents, and leaves the focus to that control.
        /// </summary>
        private const int m_lResponseOptionsTab = 1;
        private const int m_lSettingsTab = 2;
        /// <summary>
        /// The Skip Logic page is the fourth one added to _tabControl in InitializeComponent, which
        /// gives index 3.
        /// </summary>
        private const int m_lSkipLogicTab = 3;
        /// <summary>
        /// All three data tabs share one help topic. The skip logic tab uses its own id, set inline
        /// in tabSettings_SelectedIndexChanged.
        /// </summary>
        private const string m_strQuestionTextTabHelpId = "ranking-questions";
        /// <summary>
        /// This id is also passed to the list control's Initialize in the Load handler, so that
        /// control gets the same topic.
        /// </summary>
        private const string m_strResponseOptionsTabHelpId = "ranking-questions";
        private const string m_strSettingsTabHelpId = "ranking-questions";

        /// <summary>
        /// Set only by Initialize and null until then. The list lookups, rename, preview cloning,
        /// the script text boxes, the text editors and the Advanced dialog all read it.
        /// </summary>
        private ILighthouseProject _lighthouseProject;

        #region Constructors / Initializers

        /// <summary>
        /// The form is unusable until Initialize has run. The Load handler reads Question and
        /// _lighthouseProject, so Initialize must be called before the form is shown.
        /// </summary>
        public RankingForm()
        {
            // Builds the control tree and attaches every handler. No question data is read yet, so
            // controls hold designer values such as "0" in the column and width boxes until the
            // Load handler runs.
            InitializeComponent();
        }

        /// <summary>
        /// Binds the dialog to the question it edits. The question object itself is changed by
        /// Save, by the Advanced and Format Settings dialogs, and by the text editor callbacks.
        /// Nothing here works on a copy.
        /// </summary>
        public void Initialize(RankingQuestion rankingQuestion, ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;
            // Question must be assigned before the next statement, because the skip editor's
            // Initialize reads Question.Name and Question.Skips.
            Question = rankingQuestion;

            // QueryVerify lets the skip editor ask the form to validate and save before it acts.
            // This means skip logic work can write the current field values into Question.
            this._skipEditorView.Initialize(Question.Name, _lighthouseProject, Question.Skips, QueryVerify);
        }

        #endregion

        /// <summary>
        /// The private setter means only Initialize replaces the reference. Every other path
        /// changes the object it points to.
        /// </summary>
        public RankingQuestion Question { get; private set; }

        /// <summary>
        /// The Load handler and tabSettings_SelectedIndexChanged overwrite this, and the
        /// HelpRequested handler reads it when F1 is pressed.
        /// </summary>
        public string HelpContextId { get; set; }

        /// <summary>
        /// Checks each tab in a fixed order: response options, ranking counts and columns, drag and
        /// drop count, then skip logic. It stops at the first failure, switches to the failing tab
        /// and focuses the offending field. Only the first problem is reported per call.
        /// </summary>
        public bool Verify()
        {
            // The list control's verdict is taken as it is. On failure only the tab is switched,
            // and no field here gets focus.
            if (!_responseOptionsQuestionListUserControl.Verify())
            {
                _tabControl.SelectedIndex = m_lResponseOptionsTab;
                return false;
            }

            // Column and range checks apply only to the numeric and dropdown formats. Values typed
            // while a drag and drop format is selected are not checked here.
            if (_numericInputBoxesRadioButton.Checked || _comboBoxesRadioButton.Checked)
            {
                // The numeric check comes first, so the integer conversion of Value in the next
                // step runs only after the text passed it.
                if (!txtNumColumns.VerifyIsNumeric(lblNumColumns.Text))
                {
                    _tabControl.SelectedIndex = m_lSettingsTab;
                    txtNumColumns.Focus();
                    return false;

                }

                // VerifyNumCols compares against the current response option count. With zero
                // options it accepts any column value, so this check only bites once the list has
                // items.
                if (!VerifyNumCols(Convert.ToInt32(txtNumColumns.Value)))
                {
                    _tabControl.SelectedIndex = m_lSettingsTab;
                    txtNumColumns.Focus();
                    return false;
                }

                // With All checked, the min and max boxes are disabled by
                // optRankAllItems_CheckedChanged and are skipped here entirely, even if they hold
                // text.
                if (optRankSomeItems.Checked)
                {
                    // A range cannot be checked against a list with no items. The bounds below
                    // would be 0..0 and 1..0.
                    if (GetRespNumOpts() == 0)
                    {
                        _tabControl.SelectedIndex = m_lSettingsTab;
                        optRankSomeItems.Focus();
                        // The message is built from the radio button's caption, so it follows the
                        // designer text. It is shown through the application's dialog service with
                        // a single OK choice.
                        LighthouseApplicationSingleton.Instance.DialogService.Present(optRankSomeItems.Text + " cannot be selected when there are no response options.", "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None);
                        return false;
                    }

                    // This is a text comparison on the trimmed input. Only a literal "0" is
                    // caught, so values such as "00" or an expression are not rejected by this
                    // step.
                    if (_requireResponseCheckBox.Checked && txtMinRankNumItems.Text.Trim() == "0")
                    {
                        _tabControl.SelectedIndex = m_lSettingsTab;
                        _requireResponseCheckBox.Focus();
                        LighthouseApplicationSingleton.Instance.DialogService.Present(_requireResponseCheckBox.Text + " cannot be checked when the minimum number of items to rank is 0.", "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None);
                        return false;
                    }

                    // The minimum may be 0 when Require Response is off, but it may not exceed the
                    // option count. For example, with 5 options the allowed minimum is 0..5 and
                    // the maximum is 1..5.
                    if (!txtMinRankNumItems.VerifyBetween(lblMinRankNumItems.Text, 0, GetRespNumOpts()))
                    {
                        _tabControl.SelectedIndex = m_lSettingsTab;
                        txtMinRankNumItems.Focus();
                        return false;
                    }

                    // For example, with 3 options a maximum of 0 or 4 fails here, and 1 through 3
                    // passes.
                    if (!txtMaxRankNumItems.VerifyBetween(lblMaxRankNumItems.Text, 1, GetRespNumOpts()))
                    {
                        _tabControl.SelectedIndex = m_lSettingsTab;
                        txtMaxRankNumItems.Focus();
                        return false;
                    }

                    // The min <= max check runs only when the maximum parses as a plain number.
                    // The boxes are script text boxes, so a non-numeric maximum skips this
                    // comparison.
                    if (NumericHelpers.IsDouble(txtMaxRankNumItems.Text, false))
                    {
                        // For example, a minimum of "3" with a maximum of "2" fails, while "2"
                        // with "2" passes.
                        if (!txtMinRankNumItems.VerifyLessThanOrEqual(lblMinRankNumItems.Text, NumericHelpers.ToDouble(txtMaxRankNumItems.Text, false)))
                        {
                            _tabControl.SelectedIndex = m_lSettingsTab;
                            txtMinRankNumItems.Focus();
                            return false;
                        }
                    }
                }
            }

            // Only the container format with Partial selected needs a count. Sort Vertically and
            // Sort Horizontally skip this block even when Partial is checked.
            if (_dragAndDropContainerRadioButton.Checked && optDragDropRankPartial.Checked)
            {
                // GetRespNumOpts is called again for each check and is not cached, so each call
                // reads the list currently held by the list control.
                if (GetRespNumOpts() == 0)
                {
                    _tabControl.SelectedIndex = m_lSettingsTab;
                    optDragDropRankPartial.Focus();
                    LighthouseApplicationSingleton.Instance.DialogService.Present(optDragDropRankPartial.Text + " cannot be selected when there are no response options.", "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None);
                    return false;
                }

                // The partial count must be at least 1 and at most the number of response options.
                // For example, with 4 options the range is 1..4.
                if (!txtDragDropRankNumItems.VerifyBetween(fraDragDropNumItems.Text, 1, GetRespNumOpts()))
                {
                    _tabControl.SelectedIndex = m_lSettingsTab;
                    txtDragDropRankNumItems.Focus();
                    return false;
                }
            }

            // Skip logic is checked last, so the earlier field errors are shown first.
            if(!_skipEditorView.Verify())
            {
                _tabControl.SelectedIndex = m_lSkipLogicTab;
                return false;
            }

            // Reached only when every check that applied has passed. The numeric checks are
            // skipped for drag and drop formats, and the partial count is skipped for the sort
            // styles.
            return true;
        }

        /// <summary>
        /// Copies the control values into Question. Run Verify first, because this method does no
        /// checking of its own.
        /// </summary>
        public void Save()
        {

            // The header, question and footer text are taken whole from their editors, replacing
            // the objects Question held before.
            Question.Header1Text = this._header1FormattedTextEditorControl.FormattedText;
            Question.Header2Text = this._header2FormattedTextEditorControl.FormattedText;
            Question.QuestionText = this._questionFormattedTextEditorControl.FormattedText;
            Question.FooterText = this._footerFormattedTextEditorControl.FormattedText;
            // The list control saves its own state before its label is read back on the next line.
            _responseOptionsQuestionListUserControl.Save();
            Question.RespOptsListName = _responseOptionsQuestionListUserControl.ListLabel;
            Question.RespOptFormat = _responseOptionFormatMiniFormattedTextEditorControl.FormattedText;
            // Randomization is stored only for predefined lists. For constructed lists the
            // checkbox is hidden and Question keeps whatever value it already had.
            if (_responseOptionsQuestionListUserControl.List.ListType == QListType.Predefined)
            {
                Question.RandomizeRespOpts = _randomizeOptionsCheckBox.Checked;
            }
            Question.RequireResponse = _requireResponseCheckBox.Checked;
            Question.QuestWidth = _questionWidthNumericTextBox.Text;
            // RankType follows the checked radio button. If none is checked, RankTypeToEnum
            // supplies a new question's default.
            Question.RankType = RankTypeToEnum();
            // The column count is written only for numeric and dropdown formats. For drag and drop
            // formats the stored value is left unchanged.
            if (_comboBoxesRadioButton.Checked || _numericInputBoxesRadioButton.Checked)
            {
                // Verify checked this box only for the same two formats that reach this line, so
                // the conversion runs on a value that passed VerifyIsNumeric and VerifyNumCols.
                Question.NumColumns = Convert.ToInt32(txtNumColumns.Value);
            }
            // The default text is stored whatever format is selected, although its box is shown
            // only when Dropdowns is chosen.
            Question.ComboDefaultText = txtComboDefaultText.Text;
            // When All is chosen, the min and max fields are not written, so the stored range
            // survives for a later switch back to Range.
            if (optRankAllItems.Checked)
            {
                Question.RankAllItems = true;
            }
            else
            {
                Question.RankAllItems = false;
                Question.MinRankNumItems = txtMinRankNumItems.Text;
                Question.MaxRankNumItems = txtMaxRankNumItems.Text;
            }
            // One-click ranking is saved for every format, including the container style, where
            // its checkbox is hidden.
            Question.DragAndDropOneClickRank = chkOneClickRank.Checked;
            // The same rule applies to the drag and drop count: with All selected, the stored
            // partial count is kept.
            if (optDragDropRankAll.Checked)
            {
                Question.DragAndDropRankAllItems = true;
            }
            else
            {
                Question.DragAndDropRankAllItems = false;
                Question.DragAndDropRankPartialItemsCount = txtDragDropRankNumItems.Text;
            }

            // The format object is assigned first, and then its Text is replaced with the typed
            // label. Reversing the two steps would discard the typed label, because the assignment
            // replaces the whole object.
            Question.DragAndDropLeftSideLabel = ctlDragAndDropLeftSideFormat.FormattedText;
            Question.DragAndDropLeftSideLabel.Text = txtDragAndDropLeftSideLabel.Text;
            Question.DragAndDropRightSideTopLabel = ctlDragAndDropRightSideTopFormat.FormattedText;
            Question.DragAndDropRightSideTopLabel.Text = txtDragAndDropRightSideTopLabel.Text;
            Question.DragAndDropRightSideBottomLabel = ctlDragAndDropRightSideBottomFormat.FormattedText;
            Question.DragAndDropRightSideBottomLabel.Text = txtDragAndDropRightSideBottomLabel.Text;
        }

        /// <summary>
        /// Previews only this question. It uses a clone of the project with its question list
        /// emptied and a clone of Question added, so the preview does not touch the project's own
        /// question list.
        /// </summary>
        public void ShowPreview()
        {
            // Cancellation and the application's ignored exception end the preview silently. Any
            // other exception reaches the caller, and cmdPreview_Click turns it into an error
            // message.
            try
            {
                // The clone starts with no questions, so the preview renders only the question
                // added on the next line.
                var newProject = _lighthouseProject.GetCloneWithEmptyQuestionList();

                newProject.QuestionManager.Add(Question.Clone());
                newProject.ShowPreview(PreviewType.Question);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Desktop.Application.Abstractions.IgnoredException)
            {
            }
        }

        /// <summary>
        /// Edits the error text, HTML head and JavaScript settings in a separate dialog. Values are
        /// copied back to Question only when that dialog returns true. A null result counts as
        /// cancel through GetValueOrDefault.
        /// </summary>
        private void cmdAdvanced_Click(System.Object sender, System.EventArgs e)
        {
            AdvancedQuestionnaireSettingsForm advancedQuestionnaireSettingsForm = new AdvancedQuestionnaireSettingsForm();

            // The project, three true flags and five current values from Question seed the dialog.
            // Nothing is read back unless it closes with true.
            advancedQuestionnaireSettingsForm.Initialize(_lighthouseProject, true, true, true, Question.ErrorString, Question.HtmlHead, Question.CallJavaScript, Question.JavaScriptCallOrder, Question.JavaScript);
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(advancedQuestionnaireSettingsForm, true).GetValueOrDefault())
            {
                Question.ErrorString = advancedQuestionnaireSettingsForm.ErrorText;
                Question.HtmlHead = advancedQuestionnaireSettingsForm.HtmlHead;
                Question.CallJavaScript = advancedQuestionnaireSettingsForm.CallJavaScript;
                Question.JavaScriptCallOrder = advancedQuestionnaireSettingsForm.JavaScriptCallOrder;
                Question.JavaScript = advancedQuestionnaireSettingsForm.JavaScript;
            }
        }

        /// <summary>
        /// Closes without calling Save. Changes already written to Question by Preview, the
        /// sub-dialogs or skip logic verification remain in the object.
        /// </summary>
        private void cmdCancel_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            // The Cancel button also has DialogResult.Cancel set in the designer, so the form
            // closes and reports Cancel to the code that showed it.
            Close();
        }
        /// <summary>
        /// Round-trips the drag and drop styling through a separate dialog. The current format from
        /// the radio buttons is passed in, not the saved RankType. Values are written back only on
        /// a true result.
        /// </summary>
        private void cmdDragDropAdditionalSettings_Click(System.Object sender, System.EventArgs e)
        {
            // A fresh settings form is made on each click. Each style property is copied in from
            // Question, and on a true result copied back out in the same order.
            RankingQuestionAdditionalDragAndDropSettingsForm settingsForm =
                new RankingQuestionAdditionalDragAndDropSettingsForm();

            // RankType is sent in but not copied back, so this dialog cannot change the chosen
            // format.
            settingsForm.RankType = RankTypeToEnum();
            settingsForm.DragAndDropResponseOptionHeight = Question.DragAndDropResponseOptionHeight;
            settingsForm.DragAndDropResponseOptionWidth = Question.DragAndDropResponseOptionWidth;
            settingsForm.DragAndDropResponseOptionPadding = Question.DragAndDropResponseOptionPadding;
            settingsForm.DragAndDropResponseOptionJustification = Question.DragAndDropResponseOptionJustification;
            settingsForm.DragAndDropUnrankedOpacity = Question.DragAndDropUnrankedOpacity;
            settingsForm.DragAndDropDisplayRankNumber = Question.DragAndDropDisplayRankNumber;
            settingsForm.DragAndDropRankNumberTextColor = Question.DragAndDropRankNumberTextColor;
            settingsForm.DragAndDropRankNumberBackgroundColor = Question.DragAndDropRankNumberBackgroundColor;
            settingsForm.DragAndDropRankNumberBorderColor = Question.DragAndDropRankNumberBorderColor;
            settingsForm.DragAndDropRankNumberBorderWidth = Question.DragAndDropRankNumberBorderWidth;
            settingsForm.DragAndDropDisplayItemBackgroundBorder = Question.DragAndDropDisplayItemBackgroundBorder;
            settingsForm.DragAndDropItemBackgroundColor = Question.DragAndDropItemBackgroundColor;
            settingsForm.DragAndDropItemBorderColor = Question.DragAndDropItemBorderColor;
            settingsForm.DragAndDropItemBorderWidth = Question.DragAndDropItemBorderWidth;
            settingsForm.DragAndDropDisplayLeftContainerBackgroundBorder =
                Question.DragAndDropDisplayLeftContainerBackgroundBorder;
            settingsForm.DragAndDropLeftContainerBackgroundColor = Question.DragAndDropLeftContainerBackgroundColor;
            settingsForm.DragAndDropLeftContainerBorderColor = Question.DragAndDropLeftContainerBorderColor;
            settingsForm.DragAndDropLeftContainerBorderWidth = Question.DragAndDropLeftContainerBorderWidth;
            settingsForm.DragAndDropDisplayRightContainerBackgroundBorder =
                Question.DragAndDropDisplayRightContainerBackgroundBorder;
            settingsForm.DragAndDropRightContainerBackgroundColor = Question.DragAndDropRightContainerBackgroundColor;
            settingsForm.DragAndDropRightContainerBorderColor = Question.DragAndDropRightContainerBorderColor;
            settingsForm.DragAndDropRightContainerBorderWidth = Question.DragAndDropRightContainerBorderWidth;
            settingsForm.DragAndDropContainerWidth = Question.DragAndDropContainerWidth;

            // A property added to the dialog needs a line in both blocks. With only the first, its
            // edits would be shown but never stored.
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(settingsForm, true).GetValueOrDefault())
            {
                Question.DragAndDropResponseOptionHeight = settingsForm.DragAndDropResponseOptionHeight;
                Question.DragAndDropResponseOptionWidth = settingsForm.DragAndDropResponseOptionWidth;
                Question.DragAndDropResponseOptionPadding = settingsForm.DragAndDropResponseOptionPadding;
                Question.DragAndDropResponseOptionJustification = settingsForm.DragAndDropResponseOptionJustification;
                Question.DragAndDropUnrankedOpacity = settingsForm.DragAndDropUnrankedOpacity;
                Question.DragAndDropDisplayRankNumber = settingsForm.DragAndDropDisplayRankNumber;
                Question.DragAndDropRankNumberTextColor = settingsForm.DragAndDropRankNumberTextColor;
                Question.DragAndDropRankNumberBackgroundColor = settingsForm.DragAndDropRankNumberBackgroundColor;
                Question.DragAndDropRankNumberBorderColor = settingsForm.DragAndDropRankNumberBorderColor;
                Question.DragAndDropRankNumberBorderWidth = settingsForm.DragAndDropRankNumberBorderWidth;
                Question.DragAndDropDisplayItemBackgroundBorder = settingsForm.DragAndDropDisplayItemBackgroundBorder;
                Question.DragAndDropItemBackgroundColor = settingsForm.DragAndDropItemBackgroundColor;
                Question.DragAndDropItemBorderColor = settingsForm.DragAndDropItemBorderColor;
                Question.DragAndDropItemBorderWidth = settingsForm.DragAndDropItemBorderWidth;
                Question.DragAndDropDisplayLeftContainerBackgroundBorder =
                    settingsForm.DragAndDropDisplayLeftContainerBackgroundBorder;
                Question.DragAndDropLeftContainerBackgroundColor = settingsForm.DragAndDropLeftContainerBackgroundColor;
                Question.DragAndDropLeftContainerBorderColor = settingsForm.DragAndDropLeftContainerBorderColor;
                Question.DragAndDropLeftContainerBorderWidth = settingsForm.DragAndDropLeftContainerBorderWidth;
                Question.DragAndDropDisplayRightContainerBackgroundBorder =
                    settingsForm.DragAndDropDisplayRightContainerBackgroundBorder;
                Question.DragAndDropRightContainerBackgroundColor =
                    settingsForm.DragAndDropRightContainerBackgroundColor;
                Question.DragAndDropRightContainerBorderColor = settingsForm.DragAndDropRightContainerBorderColor;
                Question.DragAndDropRightContainerBorderWidth = settingsForm.DragAndDropRightContainerBorderWidth;
                Question.DragAndDropContainerWidth = settingsForm.DragAndDropContainerWidth;
            }
        }

        /// <summary>
        /// Verify must pass before Save runs. On failure the dialog stays open on the tab that
        /// failed.
        /// </summary>
        private void cmdOK_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            if (!Verify())
                return;
            Save();
            // DialogResult is set before Close, so the code that showed the form sees OK, and Save
            // has already written everything into Question.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Preview needs a valid, saved question, so it runs the same Verify and Save as OK. As a
        /// result, previewing writes the current field values into Question even if the dialog is
        /// later cancelled.
        /// </summary>
        private void cmdPreview_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            try
            {
                if (!Verify())
                {
                    return;
                }
                // Save runs before ShowPreview, so the clone made there carries the values
                // currently in the fields.
                Save();
                ShowPreview();
            }
            catch (Exception excp)
            {
                // Exceptions from Verify, Save or the preview, other than those ShowPreview
                // already ignores, end up here. The dialog stays open afterwards.
                LighthouseApplicationSingleton.Instance.DialogService.Present("The following preview error occurred:\n\n" + excp.Message,
                    "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.Error);
            }
        }

        /// <summary>
        /// Renaming changes Question.Name in the project. The list control, the skip editor and the
        /// title bar each hold the name separately, so each one is updated here.
        /// </summary>
        private void RenameButton_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            // RenameQuestion is given the project. The three updates below read Question.Name
            // after it returns, so they show whatever name it left, unchanged if nothing was
            // renamed.
            Question.RenameQuestion(_lighthouseProject);
            _responseOptionsQuestionListUserControl.QuestionLabel = Question.Name;
            this._skipEditorView.RenameQuestion(Question.Name);
            Text = "Ranking Question - " + Question.Name;
        }

        /// <summary>
        /// The randomization controls depend on the list type, so they are refreshed whenever the
        /// chosen list changes.
        /// </summary>
        private void ctrlRespOptsList_ListChange(object Sender, QuestionListUserControl.ListChangedEventArgs e)
        {
            // The list type comes from the event arguments rather than from the control, so the
            // refresh follows the list named in the event.
            RefreshRandomization(e.NewListType);
        }

        /// <summary>
        /// Fills the controls from Question. Initialize must already have been called.
        /// </summary>
        private void frmRANKINGForm_Load(object sender, EventArgs e)
        {
            // The default text box is a SyntaxEditor. Setting its language gives HTML
            // highlighting.
            txtComboDefaultText.Document.Language = LanguageSyntaxSingletons.HtmlLanguage;

            // The three count boxes and, below, the three label boxes are script text boxes bound
            // to the project with all five flags false.
            txtMaxRankNumItems.Initialize(_lighthouseProject, false, false, false, false, false);
            txtMinRankNumItems.Initialize(_lighthouseProject, false, false, false, false, false);
            txtDragDropRankNumItems.Initialize(_lighthouseProject, false, false, false, false, false);

            txtDragAndDropLeftSideLabel.Initialize(_lighthouseProject, false, false, false, false, false);
            txtDragAndDropRightSideBottomLabel.Initialize(_lighthouseProject, false, false, false, false, false);
            txtDragAndDropRightSideTopLabel.Initialize(_lighthouseProject, false, false, false, false, false);

            // The three label format controls get Initialize(true), while the response option
            // format control further down gets Initialize(false).
            this.ctlDragAndDropLeftSideFormat.Initialize(true);
            this.ctlDragAndDropRightSideTopFormat.Initialize(true);
            this.ctlDragAndDropRightSideBottomFormat.Initialize(true);

            // RenameButton_Click rebuilds this title with the same prefix when the name changes.
            this.Text = "Ranking Question - " + Question.Name;
            // The first tab's topic is set here. The tab handler call at the end of this method
            // sets it again for whichever tab is selected.
            this.HelpContextId = m_strQuestionTextTabHelpId;

            // Each callback writes text changed inside the editor straight back into Question,
            // without waiting for Save.
            _header1FormattedTextEditorControl.Initialize(Question.Header1Text, this._lighthouseProject, this, (string newValue) => Question.Header1Text.Text = newValue);
            _header2FormattedTextEditorControl.Initialize(Question.Header2Text, _lighthouseProject, this, (string newValue) => Question.Header2Text.Text = newValue);
            _questionFormattedTextEditorControl.Initialize(Question.QuestionText, _lighthouseProject, this, (string newValue) => Question.QuestionText.Text = newValue);
            _footerFormattedTextEditorControl.Initialize(Question.FooterText, _lighthouseProject, this, (string newValue) => Question.FooterText.Text = newValue);
            // The count limit passed here is int.MaxValue, so no upper bound on the number of list
            // items is imposed from this form.
            _responseOptionsQuestionListUserControl.Initialize(_lighthouseProject, Question.RespOptsListName, Question.Name, "List", true, int.MaxValue, "", null, m_strResponseOptionsTabHelpId);
            // Must follow the list control's Initialize, because it reads the list type from that
            // control.
            RefreshRandomization(_responseOptionsQuestionListUserControl.List.ListType);
            _responseOptionFormatMiniFormattedTextEditorControl.Initialize(false);
            _responseOptionFormatMiniFormattedTextEditorControl.FormattedText = Question.RespOptFormat;
            // The checkbox state is restored even when RefreshRandomization has hidden it for a
            // constructed list, and Save ignores it in that case.
            _randomizeOptionsCheckBox.Checked = Question.RandomizeRespOpts;
            // Checking a radio button fires its CheckedChanged handler, which selects the matching
            // graphic and settings panel. If RankType matches none of these values, no button is
            // checked and the designer's default panels stay visible.
            if (Question.RankType == RankingQuestionInputType.COMBO)
            {
                // For example, a stored COMBO checks Dropdowns. Its handler then selects the
                // dropdown graphic and the shared traditional settings page titled "Dropdowns".
                _comboBoxesRadioButton.Checked = true;
            }
            else if (Question.RankType == RankingQuestionInputType.NUMERIC)
            {
                _numericInputBoxesRadioButton.Checked = true;
            }
            else if (Question.RankType == RankingQuestionInputType.DRAG_AND_DROP_CONTAINER)
            {
                _dragAndDropContainerRadioButton.Checked = true;
            }
            else if (Question.RankType == RankingQuestionInputType.DRAG_AND_DROP_VERTICAL)
            {
                _dragAndDropVerticalRadioButton.Checked = true;
            }
            else if (Question.RankType == RankingQuestionInputType.DRAG_AND_DROP_HORIZONTAL)
            {
                _dragAndDropHorizontalRadioButton.Checked = true;
            }
            _requireResponseCheckBox.Checked = Question.RequireResponse;
            _questionWidthNumericTextBox.Text = Question.QuestWidth;
            // NumColumns is shown as text, and Verify and Save later read it back through Value.
            txtNumColumns.Text = Question.NumColumns.ToString();
            // Checking a radio button also fires its handler, which enables or disables the min
            // and max fields.
            if (Question.RankAllItems)
            {
                optRankAllItems.Checked = true;
            }
            else
            {
                optRankSomeItems.Checked = true;
            }
            // Min and max are loaded even when All is selected. The boxes are only disabled, so
            // the stored range reappears when the user switches back to Range.
            txtMinRankNumItems.Text = Question.MinRankNumItems;
            txtMaxRankNumItems.Text = Question.MaxRankNumItems;
            txtComboDefaultText.Text = Question.ComboDefaultText;
            chkOneClickRank.Checked = Question.DragAndDropOneClickRank;
            if (Question.DragAndDropRankAllItems)
            {
                optDragDropRankAll.Checked = true;
            }
            else
            {
                optDragDropRankPartial.Checked = true;
            }
            // As with the range, the partial count is loaded whichever option is checked. Under
            // All the box is merely disabled.
            txtDragDropRankNumItems.Text = Question.DragAndDropRankPartialItemsCount;
            // Each label has a plain text box and a format control. The text box shows the label
            // text, and the format control holds the whole formatted object. Save recombines them
            // in that order.
            txtDragAndDropLeftSideLabel.Text = Question.DragAndDropLeftSideLabel.Text;
            // HtmlToolbar is switched on here for the three label boxes, overriding the false set
            // in the designer.
            txtDragAndDropLeftSideLabel.HtmlToolbar = true;
            this.ctlDragAndDropLeftSideFormat.FormattedText = Question.DragAndDropLeftSideLabel;
            txtDragAndDropRightSideTopLabel.Text = Question.DragAndDropRightSideTopLabel.Text;
            txtDragAndDropRightSideTopLabel.HtmlToolbar = true;
            this.ctlDragAndDropRightSideTopFormat.FormattedText = Question.DragAndDropRightSideTopLabel;
            txtDragAndDropRightSideBottomLabel.Text = Question.DragAndDropRightSideBottomLabel.Text;
            txtDragAndDropRightSideBottomLabel.HtmlToolbar = true;
            this.ctlDragAndDropRightSideBottomFormat.FormattedText = Question.DragAndDropRightSideBottomLabel;
            // Setting SelectedIndex in the designer raises no event at load time. This call sets
            // the help id and fills the response option count for the starting tab.
            tabSettings_SelectedIndexChanged(_tabControl, new EventArgs());
        }

        /// <summary>
        /// Each format handler acts only on the button that became checked. The handler for the
        /// button that was unchecked does nothing.
        /// </summary>
        private void optDragAndDropVertical_CheckedChanged(object sender, EventArgs e)
        {
            if (_dragAndDropVerticalRadioButton.Checked)
            {
                // The graphic and settings pages are switched together. The horizontal handler
                // differs only in which graphic page it picks.
                _rankingGraphicsMultiPanel.SelectedPage = multiPanelPageSortVerticalGraphic;
                _settingsMultiPanel.SelectedPage = multiPanelPageSettingsDragAndDrop;
                // One-click ranking applies to the sort styles only. It is hidden for the
                // container style.
                chkOneClickRank.Visible = true;
                ShowDragAndDropContainerLabels(false);
            }
        }

        /// <summary>
        /// The left and right side labels belong to the container style only. Every other format
        /// handler hides them.
        /// </summary>
        private void ShowDragAndDropContainerLabels(bool bShow)
        {
            // The label, text box and format control of each of the three container labels are
            // toggled together, nine controls in all.
            lblDragAndDropLeftSideLabel.Visible = bShow;
            txtDragAndDropLeftSideLabel.Visible = bShow;
            ctlDragAndDropLeftSideFormat.Visible = bShow;
            lblDragAndDropRightSideTopLabel.Visible = bShow;
            txtDragAndDropRightSideTopLabel.Visible = bShow;
            ctlDragAndDropRightSideTopFormat.Visible = bShow;
            lblDragAndDropRightSideBottomLabel.Visible = bShow;
            txtDragAndDropRightSideBottomLabel.Visible = bShow;
            ctlDragAndDropRightSideBottomFormat.Visible = bShow;
        }

        /// <summary>
        /// Works the same as the vertical handler, but shows the horizontal graphic. One-click
        /// ranking stays visible and the container labels are hidden.
        /// </summary>
        private void optDragAndDropHorizontal_CheckedChanged(object sender, EventArgs e)
        {
            if (_dragAndDropHorizontalRadioButton.Checked)
            {
                _rankingGraphicsMultiPanel.SelectedPage = multiPanelPageSortHorizontalGraphic;
                _settingsMultiPanel.SelectedPage = multiPanelPageSettingsDragAndDrop;
                chkOneClickRank.Visible = true;
                ShowDragAndDropContainerLabels(false);
            }
        }

        /// <summary>
        /// This is the only format handler that shows the three container label rows, and it hides
        /// the one-click ranking checkbox.
        /// </summary>
        private void optDragAndDropContainer_CheckedChanged(object sender, EventArgs e)
        {
            if (_dragAndDropContainerRadioButton.Checked)
            {
                _rankingGraphicsMultiPanel.SelectedPage = _dragToContainerMultiPanelPage;
                _settingsMultiPanel.SelectedPage = multiPanelPageSettingsDragAndDrop;
                chkOneClickRank.Visible = false;
                ShowDragAndDropContainerLabels(true);
            }
        }

        /// <summary>
        /// Numeric and dropdown formats share one settings page. Only the group title and the
        /// default text field differ.
        /// </summary>
        private void optNumericType_CheckedChanged(object sender, EventArgs e)
        {
            // Input Boxes use the traditional page shared with Dropdowns, but hide the default
            // text row.
            if (_numericInputBoxesRadioButton.Checked)
            {
                _rankingGraphicsMultiPanel.SelectedPage = multiPanelPageNumericGraphic;
                _settingsMultiPanel.SelectedPage = multiPanelPageSettingsTraditional;
                // The group box title is the only visible text that tells the two formats apart on
                // the shared page.
                _numericAndComboBoxSettingsGroupBox.Text = "Input Boxes";
                lblComboDefaultText.Visible = false;
                txtComboDefaultText.Visible = false;
                ShowDragAndDropContainerLabels(false);
            }
        }

        /// <summary>
        /// Only the checked button acts. The handler for the button being unchecked leaves the
        /// fields alone, so the two handlers together toggle the min and max fields.
        /// </summary>
        private void optRankAllItems_CheckedChanged(object sender, EventArgs e)
        {
            if (optRankAllItems.Checked)
            {
                lblMinRankNumItems.Enabled = false;
                lblMaxRankNumItems.Enabled = false;
                txtMinRankNumItems.Enabled = false;
                txtMaxRankNumItems.Enabled = false;
            }
        }

        /// <summary>
        /// The counterpart of optRankAllItems_CheckedChanged. It enables the same four min and max
        /// controls that handler disables.
        /// </summary>
        private void optRankSomeItems_CheckedChanged(object sender, EventArgs e)
        {
            if (optRankSomeItems.Checked)
            {
                lblMinRankNumItems.Enabled = true;
                lblMaxRankNumItems.Enabled = true;
                txtMinRankNumItems.Enabled = true;
                txtMaxRankNumItems.Enabled = true;
            }
        }

        /// <summary>
        /// Drag and drop counterpart of the range toggle. All disables the count box, and the
        /// Partial handler below enables it again.
        /// </summary>
        private void optDragDropRankAll_CheckedChanged(object sender, EventArgs e)
        {
            if (optDragDropRankAll.Checked)
            {
                txtDragDropRankNumItems.Enabled = false;
            }
        }

        private void optDragDropRankPartial_CheckedChanged(object sender, EventArgs e)
        {
            if (optDragDropRankPartial.Checked)
            {
                txtDragDropRankNumItems.Enabled = true;
            }
        }

        /// <summary>
        /// Dropdowns use the same traditional page as Input Boxes, but show the default text row
        /// and retitle the group box.
        /// </summary>
        private void optComboType_CheckedChanged(object sender, EventArgs e)
        {
            if (_comboBoxesRadioButton.Checked)
            {
                _rankingGraphicsMultiPanel.SelectedPage = multiPanelPageComboGraphic;
                _settingsMultiPanel.SelectedPage = multiPanelPageSettingsTraditional;
                _numericAndComboBoxSettingsGroupBox.Text = "Dropdowns";
                lblComboDefaultText.Visible = true;
                txtComboDefaultText.Visible = true;
                ShowDragAndDropContainerLabels(false);
            }
        }

        /// <summary>
        /// Besides choosing the help topic, opening the Settings tab refreshes the read-only
        /// response option count. This keeps it current after the list is edited on the Response
        /// Options tab.
        /// </summary>
        private void tabSettings_SelectedIndexChanged(object sender, EventArgs e)
        {
            int tabIndexVar = _tabControl.SelectedIndex;
            // The index is read from _tabControl, not from sender. Any index outside the four
            // constants leaves HelpContextId unchanged.
            switch (tabIndexVar)
            {
                case m_lQuestionTextTab:
                    HelpContextId = m_strQuestionTextTabHelpId;
                    break;
                case m_lResponseOptionsTab:
                    HelpContextId = m_strResponseOptionsTabHelpId;
                    break;
                case m_lSettingsTab:
                    // For example, a list of 7 items shows "7", and an empty list or a missing
                    // parent list shows "0".
                    txtNumRespOpts.Text = GetRespNumOpts().ToString();
                    HelpContextId = m_strSettingsTabHelpId;
                    break;
                case m_lSkipLogicTab:
                    HelpContextId = "skip-logic";
                    break;
            }
        }

        /// <summary>
        /// Counts the items available for ranking. A constructed list is measured by its parent
        /// list in the project. A missing parent gives 0, as does a null predefined list through
        /// the null-conditional operator.
        /// </summary>
        private int GetRespNumOpts()
        {
            PredefinedList foundList;

            if (_responseOptionsQuestionListUserControl.List.ListType == QListType.Constructed)
            {
                foundList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(_responseOptionsQuestionListUserControl.List.Name);
            }
            else
            {
                // Any list type other than Constructed is cast to PredefinedList.
                foundList = (PredefinedList)_responseOptionsQuestionListUserControl.List;
            }

            // For example, a constructed list whose parent list has 12 items returns 12, the
            // parent's count, not a count of the constructed list itself.
            return foundList?.Count ?? 0;
        }

        /// <summary>
        /// Randomization can be set here only for predefined lists. For other list types a help
        /// line replaces the checkbox and its note.
        /// </summary>
        private void RefreshRandomization(QListType enumListType)
        {
            // Only Predefined shows the checkbox. Every other list type, not just Constructed,
            // gets the help line.
            if (enumListType == QListType.Predefined)
            {
                _randomizeOptionsHelpLabel.Visible = false;
                _randomizeOptionsCheckBox.Visible = true;
                _randomizeOptionsNoteLabel.Visible = true;
            }
            else
            {
                _randomizeOptionsHelpLabel.Visible = true;
                // The help text starts with the group box caption, so the sentence names the
                // setting it refers to.
                _randomizeOptionsHelpLabel.Text = _randomizeOptionsGroupBox.Text + " does not apply to constructed lists. To randomize a constructed list, include a Randomize() function in the constructed list instructions.";
                _randomizeOptionsCheckBox.Visible = false;
                _randomizeOptionsNoteLabel.Visible = false;
            }
        }

        /// <summary>
        /// Callback for the skip editor. It validates and saves synchronously, then returns a
        /// completed task holding the result.
        /// </summary>
        private Task<bool> QueryVerify()
        {
            // Uses the same Verify-then-Save order as OK, but the dialog stays open. A failing
            // Verify has already switched tabs before false is returned to the skip editor.
            if(!Verify())
                return Task.FromResult<bool>(false);

            Save();
            // Task.FromResult returns a task that is already complete, so the skip editor gets the
            // result without any work being scheduled.
            return Task.FromResult<bool>(true);
        }

        /// <summary>
        /// Accepts 1..count columns. For example, with 6 options, 0 or 7 are rejected. When the
        /// count is 0, every value is accepted and no message is shown.
        /// </summary>
        private bool VerifyNumCols(int lNumCols)
        {
            // The same list lookup as GetRespNumOpts, so both give the same count for the same
            // list.
            PredefinedList foundList;

            if (_responseOptionsQuestionListUserControl.List.ListType == QListType.Constructed)
            {
                foundList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(_responseOptionsQuestionListUserControl.List.Name);
            }
            else
            {
                foundList = (PredefinedList)_responseOptionsQuestionListUserControl.List;
            }

            int lNumOfRespOpts = foundList?.Count ?? 0;

            if (lNumCols < 1 || lNumCols > lNumOfRespOpts)
            {
                if (lNumOfRespOpts > 0)
                {
                    // The message is shown before false is returned. Verify then selects the
                    // Settings tab and focuses the column box.
                    LighthouseApplicationSingleton.Instance.DialogService.Present("The value for \"" + lblNumColumns.Text + "\" must be an integer between 1 and 99 and less than or equal to the number of response options.",
                            "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None);
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Maps the checked format button to its enum value. If no button is checked, it falls back
        /// to the default RankType of a new RankingQuestion.
        /// </summary>
        private RankingQuestionInputType RankTypeToEnum()
        {
            // The buttons are checked in the same order as the Load handler's RankType chain, so
            // each enum value maps to one button and back.
            if (_comboBoxesRadioButton.Checked)
            {
                return RankingQuestionInputType.COMBO;
            }
            else if (_numericInputBoxesRadioButton.Checked)
            {
                return RankingQuestionInputType.NUMERIC;
            }
            else if (_dragAndDropContainerRadioButton.Checked)
            {
                return RankingQuestionInputType.DRAG_AND_DROP_CONTAINER;
            }
            else if (_dragAndDropVerticalRadioButton.Checked)
            {
                return RankingQuestionInputType.DRAG_AND_DROP_VERTICAL;
            }
            else if (_dragAndDropHorizontalRadioButton.Checked)
            {
                return RankingQuestionInputType.DRAG_AND_DROP_HORIZONTAL;
            }
            else
            {
                // A spare RankingQuestion is created only to read its default RankType, so this
                // fallback follows whatever that class uses.
                return new RankingQuestion().RankType;
            }
        }

        /// <summary>
        /// F1 opens the topic for the current tab, as tracked in HelpContextId. Marking the event
        /// handled stops it from reaching the parent.
        /// </summary>
        private void frmRANKINGForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            HelpProvider.ShowHelpTopic(HelpContextId);
            hlpevent.Handled = true;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The designer's component container, released in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The skip editor gets the question name, the project, the skips and QueryVerify through
        /// Initialize. Rename updates its copy of the name.
        /// </summary>
        private SkipEditorView _skipEditorView;
        private System.Windows.Forms.TabPage _questionTextTabPage;
        private System.Windows.Forms.TabPage _responseOptionsTabPage;
        private System.Windows.Forms.TabPage _settingsTabPage;
        private System.Windows.Forms.TabPage _skipLogicTabPage;
        /// <summary>
        /// The order in which pages are added to this control sets the indices the tab constants
        /// depend on.
        /// </summary>
        private System.Windows.Forms.TabControl _tabControl;
        private FormattedTextEditorControl _footerFormattedTextEditorControl;
        private FormattedTextEditorControl _header2FormattedTextEditorControl;
        private FormattedTextEditorControl _header1FormattedTextEditorControl;
        private FormattedTextEditorControl _questionFormattedTextEditorControl;
        private System.Windows.Forms.GroupBox _responseOptionFormatGroupBox;
        private MiniFormattedTextEditorControl _responseOptionFormatMiniFormattedTextEditorControl;
        private System.Windows.Forms.GroupBox _randomizeOptionsGroupBox;
        private System.Windows.Forms.Label _randomizeOptionsHelpLabel;
        /// <summary>
        /// This control supplies the list whose type and count drive randomization, the count shown
        /// on the Settings tab and the range checks.
        /// </summary>
        private QuestionListUserControl _responseOptionsQuestionListUserControl;
        private System.Windows.Forms.Label _questionWidthLabel;
        private System.Windows.Forms.CheckBox _requireResponseCheckBox;
        private System.Windows.Forms.Button _renameButton;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Button _previewButton;
        private System.Windows.Forms.Button _advancedButton;
        private NumericTextBox _questionWidthNumericTextBox;
        private System.Windows.Forms.Label _randomizeOptionsNoteLabel;
        private System.Windows.Forms.CheckBox _randomizeOptionsCheckBox;
        private MultiPanel _settingsMultiPanel;
        /// <summary>
        /// The traditional settings page serves Input Boxes and Dropdowns. The drag and drop page
        /// below serves the three drag styles, and the format handlers choose between them.
        /// </summary>
        private MultiPanelPage multiPanelPageSettingsTraditional;
        private System.Windows.Forms.GroupBox _numericAndComboBoxSettingsGroupBox;
        /// <summary>
        /// The designer limits this box to two characters, so at most a two-digit column count can
        /// be typed.
        /// </summary>
        private NumericTextBox txtNumColumns;
        private System.Windows.Forms.GroupBox fraNumResps;
        private System.Windows.Forms.Label lblMaxRankNumItems;
        private System.Windows.Forms.Label lblMinRankNumItems;
        /// <summary>
        /// The min and max boxes are script text boxes with Numeric set to false, so they hold free
        /// text. Verify's range checks run on that text, and Save stores it as a string.
        /// </summary>
        private ScriptTextBox txtMaxRankNumItems;
        private ScriptTextBox txtMinRankNumItems;
        private System.Windows.Forms.RadioButton optRankAllItems;
        private System.Windows.Forms.RadioButton optRankSomeItems;
        /// <summary>
        /// Filled only by tabSettings_SelectedIndexChanged when the Settings tab is selected, and
        /// never read back by Save.
        /// </summary>
        private System.Windows.Forms.TextBox txtNumRespOpts;
        private System.Windows.Forms.Label lblNumRespOpts;
        private System.Windows.Forms.Label lblNumColumns;
        /// <summary>
        /// A SyntaxEditor given a single-line document in the designer. The Load handler sets its
        /// language to HTML.
        /// </summary>
        private ActiproSoftware.SyntaxEditor.SyntaxEditor txtComboDefaultText;
        private System.Windows.Forms.Label lblComboDefaultText;
        private MultiPanelPage multiPanelPageSettingsDragAndDrop;
        private System.Windows.Forms.GroupBox _dragDropSettingsGroupBox;
        private System.Windows.Forms.CheckBox chkOneClickRank;
        private ScriptTextBox txtDragAndDropRightSideBottomLabel;
        private MiniFormattedTextEditorControl ctlDragAndDropRightSideBottomFormat;
        private ScriptTextBox txtDragAndDropRightSideTopLabel;
        private MiniFormattedTextEditorControl ctlDragAndDropRightSideTopFormat;
        private ScriptTextBox txtDragAndDropLeftSideLabel;
        private System.Windows.Forms.GroupBox fraDragDropNumItems;
        private ScriptTextBox txtDragDropRankNumItems;
        private System.Windows.Forms.RadioButton optDragDropRankAll;
        private System.Windows.Forms.RadioButton optDragDropRankPartial;
        private System.Windows.Forms.Button cmdDragDropAdditionalSettings;
        private MiniFormattedTextEditorControl ctlDragAndDropLeftSideFormat;
        private System.Windows.Forms.GroupBox _rankingFormatGroupBox;
        private System.Windows.Forms.Label _numericStylesLabel;
        private System.Windows.Forms.Label _dragAndDropStylesLabel;
        private System.Windows.Forms.RadioButton _dragAndDropHorizontalRadioButton;
        private System.Windows.Forms.RadioButton _dragAndDropVerticalRadioButton;
        private System.Windows.Forms.RadioButton _dragAndDropContainerRadioButton;
        private System.Windows.Forms.RadioButton _numericInputBoxesRadioButton;
        private System.Windows.Forms.RadioButton _comboBoxesRadioButton;
        private System.Windows.Forms.Label lblDragAndDropRightSideBottomLabel;
        private System.Windows.Forms.Label lblDragAndDropRightSideTopLabel;
        private System.Windows.Forms.Label lblDragAndDropLeftSideLabel;
        private System.Windows.Forms.GroupBox _questionWidthGroupBox;
        private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _questionTextTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _responseOptionsTableLayoutPanel;
        private System.Windows.Forms.FlowLayoutPanel _responseOptionsFlowLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _randomizeOptionsTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _rankingFormatTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _settingsTableLayoutPanel;
        /// <summary>
        /// One page for each of the five formats. The designer starts on the container graphic
        /// until a format handler switches it.
        /// </summary>
        private MultiPanel _rankingGraphicsMultiPanel;
        private MultiPanelPage _dragToContainerMultiPanelPage;
        private MultiPanelPage multiPanelPageSortVerticalGraphic;
        private MultiPanelPage multiPanelPageSortHorizontalGraphic;
        private MultiPanelPage multiPanelPageNumericGraphic;
        private MultiPanelPage multiPanelPageComboGraphic;

        /// <summary>
        /// Disposes the designer's component container when disposing is true, then lets the base
        /// form dispose itself and its child controls.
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
        /// Creates every control, sets its layout and attaches the handlers defined in this class,
        /// with layout suspended until the end. Tab pages are added in the order Question Text,
        /// Response Options, Settings, Skip Logic, which is the order the tab constants rely on.
        /// The defaults set here, such as the traditional settings page and the container graphic,
        /// stay in place until the Load handler checks a format button.
        /// </summary>
        private void InitializeComponent()
        {
            ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RankingForm));
            this._renameButton = new System.Windows.Forms.Button();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._previewButton = new System.Windows.Forms.Button();
            this._advancedButton = new System.Windows.Forms.Button();
            this._tabControl = new System.Windows.Forms.TabControl();
            this._questionTextTabPage = new System.Windows.Forms.TabPage();
            this._questionTextTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._header1FormattedTextEditorControl = new FormattedTextEditorControl();
            this._footerFormattedTextEditorControl = new FormattedTextEditorControl();
            this._header2FormattedTextEditorControl = new FormattedTextEditorControl();
            this._questionFormattedTextEditorControl = new FormattedTextEditorControl();
            this._responseOptionsTabPage = new System.Windows.Forms.TabPage();
            this._responseOptionsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._responseOptionsQuestionListUserControl = new QuestionListUserControl();
            this._responseOptionsFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._responseOptionFormatGroupBox = new System.Windows.Forms.GroupBox();
            this._responseOptionFormatMiniFormattedTextEditorControl = new MiniFormattedTextEditorControl();
            this._randomizeOptionsGroupBox = new System.Windows.Forms.GroupBox();
            this._randomizeOptionsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._randomizeOptionsNoteLabel = new System.Windows.Forms.Label();
            this._randomizeOptionsHelpLabel = new System.Windows.Forms.Label();
            this._randomizeOptionsCheckBox = new System.Windows.Forms.CheckBox();
            this._settingsTabPage = new System.Windows.Forms.TabPage();
            this._questionWidthGroupBox = new System.Windows.Forms.GroupBox();
            this._questionWidthNumericTextBox = new NumericTextBox();
            this._questionWidthLabel = new System.Windows.Forms.Label();
            this._rankingFormatGroupBox = new System.Windows.Forms.GroupBox();
            this._rankingFormatTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._dragAndDropStylesLabel = new System.Windows.Forms.Label();
            this._comboBoxesRadioButton = new System.Windows.Forms.RadioButton();
            this._numericInputBoxesRadioButton = new System.Windows.Forms.RadioButton();
            this._numericStylesLabel = new System.Windows.Forms.Label();
            this._dragAndDropContainerRadioButton = new System.Windows.Forms.RadioButton();
            this._dragAndDropHorizontalRadioButton = new System.Windows.Forms.RadioButton();
            this._dragAndDropVerticalRadioButton = new System.Windows.Forms.RadioButton();
            this._requireResponseCheckBox = new System.Windows.Forms.CheckBox();
            this._settingsMultiPanel = new MultiPanel();
            this.multiPanelPageSettingsTraditional = new MultiPanelPage();
            this._numericAndComboBoxSettingsGroupBox = new System.Windows.Forms.GroupBox();
            this.txtNumColumns = new NumericTextBox();
            this.fraNumResps = new System.Windows.Forms.GroupBox();
            this.lblMaxRankNumItems = new System.Windows.Forms.Label();
            this.lblMinRankNumItems = new System.Windows.Forms.Label();
            this.txtMaxRankNumItems = new ScriptTextBox();
            this.txtMinRankNumItems = new ScriptTextBox();
            this.optRankAllItems = new System.Windows.Forms.RadioButton();
            this.optRankSomeItems = new System.Windows.Forms.RadioButton();
            this.txtNumRespOpts = new System.Windows.Forms.TextBox();
            this.lblNumRespOpts = new System.Windows.Forms.Label();
            this.lblNumColumns = new System.Windows.Forms.Label();
            this.txtComboDefaultText = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.lblComboDefaultText = new System.Windows.Forms.Label();
            this.multiPanelPageSettingsDragAndDrop = new MultiPanelPage();
            this._dragDropSettingsGroupBox = new System.Windows.Forms.GroupBox();
            this.lblDragAndDropRightSideBottomLabel = new System.Windows.Forms.Label();
            this.lblDragAndDropRightSideTopLabel = new System.Windows.Forms.Label();
            this.chkOneClickRank = new System.Windows.Forms.CheckBox();
            this.lblDragAndDropLeftSideLabel = new System.Windows.Forms.Label();
            this.fraDragDropNumItems = new System.Windows.Forms.GroupBox();
            this.txtDragDropRankNumItems = new ScriptTextBox();
            this.optDragDropRankAll = new System.Windows.Forms.RadioButton();
            this.optDragDropRankPartial = new System.Windows.Forms.RadioButton();
            this.txtDragAndDropRightSideTopLabel = new ScriptTextBox();
            this.cmdDragDropAdditionalSettings = new System.Windows.Forms.Button();
            this.txtDragAndDropLeftSideLabel = new ScriptTextBox();
            this.ctlDragAndDropRightSideTopFormat = new MiniFormattedTextEditorControl();
            this.txtDragAndDropRightSideBottomLabel = new ScriptTextBox();
            this.ctlDragAndDropRightSideBottomFormat = new MiniFormattedTextEditorControl();
            this.ctlDragAndDropLeftSideFormat = new MiniFormattedTextEditorControl();
            this._skipLogicTabPage = new System.Windows.Forms.TabPage();
            this._skipEditorView = new SkipEditorView();
            this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.multiPanelPageComboGraphic = new MultiPanelPage();
            this.multiPanelPageNumericGraphic = new MultiPanelPage();
            this.multiPanelPageSortHorizontalGraphic = new MultiPanelPage();
            this.multiPanelPageSortVerticalGraphic = new MultiPanelPage();
            this._dragToContainerMultiPanelPage = new MultiPanelPage();
            this._rankingGraphicsMultiPanel = new MultiPanel();
            this._settingsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._tabControl.SuspendLayout();
            this._questionTextTabPage.SuspendLayout();
            this._questionTextTableLayoutPanel.SuspendLayout();
            this._responseOptionsTabPage.SuspendLayout();
            this._responseOptionsTableLayoutPanel.SuspendLayout();
            this._responseOptionsFlowLayoutPanel.SuspendLayout();
            this._responseOptionFormatGroupBox.SuspendLayout();
            this._randomizeOptionsGroupBox.SuspendLayout();
            this._randomizeOptionsTableLayoutPanel.SuspendLayout();
            this._settingsTabPage.SuspendLayout();
            this._questionWidthGroupBox.SuspendLayout();
            this._rankingFormatGroupBox.SuspendLayout();
            this._rankingFormatTableLayoutPanel.SuspendLayout();
            this._settingsMultiPanel.SuspendLayout();
            this.multiPanelPageSettingsTraditional.SuspendLayout();
            this._numericAndComboBoxSettingsGroupBox.SuspendLayout();
            this.fraNumResps.SuspendLayout();
            this.multiPanelPageSettingsDragAndDrop.SuspendLayout();
            this._dragDropSettingsGroupBox.SuspendLayout();
            this.fraDragDropNumItems.SuspendLayout();
            this._skipLogicTabPage.SuspendLayout();
            this._mainTableLayoutPanel.SuspendLayout();
            this._rankingGraphicsMultiPanel.SuspendLayout();
            this._settingsTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _renameButton
            // 
            this._renameButton.Location = new System.Drawing.Point(3, 523);
            this._renameButton.Name = "_renameButton";
            this._renameButton.Size = new System.Drawing.Size(89, 25);
            this._renameButton.TabIndex = 1;
            this._renameButton.Text = "&Rename...";
            this._renameButton.UseVisualStyleBackColor = true;
            this._renameButton.Click += new System.EventHandler(this.RenameButton_Click);
            // 
            // _okButton
            // 
            this._okButton.Location = new System.Drawing.Point(580, 523);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(89, 25);
            this._okButton.TabIndex = 4;
            this._okButton.Text = "&OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(675, 523);
            this._cancelButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(89, 25);
            this._cancelButton.TabIndex = 5;
            this._cancelButton.Text = "&Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // _previewButton
            // 
            this._previewButton.Location = new System.Drawing.Point(478, 523);
            this._previewButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this._previewButton.Name = "_previewButton";
            this._previewButton.Size = new System.Drawing.Size(89, 25);
            this._previewButton.TabIndex = 3;
            this._previewButton.Text = "&Preview...";
            this._previewButton.UseVisualStyleBackColor = true;
            this._previewButton.Click += new System.EventHandler(this.cmdPreview_Click);
            // 
            // _advancedButton
            // 
            this._advancedButton.Location = new System.Drawing.Point(98, 523);
            this._advancedButton.Name = "_advancedButton";
            this._advancedButton.Size = new System.Drawing.Size(89, 25);
            this._advancedButton.TabIndex = 2;
            this._advancedButton.Text = "&Advanced...";
            this._advancedButton.UseVisualStyleBackColor = true;
            this._advancedButton.Click += new System.EventHandler(this.cmdAdvanced_Click);
            // 
            // _tabControl
            // 
            this._mainTableLayoutPanel.SetColumnSpan(this._tabControl, 6);
            this._tabControl.Controls.Add(this._questionTextTabPage);
            this._tabControl.Controls.Add(this._responseOptionsTabPage);
            this._tabControl.Controls.Add(this._settingsTabPage);
            this._tabControl.Controls.Add(this._skipLogicTabPage);
            this._tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tabControl.Location = new System.Drawing.Point(3, 3);
            this._tabControl.Name = "_tabControl";
            this._tabControl.SelectedIndex = 0;
            this._tabControl.Size = new System.Drawing.Size(768, 514);
            this._tabControl.TabIndex = 0;
            this._tabControl.SelectedIndexChanged += new System.EventHandler(this.tabSettings_SelectedIndexChanged);
            // 
            // _questionTextTabPage
            // 
            this._questionTextTabPage.Controls.Add(this._questionTextTableLayoutPanel);
            this._questionTextTabPage.Location = new System.Drawing.Point(4, 22);
            this._questionTextTabPage.Name = "_questionTextTabPage";
            this._questionTextTabPage.Size = new System.Drawing.Size(1770, 511);
            this._questionTextTabPage.TabIndex = 0;
            this._questionTextTabPage.Text = "Question Text";
            // 
            // _questionTextTableLayoutPanel
            // 
            this._questionTextTableLayoutPanel.ColumnCount = 1;
            this._questionTextTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._questionTextTableLayoutPanel.Controls.Add(this._header1FormattedTextEditorControl, 0, 0);
            this._questionTextTableLayoutPanel.Controls.Add(this._footerFormattedTextEditorControl, 0, 3);
            this._questionTextTableLayoutPanel.Controls.Add(this._header2FormattedTextEditorControl, 0, 1);
            this._questionTextTableLayoutPanel.Controls.Add(this._questionFormattedTextEditorControl, 0, 2);
            this._questionTextTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._questionTextTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._questionTextTableLayoutPanel.Name = "_questionTextTableLayoutPanel";
            this._questionTextTableLayoutPanel.RowCount = 4;
            this._questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this._questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this._questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this._questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this._questionTextTableLayoutPanel.Size = new System.Drawing.Size(1770, 511);
            this._questionTextTableLayoutPanel.TabIndex = 0;
            // 
            // _header1FormattedTextEditorControl
            // 
            this._header1FormattedTextEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._header1FormattedTextEditorControl.Label = "Header 1";
            this._header1FormattedTextEditorControl.Location = new System.Drawing.Point(3, 3);
            this._header1FormattedTextEditorControl.Name = "_header1FormattedTextEditorControl";
            this._header1FormattedTextEditorControl.Size = new System.Drawing.Size(1764, 121);
            this._header1FormattedTextEditorControl.TabIndex = 0;
            // 
            // _footerFormattedTextEditorControl
            // 
            this._footerFormattedTextEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._footerFormattedTextEditorControl.Label = "Footer";
            this._footerFormattedTextEditorControl.Location = new System.Drawing.Point(3, 384);
            this._footerFormattedTextEditorControl.Name = "_footerFormattedTextEditorControl";
            this._footerFormattedTextEditorControl.Size = new System.Drawing.Size(1764, 124);
            this._footerFormattedTextEditorControl.TabIndex = 3;
            // 
            // _header2FormattedTextEditorControl
            // 
            this._header2FormattedTextEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._header2FormattedTextEditorControl.Label = "Header 2";
            this._header2FormattedTextEditorControl.Location = new System.Drawing.Point(3, 130);
            this._header2FormattedTextEditorControl.Name = "_header2FormattedTextEditorControl";
            this._header2FormattedTextEditorControl.Size = new System.Drawing.Size(1764, 121);
            this._header2FormattedTextEditorControl.TabIndex = 1;
            // 
            // _questionFormattedTextEditorControl
            // 
            this._questionFormattedTextEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._questionFormattedTextEditorControl.Label = "Question";
            this._questionFormattedTextEditorControl.Location = new System.Drawing.Point(3, 257);
            this._questionFormattedTextEditorControl.Name = "_questionFormattedTextEditorControl";
            this._questionFormattedTextEditorControl.Size = new System.Drawing.Size(1764, 121);
            this._questionFormattedTextEditorControl.TabIndex = 2;
            // 
            // _responseOptionsTabPage
            // 
            this._responseOptionsTabPage.Controls.Add(this._responseOptionsTableLayoutPanel);
            this._responseOptionsTabPage.Location = new System.Drawing.Point(4, 22);
            this._responseOptionsTabPage.Name = "_responseOptionsTabPage";
            this._responseOptionsTabPage.Size = new System.Drawing.Size(1770, 511);
            this._responseOptionsTabPage.TabIndex = 1;
            this._responseOptionsTabPage.Text = "Response Options";
            // 
            // _responseOptionsTableLayoutPanel
            // 
            this._responseOptionsTableLayoutPanel.ColumnCount = 3;
            this._responseOptionsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._responseOptionsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._responseOptionsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._responseOptionsTableLayoutPanel.Controls.Add(this._responseOptionsQuestionListUserControl, 0, 0);
            this._responseOptionsTableLayoutPanel.Controls.Add(this._responseOptionsFlowLayoutPanel, 1, 0);
            this._responseOptionsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._responseOptionsTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._responseOptionsTableLayoutPanel.Name = "_responseOptionsTableLayoutPanel";
            this._responseOptionsTableLayoutPanel.RowCount = 1;
            this._responseOptionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._responseOptionsTableLayoutPanel.Size = new System.Drawing.Size(1770, 511);
            this._responseOptionsTableLayoutPanel.TabIndex = 0;
            // 
            // _responseOptionsQuestionListUserControl
            // 
            this._responseOptionsQuestionListUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._responseOptionsQuestionListUserControl.Location = new System.Drawing.Point(3, 3);
            this._responseOptionsQuestionListUserControl.Name = "_responseOptionsQuestionListUserControl";
            this._responseOptionsQuestionListUserControl.Size = new System.Drawing.Size(409, 505);
            this._responseOptionsQuestionListUserControl.TabIndex = 0;
            this._responseOptionsQuestionListUserControl.ListChanged += new QuestionListUserControl.ListChangedHandler(this.ctrlRespOptsList_ListChange);
            // 
            // _responseOptionsFlowLayoutPanel
            // 
            this._responseOptionsFlowLayoutPanel.AutoSize = true;
            this._responseOptionsFlowLayoutPanel.Controls.Add(this._responseOptionFormatGroupBox);
            this._responseOptionsFlowLayoutPanel.Controls.Add(this._randomizeOptionsGroupBox);
            this._responseOptionsFlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._responseOptionsFlowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this._responseOptionsFlowLayoutPanel.Location = new System.Drawing.Point(418, 82);
            this._responseOptionsFlowLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 82, 3, 3);
            this._responseOptionsFlowLayoutPanel.Name = "_responseOptionsFlowLayoutPanel";
            this._responseOptionsFlowLayoutPanel.Size = new System.Drawing.Size(341, 426);
            this._responseOptionsFlowLayoutPanel.TabIndex = 1;
            // 
            // _responseOptionFormatGroupBox
            // 
            this._responseOptionFormatGroupBox.Controls.Add(this._responseOptionFormatMiniFormattedTextEditorControl);
            this._responseOptionFormatGroupBox.Location = new System.Drawing.Point(3, 3);
            this._responseOptionFormatGroupBox.Name = "_responseOptionFormatGroupBox";
            this._responseOptionFormatGroupBox.Size = new System.Drawing.Size(335, 73);
            this._responseOptionFormatGroupBox.TabIndex = 1;
            this._responseOptionFormatGroupBox.TabStop = false;
            this._responseOptionFormatGroupBox.Text = "Response Option Format";
            // 
            // _responseOptionFormatMiniFormattedTextEditorControl
            // 
            this._responseOptionFormatMiniFormattedTextEditorControl.AutoSize = true;
            this._responseOptionFormatMiniFormattedTextEditorControl.Location = new System.Drawing.Point(13, 19);
            this._responseOptionFormatMiniFormattedTextEditorControl.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this._responseOptionFormatMiniFormattedTextEditorControl.Name = "_responseOptionFormatMiniFormattedTextEditorControl";
            this._responseOptionFormatMiniFormattedTextEditorControl.ShowLabel = false;
            this._responseOptionFormatMiniFormattedTextEditorControl.Size = new System.Drawing.Size(33, 33);
            this._responseOptionFormatMiniFormattedTextEditorControl.TabIndex = 0;
            // 
            // _randomizeOptionsGroupBox
            // 
            this._randomizeOptionsGroupBox.Controls.Add(this._randomizeOptionsTableLayoutPanel);
            this._randomizeOptionsGroupBox.Location = new System.Drawing.Point(3, 82);
            this._randomizeOptionsGroupBox.Name = "_randomizeOptionsGroupBox";
            this._randomizeOptionsGroupBox.Padding = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this._randomizeOptionsGroupBox.Size = new System.Drawing.Size(335, 100);
            this._randomizeOptionsGroupBox.TabIndex = 2;
            this._randomizeOptionsGroupBox.TabStop = false;
            this._randomizeOptionsGroupBox.Text = "Response Option Randomization (This Question Only)";
            // 
            // _randomizeOptionsTableLayoutPanel
            // 
            this._randomizeOptionsTableLayoutPanel.ColumnCount = 2;
            this._randomizeOptionsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._randomizeOptionsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._randomizeOptionsTableLayoutPanel.Controls.Add(this._randomizeOptionsNoteLabel, 1, 2);
            this._randomizeOptionsTableLayoutPanel.Controls.Add(this._randomizeOptionsHelpLabel, 0, 0);
            this._randomizeOptionsTableLayoutPanel.Controls.Add(this._randomizeOptionsCheckBox, 0, 1);
            this._randomizeOptionsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._randomizeOptionsTableLayoutPanel.Location = new System.Drawing.Point(5, 16);
            this._randomizeOptionsTableLayoutPanel.Name = "_randomizeOptionsTableLayoutPanel";
            this._randomizeOptionsTableLayoutPanel.RowCount = 3;
            this._randomizeOptionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._randomizeOptionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._randomizeOptionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._randomizeOptionsTableLayoutPanel.Size = new System.Drawing.Size(327, 81);
            this._randomizeOptionsTableLayoutPanel.TabIndex = 0;
            // 
            // _randomizeOptionsNoteLabel
            // 
            this._randomizeOptionsNoteLabel.AutoSize = true;
            this._randomizeOptionsNoteLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._randomizeOptionsNoteLabel.Location = new System.Drawing.Point(23, 36);
            this._randomizeOptionsNoteLabel.Name = "_randomizeOptionsNoteLabel";
            this._randomizeOptionsNoteLabel.Size = new System.Drawing.Size(301, 45);
            this._randomizeOptionsNoteLabel.TabIndex = 28;
            this._randomizeOptionsNoteLabel.Text = "NOTE: \"Respondent Specify\" and \"Exclusive\" response options at the bottom of the list will not be randomized.";
            // 
            // _randomizeOptionsHelpLabel
            // 
            this._randomizeOptionsHelpLabel.AutoSize = true;
            this._randomizeOptionsTableLayoutPanel.SetColumnSpan(this._randomizeOptionsHelpLabel, 2);
            this._randomizeOptionsHelpLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._randomizeOptionsHelpLabel.Location = new System.Drawing.Point(3, 0);
            this._randomizeOptionsHelpLabel.Name = "_randomizeOptionsHelpLabel";
            this._randomizeOptionsHelpLabel.Size = new System.Drawing.Size(321, 13);
            this._randomizeOptionsHelpLabel.TabIndex = 0;
            this._randomizeOptionsHelpLabel.Text = "Randomization Helper Notes...";
            // 
            // _randomizeOptionsCheckBox
            // 
            this._randomizeOptionsCheckBox.AutoSize = true;
            this._randomizeOptionsTableLayoutPanel.SetColumnSpan(this._randomizeOptionsCheckBox, 2);
            this._randomizeOptionsCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._randomizeOptionsCheckBox.Location = new System.Drawing.Point(3, 16);
            this._randomizeOptionsCheckBox.Name = "_randomizeOptionsCheckBox";
            this._randomizeOptionsCheckBox.Size = new System.Drawing.Size(321, 17);
            this._randomizeOptionsCheckBox.TabIndex = 27;
            this._randomizeOptionsCheckBox.Text = "Randomize Response Options";
            this._randomizeOptionsCheckBox.UseVisualStyleBackColor = true;
            // 
            // _settingsTabPage
            // 
            this._settingsTabPage.Controls.Add(this._settingsTableLayoutPanel);
            this._settingsTabPage.Location = new System.Drawing.Point(4, 22);
            this._settingsTabPage.Name = "_settingsTabPage";
            this._settingsTabPage.Size = new System.Drawing.Size(760, 488);
            this._settingsTabPage.TabIndex = 2;
            this._settingsTabPage.Text = "Settings";
            // 
            // _questionWidthGroupBox
            // 
            this._questionWidthGroupBox.Controls.Add(this._questionWidthNumericTextBox);
            this._questionWidthGroupBox.Controls.Add(this._questionWidthLabel);
            this._questionWidthGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._questionWidthGroupBox.Location = new System.Drawing.Point(3, 392);
            this._questionWidthGroupBox.Name = "_questionWidthGroupBox";
            this._questionWidthGroupBox.Padding = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this._questionWidthGroupBox.Size = new System.Drawing.Size(754, 50);
            this._questionWidthGroupBox.TabIndex = 2;
            this._questionWidthGroupBox.TabStop = false;
            this._questionWidthGroupBox.Text = "Question Width";
            // 
            // _questionWidthNumericTextBox
            // 
            this._questionWidthNumericTextBox.Location = new System.Drawing.Point(136, 13);
            this._questionWidthNumericTextBox.MaxLength = 4;
            this._questionWidthNumericTextBox.Name = "_questionWidthNumericTextBox";
            this._questionWidthNumericTextBox.Size = new System.Drawing.Size(40, 20);
            this._questionWidthNumericTextBox.TabIndex = 1;
            this._questionWidthNumericTextBox.Text = "0";
            this._questionWidthNumericTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _questionWidthLabel
            // 
            this._questionWidthLabel.AutoSize = true;
            this._questionWidthLabel.Location = new System.Drawing.Point(15, 16);
            this._questionWidthLabel.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            this._questionWidthLabel.Name = "_questionWidthLabel";
            this._questionWidthLabel.Size = new System.Drawing.Size(115, 13);
            this._questionWidthLabel.TabIndex = 0;
            this._questionWidthLabel.Text = "Question Width (pixels)";
            // 
            // _rankingFormatGroupBox
            // 
            this._rankingFormatGroupBox.Controls.Add(this._rankingFormatTableLayoutPanel);
            this._rankingFormatGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._rankingFormatGroupBox.Location = new System.Drawing.Point(3, 3);
            this._rankingFormatGroupBox.Name = "_rankingFormatGroupBox";
            this._rankingFormatGroupBox.Size = new System.Drawing.Size(754, 190);
            this._rankingFormatGroupBox.TabIndex = 0;
            this._rankingFormatGroupBox.TabStop = false;
            this._rankingFormatGroupBox.Text = "Ranking Format";
            // 
            // _rankingFormatTableLayoutPanel
            // 
            this._rankingFormatTableLayoutPanel.ColumnCount = 5;
            this._rankingFormatTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._rankingFormatTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._rankingFormatTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this._rankingFormatTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._rankingFormatTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._rankingFormatTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._rankingFormatTableLayoutPanel.Controls.Add(this._rankingGraphicsMultiPanel, 3, 0);
            this._rankingFormatTableLayoutPanel.Controls.Add(this._dragAndDropStylesLabel, 0, 0);
            this._rankingFormatTableLayoutPanel.Controls.Add(this._comboBoxesRadioButton, 1, 6);
            this._rankingFormatTableLayoutPanel.Controls.Add(this._numericInputBoxesRadioButton, 1, 5);
            this._rankingFormatTableLayoutPanel.Controls.Add(this._numericStylesLabel, 0, 4);
            this._rankingFormatTableLayoutPanel.Controls.Add(this._dragAndDropContainerRadioButton, 1, 1);
            this._rankingFormatTableLayoutPanel.Controls.Add(this._dragAndDropHorizontalRadioButton, 1, 3);
            this._rankingFormatTableLayoutPanel.Controls.Add(this._dragAndDropVerticalRadioButton, 1, 2);
            this._rankingFormatTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._rankingFormatTableLayoutPanel.Location = new System.Drawing.Point(3, 16);
            this._rankingFormatTableLayoutPanel.Name = "_rankingFormatTableLayoutPanel";
            this._rankingFormatTableLayoutPanel.RowCount = 7;
            this._rankingFormatTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
            this._rankingFormatTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28572F));
            this._rankingFormatTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28572F));
            this._rankingFormatTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28572F));
            this._rankingFormatTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28572F));
            this._rankingFormatTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28572F));
            this._rankingFormatTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28572F));
            this._rankingFormatTableLayoutPanel.Size = new System.Drawing.Size(748, 171);
            this._rankingFormatTableLayoutPanel.TabIndex = 7;
            // 
            // _dragAndDropStylesLabel
            // 
            this._dragAndDropStylesLabel.AutoSize = true;
            this._rankingFormatTableLayoutPanel.SetColumnSpan(this._dragAndDropStylesLabel, 2);
            this._dragAndDropStylesLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dragAndDropStylesLabel.Location = new System.Drawing.Point(3, 0);
            this._dragAndDropStylesLabel.Name = "_dragAndDropStylesLabel";
            this._dragAndDropStylesLabel.Size = new System.Drawing.Size(128, 24);
            this._dragAndDropStylesLabel.TabIndex = 0;
            this._dragAndDropStylesLabel.Text = "Drag and Drop";
            this._dragAndDropStylesLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxesRadioButton
            // 
            this._comboBoxesRadioButton.AutoSize = true;
            this._comboBoxesRadioButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxesRadioButton.Location = new System.Drawing.Point(23, 147);
            this._comboBoxesRadioButton.Name = "_comboBoxesRadioButton";
            this._comboBoxesRadioButton.Size = new System.Drawing.Size(108, 21);
            this._comboBoxesRadioButton.TabIndex = 6;
            this._comboBoxesRadioButton.TabStop = true;
            this._comboBoxesRadioButton.Text = "Dropdowns";
            this._comboBoxesRadioButton.UseVisualStyleBackColor = true;
            this._comboBoxesRadioButton.CheckedChanged += new System.EventHandler(this.optComboType_CheckedChanged);
            // 
            // _numericInputBoxesRadioButton
            // 
            this._numericInputBoxesRadioButton.AutoSize = true;
            this._numericInputBoxesRadioButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._numericInputBoxesRadioButton.Location = new System.Drawing.Point(23, 123);
            this._numericInputBoxesRadioButton.Name = "_numericInputBoxesRadioButton";
            this._numericInputBoxesRadioButton.Size = new System.Drawing.Size(108, 18);
            this._numericInputBoxesRadioButton.TabIndex = 5;
            this._numericInputBoxesRadioButton.Text = "Input Boxes";
            this._numericInputBoxesRadioButton.UseVisualStyleBackColor = true;
            this._numericInputBoxesRadioButton.CheckedChanged += new System.EventHandler(this.optNumericType_CheckedChanged);
            // 
            // _numericStylesLabel
            // 
            this._numericStylesLabel.AutoSize = true;
            this._rankingFormatTableLayoutPanel.SetColumnSpan(this._numericStylesLabel, 2);
            this._numericStylesLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._numericStylesLabel.Location = new System.Drawing.Point(3, 96);
            this._numericStylesLabel.Name = "_numericStylesLabel";
            this._numericStylesLabel.Size = new System.Drawing.Size(128, 24);
            this._numericStylesLabel.TabIndex = 4;
            this._numericStylesLabel.Text = "Numeric";
            this._numericStylesLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _dragAndDropContainerRadioButton
            // 
            this._dragAndDropContainerRadioButton.AutoSize = true;
            this._dragAndDropContainerRadioButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dragAndDropContainerRadioButton.Location = new System.Drawing.Point(23, 27);
            this._dragAndDropContainerRadioButton.Name = "_dragAndDropContainerRadioButton";
            this._dragAndDropContainerRadioButton.Size = new System.Drawing.Size(108, 18);
            this._dragAndDropContainerRadioButton.TabIndex = 1;
            this._dragAndDropContainerRadioButton.Text = "Drag to Container";
            this._dragAndDropContainerRadioButton.UseVisualStyleBackColor = true;
            this._dragAndDropContainerRadioButton.CheckedChanged += new System.EventHandler(this.optDragAndDropContainer_CheckedChanged);
            // 
            // _dragAndDropHorizontalRadioButton
            // 
            this._dragAndDropHorizontalRadioButton.AutoSize = true;
            this._dragAndDropHorizontalRadioButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dragAndDropHorizontalRadioButton.Location = new System.Drawing.Point(23, 75);
            this._dragAndDropHorizontalRadioButton.Name = "_dragAndDropHorizontalRadioButton";
            this._dragAndDropHorizontalRadioButton.Size = new System.Drawing.Size(108, 18);
            this._dragAndDropHorizontalRadioButton.TabIndex = 3;
            this._dragAndDropHorizontalRadioButton.Text = "Sort Horizontally";
            this._dragAndDropHorizontalRadioButton.UseVisualStyleBackColor = true;
            this._dragAndDropHorizontalRadioButton.CheckedChanged += new System.EventHandler(this.optDragAndDropHorizontal_CheckedChanged);
            // 
            // _dragAndDropVerticalRadioButton
            // 
            this._dragAndDropVerticalRadioButton.AutoSize = true;
            this._dragAndDropVerticalRadioButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dragAndDropVerticalRadioButton.Location = new System.Drawing.Point(23, 51);
            this._dragAndDropVerticalRadioButton.Name = "_dragAndDropVerticalRadioButton";
            this._dragAndDropVerticalRadioButton.Size = new System.Drawing.Size(108, 18);
            this._dragAndDropVerticalRadioButton.TabIndex = 2;
            this._dragAndDropVerticalRadioButton.Text = "Sort Vertically";
            this._dragAndDropVerticalRadioButton.UseVisualStyleBackColor = true;
            this._dragAndDropVerticalRadioButton.CheckedChanged += new System.EventHandler(this.optDragAndDropVertical_CheckedChanged);
            // 
            // _requireResponseCheckBox
            // 
            this._requireResponseCheckBox.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this._requireResponseCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._requireResponseCheckBox.Location = new System.Drawing.Point(10, 460);
            this._requireResponseCheckBox.Margin = new System.Windows.Forms.Padding(10, 15, 3, 3);
            this._requireResponseCheckBox.Name = "_requireResponseCheckBox";
            this._requireResponseCheckBox.Size = new System.Drawing.Size(747, 25);
            this._requireResponseCheckBox.TabIndex = 3;
            this._requireResponseCheckBox.Text = "Require Response to Question";
            this._requireResponseCheckBox.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this._requireResponseCheckBox.UseVisualStyleBackColor = true;
            // 
            // _settingsMultiPanel
            // 
            this._settingsMultiPanel.Controls.Add(this.multiPanelPageSettingsTraditional);
            this._settingsMultiPanel.Controls.Add(this.multiPanelPageSettingsDragAndDrop);
            this._settingsMultiPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._settingsMultiPanel.Location = new System.Drawing.Point(3, 199);
            this._settingsMultiPanel.Name = "_settingsMultiPanel";
            this._settingsMultiPanel.SelectedPage = this.multiPanelPageSettingsTraditional;
            this._settingsMultiPanel.Size = new System.Drawing.Size(754, 187);
            this._settingsMultiPanel.TabIndex = 1;
            // 
            // multiPanelPageSettingsTraditional
            // 
            this.multiPanelPageSettingsTraditional.Controls.Add(this._numericAndComboBoxSettingsGroupBox);
            this.multiPanelPageSettingsTraditional.Dock = System.Windows.Forms.DockStyle.Fill;
            this.multiPanelPageSettingsTraditional.Location = new System.Drawing.Point(0, 0);
            this.multiPanelPageSettingsTraditional.Name = "multiPanelPageSettingsTraditional";
            this.multiPanelPageSettingsTraditional.Size = new System.Drawing.Size(754, 187);
            this.multiPanelPageSettingsTraditional.TabIndex = 0;
            this.multiPanelPageSettingsTraditional.Text = "multiPanelPage1";
            // 
            // _numericAndComboBoxSettingsGroupBox
            // 
            this._numericAndComboBoxSettingsGroupBox.Controls.Add(this.txtNumColumns);
            this._numericAndComboBoxSettingsGroupBox.Controls.Add(this.fraNumResps);
            this._numericAndComboBoxSettingsGroupBox.Controls.Add(this.txtNumRespOpts);
            this._numericAndComboBoxSettingsGroupBox.Controls.Add(this.lblNumRespOpts);
            this._numericAndComboBoxSettingsGroupBox.Controls.Add(this.lblNumColumns);
            this._numericAndComboBoxSettingsGroupBox.Controls.Add(this.txtComboDefaultText);
            this._numericAndComboBoxSettingsGroupBox.Controls.Add(this.lblComboDefaultText);
            this._numericAndComboBoxSettingsGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._numericAndComboBoxSettingsGroupBox.Location = new System.Drawing.Point(0, 0);
            this._numericAndComboBoxSettingsGroupBox.Name = "_numericAndComboBoxSettingsGroupBox";
            this._numericAndComboBoxSettingsGroupBox.Size = new System.Drawing.Size(754, 187);
            this._numericAndComboBoxSettingsGroupBox.TabIndex = 0;
            this._numericAndComboBoxSettingsGroupBox.TabStop = false;
            this._numericAndComboBoxSettingsGroupBox.Text = "Dropdown Settings";
            // 
            // txtNumColumns
            // 
            this.txtNumColumns.Location = new System.Drawing.Point(413, 64);
            this.txtNumColumns.MaxLength = 2;
            this.txtNumColumns.Name = "txtNumColumns";
            this.txtNumColumns.Size = new System.Drawing.Size(33, 20);
            this.txtNumColumns.TabIndex = 4;
            this.txtNumColumns.Text = "0";
            this.txtNumColumns.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // fraNumResps
            // 
            this.fraNumResps.Controls.Add(this.lblMaxRankNumItems);
            this.fraNumResps.Controls.Add(this.lblMinRankNumItems);
            this.fraNumResps.Controls.Add(this.txtMaxRankNumItems);
            this.fraNumResps.Controls.Add(this.txtMinRankNumItems);
            this.fraNumResps.Controls.Add(this.optRankAllItems);
            this.fraNumResps.Controls.Add(this.optRankSomeItems);
            this.fraNumResps.Location = new System.Drawing.Point(9, 19);
            this.fraNumResps.Name = "fraNumResps";
            this.fraNumResps.Size = new System.Drawing.Size(238, 132);
            this.fraNumResps.TabIndex = 0;
            this.fraNumResps.TabStop = false;
            this.fraNumResps.Text = "Number of Items to Rank";
            // 
            // lblMaxRankNumItems
            // 
            this.lblMaxRankNumItems.AutoSize = true;
            this.lblMaxRankNumItems.Location = new System.Drawing.Point(37, 103);
            this.lblMaxRankNumItems.Name = "lblMaxRankNumItems";
            this.lblMaxRankNumItems.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblMaxRankNumItems.Size = new System.Drawing.Size(51, 13);
            this.lblMaxRankNumItems.TabIndex = 4;
            this.lblMaxRankNumItems.Text = "Maximum";
            // 
            // lblMinRankNumItems
            // 
            this.lblMinRankNumItems.AutoSize = true;
            this.lblMinRankNumItems.Location = new System.Drawing.Point(37, 73);
            this.lblMinRankNumItems.Name = "lblMinRankNumItems";
            this.lblMinRankNumItems.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblMinRankNumItems.Size = new System.Drawing.Size(48, 13);
            this.lblMinRankNumItems.TabIndex = 2;
            this.lblMinRankNumItems.Text = "Minimum";
            // 
            // txtMaxRankNumItems
            // 
            this.txtMaxRankNumItems.AllowDecimal = false;
            this.txtMaxRankNumItems.AllowEmpty = false;
            this.txtMaxRankNumItems.AllowNegative = true;
            this.txtMaxRankNumItems.HtmlToolbar = false;
            this.txtMaxRankNumItems.Location = new System.Drawing.Point(102, 97);
            this.txtMaxRankNumItems.Margin = new System.Windows.Forms.Padding(0);
            this.txtMaxRankNumItems.Name = "txtMaxRankNumItems";
            this.txtMaxRankNumItems.Numeric = false;
            this.txtMaxRankNumItems.Size = new System.Drawing.Size(129, 22);
            this.txtMaxRankNumItems.TabIndex = 5;
            // 
            // txtMinRankNumItems
            // 
            this.txtMinRankNumItems.AllowDecimal = false;
            this.txtMinRankNumItems.AllowEmpty = false;
            this.txtMinRankNumItems.AllowNegative = true;
            this.txtMinRankNumItems.HtmlToolbar = false;
            this.txtMinRankNumItems.Location = new System.Drawing.Point(102, 66);
            this.txtMinRankNumItems.Margin = new System.Windows.Forms.Padding(0);
            this.txtMinRankNumItems.Name = "txtMinRankNumItems";
            this.txtMinRankNumItems.Numeric = false;
            this.txtMinRankNumItems.Size = new System.Drawing.Size(129, 22);
            this.txtMinRankNumItems.TabIndex = 3;
            // 
            // optRankAllItems
            // 
            this.optRankAllItems.Location = new System.Drawing.Point(24, 19);
            this.optRankAllItems.Name = "optRankAllItems";
            this.optRankAllItems.Size = new System.Drawing.Size(82, 17);
            this.optRankAllItems.TabIndex = 0;
            this.optRankAllItems.TabStop = true;
            this.optRankAllItems.Text = "All";
            this.optRankAllItems.UseVisualStyleBackColor = true;
            this.optRankAllItems.CheckedChanged += new System.EventHandler(this.optRankAllItems_CheckedChanged);
            // 
            // optRankSomeItems
            // 
            this.optRankSomeItems.Location = new System.Drawing.Point(24, 43);
            this.optRankSomeItems.Name = "optRankSomeItems";
            this.optRankSomeItems.Size = new System.Drawing.Size(153, 17);
            this.optRankSomeItems.TabIndex = 1;
            this.optRankSomeItems.TabStop = true;
            this.optRankSomeItems.Text = "Range";
            this.optRankSomeItems.UseVisualStyleBackColor = true;
            this.optRankSomeItems.CheckedChanged += new System.EventHandler(this.optRankSomeItems_CheckedChanged);
            // 
            // txtNumRespOpts
            // 
            this.txtNumRespOpts.AcceptsReturn = true;
            this.txtNumRespOpts.Location = new System.Drawing.Point(413, 35);
            this.txtNumRespOpts.MaxLength = 0;
            this.txtNumRespOpts.Name = "txtNumRespOpts";
            this.txtNumRespOpts.Size = new System.Drawing.Size(33, 20);
            this.txtNumRespOpts.TabIndex = 2;
            // 
            // lblNumRespOpts
            // 
            this.lblNumRespOpts.AutoSize = true;
            this.lblNumRespOpts.Location = new System.Drawing.Point(280, 38);
            this.lblNumRespOpts.Name = "lblNumRespOpts";
            this.lblNumRespOpts.Size = new System.Drawing.Size(104, 13);
            this.lblNumRespOpts.TabIndex = 1;
            this.lblNumRespOpts.Text = "# Response Options";
            // 
            // lblNumColumns
            // 
            this.lblNumColumns.AutoSize = true;
            this.lblNumColumns.Location = new System.Drawing.Point(280, 67);
            this.lblNumColumns.Name = "lblNumColumns";
            this.lblNumColumns.Size = new System.Drawing.Size(99, 13);
            this.lblNumColumns.TabIndex = 3;
            this.lblNumColumns.Text = "Number of Columns";
            // 
            // txtComboDefaultText
            // 
            this.txtComboDefaultText.AcceptsTab = false;
            this.txtComboDefaultText.BracketHighlightingInclusive = true;
            this.txtComboDefaultText.BracketHighlightingVisible = true;
            document1.Multiline = false;
            this.txtComboDefaultText.Document = document1;
            this.txtComboDefaultText.HideSelection = true;
            this.txtComboDefaultText.IndicatorMarginVisible = false;
            this.txtComboDefaultText.Location = new System.Drawing.Point(413, 92);
            this.txtComboDefaultText.Name = "txtComboDefaultText";
            this.txtComboDefaultText.ScrollBarType = (ActiproSoftware.SyntaxEditor.ScrollBarType)6;
            this.txtComboDefaultText.SelectionMarginWidth = 5;
            this.txtComboDefaultText.Size = new System.Drawing.Size(147, 22);
            this.txtComboDefaultText.SplitType = default(ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType);
            this.txtComboDefaultText.TabIndex = 6;
            // 
            // lblComboDefaultText
            // 
            this.lblComboDefaultText.AutoSize = true;
            this.lblComboDefaultText.Location = new System.Drawing.Point(280, 97);
            this.lblComboDefaultText.Name = "lblComboDefaultText";
            this.lblComboDefaultText.Size = new System.Drawing.Size(65, 13);
            this.lblComboDefaultText.TabIndex = 5;
            this.lblComboDefaultText.Text = "Default Text";
            // 
            // multiPanelPageSettingsDragAndDrop
            // 
            this.multiPanelPageSettingsDragAndDrop.Controls.Add(this._dragDropSettingsGroupBox);
            this.multiPanelPageSettingsDragAndDrop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.multiPanelPageSettingsDragAndDrop.Location = new System.Drawing.Point(0, 0);
            this.multiPanelPageSettingsDragAndDrop.Name = "multiPanelPageSettingsDragAndDrop";
            this.multiPanelPageSettingsDragAndDrop.Size = new System.Drawing.Size(1764, 187);
            this.multiPanelPageSettingsDragAndDrop.TabIndex = 1;
            this.multiPanelPageSettingsDragAndDrop.Text = "multiPanelPage2";
            // 
            // _dragDropSettingsGroupBox
            // 
            this._dragDropSettingsGroupBox.Controls.Add(this.lblDragAndDropRightSideBottomLabel);
            this._dragDropSettingsGroupBox.Controls.Add(this.lblDragAndDropRightSideTopLabel);
            this._dragDropSettingsGroupBox.Controls.Add(this.chkOneClickRank);
            this._dragDropSettingsGroupBox.Controls.Add(this.lblDragAndDropLeftSideLabel);
            this._dragDropSettingsGroupBox.Controls.Add(this.fraDragDropNumItems);
            this._dragDropSettingsGroupBox.Controls.Add(this.txtDragAndDropRightSideTopLabel);
            this._dragDropSettingsGroupBox.Controls.Add(this.cmdDragDropAdditionalSettings);
            this._dragDropSettingsGroupBox.Controls.Add(this.txtDragAndDropLeftSideLabel);
            this._dragDropSettingsGroupBox.Controls.Add(this.ctlDragAndDropRightSideTopFormat);
            this._dragDropSettingsGroupBox.Controls.Add(this.txtDragAndDropRightSideBottomLabel);
            this._dragDropSettingsGroupBox.Controls.Add(this.ctlDragAndDropRightSideBottomFormat);
            this._dragDropSettingsGroupBox.Controls.Add(this.ctlDragAndDropLeftSideFormat);
            this._dragDropSettingsGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dragDropSettingsGroupBox.Location = new System.Drawing.Point(0, 0);
            this._dragDropSettingsGroupBox.Name = "_dragDropSettingsGroupBox";
            this._dragDropSettingsGroupBox.Size = new System.Drawing.Size(1764, 187);
            this._dragDropSettingsGroupBox.TabIndex = 1;
            this._dragDropSettingsGroupBox.TabStop = false;
            this._dragDropSettingsGroupBox.Text = "Drag and Drop";
            // 
            // lblDragAndDropRightSideBottomLabel
            // 
            this.lblDragAndDropRightSideBottomLabel.AutoSize = true;
            this.lblDragAndDropRightSideBottomLabel.Location = new System.Drawing.Point(286, 125);
            this.lblDragAndDropRightSideBottomLabel.Name = "lblDragAndDropRightSideBottomLabel";
            this.lblDragAndDropRightSideBottomLabel.Size = new System.Drawing.Size(196, 13);
            this.lblDragAndDropRightSideBottomLabel.TabIndex = 9;
            this.lblDragAndDropRightSideBottomLabel.Text = "Right Side Bottom Label (Ranked Items)";
            // 
            // lblDragAndDropRightSideTopLabel
            // 
            this.lblDragAndDropRightSideTopLabel.AutoSize = true;
            this.lblDragAndDropRightSideTopLabel.Location = new System.Drawing.Point(286, 73);
            this.lblDragAndDropRightSideTopLabel.Name = "lblDragAndDropRightSideTopLabel";
            this.lblDragAndDropRightSideTopLabel.Size = new System.Drawing.Size(182, 13);
            this.lblDragAndDropRightSideTopLabel.TabIndex = 6;
            this.lblDragAndDropRightSideTopLabel.Text = "Right Side Top Label (Ranked Items)";
            // 
            // chkOneClickRank
            // 
            this.chkOneClickRank.AutoSize = true;
            this.chkOneClickRank.Location = new System.Drawing.Point(9, 141);
            this.chkOneClickRank.Name = "chkOneClickRank";
            this.chkOneClickRank.Size = new System.Drawing.Size(147, 17);
            this.chkOneClickRank.TabIndex = 2;
            this.chkOneClickRank.Text = "First Click Ranks All Items";
            this.chkOneClickRank.UseVisualStyleBackColor = true;
            // 
            // lblDragAndDropLeftSideLabel
            // 
            this.lblDragAndDropLeftSideLabel.AutoSize = true;
            this.lblDragAndDropLeftSideLabel.Location = new System.Drawing.Point(286, 22);
            this.lblDragAndDropLeftSideLabel.Name = "lblDragAndDropLeftSideLabel";
            this.lblDragAndDropLeftSideLabel.Size = new System.Drawing.Size(162, 13);
            this.lblDragAndDropLeftSideLabel.TabIndex = 3;
            this.lblDragAndDropLeftSideLabel.Text = "Left Side Label (Unranked Items)";
            // 
            // fraDragDropNumItems
            // 
            this.fraDragDropNumItems.Controls.Add(this.txtDragDropRankNumItems);
            this.fraDragDropNumItems.Controls.Add(this.optDragDropRankAll);
            this.fraDragDropNumItems.Controls.Add(this.optDragDropRankPartial);
            this.fraDragDropNumItems.Location = new System.Drawing.Point(9, 19);
            this.fraDragDropNumItems.Name = "fraDragDropNumItems";
            this.fraDragDropNumItems.Size = new System.Drawing.Size(267, 73);
            this.fraDragDropNumItems.TabIndex = 0;
            this.fraDragDropNumItems.TabStop = false;
            this.fraDragDropNumItems.Text = "Number of Items to Rank";
            // 
            // txtDragDropRankNumItems
            // 
            this.txtDragDropRankNumItems.AllowDecimal = false;
            this.txtDragDropRankNumItems.AllowEmpty = false;
            this.txtDragDropRankNumItems.AllowNegative = true;
            this.txtDragDropRankNumItems.HtmlToolbar = false;
            this.txtDragDropRankNumItems.Location = new System.Drawing.Point(88, 37);
            this.txtDragDropRankNumItems.Margin = new System.Windows.Forms.Padding(0);
            this.txtDragDropRankNumItems.Name = "txtDragDropRankNumItems";
            this.txtDragDropRankNumItems.Numeric = false;
            this.txtDragDropRankNumItems.Size = new System.Drawing.Size(150, 22);
            this.txtDragDropRankNumItems.TabIndex = 2;
            // 
            // optDragDropRankAll
            // 
            this.optDragDropRankAll.Location = new System.Drawing.Point(24, 19);
            this.optDragDropRankAll.Name = "optDragDropRankAll";
            this.optDragDropRankAll.Size = new System.Drawing.Size(40, 17);
            this.optDragDropRankAll.TabIndex = 0;
            this.optDragDropRankAll.TabStop = true;
            this.optDragDropRankAll.Text = "All";
            this.optDragDropRankAll.UseVisualStyleBackColor = true;
            this.optDragDropRankAll.CheckedChanged += new System.EventHandler(this.optDragDropRankAll_CheckedChanged);
            // 
            // optDragDropRankPartial
            // 
            this.optDragDropRankPartial.Location = new System.Drawing.Point(24, 43);
            this.optDragDropRankPartial.Name = "optDragDropRankPartial";
            this.optDragDropRankPartial.Size = new System.Drawing.Size(62, 17);
            this.optDragDropRankPartial.TabIndex = 1;
            this.optDragDropRankPartial.TabStop = true;
            this.optDragDropRankPartial.Text = "Partial";
            this.optDragDropRankPartial.UseVisualStyleBackColor = true;
            this.optDragDropRankPartial.CheckedChanged += new System.EventHandler(this.optDragDropRankPartial_CheckedChanged);
            // 
            // txtDragAndDropRightSideTopLabel
            // 
            this.txtDragAndDropRightSideTopLabel.AllowDecimal = false;
            this.txtDragAndDropRightSideTopLabel.AllowEmpty = false;
            this.txtDragAndDropRightSideTopLabel.AllowNegative = true;
            this.txtDragAndDropRightSideTopLabel.HtmlToolbar = false;
            this.txtDragAndDropRightSideTopLabel.Location = new System.Drawing.Point(289, 89);
            this.txtDragAndDropRightSideTopLabel.Margin = new System.Windows.Forms.Padding(0);
            this.txtDragAndDropRightSideTopLabel.Name = "txtDragAndDropRightSideTopLabel";
            this.txtDragAndDropRightSideTopLabel.Numeric = false;
            this.txtDragAndDropRightSideTopLabel.Size = new System.Drawing.Size(251, 22);
            this.txtDragAndDropRightSideTopLabel.TabIndex = 7;
            // 
            // cmdDragDropAdditionalSettings
            // 
            this.cmdDragDropAdditionalSettings.Location = new System.Drawing.Point(9, 106);
            this.cmdDragDropAdditionalSettings.Name = "cmdDragDropAdditionalSettings";
            this.cmdDragDropAdditionalSettings.Size = new System.Drawing.Size(145, 23);
            this.cmdDragDropAdditionalSettings.TabIndex = 1;
            this.cmdDragDropAdditionalSettings.Text = "Format Settings...";
            this.cmdDragDropAdditionalSettings.UseVisualStyleBackColor = true;
            this.cmdDragDropAdditionalSettings.Click += new System.EventHandler(this.cmdDragDropAdditionalSettings_Click);
            // 
            // txtDragAndDropLeftSideLabel
            // 
            this.txtDragAndDropLeftSideLabel.AllowDecimal = false;
            this.txtDragAndDropLeftSideLabel.AllowEmpty = false;
            this.txtDragAndDropLeftSideLabel.AllowNegative = true;
            this.txtDragAndDropLeftSideLabel.HtmlToolbar = false;
            this.txtDragAndDropLeftSideLabel.Location = new System.Drawing.Point(289, 38);
            this.txtDragAndDropLeftSideLabel.Margin = new System.Windows.Forms.Padding(0);
            this.txtDragAndDropLeftSideLabel.Name = "txtDragAndDropLeftSideLabel";
            this.txtDragAndDropLeftSideLabel.Numeric = false;
            this.txtDragAndDropLeftSideLabel.Size = new System.Drawing.Size(251, 22);
            this.txtDragAndDropLeftSideLabel.TabIndex = 4;
            // 
            // ctlDragAndDropRightSideTopFormat
            // 
            this.ctlDragAndDropRightSideTopFormat.Label = "";
            this.ctlDragAndDropRightSideTopFormat.Location = new System.Drawing.Point(455, 89);
            this.ctlDragAndDropRightSideTopFormat.Name = "ctlDragAndDropRightSideTopFormat";
            this.ctlDragAndDropRightSideTopFormat.ShowLabel = false;
            this.ctlDragAndDropRightSideTopFormat.Size = new System.Drawing.Size(119, 25);
            this.ctlDragAndDropRightSideTopFormat.TabIndex = 8;
            // 
            // txtDragAndDropRightSideBottomLabel
            // 
            this.txtDragAndDropRightSideBottomLabel.AllowDecimal = false;
            this.txtDragAndDropRightSideBottomLabel.AllowEmpty = false;
            this.txtDragAndDropRightSideBottomLabel.AllowNegative = true;
            this.txtDragAndDropRightSideBottomLabel.HtmlToolbar = false;
            this.txtDragAndDropRightSideBottomLabel.Location = new System.Drawing.Point(289, 141);
            this.txtDragAndDropRightSideBottomLabel.Margin = new System.Windows.Forms.Padding(0);
            this.txtDragAndDropRightSideBottomLabel.Name = "txtDragAndDropRightSideBottomLabel";
            this.txtDragAndDropRightSideBottomLabel.Numeric = false;
            this.txtDragAndDropRightSideBottomLabel.Size = new System.Drawing.Size(251, 22);
            this.txtDragAndDropRightSideBottomLabel.TabIndex = 10;
            // 
            // ctlDragAndDropRightSideBottomFormat
            // 
            this.ctlDragAndDropRightSideBottomFormat.Label = "";
            this.ctlDragAndDropRightSideBottomFormat.Location = new System.Drawing.Point(455, 141);
            this.ctlDragAndDropRightSideBottomFormat.Name = "ctlDragAndDropRightSideBottomFormat";
            this.ctlDragAndDropRightSideBottomFormat.ShowLabel = false;
            this.ctlDragAndDropRightSideBottomFormat.Size = new System.Drawing.Size(119, 25);
            this.ctlDragAndDropRightSideBottomFormat.TabIndex = 11;
            // 
            // ctlDragAndDropLeftSideFormat
            // 
            this.ctlDragAndDropLeftSideFormat.Label = "";
            this.ctlDragAndDropLeftSideFormat.Location = new System.Drawing.Point(455, 38);
            this.ctlDragAndDropLeftSideFormat.Name = "ctlDragAndDropLeftSideFormat";
            this.ctlDragAndDropLeftSideFormat.ShowLabel = false;
            this.ctlDragAndDropLeftSideFormat.Size = new System.Drawing.Size(119, 25);
            this.ctlDragAndDropLeftSideFormat.TabIndex = 5;
            // 
            // _skipLogicTabPage
            // 
            this._skipLogicTabPage.Controls.Add(this._skipEditorView);
            this._skipLogicTabPage.Location = new System.Drawing.Point(4, 22);
            this._skipLogicTabPage.Name = "_skipLogicTabPage";
            this._skipLogicTabPage.Size = new System.Drawing.Size(192, 74);
            this._skipLogicTabPage.TabIndex = 3;
            this._skipLogicTabPage.Text = "Skip Logic";
            // 
            // _skipEditorView
            // 
            this._skipEditorView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._skipEditorView.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._skipEditorView.Location = new System.Drawing.Point(0, 0);
            this._skipEditorView.Name = "_skipEditorView";
            this._skipEditorView.Size = new System.Drawing.Size(192, 74);
            this._skipEditorView.TabIndex = 0;
            // 
            // _mainTableLayoutPanel
            // 
            this._mainTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this._mainTableLayoutPanel.ColumnCount = 6;
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.Controls.Add(this._renameButton, 0, 1);
            this._mainTableLayoutPanel.Controls.Add(this._tabControl, 0, 0);
            this._mainTableLayoutPanel.Controls.Add(this._cancelButton, 5, 1);
            this._mainTableLayoutPanel.Controls.Add(this._okButton, 4, 1);
            this._mainTableLayoutPanel.Controls.Add(this._advancedButton, 1, 1);
            this._mainTableLayoutPanel.Controls.Add(this._previewButton, 3, 1);
            this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.RowCount = 2;
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.Size = new System.Drawing.Size(774, 551);
            this._mainTableLayoutPanel.TabIndex = 0;
            // 
            // multiPanelPageComboGraphic
            // 
            this.multiPanelPageComboGraphic.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("multiPanelPageComboGraphic.BackgroundImage")));
            this.multiPanelPageComboGraphic.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.multiPanelPageComboGraphic.Dock = System.Windows.Forms.DockStyle.Fill;
            this.multiPanelPageComboGraphic.Location = new System.Drawing.Point(0, 0);
            this.multiPanelPageComboGraphic.Name = "multiPanelPageComboGraphic";
            this.multiPanelPageComboGraphic.Size = new System.Drawing.Size(302, 264);
            this.multiPanelPageComboGraphic.TabIndex = 4;
            this.multiPanelPageComboGraphic.Text = "";
            // 
            // multiPanelPageNumericGraphic
            // 
            this.multiPanelPageNumericGraphic.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("multiPanelPageNumericGraphic.BackgroundImage")));
            this.multiPanelPageNumericGraphic.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.multiPanelPageNumericGraphic.Dock = System.Windows.Forms.DockStyle.Fill;
            this.multiPanelPageNumericGraphic.Location = new System.Drawing.Point(0, 0);
            this.multiPanelPageNumericGraphic.Name = "multiPanelPageNumericGraphic";
            this.multiPanelPageNumericGraphic.Size = new System.Drawing.Size(302, 264);
            this.multiPanelPageNumericGraphic.TabIndex = 3;
            this.multiPanelPageNumericGraphic.Text = "";
            // 
            // multiPanelPageSortHorizontalGraphic
            // 
            this.multiPanelPageSortHorizontalGraphic.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("multiPanelPageSortHorizontalGraphic.BackgroundImage")));
            this.multiPanelPageSortHorizontalGraphic.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.multiPanelPageSortHorizontalGraphic.Dock = System.Windows.Forms.DockStyle.Fill;
            this.multiPanelPageSortHorizontalGraphic.Location = new System.Drawing.Point(0, 0);
            this.multiPanelPageSortHorizontalGraphic.Name = "multiPanelPageSortHorizontalGraphic";
            this.multiPanelPageSortHorizontalGraphic.Size = new System.Drawing.Size(302, 264);
            this.multiPanelPageSortHorizontalGraphic.TabIndex = 2;
            this.multiPanelPageSortHorizontalGraphic.Text = "";
            // 
            // multiPanelPageSortVerticalGraphic
            // 
            this.multiPanelPageSortVerticalGraphic.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("multiPanelPageSortVerticalGraphic.BackgroundImage")));
            this.multiPanelPageSortVerticalGraphic.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.multiPanelPageSortVerticalGraphic.Dock = System.Windows.Forms.DockStyle.Fill;
            this.multiPanelPageSortVerticalGraphic.Location = new System.Drawing.Point(0, 0);
            this.multiPanelPageSortVerticalGraphic.Name = "multiPanelPageSortVerticalGraphic";
            this.multiPanelPageSortVerticalGraphic.Size = new System.Drawing.Size(302, 264);
            this.multiPanelPageSortVerticalGraphic.TabIndex = 1;
            this.multiPanelPageSortVerticalGraphic.Text = "";
            // 
            // _dragToContainerMultiPanelPage
            // 
            this._dragToContainerMultiPanelPage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_dragToContainerMultiPanelPage.BackgroundImage")));
            this._dragToContainerMultiPanelPage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._dragToContainerMultiPanelPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dragToContainerMultiPanelPage.Location = new System.Drawing.Point(0, 0);
            this._dragToContainerMultiPanelPage.Name = "_dragToContainerMultiPanelPage";
            this._dragToContainerMultiPanelPage.Size = new System.Drawing.Size(332, 165);
            this._dragToContainerMultiPanelPage.TabIndex = 0;
            this._dragToContainerMultiPanelPage.Text = "";
            // 
            // _rankingGraphicsMultiPanel
            // 
            this._rankingGraphicsMultiPanel.Controls.Add(this._dragToContainerMultiPanelPage);
            this._rankingGraphicsMultiPanel.Controls.Add(this.multiPanelPageSortVerticalGraphic);
            this._rankingGraphicsMultiPanel.Controls.Add(this.multiPanelPageSortHorizontalGraphic);
            this._rankingGraphicsMultiPanel.Controls.Add(this.multiPanelPageNumericGraphic);
            this._rankingGraphicsMultiPanel.Controls.Add(this.multiPanelPageComboGraphic);
            this._rankingGraphicsMultiPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._rankingGraphicsMultiPanel.Location = new System.Drawing.Point(177, 3);
            this._rankingGraphicsMultiPanel.Name = "_rankingGraphicsMultiPanel";
            this._rankingFormatTableLayoutPanel.SetRowSpan(this._rankingGraphicsMultiPanel, 7);
            this._rankingGraphicsMultiPanel.SelectedPage = this._dragToContainerMultiPanelPage;
            this._rankingGraphicsMultiPanel.Size = new System.Drawing.Size(332, 165);
            this._rankingGraphicsMultiPanel.TabIndex = 4;
            // 
            // _settingsTableLayoutPanel
            // 
            this._settingsTableLayoutPanel.ColumnCount = 1;
            this._settingsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._settingsTableLayoutPanel.Controls.Add(this._rankingFormatGroupBox, 0, 0);
            this._settingsTableLayoutPanel.Controls.Add(this._settingsMultiPanel, 0, 1);
            this._settingsTableLayoutPanel.Controls.Add(this._questionWidthGroupBox, 0, 2);
            this._settingsTableLayoutPanel.Controls.Add(this._requireResponseCheckBox, 0, 3);
            this._settingsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._settingsTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._settingsTableLayoutPanel.Name = "_settingsTableLayoutPanel";
            this._settingsTableLayoutPanel.RowCount = 4;
            this._settingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._settingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._settingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._settingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._settingsTableLayoutPanel.Size = new System.Drawing.Size(760, 488);
            this._settingsTableLayoutPanel.TabIndex = 4;
            // 
            // RankingForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.ControlBox = false;
            this.Controls.Add(this._mainTableLayoutPanel);
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "RankingForm";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Ranking Question";
            this.Load += new System.EventHandler(this.frmRANKINGForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmRANKINGForm_HelpRequested);
            this._tabControl.ResumeLayout(false);
            this._questionTextTabPage.ResumeLayout(false);
            this._questionTextTableLayoutPanel.ResumeLayout(false);
            this._responseOptionsTabPage.ResumeLayout(false);
            this._responseOptionsTableLayoutPanel.ResumeLayout(false);
            this._responseOptionsTableLayoutPanel.PerformLayout();
            this._responseOptionsFlowLayoutPanel.ResumeLayout(false);
            this._responseOptionFormatGroupBox.ResumeLayout(false);
            this._responseOptionFormatGroupBox.PerformLayout();
            this._randomizeOptionsGroupBox.ResumeLayout(false);
            this._randomizeOptionsTableLayoutPanel.ResumeLayout(false);
            this._randomizeOptionsTableLayoutPanel.PerformLayout();
            this._settingsTabPage.ResumeLayout(false);
            this._questionWidthGroupBox.ResumeLayout(false);
            this._questionWidthGroupBox.PerformLayout();
            this._rankingFormatGroupBox.ResumeLayout(false);
            this._rankingFormatTableLayoutPanel.ResumeLayout(false);
            this._rankingFormatTableLayoutPanel.PerformLayout();
            this._settingsMultiPanel.ResumeLayout(false);
            this.multiPanelPageSettingsTraditional.ResumeLayout(false);
            this._numericAndComboBoxSettingsGroupBox.ResumeLayout(false);
            this._numericAndComboBoxSettingsGroupBox.PerformLayout();
            this.fraNumResps.ResumeLayout(false);
            this.fraNumResps.PerformLayout();
            this.multiPanelPageSettingsDragAndDrop.ResumeLayout(false);
            this._dragDropSettingsGroupBox.ResumeLayout(false);
            this._dragDropSettingsGroupBox.PerformLayout();
            this.fraDragDropNumItems.ResumeLayout(false);
            this._skipLogicTabPage.ResumeLayout(false);
            this._mainTableLayoutPanel.ResumeLayout(false);
            this._rankingGraphicsMultiPanel.ResumeLayout(false);
            this._settingsTableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
