/*
 * Reads and writes pricing info as XML. A UserDefinedVariables element holds a serialized
 * user-variable dictionary, followed by a Tables element wrapping an ArrayOfPricingTable with one
 * PricingTable per table. ReadXml consumes the PricingInfo wrapper and every nested end tag
 * itself, while WriteXml writes only the content inside the wrapper.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;


namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    [XmlRoot("PricingInfo")]
    public class PricingInfoBinaryFormatter : IXmlSerializable
    {
        public List<PricingTableBinaryFormatter> Tables { get; set; } = [];

        public UserVariableDictionaryBinaryFormatter UserDefinedVariables { get; set; } = new();

        public PricingInfoBinaryFormatter() { }

        public XmlSchema? GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // An empty PricingInfo element leaves the defaults: no tables and a new variable
            // dictionary.
            bool isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (isEmpty) return;
            reader.ReadStartElement("UserDefinedVariables");
            XmlSerializer userDefinedVariablesSerializer = new(typeof(UserVariableDictionaryBinaryFormatter));
            UserDefinedVariables = (UserVariableDictionaryBinaryFormatter)userDefinedVariablesSerializer.Deserialize(reader);
            reader.ReadEndElement();
            reader.ReadStartElement("Tables");
            // With no tables WriteXml produces a self-closing ArrayOfPricingTable, which
            // ReadStartElement consumes whole, leaving only the Tables and PricingInfo end tags.
            isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement("ArrayOfPricingTable");
            if (isEmpty)
            {
                // EndElements Tables, PricingInfo
                reader.ReadEndElement();
                reader.ReadEndElement();
                return;
            }

            // Tables read here are appended to whatever list is already held.
            while (reader.Name == "PricingTable")
            {
                XmlSerializer serializer = new(typeof(PricingTableBinaryFormatter));
                PricingTableBinaryFormatter table = (PricingTableBinaryFormatter)serializer.Deserialize(reader);
                Tables.Add(table);
            }
            // EndElements ArrayOfPricingTable, Tables, PricingInfo
            reader.ReadEndElement();
            reader.ReadEndElement();
            reader.ReadEndElement();
        }

        /// <summary>
        /// The PricingInfo element itself is opened and closed by the calling serializer, not here.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("UserDefinedVariables");
            XmlSerializer userDefinedVariablesSerializer = new(typeof(UserVariableDictionaryBinaryFormatter));
            userDefinedVariablesSerializer.Serialize(writer, UserDefinedVariables);
            writer.WriteEndElement();
            writer.WriteStartElement("Tables");
            writer.WriteStartElement("ArrayOfPricingTable");
            foreach (PricingTableBinaryFormatter table in Tables)
            {
                XmlSerializer serializer = new(typeof(PricingTableBinaryFormatter));
                serializer.Serialize(writer, table);
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }
}
