/*
 * Edits the RandomBlocks collection of a question manager that callers assign through QuestMgr
 * before the form loads. The left list shows one "Set n" row per RandomizedBlock, by position.
 * Selecting exactly one row makes UpdateSelectedSet store that set in m_oSelectedSet, and
 * LoadSelectedSet then fills the right-hand frame with the set's mode and its RandomSequence
 * blocks. UpdateSelectedSet must run before LoadSelectedSet, because the loader reads only the
 * field the first one sets. Button and key handlers write straight to the model objects and then
 * redraw rows from them. m_bResettingConstructedListIndex is shared by the loaders and the combo
 * handler, so programmatic combo changes leave the set untouched.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BRASATEC.Desktop.Wpf.Application;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using WPF.Core;
using BRASATEC.LighthouseStudio.Modules;

namespace BRASATEC.ZaldeVia.Forms
{
    /// <summary>
    /// Dialog for editing the question manager's randomized block sets. Each set either randomizes
    /// its blocks or takes their order from a constructed list. Scripts can drive it through the
    /// controls listed in GetControls.
    /// </summary>
    public class dlgRandomizeBlocks : Form, IJintControlProviderForm
    {

        /// <summary>
        /// Help topic id that Load copies into HelpContextId; the Help button and F1 both show that
        /// topic.
        /// </summary>
        private const string m_strHelpId = "HID_WEB_RANDOMQ";
        /// <summary>
        /// Raised only around code that assigns cboConstructedLists.SelectedIndex, and lowered
        /// straight after, so cboConstructedLists_SelectedIndexChanged returns early for those
        /// changes.
        /// </summary>
        private bool m_bResettingConstructedListIndex = false;

        /// <summary>
        /// Must be assigned through QuestMgr before the form loads, because Load calls
        /// OrderRandomSequences and reads RandomBlocks on it.
        /// </summary>
        private IQuestionManager m_oQuestMgr;
        /// <summary>
        /// The one set being edited, or null when zero or several sets are selected; the block and
        /// mode controls sit inside fraSelectedSet, which LoadSelectedSet hides while this is null.
        /// </summary>
        private RandomizedBlock m_oSelectedSet;
        /// <summary>
        /// Passed on to each frmChooseRandomQuestions picker this dialog opens.
        /// </summary>
        private IDialogService _dialogService;

        /// <summary>
        /// The service is stored before InitializeComponent builds the controls and attaches every
        /// event handler.
        /// </summary>
        public dlgRandomizeBlocks(IDialogService dialogService)
        {
            _dialogService = dialogService;
            InitializeComponent();
        }

        /// <summary>
        /// Gives the dialog the manager whose RandomBlocks it edits in place.
        /// </summary>
        public IQuestionManager QuestMgr
        {
            set { m_oQuestMgr = value; }
            get { return m_oQuestMgr; }
        }

        /// <summary>
        /// Public, but Load overwrites it with m_strHelpId, so a value assigned before the form
        /// loads is replaced.
        /// </summary>
        public string HelpContextId { get; set; }

        private void cboConstructedLists_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This handler also fires when code sets SelectedIndex to -1, and SelectedItem is then
            // null. Callers raise this flag around such resets so the handler does nothing and the
            // set is left unchanged.
            if (m_bResettingConstructedListIndex)
            {
                return;
            }

            // Looks the combo's text up in the ListManager listener; a name with no matching list
            // gives null, which is handled as zero items below.
            PredefinedList oConstructedList = ((ListManager)(GlobalVariablesSingleton.EventManager.GetListener("ListManager"))).GetParentListByName(cboConstructedLists.SelectedItem.ToString());

            // Starts at 0, so an unknown list resizes the set to no blocks.
            int lBlockListCount = 0;

            if (oConstructedList != null)
            {
                lBlockListCount = oConstructedList.Count;
            }

            // The block count follows the list's item count. For example, with 5 blocks and a new
            // list of 3 items, the user is asked whether to drop blocks 4 and 5. A list that is
            // not found counts as 0 items.
            if (lBlockListCount < m_oSelectedSet.Blocks.Count)
            {
                if (MessageBox.Show("The newly selected constructed list has fewer items than the current constructed list.  Would you like " +
                    "to continue and remove blocks greater than number " + lBlockListCount + "?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    // ConstructedList has not been changed yet, so reloading puts the combo back
                    // on the set's previous list.
                    LoadSelectedSet();
                    return;
                }
            }

            // The list name is stored only after the user agrees to the shrink or no shrink was
            // needed.
            m_oSelectedSet.ConstructedList = cboConstructedLists.SelectedItem.ToString();

            // The blocks are resized to the list's item count, so the number of blocks grows or
            // shrinks with the chosen list.
            m_oSelectedSet.Blocks.SetSize(lBlockListCount, true);

            // The list is rebuilt from the resized Blocks; index 0 is chosen only when a row
            // exists, since LoadBlocks needs a valid index or -1.
            LoadBlocks(lBlockListCount > 0 ? 0 : -1);
        }

        /// <summary>
        /// Adds one block in randomize mode by opening the block picker and appending the sequence
        /// it returns.
        /// </summary>
        private void cmdAddBlock_Click(object sender, EventArgs e)
        {
            // In constructed-list mode the block count comes from the list, so blocks can only be
            // added in randomize mode.
            if (optUseConstructedList.Checked)
            {
                MessageBox.Show("Blocks cannot be added when using a constructed list.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The using block disposes the picker on every path, including a cancelled one.
            using (frmChooseRandomQuestions oForm = new frmChooseRandomQuestions(_dialogService))
            {
                // The picker gets a clone of the question manager, so the picker works on a copy
                // rather than on the manager this dialog edits.
                oForm.QuestMgr = m_oQuestMgr.Clone();
                // These settings match the ones cmdEditBlock_Click gives the picker, so adding and
                // editing offer the same choices.
                oForm.AllowSameQuestion = true;
                oForm.SelectSamePage = true;
                oForm.SelectDifferentPages = true;
                oForm.DialogCaption = "Add Block";
                // A new empty sequence is the picker's starting point; on OK the picker's Sequence
                // is what gets appended.
                oForm.Sequence = new RandomSequence();

                // The dialog is shown through JintMethods so that a script can drive the nested
                // dialog as well.
                JintMethods.ShowDialog(oForm, null);

                // The result is read from the form after the call rather than from the value
                // JintMethods.ShowDialog returns.
                if (oForm.DialogResult == DialogResult.OK)
                {
                    // Appended at the end of Blocks, so its index is the row count before
                    // LoadBlocks rebuilds the list.
                    m_oSelectedSet.Blocks.Add(oForm.Sequence);
                    // The old item count equals the new block's index, so the added block ends up
                    // selected.
                    LoadBlocks(lvRandomizations.Items.Count);
                }
            }
        }

        /// <summary>
        /// Appends a new empty set to the model and a matching label, then makes it the only
        /// selected set.
        /// </summary>
        private void cmdAddSet_Click(object sender, EventArgs e)
        {
            // Clearing first means that once the new row is added to the selection, exactly one
            // set is selected, so UpdateSelectedSet picks the new set.
            lvAllSets.SelectedItems.Clear();

            // The new set is built from the study held by GlobalVariablesSingleton.
            RandomizedBlock oNewSet = new RandomizedBlock(GlobalVariablesSingleton.Study);
            m_oQuestMgr.RandomBlocks.Add(oNewSet);

            // The label number is computed before the add, so a list holding 2 sets labels the new
            // one "Set 3". This matches its index, because the model was appended just above.
            int newItemIndex = lvAllSets.Items.Add("Set " + (lvAllSets.Items.Count + 1));
            lvAllSets.SelectedIndices.Add(newItemIndex);

            // Called explicitly so the frame shows the new set even if no selection event reaches
            // the list handlers.
            UpdateSelectedSet();
            LoadSelectedSet();
            // Focus returns to the set list so the Delete key works on the new row.
            lvAllSets.Focus();
        }

        /// <summary>
        /// Assigning DialogResult on a modal form closes it; this handler does not touch the model.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Deletes the selected blocks in randomize mode, or blanks their anchor questions in
        /// constructed-list mode.
        /// </summary>
        private void cmdDeleteBlock_Click(object sender, EventArgs e)
        {
            int lIdx = 0;

            // With nothing selected there is nothing to delete, so the handler only beeps.
            if (GetRandomizationsSelCount() < 1)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            if (optUseConstructedList.Checked)
            {
                if (DialogResult.No == MessageBox.Show("Deleting a block when using " +
                    "a constructed list will only clear the anchor questions " +
                    "associated with the block.\n\nAre you sure you want to delete " +
                    "the selected block(s)?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    return;
                }

                // In constructed-list mode the block count is tied to the list, so blocks are not
                // removed. Only their anchor questions, and the previous values of those
                // questions, are blanked.
                for (lIdx = lvRandomizations.SelectedIndices.Count - 1; lIdx >= 0; lIdx--)
                {
                    int selIndex = lvRandomizations.SelectedIndices[lIdx];

                    // The two anchor cells are cleared in place, so the rows and their selection
                    // stay as they are and no LoadBlocks rebuild is needed.
                    lvRandomizations.Items[selIndex].SubItems[1].Text = "";
                    lvRandomizations.Items[selIndex].SubItems[2].Text = "";

                    m_oSelectedSet.Blocks[selIndex].Question1 = string.Empty;
                    m_oSelectedSet.Blocks[selIndex].Question2 = string.Empty;
                    m_oSelectedSet.Blocks[selIndex].PreviousQuestion1 = string.Empty;
                    m_oSelectedSet.Blocks[selIndex].PreviousQuestion2 = string.Empty;

                }
            }
            else
            {
                if (DialogResult.No == MessageBox.Show("Are you sure you want to delete the selected block(s)?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    return;
                }

                // This walks the selection from the last index to the first. Each removal then
                // leaves the lower indices still to be visited valid. For example, with 1 and 3
                // selected, removing 3 first keeps index 1 pointing at the same block.
                for (lIdx = lvRandomizations.SelectedIndices.Count - 1; lIdx >= 0; lIdx--)
                {
                    m_oSelectedSet.Blocks.RemoveAt(lvRandomizations.SelectedIndices[lIdx]);
                }

                // The deleted rows no longer exist, so the list is rebuilt with no selection.
                LoadBlocks(-1);
            }
        }

        /// <summary>
        /// Deletes every selected set, after one confirmation, from both the model and the list
        /// box.
        /// </summary>
        private void cmdDeleteSet_Click(object sender, EventArgs e)
        {
            int lSelIdx = 0;

            // No selected set means nothing to delete, so the handler only beeps.
            if (GetAllSetsSelCount() < 1)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            if (MessageBox.Show("Are you sure you would like to delete the selected set(s)?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Sets are removed from the highest selected index down, for the same reason as
                // block deletion. The model list and the list box are removed at the same index,
                // so they stay aligned.
                for (lSelIdx = lvAllSets.SelectedIndices.Count - 1; lSelIdx >= 0; lSelIdx--)
                {
                    // Read before the removals on this pass, so the same index is used for the
                    // model and the list box.
                    int selIndex = lvAllSets.SelectedIndices[lSelIdx];

                    m_oQuestMgr.RandomBlocks.RemoveAt(selIndex);
                    lvAllSets.Items.RemoveAt(selIndex);

                    //re-adjust list index
                    for (int i = selIndex; i < lvAllSets.Items.Count; i++)
                    {
                        // Set labels are positional ("Set n" for index n-1). Every label after the
                        // removed one is renumbered so it still matches its RandomBlocks index.
                        lvAllSets.Items[i] = "Set " + (i + 1);
                    }
                }

                // With the selection cleared, UpdateSelectedSet sets m_oSelectedSet to null and
                // LoadSelectedSet hides the set frame.
                lvAllSets.SelectedItems.Clear();
                UpdateSelectedSet();
                LoadSelectedSet();
            }
        }

        /// <summary>
        /// Opens the picker on exactly one selected block and stores the sequence it returns at
        /// that block's index.
        /// </summary>
        private void cmdEditBlock_Click(object sender, EventArgs e)
        {
            if (GetRandomizationsSelCount() < 1)
            {
                MessageBox.Show("Please select a block to edit.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (GetRandomizationsSelCount() > 1)
            {
                MessageBox.Show("Please select only one block to edit.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The picker gets the stored sequence object itself as its Sequence, while QuestMgr is
            // a clone.
            frmChooseRandomQuestions oForm = new frmChooseRandomQuestions(_dialogService)
            {
                QuestMgr = m_oQuestMgr.Clone(),
                AllowSameQuestion = true,
                SelectSamePage = true,
                SelectDifferentPages = true,
                DialogCaption = "Edit Block",
                Sequence = m_oSelectedSet.Blocks[lvRandomizations.SelectedIndices[0]]
            };

            try
            {
                if (JintMethods.ShowDialog(oForm, null) == DialogResult.OK)
                {
                    // The index is read again after the dialog closes and is used both to store
                    // the edited sequence and to reselect it.
                    int lSelIndex = lvRandomizations.SelectedIndices[0];
                    m_oSelectedSet.Blocks[lSelIndex] = oForm.Sequence;
                    LoadBlocks(lSelIndex);
                }
            }
            finally
            {
                // The finally block disposes the picker even if showing it throws.
                oForm?.Dispose();
            }

        }

        /// <summary>
        /// Shows the topic named by HelpContextId, which Load set from m_strHelpId.
        /// </summary>
        private void cmdHelp_Click(object sender, EventArgs e)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);
        }

        /// <summary>
        /// Moves every selected block one place down, keeping the selection on the moved blocks.
        /// </summary>
        private void cmdMoveItemDown_Click(object sender, EventArgs e)
        {
            int lSelIdx = 0;
            int lSelCount = 0;
            int[] lListIds = null;

            // An empty list, no selection, or a selected last row each stop the move with a beep.
            if (lvRandomizations.Items.Count == 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            if (GetRandomizationsSelCount() == 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            // If the last row is selected, the whole move is refused rather than moving only the
            // other selected blocks.
            if (lvRandomizations.Items[lvRandomizations.Items.Count - 1].Selected == true)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            lSelCount = lvRandomizations.SelectedIndices.Count;
            lListIds = new int[lSelCount];
            // The selected indices are copied first because changing Selected inside the loop
            // changes SelectedIndices while it is being walked.
            lvRandomizations.SelectedIndices.CopyTo(lListIds, 0);

            // Moving down goes from the bottom-most selection up. That way a moved block never
            // lands on a selected block that has not moved yet. For example, with 2 and 3
            // selected, 3 moves to 4, then 2 moves to 3. The last-item check above guarantees that
            // idIndex + 1 exists.
            for (lSelIdx = lSelCount - 1; lSelIdx >= 0; lSelIdx--)
            {
                // The index comes from the copy taken before any selection changed.
                int idIndex = lListIds[lSelIdx];
                m_oSelectedSet.Blocks.MoveDown(idIndex);
                // Both rows are redrawn from Blocks, so their text shows the blocks now stored at
                // the two indices.
                RefreshBlock(idIndex);
                RefreshBlock(idIndex + 1);

                // The selection follows the block to its new row, so repeated clicks keep moving
                // the same blocks.
                lvRandomizations.Items[idIndex].Selected = false;
                lvRandomizations.Items[idIndex + 1].Selected = true;
                lvRandomizations.Items[idIndex + 1].EnsureVisible();
            }
        }

        /// <summary>
        /// Moves every selected block one place up, keeping the selection on the moved blocks.
        /// </summary>
        private void cmdMoveItemUp_Click(object sender, EventArgs e)
        {
            int lSelIdx = 0;
            int lSelCount = 0;
            int[] lListIds = null;

            if (lvRandomizations.Items.Count == 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            if (GetRandomizationsSelCount() == 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            // If the first row is selected, the whole move is refused and nothing moves.
            if (lvRandomizations.Items[0].Selected == true)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            lSelCount = lvRandomizations.SelectedIndices.Count;
            lListIds = new int[lSelCount];
            // The indices are copied for the same reason as in cmdMoveItemDown_Click: the loop
            // changes Selected.
            lvRandomizations.SelectedIndices.CopyTo(lListIds, 0);

            // Moving up goes from the top-most selection down, mirroring the move-down order. The
            // first-item check above guarantees that idIndex - 1 exists.
            for (lSelIdx = 0; lSelIdx < lSelCount; lSelIdx++)
            {
                int idIndex = lListIds[lSelIdx];
                m_oSelectedSet.Blocks.MoveUp(idIndex);
                // The old and new rows are both redrawn from Blocks.
                RefreshBlock(idIndex);
                RefreshBlock(idIndex - 1);
                lvRandomizations.Items[idIndex].Selected = false;
                lvRandomizations.Items[idIndex - 1].Selected = true;
                lvRandomizations.Items[idIndex - 1].EnsureVisible();
            }
        }

        /// <summary>
        /// Closes the modal dialog with OK; edits were already written to the model as they were
        /// made.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Fills the dialog from QuestMgr; QuestMgr must be non-null here.
        /// </summary>
        private void dlgRandomizeBlocks_Load(object sender, EventArgs e)
        {
            //set up the control variables
            HelpContextId = m_strHelpId;
            // Sequences are ordered before the "Set n" labels are built, so each label matches the
            // set's index in RandomBlocks.
            m_oQuestMgr.OrderRandomSequences();

            //initialize the all randomizations list
            for (int i = 0; i < QuestMgr.RandomBlocks.Count; i++)
            {
                // Labels are 1-based, so RandomBlocks index 0 appears as "Set 1".
                lvAllSets.Items.Add("Set " + (i + 1));
            }

            //initialize the constructed lists
            InitConstructedListsCombo();

            //select the first set
            if (lvAllSets.Items.Count > 0)
            {
                // Only the first set is selected when any exist; with no sets, the frame is hidden
                // by the calls below.
                lvAllSets.SelectedIndices.Add(0);
            }

            //initialize the selected set
            UpdateSelectedSet();
            // Called explicitly so the first set is shown even if adding the selection raised no
            // event.
            LoadSelectedSet();
        }

        /// <summary>
        /// Click and SelectedIndexChanged both reload the selected set, so one click may load it
        /// twice; each load rebuilds the same state.
        /// </summary>
        private void lvAllSets_Click(object Sender, EventArgs e)
        {
            UpdateSelectedSet();
            LoadSelectedSet();
        }

        private void lvAllSets_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateSelectedSet();
            LoadSelectedSet();
        }

        /// <summary>
        /// Pressing Delete in the set list deletes the selected sets.
        /// </summary>
        private void lvAllSets_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // The Delete key follows the same path as the button, including the confirmation
                // prompt.
                cmdDeleteSet_Click(cmdDeleteSet, new System.EventArgs());
            }
        }

        /// <summary>
        /// Opens the edit picker for the double-clicked block.
        /// </summary>
        private void lvRandomizations_DoubleClick(object sender, EventArgs e)
        {
            // A double-click edits the block through the button's handler, so the single-selection
            // checks still apply.
            cmdEditBlock_Click(cmdEditBlock, new System.EventArgs());
        }


        /// <summary>
        /// Pressing Delete in the block list deletes or blanks the selected blocks.
        /// </summary>
        private void lvRandomizations_KeyDown(object eventSender, KeyEventArgs eventArgs)
        {
            if (eventArgs.KeyCode == Keys.Delete)
            {
                // The Delete key follows the same path as the button, including the mode-specific
                // prompt.
                cmdDeleteBlock_Click(cmdDeleteBlock, new EventArgs());
            }
        }

        /// <summary>
        /// CheckedChanged fires both when the button is checked and when it is unchecked; only the
        /// checked case changes anything.
        /// </summary>
        private void optRandomize_CheckedChanged(object sender, EventArgs e)
        {
            if (optRandomize.Checked)
            {
                // Also runs when LoadSelectedSet checks this button for a randomized set, and then
                // writes back the value the set already has.
                m_oSelectedSet.Randomize = true;

                // Clearing the combo with the flag raised keeps the set's stored constructed list
                // name as it is. The flag stops the change handler from writing to the set.
                m_bResettingConstructedListIndex = true;
                cboConstructedLists.SelectedIndex = -1;
                m_bResettingConstructedListIndex = false;
                // The combo is disabled so no list can be picked while the set randomizes.
                cboConstructedLists.Enabled = false;
            }
        }

        /// <summary>
        /// Also runs when LoadSelectedSet checks this button. LoadSelectedSet selects the combo
        /// first, so the name read here is the one just selected, or empty if the stored name was
        /// not among the combo items.
        /// </summary>
        private void optUseConstructedList_CheckedChanged(object sender, EventArgs e)
        {
            if (optUseConstructedList.Checked)
            {
                // Switching to constructed-list mode does not resize Blocks; the block count
                // changes only when a list is picked in the combo.
                m_oSelectedSet.Randomize = false;
                cboConstructedLists.Enabled = true;
                // The set stores an empty name when no list is chosen yet.
                m_oSelectedSet.ConstructedList = cboConstructedLists.SelectedItem == null ? "" : cboConstructedLists.SelectedItem.ToString();
            }
        }

        /// <summary>
        /// Answers F1 with the same topic as the Help button; Handled stops the request from going
        /// further.
        /// </summary>
        private void dlgRandomizeBlocks_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);
            hlpevent.Handled = true;
        }

        //get the number of selected items in the all sets listviews
        //preconditions: none
        //postconditions: returns the number of selected items
        private int GetAllSetsSelCount()
        {
            return lvAllSets.SelectedIndices.Count;
        }

        //get the number of selected items in the randomizations listview
        //preconditions: none
        //postconditions: returns the number of selected items
        private int GetRandomizationsSelCount()
        {
            return lvRandomizations.SelectedIndices.Count;
        }

        //initialize the list containing the constructed lists in the question manager
        //preconditions: care must be taken to ensure that the appropriate constructed lists exist in the collection
        //postconditions: adds the list manager constructed lists to the cbo list control
        private void InitConstructedListsCombo()
        {
            // The same ListManager listener that the combo handler queries by name.
            ListManager oListMgr = (ListManager)GlobalVariablesSingleton.EventManager.GetListener("ListManager");

            for (int lConListCount = 0; lConListCount < oListMgr.Count; lConListCount++)
            {
                // Only lists of type Constructed are offered.
                if (oListMgr[lConListCount].ListType == QListType.Constructed)
                {
                    // Plain string names are added, in ListManager order; LoadSelectedSet matches
                    // them against the set's ConstructedList with Equals.
                    cboConstructedLists.Items.Add(oListMgr[lConListCount].Name);
                }
            }
        }

        //refresh the given block list
        //preconditions: the block needs to be refreshed
        //postconditions: the block is refreshed
        private void RefreshBlock(int lSelectedIdx)
        {
            // Redraws one row from the block at the same index; both indices must be valid for
            // Blocks and for the list.
            RandomSequence oSeq = m_oSelectedSet.Blocks[lSelectedIdx];

            ListViewItem oItem = lvRandomizations.Items[lSelectedIdx];

            // The row's subitems are rebuilt from the model so the row matches the block now
            // stored at this index after a move.
            oItem.SubItems.Clear();
            // The number column holds the 1-based position, as in LoadBlocks, so a moved row keeps
            // its position number.
            oItem.SubItems.Add((lSelectedIdx + 1).ToString());
            oItem.SubItems.Add(oSeq.Question1);
            oItem.SubItems.Add(oSeq.Question2);
        }

        /// <summary>
        /// Replaces every row with one per block in m_oSelectedSet.Blocks (1-based number, anchor
        /// question 1, anchor question 2) and selects the row at lSelectedIdx, or none for -1.
        /// </summary>
        private void LoadBlocks(int lSelectedIdx)
        {
            RandomSequence oSeq = null;
            ListViewItem oItem = null;

            // All rows are dropped first, so row i always matches Blocks[i] after the loop.
            lvRandomizations.Items.Clear();

            for (int ldx = 0; ldx < m_oSelectedSet.Blocks.Count; ldx++)
            {
                oSeq = m_oSelectedSet.Blocks[ldx];
                oItem = lvRandomizations.Items.Add((ldx + 1).ToString());
                oItem.SubItems.Add(oSeq.Question1);
                oItem.SubItems.Add(oSeq.Question2);
                // Only the row at lSelectedIdx is marked selected; every other row is left
                // unselected.
                oItem.Selected = ldx == lSelectedIdx;
            }

            // -1 means no block is selected. Any other value must be a valid index into Blocks, or
            // the EnsureVisible call throws.
            if (lSelectedIdx == -1)
            {
                lvRandomizations.SelectedItems.Clear();
            }
            else
            {
                // The row is scrolled into view before it is selected.
                lvRandomizations.Items[lSelectedIdx].EnsureVisible();
                lvRandomizations.Items[lSelectedIdx].Selected = true;
            }
        }

        /// <summary>
        /// Shows m_oSelectedSet in the frame, or hides the frame when it is null; it reads only
        /// that field, so UpdateSelectedSet must run first.
        /// </summary>
        private void LoadSelectedSet()
        {
            if (m_oSelectedSet != null)
            {
                fraSelectedSet.Visible = true;


                //temporarily reset the combobox so that we don't trigger unwanted events
                m_bResettingConstructedListIndex = true;
                // The combo is cleared before the radio buttons are set, so a list chosen for the
                // previously shown set does not carry over. The flag keeps the clear from being
                // treated as a user change.
                cboConstructedLists.SelectedIndex = -1;
                m_bResettingConstructedListIndex = false;



                // The radio buttons are the only place the mode is shown; checking one runs its
                // CheckedChanged handler.
                if (m_oSelectedSet.Randomize)
                {
                    optRandomize.Checked = true;
                }
                else
                {
                    // Finds the combo item equal to the stored list name and selects it with the
                    // flag raised, so the combo handler does not resize the blocks.
                    for (int ldx = 0; ldx < cboConstructedLists.Items.Count; ldx++)
                    {
                        // If the stored list name is not among the combo items, the combo stays
                        // empty. The set then still shows constructed-list mode.
                        if (cboConstructedLists.Items[ldx].Equals(m_oSelectedSet.ConstructedList))
                        {
                            m_bResettingConstructedListIndex = true;
                            cboConstructedLists.SelectedIndex = ldx;
                            m_bResettingConstructedListIndex = false;
                            break;
                        }
                    }

                    // Checked after the combo is set, because this button's handler copies the
                    // combo's selection into the set.
                    optUseConstructedList.Checked = true;
                }
                // The first block is selected when one exists. For an empty set, nothing is
                // selected.
                if (m_oSelectedSet.Blocks.Count > 0)
                {
                    // Blocks are reloaded on every set switch, so rows from the previously shown
                    // set never remain.
                    LoadBlocks(0);
                }
                else
                {
                    LoadBlocks(-1);
                }


            }
            else
            {
                fraSelectedSet.Visible = false;
            }
        }

        /// <summary>
        /// Maps the single selected row to RandomBlocks by index; this relies on row i always
        /// showing RandomBlocks[i].
        /// </summary>
        private void UpdateSelectedSet()
        {
            // Only a single selected set is edited. No selection, or several selected sets (the
            // list allows extended selection), gives null, and LoadSelectedSet then hides the set
            // frame.
            if (GetAllSetsSelCount() == 1)
            {
                m_oSelectedSet = m_oQuestMgr.RandomBlocks[lvAllSets.SelectedIndices[0]];
            }
            else
            {
                m_oSelectedSet = null;
            }
        }

        #region IJintControlProviderForm Members

        /// <summary>
        /// Scripts find controls by these string names, so renaming one breaks any script that uses
        /// it.
        /// </summary>
        public IEnumerable<IJintControl> GetControls()
        {
            // The dialog itself is exposed to scripts as "FormRandomizeBlocks".
            yield return new JintWinFormsForm(this, "FormRandomizeBlocks");

            // Sets
            yield return new JintWinFormsListBox<JintWinFormsListView>(lvAllSets, "ListViewSets");
            // The set buttons are exposed under these names; scripts pressing them get the same
            // prompts as a user.
            yield return new JintWinFormsButton(cmdAddSet, "ButtonAddSet");
            yield return new JintWinFormsButton(cmdDeleteSet, "ButtonDeleteSet");

            // Blocks
            yield return new JintWinFormsListView(lvRandomizations, "ListViewBlocks");
            yield return new JintWinFormsButton(cmdAddBlock, "ButtonAddBlock");
            yield return new JintWinFormsButton(cmdEditBlock, "ButtonEditBlock");
            yield return new JintWinFormsButton(cmdDeleteBlock, "ButtonDeleteBlock");
            yield return new JintWinFormsButton(cmdMoveItemUp, "ButtonMoveBlockUp");
            yield return new JintWinFormsButton(cmdMoveItemDown, "ButtonMoveBlockDown");
            yield return new JintWinFormsRadioButton(optRandomize, "RadioRandomize");
            yield return new JintWinFormsRadioButton(optUseConstructedList, "RadioUseConstructedList");
            yield return new JintWinFormsComboBox(cboConstructedLists, "ComboboxConstructedList");

            // The Help, OK and Cancel buttons are exposed last; scripts can close the dialog
            // through OK or Cancel.
            yield return new JintWinFormsButton(cmdHelp, "ButtonHelp");
            yield return new JintWinFormsButton(cmdOK, "ButtonOK");
            yield return new JintWinFormsButton(cmdCancel, "ButtonCancel");
        }

        /// <summary>
        /// Lets script code show the dialog modally through the interface; this forwards to
        /// Form.ShowDialog.
        /// </summary>
        DialogResult IJintControlProviderForm.ShowDialog()
        {
            return ShowDialog();
        }

        /// <summary>
        /// Same as above, with an owner window passed on to Form.ShowDialog.
        /// </summary>
        DialogResult IJintControlProviderForm.ShowDialog(IWin32Window parent)
        {
            return ShowDialog(parent);
        }

        /// <summary>
        /// Returns the form's Name, which InitializeComponent sets to "dlgRandomizeBlocks".
        /// </summary>
        string IJintControlProvider.Name
        {
            get { return Name; }
        }

        #endregion IJintControlProviderForm Members



        #region Designer

        /// <summary>
        /// When disposing, the components container is disposed along with the form; it holds
        /// ToolTipMain.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            if (Disposing)
            {
                if ((components != null))
                {
                    components.Dispose();
                }
            }
            base.Dispose(Disposing);
        }

        /// <summary>
        /// The three columns of lvRandomizations: position number, anchor question 1 and anchor
        /// question 2.
        /// </summary>
        private System.Windows.Forms.ColumnHeader _lvRandomizations_ColumnHeader_1;
        private System.Windows.Forms.ColumnHeader _lvRandomizations_ColumnHeader_2;
        private System.Windows.Forms.ColumnHeader _lvRandomizations_ColumnHeader_3;
        private System.Windows.Forms.Label lblBlocks;
        private System.Windows.Forms.Label lblSets;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        private System.Windows.Forms.ToolTip ToolTipMain;
        private System.Windows.Forms.Button cmdHelp;
        /// <summary>
        /// A ListBox with MultiExtended selection, so several sets can be selected at once for
        /// deletion.
        /// </summary>
        private System.Windows.Forms.ListBox lvAllSets;
        private System.Windows.Forms.ComboBox cboConstructedLists;
        private System.Windows.Forms.RadioButton optUseConstructedList;
        private System.Windows.Forms.RadioButton optRandomize;
        private System.Windows.Forms.Button cmdMoveItemDown;
        private System.Windows.Forms.Button cmdMoveItemUp;
        private System.Windows.Forms.Button cmdAddBlock;
        private System.Windows.Forms.Button cmdDeleteBlock;
        private System.Windows.Forms.Button cmdEditBlock;
        /// <summary>
        /// Details-view ListView with full-row selection; its selection stays visible when it loses
        /// focus.
        /// </summary>
        private System.Windows.Forms.ListView lvRandomizations;
        /// <summary>
        /// Holds every control for the selected set; LoadSelectedSet hides it when no single set is
        /// selected.
        /// </summary>
        private System.Windows.Forms.GroupBox fraSelectedSet;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdAddSet;
        private System.Windows.Forms.Button cmdDeleteSet;
        /// <summary>
        /// Container that InitializeComponent creates and Dispose disposes; ToolTipMain is created
        /// inside it.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Creates and lays out the controls and attaches every handler in this class, including
        /// Load and HelpRequested, so the dialog's behavior depends on this wiring.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.cmdHelp = new System.Windows.Forms.Button();
            this.cmdMoveItemDown = new System.Windows.Forms.Button();
            this.cmdMoveItemUp = new System.Windows.Forms.Button();
            this.lvAllSets = new System.Windows.Forms.ListBox();
            this.fraSelectedSet = new System.Windows.Forms.GroupBox();
            this.cboConstructedLists = new System.Windows.Forms.ComboBox();
            this.optUseConstructedList = new System.Windows.Forms.RadioButton();
            this.optRandomize = new System.Windows.Forms.RadioButton();
            this.cmdAddBlock = new System.Windows.Forms.Button();
            this.cmdDeleteBlock = new System.Windows.Forms.Button();
            this.cmdEditBlock = new System.Windows.Forms.Button();
            this.lvRandomizations = new System.Windows.Forms.ListView();
            this._lvRandomizations_ColumnHeader_1 = new System.Windows.Forms.ColumnHeader();
            this._lvRandomizations_ColumnHeader_2 = new System.Windows.Forms.ColumnHeader();
            this._lvRandomizations_ColumnHeader_3 = new System.Windows.Forms.ColumnHeader();
            this.lblBlocks = new System.Windows.Forms.Label();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdAddSet = new System.Windows.Forms.Button();
            this.cmdDeleteSet = new System.Windows.Forms.Button();
            this.lblSets = new System.Windows.Forms.Label();
            this.fraSelectedSet.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdHelp
            // 
            this.cmdHelp.BackColor = System.Drawing.SystemColors.Control;
            this.cmdHelp.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdHelp.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_16;
            this.cmdHelp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdHelp.Location = new System.Drawing.Point(8, 344);
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdHelp.Size = new System.Drawing.Size(25, 25);
            this.cmdHelp.TabIndex = 3;
            this.cmdHelp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdHelp, "Help");
            this.cmdHelp.UseVisualStyleBackColor = true;
            this.cmdHelp.Click += new System.EventHandler(this.cmdHelp_Click);
            // 
            // cmdMoveItemDown
            // 
            this.cmdMoveItemDown.BackColor = System.Drawing.SystemColors.Control;
            this.cmdMoveItemDown.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdMoveItemDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdMoveItemDown.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_down_24;
            this.cmdMoveItemDown.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdMoveItemDown.Location = new System.Drawing.Point(376, 176);
            this.cmdMoveItemDown.Name = "cmdMoveItemDown";
            this.cmdMoveItemDown.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdMoveItemDown.Size = new System.Drawing.Size(33, 33);
            this.cmdMoveItemDown.TabIndex = 7;
            this.cmdMoveItemDown.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdMoveItemDown, "Move the selected block(s) down");
            this.cmdMoveItemDown.UseVisualStyleBackColor = true;
            this.cmdMoveItemDown.Click += new System.EventHandler(this.cmdMoveItemDown_Click);
            // 
            // cmdMoveItemUp
            // 
            this.cmdMoveItemUp.BackColor = System.Drawing.SystemColors.Control;
            this.cmdMoveItemUp.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdMoveItemUp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdMoveItemUp.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_up_24;
            this.cmdMoveItemUp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdMoveItemUp.Location = new System.Drawing.Point(376, 136);
            this.cmdMoveItemUp.Name = "cmdMoveItemUp";
            this.cmdMoveItemUp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdMoveItemUp.Size = new System.Drawing.Size(33, 33);
            this.cmdMoveItemUp.TabIndex = 6;
            this.cmdMoveItemUp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdMoveItemUp, "Move the selected block(s) up");
            this.cmdMoveItemUp.UseVisualStyleBackColor = true;
            this.cmdMoveItemUp.Click += new System.EventHandler(this.cmdMoveItemUp_Click);
            //
            // lvAllSets
            //
            this.lvAllSets.Location = new System.Drawing.Point(8, 24);
            this.lvAllSets.Name = "lvAllSets";
            this.lvAllSets.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lvAllSets.Size = new System.Drawing.Size(185, 277);
            this.lvAllSets.TabIndex = 0;
            this.lvAllSets.Click += new System.EventHandler(this.lvAllSets_Click);
            this.lvAllSets.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvAllSets_KeyDown);
            this.lvAllSets.SelectedIndexChanged += new System.EventHandler(this.lvAllSets_SelectedIndexChanged);
            //
            // fraSelectedSet
            // 
            this.fraSelectedSet.Controls.Add(this.cboConstructedLists);
            this.fraSelectedSet.Controls.Add(this.optUseConstructedList);
            this.fraSelectedSet.Controls.Add(this.optRandomize);
            this.fraSelectedSet.Controls.Add(this.cmdMoveItemDown);
            this.fraSelectedSet.Controls.Add(this.cmdMoveItemUp);
            this.fraSelectedSet.Controls.Add(this.cmdAddBlock);
            this.fraSelectedSet.Controls.Add(this.cmdDeleteBlock);
            this.fraSelectedSet.Controls.Add(this.cmdEditBlock);
            this.fraSelectedSet.Controls.Add(this.lvRandomizations);
            this.fraSelectedSet.Controls.Add(this.lblBlocks);
            this.fraSelectedSet.Location = new System.Drawing.Point(208, 16);
            this.fraSelectedSet.Name = "fraSelectedSet";
            this.fraSelectedSet.Size = new System.Drawing.Size(481, 289);
            this.fraSelectedSet.TabIndex = 2;
            this.fraSelectedSet.TabStop = false;
            this.fraSelectedSet.Text = "Selected Set";
            // 
            // cboConstructedLists
            // 
            this.cboConstructedLists.BackColor = System.Drawing.SystemColors.Window;
            this.cboConstructedLists.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboConstructedLists.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboConstructedLists.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboConstructedLists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboConstructedLists.Location = new System.Drawing.Point(144, 250);
            this.cboConstructedLists.Name = "cboConstructedLists";
            this.cboConstructedLists.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboConstructedLists.Size = new System.Drawing.Size(225, 21);
            this.cboConstructedLists.TabIndex = 2;
            this.cboConstructedLists.SelectedIndexChanged += new System.EventHandler(this.cboConstructedLists_SelectedIndexChanged);
            // 
            // optUseConstructedList
            // 
            this.optUseConstructedList.BackColor = System.Drawing.SystemColors.Control;
            this.optUseConstructedList.Cursor = System.Windows.Forms.Cursors.Default;
            this.optUseConstructedList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optUseConstructedList.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optUseConstructedList.Location = new System.Drawing.Point(16, 248);
            this.optUseConstructedList.Name = "optUseConstructedList";
            this.optUseConstructedList.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optUseConstructedList.Size = new System.Drawing.Size(129, 25);
            this.optUseConstructedList.TabIndex = 1;
            this.optUseConstructedList.TabStop = true;
            this.optUseConstructedList.Text = "Use Constructed List";
            this.optUseConstructedList.UseVisualStyleBackColor = true;
            this.optUseConstructedList.CheckedChanged += new System.EventHandler(this.optUseConstructedList_CheckedChanged);
            // 
            // optRandomize
            // 
            this.optRandomize.BackColor = System.Drawing.SystemColors.Control;
            this.optRandomize.Cursor = System.Windows.Forms.Cursors.Default;
            this.optRandomize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optRandomize.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optRandomize.Location = new System.Drawing.Point(16, 224);
            this.optRandomize.Name = "optRandomize";
            this.optRandomize.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optRandomize.Size = new System.Drawing.Size(241, 25);
            this.optRandomize.TabIndex = 0;
            this.optRandomize.TabStop = true;
            this.optRandomize.Text = "Randomize";
            this.optRandomize.UseVisualStyleBackColor = true;
            this.optRandomize.CheckedChanged += new System.EventHandler(this.optRandomize_CheckedChanged);
            // 
            // cmdAddBlock
            // 
            this.cmdAddBlock.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAddBlock.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdAddBlock.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdAddBlock.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAddBlock.Location = new System.Drawing.Point(376, 40);
            this.cmdAddBlock.Name = "cmdAddBlock";
            this.cmdAddBlock.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdAddBlock.Size = new System.Drawing.Size(89, 25);
            this.cmdAddBlock.TabIndex = 3;
            this.cmdAddBlock.Text = "Add Block...";
            this.cmdAddBlock.UseVisualStyleBackColor = true;
            this.cmdAddBlock.Click += new System.EventHandler(this.cmdAddBlock_Click);
            // 
            // cmdDeleteBlock
            // 
            this.cmdDeleteBlock.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDeleteBlock.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdDeleteBlock.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdDeleteBlock.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdDeleteBlock.Location = new System.Drawing.Point(376, 104);
            this.cmdDeleteBlock.Name = "cmdDeleteBlock";
            this.cmdDeleteBlock.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdDeleteBlock.Size = new System.Drawing.Size(89, 25);
            this.cmdDeleteBlock.TabIndex = 5;
            this.cmdDeleteBlock.Text = "Delete Block";
            this.cmdDeleteBlock.UseVisualStyleBackColor = true;
            this.cmdDeleteBlock.Click += new System.EventHandler(this.cmdDeleteBlock_Click);
            // 
            // cmdEditBlock
            // 
            this.cmdEditBlock.BackColor = System.Drawing.SystemColors.Control;
            this.cmdEditBlock.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdEditBlock.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdEditBlock.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdEditBlock.Location = new System.Drawing.Point(376, 72);
            this.cmdEditBlock.Name = "cmdEditBlock";
            this.cmdEditBlock.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdEditBlock.Size = new System.Drawing.Size(89, 25);
            this.cmdEditBlock.TabIndex = 4;
            this.cmdEditBlock.Text = "Edit Block...";
            this.cmdEditBlock.UseVisualStyleBackColor = true;
            this.cmdEditBlock.Click += new System.EventHandler(this.cmdEditBlock_Click);
            // 
            // lvRandomizations
            // 
            this.lvRandomizations.BackColor = System.Drawing.SystemColors.Window;
            this.lvRandomizations.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this._lvRandomizations_ColumnHeader_1, this._lvRandomizations_ColumnHeader_2, this._lvRandomizations_ColumnHeader_3 });
            this.lvRandomizations.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lvRandomizations.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lvRandomizations.FullRowSelect = true;
            this.lvRandomizations.HideSelection = false;
            this.lvRandomizations.Location = new System.Drawing.Point(16, 40);
            this.lvRandomizations.Name = "lvRandomizations";
            this.lvRandomizations.Size = new System.Drawing.Size(353, 177);
            this.lvRandomizations.TabIndex = 9;
            this.lvRandomizations.UseCompatibleStateImageBehavior = false;
            this.lvRandomizations.View = System.Windows.Forms.View.Details;
            this.lvRandomizations.DoubleClick += new System.EventHandler(this.lvRandomizations_DoubleClick);
            this.lvRandomizations.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvRandomizations_KeyDown);
            // 
            // _lvRandomizations_ColumnHeader_1
            // 
            this._lvRandomizations_ColumnHeader_1.Text = "#";
            this._lvRandomizations_ColumnHeader_1.Width = 22;
            // 
            // _lvRandomizations_ColumnHeader_2
            // 
            this._lvRandomizations_ColumnHeader_2.Text = "Anchor Question 1";
            this._lvRandomizations_ColumnHeader_2.Width = 163;
            // 
            // _lvRandomizations_ColumnHeader_3
            // 
            this._lvRandomizations_ColumnHeader_3.Text = "Anchor Question 2";
            this._lvRandomizations_ColumnHeader_3.Width = 154;
            // 
            // lblBlocks
            // 
            this.lblBlocks.BackColor = System.Drawing.SystemColors.Control;
            this.lblBlocks.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblBlocks.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBlocks.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblBlocks.Location = new System.Drawing.Point(16, 24);
            this.lblBlocks.Name = "lblBlocks";
            this.lblBlocks.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblBlocks.Size = new System.Drawing.Size(337, 17);
            this.lblBlocks.TabIndex = 0;
            this.lblBlocks.Text = "Blocks";
            // 
            // cmdOK
            // 
            this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOK.Location = new System.Drawing.Point(504, 344);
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
            this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCancel.Location = new System.Drawing.Point(600, 344);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 5;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdAddSet
            // 
            this.cmdAddSet.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAddSet.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdAddSet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdAddSet.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAddSet.Location = new System.Drawing.Point(8, 312);
            this.cmdAddSet.Name = "cmdAddSet";
            this.cmdAddSet.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdAddSet.Size = new System.Drawing.Size(89, 25);
            this.cmdAddSet.TabIndex = 1;
            this.cmdAddSet.Text = "Add Set";
            this.cmdAddSet.UseVisualStyleBackColor = true;
            this.cmdAddSet.Click += new System.EventHandler(this.cmdAddSet_Click);
            // 
            // cmdDeleteSet
            // 
            this.cmdDeleteSet.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDeleteSet.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdDeleteSet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdDeleteSet.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdDeleteSet.Location = new System.Drawing.Point(104, 312);
            this.cmdDeleteSet.Name = "cmdDeleteSet";
            this.cmdDeleteSet.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdDeleteSet.Size = new System.Drawing.Size(89, 25);
            this.cmdDeleteSet.TabIndex = 2;
            this.cmdDeleteSet.Text = "Delete Set";
            this.cmdDeleteSet.UseVisualStyleBackColor = true;
            this.cmdDeleteSet.Click += new System.EventHandler(this.cmdDeleteSet_Click);
            // 
            // lblSets
            // 
            this.lblSets.BackColor = System.Drawing.SystemColors.Control;
            this.lblSets.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblSets.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSets.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSets.Location = new System.Drawing.Point(8, 8);
            this.lblSets.Name = "lblSets";
            this.lblSets.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblSets.Size = new System.Drawing.Size(153, 17);
            this.lblSets.TabIndex = 0;
            this.lblSets.Text = "All Sets";
            // 
            // dlgRandomizeBlocks
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(699, 380);
            this.ControlBox = false;
            this.Controls.Add(this.cmdHelp);
            this.Controls.Add(this.lvAllSets);
            this.Controls.Add(this.fraSelectedSet);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdAddSet);
            this.Controls.Add(this.cmdDeleteSet);
            this.Controls.Add(this.lblSets);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dlgRandomizeBlocks";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Randomize Blocks";
            this.Load += new System.EventHandler(this.dlgRandomizeBlocks_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.dlgRandomizeBlocks_HelpRequested);
            this.fraSelectedSet.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
