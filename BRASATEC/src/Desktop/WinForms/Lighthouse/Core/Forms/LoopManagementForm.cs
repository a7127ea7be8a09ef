/*
 * Lets the user manage a project's survey loops in a list view: add, edit, delete, reorder, cut,
 * copy and paste them. Initialize fills the list from QuestionManager.Loops and stores each Loop
 * object in its row's Tag. The handlers then change only the rows, and OkButton_Click writes the
 * rows back to QuestionManager.Loops in list order. NameManager updates, and the UpdateFromClone
 * calls after a confirmed add or edit, take effect at once when each action runs, not at OK.
 * Initialize must run before the form is used, because the handlers that touch loops read the
 * project it stores.
 */
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.WinForms.Core.Extensions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using HorizontalAlignment = System.Windows.Forms.HorizontalAlignment;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    [ExcludeFromCodeCoverage]
    [SavesWindowStateInfo]
    public partial class LoopManagementForm : Form
    {
        /// <summary>
        /// Project whose loops and names are managed; it is null until Initialize sets it.
        /// </summary>
        ILighthouseProject _lighthouseProject;
        public LoopManagementForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilds the rows from scratch, so calling it again replaces the list rather than
        /// appending. Sub-item order (list name, anchor question 1, anchor question 2) matches the
        /// designer columns and the SubItems[1..3] indices used in EditButton_Click.
        /// </summary>
        public void Initialize(ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;

            // BeginUpdate/EndUpdate stop the list view from redrawing once per added row.
            _loopsListView.BeginUpdate();
            _loopsListView.Items.Clear();
            foreach (Loop loop in _lighthouseProject.QuestionManager.Loops)
            {
                var item = _loopsListView.Items.Add(loop.Name);
                item.SubItems.Add(loop.ListName);
                item.SubItems.Add(loop.AnchorQuestions.Question1);
                item.SubItems.Add(loop.AnchorQuestions.Question2);
                item.Tag = loop;
            }
            _loopsListView.EndUpdate();

            // Nothing is selected after the rebuild, so this disables both move buttons.
            RefreshUpDownButtonState();
        }

        private void LoopManagementForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Marking the event handled stops the default help processing after the topic is
            // shown.
            HelpProvider.ShowHelpTopic("survey-loops");
            hlpevent.Handled = true;
        }

        private void LoopManagementForm_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set on the form, so F1 reaches here even when a child control has
            // focus. SuppressKeyPress keeps the key from also going on to that control.
            switch (e.KeyData)
            {
                case Keys.F1:
                    HelpProvider.ShowHelpTopic("survey-loops");
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    break;
            }
        }

        void LoopsListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshUpDownButtonState();
        }

        /// <summary>
        /// Maps Ctrl+X, Ctrl+C, Ctrl+V and Delete onto the same handlers as the buttons, so both
        /// routes get the same empty-selection checks and messages.
        /// </summary>
        void LoopsListView_KeyDown(Object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.X && e.Control)
            {
                CutButton_Click(sender, EventArgs.Empty);
            }
            else if (e.KeyCode == Keys.C && e.Control)
            {
                CopyButton_Click(sender, EventArgs.Empty);
            }
            else if (e.KeyCode == Keys.V && e.Control)
            {
                PasteButton_Click(sender, EventArgs.Empty);
            }
            else if (e.KeyCode == Keys.Delete)
            {
                DeleteButton_Click(sender, EventArgs.Empty);
            }
        }

        void LoopsListView_MouseDoubleClick(Object sender, MouseEventArgs e)
        {
            // The hit test keeps a double-click on empty space from opening the edit path and its
            // "please select" warning.
            ListViewHitTestInfo info = _loopsListView.HitTest(e.X, e.Y);
            if (info.Item != null)
            {
                this.EditButton_Click(sender, e);
            }
        }

        void AddButton_Click(object sender, EventArgs e)
        {
            // The edit dialog works on a clone of the project, so cancelling it leaves the real
            // project unchanged. Only a true result from Show copies the clone back with
            // UpdateFromClone.
            ILighthouseProject clone = _lighthouseProject.Clone();
            // The suggested name is made unique against names already registered as loops; the
            // error text from the call is discarded.
            _lighthouseProject.NameManager.TryGetUnique("NewLoop", NameType.Loop, out string _, out string uniqueName);
            LoopEditForm form = new LoopEditForm();
            form.Initialize(clone, new Loop { Name = uniqueName });
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(form, true) == true)
            {
                _lighthouseProject.UpdateFromClone(clone, true);
                // The name is registered only after confirmation, using the name the user finally
                // chose in the dialog, which may differ from the suggested one.
                _lighthouseProject.NameManager.TryAdd(form.Loop.Name, NameType.Loop, out string _, false);

                var item = _loopsListView.Items.Add(form.Loop.Name);
                item.SubItems.Add(form.Loop.ListName);
                item.SubItems.Add(form.Loop.AnchorQuestions.Question1);
                item.SubItems.Add(form.Loop.AnchorQuestions.Question2);
                item.Tag = form.Loop;
            }
        }

        /// <summary>
        /// Needs exactly one selected row; zero or several selected rows each show a warning and
        /// stop.
        /// </summary>
        private void EditButton_Click(object sender, EventArgs e)
        {
            if (_loopsListView.SelectedItems.Count == 0)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "Please select a loop to edit.",
                    "Lighthouse Studio",
                    BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.OK,
                    BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.Warning);
                return;
            }

            if (_loopsListView.SelectedItems.Count > 1)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "Please select only one loop to edit.",
                    "Lighthouse Studio",
                    BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.OK,
                    BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.Warning);
                return;
            }

            Loop loop = (Loop)_loopsListView.SelectedItems[0].Tag;
            string nameBefore = loop.Name;
            ILighthouseProject clone = _lighthouseProject.Clone();
            LoopEditForm form = new LoopEditForm { Text = "Edit Loop" };
            // The loop is cloned as well as the project, so edits made in the dialog never reach
            // the row's Loop unless the dialog is confirmed. On confirmation the Tag is replaced
            // by form.Loop rather than updated in place.
            form.Initialize(clone, loop.Clone());
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(form, true) == true)
            {
                _lighthouseProject.UpdateFromClone(clone, true);
                // The old name is removed before the new one is added, so an unchanged name is
                // removed and added again, and a renamed loop frees its old name.
                _lighthouseProject.NameManager.Remove(nameBefore);
                _lighthouseProject.NameManager.TryAdd(form.Loop.Name, NameType.Loop, out string _, false);

                ListViewItem item = _loopsListView.SelectedItems[0];
                item.Text = form.Loop.Name;
                item.SubItems[1].Text = form.Loop.ListName;
                item.SubItems[2].Text = form.Loop.AnchorQuestions.Question1;
                item.SubItems[3].Text = form.Loop.AnchorQuestions.Question2;
                item.Tag = form.Loop;
            }
        }

        private void DeleteButton_Click(object sender, EventArgs e)
        {
            if (_loopsListView.SelectedItems.Count == 0)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "Please select a loop to delete.",
                    "Lighthouse Studio",
                    BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.OK,
                    BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.Warning);
                return;
            }

            // The count in the prompt is the number of selected rows, so selecting 3 rows asks
            // about deleting 3 loops. Any answer other than Yes leaves everything as it was.
            if (LighthouseApplicationSingleton.Instance.DialogService.Present(
                string.Format("Are you sure you want to delete {0} loops?", _loopsListView.SelectedItems.Count),
                "Lighthouse Studio",
                BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.YesNo,
                BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.Question) != BRASATEC.Desktop.Application.Abstractions.UserInteractionResult.Yes)
            {
                return;
            }

            this._loopsListView.BeginUpdate();
            // Removing a row drops it from SelectedItems, so taking element 0 each pass works
            // through the whole selection until it is empty. The row text is the loop name, which
            // is what NameManager is keyed on here.
            while (_loopsListView.SelectedItems.Count > 0)
            {
                _lighthouseProject.NameManager.Remove(_loopsListView.SelectedItems[0].Text);
                _loopsListView.Items.RemoveAt(_loopsListView.SelectedIndices[0]);
            }
            this._loopsListView.EndUpdate();
        }

        /// <summary>
        /// Copies the selected loops as objects together with one tab-separated text line per loop.
        /// The rows and their names are removed only if the clipboard call reports success;
        /// otherwise the selection is left alone and a beep sounds.
        /// </summary>
        private void CutButton_Click(object sender, EventArgs e)
        {
            if (_loopsListView.SelectedItems.Count == 0)
            {
                System.Media.SystemSounds.Beep.Play();
            }
            else
            {
                IEnumerable<Loop> loops = from ListViewItem x in _loopsListView.SelectedItems select (Loop)x.Tag;
                IEnumerable<string> lines = from ListViewItem x in _loopsListView.SelectedItems select LoopToTsv((Loop)x.Tag);
                if (ClipboardExtensions.CopyObjectsToClipboard(
                    _lighthouseProject,
                    loops,
                    lines))
                {
                    this._loopsListView.BeginUpdate();
                    while (_loopsListView.SelectedItems.Count > 0)
                    {
                        _lighthouseProject.NameManager.Remove(_loopsListView.SelectedItems[0].Text);
                        _loopsListView.SelectedItems[0].Remove();
                    }
                    this._loopsListView.EndUpdate();
                    // Cut changes which rows are first and last, so the move buttons are
                    // re-evaluated.
                    RefreshUpDownButtonState();
                }
                else
                {
                    System.Media.SystemSounds.Beep.Play();
                }
            }
        }

        private void CopyButton_Click(object sender, EventArgs e)
        {
            if (_loopsListView.SelectedItems.Count == 0)
            {
                System.Media.SystemSounds.Beep.Play();
            }
            else
            {
                IEnumerable<Loop> loops = from ListViewItem x in _loopsListView.SelectedItems select (Loop)x.Tag;
                IEnumerable<string> lines = from ListViewItem x in _loopsListView.SelectedItems select LoopToTsv((Loop)x.Tag);
                // The success flag is not checked here, since a failed copy changes nothing on the
                // form.
                ClipboardExtensions.CopyObjectsToClipboard(
                    _lighthouseProject,
                    loops,
                    lines);
            }
        }

        private void PasteButton_Click(object sender, EventArgs e)
        {
            // The wait cursor is swapped for the default cursor around each message box below, so
            // the dialog is not shown with a busy cursor, and restored before processing
            // continues.
            Cursor.Current = Cursors.WaitCursor;
            List<Loop> loops = ClipboardExtensions.GetObjectsFromClipboard<Loop>();

            if (loops.Count == 0)
            {
                System.Media.SystemSounds.Beep.Play();
                Cursor.Current = Cursors.Default;
                return;
            }

            // Insert pasted loops at the end if nothing is selected, 
            // or after the last selected item otherwise
            int index = _loopsListView.SelectedIndices.Count == 0 ?
                _loopsListView.Items.Count :
                _loopsListView.SelectedIndices[_loopsListView.SelectedIndices.Count - 1] + 1;

            this._loopsListView.BeginUpdate();
            // Clearing the selection first means that only the pasted rows are selected
            // afterwards.
            this._loopsListView.SelectedIndices.Clear();
            foreach (Loop oNewLoop in loops)
            {
                string uniqueName;
                // AddUnique registers the name and gives back a unique variant of it. On failure
                // the loop stops, and loops already inserted in this paste stay in the list.
                if (!this._lighthouseProject.NameManager.AddUnique(
                    oNewLoop.Name, NameType.Loop, out string errorMessage, out uniqueName, false))
                {
                    Cursor.Current = Cursors.Default;
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        "Pasting '" + oNewLoop.Name + "' failed for the following reason:\n\n" + errorMessage,
                        "Lighthouse Studio",
                        BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.OK,
                        BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.Stop);
                    Cursor.Current = Cursors.WaitCursor;
                    break;
                }
                // A loop with a non-empty ListName is accepted only if a list with that exact name
                // exists in ListManager. An empty ListName skips the check.
                if (oNewLoop.ListName != "" && _lighthouseProject.ListManager.FirstOrDefault(x => x.Name == oNewLoop.ListName) == null)
                {
                    Cursor.Current = Cursors.Default;
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        "Pasting '" + oNewLoop.Name + "' failed for the following reason:\n\n'" + oNewLoop.ListName + "' is not a defined list.",
                        "Lighthouse Studio",
                        BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.OK,
                        BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.Stop);
                    Cursor.Current = Cursors.WaitCursor;
                    break;
                }

                // The loop is renamed to the registered unique name before its row is built, so
                // the row text and the Tag agree with NameManager.
                oNewLoop.Name = uniqueName;
                ListViewItem pasted = _loopsListView.Items.Insert(index, oNewLoop.Name);
                pasted.SubItems.Add(oNewLoop.ListName);
                pasted.SubItems.Add(oNewLoop.AnchorQuestions.Question1);
                pasted.SubItems.Add(oNewLoop.AnchorQuestions.Question2);
                pasted.Tag = oNewLoop;
                pasted.Selected = true;
                // Advancing the index keeps the pasted loops in their clipboard order after the
                // insertion point.
                index++;
            }
            this._loopsListView.EndUpdate();
            RefreshUpDownButtonState();

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// The move itself is done by the MoveSelectedUp list view extension; this handler only
        /// rejects an empty selection.
        /// </summary>
        private void UpButton_Click(object sender, EventArgs e)
        {
            if (_loopsListView.SelectedItems.Count < 1)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "Please select one or more items to move up.",
                    "Lighthouse Studio",
                    BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.OK,
                    BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.Warning);
                return;
            }

            this._loopsListView.MoveSelectedUp();
        }

        private void DownButton_Click(object sender, EventArgs e)
        {
            if (_loopsListView.SelectedItems.Count < 1)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "Please select one or more items to move down.",
                    "Lighthouse Studio",
                    BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.OK,
                    BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.Warning);
                return;
            }

            this._loopsListView.MoveSelectedDown();
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // The project's loop list is rebuilt from the rows, so the row order set by the move
            // buttons and by paste becomes the loop order. Each Tag is added as it stands, not
            // copied.
            _lighthouseProject.QuestionManager.Loops.Clear();
            foreach (ListViewItem item in _loopsListView.Items)
            {
                _lighthouseProject.QuestionManager.Loops.Add((Loop)item.Tag);
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            // Closes without touching QuestionManager.Loops; name and clone changes already
            // applied by earlier actions stay in place.
            Close();
        }

        /// <summary>
        /// Builds one tab-separated line per loop for the clipboard text. Example: name "L1", list
        /// "Colors", question 1 "Q1" and an empty question 2 give "L1\tColors\tQ1\t".
        /// </summary>
        static string LoopToTsv(Loop l)
        {
            return string.Format("{0}\t{1}\t{2}\t{3}", l.Name, l.ListName, l.AnchorQuestions.Question1, l.AnchorQuestions.Question2);
        }

        /// <summary>
        /// Up is disabled when the first row is selected, and Down when the last entry of
        /// SelectedIndices is the last row. Example: with 5 rows and rows 2 and 4 selected, Up is
        /// enabled and Down is disabled because 4 is the last index. With no selection both are
        /// disabled.
        /// </summary>
        void RefreshUpDownButtonState()
        {
            if (_loopsListView.SelectedItems.Count >= 1)
            {
                _upButton.Enabled = !_loopsListView.Items[0].Selected;
                int iLastItem = _loopsListView.Items.Count - 1;
                int iLastSelectedItem = _loopsListView.SelectedIndices[_loopsListView.SelectedIndices.Count - 1];
                _downButton.Enabled = iLastSelectedItem != iLastItem;
            }
            else
            {
                this._upButton.Enabled = false;
                this._downButton.Enabled = false;
            }
        }
    }
}
