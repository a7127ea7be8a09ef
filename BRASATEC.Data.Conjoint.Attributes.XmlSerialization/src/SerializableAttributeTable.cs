/*
 * Converts an attribute table to and from an XML-serializable array form. It carries only
 * attributes and their levels: no coding methods or interactions. The constructor copies each
 * attribute's label, variable type, rank order, price flag and ordered levels out of an
 * IAttributeTable. ToAttributeTable builds a new AttributeTable by adding them back in the same
 * order, so only what the table itself holds survives a round trip.
 */
namespace BRASATEC.Data.Conjoint.Attributes.XmlSerialization
{
    using Abstractions;
    using Core;
    using Data.Abstractions;
    using System.Linq;
    using System.Xml.Serialization;

    [XmlType(TypeName = "AttributeTable")]
    public class SerializableAttributeTable
    {
        [XmlType(TypeName = "AttributeLevel")]
        public class SerializableAttributeLevel
        {
            public string Label { get; set; }

            public double Value { get; set; }
        }

        [XmlType(TypeName = "Attribute")]
        public class SerializableAttribute
        {
            public string Label { get; set; }
            public VariableType VariableType { get; set; }
            public AttributeRankOrder RankOrder { get; set; }
            public bool IsPrice { get; set; }

            public SerializableAttributeLevel[] Levels { get; set; }
        }

        /// <summary>
        /// XmlSerializer requires this constructor: it creates the object first and then sets
        /// Attributes from the XML.
        /// </summary>
        public SerializableAttributeTable()
        {
        }

        public SerializableAttributeTable(BRASATEC.Data.Conjoint.Attributes.Abstractions.IAttributeTable table)
        {
            // Sized from table.Count, so an empty table yields an empty array rather than null.
            Attributes = new SerializableAttribute[table.Count];
            for (var i = 0; i < table.Count; i++)
            {
                Attributes[i] = new SerializableAttribute()
                {
                    Label = table[i].Label,
                    VariableType = table[i].VariableType,
                    RankOrder = table[i].RankOrder,
                    IsPrice = table[i].IsPrice,
                    Levels = new SerializableAttributeLevel[table[i].Count]
                };
                for (int j = 0; j < table[i].Count; j++)
                {
                    Attributes[i].Levels[j] = new SerializableAttributeLevel()
                    {
                        Label = table[i][j].Label,
                        Value = table[i][j].Value
                    };
                }
            }
        }

        public AttributeTable ToAttributeTable()
        {
            var attributeTable = new AttributeTable();

            // Attributes and each attribute's Levels must be non-null, because Count() throws on a
            // null array.
            for (int i = 0; i < Attributes.Count(); i++)
            {
                var attribute = new Abstractions.Attribute()
                {
                    Label = Attributes[i].Label,
                    VariableType = Attributes[i].VariableType,
                    RankOrder = Attributes[i].RankOrder,
                    IsPrice = Attributes[i].IsPrice
                };

                for (int j = 0; j < Attributes[i].Levels.Count(); j++)
                {
                    // Levels are added in their stored order, which is the order the constructor
                    // read them from the source table.
                    attribute.Add(new AttributeLevel(
                         Attributes[i].Levels[j].Label,
                         Attributes[i].Levels[j].Value));
                }

                attributeTable.Add(attribute);
            }

            return attributeTable;
        }

        public SerializableAttribute[] Attributes { get; set; }
    }
}
