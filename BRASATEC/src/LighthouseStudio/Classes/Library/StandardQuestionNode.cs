/*
 * Supplies a question node whose type is read from a text file in its folder, with the text
 * converted from a description to the QuestionType enum. Renaming is rejected.
 */
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Xml.Schema;

namespace BRASATEC.LighthouseStudio.Classes.Library
{
    public class StandardQuestionNode : QuestionNode
    {
        public override LibraryNodeType NodeType => LibraryNodeType.Standard;

        /// <summary>
        /// The name of the type file shared by every instance, looked up in each node's own folder.
        /// </summary>
        public static string QuestionTypeFilename = "questiontype.txt";

        public QuestionType QuestionType
        {
            get
            {
                try
                {
                    var filePath = System.IO.Path.Combine(FolderPath, QuestionTypeFilename);
                    if (System.IO.File.Exists(filePath))
                    {
                        var questionType = System.IO.File.ReadAllText(filePath);
                        // An empty file is treated the same as a missing one.
                        if (!String.IsNullOrEmpty(questionType))
                            return questionType.FromDescription<QuestionType>();
                    }
                }
                catch (Exception)
                {

                } 

                // A missing or empty file, or any exception while reading or converting the text,
                // falls back to Undefined.
                return QuestionType.Undefined;
            }
        }

        public StandardQuestionNode(string itemName, FolderNode parent) : base(itemName, parent)
        { }

        public override void Rename(string newName)
        {
            throw new NotSupportedException("Renaming a standard question is not supported.");
        }
    }
}
