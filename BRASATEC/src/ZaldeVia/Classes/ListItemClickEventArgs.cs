/*
 * Carries the selected item indices of a list click, copied into a new list when the arguments are
 * created.
 */
#region Using Directives

using System.Collections.Generic;

#endregion

namespace BRASATEC.ZaldeVia.Classes
{
    public sealed class ListItemClickEventArgs
    {
        public List<int> SelectedIndices { get; private set; }

        public ListItemClickEventArgs(IEnumerable<int> oSelectedIndices)
        {
            SelectedIndices = new List<int>(oSelectedIndices);
        }
    }
}
