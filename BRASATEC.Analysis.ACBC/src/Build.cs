using System;
using System.Collections;
using System.Collections.Generic;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data;

namespace BRASATEC.Analysis.ACBC
{
    /// <summary>
    /// Builds parameter labels and counts for a conjoint model. Every method emits parameters in
    /// the same order: main effects by attribute index, then pairwise interactions by interaction
    /// index, then the screener last.
    /// </summary>
    public static class Build
    {
        /// <summary>
        /// Gets the parameter labels used in the ACBCSimulatorWindow.
        /// </summary>
        /// <param name="modelinfo">Model information</param>
        /// <param name="omissions">Omitted levels</param>
        /// <param name="includescreener">True to include the screener parameter</param>
        /// <returns>The parameter labels with possibly compressed attributes.</returns>
        public static IEnumerable<string> GetParameterLabels(IAttributeModel modelinfo, IEnumerable<OmittedLevelOption> omissions, Boolean includescreener)
        {
            // The order of labels here must match the parameter order of the estimated model.
            // Inserting or reordering entries would shift every label after that point.
            List<string> labels = new List<string>();

            AttributeCodingMethod coding;
            // parameters
            for (Int32 i = 0; i < modelinfo.AttributeCount; i++)
            {
                coding = modelinfo.GetAttributeCodingMethod(i);
                switch (coding)
                {
                    // Attributes coded Excluded add no parameter, so later labels move up one
                    // position.
                    case AttributeCodingMethod.Excluded:
                        // Do not include in list
                        continue;

                    case AttributeCodingMethod.PartWorth:
                        // In compact form a PartWorth attribute gives one label per level except the
                        // last. For 4 levels that is 3 labels, using the labels of levels 0 to 2.
                        // An attribute with one level gives no label.
                        for (Int32 j = 0; j < modelinfo.GetAttributeLevelCount(i) - 1; j++)
                        {
                            labels.Add(modelinfo.GetAttributeLevelLabel(i, j));
                        }
                        continue;

                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.LogLinear:
                        // Linear- and log-linear-coded attributes are a single parameter, labelled with the
                        // attribute name.
                        labels.Add(modelinfo.GetAttributeLabel(i));
                        continue;

                    case AttributeCodingMethod.Piecewise:
                        for (Int32 j = 0; j < modelinfo.GetAttributeLevelCount(i) - 1; j++)
                        {
                            // Piecewise labels number the levels from 1. For an attribute "Size" with
                            // 3 levels this gives "Size_1" and "Size_2".
                            labels.Add(String.Format("{0}_{1}", modelinfo.GetAttributeLabel(i), j + 1));
                        }
                        continue;

                    case AttributeCodingMethod.UserSpecified:
                        labels.Add(modelinfo.GetAttributeLabel(i));
                        break;

                    default:
                        continue;
                }
            }
            // From the other code, if we're adding interactions later to the expanded variables, we expand the interaction
            // otherwise we take the attribute as a variable with one degree of freedom (single interactions only)
            for (Int32 i = 0; i < modelinfo.InteractionCount; i++)
            {
                // GetInteraction fills both indices. Their starting values of 0 are only
                // placeholders for the ref arguments.
                Int32 index1 = 0, index2 = 0;
                modelinfo.GetInteraction(i, ref index1, ref index2);
                List<String> param1 = new List<string>();
                coding = modelinfo.GetAttributeCodingMethod(index1);
                switch (coding)
                {
                    // The factors of an interaction use the same compact rules as the main
                    // effects. Piecewise or UserSpecified on either side throws, so those codings
                    // cannot be used in an interaction here.
                    case AttributeCodingMethod.PartWorth:
                        for (Int32 j = 0; j < modelinfo.GetAttributeLevelCount(index1) - 1; j++)
                        {
                            param1.Add(modelinfo.GetAttributeLevelLabel(index1, j));
                        }
                        break;
                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.LogLinear:
                        param1.Add(modelinfo.GetAttributeLabel(index1));
                        break;
                    case AttributeCodingMethod.Piecewise:
                    case AttributeCodingMethod.UserSpecified:
                        throw new NotImplementedException();
                    // An Excluded-coded side leaves its list empty, so the interaction adds no labels.
                    case AttributeCodingMethod.Excluded:
                        break;
                }

                List<String> param2 = new List<string>();
                coding = modelinfo.GetAttributeCodingMethod(index2);
                switch (coding)
                {
                    case AttributeCodingMethod.PartWorth:
                        for (Int32 j = 0; j < modelinfo.GetAttributeLevelCount(index2) - 1; j++)
                        {
                            param2.Add(modelinfo.GetAttributeLevelLabel(index2, j));
                        }
                        break;
                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.LogLinear:
                        param2.Add(modelinfo.GetAttributeLabel(index2));
                        break;
                    case AttributeCodingMethod.Piecewise:
                    case AttributeCodingMethod.UserSpecified:
                        throw new NotImplementedException();
                    case AttributeCodingMethod.Excluded:
                        break;
                }
                
                // Adds one label per pair of factor entries, with the first attribute in the outer
                // loop. A 3-level PartWorth attribute (2 compact labels) times a linear attribute
                // "Price" gives "L1 x Price" and "L2 x Price".
                for (Int32 j = 0; j < param1.Count; j++)
                {
                    for (Int32 k = 0; k < param2.Count; k++)
                    {
                        labels.Add(String.Format("{0} x {1}", param1[j], param2[k]));
                    }
                }
            }
            // Screener
            if (includescreener)
            {
                // The screener ("none" option) is always the last parameter.
                labels.Add("NONE");
            }
            return labels;
        }

