/*
 * Lets the user view, add, edit and delete the merged-row groups held by an exercise's
 * MergedRowManager. InitializeMergedRows stores the attribute labels, the index lists and the show
 * flag, then calls RefreshMergedRows. RefreshMergedRows prunes attribute indices that have no
 * label and rebuilds the list with one row per group, in group order. The edit and delete handlers
 * rely on that order to map list rows back to groups. Add and edit hand a clone of the manager to
 * MergedRowsForm and store it on the exercise only on OK, while delete removes groups from the
 * live manager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Forms;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Controls
{
    public class MergedRowsControl : UserControl
    {
        /// <summary>
        /// Kept only so it can be passed to MergedRowsForm; a null argument is stored as an empty
        /// list.
        /// </summary>
        private List<int> m_placeholderIdxs;

        /// <summary>
        /// Passed through to MergedRowsForm unchanged; it defaults to -1 when the caller gives
        /// none.
        /// </summary>
        private int m_summedPriceIdx;

        /// <summary>
        /// Names attribute indices for display: a group index v shows as m_newAttLabels[v]. When it
        /// is null or empty, no rows are listed.
        /// </summary>
        private List<string> m_newAttLabels;

        /// <summary>
        /// Chooses between showing the list and its three buttons or only the note label.
        /// </summary>
        private bool m_bShowMergedRows;

        private IContainer components;

        private Button cmdDeleteMergedRows;

        private Button cmdEditMergedRows;

        private ListView lvMergedRows;

        private ColumnHeader columnHeader1;

        private ColumnHeader columnHeader2;

        private Button cmdAddMergedRows;

        private Label lblMergedRowsNote;

        public MergedRowsControl()
        {
            this.InitializeComponent();
        }

        public IExercise Exercise { get; private set; }

        /// <summary>
        /// Overwrites all stored state on every call, so it may be called again to rebind the
        /// control to another exercise or label set.
        /// </summary>
        public void InitializeMergedRows(IExercise ex, bool bShowMergedRows, string dontShowMergedRowsMessage, IEnumerable<string> newAttLabels, IEnumerable<int> placeholderIdxs = null, int summedPriceIdx = -1)
        {
            this.Exercise = ex;
            this.m_newAttLabels = ((newAttLabels != null) ? newAttLabels.ToList<string>() : null);
            List<int> placeholderIdxs2;
            if (placeholderIdxs != null)
            {
                placeholderIdxs2 = placeholderIdxs.ToList<int>();
            }
            else
            {
                placeholderIdxs2 = new List<int>();
            }
            this.m_placeholderIdxs = placeholderIdxs2;
            this.m_summedPriceIdx = summedPriceIdx;
            this.m_bShowMergedRows = bShowMergedRows;
            this.lblMergedRowsNote.Text = dontShowMergedRowsMessage;
            this.RefreshMergedRows();
        }

        /// <summary>
        /// Always clears the list first, which also removes the sample row added by
        /// InitializeComponent.
        /// </summary>
        public void RefreshMergedRows()
        {
            this.lvMergedRows.Items.Clear();
            this.lblMergedRowsNote.Visible = !this.m_bShowMergedRows;
            this.lvMergedRows.Visible = this.m_bShowMergedRows;
            this.cmdAddMergedRows.Visible = this.m_bShowMergedRows;
            this.cmdEditMergedRows.Visible = this.m_bShowMergedRows;
            this.cmdDeleteMergedRows.Visible = this.m_bShowMergedRows;
            if (!this.m_bShowMergedRows)
            {
                return;
            }
            if (this.m_newAttLabels == null || this.m_newAttLabels.Count < 1)
            {
                return;
            }
            BRASATEC.ZaldeVia.Classes.MergedRowManager mergedRowManager = this.Exercise.MergedRowManager;
            if (mergedRowManager == null)
            {
                return;
            }
            // Pruning runs only when the exercise has at least as many attributes as there are
            // labels. It changes the groups of the live manager, not just the display.
            if (this.Exercise.AttributeCount >= this.m_newAttLabels.Count)
            {
                // Both loops walk backward so that RemoveAt does not shift entries still to be
                // visited. With 3 labels, group {1,3,4} with destination 4 becomes {1} with
                // destination 1, and group {3,5} is emptied and removed.
                for (int i = mergedRowManager.Groups.Count - 1; i >= 0; i--)
                {
                    BRASATEC.ZaldeVia.Classes.MergedRowGroup mergedRowGroup = mergedRowManager.Groups[i];
                    int newAttCountWithoutPrice = this.m_newAttLabels.Count;
                    for (int j = mergedRowGroup.AttributesInvolved.Count - 1; j >= 0; j--)
                    {
                        if (mergedRowGroup.AttributesInvolved[j] >= newAttCountWithoutPrice)
                        {
                            mergedRowGroup.AttributesInvolved.RemoveAt(j);
                        }
                    }
                    if (mergedRowGroup.AttributesInvolved.Count == 0)
                    {
                        mergedRowManager.Groups.RemoveAt(i);
                    }
                    else if (mergedRowGroup.MergedDestination >= newAttCountWithoutPrice)
                    {
                        // A destination pruned away falls back to the first index the group still
                        // involves.
                        mergedRowGroup.MergedDestination = mergedRowGroup.AttributesInvolved[0];
                    }
                }
            }
            // If no pruning ran, group indices at or past the label count have no label and are
            // left out of the shown text.
            foreach (BRASATEC.ZaldeVia.Classes.MergedRowGroup mergedRowGroup in mergedRowManager.Groups)
            {
                this.lvMergedRows.Items.Add(new ListViewItem(new string[]
                {
                    string.Join(", ", from v in mergedRowGroup.AttributesInvolved
                    where v < this.m_newAttLabels.Count
                    select this.m_newAttLabels[v]),
                    mergedRowGroup.MergedRowLabel
                }));
            }
        }

        private void cmdAddMergedRows_Click(object sender, EventArgs e)
        {
            if (this.Exercise.MergedRowManager == null)
            {
                SystemSounds.Beep.Play();
                return;
            }
            // The dialog edits a clone, so Cancel leaves the exercise's groups untouched.
            using (MergedRowsForm mergedRowsForm = new MergedRowsForm(this.m_newAttLabels, this.m_placeholderIdxs, this.m_summedPriceIdx))
            {
                mergedRowsForm.MergedRowManager = this.Exercise.MergedRowManager.Clone();
                if (mergedRowsForm.ShowDialog(this) == DialogResult.OK)
                {
                    this.Exercise.MergedRowManager = mergedRowsForm.MergedRowManager;
                    this.RefreshMergedRows();
                }
            }
        }

        private void cmdEditMergedRows_Click(object sender, EventArgs e)
        {
            // Requires exactly one selected row, since IdxToEdit takes a single row index.
            if (this.lvMergedRows.SelectedIndices.Count != 1)
            {
                SystemSounds.Beep.Play();
                return;
            }
            using (MergedRowsForm mergedRowsForm = new MergedRowsForm(this.m_newAttLabels, this.m_placeholderIdxs, this.m_summedPriceIdx))
            {
                mergedRowsForm.MergedRowManager = this.Exercise.MergedRowManager.Clone();
                // The row index equals the group index because RefreshMergedRows adds one row per
                // group in the same order.
                mergedRowsForm.IdxToEdit = this.lvMergedRows.SelectedIndices[0];
                if (mergedRowsForm.ShowDialog(this) == DialogResult.OK)
                {
                    this.Exercise.MergedRowManager = mergedRowsForm.MergedRowManager;
                    this.RefreshMergedRows();
                }
            }
        }

        private void cmdDeleteMergedRows_Click(object sender, EventArgs e)
        {
            this.DeleteMergedRow();
        }

        private void DeleteMergedRow()
        {
            // With no selection it only beeps.
            if (this.lvMergedRows.SelectedIndices.Count < 1)
            {
                SystemSounds.Beep.Play();
                return;
            }
            bool moreThanOneSelected = this.lvMergedRows.SelectedIndices.Count > 1;
            // Builds the prompt as, for example, "Delete all 3 selected items?" or "Delete the
            // selected item?".
            if (MessageBox.Show(this, "Delete " + (moreThanOneSelected ? ("all " + this.lvMergedRows.SelectedIndices.Count) : "the") + " selected item" + (moreThanOneSelected ? "s" : "") + "?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
            {
                // Removes from the highest selected index down, so earlier removals do not shift
                // the group indices still to be removed. The list is not refreshed until the loop
                // ends.
                for (int i = this.lvMergedRows.SelectedIndices.Count - 1; i >= 0; i--)
                {
                    this.Exercise.MergedRowManager.Groups.RemoveAt(this.lvMergedRows.SelectedIndices[i]);
                }
                this.RefreshMergedRows();
            }
        }

        private void lvMergedRows_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete runs the same confirm-and-remove path as the Delete button, and the key is
            // marked handled.
            if (e.KeyCode == Keys.Delete)
            {
                this.DeleteMergedRow();
                e.Handled = true;
            }
        }

        private void lvMergedRows_DoubleClick(object sender, EventArgs e)
        {
            // Double-click edits when a row is selected and adds a group otherwise. Edit still
            // beeps unless exactly one row is selected.
            if (this.lvMergedRows.SelectedIndices.Count > 0)
            {
                this.cmdEditMergedRows_Click(sender, e);
                return;
            }
            this.cmdAddMergedRows_Click(sender, e);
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
        /// The sample row and the default note text set here are replaced by the first call to
        /// InitializeMergedRows.
        /// </summary>
        private void InitializeComponent()
        {
            ListViewItem value = new ListViewItem(new string[]
            {
                "Car Time, Bus Time",
                "Travel Time"
            }, -1);
            this.cmdDeleteMergedRows = new Button();
            this.cmdEditMergedRows = new Button();
            this.lvMergedRows = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.cmdAddMergedRows = new Button();
            this.lblMergedRowsNote = new Label();
            base.SuspendLayout();
            this.cmdDeleteMergedRows.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this.cmdDeleteMergedRows.Location = new System.Drawing.Point(145, 153);
            this.cmdDeleteMergedRows.Name = "cmdDeleteMergedRows";
            this.cmdDeleteMergedRows.Size = new System.Drawing.Size(65, 25);
            this.cmdDeleteMergedRows.TabIndex = 8;
            this.cmdDeleteMergedRows.Text = "Delete";
            this.cmdDeleteMergedRows.UseVisualStyleBackColor = true;
            this.cmdDeleteMergedRows.Click += new EventHandler(this.cmdDeleteMergedRows_Click);
            this.cmdEditMergedRows.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this.cmdEditMergedRows.Location = new System.Drawing.Point(74, 153);
            this.cmdEditMergedRows.Name = "cmdEditMergedRows";
            this.cmdEditMergedRows.Size = new System.Drawing.Size(65, 25);
            this.cmdEditMergedRows.TabIndex = 7;
            this.cmdEditMergedRows.Text = "Edit...";
            this.cmdEditMergedRows.UseVisualStyleBackColor = false;
            this.cmdEditMergedRows.Click += new EventHandler(this.cmdEditMergedRows_Click);
            this.lvMergedRows.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.lvMergedRows.Columns.AddRange(new ColumnHeader[]
            {
                this.columnHeader1,
                this.columnHeader2
            });
            this.lvMergedRows.FullRowSelect = true;
            this.lvMergedRows.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lvMergedRows.HideSelection = false;
            this.lvMergedRows.Items.AddRange(new ListViewItem[]
            {
                value
            });
            this.lvMergedRows.Location = new System.Drawing.Point(3, 3);
            this.lvMergedRows.Name = "lvMergedRows";
            this.lvMergedRows.Size = new System.Drawing.Size(831, 144);
            this.lvMergedRows.TabIndex = 5;
            this.lvMergedRows.UseCompatibleStateImageBehavior = false;
            this.lvMergedRows.View = View.Details;
            this.lvMergedRows.DoubleClick += new EventHandler(this.lvMergedRows_DoubleClick);
            this.lvMergedRows.KeyDown += new KeyEventHandler(this.lvMergedRows_KeyDown);
            this.columnHeader1.Text = "Merged Attributes";
            this.columnHeader1.Width = 235;
            this.columnHeader2.Text = "Merged Label";
            this.columnHeader2.Width = 340;
            this.cmdAddMergedRows.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this.cmdAddMergedRows.Location = new System.Drawing.Point(3, 153);
            this.cmdAddMergedRows.Name = "cmdAddMergedRows";
            this.cmdAddMergedRows.Size = new System.Drawing.Size(65, 25);
            this.cmdAddMergedRows.TabIndex = 6;
            this.cmdAddMergedRows.Text = "Add...";
            this.cmdAddMergedRows.UseVisualStyleBackColor = true;
            this.cmdAddMergedRows.Click += new EventHandler(this.cmdAddMergedRows_Click);
            this.lblMergedRowsNote.AutoSize = true;
            this.lblMergedRowsNote.Location = new System.Drawing.Point(3, 3);
            this.lblMergedRowsNote.Name = "lblMergedRowsNote";
            this.lblMergedRowsNote.Size = new System.Drawing.Size(381, 13);
            this.lblMergedRowsNote.TabIndex = 9;
            this.lblMergedRowsNote.Text = "Note: Please select an attribute list on the Attributes tab to enable merged rows.";
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.lblMergedRowsNote);
            base.Controls.Add(this.cmdDeleteMergedRows);
            base.Controls.Add(this.cmdEditMergedRows);
            base.Controls.Add(this.lvMergedRows);
            base.Controls.Add(this.cmdAddMergedRows);
            base.Name = "MergedRowsControl";
            base.Size = new System.Drawing.Size(883, 328);
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
