/*
 * Represents one question inside a block, whose folder name carries a numbered prefix; it displays
 * the name without that prefix and refuses to be renamed.
 */
using System;
using System.Text.RegularExpressions;

namespace BRASATEC.LighthouseStudio.Library
{
    public class BlockQuestionNode : QuestionNode
    {
        public static string BlockQuestionPrefix = "~~Question";
        /// <summary>
        /// Group 1 captures the position number and group 2 the shown name; Singleline lets the
        /// name part span line breaks.
        /// </summary>
        public static readonly Regex BlockQuestionStartRegex = new Regex("^" + BlockQuestionPrefix + @"(\d+)~~(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.Compiled);

        public BlockQuestionNode(string itemName, FolderNode parent) : base(itemName, parent)
        {
        }

        public override string Name
        {
            get
            {
                if (RawName.StartsWith(BlockQuestionPrefix))
                {
                    var match = BlockQuestionStartRegex.Match(RawName);
                    if (match.Success)
                    {
                        // For example a RawName of "~~Question3~~Brand" yields "Brand"; one that
                        // starts with the prefix but does not match the pattern falls through to
                        // RawName.
                        return match.Groups[2].Value;
                    }
                }
                return RawName;
            }

            set
            {
                base.Name = value;
            }
        }

        public override void Rename(string newName)
        {
            throw new NotSupportedException("Renaming a block question is not supported.");
        }
    }
}
