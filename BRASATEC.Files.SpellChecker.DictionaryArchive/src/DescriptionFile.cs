/*
 * Reads and writes the description.xml of a dictionary extension. The constructor loads the XML
 * without fetching external resources and requires a root element named description. It copies
 * that element's identifier, version, platform, publisher, display-name and extension-description
 * children into properties. These properties start as "Unknown", or null for the descriptions map.
 * Create writes a minimal file with only an identifier, a version and one English display name, so
 * reading it back leaves Platform and Publisher at "Unknown".
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace BRASATEC.Files.SpellChecker.DictionaryArchive
{
    internal class DescriptionFile
    {
        /// <summary>
        /// Each value stays "Unknown" when its element is absent, and the private setters are used
        /// only by the constructor's parsing.
        /// </summary>
        public string Identifier { get; private set; } = "Unknown";

        public string Version { get; private set; } = "Unknown";

        public string Platform { get; private set; } = "Unknown";

        public string Publisher { get; private set; } = "Unknown";

        public string DisplayName { get; private set; } = "Unknown";

        /// <summary>
        /// Maps each lang attribute to its xlink:href value. It stays null when no
        /// extension-description element exists, and a later such element replaces the map instead
        /// of adding to it.
        /// </summary>
        public IDictionary<string, string> ExtensionDescriptions { get; private set; }

        public DescriptionFile(string fileName)
        {
            // Elements are matched by their qualified Name, so children must be unprefixed. A
            // prefixed name such as d:identifier falls to the default branch and is ignored.
            void ParseDescriptionNode(XmlNode descriptionNode)
            {
                foreach (XmlNode node in descriptionNode.ChildNodes)
                {
                    switch (node.Name)
                    {
                        case "identifier":
                            // The value attribute is required: when it is missing, the indexer
                            // returns null and the InnerText access throws.
                            Identifier = node.Attributes["value"].InnerText;
                            break;
                        case "version":
                            Version = node.Attributes["value"].InnerText;
                            break;
                        case "platform":
                            Platform = node.Attributes["value"].InnerText;
                            break;
                        case "publisher":
                            {
                                StringBuilder sb = new StringBuilder();
                                // Each localized child, which must carry a lang attribute, becomes
                                // one "[lang] text" line. For example, en "Foo" and de "Bar" give
                                // "[en] Foo" and "[de] Bar", joined by a bare line feed, because
                                // carriage returns are removed and Trim drops the final newline.
                                foreach (XmlNode n in node.ChildNodes)
                                {
                                    sb.AppendLine($"[{n.Attributes["lang"].InnerText}] {n.InnerText}");
                                }
                                Publisher = sb.ToString().Replace("\r", string.Empty).Trim();
                                break;
                            }
                        case "display-name":
                            {
                                StringBuilder sb = new StringBuilder();
                                // Uses the same "[lang] text" line format as publisher.
                                foreach (XmlNode n in node.ChildNodes)
                                {
                                    sb.AppendLine($"[{n.Attributes["lang"].InnerText}] {n.InnerText}");
                                }
                                DisplayName = sb.ToString().Replace("\r", string.Empty).Trim();
                                break;
                            }
                        case "extension-description":
                            {
                                ExtensionDescriptions = new Dictionary<string, string>();
                                foreach (XmlNode n in node.ChildNodes)
                                {
                                    var lang = n.Attributes["lang"].InnerText;
                                    var href = n.Attributes["xlink:href"].InnerText;
                                    ExtensionDescriptions[lang] = href;
                                }
                                break;
                            }
                        // These elements, and any name not listed, are accepted but not read.
                        case "update-information":
                        case "icon":
                        case "release-notes":
                        default:
                            break;
                    }
                }
            }

            // With XmlResolver set to null, no external DTDs or entities are fetched while
            // loading.
            XmlDocument doc = new XmlDocument() { XmlResolver = null };
            doc.Load(fileName);
            if (!doc.HasChildNodes)
                throw new Exception("The description.xml file does not contain any data.");
            bool found = false;
            // ChildNodes also holds the XML declaration and any comments, so only the node named
            // description is parsed.
            foreach (XmlNode node in doc.ChildNodes)
            {
                if (node.Name == "description")
                {
                    found = true;
                    ParseDescriptionNode(node);
                }
            }
            // A document whose root has any other name is rejected here instead of yielding
            // all-Unknown values.
            if (!found)
                throw new Exception("The description.xml is missing the description tag.");
        }

        /// <summary>
        /// The constructor reads the output back with Identifier and Version equal to the arguments
        /// and DisplayName equal to "[en] " followed by displayName.
        /// </summary>
        public static void Create(string fileName, string identifier, string version, string displayName)
        {
            XmlDocument doc = new XmlDocument() { PreserveWhitespace = false };
            // DocumentElement is still null at this point, so InsertBefore appends the declaration
            // as the first child, ahead of the root added next.
            var newChild = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            var refChild = doc.DocumentElement;
            doc.InsertBefore(newChild, refChild);

            // The explicit xmlns attributes also declare the d and xlink prefixes; the xlink
            // prefix is what the xlink:href attributes read by the constructor use.
            var descriptionNode = doc.CreateElement("description", "http://openoffice.org/extensions/description/2006");
            descriptionNode.SetAttribute("xmlns", "http://openoffice.org/extensions/description/2006");
            descriptionNode.SetAttribute("xmlns:d", "http://openoffice.org/extensions/description/2006");
            descriptionNode.SetAttribute("xmlns:xlink", "http://www.w3.org/1999/xlink");
            doc.AppendChild(descriptionNode);

            // Children share the root's namespace URI so they serialize unprefixed, matching the
            // plain names the constructor switches on.
            var identifierNode = doc.CreateElement("identifier", descriptionNode.NamespaceURI);
            identifierNode.SetAttribute("value", identifier);
            descriptionNode.AppendChild(identifierNode);

            var versionNode = doc.CreateElement("version", descriptionNode.NamespaceURI);
            versionNode.SetAttribute("value", version);
            descriptionNode.AppendChild(versionNode);

            var displayNameNode = doc.CreateElement("display-name", descriptionNode.NamespaceURI);
            var nameNode = doc.CreateElement("name", descriptionNode.NamespaceURI);
            nameNode.SetAttribute("lang", "en");
            nameNode.AppendChild(doc.CreateTextNode(displayName));
            displayNameNode.AppendChild(nameNode);
            descriptionNode.AppendChild(displayNameNode);

            doc.Save(fileName);
        }
    }
}
