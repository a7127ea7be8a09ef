/*
 * Orders library nodes with folders first, comparing two folders by Name and any other pair by
 * RawName, both through NaturalStringComparer.
 */
using System.Collections.Generic;
using BRASATEC.Extensions.Comparers;

namespace BRASATEC.LighthouseStudio.Classes.Library
{
    public class LibraryNodeComparer : IComparer<LibraryNode>
    {
        private readonly NaturalStringComparer _comparer = new NaturalStringComparer();

        public int Compare(LibraryNode x, LibraryNode y)
        {
            if (x.NodeType == LibraryNodeType.Folder && y.NodeType == LibraryNodeType.Folder)
            {
                return _comparer.Compare(x.Name, y.Name);
            }

            // Only LibraryNodeType.Folder counts as a folder here, so blocks sort among the
            // non-folder nodes.
            if (x.NodeType == LibraryNodeType.Folder)
            {
                return -1;
            }

            if (y.NodeType == LibraryNodeType.Folder)
            {
                return 1;
            }

            return _comparer.Compare(x.RawName, y.RawName);
        }
    }
}
