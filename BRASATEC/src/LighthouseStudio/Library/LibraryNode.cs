/*
 * Base type for all library tree nodes, each backed by a directory whose path is its parent's
 * FolderPath joined with RawName. Walking Parent links upward reaches the Library node, which
 * supplies the root location and ends path and depth lookups. Renaming through Name moves the
 * directory, deletion removes it together with its preview copy, and both raise property changes
 * for bound views.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

namespace BRASATEC.LighthouseStudio.Library
{
    public abstract class LibraryNode : ViewModelBase
    {

        private bool _isSelected;

        public abstract LibraryNodeType NodeType { get; }

        public FolderNode Parent { get; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// A node with a parent gets its directory created at construction if it is missing; the
        /// root, with no parent, creates none.
        /// </summary>
        protected LibraryNode(string itemName, FolderNode parent)
        {
            Parent = parent;
            if (parent != null)
            {
                var path = Path.Combine(parent.FolderPath, itemName);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            RawName = itemName;
        }

         public virtual string FolderPath => Path.Combine(Parent.FolderPath, RawName);

         /// <summary>
         /// Strips the library location and one separator, so a FolderPath of C:\Lib\MyLib\Q1 under
         /// library location C:\Lib gives MyLib\Q1.
         /// </summary>
         public virtual string FolderName => FolderPath.Substring(LibraryPath.Length + 1);

         /// <summary>
         /// Counts this node and every ancestor up to and including the Library node, so a child of
         /// the root gives 2. If no ancestor is a Library node, Parent eventually becomes null and
         /// the loop throws.
         /// </summary>
         public virtual int StepsToLibrary
         {
             get
             {
                 var steps = 1;
                 var t = this;
                 while (t.NodeType != LibraryNodeType.Library)
                 {
                     t = t.Parent;
                     steps++;
                 }
                 return steps;
             }
         }

         public string RawName { get; protected set; }


        public virtual string Name
        {
            get { return RawName; }
            set
            {
                if (RawName != value)
                {
                    // MoveNode runs before RawName changes because it reads the old FolderPath to
                    // find the directory to move.
                    MoveNode(value);
                    RawName = value;
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }

        public virtual void MoveNode(string value)
        {
            var currentPath = FolderPath;
            var newPath = Path.Combine(Parent.FolderPath, value);
            // An existing target is deleted first, unless it differs from the current path only by
            // letter case, which lets a case-only rename move the directory onto itself.
            if (Directory.Exists(newPath) && !string.Equals(currentPath, newPath, StringComparison.OrdinalIgnoreCase))
            {
                FolderHelpers.SynchronouslyDeleteDirectory(newPath, true);
            }
            Directory.Move(currentPath, newPath);
        }

        public virtual void Delete()
        {
            if (Directory.Exists(FolderPath))
            {
                // The preview copy under the app-data preview path is found by FolderName, so it
                // is removed while the folder path is still valid.
                LibraryPreviewManager.DeleteFoldersRecursivelyIncludingJunctionPoints(Path.Combine(LibraryPreviewManager.AppDataLibraryPreviewPath,FolderName));
                FolderHelpers.SynchronouslyDeleteDirectory(FolderPath, true);
                // Clearing the parent's cache and raising Children makes bound views rescan the
                // disk without this node.
                Parent?.ResetChildren();
                Parent?.RaisePropertyChanged(nameof(Children));
            }
        }

        public string LibraryPath
        {
            get
            {
                var p = this;
                while (p.NodeType != LibraryNodeType.Library)
                {
                    p = p.Parent;
                }
                // The node found with NodeType Library must be a RootLibraryNode, or this cast
                // throws.
                return ((RootLibraryNode)p).LibraryLocation;
            }
        }

        public bool HasPreviewImage => File.Exists(PreviewImagePath);

        public string PreviewImagePath
        {
            get { return Path.Combine(FolderPath, RawName + ".png"); }
        }

        /// <summary>
        /// Leaf nodes keep this empty list; FolderNode overrides it with the disk scan.
        /// </summary>
        public virtual IEnumerable<LibraryNode> Children { get; } = new List<LibraryNode>();

        public virtual void Rename(string newName)
        {
            // Renaming is skipped silently when the folder is no longer on disk.
            if (Directory.Exists(FolderPath))
            {
                Name = newName;
            }
        }

    }
}
