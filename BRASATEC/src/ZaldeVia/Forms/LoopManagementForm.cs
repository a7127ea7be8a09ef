/*
 * Shows the question manager's loops in a four-column list view and lets the user add, edit,
 * delete, reorder, cut, copy and paste them. Only OK writes the rows back into
 * QuestionManager.Loops, and it writes them in display order. The caller must set QuestionManager
 * before the form loads. NameManager and ListManager must also be set before the add, edit,
 * delete, cut or paste paths run. Each row's Tag holds its Loop object, which Save, the clipboard
 * handlers and the edit path all read. Add and edit swap the registered list, name, question,
 * MaxDiff and ACBC managers for clones while the edit dialog is open, keeping the clones on OK and
 * registering the originals again on cancel. NameManager is kept in step with the rows: delete and
 * cut release names, while add, edit and paste register them.
 */
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.BRASATECAnalysis.Classes;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Forms
{
    /// <summary>
    /// Implementing the script provider interfaces lets script code reach this form and its
    /// controls by fixed names, through GetControls and the explicit members at the end of the
    /// class.
    /// </summary>
    public class LoopManagementForm : BRASATECMemoryForm, AldeTix.Wcf.Interfaces.IJintControlProviderForm, AldeTix.Wcf.Interfaces.IJintControlProvider
    {
        private IContainer components;

        /// <summary>
        /// Each row holds the loop name as its text, then list name, anchor question 1 and anchor
        /// question 2 as subitems 1 to 3, with the Loop itself in Tag. The edit path writes
        /// subitems by these indexes.
        /// </summary>
        private ListView lvLoops;
        private ColumnHeader columnLoopName;
        private ColumnHeader columnListName;
        private ColumnHeader columnAnchor1;
        private ColumnHeader columnAnchor2;
        private Button cmdAdd;
        private Button cmdEdit;
        private Button cmdDelete;
        private Button cmdCancel;
        private Button cmdOK;
        private Button cmdCut;
        private Button cmdPaste;
        private Button cmdCopy;
        private Button cmdUp;
        private Button cmdDown;
        /// <summary>
        /// These are suffixes for per-column width settings, joined to the form's Name. For
        /// example, the loop name column is stored under "LoopManagementForm.namecol".
        /// </summary>
        private const string m_strNameColKey = "namecol";
        private const string m_strListColKey = "listnamecol";
        private const string m_strAnchor1ColKey = "anchor1col";
        private const string m_strAnchor2ColKey = "anchor2col";

        /// <summary>
        /// Set in Load, then read by both the F1 key handler and the HelpRequested handler.
        /// </summary>
        public string HelpContextId { get; set; }

        /// <summary>
        /// Read in Load to fill the rows. Add and edit replace it with the instance registered
        /// under "QuestionManager" when their dialog returns OK.
        /// </summary>
        public IQuestionManager QuestionManager { get; set; }
        /// <summary>
        /// Delete, cut and paste change this instance directly. Add and edit replace it with the
        /// edit dialog's clone on OK.
        /// </summary>
        public NameManager NameManager { get; set; }
        /// <summary>
        /// Cloned for the edit dialog and replaced by that clone on OK. Paste checks list names
        /// against the registered "ListManager" listener instead.
        /// </summary>
        public ListManager ListManager { get; set; }

        public LoopManagementForm()
        {
            this.InitializeComponent();
        }

        // Load window properties
        protected override void LoadWinProperties()
        {
            base.LoadWinProperties();

            // Saved widths are restored only when settings exist. Otherwise each column keeps its
            // designer width of 120.
            if (GlobalVariablesSingleton.FormSettings != null)
            {
                // Columns are addressed by index, so the order loop, list, anchor 1, anchor 2 must
                // match the designer's AddRange order.
                this.lvLoops.Columns[0].Width = GlobalVariablesSingleton.FormSettings.GetSetting(Name + "." + m_strNameColKey, 120);
                this.lvLoops.Columns[1].Width = GlobalVariablesSingleton.FormSettings.GetSetting(Name + "." + m_strListColKey, 120);
                this.lvLoops.Columns[2].Width = GlobalVariablesSingleton.FormSettings.GetSetting(Name + "." + m_strAnchor1ColKey, 120);
                this.lvLoops.Columns[3].Width = GlobalVariablesSingleton.FormSettings.GetSetting(Name + "." + m_strAnchor2ColKey, 120);
            }
        }

        // Save window properties
        protected override void SaveWinProperties()
        {
            // The keys match those read in LoadWinProperties, so a width saved here is restored
            // the next time the form opens. The reload must run before the four SetSetting calls,
            // and Save after them.
            base.SaveWinProperties();

            // Make sure we have the latest version of the settings.
            GlobalVariablesSingleton.FormSettings.Load();
            
            // Save window size, etc.
            GlobalVariablesSingleton.FormSettings.SetSetting(Name + "." + m_strNameColKey, this.lvLoops.Columns[0].Width);
            GlobalVariablesSingleton.FormSettings.SetSetting(Name + "." + m_strListColKey, this.lvLoops.Columns[1].Width);
            GlobalVariablesSingleton.FormSettings.SetSetting(Name + "." + m_strAnchor1ColKey, this.lvLoops.Columns[2].Width);
            GlobalVariablesSingleton.FormSettings.SetSetting(Name + "." + m_strAnchor2ColKey, this.lvLoops.Columns[3].Width);

            // Save them.
            GlobalVariablesSingleton.FormSettings.Save();
        }

        /// <summary>
        /// Rebuilds the question manager's loop collection from the rows in display order, so the
        /// list view order becomes the saved order. An empty list view leaves no loops.
        /// </summary>
        private void Save()
        {
            // Clearing first drops loops whose rows were removed in this form, and keeps the rows
            // that stay from being added a second time.
            QuestionManager.Loops.RemoveAll();
            foreach (ListViewItem lvi in lvLoops.Items)
                QuestionManager.Loops.Add((Loop)lvi.Tag);
        }

        /// <summary>
        /// One tab-separated line per loop (name, list, anchor 1, anchor 2), placed on the
        /// clipboard as a plain-text form next to the objects themselves.
        /// </summary>
        private static string LoopToTsv(Loop l)
        {
            // For example, a loop named L1 on list Brands with anchors Q1 and Q2 gives
            // "L1\tBrands\tQ1\tQ2".
            return string.Format("{0}\t{1}\t{2}\t{3}", l.Name, l.ListName, l.AnchorQuestions.Question1, l.AnchorQuestions.Question2);
        }

        /// <summary>
        /// Up is disabled when the first row is selected, and Down when the last selected index is
        /// the final row. For example, with 5 rows and rows 1 and 4 selected, Up is enabled and
        /// Down is disabled. With no selection both are disabled.
        /// </summary>
        private void RefreshUpDownBtns()
        {
            if (this.lvLoops.SelectedItems.Count >= 1)
            {
                this.cmdUp.Enabled = !this.lvLoops.Items[0].Selected;
                int iMaxIndex = this.lvLoops.Items.Count - 1;
                // The last entry of SelectedIndices is taken as the highest selected row.
                int iSelMaxIndex = this.lvLoops.SelectedIndices[this.lvLoops.SelectedIndices.Count - 1];

                this.cmdDown.Enabled = !(iSelMaxIndex == iMaxIndex);

                return;
            }

            this.cmdUp.Enabled = false;
            this.cmdDown.Enabled = false;
        }

        /// <summary>
        /// QuestionManager must be set before the form is shown, since the rows are built here from
        /// its Loops in collection order.
        /// </summary>
        private void LoopManagementForm_Load(object sender, EventArgs e)
        {
            // set the form's help context ID
            this.HelpContextId = "HID_WEB_SKIPS_2";

            // Put items into list box
            lvLoops.BeginUpdate();
            // The BeginUpdate and EndUpdate calls around the refill stop the list from redrawing
            // once for each added row.
            lvLoops.Items.Clear();
            foreach (Loop l in QuestionManager.Loops)
            {
                ListViewItem lvi = lvLoops.Items.Add(l.Name);

                lvi.SubItems.Add(l.ListName);
                lvi.SubItems.Add(l.AnchorQuestions.Question1);
                lvi.SubItems.Add(l.AnchorQuestions.Question2);
                // Tag keeps the Loop object itself, and Save later writes these same objects back
                // into the collection.
                lvi.Tag = l;
            }
            lvLoops.EndUpdate();

            // The refill selects no row, so this call leaves Up and Down disabled until the
            // selection changes.
            RefreshUpDownBtns();
        }

        private void LoopManagementForm_KeyDown(object sender, KeyEventArgs e)
        {
            // F1 is handled here because KeyPreview is on. SuppressKeyPress stops the focused
            // control from also acting on the key.
            if (e.KeyData == Keys.F1)
            {
                Windows.Application.HelpProvider.ShowHelpTopic(this.HelpContextId);
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// This handles a help request routed to the form. Setting Handled stops it from being
        /// passed on any further.
        /// </summary>
        private void LoopManagementForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Windows.Application.HelpProvider.ShowHelpTopic(this.HelpContextId);
            hlpevent.Handled = true;
        }

        private void lvLoops_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double-click only opens the editor when it lands on a row, not on empty space.
            if (this.lvLoops.HitTest(e.X, e.Y).Item != null)
                this.cmdEdit_Click(sender, e);
        }

        private void cmdAdd_Click(object sender, EventArgs e)
        {
            // Both strings are filled through ref by the NameManager calls. strMessage is used
            // again by AddNameNoVerify on OK.
            string strMessage = null, strNewName = null;

            // A unique default name is derived from "NewLoop" before the editor opens. It is not
            // registered until the user clicks OK.
            NameManager.MangleIfVerified("NewLoop", ENameType.Enum.LOOP, ref strMessage, ref strNewName);

            // Only the derived name is set on the new loop here. On OK, its list name and anchors
            // are read back from led.Loop.
            LoopEditForm led = new LoopEditForm
            {
                Loop = new Loop { Name = strNewName },
                ListManager = ListManager.Clone(),
                NameManager = NameManager.Clone(),
            };

            // The global managers are swapped for clones while the edit dialog runs, so anything
            // it changes lands in the clones. On OK the clones are kept, and on cancel the
            // originals are registered again, which discards every change the dialog made.
            using (led) {
                ListManager.Unregister();
                led.ListManager.Register();
                NameManager.Unregister();
                led.NameManager.Register();
                QuestionManager.Unregister();
                // The original question manager is still held by this form's QuestionManager
                // property, and the cancel branch registers it again.
                QuestionManager.Clone().Register();
                // The MaxDiff and ACBC managers are looked up through the event manager by key,
                // since this form holds no reference to them. The originals stay in locals for the
                // cancel branch.
                MaxDiffManager maxDiffManager = (MaxDiffManager)GlobalVariablesSingleton.EventManager.GetListener("MaxDiffManager");
                maxDiffManager.Unregister();
                maxDiffManager.Clone().Register();
                AcbcManager acbcManager = (AcbcManager)GlobalVariablesSingleton.EventManager.GetListener("AcbcManager");
                acbcManager.Unregister();
                acbcManager.Clone().Register();

                // After the dialog closes, each Unregister/Register pair must stay paired: the
                // cancel branch unregisters whatever listener is currently registered under each
                // key, then registers the copy saved before the swap.
                if (JintMethods.ShowDialog(led, this) == DialogResult.OK)
                {
                    // Both properties now point at the clones the dialog worked on. The clones
                    // stay registered because nothing unregisters them on this branch.
                    ListManager = led.ListManager;
                    NameManager = led.NameManager;

                    // Add loop name to NameManager
                    NameManager.AddNameNoVerify(led.Loop.Name, ENameType.Enum.LOOP, ref strMessage);

                    // On OK the form adopts the question manager clone that is now registered, so
                    // later saves write to the instance the rest of the program sees.
                    this.QuestionManager = (QuestionManager)GlobalVariablesSingleton.EventManager.GetListener("QuestionManager");

                    // The new loop is appended as the last row, whatever the current selection is.
                    ListViewItem lvi = lvLoops.Items.Add(led.Loop.Name);
                    lvi.SubItems.Add(led.Loop.ListName);
                    lvi.SubItems.Add(led.Loop.AnchorQuestions.Question1);
                    lvi.SubItems.Add(led.Loop.AnchorQuestions.Question2);
                    lvi.Tag = led.Loop;
                }
                else {
                    // Each pair unregisters the clone and then registers the original. Reversing
                    // the order would unregister the original instead.
                    led.ListManager.Unregister();
                    ListManager.Register();
                    led.NameManager.Unregister();
                    NameManager.Register();
                    GlobalVariablesSingleton.EventManager.GetListener("QuestionManager").Unregister();
                    QuestionManager.Register();
                    GlobalVariablesSingleton.EventManager.GetListener("MaxDiffManager").Unregister();
                    maxDiffManager.Register();
                    GlobalVariablesSingleton.EventManager.GetListener("AcbcManager").Unregister();
                    acbcManager.Register();
                }
            }
        }

        private void cmdEdit_Click(object sender, EventArgs e)
        {
            // Edit needs exactly one selected row. Zero rows and more than one row each show their
            // own warning and change nothing.
            if (lvLoops.SelectedItems.Count == 0)
            {
                MessageBox.Show(this, "Please select a loop to edit.", Strings.StrAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (lvLoops.SelectedItems.Count > 1)
            {
                MessageBox.Show(this, "Please select only one loop to edit.", Strings.StrAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // The dialog works on a clone of this loop, so the row's Loop stays unchanged on
            // cancel. On OK, Tag is replaced by the edited clone.
            Loop loop = (Loop)(lvLoops.SelectedItems[0].Tag);
            string strMessage = null;

            var origName = loop.Name;
            // The loop's own name is removed from a cloned name manager so the edit dialog can
            // accept the unchanged name without reporting it as a duplicate. The live NameManager
            // is only replaced by this clone when the user clicks OK.
            NameManager editNameManager = NameManager.Clone();
            editNameManager.RemoveName(origName);

            LoopEditForm led = new LoopEditForm
            {
                Loop = loop.Clone(),
                ListManager = ListManager.Clone(),
                NameManager = editNameManager,
                Text = "Edit Loop"
            };

            // This is the same clone-and-register swap as in cmdAdd_Click, and it is undone in the
            // else branch.
            ListManager.Unregister();
            led.ListManager.Register();
            NameManager.Unregister();
            led.NameManager.Register();
            QuestionManager.Unregister();
            QuestionManager.Clone().Register();
            MaxDiffManager maxDiffManager = (MaxDiffManager)GlobalVariablesSingleton.EventManager.GetListener("MaxDiffManager");
            maxDiffManager.Unregister();
            maxDiffManager.Clone().Register();
            AcbcManager acbcManager = (AcbcManager)GlobalVariablesSingleton.EventManager.GetListener("AcbcManager");
            acbcManager.Unregister();
            acbcManager.Clone().Register();

            // Unlike the add path, this dialog is not disposed here.
            if (JintMethods.ShowDialog(led, this) == DialogResult.OK)
            {
                // Add loop name to NameManager
                editNameManager.AddNameNoVerify(led.Loop.Name, ENameType.Enum.LOOP, ref strMessage);

                // This is the same row read above. While the modal dialog is open, the user cannot
                // change the selection on this form.
                ListViewItem lvi = lvLoops.SelectedItems[0];
                lvi.Text = led.Loop.Name;
                // Subitems 1 to 3 follow the column order set in the designer: list name, anchor
                // 1, anchor 2.
                lvi.SubItems[1].Text = led.Loop.ListName;
                lvi.SubItems[2].Text = led.Loop.AnchorQuestions.Question1;
                lvi.SubItems[3].Text = led.Loop.AnchorQuestions.Question2;
                lvi.Tag = led.Loop;

                // If the name changed, the old name stays removed, because editNameManager dropped
                // it before the dialog. For example, renaming L1 to L2 leaves only L2 registered.
                this.ListManager = led.ListManager;
                NameManager = editNameManager;
                QuestionManager = (QuestionManager)GlobalVariablesSingleton.EventManager.GetListener("QuestionManager");
            }
            else {
                // The original NameManager still holds the loop's unchanged name, so registering
                // it again keeps that name reserved after a cancel.
                led.ListManager.Unregister();
                ListManager.Register();
                led.NameManager.Unregister();
                NameManager.Register();
                GlobalVariablesSingleton.EventManager.GetListener("QuestionManager").Unregister();
                QuestionManager.Register();
                GlobalVariablesSingleton.EventManager.GetListener("MaxDiffManager").Unregister();
                maxDiffManager.Register();
                GlobalVariablesSingleton.EventManager.GetListener("AcbcManager").Unregister();
                acbcManager.Register();
            }
        }

        private void cmdDelete_Click(object sender, EventArgs e)
        {
            if (lvLoops.SelectedItems.Count == 0)
            {
                MessageBox.Show(this, "Please select a loop to delete.", Strings.StrAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // The count is shown as is, so a single selection reads "1 loops".
            if (MessageBox.Show(this, "Are you sure you want to delete " + lvLoops.SelectedItems.Count + " loops?", Strings.StrAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                this.lvLoops.BeginUpdate();
                // Each removal shrinks SelectedItems, so the loop always takes the first remaining
                // selected item until none are left. The loop's name is released from NameManager
                // before its row goes.
                while (this.lvLoops.SelectedItems.Count > 0)
                {
                    // Text is the loop name column, so it is the name that was registered in
                    // NameManager for this row.
                    NameManager.RemoveName(this.lvLoops.SelectedItems[0].Text);
                    // SelectedIndices[0] points to the same row as SelectedItems[0], so the row
                    // removed is the one whose name was just released.
                    this.lvLoops.Items.RemoveAt(this.lvLoops.SelectedIndices[0]);
                }

                this.lvLoops.EndUpdate();
            }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            Save();
            // Setting DialogResult closes the modal form. Save runs first so the loops are written
            // before the caller sees OK.
            DialogResult = DialogResult.OK;
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // Close without setting a result, so the loops are not saved.
            Close();
        }

        private void cmdCut_Click(object sender, EventArgs e)
        {
            if (this.lvLoops.SelectedItems.Count == 0)
            {
                // With no row selected, the beep is the only feedback, and nothing is copied or
                // removed.
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            // These are lazy queries. They must be consumed before the selected rows are removed
            // below.
            var loops = this.lvLoops.SelectedItems.Cast<ListViewItem>().Select(x => (Loop)x.Tag);
            var tsvLoops = this.lvLoops.SelectedItems.Cast<ListViewItem>().Select(x => LoopToTsv((Loop)x.Tag));

            // Rows are only removed after the clipboard copy succeeds, so a failed copy loses no
            // loops.
            if (!ClipboardHelpers.CopyObjectsToClipboard(loops, tsvLoops))
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            lvLoops.BeginUpdate();

            // Remove names from NameManager
            while (lvLoops.SelectedItems.Count > 0)
            {
                // As in delete, the name is released before its row is removed, and the first
                // remaining selected row is taken each time.
                NameManager.RemoveName(lvLoops.SelectedItems[0].Text);
                lvLoops.SelectedItems[0].Remove();
            }

            lvLoops.EndUpdate();

            // Called after the rows are gone, so Up and Down reflect the now empty selection.
            RefreshUpDownBtns();
        }

        private void cmdCopy_Click(object sender, EventArgs e)
        {
            if (this.lvLoops.SelectedItems.Count == 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            // Copy places the same two forms on the clipboard as cut, the Loop objects and
            // tab-separated text. The rows and NameManager are left as they are.
            var loops = this.lvLoops.SelectedItems.Cast<ListViewItem>().Select(x => (Loop)x.Tag);
            var tsvLoops = this.lvLoops.SelectedItems.Cast<ListViewItem>().Select(x => LoopToTsv((Loop)x.Tag));
 
            ClipboardHelpers.CopyObjectsToClipboard(loops, tsvLoops);
        }

        private void cmdPaste_Click(object sender, EventArgs e)
        {
            // Cursor.Current is reset to Default on every exit path. While a message box is open
            // the cursor is Default, and it becomes WaitCursor again afterwards.
            Cursor.Current = Cursors.WaitCursor;

            // An empty result beeps and returns before any row or name is changed.
            var loops = ClipboardHelpers.GetObjectsFromClipboard<Loop>();

            if (loops.Count == 0)
            {
                System.Media.SystemSounds.Beep.Play();
                Cursor.Current = Cursors.Default;
                return;
            }

            // Paste just below the last selected item, if any
            int iPasteIndex = (lvLoops.SelectedIndices.Count == 0 ? lvLoops.Items.Count : lvLoops.SelectedIndices[lvLoops.SelectedIndices.Count - 1] + 1);

            // For example, with 6 rows and rows 1 and 3 selected, pasting starts at index 4. With
            // no selection, it starts at index 6 and appends.
            lvLoops.BeginUpdate();
            // Selection is cleared so that only the newly pasted rows end up selected.
            lvLoops.SelectedIndices.Clear();

            // The list check uses the globally registered list manager, not this form's
            // ListManager property.
            ListManager listManager = (ListManager)GlobalVariablesSingleton.EventManager.GetListener("ListManager");
            // Each loop is inserted at iPasteIndex, which then moves on by one, so the pasted
            // loops keep their clipboard order as a block.
            foreach (Loop l in loops)
            {
                // Check name
                string strMessage = null, strMangledName = null;

                // Pasted names are registered under the LOOP name type, as add and edit do. A name
                // that fails verification stops the paste. Loops already inserted
                // stay, and the rest are skipped.
                if (!NameManager.AddMangleIfVerified(l.Name, ENameType.Enum.LOOP, ref strMessage, ref strMangledName))
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Pasting '" + l.Name + "' failed for the following reason:\n\n" + strMessage,
                        Strings.StrAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    Cursor.Current = Cursors.WaitCursor;
                    break;
                }

                // Check list name
                if (l.ListName != "" && listManager.GetListByName(l.ListName) == null)
                {
                    // Reached only for a non-empty ListName that the registered list manager
                    // cannot find. An empty ListName skips the lookup.
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Pasting '" + l.Name + "' failed for the following reason:\n\n'" + l.ListName + "' is not a defined list.",
                        Strings.StrAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    Cursor.Current = Cursors.WaitCursor;
                    break;
                }

                // The pasted loop takes the mangled name, so it cannot collide with an existing
                // name.
                l.Name = strMangledName;

                // Paste
                ListViewItem lvi = lvLoops.Items.Insert(iPasteIndex, l.Name);
                lvi.SubItems.Add(l.ListName);
                lvi.SubItems.Add(l.AnchorQuestions.Question1);
                lvi.SubItems.Add(l.AnchorQuestions.Question2);
                lvi.Tag = l;
                // The selection was cleared before this loop, so after the paste only the pasted
                // rows are selected.
                lvi.Selected = true;
                iPasteIndex++;
            }

            lvLoops.EndUpdate();
            RefreshUpDownBtns();
            Cursor.Current = Cursors.Default;
        }

        private void cmdUp_Click(object sender, EventArgs e)
        {
            if (this.lvLoops.SelectedItems.Count < 1)
            {
                MessageBox.Show("Please select one or more items to move up.", Strings.StrAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Save writes rows in list view order, so moving rows here changes the order of the
            // saved loops once OK is clicked.
            this.lvLoops.MoveUp(lvLoops.SelectedIndices);
        }

        private void cmdDown_Click(object sender, EventArgs e)
        {
            if (this.lvLoops.SelectedItems.Count < 1)
            {
                MessageBox.Show("Please select one or more items to move down.", Strings.StrAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            this.lvLoops.MoveDown(this.lvLoops.SelectedIndices);
        }

        private void lvLoops_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Keeps Up and Down in step with every selection change.
            this.RefreshUpDownBtns();
        }

        private void lvLoops_KeyDown(object sender, KeyEventArgs e)
        {
            // This fires only while the list view has focus. Each shortcut runs the same handler
            // as its button and passes that button as sender.
            if ((e.KeyCode == Keys.X) && e.Control)
                this.cmdCut_Click(this.cmdCut, EventArgs.Empty);
            else if ((e.KeyCode == Keys.C) && e.Control)
                this.cmdCopy_Click(this.cmdCopy, EventArgs.Empty);
            else if ((e.KeyCode == Keys.V) && e.Control)
                this.cmdPaste_Click(this.cmdPaste, EventArgs.Empty);
            else if (e.KeyCode == Keys.Delete)
                this.cmdDelete_Click(this.cmdDelete, EventArgs.Empty);
        }

        /// <summary>
        /// Exposes the form's controls under fixed script names. Renaming any of these strings
        /// changes how scripts find the control.
        /// </summary>
        public System.Collections.Generic.IEnumerable<AldeTix.Wcf.Interfaces.IJintControl> GetControls()
        {
            // The form comes first, then the list view and the buttons. The method is an iterator,
            // so new wrappers are created each time the sequence is walked.
            yield return new AldeTix.Wcf.Classes.JintWinFormsForm(this, "FormLoops");
            yield return new AldeTix.Wcf.Classes.JintWinFormsListView(this.lvLoops, "ListViewLoops");
            yield return new AldeTix.Wcf.Classes.JintWinFormsButton(this.cmdAdd, "ButtonAdd");
            yield return new AldeTix.Wcf.Classes.JintWinFormsButton(this.cmdEdit, "ButtonEdit");
            yield return new AldeTix.Wcf.Classes.JintWinFormsButton(this.cmdDelete, "ButtonDelete");
            yield return new AldeTix.Wcf.Classes.JintWinFormsButton(this.cmdCut, "ButtonCut");
            yield return new AldeTix.Wcf.Classes.JintWinFormsButton(this.cmdCopy, "ButtonCopy");
            yield return new AldeTix.Wcf.Classes.JintWinFormsButton(this.cmdPaste, "ButtonPaste");
            yield return new AldeTix.Wcf.Classes.JintWinFormsButton(this.cmdUp, "ButtonMoveUp");
            yield return new AldeTix.Wcf.Classes.JintWinFormsButton(this.cmdDown, "ButtonMoveDown");
            yield return new AldeTix.Wcf.Classes.JintWinFormsButton(this.cmdOK, "ButtonOK");
            yield return new AldeTix.Wcf.Classes.JintWinFormsButton(this.cmdCancel, "ButtonCancel");
            yield break;
        }

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when disposing is true, that is, from an explicit
            // Dispose call rather than from finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lvLoops = new ListView();
            this.columnLoopName = new ColumnHeader();
            this.columnListName = new ColumnHeader();
            this.columnAnchor1 = new ColumnHeader();
            this.columnAnchor2 = new ColumnHeader();
            this.cmdAdd = new Button();
            this.cmdEdit = new Button();
            this.cmdDelete = new Button();
            this.cmdCancel = new Button();
            this.cmdOK = new Button();
            this.cmdCut = new Button();
            this.cmdPaste = new Button();
            this.cmdCopy = new Button();
            this.cmdUp = new Button();
            this.cmdDown = new Button();
            this.SuspendLayout();

            // lvLoops
            this.lvLoops.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right));
            this.lvLoops.Columns.AddRange(new ColumnHeader[] {
            this.columnLoopName,
            this.columnListName,
            this.columnAnchor1,
            this.columnAnchor2});
            this.lvLoops.FullRowSelect = true;
            this.lvLoops.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lvLoops.HideSelection = false;
            this.lvLoops.Location = new System.Drawing.Point(6, 6);
            this.lvLoops.Name = "lvLoops";
            this.lvLoops.Size = new System.Drawing.Size(484, 190);
            this.lvLoops.TabIndex = 0;
            this.lvLoops.UseCompatibleStateImageBehavior = false;
            this.lvLoops.View = System.Windows.Forms.View.Details;
            this.lvLoops.SelectedIndexChanged += new EventHandler(this.lvLoops_SelectedIndexChanged);
            this.lvLoops.KeyDown += new KeyEventHandler(this.lvLoops_KeyDown);
            this.lvLoops.MouseDoubleClick += new MouseEventHandler(this.lvLoops_MouseDoubleClick);

            // columnLoopName
            this.columnLoopName.Text = "Loop Name";
            this.columnLoopName.Width = 120;

            // columnListName
            this.columnListName.Text = "List Name";
            this.columnListName.TextAlign = HorizontalAlignment.Center;
            this.columnListName.Width = 120;

            // columnAnchor1
            this.columnAnchor1.Text = "Anchor Question 1";
            this.columnAnchor1.TextAlign = HorizontalAlignment.Center;
            this.columnAnchor1.Width = 120;

            // columnAnchor2
            this.columnAnchor2.Text = "Anchor Question 2";
            this.columnAnchor2.TextAlign = HorizontalAlignment.Center;
            this.columnAnchor2.Width = 120;

            // cmdAdd
            this.cmdAdd.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.cmdAdd.Location = new System.Drawing.Point(6, 202);
            this.cmdAdd.Name = "cmdAdd";
            this.cmdAdd.Size = new System.Drawing.Size(89, 25);
            this.cmdAdd.TabIndex = 1;
            this.cmdAdd.Text = "Add...";
            this.cmdAdd.UseVisualStyleBackColor = true;
            this.cmdAdd.Click += new EventHandler(this.cmdAdd_Click);

            // cmdEdit
            this.cmdEdit.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.cmdEdit.Location = new System.Drawing.Point(101, 202);
            this.cmdEdit.Name = "cmdEdit";
            this.cmdEdit.Size = new System.Drawing.Size(89, 25);
            this.cmdEdit.TabIndex = 2;
            this.cmdEdit.Text = "Edit...";
            this.cmdEdit.UseVisualStyleBackColor = true;
            this.cmdEdit.Click += new EventHandler(this.cmdEdit_Click);

            // cmdDelete
            this.cmdDelete.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.cmdDelete.Location = new System.Drawing.Point(196, 202);
            this.cmdDelete.Name = "cmdDelete";
            this.cmdDelete.Size = new System.Drawing.Size(89, 25);
            this.cmdDelete.TabIndex = 3;
            this.cmdDelete.Text = "Delete";
            this.cmdDelete.UseVisualStyleBackColor = true;
            this.cmdDelete.Click += new EventHandler(this.cmdDelete_Click);

            // cmdCancel
            this.cmdCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.cmdCancel.Location = new System.Drawing.Point(440, 251);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 10;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);

            // cmdOK
            this.cmdOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.cmdOK.Location = new System.Drawing.Point(345, 251);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(89, 25);
            this.cmdOK.TabIndex = 9;
            this.cmdOK.Text = "&OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);

            // cmdCut
            this.cmdCut.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.cmdCut.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCut.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCut.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCut.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCut.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_24;
            this.cmdCut.Location = new System.Drawing.Point(496, 6);
            this.cmdCut.Name = "cmdCut";
            this.cmdCut.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCut.Size = new System.Drawing.Size(33, 33);
            this.cmdCut.TabIndex = 4;
            this.cmdCut.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdCut.UseVisualStyleBackColor = true;
            this.cmdCut.Click += new EventHandler(this.cmdCut_Click);

            // cmdPaste
            this.cmdPaste.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.cmdPaste.BackColor = System.Drawing.SystemColors.Control;
            this.cmdPaste.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdPaste.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdPaste.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdPaste.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_24;
            this.cmdPaste.Location = new System.Drawing.Point(496, 84);
            this.cmdPaste.Name = "cmdPaste";
            this.cmdPaste.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdPaste.Size = new System.Drawing.Size(33, 33);
            this.cmdPaste.TabIndex = 6;
            this.cmdPaste.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdPaste.UseVisualStyleBackColor = true;
            this.cmdPaste.Click += new EventHandler(this.cmdPaste_Click);

            // cmdCopy
            this.cmdCopy.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.cmdCopy.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCopy.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCopy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCopy.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCopy.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_24;
            this.cmdCopy.Location = new System.Drawing.Point(496, 45);
            this.cmdCopy.Name = "cmdCopy";
            this.cmdCopy.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCopy.Size = new System.Drawing.Size(33, 33);
            this.cmdCopy.TabIndex = 5;
            this.cmdCopy.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdCopy.UseVisualStyleBackColor = true;
            this.cmdCopy.Click += new EventHandler(this.cmdCopy_Click);

            // cmdUp
            this.cmdUp.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.cmdUp.BackColor = System.Drawing.SystemColors.Control;
            this.cmdUp.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdUp.Enabled = false;
            this.cmdUp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdUp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdUp.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_up_24;
            this.cmdUp.Location = new System.Drawing.Point(496, 123);
            this.cmdUp.Name = "cmdUp";
            this.cmdUp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdUp.Size = new System.Drawing.Size(33, 33);
            this.cmdUp.TabIndex = 7;
            this.cmdUp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdUp.UseVisualStyleBackColor = true;
            this.cmdUp.Click += new EventHandler(this.cmdUp_Click);

            // cmdDown
            this.cmdDown.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.cmdDown.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDown.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdDown.Enabled = false;
            this.cmdDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdDown.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdDown.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_down_24;
            this.cmdDown.Location = new System.Drawing.Point(496, 163);
            this.cmdDown.Name = "cmdDown";
            this.cmdDown.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdDown.Size = new System.Drawing.Size(33, 33);
            this.cmdDown.TabIndex = 8;
            this.cmdDown.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdDown.UseVisualStyleBackColor = true;
            this.cmdDown.Click += new EventHandler(this.cmdDown_Click);

            // LoopManagementForm
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(535, 288);
            this.ControlBox = false;
            this.Controls.Add(this.cmdUp);
            this.Controls.Add(this.cmdDown);
            this.Controls.Add(this.cmdCut);
            this.Controls.Add(this.cmdPaste);
            this.Controls.Add(this.cmdCopy);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdDelete);
            this.Controls.Add(this.cmdEdit);
            this.Controls.Add(this.cmdAdd);
            this.Controls.Add(this.lvLoops);
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(543, 322);
            this.Name = "LoopManagementForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Loops";
            this.Load += new EventHandler(this.LoopManagementForm_Load);
            this.HelpRequested += new HelpEventHandler(this.LoopManagementForm_HelpRequested);
            this.KeyDown += new KeyEventHandler(this.LoopManagementForm_KeyDown);
            this.ResumeLayout(false);
        }
        #endregion

        DialogResult AldeTix.Wcf.Interfaces.IJintControlProviderForm.ShowDialog()
        {
            // These explicit members let script code show the form modally, with or without an
            // owner, through the standard Form.ShowDialog.
            return this.ShowDialog();
        }

        DialogResult AldeTix.Wcf.Interfaces.IJintControlProviderForm.ShowDialog(IWin32Window parent)
        {
            return this.ShowDialog(parent);
        }

        string AldeTix.Wcf.Interfaces.IJintControlProvider.Name
        {
            get
            {
                // This returns the form's Name, which InitializeComponent sets to
                // "LoopManagementForm". The column width setting keys use the same Name.
                return this.Name;
            }
        }
    }
}
