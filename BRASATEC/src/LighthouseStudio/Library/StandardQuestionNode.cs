/*
 * A question node whose folder also holds a text file naming its question type; the type is read
 * from disk on each access, and renaming is refused.
 */
using System;
using System.IO;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.LighthouseStudio.Library
{
    public class StandardQuestionNode : QuestionNode
    {
        public static string QuestionTypeFilename = "questiontype.txt";

        public override LibraryNodeType NodeType => LibraryNodeType.Standard;

        public EQuestionType.Enum QuestionType
        {
            get
            {
                try
                {
                    var typePath = Path.Combine(FolderPath, QuestionTypeFilename);
                    // A missing file, an empty file and any read or parse error all give UNDEFINED
                    // instead of an exception.
                    if (!File.Exists(typePath)) return EQuestionType.Enum.UNDEFINED;
                    var qType = File.ReadAllText(typePath);
                    // The file text is passed to StringToEnum as read, without trimming.
                    return string.IsNullOrEmpty(qType) ? EQuestionType.Enum.UNDEFINED : EQuestionType.StringToEnum(qType);
                }
                catch (Exception)
                {
                    return EQuestionType.Enum.UNDEFINED;
                }
            }
        }
        public StandardQuestionNode(string itemName, FolderNode parent) : base(itemName, parent)
        {
        }

        public override void Rename(string newName)
        {
            throw new NotSupportedException("Renaming a standard question is not supported.");
        }
    }
}
