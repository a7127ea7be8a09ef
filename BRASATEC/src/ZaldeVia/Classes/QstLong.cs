/*
 * Holds one integer and prints it as text, either plain or right-aligned with leading spaces to
 * the width set through Length. Both properties are write-only, so the value is only ever read
 * back through GetText.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Classes
{
    [ComVisible(false)]
    public class QstLong : IQstItem
    {
        //---------------------------------------------------------------------
        public string GetText(Dictionary<string, string> oObfuscationKeys)
        {
            if (m_lLength == -1)
            {
                return m_lValue.ToString();
            }

            // Values wider than the field get no padding, e.g.
            // a ten-digit value with Length 9.
            return new string(' ', System.Math.Max(0, m_lLength - m_lValue.ToString().Length)) + m_lValue;
        }
        //---------------------------------------------------------------------
        // NOTE:  m_lLength set to -1 turns length pad OFF
        private int m_lLength;
        /// <summary>
        /// The width counts every character of the printed number, including a minus sign, e.g. -5
        /// with Length 4 prints "  -5".
        /// </summary>
        public int Length
        {
            set { m_lLength = value; }
        }
        //---------------------------------------------------------------------
        private int m_lValue;
        public int Value
        {
            set { m_lValue = value; }
        }
        //---------------------------------------------------------------------
        public QstLong()
        {
            // Padding is off until a caller sets Length, as GetNewOffset does with 9.
            m_lLength = -1;
        }
        //---------------------------------------------------------------------
    }
}
