/*
 * Replaces blank level text with the AttFileMissingText placeholder. This works either across a
 * whole attribute table in place or for a single string.
 */
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.ZaldeVia.Extensions
{
    public static class AttributeTableExtensions
    {
        public const string AttFileMissingText = ":";

        /// <summary>
        /// Changes the table in place, so every blank label in every attribute becomes the same
        /// text.
        /// </summary>
        public static void ReplaceBlankLevelLabels(this IAttributeTable attributeTable)
        {
            for (int i = 0; i < attributeTable.Count; i++)
            {
                // The inner bound is read for each attribute, so attributes with different level
                // counts are all covered.
                for (int j = 0; j < attributeTable[i].Count; j++)
                {
                    if (string.IsNullOrWhiteSpace(attributeTable[i][j].Label))
                        attributeTable[i][j].Label = AttFileMissingText;
                }
            }
        }

        public static string ReplaceBlankLevelText(this string levelText)
        {
            // Null, empty and whitespace-only text such as "  " returns the placeholder. Any other
            // text comes back unchanged.
            if (string.IsNullOrWhiteSpace(levelText))
                return AttFileMissingText;
            else
                return levelText;
        }
    }
}
