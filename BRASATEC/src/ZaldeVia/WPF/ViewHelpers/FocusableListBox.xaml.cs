/*
 * ListBox that wraps each item in a FocusableListBoxItem, unless the item already is one, so that
 * focusing a row also selects it.
 */
using System.Windows.Controls;

namespace BRASATEC.ZaldeVia.WPF.ViewHelpers
{
    internal class FocusableListBox : ListBox
    {
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is FocusableListBoxItem;
        }

        protected override System.Windows.DependencyObject GetContainerForItemOverride()
        {
            return new FocusableListBoxItem();
        }
    }
}
