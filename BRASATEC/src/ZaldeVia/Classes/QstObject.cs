using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// The QstType is the type of object that needs to be blessed in the script.
    /// </summary>
    [ComVisible(false)]
    public class QstObject : IQstItem
    {
        //---------------------------------------------------------------------
        public string GetText(Dictionary<string, string> oObfuscationKeys)
        {
            StringBuilder strQstObject;

            // A non-empty type gives a Perl blessed hash; an empty type gives a plain hash
            // literal.
            if (QstType != "")
            {
                // blessing the qst object
                strQstObject = new StringBuilder("bless({");

                if (ItemCount > 0)
                {
                    if (ObfuscateKeys)
                        strQstObject.Append("'" + oObfuscationKeys[m_astrKeys[0]] + "'=>" + m_aoValues[0].GetText(oObfuscationKeys));
                    else
                        strQstObject.Append("'" + m_astrKeys[0] + "'=>" + m_aoValues[0].GetText(oObfuscationKeys));
                }

                // This bound is the same as lEntry < ItemCount in the plain-hash loop; starting at
                // 1 keeps commas between pairs only.
                for (int lEntry = 1; lEntry <= ItemCount - 1; lEntry++)
                {
                    if (ObfuscateKeys)
                        strQstObject.Append(",'" + oObfuscationKeys[m_astrKeys[lEntry]] + "'=>" + m_aoValues[lEntry].GetText(oObfuscationKeys));
                    else
                        strQstObject.Append(",'" + m_astrKeys[lEntry] + "'=>" + m_aoValues[lEntry].GetText(oObfuscationKeys));
                }

                strQstObject.Append("},'" + QstType + "')");
            }
            else
            {
                // With no type there is no bless wrapper, so an object with no items writes just
                // {}.
                strQstObject = new StringBuilder("{");

                if (ItemCount > 0)
                {
                    if (ObfuscateKeys)
                        strQstObject.Append("'" + oObfuscationKeys[m_astrKeys[0]] + "'=>" + m_aoValues[0].GetText(oObfuscationKeys));
                    else
                        strQstObject.Append("'" + m_astrKeys[0] + "'=>" + m_aoValues[0].GetText(oObfuscationKeys));
                }

                for (int lEntry = 1; lEntry < ItemCount; lEntry++)
                {
                    if (ObfuscateKeys)
                        strQstObject.Append(",'" + oObfuscationKeys[m_astrKeys[lEntry]] + "'=>" + m_aoValues[lEntry].GetText(oObfuscationKeys));
                    else
                        strQstObject.Append(",'" + m_astrKeys[lEntry] + "'=>" + m_aoValues[lEntry].GetText(oObfuscationKeys));
                }

                strQstObject.Append("}");
            }

            return strQstObject.ToString();
        }
        //---------------------------------------------------------------------
        public IQstItem GetItem(string strKey)
        {
            // Stays null when the key is absent or no items were added, so callers must check the
            // result.
            IQstItem oItem = null;
            for (int lEntry = 0; lEntry < ItemCount; lEntry++)
            {
                // Returns the first match; duplicate keys are kept by AddItem, but later ones are
                // never returned here.
                if (m_astrKeys[lEntry] == strKey)
                {
                    oItem = m_aoValues[lEntry];
                    break;
                }
            }

            return oItem;
        }

        /// <summary>
        /// Only AddItem raises the count. GetText and GetItem read at most this many slots, so the
        /// placeholder slot is never read.
        /// </summary>
        public int ItemCount { get; private set; }

        /// <summary>
        /// Readable only inside the class, where GetText uses it to pick mapped or raw keys.
        /// </summary>
        public bool ObfuscateKeys { private get; set; }

        public string QstType { private get; set; }

        //---------------------------------------------------------------------
        public void AddItem(string strKey, IQstItem oValue)
        {
            // Null values are skipped with their key, so keys and values stay paired by index.
            if (oValue == null)
            {
                return;
            }

            // The count is raised before the resize so both arrays grow to the new count and the
            // new pair goes in the last slot.
            ItemCount++;
            Array.Resize(ref m_astrKeys, ItemCount);
            Array.Resize(ref m_aoValues, ItemCount);

            m_astrKeys[ItemCount - 1] = strKey;
            m_aoValues[ItemCount - 1] = oValue;
        }
        //---------------------------------------------------------------------
        private IQstItem[] m_aoValues;
        private string[] m_astrKeys;
        //---------------------------------------------------------------------
        public QstObject()
        {
            ItemCount = 0;
            // A one-slot placeholder that the first AddItem overwrites; Array.Resize keeps it at
            // length 1.
            m_astrKeys = new string[] { "" };
            m_aoValues = new IQstItem[1];
            ObfuscateKeys = true;
            QstType = "";
        }
        //---------------------------------------------------------------------
        ~QstObject()
        {
            m_astrKeys = new string[] { "" };
            m_aoValues = new IQstItem[1];
        }
        //---------------------------------------------------------------------
    }
}
