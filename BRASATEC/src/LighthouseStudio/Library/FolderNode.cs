/*
 * Models a folder in the question library and builds its child nodes lazily from the
 * subdirectories on disk. Each subdirectory becomes a node whose type depends on its name prefix
 * and on which files it holds, and the result is cached until ResetChildren clears it. Adding or
 * renaming members goes through the Name setter in LibraryNode, which moves the directory on disk.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.LighthouseStudio.Classes.Library;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.LighthouseStudio.Library
{
    public class FolderNode : LibraryNode
    {
        /// <summary>
        /// Cached child list; null means the next read of Children rescans the disk.
        /// </summary>
        private IEnumerable<LibraryNode> _children;

        public FolderNode(string itemName, FolderNode parent) : base(itemName, parent)
        {
        }

        public override LibraryNodeType NodeType => LibraryNodeType.Folder;

        /// <summary>
        /// Creates the child's directory if it is missing and clears the cache, so the next
        /// Children read picks up the new child.
        /// </summary>
        public void AddSingleQuestion(LibraryNode nodeChild)
        {
            if (!Directory.Exists(nodeChild.FolderPath))
            {
                Directory.CreateDirectory(nodeChild.FolderPath);
            }

            ResetChildren();
        }

        public void AddBlockMembers(List<BlockQuestionNode> blockMembers)
        {
            // Renaming this folder through the Name setter moves its directory to the
            // block-prefixed name before the members are renamed.
            var blockName = BlockNode.BlockPrefix + Name;
            Name = blockName;
            for (var i = 0; i < blockMembers.Count; i++)
            {
                var member = blockMembers[i];
                // Members are numbered from 1 in list order, so a member named "Intro" at index 0
                // becomes "~~Question1~~Intro".
                var memberName = $"{BlockQuestionNode.BlockQuestionPrefix}{i + 1}~~{member.Name}";
                member.Name = memberName;

                AddSingleQuestion(member);
            }
        }

        public override IEnumerable<LibraryNode> Children => _children ?? GetChildren();

        public void ResetChildren()
        {
            _children = null;
        }

        private IEnumerable<LibraryNode> GetChildren()
        {
            // Only direct subdirectories are scanned; a folder named "graphics" is skipped and
            // never becomes a node.
            var childDirectories = Directory.EnumerateDirectories(FolderPath, "*", SearchOption.TopDirectoryOnly).Select(d => new DirectoryInfo(d));

            var returnedNodes = new List<LibraryNode>();
            foreach (var directory in childDirectories)
            {
                var name = directory.Name;
                if (name == "graphics")
                    continue;

                LibraryNode newNode = null;
                switch (NodeType)
                {
                    case LibraryNodeType.Library:
                    case LibraryNodeType.Folder:
                        // The checks run in order: the block prefix wins over any files, then a
                        // matching .xml file gives a question, then a matching .png gives a
                        // standard question, and anything else is a plain folder.
                        if (name.StartsWith(BlockNode.BlockPrefix))
                        {
                            newNode = new BlockNode(name, this);
                        }
                        else if (File.Exists(Path.Combine(directory.FullName, name + ".xml")))
                        {
                            newNode = new QuestionNode(name, this);
                        }
                        else if (File.Exists(Path.Combine(directory.FullName, name + ".png")))
                        {
                            newNode = new StandardQuestionNode(name, this);
                        }
                        else
                        {
                            newNode = new FolderNode(name, this);
                        }
                        break;

                    // Question and standard nodes never produce children here.
                    case LibraryNodeType.Standard:
                    case LibraryNodeType.Question:
                        // do nothing
                        break;

                    // Every subdirectory of a block becomes a block question regardless of its
                    // contents.
                    case LibraryNodeType.Block:
                        newNode = new BlockQuestionNode(name, this);
                        break;
                }
                if (newNode != null)
                {
                    AddSingleQuestion(newNode);
                    returnedNodes.Add(newNode);
                }
            }

            // _children is assigned only after the loop, because AddSingleQuestion clears the
            // cache on each call inside it.
            returnedNodes.Sort(new FoldersFirstComparer());
            _children = returnedNodes;
            return _children;
        }

        public IEnumerable<FolderNode> GetAllFolderChildren()
        {
            // Cast throws InvalidCastException if the Map call yields any element that is not a
            // FolderNode.
            return Children.Map(v => v.NodeType == LibraryNodeType.Folder,
                                v => ((FolderNode)v).Children)
                   .Cast<FolderNode>();
        }
    }
}
