/*
 * Serializes a multi-key dictionary whose keys are TKey arrays to and from XML, together with an
 * array of Sources. The layout is a KeyLength attribute, a Sources element, then one KeyValuePair
 * element per entry holding a Key and a Value, each filled by an XmlSerializer for TKey[] or
 * TValue. ReadXml restores KeyLength first, so the key size is known even when no entries follow,
 * and then reads the children in the order WriteXml writes them.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using BRASATEC.Shared.SpecializedDictionaries;


namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    /// <summary>
    /// Mapping of key tuples to a single value
    /// </summary>
    public class TupleTableBinaryFormatter<TKeySourceType, TKey, TValue> : MultikeyDictionary<TKey, TValue>, IXmlSerializable
    {
        public TKeySourceType[] Sources { get; set; }

        public TupleTableBinaryFormatter() { }

        /// <summary>
        /// Passes the number of sources to the base, so three sources give 3; a null array throws
        /// NullReferenceException on Length.
        /// </summary>
        public TupleTableBinaryFormatter(TKeySourceType[] sources) : base(sources.Length)
        {
            Sources = sources;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();

            string attr = reader.GetAttribute("KeyLength");
            // A missing attribute yields null, which Convert.ToInt32 turns into 0.
            KeyLength = Convert.ToInt32(attr);

            var keySerializer = new XmlSerializer(typeof(TKey[]));
            var valueSerializer = new XmlSerializer(typeof(TValue));

            // On an empty element only KeyLength is restored; Sources keeps its current value and
            // no entries are read.
            var isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement(); //e.g., TupleTableOfInt32Int32Double or TupleTableOfAttributeKeyEnumerationInt32
            if (isEmpty)
                return;

            var sourceSerializer = new XmlSerializer(typeof(TKeySourceType[]));
            reader.ReadStartElement("Sources");
            Sources = (TKeySourceType[])sourceSerializer.Deserialize(reader);
            reader.ReadEndElement();

            // MoveToContent at the end of each pass skips whitespace, so the loop stops exactly at
            // the closing tag of the table.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                reader.ReadStartElement("KeyValuePair");
                reader.ReadStartElement("Key");
                TKey[] key = (TKey[])keySerializer.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadStartElement("Value");
                TValue value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();
                this[key] = value;
                reader.ReadEndElement();
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            //The number of cells in the key must be stored explicitly when there are no elements within the key list
            writer.WriteAttributeString("KeyLength", KeyLength.ToString());

            var keySerializer = new XmlSerializer(typeof(TKey[]));
            var valueSerializer = new XmlSerializer(typeof(TValue));

            var sourceSerializer = new XmlSerializer(typeof(TKeySourceType[]));

            writer.WriteStartElement("Sources");
            sourceSerializer.Serialize(writer, Sources);
            writer.WriteEndElement(); //Sources

            // Example for TKey int and TValue string: the key {1, 2} with value "10" becomes a
            // KeyValuePair whose Key holds an ArrayOfInt element with int children 1 and 2 and
            // whose Value holds a string element containing 10.
            foreach (var key in Keys)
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
