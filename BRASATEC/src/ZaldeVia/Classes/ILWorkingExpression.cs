using System.Collections.Generic;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Postfix list with a cursor; items are built in place and consume the items just before them.
    /// </summary>
    public class ILWorkingExpression
    {
        // Collection of operators used in building or removing the expression
        private readonly List<IILExpression> m_aoExpressions; 

        // The current expression (for advancing through the list)
        private int m_lCurrentExpression;

        // Returns the number of elements contained in this collection
        public int Count { get { return m_aoExpressions.Count; } }

        // Adds an IIL Expression element to this collection
        public void Add(IILExpression oExpression) 
        { 
            m_aoExpressions.Add(oExpression); 
        }

        // Returns the first item
        public IILExpression GetFirst() 
        { 
            // Set to -1 so GetNext lands on index 0.
            m_lCurrentExpression = -1;
            return GetNext();
        }

        // Returns the next item
        public IILExpression GetNext()
        {
            IILExpression oExpression = null;
            m_lCurrentExpression++;
            if (m_lCurrentExpression < Count)
            {
                oExpression = m_aoExpressions[m_lCurrentExpression];
            }
            return oExpression;
        }

        // Removes the previous item and returns the removed expression
        public IILExpression RemovePrevious()
        {
            IILExpression oExpression = null;

            // Cursor 0 has nothing before it; the upper bound also allows removal after the cursor
            // has run one past the end.
            if ((m_lCurrentExpression > 0) && (m_lCurrentExpression <= Count))
            {
                int lIndex = m_lCurrentExpression - 1;

                oExpression = m_aoExpressions[lIndex];
                m_aoExpressions.RemoveAt(lIndex);

                // The cursor follows the item it was on, which shifted down one slot, so GetNext
                // still goes to the next unvisited item.
                m_lCurrentExpression = lIndex;
            }

            return oExpression;
        }

        public ILWorkingExpression()
        {
            m_aoExpressions     = new List<IILExpression>();
            m_lCurrentExpression= 0;
        }
    }
}
