/*
 * Library node for a question inside a block, whose directory name "~~Question<n>~~<name>" records
 * its position; the displayed Name is only the part after the second ~~ marker.
 */
using System;
using System.Text.RegularExpressions;

namespace BRASATEC.LighthouseStudio.Classes.Library
{
    public class BlockQuestionNode : QuestionNode
    {
        public static string BlockQuestionPrefix = "~~Question";

        public static readonly Regex BlockQuestionStartRegex =
            new Regex($"^{BlockQuestionPrefix}(\\d+)~~(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        public BlockQuestionNode(string itemName, FolderNode parent)
            : base(itemName, parent)
        {
        }

        public override string Name
        {
            get
            {
                // Group 2 is the display name, so "~~Question3~~Age" shows as "Age". A name
                // lacking digits and the closing ~~ after the prefix shows unchanged.
                if (RawName.StartsWith(BlockQuestionPrefix))
                {
                    Match match = BlockQuestionStartRegex.Match(RawName);
                    if (match.Success)
                    {
                        return match.Groups[2].Value;
                    }
                }

                return RawName;
            }

            set => base.Name = value;
        }

        public override void Rename(string newName)
        {
            // Block questions can't be renamed; every call throws.
            throw new NotSupportedException("Renaming a block question is not supported.");
        }
    }
}
