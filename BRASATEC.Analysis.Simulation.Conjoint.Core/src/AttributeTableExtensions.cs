using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;

namespace BRASATEC.Analysis.Simulation.Conjoint.Core
{
    internal static class AttributeTableExtensions
    {
        /// <summary>
        /// The model the simulator codes options with: the attributes and level values of the
        /// exercise (as edited in the simulator) with the codings and interactions the utilities
        /// were estimated under.
        /// </summary>
        public static IAttributeModel MergeModels(IAttributeTable attributeInfo, IAttributeModel utilityModel)
        {
            var model = new AttributeModel(attributeInfo);

            for (var i = 0; i < model.Count; i++)
            {
                if (utilityModel.AttributeCodingMethods.TryGetValue(i, out var coding))
                {
                    model.AttributeCodingMethods[i] = coding;
                }
            }

            model.Interactions = new AttributeInteractionList(utilityModel.Interactions);
            return model;
        }
    }
}
