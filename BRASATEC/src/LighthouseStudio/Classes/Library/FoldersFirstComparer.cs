/*
 * Orders library nodes so that Folder nodes come before every other node type. Folders sort among
 * themselves by Name and all other nodes by RawName, both through the natural string comparer.
 */
using System.Collections.Generic;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.LighthouseStudio.Classes.Library;

namespace BRASATEC.LighthouseStudio.Classes.Library
{
    public class FoldersFirstComparer : IComparer<LibraryNode>
    {
        private readonly NaturalStringComparer _comparer = new NaturalStringComparer();

        public int Compare(LibraryNode x, LibraryNode y)
        {
            if (x.NodeType == LibraryNodeType.Folder && y.NodeType == LibraryNodeType.Folder)
            {
                return _comparer.Compare(x.Name, y.Name);
            }
            if (x.NodeType == LibraryNodeType.Folder)
            {
                return -1;
            }
            if (y.NodeType == LibraryNodeType.Folder)
            {
                return 1;
            }
            // Non-folder nodes compare by RawName, so block members sort by their full prefixed
            // folder name rather than the shorter Name.
            return _comparer.Compare(x.RawName, y.RawName);
        }
    }
}
