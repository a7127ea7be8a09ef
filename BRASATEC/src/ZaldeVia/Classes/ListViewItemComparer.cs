/*
 * Orders ListView items by Text using NaturalStringComparer; both arguments are cast with as, so
 * each must be a ListViewItem.
 */
using System.Collections;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Classes
{
    internal class ListViewItemComparer : IComparer
    {
        private static readonly NaturalStringComparer Sorter = new NaturalStringComparer();


        #region IComparer Members

        public int Compare(object x, object y)
        {
            var left = x as ListViewItem;
            var right = y as ListViewItem;
            return Sorter.Compare(left.Text, right.Text);
        }

        #endregion
    }
}
