/*
 * Defines the operations a predefined list control can call on an extender: permission flags and
 * an item count, add and edit operations that return a bool and pass label and display text by ref
 * so the extender can change them, ordering, deletion, resizing and clearing, clipboard XML, and
 * per-item IListItemExtender objects fetched by index with an option to clone them.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface IPredefinedListCtrlExtender
    {
        bool AllowItemTextEdit { get; set; }
        bool AllowEdit { get; }
        bool AllowMultiEdit { get; }
        bool SupportsClipboard { get; }
        int ListItemCount { get; }

        bool AddItem(int insertIndex, IEnumerable<string> readOnlyLists, ref string itemLabel, ref string itemDisplayText);
        bool EditItem(IList<int> selectedIndices, IEnumerable<string> readOnlyLists, ref string itemLabel, ref string itemDisplayText);
        void UpdateListLength(int newListSize);
        void MoveItemUp(int index);
        void MoveItemDown(int index);
        void DeleteItem(int index);
        void ClearItems();

        string ClipboardElementName { get; }
        XElement GetClipboardElement();
        void SetClipboardElement(XElement element);

        IListItemExtender GetListItemExtender(int index, bool clone);

        void AddExtenderItem(IListItemExtender listItemExtender);

        void InsertExtenderItem(int lIndex, IListItemExtender oExtenderItem);
    }
}
