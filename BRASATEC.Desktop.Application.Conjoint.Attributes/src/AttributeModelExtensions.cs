/*
 * Checks an attribute model for problems and returns them as a list of errors and warnings rather
 * than throwing. Each attribute is checked against the coding method at the same index. Excluded
 * attributes are skipped. Part-worth attributes need at least two levels and non-blank level
 * labels. Linear attributes need at least two levels and at least one nonzero level value.
 * Interactions are then checked for attribute indices that are out of range or point at excluded
 * attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;

namespace BRASATEC.Desktop.Application.Conjoint.Attributes
{
    public static class AttributeModelExtensions
    {
        public static IEnumerable<ErrorQueryResult> QueryErrors(this IAttributeModel attributeModel)
        {
            // Returns true if any level value is nonzero: values 0,0,0 fail and 0,1,2 pass. An
            // attribute with no levels returns false.
            bool AreLevelValuesInitialized(Attribute att) => att.Any(x => x.Value != 0);
            
            var results = new ErrorQueryResultList();

            if (attributeModel.Count > 0)
            {
                for (int i = 0; i < attributeModel.Count; i++)
                {
                    var att = attributeModel[i];
                    // AttributeCodingMethods is read at the same index as the attribute, so it
                    // needs at least Count entries.
                    var codingMethod = attributeModel.AttributeCodingMethods[i];

                    switch (codingMethod)
                    {
                        case AttributeCodingMethod.Excluded:
                            break;
                        case AttributeCodingMethod.PartWorth:                            
                            if (att.Count < 2)
                            {
                                results.Add(ErrorQueryResultType.Error, $"Error: '{att.Label}' [Part Worth] requires at least two levels to be defined.");
                            }

                            // Runs even when the two-level check failed, so a single-level
                            // attribute with a blank label gets both errors.
                            for(int j = 0; j < att.Count; j++)
                            {
                                if(String.IsNullOrEmpty(att[j].Label))
                                {
                                    results.Add(ErrorQueryResultType.Error, $"Error: '{att.Label}' [Part Worth], level {j + 1} has a blank level label.");
                                    // Stops at the first blank label, so each attribute reports at
                                    // most one; if levels 2 and 4 are blank, only "level 2" is
                                    // reported.
                                    break;
                                }
                            }

                            break;
                        case AttributeCodingMethod.Linear:

                            // Because the value check sits in the else branch, each linear
                            // attribute gets at most one of these two errors.
                            if (att.Count < 2)
                            {
                                results.Add(ErrorQueryResultType.Error, $"Error: '{att.Label}' [Linear] requires at least two levels to be defined.");
                            }

                            else if (!AreLevelValuesInitialized(att)) 
                            {
                                results.Add(ErrorQueryResultType.Error, $"Error: '{att.Label}' [Linear] requires the level values to be defined.");
                            }
                            break;
                        default: break;
                    }
                }
            }
            else
            {
                results.Add(ErrorQueryResultType.Error, "Error: There are no defined attributes.");
            }

            // Interactions are checked even when there are no attributes, and then every
            // interaction fails the range check because Count is 0.
            var count = attributeModel.Interactions.Count;

            for (int i = 0; i < count; i++)
            {
                var interaction = attributeModel.Interactions[i];

                // This range test has to come before the AttributeCodingMethods lookups below,
                // which index by these values. Warning numbers count from 1.
                if (interaction.Attribute1 < 0 || interaction.Attribute1 >= attributeModel.Count
                    || interaction.Attribute2 < 0 || interaction.Attribute2 >= attributeModel.Count)
                {
                    results.Add(ErrorQueryResultType.Warning, string.Format("Warning: Ignoring interaction #{0} because one of the  attributes does not exist.", i + 1));
                    continue;
                }

                // Each failed check ends with continue, so an interaction gets at most one
                // warning.
                if (attributeModel.AttributeCodingMethods[interaction.Attribute1] == AttributeCodingMethod.Excluded)
                {
                    results.Add(ErrorQueryResultType.Warning, string.Format("Warning: Ignoring interaction #{0} because one of the attributes is excluded.", i + 1));
                    continue;
                }

                if (attributeModel.AttributeCodingMethods[interaction.Attribute2] == AttributeCodingMethod.Excluded)
                {
                    results.Add(ErrorQueryResultType.Warning, string.Format("Warning: Ignoring interaction #{0} because one of the attributes is excluded.", i + 1));
                    continue;
                }
            }

            return results;
        }
    }
}
