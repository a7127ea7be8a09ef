/*
 * Edits one constant-sum question in a modal four-tab dialog: question texts, the response-option
 * list, the sum settings and skip logic. The caller sets the question and list manager, and the
 * question names and types for the skip editor, before showing the form, since the Load handler
 * reads them all. Load copies the question into the controls. Save copies the controls back, and
 * Verify gates every Save that OK, Preview and the skip editor trigger. The question object is
 * shared state: the text editors' callbacks and the Advanced dialog also write into it directly.
 * Preview briefly swaps the study-wide list manager for this form's one.
 */
using ActiproSoftware.SyntaxEditor;
using ZalmeRex.Core;
using AldeTix.Wcf.Interfaces;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.Controls;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WPF.Core;

namespace BRASATEC.ZaldeVia.Forms
{
    /// <summary>
    /// Besides the usual Form behaviour, the class serves the Jint provider interfaces by
    /// forwarding ShowDialog and Name to the Form members, and reports no controls through
    /// GetControls.
    /// </summary>
    public class ConstantSumForm : Form, IJintControlProviderForm, IJintControlProvider, BRASATEC.LighthouseStudio.Interfaces.IPreviewableForm
    {
        /// <summary>
        /// The four tab indices follow the order in which InitializeComponent adds the pages to
        /// tabSettings, so Verify can jump to the page holding a faulty entry.
        /// </summary>
        private const int m_lQuestionTextTab = 0;
        private const int m_lResponseOptionsTab = 1;
        private const int m_lSettingsTab = 2;
        private const int m_lSkipLogicTab = 3;
        /// <summary>
        /// The first three tabs share one help topic and the Skip Logic tab has its own;
        /// HelpContextId switches between them as the user changes tab.
        /// </summary>
        private const string m_strQuestionTextTabHelpId = "HID_WEB_COMPSUM";
        private const string m_strResponseOptionsTabHelpId = "HID_WEB_COMPSUM";
        private const string m_strSettingsTabHelpId = "HID_WEB_COMPSUM";
        private const string m_strSkipLogicTabHelpId = "HID_WEB_SKIPS";
        /// <summary>
        /// Handed unchanged to the skip editor on load; the form itself never reads it.
        /// </summary>
        private List<string> m_colQuestionNames;
        private List<EQuestionType.Enum> m_colQuestionTypes;
        /// <summary>
        /// The question being edited. Load reads it, and Save, the Advanced dialog and the text
        /// editor callbacks write into it, so it can change before OK is pressed.
        /// </summary>
        private ConstantSumQuestion m_oConstantSumQuest;
        /// <summary>
        /// Given to the response-option list control, used to find the parent list of a constructed
        /// list, and swapped into the study during preview.
        /// </summary>
        private ListManager m_oListManager;
        /// <summary>
        /// Both services go to the skip editor on load; the license manager also builds the
        /// PreviewManager.
        /// </summary>
        private readonly IDialogService _dialogService;
        private readonly ILicenseManager _licenseManager;
        /// <summary>
        /// Holds the tooltip component so that Dispose can release it.
        /// </summary>
        private IContainer components;
        private ToolTip ToolTipMain;

        /// <summary>
        /// Owns the response-option list; its List property supplies the list type and count used
        /// by randomization, the option count display and the column check.
        /// </summary>
        private QuestionListManager ctrlRespOptsList;

        private SkipEditor ctrlSkipLogic;

        private TabPage _tabSettings_Tab1;

        private TabPage _tabSettings_Tab2;

        private TabPage _tabSettings_Tab3;

        private TabPage _tabSettings_Tab4;

        private TabControl tabSettings;

        private FormattedTextEditor ctrlFooter;

        private FormattedTextEditor ctrlHeader2;

        private FormattedTextEditor ctrlHeader1;

        private FormattedTextEditor ctrlQuestion;

        private GroupBox fraRespOptFormat;

        private FormatEditor ctlRespOptFormat;

        private GroupBox fraRandomizeRespOpts;

        private PictureBox picRandomizeRespOpts;

        private CheckBox chkRandomizeRespOpts;

        private Label lblNoteExclusiveRespSpecifyNotRand;

        private Label lblRandomizationHelp;

        private GroupBox fraQuestWidth;

        private NumericTextBox ctlQuestWidth;

        private Label lblQuestWidth;

        private GroupBox fraGeneralSettings;

        private NumericTextBox txtNumColumns;

        /// <summary>
        /// Its AllowDecimal flag is overwritten from chkAllowDecimals at the start of each Verify.
        /// </summary>
        private ScriptTextBox txtTotal;
        
        /// <summary>
        /// A single-line SyntaxEditor: its document has Multiline off. It is cast to Control
        /// wherever Text or Enabled is used.
        /// </summary>
        private SyntaxEditor txtTotalLabel;

        /// <summary>
        /// Disabled and display-only. It is filled with the list's option count each time the
        /// Settings tab is selected.
        /// </summary>
        private TextBox txtNumRespOpts;

