/*
 * Models one entry of a remote file tree. It holds the full path, the last path segment as its
 * name, directory and link flags, parsed permissions, a parent link and a mutable child list. Name
 * is recomputed whenever the path changes, so the two stay in step.
 */
using System.Collections.Generic;

using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Classes.AutoUpload.DataStructures
{
    /// <summary>
    /// Represents a file or directory in the file tree.
    /// </summary>
    public class FileNode
    {
        public string Path { get; private set; }
        public string Name { get; private set; }
        public bool IsDirectory { get; }
        public bool IsLink { get; }
        public UnixFilePermissions Permissions { get; set; }
        public FileNode Parent { get; set; }
        public IList<FileNode> Children { get; set; }
        public bool IsChecksumKnown { get; set; }


        public FileNode(string path, bool isDirectory, bool isLink, string rawPermissions, FileNode parent)
        {
            Path = path;
            // Takes the text after the last '/'. With no '/' in the path, LastIndexOf gives -1, so
            // the whole path is kept. A path ending in '/' leaves an empty string, for which
            // DefaultIfNullOrEmpty is given "/".
            Name = Path.Substring(Path.LastIndexOf("/") + 1).DefaultIfNullOrEmpty("/");
            IsDirectory = isDirectory;
            IsLink = isLink;
            // The fallback is ten characters, the exact length the UnixFilePermissions constructor
            // demands.
            Permissions = new UnixFilePermissions(rawPermissions.DefaultIfNullOrEmpty("----------"));
            Parent = parent;
            Children = new List<FileNode>();
        }

        /// <summary>
        /// Only this node's Path and Name change; the children keep their old Path values.
        /// </summary>
        public void Rename(string newPath)
        {
            Path = newPath;
            Name = Path.Substring(Path.LastIndexOf("/") + 1).DefaultIfNullOrEmpty("/");
        }

        public override string ToString()
        {
            return (IsDirectory ? "(DIR) " : IsLink ? "(LINK) " : "(FILE) ") + Name;
        }
    }
}
