/*
 * Checks whether two attribute tables have the same shape, and reports which attributes differ in
 * level labels or level values. Differing attribute or level counts make the tables incompatible,
 * while label and value differences are only listed.
 */
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using System.Linq;
using System.Collections.Generic;

namespace BRASATEC.Design.Cbc.TestDesign.Core
{
    public static class AttributeTableExtensions
    {
        public static bool AreCompatible(this IAttributeTable baseAttributeTable, IAttributeTable comparisonAttributeTable)
        {
            int[] labelMismatches = null;
            int[] valueMismatches = null;
            return AreCompatible(baseAttributeTable, comparisonAttributeTable, ref labelMismatches, ref valueMismatches);
        }

        /// <summary>
        /// Returns false as soon as an attribute or level count differs, and leaves both ref arrays
        /// unchanged in that case. Otherwise it returns true even when labels or values differ, and
        /// lists each mismatching attribute index once, in ascending order. Example: attribute 2
        /// with two differing labels gives labelMismatches = {2}.
        /// </summary>
        public static bool AreCompatible(this IAttributeTable baseAttributeTable, IAttributeTable comparisonAttributeTable, ref int[] labelMismatches, ref int[] valueMismatches)
        {
            if (baseAttributeTable.Count != comparisonAttributeTable.Count)
                return false;

            var labelErrorAttributes = new List<int>();
            var valueErrorAttributes = new List<int>();

            for (int a = 0; a < baseAttributeTable.Count; a++)
            {
                if (baseAttributeTable[a].Count != comparisonAttributeTable[a].Count)
                    return false;

                for (int l = 0; l < baseAttributeTable[a].Count; l++)
                {
                    // string.Compare with two strings is culture-sensitive and case-sensitive.
                    if (string.Compare(baseAttributeTable[a][l].Label, comparisonAttributeTable[a][l].Label) != 0)
                        labelErrorAttributes.Add(a);

                    if (baseAttributeTable[a][l].Value != comparisonAttributeTable[a][l].Value)
                        valueErrorAttributes.Add(a);
                }
            }

            labelMismatches = labelErrorAttributes.Distinct().OrderBy(x => x).ToArray();
            valueMismatches = valueErrorAttributes.Distinct().OrderBy(x => x).ToArray();

            return true;
        }
    }
}
