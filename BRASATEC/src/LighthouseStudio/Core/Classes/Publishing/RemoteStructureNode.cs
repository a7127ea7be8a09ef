/*
 * Holds one entry of a remote file tree: its name, whether it is a directory, its Unix
 * permissions, an optional note, and a child list that starts empty and that callers fill to build
 * the hierarchy. The three permission display strings are recomputed from the stored permissions
 * on each read.
 */
using System.Collections.Generic;
using Alphaleonis.Win32.Filesystem;
using BRASATEC.Shared.Ftp.Abstractions;

namespace BRASATEC.LighthouseStudio.Core.Classes.Publishing
{
    public sealed class RemoteStructureNode
    {
        public RemoteStructureNode(string name, bool isDirectory, UnixFilePermissions permissions, string note = null)
        {
            this.Name = name;
            this.IsDirectory = isDirectory;
            this.Permissions = permissions;
            this.Note = note;
            this.Children = new List<RemoteStructureNode>();
        }

        public string Name { get; }
        public bool IsDirectory { get; }
        public UnixFilePermissions Permissions { get; }
        public string Note { get; }
        public string OctalPermissions => this.Permissions.ToOctalString();
        /// <summary>
        /// Drops the first character of the permissions string and puts "d" or "-" in its place, so
        /// the type marker comes from IsDirectory; for example, a directory whose permissions print
        /// as "-rwxr-xr-x" shows as "drwxr-xr-x".
        /// </summary>
        public string SymbolicPermissions => (this.IsDirectory ? "d" : "-") + this.Permissions.ToString().Substring(1);
        public string PermissionsDisplay => this.SymbolicPermissions + " (" + this.OctalPermissions + ")";
        public List<RemoteStructureNode> Children { get; }
    }
}
