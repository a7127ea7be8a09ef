/*
 * A user control lets the user switch constraints on or off and choose between the a priori
 * rankings stored on each attribute and a custom list of constraint tuples. Load, the radio
 * handlers and Add all read AttMgr and Constraints, so both must be set before the control loads.
 * Add, Delete, Delete All and the a priori seeding edit the tuple list directly, and the list view
 * is rebuilt from it with each row tagged with its tuple. Save only records which mode is chosen,
 * and GetStatus summarizes the checkbox together with that recorded mode.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Forms;

namespace BRASATEC.ZaldeVia.Controls
{
    public partial class CvaConstraintsControl : UserControl
    {
        /// <summary>
        /// Load reads this flag to pick the starting radio button, Save writes it from the current
        /// radio choice, and GetStatus reports it.
        /// </summary>
        private bool m_bConstraintsFromStudy;

        /// <summary>
        /// Resolves a tuple's attribute and level indices into labels; it can only be set from
        /// outside.
        /// </summary>
        private BRASATEC.ZaldeVia.Classes.AttributeManager m_oAttMgr;
        /// <summary>
        /// Holds two-element tuples (attribute index and ranking) and three-element tuples
        /// (attribute index, preferred level, less-preferred level); the getter returns the same
        /// object the control edits.
        /// </summary>
        private CTupleArray m_oConstraints;

        public CvaConstraintsControl()
        {
            InitializeComponent();
        }

        public BRASATEC.ZaldeVia.Classes.AttributeManager AttMgr
        {
            set
            {
                m_oAttMgr = value;
            }
        }
        public CTupleArray Constraints
        {
            get
            {
                return m_oConstraints;
            }
            set
            {
                m_oConstraints = value;
            }
        }
        public bool ConstraintsFromStudy
        {
            get
            {
                return m_bConstraintsFromStudy;
            }
            set
            {
                m_bConstraintsFromStudy = value;
            }
        }

        /// <summary>
        /// Load overwrites this with a fixed id, so any value set before Load is replaced.
        /// </summary>
        public string HelpContextId { get; set; }

        /// <summary>
        /// Setting this to a new value raises CheckStateChanged, which enables or disables the
        /// other controls through RefreshConstraints.
        /// </summary>
        public bool UseConstraints
        {
            get
            {
                return chkUseConstraints.Checked;
            }
            set
            {
                chkUseConstraints.Checked = value;
            }
        }

        private void cmdAdd_Click(object sender, EventArgs e)
        {
            AddCvaConstraintForm f = null;
            CTuple oTuple = null;

            try
            {
                f = new AddCvaConstraintForm();
                // The dialog works on a clone rather than on the control's own attribute manager.
                f.AttMgr = m_oAttMgr.Clone();

                if (f.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    oTuple = f.Constraint;
                    // The tuple is stored even if UIAddTupleAsConstraint then skips its row, which
                    // is how a tuple can end up with no row.
                    m_oConstraints.Add(oTuple);

                    UIAddTupleAsConstraint(oTuple, true);
                }
            }
            finally
            {
                if (f != null)
                {
                    // Runs whether the dialog was confirmed, cancelled or threw, so the modal form
                    // is always disposed.
                    f.Dispose();
                    f = null;
                }
            }
        }

        private void cmdDelete_Click(object sender, EventArgs e)
        {
            DialogResult eResult = DialogResult.Cancel;
            int[] iaSelectedIndices = null;

            if (lvConstraints.SelectedIndices.Count == 0)
            {
                MessageBox.Show("Please select one or more constraints to delete.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (lvConstraints.SelectedIndices.Count == 1)
            {
                eResult = MessageBox.Show("Are you sure you would like to delete the selected constraint?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            }
            else
            {
                // The confirmation text names the count, e.g. "delete all 3 selected
                // constraints?".
                eResult = MessageBox.Show("Are you sure you would like to delete all " + lvConstraints.SelectedIndices.Count + " selected constraints?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            }

            if (eResult == DialogResult.Yes)
            {
                iaSelectedIndices = new int[lvConstraints.SelectedIndices.Count];
                lvConstraints.SelectedIndices.CopyTo(iaSelectedIndices, 0);
                // Walk the selected indices from highest to lowest, so that removing one row never
                // shifts the indices of the rows still to be removed. Each row carries its tuple in
                // Tag, so the same tuple is removed from m_oConstraints, whose positions can differ
                // from the rows' when a tuple got no row.
                for (int i = iaSelectedIndices.Length - 1; i >= 0; i--)
                {
                    CTuple oSelected = lvConstraints.Items[iaSelectedIndices[i]].Tag as CTuple;
                    lvConstraints.Items.RemoveAt(iaSelectedIndices[i]);
                    // Searches by reference and removes only the first match. With tuples [A, B,
                    // C], where B got no row, the rows are [A, C]; deleting row 1 removes C from
                    // list position 2. If Tag is not a CTuple, no tuple is removed.
                    for (int j = 0; j < m_oConstraints.Count; j++)
                    {
                        if (object.ReferenceEquals(m_oConstraints[j], oSelected))
                        {
                            m_oConstraints.Remove(j);
                            break;
                        }
                    }
                }
            }
        }

        private void cmdDeleteAll_Click(object sender, EventArgs e)
        {
            if (DialogResult.No == MessageBox.Show("Are you sure you want to delete ALL the constraints?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                return;
            }

            // Clears tuples that have no row as well as those shown.
            m_oConstraints.RemoveAll();
            lvConstraints.Items.Clear();
        }

        private void dlgConstraints_Load(object sender, EventArgs e)
        {
            HelpContextId = "ID_CVAESTIMATE";

            // Checking a radio here raises its CheckedChanged handler, so choosing custom with an
            // empty list can prompt to seed it from the a priori rankings.
            if (m_bConstraintsFromStudy)
            {
                optAPrioriConstraints.Checked = true;
            }
            else
            {
                optCustomConstraints.Checked = true;
            }
            // The single column spans the list width less 20 pixels.
            lvConstraints.Columns[0].Width = lvConstraints.Width - 20;
            // The order matters: the custom refresh enables the list and buttons from the radio
            // choice, and RefreshConstraints then disables everything if the checkbox is off.
            RefreshCustomConstraintControls();
            RefreshConstraints();
        }

        private void optAPrioriConstraints_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged also fires on the button being unchecked, so only the newly checked
            // button acts.
            if (optAPrioriConstraints.Checked)
            {
                RefreshCustomConstraintControls();
            }
        }

        private void optCustomConstraints_CheckedChanged(object sender, EventArgs e)
        {
            List<int> oAttWithAPrioriConstraint = null;
            CTuple oTuple = null;
            int i;

            if (optCustomConstraints.Checked)
            {
                // Seeding is offered only for an empty list, so existing custom tuples are never
                // duplicated.
                if (m_oConstraints.Count == 0)
                {
                    oAttWithAPrioriConstraint = new List<int>();
                    for (i = 0; i < m_oAttMgr.Count; i++)
                    {
                        // Any nonzero ranking counts as an a priori constraint.
                        if ((int)m_oAttMgr[i].APrioriRanking != 0)
                        {
                            oAttWithAPrioriConstraint.Add(i);
                        }
                    }
                    if (oAttWithAPrioriConstraint.Count > 0)
                    {
                        if (MessageBox.Show("Would you like the custom constraint list initialized with the attribute a priori rankings pre-specified in the exercise?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                        {
                            for (i = 0; i < oAttWithAPrioriConstraint.Count; i++)
                            {
                                // Builds a two-element tuple, e.g. [3, ranking of attribute 3].
                                oTuple = new CTuple();
                                oTuple.Initialize(2);
                                oTuple[0] = oAttWithAPrioriConstraint[i];
                                oTuple[1] = (int)m_oAttMgr[oAttWithAPrioriConstraint[i]].APrioriRanking;
                                m_oConstraints.Add(oTuple);
                            }
                        }
                    }
                }

                RefreshCustomConstraintControls();
            }
        }

        private void dlgConstraints_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic(HelpContextId);
            hlpevent.Handled = true;
        }

        private void RefreshCustomConstraintControls()
        {
            bool bEnabled;

            // Rows are rebuilt from scratch, and none is selected.
            lvConstraints.Items.Clear();

            for (int i = 0; i < m_oConstraints.Count; i++)
            {
                UIAddTupleAsConstraint(m_oConstraints[i], false);
            }

            // The list and buttons follow the custom radio alone here, whatever the checkbox
            // state.
            bEnabled = optCustomConstraints.Checked;

            lvConstraints.Enabled = bEnabled;
            cmdAdd.Enabled = bEnabled;
            cmdDelete.Enabled = bEnabled;
            cmdDeleteAll.Enabled = bEnabled;
        }

        public void Save()
        {
            // Only the mode is stored; tuple edits have already gone straight into the shared
            // list.
            if (optAPrioriConstraints.Checked)
            {
                m_bConstraintsFromStudy = true;
                return;
            }

            m_bConstraintsFromStudy = false;
        }

        private void UIAddTupleAsConstraint(CTuple oTuple, bool bSelect)
        {
            int iAtt;
            BRASATEC.ZaldeVia.Classes.AttributeBase oAtt;
            BRASATEC.ZaldeVia.Modules.EAprioriRanking.Enum eAprioriRank;
            string sText;
            ListViewItem oItem;

            iAtt = (int)oTuple[0];

            // An index beyond the attribute count is skipped without adding a row.
            if (iAtt >= m_oAttMgr.Count)   // this tuple is wrong for the current attribute manager
            {
                return;
            }

            oAtt = m_oAttMgr[iAtt];

            // An attribute with fewer than two levels gets no row.
            if (oAtt.LevelCount < 2)
            {
                return;       // no reason to have a constraint here, since there are not at least 2 levels
            }

            sText = "\"" + oAtt.FriendlyLabelOrDisplayTextIfNone + "\"";

            // With WORST_TO_BEST on an attribute "Price" with levels Low, Mid, High, the row
            // reads: "Price" worst to best ("Low" to "High").
            if (oTuple.Count == 2)
            {
                eAprioriRank = (EAprioriRanking.Enum)oTuple[1];

                if (eAprioriRank == EAprioriRanking.Enum.WORST_TO_BEST)
                {
                    sText = sText + " worst to best";
                }
                else if (eAprioriRank == EAprioriRanking.Enum.BEST_TO_WORST)
                {
                    sText = sText + " best to worst";
                }
                else
                {
                    return;     // bad tuple
                }

                sText = sText + " (" + "\"" + oAtt.GetLevel(0).FriendlyLabelOrDisplayTextIfNone + "\"" + " to " + "\"" + oAtt.GetLevel(oAtt.LevelCount - 1).FriendlyLabelOrDisplayTextIfNone + "\"" + ")";
            }
            else if (oTuple.Count == 3)
            {
                // Both level indices must be below LevelCount, or the tuple gets no row.
                if (oTuple[1] >= oAtt.LevelCount || oTuple[2] >= oAtt.LevelCount)
                {
                    return;
                }

                // For [i, 0, 2] on the same attribute, the row reads: "Price", "Low" is preferred
                // to "High".
                sText = sText + ", \"" + m_oAttMgr[iAtt].GetLevel(oTuple[1]).FriendlyLabelOrDisplayTextIfNone + "\" is preferred to \"" + m_oAttMgr[iAtt].GetLevel(oTuple[2]).FriendlyLabelOrDisplayTextIfNone + "\"";
            }
            else
            {
                return;     // bad tuple
            }

            oItem = lvConstraints.Items.Add(sText);
            // The tag lets Delete find the exact tuple behind a row.
            oItem.Tag = oTuple;

            // Used after Add so the new row is selected, scrolled into view and focused.
            if (bSelect)
            {
                lvConstraints.SelectedItems.Clear();
                oItem.Selected = true;
                oItem.EnsureVisible();
                lvConstraints.Select();
            }
        }

        public void Reset()
        {
            // Unchecking disables the controls through CheckStateChanged, and choosing a priori
            // refreshes the rows; the tuple list itself is not cleared.
            UseConstraints = false;
            optAPrioriConstraints.Checked = true;
        }

        public string GetStatus()
        {
            if (UseConstraints == false)
            {
                return "None";
            }

            // Reads the saved flag, so a radio change not yet saved is not reflected; e.g. custom
            // picked but unsaved still shows the earlier mode.
            return "Enabled - " + (m_bConstraintsFromStudy == true ? "A priori" : "Custom");
        }

        private void chkUseConstraints_CheckStateChanged(object sender, EventArgs e)
        {
            RefreshConstraints();
        }

        private void RefreshConstraints()
        {
            bool bEnabled;

            // The checkbox gates every other control, including the radios and the custom list's
            // buttons.
            bEnabled = chkUseConstraints.Checked;

            optAPrioriConstraints.Enabled = bEnabled;
            optCustomConstraints.Enabled = bEnabled;
            lvConstraints.Enabled = bEnabled;
            cmdAdd.Enabled = bEnabled;
            cmdDelete.Enabled = bEnabled;
            cmdDeleteAll.Enabled = bEnabled;
        }
    }
}
