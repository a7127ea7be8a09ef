/*
 * Extension methods manage ListView selection and move the selected items one position up or down.
 * Select marks an item as selected and focused, then sends message 0x1043 for that index through
 * user32 SendMessage. Move shifts each given index by one place, but it changes nothing if any
 * item would leave the list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core.Extensions
{
    [ExcludeFromCodeCoverage]
    public static class ListViewExtensions
    {
        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);

        public static void UnselectAll(this ListView listView)
        {
            foreach (int index in listView.SelectedIndices.Cast<int>())
            {
                listView.Items[index].Selected = false;
                listView.Items[index].Focused = false;
            }
        }

        /// <summary>
        /// When deselectOtherItems is true, the current selection is cleared first; otherwise the
        /// item is added to it.
        /// </summary>
        public static void Select(this ListView listView, int index, bool deselectOtherItems = false)
        {
            if (deselectOtherItems)
            {
                UnselectAll(listView);
            }
            listView.Items[index].Selected = true;
            listView.Items[index].Focused = true;

            if (index >= 0 && index < listView.Items.Count)
            {
                SendMessage(listView.Handle, 0x1043, IntPtr.Zero, new IntPtr(index));
            }
        }

        /// <summary>
        /// Indices go top-down so each item moves into space just vacated; moving down goes
        /// bottom-up for the same reason. A selection already at an edge is left in place.
        /// </summary>
        public static void MoveSelectedUp(this ListView listView)
        {
            Move(listView, listView.SelectedIndices.Cast<int>().ToArray(), -1);
        }

        public static void MoveSelectedDown(this ListView listView)
        {
            Move(listView, listView.SelectedIndices.Cast<int>().Reverse().ToArray(), 1);
        }

        /// <summary>
        /// Example: items A, B, C with B and C selected, moving up, gives indices [1, 2]. B goes to
        /// 0, making B, A, C; then C goes to 1, making B, C, A. BeginUpdate and EndUpdate hold off
        /// repainting during the removes and inserts.
        /// </summary>
        private static void Move(ListView listView, IEnumerable<int> indices, int direction)
        {
            if (indices.Any(i => i + direction < 0 || i + direction >= listView.Items.Count))
            {
                return;
            }

            listView.BeginUpdate();

            foreach (int index in indices)
            {
                ListViewItem item1 = listView.Items[index];

                item1.Remove();
                listView.Items.Insert(index + direction, item1);

                item1.Selected = true;
                item1.EnsureVisible();
            }

            listView.EndUpdate();
            // Calls the control's own Select, giving focus back to the list after the move.
            listView.Select();
        }
    }
}
