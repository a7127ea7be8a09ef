/*
 * Edits one select question through a four-tab dialog: Load copies the question's texts, response
 * list, display type, column count, check limits and skip logic into the controls, and Save writes
 * them back into the same SelectQuestion object. OK, Preview and the skip editor's QueryVerify
 * event each call Verify and run Save only if it passes, while the Advanced dialog writes its five
 * fields straight into the question. The three display-type radio buttons decide which settings
 * frame is shown and which fields Save writes. The option count behind the column limit, the check
 * limits and the read-only count boxes is found the same way in several methods: a constructed
 * list goes to its parent through ListManager, and any other list is cast to PredefinedList.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Controls;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Windows.Application;
using AldeTix.Wcf.Interfaces;

namespace BRASATEC.ZaldeVia.Forms
{
	/// <summary>
	/// Dialog that edits one SelectQuestion in place. The caller must set SelectQuest, ListManager,
	/// QuestionNames and QuestionTypes before the form loads, because the Load handler reads all
	/// four.
	/// </summary>
	public class SelectForm : Form, IJintControlProviderForm, IJintControlProvider, IPreviewableForm
	{
        
		/// <summary>
		/// These tab indexes must match the order the four tab pages are added to tabSettings in
		/// InitializeComponent.
		/// </summary>
		private const int m_lQuestionTextTab = 0;
		private const int m_lResponseOptionsTab = 1;
		/// <summary>
		/// This value also bounds the loop in tabSettings_SelectedIndexChanged that fills
		/// txtResponses[0..2]. Changing it changes how many count boxes are written as well as
		/// which tab is treated as Settings.
		/// </summary>
		private const int m_lSettingsTab = 2;
        private const int m_lSkipLogicTab = 3;
        
        
		/// <summary>
		/// The first three tabs share one help topic; only the Skip Logic tab has its own.
		/// </summary>
		private const string m_strQuestionTextTabHelpId = "HID_WEB_COMPSEL";
		private const string m_strResponseOptionsTabHelpId = "HID_WEB_COMPSEL";
		private const string m_strSettingsTabHelpId = "HID_WEB_COMPSEL";
		private const string m_strSkipLogicTabHelpId = "HID_WEB_SKIPS";

        /// <summary>
        /// Used only once, when Load hands it to ctrlSkipLogic.Initialize.
        /// </summary>
        private readonly WPF.Core.IDialogService _dialogService;
        /// <summary>
        /// Passed to the skip editor in Load and to each PreviewManager built in ShowPreview.
        /// </summary>
        private readonly ZalmeRex.Core.ILicenseManager _licenseManager;
        /// <summary>
        /// A readonly field may still be assigned in the constructor, which is where it goes true
        /// and then false. After construction it stays false, so the handlers' early return only
        /// applies to changes made inside InitializeComponent.
        /// </summary>
        private readonly bool isInitializingComponent;

        public SelectForm(WPF.Core.IDialogService dialogService, ZalmeRex.Core.ILicenseManager licenseManager)
        {
            _dialogService = dialogService;
            _licenseManager = licenseManager;
            // All four inputs start null. Load reads SelectQuest on its first lines, so showing
            // the form before it is assigned fails there.
            SelectQuest = null;
            QuestionTypes = null;
            QuestionNames = null;
            ListManager = null;
            // The CheckedChanged handlers return early while this flag is set, so designer-time
            // radio button changes do not toggle frames before the form's data is loaded.
            isInitializingComponent = true;
            InitializeComponent();
            isInitializingComponent = false;
            // This must run after InitializeComponent. The _txtResponses_N and _lblResponses_N
            // fields are still null before it.
            InitializetxtResponses();
            // Like the call above, this copies the designer fields into an array slot by slot, so
            // it also has to come after InitializeComponent.
            InitializelblResponses();
        }


        /// <summary>
        /// Handed to the response list control in Load. It is used to find the parent of a
        /// constructed list, and ShowPreview puts it into the global study for the length of a
        /// preview.
        /// </summary>
        public ListManager ListManager { get; set; }

        /// <summary>
        /// Write-only from outside. Load passes it to the skip editor unchanged.
        /// </summary>
        public List<string> QuestionNames { private get; set; }

        /// <summary>
        /// Write-only from outside. It goes to the skip editor together with QuestionNames.
        /// </summary>
        public List<EQuestionType.Enum> QuestionTypes { private get; set; }

		/// <summary>
		/// The object is changed in place. Any Save (OK, Preview or a skip-editor verify) and any
		/// OK from the Advanced dialog update the caller's question directly, whatever the final
		/// dialog result.
		/// </summary>
		public SelectQuestion SelectQuest { get; set; }

        /// <summary>
        /// tabSettings_SelectedIndexChanged rewrites this on every tab switch, and the
        /// HelpRequested handler reads it. Load also copies its value once into the response list
        /// control.
        /// </summary>
        public string HelpContextId { get; set; }
        
        private void cmdAdvanced_Click(Object sender, EventArgs e)
        {
            // The dialog works on copies of the advanced settings. They are written back to
            // SelectQuest only when it returns OK, so Cancel leaves the question untouched.
            AdvancedCiWSettingsForm advCiWSettingsDialog = new AdvancedCiWSettingsForm
                                                               {
                                                                   ErrorString = SelectQuest.ErrorString,
                                                                   HtmlHead = SelectQuest.HtmlHead,
                                                                   CallJavaScript = SelectQuest.CallJavaScript,
                                                                   JavaScriptCallOrder = SelectQuest.JavaScriptCallOrder,
                                                                   JavaScript = SelectQuest.JavaScript
                                                               };

            // The dialog is disposed here, after its values have been copied back or ignored.
            using (advCiWSettingsDialog) 
            {
                if (JintMethods.ShowDialog(advCiWSettingsDialog, null) == DialogResult.OK)
                {
                    SelectQuest.ErrorString = advCiWSettingsDialog.ErrorString;
                    SelectQuest.HtmlHead = advCiWSettingsDialog.HtmlHead;
                    SelectQuest.CallJavaScript = advCiWSettingsDialog.CallJavaScript;
                    SelectQuest.JavaScriptCallOrder = advCiWSettingsDialog.JavaScriptCallOrder;
                    SelectQuest.JavaScript = advCiWSettingsDialog.JavaScript;
                }
            }
        }

        private void cmdCancel_Click(Object sender, EventArgs e)
        {
            // The designer sets cmdCancel.DialogResult to Cancel, so the caller sees Cancel. Edits
            // already saved by Preview or a skip-editor verify remain in SelectQuest.
            Close();
        }

        /// <summary>
        /// Save runs only after Verify passes. Save parses the column text with int.Parse, which
        /// Verify has already checked.
        /// </summary>
        private void cmdOK_Click(Object sender, EventArgs e)
        {
            // A failed Verify has already moved to the tab that holds the bad value, and the
            // dialog stays open for the user to correct it.
            if (Verify() == false)
                return;

            Save();

            // DialogResult is set before Close so that the caller's ShowDialog returns OK rather
            // than Cancel.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Preview writes the current edits into SelectQuest before rendering. Those edits stay in
        /// the question even if the dialog is later cancelled.
        /// </summary>
        private void cmdPreview_Click(Object sender, EventArgs e)
        {
            try
            {
                if (Verify() == false)
                    return;

                Save();
                // Any exception from the preview itself is caught by the handler below, together
                // with failures from Verify and Save.
                ShowPreview();
            }
            catch (Exception ex)
            {
                // Any preview failure is reported to the user rather than propagated, so the
                // dialog stays open.
                MessageBox.Show("The following preview error occurred:\n\n" + ex.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// After a rename, the title, the response list and the skip editor must all be told the
        /// new name, or they keep referring to the old one.
        /// </summary>
        private void cmdRename_Click(Object sender, EventArgs e)
        {
            StudyHelpers.RenameQuestion(this, SelectQuest);
            // This uses the same title format as Load, so the title stays consistent after a
            // rename.
            Text = "Select Question - " + SelectQuest.Name;
            ctrlRespOptsList.QuestionName = SelectQuest.Name;
            ctrlSkipLogic.RenameQuestion(SelectQuest.Name);
        }

        /// <summary>
        /// The randomization panel depends on the list type, so it is refreshed whenever the user
        /// picks a different list.
        /// </summary>
        private void ctrlRespOptsList_ListChange(object Sender, QuestionListManager.ListChangeEventArgs e)
        {
            RefreshRandomization(e.enumNewListType);
        }

        /// <summary>
        /// The skip editor asks for a verify and save so that it works against the question's
        /// current, committed state. If Verify fails, nothing is saved.
        /// </summary>
        private void ctrlSkipLogic_QueryVerify(object Sender, SkipEditor.QueryVerifyEventArgs e)
        {
            bool bCancel = e.bCancel;

            if (Verify() == false)
            {
                // Setting bCancel on the event args is how the failure is passed back to the skip
                // editor. Save is skipped by the return.
                e.bCancel = true;
                return;
            }

            Save();
        }

        private void frmSELECTForm_Load(System.Object sender, System.EventArgs e)
        {
            // The dropdown default text is edited with HTML syntax highlighting.
            txtDefaultText.Document.Language = (ActiproSoftware.SyntaxEditor.SyntaxLanguage)GlobalVariablesSingleton.HtmlLanguage;

            // Load requires SelectQuest to be set. The help id starts at the Question Text topic
            // because tab 0 is selected first.
            Text = "Select Question - " + SelectQuest.Name;
            HelpContextId = m_strQuestionTextTabHelpId;

            // Each editor receives the question's current formatted text, this form, and a
            // callback that writes a plain-text change back into that object's Text. Save later
            // replaces the whole object with the editor's FormattedText.
            ctlHeader1.Initialize(SelectQuest.Header1Text,
                this,
                newValue => SelectQuest.Header1Text.Text = newValue);

            ctlHeader2.Initialize(SelectQuest.Header2Text,
                this,
                newValue => SelectQuest.Header2Text.Text = newValue);

            ctlQuestion.Initialize(SelectQuest.QuestionText,
                this,
                newValue => SelectQuest.QuestionText.Text = newValue);

            ctlFooter.Initialize(SelectQuest.FooterText,
                this,
                newValue => SelectQuest.FooterText.Text = newValue);

            //Response Options Tab
            ctrlRespOptsList.UserControl_Initialize(0, "");
            // At this point HelpContextId holds the Question Text id set a few lines above, so the
            // response list control gets that topic.
            ctrlRespOptsList.HelpContextId = HelpContextId;
            ctrlRespOptsList.ListManager = ListManager;
            ctrlRespOptsList.QuestionName = SelectQuest.Name;
            ctrlRespOptsList.ListSuffix = "List";
            // ListName is assigned last, after ListManager and QuestionName. The next line reads
            // ctrlRespOptsList.List to decide whether the randomization panel or the note is
            // shown.
            ctrlRespOptsList.ListName = SelectQuest.ListName;

            RefreshRandomization(ctrlRespOptsList.List.ListType);

            // Changing tabs hides any open parameter-info popups in the four text editors.
            // Otherwise a popup would stay floating over a tab that no longer shows its editor.
            tabSettings.SelectedIndexChanged += (a, b) =>
            {
                ctlHeader1.txtText.IntelliPrompt.ParameterInfo.Hide();
                ctlHeader2.txtText.IntelliPrompt.ParameterInfo.Hide();
                ctlFooter.txtText.IntelliPrompt.ParameterInfo.Hide();
                ctlQuestion.txtText.IntelliPrompt.ParameterInfo.Hide();
            };
            
            // The saved value is loaded whatever the list type. For a non-predefined list the
            // checkbox is hidden, and Save leaves the stored value alone.
            ctlRespOptFormat.FormattedText = SelectQuest.RespOptFormat;

            // The randomize flag is loaded for every list type, but RefreshRandomization hides the
            // checkbox unless the list is predefined.
            chkRandomizeResponseOptions.Checked = SelectQuest.RandomizeRespOpts;

            //Settings tab
            txtRadioCols.Text = SelectQuest.NumColumns.ToString();
            // Both column boxes start with the same stored value, so switching between radio and
            // check shows the same count. The dropdown type has no column box.
            txtCheckCols.Text = SelectQuest.NumColumns.ToString();

            // Radio and dropdown each have their own Require Response box. Both are loaded from
            // the same single flag.
            if (SelectQuest.RequireResponse == true)
            {
                // On save, the radio branch writes from chkRadioRequire and the dropdown branch
                // writes from chkComboRequire.
                chkRadioRequire.CheckState = CheckState.Checked;
                chkComboRequire.CheckState = CheckState.Checked;
            }

            else
            {
                chkRadioRequire.CheckState = CheckState.Unchecked;
                chkComboRequire.CheckState = CheckState.Unchecked;
            }

            // The min/max boxes are filled only for RANGE verification. For NONE they keep their
            // designer values until range verification is chosen.
            if (SelectQuest.CheckVerType == ECheckVerificationType.Enum.NONE)
            {
                // The flag is already cleared, so this assignment runs
                // optCheckNoVerify_CheckedChanged, which disables the min/max boxes. If the type
                // is neither NONE nor RANGE, neither option is checked.
                optCheckNoVerify.Checked = true;
            }

            else if (SelectQuest.CheckVerType == ECheckVerificationType.Enum.RANGE)
            {
                // Checking this runs optCheckRangeVerify_CheckedChanged first. That handler reads
                // ctrlRespOptsList.List, so this must stay after the list is set up above. Any
                // defaults it writes into empty boxes are then replaced by the stored values on
                // the next two lines.
                optCheckRangeVerify.Checked = true;
                // MinChecks and MaxChecks are strings and go into the boxes as text.
                txtMinChecks.Text = SelectQuest.MinChecks;
                txtMaxChecks.Text = SelectQuest.MaxChecks;
            }

            // The flag is already cleared here, so checking an option runs its CheckedChanged
            // handler and shows the matching settings frame. An unknown type falls back to radio
            // buttons.
            if (SelectQuest.SelectType == ESelectQuestionType.Enum.RADIO)
            {
                // Checking the option runs its handler, which shows the radio frame and copies
                // txtCheckCols into txtRadioCols. Both boxes already hold NumColumns here.
                optRadioType.Checked = true;
            }

            else if (SelectQuest.SelectType == ESelectQuestionType.Enum.CHECK)
            {
                optCheckType.Checked = true;
            }

            else if (SelectQuest.SelectType == ESelectQuestionType.Enum.COMBO)
            {
                optComboType.Checked = true;
            }

            else
            {
                optRadioType.Checked = true;
            }

            // The dropdown default text is loaded whatever the display type, so it survives a
            // switch to dropdown.
            txtDefaultText.Text = SelectQuest.ComboDefaultText;
            // QuestWidth is a string and is shown as is in a box that holds at most four
            // characters.
            ctlQuestWidth.Text = SelectQuest.QuestWidth;

            //Skip Logic tab
            ctrlSkipLogic.HelpContextId = m_strSkipLogicTabHelpId;
            ctrlSkipLogic.QuestionNames = QuestionNames;
            ctrlSkipLogic.QuestionTypes = QuestionTypes;
            ctrlSkipLogic.Skips = SelectQuest.Skips;
            ctrlSkipLogic.QuestionView = SelectQuest.Name;
            // Every property above is set before Initialize is called. Keep new assignments ahead
            // of this call.
            ctrlSkipLogic.Initialize(_dialogService, _licenseManager);

            // SelectedIndexChanged does not fire for the initial tab, so it is called once by
            // hand. This sets panel visibility and the help id for tab 0.
            tabSettings_SelectedIndexChanged(tabSettings, new EventArgs());
        }

        /// <summary>
        /// CheckedChanged fires both for the option being cleared and for the one being set. The
        /// Checked test lets only the newly selected option act.
        /// </summary>
        private void optCheckNoVerify_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                // The flag is tested after Checked, so during construction the handler returns
                // before changing anything.
                if (isInitializingComponent)
                    return;

                lblMinChecks.Enabled = false;
                txtMinChecks.Enabled = false;
                lblMaxChecks.Enabled = false;
                txtMaxChecks.Enabled = false;
            }
        }

        /// <summary>
        /// Choosing range verification fills in defaults for empty boxes: minimum 0, and maximum
        /// equal to the option count. For example, a predefined list of 5 scorable options gives
        /// Maximum Checks 5.
        /// </summary>
        private void optCheckRangeVerify_CheckedChanged(object sender, EventArgs e)
        {
            // Only the option that became checked goes on. The one that was cleared returns at
            // once.
            if (((RadioButton)sender).Checked)
            {
                if (isInitializingComponent)
                    return;

                lblMinChecks.Enabled = true;
                txtMinChecks.Enabled = true;
                lblMaxChecks.Enabled = true;
                txtMaxChecks.Enabled = true;

                // Defaults are written only into empty boxes. Values the user typed, or values
                // loaded from the question, are kept.
                if (txtMinChecks.Text.Trim() == "")
                    txtMinChecks.Text = "0";

                if (txtMaxChecks.Text.Trim() == "")
                {
                    PredefinedList ThisPreList = null;

                    // For a constructed list, the count comes from its parent predefined list. If
                    // no predefined list can be found, the maximum defaults to 0.
                    if (ctrlRespOptsList.List.ListType == EListType.Enum.CONSTRUCTED)
                        ThisPreList = ListManager.GetParentListByName(ctrlRespOptsList.List.Name);

                    else if (ctrlRespOptsList.List.ListType == EListType.Enum.PREDEFINED)
                        ThisPreList = (PredefinedList)ctrlRespOptsList.List;

                    // Any list type other than CONSTRUCTED or PREDEFINED also leaves ThisPreList
                    // null, so the maximum becomes "0".
                    if (ThisPreList != null)
                        txtMaxChecks.Text = ThisPreList.Count.ToString(); //Count excludes non-scorable
                    
                    else 
                        txtMaxChecks.Text = "0";
                }
            }
        }

        /// <summary>
        /// Radio and check settings have separate column boxes. The value is copied across on each
        /// switch so both boxes hold the same column count.
        /// </summary>
        private void optCheckType_CheckedChanged(object sender, EventArgs e)
        {
            // Only the option that became checked acts. The cleared option's event is ignored.
            if (((RadioButton)sender).Checked)
            {
                if (isInitializingComponent)
                    return;
                
                // All three settings frames sit at the same position on the Settings tab, so the
                // chosen frame is made visible and brought to the front while the other two are
                // hidden.
                fraCheckSettings.Visible = true;
                fraCheckSettings.BringToFront();
                fraRadioSettings.Visible = false;
                fraComboSettings.Visible = false;
                // HTML is turned back on for radio and check box, after dropdown turned it off.
                // With radio showing 3 columns, switching to check box copies 3 into txtCheckCols.
                ctrlRespOptsList.AllowHtml = true;
                txtCheckCols.Text = txtRadioCols.Text; //so code does not break from users quickly switching between Radio and Check Display types. 
            }
        }

        private void optComboType_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                if (isInitializingComponent)
                    return;

                // The frames overlap at the same location, so BringToFront keeps the dropdown
                // frame on top.
                fraComboSettings.Visible = true;
                fraComboSettings.BringToFront();
                fraRadioSettings.Visible = false;
                fraCheckSettings.Visible = false;
                // Dropdown options cannot contain HTML, so the response list editor disables it
                // for this type only.
                ctrlRespOptsList.AllowHtml = false;
            }
        }

        private void optRadioType_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                if (isInitializingComponent)
                    return;
                
                // Works the same way as the check-box handler, in the other direction. Check box
                // at 4 columns switched to radio puts 4 in txtRadioCols.
                fraRadioSettings.Visible = true;
                fraRadioSettings.BringToFront();
                fraCheckSettings.Visible = false;
                fraComboSettings.Visible = false;
                ctrlRespOptsList.AllowHtml = true;
                txtRadioCols.Text = txtCheckCols.Text; //so code does not break from users quickly switching between Radio and Check Display types. 
            }
        }
        
        /// <summary>
        /// Besides switching the visible panel, this refreshes the read-only option counts each
        /// time the Settings tab is shown, so they reflect any list edits made on the Response
        /// Options tab.
        /// </summary>
        private void tabSettings_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            // If no predefined list is found, this stays 0 and the count boxes show "0".
            int lCount = 0;
            PredefinedList ThisPreList = null;
            // Load also calls this handler directly, once, so it runs for tab 0 even before any
            // user switch.
            int tabId = tabSettings.SelectedIndex;

            if (tabId == m_lQuestionTextTab)
            {
                // Besides the tab page's own contents, this sets which of the three main panels is
                // visible and the help topic used for F1.
                picResponseOptions.Visible = false;
                picSettings.Visible = false;
                ctrlSkipLogic.Visible = false;
                HelpContextId = m_strQuestionTextTabHelpId;
            }

            else if (tabId == m_lResponseOptionsTab)
            {
                picResponseOptions.Visible = true;
                picSettings.Visible = false;
                ctrlSkipLogic.Visible = false;
                HelpContextId = m_strResponseOptionsTabHelpId;
            }

            //------------------Settings tab
            else if (tabId == m_lSettingsTab)
            {
                // Any list that is not constructed is cast directly to PredefinedList.
                if (ctrlRespOptsList.List.ListType == EListType.Enum.CONSTRUCTED)
                    ThisPreList = ListManager.GetParentListByName(ctrlRespOptsList.List.Name);

                else
                    ThisPreList = (PredefinedList)ctrlRespOptsList.List;

                // For example, a constructed list whose parent has 6 scorable options fills all
                // three count boxes with "6".
                if (ThisPreList != null)
                    lCount = ThisPreList.Count; //Count does not include non-scorable
                
                else
                    lCount = 0;

                // m_lSettingsTab is 2, so this loop fills indexes 0, 1 and 2 of txtResponses.
                // These are the option-count boxes in the radio, check and dropdown frames.
                for (int lIndex = 0; lIndex <= m_lSettingsTab; lIndex++)
                    txtResponses[lIndex].Text = lCount.ToString();

                // Panel visibility is set after the count boxes are filled, and the help id comes
                // last.
                picResponseOptions.Visible = false;
                picSettings.Visible = true;
                ctrlSkipLogic.Visible = false;
                HelpContextId = m_strSettingsTabHelpId;
            }
                
            else if (tabId == m_lSkipLogicTab)
            {
                // The skip editor lives on this tab and is shown only while it is selected.
                picResponseOptions.Visible = false;
                picSettings.Visible = false;
                ctrlSkipLogic.Visible = true;
                HelpContextId = m_strSkipLogicTabHelpId;
            }
        }
        
        private void frmSELECTForm_HelpRequested(System.Object sender, HelpEventArgs hlpevent)
        {
            // The topic shown is the one stored by the last tab switch. Handled is set so the
            // event does not go on to the parent control.
            HelpProvider.ShowHelpTopic(HelpContextId);
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Randomizing here applies only to predefined lists. For other list types, the checkbox
        /// panel is replaced by an explanatory note.
        /// </summary>
        private void RefreshRandomization(EListType.Enum enumListType)
        {
            // Called from Load and from the ListChange event, so the panel follows each change of
            // list type.
            if (enumListType == EListType.Enum.PREDEFINED)
            {
                picRandRespOpts.Visible = true;
                lblRandomizationHelp.Visible = false;
            }

            else
            {
                picRandRespOpts.Visible = false;
                lblRandomizationHelp.Visible = true;
                // The note reuses the group box caption, so renaming that frame changes the
                // message.
                lblRandomizationHelp.Text = fraRandomizeRespOpts.Text + " does not apply to constructed lists.  To randomize a constructed list, include a Randomize( ) function in the constructed list instructions.";
            }
        }

        /// <summary>
        /// Writes the control values back into SelectQuest. Only the settings for the selected
        /// display type are stored; the other types' fields keep their previous values.
        /// </summary>
        public void Save()
        {
            // Each text object is replaced with the editor's FormattedText, not merged field by
            // field.
            SelectQuest.Header1Text = ctlHeader1.FormattedText;
            SelectQuest.Header2Text = ctlHeader2.FormattedText;
            SelectQuest.QuestionText = ctlQuestion.FormattedText;
            SelectQuest.FooterText = ctlFooter.FormattedText;

            //Response Options Tab
            ctrlRespOptsList.Save();
            // ctrlRespOptsList.Save runs before this, so the name read here is the one the list
            // control has just committed.
            SelectQuest.ListName = ctrlRespOptsList.ListName;
            
            // The response option format is saved for every display type.
            SelectQuest.RespOptFormat = ctlRespOptFormat.FormattedText;
            
            // The randomize flag is stored only for predefined lists. For constructed lists the
            // existing value is left unchanged.
            if (ctrlRespOptsList.List.ListType == EListType.Enum.PREDEFINED)
                SelectQuest.RandomizeRespOpts = (chkRandomizeResponseOptions.CheckState == CheckState.Checked);

            //Settings Tab

            if (optRadioType.Checked == true)
            {
                // Radio saves its own Require Response box and column box. Check-box and dropdown
                // fields keep their earlier values.
                SelectQuest.SelectType = ESelectQuestionType.Enum.RADIO;
                SelectQuest.RequireResponse = (chkRadioRequire.CheckState == CheckState.Checked);
                SelectQuest.NumColumns = int.Parse(txtRadioCols.Text);
            }

            else if (optCheckType.Checked == true)
            {
                // Require Response is not written in the check-box branch. Min and max checks are
                // written only when range verification is selected.
                SelectQuest.SelectType = ESelectQuestionType.Enum.CHECK;
                
                // If neither verification option is checked, CheckVerType and the min/max values
                // are left as they were.
                if (optCheckNoVerify.Checked == true)
                    SelectQuest.CheckVerType = ECheckVerificationType.Enum.NONE;

                else if (optCheckRangeVerify.Checked == true)
                {
                    SelectQuest.CheckVerType = ECheckVerificationType.Enum.RANGE;
                    SelectQuest.MinChecks = txtMinChecks.Text;
                    SelectQuest.MaxChecks = txtMaxChecks.Text;
                }
                
                // The check branch takes the column count from its own box, which the type
                // handlers keep equal to the radio box.
                SelectQuest.NumColumns = int.Parse(txtCheckCols.Text);
            }

            else
            {
                // Anything that is neither radio nor check box is saved as dropdown. NumColumns is
                // not written in this branch.
                SelectQuest.SelectType = ESelectQuestionType.Enum.COMBO;
                SelectQuest.RequireResponse = (chkComboRequire.CheckState == CheckState.Checked);
                SelectQuest.ComboDefaultText = txtDefaultText.Text;
            }
            
            // Question width is written for every display type.
            SelectQuest.QuestWidth = ctlQuestWidth.Text;
        }
        
        /// <summary>
        /// The preview renders a clone of the question inside a preview clone of the study. The
        /// global study's ListManager is temporarily swapped for this dialog's ListManager, so the
        /// preview sees unsaved list edits.
        /// </summary>
        public void ShowPreview()
        {
            // This is assigned before the swap, so if GetPreviewClone throws there is nothing to
            // restore in the finally block.
            IListManager TempListManager = null;

            try
            {
                // The preview renders this clone, not GlobalVariablesSingleton.Study itself. Only
                // its ListManager property is changed, and only for the duration of the preview.
                Study ThisStudy = GlobalVariablesSingleton.Study.GetPreviewClone();
              
                TempListManager = GlobalVariablesSingleton.Study.ListManager;

                ThisStudy.QuestionManager.Add((Question)SelectQuest.Clone());

                // The swap happens as late as possible, just before PreviewStudy. The finally
                // block puts the original back, even if the preview throws.
                GlobalVariablesSingleton.Study.ListManager = ListManager;
                PreviewManager PreviewMgr = new PreviewManager(_licenseManager);
                PreviewMgr.PreviewStudy(ThisStudy, EPreviewType.Enum.QUESTION, 0);
            }
            finally
            {
                // A non-null saved manager means the swap may have happened, so the original is
                // put back.
                if (TempListManager != null)
                    GlobalVariablesSingleton.Study.ListManager = TempListManager;
            }
        }

        /// <summary>
        /// Checks the response list, the settings for the selected type, and then the skip logic.
        /// On the first failure it switches to the offending tab and returns false. The starting
        /// tab is restored only on success.
        /// </summary>
        public bool Verify()
        {
            // lCount stays 0 when no predefined list is found, and the range check below then
            // compares the maximum against 0.
            int lMaxNumChecks = 0, lMinNumChecks = 0, lCount = 0;
            PredefinedList ThisPreList = null;
            // The starting tab is kept so a successful check can return to it. Each failure branch
            // below sets the tab itself.
            TabPage InitialTab = tabSettings.SelectedTab;

            // The response list is checked first. Dropdown has no settings checks, so for that
            // type this check and the skip-logic check are the only ones.
            if (ctrlRespOptsList.Verify() == false)
            {
                // Setting SelectedTab raises SelectedIndexChanged, so panel visibility and the
                // help id follow the jump.
                tabSettings.SelectedTab = tabSettings.TabPages[m_lResponseOptionsTab];
                ctrlRespOptsList.Focus();
                return false;
            }

            //------Settings tab
            if (optRadioType.Checked == true)
            {
                // IsDouble gates the int.Parse below. A value outside the allowed columns gets its
                // message from VerifyNumCols.
                if (NumericHelpers.IsDouble(txtRadioCols.Text, false))
                {
                    // VerifyNumCols shows its own message before the tab switch below, and it
                    // passes any value when the option count is 0.
                    if (VerifyNumCols(int.Parse(txtRadioCols.Text)) == false)
                    {
                        tabSettings.SelectedTab = tabSettings.TabPages[m_lSettingsTab];
                        txtRadioCols.Focus();
                        return false;
                    }
                }

                else
                {
                    tabSettings.SelectedTab = tabSettings.TabPages[m_lSettingsTab];
                    MessageBox.Show("You must specify an integer value greater than one for the Number of columns.", System.Windows.Forms.Application.ProductName);
                    txtRadioCols.Focus();
                    return false;
                }
            }

            else if (optCheckType.Checked == true)
            {
                // The check-box column box gets the same two tests as the radio box.
                if (NumericHelpers.IsDouble(txtCheckCols.Text, false))
                {
                    if (VerifyNumCols(int.Parse(txtCheckCols.Text)) == false)
                    {
                        tabSettings.SelectedTab = tabSettings.TabPages[m_lSettingsTab];
                        txtCheckCols.Focus();
                        return false;
                    }
                }

                else
                {
                    tabSettings.SelectedTab = tabSettings.TabPages[m_lSettingsTab];
                    MessageBox.Show("You must specify an integer value greater than one for the Number of columns.", System.Windows.Forms.Application.ProductName);
                    txtCheckCols.Focus();
                    return false;
                }

                // The option count used as the upper limit excludes non-scorable options.
                if (ctrlRespOptsList.List.ListType == EListType.Enum.CONSTRUCTED)
                    ThisPreList = ListManager.GetParentListByName(ctrlRespOptsList.List.Name);

                else
                    ThisPreList = (PredefinedList)ctrlRespOptsList.List;

                if (ThisPreList != null)
                    lCount = ThisPreList.Count; //Count excludes non-scorable
                
                else
                    lCount = 0;

                // The min/max checks run only for range verification. With no verification, only
                // the column count is checked for check boxes.
                if (optCheckRangeVerify.Checked == true)
                {
                    // The minimum must be at least 0 and the maximum at least 1.
                    if (txtMinChecks.VerifyGreaterThanOrEqual(lblMinChecks.Text, 0) == false)
                    {
                        tabSettings.SelectedTab = tabSettings.TabPages[m_lSettingsTab];
                        txtMinChecks.Focus();
                        return false;
                    }

                    // The ScriptTextBox boxes have Numeric set to false and AllowNegative set to
                    // true, so their own settings do not stop negative or non-numeric input. These
                    // calls set the lower bounds.
                    if (txtMaxChecks.VerifyGreaterThanOrEqual(lblMaxChecks.Text, 1) == false)
                    {
                        tabSettings.SelectedTab = tabSettings.TabPages[m_lSettingsTab];
                        txtMaxChecks.Focus();
                        return false;
                    }

                    // The cross checks run only when both boxes hold plain numbers. Non-numeric
                    // text that passes the checks above skips them.
                    if (txtMinChecks.IsNumericValue() && txtMaxChecks.IsNumericValue())
                    {
                        // Both boxes passed IsNumericValue, so these are the values compared
                        // below.
                        lMinNumChecks = int.Parse(txtMinChecks.Text);
                        lMaxNumChecks = int.Parse(txtMaxChecks.Text);

                        // For example, with 5 options, min 3 and max 2 fails here. Min 2 and max 6
                        // fails on the next check.
                        if (lMinNumChecks > lMaxNumChecks)
                        {
                            tabSettings.SelectedTab = tabSettings.TabPages[m_lSettingsTab];
                            MessageBox.Show("Please specify an integer greater than or equal to zero and less than or equal to the maximum number of checks for the minimum checks.", System.Windows.Forms.Application.ProductName);
                            txtMinChecks.Focus();
                            return false;
                        }

                        // With lCount 0, any maximum of 1 or more fails here.
                        if (lMaxNumChecks > lCount)
                        {
                            tabSettings.SelectedTab = tabSettings.TabPages[m_lSettingsTab];
                            MessageBox.Show("Please specify an integer greater than or equal to the number of minimum checks and less than or equal to the total number of response options for the maximum number of checks.", System.Windows.Forms.Application.ProductName);
                            txtMaxChecks.Focus();
                            return false;
                        }
                    }
                }
            }
            
            // Skip logic is checked last, for every display type. On failure only the tab changes;
            // the skip editor is not given focus here.
            if (ctrlSkipLogic.Verify() == false)
            {
                tabSettings.SelectedTab = tabSettings.TabPages[m_lSkipLogicTab];
                return false;
            }
            // Only the success path reaches this line, and no check above changed the tab on that
            // path.
            tabSettings.SelectedTab = InitialTab;
            return true;
        }

        /// <summary>
        /// Columns must lie between 1 and the scorable option count. With 4 options, 4 passes and 5
        /// fails. When the count is 0 or no list is found, any value passes and no message is
        /// shown.
        /// </summary>
        private bool VerifyNumCols(int lNumCols)
        {
            // This resolves the list the same way Verify and tabSettings_SelectedIndexChanged do,
            // so all three work from the same option count.
            PredefinedList ThisPreList = null;
            int lCount = 0;
            
            if (ctrlRespOptsList.List.ListType == EListType.Enum.CONSTRUCTED)
                ThisPreList = ListManager.GetParentListByName(ctrlRespOptsList.List.Name);
            
            else
                ThisPreList = (PredefinedList)ctrlRespOptsList.List;
            
            if (ThisPreList == null)
                lCount = 0;
            
            else
                lCount = ThisPreList.Count; // Count excludes non-scorable
            
            if (lNumCols < 1 || lNumCols > lCount)
            {
                if (lCount > 0)
                {
                    // The 99 in the message matches the two-character MaxLength of the column
                    // boxes. This method itself checks only 1 and the option count.
                    MessageBox.Show("Number of columns must be an integer between 1 and 99 and less than or equal to the number of response options.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }
            
            return true;
        }

        public IEnumerable<IJintControl> GetControls()
        {
            // This form exposes no Jint controls.
            return null;
        }

        #region Windows Form Designer generated code 
		
		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool Disposing)
		{
			// Only the components container is disposed here. base.Dispose disposes the form's
			// child controls.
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
        
        public System.Windows.Forms.ToolTip ToolTipMain;
        public System.Windows.Forms.Button cmdAdvanced;
        public System.Windows.Forms.Button cmdPreview;
        public System.Windows.Forms.Button cmdCancel;
        public System.Windows.Forms.Button cmdOK;
        public System.Windows.Forms.Button cmdRename;
        public FormattedTextEditor ctlFooter;
        public FormattedTextEditor ctlQuestion;
        public FormattedTextEditor ctlHeader2;
        public FormattedTextEditor ctlHeader1;
        public FormatEditor ctlRespOptFormat;
        public System.Windows.Forms.GroupBox fraRespOptFormat;
        public QuestionListManager ctrlRespOptsList;
        public System.Windows.Forms.CheckBox chkRandomizeResponseOptions;
        public System.Windows.Forms.Label lblNoteExclusiveRespSpecifyNotRand;
        public System.Windows.Forms.PictureBox picRandRespOpts;
        public System.Windows.Forms.Label lblRandomizationHelp;
        public System.Windows.Forms.GroupBox fraRandomizeRespOpts;
        public System.Windows.Forms.PictureBox picResponseOptions;
        /// <summary>
        /// MaxLength 4 caps the width text at four characters.
        /// </summary>
        public Components.NumericTextBox ctlQuestWidth;
        private System.Windows.Forms.GroupBox fraQuestWidth;
        public System.Windows.Forms.CheckBox chkComboRequire;
        /// <summary>
        /// This box is index 2 of txtResponses and holds the option count in the dropdown frame.
        /// </summary>
        private System.Windows.Forms.TextBox _txtResponses_2;
        public System.Windows.Forms.Label lblDefaultText;
        private System.Windows.Forms.Label _lblResponses_2;
        public System.Windows.Forms.GroupBox fraComboSettings;
        /// <summary>
        /// Numeric is false here, so a value may be non-numeric text. Verify runs its min/max
        /// comparisons only when both boxes hold plain numbers.
        /// </summary>
        public ScriptTextBox txtMaxChecks;
        public ScriptTextBox txtMinChecks;
        public Components.NumericTextBox txtCheckCols;
        private System.Windows.Forms.TextBox _txtResponses_1;
        public System.Windows.Forms.Label lblCheckCols;
        private System.Windows.Forms.Label _lblResponses_1;
        public System.Windows.Forms.GroupBox fraCheckSettings;
        /// <summary>
        /// MaxLength 2 keeps the radio column count to at most two characters.
        /// </summary>
        public Components.NumericTextBox txtRadioCols;
        private System.Windows.Forms.TextBox _txtResponses_0;
        public System.Windows.Forms.Label lblRadioCols;
        private System.Windows.Forms.Label _lblResponses_0;
        public System.Windows.Forms.GroupBox fraRadioSettings;
        public System.Windows.Forms.RadioButton optComboType;
        public System.Windows.Forms.RadioButton optCheckType;
        public System.Windows.Forms.RadioButton optRadioType;
        public System.Windows.Forms.GroupBox fraFormat;
        public System.Windows.Forms.PictureBox picSettings;
        /// <summary>
        /// Its QueryVerify event is wired to ctrlSkipLogic_QueryVerify in InitializeComponent,
        /// which runs this form's Verify and Save.
        /// </summary>
        public SkipEditor ctrlSkipLogic;
        private System.Windows.Forms.TabPage _tabSettings_Tab1;
        private System.Windows.Forms.TabPage _tabSettings_Tab2;
        private System.Windows.Forms.TabPage _tabSettings_Tab3;
        private System.Windows.Forms.TabPage _tabSettings_Tab4;
        /// <summary>
        /// The four pages are added in the order Question Text, Response Options, Settings and Skip
        /// Logic, which is the order the m_l...Tab constants assume.
        /// </summary>
        public System.Windows.Forms.TabControl tabSettings;
        private CheckBox chkRadioRequire;
	    /// <summary>
	    /// The designer gives this editor a single-line document. Load sets its language to HTML.
	    /// </summary>
	    private ActiproSoftware.SyntaxEditor.SyntaxEditor txtDefaultText;
	    private Label lblQuestWidth;
	    private RadioButton optCheckRangeVerify;
	    private RadioButton optCheckNoVerify;
	    private Label lblMaxChecks;
	    private Label lblMinChecks;
        /// <summary>
        /// The three slots follow the frames: 0 radio, 1 check box, 2 dropdown. They are filled
        /// only after InitializeComponent, so they hold null until then.
        /// </summary>
        public Label[] lblResponses = new Label[3];
        /// <summary>
        /// Same indexing as lblResponses. The Settings branch of tabSettings_SelectedIndexChanged
        /// writes the option count into all three.
        /// </summary>
        public TextBox[] txtResponses = new TextBox[3];
	    // NOTE: The following procedure is required by the Windows Form Designer
		// It can be modified using the Windows Form Designer.  
		// Do not modify it using the code editor.
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
		    this.components = new System.ComponentModel.Container();
		    ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
		    this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
		    this.cmdAdvanced = new System.Windows.Forms.Button();
		    this.cmdPreview = new System.Windows.Forms.Button();
		    this.cmdCancel = new System.Windows.Forms.Button();
		    this.cmdOK = new System.Windows.Forms.Button();
		    this.cmdRename = new System.Windows.Forms.Button();
		    this.ctlFooter = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
		    this.ctlQuestion = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
		    this.ctlHeader2 = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
		    this.ctlHeader1 = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
		    this.picResponseOptions = new System.Windows.Forms.PictureBox();
		    this.ctrlRespOptsList = new BRASATEC.ZaldeVia.Controls.QuestionListManager();
		    this.fraRandomizeRespOpts = new System.Windows.Forms.GroupBox();
		    this.picRandRespOpts = new System.Windows.Forms.PictureBox();
		    this.chkRandomizeResponseOptions = new System.Windows.Forms.CheckBox();
		    this.lblNoteExclusiveRespSpecifyNotRand = new System.Windows.Forms.Label();
		    this.lblRandomizationHelp = new System.Windows.Forms.Label();
		    this.fraRespOptFormat = new System.Windows.Forms.GroupBox();
		    this.ctlRespOptFormat = new BRASATEC.ZaldeVia.Controls.FormatEditor();
		    this.picSettings = new System.Windows.Forms.PictureBox();
		    this.fraFormat = new System.Windows.Forms.GroupBox();
		    this.optComboType = new System.Windows.Forms.RadioButton();
		    this.optCheckType = new System.Windows.Forms.RadioButton();
		    this.optRadioType = new System.Windows.Forms.RadioButton();
		    this.fraQuestWidth = new System.Windows.Forms.GroupBox();
		    this.ctlQuestWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
		    this.lblQuestWidth = new System.Windows.Forms.Label();
		    this.fraComboSettings = new System.Windows.Forms.GroupBox();
		    this.txtDefaultText = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
		    this.chkComboRequire = new System.Windows.Forms.CheckBox();
		    this._txtResponses_2 = new System.Windows.Forms.TextBox();
		    this.lblDefaultText = new System.Windows.Forms.Label();
		    this._lblResponses_2 = new System.Windows.Forms.Label();
		    this.fraRadioSettings = new System.Windows.Forms.GroupBox();
		    this.txtRadioCols = new BRASATEC.ZaldeVia.Components.NumericTextBox();
		    this._txtResponses_0 = new System.Windows.Forms.TextBox();
		    this.chkRadioRequire = new System.Windows.Forms.CheckBox();
		    this.lblRadioCols = new System.Windows.Forms.Label();
		    this._lblResponses_0 = new System.Windows.Forms.Label();
		    this.fraCheckSettings = new System.Windows.Forms.GroupBox();
		    this.txtMaxChecks = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
		    this.txtMinChecks = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
		    this.txtCheckCols = new BRASATEC.ZaldeVia.Components.NumericTextBox();
		    this.optCheckRangeVerify = new System.Windows.Forms.RadioButton();
		    this.optCheckNoVerify = new System.Windows.Forms.RadioButton();
		    this._txtResponses_1 = new System.Windows.Forms.TextBox();
		    this.lblMaxChecks = new System.Windows.Forms.Label();
		    this.lblMinChecks = new System.Windows.Forms.Label();
		    this.lblCheckCols = new System.Windows.Forms.Label();
		    this._lblResponses_1 = new System.Windows.Forms.Label();
		    this.ctrlSkipLogic = new BRASATEC.ZaldeVia.Controls.SkipEditor();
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
		    this.cmdAdvanced.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.cmdAdvanced.ForeColor = System.Drawing.SystemColors.ControlText;
		    this.cmdAdvanced.Location = new System.Drawing.Point(112, 544);
		    this.cmdAdvanced.Name = "cmdAdvanced";
		    this.cmdAdvanced.RightToLeft = System.Windows.Forms.RightToLeft.No;
		    this.cmdAdvanced.Size = new System.Drawing.Size(89, 25);
		    this.cmdAdvanced.TabIndex = 2;
		    this.cmdAdvanced.Text = "&Advanced...";
		    this.cmdAdvanced.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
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
		    this.cmdPreview.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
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
		    this.cmdCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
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
		    this.cmdOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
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
		    this.cmdRename.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
		    this.cmdRename.UseVisualStyleBackColor = true;
		    this.cmdRename.Click += new System.EventHandler(this.cmdRename_Click);
		    // 
		    // ctlFooter
		    // 
		    this.ctlFooter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
		    this.ctlQuestion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
		    this.ctlHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
		    this.ctlHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
		    this.picResponseOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.picResponseOptions.Location = new System.Drawing.Point(0, 0);
		    this.picResponseOptions.Name = "picResponseOptions";
		    this.picResponseOptions.Size = new System.Drawing.Size(761, 497);
		    this.picResponseOptions.TabIndex = 0;
		    this.picResponseOptions.TabStop = false;
		    // 
		    // ctrlRespOptsList
		    // 
		    this.ctrlRespOptsList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.ctrlRespOptsList.HelpContextId = null;
		    this.ctrlRespOptsList.Location = new System.Drawing.Point(0, 8);
		    this.ctrlRespOptsList.Name = "ctrlRespOptsList";
		    this.ctrlRespOptsList.Size = new System.Drawing.Size(409, 481);
		    this.ctrlRespOptsList.TabIndex = 0;
		    this.ctrlRespOptsList.ListChange += new BRASATEC.ZaldeVia.Controls.QuestionListManager.ListChangeHandler(this.ctrlRespOptsList_ListChange);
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
		    this.picRandRespOpts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
		    this.chkRandomizeResponseOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
		    this.lblNoteExclusiveRespSpecifyNotRand.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.lblNoteExclusiveRespSpecifyNotRand.ForeColor = System.Drawing.SystemColors.ControlText;
		    this.lblNoteExclusiveRespSpecifyNotRand.Location = new System.Drawing.Point(32, 56);
		    this.lblNoteExclusiveRespSpecifyNotRand.Name = "lblNoteExclusiveRespSpecifyNotRand";
		    this.lblNoteExclusiveRespSpecifyNotRand.RightToLeft = System.Windows.Forms.RightToLeft.No;
		    this.lblNoteExclusiveRespSpecifyNotRand.Size = new System.Drawing.Size(249, 41);
		    this.lblNoteExclusiveRespSpecifyNotRand.TabIndex = 1;
		    this.lblNoteExclusiveRespSpecifyNotRand.Text = "NOTE: \"Respondent Specify\" and \"Exclusive\" response options at the bottom of the l" +
		        "ist will not be randomized.";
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
		    this.picSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
		    this.optComboType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.optComboType.ForeColor = System.Drawing.SystemColors.ControlText;
		    this.optComboType.Location = new System.Drawing.Point(16, 72);
		    this.optComboType.Name = "optComboType";
		    this.optComboType.RightToLeft = System.Windows.Forms.RightToLeft.No;
		    this.optComboType.Size = new System.Drawing.Size(201, 17);
		    this.optComboType.TabIndex = 2;
		    this.optComboType.TabStop = true;
		    this.optComboType.Text = "Dropdown (single response)";
		    this.optComboType.UseVisualStyleBackColor = true;
		    this.optComboType.CheckedChanged += new System.EventHandler(this.optComboType_CheckedChanged);
		    // 
		    // optCheckType
		    // 
		    this.optCheckType.BackColor = System.Drawing.SystemColors.Control;
		    this.optCheckType.Cursor = System.Windows.Forms.Cursors.Default;
		    this.optCheckType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.optCheckType.ForeColor = System.Drawing.SystemColors.ControlText;
		    this.optCheckType.Location = new System.Drawing.Point(16, 48);
		    this.optCheckType.Name = "optCheckType";
		    this.optCheckType.RightToLeft = System.Windows.Forms.RightToLeft.No;
		    this.optCheckType.Size = new System.Drawing.Size(201, 17);
		    this.optCheckType.TabIndex = 1;
		    this.optCheckType.TabStop = true;
		    this.optCheckType.Text = "Check Box (multiple response)";
		    this.optCheckType.UseVisualStyleBackColor = true;
		    this.optCheckType.CheckedChanged += new System.EventHandler(this.optCheckType_CheckedChanged);
		    // 
		    // optRadioType
		    // 
		    this.optRadioType.BackColor = System.Drawing.SystemColors.Control;
		    this.optRadioType.Cursor = System.Windows.Forms.Cursors.Default;
		    this.optRadioType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.optRadioType.ForeColor = System.Drawing.SystemColors.ControlText;
		    this.optRadioType.Location = new System.Drawing.Point(16, 24);
		    this.optRadioType.Name = "optRadioType";
		    this.optRadioType.RightToLeft = System.Windows.Forms.RightToLeft.No;
		    this.optRadioType.Size = new System.Drawing.Size(201, 17);
		    this.optRadioType.TabIndex = 0;
		    this.optRadioType.TabStop = true;
		    this.optRadioType.Text = "Radio Button (single response)";
		    this.optRadioType.UseVisualStyleBackColor = true;
		    this.optRadioType.CheckedChanged += new System.EventHandler(this.optRadioType_CheckedChanged);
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
		    this.lblQuestWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
		    document1.Multiline = false;
		    this.txtDefaultText.Document = document1;
		    this.txtDefaultText.HideSelection = true;
		    this.txtDefaultText.IndicatorMarginVisible = false;
		    this.txtDefaultText.Location = new System.Drawing.Point(88, 104);
		    this.txtDefaultText.Name = "txtDefaultText";
		    this.txtDefaultText.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.VerticalHorizontal;
		    this.txtDefaultText.SelectionMarginWidth = 5;
		    this.txtDefaultText.Size = new System.Drawing.Size(313, 22);
		    this.txtDefaultText.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
		    this.txtDefaultText.TabIndex = 4;
		    // 
		    // chkComboRequire
		    // 
		    this.chkComboRequire.BackColor = System.Drawing.SystemColors.Control;
		    this.chkComboRequire.Cursor = System.Windows.Forms.Cursors.Default;
		    this.chkComboRequire.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
		    this._txtResponses_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
		    this.lblDefaultText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
		    this._lblResponses_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
		    this._txtResponses_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
		    this.chkRadioRequire.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
		    this.lblRadioCols.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
		    this._lblResponses_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
		    this.txtMaxChecks.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
		    this.txtMinChecks.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
		    this.optCheckRangeVerify.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
		    this.optCheckRangeVerify.CheckedChanged += new System.EventHandler(this.optCheckRangeVerify_CheckedChanged);
		    // 
		    // optCheckNoVerify
		    // 
		    this.optCheckNoVerify.BackColor = System.Drawing.SystemColors.Control;
		    this.optCheckNoVerify.Cursor = System.Windows.Forms.Cursors.Default;
		    this.optCheckNoVerify.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.optCheckNoVerify.ForeColor = System.Drawing.SystemColors.ControlText;
		    this.optCheckNoVerify.Location = new System.Drawing.Point(8, 64);
		    this.optCheckNoVerify.Name = "optCheckNoVerify";
		    this.optCheckNoVerify.RightToLeft = System.Windows.Forms.RightToLeft.No;
		    this.optCheckNoVerify.Size = new System.Drawing.Size(437, 33);
		    this.optCheckNoVerify.TabIndex = 4;
		    this.optCheckNoVerify.TabStop = true;
		    this.optCheckNoVerify.Text = "Allow Respondents to check any number of check boxes (from none to all of them)";
		    this.optCheckNoVerify.UseVisualStyleBackColor = true;
		    this.optCheckNoVerify.CheckedChanged += new System.EventHandler(this.optCheckNoVerify_CheckedChanged);
		    // 
		    // _txtResponses_1
		    // 
		    this._txtResponses_1.AcceptsReturn = true;
		    this._txtResponses_1.BackColor = System.Drawing.SystemColors.Menu;
		    this._txtResponses_1.Cursor = System.Windows.Forms.Cursors.IBeam;
		    this._txtResponses_1.Enabled = false;
		    this._txtResponses_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
		    this.lblMaxChecks.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
		    this.lblMinChecks.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
		    this.lblCheckCols.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
		    this._lblResponses_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
		    this.ctrlSkipLogic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.ctrlSkipLogic.HelpContextId = null;
		    this.ctrlSkipLogic.Location = new System.Drawing.Point(0, 0);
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
		    this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		    this.Name = "SelectForm";
		    this.RightToLeft = System.Windows.Forms.RightToLeft.No;
		    this.ShowInTaskbar = false;
		    this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		    this.Text = "Select Question";
		    this.Load += new System.EventHandler(this.frmSELECTForm_Load);
		    this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmSELECTForm_HelpRequested);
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
	    /// The index of each slot is fixed by the field's suffix; the order of the three
	    /// assignments does not matter.
	    /// </summary>
	    private void InitializetxtResponses()
        {
            txtResponses[2] = _txtResponses_2;
            txtResponses[1] = _txtResponses_1;
            txtResponses[0] = _txtResponses_0;
        }
        /// <summary>
        /// This fills lblResponses with the same index-to-frame mapping as txtResponses.
        /// </summary>
        private void InitializelblResponses()
        {
            lblResponses[2] = _lblResponses_2;
            lblResponses[1] = _lblResponses_1;
            lblResponses[0] = _lblResponses_0;
        }

        /// <summary>
        /// These explicit implementations forward the interface members to the Form's own
        /// ShowDialog and Name.
        /// </summary>
        DialogResult IJintControlProviderForm.ShowDialog()
        {
            return ShowDialog();
        }

        /// <summary>
        /// The parent overload forwards the owner window to Form.ShowDialog.
        /// </summary>
        DialogResult IJintControlProviderForm.ShowDialog(IWin32Window parent)
        {
            return ShowDialog(parent);
        }

        /// <summary>
        /// Returns the form's Name, which the designer sets to "SelectForm".
        /// </summary>
        string IJintControlProvider.Name
        {
            get { return Name; }
        }
        #endregion
    }
}
