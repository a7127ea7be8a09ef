/*
 * Shows each ListBox entry as "N. text" and keeps the unformatted strings in m_lstItems at the
 * same indexes as Items. Every change goes through NumberedSetItem, which rebuilds an entry's
 * number and padding. RefreshItems then rewrites the later entries, whose numbers have shifted, or
 * rewrites all of them when the digit count of Items.Count changes.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    public class CSSIListBox : ListBox
    {
        /// <summary>
        /// Unnumbered text for each entry. It must stay the same length as Items, so entries should
        /// only be added, removed or cleared through the Numbered methods.
        /// </summary>
        private readonly List<string> m_lstItems = new List<string>();

        public CSSIListBox()
        {
            DoubleBuffered = true;
        }

        /// <summary>
        /// Exposes the base class's protected RefreshItem so callers can redraw a single entry.
        /// </summary>
        public void RefreshItem(int index)
        {
            base.RefreshItem(index);
        }

        public void NumberedAddItem(string strItem)
        {
            NumberedInsertItem(Items.Count, strItem);
        }

        public void NumberedClear()
        {
            m_lstItems.Clear();
            Items.Clear();
        }

        public string NumberedGetItem(int iIdx)
        {
            return m_lstItems[iIdx];
        }

        public void NumberedInsertItem(int iIdx, string strItem)
        {
            // True when the count gains a digit, for example going from 9 to 10, because then
            // every entry's padding changes and all entries are rewritten.
            bool b = (Items.Count + 1).ToString().Length > Items.Count.ToString().Length;
            Items.Insert(iIdx, "");
            m_lstItems.Insert(iIdx, "");
            NumberedSetItem(iIdx, strItem);
            if (b)
                RefreshItems(0);
            else
                RefreshItems(iIdx + 1);
        }

        public void NumberedRemoveItem(int iIdx)
        {
            bool b = (Items.Count - 1).ToString().Length < Items.Count.ToString().Length;
            Items.RemoveAt(iIdx);
            m_lstItems.RemoveAt(iIdx);
            if (b)
                RefreshItems(0);
            else
                RefreshItems(iIdx);
        }

        public void NumberedSetItem(int iIdx, string strItem)
        {
            // Reads the selection state before the text is replaced and restores it afterwards, so
            // rewriting an entry keeps it selected.
            bool selected = GetSelected(iIdx);
            Items[iIdx] = "";
            // Pads shorter numbers with two spaces per missing digit: with 12 items, entry 3
            // becomes "3. " plus two spaces plus the text.
            Items[iIdx] = (iIdx + 1) + ". " + new string(' ', (Items.Count.ToString().Length - ((iIdx + 1).ToString().Length)) * 2) + strItem;
            m_lstItems[iIdx] = strItem;
            SetSelected(iIdx, selected);
        }

        private void RefreshItems(int iStartIdx)
        {
            // Suspends repainting so rewriting many entries draws only once.
            BeginUpdate();
            for (int i = iStartIdx; i < m_lstItems.Count; i++)
            {
                NumberedSetItem(i, m_lstItems[i]);
            }
            EndUpdate();
        }
    }
}
