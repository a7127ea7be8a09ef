/*
 * Edits a terminating question in place in a modal dialog. On load, the fields of TermLinkQuest
 * are copied into four formatted text editors on the first tab and into the terminate, link and
 * width controls on the second; Save copies them back. OK and Preview both run Verify first. It
 * requires terminate, link or both to be checked, and it forbids question text when link is
 * checked. A failed check returns without setting DialogResult, so the dialog stays open.
 * HelpContextId follows the selected tab, and GetControls exposes the current tab's controls to
 * scripting under fixed names. TermLinkQuest must be assigned before the form loads.
 */
#region

using System;
using System.Windows.Forms;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.Controls;
using BRASATEC.ZaldeVia.Modules;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;
using ZalmeRex.Core;
using BRASATEC.Windows.Application;
using HelpProvider = BRASATEC.Windows.Application.HelpProvider;

#endregion

namespace BRASATEC.ZaldeVia.Forms {
    public class TerminateForm : Form, IJintControlProviderForm, IPreviewableForm {

        /// <summary>
        /// Indicates which tab is being viewed
        /// </summary>
        private const int m_lQuestionTextTab = 0;
        /// <summary>
        /// Tab indices follow the order in which InitializeComponent adds the pages: 0 is Question
        /// Text and 1 is Settings. Verify and the tab-change handler switch on these values.
        /// </summary>
        private const int m_lSettingsTab = 1;

        private const string m_strQuestionTextTabHelpId = "HID_WEB_COMPTERMLINK";
        /// <summary>
        /// Both tabs use the same help id, so changing tabs leaves the help topic unchanged.
        /// </summary>
        private const string m_strSettingsTabHelpId = "HID_WEB_COMPTERMLINK";
        /// <summary>
        /// Kept only to build the PreviewManager in ShowPreview.
        /// </summary>
        private readonly ILicenseManager _licenseManager;

        private System.ComponentModel.IContainer components;
        private ToolTip ToolTipMain;
        private TabPage _tabSettings_Tab1;
        private TabPage _tabSettings_Tab2;
        private TabControl tabSettings;
        private Button cmdAdvanced;
        private Button cmdCancel;
        private Button cmdOK;
        private Button cmdPreview;
        private Button cmdRename;
        private FormattedTextEditor ctlFooterText;
        private FormattedTextEditor ctlBodyText;
        private FormattedTextEditor ctlHeader2Text;
        private FormattedTextEditor ctlHeader1Text;
        private GroupBox fraQuestWidth;
        private NumericTextBox ctlQuestWidth;
        private Label lblQuestWidth;
        private GroupBox fraLink;
        private CheckBox chkLink;
        private Label lblLinkUrlNote;
        private Label lblLinkUrl;
        private GroupBox fraTerminate;
        private NumericTextBox txtDispositionCode;
        private ComboBox cboTerminationStatus;
        private CheckBox chkTerminate;
        private Label lblDispositionCodeOptional;
        private Label lblDispositionCode;
        private Label lblTerminationStatus;
        private ScriptTextBox txtLinkUrl;

        public TerminateForm(ILicenseManager licenseManager) {
            _licenseManager = licenseManager;
            InitializeComponent();
        }

        #region Object Initialization

        /// <summary>
        /// The question being edited; Load reads it, while Save and the Advanced dialog write
        /// straight into it.
        /// </summary>
        public TerminatingQuestion TermLinkQuest { get; set; }
        public string HelpContextId { get; set; }

        #endregion

        #region Button/Checkbox Events

        private void chkLink_CheckStateChanged(object sender, EventArgs e) {
            lblLinkUrl.Enabled = chkLink.Checked;
            txtLinkUrl.Enabled = chkLink.Checked;
            lblLinkUrlNote.Enabled = chkLink.Checked;
        }

