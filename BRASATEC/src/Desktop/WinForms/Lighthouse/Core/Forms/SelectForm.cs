/*
 * Edits one select question in a modal dialog with four tabs: question text, response options,
 * format settings and skip logic. The caller constructs the form, calls Initialize with the
 * services and the SelectQuestion, sets ListManager, and then shows it; Load copies the question's
 * values into the controls. Edits stay in the controls until Verify passes and Save copies them
 * back into the same Question object. That happens on OK, on Preview, and whenever the skip logic
 * editor calls QueryVerify. The isInitializingComponent flag stops the format and verification
 * handlers from running during designer setup, and HelpContextId follows the selected tab for the
 * F1 handler.
 */
using ActiproSoftware.SyntaxEditor;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.LighthouseStudio.Core;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// Load hands this form to each formatted text editor as its previewable form. The public Save,
    /// Verify and ShowPreview methods run the same validate, save and preview steps that the
    /// buttons use.
    /// </summary>
    public class SelectForm : Form, IPreviewableForm
    {
        /// <summary>
        /// Tab indexes must match the order the pages are added to tabSettings in
        /// InitializeComponent.
        /// </summary>
        private const int m_lQuestionTextTab = 0;

        /// <summary>
        /// Verify uses this index to bring the response list into view when the list control
        /// rejects its contents.
        /// </summary>
        private const int m_lResponseOptionsTab = 1;
        /// <summary>
        /// Each column, minimum and maximum check that fails in Verify switches to this tab before
        /// it returns false.
        /// </summary>
        private const int m_lSettingsTab = 2;
        /// <summary>
        /// Verify switches here when ctrlSkipLogic.Verify fails, and the tab handler shows the skip
        /// editor only on this index.
        /// </summary>
        private const int m_lSkipLogicTab = 3;
        /// <summary>
        /// All three constants hold the same topic, so the Question Text, Response Options and
        /// Settings tabs open one help page. The skip logic case uses a literal topic instead.
        /// </summary>
        private const string m_strQuestionTextTabHelpId = "HID_WEB_COMPSEL";
        private const string m_strResponseOptionsTabHelpId = "HID_WEB_COMPSEL";
        private const string m_strSettingsTabHelpId = "HID_WEB_COMPSEL";
        /// <summary>
        /// Used only by ShowPreview; it is null until Initialize runs.
        /// </summary>
        private IPreviewManager previewManager;
        /// <summary>
        /// Shared by the advanced dialog, the rename helper, the text editors, and every validation
        /// or preview message box.
        /// </summary>
        private IDialogService _dialogService;
        private bool isInitializingComponent;
        /// <summary>
        /// Passed on unchanged to the rename helper and to the preview call.
        /// </summary>
        private WritePerlSymbolTable _symbolTable;
        private ICalvaVelConfiguration _configuration;
        /// <summary>
        /// Supplies LighthouseProject to the skip editor, the advanced dialog, the two check count
        /// boxes and the preview, so Initialize must run before any of these.
        /// </summary>
        private DataManager _dataManager;
        /// <summary>
        /// Only the rename helper uses this.
        /// </summary>
        private IEventManager _eventManager;

        public SelectForm()
        {
            // The flag stays true only while InitializeComponent runs. The option handlers read it
            // to ignore the CheckedChanged events raised by the designer code.
            isInitializingComponent = true;
            // The option handlers are attached inside InitializeComponent, so the flag has to be
            // true before this call for them to see it.
            InitializeComponent();
            isInitializingComponent = false;
        }

        /// <summary>
        /// This must be called before the form loads, because Load reads Question, ListManager and
        /// the response arrays set up here. QueryVerify is passed to the skip logic editor so it
        /// can validate and save this question on demand.
        /// </summary>
        public void Initialize(IPreviewManager previewManager, IDialogService dialogService,  WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, DataManager dataManager, IEventManager eventManager, IList<string> questionNames, IList<EQuestionType.Enum> questionTypes, SelectQuestion selectQuestion)
        {
            // These services are stored for later use; none of them is used before Load or a
            // button click.
            this.previewManager = previewManager;
            _dialogService = dialogService;
            _symbolTable = symbolTable;
            _configuration = configuration;
            _dataManager = dataManager;
            _eventManager = eventManager;
            // Question is assigned before the skip editor is set up because the next line reads
            // its Name and Skips.
            Question = selectQuestion;

            // The skip editor receives the question's Skips collection itself and a callback;
            // calling QueryVerify runs this form's whole Verify and Save.
            ctrlSkipLogic.Initialize(Question.Name, _dataManager.LighthouseProject, Question.Skips, QueryVerify);

            // These fill the three-slot arrays from the designer fields. Index 0 is radio, 1 is
            // check box and 2 is dropdown, matching the loop on the Settings tab.
            InitializetxtResponses();
            InitializelblResponses();
        }

        /// <summary>
        /// Not set by Initialize. Load passes it to the list control, and the option counting in
        /// the tab handler, Verify, VerifyNumCols and ShowPreview reads it, so it must be assigned
        /// before the form is shown.
        /// </summary>
        public ListManager ListManager { get; set; }

        /// <summary>
        /// Save writes into this object in place, so the caller sees every saved edit through the
        /// same reference, even after Cancel if Preview or the skip editor saved first.
        /// </summary>
        public SelectQuestion Question { get; private set; }
        /// <summary>
        /// Load sets it first and the tab handler then overwrites it; frmSELECTForm_HelpRequested
        /// reads whatever value is current.
        /// </summary>
        public string HelpContextId { get; set; }

        /// <summary>
        /// Changes from the advanced dialog are written to Question only when that dialog returns
        /// true.
        /// </summary>
        private void cmdAdvanced_Click(object sender, EventArgs e)
        {
            // A new advanced dialog is built on each click and seeded from the question's current
            // stored values, not from unsaved control state.
            var advancedQuestionnaireSettingsForm = new AdvancedQuestionnaireSettingsForm();
            advancedQuestionnaireSettingsForm.Initialize(_dataManager.LighthouseProject, true, true, true, Question.ErrorString, Question.HtmlHead, Question.CallJavaScript, Question.JavaScriptCallOrder, Question.JavaScript);
            if (_dialogService.Show(advancedQuestionnaireSettingsForm, true) == true)
            {
                Question.ErrorString = advancedQuestionnaireSettingsForm.ErrorText;
                Question.HtmlHead = advancedQuestionnaireSettingsForm.HtmlHead;
                Question.CallJavaScript = advancedQuestionnaireSettingsForm.CallJavaScript;
                Question.JavaScriptCallOrder = advancedQuestionnaireSettingsForm.JavaScriptCallOrder;
                Question.JavaScript = advancedQuestionnaireSettingsForm.JavaScript;
            }
        }

        /// <summary>
        /// The Cancel button's DialogResult is set to Cancel in the designer, so closing here
        /// returns Cancel without saving.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The dialog closes with OK only after verification passes and the values are saved.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            // When Verify fails it has already switched to the failing tab, focused the field and
            // usually shown a message, so the dialog simply stays open.
            if (Verify())
            {
                Save();
                // DialogResult is set before Close so the code that showed the dialog receives OK
                // instead of the default result.
                DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Preview first validates and saves into Question, so even if the dialog is later
        /// cancelled, the edits made before previewing stay on the question object. Any error is
        /// reported in a message box instead of closing the form.
        /// </summary>
        private void cmdPreview_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Verify()) return;
                // Save runs before ShowPreview because the preview clones Question, and only
                // values already saved into Question appear in the preview.
                Save();
                ShowPreview();
            }
            catch (Exception ex)
            {
                // Exceptions that ShowPreview does not swallow end up here, along with any thrown
                // by Verify or Save.
                _dialogService.Present("The following preview error occurred:\n\n" + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error, null);
            }
        }

        /// <summary>
        /// After the rename, the new name is pushed to the title, the list control and the skip
        /// logic editor so they all use the same name.
        /// </summary>
        private async void cmdRename_Click(object sender, EventArgs e)
        {
            // The handler is async void, so the three updates below run after the rename task
            // completes. They read Question.Name again and reapply whatever name it holds at that
            // point.
            await StudyHelpers.RenameQuestionAsync(Question, GlobalVariablesSingleton.Study, _symbolTable, _eventManager, _dialogService);
            Text = "Select Question - " + Question.Name;
            ctrlRespOptsList.QuestionName = Question.Name;
            ctrlSkipLogic.RenameQuestion(Question.Name);
        }

        /// <summary>
        /// Switching between list types changes whether randomization applies, so the panel is
        /// refreshed.
        /// </summary>
        private void ctrlRespOptsList_ListChange(object Sender, QuestionListManager.ListChangeEventArgs e)
        {
            // The event reports the new list type directly, so the randomization panel changes
            // without waiting for a save.
            RefreshRandomization(e.enumNewListType);
        }

        /// <summary>
        /// Runs once when the form is first shown and fills the controls from Question. It depends
        /// on Initialize and on ListManager already being set.
        /// </summary>
        private void frmSELECTForm_Load(object sender, EventArgs e)
        {
            // Language for the formatted HTML display
            txtDefaultText.Document.Language = LanguageSyntaxSingletons.HtmlLanguage;

            // Set up the Initial Max and Min Checks
            txtMaxChecks.Initialize(_dataManager.LighthouseProject);
            // Both boxes must be initialized before Load writes stored bounds into them further
            // down.
            txtMinChecks.Initialize(_dataManager.LighthouseProject);

            this.Text = "Select Question - " + Question.Name;
            // The call to the tab handler at the end of Load replaces this value with the topic of
            // the starting tab.
            HelpContextId = "HID_WEB_COMPSEL";

            // Each editor gets a callback that writes an edited value straight into the matching
            // text object on Question. Save later assigns the editors' FormattedText to the same
            // four properties.
            ctlHeader1.Initialize(Question.Header1Text, _dialogService, this, newValue => Question.Header1Text.Text = newValue);
            ctlHeader2.Initialize(Question.Header2Text, _dialogService, this, newValue => Question.Header2Text.Text = newValue);
            ctlQuestion.Initialize(Question.QuestionText, _dialogService, this, newValue => Question.QuestionText.Text = newValue);
            ctlFooter.Initialize(Question.FooterText, _dialogService, this, newValue => Question.FooterText.Text = newValue);

            ctrlRespOptsList.UserControl_Initialize(0, "");
            ctrlRespOptsList.HelpContextId = "HID_WEB_COMPSEL";
            // The list control is set up here, not in Initialize, which is why ListManager only
            // has to be set by the time the form loads.
            ctrlRespOptsList.ListManager = ListManager;
            ctrlRespOptsList.QuestionName = Question.Name;
            ctrlRespOptsList.ListSuffix = "List";
            ctrlRespOptsList.ListName = Question.ListName;

            // This reads the list type of ctrlRespOptsList.List, so it comes after the ListName
            // assignment. ToEListType converts the QListType value into the EListType that
            // RefreshRandomization expects.
            RefreshRandomization(QuestionListManager.ToEListType(ctrlRespOptsList.List.ListType));

            // Hides any open IntelliPrompt parameter tip in the four text editors when the tab
            // changes, so a tip does not stay on screen over another tab.
            tabSettings.SelectedIndexChanged += (a, b) =>
            {
                ctlHeader1.SyntaxEditor.IntelliPrompt.ParameterInfo.Hide();
                ctlHeader2.SyntaxEditor.IntelliPrompt.ParameterInfo.Hide();
                ctlFooter.SyntaxEditor.IntelliPrompt.ParameterInfo.Hide();
                ctlQuestion.SyntaxEditor.IntelliPrompt.ParameterInfo.Hide();
            };

            // The format editor receives the dialog service before its FormattedText is set.
            ctlRespOptFormat.Initialize(_dialogService);
            ctlRespOptFormat.FormattedText = Question.RespOptFormat;
            chkRandomizeResponseOptions.Checked = Question.RandomizeRespOpts;
            // Radio and check box formats keep their column count in the same NumColumns value, so
            // both boxes start with the same number.
            txtRadioCols.Text = Question.NumColumns.ToString();
            txtCheckCols.Text = Question.NumColumns.ToString();
            // RequireResponse is shared by the radio and dropdown formats, so both check boxes
            // reflect the one stored flag.
            if (Question.RequireResponse)
            {
                chkRadioRequire.CheckState = CheckState.Checked;
                chkComboRequire.CheckState = CheckState.Checked;
            }
            else
            {
                chkRadioRequire.CheckState = CheckState.Unchecked;
                chkComboRequire.CheckState = CheckState.Unchecked;
            }
            // For the range type, the stored bounds are loaded; for NONE, the boxes keep whatever
            // they already hold.
            if (Question.CheckVerType == CheckVerificationType.NONE)
            {
                optCheckNoVerify.Checked = true;
            }
            else if (Question.CheckVerType == CheckVerificationType.RANGE)
            {
                // Checking this button runs the range handler first, which can prefill blank boxes
                // from the list configured above. The stored bounds written on the next two lines
                // then replace those defaults.
                optCheckRangeVerify.Checked = true;
                txtMinChecks.Text = Question.MinChecks;
                txtMaxChecks.Text = Question.MaxChecks;
            }
            // An unrecognised select type is shown as radio, so Save would store it as RADIO.
            if (Question.SelectType == SelectQuestionInputType.RADIO)
            {
                // Checking a format button runs its handler now that the flag is false, which
                // shows the matching settings frame and sets AllowHtml on the list control.
                optRadioType.Checked = true;
            }
            else if (Question.SelectType == SelectQuestionInputType.CHECK)
            {
                optCheckType.Checked = true;
            }
            else if (Question.SelectType == SelectQuestionInputType.COMBO)
            {
                optComboType.Checked = true;
            }
            else
            {
                optRadioType.Checked = true;
            }
            // The dropdown default text and the width are loaded whatever format is stored, so
            // switching formats in the dialog shows the saved values.
            txtDefaultText.Text = Question.ComboDefaultText;
            ctlQuestWidth.Text = Question.QuestWidth;

            // Question and ListManager are in place by now, so the Settings branch can count
            // options even if the tab control starts on that page.
            tabSettings_SelectedIndexChanged(tabSettings, new EventArgs());
        }

        /// <summary>
        /// The Checked test means only the button that became checked does any work; the
        /// CheckedChanged raised on the button being cleared is ignored.
        /// </summary>
        private void optCheckNoVerify_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                // Checking a button inside InitializeComponent raises CheckedChanged before the
                // form is loaded, so enabling is skipped then. Load sets the radio buttons after
                // the flag is cleared, so these handlers do run at that point.
                if (isInitializingComponent)
                {
                    return;
                }
                // The disabled boxes keep their text, so switching back to range verification
                // shows the bounds typed earlier.
                lblMinChecks.Enabled = false;
                txtMinChecks.Enabled = false;
                lblMaxChecks.Enabled = false;
                txtMaxChecks.Enabled = false;
            }
        }

        private void optCheckRangeVerify_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                if (isInitializingComponent)
                {
                    return;
                }
                // The range bounds become editable as soon as range verification is chosen, before
                // any prefill below.
                lblMinChecks.Enabled = true;
                txtMinChecks.Enabled = true;
                lblMaxChecks.Enabled = true;
                txtMaxChecks.Enabled = true;
                // Blank bounds are prefilled so that Verify has numbers to compare when range
                // verification is chosen.
                if ((txtMinChecks.Text.Trim() == ""))
                {
                    txtMinChecks.Text = "0";
                }
                // Get the max number of checks
                if ((txtMaxChecks.Text.Trim() == ""))
                {
                    // An empty maximum defaults to the option count: the parent list's count for a
                    // constructed list, or the list itself for a predefined one. Any other list
                    // type leaves list null, which gives 0.
                    PredefinedList list = null;
                    if ((ctrlRespOptsList.List.ListType == QListType.Constructed))
                    {
                        list = ListManager.GetParentListByNameOrDefault(ctrlRespOptsList.List.Name);
                    }
                    else if ((ctrlRespOptsList.List.ListType == QListType.Predefined))
                    {
                        list = (PredefinedList)ctrlRespOptsList.List;
                    }
                    if (list != null)
                    {
                        // For example, a predefined list of 6 options fills a blank Maximum Checks
                        // with 6, and a blank Minimum Checks has already become 0.
                        txtMaxChecks.Text = list.Count.ToString();
                    }
                    else
                    {
                        txtMaxChecks.Text = "0";
                    }
                }
            }
        }

        private void optCheckType_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                if (isInitializingComponent)
                {
                    return;
                }
                // All three settings frames share one location on the Settings tab, so one is made
                // visible and brought to the front while the other two are hidden.
                fraCheckSettings.Visible = true;
                fraCheckSettings.BringToFront();
                fraRadioSettings.Visible = false;
                fraComboSettings.Visible = false;
                // Check box options allow HTML in the response list editor, the same as radio.
                ctrlRespOptsList.AllowHtml = true;
                // Keeps the check box column count in step with the radio value, since both are
                // saved into the same NumColumns.
                txtCheckCols.Text = txtRadioCols.Text;
            }
        }

        private void optComboType_CheckedChanged(object sender, EventArgs e)
        {
            // Combo on Question Settings
            if (((RadioButton)sender).Checked)
            {
                if (isInitializingComponent)
                {
                    return;
                }
                // The column boxes are left as they are, because the dropdown frame has no column
                // setting and Save ignores them for this format.
                fraComboSettings.Visible = true;
                fraComboSettings.BringToFront();
                fraRadioSettings.Visible = false;
                fraCheckSettings.Visible = false;
                // The dropdown format turns HTML off in the response list editor; radio and check
                // box formats turn it back on.
                ctrlRespOptsList.AllowHtml = false;
            }
        }

        private void optRadioType_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                if (isInitializingComponent)
                {
                    return;
                }
                // Radio settings share the location of the other two frames, so BringToFront puts
                // this one on top.
                fraRadioSettings.Visible = true;
                fraRadioSettings.BringToFront();
                fraCheckSettings.Visible = false;
                fraComboSettings.Visible = false;
                ctrlRespOptsList.AllowHtml = true;
                // Copies the check box column count back so the radio box matches the shared
                // NumColumns.
                txtRadioCols.Text = txtCheckCols.Text;
            }
        }

        /// <summary>
        /// Shows the panel for the selected tab and sets the help topic the F1 handler opens. Load
        /// calls this once directly so the panels match the starting tab before any user click.
        /// </summary>
        private void tabSettings_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Assigned only in the Settings branch, where it is written to the read-only option
            // count boxes.
            int lNumRespOpts;
            // The case labels are the tab index constants, so the branches depend on the page
            // order in InitializeComponent.
            int lIndex = tabSettings.SelectedIndex;
            switch (lIndex)
            {
                case m_lQuestionTextTab:
                    // Question Text
                    picResponseOptions.Visible = false;
                    picSettings.Visible = false;
                    ctrlSkipLogic.Visible = false;
                    HelpContextId = m_strQuestionTextTabHelpId;
                    break;
                case m_lResponseOptionsTab:
                    // Response Options
                    picResponseOptions.Visible = true;
                    picSettings.Visible = false;
                    ctrlSkipLogic.Visible = false;
                    HelpContextId = m_strResponseOptionsTabHelpId;
                    break;
                case m_lSettingsTab:
                    // Settings
                    // Get the number of response options
                    PredefinedList list = null;
                    if ((ctrlRespOptsList.List.ListType == QListType.Constructed))
                    {
                        list = ListManager.GetParentListByNameOrDefault(ctrlRespOptsList.List.Name);
                    }
                    else
                    {
                        // Any list that is not constructed is read as a predefined list in this
                        // branch.
                        list = (PredefinedList)ctrlRespOptsList.List;
                    }
                    if (list != null)
                    {
                        lNumRespOpts = list.Count;
                    }
                    else
                    {
                        // we have a list with no programmed ListType,
                        // which by default shouldn't have any items.
                        lNumRespOpts = 0;
                    }
                    // Writes the same option count into the read-only box of each of the three
                    // format frames.
                    for (var lCurForm = 0; lCurForm <= 2; lCurForm++)
                    {
                        // For example, a constructed list whose parent list has 8 items shows 8 in
                        // the radio, check box and dropdown frames alike.
                        txtResponses[lCurForm].Text = lNumRespOpts.ToString();
                    }
                    
                    picResponseOptions.Visible = false;
                    picSettings.Visible = true;
                    ctrlSkipLogic.Visible = false;
                    HelpContextId = m_strSettingsTabHelpId;
                    break;
                case m_lSkipLogicTab:
                    // Skip Logic
                    picResponseOptions.Visible = false;
                    picSettings.Visible = false;
                    ctrlSkipLogic.Visible = true;
                    // The skip logic tab uses its own help topic; the other three tabs share one.
                    HelpContextId = "HID_WEB_SKIPS";
                    break;
            }
        }

        private void frmSELECTForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Opens the topic for the tab most recently selected, because the tab handler keeps
            // HelpContextId current.
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);
            // Marking the event handled stops the F1 request from also being passed to the parent.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Randomizing options here applies only to predefined lists. For other list types the
        /// checkbox panel is hidden and a note tells the author to use Randomize( ) in the
        /// constructed list instead.
        /// </summary>
        private void RefreshRandomization(EListType.Enum enumListType)
        {
            if ((enumListType == EListType.Enum.PREDEFINED))
            {
                // enabled
                picRandRespOpts.Visible = true;
                lblRandomizationHelp.Visible = false;
            }
            else
            {
                // disabled
                picRandRespOpts.Visible = false;
                lblRandomizationHelp.Visible = true;
                // The message starts with the randomization group box's own title, so it names the
                // setting the author sees on screen.
                lblRandomizationHelp.Text = fraRandomizeRespOpts.Text + " does not apply to constructed lists.  To randomize a constructed list, include a Randomize( ) function in the constructed list instructions.";
            }
        }

        /// <summary>
        /// This wraps the synchronous Verify and Save as a completed task for the skip logic
        /// editor. When verification fails, nothing is saved.
        /// </summary>
        private Task<bool> QueryVerify()
        {
            if (!Verify())
                return Task.FromResult(false);
            Save();
            return Task.FromResult(true);
        }

        /// <summary>
        /// Copies the control values into Question. It assumes Verify has passed, because int.Parse
        /// on the column box throws on non-integer text.
        /// </summary>
        public void Save()
        {
            // The four text fields are saved first; they do not depend on the format or list
            // choices handled below.
            Question.Header1Text = ctlHeader1.FormattedText;
            Question.Header2Text = ctlHeader2.FormattedText;
            Question.QuestionText = ctlQuestion.FormattedText;
            Question.FooterText = ctlFooter.FormattedText;
            // Blocks until the list control has saved, so that ListName read on the next line
            // reflects that save.
            ctrlRespOptsList.Save();
            Question.ListName = ctrlRespOptsList.ListName;
            // The response option format is saved for every select format.
            Question.RespOptFormat = ctlRespOptFormat.FormattedText;
            // The randomize flag is stored only for predefined lists. For constructed lists the
            // earlier stored value is kept untouched.
            if ((ctrlRespOptsList.List.ListType == QListType.Predefined))
            {
                Question.RandomizeRespOpts = (chkRandomizeResponseOptions.CheckState == CheckState.Checked);
            }
            // Only one format button can be checked because all three sit in the fraFormat group
            // box; radio is tested first, then check box, and anything else falls to dropdown.
            if (optRadioType.Checked)
            {
                Question.SelectType = SelectQuestionInputType.RADIO;
                // Only the check box of the chosen format is read, so the other format's check box
                // is ignored even if it differs.
                Question.RequireResponse = (chkRadioRequire.CheckState == CheckState.Checked);
                // Radio and check box share the single NumColumns value. Switching format copies
                // the column text across so the two boxes stay equal.
                Question.NumColumns = int.Parse(txtRadioCols.Text);
            }
            else if (optCheckType.Checked)
            {
                Question.SelectType = SelectQuestionInputType.CHECK;
                // MinChecks and MaxChecks are written only for range verification. Choosing no
                // verification leaves the old bounds stored on the question.
                if (optCheckNoVerify.Checked)
                {
                    Question.CheckVerType = CheckVerificationType.NONE;
                }
                else if (optCheckRangeVerify.Checked)
                {
                    Question.CheckVerType = CheckVerificationType.RANGE;
                    // The bounds are stored as the box text, not as parsed numbers.
                    Question.MinChecks = txtMinChecks.Text;
                    Question.MaxChecks = txtMaxChecks.Text;
                }
                // With the check box format, RequireResponse is not written, so the stored flag
                // keeps its earlier value.
                Question.NumColumns = int.Parse(txtCheckCols.Text);
            }
            else
            {
                // Any format other than radio or check box is saved as a dropdown.
                Question.SelectType = SelectQuestionInputType.COMBO;
                Question.RequireResponse = (chkComboRequire.CheckState == CheckState.Checked);
                // The dropdown branch leaves NumColumns and the check settings as they were
                // stored.
                Question.ComboDefaultText = txtDefaultText.Text;
            }
            // The width text is saved as typed, for every format.
            Question.QuestWidth = ctlQuestWidth.Text;
        }

        /// <summary>
        /// The preview runs on a clone of the study with a clone of this question added. The
        /// study's ListManager is swapped for this form's ListManager during the preview and
        /// restored in finally, so unsaved list edits appear in the preview.
        /// </summary>
        public void ShowPreview()
        {
            // Holds the study's own list manager once it has been swapped out; it stays null until
            // then.
            IListManager testList = null;
            try
            {
                // GetAwaiter().GetResult() waits for the clone synchronously, so the whole preview
                // runs inside the calling click handler.
                var study = GlobalVariablesSingleton.Study.GetPreviewCloneAsync(false).GetAwaiter().GetResult();
                // The clone of Question, not the form's Question object itself, is added to the
                // preview study's questions.
                study.QuestionManager.Add(Question.Clone());
                testList = GlobalVariablesSingleton.Study.ListManager;
                // The swap is made on the global study after the preview clone has been taken, and
                // the finally block puts the original manager back.
                GlobalVariablesSingleton.Study.ListManager = ListManager;
                // The preview is of the question type and is passed the same symbol table and
                // configuration the form received in Initialize.
                previewManager.PreviewStudy(study, _dataManager, PreviewType.Question, _symbolTable, _configuration, 0, "");
            }
            catch (OperationCanceledException)
            {
            }
            catch (IgnoredException)
            {
            }
            finally
            {
                // testList stays null if the clone throws before the swap, and then there is
                // nothing to restore.
                if (testList != null)
                    GlobalVariablesSingleton.Study.ListManager = testList;
            }
        }

        /// <summary>
        /// The checks run in this order: response list, columns, min/max checks, then skip logic.
        /// The first failure switches to its tab, focuses the field and returns false, leaving that
        /// tab open. The original tab is restored only on success.
        /// </summary>
        public bool Verify()
        {
            // The tab selected before the checks is kept so that a full pass can put the user back
            // where they were.
            var tSaveTab = tabSettings.SelectedTab;

            // The response list is checked first, whatever the format, and the list control is
            // focused if it fails.
            if (!ctrlRespOptsList.Verify())
            {
                tabSettings.SelectedTab = tabSettings.TabPages[m_lResponseOptionsTab];
                ctrlRespOptsList.Focus();
                return false;
            }

            // Only the radio and check box formats have column and range checks; a dropdown goes
            // straight to the skip logic check.
            if (optRadioType.Checked)
            {
                // Text that fails IsDouble(false) gets the integer columns message here, while
                // VerifyNumCols shows its own message for numbers outside the allowed range.
                if (txtRadioCols.Text.IsDouble(false))
                {
                    if (!VerifyNumCols(int.Parse(txtRadioCols.Text)))
                    {
                        tabSettings.SelectedTab = tabSettings.TabPages[m_lSettingsTab];
                        txtRadioCols.Focus();
                        return false;
                    }
                }
                else
                {
                    tabSettings.SelectedTab = tabSettings.TabPages[m_lSettingsTab];
                    _dialogService.Present("You must specify an integer value greater than one for the Number of columns.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None, null);
                    txtRadioCols.Focus();
                    return false;
                }
            }
            else if (optCheckType.Checked)
            {
                // The check box format applies the same two column tests to its own box before the
                // range checks.
                if (txtCheckCols.Text.IsDouble(false))
                {
                    if (!VerifyNumCols(int.Parse(txtCheckCols.Text)))
                    {
                        tabSettings.SelectedTab = tabSettings.TabPages[m_lSettingsTab];
                        txtCheckCols.Focus();
                        return false;
                    }
                }
                else
                {
                    tabSettings.SelectedTab = tabSettings.TabPages[m_lSettingsTab];
                    _dialogService.Present("You must specify an integer value greater than one for the Number of columns.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None, null);
                    txtCheckCols.Focus();
                    return false;
                }

                // For a constructed list, options are counted from its parent list. A missing list
                // counts as zero options.
                PredefinedList list = null;
                if ((ctrlRespOptsList.List.ListType == QListType.Constructed))
                {
                    list = ListManager.GetParentListByNameOrDefault(ctrlRespOptsList.List.Name);
                }
                else
                {
                    list = (PredefinedList)ctrlRespOptsList.List;
                }
                int lNumRespOpts;
                if (list != null)
                {
                    lNumRespOpts = list.Count;
                }
                else
                {
                    // we have a list with no programmed ListType,
                    // which by default shouldn't have any items.
                    lNumRespOpts = 0;
                }

                // Verify Min and Max Checks
                if (optCheckRangeVerify.Checked)
                {
                    // The label text is passed along with the lower bound; the minimum must be at
                    // least 0.
                    if (!txtMinChecks.VerifyGreaterThanOrEqual(lblMinChecks.Text, 0))
                    {
                        tabSettings.SelectedTab = tabSettings.TabPages[m_lSettingsTab];
                        txtMinChecks.Focus();
                        return false;
                    }
                    // The maximum must be at least 1, so a range with a maximum of 0 fails here
                    // before the cross-field tests.
                    if (!txtMaxChecks.VerifyGreaterThanOrEqual(lblMaxChecks.Text, 1))
                    {
                        tabSettings.SelectedTab = tabSettings.TabPages[m_lSettingsTab];
                        txtMaxChecks.Focus();
                        return false;
                    }
                    // The cross-field checks run only when both boxes hold numbers. For example,
                    // with 4 options, min 3 and max 5 fails on the max, and min 4 and max 2 fails
                    // on the min.
                    if (txtMinChecks.IsNumericValue() && txtMaxChecks.IsNumericValue())
                    {
                        var lMinChecks = int.Parse(txtMinChecks.Text);
                        var lMaxChecks = int.Parse(txtMaxChecks.Text);
                        // Minimum above maximum is reported before the maximum is compared with
                        // the option count.
                        if ((lMinChecks > lMaxChecks))
                        {
                            tabSettings.SelectedTab = tabSettings.TabPages[m_lSettingsTab];
                            _dialogService.Present("Please specify an integer greater than or equal to zero and less than or equal to the maximum number of checks for the minimum checks.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None, null);
                            txtMinChecks.Focus();
                            return false;
                        }
                        else if ((lMaxChecks > lNumRespOpts))
                        {
                            tabSettings.SelectedTab = tabSettings.TabPages[m_lSettingsTab];
                            _dialogService.Present("Please specify an integer greater than or equal to the number of minimum checks and less than or equal to the total number of response options for the maximum number of checks.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None, null);
                            txtMaxChecks.Focus();
                            return false;
                        }
                    }
                }
            }

            // The skip logic is checked last and for every format; its editor is brought into view
            // on failure.
            if (!ctrlSkipLogic.Verify())
            {
                tabSettings.SelectedTab = tabSettings.TabPages[m_lSkipLogicTab];
                return false;
            }

            // The original tab is selected again only after every check has passed.
            tabSettings.SelectedTab = tSaveTab;
            return true;
        }

        /// <summary>
        /// Accepts a column count from 1 up to the number of response options. For example, with 5
        /// options, 6 is rejected and 5 passes. When the list has no options, every count passes
        /// and no message is shown.
        /// </summary>
        private bool VerifyNumCols(int lNumCols)
        {
            // The options are counted the same way as in the Settings tab handler and in Verify:
            // the parent list for a constructed list, otherwise the list itself.
            PredefinedList list = null;
            if ((ctrlRespOptsList.List.ListType == QListType.Constructed))
            {
                list = ListManager.GetParentListByNameOrDefault(ctrlRespOptsList.List.Name);
            }
            else
            {
                list = (PredefinedList)ctrlRespOptsList.List;
            }
            int lNumRespOpts;
            if (list != null)
            {
                lNumRespOpts = list.Count;
            }
            else
            {
                // we have a list with no programmed ListType,
                // which by default shouldn't have any items.
                lNumRespOpts = 0;
            }
            if ((lNumCols < 1) || (lNumCols > lNumRespOpts))
            {
                // With no options every count fails the range test, so this guard returns true
                // without a message.
                if ((lNumRespOpts > 0))
                {
                    _dialogService.Present("Number of columns must be an integer between 1 and 99 and less than or equal to the number of response options.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None, null);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Disposing the components container releases the tooltip created with it in
        /// InitializeComponent.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            if (Disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(Disposing);
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        private System.Windows.Forms.ToolTip ToolTipMain;
        private Button cmdAdvanced;
        private Button cmdPreview;
        private Button cmdCancel;
        private Button cmdOK;
        private Button cmdRename;
        private FormattedTextEditor ctlFooter;
        private FormattedTextEditor ctlQuestion;
        private FormattedTextEditor ctlHeader2;
        private FormattedTextEditor ctlHeader1;
        private TextFormatEditor ctlRespOptFormat;
        private GroupBox fraRespOptFormat;
        /// <summary>
        /// The response list editor; the form reads its List, ListName and ListType when counting
        /// options, saving and setting up randomization.
        /// </summary>
        private QuestionListManager ctrlRespOptsList;
        private CheckBox chkRandomizeResponseOptions;
        private Label lblNoteExclusiveRespSpecifyNotRand;
        private PictureBox picRandRespOpts;
        private Label lblRandomizationHelp;
        private GroupBox fraRandomizeRespOpts;
        private PictureBox picResponseOptions;
        /// <summary>
        /// MaxLength is 4, so at most four characters of width text can be typed.
        /// </summary>
        private NumericTextBox ctlQuestWidth;
        private GroupBox fraQuestWidth;
        private CheckBox chkComboRequire;
        private TextBox _txtResponses_2;
        private Label lblDefaultText;
        private Label _lblResponses_2;
        private GroupBox fraComboSettings;
        /// <summary>
        /// Numeric is false on both check count boxes, so their text need not be a number; Verify
        /// checks IsNumericValue before parsing them.
        /// </summary>
        private ScriptTextBox txtMaxChecks;
        private ScriptTextBox txtMinChecks;
        /// <summary>
        /// MaxLength is 2 on both column boxes, so a typed count has at most two digits, for
        /// example 99.
        /// </summary>
        private NumericTextBox txtCheckCols;
        private TextBox _txtResponses_1;
        private Label lblCheckCols;
        private Label _lblResponses_1;
        private GroupBox fraCheckSettings;
        private NumericTextBox txtRadioCols;
        private TextBox _txtResponses_0;
        private Label lblRadioCols;
        private Label _lblResponses_0;
        private GroupBox fraRadioSettings;
        /// <summary>
        /// The three format buttons are children of fraFormat, which makes them one mutually
        /// exclusive group.
        /// </summary>
        private RadioButton optComboType;
        private RadioButton optCheckType;
        private RadioButton optRadioType;
        private GroupBox fraFormat;
        private PictureBox picSettings;
        /// <summary>
        /// Shown only on the skip logic tab; it holds the question's skips and the QueryVerify
        /// callback from Initialize.
        /// </summary>
        private SkipEditorView ctrlSkipLogic;
        private TabPage _tabSettings_Tab1;
        private TabPage _tabSettings_Tab2;
        private TabPage _tabSettings_Tab3;
        private TabPage _tabSettings_Tab4;
        /// <summary>
        /// SelectedIndexChanged has two handlers: the named tab handler attached in
        /// InitializeComponent and the lambda added in Load that hides parameter tips.
        /// </summary>
        private TabControl tabSettings;
        private CheckBox chkRadioRequire;
        private Label lblQuestWidth;
        private RadioButton optCheckRangeVerify;
        private RadioButton optCheckNoVerify;
        private Label lblMaxChecks;
        private Label lblMinChecks;
        /// <summary>
        /// Its document is set to single line in InitializeComponent, and Load switches its
        /// language to HTML.
        /// </summary>
        private SyntaxEditor txtDefaultText;

        /// <summary>
        /// Slot 0 is radio, 1 is check box and 2 is dropdown; InitializelblResponses fills it after
        /// InitializeComponent has created the labels.
        /// </summary>
        private Label[] lblResponses = new Label[3];

        /// <summary>
        /// The tab handler writes the option count into all three slots, so it needs
        /// InitializetxtResponses to have run first.
        /// </summary>
        private TextBox[] txtResponses = new TextBox[3];

        /// <summary>
        /// Creates every control, places the three settings frames at the same point on the
        /// Settings tab, and attaches all the handlers; the debugger steps over it because of the
        /// attribute.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var syntaxDocument1 = new ActiproSoftware.SyntaxEditor.Document();
            this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.cmdAdvanced = new System.Windows.Forms.Button();
            this.cmdPreview = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdRename = new System.Windows.Forms.Button();
            this.ctlFooter = new FormattedTextEditor();
            this.ctlQuestion = new FormattedTextEditor();
            this.ctlHeader2 = new FormattedTextEditor();
            this.ctlHeader1 = new FormattedTextEditor();
            this.picResponseOptions = new System.Windows.Forms.PictureBox();
            this.ctrlRespOptsList = new QuestionListManager();
            this.fraRandomizeRespOpts = new System.Windows.Forms.GroupBox();
            this.picRandRespOpts = new System.Windows.Forms.PictureBox();
            this.chkRandomizeResponseOptions = new System.Windows.Forms.CheckBox();
            this.lblNoteExclusiveRespSpecifyNotRand = new System.Windows.Forms.Label();
            this.lblRandomizationHelp = new System.Windows.Forms.Label();
            this.fraRespOptFormat = new System.Windows.Forms.GroupBox();
            this.ctlRespOptFormat = new TextFormatEditor();
            this.picSettings = new System.Windows.Forms.PictureBox();
            this.fraFormat = new System.Windows.Forms.GroupBox();
            this.optComboType = new System.Windows.Forms.RadioButton();
            this.optCheckType = new System.Windows.Forms.RadioButton();
            this.optRadioType = new System.Windows.Forms.RadioButton();
            this.fraQuestWidth = new System.Windows.Forms.GroupBox();
            this.ctlQuestWidth = new NumericTextBox();
            this.lblQuestWidth = new System.Windows.Forms.Label();
            this.fraComboSettings = new System.Windows.Forms.GroupBox();
            this.txtDefaultText = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.chkComboRequire = new System.Windows.Forms.CheckBox();
            this._txtResponses_2 = new System.Windows.Forms.TextBox();
            this.lblDefaultText = new System.Windows.Forms.Label();
            this._lblResponses_2 = new System.Windows.Forms.Label();
            this.fraRadioSettings = new System.Windows.Forms.GroupBox();
            this.txtRadioCols = new NumericTextBox();
            this._txtResponses_0 = new System.Windows.Forms.TextBox();
            this.chkRadioRequire = new System.Windows.Forms.CheckBox();
            this.lblRadioCols = new System.Windows.Forms.Label();
            this._lblResponses_0 = new System.Windows.Forms.Label();
            this.fraCheckSettings = new System.Windows.Forms.GroupBox();
            this.txtMaxChecks = new ScriptTextBox();
            this.txtMinChecks = new ScriptTextBox();
            this.txtCheckCols = new NumericTextBox();
            this.optCheckRangeVerify = new System.Windows.Forms.RadioButton();
            this.optCheckNoVerify = new System.Windows.Forms.RadioButton();
            this._txtResponses_1 = new System.Windows.Forms.TextBox();
            this.lblMaxChecks = new System.Windows.Forms.Label();
            this.lblMinChecks = new System.Windows.Forms.Label();
            this.lblCheckCols = new System.Windows.Forms.Label();
            this._lblResponses_1 = new System.Windows.Forms.Label();
            this.ctrlSkipLogic = new SkipEditorView();
            this.tabSettings = new System.Windows.Forms.TabControl();
            this._tabSettings_Tab1 = new System.Windows.Forms.TabPage();
            this._tabSettings_Tab2 = new System.Windows.Forms.TabPage();
            this._tabSettings_Tab3 = new System.Windows.Forms.TabPage();
            this._tabSettings_Tab4 = new System.Windows.Forms.TabPage();
            ((System.ComponentModel.ISupportInitialize)(this.picResponseOptions)).BeginInit();
            this.picResponseOptions.SuspendLayout();
            this.fraRandomizeRespOpts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picRandRespOpts)).BeginInit();
            this.picRandRespOpts.SuspendLayout();
            this.fraRespOptFormat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSettings)).BeginInit();
            this.picSettings.SuspendLayout();
            this.fraFormat.SuspendLayout();
            this.fraQuestWidth.SuspendLayout();
            this.fraComboSettings.SuspendLayout();
            this.fraRadioSettings.SuspendLayout();
            this.fraCheckSettings.SuspendLayout();
            this.tabSettings.SuspendLayout();
            this._tabSettings_Tab1.SuspendLayout();
            this._tabSettings_Tab2.SuspendLayout();
            this._tabSettings_Tab3.SuspendLayout();
            this._tabSettings_Tab4.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdAdvanced
            // 
            this.cmdAdvanced.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAdvanced.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdAdvanced.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdAdvanced.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAdvanced.Location = new System.Drawing.Point(112, 544);
            this.cmdAdvanced.Name = "cmdAdvanced";
            this.cmdAdvanced.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdAdvanced.Size = new System.Drawing.Size(89, 25);
            this.cmdAdvanced.TabIndex = 2;
            this.cmdAdvanced.Text = "&Advanced...";
            this.cmdAdvanced.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdAdvanced.UseVisualStyleBackColor = true;
            this.cmdAdvanced.Click += this.cmdAdvanced_Click;
            // 
            // cmdPreview
            // 
            this.cmdPreview.BackColor = System.Drawing.SystemColors.Control;
            this.cmdPreview.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdPreview.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdPreview.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdPreview.Location = new System.Drawing.Point(488, 544);
            this.cmdPreview.Name = "cmdPreview";
            this.cmdPreview.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdPreview.Size = new System.Drawing.Size(89, 25);
            this.cmdPreview.TabIndex = 3;
            this.cmdPreview.Text = "&Preview";
            this.cmdPreview.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdPreview.UseVisualStyleBackColor = true;
            this.cmdPreview.Click += this.cmdPreview_Click;
            // 
            // cmdCancel
            // 
            this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCancel.Location = new System.Drawing.Point(696, 544);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 5;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += this.cmdCancel_Click;
            // 
            // cmdOK
            // 
            this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOK.Location = new System.Drawing.Point(592, 544);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOK.Size = new System.Drawing.Size(89, 25);
            this.cmdOK.TabIndex = 4;
            this.cmdOK.Text = "&OK";
            this.cmdOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += this.cmdOK_Click;
            // 
            // cmdRename
            // 
            this.cmdRename.BackColor = System.Drawing.SystemColors.Control;
            this.cmdRename.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdRename.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdRename.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdRename.Location = new System.Drawing.Point(8, 544);
            this.cmdRename.Name = "cmdRename";
            this.cmdRename.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdRename.Size = new System.Drawing.Size(89, 25);
            this.cmdRename.TabIndex = 1;
            this.cmdRename.Text = "&Rename";
            this.cmdRename.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdRename.UseVisualStyleBackColor = true;
            this.cmdRename.Click += this.cmdRename_Click;
            // 
            // ctlFooter
            // 
            this.ctlFooter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlFooter.Label = "Footer";
            this.ctlFooter.Location = new System.Drawing.Point(3, 376);
            this.ctlFooter.Name = "ctlFooter";
            this.ctlFooter.PreviewableForm = null;
            this.ctlFooter.SaveValFunc = null;
            this.ctlFooter.Size = new System.Drawing.Size(757, 105);
            this.ctlFooter.TabIndex = 3;
            // 
            // ctlQuestion
            // 
            this.ctlQuestion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlQuestion.Label = "Question";
            this.ctlQuestion.Location = new System.Drawing.Point(3, 256);
            this.ctlQuestion.Name = "ctlQuestion";
            this.ctlQuestion.PreviewableForm = null;
            this.ctlQuestion.SaveValFunc = null;
            this.ctlQuestion.Size = new System.Drawing.Size(757, 105);
            this.ctlQuestion.TabIndex = 2;
            // 
            // ctlHeader2
            // 
            this.ctlHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlHeader2.Label = "Header 2";
            this.ctlHeader2.Location = new System.Drawing.Point(3, 136);
            this.ctlHeader2.Name = "ctlHeader2";
            this.ctlHeader2.PreviewableForm = null;
            this.ctlHeader2.SaveValFunc = null;
            this.ctlHeader2.Size = new System.Drawing.Size(757, 105);
            this.ctlHeader2.TabIndex = 1;
            // 
            // ctlHeader1
            // 
            this.ctlHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlHeader1.Label = "Header 1";
            this.ctlHeader1.Location = new System.Drawing.Point(3, 16);
            this.ctlHeader1.Name = "ctlHeader1";
            this.ctlHeader1.PreviewableForm = null;
            this.ctlHeader1.SaveValFunc = null;
            this.ctlHeader1.Size = new System.Drawing.Size(757, 105);
            this.ctlHeader1.TabIndex = 0;
            // 
            // picResponseOptions
            // 
            this.picResponseOptions.BackColor = System.Drawing.SystemColors.Control;
            this.picResponseOptions.Controls.Add(this.ctrlRespOptsList);
            this.picResponseOptions.Controls.Add(this.fraRandomizeRespOpts);
            this.picResponseOptions.Cursor = System.Windows.Forms.Cursors.Default;
            this.picResponseOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.picResponseOptions.Location = new System.Drawing.Point(0, 0);
            this.picResponseOptions.Name = "picResponseOptions";
            this.picResponseOptions.Size = new System.Drawing.Size(761, 497);
            this.picResponseOptions.TabIndex = 0;
            this.picResponseOptions.TabStop = false;
            // 
            // ctrlRespOptsList
            // 
            this.ctrlRespOptsList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlRespOptsList.HelpContextId = null;
            this.ctrlRespOptsList.Location = new System.Drawing.Point(0, 8);
            this.ctrlRespOptsList.Name = "ctrlRespOptsList";
            this.ctrlRespOptsList.Size = new System.Drawing.Size(409, 481);
            this.ctrlRespOptsList.TabIndex = 0;
            this.ctrlRespOptsList.ListChange += this.ctrlRespOptsList_ListChange;
            // 
            // fraRandomizeRespOpts
            // 
            this.fraRandomizeRespOpts.Controls.Add(this.picRandRespOpts);
            this.fraRandomizeRespOpts.Controls.Add(this.lblRandomizationHelp);
            this.fraRandomizeRespOpts.Location = new System.Drawing.Point(416, 206);
            this.fraRandomizeRespOpts.Name = "fraRandomizeRespOpts";
            this.fraRandomizeRespOpts.Size = new System.Drawing.Size(337, 185);
            this.fraRandomizeRespOpts.TabIndex = 2;
            this.fraRandomizeRespOpts.TabStop = false;
            this.fraRandomizeRespOpts.Text = "Response Option Randomization (This Question Only)";
            // 
            // picRandRespOpts
            // 
            this.picRandRespOpts.BackColor = System.Drawing.SystemColors.Control;
            this.picRandRespOpts.Controls.Add(this.chkRandomizeResponseOptions);
            this.picRandRespOpts.Controls.Add(this.lblNoteExclusiveRespSpecifyNotRand);
            this.picRandRespOpts.Cursor = System.Windows.Forms.Cursors.Default;
            this.picRandRespOpts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.picRandRespOpts.Location = new System.Drawing.Point(16, 24);
            this.picRandRespOpts.Name = "picRandRespOpts";
            this.picRandRespOpts.Size = new System.Drawing.Size(305, 145);
            this.picRandRespOpts.TabIndex = 36;
            this.picRandRespOpts.TabStop = false;
            // 
            // chkRandomizeResponseOptions
            // 
            this.chkRandomizeResponseOptions.BackColor = System.Drawing.SystemColors.Control;
            this.chkRandomizeResponseOptions.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkRandomizeResponseOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkRandomizeResponseOptions.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkRandomizeResponseOptions.Location = new System.Drawing.Point(32, 16);
            this.chkRandomizeResponseOptions.Name = "chkRandomizeResponseOptions";
            this.chkRandomizeResponseOptions.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkRandomizeResponseOptions.Size = new System.Drawing.Size(225, 17);
            this.chkRandomizeResponseOptions.TabIndex = 0;
            this.chkRandomizeResponseOptions.Text = "Randomize Response Options";
            this.chkRandomizeResponseOptions.UseVisualStyleBackColor = true;
            // 
            // lblNoteExclusiveRespSpecifyNotRand
            // 
            this.lblNoteExclusiveRespSpecifyNotRand.BackColor = System.Drawing.SystemColors.Control;
            this.lblNoteExclusiveRespSpecifyNotRand.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblNoteExclusiveRespSpecifyNotRand.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNoteExclusiveRespSpecifyNotRand.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblNoteExclusiveRespSpecifyNotRand.Location = new System.Drawing.Point(32, 56);
            this.lblNoteExclusiveRespSpecifyNotRand.Name = "lblNoteExclusiveRespSpecifyNotRand";
            this.lblNoteExclusiveRespSpecifyNotRand.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblNoteExclusiveRespSpecifyNotRand.Size = new System.Drawing.Size(249, 41);
            this.lblNoteExclusiveRespSpecifyNotRand.TabIndex = 1;
            this.lblNoteExclusiveRespSpecifyNotRand.Text = @"NOTE: ""Respondent Specify"" and ""Exclusive"" response options at the bottom of the list will not be randomized.";
            // 
            // lblRandomizationHelp
            // 
            this.lblRandomizationHelp.BackColor = System.Drawing.SystemColors.Control;
            this.lblRandomizationHelp.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblRandomizationHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRandomizationHelp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRandomizationHelp.Location = new System.Drawing.Point(16, 32);
            this.lblRandomizationHelp.Name = "lblRandomizationHelp";
            this.lblRandomizationHelp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblRandomizationHelp.Size = new System.Drawing.Size(305, 137);
            this.lblRandomizationHelp.TabIndex = 0;
            this.lblRandomizationHelp.Text = "Randomization Helper Notes...";
            // 
            // fraRespOptFormat
            // 
            this.fraRespOptFormat.Controls.Add(this.ctlRespOptFormat);
            this.fraRespOptFormat.Location = new System.Drawing.Point(416, 112);
            this.fraRespOptFormat.Name = "fraRespOptFormat";
            this.fraRespOptFormat.Size = new System.Drawing.Size(337, 88);
            this.fraRespOptFormat.TabIndex = 1;
            this.fraRespOptFormat.TabStop = false;
            this.fraRespOptFormat.Text = "Response Option Format";
            // 
            // ctlRespOptFormat
            // 
            this.ctlRespOptFormat.AutoSize = true;
            this.ctlRespOptFormat.Location = new System.Drawing.Point(24, 31);
            this.ctlRespOptFormat.Name = "ctlRespOptFormat";
            this.ctlRespOptFormat.ShowAlign = false;
            this.ctlRespOptFormat.ShowLabel = false;
            this.ctlRespOptFormat.Size = new System.Drawing.Size(33, 33);
            this.ctlRespOptFormat.TabIndex = 0;
            // 
            // picSettings
            // 
            this.picSettings.BackColor = System.Drawing.SystemColors.Control;
            this.picSettings.Controls.Add(this.fraFormat);
            this.picSettings.Cursor = System.Windows.Forms.Cursors.Default;
            this.picSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.picSettings.Location = new System.Drawing.Point(0, 0);
            this.picSettings.Name = "picSettings";
            this.picSettings.Size = new System.Drawing.Size(761, 497);
            this.picSettings.TabIndex = 0;
            this.picSettings.TabStop = false;
            // 
            // fraFormat
            // 
            this.fraFormat.Controls.Add(this.optComboType);
            this.fraFormat.Controls.Add(this.optCheckType);
            this.fraFormat.Controls.Add(this.optRadioType);
            this.fraFormat.Location = new System.Drawing.Point(0, 8);
            this.fraFormat.Name = "fraFormat";
            this.fraFormat.Size = new System.Drawing.Size(288, 188);
            this.fraFormat.TabIndex = 0;
            this.fraFormat.TabStop = false;
            this.fraFormat.Text = "Select Format";
            // 
            // optComboType
            // 
            this.optComboType.BackColor = System.Drawing.SystemColors.Control;
            this.optComboType.Cursor = System.Windows.Forms.Cursors.Default;
            this.optComboType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optComboType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optComboType.Location = new System.Drawing.Point(16, 72);
            this.optComboType.Name = "optComboType";
            this.optComboType.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optComboType.Size = new System.Drawing.Size(201, 17);
            this.optComboType.TabIndex = 2;
            this.optComboType.TabStop = true;
            this.optComboType.Text = "Dropdown (single response)";
            this.optComboType.UseVisualStyleBackColor = true;
            this.optComboType.CheckedChanged += this.optComboType_CheckedChanged;
            // 
            // optCheckType
            // 
            this.optCheckType.BackColor = System.Drawing.SystemColors.Control;
            this.optCheckType.Cursor = System.Windows.Forms.Cursors.Default;
            this.optCheckType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optCheckType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optCheckType.Location = new System.Drawing.Point(16, 48);
            this.optCheckType.Name = "optCheckType";
            this.optCheckType.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optCheckType.Size = new System.Drawing.Size(201, 17);
            this.optCheckType.TabIndex = 1;
            this.optCheckType.TabStop = true;
            this.optCheckType.Text = "Check Box (multiple response)";
            this.optCheckType.UseVisualStyleBackColor = true;
            this.optCheckType.CheckedChanged += this.optCheckType_CheckedChanged;
            // 
            // optRadioType
            // 
            this.optRadioType.BackColor = System.Drawing.SystemColors.Control;
            this.optRadioType.Cursor = System.Windows.Forms.Cursors.Default;
            this.optRadioType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optRadioType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optRadioType.Location = new System.Drawing.Point(16, 24);
            this.optRadioType.Name = "optRadioType";
            this.optRadioType.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optRadioType.Size = new System.Drawing.Size(201, 17);
            this.optRadioType.TabIndex = 0;
            this.optRadioType.TabStop = true;
            this.optRadioType.Text = "Radio Button (single response)";
            this.optRadioType.UseVisualStyleBackColor = true;
            this.optRadioType.CheckedChanged += this.optRadioType_CheckedChanged;
            // 
            // fraQuestWidth
            // 
            this.fraQuestWidth.Controls.Add(this.ctlQuestWidth);
            this.fraQuestWidth.Controls.Add(this.lblQuestWidth);
            this.fraQuestWidth.Location = new System.Drawing.Point(0, 202);
            this.fraQuestWidth.Name = "fraQuestWidth";
            this.fraQuestWidth.Size = new System.Drawing.Size(288, 65);
            this.fraQuestWidth.TabIndex = 4;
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
            this.lblQuestWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblQuestWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblQuestWidth.Location = new System.Drawing.Point(11, 28);
            this.lblQuestWidth.Name = "lblQuestWidth";
            this.lblQuestWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblQuestWidth.Size = new System.Drawing.Size(121, 17);
            this.lblQuestWidth.TabIndex = 0;
            this.lblQuestWidth.Text = "Question Width (pixels)";
            this.lblQuestWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // fraComboSettings
            // 
            this.fraComboSettings.Controls.Add(this.txtDefaultText);
            this.fraComboSettings.Controls.Add(this.chkComboRequire);
            this.fraComboSettings.Controls.Add(this._txtResponses_2);
            this.fraComboSettings.Controls.Add(this.lblDefaultText);
            this.fraComboSettings.Controls.Add(this._lblResponses_2);
            this.fraComboSettings.Location = new System.Drawing.Point(294, 8);
            this.fraComboSettings.Name = "fraComboSettings";
            this.fraComboSettings.Size = new System.Drawing.Size(467, 161);
            this.fraComboSettings.TabIndex = 2;
            this.fraComboSettings.TabStop = false;
            this.fraComboSettings.Text = "Dropdown Settings";
            // 
            // txtDefaultText
            // 
            this.txtDefaultText.AcceptsTab = false;
            this.txtDefaultText.BracketHighlightingInclusive = true;
            this.txtDefaultText.BracketHighlightingVisible = true;
            syntaxDocument1.Multiline = false;
            this.txtDefaultText.Document = syntaxDocument1;
            this.txtDefaultText.HideSelection = true;
            this.txtDefaultText.IndicatorMarginVisible = false;
            this.txtDefaultText.Location = new System.Drawing.Point(88, 104);
            this.txtDefaultText.Name = "txtDefaultText";
            this.txtDefaultText.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.Both;
            this.txtDefaultText.SelectionMarginWidth = 5;
            this.txtDefaultText.Size = new System.Drawing.Size(313, 22);
            this.txtDefaultText.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this.txtDefaultText.TabIndex = 4;
            // 
            // chkComboRequire
            // 
            this.chkComboRequire.BackColor = System.Drawing.SystemColors.Control;
            this.chkComboRequire.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkComboRequire.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkComboRequire.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkComboRequire.Location = new System.Drawing.Point(152, 64);
            this.chkComboRequire.Name = "chkComboRequire";
            this.chkComboRequire.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkComboRequire.Size = new System.Drawing.Size(121, 17);
            this.chkComboRequire.TabIndex = 2;
            this.chkComboRequire.Text = "Require Response";
            this.chkComboRequire.UseVisualStyleBackColor = true;
            // 
            // _txtResponses_2
            // 
            this._txtResponses_2.AcceptsReturn = true;
            this._txtResponses_2.BackColor = System.Drawing.SystemColors.Menu;
            this._txtResponses_2.Cursor = System.Windows.Forms.Cursors.IBeam;
            this._txtResponses_2.Enabled = false;
            this._txtResponses_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._txtResponses_2.ForeColor = System.Drawing.SystemColors.WindowText;
            this._txtResponses_2.Location = new System.Drawing.Point(240, 28);
            this._txtResponses_2.MaxLength = 0;
            this._txtResponses_2.Name = "_txtResponses_2";
            this._txtResponses_2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._txtResponses_2.Size = new System.Drawing.Size(33, 20);
            this._txtResponses_2.TabIndex = 1;
            // 
            // lblDefaultText
            // 
            this.lblDefaultText.BackColor = System.Drawing.SystemColors.Control;
            this.lblDefaultText.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblDefaultText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDefaultText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDefaultText.Location = new System.Drawing.Point(16, 104);
            this.lblDefaultText.Name = "lblDefaultText";
            this.lblDefaultText.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblDefaultText.Size = new System.Drawing.Size(65, 17);
            this.lblDefaultText.TabIndex = 3;
            this.lblDefaultText.Text = "Default Text";
            this.lblDefaultText.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // _lblResponses_2
            // 
            this._lblResponses_2.AutoSize = true;
            this._lblResponses_2.BackColor = System.Drawing.SystemColors.Control;
            this._lblResponses_2.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblResponses_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblResponses_2.ForeColor = System.Drawing.SystemColors.ControlText;
            this._lblResponses_2.Location = new System.Drawing.Point(88, 30);
            this._lblResponses_2.Name = "_lblResponses_2";
            this._lblResponses_2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._lblResponses_2.Size = new System.Drawing.Size(146, 13);
            this._lblResponses_2.TabIndex = 0;
            this._lblResponses_2.Text = "Number of Response Options";
            this._lblResponses_2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // fraRadioSettings
            // 
            this.fraRadioSettings.Controls.Add(this.txtRadioCols);
            this.fraRadioSettings.Controls.Add(this._txtResponses_0);
            this.fraRadioSettings.Controls.Add(this.chkRadioRequire);
            this.fraRadioSettings.Controls.Add(this.lblRadioCols);
            this.fraRadioSettings.Controls.Add(this._lblResponses_0);
            this.fraRadioSettings.Location = new System.Drawing.Point(294, 8);
            this.fraRadioSettings.Name = "fraRadioSettings";
            this.fraRadioSettings.Size = new System.Drawing.Size(467, 161);
            this.fraRadioSettings.TabIndex = 3;
            this.fraRadioSettings.TabStop = false;
            this.fraRadioSettings.Text = "Radio Button Settings";
            // 
            // txtRadioCols
            // 
            this.txtRadioCols.Location = new System.Drawing.Point(240, 55);
            this.txtRadioCols.MaxLength = 2;
            this.txtRadioCols.Name = "txtRadioCols";
            this.txtRadioCols.Size = new System.Drawing.Size(33, 20);
            this.txtRadioCols.TabIndex = 3;
            this.txtRadioCols.Text = "0";
            // 
            // _txtResponses_0
            // 
            this._txtResponses_0.AcceptsReturn = true;
            this._txtResponses_0.BackColor = System.Drawing.SystemColors.Menu;
            this._txtResponses_0.Cursor = System.Windows.Forms.Cursors.IBeam;
            this._txtResponses_0.Enabled = false;
            this._txtResponses_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._txtResponses_0.ForeColor = System.Drawing.SystemColors.WindowText;
            this._txtResponses_0.Location = new System.Drawing.Point(240, 23);
            this._txtResponses_0.MaxLength = 0;
            this._txtResponses_0.Name = "_txtResponses_0";
            this._txtResponses_0.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._txtResponses_0.Size = new System.Drawing.Size(33, 20);
            this._txtResponses_0.TabIndex = 1;
            // 
            // chkRadioRequire
            // 
            this.chkRadioRequire.BackColor = System.Drawing.SystemColors.Control;
            this.chkRadioRequire.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkRadioRequire.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkRadioRequire.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkRadioRequire.Location = new System.Drawing.Point(152, 88);
            this.chkRadioRequire.Name = "chkRadioRequire";
            this.chkRadioRequire.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkRadioRequire.Size = new System.Drawing.Size(153, 17);
            this.chkRadioRequire.TabIndex = 4;
            this.chkRadioRequire.Text = "Require Response";
            this.chkRadioRequire.UseVisualStyleBackColor = true;
            // 
            // lblRadioCols
            // 
            this.lblRadioCols.AutoSize = true;
            this.lblRadioCols.BackColor = System.Drawing.SystemColors.Control;
            this.lblRadioCols.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblRadioCols.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRadioCols.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRadioCols.Location = new System.Drawing.Point(135, 58);
            this.lblRadioCols.Name = "lblRadioCols";
            this.lblRadioCols.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblRadioCols.Size = new System.Drawing.Size(99, 13);
            this.lblRadioCols.TabIndex = 2;
            this.lblRadioCols.Text = "Number of Columns";
            this.lblRadioCols.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // _lblResponses_0
            // 
            this._lblResponses_0.AutoSize = true;
            this._lblResponses_0.BackColor = System.Drawing.SystemColors.Control;
            this._lblResponses_0.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblResponses_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblResponses_0.ForeColor = System.Drawing.SystemColors.ControlText;
            this._lblResponses_0.Location = new System.Drawing.Point(88, 26);
            this._lblResponses_0.Name = "_lblResponses_0";
            this._lblResponses_0.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._lblResponses_0.Size = new System.Drawing.Size(146, 13);
            this._lblResponses_0.TabIndex = 0;
            this._lblResponses_0.Text = "Number of Response Options";
            this._lblResponses_0.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // fraCheckSettings
            // 
            this.fraCheckSettings.Controls.Add(this.txtMaxChecks);
            this.fraCheckSettings.Controls.Add(this.txtMinChecks);
            this.fraCheckSettings.Controls.Add(this.txtCheckCols);
            this.fraCheckSettings.Controls.Add(this.optCheckRangeVerify);
            this.fraCheckSettings.Controls.Add(this.optCheckNoVerify);
            this.fraCheckSettings.Controls.Add(this._txtResponses_1);
            this.fraCheckSettings.Controls.Add(this.lblMaxChecks);
            this.fraCheckSettings.Controls.Add(this.lblMinChecks);
            this.fraCheckSettings.Controls.Add(this.lblCheckCols);
            this.fraCheckSettings.Controls.Add(this._lblResponses_1);
            this.fraCheckSettings.Location = new System.Drawing.Point(294, 8);
            this.fraCheckSettings.Name = "fraCheckSettings";
            this.fraCheckSettings.Size = new System.Drawing.Size(467, 188);
            this.fraCheckSettings.TabIndex = 1;
            this.fraCheckSettings.TabStop = false;
            this.fraCheckSettings.Text = "Check Box Settings";
            // 
            // txtMaxChecks
            // 
            this.txtMaxChecks.AllowDecimal = false;
            this.txtMaxChecks.AllowEmpty = false;
            this.txtMaxChecks.AllowNegative = true;
            this.txtMaxChecks.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaxChecks.HtmlToolbar = false;
            this.txtMaxChecks.Location = new System.Drawing.Point(312, 148);
            this.txtMaxChecks.Margin = new System.Windows.Forms.Padding(0);
            this.txtMaxChecks.Name = "txtMaxChecks";
            this.txtMaxChecks.Numeric = false;
            this.txtMaxChecks.Size = new System.Drawing.Size(97, 25);
            this.txtMaxChecks.TabIndex = 9;
            // 
            // txtMinChecks
            // 
            this.txtMinChecks.AllowDecimal = false;
            this.txtMinChecks.AllowEmpty = false;
            this.txtMinChecks.AllowNegative = true;
            this.txtMinChecks.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMinChecks.HtmlToolbar = false;
            this.txtMinChecks.Location = new System.Drawing.Point(112, 148);
            this.txtMinChecks.Margin = new System.Windows.Forms.Padding(0);
            this.txtMinChecks.Name = "txtMinChecks";
            this.txtMinChecks.Numeric = false;
            this.txtMinChecks.Size = new System.Drawing.Size(97, 25);
            this.txtMinChecks.TabIndex = 7;
            // 
            // txtCheckCols
            // 
            this.txtCheckCols.Location = new System.Drawing.Point(240, 43);
            this.txtCheckCols.MaxLength = 2;
            this.txtCheckCols.Name = "txtCheckCols";
            this.txtCheckCols.Size = new System.Drawing.Size(33, 20);
            this.txtCheckCols.TabIndex = 3;
            this.txtCheckCols.Text = "0";
            // 
            // optCheckRangeVerify
            // 
            this.optCheckRangeVerify.BackColor = System.Drawing.SystemColors.Control;
            this.optCheckRangeVerify.Cursor = System.Windows.Forms.Cursors.Default;
            this.optCheckRangeVerify.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optCheckRangeVerify.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optCheckRangeVerify.Location = new System.Drawing.Point(8, 96);
            this.optCheckRangeVerify.Name = "optCheckRangeVerify";
            this.optCheckRangeVerify.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optCheckRangeVerify.Size = new System.Drawing.Size(453, 46);
            this.optCheckRangeVerify.TabIndex = 5;
            this.optCheckRangeVerify.TabStop = true;
            this.optCheckRangeVerify.Text = "Force Respondent to check a certain number of check boxes (within the specified r" +
                "ange)";
            this.optCheckRangeVerify.UseVisualStyleBackColor = true;
            this.optCheckRangeVerify.CheckedChanged += this.optCheckRangeVerify_CheckedChanged;
            // 
            // optCheckNoVerify
            // 
            this.optCheckNoVerify.BackColor = System.Drawing.SystemColors.Control;
            this.optCheckNoVerify.Cursor = System.Windows.Forms.Cursors.Default;
            this.optCheckNoVerify.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optCheckNoVerify.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optCheckNoVerify.Location = new System.Drawing.Point(8, 64);
            this.optCheckNoVerify.Name = "optCheckNoVerify";
            this.optCheckNoVerify.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optCheckNoVerify.Size = new System.Drawing.Size(437, 33);
            this.optCheckNoVerify.TabIndex = 4;
            this.optCheckNoVerify.TabStop = true;
            this.optCheckNoVerify.Text = "Allow Respondents to check any number of check boxes (from none to all of them)";
            this.optCheckNoVerify.UseVisualStyleBackColor = true;
            this.optCheckNoVerify.CheckedChanged += this.optCheckNoVerify_CheckedChanged;
            // 
            // _txtResponses_1
            // 
            this._txtResponses_1.AcceptsReturn = true;
            this._txtResponses_1.BackColor = System.Drawing.SystemColors.Menu;
            this._txtResponses_1.Cursor = System.Windows.Forms.Cursors.IBeam;
            this._txtResponses_1.Enabled = false;
            this._txtResponses_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._txtResponses_1.ForeColor = System.Drawing.SystemColors.WindowText;
            this._txtResponses_1.Location = new System.Drawing.Point(240, 16);
            this._txtResponses_1.MaxLength = 0;
            this._txtResponses_1.Name = "_txtResponses_1";
            this._txtResponses_1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._txtResponses_1.Size = new System.Drawing.Size(33, 20);
            this._txtResponses_1.TabIndex = 1;
            // 
            // lblMaxChecks
            // 
            this.lblMaxChecks.BackColor = System.Drawing.SystemColors.Control;
            this.lblMaxChecks.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblMaxChecks.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMaxChecks.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMaxChecks.Location = new System.Drawing.Point(216, 154);
            this.lblMaxChecks.Name = "lblMaxChecks";
            this.lblMaxChecks.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblMaxChecks.Size = new System.Drawing.Size(93, 17);
            this.lblMaxChecks.TabIndex = 8;
            this.lblMaxChecks.Text = "Maximum Checks";
            this.lblMaxChecks.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblMinChecks
            // 
            this.lblMinChecks.BackColor = System.Drawing.SystemColors.Control;
            this.lblMinChecks.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblMinChecks.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMinChecks.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMinChecks.Location = new System.Drawing.Point(19, 154);
            this.lblMinChecks.Name = "lblMinChecks";
            this.lblMinChecks.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblMinChecks.Size = new System.Drawing.Size(89, 17);
            this.lblMinChecks.TabIndex = 6;
            this.lblMinChecks.Text = "Minimum Checks";
            this.lblMinChecks.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblCheckCols
            // 
            this.lblCheckCols.AutoSize = true;
            this.lblCheckCols.BackColor = System.Drawing.SystemColors.Control;
            this.lblCheckCols.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCheckCols.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCheckCols.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCheckCols.Location = new System.Drawing.Point(134, 45);
            this.lblCheckCols.Name = "lblCheckCols";
            this.lblCheckCols.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCheckCols.Size = new System.Drawing.Size(99, 13);
            this.lblCheckCols.TabIndex = 2;
            this.lblCheckCols.Text = "Number of Columns";
            this.lblCheckCols.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // _lblResponses_1
            // 
            this._lblResponses_1.AutoSize = true;
            this._lblResponses_1.BackColor = System.Drawing.SystemColors.Control;
            this._lblResponses_1.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblResponses_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblResponses_1.ForeColor = System.Drawing.SystemColors.ControlText;
            this._lblResponses_1.Location = new System.Drawing.Point(87, 19);
            this._lblResponses_1.Name = "_lblResponses_1";
            this._lblResponses_1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._lblResponses_1.Size = new System.Drawing.Size(146, 13);
            this._lblResponses_1.TabIndex = 0;
            this._lblResponses_1.Text = "Number of Response Options";
            this._lblResponses_1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ctrlSkipLogic
            // 
            this.ctrlSkipLogic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlSkipLogic.Location = new System.Drawing.Point(0, 0);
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
            this.tabSettings.SelectedIndexChanged += this.tabSettings_SelectedIndexChanged;
            // 
            // _tabSettings_Tab1
            // 
            this._tabSettings_Tab1.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab1.Name = "_tabSettings_Tab1";
            this._tabSettings_Tab1.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab1.TabIndex = 0;
            this._tabSettings_Tab1.Text = "Question Text";
            this._tabSettings_Tab1.Controls.Add(this.ctlFooter);
            this._tabSettings_Tab1.Controls.Add(this.ctlQuestion);
            this._tabSettings_Tab1.Controls.Add(this.ctlHeader2);
            this._tabSettings_Tab1.Controls.Add(this.ctlHeader1);
            // 
            // _tabSettings_Tab2
            // 
            this._tabSettings_Tab2.Controls.Add(this.fraRespOptFormat);
            this._tabSettings_Tab2.Controls.Add(this.picResponseOptions);
            this._tabSettings_Tab2.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab2.Name = "_tabSettings_Tab2";
            this._tabSettings_Tab2.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab2.TabIndex = 1;
            this._tabSettings_Tab2.Text = "Response Options";
            // 
            // _tabSettings_Tab3
            // 
            this._tabSettings_Tab3.Controls.Add(this.fraCheckSettings);
            this._tabSettings_Tab3.Controls.Add(this.fraQuestWidth);
            this._tabSettings_Tab3.Controls.Add(this.fraComboSettings);
            this._tabSettings_Tab3.Controls.Add(this.picSettings);
            this._tabSettings_Tab3.Controls.Add(this.fraRadioSettings);
            this._tabSettings_Tab3.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab3.Name = "_tabSettings_Tab3";
            this._tabSettings_Tab3.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab3.TabIndex = 2;
            this._tabSettings_Tab3.Text = "Settings";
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
            // SelectForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(794, 575);
            this.ControlBox = false;
            this.Controls.Add(this.cmdAdvanced);
            this.Controls.Add(this.cmdPreview);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdRename);
            this.Controls.Add(this.tabSettings);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SelectForm";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Question";
            this.Load += this.frmSELECTForm_Load;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(frmSELECTForm_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.picResponseOptions)).EndInit();
            this.picResponseOptions.ResumeLayout(false);
            this.fraRandomizeRespOpts.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picRandRespOpts)).EndInit();
            this.picRandRespOpts.ResumeLayout(false);
            this.fraRespOptFormat.ResumeLayout(false);
            this.fraRespOptFormat.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSettings)).EndInit();
            this.picSettings.ResumeLayout(false);
            this.fraFormat.ResumeLayout(false);
            this.fraQuestWidth.ResumeLayout(false);
            this.fraQuestWidth.PerformLayout();
            this.fraComboSettings.ResumeLayout(false);
            this.fraComboSettings.PerformLayout();
            this.fraRadioSettings.ResumeLayout(false);
            this.fraRadioSettings.PerformLayout();
            this.fraCheckSettings.ResumeLayout(false);
            this.fraCheckSettings.PerformLayout();
            this.tabSettings.ResumeLayout(false);
            this._tabSettings_Tab1.ResumeLayout(false);
            this._tabSettings_Tab2.ResumeLayout(false);
            this._tabSettings_Tab3.ResumeLayout(false);
            this._tabSettings_Tab4.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    
        /// <summary>
        /// The designer fields are null until InitializeComponent has run, so Initialize calls this
        /// only after the constructor.
        /// </summary>
        private void InitializetxtResponses()
        {
            this.txtResponses[2] = this._txtResponses_2;
            this.txtResponses[1] = this._txtResponses_1;
            this.txtResponses[0] = this._txtResponses_0;
        }

        /// <summary>
        /// Fills the label slots in the same radio, check box and dropdown order as the text boxes.
        /// </summary>
        private void InitializelblResponses()
        {
            this.lblResponses[2] = this._lblResponses_2;
            this.lblResponses[1] = this._lblResponses_1;
            this.lblResponses[0] = this._lblResponses_0;
        }
    }
}
