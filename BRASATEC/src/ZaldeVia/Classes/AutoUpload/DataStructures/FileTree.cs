/*
 * Searches a tree of FileNode objects from a root by exact path, by exact name, or by name prefix
 * or suffix, and counts the nodes marked with a known checksum. Each public search hands off to a
 * private recursive walk. The walk visits a node's Children in list order, depth first, and
 * compares with OrdinalIgnoreCase. The tree is read only through Children and the node flags;
 * Parent links are never consulted.
 */
using System;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes.AutoUpload.DataStructures
{
    /// <summary>
    /// Represents a file tree.
    /// </summary>
    public class FileTree
    {
        public FileNode Root { get; set; }

        public FileTree(FileNode root)
        {
            Root = root;
        }

        public FileNode GetNodeByPath(string path)
        {
            // The root is matched with ==, which is case-sensitive, unlike the ignore-case match
            // used for every child below it.
            if (Root.Path == path)
                return Root;

            return GetNodeByPath(Root, path);
        }

        private FileNode GetNodeByPath(FileNode current, string path)
        {
            foreach (FileNode child in current.Children)
            {
                // Found //
                if (child.Path.Equals(path, StringComparison.OrdinalIgnoreCase))
                    return child;

                // Search child as directory //
                if (path.StartsWith(child.Path, StringComparison.OrdinalIgnoreCase) && child.IsDirectory)
                {
                    // Descends only into directories whose path is a string prefix of the target;
                    // for example, target /a/b/c.txt enters /a, then /a/b. For target /ab/x, a
                    // directory /a also passes the prefix test, its search returns null, and the
                    // loop moves on.
                    FileNode result = GetNodeByPath(child, path);

                    if (result != null)
                        return result;
                }
            }

            return null;
        }

        public FileNode GetNodeByName(string nodeName)
        {
            // The root node's own name is never compared; only its descendants are.
            return GetNodeByName(Root, nodeName);
        }

        public FileNode GetNodeByNameStartingIn(FileNode startIn, string nodeName)
        {
            return GetNodeByName(startIn, nodeName);
        }

        private FileNode GetNodeByName(FileNode current, string nodeName)
        {
            foreach (FileNode child in current.Children)
            {
                // Found //
                if (child.Name.Equals(nodeName, StringComparison.OrdinalIgnoreCase))
                    return child;

                // Search child as directory //
                if (child.IsDirectory)
                {
                    // Every directory is searched depth first, so the first match in pre-order
                    // wins, even if a shallower node with the same name comes later in the list.
                    FileNode result = GetNodeByName(child, nodeName);

                    if (result != null)
                        return result;
                }
            }

            return null;
        }

        public IEnumerable<FileNode> GetNodesByNameEndsWith(FileNode startIn, string endsWith)
        {
            // Returns a lazy iterator, so nothing is visited until enumeration and the tree as it
            // is at that time is what gets searched; startIn itself is never tested.
            return GetNodesByNameEndsWithRecursive(startIn, endsWith);
        }

        /// <summary>
        /// A matching directory is yielded but not entered. For example, with endsWith ".d", a
        /// directory conf.d is returned while the files inside it are skipped.
        /// </summary>
        private IEnumerable<FileNode> GetNodesByNameEndsWithRecursive(FileNode current, string endsWith)
        {
            foreach (FileNode child in current.Children)
            {
                // Found //
                if (child.Name.EndsWith(endsWith, StringComparison.OrdinalIgnoreCase))
                    yield return child;

                // Search child as directory //
                else if (child.IsDirectory)
                    foreach (FileNode result in GetNodesByNameEndsWithRecursive(child, endsWith))
                        yield return result;
            }
        }

        public IEnumerable<FileNode> GetNodesByNameStartsWith(FileNode startIn, string startsWith)
        {
            return GetNodesByNameStartsWithRecursive(startIn, startsWith);
        }

        /// <summary>
        /// Same rule as the suffix search: a matching directory is yielded and its contents are not
        /// searched.
        /// </summary>
        private IEnumerable<FileNode> GetNodesByNameStartsWithRecursive(FileNode current, string startsWith)
        {
            foreach (FileNode child in current.Children)
            {
                // Found //
                if (child.Name.StartsWith(startsWith, StringComparison.OrdinalIgnoreCase))
                    yield return child;

                // Search child as directory //
                else if (child.IsDirectory)
                    foreach (FileNode result in GetNodesByNameStartsWithRecursive(child, startsWith))
                        yield return result;
            }
        }

        public int GetChecksumKnownFileCount()
        {
            // Counts every node with IsChecksumKnown set, directories included, plus the root
            // itself. For example, a root without a known checksum, two flagged files and one
            // flagged folder give 3.
            return (Root.IsChecksumKnown ? 1 : 0) + GetChecksumKnownFileCount(Root);
        }

        private int GetChecksumKnownFileCount(FileNode current)
        {
            var count = 0;

            foreach (FileNode child in current.Children)
            {
                if (child.IsChecksumKnown)
                    count += 1;

                if (child.IsDirectory)
                    count += GetChecksumKnownFileCount(child);
            }

            return count;
        }
    }
}
