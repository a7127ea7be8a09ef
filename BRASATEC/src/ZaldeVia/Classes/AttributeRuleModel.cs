using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Model for storing a single rule within the project file's AlternativeSpecificRules section.
    /// </summary>
    public class AttributeRuleModel
    {
        /// <summary>
        /// Attribute index
        /// </summary>
        public int PrimaryAttributeIndex { get; set; }

        /// <summary>
        /// Rules for each level (or alternative)
        /// </summary>
        public List<LevelRuleModel> LevelRules { get; set; } = new List<LevelRuleModel>();
    }
}
