using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Model for storing a single rule within the project file's AlternativeSpecificRules section.
    /// </summary>
    public class LevelRuleModel
    {
        /// <summary>
        /// Attribute index of a conditional attribute
        /// </summary>
        public List<int> ConditionalAttributeIds { get; set; } = new List<int>();
    }
}
