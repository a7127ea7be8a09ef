/*
 * Edits one quota question in a modal dialog with three tabs: the cell list with its per-cell
 * editor, the predictive (in-process) counting settings, and skip logic. Row i of lvQuotaCells
 * shows cell i of QuotaQuest.QuotaCells, and m_oSelectedQuotaCells holds the cells the editor
 * panel works on. Most edits are written into the quota as the user makes them. On OK, Verify
 * checks the whole form and Save writes the remaining settings. Two flags stop handlers from
 * running their normal work while code changes controls: m_bRefreshingQuotaCellSettings while the
 * editor loads, and m_bManualQuotaControlTab while tabs or the disqualified-question combo are
 * set. Cells travel through the clipboard as XML and to and from files as a six-column CSV.
 */
using ActiproSoftware.SyntaxEditor;
using LighthouseStudio.Core.Properties;
using LumenWorks.Framework.IO.Csv;
using ZalmeRex.Core;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.Controls;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using System.Xml.Linq;
using WPF.Core;

namespace BRASATEC.ZaldeVia.Forms
{
    /// <summary>
    /// Implements IQuickPrint, so a caller holding this form can print the quota through
    /// QuickPrint. It also implements IJintControlProviderForm, which lets callers list the form's
    /// controls under fixed names through GetControls and show the dialog through the interface.
    /// </summary>
    public class QuotaControlForm : Form, IQuickPrint, IJintControlProviderForm
    {
        /// <summary>
        /// These tab indices follow the order in which the tab pages are added to tabQuotaControl.
        /// GetControls uses the literal values 0, 1 and 2 for the same tabs.
        /// </summary>
        private const int _lCellsTab = 0;
        private const int m_lAdvancedTab = 1;
        private const int m_lSkipLogicTab = 2;
        /// <summary>
        /// Export writes this text as the first line of every file, and import splits it on commas
        /// to get the six column labels a file must carry. Editing the text therefore changes both
        /// the file format and the import check.
        /// </summary>
        private const string m_strCsvHeader = "Value, Cell Name, Cell Limit, Always Qualify, Logic, Comment";
        /// <summary>
        /// Help topic ids. tabQuotaControl_Click chooses one by tab index, and the HelpRequested
        /// handler shows whichever is current.
        /// </summary>
        private const string m_strCellsTabHelpId = "HID_QuotaCellsTab";
        private const string m_strSettingsTabHelpId = "HID_QuotaSettingsTab";
        private const string m_strAdvancedTabHelpId = "PredictiveQuotaControl";
        private const string m_strSkipLogicTabHelpId = "HID_WEB_SKIPS";
        /// <summary>
        /// These indices must follow the item order of cellOrderMethodCombobox set in
        /// InitializeComponent. Reordering those items without updating these constants would map
        /// choices to the wrong ERandType.
        /// </summary>
        private const int _sequentialIndex = 0;
        private const int _leastFillPercentagesIndex = 1;
        private const int _leastFillCountsIndex = 2;
        private const int _randomizeAllIndex = 3;
        private const int _randomizeRangeIndex = 4;
        /// <summary>
        /// Inclusive bounds that Verify applies to the time limit and the completion rate when
        /// predictive control is on. The time-limit box accepts 6 digits, so 999999 is also the
        /// most it can hold. The completion-rate box accepts 3 digits, so a typed 150 gets past the
        /// box and is stopped only by the upper bound of 100 here.
        /// </summary>
        private const int m_lMinTimeLimit = 0;
        private const int m_lMaxTimeLimit = 999999;
        private const int m_lMinCompletionRate = 0;
        private const int m_lMaxCompletionRate = 100;

        /// <summary>
        /// True while code loads values into the cell editor or moves rows. The editor's change
        /// handlers check it and write nothing back to a cell while it is set, so every block that
        /// sets it must clear it again.
        /// </summary>
        private bool m_bRefreshingQuotaCellSettings;
        /// <summary>
        /// True while code changes the tab or the disqualified-question combo itself. While it is
        /// set, tabQuotaControl_Click skips the cell-name check, and
        /// cboDisqualifiedQuestion_SelectedIndexChanged returns without prompting or storing.
        /// </summary>
        private bool m_bManualQuotaControlTab;
        /// <summary>
        /// Names of the study's questions. The Load handler lists them in the disqualified-question
        /// combo and hands them to the skip editor together with the matching types.
        /// </summary>
        private List<string> m_colQuestionNames;
        private List<Modules.EQuestionType.Enum> m_colQuestionTypes;
        /// <summary>
        /// The quota being edited. Handlers write cell changes straight into it as the user works,
        /// and Save writes the form-level settings when OK is pressed.
        /// </summary>
        private QuotaQuestion m_oQuotaQuest;
        /// <summary>
        /// The cells the editor panel works on, rebuilt from the list view's selection. Most editor
        /// handlers act only when it holds exactly one cell. With none or several, the editor is
        /// cleared and disabled.
        /// </summary>
        private QuotaCellArray m_oSelectedQuotaCells;
        /// <summary>
        /// Neither service is used here directly. Both are passed on to the print settings form and
        /// to the skip editor.
        /// </summary>
        private readonly IDialogService _dialogService;
        private readonly ILicenseManager _licenseManager;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip ToolTipMain;
        private BRASATEC.ZaldeVia.Controls.SkipEditor ctrlSkipLogic;
        private System.Windows.Forms.TabPage _tabQuotaControl_Tab1;
        private System.Windows.Forms.TabPage _tabQuotaControl_Tab3;
        private System.Windows.Forms.TabPage _tabQuotaControl_Tab4;
        private System.Windows.Forms.Button cmdRename;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.TabControl tabQuotaControl;
        private System.Windows.Forms.GroupBox fraCellSettings;
        private System.Windows.Forms.Button cmdEditText;
        private System.Windows.Forms.TextBox txtComment;
        private ActiproSoftware.SyntaxEditor.SyntaxEditor txtLogic;
        private System.Windows.Forms.RadioButton optAlwaysQualify;
        private System.Windows.Forms.RadioButton optQualifyIfTrue;
        private System.Windows.Forms.Button cmdVerify;
        private BRASATEC.ZaldeVia.Controls.NameMaskEdit ctrlNameMaskEdit;
        private BRASATEC.ZaldeVia.Components.NumericTextBox ctrlValueNumTextBox;
        private BRASATEC.ZaldeVia.Components.NumericTextBox ctrlLimitNumTextBox;
        private System.Windows.Forms.Label lblCellLimitExceed;
        private System.Windows.Forms.Label lblComment;
        private System.Windows.Forms.Label lblCellLimit;
        private System.Windows.Forms.Label lblCellName;
        private System.Windows.Forms.Label lblCellValue;
        private System.Windows.Forms.GroupBox fraQuotaCells;
        private System.Windows.Forms.ListView lvQuotaCells;
        private System.Windows.Forms.Button cmdQuickPrint;
        private System.Windows.Forms.Button cmdCut;
        private System.Windows.Forms.Button cmdCopy;
        private System.Windows.Forms.Button cmdPaste;
        private System.Windows.Forms.Button cmdMoveDown;
        private System.Windows.Forms.Button cmdMoveUp;
        private System.Windows.Forms.Button cmdDelete;
        private System.Windows.Forms.Button cmdAdd;
        private System.Windows.Forms.GroupBox fraAllowContinue;
        private System.Windows.Forms.CheckBox chkCompletionRate;
        private System.Windows.Forms.CheckBox chkTimeLimit;
        private System.Windows.Forms.RadioButton optInProcess;
        private System.Windows.Forms.RadioButton optCompletes;
        private BRASATEC.ZaldeVia.Components.NumericTextBox ctrlTimeLimitNumTextBox;
        private BRASATEC.ZaldeVia.Components.NumericTextBox ctrlCompletionRateNumTextBox;
        private System.Windows.Forms.Label lblCompletionRatePost;
        private System.Windows.Forms.Label lblCompletionRatePre;
        private System.Windows.Forms.Label lblTimeLimitPost;
        private System.Windows.Forms.Label lblTimeLimitPre;
        private System.Windows.Forms.Label lblInProcess;
        private System.Windows.Forms.Label lblCompletes;
        private System.Windows.Forms.Button cmdImport;
        private System.Windows.Forms.Button cmdExport;
        private System.Windows.Forms.ComboBox cellOrderMethodCombobox;
        private System.Windows.Forms.Label cellOrderMethodLabel;
        private System.Windows.Forms.ComboBox cboRandRangeEnd;
        private System.Windows.Forms.ComboBox cboRandRangeBegin;
        private System.Windows.Forms.Label lblRandRangeEnd;
        private System.Windows.Forms.Label lblRandRangeBegin;
        private System.Windows.Forms.ComboBox cboDisqualifiedQuestion;
        private System.Windows.Forms.Label lblDisqualifiedQuestion;
        private System.Windows.Forms.Panel randomizeSubsetPanel;
        private System.Windows.Forms.GroupBox quotaSettingsGroupBox;

        /// <summary>
        /// Write-only inputs that the Load handler reads, so they must be set before the form is
        /// shown. A null list would make the foreach in Load throw.
        /// </summary>
        public List<string> QuestionNames
        {
            set
            {
                m_colQuestionNames = value;
            }
        }
        public List<Modules.EQuestionType.Enum> QuestionTypes
        {
            set
            {
                m_colQuestionTypes = value;
            }
        }
        /// <summary>
        /// Must be set before the form loads, because the Load handler and nearly every event
        /// handler dereference it without checking for null.
        /// </summary>
        public QuotaQuestion QuotaQuest
        {
            get
            {
                return m_oQuotaQuest;
            }
            set
            {
                m_oQuotaQuest = value;
            }
        }

        /// <summary>
        /// The help topic shown on F1. It is set at load and again on each tab change.
        /// </summary>
        public string HelpContextId { get; set; } = null;
        /// <summary>
        /// Prints this quota into the given file with the given settings. cmdQuickPrint_Click
        /// passes this form to the print settings form as the caller.
        /// </summary>
        public void QuickPrint(IPrintToFile oFile, Hashtable dictSettings)
        {
            m_oQuotaQuest.PrintToFile(oFile, dictSettings, true);
        }
        /// <summary>
        /// Stores the services for the dialogs this form opens later.
        /// </summary>
        public QuotaControlForm(IDialogService dialogService, ILicenseManager licenseManager)
        {
            _dialogService = dialogService;
            _licenseManager = licenseManager;

            // InitializeComponent creates txtLogic and its document, so it must run before the
            // script language is assigned below.
            InitializeComponent();

            // Set language
            txtLogic.Document.Language = (SyntaxLanguage)GlobalVariablesSingleton.BRASATECScriptLanguage;
        }

        /// <summary>
        /// Checks the chosen question type before storing it as the skip target. Invalid types are
        /// refused outright, and unusual targets need the user's confirmation. Refused or declined
        /// choices restore the stored selection.
        /// </summary>
        private void cboDisqualifiedQuestion_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            // The flag is set during Load and while SelectDisqualifiedQuestion restores the stored
            // name. Returning here means a selection made in code is neither checked nor stored
            // again.
            if (m_bManualQuotaControlTab) return;

            int lIdx = 0;
            EQuestionType.Enum wType = EQuestionType.Enum.UNDEFINED;
            QuestionManager oQuestionManager = null;

