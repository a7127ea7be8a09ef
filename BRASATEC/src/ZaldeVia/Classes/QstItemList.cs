/*
 * Holds an ordered list of Qst items and prints them as a bracketed, comma-separated list. GetText
 * passes the same keys dictionary to each item's GetText, so nested items print the same way, e.g.
 * three items give "[a,b,c]" and an empty list gives "[]". AddItem and Add both append, skipping
 * null items.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    [ComVisible(false)]
    public class QstItemList : IQstItem
    {
        //---------------------------------------------------------------------
        public string GetText(Dictionary<string, string> oObfuscationKeys)
        {
            StringBuilder strQstItemList = new StringBuilder();

            strQstItemList.Append("[");

            // The first item is written without a comma, so the loop below can put a comma before
            // every later item.
            if (m_lNumQstItems > 0)
            {
                strQstItemList.Append(m_aoQstItems[0].GetText(oObfuscationKeys));
            }

            for (int lEntry = 1; lEntry <= m_lNumQstItems - 1; lEntry++)
            {
                strQstItemList.Append("," + 
                                      m_aoQstItems[lEntry].GetText(oObfuscationKeys)
                                     );
            }

            strQstItemList.Append("]");
            return strQstItemList.ToString();
        }
        //---------------------------------------------------------------------
        public int Count => m_lNumQstItems;

        //---------------------------------------------------------------------
        public IQstItem GetItem(int lIndex)
        {
            return m_aoQstItems[lIndex];
        }
        //---------------------------------------------------------------------
        public void AddItem(IQstItem oQstItem)
        {
            if (oQstItem == null)
            {
                return;
            }

            // Grows the array by one slot per item. Array.Resize copies the existing entries, so
            // order is kept and the array length equals the count after the first add.
            m_lNumQstItems++;
            System.Array.Resize(ref m_aoQstItems, m_lNumQstItems);
            m_aoQstItems[m_lNumQstItems - 1] = oQstItem;
        }
        //---------------------------------------------------------------------
        private IQstItem[] m_aoQstItems = null;
        /// <summary>
        /// The number of filled slots. The constructor's one-slot array starts with a count of 0.
        /// </summary>
        private int m_lNumQstItems;
        //---------------------------------------------------------------------
        public QstItemList()
        {
            m_aoQstItems = new IQstItem[1];
            m_lNumQstItems = 0;
        }
        //---------------------------------------------------------------------
        ~QstItemList()
        {
            m_aoQstItems = new IQstItem[1];
        }
        //---------------------------------------------------------------------
        public void Add(IQstItem oQstItem)
        {
            AddItem(oQstItem);
        }
    }
}
