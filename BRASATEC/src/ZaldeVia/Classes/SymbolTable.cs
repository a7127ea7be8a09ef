/*
 * Keeps symbols by name in a case-insensitive dictionary, with every symbol added under a name
 * stored in that name's list, such as function overloads. Lookups either copy a name's whole list
 * or step through it with GetFirstSymbol and GetNextSymbol. That stepping shares one cursor, so
 * only one walk can be in progress at a time. Enumerating the table yields all symbols grouped by
 * name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Symbol Table - Method:
    /// ANALYSIS:  Analysis will consist of only variables (Values - Questions in and out)
    ///    Dictionary Below is Case insensitive.
    /// AUTHORING: WILL CONSIST OF:
    /// 1) Variables (Values)
    /// 2) Static Methods
    /// </summary>
    public class SymbolTable : IEnumerable<ISymbol>
    {

        #region Member Variables
        /// <summary>
        /// Index of the symbol last returned from m_oCurrentSymbol; GetNextSymbol increments it
        /// before reading.
        /// </summary>
        private int m_lCurrentSymbolDefinition = -1;
        internal ArrayList m_oCurrentSymbol;

        internal Dictionary<string, ArrayList> m_oSymbolDictionary;
        #endregion Member Variables

        /// <summary>
        /// A repeated name appends to that name's list rather than replacing the earlier symbol.
        /// </summary>
        public void Add(ISymbol oSymbol)
        {
            if (m_oSymbolDictionary.ContainsKey(oSymbol.Name))
            {
                m_oSymbolDictionary[oSymbol.Name].Add(oSymbol);
            }
            else
            {
                ArrayList aoSymbol = new ArrayList();
                aoSymbol.Add(oSymbol);
                m_oSymbolDictionary.Add(oSymbol.Name, aoSymbol);
            }
        }

        /// <summary>
        /// An unknown name gives null, not an empty array, so callers must check for null.
        /// </summary>
        public ISymbol[] GetSymbolsFor(string strSymbolName)
        {
            ISymbol[] aoReturnValue = null;

            if (m_oSymbolDictionary.ContainsKey(strSymbolName))
            {
                aoReturnValue = new ISymbol[m_oSymbolDictionary[strSymbolName].Count];
                m_oSymbolDictionary[strSymbolName].CopyTo(aoReturnValue);
            }

            return aoReturnValue;
        }

        public ISymbol GetFirstSymbol(string strSymbolName)
        {
            // Resetting to -1 lets the pre-increment in GetNextSymbol land on index 0. Calling
            // this for another name abandons any walk in progress.
            m_lCurrentSymbolDefinition = -1;
            if (m_oSymbolDictionary.ContainsKey(strSymbolName))
            {
                m_oCurrentSymbol = m_oSymbolDictionary[strSymbolName];
                return GetNextSymbol();
            }
            else
            {
                m_oCurrentSymbol = null;

                return null;
            }
        }

        public ISymbol GetNextSymbol()
        {
            ISymbol oReturnValue = null;
            if (m_oCurrentSymbol != null)
            {
                m_lCurrentSymbolDefinition++;
                // Past the end of the list the result is null, which marks the end of the walk;
                // each further call also returns null.
                if (m_lCurrentSymbolDefinition < m_oCurrentSymbol.Count)
                {
                    oReturnValue = (ISymbol)m_oCurrentSymbol[m_lCurrentSymbolDefinition];
                }
            }
            return oReturnValue;
        }

        #region IEnumerable<ISymbol> Members

        public IEnumerator<ISymbol> GetEnumerator()
        {
            foreach (ArrayList KeyValuePair in m_oSymbolDictionary.Values)
            {
                foreach (object oSymbol in KeyValuePair)
                {
                    yield return (ISymbol)oSymbol;
                }
            }
        }

        #endregion IEnumerable<ISymbol> Members

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion IEnumerable Members

        public SymbolTable()
        {
            // This start value is never read, because m_oCurrentSymbol is null until
            // GetFirstSymbol runs and resets the index.
            m_lCurrentSymbolDefinition = 0;
            m_oCurrentSymbol = null;
            m_oSymbolDictionary = new Dictionary<string, ArrayList>(StringComparer.OrdinalIgnoreCase);
        }
    }
}
