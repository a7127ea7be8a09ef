/*
 * Lets the user edit the members of one predefined list in a numbered list box: add, edit, delete,
 * move, cut, copy and paste them, and set the respondent-specify and exclusive options of
 * whichever rows are selected. lstCurrentListItems caches the selected row indices, and each
 * selection change first saves the option controls into the previously selected members, then
 * reads the new selection and loads its shared values, with a status per field marking where the
 * selected members disagree. Structural changes go through the global event manager in two steps:
 * a query message that can veto the change and give a reason, then an action message once the
 * list, the list box and any extender have been updated together. An optional extender can replace
 * the edit dialogs, restrict editing and keep a parallel list of per-member entries that is
 * inserted, moved, deleted and carried on the clipboard alongside the members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using LighthouseStudio.Core.Properties;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.Forms;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;


namespace BRASATEC.ZaldeVia.Controls
{
    public partial class PredefinedListControl : UserControl
    {
        #region Public Events

        /// <summary>
        /// Raised from the selection handler, after the old selection's options are saved and the
        /// new one's are loaded, with a separate copy of the selected indices. Cut, delete, edit
        /// and paste call that handler at their end, so they raise it too.
        /// </summary>
        public event ListItemClickHandler ListItemClick;

        #endregion

        #region Public Properties

        /// <summary>
        /// Passed to the simple text editor dialog that Add and Edit open when no extender is set.
        /// </summary>
        [Browsable(false)]
        public bool AllowHtml { get; set; } = true;

        /// <summary>
        /// Returns the internal selection cache itself rather than a copy, so a caller that keeps
        /// it sees the indices change at the next selection change, move, delete or list refresh.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<int> SelectedIndices => lstCurrentListItems;

        /// <summary>
        /// The caption of the outer group box that frames the list box and its buttons.
        /// </summary>
        [Browsable(false)]
        public string ListItemFrameText
        {
            get { return groupListItems.Text; }
            set { groupListItems.Text = value; }
        }

        [Browsable(false)]
        public PredefinedList PredefinedList
        {
            get
            {
                // Pending checkbox and dialog values are written into the selected members first,
                // so the caller gets a list that matches what the screen shows.
                SaveListItemSettings();
                return m_oPredefinedList;
            }
            set
            {
                m_oPredefinedList = value;
                // Rebuilds the list box and selects the first row; that selection runs the
                // selection handler, which loads the first member's options.
                RefreshList(true);
            }
        }

        /// <summary>
        /// Write-only. Every command checks this field for null at the moment it runs to decide
        /// whether extender dialogs, clipboard blocks and parallel entries are used.
        /// </summary>
        [Browsable(false)]
        public IPredefinedListCtrlExtender PredefinedListCtrlExtender
        {
            set
            {
                m_oPredefinedListCtrlExtender = value;
                if (m_oPredefinedListCtrlExtender != null)
                {
                    // The extender decides whether editing is allowed, whatever the current enabled
                    // state.
                    btEditItem.Enabled = m_oPredefinedListCtrlExtender.AllowEdit;
                }
                else
                {
                    // Without an extender, Edit follows the read-only state like the other
                    // buttons.
                    btEditItem.Enabled = bEnabled;
                }
            }
        }

        [Browsable(false)]
        public string QuestionName
        {
            // Sent as the first element of the add, move and delete message payloads; the
            // Exclusive change message carries only the list name.
            set { m_strQuestionName = value; }
        }

        [Browsable(false)]
        public bool ReadOnly
        {
            set
            {
                // bEnabled keeps this state so that RefreshListItemSettings and the
                // respondent-specify handler never turn controls back on while the control is
                // read-only.
                bEnabled = !value;
                btCopy.Enabled = bEnabled;
                btCut.Enabled = bEnabled;
                btPaste.Enabled = bEnabled;
                btMoveItemUp.Enabled = bEnabled;
                btMoveItemDown.Enabled = bEnabled;
                btAddItem.Enabled = bEnabled;
                // Edit follows the extender's AllowEdit whenever one is set, even when the control
                // is read-only.
                btEditItem.Enabled = m_oPredefinedListCtrlExtender != null ? m_oPredefinedListCtrlExtender.AllowEdit : bEnabled;
                btDeleteItem.Enabled = bEnabled;
                ckRespondentSpecify.Enabled = bEnabled;
                btRespondentSpecifySettings.Enabled = bEnabled;
                ckExclusive.Enabled = bEnabled;
            }
        }

        [Browsable(false)]
        public string HelpContextId { get; set; }

        #endregion

        #region Class Attributes

        #region Private

        #region Arrays

        /// <summary>
        /// Indices of the selected rows, filled from the list box by RefreshCurrentListItems and
        /// taken to be in ascending order. During a selection change it still holds the previous
        /// selection, which is what lets SaveListItemSettings write the old options into the right
        /// members before the new ones are read.
        /// </summary>
        private readonly List<int> lstCurrentListItems = new List<int>();

        #endregion

        /// <summary>
        /// False while read-only; checked before any option control is enabled.
        /// </summary>
        private bool bEnabled;
        /// <summary>
        /// Set while code changes the Exclusive checkbox, so its handler does not treat the change
        /// as a user edit and send query and action messages.
        /// </summary>
        private bool m_bProgrammaticExclusive;
        /// <summary>
        /// Set while the list box is changed in code, so the selection handler returns at once
        /// instead of saving and reloading options midway.
        /// </summary>
        private bool m_bRefreshingListItems;
        private bool m_bRespondentSpecifyMultiLine;
        private bool m_bRespondentSpecifyRequired;
        /// <summary>
        /// Each status tells whether the selected members share a field's value (NORMAL), differ
        /// (UNDEFINED) or, as returned by the settings dialog, CHANGED; SaveListItemSettings writes
        /// a field only when its status is CHANGED.
        /// </summary>
        private EMultiEditValueStatus.Enum m_enumErrorStringMEVStatus;
        private EMultiEditValueStatus.Enum m_enumRespondentSpecifyHeightMEVStatus;
        private EMultiEditValueStatus.Enum m_enumRespondentSpecifyMaxCharsMEVStatus;
        private EMultiEditValueStatus.Enum m_enumRespondentSpecifyMinCharsMEVStatus;
        private EMultiEditValueStatus.Enum m_enumRespondentSpecifyMultiLineMEVStatus;
        private EMultiEditValueStatus.Enum m_enumRespondentSpecifyRequiredMEVStatus;
        private EMultiEditValueStatus.Enum m_enumRespondentSpecifyWidthMEVStatus;
        /// <summary>
        /// Scroll position that ReloadList restores, clamped to the last row of the reloaded list.
        /// </summary>
        private int m_lTopIndex;
        /// <summary>
        /// Last accepted Exclusive check state; when a change is vetoed the checkbox is put back to
        /// this value.
        /// </summary>
        private CheckState m_lCurExclusiveValue;
        private int m_lRespondentSpecifyMaxChars;
        private int m_lRespondentSpecifyMinChars;
        private PredefinedList m_oPredefinedList;
        private IPredefinedListCtrlExtender m_oPredefinedListCtrlExtender;
        /// <summary>
        /// Unlike the other settings fields, this is cleared to empty when the selected members
        /// disagree, instead of keeping the first member's value.
        /// </summary>
        private string m_strErrorString = "";
        private string m_strRespondentSpecifyHeight = "";
        private string m_strRespondentSpecifyWidth = "";
        private string m_strQuestionName = "";

        /// <summary>
        /// Zero means no limit; see AtMaximumItems.
        /// </summary>
        private int _maximumItems;

        /// <summary>
        /// Format string for the limit warning, with {0} for the current count and {1} for the
        /// limit.
        /// </summary>
        private string _maximumItemsError;

        private IContainer components;
        private ToolTip tipMain;
        private Button btRespondentSpecifySettings;
        private CheckBox ckRespondentSpecify;
        private CheckBox ckExclusive;
        private GroupBox groupListItemSettings;
        private Button btPaste;
        private Button btCut;
        private Button btCopy;
        private Button btMoveItemUp;
        private Button btMoveItemDown;
        private Button btDeleteItem;
        private Button btEditItem;
        private Button btAddItem;
        private GroupBox groupListItems;
        private CSSIListBox lbItems;

        #endregion

        #endregion

        #region Class Constructors

        public PredefinedListControl()
        {
            InitializeComponent();
            // bEnabled starts true, so the control is editable until ReadOnly is set; no list is
            // shown until PredefinedList is assigned.
            bEnabled = true;
            m_bProgrammaticExclusive = false;
            m_bRefreshingListItems = false;
            m_enumErrorStringMEVStatus = EMultiEditValueStatus.Enum.NORMAL;
            m_lTopIndex = 0;
            m_oPredefinedList = null;
            m_oPredefinedListCtrlExtender = null;
            m_strErrorString = "";
            m_strQuestionName = "";
        }

        #endregion

        #region Class Methods

        #region Public

        /// <summary>
        /// Sets the member limit that Add and Paste check; passing 0 turns the limit off.
        /// </summary>
        public void UserControl_Initialize(int maximumItems, string maximumItemsError = "")
        {
            _maximumItems = maximumItems;
            _maximumItemsError = maximumItemsError;
        }

        /// <summary>
        /// Replaces the held list with the list manager's current list of the same name and redraws
        /// it without selecting a row, keeping the scroll position.
        /// </summary>
        public void ReloadList()
        {
            if (m_oPredefinedList == null)
            {
                return;
            }

            var reloadedList = ((ListManager) GlobalVariablesSingleton.EventManager.GetListener("ListManager")).GetListByName(m_oPredefinedList.Name);
            // When no list of that name is found, the current list and the list box stay as they
            // are.
            if (reloadedList == null)
            {
                return;
            }

            m_oPredefinedList = (PredefinedList)reloadedList;
            RefreshList(false);
            // Clamps the stored scroll position, e.g. a top index of 10 on a reloaded list of 4
            // rows becomes 3.
            if (lbItems.Items.Count > 0)
            {
                if (m_lTopIndex < lbItems.Items.Count)
                {
                    lbItems.TopIndex = m_lTopIndex;
                }
                else
                {
                    lbItems.TopIndex = lbItems.Items.Count - 1;
                }
            }
        }

        public void Save()
        {
            SaveListItemSettings();
        }

        public bool Verify()
        {
            return VerifyListItemSettings();
        }

        /// <summary>
        /// The members whose text holds script ("[% ... %]") naming this list, which the server
        /// would expand inside the list's own members without end. Names are matched without
        /// regard to case, like script names; each member is given by its label, or its text when
        /// it has none.
        /// </summary>
        public List<string> CollectCircularReferences()
        {
            // Non-greedy, so "[% a %] text [% b %]" gives two blocks rather than one; Singleline
            // lets a block span line breaks.
            var regexScript = new Regex(Regex.Escape("[%") + ".+?" + Regex.Escape("%]"), RegexOptions.Singleline);
            // Word boundaries keep a longer name from matching: for a list named Colors, "[%
            // MyColors %]" does not match but "[% Colors %]" does. The held list must be set,
            // since its name is read here.
            var regexListName = new Regex(@"\b" + Regex.Escape(m_oPredefinedList.Name) + @"\b", RegexOptions.IgnoreCase);
            var errors = new List<string>();
            foreach (var listItem in m_oPredefinedList)
            {
                // Only names inside script blocks count; the same name in plain member text is
                // ignored. A null display text is treated as empty.
                if (regexScript.Matches(listItem.DisplayText ?? "").Cast<Match>().Any(m => regexListName.IsMatch(m.Value)))
                {
                    errors.Add(listItem.FriendlyLabelOrDisplayTextIfNone);
                }
            }

            return errors;
        }

        #endregion

        #region Private

        #region Control Events

        #region chkExclusive

        /// <summary>
        /// Runs when the user toggles Exclusive. The change is offered to listeners for the list
        /// name and the selected indices; a veto shows the reason and puts the checkbox back,
        /// otherwise the change is announced and becomes the new accepted state.
        /// </summary>
        private void chkExclusive_CheckStateChanged(object sender, EventArgs e)
        {
            var bContinue = false;
            var strMessage = "";
            // Changes made by RefreshListItemSettings, or by the revert below, end here.
            if (m_bProgrammaticExclusive)
            {
                return;
            }

            var newValue = ckExclusive.CheckState == CheckState.Checked;

            // A true bContinue after the query means a listener refused the change; strMessage may
            // give the reason, and an empty reason reverts silently.
            GlobalVariablesSingleton.EventManager.InitiateQueryMessage(EEventMessage.Enum.CHANGE_LIST_ITEM_EXCLUSIVE, ref bContinue, ref strMessage, new object[] {m_oPredefinedList.Name, lstCurrentListItems, newValue});
            if (bContinue)
            {
                if (strMessage != "")
                {
                    MessageBox.Show("The \"Exclusive\" setting could not be changed for the following reason:\n\n" + strMessage, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                // The revert is itself a CheckStateChanged, so the guard is set around it to keep
                // this handler from running again.
                m_bProgrammaticExclusive = true;
                ckExclusive.CheckState = m_lCurExclusiveValue;
                m_bProgrammaticExclusive = false;
                return;
            }

            GlobalVariablesSingleton.EventManager.InitiateActionMessage(EEventMessage.Enum.CHANGE_LIST_ITEM_EXCLUSIVE, new object[] {m_oPredefinedList.Name, lstCurrentListItems, newValue});

            // The members are not written here; SaveListItemSettings copies the checkbox into the
            // selected members on the next save.
            m_lCurExclusiveValue = ckExclusive.CheckState;
        }

        #endregion

        #region chkRespondentSpecify

        private void chkRespondentSpecify_CheckStateChanged(object sender, EventArgs e)
        {
            if (bEnabled)
            {
                // The settings button is usable only when the box is fully checked; Unchecked and
                // Indeterminate both disable it.
                btRespondentSpecifySettings.Enabled = ckRespondentSpecify.CheckState == CheckState.Checked;
            }
        }

        #endregion

        #region cmdAddItem

        /// <summary>
        /// Adds one member right after the last selected row, or at the end when nothing is
        /// selected, using the extender's dialog when one is set and the simple text editor
        /// otherwise.
        /// </summary>
        private void cmdAddItem_Click(object sender, EventArgs e)
        {
            var bContinue = false;
            var nDisplayOption = DialogResult.Cancel;
            var iInsertPos = 0;
            var strDisplayText = "";
            var strExtendedText = "";
            var strMessage = "";

            if (!VerifyListItemSettings())
            {
                return;
            }

            // Options of the current selection are written into their members before the list
            // changes.
            SaveListItemSettings();

            // AtMaximumItems shows its own warning before the add is abandoned.
            if (AtMaximumItems())
            {
                return;
            }

            // E.g. with rows 2 and 5 selected the new member goes to index 6. Inserting after the
            // last selected row keeps every selected index unchanged, which the selection reset
            // below depends on.
            if (lstCurrentListItems.Count > 0)
            {
                iInsertPos = lstCurrentListItems[lstCurrentListItems.Count - 1] + 1;
            }
            else
            {
                iInsertPos = lbItems.Items.Count;
            }


            // Listeners may veto the add at this position for a count of 1; a true bContinue means
            // refused.
            GlobalVariablesSingleton.EventManager.InitiateQueryMessage(EEventMessage.Enum.ADD_LIST_ITEMS, ref bContinue, ref strMessage, new object[] {m_strQuestionName, m_oPredefinedList.Name, iInsertPos, 1});
            if (bContinue)
            {
                if (strMessage != "")
                {
                    MessageBox.Show("Cannot add list member.\n\n" + strMessage, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                return;
            }

            var override_ = false;
            if (m_oPredefinedListCtrlExtender != null)
            {
                var aPredefinedListNames = new List<string> { m_oPredefinedList.Name };
                // The extender shows its own dialog; a false return means it was cancelled, and the
                // add is abandoned.
                override_ = true;
                nDisplayOption = m_oPredefinedListCtrlExtender.AddItem(iInsertPos, aPredefinedListNames, ref strExtendedText, ref strDisplayText) ? DialogResult.OK : DialogResult.Cancel;
                if (nDisplayOption != DialogResult.OK)
                {
                    return;
                }
            }

            // The editor's text becomes the member's display text and its label the member's
            // friendly label; cancelling leaves the list unchanged.
            if (!override_)
            {
                using (var dialog = new dlgSimpleTextEditor
                {
                    AllowHtml = AllowHtml,
                    EditText = "",
                    Editing = false,
                    LabelUsedByAdminModule = true,
                    ShowLabel = true,
                    ItemName = "List Member",
                    HelpContextId = "HID_LIST_MEMBER_TEXT"
                })
                {
                    dialog.ShowDialog();

                    if (dialog.DialogResult == DialogResult.OK)
                    {
                        strDisplayText = dialog.EditText;
                        strExtendedText = dialog.Label;
                    }
                    else
                    {
                        return;
                    }
                }
            }

            var oListItem = new ListItem
            {
                DisplayText = strDisplayText,
                FriendlyLabel = strExtendedText
            };
            // The member goes into the model and the list box at the same index, so row numbers
            // and list positions stay aligned.
            m_oPredefinedList.Insert(iInsertPos, oListItem);
            lbItems.NumberedInsertItem(iInsertPos, oListItem.FriendlyLabelOrDisplayTextIfNone);
            // Clearing the selection runs the selection handler, which saves options into the old
            // rows; their indices are all below the insert point and so still valid. Selecting the
            // new row then loads its options.
            lbItems.SelectedIndex = -1;
            lbItems.SetSelected(iInsertPos, true);

            // Announced only after the insert, with the same position and count of 1 that were
            // queried.
            GlobalVariablesSingleton.EventManager.InitiateActionMessage(EEventMessage.Enum.ADD_LIST_ITEMS, new object[] {m_strQuestionName, m_oPredefinedList.Name, iInsertPos, 1});
        }

        #endregion

        #region cmdCopy

        /// <summary>
        /// Puts the selected members on the clipboard, beeping when nothing is selected.
        /// </summary>
        private void cmdCopy_Click(object sender, EventArgs e)
        {
            if (!VerifyListItemSettings())
            {
                return;
            }

            SaveListItemSettings();

            if (lstCurrentListItems.Count < 1)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            CopySelectedItems();
        }

        #endregion

        #region cmdCut

        /// <summary>
        /// Copies the selected members and then deletes them; when the clipboard could not be set
        /// nothing is deleted, so a failed cut loses no members.
        /// </summary>
        private void cmdCut_Click(object sender, EventArgs e)
        {
            if (!VerifyListItemSettings())
            {
                return;
            }

            SaveListItemSettings();

            if (lstCurrentListItems.Count < 1)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            if (!CopySelectedItems())
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            // DeleteSelectedItems clears the selection cache, so the handler call that follows
            // saves nothing and just loads the options of whatever rows the list box now selects.
            DeleteSelectedItems();
            lbItems_SelectedIndexChanged(lbItems, null);
        }

        #endregion

        #region cmdDeleteItem

        /// <summary>
        /// Deletes the selected members after a yes/no confirmation that names the count when more
        /// than one is selected, e.g. "all 3 selected list members".
        /// </summary>
        private void cmdDeleteItem_Click(object sender, EventArgs e)
        {
            if (lstCurrentListItems.Count < 1)
            {
                MessageBox.Show("Please select one or more list members to delete.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            else
            {
                DialogResult nResponse;

                if (lstCurrentListItems.Count == 1)
                {
                    nResponse = MessageBox.Show("Are you sure you would like to delete the selected list member?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                }
                else
                {
                    nResponse = MessageBox.Show("Are you sure you would like to delete all " + lstCurrentListItems.Count + " selected list members?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                }

                if (nResponse == DialogResult.Yes)
                {
                    DeleteSelectedItems();
                }
            }

            // Runs after a refusal as well as after a delete, so the options shown always match
            // the list box's current selection.
            lbItems_SelectedIndexChanged(lbItems, null);
        }

        #endregion

        #region cmdEditItem

        /// <summary>
        /// Edits the selected member's text and label. Several rows may be edited at once only when
        /// an extender that allows multi-edit is set; otherwise exactly one row must be selected.
        /// </summary>
        private void cmdEditItem_Click(object sender, EventArgs e)
        {
            var bMultiEdit = false;
            var bContinue = false;
            DialogResult nDisplayOption = DialogResult.Cancel;
            string strDisplayText;
            string strExtendedText;


            if (!VerifyListItemSettings())
            {
                return;
            }

            SaveListItemSettings();

            if (m_oPredefinedListCtrlExtender != null)
            {
                bMultiEdit = m_oPredefinedListCtrlExtender.AllowMultiEdit;
            }
            else
            {
                bMultiEdit = false;
            }

            if (bMultiEdit)
            {
                if (lstCurrentListItems.Count < 1)
                {
                    MessageBox.Show("Please select one or more list members to edit.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            else
            {
                if (lstCurrentListItems.Count < 1)
                {
                    MessageBox.Show("Please select one list member to edit.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                else if (lstCurrentListItems.Count > 1)
                {
                    MessageBox.Show("Please select only one list member to edit.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            // Multi-item editing can happen only through the extender, since without one the
            // checks above require exactly one row.
            var bMultiEditItem = lstCurrentListItems.Count > 1;
            var aiItems = new int[lstCurrentListItems.Count];
            for (var iItem = 0; iItem < lstCurrentListItems.Count; iItem++)
            {
                aiItems[iItem] = lstCurrentListItems[iItem];
            }

            // With several rows there is no single text to start from, so the extender gets empty
            // strings.
            if (bMultiEditItem)
            {
                strDisplayText = "";
                strExtendedText = "";
            }
            else
            {
                strDisplayText = m_oPredefinedList[aiItems[0]].DisplayText;
                strExtendedText = m_oPredefinedList[aiItems[0]].FriendlyLabel;
            }

            if (m_oPredefinedListCtrlExtender != null)
            {
                var priorDefinedListNames = new List<string>();
                priorDefinedListNames.Add(m_oPredefinedList.Name);
                // As with Add, the extender shows its own dialog, and only OK continues.
                bContinue = true;
                nDisplayOption = m_oPredefinedListCtrlExtender.EditItem(aiItems, priorDefinedListNames, ref strExtendedText, ref strDisplayText) ? DialogResult.OK : DialogResult.Cancel;
                if (nDisplayOption != DialogResult.OK)
                {
                    return;
                }
            }

            // Reached only without an extender. Cancelling the editor leaves the strings as loaded
            // above, so the write-back below stores the same values again.
            if (!bContinue)
            {
                using (var dialog = new dlgSimpleTextEditor
                {
                    AllowHtml = AllowHtml,
                    EditText = strDisplayText,
                    Editing = true,
                    LabelUsedByAdminModule = true,
                    Label = strExtendedText,
                    ShowLabel = true,
                    HelpContextId = "HID_LIST_MEMBER_TEXT",
                    ItemName = "List Member"
                })
                {
                    dialog.ShowDialog();

                    if (dialog.DialogResult == DialogResult.OK)
                    {
                        strDisplayText = dialog.EditText;
                        strExtendedText = dialog.Label;
                    }
                }
            }

            // Only a single-row edit is written back here, into the member and its list-box row; a
            // multi-row edit leaves the members untouched in this method.
            if (!bMultiEditItem)
            {
                m_oPredefinedList[aiItems[0]].DisplayText = strDisplayText;
                m_oPredefinedList[aiItems[0]].FriendlyLabel = strExtendedText;
                lbItems.NumberedSetItem(aiItems[0], m_oPredefinedList[aiItems[0]].FriendlyLabelOrDisplayTextIfNone);
                lbItems.RefreshItem(aiItems[0]);
            }

            // Reloads the options and raises ListItemClick for the unchanged selection.
            lbItems_SelectedIndexChanged(lbItems, null);
        }

        #endregion

        #region cmdMoveItemDown

        /// <summary>
        /// Moves every selected member one row down, keeping them selected, after listeners have
        /// had the chance to veto the move.
        /// </summary>
        private void cmdMoveItemDown_Click(object sender, EventArgs e)
        {
            var bContinue = false;
            var strMessage = "";

            if (!VerifyListItemSettings())
            {
                return;
            }

            SaveListItemSettings();

            if (lstCurrentListItems.Count < 1)
            {
                MessageBox.Show("Please select one or more list members to move down.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Relies on the last cached index being the highest: when the bottom row is selected
            // nothing moves at all, e.g. selecting rows 1 and 4 of 5 only beeps.
            if (lstCurrentListItems[lstCurrentListItems.Count - 1] == lbItems.Items.Count - 1)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            // A true bContinue means a listener refused the move; the indices sent are the rows
            // before moving.
            GlobalVariablesSingleton.EventManager.InitiateQueryMessage(EEventMessage.Enum.MOVE_LIST_ITEMS_DOWN, ref bContinue, ref strMessage, new object[] {m_strQuestionName, m_oPredefinedList.Name, lstCurrentListItems});
            if (bContinue)
            {
                if (strMessage != "")
                {
                    MessageBox.Show("The list member could not be moved down for the following reason:\n\n" + strMessage, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                return;
            }

            // Walks from the highest index down so that adjacent selected rows keep their order.
            // With rows 2 and 3 selected, 3 moves to 4 first and then 2 to 3; going upward, 2
            // would swap with selected 3 and the next step would move the original row 2 again.
            for (var iListItem = lstCurrentListItems.Count - 1; iListItem >= 0; iListItem += -1)
            {
                MoveListItemDown(lstCurrentListItems[iListItem]);
            }

            // Sent before the refresh below, so the payload list still holds the pre-move indices;
            // it is the same list instance that RefreshCurrentListItems then clears and refills.
            GlobalVariablesSingleton.EventManager.InitiateActionMessage(EEventMessage.Enum.MOVE_LIST_ITEMS_DOWN, new object[] {m_strQuestionName, m_oPredefinedList.Name, lstCurrentListItems});

            // Each moved row was reselected one lower, so re-reading the list box gives the new
            // indices.
            RefreshCurrentListItems();
        }

        #endregion

        #region cmdMoveItemUp

        /// <summary>
        /// Moves every selected member one row up, keeping them selected, after listeners have had
        /// the chance to veto the move.
        /// </summary>
        private void cmdMoveItemUp_Click(object sender, EventArgs e)
        {
            var bContinue = false;
            var strMessage = "";

            if (!VerifyListItemSettings())
            {
                return;
            }

            SaveListItemSettings();

            if (lstCurrentListItems.Count < 1)
            {
                MessageBox.Show("Please select one or more list members to move up.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // When row 0 is selected nothing moves, even if other selected rows could.
            if (Convert.ToInt32(lstCurrentListItems[0]) == 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            GlobalVariablesSingleton.EventManager.InitiateQueryMessage(EEventMessage.Enum.MOVE_LIST_ITEMS_UP, ref bContinue, ref strMessage, new object[] {m_strQuestionName, m_oPredefinedList.Name, lstCurrentListItems});
            if (bContinue)
            {
                if (strMessage != "")
                {
                    MessageBox.Show("The list member could not be moved up for the following reason:\n\n" + strMessage, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                return;
            }

            // Walks from the lowest index up for the same reason the move down walks backward:
            // with rows 1 and 2 selected, 1 moves to 0 and then 2 to 1.
            for (var iListItem = 0; iListItem < lstCurrentListItems.Count; iListItem++)
            {
                MoveListItemUp(lstCurrentListItems[iListItem]);
            }

            GlobalVariablesSingleton.EventManager.InitiateActionMessage(EEventMessage.Enum.MOVE_LIST_ITEMS_UP, new object[] {m_strQuestionName, m_oPredefinedList.Name, lstCurrentListItems});

            RefreshCurrentListItems();
        }

        #endregion

        #region cmdPaste

        /// <summary>
        /// Inserts clipboard members after the last selected row, or at the end, and selects
        /// exactly the pasted rows. Structured XML members are preferred; plain text, one member
        /// per line as produced by copy, is the fallback.
        /// </summary>
        private void cmdPaste_Click(object sender, EventArgs e)
        {
            if (!VerifyListItemSettings())
            {
                return;
            }

            SaveListItemSettings();


            var clipboardData = new SawtoothClipboardData();
            clipboardData.GetClipboardData();

            var listItems = new List<ListItem>();

            // Stays null unless the extender supports the clipboard; otherwise it collects the
            // extender entries that pair with the pasted members.
            List<IListItemExtender> predefinedListCtrlExtender = null;


            if (clipboardData.Xml != null)
            {
                if (m_oPredefinedListCtrlExtender != null && m_oPredefinedListCtrlExtender.SupportsClipboard)
                {
                    predefinedListCtrlExtender = new List<IListItemExtender>();
                }

                // Each listItem element, at any depth, becomes one new member, in document order.
                foreach (var element in clipboardData.Xml.Descendants("listItem"))
                {
                    var newListItem = new ListItem();
                    newListItem.SetElement(element);

                    listItems.Add(newListItem);
                }

                if (predefinedListCtrlExtender != null)
                {
                    var predefinedListCtrlExtenderElement = clipboardData.Xml.Element(m_oPredefinedListCtrlExtender.ClipboardElementName);
                    if (predefinedListCtrlExtenderElement != null)
                    {
                        // The extender reads a clipboard block into its own list, so its entries are
                        // taken out of it that way and its list is then put back.
                        var oSavedItems = TakeExtenderItems();
                        m_oPredefinedListCtrlExtender.SetClipboardElement(predefinedListCtrlExtenderElement);
                        predefinedListCtrlExtender = TakeExtenderItems();
                        PutExtenderItems(oSavedItems);
                    }

                    // Extender entries are used only when they pair one-to-one with the members.
                    // E.g. three pasted members with two entries drops both, and each of the three
                    // gets a null entry below.
                    if (listItems.Count != predefinedListCtrlExtender.Count && listItems.Count != 0)
                    {
                        predefinedListCtrlExtender.Clear();
                    }
                }
            }

            // Text is used only when the XML gave no members, so a copy from this control never
            // pastes twice.
            if (listItems.Count == 0 && clipboardData.Text != "")
            {
                listItems.AddRange(clipboardData.TextAsIFriendlyDisplayables<ListItem>());
            }

            if (listItems.Count < 1)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            // determine the insert position

            var iInsertPos = 0;

            // Same placement as Add, e.g. with rows 0 and 1 selected the first pasted member lands
            // at 2 and the next at 3.
            if (lstCurrentListItems.Count > 0)
            {
                iInsertPos = lstCurrentListItems[lstCurrentListItems.Count - 1] + 1;
            }
            else
            {
                iInsertPos = lbItems.Items.Count;
            }

            var bContinue = false;
            var strMessage = "";

            // The query asks for the full clipboard count, even though the loop below may stop
            // early at the member limit.
            GlobalVariablesSingleton.EventManager.InitiateQueryMessage(EEventMessage.Enum.ADD_LIST_ITEMS, ref bContinue, ref strMessage, new object[] {m_strQuestionName, m_oPredefinedList.Name, iInsertPos, listItems.Count});
            if (bContinue)
            {
                if (strMessage != "")
                {
                    MessageBox.Show("The list member(s) could not be pasted for the following reason:\n\n" + strMessage, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                return;
            }

            // The handler is held off while rows are inserted and selected one by one; the
            // selection is read once after the loop.
            m_bRefreshingListItems = true;
            lbItems.SelectedIndex = -1;

            var iTotalNumAdded = 0;
            for (var iListItem = 0; iListItem < listItems.Count; iListItem++)
            {
                // The limit is checked before each insert. E.g. with a limit of 10, 8 members and
                // 4 to paste, two are inserted and the third check shows the warning and stops.
                if (AtMaximumItems())
                {
                    break;
                }

                m_oPredefinedList.Insert(iInsertPos + iListItem, listItems[iListItem]);
                if (m_oPredefinedListCtrlExtender != null)
                {
                    // When no paired entries exist, the extender still gets a null entry at each
                    // position so its parallel list stays aligned with the members.
                    if (predefinedListCtrlExtender != null && predefinedListCtrlExtender.Count > 0)
                    {
                        m_oPredefinedListCtrlExtender.InsertExtenderItem(iInsertPos + iListItem, predefinedListCtrlExtender[iListItem]);
                    }
                    else
                    {
                        m_oPredefinedListCtrlExtender.InsertExtenderItem(iInsertPos + iListItem, null);
                    }
                }

                lbItems.NumberedInsertItem(iInsertPos + iListItem, listItems[iListItem].FriendlyLabelOrDisplayTextIfNone);
                lbItems.SetSelected(iInsertPos + iListItem, true);
                iTotalNumAdded += 1;
            }

            // The action reports the number actually inserted, which can be lower than the count
            // that was queried.
            GlobalVariablesSingleton.EventManager.InitiateActionMessage(EEventMessage.Enum.ADD_LIST_ITEMS, new object[] {m_strQuestionName, m_oPredefinedList.Name, iInsertPos, iTotalNumAdded});

            // Selection and options are loaded here directly, since the handler was suppressed
            // during the inserts.
            RefreshCurrentListItems();
            RefreshListItemSettings();
            m_bRefreshingListItems = false;

            // With the flag cleared, this call writes the just-loaded options back into the pasted
            // rows and raises ListItemClick for them.
            lbItems_SelectedIndexChanged(lbItems, null);
        }

        #endregion

        #region cmdRespondentSpecifySettings

        /// <summary>
        /// Opens the respondent-specify settings dialog, seeded with the shared values and statuses
        /// of the selected members.
        /// </summary>
        private void cmdRespondentSpecifySettings_Click(object sender, EventArgs e)
        {
            using (var dialog = new dlgRespondentSpecifySettings
            {
                Required = m_bRespondentSpecifyRequired,
                RequiredMEVStatus = m_enumRespondentSpecifyRequiredMEVStatus,
                MinChars = m_lRespondentSpecifyMinChars,
                MinCharsMEVStatus = m_enumRespondentSpecifyMinCharsMEVStatus,
                MaxChars = m_lRespondentSpecifyMaxChars,
                MaxCharsMEVStatus = m_enumRespondentSpecifyMaxCharsMEVStatus,
                MultiLine = m_bRespondentSpecifyMultiLine,
                MultiLineMEVStatus = m_enumRespondentSpecifyMultiLineMEVStatus,
                RespondentSpecifyWidth = m_strRespondentSpecifyWidth,
                RespondentSpecifyWidthMEVStatus = m_enumRespondentSpecifyWidthMEVStatus,
                RespondentSpecifyHeight = m_strRespondentSpecifyHeight,
                RespondentSpecifyHeightMEVStatus = m_enumRespondentSpecifyHeightMEVStatus,
                ErrorString = m_strErrorString,
                ErrorStringMEVStatus = m_enumErrorStringMEVStatus
            })
            {
                // Values and statuses are taken back only on OK; they reach the members only when
                // SaveListItemSettings runs on the next selection change, command or read of
                // PredefinedList.
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    m_enumRespondentSpecifyRequiredMEVStatus = dialog.RequiredMEVStatus;
                    m_bRespondentSpecifyRequired = dialog.Required;
                    m_enumRespondentSpecifyMinCharsMEVStatus = dialog.MinCharsMEVStatus;
                    m_lRespondentSpecifyMinChars = dialog.MinChars;
                    m_enumRespondentSpecifyMaxCharsMEVStatus = dialog.MaxCharsMEVStatus;
                    m_lRespondentSpecifyMaxChars = dialog.MaxChars;
                    m_enumRespondentSpecifyMultiLineMEVStatus = dialog.MultiLineMEVStatus;
                    m_bRespondentSpecifyMultiLine = dialog.MultiLine;
                    m_enumRespondentSpecifyWidthMEVStatus = dialog.RespondentSpecifyWidthMEVStatus;
                    m_strRespondentSpecifyWidth = dialog.RespondentSpecifyWidth;
                    m_enumRespondentSpecifyHeightMEVStatus = dialog.RespondentSpecifyHeightMEVStatus;
                    m_strRespondentSpecifyHeight = dialog.RespondentSpecifyHeight;
                    m_enumErrorStringMEVStatus = dialog.ErrorStringMEVStatus;
                    m_strErrorString = dialog.ErrorString;
                }
            }
        }

        #endregion

        #region lbItems

        /// <summary>
        /// Keeps the option controls in step with the list box selection: saves the options into
        /// the old rows held in lstCurrentListItems, re-reads the selection, loads the new rows'
        /// options and raises ListItemClick.
        /// </summary>
        private void lbItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Calls made while the list box is changed in code, or nested inside this handler,
            // return here.
            if (m_bRefreshingListItems)
            {
                return;
            }

            m_bRefreshingListItems = true;
            if (!VerifyListItemSettings())
            {
                lbItems.SelectedIndex = -1;
                for (var i = 0; i < lstCurrentListItems.Count; i++)
                {
                    lbItems.SetSelected(lstCurrentListItems[i], true);
                }
            }

            // lstCurrentListItems still holds the previous selection at this point, so the options
            // go to the rows they were loaded from.
            SaveListItemSettings();
            RefreshCurrentListItems();
            RefreshListItemSettings();

            // Subscribers get their own copy of the indices, so later changes to the cache do not
            // alter what they were given.
            var listItems = new List<int>();

            for (var i = 0; i < lstCurrentListItems.Count; i++)
            {
                listItems.Add(lstCurrentListItems[i]);
            }

            ListItemClick?.Invoke(this, new ListItemClickEventArgs(listItems));

            m_bRefreshingListItems = false;
        }

        /// <summary>
        /// Double-clicking a row edits it only when the Edit button is enabled, so read-only mode
        /// and the extender's AllowEdit apply here too.
        /// </summary>
        private void lbItems_DblClick(object Sender, EventArgs e)
        {
            if (btEditItem.Enabled)
            {
                this.cmdEditItem_Click(this.btEditItem, new EventArgs());
            }
        }

        /// <summary>
        /// Ctrl+X, Ctrl+C, Ctrl+V and Delete call the same handlers as the buttons, but only when
        /// the matching button is enabled.
        /// </summary>
        private void lbItems_KeyDown(object Sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.X)
            {
                // cut
                if (btCut.Enabled)
                {
                    cmdCut_Click(this, EventArgs.Empty);
                }
            }
            else if (e.Control && e.KeyCode == Keys.C)
            {
                // copy
                if (btCopy.Enabled)
                {
                    cmdCopy_Click(this, EventArgs.Empty);
                }
            }
            else if (e.Control && e.KeyCode == Keys.V)
            {
                // paste
                if (btPaste.Enabled)
                {
                    cmdPaste_Click(this, EventArgs.Empty);
                }
            }
            else if (e.KeyCode == Keys.Delete)
            {
                if (btDeleteItem.Enabled)
                {
                    cmdDeleteItem_Click(this, EventArgs.Empty);
                }
            }
        }

        #endregion

        #endregion

        #region Support

        /// <summary>
        /// Writes the selected members to the clipboard as XML elements plus plain text, adding the
        /// extender's block when it supports the clipboard, and returns whether the clipboard was
        /// set.
        /// </summary>
        private bool CopySelectedItems()
        {
            var oOldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            var clipboardData = new SawtoothClipboardData(true);

            List<IListItemExtender> oListExtender = null;
            if (m_oPredefinedListCtrlExtender != null && m_oPredefinedListCtrlExtender.SupportsClipboard)
            {
                oListExtender = new List<IListItemExtender>();
            }

            for (var iListItem = 0; iListItem < lstCurrentListItems.Count; iListItem++)
            {
                var iItem = lstCurrentListItems[iListItem];

                // Elements are added in selection order, which is the order Paste reads them back
                // in.
                var element = m_oPredefinedList[iItem].GetElement();

                clipboardData.Xml.Add(element);


                if (oListExtender != null)
                {
                    oListExtender.Add(m_oPredefinedListCtrlExtender.GetListItemExtender(iItem, true));
                }

                // Display texts are joined with CRLF, e.g. "Red" and "Blue" become "Red\r\nBlue";
                // friendly labels are not part of the text.
                if (clipboardData.Text != "")
                {
                    clipboardData.Text += "\r\n";
                }

                clipboardData.Text += m_oPredefinedList[iItem].DisplayText;
            }

            if (oListExtender != null)
            {
                // The extender writes its whole list as the block, so it holds only the copied
                // entries while the block is written, and its list is then put back.
                var oSavedItems = TakeExtenderItems();
                PutExtenderItems(oListExtender);
                clipboardData.Xml.Add(m_oPredefinedListCtrlExtender.GetClipboardElement());
                PutExtenderItems(oSavedItems);
            }

            // Cut deletes only when this returns true.
            var bRetVal = clipboardData.SetClipboardData(null);

            Cursor.Current = oOldCursor;
            return bRetVal;
        }

        /// <summary>
        /// Takes every entry out of the extender's list, in order.
        /// </summary>
        private List<IListItemExtender> TakeExtenderItems()
        {
            var items = new List<IListItemExtender>();
            for (var i = 0; i < m_oPredefinedListCtrlExtender.ListItemCount; i++)
            {
                items.Add(m_oPredefinedListCtrlExtender.GetListItemExtender(i, false));
            }

            // The entries are all read by index before the list is cleared, since clearing first
            // would leave nothing to read.
            m_oPredefinedListCtrlExtender.ClearItems();
            return items;
        }

        /// <summary>
        /// Replaces the extender's list by the given entries.
        /// </summary>
        private void PutExtenderItems(IEnumerable<IListItemExtender> items)
        {
            m_oPredefinedListCtrlExtender.ClearItems();
            foreach (var item in items)
            {
                m_oPredefinedListCtrlExtender.AddExtenderItem(item);
            }
        }

        /// <summary>
        /// Removes the selected members from the list box, the model and the extender, unless a
        /// listener vetoes the delete.
        /// </summary>
        private void DeleteSelectedItems()
        {
            var bContinue = false;
            var strMessage = "";

            // The indices are copied because the cache is cleared below, while both messages must
            // carry the rows that were selected.
            var selectedItems = new List<int>();
            for (var i = 0; i < lstCurrentListItems.Count; i++)
            {
                selectedItems.Add(lstCurrentListItems[i]);
            }


            GlobalVariablesSingleton.EventManager.InitiateQueryMessage(EEventMessage.Enum.DELETE_LIST_ITEMS, ref bContinue, ref strMessage, new object[] {m_strQuestionName, m_oPredefinedList.Name, selectedItems});
            if (bContinue)
            {
                if (strMessage != "")
                {
                    if (selectedItems.Count == 1)
                    {
                        MessageBox.Show("The list member could not be deleted for the following reason:\n\n" + strMessage, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        MessageBox.Show("The list members could not be deleted for the following reason:\n\n" + strMessage, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }

                return;
            }

            var oOldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;


            // Removes from the highest index down so earlier removals do not shift rows still to
            // be removed. With rows 1 and 3 selected, row 3 goes first; removing 1 first would
            // make index 3 point at the former row 4.
            for (var iListItem = lstCurrentListItems.Count - 1; iListItem >= 0; iListItem += -1)
            {
                var iItem = lstCurrentListItems[iListItem];

                lbItems.NumberedRemoveItem(iItem);
                m_oPredefinedList.RemoveAt(iItem);

                if (m_oPredefinedListCtrlExtender != null)
                {
                    m_oPredefinedListCtrlExtender.DeleteItem(iItem);
                }
            }

            // With the cache empty, RefreshListItemSettings disables the option controls when
            // editable, and the next SaveListItemSettings writes nothing.
            lstCurrentListItems.Clear();
            RefreshListItemSettings();

            GlobalVariablesSingleton.EventManager.InitiateActionMessage(EEventMessage.Enum.DELETE_LIST_ITEMS, new object[] {m_strQuestionName, m_oPredefinedList.Name, selectedItems});

            Cursor.Current = oOldCursor;
        }

        /// <summary>
        /// Swaps a member with the one below in the model, the list box and the extender; the
        /// caller must ensure a row exists below.
        /// </summary>
        private void MoveListItemDown(int lItemIdx)
        {
            var oListItem = m_oPredefinedList[lItemIdx + 1];
            m_oPredefinedList[lItemIdx + 1] = m_oPredefinedList[lItemIdx];
            m_oPredefinedList[lItemIdx] = oListItem;

            // The flag keeps the selection changes below from running the handler, which would
            // save and reload options while the swap is half done.
            m_bRefreshingListItems = true;
            // The numbered get and set calls swap the rows' texts so the list box matches the
            // swapped members; the selection then follows the moved row.
            var s = lbItems.NumberedGetItem(lItemIdx + 1);
            lbItems.NumberedSetItem(lItemIdx + 1, lbItems.NumberedGetItem(lItemIdx));
            lbItems.NumberedSetItem(lItemIdx, s);
            lbItems.SetSelected(lItemIdx, false);
            lbItems.SetSelected(lItemIdx + 1, true);
            m_bRefreshingListItems = false;

            if (m_oPredefinedListCtrlExtender != null)
            {
                m_oPredefinedListCtrlExtender.MoveItemDown(lItemIdx);
            }
        }

        /// <summary>
        /// Swaps a member with the one above in the model, the list box and the extender; the
        /// caller must ensure the row is not the first.
        /// </summary>
        private void MoveListItemUp(int lItemIdx)
        {
            var oListItem = m_oPredefinedList[lItemIdx - 1];
            m_oPredefinedList[lItemIdx - 1] = m_oPredefinedList[lItemIdx];
            m_oPredefinedList[lItemIdx] = oListItem;

            // Same guard as in MoveListItemDown, for the same reason.
            m_bRefreshingListItems = true;
            var s = lbItems.NumberedGetItem(lItemIdx - 1);
            lbItems.NumberedSetItem(lItemIdx - 1, lbItems.NumberedGetItem(lItemIdx));
            lbItems.NumberedSetItem(lItemIdx, s);
            lbItems.SetSelected(lItemIdx, false);
            lbItems.SetSelected(lItemIdx - 1, true);
            m_bRefreshingListItems = false;

            if (m_oPredefinedListCtrlExtender != null)
            {
                m_oPredefinedListCtrlExtender.MoveItemUp(lItemIdx);
            }
        }

        #region RefreshCurrentListItems

        private void RefreshCurrentListItems()
        {
            // Rebuilds the cache from the list box's selection; called after any change that moves
            // or re-selects rows.
            lstCurrentListItems.Clear();

            foreach (int selected in lbItems.SelectedIndices)
            {
                lstCurrentListItems.Add(selected);

            }
        }

        #endregion

        #region RefreshList

        /// <summary>
        /// Refills the list box from the held list, one numbered row per member showing its
        /// friendly label or, failing that, its display text. An empty or null list leaves the box
        /// empty.
        /// </summary>
        public void RefreshList(bool bSelectFirstItem)
        {
            var oOldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;


            // The cache is cleared before any row is selected, so the selection handler started by
            // SetSelected below saves nothing into the newly loaded list.
            lstCurrentListItems.Clear();
            lbItems.NumberedClear();
            if (m_oPredefinedList != null)
            {
                for (var i = 0; i <= m_oPredefinedList.Count - 1; i++)
                {
                    lbItems.NumberedAddItem(m_oPredefinedList[i].FriendlyLabelOrDisplayTextIfNone);
                }
            }

            // Selecting the first row loads its options through the handler; without that
            // selection they are loaded directly, which with an empty selection disables the
            // option controls.
            if (bSelectFirstItem && lbItems.Items.Count > 0)
            {
                lbItems.SetSelected(0, true);
            }
            else
            {
                RefreshListItemSettings();
            }

            Cursor.Current = oOldCursor;
        }

        #endregion

        #region RefreshListItemSettings

        /// <summary>
        /// Loads the option controls and fields from the selected members. The first member seeds
        /// every value with status NORMAL; each further member that differs turns a field's status
        /// to UNDEFINED or its checkbox to Indeterminate.
        /// </summary>
        private void RefreshListItemSettings()
        {
            ListItem oListItem = null;

            var oOldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;


            // With nothing selected the fields keep their previous values; only the enabling at
            // the end changes.
            if (lstCurrentListItems.Count > 0)
            {
                oListItem = m_oPredefinedList[lstCurrentListItems[0]];

                ckRespondentSpecify.CheckState = oListItem.IsRespondentSpecify ? CheckState.Checked : CheckState.Unchecked;
                // Called by hand so the settings button follows the new state even when the check
                // state did not change and no event fired.
                chkRespondentSpecify_CheckStateChanged(ckRespondentSpecify, new EventArgs());

                m_bRespondentSpecifyRequired = oListItem.IsRespondentSpecifyRequired;
                m_enumRespondentSpecifyRequiredMEVStatus = EMultiEditValueStatus.Enum.NORMAL;

                m_lRespondentSpecifyMinChars = oListItem.RespondentSpecifyMinChars;
                m_enumRespondentSpecifyMinCharsMEVStatus = EMultiEditValueStatus.Enum.NORMAL;

                m_lRespondentSpecifyMaxChars = oListItem.RespondentSpecifyMaxChars;
                m_enumRespondentSpecifyMaxCharsMEVStatus = EMultiEditValueStatus.Enum.NORMAL;

                m_bRespondentSpecifyMultiLine = oListItem.IsRespondentSpecifyMultiLine;
                m_enumRespondentSpecifyMultiLineMEVStatus = EMultiEditValueStatus.Enum.NORMAL;


                m_strRespondentSpecifyWidth = oListItem.RespondentSpecifyWidth;
                m_enumRespondentSpecifyWidthMEVStatus = EMultiEditValueStatus.Enum.NORMAL;

                m_strRespondentSpecifyHeight = oListItem.RespondentSpecifyHeight;
                m_enumRespondentSpecifyHeightMEVStatus = EMultiEditValueStatus.Enum.NORMAL;

                // Set under the guard so loading a member's value is not taken as a user change
                // and sent to listeners.
                m_bProgrammaticExclusive = true;
                ckExclusive.CheckState = oListItem.IsExclusive ? CheckState.Checked : CheckState.Unchecked;
                m_lCurExclusiveValue = ckExclusive.CheckState;
                m_bProgrammaticExclusive = false;

                m_strErrorString = oListItem.ErrorMessage;
                m_enumErrorStringMEVStatus = EMultiEditValueStatus.Enum.NORMAL;
            }

            // E.g. two members with minimum lengths 0 and 5 keep the field at 0 but mark it
            // UNDEFINED, so saving leaves each member's own value.
            for (var i = 1; i < lstCurrentListItems.Count; i++)
            {
                oListItem = m_oPredefinedList[lstCurrentListItems[i]];

                // Compares with the CheckState numbers (Unchecked 0, Checked 1, Indeterminate 2),
                // so once a box is Indeterminate every later member differs and it just stays
                // Indeterminate.
                if ((oListItem.IsRespondentSpecify ? 1 : 0) != (int) ckRespondentSpecify.CheckState)
                {
                    ckRespondentSpecify.CheckState = CheckState.Indeterminate;
                    chkRespondentSpecify_CheckStateChanged(ckRespondentSpecify, new EventArgs());
                }

                if (m_bRespondentSpecifyRequired != oListItem.IsRespondentSpecifyRequired)
                {
                    m_enumRespondentSpecifyRequiredMEVStatus = EMultiEditValueStatus.Enum.UNDEFINED;
                }

                if (m_lRespondentSpecifyMinChars != oListItem.RespondentSpecifyMinChars)
                {
                    m_enumRespondentSpecifyMinCharsMEVStatus = EMultiEditValueStatus.Enum.UNDEFINED;
                }

                if (m_lRespondentSpecifyMaxChars != oListItem.RespondentSpecifyMaxChars)
                {
                    m_enumRespondentSpecifyMaxCharsMEVStatus = EMultiEditValueStatus.Enum.UNDEFINED;
                }

                if (m_bRespondentSpecifyMultiLine != oListItem.IsRespondentSpecifyMultiLine)
                {
                    m_enumRespondentSpecifyMultiLineMEVStatus = EMultiEditValueStatus.Enum.UNDEFINED;
                }

                if (m_strRespondentSpecifyWidth != oListItem.RespondentSpecifyWidth)
                {
                    m_enumRespondentSpecifyWidthMEVStatus = EMultiEditValueStatus.Enum.UNDEFINED;
                }

                if (m_strRespondentSpecifyHeight != oListItem.RespondentSpecifyHeight)
                {
                    m_enumRespondentSpecifyHeightMEVStatus = EMultiEditValueStatus.Enum.UNDEFINED;
                }

                // The error string alone is cleared on a mismatch, so the settings dialog opens
                // with no message rather than the first member's.
                if (m_strErrorString != oListItem.ErrorMessage)
                {
                    m_strErrorString = "";
                    m_enumErrorStringMEVStatus = EMultiEditValueStatus.Enum.UNDEFINED;
                }

                if ((oListItem.IsExclusive ? 1 : 0) != (int) ckExclusive.CheckState)
                {
                    m_bProgrammaticExclusive = true;
                    ckExclusive.CheckState = CheckState.Indeterminate;
                    m_lCurExclusiveValue = ckExclusive.CheckState;
                    m_bProgrammaticExclusive = false;
                }
            }

            // When read-only nothing is touched, so the controls stay disabled. Otherwise the
            // options are enabled whenever a row is selected, and the settings button only through
            // the respondent-specify handler.
            if (bEnabled)
            {
                if (lstCurrentListItems.Count < 1)
                {
                    ckRespondentSpecify.Enabled = false;
                    btRespondentSpecifySettings.Enabled = false;
                    ckExclusive.Enabled = false;
                    m_strErrorString = "";
                    m_enumErrorStringMEVStatus = EMultiEditValueStatus.Enum.NORMAL;
                }
                else
                {
                    ckRespondentSpecify.Enabled = true;
                    ckExclusive.Enabled = true;
                }
            }

            Cursor.Current = oOldCursor;
        }

        #endregion

        #region SaveListItemSettings

        /// <summary>
        /// Writes the option controls into every selected member; does nothing when nothing is
        /// selected. Callers run it before changing the list so no pending edit is lost.
        /// </summary>
        private void SaveListItemSettings()
        {
            if (lstCurrentListItems.Count < 1)
            {
                return;
            }

            var oOldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            for (var i = 0; i < lstCurrentListItems.Count; i++)
            {
                var oListItem = m_oPredefinedList[lstCurrentListItems[i]];

                // A checked box sets the flag on all selected members and writes only fields
                // marked CHANGED; an Indeterminate box leaves each member's flag and fields as
                // they are.
                if (ckRespondentSpecify.CheckState == CheckState.Checked)
                {
                    oListItem.IsRespondentSpecify = true;

                    if (m_enumRespondentSpecifyRequiredMEVStatus == EMultiEditValueStatus.Enum.CHANGED)
                    {
                        oListItem.IsRespondentSpecifyRequired = m_bRespondentSpecifyRequired;
                    }

                    // The minimum length is written only while Required is true, e.g. a changed
                    // minimum of 3 with Required off is not stored.
                    if (m_bRespondentSpecifyRequired && m_enumRespondentSpecifyMinCharsMEVStatus == EMultiEditValueStatus.Enum.CHANGED)
                    {
                        oListItem.RespondentSpecifyMinChars = m_lRespondentSpecifyMinChars;
                    }

                    if (m_enumRespondentSpecifyMaxCharsMEVStatus == EMultiEditValueStatus.Enum.CHANGED)
                    {
                        oListItem.RespondentSpecifyMaxChars = m_lRespondentSpecifyMaxChars;
                    }

                    if (m_enumRespondentSpecifyMultiLineMEVStatus == EMultiEditValueStatus.Enum.CHANGED)
                    {
                        oListItem.IsRespondentSpecifyMultiLine = m_bRespondentSpecifyMultiLine;
                    }

                    // Height is written only while multi-line is on.
                    if (m_bRespondentSpecifyMultiLine && m_enumRespondentSpecifyHeightMEVStatus == EMultiEditValueStatus.Enum.CHANGED)
                    {
                        oListItem.RespondentSpecifyHeight = m_strRespondentSpecifyHeight;
                    }

                    if (m_enumRespondentSpecifyWidthMEVStatus == EMultiEditValueStatus.Enum.CHANGED)
                    {
                        oListItem.RespondentSpecifyWidth = m_strRespondentSpecifyWidth;
                    }

                    if (m_enumErrorStringMEVStatus == EMultiEditValueStatus.Enum.CHANGED)
                    {
                        oListItem.ErrorMessage = m_strErrorString;
                    }
                }
                else if (ckRespondentSpecify.CheckState == CheckState.Unchecked)
                {
                    // Unchecking clears the flag but leaves each member's other respondent-specify
                    // fields untouched.
                    oListItem.IsRespondentSpecify = false;
                }

                // As with respondent specify, Indeterminate leaves each member's Exclusive flag
                // unchanged.
                if (ckExclusive.CheckState == CheckState.Checked)
                {
                    oListItem.IsExclusive = true;
                }
                else if (ckExclusive.CheckState == CheckState.Unchecked)
                {
                    oListItem.IsExclusive = false;
                }
            }

            Cursor.Current = oOldCursor;
        }

        #endregion

        #region VerifyListItemSettings

        private bool VerifyListItemSettings()
        {
            return true;
        }

        #endregion

        #endregion

        /// <summary>
        /// Returns true and warns when a positive limit is set and the list already holds at least
        /// that many members; a limit of 0 never blocks.
        /// </summary>
        private bool AtMaximumItems()
        {
            if (_maximumItems != 0 && m_oPredefinedList.Count >= _maximumItems)
            {
                // The stored message is formatted with the current count as {0} and the limit as
                // {1}, after a fixed first line.
                MessageBox.Show($"Cannot add list member.\n\n{string.Format((_maximumItemsError), m_oPredefinedList.Count, _maximumItems)}",
                                "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return true;
            }

            return false;
        }

        protected override void Dispose(bool Disposing)
        {
            if (Disposing)
            {
                components?.Dispose();
            }

            base.Dispose(Disposing);
        }

        #endregion

        #endregion

        #region Initialize Component
        /// <summary>
        /// Builds and lays out the child controls and wires their events. The list box uses
        /// MultiExtended selection, which the multi-row commands and the shared-options logic rely
        /// on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tipMain = new System.Windows.Forms.ToolTip(this.components);
            this.groupListItems = new System.Windows.Forms.GroupBox();
            this.groupListItemSettings = new System.Windows.Forms.GroupBox();
            this.btRespondentSpecifySettings = new System.Windows.Forms.Button();
            this.ckRespondentSpecify = new System.Windows.Forms.CheckBox();
            this.ckExclusive = new System.Windows.Forms.CheckBox();
            this.btDeleteItem = new System.Windows.Forms.Button();
            this.btEditItem = new System.Windows.Forms.Button();
            this.btAddItem = new System.Windows.Forms.Button();
            this.lbItems = new CSSIListBox();
            this.btPaste = new System.Windows.Forms.Button();
            this.btCut = new System.Windows.Forms.Button();
            this.btCopy = new System.Windows.Forms.Button();
            this.btMoveItemUp = new System.Windows.Forms.Button();
            this.btMoveItemDown = new System.Windows.Forms.Button();
            this.groupListItems.SuspendLayout();
            this.groupListItemSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupListItems
            // 
            this.groupListItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupListItems.Controls.Add(this.groupListItemSettings);
            this.groupListItems.Controls.Add(this.btPaste);
            this.groupListItems.Controls.Add(this.btCut);
            this.groupListItems.Controls.Add(this.btCopy);
            this.groupListItems.Controls.Add(this.btMoveItemUp);
            this.groupListItems.Controls.Add(this.btMoveItemDown);
            this.groupListItems.Controls.Add(this.btDeleteItem);
            this.groupListItems.Controls.Add(this.btEditItem);
            this.groupListItems.Controls.Add(this.btAddItem);
            this.groupListItems.Controls.Add(this.lbItems);
            this.groupListItems.Location = new System.Drawing.Point(0, 0);
            this.groupListItems.Name = "groupListItems";
            this.groupListItems.Size = new System.Drawing.Size(465, 377);
            this.groupListItems.TabIndex = 0;
            this.groupListItems.TabStop = false;
            this.groupListItems.Text = "Predefined List Members";
            // 
            // groupListItemSettings
            // 
            this.groupListItemSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupListItemSettings.Controls.Add(this.btRespondentSpecifySettings);
            this.groupListItemSettings.Controls.Add(this.ckRespondentSpecify);
            this.groupListItemSettings.Controls.Add(this.ckExclusive);
            this.groupListItemSettings.Location = new System.Drawing.Point(8, 272);
            this.groupListItemSettings.Name = "groupListItemSettings";
            this.groupListItemSettings.Size = new System.Drawing.Size(449, 97);
            this.groupListItemSettings.TabIndex = 10;
            this.groupListItemSettings.TabStop = false;
            this.groupListItemSettings.Text = "Settings for Selected List Member(s)";
            // 
            // btRespondentSpecifySettings
            // 
            this.btRespondentSpecifySettings.Location = new System.Drawing.Point(48, 40);
            this.btRespondentSpecifySettings.Name = "btRespondentSpecifySettings";
            this.btRespondentSpecifySettings.Size = new System.Drawing.Size(81, 25);
            this.btRespondentSpecifySettings.TabIndex = 1;
            this.btRespondentSpecifySettings.Text = "Settings...";
            this.btRespondentSpecifySettings.UseVisualStyleBackColor = true;
            this.btRespondentSpecifySettings.Click += new System.EventHandler(this.cmdRespondentSpecifySettings_Click);
            // 
            // ckRespondentSpecify
            // 
            this.ckRespondentSpecify.Location = new System.Drawing.Point(24, 18);
            this.ckRespondentSpecify.Name = "ckRespondentSpecify";
            this.ckRespondentSpecify.Size = new System.Drawing.Size(257, 17);
            this.ckRespondentSpecify.TabIndex = 0;
            this.ckRespondentSpecify.Text = "Respondent Specify (\"Other Specify\")";
            this.ckRespondentSpecify.UseVisualStyleBackColor = true;
            this.ckRespondentSpecify.CheckStateChanged += new System.EventHandler(this.chkRespondentSpecify_CheckStateChanged);
            // 
            // ckExclusive
            // 
            this.ckExclusive.Location = new System.Drawing.Point(24, 72);
            this.ckExclusive.Name = "ckExclusive";
            this.ckExclusive.Size = new System.Drawing.Size(185, 17);
            this.ckExclusive.TabIndex = 2;
            this.ckExclusive.Text = "Exclusive (\"None of the Above\")";
            this.ckExclusive.UseVisualStyleBackColor = true;
            this.ckExclusive.CheckStateChanged += new System.EventHandler(this.chkExclusive_CheckStateChanged);
            // 
            // btDeleteItem
            // 
            this.btDeleteItem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btDeleteItem.Location = new System.Drawing.Point(184, 236);
            this.btDeleteItem.Name = "btDeleteItem";
            this.btDeleteItem.Size = new System.Drawing.Size(81, 25);
            this.btDeleteItem.TabIndex = 3;
            this.btDeleteItem.Text = "Delete";
            this.btDeleteItem.UseVisualStyleBackColor = true;
            this.btDeleteItem.Click += new System.EventHandler(this.cmdDeleteItem_Click);
            // 
            // btEditItem
            // 
            this.btEditItem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btEditItem.Location = new System.Drawing.Point(96, 236);
            this.btEditItem.Name = "btEditItem";
            this.btEditItem.Size = new System.Drawing.Size(81, 25);
            this.btEditItem.TabIndex = 2;
            this.btEditItem.Text = "Edit";
            this.btEditItem.UseVisualStyleBackColor = true;
            this.btEditItem.Click += new System.EventHandler(this.cmdEditItem_Click);
            // 
            // btAddItem
            // 
            this.btAddItem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btAddItem.Location = new System.Drawing.Point(8, 236);
            this.btAddItem.Name = "btAddItem";
            this.btAddItem.Size = new System.Drawing.Size(81, 25);
            this.btAddItem.TabIndex = 1;
            this.btAddItem.Text = "Add...";
            this.btAddItem.UseVisualStyleBackColor = true;
            this.btAddItem.Click += new System.EventHandler(this.cmdAddItem_Click);
            // 
            // lbItems
            // 
            this.lbItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbItems.Location = new System.Drawing.Point(8, 16);
            this.lbItems.Name = "lbItems";
            this.lbItems.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbItems.Size = new System.Drawing.Size(409, 212);
            this.lbItems.TabIndex = 0;
            this.lbItems.SelectedIndexChanged += new System.EventHandler(this.lbItems_SelectedIndexChanged);
            this.lbItems.DoubleClick += new System.EventHandler(this.lbItems_DblClick);
            this.lbItems.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lbItems_KeyDown);
            // 
            // btPaste
            // 
            this.btPaste.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btPaste.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_24;
            this.btPaste.Location = new System.Drawing.Point(424, 96);
            this.btPaste.Name = "btPaste";
            this.btPaste.Size = new System.Drawing.Size(33, 33);
            this.btPaste.TabIndex = 6;
            this.tipMain.SetToolTip(this.btPaste, "Paste list member(s) from the clipboard");
            this.btPaste.UseVisualStyleBackColor = true;
            this.btPaste.Click += new System.EventHandler(this.cmdPaste_Click);
            // 
            // btCut
            // 
            this.btCut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btCut.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_24;
            this.btCut.Location = new System.Drawing.Point(424, 16);
            this.btCut.Name = "btCut";
            this.btCut.Size = new System.Drawing.Size(33, 33);
            this.btCut.TabIndex = 4;
            this.tipMain.SetToolTip(this.btCut, "Cut the selected list member(s)");
            this.btCut.UseVisualStyleBackColor = true;
            this.btCut.Click += new System.EventHandler(this.cmdCut_Click);
            // 
            // btCopy
            // 
            this.btCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btCopy.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_24;
            this.btCopy.Location = new System.Drawing.Point(424, 56);
            this.btCopy.Name = "btCopy";
            this.btCopy.Size = new System.Drawing.Size(33, 33);
            this.btCopy.TabIndex = 5;
            this.tipMain.SetToolTip(this.btCopy, "Copy the selected list member(s)");
            this.btCopy.UseVisualStyleBackColor = true;
            this.btCopy.Click += new System.EventHandler(this.cmdCopy_Click);
            // 
            // btMoveItemUp
            // 
            this.btMoveItemUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btMoveItemUp.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_up_24;
            this.btMoveItemUp.Location = new System.Drawing.Point(424, 156);
            this.btMoveItemUp.Name = "btMoveItemUp";
            this.btMoveItemUp.Size = new System.Drawing.Size(33, 33);
            this.btMoveItemUp.TabIndex = 7;
            this.tipMain.SetToolTip(this.btMoveItemUp, "Move the selected list member(s) up");
            this.btMoveItemUp.UseVisualStyleBackColor = true;
            this.btMoveItemUp.Click += new System.EventHandler(this.cmdMoveItemUp_Click);
            // 
            // btMoveItemDown
            // 
            this.btMoveItemDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btMoveItemDown.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_down_24;
            this.btMoveItemDown.Location = new System.Drawing.Point(424, 196);
            this.btMoveItemDown.Name = "btMoveItemDown";
            this.btMoveItemDown.Size = new System.Drawing.Size(33, 33);
            this.btMoveItemDown.TabIndex = 8;
            this.tipMain.SetToolTip(this.btMoveItemDown, "Move the selected list member(s) down");
            this.btMoveItemDown.UseVisualStyleBackColor = true;
            this.btMoveItemDown.Click += new System.EventHandler(this.cmdMoveItemDown_Click);
            // 
            // PredefinedListControl
            // 
            this.Controls.Add(this.groupListItems);
            this.Name = "PredefinedListControl";
            this.Size = new System.Drawing.Size(465, 377);
            this.groupListItems.ResumeLayout(false);
            this.groupListItemSettings.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
