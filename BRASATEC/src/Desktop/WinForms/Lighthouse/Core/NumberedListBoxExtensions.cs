/*
 * Extension methods give a NumberedItemListBox string-based add, insert, read, replace and remove
 * over its Items collection. Read, replace and remove first check the index and do nothing, or
 * return an empty string, when it is out of range; add and insert pass straight through.
 */
using BRASATEC.Desktop.WinForms.Core;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core;

internal static class NumberedListBoxExtensions
{
    public static void AddItem(this NumberedItemListBox listBox, string item)
    {
        _ = listBox.Items.Add(item);
    }

    public static void InsertItem(this NumberedItemListBox listBox, int index, string item)
    {
        listBox.Items.Insert(index, item);
    }

    public static string GetItem(this NumberedItemListBox listBox, int index)
    {
        if (index < 0 || index >= listBox.Items.Count)
        {
            return string.Empty;
        }

        // A null item, or one whose ToString returns null, also reads as an empty string.
        return listBox.Items[index]?.ToString() ?? string.Empty;
    }

    public static void SetItem(this NumberedItemListBox listBox, int index, string item)
    {
        if (index < 0 || index >= listBox.Items.Count)
        {
            return;
        }

        // The item's selected state is read before the replacement and reapplied after it, so
        // changing the text keeps the selection as it was.
        var selected = listBox.GetSelected(index);
        listBox.Items[index] = item;
        listBox.SetSelected(index, selected);
    }

    public static void RemoveItem(this NumberedItemListBox listBox, int index)
    {
        if (index < 0 || index >= listBox.Items.Count)
        {
            return;
        }

        listBox.Items.RemoveAt(index);
    }
}
