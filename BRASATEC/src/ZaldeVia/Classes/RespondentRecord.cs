using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
    public class RespondentRecord
    {
        public RespondentRecord()
        {
            m_dictData = new Dictionary<string, string>();
        }

        public void AddData(string strKey, string strData)
        {
            // Throws on a duplicate key.
            m_dictData.Add(strKey, strData);
        }

        // returns true if the key exists in the data dictionary
        public bool DataExists(string strKey)
        {
            return m_dictData.ContainsKey(strKey);
        }

        // when there is a match question AND sys_QC = --UPGRADE-- then
        // the provided respondent was selected for auto matching.  From this point on
        // sys_RespNum is a occupied by the target number and the original value is stored in
        // sys_AlphaRespNum.
        // It is therefore most appropriate to return the number from sys_AlphaRespNum if it
        // exists.  Otherwise, return sys_RespNum since the other fields have not yet been
        // excluded as a primary key
        public string GetRespNumOrig()
        {
            if (m_dictData.ContainsKey("sys_AlphaRespNum"))
            {
                return m_dictData["sys_AlphaRespNum"];
            }
            else
            {
                return m_dictData["sys_RespNum"];
            }
        }

        public string GetData(string strKey)
        {
            if (m_dictData.ContainsKey(strKey))
            {
                return m_dictData[strKey];
            }
            else
            {
                // GetRespNumOrig also throws if neither respondent number key is present.
                throw new Exception("Internal Respondent Number '" + GetRespNumOrig() + "' is missing the key '" + strKey + "'.  Please contact Northwind Labs for help.");
            }
        }

        /// <summary>
        /// Walks the snapshot taken by InitializeIterator, which has to be called first; data added
        /// after that call is not visited. Returns false once all pairs have been returned.
        /// </summary>
        public bool GetNextData(ref string strKey, ref string strData)
        {
            if (m_iIterNextIdx == m_listIterKeyValues.Count)
            {
                return false;
            }

            strKey = m_listIterKeyValues[m_iIterNextIdx].Key;
            strData = m_listIterKeyValues[m_iIterNextIdx].Value;
            m_iIterNextIdx++;
            return true;
        }

        public void InitializeIterator()
        {
            m_listIterKeyValues = new List<KeyValuePair<string, string>>(m_dictData);
            m_iIterNextIdx = 0;
        }

        readonly Dictionary<string, string> m_dictData;

        List<KeyValuePair<string, string>> m_listIterKeyValues;
        int m_iIterNextIdx;
     
    }
}