        private void chkTerminate_CheckStateChanged(object sender, EventArgs e) {
            lblTerminationStatus.Enabled = chkTerminate.Checked;
            cboTerminationStatus.Enabled = chkTerminate.Checked;
            lblDispositionCode.Enabled = chkTerminate.Checked;
            txtDispositionCode.Enabled = chkTerminate.Checked;
            lblDispositionCodeOptional.Enabled = chkTerminate.Checked;
        }

        /// <summary>
        /// HtmlHead is written to TermLinkQuest as soon as the Advanced dialog returns OK, not
        /// through Save. The change therefore stays on the question even if this dialog is then
        /// cancelled.
        /// </summary>
        private void cmdAdvanced_Click(object sender, EventArgs e) {
            var dlgHTMLHead = new AdvancedCiWSettingsForm();
            dlgHTMLHead.ErrorMsgSettingsTabVisible = false;
            dlgHTMLHead.HtmlHead = TermLinkQuest.HtmlHead;
            dlgHTMLHead.CustomJavaScriptVerificationTabVisible = false;
            if (JintMethods.ShowDialog(dlgHTMLHead, null) == DialogResult.OK) {
                TermLinkQuest.HtmlHead = dlgHTMLHead.HtmlHead;
            }
        }

        /// <summary>
        /// cmdCancel also has DialogResult.Cancel set in the designer, so the dialog closes with
        /// Cancel either way.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.Cancel;
        }

