/*
 * Lets the user keep a project's list of recode maps and pick at most one to apply, using a
 * checkbox list view. Initialize fills the list from the project's recode manager. Add, edit,
 * delete, cut, copy and paste then change only the list items, whose Tag holds each RecodeMap.
 * Save writes those items back to the manager and records the checked map, which GetRecodeMap
 * reports by name. The _ignoreEvents flag silences the ItemChecked handler during bulk list
 * changes, and the status label is refreshed by calling that handler directly afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using LighthouseStudio.Core.Properties;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class RecodeMapControl : UserControl
    {
        private ILighthouseProject _lighthouseProject;
        /// <summary>
        /// When true, lvRecodeMaps_ItemChecked returns at once, so bulk inserts, removals and check
        /// changes do not recompute the status label item by item.
        /// </summary>
        private bool _ignoreEvents;
        /// <summary>
        /// Set from the name passed to Initialize and replaced by Save with the checked item's map;
        /// null means no map applied, and GetRecodeMap then returns an empty string.
        /// </summary>
        private RecodeMap _selectedMap;
        /// <summary>
        /// Status label texts; the {0} in the single-map text is filled with the checked item's
        /// name.
        /// </summary>
        private const string NoRecodeDescription = "No Recode Map Applied";
        private const string OneRecodeDescription = "Applied Recode Map: {0}";
        private const string MultipleRecodeError = "ERROR: More than one recode map is checked. Only one recode map can be applied.";

        public RecodeMapControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The item whose name matches the looked-up map starts checked; when the lookup gives
        /// null, every item starts unchecked.
        /// </summary>
        public void Initialize(ILighthouseProject lighthouseProject, string recodeMap)
        {
            _lighthouseProject = lighthouseProject;

            _selectedMap = _lighthouseProject.RecodeManager.RecodeByName(recodeMap);

            _recodeMapsListView.BeginUpdate();
            // Raised before Checked is set on new items, so the handler does not run once per
            // added row.
            _ignoreEvents = true;

            _recodeMapsListView.Items.Clear();

            foreach (RecodeMap map in _lighthouseProject.RecodeManager)
            {
                ListViewItem item = _recodeMapsListView.Items.Add(map.Name);
                item.SubItems.Add(map.Comment);
                item.Tag = map;
                item.Checked = _selectedMap != null && map.Name == _selectedMap.Name;
            }

            _ignoreEvents = false;
            _recodeMapsListView.EndUpdate();
            _recodeMapsListView.Select();

            if (_recodeMapsListView.Items.Count > 0)
            {
                // The handler ignores the item it is given and rescans every row, so passing the
                // first item only forces one label refresh.
                lvRecodeMaps_ItemChecked(_recodeMapsListView, new ItemCheckedEventArgs(_recodeMapsListView.Items[0]));
            }
        }

        /// <summary>
        /// Returns false as soon as a second checked item is seen and true for zero or one. For
        /// checks [off, on, on] it stops at the third row and returns false.
        /// </summary>
        public bool Verify()
        {
            bool foundSelectedRecode = false;
            foreach (ListViewItem item in _recodeMapsListView.Items)
            {
                if (foundSelectedRecode && item.Checked)
                {
                    return false;
                }

                foundSelectedRecode |= item.Checked;
            }

            return true;
        }

        /// <summary>
        /// Rebuilds the manager in list order from the Tag objects, so list edits reach the project
        /// only here. If several items are checked, the last one wins as _selectedMap; Verify
        /// reports that case.
        /// </summary>
        public void Save()
        {
            _lighthouseProject.RecodeManager.Clear();
            _selectedMap = null;

            foreach(ListViewItem item in _recodeMapsListView.Items)
            {
                _lighthouseProject.RecodeManager.Add((RecodeMap)item.Tag);

                if(item.Checked)
                {
                    _selectedMap = (RecodeMap)item.Tag;
                }
            }
        }

        public string GetRecodeMap()
        {
            if (_selectedMap != null)
            {
                return _selectedMap.Name;
            }
            return String.Empty;
        }

        private void cmdCutRecode_Click(object sender, EventArgs e)
        {
            if (_recodeMapsListView.SelectedItems.Count == 0)
            {
                SystemSounds.Beep.Play();
                return;
            }

            // A failed clipboard copy aborts the cut, so nothing is removed unless it was copied.
            if (!this.CopySelectedRecodes())
            {
                SystemSounds.Beep.Play();
                return;
            }

            _recodeMapsListView.BeginUpdate();
            _ignoreEvents = true;

            // Removes from the highest selected index down, so earlier indices stay valid. With
            // rows 1 and 3 selected, row 3 goes first, then row 1.
            for(int i = _recodeMapsListView.SelectedIndices.Count - 1; i >= 0; --i)
            {
                _recodeMapsListView.Items.RemoveAt(_recodeMapsListView.SelectedIndices[i]);
            }

            _recodeMapsListView.EndUpdate();
            _ignoreEvents = false;
        }

        private void cmdCopyRecode_Click(object sender, EventArgs e)
        {
            if (_recodeMapsListView.SelectedIndices.Count == 0)
            {
                SystemSounds.Beep.Play();
                return;
            }

            this.CopySelectedRecodes();
        }

        private void cmdPasteRecode_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            // An empty result, from nothing or the wrong kind of data on the clipboard, beeps, and
            // the cursor is restored before returning.
            List<RecodeMap> maps = ClipboardExtensions.GetObjectsFromClipboard<RecodeMap>();
            if(maps.Count == 0)
            {
                SystemSounds.Beep.Play();
                Cursor.Current = Cursors.Default;
                return;
            }

            // Pasted maps go right after the last selected row, or at the end when nothing is
            // selected.
            int insertIndex = _recodeMapsListView.SelectedIndices.Count == 0 ? _recodeMapsListView.Items.Count : (_recodeMapsListView.SelectedIndices[_recodeMapsListView.SelectedIndices.Count - 1] + 1);
            _recodeMapsListView.BeginUpdate();
            _ignoreEvents = true;
            _recodeMapsListView.SelectedIndices.Clear();

            // Names compare case-insensitively, so "Map" and "MAP" count as the same name.
            HashSet<string> existingNames = new HashSet<string>(_recodeMapsListView.Items.Cast<ListViewItem>().Select(x => ((RecodeMap)x.Tag).Name), StringComparer.OrdinalIgnoreCase);
            // The pattern splits a name into its text and its trailing digits. Both groups may be
            // empty, so every name matches.
            Regex pasteIncrementNameRegex = new Regex("^(.*?)([0-9]*)$");
            foreach(RecodeMap map in maps)
            {
                Match incrementMatch = pasteIncrementNameRegex.Match(map.Name);
                string newPasteNameBase = incrementMatch.Groups[1].Value;
                int counter;
                // An empty digit run, or one too long for int, starts the counter at 0.
                if(!int.TryParse(incrementMatch.Groups[2].Value, out counter))
                {
                    counter = 0;
                }

                int newPasteCounter = counter + 1;
                // A name is changed only if it clashes. "Map2" clashing becomes "Map3", then
                // "Map4" while those clash; "Map" becomes "Map1".
                while (existingNames.Contains(map.Name))
                {
                    map.Name = newPasteNameBase + newPasteCounter;
                    ++newPasteCounter;
                }
                // Recording the final name keeps maps pasted together from clashing with each
                // other.
                existingNames.Add(map.Name);

                ListViewItem item = _recodeMapsListView.Items.Insert(insertIndex, map.Name);
                item.SubItems.Add(map.Comment);
                item.Tag = map;
                item.Selected = true;
                item.EnsureVisible();
                // Advancing the index keeps pasted maps in their clipboard order.
                ++insertIndex;
            }

            _recodeMapsListView.EndUpdate();
            _ignoreEvents = false;
            Cursor.Current = Cursors.Default;
        }

        private void cmdAddRecode_Click(object sender, EventArgs e)
        {
            // Every current name is taken, so the new map must have a unique name.
            HashSet<string> existingNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (ListViewItem item in _recodeMapsListView.Items)
            {
                existingNames.Add(item.Text);
            }

            var form = new RecodeMapSettingsForm();
            // The dialog edits a project clone, so a cancelled dialog leaves the real project
            // unchanged.
            var clonedLighthouseProject = _lighthouseProject.Clone();

            form.Initialize(clonedLighthouseProject, existingNames, new RecodeMap());

            // Only a true dialog result copies the clone back and appends the new map as the sole
            // selected row.
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(form, true) == true)
            {
                _lighthouseProject.UpdateFromClone(clonedLighthouseProject);
                _ignoreEvents = true;

                _recodeMapsListView.BeginUpdate();
                _recodeMapsListView.SelectedIndices.Clear();

                ListViewItem item = _recodeMapsListView.Items.Add(form.RecodeMap.Name);
                item.SubItems.Add(form.RecodeMap.Comment);
                item.Tag = form.RecodeMap;
                item.Selected = true;
                item.EnsureVisible();

                _recodeMapsListView.EndUpdate();
                _ignoreEvents = false;
            }
        }

        private void cmdEditRecode_Click(object sender, EventArgs e)
        {
            if (_recodeMapsListView.SelectedItems.Count == 0)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please select a recode map to edit.");
                return;
            }

            if (_recodeMapsListView.SelectedItems.Count > 1)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please select only one recode map to edit.");
                return;
            }

            // The edited row's own name is left out of the taken names, so the map may keep its
            // name.
            HashSet<string> existingNames = new HashSet<string>(_recodeMapsListView.Items.Cast<ListViewItem>()
                .Where(x => !x.Selected)
                .Select(x => x.Text), StringComparer.OrdinalIgnoreCase);

            var recodeMapForm = new RecodeMapSettingsForm()
            {
                Text = "Edit Recode Map"
            };
            var clonedLighthouseProject = _lighthouseProject.Clone();

            // The dialog works on a clone of the map, so cancelling leaves the row's Tag
            // untouched.
            recodeMapForm.Initialize(clonedLighthouseProject, existingNames, ((RecodeMap)_recodeMapsListView.SelectedItems[0].Tag).Clone());

            if (LighthouseApplicationSingleton.Instance.DialogService.Show(recodeMapForm, true) == true)
            {
                _lighthouseProject.UpdateFromClone(clonedLighthouseProject);
                _recodeMapsListView.BeginUpdate();
                _ignoreEvents = true;

                _recodeMapsListView.SelectedItems[0].Text = recodeMapForm.RecodeMap.Name;
                _recodeMapsListView.SelectedItems[0].SubItems[1].Text = recodeMapForm.RecodeMap.Comment;
                // The Tag is replaced by the dialog's map, which Save will write back to the
                // project.
                _recodeMapsListView.SelectedItems[0].Tag = recodeMapForm.RecodeMap;

                _ignoreEvents = false;
                _recodeMapsListView.EndUpdate();

                // The edit may rename the checked map, so the label is refreshed to show the new
                // name.
                lvRecodeMaps_ItemChecked(_recodeMapsListView, new ItemCheckedEventArgs(_recodeMapsListView.SelectedItems[0]));
            }
        }

        private void cmdDelete_Click(object sender, EventArgs e)
        {
            if (_recodeMapsListView.SelectedIndices.Count == 0)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please select a recode map to delete.");
                return;
            }

            string question = "Are you sure you would like to delete ";
            if(_recodeMapsListView.SelectedIndices.Count == 1)
            {
                question += "the selected recode map?";
            }
            else
            {
                question += string.Format("all {0} selected recode maps?", _recodeMapsListView.SelectedItems.Count);
            }

            var result = LighthouseApplicationSingleton.Instance.DialogService.Present(question, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question);
            // Only a No answer stops the deletion.
            if(result == UserInteractionResult.No)
            {
                return;
            }

            _recodeMapsListView.BeginUpdate();
            _ignoreEvents = true;

            // Removes from the highest selected index down, so earlier indices stay valid during
            // removal.
            for(int i = _recodeMapsListView.SelectedIndices.Count - 1; i >= 0; --i)
            {
                _recodeMapsListView.Items.RemoveAt(_recodeMapsListView.SelectedIndices[i]);
            }

            _recodeMapsListView.EndUpdate();
            _recodeMapsListView.Select();

            _ignoreEvents = false;

            // The handler rescans all rows, so a null item is enough to refresh the label after
            // checked rows may have gone.
            lvRecodeMaps_ItemChecked(_recodeMapsListView, new ItemCheckedEventArgs(null));
        }

        /// <summary>
        /// Scans every row instead of using the event's item, so it gives the same label however it
        /// is reached. With checks [on, off, on] it shows the error at the third row and stops;
        /// with one checked row named "A" it shows "Applied Recode Map: A".
        /// </summary>
        private void lvRecodeMaps_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (_ignoreEvents)
            {
                return;
            }

            ListViewItem selectedRecode = null;
            foreach (ListViewItem item in _recodeMapsListView.Items)
            {
                if (item != null)
                {
                    if (selectedRecode != null && item.Checked)
                    {
                        _recodingLabel.Text = MultipleRecodeError;
                        return;
                    }

                    if (item.Checked)
                    {
                        selectedRecode = item;
                    }
                }
            }

            if (selectedRecode != null && selectedRecode.Checked)
            {
                _recodingLabel.Text = String.Format(OneRecodeDescription, selectedRecode.Text);
            }
            else
            {
                _recodingLabel.Text = NoRecodeDescription;
            }
        }

        /// <summary>
        /// Ctrl+X, Ctrl+C, Ctrl+V and Delete run the same handlers as the buttons, passing the
        /// matching button as sender.
        /// </summary>
        private void lvRecodeMaps_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.X && e.Control)
            {
                this.cmdCutRecode_Click(_cutButton, EventArgs.Empty);
            }
            else if(e.KeyCode == Keys.C && e.Control)
            {
                this.cmdCopyRecode_Click(_copyButton, EventArgs.Empty);
            }
            else if(e.KeyCode == Keys.V && e.Control)
            {
                this.cmdPasteRecode_Click(_pasteButton, EventArgs.Empty);
            }
            else if(e.KeyCode == Keys.Delete)
            {
                this.cmdDelete_Click(_deleteButton, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Passes the selected maps and their names as ids to the project's clipboard copy and
        /// returns its success flag, which the cut handler uses to decide whether to remove rows.
        /// </summary>
        private bool CopySelectedRecodes()
        {
            var recodes = _recodeMapsListView.SelectedItems.Cast<ListViewItem>().Select(x => (RecodeMap)x.Tag);
            var ids = _recodeMapsListView.SelectedItems.Cast<ListViewItem>().Select(x => ((RecodeMap)x.Tag).Name);
            return _lighthouseProject.CopyObjectsToClipboard(recodes, ids);
        }

        /// <summary>
        /// The components container owns the tooltip, so disposing it releases the tooltip with the
        /// control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._deleteButton = new System.Windows.Forms.Button();
            this._editButton = new System.Windows.Forms.Button();
            this._addButton = new System.Windows.Forms.Button();
            this._cutButton = new System.Windows.Forms.Button();
            this._pasteButton = new System.Windows.Forms.Button();
            this._copyButton = new System.Windows.Forms.Button();
            this._recodeMapsListView = new System.Windows.Forms.ListView();
            this.columnRecodeMap = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnRecodeComment = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this._recodingLabel = new System.Windows.Forms.Label();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._clipboardFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._mainTableLayoutPanel.SuspendLayout();
            this._clipboardFlowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _deleteButton
            // 
            this._deleteButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._deleteButton.Location = new System.Drawing.Point(193, 372);
            this._deleteButton.Name = "_deleteButton";
            this._deleteButton.Size = new System.Drawing.Size(89, 25);
            this._deleteButton.TabIndex = 5;
            this._deleteButton.Text = "Delete";
            this._deleteButton.UseVisualStyleBackColor = true;
            this._deleteButton.Click += new System.EventHandler(this.cmdDelete_Click);
            // 
            // _editButton
            // 
            this._editButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._editButton.Location = new System.Drawing.Point(98, 372);
            this._editButton.Name = "_editButton";
            this._editButton.Size = new System.Drawing.Size(89, 25);
            this._editButton.TabIndex = 4;
            this._editButton.Text = "Edit...";
            this._editButton.UseVisualStyleBackColor = true;
            this._editButton.Click += new System.EventHandler(this.cmdEditRecode_Click);
            // 
            // _addButton
            // 
            this._addButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._addButton.Location = new System.Drawing.Point(3, 372);
            this._addButton.Name = "_addButton";
            this._addButton.Size = new System.Drawing.Size(89, 25);
            this._addButton.TabIndex = 3;
            this._addButton.Text = "Add...";
            this._addButton.UseVisualStyleBackColor = true;
            this._addButton.Click += new System.EventHandler(this.cmdAddRecode_Click);
            // 
            // _cutButton
            // 
            this._cutButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_24;
            this._cutButton.Location = new System.Drawing.Point(3, 3);
            this._cutButton.Name = "_cutButton";
            this._cutButton.Size = new System.Drawing.Size(33, 33);
            this._cutButton.TabIndex = 0;
            this._cutButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this._toolTip.SetToolTip(this._cutButton, "Cut selected recode maps");
            this._cutButton.UseVisualStyleBackColor = true;
            this._cutButton.Click += new System.EventHandler(this.cmdCutRecode_Click);
            // 
            // _pasteButton
            // 
            this._pasteButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_24;
            this._pasteButton.Location = new System.Drawing.Point(3, 81);
            this._pasteButton.Name = "_pasteButton";
            this._pasteButton.Size = new System.Drawing.Size(33, 33);
            this._pasteButton.TabIndex = 2;
            this._pasteButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this._toolTip.SetToolTip(this._pasteButton, "Paste recode maps from clipboard");
            this._pasteButton.UseVisualStyleBackColor = true;
            this._pasteButton.Click += new System.EventHandler(this.cmdPasteRecode_Click);
            // 
            // _copyButton
            // 
            this._copyButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_24;
            this._copyButton.Location = new System.Drawing.Point(3, 42);
            this._copyButton.Name = "_copyButton";
            this._copyButton.Size = new System.Drawing.Size(33, 33);
            this._copyButton.TabIndex = 1;
            this._copyButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this._toolTip.SetToolTip(this._copyButton, "Copy selected recode maps");
            this._copyButton.UseVisualStyleBackColor = true;
            this._copyButton.Click += new System.EventHandler(this.cmdCopyRecode_Click);
            // 
            // _recodeMapsListView
            // 
            this._recodeMapsListView.CheckBoxes = true;
            this._recodeMapsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnRecodeMap,
            this.columnRecodeComment});
            this._mainTableLayoutPanel.SetColumnSpan(this._recodeMapsListView, 4);
            this._recodeMapsListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._recodeMapsListView.FullRowSelect = true;
            this._recodeMapsListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this._recodeMapsListView.HideSelection = false;
            this._recodeMapsListView.Location = new System.Drawing.Point(3, 3);
            this._recodeMapsListView.Name = "_recodeMapsListView";
            this._recodeMapsListView.Size = new System.Drawing.Size(549, 340);
            this._recodeMapsListView.TabIndex = 0;
            this._recodeMapsListView.UseCompatibleStateImageBehavior = false;
            this._recodeMapsListView.View = System.Windows.Forms.View.Details;
            this._recodeMapsListView.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvRecodeMaps_ItemChecked);
            this._recodeMapsListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvRecodeMaps_KeyDown);
            // 
            // columnRecodeMap
            // 
            this.columnRecodeMap.Text = "Recode Map";
            this.columnRecodeMap.Width = 150;
            // 
            // columnRecodeComment
            // 
            this.columnRecodeComment.Text = "Comment";
            this.columnRecodeComment.Width = 271;
            // 
            // _recodingLabel
            // 
            this._recodingLabel.AutoSize = true;
            this._mainTableLayoutPanel.SetColumnSpan(this._recodingLabel, 4);
            this._recodingLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._recodingLabel.Location = new System.Drawing.Point(3, 346);
            this._recodingLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 10);
            this._recodingLabel.Name = "_recodingLabel";
            this._recodingLabel.Size = new System.Drawing.Size(549, 13);
            this._recodingLabel.TabIndex = 2;
            this._recodingLabel.Text = "No Recode Map Applied";
            // 
            // _mainTableLayoutPanel
            // 
            this._mainTableLayoutPanel.ColumnCount = 5;
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.Controls.Add(this._addButton, 0, 2);
            this._mainTableLayoutPanel.Controls.Add(this._recodingLabel, 0, 1);
            this._mainTableLayoutPanel.Controls.Add(this._editButton, 1, 2);
            this._mainTableLayoutPanel.Controls.Add(this._deleteButton, 2, 2);
            this._mainTableLayoutPanel.Controls.Add(this._recodeMapsListView, 0, 0);
            this._mainTableLayoutPanel.Controls.Add(this._clipboardFlowLayoutPanel, 4, 0);
            this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.RowCount = 3;
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.Size = new System.Drawing.Size(600, 400);
            this._mainTableLayoutPanel.TabIndex = 0;
            // 
            // _clipboardFlowLayoutPanel
            // 
            this._clipboardFlowLayoutPanel.AutoSize = true;
            this._clipboardFlowLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._clipboardFlowLayoutPanel.Controls.Add(this._cutButton);
            this._clipboardFlowLayoutPanel.Controls.Add(this._copyButton);
            this._clipboardFlowLayoutPanel.Controls.Add(this._pasteButton);
            this._clipboardFlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._clipboardFlowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this._clipboardFlowLayoutPanel.Location = new System.Drawing.Point(558, 3);
            this._clipboardFlowLayoutPanel.Name = "_clipboardFlowLayoutPanel";
            this._clipboardFlowLayoutPanel.Size = new System.Drawing.Size(39, 340);
            this._clipboardFlowLayoutPanel.TabIndex = 1;
            // 
            // RecodeMapControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._mainTableLayoutPanel);
            this.Name = "RecodeMapControl";
            this.Size = new System.Drawing.Size(600, 400);
            this._mainTableLayoutPanel.ResumeLayout(false);
            this._mainTableLayoutPanel.PerformLayout();
            this._clipboardFlowLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.ComponentModel.IContainer components;
        private Button _deleteButton;
        private Button _editButton;
        private Button _addButton;
        private Button _cutButton;
        private Button _pasteButton;
        private Button _copyButton;
        /// <summary>
        /// Each row's Text is the map name, SubItems[1] is its comment, Tag is the RecodeMap
        /// itself, and the checkbox marks the applied map.
        /// </summary>
        private ListView _recodeMapsListView;
        private ColumnHeader columnRecodeMap;
        private ColumnHeader columnRecodeComment;
        /// <summary>
        /// Shows no map, one applied map, or the error for more than one checked map, as set by
        /// lvRecodeMaps_ItemChecked.
        /// </summary>
        private Label _recodingLabel;
        private ToolTip _toolTip;
        private TableLayoutPanel _mainTableLayoutPanel;
        private FlowLayoutPanel _clipboardFlowLayoutPanel;
    }
}
