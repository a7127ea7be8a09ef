/*
 * List-backed and plain record types implement the constraint interfaces, and DesignConstraintInfo
 * holds one of each behind settable properties. Its parameterless and two-argument constructors
 * chain to the three-argument one, which stores its arguments as they are.
 */
using System.Collections.Generic;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;

namespace BRASATEC.Analysis.Simulation.Conjoint.Core
{
    public class AlternativeSpecificRuleInfo : List<AlternativeSpecificRule>, IAlternativeSpecificRuleInfo
    {
    }

    public class ProhibitedCombinationInfo : List<ProhibitedCombination>, IProhibitedCombinationInfo
    {
    }

    /// <summary>
    /// Starts not enforced, with a minimum and maximum of 0; NullLevelByAttribute keeps its entries
    /// ordered by key.
    /// </summary>
    public class NullLevelProhibitionInfo : INullLevelProhibitionInfo
    {
        public bool Enforce { get; set; }
        public int Minimum { get; set; }
        public int Maximum { get; set; }
        public SortedDictionary<int, int> NullLevelByAttribute { get; set; } = new SortedDictionary<int, int>();
    }

    /// <summary>
    /// Alternative-specific rules, prohibited combinations and null-level limits of an exercise;
    /// a part not given starts empty.
    /// </summary>
    public class DesignConstraintInfo : IDesignConstraintInfo
    {
        public DesignConstraintInfo()
            : this(new AlternativeSpecificRuleInfo(), new ProhibitedCombinationInfo(), new NullLevelProhibitionInfo())
        {
        }

        public DesignConstraintInfo(IAlternativeSpecificRuleInfo alternativeSpecificRuleInfo, IProhibitedCombinationInfo prohibitionInfo)
            : this(alternativeSpecificRuleInfo, prohibitionInfo, new NullLevelProhibitionInfo())
        {
        }

        /// <summary>
        /// Passing null for a part leaves that property null, because only the shorter constructors
        /// supply empty parts.
        /// </summary>
        public DesignConstraintInfo(IAlternativeSpecificRuleInfo alternativeSpecificRuleInfo, IProhibitedCombinationInfo prohibitionInfo, INullLevelProhibitionInfo nullLevelProhibitionInfo)
        {
            AlternativeSpecificRuleInfo = alternativeSpecificRuleInfo;
            ProhibitionInfo = prohibitionInfo;
            NullLevelProhibitionInfo = nullLevelProhibitionInfo;
        }

        public IAlternativeSpecificRuleInfo AlternativeSpecificRuleInfo { get; set; }
        public IProhibitedCombinationInfo ProhibitionInfo { get; set; }
        public INullLevelProhibitionInfo NullLevelProhibitionInfo { get; set; }
    }
}