        private void cmdOK_Click(object sender, EventArgs e) {
            //Just hide the form
            if (!Verify()) {
                //DialogResult property must not be changed for this to work
                return;
            }

            Save();
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Preview writes the edits into TermLinkQuest before showing them, so they stay on the
        /// question even if the dialog is later cancelled. Any exception is shown as a warning and
        /// the dialog stays open.
        /// </summary>
        private void cmdPreview_Click(object sender, EventArgs e) {
            try {
                if (!Verify()) {
                    //DialogResult property must not be changed for this to work
                    return;
                }

                Save();
                ShowPreview();
            } catch (Exception localException) {
                MessageBox.Show("The following preview error occurred:\n\n" + localException.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void cmdRename_Click(object sender, EventArgs e) {
            StudyHelpers.RenameQuestion(this, TermLinkQuest);
            // The caption is rebuilt from the question's name, which may have been changed by
            // RenameQuestion.
            Text = "Terminate - " + TermLinkQuest.Name;
        }

        #endregion

        #region Form Events

        private void frmTERMINATINGForm_Load(object sender, EventArgs e) {
            //Set the caption
            Text = "Terminate - " + TermLinkQuest.Name;

            //Setting GLOBAL var for HelpContextId - tab 1
            HelpContextId = m_strQuestionTextTabHelpId;

            // Each editor receives the current formatted text and a callback that writes edited
            // plain text back into the matching field of TermLinkQuest.
            ctlHeader1Text.Initialize(TermLinkQuest.Header1Text, this, newValue => TermLinkQuest.Header1Text.Text = newValue);
            ctlHeader2Text.Initialize(TermLinkQuest.Header2Text, this, newValue => TermLinkQuest.Header2Text.Text = newValue);
            ctlBodyText.Initialize(TermLinkQuest.QuestionText, this, newValue => TermLinkQuest.QuestionText.Text = newValue);
            ctlFooterText.Initialize(TermLinkQuest.FooterText, this, newValue => TermLinkQuest.FooterText.Text = newValue);

            chkTerminate.Checked = TermLinkQuest.Terminate;
            // The handler is called explicitly because assigning Checked a value it already holds
            // raises no CheckStateChanged. With a saved false, the dependent controls would
            // otherwise keep their default enabled state.
            chkTerminate_CheckStateChanged(chkTerminate, new EventArgs());
            // Combo index 0 is TERM_COMPLETE; every other status, not just TERM_INCOMPLETE, shows
            // as index 1.
            if (TermLinkQuest.TerminationStatus == ETerminationStatus.Enum.TERM_COMPLETE) {
                //QUALIFIED = 5
                cboTerminationStatus.SelectedIndex = 0;
            } else {
                //DISQUALIFIED = 4
                cboTerminationStatus.SelectedIndex = 1;
            }
            //Disposition Code
            if (TermLinkQuest.DispositionCode >= 0) {
                // A negative code means none: -1 shows an empty box, while 7 shows "7".
                txtDispositionCode.TextAsLong = TermLinkQuest.DispositionCode;
            } else {
                txtDispositionCode.Text = "";
            }

            chkLink.Checked = TermLinkQuest.Link;
            chkLink_CheckStateChanged(chkLink, new EventArgs());
            txtLinkUrl.Text = TermLinkQuest.LinkUrl;

            // QuestWidth is stored as text and copied unchanged; the box accepts at most four
            // characters.
            ctlQuestWidth.Text = TermLinkQuest.QuestWidth;
        }

        #endregion

        #region HelpRequest Functions/Events

        /// <summary>
        /// Indices other than 0 and 1 leave HelpContextId as it was.
        /// </summary>
        private void tabSettings_SelectedIndexChanged(object sender, EventArgs e) {
            switch (tabSettings.SelectedIndex) {
                case m_lQuestionTextTab:
                    HelpContextId = m_strQuestionTextTabHelpId;
                    break;
                case m_lSettingsTab:
                    HelpContextId = m_strSettingsTabHelpId;
                    break;
            }
        }

        /// <summary>
        /// HelpRequested - show help for this form
        /// </summary>
        private void TERMINATINGForm_HelpRequested(object sender, HelpEventArgs hlpevent) {
            HelpProvider.ShowHelpTopic(HelpContextId);
            // Marking the event handled stops it from being passed on to the parent after the
            // topic is shown.
            hlpevent.Handled = true;
            return;
        }

        #endregion

        #region Misc

        /// <summary>
        /// Save mirrors Load. A question that loaded with any status other than TERM_COMPLETE is
        /// saved as TERM_INCOMPLETE.
        /// </summary>
        public void Save() {
            TermLinkQuest.Header1Text = ctlHeader1Text.FormattedText;
            TermLinkQuest.Header2Text = ctlHeader2Text.FormattedText;
            TermLinkQuest.QuestionText = ctlBodyText.FormattedText;
            TermLinkQuest.FooterText = ctlFooterText.FormattedText;
            TermLinkQuest.Terminate = chkTerminate.Checked;
            if (cboTerminationStatus.SelectedIndex == 0) {
                //QUALIFIED = 5
                TermLinkQuest.TerminationStatus = ETerminationStatus.Enum.TERM_COMPLETE;
            } else {
                //DISQUALIFIED = 4
                TermLinkQuest.TerminationStatus = ETerminationStatus.Enum.TERM_INCOMPLETE;
            }
            //Disposition Code
            if (txtDispositionCode.Text != "") {
                // An empty box stores -1, the sentinel that Load turns back into an empty box.
                // Otherwise the value has at most three digits because of the box's MaxLength.
                TermLinkQuest.DispositionCode = txtDispositionCode.TextAsLong;
            } else {
                TermLinkQuest.DispositionCode = -1;
            }
            TermLinkQuest.Link = chkLink.Checked;
            TermLinkQuest.LinkUrl = txtLinkUrl.Text;

            TermLinkQuest.QuestWidth = ctlQuestWidth.Text;
        }

        public void ShowPreview() {
            // The preview runs on a clone of the global study with a clone of this question added,
            // so the real study's question list is not changed.
            Study copiedStudy = GlobalVariablesSingleton.Study.GetPreviewClone();
            copiedStudy.QuestionManager.Add(TermLinkQuest.Clone());
            var previewManager = new PreviewManager(_licenseManager);
            previewManager.PreviewStudy(copiedStudy, EPreviewType.Enum.QUESTION, 0);
        }


        public bool Verify() {
            // Fails only when neither box is checked; checking both passes this test.
            if (!(chkTerminate.Checked || chkLink.Checked)) {
                // The Settings tab is selected first so that the checkboxes named in the message
                // are visible.
                tabSettings.SelectedIndex = m_lSettingsTab;
                string str_ProfilerMessage = "Please indicate whether this question should '" + chkTerminate.Text + "', '" + chkLink.Text + "', or both.";
                MessageBox.Show(str_ProfilerMessage, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (chkLink.Checked) {
                // Reads the editors' current text rather than TermLinkQuest, so unsaved edits
                // count. Text is trimmed first: a body of "   " passes, while "Thanks" fails.
                if (ctlHeader1Text.FormattedText.Text.Trim().Length > 0 || ctlHeader2Text.FormattedText.Text.Trim().Length > 0 || ctlBodyText.FormattedText.Text.Trim().Length > 0 || ctlFooterText.FormattedText.Text.Trim().Length > 0) {
                    tabSettings.SelectedIndex = m_lSettingsTab;
                    string str_ProfilerMessage = "If this question has been configured to '" + chkLink.Text + "' then it cannot contain any text " +
                                                 "in the 'Header 1', 'Header 2', 'Body', or 'Footer' fields on the 'Question Text Tab'." + "\n\n" +
                                                 "Please delete any question text or uncheck '" + chkLink.Text + "'.";
                    MessageBox.Show(str_ProfilerMessage, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    chkLink.Focus();
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region IJintControlProviderForm members

        /// <summary>
        /// GetControls is an iterator, so the switch on SelectedIndex is evaluated when a caller
        /// enumerates, not when GetControls is called. The form, tab control and five buttons are
        /// always yielded, plus only the controls of the tab selected at that moment.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IJintControl> GetControls() {
            yield return new JintWinFormsForm(this, "FormTerminateQuestionSettings");

            // all tabs
            yield return new JintWinFormsTabControl(tabSettings, "TabsTerminateQuestionSettings");
            yield return new JintWinFormsButton(cmdRename, "ButtonRename");
            yield return new JintWinFormsButton(cmdAdvanced, "ButtonAdvanced");
            yield return new JintWinFormsButton(cmdPreview, "ButtonPreview");
            yield return new JintWinFormsButton(cmdOK, "ButtonOK");
            yield return new JintWinFormsButton(cmdCancel, "ButtonCancel");

            switch (tabSettings.SelectedIndex) {
                case 0: /*Question Text Tab */
                    yield return new JintWinFormsButton(ctlHeader1Text.cmdEditText, "ButtonEditHeader1");
                    yield return new JintWinFormsButton(ctlHeader1Text.ctlFormat.btFormat, "ButtonFormatHeader1");
                    yield return new JintWinFormsButton(ctlHeader2Text.cmdEditText, "ButtonEditHeader2");
                    yield return new JintWinFormsButton(ctlHeader2Text.ctlFormat.btFormat, "ButtonFormatHeader2");
                    yield return new JintWinFormsButton(ctlBodyText.cmdEditText, "ButtonEditBody");
                    yield return new JintWinFormsButton(ctlBodyText.ctlFormat.btFormat, "ButtonFormatBody");
                    yield return new JintWinFormsButton(ctlFooterText.cmdEditText, "ButtonEditFooter");
                    yield return new JintWinFormsButton(ctlFooterText.ctlFormat.btFormat, "ButtonFormatFooter");
                    break;
                case 1: /*Settings Tab */
                    yield return new JintWinFormsCheckBox(chkTerminate, "CheckboxTerminate");
                    yield return new JintWinFormsComboBox(cboTerminationStatus, "ComboboxTerminateStatus");
                    yield return new JintWinFormsTextBox(txtDispositionCode, "TextboxDispositionCode");
                    yield return new JintWinFormsCheckBox(chkLink, "CheckboxLink");
                    // For the URL field, the scripting name refers to its edit button, not to the
                    // text box itself.
                    yield return new JintWinFormsButton(txtLinkUrl.cmdEdit, "ButtonEditWebAddress");
                    yield return new JintWinFormsTextBox(ctlQuestWidth, "TextboxQuestionWidth");
                    break;
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// components holds the tooltip; the remaining controls are disposed through the form's
        /// Controls collection by base.Dispose.
        /// </summary>
        protected override void Dispose(bool Disposing) {
            if (Disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(Disposing);
        }

        /// <summary>
        /// The order of the combo items set here defines the index-to-status mapping used by Load
        /// and Save. The "0" defaults for the disposition code and width boxes are replaced by
        /// Load.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TerminateForm));
            this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.cmdAdvanced = new System.Windows.Forms.Button();
            this.tabSettings = new System.Windows.Forms.TabControl();
            this._tabSettings_Tab1 = new System.Windows.Forms.TabPage();
            this._tabSettings_Tab2 = new System.Windows.Forms.TabPage();
            this.fraQuestWidth = new System.Windows.Forms.GroupBox();
            this.lblQuestWidth = new System.Windows.Forms.Label();
            this.fraLink = new System.Windows.Forms.GroupBox();
            this.chkLink = new System.Windows.Forms.CheckBox();
            this.lblLinkUrlNote = new System.Windows.Forms.Label();
            this.lblLinkUrl = new System.Windows.Forms.Label();
            this.fraTerminate = new System.Windows.Forms.GroupBox();
            this.cboTerminationStatus = new System.Windows.Forms.ComboBox();
            this.chkTerminate = new System.Windows.Forms.CheckBox();
            this.lblDispositionCodeOptional = new System.Windows.Forms.Label();
            this.lblDispositionCode = new System.Windows.Forms.Label();
            this.lblTerminationStatus = new System.Windows.Forms.Label();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdPreview = new System.Windows.Forms.Button();
            this.cmdRename = new System.Windows.Forms.Button();
            this.ctlFooterText = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.ctlBodyText = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.ctlHeader2Text = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.ctlHeader1Text = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.ctlQuestWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.txtDispositionCode = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.txtLinkUrl = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.tabSettings.SuspendLayout();
            this._tabSettings_Tab1.SuspendLayout();
            this._tabSettings_Tab2.SuspendLayout();
            this.fraQuestWidth.SuspendLayout();
            this.fraLink.SuspendLayout();
            this.fraTerminate.SuspendLayout();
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
            // tabSettings
            // 
            this.tabSettings.Controls.Add(this._tabSettings_Tab1);
            this.tabSettings.Controls.Add(this._tabSettings_Tab2);
            this.tabSettings.Location = new System.Drawing.Point(8, 8);
            this.tabSettings.Name = "tabSettings";
            this.tabSettings.SelectedIndex = 0;
            this.tabSettings.Size = new System.Drawing.Size(777, 529);
            this.tabSettings.TabIndex = 0;
            this.tabSettings.SelectedIndexChanged += new System.EventHandler(this.tabSettings_SelectedIndexChanged);
            // 
            // _tabSettings_Tab1
            // 
            this._tabSettings_Tab1.Controls.Add(this.ctlFooterText);
            this._tabSettings_Tab1.Controls.Add(this.ctlBodyText);
            this._tabSettings_Tab1.Controls.Add(this.ctlHeader2Text);
            this._tabSettings_Tab1.Controls.Add(this.ctlHeader1Text);
            this._tabSettings_Tab1.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab1.Name = "_tabSettings_Tab1";
            this._tabSettings_Tab1.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab1.TabIndex = 0;
            this._tabSettings_Tab1.Text = "Question Text";
            // 
            // _tabSettings_Tab2
            // 
            this._tabSettings_Tab2.Controls.Add(this.fraQuestWidth);
            this._tabSettings_Tab2.Controls.Add(this.fraLink);
            this._tabSettings_Tab2.Controls.Add(this.fraTerminate);
            this._tabSettings_Tab2.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab2.Name = "_tabSettings_Tab2";
            this._tabSettings_Tab2.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab2.TabIndex = 1;
            this._tabSettings_Tab2.Text = "Settings";
            // 
            // fraQuestWidth
            // 
            this.fraQuestWidth.Controls.Add(this.ctlQuestWidth);
            this.fraQuestWidth.Controls.Add(this.lblQuestWidth);
            this.fraQuestWidth.Location = new System.Drawing.Point(3, 286);
            this.fraQuestWidth.Name = "fraQuestWidth";
            this.fraQuestWidth.Size = new System.Drawing.Size(321, 65);
            this.fraQuestWidth.TabIndex = 2;
            this.fraQuestWidth.TabStop = false;
            this.fraQuestWidth.Text = "Question Width";
            // 
            // lblQuestWidth
            // 
            this.lblQuestWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblQuestWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblQuestWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblQuestWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblQuestWidth.Location = new System.Drawing.Point(24, 28);
            this.lblQuestWidth.Name = "lblQuestWidth";
            this.lblQuestWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblQuestWidth.Size = new System.Drawing.Size(121, 17);
            this.lblQuestWidth.TabIndex = 0;
            this.lblQuestWidth.Text = "Question Width (pixels)";
            this.lblQuestWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // fraLink
            // 
            this.fraLink.Controls.Add(this.txtLinkUrl);
            this.fraLink.Controls.Add(this.chkLink);
            this.fraLink.Controls.Add(this.lblLinkUrlNote);
            this.fraLink.Controls.Add(this.lblLinkUrl);
            this.fraLink.Location = new System.Drawing.Point(3, 140);
            this.fraLink.Name = "fraLink";
            this.fraLink.Size = new System.Drawing.Size(761, 139);
            this.fraLink.TabIndex = 1;
            this.fraLink.TabStop = false;
            this.fraLink.Text = "Link Settings";
            // 
            // chkLink
            // 
            this.chkLink.BackColor = System.Drawing.SystemColors.Control;
            this.chkLink.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkLink.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkLink.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkLink.Location = new System.Drawing.Point(24, 24);
            this.chkLink.Name = "chkLink";
            this.chkLink.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkLink.Size = new System.Drawing.Size(484, 17);
            this.chkLink.TabIndex = 0;
            this.chkLink.Text = "Link to a Questionnaire or Website";
            this.chkLink.UseVisualStyleBackColor = true;
            this.chkLink.CheckStateChanged += new System.EventHandler(this.chkLink_CheckStateChanged);
            // 
            // lblLinkUrlNote
            // 
            this.lblLinkUrlNote.BackColor = System.Drawing.SystemColors.Control;
            this.lblLinkUrlNote.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblLinkUrlNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLinkUrlNote.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLinkUrlNote.Location = new System.Drawing.Point(48, 99);
            this.lblLinkUrlNote.Name = "lblLinkUrlNote";
            this.lblLinkUrlNote.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblLinkUrlNote.Size = new System.Drawing.Size(705, 33);
            this.lblLinkUrlNote.TabIndex = 3;
            this.lblLinkUrlNote.Text = resources.GetString("lblLinkUrlNote.Text");
            // 
            // lblLinkUrl
            // 
            this.lblLinkUrl.BackColor = System.Drawing.SystemColors.Control;
            this.lblLinkUrl.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblLinkUrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLinkUrl.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLinkUrl.Location = new System.Drawing.Point(48, 48);
            this.lblLinkUrl.Name = "lblLinkUrl";
            this.lblLinkUrl.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblLinkUrl.Size = new System.Drawing.Size(174, 17);
            this.lblLinkUrl.TabIndex = 1;
            this.lblLinkUrl.Text = "Web Address (URL)";
            // 
            // fraTerminate
            // 
            this.fraTerminate.Controls.Add(this.txtDispositionCode);
            this.fraTerminate.Controls.Add(this.cboTerminationStatus);
            this.fraTerminate.Controls.Add(this.chkTerminate);
            this.fraTerminate.Controls.Add(this.lblDispositionCodeOptional);
            this.fraTerminate.Controls.Add(this.lblDispositionCode);
            this.fraTerminate.Controls.Add(this.lblTerminationStatus);
            this.fraTerminate.Location = new System.Drawing.Point(3, 12);
            this.fraTerminate.Name = "fraTerminate";
            this.fraTerminate.Size = new System.Drawing.Size(305, 121);
            this.fraTerminate.TabIndex = 0;
            this.fraTerminate.TabStop = false;
            this.fraTerminate.Text = "Terminate Settings";
            // 
            // cboTerminationStatus
            // 
            this.cboTerminationStatus.BackColor = System.Drawing.SystemColors.Window;
            this.cboTerminationStatus.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboTerminationStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTerminationStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboTerminationStatus.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboTerminationStatus.Items.AddRange(new object[] {
            "Qualified / Complete (5)",
            "Disqualified (4)"});
            this.cboTerminationStatus.Location = new System.Drawing.Point(144, 48);
            this.cboTerminationStatus.Name = "cboTerminationStatus";
            this.cboTerminationStatus.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboTerminationStatus.Size = new System.Drawing.Size(137, 21);
            this.cboTerminationStatus.TabIndex = 2;
            // 
            // chkTerminate
            // 
            this.chkTerminate.BackColor = System.Drawing.SystemColors.Control;
            this.chkTerminate.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkTerminate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkTerminate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkTerminate.Location = new System.Drawing.Point(24, 24);
            this.chkTerminate.Name = "chkTerminate";
            this.chkTerminate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkTerminate.Size = new System.Drawing.Size(139, 17);
            this.chkTerminate.TabIndex = 0;
            this.chkTerminate.Text = "Terminate Respondent";
            this.chkTerminate.UseVisualStyleBackColor = true;
            this.chkTerminate.CheckStateChanged += new System.EventHandler(this.chkTerminate_CheckStateChanged);
            // 
            // lblDispositionCodeOptional
            // 
            this.lblDispositionCodeOptional.BackColor = System.Drawing.SystemColors.Control;
            this.lblDispositionCodeOptional.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblDispositionCodeOptional.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDispositionCodeOptional.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDispositionCodeOptional.Location = new System.Drawing.Point(181, 79);
            this.lblDispositionCodeOptional.Name = "lblDispositionCodeOptional";
            this.lblDispositionCodeOptional.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblDispositionCodeOptional.Size = new System.Drawing.Size(73, 17);
            this.lblDispositionCodeOptional.TabIndex = 5;
            this.lblDispositionCodeOptional.Text = "(optional)";
            // 
            // lblDispositionCode
            // 
            this.lblDispositionCode.BackColor = System.Drawing.SystemColors.Control;
            this.lblDispositionCode.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblDispositionCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDispositionCode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDispositionCode.Location = new System.Drawing.Point(11, 79);
            this.lblDispositionCode.Name = "lblDispositionCode";
            this.lblDispositionCode.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblDispositionCode.Size = new System.Drawing.Size(129, 17);
            this.lblDispositionCode.TabIndex = 3;
            this.lblDispositionCode.Text = "Disposition Code";
            this.lblDispositionCode.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblTerminationStatus
            // 
            this.lblTerminationStatus.BackColor = System.Drawing.SystemColors.Control;
            this.lblTerminationStatus.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTerminationStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTerminationStatus.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTerminationStatus.Location = new System.Drawing.Point(11, 51);
            this.lblTerminationStatus.Name = "lblTerminationStatus";
            this.lblTerminationStatus.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTerminationStatus.Size = new System.Drawing.Size(129, 17);
            this.lblTerminationStatus.TabIndex = 1;
            this.lblTerminationStatus.Text = "Termination Status";
            this.lblTerminationStatus.TextAlign = System.Drawing.ContentAlignment.TopRight;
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
            // ctlFooterText
            // 
            this.ctlFooterText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlFooterText.Label = "Footer";
            this.ctlFooterText.Location = new System.Drawing.Point(3, 370);
            this.ctlFooterText.Name = "ctlFooterText";
            this.ctlFooterText.Size = new System.Drawing.Size(747, 105);
            this.ctlFooterText.TabIndex = 3;
            // 
            // ctlBodyText
            // 
            this.ctlBodyText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlBodyText.Label = "Body";
            this.ctlBodyText.Location = new System.Drawing.Point(3, 250);
            this.ctlBodyText.Name = "ctlBodyText";
            this.ctlBodyText.Size = new System.Drawing.Size(747, 105);
            this.ctlBodyText.TabIndex = 2;
            // 
            // ctlHeader2Text
            // 
            this.ctlHeader2Text.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlHeader2Text.Label = "Header 2";
            this.ctlHeader2Text.Location = new System.Drawing.Point(3, 130);
            this.ctlHeader2Text.Name = "ctlHeader2Text";
            this.ctlHeader2Text.Size = new System.Drawing.Size(747, 105);
            this.ctlHeader2Text.TabIndex = 1;
            // 
            // ctlHeader1Text
            // 
            this.ctlHeader1Text.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlHeader1Text.Label = "Header 1";
            this.ctlHeader1Text.Location = new System.Drawing.Point(3, 10);
            this.ctlHeader1Text.Name = "ctlHeader1Text";
            this.ctlHeader1Text.Size = new System.Drawing.Size(747, 105);
            this.ctlHeader1Text.TabIndex = 0;
            // 
            // ctlQuestWidth
            // 
            this.ctlQuestWidth.Location = new System.Drawing.Point(149, 26);
            this.ctlQuestWidth.MaxLength = 4;
            this.ctlQuestWidth.Name = "ctlQuestWidth";
            this.ctlQuestWidth.Size = new System.Drawing.Size(41, 20);
            this.ctlQuestWidth.TabIndex = 1;
            this.ctlQuestWidth.Text = "0";
            // 
            // txtDispositionCode
            // 
            this.txtDispositionCode.Location = new System.Drawing.Point(144, 76);
            this.txtDispositionCode.MaxLength = 3;
            this.txtDispositionCode.Name = "txtDispositionCode";
            this.txtDispositionCode.Size = new System.Drawing.Size(33, 20);
            this.txtDispositionCode.TabIndex = 4;
            this.txtDispositionCode.Text = "0";
            // 
            // txtLinkUrl
            // 
            this.txtLinkUrl.AllowDecimal = false;
            this.txtLinkUrl.AllowEmpty = false;
            this.txtLinkUrl.AllowNegative = false;
            this.txtLinkUrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLinkUrl.HtmlToolbar = false;
            this.txtLinkUrl.Location = new System.Drawing.Point(48, 64);
            this.txtLinkUrl.Name = "txtLinkUrl";
            this.txtLinkUrl.Numeric = false;
            this.txtLinkUrl.Size = new System.Drawing.Size(705, 27);
            this.txtLinkUrl.TabIndex = 4;
            // 
            // TerminateForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(793, 575);
            this.ControlBox = false;
            this.Controls.Add(this.cmdAdvanced);
            this.Controls.Add(this.tabSettings);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdPreview);
            this.Controls.Add(this.cmdRename);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "TerminateForm";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Terminate";
            this.Load += new System.EventHandler(this.frmTERMINATINGForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.TERMINATINGForm_HelpRequested);
            this.tabSettings.ResumeLayout(false);
            this._tabSettings_Tab1.ResumeLayout(false);
            this._tabSettings_Tab2.ResumeLayout(false);
            this.fraQuestWidth.ResumeLayout(false);
            this.fraQuestWidth.PerformLayout();
            this.fraLink.ResumeLayout(false);
            this.fraTerminate.ResumeLayout(false);
            this.fraTerminate.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
