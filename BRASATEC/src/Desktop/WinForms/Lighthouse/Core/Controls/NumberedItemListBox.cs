using System.Collections.Generic;
using System;
using System.Windows.Forms;
namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
	/// <summary>
	/// This is a listbox that automatically inserts a numbered list of items in the listbox, based on the index position of each item.
	/// When you want to add numbered items to the list, use AddItem and InsertItem methods.  When you want a list that does not 
	/// automatically number, just use Items.Add on this control.
	/// </summary>
	public class NumberedItemListBox : ListBox
	{
		/// <summary>
		/// Holds the unnumbered text of each entry, index for index with Items, so entries can be
		/// renumbered and repadded.
		/// </summary>
		private readonly List<string> _items = new List<string>();

		public NumberedItemListBox()
		{
			DoubleBuffered = true;
		}

		/// <summary>
		/// Refreshes the item in the listbox.  Should be all you need when you edit a numbered item.
		/// </summary>
		/// <param name="index"></param>
		public new void RefreshItem(int index)
		{
			base.RefreshItem(index);
		}

		public void AddItem(string item)
		{
			InsertItem(Items.Count, item);
		}
		/// <summary>
		/// Inserts an entry and renumbers every entry after it; the index must lie within
		/// 0..Items.Count.
		/// </summary>
		public void InsertItem(int index, string item)
		{
			// True when the count gains a digit, as going from 9 to 10 does; every entry's padding
			// then widens, so all are rewritten.
			bool bRefreshAll = (Items.Count + 1).ToString().Length >
				Items.Count.ToString().Length;

			// Both lists get a placeholder first so that SetItem sees the new count and writes the
			// formatted text at the same index.
			Items.Insert(index, string.Empty);
			_items.Insert(index, string.Empty);
			SetItem(index, item);

			if (bRefreshAll)
				RefreshItems(0);
			else
				RefreshItems(index + 1);
		}
		public string GetItem(int index)
		{
			return _items[index];
		}
		/// <summary>
		/// Writes "n. " plus two spaces for each digit the number is short of the count's width;
		/// with 12 entries, index 0 gives "1.   text" and index 11 gives "12. text".
		/// </summary>
		public void SetItem(int index, string item)
		{
			// Selection is read before the text is replaced and restored after it, so rewriting an
			// entry keeps its selected state.
			bool bSelected = GetSelected(index);
			Items[index] = string.Empty;
			Items[index] = (index + 1) + ". " +
				new string(' ', (Items.Count.ToString().Length -
				(index + 1).ToString().Length) * 2) + item;
			_items[index] = item;
			SetSelected(index, bSelected);
		}
		public void RemoveItem(int index)
		{
			// True when the count drops a digit, as going from 10 to 9 does, which narrows the
			// padding of every entry.
			bool bRefreshAll = (Items.Count - 1).ToString().Length
				< Items.Count.ToString().Length;

			Items.RemoveAt(index);
			_items.RemoveAt(index);

			if (bRefreshAll)
				RefreshItems(0);
			else
				RefreshItems(index);
		}
		public void Clear()
		{
			_items.Clear();
			Items.Clear();
		}
		/// <summary>
		/// Rewrites entries from the start index to the end inside one BeginUpdate/EndUpdate pair,
		/// so the list repaints once.
		/// </summary>
		private void RefreshItems(int iStartIdx)
		{
			BeginUpdate();
			for (int i = iStartIdx; i < _items.Count; i++)
				SetItem(i, _items[i]);
			EndUpdate();
		}
	}
}
