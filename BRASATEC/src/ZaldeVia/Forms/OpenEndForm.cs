/*
 * Edits one open-end question in a modal dialog with three tabs: question text, response settings
 * and skip logic. The caller sets OpenEndQuest, plus the question names and types for the skip
 * editor, before the form loads. The Load handler then copies the question's values into the
 * controls. OK, Preview and the skip editor's verify request each run Verify and then Save, which
 * writes the control values back into that same question object, so the caller sees the edits
 * through its own reference. Preview shows a clone of the question inside a preview copy of the
 * study, and GetControls hands named wrappers of the visible controls to a scripting layer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZalmeRex.Core;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;
using BRASATEC.Windows.Application;
using BRASATEC.ZaldeVia;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Forms;
using BRASATEC.ZaldeVia.Controls;

using WPF.Core;

using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.LighthouseStudio.Modules;

namespace BRASATEC.ZaldeVia.Forms
{
    /// <summary>
    /// Load passes the form itself to each text editor's Initialize. The explicit members at the
    /// end of the class satisfy the interfaces' ShowDialog and Name members with the Form's own
    /// ones.
    /// </summary>
    public class OpenEndForm : System.Windows.Forms.Form, IJintControlProviderForm, IPreviewableForm
    {

        #region Constructors

        /// <summary>
        /// The two services are only stored here. Load hands both to the skip editor, and
        /// ShowPreview gives the license manager to PreviewManager. InitializeComponent builds
        /// controls but never reads the question, so OpenEndQuest may be set after construction as
        /// long as that happens before Load.
        /// </summary>
        public OpenEndForm(IDialogService dialogService, ILicenseManager licenseManager)
        {

            _dialogService = dialogService;
            _licenseManager = licenseManager;

            // This call is required by the Win Form Designer.
            InitializeComponent();

        }

        #endregion //Constructors

        #region Constants

        /// <summary>
        /// These indices must match the order in which the tab pages are added to tabSettings.
        /// Verify and GetControls select tabs by these values.
        /// </summary>
        private const int m_lQuestionTextTab = 0;
        private const int m_lSettingsTab = 1;
        private const int m_lSkipLogicTab = 2;

        /// <summary>
        /// The question text and settings tabs share one help id, so switching between those two
        /// tabs leaves the help topic the same.
        /// </summary>
        private const string m_strQuestionTextTabHelpId = "HID_WEB_COMPOPEN";
        private const string m_strSettingsTabHelpId = "HID_WEB_COMPOPEN";
        /// <summary>
        /// The skip logic id is used both for this form's tab and for the skip editor's own
        /// HelpContextId, which Load sets.
        /// </summary>
        private const string m_strSkipLogicTabHelpId = "HID_WEB_SKIPS";

        private const int m_lSettingsLeft = 4800;
        private const int m_lSettingsTop = 120;

        #endregion //Constants

        #region Fields

        /// <summary>
        /// Only read by Load, which hands it to the skip editor. If it is never set, the editor
        /// receives null.
        /// </summary>
        private List<string> m_colQuestionNames;
        /// <summary>
        /// Handled the same way as the names list: stored until Load and then passed to the skip
        /// editor.
        /// </summary>
        private List<EQuestionType.Enum> m_colQuestionTypes;
        /// <summary>
        /// The question being edited. Load, Save, ShowPreview, rename and the advanced dialog all
        /// dereference it with no null check, so it must be set before the form is shown.
        /// </summary>
        private BRASATEC.ZaldeVia.Classes.OpenEndQuestion m_oOpenEndQuest;

        private readonly IDialogService _dialogService;
        private readonly ILicenseManager _licenseManager;

        #endregion //Fields

        #region Properties

        /// <summary>
        /// Returns the object the caller set, not a copy made here, so values written by Save are
        /// visible to the caller once the dialog closes.
        /// </summary>
        public BRASATEC.ZaldeVia.Classes.OpenEndQuestion OpenEndQuest
        {
            get { return m_oOpenEndQuest; }
            set { m_oOpenEndQuest = value; }
        }

        /// <summary>
        /// Write-only. The value is only passed to the skip editor during Load, so setting it after
        /// the form has loaded does not reach the editor.
        /// </summary>
        public List<string> QuestionNames
        {
            set { m_colQuestionNames = value; }
        }

        /// <summary>
        /// Write-only and read only in Load, like QuestionNames.
        /// </summary>
        public List<EQuestionType.Enum> QuestionTypes
        {
            set { m_colQuestionTypes = value; }
        }

        /// <summary>
        /// Holds the help topic id that the HelpRequested handler shows. Load sets it, and every
        /// tab change updates it.
        /// </summary>
        public string HelpContextId { get; set; }

        #endregion //Properties

        #region Control Event Handlers

        /// <summary>
        /// The height box and its label are enabled only while Multiple Lines is checked. Verify
        /// checks the height under the same condition.
        /// </summary>
        private void chkMultiLine_CheckStateChanged(System.Object sender, System.EventArgs e)
        {
            ctlHeight.Enabled = chkMultiLine.Checked;
            lblHeight.Enabled = chkMultiLine.Checked;
        }

        /// <summary>
        /// The minimum box follows Require Response. Verify checks the minimum only when this box
        /// is checked.
        /// </summary>
        private void chkRequired_CheckStateChanged(System.Object sender, System.EventArgs e)
        {
            ctlMinChars.Enabled = chkRequired.Checked;
            lblMinChars.Enabled = chkRequired.Checked;
        }

        /// <summary>
        /// The advanced values are copied in before the dialog opens. They are copied back only
        /// when the user confirms with OK, so Cancel leaves the question unchanged.
        /// </summary>
        private void cmdAdvanced_Click(Object sender, EventArgs e)
        {
            AdvancedCiWSettingsForm frmAdvancedCiWSettings = new AdvancedCiWSettingsForm();
            // A new dialog is built on each click, so it always starts from the question's current
            // values, including any written back by an earlier OK.
            frmAdvancedCiWSettings.ErrorString = m_oOpenEndQuest.ErrorString;
            frmAdvancedCiWSettings.HtmlHead = m_oOpenEndQuest.HtmlHead;
            frmAdvancedCiWSettings.CallJavaScript = m_oOpenEndQuest.CallJavaScript;
            frmAdvancedCiWSettings.JavaScriptCallOrder = m_oOpenEndQuest.JavaScriptCallOrder;
            frmAdvancedCiWSettings.JavaScript = m_oOpenEndQuest.JavaScript;

            // The outcome is read from the dialog's DialogResult property after the call returns.
            // Any result other than OK writes nothing back.
            JintMethods.ShowDialog(frmAdvancedCiWSettings, null);
            if (frmAdvancedCiWSettings.DialogResult == DialogResult.OK)
            {
                m_oOpenEndQuest.ErrorString = frmAdvancedCiWSettings.ErrorString;
                m_oOpenEndQuest.HtmlHead = frmAdvancedCiWSettings.HtmlHead;
                m_oOpenEndQuest.CallJavaScript = frmAdvancedCiWSettings.CallJavaScript;
                m_oOpenEndQuest.JavaScriptCallOrder = frmAdvancedCiWSettings.JavaScriptCallOrder;
                m_oOpenEndQuest.JavaScript = frmAdvancedCiWSettings.JavaScript;
            }
        }

        private void cmdCancel_Click(System.Object sender, System.EventArgs e)
        {
            // Setting DialogResult closes the modal form, and the designer also gives this button
            // DialogResult.Cancel. Nothing is saved here, but anything Preview, a skip-editor
            // verify or the text editors' callbacks already wrote into the question stays there.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Verify runs before Save, so invalid input never reaches the question object. In that
        /// case the dialog stays open.
        /// </summary>
        private void cmdOK_Click(System.Object sender, System.EventArgs e)
        {
            if (!Verify())
            {
                return;
            }

            Save();

            // Reached only after Save. Setting the result closes the modal form and reports OK to
            // the caller.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The preview path also verifies and then saves. Edits are written into the question
        /// before the preview is built, and a preview failure is reported in a message box rather
        /// than thrown.
        /// </summary>
        private void cmdPreview_Click(System.Object sender, System.EventArgs e)
        {
            // Verify and Save are inside the try as well, so an exception from any of the three
            // steps ends in the warning box, not only one from building the preview.
            try 
            {   
                if (!Verify())
                {
                    return;
                }

                Save();
                // ShowPreview clones m_oOpenEndQuest. Without the Save above, the preview would
                // show the settings as they were before this dialog's edits. Because of that Save,
                // the question keeps the edits even if the user later cancels.
                ShowPreview();
            }
            catch (Exception ex)
            {
                // Only the exception's message is shown. The stack trace and inner exceptions are
                // not displayed.
                MessageBox.Show("The following preview error occurred:" + "\n\n" + ex.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// RenameQuestion may change the name. The title and the skip editor are then refreshed
        /// from the question's name, so both keep showing the current one.
        /// </summary>
        private void cmdRename_Click(System.Object sender, System.EventArgs e)
        {
            StudyHelpers.RenameQuestion(this, m_oOpenEndQuest);
            // Uses the same title format as Load, so the caption reads the same after a rename as
            // after opening.
            Text = "Open-end Question - " + m_oOpenEndQuest.Name;
            ctrlSkipLogic.RenameQuestion(m_oOpenEndQuest.Name);
        }

        /// <summary>
        /// A skip-editor action asks for the form to be verified and saved first. Saving happens
        /// only when validation passes.
        /// </summary>
        private void ctrlSkipLogic_QueryVerify(System.Object Sender, BRASATEC.ZaldeVia.Controls.SkipEditor.QueryVerifyEventArgs e)
        {
            bool bCancel = e.bCancel;

            if (!Verify())
            {
                // Setting the flag on the event arguments tells the skip editor to drop the action
                // it asked about. The return also skips Save, so unverified values never reach the
                // question.
                e.bCancel = true;
                return;
            }

            Save();
        }

        private void OPENENDForm_Load(System.Object sender, System.EventArgs e)
        {
            // The caption is built from the question's name. cmdRename_Click rebuilds it in the
            // same format.
            this.Text = "Open-end Question - " + m_oOpenEndQuest.Name;

            //Assign the help to the questiontxt tab
            HelpContextId = m_strQuestionTextTabHelpId;

            // Each editor gets a callback that writes edits straight into the question's text
            // object. Save later replaces the whole object with the editor's FormattedText.
            ctlHeader1.Initialize(m_oOpenEndQuest.Header1Text, this, newValue => m_oOpenEndQuest.Header1Text.Text = newValue);
            ctlHeader2.Initialize(m_oOpenEndQuest.Header2Text, this, newValue => m_oOpenEndQuest.Header2Text.Text = newValue);
            ctlQuestion.Initialize(m_oOpenEndQuest.QuestionText, this, newValue => m_oOpenEndQuest.QuestionText.Text = newValue);
            ctlFooter.Initialize(m_oOpenEndQuest.FooterText, this, newValue => m_oOpenEndQuest.FooterText.Text = newValue);

            ctlQuestWidth.AllowEmpty = true;
            // QuestWidth is text on the question. It is copied as is, and Save writes the box's
            // text back the same way.
            ctlQuestWidth.Text = m_oOpenEndQuest.QuestWidth;

            // Setting Checked to the value it already holds raises no CheckStateChanged event.
            // Calling the handler directly makes sure the enabled state of the minimum box matches
            // the flag on every load.
            chkRequired.Checked = m_oOpenEndQuest.Required;
            chkRequired_CheckStateChanged(chkRequired, new System.EventArgs());
            // Minimum and maximum must always hold a number, because Save reads them with
            // TextAsLong. The width and height fields may be left empty.
            ctlMinChars.AllowEmpty = false;
            // MinChars is converted to text here and read back as a number by TextAsLong in Save.
            // For example, 5 becomes "5" here and 5 again on save.
            ctlMinChars.Text = m_oOpenEndQuest.MinChars.ToString();
            ctlMaxChars.AllowEmpty = false;
            ctlMaxChars.Text = m_oOpenEndQuest.MaxChars.ToString();
            chkMultiLine.Checked = m_oOpenEndQuest.MultiLine;
            // Same reason as above. It keeps the height box enabled only for multi-line questions,
            // even when MultiLine is false and the checkbox was already unchecked.
            chkMultiLine_CheckStateChanged(chkMultiLine, new System.EventArgs());
            ctlHeight.AllowEmpty = true;
            // Height and Width are stored as text, like QuestWidth, so an empty value round-trips
            // as an empty box.
            ctlHeight.Text = m_oOpenEndQuest.Height;
            ctlWidth.AllowEmpty = true;
            ctlWidth.Text = m_oOpenEndQuest.Width;

            // The skip editor receives its help id, the question lists, the skips and the
            // question's name before Initialize is called. Initialize is the last call made on the
            // editor here, so keep these assignments ahead of it.
            ctrlSkipLogic.HelpContextId = m_strSkipLogicTabHelpId;
            ctrlSkipLogic.QuestionNames = m_colQuestionNames;
            ctrlSkipLogic.QuestionTypes = m_colQuestionTypes;
            ctrlSkipLogic.Skips = m_oOpenEndQuest.Skips;
            // The editor is given the question's current name here. After a rename,
            // cmdRename_Click passes the new name through the editor's RenameQuestion rather than
            // setting this property again.
            ctrlSkipLogic.QuestionView = m_oOpenEndQuest.Name;

            ctrlSkipLogic.Initialize(_dialogService, _licenseManager);

            //set the helpcontextid for the initially selected tab on the form
            tabSettings_SelectedIndexChanged(tabSettings, new EventArgs());
        }

        /// <summary>
        /// Keeps HelpContextId in step with the visible tab so that F1 opens the matching topic.
        /// Unknown indices leave the id unchanged.
        /// </summary>
        private void tabSettings_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            //switch in order to change the helpcontextid based on the tab that they have selected
            switch (tabSettings.SelectedIndex)
            {
            case m_lQuestionTextTab:
                HelpContextId = m_strQuestionTextTabHelpId;
                break;

            case m_lSettingsTab:
                HelpContextId = m_strSettingsTabHelpId;
                break;

            case m_lSkipLogicTab:
                HelpContextId = m_strSkipLogicTabHelpId;
                break;

            default:
                break;
            }
        }

        /// <summary>
        /// Wired to HelpRequested in InitializeComponent. It shows whichever id the tab handler or
        /// Load last stored.
        /// </summary>
        private void OPENENDForm_HelpRequested(System.Object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            //Show the contexthelp topic for the tab that you are currently in
            BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic(HelpContextId);
            // Marking the event handled stops it from bubbling up to a parent control and showing
            // a second help topic.
            hlpevent.Handled = true;
        }

        #endregion //Control Event Handlers

        #region Methods

        /// <summary>
        /// Copies every control value back into the edited question. Both the OK path and the
        /// preview path call this only after Verify has passed. The minimum length is written even
        /// when Require Response is unchecked, so a value left in the disabled box is still stored.
        /// </summary>
        public void Save()
        {
            m_oOpenEndQuest.Header1Text = ctlHeader1.FormattedText;
            m_oOpenEndQuest.Header2Text = ctlHeader2.FormattedText;
            m_oOpenEndQuest.QuestionText = ctlQuestion.FormattedText;
            m_oOpenEndQuest.FooterText = ctlFooter.FormattedText;

            // The width and height fields are copied as raw text, so an empty box stores an empty
            // string. Verify allows that for both widths, and for the height unless Multiple Lines
            // is checked.
            m_oOpenEndQuest.QuestWidth = ctlQuestWidth.Text;
            m_oOpenEndQuest.Required = chkRequired.Checked;
            // Verify has already checked the maximum against 1 and 10000 by this point, so, for
            // example, a box holding "250" stores 250.
            m_oOpenEndQuest.MaxChars = ctlMaxChars.TextAsLong;
            m_oOpenEndQuest.MinChars = ctlMinChars.TextAsLong;
            m_oOpenEndQuest.MultiLine = chkMultiLine.Checked;
            m_oOpenEndQuest.Height = ctlHeight.Text;
            m_oOpenEndQuest.Width = ctlWidth.Text;
        }

        /// <summary>
        /// Builds the preview from GetPreviewClone and adds the question's Clone result to it,
        /// rather than adding the edited question itself to the global study. Index 0 asks for the
        /// first question of that study.
        /// </summary>
        public void ShowPreview()
        {

            // The preview works on a copy of the global study, so adding the question below does
            // not change the study the user is editing.
            var study = GlobalVariablesSingleton.Study.GetPreviewClone();

            study.QuestionManager.Add(m_oOpenEndQuest.Clone());

            // A new PreviewManager is made for each preview and given the license manager that the
            // constructor received.
            PreviewManager pm = new PreviewManager(_licenseManager);

            pm.PreviewStudy(study, EPreviewType.Enum.QUESTION, 0);
        }

        /// <summary>
        /// Validates the settings in a fixed order and stops at the first failure. It switches to
        /// the tab that holds the bad field and focuses that field where there is one, so the user
        /// lands on the problem.
        /// </summary>
        public bool Verify()
        {
            
            // Maximum must come first because the minimum check below uses it as its upper bound.
            // Reordering the checks would compare the minimum against an unchecked maximum.
            if (!ctlMaxChars.VerifyBetween(lblMaxChars.Text, 1, 10000))
            {
                // The tab is selected before Focus is called because a WinForms control on a
                // hidden tab page cannot take focus. The designer's default maximum of 0 is
                // replaced in Load, but a 0 typed by the user fails this check.
                tabSettings.SelectedIndex = m_lSettingsTab;
                ctlMaxChars.Focus();
                return false;
            }

            if (chkRequired.Checked)
            {
                // Minimum must lie between 1 and the current maximum. For example, with a maximum
                // of 500, any minimum from 1 to 500 passes, and 600 is rejected. This check runs
                // only when a response is required, which matches the box being enabled.
                if (!ctlMinChars.VerifyBetween(lblMinChars.Text, 1, ctlMaxChars.TextAsDouble))
                {
                    tabSettings.SelectedIndex = m_lSettingsTab;
                    ctlMinChars.Focus();
                    return false;
                }
            }

            if (chkMultiLine.Checked)
            {
                // Height is only checked for multi-line boxes, where the field is enabled.
                // Single-line boxes keep whatever height text is present.
                if (!ctlHeight.VerifyGreaterThanOrEqual(lblHeight.Text, 1))
                {
                    tabSettings.SelectedIndex = m_lSettingsTab;
                    ctlHeight.Focus();
                    return false;
                }
            }

            // Skip logic is checked last and has no single field to focus, so only the tab is
            // switched.
            if (!ctrlSkipLogic.Verify())
            {
                tabSettings.SelectedIndex = m_lSkipLogicTab;
                return false;
            }

            // Reached only when every check that applies to the current checkbox states has
            // passed. Callers run Save next.
            return true;

        }

        /// <summary>
        /// Exposes the form-level controls plus only those on the selected tab. This is an
        /// iterator, so SelectedIndex is read when enumeration reaches the switch, not when the
        /// method is called. The string names identify the controls to callers and should stay
        /// stable.
        /// </summary>
        public IEnumerable<IJintControl> GetControls()
        {
            // The form and tab control wrappers are yielded first on every enumeration, whichever
            // tab is selected.
            yield return new JintWinFormsForm(this, "FormOpenEndQuestionSettings");
            yield return new JintWinFormsTabControl(tabSettings, "TabsOpenEndQuestionSettings");

            // These five buttons sit outside the tab control, so they are exposed on every tab.
            yield return new JintWinFormsButton(cmdRename, "ButtonRename");
            yield return new JintWinFormsButton(cmdAdvanced, "ButtonAdvanced");
            yield return new JintWinFormsButton(cmdPreview, "ButtonPreview");
            yield return new JintWinFormsButton(cmdOK, "ButtonOK");
            yield return new JintWinFormsButton(cmdCancel, "ButtonCancel");

            // Only the selected tab's controls follow. An index outside the three constants yields
            // just the seven wrappers above.
            switch (tabSettings.SelectedIndex)
            {
                case m_lQuestionTextTab:
                    // Each text editor contributes its edit button and the format button of its
                    // format control, in the order header 1, header 2, body, footer.
                    yield return new JintWinFormsButton(ctlHeader1.cmdEditText, "ButtonEditHeader1");
                    yield return new JintWinFormsButton(ctlHeader1.ctlFormat.btFormat, "ButtonFormatHeader1");
                    yield return new JintWinFormsButton(ctlHeader2.cmdEditText, "ButtonEditHeader2");
                    yield return new JintWinFormsButton(ctlHeader2.ctlFormat.btFormat, "ButtonFormatHeader2");
                    yield return new JintWinFormsButton(ctlQuestion.cmdEditText, "ButtonEditBody");
                    yield return new JintWinFormsButton(ctlQuestion.ctlFormat.btFormat, "ButtonFormatBody");
                    yield return new JintWinFormsButton(ctlFooter.cmdEditText, "ButtonEditFooter");
                    yield return new JintWinFormsButton(ctlFooter.ctlFormat.btFormat, "ButtonFormatFooter");
                    break;

                case m_lSettingsTab:
                    // Only the input controls on the settings tab are exposed. Their labels and
                    // group boxes are not.
                    yield return new JintWinFormsTextBox(ctlQuestWidth, "TextboxQuestionWidth");
                    yield return new JintWinFormsCheckBox(chkRequired, "CheckboxRequireResponse");
                    yield return new JintWinFormsCheckBox(chkMultiLine, "CheckboxMultipleLines");
                    yield return new JintWinFormsTextBox(ctlMinChars, "TextboxMinimum");
                    yield return new JintWinFormsTextBox(ctlMaxChars, "TextboxMaximum");
                    yield return new JintWinFormsTextBox(ctlWidth, "TextboxWidth");
                    yield return new JintWinFormsTextBox(ctlHeight, "TextboxHeight");
                    break;

                case m_lSkipLogicTab:
                    // These entries reach directly into the skip editor's child controls, so
                    // renaming those members in the skip editor changes what can be listed here.
                    yield return new JintWinFormsListView(ctrlSkipLogic.lvSkips, "ListViewSkips");
                    yield return new JintWinFormsButton(ctrlSkipLogic.cmdCut, "ButtonCut");
                    yield return new JintWinFormsButton(ctrlSkipLogic.cmdCopy, "ButtonCopy");
                    yield return new JintWinFormsButton(ctrlSkipLogic.cmdPaste, "ButtonPaste");
                    yield return new JintWinFormsButton(ctrlSkipLogic.cmdQuickPrint, "ButtonPrint");
                    yield return new JintWinFormsButton(ctrlSkipLogic.cmdMoveSkipUp, "ButtonMoveUp");
                    yield return new JintWinFormsButton(ctrlSkipLogic.cmdMoveSkipDown, "ButtonMoveDown");
                    yield return new JintWinFormsButton(ctrlSkipLogic.cmdAdd, "ButtonAdd");
                    yield return new JintWinFormsButton(ctrlSkipLogic.cmdDelete, "ButtonDelete");
                    yield return new JintWinFormsButton(ctrlSkipLogic.cmdImport, "ButtonImport");
                    yield return new JintWinFormsButton(ctrlSkipLogic.cmdExport, "ButtonExport");
                    yield return new JintWinFormsComboBox(ctrlSkipLogic.cboSkipFrom, "ComboboxSkipFrom");
                    yield return new JintWinFormsComboBox(ctrlSkipLogic.cboSkipType, "ComboboxSkipType");
                    yield return new JintWinFormsRadioButton(ctrlSkipLogic.optAlwaysSkip, "RadioAlwaysSkip");
                    yield return new JintWinFormsRadioButton(ctrlSkipLogic.optSkipIfTrue, "RadioSkipIf");
                    yield return new JintWinFormsButton(ctrlSkipLogic.cmdVerify, "ButtonVerify");
                    yield return new JintWinFormsButton(ctrlSkipLogic.cmdEditText, "ButtonEditSkip");
                    yield return new JintWinFormsComboBox(ctrlSkipLogic.cboSkipTo, "ComboboxSkipTo");
                    yield return new JintWinFormsTextBox(ctrlSkipLogic.txtComment, "TextboxComment");
                    break;
            }

        }

		#endregion //Methods

		#region Win Form Designer generated code

		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool Disposing)
		{
			// Disposing is true when Dispose() is called directly. The components container owns
			// the tooltip, so the tooltip is released together with the form.
			if (Disposing) {
				if (! (components == null)) {
					components.Dispose();
				}
			}
			// The base call runs whether Disposing is true or false, and the Form base class
			// disposes the child controls.
			base.Dispose(Disposing);
		}

		//Required by the Win Form Designer
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created inside the components container, which is why Dispose releases it.
        /// </summary>
        private System.Windows.Forms.ToolTip ToolTipMain;
		//NOTE: The following procedure is required by the Win Form Designer
		//It can be modified using the Win Form Designer.  
		//Do not modify it using the code editor.
        private System.Windows.Forms.Button cmdAdvanced;
        private System.Windows.Forms.Button cmdRename;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.TabPage _tabSettings_Tab1;
		private System.Windows.Forms.TabPage _tabSettings_Tab2;
		private System.Windows.Forms.TabPage _tabSettings_Tab3;
		private System.Windows.Forms.TabControl tabSettings;
		private BRASATEC.ZaldeVia.Controls.FormattedTextEditor ctlFooter;
		private BRASATEC.ZaldeVia.Controls.FormattedTextEditor ctlQuestion;
		private BRASATEC.ZaldeVia.Controls.FormattedTextEditor ctlHeader2;
		private BRASATEC.ZaldeVia.Controls.FormattedTextEditor ctlHeader1;
		private System.Windows.Forms.GroupBox fraFormat;
		private BRASATEC.ZaldeVia.Components.NumericTextBox ctlQuestWidth;
		private System.Windows.Forms.Label lblQuestWidth;
		private System.Windows.Forms.GroupBox fraEntrySettings;
		private System.Windows.Forms.Button cmdPreview;
		private System.Windows.Forms.CheckBox chkMultiLine;
		private System.Windows.Forms.CheckBox chkRequired;
		private BRASATEC.ZaldeVia.Components.NumericTextBox ctlMaxChars;
		private BRASATEC.ZaldeVia.Components.NumericTextBox ctlMinChars;
		private System.Windows.Forms.Label lblMaxChars;
		private System.Windows.Forms.Label lblMinChars;
        private BRASATEC.ZaldeVia.Controls.SkipEditor ctrlSkipLogic;
        private BRASATEC.ZaldeVia.Components.NumericTextBox ctlWidth;
        private BRASATEC.ZaldeVia.Components.NumericTextBox ctlHeight;
        private System.Windows.Forms.Label lblHeight;
        private System.Windows.Forms.Label lblWidth;
        /// <summary>
        /// Creates, places and wires every control, including the Load and HelpRequested handlers.
        /// It sets the numeric boxes to "0" and each editor's PreviewableForm and SaveValFunc to
        /// null. Load later overwrites the numbers from the question and initialises each editor,
        /// so question values reach the controls only when the form loads.
        /// </summary>
        private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.cmdAdvanced = new System.Windows.Forms.Button();
            this.cmdRename = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.tabSettings = new System.Windows.Forms.TabControl();
            this._tabSettings_Tab1 = new System.Windows.Forms.TabPage();
            this.ctlFooter = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.ctlQuestion = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.ctlHeader2 = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.ctlHeader1 = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this._tabSettings_Tab2 = new System.Windows.Forms.TabPage();
            this.fraFormat = new System.Windows.Forms.GroupBox();
            this.ctlWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlHeight = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblHeight = new System.Windows.Forms.Label();
            this.lblWidth = new System.Windows.Forms.Label();
            this.ctlQuestWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblQuestWidth = new System.Windows.Forms.Label();
            this.fraEntrySettings = new System.Windows.Forms.GroupBox();
            this.cmdPreview = new System.Windows.Forms.Button();
            this.chkMultiLine = new System.Windows.Forms.CheckBox();
            this.chkRequired = new System.Windows.Forms.CheckBox();
            this.ctlMaxChars = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlMinChars = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblMaxChars = new System.Windows.Forms.Label();
            this.lblMinChars = new System.Windows.Forms.Label();
            this._tabSettings_Tab3 = new System.Windows.Forms.TabPage();
            this.ctrlSkipLogic = new BRASATEC.ZaldeVia.Controls.SkipEditor();
            this.tabSettings.SuspendLayout();
            this._tabSettings_Tab1.SuspendLayout();
            this._tabSettings_Tab2.SuspendLayout();
            this.fraFormat.SuspendLayout();
            this.fraEntrySettings.SuspendLayout();
            this._tabSettings_Tab3.SuspendLayout();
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
            this.cmdAdvanced.UseVisualStyleBackColor = true;
            this.cmdAdvanced.Click += new System.EventHandler(this.cmdAdvanced_Click);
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
            // tabSettings
            // 
            this.tabSettings.Controls.Add(this._tabSettings_Tab1);
            this.tabSettings.Controls.Add(this._tabSettings_Tab2);
            this.tabSettings.Controls.Add(this._tabSettings_Tab3);
            this.tabSettings.Location = new System.Drawing.Point(8, 8);
            this.tabSettings.Name = "tabSettings";
            this.tabSettings.SelectedIndex = 0;
            this.tabSettings.Size = new System.Drawing.Size(777, 529);
            this.tabSettings.TabIndex = 0;
            this.tabSettings.SelectedIndexChanged += new System.EventHandler(this.tabSettings_SelectedIndexChanged);
            // 
            // _tabSettings_Tab1
            // 
            this._tabSettings_Tab1.Controls.Add(this.ctlFooter);
            this._tabSettings_Tab1.Controls.Add(this.ctlQuestion);
            this._tabSettings_Tab1.Controls.Add(this.ctlHeader2);
            this._tabSettings_Tab1.Controls.Add(this.ctlHeader1);
            this._tabSettings_Tab1.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab1.Name = "_tabSettings_Tab1";
            this._tabSettings_Tab1.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab1.TabIndex = 0;
            this._tabSettings_Tab1.Text = "Question Text";
            // 
            // ctlFooter
            // 
            this.ctlFooter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlFooter.Label = "Footer";
            this.ctlFooter.Location = new System.Drawing.Point(3, 377);
            this.ctlFooter.Name = "ctlFooter";
            this.ctlFooter.PreviewableForm = null;
            this.ctlFooter.SaveValFunc = null;
            this.ctlFooter.Size = new System.Drawing.Size(760, 105);
            this.ctlFooter.TabIndex = 3;
            // 
            // ctlQuestion
            // 
            this.ctlQuestion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlQuestion.Label = "Question";
            this.ctlQuestion.Location = new System.Drawing.Point(3, 257);
            this.ctlQuestion.Name = "ctlQuestion";
            this.ctlQuestion.PreviewableForm = null;
            this.ctlQuestion.SaveValFunc = null;
            this.ctlQuestion.Size = new System.Drawing.Size(760, 105);
            this.ctlQuestion.TabIndex = 2;
            // 
            // ctlHeader2
            // 
            this.ctlHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlHeader2.Label = "Header 2";
            this.ctlHeader2.Location = new System.Drawing.Point(3, 137);
            this.ctlHeader2.Name = "ctlHeader2";
            this.ctlHeader2.PreviewableForm = null;
            this.ctlHeader2.SaveValFunc = null;
            this.ctlHeader2.Size = new System.Drawing.Size(760, 105);
            this.ctlHeader2.TabIndex = 1;
            // 
            // ctlHeader1
            // 
            this.ctlHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlHeader1.Label = "Header 1";
            this.ctlHeader1.Location = new System.Drawing.Point(3, 17);
            this.ctlHeader1.Name = "ctlHeader1";
            this.ctlHeader1.PreviewableForm = null;
            this.ctlHeader1.SaveValFunc = null;
            this.ctlHeader1.Size = new System.Drawing.Size(760, 105);
            this.ctlHeader1.TabIndex = 0;
            // 
            // _tabSettings_Tab2
            // 
            this._tabSettings_Tab2.Controls.Add(this.fraFormat);
            this._tabSettings_Tab2.Controls.Add(this.fraEntrySettings);
            this._tabSettings_Tab2.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab2.Name = "_tabSettings_Tab2";
            this._tabSettings_Tab2.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab2.TabIndex = 1;
            this._tabSettings_Tab2.Text = "Settings";
            // 
            // fraFormat
            // 
            this.fraFormat.Controls.Add(this.ctlWidth);
            this.fraFormat.Controls.Add(this.ctlHeight);
            this.fraFormat.Controls.Add(this.lblHeight);
            this.fraFormat.Controls.Add(this.lblWidth);
            this.fraFormat.Controls.Add(this.ctlQuestWidth);
            this.fraFormat.Controls.Add(this.lblQuestWidth);
            this.fraFormat.Location = new System.Drawing.Point(4, 153);
            this.fraFormat.Name = "fraFormat";
            this.fraFormat.Size = new System.Drawing.Size(289, 124);
            this.fraFormat.TabIndex = 0;
            this.fraFormat.TabStop = false;
            this.fraFormat.Text = "Format";
            // 
            // ctlWidth
            // 
            this.ctlWidth.Location = new System.Drawing.Point(200, 49);
            this.ctlWidth.MaxLength = 4;
            this.ctlWidth.Name = "ctlWidth";
            this.ctlWidth.Size = new System.Drawing.Size(41, 20);
            this.ctlWidth.TabIndex = 11;
            this.ctlWidth.Text = "0";
            // 
            // ctlHeight
            // 
            this.ctlHeight.Location = new System.Drawing.Point(200, 73);
            this.ctlHeight.MaxLength = 4;
            this.ctlHeight.Name = "ctlHeight";
            this.ctlHeight.Size = new System.Drawing.Size(41, 20);
            this.ctlHeight.TabIndex = 13;
            this.ctlHeight.Text = "0";
            // 
            // lblHeight
            // 
            this.lblHeight.BackColor = System.Drawing.SystemColors.Control;
            this.lblHeight.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblHeight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeight.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblHeight.Location = new System.Drawing.Point(77, 74);
            this.lblHeight.Name = "lblHeight";
            this.lblHeight.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblHeight.Size = new System.Drawing.Size(118, 17);
            this.lblHeight.TabIndex = 12;
            this.lblHeight.Text = "Text Box Height (pixels)";
            this.lblHeight.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblWidth
            // 
            this.lblWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblWidth.Location = new System.Drawing.Point(74, 49);
            this.lblWidth.Name = "lblWidth";
            this.lblWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblWidth.Size = new System.Drawing.Size(121, 17);
            this.lblWidth.TabIndex = 10;
            this.lblWidth.Text = "Text Box Width (pixels)";
            this.lblWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ctlQuestWidth
            // 
            this.ctlQuestWidth.Location = new System.Drawing.Point(200, 24);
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
            this.lblQuestWidth.Location = new System.Drawing.Point(70, 26);
            this.lblQuestWidth.Name = "lblQuestWidth";
            this.lblQuestWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblQuestWidth.Size = new System.Drawing.Size(125, 17);
            this.lblQuestWidth.TabIndex = 0;
            this.lblQuestWidth.Text = "Question Width (pixels)";
            this.lblQuestWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // fraEntrySettings
            // 
            this.fraEntrySettings.Controls.Add(this.chkMultiLine);
            this.fraEntrySettings.Controls.Add(this.chkRequired);
            this.fraEntrySettings.Controls.Add(this.ctlMaxChars);
            this.fraEntrySettings.Controls.Add(this.ctlMinChars);
            this.fraEntrySettings.Controls.Add(this.lblMaxChars);
            this.fraEntrySettings.Controls.Add(this.lblMinChars);
            this.fraEntrySettings.Location = new System.Drawing.Point(4, 12);
            this.fraEntrySettings.Name = "fraEntrySettings";
            this.fraEntrySettings.Size = new System.Drawing.Size(289, 132);
            this.fraEntrySettings.TabIndex = 1;
            this.fraEntrySettings.TabStop = false;
            this.fraEntrySettings.Text = "Responses";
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
            // chkMultiLine
            // 
            this.chkMultiLine.BackColor = System.Drawing.SystemColors.Control;
            this.chkMultiLine.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkMultiLine.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkMultiLine.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkMultiLine.Location = new System.Drawing.Point(96, 48);
            this.chkMultiLine.Name = "chkMultiLine";
            this.chkMultiLine.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkMultiLine.Size = new System.Drawing.Size(136, 17);
            this.chkMultiLine.TabIndex = 1;
            this.chkMultiLine.Text = "Multiple Lines";
            this.chkMultiLine.UseVisualStyleBackColor = true;
            this.chkMultiLine.CheckStateChanged += new System.EventHandler(this.chkMultiLine_CheckStateChanged);
            // 
            // chkRequired
            // 
            this.chkRequired.BackColor = System.Drawing.SystemColors.Control;
            this.chkRequired.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkRequired.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkRequired.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkRequired.Location = new System.Drawing.Point(96, 24);
            this.chkRequired.Name = "chkRequired";
            this.chkRequired.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkRequired.Size = new System.Drawing.Size(136, 17);
            this.chkRequired.TabIndex = 0;
            this.chkRequired.Text = "Require Response";
            this.chkRequired.UseVisualStyleBackColor = true;
            this.chkRequired.CheckStateChanged += new System.EventHandler(this.chkRequired_CheckStateChanged);
            // 
            // ctlMaxChars
            // 
            this.ctlMaxChars.Location = new System.Drawing.Point(200, 72);
            this.ctlMaxChars.MaxLength = 4;
            this.ctlMaxChars.Name = "ctlMaxChars";
            this.ctlMaxChars.Size = new System.Drawing.Size(41, 20);
            this.ctlMaxChars.TabIndex = 3;
            this.ctlMaxChars.Text = "0";
            // 
            // ctlMinChars
            // 
            this.ctlMinChars.Location = new System.Drawing.Point(200, 96);
            this.ctlMinChars.MaxLength = 4;
            this.ctlMinChars.Name = "ctlMinChars";
            this.ctlMinChars.Size = new System.Drawing.Size(41, 20);
            this.ctlMinChars.TabIndex = 5;
            this.ctlMinChars.Text = "0";
            // 
            // lblMaxChars
            // 
            this.lblMaxChars.BackColor = System.Drawing.SystemColors.Control;
            this.lblMaxChars.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblMaxChars.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMaxChars.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMaxChars.Location = new System.Drawing.Point(27, 72);
            this.lblMaxChars.Name = "lblMaxChars";
            this.lblMaxChars.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblMaxChars.Size = new System.Drawing.Size(169, 17);
            this.lblMaxChars.TabIndex = 2;
            this.lblMaxChars.Text = "Maximum Number of Characters";
            this.lblMaxChars.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblMinChars
            // 
            this.lblMinChars.BackColor = System.Drawing.SystemColors.Control;
            this.lblMinChars.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblMinChars.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMinChars.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMinChars.Location = new System.Drawing.Point(27, 97);
            this.lblMinChars.Name = "lblMinChars";
            this.lblMinChars.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblMinChars.Size = new System.Drawing.Size(169, 17);
            this.lblMinChars.TabIndex = 4;
            this.lblMinChars.Text = "Minimum Number of Characters";
            this.lblMinChars.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // _tabSettings_Tab3
            // 
            this._tabSettings_Tab3.Controls.Add(this.ctrlSkipLogic);
            this._tabSettings_Tab3.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab3.Name = "_tabSettings_Tab3";
            this._tabSettings_Tab3.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab3.TabIndex = 2;
            this._tabSettings_Tab3.Text = "Skip Logic";
            // 
            // ctrlSkipLogic
            // 
            this.ctrlSkipLogic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlSkipLogic.HelpContextId = null;
            this.ctrlSkipLogic.Location = new System.Drawing.Point(2, 3);
            this.ctrlSkipLogic.Name = "ctrlSkipLogic";
            this.ctrlSkipLogic.Size = new System.Drawing.Size(764, 489);
            this.ctrlSkipLogic.TabIndex = 0;
            this.ctrlSkipLogic.QueryVerify += new BRASATEC.ZaldeVia.Controls.SkipEditor.QueryVerifyHandler(this.ctrlSkipLogic_QueryVerify);
            // 
            // OpenEndForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(791, 575);
            this.ControlBox = false;
            this.Controls.Add(this.cmdAdvanced);
            this.Controls.Add(this.cmdRename);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdPreview);
            this.Controls.Add(this.tabSettings);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "OpenEndForm";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Open-end Question";
            this.Load += new System.EventHandler(this.OPENENDForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OPENENDForm_HelpRequested);
            this.tabSettings.ResumeLayout(false);
            this._tabSettings_Tab1.ResumeLayout(false);
            this._tabSettings_Tab2.ResumeLayout(false);
            this.fraFormat.ResumeLayout(false);
            this.fraFormat.PerformLayout();
            this.fraEntrySettings.ResumeLayout(false);
            this.fraEntrySettings.PerformLayout();
            this._tabSettings_Tab3.ResumeLayout(false);
            this.ResumeLayout(false);

		}
        #endregion // Win Form Designer generated code

        #region IJintFormControl Interface Implementations

        /// <summary>
        /// Explicit interface members forward to the Form's own ShowDialog and Name so that callers
        /// holding the interface get the normal modal behaviour.
        /// </summary>
        DialogResult IJintControlProviderForm.ShowDialog()
        {
            // Opens the form modally with no explicit owner, through the Form's own ShowDialog.
            return ShowDialog();
        }

        DialogResult IJintControlProviderForm.ShowDialog(IWin32Window parent)
        {
            // Passes the owner window on, so the dialog opens modal to that window.
            return ShowDialog(parent);
        }

        string IJintControlProvider.Name
        {
            // Returns the Form's Name, which InitializeComponent sets to "OpenEndForm".
            get { return Name; }
        }

        #endregion // IJintFormControl Interface Implementations
	}
}
