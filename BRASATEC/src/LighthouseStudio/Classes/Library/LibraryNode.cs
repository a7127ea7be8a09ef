using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRASATEC.Extensions.File.Core;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

namespace BRASATEC.LighthouseStudio.Classes.Library
{
    /// <summary>
    /// This is an abstract node representing a part of the library. All nodes other than series and block questions will eventually be located in a folder rooted
    /// at some point. The most high level folder (LighthouseApplicationSingleton.Instance.GetUserApplicationDataFolder()) is a RootLibraryNode and all other user defined library folders
    /// are FolderNodes. Most importantly, this abstracts away an entire library into a table-like structure which allows us to easily modify the library or create,
    /// edit, and save .xml files.
    /// </summary>
    public abstract class LibraryNode : BindableBase
    {
        protected LibraryNode(string itemName, FolderNode parent)
        {
            Parent = parent;
            if (parent != null)
            {
                // Constructing a node with a parent creates its folder on disk if it is missing,
                // so building the tree has file-system side effects.
                Directory.CreateDirectory(Path.Combine(parent.FolderPath, itemName));
            }

            RawName = itemName;
        }

        private bool _isSelected;
        public abstract LibraryNodeType NodeType { get; }

        public FolderNode Parent { get; }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        public virtual IEnumerable<LibraryNode> Children { get; } = new List<LibraryNode>();

        /// <summary>
        /// This gets the Folder Path in the library heirarchy
        /// </summary>
        public virtual string FolderPath => Path.Combine(Parent.FolderPath, RawName);

        /// <summary>
        /// This returns a string of all the parents from Library on down separated by a backward slash (ex. Library/Block1/Question3). This is to show the heirarchy
        /// in the library.
        /// </summary>
        public virtual string FolderName => FolderPath.Substring(LibraryPath.Length + 1);

        public virtual int StepsToLibrary
        {
            get
            {
                // Counts the node itself, so the root gives 1 and its direct child gives 2.
                int count = 1;
                LibraryNode node = this;
                while (node.NodeType != LibraryNodeType.Library)
                {
                    node = node.Parent;
                    count++;
                }

                return count;
            }
        }

        //RawName is the name used for things like names of preview images and internal files
        public string RawName { get; protected set; }

        //Name is how the library node is displayed and can be overridden(such as in a block question).
        public virtual string Name
        {
            get => RawName;
            set
            {
                // The folder is moved before RawName changes, because FolderPath depends on
                // RawName. If the move fails, the name stays unchanged.
                if (RawName != value)
                {
                    MoveNode(value);
                    RawName = value;
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }

        public virtual void MoveNode(string value)
        {
            string srcPath = FolderPath;
            string destPath = Path.Combine(Parent.FolderPath, value);

            // An existing destination is deleted first, so a rename onto an existing sibling
            // replaces that sibling's contents.
            bool sameFolder = string.Equals(Path.GetFullPath(srcPath), Path.GetFullPath(destPath),
                StringComparison.OrdinalIgnoreCase);
            if (!sameFolder && Directory.Exists(destPath) && !PathHelpers.TryDeleteDirectory(destPath, true))
            {
                throw new IOException("Directory '" + destPath + "' could not be deleted.");
            }
            Directory.Move(srcPath, destPath);
        }

        public virtual void Delete()
        {
            if (Directory.Exists(FolderPath))
            {
                // The cached preview and its junction are removed before the library folder, so
                // the preview is not left behind without its source.
                LibraryPreviewManager.DeleteFoldersRecursivelyIncludingJunctionPoints(Path.Combine(
                    LibraryPreviewManager.AppDataLibraryPreviewPath, FolderName));
                if (!PathHelpers.TryDeleteDirectory(FolderPath, true))
                {
                    throw new IOException($"Directory '{FolderPath}' could not be deleted.");
                }

                // Clears the parent's cache and notifies bindings so the deleted node drops out of
                // the list.
                Parent?.ResetChildren();
                Parent?.RaisePropertyChanged(nameof(Children));
            }
        }

        public string LibraryPath
        {
            get
            {
                LibraryNode node = this;
                while (node.NodeType != LibraryNodeType.Library)
                {
                    node = node.Parent;
                }

                // The walk assumes the node reached with NodeType Library is a RootLibraryNode,
                // otherwise the cast throws.
                return ((RootLibraryNode) node).LibraryLocation;
            }
        }

        public bool HasPreviewImage
        {
            get
            {
                return File.Exists(PreviewImagePath);
            }
        }

        public string PreviewImagePath
        {
            get
            {
                return Path.Combine(FolderPath, RawName + ".png");
            }
        }

        public virtual void Rename(string newName)
        {
            if (Directory.Exists(FolderPath))
            {
                Name = newName;
            }
        }
    }
}
