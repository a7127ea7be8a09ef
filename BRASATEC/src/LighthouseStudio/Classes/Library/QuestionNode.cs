/*
 * Stores a question's data as an XML file in the node's folder, named after its raw name. Reading
 * XmlData loads that file. Assigning XmlData saves the element to a ".tmp" file and then swaps it
 * in. MoveNode renames the XML file first and then hands the rest of the move to the base class.
 */
using System;
using System.Xml.Linq;

namespace BRASATEC.LighthouseStudio.Classes.Library
{
    public class QuestionNode : LibraryNode
    {
        public override LibraryNodeType NodeType => LibraryNodeType.Question;

        /// <summary>
        /// FolderPath joined with RawName plus ".xml"; for example, RawName "Q1" in folder
        /// "C:\Lib\A" gives "C:\Lib\A\Q1.xml".
        /// </summary>
        private string XmlDataPath => System.IO.Path.Combine(FolderPath, RawName + ".xml");

        public XElement? XmlData
        {
            get
            {
                try
                { 
                    var filePath = XmlDataPath;
                    if (!System.IO.File.Exists(filePath))
                        return null;

                    return XElement.Load(filePath);
                }
                catch (Exception)
                {
                    // A missing file and a load failure such as malformed XML both return null, so
                    // callers cannot tell the two apart.
                    return null;
                }
            }
            set
            {
                try
                { 
                    // The data is first saved to a temporary file that then replaces any existing file,
                    // and any failure in the setter is swallowed, so callers get no signal that the
                    // write did not happen.
                    var filePath = XmlDataPath;
                    var tempPath = filePath + ".tmp";
                    // Assigning null throws here, and the catch below absorbs it, so the existing
                    // file is left untouched.
                    value.Save(tempPath);
                    if (System.IO.File.Exists(filePath))
                    {
                        // File.Replace needs the destination to exist, which is why the else
                        // branch uses Move. The null backup name means no backup copy is kept.
                        System.IO.File.Replace(tempPath, filePath, null);
                    } 
                    else
                    {
                        System.IO.File.Move(tempPath, filePath);
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        public QuestionNode(string itemName, FolderNode parent) : base(itemName, parent) 
        { }

        public override void MoveNode(string value)
        {
            var oldFilePath = XmlDataPath;
            var oldFolderPath = FolderPath;
            if (System.IO.File.Exists(oldFilePath))
            { 
                // The new file stays in the old folder and takes the new value as its base name,
                // so "Q1.xml" becomes "Q2.xml". This must run before base.MoveNode, while
                // XmlDataPath still resolves to the old name.
                var newFilePath = System.IO.Path.Combine(oldFolderPath, value + ".xml");
                System.IO.File.Move(oldFilePath, newFilePath);
            }

            base.MoveNode(value);
        }
    }
}
