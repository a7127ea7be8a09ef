/*
 * Lets the user edit pairwise constraints between the entries of ItemsList, stored as two-element
 * tuples in Constraints. Load fills the left list with every item, tagged by whether it already
 * heads a constraint. Selecting exactly one left item fills the right checklist with every other
 * item, checking those it is constrained over. Checking or unchecking then adds or removes the
 * matching tuple and updates the left icon. ItemsList and Constraints must be set before Load, and
 * m_bManualRefreshRight stops the control's own check changes from being treated as user edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.ZaldeVia.Controls
{
    // ReSharper disable once InconsistentNaming
    public partial class MaxDiffConstraints : UserControl
    {
        /// <summary>
        /// Estimated pixels per character, used to widen the left column so that long labels fit.
        /// </summary>
        private const int CharWidth = 6;

        /// <summary>
        /// Caps the left column width at 256 characters, which is 1536 pixels.
        /// </summary>
        private const int ListViewMaxChars = 256;

        /// <summary>
        /// While true, lstConstraintRight_ItemCheck returns at once, so checks set in code do not
        /// add or remove constraints.
        /// </summary>
        private bool m_bManualRefreshRight;

        /// <summary>
        /// Each tuple holds [preferred item index, less preferred item index], both indexes into
        /// ItemsList.
        /// </summary>
        public CTupleArray Constraints { get; set; }

        public PredefinedList ItemsList { private get; set; }

        public string HelpContextId { get; set; }

        public bool ShowScaleConstraints { get; set; }
        public bool UseScaleConstraints
        {
            get => chkUseScaleConstraints.Checked;
            set => chkUseScaleConstraints.Checked = value;
        }

        public MaxDiffConstraints()
        {
            InitializeComponent();
        }

        private void cmdDelete_Click(object sender, EventArgs e)
        {
            if (DialogResult.No == MessageBox.Show("Are you sure you want to delete ALL the constraints in this MaxDiff exercise?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                return;
            }

            RemoveAllConstraints();
        }

        private void dlgMaxDiffConstraints_Load(object sender, EventArgs e)
        {
            HelpContextId = "HID_WEB_MaxDiffScores";
            // The column starts 20 pixels narrower than the list and grows only if a label needs
            // more room.
            int newWidth = lvConstraintLeft.Width - 20;

            // Pads index numbers to the widest one. With 12 items this is 2, so item 3 becomes "3.
            // " plus two spaces, and item 10 gets no padding.
            int numCharIndexLength = ItemsList.Count.ToString().Length; // num characters in label for matrix index

            for (int i = 0; i < ItemsList.Count; i++)
            {
                string label = (i + 1) + ". " + new string(' ', (numCharIndexLength - (i + 1).ToString().Length) * 2) + ItemsList[i].FriendlyLabelOrDisplayTextIfNone;

                if (ItemHasConstraints(i))
                {
                    lvConstraintLeft.Items.Add(label, "constrained");
                }
                else
                {
                    lvConstraintLeft.Items.Add(label, "not_constrained");
                }

                if (label.Length * CharWidth > newWidth)
                {
                    newWidth = label.Length * CharWidth;
                }
            }

            if (newWidth > ListViewMaxChars * CharWidth)
            {
                newWidth = ListViewMaxChars * CharWidth;
            }

            lvConstraintLeft.Columns[0].Width = newWidth;
            if (lvConstraintLeft.Items.Count > 0)
            {
                lvConstraintLeft.Items[0].Selected = false;
            }

            chkUseScaleConstraints.Visible = ShowScaleConstraints;
            if (ShowScaleConstraints)
            {
                chkUseScaleConstraints.Checked = UseScaleConstraints;
            }
        }

        private void lvConstraintLeft_SelectedIndexChanged(object sender, EventArgs e)
        {
            lstConstraintRight.Items.Clear();

            if (lvConstraintLeft.SelectedIndices.Count != 1)
            {
                return;
            }

            // Load constraints for the selected item
            int iSelectedIndex = lvConstraintLeft.SelectedIndices[0];

            for (int i = 0; i < ItemsList.Count; i++)
            {
                if (i != iSelectedIndex)
                {
                    lstConstraintRight.Items.Add(ItemsList[i].FriendlyLabelOrDisplayTextIfNone);
                }
            }

            m_bManualRefreshRight = true;

            // The right list leaves out the selected item, so any index after it shifts down by
            // one. With item 2 selected, constrained item 5 sits at right row 4, while item 1
            // stays at row 1.
            var constrainedItems = new List<int>(GetItemsConstrainedBy(iSelectedIndex));
            for (int i = constrainedItems.Count - 1; i >= 0; i--)
            {
                if (constrainedItems[i] < iSelectedIndex)
                {
                    lstConstraintRight.Items[constrainedItems[i]].Checked = true;
                }
                else
                {
                    lstConstraintRight.Items[constrainedItems[i] - 1].Checked = true;
                }
            }

            m_bManualRefreshRight = false;
        }

        private void lstConstraintRight_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            int iCheckedIndex = e.Index;

            bool bCheck = e.NewValue == CheckState.Checked;
            if (m_bManualRefreshRight)
            {
                return;
            }

            lvConstraintLeft.BeginUpdate();

            // The right list is filled only when exactly one left item is selected, so a selection
            // exists whenever a row can be checked.
            int iSelectedIndex = lvConstraintLeft.SelectedIndices[0];
            // Maps the right row back to an ItemsList index. With item 2 selected, row 4 becomes
            // item 5, and row 1 stays item 1.
            if (iCheckedIndex >= iSelectedIndex)
            {
                iCheckedIndex++;
            }

            if (bCheck)
            {
                AddConstraint(iSelectedIndex, iCheckedIndex);
                lvConstraintLeft.SelectedItems[0].ImageKey = "constrained";
            }
            else
            {
                RemoveConstraint(iSelectedIndex, iCheckedIndex);
                // The icon is cleared only when no other constraint still starts at this item.
                if (!ItemHasConstraints(iSelectedIndex))
                {
                    lvConstraintLeft.SelectedItems[0].ImageKey = "not_constrained";
                }
            }

            lvConstraintLeft.EndUpdate();
            lvConstraintLeft.Select();
        }

        private void dlgMaxDiffConstraints_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);
            hlpevent.Handled = true;
        }

        private void AddConstraint(int lLeftIdx, int lRightIdx)
        {
            CTuple constraint = new CTuple();
            constraint.Initialize(2);
            constraint[0] = lLeftIdx;
            constraint[1] = lRightIdx;
            Constraints.Add(constraint);
        }

        private IEnumerable<int> GetItemsConstrainedBy(int iItemIdx)
        {
            return Constraints.Where(oConstraint => oConstraint[0] == iItemIdx).Select(oConstraint => oConstraint[1]).ToList();
        }

        private bool ItemHasConstraints(int lItemIdx)
        {
            return Constraints.Any(oConstraint => oConstraint[0] == lItemIdx);
        }

        private void RemoveAllConstraints()
        {
            lvConstraintLeft.BeginUpdate();

            Constraints.RemoveAll();

            for (int i = 0; i < ItemsList.Count; i++)
            {
                // Reads lvConstraintLeft by ItemsList index, so this relies on Load having filled
                // one row per item.
                lvConstraintLeft.Items[i].ImageKey = "not_constrained";

                // The right list holds one row fewer than ItemsList, and none when nothing is
                // selected, so this bound keeps i in range.
                if (lstConstraintRight.Items.Count > 0 && i < lstConstraintRight.Items.Count)
                {
                    // The flag stays set around each uncheck so that the ItemCheck handler does
                    // not try to remove constraints that were already cleared.
                    m_bManualRefreshRight = true;
                    lstConstraintRight.Items[i].Checked = false;
                    m_bManualRefreshRight = false;
                }
            }

            lvConstraintLeft.EndUpdate();
            lvConstraintLeft.Select();
        }

        private void RemoveConstraint(int lLeftIdx, int lRightIdx)
        {
            // Walking backwards keeps the remaining indexes valid after a removal, and it removes
            // every duplicate of the pair, not only the first.
            for (int i = Constraints.Count - 1; i >= 0; i--)
            {
                CTuple constraint = Constraints[i];
                if (constraint[0] == lLeftIdx && constraint[1] == lRightIdx)
                {
                    Constraints.Remove(i);
                }
            }
        }

        internal void Reset()
        {
            RemoveAllConstraints();
        }
    }
}