        /// <summary>
        /// Gets the parameter labels of the partially expanded model.
        /// </summary>
        /// <param name="modelinfo">Model information</param>
        /// <param name="omissions">Omitted levels</param>
        /// <param name="includescreener">True to include the screener parameter</param>
        public static IEnumerable<string> GetPartiallyExpandedParameterLabels(IAttributeModel modelinfo, IEnumerable<OmittedLevelOption> omissions, Boolean includescreener)
        {
            // Same order as GetParameterLabels, but PartWorth attributes list every level instead of
            // dropping the last one.
            List<string> labels = new List<string>();

            AttributeCodingMethod coding;
            // parameters
            for (Int32 i = 0; i < modelinfo.AttributeCount; i++)
            {
                coding = modelinfo.GetAttributeCodingMethod(i);
                switch (coding)
                {
                    case AttributeCodingMethod.Excluded:
                        // Do not include in list
                        continue;

                    case AttributeCodingMethod.PartWorth:
                        // All levels are listed here. For 4 levels that is 4 labels, one more than
                        // the compact form.
                        for (Int32 j = 0; j < modelinfo.GetAttributeLevelCount(i); j++)
                        {
                            labels.Add(modelinfo.GetAttributeLevelLabel(i, j));
                        }
                        continue;

                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.LogLinear:
                        labels.Add(modelinfo.GetAttributeLabel(i));
                        continue;

                    case AttributeCodingMethod.Piecewise:
                        // Piecewise coding has no partially expanded labels and throws even outside
                        // interactions.
                        throw new NotImplementedException();

                    case AttributeCodingMethod.UserSpecified:
                        labels.Add(modelinfo.GetAttributeLabel(i));
                        break;

                    default:
                        continue;
                }
            }
            // From the other code, if we're adding interactions later to the expanded variables, we expand the interaction
            // otherwise we take the attribute as a variable with one degree of freedom (single interactions only)
            for (Int32 i = 0; i < modelinfo.InteractionCount; i++)
            {
                Int32 index1 = 0, index2 = 0;
                modelinfo.GetInteraction(i, ref index1, ref index2);
                List<String> param1 = new List<string>();
                coding = modelinfo.GetAttributeCodingMethod(index1);
                switch (coding)
                {

                    case AttributeCodingMethod.PartWorth:
                        // Interaction factors also use all levels. A 3-level by 2-level PartWorth
                        // pair gives 6 labels.
                        for (Int32 j = 0; j < modelinfo.GetAttributeLevelCount(index1); j++)
                        {
                            param1.Add(modelinfo.GetAttributeLevelLabel(index1, j));
                        }
                        break;
                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.LogLinear:
                        param1.Add(modelinfo.GetAttributeLabel(index1));
                        break;
                    case AttributeCodingMethod.Piecewise:
                    case AttributeCodingMethod.UserSpecified:
                        throw new NotImplementedException();
                    case AttributeCodingMethod.Excluded:
                        break;
                }

                List<String> param2 = new List<string>();
                coding = modelinfo.GetAttributeCodingMethod(index2);
                switch (coding)
                {

                    case AttributeCodingMethod.PartWorth:
                        for (Int32 j = 0; j < modelinfo.GetAttributeLevelCount(index2); j++)
                        {
                            param2.Add(modelinfo.GetAttributeLevelLabel(index2, j));
                        }
                        break;
                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.LogLinear:
                        param2.Add(modelinfo.GetAttributeLabel(index2));
                        break;
                    case AttributeCodingMethod.Piecewise:
                    case AttributeCodingMethod.UserSpecified:
                        throw new NotImplementedException();
                    case AttributeCodingMethod.Excluded:
                        break;
                }
                for (Int32 j = 0; j < param1.Count; j++)
                {
                    for (Int32 k = 0; k < param2.Count; k++)
                    {
                        labels.Add(String.Format("{0} x {1}", param1[j], param2[k]));
                    }
                }
            }
            // Screener
            if (includescreener)
            {
                labels.Add("NONE");
            }
            return labels;
        }

