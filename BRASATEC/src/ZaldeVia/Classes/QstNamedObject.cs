using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    [ComVisible(false)]
    public class QstNamedObject : IQstItem
    {
        //---------------------------------------------------------------------
        public string GetText(Dictionary<string, string> oObfuscationKeys)
        {
            // Every occurrence of the lookup prefix plus its opening brace becomes the map's entry
            // for m_strNameToBeObd followed by the brace. The indexer runs even when the name has
            // no such prefix, so a map without that entry throws KeyNotFoundException.
            string strName = m_strName.Replace("::GlobalQuestNameLookup{", oObfuscationKeys[m_strNameToBeObd] + "{");
            StringBuilder strNamedObject = new StringBuilder();

            // Output is a Perl blessed hash assignment, e.g. name=bless({'k'=>1},'TYPE').
            strNamedObject.Append(strName + "=bless({");

            if (m_lNumItems > 0)
            {
                // Keys are never written as given: each one is looked up in the map, so every key
                // passed to AddItem must be in it or GetText throws.
                strNamedObject.Append("'" + oObfuscationKeys[m_astrKeys[0]] + "'=>" + 
                                      m_aoValues[0].GetText(oObfuscationKeys)
                                     );
            }

            // The loop starts at 1 because the first pair is already written, so commas fall only
            // between pairs.
            for (int lEntry = 1; lEntry < m_lNumItems; lEntry++)
            {
                strNamedObject.Append(",'" + oObfuscationKeys[m_astrKeys[lEntry]] + "'=>" +
                                      m_aoValues[lEntry].GetText(oObfuscationKeys)
                                     );
            }

            // The type is placed in single quotes without escaping.
            strNamedObject.Append("},'" + m_strQstType + "')");
            return strNamedObject.ToString();
        }
        //---------------------------------------------------------------------
        public string Name
        {
            set { m_strName = value; }
        }
        //---------------------------------------------------------------------
        public string QstType
        {
            set { m_strQstType = value; }
        }
        //---------------------------------------------------------------------
        public int Count => m_lNumItems;

        //---------------------------------------------------------------------
        public void AddItem(string strKey, IQstItem oValue)
        {
            // Null values are skipped with their key, so keys and values stay paired by index.
            if (oValue == null)
            {
                return;
            }

            // Both arrays grow together by one slot on each add, so index i of the keys always
            // pairs with index i of the values.
            m_lNumItems++;
            System.Array.Resize(ref m_astrKeys, m_lNumItems);
            System.Array.Resize(ref m_aoValues, m_lNumItems);

            m_astrKeys[m_lNumItems - 1] = strKey;
            m_aoValues[m_lNumItems - 1] = oValue;
        }
        //---------------------------------------------------------------------
        private const string m_strNameToBeObd = "::GlobalQuestNameLookup";

        private IQstItem[] m_aoValues;
        private string[] m_astrKeys;
        private int m_lNumItems;
        private string m_strName = "";
        private string m_strQstType = "";
        //---------------------------------------------------------------------
        public QstNamedObject()
        {
            m_lNumItems = 0;
            // A one-slot placeholder; it is never read while the count is 0, and the first AddItem
            // overwrites it.
            m_astrKeys = new string[] { "" };
            m_aoValues = new IQstItem[1];
            m_strName = "";
            m_strQstType = "";
        }
        //---------------------------------------------------------------------
        ~QstNamedObject()
        {
            m_astrKeys = new string[] { "" };
            m_aoValues = new IQstItem[1];
        }
        //---------------------------------------------------------------------
    }
}
