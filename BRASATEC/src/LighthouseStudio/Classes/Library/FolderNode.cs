/*
 * Folder node in the on-disk library that builds its children lazily by scanning its directory and
 * classifying each subfolder by its name and the files it holds. The built list is cached until
 * ResetChildren clears it. AddSingleQuestion clears it after creating a child's directory, so the
 * next Children read rescans the disk. AddBlockMembers turns the folder into a block by renaming
 * it and its members with the block prefixes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.FeatureFlags;
using Path = System.IO.Path;

namespace BRASATEC.LighthouseStudio.Classes.Library
{
    /// <summary>
    /// This node represents a User Defined Folder in the Library
    /// </summary>
    public class FolderNode : LibraryNode
    {
        private IEnumerable<LibraryNode> _children;

        /// <summary>
        /// Built once per instance from the application folder; ShouldSkipChild matches directory
        /// paths against it by prefix.
        /// </summary>
        private readonly string _skipPath = Path.Combine(LighthouseApplicationSingleton.Instance.GetApplicationFolder(),
            "Standard Question Previews", "Question Type", "1Questions", "12Custom");

        public FolderNode(string itemName, FolderNode parent)
            : base(itemName, parent)
        {
        }

        public override LibraryNodeType NodeType => LibraryNodeType.Folder;

        /// <summary>
        /// Add one block quesiton folder to current folder containing its block's files.
        /// </summary>
        /// <param name="blockMembers">List of block questions to be inserted as children of this node.</param>
        public void AddBlockMembers(List<BlockQuestionNode> blockMembers)
        {
            // Prefixing the display Name moves the directory on disk through the Name setter, and
            // afterwards RawName carries the block prefix.
            string newFolderName = BlockNode.BlockPrefix + Name;
            Name = newFolderName;
            for (int i = 0; i < blockMembers.Count; i++)
            {
                BlockQuestionNode question = blockMembers[i];
                // Members are numbered from 1 in list order, so the second member, named "Age",
                // becomes "~~Question2~~Age". Because the getter strips any existing prefix, an
                // old number is replaced rather than stacked.
                string memberBaseName =
                    $"{BlockQuestionNode.BlockQuestionPrefix}{i + 1}~~{question.Name}";
                question.Name = memberBaseName;
                AddSingleQuestion(question);
            }
        }

        public override IEnumerable<LibraryNode> Children => _children ?? GetChildren();


        /// <summary>
        /// Clearing the cache makes the next Children read rescan the directory.
        /// </summary>
        public void ResetChildren() => _children = null;

        private IEnumerable<LibraryNode> GetChildren()
        {
            IEnumerable<DirectoryInfo> directories =
                Directory.EnumerateDirectories(FolderPath).Select(d => new DirectoryInfo(d));
            List<LibraryNode> childList = [];
            foreach (DirectoryInfo directory in directories)
            {
                string subfolderName = directory.Name;

                if (ShouldSkipChild(directory.FullName))
                    continue;

                // Subfolders named exactly graphics are never listed as children.
                if (subfolderName == "graphics")
                    continue;

                LibraryNode child;
                switch (NodeType)
                {
                    case LibraryNodeType.Library:
                    case LibraryNodeType.Folder:
                        // Under a library or folder, the checks run in this order. A subfolder
                        // becomes a block if its name has the block prefix, a question if it holds
                        // <name>.xml, a standard question if it holds <name>.png, and otherwise a
                        // plain folder.
                        if (subfolderName.StartsWith(BlockNode.BlockPrefix))
                        {
                            child = new BlockNode(subfolderName, this);
                        }
                        else if (File.Exists(Path.Combine(directory.FullName, subfolderName + ".xml")))
                        {
                            child = new QuestionNode(subfolderName, this);
                        }
                        else if (File.Exists(Path.Combine(directory.FullName, subfolderName + ".png")))
                        {
                            child = new StandardQuestionNode(subfolderName, this);
                        }
                        else
                        {
                            child = new FolderNode(subfolderName, this);
                        }

                        break;
                    case LibraryNodeType.Block:
                        // Every subfolder of a block becomes a block question, while nodes of
                        // other types list no children.
                        child = new BlockQuestionNode(subfolderName, this);
                        break;
                    default:
                        continue;
                }

                AddSingleQuestion(child);
                childList.Add(child);
            }

            childList.Sort(new LibraryNodeComparer());

            // The cache is assigned after the loop, because each AddSingleQuestion call inside the
            // loop clears _children.
            _children = childList;

            return _children;
        }

        public void AddSingleQuestion(LibraryNode nodeChild)
        {
            _ = Directory.CreateDirectory(nodeChild.FolderPath);
            ResetChildren();
        }

        public IEnumerable<FolderNode> GetAllFolderChildren() => Children
            .Map(v => v.NodeType == LibraryNodeType.Folder, v => ((FolderNode)v).Children).Cast<FolderNode>();

        /// <summary>
        /// The match is by prefix, so while the flag is off the custom folder and everything
        /// beneath it is skipped.
        /// </summary>
        public bool ShouldSkipChild(string fullDirPath)
        {
            //Skip custom question type subfolder if that flag is off.
            return !FeatureFlags.IsEnabled("CustomQuestionType") && fullDirPath.StartsWith(_skipPath);
        }
    }
}
