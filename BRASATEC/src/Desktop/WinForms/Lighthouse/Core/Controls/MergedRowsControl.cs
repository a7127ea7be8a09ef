/*
 * Lists an exercise's merged-row groups in a two-column list view (the attribute labels joined by
 * commas, and the merged label) and lets the user add, edit and delete them. Initialize stores the
 * project, exercise, labels and dialog options, then calls RefreshRows. Every change path ends in
 * RefreshRows again. Add and Edit open MergedRowsForm on a clone of the exercise's
 * MergedRowManager and swap the result in only when the dialog returns true. Delete removes groups
 * directly from the exercise's manager after the user answers Yes.
 */
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Media;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    [ExcludeFromCodeCoverage]
    public class MergedRowsControl : UserControl
    {
        /// <summary>
        /// Set only by Initialize, and every handler reads it, so Initialize must run before any
        /// button or list event fires.
        /// </summary>
        public IExercise Exercise
        {
            get;
            private set;
        }

        private ILighthouseProject _lighthouseProject;
        private bool _showMergedRows;
        /// <summary>
        /// Labels indexed by attribute number: attribute index i in a group is shown as
        /// _newAttLabels[i].
        /// </summary>
        private List<string> _newAttLabels;
        /// <summary>
        /// Never null after Initialize; it is only forwarded to MergedRowsForm.
        /// </summary>
        private List<int> _placeholderIdxs;
        /// <summary>
        /// Forwarded unchanged to MergedRowsForm; it is -1 when the caller gives none.
        /// </summary>
        private int _summedPriceIdx;

        private IContainer components;
        private Button _deleteButton;
        private Button _editButton;
        private ListView _mergedRowsListView;
        private ColumnHeader _mergedAttributesColumnHeader;
        private ColumnHeader _mergedLabelColumnHeader;
        private Button _addButton;
        private Label _mergedRowsNoteLabel;
        private TableLayoutPanel _tableLayoutPanel;

        public MergedRowsControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The last two arguments are optional and are only passed on to the add and edit dialogs.
        /// </summary>
        public void Initialize(ILighthouseProject lighthouseProject, IExercise exercise, bool showMergedRows,
                               string dontShowMergedRowsMessage, IEnumerable<string> newAttLabels,
                               IEnumerable<int> placeholderIdxs = null, int summedPriceIdx = -1)
        {
            this._lighthouseProject = lighthouseProject;
            this.Exercise = exercise;
            this._showMergedRows = showMergedRows;
            // This visibility is overwritten by RefreshRows, which shows the note whenever merged
            // rows are hidden.
            this._mergedRowsNoteLabel.Visible = !string.IsNullOrEmpty(dontShowMergedRowsMessage);
            this._mergedRowsNoteLabel.Text = dontShowMergedRowsMessage;
            // Kept null when no labels are given; RefreshRows then shows no rows.
            this._newAttLabels = newAttLabels?.ToList();
            // A missing list becomes empty so the dialogs always receive a list.
            this._placeholderIdxs = placeholderIdxs?.ToList() ?? new List<int>();
            this._summedPriceIdx = summedPriceIdx;
            this.RefreshRows();
        }

        /// <summary>
        /// Public so callers can rebuild the list after the exercise's attributes change. Besides
        /// filling the list, it prunes the exercise's MergedRowManager in place, so calling it can
        /// change stored data, not only the view.
        /// </summary>
        public void RefreshRows()
        {
            // Clearing first also removes the designer's sample row.
            this._mergedRowsListView.Items.Clear();

            // The note and the list with its buttons are mutually exclusive: exactly one side is
            // shown.
            this._mergedRowsNoteLabel.Visible = !this._showMergedRows;
            this._mergedRowsListView.Visible = this._showMergedRows;
            this._addButton.Visible = this._showMergedRows;
            this._editButton.Visible = this._showMergedRows;
            this._deleteButton.Visible = this._showMergedRows;

            if (!this._showMergedRows)
            {
                return;
            }

            // With no labels, or with no manager below, the list stays visible but empty.
            if (this._newAttLabels == null || this._newAttLabels.Count < 1)
            {
                return;
            }

            BRASATEC.ZaldeVia.Classes.MergedRowGroupList mergedRowManager = this.Exercise.MergedRowManager;

            if (mergedRowManager == null)
            {
                return;
            }

            // Only prune groups once the exercise has at least as many attributes as there are
            // labels; otherwise the attributes are still being rebuilt and indices past the label
            // count may become valid again.
            if (this.Exercise.AttributeCount >= this._newAttLabels.Count) //Meaning it's not in the process of updating the attributes
            {
                // Walk backwards so RemoveAt(i) does not shift groups not yet visited.
                for (int i = mergedRowManager.Count - 1; i >= 0; i--)
                {
                    BRASATEC.ZaldeVia.Classes.MergedRowGroup mergedRowGroup = mergedRowManager[i];
                    // Any attribute index at or above the label count has no label and would throw
                    // in the join below. With 3 labels, indices 3 and up are dropped.
                    int limit = this._newAttLabels.Count;

                    for (int j = mergedRowGroup.AttributesInvolved.Count - 1; j >= 0; j--)
                    {
                        if (mergedRowGroup.AttributesInvolved[j] >= limit)
                        {
                            mergedRowGroup.AttributesInvolved.RemoveAt(j);
                        }
                    }

                    // A group with no attributes left is removed entirely; otherwise a destination
                    // that fell out of range moves to the first surviving attribute.
                    if (mergedRowGroup.AttributesInvolved.Count == 0)
                    {
                        mergedRowManager.RemoveAt(i);
                    }
                    else if (mergedRowGroup.MergedDestination >= limit)
                    {
                        // For example, with 3 labels, a group with attributes {1, 4} and
                        // destination 4 keeps {1}, and its destination becomes 1.
                        mergedRowGroup.MergedDestination = mergedRowGroup.AttributesInvolved[0];
                    }
                }
            }

            // Every remaining index is below the label count when pruning ran, so the label lookup
            // stays in range.
            foreach (BRASATEC.ZaldeVia.Classes.MergedRowGroup mergedRowGroup in mergedRowManager)
            {
                // Rows are added in manager order, which EditButton_Click and DeleteMergedRow rely
                // on to map list indices back to groups. The Where filter matters only when
                // pruning was skipped: with labels {"A","B"} and attributes {0, 5}, the cell shows
                // "A".
                this._mergedRowsListView.Items.Add(new ListViewItem(new[]
                {
                    string.Join(", ", mergedRowGroup.AttributesInvolved.Where((v) => v < this._newAttLabels.Count).Select((v) => { return this._newAttLabels[v]; })),
                    mergedRowGroup.MergedRowLabel
                }));
            }
        }

        /// <summary>
        /// Makes the Delete key act like the Delete button; Handled stops further processing of
        /// that key.
        /// </summary>
        private void MergedRowsListView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                this.DeleteMergedRow();
                e.Handled = true;
            }
        }

        private void MergedRowsListView_DoubleClick(object sender, System.EventArgs e)
        {
            // Double-clicking a row edits it; double-clicking empty space adds a group.
            if (this._mergedRowsListView.SelectedIndices.Count > 0)
            {
                this.EditButton_Click(sender, e);
            }
            else
            {
                this.AddButton_Click(sender, e);
            }
        }

        private void AddButton_Click(object sender, System.EventArgs e)
        {
            // Without a manager there is nothing to clone, so Add only beeps.
            if (this.Exercise.MergedRowManager == null)
            {
                SystemSounds.Beep.Play();
                return;
            }

            Forms.MergedRowsForm mergedRowsForm = new Forms.MergedRowsForm();
            // The dialog edits a clone, so cancelling leaves the exercise's groups unchanged; only
            // a confirmed result replaces them.
            mergedRowsForm.Initialize(this._lighthouseProject, this.Exercise.MergedRowManager.Clone(), this._newAttLabels,
                                      this._placeholderIdxs, this._summedPriceIdx);
            // GetValueOrDefault treats a null dialog result the same as a cancel.
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(mergedRowsForm).GetValueOrDefault())
            {
                // Swaps in the dialog's manager, then RefreshRows prunes and redraws it against
                // the current labels.
                this.Exercise.MergedRowManager = mergedRowsForm.MergedRowManager;
                this.RefreshRows();
            }
        }

        private void EditButton_Click(object sender, System.EventArgs e)
        {
            // Editing needs exactly one selected row; zero or several only beep.
            if (this._mergedRowsListView.SelectedIndices.Count != 1)
            {
                SystemSounds.Beep.Play();
                return;
            }

            Forms.MergedRowsForm mergedRowsForm = new Forms.MergedRowsForm();
            // The extra argument is the list index of the group to edit, which matches its index
            // in MergedRowManager because rows are added in manager order.
            mergedRowsForm.Initialize(this._lighthouseProject, this.Exercise.MergedRowManager.Clone(), this._newAttLabels,
                                      this._placeholderIdxs, this._summedPriceIdx, this._mergedRowsListView.SelectedIndices[0]);
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(mergedRowsForm).GetValueOrDefault())
            {
                this.Exercise.MergedRowManager = mergedRowsForm.MergedRowManager;
                this.RefreshRows();
            }
        }

        private void DeleteButton_Click(object sender, System.EventArgs e)
        {
            this.DeleteMergedRow();
        }

        /// <summary>
        /// Shared by the Delete button and the Delete key; nothing is removed unless the user
        /// answers Yes.
        /// </summary>
        private void DeleteMergedRow()
        {
            if (this._mergedRowsListView.SelectedIndices.Count < 1)
            {
                SystemSounds.Beep.Play();
                return;
            }

            // Picks wording such as "Delete all 3 selected items?" versus "Delete the selected
            // item?".
            bool plural = this._mergedRowsListView.SelectedIndices.Count > 1;

            if (LighthouseApplicationSingleton.Instance.DialogService.Present("Delete " + (plural ? "all " + this._mergedRowsListView.SelectedIndices.Count : "the") +
                                                                      " selected item" + (plural ? "s" : "") + "?",
                                                                      caption: "Lighthouse Studio",
                                                                      Desktop.Application.Abstractions.UserInteractionOption.YesNo,
                                                                      Desktop.Application.Abstractions.UserInteractionIcon.Question) ==
                                                                      Desktop.Application.Abstractions.UserInteractionResult.Yes)
            {
                // Remove from the highest selected index down so earlier removals do not shift
                // later ones; this relies on SelectedIndices being in ascending order.
                for (int i = this._mergedRowsListView.SelectedIndices.Count - 1; i >= 0; i--)
                {
                    this.Exercise.MergedRowManager.RemoveAt(this._mergedRowsListView.SelectedIndices[i]);
                }

                this.RefreshRows();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 4-column, 3-row table: the note in row 0, the list spanning row 1, and Add,
        /// Edit and Delete in row 2. Row 1 takes all spare height, and the last column absorbs
        /// spare width.
        /// </summary>
        private void InitializeComponent()
        {
            ListViewItem sampleItem = new ListViewItem(new[] { "Car Time, Bus Time", "Travel Time" }, -1);
            this._deleteButton = new Button();
            this._editButton = new Button();
            this._mergedRowsListView = new ListView();
            this._mergedAttributesColumnHeader = new ColumnHeader();
            this._mergedLabelColumnHeader = new ColumnHeader();
            this._addButton = new Button();
            this._mergedRowsNoteLabel = new Label();
            this._tableLayoutPanel = new TableLayoutPanel();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();

            // _deleteButton
            this._deleteButton.Location = new Point(145, 272);
            this._deleteButton.Name = "_deleteButton";
            this._deleteButton.Size = new Size(65, 25);
            this._deleteButton.TabIndex = 8;
            this._deleteButton.Text = "Delete";
            this._deleteButton.UseVisualStyleBackColor = true;
            this._deleteButton.Click += this.DeleteButton_Click;

            // _editButton
            this._editButton.Location = new Point(74, 272);
            this._editButton.Name = "_editButton";
            this._editButton.Size = new Size(65, 25);
            this._editButton.TabIndex = 7;
            this._editButton.Text = "Edit...";
            this._editButton.UseVisualStyleBackColor = true;
            this._editButton.Click += this.EditButton_Click;

            // _mergedRowsListView
            this._mergedRowsListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._mergedRowsListView.Columns.AddRange(new[] { this._mergedAttributesColumnHeader, this._mergedLabelColumnHeader });
            this._tableLayoutPanel.SetColumnSpan(this._mergedRowsListView, 4);
            this._mergedRowsListView.FullRowSelect = true;
            this._mergedRowsListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this._mergedRowsListView.HideSelection = false;
            this._mergedRowsListView.Items.AddRange(new[] { sampleItem });
            this._mergedRowsListView.Location = new Point(3, 16);
            this._mergedRowsListView.Name = "_mergedRowsListView";
            this._mergedRowsListView.Size = new Size(594, 250);
            this._mergedRowsListView.TabIndex = 5;
            this._mergedRowsListView.UseCompatibleStateImageBehavior = false;
            this._mergedRowsListView.View = View.Details;
            this._mergedRowsListView.DoubleClick += this.MergedRowsListView_DoubleClick;
            this._mergedRowsListView.KeyDown += this.MergedRowsListView_KeyDown;

            // _mergedAttributesColumnHeader
            this._mergedAttributesColumnHeader.Text = "Merged Attributes";
            this._mergedAttributesColumnHeader.Width = 235;

            // _mergedLabelColumnHeader
            this._mergedLabelColumnHeader.Text = "Merged Label";
            this._mergedLabelColumnHeader.Width = 340;

            // _addButton
            this._addButton.Location = new Point(3, 272);
            this._addButton.Name = "_addButton";
            this._addButton.Size = new Size(65, 25);
            this._addButton.TabIndex = 6;
            this._addButton.Text = "Add...";
            this._addButton.UseVisualStyleBackColor = true;
            this._addButton.Click += this.AddButton_Click;

            // _mergedRowsNoteLabel
            this._mergedRowsNoteLabel.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._mergedRowsNoteLabel, 4);
            this._mergedRowsNoteLabel.Location = new Point(3, 0);
            this._mergedRowsNoteLabel.Name = "_mergedRowsNoteLabel";
            this._mergedRowsNoteLabel.Size = new Size(381, 13);
            this._mergedRowsNoteLabel.TabIndex = 9;
            this._mergedRowsNoteLabel.Text = "Note: Please select an attribute list on the Attributes tab to enable merged rows.";

            // _tableLayoutPanel
            this._tableLayoutPanel.ColumnCount = 4;
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._mergedRowsNoteLabel, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._deleteButton, 2, 2);
            this._tableLayoutPanel.Controls.Add(this._mergedRowsListView, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._editButton, 1, 2);
            this._tableLayoutPanel.Controls.Add(this._addButton, 0, 2);
            this._tableLayoutPanel.Dock = DockStyle.Fill;
            this._tableLayoutPanel.Location = new Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 3;
            this._tableLayoutPanel.RowStyles.Add(new RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle());
            this._tableLayoutPanel.Size = new Size(600, 300);
            this._tableLayoutPanel.TabIndex = 10;

            // MergedRowsControl
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "MergedRowsControl";
            this.Size = new Size(600, 300);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
