/*
 * Works as a modal options dialog: the caller sets the visibility flags and values through the
 * public properties, then shows the form. The Load handler copies those values into the controls
 * and removes every tab whose flag is false. OK runs Verify, then Save copies control values back
 * into the properties so the caller can read them after the dialog returns OK. The name of the
 * selected tab is stored in FormSettings under "Advanced_Settings.Tab" on close and restored on
 * the next Load. GetControls exposes the form's buttons, the tab control and the controls of the
 * current tab to the Jint automation layer.
 */
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;

namespace BRASATEC.ZaldeVia.Forms
{
    public partial class AdvancedCiWSettingsForm : BRASATECMemoryForm, AldeTix.Wcf.Interfaces.IJintControlProviderForm
    {
        /// <summary>
        /// InitializeComponent must run first, because InitializelblErrorRangeInstructions copies
        /// the label fields into the array and they are null until the designer code creates them.
        /// </summary>
        public AdvancedCiWSettingsForm()
            : base()
        {
            InitializeComponent();
            InitializelblErrorRangeInstructions();
        }

        #region Code: Constants

        #region TabKeys

        /// <summary>
        /// Each key equals the Name that the designer gives a TabPage. GetTabIndexFromKey,
        /// UpdateHelpId, Verify and GetControls all compare against these strings, so renaming a
        /// page in the designer breaks every lookup.
        /// </summary>
        private const string m_strErrorMsgSettingsTab = ("Tab1");
        private const string m_strConstantSumSettingsTab = ("Tab2");
        private const string m_strNumericSettingsTab = ("Tab3");
        private const string m_strHtmlHeadTagTab = ("Tab4");
        private const string m_strCustomJavaScriptVerificationTab = ("Tab5");

        #endregion

        #region HelpContexts

        /// <summary>
        /// Help topic ids that UpdateHelpId assigns according to the selected tab; each constant
        /// pairs with the tab key of the same prefix.
        /// </summary>
        private const string m_strErrorMsgSettingsTabHelpId = "HID_WEB_ADVANCED_ERROR_TEXT";
        private const string m_strConstantSumSettingsTabHelpId = "HID_WEB_COMPSUM_ADVANCED";
        private const string m_strNumericSettingsTabHelpId = "";
        private const string m_strHtmlHeadTagTabHelpId = "HID_WEB_ADVANCED_HEADTAG";
        private const string m_strCustomJavaScriptVerificationTabHelpId = "HID_WEB_ADVANCED_JAVASCRIPT";

        #endregion

        #endregion

        #region Members

        /// <summary>
        /// Read only in Verify, and only applied to the two error range boxes; the input box width
        /// boxes are not affected.
        /// </summary>
        public bool AllowDecimals { private get; set; }
        public bool CallJavaScript { get; set; }
        /// <summary>
        /// These two flags default to false while the other three tab flags default to true, so the
        /// Constant Sum and Numeric tabs are removed unless the caller turns them on. All flags
        /// must be set before the form loads, because Load removes tabs only once.
        /// </summary>
        public bool ConstantSumSettingsTabVisible { private get; set; }
        public bool NumericSettingsTabVisible { private get; set; }
        /// <summary>
        /// UpdateHelpId overwrites this on load and on every tab change, so a value the caller sets
        /// is replaced before it is used.
        /// </summary>
        public string HelpContextId { get; set; }
        public string NumInputBoxWidth { get; set; } = String.Empty;
        /// <summary>
        /// Maps to the combo box by index: AFTER is item 0 ("after"); any other value selects item
        /// 1 ("before").
        /// </summary>
        public EJavaScriptCallOrder.Enum JavaScriptCallOrder { get; set; } = EJavaScriptCallOrder.Enum.AFTER;
        public string JavaScript { get; set; } = String.Empty;
        public Boolean HtmlHeadTagTabVisible { private get; set; } = true;
        public string HtmlHead { get; set; } = String.Empty;
        /// <summary>
        /// Kept as text, not a number, because it is copied straight to and from the ScriptTextBox
        /// Text.
        /// </summary>
        public string ErrorUnder { get; set; } = "0";
        public bool ErrorMsgSettingsTabVisible { private get; set; } = true;
        public string ErrorString { get; set; } = string.Empty;
        public string ErrorOver { get; set; } = "0";
        public bool CustomJavaScriptVerificationTabVisible { private get; set; } = true;
        public string ConstSumInputBoxWidth { get; set; } = String.Empty;

