using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Level-value checks and copies between the attribute models of an exercise's analysis runs.
    /// </summary>
    public static class ExerciseAnaAttributeModelExtensions
    {
        /// <summary>
        /// Compares the level values of every attribute this model does not code as part-worths
        /// with the same attribute of the other run's model. Each attribute that differs is
        /// reported with its label and the other run's level values. skipAttribute (-1 for none)
        /// is left out of the check.
        /// </summary>
        public static bool NonPartworthAttributesHaveCompatibleLevelValues(this IAttributeModel model, IAttributeModel otherModel, int skipAttribute, out List<KeyValuePair<string, List<double>>> notCompatible)
        {
            notCompatible = new List<KeyValuePair<string, List<double>>>();
            for (int i = 0; i < model.Count && i < otherModel.Count; i++)
            {
                if (i == skipAttribute || !model.AttributeCodingMethods.TryGetValue(i, out var coding) || coding == AttributeCodingMethod.PartWorth)
                    continue;

                var otherValues = otherModel[i].Select(level => level.Value).ToList();
                if (!model[i].Select(level => level.Value).SequenceEqual(otherValues))
                    notCompatible.Add(new KeyValuePair<string, List<double>>(otherModel[i].Label, otherValues));
            }
            return notCompatible.Count == 0;
        }

        /// <summary>
        /// True when a non-part-worth attribute of this model has other level values than the same
        /// attribute of the other run's model. For ACBC the summed price attribute is left out of
        /// the check, as in the ACBC analysis' own run check.
        /// </summary>
        public static bool HasIncompatibleLevelValues(this IAttributeModel model, IAttributeModel otherModel, bool isAcbc)
        {
            int summedPriceIndex = isAcbc ? model.ToList().FindIndex(attribute => attribute.IsPrice) : -1;
            return !model.NonPartworthAttributesHaveCompatibleLevelValues(otherModel, summedPriceIndex, out _);
        }

        /// <summary>
        /// Gives each attribute of this model the level count and level values of the same
        /// attribute in source; levels added take the source's labels.
        /// </summary>
        public static void UpdateAttributeLevelValuesAndCount(this IAttributeModel model, IAttributeModel source)
        {
            for (int i = 0; i < model.Count && i < source.Count; i++)
            {
                var levels = model[i];
                var sourceLevels = source[i];
                if (levels.Count > sourceLevels.Count)
                    levels.RemoveRange(sourceLevels.Count, levels.Count - sourceLevels.Count);

                for (int j = 0; j < sourceLevels.Count; j++)
                {
                    if (j < levels.Count)
                        levels[j].Value = sourceLevels[j].Value;
                    else
                        levels.Add(new AttributeLevel(sourceLevels[j].Label, sourceLevels[j].Value));
                }
            }
        }
    }
}
