/*
 * A library question stored as an XML file named after the node inside its own folder. Reads give
 * null on any failure, while writes go through a temporary file and pass errors on. Renaming moves
 * the XML file first, then the folder.
 */
using System;
using System.IO;
using System.Xml.Linq;

namespace BRASATEC.LighthouseStudio.Library
{
    public class QuestionNode : LibraryNode
    {
        private string XmlDataPath
        {
            get
            {
                return Path.Combine(FolderPath, RawName + ".xml");
            }
        }

        public XElement XmlData
        {
            get
            {
                try
                {
                    var path = XmlDataPath;
                    // A missing file and any load or parse error both yield null, so callers
                    // cannot tell the two apart.
                    return File.Exists(path) ? XElement.Load(path) : null;
                }
                catch (Exception)
                {
                    return null;
                }
            }
            set
            {
                // Any failure is passed on to the caller, and the old file is kept until the new
                // one has been written.
                var path = XmlDataPath;
                var tempPath = path + ".tmp";
                try
                {
                    value.Save(tempPath);
                    if (File.Exists(path))
                    {
                        // Passing null as the backup name means File.Replace keeps no copy of the
                        // old file.
                        File.Replace(tempPath, path, null);
                    }
                    else
                    {
                        File.Move(tempPath, path);
                    }
                }
                catch (Exception)
                {
                    // Cleanup errors are ignored so that the rethrow reports the original save or
                    // replace failure.
                    try
                    {
                        if (File.Exists(tempPath))
                        {
                            File.Delete(tempPath);
                        }
                    }
                    catch (Exception)
                    {
                    }
                    throw;
                }
            }
        }

        public QuestionNode(string itemName, FolderNode parent) : base(itemName, parent)
        {
        }

        public override LibraryNodeType NodeType => LibraryNodeType.Question;

        public override void MoveNode(string value)
        {
            var dataPath = XmlDataPath;
            var folderPath = FolderPath;

            if (File.Exists(dataPath))
            {
                // The file is renamed inside the old folder before the folder moves: renaming Q1
                // to Q2 turns Q1\Q1.xml into Q1\Q2.xml, and then the folder move gives Q2\Q2.xml.
                var newDataPath = Path.Combine(folderPath, value + ".xml");
                File.Move(dataPath, newDataPath);
            }

            base.MoveNode(value);
        }
    }
}