        /// <summary>
        /// Counts the parameters of the fully expanded model. Piecewise attributes count every level
        /// here, and the attribute whose index equals priceatt is expanded by level even when it is
        /// points-coded. Passing an index that matches no attribute expands nothing.
        /// </summary>
        public static Int32 GetExpandedParameterCount(IAttributeModel modelinfo, IEnumerable<OmittedLevelOption> omissions, Boolean includescreener, Int32 priceatt)
        {
            Int32 expandedsize = 0;
            AttributeCodingMethod coding;
            // parameters
            for (Int32 i = 0; i < modelinfo.AttributeCount; i++)
            {
                coding = modelinfo.GetAttributeCodingMethod(i);
                switch (coding)
                {
                    case AttributeCodingMethod.Excluded:
                        // Do not include in list
                        continue;

                    case AttributeCodingMethod.PartWorth:
                    // PartWorth and Piecewise both count every level. For 4 levels that is 4 parameters,
                    // while compact labels give 3.
                    case AttributeCodingMethod.Piecewise:
                        expandedsize += modelinfo.GetAttributeLevelCount(i);
                        continue;

                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.LogLinear:
                    case AttributeCodingMethod.UserSpecified:
                        // If we have a price interaction, we need to expand the variable.
                        if (priceatt == i)
                        {
                            expandedsize += modelinfo.GetAttributeLevelCount(i);
                        }
                        else
                        {
                            expandedsize++;
                        }
                        continue;

                    default:
                        continue;
                }
            }
            for (Int32 i = 0; i < modelinfo.InteractionCount; i++)
            {
                Int32 index1 = 0, index2 = 0;
                modelinfo.GetInteraction(i, ref index1, ref index2);
                // Determine the size of the row in the X matrix for parameter index1.
                Int32 param1 = 0;
                coding = modelinfo.GetAttributeCodingMethod(index1);
                switch (coding)
                {
                    case AttributeCodingMethod.PartWorth:
                    case AttributeCodingMethod.Piecewise:
                        param1 += modelinfo.GetAttributeLevelCount(index1);
                        break;
                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.LogLinear:
                    case AttributeCodingMethod.UserSpecified:
                        if (priceatt == index1)
                        {
                            param1 += modelinfo.GetAttributeLevelCount(index1);
                        }
                        else
                        {
                            param1++;
                        }
                        break;
                    // An Excluded-coded first attribute leaves param1 at 0, so the product below adds
                    // nothing.
                    case AttributeCodingMethod.Excluded:
                        break;
                }
                Int32 param2= 0;
                coding = modelinfo.GetAttributeCodingMethod(index2);
                switch (coding)
                {
                    // An Excluded-coded second attribute, or an unlisted coding, skips the rest of the
                    // loop body. The interaction then adds nothing to expandedsize.
                    case AttributeCodingMethod.Excluded:
                        continue;
                    case AttributeCodingMethod.PartWorth:
                    case AttributeCodingMethod.Piecewise:
                        param2 += modelinfo.GetAttributeLevelCount(index2);
                        break;
                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.LogLinear:
                    case AttributeCodingMethod.UserSpecified:
                        // The price rule applies inside interactions as well. A 5-level price
                        // attribute times a 3-level PartWorth attribute adds 5 * 3 = 15 parameters,
                        // while a non-price points attribute with it adds 1 * 3 = 3.
                        if (priceatt == index2)
                        {
                            param2 += modelinfo.GetAttributeLevelCount(index2);
                        }
                        else
                        {
                            param2++;
                        }
                        break;
                    default: continue;
                }
                // For each level in the attribute, add the levels in the second variable
                expandedsize += (param1 * param2);
            }

            // Screener
            if (includescreener)
            {
                // The screener adds exactly one parameter, matching the "NONE" label.
                expandedsize++;
            }
            return expandedsize;
        }
    }
}
