/*
 * Dictionary that serializes to and from XML as a Dictionary root holding one KeyValuePair element
 * per entry. Each pair wraps a Key and a Value element, whose content is written by an
 * XmlSerializer for the key or value type. WriteXml and ReadXml use the same element names, so the
 * output of one can be read by the other. Clone copies the entries into a fresh instance.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BRASATEC.Shared.SpecializedCollections
{
    [XmlRoot("Dictionary")]
    [ExcludeFromCodeCoverage]
    public class SerializableDictionary<TKey, TValue>
        : Dictionary<TKey, TValue>, IXmlSerializable
    {
        public SerializableDictionary()
            : base()
        {
        }

        public SerializableDictionary(IEqualityComparer<TKey> comparer) : base(comparer)
        {
        }

        public SerializableDictionary(IDictionary<TKey, TValue> dic) : base(dic)
        {
        }

        public SerializableDictionary(IDictionary<TKey, TValue> dic, IEqualityComparer<TKey> comparer)
            : base(dic, comparer)
        {
        }

        public SerializableDictionary<TKey, TValue> Clone()
        {
            // The copy uses the default key comparer rather than this instance's, and values are
            // copied by reference.
            var newDict = new SerializableDictionary<TKey, TValue>();
            foreach (var key in Keys)
                newDict[key] = this[key];
            return newDict;
        }

        /// <summary>
        /// No schema is provided for the dictionary
        /// </summary>
        /// <returns>Always null.</returns>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads the dictionary contents from XML
        /// </summary>
        /// <param name="reader">Reader positioned at the serialized dictionary</param>
        /// <exception cref="XmlException">Errors thrown while reading the XML</exception>
        public void ReadXml(XmlReader reader)
        {
            var keySerializer = new XmlSerializer(typeof(TKey));
            var valueSerializer = new XmlSerializer(typeof(TValue));

            // An empty root such as <Dictionary/> has no end element, so reading stops after
            // consuming it.
            var wasEmpty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (wasEmpty) return;

            while (reader.NodeType != XmlNodeType.EndElement)
            {
                reader.ReadStartElement("KeyValuePair");
                reader.ReadStartElement("Key");
                var key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadStartElement("Value");
                var value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();
                // Dictionary.Add throws ArgumentException if the XML repeats a key.
                Add(key, value);
                reader.ReadEndElement();
                // Skips whitespace and similar nodes, so the loop test sees either the next
                // KeyValuePair or the closing root element.
                reader.MoveToContent();
            }
            // Consumes the closing root element, leaving the reader positioned after the
            // dictionary.
            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes the dictionary contents as XML
        /// </summary>
        /// <param name="writer">Contents to be written and serialized</param>
        public void WriteXml(XmlWriter writer)
        {
            var keySerializer = new XmlSerializer(typeof(TKey));
            var valueSerializer = new XmlSerializer(typeof(TValue));

            // Only the pairs are written here; the surrounding root element is written by the
            // caller, such as XmlSerializer.
            foreach(var key in this.Keys)
            {
                writer.WriteStartElement("KeyValuePair");
                writer.WriteStartElement("Key");
                keySerializer.Serialize(writer, key);
                writer.WriteEndElement();
                writer.WriteStartElement("Value");
                valueSerializer.Serialize(writer, this[key]);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
    }
}
