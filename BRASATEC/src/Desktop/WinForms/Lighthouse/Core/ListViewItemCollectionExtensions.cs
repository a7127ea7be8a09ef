/*
 * Moves the selected ListView items one place up or down. Each item is removed, put back at its
 * index plus the direction and selected again, inside BeginUpdate and EndUpdate.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core
{
    public static class ListViewItemCollectionExtensions
    {
        public static void MoveSelectedUp(this ListView listView)
        {
            Move(listView, listView.SelectedIndices.Cast<int>().ToArray(), -1);
        }

        public static void MoveSelectedDown(this ListView listView)
        {
            // Working from the bottom up keeps the moved items from colliding; for selected 1 and
            // 2, item 2 goes to 3 before item 1 goes to 2.
            Move(listView, listView.SelectedIndices.Cast<int>().Reverse().ToArray(), 1);
        }

        private static void Move(ListView listView, IEnumerable<int> indices, int direction)
        {
            listView.BeginUpdate();

            foreach (var index in indices)
            {
                var listViewItem = listView.Items[index];

                listViewItem.Remove();

                listView.Items.Insert(index + direction, listViewItem);

                listViewItem.Selected = true;
                listViewItem.EnsureVisible();
            }

            listView.EndUpdate();

            // Gives focus back to the list after the move.
            listView.Select();
        }
    }
}