        #endregion

        #region Events

        /// <summary>
        /// Enables or disables the call order box, the sample code labels, the editor, its edit
        /// button and the note as one group, following the check state.
        /// </summary>
        private void chkCallJavaScript_CheckedChanged(object eventSender, System.EventArgs eventArgs)
        {
            if (chkCallJavaScript.CheckState == System.Windows.Forms.CheckState.Checked)
            {
                cboJScriptShellCallOrder.Enabled = true;
                lblJScriptLine1.Enabled = true;
                lblJScriptLine2.Enabled = true;
                lblJScriptLine3.Enabled = true;
                txtJavaScript.Enabled = true;
                cmdEditJavaScript.Enabled = true;
                lblJavaScriptNote.Enabled = true;
            }
            else
            {
                cboJScriptShellCallOrder.Enabled = false;
                lblJScriptLine1.Enabled = false;
                lblJScriptLine2.Enabled = false;
                lblJScriptLine3.Enabled = false;
                txtJavaScript.Enabled = false;
                cmdEditJavaScript.Enabled = false;
                lblJavaScriptNote.Enabled = false;
            }
        }

        /// <summary>
        /// cmdCancel also has DialogResult.Cancel in the designer, so a modal caller sees Cancel.
        /// </summary>
        private void cmdCancel_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            this.Close();
        }