        private CheckBox chkRequireResponse;

        private CheckBox chkIncludeTotal;

        private Button cmdEditTotalLabel;

        private CheckBox chkAllowDecimals;

        private CheckBox chkRequireSubResponse;

        private Label lblNumRespOpts;

        private Label lblNumColumns;

        private Label lblTotal;

        private PictureBox imgRequireQuestionTip;

        private PictureBox imgRequireNumericTip;

        private Button cmdAdvanced;

        private Button cmdPreview;

        private Button cmdCancel;

        private Button cmdOK;

        private Button cmdRename;

        private Label lblTotalLabel;

        /// <summary>
        /// Must be set before the form loads, because the Load handler reads its Name straight
        /// away.
        /// </summary>
        public ConstantSumQuestion ConstantSumQuest
        {
            get
            {
                return m_oConstantSumQuest;
            }
            set
            {
                m_oConstantSumQuest = value;
            }
        }

        public ListManager ListManager
        {
            get
            {
                return m_oListManager;
            }
            set
            {
                m_oListManager = value;
            }
        }

        /// <summary>
        /// Write-only: the list is passed to the skip editor in the Load handler.
        /// </summary>
        public List<string> QuestionNames
        {
            set
            {
                m_colQuestionNames = value;
            }
        }

        public List<EQuestionType.Enum> QuestionTypes
        {
            set
            {
                m_colQuestionTypes = value;
            }
        }

        /// <summary>
        /// Changes with the selected tab and is read when the user presses F1.
        /// </summary>
        public string HelpContextId { get; set; }

        /// <summary>
        /// The constructor only builds the controls. Values are loaded in the Load handler, so the
        /// public properties can still be set between construction and ShowDialog.
        /// </summary>
        public ConstantSumForm(IDialogService dialogService, ILicenseManager licenseManager) : base()
        {
            _dialogService = dialogService;
            _licenseManager = licenseManager;
            InitializeComponent();
        }

        /// <summary>
        /// The total label and its edit button can be used only while a total row is included.
        /// </summary>
        private void chkIncludeTotal_CheckStateChanged(object sender, EventArgs e)
        {
            lblTotalLabel.Enabled = chkIncludeTotal.Checked;
            ((Control)txtTotalLabel).Enabled = chkIncludeTotal.Checked;
            cmdEditTotalLabel.Enabled = chkIncludeTotal.Checked;
        }

        private void cmdAdvanced_Click(object sender, EventArgs e)
        {
            using (AdvancedCiWSettingsForm frmAdvancedForm = new AdvancedCiWSettingsForm())
            {
                // The Advanced dialog gets the decimal setting from the live checkbox, not from
                // the saved question, so an unsaved change is reflected there. Its values are
                // written back to the question at once on OK, independent of this form's own OK or
                // Cancel.
                frmAdvancedForm.AllowDecimals = chkAllowDecimals.Checked;
                frmAdvancedForm.CallJavaScript = m_oConstantSumQuest.CallJavaScript;
                // Turns on the dialog's constant-sum tab. The over and under tolerances edited
                // there are the ones Verify later checks against the decimal setting.
                frmAdvancedForm.ConstantSumSettingsTabVisible = true;
                frmAdvancedForm.ErrorOver = m_oConstantSumQuest.ErrorOver;
                frmAdvancedForm.ErrorString = m_oConstantSumQuest.ErrorString;
                frmAdvancedForm.ErrorUnder = m_oConstantSumQuest.ErrorUnder;
                frmAdvancedForm.HtmlHead = m_oConstantSumQuest.HtmlHead;
                frmAdvancedForm.JavaScript = m_oConstantSumQuest.JavaScript;
                frmAdvancedForm.JavaScriptCallOrder = m_oConstantSumQuest.JavaScriptCallOrder;
                frmAdvancedForm.ConstSumInputBoxWidth = m_oConstantSumQuest.InputBoxWidth;
                // AllowDecimals is passed in but never read back, so the checkbox on this form
                // stays the only source for that setting.
                if (JintMethods.ShowDialog(frmAdvancedForm, null) == DialogResult.OK)
                {
                    m_oConstantSumQuest.CallJavaScript = frmAdvancedForm.CallJavaScript;
                    m_oConstantSumQuest.ErrorOver = frmAdvancedForm.ErrorOver;
                    m_oConstantSumQuest.ErrorString = frmAdvancedForm.ErrorString;
                    m_oConstantSumQuest.ErrorUnder = frmAdvancedForm.ErrorUnder;
                    m_oConstantSumQuest.HtmlHead = frmAdvancedForm.HtmlHead;
                    m_oConstantSumQuest.JavaScript = frmAdvancedForm.JavaScript;
                    m_oConstantSumQuest.JavaScriptCallOrder = frmAdvancedForm.JavaScriptCallOrder;
                    m_oConstantSumQuest.InputBoxWidth = frmAdvancedForm.ConstSumInputBoxWidth;
                }
            }
        }

