/*
 * Reads and writes the dictionaries.xcu configuration that lists an extension's spell-check
 * dictionaries. The constructor walks the component-data root, then the ServiceManager node, then
 * the Dictionaries node. It turns each dictionary node whose Format is DICT_SPELL into a
 * DictionaryMetaData in Dictionaries. Create fills a one-entry template whose %origin% paths name
 * dictionary.aff and dictionary.dic at the archive root, so parsing it yields those bare file
 * names.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace BRASATEC.Files.SpellChecker.DictionaryArchive
{
    internal class DictionariesListFile
    {
        /// <summary>
        /// Stands for the extension root inside Locations; the template writes it and parsing
        /// strips it.
        /// </summary>
        private const string OxtPathScript = "%origin%";
        /// <summary>
        /// LANGUAGELABEL and LANGUAGECODE are plain-text markers that Create replaces with the
        /// caller's values.
        /// </summary>
        private const string DictionariesListContents = @"<?xml version=""1.0"" encoding=""UTF-8""?><oor:component-data xmlns:oor=""http://openoffice.org/2001/registry"" xmlns:xs=""http://www.w3.org/2001/XMLSchema"" oor:name=""Linguistic"" oor:package=""org.openoffice.Office""><node oor:name=""ServiceManager""><node oor:name=""Dictionaries""><node oor:name=""LANGUAGELABEL"" oor:op=""fuse""><prop oor:name=""Locations"" oor:type=""oor:string-list""><value>" + OxtPathScript + @"/dictionary.aff " + OxtPathScript + @"/dictionary.dic</value></prop><prop oor:name=""Format"" oor:type=""xs:string""><value>DICT_SPELL</value></prop><prop oor:name=""Locales"" oor:type=""oor:string-list""><value>LANGUAGECODE</value></prop></node></node></node></oor:component-data>";

        public DictionariesListFile(string fileName)
        {
            // These local functions add to Dictionaries, so the list must exist before
            // ParseComponentDataNode runs.
            void ParseComponentDataNode(XmlNode componentDataNode)
            {
                foreach (XmlNode node in componentDataNode.ChildNodes)
                {
                    // The Name test comes first, so non-element children such as comments
                    // short-circuit before the Attributes lookup.
                    if (node.Name == "node" && node.Attributes["oor:name"].InnerText == "ServiceManager")
                    {
                        ParseServiceManagerNode(node);
                    }
                }
            }

            void ParseServiceManagerNode(XmlNode serviceManager)
            {
                foreach (XmlNode node in serviceManager.ChildNodes)
                {
                    if (node.Name == "node" && node.Attributes["oor:name"].InnerText == "Dictionaries")
                    {
                        ParseDictionariesNode(node);
                    }
                }
            }

            void ParseDictionariesNode(XmlNode dictionariesNode)
            {
                foreach (XmlNode node in dictionariesNode.ChildNodes)
                {
                    // Every element named node is treated as one dictionary entry, whatever its
                    // oor:name.
                    if (node.Name == "node")
                    {
                        ParseDictionaryNode(node);
                    }
                }
            }

            // Each child of a dictionary node must be an element with an oor:name attribute. Props
            // with other names are ignored, and a later prop with the same name overwrites an
            // earlier one.
            void ParseDictionaryNode(XmlNode dictionaryNode)
            {
                var languageLabel = dictionaryNode.Attributes["oor:name"].InnerText;//DotNet: name of the language. Custom value upon dictionary creation.
                string languageCode = string.Empty;//DotNet: culture name of the language.
                string dicFile = string.Empty;//OpenOffice: relative path of the dictionary file.
                string affFile = string.Empty;//OpenOffice: relative path of the affix file.
                string format = string.Empty; //OpenOffice: type of dictionary file.
                foreach (XmlNode node in dictionaryNode.ChildNodes)
                {
                    var nodeType = node.Attributes["oor:name"].InnerText;
                    switch (nodeType)
                    {
                        case "Locations":
                            {
                                // Only the first child's text is read, such as the single value
                                // element of an oor:string-list prop.
                                var locations = node.FirstChild.InnerText;
                                if (string.IsNullOrWhiteSpace(locations))
                                    break;
                                // Paths are picked by extension, not position. For example,
                                // "%origin%/dictionary.aff %origin%/dictionary.dic" gives affFile
                                // "dictionary.aff" and dicFile "dictionary.dic" once %origin% and
                                // leading slashes are removed. A list with no .dic token leaves
                                // dicFile null.
                                var splits = locations.Split(' ', '\t');
                                dicFile = splits.FirstOrDefault(x => x.EndsWith(".dic", System.StringComparison.InvariantCultureIgnoreCase))?.Replace(OxtPathScript, string.Empty).TrimStart('\\', '/');
                                affFile = splits.FirstOrDefault(x => x.EndsWith(".aff", System.StringComparison.InvariantCultureIgnoreCase))?.Replace(OxtPathScript, string.Empty).TrimStart('\\', '/');
                                break;
                            }
                        case "Format":
                            {
                                format = node.FirstChild.InnerText;
                                break;
                            }
                        case "Locales":
                            {
                                // The whole value text is kept, so several space-separated locales
                                // stay in one string.
                                languageCode = node.FirstChild.InnerText;
                                break;
                            }
                    }
                }
                // The comparison ignores case; entries with any other Format, or none, are
                // dropped, so Dictionaries can end up empty.
                if (string.Compare(format, "DICT_SPELL", ignoreCase: true) == 0)
                {
                    Dictionaries.Add(new DictionaryMetaData()
                    {
                        LanguageCode = languageCode,
                        LanguageLabel = languageLabel,
                        DicFile = dicFile,
                        AffFile = affFile
                    });
                }
            }

            XmlDocument doc = new XmlDocument() { XmlResolver = null };
            doc.Load(fileName);
            // Assigned after Load, so a malformed file throws before the list exists, and before
            // the walk that fills it.
            Dictionaries = new List<DictionaryMetaData>();
            if (!doc.HasChildNodes)
                throw new System.Exception("The dictionaries.xcu file does not contain any data.");
            foreach (XmlNode node in doc.ChildNodes)
            {
                // Only an oor:component-data root is walked; a root with another name yields an
                // empty list instead of an error.
                if (node.Name == "oor:component-data")
                    ParseComponentDataNode(node);
            }
        }

        public IList<DictionaryMetaData> Dictionaries { get; }

        /// <summary>
        /// The label lands inside an attribute and the code inside element text. A value holding
        /// characters such as &amp;, or a double quote in the label, makes LoadXml throw.
        /// </summary>
        public static void Create(string fileName, string languageLabel, string languageCode)
        {
            XmlDocument doc = new XmlDocument() { PreserveWhitespace = false };
            doc.LoadXml(DictionariesListContents.Replace("LANGUAGELABEL", languageLabel).Replace("LANGUAGECODE", languageCode));
            doc.Save(fileName);
        }
    }
}
