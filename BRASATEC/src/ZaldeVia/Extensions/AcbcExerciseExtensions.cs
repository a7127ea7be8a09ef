/*
 * Converts an ACBC exercise's attribute list into an AttributeModel for the conjoint code. The
 * attribute list manager supplies both the raw attributes and an attribute manager built with the
 * same includePlaceholders flag. Position i in the filtered attribute list is used to read labels
 * and levels from that manager, to index the model being built and to key its coding methods. Each
 * attribute adds one attribute entry and one coding method to the model.
 */
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.ZaldeVia.Extensions
{
    /// <summary>
    /// Extension methods to make AcbcExercise operations easier in the new conjoint code.
    /// </summary>
    public static class AcbcExerciseExtensions
    {
        /// <summary>
        /// Returns one model attribute per attribute in list order, skipping placeholders unless
        /// includePlaceholders is true; an attribute type other than Normal, SummedPrice or
        /// Placeholder throws NotSupportedException.
        /// </summary>
        public static AttributeModel ToAttributeModel(this AcbcExercise acbcExercise, bool includePlaceholders = false)
        {
            var returnValue = new AttributeModel();
            AcbcAttributeListManager attributeListManager = acbcExercise.AttributeListManager;
            AttributeManager attributeManager = attributeListManager.CreateAttributeManager(includePlaceholders);

            // Index i into this filtered list is also used to index attributeManager and
            // returnValue, and as the key in AttributeCodingMethods.
            List<IAcbcAttribute> list = attributeListManager.Attributes.Where(a => includePlaceholders || a.AttributeType != AcbcAttributeType.Placeholder).ToList();
            for (int i = 0; i < list.Count; i++)
            {
                IAcbcAttribute att = list[i];
                switch (att.AttributeType)
                {
                    case AcbcAttributeType.Normal:
                        attributeManager[i].GetInternalLabelOrDisplayText();
                        var a = (AcbcAttribute)att;
                        // Normal attributes keep their preference order and pass false as the
                        // third argument, unlike summed price.
                        returnValue.Add(new BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute(attributeManager[i].DisplayText, a.PreferenceOrder, false, VariableType.Continuous));

                        var levelCounts = attributeManager.GetLevelCounts();
                        // Levels get values counting from 1, so an attribute with 3 levels yields
                        // values 1, 2 and 3. returnValue[i] is the attribute added just above,
                        // because every earlier iteration added exactly one.
                        for (int j = 0; j < levelCounts[i]; j++)
                        {
                            returnValue[i].Add(new AttributeLevel(attributeManager[i][j].GetInternalLabelOrDisplayText(), j+1));
                        }
 

                        returnValue.AttributeCodingMethods.Add(i, AttributeCodingMethod.PartWorth);
                        break;

                    case AcbcAttributeType.SummedPrice:
                        // Summed price gets no rank order, passes true as the third argument and
                        // is coded linearly rather than by part-worth; no levels are added for it.
                        returnValue.Add(new BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute(attributeManager[i].GetInternalLabelOrDisplayText(), AttributeRankOrder.None, true, VariableType.Continuous));
                        returnValue.AttributeCodingMethods.Add(i, AttributeCodingMethod.Linear);
                        break;

                    case AcbcAttributeType.Placeholder:
                        // Only reached when includePlaceholders is true, because the filter above
                        // removes placeholders otherwise; no levels are added.
                        returnValue.Add(new BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute(attributeManager[i].GetInternalLabelOrDisplayText(), AttributeRankOrder.None, false, VariableType.Continuous));
                        returnValue.AttributeCodingMethods.Add(i, AttributeCodingMethod.PartWorth);
                        break;

                    default:
                        throw new NotSupportedException();
                }
            }

            return returnValue;
        }
    }
}
