/*
 * ListBoxItem that, when it gets focus, makes its own data item the parent ListBox's selection and
 * scrolls that item into view.
 */
using System.Windows.Controls;

namespace BRASATEC.ZaldeVia.WPF.ViewHelpers
{
    internal class FocusableListBoxItem : ListBoxItem
    {
        public FocusableListBoxItem()
        {
            GotFocus += FocusableListBoxItem_GotFocus;
        }

        private void FocusableListBoxItem_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            var item = ParentListBox.ItemContainerGenerator.ItemFromContainer(this);
            ParentListBox.SelectedItem = item;
            ParentListBox.ScrollIntoView(item);
        }

        /// <summary>
        /// Finds the owning items control; the cast yields null when the owner is not a ListBox.
        /// </summary>
        private ListBox ParentListBox
        {
            get
            {
                return ItemsControl.ItemsControlFromItemContainer(this) as ListBox;
            }
        }
    }
}
