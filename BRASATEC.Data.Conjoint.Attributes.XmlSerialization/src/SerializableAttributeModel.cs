/*
 * Converts an attribute model to and from an XML-serializable form made of plain arrays. The
 * constructor copies each attribute and its ordered levels out of an IAttributeModel into the
 * nested types. It also copies each attribute's coding method and each interaction.
 * ToAttributeModel then builds a new AttributeModel from those arrays in the same order. Array
 * positions carry meaning: attribute i keeps index i, so coding methods and the attribute numbers
 * stored in interactions still line up after a round trip.
 */
namespace BRASATEC.Data.Conjoint.Attributes.XmlSerialization
{
    using System.Linq;
    using System.Xml.Serialization;
    using Abstractions;
    using Core;
    using Data.Abstractions;

    /// <summary>
    /// XmlType sets the type names written to XML, so renaming the C# classes does not change the
    /// stored format.
    /// </summary>
    [XmlType(TypeName = "AttributeModel")]
    public class SerializableAttributeModel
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
            public AttributeCodingMethod CodingMethod { get; set; }
            public bool IsPrice { get; set; }

            public SerializableAttributeLevel[] Levels { get; set; }
        }

        [XmlType(TypeName = "AttributeInteraction")]
        public class SerializableAttributeInteraction
        {
            /// <summary>
            /// These are attribute indices, not labels, and are copied unchanged, so they stay
            /// correct only while attribute order is kept.
            /// </summary>
            public int Attribute1 { get; set; }
            public int Attribute2 { get; set; }
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the object before it
        /// sets properties from XML.
        /// </summary>
        public SerializableAttributeModel() { }

        public SerializableAttributeModel(IAttributeModel model)
        {
            Attributes = new SerializableAttribute[model.Count];
            for (int i = 0; i < model.Count; i++)
            {
                // The coding method comes from the model's separate AttributeCodingMethods list at
                // the same index, not from the attribute itself.
                Attributes[i] = new SerializableAttribute()
                {
                    Label = model[i].Label,
                    VariableType = model[i].VariableType,
                    RankOrder = model[i].RankOrder,
                    CodingMethod = model.AttributeCodingMethods[i],
                    IsPrice = model[i].IsPrice,
                    Levels = new SerializableAttributeLevel[model[i].Count]
                };
                for (int j = 0; j < model[i].Count; j++)
                {
                    Attributes[i].Levels[j] = new SerializableAttributeLevel()
                    {
                        Label = model[i][j].Label,
                        Value = model[i][j].Value
                    };
                }
            }

            // Both arrays are sized from the counts, so an empty model gives empty arrays rather
            // than null, which keeps the loops in ToAttributeModel valid.
            Interactions = new SerializableAttributeInteraction[model.Interactions.Count];
            for (int i = 0; i < model.Interactions.Count; i++)
            {
                var interaction = model.Interactions[i];
                Interactions[i] = new SerializableAttributeInteraction()
                {
                    Attribute1 = interaction.Attribute1,
                    Attribute2 = interaction.Attribute2
                };
            }
        }

        public AttributeModel ToAttributeModel()
        {
            // Attributes, Interactions and each Levels array must be non-null here, because
            // Count() and foreach throw on null, for example after deserializing XML that lacks
            // the element.
            var attributeModel = new AttributeModel();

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
                    attribute.Add(new AttributeLevel(
                         Attributes[i].Levels[j].Label,
                         Attributes[i].Levels[j].Value));
                }

                attributeModel.Add(attribute);
                // The coding method is written at index i right after the i-th attribute is added,
                // which keeps it paired with that attribute.
                attributeModel.AttributeCodingMethods[i] = Attributes[i].CodingMethod;
            }

            foreach (var interaction in Interactions)
            {
                // Interactions are rebuilt from the stored indices with no check that they fall
                // within the attribute count.
                attributeModel.Interactions.Add(new AttributeInteraction(interaction.Attribute1, interaction.Attribute2));
            }

            return attributeModel;
        }

        public SerializableAttribute[] Attributes { get; set; }
        public SerializableAttributeInteraction[] Interactions { get; set; }
    }
}
