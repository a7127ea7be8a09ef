/*
 * Reads and writes a pricing table as XML, with Label, Type and PriceAttribute as attributes
 * followed by a ParticipatingAttributes element and a Tuples element. ReadXml expects the children
 * in the same order WriteXml produces them, and both hand the nested content to XmlSerializer
 * instances.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using BRASATEC.Extensions.Core;


namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    /// <summary>
    /// Relationship of prices to various attributes
    /// </summary>
    [XmlRoot("PricingTable")]
    public class PricingTableBinaryFormatter : IXmlSerializable
    {
        public string Label { get; set; }
        public PricingTableTypeBinaryFormatter Type { get; set; }
        public int[] ParticipatingAttributes { get; set; }
        public int PriceAttribute { get; set; }
        public TupleTableBinaryFormatter<int, int, string> Tuples { get; set; } = new TupleTableBinaryFormatter<int, int, string>();

        /// <summary>
        /// Kept static because XmlSerializer constructors that take an XmlRootAttribute are not
        /// cached by the framework and build a new serializer on each call.
        /// </summary>
        private static readonly XmlSerializer TuplesSerializer = new XmlSerializer(typeof(TupleTableBinaryFormatter<int, int, string>), new XmlRootAttribute("TupleTableOfInt32Int32String"));

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();

            Label = reader.GetAttribute("Label");
            // FromString converts the attribute text back to the enum; WriteXml stores it as the
            // enum's name via ToString.
            Type = reader.GetAttribute("Type").FromString<PricingTableTypeBinaryFormatter>();
            PriceAttribute = Convert.ToInt32(reader.GetAttribute("PriceAttribute"));

            // On an empty element the method returns after consuming it, so a new instance keeps
            // ParticipatingAttributes null and Tuples as the initializer's empty table.
            var isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement(); //PricingTable
            if (isEmpty)
                return;

            reader.ReadStartElement("ParticipatingAttributes");
            var pa = new XmlSerializer(typeof(int[]));
            ParticipatingAttributes = (int[])pa.Deserialize(reader);
            reader.ReadEndElement(); //ParticipatingAttributes

            reader.ReadStartElement("Tuples");
            var v = TuplesSerializer;
            Tuples = (TupleTableBinaryFormatter<int, int, string>)v.Deserialize(reader);
            reader.ReadEndElement(); //Tuples

            reader.ReadEndElement(); //PricingTable
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("Label", Label);
            writer.WriteAttributeString("Type", Type.ToString());
            writer.WriteAttributeString("PriceAttribute", PriceAttribute.ToString());

            writer.WriteStartElement("ParticipatingAttributes");
            var pa = new XmlSerializer(typeof(int[]));
            var ns = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace keeps XmlSerializer from adding xsi
            // and xsd declarations to the nested array.
            ns.Add(string.Empty, string.Empty);
            pa.Serialize(writer, ParticipatingAttributes, ns);
            writer.WriteEndElement(); //ParticipatingAttributes

            writer.WriteStartElement("Tuples");
            var v = TuplesSerializer;
            v.Serialize(writer, Tuples);
            writer.WriteEndElement(); //Tuples
        }
    }
}
