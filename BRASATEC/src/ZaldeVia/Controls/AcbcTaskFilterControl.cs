/*
 * Shows ACBC task-filter choices as a check tree and copies them to and from an analysis object.
 * The tree has three root nodes, in order BYO, Screener and Tournament. BYO has one child per
 * attribute row except the summed-price row. The constructor first calls DiscoverAttributes to map
 * rows to attribute-list indices and find the summed-price row, then TaskFilterToUI to build the
 * tree. Save and Verify call UIToTaskFilter, which reads the nodes back by position. They
 * therefore rely on that same root order and on the row lists staying as discovered.
 */
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Controls
{
    public class AcbcTaskFilterControl : System.Windows.Forms.UserControl
    {


        /// <summary>
        /// Mutated in place by Save, Verify and Reset; Save hands back this same instance.
        /// </summary>
        private readonly BRASATEC.ZaldeVia.Classes.CAcbcExerciseAna m_oExerciseAna;
        private readonly BRASATEC.ZaldeVia.Classes.AcbcExercise m_oExercise;
        /// <summary>
        /// Row position, among attribute rows, of the summed-price attribute, or -1 when there is
        /// none. Its node is never shown.
        /// </summary>
        private int m_lSummedPricingRow = -1;
        private int m_lSummedPricingAttListIndex = -1;
        /// <summary>
        /// Parallel to m_oAttListIndexInRowOrder. For example, if list entries 0, 2 and 3 are
        /// attributes, the names are theirs and the indices are [0, 2, 3].
        /// </summary>
        private List<string> m_oAttNamesInRowOrder;
        private List<int> m_oAttListIndexInRowOrder;
        private IContainer components = null;
        private brasatecCheckTreeView ctlTaskFilter;

        #region public interface

        public AcbcTaskFilterControl(BRASATEC.ZaldeVia.Classes.AcbcExercise oExercise, BRASATEC.ZaldeVia.Classes.CAcbcExerciseAna oExerciseAna)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            m_oExercise = oExercise;
            m_oExerciseAna = oExerciseAna;
            // Must run before TaskFilterToUI, which reads the row lists it fills.
            DiscoverAttributes();
            TaskFilterToUI();
        }

        internal BRASATEC.ZaldeVia.Classes.CAcbcExerciseAna Save()
        {
            UIToTaskFilter();

            return m_oExerciseAna;
        }

        /// <summary>
        /// Reports true as soon as any root or child node is unchecked. It never compares with the
        /// stored settings, so a fully checked tree counts as unmodified.
        /// </summary>
        internal bool IsModified()
        {
            ArrayList nodes = new ArrayList();
            ctlTaskFilter.GetCheckTreeViewNodes(nodes);

            foreach (BRASATEC.ZaldeVia.Classes.CheckTreeViewNode node in nodes)
            {
                if (!node.Checked)
                    return true;

                if (node.Children.Count > 0)
                {
                    foreach (BRASATEC.ZaldeVia.Classes.CheckTreeViewNode child in node.Children)
                    {
                        if (!child.Checked)
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Rebuilds the exclusions from attribute types, using each position in Attributes.
        /// Placeholder attributes and ACBC attributes with IncludeInByo false are excluded.
        /// Summed-price and all other types are skipped, so they never land in the list.
        /// </summary>
        internal void Reset()
        {
            m_oExerciseAna.ByoExcludedAtts = new List<int>();
            for (int i = 0; i < m_oExercise.AttributeListManager.Attributes.Count; i++)
            {
                BRASATEC.ZaldeVia.Interfaces.IAttribute a = m_oExercise.AttributeListManager.Attributes[i];
                switch (a.AttributeType)
                {
                    case EAttributeType.Enum.SUMMED_PRICE:
                        continue;
                    case EAttributeType.Enum.ACBC:
                        if (((BRASATEC.ZaldeVia.Classes.AcbcAttribute)a).IncludeInByo)
                            continue;

                        break;
                    case EAttributeType.Enum.PLACEHOLDER:
                        break;
                    default:
                        continue;
                }

                m_oExerciseAna.ByoExcludedAtts.Add(i);
            }
            // All three sections are switched on, and the tree is rebuilt to match.
            m_oExerciseAna.IncludeByo = m_oExerciseAna.IncludeScreener = m_oExerciseAna.IncludeTournament = true;
            TaskFilterToUI();
        }

        public List<int> ByoExcludedAtts
        {
            get
            {
                return m_oExerciseAna.ByoExcludedAtts;
            }
        }

        public bool IncludeByo
        {
            get
            {
                return m_oExerciseAna.IncludeByo;
            }
        }

        public bool IncludeScreener
        {
            get
            {
                return m_oExerciseAna.IncludeScreener;
            }
        }

        public bool IncludeTournament
        {
            get
            {
                return m_oExerciseAna.IncludeTournament;
            }
        }

        private int NumByoAttributes
        {
            get
            {
                // One fewer than the attribute count when a summed-price row exists. For example,
                // 6 attributes including a summed price gives 5.
                return m_oExercise.AttributeListManager.Attributes.Count - ((m_lSummedPricingRow == -1) ? 0 : 1);
            }
        }

        internal bool Verify()
        {
            UIToTaskFilter();
            // BYO counts only if at least one attribute is still included. With 5 BYO attributes
            // all excluded and the other two sections off, Verify returns false.
            if (IncludeByo && ByoExcludedAtts.Count != NumByoAttributes)
                return true;

            if (IncludeTournament)
                return true;

            return IncludeScreener;
        }
        #endregion

        #region private methods

        /// <summary>
        /// Assumes nodes[0], nodes[1] and nodes[2] are BYO, Screener and Tournament, as
        /// TaskFilterToUI adds them.
        /// </summary>
        private void UIToTaskFilter()
        {
            ArrayList nodes = new ArrayList();
            ctlTaskFilter.GetCheckTreeViewNodes(nodes);

            int i = 0;
            BRASATEC.ZaldeVia.Classes.CheckTreeViewNode node = (BRASATEC.ZaldeVia.Classes.CheckTreeViewNode)nodes[i];

            m_oExerciseAna.IncludeByo = node.Checked;
            ArrayList children = node.Children;
            if (children != null)
            {
                // Exclusions are rebuilt from scratch, so attributes re-checked in the tree are no
                // longer excluded.
                m_oExerciseAna.ByoExcludedAtts.Clear();

                // j indexes child nodes, which omit the summed-price row, while lAttListIdx walks
                // all rows. With the summed price at row 1, rows 0, 2 and 3 read children 0, 1 and
                // 2.
                int j = 0;
                for (int lAttListIdx = 0; lAttListIdx < m_oAttListIndexInRowOrder.Count; lAttListIdx++)
                {
                    if (lAttListIdx != m_lSummedPricingRow)
                    {
                        node = (BRASATEC.ZaldeVia.Classes.CheckTreeViewNode)children[j++];

                        if (!node.Checked)
                        {
                            // Stores the attribute-list index, not the row position.
                            m_oExerciseAna.ByoExcludedAtts.Add(m_oAttListIndexInRowOrder[lAttListIdx]);
                        }
                    }
                }
            }

            ++i;
            node = (BRASATEC.ZaldeVia.Classes.CheckTreeViewNode)nodes[i];

            m_oExerciseAna.IncludeScreener = node.Checked;

            ++i;
            node = (BRASATEC.ZaldeVia.Classes.CheckTreeViewNode)nodes[i];

            m_oExerciseAna.IncludeTournament = node.Checked;
        }

        private void TaskFilterToUI()
        {
            ArrayList nodes = new ArrayList();
            ArrayList children = new ArrayList();

            BRASATEC.ZaldeVia.Classes.CheckTreeViewNode byo = new BRASATEC.ZaldeVia.Classes.CheckTreeViewNode();
            byo.Name = "BYO";
            byo.Checked = m_oExerciseAna.IncludeByo;

            // Iterates rows so that child order matches the row order UIToTaskFilter walks.
            for (int lIdx = 0; lIdx < m_oAttNamesInRowOrder.Count; lIdx++)
            {
                // don't allow the user to disable the SPA
                if (lIdx != m_lSummedPricingRow)
                {
                    BRASATEC.ZaldeVia.Classes.CheckTreeViewNode att = new BRASATEC.ZaldeVia.Classes.CheckTreeViewNode();
                    att.Name = m_oAttNamesInRowOrder[lIdx];

                    // Checked against the row's attribute-list index, as UIToTaskFilter stores.
                    if (m_oExerciseAna.ByoExcludedAtts.Exists(delegate(int v)
                    {
                        return v == m_oAttListIndexInRowOrder[lIdx];
                    }))
                    {
                        // Only excluded attributes are set unchecked here; every other child keeps
                        // whatever state the node starts with.
                        att.Checked = false;
                    }

                    children.Add(att);
                }
            }
            byo.Children = children;
            // BYO is expanded so its attribute children are visible at once.
            byo.Expanded = true;

            nodes.Add(byo);

            BRASATEC.ZaldeVia.Classes.CheckTreeViewNode screener = new BRASATEC.ZaldeVia.Classes.CheckTreeViewNode();
            screener.Name = "Screener Section";
            screener.Checked = m_oExerciseAna.IncludeScreener;
            nodes.Add(screener);

            BRASATEC.ZaldeVia.Classes.CheckTreeViewNode tournament = new BRASATEC.ZaldeVia.Classes.CheckTreeViewNode();
            tournament.Name = "Choice Task Tournament Section";
            tournament.Checked = m_oExerciseAna.IncludeTournament;
            nodes.Add(tournament);

            // Replaces the tree contents with the three roots built above.
            ctlTaskFilter.SetCheckTreeViewNodes(nodes);
        }

        private void DiscoverAttributes()
        {
            // The attribute list is looked up by name through the list-manager listener. If it
            // returns null, both row lists stay empty and BYO gets no children.
            BRASATEC.ZaldeVia.Classes.PredefinedList oAttList = ((BRASATEC.ZaldeVia.Classes.ListManager)BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton.EventManager.GetListener("ListManager")).GetParentListByName(m_oExercise.AttributeListManager.AttributeListName);

            m_oAttNamesInRowOrder = new List<string>();
            m_oAttListIndexInRowOrder = new List<int>();
            // Reset before scanning so a repeat call cannot keep a summed-price row from an
            // earlier discovery.
            m_lSummedPricingRow = -1;
            m_lSummedPricingAttListIndex = -1;
            if (oAttList != null)
            {
                for (int i = 0; i < oAttList.Count; i++)
                {
                    if (m_oExercise.AttributeListManager.IsAttribute(i))
                    {
                        m_oAttNamesInRowOrder.Add(oAttList[i].FriendlyLabelOrDisplayTextIfNone);
                        m_oAttListIndexInRowOrder.Add(i);
                        if (m_oExercise.AttributeListManager.Attributes[i].AttributeType == EAttributeType.Enum.SUMMED_PRICE)
                        {
                            // The name was just appended, so its row is the last position.
                            m_lSummedPricingRow = m_oAttNamesInRowOrder.Count - 1;
                            m_lSummedPricingAttListIndex = i;
                        }
                    }
                }
            }

            for (int lAttListIdx = 0; lAttListIdx < m_oAttListIndexInRowOrder.Count; lAttListIdx++)
            {
                int lCatAttListIdx = m_oAttListIndexInRowOrder[lAttListIdx];

                // Each attribute row gets an analysis entry. Missing entries are created with
                // part-worth coding, except the summed-price attribute, which gets linear coding.
                // Existing entries are left unchanged.
                BRASATEC.ZaldeVia.Classes.CAttListMemberAna aii = m_oExerciseAna.AttListAnaManager.AttListMemberAna.GetByAttributeListIndex(lCatAttListIdx);
                if (aii == null)
                {
                    aii = new BRASATEC.ZaldeVia.Classes.CAttListMemberAna();
                    aii.AttributeListIndex = lCatAttListIdx;
                    aii.Coding = EUtilityCodingMethod.Enum.PART_WORTH;

                    if (lCatAttListIdx == m_lSummedPricingAttListIndex)
                    {
                        aii.Coding = EUtilityCodingMethod.Enum.LINEAR;
                    }
                    m_oExerciseAna.AttListAnaManager.AttListMemberAna.Add(aii);
                }
            }


        }


        #endregion


        #region Component Designer generated code

        /// <summary>
        /// Disposes designer components only when called with disposing true, then defers to the
        /// base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion


        private void InitializeComponent()
        {
            this.ctlTaskFilter = new brasatecCheckTreeView();

            this.SuspendLayout();

            // ctlTaskFilter
            // 
            this.ctlTaskFilter.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.ctlTaskFilter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F,
                System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            this.ctlTaskFilter.HelpContextId = null;
            this.ctlTaskFilter.Location = new System.Drawing.Point(3, 3);
            this.ctlTaskFilter.Margin = new Padding(0, 0, 0, 0);
            this.ctlTaskFilter.Name = "ctlTaskFilter";
            this.ctlTaskFilter.Size = new System.Drawing.Size(325, 288);
            this.ctlTaskFilter.TabIndex = 1;

            // AcbcTaskFilterControl
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.ctlTaskFilter);
            this.Margin = new Padding(0, 0, 0, 0);
            this.Name = "AcbcTaskFilterControl";
            this.Size = new System.Drawing.Size(331, 296);
            this.ResumeLayout(false);

        }
    }
}
