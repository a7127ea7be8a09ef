/*
 * Reads and writes alternative-specific rules as XML through IXmlSerializable, one class for a
 * single rule and one for a list of rules. A rule stores its primary attribute as an XML
 * attribute. Its sorted map from level number to a sorted set of attribute numbers becomes one
 * KeyValuePair element per level, holding XmlSerializer-encoded Key and Value parts. The list
 * hands each item to an XmlSerializer for the rule class, so a rule's ReadXml consumes its own
 * wrapper element while its WriteXml writes only the content inside it.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using BRASATEC.Extensions.Core;


namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    /// <summary>
    /// A structure to hold subattribute specification info.
    /// </summary>
    /// 
    [XmlRoot("AlternativeSpecificRule")]
    public class AlternativeSpecificRuleBinaryFormatter : IXmlSerializable
    {
        public int PrimaryAttribute { get; set; }

        public SortedDictionary<int, SortedSet<int>>? ConditionalAttsByLevel { get; set; }

        public XmlSchema? GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlSerializer keySerializer = new(typeof(int));
            XmlSerializer valueSerializer = new(typeof(int[]));

            reader.MoveToContent();
            // GetAttribute yields null when the attribute is absent, and Convert.ToInt32 turns
            // that into 0.
            PrimaryAttribute = Convert.ToInt32(reader.GetAttribute("PrimaryAttribute"));

            // A null map is replaced by an empty one before reading, so an empty element reads
            // back as an empty map, not null; entries are added to any map already present.
            ConditionalAttsByLevel ??= [];
            // The flag must be taken before ReadStartElement, which consumes a self-closing
            // element whole and leaves no end tag to read.
            bool isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (isEmpty) return;

            while (reader.NodeType != XmlNodeType.EndElement)
            {
                reader.ReadStartElement("KeyValuePair");
                reader.ReadStartElement("Key");
                int key = (int)keySerializer.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadStartElement("Value");
                int[] value = (int[])valueSerializer.Deserialize(reader);
                reader.ReadEndElement();
                // SortedDictionary.Add throws ArgumentException if a level appears twice; repeated
                // numbers inside one value array collapse in the SortedSet.
                ConditionalAttsByLevel.Add(key, new SortedSet<int>(value));
                reader.ReadEndElement();
                // Skips whitespace after the pair so the loop test sees the closing
                // AlternativeSpecificRule tag rather than a text node.
                reader.MoveToContent();
            }
            // EndElement AlternativeSpecificRule
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlSerializer keySerializer = new(typeof(int));
            XmlSerializer valueSerializer = new(typeof(int[]));

            writer.WriteAttributeString("PrimaryAttribute", PrimaryAttribute.ToString());

            // With no map only the attribute is written, giving an empty element that ReadXml
            // turns into an empty map.
            if (ConditionalAttsByLevel == null) return;
            // Levels come out in ascending order because the map is a SortedDictionary.
            foreach (int key in ConditionalAttsByLevel.Keys)
            {
                writer.WriteStartElement("KeyValuePair");
                writer.WriteStartElement("Key");
                keySerializer.Serialize(writer, key);
                writer.WriteEndElement();
                writer.WriteStartElement("Value");
                valueSerializer.Serialize(writer, ConditionalAttsByLevel[key].AsArray());
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
    }

    /// <summary>
    /// Methods and list of alternative specific rules.
    /// </summary>

    [XmlRoot("ArrayOfAlternativeSpecificRule")]
    public class AlternativeSpecificRuleInfoBinaryFormatter : List<AlternativeSpecificRuleBinaryFormatter>, IXmlSerializable
    {
        public XmlSchema? GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            bool isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (isEmpty) return;

            // Each Deserialize call consumes one AlternativeSpecificRule element; the loop stops
            // at the first node with another name, normally the array's closing tag.
            while (reader.Name == "AlternativeSpecificRule")
            {
                XmlSerializer serializer = new(typeof(AlternativeSpecificRuleBinaryFormatter));
                AlternativeSpecificRuleBinaryFormatter rule = (AlternativeSpecificRuleBinaryFormatter)serializer.Deserialize(reader);
                Add(rule);
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// No wrapper element is written here; the serializer that calls this has already opened
        /// ArrayOfAlternativeSpecificRule, which ReadXml consumes itself.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            foreach (AlternativeSpecificRuleBinaryFormatter rule in this)
            {
                XmlSerializer serializer = new(typeof(AlternativeSpecificRuleBinaryFormatter));
                serializer.Serialize(writer, rule);
            }
        }
    }
}
