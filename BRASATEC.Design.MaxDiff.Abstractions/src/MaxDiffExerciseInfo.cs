/*
 * Describes the exercise to design: the included items, prohibited item pairs, the set count,
 * items per set, and natural or random item order. Prohibitions starts as an empty list, not null.
 */
using System;
using System.Collections.Generic;

namespace BRASATEC.Design.MaxDiff.Abstractions
{
    public enum MaxDiffItemOrder
    {
        Natural,
        Random,
    }

    public class MaxDiffExerciseInfo
    {
        public IList<int> IncludedItems { get; set; }
        public IList<MaxDiffDesignProhibition> Prohibitions { get; set; } = new List<MaxDiffDesignProhibition>();
        public int SetCount { get; set; }
        public int ItemsPerSet { get; set; }
        public MaxDiffItemOrder ItemOrder { get; set; }
    }
}
