/*
 * Converts a legacy version 22.06 attribute table into an AttributeModel. Each attribute becomes a
 * non-price Attribute with its levels, and its coding method is recorded at the same index. The
 * interaction pairs are copied last.
 */
using System.Linq;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using static BRASATEC.Data.Conjoint.Attributes.XmlSerialization.SerializableAttributeModel;
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;

namespace BRASATEC.ZaldeVia.ConversionClasses
{
    /// <summary>
    /// Pre-AEI Conjoint Attributes Table Version 22.06  
    /// </summary>
    public class AttributeTable2206
    {
        public Attribute2206[] Attributes { get; set; }
        public SerializableAttributeInteraction[] Interactions { get; set; }
    }

    /// <summary>
    /// Pre-AEI Conjoint Attributes Table Version 22.06 attribute object.
    /// </summary>
    public class Attribute2206
    {
        public string Label { get; set; }
        public AttributeCodingMethod CodingMethod { get; set; }
        public AttributeRankOrder RankOrder { get; set; }
        public SerializableAttributeLevel[] Levels { get; set; }
    }

    internal static class AttributeTable2206Extensions
    {
        public static AttributeModel ToAttributeModel(this AttributeTable2206 attTable)
        {
            var conjointAttributeModel = new AttributeModel();
            // Index i addresses both the source array and the model, so this relies on the new
            // model starting empty and on attributes being added in source order.
            for (var i = 0; i < attTable.Attributes.Length; i++)
            {
                var att = attTable.Attributes[i];
                // The variable data type is derived from the coding method: PartWorth gives
                // Continuous, and any other method gives Nominal.
                conjointAttributeModel.Add(new Attribute(att.Label, rankOrder: att.RankOrder, isPrice: false,
                    variableDataType: att.CodingMethod == AttributeCodingMethod.PartWorth ? VariableType.Continuous : VariableType.Nominal));
                conjointAttributeModel.AttributeCodingMethods[i] = att.CodingMethod;

                foreach (var level in att.Levels)
                {
                    // Levels keep their source order and their label and value pairs unchanged.
                    conjointAttributeModel[i].Add(new AttributeLevel(level.Label, level.Value));
                }
            }

            // A null Attributes or Interactions array makes the conversion fail, while an empty
            // Interactions array adds nothing.
            conjointAttributeModel.Interactions.AddRange(attTable.Interactions.Select(i => new AttributeInteraction(i.Attribute1, i.Attribute2)));

            return conjointAttributeModel;
        }
    }
}
