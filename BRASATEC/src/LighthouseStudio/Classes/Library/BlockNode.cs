/*
 * Library folder node for a block, whose directory name carries BlockPrefix while its displayed
 * Name leaves the prefix out.
 */
using System.Text.RegularExpressions;

namespace BRASATEC.LighthouseStudio.Classes.Library
{
    public class BlockNode : FolderNode
    {
        public static string BlockPrefix = "~~BLOCK~~";
        public static readonly Regex BlockStartRegex = new Regex($"^{BlockPrefix}(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        public BlockNode(string itemName, FolderNode parent)
            : base(itemName, parent)
        {
        }

        public override LibraryNodeType NodeType => LibraryNodeType.Block;

        public override string Name
        {
            get
            {
                // The getter strips the prefix, so RawName "~~BLOCK~~Intro" displays as "Intro".
                // Names without the prefix display unchanged.
                if (RawName.StartsWith(BlockPrefix))
                {
                    Match match = BlockStartRegex.Match(RawName);
                    if (match.Success)
                    {
                        return match.Groups[1].Value;
                    }
                }

                return RawName;
            }

            set => base.Name = value;
        }

        public override void Rename(string newName)
        {
            if (System.IO.Directory.Exists(FolderPath))
            {
                // Renaming happens only when the folder exists on disk. It re-adds the prefix so
                // the moved directory is still recognized as a block.
                Name = BlockPrefix + newName;
            }
        }
    }
}
