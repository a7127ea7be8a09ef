using System.Collections.Generic;

namespace BRASATEC.Analysis.Simulation.Conjoint.Abstractions
{
    /// <summary>
    /// For a primary attribute, the attributes that apply at each of its levels.
    /// </summary>
    public class AlternativeSpecificRule
    {
        public int PrimaryAttribute { get; set; }
        public SortedDictionary<int, SortedSet<int>> ConditionalAttsByLevel { get; set; } = new SortedDictionary<int, SortedSet<int>>();
    }

    public interface IAlternativeSpecificRuleInfo : IList<AlternativeSpecificRule>
    {
    }

    /// <summary>
    /// A combination of attribute levels that may not appear; each row is one concept.
    /// </summary>
    public class ProhibitedCombination
    {
        public class AttributeLevelPair
        {
            public int Attribute { get; set; }
            public int Level { get; set; }
        }

        public AttributeLevelPair[][] Concepts { get; set; } = new AttributeLevelPair[0][];
    }

    public interface IProhibitedCombinationInfo : IList<ProhibitedCombination>
    {
    }

    /// <summary>
    /// The null (absent) level of each attribute, and how many of them a concept may hold.
    /// </summary>
    public interface INullLevelProhibitionInfo
    {
        bool Enforce { get; set; }
        int Minimum { get; set; }
        int Maximum { get; set; }
        SortedDictionary<int, int> NullLevelByAttribute { get; set; }
    }

    public interface IDesignConstraintInfo
    {
        IAlternativeSpecificRuleInfo AlternativeSpecificRuleInfo { get; set; }
        IProhibitedCombinationInfo ProhibitionInfo { get; set; }
        INullLevelProhibitionInfo NullLevelProhibitionInfo { get; set; }
    }
}