        /// <summary>
        /// Edits the text in a separate SyntaxEditorForm owned by this form; the result is copied
        /// back only on OK, so cancelling leaves the inline editor unchanged.
        /// </summary>
        private void cmdEditHtmlHead_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            using (SyntaxEditorForm frmEdit = new SyntaxEditorForm() {  EditText = txtHtmlHead.Text,
                Language = GlobalVariablesSingleton.HtmlLanguage })
            {
                if (JintMethods.ShowDialog(frmEdit, this) == DialogResult.OK)
                {
                    txtHtmlHead.Text = frmEdit.EditText;
                }
            }
        }

        /// <summary>
        /// Same flow as the HTML head editor, but with the JScript language and the HTML toolbar
        /// turned off.
        /// </summary>
        private void cmdEditJavaScript_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            using (SyntaxEditorForm frmEdit = new SyntaxEditorForm() { EditText = txtJavaScript.Text, HtmlToolBar = false,
                Language = GlobalVariablesSingleton.JScriptLanguage} )
            {
                if (JintMethods.ShowDialog(frmEdit, this) == DialogResult.OK)
                {
                    txtJavaScript.Text = frmEdit.EditText;
                }
            }
        }

        private void cmdHelp_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            HelpProvider.ShowHelpTopic(HelpContextId);
        }

        /// <summary>
        /// cmdOK has no DialogResult in the designer, so the dialog stays open when Verify fails
        /// and only closes once DialogResult is set after Save.
        /// </summary>
        private void cmdOK_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            if (Verify() == false)
            {
                return;
            }
            Save();
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Tabs are removed one at a time, so positions shift; each removal looks the page up by
        /// name instead of using a fixed index. Example: with the first tab removed, "Tab2" is at
        /// index 0 when the next lookup runs.
        /// </summary>
        private void frmAdvancedCiWSettings_Load(object eventSender, EventArgs eventArgs)
        {
            int tabIndex = 0;

            // Only display stuff that is needed

            // Tab 1: Error Message Settings
            if (ErrorMsgSettingsTabVisible == true)
            {
                txtErrorString.Text = ErrorString;
            }
            else
            {
                // The page is still present here, since each page is removed at most once, so the
                // lookup finds it.
                tabIndex = GetTabIndexFromKey(m_strErrorMsgSettingsTab);
                tabSettings.TabPages.RemoveAt(tabIndex);
            }

            // Tab 2: Constant Sum Settings
            txtConstSumInputBoxWidth.AllowEmpty = true;

            if (ConstantSumSettingsTabVisible == true)
            {
                txtErrorRangeOver.Text = ErrorOver;
                txtErrorRangeUnder.Text = ErrorUnder;
                txtConstSumInputBoxWidth.Text = ConstSumInputBoxWidth;
            }
            else
            {
                tabIndex = GetTabIndexFromKey(m_strConstantSumSettingsTab);
                tabSettings.TabPages.RemoveAt(tabIndex);
            }

            // Tab 3: Numeric Settings
            txtNumInputBoxWidth.AllowEmpty = true;

            if (NumericSettingsTabVisible == true)
            {
                txtNumInputBoxWidth.Text = NumInputBoxWidth;
            }
            else
            {
                tabIndex = GetTabIndexFromKey(m_strNumericSettingsTab);
                tabSettings.TabPages.RemoveAt(tabIndex);
            }

            // Tab 4: HTML <head> Tag
            if (HtmlHeadTagTabVisible == true)
            {
                txtHtmlHead.Text = HtmlHead;
            }
            else
            {
                tabIndex = GetTabIndexFromKey(m_strHtmlHeadTagTab);
                tabSettings.TabPages.RemoveAt(tabIndex);
            }

            // Tab 5: Custom JavaScript Verification
            if (CustomJavaScriptVerificationTabVisible == true)
            {
                if (CallJavaScript)
                {
                    chkCallJavaScript.CheckState = CheckState.Checked;
                }
                else
                {
                    chkCallJavaScript.CheckState = CheckState.Unchecked;
                }
                // Called directly because assigning a CheckState equal to the current one does not
                // raise CheckedChanged, and the enabled state still has to match.
                chkCallJavaScript_CheckedChanged(chkCallJavaScript, new EventArgs());

                if (JavaScriptCallOrder == EJavaScriptCallOrder.Enum.AFTER)
                {
                    cboJScriptShellCallOrder.SelectedIndex = 0;
                }
                else
                {
                    cboJScriptShellCallOrder.SelectedIndex = 1;
                }

                txtJavaScript.Text = JavaScript;
            }
            else
            {
                tabIndex = GetTabIndexFromKey(m_strCustomJavaScriptVerificationTab);
                tabSettings.TabPages.RemoveAt(tabIndex);
            }

            // Set the starting tab
            string tabKey = GlobalVariablesSingleton.FormSettings.GetSetting<string>("Advanced_Settings.Tab", "");
            // The stored key may be empty or name a tab removed on this opening; the lookup then
            // returns -1 and the first remaining tab stays selected.
            tabIndex = GetTabIndexFromKey(tabKey);

            if (tabIndex > -1)
            {
                tabSettings.SelectedIndex = tabIndex;
            }
            
            // Called explicitly because the Selected event does not fire if the start tab is
            // already selected.
            UpdateHelpId();

            // Setup syntax editor highlighting
            txtErrorString.Document.Language = (ActiproSoftware.SyntaxEditor.SyntaxLanguage)GlobalVariablesSingleton.HtmlLanguage;
            // The languages are stored in GlobalVariablesSingleton and cast to the SyntaxEditor
            // type before being assigned to each document.
            txtHtmlHead.Document.Language = (ActiproSoftware.SyntaxEditor.SyntaxLanguage)GlobalVariablesSingleton.HtmlLanguage;
            txtJavaScript.Document.Language = (ActiproSoftware.SyntaxEditor.SyntaxLanguage)GlobalVariablesSingleton.JScriptLanguage;
        }

        /// <summary>
        /// The stored settings are reloaded, this one key is changed, and the settings are saved,
        /// so the tab shown at close becomes the start tab next time.
        /// </summary>
        private void frmAdvancedCiWSettings_FormClosed(object eventSender, FormClosedEventArgs eventArgs)
        {
            GlobalVariablesSingleton.FormSettings.Load();
            GlobalVariablesSingleton.FormSettings.SetSetting<string>("Advanced_Settings.Tab", this.tabSettings.SelectedTab.Name);
            GlobalVariablesSingleton.FormSettings.Save();

        }

        /// <summary>
        /// Shows a fixed explanation of the Error Text setting in a tip window, passing no owner.
        /// </summary>
        private void imgErrorStringTip_Click(Object eventSender, EventArgs eventArgs)
        {
            using (frmTip frmTip = new frmTip() { TipText = 
                    "The \"Error Text\" setting is an optional string that can be unique for each General Interviewing Question, Grid Row/Column, and Free Format Variable.  This text will be substituted for the [%ErrText()%] function in the error messages when an error occurs for this specific question." })
            {
                JintMethods.ShowDialog(frmTip, null);
            }
        }

        /// <summary>
        /// Also fires when Verify switches tabs, so the help id always follows the visible tab.
        /// </summary>
        private void tabSettings_Selected(object eventSender, TabControlEventArgs eventArgs)
        {
            UpdateHelpId();
        }

        private void frmAdvancedCiWSettings_HelpRequested(object eventSender, HelpEventArgs hlpevent)
        {
            // Marking the event handled stops the F1 request from passing on to a parent control.
            HelpProvider.ShowHelpTopic(HelpContextId);
            hlpevent.Handled = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Scans every remaining page and returns the index of the last one whose Name matches, or
        /// -1 if none do. Example: with Tab1 removed, "Tab3" returns 1.
        /// </summary>
        private int GetTabIndexFromKey(string strKey)
        {
            int returnValue = -1;

            int tabMax = tabSettings.TabCount;
            for (int tabCtr = 0; tabCtr < tabMax; tabCtr++)
            {
                if (tabSettings.TabPages[tabCtr].Name == strKey)
                {
                    returnValue = tabCtr;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Only properties of visible tabs are written, so values for removed tabs keep whatever
        /// the caller passed in.
        /// </summary>
        private void Save()
        {
            // Tab 1: Error Message Settings
            if (ErrorMsgSettingsTabVisible == true)
            {
                ErrorString = txtErrorString.Text;
            }

            // Tab 2: Constant Sum Settings
            if (ConstantSumSettingsTabVisible == true)
            {
                ErrorOver = txtErrorRangeOver.Text;
                ErrorUnder = txtErrorRangeUnder.Text;
                ConstSumInputBoxWidth = txtConstSumInputBoxWidth.Text;
            }

            // Tab 3: Numeric Settings
            if (NumericSettingsTabVisible == true)
            {
                NumInputBoxWidth = txtNumInputBoxWidth.Text;
            }

            // Tab 4: HTML <head> Tag
            if (HtmlHeadTagTabVisible == true)
            {
                HtmlHead = txtHtmlHead.Text;
            }

            // Tab 5: Custom JavaScript Verification
            if (CustomJavaScriptVerificationTabVisible == true)
            {
                if (chkCallJavaScript.CheckState == CheckState.Checked)
                {
                    CallJavaScript = true;
                }
                else
                {
                    CallJavaScript = false;
                }

                // Load always selects item 0 or 1 when this tab is visible, so index 0 maps to
                // AFTER and any other index maps to BEFORE.
                if (cboJScriptShellCallOrder.SelectedIndex == 0)
                {
                    JavaScriptCallOrder = EJavaScriptCallOrder.Enum.AFTER;
                }
                else
                {
                    JavaScriptCallOrder = EJavaScriptCallOrder.Enum.BEFORE;
                }

                JavaScript = txtJavaScript.Text;
            }
        }

        private void UpdateHelpId()
        {
            // Names that match no case leave HelpContextId unchanged.
            switch (tabSettings.SelectedTab.Name)
            {
                case m_strErrorMsgSettingsTab:
                    {
                        HelpContextId = m_strErrorMsgSettingsTabHelpId;
                        break;
                    }
                case m_strConstantSumSettingsTab:
                    {
                        HelpContextId = m_strConstantSumSettingsTabHelpId;
                        break;
                    }
                case m_strNumericSettingsTab:
                    {
                        HelpContextId = m_strNumericSettingsTabHelpId;
                        break;
                    }
                case m_strHtmlHeadTagTab:
                    {
                        HelpContextId = m_strHtmlHeadTagTabHelpId;
                        break;
                    }
                case m_strCustomJavaScriptVerificationTab:
                    {
                        HelpContextId = m_strCustomJavaScriptVerificationTabHelpId;
                        break;
                    }
            }
        }

        /// <summary>
        /// Selects each visible tab in turn before checking its fields, so when a check fails the
        /// page holding the bad field is already shown and Focus can reach it. On failure the
        /// selection stays on that tab; on success the original tab is selected again.
        /// </summary>
        private bool Verify()
        {
            TabPage origTab = tabSettings.SelectedTab;

            if (ErrorMsgSettingsTabVisible == true)
            {
                // This tab and the HTML head tab have no checks; they are only selected so that
                // every visible tab is visited in order.
                tabSettings.SelectTab(m_strErrorMsgSettingsTab);
            }
            if (ConstantSumSettingsTabVisible == true)
            {
                tabSettings.SelectTab(m_strConstantSumSettingsTab);

                // AllowDecimal is set just before the check, so the caller's AllowDecimals decides
                // whether a value like 2.5 passes.
                txtErrorRangeOver.AllowDecimal = AllowDecimals;
                // The amount over and the amount under must both be at least 0, while the width
                // must be greater than 0.
                if (!txtErrorRangeOver.VerifyGreaterThanOrEqual(lblErrorRangeOver.Text, 0))
                {
                    txtErrorRangeOver.Focus();
                    return false;
                }

                txtErrorRangeUnder.AllowDecimal = AllowDecimals;
                if (!txtErrorRangeUnder.VerifyGreaterThanOrEqual(lblErrorRangeUnder.Text, 0))
                {
                    txtErrorRangeUnder.Focus();
                    return false;
                }

                if (!txtConstSumInputBoxWidth.VerifyGreaterThan(lblConstSumInputBoxWidth.Text, 0))
                {
                    txtConstSumInputBoxWidth.Focus();
                    return false;
                }
            }
            if (NumericSettingsTabVisible == true)
            {
                tabSettings.SelectTab(m_strNumericSettingsTab);

                if (!txtNumInputBoxWidth.VerifyGreaterThan(lblNumInputBoxWidth.Text, 0))
                {
                    txtNumInputBoxWidth.Focus();
                    return false;
                }
            }
            if (HtmlHeadTagTabVisible == true)
            {
                tabSettings.SelectTab(m_strHtmlHeadTagTab);
            }
            if (CustomJavaScriptVerificationTabVisible == true)
            {
                tabSettings.SelectTab(m_strCustomJavaScriptVerificationTab);

                if (chkCallJavaScript.CheckState == CheckState.Checked)
                {
                    // Trim makes text that is only whitespace count as empty, so enabling the
                    // custom check with nothing in the editor is refused.
                    if (txtJavaScript.Text.Trim() == "")
                    {
                        MessageBox.Show("\"" + chkCallJavaScript.Text + "\" has been checked yet no text is in the provided custom JavaScript area.\n\nEither uncheck \"" + chkCallJavaScript.Text + "\" or enter your custom JavaScript.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }
            }

            tabSettings.SelectTab(origTab);
            return true;
        }

        #endregion

        #region JintControlProvider

        /// <summary>
        /// An iterator, so the selected tab is read only when enumeration reaches it. The form, the
        /// tab control and the three buttons are always returned; after them come only the controls
        /// of the current tab. Both width boxes use the same "TextBoxInputBoxWidth" and
        /// "ButtonEditInputBoxWidth" names; this works because only one of them is returned for any
        /// selected tab.
        /// </summary>
        public IEnumerable<AldeTix.Wcf.Interfaces.IJintControl> GetControls()
        {
            yield return new AldeTix.Wcf.Classes.JintWinFormsForm(this, "FormAdvancedSettings");

            yield return new AldeTix.Wcf.Classes.JintWinFormsTabControl(tabSettings, "TabsAdvancedSettings");
            yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdHelp, "ButtonHelp");
            yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdOK, "ButtonOK");
            yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdCancel, "ButtonCancel");

            string strTab = tabSettings.SelectedTab.Name;
            switch (strTab)
            {
                case m_strErrorMsgSettingsTab:
                    {
                        yield return new LighthouseStudio.Classes.JintClasses.JintWinFormsSyntaxEditor(txtErrorString, "TextBoxErrorText");
                        yield return new AldeTix.Wcf.Classes.JintWinFormsPictureBox(imgErrorStringTip, imgErrorStringTip_Click, "ButtonErrorTextTip");

                        break;
                    }
                case m_strConstantSumSettingsTab:
                    {
                        // ScriptTextBox is exposed through its inner txtValue editor and cmdEdit
                        // button, not as a single control.
                        yield return new LighthouseStudio.Classes.JintClasses.JintWinFormsSyntaxEditor(txtErrorRangeUnder.txtValue, "TextBoxAmountBelowValue");
                        yield return new AldeTix.Wcf.Classes.JintWinFormsButton(txtErrorRangeUnder.cmdEdit, "ButtonEditAmountBelowValue");

                        yield return new LighthouseStudio.Classes.JintClasses.JintWinFormsSyntaxEditor(txtErrorRangeOver.txtValue, "TextBoxAmountAboveValue");
                        yield return new AldeTix.Wcf.Classes.JintWinFormsButton(txtErrorRangeOver.cmdEdit, "ButtonEditAmountAboveValue");

                        yield return new LighthouseStudio.Classes.JintClasses.JintWinFormsSyntaxEditor(txtConstSumInputBoxWidth.txtValue, "TextBoxInputBoxWidth");
                        yield return new AldeTix.Wcf.Classes.JintWinFormsButton(txtConstSumInputBoxWidth.cmdEdit, "ButtonEditInputBoxWidth");
                        break;
                    }
                case m_strNumericSettingsTab:
                    {
                        yield return new LighthouseStudio.Classes.JintClasses.JintWinFormsSyntaxEditor(txtNumInputBoxWidth.txtValue, "TextBoxInputBoxWidth");
                        yield return new AldeTix.Wcf.Classes.JintWinFormsButton(txtNumInputBoxWidth.cmdEdit, "ButtonEditInputBoxWidth");

                        break;
                    }
                case m_strHtmlHeadTagTab:
                    {
                        yield return new LighthouseStudio.Classes.JintClasses.JintWinFormsSyntaxEditor(txtHtmlHead, "TextBoxHtmlHeadTag");
                        yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdEditHtmlHead, "ButtonEditHtmlHeadTag");

                        break;
                    }
                case m_strCustomJavaScriptVerificationTab:
                    {
                        yield return new AldeTix.Wcf.Classes.JintWinFormsCheckBox(chkCallJavaScript, "CheckBoxCallJavascriptVerification");
                        yield return new AldeTix.Wcf.Classes.JintWinFormsComboBox(cboJScriptShellCallOrder, "ComboBoxCustomJavascriptOrder");

                        yield return new LighthouseStudio.Classes.JintClasses.JintWinFormsSyntaxEditor(txtJavaScript, "TextBoxJavascript");
                        yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdEditJavaScript, "ButtonEditJavascript");

                        break;
                    }
            }
        }
        #endregion

    }
}
