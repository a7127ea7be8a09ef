/*
 * Reads and writes conditional price tables as XML. The list class writes each table with an
 * XmlSerializer for the table type. That serializer opens the ConditionalPriceTable element and
 * calls the table's WriteXml for its content, while ReadXml on both classes consumes its own
 * wrapper element. A table is itself a dictionary from an int-array key to a (string, double)
 * pair. It writes Enabled and PriceAttribute as XML attributes, then a ParticipatingAttributes
 * element, then one KeyValuePair element per entry.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;


namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    [XmlRoot("ArrayOfConditionalPriceTable")]
    public class ConditionalPriceInfoBinaryFormatter : List<ConditionalPriceTableBinaryFormatter>, IXmlSerializable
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

            // Each Deserialize call consumes one ConditionalPriceTable element; the loop ends at
            // the first node with another name, normally the closing tag.
            while (reader.Name == "ConditionalPriceTable")
            {
                XmlSerializer serializer = new(typeof(ConditionalPriceTableBinaryFormatter));
                ConditionalPriceTableBinaryFormatter table = (ConditionalPriceTableBinaryFormatter)serializer.Deserialize(reader);
                Add(table);
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// No ArrayOfConditionalPriceTable element is written here; the calling serializer opens
        /// and closes it.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            foreach (ConditionalPriceTableBinaryFormatter table in this)
            {
                XmlSerializer serializer = new(typeof(ConditionalPriceTableBinaryFormatter));
                serializer.Serialize(writer, table);
            }
        }
    }

    [XmlRoot("ConditionalPriceTable")]
    public class ConditionalPriceTableBinaryFormatter : Dictionary<int[], (string, double)>, IXmlSerializable
    {
        /// <summary>
        /// Array keys depend on this comparer, since default equality for int[] compares references
        /// and every key read from XML is a new array instance.
        /// </summary>
        public ConditionalPriceTableBinaryFormatter()
            : base(new BRASATEC.Extensions.Comparers.Int32ArrayComparer()) { }

        public bool Enabled { get; set; }
      
        public int PriceAttribute { get; set; }
      
        public int[] ParticipatingAttributes { get; set; }

        public XmlSchema? GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // GetAttribute returns null for a missing attribute, which Convert turns into false
            // and 0.
            Enabled = Convert.ToBoolean(reader.GetAttribute("Enabled"), System.Globalization.CultureInfo.InvariantCulture);
            PriceAttribute = Convert.ToInt32(reader.GetAttribute("PriceAttribute"));

            // On an empty element nothing more is read, so ParticipatingAttributes keeps its
            // previous value and no entries are added.
            bool isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (isEmpty) return;

            reader.ReadStartElement("ParticipatingAttributes");
            XmlSerializer participatingAttributesSerializer = new(typeof(int[]));
            ParticipatingAttributes = (int[])participatingAttributesSerializer.Deserialize(reader);
            reader.ReadEndElement();

            XmlSerializer keySerializer = new(typeof(int[]));
            XmlSerializer valueSerializer = new(typeof((string, double)));

            while (reader.NodeType != XmlNodeType.EndElement)
            {
                reader.ReadStartElement("KeyValuePair");
                reader.ReadStartElement("Key");
                int[] key = (int[])keySerializer.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadStartElement("Value");
                (string, double) value = ((string, double))valueSerializer.Deserialize(reader);
                reader.ReadEndElement();
                // Dictionary.Add throws ArgumentException when two pairs carry keys the comparer
                // treats as equal.
                Add(key, value);
                reader.ReadEndElement();
                // Skips whitespace so the EndElement test sees the table's closing tag.
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            // Attributes go before the ParticipatingAttributes element because an XmlWriter
            // accepts attributes only before child content; invariant culture yields True or False
            // whatever the current culture.
            writer.WriteAttributeString("Enabled", Enabled.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("PriceAttribute", PriceAttribute.ToString());
            writer.WriteStartElement("ParticipatingAttributes");
            XmlSerializer participatingAttributesSerializer = new(typeof(int[]));
            participatingAttributesSerializer.Serialize(writer, ParticipatingAttributes);
            writer.WriteEndElement();

            XmlSerializer keySerializer = new(typeof(int[]));
            XmlSerializer valueSerializer = new(typeof((string, double)));

            // Pairs come out in the dictionary's enumeration order; no sorting is applied.
            foreach (int[] key in Keys)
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
