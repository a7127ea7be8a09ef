/*
 * Sorts WinForms tree nodes by their text in natural order, using one shared NaturalStringComparer
 * for both the non-generic and the generic comparer interface.
 */
using System.Collections;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
    public class TreeNodeSorter : IComparer, IComparer<System.Windows.Forms.TreeNode>
    {
        private static readonly NaturalStringComparer _sorter = new NaturalStringComparer();

        public int Compare(object x, object y)
        {
            var tx = x as System.Windows.Forms.TreeNode;
            var ty = y as System.Windows.Forms.TreeNode;

            return Compare(tx, ty);
        }

        public int Compare(System.Windows.Forms.TreeNode x, System.Windows.Forms.TreeNode y)
        {
            if (x == null && y == null) return 0;
            // Null nodes, and in the object overload anything that is not a TreeNode, sort after
            // real nodes.
            if (x == null) return 1;
            if (y == null) return -1;
            return _sorter.Compare(x.Text, y.Text);
        }
    }
}
