/*
 * Edits which parts of an ACBC exercise's analysis are included, using a tree with three top-level
 * nodes. The BYO node has one child per attribute, leaving out the summed price attribute, and the
 * Screener and Tournament nodes follow it. The constructor runs DiscoverAttributes, which maps
 * tree rows to attribute list indexes and adds any missing analysis members, and then
 * TaskFilterToUI, which builds the tree from the analysis object. UIToTaskFilter writes the tree
 * back into that same analysis object, which Save returns and Verify and the read-only properties
 * read. Reset rewrites the analysis values and rebuilds the tree.
 */
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
	/// <summary>
	/// Summary description for ACBC Filter Control.
	/// </summary>
	public partial class AcbcTaskFilterControl : UserControl
	{
	    private readonly AcbcExerciseAna m_oExerciseAna;
		private readonly IEventManager _eventManager;
		private readonly AcbcExercise m_oExercise;

		/// <summary>
		/// Row-order lists filled by DiscoverAttributes: entry k holds the label and the attribute
		/// list index of the k-th attribute in the parent list.
		/// </summary>
		private List<string> m_oAttNamesInRowOrder;
		private List<int> m_oAttListIndexInRowOrder;
		/// <summary>
		/// Row position and attribute list index of the summed price attribute, or -1 when there is
		/// none.
		/// </summary>
		private int m_lSummedPricingRow=-1;
		private int m_lSummedPricingAttListIndex=-1;

		/// <summary>
		/// Create the form control based on the Attribute list manager and list manager in settings
		/// </summary>
		public AcbcTaskFilterControl(AcbcExercise oExercise, AcbcExerciseAna oExerciseAna, IEventManager eventManager)
		{
			_eventManager = eventManager;
			m_oExercise = oExercise;
			m_oExerciseAna = oExerciseAna;
			InitializeComponent();
			// Must run before TaskFilterToUI, which reads the row-order lists and the summed-price
			// row that this call sets.
			DiscoverAttributes();
			TaskFilterToUI();
		}

        internal AcbcExerciseAna Save()
        {
            UIToTaskFilter();
            return m_oExerciseAna;
        }

        /// <summary>
        /// Reports a change whenever any section node or attribute child is unchecked, so it
        /// compares against everything checked rather than against saved or Reset values.
        /// </summary>
        internal bool IsModified()
        {
            ArrayList oColumnCheckTreeViewNodes = new ArrayList();
            ctlTaskFilter.GetCheckTreeViewNodes(oColumnCheckTreeViewNodes);

            foreach (CheckTreeViewNode oNode in oColumnCheckTreeViewNodes)
            {
                if (!oNode.Checked)
                    return true;

                if (oNode.Children.Count > 0)
                {
                    foreach (object oChild in oNode.Children)
                    {
                        if (!((CheckTreeViewNode)oChild).Checked)
                            return true;
                    }//next oChild
                }
            }//next oNode

            return false;
        }

		internal void Reset()
		{
            // The exclusion list holds attribute list indexes i; summed price attributes are never
            // listed, placeholders always are, and normal attributes are listed unless flagged
            // IncludeInByo.
            m_oExerciseAna.ByoExcludedAtts = new List<int>();//include all attributes
		    for (var i = 0; i < m_oExercise.AttributeListManager.Attributes.Count; i++)
		    {
		        var attr = m_oExercise.AttributeListManager.Attributes[i];
		        switch (attr.AttributeType)
		        {
		            case AcbcAttributeType.SummedPrice:
		                continue;
		            case AcbcAttributeType.Normal:
		                var acbcAtt = (AcbcAttribute) attr;
		                if (acbcAtt.IncludeInByo)
		                    continue;
		                m_oExerciseAna.ByoExcludedAtts.Add(i);
		                break;
		            case AcbcAttributeType.Placeholder:
		                m_oExerciseAna.ByoExcludedAtts.Add(i);
		                break;
		        }
		    }
            // All three sections are switched on before the tree is rebuilt from the new values.
            m_oExerciseAna.IncludeByo = m_oExerciseAna.IncludeScreener = m_oExerciseAna.IncludeTournament = true;
			TaskFilterToUI();
		}

        public List<int> ByoExcludedAtts
        {
            get { return m_oExerciseAna.ByoExcludedAtts; }
        }

        public bool IncludeByo
        {
            get { return m_oExerciseAna.IncludeByo; }
        }

        public bool IncludeScreener
        {
            get { return m_oExerciseAna.IncludeScreener; }
        }

        public bool IncludeTournament
        {
            get { return m_oExerciseAna.IncludeTournament; }
        }

        /// <summary>
        /// This is total number of atts in the list, excluding the summed price att
        /// (Keep this in sync with SumableAtts.cs)
        /// </summary>
        private int NumByoAttributes
        {
            // For example, 6 attributes with one summed price give 5, which matches the number of
            // BYO child nodes.
            get
            {
                int lTotal = m_oExercise.AttributeListManager.Attributes.Count;
                int lSummed = m_lSummedPricingRow == -1 ? 0 : 1;
                return lTotal - lSummed;
            }
        }

        /// <summary>
        /// Pulls the tree into the analysis object first, then passes if BYO is on with fewer
        /// exclusions than BYO attributes, or if either other section is on; 5 BYO attributes with
        /// all 5 excluded counts as an empty BYO.
        /// </summary>
        internal bool Verify()
        {
            UIToTaskFilter();

            // Make sure at least one section with content is included
            return (IncludeByo && ByoExcludedAtts.Count != NumByoAttributes) ||
                   IncludeTournament ||
                   IncludeScreener;
        }


		#region [ === METHODS === ]

		/// <summary>
		/// Reads the nodes by position, so it depends on TaskFilterToUI adding BYO, Screener and
		/// Tournament in that order.
		/// </summary>
		private void UIToTaskFilter()
		{
			ArrayList oColumnCheckTreeViewNodes = new ArrayList();

			ctlTaskFilter.GetCheckTreeViewNodes(oColumnCheckTreeViewNodes);

			int ctrCheckTreeViewNodes = 0;

			// Sections Included

			// BYO
			var oByoNode = (CheckTreeViewNode)oColumnCheckTreeViewNodes[ctrCheckTreeViewNodes];
			m_oExerciseAna.IncludeByo = oByoNode.Checked;

			//Excluded BYO attributes
			List<CheckTreeViewNode> attInrowOrderValues = oByoNode.Children;
			if (attInrowOrderValues != null)
			{
                // The list is cleared in place, so the one seen through ByoExcludedAtts is
                // rebuilt; when the BYO node has no children, the old exclusions are kept.
                m_oExerciseAna.ByoExcludedAtts.Clear();
			    int iValueCounter = 0;
			    // i walks row positions and iValueCounter walks children, which skip the summed
			    // price row; with that row at 2 of rows 0 to 3, children 0, 1 and 2 stand for rows
			    // 0, 1 and 3.
			    for (int i = 0; i < m_oAttListIndexInRowOrder.Count; i++)
			    {
			        if (i == m_lSummedPricingRow)
			            continue; //skip the summed att

			        oByoNode = (CheckTreeViewNode) attInrowOrderValues[iValueCounter];
			        iValueCounter++;
			        // An unchecked child records the attribute list index of its row, not the row
			        // number.
			        if (!oByoNode.Checked)
			            m_oExerciseAna.ByoExcludedAtts.Add(m_oAttListIndexInRowOrder[i]);
			    }
			}

			ctrCheckTreeViewNodes++;
			// Screener
		    var oSurveyNode = (CheckTreeViewNode)oColumnCheckTreeViewNodes[ctrCheckTreeViewNodes];
			m_oExerciseAna.IncludeScreener = oSurveyNode.Checked;


            ctrCheckTreeViewNodes++;
            // Tournament
            oSurveyNode = (CheckTreeViewNode)oColumnCheckTreeViewNodes[ctrCheckTreeViewNodes];
            m_oExerciseAna.IncludeTournament = oSurveyNode.Checked;
		}

		private void TaskFilterToUI()
		{

			ArrayList oParentNodes = new ArrayList();
			CheckTreeViewNode oParentNode;
			var oColumnNodes = new List<CheckTreeViewNode>();
			CheckTreeViewNode oColumnNode;

			// BYO
			oParentNode = new CheckTreeViewNode()
			{
                Name = "BYO",
			    Checked = m_oExerciseAna.IncludeByo
			};
			//foreach n attributes create a child node for each
			for (int lIdx = 0; lIdx < m_oAttNamesInRowOrder.Count; lIdx++)
			{
				//skip the summed price row
				if (lIdx == m_lSummedPricingRow)
					continue;

				// A child is set unchecked only when its attribute is excluded; otherwise it is
				// left as created.
				oColumnNode = new CheckTreeViewNode()
				{
                    Name = m_oAttNamesInRowOrder[lIdx]
				};
                // The exclusion list holds attribute list indexes, so the row position lIdx is
                // mapped to its attribute list index before the lookup.
                int lAttListIndex = m_oAttListIndexInRowOrder[lIdx];
                if (m_oExerciseAna.ByoExcludedAtts.Exists(v => v == lAttListIndex))
                    oColumnNode.Checked = false;
				oColumnNodes.Add(oColumnNode);
			}

			oParentNode.Children = oColumnNodes;
			// Expanded so the attribute children are visible.
			oParentNode.Expanded = true;
			oParentNodes.Add(oParentNode);

			// Screeners
			oParentNode = new CheckTreeViewNode()
			{
                Name = "Screener Section",
                Checked = m_oExerciseAna.IncludeScreener
		    };
			oParentNodes.Add(oParentNode);

			// Tournament
			oParentNode = new CheckTreeViewNode()
			{
                Name = "Choice Task Tournament Section",
				Checked = m_oExerciseAna.IncludeTournament
			};
			oParentNodes.Add(oParentNode);
			
			// The order the nodes are added here is the order UIToTaskFilter reads them back.
			ctlTaskFilter.SetCheckTreeViewNodes(oParentNodes);
		}

		private void DiscoverAttributes()
		{
            // The ListManager is fetched by name from the event manager's listeners; if no parent
            // list matches, the row-order lists stay empty.
            var listManager = (ListManager)_eventManager.GetListener(nameof(ListManager));
            var attList = listManager.GetParentListByNameOrDefault(m_oExercise.AttributeListManager.AttributeListName);

			m_oAttNamesInRowOrder = new List<string>();
			m_oAttListIndexInRowOrder = new List<int>();
		    // Reset to -1 so that rediscovering attributes without a summed price does not keep an
		    // old row.
		    m_lSummedPricingRow = -1; //reset
			m_lSummedPricingAttListIndex = -1;

			if (attList != null)
			{
				for (int i = 0; i < attList.Count; i++)
				{
                    // Only attribute entries get a row, so rows can differ from list indexes: if
                    // entries 0, 2 and 3 are attributes, the rows map to [0, 2, 3], and a summed
                    // price at index 3 gives row 2.
                    if (m_oExercise.AttributeListManager.IsAttribute(i))
					{
						m_oAttNamesInRowOrder.Add(attList[i].FriendlyLabelOrDisplayTextIfNone);
						m_oAttListIndexInRowOrder.Add(i);

                        if (m_oExercise.AttributeListManager.Attributes[i].AttributeType == AcbcAttributeType.SummedPrice)
						{
							m_lSummedPricingRow = m_oAttNamesInRowOrder.Count - 1;
							m_lSummedPricingAttListIndex = i;
						}
					}//end: if attList member is not an attribute skip it		
				}//next
			}

			//make sure that the attListAnaManager's member list is correct
            for (int lIdx = 0; lIdx < m_oAttListIndexInRowOrder.Count; lIdx++)
			{
				int lAttIndex = m_oAttListIndexInRowOrder[lIdx];
			    // Each discovered attribute gets an analysis member; a missing one is added with
			    // Excluded coding, or Linear for summed price, and existing members are left
			    // unchanged.
			    var member = m_oExerciseAna.AttListAnaManager.AttListMemberAna.GetByAttributeListIndex(lAttIndex);
                if (member==null)
				{
                    member = new CAttListMemberAna()
				    {
                        AttributeListIndex = lAttIndex,
					    Coding = AttributeCodingMethod.Excluded
					};
                    if (lAttIndex==m_lSummedPricingAttListIndex)
                        member.Coding = AttributeCodingMethod.Linear;
                    m_oExerciseAna.AttListAnaManager.AttListMemberAna.Add(member);
				}
			}

		}//DiscoverAttributes

	    #endregion


    }
}