            if (cboDisqualifiedQuestion.SelectedIndex > -1)
            {
                oQuestionManager = (QuestionManager)GlobalVariablesSingleton.EventManager.GetListener("QuestionManager");
                // When the question manager does not know the name, it gives a negative index. The
                // type checks are then skipped and the name is stored as chosen.
                lIdx = oQuestionManager.GetQuestionIndex(cboDisqualifiedQuestion.Text);

                if (lIdx >= 0)
                {
                    wType = oQuestionManager[lIdx].QuestionType;

                    // Types that can never be a skip target are refused with a message. Unlike the
                    // warnings below, no confirmation is offered.
                    if (!SkipHelpers.IsValidSkipToQuestionType(wType))
                    {
                        MessageBox.Show(EQuestionType.EnumToString(wType) + " questions cannot be the \"Respondents that do not qualify skip to\" question.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        // Puts the combo back on the stored target. That call sets the manual
                        // flag, so the selection change it causes returns at once instead of
                        // running these checks again.
                        SelectDisqualifiedQuestion();
                        return;
                    }
                    else if (wType == EQuestionType.Enum.TERMINATING)
                    {
                        // A terminating question whose status is not TERM_INCOMPLETE triggers a
                        // warning. The user must confirm before it is stored.
                        if ((((TerminatingQuestion)oQuestionManager[lIdx]).TerminationStatus != ETerminationStatus.Enum.TERM_INCOMPLETE) && (MessageBox.Show("Warning: Respondents that do not qualify are typically redirected to a Terminate/Link Question with the status set to \"Disqualified.\" The selected question is not marked as \"Disqualified.\" Are you sure you want to skip to this question?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No))
                        {
                            SelectDisqualifiedQuestion();
                            return;
                        }
                    }
                    else if (MessageBox.Show("Warning: Respondents that do not qualify are typically redirected to a Terminate/Link Question with the status set to \"Disqualified.\" Are you sure you want to skip to the selected " + EQuestionType.EnumToString(wType) + " question?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                    {
                        SelectDisqualifiedQuestion();
                        return;
                    }
                }

                // Only a choice that passed every check, or that the user confirmed, is stored on
                // the quota.
                m_oQuotaQuest.DisqualifiedQuestion = cboDisqualifiedQuestion.Text;
            }
            else
            {
                // With nothing selected, the quota stores an empty string as its
                // disqualified-question target.
                m_oQuotaQuest.DisqualifiedQuestion = "";
            }
        }

        /// <summary>
        /// Stores the chosen begin cell by name. Verify later checks that a begin cell is set and
        /// that it comes before the end cell.
        /// </summary>
        private void cboRandRangeBegin_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            if (cboRandRangeBegin.SelectedIndex > -1)
            {
                m_oQuotaQuest.BeginRandomCell = cboRandRangeBegin.Text;
            }
            else
            {
                m_oQuotaQuest.BeginRandomCell = "";
            }
        }

        /// <summary>
        /// Counterpart of the begin handler for the end cell of the randomized range.
        /// </summary>
        private void cboRandRangeEnd_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            if (cboRandRangeEnd.SelectedIndex > -1)
            {
                m_oQuotaQuest.EndRandomCell = cboRandRangeEnd.Text;
            }
            else
            {
                m_oQuotaQuest.EndRandomCell = "";
            }
        }

        /// <summary>
        /// Enables or disables the completion-rate box and its two labels together with the check
        /// box.
        /// </summary>
        private void chkCompletionRate_CheckStateChanged(System.Object sender, System.EventArgs e)
        {
            EnableCompletionRateSecondary(chkCompletionRate.Checked);
        }

        /// <summary>
        /// Same pattern for the time-limit box and its labels.
        /// </summary>
        private void chkTimeLimit_CheckStateChanged(System.Object sender, System.EventArgs e)
        {
            EnableTimeLimitSecondary(chkTimeLimit.Checked);
        }

        /// <summary>
        /// Adds one cell, registered with the name manager under a name built from the base
        /// NewQuotaCell, and gives it the next free value. Order matters: the pending name is
        /// checked, the editor is saved into the current cell, and only then is the selection read
        /// to pick the insert position.
        /// </summary>
        private void cmdAdd_Click(object sender, System.EventArgs e)
        {
            int idx, value;
            QuotaCell oQuotaCell = null;
            string strName = "";
            string strMangledName = "";

            // When the pending name is invalid, the current cell stays selected so the user can
            // correct it. The call already showed the reason.
            if (!VerifyCurrentQuotaCellName(true))
            {
                return;
            }

            SaveCurrentQuotaCellSelection();

            if (m_oSelectedQuotaCells.Count > 0)
            {
                oQuotaCell = m_oSelectedQuotaCells[m_oSelectedQuotaCells.Count - 1];
                // A new cell goes directly after the last selected cell, and its value is taken
                // from that cell's value. With no selection, the cell is appended and its value
                // follows the last cell's value.
                idx = m_oQuotaQuest.QuotaCells.NameToIdx(oQuotaCell.Name) + 1;
                value = oQuotaCell.Value;
            }
            else
            {
                // With three cells and nothing selected, idx is 3 and the value search starts from
                // the third cell's value. With an empty list it starts from 0, so the first cell
                // gets value 1.
                idx = m_oQuotaQuest.QuotaCells.Count;
                value = 0;
                if (idx != 0)
                    value = m_oQuotaQuest.QuotaCells[idx - 1].Value;
            }

            NameManager oNameManager = (NameManager)GlobalVariablesSingleton.EventManager.GetListener("NameManager");
            // On failure, the name manager leaves the reason in strName, which the message shows.
            // On success, strMangledName holds the name that was actually registered.
            if (!oNameManager.AddMangleIfVerified("NewQuotaCell", ENameType.Enum.QUOTA_CELL, ref strName, ref strMangledName))
            {
                MessageBox.Show("The add failed for the following reason: \n\n" + strName, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            oQuotaCell = new QuotaCell();
            oQuotaCell.Name = strMangledName;
            // An unset value is held as -1. Clamping it to 0 makes the search start at 1.
            if (value < 0)
                value = 0;
            // For example, if the selected cell's value is 5 and 6 is already taken, the new cell
            // gets 7.
            oQuotaCell.Value = GetNextQuotaCellValue(value);

            // The quota and the list view are both inserted at the same index. This keeps row i
            // showing cell i, which the NameToIdx row lookups in the handlers rely on.
            m_oQuotaQuest.QuotaCells.Insert(oQuotaCell, idx);
            InsertInQuotaCellView(idx, oQuotaCell);
            // The new cell becomes the only selection, so the name box that receives focus below
            // edits it.
            QuotaCellViewUnselectAll();
            m_oSelectedQuotaCells.RemoveAll();
            lvQuotaCells.Items[idx].Selected = true;
            m_oSelectedQuotaCells.Add(oQuotaCell);
            // Loads the new cell into the editor under the refreshing flag. It must follow the
            // selection change so that the editor shows the new cell and not the old one.
            RefreshQuotaCellSettings();

            // Selecting the whole generated name lets the first keystroke replace it.
            ctrlNameMaskEdit.Focus();
            ctrlNameMaskEdit.SelStart = 0;
            ctrlNameMaskEdit.SelLength = ctrlNameMaskEdit.Text.Length;

            // Rebuilds the begin and end lists so the new cell can be picked as a range endpoint.
            SelectRandRange();
        }

        /// <summary>
        /// Setting DialogResult closes the modal dialog. The button's own DialogResult is also
        /// Cancel in InitializeComponent.
        /// </summary>
        private void cmdCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// The pending name is checked and the editor saved first, so the copied XML carries the
        /// cell's latest fields.
        /// </summary>
        private void cmdCopy_Click(object sender, System.EventArgs e)
        {
            if (!VerifyCurrentQuotaCellName(true))
            {
                return;
            }

            SaveCurrentQuotaCellSelection();

            // An empty selection only beeps, and nothing is placed on the clipboard.
            if (m_oSelectedQuotaCells.Count < 1)
            {
                SystemSounds.Beep.Play();
                return;
            }

            CopySelectedQuotaCells();
        }

        private void cmdCut_Click(object sender, System.EventArgs e)
        {
            if (!VerifyCurrentQuotaCellName(true))
            {
                return;
            }

            SaveCurrentQuotaCellSelection();

            if (m_oSelectedQuotaCells.Count < 1)
            {
                SystemSounds.Beep.Play();
                return;
            }

            // The previous clipboard contents are kept so they can be put back if the deletion is
            // declined after the copy has already replaced them.
            IDataObject oContentsOld = Clipboard.GetDataObject();

            // Deletion is tried only after the copy succeeded, so a failed copy never loses cells.
            if (CopySelectedQuotaCells())
            {
                // DeleteSelectedQuotaCells returns false only when the user refuses the
                // randomization-range warning. In that case the cut leaves both the cells and the
                // old clipboard contents as they were.
                if (!DeleteSelectedQuotaCells())
                {
                    ClipboardHelpers.SetDataObject(oContentsOld);
                    return;
                }
            }
            else
            {
                // The clipboard did not accept the data. The cells stay where they are, and the
                // beep is the only feedback.
                SystemSounds.Beep.Play();
                return;
            }
        }

        /// <summary>
        /// Asks for confirmation with wording for one or for several cells. Even after Yes, the
        /// randomization-range warning inside DeleteSelectedQuotaCells can still stop the delete.
        /// </summary>
        private void cmdDelete_Click(object sender, System.EventArgs e)
        {
            DialogResult wMsgBoxResult = DialogResult.Cancel;

            if (m_oSelectedQuotaCells.Count < 1)
            {
                MessageBox.Show("Please select one or more quota cells to delete.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (m_oSelectedQuotaCells.Count == 1)
            {
                wMsgBoxResult = MessageBox.Show("Are you sure you would like to delete the selected quota cell?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            }
            else
            {
                wMsgBoxResult = MessageBox.Show("Are you sure you would like to delete all " + m_oSelectedQuotaCells.Count + " selected quota cells?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            }

            if (wMsgBoxResult == DialogResult.Yes)
            {
                DeleteSelectedQuotaCells();
                // Rebuilds the range lists without the deleted names. A deleted endpoint was
                // cleared during the delete, so it stays unselected.
                SelectRandRange();
            }
        }

        /// <summary>
        /// Opens the larger syntax editor on the current logic, without its HTML toolbar and with
        /// the same script language as txtLogic.
        /// </summary>
        private void cmdEditText_Click(object sender, System.EventArgs e)
        {
            SyntaxEditorForm oForm = new SyntaxEditorForm();
            oForm.HtmlToolBar = false;
            // The larger editor works on the multi-line form. On OK, the text is folded back into
            // one line for txtLogic, whose document is single-line.
            oForm.EditText = StringHelpers.SingleToMultiLine(txtLogic.Text);
            oForm.Language = GlobalVariablesSingleton.BRASATECScriptLanguage;
            if (JintMethods.ShowDialog(oForm, this) == DialogResult.OK)
            {
                // Assigning the text fires txtLogic_Change, which stores the logic on the single
                // selected cell. Cancelling the editor leaves the box unchanged.
                txtLogic.Text = StringHelpers.MultiToSingleLine(oForm.EditText);
            }
        }
        /// <summary>
        /// The pending name and editor values are committed first, so the exported file includes
        /// the cell being edited.
        /// </summary>
        private void cmdExport_Click(object sender, System.EventArgs e)
        {

            if (!VerifyCurrentQuotaCellName(true))
            {
                return;
            }

            SaveCurrentQuotaCellSelection();

            ExportQuotas();
        }

        /// <summary>
        /// Commits the editor before the import reads the existing values and names for its
        /// duplicate checks.
        /// </summary>
        private void cmdImport_Click(object sender, System.EventArgs e)
        {
            if (!VerifyCurrentQuotaCellName(true))
            {
                return;
            }

            SaveCurrentQuotaCellSelection();

            ImportQuotas();
        }

        /// <summary>
        /// Moves each selected row one place down in both the quota and the list view, and keeps
        /// those rows selected.
        /// </summary>
        private void cmdMoveDown_Click(object sender, System.EventArgs e)
        {
            List<int> aIndices = null;

            if (m_oSelectedQuotaCells.Count == 0)
            {
                SystemSounds.Beep.Play();
                return;
            }

            // If the bottom row is selected, the whole move is refused, including the other
            // selected rows.
            if (lvQuotaCells.Items[lvQuotaCells.Items.Count - 1].Selected)
            {
                SystemSounds.Beep.Play();
                return;
            }

            aIndices = GetSelectedQuotaCellIndices();
            // Cells are moved bottom-up so that a selected cell never swaps with a selected
            // neighbour that has not moved yet. With rows 2 and 3 selected, row 3 moves to 4 first
            // and then row 2 moves to 3, so the block stays together.
            aIndices.Reverse();

            // While this flag is set, the selection changes below do not run the settings
            // handlers, which would otherwise write stale editor values into the swapped cells.
            m_bRefreshingQuotaCellSettings = true;

            foreach (int lIdx in aIndices)
            {
                // The quota is reordered first, and then both affected rows are repainted from it.
                // Clearing the upper row and selecting the lower one makes the highlight travel
                // with the cell.
                m_oQuotaQuest.QuotaCells.MoveDown(lIdx);
                UpdateQuotaCellInList(lIdx, m_oQuotaQuest.QuotaCells[lIdx]);
                UpdateQuotaCellInList(lIdx + 1, m_oQuotaQuest.QuotaCells[lIdx + 1]);
                lvQuotaCells.Items[lIdx].Selected = false;
                lvQuotaCells.Items[lIdx + 1].Selected = true;
            }

            // m_oSelectedQuotaCells needs no rebuild: it still names the moved cells, and
            // selection changes made in code do not raise Click.
            m_bRefreshingQuotaCellSettings = false;

        }

        /// <summary>
        /// Counterpart of cmdMoveDown_Click. GetSelectedQuotaCellIndices already returns indices in
        /// ascending order, which is the top-down order needed here, so no reverse is done. A
        /// selected first row refuses the move.
        /// </summary>
        private void cmdMoveUp_Click(object sender, System.EventArgs e)
        {
            List<int> aIndices = null;

            if (m_oSelectedQuotaCells.Count == 0)
            {
                SystemSounds.Beep.Play();
                return;
            }

            if (lvQuotaCells.Items[0].Selected)
            {
                SystemSounds.Beep.Play();
                return;
            }

            aIndices = GetSelectedQuotaCellIndices();

            m_bRefreshingQuotaCellSettings = true;

            // Moving up walks the indices top-down for the same reason. With rows 2 and 3
            // selected, row 2 moves to 1 first and then row 3 moves to 2.
            foreach (int lIdx in aIndices)
            {
                // Each step swaps the cell with the one above it, repaints both rows and moves the
                // highlight up with the cell.
                m_oQuotaQuest.QuotaCells.MoveUp(lIdx);
                UpdateQuotaCellInList(lIdx - 1, m_oQuotaQuest.QuotaCells[lIdx - 1]);
                UpdateQuotaCellInList(lIdx, m_oQuotaQuest.QuotaCells[lIdx]);
                lvQuotaCells.Items[lIdx - 1].Selected = true;
                lvQuotaCells.Items[lIdx].Selected = false;
            }

            m_bRefreshingQuotaCellSettings = false;
        }

        /// <summary>
        /// Verify runs first and may switch tabs and show a message. If it fails, the form stays
        /// open and nothing is saved.
        /// </summary>
        private void cmdOK_Click(object sender, System.EventArgs e)
        {
            if (!Verify())
            {
                return;
            }

            // Save must run while the cell is still selected. It commits the editor through
            // SaveCurrentQuotaCellSelection, which acts only on a single selected cell.
            Save();
            QuotaCellViewUnselectAll();
            m_oSelectedQuotaCells.RemoveAll();
            // Setting DialogResult closes the modal dialog and returns OK to the caller.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The pending name and editor are committed first, so the insert position and the new
        /// selection are worked out from saved cells.
        /// </summary>
        private void cmdPaste_Click(object sender, System.EventArgs e)
        {
            if (!VerifyCurrentQuotaCellName(true))
            {
                return;
            }

            SaveCurrentQuotaCellSelection();

            SawtoothClipboardData oClipboardData;
            System.Collections.Generic.IEnumerable<XElement> aelmCells;
            int lCellCount;
            NameManager oNameManager;
            QuotaCellArray oCellArray;
            QuotaCell oQuotaCell;

            oClipboardData = new SawtoothClipboardData();
            oClipboardData.GetClipboardData();

            // When no XML could be read from the clipboard, the paste only beeps.
            if (oClipboardData.Xml == null)
            {
                SystemSounds.Beep.Play();
                return;
            }

            // Only quotaCell elements are read, so clipboard XML from other editors produces a
            // beep and nothing is pasted.
            aelmCells = oClipboardData.Xml.Descendants("quotaCell");
            lCellCount = aelmCells.Count();

            if (lCellCount < 1)
            {
                SystemSounds.Beep.Play();
                return;
            }

            oNameManager = (NameManager)GlobalVariablesSingleton.EventManager.GetListener("NameManager");
            oCellArray = new QuotaCellArray();

            foreach (XElement elmCell in aelmCells)
            {
                oQuotaCell = new QuotaCell();
                // Values are kept as they were copied. Pasting next to the source cells therefore
                // gives duplicate values, which Verify reports when OK is pressed.
                oQuotaCell.SetElement(elmCell);

                string strName = "";
                string strMangledName = "";
                // A cell whose name cannot be added is reported and left out, while the rest are
                // still pasted. A name taken in the study is replaced by the mangled name.
                if (!oNameManager.AddMangleIfVerified(oQuotaCell.Name, ENameType.Enum.QUOTA_CELL, ref strName, ref strMangledName))
                {
                    MessageBox.Show("Pasting '" + oQuotaCell.Name + "' failed for the following reason: \n\n" + strName, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    oQuotaCell.Name = strMangledName;
                    oCellArray.Add(oQuotaCell);
                }
            }

            // Passing false places the cells after the last selected row, and the pasted cells
            // become the new selection.
            InsertQuotaCells(oCellArray, false);
            // With one pasted cell, the editor shows it. With several, the editor is cleared and
            // disabled.
            RefreshQuotaCellSettings();
            GlobalVariablesSingleton.LanguageAuthoringVariables.RefreshVariables();

            SelectRandRange();
        }

        /// <summary>
        /// Commits the editor before printing so the output shows the current values. The print
        /// form receives this form as the IQuickPrint caller and is closed after its quick print.
        /// </summary>
        private void cmdQuickPrint_Click(object sender, System.EventArgs e)
        {
            if (!VerifyCurrentQuotaCellName(true))
            {
                return;
            }

            SaveCurrentQuotaCellSelection();

            PrintStudySettingsForm oForm = new PrintStudySettingsForm(_dialogService, _licenseManager);
            oForm.QuickPrint(m_oQuotaQuest.Name, GlobalVariablesSingleton.Study, this);
            oForm.Close();
        }

        /// <summary>
        /// RenameQuestion renames the quota question itself. The title and the skip editor are then
        /// updated from the name the quota carries afterwards, which is unchanged if no rename took
        /// place.
        /// </summary>
        private void cmdRename_Click(object sender, System.EventArgs e)
        {
            StudyHelpers.RenameQuestion(this, m_oQuotaQuest);
            Text = $"Quota - {m_oQuotaQuest.Name}";
            ctrlSkipLogic.RenameQuestion(m_oQuotaQuest.Name);
        }

        /// <summary>
        /// Checks only the logic text in the editor against the authoring symbols. The result is
        /// reported in a message box, and Verify does not repeat this check on OK.
        /// </summary>
        private void cmdVerify_Click(object sender, System.EventArgs e)
        {
            int lStart = 0;
            int lLen = 0;
            string strMessage = "";

            if (!VerifyCurrentQuotaCellName(true))
            {
                return;
            }

            SaveCurrentQuotaCellSelection();

            // The logic is checked in its multi-line form. A negative lStart means the error has
            // no position to highlight.
            ScriptMethods.VerifyBooleanLogic(StringHelpers.SingleToMultiLine(txtLogic.Text), new SymbolTables(SymbolTables.SymbolTypes.AUTHORING), ref strMessage, ref lStart, ref lLen);

            if (strMessage != "")
            {
                MessageBox.Show(strMessage, "Check for Errors", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                if (lStart >= 0)
                {
                    // For example, lStart 4 and lLen 3 select offsets 4 to 7 in txtLogic.
                    txtLogic.SelectedView.Selection.StartOffset = lStart;
                    txtLogic.SelectedView.Selection.EndOffset = lStart + lLen;
                }
                txtLogic.Focus();
                return;
            }
            else
            {
                MessageBox.Show("Success!", "Check for Errors", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Runs on each edit of the name box. An invalid name is neither saved nor reported here.
        /// The message appears later, when an action verifies with messages on.
        /// </summary>
        private void ctrlNameMaskEdit_Change(Object Sender, System.EventArgs e)
        {
            // If we are refreshing, then don't perform any action
            if (m_bRefreshingQuotaCellSettings)
            {
                return;
            }

            if (!VerifyCurrentQuotaCellName(false))
            {
                return;
            }

            // A valid name is saved at once, so the list row and the range lists follow the
            // typing.
            SaveCurrentQuotaCellSelection();
            GlobalVariablesSingleton.LanguageAuthoringVariables.RefreshVariables();
        }

        /// <summary>
        /// Writes the typed limit into the single selected cell and into column 2 of its row. The
        /// row is found through NameToIdx, which relies on rows and quota cells sharing the same
        /// index.
        /// </summary>
        private void ctrlLimitNumTextBox_Change(Object Sender, System.EventArgs e)
        {
            int lIdx = 0;
            QuotaCell oQuotaCell = null;
            ListViewItem oListViewItem = null;

            if (!m_bRefreshingQuotaCellSettings && m_oSelectedQuotaCells.Count == 1)
            {
                oQuotaCell = m_oSelectedQuotaCells[0];
                lIdx = m_oQuotaQuest.QuotaCells.NameToIdx(oQuotaCell.Name);
                oListViewItem = lvQuotaCells.Items[lIdx];

                if (ctrlLimitNumTextBox.Text != "")
                {
                    oQuotaCell.Limit = ctrlLimitNumTextBox.TextAsLong;
                    oListViewItem.SubItems[2].Text = oQuotaCell.Limit.ToString();
                }
                else
                {
                    // A limit of -1 means no limit was entered. It is shown as an empty column and
                    // exported as an empty field.
                    oQuotaCell.Limit = -1;
                    oListViewItem.SubItems[2].Text = "";
                }
            }
        }

        /// <summary>
        /// Raised by the skip editor. The whole form is verified and saved, and setting bCancel
        /// reports a failure back to the skip editor.
        /// </summary>
        private void ctrlSkipLogic_QueryVerify(System.Object Sender, SkipEditor.QueryVerifyEventArgs e)
        {
            if (!Verify())
            {
                e.bCancel = true;
                return;
            }

            Save();
        }

        /// <summary>
        /// Like the limit handler, it writes only when exactly one cell is selected and the
        /// refreshing flag is clear.
        /// </summary>
        private void ctrlValueNumTextBox_Change(Object Sender, System.EventArgs e)
        {
            int lIdx = 0;
            QuotaCell oQuotaCell = null;
            ListViewItem oListViewItem = null;
            bool bIsZero = false;

            if (!m_bRefreshingQuotaCellSettings && m_oSelectedQuotaCells.Count == 1)
            {
                oQuotaCell = m_oSelectedQuotaCells[0];
                lIdx = m_oQuotaQuest.QuotaCells.NameToIdx(oQuotaCell.Name);
                oListViewItem = lvQuotaCells.Items[lIdx];

                bIsZero = false;
                // bIsZero is true here when a non-zero value was entered. An empty box or 0 stores
                // -1, which Verify later rejects because cell values must be at least 1.
                if (ctrlValueNumTextBox.Text.Length > 0 && ctrlValueNumTextBox.TextAsLong != 0)
                {
                    bIsZero = true;
                    oQuotaCell.Value = ctrlValueNumTextBox.TextAsLong;
                    oListViewItem.Text = ctrlValueNumTextBox.Text;
                }

                if (!bIsZero)
                {
                    oQuotaCell.Value = -1;
                    oListViewItem.Text = "";
                }
            }
        }

        /// <summary>
        /// Fills the form from the quota. Order matters: the selection array is created before
        /// InitializeQuotaCells adds the first cell to it, and each combo is filled before its
        /// stored choice is selected.
        /// </summary>
        private void dlgQuotaControl_Load(object sender, System.EventArgs e)
        {
            HelpContextId = m_strCellsTabHelpId;

            Text = "Quota - " + m_oQuotaQuest.Name;

            m_oSelectedQuotaCells = new QuotaCellArray();
            // Cell names are limited to 24 characters in the editor.
            ctrlNameMaskEdit.MaxLength = 24;

            // Five detail columns in this order: value, name, limit, logic, comment. Full-row
            // selection and multi-select are what the cut, copy and move handlers work on.
            lvQuotaCells.View = View.Details;
            lvQuotaCells.MultiSelect = true;
            lvQuotaCells.FullRowSelect = true;
            lvQuotaCells.Columns.Add("Value", 45);
            lvQuotaCells.Columns.Add("Cell Name", 135);
            lvQuotaCells.Columns.Add("Cell Limit", 100);
            lvQuotaCells.Columns.Add("Qualification Logic", 230);
            lvQuotaCells.Columns.Add("Comment", 190);

            InitializeQuotaCells();

            // Disqualified question.
            cboDisqualifiedQuestion.Items.Add("");
            // The blank first entry stands for no target. SelectDisqualifiedQuestion falls back to
            // it when the stored name is not in the list.
            foreach (string oString1 in m_colQuestionNames)
            {
                cboDisqualifiedQuestion.Items.Add(oString1);
            }

            // This flag tells the disqualified-question handler to skip its validation prompts
            // while the stored choice is being restored.
            m_bManualQuotaControlTab = true;
            SelectDisqualifiedQuestion();
            m_bManualQuotaControlTab = false;

            // Checking a radio button fires optPredictQuota_CheckedChanged, which enables or
            // disables the time-limit and completion-rate controls. Any other count method leaves
            // both buttons unchecked.
            switch (m_oQuotaQuest.QuotaCellCountMethod)
            {
                case EQuotaCellCountMethod.Enum.COMPLETES:
                    optCompletes.Checked = true;
                    break;
                case EQuotaCellCountMethod.Enum.IN_PROCESS:
                    optInProcess.Checked = true;
                    break;
            }

            // When the check state changes, the check boxes fire their CheckStateChanged handlers,
            // which enable or disable the matching number boxes.
            chkTimeLimit.Checked = m_oQuotaQuest.UseTimeLimit;
            ctrlTimeLimitNumTextBox.Text = m_oQuotaQuest.TimeLimit.ToString();
            chkCompletionRate.Checked = m_oQuotaQuest.UseCompletionRate;
            ctrlCompletionRateNumTextBox.Text = m_oQuotaQuest.CompletionRate.ToString();

            // Setting SelectedIndex fires comboBox1_SelectedIndexChanged. That handler writes the
            // same method back and enables the range panel only for Randomize Subset. A value with
            // no matching case leaves no item selected.
            switch (m_oQuotaQuest.RandomizeCells)
            {
                case ERandType.Enum.NONE:
                    cellOrderMethodCombobox.SelectedIndex = _sequentialIndex;
                    break;
                case ERandType.Enum.LEASTFILLCOUNTS:
                    cellOrderMethodCombobox.SelectedIndex = _leastFillCountsIndex;
                    break;
                case ERandType.Enum.LEASTFILLPERCENTAGES:
                    cellOrderMethodCombobox.SelectedIndex = _leastFillPercentagesIndex;
                    break;
                case ERandType.Enum.ALL:
                    cellOrderMethodCombobox.SelectedIndex = _randomizeAllIndex;
                    break;
                case ERandType.Enum.RANGE:
                    cellOrderMethodCombobox.SelectedIndex = _randomizeRangeIndex;
                    break;
            }

            // Fills the begin and end lists from the cells and selects the stored endpoints.
            SelectRandRange();

            // The skip editor receives its inputs before Initialize, which gets the same services
            // this form holds.
            ctrlSkipLogic.HelpContextId = m_strSkipLogicTabHelpId;
            ctrlSkipLogic.QuestionNames = m_colQuestionNames;
            ctrlSkipLogic.QuestionTypes = m_colQuestionTypes;
            ctrlSkipLogic.Skips = m_oQuotaQuest.Skips;
            ctrlSkipLogic.QuestionView = m_oQuotaQuest.Name;

            ctrlSkipLogic.Initialize(_dialogService, _licenseManager);

            // Calling the tab handler sets the help topic for whichever tab is showing at load.
            tabQuotaControl_Click(tabQuotaControl, new System.EventArgs());
        }

        /// <summary>
        /// Order matters here. The editor is saved into the previously selected cell, then the
        /// selection array is rebuilt from the list view, and then the editor is reloaded for the
        /// new selection.
        /// </summary>
        private void lvQuotaCells_Click(Object Sender, System.EventArgs e)
        {
            if (m_bRefreshingQuotaCellSettings)
            {
                return;
            }

            // When the edited name is invalid, the click's new selection is undone and the
            // previous rows are reselected, so the editor keeps showing the cell whose name needs
            // fixing.
            if (!VerifyCurrentQuotaCellName(true))
            {
                // Reselect the previously selected rows
                QuotaCellViewUnselectAll();
                for (int lIdx = 0; lIdx < m_oSelectedQuotaCells.Count; lIdx++)
                {
                    QuotaCellViewSelect(m_oSelectedQuotaCells[lIdx].Name);
                }
                return;
            }

            SaveCurrentQuotaCellSelection();
            UpdateSelectedQuotaCells();
            RefreshQuotaCellSettings();
        }

        private void lvQuotaCells_KeyDown(object sender, KeyEventArgs e)
        {
            // Keyboard shortcuts go through the buttons' handlers only when the matching button is
            // enabled, so shortcuts and buttons follow the same rules.
            if (e.Control && e.KeyCode == Keys.X)
            {
                if (cmdCut.Enabled)
                {
                    cmdCut_Click(cmdCut, new System.EventArgs());
                }
            }
            else if (e.Control && e.KeyCode == Keys.C)
            {
                if (cmdCopy.Enabled)
                {
                    cmdCopy_Click(cmdCopy, new System.EventArgs());
                }
            }
            else if (e.Control && e.KeyCode == Keys.V)
            {
                if (cmdPaste.Enabled)
                {
                    cmdPaste_Click(cmdPaste, new System.EventArgs());
                }
            }
            else if (e.KeyData == Keys.Delete)
            {
                if (cmdDelete.Enabled)
                {
                    cmdDelete_Click(cmdDelete, new System.EventArgs());
                }
            }
            else if (e.KeyCode == Keys.Down)
            {
                // Move down
                if (lvQuotaCells.SelectedIndices.Count > 0)
                {
                    // Down moves from the last selected row and Up from the first. With Shift
                    // held, the old selection is kept and extended.
                    int nSelectedIndex = lvQuotaCells.SelectedIndices[lvQuotaCells.SelectedIndices.Count - 1];
                    if (nSelectedIndex < lvQuotaCells.Items.Count - 1)
                    {
                        if (!e.Shift)
                        {
                            QuotaCellViewUnselectAll();
                        }

                        ListViewItem itemToSelect = lvQuotaCells.Items[nSelectedIndex + 1];
                        itemToSelect.Selected = true;
                        itemToSelect.Focused = true;
                        lvQuotaCells.EnsureVisible(itemToSelect.Index);
                        // The selection changed in code, so the click handler is called to save
                        // the previous cell and load the new selection.
                        lvQuotaCells_Click(lvQuotaCells, new System.EventArgs());
                    }
                }

                // The key is marked handled so the list view does not move the selection a second
                // time.
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Up)
            {
                // Move up
                if (lvQuotaCells.SelectedIndices.Count > 0)
                {
                    int nSelectedIndex = lvQuotaCells.SelectedIndices[0];
                    if (nSelectedIndex > 0)
                    {
                        if (!e.Shift)
                        {
                            QuotaCellViewUnselectAll();
                        }

                        ListViewItem itemToSelect = lvQuotaCells.Items[nSelectedIndex - 1];
                        itemToSelect.Selected = true;
                        itemToSelect.Focused = true;
                        lvQuotaCells.EnsureVisible(itemToSelect.Index);
                        lvQuotaCells_Click(lvQuotaCells, new System.EventArgs());
                    }
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Wired to the list view's Leave event. It catches a selection change that ended without a
        /// Click.
        /// </summary>
        private void lvQuotaCells_LostFocus(object sender, EventArgs e)
        {
            CheckUpdateSelectedQuotaCells();
        }

        private void lvQuotaCells_MouseMove(Object eventSender, MouseEventArgs eventArgs)
        {
            CheckUpdateSelectedQuotaCells();
        }

        /// <summary>
        /// A drag selection ends on mouse up. The check reloads the editor only if the selected
        /// names changed.
        /// </summary>
        private void lvQuotaCells_MouseUp(object sender, MouseEventArgs e)
        {
            CheckUpdateSelectedQuotaCells();
        }

        /// <summary>
        /// Only the change to checked does anything. The logic controls are disabled, the cell's
        /// stored logic is kept, and its row shows the text Always qualify in place of the logic.
        /// </summary>
        private void optAlwaysQualify_CheckedChanged(object eventSender, System.EventArgs eventArgs)
        {
            int lIdx = 0;

            if (optAlwaysQualify.Checked)
            {
                txtLogic.Enabled = false;
                cmdVerify.Enabled = false;
                cmdEditText.Enabled = false;

                if (!m_bRefreshingQuotaCellSettings && m_oSelectedQuotaCells.Count == 1)
                {
                    m_oSelectedQuotaCells[0].AlwaysQualify = optAlwaysQualify.Checked;
                    lIdx = m_oQuotaQuest.QuotaCells.NameToIdx(m_oSelectedQuotaCells[0].Name);
                    lvQuotaCells.Items[lIdx].SubItems[3].Text = "Always qualify";
                }
            }
        }

        /// <summary>
        /// Wired to both predictive radio buttons. It reads optInProcess, so the result is the same
        /// whichever button raised it. With Completes checked, both check boxes and their number
        /// boxes end up disabled.
        /// </summary>
        private void optPredictQuota_CheckedChanged(object eventSender, System.EventArgs eventArgs)
        {
            EnableTimeLimit(optInProcess.Checked);
            EnableCompletionRate(optInProcess.Checked);
        }

        /// <summary>
        /// Counterpart of optAlwaysQualify_CheckedChanged. It enables the logic controls and, for a
        /// single selected cell, clears AlwaysQualify and shows the stored logic in the row.
        /// </summary>
        private void optQualifyIfTrue_CheckedChanged(object eventSender, System.EventArgs eventArgs)
        {
            int lIdx = 0;
            QuotaCell oQuotaCell = null;

            if (optQualifyIfTrue.Checked)
            {
                txtLogic.Enabled = true;
                cmdVerify.Enabled = true;
                cmdEditText.Enabled = true;

                if (!m_bRefreshingQuotaCellSettings && m_oSelectedQuotaCells.Count == 1)
                {
                    oQuotaCell = m_oSelectedQuotaCells[0];
                    oQuotaCell.AlwaysQualify = !optQualifyIfTrue.Checked;
                    lIdx = m_oQuotaQuest.QuotaCells.NameToIdx(m_oSelectedQuotaCells[0].Name);
                    lvQuotaCells.Items[lIdx].SubItems[3].Text = oQuotaCell.Logic;
                }
            }
        }

        /// <summary>
        /// Wired to the tab control's Click event. The help topic follows the tab index through the
        /// three tab constants, and an index outside them leaves the topic unchanged.
        /// </summary>
        private void tabQuotaControl_Click(object sender, System.EventArgs e)
        {
            // Leaving the Cells tab is refused while the edited cell name is invalid. The view
            // returns to the first tab under the same flag, so the switch does not recurse.
            if (!m_bManualQuotaControlTab && !VerifyCurrentQuotaCellName(true))
            {
                m_bManualQuotaControlTab = true;
                tabQuotaControl.SelectedTab = tabQuotaControl.TabPages[0];
                m_bManualQuotaControlTab = false;
                return;
            }

            // Switch the context help id                  
            switch (tabQuotaControl.SelectedIndex)
            {
                case _lCellsTab:
                    HelpContextId = m_strCellsTabHelpId;
                    break;
                case m_lAdvancedTab:
                    HelpContextId = m_strAdvancedTabHelpId;
                    break;
                case m_lSkipLogicTab:
                    HelpContextId = m_strSkipLogicTabHelpId;
                    break;
            }
        }

        /// <summary>
        /// Writes the comment into the single selected cell and into column 4 of its row.
        /// </summary>
        private void txtComment_Change(Object Sender, System.EventArgs e)
        {
            int lIdx = 0;
            QuotaCell oQuotaCell = null;

            if (!m_bRefreshingQuotaCellSettings && m_oSelectedQuotaCells.Count == 1)
            {
                oQuotaCell = m_oSelectedQuotaCells[0];
                oQuotaCell.Comment = txtComment.Text;
                lIdx = m_oQuotaQuest.QuotaCells.NameToIdx(m_oSelectedQuotaCells[0].Name);
                lvQuotaCells.Items[lIdx].SubItems[4].Text = oQuotaCell.Comment;
            }
        }

        /// <summary>
        /// Uses the same guard as the other editor handlers. It also runs when cmdEditText_Click
        /// assigns the edited text.
        /// </summary>
        private void txtLogic_Change(Object Sender, System.EventArgs e)
        {
            int lIdx = 0;
            QuotaCell oQuotaCell = null;
            if (!m_bRefreshingQuotaCellSettings && m_oSelectedQuotaCells.Count == 1)
            {
                oQuotaCell = m_oSelectedQuotaCells[0];
                // The editor shows logic on one line. It is stored in multi-line form and
                // converted back in RefreshQuotaCellSettings.
                oQuotaCell.Logic = StringHelpers.SingleToMultiLine(txtLogic.Text);
                lIdx = m_oQuotaQuest.QuotaCells.NameToIdx(m_oSelectedQuotaCells[0].Name);
                lvQuotaCells.Items[lIdx].SubItems[3].Text = oQuotaCell.Logic;
            }
        }

        /// <summary>
        /// Shows the topic set by the last tab change and marks the event handled, so no other help
        /// handling runs.
        /// </summary>
        private void QuotaControlForm_HelpRequested(Object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic(HelpContextId);
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Catches selection changes that did not arrive through Click, such as dragging or focus
        /// loss. It compares the list view's selected names with m_oSelectedQuotaCells and reloads
        /// the settings only when the two differ.
        /// </summary>
        private void CheckUpdateSelectedQuotaCells()
        {
            // For example, if the list view has A and B selected but the array holds only A, the
            // counts differ, so the selection is rebuilt and the editor reloaded.
            bool bFound = false;
            StringDictionary dictLvSelectedNames = GetSelectedQuotaCellNames();

            if (dictLvSelectedNames.Count != m_oSelectedQuotaCells.Count)
            {
                UpdateSelectedQuotaCells();
                RefreshQuotaCellSettings();
                return;
            }

            // The loop walks the dictionary's Values rather than its Keys, because
            // StringDictionary stores keys in lower case while Values keep the original case used
            // by the cell names.
            foreach (string key in dictLvSelectedNames.Values)
            {
                bFound = false;
                for (int lIdx = 0; lIdx < m_oSelectedQuotaCells.Count; lIdx++)
                {
                    if (key.Equals(m_oSelectedQuotaCells[lIdx].Name))
                    {
                        bFound = true;
                        break;
                    }
                }
                if (!bFound)
                {
                    // Selection has changed so we need to update.
                    UpdateSelectedQuotaCells();
                    RefreshQuotaCellSettings();
                    return;
                }
            }
        }

        /// <summary>
        /// Writes the selected cells to the clipboard as XML under a wait cursor and returns
        /// whether that worked.
        /// </summary>
        private bool CopySelectedQuotaCells()
        {
            bool oResult;
            Cursor cOldCursor;
            SawtoothClipboardData oClipboardData;

            cOldCursor = Cursor;
            // Cursor.Current is set directly here, whereas the other methods set the form's Cursor
            // property.
            Cursor.Current = Cursors.WaitCursor;

            // The constructor argument is assumed to prepare the XML root that the cells are added
            // to below.
            oClipboardData = new SawtoothClipboardData(true);

            // Cells are written in the order of the selection array, and paste later inserts them
            // in that same order.
            for (int lIdx = 0; lIdx < m_oSelectedQuotaCells.Count; lIdx++)
            {
                // Add the xml for this cell
                oClipboardData.Xml.Add(m_oSelectedQuotaCells[lIdx].GetElement());
            }
            // The result reports whether the clipboard accepted the data. Cut deletes only when
            // this is true.
            oResult = oClipboardData.SetClipboardData();

            Cursor.Current = cOldCursor;
            return oResult;
        }

        /// <summary>
        /// Removes the selected cells from the quota and the list view and clears them as range
        /// endpoints. It returns false only when the user declines the range warning, which happens
        /// before anything is removed.
        /// </summary>
        private bool DeleteSelectedQuotaCells()
        {
            string strActionMessage = "";
            string strCellName = "";
            Cursor cOldCursor;
            List<string> aDeletedCells = new List<string>();

            cOldCursor = Cursor;
            Cursor = Cursors.WaitCursor;

            // The names are captured before deletion because the selection list is cleared
            // afterwards. The delete notification is sent with these names.
            for (int lCellIdx = 0; lCellIdx <= m_oSelectedQuotaCells.Count - 1; lCellIdx++)
            {
                aDeletedCells.Add(m_oSelectedQuotaCells[lCellIdx].Name);
            }

            // Warn the user about possibly invalidating the randomization range.
            if (m_oQuotaQuest.RandomizeCells == ERandType.Enum.RANGE)
            {
                // The prompt is shown at most once, for the first deleted cell that is a range
                // endpoint. The loop breaks after a Yes.
                for (int lCellIdx = 0; lCellIdx < aDeletedCells.Count; lCellIdx++)
                {
                    if (aDeletedCells[lCellIdx] == m_oQuotaQuest.BeginRandomCell || aDeletedCells[lCellIdx] == m_oQuotaQuest.EndRandomCell)
                    {
                        strActionMessage = "A selected cell is used by quota cell randomization.  If the cell is deleted, then you must respecify quota cell randomization.\n\nWould you like to continue and delete the selected cell(s)?";
                        // The cursor returns to the default while the message box is open and goes
                        // back to the wait cursor only if the user continues.
                        Cursor = Cursors.Default;
                        if (DialogResult.No == MessageBox.Show(strActionMessage, "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                        {
                            Cursor = cOldCursor;
                            return false;
                        }
                        else
                        {
                            Cursor = Cursors.WaitCursor;
                            break;
                        }
                    }
                }
            }

            for (int lCellIdx = 0; lCellIdx < m_oSelectedQuotaCells.Count; lCellIdx++)
            {
                strCellName = m_oSelectedQuotaCells[lCellIdx].Name;
                // Cells are removed by name from both the quota and the view, so index shifts
                // after each removal do not matter.
                m_oQuotaQuest.QuotaCells.RemoveByName(strCellName);
                QuotaCellViewRemove(strCellName);

                // Clearing a deleted endpoint makes Verify ask for a new begin or end cell when
                // the Randomize Subset method is in use.
                if (m_oQuotaQuest.BeginRandomCell == strCellName)
                {
                    m_oQuotaQuest.BeginRandomCell = "";
                }
                if (m_oQuotaQuest.EndRandomCell == strCellName)
                {
                    m_oQuotaQuest.EndRandomCell = "";
                }
            }
            m_oSelectedQuotaCells.RemoveAll();

            // Other listeners are told which cells were removed only after the quota and the list
            // view have both dropped them.
            GlobalVariablesSingleton.EventManager.InitiateActionMessage(EEventMessage.Enum.DELETE_QUOTA_CELLS, aDeletedCells);

            // With the selection now empty, this clears and disables the editor.
            RefreshQuotaCellSettings();
            GlobalVariablesSingleton.LanguageAuthoringVariables.RefreshVariables();
            Cursor = cOldCursor;
            return true;
        }

        /// <summary>
        /// For example, with predictive control on and the check box unchecked, the check box is
        /// enabled but false is passed on, so the number box stays disabled.
        /// </summary>
        private void EnableCompletionRate(bool bEnabled)
        {
            chkCompletionRate.Enabled = bEnabled;

            EnableCompletionRateSecondary(bEnabled & chkCompletionRate.Checked);
        }

        private void EnableCompletionRateSecondary(bool bEnabled)
        {
            lblCompletionRatePre.Enabled = bEnabled;
            ctrlCompletionRateNumTextBox.Enabled = bEnabled;
            lblCompletionRatePost.Enabled = bEnabled;
        }

        /// <summary>
        /// Besides enabling or disabling the editor, this clears every field and unchecks both
        /// radio buttons. Callers run it while the refreshing flag is set, so the clearing does not
        /// reach any cell.
        /// </summary>
        private void EnableQuotaCellSettings(bool bEnabled)
        {
            fraCellSettings.Enabled = bEnabled;
            lblCellName.Enabled = bEnabled;
            ctrlNameMaskEdit.Text = "";
            ctrlNameMaskEdit.Enabled = bEnabled;
            lblCellValue.Enabled = bEnabled;
            ctrlValueNumTextBox.Text = "";
            ctrlValueNumTextBox.Enabled = bEnabled;
            lblCellLimit.Enabled = bEnabled;
            ctrlLimitNumTextBox.Text = "";
            ctrlLimitNumTextBox.Enabled = bEnabled;
            lblCellLimitExceed.Enabled = bEnabled;
            optAlwaysQualify.Enabled = bEnabled;
            optAlwaysQualify.Checked = false;
            optQualifyIfTrue.Enabled = bEnabled;
            optQualifyIfTrue.Checked = false;
            txtLogic.Text = "";
            txtLogic.Enabled = bEnabled;
            cmdVerify.Enabled = bEnabled;
            cmdEditText.Enabled = bEnabled;
            lblComment.Enabled = bEnabled;
            txtComment.Text = "";
            txtComment.Enabled = bEnabled;
        }

        /// <summary>
        /// Same rule as EnableCompletionRate, applied to the time-limit controls.
        /// </summary>
        private void EnableTimeLimit(bool bEnabled)
        {
            chkTimeLimit.Enabled = bEnabled;

            EnableTimeLimitSecondary(bEnabled & chkTimeLimit.Checked);
        }

        private void EnableTimeLimitSecondary(bool bEnabled)
        {
            lblTimeLimitPre.Enabled = bEnabled;
            ctrlTimeLimitNumTextBox.Enabled = bEnabled;
            lblTimeLimitPost.Enabled = bEnabled;
        }

        /// <summary>
        /// Writes every cell in the quota, not only the selection, as one CSV row in quota order
        /// under the fixed header.
        /// </summary>
        private void ExportQuotas()
        {
            string strSavePath = "";
            TextWriter oTextWriter = null;
            QuotaCell oQuotaCell;

            try
            {
                // Show the save as dialog.
                SaveFileDialog dlgSaveDialog = new SaveFileDialog();
                // The suggested file name is the quota name followed by _Quota_Cells.csv.
                dlgSaveDialog.FileName = m_oQuotaQuest.Name + "_Quota_Cells.csv";
                dlgSaveDialog.InitialDirectory = StudyHelpers.BuildFilename(EPath.Enum.CUR_DIR);
                dlgSaveDialog.Title = "Export Quota Cells";
                dlgSaveDialog.Filter = "CSV (Comma Delimited) (*.csv)|*.csv";
                dlgSaveDialog.OverwritePrompt = true;

                // Show the dialog.
                if (dlgSaveDialog.ShowDialog(this) == DialogResult.Cancel)
                {
                    return;
                }

                // Save the file path
                strSavePath = dlgSaveDialog.FileName;
                // The chosen folder is remembered so the next file dialog can open there.
                CurDirHelpersRemoveMe.SaveCurDirFromPath(Path.GetDirectoryName(strSavePath));

                // Open the file
                Cursor = Cursors.WaitCursor;
                // The using block closes the file even when a write throws into the catch below.
                using (oTextWriter = new StreamWriter(strSavePath))
                {
                    // Write the header
                    oTextWriter.WriteLine(m_strCsvHeader);

                    // Write each quota cell
                    for (int lCellIdx = 0; lCellIdx < m_oQuotaQuest.QuotaCells.Count; lCellIdx++)
                    {
                        oQuotaCell = (QuotaCell)m_oQuotaQuest.QuotaCells[lCellIdx];

                        // Value
                        if (oQuotaCell.Value >= 0)
                        {
                            oTextWriter.Write(oQuotaCell.Value);
                        }
                        oTextWriter.Write(",");

                        // Name
                        oTextWriter.Write(oQuotaCell.Name);
                        oTextWriter.Write(",");

                        // Limit
                        if (oQuotaCell.Limit >= 0)
                        {
                            oTextWriter.Write(oQuotaCell.Limit);
                        }
                        oTextWriter.Write(",");

                        // Always Qualify
                        oTextWriter.Write(oQuotaCell.AlwaysQualify ? "1" : "0");
                        oTextWriter.Write(",");

                        // Logic
                        if (!oQuotaCell.AlwaysQualify)
                        {
                            // Logic and comment go through FormatCsvString because they may
                            // contain commas or quotes. The name is written as is.
                            oTextWriter.Write(FormatCsvValueHelpers.FormatCsvString(oQuotaCell.Logic));
                        }
                        oTextWriter.Write(",");

                        // Comment
                        oTextWriter.WriteLine(FormatCsvValueHelpers.FormatCsvString(oQuotaCell.Comment));
                    }
                }

                Cursor = Cursors.Default;

                // Show the prompt
                if (MessageBox.Show("The quota cells were exported successfully in the following location:\n\n" + strSavePath + "\n\nWould you like to open the file now?", Application.ProductName, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // ShellExecute returns error text, which is empty on success. Non-empty text
                    // is shown together with the path.
                    string strError = SystemHelpers.ShellExecute("Open", strSavePath, System.Diagnostics.ProcessWindowStyle.Normal, "", "");
                    if (strError.Length > 0)
                    {
                        MessageBox.Show(string.Format(GlobalStrings.STR_SHELL_EXEC_FAILED, strSavePath, strError), "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
            catch (Exception ex)
            {
                Cursor = Cursors.Default;
                MessageBox.Show("The following error occurred while exporting the quota cells: \n\n" + ex.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Reads a CSV file of cells and checks every row. Only when all rows pass does it register
        /// the names and append the cells. A failed check throws, and the catch reports it with no
        /// cell added to the quota.
        /// </summary>
        private void ImportQuotas()
        {
            OpenFileDialog dlgOpenDialog;
            NameManager oNameManager;
            Dictionary<int, int> dictValues;
            Dictionary<string, string> dictNames;
            QuotaCellArray oCells;
            StreamReader oReader;
            CsvReader oCsvReader;
            string[] oCsvValues;
            string[] oCsvHeaders;
            string[] aExpectedHeaders;
            int lValue;
            long lCsvRowNumber;
            QuotaCell oQuotaCell;
            string strName;
            string strError;

            try
            {
                // Show the open as dialog.
                dlgOpenDialog = new OpenFileDialog();
                // Opens in the stored current folder. The chosen file's folder is then passed to
                // the same helper the export uses.
                dlgOpenDialog.InitialDirectory = GlobalVariablesSingleton.CurrentDirectory;
                dlgOpenDialog.Title = "Import Quota Cells";
                dlgOpenDialog.Filter = FileFilters.BuildFilter("CSV (Comma Delimited) (*.csv)|*.csv", "All Files (*.*)|*.*");
                if (dlgOpenDialog.ShowDialog(this) == DialogResult.Cancel)
                {
                    return;
                }
                CurDirHelpersRemoveMe.SaveCurDirFromPath(Path.GetDirectoryName(dlgOpenDialog.FileName));

                Cursor = Cursors.WaitCursor;

                // Build a dictionary of existing name and values.
                oNameManager = (NameManager)GlobalVariablesSingleton.EventManager.GetListener("NameManager");

                // This dictionary starts with the existing cell values and gains each imported
                // value as it is accepted. A value is therefore rejected if it repeats an existing
                // cell or an earlier row.
                dictValues = GetCurrentQuotaCellValues();
                dictNames = new Dictionary<string, string>();

                // A list of quota cells that were imported.
                oCells = new QuotaCellArray();

                // FileShare.ReadWrite lets the file be read while another program still has it
                // open for writing.
                using (oReader = new StreamReader(File.Open(dlgOpenDialog.FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // The true argument makes the reader treat the first line as the header, so
                    // the loop below sees data records only.
                    using (oCsvReader = new CsvReader(oReader, true, ','))
                    {
                        // The split yields six labels, some with leading spaces, which is why the
                        // comparison below trims both sides.
                        aExpectedHeaders = m_strCsvHeader.Split(',');

                        // Get the headings from the file.
                        oCsvHeaders = oCsvReader.GetFieldHeaders();
                        // A header with a different column count is refused before any row is
                        // read.
                        if (aExpectedHeaders.Length != oCsvHeaders.Length)
                        {
                            throw new Exception(string.Format("The header row in the import file must have {0} columns.", aExpectedHeaders.Length));
                        }

                        for (int lIdx = 0; lIdx < aExpectedHeaders.Length; lIdx++)
                        {
                            // Header labels match regardless of case and surrounding spaces. For
                            // example, "value" and " VALUE " both pass for column 1.
                            if ((oCsvHeaders[lIdx].Trim().ToUpper() != aExpectedHeaders[lIdx].Trim().ToUpper()))
                            {
                                throw new Exception(string.Format("Column {0} of the header row in the import file must be labeled \"{1}\".", (lIdx + 1), aExpectedHeaders[lIdx]));
                            }
                        }

                        // Loop through each row and validate the setting.
                        foreach (string[] args in oCsvReader)
                        {
                            // CurrentRecordIndex counts data records from zero. Adding 1 for the
                            // header row and 1 for one-based numbering gives the row number the
                            // user sees in the file. For example, the first data record (index 0)
                            // is reported as row 2.
                            lCsvRowNumber = oCsvReader.CurrentRecordIndex + 2;

                            oCsvValues = args;
                            // Each data record must also have exactly six fields.
                            if (oCsvValues.Length != aExpectedHeaders.Length)
                            {
                                throw new Exception(string.Format("Row {0} in the import file must have {1} columns.", lCsvRowNumber, aExpectedHeaders.Length));
                            }

                            oQuotaCell = new QuotaCell();

                            // Value
                            if (!int.TryParse(oCsvValues[0], out lValue))
                            {
                                throw new Exception(string.Format("The \"Value\" value on row {0} in the import file is not valid.  It must be a number between {1} and {2}.", lCsvRowNumber, 1, 999999999));
                            }
                            // Values must be between 1 and 999999999, the same range Verify and
                            // GetNextQuotaCellValue use.
                            if ((lValue < 1) || (lValue > 999999999))
                            {
                                throw new Exception(string.Format("The \"Value\" value on row {0} in the import file is not valid.  It must be a number between {1} and {2}.", lCsvRowNumber, 1, 999999999));
                            }
                            // For example, with existing values 1 and 2 and two file rows both
                            // valued 3, the first 3 is accepted and added to the dictionary, and
                            // the second is refused.
                            if (dictValues.ContainsKey((int)lValue))
                            {
                                throw new Exception(string.Format("The \"Value\" value on row {0} in the import file is not valid.  It must be unique among existing quota cell values and among quota cell values in the import file.", lCsvRowNumber, 1, 999999999));
                            }
                            oQuotaCell.Value = (int)lValue;

                            // Name
                            strName = oCsvValues[1];
                            strError = "";
                            // The name manager checks the name against names already in use.
                            // dictNames then catches repeats within the file, compared in lower
                            // case.
                            if (!oNameManager.Verify(strName, ENameType.Enum.QUOTA_CELL, ref strError))
                            {
                                throw new Exception(string.Format("The \"Cell Name\" value on row {0} in the import file is not valid.  ", lCsvRowNumber) + strError);
                            }

                            if (dictNames.ContainsKey(strName.ToLower()))
                            {
                                throw new Exception(string.Format("The \"Cell Name\" value on row {0} in the import file is not valid.  Names must be unique.", lCsvRowNumber) + strError);
                            }
                            oQuotaCell.Name = oCsvValues[1];

                            // Limit
                            lValue = 0;
                            // An empty limit field fails the parse, so every imported cell gets a
                            // limit of 0 or more.
                            if (!int.TryParse(oCsvValues[2], out lValue))
                            {
                                throw new Exception(string.Format("The \"Cell Limit\" value on row {0} in the import file is not valid.  It must be a number between 0 and {1}.", lCsvRowNumber, new string('9', 9)));
                            }
                            // The digit-count test caps the limit at nine digits, 999999999,
                            // matching the MaxLength of 9 on the limit box.
                            if ((lValue < 0) || (lValue.ToString().Length > 9))
                            {
                                throw new Exception(string.Format("The \"Cell Limit\" value on row {0} in the import file is not valid.  It must be a number between 0 and {1}.", lCsvRowNumber, new string('9', 9)));
                            }
                            oQuotaCell.Limit = (int)lValue;

                            // Always Qualify
                            if (oCsvValues[3] == "0")
                            {
                                oQuotaCell.AlwaysQualify = false;
                            }
                            else if (oCsvValues[3] == "1")
                            {
                                oQuotaCell.AlwaysQualify = true;
                            }
                            else
                            {
                                throw new Exception(string.Format("The \"Always Qualify\" value on row {0} in the import file is not valid.  It must be 0 or 1.", lCsvRowNumber));
                            }

                            // Logic
                            if (oQuotaCell.AlwaysQualify)
                            {
                                // Logic must be empty for always-qualifying cells, which is the
                                // form Export writes.
                                if (oCsvValues[4] != "")
                                {
                                    throw new Exception(string.Format("The \"Logic\" value on row {0} in the import file is not valid.  It must be empty if the \"Always Qualify\" value is 1.", lCsvRowNumber));
                                }
                            }
                            else
                            {
                                // The logic text is stored exactly as read from the file.
                                oQuotaCell.Logic = oCsvValues[4];
                            }

                            // Comment
                            oQuotaCell.Comment = oCsvValues[5];
                            // Comments must fit on one line, because the comment box and the list
                            // column hold a single line.
                            if (oQuotaCell.Comment.IndexOfAny(new char[] { '\r', '\n' }) >= 0)
                            {
                                throw new Exception(string.Format("The \"Comment\" value on row {0} in the import file must be on one line.", lCsvRowNumber));
                            }

                            // A cell is recorded only after all its checks pass. Its name and
                            // value then join the dictionaries that later rows are checked
                            // against.
                            oCells.Add(oQuotaCell);
                            dictNames.Add(oQuotaCell.Name.ToLower(), oQuotaCell.Name.ToLower());
                            dictValues.Add(oQuotaCell.Value, oQuotaCell.Value);
                        }
                    }
                }

                // Add the names to the name manager.
                strError = "";
                // Names are registered only after every row has passed validation, so a bad row
                // anywhere in the file leaves no names registered and no cells inserted.
                for (int lCellIdx = 0; lCellIdx < oCells.Count; lCellIdx++)
                {
                    if (!oNameManager.AddNameIfVerified(oCells[lCellIdx].Name, ENameType.Enum.QUOTA_CELL, ref strError))
                    {
                        throw new Exception(string.Format("Error adding the quota cell name '{0}'.\n\n{1}\n\nPlease contact Brightfield Labs.\n\n", oCells[lCellIdx].Name, strError));
                    }
                }

                // Insert the quota cell(s)
                InsertQuotaCells(oCells, true);
                RefreshQuotaCellSettings();

                Cursor = Cursors.Default;
                GlobalVariablesSingleton.LanguageAuthoringVariables.RefreshVariables();
                MessageBox.Show(string.Format("The quota cells were imported successfully.  {0} quota cells were imported.", oCells.Count), "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                // Validation errors thrown above end up here with their row-specific message.
                Cursor = Cursors.Default;
                MessageBox.Show("The following error occurred while importing the quota cells:\n\n" + ex.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// The import uses this as its starting set of taken values.
        /// </summary>
        private Dictionary<int, int> GetCurrentQuotaCellValues()
        {
            // Only values of 1 or more are collected, so unset cells (-1) do not block any import
            // value. ContainsKey guards against two existing cells sharing a value, which Verify
            // reports only on OK.
            Dictionary<int, int> dictR = new Dictionary<int, int>();
            int lValue;

            for (int lIdx = 0; lIdx < m_oQuotaQuest.QuotaCells.Count; lIdx++)
            {
                lValue = m_oQuotaQuest.QuotaCells[lIdx].Value;
                if (lValue >= 1)
                {
                    if (!dictR.ContainsKey(lValue))
                    {
                        dictR.Add(lValue, lValue);
                    }
                }
            }

            return dictR;
        }

        // get next quota cell value not used by any other quota cells.
        private int GetNextQuotaCellValue(int lCurValue)
        {
            // Finds the next value after lCurValue that no other cell uses. It steps up by one and
            // wraps from 999999999 back to 1. For example, with cells valued 1, 2, 3 and 5 and
            // lCurValue 2, it tries 3, which is taken, then 4, which is free, and returns 4.
            bool bFound = false;
            int lValue = lCurValue;
            do
            {
                bFound = false;
                lValue++;
                // For example, when lCurValue is 999999999, the first value tried wraps to 1.
                if (lValue > 999999999)
                {
                    lValue = 1;
                }

                // Each try scans every cell, so the cost grows with the number of cells times the
                // number of taken values skipped.
                for (int lIdx = 0; lIdx < m_oQuotaQuest.QuotaCells.Count; lIdx++)
                {
                    if (lValue == m_oQuotaQuest.QuotaCells[lIdx].Value)
                    {
                        // If the search wraps all the way round to the starting value, that value
                        // is accepted without setting bFound, so the loop ends even when every
                        // other value is taken.
                        if (lValue == lCurValue)
                        {
                            break; // break out of loop
                        }

                        bFound = true;
                        break;
                    }
                }
            } while (bFound);

            return lValue;
        }

        /// <summary>
        /// Trimmed, so a leading or trailing space typed into the name box never reaches a cell
        /// name and does not count as a rename.
        /// </summary>
        private string GetQuotaCellName()
        {
            return ctrlNameMaskEdit.Text.Trim();
        }

        /// <summary>
        /// Walks the rows from top to bottom, so the indices come back in ascending order, which
        /// the move handlers depend on.
        /// </summary>
        private List<int> GetSelectedQuotaCellIndices()
        {
            List<int> aSelectedIndices = new List<int>();

            for (int lIdx = 0; lIdx < lvQuotaCells.Items.Count; lIdx++)
            {
                if (lvQuotaCells.Items[lIdx].Selected)
                {
                    aSelectedIndices.Add(lIdx);
                }
            }

            return aSelectedIndices;
        }

        private StringDictionary GetSelectedQuotaCellNames()
        {
            StringDictionary dictSelectedIndices = new StringDictionary();

            for (int lIdx = 0; lIdx < lvQuotaCells.SelectedIndices.Count; lIdx++)
            {
                int lSelectedIdx = lvQuotaCells.SelectedIndices[lIdx];
                // Keys are lower-cased by StringDictionary, so two names differing only in case
                // would make Add throw. This relies on cell names being unique regardless of case.
                dictSelectedIndices.Add(lvQuotaCells.Items[lSelectedIdx].SubItems[1].Text, lvQuotaCells.Items[lSelectedIdx].SubItems[1].Text);
            }

            return dictSelectedIndices;
        }

        /// <summary>
        /// Rebuilds the list view from the quota in order and selects the first cell. Load calls it
        /// after creating the selection array.
        /// </summary>
        private void InitializeQuotaCells()
        {
            Cursor oOldCursor = Cursor;
            Cursor = Cursors.WaitCursor;

            lvQuotaCells.Items.Clear();
            for (int lIdx = 0; lIdx < m_oQuotaQuest.QuotaCells.Count; lIdx++)
            {
                InsertInQuotaCellView(lIdx, m_oQuotaQuest.QuotaCells[lIdx]);
            }

            if (lvQuotaCells.Items.Count > 0)
            {
                // The first cell is selected on load so the editor opens showing it.
                lvQuotaCells.Items[0].Selected = true;
                m_oSelectedQuotaCells.Add(m_oQuotaQuest.QuotaCells[0]);
            }

            RefreshQuotaCellSettings();

            Cursor = oOldCursor;
        }

        /// <summary>
        /// Inserts the given cells into both the quota and the view at a single point, and makes
        /// exactly those cells the selection.
        /// </summary>
        private void InsertQuotaCells(QuotaCellArray oQuotaCells, bool bAtEndOfList)
        {
            List<int> aSelectedIndices;
            int lInsertIndex = -1;
            QuotaCell oQuotaCell;

            // Get the selected indices
            aSelectedIndices = GetSelectedQuotaCellIndices();

            // Get the insertion point
            lInsertIndex = m_oQuotaQuest.QuotaCells.Count;
            // For example, with rows 1 and 3 selected and two cells pasted, insertion starts at 4,
            // so the cells land at rows 4 and 5.
            if (!bAtEndOfList && aSelectedIndices.Count > 0)
            {
                // Pasted cells go after the last selected row, or at the end when nothing is
                // selected.
                lInsertIndex = aSelectedIndices[aSelectedIndices.Count - 1] + 1;
            }

            // Unselect all the selected cells
            QuotaCellViewUnselectAll();
            // The selection is cleared first so that exactly the inserted cells end up selected.
            m_oSelectedQuotaCells.RemoveAll();

            // Add the new cell(s)
            for (int lCellIdx = 0; lCellIdx < oQuotaCells.Count; lCellIdx++)
            {
                oQuotaCell = oQuotaCells[lCellIdx];
                m_oQuotaQuest.QuotaCells.Insert(oQuotaCell, lInsertIndex);
                InsertInQuotaCellView(lInsertIndex, oQuotaCell);
                m_oSelectedQuotaCells.Add(oQuotaCell);
                lvQuotaCells.Items[lInsertIndex].Selected = true;

                // Each cell goes after the previous one, so pasted cells keep their clipboard
                // order.
                lInsertIndex++;
            }
        }

        /// <summary>
        /// Builds one row for the cell and inserts it at lIndex. Rows below it shift down by one,
        /// as in the quota.
        /// </summary>
        private void InsertInQuotaCellView(int lIndex, QuotaCell oQuotaCell)
        {
            string strValue;

            // An unset value (-1) is shown as an empty column.
            if (oQuotaCell.Value > -1)
            {
                strValue = oQuotaCell.Value.ToString();
            }
            else
            {
                strValue = "";
            }
            // The order of the sub-items must match the columns added in the Load handler: value,
            // name, limit, logic, comment. The handlers index SubItems[1] to [4] by that order.
            ListViewItem oListViewItem = (ListViewItem)lvQuotaCells.Items.Insert(lIndex, strValue);
            oListViewItem.SubItems.Add(oQuotaCell.Name);
            if (oQuotaCell.Limit > -1)
            {
                oListViewItem.SubItems.Add(oQuotaCell.Limit.ToString());
            }
            else
            {
                oListViewItem.SubItems.Add("");
            }
            if (oQuotaCell.AlwaysQualify)
            {
                oListViewItem.SubItems.Add("Always qualify");
            }
            else
            {
                oListViewItem.SubItems.Add(oQuotaCell.Logic);
            }
            oListViewItem.SubItems.Add(oQuotaCell.Comment);
        }

        /// <summary>
        /// Removes the first row whose name column matches exactly. The comparison is
        /// case-sensitive.
        /// </summary>
        private void QuotaCellViewRemove(string strName)
        {
            for (int lIdx = 0; lIdx < lvQuotaCells.Items.Count; lIdx++)
            {
                if (lvQuotaCells.Items[lIdx].SubItems[1].Text == strName)
                {
                    lvQuotaCells.Items.RemoveAt(lIdx);
                    return;
                }
            }
        }

        /// <summary>
        /// Adds the matching row to the selection without clearing the others. Callers clear the
        /// selection first when that is needed.
        /// </summary>
        private void QuotaCellViewSelect(string strName)
        {
            for (int lIdx = 0; lIdx < lvQuotaCells.Items.Count; lIdx++)
            {
                if (lvQuotaCells.Items[lIdx].SubItems[1].Text == strName)
                {
                    lvQuotaCells.Items[lIdx].Selected = true;
                    return;
                }
            }
        }
        /// <summary>
        /// Clears only the view's selection. Selection changes made in code do not raise Click, so
        /// callers clear m_oSelectedQuotaCells themselves where needed.
        /// </summary>
        private void QuotaCellViewUnselectAll()
        {
            lvQuotaCells.SelectedItems.Clear();
        }

        private void RefreshQuotaCellSettings()
        {
            QuotaCell oQuotaCell = null;

            // Setting the editor controls fires their Change handlers. This flag makes those
            // handlers ignore the change, so loading a cell does not write back into it or into
            // the wrong cell.
            m_bRefreshingQuotaCellSettings = true;

            if (m_oSelectedQuotaCells.Count == 1)
            {
                // Clears and enables the editor before filling it, so no field keeps a value from
                // the previous cell.
                EnableQuotaCellSettings(true);

                oQuotaCell = m_oSelectedQuotaCells[0];
                ctrlNameMaskEdit.Text = oQuotaCell.Name;
                if (oQuotaCell.Value < 0)
                {
                    ctrlValueNumTextBox.Text = "";
                }
                else
                {
                    ctrlValueNumTextBox.Text = oQuotaCell.Value.ToString();
                }

                if (oQuotaCell.Limit < 0)
                {
                    ctrlLimitNumTextBox.Text = "";
                }
                else
                {
                    ctrlLimitNumTextBox.Text = oQuotaCell.Limit.ToString();
                }

                txtComment.Text = oQuotaCell.Comment;
                txtLogic.Text = StringHelpers.MultiToSingleLine(oQuotaCell.Logic);
                // Checking a radio button still runs its handler, which enables or disables the
                // logic controls. The flag holds back only the write to the cell.
                if (oQuotaCell.AlwaysQualify)
                {
                    optAlwaysQualify.Checked = true;
                }
                else
                {
                    optQualifyIfTrue.Checked = true;
                }
            }
            else
            {
                // With no cell or several cells selected, the editor is left blank and disabled.
                EnableQuotaCellSettings(false);
            }

            m_bRefreshingQuotaCellSettings = false;
        }
        /// <summary>
        /// Writes the form-level settings back to the quota. Time limit and completion rate are
        /// saved only for in-process counting, so switching to completes keeps the previously
        /// stored numbers.
        /// </summary>
        private void Save()
        {
            // Add any unsaved quota cell.
            SaveCurrentQuotaCellSelection();

            // Disqualification question.
            m_oQuotaQuest.DisqualifiedQuestion = cboDisqualifiedQuestion.Text;

            // The blank combo entry stores an empty target. If neither count button is checked,
            // the count method and predictive values are left unchanged.
            if (optCompletes.Checked)
            {
                m_oQuotaQuest.QuotaCellCountMethod = EQuotaCellCountMethod.Enum.COMPLETES;
            }
            else if (optInProcess.Checked)
            {
                m_oQuotaQuest.QuotaCellCountMethod = EQuotaCellCountMethod.Enum.IN_PROCESS;

                m_oQuotaQuest.UseTimeLimit = chkTimeLimit.Checked;
                if (m_oQuotaQuest.UseTimeLimit)
                {
                    m_oQuotaQuest.TimeLimit = ctrlTimeLimitNumTextBox.TextAsLong;
                }
                m_oQuotaQuest.UseCompletionRate = chkCompletionRate.Checked;
                if (m_oQuotaQuest.UseCompletionRate)
                {
                    m_oQuotaQuest.CompletionRate = ctrlCompletionRateNumTextBox.TextAsLong;
                }
            }
        }
        /// <summary>
        /// Copies the editor's fields into the single selected cell. With no cell or several cells
        /// selected it does nothing, because the editor is blank and disabled in that case.
        /// </summary>
        private void SaveCurrentQuotaCellSelection()
        {
            if (m_oSelectedQuotaCells.Count == 1)
            {
                QuotaCell oQuotaCell = m_oSelectedQuotaCells[0];
                string strOldName = oQuotaCell.Name;
                string strNewName = GetQuotaCellName();
                int lIdx = m_oQuotaQuest.QuotaCells.NameToIdx(oQuotaCell.Name);

                // Listeners are notified while the cell still carries its old name, so they can
                // match references to it before the rename.
                if (strOldName != strNewName)
                {
                    GlobalVariablesSingleton.EventManager.InitiateActionMessage(EEventMessage.Enum.RENAME_QUOTA_CELL, strOldName, strNewName);
                }

                oQuotaCell.Name = strNewName;

                // Update any randomization.
                if (m_oQuotaQuest.BeginRandomCell == strOldName)
                {
                    // Range endpoints are stored as names, so they are updated here to keep
                    // pointing at the renamed cell.
                    m_oQuotaQuest.BeginRandomCell = strNewName;
                }
                if (m_oQuotaQuest.EndRandomCell == strOldName)
                {
                    m_oQuotaQuest.EndRandomCell = strNewName;
                }
                // The range combo boxes hold cell names, so they are rebuilt to show the new name.
                SelectRandRange();

                // Value
                if (ctrlValueNumTextBox.Text.Length > 0)
                {
                    // A typed 0 is stored as -1, just as an empty box is, so Verify reports it as
                    // missing.
                    if (ctrlValueNumTextBox.TextAsLong != 0)
                    {
                        // For example, a box reading 12 stores 12, while a box reading 0 or left
                        // empty stores -1.
                        oQuotaCell.Value = ctrlValueNumTextBox.TextAsLong;
                    }
                    else
                    {
                        oQuotaCell.Value = -1;
                    }
                }
                else
                {
                    oQuotaCell.Value = -1;
                }

                // Limit
                if (ctrlLimitNumTextBox.Text.Length > 0)
                {
                    // An empty limit box stores -1, which the list shows as an empty column.
                    oQuotaCell.Limit = ctrlLimitNumTextBox.TextAsLong;
                }
                else
                {
                    oQuotaCell.Limit = -1;
                }

                oQuotaCell.AlwaysQualify = optAlwaysQualify.Checked;
                oQuotaCell.Logic = StringHelpers.SingleToMultiLine(txtLogic.Text);
                oQuotaCell.Comment = txtComment.Text;

                // Repaints the cell's row from the fields just saved.
                UpdateQuotaCellInList(lIdx, oQuotaCell);
            }
        }
        /// <summary>
        /// Selects the combo entry that exactly matches the stored target, or the blank entry when
        /// none does. The previous flag value is restored rather than cleared, so calling this
        /// during Load keeps the flag set for the rest of Load's block.
        /// </summary>
        private void SelectDisqualifiedQuestion()
        {
            bool bFound = false, bPrevManual = m_bManualQuotaControlTab;
            m_bManualQuotaControlTab = true;

            for (int lIdx = 0; lIdx < cboDisqualifiedQuestion.Items.Count; lIdx++)
            {
                if (cboDisqualifiedQuestion.Items[lIdx].ToString().Equals(m_oQuotaQuest.DisqualifiedQuestion))
                {
                    cboDisqualifiedQuestion.SelectedIndex = lIdx;
                    bFound = true;
                    break;
                }
            }

            if (!bFound)
            {
                // Index 0 is always the blank entry added in the Load handler.
                cboDisqualifiedQuestion.SelectedIndex = 0;
            }
            m_bManualQuotaControlTab = bPrevManual;
        }

        /// <summary>
        /// Rebuilds both range lists from the current cell order and reselects the stored endpoints
        /// by name. An endpoint whose name no longer matches any cell stays unselected.
        /// </summary>
        private void SelectRandRange()
        {
            string strName = "";
            cboRandRangeBegin.Items.Clear();
            cboRandRangeEnd.Items.Clear();

            for (int lIdx = 0; lIdx < m_oQuotaQuest.QuotaCells.Count; lIdx++)
            {
                strName = m_oQuotaQuest.QuotaCells[lIdx].Name;
                cboRandRangeBegin.Items.Add(strName);
                cboRandRangeEnd.Items.Add(strName);

                if (m_oQuotaQuest.BeginRandomCell == strName)
                {
                    cboRandRangeBegin.SelectedIndex = lIdx;
                }
                if (m_oQuotaQuest.EndRandomCell == strName)
                {
                    cboRandRangeEnd.SelectedIndex = lIdx;
                }
            }
        }

        /// <summary>
        /// Rewrites all five columns of one row from a cell. A value of 0 or less and a negative
        /// limit both show as empty columns.
        /// </summary>
        private void UpdateQuotaCellInList(int lIndex, QuotaCell oQuotaCell)
        {
            ListViewItem oListViewItem = lvQuotaCells.Items[lIndex];

            if (oQuotaCell.Value > 0)
            {
                oListViewItem.Text = oQuotaCell.Value.ToString();
            }
            else
            {
                oListViewItem.Text = "";
            }
            oListViewItem.SubItems[1].Text = oQuotaCell.Name;
            if (oQuotaCell.Limit >= 0)
            {
                oListViewItem.SubItems[2].Text = oQuotaCell.Limit.ToString();
            }
            else
            {
                oListViewItem.SubItems[2].Text = "";
            }
            if (oQuotaCell.AlwaysQualify)
            {
                oListViewItem.SubItems[3].Text = "Always qualify";
            }
            else
            {
                oListViewItem.SubItems[3].Text = oQuotaCell.Logic;
            }
            oListViewItem.SubItems[4].Text = oQuotaCell.Comment;
        }

        /// <summary>
        /// Rebuilds the selected-cell array from the list view's selected rows, looking each cell
        /// up by the name shown in column 1.
        /// </summary>
        private void UpdateSelectedQuotaCells()
        {
            m_oSelectedQuotaCells.RemoveAll();
            for (int lIdx = 0; lIdx < lvQuotaCells.SelectedIndices.Count; lIdx++)
            {
                int lSelectedIdx = lvQuotaCells.SelectedIndices[lIdx];
                m_oSelectedQuotaCells.Add(m_oQuotaQuest.QuotaCells.GetQuotaCellByName(lvQuotaCells.Items[lSelectedIdx].SubItems[1].Text));
            }
        }

        /// <summary>
        /// bShowMsg is false when called while the user types, so no message box appears on each
        /// keystroke. Button actions pass true so the user sees why they were stopped.
        /// </summary>
        private bool VerifyCurrentQuotaCellName(bool bShowMsg)
        {
            bool bCancel = false;
            string strActionMessages = "";
            string strOldName = "";
            string strNewName = "";
            bool bRet = true;

            // With no cell or several cells selected, there is no pending name, and the check
            // passes.
            if (m_oSelectedQuotaCells.Count == 1)
            {
                strOldName = m_oSelectedQuotaCells[0].Name;
                strNewName = GetQuotaCellName();

                // The query message goes out only when the name has changed, and any listener can
                // cancel the rename and add text explaining why.
                if (strOldName != strNewName)
                {
                    // Send a query message to verify the name.
                    GlobalVariablesSingleton.EventManager.InitiateQueryMessage(EEventMessage.Enum.RENAME_QUOTA_CELL, ref bCancel, ref strActionMessages, strOldName, strNewName);
                    if (bCancel)
                    {
                        bRet = false;
                        if (bShowMsg)
                        {
                            MessageBox.Show("The quota cell name '" + strNewName + "' is not valid.  " + strActionMessages + Environment.NewLine + Environment.NewLine + "Please rename the quota cell and try again.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            ctrlNameMaskEdit.Focus();
                        }
                    }
                }
            }

            return bRet;
        }
        /// <summary>
        /// Checks run in this order: cell name, values of 1 or more, unique values, predictive
        /// limits, randomization range, then skip logic. Each failure selects the tab that holds
        /// the offending field.
        /// </summary>
        private bool Verify()
        {
            int lValue = 0;

            // Check for a unsaved quota cell name.
            if (!VerifyCurrentQuotaCellName(true))
            {
                // This flag keeps tabQuotaControl_Click from verifying the cell name again while
                // Verify switches tabs to show the failing field. Each failure branch below sets
                // and clears it the same way.
                m_bManualQuotaControlTab = true;
                tabQuotaControl.SelectedIndex = _lCellsTab;
                m_bManualQuotaControlTab = false;

                return false;
            }

            // Check quota cell values...
            for (int lCellIdx = 0; lCellIdx < m_oQuotaQuest.QuotaCells.Count; lCellIdx++)
            {
                lValue = m_oQuotaQuest.QuotaCells[lCellIdx].Value;
                // For example, a cell whose value box was left empty holds -1 and fails here.
                if (lValue < 1)
                {
                    m_bManualQuotaControlTab = true;
                    tabQuotaControl.SelectedIndex = _lCellsTab;
                    m_bManualQuotaControlTab = false;

                    MessageBox.Show("The quota cell '" + m_oQuotaQuest.QuotaCells[lCellIdx].Name + "' does not have a valid cell value.\n\nCell values must be between 1 and 999999999", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }

            // Check for unique values...
            for (int lCellIdx = 0; lCellIdx < m_oQuotaQuest.QuotaCells.Count - 1; lCellIdx++)
            {
                lValue = m_oQuotaQuest.QuotaCells[lCellIdx].Value;

                for (int lCellIdx2 = lCellIdx + 1; lCellIdx2 < m_oQuotaQuest.QuotaCells.Count; lCellIdx2++)
                {
                    if (lValue == m_oQuotaQuest.QuotaCells[lCellIdx2].Value)
                    {
                        m_bManualQuotaControlTab = true;
                        tabQuotaControl.SelectedIndex = _lCellsTab;
                        m_bManualQuotaControlTab = false;

                        MessageBox.Show("The quota cells '" + m_oQuotaQuest.QuotaCells[lCellIdx].Name + "' and '" + m_oQuotaQuest.QuotaCells[lCellIdx2].Name + "' have the same cell values.\n\nCells must have unique values.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }
                }
            }

            // Check the prediction quota control
            if (optInProcess.Checked)
            {
                // Time limit
                if (chkTimeLimit.Checked)
                {
                    // An empty box becomes -1 so it fails the range check, which runs from 0 to
                    // 999999.
                    if (ctrlTimeLimitNumTextBox.Text.Length == 0)
                    {
                        lValue = -1;
                    }
                    else
                    {
                        lValue = ctrlTimeLimitNumTextBox.TextAsLong;
                    }
                    // For example, an empty box gives -1, which is below the minimum of 0 and
                    // fails.
                    if ((lValue < m_lMinTimeLimit) || (lValue > m_lMaxTimeLimit))
                    {
                        m_bManualQuotaControlTab = true;
                        tabQuotaControl.SelectedIndex = m_lAdvancedTab;
                        m_bManualQuotaControlTab = false;

                        MessageBox.Show("The value for \"" + chkTimeLimit.Text + "\" must be a number between " + m_lMinTimeLimit + " and " + m_lMaxTimeLimit + ".", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        ctrlTimeLimitNumTextBox.Focus();
                        return false;
                    }
                }

                // Completion rate
                if (chkCompletionRate.Checked)
                {
                    if (ctrlCompletionRateNumTextBox.Text.Length == 0)
                    {
                        lValue = -1;
                    }
                    else
                    {
                        lValue = ctrlCompletionRateNumTextBox.TextAsLong;
                    }

                    // For example, 150 fits the three-digit box but is above 100 and fails.
                    if ((lValue < m_lMinCompletionRate) || (lValue > m_lMaxCompletionRate))
                    {
                        m_bManualQuotaControlTab = true;
                        tabQuotaControl.SelectedIndex = m_lAdvancedTab;
                        m_bManualQuotaControlTab = false;

                        MessageBox.Show("The value for \"" + chkCompletionRate.Text + "\" must be a number between " + m_lMinCompletionRate + " and " + m_lMaxCompletionRate + ".", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        ctrlCompletionRateNumTextBox.Focus();
                        return false;
                    }
                }
            }

            // This reads the combo box rather than m_oQuotaQuest.RandomizeCells. The two stay in
            // step through comboBox1_SelectedIndexChanged.
            if (cellOrderMethodCombobox.SelectedIndex == _randomizeRangeIndex)
            {
                // Begin random cell x
                if (m_oQuotaQuest.BeginRandomCell.Length == 0)
                {
                    m_bManualQuotaControlTab = true;
                    tabQuotaControl.SelectedIndex = _lCellsTab;
                    m_bManualQuotaControlTab = false;

                    MessageBox.Show("Please choose a beginning random cell.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    cboRandRangeBegin.Focus();
                    return false;
                }

                // End random cell x
                if (m_oQuotaQuest.EndRandomCell.Length == 0)
                {
                    m_bManualQuotaControlTab = true;
                    tabQuotaControl.SelectedIndex = _lCellsTab;
                    m_bManualQuotaControlTab = false;

                    MessageBox.Show("Please choose an ending random cell.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    cboRandRangeEnd.Focus();
                    return false;
                }

                // Verify the small cell comes before
                if (m_oQuotaQuest.QuotaCells.NameToIdx(m_oQuotaQuest.BeginRandomCell) >= m_oQuotaQuest.QuotaCells.NameToIdx(m_oQuotaQuest.EndRandomCell))
                {
                    // Reached when the begin cell is not before the end cell. Begin and end naming
                    // the same cell give equal indices and fail, while begin at index 1 and end at
                    // index 4 pass.
                    m_bManualQuotaControlTab = true;
                    tabQuotaControl.SelectedIndex = _lCellsTab;
                    m_bManualQuotaControlTab = false;

                    MessageBox.Show("The beginning random cell must come before the ending random cell.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    cboRandRangeBegin.Focus();
                    return false;
                }
            }

            // Skip Logic
            if (!ctrlSkipLogic.Verify())
            {
                // The skip editor's own check failed, so its tab is brought forward.
                m_bManualQuotaControlTab = true;
                tabQuotaControl.SelectedIndex = m_lSkipLogicTab;
                m_bManualQuotaControlTab = false;

                return false;
            }

            return true;
        }

        /// <summary>
        /// Maps the chosen item to the quota's randomization type. A SelectedIndex of -1 matches no
        /// case, so the type is left as it was and the range panel is disabled.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            switch (cellOrderMethodCombobox.SelectedIndex)
            {
                case _sequentialIndex:
                    m_oQuotaQuest.RandomizeCells = ERandType.Enum.NONE;
                    break;
                case _leastFillPercentagesIndex:
                    m_oQuotaQuest.RandomizeCells = ERandType.Enum.LEASTFILLPERCENTAGES;
                    break;
                case _leastFillCountsIndex:
                    m_oQuotaQuest.RandomizeCells = ERandType.Enum.LEASTFILLCOUNTS;
                    break;
                case _randomizeAllIndex:
                    m_oQuotaQuest.RandomizeCells = ERandType.Enum.ALL;
                    break;
                case _randomizeRangeIndex:
                    m_oQuotaQuest.RandomizeCells = ERandType.Enum.RANGE;
                    break;
            }

            // The begin and end range pickers are usable only with Randomize Subset.
            randomizeSubsetPanel.Enabled = cellOrderMethodCombobox.SelectedIndex == _randomizeRangeIndex;
        }

        /// <summary>
        /// The sequence is built lazily, so the selected tab is read when the caller enumerates it,
        /// not when this method is called. The first five controls are returned for every tab,
        /// followed only by those of the selected tab.
        /// </summary>
        public IEnumerable<IJintControl> GetControls()
        {
            yield return new JintWinFormsForm(this, "FormQuotaControl");
            yield return new JintWinFormsTabControl(this.tabQuotaControl, "TabsQuotaControl");
            yield return new JintWinFormsButton(this.cmdRename, "ButtonRename");
            yield return new JintWinFormsButton(this.cmdOK, "ButtonOK");
            yield return new JintWinFormsButton(this.cmdCancel, "ButtonCancel");
            // Only the controls on the visible tab are listed, along with the form-wide buttons.
            switch (tabQuotaControl.SelectedIndex)
            {
                case 0:
                    yield return new JintWinFormsListView(this.lvQuotaCells, "ListViewCells");
                    yield return new JintWinFormsButton(this.cmdCut, "ButtonCut");
                    yield return new JintWinFormsButton(this.cmdCopy, "ButtonCopy");
                    yield return new JintWinFormsButton(this.cmdPaste, "ButtonPaste");
                    yield return new JintWinFormsButton(this.cmdQuickPrint, "ButtonPrint");
                    yield return new JintWinFormsButton(this.cmdMoveUp, "ButtonMoveUp");
                    yield return new JintWinFormsButton(this.cmdMoveDown, "ButtonMoveDown");
                    yield return new JintWinFormsButton(this.cmdAdd, "ButtonAdd");
                    yield return new JintWinFormsButton(this.cmdDelete, "ButtonDelete");
                    yield return new JintWinFormsButton(this.cmdImport, "ButtonImport");
                    yield return new JintWinFormsButton(this.cmdExport, "ButtonExport");
                    yield return new JintWinFormsTextBox(ctrlValueNumTextBox, "TextboxCode");
                    yield return new JintWinFormsTextBox(ctrlNameMaskEdit.txtText, "TextboxName");
                    yield return new JintWinFormsTextBox(ctrlLimitNumTextBox, "TextboxLimit");
                    yield return new JintWinFormsRadioButton(this.optAlwaysQualify, "RadioAlwaysQualify");
                    yield return new JintWinFormsRadioButton(this.optQualifyIfTrue, "RadioQualifyIf");
                    yield return new JintWinFormsButton(this.cmdVerify, "ButtonVerify");
                    yield return new JintWinFormsButton(this.cmdEditText, "ButtonEditLogic");
                    yield return new JintWinFormsTextBox(this.txtComment, "TextboxComment");
                    yield return new JintWinFormsComboBox(this.cellOrderMethodCombobox, "ComboboxOrder");
                    yield return new JintWinFormsComboBox(this.cboRandRangeBegin, "ComboboxBeginCell");
                    yield return new JintWinFormsComboBox(this.cboRandRangeEnd, "ComboboxEndCell");
                    yield return new JintWinFormsComboBox(this.cboDisqualifiedQuestion, "ComboboxDisqualified");
                    break;
                case 1:
                    yield return new JintWinFormsRadioButton(this.optCompletes, "RadioNoPredictiveControl");
                    yield return new JintWinFormsRadioButton(this.optInProcess, "RadioPredictiveControl");
                    yield return new JintWinFormsCheckBox(this.chkTimeLimit, "CheckboxTimeLimit");
                    yield return new JintWinFormsTextBox(ctrlTimeLimitNumTextBox, "TextboxTimeLimit");
                    yield return new JintWinFormsCheckBox(this.chkCompletionRate, "CheckboxCompletionRate");
                    yield return new JintWinFormsTextBox(ctrlCompletionRateNumTextBox, "TextboxCompletionRate");
                    break;
                // The skip editor's controls reuse names such as ButtonCut that the Cells tab also
                // uses. Only one tab's set is returned at a time, so each name is unique within
                // one enumeration.
                case 2:
                    yield return new JintWinFormsListView(this.ctrlSkipLogic.lvSkips, "ListViewSkips");
                    yield return new JintWinFormsButton(this.ctrlSkipLogic.cmdCut, "ButtonCut");
                    yield return new JintWinFormsButton(this.ctrlSkipLogic.cmdCopy, "ButtonCopy");
                    yield return new JintWinFormsButton(this.ctrlSkipLogic.cmdPaste, "ButtonPaste");
                    yield return new JintWinFormsButton(this.ctrlSkipLogic.cmdQuickPrint, "ButtonPrint");
                    yield return new JintWinFormsButton(this.ctrlSkipLogic.cmdMoveSkipUp, "ButtonMoveUp");
                    yield return new JintWinFormsButton(this.ctrlSkipLogic.cmdMoveSkipDown, "ButtonMoveDown");
                    yield return new JintWinFormsButton(this.ctrlSkipLogic.cmdAdd, "ButtonAdd");
                    yield return new JintWinFormsButton(this.ctrlSkipLogic.cmdDelete, "ButtonDelete");
                    yield return new JintWinFormsButton(this.ctrlSkipLogic.cmdImport, "ButtonImport");
                    yield return new JintWinFormsButton(this.ctrlSkipLogic.cmdExport, "ButtonExport");
                    yield return new JintWinFormsComboBox(this.ctrlSkipLogic.cboSkipFrom, "ComboboxSkipFrom");
                    yield return new JintWinFormsComboBox(this.ctrlSkipLogic.cboSkipType, "ComboboxSkipType");
                    yield return new JintWinFormsRadioButton(this.ctrlSkipLogic.optAlwaysSkip, "RadioAlwaysSkip");
                    yield return new JintWinFormsRadioButton(this.ctrlSkipLogic.optSkipIfTrue, "RadioSkipIf");
                    yield return new JintWinFormsButton(this.ctrlSkipLogic.cmdVerify, "ButtonVerify");
                    yield return new JintWinFormsButton(this.ctrlSkipLogic.cmdEditText, "ButtonEditSkip");
                    yield return new JintWinFormsComboBox(this.ctrlSkipLogic.cboSkipTo, "ComboboxSkipTo");
                    yield return new JintWinFormsTextBox(this.ctrlSkipLogic.txtComment, "TextboxComment");
                    break;
            }
        }

        /// <summary>
        /// Disposes the component container, which owns the tooltip, and then the base form.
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
        /// Builds the layout and wires the events. Tab pages are added in the order Cells, Advanced
        /// and Skip Logic, giving indices 0 to 2, and cellOrderMethodCombobox gets its five items
        /// in the order the index constants follow. The value and limit boxes accept 9 digits, the
        /// time limit 6 and the completion rate 3. The list view raises Click, KeyDown, Leave and
        /// MouseUp into this form's handlers, and txtLogic gets a single-line document.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuotaControlForm));
            this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.cmdEditText = new System.Windows.Forms.Button();
            this.cmdVerify = new System.Windows.Forms.Button();
            this.cmdQuickPrint = new System.Windows.Forms.Button();
            this.cmdCut = new System.Windows.Forms.Button();
            this.cmdCopy = new System.Windows.Forms.Button();
            this.cmdPaste = new System.Windows.Forms.Button();
            this.cmdMoveDown = new System.Windows.Forms.Button();
            this.cmdMoveUp = new System.Windows.Forms.Button();
            this.cmdDelete = new System.Windows.Forms.Button();
            this.cmdAdd = new System.Windows.Forms.Button();
            this.cmdRename = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.tabQuotaControl = new System.Windows.Forms.TabControl();
            this._tabQuotaControl_Tab1 = new System.Windows.Forms.TabPage();
            this.fraCellSettings = new System.Windows.Forms.GroupBox();
            this.txtComment = new System.Windows.Forms.TextBox();
            this.txtLogic = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.optAlwaysQualify = new System.Windows.Forms.RadioButton();
            this.optQualifyIfTrue = new System.Windows.Forms.RadioButton();
            this.ctrlNameMaskEdit = new BRASATEC.ZaldeVia.Controls.NameMaskEdit();
            this.ctrlValueNumTextBox = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctrlLimitNumTextBox = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblCellLimitExceed = new System.Windows.Forms.Label();
            this.lblComment = new System.Windows.Forms.Label();
            this.lblCellLimit = new System.Windows.Forms.Label();
            this.lblCellName = new System.Windows.Forms.Label();
            this.lblCellValue = new System.Windows.Forms.Label();
            this.fraQuotaCells = new System.Windows.Forms.GroupBox();
            this.cmdImport = new System.Windows.Forms.Button();
            this.cmdExport = new System.Windows.Forms.Button();
            this.lvQuotaCells = new System.Windows.Forms.ListView();
            this.quotaSettingsGroupBox = new System.Windows.Forms.GroupBox();
            this.cellOrderMethodLabel = new System.Windows.Forms.Label();
            this.cellOrderMethodCombobox = new System.Windows.Forms.ComboBox();
            this.randomizeSubsetPanel = new System.Windows.Forms.Panel();
            this.lblRandRangeBegin = new System.Windows.Forms.Label();
            this.cboRandRangeBegin = new System.Windows.Forms.ComboBox();
            this.lblRandRangeEnd = new System.Windows.Forms.Label();
            this.cboRandRangeEnd = new System.Windows.Forms.ComboBox();
            this.lblDisqualifiedQuestion = new System.Windows.Forms.Label();
            this.cboDisqualifiedQuestion = new System.Windows.Forms.ComboBox();
            this._tabQuotaControl_Tab3 = new System.Windows.Forms.TabPage();
            this.fraAllowContinue = new System.Windows.Forms.GroupBox();
            this.chkCompletionRate = new System.Windows.Forms.CheckBox();
            this.chkTimeLimit = new System.Windows.Forms.CheckBox();
            this.optInProcess = new System.Windows.Forms.RadioButton();
            this.optCompletes = new System.Windows.Forms.RadioButton();
            this.ctrlTimeLimitNumTextBox = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctrlCompletionRateNumTextBox = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblCompletionRatePost = new System.Windows.Forms.Label();
            this.lblCompletionRatePre = new System.Windows.Forms.Label();
            this.lblTimeLimitPost = new System.Windows.Forms.Label();
            this.lblTimeLimitPre = new System.Windows.Forms.Label();
            this.lblInProcess = new System.Windows.Forms.Label();
            this.lblCompletes = new System.Windows.Forms.Label();
            this._tabQuotaControl_Tab4 = new System.Windows.Forms.TabPage();
            this.ctrlSkipLogic = new BRASATEC.ZaldeVia.Controls.SkipEditor();
            this.tabQuotaControl.SuspendLayout();
            this._tabQuotaControl_Tab1.SuspendLayout();
            this.fraCellSettings.SuspendLayout();
            this.fraQuotaCells.SuspendLayout();
            this.quotaSettingsGroupBox.SuspendLayout();
            this.randomizeSubsetPanel.SuspendLayout();
            this._tabQuotaControl_Tab3.SuspendLayout();
            this.fraAllowContinue.SuspendLayout();
            this._tabQuotaControl_Tab4.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdEditText
            // 
            this.cmdEditText.BackColor = System.Drawing.SystemColors.Control;
            this.cmdEditText.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdEditText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdEditText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdEditText.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            this.cmdEditText.Location = new System.Drawing.Point(720, 56);
            this.cmdEditText.Name = "cmdEditText";
            this.cmdEditText.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdEditText.Size = new System.Drawing.Size(33, 33);
            this.cmdEditText.TabIndex = 11;
            this.cmdEditText.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdEditText, "Edit the Quota Logic");
            this.cmdEditText.UseVisualStyleBackColor = true;
            this.cmdEditText.Click += new System.EventHandler(this.cmdEditText_Click);
            // 
            // cmdVerify
            // 
            this.cmdVerify.BackColor = System.Drawing.SystemColors.Control;
            this.cmdVerify.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdVerify.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdVerify.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdVerify.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_ok_red_24;
            this.cmdVerify.Location = new System.Drawing.Point(680, 56);
            this.cmdVerify.Name = "cmdVerify";
            this.cmdVerify.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdVerify.Size = new System.Drawing.Size(33, 33);
            this.cmdVerify.TabIndex = 10;
            this.cmdVerify.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdVerify, "Check for Errors in the Quota Logic");
            this.cmdVerify.UseVisualStyleBackColor = true;
            this.cmdVerify.Click += new System.EventHandler(this.cmdVerify_Click);
            // 
            // cmdQuickPrint
            // 
            this.cmdQuickPrint.BackColor = System.Drawing.SystemColors.Control;
            this.cmdQuickPrint.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdQuickPrint.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdQuickPrint.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdQuickPrint.Image = global::LighthouseStudio.Core.Properties.Resources.printer_24;
            this.cmdQuickPrint.Location = new System.Drawing.Point(720, 136);
            this.cmdQuickPrint.Name = "cmdQuickPrint";
            this.cmdQuickPrint.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdQuickPrint.Size = new System.Drawing.Size(33, 33);
            this.cmdQuickPrint.TabIndex = 6;
            this.cmdQuickPrint.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdQuickPrint, "Print Quotas to File");
            this.cmdQuickPrint.UseVisualStyleBackColor = true;
            this.cmdQuickPrint.Click += new System.EventHandler(this.cmdQuickPrint_Click);
            // 
            // cmdCut
            // 
            this.cmdCut.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCut.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCut.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCut.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCut.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_24;
            this.cmdCut.Location = new System.Drawing.Point(720, 16);
            this.cmdCut.Name = "cmdCut";
            this.cmdCut.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCut.Size = new System.Drawing.Size(33, 33);
            this.cmdCut.TabIndex = 3;
            this.cmdCut.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdCut, "Cut the selected quota cell(s)");
            this.cmdCut.UseVisualStyleBackColor = true;
            this.cmdCut.Click += new System.EventHandler(this.cmdCut_Click);
            // 
            // cmdCopy
            // 
            this.cmdCopy.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCopy.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCopy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCopy.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCopy.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_24;
            this.cmdCopy.Location = new System.Drawing.Point(720, 56);
            this.cmdCopy.Name = "cmdCopy";
            this.cmdCopy.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCopy.Size = new System.Drawing.Size(33, 33);
            this.cmdCopy.TabIndex = 4;
            this.cmdCopy.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdCopy, "Copy the selected quota cell(s)");
            this.cmdCopy.UseVisualStyleBackColor = true;
            this.cmdCopy.Click += new System.EventHandler(this.cmdCopy_Click);
            // 
            // cmdPaste
            // 
            this.cmdPaste.BackColor = System.Drawing.SystemColors.Control;
            this.cmdPaste.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdPaste.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdPaste.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdPaste.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_24;
            this.cmdPaste.Location = new System.Drawing.Point(720, 96);
            this.cmdPaste.Name = "cmdPaste";
            this.cmdPaste.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdPaste.Size = new System.Drawing.Size(33, 33);
            this.cmdPaste.TabIndex = 5;
            this.cmdPaste.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdPaste, "Paste quota cell(s) from the clipboard");
            this.cmdPaste.UseVisualStyleBackColor = true;
            this.cmdPaste.Click += new System.EventHandler(this.cmdPaste_Click);
            // 
            // cmdMoveDown
            // 
            this.cmdMoveDown.BackColor = System.Drawing.SystemColors.Control;
            this.cmdMoveDown.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdMoveDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdMoveDown.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdMoveDown.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_down_24;
            this.cmdMoveDown.Location = new System.Drawing.Point(720, 216);
            this.cmdMoveDown.Name = "cmdMoveDown";
            this.cmdMoveDown.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdMoveDown.Size = new System.Drawing.Size(33, 33);
            this.cmdMoveDown.TabIndex = 8;
            this.cmdMoveDown.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdMoveDown, "Move the selected quota cell(s) down");
            this.cmdMoveDown.UseVisualStyleBackColor = true;
            this.cmdMoveDown.Click += new System.EventHandler(this.cmdMoveDown_Click);
            // 
            // cmdMoveUp
            // 
            this.cmdMoveUp.BackColor = System.Drawing.SystemColors.Control;
            this.cmdMoveUp.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdMoveUp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdMoveUp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdMoveUp.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_up_24;
            this.cmdMoveUp.Location = new System.Drawing.Point(720, 176);
            this.cmdMoveUp.Name = "cmdMoveUp";
            this.cmdMoveUp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdMoveUp.Size = new System.Drawing.Size(33, 33);
            this.cmdMoveUp.TabIndex = 7;
            this.cmdMoveUp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdMoveUp, "Move the selected quota cell(s) up");
            this.cmdMoveUp.UseVisualStyleBackColor = true;
            this.cmdMoveUp.Click += new System.EventHandler(this.cmdMoveUp_Click);
            // 
            // cmdDelete
            // 
            this.cmdDelete.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDelete.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdDelete.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdDelete.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdDelete.Location = new System.Drawing.Point(104, 256);
            this.cmdDelete.Name = "cmdDelete";
            this.cmdDelete.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdDelete.Size = new System.Drawing.Size(81, 25);
            this.cmdDelete.TabIndex = 2;
            this.cmdDelete.Text = "Delete";
            this.ToolTipMain.SetToolTip(this.cmdDelete, "Delete the selected quota cell(s)");
            this.cmdDelete.UseVisualStyleBackColor = true;
            this.cmdDelete.Click += new System.EventHandler(this.cmdDelete_Click);
            // 
            // cmdAdd
            // 
            this.cmdAdd.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAdd.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdAdd.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAdd.Location = new System.Drawing.Point(8, 256);
            this.cmdAdd.Name = "cmdAdd";
            this.cmdAdd.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdAdd.Size = new System.Drawing.Size(81, 25);
            this.cmdAdd.TabIndex = 1;
            this.cmdAdd.Text = "Add";
            this.ToolTipMain.SetToolTip(this.cmdAdd, "Add a new quota cell");
            this.cmdAdd.UseVisualStyleBackColor = true;
            this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
            // 
            // cmdRename
            // 
            this.cmdRename.BackColor = System.Drawing.SystemColors.Control;
            this.cmdRename.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdRename.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdRename.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdRename.Location = new System.Drawing.Point(8, 603);
            this.cmdRename.Name = "cmdRename";
            this.cmdRename.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdRename.Size = new System.Drawing.Size(89, 25);
            this.cmdRename.TabIndex = 1;
            this.cmdRename.Text = "&Rename";
            this.cmdRename.UseVisualStyleBackColor = true;
            this.cmdRename.Click += new System.EventHandler(this.cmdRename_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCancel.Location = new System.Drawing.Point(696, 603);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 3;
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
            this.cmdOK.Location = new System.Drawing.Point(595, 603);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOK.Size = new System.Drawing.Size(89, 25);
            this.cmdOK.TabIndex = 2;
            this.cmdOK.Text = "&OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // tabQuotaControl
            // 
            this.tabQuotaControl.Controls.Add(this._tabQuotaControl_Tab1);
            this.tabQuotaControl.Controls.Add(this._tabQuotaControl_Tab3);
            this.tabQuotaControl.Controls.Add(this._tabQuotaControl_Tab4);
            this.tabQuotaControl.Location = new System.Drawing.Point(8, 8);
            this.tabQuotaControl.Name = "tabQuotaControl";
            this.tabQuotaControl.SelectedIndex = 0;
            this.tabQuotaControl.Size = new System.Drawing.Size(777, 587);
            this.tabQuotaControl.TabIndex = 0;
            this.tabQuotaControl.Click += new System.EventHandler(this.tabQuotaControl_Click);
            // 
            // _tabQuotaControl_Tab1
            // 
            this._tabQuotaControl_Tab1.Controls.Add(this.fraCellSettings);
            this._tabQuotaControl_Tab1.Controls.Add(this.fraQuotaCells);
            this._tabQuotaControl_Tab1.Controls.Add(this.quotaSettingsGroupBox);
            this._tabQuotaControl_Tab1.Location = new System.Drawing.Point(4, 22);
            this._tabQuotaControl_Tab1.Name = "_tabQuotaControl_Tab1";
            this._tabQuotaControl_Tab1.Size = new System.Drawing.Size(769, 561);
            this._tabQuotaControl_Tab1.TabIndex = 0;
            this._tabQuotaControl_Tab1.Text = "Cells";
            // 
            // fraCellSettings
            // 
            this.fraCellSettings.Controls.Add(this.cmdEditText);
            this.fraCellSettings.Controls.Add(this.txtComment);
            this.fraCellSettings.Controls.Add(this.txtLogic);
            this.fraCellSettings.Controls.Add(this.optAlwaysQualify);
            this.fraCellSettings.Controls.Add(this.optQualifyIfTrue);
            this.fraCellSettings.Controls.Add(this.cmdVerify);
            this.fraCellSettings.Controls.Add(this.ctrlNameMaskEdit);
            this.fraCellSettings.Controls.Add(this.ctrlValueNumTextBox);
            this.fraCellSettings.Controls.Add(this.ctrlLimitNumTextBox);
            this.fraCellSettings.Controls.Add(this.lblCellLimitExceed);
            this.fraCellSettings.Controls.Add(this.lblComment);
            this.fraCellSettings.Controls.Add(this.lblCellLimit);
            this.fraCellSettings.Controls.Add(this.lblCellName);
            this.fraCellSettings.Controls.Add(this.lblCellValue);
            this.fraCellSettings.Location = new System.Drawing.Point(4, 299);
            this.fraCellSettings.Name = "fraCellSettings";
            this.fraCellSettings.Size = new System.Drawing.Size(761, 161);
            this.fraCellSettings.TabIndex = 1;
            this.fraCellSettings.TabStop = false;
            this.fraCellSettings.Text = "Cell Settings";
            // 
            // txtComment
            // 
            this.txtComment.Location = new System.Drawing.Point(80, 128);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(673, 20);
            this.txtComment.TabIndex = 13;
            this.txtComment.TextChanged += new System.EventHandler(this.txtComment_Change);
            // 
            // txtLogic
            // 
            this.txtLogic.AcceptsTab = false;
            this.txtLogic.BracketHighlightingInclusive = true;
            this.txtLogic.BracketHighlightingVisible = true;
            document1.Multiline = false;
            this.txtLogic.Document = document1;
            this.txtLogic.HideSelection = true;
            this.txtLogic.IndentationGuidesVisible = false;
            this.txtLogic.IndicatorMarginVisible = false;
            this.txtLogic.Location = new System.Drawing.Point(80, 96);
            this.txtLogic.Name = "txtLogic";
            this.txtLogic.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.Both;
            this.txtLogic.SelectionMarginWidth = 5;
            this.txtLogic.Size = new System.Drawing.Size(673, 22);
            this.txtLogic.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this.txtLogic.TabIndex = 9;
            this.txtLogic.TextChanged += new System.EventHandler(this.txtLogic_Change);
            // 
            // optAlwaysQualify
            // 
            this.optAlwaysQualify.BackColor = System.Drawing.SystemColors.Control;
            this.optAlwaysQualify.Cursor = System.Windows.Forms.Cursors.Default;
            this.optAlwaysQualify.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optAlwaysQualify.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optAlwaysQualify.Location = new System.Drawing.Point(64, 54);
            this.optAlwaysQualify.Name = "optAlwaysQualify";
            this.optAlwaysQualify.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optAlwaysQualify.Size = new System.Drawing.Size(121, 17);
            this.optAlwaysQualify.TabIndex = 7;
            this.optAlwaysQualify.TabStop = true;
            this.optAlwaysQualify.Text = "Always qualify";
            this.optAlwaysQualify.UseVisualStyleBackColor = true;
            this.optAlwaysQualify.CheckedChanged += new System.EventHandler(this.optAlwaysQualify_CheckedChanged);
            // 
            // optQualifyIfTrue
            // 
            this.optQualifyIfTrue.BackColor = System.Drawing.SystemColors.Control;
            this.optQualifyIfTrue.Cursor = System.Windows.Forms.Cursors.Default;
            this.optQualifyIfTrue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optQualifyIfTrue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optQualifyIfTrue.Location = new System.Drawing.Point(64, 72);
            this.optQualifyIfTrue.Name = "optQualifyIfTrue";
            this.optQualifyIfTrue.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optQualifyIfTrue.Size = new System.Drawing.Size(257, 17);
            this.optQualifyIfTrue.TabIndex = 8;
            this.optQualifyIfTrue.TabStop = true;
            this.optQualifyIfTrue.Text = "Qualify if the following logic evaluates to true:";
            this.optQualifyIfTrue.UseVisualStyleBackColor = true;
            this.optQualifyIfTrue.CheckedChanged += new System.EventHandler(this.optQualifyIfTrue_CheckedChanged);
            // 
            // ctrlNameMaskEdit
            // 
            this.ctrlNameMaskEdit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlNameMaskEdit.Location = new System.Drawing.Point(240, 24);
            this.ctrlNameMaskEdit.Name = "ctrlNameMaskEdit";
            this.ctrlNameMaskEdit.Size = new System.Drawing.Size(177, 20);
            this.ctrlNameMaskEdit.TabIndex = 3;
            this.ctrlNameMaskEdit.Change += new BRASATEC.ZaldeVia.Controls.NameMaskEdit.ChangeHandler(this.ctrlNameMaskEdit_Change);
            // 
            // ctrlValueNumTextBox
            // 
            this.ctrlValueNumTextBox.Location = new System.Drawing.Point(80, 24);
            this.ctrlValueNumTextBox.MaxLength = 9;
            this.ctrlValueNumTextBox.Name = "ctrlValueNumTextBox";
            this.ctrlValueNumTextBox.Size = new System.Drawing.Size(73, 20);
            this.ctrlValueNumTextBox.TabIndex = 1;
            this.ctrlValueNumTextBox.Text = "0";
            this.ctrlValueNumTextBox.Change += new BRASATEC.ZaldeVia.Components.NumericTextBox.ChangeHandler(this.ctrlValueNumTextBox_Change);
            // 
            // ctrlLimitNumTextBox
            // 
            this.ctrlLimitNumTextBox.Location = new System.Drawing.Point(496, 24);
            this.ctrlLimitNumTextBox.MaxLength = 9;
            this.ctrlLimitNumTextBox.Name = "ctrlLimitNumTextBox";
            this.ctrlLimitNumTextBox.Size = new System.Drawing.Size(73, 20);
            this.ctrlLimitNumTextBox.TabIndex = 5;
            this.ctrlLimitNumTextBox.Text = "0";
            this.ctrlLimitNumTextBox.Change += new BRASATEC.ZaldeVia.Components.NumericTextBox.ChangeHandler(this.ctrlLimitNumTextBox_Change);
            // 
            // lblCellLimitExceed
            // 
            this.lblCellLimitExceed.BackColor = System.Drawing.SystemColors.Control;
            this.lblCellLimitExceed.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCellLimitExceed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCellLimitExceed.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCellLimitExceed.Location = new System.Drawing.Point(576, 25);
            this.lblCellLimitExceed.Name = "lblCellLimitExceed";
            this.lblCellLimitExceed.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCellLimitExceed.Size = new System.Drawing.Size(125, 17);
            this.lblCellLimitExceed.TabIndex = 6;
            this.lblCellLimitExceed.Text = "(may be exceeded)";
            // 
            // lblComment
            // 
            this.lblComment.BackColor = System.Drawing.SystemColors.Control;
            this.lblComment.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblComment.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(8, 131);
            this.lblComment.Name = "lblComment";
            this.lblComment.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblComment.Size = new System.Drawing.Size(72, 17);
            this.lblComment.TabIndex = 12;
            this.lblComment.Text = "Comment";
            this.lblComment.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblCellLimit
            // 
            this.lblCellLimit.BackColor = System.Drawing.SystemColors.Control;
            this.lblCellLimit.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCellLimit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCellLimit.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCellLimit.Location = new System.Drawing.Point(423, 25);
            this.lblCellLimit.Name = "lblCellLimit";
            this.lblCellLimit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCellLimit.Size = new System.Drawing.Size(66, 17);
            this.lblCellLimit.TabIndex = 4;
            this.lblCellLimit.Text = "Cell Limit";
            this.lblCellLimit.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblCellName
            // 
            this.lblCellName.BackColor = System.Drawing.SystemColors.Control;
            this.lblCellName.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCellName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCellName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCellName.Location = new System.Drawing.Point(172, 25);
            this.lblCellName.Name = "lblCellName";
            this.lblCellName.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCellName.Size = new System.Drawing.Size(61, 17);
            this.lblCellName.TabIndex = 2;
            this.lblCellName.Text = "Cell Name";
            this.lblCellName.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblCellValue
            // 
            this.lblCellValue.BackColor = System.Drawing.SystemColors.Control;
            this.lblCellValue.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCellValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCellValue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCellValue.Location = new System.Drawing.Point(4, 25);
            this.lblCellValue.Name = "lblCellValue";
            this.lblCellValue.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCellValue.Size = new System.Drawing.Size(76, 17);
            this.lblCellValue.TabIndex = 0;
            this.lblCellValue.Text = "Value (Code)";
            this.lblCellValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // fraQuotaCells
            // 
            this.fraQuotaCells.Controls.Add(this.cmdImport);
            this.fraQuotaCells.Controls.Add(this.cmdExport);
            this.fraQuotaCells.Controls.Add(this.lvQuotaCells);
            this.fraQuotaCells.Controls.Add(this.cmdQuickPrint);
            this.fraQuotaCells.Controls.Add(this.cmdCut);
            this.fraQuotaCells.Controls.Add(this.cmdCopy);
            this.fraQuotaCells.Controls.Add(this.cmdPaste);
            this.fraQuotaCells.Controls.Add(this.cmdMoveDown);
            this.fraQuotaCells.Controls.Add(this.cmdMoveUp);
            this.fraQuotaCells.Controls.Add(this.cmdDelete);
            this.fraQuotaCells.Controls.Add(this.cmdAdd);
            this.fraQuotaCells.Location = new System.Drawing.Point(4, 3);
            this.fraQuotaCells.Name = "fraQuotaCells";
            this.fraQuotaCells.Size = new System.Drawing.Size(761, 289);
            this.fraQuotaCells.TabIndex = 0;
            this.fraQuotaCells.TabStop = false;
            this.fraQuotaCells.Text = "Quota Cells";
            // 
            // cmdImport
            // 
            this.cmdImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdImport.BackColor = System.Drawing.SystemColors.Control;
            this.cmdImport.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdImport.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdImport.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdImport.Location = new System.Drawing.Point(536, 256);
            this.cmdImport.Name = "cmdImport";
            this.cmdImport.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdImport.Size = new System.Drawing.Size(81, 25);
            this.cmdImport.TabIndex = 11;
            this.cmdImport.Text = "Import...";
            this.cmdImport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdImport.UseVisualStyleBackColor = true;
            this.cmdImport.Click += new System.EventHandler(this.cmdImport_Click);
            // 
            // cmdExport
            // 
            this.cmdExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdExport.BackColor = System.Drawing.SystemColors.Control;
            this.cmdExport.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdExport.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdExport.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdExport.Location = new System.Drawing.Point(632, 256);
            this.cmdExport.Name = "cmdExport";
            this.cmdExport.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdExport.Size = new System.Drawing.Size(81, 25);
            this.cmdExport.TabIndex = 12;
            this.cmdExport.Text = "Export...";
            this.cmdExport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdExport.UseVisualStyleBackColor = true;
            this.cmdExport.Click += new System.EventHandler(this.cmdExport_Click);
            // 
            // lvQuotaCells
            // 
            this.lvQuotaCells.HideSelection = false;
            this.lvQuotaCells.Location = new System.Drawing.Point(8, 16);
            this.lvQuotaCells.Name = "lvQuotaCells";
            this.lvQuotaCells.Size = new System.Drawing.Size(705, 233);
            this.lvQuotaCells.TabIndex = 0;
            this.lvQuotaCells.UseCompatibleStateImageBehavior = false;
            this.lvQuotaCells.Click += new System.EventHandler(this.lvQuotaCells_Click);
            this.lvQuotaCells.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvQuotaCells_KeyDown);
            this.lvQuotaCells.Leave += new System.EventHandler(this.lvQuotaCells_LostFocus);
            this.lvQuotaCells.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lvQuotaCells_MouseUp);
            // 
            // quotaSettingsGroupBox
            // 
            this.quotaSettingsGroupBox.Controls.Add(this.cellOrderMethodLabel);
            this.quotaSettingsGroupBox.Controls.Add(this.cellOrderMethodCombobox);
            this.quotaSettingsGroupBox.Controls.Add(this.randomizeSubsetPanel);
            this.quotaSettingsGroupBox.Controls.Add(this.lblDisqualifiedQuestion);
            this.quotaSettingsGroupBox.Controls.Add(this.cboDisqualifiedQuestion);
            this.quotaSettingsGroupBox.Location = new System.Drawing.Point(4, 470);
            this.quotaSettingsGroupBox.Name = "quotaSettingsGroupBox";
            this.quotaSettingsGroupBox.Size = new System.Drawing.Size(761, 91);
            this.quotaSettingsGroupBox.TabIndex = 2;
            this.quotaSettingsGroupBox.TabStop = false;
            this.quotaSettingsGroupBox.Text = "Quota Settings";
            // 
            // cellOrderMethodLabel
            // 
            this.cellOrderMethodLabel.AutoSize = true;
            this.cellOrderMethodLabel.Location = new System.Drawing.Point(77, 23);
            this.cellOrderMethodLabel.Name = "cellOrderMethodLabel";
            this.cellOrderMethodLabel.Size = new System.Drawing.Size(169, 13);
            this.cellOrderMethodLabel.TabIndex = 5;
            this.cellOrderMethodLabel.Text = "Check for cell membership method";
            // 
            // cellOrderMethodCombobox
            // 
            this.cellOrderMethodCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cellOrderMethodCombobox.FormattingEnabled = true;
            this.cellOrderMethodCombobox.Items.AddRange(new object[] {
            "Sequentially",
            "Least Fill (Percentage)",
            "Least Fill (Counts)",
            "Randomize All",
            "Randomize Subset"});
            this.cellOrderMethodCombobox.Location = new System.Drawing.Point(253, 19);
            this.cellOrderMethodCombobox.Name = "cellOrderMethodCombobox";
            this.cellOrderMethodCombobox.Size = new System.Drawing.Size(150, 21);
            this.cellOrderMethodCombobox.TabIndex = 1;
            this.cellOrderMethodCombobox.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // randomizeSubsetPanel
            // 
            this.randomizeSubsetPanel.Controls.Add(this.lblRandRangeBegin);
            this.randomizeSubsetPanel.Controls.Add(this.cboRandRangeBegin);
            this.randomizeSubsetPanel.Controls.Add(this.lblRandRangeEnd);
            this.randomizeSubsetPanel.Controls.Add(this.cboRandRangeEnd);
            this.randomizeSubsetPanel.Location = new System.Drawing.Point(415, 19);
            this.randomizeSubsetPanel.Name = "randomizeSubsetPanel";
            this.randomizeSubsetPanel.Size = new System.Drawing.Size(342, 34);
            this.randomizeSubsetPanel.TabIndex = 2;
            // 
            // lblRandRangeBegin
            // 
            this.lblRandRangeBegin.BackColor = System.Drawing.SystemColors.Control;
            this.lblRandRangeBegin.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblRandRangeBegin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRandRangeBegin.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRandRangeBegin.Location = new System.Drawing.Point(2, 4);
            this.lblRandRangeBegin.Name = "lblRandRangeBegin";
            this.lblRandRangeBegin.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblRandRangeBegin.Size = new System.Drawing.Size(38, 17);
            this.lblRandRangeBegin.TabIndex = 7;
            this.lblRandRangeBegin.Text = "Begin";
            this.lblRandRangeBegin.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cboRandRangeBegin
            // 
            this.cboRandRangeBegin.BackColor = System.Drawing.SystemColors.Window;
            this.cboRandRangeBegin.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboRandRangeBegin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRandRangeBegin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboRandRangeBegin.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboRandRangeBegin.Location = new System.Drawing.Point(42, 0);
            this.cboRandRangeBegin.Name = "cboRandRangeBegin";
            this.cboRandRangeBegin.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboRandRangeBegin.Size = new System.Drawing.Size(129, 21);
            this.cboRandRangeBegin.TabIndex = 8;
            this.cboRandRangeBegin.SelectedIndexChanged += new System.EventHandler(this.cboRandRangeBegin_SelectedIndexChanged);
            // 
            // lblRandRangeEnd
            // 
            this.lblRandRangeEnd.BackColor = System.Drawing.SystemColors.Control;
            this.lblRandRangeEnd.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblRandRangeEnd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRandRangeEnd.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRandRangeEnd.Location = new System.Drawing.Point(178, 4);
            this.lblRandRangeEnd.Name = "lblRandRangeEnd";
            this.lblRandRangeEnd.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblRandRangeEnd.Size = new System.Drawing.Size(30, 17);
            this.lblRandRangeEnd.TabIndex = 9;
            this.lblRandRangeEnd.Text = "End";
            this.lblRandRangeEnd.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cboRandRangeEnd
            // 
            this.cboRandRangeEnd.BackColor = System.Drawing.SystemColors.Window;
            this.cboRandRangeEnd.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboRandRangeEnd.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRandRangeEnd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboRandRangeEnd.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboRandRangeEnd.Location = new System.Drawing.Point(210, 0);
            this.cboRandRangeEnd.Name = "cboRandRangeEnd";
            this.cboRandRangeEnd.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboRandRangeEnd.Size = new System.Drawing.Size(129, 21);
            this.cboRandRangeEnd.TabIndex = 10;
            this.cboRandRangeEnd.SelectedIndexChanged += new System.EventHandler(this.cboRandRangeEnd_SelectedIndexChanged);
            // 
            // lblDisqualifiedQuestion
            // 
            this.lblDisqualifiedQuestion.BackColor = System.Drawing.SystemColors.Control;
            this.lblDisqualifiedQuestion.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblDisqualifiedQuestion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDisqualifiedQuestion.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDisqualifiedQuestion.Location = new System.Drawing.Point(9, 59);
            this.lblDisqualifiedQuestion.Name = "lblDisqualifiedQuestion";
            this.lblDisqualifiedQuestion.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblDisqualifiedQuestion.Size = new System.Drawing.Size(237, 13);
            this.lblDisqualifiedQuestion.TabIndex = 11;
            this.lblDisqualifiedQuestion.Text = "Respondents that do not qualify skip to question";
            this.lblDisqualifiedQuestion.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cboDisqualifiedQuestion
            // 
            this.cboDisqualifiedQuestion.BackColor = System.Drawing.SystemColors.Window;
            this.cboDisqualifiedQuestion.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboDisqualifiedQuestion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDisqualifiedQuestion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboDisqualifiedQuestion.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboDisqualifiedQuestion.Location = new System.Drawing.Point(253, 57);
            this.cboDisqualifiedQuestion.Name = "cboDisqualifiedQuestion";
            this.cboDisqualifiedQuestion.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboDisqualifiedQuestion.Size = new System.Drawing.Size(150, 21);
            this.cboDisqualifiedQuestion.TabIndex = 3;
            this.cboDisqualifiedQuestion.SelectedIndexChanged += new System.EventHandler(this.cboDisqualifiedQuestion_SelectedIndexChanged);
            // 
            // _tabQuotaControl_Tab3
            // 
            this._tabQuotaControl_Tab3.Controls.Add(this.fraAllowContinue);
            this._tabQuotaControl_Tab3.Location = new System.Drawing.Point(4, 22);
            this._tabQuotaControl_Tab3.Name = "_tabQuotaControl_Tab3";
            this._tabQuotaControl_Tab3.Size = new System.Drawing.Size(769, 561);
            this._tabQuotaControl_Tab3.TabIndex = 2;
            this._tabQuotaControl_Tab3.Text = "Advanced";
            // 
            // fraAllowContinue
            // 
            this.fraAllowContinue.Controls.Add(this.chkCompletionRate);
            this.fraAllowContinue.Controls.Add(this.chkTimeLimit);
            this.fraAllowContinue.Controls.Add(this.optInProcess);
            this.fraAllowContinue.Controls.Add(this.optCompletes);
            this.fraAllowContinue.Controls.Add(this.ctrlTimeLimitNumTextBox);
            this.fraAllowContinue.Controls.Add(this.ctrlCompletionRateNumTextBox);
            this.fraAllowContinue.Controls.Add(this.lblCompletionRatePost);
            this.fraAllowContinue.Controls.Add(this.lblCompletionRatePre);
            this.fraAllowContinue.Controls.Add(this.lblTimeLimitPost);
            this.fraAllowContinue.Controls.Add(this.lblTimeLimitPre);
            this.fraAllowContinue.Controls.Add(this.lblInProcess);
            this.fraAllowContinue.Controls.Add(this.lblCompletes);
            this.fraAllowContinue.Location = new System.Drawing.Point(3, 3);
            this.fraAllowContinue.Name = "fraAllowContinue";
            this.fraAllowContinue.Size = new System.Drawing.Size(761, 233);
            this.fraAllowContinue.TabIndex = 0;
            this.fraAllowContinue.TabStop = false;
            this.fraAllowContinue.Text = "Predictive Quota Control";
            // 
            // chkCompletionRate
            // 
            this.chkCompletionRate.BackColor = System.Drawing.SystemColors.Control;
            this.chkCompletionRate.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkCompletionRate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkCompletionRate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkCompletionRate.Location = new System.Drawing.Point(56, 176);
            this.chkCompletionRate.Name = "chkCompletionRate";
            this.chkCompletionRate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkCompletionRate.Size = new System.Drawing.Size(175, 17);
            this.chkCompletionRate.TabIndex = 8;
            this.chkCompletionRate.Text = "Use projected completion rate";
            this.chkCompletionRate.UseVisualStyleBackColor = true;
            this.chkCompletionRate.CheckStateChanged += new System.EventHandler(this.chkCompletionRate_CheckStateChanged);
            // 
            // chkTimeLimit
            // 
            this.chkTimeLimit.BackColor = System.Drawing.SystemColors.Control;
            this.chkTimeLimit.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkTimeLimit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkTimeLimit.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkTimeLimit.Location = new System.Drawing.Point(56, 128);
            this.chkTimeLimit.Name = "chkTimeLimit";
            this.chkTimeLimit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkTimeLimit.Size = new System.Drawing.Size(114, 17);
            this.chkTimeLimit.TabIndex = 4;
            this.chkTimeLimit.Text = "Use time limit";
            this.chkTimeLimit.UseVisualStyleBackColor = true;
            this.chkTimeLimit.CheckStateChanged += new System.EventHandler(this.chkTimeLimit_CheckStateChanged);
            // 
            // optInProcess
            // 
            this.optInProcess.BackColor = System.Drawing.SystemColors.Control;
            this.optInProcess.Cursor = System.Windows.Forms.Cursors.Default;
            this.optInProcess.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optInProcess.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optInProcess.Location = new System.Drawing.Point(16, 80);
            this.optInProcess.Name = "optInProcess";
            this.optInProcess.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optInProcess.Size = new System.Drawing.Size(180, 17);
            this.optInProcess.TabIndex = 2;
            this.optInProcess.TabStop = true;
            this.optInProcess.Text = "Use Predictive Quota Control";
            this.optInProcess.UseVisualStyleBackColor = true;
            this.optInProcess.CheckedChanged += new System.EventHandler(this.optPredictQuota_CheckedChanged);
            // 
            // optCompletes
            // 
            this.optCompletes.BackColor = System.Drawing.SystemColors.Control;
            this.optCompletes.Cursor = System.Windows.Forms.Cursors.Default;
            this.optCompletes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optCompletes.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optCompletes.Location = new System.Drawing.Point(16, 24);
            this.optCompletes.Name = "optCompletes";
            this.optCompletes.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optCompletes.Size = new System.Drawing.Size(721, 17);
            this.optCompletes.TabIndex = 0;
            this.optCompletes.TabStop = true;
            this.optCompletes.Text = "Do not use Predictive Quota Control";
            this.optCompletes.UseVisualStyleBackColor = true;
            this.optCompletes.CheckedChanged += new System.EventHandler(this.optPredictQuota_CheckedChanged);
            // 
            // ctrlTimeLimitNumTextBox
            // 
            this.ctrlTimeLimitNumTextBox.Location = new System.Drawing.Point(283, 152);
            this.ctrlTimeLimitNumTextBox.MaxLength = 6;
            this.ctrlTimeLimitNumTextBox.Name = "ctrlTimeLimitNumTextBox";
            this.ctrlTimeLimitNumTextBox.Size = new System.Drawing.Size(54, 20);
            this.ctrlTimeLimitNumTextBox.TabIndex = 6;
            this.ctrlTimeLimitNumTextBox.Text = "0";
            // 
            // ctrlCompletionRateNumTextBox
            // 
            this.ctrlCompletionRateNumTextBox.Location = new System.Drawing.Point(144, 197);
            this.ctrlCompletionRateNumTextBox.MaxLength = 3;
            this.ctrlCompletionRateNumTextBox.Name = "ctrlCompletionRateNumTextBox";
            this.ctrlCompletionRateNumTextBox.Size = new System.Drawing.Size(41, 20);
            this.ctrlCompletionRateNumTextBox.TabIndex = 10;
            this.ctrlCompletionRateNumTextBox.Text = "0";
            // 
            // lblCompletionRatePost
            // 
            this.lblCompletionRatePost.BackColor = System.Drawing.SystemColors.Control;
            this.lblCompletionRatePost.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCompletionRatePost.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCompletionRatePost.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCompletionRatePost.Location = new System.Drawing.Point(188, 200);
            this.lblCompletionRatePost.Name = "lblCompletionRatePost";
            this.lblCompletionRatePost.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCompletionRatePost.Size = new System.Drawing.Size(384, 17);
            this.lblCompletionRatePost.TabIndex = 11;
            this.lblCompletionRatePost.Text = "percent of \"in progress\" respondents will complete the survey";
            // 
            // lblCompletionRatePre
            // 
            this.lblCompletionRatePre.BackColor = System.Drawing.SystemColors.Control;
            this.lblCompletionRatePre.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCompletionRatePre.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCompletionRatePre.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCompletionRatePre.Location = new System.Drawing.Point(56, 200);
            this.lblCompletionRatePre.Name = "lblCompletionRatePre";
            this.lblCompletionRatePre.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCompletionRatePre.Size = new System.Drawing.Size(88, 17);
            this.lblCompletionRatePre.TabIndex = 9;
            this.lblCompletionRatePre.Text = "Assume that";
            this.lblCompletionRatePre.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblTimeLimitPost
            // 
            this.lblTimeLimitPost.BackColor = System.Drawing.SystemColors.Control;
            this.lblTimeLimitPost.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTimeLimitPost.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTimeLimitPost.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTimeLimitPost.Location = new System.Drawing.Point(339, 154);
            this.lblTimeLimitPost.Name = "lblTimeLimitPost";
            this.lblTimeLimitPost.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTimeLimitPost.Size = new System.Drawing.Size(311, 17);
            this.lblTimeLimitPost.TabIndex = 7;
            this.lblTimeLimitPost.Text = "minutes have transpired since entering the quota cell";
            // 
            // lblTimeLimitPre
            // 
            this.lblTimeLimitPre.BackColor = System.Drawing.SystemColors.Control;
            this.lblTimeLimitPre.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTimeLimitPre.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTimeLimitPre.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTimeLimitPre.Location = new System.Drawing.Point(39, 154);
            this.lblTimeLimitPre.Name = "lblTimeLimitPre";
            this.lblTimeLimitPre.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTimeLimitPre.Size = new System.Drawing.Size(242, 17);
            this.lblTimeLimitPre.TabIndex = 5;
            this.lblTimeLimitPre.Text = "Count a respondent as \"in progress\" until";
            this.lblTimeLimitPre.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblInProcess
            // 
            this.lblInProcess.BackColor = System.Drawing.SystemColors.Control;
            this.lblInProcess.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblInProcess.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInProcess.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblInProcess.Location = new System.Drawing.Point(32, 96);
            this.lblInProcess.Name = "lblInProcess";
            this.lblInProcess.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblInProcess.Size = new System.Drawing.Size(721, 33);
            this.lblInProcess.TabIndex = 3;
            this.lblInProcess.Text = resources.GetString("lblInProcess.Text");
            // 
            // lblCompletes
            // 
            this.lblCompletes.BackColor = System.Drawing.SystemColors.Control;
            this.lblCompletes.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCompletes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCompletes.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCompletes.Location = new System.Drawing.Point(32, 40);
            this.lblCompletes.Name = "lblCompletes";
            this.lblCompletes.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCompletes.Size = new System.Drawing.Size(721, 33);
            this.lblCompletes.TabIndex = 1;
            this.lblCompletes.Text = resources.GetString("lblCompletes.Text");
            // 
            // _tabQuotaControl_Tab4
            // 
            this._tabQuotaControl_Tab4.Controls.Add(this.ctrlSkipLogic);
            this._tabQuotaControl_Tab4.Location = new System.Drawing.Point(4, 22);
            this._tabQuotaControl_Tab4.Name = "_tabQuotaControl_Tab4";
            this._tabQuotaControl_Tab4.Size = new System.Drawing.Size(769, 561);
            this._tabQuotaControl_Tab4.TabIndex = 3;
            this._tabQuotaControl_Tab4.Text = "Skip Logic";
            // 
            // ctrlSkipLogic
            // 
            this.ctrlSkipLogic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlSkipLogic.HelpContextId = null;
            this.ctrlSkipLogic.Location = new System.Drawing.Point(3, 3);
            this.ctrlSkipLogic.Name = "ctrlSkipLogic";
            this.ctrlSkipLogic.Size = new System.Drawing.Size(761, 489);
            this.ctrlSkipLogic.TabIndex = 0;
            this.ctrlSkipLogic.QueryVerify += new BRASATEC.ZaldeVia.Controls.SkipEditor.QueryVerifyHandler(this.ctrlSkipLogic_QueryVerify);
            // 
            // QuotaControlForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(792, 640);
            this.ControlBox = false;
            this.Controls.Add(this.cmdRename);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.tabQuotaControl);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "QuotaControlForm";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Quota Control";
            this.Load += new System.EventHandler(this.dlgQuotaControl_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.QuotaControlForm_HelpRequested);
            this.tabQuotaControl.ResumeLayout(false);
            this._tabQuotaControl_Tab1.ResumeLayout(false);
            this.fraCellSettings.ResumeLayout(false);
            this.fraCellSettings.PerformLayout();
            this.fraQuotaCells.ResumeLayout(false);
            this.quotaSettingsGroupBox.ResumeLayout(false);
            this.quotaSettingsGroupBox.PerformLayout();
            this.randomizeSubsetPanel.ResumeLayout(false);
            this._tabQuotaControl_Tab3.ResumeLayout(false);
            this.fraAllowContinue.ResumeLayout(false);
            this.fraAllowContinue.PerformLayout();
            this._tabQuotaControl_Tab4.ResumeLayout(false);
            this.ResumeLayout(false);
        }


        #region IJintControlProviderForm Members

        /// <summary>
        /// Explicit interface members forward to the form's own ShowDialog and Name.
        /// </summary>
        DialogResult IJintControlProviderForm.ShowDialog()
        {
            return ShowDialog();
        }

        /// <summary>
        /// Shows the dialog owned by the given window.
        /// </summary>
        DialogResult IJintControlProviderForm.ShowDialog(IWin32Window parent)
        {
            return ShowDialog(parent);
        }

        /// <summary>
        /// Returns the form's Name property, which InitializeComponent sets to QuotaControlForm.
        /// </summary>
        string IJintControlProvider.Name
        {
            get { return Name; }
        }

        #endregion
    }
}
