/*
 * Edits a start question's access settings in a modal dialog: header and footer text, password
 * fields with per-row labels, merged and pass-in fields, cookie restart, respondent-defined
 * passwords and skip logic. ShowForm first brings the study's password CSV in line with the field
 * definitions, then fills three grids and runs the dialog. For the password and merged grids,
 * lists of original names (and, for passwords, labels) run parallel to the rows, so every insert,
 * delete, move and paste keeps them in step. Leaving a grid tab validates its names against a
 * cloned NameManager. OK, Preview, print and Password Data each run Verify and then save some or
 * all of the data; SaveAll also adds, renames and removes password-file columns by comparing each
 * row's name with its original. An application-wide key filter, added in ShowForm and removed on
 * close, routes clipboard keys and Delete to these handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Text;
using System.Windows.Forms;
using ZalmeRex.Core;
using BRASATEC.Forms.Controls;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.Controls;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Windows.Application;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;
using WPF.Core;
using DataGridView = System.Windows.Forms.DataGridView;
using Properties = LighthouseStudio.Core.Properties;

namespace BRASATEC.ZaldeVia.Forms
{
	/// <summary>
	/// The form has to be opened through ShowForm rather than ShowDialog. ShowForm creates the
	/// deleted-names list and the parallel lists, and fills the grids, and the click, key and save
	/// handlers below index into all of them.
	/// </summary>
	public class dlgQuestionnaireAccessSettings : System.Windows.Forms.Form, IQuickPrint, IMessageFilter, IJintControlProviderForm, IJintControlProvider, IPreviewableForm
	{
        #region Fields

        /// <summary>
        /// These indices follow the order in which InitializeComponent adds the six pages to
        /// tabSettings. tabSettings_Selected, Verify, SetHelpContextId and GetControls all switch
        /// on them, so reordering the pages means changing these values too.
        /// </summary>
        private const int StartQuestionTextTab = 0;
	    private const int PasswordsTab = 1;
	    private const int MergedFieldsTab = 2;
	    private const int PassInFieldsTab = 3;
	    private const int SettingsTab = 4;
        private const int SkipLogicTab = 5;

        /// <summary>
        /// SetHelpContextId copies one of these into HelpContextId whenever the tab changes.
        /// ShowForm also hands the skip-logic value to the skip editor.
        /// </summary>
        private const string StartQuestionTextTabHelpId = "HID_WEB_COMPPASS";
        private const string PasswordsTabHelpId = "HID_WEB_PASTEPASS";
        private const string MergedFieldsTabHelpId = "HID_WEB_MERGEDFIELDS";
        private const string PassInFieldsTabHelpId = "HID_WEB_PASSINFIELDS";
        private const string SettingsTabHelpId = "HID_WEB_COOKIES";
        private const string SkipLogicTabHelpId = "HID_WEB_SKIPS";

        /// <summary>
        /// Upper limit on non-blank password plus merged field names, enforced in Verify.
        /// </summary>
        private const int MaxPasswordAndMergedFields = 1800;

        /// <summary>
        /// Set around code that changes tabSettings.SelectedIndex, so tabSettings_Selected skips
        /// validating the tab being left.
        /// </summary>
        private bool m_bProgrammaticClick;
		/// <summary>
		/// True only while RefreshPasswordSettings loads the selected row's label into the editor
		/// and sets the caption.
		/// </summary>
		private bool m_bRefreshingPwdSettings;
		/// <summary>
		/// The caller sets this through AllowCookieRestart before ShowForm. ShowForm loads it into
		/// the check box, and SaveAll writes the check box back, so the caller can read the result
		/// after the dialog closes.
		/// </summary>
		private bool m_bAllowCookieRestart;
        /// <summary>
        /// True during ShowForm, so loading saved settings into the check box does not show the
        /// respondent-password warning.
        /// </summary>
        private bool m_bFormLoading;
        /// <summary>
        /// Set while rows are filled or swapped from code, so RowsAdded and SelectionChanged do not
        /// insert parallel-list entries or refresh the label editor for rows placed here by hand.
        /// </summary>
        private bool m_bIgnoreEvents;
		/// <summary>
		/// Question names and types come from the caller and are passed unchanged to the skip
		/// editor in ShowForm. Nothing else in the dialog reads them.
		/// </summary>
		private List<string> m_colQuestionNames;
		private List<EQuestionType.Enum> m_colQuestionTypes;
		/// <summary>
		/// The tab selected when the dialog opens, set through the write-only DefaultTab property.
		/// </summary>
		private int m_lDefaultTab;
		/// <summary>
		/// The tab the user was on before the current change. tabSettings_Selected uses it to
		/// choose which grid to validate, and changes it only after leaving that tab is accepted.
		/// </summary>
		private int m_lLastTab;
		/// <summary>
		/// The pass-in and merged managers hold the definitions the grids are filled from.
		/// SaveDataDefGrid clears them and rebuilds them from the grids on save.
		/// </summary>
		private PassInFieldManager m_oPassInFieldMgr;
		private MergedFieldManager m_oMergedFieldMgr;
		/// <summary>
		/// m_oPwdNamesOrig and m_oPwdLabels are indexed by fpPwd row, including the grid's trailing
		/// new row. Every insert, delete, move and paste on fpPwd therefore makes the same change
		/// to both lists. An empty original name means the row has no column in the password file
		/// yet.
		/// </summary>
		private List<string> m_oPwdNamesOrig;
		/// <summary>
		/// Names whose columns are dropped from the password file on the next SaveAll; filled by
		/// the delete handlers of both the password and merged grids.
		/// </summary>
		private List<string> m_oNamesDeleted;
		/// <summary>
		/// Indexed by fpMerged row in the same way. Pass-in rows are never written to the password
		/// file, so they have no such list.
		/// </summary>
		private List<string> m_oMergedNamesOrig;
		private List<string> m_oPwdLabels;
		/// <summary>
		/// Holds the password definitions and the respondent-defined password options.
		/// SynchronizeDb may add definitions to it before the grid is filled, and SavePwdGrid
		/// replaces them on save.
		/// </summary>
		private PasswordManager m_oPwdMgr;
		/// <summary>
		/// The question edited in place. Its header and footer text, label format, alignment,
		/// width, skips and advanced script settings are all written straight into this object.
		/// </summary>
		private StartQuestion m_oStartQuestion;
        /// <summary>
        /// Both services come from the public constructor. They are passed on to the custom message
        /// boxes, preview, print, the Password Data dialog and the skip editor.
        /// </summary>
        private readonly IDialogService _dialogService;
        private readonly ILicenseManager _licenseManager;

        private IContainer components;
        private ToolTip ToolTipMain;
        private Button cmdAdvanced;
        private Button cmdPreview;
        private Button cmdQuickPrintPasswords;
        private Button cmdHelp;
        private Button cmdCancel;
        private Button cmdOK;
        private SkipEditor ctrlSkipLogic;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabPage tabPage3;
        private TabPage tabPage4;
        private TabPage tabPage5;
        private TabPage tabPage6;
        private TabControl tabSettings;
        private FormattedTextEditor ctlHeader2;
        private FormattedTextEditor ctlFooter;
        private FormattedTextEditor ctlHeader1;
        /// <summary>
        /// Column 0 is the field name, 1 the data type description, 2 Masked and 3 Case Sensitive.
        /// SavePwdGrid and the email export read the columns by these positions.
        /// </summary>
        private BRASATEC.Forms.Controls.DataGridView fpPwd;
        private ComboBox cboPwdFieldsAlign;
        private FormatEditor ctlPwdLabelsFormat;
        private Button cmdEditPasswordLabel;
        private Button cmdInsertPwd;
        private Button cmdDeletePwd;
        private Button cmdMoveUpPwd;
        private Button cmdMoveDownPwd;
        private Button _cmdPasswordData_0;
        /// <summary>
        /// Shows and edits the label of the single selected password row. Its text reaches
        /// m_oPwdLabels through txtPasswordLabel_Leave.
        /// </summary>
        private ActiproSoftware.SyntaxEditor.SyntaxEditor txtPasswordLabel;
        private Label lblPwdLabelsFormatNote;
        private Label lblPasswordLabel;
        private Label lblPwdFieldsAlign;
        /// <summary>
        /// fpMerged and fpPassIn share one layout: column 0 is the name, 1 the data type
        /// description and 2 an optional comment.
        /// </summary>
        private BRASATEC.Forms.Controls.DataGridView fpMerged;
        private Button _cmdPasswordData_1;
        private Button cmdInsertMerged;
        private Button cmdDeleteMerged;
        private Button cmdMoveUpMerged;
        private Button cmdMoveDownMerged;
        private BRASATEC.Forms.Controls.DataGridView fpPassIn;
        private Button cmdMoveDownPassIn;
        private Button cmdMoveUpPassIn;
        private Button cmdDeletePassIn;
        private Button cmdInsertPassIn;
        private GroupBox fraRespDefinedPwds;
        private CheckBox chkAllowRespDefinedPwds;
        /// <summary>
        /// Enabled only while chkAllowRespDefinedPwds is ticked. Verify checks its value, and
        /// SaveAll stores it, only in that state.
        /// </summary>
        private NumericTextBox txtRespDefinedPwdMin;
        private Label lblAllowRespDefinedPwdsNote;
        private Label lblRespDefinedPwdMin;
        private GroupBox fraCookies;
        private CheckBox chkAllowCookieRestart;
        private GroupBox fraQuestWidth;
        private NumericTextBox ctlQuestWidth;
        private Label lblQuestWidth;
        private DataGridViewTextBoxColumn pwdFieldName;
        private DataGridViewComboBoxColumn pwdDataType;
        private DataGridViewCheckBoxColumn pwdMasked;
        private DataGridViewCheckBoxColumn pwdCaseSensitive;
        private DataGridViewTextBoxColumn mergedFieldName;
        private DataGridViewComboBoxColumn mergedDataType;
        private DataGridViewTextBoxColumn mergedComment;
        private DataGridViewTextBoxColumn passinFieldName;
        private DataGridViewComboBoxColumn passinDataType;
        private DataGridViewTextBoxColumn passinComment;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewComboBoxColumn dataGridViewComboBoxColumn1;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewComboBoxColumn dataGridViewComboBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewComboBoxColumn dataGridViewComboBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private Label lblFormat;
        private Button cmdExportForEmail;
        /// <summary>
        /// Holds the Password Data buttons from the password tab and the merged tab.
        /// InitializecmdPasswordData fills it after InitializeComponent.
        /// </summary>
        private Button[] cmdPasswordData = new Button[2];

        #endregion

        #region Constructors

        /// <summary>
        /// Builds the controls only. The public constructor chains here, so the services are
        /// assigned after every control exists.
        /// </summary>
        private dlgQuestionnaireAccessSettings()
        {
            //This call is required by the Windows Form Designer.
            InitializeComponent();

            //Fill the password data button array.
            InitializecmdPasswordData();
        }

	    /// <summary>
	    /// After construction, the caller sets the managers, the start question and the question
	    /// lists through the properties below before calling ShowForm, which reads all of them.
	    /// </summary>
	    public dlgQuestionnaireAccessSettings(IDialogService dialogService, ILicenseManager licenseManager)
	        : this()
	    {
	        _dialogService = dialogService;
	        _licenseManager = licenseManager;
	    }

        #endregion

        #region Properties

        public bool AllowCookieRestart
        {
            get { return m_bAllowCookieRestart; }
            set { m_bAllowCookieRestart = value; }
        }

        /// <summary>
        /// Also sets m_lLastTab so the first tab change validates the tab actually shown.
        /// </summary>
        public int DefaultTab
        {
            // m_lLastTab changes together with the default tab. If the two were out of step, the
            // first user tab change would validate a tab the user never saw.
            set
            {
                m_lDefaultTab = value;
                m_lLastTab = value;
            }
        }

        /// <summary>
        /// Write-only. ShowForm passes the value to the skip editor and nothing else reads it.
        /// </summary>
        public List<string> QuestionNames
        {
            set { m_colQuestionNames = value; }
        }

        public List<EQuestionType.Enum> QuestionTypes
        {
            set { m_colQuestionTypes = value; }
        }

        /// <summary>
        /// The dialog edits this instance directly, and Preview works on clones of it. Changes made
        /// through the editors' callbacks do not wait for OK.
        /// </summary>
        public StartQuestion StartQuestion
        {
            get { return m_oStartQuestion; }
            set { m_oStartQuestion = value; }
        }

        public PassInFieldManager PassInFieldManager
        {
            get { return m_oPassInFieldMgr; }
            set { m_oPassInFieldMgr = value; }
        }

        public MergedFieldManager MergedFieldManager
        {
            get { return m_oMergedFieldMgr; }
            set { m_oMergedFieldMgr = value; }
        }

        /// <summary>
        /// SaveAll also sets AllowRespDefinedPwds and MinRespDefinedPwdLen on this same instance,
        /// and the Password Data button passes it to the child dialog.
        /// </summary>
        public PasswordManager PasswordManager
        {
            get { return m_oPwdMgr; }
            set { m_oPwdMgr = value; }
        }

        /// <summary>
        /// SetHelpContextId rewrites this on every tab change, and the help button and F1 open the
        /// topic it names.
        /// </summary>
        public string HelpContextId { get; set; }

        #endregion

        #region Event Handlers
        
	    /// <summary>
	    /// Prints password, merged and pass-in definitions, in that order, from the managers rather
	    /// than the grids.
	    /// </summary>
	    public void QuickPrint(IPrintToFile oFile, Hashtable dictSettings)
		{
			((IPrintStudy) m_oPwdMgr).PrintToFile(oFile, dictSettings, true);
			((IPrintStudy) m_oMergedFieldMgr).PrintToFile(oFile, dictSettings, true);
			((IPrintStudy) m_oPassInFieldMgr).PrintToFile(oFile, dictSettings, true);
			return;
		}

        /// <summary>
        /// Application-wide message filter that catches Ctrl+V, Ctrl+C, Ctrl+X and Delete before
        /// the focused grid handles them. Returning true consumes the key. Only Ctrl on its own
        /// counts, so Ctrl+Shift+V passes through.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            // Only key-down messages are looked at. Every other message returns false and reaches
            // its target unchanged.
            if (m.Msg == (int) Win32.WindowsMessage.KEYDOWN)
            {
                // For a key-down message, WParam carries the virtual-key code, which converts
                // straight to the Keys value without modifier flags.
                var k = (Keys) m.WParam.ToInt32();
                if (k == Keys.V && Control.ModifierKeys == Keys.Control)
                {
                    // m.HWnd is the window with focus. While a cell editor is open, that window is
                    // the editor rather than the grid, so the cast gives null and the key reaches
                    // the editor unchanged.
                    var fp = FromHandle(m.HWnd) as DataGridView;
                    if (fp != null)
                    {
                        // The grid's Name chooses which parallel lists the paste result must
                        // extend. The pass-in grid has none.
                        switch (fp.Name)
                        {
                            case "fpPwd":
                                DataDefGridKeyDown(fp, EDataDefType.Enum.PASSWORD);
                                break;
                            case "fpPassIn":
                                DataDefGridKeyDown(fp, EDataDefType.Enum.PASS_IN);
                                break;
                            case "fpMerged":
                                DataDefGridKeyDown(fp, EDataDefType.Enum.MERGED);
                                break;
                        }
                        // This is returned for any DataGridView with focus, so while the filter is
                        // installed Ctrl+V never reaches a grid's own handling.
                        return true;
                    }
                }
                else if (k == Keys.C && Keys.Control == Control.ModifierKeys)
                {
                    var fp = FromHandle(m.HWnd) as DataGridView;
                    if (fp != null)
                    {
                        // Copying does not change any rows, so no parallel list needs updating.
                        fp.ClipboardCopy();
                        return true;
                    }
                }
                else if (k == Keys.X && Keys.Control == Control.ModifierKeys)
                {
                    var fp = FromHandle(m.HWnd) as DataGridView;
                    if (fp != null)
                    {
                        // Cut is passed straight to the grid. This code does not touch the
                        // parallel lists or the deleted-names list here.
                        fp.ClipboardCut();
                        return true;
                    }
                }
                else if(k == Keys.Delete)
                {
                    // FromHandle returns null for a window that is not a Windows Forms control,
                    // and the type test below then fails.
                    var ctrl = FromHandle(m.HWnd);
                    if (ctrl is DataGridView)
                    {
                        // Delete is routed through the button handlers so the parallel lists and
                        // the deleted-names list follow the removed rows.
                        if (ctrl == fpPwd)
                        {
                            cmdDeletePwd_Click(cmdDeletePwd, EventArgs.Empty);
                        }
                        else if (ctrl == fpMerged)
                        {
                            cmdDeleteMerged_Click(cmdDeleteMerged, EventArgs.Empty);
                        }
                        else if (ctrl == fpPassIn)
                        {
                            cmdDeletePassIn_Click(cmdDeletePassIn, EventArgs.Empty);
                        }
                        else
                        {
                            // Any other grid keeps its normal Delete handling.
                            return false;
                        }
                        return true;
                    }
                }
            }
            // Any other key, or a key aimed at something other than a grid, continues on to its
            // target.
            return false;
        }

        /// <summary>
        /// This fires for user clicks and also when ShowForm sets Checked from the manager, which
        /// is the case m_bFormLoading separates.
        /// </summary>
        private void chkAllowRespDefinedPwds_CheckStateChanged(object sender, EventArgs e)
		{
			// The enabled state of the minimum-length controls follows the box in both cases.
			RefreshRespDefinedPwdsControls();
			// The warning appears only when the user ticks the box, not while ShowForm loads saved
			// settings.
			if (!m_bFormLoading)
			{
				if (chkAllowRespDefinedPwds.Checked)
				{
				    JintMethods.ShowMessageBox(this, "WARNING:  Respondents can now define their own passwords, so questionnaire access is not limited to the password data that you may have defined.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				}
				
			}
			return;
		}

		/// <summary>
		/// Edits the start question's script and HTML head settings in a child form. The values are
		/// copied back only when that form returns OK.
		/// </summary>
		private void cmdAdvanced_Click(object sender, EventArgs e)
		{
			using (var frm = new AdvancedCiWSettingsForm
            {
                CallJavaScript = m_oStartQuestion.CallJavaScript, 
                HtmlHead = m_oStartQuestion.HtmlHead, 
                JavaScript = m_oStartQuestion.JavaScript, 
                JavaScriptCallOrder = m_oStartQuestion.JavaScriptCallOrder, 
                ErrorMsgSettingsTabVisible = false,
            })
			{
			    if (JintMethods.ShowDialog(frm, this) == DialogResult.OK)
			    {
			        m_oStartQuestion.CallJavaScript = frm.CallJavaScript;
			        m_oStartQuestion.HtmlHead = frm.HtmlHead;
			        m_oStartQuestion.JavaScript = frm.JavaScript;
			        m_oStartQuestion.JavaScriptCallOrder = frm.JavaScriptCallOrder;
			    }
			}
		}

		/// <summary>
		/// Pass-in rows have no parallel list and are never written to the password file, so the
		/// grid's own deletion is all this handler does.
		/// </summary>
		private void cmdDeletePassIn_Click(object sender, EventArgs e)
		{
			fpPassIn.DeleteSelectedRows();
			return;
		}

		private void cmdDeletePwd_Click(object sender, EventArgs e)
		{
			// DeleteSelectedRows returns a sorted set of the removed row indices. The loop below
			// uses them against the parallel lists, which still hold the entries for those rows.
			var rows = fpPwd.DeleteSelectedRows();
			// Rows are removed from the bottom up so the indices of rows still to be removed do
			// not shift. Example: deleting rows 2 and 5 removes 5 first; removing 2 first would
			// turn the old row 5 into index 4.
			foreach (var lRow in rows.Reverse())
			{
				m_oPwdLabels.RemoveAt(lRow);
				// A row with no original name never had a column in the password file, so there is
				// nothing to remove.
				if (m_oPwdNamesOrig[lRow] != "")
				{
					m_oNamesDeleted.Add(m_oPwdNamesOrig[lRow]);
				}
				m_oPwdNamesOrig.RemoveAt(lRow);
			}
			// The label editor is enabled again only when exactly one row was removed. It then
			// shows the label now stored at that index, which belongs to the row that moved up
			// into it.
			RefreshPasswordSettings(rows.Min, rows.Max);
			return;
		}

		private void cmdDeleteMerged_Click(object sender, EventArgs e)
		{
			// Same bookkeeping as the password delete, without labels and without a label editor
			// to refresh.
			var rows = fpMerged.DeleteSelectedRows();
			foreach (var lRow in rows.Reverse())
			{
				if (m_oMergedNamesOrig[lRow] != "")
				{
					m_oNamesDeleted.Add(m_oMergedNamesOrig[lRow]);
				}
				m_oMergedNamesOrig.RemoveAt(lRow);
			}
			return;
		}

		/// <summary>
		/// Opens the current label in a larger HTML syntax editor. The inline editor's text is
		/// replaced only on OK.
		/// </summary>
		private void cmdEditPasswordLabel_Click(object sender, EventArgs e)
		{
			using (var frm = new SyntaxEditorForm
                {
                    EditText = txtPasswordLabel.Text, 
                    Language = GlobalVariablesSingleton.HtmlLanguage
                })
			{
			    // Shown with no owner window, unlike the other child dialogs opened here.
			    if (JintMethods.ShowDialog(frm, null) == DialogResult.OK)
			    {
			        txtPasswordLabel.Text = frm.EditText;
			        // Setting Text from code does not raise Leave, so the handler is called
			        // directly to store the edited label.
			        txtPasswordLabel_Leave(txtPasswordLabel, EventArgs.Empty);
			    }
			}
		}

	    private void cmdHelp_Click(object sender, EventArgs e)
	    {
	        BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic(HelpContextId);
	    }

		/// <summary>
		/// For pass-in rows, RowsAdded only sets the type default, because there is no list to
		/// extend.
		/// </summary>
		private void cmdInsertPassIn_Click(object sender, EventArgs e)
		{
			DataDefGridInsert(fpPassIn);
			return;
		}

		private void cmdInsertPwd_Click(object sender, EventArgs e)
		{
			// The new row sits at the returned index, and RowsAdded has just put an empty label
			// there, so the editor opens on that blank row.
			var lRow = DataDefGridInsert(fpPwd);
			RefreshPasswordSettings(lRow, lRow);
			return;
		}

		private void cmdInsertMerged_Click(object sender, EventArgs e)
		{
			DataDefGridInsert(fpMerged);
			return;
		}

		private void cmdMoveDownPassIn_Click(object sender, EventArgs e)
		{
			DataDefGridMoveDown(fpPassIn);
			return;
		}

		private void cmdMoveDownPwd_Click(object sender, EventArgs e)
		{
			// The returned set holds the selected indices from before the move. An empty set means
			// DataDefGridMoveDown refused and beeped, so the loop below changes nothing.
			var selection = DataDefGridMoveDown(fpPwd);
			// Entries are shifted from the bottom up, matching DataDefGridMoveDown, so each list
			// entry follows its grid row.
			foreach (var lRow in selection.Reverse())
			{
				// Each list moves the same index that SwapRows moved in the grid, so a row's label
				// and original name travel with it.
				m_oPwdLabels.MoveDown(lRow);
				m_oPwdNamesOrig.MoveDown(lRow);
			}
			RefreshPasswordSettings(selection.Min, selection.Max);
			return;
		}

		private void cmdMoveDownMerged_Click(object sender, EventArgs e)
		{
			// Only the original names follow merged rows, because merged rows have no labels.
			var selection = DataDefGridMoveDown(fpMerged);
			foreach (var lRow in selection.Reverse())
			{
				m_oMergedNamesOrig.MoveDown(lRow);				
			}
			return;
		}

		private void cmdMoveUpPassIn_Click(object sender, EventArgs e)
		{
			DataDefGridMoveUp(fpPassIn);
			return;
		}

		private void cmdMoveUpPwd_Click(object sender, EventArgs e)
		{
			// As with moving down, the set holds the indices from before the move, or is empty
			// when the move was refused.
			var selection = DataDefGridMoveUp(fpPwd);
			// Entries are shifted from the top down, matching DataDefGridMoveUp.
			foreach (var lRow in selection)
			{
				m_oPwdLabels.MoveUp(lRow);
				m_oPwdNamesOrig.MoveUp(lRow);
			}
		    RefreshPasswordSettings(selection.Min, selection.Max);
		}

		private void cmdMoveUpMerged_Click(object sender, EventArgs e)
		{
		    // Same parallel-list shift as for passwords, without labels.
		    var selection = DataDefGridMoveUp(fpMerged);
		    foreach (var lRow in selection)
		    {
		        m_oMergedNamesOrig.MoveUp(lRow);
		    }
		}

        /// <summary>
        /// The dialog closes only through DialogResult after SaveAll succeeds. If Verify or the
        /// save fails, the dialog stays open with the user's edits intact.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            if (!Verify())
            {
                return;
            }

            try
            {
                SaveAll();
                // Setting DialogResult ends the modal loop, and FormClosing then removes the key
                // filter.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // Cancel is enabled again so the user can still leave the dialog after a failed
                // save.
                cmdCancel.Enabled = true;
                JintMethods.ShowMessageBox(this, "The following save error occurred:\n\n" + ex.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }

		/// <summary>
		/// Both Password Data buttons share this handler, so it runs from the password tab and from
		/// the merged tab.
		/// </summary>
		private void cmdPasswordData_Click(object sender, EventArgs e)
		{
			if (!Verify())
			{
				return;
			}
			// cmdCancel.Enabled doubles as a flag: once it is disabled, changes have been written
			// to the password file and Cancel can no longer undo them. The prompt is shown only
			// while Cancel still works and the grids would change the file. A result of 2 is the
			// Return button.
			if (cmdCancel.Enabled && ChangesModifyDatabase())
			{
				if (CustomMessageBoxGlobals.MsgBoxCustom(_dialogService,
                    "In order to view or edit Password Data, the changes to password and merged fields must be saved.  If you continue to Password Data, 'Cancel' will no longer be available.",
                    MessageBoxIcon.Asterisk, "Save and Continue", "Return to Questionnaire Access and Passwords", "", 0, null, null, 0) == 2)
				{
					return;
				}
				// From here the user can leave only through OK, because SaveAll below changes the
				// password file.
				cmdCancel.Enabled = false;
			}
			try
			{
				// SaveAll runs even when no column changes, so the managers match the grids before
				// the child dialog reads them.
				SaveAll();
				// Checked after SaveAll because the count comes from the definitions just rebuilt
				// from the grid.
				if (m_oPwdMgr.DataDefinitions.Count == 0)
				{
				    JintMethods.ShowMessageBox(this, "Please define at least one password field.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				    return;
				}

				// The child dialog gets both managers and the illegal-character option. The option
				// is read back from it after it closes.
				var frm = new dlgPasswordData(_dialogService)
				{
					CheckForIllegalChars = m_oPwdMgr.CheckForIllegalChars,
				};
				// The filter is application-wide, so it is removed while dlgPasswordData is open;
				// otherwise this dialog would handle keys meant for that dialog's controls. It is
				// added back on both the normal and the error path.
				Application.RemoveMessageFilter(this);
				frm.ShowForm(m_oPwdMgr, m_oMergedFieldMgr, this);
				// The filter is added again on the normal path straight after the child dialog
				// returns.
				Application.AddMessageFilter(this);
				m_oPwdMgr.CheckForIllegalChars = frm.CheckForIllegalChars;
			}
			catch (Exception ex)
			{
				// Removing before adding leaves exactly one registration, whether the exception
				// came before or after the filter was taken off.
				Application.RemoveMessageFilter(this);
				Application.AddMessageFilter(this);
				cmdCancel.Enabled = true;
				JintMethods.ShowMessageBox(this, "The following save error occurred:\n\n" + ex.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Save commits the text, the password grid and the label format, but leaves the password
		/// file alone. The preview runs on a clone of the study, with clones of the start question
		/// and password manager.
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
				// The preview gets its own study copy. The cloned start question and password
				// manager are added to it, so the preview shows what Save just wrote without
				// sharing objects with the dialog.
				var oStudy = GlobalVariablesSingleton.Study.GetPreviewClone();
				oStudy.QuestionManager.Add(m_oStartQuestion.Clone());
				oStudy.PasswordManager = m_oPwdMgr.Clone();
			    var previewManager = new PreviewManager(_licenseManager);
                previewManager.PreviewStudy(oStudy, EPreviewType.Enum.QUESTION, 0);
			}
			catch (Exception ex)
			{
			    JintMethods.ShowMessageBox(this, "The following preview error occurred:\n\n" + ex.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Copies the grids into the managers without SaveAll, so printing never touches the
		/// password file or the start question text.
		/// </summary>
		private void cmdQuickPrintPasswords_Click(object sender, EventArgs e)
		{
			// Only the definitions are refreshed before printing. The start question text, label
			// format and settings tab values are left as last saved.
			if (!Verify())
			{
				return;
			}
			SavePwdGrid();
			SaveDataDefGrid(fpMerged, m_oMergedFieldMgr.DataDefinitions, EDataDefType.Enum.MERGED);
			SaveDataDefGrid(fpPassIn, m_oPassInFieldMgr.DataDefinitions, EDataDefType.Enum.PASS_IN);
			// This form is passed in and implements IQuickPrint, whose QuickPrint prints the three
			// managers just refreshed.
			var frm = new PrintStudySettingsForm(_dialogService, _licenseManager);
			frm.QuickPrint(Text, GlobalVariablesSingleton.Study, this);
			frm.Close();
			return;
		}

		/// <summary>
		/// Validates the tab being left. On failure the previous tab is selected again with
		/// m_bProgrammaticClick set, because that reselection raises Selected and would otherwise
		/// re-run this check. m_lLastTab only changes once leaving is accepted.
		/// </summary>
		private void tabSettings_Selected(object sender, TabControlEventArgs e)
		{
			// When the change comes from code, validation is skipped, but the last tab and the
			// help topic below are still updated.
			if (!m_bProgrammaticClick)
			{
				// Only the three grid tabs are validated. Leaving the text, settings or skip-logic
				// tab always succeeds.
				switch (m_lLastTab)
				{
					case PasswordsTab:
						if (!VerifyPasswordsTab())
						{
							m_bProgrammaticClick = true;
							tabSettings.SelectedIndex = m_lLastTab;
							m_bProgrammaticClick = false;
							return;
						}
						break;

					case MergedFieldsTab:
						if (!VerifyMergedFieldsTab())
						{
							m_bProgrammaticClick = true;
							tabSettings.SelectedIndex = m_lLastTab;
							m_bProgrammaticClick = false;
							return;
						}
						break;

					case PassInFieldsTab:
						if (!VerifyPassInFieldsTab())
						{
							m_bProgrammaticClick = true;
							tabSettings.SelectedIndex = m_lLastTab;
							m_bProgrammaticClick = false;
							return;
						}
						break;
				}
			}
			// This is reached only when leaving is accepted, so m_lLastTab always names a tab the
			// user may stay on.
			m_lLastTab = tabSettings.SelectedIndex;
            SetHelpContextId();
		}

		/// <summary>
		/// SavePwdGrid reads labels only from m_oPwdLabels, so an edit that never reaches this
		/// handler is not saved.
		/// </summary>
		private void txtPasswordLabel_Leave(object sender, EventArgs e)
		{
			// Indexes m_oPwdLabels by the grid's current row.
			m_oPwdLabels[((DataGridView) fpPwd).CurrentRow.Index] = txtPasswordLabel.Text;
			return;
		}

		private void fpPwd_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
		{
			if (m_bIgnoreEvents)
			{
				return;
			}
			// lLastRow is inclusive. Example: RowIndex 4 with RowCount 2 covers rows 4 and 5.
			for (int lRow = e.RowIndex, lLastRow = e.RowIndex + e.RowCount - 1; lRow <= lLastRow; lRow++)
			{
				// The combo column stores the description text, not the enum value. SavePwdGrid
				// and SaveDataDefGrid turn it back with EDataType.StringToEnum.
				fpPwd[1, lRow].Value = EDataType.Enum.TEXT.ToDescription();
				// Masked and case sensitive start false so every row has a value in the check box
				// columns when SavePwdGrid parses them.
				fpPwd[2, lRow].Value = false;
				fpPwd[3, lRow].Value = false;
			}
			// One label and one original name are inserted per event, at the first added row,
			// whatever RowCount is.
			m_oPwdLabels.Insert(e.RowIndex, "");
			m_oPwdNamesOrig.Insert(e.RowIndex, "");
			return;
		}

		private void fpMerged_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
		{
			if (m_bIgnoreEvents)
			{
				return;
			}
			for (int lRow = e.RowIndex, lLastRow = e.RowIndex + e.RowCount - 1; lRow <= lLastRow; lRow++)
			{
				// Merged rows get the same TEXT default. Their comment cell is left empty.
				fpMerged[1, lRow].Value = EDataType.Enum.TEXT.ToDescription();
			}
			// The blank original name marks the row as having no password-file column, so the next
			// SaveAll adds one if it gets a name.
			m_oMergedNamesOrig.Insert(e.RowIndex, "");
			return;
		}
		private void fpPassIn_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
		{
			if (m_bIgnoreEvents)
			{
				return;
			}
			// Pass-in rows get only the type default. No list is kept for them.
			for (int lRow = e.RowIndex, lLastRow = e.RowIndex + e.RowCount - 1; lRow <= lLastRow; lRow++)
			{
				fpPassIn[1, lRow].Value = EDataType.Enum.TEXT.ToDescription();
			}
			return;
		}

        private void fpPwd_SelectionChanged(object sender, EventArgs e)
		{
			if (m_bIgnoreEvents)
			{
				return;
			}
			// These are the rows in the current selection. The label editor is enabled only when
			// the set holds one row.
			var rows = fpPwd.GetSelectedRowIndices();
			if (rows.Count < 1)
			{
				// -1 and 0 differ, so RefreshPasswordSettings disables and clears the editor
				// without indexing the label list.
				RefreshPasswordSettings(-1, 0);
				return;
			}
			RefreshPasswordSettings(rows.Min, rows.Max);
		}
        
		private void dlgQuestionnaireAccessSettings_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Removes the application-wide filter; without this the closed dialog would keep
			// handling keys for other forms.
			Application.RemoveMessageFilter(this);
			return;
		}
		private void dlgQuestionnaireAccessSettings_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
		    BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic(this.HelpContextId);
            // Marking the event handled stops the default help processing after the topic opens.
            hlpevent.Handled = true;
		}
        
		/// <summary>
		/// Writes a CSV with one header line: password and pass-in field names, then the
		/// MaxRespsName column. One line follows per password file row, with the pass-in columns
		/// left empty in data lines.
		/// </summary>
		private void cmdExportForEmail_Click(object sender, EventArgs e)
		{
			// Stays true unless reading the password file throws, and it decides whether the
			// success message appears.
			bool bSuccess;
			using (var dlgEmailFile = new SaveFileDialog
            {
                AddExtension = true, 
                DefaultExt = ".csv", 
                Filter = "CSV (Comma Delimited) (*.csv)|*.csv|All Files (*.*)|*.*", 
                InitialDirectory = GlobalVariablesSingleton.CurrentDirectory, 
                FileName = GlobalVariablesSingleton.Study.Name + "_email.csv", 
                OverwritePrompt = true
            })
			{
                if (JintMethods.ShowDialog(dlgEmailFile, this) != DialogResult.OK)
                {
                    return;
                }
				bSuccess = true;

				// This is created before the header is written because its MaxRespsName gives the
				// header's last column. That same name later picks each row's last value.
				BRASATEC.ZaldeVia.Classes.PasswordFile oPasswordFile = new BRASATEC.ZaldeVia.Classes.PasswordFile();

				// Encoding.UTF8 makes StreamWriter write a byte order mark at the start of the
				// file.
				using (StreamWriter sw = new StreamWriter(dlgEmailFile.OpenFile(), Encoding.UTF8))
				{
					// Empty until the first name is written, so the header never starts with a
					// comma from a skipped blank row.
					string strDelimiter = "";

					// Blank grid rows, including the trailing new row, add no header column.
					for (int lRow = 0; lRow < fpPwd.RowCount; lRow++)
					{
						string strValue = fpPwd.GetCellValue(lRow, 0, true);
						if (strValue != "")
						{
						    sw.Write(strDelimiter);
						    strDelimiter = ",";
						    // Values containing a quote or comma are quoted; others are written as
						    // they stand.
						    if (strValue.IndexOfAny(new[] {'\"', ','}) != -1)
						    {
						        sw.Write(BRASATEC.ZaldeVia.Modules.FormatCsvValueHelpers.FormatCsvString(strValue));
						    }
						    else
						    {
						        sw.Write(strValue);
						    }
						}
					}

					for (int lRow = 0; lRow < fpPassIn.RowCount; lRow++)
					{
						string strValue = fpPassIn.GetCellValue(lRow, 0, true);
						if (strValue != "")
						{
						    sw.Write(strDelimiter);
						    if (strValue.IndexOfAny(new[] { '\"', ',' }) != -1)
						    {
						        sw.Write(BRASATEC.ZaldeVia.Modules.FormatCsvValueHelpers.FormatCsvString(strValue));
						    }
						    else
						    {
						        sw.Write(strValue);
						    }
						}
					}

					// Ends the header with the MaxRespsName column after a comma, then starts a
					// new line for the data.
					sw.WriteLine("," + oPasswordFile.MaxRespsName);

					// This is the same path that SaveAll and SynchronizeDb build: the study
					// folder, then the study name followed by _pwds.csv.
					string strFileName = GlobalVariablesSingleton.Study.Path + @"\" + GlobalVariablesSingleton.Study.Name + "_pwds.csv";
					oPasswordFile.OpenFile(strFileName);
                    try
                    {
                        // The password file enumerates as DataRows. Each one becomes a single CSV
                        // line in the export.
                        foreach (DataRow oRow in oPasswordFile)
                        {

                            strDelimiter = "";
                            // The file row is read by position lCol, the same index as the
                            // password grid row, so this expects the file columns in password-grid
                            // order. IGNORED and unrecognised types are left out of the line.
                            for (int lCol = 0; lCol < fpPwd.RowCount; lCol++)
                            {
                                string strValue = fpPwd.GetCellValue(lCol, 0, true);
                                if (strValue != "")
                                {
                                    // Column 1 holds the description text, which is converted back
                                    // to an enum to choose how the value is formatted.
                                    EDataType.Enum enumDataType = EDataType.StringToEnum(fpPwd.GetCellValue(lCol, 1, true));
                                    switch (enumDataType)
                                    {
                                        case EDataType.Enum.IGNORED:
                                            //Do nothing
                                            continue;
                                        case EDataType.Enum.INTEGER:
                                            sw.Write(strDelimiter);
                                            // Integer values are written through the object's
                                            // default conversion, without quoting.
                                            sw.Write(oRow[lCol]);
                                            strDelimiter = ",";
                                            continue;

                                        case EDataType.Enum.NUMERIC:
                                            // Numeric values are read as double and passed through
                                            // the two helpers, with 15 as the precision argument
                                            // to both.
                                            var dValue = oRow.Field<double>(lCol);
                                            sw.Write(strDelimiter);
                                            sw.Write(((FormatCsvValueHelpers.FormatCsvNumber(
                                                DoubleExtensions.ToFloatingPointString(dValue, 15), 15))));
                                            strDelimiter = ",";
                                            continue;

                                        case EDataType.Enum.TEXT:
                                            break;
                                        default:
                                            continue;
                                    }

                                    sw.Write(strDelimiter);
                                    // Text values are quoted only when they contain a quote or
                                    // comma, the same rule the header uses.
                                    string strTextValue = oRow.Field<string>(lCol);
                                    if (strTextValue.IndexOfAny(new[] {'\"', ','}) != -1)
                                    {
                                        sw.Write(BRASATEC.ZaldeVia.Modules.FormatCsvValueHelpers.FormatCsvString(strTextValue));
                                    }
                                    else
                                    {
                                        sw.Write(strTextValue);
                                    }
                                    strDelimiter = ",";                                    
                                }
                            }
                            // Pass-in fields have no data in the password file. Each non-blank
                            // pass-in name adds only a comma, which leaves its column empty.
                            for (int lCol = 0; lCol < fpPassIn.RowCount; lCol++)
                            {
                                string strValue = fpPassIn.GetCellValue(lCol, 0, true);
                                if (strValue.Length > 0)
                                {
                                    sw.Write(",");
                                }
                            }
                            // This is indexed by column name rather than position, so MaxRespsName
                            // does not need to sit at a known column.
                            sw.WriteLine("," + oRow[oPasswordFile.MaxRespsName]);
                        }
                    }
                    catch (Exception ex)
                    {
                        // On a read error the success message is skipped; finally still closes the
                        // password file.
                        bSuccess = false;
                        JintMethods.ShowMessageBox(this, ex.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    }
					finally
					{
						oPasswordFile.CloseFile();
					}
				}
			}

            // Shown only after the writer has been disposed, so the file is complete by the time
            // the message appears.
            if (bSuccess)
            {
                JintMethods.ShowMessageBox(this, "Exported Email List Successfully", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
		}

        #endregion

        #region Methods

        /// <summary>
        /// SynchronizeDb runs first because it may add definitions for columns found only in the
        /// password file, and the grids are filled from those definitions afterwards. If the user
        /// cancels synchronising, the dialog closes without being shown.
        /// </summary>
        public void ShowForm()
        {
            // This stays set while every control is loaded and is cleared before the default tab
            // is chosen.
            m_bFormLoading = true;
            if (!SynchronizeDb())
            {
                Close();
                return;
            }
            // Each editor gets a callback that writes its text straight into the start question.
            // SaveStartQuestionText later replaces the whole formatted text objects as well.
            ctlHeader1.Initialize(m_oStartQuestion.Header1Text, this, newValue => m_oStartQuestion.Header1Text.Text = newValue);
            ctlHeader2.Initialize(m_oStartQuestion.Header2Text, this, newValue => m_oStartQuestion.Header2Text.Text = newValue);
            ctlFooter.Initialize(m_oStartQuestion.FooterText, this, newValue => m_oStartQuestion.FooterText.Text = newValue);
            // Created here rather than in the constructor. SaveAll, ChangesModifyDatabase and the
            // delete handlers therefore depend on ShowForm having run.
            m_oNamesDeleted = new List<string>();
            // Creates m_oPwdNamesOrig and m_oPwdLabels as well as filling the password grid.
            InitializePwdGrid();
            ctlPwdLabelsFormat.FormattedText = m_oStartQuestion.PwdLabelsFormat;
            // Combo indices follow its Items: blank for DEFAULT, then Left, Center, Right. Any
            // other alignment leaves the selection unchanged.
            switch (m_oStartQuestion.BodyAlignment)
            {
                case EAlign.Enum.DEFAULT:
                    cboPwdFieldsAlign.SelectedIndex = 0;
                    break;
                case EAlign.Enum.LEFT:
                    cboPwdFieldsAlign.SelectedIndex = 1;
                    break;
                case EAlign.Enum.CENTER:
                    cboPwdFieldsAlign.SelectedIndex = 2;
                    break;
                case EAlign.Enum.RIGHT:
                    cboPwdFieldsAlign.SelectedIndex = 3;
                    break;
            }
            // The pass-in grid gets null instead of a names list, because its fields never become
            // password-file columns.
            m_oMergedNamesOrig = new List<string>();
            InitializeDataDefGrid(fpMerged, m_oMergedFieldMgr.DataDefinitions, m_oMergedNamesOrig);
            InitializeDataDefGrid(fpPassIn, m_oPassInFieldMgr.DataDefinitions, null);
            ctlQuestWidth.Text = m_oStartQuestion.QuestWidth;
            chkAllowCookieRestart.Checked = m_bAllowCookieRestart;
            chkAllowRespDefinedPwds.Checked = m_oPwdMgr.AllowRespDefinedPwds;
            txtRespDefinedPwdMin.TextAsLong = m_oPwdMgr.MinRespDefinedPwdLen;
            // Called directly because setting Checked to the value it already has raises no
            // CheckStateChanged, so the handler might not have run.
            RefreshRespDefinedPwdsControls();
            ctrlSkipLogic.HelpContextId = SkipLogicTabHelpId;
            ctrlSkipLogic.QuestionNames = m_colQuestionNames;
            ctrlSkipLogic.QuestionTypes = m_colQuestionTypes;
            ctrlSkipLogic.Skips = m_oStartQuestion.Skips;
            ctrlSkipLogic.QuestionView = m_oStartQuestion.Name;
            // Initialize runs after every skip-editor property has been set.
            ctrlSkipLogic.Initialize(_dialogService, _licenseManager);
            m_bFormLoading = false;
            m_bProgrammaticClick = true;
            // The default tab is selected with m_bProgrammaticClick set, so no tab is validated
            // before the user has seen it.
            tabSettings.SelectedIndex = m_lDefaultTab;
            SetHelpContextId();
            m_bProgrammaticClick = false;
            // The email export button is offered only when experimental features are turned on.
            cmdExportForEmail.Visible = GlobalVariablesSingleton.ExperimentalFeaturesEnabled;
            // Added just before the modal loop and removed in FormClosing.
            Application.AddMessageFilter(this);
            // Sets up the label editor for the initial selection, since SelectionChanged was
            // ignored while the grid was filled.
            fpPwd_SelectionChanged(fpPwd, EventArgs.Empty);
            // This blocks until the dialog closes. It goes through IJintControlProviderForm, whose
            // ShowDialog implementations at the end of the class call the form's own ShowDialog.
            JintMethods.ShowDialog((IJintControlProviderForm) this, null);
        }

        private bool ChangesModifyDatabase()
        {
            // True when saving would change the password file: a column is pending removal, or a
            // grid name no longer matches the original at its row.
            if (m_oNamesDeleted.Count > 0)
            {
                return true;
            }
            // Names are trimmed before the comparison, matching how SaveAll records them, so
            // trailing spaces alone do not count as a change.
            for (int lRow = 0; lRow < m_oPwdNamesOrig.Count; lRow++)
            {
                string strName = m_oPwdNamesOrig[lRow];
                if (fpPwd.GetCellValue(lRow, 0, true).Trim() != strName)
                {
                    return true;
                }
            }
            // Pass-in names are not compared, because they never affect the password file.
            for (int lRow = 0; lRow < m_oMergedNamesOrig.Count; lRow++)
            {
                string strName = m_oMergedNamesOrig[lRow];
                if (fpMerged.GetCellValue(lRow, 0, true).Trim() != strName)
                {
                    return true;
                }
            }
            return false;
        }

	    /// <summary>
	    /// Inserts above the topmost selected row, or at the top when nothing is selected, and
	    /// returns that index. The grid's RowsAdded handler then fills in defaults and, for fpPwd
	    /// and fpMerged, the parallel-list entries.
	    /// </summary>
	    private static int DataDefGridInsert(DataGridView fp)
	    {
	        // Row 0 is used when no cell is selected.
	        int rowIndex = 0;
	        if (fp.SelectedCells.Count > 0)
	        {
	            rowIndex = fp.GetSelectedRowIndices().Min;
	        }
	        // Inserting raises RowsAdded for the single new row before the index is returned.
	        fp.Rows.Insert(rowIndex, 1);
	        return rowIndex;
	    }

	    /// <summary>
	    /// Rows reported by the paste are appended as blank entries at the end of the parallel
	    /// lists. A blank entry marks a row with no password file column yet.
	    /// </summary>
	    private void DataDefGridKeyDown(DataGridView fp, EDataDefType.Enum enumDataDefType)
	    {
            // This is 0 when the paste was refused, when nothing was on the clipboard, or when the
            // grid did not need to grow.
            var rowCount = DataDefGridPaste(fp);
            // There is no pass-in case, because pass-in rows have no lists to extend.
            switch (enumDataDefType)
            {
                case EDataDefType.Enum.PASSWORD:
                    // fpPwd_RowsAdded has already inserted one name and label for the grown rows.
                    while (rowCount > 1)
                    {
                        m_oPwdNamesOrig.Add("");
                        m_oPwdLabels.Add("");
                        rowCount -= 1;
                    }
                    break;
                case EDataDefType.Enum.MERGED:
                    // fpMerged_RowsAdded has already inserted one entry for the grown rows.
                    while (rowCount > 1)
                    {
                        m_oMergedNamesOrig.Add("");
                        rowCount -= 1;
                    }
                    break;

            }
            return;
		}
        
		private SortedSet<int> DataDefGridMoveDown(DataGridView fp)
		{
			// A grid with one row has nothing to swap with, so it beeps and returns an empty set.
			if (fp.RowCount == 1)
			{
				SystemSounds.Beep.Play();
				// An empty set tells the caller nothing moved, so its parallel-list loop does no
				// work.
				return new SortedSet<int>();
			}
			if (fp.SelectedCells.Count == 0)
			{
				SystemSounds.Beep.Play();
				return new SortedSet<int>();
			}

			// The returned set is sorted, so Max is the bottom selected row and Reverse walks from
			// the bottom up.
			var selection = fp.GetSelectedRowIndices();
			// Refused when the last selected row is already the final grid row.
			if (selection.Max == fp.RowCount - 1)
			{
				SystemSounds.Beep.Play();
				return new SortedSet<int>();
			}

			// Events are off so the selection changes below do not refresh the label editor
			// part-way through a move. The password callers refresh it once afterwards.
			m_bIgnoreEvents = true;
			// The lowest selected row moves first so it never swaps with a selected row that has
			// not moved yet. Example: with rows 3 and 4 selected, 4 swaps with 5, then 3 with 4,
			// leaving the pair at 4 and 5.
			foreach (var i in selection.Reverse())
			{
				fp.SwapRows(i, i + 1);
				
				// The selection moves with each row, so clicking again keeps moving the same rows.
				fp.Rows[i].Selected = false;
				fp.Rows[i + 1].Selected = true;
			}
			m_bIgnoreEvents = false;
			return selection;
		}

        private SortedSet<int> DataDefGridMoveUp(DataGridView fp)
		{
			if (fp.RowCount == 1)
			{
				SystemSounds.Beep.Play();
				return new SortedSet<int>();
			}
			if (fp.SelectedCells.Count == 0)
			{
				SystemSounds.Beep.Play();
				return new SortedSet<int>();
			}

			var selection = fp.GetSelectedRowIndices();
			// A move up is refused when the topmost selected row is already row 0.
			if (selection.Min == 0)
			{
				SystemSounds.Beep.Play();
				return new SortedSet<int>();
			}

			m_bIgnoreEvents = true;
			// Top row first, for the same reason as in DataDefGridMoveDown. Example: rows 3 and 4
			// selected end up at 2 and 3.
			foreach (var i in selection)
			{
				fp.SwapRows(i, i - 1);

                fp.Rows[i].Selected = false;
                fp.Rows[i - 1].Selected = true;

			}
			m_bIgnoreEvents = false;
			return selection;
		}

		/// <summary>
		/// Works on a clone of the registered NameManager with every name of this type removed.
		/// Grid names are therefore checked against names of other types and against earlier rows,
		/// not against their own saved versions. Only when every row passes does the clone replace
		/// the registered NameManager; on failure the registered one is left as it was.
		/// </summary>
		private bool DataDefGridVerify(DataGridView fp, ENameType.Enum enumType)
		{
			// AddNameIfVerified fills this with the reason a name was refused, and the message
			// shows it.
			string strError = "";
			// The shared NameManager is found through the event manager by its listener name.
			NameManager oNameMgr = (NameManager)GlobalVariablesSingleton.EventManager.GetListener("NameManager");
			oNameMgr = oNameMgr.Clone();
			oNameMgr.RemoveAllNamesOfType(enumType);

			for (int lRow = 0; lRow < fp.RowCount; lRow++)
			{
			    var strName = fp.GetCellValue(lRow, 0, true);
                var strType = fp.GetCellValue(lRow, 1, true);
			    var strNameTrimmed = strName.Trim();
                // Blank rows, including the trailing new row, are skipped.
                if(strNameTrimmed != "")
				{
					if (!oNameMgr.AddNameIfVerified(strNameTrimmed, enumType, ref strError))
					{
						// The offending cell is made current and selected, so the user lands on it
						// after closing the message.
						fp.ClearSelection();
						var cell = fp[0, lRow];
						fp.CurrentCell = cell;
						cell.Selected = true;
						fp.Focus();
                        JintMethods.ShowMessageBox(this, "The " + ENameType.EnumToString(enumType) + " name '" + strNameTrimmed + "' on row " + (lRow + 1) + " is not valid.  " + strError + "\n\nPlease rename it and try again.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
						return false;
					}
				    // A value of 0 is treated as no valid type, which can come from text pasted
				    // into the type column.
				    if ((int) EDataType.StringToEnum(strType.Trim()) == 0)
				    {
                        fp.ClearSelection();
                        var cell = fp[2, lRow];
                        fp.CurrentCell = cell;
                        cell.Selected = true;
                        fp.Focus();
                        JintMethods.ShowMessageBox(this, "The " + ENameType.EnumToString(enumType) + " named '" + strNameTrimmed + "' on row " + (lRow + 1) + " has an invalid data type.\n\nPlease select a valid type and try again.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                        return false;
				    }
                }
            }
			// The registered manager is unregistered first and the clone takes its place, so
			// accepted names become the shared set.
			GlobalVariablesSingleton.EventManager.GetListener("NameManager").Unregister();
			((IEventListener) oNameMgr).Register();
			return true;
		}

        /// <summary>
        /// Disabling also blanks the editor and restores the default caption, so no label from an
        /// earlier row stays visible.
        /// </summary>
        private void EnablePasswordSettings(bool bEnabled)
		{
			lblPasswordLabel.Enabled = bEnabled;
			txtPasswordLabel.Enabled = bEnabled;
			if (!bEnabled)
			{
				txtPasswordLabel.Text = "";
				lblPasswordLabel.Text = "Selected Password Label";
			}
			cmdEditPasswordLabel.Enabled = bEnabled;
		}

		/// <summary>
		/// Password field names first, then merged names; SynchronizeDb adds them to the password
		/// file in this order.
		/// </summary>
		private List<string> GetFieldNames()
		{
			var oPwdFieldNames = m_oPwdMgr.DataDefinitions.GetNames();
			oPwdFieldNames.AddRange(m_oMergedFieldMgr.DataDefinitions.GetNames());
			return oPwdFieldNames;
		}

		/// <summary>
		/// Counts rows whose trimmed name is not blank, so blank rows and the trailing new row do
		/// not count toward limits.
		/// </summary>
		private static int GetSignificantFieldCount(DataGridView fp)
		{
			int lCount = 0;
			for (int lRow = 0; lRow < fp.RowCount; lRow++)
			{
				// Names are trimmed before counting, so a name made only of spaces does not count.
				string strName = fp.GetCellValue(lRow, 0, true).Trim();
				if (strName != "")
				{
					lCount += 1;
				}
			}
			return lCount;
		}

		private void InitializeDataDefGrid(DataGridView fp, DataDefinitionArray oDataDefinitions, List<string> oNamesOrig)
		{
			// Column types and combo items are set at run time. The combo offers only the TEXT,
			// INTEGER and NUMERIC descriptions, and any other type read from a definition is still
			// written into the cell as text.
			fp.Columns[0].ValueType = typeof(string);
			var cboDataType = (DataGridViewComboBoxColumn) fp.Columns[1];
			cboDataType.Items.AddRange(new object[] {
				EDataType.Enum.TEXT.ToDescription(),
				EDataType.Enum.INTEGER.ToDescription(),
				EDataType.Enum.NUMERIC.ToDescription()});
			cboDataType.ValueType = typeof(string);
			fp.Columns[2].ValueType = typeof(string);
			// Events are off while filling, so the RowsAdded handler does not insert blank names
			// for rows loaded here.
			m_bIgnoreEvents = true;
			// One extra row for the grid's new-row line, and oNamesOrig gets a matching blank
			// entry at the end. Example: 3 definitions give 4 grid rows and a names list of 3
			// names plus one blank.
			fp.RowCount = oDataDefinitions.Count + 1;
			for (int lRow = 0; lRow < oDataDefinitions.Count; lRow++)
			{
				var oDataDef = (DataDefinition) oDataDefinitions[lRow];
				fp[0, lRow].Value = oDataDef.Name;
                fp[1, lRow].Value = oDataDef.DataType.ToDescription();
				fp[2, lRow].Value = oDataDef.Comment;
				if (oNamesOrig != null)
				{
					oNamesOrig.Add(oDataDef.Name);
				}
			}

            // The trailing row is given the TEXT default here because RowsAdded was suppressed
            // while the rows were created.
            fp[1, fp.RowCount - 1].Value = EDataType.Enum.TEXT.ToDescription();
			if (oNamesOrig != null)
			{
				oNamesOrig.Add("");
			}
			m_bIgnoreEvents = false;
			return;
		}

	    private void InitializePwdGrid()
        {
            fpPwd.Columns[0].ValueType = typeof(string);
            var cboDataType = (DataGridViewComboBoxColumn)fpPwd.Columns[1];
            cboDataType.Items.AddRange(new object[] { EDataType.Enum.TEXT.ToDescription(), EDataType.Enum.INTEGER.ToDescription(), EDataType.Enum.NUMERIC.ToDescription() });
            cboDataType.ValueType = typeof(string);
            // Boolean check-box columns hold True or False, which SavePwdGrid parses back with
            // bool.Parse.
            fpPwd.Columns[2].ValueType = typeof(bool);
            fpPwd.Columns[3].ValueType = typeof(bool);
            m_oPwdNamesOrig = new List<string>();
            m_oPwdLabels = new List<string>();
            // Rows are added one at a time with events off, so fpPwd_RowsAdded does not add the
            // entries this loop adds itself.
            m_bIgnoreEvents = true;
            for (int lRow = 0; lRow < m_oPwdMgr.DataDefinitions.Count; lRow++)
            {
                // Rows.Add places each row before the grid's new-row line, so row lRow is the one
                // just added.
                fpPwd.Rows.Add();
                var oPwdDef = (PasswordDefinition)m_oPwdMgr.DataDefinitions[lRow];
                fpPwd[0, lRow].Value = oPwdDef.Name;
                fpPwd[1, lRow].Value = oPwdDef.DataType.ToDescription();
                fpPwd[2, lRow].Value = oPwdDef.Masked;
                fpPwd[3, lRow].Value = oPwdDef.CaseSensitive;
                m_oPwdNamesOrig.Add(oPwdDef.Name);
                m_oPwdLabels.Add(oPwdDef.Label);
            }
            // Events are turned back on before the trailing row gets its defaults. Writing cell
            // values raises no RowsAdded, so the lists are not touched.
            m_bIgnoreEvents = false;

            // The trailing new row gets the same defaults fpPwd_RowsAdded would set, plus a blank
            // name and label so both lists stay one entry per row.
            fpPwd[1, fpPwd.RowCount - 1].Value = EDataType.Enum.TEXT.ToDescription();
            fpPwd[2, fpPwd.RowCount - 1].Value = false;
            fpPwd[3, fpPwd.RowCount - 1].Value = false;

            m_oPwdNamesOrig.Add("");
            m_oPwdLabels.Add("");
        }

	    /// <summary>
	    /// Pastes clipboard text at the single selected cell and returns how many rows the grid
	    /// grew by. Example: "a\tb\r\nc\td\r\n" splits into three parts. The trailing empty part is
	    /// dropped, giving 2 rows of 2 columns.
	    /// </summary>
	    private int DataDefGridPaste(DataGridView fp)
	    {
            // get dest selected cells
            var selectedRowIndices = fp.GetSelectedRowIndices();
		    // The row and column sets give the top-left corner of the paste through their Min
		    // values.
		    var selectedColumnIndices = fp.GetSelectedColumnIndices();
            var rowsAdded = 0;
            //get the clipboard text
            if (Clipboard.ContainsText())
            {
                var sText = Clipboard.GetText();
                if (!string.IsNullOrEmpty(sText))
                {
                    //only if exactly one cell is selected
                    if (fp.SelectedCells.Count == 1)
                    {
                        //format of data: 
                        //Tab delimited columns (column separator = "\t")
                        //Carriage return + Line feed delimited rows (row separator (CR/LF) = "\r\n")
                        var arrRows = sText.Split(new[] {"\r\n"}, StringSplitOptions.None);
                        //if there are any values, replace the extra empty one with an array without the extra empty
                        if (arrRows[arrRows.GetUpperBound(0)] == "")
                        {
                            // Resizing to the upper bound drops exactly the last element, the
                            // empty string left after a final line break.
                            Array.Resize(ref arrRows, arrRows.GetUpperBound(0));
                        }
                        //arrRows is now the array of rows
                        var rowCount = arrRows.GetUpperBound(0) + 1;
                        // columnCount becomes the cell count of the widest pasted row.
                        var columnCount = 0;
                        foreach (var arrColumn in from strRow in arrRows select strRow.Split('\t'))
                        {
                            if (arrColumn.GetUpperBound(0) + 1 > columnCount)
                            {
                                columnCount = arrColumn.GetUpperBound(0) + 1;
                            }
                        }

                        // Last grid row and column the paste would reach. Example: pasting 4 rows
                        // at row 3 of a 5-row grid gives lDestRow 6, so the grid grows to 7 rows
                        // and 2 rows are reported added.
                        var lDestRow = selectedRowIndices.Min + rowCount - 1;
                        var lDestCol = selectedColumnIndices.Min + columnCount - 1;
                        //check if there are enough rows and columns for the paste
                        if (columnCount > fp.ColumnCount)
                        {
                            // Refused before any change when the clipboard has more columns than
                            // the grid.
                            JintMethods.ShowMessageBox(this, "The data to be pasted requires more columns than are allowed.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                            return 0;
                        }
                        else if (lDestCol > fp.ColumnCount)
                        {
                            JintMethods.ShowMessageBox(this, "The data to be pasted is " + (lDestCol - fp.ColumnCount) + " column(s) more than allowed.  Please select another cell that will allow more space.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                            return 0;
                        }
                        else if (lDestRow >= fp.RowCount)
                        {
                            lDestRow += 1;
                            // keep track of the rows added
                            rowsAdded = lDestRow - fp.RowCount;
                            fp.RowCount = lDestRow;
                        }

                        // The paste starts at the selected cell's row and column after the grid
                        // has been grown.
                        fp.ClipboardPaste(selectedRowIndices.Min, selectedColumnIndices.Min);

                    }
                    else
                    {
                        JintMethods.ShowMessageBox(this, "Please select a single cell where the paste should occur.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                        return 0;
                    }
                }
                else
                {
                    SystemSounds.Beep.Play();
                }
            }
            else
            {
                SystemSounds.Beep.Play();
            }
            // Stays 0 on every path that beeps, shows a message, or pastes without growing the
            // grid.
            return rowsAdded;
        }

		/// <summary>
		/// The label editor works only for a single row: equal indices enable it for that row,
		/// different ones disable and clear it. Callers pass (-1, 0) for no selection. The caption
		/// is 1-based, so row index 0 shows "Row 1".
		/// </summary>
		private void RefreshPasswordSettings(int lRow1, int lRow2)
		{
			m_bRefreshingPwdSettings = true;
			if (lRow1 != lRow2)
			{
				EnablePasswordSettings(false);
			}
			else
			{
				EnablePasswordSettings(true);
			    // lRow1 must be a valid index into m_oPwdLabels here, which holds as long as the
			    // label list matches the grid row for row.
			    txtPasswordLabel.Text = m_oPwdLabels[lRow1];
				lblPasswordLabel.Text = "Row " + (lRow1 + 1) + " Password Label";
			}
			m_bRefreshingPwdSettings = false;
			return;
		}

		private void RefreshRespDefinedPwdsControls()
		{
			lblRespDefinedPwdMin.Enabled = chkAllowRespDefinedPwds.Checked;
		    txtRespDefinedPwdMin.Enabled = chkAllowRespDefinedPwds.Checked;
		    return;
		}

		private void SaveAll()
		{
			// The managers are rebuilt before the file is opened, so a file error still leaves the
			// definitions updated from the grids.
			SaveStartQuestionText();
			SavePwdGrid();
			SavePwdLabelsFormat();
			SaveDataDefGrid(fpMerged, m_oMergedFieldMgr.DataDefinitions, EDataDefType.Enum.MERGED);
			SaveDataDefGrid(fpPassIn, m_oPassInFieldMgr.DataDefinitions, EDataDefType.Enum.PASS_IN);
			m_oStartQuestion.QuestWidth = ctlQuestWidth.Text;
			// Copied to the field so the caller can read it through AllowCookieRestart.
			m_bAllowCookieRestart = chkAllowCookieRestart.Checked;
			// The minimum length is stored only when respondent-defined passwords are on;
			// otherwise the previous value is kept.
			if (chkAllowRespDefinedPwds.Checked)
			{
				m_oPwdMgr.AllowRespDefinedPwds = true;
				m_oPwdMgr.MinRespDefinedPwdLen = txtRespDefinedPwdMin.TextAsLong;
			}
			else
			{
				m_oPwdMgr.AllowRespDefinedPwds = false;
			}
			// The password file is changed in a fixed order: removals, then renames, then
			// additions, then Update. A name removed or renamed away earlier in the same save is
			// out of the way before a later step runs.
			var oPasswordFile = new PasswordFile();
			// The same path that SynchronizeDb and the export use.
			oPasswordFile.OpenFile(GlobalVariablesSingleton.Study.Path + @"\" + GlobalVariablesSingleton.Study.Name + "_pwds.csv");
			// Deleted rows are no longer in the grid, so their columns can only be found through
			// this list. Clearing it after removal keeps a later SaveAll from removing the same
			// names again.
			oPasswordFile.RemoveColumns(m_oNamesDeleted);
			m_oNamesDeleted.Clear();
			// Renames and additions are collected first and applied after both grids have been
			// walked.
			var oRenamed = new List<string>();
			var oAdded = new List<string>();
			
            // Each grid row is compared with the original name at the same index. Blank now but
            // named before removes the column; blank before but named now adds one; two different
            // names record a rename. The original is then overwritten, so a second save in the
            // same session sees no change and ChangesModifyDatabase returns false until the next
            // edit.
            for (int lRow = 0; lRow < m_oPwdNamesOrig.Count; lRow++)
			{
				string strNameOrig = m_oPwdNamesOrig[lRow];
				string strName = fpPwd.GetCellValue(lRow, 0, true).Trim();
				if (strName == "" && strNameOrig != "")
				{
					oPasswordFile.RemoveColumn(strNameOrig);
				}
				else if (strName != strNameOrig)
				{
                    if (strNameOrig == "")
				    {
				        oAdded.Add(strName);
				    }
				    else
				    {
				        oRenamed.Add(strNameOrig);
				        oRenamed.Add(strName);
				    }
				}
				m_oPwdNamesOrig[lRow] = strName;
			}

            // Merged rows follow the same rules and feed the same rename and add lists, because
            // merged fields are also columns of the password file.
            for (int lRow = 0; lRow < m_oMergedNamesOrig.Count; lRow++)
			{
                string strNameOrig = m_oMergedNamesOrig[lRow];
			    string strName = fpMerged.GetCellValue(lRow, 0, true).Trim();
				if (strName == "" && strNameOrig != "")
				{
					oPasswordFile.RemoveColumn(strNameOrig);
				}
				else if (strName != strNameOrig)
				{
                    if (strNameOrig == "")
                    {
                        oAdded.Add(strName);
                    }
                    else
                    {
                        oRenamed.Add(strNameOrig);
                        oRenamed.Add(strName);
                    }
				}
				m_oMergedNamesOrig[lRow] = strName;
			}

			// oRenamed holds flat pairs, old name then new name, hence the step of 2. Example:
			// renaming Q1 to ID and City to Town gives [Q1, ID, City, Town] and two RenameColumn
			// calls.
			for (int lIndex = 0; lIndex < oRenamed.Count; lIndex += 2)
			{
				oPasswordFile.RenameColumn(oRenamed[lIndex], oRenamed[lIndex + 1]);
			}
			for (int lIndex = 0; lIndex < oAdded.Count; lIndex++)
			{
				oPasswordFile.AddColumn(oAdded[lIndex]);
			}
			// Update commits all column changes before the file is closed.
			oPasswordFile.Update();
			oPasswordFile.CloseFile();
		}

        #endregion

        /// <summary>
        /// The same preview as the Preview button but without Verify or Save, so it shows the start
        /// question and password manager as last saved.
        /// </summary>
        public void ShowPreview()
		{
		    var study = GlobalVariablesSingleton.Study.GetPreviewClone();
		    study.QuestionManager.Add(m_oStartQuestion.Clone());
		    study.PasswordManager = m_oPwdMgr.Clone();
		    var previewManager = new PreviewManager(_licenseManager);
		    previewManager.PreviewStudy(study, EPreviewType.Enum.QUESTION, 0);
		}

		/// <summary>
		/// Rebuilds the definitions from the grid; rows with an empty name, such as the trailing
		/// new row, are left out.
		/// </summary>
		private static void SaveDataDefGrid(DataGridView fp, DataDefinitionArray oDataDefinitions, EDataDefType.Enum enumDataDefType)
		{
			// Definitions are cleared and rebuilt from scratch, so the grid's row order becomes
			// the definition order.
			oDataDefinitions.RemoveAll();
			for (int lRow = 0; lRow < fp.RowCount; lRow++)
			{
				string strName = fp.GetCellValue(lRow, 0, true);
				if (strName != "")
				{
					string strType = fp.GetCellValue(lRow, 1, true);
					string strComment = fp.GetCellValue(lRow, 2, true);
					var oDataDef = new DataDefinition();
					oDataDef.DataDefType = enumDataDefType;
					oDataDef.Name = strName;
					// The type text is converted back from the combo description to the enum.
					oDataDef.DataType = EDataType.StringToEnum(strType);
					oDataDef.Comment = strComment;
					oDataDefinitions.Add(oDataDef);
				}
			}
			return;
		}

		/// <summary>
		/// Rebuilds password definitions from the grid. Labels are taken from m_oPwdLabels by grid
		/// row, which relies on that list matching the grid row for row.
		/// </summary>
		private void SavePwdGrid()
		{
			var oPwdDataDefinitions = m_oPwdMgr.DataDefinitions;
			// The definitions are cleared first, so a row removed from the grid simply does not
			// come back.
			oPwdDataDefinitions.RemoveAll();
			for (int lRow = 0; lRow < fpPwd.RowCount; lRow++)
			{
				string strName = fpPwd.GetCellValue(lRow, 0, true).Trim();
				if (strName != "")
				{
					string strType = fpPwd.GetCellValue(lRow, 1, true);
					var oPwdDataDef = new PasswordDefinition();
					oPwdDataDef.Name = strName;
					oPwdDataDef.DataType = EDataType.StringToEnum(strType);
					// bool.Parse accepts only True or False, ignoring case, and throws on anything
					// else.
					oPwdDataDef.Masked = bool.Parse(fpPwd.GetCellValue(lRow, 2, true));
					oPwdDataDef.CaseSensitive = bool.Parse(fpPwd.GetCellValue(lRow, 3, true));
					oPwdDataDef.Label = m_oPwdLabels[lRow];
					oPwdDataDefinitions.Add(oPwdDataDef);
				}
			}
			return;
		}

		private void SavePwdLabelsFormat()
		{
			// The label format applies to every password label, not to one row.
			m_oStartQuestion.PwdLabelsFormat = ctlPwdLabelsFormat.FormattedText;
			// Reverse of the mapping in ShowForm. With no selection (-1), BodyAlignment keeps its
			// previous value.
			switch (cboPwdFieldsAlign.SelectedIndex)
			{
				case 0:
					m_oStartQuestion.BodyAlignment = EAlign.Enum.DEFAULT;
					break;
				case 1:
					m_oStartQuestion.BodyAlignment = EAlign.Enum.LEFT;
					break;
				case 2:
					m_oStartQuestion.BodyAlignment = EAlign.Enum.CENTER;
					break;
				case 3:
					m_oStartQuestion.BodyAlignment = EAlign.Enum.RIGHT;
					break;
			}
		}

		private void SaveStartQuestionText()
		{
			// The editors' current values replace the text objects. The callbacks given in
			// ShowForm may already have written the same text.
			m_oStartQuestion.Header1Text = ctlHeader1.FormattedText;
			m_oStartQuestion.Header2Text = ctlHeader2.FormattedText;
			m_oStartQuestion.FooterText = ctlFooter.FormattedText;
		}

		/// <summary>
		/// Brings the password file in line with the field definitions before editing. Every
		/// password and merged field is first added as a column. Each file column that matches no
		/// field name is then offered to the user: add it as a password or merged field, or remove
		/// it. Cancel at either prompt closes the file and returns false, which stops the dialog
		/// from opening.
		/// </summary>
		private bool SynchronizeDb()
		{
			try
			{
				var oPwdFile = new PasswordFile();
				string strPwdFile = GlobalVariablesSingleton.Study.Path + @"\" + GlobalVariablesSingleton.Study.Name + "_pwds.csv";
				oPwdFile.OpenFile(strPwdFile);
				// Password names come first and merged names after, as GetFieldNames returns them.
				var oFieldNames = GetFieldNames();
				foreach (string strField in oFieldNames)
				{
					oPwdFile.AddColumn(strField);
				}

				// Update commits the added columns before the column list is read back.
				oPwdFile.Update();
				foreach (string strCol in oPwdFile.GetColumnNames())
				{
					// The comparison ignores case, so a column "ID" is kept for a field named
					// "id".
					if (!oFieldNames.Any((varField => string.Compare(strCol, varField, StringComparison.OrdinalIgnoreCase) == 0)))
					{
						// Button 1, Add, is the default.
						int lResult = ZaldeVia.Modules.CustomMessageBoxGlobals.MsgBoxCustom(_dialogService, string.Format("The field \"{0}\" exists in the passwords file \"{1}\" but does not exist in the study file.\n\nIt may be added as a field or removed from the passwords file.\n\nWarning:  If you remove the field, the field's data will be also be removed!", strCol, strPwdFile), MessageBoxIcon.Exclamation, "&Add Field", "&Remove from Password File", "Cancel", 1);
						switch (lResult)
						{
							case 1: // Add.
								lResult = ZaldeVia.Modules.CustomMessageBoxGlobals.MsgBoxCustom(_dialogService, string.Format("Is the field \"{0}\" a Password Field or a Merged Field?", strCol), MessageBoxIcon.Question, "&Password Field", "&Merged Field", "Cancel", defaultButton: 1, caption: "Add Field");
								IDataDef oDataDef;
								switch (lResult)
								{
									case 1: // Password.
										// A password definition created here has only its name
										// set. Its type and flags keep PasswordDefinition's
										// defaults until the user edits the row.
										oDataDef = new PasswordDefinition { Name = strCol };
										m_oPwdMgr.DataDefinitions.Add(oDataDef);
										break;
									case 2: // Merged.
										// The merged definition is given its type explicitly,
										// since only the name would otherwise be set.
										oDataDef = new DataDefinition { Name = strCol, DataDefType = EDataDefType.Enum.MERGED };
										m_oMergedFieldMgr.DataDefinitions.Add(oDataDef);
										break;
									default: // Cancel.
										oPwdFile.CloseFile();
										return false;
								}
								break;
							case 2: // Remove.
								oPwdFile.RemoveColumn(strCol);
								break;
							default:  // Cancel.
								oPwdFile.CloseFile();
								return false;
						}
					}
				}
				// The file is closed on success, and the dialog goes on to load the grids.
				oPwdFile.CloseFile();
				return true;
			}
			catch (Exception ex)
			{
			    // A load error also returns false, so ShowForm closes the dialog without showing
			    // it.
			    JintMethods.ShowMessageBox(this, "The following load error occurred:\n\n" + ex.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			    return false;
			}
		}

        /// <summary>
        /// Grids are checked only for the selected tab because tabSettings_Selected already checked
        /// each grid tab when it was left. On failure the tab holding the problem is selected.
        /// </summary>
        public bool Verify()
        {
            if (tabSettings.SelectedIndex == PasswordsTab && !VerifyPasswordsTab())
            {
                return false;
            }
            if (tabSettings.SelectedIndex == MergedFieldsTab && !VerifyMergedFieldsTab())
            {
                return false;
            }
            if (tabSettings.SelectedIndex == PassInFieldsTab && !VerifyPassInFieldsTab())
            {
                return false;
            }
            // These checks run whatever tab is selected and move the user to the settings tab when
            // they fail.
            if (chkAllowRespDefinedPwds.Checked)
            {
                // Respondent-defined passwords are refused unless at least one password field has
                // a non-blank name.
                if (GetSignificantFieldCount(fpPwd) == 0)
                {
                    m_bProgrammaticClick = true;
                    tabSettings.SelectedIndex = SettingsTab;
                    m_bProgrammaticClick = false;
                    JintMethods.ShowMessageBox(this, "\"" + chkAllowRespDefinedPwds.Text + "\" requires at least one password field.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    chkAllowRespDefinedPwds.Focus();
                    return false;
                }
                // The minimum length must be 1 to 255; the box itself accepts up to three
                // characters.
                if (!txtRespDefinedPwdMin.VerifyBetween(lblRespDefinedPwdMin.Text, 1, 255))
                {
                    m_bProgrammaticClick = true;
                    tabSettings.SelectedIndex = SettingsTab;
                    m_bProgrammaticClick = false;
                    txtRespDefinedPwdMin.Focus();
                    return false;
                }
            }
            // Skip logic is always checked, whichever tab is selected.
            if (!ctrlSkipLogic.Verify())
            {
                m_bProgrammaticClick = true;
                tabSettings.SelectedIndex = SkipLogicTab;
                m_bProgrammaticClick = false;
                return false;
            }
            // Only rows with non-blank names count. Example: 1000 password fields plus 801 merged
            // fields make 1801, which is refused.
            if (GetSignificantFieldCount(fpPwd) + GetSignificantFieldCount(fpMerged) > MaxPasswordAndMergedFields)
            {
                m_bProgrammaticClick = true;
                // Index 1 is the password tab.
                tabSettings.SelectedIndex = 1;
                m_bProgrammaticClick = false;
                JintMethods.ShowMessageBox(this, "There are too many password and merged fields.  The number of password fields plus the number of merged fields may not be greater than " + MaxPasswordAndMergedFields + ".", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return false;
            }
            return true;
        }

        private bool VerifyPasswordsTab()
        {
            // Each wrapper checks one grid under its own name type, so names of other types stay
            // in the clone as conflicts.
            return DataDefGridVerify(fpPwd, ENameType.Enum.PASSWORD);
        }

        private bool VerifyPassInFieldsTab()
        {
            return DataDefGridVerify(fpPassIn, ENameType.Enum.PASS_IN_FIELD);
        }

        private bool VerifyMergedFieldsTab()
        {
            return DataDefGridVerify(fpMerged, ENameType.Enum.MERGED_FIELD);
        }

        /// <summary>
        /// Keeps HelpContextId in step with the selected tab for F1 and the help button.
        /// </summary>
        private void SetHelpContextId()
        {
            switch (tabSettings.SelectedIndex)
            {
                case StartQuestionTextTab:
                    HelpContextId = StartQuestionTextTabHelpId;
                    break;
                case PasswordsTab:
                    HelpContextId = PasswordsTabHelpId;
                    break;
                case MergedFieldsTab:
                    HelpContextId = MergedFieldsTabHelpId;
                    break;
                case PassInFieldsTab:
                    HelpContextId = PassInFieldsTabHelpId;
                    break;
                case SettingsTab:
                    HelpContextId = SettingsTabHelpId;
                    break;
                case SkipLogicTab:
                    HelpContextId = SkipLogicTabHelpId;
                    break;
            }
        }

        /// <summary>
        /// Writes the start question text, password definitions and label format. Merged and
        /// pass-in definitions and the password file are left alone, and Preview relies on that.
        /// </summary>
        public void Save()
        {
            SaveStartQuestionText();
            SavePwdGrid();
            SavePwdLabelsFormat();
        }

        /// <summary>
        /// Disposes the component container only when called from Dispose, then lets the base form
        /// release its controls.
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
        /// Builds every control and wires the event handlers. The order in which the pages are
        /// added here fixes the tab index constants at the top of the class.
        /// </summary>
        private void InitializeComponent()
		{
			components = new Container();
			ToolTipMain = new ToolTip(components);
			cmdQuickPrintPasswords = new Button();
			cmdHelp = new Button();
			cmdEditPasswordLabel = new Button();
			cmdInsertPwd = new Button();
			cmdDeletePwd = new Button();
			cmdMoveUpPwd = new Button();
			cmdMoveDownPwd = new Button();
			_cmdPasswordData_0 = new Button();
			_cmdPasswordData_1 = new Button();
			cmdInsertMerged = new Button();
			cmdDeleteMerged = new Button();
			cmdMoveUpMerged = new Button();
			cmdMoveDownMerged = new Button();
			cmdMoveDownPassIn = new Button();
			cmdMoveUpPassIn = new Button();
			cmdDeletePassIn = new Button();
			cmdInsertPassIn = new Button();
			ctlPwdLabelsFormat = new FormatEditor();
			cmdAdvanced = new Button();
			cmdPreview = new Button();
			cmdCancel = new Button();
			cmdOK = new Button();
			tabSettings = new TabControl();
			tabPage1 = new TabPage();
			ctlHeader2 = new FormattedTextEditor();
			ctlFooter = new FormattedTextEditor();
			ctlHeader1 = new FormattedTextEditor();
			tabPage2 = new TabPage();
			lblFormat = new Label();
			fpPwd = new BRASATEC.Forms.Controls.DataGridView();
			pwdFieldName = new DataGridViewTextBoxColumn();
			pwdDataType = new DataGridViewComboBoxColumn();
			pwdMasked = new DataGridViewCheckBoxColumn();
			pwdCaseSensitive = new DataGridViewCheckBoxColumn();
			cboPwdFieldsAlign = new ComboBox();
			txtPasswordLabel = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			lblPwdFieldsAlign = new Label();
			lblPwdLabelsFormatNote = new Label();
			lblPasswordLabel = new Label();
			tabPage3 = new TabPage();
			fpMerged = new BRASATEC.Forms.Controls.DataGridView();
			mergedFieldName = new DataGridViewTextBoxColumn();
			mergedDataType = new DataGridViewComboBoxColumn();
			mergedComment = new DataGridViewTextBoxColumn();
			tabPage4 = new TabPage();
			fpPassIn = new BRASATEC.Forms.Controls.DataGridView();
			passinFieldName = new DataGridViewTextBoxColumn();
			passinDataType = new DataGridViewComboBoxColumn();
			passinComment = new DataGridViewTextBoxColumn();
			tabPage5 = new TabPage();
			fraRespDefinedPwds = new GroupBox();
			chkAllowRespDefinedPwds = new CheckBox();
			txtRespDefinedPwdMin = new NumericTextBox();
			lblAllowRespDefinedPwdsNote = new Label();
			lblRespDefinedPwdMin = new Label();
			fraCookies = new GroupBox();
			chkAllowCookieRestart = new CheckBox();
			fraQuestWidth = new GroupBox();
			ctlQuestWidth = new NumericTextBox();
			lblQuestWidth = new Label();
			tabPage6 = new TabPage();
			ctrlSkipLogic = new SkipEditor();
			dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
			dataGridViewComboBoxColumn1 = new DataGridViewComboBoxColumn();
			dataGridViewCheckBoxColumn1 = new DataGridViewCheckBoxColumn();
			dataGridViewCheckBoxColumn2 = new DataGridViewCheckBoxColumn();
			dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
			dataGridViewComboBoxColumn2 = new DataGridViewComboBoxColumn();
			dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
			dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn();
			dataGridViewComboBoxColumn3 = new DataGridViewComboBoxColumn();
			dataGridViewTextBoxColumn5 = new DataGridViewTextBoxColumn();
			cmdExportForEmail = new Button();
			tabSettings.SuspendLayout();
			tabPage1.SuspendLayout();
			tabPage2.SuspendLayout();
			((ISupportInitialize) fpPwd).BeginInit();
			tabPage3.SuspendLayout();
			((ISupportInitialize) fpMerged).BeginInit();
			tabPage4.SuspendLayout();
			((ISupportInitialize) fpPassIn).BeginInit();
			tabPage5.SuspendLayout();
			fraRespDefinedPwds.SuspendLayout();
			fraCookies.SuspendLayout();
			fraQuestWidth.SuspendLayout();
			tabPage6.SuspendLayout();
			SuspendLayout();
			// 
			// cmdQuickPrintPasswords
			// 
			cmdQuickPrintPasswords.BackColor = SystemColors.Control;
			cmdQuickPrintPasswords.Cursor = Cursors.Default;
			cmdQuickPrintPasswords.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cmdQuickPrintPasswords.ForeColor = SystemColors.ControlText;
			cmdQuickPrintPasswords.Image = Properties.Resources.printer_16;
			cmdQuickPrintPasswords.Location = new Point(40, 544);
			cmdQuickPrintPasswords.Name = "cmdQuickPrintPasswords";
			cmdQuickPrintPasswords.RightToLeft = RightToLeft.No;
			cmdQuickPrintPasswords.Size = new Size(25, 25);
			cmdQuickPrintPasswords.TabIndex = 2;
			cmdQuickPrintPasswords.TextAlign = ContentAlignment.BottomCenter;
			ToolTipMain.SetToolTip(cmdQuickPrintPasswords, "Print password, merged, and pass-in fields");
			cmdQuickPrintPasswords.UseVisualStyleBackColor = true;
			cmdQuickPrintPasswords.Click += cmdQuickPrintPasswords_Click;
			// 
			// cmdHelp
			// 
			cmdHelp.BackColor = SystemColors.Control;
			cmdHelp.Cursor = Cursors.Default;
			cmdHelp.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cmdHelp.ForeColor = SystemColors.ControlText;
			cmdHelp.Image = Properties.Resources.button_help_16;
			cmdHelp.Location = new Point(8, 544);
			cmdHelp.Name = "cmdHelp";
			cmdHelp.RightToLeft = RightToLeft.No;
			cmdHelp.Size = new Size(25, 25);
			cmdHelp.TabIndex = 1;
			cmdHelp.TextAlign = ContentAlignment.BottomCenter;
			ToolTipMain.SetToolTip(cmdHelp, "Help");
			cmdHelp.UseVisualStyleBackColor = true;
			cmdHelp.Click += cmdHelp_Click;
			// 
			// cmdEditPasswordLabel
			// 
			cmdEditPasswordLabel.BackColor = SystemColors.Control;
			cmdEditPasswordLabel.Cursor = Cursors.Default;
			cmdEditPasswordLabel.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cmdEditPasswordLabel.ForeColor = SystemColors.ControlText;
			cmdEditPasswordLabel.Image = Properties.Resources.tool_pencil_24;
			cmdEditPasswordLabel.Location = new Point(724, 265);
			cmdEditPasswordLabel.Name = "cmdEditPasswordLabel";
			cmdEditPasswordLabel.RightToLeft = RightToLeft.No;
			cmdEditPasswordLabel.Size = new Size(33, 33);
			cmdEditPasswordLabel.TabIndex = 7;
			cmdEditPasswordLabel.TextAlign = ContentAlignment.BottomCenter;
			ToolTipMain.SetToolTip(cmdEditPasswordLabel, "Edit the password label");
			cmdEditPasswordLabel.UseVisualStyleBackColor = true;
			cmdEditPasswordLabel.Click += cmdEditPasswordLabel_Click;
			// 
			// cmdInsertPwd
			// 
			cmdInsertPwd.BackColor = SystemColors.Control;
			cmdInsertPwd.Cursor = Cursors.Default;
			cmdInsertPwd.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cmdInsertPwd.ForeColor = SystemColors.ControlText;
			cmdInsertPwd.Image = Properties.Resources.table_row_add_24;
			cmdInsertPwd.Location = new Point(724, 11);
			cmdInsertPwd.Name = "cmdInsertPwd";
			cmdInsertPwd.RightToLeft = RightToLeft.No;
			cmdInsertPwd.Size = new Size(33, 33);
			cmdInsertPwd.TabIndex = 1;
			cmdInsertPwd.TextAlign = ContentAlignment.BottomCenter;
			ToolTipMain.SetToolTip(cmdInsertPwd, "Insert a new password row");
			cmdInsertPwd.UseVisualStyleBackColor = true;
			cmdInsertPwd.Click += cmdInsertPwd_Click;
			// 
			// cmdDeletePwd
			// 
			cmdDeletePwd.BackColor = SystemColors.Control;
			cmdDeletePwd.Cursor = Cursors.Default;
			cmdDeletePwd.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cmdDeletePwd.ForeColor = SystemColors.ControlText;
			cmdDeletePwd.Image = Properties.Resources.table_row_delete_24;
			cmdDeletePwd.Location = new Point(724, 51);
			cmdDeletePwd.Name = "cmdDeletePwd";
			cmdDeletePwd.RightToLeft = RightToLeft.No;
			cmdDeletePwd.Size = new Size(33, 33);
			cmdDeletePwd.TabIndex = 2;
			cmdDeletePwd.TextAlign = ContentAlignment.BottomCenter;
			ToolTipMain.SetToolTip(cmdDeletePwd, "Delete the selected password row(s)");
			cmdDeletePwd.UseVisualStyleBackColor = true;
			cmdDeletePwd.Click += cmdDeletePwd_Click;
			// 
			// cmdMoveUpPwd
			// 
			cmdMoveUpPwd.BackColor = SystemColors.Control;
			cmdMoveUpPwd.Cursor = Cursors.Default;
			cmdMoveUpPwd.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cmdMoveUpPwd.ForeColor = SystemColors.ControlText;
			cmdMoveUpPwd.Image = Properties.Resources.symbol_arrow_up_24;
			cmdMoveUpPwd.Location = new Point(724, 99);
			cmdMoveUpPwd.Name = "cmdMoveUpPwd";
			cmdMoveUpPwd.RightToLeft = RightToLeft.No;
			cmdMoveUpPwd.Size = new Size(33, 33);
			cmdMoveUpPwd.TabIndex = 3;
			cmdMoveUpPwd.TextAlign = ContentAlignment.BottomCenter;
			ToolTipMain.SetToolTip(cmdMoveUpPwd, "Move the selected password row(s) up");
			cmdMoveUpPwd.UseVisualStyleBackColor = true;
			cmdMoveUpPwd.Click += cmdMoveUpPwd_Click;
			// 
			// cmdMoveDownPwd
			// 
			cmdMoveDownPwd.BackColor = SystemColors.Control;
			cmdMoveDownPwd.Cursor = Cursors.Default;
			cmdMoveDownPwd.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cmdMoveDownPwd.ForeColor = SystemColors.ControlText;
			cmdMoveDownPwd.Image = Properties.Resources.symbol_arrow_down_24;
			cmdMoveDownPwd.Location = new Point(724, 139);
			cmdMoveDownPwd.Name = "cmdMoveDownPwd";
			cmdMoveDownPwd.RightToLeft = RightToLeft.No;
			cmdMoveDownPwd.Size = new Size(33, 33);
			cmdMoveDownPwd.TabIndex = 4;
			cmdMoveDownPwd.TextAlign = ContentAlignment.BottomCenter;
			ToolTipMain.SetToolTip(cmdMoveDownPwd, "Move the selected password row(s) down");
			cmdMoveDownPwd.UseVisualStyleBackColor = true;
			cmdMoveDownPwd.Click += cmdMoveDownPwd_Click;
			// 
			// _cmdPasswordData_0
			// 
			_cmdPasswordData_0.BackColor = SystemColors.Control;
			_cmdPasswordData_0.Cursor = Cursors.Default;
			_cmdPasswordData_0.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			_cmdPasswordData_0.ForeColor = SystemColors.ControlText;
			_cmdPasswordData_0.Image = Properties.Resources.key_24;
			_cmdPasswordData_0.Location = new Point(320, 419);
			_cmdPasswordData_0.Name = "_cmdPasswordData_0";
			_cmdPasswordData_0.RightToLeft = RightToLeft.No;
			_cmdPasswordData_0.Size = new Size(73, 73);
			_cmdPasswordData_0.TabIndex = 12;
			_cmdPasswordData_0.Text = "Password Data...";
			_cmdPasswordData_0.TextAlign = ContentAlignment.BottomCenter;
			_cmdPasswordData_0.TextImageRelation = TextImageRelation.ImageAboveText;
			ToolTipMain.SetToolTip(_cmdPasswordData_0, "View or edit password and merged data");
			_cmdPasswordData_0.UseVisualStyleBackColor = true;
			_cmdPasswordData_0.Click += cmdPasswordData_Click;
			// 
			// _cmdPasswordData_1
			// 
			_cmdPasswordData_1.BackColor = SystemColors.Control;
			_cmdPasswordData_1.Cursor = Cursors.Default;
			_cmdPasswordData_1.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			_cmdPasswordData_1.ForeColor = SystemColors.ControlText;
			_cmdPasswordData_1.Image = Properties.Resources.key_24;
			_cmdPasswordData_1.Location = new Point(320, 419);
			_cmdPasswordData_1.Name = "_cmdPasswordData_1";
			_cmdPasswordData_1.RightToLeft = RightToLeft.No;
			_cmdPasswordData_1.Size = new Size(73, 73);
			_cmdPasswordData_1.TabIndex = 5;
			_cmdPasswordData_1.Text = "Password Data...";
			_cmdPasswordData_1.TextAlign = ContentAlignment.BottomCenter;
			_cmdPasswordData_1.TextImageRelation = TextImageRelation.ImageAboveText;
			ToolTipMain.SetToolTip(_cmdPasswordData_1, "View or edit password and merged data");
			_cmdPasswordData_1.UseVisualStyleBackColor = true;
			_cmdPasswordData_1.Click += cmdPasswordData_Click;
			// 
			// cmdInsertMerged
			// 
			cmdInsertMerged.BackColor = SystemColors.Control;
			cmdInsertMerged.Cursor = Cursors.Default;
			cmdInsertMerged.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cmdInsertMerged.ForeColor = SystemColors.ControlText;
			cmdInsertMerged.Image = Properties.Resources.table_row_add_24;
			cmdInsertMerged.Location = new Point(724, 11);
			cmdInsertMerged.Name = "cmdInsertMerged";
			cmdInsertMerged.RightToLeft = RightToLeft.No;
			cmdInsertMerged.Size = new Size(33, 33);
			cmdInsertMerged.TabIndex = 1;
			cmdInsertMerged.TextAlign = ContentAlignment.BottomCenter;
			cmdInsertMerged.TextImageRelation = TextImageRelation.ImageAboveText;
			ToolTipMain.SetToolTip(cmdInsertMerged, "Insert a new merged row");
			cmdInsertMerged.UseVisualStyleBackColor = true;
			cmdInsertMerged.Click += cmdInsertMerged_Click;
			// 
			// cmdDeleteMerged
			// 
			cmdDeleteMerged.BackColor = SystemColors.Control;
			cmdDeleteMerged.Cursor = Cursors.Default;
			cmdDeleteMerged.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cmdDeleteMerged.ForeColor = SystemColors.ControlText;
			cmdDeleteMerged.Image = Properties.Resources.table_row_delete_24;
			cmdDeleteMerged.Location = new Point(724, 51);
			cmdDeleteMerged.Name = "cmdDeleteMerged";
			cmdDeleteMerged.RightToLeft = RightToLeft.No;
			cmdDeleteMerged.Size = new Size(33, 33);
			cmdDeleteMerged.TabIndex = 2;
			cmdDeleteMerged.TextAlign = ContentAlignment.BottomCenter;
			cmdDeleteMerged.TextImageRelation = TextImageRelation.ImageAboveText;
			ToolTipMain.SetToolTip(cmdDeleteMerged, "Delete the selected merged row(s)");
			cmdDeleteMerged.UseVisualStyleBackColor = true;
			cmdDeleteMerged.Click += cmdDeleteMerged_Click;
			// 
			// cmdMoveUpMerged
			// 
			cmdMoveUpMerged.BackColor = SystemColors.Control;
			cmdMoveUpMerged.Cursor = Cursors.Default;
			cmdMoveUpMerged.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cmdMoveUpMerged.ForeColor = SystemColors.ControlText;
			cmdMoveUpMerged.Image = Properties.Resources.symbol_arrow_up_24;
			cmdMoveUpMerged.Location = new Point(724, 99);
			cmdMoveUpMerged.Name = "cmdMoveUpMerged";
			cmdMoveUpMerged.RightToLeft = RightToLeft.No;
			cmdMoveUpMerged.Size = new Size(33, 33);
			cmdMoveUpMerged.TabIndex = 3;
			cmdMoveUpMerged.TextAlign = ContentAlignment.BottomCenter;
			cmdMoveUpMerged.TextImageRelation = TextImageRelation.ImageAboveText;
			ToolTipMain.SetToolTip(cmdMoveUpMerged, "Move the selected merged row(s) up");
			cmdMoveUpMerged.UseVisualStyleBackColor = true;
			cmdMoveUpMerged.Click += cmdMoveUpMerged_Click;
			// 
			// cmdMoveDownMerged
			// 
			cmdMoveDownMerged.BackColor = SystemColors.Control;
			cmdMoveDownMerged.Cursor = Cursors.Default;
			cmdMoveDownMerged.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cmdMoveDownMerged.ForeColor = SystemColors.ControlText;
			cmdMoveDownMerged.Image = Properties.Resources.symbol_arrow_down_24;
			cmdMoveDownMerged.Location = new Point(724, 139);
			cmdMoveDownMerged.Name = "cmdMoveDownMerged";
			cmdMoveDownMerged.RightToLeft = RightToLeft.No;
			cmdMoveDownMerged.Size = new Size(33, 33);
			cmdMoveDownMerged.TabIndex = 4;
			cmdMoveDownMerged.TextAlign = ContentAlignment.BottomCenter;
			cmdMoveDownMerged.TextImageRelation = TextImageRelation.ImageAboveText;
			ToolTipMain.SetToolTip(cmdMoveDownMerged, "Move the selected merged row(s) down");
			cmdMoveDownMerged.UseVisualStyleBackColor = true;
			cmdMoveDownMerged.Click += cmdMoveDownMerged_Click;
			// 
			// cmdMoveDownPassIn
			// 
			cmdMoveDownPassIn.BackColor = SystemColors.Control;
			cmdMoveDownPassIn.Cursor = Cursors.Default;
			cmdMoveDownPassIn.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cmdMoveDownPassIn.ForeColor = SystemColors.ControlText;
			cmdMoveDownPassIn.Image = Properties.Resources.symbol_arrow_down_24;
			cmdMoveDownPassIn.Location = new Point(724, 139);
			cmdMoveDownPassIn.Name = "cmdMoveDownPassIn";
			cmdMoveDownPassIn.RightToLeft = RightToLeft.No;
			cmdMoveDownPassIn.Size = new Size(33, 33);
			cmdMoveDownPassIn.TabIndex = 4;
			cmdMoveDownPassIn.TextAlign = ContentAlignment.BottomCenter;
			ToolTipMain.SetToolTip(cmdMoveDownPassIn, "Move the selected pass-in row(s) down");
			cmdMoveDownPassIn.UseVisualStyleBackColor = true;
			cmdMoveDownPassIn.Click += cmdMoveDownPassIn_Click;
			// 
			// cmdMoveUpPassIn
			// 
			cmdMoveUpPassIn.BackColor = SystemColors.Control;
			cmdMoveUpPassIn.Cursor = Cursors.Default;
			cmdMoveUpPassIn.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cmdMoveUpPassIn.ForeColor = SystemColors.ControlText;
			cmdMoveUpPassIn.Image = Properties.Resources.symbol_arrow_up_24;
			cmdMoveUpPassIn.Location = new Point(724, 99);
			cmdMoveUpPassIn.Name = "cmdMoveUpPassIn";
			cmdMoveUpPassIn.RightToLeft = RightToLeft.No;
			cmdMoveUpPassIn.Size = new Size(33, 33);
			cmdMoveUpPassIn.TabIndex = 3;
			cmdMoveUpPassIn.TextAlign = ContentAlignment.BottomCenter;
			ToolTipMain.SetToolTip(cmdMoveUpPassIn, "Move the selected pass-in row(s) up");
			cmdMoveUpPassIn.UseVisualStyleBackColor = true;
			cmdMoveUpPassIn.Click += cmdMoveUpPassIn_Click;
			// 
			// cmdDeletePassIn
			// 
			cmdDeletePassIn.BackColor = SystemColors.Control;
			cmdDeletePassIn.Cursor = Cursors.Default;
			cmdDeletePassIn.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cmdDeletePassIn.ForeColor = SystemColors.ControlText;
			cmdDeletePassIn.Image = Properties.Resources.table_row_delete_24;
			cmdDeletePassIn.Location = new Point(724, 51);
			cmdDeletePassIn.Name = "cmdDeletePassIn";
			cmdDeletePassIn.RightToLeft = RightToLeft.No;
			cmdDeletePassIn.Size = new Size(33, 33);
			cmdDeletePassIn.TabIndex = 2;
			cmdDeletePassIn.TextAlign = ContentAlignment.BottomCenter;
			ToolTipMain.SetToolTip(cmdDeletePassIn, "Delete the selected pass-in row(s)");
			cmdDeletePassIn.UseVisualStyleBackColor = true;
			cmdDeletePassIn.Click += cmdDeletePassIn_Click;
			// 
			// cmdInsertPassIn
			// 
			cmdInsertPassIn.BackColor = SystemColors.Control;
			cmdInsertPassIn.Cursor = Cursors.Default;
			cmdInsertPassIn.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cmdInsertPassIn.ForeColor = SystemColors.ControlText;
			cmdInsertPassIn.Image = Properties.Resources.table_row_add_24;
			cmdInsertPassIn.Location = new Point(724, 11);
			cmdInsertPassIn.Name = "cmdInsertPassIn";
			cmdInsertPassIn.RightToLeft = RightToLeft.No;
			cmdInsertPassIn.Size = new Size(33, 33);
			cmdInsertPassIn.TabIndex = 1;
			cmdInsertPassIn.TextAlign = ContentAlignment.BottomCenter;
			ToolTipMain.SetToolTip(cmdInsertPassIn, "Insert a new pass-in row");
			cmdInsertPassIn.UseVisualStyleBackColor = true;
			cmdInsertPassIn.Click += cmdInsertPassIn_Click;
			// 
			// ctlPwdLabelsFormat
			// 
			{
				ctlPwdLabelsFormat.AutoSize = true;
				ctlPwdLabelsFormat.Label = "Format";
			}
			ctlPwdLabelsFormat.Location = new Point(143, 334);
			ctlPwdLabelsFormat.Name = "ctlPwdLabelsFormat";
			ctlPwdLabelsFormat.ShowLabel = false;
			ctlPwdLabelsFormat.Size = new Size(33, 33);
			ctlPwdLabelsFormat.TabIndex = 8;
			ToolTipMain.SetToolTip(ctlPwdLabelsFormat, "Format");
			// 
			// cmdAdvanced
			// 
			cmdAdvanced.BackColor = SystemColors.Control;
			cmdAdvanced.Cursor = Cursors.Default;
			cmdAdvanced.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cmdAdvanced.ForeColor = SystemColors.ControlText;
			cmdAdvanced.Location = new Point(88, 544);
			cmdAdvanced.Name = "cmdAdvanced";
			cmdAdvanced.RightToLeft = RightToLeft.No;
			cmdAdvanced.Size = new Size(89, 25);
			cmdAdvanced.TabIndex = 3;
			cmdAdvanced.Text = "&Advanced...";
			cmdAdvanced.UseVisualStyleBackColor = true;
			cmdAdvanced.Click += cmdAdvanced_Click;
			// 
			// cmdPreview
			// 
			cmdPreview.BackColor = SystemColors.Control;
			cmdPreview.Cursor = Cursors.Default;
			cmdPreview.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cmdPreview.ForeColor = SystemColors.ControlText;
			cmdPreview.Location = new Point(488, 544);
			cmdPreview.Name = "cmdPreview";
			cmdPreview.RightToLeft = RightToLeft.No;
			cmdPreview.Size = new Size(89, 25);
			cmdPreview.TabIndex = 4;
			cmdPreview.Text = "&Preview";
			cmdPreview.UseVisualStyleBackColor = true;
			cmdPreview.Click += cmdPreview_Click;
			// 
			// cmdCancel
			// 
			cmdCancel.BackColor = SystemColors.Control;
			cmdCancel.Cursor = Cursors.Default;
			cmdCancel.DialogResult = DialogResult.Cancel;
			cmdCancel.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cmdCancel.ForeColor = SystemColors.ControlText;
			cmdCancel.Location = new Point(696, 544);
			cmdCancel.Name = "cmdCancel";
			cmdCancel.RightToLeft = RightToLeft.No;
			cmdCancel.Size = new Size(89, 25);
			cmdCancel.TabIndex = 6;
			cmdCancel.Text = "&Cancel";
			cmdCancel.UseVisualStyleBackColor = true;
			// 
			// cmdOK
			// 
			cmdOK.BackColor = SystemColors.Control;
			cmdOK.Cursor = Cursors.Default;
			cmdOK.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cmdOK.ForeColor = SystemColors.ControlText;
			cmdOK.Location = new Point(592, 544);
			cmdOK.Name = "cmdOK";
			cmdOK.RightToLeft = RightToLeft.No;
			cmdOK.Size = new Size(89, 25);
			cmdOK.TabIndex = 5;
			cmdOK.Text = "&OK";
			cmdOK.UseVisualStyleBackColor = true;
			cmdOK.Click += cmdOK_Click;
			// 
			// tabSettings
			// 
			tabSettings.Controls.Add(tabPage1);
			tabSettings.Controls.Add(tabPage2);
			tabSettings.Controls.Add(tabPage3);
			tabSettings.Controls.Add(tabPage4);
			tabSettings.Controls.Add(tabPage5);
			tabSettings.Controls.Add(tabPage6);
			tabSettings.Location = new Point(8, 8);
			tabSettings.Name = "tabSettings";
			tabSettings.SelectedIndex = 0;
			tabSettings.Size = new Size(777, 529);
			tabSettings.TabIndex = 0;
			tabSettings.Selected += tabSettings_Selected;
			// 
			// tabPage1
			// 
			tabPage1.BackColor = SystemColors.Control;
			tabPage1.Controls.Add(ctlHeader2);
			tabPage1.Controls.Add(ctlFooter);
			tabPage1.Controls.Add(ctlHeader1);
			tabPage1.Location = new Point(4, 22);
			tabPage1.Name = "tabPage1";
			tabPage1.Size = new Size(769, 503);
			tabPage1.TabIndex = 0;
			tabPage1.Text = "Start Question Text";
			// 
			// ctlHeader2
			// 
			{
				ctlHeader2.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
				ctlHeader2.Label = "Header 2";
			}
			ctlHeader2.Location = new Point(4, 179);
			ctlHeader2.Name = "ctlHeader2";
			ctlHeader2.PreviewableForm = null;
			ctlHeader2.SaveValFunc = null;
			ctlHeader2.Size = new Size(760, 145);
			ctlHeader2.TabIndex = 1;
			// 
			// ctlFooter
			// 
			{
				ctlFooter.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
				ctlFooter.Label = "Footer";
			}
			ctlFooter.Location = new Point(4, 339);
			ctlFooter.Name = "ctlFooter";
			ctlFooter.PreviewableForm = null;
			ctlFooter.SaveValFunc = null;
			ctlFooter.Size = new Size(760, 145);
			ctlFooter.TabIndex = 2;
			// 
			// ctlHeader1
			// 
			{
				ctlHeader1.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
				ctlHeader1.Label = "Header 1";
			}
			ctlHeader1.Location = new Point(4, 19);
			ctlHeader1.Name = "ctlHeader1";
			ctlHeader1.PreviewableForm = null;
			ctlHeader1.SaveValFunc = null;
			ctlHeader1.Size = new Size(760, 145);
			ctlHeader1.TabIndex = 0;
			// 
			// tabPage2
			// 
			tabPage2.BackColor = SystemColors.Control;
			tabPage2.Controls.Add(lblFormat);
			tabPage2.Controls.Add(fpPwd);
			tabPage2.Controls.Add(cboPwdFieldsAlign);
			tabPage2.Controls.Add(ctlPwdLabelsFormat);
			tabPage2.Controls.Add(cmdEditPasswordLabel);
			tabPage2.Controls.Add(cmdInsertPwd);
			tabPage2.Controls.Add(cmdDeletePwd);
			tabPage2.Controls.Add(cmdMoveUpPwd);
			tabPage2.Controls.Add(cmdMoveDownPwd);
			tabPage2.Controls.Add(_cmdPasswordData_0);
			tabPage2.Controls.Add(txtPasswordLabel);
			tabPage2.Controls.Add(lblPwdFieldsAlign);
			tabPage2.Controls.Add(lblPwdLabelsFormatNote);
			tabPage2.Controls.Add(lblPasswordLabel);
			tabPage2.Location = new Point(4, 22);
			tabPage2.Name = "tabPage2";
			tabPage2.Size = new Size(769, 503);
			tabPage2.TabIndex = 1;
			tabPage2.Text = "Password Fields";
			// 
			// lblFormat
			// 
			lblFormat.Location = new Point(12, 346);
			lblFormat.Name = "lblFormat";
			lblFormat.Size = new Size(129, 13);
			lblFormat.TabIndex = 13;
			lblFormat.Text = "Format";
			lblFormat.TextAlign = ContentAlignment.TopRight;
			// 
			// fpPwd
			// 
			fpPwd.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
			fpPwd.Columns.AddRange(pwdFieldName, pwdDataType, pwdMasked, pwdCaseSensitive);
			fpPwd.GridColor = SystemColors.Control;
			fpPwd.Location = new Point(11, 10);
			fpPwd.Name = "fpPwd";
			fpPwd.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
			fpPwd.Size = new Size(704, 211);
			fpPwd.TabIndex = 0;
			fpPwd.RowsAdded += fpPwd_RowsAdded;
			fpPwd.SelectionChanged += fpPwd_SelectionChanged;
			// 
			// pwdFieldName
			// 
			pwdFieldName.HeaderText = "Field Name";
			pwdFieldName.Name = "pwdFieldName";
			pwdFieldName.SortMode = DataGridViewColumnSortMode.NotSortable;
			pwdFieldName.Width = 212;
			// 
			// pwdDataType
			// 
			pwdDataType.HeaderText = "Data Type";
			pwdDataType.Name = "pwdDataType";
			pwdDataType.Width = 150;
			// 
			// pwdMasked
			// 
			pwdMasked.HeaderText = "Masked";
			pwdMasked.Name = "pwdMasked";
			pwdMasked.Width = 138;
			// 
			// pwdCaseSensitive
			// 
			pwdCaseSensitive.HeaderText = "Case Sensitive";
			pwdCaseSensitive.Name = "pwdCaseSensitive";
			pwdCaseSensitive.Width = 138;
			// 
			// cboPwdFieldsAlign
			// 
			cboPwdFieldsAlign.BackColor = SystemColors.Window;
			cboPwdFieldsAlign.Cursor = Cursors.Default;
			cboPwdFieldsAlign.DropDownStyle = ComboBoxStyle.DropDownList;
			cboPwdFieldsAlign.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cboPwdFieldsAlign.ForeColor = SystemColors.WindowText;
			cboPwdFieldsAlign.Items.AddRange(new object[] { "", "Left", "Center", "Right" });
			cboPwdFieldsAlign.Location = new Point(143, 387);
			cboPwdFieldsAlign.Name = "cboPwdFieldsAlign";
			cboPwdFieldsAlign.RightToLeft = RightToLeft.No;
			cboPwdFieldsAlign.Size = new Size(65, 21);
			cboPwdFieldsAlign.TabIndex = 11;
			// 
			// txtPasswordLabel
			// 
			txtPasswordLabel.BracketHighlightingInclusive = true;
			txtPasswordLabel.BracketHighlightingVisible = true;
			txtPasswordLabel.Document = new ActiproSoftware.SyntaxEditor.Document();
			txtPasswordLabel.HideSelection = true;
			txtPasswordLabel.IndicatorMarginVisible = false;
			txtPasswordLabel.Location = new Point(143, 245);
			txtPasswordLabel.Name = "txtPasswordLabel";
			txtPasswordLabel.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.None;
			txtPasswordLabel.SelectionMarginWidth = 5;
			txtPasswordLabel.Size = new Size(572, 74);
			txtPasswordLabel.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
			txtPasswordLabel.TabIndex = 6;
			txtPasswordLabel.WordWrap = ActiproSoftware.SyntaxEditor.WordWrapType.Word;
			txtPasswordLabel.Leave += txtPasswordLabel_Leave;
			// 
			// lblPwdFieldsAlign
			// 
			lblPwdFieldsAlign.BackColor = SystemColors.Control;
			lblPwdFieldsAlign.Cursor = Cursors.Default;
			lblPwdFieldsAlign.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			lblPwdFieldsAlign.ForeColor = SystemColors.ControlText;
			lblPwdFieldsAlign.Location = new Point(12, 391);
			lblPwdFieldsAlign.Name = "lblPwdFieldsAlign";
			lblPwdFieldsAlign.RightToLeft = RightToLeft.No;
			lblPwdFieldsAlign.Size = new Size(129, 17);
			lblPwdFieldsAlign.TabIndex = 10;
			lblPwdFieldsAlign.Text = "Justify Password Fields ";
			lblPwdFieldsAlign.TextAlign = ContentAlignment.TopRight;
			// 
			// lblPwdLabelsFormatNote
			// 
			lblPwdLabelsFormatNote.BackColor = SystemColors.Control;
			lblPwdLabelsFormatNote.Cursor = Cursors.Default;
			lblPwdLabelsFormatNote.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			lblPwdLabelsFormatNote.ForeColor = SystemColors.ControlText;
			lblPwdLabelsFormatNote.Location = new Point(185, 347);
			lblPwdLabelsFormatNote.Name = "lblPwdLabelsFormatNote";
			lblPwdLabelsFormatNote.RightToLeft = RightToLeft.No;
			lblPwdLabelsFormatNote.Size = new Size(434, 17);
			lblPwdLabelsFormatNote.TabIndex = 9;
			lblPwdLabelsFormatNote.Text = "(applies to all password labels)";
			// 
			// lblPasswordLabel
			// 
			lblPasswordLabel.BackColor = SystemColors.Control;
			lblPasswordLabel.Cursor = Cursors.Default;
			lblPasswordLabel.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			lblPasswordLabel.ForeColor = SystemColors.ControlText;
			lblPasswordLabel.Location = new Point(12, 276);
			lblPasswordLabel.Name = "lblPasswordLabel";
			lblPasswordLabel.RightToLeft = RightToLeft.No;
			lblPasswordLabel.Size = new Size(129, 17);
			lblPasswordLabel.TabIndex = 5;
			lblPasswordLabel.Text = "Selected Password Label ";
			lblPasswordLabel.TextAlign = ContentAlignment.TopRight;
			// 
			// tabPage3
			// 
			tabPage3.BackColor = SystemColors.Control;
			tabPage3.Controls.Add(fpMerged);
			tabPage3.Controls.Add(_cmdPasswordData_1);
			tabPage3.Controls.Add(cmdInsertMerged);
			tabPage3.Controls.Add(cmdDeleteMerged);
			tabPage3.Controls.Add(cmdMoveUpMerged);
			tabPage3.Controls.Add(cmdMoveDownMerged);
			tabPage3.Location = new Point(4, 22);
			tabPage3.Name = "tabPage3";
			tabPage3.Size = new Size(769, 503);
			tabPage3.TabIndex = 2;
			tabPage3.Text = "Merged Fields";
			// 
			// fpMerged
			// 
			fpMerged.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
			fpMerged.Columns.AddRange(mergedFieldName, mergedDataType, mergedComment);
			fpMerged.GridColor = SystemColors.Control;
			fpMerged.Location = new Point(11, 10);
			fpMerged.Name = "fpMerged";
			fpMerged.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
			fpMerged.Size = new Size(704, 400);
			fpMerged.TabIndex = 0;
			fpMerged.RowsAdded += fpMerged_RowsAdded;
			// 
			// mergedFieldName
			// 
			mergedFieldName.HeaderText = "Field Name";
			mergedFieldName.Name = "mergedFieldName";
			mergedFieldName.SortMode = DataGridViewColumnSortMode.NotSortable;
			mergedFieldName.Width = 157;
			// 
			// mergedDataType
			// 
			mergedDataType.HeaderText = "Data Type";
			mergedDataType.Name = "mergedDataType";
			mergedDataType.Width = 150;
			// 
			// mergedComment
			// 
			mergedComment.HeaderText = "Comment (optional)";
			mergedComment.Name = "mergedComment";
			mergedComment.SortMode = DataGridViewColumnSortMode.NotSortable;
			mergedComment.Width = 331;
			// 
			// tabPage4
			// 
			tabPage4.BackColor = SystemColors.Control;
			tabPage4.Controls.Add(fpPassIn);
			tabPage4.Controls.Add(cmdMoveDownPassIn);
			tabPage4.Controls.Add(cmdMoveUpPassIn);
			tabPage4.Controls.Add(cmdDeletePassIn);
			tabPage4.Controls.Add(cmdInsertPassIn);
			tabPage4.Location = new Point(4, 22);
			tabPage4.Name = "tabPage4";
			tabPage4.Size = new Size(769, 503);
			tabPage4.TabIndex = 3;
			tabPage4.Text = "Pass-In Fields";
			// 
			// fpPassIn
			// 
			fpPassIn.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
			fpPassIn.Columns.AddRange(passinFieldName, passinDataType, passinComment);
			fpPassIn.GridColor = SystemColors.Control;
			fpPassIn.Location = new Point(11, 10);
			fpPassIn.Name = "fpPassIn";
			fpPassIn.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
			fpPassIn.Size = new Size(704, 482);
			fpPassIn.TabIndex = 0;
			fpPassIn.RowsAdded += fpPassIn_RowsAdded;
			// 
			// passinFieldName
			// 
			passinFieldName.HeaderText = "Field Name";
			passinFieldName.Name = "passinFieldName";
			passinFieldName.SortMode = DataGridViewColumnSortMode.NotSortable;
			passinFieldName.Width = 157;
			// 
			// passinDataType
			// 
			passinDataType.HeaderText = "Data Type";
			passinDataType.Name = "passinDataType";
			passinDataType.Width = 150;
			// 
			// passinComment
			// 
			passinComment.HeaderText = "Comment (optional)";
			passinComment.Name = "passinComment";
			passinComment.SortMode = DataGridViewColumnSortMode.NotSortable;
			passinComment.Width = 331;
			// 
			// tabPage5
			// 
			tabPage5.BackColor = SystemColors.Control;
			tabPage5.Controls.Add(fraRespDefinedPwds);
			tabPage5.Controls.Add(fraCookies);
			tabPage5.Controls.Add(fraQuestWidth);
			tabPage5.Location = new Point(4, 22);
			tabPage5.Name = "tabPage5";
			tabPage5.Size = new Size(769, 503);
			tabPage5.TabIndex = 4;
			tabPage5.Text = "Settings";
			// 
			// fraRespDefinedPwds
			// 
			fraRespDefinedPwds.Controls.Add(chkAllowRespDefinedPwds);
			fraRespDefinedPwds.Controls.Add(txtRespDefinedPwdMin);
			fraRespDefinedPwds.Controls.Add(lblAllowRespDefinedPwdsNote);
			fraRespDefinedPwds.Controls.Add(lblRespDefinedPwdMin);
			fraRespDefinedPwds.Location = new Point(3, 147);
			fraRespDefinedPwds.Name = "fraRespDefinedPwds";
			fraRespDefinedPwds.Size = new Size(665, 107);
			fraRespDefinedPwds.TabIndex = 2;
			fraRespDefinedPwds.TabStop = false;
			fraRespDefinedPwds.Text = "Respondent-Defined Passwords";
			// 
			// chkAllowRespDefinedPwds
			// 
			chkAllowRespDefinedPwds.BackColor = SystemColors.Control;
			chkAllowRespDefinedPwds.Cursor = Cursors.Default;
			chkAllowRespDefinedPwds.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			chkAllowRespDefinedPwds.ForeColor = SystemColors.ControlText;
			chkAllowRespDefinedPwds.Location = new Point(24, 24);
			chkAllowRespDefinedPwds.Name = "chkAllowRespDefinedPwds";
			chkAllowRespDefinedPwds.RightToLeft = RightToLeft.No;
			chkAllowRespDefinedPwds.Size = new Size(297, 17);
			chkAllowRespDefinedPwds.TabIndex = 0;
			chkAllowRespDefinedPwds.Text = "Allow respondents to define their own passwords";
			chkAllowRespDefinedPwds.UseVisualStyleBackColor = true;
			chkAllowRespDefinedPwds.CheckStateChanged += chkAllowRespDefinedPwds_CheckStateChanged;
			// 
			// txtRespDefinedPwdMin
			// 
			txtRespDefinedPwdMin.Location = new Point(176, 51);
			txtRespDefinedPwdMin.MaxLength = 3;
			txtRespDefinedPwdMin.Name = "txtRespDefinedPwdMin";
			txtRespDefinedPwdMin.Size = new Size(81, 20);
			txtRespDefinedPwdMin.TabIndex = 3;
			txtRespDefinedPwdMin.Text = "0";
			// 
			// lblAllowRespDefinedPwdsNote
			// 
			lblAllowRespDefinedPwdsNote.BackColor = SystemColors.Control;
			lblAllowRespDefinedPwdsNote.Cursor = Cursors.Default;
			lblAllowRespDefinedPwdsNote.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			lblAllowRespDefinedPwdsNote.ForeColor = SystemColors.ControlText;
			lblAllowRespDefinedPwdsNote.Location = new Point(327, 25);
			lblAllowRespDefinedPwdsNote.Name = "lblAllowRespDefinedPwdsNote";
			lblAllowRespDefinedPwdsNote.RightToLeft = RightToLeft.No;
			lblAllowRespDefinedPwdsNote.Size = new Size(332, 17);
			lblAllowRespDefinedPwdsNote.TabIndex = 1;
			lblAllowRespDefinedPwdsNote.Text = "(Note: respondent-defined passwords are not case sensitive)";
			// 
			// lblRespDefinedPwdMin
			// 
			lblRespDefinedPwdMin.BackColor = SystemColors.Control;
			lblRespDefinedPwdMin.Cursor = Cursors.Default;
			lblRespDefinedPwdMin.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			lblRespDefinedPwdMin.ForeColor = SystemColors.ControlText;
			lblRespDefinedPwdMin.Location = new Point(56, 53);
			lblRespDefinedPwdMin.Name = "lblRespDefinedPwdMin";
			lblRespDefinedPwdMin.RightToLeft = RightToLeft.No;
			lblRespDefinedPwdMin.Size = new Size(113, 17);
			lblRespDefinedPwdMin.TabIndex = 2;
			lblRespDefinedPwdMin.Text = "Min Size (characters)";
			lblRespDefinedPwdMin.TextAlign = ContentAlignment.TopRight;
			// 
			// fraCookies
			// 
			fraCookies.Controls.Add(chkAllowCookieRestart);
			fraCookies.Location = new Point(3, 83);
			fraCookies.Name = "fraCookies";
			fraCookies.Size = new Size(665, 57);
			fraCookies.TabIndex = 1;
			fraCookies.TabStop = false;
			fraCookies.Text = "Cookie-based Restart";
			// 
			// chkAllowCookieRestart
			// 
			chkAllowCookieRestart.BackColor = SystemColors.Control;
			chkAllowCookieRestart.Cursor = Cursors.Default;
			chkAllowCookieRestart.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			chkAllowCookieRestart.ForeColor = SystemColors.ControlText;
			chkAllowCookieRestart.Location = new Point(24, 24);
			chkAllowCookieRestart.Name = "chkAllowCookieRestart";
			chkAllowCookieRestart.RightToLeft = RightToLeft.No;
			chkAllowCookieRestart.Size = new Size(362, 17);
			chkAllowCookieRestart.TabIndex = 0;
			chkAllowCookieRestart.Text = "Use cookies to allow respondents to restart the survey";
			chkAllowCookieRestart.UseVisualStyleBackColor = true;
			// 
			// fraQuestWidth
			// 
			fraQuestWidth.Controls.Add(ctlQuestWidth);
			fraQuestWidth.Controls.Add(lblQuestWidth);
			fraQuestWidth.Location = new Point(3, 11);
			fraQuestWidth.Name = "fraQuestWidth";
			fraQuestWidth.Size = new Size(321, 65);
			fraQuestWidth.TabIndex = 0;
			fraQuestWidth.TabStop = false;
			fraQuestWidth.Text = "Question Width";
			// 
			// ctlQuestWidth
			// 
			ctlQuestWidth.Location = new Point(136, 26);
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
			lblQuestWidth.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			lblQuestWidth.ForeColor = SystemColors.ControlText;
			lblQuestWidth.Location = new Point(8, 28);
			lblQuestWidth.Name = "lblQuestWidth";
			lblQuestWidth.RightToLeft = RightToLeft.No;
			lblQuestWidth.Size = new Size(121, 17);
			lblQuestWidth.TabIndex = 0;
			lblQuestWidth.Text = "Question Width (pixels)";
			lblQuestWidth.TextAlign = ContentAlignment.TopRight;
			// 
			// tabPage6
			// 
			tabPage6.BackColor = SystemColors.Control;
			tabPage6.Controls.Add(ctrlSkipLogic);
			tabPage6.Location = new Point(4, 22);
			tabPage6.Name = "tabPage6";
			tabPage6.Size = new Size(769, 503);
			tabPage6.TabIndex = 5;
			tabPage6.Text = "Skip Logic";
			// 
			// ctrlSkipLogic
			// 
			ctrlSkipLogic.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			ctrlSkipLogic.HelpContextId = null;
			ctrlSkipLogic.Location = new Point(3, 11);
			ctrlSkipLogic.Name = "ctrlSkipLogic";
			ctrlSkipLogic.Size = new Size(761, 489);
			ctrlSkipLogic.TabIndex = 0;
			// 
			// dataGridViewTextBoxColumn1
			// 
			dataGridViewTextBoxColumn1.HeaderText = "Field Name";
			dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			dataGridViewTextBoxColumn1.Width = 212;
			// 
			// dataGridViewComboBoxColumn1
			// 
			dataGridViewComboBoxColumn1.HeaderText = "Data Type";
			dataGridViewComboBoxColumn1.Name = "dataGridViewComboBoxColumn1";
			dataGridViewComboBoxColumn1.Width = 150;
			// 
			// dataGridViewCheckBoxColumn1
			// 
			dataGridViewCheckBoxColumn1.HeaderText = "Masked";
			dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
			dataGridViewCheckBoxColumn1.Width = 138;
			// 
			// dataGridViewCheckBoxColumn2
			// 
			dataGridViewCheckBoxColumn2.HeaderText = "Case Sensitive";
			dataGridViewCheckBoxColumn2.Name = "dataGridViewCheckBoxColumn2";
			dataGridViewCheckBoxColumn2.Width = 138;
			// 
			// dataGridViewTextBoxColumn2
			// 
			dataGridViewTextBoxColumn2.HeaderText = "Field Name";
			dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
			dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			dataGridViewTextBoxColumn2.Width = 157;
			// 
			// dataGridViewComboBoxColumn2
			// 
			dataGridViewComboBoxColumn2.HeaderText = "Data Type";
			dataGridViewComboBoxColumn2.Name = "dataGridViewComboBoxColumn2";
			dataGridViewComboBoxColumn2.Width = 150;
			// 
			// dataGridViewTextBoxColumn3
			// 
			dataGridViewTextBoxColumn3.HeaderText = "Comment (optional)";
			dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
			dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			dataGridViewTextBoxColumn3.Width = 331;
			// 
			// dataGridViewTextBoxColumn4
			// 
			dataGridViewTextBoxColumn4.HeaderText = "Field Name";
			dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
			dataGridViewTextBoxColumn4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			dataGridViewTextBoxColumn4.Width = 157;
			// 
			// dataGridViewComboBoxColumn3
			// 
			dataGridViewComboBoxColumn3.HeaderText = "Data Type";
			dataGridViewComboBoxColumn3.Name = "dataGridViewComboBoxColumn3";
			dataGridViewComboBoxColumn3.Width = 150;
			// 
			// dataGridViewTextBoxColumn5
			// 
			dataGridViewTextBoxColumn5.HeaderText = "Comment (optional)";
			dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
			dataGridViewTextBoxColumn5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			dataGridViewTextBoxColumn5.Width = 331;
			// 
			// cmdExportForEmail
			// 
			cmdExportForEmail.Anchor = ((AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Left)));
			cmdExportForEmail.BackColor = SystemColors.Control;
			cmdExportForEmail.Cursor = Cursors.Default;
			cmdExportForEmail.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cmdExportForEmail.ForeColor = SystemColors.ControlText;
			cmdExportForEmail.Location = new Point(183, 544);
			cmdExportForEmail.Name = "cmdExportForEmail";
			cmdExportForEmail.RightToLeft = RightToLeft.No;
			cmdExportForEmail.Size = new Size(128, 25);
			cmdExportForEmail.TabIndex = 7;
			cmdExportForEmail.Text = "&Export Email List...";
			cmdExportForEmail.UseVisualStyleBackColor = true;
			cmdExportForEmail.Visible = false;
			cmdExportForEmail.Click += cmdExportForEmail_Click;
			// 
			// dlgQuestionnaireAccessSettings
			// 
			AcceptButton = cmdOK;
			AutoScaleBaseSize = new Size(5, 13);
			BackColor = SystemColors.Control;
			ClientSize = new Size(794, 575);
			ControlBox = false;
			Controls.Add(cmdExportForEmail);
			Controls.Add(cmdAdvanced);
			Controls.Add(cmdPreview);
			Controls.Add(cmdQuickPrintPasswords);
			Controls.Add(cmdHelp);
			Controls.Add(cmdCancel);
			Controls.Add(cmdOK);
			Controls.Add(tabSettings);
			Cursor = Cursors.Default;
			Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "dlgQuestionnaireAccessSettings";
			RightToLeft = RightToLeft.No;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Questionnaire Access and Passwords";
            FormClosing += dlgQuestionnaireAccessSettings_FormClosing;
            HelpRequested += dlgQuestionnaireAccessSettings_HelpRequested;
			tabSettings.ResumeLayout(false);
			tabPage1.ResumeLayout(false);
			tabPage2.ResumeLayout(false);
			tabPage2.PerformLayout();
			((ISupportInitialize) fpPwd).EndInit();
			tabPage3.ResumeLayout(false);
			((ISupportInitialize) fpMerged).EndInit();
			tabPage4.ResumeLayout(false);
			((ISupportInitialize) fpPassIn).EndInit();
			tabPage5.ResumeLayout(false);
			fraRespDefinedPwds.ResumeLayout(false);
			fraRespDefinedPwds.PerformLayout();
			fraCookies.ResumeLayout(false);
			fraQuestWidth.ResumeLayout(false);
			fraQuestWidth.PerformLayout();
			tabPage6.ResumeLayout(false);
			ResumeLayout(false);
		}

        /// <summary>
        /// Both buttons share cmdPasswordData_Click. The array holds them in tab order, password
        /// tab first.
        /// </summary>
        private void InitializecmdPasswordData()
        {
            cmdPasswordData[0] = _cmdPasswordData_0;
            cmdPasswordData[1] = _cmdPasswordData_1;
        }
        
        #region Implements IJintControlProvider
        
        /// <summary>
        /// The explicit interface implementations forward to the form's own ShowDialog overloads,
        /// and ShowForm goes through this interface.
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
        /// Each adapter pairs a control with a fixed identifier string. The list is rebuilt on
        /// every call, so it reflects the tab selected at that moment.
        /// </summary>
        public IEnumerable<IJintControl> GetControls()
        {
            var ctrls = new List<IJintControl>();
            ctrls.Add(new JintWinFormsForm(this, "FormQuestionnaireAccess"));
            ctrls.Add(new JintWinFormsTabControl(tabSettings, "TabsQuestionnaireAccessForm"));
            ctrls.Add(new JintWinFormsButton(cmdHelp, "ButtonHelp"));
            ctrls.Add(new JintWinFormsButton(cmdQuickPrintPasswords, "ButtonPrintPasswords"));
            ctrls.Add(new JintWinFormsButton(cmdAdvanced, "ButtonAdvanced"));
            ctrls.Add(new JintWinFormsButton(cmdExportForEmail, "ButtonExportEmailList"));
            ctrls.Add(new JintWinFormsButton(cmdPreview, "ButtonPreview"));
            ctrls.Add(new JintWinFormsButton(cmdOK, "ButtonOK"));
            ctrls.Add(new JintWinFormsButton(cmdCancel, "ButtonCancel"));
            // Besides the form, the tab control and the bottom buttons, only controls on the
            // selected tab are listed.
            switch (tabSettings.SelectedIndex)
            {
                case StartQuestionTextTab:
                    //TextBoxHeader1Text, TextBoxHeader2Text, TextBoxFooterText
                    ctrls.Add(new LighthouseStudio.Classes.JintClasses.JintWinFormsSyntaxEditor(ctlHeader1.txtText, "TextBoxHeader1Text"));
                    ctrls.Add(new JintWinFormsButton(ctlHeader1.cmdEditText, "ButtonHeader1EditText"));
                    ctrls.Add(new JintWinFormsButton(ctlHeader1.ctlFormat.btFormat, "ButtonHeader1Format"));
                    ctrls.Add(new LighthouseStudio.Classes.JintClasses.JintWinFormsSyntaxEditor(ctlHeader2.txtText, "TextBoxHeader2Text"));
                    ctrls.Add(new JintWinFormsButton(ctlHeader2.cmdEditText, "ButtonHeader2EditText"));
                    ctrls.Add(new JintWinFormsButton(ctlHeader2.ctlFormat.btFormat, "ButtonHeader2Format"));
                    ctrls.Add(new LighthouseStudio.Classes.JintClasses.JintWinFormsSyntaxEditor(ctlFooter.txtText, "TextBoxFooterText"));
                    ctrls.Add(new JintWinFormsButton(ctlFooter.cmdEditText, "ButtonFooterEditText"));
                    ctrls.Add(new JintWinFormsButton(ctlFooter.ctlFormat.btFormat, "ButtonFooterFormat"));
                    break;
                case PasswordsTab:
                    ctrls.Add(new JintWinFormsDataGridView(fpPwd, "GridPassword"));
                    ctrls.Add(new JintWinFormsButton(cmdInsertPwd, "ButtonInsertPasswordRow"));
                    ctrls.Add(new JintWinFormsButton(cmdDeletePwd, "ButtonDeletePasswordRow"));
                    ctrls.Add(new JintWinFormsButton(cmdMoveUpPwd, "ButtonMoveUpPasswordRow"));
                    ctrls.Add(new JintWinFormsButton(cmdMoveDownPwd, "ButtonMoveDownPasswordRow"));
                    ctrls.Add(new LighthouseStudio.Classes.JintClasses.JintWinFormsSyntaxEditor(txtPasswordLabel, "TextBoxPasswordLabel"));
                    ctrls.Add(new JintWinFormsButton(cmdEditPasswordLabel, "ButtonEditPasswordLabel"));
                    ctrls.Add(new JintWinFormsButton(ctlPwdLabelsFormat.btFormat, "ButtonPasswordLabelFormat"));
                    ctrls.Add(new JintWinFormsComboBox(cboPwdFieldsAlign, "ComboBoxPasswordLabelAlignment"));
                    ctrls.Add(new JintWinFormsButton(_cmdPasswordData_0, "ButtonPasswordData"));
                    break;
                case MergedFieldsTab:
                    ctrls.Add(new JintWinFormsDataGridView(fpMerged, "GridMergedField"));
                    ctrls.Add(new JintWinFormsButton(cmdInsertMerged, "ButtonInsertMergedFieldRow"));
                    ctrls.Add(new JintWinFormsButton(cmdDeleteMerged, "ButtonDeleteMergedFieldRow"));
                    ctrls.Add(new JintWinFormsButton(cmdMoveUpMerged, "ButtonMoveUpMergedFieldRow"));
                    ctrls.Add(new JintWinFormsButton(cmdMoveDownMerged, "ButtonMoveDownMergedFieldRow"));
                    ctrls.Add(new JintWinFormsButton(_cmdPasswordData_1, "ButtonMergedFieldData"));
                    break;
                case PassInFieldsTab:
                    ctrls.Add(new JintWinFormsDataGridView(fpPassIn, "GridPassInField"));
                    ctrls.Add(new JintWinFormsButton(cmdInsertPassIn, "ButtonInsertPassInFieldRow"));
                    ctrls.Add(new JintWinFormsButton(cmdDeletePassIn, "ButtonDeletePassInFieldRow"));
                    ctrls.Add(new JintWinFormsButton(cmdMoveUpPassIn, "ButtonMoveUpPassInFieldRow"));
                    ctrls.Add(new JintWinFormsButton(cmdMoveDownPassIn, "ButtonMoveDownPassInFieldRow"));
                    break;
                case SettingsTab:
                    ctrls.Add(new JintWinFormsTextBox(ctlQuestWidth, "TextBoxQuestionWidth"));
                    ctrls.Add(new JintWinFormsCheckBox(chkAllowCookieRestart, "CheckBoxAllowCookieRestart"));
                    ctrls.Add(new JintWinFormsCheckBox(chkAllowRespDefinedPwds, "CheckBoxAllowRespondentDefinedPasswords"));
                    ctrls.Add(new JintWinFormsTextBox(txtRespDefinedPwdMin, "TextBoxRespondentDefinedPasswordMinimum"));
                    break;
                case SkipLogicTab:
                    // The skip editor supplies its own control list.
                    ctrls.AddRange(ctrlSkipLogic.GetControls());
                    break;
            }
            return ctrls;
        }

        #endregion

        /// <summary>
        /// Reports the form's Name for the IJintControlProvider interface.
        /// </summary>
        string IJintControlProvider.Name
        {
            get { return Name; }
        }
    }
}
