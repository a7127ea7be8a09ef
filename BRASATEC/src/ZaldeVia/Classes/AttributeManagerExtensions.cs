/*
 * Adds read-only helpers over an attribute manager: labels, level counts and totals, null-level
 * queries, and a comparison of null-level flags with another manager. It also converts a 1-based
 * running level number into an attribute and level pair, and converts the manager into an
 * attribute table.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.ZaldeVia.Classes
{
    internal static class AttributeManagerExtensions
    {
        public static IList<string> GetAttributeLabels(this AttributeManager attributeManager)
        {
            // Each label is the internal label, or the display text when there is none, in
            // attribute order.
            return attributeManager.Select(x => x.GetInternalLabelOrDisplayText()).ToArray();
        }

        public static int GetTotalLevelCount(this AttributeManager attributeManager)
        {
            return attributeManager.Sum(x => x.Count);
        }

        public static IList<int> GetLevelCounts(this AttributeManager attributeManager)
        {
            return attributeManager.Select(x => x.Count).ToArray();
        }

        public static int GetAttributesWithNullLevelsCount(this AttributeManager attributeManager)
        {
            return attributeManager.Count(x => x.HasNullLevel());
        }

        /// <summary>
        /// Lazy: pairs are produced only as the sequence is enumerated, and only for attributes
        /// with a null level, as (attribute index, GetNullLevel result).
        /// </summary>
        public static IEnumerable<(int, int)> GetAttributeNullLevelPairs(this AttributeManager attributeManager)
        {
            for (var i = 0; i < attributeManager.Count; ++i)
            {
                if (attributeManager[i].HasNullLevel())
                {
                    yield return (i, attributeManager[i].GetNullLevel());
                }
            }
        }

        public static bool HaveNullLevelsChanged(this AttributeManager attributeManager, AttributeManager compareAttributeManager)
        {
            // Walks this manager's attributes and levels and reads the other manager at the same
            // positions, so the other must have at least as many of each. Returns true at the
            // first differing NullLevel flag.
            for (var attributeIndex = 0; attributeIndex < attributeManager.Count; attributeIndex++)
            {
                var attributeOrNull = attributeManager[attributeIndex];
                var compareAttribute = compareAttributeManager[attributeIndex];
                for (var levelIndex = 0; levelIndex < attributeOrNull.Count; levelIndex++)
                {
                    if (attributeOrNull[levelIndex].NullLevel != compareAttribute[levelIndex].NullLevel)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public static void ConvertAcaLevelIndexToAttributeLevelIndices(this AttributeManager attributeManager, int levelIndex, out int att, out int lev)
        {
            var currentLevelToCompare = 0;
            var attributeIndex = 0;
            while (attributeIndex < attributeManager.Count)
            {
                // levelIndex is a 1-based running number across all levels. With level counts 3
                // and 4 and levelIndex 5, the check 3 >= 5 fails and the running total becomes 3.
                // Then 4 + 3 >= 5 stops at attribute 1, and lev = 5 - 3 - 1 = 1, the second level
                // of the second attribute.
                if (attributeManager[attributeIndex].Count + currentLevelToCompare >= levelIndex) { break; }
                currentLevelToCompare += attributeManager[attributeIndex].Count;
                ++attributeIndex;
            }
            att = attributeIndex;
            lev = (levelIndex - currentLevelToCompare) - 1; //subtract 1 because zero based array
        }

        public static IAttributeTable ToAttributeTable(this AttributeManager attributeManager)
        {
            var attributeTable = new AttributeTable();

            for (var i = 0; i < attributeManager.Count; ++i)
            {
                // Attributes are labelled by internal label or display text and carry their a
                // priori ranking; their levels are numbered from 1.
                attributeTable.Add(new BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute(attributeManager[i].GetInternalLabelOrDisplayText(), attributeManager[i].APrioriRanking, false));

                for (var j = 0; j < attributeManager[i].Count; ++j)
                {
                    attributeTable[i].Add(new AttributeLevel(attributeManager[i][j].GetInternalLabelOrDisplayText(), j + 1));
                }
            }

            return attributeTable;
        }
    }
}
