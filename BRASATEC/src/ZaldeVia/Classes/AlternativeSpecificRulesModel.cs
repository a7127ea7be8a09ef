using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Model for storing the project file's AlternativeSpecificRules section.
    /// </summary>
    public class AlternativeSpecificRulesModel
    {
        /// <summary>
        /// One or more attribute rules for the alternative-specific project
        /// </summary>
        public List<AttributeRuleModel> AttributeRules { get; set; } = new List<AttributeRuleModel>();
    }
}
