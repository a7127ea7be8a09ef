/*
 * Reads and writes META-INF/manifest.xml. The constructor collects the full-path of every
 * file-entry whose media-type marks configuration data, which the extension reader then checks for
 * dictionaries.xcu. Create writes a fixed manifest that lists only that file.
 */
using System.Collections.Generic;
using System.Xml;

namespace BRASATEC.Files.SpellChecker.DictionaryArchive
{
    internal class ManifestFile
    {
        private const string ManifestContents = @"<?xml version=""1.0"" encoding=""UTF-8""?><!DOCTYPE manifest:manifest PUBLIC ""-//OpenOffice.org//DTD Manifest 1.0//EN"" ""Manifest.dtd""><manifest:manifest xmlns:manifest=""http://openoffice.org/2001/manifest""><manifest:file-entry manifest:media-type=""application/vnd.sun.star.configuration-data"" manifest:full-path=""dictionaries.xcu""/></manifest:manifest>";

        public ManifestFile(string fileName)
        {
            // With XmlResolver set to null, the DOCTYPE's Manifest.dtd reference is not fetched,
            // so loading does not need that file present.
            XmlDocument doc = new XmlDocument() { XmlResolver = null };
            doc.Load(fileName);
            if (!doc.HasChildNodes)
                throw new System.Exception("The manifest.xml file does not contain any data.");
            ConfigurationFiles = new List<string>();
            foreach (XmlNode node in doc.ChildNodes)
            {
                if (node.Name == "manifest:manifest")
                {
                    foreach (XmlNode n in node.ChildNodes)
                    {
                        // Each file-entry must carry manifest:media-type. Paths are stored exactly
                        // as written, so the caller's match against "dictionaries.xcu" is
                        // case-sensitive.
                        if (n.Name == "manifest:file-entry" && n.Attributes["manifest:media-type"].InnerText == "application/vnd.sun.star.configuration-data")
                        {
                            ConfigurationFiles.Add(n.Attributes["manifest:full-path"].InnerText);
                        }
                    }
                }
            }
        }

        public IList<string> ConfigurationFiles { get; }

        public static void Create(string fileName)
        {
            XmlDocument doc = new XmlDocument() { PreserveWhitespace = false };
            doc.LoadXml(ManifestContents);
            doc.Save(fileName);
        }
    }
}
