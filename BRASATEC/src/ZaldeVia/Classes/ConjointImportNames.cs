using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// The names under which a conjoint import's attributes and levels are placed in their shared lists.
    ///
    /// The attribute list is named from the exercise name; each attribute's level list, from the
    /// exercise and attribute names. Both pass through <c>NameManager.SanitizeNamePart</c>.
    /// </summary>
    public static class ConjointImportNames
    {
        /// <summary>Appended to the exercise name for the conjoint exercise's attribute list.</summary>
        public const string AttributeListSuffix = "Atts";

        /// <summary>Appended to the exercise and attribute name for each attribute's level list.</summary>
        public const string LevelListSuffix = "Levels";

        /// <summary>
        /// The name of the conjoint exercise's attribute list, derived from the exercise name.
        /// </summary>
        public static string AttributeListName(string exerciseName)
        {
            // The exercise name is passed with true and attribute names with false. This flag is
            // the only difference in how the two kinds of name are sanitized.
            return NameManager.SanitizeNamePart(exerciseName, true) + AttributeListSuffix;
        }

        /// <summary>
        /// The name of an attribute's level list, derived from its exercise and attribute names.
        /// </summary>
        public static string LevelListName(string exerciseName, string attributeName)
        {
            // The level list name is a plain join of exercise, attribute and suffix with no
            // separator. Different name pairs can therefore produce the same list name.
            return NameManager.SanitizeNamePart(exerciseName, true) + NameManager.SanitizeNamePart(attributeName, false) + LevelListSuffix;
        }

        /// <summary>
        /// Every list a conjoint exercise references: its attribute list, then each attribute's level list.
        /// </summary>
        public static IEnumerable<string> AllListNames(string exerciseName, IEnumerable<string> attributeNames)
        {
            // The attribute list always comes first. A null attribute sequence yields only the
            // attribute list.
            yield return AttributeListName(exerciseName);
            if (attributeNames != null)
                foreach (string attributeName in attributeNames)
                    yield return LevelListName(exerciseName, attributeName);
        }
    }
}