        /// <summary>
        /// Nothing is rolled back here. Edits already written by Preview, by the skip editor's
        /// verify request, by the Advanced dialog or by the text editor callbacks stay on the
        /// question.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void cmdEditTotalLabel_Click(object sender, EventArgs e)
        {
            // The dialog is disposed when the using block ends, whether or not the user pressed
            // OK.
            using (SyntaxEditorForm frmSyntaxEditorForm = new SyntaxEditorForm())
            {
                // The pop-up editor works on the multi-line form, and its result is flattened
                // again before it goes back into the single-line label box.
                frmSyntaxEditorForm.EditText = StringHelpers.SingleToMultiLine(((Control)txtTotalLabel).Text);
                frmSyntaxEditorForm.Language = GlobalVariablesSingleton.HtmlLanguage;
                if (JintMethods.ShowDialog(frmSyntaxEditorForm, this) == DialogResult.OK)
                {
                    ((Control)txtTotalLabel).Text = StringHelpers.MultiToSingleLine(frmSyntaxEditorForm.EditText);
                }
            }
        }

        /// <summary>
        /// If Verify fails, the dialog stays open on the tab that Verify selected. Save runs before
        /// DialogResult is set, so the caller finds the question updated once ShowDialog returns
        /// OK.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            if (!Verify())
            {
                return;
            }
            Save();
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Preview saves into the question before showing it, so the edits are written to the
        /// question even if the dialog is later cancelled. Errors from preview are shown in a
        /// message box and are not rethrown.
        /// </summary>
        private void cmdPreview_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Verify())
                {
                    return;
                }
                Save();
                // Runs after Save, so the cloned question carries the edits made on this form.
                ShowPreview();
            }
            catch (Exception exception)
            {
                // Only the exception message is shown; the form stays open and keeps its state.
                MessageBox.Show("The following preview error occurred:\n\n" + exception.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// After renaming, the new name is pushed into the title, the list control and the skip
        /// editor, so all three keep referring to the question's current name.
        /// </summary>
        private void cmdRename_Click(object sender, EventArgs e)
        {
            // The name is read back from the question after the rename helper returns, so the
            // three updates below use whatever name the question now holds.
            StudyHelpers.RenameQuestion(this, m_oConstantSumQuest);
            Text = "Constant Sum Question - " + m_oConstantSumQuest.Name;
            ctrlRespOptsList.QuestionName = m_oConstantSumQuest.Name;
            ctrlSkipLogic.RenameQuestion(m_oConstantSumQuest.Name);
        }

        /// <summary>
        /// Only the visibility of the randomization panel follows the new list type; the stored
        /// randomize flag is left for Save to decide.
        /// </summary>
        private void ctrlRespOptsList_ListChange(object Sender, QuestionListManager.ListChangeEventArgs e)
        {
            EListType.Enum enumNewListType = e.enumNewListType;
            RefreshRandomization(enumNewListType);
        }

        /// <summary>
        /// The skip editor asks the form to verify and save before it proceeds, so skip logic is
        /// checked against the settings now entered rather than the last saved ones. The event args
        /// are not changed, so a failed Verify is signalled only through the tab switch and
        /// messages that Verify itself produces.
        /// </summary>
        private void ctrlSkipLogic_QueryVerify(object Sender, SkipEditor.QueryVerifyEventArgs e)
        {
            // When Verify fails, bCancel is set and the handler returns without saving, so the
            // skip editor can stop. On success the current values are saved into the question
            // first.
            if (!Verify())
            {
                e.bCancel = true;
                return;
            }
            Save();
        }

        /// <summary>
        /// Reads every setting from the question into the controls. The list control needs its
        /// manager and names set before ListName, which presumably loads the list;
        /// RefreshRandomization then reads that list's type.
        /// </summary>
        private void frmCONSTSUMForm_Load(object sender, EventArgs e)
        {
            // The HTML language is applied before any text is loaded into the total label box.
            txtTotalLabel.Document.Language = (SyntaxLanguage)GlobalVariablesSingleton.HtmlLanguage;
            Text = "Constant Sum Question - " + m_oConstantSumQuest.Name;
            // The first tab is shown on open, so its help topic is the starting one.
            HelpContextId = m_strQuestionTextTabHelpId;
            // Each editor is given a callback that writes edits straight into the question's text
            // object.
            ctrlHeader1.Initialize(m_oConstantSumQuest.Header1Text, this, (string newValue) => m_oConstantSumQuest.Header1Text.Text = newValue);
            ctrlHeader2.Initialize(m_oConstantSumQuest.Header2Text, this, (string newValue) => m_oConstantSumQuest.Header2Text.Text = newValue);
            ctrlQuestion.Initialize(m_oConstantSumQuest.QuestionText, this, (string newValue) => m_oConstantSumQuest.QuestionText.Text = newValue);
            ctrlFooter.Initialize(m_oConstantSumQuest.FooterText, this, (string newValue) => m_oConstantSumQuest.FooterText.Text = newValue);
            // Called before any other property of the list control is set.
            ctrlRespOptsList.UserControl_Initialize(0, "");
            ctrlRespOptsList.HelpContextId = m_strResponseOptionsTabHelpId;
            ctrlRespOptsList.ListManager = m_oListManager;
            ctrlRespOptsList.QuestionName = m_oConstantSumQuest.Name;
            ctrlRespOptsList.ListSuffix = "List";
            ctrlRespOptsList.ListName = m_oConstantSumQuest.RespOptsListName;
            // Assumes List is non-null once ListName has been assigned.
            RefreshRandomization(ctrlRespOptsList.List.ListType);
            ctlRespOptFormat.FormattedText = m_oConstantSumQuest.RespOptFormat;
            // The checkbox is loaded whatever the list type, although Save writes it back only for
            // WDBLK lists.
            chkRandomizeRespOpts.Checked = m_oConstantSumQuest.RandomizeRespOpts;
            txtTotal.Text = m_oConstantSumQuest.Total;
            chkAllowDecimals.Checked = m_oConstantSumQuest.AllowDecimalValues;
            txtNumColumns.TextAsLong = m_oConstantSumQuest.NumColumns;
            // Setting Checked raises CheckStateChanged when the value changes, and that handler
            // enables or disables the total label controls to match.
            chkIncludeTotal.Checked = m_oConstantSumQuest.IncludeTotal;
            ((Control)txtTotalLabel).Text = StringHelpers.MultiToSingleLine(m_oConstantSumQuest.TotalLabel);
            chkRequireResponse.Checked = m_oConstantSumQuest.RequireResponse;
            chkRequireSubResponse.Checked = m_oConstantSumQuest.RequireSubResponse;
            // Stored as text in both directions, and Verify applies no check to it. The text box
            // limits entry to four characters.
            ctlQuestWidth.Text = m_oConstantSumQuest.QuestWidth;
            // Every input of the skip editor is assigned before Initialize is called last.
            ctrlSkipLogic.HelpContextId = m_strSkipLogicTabHelpId;
            ctrlSkipLogic.QuestionNames = m_colQuestionNames;
            ctrlSkipLogic.QuestionTypes = m_colQuestionTypes;
            ctrlSkipLogic.Skips = m_oConstantSumQuest.Skips;
            ctrlSkipLogic.QuestionView = m_oConstantSumQuest.Name;
            ctrlSkipLogic.Initialize(_dialogService, _licenseManager);
        }

        /// <summary>
        /// Both tip handlers show a fixed text in a modal tip dialog through ShowTip.
        /// </summary>
        private void imgRequireNumericTip_Click(object sender, EventArgs e)
        {
            string strTip = "When you check \"Require Response to each individual input box\" the respondent will be forced to enter a numeric value for each response option IF they are answering the question.  They will have to type a zero into any response options that they do not want to include in the total.  If the setting is left unchecked, then the respondent can leave a response option blank and it will be counted as zero.\n\nNote if you don't check the \"Require Response to Question\" checkbox and you do check this setting, then the respondent may leave all response options blank (they are not answering the question) or they will have to enter a numeric value for each response option (even if some of the values are zeros).";
            ShowTip(strTip);
        }

        private void imgRequireQuestionTip_Click(object sender, EventArgs e)
        {
            string strTip = "When you check \"Require Response to Question\" the respondent will be forced to enter numeric values for the response options such that their sum equals the amount entered in the \"Total\" setting.  (See the tip for \"Require Response to each individual input box\" to see how empty response options are to be treated.)";
            ShowTip(strTip);
        }

        /// <summary>
        /// Uses literal indices 0 to 3 that match the tab constants. Any other index, such as -1
        /// when no page is selected, does nothing.
        /// </summary>
        private void tabSettings_SelectedIndexChanged(object sender, EventArgs e)
        {
            PredefinedList parentListByName = null;
            int selectedIndex = tabSettings.SelectedIndex;
            switch (selectedIndex)
            {
                default:
                {
                    return;
                }
                case 0:
                {
                    HelpContextId = m_strQuestionTextTabHelpId;
                    return;
                }
                case 1:
                {
                    HelpContextId = m_strResponseOptionsTabHelpId;
                    return;
                }
                case 2:
                {
                    // Same list resolution as VerifyNumCols, so the option count shown here is the
                    // same count the column check later compares against.
                    if (ctrlRespOptsList.List.ListType == EListType.Enum.CONSTRUCTED)
                    {
                        parentListByName = m_oListManager.GetParentListByName(ctrlRespOptsList.List.Name);
                    }
                    else
                    {
                        parentListByName = (PredefinedList)ctrlRespOptsList.List;
                    }
                    if (parentListByName != null)
                    {
                        TextBox textBox = txtNumRespOpts;
                        // selectedIndex is reused to hold the option count. Example: a parent list
                        // of 7 options shows "7".
                        selectedIndex = parentListByName.Count;
                        textBox.Text = selectedIndex.ToString();
                    }
                    else
                    {
                        // No parent list was found, so the count shows as zero.
                        txtNumRespOpts.Text = "0";
                    }
                    HelpContextId = m_strSettingsTabHelpId;
                    return;
                }
                case 3:
                {
                    HelpContextId = m_strSkipLogicTabHelpId;
                    return;
                }
            }
        }

        /// <summary>
        /// F1 opens the help topic of the current tab, and Handled stops the event from being
        /// processed further.
        /// </summary>
        private void frmCONSTSUMForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic(HelpContextId);
            hlpevent.Handled = true;
        }

        /// <summary>
        /// For WDBLK lists the randomize checkbox panel is shown. For every other type a note is
        /// shown instead, its text built from the group box caption.
        /// </summary>
        private void RefreshRandomization(EListType.Enum enumListType)
        {
            // WDBLK is the only list type for which the randomize checkbox is offered.
            if (enumListType == EListType.Enum.WDBLK)
            {
                picRandomizeRespOpts.Visible = true;
                lblRandomizationHelp.Visible = false;
                return;
            }
            picRandomizeRespOpts.Visible = false;
            lblRandomizationHelp.Visible = true;
            // The note is built from the group box caption, so it names the setting exactly as the
            // caption reads.
            lblRandomizationHelp.Text = fraRandomizeRespOpts.Text + " does not apply to constructed lists.  To randomize a constructed list, include a Randomize( ) function in the constructed list instructions.";
        }

        /// <summary>
        /// Does no validation of its own; every caller in this form runs Verify first.
        /// </summary>
        public void Save()
        {
            // The editors' FormattedText objects replace the question's text objects outright.
            m_oConstantSumQuest.Header1Text = ctrlHeader1.FormattedText;
            m_oConstantSumQuest.Header2Text = ctrlHeader2.FormattedText;
            m_oConstantSumQuest.QuestionText = ctrlQuestion.FormattedText;
            m_oConstantSumQuest.FooterText = ctrlFooter.FormattedText;
            // The list control saves first so that ListName, read on the next line, reflects its
            // committed state.
            ctrlRespOptsList.Save();
            m_oConstantSumQuest.RespOptsListName = ctrlRespOptsList.ListName;
            m_oConstantSumQuest.RespOptFormat = ctlRespOptFormat.FormattedText;
            // Randomization is stored only for list type WDBLK, matching RefreshRandomization,
            // which shows the checkbox only for that type. For other list types the stored value
            // is left as it was.
            if (ctrlRespOptsList.List.ListType == EListType.Enum.WDBLK)
            {
                m_oConstantSumQuest.RandomizeRespOpts = chkRandomizeRespOpts.Checked;
            }
            m_oConstantSumQuest.Total = txtTotal.Text;
            m_oConstantSumQuest.AllowDecimalValues = chkAllowDecimals.Checked;
            // Verify has already made sure this text is numeric and between 1 and the option
            // count, when that count is positive.
            m_oConstantSumQuest.NumColumns = txtNumColumns.TextAsLong;
            m_oConstantSumQuest.RequireResponse = chkRequireResponse.Checked;
            m_oConstantSumQuest.RequireSubResponse = chkRequireSubResponse.Checked;
            m_oConstantSumQuest.IncludeTotal = chkIncludeTotal.Checked;
            // The total label is edited as a single line, since its document has Multiline off,
            // and is converted back to multi-line form for storage. The load method and the Edit
            // Text button apply the reverse conversion.
            m_oConstantSumQuest.TotalLabel = StringHelpers.SingleToMultiLine(((Control)txtTotalLabel).Text);
            // Copied as typed, with no range check.
            m_oConstantSumQuest.QuestWidth = ctlQuestWidth.Text;
        }

        /// <summary>
        /// Swaps the study's list manager for this form's one for the duration of the preview, so
        /// the preview clone resolves lists as edited here. The finally block restores the original
        /// even if PreviewStudy throws; the restore only runs once the original has been captured,
        /// so an exception from GetPreviewClone leaves the study untouched.
        /// </summary>
        public void ShowPreview()
        {
            // Stays null until the study's list manager has been captured, and the restore below
            // depends on that.
            IListManager listManager1 = null;
            try
            {
                // The preview runs on a clone of the whole study, so the study being edited gains
                // no extra question.
                Study previewClone = GlobalVariablesSingleton.Study.GetPreviewClone();
                // A clone of the question is added rather than the edited instance, so the preview
                // study cannot hold or alter the object this form keeps editing.
                previewClone.QuestionManager.Add(m_oConstantSumQuest.Clone());
                listManager1 = GlobalVariablesSingleton.Study.ListManager;
                GlobalVariablesSingleton.Study.ListManager = m_oListManager;
                // Runs while the form's list manager is installed, so lists edited here but not
                // yet saved to the study are what the preview resolves.
                new PreviewManager(_licenseManager).PreviewStudy(previewClone, EPreviewType.Enum.QUESTION, 0);
            }
            finally
            {
                if (listManager1 != null)
                {
                    GlobalVariablesSingleton.Study.ListManager = listManager1;
                }
            }
        }

        /// <summary>
        /// Shared by both tip images. The tip dialog is disposed when it closes.
        /// </summary>
        private void ShowTip(string strTip)
        {
            using (frmTip tip = new frmTip())
            {
                tip.TipText = strTip;
                JintMethods.ShowDialog(tip, null);
            }
        }

        /// <summary>
        /// Checks run in tab order and stop at the first failure, switching to the tab that holds
        /// the faulty input. Only a true result lets OK, Preview or the skip editor go on to Save.
        /// </summary>
        public bool Verify()
        {
            // The list is checked first because the column check below depends on the list's
            // option count.
            if (!ctrlRespOptsList.Verify())
            {
                tabSettings.SelectedIndex = m_lResponseOptionsTab;
                return false;
            }
            // The total box must take the current decimal setting before it is checked, or a
            // decimal total would be judged by the setting that was in force when the box was
            // created.
            txtTotal.AllowDecimal = chkAllowDecimals.Checked;
            // The total must be greater than zero; the label text is passed in for the message.
            if (!txtTotal.VerifyGreaterThan(lblTotal.Text, 0))
            {
                tabSettings.SelectedIndex = m_lSettingsTab;
                txtTotal.Focus();
                return false;
            }
            // The over/under tolerances are set in the Advanced dialog but are checked here
            // against this form's decimal checkbox. A value counts as decimal only if it parses as
            // a number and contains a '.', so "5" passes and "2.5" is rejected while decimals are
            // off.
            if (!chkAllowDecimals.Checked)
            {
                if (NumericHelpers.IsDouble(m_oConstantSumQuest.ErrorOver, false) && m_oConstantSumQuest.ErrorOver.IndexOf('.') >= 0)
                {
                    tabSettings.SelectedIndex = m_lSettingsTab;
                    MessageBox.Show("\"" + chkAllowDecimals.Text + "\" must be checked if the value for the allowable error over is a decimal value.  (To change the allowable error over value click the \"Advanced...\" button below and then click on the \"Constant Sum Settings\" tab.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    chkAllowDecimals.Focus();
                    return false;
                }
                if (NumericHelpers.IsDouble(m_oConstantSumQuest.ErrorUnder, false) && m_oConstantSumQuest.ErrorUnder.IndexOf('.') >= 0)
                {
                    tabSettings.SelectedIndex = m_lSettingsTab;
                    MessageBox.Show("\"" + chkAllowDecimals.Text + "\" must be checked if the value for the allowable error under is a decimal value.  (To change the allowable error under value click the \"Advanced...\" button below and then click on the \"Constant Sum Settings\" tab.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    chkAllowDecimals.Focus();
                    return false;
                }
            }
            // The numeric check comes before the range check, so that TextAsLong reads a valid
            // number.
            if (!txtNumColumns.VerifyIsNumeric(lblNumColumns.Text))
            {
                tabSettings.SelectedIndex = m_lSettingsTab;
                txtNumColumns.Focus();
                return false;
            }
            if (!VerifyNumCols(txtNumColumns.TextAsLong))
            {
                tabSettings.SelectedIndex = m_lSettingsTab;
                txtNumColumns.Focus();
                return false;
            }
            // Skip logic is checked last, and true is returned only when every earlier check has
            // passed.
            if (ctrlSkipLogic.Verify())
            {
                return true;
            }
            tabSettings.SelectedIndex = m_lSkipLogicTab;
            return false;
        }

        /// <summary>
        /// Returns true when the column count is between 1 and the number of options in the list,
        /// with the list resolved as for the option count shown on the Settings tab. When the list
        /// has no options (count 0, or no parent list found), any value passes without a message.
        /// Example: with 5 options, 6 fails and 5 passes.
        /// </summary>
        private bool VerifyNumCols(int lNumCols)
        {
            // Resolves the list the same way as the Settings tab handler, so the count checked
            // here is the count the user saw there.
            PredefinedList parentListByName = null;
            int count = 0;
            // A constructed list is counted through its parent predefined list; any other list
            // type is cast straight to PredefinedList, so a list of another type that is not a
            // PredefinedList would throw here.
            if (ctrlRespOptsList.List.ListType == EListType.Enum.CONSTRUCTED)
            {
                parentListByName = m_oListManager.GetParentListByName(ctrlRespOptsList.List.Name);
            }
            else
            {
                parentListByName = (PredefinedList)ctrlRespOptsList.List;
            }
            if (parentListByName == null)
            {
                count = 0;
            }
            else
            {
                count = parentListByName.Count;
            }
            if (lNumCols < 1 || lNumCols > count)
            {
                // Example: with a count of 0 and 3 columns, 3 > 0 enters the outer branch, but the
                // count is not positive, so no message appears and true is returned.
                if (count > 0)
                {
                    // The message mentions an upper limit of 99 that this method does not check;
                    // the two-character MaxLength on the text box is what keeps the entry to two
                    // digits.
                    MessageBox.Show("The value for \"" + lblNumColumns.Text + "\" must be an integer between 1 and 99 and less than or equal to the number of response options.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns null rather than an empty sequence, so callers must handle null.
        /// </summary>
        public IEnumerable<IJintControl> GetControls()
        {
            return null;
        }

        /// <summary>
        /// components holds the tooltip. Child controls are disposed by the base Form through its
        /// Controls collection.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            if (Disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(Disposing);
        }

        /// <summary>
        /// Builds the layout and wires every event handler used above: button clicks, tip clicks,
        /// CheckStateChanged, ListChange, QueryVerify, SelectedIndexChanged, Load and
        /// HelpRequested. ControlBox is off, so the title bar has no close button and the dialog is
        /// left through OK or Cancel. txtNumColumns accepts at most two characters, which caps the
        /// column count at 99.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
            this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.cmdEditTotalLabel = new System.Windows.Forms.Button();
            this.ctrlRespOptsList = new BRASATEC.ZaldeVia.Controls.QuestionListManager();
            this.cmdAdvanced = new System.Windows.Forms.Button();
            this.cmdPreview = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdRename = new System.Windows.Forms.Button();
            this.ctrlSkipLogic = new BRASATEC.ZaldeVia.Controls.SkipEditor();
            this.tabSettings = new System.Windows.Forms.TabControl();
            this._tabSettings_Tab1 = new System.Windows.Forms.TabPage();
            this.ctrlFooter = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.ctrlHeader2 = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.ctrlHeader1 = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.ctrlQuestion = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this._tabSettings_Tab2 = new System.Windows.Forms.TabPage();
            this.fraRespOptFormat = new System.Windows.Forms.GroupBox();
            this.ctlRespOptFormat = new BRASATEC.ZaldeVia.Controls.FormatEditor();
            this.fraRandomizeRespOpts = new System.Windows.Forms.GroupBox();
            this.picRandomizeRespOpts = new System.Windows.Forms.PictureBox();
            this.chkRandomizeRespOpts = new System.Windows.Forms.CheckBox();
            this.lblNoteExclusiveRespSpecifyNotRand = new System.Windows.Forms.Label();
            this.lblRandomizationHelp = new System.Windows.Forms.Label();
            this._tabSettings_Tab3 = new System.Windows.Forms.TabPage();
            this.fraQuestWidth = new System.Windows.Forms.GroupBox();
            this.ctlQuestWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblQuestWidth = new System.Windows.Forms.Label();
            this.fraGeneralSettings = new System.Windows.Forms.GroupBox();
            this.txtNumColumns = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.txtTotal = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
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
            this.cmdEditTotalLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
            this.ctrlRespOptsList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
            this.cmdAdvanced.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
            this.cmdPreview.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
            this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
            this.cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
            this.cmdRename.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
            this.ctrlSkipLogic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.ctrlSkipLogic.HelpContextId = null;
            this.ctrlSkipLogic.Location = new System.Drawing.Point(3, 3);
            this.ctrlSkipLogic.Name = "ctrlSkipLogic";
            this.ctrlSkipLogic.Size = new System.Drawing.Size(761, 489);
            this.ctrlSkipLogic.TabIndex = 0;
            this.ctrlSkipLogic.QueryVerify += new BRASATEC.ZaldeVia.Controls.SkipEditor.QueryVerifyHandler(this.ctrlSkipLogic_QueryVerify);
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
            this.ctrlFooter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
            this.ctrlHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
            this.ctrlHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
            this.ctrlQuestion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
            this.picRandomizeRespOpts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
            this.chkRandomizeRespOpts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
            this.lblNoteExclusiveRespSpecifyNotRand.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblNoteExclusiveRespSpecifyNotRand.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblNoteExclusiveRespSpecifyNotRand.Location = new System.Drawing.Point(32, 56);
            this.lblNoteExclusiveRespSpecifyNotRand.Name = "lblNoteExclusiveRespSpecifyNotRand";
            this.lblNoteExclusiveRespSpecifyNotRand.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblNoteExclusiveRespSpecifyNotRand.Size = new System.Drawing.Size(249, 41);
            this.lblNoteExclusiveRespSpecifyNotRand.TabIndex = 1;
            this.lblNoteExclusiveRespSpecifyNotRand.Text = "NOTE: \"Respondent Specify\" and \"Exclusive\" response options at the bottom of the lis" +
    "t will not be randomized.";
            // 
            // lblRandomizationHelp
            // 
            this.lblRandomizationHelp.BackColor = System.Drawing.SystemColors.Control;
            this.lblRandomizationHelp.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblRandomizationHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
            this.lblQuestWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
            this.fraGeneralSettings.Controls.Add(this.chkRequireResponse);
            this.fraGeneralSettings.Controls.Add(this.chkIncludeTotal);
            this.fraGeneralSettings.Controls.Add(this.cmdEditTotalLabel);
            this.fraGeneralSettings.Controls.Add(this.chkAllowDecimals);
            this.fraGeneralSettings.Controls.Add(this.chkRequireSubResponse);
            this.fraGeneralSettings.Controls.Add(this.lblNumRespOpts);
            this.fraGeneralSettings.Controls.Add(this.lblNumColumns);
            this.fraGeneralSettings.Controls.Add(this.lblTotal);
            this.fraGeneralSettings.Controls.Add(this.imgRequireQuestionTip);
            this.fraGeneralSettings.Controls.Add(this.lblTotalLabel);
            this.fraGeneralSettings.Controls.Add(this.imgRequireNumericTip);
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
            this.txtTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
            document1.Multiline = false;
            this.txtTotalLabel.Document = document1;
            this.txtTotalLabel.HideSelection = true;
            this.txtTotalLabel.IndicatorMarginVisible = false;
            ((System.Windows.Forms.Control)this.txtTotalLabel).Location = new System.Drawing.Point(355, 124);
            ((System.Windows.Forms.Control)this.txtTotalLabel).Name = "txtTotalLabel";
            this.txtTotalLabel.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.HorizontalOnly;
            this.txtTotalLabel.SelectionMarginWidth = 5;
            ((System.Windows.Forms.Control)this.txtTotalLabel).Size = new System.Drawing.Size(89, 22);
            this.txtTotalLabel.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            ((System.Windows.Forms.Control)this.txtTotalLabel).TabIndex = 11;
            // 
            // txtNumRespOpts
            // 
            this.txtNumRespOpts.AcceptsReturn = true;
            this.txtNumRespOpts.BackColor = System.Drawing.SystemColors.Menu;
            this.txtNumRespOpts.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtNumRespOpts.Enabled = false;
            this.txtNumRespOpts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
            this.chkRequireResponse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.chkRequireResponse.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkRequireResponse.Location = new System.Drawing.Point(272, 24);
            this.chkRequireResponse.Name = "chkRequireResponse";
            this.chkRequireResponse.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkRequireResponse.Size = new System.Drawing.Size(181, 17);
            this.chkRequireResponse.TabIndex = 7;
            this.chkRequireResponse.Text = "Require Response to Question";
            this.chkRequireResponse.UseVisualStyleBackColor = true;
            // 
            // chkIncludeTotal
            // 
            this.chkIncludeTotal.BackColor = System.Drawing.SystemColors.Control;
            this.chkIncludeTotal.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkIncludeTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
            this.chkAllowDecimals.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
            this.chkRequireSubResponse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
            this.lblNumRespOpts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
            this.lblNumColumns.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
            this.lblTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
            this.imgRequireQuestionTip.Image = global::LighthouseStudio.Core.Properties.Resources.light_on_24;
            this.imgRequireQuestionTip.Location = new System.Drawing.Point(457, 19);
            this.imgRequireQuestionTip.Name = "imgRequireQuestionTip";
            this.imgRequireQuestionTip.Size = new System.Drawing.Size(28, 28);
            this.imgRequireQuestionTip.TabIndex = 29;
            this.imgRequireQuestionTip.TabStop = false;
            this.imgRequireQuestionTip.Click += new System.EventHandler(this.imgRequireQuestionTip_Click);
            // 
            // lblTotalLabel
            // 
            this.lblTotalLabel.BackColor = System.Drawing.SystemColors.Control;
            this.lblTotalLabel.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTotalLabel.Enabled = false;
            this.lblTotalLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
            this.imgRequireNumericTip.Image = global::LighthouseStudio.Core.Properties.Resources.light_on_24;
            this.imgRequireNumericTip.Location = new System.Drawing.Point(529, 60);
            this.imgRequireNumericTip.Name = "imgRequireNumericTip";
            this.imgRequireNumericTip.Size = new System.Drawing.Size(28, 28);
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
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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

        /// <summary>
        /// Both ShowDialog overloads forward to Form.ShowDialog, so the Jint interface shows the
        /// form as a normal modal dialog.
        /// </summary>
        DialogResult IJintControlProviderForm.ShowDialog()
        {
            return ShowDialog();
        }

        DialogResult IJintControlProviderForm.ShowDialog(IWin32Window parent)
        {
            return ShowDialog(parent);
        }

        /// <summary>
        /// Returns the control name, which InitializeComponent sets to "ConstantSumForm".
        /// </summary>
        string IJintControlProvider.Name
        {
            get { return Name; }
        }
    }
}
