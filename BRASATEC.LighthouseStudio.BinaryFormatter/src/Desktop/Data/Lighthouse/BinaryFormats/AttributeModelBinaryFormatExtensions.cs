/*
 * Builds an IAttributeModel from its serialized form. ToAttributeModel walks the serialized
 * attributes in array order, turning each into an Attribute with its levels and recording its
 * coding method under the same index, then copies the interaction pairs. The enum converters below
 * feed that loop; each maps members by name and throws NotImplementedException for a value without
 * a case.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.LighthouseStudio.BinaryFormatter;

using AttributeLevel = BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeLevel;

namespace BRASATEC.Desktop.Data.Lighthouse.BinaryFormats
{
    public static class AttributeModelBinaryFormatExtensions
    {
        public static IAttributeModel ToAttributeModel(this AttributeModelBinaryFormatter bfModel)
        {
            var model = new AttributeModel();
            // Attributes must be non-null. Its length drives both the Add calls and the dictionary
            // keys, so the attribute at array index i gets coding-method key i.
            int numberAttributes = bfModel.Attributes.Length;
            // The dictionary is assigned before the loop so that the indexed writes below have a
            // target.
            model.AttributeCodingMethods = new Dictionary<int, AttributeCodingMethod>();
            for (int i = 0; i < numberAttributes; i++)
            {
                AttributeBinaryFormatter bfAttribute = bfModel.Attributes[i];

                // Each serialized level becomes an AttributeLevel that carries only its label and
                // value, kept in file order. The rank order and variable type go through the
                // converters defined further down.
                model.Add(
                    new BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute(
                        bfAttribute.Label,
                        bfAttribute.RankOrder.ToAttributeRankOrder(),
                        bfAttribute.IsPrice,
                        bfAttribute.VariableType.ToVariableDataType(),
                        bfAttribute.Levels
                                   .Select(lev =>
                                           new AttributeLevel(
                                             lev.Label,
                                             lev.Value))));
                // The key is the loop index, not anything stored on the attribute. With three
                // attributes the keys are 0, 1 and 2, matching the order of the Add calls above.
                model.AttributeCodingMethods[i] = bfAttribute.CodingMethod.ToAttributeCodingMethod();
            }

            // A null Interactions array yields an empty AttributeInteractionList instead of an
            // exception. Each serialized pair keeps its Attribute1 and Attribute2 unchanged.
            model.Interactions = bfModel.Interactions != null
                ? new AttributeInteractionList(
                    bfModel.Interactions
                           .Select(interaction =>
                                   new BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeInteraction(
                                     interaction.Attribute1,
                                     interaction.Attribute2)))
                : new AttributeInteractionList();

            return model;
        }

        /// <summary>
        /// Handles the same six codings as the ACBC converter, but from the non-ACBC serialized
        /// enum, which has no Undefined member. Mapping is by name, so the two enums' different
        /// member orders do not matter. Every member has a case, so only an out-of-range integer
        /// throws.
        /// </summary>
        public static AttributeCodingMethod ToAttributeCodingMethod(this AttributeCodingMethodBinaryFormatter codingMethod)
        {
            switch (codingMethod)
            {
                case AttributeCodingMethodBinaryFormatter.PartWorth:
                    return AttributeCodingMethod.PartWorth;
                case AttributeCodingMethodBinaryFormatter.Linear:
                    return AttributeCodingMethod.Linear;
                case AttributeCodingMethodBinaryFormatter.UserSpecified:
                    return AttributeCodingMethod.UserSpecified;
                case AttributeCodingMethodBinaryFormatter.LogLinear:
                    return AttributeCodingMethod.LogLinear;
                case AttributeCodingMethodBinaryFormatter.Piecewise:
                    return AttributeCodingMethod.Piecewise;
                case AttributeCodingMethodBinaryFormatter.Excluded:
                    return AttributeCodingMethod.Excluded;
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// All three serialized rank orders have a case, so the throw is reached only for an
        /// out-of-range integer.
        /// </summary>
        public static AttributeRankOrder ToAttributeRankOrder(this AttributeRankOrderBinaryFormatter rankOrder)
        {
            switch (rankOrder)
            {
                case AttributeRankOrderBinaryFormatter.None:
                    return AttributeRankOrder.None;
                case AttributeRankOrderBinaryFormatter.BestToWorst:
                    return AttributeRankOrder.BestToWorst;
                case AttributeRankOrderBinaryFormatter.WorstToBest:
                    return AttributeRankOrder.WorstToBest;
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// All six serialized data types map by name to the same-named VariableType. An integer
        /// outside the enum reaches NotImplementedException.
        /// </summary>
        public static VariableType ToVariableDataType(this VariableDataTypeBinaryFormatter dataType)
        {
            switch (dataType)
            {
                case VariableDataTypeBinaryFormatter.Categorical:
                    return VariableType.Categorical;
                case VariableDataTypeBinaryFormatter.Continuous:
                    return VariableType.Continuous;
                case VariableDataTypeBinaryFormatter.UserSpecifiedContinuous:
                    return VariableType.UserSpecifiedContinuous;
                case VariableDataTypeBinaryFormatter.Text:
                    return VariableType.Text;
                case VariableDataTypeBinaryFormatter.CategoricalLogic:
                    return VariableType.CategoricalLogic;
                case VariableDataTypeBinaryFormatter.ContinuousLogic:
                    return VariableType.ContinuousLogic;
            }

            throw new NotImplementedException();
        }
    }
}
