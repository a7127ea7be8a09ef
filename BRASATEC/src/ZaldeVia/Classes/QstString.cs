/*
 * Holds a text value and writes it as a single-quoted Perl string. The map passed to GetText is
 * not used.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    [ComVisible(false)]
    public class QstString : IQstItem
    {
        //---------------------------------------------------------------------
        public string GetText(Dictionary<string, string> oObfuscationKeys)
        {
            string strText = m_strValue;

            // double delimit certain characters
            strText = strText.Replace("\\", "\\\\");
            // This runs after backslashes are doubled. In the reverse order, the backslash added
            // before each quote would itself be doubled, and the quote would end the string.
            strText = strText.Replace("'", "\\'");

            // remove \r in \r\n combo
            strText = strText.Replace("\r\n", "\n");
            // Lone carriage returns left after the pair replacement also become \n, e.g.
            // "a\r\nb\rc" gives "a\nb\nc".
            strText = strText.Replace("\r", "\n");
            // The value is emitted as a single-quoted Perl string, e.g. it's becomes 'it\'s'.
            return "'" + strText + "'";
        }
        //---------------------------------------------------------------------
        private string m_strValue = "";
        public string Value
        {
            set { m_strValue = value; }
        }
        //---------------------------------------------------------------------
        public QstString()
        {
        }
        //---------------------------------------------------------------------
        public QstString(string value)
        {
            m_strValue = value;
        }
    }
}
