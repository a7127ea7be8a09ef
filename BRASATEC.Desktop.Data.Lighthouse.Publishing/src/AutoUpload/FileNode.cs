/*
 * One node in a tree of remote files built from '/'-separated paths. Name is always derived from
 * Path, both when a node is built and when it is renamed. Parent and Children links are set by the
 * caller; the constructor only records the parent and starts an empty child list.
 */
using System.Collections.Generic;

using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Ftp.Abstractions;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing.AutoUpload
{
    public class FileNode
    {
        public FileNode(string path, bool isDirectory, bool isLink, UnixFilePermissions? permissions = null, FileNode? parent = null)
        {
            Path = path;
            // Takes the text after the last '/'. "/x/admin.pl" gives "admin.pl", and "a.pl" with
            // no slash gives all of "a.pl". A path ending in '/' gives an empty segment, which is
            // passed to DefaultIfNullOrEmpty with "/".
            Name = Path.Substring(Path.LastIndexOf("/") + 1).DefaultIfNullOrEmpty("/");
            IsDirectory = isDirectory;
            IsLink = isLink;
            // With no permissions given, the node gets "000".
            Permissions = permissions ?? new UnixFilePermissions("000");
            Parent = parent;
            Children = new List<FileNode>();
        }

        public string Path { get; private set; }
        public string Name { get; private set; }
        public bool IsDirectory { get; }
        public bool IsLink { get; }
        public UnixFilePermissions Permissions { get; set; }
        public FileNode? Parent { get; set; }
        public IList<FileNode> Children { get; set; }
        public bool IsChecksumKnown { get; set; }

        /// <summary>
        /// Changes this node's Path and Name only. The Path values of its children stay as they
        /// were, so path lookups below it will use the old prefix.
        /// </summary>
        public void Rename(string newPath)
        {
            Path = newPath;
            Name = Path.Substring(Path.LastIndexOf("/") + 1).DefaultIfNullOrEmpty("/");
        }

        /// <summary>
        /// Checks IsDirectory first, so a node flagged as both a directory and a link shows as
        /// "(DIR)".
        /// </summary>
        public override string ToString()
        {
            if (IsDirectory)
            {
                return "(DIR) " + Name;
            }

            if (IsLink)
            {
                return "(LINK) " + Name;
            }

            return "(FILE) " + Name;
        }
    }
}
